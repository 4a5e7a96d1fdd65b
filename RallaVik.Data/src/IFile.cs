/*
 * Describes a disposable file, local or on a server, that is opened and saved asynchronously.
 * StartFileOpen pairs with the FileDataReceived event and with the contents, existence and error
 * properties. StartFileSave pairs with FileDataSent and with the completion, error and
 * modified-externally properties, the last tied to the optional check for changes since the file
 * was opened.
 */
using System;
using System.Net.Sockets;
using System.IO;
using RallaVik.Common;
using MemoryStream = System.IO.MemoryStream;

namespace RallaVik.Data
{
	public interface IFile : IDisposable
	{
		string FileName {get;}
		string HostName {get;}
		string ServerAddress {get;}
		string Title {get;}
		bool IsLocal {get;}
		
		void Cancel();

		#region Open

		void StartFileOpen();
		event CommsReplyHandler FileDataReceived;
		bool FileContentsAvailable {get;}
		MemoryStream FileContents {get;}
		string FileOpenErrorMessage {get;}
		bool OpenedFileExists {get;}
		#endregion

		#region Save

		void StartFileSave(Stream contents);
		void StartFileSave(Stream contents, bool checkWhetherModifiedSinceOpen);
		bool FileSaveComplete {get;}
		event CommsReplyHandler FileDataSent;
		string FileSaveErrorMessage {get;}
		bool FileSaveFailedModifiedExternally {get;}

		#endregion
	}
}
