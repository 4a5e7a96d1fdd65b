// Stand-in for Syncfusion Essential Diagram: PropertyEditor, a property grid that follows a diagram's selection
// and the changes to the nodes it shows.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram.Controls
{
	/// <summary>A property grid showing the selection of <see cref="Diagram"/> (or any object set on it).</summary>
	public class PropertyEditor : UserControl
	{
		private readonly PropertyGrid propertyGrid = new PropertyGrid();
		private Diagram diagram;
		private bool refreshPending;

		public PropertyEditor()
		{
			propertyGrid.Dock = DockStyle.Fill;
			propertyGrid.PropertyValueChanged += delegate
			{
				// An edit in the grid changes the model: mark it and redraw.
				if (diagram != null)
				{
					diagram.Model.Modified = true;
					diagram.View.Draw();
				}
			};
			Controls.Add(propertyGrid);
		}

		public PropertyGrid PropertyGrid
		{
			get { return propertyGrid; }
		}

		/// <summary>The diagram whose selection is shown; null stops following.</summary>
		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				if (diagram != null)
				{
					diagram.Controller.SelectionChanged -= HandleSelectionChanged;
					diagram.Model.PropertyChanged -= HandleNodeChanged;
				}
				diagram = value;
				if (diagram != null)
				{
					diagram.Controller.SelectionChanged += HandleSelectionChanged;
					diagram.Model.PropertyChanged += HandleNodeChanged;
					HandleSelectionChanged(this, EventArgs.Empty);
				}
			}
		}

		public void SetSelectedObject(object obj)
		{
			propertyGrid.SelectedObject = obj;
		}

		/// <summary>
		/// A change to a shown node (a move, resize or rotation, say) shows its new values once the change is
		/// complete: a node may update values it derives after announcing the change.
		/// </summary>
		private void HandleNodeChanged(object sender, PropertyEventArgs e)
		{
			if (!refreshPending && IsHandleCreated && Array.IndexOf(propertyGrid.SelectedObjects, e.Node) >= 0)
			{
				refreshPending = true;
				BeginInvoke((MethodInvoker)delegate
				{
					refreshPending = false;
					propertyGrid.Refresh();
				});
			}
		}

		private void HandleSelectionChanged(object sender, EventArgs e)
		{
			NodeCollection selection = diagram.SelectionList;
			if (selection.Count == 0)
			{
				propertyGrid.SelectedObject = diagram.Model;
			}
			else if (selection.Count == 1)
			{
				propertyGrid.SelectedObject = selection[0];
			}
			else
			{
				propertyGrid.SelectedObjects = selection.ToArray();
			}
		}
	}
}
