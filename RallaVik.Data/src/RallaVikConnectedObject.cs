using RallaVik.Common;

namespace RallaVik.Data
{
	/// <summary>
	/// RallaVikConnectedObject is a base class for objects that work through a RallaVikConnection.
    /// This class primarily holds a reference to a RallaVikConnection, which is released on disposal.
	/// </summary>
	public class RallaVikConnectedObject : DisposableResource
	{
        #region primary

        /// <summary>
        /// Create an empty (null) connection object pointer.
        /// </summary>
        public RallaVikConnectedObject()
        {
            this.connection = null;
        }
        /// <summary>
        /// Point to another RallaVikConnection.
        /// </summary>
        public RallaVikConnectedObject(RallaVikConnection connection)
        {
            this.connection = connection;
        }
        /// <summary>
        /// Releases the connection reference.
        /// </summary>
        protected override void DisposeOfManagedResources()
        {
            // Only the reference is dropped; the connection is not disposed here, since it is
            // shared.
            connection = null;
            base.DisposeOfManagedResources();
        }
        #endregion

        #region properties

        /// <summary>
        /// The connection this object works through.
        /// </summary>
        internal RallaVikConnection Connection
        {
            get { return connection; }
        }
        #endregion

        #region private
        private RallaVikConnection connection = null;
        #endregion
	}
}
