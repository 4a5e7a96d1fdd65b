/*
 * Sets up the file dialog of a property-grid file name editor to pick one bitmap file, and relays
 * the dialog's FileOk confirmation to a static event whose handlers get the same CancelEventArgs
 * and can set Cancel to keep the dialog open.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Dialog Editor for bitmap files
	/// </summary>
	public class DgtBitmapFileEditor : System.Windows.Forms.Design.FileNameEditor
	{
		private OpenFileDialog fileDialog = null;

		public OpenFileDialog FileDialog { get { return fileDialog; } }

		public static event CancelEventHandler FileOk;

		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			// Set basic properties.
			openFileDialog.AddExtension = true;
			// With both checks off, the name of a file that does not exist yet is accepted.
			openFileDialog.CheckFileExists = false;
			openFileDialog.CheckPathExists = false;
			openFileDialog.DefaultExt = ".bmp";
			openFileDialog.DereferenceLinks = false;
			openFileDialog.Filter = "Bitmap files (*.bmp)|*.bmp";	// bitmaps
			openFileDialog.Multiselect = false;		// more files at the same time
			openFileDialog.ReadOnlyChecked = false;
			openFileDialog.ShowReadOnly = true;
			openFileDialog.Title = "Bitmap File Selection";

			openFileDialog.FileOk += new CancelEventHandler(HandleFileOK);

			fileDialog = openFileDialog;
		}

		private void HandleFileOK(object sender, CancelEventArgs e)
		{
			if (FileOk != null)
			{
				FileOk(this, e);
			}

			fileDialog = null;
		}
	}
}
