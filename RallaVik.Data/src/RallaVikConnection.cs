/*
 * Opens a connection to a RallaVik server and implements IDbConnection on top of it. Beyond the
 * IDbConnection members, it reads and sets entity attribute values, lists entity names, runs
 * metascripts, transfers files and browses directories. Most operations build a request, associate
 * it with a conversation, send it through Session and register the conversation with
 * Conversations, and the blocking variants then wait on it. The file and directory calls follow a
 * fixed order: PrepareForSynchronousWait, initiate, SynchronousWait, CheckReplyInfo, with
 * FinishSynchronousConversation in finally. Their On...Received/Sent handlers feed
 * ProcessSynchronousWaitUpdate before raising the public event. Configuration setters rebuild the
 * connection string from the current property values.
 */
using System;
using System.Data;
using System.IO;

using RallaVik.Common;
using RallaVik.Data.Messages;
using RallaVik.Serialization;

namespace RallaVik.Data
{
	public class RallaVikConnection: MetaServerConnection, IDbConnection
	{
		/// <summary>
		/// Passed as the milliseconds argument when GetEntityValue is called without one.
		/// </summary>
		private const int DefaultUpdateRateMilliseconds = 1000;

		private string connectionString;
		private int fileTransferChunkSize = 4096;

		/// <summary>
		/// This same list instance is cleared and refilled by every refresh, so anything bound to
		/// it stays attached.
		/// </summary>
		private TypedBindingList entityNames = new TypedBindingList(typeof(string));
		/// <summary>
		/// Set once the first refresh starts, so the EntityNames getter triggers at most one
		/// automatic refresh.
		/// </summary>
		private bool entityNamesInitialized = false;
		private ObjectListConversation entityNamesConversation;

		/// <summary>
		/// Also acts as the recording switch: null means metascript output is not being kept.
		/// </summary>
		private StringWriter scriptOutputWriter;

		public RallaVikConnection ()   {}
		public RallaVikConnection (System.Net.Sockets.Socket socket): base (socket)    {}

		internal RallaVikConnection (ObjectChannelSession session): base (session) {}

		internal override LogonRequest CreateLogonRequest(String user, String loginPassword, String loginMacroDir)    {
			return new LogonRequest(user, loginPassword, loginMacroDir);
		}

		[ConfigurationStringItemAttribute()]
		public int FileTransferChunkSize    {
			get {
				return fileTransferChunkSize;
			}
			set {
				fileTransferChunkSize = value;
				// Rebuilds connectionString so that it reflects the new chunk size.
				OnConfigurationStringSet();
			}
		}

		/// <summary>
		/// Only properties that are defined or non-zero are written. For example, with UserName
		/// "ops", Port 5000, ReadTimeOut 0 and nothing else set, the result is "UserName=ops;
		/// Port=5000; FileTransferChunkSize=4096", because the default chunk size is non-zero.
		/// </summary>
		protected internal override void OnConfigurationStringSet()    {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			AddToConnectionString(builder, "UserName", this.UserName, StringTool.IsDefined(UserName));
			AddToConnectionString(builder, "Password", this.Password, StringTool.IsDefined(Password));
			AddToConnectionString(builder, "HostName", this.HostName, StringTool.IsDefined(HostName));
			AddToConnectionString(builder, "MacroDir", this.MacroDir, StringTool.IsDefined(MacroDir));
			AddToConnectionString(builder, "Port", this.Port.ToString(), Port != 0);
			AddToConnectionString(builder, "ReadTimeOut", this.ReadTimeOut.ToString(), ReadTimeOut != 0);
			AddToConnectionString(builder, "FileTransferChunkSize", this.FileTransferChunkSize.ToString(), FileTransferChunkSize != 0);
			this.connectionString = builder.ToString();
		}

		/// <summary>
		/// The "; " separator goes only before the second and later entries, so the string never
		/// starts with one.
		/// </summary>
		private void AddToConnectionString(System.Text.StringBuilder builder, string property, string value, bool confirmAddition)  {
			if (confirmAddition) {
				if (builder.Length > 0) {
					builder.Append("; ");
					}
				builder.Append(property);
				builder.Append("=");
				builder.Append(value);
				}
		}
 
		public string ConnectionString    {
			get {
				return this.connectionString;
			}
			// The raw string is stored first. If SetProperties assigns FileTransferChunkSize, that
			// setter rebuilds connectionString and replaces the raw value.
			set {
				this.connectionString = value;
				StringTool.SetProperties(this, value);
			}
		}
       
