/*
 * Represents a server failure as an unsigned error code and an optional message, readable through
 * its own properties and through IFailureMessage. The visit covers the base message fields, then
 * the code as 32 bits, then the message string. It closes the body length only when the object is
 * exactly this type, so MetascriptFailureMessage can append its fields after these. ToString
 * formats the two fields for display.
 */
using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  /// <summary>
  /// Wire message for a server failure: a numeric code plus optional text.
  /// </summary>
  internal class FailureMessage : MetaMessage, IFailureMessage
  {
    public FailureMessage() : base()
    {
      TypeID = (uint)MetaObjectType.FailureMessageType;
    }

    uint errorCode;

    public uint ErrorCode
    {
      get
      {
        return errorCode;
      }
      set
      {
        errorCode = value;
      }
    }

    string errorMessage;

    public string ErrorMessage
    {
      get
      {
        return errorMessage;
      }
      set
      {
        errorMessage = value;
      }
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      if (GetType() != o.GetType())
        return false;

      FailureMessage other = (FailureMessage)o;

      if (this.errorCode != other.errorCode)
        return false;

      // This is a comparison by string value, so a null message and an empty message are not
      // equal.
      if (this.errorMessage != other.errorMessage)
        return false;

      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      int hash = errorCode.GetHashCode()
      ^ (errorMessage == null ? 0 : errorMessage.GetHashCode())
      ^ base.GetHashCode();

      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(FailureMessage), field))
      {
        base.AcceptVisitor(visitor, null);
        visitor.Process32(MetaInfo.ERROR_CODE, ref errorCode);
        visitor.ProcessString(MetaInfo.ERROR_MESSAGE, ref errorMessage);
        // For a MetascriptFailureMessage, GetType is the subclass, so this is skipped and the
        // subclass closes the length after its extra fields.
        if (GetType() == typeof(FailureMessage))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(FailureMessage), field);
      }
    }

    /// <summary>
    /// The unsigned wire code is cast to int, so codes above int.MaxValue come out negative.
    /// </summary>
    int IFailureMessage.ErrorCode
    {
      // In an unchecked context, for example, a wire code of 3000000000 comes out as -1294967296.
      get { return (int)errorCode; }
    }

    string IFailureMessage.ErrorMessage
    {
      get { return errorMessage; }
    }

    public override string ToString()
    {
      // A code of zero is treated as "no code", and only the message is shown.
      if (StringTool.IsDefined(errorMessage))
      {
        // For example, code 7 with message "Bad query" gives "Error 7: Bad query", and code 0 with
        // that message gives just "Bad query". With no message, code 0 gives "Error 0".
        if (errorCode == 0)
          return errorMessage;
        else
          return "Error " + errorCode + ": " + errorMessage;
      }
      else
        return "Error " + errorCode;
    }

    new internal class MetaInfo : MetaMessage.MetaInfo
    {
      public MetaInfo() : base()
      {
      }

      public new static readonly MetaFieldInfo ERROR_CODE = new MetaFieldInfo(typeof(FailureMessage), "errorCode");
      public new static readonly MetaFieldInfo ERROR_MESSAGE = new MetaFieldInfo(typeof(FailureMessage), "errorMessage");
    }
  }
}
