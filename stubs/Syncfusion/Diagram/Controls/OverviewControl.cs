// Stand-in for Syncfusion Essential Diagram: OverviewControl, a small whole-page picture of a model.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram.Controls
{
	/// <summary>
	/// Draws the whole page of Model scaled into the control; it repaints when Model or View is
	/// set, when the model changes and when the view redraws.
	/// </summary>
	public class OverviewControl : Control
	{
		private Model model;
		private View view;

		public OverviewControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public Model Model
		{
			get { return model; }
			set
			{
				if (model != null)
				{
					model.ModelChanged -= HandleChanged;
				}
				model = value;
				if (model != null)
				{
					model.ModelChanged += HandleChanged;
				}
				Invalidate();
			}
		}

		public View View
		{
			get { return view; }
			set
			{
				if (view != null && view.Control != null)
				{
					view.Control.Invalidated -= HandleChanged;
				}
				view = value;
				if (view != null && view.Control != null)
				{
					view.Control.Invalidated += HandleChanged;
				}
				Invalidate();
			}
		}

		private void HandleChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (Model == null || Model.Width <= 0 || Model.Height <= 0)
			{
				return;
			}
			float scale = Math.Min(ClientSize.Width / Model.Width, ClientSize.Height / Model.Height);
			Matrix m = new Matrix();
			m.Scale(scale, scale);
			Global.ViewMatrix = m;
			Global.MatrixStack.Clear();
			Model.Draw(e.Graphics);
			e.Graphics.ResetTransform();
		}
	}
}
