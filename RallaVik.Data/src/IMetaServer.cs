namespace RallaVik.Data
{
	/// <summary>
	/// This is an abstract' observable interface that represents a RallaVik server.
	/// </summary>
	public interface IMetaServer
	{
		/// <summary>
		/// Read-only description of a server; only anonymous-user support can be changed.
		/// </summary>
		string Name {get;}
		string Title {get;}
		string Host {get;}
		int PortNumber {get;}
		string Macrodir {get;}
		bool AnonymousUserSupported {get; set;}
	}
}
