using System;

namespace RallaVik.Data
{
	/// <summary>
	/// This provides the information needed to determine if a directory can be parsed. It is fully written, when it is returned from 
	/// the service, so it is safe to repeatedly return it to other clients.
	/// </summary>
	/// <remarks>
	/// The creating class must guarantee the immutability of this interface.
	/// </remarks>
	public interface IDirectoryEntry
	{
		/// <summary>
		/// Implementations must keep every value fixed after creation, because the same entry may
		/// be handed to several clients.
		/// </summary>
		string FileName {get;}
		bool Directory {get;}
		bool ReadOnly {get;}
		DateTime ModificationTime {get;}
		/// <summary>
		/// The size is an int, so files of 2 GB or more cannot be represented.
		/// </summary>
		int FileSize {get;}
	}
}
