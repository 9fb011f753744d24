// Stand-in for the OLE DB data adapter: DbDataAdapter does Fill and Update through the
// Jet stand-in's commands, which hand the SQL on to SQLite.
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbDataAdapter : DbDataAdapter
	{
		public OleDbDataAdapter()
		{
		}
	}
}
