using System;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Interface implemented by objects categorized DgtCategory.Static
	/// and DgtCategory.Dynamic.
	/// </summary>
	public interface IDgtStaticObject : IDgtObject, INode, IServiceProvider, ICloneable, IPropertyContainer
	{
		/// <summary>
		/// Gets/sets the shape layer.  Legal values are in the range from Dgt.MinimumShapeLayer to
		/// Dgt.MaximumShapeLayer.  Attempts to set values outside that range are checked here
		/// and get supplanted by ShapeLayer.
		/// </summary>
		int ShapeLayer { get; set; }

		/// <summary>
		/// Gets/sets the visibility state of the object.
		/// </summary>
		bool Visible { get; set; }

		/// <summary>
		/// Typically called by the model when a non-geometric property has change (i.e. Colors).
		/// This permits implementors to recalculate values derived from those properties.
		/// </summary>
		void UpdateDerivedGeometry();
	}
}
