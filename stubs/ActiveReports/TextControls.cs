// Stand-in for DataDynamics ActiveReports: the text controls TextBox, Label, CheckBox, Barcode and
// ReportInfo.
using System;
using System.Drawing;
using System.Globalization;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Interfaces;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// A control showing one text in a font, colour and alignment.
    /// </summary>
    public abstract class TextControl : ARControl
    {
        protected TextControl()
        {
            Text = string.Empty;
            Font = new Font("Arial", 10f);
            ForeColor = Color.Black;
        }

        public string Text { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public TextAlignment Alignment { get; set; }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            AddText(page, bounds, RenderText(page, design), Font, ForeColor, Alignment);
        }

        internal virtual string RenderText(Page page, bool design)
        {
            return Text;
        }
    }

    /// <summary>
    /// A text control whose text comes from a data field on each row.
    /// </summary>
    public abstract class BoundTextControl : TextControl, IDataFieldControl
    {
        protected BoundTextControl()
        {
            DataField = string.Empty;
        }

        public string DataField { get; set; }

        public virtual void SetFieldValue(object value)
        {
            Text = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal override string RenderText(Page page, bool design)
        {
            return design && Text.Length == 0 ? DataField : Text;
        }
    }

    public class Label : TextControl
    {
    }

    public class TextBox : BoundTextControl
    {
        public TextBox()
        {
            OutputFormat = string.Empty;
        }

        /// <summary>
        /// A .NET format string for the field value, e.g. "#,##0.00".
        /// </summary>
        public string OutputFormat { get; set; }

        public override void SetFieldValue(object value)
        {
            if (OutputFormat.Length > 0 && value is IFormattable)
            {
                Text = ((IFormattable)value).ToString(OutputFormat, CultureInfo.CurrentCulture);
            }
            else
            {
                base.SetFieldValue(value);
            }
        }
    }

    /// <summary>
    /// Shows its text as the bar code's human readable line.
    /// </summary>
    public class Barcode : BoundTextControl
    {
    }

    public class CheckBox : BoundTextControl
    {
        public bool Checked { get; set; }

        /// <summary>
        /// A boolean, a non-zero number or the text "true" checks the box.
        /// </summary>
        public override void SetFieldValue(object value)
        {
            bool check;
            if (value is bool)
            {
                Checked = (bool)value;
            }
            else if (value is IConvertible && !(value is string) && !(value is DBNull))
            {
                Checked = Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            }
            else
            {
                Checked = value is string && bool.TryParse((string)value, out check) && check;
            }
        }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            float size = Math.Min(0.14f, bounds.Height);
            RectangleF box = new RectangleF(bounds.X, bounds.Y + (bounds.Height - size) / 2, size, size);
            ShapeItem square = new ShapeItem();
            square.Bounds = box;
            square.LineColor = ForeColor;
            square.BackColor = Color.White;
            page.Items.Add(square);
            if (Checked)
            {
                LineItem down = new LineItem();
                down.Bounds = box;
                down.Color = ForeColor;
                down.Weight = 1f;
                page.Items.Add(down);
                LineItem up = new LineItem();
                up.Bounds = new RectangleF(box.X, box.Bottom, box.Width, -box.Height);
                up.Color = ForeColor;
                up.Weight = 1f;
                page.Items.Add(up);
            }
            RectangleF text = new RectangleF(bounds.X + size * 1.5f, bounds.Y, Math.Max(0, bounds.Width - size * 1.5f), bounds.Height);
            AddText(page, text, design && Text.Length == 0 ? DataField : Text, Font, ForeColor, Alignment);
        }
    }

    /// <summary>
    /// Page and run information: {PageNumber}, {PageCount} and {RunDateTime} in FormatString are
    /// replaced (the page count once the run has laid out every page).
    /// </summary>
    public class ReportInfo : TextControl
    {
        internal const string PageCountMarker = "{PageCount}";

        public ReportInfo()
        {
            FormatString = "Page {PageNumber} of {PageCount}";
        }

        public string FormatString { get; set; }

        internal override string RenderText(Page page, bool design)
        {
            if (design)
            {
                return FormatString;
            }
            return FormatString.Replace("{PageNumber}", page.Number.ToString(CultureInfo.CurrentCulture))
                .Replace("{RunDateTime}", DateTime.Now.ToString(CultureInfo.CurrentCulture));
        }
    }
}
