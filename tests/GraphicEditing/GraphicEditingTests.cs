using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Graphics;
using RallaVik.Script;
using RallaVik.Studio;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;
using static RallaVik.Tests.Windows.FormDriver;

namespace RallaVik.Tests.GraphicEditing
{
	/// <summary>
	/// Edits a new graphic as File > New > Graphic makes it (a GraphicEditor on an untitled local
	/// file), shown at 100% with the origin at the top left, so device pixels are world units. The
	/// menu items are clicked and the mouse goes through the diagram's own mouse handlers.
	/// </summary>
	public class GraphicEditingTests : IDisposable
	{
		private readonly GraphicEditor editor;
		private readonly RallaVikDiagram diagram;

		public GraphicEditingTests()
		{
			editor = new GraphicEditor(null, new LocalFile(Path.Combine(Path.GetTempPath(), "untitled1.dgt")), false);
			// This is set before Show. The view is then fixed at 100% with origin zero, so device
			// pixels equal world units.
			typeof(GraphicEditor).GetField("havePerformedInitialZoomFull", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, true);
			editor.Show();
			Application.DoEvents();
			diagram = (RallaVikDiagram)editor.Diagram;
			diagram.View.Magnification = new Size(100, 100);
			diagram.View.Origin = PointF.Empty;
			// Snap is turned off both in the view and in the menu item's check mark. A later click
			// on snapToGridItem then turns it on, and drags land on exact pixels until then.
			diagram.View.Grid.SnapToGrid = Field<BarItem>(editor, "snapToGridItem").Checked = false;
		}

		public void Dispose()
		{
			editor.Dispose();
		}

		private bool Menu(string item)
		{
			return Click(Field<BarItem>(editor, item));
		}

		/// <summary>
		/// This always returns true, so it can stand as a step that reports it ran.
		/// </summary>
		private static bool Click(BarItem item)
		{
			item.PerformClick();
			return true;
		}

		private void Mouse(string handler, int x, int y, int clicks = 1)
		{
			// The method is looked up on Control but invoked on the diagram. Virtual dispatch
			// therefore reaches the diagram's own overrides, with client coordinates.
			typeof(Control).GetMethod("On" + handler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(diagram, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0) });
		}

		private void Drag(int x1, int y1, int x2, int y2)
		{
			Mouse("MouseDown", x1, y1);
			// There is one move at the midpoint before the release. For example, 100,60 to 180,120
			// passes through 140,90.
			Mouse("MouseMove", (x1 + x2) / 2, (y1 + y2) / 2);
			Mouse("MouseUp", x2, y2);
		}

		private void Click(int x, int y, int clicks = 1)
		{
			Mouse("MouseDown", x, y, clicks);
			Mouse("MouseUp", x, y, clicks);
		}

		private void SelectAll()
		{
			// The press at (1,1) is on empty canvas, so it starts a rubber band instead of hitting
			// a shape. Every shape these tests draw lies inside the band.
			Drag(1, 1, 790, 590);
		}

		private Shape[] Shapes
		{
			get { return diagram.Model.Nodes.OfType<Shape>().ToArray(); }
		}

		private Shape Last
		{
			// This is the model's last child: the newest shape, or the front one after
			// bring-to-front.
			get { return (Shape)diagram.Model.GetChild(diagram.Model.ChildCount - 1); }
		}

