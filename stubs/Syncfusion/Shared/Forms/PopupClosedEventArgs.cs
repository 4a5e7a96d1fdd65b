// Stand-in for Syncfusion Windows Forms: PopupClosedEventArgs, raised when a drop-down closes, with
// how it closed (PopupCloseType).
using System;

namespace Syncfusion.Windows.Forms
{
    public enum PopupCloseType
    {
        /// <summary>An entry was picked.</summary>
        Done,
        /// <summary>The drop-down was dismissed without a pick.</summary>
        Canceled
    }

    public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);

    public class PopupClosedEventArgs : EventArgs
    {
        public PopupClosedEventArgs(PopupCloseType popupCloseType)
        {
            PopupCloseType = popupCloseType;
        }

        public PopupCloseType PopupCloseType { get; }
    }
}
