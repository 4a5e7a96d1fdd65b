using System;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// This message type is used to contain credentials for authentication. It may be passed
    /// to any of a variety of authenticators.
    /// </summary>
    internal class LogonRunRequest : LogonRequest {

        private string commandShell;
        private string display;
        private string startScript;

        public LogonRunRequest(string user, string password, string configDir) 
            : base(user, password, configDir)
        {
            TypeID = (uint)MetaObjectType.LogonRunRequestType;
        }

        public LogonRunRequest() 
            : base()
        {
            TypeID = (uint)MetaObjectType.LogonRunRequestType;
        }

        #region Public Methods

        /// <summary>
        /// Command shell to run.
        /// </summary>
        public string CommandShell {
            get {
                return commandShell; 
            }
            set {
                commandShell = value; 
            }
        }

        /// <summary>
        /// Display to use.
        /// </summary>
        public string Display {
            get {
                return display; 
            }
            set {
                display = value; 
            }
        }

        /// <summary>
        /// Script to run at start.
        /// </summary>
        public string StartScript {
            get {
                return startScript; 
            }
            set {
                startScript = value; 
            }
        }
        #region Public Overrides

        public override bool Equals(Object o)
        {
            if (o == null) {
                return false;
            }

            if (!this.GetType().Equals(o.GetType())) {
                return false;
            }

            LogonRunRequest inst = (LogonRunRequest) o;

            // ***** Check Class Specific Fields
            if (this.commandShell != inst.commandShell) {
                return false;
            }
            if (this.display != inst.display) {
                return false;
            }
            if (this.startScript != inst.startScript) {
                return false;
            }
            
            // ***** Return Base Equality
            return base.Equals((object) inst);
        }

        public override int GetHashCode()
        {
            int h = (commandShell == null) ? 0 : commandShell.GetHashCode();

            // ***** Check Class Specific Fields
            h ^= (display == null) ? 0 : display.GetHashCode();
            h ^= (startScript == null) ? 0 : startScript.GetHashCode();
            
            h ^= base.GetHashCode();
            return h;
        }
  
        #region Field Information 

        /// <summary>
        /// Provide a run-time mechanism for pass complete field access.
        /// </summary>
        internal new class MetaInfo : LogonRequest.MetaInfo {
            public static readonly MetaFieldInfo COMMAND_SHELL  = new MetaFieldInfo(typeof(LogonRunRequest), "commandShell",                FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo DISPLAY        = new MetaFieldInfo(typeof(LogonRunRequest), "display",                      FieldPurpose.Data, 0);
            public static readonly MetaFieldInfo START_SCRIPT    = new MetaFieldInfo(typeof(LogonRunRequest), "startScript",                   FieldPurpose.Data, 0);
        }
        
        /// <summary>
        /// Use a visitor to accept or reject individual fields.
        /// </summary>
		//
        /// <param name="visitor">Visitor Reference.</param>
		/// <param name="field">Referring Field Information</param>
        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field) {
            if (visitor.StartType(typeof(LogonRunRequest), field)) {
                base.AcceptVisitor(visitor, null);
                // ****** Mandatory fields -- one of each in order ******
                visitor.ProcessString(MetaInfo.COMMAND_SHELL, ref this.commandShell);
                visitor.ProcessString(MetaInfo.DISPLAY,       ref this.display);
                visitor.ProcessString(MetaInfo.START_SCRIPT,   ref this.startScript);

                if (GetType() == typeof(LogonRunRequest)) {
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
                }
                visitor.EndType(typeof(LogonRunRequest), field);
            }
        }
        #endregion // Field Information
        #endregion

        #endregion // Public Methods
    }
}
