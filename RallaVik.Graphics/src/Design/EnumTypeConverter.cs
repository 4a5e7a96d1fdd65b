using System;
using System.ComponentModel;
using System.Globalization;
using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Shows enumeration values in the property grid with spaced title case names, for example
	/// EditLine as "Edit Line", and reads them back with or without the spaces.
	/// </summary>
	public class EnumTypeConverter : EnumConverter
	{
		public EnumTypeConverter (Type type) : base (type)
		{
		}

		public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType (value))
			{
				return StringTool.SpacedTitleCase (value.ToString ());
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
			{
				return Enum.Parse (EnumType, text.Replace (" ", ""), true);
			}
			return base.ConvertFrom (context, culture, value);
		}
	}
}
