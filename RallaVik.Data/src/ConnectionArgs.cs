#region Using directives

using System;

#endregion

namespace RallaVik.Data
{
    /// <summary>
    /// Event data holding one connection reference; it is set only through the constructor and has
    /// no setter.
    /// </summary>
    public class ConnectionArgs : EventArgs
    {
        #region Private Variables
        
        /// <summary>
		/// Connection object reference.
		/// </summary>
        private RallaVikConnection connection;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Leaves Connection null. The shared Empty instance is built with this constructor, so
        /// handlers given Empty get no connection.
        /// </summary>
        public ConnectionArgs() : base()
        {
        }

        public ConnectionArgs(RallaVikConnection rallaVikConnection) : base()
        {
            this.connection = rallaVikConnection;
        }
        #endregion

        #region Public Properties
        
        /// <summary>
        /// Holds the connection reference.
        /// </summary>
        public RallaVikConnection Connection
        {
            get {
                return connection;
            }
        }
        
        /// <summary>
        /// Make the event more convenient to use.
        /// </summary>
        public static readonly ConnectionArgs Empty = new ConnectionArgs();

        #endregion
    }
}
