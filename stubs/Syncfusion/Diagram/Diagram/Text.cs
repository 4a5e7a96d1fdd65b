// Stand-in for Syncfusion Essential Diagram: TextBase and TextNode, shapes that show a string.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// A text box: the text is drawn with FontStyle's font and FillStyle's colour, over
	/// BackgroundStyle's colour, aligned within the bounds.
	/// </summary>
	[Serializable]
	public abstract class TextBase : Shape
	{
		private string text = string.Empty;
		private FontStyle fontStyle;
		private BackgroundStyle backgroundStyle = new BackgroundStyle();
		private StringAlignment horizontalAlignment = StringAlignment.Near;
		private StringAlignment verticalAlignment = StringAlignment.Near;
		private bool wrapText = true;
		private bool readOnly;

		protected TextBase()
		{
			fontStyle = new FontStyle(this);
			FillStyle.Color = Color.Black;
			LineStyle.LineColor = Color.Transparent;
			backgroundStyle.Color = Color.Transparent;
			backgroundStyle.Properties = this;
		}

		protected TextBase(RectangleF bounds) : this()
		{
			grfxPath.AddRectangle(bounds);
		}

		protected TextBase(TextBase src) : base(src)
		{
			text = src.text;
			fontStyle = new FontStyle(this);
			fontStyle.CopyFrom(src.fontStyle);
			backgroundStyle = new BackgroundStyle { Color = src.backgroundStyle.Color, Type = src.backgroundStyle.Type, Properties = this };
			horizontalAlignment = src.horizontalAlignment;
			verticalAlignment = src.verticalAlignment;
			wrapText = src.wrapText;
			readOnly = src.readOnly;
		}

		protected TextBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			text = info.GetString("text");
			fontStyle = new FontStyle(this);
			fontStyle.Family = info.GetString("fontFamily");
			fontStyle.Size = info.GetSingle("fontSize");
			fontStyle.Unit = (GraphicsUnit)info.GetInt32("fontUnit");
			fontStyle.Style = (System.Drawing.FontStyle)info.GetInt32("fontStyle");
			backgroundStyle = new BackgroundStyle { Color = Color.FromArgb(info.GetInt32("backgroundColor")), Properties = this };
			horizontalAlignment = (StringAlignment)info.GetInt32("horizontalAlignment");
			verticalAlignment = (StringAlignment)info.GetInt32("verticalAlignment");
			wrapText = info.GetBoolean("wrapText");
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("text", text);
			info.AddValue("fontFamily", fontStyle.Family);
			info.AddValue("fontSize", fontStyle.Size);
			info.AddValue("fontUnit", (int)fontStyle.Unit);
			info.AddValue("fontStyle", (int)fontStyle.Style);
			info.AddValue("backgroundColor", backgroundStyle.Color.ToArgb());
			info.AddValue("horizontalAlignment", (int)horizontalAlignment);
			info.AddValue("verticalAlignment", (int)verticalAlignment);
			info.AddValue("wrapText", wrapText);
		}

		/// <summary>The text shown; a change raises a "Text" property event.</summary>
		public virtual string Text
		{
			get { return text; }
			set
			{
				string oldValue = text;
				text = value ?? string.Empty;
				if (oldValue != text)
				{
					OnPropertyChanged(new PropertyEventArgs(this, "Text", oldValue, text));
				}
			}
		}

		[Browsable(false)]
		public FontStyle FontStyle
		{
			get { return fontStyle; }
		}

		[Browsable(false)]
		public BackgroundStyle BackgroundStyle
		{
			get { return backgroundStyle; }
		}

		[Browsable(false)]
		public StringAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set { horizontalAlignment = value; }
		}

		[Browsable(false)]
		public StringAlignment VerticalAlignment
		{
			get { return verticalAlignment; }
			set { verticalAlignment = value; }
		}

		[Browsable(false)]
		public bool WrapText
		{
			get { return wrapText; }
			set { wrapText = value; }
		}

		/// <summary>Resizes the box to the measured size of the text, at most <paramref name="maxSize"/>.</summary>
		public void SizeToText(SizeF maxSize)
		{
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			using (Font font = fontStyle.CreateFont())
			{
				graphics.PageUnit = GraphicsUnit.Pixel;
				SizeF size = graphics.MeasureString(text.Length > 0 ? text : " ", font, (int)Math.Max(1, maxSize.Width));
				RectangleF bounds = Bounds;
				Bounds = new RectangleF(bounds.X, bounds.Y, Math.Min(size.Width, maxSize.Width), Math.Min(size.Height, maxSize.Height));
			}
		}

		[Browsable(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		/// <summary>The font name of FontStyle.</summary>
		[Browsable(false)]
		public string FontName
		{
			get { return fontStyle.Family; }
		}

		protected override void DrawPath(System.Drawing.Graphics graphics, GraphicsPath path)
		{
			RectangleF bounds = path.GetBounds();
			if (backgroundStyle.Color.A != 0)
			{
				using (Brush back = backgroundStyle.CreateBrush(bounds))
				{
					graphics.FillRectangle(back, bounds);
				}
			}
			if (LineStyle.LineColor.A != 0)
			{
				using (Pen pen = LineStyle.CreatePen())
				{
					graphics.DrawPath(pen, path);
				}
			}
			if (text.Length > 0)
			{
				using (Font font = fontStyle.CreateFont())
				using (Brush brush = FillStyle.CreateBrush(graphics, bounds))
				using (StringFormat format = new StringFormat())
				{
					format.Alignment = horizontalAlignment;
					format.LineAlignment = verticalAlignment;
					if (!wrapText)
					{
						format.FormatFlags |= StringFormatFlags.NoWrap;
					}
					graphics.DrawString(text, font, brush, bounds, format);
				}
			}
		}
	}

	/// <summary>A plain text node.</summary>
	[Serializable]
	public class TextNode : TextBase
	{
		public TextNode()
		{
		}

		public TextNode(string text)
		{
			Text = text;
		}

		public TextNode(RectangleF bounds) : base(bounds)
		{
		}

		public TextNode(string text, RectangleF bounds) : base(bounds)
		{
			Text = text;
		}

		public TextNode(TextNode src) : base(src)
		{
		}

		protected TextNode(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			return new TextNode(this);
		}
	}
}
