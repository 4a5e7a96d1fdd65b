using System.Data.Common;

namespace RallaVik.Data
{
	/// <summary>
	/// The handler uses the base ADO.NET arguments, so RallaVikRowUpdatingEventArgs fits as well.
	/// </summary>
	public delegate void RallaVikRowUpdatingEventHandler(object sender, System.Data.Common.RowUpdatingEventArgs e);

}
