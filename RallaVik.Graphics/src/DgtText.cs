using System;


using System.ComponentModel;


using System.Drawing;

using System.Drawing.Design;

using System.Runtime.Serialization;




using Syncfusion.Windows.Forms.Diagram;



using RallaVik.Graphics.Design;



namespace RallaVik.Graphics

{
	[Serializable()]

	[TypeConverter(typeof(DgtTypeConverter))]

	public class DgtText : DgtTextBase, IDgtStaticObject

	{

		public const string DgtTypeName = "TEXT";

		private DgtColor backgroundColor;

		/// <summary>
		/// New static texts start on shape layer 1, matching the DefaultValue on ShapeLayer.
		/// </summary>
		private int shapeLayer = 1;

		private DgtColor textColor;



		public DgtText()

		{

		}



		public DgtText(RectangleF rectangle) : base(rectangle)

		{

		}



		public DgtText(DgtText text) : base(text)

		{

			shapeLayer = text.shapeLayer;

			textColor = text.textColor;

			backgroundColor = text.backgroundColor;

		}



		/// <summary>

		/// Deserialization constructor.

		/// </summary>

		/// <param name="info"> </param>

		/// <param name="context"> </param>

		protected DgtText(SerializationInfo info, StreamingContext context) : base(info, context)

		{

			shapeLayer = info.GetInt32("shapeLayer");

			// Colours are stored as their index, as written in GetObjectData.
			textColor = (DgtColor)info.GetInt32("textColor");

			backgroundColor = (DgtColor)info.GetInt32("backgroundColor");

		}



		public override DgtCategory Category => DgtCategory.Static;

		[Category("Misc")]

		[Description("The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]

		[DefaultValue(1)]

		[DgtProperty()]

		public int ShapeLayer

		{

			get => shapeLayer;

		    set => Dgt.SetShapeLayer(this, ref shapeLayer, value);

		}



		/// <summary>

		/// The color of the text.

		/// </summary>

		[Category("Appearance")]

		[Description("The color of the text.")]

		[DgtProperty()]

		public DgtColor TextColor

		{

			get => textColor;

		    set
			{

				textColor = value;

				// The colour is resolved against the model, so the same DgtColor may give a
				// different drawing colour in another model.
				FillStyle.Color = Dgt.GetColor(textColor, RallaVikModel);

			}

		}



		/// <summary>

		/// The background color of the text.

		/// </summary>

		[Category("Appearance")]

		[Description("The background color of the text.")]

		[DgtProperty()]

		public DgtColor BackgroundColor

		{

			get => backgroundColor;

		    set
			{

				backgroundColor = value;

				UpdateColors();

			}

		}



		/// <summary>

		/// The NET control display text property.

		/// </summary>

		[Category("Appearance")]

		[Description("The text being displayed.")]

		[DgtProperty()]

		[DefaultValue("")]

		public new string Text
		{

			get => base.Text;

		    set => base.Text = value;

		}



		public override object Clone()

		{

			// The copy constructor copies fields across, so the clone shares the same font and
			// colour values.
			return new DgtText(this);

		}



		/// <summary>

		/// Serialization implementation.

		/// </summary>

		/// <param name="info">

		/// The <see cref="SerializationInfo"/> instance to which the serializable data is added.

		/// </param>

		/// <param name="context">

		/// The <see cref="StreamingContext"/> representing the source and destination of a serialization stream.

		/// </param>

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)

		{

			base.GetObjectData(info, context);

			info.AddValue("shapeLayer", shapeLayer);

			info.AddValue("textColor", textColor.Index);

			info.AddValue("backgroundColor", backgroundColor.Index);

		}



		#region Private stuff

		protected override void UpdateColors()

		{

			if (WriteTextBackground)

			{

				BackgroundStyle.Color = Dgt.GetColor(backgroundColor, RallaVikModel);

			}

			else

			{

				BackgroundStyle.Color = Color.Transparent;

			}

		}

		#endregion



		#region IDgtObject Members



		[DgtProperty()]

		[Description("The type of dynamic graphic object.")]

		[Category("Misc")]

		public override string DgtType => DgtTypeName;

		public override void Save(DgtWriter writer)
		{

			// Header

			writer.WriteHeader(this);



			// Text

			writer.Write(RallaVikModel.GetWriteAdjustedX(InsertionX), RallaVikModel.GetWriteAdjustedY(InsertionY),

				RallaVikModel.GetWriteAdjustedHeight(TextHeight), RallaVikModel.GetWriteAdjustedWidth(MaximumWidth),

				(int)DgtHorizontalAlignment, (int)DgtVerticalAlignment, AngleInTenths, (int)TextColor, (int)BackgroundColor,

				Convert.ToInt32(WriteTextBackground), Convert.ToInt32(Bold), Convert.ToInt32(Italic), Convert.ToInt32(Underlined), Convert.ToInt32(strikeout));



			// NULL terminated strings to follow.

			writer.Write(Font.FontName);



			writer.Write(Text);

		}



		public override void Load(DgtReader reader)
		{
			// The field order here must match Save: X, Y, height, max width, two alignments, angle
			// in tenths, two colours, then five flags.
			int[] values = reader.ReadIntegers(14);
			// Alignment is set before positions so that SetNodeBounds at the end uses the loaded
			// alignment.
			DgtHorizontalAlignment = (DgtHorizontalAlignment)values[4];
			DgtVerticalAlignment = (DgtVerticalAlignment)values[5];
			AngleInTenths = values[6];
			TextColor = (DgtColor)values[7];
			BackgroundColor = (DgtColor)values[8];
			WriteTextBackground = Convert.ToBoolean(values[9]);
			Bold = Convert.ToBoolean(values[10]);
			Italic = Convert.ToBoolean(values[11]);
			Underlined = Convert.ToBoolean(values[12]);
			// Strikeout is set on the field only; no font style is touched for it.
			strikeout = Convert.ToBoolean(values[13]);
			Font = (DgtFont)reader.ReadString();
			// The text must be in place before TextHeight, whose setter refits the width to the
			// text.
			Text = reader.ReadString();
			// A placeholder 1 by 1 box is set first; the real position comes from SetNodeBounds
			// once height and width are known.
			Bounds = new RectangleF(0, 0, 1, 1); // Position + Size
			TextHeight = RallaVikModel.GetReadAdjustedHeight(values[2]); // Text Height (VDC).

			MaximumWidth = RallaVikModel.GetReadAdjustedWidth(values[3]); // Max Width (VDC).

			// Have to delay setting of the bounds until after setting of the keep out width above so that the maximum width
			// is correctly used.
			int insertX = RallaVikModel.GetReadAdjustedX(values[0]); // Insertion X (VDC).

			int insertY = RallaVikModel.GetReadAdjustedY(values[1]); // Insertion Y (VDC).

			// Positioning is last because Middle and Bottom alignment subtract TextHeight, which
			// must already be loaded.
			SetNodeBounds(insertX, insertY);
		}
		#endregion



		bool IDgtStaticObject.Visible
		{

			// Gets around a naming conflict.

			get => Visible;
		    set => Visible = value;
		}
	}
}
