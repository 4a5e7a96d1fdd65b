/*
 * Hosts a two-tab editor form: a diagram canvas for shapes, and a text tab that shows the model
 * written out by DgtWriter and can parse edited text back with Model.Reload. An IFile is opened or
 * saved asynchronously with StartFileOpen or StartFileSave. Its replies arrive in
 * HandleFileDataReceived and HandleFileDataSent, which move the progress bar and update the model.
 * The flags isOpening, isSaving, saveSucceeded and closeAfterSuccessfulSave are shared by Save,
 * OnFormClosing and those reply handlers, so that a close can wait for a pending save. Menu and
 * toolbar items built in InitializeComponent call small handlers that activate a diagram tool by
 * name or run a diagram command.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using RallaVik.Data;
using RallaVik.Graphics;
using RallaVik.Graphics.Tools;
using RallaVik.Script;
using RallaVik.Windows;
using RallaVik.Windows.SyncFusion;
using Syncfusion.ComponentModel;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace RallaVik.Studio
{
	/// <summary>
	/// GraphicEditor provides the ability to edit RallaVik's metafiles.
	/// </summary>
	public class GraphicEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies the connection for server saves and for remote-file checks. It is null when the
		/// parameterless constructor is used, so Connection returns null, and HandleSaveOnServerAs,
		/// which dereferences it directly, needs an editor built with a host.
		/// </summary>
		private readonly IRallaVikConnectionHost connectionHost;
		#region Data Members
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alarmLineItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar alignBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alignBottomItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alignCentreItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alignLeftItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alignMiddleItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alignRightItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem alignTopItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem arcItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar1;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar2;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar3;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar bar4;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager barManager;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem bringForwardItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem bringToFrontItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem browseBoxItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem chartItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem checkBoxItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem circleItem;
		/// <summary>
		/// Set by OnFormClosing when the user chose to save while closing. It is true only if the
		/// save is still pending, and HandleFileDataSent then closes the form once that save
		/// succeeds. It keeps its value until OnFormClosing runs again.
		/// </summary>
		private bool closeAfterSuccessfulSave;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem closeGraphicItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem colorChangeItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem comboBoxItem;
		private System.Windows.Forms.ImageList commandImageList;
		private System.ComponentModel.IContainer components;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem copyItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem cutItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem databaseComboItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem deleteItem;
		/// <summary>
		/// The drawing surface. Its DgtModel holds the shapes, the loaded file and the Modified
		/// flag that every save, close and refresh decision reads.
		/// </summary>
		private RallaVikDiagram diagram;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem displayAreaItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar drawingBar;
		private Syncfusion.Windows.Forms.Tools.TabPageAdv drawingTabPage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem drawItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem drawWidgetItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem dynamicsItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem dynRotateItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem editAreaItem;
		private Syncfusion.Windows.Forms.Edit.EditControl editControl;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem editItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem editVerticesItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ellipseItem;
		/// <summary>
		/// True only while SetToolbarMagnificationToView writes the combo text, so
		/// HandleMagnificationPropertyChange can skip the change event raised by that write.
		/// </summary>
		private bool explicitlySettingMagnificationText;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ezEngItem;
		/// <summary>
		/// The IFile whose open and save replies this form listens to. It is replaced only through
		/// SetFile, and Dispose disposes it and sets it to null.
		/// </summary>
		private RallaVik.Data.IFile file;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar fileBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem fileItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem flipHorizontalItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem flipVerticalItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem gridItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem groupDisplayItem;
		/// <summary>
		/// Makes the zoom-full in OnPaint run on the first paint of each form only.
		/// </summary>
		private bool havePerformedInitialZoomFull;
		private System.Windows.Forms.HelpProvider helpProvider;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem imageItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem insertItem;
		/// <summary>
		/// True from StartFileOpen until the completed open reply arrives. Callers read it through
		/// CurrentlyOpeningFile.
		/// </summary>
		private bool isOpening;
		/// <summary>
		/// True from StartFileSave until the completed save reply or an exception while starting
		/// the save. OnFormClosing reads it to decide whether a close must wait.
		/// </summary>
		private bool isSaving;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar layoutBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem linearMoveItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem lineItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem listBoxItem;
		/// <summary>
		/// Editable magnification box. HandleMagnificationPropertyChange parses its text, and
		/// SetToolbarMagnificationToView rewrites it from the view.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem magnificationComboItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar mainMenuBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem makeSameHeightItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem makeSameSizeItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem makeSameWidthItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem metaSpriteItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar nudgeBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem nudgeDownItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem nudgeLeftItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem nudgeRightItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem nudgeUpItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem pageSetupItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem pagingDisplayItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem panItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem pasteItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem pictureButtonItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem polygonItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem polylineItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem printItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem printPreviewItem;
		private RallaVik.Windows.SyncFusion.CommsProgressBar progressBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem propHelpItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem radioButtonItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem rectangleItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem redoItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem refreshFileItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem regroupItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem remoteSaveAsItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar rotateBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem rotateItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem rotateLeftItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem rotateRightItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem saveAsItem;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem saveItem;
		/// <summary>
		/// Cleared at the start of each Save(IFile) and by OnFormClosing. HandleFileDataSent sets
		/// it only after a completed save that showed no error dialog.
		/// </summary>
		private bool saveSucceeded;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem scrollBarItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem selectAllItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem selectItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem sendBackwardItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem sendToBackItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem serverItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem shadedLineItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem shadedPanelItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem shapeChangeItem;
		/// <summary>
		/// The position in the choice list is the layer number: index 0 shows all layers and 1 to
		/// 10 show single layers. HandleShapeDisplaySelection and InitializeSettings both rely on
		/// this mapping.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem shapeLayerItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem sliderItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem snapToGridItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem spaceAcrossItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem spaceDownItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem spriteItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem staticParentItem;
		private Syncfusion.Windows.Forms.Tools.TabControlAdv tabControl;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem textAreaItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem textButtonItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem textItem;
		private Syncfusion.Windows.Forms.Tools.TabPageAdv textTabPage;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem textualUpdateItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem touchPanelItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem undoItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ungroupItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.Bar viewBar;
		private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem viewItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem zoomFullItem;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem zoomItem;
		#endregion

		#region Construction
		/// <summary>
		/// Construct the editor.
		/// </summary>
		public GraphicEditor()
		{
			// InitializeComponent must come first, because the calls that follow read gridItem,
			// snapToGridItem and the diagram it creates. This constructor skips
			// InitializeEnvironment and has no host or file, so the text tab lacks the DGT
			// configuration and Connection is null.
			InitializeComponent();
			SynchronizeToolbarStateWithDiagram();
			InitializeSettings();

			// Set last because building the UI and applying settings can mark the model as
			// modified, and a freshly opened editor must not prompt to save.
			Model.Modified = false;
		}

		/// <summary>
		/// Construct the editor.
		/// </summary>
		/// <param name="host">Our host system's connection manager</param>
		/// <param name="file">The name of the file to be loaded</param>
		/// <param name="loadFile">Immediately serviced loading of the input <paramref name="file"/>.</param>
		public GraphicEditor(IRallaVikConnectionHost host, IFile file, bool loadFile)
		{
			// Must run before InitializeEnvironment, which configures the editControl created
			// here.
			InitializeComponent();
			// This loads the text editor's syntax configuration from an embedded resource before
			// any file text is shown.
			InitializeEnvironment();

			// A null host is stored as given, and Connection then returns null.
			connectionHost = host;
			// Copies the designer's grid and snap check marks into the view and the view's
			// magnification into its box. InitializeSettings then overrides grid and snap from the
			// options, so the options win.
			SynchronizeToolbarStateWithDiagram();
			InitializeSettings();

			// Shows the file's title at once. LoadFile sets it again when the content arrives.
			Text = file.Title;
			// The handlers are attached here, before StartFileOpen, so the completed reply cannot
			// arrive without a listener.
			SetFile(file);
			if (loadFile)
			{
				// The open is asynchronous. isOpening stays true until HandleFileDataReceived
				// receives the completed reply.
				isOpening = true;
				// With loadFile false, the file is attached but not read. CanBeDisplayed stays
				// true as long as the file reports no open error.
				file.StartFileOpen();
			}

			// Set last for the same reason, after the settings and the file hookup.
			Model.Modified = false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Is the stream currently loading.
		/// </summary>
		public bool CurrentlyOpeningFile
		{
			get { return isOpening; }
		}

		/// <summary>
		/// Specific access
		/// </summary>
		public Syncfusion.Windows.Forms.Diagram.Controls.Diagram Diagram
		{
			// Exposes the RallaVikDiagram typed as its Syncfusion base class. The private
			// Controller and Model properties read the same instance.
			get { return diagram; }
		}

		/// <summary>
		/// Gets the IFile instance associated with this instance.
		/// </summary>
		public IFile Metafile
		{
			get
			{
				// The model's loaded file is preferred because, after a save, it may be a newer
				// instance than the one held here.
				if (null != diagram.DgtModel.LoadedFile)
					return diagram.DgtModel.LoadedFile;
				// Falls back to the file field, which is null after Dispose or in an editor built
				// without a file.
				return file;
			}
		}

		/// <summary>
		/// Determines whether the instance can be shown.
		/// </summary>
		/// <value>true if the metafile for this instance has either
		/// opened successfully, or is currently opening; false if the
		/// metafile failed to open.</value>
		public bool CanBeDisplayed
		{
			// A file that is still opening has no error message yet, so it also counts as
			// displayable.
			get { return !IsDisposed && null != file && null == file.FileOpenErrorMessage; }
		}
		#endregion

		#region Support functions
		private DgtController Controller
		{
			get { return diagram.DgtController; }
		}

		private DgtModel Model
		{
			get
			{
				// Guards callers that run before InitializeComponent has created the diagram.
				if (diagram != null)
					return diagram.DgtModel;
				return (null);
			}
		}

		private RallaVikConnection Connection
		{
			// Null when the editor was built with the parameterless constructor, which has no
			// connection host.
			get { return connectionHost != null ? connectionHost.Connection : null; }
		}

		void SetFile(IFile newFile)
		{
			// Replacing the file unsubscribes from and disposes the previous one. Replies from the
			// old file can therefore never reach the handlers, and the handlers also check the
			// sender.
			if (newFile != file)
			{
				if (file != null)
				{
					file.FileDataReceived -= HandleFileDataReceived;
					file.FileDataSent -= HandleFileDataSent;
					file.Dispose();
				}
				// newFile must not be null here, because the handlers are attached to it at once.
				// Passing the current file again changes nothing.
				file = newFile;
				file.FileDataReceived += HandleFileDataReceived;
				file.FileDataSent += HandleFileDataSent;
			}
		}

		void InitializeEnvironment()
		{
			// The configuration is read from the executing assembly, so the resource name below
			// must match the embedded file's namespace-qualified path.
			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			var configStream = assembly.GetManifestResourceStream("RallaVik.Studio.GraphicEditorConfig.xml");

			// The resource stream is handed to the configurator as it is.
			editControl.Configurator.Open(configStream);
			// Selects the "DGT" entry of the loaded configuration for the text tab's syntax
			// handling.
			editControl.ApplyConfiguration("DGT");
		}

		// This asynchronous processing is the result of a file having been told to being loading.
		void HandleFileDataReceived(object sender, RallaVik.Common.CommsReplyArgs args)
		{
			// Only replies for the current file are handled. A file replaced by Save As or SetFile
			// may still report back.
			if (file == sender)
			{
				// Every reply, partial or final, moves the progress bar. Only the completed reply
				// ends the open.
				progressBar.UpdateProgress(args);
				if (args.Completed)
				{
					// Cleared before any error dialog, so CurrentlyOpeningFile reads false even
					// while that dialog is showing.
					isOpening = false;
					// When the open fails, the editor closes itself, but only if its window
					// exists. Before then there is nothing to close, and CanBeDisplayed reports
					// the failure to the caller.
					if (WinTool.ShowDialogIfNeeded("Graphic file open error", args))
					{
						if (IsHandleCreated)
							Close();
					}
					else
					{
						// Undo history is cleared before the new content is loaded, so undo cannot
						// step back into the previous file's shapes.
						Controller.ClearHistory();
						// The load is wrapped in BeginUpdate/EndUpdate so that the diagram redraws
						// once, after the whole file has been read.
						Model.BeginUpdate();
						// LoadFile catches all of its own exceptions, so EndUpdate is always
						// reached and the model is not left in update mode after a bad file.
						LoadFile(file);	// MUST be performed real time
						Model.EndUpdate(true);
					}
				}
			}
		}

		// This asynchronous processing is the result of a file having been told to being saved.
		void HandleFileDataSent(object sender, RallaVik.Common.CommsReplyArgs args)
		{
			// Replies from any file other than the current one are ignored, as in the open
			// handler.
			if (file == sender)
			{
				progressBar.UpdateProgress(args);
				if (args.Completed)
				{
					// Cleared on every completed reply, whether the save succeeded or failed, so a
					// later close no longer treats the save as pending.
					isSaving = false;
					if (!WinTool.ShowDialogIfNeeded("File save error", args))
					{
						// Success is recorded only when no error dialog was shown. Modified is
						// cleared only then, so a failed save keeps the unsaved-changes prompt.
						saveSucceeded = true;
						Model.Modified = false;
						// Raised after Modified is cleared, so listeners see the saved state.
						OnSaveOccurred(EventArgs.Empty);
						// This closes a form whose closing was deferred by OnFormClosing while the
						// save was pending.
						if (closeAfterSuccessfulSave)
							Close();
					}
				}
			}
		}

		/// <summary>
		/// Called once by each constructor. A second call would subscribe HandleMetascriptSaved
		/// again, and one save in a script editor would then save this file twice.
		/// </summary>
		private void InitializeSettings()
		{
			UpdateFromSettings();
			// Index 0 of the choice list is "All Layers" and indexes 1 to 10 are the layers. An
			// invalid stored layer falls back to showing all layers.
			if (Dgt.IsShapeLayerValid(Model.VisibleShapeLayer))
				shapeLayerItem.TextBoxValue = shapeLayerItem.ChoiceList[Model.VisibleShapeLayer];
			else
				shapeLayerItem.TextBoxValue = shapeLayerItem.ChoiceList[0];
			// This subscribes to a static event, so the handler holds a reference to this form
			// until Dispose removes it.
			MetascriptMultiEditor.Saved += HandleMetascriptSaved;

			// Without the licence flag, all three save commands are disabled. Save and
			// OnFormClosing check the same flag again, so keyboard shortcuts cannot bypass it.
			saveItem.Enabled = RallaVikStudio.Graphics.CanSave;
			saveAsItem.Enabled = RallaVikStudio.Graphics.CanSave;
			remoteSaveAsItem.Enabled = RallaVikStudio.Graphics.CanSave;
			// Property help is hidden and disabled in the View menu, so ShowPropertyHelpClicked is
			// not reached through it.
			propHelpItem.Visible = false;
			propHelpItem.Enabled = false;
		}

		/// <summary> 
		/// Update properties changeable by the <see cref="RallaVik.Studio.Options">Options</see> form.
		/// </summary>
		/// <remarks>
		/// Note that this method is exposed as <see langword="public"/> due to its
		/// use from within the <see cref="RallaVik.Studio.Options">Options</see> form.
		/// </remarks>
		public void UpdateFromSettings()
		{
			// Applying sizes and grid options can flag the model as modified. The previous flag is
			// restored at the end so that changing options alone never prompts for a save.
			bool modified = Model.Modified;

			// One shared options object feeds every call. The Options form calls this method to
			// apply changed values to an open editor.
			RallaVikStudioOptions options = RallaVikStudioOptions.Singleton;
			// The page size comes from the options and replaces the designer's 816 by 1056.
			// PerformZoomFull divides by these values, so they decide the fitted magnification.
			diagram.DgtModel.Width = options.DiagramWidth;
			diagram.DgtModel.Height = options.DiagramHeight;
			diagram.View.Grid.HorizontalSpacing = options.HorizontalGridSpacing;
			diagram.View.Grid.VerticalSpacing = options.VerticalGridSpacing;
			diagram.View.Grid.Visible = options.DisplayGrid;
			// Each toolbar check mark is set together with the view, so ToggleGrid and
			// ToggleSnapToGrid flip from the value actually in effect.
			gridItem.Checked = options.DisplayGrid;
			diagram.View.Grid.SnapToGrid = options.SnapToGrid;
			snapToGridItem.Checked = options.SnapToGrid;
			// A zero or negative increment from the options is ignored, and the current nudge step
			// is kept.
			if (options.NudgeIncrement > 0)
				diagram.NudgeIncrement = options.NudgeIncrement;

			Model.Modified = modified;
		}

		/// <summary>
		/// Announces when a file has been opened.
		/// </summary>
		public event System.EventHandler FileLoaded;

		/// <summary>
		/// Called only from the completed-open handler, inside its BeginUpdate and EndUpdate, so
		/// the whole load shows as one redraw.
		/// </summary>
		private void LoadFile(IFile newFile)
		{
			try
			{
				// The selection is cleared before loading, so it does not refer to shapes from the
				// previous content.
				Diagram.SelectionList.Clear();
				this.Text = newFile.Title;
				// Any exception from Model.Load goes to the catch below after the selection has
				// already been cleared. Nothing here rolls the model back.
				Model.Load(newFile);
				// Cleared after the load, so a freshly read file does not count as unsaved.
				Model.Modified = false;
				// Listeners hear only of loads that succeeded. The catch raises nothing.
				if (FileLoaded != null)
					FileLoaded(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				// A failed load leaves the title empty and shows the reason. The exception is not
				// rethrown.
				this.Text = string.Empty;
				MessageBox.Show("File " + newFile.FileName + " failed to be loaded." + Environment.NewLine + "(" + ex.Message + ")", "Problem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Pushes the toolbar's grid and snap check marks into the view, then writes the view's
		/// magnification into the combo box. The toolbar is the source for the first two values and
		/// the view is the source for the third.
		/// </summary>
		private void SynchronizeToolbarStateWithDiagram()
		{
			Diagram.View.Grid.Visible = gridItem.Checked;
			Diagram.View.Grid.SnapToGrid = snapToGridItem.Checked;
			SetToolbarMagnificationToView();
		}

		private void ActivateTool(System.Type type)
		{
			// Tools are registered in the diagram under their type's name, so the type name serves
			// as the tool key.
			Diagram.ActivateTool(type.Name);
		}
		#endregion

		#region Event handlers
		// This is a true kludge. Apparently we MUST wait until after the renderer
		// is initialized in order for the zoom full to work, as the dimensions of 
		// the control result in a bad calc normally.
		// Set the have flag the first time, and override the OnPaint method.
		protected override void OnPaint(PaintEventArgs e)
		{
			// Zoom-full needs the control's final client size, so it runs once, on the first
			// paint, instead of in the constructor. The flag makes sure later paints never
			// override the user's zoom.
			if (!havePerformedInitialZoomFull)
			{
				havePerformedInitialZoomFull = true;
				// The form itself is passed as sender. PerformZoomFull does not use its arguments.
				this.PerformZoomFull(this, EventArgs.Empty);
			}
			// The base paint runs after the zoom, so this first paint already uses the fitted
			// magnification.
			base.OnPaint (e);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// components owns the designer-created image list.
				if(components != null)
					components.Dispose();
				// This unhooks the static Saved event. Otherwise the disposed form would stay
				// reachable and would keep receiving saves.
				MetascriptMultiEditor.Saved -= HandleMetascriptSaved;
				if (file != null)
				{
					// The editor owns its file and disposes it. After this, Metafile can return
					// null and CanBeDisplayed is false.
					file.Dispose();
					file = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Window Events
		private void HandleTabSelectionChange(object sender, System.EventArgs e)
		{
			// Runs on every tab switch in either direction. When the model is not an IDgtObject,
			// nothing is written out and neither tab is updated.
			IDgtObject model = Diagram.Model as IDgtObject;
			if (null != model)
			{
				// The model is serialised on every tab change. The result is shown when entering
				// the Text tab and compared against the edited text when leaving it.
				StringBuilder sb = new StringBuilder();
				DgtWriter writer = new DgtWriter(sb);
				// The model is written out before the branch, so entering the Text tab shows its
				// current state and leaving it compares against that same state.
				model.Save(writer);

				if (tabControl.SelectedTab == textTabPage)
				{
					if (RallaVikStudio.Graphics.CanSave)
					{
						editControl.Text = sb.ToString();
					}
					else
					{
						editControl.Text = "The DGT file preview functionality is not available"
							+ Environment.NewLine + "unless the software has been licensed.";
						// Without a licence, a notice replaces the file text and the editor is
						// made read-only.
						editControl.ReadOnly = true;
					}
				}
				// We are switching away from the text tab.  Give the user the chance to save 
				// the modifications they made.
				else if (tabControl.SelectedTab == drawingTabPage)
				{
					// Only text that differs from the model's current serialisation counts as a
					// change. Answering No drops those text edits.
					if (RallaVikStudio.Graphics.CanSave && editControl.Text != sb.ToString())
					{
						DialogResult result = MessageBox.Show("The text editor contains changes, do you want to save these changes?",
							"Save Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						if (result == DialogResult.Yes)
						{
							// The edited text replaces the model's content and marks it as
							// modified.
							ReloadFile(editControl.Text);
						}
					}
				}
			}
		}
		#endregion

		#region File menu events
		private void HandleFileCloseClick(object sender, System.EventArgs e)
		{
			// Closing runs OnFormClosing, which may prompt to save and may cancel the close.
			Close();
		}
		#endregion

		#region Edit menu events

		private void HandleEditPopup(object sender, System.EventArgs e)
		{
			// The enabled state is recomputed each time the Edit menu opens. The same item objects
			// sit on the Edit toolbar, so their state there stays as this handler last set it.
			cutItem.Enabled = Diagram.CanCut;
			copyItem.Enabled = Diagram.CanCopy;
			pasteItem.Enabled = Diagram.CanPaste;
			undoItem.Enabled = Diagram.CanUndo;
			// Undo and redo follow the diagram's history. The designer limits it to 256 steps, and
			// every completed open clears it.
			redoItem.Enabled = Diagram.CanRedo;
			selectAllItem.Enabled = Diagram.CanSelect;
		}
		#endregion

		#region View events
		private void HandleMagnificationPropertyChange(object sender, SyncfusionPropertyChangedEventArgs e)
		{
			// Only changes to the box's text are handled, and not the ones this form writes
			// itself.
			if (e.PropertyName == "TextBoxValue" && !explicitlySettingMagnificationText)
			{
				try
				{
					// Accepts text such as "150%" or "150". The '%' is trimmed and the rest
					// becomes a square magnification of 150 x 150.
					string value = magnificationComboItem.TextBoxValue.Trim('%');
					// Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and the
					// catch turns that into a reset. A parsed zero or negative number is not
					// checked here and goes to the view as given. Anything the view throws for it
					// is caught the same way.
					int percentage = Convert.ToInt32(value);

					Diagram.View.Magnification = new System.Drawing.Size(percentage, percentage);
					// Redraws at the new scale at once, without waiting for the next paint.
					Diagram.Refresh();
				}
				catch
				{
					// Text that does not parse, such as an empty or non-numeric entry, is replaced
					// by the view's current magnification, so the box never shows a value that is
					// not applied.
					SetToolbarMagnificationToView();
				}
			}
		}

		private void HandleMagnificationChanged(object sender, Syncfusion.Windows.Forms.Diagram.ViewMagnificationEventArgs evtArgs)
		{
			// Keeps the box in step when the view's scale changes by any other route.
			SetToolbarMagnificationToView();
		}

		private void SetToolbarMagnificationToView()
		{
			// Whitespace around the current text is ignored in the comparison but a "%" is not.
			// For example, a typed "150" differs from "150%" and is rewritten with the sign.
			string textValue = magnificationComboItem.TextBoxValue.Trim();
			// Only the width is shown, because every magnification this form sets is square. For
			// example, a view at 41 x 41 produces "41%".
			string magnification = Diagram.View.Magnification.Width + "%";

			// Writes only when the text differs, which avoids needless change events.
			if (magnification != textValue)
			{
				// Setting TextBoxValue raises PropertyChanged. The flag lets
				// HandleMagnificationPropertyChange ignore that echo, so it does not reparse text
				// that this code wrote itself.
				explicitlySettingMagnificationText = true;
				magnificationComboItem.TextBoxValue = magnification;
				explicitlySettingMagnificationText = false;
			}
		}
		#endregion

		#region Draw menu events
		#endregion

		#region File events

		private void HandleSaveAs(object sender, EventArgs e)
		{
			DialogResult dialogResult = saveFileDialog.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				try
				{
					// An ".edd" extension is exported into a separate diagram and does not change
					// which file this editor saves to. Any other name becomes the editor's file.
					string ext = Path.GetExtension(saveFileDialog.FileName).ToLower();
					if (ext == ".edd")
					{
						// This local shadows the diagram field. It is a new, empty Syncfusion
						// diagram that receives the extracted content, not the editor's own
						// canvas.
						Diagram diagram = new Diagram();
						EddExtractor extractor = new EddExtractor(diagram.Model);
						extractor.Extract(Model);
						// The export writes at once and leaves the editor's file, title and
						// Modified flag untouched.
						diagram.SaveBinary(saveFileDialog.FileName);
					}
					else
					{
						// The new local file is attached, and the old one disposed, before saving,
						// so that the save reply passes the sender check in HandleFileDataSent.
						SetFile(new LocalFile(saveFileDialog.FileName));
						Save(file);
					}
				}
				catch (Exception ex)
				{
					// Reports errors from the export or from SetFile. Save(IFile) catches and
					// reports its own exceptions before they get here.
					MessageBox.Show("Failed to save the diagram as " + saveFileDialog.FileName + Environment.NewLine + ex.Message,
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void HandleSaveOnServerAs(object sender, EventArgs e)
		{
			// This may prompt the user to log in. The dialog opens only when the connection ends
			// up logged in.
			connectionHost.LoginIfNeeded();
			// Read after LoginIfNeeded, because logging in may change the connection's state.
			RallaVikConnection connection = connectionHost.Connection;
			if (connection.LoggedIn)
			{
				ServerFileDialog dlg = new ServerFileDialog(connection);
				dlg.Text = "Save File on " + connection.HostName;
				// The dialog adds ".dgt" to names typed without it.
				dlg.Extension = ".dgt";
				dlg.AutomaticallyAddExtension = true;

				DialogResult dialogResult = dlg.ShowDialog();
				if (dialogResult == DialogResult.OK)
				{
					// The remote file replaces the current one exactly as in Save As, and the save
					// takes the same asynchronous path.
					SetFile(new RemoteFile(connection, dlg.SelectedPath));
					Save(file);
				}
			}
		}

		private void Save(IFile saveFile)
		{
			// Cleared first, so that a save which never starts, such as one blocked by licensing,
			// reads as unsuccessful to OnFormClosing.
			saveSucceeded = false;
			if (RallaVikStudio.Graphics.CanSave)
			{
				try
				{
					// Check and see if we are on a different tab.  If so, the changes
					// from the 'Text' editor need to be made to the model.
					if (tabControl.SelectedTab == this.textTabPage)
					{
						// When the Text tab is showing, its text is parsed into the model first,
						// so the saved content matches what the user sees. That reload also marks
						// the model as modified.
						ReloadFile(editControl.Text);
					}

					// The whole model is written to memory before anything is sent, so a
					// serialisation error stops the save before isSaving is set.
					MemoryStream stream = Model.SaveToMemory(saveFile);
					// The title follows the target file, so after Save As it shows the new name.
					this.Text = saveFile.Title;
					// This flag is set before the asynchronous save starts, so OnFormClosing sees
					// the save as pending even if the reply has not arrived yet.
					isSaving = true;
					// The outcome, success or failure, arrives later in HandleFileDataSent, which
					// clears isSaving.
					saveFile.StartFileSave(stream, true);
					// After saving, the model's LoadedFile may be a different IFile instance. The
					// editor adopts that instance and disposes its own, so that later saves and
					// refreshes target the same object as the model.
					if (file != null && Model.LoadedFile != file)
					{
						SetFile(Model.LoadedFile);
					}
				}
				catch (Exception ex)
				{
					// If an exception is thrown before or during the save start, no completion
					// reply will come, so the pending flag is cleared here.
					isSaving = false;
					MessageBox.Show("Failed to save to file " + file.FileName + "." + Environment.NewLine + "(" + ex.Message + ")");
				}
			}
		}

		private void ReloadFile(string contents)
		{
			try
			{
				// The selection is cleared inside the update, because Reload replaces every shape.
				Model.BeginUpdate();
				try
				{
					// Clearing inside the update keeps the selection from outliving the shapes
					// that Reload replaces.
					Diagram.SelectionList.Clear();

					// A parse error here skips the Modified line. The finally block still ends the
					// update, and the catch below reports the error.
					Model.Reload(contents);
					// Text reloaded from the editor is not yet on disk, so the model is marked as
					// modified.
					Model.Modified = true;
				}
				finally
				{
					Model.EndUpdate(true);
				}
				// Raised after EndUpdate, so listeners see the redrawn model. A failed reload
				// raises nothing.
				if (FileLoaded != null)
					FileLoaded(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				// Only the title is reset on failure. Modified keeps whatever value it had before
				// the call.
				this.Text = string.Empty;
				MessageBox.Show("The DGT text failed to be reloaded." + Environment.NewLine + "(" + ex.Message + ")", "Problem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Announces whenever the editor has saved.
		/// </summary>
		public event System.EventHandler SaveOccurred;

		/// <summary>
		/// Gives subscribers to the SaveOccurred event the opportunity to execute before it gets raised to outside listeners.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> instance.</param>
		protected virtual void OnSaveOccurred(EventArgs e)
		{
			// Raised only from HandleFileDataSent, after a save completed without an error dialog.
			if (SaveOccurred != null)
				SaveOccurred(this, e);
		}

		/// <summary>
		/// An OnFormClosing specialization.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The prompt appears only for a modified model when saving is licensed. Otherwise the
			// close goes ahead without asking.
			if (diagram != null && diagram.DgtModel.Modified && RallaVikStudio.Graphics.CanSave)
			{
				DialogResult result = MessageBox.Show("The " + this.Text + " metafile has been modified."
					+ Environment.NewLine + "Do you wish to save the metafile?",
					"Warning",
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Warning);
				// Answering No matches neither case, so the close proceeds and the changes are
				// dropped.
				switch (result)
				{
				case DialogResult.Yes:
					// Reset here too, because Save() can return without reaching Save(IFile), for
					// example after a failed load or with a lost connection, and a stale true must
					// not let the form close.
					saveSucceeded = false;
					// Save() may open Save As or show a message instead of starting a save. In
					// those cases isSaving stays false and the close is cancelled below.
					Save();
					// Saving is asynchronous. While a save is still in flight, the close is
					// cancelled and a flag is set so that HandleFileDataSent closes the form once
					// the save has completed successfully.
					closeAfterSuccessfulSave = isSaving;
					// The close is also cancelled when the save finished at once but did not
					// succeed, for example after Save As was dismissed or an error was shown. In
					// those cases saveSucceeded is still false, so the user keeps the unsaved
					// work.
					e.Cancel = isSaving || (!saveSucceeded);
					break;
				case DialogResult.Cancel:
					// Keeps the form open with the changes intact.
					e.Cancel = true;
					break;
				}
			}
		}

		void Save()
		{
			// These client-specific checks occur here. A better place to
			// implement these functions might be in the Model class, but
			// that class is too closely tied to the Framework at the moment.
			if (!RallaVikStudio.Graphics.CanSave)
				return;

			// The model's loaded file decides the target. It can differ from the file field until
			// Save(IFile) adopts it.
			IFile dataFile = diagram.DgtModel.LoadedFile;
			// A model with no loaded file has never been saved, so Save As is used instead.
			if (null == dataFile)
				this.HandleSaveAs(this, EventArgs.Empty);
			else
			{
				// Local files skip both connection checks below.
				bool isRemote = !dataFile.IsLocal;
				string hostName = dataFile.HostName;

				// A model whose first load failed is never saved, because writing it back could
				// drop data that was not read.
				if (diagram.DgtModel.LoadFailed)
				{
					MessageBox.Show("The initial load for this metafile failed. Saving of partially "
						+ Environment.NewLine + "loaded metafiles is not supported as DGT file data could be lost.", "Note",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (isRemote && (Connection == null || !Connection.LoggedIn))
				{
					var sw = new StringWriter();
					sw.WriteLine("The save action could not be completed since the");
					sw.WriteLine("connection to {0} is not current. Save the file to", hostName);
					sw.WriteLine("a local disk drive or reconnect to {0}.", hostName);
					MessageBox.Show(sw.ToString(), "Save Failed");
				}
				else if (isRemote && Connection != null && hostName != Connection.HostName)
				{
					// Reached only when logged in. For example, a file loaded from host alpha
					// while host beta is connected is refused here and must be saved through Save
					// As.
					var sw = new StringWriter();
					sw.WriteLine("The {0} file was loaded from the {1} host,", Path.GetFileName(dataFile.FileName), dataFile.HostName);
					sw.WriteLine("but the {0} host is now connected. Use the 'Save As'", connectionHost.Connection.HostName);
					sw.Write("menu option instead.");
					MessageBox.Show(sw.ToString(), "Save Failed");
				}
				else
					Save(dataFile);
			}
		}

		#endregion

		#region Dynamics events

		#endregion

		#region Widget events

		#endregion

		#region Screen tree events

		#endregion

		private void HandleShapeDisplaySelection(object sender, System.EventArgs e)
		{
			// IndexOf gives the position of the shown text in the choice list, so "Layer 3"
			// becomes 3 and "All Layers" becomes 0. Text not in the list gives -1, which is passed
			// to Dgt.IsShapeLayerValid like any other value.
			int choice = this.shapeLayerItem.ChoiceList.IndexOf(this.shapeLayerItem.TextBoxValue);
			// An unknown choice falls back to layer 0, which shows all layers.
			if (Dgt.IsShapeLayerValid(choice))
				Model.VisibleShapeLayer = choice;
			else
				Model.VisibleShapeLayer = 0;

			// Make sure that all currently selected objects are visible.  If not, remove them from the selection.
			if (this.Diagram.SelectionList != null)
			{
				// The loop runs backwards so that removing an item does not skip the next one.
				// Selected shapes hidden by the new layer choice are dropped from the selection.
				for (int i = this.Diagram.SelectionList.Count - 1; i >= 0; --i)
				{
					// Selected items that are not IDgtStaticObject stay selected whatever layer is
					// chosen.
					IDgtStaticObject o = this.Diagram.SelectionList[i] as IDgtStaticObject;
					if (o != null && !o.Visible)
					{
						this.Diagram.SelectionList.Remove(o);
					}
				}
			}

			// The view is drawn and refreshed here, so the layer change shows without waiting for
			// another paint.
			this.Diagram.View.Draw();
			this.Diagram.View.Refresh();
		}

		private void HandleMetascriptSaved(object sender, EventArgs e)
		{
			// The direct cast requires the sender to be a MetascriptMultiEditor. Any other sender
			// throws InvalidCastException.
			MetascriptMultiEditor editor = (MetascriptMultiEditor) sender;
			IDgtObject edited = editor.EditedObject as IDgtObject;
			// Only saves made from a script editor for an object in this editor's model trigger a
			// save of this file.
			if (edited != null && edited.RallaVikModel == Model)
			{
				// Goes through the same checks as the Save command, including its message boxes.
				Save();
			}
		}

		private void HandleRefreshFile(object sender, System.EventArgs e)
		{
			// A refresh is refused while there are unsaved changes, because reloading would
			// discard them.
			if (Model.Modified)
			{
				// The refresh is refused without a choice, so the user has to save first to reload
				// from the file.
				MessageBox.Show("The file refresh was not performed. The " + Text + " metafile has been "
					+ Environment.NewLine + "altered without being saved, so refreshing the file from disk would " 
					+ Environment.NewLine + "have resulted in data loss.", "Note", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (file == null || (Model.LoadedFile != null && !Model.LoadedFile.OpenedFileExists))
			{
				MessageBox.Show("The file refresh was not performed as the " + Text + " metafile " 
					+ Environment.NewLine + "doesn't exist on disk as yet.", "Note", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// The refresh reuses the asynchronous open path, and HandleFileDataReceived
				// replaces the content when it completes.
				isOpening = true;
				// This is the same open call as in the constructor. The completed reply clears the
				// undo history and loads the model again.
				file.StartFileOpen();
			}
		}

		private void editControl_TextChanged(object sender, System.EventArgs e)
		{
			// Any text change, including text assigned by HandleTabSelectionChange, marks the
			// model as modified.
			Model.Modified = true;
		}

		private void ShowPropertyHelpClicked(object sender, System.EventArgs e)
		{
			// The model is the fallback when nothing is selected.
			object APropertyContainer = Diagram.Model;

			// The first selected object is preferred, and the model is used when nothing is
			// selected.
			if (diagram.SelectionList.Count > 0)
			{
				APropertyContainer = Diagram.SelectionList[0];
			}

			HelpTextViewer ahelpviewer = new HelpTextViewer();
			ahelpviewer.SetHelpText(APropertyContainer);
			// Shown modeless, so the user can keep editing while it is open.
			ahelpviewer.Show ();
		}

		private void HandleDiagramHelpRequest(object sender, HelpEventArgs hlpevent)
		{
			// Default topic. GetHelpTopic receives it as the fallback for the selected object.
			string helpTopic = "Graphics.htm";
			// The default topic is kept unless a selection gives a more specific one.
			if (Diagram.SelectionList.Count > 0)
				helpTopic = RallaVikStudio.GetHelpTopic(Diagram.SelectionList[0], helpTopic);
			// Opens the studio help file at the chosen topic.
			Help.ShowHelp(this, RallaVikStudio.HelpFile, HelpNavigator.Topic, helpTopic);
		}
		#endregion

		#region Command action methods
		#region File commands
		private void PerformSave(object sender, System.EventArgs e)
		{
			Save();
		}

		private void PerformPageSetup(object sender, System.EventArgs e)
		{
			PageSetupDialog pageSetupDialog = new PageSetupDialog();
			pageSetupDialog.PageSettings = Diagram.Model.PageSettings;
			// Owned by this form. Changes take effect only on OK.
			DialogResult result = pageSetupDialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				// Assigned back so the diagram uses the edited settings.
				Diagram.Model.PageSettings = pageSetupDialog.PageSettings;
			}
		}

		private void PerformPrintPreview(object sender, System.EventArgs e)
		{
			PrintPreviewDialog printPreviewDlg = new PrintPreviewDialog();
			// When the form is hosted in another window, the preview takes that outer window's
			// size instead of this form's.
			if (this.TopLevelControl != null)
			{
				printPreviewDlg.Width = this.TopLevelControl.Width;
				printPreviewDlg.Height = this.TopLevelControl.Height;
			}
			else
			{
				printPreviewDlg.Width = this.Width;
				printPreviewDlg.Height = this.Height;
			}

			// Make sure that Diagram has a PrintDocument already.
			printPreviewDlg.Document = (PrintDocument) Diagram.CreatePrintDocument();
			printPreviewDlg.ShowDialog(this);
		}

		private void PerformPrint(object sender, System.EventArgs e)
		{
			PrintDialog printDlg = new PrintDialog();

			// Make sure that Diagram has a PrintDocument already.
			printDlg.Document = (PrintDocument)Diagram.CreatePrintDocument();
			DialogResult result = printDlg.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				// Printing runs only after the user confirms the dialog.
				printDlg.Document.Print();
			}
		}
		#endregion

		#region Edit commands
		private void PerformUndo(object sender, System.EventArgs e)
		{
			// These edit commands pass straight to the diagram. Their menu enablement is set only
			// when the Edit menu opens, in HandleEditPopup.
			Diagram.UndoCommand();
		}

		private void PerformRedo(object sender, System.EventArgs e)
		{
			Diagram.RedoCommand();
		}

		private void PerformCut(object sender, System.EventArgs e)
		{
			Diagram.Cut();
		}

		private void PerformCopy(object sender, System.EventArgs e)
		{
			Diagram.Copy();
		}

		private void PerformPaste(object sender, System.EventArgs e)
		{
			Diagram.Paste();
		}

		private void PerformDelete(object sender, System.EventArgs e)
		{
			// deleteItem's enabled state is not touched by HandleEditPopup, so it stays as the
			// designer left it.
			Diagram.Delete();
		}
		#endregion

		#region Draw commands
		private void PerformSelect(object sender, System.EventArgs e)
		{
			// Syncfusion's own tools are keyed by their class name, in the same way as the custom
			// ones.
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.SelectTool));
		}

		private void PerformSelectAll(object sender, System.EventArgs e)
		{
			Diagram.SelectAll();
		}

		private void UseLineTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.LineTool));
		}

		private void UseOrthogonalLineTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.OrthogonalLineTool));
		}

		private void UseRectangleTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.RectangleTool));
		}

		private void UseRoundedRectangleTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.RoundRectTool));
		}

		private void UseEllipseTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.EllipseTool));
		}

		private void UseTextTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(DgtTextTool));
		}

		private void UsePolylineTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.PolyLineTool));
		}

		private void UsePolygonTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.PolygonTool));
		}

		private void UseArcTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.ArcTool));
		}

		private void PerformInsertImage(object sender, System.EventArgs e)
		{
			// The image tool is registered under a name supplied by the controller, not under a
			// type name, so the ActivateTool helper is not used.
			Diagram.ActivateTool(Controller.BitmapToolName);
		}

		private void UseEditVerticesTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.VertexEditTool));
		}
		#endregion

		#region Rotate commands
		private void UseRotateTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.RotateTool));
		}

		private void PerformRotateLeft(object sender, System.EventArgs e)
		{
			// The angle is negative for a counter-clockwise quarter turn.
			Diagram.Rotate(-1 * (float) 90);
		}

		private void PerformRotateRight(object sender, System.EventArgs e)
		{
			// A positive angle gives the opposite, clockwise, quarter turn.
			Diagram.Rotate((float) 90);
		}

		private void PerformHorizontalFlip(object sender, System.EventArgs e)
		{
			Diagram.FlipHorizontal();
		}

		private void PerformVerticalFlip(object sender, System.EventArgs e)
		{
			Diagram.FlipVertical();
		}
		#endregion

		#region View commands
		private void UsePanTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.PanTool));
		}

		private void ToggleGrid(object sender, System.EventArgs e)
		{
			// The check mark is flipped first and the view copies it, so the two stay equal. A
			// later UpdateFromSettings resets both from the options.
			gridItem.Checked = !gridItem.Checked;
			Diagram.View.Grid.Visible = gridItem.Checked;
		}

		private void ToggleSnapToGrid(object sender, System.EventArgs e)
		{
			// Same pattern as ToggleGrid, applied to snapping.
			snapToGridItem.Checked = !snapToGridItem.Checked;
			Diagram.View.Grid.SnapToGrid = snapToGridItem.Checked;
		}

		private void UseZoomTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(Syncfusion.Windows.Forms.Diagram.ZoomTool));
		}
		#endregion

		#region Nudge commands
		private void PerformNudgeLeft(object sender, System.EventArgs e)
		{
			// Each nudge moves by the diagram's NudgeIncrement. The designer sets it to 1, and
			// UpdateFromSettings replaces it when the options give a positive value.
			Diagram.NudgeLeft();
		}

		private void PerformNudgeRight(object sender, System.EventArgs e)
		{
			Diagram.NudgeRight();
		}

		private void PerformNudgeUp(object sender, System.EventArgs e)
		{
			Diagram.NudgeUp();
		}

		private void PerformNudgeDown(object sender, System.EventArgs e)
		{
			Diagram.NudgeDown();
		}
		#endregion

		#region Align commands
		private void PerformAlignLeft(object sender, System.EventArgs e)
		{
			Diagram.AlignLeft();
		}

		private void PerformAlignCentre(object sender, System.EventArgs e)
		{
			Diagram.AlignCenter();
		}

		private void PerformAlignRight(object sender, System.EventArgs e)
		{
			Diagram.AlignRight();
		}

		private void PerformAlignTop(object sender, System.EventArgs e)
		{
			Diagram.AlignTop();
		}

		private void PerformAlignMiddle(object sender, System.EventArgs e)
		{
			Diagram.AlignMiddle();
		}

		private void PerformAlignBottom(object sender, System.EventArgs e)
		{
			Diagram.AlignBottom();
		}
		#endregion

		#region Layout commands
		private void PerformSpaceAcross(object sender, System.EventArgs e)
		{
			Diagram.SpaceAcross();
		}

		private void PerformSpaceDown(object sender, System.EventArgs e)
		{
			Diagram.SpaceDown();
		}

		private void PerformMakeSameWidth(object sender, System.EventArgs e)
		{
			Diagram.SameWidth();
		}

		private void PerformMakeSameHeight(object sender, System.EventArgs e)
		{
			Diagram.SameHeight();
		}

		private void PerformMakeSameSize(object sender, System.EventArgs e)
		{
			Diagram.SameSize();
		}
		#endregion

		#region Grouping and Order commands
		private void UseGroupTool(object sender, System.EventArgs e)
		{
			// Bound to the Regroup item in the Dynamics menu and toolbar.
			ActivateTool(typeof(DgtGroupingTool));
		}

		private void UseUngroupTool(object sender, System.EventArgs e)
		{
			// Bound to the Ungroup item in the Dynamics menu and toolbar.
			ActivateTool(typeof(DgtUngroupTool));
		}

		private void PerformBringToFront(object sender, System.EventArgs e)
		{
			// Changes to stacking order go through the controller rather than the diagram.
			Diagram.Controller.BringToFront();
		}

		private void PerformSendToBack(object sender, System.EventArgs e)
		{
			Diagram.Controller.SendToBack();
		}

		private void PerformBringForward(object sender, System.EventArgs e)
		{
			Diagram.Controller.BringForward();
		}

		private void PerformSendBackward(object sender, System.EventArgs e)
		{
			Diagram.Controller.SendBackward();
		}
		#endregion
		
		#region Widget commands
		private void UseShadedPanelTool(object sender, System.EventArgs e)
		{
			// Like the image tool, this one is activated through a name the controller supplies.
			Diagram.ActivateTool(Controller.ShadedPanelToolName);
		}

		private void UseEditAreaTool(object sender, System.EventArgs e)
		{
			// Uses the helper, so the tool key is the DgtEditArea type name.
			ActivateTool(typeof(DgtEditArea));
		}

		#region Static item events

		private void UseCircleTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(DgtCircleTool));
		}

		private void UseShadedLineTool(object sender, System.EventArgs e)
		{
			ActivateTool(typeof(DgtShadedLineTool));
		}

		private void UseTextualUpdateTool(object sender, System.EventArgs e)
		{
			// Equivalent to ActivateTool(typeof(DgtTextualUpdate)), since both pass the type's
			// Name.
			Diagram.ActivateTool(typeof(DgtTextualUpdate).Name);
		}

		private void UseComboBoxTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtComboBox).Name);
		}

		private void UseDatabaseComboTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtDatabaseComboBox).Name);
		}

		private void UseTextButtonTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtTextButton).Name);
		}

		private void UsePictureButtonTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtPictureButton).Name);
		}

		private void UseCheckBoxTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtCheckBox).Name);
		}

		private void UseRadioButtonTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtRadioButton).Name);
		}

		private void UseExclusiveGroupTool(object sender, System.EventArgs e)
		{
		}

		private void UseTextAreaTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtTextArea).Name);
		}

		private void UseBrowseBoxTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtBrowseBox).Name);
		}

		private void UseListBoxTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtListBox).Name);
		}

		private void UseScrollBarTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtScrollBar).Name);
		}

		private void UseSliderTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtSlider).Name);
		}

		private void UseDisplayAreaTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtDisplayArea).Name);
		}

		private void UsePagingDisplayTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtPagingDisplay).Name);
		}

		private void UseGroupDisplayTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtGroupDisplay).Name);
		}

		private void UseAlarmLineTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtAlarmLine).Name);
		}

		private void UseChartTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtChart).Name);
		}

		private void UseTouchPanelTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtTouchPanel).Name);
		}

		void PerformZoomFull(object sender, System.EventArgs e)
		{
			// Scales the page so that all of it fits in the client area, less the rulers' margins.
			// The smaller of the two ratios is used so that both width and height fit. For
			// example, with an 816 x 1056 page and a 816 x 440 usable area, the width ratio is 1.0
			// and the height ratio is about 0.417, so the magnification is 41%. The cast to int
			// truncates rather than rounds, so the page never overflows.
			float winWidth = Diagram.ClientRectangle.Width - Diagram.View.LeftMargin;
			float winHeight = Diagram.ClientRectangle.Height - Diagram.View.TopMargin;
			// Ratio of usable width to page width. A value below 1 means the page is wider than
			// the space available.
			float desiredWidth = winWidth / Model.Width;
			float desiredHeight = winHeight  / Model.Height;
			float desiredMag = (desiredWidth > desiredHeight ? desiredHeight : desiredWidth);
			// Multiplied by 100 because the view's magnification is a percentage, as the "41%" box
			// text shows.
			int mag = (int) (desiredMag * 100);
			// Square, so the magnification box, which shows only the width, reflects the whole
			// scale.
			Diagram.View.Magnification = new Size(mag, mag);
			// Resets the origin so that the fitted page starts at the top-left rather than at the
			// current scroll position.
			Diagram.View.Origin = new PointF(0, 0);
			// When called from OnPaint, the base paint follows this redraw.
			Diagram.View.Draw();
			Diagram.View.Refresh();
		}

		private void UseBarTool(object sender, System.EventArgs e)
		{
			// Bound to the "Bar Update" item in the Dynamics menu and toolbar.
			ActivateTool(typeof(DgtBar));
		}

		private void UseColorChangeTool(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtColorChange).Name);
		}

		private void UseShapeChange(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtShapeChange).Name);
		}

		private void UseLinearMove(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtLinearMove).Name);
		}

		private void UseSprite(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtSprite).Name);
		}

		private void UseMetaSprite(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtMetaSprite).Name);
		}

		private void UseDynamicRotate(object sender, System.EventArgs e)
		{
			Diagram.ActivateTool(typeof(DgtRotate).Name);
		}

		private void DrawInsertObject(object sender, EventArgs e)
		{
			// Bound to the Insert item in the Widget menu and toolbar.
			Diagram.ActivateTool(typeof(DgtInsert).Name);
		}


		#endregion

		#endregion
		#endregion

		#region Designer stuff

		void EzEngAll(object sender, EventArgs e)
		{
			int activated, current;
			// Reports how many objects were activated now and the resulting total.
			Model.EzEngActivateAll(out activated, out current);
			MessageBox.Show(activated + " DGT objects have been activated for EzEng functionality." + Environment.NewLine +
				"This brings the total to " + current + " DGT objects for " + Model.MetaFileName,
				"EzEng Activation", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphicEditor));
			Syncfusion.Windows.Forms.Edit.Implementation.Config.Config config1 = new Syncfusion.Windows.Forms.Edit.Implementation.Config.Config();
			this.tabControl = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
			this.drawingTabPage = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
			this.diagram = new RallaVikDiagram();
			this.textTabPage = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
			this.editControl = new Syncfusion.Windows.Forms.Edit.EditControl();
			this.barManager = new Syncfusion.Windows.Forms.Tools.XPMenus.ChildFrameBarManager(this);
			this.mainMenuBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Main Menu");
			this.fileItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.closeGraphicItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.serverItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.remoteSaveAsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.saveItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.saveAsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.refreshFileItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.pageSetupItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.printPreviewItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.printItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.editItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.undoItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.redoItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.selectAllItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ezEngItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.cutItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.copyItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.pasteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.deleteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.viewItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.gridItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.snapToGridItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.shapeLayerItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem();
			this.panItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.zoomFullItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.zoomItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.magnificationComboItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem();
			this.propHelpItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.drawItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.staticParentItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.lineItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.polylineItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.textItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.rectangleItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ellipseItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.circleItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.polygonItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.arcItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.shadedPanelItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.shadedLineItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.imageItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.dynamicsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.textualUpdateItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.barItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.touchPanelItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.ungroupItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.regroupItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.colorChangeItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.metaSpriteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.spriteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.shapeChangeItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.linearMoveItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.dynRotateItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.drawWidgetItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
			this.editAreaItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.comboBoxItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.databaseComboItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.textButtonItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.pictureButtonItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.checkBoxItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.radioButtonItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.textAreaItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.browseBoxItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.listBoxItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.scrollBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.sliderItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.displayAreaItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.pagingDisplayItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.groupDisplayItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.chartItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alarmLineItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.insertItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.fileBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "File");
			this.viewBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "View");
			this.drawingBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Drawing");
			this.selectItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.editVerticesItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.rotateBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Rotate");
			this.rotateItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.rotateLeftItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.rotateRightItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.flipHorizontalItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.flipVerticalItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.nudgeBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Nudge");
			this.nudgeLeftItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.nudgeRightItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.nudgeUpItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.nudgeDownItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alignBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Align");
			this.alignLeftItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alignCentreItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alignRightItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alignTopItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alignMiddleItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.alignBottomItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.layoutBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Layout");
			this.spaceAcrossItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.spaceDownItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.makeSameWidthItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.makeSameHeightItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.makeSameSizeItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.bar1 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Order");
			this.bringToFrontItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.sendToBackItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.bringForwardItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.sendBackwardItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.bar2 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Edit");
			this.bar3 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Dynamics");
			this.bar4 = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Widgets");
			this.commandImageList = new System.Windows.Forms.ImageList(this.components);
			this.progressBar = new RallaVik.Windows.SyncFusion.CommsProgressBar();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
			this.tabControl.SuspendLayout();
			this.drawingTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.diagram.Model)).BeginInit();
			this.textTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.shapeLayerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.magnificationComboItem)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl.Controls.Add(this.drawingTabPage);
			this.tabControl.Controls.Add(this.textTabPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.FocusOnTabClick = false;
			this.tabControl.HotTrack = true;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.Padding = new System.Drawing.Point(4, 2);
			this.tabControl.Size = new System.Drawing.Size(640, 478);
			this.tabControl.TabIndex = 0;
			this.tabControl.TabStyle = typeof(Syncfusion.Windows.Forms.Tools.TabRenderer2D);
			this.tabControl.VSLikeScrollButton = true;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.HandleTabSelectionChange);
			// 
			// drawingTabPage
			// 
			this.drawingTabPage.Controls.Add(this.diagram);
			this.drawingTabPage.Location = new System.Drawing.Point(1, 2);
			this.drawingTabPage.Name = "drawingTabPage";
			this.drawingTabPage.Size = new System.Drawing.Size(637, 456);
			this.drawingTabPage.TabIndex = 1;
			this.drawingTabPage.Text = "Drawing";
			this.drawingTabPage.ThemesEnabled = false;
			// 
			// diagram
			// 
			this.diagram.AllowDrop = true;
			// 
			// diagram
			// 
			this.diagram.Controller.MaxHistory = 256;
			this.diagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagram.HScroll = true;
			this.diagram.LayoutManager = null;
			this.diagram.Location = new System.Drawing.Point(0, 0);
			// 
			// diagram.Model
			// 
			this.diagram.Model.BackgroundStyle.Color = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.diagram.Model.BackgroundStyle.GradientAngle = 90F;
			this.diagram.Model.BackgroundStyle.GradientBounds = ((System.Drawing.RectangleF)(resources.GetObject("diagram.Model.BackgroundStyle.GradientBounds")));
			this.diagram.Model.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.diagram.Model.BackgroundStyle.Properties = this.diagram.Model;
			this.diagram.Model.BackgroundStyle.Texture = null;
			this.diagram.Model.BackgroundStyle.TextureWrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			this.diagram.Model.BackgroundStyle.Type = Syncfusion.Windows.Forms.Diagram.BackgroundStyleType.SolidFill;
			this.diagram.Model.BoundaryConstraintsEnabled = true;
			this.diagram.Model.FillStyle.AlphaFactor = (System.Byte)(255);
			this.diagram.Model.FillStyle.Color = System.Drawing.Color.LightGray;
			this.diagram.Model.FillStyle.GradientAngle = 90F;
			this.diagram.Model.FillStyle.GradientBounds = ((System.Drawing.RectangleF)(resources.GetObject("diagram.Model.FillStyle.GradientBounds")));
			this.diagram.Model.FillStyle.GradientStartColor = System.Drawing.Color.LightGray;
			this.diagram.Model.FillStyle.Properties = this.diagram.Model;
			this.diagram.Model.FillStyle.Texture = null;
			this.diagram.Model.FillStyle.TextureWrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			this.diagram.Model.FillStyle.Type = Syncfusion.Windows.Forms.Diagram.FillStyleType.SolidFill;
			this.diagram.Model.Height = ((float)(1056));
			this.diagram.Model.LineStyle.DashCap = System.Drawing.Drawing2D.DashCap.Flat;
			this.diagram.Model.LineStyle.DashOffset = 0F;
			this.diagram.Model.LineStyle.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.diagram.Model.LineStyle.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
			this.diagram.Model.LineStyle.LineColor = System.Drawing.Color.Black;
			this.diagram.Model.LineStyle.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
			this.diagram.Model.LineStyle.LineWidth = 2F;
			this.diagram.Model.LineStyle.MiterLimit = 10F;
			this.diagram.Model.LineStyle.Properties = this.diagram.Model;
			this.diagram.Model.MeasurementScale = 1F;
			this.diagram.Model.MeasurementUnits = System.Drawing.GraphicsUnit.Pixel;
			this.diagram.Model.Name = "Model";
			this.diagram.Model.RenderingStyle.Properties = this.diagram.Model;
			this.diagram.Model.RenderingStyle.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			this.diagram.Model.ShadowStyle.AlphaFactor = (System.Byte)(128);
			this.diagram.Model.ShadowStyle.Color = System.Drawing.Color.LightGray;
			this.diagram.Model.ShadowStyle.OffsetX = 6F;
			this.diagram.Model.ShadowStyle.OffsetY = 6F;
			this.diagram.Model.ShadowStyle.Properties = this.diagram.Model;
			this.diagram.Model.ShadowStyle.Visible = false;
			this.diagram.Model.Width = ((float)(816));
			this.diagram.Name = "diagram";
			this.diagram.NudgeIncrement = ((float)(1));
			this.diagram.ScrollGranularity = ((float)(0.5));
			this.diagram.Size = new System.Drawing.Size(637, 456);
			this.diagram.SmartSizeBox = false;
			this.diagram.TabIndex = 0;
			this.diagram.Text = "diagram1";
			this.diagram.View.BackgroundColor = System.Drawing.Color.DarkGray;
			this.diagram.View.Grid.Color = System.Drawing.Color.Black;
			this.diagram.View.Grid.DashOffset = 2F;
			this.diagram.View.Grid.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			this.diagram.View.Grid.GridStyle = Syncfusion.Windows.Forms.Diagram.GridStyle.Line;
			this.diagram.View.Grid.HorizontalSpacing = ((float)(20));
			this.diagram.View.Grid.SnapToGrid = true;
			this.diagram.View.Grid.VerticalSpacing = ((float)(20));
			this.diagram.View.Grid.Visible = true;
			this.diagram.View.HandleAnchorColor = System.Drawing.Color.LightGray;
			this.diagram.View.HandleColor = System.Drawing.Color.White;
			this.diagram.View.HandleDisabledColor = System.Drawing.Color.Black;
			this.diagram.View.HandleSize = ((System.Byte)(6));
			this.diagram.View.HorizontalRuler.Visible = true;
			this.diagram.View.MouseTrackingEnabled = true;
			this.diagram.View.PasteOffsetX = 10;
			this.diagram.View.PasteOffsetY = 10;
			this.diagram.View.RulerFillColor = System.Drawing.Color.LightGray;
			this.diagram.View.RulerLineColor = System.Drawing.Color.Black;
			this.diagram.View.RulerSize = ((System.Byte)(16));
			this.diagram.View.RulerUnits = Syncfusion.Windows.Forms.Diagram.MeasurementsUnit.Pixels;
			this.diagram.View.ShowPageBounds = false;
			this.diagram.View.VerticalRuler.Visible = true;
			this.diagram.View.MagnificationChanged += new Syncfusion.Windows.Forms.Diagram.ViewMagnificationEventHandler(this.HandleMagnificationChanged);
			this.diagram.VScroll = true;
			this.diagram.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HandleDiagramHelpRequest);
			// 
			// textTabPage
			// 
			this.textTabPage.Controls.Add(this.editControl);
			this.textTabPage.Location = new System.Drawing.Point(1, 2);
			this.textTabPage.Name = "textTabPage";
			this.textTabPage.Size = new System.Drawing.Size(637, 456);
			this.textTabPage.TabIndex = 1;
			this.textTabPage.Text = "Text";
			this.textTabPage.ThemesEnabled = false;
			// 
			// editControl
			// 
			this.editControl.Configurator = config1;
			this.editControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editControl.LineNumbersColor = System.Drawing.SystemColors.ControlText;
			this.editControl.LineNumbersFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.editControl.Location = new System.Drawing.Point(0, 0);
			this.editControl.Name = "editControl";
			this.editControl.ReadOnly = false;
			this.editControl.ShowOutliningCollapsers = false;
			this.editControl.Size = new System.Drawing.Size(637, 456);
			this.editControl.StatusBarSettings.StatusPanel.MinWidth = 70;
			this.editControl.StatusBarSettings.TextPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.editControl.TabIndex = 0;
			this.editControl.Text = "editControl1";
			this.editControl.VisualColumn = 13;
			this.editControl.SaveOnClose = false;
			this.editControl.TextChanged += new System.EventHandler(this.editControl_TextChanged);
			// 
			// barManager
			// 
			this.barManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("barManager.BarPositionInfo")));
			this.barManager.Bars.Add(this.mainMenuBar);
			this.barManager.Bars.Add(this.fileBar);
			this.barManager.Bars.Add(this.viewBar);
			this.barManager.Bars.Add(this.drawingBar);
			this.barManager.Bars.Add(this.rotateBar);
			this.barManager.Bars.Add(this.nudgeBar);
			this.barManager.Bars.Add(this.alignBar);
			this.barManager.Bars.Add(this.layoutBar);
			this.barManager.Bars.Add(this.bar1);
			this.barManager.Bars.Add(this.bar2);
			this.barManager.Bars.Add(this.bar3);
			this.barManager.Bars.Add(this.bar4);
			this.barManager.Categories.Add("File");
			this.barManager.Categories.Add("Edit");
			this.barManager.Categories.Add("View");
			this.barManager.Categories.Add("Draw");
			this.barManager.Categories.Add("Drawing");
			this.barManager.Categories.Add("Rotate");
			this.barManager.Categories.Add("View Drawing");
			this.barManager.Categories.Add("Nudge");
			this.barManager.Categories.Add("Alignment");
			this.barManager.Categories.Add("Layout");
			this.barManager.Categories.Add("Grouping and Order");
			this.barManager.Categories.Add("Widgets");
			this.barManager.Categories.Add("Dynamics");
			this.barManager.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.barManager.Form = this;
			this.barManager.ImageList = this.commandImageList;
			this.barManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.selectItem,
				this.lineItem,
				this.polylineItem,
				this.textItem,
				this.rectangleItem,
				this.ellipseItem,
				this.panItem,
				this.circleItem,
				this.polygonItem,
				this.arcItem,
				this.shadedPanelItem,
				this.shadedLineItem,
				this.gridItem,
				this.imageItem,
				this.editVerticesItem,
				this.drawItem,
				this.snapToGridItem,
				this.zoomFullItem,
				this.fileItem,
				this.zoomItem,
				this.staticParentItem,
				this.magnificationComboItem,
				this.closeGraphicItem,
				this.drawWidgetItem,
				this.saveItem,
				this.saveAsItem,
				this.pageSetupItem,
				this.printPreviewItem,
				this.editItem,
				this.printItem,
				this.undoItem,
				this.redoItem,
				this.viewItem,
				this.selectAllItem,
				this.cutItem,
				this.copyItem,
				this.pasteItem,
				this.deleteItem,
				this.rotateItem,
				this.rotateLeftItem,
				this.rotateRightItem,
				this.flipHorizontalItem,
				this.flipVerticalItem,
				this.nudgeLeftItem,
				this.nudgeRightItem,
				this.nudgeUpItem,
				this.nudgeDownItem,
				this.alignLeftItem,
				this.alignCentreItem,
				this.alignRightItem,
				this.alignTopItem,
				this.alignMiddleItem,
				this.alignBottomItem,
				this.spaceAcrossItem,
				this.spaceDownItem,
				this.makeSameWidthItem,
				this.makeSameHeightItem,
				this.makeSameSizeItem,
				this.bringToFrontItem,
				this.sendToBackItem,
				this.bringForwardItem,
				this.sendBackwardItem,
				this.editAreaItem,
				this.textualUpdateItem,
				this.dynamicsItem,
				this.comboBoxItem,
				this.databaseComboItem,
				this.textButtonItem,
				this.pictureButtonItem,
				this.checkBoxItem,
				this.radioButtonItem,
				this.textAreaItem,
				this.browseBoxItem,
				this.listBoxItem,
				this.scrollBarItem,
				this.sliderItem,
				this.displayAreaItem,
				this.pagingDisplayItem,
				this.groupDisplayItem,
				this.alarmLineItem,
				this.chartItem,
				this.touchPanelItem,
				this.colorChangeItem,
				this.barItem,
				this.shapeChangeItem,
				this.linearMoveItem,
				this.metaSpriteItem,
				this.spriteItem,
				this.dynRotateItem,
				this.regroupItem,
				this.ungroupItem,
				this.shapeLayerItem,
				this.refreshFileItem,
				this.insertItem,
				this.remoteSaveAsItem,
				this.ezEngItem,
				this.propHelpItem,
				this.serverItem});
			this.barManager.LargeImageList = this.commandImageList;
			this.barManager.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
			// 
			// mainMenuBar
			// 
			this.mainMenuBar.BarName = "Main Menu";
			this.mainMenuBar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)((((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.AllowQuickCustomizing | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.RotateWhenVertical) 
				| Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Visible)));
			this.mainMenuBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.fileItem,
				this.editItem,
				this.viewItem,
				this.drawItem});
			this.mainMenuBar.Manager = this.barManager;
			// 
			// fileItem
			// 
			this.fileItem.CategoryIndex = 0;
			this.fileItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.fileItem.ID = "&File";
			this.fileItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.closeGraphicItem,
				this.serverItem,
				this.saveItem,
				this.saveAsItem,
				this.refreshFileItem,
				this.pageSetupItem,
				this.printPreviewItem,
				this.printItem});
			this.fileItem.SeparatorIndices.AddRange(new int[] {
				1,
				4});
			this.fileItem.Text = "&File";
			// 
			// closeGraphicItem
			// 
			this.closeGraphicItem.CategoryIndex = 0;
			this.closeGraphicItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.closeGraphicItem.ID = "Close";
			this.closeGraphicItem.ImageIndex = 61;
			this.closeGraphicItem.Text = "&Close";
			this.closeGraphicItem.Click += new System.EventHandler(this.HandleFileCloseClick);
			// 
			// serverItem
			// 
			this.serverItem.CategoryIndex = 0;
			this.serverItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.serverItem.ID = "Server";
			this.serverItem.ImageIndex = 97;
			this.serverItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.remoteSaveAsItem});
			this.serverItem.Text = "Server";
			// 
			// remoteSaveAsItem
			// 
			this.remoteSaveAsItem.CategoryIndex = 0;
			this.remoteSaveAsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.remoteSaveAsItem.ID = "Remote Save As...";
			this.remoteSaveAsItem.ImageIndex = 98;
			this.remoteSaveAsItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
			this.remoteSaveAsItem.Text = "Save As...";
			this.remoteSaveAsItem.Tooltip = "Save on Server As...";
			this.remoteSaveAsItem.Click += new System.EventHandler(this.HandleSaveOnServerAs);
			// 
			// saveItem
			// 
			this.saveItem.CategoryIndex = 0;
			this.saveItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.saveItem.ID = "Save";
			this.saveItem.ImageIndex = 6;
			this.saveItem.MergeOrder = 1;
			this.saveItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.saveItem.Text = "&Save";
			this.saveItem.Tooltip = "Save this file";
			this.saveItem.Click += new System.EventHandler(this.PerformSave);
			// 
			// saveAsItem
			// 
			this.saveAsItem.CategoryIndex = 0;
			this.saveAsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.saveAsItem.ID = "Save As ...";
			this.saveAsItem.ImageIndex = 54;
			this.saveAsItem.MergeOrder = 2;
			this.saveAsItem.Text = "Save &As ...";
			this.saveAsItem.Tooltip = "Save this file with another file name";
			this.saveAsItem.Click += new System.EventHandler(this.HandleSaveAs);
			// 
			// refreshFileItem
			// 
			this.refreshFileItem.CategoryIndex = 0;
			this.refreshFileItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.refreshFileItem.ID = "Refresh File";
			this.refreshFileItem.ImageIndex = 95;
			this.refreshFileItem.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.refreshFileItem.Text = "Refresh File";
			this.refreshFileItem.Click += new System.EventHandler(this.HandleRefreshFile);
			// 
			// pageSetupItem
			// 
			this.pageSetupItem.CategoryIndex = 0;
			this.pageSetupItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pageSetupItem.ID = "Page Setup...";
			this.pageSetupItem.ImageIndex = 62;
			this.pageSetupItem.MergeOrder = 3;
			this.pageSetupItem.Text = "Page Setup...";
			this.pageSetupItem.Click += new System.EventHandler(this.PerformPageSetup);
			// 
			// printPreviewItem
			// 
			this.printPreviewItem.CategoryIndex = 0;
			this.printPreviewItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.printPreviewItem.ID = "Print Preview";
			this.printPreviewItem.ImageIndex = 4;
			this.printPreviewItem.MergeOrder = 3;
			this.printPreviewItem.Text = "Print Preview";
			this.printPreviewItem.Tooltip = "Print Preview";
			this.printPreviewItem.Click += new System.EventHandler(this.PerformPrintPreview);
			// 
			// printItem
			// 
			this.printItem.CategoryIndex = 0;
			this.printItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.printItem.ID = "Print";
			this.printItem.ImageIndex = 3;
			this.printItem.MergeOrder = 4;
			this.printItem.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.printItem.Text = "Print";
			this.printItem.Tooltip = "Print";
			this.printItem.Click += new System.EventHandler(this.PerformPrint);
			// 
			// editItem
			// 
			this.editItem.CategoryIndex = 1;
			this.editItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.editItem.ID = "Edit";
			this.editItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.undoItem,
				this.redoItem,
				this.selectAllItem,
				this.ezEngItem,
				this.cutItem,
				this.copyItem,
				this.pasteItem,
				this.deleteItem});
			this.editItem.SeparatorIndices.AddRange(new int[] {
				0,
				2,
				4});
			this.editItem.Text = "Edit";
			this.editItem.Popup += new System.EventHandler(this.HandleEditPopup);
			// 
			// undoItem
			// 
			this.undoItem.CategoryIndex = 1;
			this.undoItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.undoItem.ID = "Undo";
			this.undoItem.ImageIndex = 55;
			this.undoItem.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.undoItem.Text = "Undo";
			this.undoItem.Click += new System.EventHandler(this.PerformUndo);
			// 
			// redoItem
			// 
			this.redoItem.CategoryIndex = 1;
			this.redoItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.redoItem.ID = "Redo";
			this.redoItem.ImageIndex = 56;
			this.redoItem.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.redoItem.Text = "Redo";
			this.redoItem.Click += new System.EventHandler(this.PerformRedo);
			// 
			// selectAllItem
			// 
			this.selectAllItem.CategoryIndex = 1;
			this.selectAllItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.selectAllItem.ID = "Select All";
			this.selectAllItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.selectAllItem.Text = "Select All";
			this.selectAllItem.Click += new System.EventHandler(this.PerformSelectAll);
			// 
			// ezEngItem
			// 
			this.ezEngItem.CategoryIndex = 1;
			this.ezEngItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ezEngItem.ID = "Activate EzEng";
			this.ezEngItem.Text = "EzEng Activate All";
			this.ezEngItem.Click += new System.EventHandler(this.EzEngAll);
			// 
			// cutItem
			// 
			this.cutItem.CategoryIndex = 1;
			this.cutItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cutItem.ID = "Cut";
			this.cutItem.ImageIndex = 57;
			this.cutItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.cutItem.Text = "Cut";
			this.cutItem.Click += new System.EventHandler(this.PerformCut);
			// 
			// copyItem
			// 
			this.copyItem.CategoryIndex = 1;
			this.copyItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.copyItem.ID = "Copy";
			this.copyItem.ImageIndex = 58;
			this.copyItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.copyItem.Text = "Copy";
			this.copyItem.Click += new System.EventHandler(this.PerformCopy);
			// 
			// pasteItem
			// 
			this.pasteItem.CategoryIndex = 1;
			this.pasteItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pasteItem.ID = "Paste";
			this.pasteItem.ImageIndex = 59;
			this.pasteItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.pasteItem.Text = "Paste";
			this.pasteItem.Click += new System.EventHandler(this.PerformPaste);
			// 
			// deleteItem
			// 
			this.deleteItem.CategoryIndex = 1;
			this.deleteItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.deleteItem.ID = "Delete";
			this.deleteItem.ImageIndex = 60;
			this.deleteItem.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.deleteItem.Text = "Delete";
			this.deleteItem.Click += new System.EventHandler(this.PerformDelete);
			// 
			// viewItem
			// 
			this.viewItem.CategoryIndex = 2;
			this.viewItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.viewItem.ID = "View";
			this.viewItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.gridItem,
				this.snapToGridItem,
				this.shapeLayerItem,
				this.panItem,
				this.zoomFullItem,
				this.zoomItem,
				this.magnificationComboItem,
				this.propHelpItem});
			this.viewItem.SeparatorIndices.AddRange(new int[] {
				0,
				2,
				3});
			this.viewItem.Text = "View";
			// 
			// gridItem
			// 
			this.gridItem.CategoryIndex = 6;
			this.gridItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridItem.ID = "Grid";
			this.gridItem.ImageIndex = 22;
			this.gridItem.Text = "Grid";
			this.gridItem.Tooltip = "Toggle Grid";
			this.gridItem.Click += new System.EventHandler(this.ToggleGrid);
			// 
			// snapToGridItem
			// 
			this.snapToGridItem.CategoryIndex = 6;
			this.snapToGridItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.snapToGridItem.ID = "Snap To Grid";
			this.snapToGridItem.ImageIndex = 47;
			this.snapToGridItem.Text = "Snap To Grid";
			this.snapToGridItem.Tooltip = "Toggle Snap To Grid";
			this.snapToGridItem.Click += new System.EventHandler(this.ToggleSnapToGrid);
			// 
			// shapeLayerItem
			// 
			this.shapeLayerItem.CategoryIndex = 6;
			this.shapeLayerItem.ChoiceList.AddRange(new string[] {
				"All Layers",
				"Layer 1",
				"Layer 2",
				"Layer 3",
				"Layer 4",
				"Layer 5",
				"Layer 6",
				"Layer 7",
				"Layer 8",
				"Layer 9",
				"Layer 10"});
			this.shapeLayerItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.shapeLayerItem.Editable = false;
			this.shapeLayerItem.ID = "Shape Display";
			this.shapeLayerItem.MaxDropDownItems = 11;
			this.shapeLayerItem.MinWidth = 80;
			this.shapeLayerItem.Text = "Shape Display";
			this.shapeLayerItem.Click += new System.EventHandler(this.HandleShapeDisplaySelection);
			// 
			// panItem
			// 
			this.panItem.CategoryIndex = 6;
			this.panItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panItem.ID = "Pan";
			this.panItem.ImageIndex = 31;
			this.panItem.Text = "Pan";
			this.panItem.Tooltip = "Pan";
			this.panItem.Click += new System.EventHandler(this.UsePanTool);
			// 
			// zoomFullItem
			// 
			this.zoomFullItem.CategoryIndex = 6;
			this.zoomFullItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.zoomFullItem.ID = "Zoom Full";
			this.zoomFullItem.ImageIndex = 87;
			this.zoomFullItem.Text = "Zoom Full";
			this.zoomFullItem.Click += new System.EventHandler(this.PerformZoomFull);
			// 
			// zoomItem
			// 
			this.zoomItem.CategoryIndex = 6;
			this.zoomItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.zoomItem.ID = "Zoom";
			this.zoomItem.ImageIndex = 52;
			this.zoomItem.Text = "Zoom";
			this.zoomItem.Tooltip = "Zoom Mode";
			this.zoomItem.Click += new System.EventHandler(this.UseZoomTool);
			// 
			// magnificationComboItem
			// 
			this.magnificationComboItem.CategoryIndex = 6;
			this.magnificationComboItem.ChoiceList.AddRange(new string[] {
				"25%",
				"50%",
				"75%",
				"100%",
				"125%",
				"150%",
				"200%"});
			this.magnificationComboItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.magnificationComboItem.ID = "Magnification";
			this.magnificationComboItem.Text = "Magnification";
			this.magnificationComboItem.Tooltip = "Zoom Magnification";
			this.magnificationComboItem.PropertyChanged += new Syncfusion.ComponentModel.SyncfusionPropertyChangedEventHandler(this.HandleMagnificationPropertyChange);
			// 
			// propHelpItem
			// 
			this.propHelpItem.CategoryIndex = 6;
			this.propHelpItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.propHelpItem.ID = "Show Property Help";
			this.propHelpItem.Text = "Show Property Help";
			this.propHelpItem.Click += new System.EventHandler(this.ShowPropertyHelpClicked);
			// 
			// drawItem
			// 
			this.drawItem.CategoryIndex = 3;
			this.drawItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.drawItem.ID = "Draw";
			this.drawItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.staticParentItem,
				this.dynamicsItem,
				this.drawWidgetItem});
			this.drawItem.Text = "Draw";
			// 
			// staticParentItem
			// 
			this.staticParentItem.CategoryIndex = 3;
			this.staticParentItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticParentItem.ID = "Static";
			this.staticParentItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.lineItem,
				this.polylineItem,
				this.textItem,
				this.rectangleItem,
				this.ellipseItem,
				this.circleItem,
				this.polygonItem,
				this.arcItem,
				this.shadedPanelItem,
				this.shadedLineItem,
				this.imageItem});
			this.staticParentItem.SeparatorIndices.AddRange(new int[] {
				0,
				3,
				8});
			this.staticParentItem.Text = "Static";
			// 
			// lineItem
			// 
			this.lineItem.CategoryIndex = 4;
			this.lineItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lineItem.ID = "Line";
			this.lineItem.ImageIndex = 25;
			this.lineItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl2;
			this.lineItem.ShortcutText = "Ctrl+2";
			this.lineItem.Text = "Line";
			this.lineItem.Click += new System.EventHandler(this.UseLineTool);
			// 
			// polylineItem
			// 
			this.polylineItem.CategoryIndex = 4;
			this.polylineItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.polylineItem.ID = "Polyline";
			this.polylineItem.ImageIndex = 34;
			this.polylineItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl3;
			this.polylineItem.ShortcutText = "Ctrl+3";
			this.polylineItem.Text = "Polyline";
			this.polylineItem.Click += new System.EventHandler(this.UsePolylineTool);
			// 
			// textItem
			// 
			this.textItem.CategoryIndex = 4;
			this.textItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textItem.ID = "Text";
			this.textItem.ImageIndex = 50;
			this.textItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl4;
			this.textItem.ShortcutText = "Ctrl+4";
			this.textItem.Text = "Text";
			this.textItem.Click += new System.EventHandler(this.UseTextTool);
			// 
			// rectangleItem
			// 
			this.rectangleItem.CategoryIndex = 4;
			this.rectangleItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rectangleItem.ID = "Rectangle";
			this.rectangleItem.ImageIndex = 36;
			this.rectangleItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl5;
			this.rectangleItem.ShortcutText = "Ctrl+5";
			this.rectangleItem.Text = "Rectangle";
			this.rectangleItem.Click += new System.EventHandler(this.UseRectangleTool);
			// 
			// ellipseItem
			// 
			this.ellipseItem.CategoryIndex = 4;
			this.ellipseItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ellipseItem.ID = "Ellipse";
			this.ellipseItem.ImageIndex = 19;
			this.ellipseItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl6;
			this.ellipseItem.ShortcutText = "Ctrl+6";
			this.ellipseItem.Text = "Ellipse";
			this.ellipseItem.Click += new System.EventHandler(this.UseEllipseTool);
			// 
			// circleItem
			// 
			this.circleItem.CategoryIndex = 4;
			this.circleItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.circleItem.ID = "Circle";
			this.circleItem.ImageIndex = 63;
			this.circleItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl7;
			this.circleItem.ShortcutText = "Ctrl+7";
			this.circleItem.Text = "Circle";
			this.circleItem.Click += new System.EventHandler(this.UseCircleTool);
			// 
			// polygonItem
			// 
			this.polygonItem.CategoryIndex = 4;
			this.polygonItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.polygonItem.ID = "Polygon";
			this.polygonItem.ImageIndex = 33;
			this.polygonItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl8;
			this.polygonItem.ShortcutText = "Ctrl+8";
			this.polygonItem.Text = "Polygon";
			this.polygonItem.Click += new System.EventHandler(this.UsePolygonTool);
			// 
			// arcItem
			// 
			this.arcItem.CategoryIndex = 4;
			this.arcItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.arcItem.ID = "Arc";
			this.arcItem.ImageIndex = 14;
			this.arcItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl9;
			this.arcItem.ShortcutText = "Ctrl+9";
			this.arcItem.Text = "Arc";
			this.arcItem.Click += new System.EventHandler(this.UseArcTool);
			// 
			// shadedPanelItem
			// 
			this.shadedPanelItem.CategoryIndex = 4;
			this.shadedPanelItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.shadedPanelItem.ID = "Shaded Panel";
			this.shadedPanelItem.ImageIndex = 53;
			this.shadedPanelItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShift1;
			this.shadedPanelItem.ShortcutText = "Ctrl+Shift+1";
			this.shadedPanelItem.Text = "Shaded Panel";
			this.shadedPanelItem.Click += new System.EventHandler(this.UseShadedPanelTool);
			// 
			// shadedLineItem
			// 
			this.shadedLineItem.CategoryIndex = 4;
			this.shadedLineItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.shadedLineItem.ID = "Shaded Line";
			this.shadedLineItem.ImageIndex = 64;
			this.shadedLineItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShift2;
			this.shadedLineItem.ShortcutText = "Ctrl+Shift+2";
			this.shadedLineItem.Text = "Shaded Line";
			this.shadedLineItem.Click += new System.EventHandler(this.UseShadedLineTool);
			// 
			// imageItem
			// 
			this.imageItem.CategoryIndex = 4;
			this.imageItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.imageItem.ID = "Image";
			this.imageItem.ImageIndex = 24;
			this.imageItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShift3;
			this.imageItem.ShortcutText = "Ctrl+Shift+3";
			this.imageItem.Text = "Image";
			this.imageItem.Click += new System.EventHandler(this.PerformInsertImage);
			// 
			// dynamicsItem
			// 
			this.dynamicsItem.CategoryIndex = 3;
			this.dynamicsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dynamicsItem.ID = "Dynamics";
			this.dynamicsItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.textualUpdateItem,
				this.barItem,
				this.touchPanelItem,
				this.ungroupItem,
				this.regroupItem,
				this.colorChangeItem,
				this.metaSpriteItem,
				this.spriteItem,
				this.shapeChangeItem,
				this.linearMoveItem,
				this.dynRotateItem});
			this.dynamicsItem.SeparatorIndices.AddRange(new int[] {
				3,
				5});
			this.dynamicsItem.Text = "Dynamics";
			// 
			// textualUpdateItem
			// 
			this.textualUpdateItem.CategoryIndex = 12;
			this.textualUpdateItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textualUpdateItem.ID = "Textual Update";
			this.textualUpdateItem.ImageIndex = 65;
			this.textualUpdateItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftT;
			this.textualUpdateItem.Text = "Textual Update";
			this.textualUpdateItem.Click += new System.EventHandler(this.UseTextualUpdateTool);
			// 
			// barItem
			// 
			this.barItem.CategoryIndex = 12;
			this.barItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.barItem.ID = "Bar Update";
			this.barItem.ImageIndex = 89;
			this.barItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftB;
			this.barItem.Text = "Bar Update";
			this.barItem.Click += new System.EventHandler(this.UseBarTool);
			// 
			// touchPanelItem
			// 
			this.touchPanelItem.CategoryIndex = 12;
			this.touchPanelItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.touchPanelItem.ID = "Touch Panel";
			this.touchPanelItem.ImageIndex = 85;
			this.touchPanelItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.touchPanelItem.Text = "Touch Panel";
			this.touchPanelItem.Click += new System.EventHandler(this.UseTouchPanelTool);
			// 
			// ungroupItem
			// 
			this.ungroupItem.CategoryIndex = 12;
			this.ungroupItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ungroupItem.ID = "Ungroup";
			this.ungroupItem.ImageIndex = 51;
			this.ungroupItem.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.ungroupItem.Text = "Ungroup";
			this.ungroupItem.Click += new System.EventHandler(this.UseUngroupTool);
			// 
			// regroupItem
			// 
			this.regroupItem.CategoryIndex = 12;
			this.regroupItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.regroupItem.ID = "Regroup";
			this.regroupItem.ImageIndex = 23;
			this.regroupItem.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.regroupItem.Text = "Regroup";
			this.regroupItem.Click += new System.EventHandler(this.UseGroupTool);
			// 
			// colorChangeItem
			// 
			this.colorChangeItem.CategoryIndex = 12;
			this.colorChangeItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.colorChangeItem.ID = "Color Change";
			this.colorChangeItem.ImageIndex = 86;
			this.colorChangeItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
			this.colorChangeItem.Text = "Color Change";
			this.colorChangeItem.Click += new System.EventHandler(this.UseColorChangeTool);
			// 
			// metaSpriteItem
			// 
			this.metaSpriteItem.CategoryIndex = 12;
			this.metaSpriteItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.metaSpriteItem.ID = "Meta Sprite";
			this.metaSpriteItem.ImageIndex = 92;
			this.metaSpriteItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftM;
			this.metaSpriteItem.Text = "Meta Sprite";
			this.metaSpriteItem.Click += new System.EventHandler(this.UseMetaSprite);
			// 
			// spriteItem
			// 
			this.spriteItem.CategoryIndex = 12;
			this.spriteItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.spriteItem.ID = "Sprite";
			this.spriteItem.ImageIndex = 93;
			this.spriteItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftZ;
			this.spriteItem.Text = "Sprite";
			this.spriteItem.Click += new System.EventHandler(this.UseSprite);
			// 
			// shapeChangeItem
			// 
			this.shapeChangeItem.CategoryIndex = 12;
			this.shapeChangeItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.shapeChangeItem.ID = "Shape Change";
			this.shapeChangeItem.ImageIndex = 90;
			this.shapeChangeItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.shapeChangeItem.Text = "Shape Change";
			this.shapeChangeItem.Click += new System.EventHandler(this.UseShapeChange);
			// 
			// linearMoveItem
			// 
			this.linearMoveItem.CategoryIndex = 12;
			this.linearMoveItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linearMoveItem.ID = "Linear Move";
			this.linearMoveItem.ImageIndex = 91;
			this.linearMoveItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftL;
			this.linearMoveItem.Text = "Linear Move";
			this.linearMoveItem.Click += new System.EventHandler(this.UseLinearMove);
			// 
			// dynRotateItem
			// 
			this.dynRotateItem.CategoryIndex = 12;
			this.dynRotateItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dynRotateItem.ID = "Dyanamic Rotate";
			this.dynRotateItem.ImageIndex = 94;
			this.dynRotateItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftR;
			this.dynRotateItem.Text = "Dynamic Rotate";
			this.dynRotateItem.Click += new System.EventHandler(this.UseDynamicRotate);
			// 
			// drawWidgetItem
			// 
			this.drawWidgetItem.CategoryIndex = 3;
			this.drawWidgetItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.drawWidgetItem.ID = "Widget";
			this.drawWidgetItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.editAreaItem,
				this.comboBoxItem,
				this.databaseComboItem,
				this.textButtonItem,
				this.pictureButtonItem,
				this.checkBoxItem,
				this.radioButtonItem,
				this.textAreaItem,
				this.browseBoxItem,
				this.listBoxItem,
				this.scrollBarItem,
				this.sliderItem,
				this.displayAreaItem,
				this.pagingDisplayItem,
				this.groupDisplayItem,
				this.chartItem,
				this.alarmLineItem,
				this.insertItem});
			this.drawWidgetItem.Text = "Widget";
			// 
			// editAreaItem
			// 
			this.editAreaItem.CategoryIndex = 11;
			this.editAreaItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.editAreaItem.ID = "Edit Area";
			this.editAreaItem.ImageIndex = 73;
			this.editAreaItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.editAreaItem.Text = "Edit Area";
			this.editAreaItem.Click += new System.EventHandler(this.UseEditAreaTool);
			// 
			// comboBoxItem
			// 
			this.comboBoxItem.CategoryIndex = 11;
			this.comboBoxItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxItem.ID = "Combo Box";
			this.comboBoxItem.ImageIndex = 70;
			this.comboBoxItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF2;
			this.comboBoxItem.Text = "Combo Box";
			this.comboBoxItem.Click += new System.EventHandler(this.UseComboBoxTool);
			// 
			// databaseComboItem
			// 
			this.databaseComboItem.CategoryIndex = 11;
			this.databaseComboItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.databaseComboItem.ID = "Database Combo";
			this.databaseComboItem.Text = "Database Combo";
			this.databaseComboItem.Click += new System.EventHandler(this.UseDatabaseComboTool);
			// 
			// textButtonItem
			// 
			this.textButtonItem.CategoryIndex = 11;
			this.textButtonItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textButtonItem.ID = "Text Button";
			this.textButtonItem.ImageIndex = 83;
			this.textButtonItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF3;
			this.textButtonItem.Text = "Text Button";
			this.textButtonItem.Click += new System.EventHandler(this.UseTextButtonTool);
			// 
			// pictureButtonItem
			// 
			this.pictureButtonItem.CategoryIndex = 11;
			this.pictureButtonItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pictureButtonItem.ID = "Picture Button";
			this.pictureButtonItem.ImageIndex = 79;
			this.pictureButtonItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF4;
			this.pictureButtonItem.Text = "Picture Button";
			this.pictureButtonItem.Click += new System.EventHandler(this.UsePictureButtonTool);
			// 
			// checkBoxItem
			// 
			this.checkBoxItem.CategoryIndex = 11;
			this.checkBoxItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkBoxItem.ID = "Check Box";
			this.checkBoxItem.ImageIndex = 69;
			this.checkBoxItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF5;
			this.checkBoxItem.Text = "Check Box";
			this.checkBoxItem.Click += new System.EventHandler(this.UseCheckBoxTool);
			// 
			// radioButtonItem
			// 
			this.radioButtonItem.CategoryIndex = 11;
			this.radioButtonItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioButtonItem.ID = "Radio Button";
			this.radioButtonItem.ImageIndex = 80;
			this.radioButtonItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF6;
			this.radioButtonItem.Text = "Radio Button";
			this.radioButtonItem.Click += new System.EventHandler(this.UseRadioButtonTool);
			// 
			// textAreaItem
			// 
			this.textAreaItem.CategoryIndex = 11;
			this.textAreaItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textAreaItem.ID = "Text Area";
			this.textAreaItem.ImageIndex = 82;
			this.textAreaItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF7;
			this.textAreaItem.Text = "Text Area";
			this.textAreaItem.Click += new System.EventHandler(this.UseTextAreaTool);
			// 
			// browseBoxItem
			// 
			this.browseBoxItem.CategoryIndex = 11;
			this.browseBoxItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseBoxItem.ID = "Browse Box";
			this.browseBoxItem.ImageIndex = 67;
			this.browseBoxItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF8;
			this.browseBoxItem.Text = "Browse Box";
			this.browseBoxItem.Click += new System.EventHandler(this.UseBrowseBoxTool);
			// 
			// listBoxItem
			// 
			this.listBoxItem.CategoryIndex = 11;
			this.listBoxItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listBoxItem.ID = "List Box";
			this.listBoxItem.ImageIndex = 76;
			this.listBoxItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF9;
			this.listBoxItem.Text = "List Box";
			this.listBoxItem.Click += new System.EventHandler(this.UseListBoxTool);
			// 
			// scrollBarItem
			// 
			this.scrollBarItem.CategoryIndex = 11;
			this.scrollBarItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.scrollBarItem.ID = "Scroll Bar";
			this.scrollBarItem.ImageIndex = 81;
			this.scrollBarItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF10;
			this.scrollBarItem.Text = "Scroll Bar";
			this.scrollBarItem.Click += new System.EventHandler(this.UseScrollBarTool);
			// 
			// sliderItem
			// 
			this.sliderItem.CategoryIndex = 11;
			this.sliderItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sliderItem.ID = "Slider";
			this.sliderItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF11;
			this.sliderItem.Text = "Slider";
			this.sliderItem.Click += new System.EventHandler(this.UseSliderTool);
			// 
			// displayAreaItem
			// 
			this.displayAreaItem.CategoryIndex = 11;
			this.displayAreaItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.displayAreaItem.ID = "Display Area";
			this.displayAreaItem.ImageIndex = 72;
			this.displayAreaItem.Text = "Display Area";
			this.displayAreaItem.Click += new System.EventHandler(this.UseDisplayAreaTool);
			// 
			// pagingDisplayItem
			// 
			this.pagingDisplayItem.CategoryIndex = 11;
			this.pagingDisplayItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pagingDisplayItem.ID = "Paging Display";
			this.pagingDisplayItem.ImageIndex = 78;
			this.pagingDisplayItem.Text = "Paging Display";
			this.pagingDisplayItem.Click += new System.EventHandler(this.UsePagingDisplayTool);
			// 
			// groupDisplayItem
			// 
			this.groupDisplayItem.CategoryIndex = 11;
			this.groupDisplayItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupDisplayItem.ID = "Group Display";
			this.groupDisplayItem.ImageIndex = 75;
			this.groupDisplayItem.Text = "Group Display";
			this.groupDisplayItem.Click += new System.EventHandler(this.UseGroupDisplayTool);
			// 
			// chartItem
			// 
			this.chartItem.CategoryIndex = 11;
			this.chartItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chartItem.ID = "Chart";
			this.chartItem.ImageIndex = 68;
			this.chartItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF12;
			this.chartItem.Text = "Chart";
			this.chartItem.Click += new System.EventHandler(this.UseChartTool);
			// 
			// alarmLineItem
			// 
			this.alarmLineItem.CategoryIndex = 11;
			this.alarmLineItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alarmLineItem.ID = "Alarm Line";
			this.alarmLineItem.ImageIndex = 66;
			this.alarmLineItem.Text = "Alarm Line";
			this.alarmLineItem.Click += new System.EventHandler(this.UseAlarmLineTool);
			// 
			// insertItem
			// 
			this.insertItem.CategoryIndex = 11;
			this.insertItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.insertItem.ID = "Insert";
			this.insertItem.ImageIndex = 96;
			this.insertItem.Text = "Insert";
			this.insertItem.Click += new System.EventHandler(this.DrawInsertObject);
			// 
			// fileBar
			// 
			this.fileBar.BarName = "File";
			this.fileBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.saveItem,
				this.saveAsItem,
				this.refreshFileItem,
				this.printPreviewItem,
				this.printItem});
			this.fileBar.Manager = this.barManager;
			// 
			// viewBar
			// 
			this.viewBar.BarName = "View";
			this.viewBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.gridItem,
				this.snapToGridItem,
				this.shapeLayerItem,
				this.panItem,
				this.zoomFullItem,
				this.zoomItem,
				this.magnificationComboItem});
			this.viewBar.Manager = this.barManager;
			this.viewBar.MenuItemMergeOrder = 2;
			// 
			// drawingBar
			// 
			this.drawingBar.BarName = "Drawing";
			this.drawingBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.selectItem,
				this.lineItem,
				this.polylineItem,
				this.textItem,
				this.rectangleItem,
				this.ellipseItem,
				this.circleItem,
				this.polygonItem,
				this.arcItem,
				this.shadedPanelItem,
				this.shadedLineItem,
				this.imageItem,
				this.editVerticesItem});
			this.drawingBar.Manager = this.barManager;
			this.drawingBar.MenuItemMergeOrder = 3;
			// 
			// selectItem
			// 
			this.selectItem.CategoryIndex = 4;
			this.selectItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.selectItem.ID = "Select";
			this.selectItem.ImageIndex = 44;
			this.selectItem.Shortcut = System.Windows.Forms.Shortcut.Ctrl1;
			this.selectItem.ShortcutText = "Ctrl+1";
			this.selectItem.Text = "Select";
			this.selectItem.Click += new System.EventHandler(this.PerformSelect);
			// 
			// editVerticesItem
			// 
			this.editVerticesItem.CategoryIndex = 4;
			this.editVerticesItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.editVerticesItem.ID = "Edit Vertices";
			this.editVerticesItem.ImageIndex = 18;
			this.editVerticesItem.Text = "Edit Vertices";
			this.editVerticesItem.Tooltip = "Edit Vertices";
			this.editVerticesItem.Click += new System.EventHandler(this.UseEditVerticesTool);
			// 
			// rotateBar
			// 
			this.rotateBar.BarName = "Rotate";
			this.rotateBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.rotateItem,
				this.rotateLeftItem,
				this.rotateRightItem,
				this.flipHorizontalItem,
				this.flipVerticalItem});
			this.rotateBar.Manager = this.barManager;
			this.rotateBar.MenuItemMergeOrder = 8;
			// 
			// rotateItem
			// 
			this.rotateItem.CategoryIndex = 5;
			this.rotateItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rotateItem.ID = "Rotate Tool";
			this.rotateItem.ImageIndex = 37;
			this.rotateItem.Text = "Rotate Tool";
			this.rotateItem.Tooltip = "Rotate Tool";
			this.rotateItem.Click += new System.EventHandler(this.UseRotateTool);
			// 
			// rotateLeftItem
			// 
			this.rotateLeftItem.CategoryIndex = 5;
			this.rotateLeftItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rotateLeftItem.ID = "Rotate Left";
			this.rotateLeftItem.ImageIndex = 38;
			this.rotateLeftItem.Text = "Rotate Left";
			this.rotateLeftItem.Tooltip = "Rotate Left";
			this.rotateLeftItem.Click += new System.EventHandler(this.PerformRotateLeft);
			// 
			// rotateRightItem
			// 
			this.rotateRightItem.CategoryIndex = 5;
			this.rotateRightItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rotateRightItem.ID = "Rotate Right";
			this.rotateRightItem.ImageIndex = 39;
			this.rotateRightItem.Text = "Rotate Right";
			this.rotateRightItem.Tooltip = "Rotate Right";
			this.rotateRightItem.Click += new System.EventHandler(this.PerformRotateRight);
			// 
			// flipHorizontalItem
			// 
			this.flipHorizontalItem.CategoryIndex = 5;
			this.flipHorizontalItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.flipHorizontalItem.ID = "Flip Horizontal";
			this.flipHorizontalItem.ImageIndex = 20;
			this.flipHorizontalItem.Text = "Flip Horizontal";
			this.flipHorizontalItem.Tooltip = "Flip Horizontal";
			this.flipHorizontalItem.Click += new System.EventHandler(this.PerformHorizontalFlip);
			// 
			// flipVerticalItem
			// 
			this.flipVerticalItem.CategoryIndex = 5;
			this.flipVerticalItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.flipVerticalItem.ID = "Flip Vertical";
			this.flipVerticalItem.ImageIndex = 21;
			this.flipVerticalItem.Text = "Flip Vertical";
			this.flipVerticalItem.Tooltip = "Flip Vertical";
			this.flipVerticalItem.Click += new System.EventHandler(this.PerformVerticalFlip);
			// 
			// nudgeBar
			// 
			this.nudgeBar.BarName = "Nudge";
			this.nudgeBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.nudgeLeftItem,
				this.nudgeRightItem,
				this.nudgeUpItem,
				this.nudgeDownItem});
			this.nudgeBar.Manager = this.barManager;
			this.nudgeBar.MenuItemMergeOrder = 7;
			// 
			// nudgeLeftItem
			// 
			this.nudgeLeftItem.CategoryIndex = 7;
			this.nudgeLeftItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nudgeLeftItem.ID = "Nudge Left";
			this.nudgeLeftItem.ImageIndex = 27;
			this.nudgeLeftItem.Text = "Nudge Left";
			this.nudgeLeftItem.Tooltip = "Nudge Left";
			this.nudgeLeftItem.Click += new System.EventHandler(this.PerformNudgeLeft);
			// 
			// nudgeRightItem
			// 
			this.nudgeRightItem.CategoryIndex = 7;
			this.nudgeRightItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nudgeRightItem.ID = "Nudge Right";
			this.nudgeRightItem.ImageIndex = 28;
			this.nudgeRightItem.Text = "Nudge Right";
			this.nudgeRightItem.Tooltip = "Nudge Right";
			this.nudgeRightItem.Click += new System.EventHandler(this.PerformNudgeRight);
			// 
			// nudgeUpItem
			// 
			this.nudgeUpItem.CategoryIndex = 7;
			this.nudgeUpItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nudgeUpItem.ID = "Nudge Up";
			this.nudgeUpItem.ImageIndex = 29;
			this.nudgeUpItem.Text = "Nudge Up";
			this.nudgeUpItem.Tooltip = "Nudge Up";
			this.nudgeUpItem.Click += new System.EventHandler(this.PerformNudgeUp);
			// 
			// nudgeDownItem
			// 
			this.nudgeDownItem.CategoryIndex = 7;
			this.nudgeDownItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nudgeDownItem.ID = "Nudge Down";
			this.nudgeDownItem.ImageIndex = 26;
			this.nudgeDownItem.Text = "Nudge Down";
			this.nudgeDownItem.Tooltip = "Nudge Down";
			this.nudgeDownItem.Click += new System.EventHandler(this.PerformNudgeDown);
			// 
			// alignBar
			// 
			this.alignBar.BarName = "Align";
			this.alignBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.alignLeftItem,
				this.alignCentreItem,
				this.alignRightItem,
				this.alignTopItem,
				this.alignMiddleItem,
				this.alignBottomItem});
			this.alignBar.Manager = this.barManager;
			this.alignBar.MenuItemMergeOrder = 6;
			// 
			// alignLeftItem
			// 
			this.alignLeftItem.CategoryIndex = 8;
			this.alignLeftItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alignLeftItem.ID = "Align Left";
			this.alignLeftItem.ImageIndex = 10;
			this.alignLeftItem.Text = "Align Left";
			this.alignLeftItem.Tooltip = "Align Left";
			this.alignLeftItem.Click += new System.EventHandler(this.PerformAlignLeft);
			// 
			// alignCentreItem
			// 
			this.alignCentreItem.CategoryIndex = 8;
			this.alignCentreItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alignCentreItem.ID = "Align Centre";
			this.alignCentreItem.ImageIndex = 9;
			this.alignCentreItem.Text = "Align Centre";
			this.alignCentreItem.Tooltip = "Align Centre";
			this.alignCentreItem.Click += new System.EventHandler(this.PerformAlignCentre);
			// 
			// alignRightItem
			// 
			this.alignRightItem.CategoryIndex = 8;
			this.alignRightItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alignRightItem.ID = "Align Right";
			this.alignRightItem.ImageIndex = 12;
			this.alignRightItem.Text = "Align Right";
			this.alignRightItem.Tooltip = "Align Right";
			this.alignRightItem.Click += new System.EventHandler(this.PerformAlignRight);
			// 
			// alignTopItem
			// 
			this.alignTopItem.CategoryIndex = 8;
			this.alignTopItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alignTopItem.ID = "Align Top";
			this.alignTopItem.ImageIndex = 13;
			this.alignTopItem.Text = "Align Top";
			this.alignTopItem.Tooltip = "Align Top";
			this.alignTopItem.Click += new System.EventHandler(this.PerformAlignTop);
			// 
			// alignMiddleItem
			// 
			this.alignMiddleItem.CategoryIndex = 8;
			this.alignMiddleItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alignMiddleItem.ID = "Align Middle";
			this.alignMiddleItem.ImageIndex = 11;
			this.alignMiddleItem.Text = "Align Middle";
			this.alignMiddleItem.Tooltip = "Align Middle";
			this.alignMiddleItem.Click += new System.EventHandler(this.PerformAlignMiddle);
			// 
			// alignBottomItem
			// 
			this.alignBottomItem.CategoryIndex = 8;
			this.alignBottomItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.alignBottomItem.ID = "Align Bottom";
			this.alignBottomItem.ImageIndex = 8;
			this.alignBottomItem.Text = "Align Bottom";
			this.alignBottomItem.Tooltip = "Align Bottom";
			this.alignBottomItem.Click += new System.EventHandler(this.PerformAlignBottom);
			// 
			// layoutBar
			// 
			this.layoutBar.BarName = "Layout";
			this.layoutBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.spaceAcrossItem,
				this.spaceDownItem,
				this.makeSameWidthItem,
				this.makeSameHeightItem,
				this.makeSameSizeItem});
			this.layoutBar.Manager = this.barManager;
			this.layoutBar.MenuItemMergeOrder = 5;
			// 
			// spaceAcrossItem
			// 
			this.spaceAcrossItem.CategoryIndex = 9;
			this.spaceAcrossItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.spaceAcrossItem.ID = "Space Across";
			this.spaceAcrossItem.ImageIndex = 48;
			this.spaceAcrossItem.Text = "Space Across";
			this.spaceAcrossItem.Tooltip = "Space Across";
			this.spaceAcrossItem.Click += new System.EventHandler(this.PerformSpaceAcross);
			// 
			// spaceDownItem
			// 
			this.spaceDownItem.CategoryIndex = 9;
			this.spaceDownItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.spaceDownItem.ID = "Space Down";
			this.spaceDownItem.ImageIndex = 49;
			this.spaceDownItem.Text = "Space Down";
			this.spaceDownItem.Tooltip = "Space Down";
			this.spaceDownItem.Click += new System.EventHandler(this.PerformSpaceDown);
			// 
			// makeSameWidthItem
			// 
			this.makeSameWidthItem.CategoryIndex = 9;
			this.makeSameWidthItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.makeSameWidthItem.ID = "Make Same Width";
			this.makeSameWidthItem.ImageIndex = 43;
			this.makeSameWidthItem.Text = "Make Same Width";
			this.makeSameWidthItem.Tooltip = "Make Same Width";
			this.makeSameWidthItem.Click += new System.EventHandler(this.PerformMakeSameWidth);
			// 
			// makeSameHeightItem
			// 
			this.makeSameHeightItem.CategoryIndex = 9;
			this.makeSameHeightItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.makeSameHeightItem.ID = "Make Same Height";
			this.makeSameHeightItem.ImageIndex = 41;
			this.makeSameHeightItem.Text = "Make Same Height";
			this.makeSameHeightItem.Tooltip = "Make Same Height";
			this.makeSameHeightItem.Click += new System.EventHandler(this.PerformMakeSameHeight);
			// 
			// makeSameSizeItem
			// 
			this.makeSameSizeItem.CategoryIndex = 9;
			this.makeSameSizeItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.makeSameSizeItem.ID = "Make Same Size";
			this.makeSameSizeItem.ImageIndex = 42;
			this.makeSameSizeItem.Text = "Make Same Size";
			this.makeSameSizeItem.Tooltip = "Make Same Size";
			this.makeSameSizeItem.Click += new System.EventHandler(this.PerformMakeSameSize);
			// 
			// bar1
			// 
			this.bar1.BarName = "Order";
			this.bar1.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.bringToFrontItem,
				this.sendToBackItem,
				this.bringForwardItem,
				this.sendBackwardItem});
			this.bar1.Manager = this.barManager;
			this.bar1.MenuItemMergeOrder = 4;
			// 
			// bringToFrontItem
			// 
			this.bringToFrontItem.CategoryIndex = 10;
			this.bringToFrontItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bringToFrontItem.ID = "Bring To Front";
			this.bringToFrontItem.ImageIndex = 16;
			this.bringToFrontItem.Text = "Bring To Front";
			this.bringToFrontItem.Tooltip = "Bring To Front";
			this.bringToFrontItem.Click += new System.EventHandler(this.PerformBringToFront);
			// 
			// sendToBackItem
			// 
			this.sendToBackItem.CategoryIndex = 10;
			this.sendToBackItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sendToBackItem.ID = "Send To Back";
			this.sendToBackItem.ImageIndex = 46;
			this.sendToBackItem.Text = "Send To Back";
			this.sendToBackItem.Tooltip = "Send To Back";
			this.sendToBackItem.Click += new System.EventHandler(this.PerformSendToBack);
			// 
			// bringForwardItem
			// 
			this.bringForwardItem.CategoryIndex = 10;
			this.bringForwardItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bringForwardItem.ID = "Bring Forward";
			this.bringForwardItem.ImageIndex = 15;
			this.bringForwardItem.Text = "Bring Forward";
			this.bringForwardItem.Tooltip = "Bring Forward";
			this.bringForwardItem.Click += new System.EventHandler(this.PerformBringForward);
			// 
			// sendBackwardItem
			// 
			this.sendBackwardItem.CategoryIndex = 10;
			this.sendBackwardItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sendBackwardItem.ID = "Send Backward";
			this.sendBackwardItem.ImageIndex = 45;
			this.sendBackwardItem.Text = "Send Backward";
			this.sendBackwardItem.Tooltip = "Send Backward";
			this.sendBackwardItem.Click += new System.EventHandler(this.PerformSendBackward);
			// 
			// bar2
			// 
			this.bar2.BarName = "Edit";
			this.bar2.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.undoItem,
				this.redoItem,
				this.cutItem,
				this.copyItem,
				this.pasteItem});
			this.bar2.Manager = this.barManager;
			this.bar2.MenuItemMergeOrder = 1;
			// 
			// bar3
			// 
			this.bar3.BarName = "Dynamics";
			this.bar3.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.textualUpdateItem,
				this.barItem,
				this.touchPanelItem,
				this.ungroupItem,
				this.regroupItem,
				this.colorChangeItem,
				this.metaSpriteItem,
				this.spriteItem,
				this.shapeChangeItem,
				this.linearMoveItem,
				this.dynRotateItem});
			this.bar3.Manager = this.barManager;
			// 
			// bar4
			// 
			this.bar4.BarName = "Widgets";
			this.bar4.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
				this.editAreaItem,
				this.comboBoxItem,
				this.textButtonItem,
				this.pictureButtonItem,
				this.checkBoxItem,
				this.radioButtonItem,
				this.browseBoxItem,
				this.listBoxItem,
				this.scrollBarItem,
				this.chartItem,
				this.alarmLineItem,
				this.insertItem});
			this.bar4.Manager = this.barManager;
			// 
			// commandImageList
			// 
			this.commandImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("commandImageList.ImageStream")));
			this.commandImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.commandImageList.Images.SetKeyName(0, "");
			this.commandImageList.Images.SetKeyName(1, "");
			this.commandImageList.Images.SetKeyName(2, "");
			this.commandImageList.Images.SetKeyName(3, "");
			this.commandImageList.Images.SetKeyName(4, "");
			this.commandImageList.Images.SetKeyName(5, "");
			this.commandImageList.Images.SetKeyName(6, "");
			this.commandImageList.Images.SetKeyName(7, "");
			this.commandImageList.Images.SetKeyName(8, "");
			this.commandImageList.Images.SetKeyName(9, "");
			this.commandImageList.Images.SetKeyName(10, "");
			this.commandImageList.Images.SetKeyName(11, "");
			this.commandImageList.Images.SetKeyName(12, "");
			this.commandImageList.Images.SetKeyName(13, "");
			this.commandImageList.Images.SetKeyName(14, "");
			this.commandImageList.Images.SetKeyName(15, "");
			this.commandImageList.Images.SetKeyName(16, "");
			this.commandImageList.Images.SetKeyName(17, "");
			this.commandImageList.Images.SetKeyName(18, "");
			this.commandImageList.Images.SetKeyName(19, "");
			this.commandImageList.Images.SetKeyName(20, "");
			this.commandImageList.Images.SetKeyName(21, "");
			this.commandImageList.Images.SetKeyName(22, "");
			this.commandImageList.Images.SetKeyName(23, "");
			this.commandImageList.Images.SetKeyName(24, "");
			this.commandImageList.Images.SetKeyName(25, "");
			this.commandImageList.Images.SetKeyName(26, "");
			this.commandImageList.Images.SetKeyName(27, "");
			this.commandImageList.Images.SetKeyName(28, "");
			this.commandImageList.Images.SetKeyName(29, "");
			this.commandImageList.Images.SetKeyName(30, "");
			this.commandImageList.Images.SetKeyName(31, "");
			this.commandImageList.Images.SetKeyName(32, "");
			this.commandImageList.Images.SetKeyName(33, "");
			this.commandImageList.Images.SetKeyName(34, "");
			this.commandImageList.Images.SetKeyName(35, "");
			this.commandImageList.Images.SetKeyName(36, "");
			this.commandImageList.Images.SetKeyName(37, "");
			this.commandImageList.Images.SetKeyName(38, "");
			this.commandImageList.Images.SetKeyName(39, "");
			this.commandImageList.Images.SetKeyName(40, "");
			this.commandImageList.Images.SetKeyName(41, "");
			this.commandImageList.Images.SetKeyName(42, "");
			this.commandImageList.Images.SetKeyName(43, "");
			this.commandImageList.Images.SetKeyName(44, "");
			this.commandImageList.Images.SetKeyName(45, "");
			this.commandImageList.Images.SetKeyName(46, "");
			this.commandImageList.Images.SetKeyName(47, "");
			this.commandImageList.Images.SetKeyName(48, "");
			this.commandImageList.Images.SetKeyName(49, "");
			this.commandImageList.Images.SetKeyName(50, "");
			this.commandImageList.Images.SetKeyName(51, "");
			this.commandImageList.Images.SetKeyName(52, "");
			this.commandImageList.Images.SetKeyName(53, "");
			this.commandImageList.Images.SetKeyName(54, "");
			this.commandImageList.Images.SetKeyName(55, "");
			this.commandImageList.Images.SetKeyName(56, "");
			this.commandImageList.Images.SetKeyName(57, "");
			this.commandImageList.Images.SetKeyName(58, "");
			this.commandImageList.Images.SetKeyName(59, "");
			this.commandImageList.Images.SetKeyName(60, "");
			this.commandImageList.Images.SetKeyName(61, "");
			this.commandImageList.Images.SetKeyName(62, "");
			this.commandImageList.Images.SetKeyName(63, "");
			this.commandImageList.Images.SetKeyName(64, "");
			this.commandImageList.Images.SetKeyName(65, "");
			this.commandImageList.Images.SetKeyName(66, "");
			this.commandImageList.Images.SetKeyName(67, "");
			this.commandImageList.Images.SetKeyName(68, "");
			this.commandImageList.Images.SetKeyName(69, "");
			this.commandImageList.Images.SetKeyName(70, "");
			this.commandImageList.Images.SetKeyName(71, "");
			this.commandImageList.Images.SetKeyName(72, "");
			this.commandImageList.Images.SetKeyName(73, "");
			this.commandImageList.Images.SetKeyName(74, "");
			this.commandImageList.Images.SetKeyName(75, "");
			this.commandImageList.Images.SetKeyName(76, "");
			this.commandImageList.Images.SetKeyName(77, "");
			this.commandImageList.Images.SetKeyName(78, "");
			this.commandImageList.Images.SetKeyName(79, "");
			this.commandImageList.Images.SetKeyName(80, "");
			this.commandImageList.Images.SetKeyName(81, "");
			this.commandImageList.Images.SetKeyName(82, "");
			this.commandImageList.Images.SetKeyName(83, "");
			this.commandImageList.Images.SetKeyName(84, "");
			this.commandImageList.Images.SetKeyName(85, "");
			this.commandImageList.Images.SetKeyName(86, "");
			this.commandImageList.Images.SetKeyName(87, "");
			this.commandImageList.Images.SetKeyName(88, "");
			this.commandImageList.Images.SetKeyName(89, "");
			this.commandImageList.Images.SetKeyName(90, "");
			this.commandImageList.Images.SetKeyName(91, "");
			this.commandImageList.Images.SetKeyName(92, "");
			this.commandImageList.Images.SetKeyName(93, "");
			this.commandImageList.Images.SetKeyName(94, "");
			this.commandImageList.Images.SetKeyName(95, "");
			this.commandImageList.Images.SetKeyName(96, "");
			this.commandImageList.Images.SetKeyName(97, "");
			this.commandImageList.Images.SetKeyName(98, "");
			// 
			// progressBar
			// 
			this.progressBar.CancelButtonVisible = true;
			this.progressBar.Location = new System.Drawing.Point(0, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(408, 18);
			this.progressBar.TabIndex = 0;
			this.progressBar.VisibleAfterCompleted = false;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "dgt";
			this.saveFileDialog.Filter = "Graphic Files (*.dgt)|*.dgt";
			this.saveFileDialog.Title = "Save Graphic As";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "studio.chm";
			// 
			// GraphicEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 478);
			this.Controls.Add(this.tabControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GraphicEditor";
			this.Text = "New Graphic";
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.drawingTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.diagram.Model)).EndInit();
			this.textTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.shapeLayerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.magnificationComboItem)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
