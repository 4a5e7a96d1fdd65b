/*
 * Lets the property grid and other TypeConverter users turn text into DgtBrushType values and
 * back. Only strings are handled here; every other source or destination type is passed to the
 * base TypeConverter. Parsing goes through DgtBrushType.FromString and formatting through the
 * value's ToString, so a round trip holds only as far as FromString accepts what ToString
 * produces.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace RallaVik.Graphics.Design
{
    /// <summary>
    /// Converts from/to a DgtBrushType.
    /// </summary>
    class DgtBrushTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The as-cast gives null for a null or non-string value, which then goes to
            // base.ConvertFrom.
            string textValue = value as string;
            if (textValue != null)
            {
                return DgtBrushType.FromString(textValue);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A string request for a null value, or for anything that is not a DgtBrushType, falls
            // through to the base converter.
            if (destinationType == typeof(string) && value is DgtBrushType)
            {
                return ((DgtBrushType)value).ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
