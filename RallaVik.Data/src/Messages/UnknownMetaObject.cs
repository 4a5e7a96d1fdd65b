/*
 * Message type whose body is kept as raw bytes in a MemoryStream; the body takes part in equality
 * and hashing and goes to the visitor after the MetaMessage fields.
 */
using System.IO;
using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  internal class UnknownMetaObject : MetaMessage
  {
    public UnknownMetaObject() : base()
    {
      TypeID = (uint)MetaObjectType.UnknownMetaObjectType;
    }

    /// <summary>
    /// Starts as an empty stream; the setter may replace it, and Equals and GetHashCode read
    /// whichever stream is current.
    /// </summary>
    MemoryStream body = new MemoryStream();

    public MemoryStream Body
    {
      get { return body; }
      set { body = value; }
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      if (GetType() != o.GetType())
        return false;

      UnknownMetaObject other = (UnknownMetaObject)o;

      if (!StreamTool.Equals(body, other.body))
        return false;

      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      // XOR of the body bytes' hash and the base hash, matching Equals, which compares both.
      int hash = StreamTool.GetByteArrayHashCode(body)
      ^ base.GetHashCode();

      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(UnknownMetaObject), field))
      {
        base.AcceptVisitor(visitor, null);
        // The body is visited after the base fields, fixing its place in the visiting order.
        visitor.ProcessBuffer(MetaInfo.BODY, body);
        if (GetType() == typeof(UnknownMetaObject))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(UnknownMetaObject), field);
      }
    }

    new internal class MetaInfo : MetaObject.MetaInfo
    {
      public MetaInfo() : base()
      {
      }

      public static readonly MetaFieldInfo BODY = new MetaFieldInfo(typeof(UnknownMetaObject), "body");
    }
  }
}
