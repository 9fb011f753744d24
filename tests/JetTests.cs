extern alias app;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Xunit;
using OleDbCommand = app::System.Data.OleDb.OleDbCommand;
using OleDbConnection = app::System.Data.OleDb.OleDbConnection;
using OleDbDataAdapter = app::System.Data.OleDb.OleDbDataAdapter;
using OleDbException = app::System.Data.OleDb.OleDbException;
using OleDbParameter = app::System.Data.OleDb.OleDbParameter;
using OleDbType = System.Data.OleDb.OleDbType;

// The Jet stand-in under MainDlg's connection string, SQL and parameters, on a copy of emptyDB.idb.
public class JetTests : IDisposable
{
	static readonly string[] Columns = { "ID", "Text1", "Text2", "Text3", "Date1", "Date2", "Picture1", "Picture2" };
	readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".idb");

	public JetTests()
	{
		// As menuFileNew_Click copies it.
		using (Stream s = typeof(OleDbConnection).Assembly.GetManifestResourceStream("ImageBase.emptyDB.idb"))
		using (FileStream f = File.Create(file))
			s.CopyTo(f);
	}

	public void Dispose()
	{
		File.Delete(file);
	}

	// TryToOpenDB
	static OleDbConnection Open(string name, bool readOnly)
	{
		OleDbConnection con = new OleDbConnection();
		con.ConnectionString = ("Provider=\"Microsoft.Jet.OLEDB.4.0\";Data Source=\"" +
			name + "\";" + (readOnly ? "Mode=13;" : "Mode=3;") +
			"Persist Security Info=False;Jet OLEDB:Database Locking Mode=0;Jet OLEDB:Engine Type=5;" +
			"Jet OLEDB:SFP=False;Jet OLEDB:Compact Without Replica Repair=False;" +
			"Jet OLEDB:Encrypt Database=False;Jet OLEDB:Create System Database=False;" +
			"Jet OLEDB:Don't Copy Locale on Compact=False;" +
			"Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;");
		con.Open();
		return con;
	}

	static OleDbCommand Command(OleDbConnection con, string sql, params OleDbParameter[] ps)
	{
		OleDbCommand cmd = new OleDbCommand(sql, con) { UpdatedRowSource = UpdateRowSource.None };
		cmd.Parameters.AddRange(ps);
		return cmd;
	}

	static OleDbParameter OriginalId()
	{
		return new OleDbParameter("Original_ID", OleDbType.Integer, 0, ParameterDirection.Input, false, 0, 0, "ID", DataRowVersion.Original, null);
	}

	static OleDbParameter[] Card(int count)
	{
		OleDbParameter[] ps = new OleDbParameter[count];
		for (int i = 1; i < 8; i++)
			ps[i - 1] = new OleDbParameter(Columns[i], i < 4 ? OleDbType.VarWChar : i < 6 ? OleDbType.Date : OleDbType.VarBinary, i < 4 ? 1024 : 0, Columns[i]);
		if (count == 8)
			ps[7] = OriginalId();
		return ps;
	}

	// daCard as InitializeComponent sets it up.
	static OleDbDataAdapter CardAdapter(OleDbConnection con)
	{
		OleDbDataAdapter da = new OleDbDataAdapter { ContinueUpdateOnError = true,
			MissingMappingAction = MissingMappingAction.Ignore, MissingSchemaAction = MissingSchemaAction.Ignore };
		da.SelectCommand = Command(con, "SELECT ID, Text1, Text2, Text3, Date1, Date2, Picture1, Picture2 FROM ImageBase WHERE (ID = ?)",
			new OleDbParameter("ID", OleDbType.Integer));
		da.InsertCommand = Command(con, "INSERT INTO ImageBase(Text1, Text2, Text3, Date1, Date2, Picture1, Picture2) VALUES (?, ?, ?, ?, ?, ?, ?)", Card(7));
		da.UpdateCommand = Command(con, "UPDATE ImageBase SET Text1 = ?, Text2 = ?, Text3 = ?, Date1 = ?, Date2 = ?, Picture1 = ?, Picture2 = ? WHERE (ID = ?)", Card(8));
		da.DeleteCommand = Command(con, "DELETE FROM ImageBase WHERE (ID = ?)", OriginalId());
		da.TableMappings.Add(Map());
		return da;
	}

	static DataTableMapping Map()
	{
		DataTableMapping map = new DataTableMapping("Table", "ImageBase");
		foreach (string c in Columns)
			map.ColumnMappings.Add(c, c);
		return map;
	}

	// The shape of dsTable.ImageBase.
	static DataSet Cards()
	{
		DataSet ds = new DataSet();
		DataTable t = ds.Tables.Add("ImageBase");
		for (int i = 0; i < Columns.Length; i++)
			t.Columns.Add(Columns[i], i == 0 ? typeof(int) : i < 4 ? typeof(string) : i < 6 ? typeof(DateTime) : typeof(byte[]));
		t.PrimaryKey = new[] { t.Columns[0] };
		return ds;
	}

	// ReloadPictures
	static DataRow Load(OleDbDataAdapter da, int id)
	{
		da.SelectCommand.Parameters[0].Value = id;
		DataSet ds = Cards();
		da.Fill(ds);
		return ds.Tables[0].Rows.Find(id);
	}

	[Fact]
	public void OpenAndWriteFailWithOleDbExceptionWhereJetWould()
	{
		string junk = file + ".txt";
		File.WriteAllText(junk, "not a database");
		try
		{
			foreach (bool readOnly in new[] { false, true })
			{
				Assert.Throws<OleDbException>(() => Open(file + ".missing", readOnly));
				Assert.Throws<OleDbException>(() => Open(junk, readOnly));
			}
		}
		finally
		{
			File.Delete(junk);
		}
		using (OleDbConnection con = Open(file, true))
			Assert.Throws<OleDbException>(() => Command(con, "INSERT INTO ImageBase (Text1) VALUES (null)").ExecuteNonQuery());
		// Mode=3 of a file without write permission fails (as root too); timer_Tick's Mode=13 retry opens it.
		File.SetAttributes(file, FileAttributes.ReadOnly);
		Assert.Throws<OleDbException>(() => Open(file, false));
		Open(file, true).Close();
	}

	[Fact]
	public void RecordsRoundTripThroughIdentityAndAdapters()
	{
		using (OleDbConnection con = Open(file, false))
		{
			// bnNewRecord_Click
			Command(con, "INSERT INTO ImageBase (Text1) VALUES (null)").ExecuteNonQuery();
			Assert.Equal(1, (int)Command(con, "SELECT @@IDENTITY").ExecuteScalar());
			OleDbDataAdapter daCard = CardAdapter(con);
			DataSet ds = Cards();
			OleDbDataAdapter daTable = new OleDbDataAdapter { MissingMappingAction = MissingMappingAction.Ignore,
				MissingSchemaAction = MissingSchemaAction.Ignore, SelectCommand = Command(con, "SELECT ID, Text1, Text2, Text3, Date1, Date2 FROM ImageBase") };
			daTable.TableMappings.Add(Map());
			daTable.Fill(ds);
			// UpdateIfNeeded: an added row (ID 0) first, its ID from @@IDENTITY, then the edits.
			DataTable t = ds.Tables[0];
			DateTime date = new DateTime(2021, 5, 6, 7, 8, 9);
			DataRow added = t.Rows.Add(0, "два", null, null, date, null, new byte[] { 4 }, null);
			daCard.Update(ds.GetChanges(DataRowState.Added));
			added["ID"] = (int)Command(con, "SELECT @@IDENTITY").ExecuteScalar();
			added.AcceptChanges();
			t.Rows[0]["Text1"] = "один";
			t.Rows[0]["Date2"] = date;
			t.Rows[0]["Picture2"] = new byte[] { 1, 2, 3 };
			daCard.Update(ds.GetChanges());
			ds.AcceptChanges();

			DataRow one = Load(daCard, 1), two = Load(daCard, 2);
			Assert.Equal(new object[] { 1, "один", DBNull.Value, DBNull.Value, DBNull.Value, date, DBNull.Value, new byte[] { 1, 2, 3 } }, one.ItemArray);
			Assert.Equal(new object[] { 2, "два", DBNull.Value, DBNull.Value, date, DBNull.Value, new byte[] { 4 }, DBNull.Value }, two.ItemArray);
			// The database itself hands back DateTime and byte[], not text.
			DataTable raw = new DataTable();
			new OleDbDataAdapter { SelectCommand = daCard.SelectCommand }.Fill(raw);
			Assert.Equal(new[] { typeof(DateTime), typeof(byte[]) }, new[] { raw.Columns["Date1"].DataType, raw.Columns["Picture1"].DataType });

			// A deleted row, then a stale edit of it: the row carries the error instead of throwing.
			t.Rows.Find(2).Delete();
			daCard.Update(ds.GetChanges());
			Assert.Null(Load(daCard, 2));
			two["Text1"] = "три";
			daCard.Update(two.Table.DataSet);
			Assert.True(two.HasErrors);
		}
	}
}