		[Fact]
		public void EachDrawToolAddsItsDgtShapeWhereTheMouseDragged()
		{
			var dragged = new[]
			{
				Tuple.Create("rectangleItem", typeof(DgtRectangle)), Tuple.Create("ellipseItem", typeof(DgtEllipse)),
				Tuple.Create("circleItem", typeof(DgtCircle)), Tuple.Create("lineItem", typeof(DgtPolyline)),
				Tuple.Create("arcItem", typeof(DgtArc)), Tuple.Create("shadedPanelItem", typeof(DgtShadedPanel)),
				Tuple.Create("shadedLineItem", typeof(DgtShadedLine)), Tuple.Create("imageItem", typeof(DgtBitmap)), Tuple.Create("editAreaItem", typeof(DgtEditArea)),
				Tuple.Create("comboBoxItem", typeof(DgtComboBox)), Tuple.Create("textButtonItem", typeof(DgtTextButton)),
				Tuple.Create("checkBoxItem", typeof(DgtCheckBox)), Tuple.Create("textAreaItem", typeof(DgtTextArea)),
				Tuple.Create("sliderItem", typeof(DgtSlider)), Tuple.Create("displayAreaItem", typeof(DgtDisplayArea)),
				Tuple.Create("chartItem", typeof(DgtChart)), Tuple.Create("alarmLineItem", typeof(DgtAlarmLine)),
				Tuple.Create("touchPanelItem", typeof(DgtTouchPanel)), Tuple.Create("barItem", typeof(DgtBar)),
			};
			foreach (var tool in dragged)
			{
				Menu(tool.Item1);
				// Every tool is dragged over the same 80 by 60 box. Only the top-left corner is
				// checked.
				Drag(100, 60, 180, 120);
				Assert.IsType(tool.Item2, Last);
				Assert.Equal(new PointF(100, 60), Last.Bounds.Location);
			}
			Menu("polygonItem");
			Click(200, 200);
			Click(300, 200);
			Click(250, 280);
			// The double click on the last vertex ends the polygon without adding a point.
			// Vertices (200,200), (300,200) and (250,280) give bounds 200,200, 100 wide and 80
			// high.
			Click(250, 280, 2);
			Assert.IsType<DgtPolygon>(Last);
			Assert.Equal(new RectangleF(200, 200, 100, 80), Last.Bounds);

			Menu("textItem");
			Click(400, 300);
			TextBox box = diagram.Controls.OfType<TextBox>().Single();
			box.Text = "Pump 1";
			// Enter commits the in-place text box's text to a DgtText and removes the box.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
			Assert.Equal("Pump 1", Assert.IsType<DgtText>(Last).Text);
			Assert.Empty(diagram.Controls.OfType<TextBox>());
		}

		[Fact]
		public void ShapesAreSelectedMovedResizedCopiedAndTheStepsUndoAndRedo()
		{
			Menu("rectangleItem");
			Drag(40, 40, 140, 100);
			Click(60, 60);
			Assert.Same(Last, diagram.SelectionList.First);

			// Dragging from inside the selected shape moves it by (40,100), so 40,40 becomes
			// 80,140.
			Drag(60, 60, 100, 160);
			Assert.Equal(new RectangleF(80, 140, 100, 60), Last.Bounds);
			// (180,200) is the bottom-right corner of the moved 100 by 60 rectangle at (80,140).
			// Dragging it by (40,40) resizes the rectangle to 140 by 100.
			Drag(180, 200, 220, 240);
			Assert.Equal(new RectangleF(80, 140, 140, 100), Last.Bounds);
			// Each undo reverses one step: first the resize, then the move.
			Menu("undoItem");
			Assert.Equal(new RectangleF(80, 140, 100, 60), Last.Bounds);
			Menu("undoItem");
			Assert.Equal(new RectangleF(40, 40, 100, 60), Last.Bounds);
			Menu("redoItem");
			Menu("redoItem");
			Assert.Equal(new RectangleF(80, 140, 140, 100), Last.Bounds);

			Click(100, 160);
			Menu("copyItem");
			Menu("pasteItem");
			// The pasted copy sits 10 right and 10 down from the original at 80,140.
			Assert.Equal(new RectangleF(90, 150, 140, 100), Assert.IsType<DgtRectangle>(Last).Bounds);
			// The pasted copy is the selection, so cut removes it and leaves the original.
			Menu("cutItem");
			Assert.Single(Shapes);
			Menu("undoItem");
			Assert.Equal(2, Shapes.Length);
		}

