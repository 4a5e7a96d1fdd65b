using System;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
    class KeyEvent : ClientMessage
    {
        #region Internal Type Member Info class
        internal class MetaInfo : ClientMessage.MetaInfo
        {
            public MetaInfo()
            {
            }
            public static readonly MetaFieldInfo
                DOWN = new MetaFieldInfo(typeof(KeyEvent), "down"),
                PADDING = new MetaFieldInfo(typeof(KeyEvent), "padding"),
                KEY = new MetaFieldInfo(typeof(KeyEvent), "key");
        }
        #endregion
        public KeyEvent()
            : base(ClientMessageType.KeyEvent)
        {
        }
        bool
            down;
        /// <summary>
        /// Never exposed, but still visited so that it keeps its 16-bit slot between down and key.
        /// </summary>
        ushort
            padding;
        uint
            key;

        public bool Down
        {
            get
            {
                return down;
            }
            set
            {
                down = value;
            }
        }
        /// <summary>
        /// The cast wraps rather than checks. A stored 0xFFFFFFFF reads back as -1, and setting -1
        /// stores 0xFFFFFFFF.
        /// </summary>
        public int Key
        {
            get
            {
                return (int) key;
            }
            set
            {
                key = (uint) value;
            }
        }
        /// <summary>
        /// Base fields are visited first, then down, padding and key in that order. The order of
        /// these calls is the order the visitor reads or writes them, so it must not change.
        /// </summary>
        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (!visitor.StartType(typeof(KeyEvent), field))
                return;

            base.AcceptVisitor(visitor, null);

            visitor.ProcessBoolean(MetaInfo.DOWN, ref down);
            visitor.Process16(MetaInfo.PADDING, ref padding);
            visitor.Process32(MetaInfo.KEY, ref key);
            visitor.EndType(typeof(KeyEvent), field);
        }
    }
}
