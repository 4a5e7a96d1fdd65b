using RallaVik.Data;
using RallaVik.Common;
using RallaVik.Script;
using RallaVik.Windows.SyncFusion;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Edit;
using System.Windows.Forms;
using System.Drawing;

namespace RallaVik.Studio
{
	/// <summary>
	/// Provides a file editor for metascript files.
	/// </summary>
	public class StudioMetascriptEditor : MetascriptEditor, IStudioFileEditor
	{
		#region Construction

		public StudioMetascriptEditor() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent is not called here, so components stays null and Dispose skips it.
		/// </summary>
		public StudioMetascriptEditor(RallaVik.Data.IRallaVikConnectionHost host) : base(host)
		{
		}

		#endregion

		#region metascript server specific overrides

		protected override bool SupportsServerSaveAs { get { return true; } }

		protected override string ShowServerSaveAsDialog ()
		{
			// show the server file dialog
			ServerFileDialog dialog = new ServerFileDialog (this.Connection);
			dialog.Text = "Save File on " + this.Connection.HostName;
			dialog.Extension = ".ms";
			// ".ms" is appended when the chosen name lacks it.
			dialog.AutomaticallyAddExtension = true;
			DialogResult result = dialog.ShowDialog ();
			// Null tells the base class the save was cancelled.
			if (result != DialogResult.OK)
				return null;

			return dialog.SelectedPath;
		}

		#endregion

		#region IStudioFileEditor specific handling

		/// <summary>
		/// Explicit implementation that exposes the base editor's EditedFile through
		/// IStudioFileEditor.
		/// </summary>
		RallaVik.Data.IFile IStudioFileEditor.EditedFile
		{
			get { return base.EditedFile; }
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "StudioMetaScriptEditor";
		}
		#endregion

		#endregion
	}
}
