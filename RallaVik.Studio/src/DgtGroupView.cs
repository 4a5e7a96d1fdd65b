namespace RallaVik.Studio
{
	using System.Windows.Forms;

	using RallaVik.Common;
	using RallaVik.Graphics;
	using Syncfusion.Windows.Forms.Tools;
	using Syncfusion.Windows.Forms.Diagram;
	using Syncfusion.Windows.Forms.Diagram.Controls;
	using Syncfusion.Windows.Forms.Edit;

	/// <summary>
	/// Palette view that starts a copy drag of the selected part's shapes when the mouse moves
	/// after a press.
	/// </summary>
	public class DgtGroupView : GroupView
	{
		public DgtGroupView ()
		{
		}

		private DgtPart SelectedPart
		{
			get
			{
				// Yields null if nothing is selected or the index is out of range; a tag that is not a
				// DgtPart yields null.
				if (this.SelectedItem < 0 || this.SelectedItem >= GroupViewItems.Count)
					return null;
				return GroupViewItems[this.SelectedItem].Tag as DgtPart;
			}
		}

		bool beginDraggingOnMouseMove = false;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// Initial press - drag may or may not happen depending on mouse movement
			beginDraggingOnMouseMove = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (beginDraggingOnMouseMove)
			{
				// Cleared before anything else so one press starts at most one drag or one error
				// box.
				beginDraggingOnMouseMove = false;

				DgtPart part = this.SelectedPart;
				if (part != null)
				{
					// A null copy means the part's shapes could not be loaded, so the error reason
					// is shown instead of dragging.
					NodeCollection n = part.GetPartNodesCopy();
					if (n != null)
					{
						DoDragDrop (n, DragDropEffects.Copy);
						return;
					}

					// Report any Parsing errors
					if (part.MetafileErrorReason != null)
					{
						MessageBox.Show (part.MetafileErrorReason,
							"Parts Error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			// Releasing without moving cancels the pending drag.
			beginDraggingOnMouseMove = false;
		}
	}
}
