using System;
using System.Runtime.Serialization;
using System.Drawing;
using RallaVik.Data;
using RallaVik.Graphics.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using RallaVik.Script;
using System.Windows.Forms;
using System.ComponentModel.Design;
namespace RallaVik.Graphics
{
    [Serializable]
    [TypeConverter(typeof(DgtTypeConverter))]
    public class DgtRadioButton : DgtCheckBox
    {
                //----------------------------------------------------------------------------
		// Constructors/destructor
		//----------------------------------------------------------------------------
		#region Constructors

                public DgtRadioButton()
                    : base()
                {
                }

                public DgtRadioButton (PointF[] points)
                    : base(points)
                {
                }

                public DgtRadioButton(DgtRadioButton obj)
                    : base(obj)
                {
                }

                /// <summary>
                /// This constructor is used when restoring the element from saved state.
                /// </summary>
                protected DgtRadioButton(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

  
		#endregion

		//----------------------------------------------------------------------------
		// Public properties
		//----------------------------------------------------------------------------
	    #region Public properties
                [DgtProperty]
                [Description("The type of dynamic graphic object.")]
                [Category("Misc")]
                public override string DgtType
                {
                    get { return DgtTypeName; }
                }
    
                 public const string DgtTypeName = "RADIO BUTTON";



		#endregion

		//----------------------------------------------------------------------------
		// Public methods
		//----------------------------------------------------------------------------
		#region Public methods
        
                public override object Clone()
                {
                    // Copying through the copy constructor keeps the clone a radio button rather
                    // than a check box.
                    return new DgtRadioButton(this);
                }
    
		#endregion

		//----------------------------------------------------------------------------
		// Protected methods
		//----------------------------------------------------------------------------
		#region Protected methods

            protected override void DrawCheckButton(System.Drawing.Graphics graphics, RectangleF buttonArea)
            {
                // The circle's diameter is 70% of the button width. For a width of 20 that gives a
                // diameter of 14 and an offset of (20 - 14) / 2 = 3 on each side.
                float width = buttonArea.Width * 0.7F;
                float position = (buttonArea.Width - width) / 2.0F;

                // Both offsets and both sides come from the width alone, so the circle is centred
                // only when the area is square. The area's height is not used.
                RectangleF circleArea = new RectangleF(
                    buttonArea.X + position,
                    buttonArea.Y + position,
                    width,
                    width);

                // A new pen is made from the owner's line style on every draw and disposed once
                // the circle is drawn.
                using (Pen pen = this.LineStyle.CreatePen())
                {
                    graphics.DrawEllipse(pen, circleArea);
                }
            }

		#endregion
	}
}
