/*
 * Makes a property grid show only properties that carry DgtPropertyAttribute, by adding that
 * attribute to the caller's filter before asking TypeDescriptor for the value's properties.
 */
using System;
using System.ComponentModel;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Type converter that exposes the properties marked with <see cref="DgtPropertyAttribute"/>.
	/// </summary>
	public class DgtTypeConverter : TypeConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// The caller's filters are kept, and an empty array gives a one-element filter.
			Attribute[] attrList = new Attribute[attributes.Length + 1];
			System.Array.Copy(attributes, 0, attrList, 0, attributes.Length);
			attrList[attributes.Length] = new DgtPropertyAttribute();
			return TypeDescriptor.GetProperties(value, attrList, true);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
