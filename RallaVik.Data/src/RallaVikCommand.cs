using RallaVik.Common;
using System;
using System.Data;

namespace RallaVik.Data
{
    /// <summary>
    /// The ADO.NET-subclass source of RallaVik parameters and command statements.
    /// </summary>
    public class RallaVikCommand : DisposableResource, IDbCommand
    { 
        #region primary

        /// <summary>
        /// Create a default RallaVikCommand.  The class uses a supporting RallaVikConnection instance.
        /// </summary>
        public RallaVikCommand()
        {
        }
        /// <summary>
        /// Create a RallaVikCommand and insert a given command, with a single line or multiple line.
        /// The class uses a supporting RallaVikConnection instance.
        /// </summary>
        public RallaVikCommand(string commandText)
        {
            this.commandText = commandText;
        }
        /// <summary>
        /// Create a RallaVikCommand and insert a given Connection object.
        /// </summary>
        public RallaVikCommand(RallaVikConnection connection)
        {
            this.connection = connection;
        }
        /// <summary>
        /// Create a RallaVikCommand and insert a given command, with a single line or multiple line.
        /// Additionally, insert a given Connection object.
        /// </summary>
        public RallaVikCommand(string commandText, RallaVikConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }
        /// <summary>
        /// Implements the IDBCommand interface's Cancel method.  This class will dispose of
        /// its supporting Metascript instance.
        /// </summary>
        public void Cancel()
        {
            // Disposes the prepared script so the next run prepares a new one from the current
            // text.
            if (null != script)
            {
                script.Dispose();
                script = null;
            }
        }
        /// <summary>
        /// Implements the IDBCommand interface's Prepare method.  This class will prepare a Metascript
        /// instance for execution.
        /// </summary>
        public void Prepare()
        {
            // Keeps an existing script, so parameter changes go to that same script at the next
            // run. Throws NullReferenceException when no connection is set.
            if (null == script)
            {
                script = connection.CreateMetascript(commandText);
                return;
            }
        }
        /// <summary>
        /// Implements the IDBCommand interface's CommandType method.  Only Command.Text is supported - throws
        /// a NotSupportedException on any other command type.
        /// </summary>
        public CommandType CommandType
        {
            get { return CommandType.Text; }
            set
            {
                if (CommandType.Text != value)
                {
                    throw new NotSupportedException("Only CommandType.Text commands are supported.");
                }
            }
        }
        private void InitializeScript()
        {
            Prepare();

            // Blocks until parsing finishes so the syntax error check below sees a final result.
            script.WaitForParsingCompletion();
            if (script.HasSyntaxError)
            {
                throw new RallaVikException(script.SyntaxError);
            }
        }

        private void RunScript()
        {
            InitializeScript();
            foreach (RallaVikParameter param in Parameters)
            {
                // Every parameter is sent on each run, in collection order.
                script.SetParameter(param.ParameterName, param.Value);
            }

            script.RunAndWaitForReply();
        }

        /// <summary>
        /// Implements the IDBCommand interface's ExecuteReader method.  Returns a RallaVikDataReader object
        /// and runs the command in the concept-space encapsulated in this class instance.
        /// </summary>
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            RunScript();

