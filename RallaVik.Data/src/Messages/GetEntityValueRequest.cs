/*
 * Describes a request for one attribute of a named entity, together with the interval in
 * milliseconds for value updates. Equals compares the two names and the rate, and GetHashCode
 * combines them with the base hash. AcceptVisitor visits them after the base message fields and
 * closes the body length only when the object is exactly this type.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  /// <summary>
  /// Asks for an attribute of an entity, with the interval for value updates.
  /// </summary>
  internal class GetEntityValueRequest : MetaMessage
  {
    public GetEntityValueRequest() : base()
    {
      TypeID = (uint)MetaObjectType.GetEntityValueRequestType;
    }

    string entityName;

    public string EntityName
    {
      get { return entityName; }
      set { entityName = value; }
    }

    string attributeName;

    public string AttributeName
    {
      get { return attributeName; }
      set { attributeName = value; }
    }

    /// <summary>
    /// Sixteen bits on the wire, so the rate is at most 65535 milliseconds.
    /// </summary>
    ushort millisecondUpdateRate;
    public ushort MillisecondUpdateRate
    {
      get { return millisecondUpdateRate; }
      set { millisecondUpdateRate = value; }
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      if (GetType() != o.GetType())
        return false;

      GetEntityValueRequest other = (GetEntityValueRequest)o;

      // This is a text comparison: a null name equals only another null name, and an empty name is
      // a different value.
      if (this.entityName != other.entityName)
        return false;

      if (this.attributeName != other.attributeName)
        return false;

      if (this.millisecondUpdateRate != other.millisecondUpdateRate)
        return false;

      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      // XOR is symmetric, so entity "a" with attribute "b" hashes the same as entity "b" with
      // attribute "a". Equals still tells them apart.
      int hash = (entityName == null ? 0 : entityName.GetHashCode())
      ^ (attributeName == null ? 0 : attributeName.GetHashCode())
      ^ millisecondUpdateRate.GetHashCode()
      ^ base.GetHashCode();

      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(GetEntityValueRequest), field))
      {
        // The base message fields are visited first, so they come before this request's own
        // fields.
        base.AcceptVisitor(visitor, null);
        // Field order defines the wire layout; reordering breaks compatibility with the server.
        visitor.ProcessString(MetaInfo.ENTITY_NAME, ref entityName);
        visitor.ProcessString(MetaInfo.ATTRIBUTE_NAME, ref attributeName);
        visitor.Process16(MetaInfo.MILLISECOND_UPDATE_RATE, ref millisecondUpdateRate);
        if (GetType() == typeof(GetEntityValueRequest))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(GetEntityValueRequest), field);
      }
    }

    new internal class MetaInfo : MetaMessage.MetaInfo
    {
      public MetaInfo() : base()
      {
      }

      /// <summary>
      /// Each descriptor names the private field it stands for and is passed to the visitor
      /// together with that field.
      /// </summary>
      public new static readonly MetaFieldInfo ENTITY_NAME = new MetaFieldInfo(typeof(GetEntityValueRequest), "entityName");
      public new static readonly MetaFieldInfo ATTRIBUTE_NAME = new MetaFieldInfo(typeof(GetEntityValueRequest), "attributeName");
      public new static readonly MetaFieldInfo MILLISECOND_UPDATE_RATE = new MetaFieldInfo(typeof(GetEntityValueRequest), "millisecondUpdateRate");
    }
  }
}
