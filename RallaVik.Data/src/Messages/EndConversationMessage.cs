/*
 * Defines a message with no fields of its own that marks the end of a conversation. The
 * constructor stamps its type ID, and equality and hashing defer to the base message after an
 * exact type check. Visiting writes only the base fields before closing the body length.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
  /// <summary>
  /// Sent to close a conversation; it carries no data.
  /// </summary>
  internal class EndConversationMessage : MetaMessage
  {
    public EndConversationMessage() : base()
    {
      TypeID = (uint)MetaObjectType.EndConversationMessageType;
    }

    public override bool Equals(object o)
    {
      if (o == null)
        return false;

      // The types must match exactly, so a subclass instance never equals this type even when its
      // base fields are identical.
      if (GetType() != o.GetType())
        return false;

      EndConversationMessage other = (EndConversationMessage)o;
      return base.Equals((object)other);
    }

    public override int GetHashCode()
    {
      int hash = base.GetHashCode();
      return hash;
    }

    public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
    {
      if (visitor.StartType(typeof(EndConversationMessage), field))
      {
        base.AcceptVisitor(visitor, null);
        // For a subclass, GetType returns the subclass, so this is skipped and the length is
        // closed once, by the subclass, after its own fields.
        if (GetType() == typeof(EndConversationMessage))
          visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
        visitor.EndType(typeof(EndConversationMessage), field);
      }
    }

    /// <summary>
    /// Marks this message as the last one in its conversation.
    /// </summary>
    public override bool IsConversationTerminator
    {
      get { return true; }
    }

    new internal class MetaInfo : MetaMessage.MetaInfo
    {
      public MetaInfo() : base()
      {
      }
    }
  }
}
