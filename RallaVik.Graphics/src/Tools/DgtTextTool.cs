using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
	/// <summary>
	/// Flow Diagram TextTool that handles updating objects with standard updateable
	/// text and updatetable data properties better (sets data values properly). Not
	/// compatible with user defined insertable text. Requires that in the underlying
	/// diagram's DoubleClick event handler there are two conditions that are tested,
	/// first, the object double clicked must be a TextElement or a FlowBasicShape, and
	/// if a FlowBasicShape, that the TextHost object of the shape returns false to
	/// TextHost.HasTextLayout test, indicating that a FlowTextElement is not
	/// collocated with the basic shape (such as in the case of a user-defined
	/// FlowTextElement inside of a basic shape) and just pass control to the
	/// TextTool of the underlying flow diagram.
	/// </summary>
	public class DgtTextTool : TextTool
	{
		/// <summary>Initializes a new instance of the <see cref="TextTool"/> class.</summary>
		public DgtTextTool () : base (typeof (DgtTextTool).Name)
		{}

		/// <summary>Initializes a new instance of the <see cref="TextTool"/> class.</summary>
		/// <param name="name">The name of the Tool.</param>
		public DgtTextTool (string name) : base (name)
		{}

		/// <summary>
		/// When editing ends, the tool deactivates itself so control goes back to the controller.
		/// </summary>
		public override void EndEdit (bool saveChanges)
		{
			base.EndEdit (saveChanges);
			if (Controller != null)
				Controller.DeactivateTool (this);
		}

		protected override void OnDeactivate ()
		{
			// Deactivation while editing saves the edit. EndEdit then calls DeactivateTool again,
			// which presumably does nothing on an already inactive tool; otherwise the two would
			// recurse.
			if (IsEditingText)
				EndEdit(true);
		}
	}
}
