// Stand-in for DataDynamics ActiveReports: ReportExplorer, a tree of a designer's report, its
// sections and their controls; choosing a node selects that object in the designer.
using System;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
    public class ReportExplorer : UserControl
    {
        private readonly TreeView tree = new TreeView();
        private Designer reportDesigner;
        private bool filling;

        public ReportExplorer()
        {
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.AfterSelect += HandleAfterSelect;
            Controls.Add(tree);
        }

        /// <summary>
        /// The designer shown; null empties the tree.
        /// </summary>
        public Designer ReportDesigner
        {
            get { return reportDesigner; }
            set
            {
                if (reportDesigner != null)
                {
                    reportDesigner.LayoutChanged -= HandleLayoutChanged;
                    reportDesigner.SelectionChanged -= Fill;
                }
                reportDesigner = value;
                if (reportDesigner != null)
                {
                    reportDesigner.LayoutChanged += HandleLayoutChanged;
                    reportDesigner.SelectionChanged += Fill;
                }
                Fill();
            }
        }

        private void HandleLayoutChanged(object sender, LayoutChangedArgs e)
        {
            Fill();
        }

        private void Fill()
        {
            filling = true;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            if (reportDesigner != null)
            {
                TreeNode root = Add(tree.Nodes, "Report", reportDesigner.Report);
                foreach (Section section in reportDesigner.Report.Sections)
                {
                    TreeNode sectionNode = Add(root.Nodes, section.Name, section);
                    foreach (ARControl control in section.Controls)
                    {
                        Add(sectionNode.Nodes, control.Name, control);
                    }
                }
                tree.ExpandAll();
            }
            tree.EndUpdate();
            filling = false;
        }

        private TreeNode Add(TreeNodeCollection nodes, string text, object item)
        {
            TreeNode node = nodes.Add(text);
            node.Tag = item;
            if (reportDesigner.Selection.Count > 0 && reportDesigner.Selection[0] == item)
            {
                tree.SelectedNode = node;
            }
            return node;
        }

        private void HandleAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!filling && reportDesigner != null)
            {
                reportDesigner.SelectObject(e.Node.Tag);
            }
        }
    }
}
