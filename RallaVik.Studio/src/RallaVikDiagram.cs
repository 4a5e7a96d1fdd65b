/*
 * A diagram control that creates and exposes its own typed controller and model, renders just the
 * area covered by its nodes to a bitmap, takes node collections dropped onto it as commands, and
 * opens a script editor on Alt+S. During a drag, OnDragEnter sizes dragRectangle from the dragged
 * nodes and centers it on the cursor, OnDragOver keeps it centered, and OnDragDrop or OnDragLeave
 * remove the outline. The drop reuses that rectangle's size, so the nodes land where the outline
 * was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Graphics;
using Rectangle = System.Drawing.Rectangle;
using Metascript = RallaVik.Script.Metascript;
using RallaVik.Reports;
using RallaVik.Script;

namespace RallaVik.Studio {
	public class RallaVikDiagram : Diagram {

		public RallaVikDiagram() {
			InitializeComponent();
		}

		#region -- DgtController, DgtModel --

		DgtController dgtController;
		/// <summary>
		/// The base class calls this factory; keeping the result in the field lets DgtController
		/// return it typed. It stays null until the factory has run.
		/// </summary>
		public override Controller CreateController() { return dgtController = new DgtController(); }
		public DgtController DgtController { get { return dgtController; } }

		DgtModel dgtModel;
		public override Model CreateModel() { return dgtModel = new DgtModel(); }
		public DgtModel DgtModel { get { return dgtModel; } }

		#endregion DgtController, DgtModel

		
		#region Images

		/// <summary>
		/// Creates a bitmap from the current view.
		/// </summary>
		public Bitmap CreateBitmapJustForNodes() {

			// The view is moved and resized to the nodes' aggregate bounds, so the bitmap shows
			// only the nodes and not the whole page.
			RectangleF rect = Geometry.GetAggregateBounds(this.Model.Nodes);

			View.Origin = new PointF(rect.X, rect.Y);
			// World size is multiplied by the measurement scale to get pixels; with scale 1, a 300
			// by 200 bounds gives a 300 by 200 bitmap. Empty bounds, as with no nodes, give 1 by 1.
			View.Size = new Size(Math.Max(1, (int) (rect.Width * Model.MeasurementScale)), Math.Max(1, (int) (rect.Height * Model.MeasurementScale)));
			View.Magnification = new Size(100, 100);

			Bitmap bitmap;
			System.Drawing.Graphics g;

			bitmap = new Bitmap(this.View.Size.Width, this.View.Size.Height);
			g = System.Drawing.Graphics.FromImage(bitmap);

			// The Graphics is disposed here; the returned bitmap belongs to the caller.
			using(g) {
				this.View.Draw(g);
			}

			return bitmap;
		}

		#endregion Images


		#region Drag/Drop

		Rectangle dragRectangle = new Rectangle();

		/// <summary>
		/// Occurs when the user drags an object onto the control
		/// </summary>
        protected override void OnDragEnter(DragEventArgs e) {

			IDataObject id = e.Data;

            // Effect starts at None, so a drag carrying anything other than a non-empty
            // NodeCollection is refused.
            e.Effect = DragDropEffects.None;

            if(id.GetDataPresent(typeof(NodeCollection))) {
                NodeCollection nc = (NodeCollection)id.GetData(typeof(NodeCollection));
                if(nc != null && nc.Count > 0) {
                    RectangleF rect = Geometry.GetAggregateBounds(nc);
                    SizeF oWorldSize = rect.Size;
                    // World size goes to view and then device units, so the outline matches the
                    // nodes' on-screen size at the current zoom.
                    SizeF oViewSize = View.WorldToView(oWorldSize);
                    Size oDeviceSize = View.ViewToDevice(oViewSize);

                    e.Effect = DragDropEffects.Copy;

                    //Center the Device Size
                    Point loc = PointToClient(new Point(e.X, e.Y));
                    // Centers the outline on the cursor: a cursor at client (200,150) with a
                    // device size of 80 by 40 gives a rectangle at (160,130).
                    loc.X = loc.X - (oDeviceSize.Width / 2);
                    loc.Y = loc.Y - (oDeviceSize.Height / 2);

                    StartDragRectangle(loc.X, loc.Y, oDeviceSize.Width, oDeviceSize.Height);

                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

		/// <summary>
		/// Occurs when the user has dropped the object on the control
		/// / Adds InsertNodesCommand to Executed Commands
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e) {

			// EraseDragRectangle makes the same DrawTrackingRect call as StartDragRectangle, so
			// drawing at a position a second time is what removes the outline.
			EraseDragRectangle();

			IDataObject id = e.Data;

			Point loc = PointToClient(new Point(e.X, e.Y));
			Point diffloc = new Point(loc.X, loc.Y); //used to make sure object keeps place under mouse

			// This uses the same centering as OnDragOver, so newPoint is the world position of the
			// outline's top-left corner.
			diffloc.X = diffloc.X - (dragRectangle.Width / 2);
			diffloc.Y = diffloc.Y - (dragRectangle.Height / 2);

			PointF newPoint = View.ViewToWorld(View.DeviceToView(diffloc));

			if(id.GetDataPresent(typeof(NodeCollection))) {

				NodeCollection nc = (NodeCollection)id.GetData(typeof(NodeCollection));
				RectangleF aggBounds = Geometry.GetAggregateBounds(nc);

				// The offset moves the nodes' aggregate top-left onto newPoint: bounds at (10,20)
				// and newPoint (110,70) translate each node by (100,50). Nodes that are not
				// ITransform are added without being moved.
				float offsetX = newPoint.X - aggBounds.X;
				float offsetY = newPoint.Y - aggBounds.Y;

				InsertNodesCmd cmd = new InsertNodesCmd();

				foreach(INode n in nc) {
					ITransform trans = n as ITransform;
					if(trans != null) {
						trans.Translate(offsetX, offsetY);
					}
					cmd.Nodes.Add(n);
				}

				try {
					// The insert goes through the controller as a command. If it throws, the
					// message is shown and the selection is left as it was.
					Controller.ExecuteCommand(cmd);
					Controller.SelectionList.Clear();

					//Add/Select the node just dragged
					foreach (INode n in nc) {
						Controller.SelectionList.Add(n);
					}

					View.Draw();
					View.Refresh();
				}
				catch(Exception ex) {
					MessageBox.Show(this, ex.Message);
				}
			}
		}

		/// <summary>
		/// Occurs when the user drags an object out of the control
		/// </summary>
        protected override void OnDragLeave(System.EventArgs e) {
            EraseDragRectangle();
        }

		/// <summary>
		/// Occurs while the user drags an object over the control
		/// </summary>
        protected override void OnDragOver(System.Windows.Forms.DragEventArgs e) {

            e.Effect = DragDropEffects.None;

            Point loc = PointToClient(new Point(e.X, e.Y));

            // The outline is drawn once at its old place before it moves, which removes the
            // previous outline.
            if (View != null) {
                View.DrawTrackingRect(dragRectangle);
            }

            dragRectangle.X = loc.X - (dragRectangle.Width / 2);
            dragRectangle.Y = loc.Y - (dragRectangle.Height / 2);

            if ( View != null ) {
                View.DrawTrackingRect(dragRectangle);
                View.DrawMouseTracker(dragRectangle);

                //Get the rect in Device units convert it to view coordinates, then world coordinates
                RectangleF viewRect = View.DeviceToView(dragRectangle);
                RectangleF modelRect = View.ViewToWorld(viewRect);

                // Copy is allowed only while the whole rectangle, in world coordinates, lies
                // inside the model bounds.
                if (Model.Bounds.Contains(modelRect)) {
                    e.Effect = DragDropEffects.Copy;
                }
            }
		}

		private void StartDragRectangle(int x, int y, int width, int height) {

			dragRectangle.X = x;
			dragRectangle.Y = y;
			dragRectangle.Width = width;
			dragRectangle.Height = height;

			if(View != null) {
				View.DrawTrackingRect(dragRectangle);
			}
		}

		private void EraseDragRectangle() {

			if(View != null) {
				View.DrawTrackingRect(dragRectangle);
				View.EraseMouseTracker(dragRectangle);
			}
		}

		#endregion Drag/Drop

		/// <summary>
		/// Sets up a white 816 by 1056 pixel page at measurement scale 1, a 10-unit grid with
		/// snapping, and a command history of 256.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RallaVikDiagram));
            ((System.ComponentModel.ISupportInitialize)(this.Model)).BeginInit();
            this.SuspendLayout();
            // 
            // Controller
            // 
            this.Controller.MaxHistory = 256;
            // 
            // Model
            // 
            this.Model.BackgroundStyle.Color = System.Drawing.Color.White;
            this.Model.BackgroundStyle.GradientAngle = 90F;
            this.Model.BackgroundStyle.GradientBounds = ((System.Drawing.RectangleF)(resources.GetObject("RallaVikDiagram.Model.BackgroundStyle.GradientBounds")));
            this.Model.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.Model.BackgroundStyle.Properties = this.Model;
            this.Model.BackgroundStyle.Texture = null;
            this.Model.BackgroundStyle.TextureWrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
            this.Model.BackgroundStyle.Type = Syncfusion.Windows.Forms.Diagram.BackgroundStyleType.Solid;
            this.Model.BoundaryConstraintsEnabled = true;
            this.Model.FillStyle.AlphaFactor = 255;
            this.Model.FillStyle.Color = System.Drawing.Color.LightGray;
            this.Model.FillStyle.GradientAngle = 90F;
            this.Model.FillStyle.GradientBounds = ((System.Drawing.RectangleF)(resources.GetObject("RallaVikDiagram.Model.FillStyle.GradientBounds")));
            this.Model.FillStyle.GradientStartColor = System.Drawing.Color.LightGray;
            this.Model.FillStyle.Properties = this.Model;
            this.Model.FillStyle.Texture = null;
            this.Model.FillStyle.TextureWrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
            this.Model.FillStyle.Type = Syncfusion.Windows.Forms.Diagram.FillStyleType.Solid;
            this.Model.Height = 1056F;
            this.Model.LineStyle.DashCap = System.Drawing.Drawing2D.DashCap.Flat;
            this.Model.LineStyle.DashOffset = 0F;
            this.Model.LineStyle.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.Model.LineStyle.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            this.Model.LineStyle.LineColor = System.Drawing.Color.Black;
            this.Model.LineStyle.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
            this.Model.LineStyle.LineWidth = 2F;
            this.Model.LineStyle.MiterLimit = 10F;
            this.Model.LineStyle.Properties = this.Model;
            this.Model.MeasurementScale = 1F;
            this.Model.MeasurementUnits = System.Drawing.GraphicsUnit.Pixel;
            this.Model.Name = "Model";
            this.Model.RenderingStyle.Properties = this.Model;
            this.Model.RenderingStyle.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.Model.ShadowStyle.AlphaFactor = 128;
            this.Model.ShadowStyle.Color = System.Drawing.Color.LightGray;
            this.Model.ShadowStyle.OffsetX = 6F;
            this.Model.ShadowStyle.OffsetY = 6F;
            this.Model.ShadowStyle.Properties = this.Model;
            this.Model.ShadowStyle.Visible = false;
            this.Model.Width = 816F;
            // 
            // View
            // 
            this.View.BackgroundColor = System.Drawing.Color.DarkGray;
            this.View.Grid.Color = System.Drawing.Color.Black;
            this.View.Grid.DashOffset = 4F;
            this.View.Grid.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.View.Grid.GridStyle = Syncfusion.Windows.Forms.Diagram.GridStyle.Lines;
            this.View.Grid.HorizontalSpacing = 10F;
            this.View.Grid.SnapToGrid = true;
            this.View.Grid.VerticalSpacing = 10F;
            this.View.Grid.Visible = true;
            this.View.HandleAnchorColor = System.Drawing.Color.LightGray;
            this.View.HandleColor = System.Drawing.Color.White;
            this.View.HandleDisabledColor = System.Drawing.Color.Black;
            this.View.HandleSize = 6;
            this.View.HorizontalRuler.Visible = false;
            this.View.MouseTrackingEnabled = true;
            this.View.PasteOffsetX = 10;
            this.View.PasteOffsetY = 10;
            this.View.RulerFillColor = System.Drawing.Color.LightGray;
            this.View.RulerLineColor = System.Drawing.Color.Black;
            this.View.RulerSize = 16;
            this.View.RulerUnits = Syncfusion.Windows.Forms.Diagram.MeasurementsUnit.Inch;
            this.View.ShowPageBounds = true;
            this.View.VerticalRuler.Visible = false;
            ((System.ComponentModel.ISupportInitialize)(this.Model)).EndInit();
            this.ResumeLayout(false);

		}

        protected override void OnKeyDown(KeyEventArgs e) {
            // Alt+S edits the first selected node. The dialog opens only when that node's default
            // property is a Metascript. The base handler runs for every key.
            if(e.Alt && e.KeyCode == Keys.S) {
                INode node = this.SelectionList.First;
                MetascriptMultiEditor editor = new MetascriptMultiEditor();
                editor.ConnectionHost = this.TopLevelControl as IRallaVikConnectionHost;
                editor.Edit(node);
                PropertyDescriptor pd = TypeDescriptor.GetDefaultProperty(node);
                if(pd != null && pd.PropertyType == typeof(Metascript)) {
                    editor.ShowScript(pd);
                    editor.ShowDialog();
                }
            }
            base.OnKeyDown(e);
        }
	}
}
