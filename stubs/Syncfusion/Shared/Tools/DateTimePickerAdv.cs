// Stand-in for Syncfusion Windows Forms Tools: DateTimePickerAdv and MaskedEditBox (the Windows Forms
// date picker and masked text box; Value and Text are bindable).
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class DateTimePickerAdv : DateTimePicker
    {
        private bool readOnly;

        public bool ShowDropButton { get; set; } = true;
        public bool EnableNullDate { get; set; }
        public bool EnableNullKeys { get; set; }
        public bool UseEnhancedMenu { get; set; }
        public bool ThemesEnabled { get; set; }
        public string NullString { get; set; }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; Enabled = !value; }
        }
    }

    public class MaskedEditBox : MaskedTextBox
    {
    }
}
