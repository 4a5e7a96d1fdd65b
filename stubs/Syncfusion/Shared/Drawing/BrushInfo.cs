// Stand-in for Syncfusion Windows Forms Drawing: BrushInfo (a solid colour or a gradient over
// several colours) and GradientStyle (the direction of the gradient).
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Drawing
{
    public enum GradientStyle
    {
        None,
        BackwardDiagonal
    }

    public class BrushInfo
    {
        public BrushInfo()
        {
            GradientColors = new Color[0];
        }

        public BrushInfo(GradientStyle gradientStyle, Color[] colors)
        {
            GradientStyle = gradientStyle;
            GradientColors = colors;
        }

        public BrushInfo(GradientStyle gradientStyle, Color startColor, Color endColor)
            : this(gradientStyle, new Color[] { startColor, endColor })
        {
        }

        public GradientStyle GradientStyle { get; }

        public Color[] GradientColors { get; }

        /// <summary>
        /// Fills the area with the colours, spread evenly along the gradient; without colours it
        /// leaves the area as it is.
        /// </summary>
        public void Fill(Graphics graphics, Rectangle area)
        {
            if (GradientColors.Length == 0 || area.Width <= 0 || area.Height <= 0)
                return;
            if (GradientStyle == GradientStyle.None || GradientColors.Length == 1)
            {
                using (SolidBrush solid = new SolidBrush(GradientColors[0]))
                    graphics.FillRectangle(solid, area);
                return;
            }
            // Backward diagonal runs from the top right corner to the bottom left one.
            using (LinearGradientBrush brush = new LinearGradientBrush(area, Color.Black, Color.Black, 135f))
            {
                ColorBlend blend = new ColorBlend(GradientColors.Length);
                for (int i = 0; i < GradientColors.Length; i++)
                {
                    blend.Colors[i] = GradientColors[i];
                    blend.Positions[i] = (float)i / (GradientColors.Length - 1);
                }
                brush.InterpolationColors = blend;
                graphics.FillRectangle(brush, area);
            }
        }
    }
}
