/*
 * Wraps a network session to a server process, keeps its connection settings (host, port, macro
 * directory, credentials) and pairs each request with a conversation held in a lazily created
 * conversation manager. Incoming messages are pulled by ReadOneMessage, which sends one queued
 * outgoing message, receives one message and hands it to the manager; reply handlers such as
 * HandleLoginReply are attached to conversations, and messages the manager routes to its default
 * sink reach ProcessUnhandledMessage. Synchronous calls follow PrepareForSynchronousWait, send and
 * start, SynchronousWait, read SynchronousReplyArguments, then FinishSynchronousConversation in a
 * finally block, sharing synchronouslyWaitingForReply, synchronousConversation and lastReplyArgs.
 * Subclasses supply the logon message through CreateLogonRequest.
 */
namespace RallaVik.Data
{
    using System;
    using System.Net.Sockets;
    using System.ComponentModel;
    using System.Collections;
    using System.IO;

    using RallaVik.Common;
    using RallaVik.Serialization;
    using RallaVik.Data.Conversations;
    using RallaVik.Data.Messages;

    /// <summary>
    /// Internal use only.
    /// </summary>
    /// <remarks>
    /// This class represents a connection to a <see cref="Server"/> object,
    /// and encapsulates the network link with the actual Meta Server process.
    /// </remarks>
    ///
    public abstract class MetaServerConnection : DisposableResource
    {
        #region Constants and Fields

        /// <summary>
        /// Used whenever an address string gives no port, as the default for lazily created
        /// sessions, and as the value HostNameAndOptionalPort leaves out.
        /// </summary>
        public const int DefaultPort = 48720;

        /// <summary>
        /// A macro directory starting with this character is kept as given by the ServerAddress
        /// setter instead of getting a leading '/'.
        /// </summary>
        private const char EnvironmentVariablePrefix = '$';

        /// <summary>
        /// Created on first use of the Conversations property; Close and
        /// ExtractSocketAndResetConnection read the field directly so they never create one.
        /// </summary>
        private ConversationManager conversations;
        /// <summary>
        /// Callback passed to InitiateLogin; when it is set, HandleLoginReply reports a failed
        /// login through it instead of throwing.
        /// </summary>
        private HandleSimpleReply externalReplyHandler;
        private int port = DefaultPort;
        private string hostName;
        /// <summary>
        /// Arguments of the latest reply taken by ProcessSynchronousWaitUpdate; cleared by
        /// PrepareForSynchronousWait, FinishSynchronousConversation and by CheckReplyInfo before it
        /// throws.
        /// </summary>
        private CommsReplyArgs lastReplyArgs;
        /// <summary>
        /// Outcome of the last login; LoggedIn also requires an open session, so this flag alone
        /// does not mean the link is up.
        /// </summary>
        private bool loggedIn;
        /// <summary>
        /// Set once a login reply has been handled, whether it succeeded or not; the Login read
        /// loops stop on it.
        /// </summary>
        private bool loginProcessCompleted;
        private string macrodir;
        private string password;

        /// <summary>
        /// Passed to Session.Receive for every incoming message.
        /// </summary>
        private readonly MetaObject prototype = new MetaObject();

        /// <summary>
        /// The same list instance is kept for the object's lifetime: RefreshServersList clears and
        /// refills it, so anything holding the reference sees the new entries.
        /// </summary>
        private readonly TypedBindingList servers = new TypedBindingList(typeof(MetaServerMessage));

        /// <summary>
        /// Set once a refresh has been requested, so the Servers getter starts at most one
        /// automatic refresh.
        /// </summary>
        private bool serverListInitialized;
        private ObjectListConversation serversConversation;

        /// <summary>
        /// Supplied by a constructor or created on first access of Session;
        /// ExtractSocketAndResetConnection sets it to null so the next access builds a new one.
        /// </summary>
        private ObjectChannelSession session;
        private Conversation synchronousConversation;
        private bool synchronouslyWaitingForReply;
        private string userName;
        private string httpUri;
        #endregion Constants and Fields
        #region Constructors