        public TypedBindingList EntityNames    {
			get {
				// The first read starts a refresh without waiting, so it can return an empty or
				// partly filled list.
				if (! entityNamesInitialized && IsOpen) {
					RefreshEntityNameList(false);
					}
				return entityNames;
			}
		}

		public bool EntityNamesRefreshInProgress	{
			get {
				return entityNamesConversation != null && ! entityNamesConversation.IsOver;
			}
		}

		public void RefreshEntityNameList (bool waitUntilComplete) {
			if (! IsOpen) {
				throw new RallaVikException("The entity name list can only be refreshed if a connection is open.");
				}
			// While a refresh is still running, a second call does not restart it; it can only
			// wait on the running one.
			if (! EntityNamesRefreshInProgress) {
				this.entityNames.Clear();
				this.entityNamesConversation = new ObjectListConversation(this.entityNames);
				GetEntityNamesRequest request = new GetEntityNamesRequest();
				request.Associate(this.entityNamesConversation);
				this.Session.Send(request);
				this.Conversations.StartConversation(this.entityNamesConversation);
				this.entityNamesInitialized = true;
				}
			// Waits on whichever conversation is current, either the one just started or one
			// already running, and then turns its failure into an exception.
			if (waitUntilComplete) {
				this.WaitUntilComplete(this.entityNamesConversation);
				this.entityNamesConversation.ThrowIfFailed();
				}
		}

		public EntityValue GetEntityValue(string entityName, string attributeName)   {
			return GetEntityValue (entityName, attributeName, DefaultUpdateRateMilliseconds);
		}

		/// <summary>
		/// Returns at once; the EntityValue is filled later by its own conversation, which is both
		/// started on the session and registered.
		/// </summary>
		public EntityValue GetEntityValue(string entityName, string attributeName, int milliseconds)   {
			EntityValue entityValue = new EntityValue(this, entityName, attributeName, milliseconds);
			entityValue.Conversation.Start(Session);
			this.Conversations.StartConversation(entityValue.Conversation);
			return entityValue;
		}

		/// <summary>
		/// Blocks until the batch conversation is over. The caller's EntityValue objects are filled
		/// in place, in array order.
		/// </summary>
		public void GetEntityValues(params EntityValue[] values)    {
			Conversations.GetEntityValuesConversation conversation = new Conversations.GetEntityValuesConversation(values);
			conversation.Start(Session);
			Conversations.StartConversation(conversation);
			WaitUntilComplete(conversation);
		}

		/// <summary>
		/// The two arrays are parallel, and each name is parsed by the EntityValue(string)
		/// constructor. Results are copied back by index after the blocking fetch.
		/// </summary>
		public void GetEntityValues (string[] entityAttributeNames, string[] values)	{
			if (entityAttributeNames.Length != values.Length)	{
				throw new ArgumentException("The entityAttributeNames and values arrays must be the same length.");
				}
			int objectCount = entityAttributeNames.Length;
			EntityValue[] entityValues = new EntityValue[objectCount];
			for (int index = 0; index < objectCount; index++) {
				entityValues[index] = new EntityValue(entityAttributeNames[index]);
				}
			this.GetEntityValues(entityValues);
			for (int index = 0; index < objectCount; index++) {
				values[index] = entityValues[index].StringValue;
				}
		}

		/// <summary>
		/// Same as the string overload, but each result is read through DecimalValue.
		/// </summary>
		public void GetEntityValues (string[] entityAttributeNames, decimal[] values)	{
			if (entityAttributeNames.Length != values.Length)	{
				throw new ArgumentException("The entityAttributeNames and values arrays must be the same length.");
				}
			int objectCount = entityAttributeNames.Length;
			EntityValue[] entityValues = new EntityValue[objectCount];
			for (int index = 0; index < objectCount; index++) {
				entityValues[index] = new EntityValue(entityAttributeNames[index]);
				}
			this.GetEntityValues(entityValues);
			for (int index = 0; index < objectCount; index++) {
				values[index] = entityValues[index].DecimalValue;
				}
		}

		/// <summary>
		/// Asks the server to refresh its values; when waitForCompletion is false, it returns as
		/// soon as the request is sent.
		/// </summary>
		public void RefreshValues (bool waitForCompletion)	{
			SimpleRequestReply conversation = new SimpleRequestReply();
			RefreshValuesRequest request = new RefreshValuesRequest();
			request.Associate(conversation);
			Session.Send(request);
			Conversations.StartConversation(conversation);
			if (waitForCompletion) {
				this.WaitUntilComplete(conversation);
				}
		}

