using RallaVik.Common;

namespace RallaVik.Data
{
	/// <summary>Describes what was loaded from a directory.</summary>
	public class DirectoryContents
	{
		private string hostName;
		private string directory;
		/// <summary>
		/// The list accepts only IDirectoryEntry items.
		/// </summary>
		private TypedBindingList entries = new TypedBindingList(typeof(IDirectoryEntry));

		/// <summary>Constructs one of these.</summary>
		public DirectoryContents(string hostName, string directory)
		{
			this.hostName = hostName;
			this.directory = directory;
		}

		/// <summary>The name of the host on which the directory is hosted.</summary>
		public string HostName
		{
			get { return hostName; }
		}

		/// <summary>Gets the name that was used to load the directory.</summary>
		public string Directory
		{
			get { return directory; }
		}

		/// <summary>Gets a list of IDirectoryEntry items.</summary>
		public TypedBindingList Entries
		{
			get { return entries; }
		}
	}
}
