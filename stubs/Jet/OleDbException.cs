// Stand-in for the OLE DB exception: what the Jet stand-in throws where Jet would fail,
// wrapping the Mono.Data.Sqlite error when there is one.
using System.Data.Common;

namespace System.Data.OleDb
{
	public sealed class OleDbException : DbException
	{
		internal OleDbException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
