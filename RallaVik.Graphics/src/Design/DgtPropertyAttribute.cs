using System;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Marks a property as a dynamic graphic property.
	/// </summary>
	public class DgtPropertyAttribute : Attribute
	{
		/// <summary>
		/// A marker with no data, placed on the properties that make up a dynamic graphic.
		/// </summary>
		public DgtPropertyAttribute()
		{
		}
	}
}
