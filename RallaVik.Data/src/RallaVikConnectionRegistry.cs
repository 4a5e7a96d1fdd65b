using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using RallaVik.Common;


namespace RallaVik.Data
{
    /// <summary>
    /// Provides methods to acquire a connection to a server.
    /// </summary>
    public static class RallaVikConnectionRegistry
    {
        private static RallaVikConnection defaultConnection;

        private static EventHandler<ConnectionArgs> defaultConnectionRequested;

        private static EventHandler<ConnectionArgs> connectionRequested;

        private static readonly Dictionary<string, RallaVikConnection> registry = new Dictionary<string, RallaVikConnection>();

        /// <summary>Returns the default connection, which is the first connection created, or null if there is no default connection.</summary>
        public static RallaVikConnection DefaultConnection { get { return defaultConnection; } }

        /// <summary>Indicates whether there is anyone monitoring requests to find a connection.</summary>
        public static bool HasConnectionRequestedSubscribers { get { return connectionRequested != null; } }

        /// <summary>Gets a count of registered connections.</summary>
        public static int ConnectionCount { get { return registry.Count; } }

        /// <summary>Returns a connection to a server.</summary>
        /// <param name="serverAddress">The address of the server, or null for the default connection, if there is one.</param>
        public static RallaVikConnection GetConnection(string serverAddress)
        {
            return GetConnection(serverAddress, true);
        }

        /// <summary>Returns a connection to a server.</summary>
        /// <param name="serverAddress">The address of the server, or null for the default connection, if there is one.</param>
        /// <param name="fireEvent">Indicates whether to fire the application request for a new connection, if needed.</param>
        public static RallaVikConnection GetConnection(string serverAddress, bool fireEvent)
        {
            RallaVikConnection connection;
            if (StringTool.IsBlankOrNull(serverAddress))
            {
                // Subscribers get one chance to set up the default; if none does, a plain
                // unaddressed connection is made.
                if (defaultConnection == null && defaultConnectionRequested != null)
                {
                    defaultConnectionRequested(null, ConnectionArgs.Empty);
                }

                if (defaultConnection == null)
                {
                    defaultConnection = new RallaVikConnection();
                }
                connection = defaultConnection;
            }
            else if (!registry.TryGetValue(serverAddress, out connection))
            {
                // A new address reuses the default connection when the addresses match, so there
                // is at most one connection per address.
                if (defaultConnection == null || defaultConnection.ServerAddress != serverAddress)
                {
                    connection = new RallaVikConnection();
                    connection.ServerAddress = serverAddress;
                    // The first connection made for any address becomes the default.
                    if (defaultConnection == null)
                    {
                        defaultConnection = connection;
                    }
                }
                else
                {
                    connection = defaultConnection;
                }
                // Blank addresses never enter the registry, so an unaddressed default is not
                // counted or checked by CommunicateIfNeeded.
                registry.Add(serverAddress, connection);
            }

            // Fires on every lookup, not only on creation, unless fireEvent is false.
            if (fireEvent && connection != null && connectionRequested != null)
            {
                connectionRequested(null, new ConnectionArgs(connection));
            }

            return connection;
        }

        /// <summary>
        /// Supports requests by libraries for a default RallaVikConnection. There is at most one default connection.
        /// </summary>
        public static event EventHandler<ConnectionArgs> DefaultConnectionRequested
        {
            // Synchronized guards only the subscription; the registry and lookup have no locking
            // and should run on one thread.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                defaultConnectionRequested += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                defaultConnectionRequested -= value;
            }
        }

        /// <summary>Supports requests by libraries for a RallaVikConnection. There is at most one connection per network address.</summary>
        public static event EventHandler<ConnectionArgs> ConnectionRequested
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                connectionRequested += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                connectionRequested -= value;
            }
        }

        /// <summary>Should be called periodically to check whether to communicate with each open connection.</summary>
        public static void CommunicateIfNeeded()
        {
            // Every open connection is tried even if one fails; all failures are gathered into one
            // exception thrown at the end.
            StringWriter errorMessage = null;
            List<RallaVikConnectionException> exceptionList = new List<RallaVikConnectionException>(registry.Count);
            foreach (KeyValuePair<string, RallaVikConnection> item in registry)
            {
                RallaVikConnection connection = item.Value;
                try
                {
                    // Closed connections are skipped.
                    if (connection.IsOpen)
                    {
                        connection.CommunicateIfNeeded();
                    }
                }
                catch (Exception e)
                {
                    if (errorMessage == null)
                    {
                        errorMessage = new StringWriter();
                        errorMessage.WriteLine("Communication errors have occurred:");
                    }
                    string message = connection.ServerAddress + ": " + e.Message;
                    errorMessage.WriteLine(message);
                    RallaVikConnectionException ce = new RallaVikConnectionException(message, e, connection);
                    exceptionList.Add(ce);
                }
            }
            if (errorMessage != null)
            {
                RallaVikConnectionRegistryException exception = new RallaVikConnectionRegistryException(errorMessage.ToString(), exceptionList);
                throw exception;
            }
        }
    }
}
