using System.ComponentModel;


using System.Drawing;

using System.Drawing.Design;

using System.Xml.Serialization;

using RallaVik.Graphics.Design;

using RallaVik.Script;



using Syncfusion.Windows.Forms.Diagram;



namespace RallaVik.Graphics

{
	/// <summary>

	/// Defines the text label portion of a dynamic graphic object definition.

	/// </summary>

	[TypeConverter(typeof(DgtTypeConverter))]

	public abstract class DgtTextBase : TextNode, IDgtObject

	{

		private const int MinimumNewTextHeight = 16; // pt.

		private float angle;

		
		private DgtVerticalAlignment dgtVerticalAlignment;
		private DgtFont font;
		private int insertionX;

		private int insertionY;

		private int maximumWidth;

		private DgtModel model;

		protected bool strikeout;

		private int textHeight;

		private bool writeTextBackground;



		public DgtTextBase()

		{

			Initialize();

		}



		public DgtTextBase(RectangleF rectangle)

		{

			Initialize();



			// If the user draws a zero height rectangle override it with a very small height so it will appear

			// on the screen.

			if (rectangle.Height < MinimumNewTextHeight)

			{

				// A rectangle shorter than 16 is raised to 16 so that a text drawn with a
				// zero-height drag still shows on screen.
				rectangle.Height = MinimumNewTextHeight;

			}



			Bounds = rectangle;

			// The font size follows the pixel height of the new bounds, so it must come after
			// Bounds is set.
			Dgt.SetPixelFontSize(FontStyle, Height);

		}



		public DgtTextBase(DgtTextBase text) : base(text)

		{

			dgtVerticalAlignment = text.dgtVerticalAlignment;

			angle = text.angle;

			insertionX = text.insertionX;

			insertionY = text.insertionY;

			textHeight = text.textHeight;

			maximumWidth = text.maximumWidth;

			strikeout = text.strikeout;

			font = text.font;

			writeTextBackground = text.writeTextBackground;

		}



		/// <summary>

		/// Deserialization constructor.

		/// </summary>

		/// <param name="info"> </param>

		/// <param name="context"> </param>

		protected DgtTextBase(System.Runtime.Serialization.SerializationInfo info, System
										 .Runtime.Serialization.StreamingContext context) : base(info, context)

		{

			// These keys must match the names written in GetObjectData exactly, or deserialization
			// fails on read.
			dgtVerticalAlignment = (DgtVerticalAlignment)info.GetInt32("dgtVerticalAlignment");

			angle = info.GetSingle("angle");

			insertionX = info.GetInt32("insertionX");

			insertionY = info.GetInt32("insertionY");

			textHeight = info.GetInt32("textHeight");

			maximumWidth = info.GetInt32("maximumWidth");

			strikeout = info.GetBoolean("strikeout");

			// The font travels as its name string and is turned back into a DgtFont here.
			font = (DgtFont)info.GetString("font");

			writeTextBackground = info.GetBoolean("writeTextBackground");

		}



		public abstract DgtCategory Category { get; }



		/// <summary>

		/// Used to recompute the background colors. This may be due to a change in the

		/// background color or the weither or not the background is transparent.

		/// </summary>

		protected abstract void UpdateColors();



		public virtual DgtModel RallaVikModel

		{

			get => model;

		    set
			{

				if (model != value)

				{

					model = value;

					// Insertion point and text height are kept in VDC units that depend on the
					// model, so they are recomputed whenever the model changes.
					UpdateDerivedGeometry();

				}

			}

		}



		/// <summary>

		/// Recomputes the height in VDC units from pixels.

		/// </summary>

		public void UpdateDerivedGeometry()

		{

			// With no model there is nothing to convert against, so the VDC values keep their last
			// state.
			if (RallaVikModel != null)

			{

				textHeight = RallaVikModel.GetVdcY(Height, textHeight);

				Dgt.SetPixelFontSize(FontStyle, Height);

				DetermineInsertionPoint();

			}

		}



		/// <summary>

		/// X coordinate of the insertion point of the text in VDC units.

		/// </summary>

		[Category("Bounds")]

		[Description("The X coordinate of the insertion point of the text in VDC units.")]

		[DgtProperty()]

		public int InsertionX

