using System.IO;

using RallaVik.Common;
using RallaVik.Data.Messages;
using RallaVik.Serialization;

namespace RallaVik.Data.Conversations
{
    internal sealed class DirectoryContentsConversation : RallaVikConversation
    {
        #region Data Members

        /// <summary>
        /// Progress percentage reported whenever the listing ends, however it ends.
        /// </summary>
        const decimal Completed = 100;

        readonly string directoryName;
        readonly DirectoryContents contents;
        readonly RallaVikConnection connection;

        #endregion

        #region Constructors

        /// <summary>Create a <see cref="DirectoryContentsConversation">DirectoryContentsConversation</see></summary>
        public DirectoryContentsConversation(RallaVikConnection connection, string directoryName)
        {
            // The request uses the portable path, while the contents object keeps the name as
            // passed.
            this.directoryName = FileTool.GetPortablePath(directoryName);
            this.connection = connection;
            contents = new DirectoryContents(connection.HostName, directoryName);
        }

        #endregion

        #region External Methods

        /// <seealso cref="RallaVikConversation.Start"/>
        public override void Start(IObjectSession session)
        {
            var request = new GetDirectoryContentsRequest();

            request.DirectoryName = directoryName;

            request.Associate(this);
            session.Send(request);
		}		

		#endregion

        #region Convenience Methods

        /// <summary>
        /// Every event carries the same contents object, so a handler sees the entries received so
        /// far.
        /// </summary>
        void RaiseEvent(decimal percentage, string errorMessage)
        {
            connection.OnDirectoryContentsReceived(new CommsReplyArgs(percentage, errorMessage, contents));
        }

        #endregion

        #region RallaVikConversation Members


        /// <seealso cref="RallaVikConversation.Process"/>
        public override void Process(IConversationMessage message, IObjectSession session)
        {
            // The terminator test comes first, so a terminating message is reported with this
            // fixed text.
            if (message.IsConversationTerminator)
            {
                SetConversationOver();
                RaiseEvent(Completed, "File transfer terminated by the server.");
            }
            else if (message is FailureMessage)
            {
                SetConversationOver();

                var failureMessage = (FailureMessage)message;
                RaiseEvent(Completed, failureMessage.ErrorMessage);
            }
            else if (message is SuccessMessage)
            {
                SetConversationOver();
                RaiseEvent(Completed, null);
            }
            else if (message is DirectoryEntryMessage)
            {
                var entry = (DirectoryEntryMessage)message;
      
                // Entries whose names contain characters invalid in a file name are dropped,
                // including path separators. Progress is still reported for them.
                var isFileNameValid = entry.FileName.IndexOfAny(InvalidFileNameChars) < 0;

                if (isFileNameValid)
                {
                    contents.Entries.Add(entry);
                }

                RaiseEvent(entry.PercentComplete, null);
            }
        }
        #endregion

        #region Properties

        char[] InvalidFileNameChars
        {
            // Returns a new array on each access.
            get { return Path.GetInvalidFileNameChars(); }
        }

        #endregion
    }
}
