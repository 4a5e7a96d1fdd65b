// Stand-in for Syncfusion Essential Diagram: FontStyle, the font settings of a text node.
using System;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>The font of a text node; CreateFont makes the font its Draw uses.</summary>
	[Serializable]
	public class FontStyle
	{
		[NonSerialized]
		private IPropertyContainer properties;

		public FontStyle(IPropertyContainer properties)
		{
			this.properties = properties;
			Family = FontFamily.GenericSansSerif.Name;
			Size = 10F;
			Unit = GraphicsUnit.Point;
			Color = Color.Black;
		}

		public string Family { get; set; }
		public float Size { get; set; }
		public GraphicsUnit Unit { get; set; }
		public Color Color { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public bool Strikeout { get; set; }
		public IPropertyContainer Properties { get { return properties; } set { properties = value; } }

		/// <summary>The System.Drawing style made of Bold, Italic, Underline and Strikeout.</summary>
		public System.Drawing.FontStyle Style
		{
			get
			{
				System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
				if (Bold) style |= System.Drawing.FontStyle.Bold;
				if (Italic) style |= System.Drawing.FontStyle.Italic;
				if (Underline) style |= System.Drawing.FontStyle.Underline;
				if (Strikeout) style |= System.Drawing.FontStyle.Strikeout;
				return style;
			}
			set
			{
				Bold = (value & System.Drawing.FontStyle.Bold) != 0;
				Italic = (value & System.Drawing.FontStyle.Italic) != 0;
				Underline = (value & System.Drawing.FontStyle.Underline) != 0;
				Strikeout = (value & System.Drawing.FontStyle.Strikeout) != 0;
			}
		}

		public Font CreateFont()
		{
			return new Font(Family, Size > 0 ? Size : 1F, Style, Unit);
		}

		public void CopyFrom(FontStyle other)
		{
			Family = other.Family;
			Size = other.Size;
			Unit = other.Unit;
			Color = other.Color;
			Style = other.Style;
		}
	}
}
