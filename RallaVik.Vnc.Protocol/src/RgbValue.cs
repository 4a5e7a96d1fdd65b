using System;


using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
    /// <summary>
    /// A colour as three 16-bit components, visited as red, green, blue.
    /// </summary>
    public class RgbValue: IVisitable
    {
        #region Internal Type Member Info class
        internal class MetaInfo
        {
            public MetaInfo()
            {
            }
            public static readonly MetaFieldInfo
                RED = new MetaFieldInfo(typeof(RgbValue), "red"),
                GREEN = new MetaFieldInfo(typeof(RgbValue), "green"),
                BLUE = new MetaFieldInfo(typeof(RgbValue), "blue");
        }
        #endregion

        #region Member Variables
        ushort red, green, blue;
        #endregion

        #region Public Members
        /// <summary>
        /// The setters truncate to 16 bits. Red = 70000 stores 4464, and a negative value wraps to
        /// a large one.
        /// </summary>
        public int Red
        {
            get
                {
                    return red;
                }
                set
                {
                    red =(ushort) value;
                }
        }
        public int
            Green
        {
            get
                {
                    return green;
                }
                set
                {
                    green =(ushort) value;
                }
        }
        public int
            Blue
        {
            get
                {
                    return blue;
                }
                set
                {
                    blue =(ushort) value;
                }
        }
        #endregion

        #region IVisitable Members

        /// <summary>
        /// Red, green, blue is the order the visitor reads or writes them; reordering changes the
        /// layout.
        /// </summary>
        public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (! visitor.StartType(typeof(RgbValue), field))
                return;

            visitor.Process16(MetaInfo.RED, ref red);
            visitor.Process16(MetaInfo.GREEN, ref green);
            visitor.Process16(MetaInfo.BLUE, ref blue);

            visitor.EndType(typeof(RgbValue), field);
        }

        public void Reset()
        {
            red = 0;
            green = 0;
            blue = 0;
        }

        /// <summary>
        /// Copies the three components into a new instance, then zeroes this one. Callers must use
        /// the returned object.
        /// </summary>
        public IVisitable ConstructFromThisPrototype()
        {
            RgbValue prototype = new RgbValue();
            prototype.red = red;
            prototype.green = green;
            prototype.blue = blue;
            Reset();
            return prototype;
        }

        public void SetParent(System.Object parent)
        {
        }

        #endregion
    }
}
