// Stand-in for Syncfusion Essential Diagram: BoundaryConstraintException, thrown when an edit would
// move a node outside the model's page while boundary constraints are on.
using System;

namespace Syncfusion.Windows.Forms.Diagram
{
	public class BoundaryConstraintException : Exception
	{
		public BoundaryConstraintException(string message) : base(message)
		{
		}
	}
}
