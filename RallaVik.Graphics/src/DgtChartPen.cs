/*
 * Holds the settings of one chart pen: display attributes, per-sample flags and ten metascripts
 * for value, colors, marker type, scales, origin and bounds. Each public setter stores its value
 * and then reports a change on the associated model through Dgt.SetModification. Write and Read
 * share one record layout: a block of fourteen integers, then ten script strings in a fixed order,
 * so the two methods must change together. The copy constructor, which Clone uses, copies every
 * field. It rebuilds each script from its source text and shares the model reference.
 */
using System;
using System.ComponentModel;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
    /// <summary>
    ///     Core graphical object that represents a group of strokes to be drawn
    ///     on a RallaVik display.
    /// </summary>
    [Serializable]
    [DefaultProperty("OriginScript")]
    public class DgtChartPen : ICloneable
    {
        /// <summary>
        /// The explicit numbers are what Write stores at integer position 7 and what Read casts
        /// back. Read does no range check, so any integer becomes a DgtMoveType-style cast value of
        /// this enum.
        /// </summary>
        public enum PointConnectionMethod
        {
            NoConnection = 0,
            StandardLines = 1,
            StepWiseLines = 2
        }

        //Defines the background color used if the background brush
        //specification requires a color.
        private DgtBrushType backgroundBrush;
        /// <summary>
        /// Stored as an integer at position 1 of the record. The brush above is at position 2 and
        /// the default color at position 3.
        /// </summary>
        private DgtColor backgroundColor;
        private DgtColor defaultColor;
        /// <summary>
        /// futureUse1 and futureUse2 have no property. They are only carried through the copy
        /// constructor and through positions 12 and 13 of the record.
        /// </summary>
        private int futureUse1;

        private int futureUse2;

        /// <summary>
        /// Stored at record position 6. No range check is applied, so any integer, including a
        /// negative one, is kept as given.
        /// </summary>
        private int labelPrecision;
        
        //Reference to the model with which this object is associated.
        [NonSerialized()]
        private DgtModel model;

        //*** DRAWING OBJECT PROPERTIES
        //Defines whether the operator can change the value of strokes by
        //altering the begining and ending Y coordinates of the stroke.
        private bool modifyScales;

        /// <summary>
        /// Stored at record position 4 as an integer.
        /// </summary>
        private DgtLineType penLineType;

        /// <summary>
        /// Stored at record position 7.
        /// </summary>
        private PointConnectionMethod pointConnectionMethod;

        //Indicates whether to run the color script for every point of the stroke
        //or use the stroke color at the left end of the stroke for the entire stroke.
        private bool runColorScriptPerSample;

        /// <summary>
        /// Stored as 1 or 0 at record position 11. The marker-type flag below uses position 10.
        /// </summary>
        private bool runMarkerColorScriptPerSample;
        private bool runMarkerTypePerSample;
        /// <summary>
        /// Has no property. It is written at record position 0 and restored from it.
        /// </summary>
        private int unused;

        /// <summary>
        /// These initializers give a new pen its starting script text through Metascript's
        /// conversion from string. Read later replaces only the SourceCode of these objects.
        /// </summary>
        private Metascript lowerBoundScript = "RETURN 0;";
        private Metascript markerColorScript = "RETURN Black;";
        private Metascript markerTypeScript = "RETURN 0;";
        private Metascript originScript = "RETURN 0;";
        private Metascript penColorScript = "RETURN Black;";

        //Indicates whether to run the value script for each point
        //between the beginning and end of a stroke.
        private bool runValueScriptPerSample = true;

        /// <summary>
        /// The scale scripts start at 100 and 0, matching the DefaultValue attributes on their
        /// properties.
        /// </summary>
        private Metascript scaleHighScript = "RETURN 100;";
        private Metascript scaleLowScript = "RETURN 0;";

        /// <summary>
        /// Has no property. It is written and read last, after the nine public scripts. Being
        /// readonly fixes only the reference; Read still sets its SourceCode.
        /// </summary>
        private readonly Metascript spareScript = "RETURN;";

        private Metascript upperBoundScript = "RETURN 100;";
        private Metascript valueScript = "RETURN 0;";

        /// <summary>
        /// All fields keep their initializer values, and model stays null until Model is assigned.
        /// </summary>
        public DgtChartPen()
        {
        }

        /// <summary>
        /// Requires a non-null pen. Scalar fields are copied one by one, and the model reference is
        /// shared rather than copied.
        /// </summary>
        public DgtChartPen(DgtChartPen pen)
        {
            unused = pen.unused;
            backgroundColor = pen.backgroundColor;
            backgroundBrush = pen.backgroundBrush;
            defaultColor = pen.defaultColor;
            penLineType = pen.penLineType;
            modifyScales = pen.modifyScales;
            labelPrecision = pen.labelPrecision;
            pointConnectionMethod = pen.pointConnectionMethod;
            runValueScriptPerSample = pen.runValueScriptPerSample;
            runColorScriptPerSample = pen.runColorScriptPerSample;
            runMarkerTypePerSample = pen.runMarkerTypePerSample;
            runMarkerColorScriptPerSample = pen.runMarkerColorScriptPerSample;
            futureUse1 = pen.futureUse1;
            futureUse2 = pen.futureUse2;
            // Each script is rebuilt from the source pen's SourceCode through the string
            // conversion instead of assigning the same reference.
            valueScript = (Metascript) pen.valueScript.SourceCode;
            penColorScript = (Metascript) pen.penColorScript.SourceCode;
            markerTypeScript = (Metascript) pen.markerTypeScript.SourceCode;
            markerColorScript = (Metascript) pen.markerColorScript.SourceCode;
            scaleHighScript = (Metascript) pen.scaleHighScript.SourceCode;
            scaleLowScript = (Metascript) pen.scaleLowScript.SourceCode;
            originScript = (Metascript) pen.originScript.SourceCode;
            upperBoundScript = (Metascript) pen.upperBoundScript.SourceCode;
            lowerBoundScript = (Metascript) pen.lowerBoundScript.SourceCode;
            // spareScript is readonly, but it can still be assigned here because this is a
            // constructor.
            spareScript = (Metascript) pen.spareScript.SourceCode;
            // The new pen is associated with the same model as the source pen.
            model = pen.model;
        }

        //**** Programs that supply property values

        #region Properties

        [Browsable(false)]
        public DgtModel Model
        {
            // Assigning Model does not call Dgt.SetModification, unlike the other setters. The
            // [Browsable(false)] attribute keeps it out of the property grid.
            get { return model; }
            set { model = value; }
        }

        [Description(
             "The foreground color of the brush used to paint the background of the entire chart area."
             )]
        [Category("Appearance")]
        [DgtProperty]
        public DgtColor BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                // Runs on every assignment, even when the value is unchanged. It also runs during
                // Read, because Read goes through these setters.
                Dgt.SetModification(Model);
            }
        }

        [Description(
             "The background color of the brush used to paint the background of the entire chart area."
             )]
        [Category("Appearance")]
        [DgtProperty]
        public DgtBrushType BackgroundBrush
        {
            get { return backgroundBrush; }
            set
            {
                backgroundBrush = value;
                Dgt.SetModification(Model);
            }
        }

        [DgtProperty]
        [Category("Appearance")]
        [Description(
             "The default color associated with this data column. Note that color script associated with the column determines what color the graphics (such as lines, areas and bars) are drawn but a default color is also needed. One of the uses of the default color is it used to draw the scale labels."
             )]
        public DgtColor DefaultColor
        {
            get { return defaultColor; }
            set
            {
                defaultColor = value;
                Dgt.SetModification(Model);
            }
        }

        [Category("Appearance")]
        [DgtProperty]
        [Description("The line type used for drawing chart lines associated with this column.")]
        public DgtLineType PenLineType
        {
            get { return penLineType; }
            set
            {
                penLineType = value;
                Dgt.SetModification(Model);
            }
        }

        [Description(
             "The number of decimal places that is to be used when displaying the value range on an axis."
             )]
        [Category("Appearance")]
        [DgtProperty]
        public int LabelPrecision
        {
            get { return labelPrecision; }
            set
            {
                labelPrecision = value;
                Dgt.SetModification(Model);
            }
        }

        [Category("Appearance")]
        [DgtProperty]
        [Description("The point connection method is used for line and area graphs.")]
        public PointConnectionMethod PointConnection
        {
            get { return pointConnectionMethod; }
            set
            {
                pointConnectionMethod = value;
                Dgt.SetModification(Model);
            }
        } 

        /// <summary>
        /// This is the only per-sample flag that starts as true; the other three start as false.
        /// </summary>
        [DgtProperty]
        [Category("Behavior")]
        public bool RunValueScriptPerSample
        {
            get { return runValueScriptPerSample; }
            set
            {
                runValueScriptPerSample = value;
                Dgt.SetModification(Model);
            }
        }

        [Category("Behavior")]
        [DgtProperty]
        public bool RunColorScriptPerSample
        {
            get { return runColorScriptPerSample; }
            set
            {
                runColorScriptPerSample = value;
                Dgt.SetModification(Model);
            }
        }

        [Category("Behavior")]
        [DgtProperty]
        public bool RunMarkerTypePerSample
        {
            get { return runMarkerTypePerSample; }
            set
            {
                runMarkerTypePerSample = value;
                Dgt.SetModification(Model);
            }
        }

        [Category("Behavior")]
        [DgtProperty]
        public bool RunMarkerColorScriptPerSample
        {
            get { return runMarkerColorScriptPerSample; }
            set
            {
                runMarkerColorScriptPerSample = value;
                Dgt.SetModification(Model);
            }
        }

        /// <summary>
        /// Each script property's DefaultValue string matches its field initializer.
        /// </summary>
        [DgtProperty]
        [DefaultValue("RETURN 0;")]
        [Description("The script that determines what value to display e.g. RETURN $.LEVEL;")]
        public Metascript ValueScript
        {
            get { return valueScript; }
            set
            {
                valueScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN Black;")]
        [DgtProperty]
        [Description(
             "The color program associated with this data column. The color index returned from this program is used to define the color of the graph display regardless of whether a line, bar or are chart is being displayed."
             )]
        public Metascript PenColorScript
        {
            get { return penColorScript; }
            set
            {
                penColorScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DgtProperty]
        [Description(
             "The marker type program. The integer returned from the execution of this program at each point in a display defines the type of marker that is to be used. By using a program different markers can be displayed on the chart depending on the information being displayed e.g. use in SPC charts to indicate abnormal points."
             )]
        [DefaultValue("RETURN 0;")]
        public Metascript MarkerTypeScript
        {
            get { return markerTypeScript; }
            set
            {
                markerTypeScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN Black;")]
        [DgtProperty]
        [Description("The color of a marker displayed at a chart point can differ from the color of the line/bar/area graph.")]
        public Metascript MarkerColorScript
        {
            get { return markerColorScript; }
            set
            {
                markerColorScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN 100;")]
        [Description(
             "The high scale program associated with the data column. The operator will not be able to change the displayed high scale to above the value returned by this program."
             )]
        [DgtProperty]
        public Metascript ScaleHighScript
        {
            get { return scaleHighScript; }
            set
            {
                scaleHighScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN 0;")]
        [Description(
             "The low scale program associated with the data column. The operator will not be able to change the displayed low scale to below the value returned by this program."
             )]
        [DgtProperty]
        public Metascript ScaleLowScript
        {
            get { return scaleLowScript; }
            set
            {
                scaleLowScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN 0;")]
        [DgtProperty]
        public Metascript OriginScript
        {
            get { return originScript; }
            set
            {
                originScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN 100;")]
        [DgtProperty]
        public Metascript UpperBoundScript
        {
            get { return upperBoundScript; }
            set
            {
                upperBoundScript = value;
                Dgt.SetModification(Model);
            }
        }

        [DefaultValue("RETURN 0;")]
        [DgtProperty]
        public Metascript LowerBoundScript
        {
            get { return lowerBoundScript; }
            set
            {
                lowerBoundScript = value;
                Dgt.SetModification(Model);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Integer block layout: 0 unused, 1 background color, 2 background brush, 3 default color,
        /// 4 line type, 5 modifyScales, 6 label precision, 7 point connection, 8 to 11 the value,
        /// color, marker-type and marker-color per-sample flags, 12 and 13 futureUse1 and
        /// futureUse2. The ten scripts follow. Read depends on exactly this order.
        /// </summary>
        public void Write(DgtWriter writer)
        {
            // Booleans become 1 or 0 through Convert.ToInt32. For example, the default
            // RunValueScriptPerSample of true is written as 1 at position 8.
            writer.Write(
                new int[14]
                    {
                        unused, (int) BackgroundColor, (int) BackgroundBrush,
                        (int) DefaultColor,
                        (int) PenLineType,
                        Convert.ToInt32(modifyScales), LabelPrecision, (int) PointConnection,
                        Convert.ToInt32(RunValueScriptPerSample), Convert.ToInt32(RunColorScriptPerSample),
                        Convert.ToInt32(RunMarkerTypePerSample), Convert.ToInt32(RunMarkerColorScriptPerSample),
                        futureUse1, futureUse2
                    });
            // Scripts follow the integer block in a fixed order. The one without a property is
            // written last.
            writer.Write(ValueScript);
            writer.Write(PenColorScript);
            writer.Write(MarkerTypeScript);
            writer.Write(MarkerColorScript);
            writer.Write(ScaleHighScript);
            writer.Write(ScaleLowScript);
            writer.Write(OriginScript);
            writer.Write(UpperBoundScript);
            writer.Write(LowerBoundScript);
            writer.Write(spareScript);
        }

        /// <summary>
        /// Restores fields in the same order Write emits them. Integer-backed properties go through
        /// their setters, so each one reports a modification. Scripts are changed in place through
        /// SourceCode, so their setters are not invoked.
        /// </summary>
        public void Read(DgtReader reader)
        {
            // Indices 0 through 13 are read below, matching the fourteen values Write produces.
            var ints = reader.ReadIntegers(12, 14);
            unused = ints[0];
            BackgroundColor = (DgtColor) ints[1];
            BackgroundBrush = (DgtBrushType) ints[2];
            DefaultColor = (DgtColor) ints[3];
            PenLineType = (DgtLineType) ints[4];
            // Convert.ToBoolean treats any nonzero value as true. A stored 2 therefore reads as
            // true and is written back as 1.
            modifyScales = Convert.ToBoolean(ints[5]);
            LabelPrecision = ints[6];
            PointConnection = (PointConnectionMethod) ints[7];
            RunValueScriptPerSample = Convert.ToBoolean(ints[8]);
            RunColorScriptPerSample = Convert.ToBoolean(ints[9]);
            RunMarkerTypePerSample = Convert.ToBoolean(ints[10]);
            RunMarkerColorScriptPerSample = Convert.ToBoolean(ints[11]);
            futureUse1 = ints[12];
            futureUse2 = ints[13];
            ValueScript.SourceCode = reader.ReadString();
            PenColorScript.SourceCode = reader.ReadString();
            MarkerTypeScript.SourceCode = reader.ReadString();
            MarkerColorScript.SourceCode = reader.ReadString();
            ScaleHighScript.SourceCode = reader.ReadString();
            ScaleLowScript.SourceCode = reader.ReadString();
            OriginScript.SourceCode = reader.ReadString();
            UpperBoundScript.SourceCode = reader.ReadString();
            LowerBoundScript.SourceCode = reader.ReadString();
            // The readonly field's object is changed in place; only its reference is fixed.
            spareScript.SourceCode = reader.ReadString();
        }

        /// <summary>
        /// A pen shown as text appears as its value script source.
        /// </summary>
        public override string ToString()
        {
            return valueScript.SourceCode;
        }

        /// <summary>
        /// Delegates to the copy constructor, so the clone shares the model but has its scripts
        /// rebuilt from source text.
        /// </summary>
        public object Clone()
        {
            return new DgtChartPen(this);
        }

        #endregion Methods
    }
}
