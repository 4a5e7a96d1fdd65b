/*
 * Carries logon credentials and a description of the calling process as one serializable message.
 * The full constructor stores the password through the Password setter, which keeps only an
 * encoded hex form, and then records the machine, user, domain and process id of the running
 * process. The parameterless constructor sets only the type id and leaves the other fields for a
 * visitor to fill when a message is read. AcceptVisitor passes the base fields and then this
 * type's seven fields in a fixed order, and Equals and GetHashCode cover the same seven fields
 * plus the base.
 */
using System;
using System.Diagnostics;
using System.Text;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// This message type is used to contain credentials for authentication. It may be passed
    /// to any of a variety of authenticators.
    /// </summary>
    internal class LogonRequest : MetaMessage {
        // **** Message fields ****************

        /// <summary>
        /// Login username.
        /// </summary>
        private string userName;
        /// <summary>
        /// The password in its encoded form.
        /// </summary>
        private string encryptedPassword;
        /// <summary>
        /// The macro configuration folder to be used for apps launched after an authenticate request.
        /// </summary>
        private string macrodir;
        /// <summary>
        /// Client desktop environment.
        /// </summary>
        private string clientMachine;
        /// <summary>
        /// Client desktop user.
        /// </summary>
        private string clientUser;
        /// <summary>
        /// Client desktop domain.
        /// </summary>
        private string clientUserDomain;
        /// <summary>
        /// Client process id.
        /// </summary>
        private uint clientPid;

        public LogonRequest(string user, string password, string configDir) {
            UserName = user;
            // Goes through the Password setter, so only the encoded hex form ends up in
            // encryptedPassword; a null password fails in the setter when it reads value.Length.
            Password = password;
            Macrodir = configDir;
            TypeID = (uint)MetaObjectType.LogonRequestType;
            // Client details are filled last, from the current process; LogonRunRequest gets them
            // through its call to this constructor.
            InitializeClientProperties();
        }

        protected void InitializeClientProperties()
        {
            // These values describe the process building the message, not the user and password
            // passed in.
            clientMachine = Environment.MachineName;
            clientUser = Environment.UserName;
            clientUserDomain = Environment.UserDomainName;
            clientPid = (uint) Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Every field stays null or zero, so the Password getter cannot be used until
        /// encryptedPassword has been filled, for example by a visitor.
        /// </summary>
        public LogonRequest() {
            TypeID = (uint)MetaObjectType.LogonRequestType;
        }

        #region Public Methods

        /// <summary>
        /// Login user name.
        /// </summary>
        public string UserName {
            get {
                return userName; 
            }
            set {
                userName = value; 
            }
        }

        /// <summary>
        /// Encoded password, updated when plain text is supplied. 
        /// </summary>
        public string EncryptedPassword {
            get {
                return encryptedPassword; 
            }
            set {
                encryptedPassword = value; 
            }
        }

        /// <summary>
        /// The macro configuration folder to be used for apps launched after an authenticate request.
        /// </summary>
        public string Macrodir {
            get {
                return macrodir; 
            }
            set {
                macrodir = value; 
            }
        }

        /// <summary>
        /// Client machine description.
        /// </summary>
        public string ClientMachine {
            get {
                return clientMachine; 
            }
            set {
                clientMachine = value; 
            }
        }

        /// <summary>
        /// Client user description.
        /// </summary>
        public string ClientUser {
            get {
                return clientUser; 
            }
            set {
                clientUser = value; 
            }
        }

        /// <summary>
        /// Client user domain.
        /// </summary>
        public string ClientUserDomain {
            get {
                return clientUserDomain; 
            }
            set {
                clientUserDomain = value; 
            }
        }

        /// <summary>
        /// Client process id.
        /// </summary>
        public uint ClientPid {
            get {
                return clientPid; 
            }
            set {
                clientPid = value; 
            }
        }


        #endregion

        #region Public Overrides

        public override bool Equals(Object o)
        {
            if (o == null) {
                return false;
            }

            // The exact runtime type must match, so a LogonRequest never equals a LogonRunRequest
            // that holds the same credentials.
            if (!this.GetType().Equals(o.GetType())) {
                return false;
            }

            LogonRequest inst = (LogonRequest) o;

            // String != compares contents rather than references, so two separately read messages
            // with the same text still match.
            if (this.userName != inst.userName) {
                return false;
            }

            if (this.encryptedPassword != inst.encryptedPassword) {
                return false;
            }

            if (this.macrodir != inst.macrodir) {
                return false;
            }

            if (this.clientMachine != inst.clientMachine) {
                return false;
            }

            if (this.clientUser != inst.clientUser) {
                return false;
            }

            if (this.clientUserDomain != inst.clientUserDomain) {
                return false;
            }

            if (this.clientPid != inst.clientPid) {
                return false;
            }

            return base.Equals((object) inst);
        }

        public override int GetHashCode()
        {
            // XORs the same seven fields that Equals compares, with null strings counting as 0, so
            // equal messages give equal hashes.
            int h = (userName == null ? 0 : userName.GetHashCode());
            h ^=    (encryptedPassword == null ? 0 : encryptedPassword.GetHashCode());
            h ^=    (macrodir == null ? 0 : macrodir.GetHashCode());
            h ^=    (clientMachine == null ? 0 : clientMachine.GetHashCode());
            h ^=    (clientUser == null ? 0 : clientUser.GetHashCode());
            h ^=    (clientUserDomain == null ? 0 : clientUserDomain.GetHashCode());
            h ^=    clientPid.GetHashCode();
            h ^=    base.GetHashCode();
            return h;
        }
  
        #region Field Information 

        /// <summary>
        /// Provide a run-time mechanism for pass complete field access.
        /// </summary>
        internal class MetaInfo : MetaMessage.MetaInfo {
            /// <summary>
            /// Each entry repeats the name of the private field it describes and is handed to the
            /// visitor together with that field.
            /// </summary>
            public static readonly MetaFieldInfo USER_NAME             = new MetaFieldInfo(typeof(LogonRequest), "userName",                  FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo ENCRYPTED_PASSWORD    = new MetaFieldInfo(typeof(LogonRequest), "encryptedPassword",         FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo MACRODIR              = new MetaFieldInfo(typeof(LogonRequest), "macrodir",                   FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo CLIENT_MACHINE        = new MetaFieldInfo(typeof(LogonRequest), "clientMachine",              FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo CLIENT_USER           = new MetaFieldInfo(typeof(LogonRequest), "clientUser",                 FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo CLIENT_USER_DOMAIN    = new MetaFieldInfo(typeof(LogonRequest), "clientUserDomain",           FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo CLIENT_PID            = new MetaFieldInfo(typeof(LogonRequest), "clientPid",                  FieldPurpose.Data, 0);
        }
        
        /// <summary>
        /// Use a visitor to accept or reject individual fields.
        /// </summary>
        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field) {
            if (visitor.StartType(typeof(LogonRequest), field)) {
                // Base fields are visited before this type's, and the seven below follow in a
                // fixed order; moving or inserting one changes the sequence that every visitor
                // reads and writes.
                base.AcceptVisitor(visitor, null);
                // ****** Mandatory fields -- one of each in order ******
                visitor.ProcessString(MetaInfo.USER_NAME,              ref this.userName);
                visitor.ProcessString(MetaInfo.ENCRYPTED_PASSWORD,     ref this.encryptedPassword);
                visitor.ProcessString(MetaInfo.MACRODIR,               ref this.macrodir);
                visitor.ProcessString(MetaInfo.CLIENT_MACHINE,         ref this.clientMachine);
                visitor.ProcessString(MetaInfo.CLIENT_USER,            ref this.clientUser);
                visitor.ProcessString(MetaInfo.CLIENT_USER_DOMAIN,     ref this.clientUserDomain);
                visitor.Process32(MetaInfo.CLIENT_PID,                 ref this.clientPid);

                // Only the most derived type closes the body length, so LogonRunRequest can append
                // its own fields after these before the length is ended.
                if (GetType() == typeof(LogonRequest)) {
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
                }
                visitor.EndType(typeof(LogonRequest), field);
            }
        }
        #endregion // Field Information

        /// <summary>
        /// The password is kept only in encoded form: setting it encodes the
        /// plain text, getting it decodes the stored value.
        /// </summary>
        public string Password
        {
            get 
            {
                StringBuilder pwd = new StringBuilder();
                // Two hex characters stand for one byte, so an odd trailing character is ignored.
                int length = encryptedPassword.Length / 2;
                for (int i = 0; i < length; i++)
                {
                    // Pairs are read from the end backwards, which undoes the reversal done by the
                    // setter; for "AB" the stored text is B's pair followed by A's, and i = 0
                    // reads A's pair.
                    int hexStart = (length - i - 1) * 2;
                    byte val = StringTool.GetByteFromHex(encryptedPassword, hexStart);
                    // Swaps the nibbles back and complements, inverting the setter: 0xEB becomes
                    // 0xBE after the swap and 0x41, which is 'A', after the complement.
                    byte b = (byte) ~((((val >> 4) | ((val & 0xff) << 4))));
                    pwd.Append((char) b);
                }
                return pwd.ToString();
            }
            
            set 
            {
                StringBuilder pwd = new StringBuilder();
                int length = value.Length;
                for (int i=0; i < length; i++)
                {
                    // Characters are taken from last to first, and the cast keeps only the low
                    // eight bits of each char, so only chars up to 0xFF come back unchanged from
                    // the getter.
                    byte val = (byte) value[length - i - 1];
                    val = (byte) ~val;
                    // Swaps the two nibbles of the complemented byte; for 'A' (0x41) the
                    // complement is 0xBE and the swap gives 0xEB, which GetHex appends as that
                    // byte's hex text.
                    byte b = (byte) (((val >> 4) | ((val & 0xff) << 4)));
                    pwd.Append(StringTool.GetHex(b));
                }
                // Replaces any earlier encoding outright; the getter expects two hex characters
                // per input character, so "AB" is stored as four characters.
                this.encryptedPassword = pwd.ToString();
            }
        }
        #endregion // Public Overrides
    }
}