		public event EventHandler ValuesRefreshed;
		protected virtual void OnValuesRefreshed(EventArgs e)	{
			if (ValuesRefreshed != null)	{
				ValuesRefreshed(this, e);
				}
		}

		/// <summary>
		/// Blocks until the reply arrives; HandleSetValueReply turns a failed reply into an
		/// exception.
		/// </summary>
		public void SetValue (string entityName, string attributeName, string stringValue)   {
			CommsReplyHandler replyHandler = new CommsReplyHandler(HandleSetValueReply);
			this.InitiateSetValue(entityName, attributeName, stringValue, replyHandler, true);
		}

		private void HandleSetValueReply (object sender, CommsReplyArgs args) {
			args.ThrowExceptionIfFailed();
		}

		/// <summary>
		/// Returns without waiting; the caller's handler receives the reply.
		/// </summary>
		public void InitiateSetValue (string entityName, string attributeName, string stringValue, CommsReplyHandler replyHandler) {
			this.InitiateSetValue(entityName, attributeName, stringValue, replyHandler, false);
		}
		private void InitiateSetValue (string entityName, string attributeName, string stringValue, CommsReplyHandler replyHandler, Boolean waitForConversation) {
			SetEntityValueRequest request = new SetEntityValueRequest();
			request.EntityName = entityName;
			request.AttributeName = attributeName;
			request.StringValue = stringValue;
			SimpleRequestReply conversation = new SimpleRequestReply(replyHandler);
			request.Associate(conversation);
			Session.Send(request);
			Conversations.StartConversation(conversation);
			if (waitForConversation)	{
				this.WaitUntilComplete(conversation);
				}
		}

		public Entity GetEntity (string entityName)	{
			return this.GetEntity(entityName, typeof(Entity));
		}

		/// <summary>
		/// entityType must derive from Entity and have a constructor that accepts (entityName, this
		/// connection), otherwise Activator.CreateInstance throws.
		/// </summary>
		public Entity GetEntity (string entityName, Type entityType)	{
			if (entityType == null)	{
				throw new ArgumentNullException("entityType");
				}		
			if (! typeof(Entity).IsAssignableFrom(entityType))	{
				throw new ArgumentException("The entityType must specify a specialization of the Entity class.", "entityType");
				}
			Entity entity = (Entity) Activator.CreateInstance(entityType, new object[] {entityName, this});
			return entity;
		}

		/// <summary>
		/// Defaults to an empty default entity and 0 milliseconds.
		/// </summary>
		public Metascript CreateMetascript (string script) {
			return CreateMetascript(script, string.Empty, 0);
		}

		public Metascript CreateMetascript (string script, string defaultEntity, int milliseconds) {
			Metascript result = new Metascript(this, script, defaultEntity, false, milliseconds);		
			return result;
		}

		public Metascript CreateMetascript (string script, int milliseconds) {
			return CreateMetascript(script, string.Empty, milliseconds);
		}

		/// <summary>
		/// Runs the script, blocks for its reply and disposes the script once its string result has
		/// been read.
		/// </summary>
		public string Run (string code)   {
			using (Metascript script = this.CreateMetascript(code)) {
				script.RunAndWaitForReply();
				return script.StringResult;
			}
		}

		public RemoteFile InitiateGetFile  (string filename)  {
			RemoteFile remoteFile = new RemoteFile(this, filename);
			remoteFile.StartFileOpen();
			return remoteFile;
		}

		/// <summary>
		/// The cast-free return relies on CheckReplyInfo having accepted the reply as a RemoteFile;
		/// the finally block resets synchronous state even when the check throws.
		/// </summary>
		public RemoteFile GetFile (string filename) {
			try {
				this.PrepareForSynchronousWait();
				RemoteFile remoteFile = this.InitiateGetFile(filename);
				this.SynchronousWait();
				this.CheckReplyInfo("Get file", SynchronousReplyArguments, typeof(RemoteFile));
				return remoteFile;
				}
			finally {
				this.FinishSynchronousConversation();
				}
		}

		public event CommsReplyHandler FileDataReceived;
		/// <summary>
		/// The synchronous waiter is updated before subscribers see the event.
		/// </summary>
		protected internal void OnFileDataReceived(CommsReplyArgs args) {
			this.ProcessSynchronousWaitUpdate(args);
			if (FileDataReceived != null)	{
				FileDataReceived(this, args);
				}
		}

