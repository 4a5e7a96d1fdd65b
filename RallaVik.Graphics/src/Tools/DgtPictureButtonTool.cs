/*
 * Rectangle tool that inserts a picture button over the drawn area and leaves it selected together
 * with the static objects it covers.
 */
using System.Drawing;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Studio;

namespace RallaVik.Graphics.Tools
{
    public class DgtPictureButtonTool : RectangleTool
    {
        /// <summary>
        /// The cast throws if the base Controller is not a DgtController.
        /// </summary>
        DgtController controller { get { return (DgtController)Controller; } }

        public DgtPictureButtonTool(DgtController dgtController) : base(nameof(DgtPictureButton))
        {
        }
        public DgtPictureButtonTool() : base(nameof(DgtPictureButton))
        {
        }

        protected override void OnRectangleComplete()
        {
            var nodes = new NodeCollection();

            // rect is in world coordinates, while GetNodesContainedBy takes view coordinates, so
            // it is converted and rounded to integers first.
            var viewRect = Controller.View.WorldToView(rect);
            var bounds = System.Drawing.Rectangle.Round(viewRect);

            // Covered nodes are collected before the insert, so the new button is not among them.
            controller.View.GetNodesContainedBy(nodes, bounds);

            var newObject = new PictureButtonRectangle(this.rect);

            var cmd = new InsertNodesCmd();
            cmd.Nodes.Add(newObject);
            controller.ExecuteCommand(cmd);

            controller.SelectionList.Clear();
            controller.SelectionList.Add(newObject);
            controller.SendToBack();

            var list = new NodeCollection();
            foreach (INode node in nodes)
            {
                if (node is IDgtStaticObject)
                {
                    list.Add(node);
                }
            }
            list.Add(newObject);

            // The final selection is every covered node that implements IDgtStaticObject, followed
            // by the new button.
            controller.SelectionList.Clear();
            controller.SelectionList.Add(list, out _);
        }
    }
}
