// Stand-in for Syncfusion Windows Forms Tools: FlowLayout, a layout manager that places the controls
// of a container in rows, each control at the side its constraints name (left ones from the left,
// right ones from the right), rows kept at the bottom or top.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum FlowAlignment { Near, Center, Far, Justify }

    public enum HorzFlowAlign { Left, Center, Right, Justify }

    public enum VertFlowAlign { Top, Center, Bottom, Justify }

    public class FlowLayoutConstraints
    {
        public FlowLayoutConstraints(bool active, HorzFlowAlign horzAlign, VertFlowAlign vertAlign, bool expand, bool proportional, bool isNewLine)
        {
            Active = active;
            HorzAlign = horzAlign;
            VertAlign = vertAlign;
            IsNewLine = isNewLine;
        }

        public bool Active { get; }
        public HorzFlowAlign HorzAlign { get; }
        public VertFlowAlign VertAlign { get; }
        public bool IsNewLine { get; }
    }

    public class FlowLayout : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, FlowLayoutConstraints> constraints = new Dictionary<Control, FlowLayoutConstraints>();
        private Control container;

        public FlowLayout() { }

        public FlowLayout(IContainer components) : this()
        {
            components.Add(this);
        }

        public FlowAlignment Alignment { get; set; }
        public bool AutoHeight { get; set; }
        public int HGap { get; set; } = 4;
        public int VGap { get; set; } = 4;
        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }
        public int HorzNearMargin { get; set; }
        public int HorzFarMargin { get; set; }

        public Control ContainerControl
        {
            get { return container; }
            set
            {
                container = value;
                container.Layout += delegate { LayoutControls(); };
            }
        }

        public void SetConstraints(Control control, FlowLayoutConstraints flowConstraints)
        {
            constraints[control] = flowConstraints;
        }

        public void BeginInit() { }

        public void EndInit()
        {
            if (container != null)
            {
                container.PerformLayout();
            }
        }

        /// <summary>
        /// Fills rows from the top: left-aligned controls from the near margin, right-aligned ones
        /// from the far margin, a control that does not fit starting a new row.
        /// </summary>
        private void LayoutControls()
        {
            int width = container.ClientSize.Width - HorzNearMargin - HorzFarMargin;
            int y = TopMargin, left = 0, right = 0, rowHeight = 0;
            foreach (Control control in container.Controls)
            {
                if (!control.Visible)
                {
                    continue;
                }
                FlowLayoutConstraints c;
                constraints.TryGetValue(control, out c);
                bool atRight = c != null && c.HorzAlign == HorzFlowAlign.Right;
                if (left + right + control.Width > width || (c != null && c.IsNewLine && left + right > 0))
                {
                    y += rowHeight + VGap;
                    left = right = rowHeight = 0;
                }
                int x = atRight ? HorzNearMargin + width - right - control.Width : HorzNearMargin + left;
                control.Location = new Point(x, y);
                if (atRight) right += control.Width + HGap; else left += control.Width + HGap;
                rowHeight = Math.Max(rowHeight, control.Height);
            }
            if (AutoHeight && container.Dock != DockStyle.Fill)
            {
                container.Height = y + rowHeight + BottomMargin;
            }
        }
    }
}