		{

			get => insertionX;

		    set
			{

				// The new X goes through SetNodeBounds so the pixel bounds move to match the
				// insertion point and alignment.
				value = Dgt.CheckSetVdcUnits(insertionX, value);

				SetNodeBounds(value, InsertionY);

			}

		}



		/// <summary>

		/// Y coordinate of the insertion point of the text in VDC units.

		/// </summary>

		[Category("Bounds")]

		[Description("The Y coordinate of the insertion point of the text in VDC units.")]

		[DgtProperty()]

		public int InsertionY

		{

			get => insertionY;

		    set
			{

				value = Dgt.CheckSetVdcUnits(insertionY, value);

				SetNodeBounds(InsertionX, value);

			}

		}



		/// <summary>

		/// Height of the text in VDC. This is different than font size.

		/// </summary>

		[Category("Bounds")]

		[Description("The height of the text in VDC units.")]

		[DgtProperty()]

		public int TextHeight

		{

			get => textHeight;

		    set
			{

				textHeight = Dgt.CheckSetVdcUnits(textHeight, value);

				// RallaVikModel is used without a null check here, so this setter needs a model to
				// be assigned first.
				Height = RallaVikModel.GetPixelY(textHeight);

				UpdateWidth();

			}

		}



		/// <summary>

		/// Maximum width of text in addition to automatic wrapping. Not currently supported.

		/// </summary>

		[Category("Bounds")]

		[Description("The maximum width in VDC units for the text.")]

		[DefaultValue(0)]

		public int MaximumWidth

		{

			get => maximumWidth;

		    set
			{

				maximumWidth = value;

				Dgt.SetModification(RallaVikModel);

			}

		}



		/// <summary>

		/// Horizontal alignment.

		/// </summary>

		[Category("Appearance")]

		[Description("The horizontal alignment of the text.")]

		[DgtProperty()]

		[DefaultValue(DgtHorizontalAlignment.LeftAligned)]

		public DgtHorizontalAlignment DgtHorizontalAlignment

		{

			get => (DgtHorizontalAlignment)HorizontalAlignment;

		    set
			{

				HorizontalAlignment = (StringAlignment)value;

				// The insertion point depends on alignment, so it is derived again after the
				// alignment changes, without moving the bounds.
				DetermineInsertionPoint();

			}

		}



		/// <summary>

		/// Vertical alignment of test.  Note that while in the graphic editor changes to this are not really

		/// displayed, not much is seen in the graphic editor, it is displayed in the metafiles. That is, this property

		/// modifies some "behind the scenes" information computed when generating the metafiles and runtime.

		/// </summary>

		[Category("Appearance")]

		[Description("The vertical alignment of the text. Note that in the graphic editor environment no visual changes " +

																"will be seen when altering this property. The change that occurs is at the metafile level where the " +

																"insertion point is modified based on the vertical alignment specified.")]

		[DgtProperty()]

		[DefaultValue(DgtVerticalAlignment.BottomAligned)]

		public DgtVerticalAlignment DgtVerticalAlignment

		{

			get => dgtVerticalAlignment;

		    set
			{

				DgtVerticalAlignment old = dgtVerticalAlignment;

				dgtVerticalAlignment = value;

				// The cast relies on the vertical alignment values lining up with StringAlignment
				// values.
				VerticalAlignment = (StringAlignment)dgtVerticalAlignment;



				DetermineInsertionPoint();

				OnPropertyChanged(new PropertyEventArgs(this, "DgtVerticalAlignment", old, dgtVerticalAlignment));

			}

		}



		/// <summary>

		/// Angle of text display in degrees.

		/// </summary>

		[Category("Appearance")]

		[Browsable(false)]

		[Description("The angle at which this text is displayed. Note that this is not displayed in the graphic editor and not fully "






															+ "supported in xops3/ops.")]

		[DgtProperty()]

		[DefaultValue(0F)]

		public float Angle

		{

			get => angle;

		    set
			{

				angle = value;

				Dgt.SetModification(RallaVikModel);

			}

		}



		public int AngleInTenths

		{

			// Tenths are truncated toward zero, e.g. an angle of 12.37 gives 123 and -0.05 gives
			// 0.
			get => (int)(Angle * 10);

		    set => Angle = value / 10.0f;

		}