		[Fact]
		public void SelectedShapesGroupIntoEachDynamicAndUngroupAndRegroup()
		{
			Menu("rectangleItem");
			Drag(40, 40, 140, 100);
			Menu("ellipseItem");
			Drag(200, 40, 300, 100);
			var kinds = new[]
			{
				Tuple.Create("colorChangeItem", typeof(DgtColorChange)), Tuple.Create("spriteItem", typeof(DgtSprite)),
				Tuple.Create("metaSpriteItem", typeof(DgtMetaSprite)), Tuple.Create("shapeChangeItem", typeof(DgtShapeChange)),
				Tuple.Create("linearMoveItem", typeof(DgtLinearMove)), Tuple.Create("dynRotateItem", typeof(DgtRotate)),
			};
			foreach (var kind in kinds)
			{
				SelectAll();
				Menu(kind.Item1);
				Assert.IsType(kind.Item2, Assert.Single(Shapes));
				Assert.Equal(2, ((Group)Shapes[0]).ChildCount);
				SelectAll();
				// From the second kind on, the tool asks whether to drop the last ungrouped object.
				if (kind == kinds[0])
					Menu("ungroupItem");
				else
					Drive(() => Menu("ungroupItem"), CloseDialog);
				// Ungroup gives back the two shapes in their drawn order.
				Assert.Equal(new[] { typeof(DgtRectangle), typeof(DgtEllipse) }, Shapes.Select(s => s.GetType()));
				Menu("regroupItem");
				Assert.IsType(kind.Item2, Assert.Single(Shapes));
				Menu("undoItem");
				Assert.Equal(2, Shapes.Length);
				Menu("redoItem");
				Assert.IsType(kind.Item2, Assert.Single(Shapes));
				// This ungroups again so the next kind starts from the two plain shapes.
				SelectAll();
				Menu("ungroupItem");
			}
			// After all six group, ungroup and regroup rounds, the ellipse still has its drawn
			// bounds.
			Assert.Equal(new RectangleF(200, 40, 100, 60), Shapes[1].Bounds);
		}

		[Fact]
		public void ArrangeAlignsSpacesSizesNudgesRotatesFlipsAndOrders()
		{
			Menu("rectangleItem");
			Drag(40, 40, 140, 100);
			Menu("rectangleItem");
			Drag(200, 150, 260, 250);
			Menu("ellipseItem");
			Drag(400, 60, 440, 80);
			// Each step is checked on all three shapes' rounded X, Y, width and height, in model
			// order, then undone. Every step therefore starts from (40,40,100,60),
			// (200,150,60,100) and (400,60,40,20).
			Action<string, float[]> arrange = (item, expected) =>
			{
				SelectAll();
				Menu(item);
				Assert.Equal(expected, Shapes.SelectMany(s => new[] { s.Bounds.X, s.Bounds.Y, s.Bounds.Width, s.Bounds.Height }).Select(v => (float)Math.Round(v)));
				Menu("undoItem");
			};
			arrange("alignLeftItem", new float[] { 40, 40, 100, 60, 40, 150, 60, 100, 40, 60, 40, 20 });
			// Bottoms line up with the first rectangle's bottom at 40 + 60 = 100. The 100-high
			// rectangle moves to y 0.
			arrange("alignBottomItem", new float[] { 40, 40, 100, 60, 200, 0, 60, 100, 400, 80, 40, 20 });
			// From 40 to 440 the widths sum to 200, leaving two gaps of 100. The middle shape
			// therefore moves to x 140 + 100 = 240.
			arrange("spaceAcrossItem", new float[] { 40, 40, 100, 60, 240, 150, 60, 100, 400, 60, 40, 20 });
			arrange("makeSameSizeItem", new float[] { 40, 40, 100, 60, 200, 150, 100, 60, 400, 60, 100, 60 });
			arrange("nudgeRightItem", new float[] { 41, 40, 100, 60, 201, 150, 60, 100, 401, 60, 40, 20 });
			// Each shape turns a quarter about its own centre. The first, centred at (90,70),
			// becomes 60 by 100 at (60,20).
			arrange("rotateRightItem", new float[] { 60, 20, 60, 100, 180, 170, 100, 60, 410, 50, 20, 40 });
			arrange("flipVerticalItem", new float[] { 40, 40, 100, 60, 200, 150, 60, 100, 400, 60, 40, 20 });
			Assert.Equal(new RectangleF(40, 40, 100, 60), Shapes[0].Bounds);

			// (420,70) is the ellipse's centre.
			Click(420, 70);
			Menu("sendToBackItem");
			Assert.IsType<DgtEllipse>(Shapes[0]);
			Menu("bringToFrontItem");
			Assert.IsType<DgtEllipse>(Last);
		}