        public MetaServerConnection()
        {
            DebugToolVisitor.CheckDebugConfig();
        }

        public MetaServerConnection(Socket socket)
        {
            DebugToolVisitor.CheckDebugConfig();

            // Use the constructor of TcpObjectSession which accepts an
            // existing socket to create the session
            this.session = new TcpObjectSession(socket);
            // Same 60000 ms read timeout that the Session property gives to sessions it creates.
            this.session.ReadTimeOut = 60000;

            // If we have managed to connect then set the host name
            // from the socket's remote end point (removing the port)
            if (socket != null && socket.Connected)
            {
                this.hostName = socket.RemoteEndPoint.ToString();
                int colonPosn = this.hostName.IndexOf(':');
                if (colonPosn >= 0)
                {
                    this.hostName = this.hostName.Substring(0, colonPosn);
                }
            }
        }

        /// <summary>
        /// Uses the given session as is; host name, port and timeout are not set here.
        /// </summary>
        internal MetaServerConnection(ObjectChannelSession session)
        {
            DebugToolVisitor.CheckDebugConfig();

            this.session = session;
        }
        #endregion Constructors

        #region Properties

        [ConfigurationStringItem]
        public string UserName
        {
            get
            {
                return this.userName;
            }

            set
            {
                this.userName = value;
                // Every configuration setter stores its value and then calls this hook; the base
                // implementation does nothing, so only subclasses react to changes.
                this.OnConfigurationStringSet();
            }
        }

