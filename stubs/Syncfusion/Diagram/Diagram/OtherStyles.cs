// Stand-in for Syncfusion Essential Diagram: EditStyle, ShadowStyle and RenderingStyle.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>What the user may do with a node in the editor.</summary>
	[Serializable]
	public class EditStyle
	{
		public EditStyle()
		{
			AllowSelect = true;
			AllowMove = true;
			AllowResize = true;
			AllowRotate = true;
			AllowVertexEdit = true;
			AllowDelete = true;
			DefaultHandleEditMode = HandleEditMode.Resize;
		}

		public bool AllowSelect { get; set; }
		public bool AllowMove { get; set; }
		public bool AllowResize { get; set; }
		public bool AllowRotate { get; set; }
		public bool AllowVertexEdit { get; set; }
		public bool AllowDelete { get; set; }
		public HandleEditMode DefaultHandleEditMode { get; set; }
	}

	/// <summary>The drop shadow settings of the model (not drawn while Visible is false).</summary>
	[Serializable]
	public class ShadowStyle
	{
		public ShadowStyle()
		{
			Color = Color.LightGray;
			AlphaFactor = 128;
			OffsetX = 6F;
			OffsetY = 6F;
		}

		public Color Color { get; set; }
		public int AlphaFactor { get; set; }
		public float OffsetX { get; set; }
		public float OffsetY { get; set; }
		public bool Visible { get; set; }
		[NonSerialized]
		private IPropertyContainer properties;
		public IPropertyContainer Properties { get { return properties; } set { properties = value; } }
	}

	/// <summary>The smoothing the model is drawn with.</summary>
	[Serializable]
	public class RenderingStyle
	{
		public SmoothingMode SmoothingMode { get; set; }
		public TextRenderingHint TextRenderingHint { get; set; }
		[NonSerialized]
		private IPropertyContainer properties;
		public IPropertyContainer Properties { get { return properties; } set { properties = value; } }
	}
}