		[Fact]
		public void EditVerticesAndRotateDragTheSelectionUndoAndHandTheMouseBack()
		{
			Menu("polygonItem");
			Click(200, 200);
			Click(300, 200);
			Click(250, 280);
			Click(250, 280, 2);
			Click(250, 230);
			Menu("editVerticesItem");
			// Only the vertex at (300,200) moves, to (340,180).
			Drag(300, 200, 340, 180);
			Assert.Equal(new[] { new PointF(200, 200), new PointF(340, 180), new PointF(250, 280) }, Last.GetPoints());
			// A drag from inside moves the whole polygon by (10,10). The points now span 200–340
			// by 180–280, so the bounds become 210,190, 140 by 100.
			Drag(250, 230, 260, 240);
			Assert.Equal(new RectangleF(210, 190, 140, 100), Last.Bounds);
			// The two undos reverse the move, then the vertex edit.
			Menu("undoItem");
			Menu("undoItem");
			Assert.Equal(new RectangleF(200, 200, 100, 80), Last.Bounds);

			Menu("rectangleItem");
			Drag(40, 40, 140, 100);
			Click(60, 60);
			Menu("rotateItem");
			// Around the centre (90,70), a drag from (140,70) to (90,120) is a quarter turn, so
			// 100 by 60 becomes 60 by 100 at (60,20).
			Drag(140, 70, 90, 120);
			Assert.Equal(new System.Drawing.Rectangle(60, 20, 60, 100), System.Drawing.Rectangle.Round(Last.Bounds));
			// Once the drag ends, no tool stays active.
			Assert.Null(diagram.Controller.ActiveTool);
			Menu("undoItem");
			Assert.Equal(new System.Drawing.Rectangle(40, 40, 100, 60), System.Drawing.Rectangle.Round(Last.Bounds));
		}

