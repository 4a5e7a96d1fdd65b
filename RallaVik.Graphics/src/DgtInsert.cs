using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	#region Documentation

	/// <summary>
	/// An inserted metafile graphic region.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class handles x-omg "insert" graphics.  The given <see cref="MetaFile">metafile</see> name is used to
	/// identify the file that contains the dynamic graphic description to insert.  The given <see cref="Entity">entity</see>
	/// name is used in place of the ENTITY variable within the inserted graphic.
	/// </para>
	/// </remarks>

	#endregion

	[Serializable]
  [TypeConverter (typeof (Design.DgtTypeConverter))]
  public class DgtInsert : DgtRectangleBase, IDgtObject
	{
    /// <summary>
    /// Inset in pixels between the drawn outline and the caption text.
    /// </summary>
    const int PixelIndent = 2;
    /// <summary>
    /// Caption height in VDC units, converted to a pixel font size when the model is assigned.
    /// </summary>
    const int TextHeight = 1000;

		#region Members

    public const string DgtTypeName = "INSERT";

    string entity = "ENTITY";
		string metafile = "metafile.dgt";
    Syncfusion.Windows.Forms.Diagram.FontStyle fontStyle;
    /// <summary>
    /// Kept only so values read from a file are written back unchanged on Save.
    /// </summary>
    int spare1;
    int spare2;
		#endregion

		#region Constructors

		public DgtInsert ()
		{
		}

    public DgtInsert (System.Drawing.PointF[] points) : base (points)
    {
    }

		/// <summary>
		/// The spare values and font style are not copied, so a clone writes zeros for the spares.
		/// </summary>
		public DgtInsert (DgtInsert obj) : base (obj)
		{
			metafile = obj.metafile;
			entity = obj.entity;
		}

		protected DgtInsert (SerializationInfo info, StreamingContext context) : base (info, context)
		{
			metafile = info.GetString ("metafile");
			entity = info.GetString ("entity");
		}
		#endregion

		#region Overrides

		#region Attributes

		#region Category

		public override DgtCategory Category
		{
			get {return DgtCategory.Widget;}
		}
		#endregion

		#region Metafile

		/// <summary>
		/// The name of the metafile that defines the inserted graphics.
		/// </summary>
		[Description ("The name of the metafile that defines the inserted graphics.")]
		[DefaultValue ("")]
[RallaVik.Graphics.Design.DgtProperty]
    public string MetaFile
		{
			get {return metafile;}
			set {SetString ("MetaFile", ref metafile, value);}
		}
		#endregion

		#region Entity

		/// <summary>
		/// The entity name to use in place of $ script references in the inserted metafile.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Description ("The entity name to use in place of $ script references in the inserted metafile.")]
		[DefaultValue ("")]
    public string Entity
		{
			get {return entity;}
			set {SetString ("Entity", ref entity, value);}
		}
		#endregion

    #region FontStyle

    /// <summary>
    /// Created on first use, because the RallaVikModel setter may run before any drawing needs the
    /// font.
    /// </summary>
    Syncfusion.Windows.Forms.Diagram.FontStyle FontStyle
    {
      get
      {
        if (fontStyle == null) fontStyle = new Syncfusion.Windows.Forms.Diagram.FontStyle (this);
        return fontStyle;
      }
    }
    #endregion
		#endregion

    #region RallaVikModel

    public override DgtModel RallaVikModel
    {
      get {return base.RallaVikModel;}
      set
      {
        base.RallaVikModel = value;
        // Recomputes the caption font size for the new model's pixel scale.
        Dgt.SetPixelFontSize (FontStyle, RallaVikModel.GetPixelY (TextHeight));
      }
    }
    #endregion

    #region DgtType

		/// <summary>
		/// The type of dynamic graphic object.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Category ("Misc")]
		[Description ("The type of dynamic graphic object.")]
		public override string DgtType
		{
			get {return DgtTypeName;}
		}
		#endregion

		#endregion

		#region IDgtIO Members

		public override void Save (DgtWriter writer)
		{
			writer.WriteHeader (this);
      writer.Write (
        TopLeftX,
        TopLeftY,
        BottomRightX,
        BottomRightY,
        spare1,
        spare2);
			writer.Write (MetaFile);
			writer.Write (Entity);
		}

		public override void Load(DgtReader reader)
		{
      // Accepts 4 to 6 integers. Older records may lack the spare values, which then stay 0.
      int[] ints = reader.ReadIntegers (4, 6);
      if (ints.Length > 4) spare1 = ints [4];
      if (ints.Length > 5) spare2 = ints [5];
			MetaFile = reader.ReadString ();
			Entity = reader.ReadString ();
			// The bounds are applied last, after the strings have been read.
			Load (ints);
		}
		#endregion

		#region Overrides

		public override object Clone ()
		{
			return new DgtInsert (this);
		}

		protected override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue ("metafile", metafile);
			info.AddValue ("entity", entity);
		}

		public override void Draw (System.Drawing.Graphics graphics)
		{
			if (Visible) 
			{
				graphics.Transform = Global.ViewMatrix;
				Matrix matrix = Global.MatrixStack.Push (this.matrix, MatrixOrder.Prepend);
				using (GraphicsPath path = (GraphicsPath) grfxPath.Clone ())
				{
					path.Transform (matrix);
					RectangleF bounds = path.GetBounds ();

					Pen pen;
					// The outline color is chosen to stay visible against the model background.
					if (RallaVikModel.BackgroundColor == DgtColor.Black)
					{
						pen = new Pen (Color.White);
					}
					else pen = new Pen (Color.Red);

					using (pen)
					{
						pen.DashStyle = DashStyle.DashDotDot;
						graphics.DrawPath (pen, path);

						SolidBrush brush = new SolidBrush (pen.Color);
						Font font = FontStyle.CreateFont ();
						StringWriter text = new StringWriter ();

						text.WriteLine (DgtTypeName);
						text.WriteLine ("Entity:   " + Entity);
						text.WriteLine ("Metafile: " + MetaFile);

						using (brush)
						using (font)
						{
							RectangleF rect = Dgt.GetRectangle (bounds, PixelIndent);
							// The clip keeps long names inside the inset box.
							graphics.SetClip (rect);
							graphics.DrawString (text.ToString(), font, brush, rect);
							graphics.ResetClip ();
						}
					}
				}
				Global.MatrixStack.Pop ();
			}
		}
		#endregion
	}
}
