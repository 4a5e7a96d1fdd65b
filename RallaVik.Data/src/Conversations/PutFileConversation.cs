namespace RallaVik.Data.Conversations
{
	using System;
	using System.IO;
	using RallaVik.Common;
	using RallaVik.Serialization;
	using RallaVik.Data.Messages;

    /// <summary>
    /// PutFileConversation sends the request to the server and sends back file data to the
    /// server in DataChunkMessages until the whole stream has been sent.
    /// </summary>
    sealed internal class PutFileConversation: RallaVikConversation
    {
        private RemoteFile file;
        private string filename;
		private Stream input;
		private DateTime expectedModificationTime;
		private int chunkSize;
		private RallaVikConnection connection;
		private DataChunkMessage chunk;
		private string fileSaveErrorMessage;
		private bool fileSaveFailedModifiedExternally;
		private DirectoryEntryMessage serverDirectoryEntry;
		
		/// <summary>
        ///  Constructs a conversation to put a file on the server.
        /// </summary>
        /// <param name="file"> Remote file to be stored.</param>
        /// <param name="input"> Stream supplying the file data.</param>
        /// <param name="expectedModificationTime"> Expected last modification time of the file on the server.</param>
        public PutFileConversation(RemoteFile file, Stream input, 
			DateTime expectedModificationTime)
        {
			this.file = file;
			this.input = input;
			this.expectedModificationTime = expectedModificationTime;
			connection = file.Connection;
            filename = FileTool.GetPortablePath(file.FileName);
			this.chunkSize = connection.FileTransferChunkSize;
			// Rewinds the stream so that a stream read earlier is uploaded from its first byte.
			if (input.Position != 0)	// Must be at start of the stream.
			{
				input.Position = 0;
			}

			// One chunk message is reused for every send to avoid allocating a new one each time.
			chunk = new DataChunkMessage ();
        }
        
        ///<summary>
        ///  Gets the name of the file.
        ///</summary>
        public string FileName
        {
            get
            { return (filename); }
        }

		public override void Start (IObjectSession session)
		{
			// The result fields are reset so that a restarted conversation does not report an
			// earlier outcome.
			fileSaveErrorMessage = null;
			fileSaveFailedModifiedExternally = false;
			serverDirectoryEntry = null;
			PutFileRequest putRequest = new PutFileRequest ();

			putRequest.FileName = filename;
			putRequest.ChunkSize = (uint)chunkSize;
			putRequest.ExpectedModificationTime = expectedModificationTime;

			putRequest.Associate(this);

			session.Send (putRequest);
		}

		private void RaiseEvent (decimal percentage, string errorMessage)
		{
			CommsReplyArgs args = new CommsReplyArgs (percentage,
				errorMessage, file);
			connection.OnFileDataSent (args);
			file.OnFileDataSent (args);
		}

		public override void Process (IConversationMessage message, IObjectSession session)
		{
			if (message is FailureMessage)
			{
				SetConversationOver ();

				FailureMessage failure = (FailureMessage)message;

				fileSaveErrorMessage = failure.ErrorMessage;

				// A conflict is reported only when the caller gave an expected time and the server
				// sent its directory entry before the failure.
				if (expectedModificationTime != DateTime.MinValue && 
					serverDirectoryEntry != null)
				{
					fileSaveFailedModifiedExternally =
						(serverDirectoryEntry.ModificationTime != expectedModificationTime);
				}

				// Failure, success and termination all report 100 percent, so listeners can treat
				// 100 as the end of the transfer.
				RaiseEvent (100, failure.ErrorMessage);
			}
			else if (message is SuccessMessage)
			{
				SetConversationOver ();

				RaiseEvent (100, null);
			}
			else if (message.IsConversationTerminator)
			{
				SetConversationOver ();

				RaiseEvent (100, "File transfer terminated by the server.");
			}
			else if (message is ProgressMessage)
			{
				ProgressMessage progress = (ProgressMessage)message;
				RaiseEvent (progress.PercentComplete, null);
			}
			else if (message is DirectoryEntryMessage)
			{
				serverDirectoryEntry = (DirectoryEntryMessage)message;
			}
		}

		public override bool HasMessagesToSend
		{
			get { return (IsOver == false && input != null && input.Position < input.Length); }
		}

		public override void SendMessage (IObjectSession session)
		{
			if (HasMessagesToSend)
			{
				chunk.Associate(this);
				// Positions and lengths are cast to uint, so the offsets sent are only correct for
				// streams below 4 GB.
				chunk.StartPosition = (uint)input.Position;
				chunk.TotalDataSize = (uint)input.Length;
				// The buffer is grown to the full chunk size before reading, then trimmed to the
				// bytes actually read.
				chunk.DataChunk.SetLength (chunkSize);
				byte[] buffer = chunk.DataChunk.GetBuffer();
				int count = input.Read (buffer, 0, chunkSize);
				chunk.DataChunk.SetLength (count);

				session.Send (chunk);
			}
		}

		public string FileSaveErrorMessage
		{
			get { return fileSaveErrorMessage; }
		}

		public bool FileSaveFailedModifiedExternally
		{
			get { return fileSaveFailedModifiedExternally; }
		}

		/// <summary>
		/// ServerFileModificationTime's valid if the server reported that the file save failed because
		/// of the modification time.
		/// </summary>
		public DateTime ServerFileModificationTime
		{
			get
			{
				return (serverDirectoryEntry != null ? serverDirectoryEntry.ModificationTime : DateTime.MinValue);
			}
		}
    }
}
