/*
 * A non-visual element that holds one metascript, which defaults to RETURN;, and stores it after
 * the element header. Save writes the header and then the script, and Load reads a single string
 * back into the existing script's SourceCode. Assigning a new script through ExitScript calls
 * Dgt.SetModification on the owning model, but the in-place update in Load does not use that
 * setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
namespace RallaVik.Graphics
{
	[DefaultProperty( "ExitScript" )]
	public class DgtExitProgram: DgtNonVisual
	{
        public const string DgtTypeName = "EXIT PROGRAM"; 	
        RallaVik.Script.Metascript exitScript = "RETURN;";

		public DgtExitProgram()
		{
		}

        [Design.DgtProperty]
        public override String DgtType
        {
            get { return DgtTypeName; }
        }

        #region Methods

        /// <summary>
        /// Override Save to save meta-script exit data to a file.
        /// </summary>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            // Load reads exactly one string back, so nothing else may be written between the
            // header and the script unless Load changes too.
            writer.Write (ExitScript);
        }

        /// <summary>
        /// Override Load to read meta-script exit data from a file.
        /// </summary>
        public override void Load(DgtReader reader)
        {
            ExitScript.SourceCode = reader.ReadString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// DgtExitProgram exit metascript
        /// </summary>
        [Design.DgtProperty]
        [DefaultValue ("RETURN;")]
        [Description ("A metascript which is executed during the metafile is closed/exits.")]
        public RallaVik.Script.Metascript ExitScript
        {
            get
            {
                return exitScript;
            }
            set
            {
                exitScript = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        #endregion
    }
}
