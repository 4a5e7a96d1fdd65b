using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using RallaVik.Script;
using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Defines a grouped faceplate representation.
    /// </summary>
    [Serializable()]
	[TypeConverter(typeof(DgtTypeConverter))]
    [DefaultProperty("DisplayFaceplateScript")]
    public class DgtGroupDisplay : DgtRectangleBase
    {
        #region Constants

        /// <summary>
        /// The DG_t object type for group display.
        /// </summary>
        public const string DgtTypeName = "GROUP DISPLAY";

        /// <summary>
        /// Defines how big the header is on the unit integer description for a group displays.
        /// </summary>
        /// <remarks>
        /// 10 = size of a MiniScriptType and then 8 integers.
        /// </remarks>
        protected const int GroupDisplayIntegerHeaderSize = 10;

        /// <summary>
        /// The field name prefix for tag information e.g. TAG1, TAG2...
        /// </summary>
        protected const string DefaultEntityPrefixField = "TAG";

        /// <summary>
        /// The field name prefix for custom entity information e.g. CUSTOM1, CUSTOM2...
        /// </summary>
        protected const string DefaultCustomFaceplateField = "CUSTOM";

        /// <summary>
        /// Default number of faceplate columns.
        /// </summary>
        protected const int DefaultColumnCount = 8;
        
        /// <summary>
        /// Default number of faceplate rows.
        /// </summary>
        protected const int DefaultRowCount = 1;
        
        #endregion

        #region Fields

        /// <summary>
        /// The number of columns.
        /// </summary>
        private int faceplateColumnCount = DefaultColumnCount;

        /// <summary>
        /// The number of rows.
        /// </summary>
        private int faceplateRowCount = DefaultRowCount;

        /// <summary>
        /// The paging entity.
        /// </summary>
        private string pagingEntity = string.Empty;

        /// <summary>
        /// The entity field prefix.
        /// </summary>
        private string entityFieldPrefix = DefaultEntityPrefixField;

        /// <summary>
        /// The custom faceplate field prefix.
        /// </summary>
        private string customFaceplateFieldPrefix = DefaultCustomFaceplateField;

        /// <summary>
        /// The current page variable.
        /// </summary>
        private string currentPageVariable = "currentGroupPage";

        /// <summary>
        /// The page count variable.
        /// </summary>
        private string pageCountVariable = "pageGroupCount";

        /// <summary>
        /// The new page script.
        /// </summary>
        private Metascript newPageScript = "RETURN;";

        /// <summary>
        /// The display faceplate script.
        /// </summary>
        private Metascript displayFaceplateScript = "RETURN;";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new DgtGroupDisplay object.
        /// </summary>
        public DgtGroupDisplay()
        {
        }

        /// <summary>
        /// Initialize a GroupDisplay object from another object.
        /// </summary>
        public DgtGroupDisplay(DgtGroupDisplay obj) : base(obj)
        {
            // Copy constructor: the scripts are rebuilt from their source text so the clone does
            // not share script objects with the original.
            faceplateColumnCount = obj.faceplateColumnCount;
            faceplateRowCount = obj.faceplateRowCount;
            pagingEntity = obj.pagingEntity;
            entityFieldPrefix = obj.entityFieldPrefix;
            customFaceplateFieldPrefix = obj.customFaceplateFieldPrefix;
            currentPageVariable = obj.currentPageVariable;
            pageCountVariable = obj.pageCountVariable;
            newPageScript = (Metascript)obj.newPageScript.SourceCode;
            displayFaceplateScript = (Metascript)obj.displayFaceplateScript.SourceCode;
        }

        /// <summary>
        /// Creates a new instance of the DgtGroupDisplay class.
        /// </summary>
        /// <param name="points">An array of 3 points that define a DgtGroupDisplay shape.</param>
        public DgtGroupDisplay(PointF[] points) : base(points)
        {
        }

        /// <summary>
        /// Returns a dgt group display object from serialization store.
        /// </summary>
        /// <param name="info">A System.Runtime.Serialization.SerializationInfo object
        /// containing the information required to serialize the DgtGroupDisplay object.
        /// </param>
        /// <param name="context">A System.Runtime.Serialization.StreamingContext structure
        /// containing the source and destination of the serialized stream associated with
        /// the DgtGroupDisplay object.
        /// </param>
        protected DgtGroupDisplay(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Field keys here must match the names written in GetObjectData exactly, or
            // deserialization throws.
            faceplateColumnCount = info.GetInt32("faceplateColumnCount");
            faceplateRowCount = info.GetInt32("faceplateRowCount");
            pagingEntity = info.GetString("pagingEntity");
            entityFieldPrefix = info.GetString("entityFieldPrefix");
            customFaceplateFieldPrefix = info.GetString("customFaceplateFieldPrefix");
            currentPageVariable = info.GetString("currentPageVariable");
            pageCountVariable = info.GetString("pageCountVariable");
            // Scripts are stored as source text and converted back to Metascript on read.
            newPageScript = (Metascript)info.GetString("newPageScript");
            displayFaceplateScript = (Metascript)info.GetString("displayFaceplateScript");
        }

        #endregion

        /// <summary>
        /// Gets or sets the number of faceplate columns.
        /// </summary>
        [Description("The number of group faceplate columns to display.")]
        [DefaultValue(DefaultColumnCount)]
        [Category("Appearance")]
        [DgtProperty()]
        public int FaceplateColumnCount
        {
            get
            {
                return faceplateColumnCount;
            }
            set
            {
                this.SetInt("FaceplateColumnCount", ref faceplateColumnCount, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of faceplate rows.
        /// </summary>
        [Description("The number of group faceplate rows to display.")]
        [DefaultValue(DefaultRowCount)]
        [Category("Appearance")]
        [DgtProperty()]
        public int FaceplateRowCount
        {
            get
            {
                return faceplateRowCount;
            }
            set
            {
                this.SetInt("FaceplateRowCount", ref faceplateRowCount, value);
            }
        }

        /// <summary>
        /// Gets or sets the paging database entity.
        /// </summary>
        [Description("The name of the database entity which define the group pages.")]
        [DefaultValue("")]
        [Category("Data"), DgtProperty()]
        public string PagingEntity
        {
            get
            {
                // An undefined entity reads back as "UNSPECIFIED", so Save writes that text
                // instead of an empty string.
                return StringTool.IsDefined(pagingEntity) ? pagingEntity : "UNSPECIFIED";
            }
            set
            {
                this.SetString("PagingEntity", ref pagingEntity, value);
            }
        }

        /// <summary>
        /// Gets or sets the entity field prefix.
        /// </summary>
        [Description("The field prefix used to define the group of field names used in displaying the group. For example" +
            " a field prefix of TAG will result in the use of the TAG1, TAG2, TAG3 etc. field names to define the entities " +
            "displayed in each group faceplate.")]
        [DefaultValue(DefaultEntityPrefixField)]
        [Category("Data")]
        [DgtProperty()]
        public string EntityFieldPrefix
        {
            get
            {
                // The remaining string getters fall back to lowercase "unspecified"; only
                // PagingEntity uses the uppercase form.
                return StringTool.IsDefined(entityFieldPrefix) ? entityFieldPrefix : "unspecified";
            }
            set
            {
                this.SetString("EntityFieldPrefix",
                         ref entityFieldPrefix, value);
            }
        }

        /// <summary>
        /// Gets or sets the custom faceplate field prefix.
        /// </summary>
        [Description("The field prefix used to define the group of custom faceplate fields used in displaying" +
            " the group. For example a field prefix of CUSTOM will result in the use of the CUSTOM1, CUSTOM2, CUSTOM3" +
            " etc. field names to define any custom faceplates displayed in each group display.")]
        [DefaultValue(DefaultCustomFaceplateField)]
        [Category("Data")]
        [DgtProperty()]
        public string CustomFaceplateFieldPrefix
        {
            get
            {
                return StringTool.IsDefined(customFaceplateFieldPrefix) ? customFaceplateFieldPrefix : "unspecified";
            }
            set
            {
                this.SetString("CustomFaceplateFieldPrefix",
                    ref customFaceplateFieldPrefix, value);
            }
        }


        /// <summary>
        /// Gets or sets the current page variable.
        /// </summary>
        [Description("The variable that is updated with the current page number.")]
        [DefaultValue("")]
        [Category("Data")]
        [DgtProperty()]
        public string CurrentPageVariable
        {
            get
            {
                return StringTool.IsDefined(currentPageVariable) ? currentPageVariable : "unspecified";
            }
            set
            {
                this.SetString("CurrentPageVariable",
                         ref currentPageVariable, value);
            }
        }

        /// <summary>
        /// Gets or sets the page count variable.
        /// </summary>
        [Description("The variable that is updated with the total page count.")]
        [DefaultValue("")]
        [Category("Data")]
        [DgtProperty()]
        public string PageCountVariable
        {
            get
            {
                return StringTool.IsDefined(pageCountVariable) ? pageCountVariable : "unspecified";
            }
            set
            {
                this.SetString("PageCountVariable",
                         ref pageCountVariable, value);
            }
        }

        /// <summary>
        /// Gets or sets the new page script.
        /// </summary>
        [Description("A metascript that is executed when a new page is displayed.")]
        [DefaultValue("RETURN;")]
        [DgtProperty()]
        public Metascript NewPageScript
        {
            get
            {
                return newPageScript;
            }
            set
            {
                this.SetScript("NewPageScript",
                         ref newPageScript, value);
            }
        }

        /// <summary>
        /// Gets or sets diplay faceplate script.
        /// </summary>
        [Description("A metascript that is executed when a single group faceplate is displayed. Variables containing the faceplate number, the entity being displayed and a label for the faceplate is passed to the script.")]
        [DefaultValue("RETURN;")]
        [DgtProperty()]
        public Metascript DisplayFaceplateScript
        {
            get
            {
                return displayFaceplateScript;
            }
            set
            {
                this.SetScript("DisplayFaceplateScript",
                       ref displayFaceplateScript, value);
            }
        }

        /// <summary>
        /// Gets the label for drawing a visual element.
        /// </summary>
        /// <remarks>
        /// Return null for no label.
        /// </remarks>
        protected override string DrawingLabel
        {
            get
            {
                // Singular wording is used for a count of 1 or less, e.g. 8 columns and 1 row give
                // "8 columns x 1 row.".
                string columnLabel = " column x ";
                string rowLabel = " row.";
                if (FaceplateColumnCount > 1)
                {
                    columnLabel = " columns x ";
                }
                if (FaceplateRowCount > 1)
                {
                    rowLabel = " rows.";
                }

                // The label spans two lines: a fixed title, then the grid size.
                return string.Concat("Group Display:", Environment.NewLine,
                    FaceplateColumnCount, columnLabel, FaceplateRowCount, rowLabel);
            }
        }

        /// <summary>
        /// Gets the category of RallaVik.Graphics.Dynamic object.
        /// </summary>
        public override DgtCategory Category
        {
            get
            {
                return DgtCategory.Widget;
            }
        }

        /// <summary>
        /// Gets the RallaVik.Graphics type of this object.
        /// </summary>
        [Category("Misc"), DgtProperty()]
        [Description("The type of dynamic graphic object.")]
        public override string DgtType
        {
            get
            {
                return DgtTypeName;
            }
        }

        /// <summary>
        /// Saves this group display to writer.
        /// </summary>
        /// <param name="writer">The RallaVik.Graphics.Dgt file writer.</param>
        public override void Save(DgtWriter writer)
        {
            // The write order here is the read order in Load; both must change together to keep
            // files readable.
            writer.WriteHeader(this);
            // Column and row counts follow the base integers and are read back as units 4 and 5.
            this.Write(writer, FaceplateColumnCount, FaceplateRowCount);
            // Fallback text from the getters is written, so an empty field round-trips as
            // "UNSPECIFIED" or "unspecified".
            writer.Write(PagingEntity);
            writer.Write(EntityFieldPrefix);
            writer.Write(CustomFaceplateFieldPrefix);
            writer.Write(CurrentPageVariable);
            writer.Write(PageCountVariable);
            writer.Write(NewPageScript);
            writer.Write(DisplayFaceplateScript);
        }

        /// <summary>
        /// Loads this group display from reader.
        /// </summary>
        /// <param name="reader">The RallaVik.Graphics.Dgt file reader.</param>
        public override void Load(DgtReader reader)
        {
            // Integers 4 and 5 hold the faceplate grid after the four base units.
            int[] dgtUnits = reader.ReadIntegers(5, 6);
            this.Load(dgtUnits);
            // Zero or negative counts from the file are replaced by defaults, e.g. a stored 0
            // columns loads as 8.
            this.FaceplateColumnCount = (dgtUnits[4] <= 0) ? DefaultColumnCount : dgtUnits[4];
            this.FaceplateRowCount = (dgtUnits[5] <= 0) ? DefaultRowCount : dgtUnits[5];
            this.PagingEntity = reader.ReadString();
            this.EntityFieldPrefix = reader.ReadString();
            this.CustomFaceplateFieldPrefix = reader.ReadString();
            this.CurrentPageVariable = reader.ReadString();
            this.PageCountVariable = reader.ReadString();
            // The new page script is edited in place while the faceplate script is replaced
            // through its setter, so only the latter goes through SetScript.
            this.NewPageScript.SourceCode = reader.ReadString();
            this.DisplayFaceplateScript = (Metascript)reader.ReadString();
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            // Cloning goes through the copy constructor so every field listed there is duplicated.
            return new DgtGroupDisplay(this);
        }

        #region Serialization implementation

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see System.Runtime.Serialization.StreamingContext) for this serialization.</param>
        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base fields are written first; the keys below must stay in step with the
            // deserialization constructor.
            base.GetObjectData(info, context);
            info.AddValue("faceplateColumnCount", faceplateColumnCount);
            info.AddValue("faceplateRowCount", faceplateRowCount);
            info.AddValue("pagingEntity", pagingEntity);
            info.AddValue("entityFieldPrefix", entityFieldPrefix);
            info.AddValue("customFaceplateFieldPrefix", customFaceplateFieldPrefix);
            info.AddValue("currentPageVariable", currentPageVariable);
            info.AddValue("pageCountVariable", pageCountVariable);
            // Scripts are serialized as source text only.
            info.AddValue("newPageScript", newPageScript.SourceCode);
            info.AddValue("displayFaceplateScript", displayFaceplateScript.SourceCode);
        }

        #endregion
    }
}
