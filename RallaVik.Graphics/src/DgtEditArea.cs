using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using RallaVik.Common;
using RallaVik.Script;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// This class represents a dynamic graphic object used to edit widgets in EZEngine view representations.
	/// </summary>
	[Serializable, TypeConverter (typeof (DgtTypeConverter))]
	[DefaultProperty ("ValidityScript")]
	public class DgtEditArea : DgtTextWidget
	{
		/// <summary>The same as <code>EditArea</code>.</summary>
		public const string DgtTypeName = "EDIT AREA";
		private EditAreaType editType;
		private bool horizontalScrollBar;
		private int maximumCharacters;
		private int modificationTimeOut;
		private bool readOnly;
		private bool verticalScrollBar;
		private bool wordWrap;
		private string editVariable = string.Empty;
		private DgtColor modificationColor = DgtColor.Black;
		/// <summary>
		/// An implicit conversion from string builds the default script, which accepts every set
		/// request.
		/// </summary>
		private Metascript validityScript = "RETURN 1;";

		#region Constructors and Initializers

		/// <summary>Instantiates a new <code>DgtEditArea</code>.</summary>
		public DgtEditArea ()
		{}

		/// <summary>
		/// Instantiates a new <code>DgtEditArea</code> from the specified points.
		/// </summary>
		/// <param name="points">
		/// The points used to construct the edit area.
		/// </param>
		public DgtEditArea (PointF [] points) : base (points)
		{}

		/// <summary>
		/// Instantiates a new <code>DgtEditArea</code> as a copy of another.
		/// </summary>
		/// <param name="obj">
		/// The <code>DgtEditArea</code> to be copied,
		/// </param>
		public DgtEditArea (DgtEditArea obj) : base (obj)
		{
			editType = obj.editType;
			horizontalScrollBar = obj.horizontalScrollBar;
			verticalScrollBar = obj.verticalScrollBar;
			wordWrap = obj.wordWrap;
			readOnly = obj.readOnly;
			modificationTimeOut = obj.modificationTimeOut;
			modificationColor = obj.modificationColor;
			maximumCharacters = obj.maximumCharacters;
			editVariable = obj.editVariable;
			// The copy is built from the source text, so the copy does not share the original's
			// Metascript instance.
			validityScript = (Metascript)obj.validityScript.SourceCode;
		}

		/// <summary>
		/// Instantiates a new <code>DgtEditArea</code>.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		protected DgtEditArea (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
			editType = (EditAreaType) info.GetInt32 ("editType");
			horizontalScrollBar = info.GetBoolean ("horizontalScrollBar");
			verticalScrollBar = info.GetBoolean ("verticalScrollBar");
			wordWrap = info.GetBoolean ("wordWrap");
			readOnly = info.GetBoolean ("readOnly");
			modificationTimeOut = info.GetInt32 ("modificationTimeOut");
			modificationColor = (DgtColor) info.GetInt32 ("modificationColor");
			maximumCharacters = info.GetInt32 ("maximumCharacters");
			editVariable = info.GetString ("editVariable");
			// The script is stored as its source text and rebuilt here through the string
			// conversion.
			validityScript = (Metascript) info.GetString ("validityScript");
		}
		#endregion

		#region Nested Classes

		/// <summary>Possible options for this dynamic graphic object type.</summary>
		[TypeConverter (typeof (EnumTypeConverter))]
		public enum EditAreaType
		{
			/// <summary>A single line text EzEngine view representation.</summary>
			EditLine,
			/// <summary>A multiline text representation.</summary>
			EditBox,
			/// <summary>An EzEngine view representation that supports text editing.</summary>
			TextEditor,
			/// <summary>A password text representation - masked as it is typed in.</summary>
			PasswordEditLine,
			/// <summary>An encrypted password text representation - masked as it is typed in and is encrypted before transmission.</summary>
			EncryptedPasswordEditLine,
			/// <summary>An edit area that only accepts numbers.</summary>
			NumericEditLine,
			/// <summary>Rejects all input except uppercase letters.</summary>
			UppercaseEditLine,
			/// <summary>Rejects all input except lowercase letters.</summary>
			LowercaseEditLine
		}
		#endregion

		#region Properties

		/// <summary>Gets whether this class is EzEngable by default.</summary>
		protected override bool DefaultEzEngable
		{
			get
			{
				return true;
			}
		}

		/// <summary>Same as <code>DgtEditArea.DgtTypeName</code>.</summary>
		[Category ("Misc")]
		[Description ("The type of dynamic graphic object.")]
		[DgtProperty]
		public override string DgtType
		{
			get
			{
				return DgtTypeName;
			}
		}

		/// <summary>Gets or sets the type of edit area.</summary>
		[Category ("Behavior")]
		[Description ("The type of edit box.")]
		[DgtProperty]
		public EditAreaType EditType
		{
			get
			{
				return editType;
			}
			set
			{
				object ov = editType;
				editType = value;
				// Unlike the other setters, this raises the change event even when the value is
				// unchanged.
				OnPropertyChanged (new Syncfusion.Windows.Forms.Diagram.PropertyEventArgs
					(this, "EditType", ov, editType));
			}
		}

		/// <summary>Gets or sets whether this edit area has a horizontal scroll bar.</summary>
		[Category ("Appearance")]
		[Description ("Whether a horizontal scroll bar should be displayed.")]
		[DgtProperty]
		public bool HorizontalScrollBar
		{
			get
			{
				return horizontalScrollBar;
			}
			set
			{
				SetBool ("HorizontalScrollBar", ref horizontalScrollBar, value);
			}
		}

		/// <summary>Gets or sets whether this edit area has a vertical scroll bar.</summary>
		[Category ("Appearance")]
		[Description ("Whether a vertical scroll bar should be displayed.")]
		[DgtProperty]
		public bool VerticalScrollBar
		{
			get
			{
				return verticalScrollBar;
			}
			set
			{
				SetBool ("VerticalScrollBar", ref verticalScrollBar, value);
			}
		}

		/// <summary>Gets or sets whether this edit area has word wrap capability.</summary>
		[Category ("Appearance")]
		[Description ("Whether text is word wrapped in the edit area.")]
		[DgtProperty]
		public bool WordWrap
		{
			get
			{
				return wordWrap;
			}
			set
			{
				SetBool ("WordWrap", ref wordWrap, value);
			}
		}

		/// <summary>Gets or sets whether this edit box is read only.</summary>
		[Category ("Behavior")]
		[Description ("Whether the edit area text is read only.")]
		[DgtProperty]
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				SetBool ("ReadOnly", ref readOnly, value);
			}
		}

		/// <summary>Gets or sets the modification time out.</summary>
		[Category ("Behavior")]
		[Description ("The modification time out. This is the maximum period it is expected that a data set action performed by this edit area will take to complete.")]
		[DefaultValue (0)]
		[DgtProperty]
		public int ModificationTimeOut
		{
			get
			{
				return modificationTimeOut;
			}
			set
			{
				SetInt ("ModificationTimeOut", ref modificationTimeOut, value);
			}
		}

		/// <summary>Gets or sets the modification color.</summary>
		[Category ("Appearance")]
		[Description (
			"The color of the edit area in the period between a modification " +
			"and receipt of the modification success in the data source. A " +
			"color index of zero indicates there is no modification color.")]
		[DgtProperty]
		public DgtColor ModificationColor
		{
			get
			{
				return modificationColor;
			}
			set
			{
				SetColor ("ModificationColor", ref modificationColor, value);
			}
		}

		/// <summary>Gets or sets the maximum number of characters.</summary>
		[Category ("Behavior")]
		[Description (
			"The maximum number of characters to displayed in this edit area. " +
			"The default of zero implies that no limit is enforced. ")]
		[DefaultValue (0)]
		[DgtProperty]
		public int MaximumCharacters
		{
			get
			{
				return maximumCharacters;
			}
			set
			{
				SetInt ("MaximumCharacters", ref maximumCharacters, value);
			}
		}

		/// <summary>Gets or sets the edit variable.</summary>
		[Category ("Behavior")]
		[Description ("The name of the variable or entity.attribute that is to be edited.")]
		[DefaultValue ("")]
		[DgtProperty]
		public string EditVariable
		{
			get
			{
				// An empty or undefined variable reads back as "unspecified", so Save writes that
				// word and a reload stores it as a real name.
				return StringTool.IsDefined (editVariable) ? editVariable : "unspecified";
			}
			set
			{
				SetString ("EditVariable", ref editVariable, value);
			}
		}

		/// <summary>Gets or sets the validity script.</summary>
		[Description (
			"A metascript which determines whether a set request is valid. The " +
			"script should return non-zero if the set request is valid or zero " +
			"if the set request is not valid. The set request value can checked " +
			"by referring to the SetRequest variable.")]
		[DefaultValue ("RETURN 1;")]
		[DgtProperty]
		public Metascript ValidityScript
		{
			get
			{
				return validityScript;
			}
			set
			{
				SetScript ("ValidityScript", ref validityScript, value);
			}
		}

		/// <summary>
		/// Gets the drawing label of this edit area.
		/// </summary>
		protected override string DrawingLabel
		{
			get
			{
				return "Edit: " + EditVariable;
			}
		}
		#endregion

		/// <summary>Save this edit area.</summary>
		/// <param name="writer">The writer to save to.</param>
		public override void Save (DgtWriter writer)
		{
			writer.WriteHeader (this);
			// These eight integers follow the base integers written by Write; Load expects them at
			// indices 10 to 17.
			Write (writer,
				(int) EditType,
				Convert.ToInt32 (HorizontalScrollBar),
				Convert.ToInt32 (VerticalScrollBar),
				Convert.ToInt32 (WordWrap),
				Convert.ToInt32 (ReadOnly),
				ModificationTimeOut,
				(int) ModificationColor,
				MaximumCharacters);
			WriteBaseStringData (writer);
			writer.Write (EditVariable);
			writer.Write ((string) ValidityScript);
		}

		/// <summary>Load this edit area.</summary>
		/// <param name="reader">The reader to load from.</param>
		public override void Load (DgtReader reader)
		{
			// The first 10 integers belong to the base text widget and are handed to Load(int[]);
			// this type's own values start at index 10.
			int[] integers = reader.ReadIntegers (18);
			Load (integers);
			EditType = (EditAreaType) integers [10];
			HorizontalScrollBar = Convert.ToBoolean (integers [11]);
			VerticalScrollBar = Convert.ToBoolean (integers [12]);
			WordWrap = Convert.ToBoolean (integers [13]);
			ReadOnly = Convert.ToBoolean (integers [14]);
			ModificationTimeOut = integers [15];
			ModificationColor = (DgtColor) integers [16];
			MaximumCharacters = integers [17];
			ReadBaseStringData (reader);
			EditVariable = reader.ReadString ();
			// The source is assigned onto the current script object rather than replacing it.
			ValidityScript.SourceCode = reader.ReadString ();
		}

		/// <summary>Clones this object.</summary>
		/// <returns>The clone of this object.</returns>
		public override object Clone ()
		{
			return new DgtEditArea (this);
		}

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="info">Serialized information object to which to serialize.</param>
		/// <param name="context">Serialized context to which to serialize.</param>
		protected override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			// The enum is passed as is but read back with GetInt32, which relies on the formatter
			// converting it.
			info.AddValue ("editType", editType);
			info.AddValue ("horizontalScrollBar", horizontalScrollBar);
			info.AddValue ("verticalScrollBar", verticalScrollBar);
			info.AddValue ("wordWrap", wordWrap);
			info.AddValue ("readOnly", readOnly);
			info.AddValue ("modificationTimeOut", modificationTimeOut);
			info.AddValue ("modificationColor", modificationColor.Index);
			info.AddValue ("maximumCharacters", maximumCharacters);
			info.AddValue ("editVariable", editVariable);
			info.AddValue ("validityScript", validityScript.SourceCode);
		}
	}
}
