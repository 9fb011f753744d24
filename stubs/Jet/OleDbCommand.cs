// Stand-in for the Jet OLE DB command: runs its SQL on the connection's SQLite database
// through Mono.Data.Sqlite, binding the ? parameters by position.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : DbCommand
	{
		private const string Identity = "@@IDENTITY";
		private string commandText = "";
		private int commandTimeout = 30;
		private CommandType commandType = CommandType.Text;
		private DbConnection connection;
		private DbTransaction transaction;
		private bool designTimeVisible = true;
		private UpdateRowSource updatedRowSource = UpdateRowSource.Both;
		private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			CommandText = cmdText;
			this.connection = connection;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? ""; }
		}

		public override int CommandTimeout
		{
			get { return commandTimeout; }
			set { commandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return commandType; }
			set { commandType = value; }
		}

		public override bool DesignTimeVisible
		{
			get { return designTimeVisible; }
			set { designTimeVisible = value; }
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return updatedRowSource; }
			set { updatedRowSource = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}

		/// <summary>
		/// Cancel and Prepare are empty here. The real OleDbCommand tries to stop a running command
		/// and prepares the statement with the provider.
		/// </summary>
		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OleDbParameter(null, OleDbType.Empty);
		}

		public override int ExecuteNonQuery()
		{
			try
			{
				return ToSqlite().ExecuteNonQuery();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e.Message, e);
			}
		}

		/// <summary>
		/// SELECT @@IDENTITY answers last_insert_rowid(), turned from Int64 into Int32 as Jet gives it.
		/// </summary>
		public override object ExecuteScalar()
		{
			object value;
			try
			{
				value = ToSqlite().ExecuteScalar();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e.Message, e);
			}
			return commandText.Contains(Identity) && value is long ? (int)(long)value : value;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			try
			{
				return ToSqlite().ExecuteReader(behavior);
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e.Message, e);
			}
		}

		/// <summary>
		/// The SQLite command for this text: parameters go unnamed, so each binds to the ? at its position.
		/// </summary>
		private SqliteCommand ToSqlite()
		{
			SqliteCommand command = ((OleDbConnection)connection).Sqlite.CreateCommand();
			command.CommandText = commandText.Replace(Identity, "last_insert_rowid()");
			command.CommandType = commandType;
			command.CommandTimeout = commandTimeout;
			command.Transaction = (SqliteTransaction)transaction;
			foreach (OleDbParameter parameter in parameters)
				command.Parameters.Add(new SqliteParameter(parameter.DbType, parameter.Value));
			return command;
		}
	}
}
