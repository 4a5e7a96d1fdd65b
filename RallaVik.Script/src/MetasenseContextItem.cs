/*
 * Defines an immutable entry for a list shown in the editor, pairing a name and tooltip with an
 * image. A comparer orders these entries by name.
 */
using System.Collections.Generic;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace RallaVik.Script
{
    public class MetasenseContextItem
    {
        private string itemName;
        private string itemTooltip;
        private INamedImage itemImage;

        public MetasenseContextItem(string name, string tooltip, INamedImage image)
        {
            this.itemName = name;
            this.itemTooltip = tooltip;
            this.itemImage = image;
        }

        public string Name
        {
            get { return itemName; }
        }

        public string Tooltip
        {
            get { return itemTooltip; }
        }

        public INamedImage Image
        {
            get { return itemImage; }
        }
    }

    public class MetasenseComparer<T> : IComparer<T> where T : MetasenseContextItem
    {
        public int Compare(T x, T y)
        {
            // Uses a current-culture, case-sensitive comparison; a null Name sorts before any
            // non-null one.
            return string.Compare(x.Name, y.Name);
        }
    }
}
