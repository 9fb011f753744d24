// Stand-in for the Jet OLE DB connection: opens the file named by the Jet connection string
// as an SQLite database through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : DbConnection
	{
		private string connectionString = "";
		private SqliteConnection sqlite;

		public OleDbConnection()
		{
		}

		// SQLite sends no informational messages, so nothing raises it.
		public event OleDbInfoMessageEventHandler InfoMessage;

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value ?? ""; }
		}

		internal SqliteConnection Sqlite
		{
			get { return sqlite; }
		}

		public override string Database
		{
			get { return sqlite != null ? sqlite.Database : ""; }
		}

		public override string DataSource
		{
			get { return sqlite != null ? sqlite.DataSource : ""; }
		}

		public override string ServerVersion
		{
			get { return sqlite.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return sqlite != null ? sqlite.State : ConnectionState.Closed; }
		}

		/// <summary>
		/// Opens Data Source as Jet would: a missing file, a file that is not a database, or a
		/// read-write open (Mode without the write bit 2 is read-only) of a file whose read-only
		/// attribute is set throws OleDbException.
		/// </summary>
		public override void Open()
		{
			DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
			jet.ConnectionString = connectionString;
			string file = (string)jet["Data Source"];
			object mode;
			bool readOnly = jet.TryGetValue("Mode", out mode) && (int.Parse((string)mode) & 2) == 0;
			if (!File.Exists(file))
				throw new OleDbException(String.Format("Не удаётся найти файл \"{0}\".", file), null);
			// Mono sets ReadOnly when the file has no write permission bit, also for root.
			if (!readOnly && (File.GetAttributes(file) & FileAttributes.ReadOnly) != 0)
				throw new OleDbException(String.Format("Файл \"{0}\" доступен только для чтения.", file), null);
			DbConnectionStringBuilder lite = new DbConnectionStringBuilder();
			lite["Data Source"] = file;
			lite["FailIfMissing"] = "True";
			lite["Read Only"] = readOnly.ToString();
			SqliteConnection connection = new SqliteConnection(lite.ConnectionString);
			try
			{
				connection.Open();
			}
			catch (SqliteException e)
			{
				connection.Dispose();
				throw new OleDbException(String.Format("Файл \"{0}\" не является базой данных: {1}", file, e.Message), e);
			}
			sqlite = connection;
		}

		public override void Close()
		{
			if (sqlite != null)
			{
				sqlite.Dispose();
				sqlite = null;
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			sqlite.ChangeDatabase(databaseName);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return sqlite.BeginTransaction(isolationLevel);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OleDbCommand(null, this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}
}
