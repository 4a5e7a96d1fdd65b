using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
using RallaVik.Script;
using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Defines a base implementation for a program which is executed on graphic instantiation.
    /// </summary>
    [DefaultProperty("InitializationScript")]
	public abstract class DgtInitProgramBase : DgtNonVisual
    {
        #region Properties

        /// <summary>
        /// Whether the dynamic object will is EzEngable by default.
        /// </summary>
        protected override bool DefaultEzEngable
        {
            get
            {
                // Init programs start out EzEngable, so the base constructor assigns them an ID on
                // creation.
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the initialization program.
        /// </summary>
        [Description("A metascript which is executed during the initialization process for a graphic metafile.")]
        [DefaultValue("RETURN;")]
		[DgtProperty()]
        public Metascript InitializationScript
        {
            get
            {
                return initializationScript;
            }
            set
            {
                initializationScript = value;
                // Replacing the script object marks the model modified; editing SourceCode on the
                // existing object goes through a different path.
                Dgt.SetModification(RallaVikModel);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The default script returns immediately, so an unedited init program does nothing when
        /// run.
        /// </summary>
        private Metascript	initializationScript = "RETURN;";

        #endregion
    }
}
