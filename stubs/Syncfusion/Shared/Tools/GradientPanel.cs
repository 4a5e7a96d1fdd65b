// Stand-in for Syncfusion Windows Forms Tools: GradientPanel, a panel whose background is painted
// with a BrushInfo.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GradientPanel : Panel, ISupportInitialize
    {
        private BrushInfo backgroundColor = new BrushInfo();

        public BrushInfo BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only stored in this stub; Syncfusion's GradientPanel draws its border with these.
        /// </summary>
        public Border3DStyle Border3DStyle { get; set; }

        public Color BorderColor { get; set; }

        public bool IgnoreThemeBackground { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            backgroundColor.Fill(e.Graphics, ClientRectangle);
        }

        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Invalidate();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
