/*
 * Builds a RallaVik exception that carries a list of connection exceptions alongside its message
 * and optional inner exception, and exposes that list through ConnectionExceptions.
 */
using RallaVik.Common;
using System;
using System.Collections.Generic;

namespace RallaVik.Data
{
    /// <summary>
    /// An exception that carries a list of the connection exceptions that caused it.
    /// </summary>
    public class RallaVikConnectionRegistryException : RallaVikException
    {
        /// <summary>
        /// Readonly, so only a constructor can set it; the parameterless constructor leaves it
        /// null.
        /// </summary>
        private readonly IList<RallaVikConnectionException> exceptions;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public RallaVikConnectionRegistryException()
        {
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public RallaVikConnectionRegistryException(string message, IList<RallaVikConnectionException> connectionExceptions)
            : base(message)
        {
            // Stores the caller's list by reference, so later changes to that list show through
            // ConnectionExceptions.
            exceptions = connectionExceptions;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public RallaVikConnectionRegistryException(string message, Exception innerException,
            IList<RallaVikConnectionException> connectionExceptions)
            : base(message, innerException)
        {
            exceptions = connectionExceptions;
        }

        #region Properties

        /// <summary>
        /// Returns null when the parameterless constructor was used.
        /// </summary>
        public IList<RallaVikConnectionException> ConnectionExceptions
        {
            get { return exceptions; }
        }

        #endregion

        #endregion
    }
}
