using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RallaVik.Graphics;

namespace RallaVik.Graphics.Design
{
    /// <summary>
    /// Lets the property grid edit DgtColor as text. Parsing is done by DgtColor.FromString
    /// and display by DgtColor.ToString.
    /// </summary>
    internal class DgtColorConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture,
                                           object value)
        {
            string text = value as string;
            // Only string input is parsed here. Any other type goes to the base converter.
            if (text != null)
            {
                return DgtColor.FromString(text);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, 
                                         System.Globalization.CultureInfo culture,
                                         object value, 
                                         Type destinationType)
        {
            // Text is produced only when the value really is a DgtColor. Anything else falls
            // back to the base implementation.
            if (destinationType == typeof(string) && value is DgtColor)
                return ((DgtColor) value).ToString();

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
