/*
 * Holds an entity value sent as a string with a one-byte code for its type, and exposes that code
 * both raw and as RallaVikValueType. Equals, GetHashCode and AcceptVisitor all cover the same two
 * fields plus the base message. So the fields that decide equality are exactly the ones visited.
 */
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  /// <summary>
  /// Carries an entity value as text with a one-byte code telling how to interpret it.
  /// </summary>
  internal class EntityStringValueMessage : MetaMessage
  {
    public EntityStringValueMessage() : base()
    {
      TypeID = (uint)MetaObjectType.EntityStringValueMessageType;
    }

    string stringValue;
    public string StringValue
    {
      get { return stringValue; }
      set { stringValue = value; }
    }

    byte valueTypeCode;
    public byte ValueTypeCode
    {
      get { return valueTypeCode; }
      set { valueTypeCode = value; }
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      if (GetType() != o.GetType())
        return false;

      EntityStringValueMessage other = (EntityStringValueMessage)o;

      // The string operator compares text, so two separately built messages with the same value
      // are equal, and two null values also match.
      if (this.stringValue != other.stringValue)
        return false;

      if (this.valueTypeCode != other.valueTypeCode)
        return false;

      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      int hash = (stringValue == null ? 0 : stringValue.GetHashCode())
      ^ valueTypeCode.GetHashCode()
      ^ base.GetHashCode();

      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(EntityStringValueMessage), field))
      {
        base.AcceptVisitor(visitor, null);
        // The string is visited before the code byte, so swapping these two calls changes the
        // order in which the visitor receives them.
        visitor.ProcessString(MetaInfo.STRING_VALUE, ref stringValue);
        visitor.Process8(MetaInfo.VALUE_TYPE_CODE, ref valueTypeCode);
        if (GetType() == typeof(EntityStringValueMessage))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(EntityStringValueMessage), field);
      }
    }

    public RallaVikValueType ValueType
    {
      // Any byte is accepted; a code outside RallaVikValueType yields an unnamed enum value.
      get { return (RallaVikValueType)valueTypeCode; }
      // The cast keeps only the low eight bits, so any enum value above 255 would not come back
      // unchanged through ValueType.
      set { valueTypeCode = (byte)value; }
    }

    new internal class MetaInfo : MetaMessage.MetaInfo
    {
      public MetaInfo() : base()
      {
      }

      /// <summary>
      /// Each descriptor pairs the owning type with a field name and is handed to the visitor
      /// together with the matching ref field.
      /// </summary>
      public new static readonly MetaFieldInfo STRING_VALUE = new MetaFieldInfo(typeof(EntityStringValueMessage), "stringValue");
      public new static readonly MetaFieldInfo VALUE_TYPE_CODE = new MetaFieldInfo(typeof(EntityStringValueMessage), "valueTypeCode");
    }
  }
}
