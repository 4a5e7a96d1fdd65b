// Stand-in for DataDynamics ActiveReports: ARControl, the base of every report control, and the
// controls collection of a section.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
        Justify,
    }

    /// <summary>
    /// A control placed in a section; position and size are in inches from the section's top left.
    /// </summary>
    public abstract class ARControl
    {
        protected ARControl()
        {
            Width = 1f;
            Height = 0.2f;
            Visible = true;
            BackColor = Color.Transparent;
        }

        public string Name { get; set; }

        [Browsable(false)]
        public object Tag { get; set; }

        [Browsable(false)]
        public Section Parent { get; internal set; }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public bool Visible { get; set; }
        public bool Border { get; set; }
        public Color BackColor { get; set; }

        internal RectangleF Bounds
        {
            get { return new RectangleF(Left, Top, Width, Height); }
        }

        /// <summary>
        /// Adds what the control shows to the page at the given place; at design time bound
        /// controls show their data field.
        /// </summary>
        internal abstract void Render(Page page, RectangleF bounds, bool design);

        internal static StringAlignment ToStringAlignment(TextAlignment alignment)
        {
            return alignment == TextAlignment.Center ? StringAlignment.Center
                : alignment == TextAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
        }

        protected void AddText(Page page, RectangleF bounds, string text, Font font, Color foreColor, TextAlignment alignment)
        {
            TextItem item = new TextItem();
            item.Bounds = bounds;
            item.Text = text;
            item.Font = font;
            item.ForeColor = foreColor;
            item.BackColor = BackColor;
            item.Alignment = ToStringAlignment(alignment);
            item.Border = Border;
            page.Items.Add(item);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The controls of a section; adding a control makes the section its parent.
    /// </summary>
    public class ControlCollection : Collection<ARControl>
    {
        private readonly Section section;

        internal ControlCollection(Section section)
        {
            this.section = section;
        }

        protected override void InsertItem(int index, ARControl item)
        {
            item.Parent = section;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }
}
