// Stand-in for DataDynamics ActiveReports: RichTextBox, a control showing rich text (RTF) whose
// "[!Field]" markers a report fills with field values.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
    public class RichTextBox : TextControl
    {
        private string rtf;

        public RichTextBox()
        {
            RTF = ToRtf(string.Empty);
        }

        /// <summary>
        /// The rich text. Pages show its plain text in the control's font.
        /// </summary>
        public string RTF
        {
            get { return rtf; }
            set
            {
                rtf = value ?? ToRtf(string.Empty);
                Text = ToPlainText(rtf);
            }
        }

        /// <summary>
        /// Puts a bullet before each paragraph.
        /// </summary>
        public bool Bullets { get; set; }

        /// <summary>
        /// The left indent of the paragraphs, in inches.
        /// </summary>
        public float Indent { get; set; }

        /// <summary>
        /// Text is not edited in place, so no text is ever selected: the selection formats below
        /// apply to the whole text.
        /// </summary>
        public int SelectionLength
        {
            get { return 0; }
        }

        public Color SelectionColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }

        public Font SelectionFont
        {
            get { return Font; }
            set { Font = value; }
        }

        /// <summary>
        /// Replaces every "[!fieldName]" in the text by the value.
        /// </summary>
        public void ReplaceField(string fieldName, string value)
        {
            RTF = RTF.Replace("[!" + fieldName + "]", Escape(value));
        }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            string text = Text;
            if (Bullets)
            {
                text = "\u2022 " + text.Replace("\n", "\n\u2022 ");
            }
            RectangleF indented = new RectangleF(bounds.X + Indent, bounds.Y, Math.Max(0, bounds.Width - Indent), bounds.Height);
            AddText(page, indented, text, Font, ForeColor, Alignment);
        }

        private static string ToRtf(string text)
        {
            return @"{\rtf1\ansi " + Escape(text) + "}";
        }

        internal static string Escape(string text)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    result.Append('\\').Append(c);
                }
                else if (c == '\n')
                {
                    result.Append(@"\par ");
                }
                else if (c > 127)
                {
                    result.Append(@"\u").Append((int)(short)c).Append('?');
                }
                else if (c != '\r')
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// The text of RTF: destinations such as font and colour tables are dropped, \par and \line
        /// end lines, \'hh and \uN give their characters.
        /// </summary>
        private static string ToPlainText(string rtf)
        {
            // Escaped \\, \{ and \} are parked on private-use characters while the markup goes.
            string text = rtf.Replace(@"\\", "\uE000").Replace(@"\{", "\uE001").Replace(@"\}", "\uE002");
            text = Regex.Replace(text, @"\{\\(\*|fonttbl|colortbl|stylesheet|info)[^{}]*(\{[^{}]*\}[^{}]*)*\}", string.Empty);
            text = Regex.Replace(text, @"\\(par|line)\b ?", "\uE003");
            text = Regex.Replace(text, @"\\'([0-9a-fA-F]{2})", m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
            text = Regex.Replace(text, @"\\u(-?\d+)\??", m => ((char)(short)int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToString());
            text = Regex.Replace(text, @"\\[a-zA-Z]+-?\d* ?|[{}\r\n]", string.Empty);
            return text.Replace('\uE000', '\\').Replace('\uE001', '{').Replace('\uE002', '}').Replace('\uE003', '\n').Trim('\n');
        }
    }
}
