/*
 * Lets the user pick a target file in a save dialog, then hands a report document to a subclass to
 * write there. Subclasses supply the dialog's default extension and filter and the actual writing.
 * The writing step runs only when the dialog returns OK. Any exception it throws is shown in a
 * message box with the file name and is not rethrown.
 */
using System;
using System.Windows.Forms;
using RallaVik.Windows;
using DataDynamics.ActiveReports.Document;

namespace RallaVik.Reports
{
	public abstract class AbstractExportToFileCommand
	{
		public AbstractExportToFileCommand()
		{
		}

		public void Export(Document document)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.DefaultExt = DefaultExtension;
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.DereferenceLinks = true;
			// Leaving RestoreDirectory false lets the dialog start in the last folder the user
			// chose.
			saveFileDialog.RestoreDirectory = false;
			saveFileDialog.Title = "Specify the export file";
			saveFileDialog.ValidateNames = true;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.Filter = FileFilter;
			DialogResult result = saveFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				try
				{
					Export(document, saveFileDialog.FileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error exporting to " + saveFileDialog.FileName + ": " + ex.Message);
				}
			}
		}

		public abstract string DefaultExtension
		{
			get;
		}

		public abstract string FileFilter
		{
			get;
		}

		protected abstract void Export(Document document, string filename);
	}
}
