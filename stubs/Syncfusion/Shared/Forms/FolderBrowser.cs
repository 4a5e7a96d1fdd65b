// Stand-in for Syncfusion Windows Forms: FolderBrowser, a component that asks the user for a folder
// (Windows Forms' FolderBrowserDialog).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public enum FolderBrowserFolder { Desktop, MyComputer, Personal }

    [Flags]
    public enum FolderBrowserStyles { None = 0, RestrictToFilesystem = 1, RestrictToDomain = 2, ShowTextBox = 16, NewDialogStyle = 64 }

    public class FolderBrowser : Component
    {
        public FolderBrowser() { }

        public FolderBrowser(IContainer container) : this()
        {
            container.Add(this);
        }

        public string Description { get; set; }
        public string DirectoryPath { get; set; }
        public FolderBrowserFolder StartLocation { get; set; }
        public FolderBrowserStyles Style { get; set; }

        public DialogResult ShowDialog()
        {
            // StartLocation and Style are ignored in this stub. Syncfusion's FolderBrowser uses
            // them to set up its dialog.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Description;
                dialog.SelectedPath = DirectoryPath ?? string.Empty;
                dialog.ShowNewFolderButton = true;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    DirectoryPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
