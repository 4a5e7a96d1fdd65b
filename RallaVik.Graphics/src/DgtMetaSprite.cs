/*
 * Extends DgtGroup with movement settings (a reference point, an end point and a move type) and
 * six metascripts for color, shape layer, scale factor, scale bounds and value. The same fields
 * are kept in step across three paths. CopyDgtMetaSpritePortion serves both copy routes. The
 * serialization constructor and GetObjectData use matching keys. Save and Load use the DGT layout:
 * a header, five integers, six script strings, then the group contents. Most setters go through
 * Set with the property name, but MovementType assigns directly and calls Dgt.SetModification.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using RallaVik.Script;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// 	Defines an overall meta sprite grouping of a set of shapes and other
    /// 	graphics.
    /// </summary>
    /// <remarks>
    /// A metasprite can be as simple as displaying different shape layers and/or
    /// colors based on the programs associated with it or it can be more advanced
    /// and allow the meta sprite to move across the display based on a bar value
    /// or by an operator, similar to an operator-driven push button.
    /// </remarks>
    [Serializable, DefaultProperty("ColorScript")]
    public class DgtMetaSprite : DgtGroup
    {
        /// <summary>
        /// The numbers are what Save stores at integer position 2. Load maps a stored 4 to Rotate
        /// and anything below -1 or above 4 to NoMovement. Values from -1 to 3 are cast directly.
        /// </summary>
        public enum DgtMoveType
        {
            ColorChangeOnly = -1,
            NoMovement = 0,
            LinearMove = 1,
            Rotate = 2,
            ComplexMove = 3
        }

        /// <summary>
        /// Returned by the DgtType property.
        /// </summary>
        public const string DgtTypeName = "META SPRITE";
        private Metascript colorScript = "RETURN Black;";
        
        //*** PROPERTIES

        private int movementX;
        /// <summary>
        /// The end point is stored at integer positions 3 and 4 of the Save record.
        /// </summary>
        private int movementY;
        /// <summary>
        /// A new sprite starts as ColorChangeOnly (-1), not NoMovement (0).
        /// </summary>
        private DgtMoveType movementType = DgtMoveType.ColorChangeOnly;
        /// <summary>
        /// The reference point is stored at integer positions 0 and 1 of the Save record.
        /// </summary>
        private int referenceX;
        private int referenceY;
        private Metascript scaleHighScript = "RETURN 100;";
        private Metascript scaleLowScript = "RETURN 0;";

        //*** DRAWING OBJECT PROPERTIES

        private Metascript scaleScript = "RETURN 1.0;";

		/// <summary>
		/// ShapeScript starts at layer 1 and, unlike ColorScript, carries no DefaultValue
		/// attribute.
		/// </summary>
		private Metascript shapeScript = "RETURN 1;";

        //*** PROGRAMS

        private Metascript valueScript = "RETURN 0;";

        #region Constructors

        public DgtMetaSprite()
            : base()
        {
        }

        /// <summary>
        /// The base constructor copies the group portion first. The sprite fields are then copied
        /// by the shared helper.
        /// </summary>
        public DgtMetaSprite(DgtMetaSprite metaSprite)
            : base(metaSprite)
        {
            this.CopyDgtMetaSpritePortion(metaSprite);
        }

        /// <summary>
        /// Each key read here must match a name written in GetObjectData. The move type is read
        /// back as an integer and cast. Script strings are converted to Metascript through
        /// assignment.
        /// </summary>
        protected DgtMetaSprite(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.referenceX = info.GetInt32("referenceX");
            this.referenceY = info.GetInt32("referenceY");
            this.movementType = (DgtMoveType)info.GetInt32("movementType");
            this.movementX = info.GetInt32("movementX");
            this.movementY = info.GetInt32("movementY");
            this.colorScript = info.GetString("colorScript");
            this.shapeScript = info.GetString("shapeScript");
            this.scaleScript = info.GetString("scaleScript");
            this.scaleHighScript = info.GetString("scaleHighScript");
            this.scaleLowScript = info.GetString("scaleLowScript");
            this.valueScript = info.GetString("valueScript");
        }

        #endregion

        #region Properties

        [DgtProperty]
        public override string DgtType
        {
            get { return DgtTypeName; }
        }

        /// <summary>
        /// Overrides the base value with true for this type.
        /// </summary>
        protected override bool DefaultEzEngable
        {
            get
            {
                return true;
            }
        }

        [DgtProperty]
        [Category("Behavior")]
        [Description("The VDC X coordinate of the reference point for sprite movement.")]
        public int ReferenceX
        {
            get { return this.referenceX; }
            // Assignment goes through Set with the property name and the field by reference. The
            // same pattern is used by every setter except MovementType.
            set { this.Set("ReferenceX", ref this.referenceX, value); }
        }

        [DgtProperty]
        [Category("Behavior")]
        [Description("The VDC Y coordinate of the reference point for sprite movement.")]
        public int ReferenceY
        {
            get { return this.referenceY; }
            set { this.Set("ReferenceY", ref this.referenceY, value); }
        }

        [DgtProperty]
        [Category("Behavior")]
        [Description("The type of movemement/update performed by this metasprite.")]
        public DgtMoveType MovementType
        {
            get { return this.movementType; }
            // Bypasses Set: the field is assigned and Dgt.SetModification is called on
            // RallaVikModel directly.
            set { this.movementType = value;  Dgt.SetModification(RallaVikModel);}
        }

        [DgtProperty]
        [Category("Behavior")]
        [Description("The VDC X coordinate of the end point for sprite movement.")]
        public int MovementX
        {
            get { return this.movementX; }
            set { this.Set("MovementX", ref this.movementX, value); }
        }

        [DgtProperty]
        [Category("Behavior")]
        [Description("The VDC Y coordinate of the end point for sprite movement.")]
        public int MovementY
        {
            get { return this.movementY; }
            set { this.Set("MovementY", ref this.movementY, value); }
        }

        [DefaultValue("RETURN Black;")]
        [Description("A metascript that determines the color to display a group of static graphics in.")]
        [DgtProperty]
        public Metascript ColorScript
        {
            get { return this.colorScript; }
            set { this.Set("ColorScript", ref this.colorScript, value); }
        }

        [Description("A metascript that determines the shape layer number to display.")]
        [DgtProperty]
        public Metascript ShapeScript
        {
            get { return this.shapeScript; }
            set { this.Set("ShapeScript", ref this.shapeScript, value); }
        }

        [Description("A meta script that returns a value to be used as a scaling factor for the sprite. A value less than 1 will shrink the size, greater than 1 will enlarge it.")]
        [DgtProperty]
        public Metascript ScaleScript
        {
            get { return this.scaleScript; }
            set { this.Set("ScaleScript", ref this.scaleScript, value); }
        }

        [Description("A metascript that returns the high scale value to be used in calculating the position of the sprite.")]
        [DgtProperty]
        public Metascript ScaleHighScript
        {
            get { return this.scaleHighScript; }
            set { this.Set("ScaleHighScript", ref this.scaleHighScript, value); }
        }

        [Description("A metascript that returns the low scale value to be used in calculating the position of the sprite.")]
        [DgtProperty]
        public Metascript ScaleLowScript
        {
            get { return this.scaleLowScript; }
            set { this.Set("ScaleLowScript", ref this.scaleLowScript, value); }
        }

        [Description("A metascript that returns a value that defines the position of the sprite.")]
        [DgtProperty]
        public Metascript ValueScript
        {
            get { return this.valueScript; }
            set { this.Set("ValueScript", ref this.valueScript, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses the copy constructor, which copies both the group portion and the sprite fields.
        /// </summary>
        public override object Clone()
        {
            return new DgtMetaSprite(this);
        }

        /// <summary>
        /// Builds a fresh sprite and copies both portions into it. The result is a DgtMetaSprite
        /// returned as a DgtGroup.
        /// </summary>
        public override DgtGroup CloneDgtGroupPortion()
        {
            DgtMetaSprite newMetaSprite = new DgtMetaSprite();
            newMetaSprite.CopyDgtGroupPortion(this);
            newMetaSprite.CopyDgtMetaSpritePortion(this);
            return newMetaSprite;
        }

        /// <summary>
        /// Writes the fields directly, so Set and Dgt.SetModification are not triggered. Each
        /// script is rebuilt from the source sprite's SourceCode through the string conversion.
        /// </summary>
        protected void CopyDgtMetaSpritePortion(DgtMetaSprite metaSprite)
        {
            this.referenceX = metaSprite.referenceX;
            this.referenceY = metaSprite.referenceY;
            this.movementType = metaSprite.movementType;
            this.movementX = metaSprite.movementX;
            this.movementY = metaSprite.movementY;
            this.colorScript = metaSprite.colorScript.SourceCode;
            this.shapeScript = metaSprite.shapeScript.SourceCode;
            this.scaleScript = metaSprite.scaleScript.SourceCode;
            this.scaleHighScript = metaSprite.scaleHighScript.SourceCode;
            this.scaleLowScript = metaSprite.scaleLowScript.SourceCode;
            this.valueScript = metaSprite.valueScript.SourceCode;
        }

        /// <summary>
        /// The base data is added first, then this class's keys. The serialization constructor
        /// reads these same names.
        /// </summary>
        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("referenceX", this.referenceX);
            info.AddValue("referenceY", this.referenceY);
            // Added as the enum value; the serialization constructor reads it back with GetInt32.
            info.AddValue("movementType", this.movementType);
            info.AddValue("movementX", this.movementX);
            info.AddValue("movementY", this.movementY);
            info.AddValue("colorScript", this.colorScript.SourceCode);
            info.AddValue("shapeScript", this.shapeScript.SourceCode);
            info.AddValue("scaleScript", this.scaleScript.SourceCode);
            info.AddValue("scaleHighScript", this.scaleHighScript.SourceCode);
            info.AddValue("scaleLowScript", this.scaleLowScript.SourceCode);
            info.AddValue("valueScript", this.valueScript.SourceCode);
        }

        /// <summary>
        /// Layout: header; the integers ReferenceX, ReferenceY, MovementType, MovementX, MovementY;
        /// the color, shape, scale, scale-high, scale-low and value scripts; then the group
        /// contents. Load reads the same sequence after the header.
        /// </summary>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            writer.Write(new int[5]{this.ReferenceX, this.ReferenceY, 
                        (int)this.MovementType, this.MovementX, this.MovementY});
            writer.Write(this.ColorScript);
            writer.Write(this.ShapeScript);
            writer.Write(this.ScaleScript);
            writer.Write(this.ScaleHighScript);
            writer.Write(this.ScaleLowScript);
            writer.Write(this.ValueScript);
            writer.WriteGroup(this);
        }

        /// <summary>
        /// Begins with the five integers; the header written by Save is not read here. Values pass
        /// through the property setters, so Set and Dgt.SetModification run for each one.
        /// </summary>
        public override void Load(DgtReader reader)
        {
            int[] ints = reader.ReadIntegers(5);
            this.ReferenceX = ints[0];
            this.ReferenceY = ints[1];
            this.MovementX = ints[3];
            this.MovementY = ints[4];
            // Examples: a stored 4 gives Rotate, 7 or -5 gives NoMovement, and 1 gives LinearMove.
            Int32 move = ints[2];
            if (move == 4)
                this.MovementType = DgtMoveType.Rotate;
            else if (move < -1)
                this.MovementType = DgtMoveType.NoMovement;
            else if (move > 4)
                this.MovementType = DgtMoveType.NoMovement;
            else
                this.MovementType = (DgtMoveType)move;
            // Scripts are changed in place through SourceCode, in the order Save wrote them.
            this.ColorScript.SourceCode = reader.ReadString();
            this.ShapeScript.SourceCode = reader.ReadString();
            this.ScaleScript.SourceCode = reader.ReadString();
            this.ScaleHighScript.SourceCode = reader.ReadString();
            this.ScaleLowScript.SourceCode = reader.ReadString();
            this.ValueScript.SourceCode = reader.ReadString();
            // The group contents come last, matching WriteGroup in Save.
            reader.ReadGroup(this);
        }

        #endregion
    }
}
