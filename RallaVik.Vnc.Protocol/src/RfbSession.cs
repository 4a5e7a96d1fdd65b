using System;
using System.IO;
using System.Text;

using RallaVik.Serialization;
using System.Net.Sockets;

namespace RallaVik.Vnc.Protocol
{
    public class RfbSession : Common.DisposableResource, IRfbServerMessageProcessor
    {
        #region Member Variables

        private const int DefaultReadTimeOut = 5000;

        public const int DefaultPort = 5950;

        private string userName;
        private string password;


        private TcpObjectSession
            session;


        private RfbClientSessionState
            sessionState;

        private ProtocolSecurity
            securityType;

        private bool
            shareDesktop;

        private ClientInitializationMessage
            clientInitialization;

        private ServerInitializationMessage
            serverInfo;

        private IFrameBuffer
            outputDevice;

        private SetEncodings
            encodingPreference;

        private DateTime
            lastFrameBufferRequestTime;

        private double
            updateRateMilliseconds = 50;

        private int
            frameBufferUpdateCount,
            rectangleUpdateCount;

        private bool
            askForDisplayUpdates;

        // Prototype objects for reading various server messages.

            private ErrorMessage
                errorMessagePrototype;

            private ProtocolSecurity
                protocolSecurityPrototype;

            private ProtocolSecurityList
                securityListPrototype;

            private SecurityResult
                securityResultPrototype;

            private ServerInitializationMessage
                serverInitPrototype;

            private ServerMessage
                serverMessagePrototype;

        // Objects to send requests from the client.

            private FrameBufferUpdateRequest
                updateRequest;

            private PointerEvent
                pointerInfo;

            private KeyEvent
                keyInfo;

        private readonly ProtocolVersion
            MaximumAcceptableVersion = new ProtocolVersion(3, 3),
            ServerSuppliesSecurityListVersion = new ProtocolVersion(3, 7);

        private ProtocolVersion
            sessionVersion,
            serverVersion;

        private string
            displayName = string.Empty;

        /// <summary>
        /// SOH followed by "Desktop.", 9 chars in all.
        /// </summary>
        static readonly string DesktopMessagePrefix =
            new string(Common.Ascii.SOH, 1) + "Desktop.";
        #endregion
        #region Constructor and Dispose methods
        public RfbSession(IFrameBuffer device)
        {
            Initialize(device);
            session.DefaultPort = DefaultPort;
            session.ReadTimeOut = DefaultReadTimeOut;
        }

        /// <summary>
        /// No default port is set here; the given socket is used as it is.
        /// </summary>
        public RfbSession(Socket socket, IFrameBuffer device)
        {
            Initialize(device);

            this.session.TcpChannel.Socket = socket;
            session.ReadTimeOut = DefaultReadTimeOut;
        }