		/// <summary>

		/// Whether or not the background of the text is drawn. This must be false to be able to illicit feedback.

		/// </summary>

		[Category("Appearance")]

		[Description("Whether the background of the text is drawn.")]

		[DgtProperty()]

		[DefaultValue(false)]

		public bool WriteTextBackground

		{

			get => writeTextBackground;

		    set
			{

				writeTextBackground = value;

				// Background colour depends on this flag, so colours are recomputed whenever it
				// changes.
				UpdateColors();

			}

		}



		/// <summary>

		/// Bold text Property.

		/// </summary>

		[Category("Appearance")]

		[Description("Whether the text is drawn in a bold typeface.")]

		[DgtProperty()]

		[DefaultValue(false)]

		public bool Bold

		{

			get => FontStyle.Bold;

		    set => FontStyle.Bold = value;

		}



		/// <summary>

		/// Italic text Property.

		/// </summary>

		[Category("Appearance")]

		[Description("Whether the text is drawn in an italic typeface.")]

		[DgtProperty()]

		[DefaultValue(false)]

		public bool Italic

		{

			get => FontStyle.Italic;

		    set => FontStyle.Italic = value;

		}



		/// <summary>

		/// Underlined text property.

		/// </summary>

		[Category("Appearance")]

		[Browsable(false)]

		[Description("Whether the text is drawn underlined.")]

		[DgtProperty()]

		[DefaultValue(false)]

		public bool Underlined

		{

			get => FontStyle.Underline;

		    set => FontStyle.Underline = value;

		}



		/// <summary>

		/// Typeface.

		/// </summary>

		[Category("Appearance")]

		[Description("The font the text is displayed in.")]

		[DgtProperty()]

		[DefaultValue("Times")]

		public DgtFont Font

		{

			get => font;

		    set
			{

				font = value;

				Dgt.SetFontFamily(FontStyle, font);

				// A new font changes the rendered size of the text, so the width is refitted.
				UpdateWidth();

			}

		}



		/// <summary>

		/// Serialization implementation.

		/// </summary>

		/// <param name="info">

		/// The <see cref="System.Runtime.Serialization.SerializationInfo"/> instance to which the serializable data is added.

		/// </param>

		/// <param name="context">

		/// The <see cref="System.Runtime.Serialization.StreamingContext"/> representing the source and destination of a serialization stream.

		/// </param>

		protected override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System
																						 .Runtime.Serialization.StreamingContext context)
		{

			base.GetObjectData(info, context);

			info.AddValue("dgtVerticalAlignment", (int)dgtVerticalAlignment);

			info.AddValue("angle", angle);

			info.AddValue("insertionX", insertionX);

			info.AddValue("insertionY", insertionY);

			info.AddValue("textHeight", textHeight);

			info.AddValue("maximumWidth", maximumWidth);

			info.AddValue("strikeout", strikeout);

			// Only the font name is stored, matching the string read back in the deserialization
			// constructor.
			info.AddValue("font", font.FontName);

			info.AddValue("writeTextBackground", writeTextBackground);

		}



		#region Private stuff

		private void Initialize()

		{

			VerticalAlignment = StringAlignment.Near;

			FillStyle.Color = Color.Black;

			EditStyle.AllowRotate = false;

			WrapText = false;

			// This calls UpdateColors, which derived classes override, while the derived
			// constructor body has not yet run.
			WriteTextBackground = false;



			Font = (DgtFont)"Helvetica";

		}



		/// <summary>
		/// Converts the pixel bounds back into a VDC insertion point: left, centre or right edge
		/// for X, and top, middle or bottom for Y.
		/// </summary>
		protected void DetermineInsertionPoint()

