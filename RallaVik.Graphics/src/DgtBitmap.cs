using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	/// <summary>
	/// A bitmap graphics object.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(DgtTypeConverter))]
	public class DgtBitmap : DgtRectangleBase, IDgtStaticObject
	{
		/// <summary>
		/// The unique type name for the DgtBitmap class.
		/// </summary>
		public const string DgtTypeName = "BITMAP";
		/// <summary>
		/// displayImageFile and displayMacrodir record the file name and project folder that
		/// displayImage was loaded for. GetDisplayImage compares them to decide when to reload.
		/// </summary>
		private string bitmapFile;
		private Image displayImage;
		private string displayImageFile;
		private string displayMacrodir;
		private int transparency;
		private int shapeLayer = 1;


		/// <summary>
		/// Initializes a new instance of the DgtBitmap class.
		/// </summary>
		public DgtBitmap()
		{
			Initialize();
		}


		/// <summary>
		/// Initializes a new instance of the DgtBitmap class.
		/// </summary>
		/// <param name="rectangle">The rectangle whose size the DgtBitmap is based on.</param>
		public DgtBitmap(RectangleF rectangle)
			: base(rectangle)
		{
			Initialize();
		}


		/// <summary>
		/// Initializes a new instance of the DgtBitmap class.
		/// </summary>
		/// <param name="obj">The DgtBitmap used to initialize the new instance.</param>
		public DgtBitmap(DgtBitmap obj)
			: base(obj)
		{
			shapeLayer = obj.shapeLayer;
			transparency = obj.transparency;
			bitmapFile = obj.bitmapFile;
			displayImageFile = obj.displayImageFile;
			displayMacrodir = obj.displayMacrodir;
			displayImage = obj.displayImage == null ? null : (Image) obj.displayImage.Clone();
		}


		/// <summary>
		/// Initializes a new instance of the DgtBitmap class.
		/// </summary>
		/// <param name="info">A SerializationInfo</param>
		/// <param name="context">A StreamingContext</param>
		protected DgtBitmap(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			shapeLayer = info.GetInt32("shapeLayer");
			transparency = info.GetInt32("transparency");
			bitmapFile = info.GetString("bitmapFile");
			displayImageFile = info.GetString("displayImageFile");
			// displayMacrodir is not stored, so the first draw after deserialization reloads
			// whenever ProductInfo.Macrodir is not null.
			displayImage = (Image) info.GetValue("displayImage", typeof(Image));
		}


		/// <summary>
		/// Gets the graphics category.
		/// </summary>
		public override DgtCategory Category
		{
			get { return DgtCategory.Static; }
		}


		/// <summary>
		/// Gets or sets the shape layer.
		/// </summary>
		[Description("The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]
		[Category("Misc")]
		[DefaultValue(1)]
		[DgtProperty]
		[Editor(typeof(DgtShapeLayerEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int ShapeLayer
		{
			get { return shapeLayer; }
			set { Dgt.SetShapeLayer(this, ref shapeLayer, value); }
		}


		/// <summary>
		/// Gets or sets the transparency.
		/// </summary>
		[Category("Appearance")]
		[Description("The transparency the bitmap is displayed with (Not used - future allowance).")]
		[DefaultValue(0)]
		[Browsable(false)]
		[DgtProperty]
		public int Transparency
		{
			get { return transparency; }
			set { Dgt.Set(this, "Transparency", ref transparency, value); }
		}


		/// <summary>
		/// Gets or sets the .BMP filename.
		/// </summary>
		[Category("Appearance")]
		[Description("The name of the bitmap file.")]
		[DefaultValue("")]
		[DgtProperty]
		[Editor(typeof(DgtBitmapFileEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string BitmapFile
		{
			// A null file name reads as an empty string, so Save never writes null.
			get { return bitmapFile == null ? string.Empty : bitmapFile; }
			set
			{
				string oldValue = bitmapFile;
				bitmapFile = value;
				// There is no equality check, so every set raises the change event. A different
				// name makes the next draw reload the image.
				OnPropertyChanged(new PropertyEventArgs(this, "BitmapFile",
					oldValue, bitmapFile));
			}
		}


		/// <summary>
		/// Gets a copy of this DgtBitmap.
		/// </summary>
		/// <returns>A copy of this DgtBitmap.</returns>
		public override object Clone()
		{
			return new DgtBitmap(this);
		}


		/// <summary>
		/// Populates a SerializationInfo with the data
		/// needed to serialize the DgtBitmap.
		/// </summary>
		/// <param name="info">A SerializationInfo.</param>
		/// <param name="context">A StreamingContext.</param>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("shapeLayer", shapeLayer);
			info.AddValue("transparency", transparency);
			info.AddValue("bitmapFile", bitmapFile);
			info.AddValue("displayImageFile", displayImageFile);
			info.AddValue("displayImage", displayImage);
		}


		private void Initialize()
		{
			// These defaults make the gradient box shown when no image loads: a transparent
			// outline and a 45 degree gradient from light yellow to gray.
			EditStyle.AllowRotate = true;

			LineStyle.LineColor = Color.Transparent;

			FillStyle.Type = FillStyleType.LinearGradient;
			FillStyle.GradientAngle = 45.0f;
			FillStyle.GradientStartColor = Color.LightYellow;
			FillStyle.Color = Color.Gray;
		}




		#region IDgtStaticObject Members


		bool IDgtStaticObject.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}


		/// <summary>
		/// Updates the derived graphic object geometry.
		/// </summary>
		public void UpdateDerivedGeometry()
		{
			UpdateVdcBounds();
		}


		#endregion




		/// <summary>
		/// Draws the graphic object.  The DgtBitmap object draws its bitmap image or,
		/// where no image can be loaded, its filled outline.
		/// </summary>
		/// <param name="graphics">An instance of the Graphics class.</param>
		public override void Draw(System.Drawing.Graphics graphics)
		{
			if (Visible)
			{
				graphics.Transform = Global.ViewMatrix;
				// Prepend applies the object's own matrix before the matrices already on the
				// stack. The Pop below keeps the stack balanced.
				Matrix matrices = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
				// The path is cloned so transforming it leaves grfxPath in object coordinates.
				using (GraphicsPath path = (GraphicsPath) grfxPath.Clone())
				{
					path.Transform(matrices);
					// These are the axis-aligned bounds of the transformed outline. The image is
					// stretched to fill this box.
					RectangleF boundingRectangle = grfxPath.GetBounds(matrices);
					Image image = GetDisplayImage();
					if (image == null)
					{
						Brush brush = FillStyle.CreateBrush(graphics, boundingRectangle);
						graphics.FillPath(brush, path);
						brush.Dispose();
					}
					else
						graphics.DrawImage(image, boundingRectangle);
				}
				Global.MatrixStack.Pop();
			}
		}


		private Image GetDisplayImage()
		{
			// The image reloads only when the file name or the project folder changed since the
			// last attempt. A missing or failed load leaves null cached and is not retried until
			// one of them changes.
			if (displayImageFile != bitmapFile ||
				displayMacrodir != ProductInfo.Macrodir)
			{
				displayImageFile = bitmapFile;
				displayMacrodir = ProductInfo.Macrodir;
				// The previous image is disposed here, so an image returned earlier must not be
				// kept across draws.
				if (displayImage != null)
				{
					displayImage.Dispose();
					displayImage = null;
				}
				string pathname = displayImageFile;
				// A relative name resolves against the project folder. Path.Combine returns the
				// file name unchanged when it is already rooted.
				if (ProductInfo.IsMacrodirDefined)
					pathname = Path.Combine(ProductInfo.Macrodir,
						BitmapFile);
				if (File.Exists(pathname))
				{
					try
					{
						// Image.FromFile keeps the file open until the image is disposed.
						displayImage = Image.FromFile(pathname);
					}
					catch (Exception e)
					{
						// A file that cannot be read as an image is logged and ignored, and the
						// filled outline is drawn instead.
						Trace.WriteLine("Ignoring exception reading the image file: " +
							pathname);
						Trace.WriteLine(e.Message);
					}
				}
			}
			return displayImage;
		}




		/// <summary>
		/// Gets the unique type name of the dynamic graphic object.
		/// </summary>
		[Category("Misc")]
		[Description("The type of dynamic graphic object.")]
		[DgtProperty]
		public override string DgtType
		{
			get { return DgtTypeName; }
		}


		/// <summary>
		/// Saves the DgtBitmap.
		/// </summary>
		/// <param name="writer">An object capable of writing DgtBitmaps.</param>
		public override void Save(DgtWriter writer)
		{
			writer.WriteHeader(this);
			// Five integers: the four corner coordinates adjusted by RallaVikModel, then
			// Transparency. Load reads the same five and takes Transparency from index 4.
			writer.Write(new int[] {
				RallaVikModel.GetWriteAdjustedX(TopLeftX),
				RallaVikModel.GetWriteAdjustedY(TopLeftY),
				RallaVikModel.GetWriteAdjustedX(BottomRightX),
				RallaVikModel.GetWriteAdjustedY(BottomRightY),
				Transparency
			});
			writer.Write(BitmapFile);
		}


		/// <summary>
		/// Loads the DgtBitmap.
		/// </summary>
		/// <param name="reader">An object capable of reading DgtBitmaps.</param>
		public override void Load(DgtReader reader)
		{
			int[] integers = reader.ReadIntegers(5);
			Load(integers);
			Transparency = integers[4];
			// This goes through the property so the change event fires and the next draw picks up
			// the new file.
			BitmapFile = reader.ReadString();
		}
	}
}
