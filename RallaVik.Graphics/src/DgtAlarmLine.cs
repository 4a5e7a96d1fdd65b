namespace RallaVik.Graphics
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;

    using RallaVik.Graphics.Design;

    /// <summary>
    /// Represents a dynamic graphics alarm line: a one-line box showing the latest alarm
    /// message its value script returns. It is saved and loaded as a text area is.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DgtTypeConverter))]
    public class DgtAlarmLine : DgtTextArea
    {
        /// <summary>
        /// Name of the DgtType of this class (used with the DgtFactory).
        /// </summary>
        public new const string DgtTypeName = "ALARM LINE";

        public DgtAlarmLine() { }

        public DgtAlarmLine(PointF[] points)
            : base(points) { }

        public DgtAlarmLine(DgtAlarmLine obj)
            : base(obj) { }

        protected DgtAlarmLine(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        [DgtProperty]
        [Category("Misc")]
        [Description("The type of dynamic graphic object.")]
        public override string DgtType
        {
            get { return DgtAlarmLine.DgtTypeName; }
        }

        public override object Clone()
        {
            return new DgtAlarmLine(this);
        }
    }
}
