using System;

namespace RallaVik.Graphics
{
  /// <summary>
  /// Exception for errors that occur in any part of the Designer.
  /// </summary>
  /// <remarks>
  /// <p>Exceptions of this class represent
  /// conditions due to the operation of the Designer.
  /// Applications should catch these exceptions of this class
  /// (or any class derived from this class) specifically, rather than just
  /// catching Exception.</p>
  /// </remarks>
  public class DgtException : Exception
  {
    /// <overloads>Initializes a new instance of the
    /// <see cref="DgtException"/> class.</overloads>
    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="DgtException"/> class.
    /// </summary>
    public DgtException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="DgtException"/> class with the given error message.
    /// </summary>
    /// <param name="message">The error message</param>
    public DgtException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="DgtException"/> with the
    /// given error message and the inner exception that caused this
    /// exception to be raised.
    /// </summary>
    /// <param name="message">The error message</param>
    /// <param name="innerException">The inner exception</param>
    public DgtException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
