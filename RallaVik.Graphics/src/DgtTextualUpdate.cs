using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.ComponentModel;
using RallaVik.Script;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using Syncfusion.Windows.Forms.Diagram;
using System.Text;

namespace RallaVik.Graphics
{
	/// <summary>
	/// A dynamic textual update.
	/// </summary>
	/// <seealso cref="Metascript"/>
	[Serializable]
	[DefaultProperty("ValueScript")]
	[TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))]
	public class DgtTextualUpdate : DgtTextBase, IEzEngableObject
	{
		/// <summary>
		/// Constructs the default DgtTextualUpdate.
		/// </summary>
		public DgtTextualUpdate()
		{
		}

		/// <summary>
		/// Constructs a DgtTextualUpdate within with a
		/// macro viewing field enclosed by rectangle having the specified text.
		/// </summary>
		/// <param name="rectangle">The bounding rectangle.</param>
		/// <param name="text">The text.</param>
		public DgtTextualUpdate(RectangleF rectangle, string text)
			: base(rectangle)
		{
			// Sizing comes from the sample text: "12.34" gives MaximumCharacters 5 and
			// DecimalPlaces 2. A null text leaves both at zero and the Text unchanged.
			SetCharacterDisplayFromText(text);
			// The ID is assigned only when the default is true, because EzEngable's setter does
			// nothing when the value is already in effect.
			EzEngable = DefaultEzEngable;
		}

		/// <summary>
		/// Create a copy of an existing DgtTextualUpdate.
		/// </summary>
		/// <param name="obj"></param>
		public DgtTextualUpdate(DgtTextualUpdate obj)
			:base(obj)
		{
			label = obj.label;
			// The ID is passed through Dgt.CopyEzEngID, so the copy's ID may differ from the
			// source's.
			id = Dgt.CopyEzEngID(obj.id);
			maximumCharacters = obj.maximumCharacters;
			decimalPlaces = obj.decimalPlaces;
			// The scripts are rebuilt from their source text, so the copy and the original do not
			// share the same Metascript instances.
			valueScript = (Metascript)obj.valueScript.SourceCode;
			textColorScript = (Metascript)obj.textColorScript.SourceCode;
			backColorScript = (Metascript)obj.backColorScript.SourceCode;
			updatingDisplayText = obj.updatingDisplayText;
		}

		#region Serialization

		/// <summary>
		/// Initializes an instance that is to be deserialized.
		/// </summary>
		/// <param name="info">The deserialization information</param>
		/// <param name="context">The streaming context</param>
		protected DgtTextualUpdate(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			label = info.GetString("label");
			id = Dgt.CopyEzEngID(info.GetString("id"));
			maximumCharacters = info.GetInt32("maximumCharacters");
			decimalPlaces = info.GetInt32("decimalPlaces");
			valueScript = (Metascript)info.GetString("valueScript");
			textColorScript = (Metascript)info.GetString("textColorScript");
			backColorScript = (Metascript)info.GetString("backColorScript");
			updatingDisplayText = info.GetBoolean("updatingDisplayText");
		}

		#endregion

		#region General
		
		/// <summary>
		/// Get whether this object can be edited in EzEng by default.
		/// </summary>
		protected virtual bool DefaultEzEngable
		{
			get { return true; }
		}

		/// <summary>
		/// Returns DgtCategory.Dynamic.
		/// </summary>
		public override DgtCategory Category
		{
			get { return DgtCategory.Dynamic; }
		}

		/// <summary>
		/// Sets the DgtModel that is owner of this Dgt object.
		/// </summary>
		public override DgtModel RallaVikModel
		{
			set {
				base.RallaVikModel = value;
				UpdateColors();
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The maximum number of characters to displayed by this textual update. The default of zero implies that
		/// no limit is enforced. The textual update will normally display a string of characters that represents
		/// a 32-bit signed integer.
		/// </summary>
		[Description("The maximum number of characters to displayed by this textual update. The default of zero implies that no limit is enforced. ")]
		[DefaultValue(0)]
		[Category("Appearance")]
		[DgtProperty]
		public int MaximumCharacters
		{
			get { return maximumCharacters; }
			set { 
				int oldval = maximumCharacters;
				maximumCharacters = value; 
				UpdateDisplayText();
				OnPropertyChanged(new PropertyEventArgs(this, "MaximumCharacters", oldval, maximumCharacters));
			}
		}

		/// <summary>
		/// The number of decimal places to be displayed by this textual update. This value is only
		/// used if the value script returns a numeric result.
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[DefaultValue(0)]
		[Description("The number of decimal places to be displayed by this textual update. This value is only used if the value script returns a numeric result.")]
		public int DecimalPlaces
		{
			get { return decimalPlaces; }
			set {
				int oldval = decimalPlaces;
				decimalPlaces = value;
				UpdateDisplayText();
				OnPropertyChanged(new PropertyEventArgs(this, "DecimalPlaces", oldval, decimalPlaces));
			}
		}

		/// <summary>
		/// A script that returns the value that is displayed by the textual update.
		/// </summary>
		[Category("Scripts")]
		[DgtProperty]
		[DefaultValue("RETURN 0;")]
		[Description("A script that defines the value to be dynamically displayed.")]
		public Metascript ValueScript
		{
			get
			{
				return valueScript;
			}
			set
			{
				valueScript = value;
				Dgt.SetModification(RallaVikModel);
			}
		}

		/// <summary>
		/// A script that is evaluated to specify the color of the textual update. It should
		/// return a <see cref="DgtColor"/>.
		/// </summary>
		[Category("Scripts")]
		[DefaultValue("RETURN Black;")]
		[Description("A script that defines the color of the textual update.")]
		[DgtProperty()]
		public Metascript TextColorScript
		{
			get
			{
				return textColorScript;
			}
			set
			{
				object oldval = textColorScript;
				textColorScript = value;
				UpdateColors();
				OnPropertyChanged(new PropertyEventArgs(this, "TextColorScript", oldval, textColorScript));
			}
		}

		/// <summary>
		/// A script that specifies the background color of the textual update.
		/// </summary>
		[Category("Scripts")]
		[Description("A script that defines the background color of the textual update.")]
		[DefaultValue("RETURN Grey;")]
		[DgtProperty()]
		public Metascript BackgroundColorScript
		{
			get
			{
				return backColorScript;
			}
			set
			{
				object oldval = backColorScript;
				backColorScript = value;
				UpdateColors();
				OnPropertyChanged(new PropertyEventArgs(this, "BackgroundColorScript", oldval, backColorScript));
			}
		}
		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			return new DgtTextualUpdate(this);
		}

		#endregion

		#region ISerializable Members

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("label", label);
			info.AddValue("id", id);
			info.AddValue("maximumCharacters", maximumCharacters);
			info.AddValue("decimalPlaces", decimalPlaces);
			info.AddValue("valueScript", valueScript.SourceCode);
			info.AddValue("textColorScript", textColorScript.SourceCode);
			info.AddValue("backColorScript", backColorScript.SourceCode);
			info.AddValue("updatingDisplayText", updatingDisplayText);
		}

		#endregion

		#region IPropertyContainer Members

		/// <summary>
		/// Called when a designer property is changed.
		/// </summary>
		/// <param name="e">The <see cref="PropertyEventArgs"/></param>
		protected override void OnPropertyChanged(Syncfusion.Windows.Forms.Diagram.PropertyEventArgs e)
		{
			base.OnPropertyChanged (e);
			// The guard stops the echo from UpdateDisplayText's own Text assignment from being
			// parsed back into the sizing properties. Only edits made to Text from outside
			// re-derive MaximumCharacters and DecimalPlaces.
			if (!updatingDisplayText && e.PropertyName == "Text") {
				SetCharacterDisplayFromText(e.NewValue as string);
			}
		}

		
		/// <summary>
		/// Update the Text property when character-related properties are changed.
		/// </summary>
		private void UpdateDisplayText()
		{
			// Zero or a negative MaximumCharacters means no limit, so the placeholder falls back
			// to 4 characters.
			int length = (MaximumCharacters > 0)
				? MaximumCharacters : DgtTextualUpdate.DefaultCharacterDisplayWidth;
			StringBuilder character = new StringBuilder(length);
			if (DecimalPlaces > 0) {
				// show a decimal point
				int decIndex = length - DecimalPlaces - 1;
				for (int i = 0; i < length; ++i) {
					character.Append((i == decIndex) ? '.' : '9');
				}
			} else {
				// show ints (32-bit)
				for (int i = 0; i < length; ++i) {
					character.Append('X');
				}
			}

			// The flag must bracket the Text assignment, or OnPropertyChanged would re-derive the
			// sizing from the placeholder itself.
			updatingDisplayText = true;
			Text = character.ToString();
			updatingDisplayText = false;

			// Width is recomputed after Text changes because it depends on the placeholder length.
			UpdateWidth();
		}

		/// <summary>
		/// Provides colors for the diagram node and fills in the text color.
		/// </summary>
		protected override void UpdateColors()
		{
			Color foreColor = Dgt.GetRepresentativeColor(this.RallaVikModel, TextColorScript, DgtColor.Black);

			if (WriteTextBackground) {
				// diagram background color is the textual update text background
				BackgroundStyle.Color = (RallaVikModel != null)
					? Dgt.GetRepresentativeColor(RallaVikModel, BackgroundColorScript, RallaVikModel.BackgroundColor)
					: Dgt.GetRepresentativeColor(RallaVikModel, BackgroundColorScript, DgtColor.Black);
				// The text colour is checked against the background it will be drawn on, through
				// GetColorWithCheck.
				FillStyle.Color = Dgt.GetColorWithCheck(foreColor, BackgroundStyle.Color);
			} else {
				// text background color is transparent
				BackgroundStyle.Color = Color.Transparent;
				// diagram background color comes from model
				if (RallaVikModel != null) {
					Color backcolor = Dgt.GetColor(RallaVikModel.BackgroundColor, RallaVikModel);
					FillStyle.Color = Dgt.GetColorWithCheck(foreColor, backcolor);
				} else {
					FillStyle.Color = foreColor;
				}
			}
		}
		
		/// <summary>
		/// Infer character display properties based on the specified text.
		/// </summary>
		/// <param name="text">The text to be used to update the character display properties.</param>
		private void SetCharacterDisplayFromText(string text)
		{
			if (text != null) {
				// Setting MaximumCharacters and DecimalPlaces each already calls
				// UpdateDisplayText. The call after them rebuilds the text once both values are
				// final.
				MaximumCharacters = text.Length;
				int decIndex = text.LastIndexOf('.');
				if (decIndex >= 0) {
					// Characters after the last '.' count as decimal places: "1.2.345" gives 3.
					DecimalPlaces = (text.Length - decIndex - 1);
				} else {
					DecimalPlaces = 0;
				}
				UpdateDisplayText();
			}
		}

		#endregion

		#region IDgtObject Members

		/// <summary>
		/// The name of the type of Dgt object that is produced by this creator. Must be unique in
		/// the CLR across all DgtObjectCreator instances.
		/// </summary>
		[Category("Misc")]
		[DgtProperty()]
		[Description("The type of dynamic graphic object.")]
		public override string DgtType
		{
			get { return DgtTextualUpdate.DgtTypeName; }
		}

		/// <summary>
		/// Unique label used to refer to this Dgt in messages.
		/// </summary>
		[Category("Misc")]
		[Description("A label used to identify this object in metascript SEND message commands.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DgtProperty()]
		public override string Label
		{
			get
			{
				return label;
			}
			set 
			{
				// CheckLabel receives both the current and the proposed label. This lets the model
				// validate uniqueness or keep the old label.
				label = RallaVikModel.CheckLabel(label, value);
			}
		}

		/// <summary>
		/// Unique ID used to refer to this Dgt in EzEng.
		/// </summary>
		[Category("Misc")]
		[Description("A unique ID used by EzEng to interact with this object in a dgt file. This ID is not required to be set for Studio functionality.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DgtProperty()]
		public override string ID
		{
			get { return id; }
			set {
				object oldval = id;
				id = RallaVikModel.CheckID(id, value);
				OnPropertyChanged(new PropertyEventArgs(this, "ID", oldval, id));
			}
		}

		/// <summary>
		/// True if this object can be edited in EzEng. Note that setting this to
		/// true will result in the ID property being automatically assigned.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Misc")]
		[DgtProperty()]
		[Description("Whether this object can be edited in EzEng. Note that setting this to true will result in the ID property being automatically assigned.")]
		public bool EzEngable
		{
			get {
				return StringTool.IsDefined(ID);
			}
			set {
				// The check makes repeat assignments no-ops, so an existing ID is never replaced
				// by a fresh one.
				if (EzEngable != value) {
					object oldval = EzEngable;
					if (EzEngable) {
						// Turning EzEngable off means clearing the ID, because the getter derives
						// EzEngable from whether ID is defined.
						id = string.Empty;
					} else {
						id = Dgt.GetEzEngID();
					}
					OnPropertyChanged(new PropertyEventArgs(this, "EzEngable", oldval, value));
				}
			}
		}

		public override void Save(DgtWriter writer)
		{
			writer.WriteHeader(this);
			// The field order must match Load's integer indices 0 to 13. The placeholder false
			// keeps slot 11, which Load reads into strikeout.
			writer.Write(InsertionX, InsertionY, TextHeight, MaximumWidth,
				(int)DgtHorizontalAlignment,
				(int)DgtVerticalAlignment,
				AngleInTenths, Convert.ToInt32(WriteTextBackground),
				Convert.ToInt32(Bold), Convert.ToInt32(Italic), Convert.ToInt32(Underlined),
				Convert.ToInt32(false), // unused variable in the original DGT format
				MaximumCharacters, DecimalPlaces);
			writer.Write(Font.FontName);
			writer.Write((string)ValueScript);
			writer.Write((string)TextColorScript);
			writer.Write((string)BackgroundColorScript);
		}

		public override void Load(DgtReader reader)
		{
			// The header is written by WriteHeader in Save but not read here, so the caller must
			// already have consumed it.
			int[] ints = reader.ReadIntegers(14);
			DgtHorizontalAlignment = (DgtHorizontalAlignment) ints[4];
			DgtVerticalAlignment = (DgtVerticalAlignment) ints[5];
			AngleInTenths = ints[6];
			WriteTextBackground = Convert.ToBoolean(ints[7]);
			Bold = Convert.ToBoolean(ints[8]);
			Italic = Convert.ToBoolean(ints[9]);
			Underlined = Convert.ToBoolean(ints[10]);
			strikeout = Convert.ToBoolean(ints[11]);
			// MaximumCharacters is set before DecimalPlaces, and each setter regenerates the
			// placeholder text from both values.
			MaximumCharacters = ints[12];
			DecimalPlaces = ints[13];
			Font = (DgtFont)reader.ReadString();
			ValueScript.SourceCode = reader.ReadString();
			TextColorScript.SourceCode = reader.ReadString();
			BackgroundColorScript.SourceCode = reader.ReadString();
			// Bounds are reset to a unit rectangle before TextHeight and MaximumWidth are applied.
			// SetNodeBounds then positions the node from the insertion point in ints 0 and 1.
			Bounds = new RectangleF(0, 0, 1, 1);
			TextHeight = ints[2];
			MaximumWidth = ints[3];
			SetNodeBounds(ints[0], ints[1]);
		}

		#endregion

		#region Fields

		/// <summary>
		/// This is the placeholder length used when MaximumCharacters is zero or negative.
		/// </summary>
		private const int DefaultCharacterDisplayWidth = 4;

		/// <summary>
		/// The name of the type of dynamic graphic, as this type is identified in DGT files.
		/// </summary>
		public const string DgtTypeName = "TEXTUAL UPDATE";

		/// <summary>
		/// The maximum characters.
		/// </summary>
		private int maximumCharacters;

		/// <summary>
		/// The decimal places.
		/// </summary>
		private int decimalPlaces;

		/// <summary>
		/// The textual update's label.
		/// </summary>
		private string label;

		/// <summary>
		/// The textual update's ID.
		/// </summary>
		private string id;

		/// <summary>
		/// The value script.
		/// </summary>
		private Metascript valueScript = (Metascript)"RETURN 0;";

		/// <summary>
		/// The text color script.
		/// </summary>
		private Metascript textColorScript = (Metascript)"RETURN Black;";

		/// <summary>
		/// The background color script.
		/// </summary>
		private Metascript backColorScript = (Metascript)"RETURN Grey;";

		/// <summary>
		/// Flag to indicate whether the current Text value is being modified programmaticaly.
		/// </summary>
		private bool updatingDisplayText;

		#endregion
	}
}
