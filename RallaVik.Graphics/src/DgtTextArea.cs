namespace RallaVik.Graphics
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;

    using RallaVik.Script;
    using RallaVik.Graphics.Design;

    /// <summary>
    /// Represents a dynamic graphics text area: a multi-line box showing the text its value
    /// script returns.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DgtTypeConverter))]
    public class DgtTextArea : DgtTextWidget
    {
        /// <summary>
        /// Name of the DgtType of this class (used with the DgtFactory).
        /// </summary>
        public const string DgtTypeName = "TEXT AREA";

        private Metascript valueScript = "RETURN \"\";";

        public DgtTextArea() { }

        public DgtTextArea(PointF[] points)
            : base(points) { }

        public DgtTextArea(DgtTextArea obj)
            : base(obj)
        {
            // Only the source text is copied, so the clone gets its own script object.
            this.valueScript = obj.valueScript.SourceCode;
        }

        protected DgtTextArea(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            valueScript = info.GetString("valueScript");
        }

        /// <summary>
        /// The metascript whose result is shown in the text area.
        /// </summary>
        [DgtProperty]
        [DefaultValue("RETURN \"\";")]
        [Description("A metascript which returns the text displayed in the text area.")]
        public Metascript ValueScript
        {
            get { return valueScript; }
            set { SetScript("ValueScript", ref valueScript, value); }
        }

        [DgtProperty]
        [Category("Misc")]
        [Description("The type of dynamic graphic object.")]
        public override string DgtType
        {
            get { return DgtTextArea.DgtTypeName; }
        }

        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            Write(writer);
            WriteBaseStringData(writer);
            writer.Write((string)ValueScript);
        }

        public override void Load(DgtReader reader)
        {
            // The integers are read first to keep the stream in order, even when applying them
            // fails; the first error is rethrown once the strings are read.
            int[] ints = reader.ReadIntegers(TextWidgetIntegerHeaderSize);
            List<Exception> errorsEncountered = null;
            try
            {
                Load(ints);
            }
            catch (Exception exc)
            {
                errorsEncountered = new List<Exception>();
                errorsEncountered.Add(exc);
            }

            // Read order must match Save: base strings, then the value script.
            this.ReadBaseStringData(reader);
            ValueScript.SourceCode = reader.ReadString();
            if (errorsEncountered != null && errorsEncountered.Count > 0)
            {
                throw errorsEncountered[0];
            }
        }

        public override object Clone()
        {
            return new DgtTextArea(this);
        }

        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("valueScript", this.valueScript.SourceCode);
        }
    }
}
