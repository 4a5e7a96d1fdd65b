/*
 * A non-visual element that holds a cycle period in seconds and a metascript, and stores both in a
 * fixed order. Save writes the element header, then a one-element integer array holding the
 * period, then the script. Load reads one integer and then one string back in that same order, so
 * the two methods must change together. Setting either property through its setter calls
 * Dgt.SetModification on the owning model.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
namespace RallaVik.Graphics
{
	[DefaultProperty( "CyclicScript" )]
	public class DgtCyclicProgram: DgtNonVisual
	{
        public const string DgtTypeName = "CYCLIC PROGRAM"; 
        public const int DefaultCycleSeconds = 10;

        int cycleSeconds = DefaultCycleSeconds;
        /// <summary>
        /// The field is set from a string literal, so Metascript must convert implicitly from
        /// string. Load later replaces only this object's SourceCode.
        /// </summary>
        RallaVik.Script.Metascript cyclicScript = "RETURN;";

		public DgtCyclicProgram()
		{
		}

        /// <summary>
        /// Turns on the EzEngable default for this type, as DgtTitleProgram does.
        /// </summary>
        protected override bool DefaultEzEngable
        {
            get
            {
                return true;
            }
        }

        #region Methods

        [Design.DgtProperty]
        public override string DgtType
        {
            get
            {
                return DgtTypeName;
            }
        }

        /// <summary>
        /// Override Save to save cycle time and meta-script data to a file.
        /// </summary>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            // The period is written as a one-element array so that it matches ReadIntegers(1) in
            // Load.
            writer.Write (new int[] { CycleSeconds });
            writer.Write (CylicScript);
        }

        /// <summary>
        /// Override Load to read cycle time and meta-script data from a file.
        /// </summary>
        public override void Load(DgtReader reader)
        {
            int[] data = reader.ReadIntegers(1);
            // This goes through the CycleSeconds setter, so loading also calls
            // Dgt.SetModification.
            CycleSeconds = data[0];
            // Only the source text of the existing script object is replaced. The CylicScript
            // setter and its modification call are not run here.
            CylicScript.SourceCode = reader.ReadString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// DgtCyclicProgram cycle time in seconds
        /// </summary>
        [Design.DgtProperty]
        [Description ("How often (in seconds) the cylic program is executed.")]
        [DefaultValue (DefaultCycleSeconds)]
        public int CycleSeconds
        {
            get
            {
                return cycleSeconds;
            }
            set
            {
                cycleSeconds = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        [Design.DgtProperty]
        [Description ("The metascript that is cyclically executed while the metafile " +
            "window is being displayed.")]
        [DefaultValue ("RETURN;")]
        public RallaVik.Script.Metascript CylicScript
        {
            get
            {
                return cyclicScript;
            }
            set
            {
                cyclicScript = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        #endregion
    }
}
