/*
 * Lets a host that uses TypeConverter, such as the property grid, turn text into a
 * DgtHorizontalAlignment. Any string source is accepted and handed to
 * DgtHorizontalAlignment.FromString, and string is reported as a valid target. Every other source
 * or destination type, and any value the string branches do not handle, falls through to the base
 * TypeConverter, which supplies the standard behaviour and exceptions.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace RallaVik.Graphics.Design
{
	internal class DgtHorizontalAlignmentConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if(sourceType == typeof(string))
			{
				return true;
			}
			else
			{
				return base.CanConvertFrom (context, sourceType);
			}
		}

		public override object ConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value)
		{
			string strVal = value as string;
			if(strVal != null)
			{
				return DgtHorizontalAlignment.FromString(strVal);
			}
			else
			{
				return base.ConvertFrom (context, culture, value);
			}
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				return true;
			}
			else
			{
				return base.CanConvertTo (context, destinationType);
			}
		}

		public override object ConvertTo(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value,
			Type destinationType)
		{
			if(destinationType == typeof(string) && value is DgtHorizontalAlignmentConverter)
			{
				DgtHorizontalAlignmentConverter converter = (DgtHorizontalAlignmentConverter)value;
				return converter.ToString ();
			}

			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
