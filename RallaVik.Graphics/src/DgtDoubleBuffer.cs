/*
 * Holds a single double-buffering flag as a non-visual object in the model. The flag is saved as
 * one integer and read back through the DoubleBuffered setter, which marks the model modified;
 * ModifyHeader then copies it onto the model's GraphicBuffering setting.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using RallaVik.Data;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// A non-visual DGT object for providing DGT specific double buffering (or not) support.
    /// </summary>
    public class DgtDoubleBuffer : DgtNonVisual, IDgtHeaderModifier
    {
        public const string DgtTypeName = "DOUBLE BUFFER";
    #region Public Properties
        
        [DgtProperty]
        public override string DgtType { get { return DgtTypeName; } }
    
    #endregion Public Properties
    #region Fields
        private bool doubleBuffered;
    #endregion Fields

    #region Public Properties
    
        [Category("Behavior"), Description("Whether double buffering functionality is active for the associated metafile.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DgtProperty]
        public bool DoubleBuffered {
            get { return doubleBuffered; }
            set { 
                // Every assignment, including the one made by Load, calls Dgt.SetModification on
                // the owning model, even when the value is unchanged.
                doubleBuffered = value; 
                Dgt.SetModification(RallaVikModel);
            }
        }
    #endregion Public Properties
    
    #region Implementation of DgtNonVisual
        public override void Save( DgtWriter writer ) {
            writer.WriteHeader(this);
            // Written as 1 or 0; Load treats any non-zero integer as true.
            writer.Write( Convert.ToInt32(DoubleBuffered ) );
        }
        
        public override void Load( DgtReader reader ) {
            int[] data = reader.ReadIntegers(1);
            DoubleBuffered = Convert.ToBoolean(data[0]);
        }
    #endregion Implementation of DgtNonVisual

    #region IDgtHeaderModifier
        public void ModifyHeader( DgtModel model ) {
            // Copies the current flag onto the model's header setting.
            model.GraphicBuffering = DoubleBuffered;
        }
    #endregion IDgtHeaderModifier
}
}
