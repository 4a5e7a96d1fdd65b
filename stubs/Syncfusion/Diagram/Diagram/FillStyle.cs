// Stand-in for Syncfusion Essential Diagram: FillStyle, the brush settings of a shape.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>The interior settings of a shape; CreateBrush makes the brush its Draw uses.</summary>
	[Serializable]
	public class FillStyle
	{
		public FillStyle()
		{
			Color = Color.White;
			GradientStartColor = Color.White;
			AlphaFactor = 255;
			Type = FillStyleType.Solid;
		}

		public FillStyle(FillStyle other)
		{
			Color = other.Color;
			GradientStartColor = other.GradientStartColor;
			GradientAngle = other.GradientAngle;
			GradientBounds = other.GradientBounds;
			AlphaFactor = other.AlphaFactor;
			Type = other.Type;
		}

		public Color Color { get; set; }
		public FillStyleType Type { get; set; }
		public int AlphaFactor { get; set; }
		public float GradientAngle { get; set; }
		public Color GradientStartColor { get; set; }
		public RectangleF GradientBounds { get; set; }
		public Image Texture { get; set; }
		public WrapMode TextureWrapMode { get; set; }
		[NonSerialized]
		private IPropertyContainer properties;
		public IPropertyContainer Properties { get { return properties; } set { properties = value; } }

		/// <summary>A brush of the fill colour (with AlphaFactor as its alpha), or a gradient over <paramref name="bounds"/>.</summary>
		public Brush CreateBrush(System.Drawing.Graphics graphics, RectangleF bounds)
		{
			Color color = Color.FromArgb(Math.Max(0, Math.Min(255, AlphaFactor * Color.A / 255)), Color);
			if (Type == FillStyleType.LinearGradient && bounds.Width > 0 && bounds.Height > 0)
			{
				return new LinearGradientBrush(bounds, Color.FromArgb(color.A, GradientStartColor), color, GradientAngle);
			}
			if (Type == FillStyleType.Texture && Texture != null)
			{
				return new TextureBrush(Texture, TextureWrapMode);
			}
			return new SolidBrush(color);
		}

		public Brush CreateBrush()
		{
			return CreateBrush(null, GradientBounds);
		}
	}

	/// <summary>The settings the model's background is painted with.</summary>
	[Serializable]
	public class BackgroundStyle
	{
		public BackgroundStyle()
		{
			Color = Color.White;
			GradientStartColor = Color.White;
			Type = BackgroundStyleType.Solid;
		}

		public Color Color { get; set; }
		public BackgroundStyleType Type { get; set; }
		public float GradientAngle { get; set; }
		public Color GradientStartColor { get; set; }
		public RectangleF GradientBounds { get; set; }
		public Image Texture { get; set; }
		public WrapMode TextureWrapMode { get; set; }
		[NonSerialized]
		private IPropertyContainer properties;
		public IPropertyContainer Properties { get { return properties; } set { properties = value; } }

		/// <summary>The brush for the background: Empty and Solid paint the plain colour.</summary>
		public Brush CreateBrush(RectangleF bounds)
		{
			if (Type == BackgroundStyleType.LinearGradient && bounds.Width > 0 && bounds.Height > 0)
			{
				return new LinearGradientBrush(bounds, GradientStartColor, Color, GradientAngle);
			}
			if (Type == BackgroundStyleType.Texture && Texture != null)
			{
				return new TextureBrush(Texture, TextureWrapMode);
			}
			return new SolidBrush(Color);
		}
	}
}
