/*
 * A text tool that positions and styles the in-place edit box for DgtRawText items and creates new
 * text shapes through its text factory. For any other kind of text, PositioningEditBox defers to
 * the base class. For DgtRawText it computes a display font and sizes the box to the measured
 * text. It clips the parent control only when the measured bounds equal the text's bounds, and it
 * sets the edit box's non-public View property by reflection. CreateShape places new, empty text
 * at the first point inside a fixed 48 by 96 box.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
  public class DgtTextTool: TextTool
  {
    public DgtTextTool(string shapeName): base(shapeName)
    {
    }

    public DgtTextTool(): base()
    {
    }

    protected override void PositioningEditBox(object sender, EventArgs e)
    {
      if (!(ActiveText is DgtRawText) )
      {
        base.PositioningEditBox (sender, e);
        return;
      }

      RectangleF textBounds;
      TextBox editBox = ((TextBox) sender);
      TextBase txt = ActiveText;

      // FontSize is scaled by three quarters and then by the page unit's pixel factor. For
      // example, a size of 16 with a factor of 1 gives a 12-pixel font.
      DisplayFont = new Font (txt.FontName, 
        (txt.FontSize / 4.0f) * 3.0f * txt.PageUnit.ToPixelFactor(),
        txt.FontStyle, GraphicsUnit.Pixel);

      SizeF size = editBox.CreateGraphics().MeasureString (editBox.Text, DisplayFont);
      textBounds = new RectangleF (0, 0, size.Width, size.Height);

      // create a clipping region.
      GraphicsPath clip = new GraphicsPath();

      if (txt.TextBounds == textBounds)
      {
        clip.AddRectangle (txt.DisplayRectangle);
        editBox.Parent.Region = new Region(clip);
      }
      else
        editBox.Parent.Region = null;

      // Assign the view
      editBox.GetType().GetProperty ("View", BindingFlags.NonPublic |
        BindingFlags.Instance).SetValue (editBox, ((Tool) 
        View.Controller.ActiveTool).View, null);
      
      // Update the text box text alignment.
      editBox.TextAlign = HorizontalAlignment.Left;
      editBox.ForeColor = Color.White;
      editBox.BackColor = Color.Black;

      // Update the text box with the location and font.
      editBox.SetBounds ((int) txt.DisplayRectangle.Left,
        (int) txt.DisplayRectangle.Top, (int) size.Width, (int) size.Height);
      editBox.Font = DisplayFont;

      // This replaces the black background assigned a few lines earlier, so the box is shown with
      // this color.
      editBox.BackColor = Color.FromArgb (54, 66, 95);
      editBox.SelectionStart = editBox.TextLength;
      editBox.Focus();
    }

    protected override void CreateShape (PointF[] points)
    {
      if (textFactory == null)
        return;

      AddShape (textFactory (new RectangleF (points[0].X, points[0].Y, 48, 
        96), string.Empty));
    }

    protected override void Add (Object sender, EventArgs e)
    {
      base.Add (sender, e);
    }
  }
}
