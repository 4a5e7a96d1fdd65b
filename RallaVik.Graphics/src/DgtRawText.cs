/*
 * Keeps an object's body as raw text instead of parsing it. Load collects lines until the reader
 * runs out or a line looks like the next object's header; that line is pushed back so the next
 * object can read it. Save writes the header and then the stored text. DgtMenuBar uses this base
 * as the "MENU BAR" type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Xml.Serialization;
using RallaVik.Graphics.Design;
using RallaVik.Common;

namespace RallaVik.Graphics
{
    public abstract class DgtRawText : DgtNonVisual
    {
        private string text;

        [Description("The raw DGT file text used to defined this metafile object (excluding the object header line). Don't edit this raw text unless you are familiar with the dgt metafile format.")]
        [Category("Misc")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(DgtTextEditor), typeof(UITypeEditor))]
        [DgtProperty]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // Every assignment, including the one at the end of Load, reports a modification
                // on the model.
                this.text = value;
                Dgt.SetModification(RallaVikModel);
            }
        }

        public override void Load(DgtReader reader)
        {

            string str;
            int count = 0;
            StringBuilder sb = new StringBuilder();
            do
            {
                str = reader.ReadRawStringLine();
                if (str != null)
                {
                    // A header-like line belongs to the next object. It is pushed back unread, and
                    // str is set to null so the loop condition ends the loop.
                    if (CouldBeDgtHeader(str))
                    {
                        reader.UndoReadRawStringLine(str);
                        str = null;  
                        continue;
                    }
                    
                    // A newline goes between lines, never after the last. For example, the lines
                    // "A" and "B" become "A", a newline, then "B".
                    if (count > 0)
                        sb.Append(Environment.NewLine);
                    count++;
                    sb.Append(str);
                }
            }
            while (str != null);
            this.Text = sb.ToString();
        }

        /// <summary>
        /// Returns true when the line contains a colon and every character before the first colon
        /// is uppercase or whitespace. For example, "MENU BAR:" is true, "Menu:" is false, and
        /// "LINE2:" is false because digits are not uppercase. A line starting with a colon is
        /// true, since its prefix is empty.
        /// </summary>
        private bool CouldBeDgtHeader(string line)
        {
            if (line == null)
                return false;
            var pos = line.IndexOf(':');
            if (pos < 0)
                return false;
            for (int i = 0; i < pos; i++)
            {
                if (!Char.IsUpper(line, i) && !Char.IsWhiteSpace(line, i))
                    return false;
            }
            return true;
        }

        public override void Save(DgtWriter writer)
        {
            writer.WriteHeader(this);
            // The stored text, which may hold newlines from Load, is written in a single raw-line
            // call.
            writer.WriteRawLine(this.Text);
        }
    }

    public class DgtMenuBar : DgtRawText
    {
        /// <summary>
        /// Returned by DgtType.
        /// </summary>
        public const string DgtTypeName = "MENU BAR";

        public override string DgtType
        {
            get
            {
                return DgtTypeName;
            }
        }
    }
}
