/*
 * A non-visual element that holds a metascript, whose default returns an empty string, and stores
 * it after the element header. Save writes the header and then the script, and Load reads one
 * string into the existing script's SourceCode, so both methods keep the same single-field layout.
 * The TitleScript setter calls Dgt.SetModification on the owning model, but Load updates the
 * script in place without going through that setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
namespace RallaVik.Graphics
{
	[DefaultProperty( "TitleScript" )]
	public class DgtTitleProgram: DgtNonVisual
	{
        public const string DgtTypeName = "TITLE PROGRAM"; 
        RallaVik.Script.Metascript titleScript = "RETURN \"\";";

		public DgtTitleProgram()
		{
		}

        /// <summary>
        /// Turns on the EzEngable default for this type, as DgtCyclicProgram does and
        /// DgtExitProgram does not.
        /// </summary>
        protected override bool DefaultEzEngable
        {
            get
            {
                return true;
            }
        }

        [Design.DgtProperty]
        public override  String DgtType
        {
            get { return DgtTypeName; }
        }

        #region Methods

        /// <summary>
        /// Override Save to save meta-script-Title data to a file.
        /// </summary>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            writer.Write (TitleScript);
        }

        /// <summary>
        /// Override Load to read meta-script Title data from a file.
        /// </summary>
        public override void Load(DgtReader reader)
        {
            TitleScript.SourceCode = reader.ReadString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// DgtTitleProgram Title metascript
        /// </summary>
        [Design.DgtProperty]
        [Description ("A metascript which determines the title display on a metafile window.")]
        [DefaultValue ("RETURN \"\";")]
        public RallaVik.Script.Metascript TitleScript
        {
            get
            {
                return titleScript;
            }
            set
            {
                titleScript = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        #endregion
    }
}
