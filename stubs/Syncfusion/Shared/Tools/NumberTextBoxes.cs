// Stand-in for Syncfusion Windows Forms Tools: IntegerTextBox and DoubleTextBox, text boxes whose
// number (IntegerValue / DoubleValue, bindable) follows the text typed, kept between MinValue and
// MaxValue (IntegerTextBox: brought into range when it is validated, so any number can be typed).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class IntegerTextBox : TextBox, ISupportInitialize
    {
        private long integerValue;

        public long MinValue { get; set; } = long.MinValue;
        public long MaxValue { get; set; } = long.MaxValue;
        /// <summary>
        /// Only stored in this stub; Syncfusion's box shows this text when its value is null.
        /// </summary>
        public string NullString { get; set; }
        public bool NegativeInputPendingOnSelectAll { get; set; }

        public event EventHandler IntegerValueChanged;

        public long IntegerValue
        {
            get { return integerValue; }
            set
            {
                integerValue = Math.Max(MinValue, Math.Min(MaxValue, value));
                string text = integerValue.ToString(CultureInfo.CurrentCulture);
                if (Text != text)
                {
                    Text = text;
                }
                if (IntegerValueChanged != null)
                {
                    IntegerValueChanged(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            long value;
            if (long.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) && value != integerValue)
            {
                integerValue = value;
                if (IntegerValueChanged != null)
                {
                    IntegerValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Brings the typed number into range (and the text back to it) when the value is taken.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            IntegerValue = integerValue;
            base.OnValidating(e);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class DoubleTextBox : TextBox, ISupportInitialize
    {
        private double doubleValue;

        public double MinValue { get; set; } = double.MinValue;
        public double MaxValue { get; set; } = double.MaxValue;
        public int NumberDecimalDigits { get; set; } = 2;
        public string NullString { get; set; }
        public bool NegativeInputPendingOnSelectAll { get; set; }

        public event EventHandler DoubleValueChanged;

        public double DoubleValue
        {
            get { return doubleValue; }
            set
            {
                doubleValue = Math.Max(MinValue, Math.Min(MaxValue, value));
                double shown;
                if (!double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out shown) || shown != doubleValue)
                {
                    Text = doubleValue.ToString("F" + NumberDecimalDigits, CultureInfo.CurrentCulture);
                }
                if (DoubleValueChanged != null)
                {
                    DoubleValueChanged(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            double value;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value != doubleValue)
            {
                DoubleValue = value;
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