		public RemoteFile InitiatePutFile (string filename, Stream input)	{
			RemoteFile remoteFile = new RemoteFile(this, filename);
			remoteFile.StartFileSave(input);
			return remoteFile;
		}

		/// <summary>
		/// The save error is read while remoteFile is still alive, inside the using block. It is
		/// thrown only after the finally block has reset synchronous state.
		/// </summary>
		public void PutFile (string filename, Stream input) {
			string errorMessage;
			try {
				this.PrepareForSynchronousWait();
				using (RemoteFile remoteFile = this.InitiatePutFile(filename, input)) {
					this.SynchronousWaitAndSend();
					this.CheckReplyInfo("Put file", SynchronousReplyArguments, typeof(RemoteFile));
					errorMessage = remoteFile.FileSaveErrorMessage;
					}
				}
			finally {
				this.FinishSynchronousConversation();
				}
			if (errorMessage != null)	{
				throw new RallaVikException(errorMessage);
				}
			}

		public event CommsReplyHandler FileDataSent;
		protected internal virtual void OnFileDataSent(CommsReplyArgs args) {
			this.ProcessSynchronousWaitUpdate(args);
			if (FileDataSent != null)	{
				FileDataSent(this, args);
				}
		}

		/// <summary>
		/// Returns without waiting; the result arrives through OnDirectoryContentsReceived.
		/// </summary>
		public void InitiateGetDirectoryContents (string directoryName) {
			Conversations.DirectoryContentsConversation getDirectoryContents = new Conversations.DirectoryContentsConversation(this, directoryName);
			this.StartConversation(getDirectoryContents);
		}

		public DirectoryContents GetDirectoryContents (string directoryName) {
			try {
				this.PrepareForSynchronousWait();
				this.InitiateGetDirectoryContents(directoryName);
				this.SynchronousWait();
				this.CheckReplyInfo("Directory contents", this.SynchronousReplyArguments, typeof(DirectoryContents));
				// The cast relies on CheckReplyInfo having been given typeof(DirectoryContents).
				return (DirectoryContents) SynchronousReplyArguments.ReplyInfo;
				}
			finally {
				this.FinishSynchronousConversation();
				}
		}

		public event CommsReplyHandler DirectoryContentsReceived;
		protected internal void OnDirectoryContentsReceived(CommsReplyArgs args) {
			this.ProcessSynchronousWaitUpdate(args);
			if (DirectoryContentsReceived != null)	{
				DirectoryContentsReceived(this, args);
				}
		}
		
		/// <summary>
		/// Registers the conversation as the synchronous one that GetCurrentDirectory's
		/// SynchronousWait waits on.
		/// </summary>
		public void InitiateGetCurrentDirectory () {
			SimpleRequestReply conversation = new SimpleRequestReply(new CommsReplyHandler(this.HandleGetCurrentDirectoryReply));
			GetCurrentDirectoryRequest request = new GetCurrentDirectoryRequest();
			request.Associate(conversation);
			this.Conversations.StartConversation(conversation);
			this.Session.Send(request);
			this.StartSynchronousConversation(conversation);
		}

		public string GetCurrentDirectory () {
			try {
				this.PrepareForSynchronousWait();
				this.InitiateGetCurrentDirectory();
				this.SynchronousWait();
				this.CheckReplyInfo("Current directory", this.SynchronousReplyArguments, typeof(string));
				return (string) SynchronousReplyArguments.ReplyInfo;
				}
			finally {
				this.FinishSynchronousConversation();
				}
		}

		/// <summary>
		/// Replaces a StringMessage reply with its plain string so that the typeof(string) check in
		/// GetCurrentDirectory passes; other replies pass through unchanged.
		/// </summary>
		private void HandleGetCurrentDirectoryReply (object sender, CommsReplyArgs args) {
			StringMessage stringMessage = args.ReplyInfo as StringMessage;
			if (stringMessage != null) {
				args.ReplyInfo = stringMessage.StringValue;
				}
			this.OnCurrentDirectoryReceived(args);
		}

		public event CommsReplyHandler CurrentDirectoryReceived;
		protected internal void OnCurrentDirectoryReceived(CommsReplyArgs args) {
			this.ProcessSynchronousWaitUpdate(args);
			if (CurrentDirectoryReceived != null)	{
				CurrentDirectoryReceived(this, args);
				}
		}

