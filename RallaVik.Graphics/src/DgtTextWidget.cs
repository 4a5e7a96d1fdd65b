/*
 * Base class for diagram widgets that draw a text label inside a shaded panel. Font family, size
 * and style live in a Syncfusion FontStyle that each constructor creates for the instance. Bold,
 * Italic and Underlined pass straight through to it, and TextHeight converts VDC units to pixels
 * before resizing it. State is persisted three ways: .NET serialization through GetObjectData and
 * the serialization constructor, a packed integer header through Write/Load, and string data (font
 * name and the two color scripts) through WriteBaseStringData/ReadBaseStringData. Draw pushes the
 * widget matrix, paints the frame, and then draws DrawingLabel clipped to the panel in the color
 * held by LineStyle.LineColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Diagram;

using RallaVik.Script;

using Convert = System.Convert;
using FontStyle = Syncfusion.Windows.Forms.Diagram.FontStyle;

namespace RallaVik.Graphics
{
    using Design;

    /// <summary>
    /// GUI widgets which display text.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DgtTypeConverter))]
    [DefaultProperty("TextColorScript")]
    public abstract class DgtTextWidget : DgtWidget
    {
        public const int DefaultTextHeight = 800; // inch/100 000
        /// <summary>
        /// Number of integer slots this class fills before any subclass fields: four bounds values
        /// plus the six text fields listed above Write, so "field 0: TextHeight" sits at absolute
        /// index 4.
        /// </summary>
        public const int TextWidgetIntegerHeaderSize = 10;

        // Data members
        private bool defaultFocus = false;
        /// <summary>
        /// Only the font's FontName is persisted; the Font setter is what pushes the family into
        /// fontStyle.
        /// </summary>
        private DgtFont dgtFont;
        private FontStyle fontStyle;
        private bool strikeout = false;

        /// <summary>
        /// Only the script's SourceCode is persisted and copied; instances are rebuilt from that
        /// text.
        /// </summary>
        private Metascript textColorScript = (Metascript)"RETURN Black;";

        private int textHeight = DefaultTextHeight;

        public DgtTextWidget()
        {
            Initialize();
        }

        public DgtTextWidget(PointF[] points)
            : base(points)
        {
            Initialize();
        }

        /// <summary>
        /// The font reference is shared with obj, the script is rebuilt from its source text, and
        /// fontStyle is a fresh one bound to this instance rather than obj's.
        /// </summary>
        public DgtTextWidget(DgtTextWidget obj)
            : base(obj)
        {
            defaultFocus = obj.defaultFocus;
            dgtFont = obj.dgtFont; // backward-incompatible serialization - but FontStyle cannot be serialized...
            strikeout = obj.strikeout;
            textHeight = obj.textHeight;
            textColorScript = (Metascript)obj.textColorScript.SourceCode;
            fontStyle = new FontStyle(this);
        }


        // INTEGER HEADER FIELDS:
        // 0: TextHeight
        // 1: Bold
        // 2: Italic
        // 3: Underlined
        // 4: StrikeOut
        // 5: DefaultFocus
        protected override void Write(DgtWriter writer, params int[] header)
        {
            // Example: a subclass passing a 3-element header gets a 13-element array, with its own
            // values at indices 10 to 12.
            int[] temp = new int[header.Length + TextWidgetIntegerHeaderSize];
            temp[0] = TopLeftX;
            temp[1] = TopLeftY;
            temp[2] = BottomRightX;
            temp[3] = BottomRightY;
            temp[4] = TextHeight;
            temp[5] = Convert.ToInt32(Bold);
            temp[6] = Convert.ToInt32(Italic);
            temp[7] = Convert.ToInt32(Underlined);
            temp[8] = Convert.ToInt32(strikeout);
            temp[9] = Convert.ToInt32(DefaultFocus);
            // Subclass header values go after the ten slots owned by this class, so Load must read
            // them from index 10 on.
            Array.Copy(header, 0, temp, TextWidgetIntegerHeaderSize, header.Length);
            writer.Write(temp);
        }

        private void Initialize()
        {
            // This must run before any font-related setter, because TextHeight, Bold, Italic and
            // Underlined all go through fontStyle.
            fontStyle = new FontStyle(this);
            LineStyle.LineColor = Color.Black; // Be sure it gets set - TextColorScript sets LineColor by default
        }

        #region Serialization

        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("defaultFocus", defaultFocus);
            // The serialization constructor turns this name back into a DgtFont by casting the
            // string.
            info.AddValue("dgtFont", dgtFont.FontName); // FontStyle cannot be serialized...
            info.AddValue("strikeout", strikeout);
            info.AddValue("textHeight", textHeight);
            info.AddValue("textColorScript", textColorScript.SourceCode);
        }

        protected DgtTextWidget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Fields are assigned directly here. Unlike the property setters, this does not apply
            // the font family or pixel size to the new FontStyle.
            defaultFocus = info.GetBoolean("defaultFocus");
            dgtFont = (DgtFont)info.GetString("dgtFont");
            strikeout = info.GetBoolean("strikeout");
            textHeight = info.GetInt32("textHeight");
            textColorScript = (Metascript)info.GetString("textColorScript");
            fontStyle = new FontStyle(this);
        }

        #endregion

        public FontStyle FontStyle
        {
            get
            {
                return fontStyle;
            }
        }

        // INTEGER HEADER FIELDS:
        // 0: TextHeight
        // 1: Bold
        // 2: Italic
        // 3: Underlined
        // 4: StrikeOut
        // 5: DefaultFocus
        protected override void Load(int[] values)
        {
            // Indices 4 to 9 mirror the order used by Write. TextHeight goes through its setter,
            // so the value is checked and the font is resized.
            base.Load(values);
            TextHeight = values[4];
            Bold = Convert.ToBoolean(values[5]);
            Italic = Convert.ToBoolean(values[6]);
            Underlined = Convert.ToBoolean(values[7]);
            // Strikeout has no property, so it is set on the field and never reaches fontStyle.
            strikeout = Convert.ToBoolean(values[8]);
            DefaultFocus = Convert.ToBoolean(values[9]);
        }

        [DgtProperty]
        [Description("The height of the widget text in VDC units.")]
        [DefaultValue(DefaultTextHeight)]
        [Category("Bounds")]
        public int TextHeight
        {
            get
            {
                return textHeight;
            }
            set
            {
                // The checked result, not the raw input, is what gets converted to pixels and
                // stored. The font is resized before SetInt records the new height.
                value = Dgt.CheckSetVdcUnits(textHeight, value);
                Dgt.SetPixelFontSize(fontStyle, RallaVikModel.GetPixelY(value));
                SetInt("TextHeight", ref textHeight, value);
            }
        }

        #region Appearance

        [Description("Whether the text is drawn in a bold typeface.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        [DgtProperty]
        public bool Bold
        {
            get
            {
                return FontStyle.Bold;
            }
            set
            {
                // There is no backing field: the FontStyle is the only store for this flag, and it
                // persists through the integer header.
                FontStyle.Bold = value;
            }
        }

        [DgtProperty]
        [Description("Whether the text is drawn in an italic typeface.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool Italic
        {
            get
            {
                return FontStyle.Italic;
            }
            set
            {
                FontStyle.Italic = value;
            }
        }

        [Category("Appearance")]
        [DgtProperty]
        [Description("Whether the text is drawn underlined.")]
        [DefaultValue(false)]
        public bool Underlined
        {
            get
            {
                return FontStyle.Underline;
            }
            set
            {
                FontStyle.Underline = value;
            }
        }

        #endregion


        #region Behavior

        [Category("Behavior")]
        [DefaultValue(false)]
        [DgtProperty]
        [Description("Whether the widget gets keyboard focus by default.")]
        public bool DefaultFocus
        {
            get
            {
                return defaultFocus;
            }
            set
            {
                // Plain field assignment with no PropertyEventArgs, unlike TextHeight and
                // TextColorScript.
                defaultFocus = value;
            }
        }

        #endregion

        #region Design

        [DgtProperty]
        [DefaultValue("Times")]
        [Description("The font the widget text is displayed in.")]
        [Category("Appearance")]
        public DgtFont Font
        {
            get
            {
                return dgtFont;
            }
            set
            {
                dgtFont = value;
                // Keeps the rendering font family in step with the stored font.
                Dgt.SetFontFamily(fontStyle, dgtFont);
            }
        }

        [DgtProperty]
        [Description("A metascript which dynamically defines what color to display the widget text in.")]
        [DefaultValue("RETURN Black;")]
        public Metascript TextColorScript
        {
            get
            {
                return textColorScript;
            }
            set
            {
                // The previous script is kept so the change event can report old and new values.
                object temp = textColorScript;
                textColorScript = value;
                // This reads the property after assignment, so the color comes from the new
                // script, with DefaultTextColor as the fallback. Draw later uses this LineColor as
                // the text brush.
                LineStyle.LineColor = Dgt.GetRepresentativeColor(RallaVikModel, TextColorScript, DefaultTextColor); // To display the property in the grid...
                OnPropertyChanged(new PropertyEventArgs(this, "TextColorScript", temp, textColorScript));
            }
        }

        #endregion


        #region String data

        protected override void WriteBaseStringData(DgtWriter writer)
        {
            // Write order is font name, text color script, then background script, and
            // ReadBaseStringData reads the same order.
            writer.Write(Font.FontName);
            writer.Write((string)TextColorScript);
            writer.Write((string)BackgroundColorScript);
        }

        protected virtual void ReadBaseStringData(DgtReader reader)
        {
            // Setters are used so the font family and the representative LineColor are refreshed
            // on load.
            Font = (DgtFont)reader.ReadString();
            TextColorScript = (Metascript)reader.ReadString();
            BackgroundColorScript = (Metascript)reader.ReadString();
        }

        #endregion


        public override void Draw(System.Drawing.Graphics graphics)
        {
            if (Visible)
            {
                // The transform is reset to the view matrix on every draw. Push prepends the
                // widget matrix and must be paired with the Pop below.
                graphics.Transform = Global.ViewMatrix;
                Matrix matrix = Global.MatrixStack.Push(this.matrix, MatrixOrder.Prepend);

                // The path is cloned so that transforming it does not alter the stored grfxPath.
                using (GraphicsPath path = (GraphicsPath)grfxPath.Clone())
                {
                    path.Transform(matrix);
                    RectangleF rect = Dgt.GetRectangle(path.GetBounds(), PixelIndentFor3D);
                    // Frame
                    DgtPaint.DrawShadedPanel(graphics, rect, FillStyle.Color, false, PixelIndentFor3D, false);
                    SolidBrush textBrush = new SolidBrush(LineStyle.LineColor);
                    System.Drawing.Font font = FontStyle.CreateFont();
                    // Text is inset 2 from the frame and clipped so that long labels do not paint
                    // over the border.
                    RectangleF textBounds = Dgt.GetRectangle(rect, 2);
                    graphics.SetClip(textBounds);
                    graphics.DrawString(DrawingLabel, font, textBrush, textBounds);
                    graphics.ResetClip();
                    // The font and brush are created on every draw and are disposed here.
                    font.Dispose();
                    textBrush.Dispose();
                }
                Global.MatrixStack.Pop();
            }
        }
    }
}
