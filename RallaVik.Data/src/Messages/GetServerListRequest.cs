/*
 * Message with no fields of its own that only sets its type ID; equality, hashing and visiting
 * defer to MetaMessage.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  internal class GetServerListRequest : MetaMessage
  {
    public GetServerListRequest() : base()
    {
      TypeID = (uint)MetaObjectType.GetServerListRequestType;
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      // Requiring an exact runtime type match means an instance of a derived type never equals one
      // of this type.
      if (GetType() != o.GetType())
        return false;

      GetServerListRequest other = (GetServerListRequest)o;
      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      int hash = base.GetHashCode();
      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(GetServerListRequest), field))
      {
        base.AcceptVisitor(visitor, null);
        // Ends the serialized length only when this is the object's runtime type; a derived
        // instance skips the call here.
        if (GetType() == typeof(GetServerListRequest))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(GetServerListRequest), field);
      }
    }

    new internal class MetaInfo : MetaMessage.MetaInfo
    {
      public MetaInfo() : base()
      {
      }
    }
  }
}
