/*
 * Holds the settings of a chart graphic element (chart and drawing areas, axes, ticks, grid, range
 * highlight, scripts, side variables and a list of pens) and moves them through cloning, binary
 * serialization and a positional drawing-file record. Each public setter stores its value and
 * flags the model as modified. Initialize, called at the end of every constructor, hooks the pen
 * list so that each added pen takes the chart's current model. Save writes a header, then one
 * integer block that carries the pen count, then the strings, then one record per pen. Load reads
 * that sequence back by position and adds the pens last. The copy constructor, the serialization
 * constructor and GetObjectData each handle every field by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;

using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics {
    /// <summary>
    /// Chart element whose settings round-trip three ways: the copy constructor, binary
    /// serialization (GetObjectData and the serialization constructor) and the drawing-file pair
    /// Save and Load. A new field has to be added to all of them, or it is lost on clone, on
    /// serialization or on file save.
    /// </summary>
    [Serializable]
    [DefaultProperty("RowAxisLabelScript")]
    [TypeConverter(typeof(DgtTypeConverter))]
    public class DgtChart : DgtTextWidget {
        /// <summary>
        /// Save writes these member values as integers and Load casts them back, so the numbers
        /// belong to the stored record. LineChart is 0 and the others follow as 1 to 4, with
        /// IndentedBarChart at 4. Inserting or reordering members would change what previously
        /// saved charts mean.
        /// </summary>
        public enum DgtChartType {
            LineChart = 0,
            AreaChart,
            BarChart,
            RaisedBarChart,
            IndentedBarChart,
        } 
        /// <summary>
        /// Stored as an integer in the same way. CurrentRow is 0, TopOfView 1 and BottomOfView 2.
        /// An enum field that is never assigned reads as 0, so a new chart starts at CurrentRow.
        /// </summary>
        public enum StartingViewPosition {
            CurrentRow = 0,
            TopOfView,
            BottomOfView,
        }
        /// <summary>
        /// NoStacking is 0, so a chart built by the parameterless or points constructor stays
        /// unstacked until ValueStacking or Load sets another value.
        /// </summary>
        public enum ValueStackingForm {
            NoStacking = 0,
            SimpleStacking,
            OneHundredPercentStacking,
        }
        /// <summary>
        /// Flag values can be combined. For example, BottomAxisLine | LeftAxisLine is 3 and draws
        /// only those two axes.
        /// </summary>
        [Flags]
        public enum ChartAxisDisplay {
            /// <summary>
            /// Each member is a separate bit, so members can be OR-ed together. All four give 15,
            /// for example. A value of 0 matches no named member and sets no axis bit.
            /// </summary>
            BottomAxisLine = 1,
            LeftAxisLine = 2,
            TopAxisLine = 4,
            RightAxisLine = 8,
        }
        /// <summary>
        /// NoBorder is 0 and is the value a new chart starts with. The other members run from 1 to
        /// 3 in the saved integer.
        /// </summary>
        public enum ChartBorderType {
            NoBorder = 0,
            LineBorder,
            RaisedShadedPanelBorder,
            IndentedShadedPanelBorder,
        }
        /// <summary>
        /// Flag values can be combined; XAxis | YAxis is 3 and draws grid lines for both axes.
        /// </summary>
        [Flags]
        public enum ChartGridDisplay {
            /// <summary>
            /// Only two bits are named, so the named combinations range from 0, meaning no grid
            /// bits, to 3.
            /// </summary>
            XAxis = 1,
            YAxis = 2,
        }
        /// <summary>
        /// AlignedWithMinorTickMarks is 0 and is the starting value. AlignedWithMajorTickMarks is
        /// stored as 1.
        /// </summary>
        public enum ChartGridLinePosition {
            AlignedWithMinorTickMarks = 0,
            AlignedWithMajorTickMarks
        }
        /// <summary>
        /// NoRangeDisplayed is 0 and is the starting value. The highlight styles are stored as 1 to
        /// 4, with PressedShadePanel at 4.
        /// </summary>
        public enum ChartRangeDisplayType {
            NoRangeDisplayed = 0,
            SingleColorFill,
            RaisedShadedPanel,
            IndentedShadedPanel,
            PressedShadePanel,
        }
        /// <summary>
        /// Default view scales 0 to 100 show the full value range; see InitialViewHighScale.
        /// </summary>
        public const int DefaultInitialViewHighScale = 100;
        /// <summary>
        /// The two scale defaults are the initializers of initialViewLowScale and
        /// initialViewHighScale. A chart from the parameterless or points constructor therefore
        /// starts at 0 and 100 until a setter or Load changes them.
        /// </summary>
        public const int DefaultInitialViewLowScale = 0;
        /// <summary>
        /// Both rowMinorTickMarkSize and columnMinorTickMarkSize use this value as their
        /// initializer, so the two tick sizes start equal at 300.
        /// </summary>
        public const int DefaultMinorTickMarkSize = 300;
        /// <summary>
        /// Used as initializers for rowsPerMajorTick and rowsPerMinorTick. With 10 and 5, every
        /// major tick lands on every second minor tick, because 10 is a multiple of 5.
        /// </summary>
        public const int DefaultRowsPerMajorTick = 10;
        public const int DefaultRowsPerMinorTick = 5;
        /// <summary>
        /// The DgtType property returns this constant, so every chart reports the same type name.
        /// </summary>
        public const string DgtTypeName = "CHART";

        /// <summary>
        /// Fields with no initializer start at false, 0 or null. Load overwrites every
        /// integer-backed and boolean field from the integer block, and overwrites chartEntity from
        /// the string block.
        /// </summary>
        private bool areaDropLinesActive;
        private DgtColor axisColor;
        private ChartAxisDisplay axisDisplay;
        private int axisLineWidth;
        private ChartBorderType borderType;
        private DgtColor chartAreaBackgroundColor;
        private DgtBrushType chartAreaBrushType;
        private DgtColor chartAreaForegroundColor;
        /// <summary>
        /// Has no initializer, so it stays null until it is set. The ChartEntity getter maps null
        /// to an empty string, but GetObjectData and the copy constructor pass the raw field on, so
        /// null can travel through those paths.
        /// </summary>
        private String chartEntity;
        private DgtChartType chartType;
        /// <summary>
        /// Both column tick counts start at 0 until set. Nothing in this class checks their range.
        /// </summary>
        private int columnAxisMajorTickMarkCount;
        private int columnAxisMinorTickMarkCount;
        private int columnMinorTickMarkSize = DefaultMinorTickMarkSize;
        /// <summary>
        /// degreeOfInclination and degreeOfRotation have no public property. Only the constructors
        /// and Load assign them, and Save writes them by field name.
        /// </summary>
        private int degreeOfInclination;
        private int degreeOfRotation;
        /// <summary>
        /// The default scripts give every new chart valid script text, so the copy and Save paths
        /// can read SourceCode without a null check.
        /// </summary>
        private Metascript doubleClickScript = (Metascript)"RETURN;";
        private DgtColor drawingAreaBackgroundColor;
        private int drawingAreaBevelThickness;
        /// <summary>
        /// The drawing-area coordinates all start at 0. No setter checks that the top-left corner
        /// lies above and to the left of the bottom-right corner.
        /// </summary>
        private int drawingAreaBottomRightX;
        private int drawingAreaBottomRightY;
        private DgtBrushType drawingAreaBrushType;
        private DgtColor drawingAreaForegroundColor;
        private int drawingAreaTopLeftX;
        private int drawingAreaTopLeftY;
        /// <summary>
        /// drawingInitiallyDisabled has no property, like filterHistory below. It is copied,
        /// serialized, saved and loaded only through the field.
        /// </summary>
        private bool drawingInitiallyDisabled;
        private bool filterHistory;
        /// <summary>
        /// Load sets this field directly and Save reads it directly. No property exposes it.
        /// </summary>
        private bool flipAxis;
        private ChartGridDisplay gridDisplay;
        private DgtColor gridLineColor;
        private ChartGridLinePosition gridLinePosition;
        private DgtLineType gridLineType;
        /// <summary>
        /// The scroll bar sizes start at 0 and are passed through every path unchanged.
        /// </summary>
        private int horizontalScrollBarHeight;
        private int initialViewHighScale = DefaultInitialViewHighScale;
        private int initialViewLowScale = DefaultInitialViewLowScale;
        /// <summary>
        /// "unspecified" is the placeholder text kept until a variable is assigned.
        /// </summary>
        private string leftSideVariable = "unspecified";
        private int markerSize;
        private bool mouseRangeSelectingActive;
        private bool mouseSelectsCurrentRow;
        /// <summary>
        /// readonly stops the field from being reassigned after construction but still allows edits
        /// to the list. Pens are therefore changed through this one list, and only the copy and
        /// serialization constructors swap in a different list.
        /// </summary>
        private readonly TypedBindingList pens = new TypedBindingList(typeof(DgtChartPen));
        private int rangeDisplayBevelThickness;
        private ChartRangeDisplayType rangeDisplayType;
        /// <summary>
        /// Both range position scripts start as text returning 0, and the range color script starts
        /// as text returning Black. Because each one holds script text from the start, SourceCode
        /// can be read before any assignment.
        /// </summary>
        private Metascript range1PositionScript = (Metascript)"RETURN 0;";
        private Metascript range2PositionScript = (Metascript)"RETURN 0;";
        private Metascript rangeColorScript = (Metascript)"RETURN Black;";
        /// <summary>
        /// Starts at 0. The setter stores whatever count it receives.
        /// </summary>
        private int rowsDisplayedCount;
        private int rowsPerMajorTick = DefaultRowsPerMajorTick;
        private int rowsPerMinorTick = DefaultRowsPerMinorTick;
        private int rowMinorTickMarkSize = DefaultMinorTickMarkSize;
        private string rightSideVariable = "unspecified";
        /// <summary>
        /// Starts as a script that returns an empty string, so no row labels come from it until the
        /// text is replaced.
        /// </summary>
        private Metascript rowAxisLabelScript = (Metascript)"RETURN \"\";";
        private StartingViewPosition startingViewPosition;
        /// <summary>
        /// No property exposes this string. It is still copied, serialized, and written and read
        /// between RightSideVariable and the pen records, so the string block keeps a fixed number
        /// of entries.
        /// </summary>
        private string spare = "unspecified";
        private int traceLineWidth;
        private bool trackScrollBars;
        private bool useCurrentColorForYAxisLabels;
        private bool useExternalScrollBar;
        private ValueStackingForm valueStacking;
        private int verticalScrollBarWidth;
        /// <summary>
        /// zAxisProportion, traceLineWidth and markerSize are plain integers, stored and restored
        /// without any range check.
        /// </summary>
        private int zAxisProportion;
        
        /// <summary>
        /// Field initializers have run before this body, so Initialize hooks the pen handler to the
        /// list that the pens initializer created.
        /// </summary>
        public DgtChart() {
            Initialize();
        }
        /// <summary>
        /// The points go only to the base constructor. All chart settings keep their field
        /// defaults.
        /// </summary>
        public DgtChart(PointF[] points) : base(points) {
            Initialize();
        }
        /// <summary>
        /// Copy constructor used by Clone. Scripts are rebuilt from their source text and pens are
        /// deep cloned, so edits to the clone's scripts or pens leave the original untouched.
        /// </summary>
        public DgtChart(DgtChart obj) : base(obj) {
            // accessing member fields is more efficient
            chartAreaForegroundColor = obj.chartAreaForegroundColor;
            // The copy follows the same field order as GetObjectData and the serialization
            // constructor, so a field missing from one of the three lists stands out when they are
            // compared side by side.
            chartAreaBackgroundColor = obj.chartAreaBackgroundColor;
            chartAreaBrushType = obj.chartAreaBrushType;
            chartType = obj.chartType;
            startingViewPosition = obj.startingViewPosition;
            valueStacking = obj.valueStacking;
            flipAxis = obj.flipAxis;
            mouseSelectsCurrentRow = obj.mouseSelectsCurrentRow;
            mouseRangeSelectingActive = obj.mouseRangeSelectingActive;
            areaDropLinesActive = obj.areaDropLinesActive;
            rowsDisplayedCount = obj.rowsDisplayedCount;
            rowsPerMinorTick = obj.rowsPerMinorTick;
            rowsPerMajorTick = obj.rowsPerMajorTick;
            rowMinorTickMarkSize = obj.rowMinorTickMarkSize;
            drawingAreaTopLeftX = obj.drawingAreaTopLeftX;
            drawingAreaTopLeftY = obj.drawingAreaTopLeftY;
            drawingAreaBottomRightX = obj.drawingAreaBottomRightX;
            drawingAreaBottomRightY = obj.drawingAreaBottomRightY;
            borderType = obj.borderType;
            drawingAreaForegroundColor = obj.drawingAreaForegroundColor;
            drawingAreaBackgroundColor = obj.drawingAreaBackgroundColor;
            drawingAreaBrushType = obj.drawingAreaBrushType;
            drawingAreaBevelThickness = obj.drawingAreaBevelThickness;
            useExternalScrollBar = obj.useExternalScrollBar;
            horizontalScrollBarHeight = obj.horizontalScrollBarHeight;
            verticalScrollBarWidth = obj.verticalScrollBarWidth;
            trackScrollBars = obj.trackScrollBars;
            axisColor = obj.axisColor;
            axisLineWidth = obj.axisLineWidth;
            axisDisplay = obj.axisDisplay;
            columnAxisMajorTickMarkCount = obj.columnAxisMajorTickMarkCount;
            columnAxisMinorTickMarkCount = obj.columnAxisMinorTickMarkCount;
            columnMinorTickMarkSize = obj.columnMinorTickMarkSize;
            initialViewLowScale = obj.initialViewLowScale;
            initialViewHighScale = obj.initialViewHighScale;
            gridDisplay = obj.gridDisplay;
            gridLineColor = obj.gridLineColor;
            gridLineType = obj.gridLineType;
            gridLinePosition = obj.gridLinePosition;
            rangeDisplayType = obj.rangeDisplayType;
            rangeDisplayBevelThickness = obj.rangeDisplayBevelThickness;
            degreeOfInclination = obj.degreeOfInclination;
            degreeOfRotation = obj.degreeOfRotation;
            zAxisProportion = obj.zAxisProportion;
            traceLineWidth = obj.traceLineWidth;
            markerSize = obj.markerSize;
            filterHistory = obj.filterHistory;
            useCurrentColorForYAxisLabels = obj.useCurrentColorForYAxisLabels;
            drawingInitiallyDisabled = obj.drawingInitiallyDisabled;
            // The string reference is shared, but strings cannot be changed in place, so the clone
            // cannot alter the original's entity through it. A null entity stays null.
            chartEntity = obj.chartEntity;
            // Each cast creates a new Metascript from the source text. Setting SourceCode on the
            // clone's script later therefore leaves the original's script unchanged.
            rowAxisLabelScript = (Metascript)obj.rowAxisLabelScript.SourceCode;
            range1PositionScript = (Metascript)obj.range1PositionScript.SourceCode;
            range2PositionScript = (Metascript)obj.range2PositionScript.SourceCode;
            rangeColorScript = (Metascript)obj.rangeColorScript.SourceCode;
            doubleClickScript = (Metascript)obj.doubleClickScript.SourceCode;
            // The side variables and spare are plain strings and are copied by reference, which is
            // enough because a string cannot be changed in place.
            leftSideVariable = obj.leftSideVariable;
            rightSideVariable = obj.rightSideVariable;
            spare = obj.spare;
            // The readonly pens field can still be assigned here because this is a constructor.
            pens = TypedBindingList.DeepClone(obj.pens);
            // This must come after pens is replaced. If it ran earlier, the handler would watch
            // the initializer's discarded list, and pens added to the clone would not get the
            // model.
            Initialize();
        }
        /// <summary>
        /// Restores every field from the keys written by GetObjectData. Enum and color values are
        /// read back as Int32.
        /// </summary>
        protected DgtChart(SerializationInfo info, StreamingContext context) 
            : base(info, context) {
            // Each Get call looks up a key that GetObjectData added. A key absent from info makes
            // the call throw SerializationException, so the two member lists must stay in step.
            chartAreaForegroundColor = (DgtColor)info.GetInt32("chartAreaForegroundColor");
            chartAreaBackgroundColor = (DgtColor)info.GetInt32("chartAreaBackgroundColor");
            chartAreaBrushType = (DgtBrushType)info.GetInt32("chartAreaBrushType");
            chartType = (DgtChartType)info.GetInt32("chartType");
            startingViewPosition = (StartingViewPosition)info.GetInt32("startingViewPosition");
            valueStacking = (ValueStackingForm)info.GetInt32("valueStacking");
            flipAxis = info.GetBoolean("flipAxis");
            mouseSelectsCurrentRow = info.GetBoolean("mouseSelectsCurrentRow");
            mouseRangeSelectingActive = info.GetBoolean("mouseRangeSelectingActive");
            areaDropLinesActive = info.GetBoolean("areaDropLinesActive");
            rowsDisplayedCount = info.GetInt32("rowsDisplayedCount");
            rowsPerMinorTick = info.GetInt32("rowsPerMinorTick");
            rowsPerMajorTick = info.GetInt32("rowsPerMajorTick");
            rowMinorTickMarkSize = info.GetInt32("rowMinorTickMarkSize");
            drawingAreaTopLeftX = info.GetInt32("drawingAreaTopLeftX");
            drawingAreaTopLeftY = info.GetInt32("drawingAreaTopLeftY");
            drawingAreaBottomRightX = info.GetInt32("drawingAreaBottomRightX");
            drawingAreaBottomRightY = info.GetInt32("drawingAreaBottomRightY");
            borderType = (ChartBorderType)info.GetInt32("borderType");
            drawingAreaForegroundColor = (DgtColor)info.GetInt32("drawingAreaForegroundColor");
            drawingAreaBackgroundColor = (DgtColor)info.GetInt32("drawingAreaBackgroundColor");
            drawingAreaBrushType = (DgtBrushType)info.GetInt32("drawingAreaBrushType");
            drawingAreaBevelThickness = info.GetInt32("drawingAreaBevelThickness");
            useExternalScrollBar = info.GetBoolean("useExternalScrollBar");
            horizontalScrollBarHeight = info.GetInt32("horizontalScrollBarHeight");
            verticalScrollBarWidth = info.GetInt32("verticalScrollBarWidth");
            trackScrollBars = info.GetBoolean("trackScrollBars");
            axisColor = (DgtColor)info.GetInt32("axisColor");
            axisLineWidth = info.GetInt32("axisLineWidth");
            axisDisplay = (ChartAxisDisplay)info.GetInt32("axisDisplay");
            columnAxisMajorTickMarkCount = info.GetInt32("columnAxisMajorTickMarkCount");
            columnAxisMinorTickMarkCount = info.GetInt32("columnAxisMinorTickMarkCount");
            columnMinorTickMarkSize = info.GetInt32("columnMinorTickMarkSize");
            initialViewLowScale = info.GetInt32("initialViewLowScale");
            initialViewHighScale = info.GetInt32("initialViewHighScale");
            gridDisplay = (ChartGridDisplay)info.GetInt32("gridDisplay");
            gridLineColor = (DgtColor)info.GetInt32("gridLineColor");
            gridLineType = (DgtLineType)info.GetInt32("gridLineType");
            gridLinePosition = (ChartGridLinePosition)info.GetInt32("gridLinePosition");
            rangeDisplayType = (ChartRangeDisplayType)info.GetInt32("rangeDisplayType");
            rangeDisplayBevelThickness = info.GetInt32("rangeDisplayBevelThickness");
            degreeOfInclination = info.GetInt32("degreeOfInclination");
            degreeOfRotation = info.GetInt32("degreeOfRotation");
            zAxisProportion = info.GetInt32("zAxisProportion");
            traceLineWidth = info.GetInt32("traceLineWidth");
            markerSize = info.GetInt32("markerSize");
            filterHistory = info.GetBoolean("filterHistory");
            useCurrentColorForYAxisLabels = info.GetBoolean("useCurrentColorForYAxisLabels");
            drawingInitiallyDisabled = info.GetBoolean("drawingInitiallyDisabled");
            // GetString can return null when null was stored. That happens if the source chart's
            // entity was never set, and the ChartEntity getter then reports an empty string.
            chartEntity = info.GetString("chartEntity");
            // Each script is rebuilt from its stored source text through the explicit
            // string-to-Metascript conversion, as in the copy constructor.
            rowAxisLabelScript = (Metascript)info.GetString("rowAxisLabelScript");
            range1PositionScript = (Metascript)info.GetString("range1PositionScript");
            range2PositionScript = (Metascript)info.GetString("range2PositionScript");
            rangeColorScript = (Metascript)info.GetString("rangeColorScript");
            doubleClickScript = (Metascript)info.GetString("doubleClickScript");
            leftSideVariable = info.GetString("leftSideVariable");
            rightSideVariable = info.GetString("rightSideVariable");
            spare = info.GetString("spare");
            // The list read here replaces the list created by the field initializer.
            pens = (TypedBindingList)info.GetValue("pens", typeof(TypedBindingList));
            // Hooked after the deserialized list replaces the initializer's list. Pens already in
            // that list raised no ItemAdded here, so they receive a model only when RallaVikModel
            // is set.
            Initialize();
        }
        /// <summary>
        /// Charts turn this behaviour on by default.
        /// </summary>
        protected override bool DefaultEzEngable {
            // A fixed true for every chart instance. No field backs it.
            get { 
                return true; 
            }
        }
        [DgtProperty]
        [Description("The type of dynamic graphic object."), Category("Misc")]
        public override String DgtType {
            get {
                // Returns the constant rather than a field, so the value cannot be set and is the
                // same on every chart.
                return DgtTypeName;
            }
        }
        [Description("The foreground color of the brush used to paint the background of the entire chart area.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor ChartAreaForegroundColor {
            get {
                return chartAreaForegroundColor;
            }
            // Enum and color properties assign the field and flag the model directly, while int,
            // bool and string properties go through the SetInt, SetBool and SetString helpers.
            set {
                // No comparison is made first, so assigning the current value again still flags
                // the model as modified.
                chartAreaForegroundColor = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The background color of the brush used to paint the background of the entire chart area.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor ChartAreaBackgroundColor {
            get {
                return chartAreaBackgroundColor;
            }
            set {
                chartAreaBackgroundColor = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The pattern number of the brush used to paint the background of the entire chart area.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtBrushType ChartAreaBrushType {
            get {
                return chartAreaBrushType;
            }
            set {
                chartAreaBrushType = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The type of chart being displayed."), Category("Appearance")]
        [DgtProperty]
        public DgtChartType ChartType {
            get {
                return chartType;
            }
            set {
                chartType = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The part of the database entity the chart initially displays information for."), Category("Behavior")]
        [DgtProperty]
        public StartingViewPosition StartPosition {
            get {
                return startingViewPosition;
            }
            set {
                startingViewPosition = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("How values are stacked in an area chart."), Category("Appearance")]
        [DgtProperty]
        public ValueStackingForm ValueStacking {
            get {
                return valueStacking;
            }
            set {
                valueStacking = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("Mouse based current record selection flag. The operator can affect the position of the current record of a database view by selecting a particular graphic position on the chart display if this flag is active.")]
        [DgtProperty]
        [Category("Behavior")]
        public bool MouseSelectsCurrentRow {
            get {
                return mouseSelectsCurrentRow;
            }
            set {
                // The first argument is the property's own name as a string. If the property is
                // renamed, this string has to change with it, and the same holds for every SetInt,
                // SetBool, SetString and SetScript call.
                SetBool("MouseSelectsCurrentRow", ref mouseSelectsCurrentRow, value);
            }
        }
        [Description("Rubber banding region selection flag. The operator can zoom up to a particular part of a graphic chart if this flag is active.")]
        [DgtProperty]
        [Category("Behavior")]
        public bool MouseRangeSelectingActive {
            get {
                return mouseRangeSelectingActive;
            }
            set {
                SetBool("MouseRangeSelectingActive", ref mouseRangeSelectingActive, value);
            }
        }
        [Description("Drop lines on area charts flag. Drop lines are lines that drop down from the vertices of an area chart. The use of drop lines is available because individual rows of information are difficult to visualize on standard area charts.")]
        [DgtProperty]
        [Category("Appearance")]
        public bool AreaDropLinesActive {
            get {
                return areaDropLinesActive;
            }
            set {
                SetBool("AreaDropLinesActive", ref areaDropLinesActive, value);
            }
        }
        [Description("The number of rows of information to display on the chart at one time i.e. the number of samples to display at one time. Note that this is only a hint to the system. The system will then take the closest number possible to this number based on the number of pixels available in the chart drawing area.")]
        [DgtProperty]
        [Category("Appearance")]
        public int RowsDisplayedCount {
            get {
                return rowsDisplayedCount;
            }
            set {
                // The value is stored as given. Nothing in this class rounds it to the available
                // pixels or rejects 0 or negative counts.
                SetInt("RowsDisplayedCount", ref rowsDisplayedCount, value);
            }
        }
        [Description("The number of rows per minor tick mark on the row axis (typically the X-axis) e.g. a value of 5 would mean that every fifth row displayed on the screen will have a minor tick mark indicating its position.")]
        [DgtProperty]
        [Category("Appearance")]
        public int RowsPerMinorTick {
            get {
                return rowsPerMinorTick;
            }
            set {
                // Nothing here checks that the major count is a multiple of the minor count. A
                // minor value of 4 with a major value of 10 is stored unchanged, so the tick marks
                // would not line up.
                SetInt("RowsPerMinorTick", ref rowsPerMinorTick, value);
            }
        }
        [Description("The number of rows per major tick mark on the row axis (typically the X-axis) e.g.a value of 10 would mean that every 10th row displayed on the screen will have a major tick mark indicating its position. A row label is positioned next to each major tick mark. It is suggested that the number of rows per major tick mark be a multiple of the number of rows per minor tick mark so that the major and minor tick marks align.")]
        [DgtProperty]
        [Category("Appearance")]
        public int RowsPerMajorTick {
            get {
                return rowsPerMajorTick;
            }
            set {
                SetInt("RowsPerMajorTick", ref rowsPerMajorTick, value);
            }
        }
        [Description("The size of the minor tick marks on the row axis (typically the X-axis) in VDC units. Note that the major tick marks are always twice this specified size.")]
        [DgtProperty]
        [Category("Appearance")]
        public int RowMinorTickMarkSize {
            get {
                return rowMinorTickMarkSize;
            }
            set {
                // Stored in the same units as the other VDC sizes. Its start value of 300 comes
                // from DefaultMinorTickMarkSize.
                SetInt("RowMinorTickMarkSize", ref rowMinorTickMarkSize, value);
            }
        }
        [Description("X coordinate of top left corner of the chart drawing area. The chart drawing area is the region on the screen that the actual graphical charting is performed i.e. excluding the axes, scroll bars, axis labels etc.")]
        [DgtProperty]
        [Category("Bounds")]
        public int DrawingAreaTopLeftX {
            get {
                return drawingAreaTopLeftX;
            }
            set {
                // Each corner coordinate is set independently, so an intermediate state during
                // editing or Load can briefly have the corners in any order.
                SetInt("DrawingAreaTopLeftX", ref drawingAreaTopLeftX, value);
            }
        }
        [Description("Y coordinate of top left corner of the chart drawing area.")]
        [DgtProperty]
        [Category("Bounds")]
        public int DrawingAreaTopLeftY {
            get {
                return drawingAreaTopLeftY;
            }
            set {
                SetInt("DrawingAreaTopLeftY", ref drawingAreaTopLeftY, value);
            }
        }
        [Description("X coordinate of bottom right corner of the chart drawing area.")]
        [DgtProperty]
        [Category("Bounds")]
        public int DrawingAreaBottomRightX {
            get {
                return drawingAreaBottomRightX;
            }
            set {
                SetInt("DrawingAreaBottomRightX", ref drawingAreaBottomRightX, value);
            }
        }
        [Description("Y coordinate of bottom right corner of the chart drawing area.")]
        [DgtProperty]
        [Category("Bounds")]
        public int DrawingAreaBottomRightY {
            get {
                return drawingAreaBottomRightY;
            }
            set {
                SetInt("DrawingAreaBottomRightY", ref drawingAreaBottomRightY, value);
            }
        }
        [Description("Chart drawing area border type index.")]
        [DgtProperty]
        [Category("Appearance")]
        public ChartBorderType BorderType {
            get {
                return borderType;
            }
            set {
                borderType = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The foreground color of the brush used to paint the background of the chart drawing area.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor DrawingAreaForegroundColor {
            get {
                return drawingAreaForegroundColor;
            }
            set {
                drawingAreaForegroundColor = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The background color of the brush used to paint the background of the chart drawing area.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor DrawingAreaBackgroundColor {
            get {
                return drawingAreaBackgroundColor;
            }
            set {
                drawingAreaBackgroundColor = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The pattern number of the brush used to paint the background of the chart drawing area.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtBrushType DrawingAreaBrushType {
            get {
                return drawingAreaBrushType;
            }
            set {
                drawingAreaBrushType = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The chart drawing area shaded panel border's bevel thickness in VDC units. This is only of relevance when a shaded panel border is specified.")]
        [DgtProperty]
        [Category("Appearance")]
        public int DrawingAreaBevelThickness {
            get {
                return drawingAreaBevelThickness;
            }
            set {
                // The bevel thickness is stored whatever the border type is, so switching
                // BorderType later keeps the earlier thickness.
                SetInt("DrawingAreaBevelThickness", ref drawingAreaBevelThickness, value);
            }
        }
        [Description("The Use External Scroll Bar flag. If this flag is set then the Chart object will attempt to locate another Chart object on the drawing that is associated with the same entity and has its external scroll bar flag set to False (i.e. 0). If another Chart object that matches the requirements is located then this Chart object will follow the position of the other Chart object's row scroll bar for row positioning.")]
        [DgtProperty]
        [Category("Behavior")]
        public bool UseExternalScrollBar {
            get {
                return useExternalScrollBar;
            }
            set {
                // Only the flag is stored here. The search for another chart on the same entity is
                // not part of this class.
                SetBool("UseExternalScrollBar", ref useExternalScrollBar, value);
            }
        }
        [Description("Horizontal scroll bar height in VDC units.")]
        [DgtProperty]
        [Category("Appearance")]
        public int HorizontalScrollBarHeight {
            get {
                return horizontalScrollBarHeight;
            }
            set {
                SetInt("HorizontalScrollBarHeight", ref horizontalScrollBarHeight, value);
            }
        }
        [Description("Vertical scroll bar width in VDC units.")]
        [DgtProperty]
        [Category("Appearance")]
        public int VerticalScrollBarWidth {
            get {
                return verticalScrollBarWidth;
            }
            set {
                SetInt("VerticalScrollBarWidth", ref verticalScrollBarWidth, value);
            }
        }
        [Description("Scroll bar tracking flag. If scroll bar tracking is activated then the chart object will redraw the charting area as the scroll bar is being dragged as opposed to when the mouse button is released. Scroll bar tracking should only be activated when the computer being used is a very fast workstation (where very fast' is relative to the speed of computers as of first quarter 1994).")]
        [DgtProperty]
        [Category("Behavior")]
        public bool TrackScrollBars {
            get {
                return trackScrollBars;
            }
            set {
                SetBool("TrackScrollBars", ref trackScrollBars, value);
            }
        }
        [Description("The width of the X and Y axis lines in VDC units.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor AxisColor {
            get {
                return axisColor;
            }
            set {
                // Like the other color setters, this takes any DgtColor value and flags the model
                // without validating it.
                axisColor = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("Vertical scroll bar width in VDC units.")]
        [DgtProperty]
        [Category("Appearance")]
        public int AxisLineWidth {
            get {
                return axisLineWidth;
            }
            set {
                SetInt("AxisLineWidth", ref axisLineWidth, value);
            }
        }
        [Description("Bitmapped axis line display flags. There are four bits in this integer flag that are used decide whether to display a particular axis line. When a bit is set, an axis line is drawn. When a bit is not set then no axis line is drawn.")]
        [DgtProperty]
        [Category("Appearance")]
        [Editor(typeof(FlaggedEnumTypeEditor), typeof(UITypeEditor))]
        public ChartAxisDisplay AxisDisplay {
            get {
                return axisDisplay;
            }
            set {
                // Any combination is accepted, including bits outside the four named members. A
                // loaded integer of 16, for example, passes the cast in Load unchanged.
                axisDisplay = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The number of major tick mark separations to display across the value range on the column axis (typically the Y axis). The number of major tick marks displayed is one more than this value. Scale labels are also displayed at the major tick mark positions.")]
        [DgtProperty]
        [Category("Appearance")]
        public int ColumnAxisMajorTickMarkCount {
            get {
                return columnAxisMajorTickMarkCount;
            }
            set {
                // Stored as given. Zero or negative separation counts are not rejected here.
                SetInt("ColumnAxisMajorTickMarkCount", ref columnAxisMajorTickMarkCount, value);
            }
        }
        [Description("The number of minor tick mark separations to display across the value range on the column axis (typically the Y axis). The number of minor tick marks displayed is one more than this value. It is suggested that the number of separations be a multiple of the number of major tick mark separations so that the major and minor tick marks are aligned.")]
        [DgtProperty]
        [Category("Appearance")]
        public int ColumnAxisMinorTickMarkCount {
            get {
                return columnAxisMinorTickMarkCount;
            }
            set {
                SetInt("ColumnAxisMinorTickMarkCount", ref columnAxisMinorTickMarkCount, value);
            }
        }
        [Description("The size of the minor tick marks on the column axis (typically the Y-axis) in VDC units. Note that the major tick marks are always twice this specified size.")]
        [DgtProperty]
        [Category("Appearance")]
        public int ColumnMinorTickMarkSize {
            get {
                return columnMinorTickMarkSize;
            }
            set {
                SetInt("ColumnMinorTickMarkSize", ref columnMinorTickMarkSize, value);
            }
        }
        [Description("The initial high display scale viewing proportion. An operator can zoom in on values by changing the display scale on line. The display scale is the proportion of a value's range currently being viewed. In addition to this online facility, the starting display scale can be specified via the high and low display scale viewing proportion metafile entries. These entries should be set to between 0 and 100 inclusive. To view the full range of all values by default, set the high display scale proportion to 100 and the low display scale proportion to 0.")]
        [DgtProperty]
        [Category("Behavior")]
        public int InitialViewHighScale {
            get {
                return initialViewHighScale;
            }
            set {
                // The setter does not clamp to 0 to 100 or keep the low scale below the high
                // scale. Load passes stored values straight through.
                SetInt("InitialViewHighScale", ref initialViewHighScale, value);
            }
        }
        [Description("The initial low display scale viewing proportion (see InitalViewLowScale)."), Category("Behavior")]
        [DgtProperty]
        public int InitialViewLowScale {
            get {
                return initialViewLowScale;
            }
            set {
                SetInt("InitialViewLowScale", ref initialViewLowScale, value);
            }
        }
        [Description("Bitmapped grid display flags. There are three bits in this integer flag that are used decide whether to display grid lines for a particular axis. When a bit is set, the grid lines for that axis are drawn. When a bit is not set then no grid lines are drawn for that axis.")]
        [DgtProperty]
        [Category("Appearance")]
        [Editor(typeof(FlaggedEnumTypeEditor), typeof(UITypeEditor))]
        public ChartGridDisplay GridDisplay {
            get {
                return gridDisplay;
            }
            set {
                // Both bits set (value 3) draws grid lines for both axes. The value goes into the
                // integer block as a plain integer.
                gridDisplay = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The color that grid lines are drawn in.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor GridLineColor {
            get {
                return gridLineColor;
            }
            set {
                gridLineColor = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("The line type that grid lines are drawn in.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtLineType GridLineType {
            get {
                return gridLineType;
            }
            set {
                gridLineType = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("Grid line position display flag.")]
        [DgtProperty]
        [Category("Appearance")]
        public ChartGridLinePosition GridLinePosition {
            get {
                return gridLinePosition;
            }
            set {
                gridLinePosition = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("Range Display Type. The range display for the chart object is an optional feature which allows for a value range (typically a vertical range) to be highlighted in some fashion. This metafile entry defines how the range is to be highlighted. An example of the use of a range display is in SPC/SQC charts where the region between the upper and lower control limits can be highlighted. Note that the chart object is restricted to highlight one range.")]
        [DgtProperty]
        [Category("Appearance")]
        public ChartRangeDisplayType RangeDisplayType {
            get {
                return rangeDisplayType;
            }
            set {
                rangeDisplayType = value;
                Dgt.SetModification(RallaVikModel);
            }
        }
        [Description("Range display bevel thickness in VDC units. This is only applicable when the range display type is a form of shaded panel.")]
        [DgtProperty]
        [Category("Appearance")]
        public int RangeDisplayBevelThickness {
            get {
                return rangeDisplayBevelThickness;
            }
            set {
                SetInt("RangeDisplayBevelThickness", ref rangeDisplayBevelThickness, value);
            }
        }
        [Description("Trace line width. This is the width in VDC units of the lines used in drawing line graph profiles.")]
        [DgtProperty]
        [Category("Appearance")]
        public int TraceLineWidth {
            get {
                return traceLineWidth;
            }
            set {
                SetInt("TraceLineWidth", ref traceLineWidth, value);
            }
        }
        [Description("Marker Size. The size of markers used to identify chart value positions in VDC units.")]
        [DgtProperty]
        [Category("Appearance")]
        public int MarkerSize {
            get {
                return markerSize;
            }
            set {
                SetInt("MarkerSize", ref markerSize, value);
            }
        }
        [Description("The entity data to be charted. Rows are displayed on the X axis and column values are displayed on the Y axis.")]
        [DgtProperty]
        [Category("Data")]
        public String ChartEntity {
            // A null entity reads as an empty string, so DrawingLabel and Save never see null.
            get {
                return chartEntity ?? string.Empty;
            }
            set {
                // A null value may be passed in, and the getter above still reports an empty
                // string.
                SetString("ChartEntity", ref chartEntity, value);
            }
        }
        [Description("The program that determines labels that are to be displayed along the row axis (typically the X-axis)."), DefaultValue("RETURN \"\";")]
        [DgtProperty]
        public Metascript RowAxisLabelScript {
            get {
                // Returns the live Metascript. Load writes SourceCode on this same object, so a
                // caller holding the reference sees the loaded text.
                return rowAxisLabelScript;
            }
            set {
                // The script setters go through SetScript with the property name, unlike the enum
                // setters, which assign the field directly.
                SetScript("RowAxisLabelScript", ref rowAxisLabelScript, value);
            }
        }
        [Description("Range position 1 program. Defines one of the values used to define an operating range. An operating range display allows an operator to easily see what is the required operating range on a chart of values. The operating range is highlighted by a rectangular region on the screen whose two Y positions are defined by meta script programs. Note that the values returned by the range position programs are always scaled relative to the scales of the first data column defined in the chart metafile entry."), DefaultValue("RETURN \"\";")]
        [DgtProperty]
        public Metascript Range1PositionScript {
            get {
                return range1PositionScript;
            }
            set {
                SetScript("Range1PositionScript", ref range1PositionScript, value);
            }
        }
        [Description("Range position 2 program."), DefaultValue("RETURN \"\";")]
        [DgtProperty]
        public Metascript Range2PositionScript {
            get {
                return range2PositionScript;
            }
            set {
                SetScript("Range2PositionScript", ref range2PositionScript, value);
            }
        }
        [Description("Range color program. This program determines what color the range indication should be displayed in."), DefaultValue("RETURN Black;")]
        [DgtProperty]
        public Metascript RangeColorScript {
            get {
                return rangeColorScript;
            }
            set {
                SetScript("RangeColorScript", ref rangeColorScript, value);
            }
        }
        [DefaultValue("RETURN;")]
        [DgtProperty]
        public Metascript DoubleClickScript {
            get {
                return doubleClickScript;
            }
            set {
                SetScript("DoubleClickScript", ref doubleClickScript, value);
            }
        }
        /// <summary>
        /// Stored internally as a plain string; the getter wraps it in a Metascript and the setter
        /// stores its string form.
        /// </summary>
        [DgtProperty]
        public Metascript LeftSideVariable {
            get {
                // Each read builds a new Metascript from the stored string, so changing the
                // returned object does not alter leftSideVariable. Only the setter does.
                return (Metascript)leftSideVariable;
            }
            set {
                // The explicit conversion takes the Metascript back to its string form before
                // storing it.
                SetString("LeftSideVariable", ref leftSideVariable, (string)value);
            }
        }
        /// <summary>
        /// Same string storage as LeftSideVariable.
        /// </summary>
        [DgtProperty]
        public Metascript RightSideVariable {
            get {
                return (Metascript)rightSideVariable;
            }
            set {
                SetString("RightSideVariable", ref rightSideVariable, (string)value);
            }
        }
        [Description("A list of chart pens to display in this chart.")]
        [DgtProperty]
        [Category("Behavior")]
        [Editor(typeof(DgtChartPenCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public TypedBindingList Pens {
            get {
                // The property has no setter. Callers edit the list itself, and each addition
                // fires HandlesPenListChange.
                return pens;
            }
        }

        protected override String DrawingLabel {
            get {
                // For example, an entity named "Tank1" gives the label "Chart: Tank1".
                return "Chart: " + ChartEntity;
            }
        }

        /// <summary>
        /// Reads a chart record in the exact order Save writes it: the integer block, then the font
        /// name, the entity, the five scripts, the two side variables, the spare string and finally
        /// one record per pen. Any change to Save's order must be mirrored here.
        /// </summary>
        public override void Load(DgtReader reader) {
            // The base Load(ints) call uses the leading integers, so the chart's own values start
            // at index 10. Index 10 matches the first chart value Save passes to Write.
            int[] ints = reader.ReadIntegers(57, 60);
            // Hands the whole array to the int[] overload, so the leading values are applied
            // before the chart values taken from index 10 on.
            Load(ints);

            // These assignments go through the properties, so each one flags the model as modified
            // while the record is read.
            ChartAreaForegroundColor = (DgtColor)ints[10];
            ChartAreaBackgroundColor = (DgtColor)ints[11];
            ChartAreaBrushType = (DgtBrushType)ints[12];
            ChartType = (DgtChartType)ints[13];
            // The pen count is not a property. It only says how many pen records follow the
            // strings at the end of the record, so it must be read before the pen loop.
            int penCount = ints[14];
            StartPosition = (StartingViewPosition)ints[15];
            ValueStacking = (ValueStackingForm)ints[16];
            // flipAxis and the last few fields have no public property, so the fields are set
            // directly. Unlike the property setters, these assignments do not mark the model as
            // modified.
            flipAxis = Convert.ToBoolean(ints[17]);
            // Booleans are stored as integers; Convert.ToBoolean treats any non-zero value as
            // true.
            MouseSelectsCurrentRow = Convert.ToBoolean(ints[18]);
            MouseRangeSelectingActive = Convert.ToBoolean(ints[19]);
            AreaDropLinesActive = Convert.ToBoolean(ints[20]);
            // Plain integers are taken as stored. An out-of-range enum integer also passes through
            // the casts above, because C# enum casts do not check the value.
            RowsDisplayedCount = ints[21];
            RowsPerMinorTick = ints[22];
            RowsPerMajorTick = ints[23];
            RowMinorTickMarkSize = ints[24];
            DrawingAreaTopLeftX = ints[25];
            DrawingAreaTopLeftY = ints[26];
            DrawingAreaBottomRightX = ints[27];
            DrawingAreaBottomRightY = ints[28];
            BorderType = (ChartBorderType)ints[29];
            DrawingAreaForegroundColor = (DgtColor)ints[30];
            DrawingAreaBackgroundColor = (DgtColor)ints[31];
            DrawingAreaBrushType = (DgtBrushType)ints[32];
            DrawingAreaBevelThickness = ints[33];
            UseExternalScrollBar = Convert.ToBoolean(ints[34]);
            HorizontalScrollBarHeight = ints[35];
            VerticalScrollBarWidth = ints[36];
            TrackScrollBars = Convert.ToBoolean(ints[37]);
            AxisColor = (DgtColor)ints[38];
            AxisLineWidth = ints[39];
            AxisDisplay = (ChartAxisDisplay)ints[40];
            ColumnAxisMajorTickMarkCount = ints[41];
            ColumnAxisMinorTickMarkCount = ints[42];
            ColumnMinorTickMarkSize = ints[43];
            // High is read at 44 and Low at 45, matching Save, which writes InitialViewHighScale
            // before InitialViewLowScale. Swapping either side would exchange the two scales for
            // saved files.
            InitialViewHighScale = ints[44];
            InitialViewLowScale = ints[45];
            GridDisplay = (ChartGridDisplay)ints[46];
            GridLineColor = (DgtColor)ints[47];
            GridLineType = (DgtLineType)ints[48];
            GridLinePosition = (ChartGridLinePosition)ints[49];
            RangeDisplayType = (ChartRangeDisplayType)ints[50];
            RangeDisplayBevelThickness = ints[51];
            // The two rotation-style values and zAxisProportion have no property, so they are
            // assigned directly, like flipAxis.
            degreeOfInclination = ints[52];
            degreeOfRotation = ints[53];
            zAxisProportion = ints[54];
            TraceLineWidth = ints[55];
            MarkerSize = ints[56];
            filterHistory = Convert.ToBoolean(ints[57]);
            useCurrentColorForYAxisLabels = Convert.ToBoolean(ints[58]);
            drawingInitiallyDisabled = Convert.ToBoolean(ints[59]);
            // The font is stored by name only; Save writes Font.FontName in this position.
            Font = (DgtFont)reader.ReadString();
            // Goes through the setter, so an empty string written by Save for a null entity comes
            // back as an empty string, not null.
            ChartEntity = reader.ReadString();
            // Script text is put into the existing Metascript objects rather than replacing them.
            RowAxisLabelScript.SourceCode = reader.ReadString();
            Range1PositionScript.SourceCode = reader.ReadString();
            Range2PositionScript.SourceCode = reader.ReadString();
            RangeColorScript.SourceCode = reader.ReadString();
            DoubleClickScript.SourceCode = reader.ReadString();
            // The side variables are wrapped in a Metascript here and unwrapped to a string again
            // by the setter.
            LeftSideVariable = (Metascript)reader.ReadString();
            RightSideVariable = (Metascript)reader.ReadString();
            // spare has no property, so the field takes the read string directly. This read is
            // still required to keep the reader positioned before the pen records.
            spare = reader.ReadString();
            // Loaded pens are added through the list, so HandlesPenListChange gives each one the
            // current model.
            for (int i = 0; i < penCount; ++i) {
                // Each pen reads its own record from the reader's current position, so the pen
                // records must follow one another directly. If penCount is 0, none are read.
                DgtChartPen pen = new DgtChartPen();
                pen.Read(reader);
                // Pens already in the list stay. Loaded pens are added after them, and each Add
                // raises ItemAdded.
                Pens.Add(pen);
            }
        }

        /// <summary>
        /// Hooks the pen list so that adding a pen flags a modification and passes the model on.
        /// </summary>
        private void Initialize() {
            // Every constructor calls this exactly once, after its final pens assignment, so the
            // list in use has a single subscription.
            this.pens.ListChanged += new ListChangedEventHandler(HandlesPenListChange);
        }

        /// <summary>
        /// Cloning goes through the copy constructor, so pens and scripts are copied rather than
        /// shared.
        /// </summary>
        public override object Clone() {
            // The result is a separate chart whose pen list and scripts are new objects built from
            // this one.
            return new DgtChart(this);
        }

        /// <summary>
        /// The keys written here must match the keys the serialization constructor reads, one for
        /// one; a renamed or missing key makes deserialization fail.
        /// </summary>
        protected override void GetObjectData(
            SerializationInfo info, StreamingContext context) {
            // The base keys are added first and under the base's own names, which base(info,
            // context) reads back in the serialization constructor.
            base.GetObjectData(info, context);
            // The color and brush fields are added as int, matching the GetInt32 reads that cast
            // them back.
            info.AddValue("chartAreaForegroundColor", (int)chartAreaForegroundColor);
            info.AddValue("chartAreaBackgroundColor", (int)chartAreaBackgroundColor);
            info.AddValue("chartAreaBrushType", (int)chartAreaBrushType);
            info.AddValue("chartType", chartType);
            info.AddValue("startingViewPosition", startingViewPosition);
            info.AddValue("valueStacking", valueStacking);
            info.AddValue("flipAxis", flipAxis);
            info.AddValue("mouseSelectsCurrentRow", mouseSelectsCurrentRow);
            info.AddValue("mouseRangeSelectingActive", mouseRangeSelectingActive);
            info.AddValue("areaDropLinesActive", areaDropLinesActive);
            info.AddValue("rowsDisplayedCount", rowsDisplayedCount);
            info.AddValue("rowsPerMinorTick", rowsPerMinorTick);
            info.AddValue("rowsPerMajorTick", rowsPerMajorTick);
            info.AddValue("rowMinorTickMarkSize", rowMinorTickMarkSize);
            info.AddValue("drawingAreaTopLeftX", drawingAreaTopLeftX);
            info.AddValue("drawingAreaTopLeftY", drawingAreaTopLeftY);
            info.AddValue("drawingAreaBottomRightX", drawingAreaBottomRightX);
            info.AddValue("drawingAreaBottomRightY", drawingAreaBottomRightY);
            info.AddValue("borderType", borderType);
            info.AddValue("drawingAreaForegroundColor", (int)drawingAreaForegroundColor);
            info.AddValue("drawingAreaBackgroundColor", (int)drawingAreaBackgroundColor);
            info.AddValue("drawingAreaBrushType", (int)drawingAreaBrushType);
            info.AddValue("drawingAreaBevelThickness", drawingAreaBevelThickness);
            info.AddValue("useExternalScrollBar", useExternalScrollBar);
            info.AddValue("horizontalScrollBarHeight", horizontalScrollBarHeight);
            info.AddValue("verticalScrollBarWidth", verticalScrollBarWidth);
            info.AddValue("trackScrollBars", trackScrollBars);
            info.AddValue("axisColor", (int)axisColor);
            info.AddValue("axisLineWidth", axisLineWidth);
            info.AddValue("axisDisplay", axisDisplay);
            info.AddValue("columnAxisMajorTickMarkCount", columnAxisMajorTickMarkCount);
            info.AddValue("columnAxisMinorTickMarkCount", columnAxisMinorTickMarkCount);
            info.AddValue("columnMinorTickMarkSize", columnMinorTickMarkSize);
            info.AddValue("initialViewLowScale", initialViewLowScale);
            info.AddValue("initialViewHighScale", initialViewHighScale);
            info.AddValue("gridDisplay", gridDisplay);
            info.AddValue("gridLineColor", (int)gridLineColor);
            info.AddValue("gridLineType", (int)gridLineType);
            info.AddValue("gridLinePosition", gridLinePosition);
            info.AddValue("rangeDisplayType", rangeDisplayType);
            info.AddValue("rangeDisplayBevelThickness", rangeDisplayBevelThickness);
            info.AddValue("degreeOfInclination", degreeOfInclination);
            info.AddValue("degreeOfRotation", degreeOfRotation);
            info.AddValue("zAxisProportion", zAxisProportion);
            info.AddValue("traceLineWidth", traceLineWidth);
            info.AddValue("markerSize", markerSize);
            info.AddValue("filterHistory", filterHistory);
            info.AddValue("useCurrentColorForYAxisLabels", useCurrentColorForYAxisLabels);
            info.AddValue("drawingInitiallyDisabled", drawingInitiallyDisabled);
            // The raw field is written, so a null entity is stored as null here, whereas Save
            // writes the empty string from the getter.
            info.AddValue("chartEntity", chartEntity);
            // Scripts are stored as source text and rebuilt from the text when read back.
            info.AddValue("rowAxisLabelScript", rowAxisLabelScript.SourceCode);
            info.AddValue("range1PositionScript", range1PositionScript.SourceCode);
            info.AddValue("range2PositionScript", range2PositionScript.SourceCode);
            info.AddValue("rangeColorScript", rangeColorScript.SourceCode);
            info.AddValue("doubleClickScript", doubleClickScript.SourceCode);
            // The side variables go in as their backing strings, not as Metascript objects.
            info.AddValue("leftSideVariable", leftSideVariable);
            info.AddValue("rightSideVariable", rightSideVariable);
            info.AddValue("spare", spare);
            // The pen list is serialized as a whole object graph, not as a count plus records as
            // in Save.
            info.AddValue("pens", pens);
        }
        /// <summary>
        /// Only additions are handled. A new pen marks the model as modified and takes the chart's
        /// current model. Removals and other list changes do nothing here.
        /// </summary>
        private void HandlesPenListChange(object sender, 
            ListChangedEventArgs e) { 
            // Other change types, such as ItemDeleted, ItemChanged and Reset, fall through with no
            // effect.
            if (e.ListChangedType == ListChangedType.ItemAdded) {
                // The model is flagged before the pen receives it. Both steps use the chart's
                // current RallaVikModel.
                Dgt.SetModification(this.RallaVikModel);
                // e.NewIndex is the position of the added item, so it indexes the pen just
                // inserted.
                DgtChartPen cpen = (DgtChartPen)this.Pens[e.NewIndex];
                // This assignment is what keeps a newly added pen on the same model as the chart.
                // A null model is passed on as null.
                cpen.Model = RallaVikModel;         
            }
        }

        /// <summary>
        /// Setting the model also passes it on to every existing pen, so pens and chart always
        /// share one model. Pens added later get it in HandlesPenListChange.
        /// </summary>
        public override DgtModel RallaVikModel {
            get {
                // The getter adds nothing to the base. Only setting the model is extended.
                return base.RallaVikModel;
            }
            set {
                // The base is set first, so each pen receives exactly the value the getter returns
                // afterwards.
                base.RallaVikModel = value;
                // An empty pen list leaves the loop with nothing to do, and later additions are
                // covered by the ListChanged handler.
                foreach (DgtChartPen pen in this.Pens) {
                    pen.Model = value;
                }        
            }
        }


        /// <summary>
        /// Writes the record Load reads back, in the same order. Pens.Count is written in the fifth
        /// chart slot so Load knows how many pen records follow the strings.
        /// </summary>
        public override void Save(DgtWriter writer) {
            // The header comes first, before any chart value, so Load's reader sees it ahead of
            // the integer block.
            writer.WriteHeader(this);
            // Booleans are written with Convert.ToInt32, giving 1 for true and 0 for false. For
            // example, flipAxis true is stored as 1 in the eighth chart slot, which Load reads as
            // ints[17].
            Write(writer, (int)ChartAreaForegroundColor, (int)ChartAreaBackgroundColor, 
                (int)ChartAreaBrushType, (int)ChartType, Pens.Count, 
                (int)StartPosition, (int)ValueStacking, Convert.ToInt32(flipAxis),
                Convert.ToInt32(MouseSelectsCurrentRow), Convert.ToInt32(MouseRangeSelectingActive), 
                Convert.ToInt32(AreaDropLinesActive), RowsDisplayedCount, RowsPerMinorTick,
                RowsPerMajorTick, RowMinorTickMarkSize, DrawingAreaTopLeftX, DrawingAreaTopLeftY,
                DrawingAreaBottomRightX, DrawingAreaBottomRightY, 
                (int)BorderType, (int)DrawingAreaForegroundColor, (int)DrawingAreaBackgroundColor, 
                (int)DrawingAreaBrushType, DrawingAreaBevelThickness, 
                Convert.ToInt32(UseExternalScrollBar), HorizontalScrollBarHeight, 
                VerticalScrollBarWidth, Convert.ToInt32(TrackScrollBars), (int)AxisColor, AxisLineWidth, 
                (int)AxisDisplay, ColumnAxisMajorTickMarkCount, 
                ColumnAxisMinorTickMarkCount, ColumnMinorTickMarkSize, InitialViewHighScale, 
                InitialViewLowScale, (int) GridDisplay, (int)GridLineColor, (int) GridLineType, 
                (int)GridLinePosition, (int)RangeDisplayType, RangeDisplayBevelThickness, 
                degreeOfInclination, degreeOfRotation, zAxisProportion, TraceLineWidth, 
                MarkerSize, Convert.ToInt32(filterHistory), 
                Convert.ToInt32(useCurrentColorForYAxisLabels), 
                Convert.ToInt32(drawingInitiallyDisabled));
            // Only the font name is saved; Load rebuilds the font from this string.
            writer.Write(Font.FontName);
            // The getter turns a null entity into an empty string, so the writer always receives a
            // string here.
            writer.Write(ChartEntity);
            // The explicit conversion writes the script text, which Load puts back into SourceCode
            // on the existing script object.
            writer.Write((string)RowAxisLabelScript);
            writer.Write((string)Range1PositionScript);
            writer.Write((string)Range2PositionScript);
            writer.Write((string)RangeColorScript);
            writer.Write((string)DoubleClickScript);
            // The side variables are written through their Metascript properties and cast back to
            // their string form.
            writer.Write((string)LeftSideVariable);
            writer.Write((string)RightSideVariable);
            // Written in its fixed place, even though no property exposes it, so the number of
            // strings Load reads stays the same.
            writer.Write(spare);
            // Pens go last, after every string, because Load reads them only once all the strings
            // are consumed.
            foreach (DgtChartPen pen in pens) {
                // Each pen writes its own record. DgtChartPen.Read in Load has to consume exactly
                // what this writes, or every later pen will be read from the wrong position.
                pen.Write(writer);
            }
        }
    }
}
