namespace RallaVik.Graphics
{
    using System.Drawing;

    using Syncfusion.Windows.Forms.Diagram;

    using RallaVik.Script;
    using RallaVik.Graphics.Design;

    /// <summary>
    /// Represents a block of custom metascript code which is to 
    /// be executed after all other initialization scripts are 
    /// executed but before the drawing is displayed. 
    /// </summary>
    /// 
    /// <remarks>
    /// Objects in a graphic can only be accessed by other
    /// open programs after all other initialization scripts
    /// have been executed and the drawing is displayed 
    /// on the device. In some cases, the drawing needs to 
    /// be displayed before metascript functions can be 
    /// properly defined. An example of an area where that 
    /// is needed is when the metascript function needs access
    /// to the width but the width cannot be determined unless
    /// one or more text objects in the drawing are rendered
    /// to calculate their size.
    /// </remarks>
    /// <seealso cref="DgtInitProgram">DgtInitProgram</seealso>
    public class DgtInitLateProgram : DgtInitProgramBase
    {
        /// <summary>
        /// Name of the DgtType of this class (used with the DgtFactory).
        /// </summary>
        public const string DgtTypeName = "INIT LATE PROGRAM";


        /// <summary>
        /// The factory uses this type name to find the class when loading, so changing it breaks
        /// reading saved drawings that hold it.
        /// </summary>
        [DgtProperty]
        public override string DgtType { get { return DgtTypeName; } }





        /// <summary>
        /// Only the header and the script source are written; Load reads back just that one string,
        /// so both must change together.
        /// </summary>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader( this );
            writer.Write( (string)InitializationScript );
        }

        public override void Load(DgtReader reader)
        {
            // The source is set on the existing script object rather than replacing it.
            InitializationScript.SourceCode = reader.ReadString();
        }
    }
}