		/// <summary>
		/// These IDbConnection members do nothing: ChangeDatabase ignores its argument, and both
		/// BeginTransaction forms return null.
		/// </summary>
		public void ChangeDatabase (string databaseName)	{}

		public System.Data.IDbTransaction BeginTransaction(System.Data.IsolationLevel il)	{
			return null;
		}

		System.Data.IDbTransaction IDbConnection.BeginTransaction()	{
			return null;
		}

		/// <summary>
		/// A logged-in connection reports Open, an open connection that is not yet logged in
		/// reports Connecting, and anything else reports Closed.
		/// </summary>
		public System.Data.ConnectionState State	{
			get {
				if (LoggedIn) {
					return System.Data.ConnectionState.Open;
					}
				if (IsOpen) {
					return System.Data.ConnectionState.Connecting;
					}
				return System.Data.ConnectionState.Closed;
			}
		}

		public IDbCommand CreateCommand()	{
			return new RallaVikCommand(this);
		}

		public RallaVikCommand CreateRallaVikCommand()	{
			return new RallaVikCommand(this);
		}

		/// <summary>
		/// Reports the server's host and port in place of a database name.
		/// </summary>
		public string Database	{
			get	{
				return this.HostNameAndPort;
				}
		}
    
		public int ConnectionTimeout	{
			get	{
				return 0;
				}
		}

		#region New Serialization framework diagnostic printing.
		/// <summary>
		/// These static members set DebugToolVisitor state, so they affect every connection in the
		/// process.
		/// </summary>
		public static bool SerializationDebuggingIsOutput	{
			get	{
				return RallaVik.Serialization.DebugToolVisitor.IsPrinting;
				}
			set	{
				RallaVik.Serialization.DebugToolVisitor.IsPrinting = value;
				}
		}

		public static System.IO.TextWriter SerializationDebuggingWriter	{
			get	{
				return RallaVik.Serialization.DebugToolVisitor.Writer;
				}
			set	{
				RallaVik.Serialization.DebugToolVisitor.Writer = value;
				}
		}

		public static void SerializationDebuggingFlush ()	{
			RallaVik.Serialization.DebugToolVisitor.Flush();
			}
		#endregion		

		public bool RecordMetascriptOutput	{
			get	{
				return scriptOutputWriter != null;
				}
			set	{
				// Switching on creates a new empty writer, and switching off discards the captured
				// text. Assigning the current value keeps the existing buffer.
				if (this.RecordMetascriptOutput != value)	{
					if (value)	{
						scriptOutputWriter = new StringWriter();
						}
					else	{
						scriptOutputWriter = null;
						}
					}
				}
		}

		/// <summary>
		/// Returns an empty string when recording is off; MetascriptOutputWriter returns null in
		/// that case.
		/// </summary>
		public string MetascriptOutput	{
			get	{
				if (scriptOutputWriter != null)	{
					return scriptOutputWriter.ToString();
					}
				else	{
					return string.Empty;
					}
				}
		}

		public TextWriter MetascriptOutputWriter	{
			get	{
				return scriptOutputWriter;
				}
		}

		/// <summary>
		/// Zeroing the StringBuilder length empties the buffer while keeping the same writer.
		/// </summary>
		public void ClearMetascriptOutput ()	{
			if (this.RecordMetascriptOutput)	{
				this.scriptOutputWriter.GetStringBuilder().Length = 0;
				}
		}

		/// <summary>
		/// Each call adds text followed by a line break; nothing is added while recording is off.
		/// </summary>
		internal void AddToMetascriptOutput (string text)	{
			if (this.RecordMetascriptOutput)	{
				this.scriptOutputWriter.WriteLine(text);
				}
		}

		/// <summary>
		/// A value containing ":" is compared with the full host-and-port string, otherwise only
		/// with HostName; both comparisons are exact and case-sensitive. For example, "srv" matches
		/// HostName "srv", while "srv:5000" must equal HostNameAndPort.
		/// </summary>
		public bool HostNameAndPortMatch (string hostNameAndPort) {
			if (hostNameAndPort.Contains(":"))	{
				if (this.HostNameAndPort == hostNameAndPort)	{
					return true;
					}
				else	{
					return false;
					}
				}
			else	{
				if (this.HostName == hostNameAndPort)	{
					return true;
					}
				else	{
					return false;
					}
				}
		}
	}
}