        public Socket Socket
        {
            get
            {
                return session.TcpChannel.Socket;
            }
            // Setting a socket drops the current session and restarts the handshake from the
            // version exchange on the new socket.
            set
            {
                Disconnect();
                sessionState = RfbClientSessionState.NotConnected;
                this.session.TcpChannel.Socket = value;
                session.ReadTimeOut = DefaultReadTimeOut;
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        public bool SharedDesktop
        {
            get
            {
                return shareDesktop;
            }
            set
            {
                // Disconnect clears clientInitialization and also resets this flag to false. It
                // must be set again before each new connection.
                if (clientInitialization != null)
                    throw new RfbException("The ShareDesktop property can't be changed after the session has been established.");
                shareDesktop = value;
            }
        }
        #region Utility and Initialization Methods

        private void Initialize(IFrameBuffer device)
        {
            serverMessagePrototype = new ServerMessage(this);
            errorMessagePrototype = new ErrorMessage();
            protocolSecurityPrototype = new ProtocolSecurity(true);
            securityListPrototype = new ProtocolSecurityList();
            securityResultPrototype = new SecurityResult();
            serverInitPrototype = new ServerInitializationMessage();
            updateRequest = new FrameBufferUpdateRequest();
            pointerInfo = new PointerEvent();
            keyInfo = new KeyEvent();

            RfbSerializer sr = new RfbSerializer(this);
            RfbDeserializer dr = new RfbDeserializer(this);

            session = new TcpObjectSession(sr, dr);

            outputDevice = device;

            // The list goes to the server in this order, which RFB treats as most preferred first.
            // Raw is listed last.
            encodingPreference = new SetEncodings();
            encodingPreference.AddEncoding(PixelEncodingType.CopyRectangle);
            encodingPreference.AddEncoding(PixelEncodingType.HextileEncoding);
            encodingPreference.AddEncoding(PixelEncodingType.CompactRiseAndRunLengthEncoding);
            encodingPreference.AddEncoding(PixelEncodingType.RiseAndRunLengthEncoding);
            encodingPreference.AddEncoding(PixelEncodingType.Raw);

        }
        protected override void DisposeOfManagedResources()
        {
            if(session != null)
            {
                session.Dispose();
                session = null;
            }
            base.DisposeOfManagedResources ();
        }
        internal RfbClientSessionState SessionState
        {
            get
            {
                return sessionState;
            }
        }

        public string ConnectionString
        {
            get
            {
                return session.ConnectionString;
            }
            set
            {
                session.ConnectionString = value;
            }
        }

        public string HostName
        {
            get
            {
                return session.TcpChannel.HostName;
            }
        }

        public int FrameBufferUpdateRate
        {
            get
            {
                // The rate is stored as a double but read back truncated to whole milliseconds.
                return (int) updateRateMilliseconds;
            }
            set
            {
                this.updateRateMilliseconds = value;
            }
        }

        public int FrameBufferWidth
        {
            get
            {
                if (serverInfo == null)
                    return 0;
                return serverInfo.FrameBufferWidth;
            }
        }

        public int FrameBufferHeight
        {
            get
            {
                if (serverInfo == null)
                    return 0;
                return serverInfo.FrameBufferHeight;
            }
        }

        public PixelFormat PixelFormat
        {
            get
            {
                if (serverInfo == null)
                    return null;
                return serverInfo.PixelFormat;
            }
        }

        public string DesktopName
        {
            get
            {
                if (serverInfo == null)
                    return String.Empty;
                return serverInfo.Name;
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
        }
        public IFrameBuffer OutputDevice
        {
            get
            {
                return outputDevice;
            }
        }
        internal TcpChannel TcpChannel
        {
            get
            {
                return session.TcpChannel;
            }
        }
        #endregion

        #endregion

        #region Read-Process Operations
        public void Connect()
        {
            if(!IsConnected)
            {
                session.Connect();
            }
        }
        public bool IsConnected
        {
            get
            {
                return session.IsConnected;
            }
        }

        public bool IsOperational
        {
            get
            {
                return IsConnected && this.sessionState == RfbClientSessionState.Operational;
            }
        }
        public bool AskForDisplayUpdates
        {
            get
            {
                return askForDisplayUpdates;
            }
            set
            {
                askForDisplayUpdates = value;
            }
        }
        public void SendMousePosition(int x, int y, int buttonMask)
        {
            pointerInfo.X = x;
            pointerInfo.Y = y;
            pointerInfo.ButtonMask = buttonMask;

            session.Send(pointerInfo);
        }

        public void SendKey(bool down, Keysym keyCode)
        {
            // Keysym.None is never sent.
            if(keyCode == Keysym.None)
                return;
            keyInfo.Down = down;
            keyInfo.Key = (int) keyCode;

            session.Send(keyInfo);
        }
        public void ReadAndProcessEvents()
        {
            // A session enters the handshake only when a connection exists. A connection lost in
            // any later state ends up as Disconnected, not NotConnected.
            if (sessionState == RfbClientSessionState.NotConnected)
            {
                if (IsConnected)
                    sessionState = RfbClientSessionState.WaitingForVersion;
                else
                    return;
            }
            else if (!IsConnected)
            {
                sessionState = RfbClientSessionState.Disconnected;
                return;
            }

            // Each handshake state reads one message whose handler moves the state on. A state
            // with no bytes waiting does nothing, so this can be polled.
            switch (sessionState)
            {
                case RfbClientSessionState.WaitingForVersion:
                    ReadServerVersion();
                    break;
                case RfbClientSessionState.WaitingForSecurityInfo:
                    ReadServerMessage(securityListPrototype);
                    break;
                case RfbClientSessionState.WaitingForSecurityFailureReason:
                    ReadServerMessage(errorMessagePrototype);
                    break;
                case RfbClientSessionState.WaitingForSecurityType:
                    ReadServerMessage(protocolSecurityPrototype);
                    break;
                case RfbClientSessionState.WaitingForSecurityResult:
                    ReadServerMessage(securityResultPrototype);
                    break;
                case RfbClientSessionState.WaitingForServerInitialization:
                    ReadServerMessage(serverInitPrototype);
                    break;
                case RfbClientSessionState.Operational:
                    // In Operational a request is sent only when more than updateRateMilliseconds
                    // have passed since the last one. With the default 50, at most about 20
                    // requests go out each second. After Disconnect the time is MinValue, so
                    // turning updates on sends a request at once.
                    if (session.IsDataAvailable)
                        ReadServerMessage(serverMessagePrototype);
                    if(this.AskForDisplayUpdates)
                    {
                        TimeSpan span = DateTime.Now - lastFrameBufferRequestTime;
                        if(span.TotalMilliseconds > this.updateRateMilliseconds)
                        {
                            this.SendUpdateRequest();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns all handshake and server data to their initial values, so the next connection
        /// starts a fresh handshake. Frame size, pixel format and desktop name read as empty until
        /// a new server initialization arrives.
        /// </summary>
        public void Disconnect()
        {
            session.Disconnect();

            clientInitialization = null;

            sessionState = RfbClientSessionState.NotConnected;
            securityType = null;
            shareDesktop = false;
            clientInitialization = null;
            serverInfo = null;
            lastFrameBufferRequestTime = DateTime.MinValue;
            sessionVersion = null;
            serverVersion = null;

            frameBufferUpdateCount = 0;
            rectangleUpdateCount = 0;
        }
        #endregion

        #region Internal Read Methods
        /// <summary>
        /// Reads the server's version line and answers with the version this client will use: the
        /// server's own, capped at MaximumAcceptableVersion. If the line does not parse, the
        /// session is torn down and the raw line is put in the exception.
        /// </summary>
        void ReadServerVersion()
        {
            if (session.IsDataAvailable)
            {
                string message = ReadLine();

                this.serverVersion = ProtocolVersion.Parse(message);
                if (this.serverVersion != null)
                {
                    // This is the maximum version supported by this client.

                    if (this.serverVersion > this.MaximumAcceptableVersion)
                        sessionVersion = this.MaximumAcceptableVersion;
                    else
                        sessionVersion = serverVersion;

                    // Respond by sending the version that the client will work with.

                    string response = sessionVersion.ToString() + '\n';
                    Byte[] responseAsBytes = Encoding.ASCII.GetBytes(response);
                    session.TcpChannel.Send(responseAsBytes, 0, responseAsBytes.Length);
                    // The reply version picks the next state. From
                    // ServerSuppliesSecurityListVersion on, the server sends a list of security
                    // types. Below it, the server picks one type itself.
                    if (sessionVersion >= ServerSuppliesSecurityListVersion)
                        sessionState = RfbClientSessionState.WaitingForSecurityInfo;
                    else
                        sessionState = RfbClientSessionState.WaitingForSecurityType;

                }
                else
                {
                    Disconnect();

                    throw new RfbException("Unexpected protocol version: " + message);
                }
            }

        }

        /// <summary>
        /// Reads one byte at a time so that nothing past the newline is taken from the channel. The
        /// newline is dropped. Each byte is cast straight to a char, so only single-byte text comes
        /// through intact. A receive that returns anything other than one byte ends the line early.
        /// </summary>
        string ReadLine()
        {
            StringBuilder sb = new StringBuilder();

            TcpChannel c = session.TcpChannel;

            byte[] b = new Byte[1];

            int bytesRead;

            do
            {
                bytesRead = c.Receive(b, 0, 1);

                if(bytesRead == 1 && b[0] != '\n')
                    sb.Append((char) b[0]);
            }

            while(bytesRead == 1 && b[0] != '\n');

            return sb.ToString();
        }
        /// <summary>
        /// Reads only when bytes are waiting, so a call with nothing pending returns at once. On
        /// any failure the session is disconnected before the exception is rethrown, so callers see
        /// NotConnected with no connection attached.
        /// </summary>
        void ReadServerMessage(IVisitable prototype)
        {
            if (session.IsDataAvailable)
            {
                try
                {
                    if(DebugToolVisitor.IsPrinting)
                        DebugToolVisitor.WriteLine("Read time: " + DateTime.Now.ToString("hh:mm:ss.fff"));
                    IRfbServerMessage message = (IRfbServerMessage) session.Receive(prototype);

                    message.AcceptProcessor(this);
                }
                catch(Exception exception)
                {
                    Disconnect();

                    if(DebugToolVisitor.IsPrinting)
                    {
                        DebugToolVisitor.WriteLine(exception);
                        DebugToolVisitor.Flush();
                    }
                    throw;
                }
            }
        }
        #endregion

        #region IRfbServerMessageProcessor Members

        void IRfbServerMessageProcessor.ProcessBell(Bell message)
        {
            this.outputDevice.SoundBell();
        }

        void IRfbServerMessageProcessor.ProcessServerCutText(ServerCutText clipboardMessage)
        {
            string text = clipboardMessage.Text;
            // A desktop message has the form SOH "Desktop." name STX value ETX, and the prefix
            // match ignores case. For example, in SOH"Desktop.Title"STX"Main"ETX the prefix is 9
            // chars, STX sits at 14 and ETX at 19, giving name "Title" and value "Main".
            if (text.StartsWith(DesktopMessagePrefix,
                StringComparison.InvariantCultureIgnoreCase))
            {
                int nameStart = DesktopMessagePrefix.Length;
                int nameEnd = text.IndexOf(Common.Ascii.STX);

                int nameValueSeparator = nameEnd + 1;
                int valueEnd = text.IndexOf(Common.Ascii.ETX);
                // If STX is missing, nameEnd is -1 and the separator is 0, so this check fails. If
                // ETX is missing or comes before STX, the check also fails. Either way the whole
                // text, prefix included, goes to the clipboard.
                if (nameStart < nameValueSeparator
                    && nameValueSeparator < valueEnd)
                {
                    string desktopParameterName = text.Substring(nameStart, nameEnd - nameStart).Trim();
                    string desktopParameterValue = text.Substring(nameValueSeparator, valueEnd - nameValueSeparator).Trim();

                    this.outputDevice.ProcessDesktopMessage(desktopParameterName, desktopParameterValue);
                    return;
                }
            }
            this.outputDevice.SetClipboardText(text);
        }

        void IRfbServerMessageProcessor.ProcessSetColourMapEntries(SetColourMapEntries message)
        {
           // Not implemented since only true color modes are supported.
        }

        void IRfbServerMessageProcessor.ProcessFrameBufferUpdate(FrameBufferUpdateReply message)
        {
            this.frameBufferUpdateCount++;
            foreach(DisplayRectangleUpdate rectangle in message.Rectangles)
            {
                this.rectangleUpdateCount++;
                // Uses the pixel format from the server initialization message. This depends on
                // serverInfo being set before the state becomes Operational, which is the only
                // state in which server messages are read.
                rectangle.PixelFormat = this.serverInfo.PixelFormat;
                rectangle.DisplayUpdate();
            }
        }

        void IRfbServerMessageProcessor.ProcessProtocolSecurityList(ProtocolSecurityList message)
        {
            // An empty list means the server will send a failure reason next.
            if(message.SecurityTypes.Count == 0)
            {
                this.sessionState = RfbClientSessionState.WaitingForSecurityFailureReason;
            }
            else
            {
                foreach (ProtocolSecurity security in message.SecurityTypes)
                {
                    switch (security.SecurityType)
                    {
                    case SecurityType.None:
                        break;
                    default:
                        continue;
                    }
                }
                // The reply is always the None security type, whatever the list holds. The server
                // then answers with a security result.
                securityType = new NoProtocolSecurity();
                session.Send(securityType);
                this.sessionState = RfbClientSessionState.WaitingForSecurityResult;
            }
        }

        void IRfbServerMessageProcessor.ProcessErrorMessage(ErrorMessage message)
        {
            // The session is closed before the error is reported, so the output device sees a
            // session that is already disconnected.
            Disconnect();
            this.outputDevice.ReportError(message.Message);
        }

        void IRfbServerMessageProcessor.ProcessProtocolSecurity(ProtocolSecurity message)
        {
            // This path is for versions without a security list. With None there is no security
            // result, so the client initialization goes out at once. Invalid means a failure
            // reason follows.
            if (message.SecurityType == SecurityType.None)
            {
                securityType = message;
                SendClientInitializationMessage();
            }
            else if (message.SecurityType == SecurityType.Invalid)
            {
                this.sessionState = RfbClientSessionState.WaitingForSecurityFailureReason;
            }
            else
            {
                Disconnect();
                this.outputDevice.ReportError("The RFB/VNC server requires an unsupported security type.");
            }
        }

        void IRfbServerMessageProcessor.ProcessSecurityResult(SecurityResult message)
        {
            if(message.Okay)
            {
                SendClientInitializationMessage();
            }
            else
            {
                Disconnect();

                this.outputDevice.ReportError("The security handshake with the RFB/VNC server has failed.");
            }
        }

        void SendClientInitializationMessage()
        {
            // Once this object exists, SharedDesktop can no longer be changed until Disconnect
            // clears it.
            clientInitialization = new ClientInitializationMessage();
            clientInitialization.Shared = this.SharedDesktop;
            session.Send(clientInitialization);

            sessionState = RfbClientSessionState.WaitingForServerInitialization;
        }
        void IRfbServerMessageProcessor.ProcessServerInitializationMessage(ServerInitializationMessage message)
        {
            // serverInfo must be set before the state turns Operational. Frame updates and update
            // requests read their sizes and pixel format from it.
            serverInfo = message;

            sessionState = RfbClientSessionState.Operational;

            displayName = string.Empty;
            string desktopName = message.Name;

            // The display name is the text between the first '(' and the next ')'. For example,
            // "desk (main)" gives "main". Without a closed pair it stays empty.
            int startDisplayName = desktopName.IndexOf('(');

            if (startDisplayName >= 0 && startDisplayName < desktopName.Length)
            {
                int endDisplayName = message.Name.IndexOf(')', startDisplayName + 1);

                if (endDisplayName > startDisplayName)
                {
                    displayName = desktopName.Substring(startDisplayName + 1,
                        endDisplayName - startDisplayName - 1);
                }
            }

            outputDevice.InitializeServerSession();

            // The encoding list is sent before the first update request, so the first update can
            // use it.
            session.Send(encodingPreference);
            if (this.AskForDisplayUpdates)
                this.SendUpdateRequest();
        }

        /// <summary>
        /// Pending bytes are dropped before the error is reported, so the next read starts on fresh
        /// data.
        /// </summary>
        void IRfbServerMessageProcessor.ProcessUnknownServerMessage(UnknownServerMessage message)
        {
            this.DiscardAllIncomingData();

            this.OutputDevice.ReportError("Unknown VNC server message type encountered: " + (int)message.TypeCode);
        }

        /// <summary>
        /// Asks for an incremental update of the whole frame buffer. The request time is stamped
        /// even when this throws.
        /// </summary>
        void SendUpdateRequest()
        {
            this.lastFrameBufferRequestTime = DateTime.Now;

            this.updateRequest.X = 0;
            this.updateRequest.Y = 0;
            this.updateRequest.Incremental = true;

            if (serverInfo != null)
            {
                this.updateRequest.Width = serverInfo.FrameBufferWidth;
                this.updateRequest.Height = serverInfo.FrameBufferHeight;

                session.Send(updateRequest);
            }
            else
                throw new RfbException("Can't request an update without a server initialization message.");
        }

        #endregion

        /// <summary>
        /// Used when a message type is unknown: its length can't be known, so all pending bytes are
        /// dropped to skip past it. Bytes are kept only for the hex dump while printing.
        /// </summary>
        internal void DiscardAllIncomingData()
        {
            MemoryStream stream = new MemoryStream();

            byte[] nextByte = new byte[1];
            int readCount = 0;
            while (session.IsDataAvailable)
            {


                int bytesRead = session.TcpChannel.Receive(nextByte, 0, nextByte.Length);
                if (bytesRead > 0)
                {
                    readCount += bytesRead;
                    if (DebugToolVisitor.IsPrinting)
                        stream.WriteByte(nextByte[0]);
                }
            }

            if (DebugToolVisitor.IsPrinting)
            {
                DebugToolVisitor.WriteLine(Common.StringTool.GetHex(stream.GetBuffer(), (int)stream.Length));
                DebugToolVisitor.WriteLine("Discarded " + readCount + " bytes of data.");
            }
            DebugToolVisitor.Flush();
        }
    }
}
