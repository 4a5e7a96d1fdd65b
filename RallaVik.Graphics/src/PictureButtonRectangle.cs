using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using Syncfusion.Windows.Forms.Diagram;
using System.Runtime.Serialization;

using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	[Serializable]
	public class PictureButtonRectangle : DgtRectangle
	{
		public const string DgtTypeName = "PICTURE BUTTON RECTANGLE";

		public PictureButtonRectangle()
			: base(RectangleF.Empty)
		{

		}

		public PictureButtonRectangle(RectangleF rectangle)
			: base(rectangle)
		{
		}

		public PictureButtonRectangle(PictureButtonRectangle button)
			: base(button)
		{
		}

		/// <summary>
		/// Deserialization calls this constructor, so a saved shape can be loaded back.
		/// </summary>
		protected PictureButtonRectangle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		[Category("Misc"),
		 DgtProperty,
		 Description("The type of dynamic graphic object.")]
		public override string DgtType
		{
			get 
			{
				return DgtTypeName;
			}
		}

		public override DgtCategory Category
		{
			get
			{
				// we really don't want to show this in the UI
				return DgtCategory.Internal;
			}
		}

		public override object Clone()
		{
			// Copying through this constructor keeps the clone a PictureButtonRectangle.
			return new PictureButtonRectangle(this);

		}

		public override void Draw(System.Drawing.Graphics graphics)
		{
			// A hidden shape pushes no matrix and sets no clip.
			if (Visible)
			{
				// set the view matrix
				graphics.Transform = Global.ViewMatrix;

				// push the matrix onto the stack
				Matrix savedMatrix = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);

				// get the path and draw the shadow
				using (GraphicsPath workingPath = (GraphicsPath) grfxPath.Clone())
				{
					// Transform the clone, not grfxPath, so the stored geometry is unchanged
					// between draws.
					workingPath.Transform(savedMatrix);

					// draw the shading
					RectangleF shadowRectangle = Dgt.GetRectangle(workingPath.GetBounds(), 2);
					DgtPaint.DrawShadedPanel(graphics, shadowRectangle, FillStyle.Color, true, 2, false);

					// The clip comes from the panel rectangle so base.Draw paints only inside the
					// shaded panel.
					RectangleF finalRectangle = Dgt.GetRectangle(shadowRectangle, 2);
					graphics.SetClip(finalRectangle);

					// draw the object
					base.Draw(graphics);

					// unset the clipping region
					graphics.ResetClip();
				}

				// restore the matrix
				Global.MatrixStack.Pop();
			}
		}
	}
}
