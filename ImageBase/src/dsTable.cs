/*
 * Keeps the ImageBase records in memory as a typed DataSet. The constructor builds one
 * ImageBaseDataTable and adds it to the set. That table defines eight columns with ID as the
 * primary key. Through its NewRowFromBuilder and GetRowType overrides, every new row becomes an
 * ImageBaseRow, which reads and writes its columns by name with casts.
 */
using System;
using System.Data;

namespace ImageBase
{
	/// <summary>
	/// Typed DataSet of the database: the table ImageBase keyed on ID.
	/// </summary>
	public class dsTable : DataSet
	{
		private ImageBaseDataTable tableImageBase;

		public dsTable()
		{
			this.tableImageBase = new ImageBaseDataTable();
			this.Tables.Add(this.tableImageBase);
		}

		public ImageBaseDataTable ImageBase
		{
			get { return this.tableImageBase; }
		}

		public class ImageBaseDataTable : DataTable
		{
			public ImageBaseDataTable() : base("ImageBase")
			{
				this.Columns.Add("ID", typeof(int));
				this.Columns.Add("Text1", typeof(string));
				this.Columns.Add("Text2", typeof(string));
				this.Columns.Add("Text3", typeof(string));
				this.Columns.Add("Date1", typeof(DateTime));
				this.Columns.Add("Date2", typeof(DateTime));
				this.Columns.Add("Picture1", typeof(byte[]));
				this.Columns.Add("Picture2", typeof(byte[]));
				// The primary key makes ID unique and non-null, so adding a second row with the
				// same ID throws ConstraintException; Rows.Find in FindByID needs this key.
				this.PrimaryKey = new DataColumn[] { this.Columns["ID"] };
			}

			public ImageBaseRow FindByID(int ID)
			{
				// Rows.Find gives null when no row has this ID, and the cast then yields null
				// rather than throwing.
				return (ImageBaseRow)this.Rows.Find(ID);
			}

			public ImageBaseRow AddImageBaseRow(int ID, string Text1, string Text2, string Text3, DateTime Date1, DateTime Date2, byte[] Picture1, byte[] Picture2)
			{
				// NewRow builds its row through NewRowFromBuilder, which is why this cast holds.
				ImageBaseRow row = (ImageBaseRow)this.NewRow();
				// The values must follow the column order set in the constructor: ID, three texts,
				// two dates, two pictures.
				row.ItemArray = new object[] { ID, Text1, Text2, Text3, Date1, Date2, Picture1, Picture2 };
				this.Rows.Add(row);
				return row;
			}

			protected override DataTable CreateInstance()
			{
				// Clone and Copy create the new table through CreateInstance, so copies stay
				// ImageBaseDataTable.
				return new ImageBaseDataTable();
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ImageBaseRow(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(ImageBaseRow);
			}
		}

		public class ImageBaseRow : DataRow
		{
			internal ImageBaseRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int ID
			{
				get { return (int)this["ID"]; }
				set { this["ID"] = value; }
			}

			public DateTime Date1
			{
				// The cast throws InvalidCastException once SetDate1Null has stored DBNull; with
				// no IsDate1Null helper, check IsNull("Date1") first.
				get { return (DateTime)this["Date1"]; }
				set { this["Date1"] = value; }
			}

			public DateTime Date2
			{
				get { return (DateTime)this["Date2"]; }
				set { this["Date2"] = value; }
			}

			public byte[] Picture1
			{
				// The cast throws InvalidCastException when the column holds DBNull, so check
				// IsPicture1Null first.
				get { return (byte[])this["Picture1"]; }
				set { this["Picture1"] = value; }
			}

			public byte[] Picture2
			{
				get { return (byte[])this["Picture2"]; }
				set { this["Picture2"] = value; }
			}

			public bool IsPicture1Null()
			{
				return this.IsNull("Picture1");
			}

			public bool IsPicture2Null()
			{
				return this.IsNull("Picture2");
			}

			public void SetPicture1Null()
			{
				this["Picture1"] = DBNull.Value;
			}

			public void SetPicture2Null()
			{
				this["Picture2"] = DBNull.Value;
			}

			public void SetDate1Null()
			{
				this["Date1"] = DBNull.Value;
			}

			public void SetDate2Null()
			{
				this["Date2"] = DBNull.Value;
			}
		}
	}
}
