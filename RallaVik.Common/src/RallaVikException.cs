using System;

namespace RallaVik.Common
{
   /// <summary>
   /// The base of the exceptions that RallaVik code throws for its own failures.
   /// </summary>
   [Serializable]
   public class RallaVikException : Exception
   {  public RallaVikException()
      {}

      public RallaVikException(string message) : base(message)
      {}

      public RallaVikException(string message, Exception innerException) : base(message, innerException)
      {}
   }
}
