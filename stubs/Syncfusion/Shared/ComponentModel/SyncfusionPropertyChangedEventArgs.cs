// Stand-in for Syncfusion ComponentModel: the property-changed event of Syncfusion components.
using System.ComponentModel;

namespace Syncfusion.ComponentModel
{
    public class SyncfusionPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public SyncfusionPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void SyncfusionPropertyChangedEventHandler(object sender, SyncfusionPropertyChangedEventArgs e);
}
