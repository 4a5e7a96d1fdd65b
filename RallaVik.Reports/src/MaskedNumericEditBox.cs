using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace RallaVik.Reports
{
    /// <summary>
    /// A masked edit box for numbers whose value can be bound as a decimal.
    /// </summary>
    public class MaskedNumericEditBox : Syncfusion.Windows.Forms.Tools.MaskedEditBox
    {
        /// <summary>
        /// Constructs a numeric edit box; the value is read without the mask's prompt characters.
        /// </summary>
        public MaskedNumericEditBox()
        {
            this.TextMaskFormat = MaskFormat.IncludeLiterals;
        }

        /// <summary>
        /// Gets or sets the value shown; text that is not a number reads as 0.
        /// </summary>
        [Bindable(true)]
        public decimal DecimalValue
        {
            get
            {
                decimal value;
                if (decimal.TryParse(this.Text.Replace(" ", string.Empty), NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                {
                    return value;
                }
                return 0m;
            }
            set
            {
                this.Text = value.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Raised when the value changes, so that a binding writes it back.
        /// </summary>
        public event EventHandler DecimalValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (this.DecimalValueChanged != null)
            {
                this.DecimalValueChanged(this, e);
            }
        }
    }
}
