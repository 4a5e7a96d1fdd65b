using System;

namespace RallaVik.Desktop.Framework
{
    /// <summary>
    /// Module exception class for Desktop Shell modules.
    /// </summary>
    /// <remarks>
    /// This exception is thrown if a module fails to load or detects an unrecoverable error condition.
    /// </remarks>
    public class ModuleException : Exception
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ModuleException() : base() { }

        /// <summary>
        /// Constructor with message parameter.
        /// </summary>
        /// <param name="message"></param>
        public ModuleException(string message) : base(message) { }

        /// <summary>
        /// Constructor with message and inner exception parameters.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ModuleException(string message, Exception innerException) : base(message, innerException) { }
    }
}
