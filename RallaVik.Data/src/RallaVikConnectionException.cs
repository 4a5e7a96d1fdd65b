/*
 * Exception that can carry the RallaVikConnection involved; the parameterless constructor leaves
 * Connection null, and the other two set it alongside the message and, in one, an inner exception.
 */
using System;
using Common = RallaVik.Common;

namespace RallaVik.Data
{
  public class RallaVikConnectionException : Common.RallaVikException
  {
    readonly RallaVikConnection connection;

    public RallaVikConnectionException() : base()
    {
    }

    public RallaVikConnectionException(string message, RallaVikConnection connection) : base(message)
    {
      this.connection = connection;
    }

    public RallaVikConnectionException(string message, Exception innerException, RallaVikConnection connection) : base(message, innerException)
    {
      this.connection = connection;
    }

    public RallaVikConnection Connection
    {
      get { return connection; }
    }
  }
}
