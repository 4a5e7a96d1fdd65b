// Stand-in for DataDynamics ActiveReports: the Document a report run lays its pages into.
using System;
using System.Collections.ObjectModel;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// The pages a report run produced, in order.
    /// </summary>
    public class Document
    {
        private readonly PageCollection pages = new PageCollection();

        public PageCollection Pages
        {
            get { return pages; }
        }
    }

    /// <summary>
    /// The pages of a <see cref="Document"/>; PagesChanged tells a viewer to repaint as pages arrive.
    /// </summary>
    public class PageCollection : Collection<Page>
    {
        public event EventHandler PagesChanged;

        protected override void InsertItem(int index, Page item)
        {
            base.InsertItem(index, item);
            OnPagesChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnPagesChanged();
        }

        private void OnPagesChanged()
        {
            if (PagesChanged != null)
            {
                PagesChanged(this, EventArgs.Empty);
            }
        }
    }
}
