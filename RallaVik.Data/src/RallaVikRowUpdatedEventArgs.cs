/*
 * Row-updated event arguments that add nothing to the base class; the constructor passes
 * everything straight to it.
 */
namespace RallaVik.Data
{
	using System.Data;
	using System.Data.Common;

	public class RallaVikRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		public RallaVikRowUpdatedEventArgs (DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) : base(dataRow, command, statementType, tableMapping)
		{
		}
	}
}
