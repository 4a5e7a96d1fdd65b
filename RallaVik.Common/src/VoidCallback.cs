namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for VoidCallback.
	/// </summary>
	public delegate void VoidCallback ();
}
