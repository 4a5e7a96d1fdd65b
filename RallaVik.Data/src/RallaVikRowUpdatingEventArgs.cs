/*
 * Row-updating event arguments that add nothing to the ADO.NET base class and pass every
 * constructor argument straight to it.
 */
using System.Data;
using System.Data.Common;
using IDbCommand = System.Data.IDbCommand;

namespace RallaVik.Data
{
	public class RallaVikRowUpdatingEventArgs : System.Data.Common.RowUpdatingEventArgs
	{

		public RallaVikRowUpdatingEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) : base(dataRow, command, statementType, tableMapping)
		{
		}
	}
}
