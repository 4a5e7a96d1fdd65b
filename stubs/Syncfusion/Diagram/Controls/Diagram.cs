// Stand-in for Syncfusion Essential Diagram: the Diagram control, which paints its view, routes mouse
// input to the active tool and offers the edit, arrange and print operations.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram.Controls
{
	/// <summary>
	/// A control showing a model through a view. The model and controller come from the
	/// overridable CreateModel and CreateController; mouse input goes to the active tool, or to
	/// the select tool when none is active.
	/// </summary>
	public class Diagram : Control
	{
		private readonly Model model;
		private readonly View view;
		private readonly Controller controller;
		private readonly SelectTool selectTool = new SelectTool();
		private static NodeCollection clipboard;

		public Diagram()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			NudgeIncrement = 1F;
			model = CreateModel();
			view = new View(this);
			view.Model = model;
			controller = CreateController();
			controller.Initialize(view);
			controller.RegisterTool(selectTool);
			model.ModelChanged += delegate { view.Draw(); };
		}

		public virtual Model CreateModel()
		{
			return new Model();
		}

		public virtual Controller CreateController()
		{
			return new DiagramController();
		}

		[Browsable(false)]
		public Model Model { get { return model; } }

		[Browsable(false)]
		public View View { get { return view; } }

		[Browsable(false)]
		public Controller Controller { get { return controller; } }

		[Browsable(false)]
		public NodeCollection SelectionList { get { return controller.SelectionList; } }

		public float NudgeIncrement { get; set; }
		public new bool HScroll { get; set; }
		public new bool VScroll { get; set; }
		public object LayoutManager { get; set; }
		public float ScrollGranularity { get; set; }
		public bool SmartSizeBox { get; set; }

		public bool ActivateTool(string toolName)
		{
			return controller.ActivateTool(toolName);
		}

		#region Painting and input

		protected override void OnPaint(PaintEventArgs e)
		{
			view.Draw(e.Graphics);
		}

		private IMouseEventReceiver Receiver
		{
			get { return (IMouseEventReceiver)(controller.ActiveTool ?? selectTool); }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			Receiver.MouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Receiver.MouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Receiver.MouseUp(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (controller.ActiveTool != null)
			{
				controller.ActiveTool.OnDoubleClick(e);
			}
		}

		#endregion

		#region Edit

		public bool CanUndo { get { return controller.CanUndo; } }
		public bool CanRedo { get { return controller.CanRedo; } }
		public bool CanCut { get { return SelectionList.Count > 0; } }
		public bool CanCopy { get { return SelectionList.Count > 0; } }
		public bool CanPaste { get { return clipboard != null && clipboard.Count > 0; } }
		public bool CanSelect { get { return model.ChildCount > 0; } }

		public void UndoCommand()
		{
			controller.Undo();
			view.Draw();
		}

		public void RedoCommand()
		{
			controller.Redo();
			view.Draw();
		}

		public void SelectAll()
		{
			SelectionList.Clear();
			SelectionList.Concat(model.Nodes);
		}

		/// <summary>Copies the selected nodes (through their serialization) for Paste.</summary>
		public void Copy()
		{
			if (SelectionList.Count > 0)
			{
				clipboard = CopyNodes(SelectionList);
			}
		}

		public void Cut()
		{
			Copy();
			Delete();
		}

		/// <summary>Inserts copies of the copied nodes, offset by PasteOffsetX/Y, and selects them.</summary>
		public void Paste()
		{
			if (!CanPaste)
			{
				return;
			}
			NodeCollection nodes = CopyNodes(clipboard);
			InsertNodesCmd cmd = new InsertNodesCmd();
			foreach (INode node in nodes)
			{
				ITransform transform = node as ITransform;
				if (transform != null)
				{
					transform.Translate(view.PasteOffsetX, view.PasteOffsetY);
				}
				node.Name = null;
				cmd.Nodes.Add(node);
			}
			controller.ExecuteCommand(cmd);
			SelectionList.Clear();
			SelectionList.Concat(nodes);
		}

		public void Delete()
		{
			if (SelectionList.Count == 0)
			{
				return;
			}
			RemoveNodesCmd cmd = new RemoveNodesCmd();
			cmd.Nodes.Concat(SelectionList);
			SelectionList.Clear();
			controller.ExecuteCommand(cmd);
		}

		private static NodeCollection CopyNodes(NodeCollection nodes)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				ArrayList list = new ArrayList();
				foreach (INode node in nodes)
				{
					list.Add(node);
				}
				formatter.Serialize(stream, list);
				stream.Position = 0;
				NodeCollection copies = new NodeCollection();
				foreach (INode node in (ArrayList)formatter.Deserialize(stream))
				{
					node.Parent = null;
					copies.Add(node);
				}
				return copies;
			}
		}

		/// <summary>Writes the model with the binary formatter.</summary>
		public void SaveBinary(string fileName)
		{
			using (FileStream stream = File.Create(fileName))
			{
				new BinaryFormatter().Serialize(stream, model);
			}
		}

		#endregion

		#region Arrange

		private IEnumerable SelectedShapes
		{
			get
			{
				ArrayList shapes = new ArrayList();
				foreach (INode node in SelectionList)
				{
					if (node is Shape)
					{
						shapes.Add(node);
					}
				}
				return shapes;
			}
		}

		/// <summary>Runs a step on the selected shapes as an undoable command.</summary>
		private void Arrange(string description, ShapeStep step)
		{
			ShapeStepCmd cmd = new ShapeStepCmd(description, step);
			cmd.Nodes.Concat(SelectedShapes);
			controller.ExecuteCommand(cmd);
		}

		/// <summary>Runs <paramref name="change"/>, then records it as an undoable command that sets the shapes' bounds.</summary>
		private void Recorded(string description, ICollection shapes, MethodInvoker change)
		{
			Hashtable before = new Hashtable(), after = new Hashtable();
			foreach (Shape shape in shapes)
			{
				before[shape] = shape.Bounds;
			}
			change();
			ShapeStepCmd cmd = new ShapeStepCmd(description, (s, undo) => s.Bounds = (RectangleF)(undo ? before : after)[s]);
			foreach (Shape shape in shapes)
			{
				after[shape] = shape.Bounds;
				shape.Bounds = (RectangleF)before[shape];
				cmd.Nodes.Add(shape);
			}
			controller.ExecuteCommand(cmd);
		}

		public void Rotate(float degrees)
		{
			// A shape whose edit style doesn't allow rotating (a text) stays as it is.
			Arrange("Rotate", (s, undo) =>
			{
				if (s.EditStyle.AllowRotate)
				{
					s.Rotate(undo ? -degrees : degrees);
				}
			});
		}

		public void FlipHorizontal()
		{
			Arrange("Flip", (s, undo) => s.Flip(true));
		}

		public void FlipVertical()
		{
			Arrange("Flip", (s, undo) => s.Flip(false));
		}

		private void Nudge(float dx, float dy)
		{
			ShapeStepCmd cmd = ShapeStepCmd.Move(dx, dy);
			cmd.Nodes.Concat(SelectedShapes);
			controller.ExecuteCommand(cmd);
		}

		public void NudgeLeft() { Nudge(-NudgeIncrement, 0); }
		public void NudgeRight() { Nudge(NudgeIncrement, 0); }
		public void NudgeUp() { Nudge(0, -NudgeIncrement); }
		public void NudgeDown() { Nudge(0, NudgeIncrement); }

		/// <summary>The first selected shape, which the align and size operations follow.</summary>
		private Shape Anchor
		{
			get { return SelectionList.First as Shape; }
		}

		private delegate void ShapeAction(Shape shape, RectangleF anchor);

		private void ForOthers(ShapeAction action)
		{
			Shape anchor = Anchor;
			if (anchor == null)
			{
				return;
			}
			RectangleF a = anchor.Bounds;
			Recorded("Arrange", (ICollection)SelectedShapes, delegate
			{
				foreach (Shape shape in SelectedShapes)
				{
					if (shape != anchor)
					{
						action(shape, a);
					}
				}
			});
		}

		public void AlignLeft() { ForOthers((s, a) => s.Translate(a.Left - s.Bounds.Left, 0)); }
		public void AlignCenter() { ForOthers((s, a) => s.Translate(a.Left + a.Width / 2 - (s.Bounds.Left + s.Bounds.Width / 2), 0)); }
		public void AlignRight() { ForOthers((s, a) => s.Translate(a.Right - s.Bounds.Right, 0)); }
		public void AlignTop() { ForOthers((s, a) => s.Translate(0, a.Top - s.Bounds.Top)); }
		public void AlignMiddle() { ForOthers((s, a) => s.Translate(0, a.Top + a.Height / 2 - (s.Bounds.Top + s.Bounds.Height / 2))); }
		public void AlignBottom() { ForOthers((s, a) => s.Translate(0, a.Bottom - s.Bounds.Bottom)); }
		public void SameWidth() { ForOthers((s, a) => s.Width = a.Width); }
		public void SameHeight() { ForOthers((s, a) => s.Height = a.Height); }
		public void SameSize() { ForOthers((s, a) => { s.Width = a.Width; s.Height = a.Height; }); }

		/// <summary>Spreads the selected shapes so the gaps between them are equal, left to right.</summary>
		public void SpaceAcross()
		{
			Space(true);
		}

		/// <summary>Spreads the selected shapes so the gaps between them are equal, top to bottom.</summary>
		public void SpaceDown()
		{
			Space(false);
		}

		private void Space(bool across)
		{
			ArrayList shapes = new ArrayList((ICollection)SelectedShapes);
			if (shapes.Count < 3)
			{
				return;
			}
			shapes.Sort(new PositionComparer(across));
			Shape first = (Shape)shapes[0];
			Shape last = (Shape)shapes[shapes.Count - 1];
			float total = 0;
			foreach (Shape s in shapes)
			{
				total += across ? s.Bounds.Width : s.Bounds.Height;
			}
			float span = across ? last.Bounds.Right - first.Bounds.Left : last.Bounds.Bottom - first.Bounds.Top;
			float gap = (span - total) / (shapes.Count - 1);
			float position = across ? first.Bounds.Right + gap : first.Bounds.Bottom + gap;
			Recorded("Space", shapes, delegate
			{
				for (int i = 1; i < shapes.Count - 1; i++)
				{
					Shape s = (Shape)shapes[i];
					if (across)
					{
						s.Translate(position - s.Bounds.Left, 0);
						position += s.Bounds.Width + gap;
					}
					else
					{
						s.Translate(0, position - s.Bounds.Top);
						position += s.Bounds.Height + gap;
					}
				}
			});
		}

		private class PositionComparer : IComparer
		{
			private readonly bool across;

			public PositionComparer(bool across)
			{
				this.across = across;
			}

			public int Compare(object x, object y)
			{
				RectangleF a = ((Shape)x).Bounds, b = ((Shape)y).Bounds;
				return across ? a.Left.CompareTo(b.Left) : a.Top.CompareTo(b.Top);
			}
		}

		#endregion

		#region Printing

		/// <summary>A document that prints the model scaled to fit the page's margins.</summary>
		public object CreatePrintDocument()
		{
			PrintDocument document = new PrintDocument();
			document.DefaultPageSettings = (PageSettings)model.PageSettings.Clone();
			document.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				RectangleF page = model.Bounds;
				float scale = Math.Min(e.MarginBounds.Width / page.Width, e.MarginBounds.Height / page.Height);
				System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
				m.Translate(e.MarginBounds.Left, e.MarginBounds.Top);
				m.Scale(scale, scale);
				Global.ViewMatrix = m;
				Global.MatrixStack.Clear();
				model.Draw(e.Graphics);
				e.HasMorePages = false;
			};
			return document;
		}

		#endregion
	}
}
