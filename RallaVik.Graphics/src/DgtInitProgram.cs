/*
 * Non-visual initialization program that records when it runs in the metafile load sequence and
 * persists that setting together with its script source.
 */
using System.ComponentModel;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
    public class DgtInitProgram : DgtInitProgramBase
    {
        public enum DgtExecutionTime
        {
            Late = 0,
            Early = 1,
            AfterPaint = 2
        }

        public const string DgtTypeName = "INIT PROGRAM";

        DgtExecutionTime executionTime;

        [DgtProperty]
        public override string DgtType => DgtTypeName;


        [Description("Defines when the initialization program is to run during the metafile load sequence.")]
        [DgtProperty]
        public DgtExecutionTime ExecutionTime
        {
            get => executionTime;
            set
            {
                // Each assignment, including the one made in Load, is passed to
                // Dgt.SetModification along with the owning model.
                executionTime = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            // The execution time is written as a one-element integer array, matching the
            // ReadIntegers(1) call in Load.
            writer.Write(new[] { (int)ExecutionTime });
            writer.Write((string)InitializationScript);
        }

        /// <summary>
        /// Values must be read in the order Save writes them after the header: the single integer
        /// first, then the script text.
        /// </summary>
        public override void Load(DgtReader reader)
        {
            var temp = reader.ReadIntegers(1);
            ExecutionTime = (DgtExecutionTime)temp[0];
            InitializationScript.SourceCode = reader.ReadString();
        }
    }
}
