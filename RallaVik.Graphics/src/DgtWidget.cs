using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using RallaVik.Script;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	[Serializable]
	[TypeConverter(typeof(Design.DgtTypeConverter))]
	public abstract class DgtWidget : DgtRectangleBase
	{
		public const int HighlightLineSize = 2;
		public const int PixelIndentFor3D = 2;
		public const int WidgetIntegerHeaderSize = 4;
		
		private Metascript backgroundColorScript = "RETURN Grey;";
		
		public DgtWidget() : base()
		{
		}

		public DgtWidget(PointF[] points) : base(points)
		{
		}
		
		public DgtWidget(DgtWidget obj) : base(obj)
		{
			this.backgroundColorScript = obj.backgroundColorScript.SourceCode;
		}
		
		protected DgtWidget(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			backgroundColorScript = info.GetString("backgroundColorScript");
		}
		
		public override DgtCategory Category
		{
			get
			{
				return DgtCategory.Widget;
			}
		}
		
		/// <summary>
		/// The metascript which calculates the widget's background color.
		/// </summary>
		[DefaultValue("RETURN Grey;")]
		[Design.DgtProperty]
		[Description("A metascript which dynamically defines what color to display the widget background in.")]
		public Metascript BackgroundColorScript
		{
			get
			{
				return backgroundColorScript;
			}
			set
			{
				object oldValue = backgroundColorScript;
				this.backgroundColorScript = value;
				// The fill colour is re-derived immediately so the shown colour follows the new
				// script. It uses the model background, or Grey when no model is set, as the
				// fallback.
				FillStyle.Color = Dgt.GetRepresentativeColor(RallaVikModel, this.BackgroundColorScript, DefaultBackgroundColor);
				OnPropertyChanged(new PropertyEventArgs(this, "BackgroundColorScript", oldValue, backgroundColorScript));
			}
		}
		
		/// <summary>
		/// The default color of text for any widget.
		/// </summary>
		public virtual DgtColor DefaultTextColor
		{
			get
			{
				return DgtColor.Black;
			}
		}

		/// <summary>
		/// The default background color for any widget.
		/// </summary>
		public virtual DgtColor DefaultBackgroundColor
		{
			get
			{
				// With no model, the fallback is Grey, matching the default script.
				if (RallaVikModel != null)
				{
					return RallaVikModel.BackgroundColor;
				}
				else
				{
					return DgtColor.Grey;
				}
			}
		}

		/// <summary>
		/// The label to draw on this object when our model is in design mode.
		/// </summary>
		protected override string DrawingLabel
		{
			get
			{
				return DgtType;
			}
		}
		
		/// <summary>
		/// Unlike the base Write, the corners are written raw, without the model's write
		/// adjustment.
		/// </summary>
		protected override void Write(DgtWriter writer, params int[] header)
		{
			int[] values = new int[header.Length + WidgetIntegerHeaderSize];
			values[0] = this.TopLeftX;
			values[1] = this.TopLeftY;
			values[2] = this.BottomRightX;
			values[3] = this.BottomRightY;
			System.Array.Copy(header, 0, values, WidgetIntegerHeaderSize, header.Length);
			writer.Write(values);
		}

		protected virtual void WriteBaseStringData(DgtWriter writer)
		{
			writer.Write((string)this.BackgroundColorScript);
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("backgroundColorScript", backgroundColorScript.SourceCode);
		}

		public override void Draw(System.Drawing.Graphics graphics)
		{
			if (Visible)
			{
				// The view transform and the pushed shape matrix are applied to a cloned path, so
				// the stored path itself is never transformed. Each Push has a matching Pop.
				graphics.Transform = Global.ViewMatrix;
				Matrix newMatrix = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
				GraphicsPath path = (GraphicsPath)grfxPath.Clone();
				using (path)
				{
					path.Transform(newMatrix);
					RectangleF bounds = Dgt.GetRectangle(path.GetBounds(), PixelIndentFor3D);
					DgtPaint.DrawShadedPanel(graphics, bounds, FillStyle.Color, false, PixelIndentFor3D, false);
				}
				Global.MatrixStack.Pop();
			}
		}

		/// <summary>
		/// Determines the area of an object that is available for display given the entire
		/// area of the widget; this includes what's available after adjusting for any drop
		/// shadow and highlight borders that would otherwise cover a widget's area.
		/// </summary>
		/// <param name="widgetArea">The entire area of the widget.</param>
		/// <returns>The area of the widget left over after adjusting for drop shadow and highlights.</returns>
		protected RectangleF GetDrawingArea(RectangleF widgetArea)
		{
			// Each side is inset by PixelIndentFor3D. Example: a 100x40 area at (0,0) becomes
			// 96x36 at (2,2). Areas smaller than 4 pixels get a negative size.
			return new RectangleF(widgetArea.Left + PixelIndentFor3D, widgetArea.Top + PixelIndentFor3D, widgetArea.Width - (2 * PixelIndentFor3D), widgetArea.Height - (2 * PixelIndentFor3D));
		}	
	}
}