        [ConfigurationStringItem]
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.password = value;
                this.OnConfigurationStringSet();
            }
        }

        [ConfigurationStringItem]
        public string MacroDir
        {
            get
            {
                // Null is returned as an empty string, which the ServerAddress setter relies on
                // when it reads MacroDir.Length.
                return this.macrodir ?? string.Empty;
            }

            set
            {
                this.macrodir = value;
                this.OnConfigurationStringSet();
            }
        }

        /// <summary>
        /// When set, HTTP is used instead of the TCP protocol
        /// for a session created afterwards.
        /// </summary>
        public string HttpUri
        {
            get
            {
                return this.httpUri;
            }

            set
            {
                // Only read when the Session property creates a session, so a change has no effect
                // on a session that already exists.
                this.httpUri = value;
            }
        }

        [ConfigurationStringItem]
        public string HostName
        {
            get
            {
                return this.hostName ?? string.Empty;
            }

            set
            {
                this.hostName = value;
                this.OnConfigurationStringSet();
            }
        }

        [ConfigurationStringItem]
        public int Port
        {
            get
            {
                return this.port;
            }

            set
            {
                this.port = value;
                this.OnConfigurationStringSet();
            }
        }

        /// <summary>
        /// Host name plus port always (e.g.  hostname:49153 for example or  127.0.0.1:48720 )
        /// </summary>
        public string HostNameAndPort
        {
            get
            {
                return this.HostName + ":" + this.Port;
            }

            set
            {
                // Without a colon the whole text is the host and the port falls back to
                // DefaultPort, e.g. "srv" gives srv and 48720, while "srv:49153" gives srv and
                // 49153.
                int posn = value.IndexOf(':');
                if (posn < 0)
                {
                    this.HostName = value;
                    this.Port = MetaServerConnection.DefaultPort;
                    return;
                }

                // The host is stored before the port is parsed, so a bad port leaves the new host
                // in place. "srv:" raises FormatException, wrapped below; a number too large for
                // int raises OverflowException, which int.Parse throws and this catch does not
                // wrap.
                this.HostName = value.Substring(0, posn);
                try
                {
                    string portText = value.Substring(posn + 1);
                    this.Port = int.Parse(portText);
                }
                catch (FormatException ex)
                {
                    throw new RallaVikException("Invalid port specification: " + value, ex);
                }
            }
        }

        /// <summary>
        /// Host name plus port when different from default (e.g.  hostname:49153 for example or  127.0.0.1 )
        /// </summary>
        public string HostNameAndOptionalPort
        {
            get
            {
                // With port 48720 this yields just "srv"; with 49153 it yields "srv:49153".
                if (this.Port == MetaServerConnection.DefaultPort)
                {
                    return this.HostName;
                }

                return this.HostNameAndPort;
            }
        }

        [ConfigurationStringItem]
        public int ReadTimeOut
        {
            get
            {
                // Reading or writing this creates the session if none exists yet, choosing TCP or
                // HTTP from the current HttpUri.
                return this.Session.ReadTimeOut;
            }

            set
            {
                this.Session.ReadTimeOut = value;
                this.OnConfigurationStringSet();
            }
        }

        /// <summary>
        /// A string of the form host:port/macrodir, where the port and the macrodir are optional.
        /// </summary>
        public string ServerAddress
        {
            get
            {
                // For host "srv", port 48720 and macro dir "/m" this gives "srv/m"; with port
                // 49153 it gives "srv:49153/m".
                return GenerateServerAddress(this.HostNameAndOptionalPort, this.MacroDir);
            }

            set
            {
                int colonPosn = value.IndexOf(':');
                int slashPosn = value.IndexOf('/');

                string foundPortString = null;
                // A colon counts as the port separator only when it comes before the first slash
                // or there is no slash, so "srv/a:b" gives host "srv", port 48720 and macro dir
                // "a:b", later "/a:b".
                if (colonPosn < 0 || (colonPosn > slashPosn && slashPosn >= 0))
                {
                    this.Port = MetaServerConnection.DefaultPort;
                    if (slashPosn < 0)
                    {
                        this.HostName = value;
                        this.MacroDir = string.Empty;
                    }
                    else
                    {
                        this.HostName = value.Substring(0, slashPosn);
                        this.MacroDir = value.Substring(slashPosn + 1);
                    }
                }
                else
                {
                    this.HostName = value.Substring(0, colonPosn);
                    if (slashPosn < 0)
                    {
                        foundPortString = value.Substring(colonPosn + 1);
                        this.MacroDir = string.Empty;
                    }
                    else
                    {
                        // For "srv:49153/macros" the colon is at 3 and the slash at 9, so the port
                        // text is the 5 characters from index 4, "49153", and the macro dir is
                        // "macros".
                        foundPortString = value.Substring(colonPosn + 1, slashPosn - colonPosn - 1);
                        this.MacroDir = value.Substring(slashPosn + 1);
                    }
                }

                // Host and macro dir are already assigned when parsing fails, and each property
                // assignment above triggers OnConfigurationStringSet, so the hook can run several
                // times for one address.
                if (foundPortString != null)
                {
                    try
                    {
                        this.Port = int.Parse(foundPortString);
                    }
                    catch (FormatException ex)
                    {
                        throw new RallaVikException("Invalid port specification: " + value, ex);
                    }
                }

                // A '/' is added unless the macro dir is empty, starts with '$' or is rooted by
                // Path.IsPathRooted, so "macros" becomes "/macros" while "$M" and "/m" stay
                // unchanged.
                if (this.MacroDir.Length > 0 && this.MacroDir[0] != MetaServerConnection.EnvironmentVariablePrefix && !Path.IsPathRooted(this.MacroDir))
                {
                    this.MacroDir = '/' + this.MacroDir;
                }
            }
        }

        public bool LoggedIn
        {
            get
            {
                return this.IsOpen && this.loggedIn;
            }
        }

        public bool IsOpen
        {
            get
            {
                // Reading this goes through Session and so creates a session when none exists.
                return this.Session.IsConnected;
            }
        }

        internal ObjectChannelSession Session
        {
            get
            {
                // The session type is fixed at creation: TCP when HttpUri is null, otherwise the
                // web session; both get DefaultPort and a 60000 ms read timeout.
                if (this.session == null)
                {
                    if (this.httpUri == null)
                    {
                        this.session = new TcpObjectSession();
                        this.session.DefaultPort = MetaServerConnection.DefaultPort;
                        this.session.ReadTimeOut = 60000;
                    }
                    else
                    {
                        this.session = new WebObjectSession();
                        this.session.DefaultPort = MetaServerConnection.DefaultPort;
                        this.session.ReadTimeOut = 60000;
                    }
                }

                return this.session;
            }
        }

        [CLSCompliant(false)]
        protected internal ConversationManager Conversations
        {
            get
            {
                // The default handler sends every message the manager does not route elsewhere to
                // ProcessUnhandledMessage.
                if (this.conversations == null)
                {
                    this.conversations = new ConversationManager();
                    this.conversations.DefaultMessageHandler = new MessageHandler(this);
                }

                return this.conversations;
            }
        }

        protected CommsReplyArgs SynchronousReplyArguments
        {
            get
            {
                // Meaningful between SynchronousWait returning and FinishSynchronousConversation,
                // which clears it.
                return this.lastReplyArgs;
            }
        }

        /// <summary>
        /// Populated by a call to RefreshServersList.
        /// </summary>
        public TypedBindingList Servers
        {
            get
            {
                // The first read while open starts a refresh without waiting, so the list returned
                // can still be empty or partly filled; when closed, the list is returned as it
                // stands.
                if (!this.serverListInitialized && this.IsOpen)
                {
                    this.RefreshServersList(false);
                }

                return this.servers;
            }
        }

        public bool ServersRefreshInProgress
        {
            get
            {
                // True from the moment a refresh sends its request until the conversation reports
                // it is over.
                return this.serversConversation != null && !this.serversConversation.IsOver;
            }
        }

        #endregion Properties

        public static string GenerateServerAddress(string hostName, int port, string macroDir)
        {
            // Always includes the port, e.g. ("srv", 48720, "m") gives "srv:48720/m", unlike the
            // ServerAddress getter, which omits the default port.
            return GenerateServerAddress(hostName + ":" + port, macroDir);
        }

        public static string GenerateServerAddress(string hostNameAndOptionalPort, string macroDir)
        {
            // A leading slash is not doubled: "m" and "/m" both give "srv/m", and "$M" gives
            // "srv/$M"; a null or empty macro dir returns the host part alone.
            if (string.IsNullOrEmpty(macroDir))
            {
                return hostNameAndOptionalPort;
            }

            if (macroDir.StartsWith("/"))
            {
                return hostNameAndOptionalPort + macroDir;
            }

            return hostNameAndOptionalPort + "/" + macroDir;
        }

        #region Public Methods

        public void Open()
        {
            // Does nothing when already connected; otherwise the connection string is rebuilt from
            // the current HostName and Port and the login flag is cleared, so LoggedIn stays false
            // until a new login succeeds.
            if (!this.Session.IsConnected)
            {
                this.Session.ConnectionString = this.HostName + ":" + this.Port;
                this.loggedIn = false;
                this.Session.Connect();
            }
        }

        public void Close()
        {
            if (this.conversations != null)
            {
                // Conversations are copied to a new list first because each one is stopped in the
                // same manager during the loop; a SocketException ends the loop early but the
                // session is still disconnected below.
                try
                {
                    IList mcList = new ArrayList(this.conversations.GetConversations());
                    foreach (Conversation conversation in mcList)
                    {
                        this.FinishConversation(conversation);
                    }
                }
                catch (SocketException)
                {
                    // Give up if things wrong
                }
            }

            // Uses the field rather than Session so closing never creates a session.
            if (this.session != null && this.session.IsConnected)
            {
                this.session.Disconnect();
            }
        }

        /// <summary>
        /// Synchronous login process.
        /// </summary>
        /// <remarks>
        /// This method is synchronous (i.e. it completes before it returns).
        /// </remarks>
        public void Login(string user, string loginPassword)
        {
            // ReadOneMessage returns true on every path shown, so the loop ends when
            // loginProcessCompleted is set, either at once for a null logon request or by
            // HandleLoginReply; with no callback, a failed login throws out of this loop.
            this.InitiateLogin(user, loginPassword, null);

            for (bool readOk = true; readOk && !this.loginProcessCompleted; readOk = this.ReadOneMessage())
            {
            }
        }

        /// <summary>
        /// Synchronous login process.
        /// </summary>
        /// <remarks>
        /// This method is synchronous (i.e. it completes before it returns).
        /// </remarks>
        public void Login(string user, string loginPassword, string newMacrodir)
        {
            // Set before the request is built so the logon carries the new directory; a null value
            // reads back as an empty string.
            this.MacroDir = newMacrodir;
            this.InitiateLogin(user, loginPassword, null);

            for (bool readOk = true; readOk && !this.loginProcessCompleted; readOk = this.ReadOneMessage())
            {
            }
        }

        public void InitiateLogin(string user, string loginPassword, HandleSimpleReply replyMethod)
        {
            // The setters fire OnConfigurationStringSet; both login flags are reset so a completed
            // earlier login cannot end the new wait.
            this.UserName = user;
            this.Password = loginPassword;
            this.loggedIn = false;
            this.loginProcessCompleted = false;
            this.externalReplyHandler = replyMethod;

            LogonRequest logonRequest = this.CreateLogonRequest(user, loginPassword, this.MacroDir);

            // A null request means the subclass needs no logon message; login is then treated as
            // already successful and complete.
            if (logonRequest != null)
            {
                // Re-logon
                SimpleRequestReply reply = new SimpleRequestReply(new CommsReplyHandler(this.HandleLoginReply));
                // The reply conversation is linked to the request and registered before sending,
                // so it is in the manager when the reply is processed.
                logonRequest.Associate(reply);
                this.Conversations.StartConversation(reply);

                this.Session.Send(logonRequest);
            }
            else
            {
                // Assume successful re-logon
                this.loggedIn = true;
                this.loginProcessCompleted = true;
                if (replyMethod != null)
                {
                    // The callback runs before InitiateLogin returns, reporting success with no
                    // error message.
                    replyMethod(true, null);
                }
            }
        }

        /// <summary>
        /// Synchronous license-permission request for a named feature.
        /// </summary>
        public bool LicenseCheck(string licenseName, string licenseStatus)
        {
            LicenseRequest request = LicenseRequest.CreateLicenseCheckRequest(licenseName, licenseStatus);
            // GetLicenseReplyFromServer has already checked that the reply is a LicenseReply, or
            // it throws.
            LicenseReply reply = this.GetLicenseReplyFromServer(request);
            return reply.LicensedValueValid;
        }

        internal LicenseReply GetLicenseReplyFromServer(LicenseRequest request)
        {
            LicenseReply reply = null;

            try
            {
                // The order matters: Prepare sets the waiting flag so InitiateGetLicenseReply
                // records the conversation, SynchronousWait reads until the reply completes, and
                // the finally block clears the wait state even when a check throws.
                this.PrepareForSynchronousWait();
                this.InitiateGetLicenseReply(request);
                this.SynchronousWait();

                this.CheckReplyInfo("License Check", this.SynchronousReplyArguments, typeof(LicenseReply));

                reply = this.SynchronousReplyArguments.ReplyInfo as LicenseReply;
            }
            finally
            {
                this.FinishSynchronousConversation();
            }

            return reply;
        }

        private void InitiateGetLicenseReply(LicenseRequest request)
        {
            SimpleRequestReply reply = new SimpleRequestReply(this.HandleGetLicenseReply);
            request.Associate(reply);

            this.Conversations.StartConversation(reply);

            this.Session.Send(request);

            // Called after sending; because PrepareForSynchronousWait set the flag, the reply
            // conversation becomes the one finished when the reply completes.
            this.StartSynchronousConversation(reply);
        }

        private void HandleGetLicenseReply(object sender, CommsReplyArgs args)
        {
            Object temp = args.ReplyInfo;
            if (temp is LicenseReply)
            {
                args.ReplyInfo = ((LicenseReply)temp);
            }

            this.OnLicenseReplyReceived(args);
        }

        protected internal void OnLicenseReplyReceived(CommsReplyArgs args)
        {
            // The wait state is updated first; a failed reply throws there, so the event is raised
            // only for replies that pass.
            this.ProcessSynchronousWaitUpdate(args);

            if (this.LicenseReplyReceived != null)
            {
                this.LicenseReplyReceived(this, args);
            }
        }

        private void HandleLoginReply(object sender, CommsReplyArgs args)
        {
            // Login succeeds only when a reply arrived with no error message; completion is marked
            // in both cases so the Login loops stop.
            this.loggedIn = args.ReplyActuallyReceived && args.ErrorMessage == null;
            this.loginProcessCompleted = true;

            // Without a callback, a failure becomes an exception thrown from inside message
            // processing; with a callback, the raw outcome is passed on and nothing is thrown.
            if (!this.loggedIn && this.externalReplyHandler == null)
            {
                this.ThrowExceptionIfNeeded("login", args.ReplyActuallyReceived, args.ErrorMessage);
                return;
            }
            
            if (this.externalReplyHandler != null)
            {
                this.externalReplyHandler(args.ReplyActuallyReceived, args.ErrorMessage);
            }
        }

        private void ThrowExceptionIfNeeded(string messageDescription, bool replyReceived, string errorMessage)
        {
            // A missing reply is reported before any error text is looked at.
            if (!replyReceived)
            {
                throw new RallaVikException("A " + messageDescription + " response was not received from the server when expected.");
            }

            if (StringTool.IsDefined(errorMessage))
            {
                throw new RallaVikException(errorMessage);
            }
        }

        /// <summary>
        /// Extract the socket from this connection object and reset this connection object.
        /// </summary>
        internal Socket ExtractSocketAndResetConnection()
        {
            // Only an exact TcpObjectSession qualifies; the socket is taken from its channel and
            // the connection is then reset, so the next Session access builds a new session.
            if (this.Session.GetType() == typeof(TcpObjectSession))
            {
                TcpChannel channel = (TcpChannel)this.Session.Channel;
                Socket connSocket = channel.ExtractSocket();

                this.session = null;
                this.loginProcessCompleted = false;
                this.loggedIn = false;
                
                // Abort any found waiting things
                this.synchronouslyWaitingForReply = false;
                this.synchronousConversation = null;
                this.lastReplyArgs = null;

                // Pending conversations are dropped without being finished on the old session. The
                // server list and its initialized flag are left as they are.
                if (this.conversations != null)
                {
                    this.conversations.Clear();
                }

                return connSocket;
            }

            throw new RallaVikException("The Session is not a TcpObjectSession.");
        }

        /// <summary>
        /// Send one message then wait until one message has been received
        /// </summary>
        public bool ReadOneMessage()
        {
            // Blocks in Receive until one message arrives, after first sending at most one queued
            // outgoing message; exceptions from reply handlers surface here.
            this.Conversations.SendOneMessage(this.Session);
            IVisitable msg = this.Session.Receive(this.prototype);
            this.Conversations.Process(msg, this.Session);
            return true;
        }
        #endregion Public Methods

        #region Methods

        /// <summary>
        /// Returning null means no logon message is needed, and InitiateLogin then treats the login
        /// as already successful.
        /// </summary>
        internal abstract LogonRequest CreateLogonRequest(string user, string loginPassword, string loginMacroDir);

        protected internal virtual void OnConfigurationStringSet()
        {
        }

        protected override void DisposeOfManagedResources()
        {
            // Close runs first so conversations are finished and the link disconnected before the
            // session object is disposed.
            this.Close();
            
            this.DisposeOf(this.session);

            base.DisposeOfManagedResources();
        }

        private void ProcessUnhandledMessage(IConversationMessage message)
        {
            // A logon arriving outside any conversation marks this connection as logged in and
            // copies its credentials into the fields directly, so OnConfigurationStringSet is not
            // called.
            if (message is LogonRequest)
            {
                this.loggedIn = true;
                this.loginProcessCompleted = true;
                LogonRequest request = (LogonRequest)message;
                this.userName = request.UserName;
                this.password = request.Password;
                return;
            }

            if (message is IFailureMessage)
            {
                // A failure message closes the connection and then throws, so the exception leaves
                // through ReadOneMessage with the session already disconnected.
                this.Close();

                throw new RallaVikException(message.ToString());
            }
        }

        /// <summary>
        /// Not intended for general internal use.
        /// </summary>
        /// <param name="conversation">Finish this local conversation with the Meta server.</param>
        internal void FinishConversation(Conversation conversation)
        {
            if (conversation != null)
            {
                // Stops the conversation in the manager first; it is finished on the session only
                // when still connected and not already over.
                this.conversations.StopConversation(conversation);
                if (this.Session.IsConnected)
                {
                    RallaVikConversation mvConversation = conversation as RallaVikConversation;
                    if (mvConversation != null && !mvConversation.IsOver)
                    {
                        mvConversation.Finish(this.Session);
                    }
                }

                // Clearing the match keeps PrepareForSynchronousWait from seeing a stale
                // synchronous conversation.
                if (conversation == this.synchronousConversation)
                {
                    this.synchronousConversation = null;
                }
            }
        }

        protected void CheckReplyInfo(string typeText, CommsReplyArgs args, Type type)
        {
            // Each check clears lastReplyArgs before throwing, so SynchronousReplyArguments is
            // null after a failed check. A subtype of the expected type passes the type check.
            if (args == null)
            {
                this.lastReplyArgs = null;
                throw new NullReferenceException("args");
            }

            if (args.ReplyInfo == null)
            {
                this.lastReplyArgs = null;
                throw new RallaVikException(typeText + ": reply information is null.");
            }

            if (!type.IsAssignableFrom(args.ReplyInfo.GetType()))
            {
                this.lastReplyArgs = null;
                throw new RallaVikException(typeText + " reply information not the correct type: " + args.ReplyInfo.GetType().Name);
            }
        }

        internal void StartConversation(RallaVikConversation conversation)
        {
            this.Conversations.StartConversation(conversation);
            conversation.Start(this.Session);
            // A conversation started during a prepared synchronous wait becomes the one
            // ProcessSynchronousWaitUpdate finishes.
            if (this.synchronouslyWaitingForReply)
            {
                this.synchronousConversation = conversation;
            }
        }

        protected internal void PrepareForSynchronousWait()
        {
            // Only one synchronous wait may be pending; both the flag and a leftover conversation
            // block a new one.
            if (this.synchronouslyWaitingForReply || this.synchronousConversation != null)
            {
                throw new RallaVikException("Internal error: attempted to synchronously wait for more than one reply.");
            }

            this.synchronouslyWaitingForReply = true;
            this.lastReplyArgs = null;
        }

        protected void SynchronousWait()
        {
            // Each pass blocks in ReadOneMessage; the flag is cleared only by
            // ProcessSynchronousWaitUpdate receiving completed arguments, or by an exception
            // leaving the loop.
            while (this.synchronouslyWaitingForReply)
            {
                this.ReadOneMessage();
            }
        }

        protected void SynchronousWaitAndSend()
        {
            while (this.synchronouslyWaitingForReply)
            {
                // With a zero limit each CommunicateIfNeeded call usually makes one pass and does
                // not block when no data is available; it throws if the session disconnects.
                this.CommunicateIfNeeded(0);
            }
        }

        protected void ProcessSynchronousWaitUpdate(CommsReplyArgs args)
        {
            if (this.synchronouslyWaitingForReply)
            {
                // The flag is cleared before the failure check so a thrown failure leaves no
                // pending wait; it is set again only when the reply is not yet complete, e.g. a
                // partial reply keeps the wait going while lastReplyArgs holds the latest part.
                this.synchronouslyWaitingForReply = false;
                args.ThrowExceptionIfFailed();

                this.synchronouslyWaitingForReply = !args.Completed;

                this.lastReplyArgs = args;
                if (!this.synchronouslyWaitingForReply)
                {
                    this.FinishConversation(this.synchronousConversation);
                    this.synchronousConversation = null;
                }
            }
        }

        internal void Register(Conversation conversation)
        {
            // Registers without starting or sending anything, unlike StartConversation.
            this.Conversations.StartConversation(conversation);
        }

        [CLSCompliant(false)]
        protected internal void WaitUntilComplete(Conversation conversation)
        {
            bool readOk = true;

            try
            {
                // ReadOneMessage returns true on every path shown, so the loop ends when the
                // conversation is over or an exception escapes; the finally block then finishes a
                // conversation left open by that exception.
                while (readOk && !conversation.IsOver)
                {
                    readOk = this.ReadOneMessage();
                }
            }
            finally
            {
                if (!conversation.IsOver)
                {
                    conversation.Finish(this.Session);
                }
            }

            if (!readOk)
            {
                throw new RallaVikException("Timed out waiting for the " + conversation.GetType().Name + " to complete.");
            }
        }

        public void CommunicateIfNeeded()
        {
            this.CommunicateIfNeeded(200);
        }

        public void CommunicateIfNeeded(int maxMilliseconds)
        {
            bool conversationShouldBeChecked;
            // The deadline is taken from the wall clock, e.g. 200 ms after the call for the
            // parameterless overload.
            DateTime timeToGiveUpWaiting = DateTime.Now + new TimeSpan(0, 0, 0, 0, maxMilliseconds);

            do
            {
                if (!this.Session.IsConnected)
                {
                    throw new RallaVikException("Communication session is not connected.");
                }

                // The loop keeps going while something was sent or more data waits after a read,
                // and stops once a pass does neither or the deadline passes; with nothing queued
                // and no data it makes one pass and returns.
                bool sentOne = this.Conversations.SendOneMessage(this.Session);
                if (this.Session.IsDataAvailable)
                {
                    this.ReadOneMessage();

                    conversationShouldBeChecked = this.Session.IsDataAvailable || sentOne;
                }
                else
                {
                    conversationShouldBeChecked = sentOne;
                }
            }
            while (conversationShouldBeChecked && DateTime.Now <= timeToGiveUpWaiting);
        }

        [CLSCompliant(false)]
        protected void StartSynchronousConversation(Conversation conversation)
        {
            // Recorded only when PrepareForSynchronousWait has set the flag; otherwise the
            // conversation runs unattached.
            if (this.synchronouslyWaitingForReply)
            {
                this.synchronousConversation = conversation;
            }
        }

        protected void FinishSynchronousConversation()
        {
            // Clears the wait state and finishes the recorded conversation; FinishConversation
            // ignores null and clears synchronousConversation when it matches.
            this.synchronouslyWaitingForReply = false;
            this.lastReplyArgs = null;
            this.FinishConversation(this.synchronousConversation);
        }
        #endregion Methods

        #region Methods Related to MetaServerCollection

        public void RefreshServersList(bool waitUntilComplete)
        {
            if (!this.IsOpen)
            {
                throw new RallaVikException("The entity name list can only be refreshed if a connection is open.");
            }

            // While a refresh is running, the existing conversation is reused and the list is not
            // cleared again, so a second call can still wait for the first one.
            if (!this.ServersRefreshInProgress)
            {
                this.servers.Clear();

                this.serversConversation = new ObjectListConversation(this.servers);
                GetServerListRequest request = new GetServerListRequest();
                request.Associate(this.serversConversation);

                this.Session.Send(request);
                this.Conversations.StartConversation(this.serversConversation);
                this.serverListInitialized = true;
            }

            if (waitUntilComplete)
            {
                // Reads until the list conversation is over, then raises any failure it recorded.
                this.WaitUntilComplete(this.serversConversation);
                this.serversConversation.ThrowIfFailed();
            }
        }
        #endregion Methods Related to MetaServerCollection

        #region Nested Classes

        /// <summary>
        /// Default sink installed by the Conversations property; it forwards every message it
        /// receives to ProcessUnhandledMessage.
        /// </summary>
        private class MessageHandler : IConversationMessageSink
        {
            private readonly MetaServerConnection connection;

            public MessageHandler(MetaServerConnection connection)
            {
                this.connection = connection;
            }

            public void Process(IConversationMessage message, IObjectSession session)
            {
                this.connection.ProcessUnhandledMessage(message);
            }
        }
        #endregion Nested Classes

        /// <summary>
        /// Raised from OnLicenseReplyReceived, so its handlers run inside message processing after
        /// the synchronous wait state is updated.
        /// </summary>
        public event CommsReplyHandler LicenseReplyReceived;
    }
}
