/*
 * Lets property grids and designers turn text into a vertical alignment value by way of
 * DgtVerticalAlignment.FromString, and reports string as a type it can convert to; every case not
 * handled here falls through to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using RallaVik.Common;
using RallaVik.Script;

namespace RallaVik.Graphics.Design
{
	class DgtVerticalAlignmentConverter : TypeConverter
	{
		public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof (string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}

		public override object ConvertFrom (ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				// Any string, even an empty one, goes to FromString; how unknown text is treated
				// depends on that method.
				return DgtVerticalAlignment.FromString (s);
			}
			// Input that is not a string goes to the base converter, which throws
			// NotSupportedException for types it cannot convert.
			return base.ConvertFrom (context, culture, value);
		}

		public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof (string))
				return true;
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo (ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof (string) &&
				value is DgtVerticalAlignmentConverter)
			{
				DgtVerticalAlignmentConverter align =
					(DgtVerticalAlignmentConverter) value;
				return align.ToString ();
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
