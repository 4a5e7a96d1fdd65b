using System;

namespace RallaVik.Data
{
	/// <summary>
	/// This interface makes it possible for databinding controls to respond intelligently when a RallaVikConnection transitions from unloggedin to loggedin.
	/// Since RallaVikConnection implements this interface directly, it's useful for a databinding control to deal with this interface. If a ClientSession is combined
	/// with a DataSet, then ClientSession is now no longer a simply a connection host.
	/// </summary>
	public interface IRallaVikConnectionHost
	{
		#region Properties

		/// <summary>
		/// Implementations signal a new or replaced connection through ConnectionChanged.
		/// </summary>
		RallaVikConnection Connection {get;}

		#endregion

		/// <summary>
		/// Opens the connection (automatically connecting, if necessary), logs it, in (automatically doing that, if necessary).
		/// This is asynchronous, although many implementations will simply forward to non-threaded code.
		/// </summary>
		void LoginIfNeeded();

		#region Events

		event EventHandler ConnectionChanged;

		#endregion
	}
}
