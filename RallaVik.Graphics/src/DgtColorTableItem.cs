using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// Represents a color table item of a <see cref="DgtColorTable"/>.
    /// </summary>
    public class DgtColorTableItem
    {
        private Color color;
        private readonly DgtColorTable parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgtColorTableItem"/> class.
        /// </summary>
        /// <param name="parent">The parent of the item.</param>
        public DgtColorTableItem(DgtColorTable parent)
        {
            this.parent = parent;
        }

        #region DEVELOPER Public Methods

        /// <summary>
        /// Gets the model.
        /// </summary>
        [Browsable(false)]
        public DgtModel Model
        {
            get
            {
                // Requires a parent. The Color setter reads this, so only ToString copes with a
                // null parent.
                return parent.RallaVikModel;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color of the item.</value>
        [Editor("System.Drawing.Design.ColorEditor", typeof(UITypeEditor)), DgtProperty]
        [Description("The color of this item in a color table.")]
        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                // set modified flag when a value changed
                Dgt.SetModification(Model);
            }
        }

        public override string ToString()
        {
            if (parent != null)
            {
                int index = parent.Colors.IndexOf(this);

                // IndexOf returns -1 when this item is not in the parent's Colors list.
                if (index < 0) return "Unknown Color Index";

                // The label counts from the table's start index, not from zero: with
                // StartColorIndex 1, the item at list position 4 shows as "Color 5".
                index += parent.StartColorIndex;
                return "Color " + index;
            }
            return "Unknown Color Index";
        }
    }
}
