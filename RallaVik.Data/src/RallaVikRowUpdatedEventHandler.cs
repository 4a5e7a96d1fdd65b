/*
 * Declares the row-updated event handler, which takes the standard ADO.NET RowUpdatedEventArgs.
 */
using System.Data.Common;
using IDbCommand = System.Data.IDbCommand;

namespace RallaVik.Data
{
	public delegate void RallaVikRowUpdatedEventHandler(object sender, System.Data.Common.RowUpdatedEventArgs e);

}