		[Fact]
		public void ThePropertyWindowFollowsTheSelectionAndItsEditsRedrawTheShape()
		{
			PropertyEditor properties = new PropertyEditor { Diagram = diagram, Dock = DockStyle.Right, Width = 250 };
			editor.Controls.Add(properties);
			Menu("rectangleItem");
			Drag(40, 40, 200, 100);
			Click(100, 70);
			Assert.Same(Last, properties.PropertyGrid.SelectedObject);
			// The grid is redrawn with the corners as they stand once a rotation is complete.
			DgtRectangle rectangle = (DgtRectangle)Last;
			int painted = 0;
			// This records TopLeftX at each invalidation. The last record must equal the value
			// after the rotation.
			properties.PropertyGrid.Invalidated += delegate { painted = rectangle.TopLeftX; };
			Menu("rotateRightItem");
			Application.DoEvents();
			Assert.Equal(rectangle.TopLeftX, painted);

			// The walk climbs to the root so properties in every category can be searched.
			GridItem root = properties.PropertyGrid.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			foreach (string[] typed in new[] { new[] { "FillBackgroundColor", "Blue" }, new[] { "BorderLineType", "Dash" } })
			{
				// Properties sit one level below their category entries.
				GridItem item = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(g => g.Label == typed[0]);
				// Mono's grid entry takes the text as the grid's own text box hands it over.
				item.GetType().GetMethod("SetValue", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { typed[1], null });
			}
			Assert.Equal(DgtLineType.Dash, (int)((DgtRectangle)Last).BorderLineType);
			using (Bitmap shot = new Bitmap(diagram.Width, diagram.Height))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(shot))
					diagram.View.Draw(graphics);
				// (120,70) is the centre of the rectangle from (40,40) to (200,100). It stays
				// inside after the rotation about that centre.
				Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(120, 70).ToArgb());
			}

			Menu("checkBoxItem");
			Drag(40, 140, 200, 200);
			Click(100, 170);
			MetascriptMultiEditor shown = null;
			// Alt+S on the selected check box opens its script editor. The editor is titled with
			// the script's name.
			Drive(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(diagram, new object[] { new KeyEventArgs(Keys.Alt | Keys.S) }),
				() => (shown = Application.OpenForms.OfType<MetascriptMultiEditor>().FirstOrDefault()) != null && Close(shown));
			Assert.Equal("CheckScript", shown.Text);
		}

		private static bool CloseDialog()
		{
			// Only a modal form counts, so the editor and other open forms are left alone.
			Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
			return dialog != null && Close(dialog);
		}

		private static bool Close(Form form)
		{
			form.Close();
			return true;
		}

		[Fact]
		public void ZoomGridAndSnapChangeTheViewAndThePrintDocumentDrawsTheGraphic()
		{
			Menu("rectangleItem");
			Drag(40, 40, 140, 100);
			diagram.View.Grid.HorizontalSpacing = diagram.View.Grid.VerticalSpacing = 10;
			Menu("snapToGridItem");
			Assert.True(diagram.View.Grid.SnapToGrid);
			Menu("ellipseItem");
			// With a grid spacing of 10, (203,47) snaps to (200,50) and (298,104) snaps to
			// (300,100), giving 100 by 50.
			Drag(203, 47, 298, 104);
			Assert.Equal(new RectangleF(200, 50, 100, 50), Last.Bounds);

			Menu("zoomItem");
			Click(100, 100);
			// The world point under the click stays put: (100 − 20) × 1.25 = 100, so the origin
			// becomes 20.
			Assert.Equal(new Size(125, 125), diagram.View.Magnification);
			Assert.Equal(new PointF(20, 20), diagram.View.Origin);
			Assert.Equal("125%", Field<ComboBoxBarItem>(editor, "magnificationComboItem").TextBoxValue);
			Menu("panItem");
			Drag(300, 300, 200, 200);
			// A 100-pixel drag at 125% moves the origin by 100 / 1.25 = 80 world units, from 20 to
			// 100.
			Assert.Equal(new PointF(100, 100), diagram.View.Origin);

			// Mono prints only to an installed printer, so the page is printed onto a bitmap.
			PrintDocument document = (PrintDocument)diagram.CreatePrintDocument();
			System.Drawing.Rectangle margins = new System.Drawing.Rectangle(50, 50, 750, 1000);
			using (Bitmap page = new Bitmap(850, 1100))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(page))
					Call(document, "OnPrintPage", new PrintPageEventArgs(graphics, margins, new System.Drawing.Rectangle(0, 0, 850, 1100), document.DefaultPageSettings));
				// The model is fitted into the margins at the smaller of the two scale factors.
				// (90,70), the first rectangle's centre, must come out red.
				float scale = Math.Min(margins.Width / diagram.Model.Bounds.Width, margins.Height / diagram.Model.Bounds.Height);
				Assert.Equal(Color.Red.ToArgb(), page.GetPixel((int)(margins.Left + 90 * scale), (int)(margins.Top + 70 * scale)).ToArgb());
			}
		}

		[Fact]
		public void APartAddedToTheLibraryDragsItsShapesIntoTheGraphic()
		{
			string folder = Path.Combine(Path.GetTempPath(), "parts-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string tests = Path.GetDirectoryName(new Uri(typeof(GraphicEditingTests).Assembly.CodeBase).LocalPath);
			while (!Directory.Exists(Path.Combine(tests, "tests/Graphics")))
				tests = Path.GetDirectoryName(tests);
			File.Copy(Path.Combine(tests, "tests/Graphics/sample.dgt"), Path.Combine(folder, "sample.dgt"));
			// The parts file is a process-wide option. It is restored in finally so other tests
			// see their own value.
			string oldParts = RallaVikStudioOptions.Singleton.PartsDefinitionFile;
			List<Form> boxes = new List<Form>();
			string partsFile = Path.Combine(folder, "parts.xml");
			RallaVikStudioOptions.Singleton.PartsDefinitionFile = partsFile;
			try
			{
				// A parts file that fails to load is reported, and an edit does not save over it.
				File.WriteAllText(partsFile, "not parts");
				Func<bool> closeMessage = () =>
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null)
						return false;
					boxes.Add(box);
					return Close(box);
				};
				using (DgtPartsControl broken = new DgtPartsControl())
				{
					// Each closeMessage step closes one message box. The file still reading "not
					// parts" shows the edit did not write over it.
					Drive(() => { editor.Controls.Add(broken); return Click(Field<BarItem>(broken, "addCategoryItem")); }, closeMessage,
						() => Fill(Application.OpenForms.OfType<GroupBarItemForm>().FirstOrDefault(), "categoryNameTextBox", "Pumps"), closeMessage);
					Assert.Equal("not parts", File.ReadAllText(partsFile));
				}
				// The file is deleted so the next control starts with no parts file, and its first
				// save creates one.
				File.Delete(partsFile);

				DgtPartsControl parts = new DgtPartsControl { Dock = DockStyle.Left, Width = 200 };
				editor.Controls.Add(parts);
				Drive(() => Click(Field<BarItem>(parts, "addCategoryItem")), () => Fill(Application.OpenForms.OfType<GroupBarItemForm>().FirstOrDefault(), "categoryNameTextBox", "Pumps"));
				// A press and a move on the still empty palette start no drag.
				GroupView view = (GroupView)Field<GroupBar>(parts, "groupBar").GroupBarItems[0].Client;
				foreach (string handler in new[] { "OnMouseDown", "OnMouseMove" })
					Call(view, handler, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
				// OK on a blank name warns and leaves the dialog open for the name.
				Form partForm = null;
				Drive(() => Click(Field<BarItem>(parts, "addPartItem")),
					() => Fill(partForm = Application.OpenForms.OfType<GroupViewItemForm>().FirstOrDefault(), "partNameTextBox", " ", "sample.dgt"), closeMessage,
					() => partForm.Visible && Fill(partForm, "partNameTextBox", "Sample", "sample.dgt"));
				// Adding the category and the part wrote the parts file.
				Assert.Contains("<Name>Pumps</Name>", File.ReadAllText(partsFile));

				Assert.Equal("Sample", view.GroupViewItems[0].Text);
				// The data is a copy of the selected part's nodes, the same thing a drag from the
				// palette carries.
				DataObject data = new DataObject(((DgtPart)view.GroupViewItems[view.SelectedItem].Tag).GetPartNodesCopy());
				// Drag events carry screen coordinates, so diagram point (300,200) is converted
				// first.
				Point screen = diagram.PointToScreen(new Point(300, 200));
				foreach (string handler in new[] { "OnDragEnter", "OnDragOver", "OnDragDrop" })
					typeof(RallaVikDiagram).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(diagram, new object[] { new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None) });
				// All seven objects of sample.dgt are dropped and selected, centred on the drop
				// point to within a pixel.
				Assert.Equal(7, diagram.SelectionList.Count);
				RectangleF bounds = Geometry.GetAggregateBounds(diagram.Model.Nodes);
				Assert.InRange(bounds.Left + bounds.Width / 2, 299, 301);
				Assert.InRange(bounds.Top + bounds.Height / 2, 199, 201);
			}
			finally
			{
				RallaVikStudioOptions.Singleton.PartsDefinitionFile = oldParts;
				Directory.Delete(folder, true);
				// The message boxes were only closed by the steps, so they are disposed here.
				foreach (Form box in boxes)
					box.Dispose();
			}
		}

		/// <summary>Types the name (and metafile) into a parts dialog and clicks OK.</summary>
		private static bool Fill(Form form, string nameBox, string name, string metafile = null)
		{
			// This returns false, touching nothing, while the dialog has not opened.
			if (form == null)
				return false;
			Field<TextBox>(form, nameBox).Text = name;
			if (metafile != null)
				Field<Control>(form, "metafileEditor").Text = metafile;
			Field<Button>(form, "okayButton").PerformClick();
			return true;
		}

		[Fact]
		public void HelpOnASelectedShapeAsksForItsTopicAndTheHelpTextViewerOpens()
		{
			Menu("checkBoxItem");
			Drag(40, 40, 200, 100);
			Click(100, 70);
			typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(diagram, new object[] { new HelpEventArgs(new Point(100, 70)) });
			Assert.Equal("CHECKBOX.htm", RallaVik.Studio.RallaVikStudio.GetHelpTopic(diagram.SelectionList[0], "Graphics.htm"));

			Call(editor, "ShowPropertyHelpClicked", null, EventArgs.Empty);
			HelpTextViewer viewer = Application.OpenForms.OfType<HelpTextViewer>().Single();
			Assert.Contains("CheckScript", Field<RichTextBox>(viewer, "richTextBox").Text);
			viewer.Close();
		}
	}
}