		{

			switch (DgtHorizontalAlignment)

			{
				case DgtHorizontalAlignment.LeftAligned:
				default:
					insertionX = RallaVikModel.GetVdcX(X, insertionX);

					break;

				case DgtHorizontalAlignment.CenterAligned:
					insertionX = RallaVikModel.GetVdcX(X + Width / 2, insertionX);

					break;

				case DgtHorizontalAlignment.RightAligned:
					insertionX = RallaVikModel.GetVdcX(X + Width, insertionX);

					break;
			}



			switch (DgtVerticalAlignment)

			{
				case DgtVerticalAlignment.TopAligned:
					insertionY = RallaVikModel.GetVdcY(Y, insertionY);

					break;

				case DgtVerticalAlignment.CenterAligned:
#pragma warning disable 618
					// Middle and Bottom pass an extra allowance of two VDC pixel heights to the
					// conversion, unlike Top.
					insertionY = RallaVikModel.GetVdcY(Y + Height / 2, insertionY, 2 * RallaVikModel.VdcPixelHeight);
#pragma warning restore 618

					break;

				case DgtVerticalAlignment.BottomAligned:
				default:
					// Kludge to get to render properly.

#pragma warning disable 618
					insertionY = RallaVikModel.GetVdcY(Y + Height, insertionY, 2 * RallaVikModel.VdcPixelHeight);
#pragma warning restore 618
					break;
			}
		}



		/// <summary>
		/// Inverse of DetermineInsertionPoint: stores the VDC insertion point, then places the
		/// pixel bounds so that the aligned edge lands on it, keeping the current size.
		/// </summary>
		protected void SetNodeBounds(int insertX, int insertY)

		{

			insertionX = insertX;

			insertionY = insertY;



			float ptX = -1;

			float ptY = -1;

			switch (DgtHorizontalAlignment)

			{
				case DgtHorizontalAlignment.LeftAligned:
				default:
					ptX = RallaVikModel.GetPixelX(insertX);

					break;

				case DgtHorizontalAlignment.CenterAligned:
					ptX = RallaVikModel.GetPixelX(insertX) - Width / 2;

					break;

				case DgtHorizontalAlignment.RightAligned:
					ptX = RallaVikModel.GetPixelX(insertX) - Width;

					break;
			}



			switch (DgtVerticalAlignment)

			{
				case DgtVerticalAlignment.TopAligned:
					ptY = RallaVikModel.GetPixelY(insertY);

					break;

				case DgtVerticalAlignment.CenterAligned:
					// For Middle, half the VDC text height is taken off before converting, e.g.
					// insertion 500 with height 40 uses 480.
					ptY = RallaVikModel.GetPixelY(insertY - TextHeight / 2);

					break;

				case DgtVerticalAlignment.BottomAligned:
				default:
					ptY = RallaVikModel.GetPixelY(insertY - TextHeight);

					break;
			}



			// Setting Bounds raises OnBoundsChanged, which derives the insertion point again from
			// these pixels.
			Bounds = new RectangleF(ptX, ptY, Width, Height);
		}

		#endregion



		#region event overrides ///////////////////////////////////////////////////////////////////////////////////

		protected override void OnBoundsChanged(BoundsEventArgs e)

		{

			base.OnBoundsChanged(e);

			UpdateDerivedGeometry();

		}



		protected override void OnMove(MoveEventArgs e)

		{

			base.OnMove(e);

			UpdateDerivedGeometry();

		}



		protected override void OnScale(ScaleEventArgs e)

		{

			base.OnScale(e);

			UpdateDerivedGeometry();

		}



		#endregion



		#region Workaround Methods

		/// <summary>

		/// The Net Control does not drag the textbox to reflect changes in text size when using the textbox editor.

		/// </summary>

		protected void UpdateWidth()

		{

			if (RallaVikModel != null)

			{

				SizeF maxSize = new SizeF(RallaVikModel.Width, RallaVikModel.Height);

				// The whole model area is the size limit for fitting to the text.
				SizeToText(maxSize);

				// Don't know why but the width is too small. It is a known, existing, bug

				if (Text.Length > 0)

				{

					// The fitted width is widened by one average character width, e.g. width 100
					// for 5 characters becomes 120; empty text is skipped to avoid dividing by
					// zero.
					Width = Width + Width / Text.Length;

				}

			}

		}

		#endregion



		public void RaiseEvent(PropertyEventArgs e)

		{

			OnPropertyChanged(e);

		}



		public virtual string Label
		{
			get => string.Empty;
		    set { }
		}



		public virtual string ID
		{
			get => string.Empty;
		    set { }
		}



		#region IDgtObject

		public abstract string DgtType { get; }



		public abstract void Save(DgtWriter writer);



		public abstract void Load(DgtReader reader);

		#endregion

	}
}
