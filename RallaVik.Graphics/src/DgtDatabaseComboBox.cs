/*
 * Defines a combo box graphic object whose drop-down options are described by a database entity
 * name, a value field, a label field, an item limit and a metascript that yields the where clause.
 * Each setting lives in a private field and travels along three paths that must stay in step: the
 * copy constructor used by Clone, the SerializationInfo pair of GetObjectData and the protected
 * constructor, and the DgtWriter/DgtReader pair of Save and Load. Property setters go through the
 * base SetInt, SetString and SetScript helpers rather than assigning fields directly.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Design;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Script;
using Metascript = RallaVik.Script.Metascript;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    [Serializable()]
    [TypeConverter(typeof(Design.DgtTypeConverter))]
    [DefaultProperty("WhereClauseScript")]
    /// <summary>
    /// Dynamic graphic object for selecting from a combo box drop down list  whose 
    /// options are obtained from a database entity.
    /// </summary>
    public class DgtDatabaseComboBox : DgtComboBase 
    {
        /// <summary>
        /// Type name written for this object and returned by DgtType.
        /// </summary>
        public const string DgtTypeName = "DATABASE COMBO";

    #region Private Fields
    
        /// <summary>
        /// Starts at zero; nothing in this class enforces a range on it.
        /// </summary>
        int maximumItemCount;
        string databaseEntity = "DBENTITY";
        string labelField = "LABEL";
        string valueField = "VALUE";
        /// <summary>
        /// The default script returns an empty string, matching the DefaultValue on
        /// WhereClauseScript.
        /// </summary>
        Metascript whereClauseScript = "RETURN \"\";";

    #endregion PrivateFields

        public DgtDatabaseComboBox() {
        }
        public DgtDatabaseComboBox( PointF[] points ) : base( points ) {
        }
        public DgtDatabaseComboBox( 
            DgtDatabaseComboBox obj
        ) : base( obj ){ 
            maximumItemCount = obj.maximumItemCount;
            databaseEntity = obj.databaseEntity;
            valueField = obj.valueField;
            labelField = obj.labelField;
            // The script is rebuilt from its source text through the Metascript conversion instead
            // of assigning obj's script object.
            whereClauseScript = (Metascript) obj.whereClauseScript.SourceCode;
        }
        protected DgtDatabaseComboBox(
            SerializationInfo info,
            StreamingContext context
        ) : base( info,context ) {
            // Keys read here must match the names added in GetObjectData exactly, since
            // SerializationInfo throws for a key it does not hold.
            maximumItemCount = info.GetInt32("maximumItemCount");
            databaseEntity = info.GetString("databaseEntity");
            valueField = info.GetString("valueField");
            labelField = info.GetString("labelField");
            whereClauseScript = (Metascript) info.GetString("whereClauseScript");
        }
    #region Public Properties

        [Description("The maximum number of items allowed in the database combo box list.")]
        [Category( "Behavior" )]
        [DgtProperty]
        public int MaximumItemCount {
            get { return maximumItemCount;}
            set { 
                // Routes through the base SetInt with the property name, as each setter here does
                // with its matching helper.
                SetInt( "MaximumItemCount", ref maximumItemCount, value );
            }
        }
        
        [Description("The name of the database entity to obtain the combo drop down list items " +
        "from. The database entity is required to have at least two fields which define the labels and values " +
        "to use as combo drop down list items.")]
        [Category( "Behavior" )]
        [DgtProperty]
        public string DatabaseEntity {
            get { return databaseEntity; }
            set {
                SetString( "DatabaseEntity", ref databaseEntity, value );
            }
        }
            
        [Description("The name of the field from which combo option values are obtained from. The option value is " +
        "what is actually written to the edit variable when a combo selection is made.")]
        [Category( "Behavior" )]
        [DgtProperty]        
        public string ValueField {
            get { return valueField; }
            set {
                SetString( "ValueField", ref valueField, value );
            }
        }
        
        
        [Description("The name of the field from which combo option labels are obtained from. The option label is " +
        "what is displayed in the combo box as a selection option.")]
        [Category( "Behavior" )]
        [DgtProperty]        
        public string LabelField {
            get { return labelField; }
            set {
                SetString( "LabelField", ref labelField, value );
            }
        }
        
        [Description("A metascript which determines the query string used to limit which records in the database entity are used as the basis for combo box list options.")]
        [DefaultValue("RETURN \"\";")]        
        [DgtProperty]
        public Metascript WhereClauseScript {
            get { return whereClauseScript; }
            set { 
                SetScript( "WhereClauseScript", ref whereClauseScript, value ); 
            }
        }
        /// <summary>
        /// Text drawn on the object in the editor, e.g. an EditVariable of "QTY" gives "DB Combo:
        /// QTY".
        /// </summary>
        protected override string DrawingLabel { get { return "DB Combo: " + EditVariable; } }
        
        [Description("The type of dynamic graphic object.")]
        [DgtProperty]
        [Category( "Misc" )]
        public override string DgtType { get { return DgtTypeName; } }
        
    #endregion Public Properties

    #region Implementation of IDgtObject

        public override void Save( DgtWriter writer ) {
            writer.WriteHeader(this);
            
            // The five integers go out in this order, and Load reads them back from positions 10
            // to 14 in the same order.
            this.Write( writer,
                (int) ComboStyle, 
                Convert.ToInt32(Sorted),
                MaximumItemCount,
                ModificationTimeOut,
                (int) ModificationColor
            );
            
            // String order here (base strings, edit variable, validity script, entity, value
            // field, label field, where clause) must match the ReadString sequence in Load.
            WriteBaseStringData(writer);
            writer.Write( EditVariable );
            writer.Write( (string) ValidityScript );
            writer.Write( DatabaseEntity );
            writer.Write( ValueField );
            writer.Write( LabelField );
            writer.Write( (string) WhereClauseScript );
        }
        
        public override void Load( DgtReader reader ) {
            // Fifteen integers are read; the full array goes to the base Load(int[]), and only
            // indices 10 to 14 are consumed here.
            int[] data = reader.ReadIntegers(15);
            Load(data);
            
            // Positions match the Write call in Save: 10 style, 11 sorted flag (non-zero is true),
            // 12 item limit, 13 time-out, 14 color.
            ComboStyle = (DgtComboBase.DgtComboStyle) data[10];
            Sorted = Convert.ToBoolean(data[11]);
            MaximumItemCount = data[12];
            ModificationTimeOut = data[13];
            ModificationColor = (DgtColor) data[14];

            ReadBaseStringData(reader);
            EditVariable = reader.ReadString();
            // The two scripts are loaded by replacing SourceCode on the existing script objects
            // rather than through the property setters.
            ValidityScript.SourceCode = reader.ReadString();
            DatabaseEntity = reader.ReadString();
            ValueField = reader.ReadString();
            LabelField = reader.ReadString();
            WhereClauseScript.SourceCode = reader.ReadString();
        }

        /// <summary>
        /// Clone delegates to the copy constructor, so any field not copied there is left at its
        /// default in the clone.
        /// </summary>
        public override object Clone() { return new DgtDatabaseComboBox(this); }

        protected override void GetObjectData(
            SerializationInfo info,
            StreamingContext context
        ) {
            base.GetObjectData(info, context);
            info.AddValue("maximumItemCount",maximumItemCount);
            info.AddValue("databaseEntity",databaseEntity);
            info.AddValue("valueField",valueField);
            info.AddValue("labelField",labelField);
            // Only the where clause's source text is stored; the serialization constructor
            // converts it back to a Metascript.
            info.AddValue("whereClauseScript",whereClauseScript.SourceCode);
       }
    #endregion Implementation of IDgtObject

    }
}
