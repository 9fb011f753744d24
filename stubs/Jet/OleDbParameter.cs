// Stand-in for the OLE DB parameter: holds what the Jet stand-in's commands hand on to
// SQLite (its value, with the DbType matching its OleDbType) and what DbDataAdapter reads.
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbParameter : DbParameter
	{
		private readonly OleDbType oleDbType;
		private DbType dbType;
		private string parameterName;
		private int size;
		private ParameterDirection direction = ParameterDirection.Input;
		private bool isNullable;
		private byte precision;
		private byte scale;
		private string sourceColumn;
		private bool sourceColumnNullMapping;
		private DataRowVersion sourceVersion = DataRowVersion.Current;
		private object value;

		public OleDbParameter(string name, OleDbType dataType)
		{
			parameterName = name;
			oleDbType = dataType;
			dbType = ToDbType(dataType);
		}

		public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn) : this(name, dataType)
		{
			this.size = size;
			sourceColumn = srcColumn;
		}

		public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable,
			byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value) : this(parameterName, dbType, size, srcColumn)
		{
			this.direction = direction;
			this.isNullable = isNullable;
			this.precision = precision;
			this.scale = scale;
			sourceVersion = srcVersion;
			this.value = value;
		}

		public override DbType DbType
		{
			get { return dbType; }
			set { dbType = value; }
		}

		public override string ParameterName
		{
			get { return parameterName; }
			set { parameterName = value; }
		}

		public override int Size
		{
			get { return size; }
			set { size = value; }
		}

		public override ParameterDirection Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public override bool IsNullable
		{
			get { return isNullable; }
			set { isNullable = value; }
		}

		public override byte Precision
		{
			get { return precision; }
			set { precision = value; }
		}

		public override byte Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		public override string SourceColumn
		{
			get { return sourceColumn; }
			set { sourceColumn = value; }
		}

		public override bool SourceColumnNullMapping
		{
			get { return sourceColumnNullMapping; }
			set { sourceColumnNullMapping = value; }
		}

		public override DataRowVersion SourceVersion
		{
			get { return sourceVersion; }
			set { sourceVersion = value; }
		}

		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override void ResetDbType()
		{
			dbType = ToDbType(oleDbType);
		}

		/// <summary>
		/// The DbType SQLite binds for each OleDbType that MainDlg's parameters use.
		/// </summary>
		private static DbType ToDbType(OleDbType type)
		{
			switch (type)
			{
				case OleDbType.Integer:
					return DbType.Int32;
				case OleDbType.VarWChar:
					return DbType.String;
				case OleDbType.Date:
					return DbType.DateTime;
				case OleDbType.VarBinary:
					return DbType.Binary;
				// Every other type gets DbType.Object here, whereas the real OleDbParameter maps
				// each OleDbType to its own DbType.
				default:
					return DbType.Object;
			}
		}
	}
}
