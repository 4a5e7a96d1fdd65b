/*
 * Refresh-values request message: it sets its type ID and otherwise relies on MetaMessage for
 * equality, hashing and visitor traversal.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  internal class RefreshValuesRequest : MetaMessage
  {
    public RefreshValuesRequest() : base()
    {
      TypeID = (uint)MetaObjectType.RefreshValuesRequestType;
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      // Comparing GetType exactly keeps instances of a derived class from ever equalling this
      // class.
      if (GetType() != o.GetType())
        return false;

      RefreshValuesRequest other = (RefreshValuesRequest)o;
      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      int hash = base.GetHashCode();
      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(RefreshValuesRequest), field))
      {
        base.AcceptVisitor(visitor, null);
        // The length is ended here only when the object is exactly a RefreshValuesRequest, not a
        // derived type.
        if (GetType() == typeof(RefreshValuesRequest))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(RefreshValuesRequest), field);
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