            string nameString = null;
            string sortString = string.Empty;
            string scriptResult = script.StringResult;
            // Matched case-insensitively, but a match at index 0 fails the test below, so the
            // whole text is then used as the name.
            int orderByIndex = scriptResult.ToUpper().IndexOf("ORDER BY");
            if (0 < orderByIndex)
            {
                // Example: "Sales ORDER BY Region" gives the name "Sales" and the sort "Region".
                sortString = scriptResult.Substring(orderByIndex + "ORDER BY".Length).Trim();
                nameString = scriptResult.Substring(0, orderByIndex).Trim();
            }
            else
            {
                nameString = scriptResult.Trim();
            }
            var reader = new RallaVikDataReader(connection, nameString, behavior);
            reader.Sort = sortString;
            return reader;
        }
        /// <summary>
        /// Implements the IDBCommand interface's ExecuteReader method.  Returns a RallaVikDataReader object
        /// and runs the command in the concept-space encapsulated in this class instance.
        /// </summary>
        IDataReader IDbCommand.ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }
        /// <summary>
        /// Implements the IDBCommand interface's ExecuteScalar method.  This method runs the command and
        /// returns the result of the script.
        /// </summary>
        public object ExecuteScalar()
        {
            RunScript();

            return script.Result;
        }
        /// <summary>
        /// Implements the IDBCommand interface's ExecuteNonQuery method.  This method runs the command, disregarding its
        /// result, and always returns 0.
        /// </summary>
        public int ExecuteNonQuery()
        {
            RunScript();
            // Always 0, since the server reports no affected row count.
            return 0;
        }

        /// <summary>
        /// Implements the IDBCommand interface's CommandTimeout method.  This property does nothing - command
        /// timeouts are not supported.
        /// </summary>
        public int CommandTimeout
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Implements the IDBCommand interface's CreateParameter method.  Returns a newly constructed empty
        /// RallaVikParameter instance, which must be populated with a value to be meaningful.
        /// </summary>
        public IDbDataParameter CreateParameter()
        {
            return new RallaVikParameter();
        }
        /// <summary>
        /// Implements the IDBCommand interface's Connection method.  The supplied value must be a
        /// RallaVikConnection.
        /// </summary>
        public IDbConnection Connection
        {
            get { return connection; }
            set
            {
                if (connection == value)
                    return;

                if (null != connection)
                {
                    // Switching to another connection drops the script prepared on the old one.
                    Cancel();
                    connection = null;
                }

                if (null == value)
                {
                    connection = null;
                    return;
                }

                // A non-RallaVik connection leaves the field null and then throws, so the old
                // connection is gone either way.
                connection = value as RallaVikConnection;

                if (null == connection)
                {
                    throw new RallaVikException("Only RallaVikConnection objects are supported.");
                }
            }
        }

        public RallaVikConnection RallaVikConnection
        {
            get { return connection; }
        }

        public UpdateRowSource UpdatedRowSource
        {
            get { return updateRowSource; }
            set { updateRowSource = value; }
        }
        /// <summary>
        /// Implements the IDBCommand interface's CommandText method.  Changing the text cancels the prepared script.
        /// </summary>
        public string CommandText
        {
            get { return commandText; }
            set
            {
                // Setting the same text keeps the prepared script; different text forces a
                // re-prepare on the next run.
                if (commandText != value)
                {
                    Cancel();
                }
                commandText = value;
            }
        }
        /// <summary>
        /// Implements the IDBCommand interface's Parameters method.  This method allows the caller to set or query the operational parameters
        /// used to populate a text command with constants.
        /// </summary>
        public IDataParameterCollection Parameters
        {
            get { return parameters; }
        }
        /// <summary>
        /// Implements the IDBCommand interface's Transaction method.  Transactions are not supported;
        /// setting a non-null transaction throws a NotSupportedException.
        /// </summary>
        public IDbTransaction Transaction
        {
            get { return null; }
            set
            {
                if (null != value)
                {
                    throw new NotSupportedException("Transactions aren't supported in RallaVik.");
                }
            }
        }

        /// <summary>
        /// Throws NullReferenceException before any run or after Cancel, since script is then null.
        /// </summary>
        public string CommandOutput { get { return script.TextOutput; } }
        #endregion

        #region secondary

        /// <summary>
        /// This method disposes of the supporting Metascript instance.
        /// </summary>
        protected override void DisposeOfManagedResources()
        {
            // The script is disposed before the base class cleanup runs.
            Cancel();
            base.DisposeOfManagedResources();
        }

        private RallaVikConnection connection;
        private RallaVikParameterCollection parameters = new RallaVikParameterCollection();

        private string commandText = string.Empty;

        private Metascript script;

        private UpdateRowSource updateRowSource = UpdateRowSource.None;
        #endregion
    }
}
