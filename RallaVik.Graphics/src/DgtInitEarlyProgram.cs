using System.Drawing;
using System.Drawing.Drawing2D;
using RallaVik.Script;
using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Defines a program which is executed early on graphic instantiation.
    /// </summary>
	public class DgtInitEarlyProgram : DgtInitProgramBase
    {
        # region Constants

        /// <summary>
        /// The name of an init program.
        /// </summary>
        public const string DgtTypeName = "INIT EARLY PROGRAM";
        
        # endregion

        #region Properties

        /// <summary>
        /// Gets the DG_t type of this object.
        /// </summary>
        [DgtProperty()]
        public override string DgtType
        {
            get
            {
                return DgtTypeName;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the object to the specified <see cref="DgtWriter">writer</see>.
        /// </summary>
        /// <param name="writer">The writer whom defines where and how the object is saved.</param>
        public override void Save(DgtWriter writer)
        {
            // The header is written first and the script after it, matching the single string that
            // Load reads back.
            writer.WriteHeader(this);
            writer.Write(this.InitializationScript);
        }

        /// <summary>
        /// Loads the object from the specified <see cref="DgtReader">reader</see>.
        /// </summary>
        /// <param name="reader">The reader whom defines where and how the object is loaded.</param>
        public override void Load(DgtReader reader)
        {
            // Load reads only the script; the header is expected to have been consumed by the
            // caller. The source is written into the existing script object, so the property
            // setter and its modification mark are bypassed.
            this.InitializationScript.SourceCode = reader.ReadString();
        }

        #endregion
	}
}
