namespace RallaVik.Graphics
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;

    using RallaVik.Script;
    using RallaVik.Graphics.Design;

    /// <summary>
    /// Represents a dynamic graphics touch panel: an area that runs its action script when it is
    /// touched or clicked.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DgtTypeConverter))]
    public class DgtTouchPanel : DgtWidget
    {
        /// <summary>
        /// Name of the DgtType of this class (used with the DgtFactory).
        /// </summary>
        public const string DgtTypeName = "TOUCH PANEL";

        private Metascript actionScript = "RETURN;";

        public DgtTouchPanel() { }

        public DgtTouchPanel(PointF[] points)
            : base(points) { }

        public DgtTouchPanel(DgtTouchPanel obj)
            : base(obj)
        {
            // Only the source text is copied, so the clone gets its own script object.
            this.actionScript = obj.actionScript.SourceCode;
        }

        protected DgtTouchPanel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            actionScript = info.GetString("actionScript");
        }

        /// <summary>
        /// The metascript run when the panel is touched.
        /// </summary>
        [DgtProperty]
        [DefaultValue("RETURN;")]
        [Description("A metascript which is executed when a user touches or clicks on this panel.")]
        public Metascript ActionScript
        {
            get { return actionScript; }
            set { SetScript("ActionScript", ref actionScript, value); }
        }

        [DgtProperty]
        [Category("Misc")]
        [Description("The type of dynamic graphic object.")]
        public override string DgtType
        {
            get { return DgtTouchPanel.DgtTypeName; }
        }

        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            Write(writer);
            WriteBaseStringData(writer);
            writer.Write((string)ActionScript);
        }

        public override void Load(DgtReader reader)
        {
            // Read order must match Save: the corners, the background color script, then the
            // action script.
            int[] data = reader.ReadIntegers(WidgetIntegerHeaderSize);
            Load(data);
            BackgroundColorScript.SourceCode = reader.ReadString();
            ActionScript.SourceCode = reader.ReadString();
        }

        public override object Clone()
        {
            return new DgtTouchPanel(this);
        }

        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("actionScript", this.actionScript.SourceCode);
        }
    }
}
