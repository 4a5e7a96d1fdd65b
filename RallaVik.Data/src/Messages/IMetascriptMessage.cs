namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This is a marker interface. It indicates that a MetaMessage represents instructions to the client about what to do
	/// when the client receives the message. This is awfully heavyweight in terms of the set of operations chosen, but it's a nice mechanism in terms
	/// of affording flexible growth potential to RallaVik in the future (without requiring a client update).
	/// The server must not be put in a state where it manifests this type of behavior, from a Script, unless it has made appropriate steps to
	/// insure that this is OK (meaning article script, ClientSession explicitly recognizes that the script is transferable or privatelike.
	/// Currently, running the metascript remotely, retained by server is the only supported option).
	/// </summary>
	internal interface IMetascriptMessage
	{
		/// <summary>
		/// This method revises the given ClientSession as indicated.
		/// </summary>
		void Process(Metascript script, RallaVik.Serialization.IObjectSession session);
	}
}
