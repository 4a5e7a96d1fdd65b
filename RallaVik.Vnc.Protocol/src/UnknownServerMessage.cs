using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
    /// <summary>
    /// Used when the message type has no dedicated class. Only the base message fields are visited;
    /// nothing past them is read or written here.
    /// </summary>
    class UnknownServerMessage : ServerMessage
    {
         public UnknownServerMessage(ServerMessageType messageType)
            : base(messageType)
        {
        }
        public override void AcceptProcessor(IRfbServerMessageProcessor processor)
        {
            processor.ProcessUnknownServerMessage(this);
        }
        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (!visitor.StartType(typeof(UnknownServerMessage), field))
                return;

            base.AcceptVisitor(visitor, null);

            visitor.EndType(typeof(UnknownServerMessage), field);
        }
    }
}
