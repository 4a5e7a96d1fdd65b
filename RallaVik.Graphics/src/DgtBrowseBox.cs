/*
 * Describes a browse-table widget on a diagram: display settings, an entity name, an action script
 * and a list of DgtBrowseColumn items. The state moves along three routes. The copy constructor
 * serves Clone. GetObjectData pairs with the protected constructor for .NET serialization. Save
 * and Load write and read a sequential format in matching order. Each constructor attaches a
 * ListChanged handler to the column list, which gives every added column the current model and
 * marks the model modified. The RallaVikModel setter pushes a new model to the columns already
 * present.
 */
using System;
namespace RallaVik.Graphics {
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.Serialization;
	
	using Syncfusion.Windows.Forms.Diagram;

	using RallaVik.Common;
	using RallaVik.Script;
	
	[TypeConverter(typeof(Design.DgtTypeConverter))]
	[Serializable]
	[DefaultProperty("ActionScript")]
	public class DgtBrowseBox : DgtTextWidget {
		/// <summary>
		/// These enums are written as integers by Save and cast back by Load, so reordering their
		/// members changes how saved values read back.
		/// </summary>
		public enum BrowseCellStyle{Flat, Bordered, Panelled}
		public enum BrowseHighlightStyle  {Outline, Invert, None}
		public enum BrowseHighlightMode {Cell, Row}
		public enum BrowseInitialRowPlacement {TopOfTable, BottomOfTable}
		public enum BrowseEditStyle {ReadOnly, EditLineAtTop, EditLineAtBottom}
		public const Int32 DefaultColumnCharWidth = 10;
		public const Int32 DefaultColumnLabelHeight = 1;
		/// <summary>
		/// Measured in VDC units, unlike the text-line and character counts above.
		/// </summary>
		public const Int32 DefaultEditLineHeight = 1000;
		public const Int32 DefaultRowLineHeight = 1;
		public const Int32 DefaultRowLabelWidth = 2;
		/// <summary>
		/// A percentage, so 100 leaves column widths unscaled and 150 makes them half again as
		/// wide.
		/// </summary>
		public const Int32 DefaultTextWidthFactor = 100;
		public const String DgtTypeName = "BROWSE";
		private BrowseCellStyle cellStyle;
		private BrowseHighlightStyle highlightStyle;
		private BrowseHighlightMode highlightMode;
		private BrowseInitialRowPlacement initialRowPlacement;
		private int defaultColumnWidth = DefaultColumnCharWidth;
		private int defaultRowHeight = DefaultRowLineHeight;
		private int columnLabelHeight = DefaultColumnLabelHeight;
		private int rowLabelWidth = DefaultRowLabelWidth;
		private int textWidthFactor = DefaultTextWidthFactor;
		/// <summary>
		/// No property in this class exposes the two alignment fields; they are only copied,
		/// serialized, saved and loaded.
		/// </summary>
		private int horizontalAlignment;
		private int verticalAlignment;
		private DgtColor textColor = DgtColor.Black;
		private DgtColor backgroundColor = DgtColor.Grey;
		private BrowseEditStyle editStyle;
		private int editLineHeight = DefaultEditLineHeight;
		private Boolean reverseOrdering;
		private Boolean singleClickActive;
		private String entity = "ENTITY";
		private Script.Metascript actionScript = (Script.Metascript) "RETURN;";
		/// <summary>
		/// Though readonly, this field is replaced in the copy and serialization constructors,
		/// which C# allows inside constructors.
		/// </summary>
		private readonly TypedBindingList columns = new TypedBindingList(typeof(DgtBrowseColumn));
		/// <summary>
		/// Because the field is readonly, Load changes the source code of this script object
		/// instead of assigning a new one.
		/// </summary>
		private readonly Script.Metascript fontScript = (Script.Metascript) "RETURN \"\";";
		/// <summary>
		/// Initialize supplies empty color scripts and the column handler that the other
		/// constructors set up themselves.
		/// </summary>
		public DgtBrowseBox() {
			Initialize();
		} // constructor
		public DgtBrowseBox(PointF[] points)
			: base(points){
			Initialize();
		} // constructor
		/// <summary>
		/// Field-by-field copy for Clone. The column list comes from TypedBindingList.DeepClone and
		/// gets its own handler. Both scripts are rebuilt from their source text rather than
		/// assigned by reference. The color scripts come through base(obj).
		/// </summary>
		public DgtBrowseBox(DgtBrowseBox obj)
			: base(obj) {
			cellStyle = obj.cellStyle;
			highlightStyle = obj.highlightStyle;
			highlightMode = obj.highlightMode;
			initialRowPlacement = obj.initialRowPlacement;
			defaultColumnWidth = obj.defaultColumnWidth;
			defaultRowHeight = obj.defaultRowHeight;
			columnLabelHeight = obj.columnLabelHeight;
			rowLabelWidth = obj.rowLabelWidth;
			textWidthFactor = obj.textWidthFactor;
			horizontalAlignment = obj.horizontalAlignment;
			verticalAlignment = obj.verticalAlignment;
			textColor = obj.textColor;
			backgroundColor = obj.backgroundColor;
			editStyle = obj.editStyle;
			editLineHeight = obj.editLineHeight;
			reverseOrdering = obj.reverseOrdering;
			singleClickActive = obj.singleClickActive;
			entity = obj.entity;
			columns = TypedBindingList.DeepClone(obj.columns);
			columns.ListChanged += new ListChangedEventHandler(HandleColumnsListChange);
			actionScript = (Script.Metascript) obj.actionScript.SourceCode;
			fontScript = (Script.Metascript) obj.fontScript.SourceCode;
		} // constructor
		/// <summary>
		/// Reads back the keys written by GetObjectData. The colors were stored by Index and are
		/// cast back to DgtColor here.
		/// </summary>
		protected DgtBrowseBox(SerializationInfo info, StreamingContext context)
			: base(info, context) {
			cellStyle = (BrowseCellStyle) info.GetInt32("cellStyle");
			highlightStyle = (BrowseHighlightStyle) info.GetInt32("highlightStyle");
			highlightMode = (BrowseHighlightMode) info.GetInt32("highlightMode");
			initialRowPlacement = (BrowseInitialRowPlacement) info.GetInt32("initialRowPlacement");
			defaultColumnWidth = info.GetInt32("defaultColumnWidth");
			defaultRowHeight = info.GetInt32("defaultRowHeight");
			columnLabelHeight = info.GetInt32("columnLabelHeight");
			rowLabelWidth = info.GetInt32("rowLabelWidth");
			textWidthFactor = info.GetInt32("textWidthFactor");
			horizontalAlignment = info.GetInt32("horizontalAlignment");
			verticalAlignment = info.GetInt32("verticalAlignment");
			textColor = (DgtColor) info.GetInt32("textColor");
			backgroundColor = (DgtColor) info.GetInt32("backgroundColor");
			editStyle = (BrowseEditStyle) info.GetInt32("editStyle");
			editLineHeight = info.GetInt32("editLineHeight");
			reverseOrdering = info.GetBoolean("reverseOrdering");
			singleClickActive = info.GetBoolean("singleClickActive");
			entity = info.GetString("entity");
			// Columns restored here get the ListChanged handler directly, because Initialize is not
			// called on this path.
			columns = (TypedBindingList) info.GetValue("columns", typeof(TypedBindingList));
			columns.ListChanged += new ListChangedEventHandler(HandleColumnsListChange);
			actionScript = (Metascript) info.GetString("actionScript");
			fontScript = (Metascript) info.GetString("fontScript");
		} // constructor
		public override DgtModel RallaVikModel {
			get {
				return base.RallaVikModel;
			}
			// Columns added later receive the model from HandleColumnsListChange; this loop covers
			// the columns already in the list.
			set {
				base.RallaVikModel = value;
				foreach (DgtBrowseColumn column in Columns) {
					column.Model = value;
				} // foreach
			}
		} // RallaVikModel
		/// <summary>
		/// Overrides the base default so this widget answers true.
		/// </summary>
		protected override Boolean DefaultEzEngable {
			get {return true;}
		} // DefaultEzEngable
		[Description("The background style a browse cell is displayed with.")]
		[Design.DgtProperty]
		[DefaultValue(BrowseCellStyle.Flat)]
		[Category("Appearance")]
		public BrowseCellStyle CellStyle {
			get {return cellStyle;}
			// Like most setters here, this one raises OnPropertyChanged carrying both the old and
			// the new value.
			set {
				Object oldValue = cellStyle;
				cellStyle = value;
				OnPropertyChanged(new PropertyEventArgs(this, "CellStyle", oldValue, cellStyle));
			}
		} // CellStyle
		[Description("The highlight cell used to identify the current cell or row.")]
		[Design.DgtProperty]
		[DefaultValue(BrowseHighlightStyle.Outline)]
		[Category("Appearance")]
		public BrowseHighlightStyle HighlightStyle {
			get {return highlightStyle;}
			set {
				Object oldValue = highlightStyle;
				highlightStyle = value;
				OnPropertyChanged(new PropertyEventArgs(this, "HighlightStyle", oldValue, highlightStyle));
			}
		} // HighlightStyle
		[Description("Identifies whether the current cell or current row is highlighted.")]
		[Design.DgtProperty]
		[DefaultValue(BrowseHighlightMode.Cell)]
		[Category("Appearance")]
		public BrowseHighlightMode HighlightMode {
			get {return highlightMode;}
			set {
				Object oldValue = highlightMode;
				highlightMode = value;
				OnPropertyChanged(new PropertyEventArgs(this, "HighlightMode", oldValue, highlightMode));
			}
		} // HighlightMode
		[Description("Identifies whether the current cell or current row is highlighted.")]
		[Design.DgtProperty]
		[DefaultValue(BrowseInitialRowPlacement.TopOfTable)]
		[Category("Appearance")]
		public BrowseInitialRowPlacement InitialRow {
			get {return initialRowPlacement;}
			set {
				Object oldValue = initialRowPlacement;
				initialRowPlacement = value;
				// The event reports the name InitialRowPlacement, which differs from the property
				// name InitialRow.
				OnPropertyChanged(new PropertyEventArgs(this, "InitialRowPlacement", oldValue, initialRowPlacement));
			}
		} // InitialRow
		[Description("The text character count used to determine the column width if no field width information is available for a column.")]
		[Design.DgtProperty]
		[DefaultValue(DgtBrowseBox.DefaultColumnCharWidth)]
		[Category("Appearance")]
		public Int32 DefaultColumnWidth {
			get {return defaultColumnWidth;}
			set {SetInt("DefaultColumnWidth", ref defaultColumnWidth, value);}
		} // DefaultColumnWidth
		[Description("The default number of lines of text information to be displayed in a row.")]
		[Design.DgtProperty]
		[DefaultValue(DefaultRowLineHeight)]
		[Category("Appearance")]
		public Int32 DefaultRowHeight {
			get {return defaultRowHeight;}
			set {SetInt("DefaultRowHeight", ref defaultRowHeight, value);}
		} // DefaultRowHeight
		[Description("The minimum height in text lines to allow for a column label. A zero value indicates that column labels are not to be displayed.")]
		[Design.DgtProperty]
		[DefaultValue(DgtBrowseBox.DefaultColumnLabelHeight)]
		[Category("Appearance")]
		public Int32 ColumnLabelHeight {
			get {return columnLabelHeight;}
			set {SetInt("ColumnLabelHeight", ref columnLabelHeight, value);}
		} // ColumnLabelHeight
		[Description("The minimum width in characters to allow for a row label. A zero value indicates that row labels are not to be displayed.")]
		[Design.DgtProperty]
		[DefaultValue(DgtBrowseBox.DefaultRowLabelWidth)]
		[Category("Appearance")]
		public Int32 RowLabelWidth {
			get {return rowLabelWidth;}
			set {SetInt("RowLabelWidth", ref rowLabelWidth, value);}
		} // RowLabelWidth
		[Description("A percentage value to multiply browse box column width calculations by. This allows column width tuning for non-proportional width fonts (as browse box width calculations are based on font character units).")]
		[Design.DgtProperty]
		[DefaultValue(DgtBrowseBox.DefaultTextWidthFactor)]
		[Category("Appearance")]
		public Int32 TextWidthFactor {
			get {return textWidthFactor;}
			set {SetInt("TextWidthFactor", ref textWidthFactor, value);}
		} // TextWidthFactor
		[Description("The color of text displayed in the browse box. Note that this fixed color can be over-ridden if any color scripts are specified.")]
		[Design.DgtProperty]
		[Category("Appearance")]
		public DgtColor TextColor {
			get {return textColor;}
			set {
				Object oldValue = textColor;
				textColor = value;
				OnPropertyChanged(new PropertyEventArgs(this, "TextColor", oldValue, textColor));
			}
		} // TextColor
		[Description("The background color browse box. Note that this fixed color can be over-ridden if any color scripts are specified.")]
		[Design.DgtProperty]
		[Category("Appearance")]
		public DgtColor BackgroundColor {
			get {return backgroundColor;}
			set {
				Object oldValue = backgroundColor;
				backgroundColor = value;
				OnPropertyChanged(new PropertyEventArgs(this, "BackgroundColor", oldValue, backgroundColor));
			}
		} // BackgroundColor
		[Description("Defines whether the browse box cells can be edited.")]
		[Design.DgtProperty]
		[DefaultValue(BrowseEditStyle.ReadOnly)]
		[Category("Appearance")]
		public BrowseEditStyle CellEditStyle {
			get {return editStyle;}
			set {
				Object oldValue = editStyle;
				editStyle = value;
				// The event reports the name EditStyle, not CellEditStyle.
				OnPropertyChanged(new PropertyEventArgs(this, "EditStyle", oldValue, editStyle));
			}
		} // CellEditStyle
		[Description("The height of the browse edit line VDC units. This value is ignored if the browse box is read only.")]
		[Design.DgtProperty]
		[DefaultValue(DgtBrowseBox.DefaultEditLineHeight)]
		[Category("Appearance")]
		public Int32 EditLineHeight {
			get {return editLineHeight;}
			set {
				// The incoming value is passed with the current one through Dgt.CheckSetVdcUnits,
				// and its result is what gets stored.
				value = Dgt.CheckSetVdcUnits(editLineHeight, value);
				SetInt("EditLineHeight", ref editLineHeight, value);
			}
		} // EditLineHeight
		[Description("Whether the browse box displays the data rows in reverse order.")]
		[Design.DgtProperty]
		[Category("Appearance")]
		public Boolean ReverseOrdering {
			get {return reverseOrdering;}
			set {SetBool("ReverseOrdering", ref reverseOrdering, value);}
		} // ReverseOrdering
		[Description("Whether the browse box runs the action script when a single mouse click occurs. The default is that the action script is run for double clicks.")]
		[Design.DgtProperty]
		[DefaultValue(false)]
		[Category("Behavior")]
		public Boolean UseSingleClick {
			get {return singleClickActive;}
			set {SetBool("UseSingleClick", ref singleClickActive, value);}
		} // UseSingleClick
		/// <summary>
		/// Computed on each read rather than stored. Save writes it as a flag, and the flag decides
		/// whether the text, background and font scripts follow.
		/// </summary>
		public Boolean UseColorScripts {
			get {return TextColorScript.IsDefined() || BackgroundColorScript.IsDefined();}
		} // UseColorScripts
		/// <summary>
		/// The base class reads its default colors from the fixed TextColor and BackgroundColor.
		/// </summary>
		public override DgtColor DefaultTextColor {
			get {return TextColor;}
		} // DefaultTextColor
		public override DgtColor DefaultBackgroundColor {
			get {return BackgroundColor;}
		} // DefaultBackgroundColor
		[Description("The entity to be browsed.")]
		[Design.DgtProperty]
		public String Entity {
			get {return entity;}
			set {SetString("Entity", ref entity, value);}
		} // Entity
		[Description("A metascript which is executed when a user clicks on this button.")]
		[Design.DgtProperty]
		[DefaultValue("RETURN;")]
		public Script.Metascript ActionScript {
			get {return actionScript;}
			set {SetScript("ActionScript", ref actionScript, value);}
		} // ActionScript
		[Description("A list of columns to display in this browse box. Leave this list unconfigured if all the columns in the browse entity need to be displayed.")]
		[Design.DgtProperty]
		[Editor(typeof(Design.DgtBrowseColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public TypedBindingList Columns {
			get {return columns;}
		} // Columns
		protected override String DrawingLabel {
			// With the default entity this gives "Browse: ENTITY".
			get {return "Browse: " + Entity;}
		} // DrawingLabel
		[Description("The type of dynamic graphic object.")]
		[Design.DgtProperty]
		[Category("Misc")]
		public override String DgtType {
			get {return DgtTypeName;}
		} // DgtType
		/// <summary>
		/// Field order here is the contract Load relies on. After the header come the base integers
		/// and 19 widget integers starting with the column count. Then the font name, entity and
		/// action script follow. Next come every column field, then every column title in a
		/// separate pass. Validity scripts follow only for editable boxes, and the three scripts
		/// follow only when UseColorScripts is true.
		/// </summary>
		public override void Save(DgtWriter writer) {
			writer.WriteHeader(this);
			Write(writer, Columns.Count, (Int32) CellStyle, (Int32) HighlightStyle, (Int32) HighlightMode, (Int32) InitialRow,
				DefaultColumnWidth, DefaultRowHeight, ColumnLabelHeight, RowLabelWidth, TextWidthFactor,
				horizontalAlignment, verticalAlignment, (Int32) TextColor, (Int32) BackgroundColor,
				Convert.ToInt32(UseColorScripts), Convert.ToInt32(CellEditStyle), EditLineHeight,
				Convert.ToInt32(ReverseOrdering), Convert.ToInt32(UseSingleClick));
			writer.Write(Font.FontName);
			writer.Write(Entity);
			writer.Write((String) ActionScript);
			foreach (DgtBrowseColumn column in columns) {
				writer.Write(column.Field);
			} // foreach
			foreach (DgtBrowseColumn column in columns) {
				writer.Write(column.Title);
			} // foreach
			if (CellEditStyle != BrowseEditStyle.ReadOnly) {
				foreach (DgtBrowseColumn column in columns) {
					writer.Write((String) column.ValidityScript);
				} // foreach
			} // if
			if (UseColorScripts) {
				writer.Write((String) TextColorScript);
				writer.Write((String) BackgroundColorScript);
				writer.Write((String) fontScript);
			} // if
		} // Save
		public override void Load(DgtReader reader) {
			// Between 27 and 29 integers are accepted. Load(values) consumes indices 0 to 9, and
			// the widget values start at index 10. With 10 base values and the 19 written by Save,
			// a full record has 29.
			Int32[] values = reader.ReadIntegers(27, 29);
			Load(values);
			Int32 columnCount = values[10];
			// Values go through the property setters, so change events fire and EditLineHeight
			// passes through Dgt.CheckSetVdcUnits.
			CellStyle = (BrowseCellStyle) values[11];
			HighlightStyle = (BrowseHighlightStyle) values[12];
			HighlightMode = (BrowseHighlightMode) values[13];
			InitialRow = (BrowseInitialRowPlacement) values[14];
			DefaultColumnWidth = values[15];
			DefaultRowHeight = values[16];
			ColumnLabelHeight = values[17];
			RowLabelWidth = values[18];
			TextWidthFactor = values[19];
			horizontalAlignment = values[20];
			verticalAlignment = values[21];
			TextColor = (DgtColor) values[22];
			BackgroundColor = (DgtColor) values[23];
			// The stored flag, not the recomputed UseColorScripts, decides whether the three
			// scripts are read below, matching what Save wrote.
			Boolean useColorScripts = Convert.ToBoolean(values[24]);
			CellEditStyle = (BrowseEditStyle) values[25];
			EditLineHeight = values[26];
			// Indices 27 and 28 are read only when present, because fewer integers are accepted
			// above.
			if (values.Length > 27) {
				ReverseOrdering = Convert.ToBoolean(values[27]);
			} // if
			if (values.Length > 28) {
				UseSingleClick = Convert.ToBoolean(values[28]);
			} // if
			Font = (DgtFont) reader.ReadString();
			Entity = reader.ReadString();
			ActionScript.SourceCode = reader.ReadString();
			// Each Columns.Add fires the ListChanged handler, which sets the new column's model
			// and marks the model modified.
			for (Int32 i = 0; i < columnCount; i++) {
				DgtBrowseColumn column = new DgtBrowseColumn();
				column.Field = reader.ReadString();
				Columns.Add(column);
			} // for
			// Titles come in a second pass, one per column in list order, matching the two
			// separate loops in Save.
			foreach (DgtBrowseColumn column in columns) {
				column.Title = reader.ReadString();
			} // foreach
			// Uses CellEditStyle as already loaded above, so validity scripts are read exactly
			// when Save wrote them.
			if (CellEditStyle != BrowseEditStyle.ReadOnly) {
				foreach (DgtBrowseColumn column in columns) {
					column.ValidityScript.SourceCode = reader.ReadString();
				} // foreach
			} // if
			if (useColorScripts) {
				TextColorScript = (Metascript) reader.ReadString();
				BackgroundColorScript = (Metascript) reader.ReadString();
				fontScript.SourceCode = reader.ReadString();
			} // if
		} // Load
		/// <summary>
		/// Both color scripts start from an empty string.
		/// </summary>
		private void Initialize() {
			TextColorScript = (Metascript) String.Empty;
			BackgroundColorScript = (Metascript) String.Empty;
			Columns.ListChanged += new ListChangedEventHandler(HandleColumnsListChange);
		} // Initialize
		/// <summary>
		/// Cloning goes through the copy constructor, so columns are duplicated rather than shared.
		/// </summary>
		public override object Clone() {
			return new DgtBrowseBox(this);
		} // Clone
		#region Serialization
		/// <summary>
		/// Every key here must match a read in the serialization constructor. Colors are stored by
		/// their Index, and the column list is stored as a whole object.
		/// </summary>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("cellStyle", cellStyle);
			info.AddValue("highlightStyle", highlightStyle);
			info.AddValue("highlightMode", highlightMode);
			info.AddValue("initialRowPlacement", initialRowPlacement);
			info.AddValue("defaultColumnWidth", defaultColumnWidth);
			info.AddValue("defaultRowHeight", defaultRowHeight);
			info.AddValue("columnLabelHeight", columnLabelHeight);
			info.AddValue("rowLabelWidth", rowLabelWidth);
			info.AddValue("textWidthFactor", textWidthFactor);
			info.AddValue("horizontalAlignment", horizontalAlignment);
			info.AddValue("verticalAlignment", verticalAlignment);
			info.AddValue("textColor", textColor.Index);
			info.AddValue("backgroundColor", backgroundColor.Index);
			info.AddValue("editStyle", editStyle);
			info.AddValue("editLineHeight", editLineHeight);
			info.AddValue("reverseOrdering", reverseOrdering);
			info.AddValue("singleClickActive", singleClickActive);
			info.AddValue("entity", entity);
			info.AddValue("columns", columns);
			info.AddValue("actionScript", actionScript.SourceCode);
			info.AddValue("fontScript", fontScript.SourceCode);
		} // GetObjectData
		#endregion
		/// <summary>
		/// Only additions are handled. Removals, moves and resets neither set a model nor mark the
		/// model modified.
		/// </summary>
		private void HandleColumnsListChange(object sender, ListChangedEventArgs e) {
			if (e.ListChangedType == ListChangedType.ItemAdded) {
				DgtBrowseColumn column = (DgtBrowseColumn) Columns[e.NewIndex];
				column.Model = RallaVikModel;
				Dgt.SetModification(RallaVikModel);
			} // if
		} // HandleColumnsListChange
	} // DgtBrowseBox
} // Graphics
