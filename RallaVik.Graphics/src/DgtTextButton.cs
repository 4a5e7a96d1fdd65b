/*
 * Clickable text widget that draws a shaded 3D panel with its label centred on it, and carries two
 * metascripts: one run on click and one whose non-zero result disables the button. Its state
 * travels three ways that must agree field by field: the copy constructor, the serialization pair
 * (GetObjectData and the protected constructor), and the Dgt file pair (Save and Load).
 */
namespace RallaVik.Graphics
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Text;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Syncfusion.Windows.Forms.Diagram;

    using RallaVik.Common;
    using RallaVik.Script;
    using RallaVik.Graphics.Design;
    using System.Drawing.Design;

    /// <summary>
    /// Represents a dynamic graphics button.
    /// </summary>
    [Serializable]
    [DefaultProperty( "ActionScript" )]
    public class DgtTextButton : DgtTextWidget
    {
        /// <summary>
        /// Name of the DgtType of this class (used with the DgtFactory).
        /// </summary>
        public const string DgtTypeName = "TEXT BUTTON";


        /// <summary>
        /// These fields take string literals here and strings in the constructors, so Metascript
        /// has an implicit conversion from string. The defaults match the DefaultValue attributes
        /// on the script properties.
        /// </summary>
        private Metascript actionScript = "RETURN;";
        private Metascript disableScript = "RETURN 0;";
        private string textLabel = "Button";




        public DgtTextButton() { }

        public DgtTextButton(PointF[] points)
            : base(points) { }

        /// <summary>
        /// The scripts are rebuilt from their source text instead of sharing the source button's
        /// Metascript references.
        /// </summary>
        public DgtTextButton(DgtTextButton obj)
            : base(obj)
        {
            this.textLabel = obj.textLabel;
            this.actionScript = obj.actionScript.SourceCode;
            this.disableScript = obj.disableScript.SourceCode;
        }

        /// <summary>
        /// Reads back the three keys written by GetObjectData, so the key names must stay in step
        /// with it.
        /// </summary>
        protected DgtTextButton(SerializationInfo info, StreamingContext context)
            :base(info, context)
        {
            textLabel = info.GetString( "textLabel" );
            actionScript = info.GetString( "actionScript" );
            disableScript = info.GetString( "disableScript" );
        }




        protected override bool DefaultEzEngable { get { return true; } }


        /// <summary>
        /// Text label to be displayed on the face of the button.
        /// </summary>
        [DgtProperty]
        [Description("The text label to be displayed on the button.")]
        [DefaultValue( "" )]
        [Category("Appearance")]
        public string TextLabel
        {
            get 
            {
                // StringTool.IsDefined decides whether the stored label counts as set; otherwise
                // an empty string is returned in place of the field.
                if( StringTool.IsDefined( this.textLabel ) )
                {
                    return this.textLabel;
                }

                return "";
            }
            set
            {
                // SetString gets the property name and the field by reference, so the base class
                // performs the assignment.
                SetString( "TextLabel", ref this.textLabel, value );
            }
        }


        [Description("A metascript which is executed when a user clicks on this button.")]
        [DgtProperty]
        [DefaultValue("RETURN;")]
        public Metascript ActionScript
        {
            get { return actionScript; }
            set { SetScript("ActionScript", ref actionScript, value); }
        }


        [DgtProperty]
        [DefaultValue("RETURN 0;")]
        [Description("A metascript which determines whether the button is disabled. The script should return non-zero to disable the button and zero to enable the button.")]
        public Metascript DisableScript
        {
            get { return disableScript;}
            set { SetScript( "DisableScript", ref disableScript, value );}
        }


        public override DgtColor DefaultBackgroundColor
        {
            get { return DgtColor.Grey; }
        }

        protected override string DrawingLabel
        {
            get { return TextLabel; }
        }





        // 
        // File I/O
        // 
        [DgtProperty]
        [Category("Misc")]
        [Description("The type of dynamic graphic object.")]
        public override string DgtType
        {
            get { return DgtTextButton.DgtTypeName; }
        }

        /// <summary>
        /// Write order is header, base integers, base strings, label, action script, disable
        /// script. Load reads the same sequence after the header, so any change must be made in
        /// both.
        /// </summary>
        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            Write(writer);
            WriteBaseStringData( writer );
            writer.Write(TextLabel);
            writer.Write((string)ActionScript);
            writer.Write((string)DisableScript);
        }

        public override void Load(DgtReader reader)
        {
            // Exactly TextWidgetIntegerHeaderSize integers are read before they are applied, so
            // the reader is positioned at the strings even if applying them fails.
            int[] ints = reader.ReadIntegers(TextWidgetIntegerHeaderSize);
            List<Exception> errorsEncountered = null;
            // A failure while applying the integers is held back so the string fields are still
            // read and assigned. The first held exception is rethrown only at the end, once the
            // stream has been consumed as far as this object goes.
            try
            {
                Load(ints);
            }
            catch (Exception exc)
            {
                errorsEncountered = new List<Exception>();
                errorsEncountered.Add(exc);
            }

            this.ReadBaseStringData( reader );
            this.TextLabel = reader.ReadString();
            // The scripts are updated in place through SourceCode rather than replaced.
            ActionScript.SourceCode = reader.ReadString();
            DisableScript.SourceCode = reader.ReadString();
            if (errorsEncountered != null && errorsEncountered.Count > 0)
            {
                throw errorsEncountered[0];
            }
        }

        public override object Clone()
        {
            return new DgtTextButton( this );
        }

        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue( "textLabel", this.textLabel );
            info.AddValue( "actionScript",  this.actionScript.SourceCode );
            info.AddValue( "disableScript", this.disableScript.SourceCode );
        }





        public override void Draw(Graphics graphics)
        {
            if( Visible )
            {
                // Starts from the view matrix and pushes this object's matrix prepended. The
                // combined transform returned by Push positions the path, and the Pop at the end
                // restores the stack.
                graphics.Transform = Global.ViewMatrix;
                Matrix myTM = Global.MatrixStack.Push( this.matrix, MatrixOrder.Prepend );
                // Cloning the path keeps the stored grfxPath untouched by the transform, and using
                // disposes the clone.
                using( GraphicsPath path = (GraphicsPath)this.grfxPath.Clone() )
                {
                    path.Transform( myTM );

                    RectangleF rect = Dgt.GetRectangle( path.GetBounds(), PixelIndentFor3D );

                    DgtPaint.DrawShadedPanel(graphics, rect, this.FillStyle.Color, true, PixelIndentFor3D, false );

                    #region Draw Button Label

                    SolidBrush textBrush = new SolidBrush(this.LineStyle.LineColor);
                    Font drawFont = FontStyle.CreateFont();
                    // The label box is derived from the panel rectangle with 2.0 through the same
                    // helper. Clipping to it stops long labels from drawing past the button face.
                    RectangleF boundingRectangle = Dgt.GetRectangle(rect, 2.0f );

                    StringFormat strFormat = new StringFormat(StringFormat.GenericDefault);
                    strFormat.Alignment = StringAlignment.Center;
                    strFormat.LineAlignment = StringAlignment.Center;

                    graphics.SetClip(boundingRectangle);
                    graphics.DrawString( DrawingLabel, drawFont, textBrush, boundingRectangle, strFormat);
                    graphics.ResetClip();

                    drawFont.Dispose();
                    textBrush.Dispose();

                    #endregion
                }
                Global.MatrixStack.Pop();
            }
        }

    }
}
