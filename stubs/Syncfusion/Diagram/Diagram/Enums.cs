// Stand-in for Syncfusion Essential Diagram: the enumerations the diagram, its styles and its view use.
// Where the program's files use two spellings of a value, both are declared with the same number.
using System;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>How the view grid is drawn.</summary>
	public enum GridStyle
	{
		Point,
		Line,
		Lines = Line
	}

	/// <summary>How a shape's interior is filled.</summary>
	public enum FillStyleType
	{
		Solid,
		SolidFill = Solid,
		LinearGradient,
		Hatch,
		Texture
	}

	/// <summary>How the model's background is painted.</summary>
	public enum BackgroundStyleType
	{
		Empty,
		Solid,
		SolidFill = Solid,
		LinearGradient,
		Texture
	}

	/// <summary>Units of the rulers.</summary>
	public enum MeasurementsUnit
	{
		Pixels,
		Pixel = Pixels,
		Inch,
		Inches = Inch,
		Millimeters,
		Centimeters,
		Points
	}

	/// <summary>Which handles a selected node shows.</summary>
	public enum HandleEditMode
	{
		Resize,
		Rotate,
		Vertex,
		EditSelected,
		ExplicitFixedHandles
	}
}
