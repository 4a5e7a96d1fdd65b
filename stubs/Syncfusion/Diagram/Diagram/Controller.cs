// Stand-in for Syncfusion Essential Diagram: Controller and DiagramController, which hold the tools,
// the selection list and the command history of a diagram.
using System;
using System.Collections;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// Owns the tools, the selection and the undo/redo history; commands execute against the
	/// model.
	/// </summary>
	public abstract class Controller
	{
		private View view;
		private readonly Hashtable tools = new Hashtable();
		private readonly ArrayList toolOrder = new ArrayList();
		private Tool activeTool;
		private readonly NodeCollection selectionList = new NodeCollection();
		private readonly ArrayList undoStack = new ArrayList();
		private readonly ArrayList redoStack = new ArrayList();
		private int maxHistory = 256;

		public event EventHandler SelectionChanged;

		protected Controller()
		{
			selectionList.Changed += delegate(object sender, NodeCollectionEventArgs e)
			{
				if (SelectionChanged != null)
				{
					SelectionChanged(this, EventArgs.Empty);
				}
				if (view != null)
				{
					view.Draw();
				}
			};
		}

		/// <summary>Attaches the controller to its view.</summary>
		public virtual void Initialize(View view)
		{
			this.view = view;
			view.Controller = this;
		}

		public View View
		{
			get { return view; }
		}

		public Model Model
		{
			get { return view == null ? null : view.Model; }
		}

		public NodeCollection SelectionList
		{
			get { return selectionList; }
		}

		public int MaxHistory
		{
			get { return maxHistory; }
			set { maxHistory = value; }
		}

		#region Tools

		public void RegisterTool(Tool tool)
		{
			tool.Controller = this;
			if (!tools.ContainsKey(tool.Name))
			{
				toolOrder.Add(tool.Name);
			}
			tools[tool.Name] = tool;
		}

		public Tool GetTool(string name)
		{
			return name == null ? null : (Tool)tools[name];
		}

		public ICollection Tools
		{
			get { return tools.Values; }
		}

		public Tool ActiveTool
		{
			get { return activeTool; }
		}

		/// <summary>Activates the registered tool of that name (deactivating the current one); false if there is none.</summary>
		public bool ActivateTool(string name)
		{
			Tool tool = GetTool(name);
			if (tool == null)
			{
				return false;
			}
			if (activeTool != null && activeTool != tool)
			{
				DeactivateTool(activeTool);
			}
			activeTool = tool;
			tool.Activate();
			return true;
		}

		public void DeactivateTool(Tool tool)
		{
			if (tool == null)
			{
				return;
			}
			if (activeTool == tool)
			{
				activeTool = null;
			}
			tool.Deactivate();
		}

		#endregion

		#region Commands

		/// <summary>Runs a command against the model and records it for undo when it can be undone.</summary>
		public bool ExecuteCommand(Command cmd)
		{
			if (!cmd.Do(Model))
			{
				return false;
			}
			Model.Modified = true;
			if (cmd.CanUndo)
			{
				undoStack.Add(cmd);
				while (undoStack.Count > maxHistory)
				{
					undoStack.RemoveAt(0);
				}
				redoStack.Clear();
			}
			if (view != null)
			{
				view.Draw();
			}
			return true;
		}

		public bool CanUndo
		{
			get { return undoStack.Count > 0; }
		}

		public bool CanRedo
		{
			get { return redoStack.Count > 0; }
		}

		public bool Undo()
		{
			if (undoStack.Count == 0)
			{
				return false;
			}
			Command cmd = (Command)undoStack[undoStack.Count - 1];
			undoStack.RemoveAt(undoStack.Count - 1);
			bool result = cmd.Undo();
			redoStack.Add(cmd);
			Model.Modified = true;
			selectionList.Clear();
			return result;
		}

		public bool Redo()
		{
			if (redoStack.Count == 0)
			{
				return false;
			}
			Command cmd = (Command)redoStack[redoStack.Count - 1];
			redoStack.RemoveAt(redoStack.Count - 1);
			bool result = cmd.Do(Model);
			undoStack.Add(cmd);
			Model.Modified = true;
			return result;
		}

		public void ClearHistory()
		{
			undoStack.Clear();
			redoStack.Clear();
		}

		#endregion

		#region Z order

		public void BringToFront()
		{
			ForEachSelected(delegate(IZOrderContainer c, INode n) { c.BringToFront(n); });
		}

		public void SendToBack()
		{
			ForEachSelected(delegate(IZOrderContainer c, INode n) { c.SendToBack(n); });
		}

		public void BringForward()
		{
			ForEachSelected(delegate(IZOrderContainer c, INode n) { c.BringForward(n); });
		}

		public void SendBackward()
		{
			ForEachSelected(delegate(IZOrderContainer c, INode n) { c.SendBackward(n); });
		}

		private delegate void ZOrderAction(IZOrderContainer container, INode node);

		private void ForEachSelected(ZOrderAction action)
		{
			foreach (INode node in selectionList)
			{
				IZOrderContainer container = node.Parent as IZOrderContainer;
				if (container != null)
				{
					action(container, node);
				}
			}
			if (view != null)
			{
				view.Draw();
			}
		}

		#endregion
	}

	/// <summary>The controller of a diagram control.</summary>
	public class DiagramController : Controller
	{
		/// <summary>
		/// The body is empty in this stub, so the only tools are those registered later (the
		/// Diagram control adds just its select tool), and ActivateTool returns false for any other
		/// name. The Syncfusion controller comes with its built-in drawing and editing tools
		/// already available.
		/// </summary>
		public DiagramController()
		{
		}
	}
}
