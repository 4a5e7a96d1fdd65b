#region Using directives

using System.Net.Sockets;

using RallaVik.Data.Messages;

#endregion

namespace RallaVik.Data 
{
    /// <summary>
    /// This client class specializes MetaServerConnection to issue the VncLogonRequest message
    /// instead of the standard LogonRequest. The VNC connection supports the following
    /// additional properties:
    /// 
    ///  * FrameBufferDepth 
    ///  * FrameBufferWidth
    ///  * FrameBufferHeight
    /// </summary>
    public class VncStartConnection : MetaServerConnection 
    {
        #region Private Variables
        
        /// <summary>
        /// These defaults of 1024 by 768 at depth 16 are sent unless changed before the logon
        /// request is built.
        /// </summary>
        private int frameBufferWidth = 1024;
        private int frameBufferHeight = 768;
        private int frameBufferDepth = 16;
        private string vncParameters = string.Empty;
        
        #endregion

        #region Public Methods

        /// <summary>
        /// LogonRequest builder.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="loginPassword">The password.</param>
        /// <param name="loginMacroDir">The directory.</param>
        /// <returns>The logon request, or null when connecting to VNC directly.</returns>
        internal override LogonRequest CreateLogonRequest(string user, string loginPassword, string loginMacroDir)
        {
            // When connecting to VNC directly, this returns null, so the frame buffer settings and
            // VncParameters go unused.
            if(ConnectToVncDirectly) {
                return null;
            }
            VncLogonRequest logonRequest = new VncLogonRequest(user, loginPassword, loginMacroDir);
            // The casts wrap silently in an unchecked context, for example 65536 becomes 0 and -1
            // becomes 65535, so values must stay within 0 to 65535.
            logonRequest.FrameWidth = (ushort) FrameBufferWidth;
            logonRequest.FrameHeight = (ushort) FrameBufferHeight;
            logonRequest.FrameDepth = (ushort) FrameBufferDepth;
            logonRequest.Parameters = this.VncParameters;
            return logonRequest;
        }

        /// <summary>
        /// Public wrapper over the base class's ExtractSocketAndResetConnection.
        /// </summary>
        public Socket ExtractSocket()
        {
            return ExtractSocketAndResetConnection();
        }

        #endregion Public Methods

        #region Public Properties

        public int FrameBufferWidth
        {
            get
            {
                return frameBufferWidth;
            }
            set
            {
                frameBufferWidth = value;
            }
        }

        public int FrameBufferHeight
        {
            get
            {
                return frameBufferHeight;
            }
            set
            {
                frameBufferHeight = value;
            }
        }

        public int FrameBufferDepth
        {
            get
            {
                return frameBufferDepth;
            }
            set
            {
                frameBufferDepth = value;
            }
        }

        public string VncParameters {
            get {
                return vncParameters;
            }
            set {
                vncParameters = value;
            }
        }


        private bool connectToVncDirectly = false;
        /// <summary>
        /// This is read when the logon request is built, so changing it afterwards does not alter a
        /// request already created.
        /// </summary>
        public bool ConnectToVncDirectly
        {
            get {
                return connectToVncDirectly;
            }
            set {
                connectToVncDirectly = value;
            }
        }

        #endregion Public Properties
    }
}
