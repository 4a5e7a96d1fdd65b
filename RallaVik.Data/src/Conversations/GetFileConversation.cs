#region Using directives

using System.IO;
 
using RallaVik.Common;
using RallaVik.Serialization;
using RallaVik.Data.Messages;

#endregion

namespace RallaVik.Data.Conversations 
{
    /// <summary>
    /// This class implements the client side protocol for downloading a file from
    /// the server. 
    /// </summary>                                            
    internal sealed class GetFileConversation : RallaVikConversation
    {
        #region Private Variables

        /// <summary>
        /// File instance.
        /// </summary>
        private RemoteFile file;
        /// <summary>
        /// Normalized to a portable filename.
        /// </summary>
        private string filename;
        /// <summary>
        /// The maximum size allowed for a DataChunk fragment.
        /// </summary>
        private int chunkSize;
        /// <summary>
        /// Connection reference.
        /// </summary>
        private RallaVikConnection connection;
     
        #endregion

        #region Private Variables


        /// <summary>
        /// Persisted in the file object.
        /// </summary>
        private Stream destination;
        

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="file">A remote file instance.</param>
        public GetFileConversation(RemoteFile file)
        {
            this.file = file;
            this.filename = FileTool.GetPortablePath(file.FileName);
            this.connection = file.Connection;
            this.chunkSize = connection.FileTransferChunkSize;
            this.destination = file.FileContents; 
            destination.SetLength(0);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Normalized filename representation; portable path.
        /// </summary>
        public string FileName
        {
            get {
                return filename;
            }
        }

        /// <summary>
        /// Where the file was actually stored locally.
        /// </summary>
        public Stream Destination
        {
            get {
                return destination;
            }
        }

  

        #endregion

        #region Public Overrides


        /// <summary>
        /// Send a GetFileRequest message to the server.
        /// </summary>
        ///
        /// <param name="session">Session reference.</param>
        public override void Start(IObjectSession session)
        {
            // Prepare the GetFileRequest.
            GetFileRequest request = new GetFileRequest();
            request.FileName = filename;
            request.ChunkSize = (uint) chunkSize;
            request.Associate(this);

            // Send it and complete our startup.
            session.Send(request);
        }
  

        /// <summary>
        /// Allow the receiver to fire a single file data message.
        /// </summary>
		///
        private void RaiseEvent(decimal percentage, string errorMessage) {
            CommsReplyArgs args;

            args = new CommsReplyArgs(percentage, errorMessage, file);
            connection.OnFileDataReceived(args);
            file.OnFileDataReceived(args);
        }

        /// <summary>
        /// Raise the FileDataReceived event in the connection and file with fresh
        /// information based on the message that just arrived.
        /// </summary>
		///
        /// <param name="message">Message received.</param>
        /// <param name="session">Session reference.</param>
        public override void Process(IConversationMessage message, IObjectSession session)
        {
            // Early exit for any conversation ending.
            if (message.IsConversationTerminator) {
                SetConversationOver();
                RaiseEvent(100, "File transfer terminated by the server");
                return;
            }

            // FailureMessage.
            if (message is FailureMessage) {
                SetConversationOver();
                FailureMessage failureMessage = (FailureMessage) message;
                RaiseEvent(100, failureMessage.ErrorMessage);
                return;
            }

            // SuccessMessage.
            if (message is SuccessMessage) {
                SetConversationOver();
                RaiseEvent(100, null);
                return;
            }

            // DataChunk message - received while reading a file.
            if (message is DataChunkMessage) {
                DataChunkMessage dataMessage = (DataChunkMessage) message;
                byte[] data = dataMessage.DataChunk.GetBuffer();
                destination.Write(data, 0, (int) dataMessage.DataChunk.Length);
                RaiseEvent(dataMessage.PercentageComplete, null);
                return;
            }

            // DirectoryEntryMessage - carries the file's modification time.
            if (message is DirectoryEntryMessage) {                
                DirectoryEntryMessage dirEntry = (DirectoryEntryMessage) message;
                file.FileModificationTime = dirEntry.ModificationTime;
                return;
            }
        }

        #endregion
    }
}
