/*
 * A rectangle drawing tool that creates shapes of a type given at construction, passing the drawn
 * points to that type's constructor. The tool also takes the type's name.
 */
using System;
namespace RallaVik.Graphics.Tools {
	using System.Windows.Forms;
	using System.Drawing;
	
	using Syncfusion.Windows.Forms.Diagram;

	using RallaVik.Common;

	public class DgtRectangleTypeTool : RectangleTool {
		/// <summary>
		/// The constructor always replaces this initial value with the given type.
		/// </summary>
		private readonly Type completionType = typeof(Syncfusion.Windows.Forms.Diagram.Rectangle);
		public DgtRectangleTypeTool(Type type) : base(type.Name) {
			Name = type.Name;
			ShapeFactory = new ShapeFactory(FactoryMethod);
			this.completionType = type;
		} // constructor
		private Shape FactoryMethod(PointF[] pts) {
			// The type needs a public constructor taking a PointF array and must derive from
			// Shape, or this call or the cast throws.
			return (Shape) System.Activator.CreateInstance(completionType, new Object[]{pts});
		} // FactoryMethod
	} // DgtRectangleTypeTool
} // Tools
