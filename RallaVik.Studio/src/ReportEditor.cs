/*
 * Hosts a report template editor: an ActiveReports designer with tabs for server metascript,
 * preview, data grid, script output and client script, plus menus and toolbars. Bar items whose
 * Tag names a DesignerAction run it through the designer, and the other items call the editor's
 * own handlers. Opening and saving go through an IFile asynchronously. StartFileOpen and Save
 * attach a handler and set isOpening or isSaving, and HandleFileDataReceived or HandleFileDataSent
 * act only on replies from the current file while that flag is set. designer.IsDirty together with
 * RallaVikStudio.Reports.CanSave decides when Save is enabled, and edits in the server script
 * editor are copied into the report's QueryScript before they are needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Reports;
using RallaVik.Script;
using RallaVik.Windows;
using RallaVik.Windows.SyncFusion;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using RallaVik.Desktop.Modules.DataGrid ;

namespace RallaVik.Studio {
	public class ReportEditor : Form, IStudioFileEditor {
		private readonly IRallaVikConnectionHost connectionHost;
		private BarItem alignBottomItem;
		private BarItem alignCenterItem;
		private BarItem alignLeftItem;
		private Bar alignmentBar;
		private BarItem alignMiddleItem;
		private BarItem alignRightItem;
		private BarItem alignToGridItem;
		private BarItem alignTop;
		private BarItem backColorItem;
		private Bar bar1;
		private Bar bar2;
		private Bar bar3;
		private BarItem barCodeItem;
		private BarItem boldItem;
		private BarItem borderItem;
		private BarItem bringForwardItem;
		private BarItem bulletsItem;
		private BarItem centerAlignItem;
		private BarItem chartDataItem;
		private BarItem chartItem;
		private BarItem checkBoxItem;
		private ChildFrameBarManager childBarManager;
		private TabPageAdv clientTab;
		/// <summary>
		/// Set only by OnFormClosing, from isSaving right after Save; HandleFileDataSent reads it
		/// to close the form once a successful save completes.
		/// </summary>
		private bool closeAfterSuccessfulSave;
		private BarItem closeItem;
		private ColorDialog colorDialog;
		private IContainer components;
		private BarItem copyItem;
		private BarItem cutItem;
		private TabPageAdv dataTab;
		private BarItem decreaseHorSpaceItem;
		private BarItem decreaseIndentItem;
		private BarItem decreaseVertSpaceItem;
		private BarItem deleteItem;
		private ReportDesigner designer;
		private TabPageAdv designTab;
		private BarItem editDataSourceItem;
		private BarItem exportExcelItem;
		private BarItem exportHtmlItem;
		private BarItem exportPdfItem;
		private BarItem exportRtfItem;
		private BarItem exportTextItem;
		/// <summary>
		/// The edited file, null for a new report until a Save As creates a LocalFile or
		/// RemoteFile; both Save As paths dispose the old object before replacing it.
		/// </summary>
		private IFile file;
		private ParentBarItem fileItem;
		private FontDialog fontDialog;
		private BarItem fontItem;
		private BarItem foreColorItem;
		private RallaVikGrid grid;
		private BarItem groupHfitem;
		private ImageList imageList;
		private BarItem increaseHorSpaceItem;
		private BarItem increaseIndentItem;
		private BarItem increaseVertSpaceItem;
		/// <summary>
		/// True from StartFileOpen until the open completes or is cancelled; HandleFileDataReceived
		/// drops every reply while it is false.
		/// </summary>
		private bool isOpening;
		/// <summary>
		/// True while a save started by Save or LocalSaveAs is running; cleared on completion or by
		/// HandleCancelClick, after which HandleFileDataSent drops replies.
		/// </summary>
		private bool isSaving;
		private BarItem italicItem;
		private BarItem justifiedAlignItem;
		private BarItem labelItem;
		private BarItem leftAlignItem;
		private BarItem lineItem;
		private BarItem lockItem;
		private Bar mainMenuBar;
		private BarItem makeSameHeight;
		private BarItem makeSameSize;
		private BarItem makeSameWidthItem;
		private MetascriptEditControl outputEditControl;
		private TabPageAdv outputTab;
		private BarItem pageBreakItem;
		private BarItem pageHfItem;
		private BarItem pageSetupItem;
		private ParentBarItem parentBarItem1;
		private ParentBarItem parentBarItem10;
		private ParentBarItem parentBarItem2;
		private ParentBarItem parentBarItem3;
		private ParentBarItem parentBarItem4;
		private ParentBarItem parentBarItem5;
		private ParentBarItem parentBarItem6;
		private ParentBarItem parentBarItem7;
		private ParentBarItem parentBarItem8;
		private ParentBarItem parentBarItem9;
		private BarItem pasteItem;
		private BarItem pictureItem;
		private BarItem pointerItem;
		private Bar positionBar;
		private TabPageAdv previewTab;
		private BarItem printPreviewItem;
		private CommsProgressBar progressBar;
		private BarItem redoItem;
		private BarItem removeHorSpaceItem;
		private BarItem removeVertSpaceItem;
		private BarItem reorderGroupsItem;
		private BarItem reportHfItem;
		private BarItem reportInfoBarItem;
		private Bar reportObjectsBar;
		private BarItem reportSettingsItem;
		private BarItem richTextBoxItem;
		private BarItem rightAlignItem;
		private BarItem saveAsItem;
		private SaveFileDialog saveFileDialog;
		private BarItem saveItem;
		/// <summary>
		/// Cleared at the start of each Save and set to true only in HandleFileDataSent, so
		/// OnFormClosing can read it straight after Save to tell whether closing may go ahead.
		/// </summary>
		private bool saveSucceeded;
		private BarItem sendBackItem;
		private ParentBarItem serverItem;
		private BarItem serverSaveAsItem;
		private MetascriptEditControl serverScriptEditControl;
		private TabPageAdv serverTab;
		private BarItem shapeItem;
		private BarItem snapToGridItem;
		private BarItem spaceHorizitem;
		private BarItem spaceVertItem;
		private BarItem subReportItem;
		private TabControlAdv tabControl;
		private Bar textBar;
		private BarItem textBoxItem;
		private BarItem underlineItem;
		private BarItem undoItem;
		private ReportViewer viewer;
		private BarItem viewGridItem;

		/// <summary>
		/// InitializeComponent must run first, because Initialize sets properties on the edit
		/// controls, bar items and designer it creates. With no file here, Save falls through to
		/// LocalSaveAs.
		/// </summary>
		public ReportEditor() {
			InitializeComponent();
			Initialize();
			SetText("New Report");
		}

		public ReportEditor(IRallaVikConnectionHost host) {
			InitializeComponent();
			connectionHost = host;
			Initialize();
			SetText("New Report");
		}

		/// <summary>
		/// The file has to be set before Initialize. The host-less constructor leaves
		/// connectionHost null, so Connection returns null.
		/// </summary>
		public ReportEditor(IRallaVikConnectionHost host, IFile reportFile) {
			// Unlike the other constructors, the window title comes from the file rather than the
			// fixed "New Report" text.
			InitializeComponent();
			connectionHost = host;
			file = reportFile;
			SetText(reportFile.Title);
			Initialize();
		}

		/// <summary>
		/// False for a disposed form, for an editor with no file, and for a file whose open
		/// recorded an error message.
		/// </summary>
		public bool CanBeDisplayed { get { return !IsDisposed && file != null && file.FileOpenErrorMessage == null; } }

		#region IStudioFileEditor Members

		public IFile ReportFile { get { return file; } }
		public ActiveReport3 Report { get { return designer.Report; } }
		public Designer Designer { get { return designer; } }
		private RallaVikConnection Connection { get { return connectionHost != null ? connectionHost.Connection : null; } }

		public int SelectionCount { get { return designer.Selection.Count; } }

		/// <summary>
		/// Only the first selected object is returned, mapped through GetExtensionOrControl; an
		/// empty selection gives null.
		/// </summary>
		public object Selection { get { return SelectionCount > 0 ? GetExtensionOrControl(designer.Selection[0]) : null; } }

		public object[] SelectionList {
			get {
				// Each entry is mapped the same way as Selection; an empty selection yields an
				// empty array, not null.
				var selections = new object[SelectionCount];
				for (int idx = 0;  idx < SelectionCount;  idx++) {
					selections[idx] = GetExtensionOrControl(designer.Selection[idx]);
				}
				return selections;
			}
		}

		public IFile EditedFile { get { return ReportFile; } }

		/// <summary>
		/// Throws if file is null, so this fits only an editor built with an IFile. The handler and
		/// isOpening are set before the open starts, so a reply raised during StartFileOpen still
		/// passes the isOpening check.
		/// </summary>
		public void StartFileOpen() {
			file.FileDataReceived += HandleFileDataReceived;
			isOpening = true;
			file.StartFileOpen();
		}

		#endregion

		private void SetText(string setText) {
			Text = setText;
		}

		private void Initialize() {
			// Before the form is shown, Visible is false, so UpdateBarItemStatus only sets the
			// Save items from CanSave; ClearDirtyFlag then turns Save off again.
			serverScriptEditControl.ConnectionHost = connectionHost;
			outputEditControl.ConnectionHost = connectionHost;
			UpdateBarItemStatus();
			ClearDirtyFlag();
		}

		public event EventHandler SelectionChanged;
		protected virtual void OnSelectionChanged(EventArgs e) {
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		/// <summary>
		/// A report control that carries a ReportControlExtension in its Tag is shown as that
		/// extension. Sections and the report are wrapped in ReportsPropertyFilter, and everything
		/// else is returned as it is.
		/// </summary>
		private object GetExtensionOrControl(object obj) {
			var ctrl = obj as ARControl;
			if (ctrl != null) {
				var rpt = ctrl.Tag as ReportControlExtension;
				if (rpt != null)
					return rpt;
			}
			else if (obj is Section || obj is ActiveReport3)
				return new ReportsPropertyFilter(obj);
			
			// An ARControl whose Tag holds no ReportControlExtension also falls through to here
			// and is returned unchanged.
			return obj;
		}

		public event EventHandler SaveOccurred;
		protected virtual void OnSaveOccurred(EventArgs e) {
			if (SaveOccurred != null)
				SaveOccurred(this, e);
		}

		/// <summary>
		/// If Save started an asynchronous save, closing is put off and closeAfterSuccessfulSave
		/// lets HandleFileDataSent close the form once the save succeeds. If Save returned without
		/// saving, for example because the dialog was dismissed or the connection check failed, the
		/// close is cancelled so the edits are kept.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			base.OnFormClosing(e);
			// A designer with no edits, or a user without save rights, closes with no prompt at
			// all.
			if (designer.IsDirty && RallaVikStudio.Reports.CanSave) {
				var msg = String.Concat(
					"The ", Text, " report template has been modified.", Environment.NewLine,
					"Do you wish to save the report?");
				var result = MessageBox.Show(msg, "Warning", 
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				if (result == DialogResult.Yes) {
					Save();
					// Example: a remote save that starts leaves isSaving true, so the close is
					// cancelled and closeAfterSuccessfulSave makes HandleFileDataSent close the
					// form later.
					closeAfterSuccessfulSave = isSaving;
					e.Cancel = isSaving || !saveSucceeded;
				}
				else
					if (result == DialogResult.Cancel)
						e.Cancel = true;
			}
		}
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) 
				components.Dispose();
			base.Dispose(disposing);
		}

		private void SaveReport(object sender, EventArgs e) {
			Save();
		}

		private void SaveFileAs(object sender, EventArgs e) {
			LocalSaveAs();
		}

		private void Save() {
			// Reset first, so a refused or failed attempt reads as not saved; only
			// HandleFileDataSent sets it back to true.
			saveSucceeded = false;
			if (!RallaVikStudio.Reports.CanSave)
				return;

			if (file != null) {
				var isRemote = !file.IsLocal;
				var hostName = file.HostName;

				// The connection check comes before the other checks, so a remote file is never
				// saved without a logged-in connection.
				if (isRemote) {
					// Connection is read again on each use, so the host may replace it between
					// these checks.
					if (Connection == null || !Connection.LoggedIn) {
						var writer = new StringWriter();
						writer.WriteLine("The save action could not be completed since the");
						writer.WriteLine("connection to {0} is not current. Save the file to", hostName);
						writer.WriteLine("a local disk drive or reconnect to {0}.", hostName);
						MessageBox.Show(writer.ToString(), "Save Failed");
						return;
					}
				}

				// If a local file's original path no longer exists, the user is asked for a new
				// path instead.
				if (file.IsLocal && !file.OpenedFileExists) {
					LocalSaveAs();
					return;
				}

				// A remote file may only be saved back to the host it was loaded from; the user
				// has to use Save As to write it to a different host.
				if (isRemote && Connection != null && hostName != Connection.HostName) {
					var writer = new StringWriter();
					writer.WriteLine("The {0} file was loaded from the {1} host,",
						Path.GetFileName(file.FileName), file.HostName);
					writer.WriteLine("but the {0} host is now connected. Use the 'Save As'", Connection.HostName);
					writer.Write("menu option instead.");
					MessageBox.Show(writer.ToString(), "Save Failed");
					return;				
				}

				// The handler is attached and isSaving is set before StartFileSave, because
				// HandleFileDataSent ignores every reply that arrives while isSaving is false.
				var stream = designer.RallaVikReport.SaveReportToMemory(designer);
				file.FileDataSent += HandleFileDataSent;
				Text = file.Title;
				isSaving = true;
				file.StartFileSave(stream, true);
			}
			else
				LocalSaveAs();
		}

		/// <summary>
		/// The previous file is disposed and replaced before saving. Replies from the old object
		/// are then dropped by the file == sender check in HandleFileDataSent.
		/// </summary>
		private void LocalSaveAs() {
			// A dismissed dialog leaves file and isSaving untouched, so OnFormClosing sees no save
			// and keeps the form open.
			if (saveFileDialog.ShowDialog() == DialogResult.OK) {
				if (file != null)
					file.Dispose();
				file = new LocalFile(saveFileDialog.FileName);
				var stream = designer.RallaVikReport.SaveReportToMemory(designer);
				file.FileDataSent += HandleFileDataSent;
				Text = file.Title;
				isSaving = true;
				file.StartFileSave(stream, true);
			}
		}

		/// <summary>
		/// IsDirty has just been cleared, so this always disables Save.
		/// </summary>
		private void ClearDirtyFlag() {
			designer.IsDirty = false;
			saveItem.Enabled = designer.IsDirty && RallaVikStudio.Reports.CanSave;
		}

		private void PageSetup(object sender, EventArgs e) {
			designer.ExecuteAction(DesignerAction.PageSetup);
		}

		private void PrintPreview(object sender, EventArgs e) {
			// ResetDocument forces a fresh run. When Preview is already the selected tab, setting
			// SelectedTab raises no change event, so the report is run directly.
			viewer.ResetDocument();
			if (tabControl.SelectedTab == previewTab)
				PrintPreview();
			else
				tabControl.SelectedTab = previewTab;
		}

		private void HandleSelectionChanged() {
			// Bar items are refreshed before listeners are told, so a listener that reads the
			// items sees them updated.
			UpdateBarItemStatus();
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Any pending server script edits are written back to the report whenever another tab
		/// becomes selected.
		/// </summary>
		private void HandleTabChange(object sender, EventArgs e) {
			if (tabControl.SelectedTab != serverTab)
				RecordServerScriptChanges();

			if (tabControl.SelectedTab == previewTab)
				PrintPreview();
			else if (tabControl.SelectedTab == outputTab)
				outputEditControl.Text = viewer.ScriptOutput;
			else if (tabControl.SelectedTab == designTab) {
				// Designer scripting is turned on only while the Client Script tab is shown.
				designer.EnableScripting = false;
				MoveControls(clientTab, designTab);
			}
			else if (tabControl.SelectedTab == clientTab) {
				designer.EnableScripting = true;
				designer.ExecuteAction(DesignerAction.RefreshLayout);
				MoveControls(designTab, clientTab);
			}
			else if (tabControl.SelectedTab == serverTab) 
				serverScriptEditControl.Text = designer.RallaVikReport.QueryScript;
			else if (tabControl.SelectedTab == dataTab)
				grid.SetDataSource(viewer.GetDataSet());
		}

		/// <summary>
		/// The designer control is shared between the Design and Client Script tabs and is moved
		/// into whichever tab is shown. Nothing moves if the destination already holds the
		/// controls. The controls are copied to an array before Clear, so the source collection is
		/// not changed while they are being re-parented.
		/// </summary>
		private void MoveControls(TabPageAdv source, TabPageAdv destination) {
			if (destination.Controls.Count == 0) {
				// Example: Design to Client Script moves the designer into clientTab; going back
				// to Design finds designTab empty and moves it back again.
				var ctrls = new Control[source.Controls.Count];
				source.Controls.CopyTo(ctrls, 0);
				source.Controls.Clear();
				destination.Controls.AddRange(ctrls);
			}
		}

		/// <summary>
		/// A report that has already run is reused across tab switches until ResetDocument clears
		/// it.
		/// </summary>
		private void PrintPreview() {
			if (!viewer.HasReportDocument)
				viewer.Run(designer, connectionHost);
		}

		private void ToggleLock(object sender, EventArgs e) {
			designer.LockControls = !designer.LockControls;
			lockItem.Checked = designer.LockControls;
		}

		private void ToggleGrid(object sender, EventArgs e) {
			// Grid runs the ViewGrid designer action and then reflects the resulting DrawGrid
			// state.
			HandleDesignerAction(sender, e);
			viewGridItem.Checked = designer.DrawGrid;
		}

		private void ToggleSnapToGrid(object sender, EventArgs e) {
			designer.SnapGrid = !designer.SnapGrid;
			snapToGridItem.Checked = designer.SnapGrid;
		}

		private void HandleDesignerAction(object sender, EventArgs e) {
			var item = (BarItem) sender;
			var action = GetAction(item);
			designer.ExecuteAction(action);
		}

		/// <summary>
		/// On first use, the string Tag is parsed case-insensitively into a DesignerAction and
		/// stored back in Tag; later calls cast it directly. Enum.Parse throws if the tag is not an
		/// enum member name.
		/// </summary>
		private DesignerAction GetAction(BarItem item) {
			var tag = item.Tag as string;
			if (tag != null)
				item.Tag = (DesignerAction) Enum.Parse(typeof (DesignerAction), tag, true);
			return (DesignerAction) item.Tag;
		}

		private void UpdateBarItemStatus() {
			// While the form is hidden the designer is not queried; only the three Save items are
			// set.
			if (Visible) {
				foreach (BarItem item in childBarManager.Items) {
					// Items whose Tag is null or empty carry no designer action and are skipped.
					// Lock and Snap To Grid are synced directly below.
					if (item.Tag != null && item.Tag.ToString().Length > 0) {
						var action = GetAction(item);
						item.Enabled = designer.QueryActionEnabled(action);
						item.Checked = designer.QueryActionChecked(action);
					}
				}
				lockItem.Checked = designer.LockControls;
				snapToGridItem.Checked = designer.SnapGrid;        		
				
				// Enable chart-related menu items as appropriate:
				bool selectionContainsChartControl = false;
				// A single chart control anywhere in the selection is enough to enable Chart Data.
				for (int i = 0; i < designer.Selection.Count; i++) {
					if (designer.Selection[i] is ChartControl) {
						selectionContainsChartControl = true;
						break;
					}
				}
				chartDataItem.Enabled = selectionContainsChartControl;
				saveItem.Enabled = designer.IsDirty && RallaVikStudio.Reports.CanSave;
			}
			else
				saveItem.Enabled = RallaVikStudio.Reports.CanSave;
			
			saveAsItem.Enabled = RallaVikStudio.Reports.CanSave;
			serverSaveAsItem.Enabled = RallaVikStudio.Reports.CanSave;
		}

		private void HandleDesignerStatusChange(object sender, EventArgs e) {
			UpdateBarItemStatus();
		}

		private void HandleToolSelection(object sender, EventArgs e) {
			var item = (BarItem) sender;
			// The item ID is the toolbox item name handed to the designer. Exactly one item in
			// reportObjectsBar ends up checked.
			designer.ToolBoxItem = item.ID;
			foreach (BarItem choice in reportObjectsBar.Items)
				choice.Checked = choice == item;
		}

		/// <summary>
		/// For a new layout, the tool goes back to Pointer and every control in every section is
		/// extended.
		/// </summary>
		private void HandleDesignerLayoutChange(object sender, LayoutChangedArgs e) {
			if (e.Type == LayoutChangeType.New) {
				HandleToolSelection(pointerItem, EventArgs.Empty);
				foreach (Section section in designer.Report.Sections)
					foreach (ARControl ctrl in section.Controls)
						ReportControlExtension.Extend(designer.RallaVikReport, ctrl);
			}
		}

		private void HandleReportTemplateChanged(object sender, EventArgs e) {
			// Any template change marks the designer dirty and enables Save straight away when
			// CanSave is true, without waiting for UpdateBarItemStatus. The data source and chart
			// dialogs also call this after OK.
			designer.IsDirty = true;
			saveItem.Enabled = RallaVikStudio.Reports.CanSave;
		}

		private void HandleCloseClick(object sender, EventArgs e) {
			Close();
		}

		private void HandleEditDataSource(object sender, EventArgs e) {
			// Pending script edits are saved first so the dialog works on the current script.
			// After OK, the editor is reloaded from the report.
			RecordServerScriptChanges();
			var form = new DataSourceForm(designer.RallaVikReport);
			if (form.ShowDialog() == DialogResult.OK) {
				serverScriptEditControl.Text = designer.RallaVikReport.QueryScript;
				HandleReportTemplateChanged(sender, e);
			}
		}

		private void HandleBackgroundColor(object sender, EventArgs e) {
			// A dismissed dialog changes nothing, and with an empty selection the chosen color is
			// simply unused.
			if (colorDialog.ShowDialog() == DialogResult.OK) {
				// Apply the chosen color to the appearance of all selected controls:
				for (int i = 0; i < designer.Selection.Count; i++) {
					object selectedItem = designer.Selection[i];
					// If item is an rtb, the user might only want to apply the formatting to a selected range of text:
					DataDynamics.ActiveReports.RichTextBox rtb = selectedItem as DataDynamics.ActiveReports.RichTextBox;
					if (rtb != null && rtb.SelectionLength > 0) {
						rtb.BackColor = colorDialog.Color;
					}
					else {
						// Reflection lets any selected object with a writable Color property named
						// BackColor take the color. Objects without one are skipped.
						var property = selectedItem.GetType().GetProperty("BackColor");
						if (property != null && property.CanWrite && property.PropertyType == typeof (Color))
							property.SetValue(selectedItem, colorDialog.Color, null);
					}
				}
			}
		}

		private void HandleForegroundColor(object sender, EventArgs e) {
			if (colorDialog.ShowDialog() == DialogResult.OK) {
				// Apply the chosen color to the appearance of all selected controls:
				for (int i = 0; i < designer.Selection.Count; i++) {
					object selectedItem = designer.Selection[i];
					// If item is an rtb, the user might only want to apply the formatting to a selected range of text:
					DataDynamics.ActiveReports.RichTextBox rtb = selectedItem as DataDynamics.ActiveReports.RichTextBox;
					if (rtb != null && rtb.SelectionLength > 0) {
						// With text selected in a rich text box only that text is recoloured;
						// otherwise the whole object goes through the reflection path below.
						rtb.SelectionColor = colorDialog.Color;
					}
					else {
						// Same test as for BackColor: a missing, read-only or non-Color ForeColor
						// property is skipped silently.
						var property = selectedItem.GetType().GetProperty("ForeColor");
						if (property != null && property.CanWrite && property.PropertyType == typeof (Color))
							property.SetValue(selectedItem, colorDialog.Color, null);
					}
				}
			}
		}

		private void HandleFont(object sender, EventArgs e) {
			if (fontDialog.ShowDialog() == DialogResult.OK) {
				// Apply the chosen font-settings to the appearance of all selected controls:
				for (int i = 0; i < designer.Selection.Count; i++) {
					object selectedItem = designer.Selection[i];
					// If item is an rtb, the user might only want to apply the formatting to a selected range of text:
					DataDynamics.ActiveReports.RichTextBox rtb = selectedItem as DataDynamics.ActiveReports.RichTextBox;
					if (rtb != null && rtb.SelectionLength > 0) {
						rtb.SelectionFont = fontDialog.Font;
					}
					else {
						var property = selectedItem.GetType().GetProperty("Font");
						// The property type must be exactly Font, so any Font property declared
						// with another type is skipped.
						if (property != null && property.CanWrite && property.PropertyType == typeof (Font))
							property.SetValue(selectedItem, fontDialog.Font, null);
					}
				}
			}
		}

		/// <summary>
		/// The new RemoteFile goes through Save, which runs the same connection and host checks as
		/// a plain save.
		/// </summary>
		private void HandleServerSaveAs(object sender, EventArgs e) {
			// LoginIfNeeded gives the user a chance to log in; if the connection is still not
			// logged in, the method does nothing.
			connectionHost.LoginIfNeeded();
			var connection = connectionHost.Connection;
			if (connection.LoggedIn) {
				var ssfd = new ServerFileDialog(connection);
				ssfd.Text = "Save File on " + connection.HostName;
				ssfd.Extension = ".rep";
				ssfd.AutomaticallyAddExtension = true;
				var result = ssfd.ShowDialog();
				if (result == DialogResult.OK) {
					// If the dialog is cancelled, the current file is kept; otherwise it is
					// disposed and replaced, as in LocalSaveAs.
					if (file != null)
						file.Dispose();
					file = new RemoteFile(connection, ssfd.SelectedPath);
					Save();
				}
			}
		}

		private void HandleCancelClick(object sender, EventArgs e) {
			if (file != null) {
				// The file is cancelled first, and then the flags decide whether the editor
				// closes.
				file.Cancel();
				// Cancelling an open closes the editor because no template was loaded. Cancelling
				// a save only clears isSaving, so a later reply is ignored.
				if (isOpening) {
					isOpening = false;
					Close();
				}
				else if (isSaving) {
					isSaving = false;
				}
			}
		}

		private void HandleFileDataReceived(object sender, CommsReplyArgs args) {
			// Replies from a file that has since been replaced, or that arrive after a cancel, are
			// ignored.
			if (sender == file && isOpening) {
				progressBar.UpdateProgress(args);
				if (args.Completed) {
					// The handler is detached once the open completes, so later replies from the
					// same file are never handled.
					file.FileDataReceived -= HandleFileDataReceived;
					isOpening = false;
					// On an open error, the form is closed only if its handle exists, since it may
					// not have been shown yet.
					if (WinTool.ShowDialogIfNeeded("Report file open error", args)) {
						if (IsHandleCreated)
							Close();
					}
					else {
						// Changed is hooked up after LoadLayout, and the dirty flags are cleared
						// afterwards, so a freshly loaded template starts unmodified.
						designer.RallaVikReport.LoadLayout(file);
						designer.RallaVikReport.Changed += HandleReportTemplateChanged;
						designer.IsDirty = false;
						serverScriptEditControl.IsModified = false;
					}
				}
			}
		}

		private void HandleFileDataSent(object sender, CommsReplyArgs args) {
			// A reply from a file disposed by a Save As, or one that arrives after
			// HandleCancelClick cleared isSaving, is dropped.
			if (file == sender && isSaving) {
				progressBar.UpdateProgress(args);
				if (args.Completed) {
					// Cleared before the error dialog, so any later reply for this save is ignored
					// whether or not it succeeded.
					isSaving = false;
					// On error, saveSucceeded stays false and the dirty flag stays set, so the
					// edits can be saved again.
					if (!WinTool.ShowDialogIfNeeded("File save error", args)) {
						saveSucceeded = true;
						ClearDirtyFlag();
						OnSaveOccurred(EventArgs.Empty);
						// Only OnFormClosing sets closeAfterSuccessfulSave, so an ordinary Save
						// leaves the form open.
						if (closeAfterSuccessfulSave)
							Close();
					}
				}
			}
		}

		private void HandleChartDataEdit(object sender, EventArgs e) {
			for (int i = 0; i < designer.Selection.Count; i++) {
				var control = designer.Selection[i] as ChartControl;
				if (control != null) {
					// Only the first chart control in the selection is edited.
					var form = new ChartDataSourceForm(control);
					if (form.ShowDialog() == DialogResult.OK)
						HandleReportTemplateChanged(sender, e);
					break;
				}
			}
		}

		private void HandleExportPdf(object sender, EventArgs e) {
			ExportReport(new ExportToPDFCommand());
		}

		private void HandleExportRtf(object sender, EventArgs e) {
			ExportReport(new ExportToRTFCommand());
		}

		private void HandleExportExcel(object sender, EventArgs e) {
			ExportReport(new ExportToExcelCommand());
		}

		private void HandleExportText(object sender, EventArgs e) {
			ExportReport(new ExportToTextCommand());
		}

		private void HandleExportHtml(object sender, EventArgs e) {
			ExportReport(new ExportToHTMLCommand());
		}

		/// <summary>
		/// With no report document yet, this resets the viewer and switches to the Preview tab,
		/// which runs the report, and waits for the run to end before exporting.
		/// </summary>
		private void ExportReport(AbstractExportToFileCommand exporter) {
			if (!viewer.HasReportDocument) {
				PrintPreview(this, EventArgs.Empty);
				// The wait pumps the message loop with DoEvents, so other UI events, including
				// clicks on this form, can run before the export starts.
				while (viewer.IsRunning)
					Application.DoEvents();
			}
			exporter.Export(viewer.Document);
		}

		private void designer_DataSourceIconClick(object sender, DataSourceIconClickEventArgs e) {
			// Cancel stops the designer's own handling, so the editor's data source dialog is
			// shown instead.
			e.Cancel = true;
			HandleEditDataSource(sender, e);
		}

		private void serverScriptEditControl_Leave(object sender, EventArgs e) {
			RecordServerScriptChanges();
		}

		private void RecordServerScriptChanges() {
			// Only a modified editor is written back, and the flag is cleared afterwards. Repeated
			// calls from tab changes, Leave and MouseLeave therefore copy each edit once.
			if (serverScriptEditControl.IsModified) {
				designer.RallaVikReport.QueryScript = serverScriptEditControl.Text;
				serverScriptEditControl.IsModified = false;
			}
		}

		/// <summary>
		/// A negative imageIndex, a null tag or a null click handler leaves that part of the item
		/// unchanged.
		/// </summary>
		private static void SetUpItem(BarItem item, int categoryIndex, string id, string text, int imageIndex, string tag, EventHandler click) {
			// Each call creates a new Font for the item text and adds the click handler rather
			// than replacing it, so an item set up twice would run its handler twice.
			item.CategoryIndex = categoryIndex;
			item.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			item.ID = id;
			if (imageIndex >= 0)
				item.ImageIndex = imageIndex;
			if (tag != null)
				item.Tag = tag;
			item.Text = text;
			if (click != null)
				item.Click += click;
		}

		/// <summary>
		/// Builds every bar, menu, tab and dialog and wires the designer, tab control and progress
		/// bar events. The same BarItem object is placed in several bars and menus, for example
		/// saveItem in bar1 and the File menu, so its handler, Enabled and Checked state are
		/// shared. lockItem and snapToGridItem get an empty Tag, which UpdateBarItemStatus treats
		/// as having no designer action. viewGridItem carries "ViewGrid", which ToggleGrid parses
		/// through HandleDesignerAction.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			var resources = new ComponentResourceManager(typeof (ReportEditor));
			childBarManager = new ChildFrameBarManager(this);
			bar1 = new Bar(childBarManager, "File");
			saveItem = new BarItem();
			saveAsItem = new BarItem();
			pageSetupItem = new BarItem();
			printPreviewItem = new BarItem();
			alignmentBar = new Bar(childBarManager, "Alignment");
			alignToGridItem = new BarItem();
			alignLeftItem = new BarItem();
			alignCenterItem = new BarItem();
			alignRightItem = new BarItem();
			alignTop = new BarItem();
			alignMiddleItem = new BarItem();
			alignBottomItem = new BarItem();
			positionBar = new Bar(childBarManager, "Position and Size");
			makeSameWidthItem = new BarItem();
			makeSameHeight = new BarItem();
			makeSameSize = new BarItem();
			spaceHorizitem = new BarItem();
			increaseHorSpaceItem = new BarItem();
			decreaseHorSpaceItem = new BarItem();
			spaceVertItem = new BarItem();
			increaseVertSpaceItem = new BarItem();
			decreaseVertSpaceItem = new BarItem();
			mainMenuBar = new Bar(childBarManager, "Main Menu");
			fileItem = new ParentBarItem();
			closeItem = new BarItem();
			serverItem = new ParentBarItem();
			serverSaveAsItem = new BarItem();
			parentBarItem10 = new ParentBarItem();
			exportPdfItem = new BarItem();
			exportRtfItem = new BarItem();
			exportExcelItem = new BarItem();
			exportTextItem = new BarItem();
			exportHtmlItem = new BarItem();
			parentBarItem1 = new ParentBarItem();
			undoItem = new BarItem();
			redoItem = new BarItem();
			cutItem = new BarItem();
			copyItem = new BarItem();
			pasteItem = new BarItem();
			deleteItem = new BarItem();
			reorderGroupsItem = new BarItem();
			reportSettingsItem = new BarItem();
			editDataSourceItem = new BarItem();
			chartDataItem = new BarItem();
			parentBarItem3 = new ParentBarItem();
			parentBarItem8 = new ParentBarItem();
			labelItem = new BarItem();
			textBoxItem = new BarItem();
			richTextBoxItem = new BarItem();
			checkBoxItem = new BarItem();
			pictureItem = new BarItem();
			shapeItem = new BarItem();
			lineItem = new BarItem();
			subReportItem = new BarItem();
			pageBreakItem = new BarItem();
			reportInfoBarItem = new BarItem();
			barCodeItem = new BarItem();
			chartItem = new BarItem();
			reportHfItem = new BarItem();
			pageHfItem = new BarItem();
			groupHfitem = new BarItem();
			parentBarItem2 = new ParentBarItem();
			parentBarItem4 = new ParentBarItem();
			parentBarItem5 = new ParentBarItem();
			parentBarItem6 = new ParentBarItem();
			removeHorSpaceItem = new BarItem();
			parentBarItem7 = new ParentBarItem();
			removeVertSpaceItem = new BarItem();
			parentBarItem9 = new ParentBarItem();
			boldItem = new BarItem();
			italicItem = new BarItem();
			underlineItem = new BarItem();
			leftAlignItem = new BarItem();
			centerAlignItem = new BarItem();
			rightAlignItem = new BarItem();
			justifiedAlignItem = new BarItem();
			bulletsItem = new BarItem();
			decreaseIndentItem = new BarItem();
			increaseIndentItem = new BarItem();
			backColorItem = new BarItem();
			foreColorItem = new BarItem();
			fontItem = new BarItem();
			bringForwardItem = new BarItem();
			sendBackItem = new BarItem();
			viewGridItem = new BarItem();
			snapToGridItem = new BarItem();
			lockItem = new BarItem();
			borderItem = new BarItem();
			reportObjectsBar = new Bar(childBarManager, "Report Objects");
			pointerItem = new BarItem();
			textBar = new Bar(childBarManager, "Text");
			bar2 = new Bar(childBarManager, "Edit");
			bar3 = new Bar(childBarManager, "Format");
			imageList = new ImageList(components);
			tabControl = new TabControlAdv();
			designTab = new TabPageAdv();
			designer = new ReportDesigner();
			serverTab = new TabPageAdv();
			serverScriptEditControl = new MetascriptEditControl();
			previewTab = new TabPageAdv();
			viewer = new ReportViewer();
			dataTab = new TabPageAdv();
			grid = new RallaVikGrid();
			outputTab = new TabPageAdv();
			outputEditControl = new MetascriptEditControl();
			clientTab = new TabPageAdv();
			saveFileDialog = new SaveFileDialog();
			colorDialog = new ColorDialog();
			fontDialog = new FontDialog();
			progressBar = new CommsProgressBar();
			((ISupportInitialize) childBarManager).BeginInit();
			((ISupportInitialize) tabControl).BeginInit();
			tabControl.SuspendLayout();
			designTab.SuspendLayout();
			serverTab.SuspendLayout();
			previewTab.SuspendLayout();
			dataTab.SuspendLayout();
			outputTab.SuspendLayout();
			SuspendLayout();

			// childBarManager
			childBarManager.BarPositionInfo = (MemoryStream) resources.GetObject("childBarManager.BarPositionInfo");
			childBarManager.Bars.Add(bar1);
			childBarManager.Bars.Add(alignmentBar);
			childBarManager.Bars.Add(positionBar);
			childBarManager.Bars.Add(mainMenuBar);
			childBarManager.Bars.Add(reportObjectsBar);
			childBarManager.Bars.Add(textBar);
			childBarManager.Bars.Add(bar2);
			childBarManager.Bars.Add(bar3);
			childBarManager.Categories.Add("File");
			childBarManager.Categories.Add("Edit");
			childBarManager.Categories.Add("Alignment");
			childBarManager.Categories.Add("Position and Size");
			childBarManager.Categories.Add("Report Objects");
			childBarManager.Categories.Add("Text");
			childBarManager.Categories.Add("Format");
			childBarManager.Categories.Add("View");
			childBarManager.Categories.Add("Insert");
			childBarManager.Categories.Add("Export");
			childBarManager.CurrentBaseFormType = "System.Windows.Forms.Form";
			childBarManager.Form = this;
			childBarManager.FormName = "Reports";
			childBarManager.ImageList = imageList;
			childBarManager.Items.AddRange(new BarItem[] {
				pointerItem, closeItem, labelItem, saveItem, textBoxItem, saveAsItem, checkBoxItem, pageSetupItem,
				pictureItem, printPreviewItem, shapeItem, alignToGridItem, lineItem, alignLeftItem, richTextBoxItem,
				alignCenterItem, subReportItem, alignRightItem, pageBreakItem, alignTop, barCodeItem, alignMiddleItem,
				reportInfoBarItem, alignBottomItem, chartItem, makeSameWidthItem, chartDataItem, makeSameHeight,
				makeSameSize, spaceHorizitem, increaseHorSpaceItem, decreaseHorSpaceItem, removeHorSpaceItem,
				spaceVertItem, increaseVertSpaceItem, decreaseVertSpaceItem, removeVertSpaceItem, fileItem,
				bringForwardItem, sendBackItem, boldItem, italicItem, underlineItem, leftAlignItem, centerAlignItem,
				rightAlignItem, bulletsItem, decreaseIndentItem, increaseIndentItem, parentBarItem1, undoItem,
				redoItem, cutItem, copyItem, pasteItem, deleteItem, lockItem, parentBarItem2, parentBarItem3,
				parentBarItem4, parentBarItem5, parentBarItem6, parentBarItem7, justifiedAlignItem, borderItem,
				viewGridItem, snapToGridItem, parentBarItem8, reportHfItem, pageHfItem, groupHfitem,
				reorderGroupsItem, reportSettingsItem, editDataSourceItem, backColorItem, foreColorItem, fontItem,
				parentBarItem9, serverItem, serverSaveAsItem, parentBarItem10, exportPdfItem, exportRtfItem,
				exportExcelItem, exportTextItem, exportHtmlItem});
			childBarManager.LargeImageList = imageList;

			// bar1
			bar1.BarName = "File";
			bar1.Items.AddRange(new BarItem[] {saveItem, saveAsItem, pageSetupItem, printPreviewItem});
			bar1.Manager = childBarManager;

			SetUpItem(saveItem, 0, "Save", "Save", 1, null, SaveReport);
			SetUpItem(saveAsItem, 0, "Save As ...", "Save As...", 2, null, SaveFileAs);
			saveAsItem.Shortcut = Shortcut.CtrlA;
			SetUpItem(pageSetupItem, 0, "Page Setup ...", "Page Setup...", 3, null, PageSetup);
			SetUpItem(printPreviewItem, 0, "Print Preview", "Print Preview", -1, null, PrintPreview);
			printPreviewItem.Image = (ImageExt) resources.GetObject("printPreviewItem.Image");
			printPreviewItem.Shortcut = Shortcut.F5;

			// alignmentBar
			alignmentBar.BarName = "Alignment";
			alignmentBar.Items.AddRange(new BarItem[] {
				alignToGridItem, alignLeftItem, alignCenterItem, alignRightItem, alignTop, alignMiddleItem, alignBottomItem});
			alignmentBar.Manager = childBarManager;
			alignmentBar.MenuItemMergeOrder = 2;

			SetUpItem(alignToGridItem, 2, "Align to Grid", "Align to Grid", 26, "FormatAlignToGrid", HandleDesignerAction);
			SetUpItem(alignLeftItem, 2, "Align Left", "Align Left", 23, "FormatAlignLeft", HandleDesignerAction);
			SetUpItem(alignCenterItem, 2, "Align Center", "Align Center", 22, "FormatAlignCenter", HandleDesignerAction);
			SetUpItem(alignRightItem, 2, "Align Right", "Align Right", 25, "FormatAlignRight", HandleDesignerAction);
			SetUpItem(alignTop, 2, "Align Top", "Align Top", 27, "FormatAlignTop", HandleDesignerAction);
			SetUpItem(alignMiddleItem, 2, "Align Middle", "Align Middle", 24, "FormatAlignMiddle", HandleDesignerAction);
			SetUpItem(alignBottomItem, 2, "Align Bottom", "Align Bottom", 21, "FormatAlignBottom", HandleDesignerAction);

			// positionBar
			positionBar.BarName = "Position and Size";
			positionBar.Items.AddRange(new BarItem[] {
				makeSameWidthItem, makeSameHeight, makeSameSize, spaceHorizitem, increaseHorSpaceItem,
				decreaseHorSpaceItem, spaceVertItem, increaseVertSpaceItem, decreaseVertSpaceItem});
			positionBar.Manager = childBarManager;
			positionBar.MenuItemMergeOrder = 3;

			SetUpItem(makeSameWidthItem, 3, "Make Same Width", "Make Same Width", 49, "FormatSizeSameWidth", HandleDesignerAction);
			SetUpItem(makeSameHeight, 3, "Make Same Height", "Make Same Height", 48, "FormatSizeSameHeight", HandleDesignerAction);
			SetUpItem(makeSameSize, 3, "Make Same Size", "Make Same Size", 47, "FormatSizeBoth", HandleDesignerAction);
			SetUpItem(spaceHorizitem, 3, "Space Horizontally", "Space Horizontally", 37, "FormatSpaceEquallyHorizontal", HandleDesignerAction);
			SetUpItem(increaseHorSpaceItem, 3, "Increase Horizontal Space", "Increase Horizontal Space", 38, "FormatSpaceIncreaseHorizontal", HandleDesignerAction);
			SetUpItem(decreaseHorSpaceItem, 3, "Decrease Horizontal Space", "Decrease Horizontal Space", 36, "FormatSpaceDecreaseHorizontal", HandleDesignerAction);
			SetUpItem(spaceVertItem, 3, "Space Vertically", "Space Vertically", 52, "FormatSpaceEquallyVertical", HandleDesignerAction);
			SetUpItem(increaseVertSpaceItem, 3, "Increase Vertical Space", "Increase Vertical Space", 53, "FormatSpaceIncreaseVertical", HandleDesignerAction);
			SetUpItem(decreaseVertSpaceItem, 3, "Decrease Vertical Space", "Decrease Vertical Space", 53, "FormatSpaceDecreaseVertical", HandleDesignerAction);

			// mainMenuBar
			mainMenuBar.BarName = "Main Menu";
			mainMenuBar.BarStyle = (BarStyle) 115;
			mainMenuBar.Items.AddRange(new BarItem[] {fileItem, parentBarItem1, parentBarItem3, parentBarItem8, parentBarItem2});
			mainMenuBar.Manager = childBarManager;

			// File menu
			SetUpItem(fileItem, 0, "&File", "&File", -1, null, null);
			fileItem.Items.AddRange(new BarItem[] {
				closeItem, serverItem, saveItem, saveAsItem, parentBarItem10, pageSetupItem, printPreviewItem});
			fileItem.SeparatorIndices.AddRange(new int[] {1, 2, 5});

			SetUpItem(closeItem, 0, "Close", "Close", 0, null, HandleCloseClick);

			SetUpItem(serverItem, 0, "Server", "Server", -1, null, null);
			serverItem.Items.AddRange(new BarItem[] {serverSaveAsItem});

			SetUpItem(serverSaveAsItem, 0, "Save As...", "Save As...", 98, null, HandleServerSaveAs);
			serverSaveAsItem.Shortcut = Shortcut.CtrlShiftA;

			SetUpItem(parentBarItem10, 0, "Export", "Export", -1, null, null);
			parentBarItem10.Items.AddRange(new BarItem[] {
				exportPdfItem, exportRtfItem, exportExcelItem, exportTextItem, exportHtmlItem});

			SetUpItem(exportPdfItem, 9, "Export to PDF...", "Export to PDF...", 102, null, HandleExportPdf);
			SetUpItem(exportRtfItem, 9, "Export to RTF...", "Export to RTF...", 103, null, HandleExportRtf);
			SetUpItem(exportExcelItem, 9, "Export to Excel...", "Export to Excel...", 100, null, HandleExportExcel);
			SetUpItem(exportTextItem, 9, "Export to Text...", "Export to Text...", 104, null, HandleExportText);
			SetUpItem(exportHtmlItem, 9, "Export to HTML...", "Export to HTML...", 101, null, HandleExportHtml);

			// Edit menu
			SetUpItem(parentBarItem1, 1, "Edit", "Edit", -1, null, null);
			parentBarItem1.Items.AddRange(new BarItem[] {
				undoItem, redoItem, cutItem, copyItem, pasteItem, deleteItem, reorderGroupsItem,
				reportSettingsItem, editDataSourceItem, chartDataItem});
			parentBarItem1.SeparatorIndices.AddRange(new int[] {2, 6});

			SetUpItem(undoItem, 1, "Undo", "Undo", 6, "EditUndo", HandleDesignerAction);
			SetUpItem(redoItem, 1, "Redo", "Redo", 7, "EditRedo", HandleDesignerAction);
			SetUpItem(cutItem, 1, "Cut", "Cut", 8, "EditCut", HandleDesignerAction);
			SetUpItem(copyItem, 1, "Copy", "Copy", 9, "EditCopy", HandleDesignerAction);
			SetUpItem(pasteItem, 1, "Paste", "Paste", 10, "EditPaste", HandleDesignerAction);
			SetUpItem(deleteItem, 1, "Delete", "Delete", 11, "EditDelete", HandleDesignerAction);
			SetUpItem(reorderGroupsItem, 1, "Reorder Groups", "Reorder Groups", 92, "ReorderGroups", HandleDesignerAction);
			SetUpItem(reportSettingsItem, 1, "Report Settings", "Report Settings", 93, "ReportSettings", HandleDesignerAction);
			SetUpItem(editDataSourceItem, 1, "Edit Data Source", "Edit Data Source", 94, null, HandleEditDataSource);
			SetUpItem(chartDataItem, 4, "Chart Data...", "Chart Data...", 99, null, HandleChartDataEdit);

			// View menu
			SetUpItem(parentBarItem3, 7, "View", "View", -1, null, null);

			// Insert menu
			SetUpItem(parentBarItem8, 8, "Insert", "Insert", -1, null, null);
			parentBarItem8.Items.AddRange(new BarItem[] {
				labelItem, textBoxItem, richTextBoxItem, checkBoxItem, pictureItem, shapeItem, lineItem,
				subReportItem, pageBreakItem, reportInfoBarItem, barCodeItem, chartItem, reportHfItem,
				pageHfItem, groupHfitem});
			parentBarItem8.SeparatorIndices.AddRange(new int[] {0, 4, 7, 12});

			SetUpItem(labelItem, 4, "Label", "Label", 60, null, HandleToolSelection);
			SetUpItem(textBoxItem, 4, "TextBox", "Text Box", 71, null, HandleToolSelection);
			SetUpItem(richTextBoxItem, 4, "RichTextBox", "Rich Text Box", 65, null, HandleToolSelection);
			SetUpItem(checkBoxItem, 4, "CheckBox", "Check Box", 55, null, HandleToolSelection);
			SetUpItem(pictureItem, 4, "Picture", "Picture", 80, null, HandleToolSelection);
			SetUpItem(shapeItem, 4, "Shape", "Shape", 68, null, HandleToolSelection);
			SetUpItem(lineItem, 4, "Line", "Line", 61, null, HandleToolSelection);
			SetUpItem(subReportItem, 4, "SubReport", "Sub Report", 69, null, HandleToolSelection);
			SetUpItem(pageBreakItem, 4, "PageBreak", "Page Break", 63, null, HandleToolSelection);
			SetUpItem(reportInfoBarItem, 4, "ReportInfo", "Report Info", 105, null, HandleToolSelection);
			SetUpItem(barCodeItem, 4, "Barcode", "Barcode", 54, null, HandleToolSelection);
			SetUpItem(chartItem, 4, "ChartControl", "Chart", 79, null, HandleToolSelection);
			SetUpItem(reportHfItem, 8, "Report Header/Footer", "Report Header/Footer", -1, "InsertReportHF", HandleDesignerAction);
			SetUpItem(pageHfItem, 8, "Page Header/Footer", "Page Header/Footer", -1, "InsertPageHF", HandleDesignerAction);
			SetUpItem(groupHfitem, 8, "Group Header/Footer", "Group Header/Footer", -1, "InsertGroupHF", HandleDesignerAction);

			// Format menu
			SetUpItem(parentBarItem2, 6, "Format", "Format", -1, null, null);
			parentBarItem2.Items.AddRange(new BarItem[] {
				parentBarItem4, parentBarItem5, parentBarItem6, parentBarItem7, parentBarItem9, backColorItem,
				foreColorItem, fontItem, bringForwardItem, sendBackItem, viewGridItem, snapToGridItem, lockItem,
				borderItem});
			parentBarItem2.SeparatorIndices.AddRange(new int[] {5, 8, 10, 12});

			SetUpItem(parentBarItem4, 6, "Align", "Align", -1, null, null);
			parentBarItem4.Items.AddRange(new BarItem[] {
				alignLeftItem, alignCenterItem, alignRightItem, alignTop, alignMiddleItem, alignBottomItem, alignToGridItem});
			parentBarItem4.SeparatorIndices.AddRange(new int[] {3, 6});

			SetUpItem(parentBarItem5, 6, "Size", "Size", -1, null, null);
			parentBarItem5.Items.AddRange(new BarItem[] {makeSameWidthItem, makeSameHeight, makeSameSize});

			SetUpItem(parentBarItem6, 6, "Horizontal Spacing", "Horizontal Spacing", -1, null, null);
			parentBarItem6.Items.AddRange(new BarItem[] {
				spaceHorizitem, increaseHorSpaceItem, decreaseHorSpaceItem, removeHorSpaceItem});

			SetUpItem(removeHorSpaceItem, 3, "Remove Horizontal Space", "Remove Horizontal Space", -1, "FormatSpaceRemoveHorizontal", HandleDesignerAction);

			SetUpItem(parentBarItem7, 6, "Vertical Spacing", "Vertical Spacing", -1, null, null);
			parentBarItem7.Items.AddRange(new BarItem[] {
				spaceVertItem, increaseVertSpaceItem, decreaseVertSpaceItem, removeVertSpaceItem});

			SetUpItem(removeVertSpaceItem, 3, "Remove Vertical Space", "Remove Vertical Space", -1, "FormatSpaceRemoveVertical", HandleDesignerAction);

			SetUpItem(parentBarItem9, 6, "Text", "Text", -1, null, null);
			parentBarItem9.Items.AddRange(new BarItem[] {
				boldItem, italicItem, underlineItem, leftAlignItem, centerAlignItem, rightAlignItem,
				justifiedAlignItem, bulletsItem, decreaseIndentItem, increaseIndentItem});
			parentBarItem9.SeparatorIndices.AddRange(new int[] {3, 7});

			SetUpItem(boldItem, 5, "Bold", "Bold", 77, "FormatFontBold", HandleDesignerAction);
			SetUpItem(italicItem, 5, "Italic", "Italic", 78, "FormatFontItalic", HandleDesignerAction);
			SetUpItem(underlineItem, 5, "Underline", "Underline", 76, "FormatFontUnderline", HandleDesignerAction);
			SetUpItem(leftAlignItem, 5, "Left Align", "Left Align", 73, "FormatTextAlignLeft", HandleDesignerAction);
			SetUpItem(centerAlignItem, 5, "Center Align", "Center Align", 74, "FormatTextAlignCenter", HandleDesignerAction);
			SetUpItem(rightAlignItem, 5, "Right Align", "Right Align", 75, "FormatTextAlignRight", HandleDesignerAction);
			SetUpItem(justifiedAlignItem, 5, "Justified Align", "Justified Align", 82, "FormatTextAlignJustify", HandleDesignerAction);
			SetUpItem(bulletsItem, 5, "Bullets", "Bullets", 32, "FormatRTFBullets", HandleDesignerAction);
			SetUpItem(decreaseIndentItem, 5, "Decrease Indent", "Decrease Indent", 44, "FormatRTFOutdent", HandleDesignerAction);
			SetUpItem(increaseIndentItem, 5, "Increase Indent", "Increase Indent", 39, "FormatRTFIndent", HandleDesignerAction);
			SetUpItem(backColorItem, 5, "Background Color", "Background Color", 95, null, HandleBackgroundColor);
			SetUpItem(foreColorItem, 5, "Foreground Color", "Foreground Color", 96, null, HandleForegroundColor);
			SetUpItem(fontItem, 5, "Font", "Font", 97, null, HandleFont);
			SetUpItem(bringForwardItem, 6, "Bring Forward", "Bring To Forward", 31, "FormatOrderBringToFront", HandleDesignerAction);
			SetUpItem(sendBackItem, 6, "Send Back", "Send To Back", 46, "FormatOrderSendToBack", HandleDesignerAction);
			SetUpItem(viewGridItem, 6, "Grid", "Grid", 90, "ViewGrid", ToggleGrid);
			SetUpItem(snapToGridItem, 6, "Snap To Grid", "Snap To Grid", 91, "", ToggleSnapToGrid);
			SetUpItem(lockItem, 6, "Lock", "Lock", 81, "", ToggleLock);
			SetUpItem(borderItem, 6, "Border", "Border", 88, "FormatBorder", HandleDesignerAction);

			// reportObjectsBar
			reportObjectsBar.BarName = "Report Objects";
			reportObjectsBar.Items.AddRange(new BarItem[] {
				pointerItem, labelItem, textBoxItem, checkBoxItem, pictureItem, shapeItem, lineItem,
				richTextBoxItem, subReportItem, pageBreakItem, reportInfoBarItem, barCodeItem, chartItem,
				chartDataItem});
			reportObjectsBar.Manager = childBarManager;
			reportObjectsBar.MenuItemMergeOrder = 1;

			pointerItem.CategoryIndex = 4;
			pointerItem.Checked = true;
			SetUpItem(pointerItem, 4, "Pointer", "Pointer", 67, null, HandleToolSelection);

			// textBar
			textBar.BarName = "Text";
			textBar.Items.AddRange(new BarItem[] {
				boldItem, italicItem, underlineItem, leftAlignItem, centerAlignItem, rightAlignItem,
				justifiedAlignItem, bulletsItem, decreaseIndentItem, increaseIndentItem, backColorItem,
				foreColorItem, fontItem});
			textBar.Manager = childBarManager;
			textBar.MenuItemMergeOrder = 4;

			// bar2
			bar2.BarName = "Edit";
			bar2.Items.AddRange(new BarItem[] {undoItem, redoItem, cutItem, copyItem, pasteItem, deleteItem});
			bar2.Manager = childBarManager;

			// bar3
			bar3.BarName = "Format";
			bar3.Items.AddRange(new BarItem[] {
				bringForwardItem, sendBackItem, viewGridItem, snapToGridItem, lockItem, borderItem});
			bar3.Manager = childBarManager;

			// imageList
			imageList.ImageStream = (ImageListStreamer) resources.GetObject("imageList.ImageStream");
			imageList.TransparentColor = Color.Transparent;
			for (int index = 0; index < 105; index++)
				imageList.Images.SetKeyName(index, "");
			imageList.Images.SetKeyName(105, "document_info.ico");

			// tabControl
			tabControl.Alignment = TabAlignment.Bottom;
			tabControl.Controls.Add(designTab);
			tabControl.Controls.Add(serverTab);
			tabControl.Controls.Add(previewTab);
			tabControl.Controls.Add(dataTab);
			tabControl.Controls.Add(outputTab);
			tabControl.Controls.Add(clientTab);
			tabControl.Dock = DockStyle.Fill;
			tabControl.FocusOnTabClick = false;
			tabControl.Location = new Point(0, 0);
			tabControl.Name = "tabControl";
			tabControl.Size = new Size(648, 548);
			tabControl.TabIndex = 4;
			tabControl.TabStyle = typeof (TabRenderer2D);
			tabControl.SelectedIndexChanged += HandleTabChange;

			// designTab
			designTab.Controls.Add(designer);
			designTab.Location = new Point(1, 2);
			designTab.Name = "designTab";
			designTab.Size = new Size(645, 524);
			designTab.TabIndex = 1;
			designTab.Text = "Design";
			designTab.ThemesEnabled = false;

			// designer
			designer.Dock = DockStyle.Fill;
			designer.IsDirty = false;
			designer.Location = new Point(0, 0);
			designer.LockControls = false;
			designer.Name = "designer";
			designer.PropertyGrid = null;
			designer.ReportTabsVisible = false;
			designer.ShowDataSourceIcon = true;
			designer.Size = new Size(645, 524);
			designer.TabIndex = 0;
			designer.Toolbox = (IToolboxService) null;
			designer.ToolBoxItem = null;
			designer.SelectionChanged += HandleSelectionChanged;
			designer.DataSourceIconClick += designer_DataSourceIconClick;
			designer.StatusChanged += HandleDesignerStatusChange;
			designer.LayoutChanged += HandleDesignerLayoutChange;

			// serverTab
			serverTab.Controls.Add(serverScriptEditControl);
			serverTab.Location = new Point(1, 2);
			serverTab.Name = "serverTab";
			serverTab.Size = new Size(645, 524);
			serverTab.TabIndex = 4;
			serverTab.Text = "Server Metascript";
			serverTab.ThemesEnabled = false;

			// serverScriptEditControl
			serverScriptEditControl.ConnectionHost = null;
			serverScriptEditControl.Dock = DockStyle.Fill;
			serverScriptEditControl.Location = new Point(0, 0);
			serverScriptEditControl.Name = "serverScriptEditControl";
			serverScriptEditControl.OutputPanelVisible = false;
			serverScriptEditControl.Size = new Size(645, 524);
			serverScriptEditControl.TabIndex = 0;
			serverScriptEditControl.MouseLeave += serverScriptEditControl_Leave;
			serverScriptEditControl.Leave += serverScriptEditControl_Leave;

			// previewTab
			previewTab.Controls.Add(viewer);
			previewTab.Location = new Point(1, 2);
			previewTab.Name = "previewTab";
			previewTab.Size = new Size(645, 524);
			previewTab.TabIndex = 1;
			previewTab.Text = "Preview";
			previewTab.ThemesEnabled = false;

			// viewer
			viewer.BackColor = SystemColors.Control;
			viewer.Dock = DockStyle.Fill;
			viewer.Location = new Point(0, 0);
			viewer.Name = "viewer";
			viewer.Size = new Size(645, 524);
			viewer.TabIndex = 0;

			// dataTab
			dataTab.Controls.Add(grid);
			dataTab.Location = new Point(1, 2);
			dataTab.Name = "dataTab";
			dataTab.Size = new Size(645, 524);
			dataTab.TabIndex = 5;
			dataTab.Text = "Data";
			dataTab.ThemesEnabled = false;

			// grid
			grid.Dock = DockStyle.Fill;
			grid.Location = new Point(0, 0);
			grid.Name = "grid";
			grid.Size = new Size(645, 524);
			grid.TabIndex = 0;

			// outputTab
			outputTab.Controls.Add(outputEditControl);
			outputTab.Location = new Point(1, 2);
			outputTab.Name = "outputTab";
			outputTab.Size = new Size(645, 524);
			outputTab.TabIndex = 2;
			outputTab.Text = "Output";
			outputTab.ThemesEnabled = false;

			// outputEditControl
			outputEditControl.ConnectionHost = null;
			outputEditControl.Dock = DockStyle.Fill;
			outputEditControl.Location = new Point(0, 0);
			outputEditControl.Name = "outputEditControl";
			outputEditControl.OutputPanelVisible = false;
			outputEditControl.Size = new Size(645, 524);
			outputEditControl.TabIndex = 0;

			// clientTab
			clientTab.Location = new Point(1, 2);
			clientTab.Name = "clientTab";
			clientTab.Size = new Size(645, 524);
			clientTab.TabIndex = 3;
			clientTab.Text = "Client Script";
			clientTab.ThemesEnabled = false;

			// saveFileDialog
			saveFileDialog.DefaultExt = "rep";
			saveFileDialog.Filter = "Report Templates (*.rep)|*.rep";
			saveFileDialog.Title = "Save Report Template As...";

			// colorDialog
			colorDialog.AnyColor = true;

			// progressBar
			progressBar.CancelButtonVisible = true;
			progressBar.Dock = DockStyle.Bottom;
			progressBar.Location = new Point(0, 548);
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(648, 18);
			progressBar.TabIndex = 6;
			progressBar.Visible = false;
			progressBar.VisibleAfterCompleted = false;
			progressBar.CancelButtonClicked += HandleCancelClick;

			// ReportEditor
			AutoScaleBaseSize = new Size(5, 13);
			ClientSize = new Size(648, 566);
			Controls.Add(tabControl);
			Controls.Add(progressBar);
			Icon = (Icon) resources.GetObject("$this.Icon");
			Name = "ReportEditor";
			Text = "ReportEditor";
			((ISupportInitialize) childBarManager).EndInit();
			((ISupportInitialize) tabControl).EndInit();
			tabControl.ResumeLayout(false);
			designTab.ResumeLayout(false);
			serverTab.ResumeLayout(false);
			previewTab.ResumeLayout(false);
			dataTab.ResumeLayout(false);
			outputTab.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
