using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Desktop.Modules.DataGrid;
using RallaVik.Desktop.Framework;
using RallaVik.Graphics.Design;
using RallaVik.Reports;
using RallaVik.Script;
using RallaVik.Vnc.Windows.Forms;
using RallaVik.Vnc.Protocol;
using RallaVik.Windows;
using RallaVik.Windows.SyncFusion;
using GraphicEditor = RallaVik.Studio.GraphicEditor;
using ReportEditor = RallaVik.Studio.ReportEditor;
using Metascript = RallaVik.Script.Metascript;

using Syncfusion.Runtime.Serialization;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Diagram.Controls;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using DataDynamics.ActiveReports.Design;

namespace RallaVik.Studio
{
  /// <summary>
  /// Main window of the studio application.
  /// </summary>
  public class RallaVikStudioForm : Form, IRallaVikConnectionHost
  {
	private const string RecentlyUsedFileServerSeparator = " -> ";

	private static RallaVikStudioForm mainForm = null;
	private static TextWriterTraceListener traceListener = null;

	private readonly TabbedMDIManager mdiManager;

	private BarItem aboutItem;
	private BarItem acceptItem;
	private BarItem activateGraphicsItem;
	private BarItem activateReportsItem;
	private ImageList barImageList;
	private MainFrameBarManager barManager;
	private BarItem closeAllItem;
	private System.Windows.Forms.Timer communicationTimer;
	private System.ComponentModel.IContainer components;
	private RallaVikConnection connection;
	private BarItem connectItem;
	private BarItem contentsItem;
	private DgtPartsControl dgtParts;
	private BarItem dgtPartsItem;
	private BarItem disconnectItem;
	private DockingManager dockingManager;
	private ParentBarItem editBarItem;
	private BarItem exitItem;
	private Bar fileBar;
	private ParentBarItem fileItem;
	private OverviewControl graphicOverviewControl;
	private ParentBarItem helpBarItem;
	private HelpProvider helpProvider;
	private BarItem indexItem;
	private List<string> initialFileList;
	private TcpListener listener = null;
	private Bar mainMenuBar;
	private BarItem newGraphicItem;
	private ParentBarItem newItem;
	private BarItem newMetascriptItem;
	private BarItem newReportItem;
	private OpenFileDialog openFileDialog;
	private BarItem openItem;
	private BarItem optionsBarItem;
	private BarItem overviewItem;
	private PropertyEditor propertyEditor;
	private ListBarItem recentFilesItem;
	private ParentBarItem recentFilesParentItem;
	private BarItem remoteOpenItem;
	private ReportExplorer reportExplorer;
	private BarItem reportExplorerItem;
	private BarItem searchItem;
	private ParentBarItem serverItem;
	private int untitledGraphicCount = 0;
	private int untitledScriptCount = 0;
	private ParentBarItem viewMenuItem;
	private BarItem viewPropItem;
	private BarItem vncConnectItem;
	private bool wasConnected;
	private ParentBarItem windowItem;
	private MdiListBarItem windowListItem;

	public RallaVikStudioForm()
	{
	  //
	  // Required for Windows Form Designer support
	  //
	  InitializeComponent();

	  mdiManager = new TabbedMDIManager();
	  mdiManager.AttachToMdiContainer(this);

	  barManager.RegisterMdiChildTypes(typeof(ReportEditor), typeof(VncForm),
	    typeof(StudioMetascriptEditor), typeof(GraphicEditor), typeof(DataGridForm));

	  DgtBitmapFileEditor.FileOk += HandleBitmapFileSelection;

	  ProductInfo.Macrodir = RallaVikStudioOptions.Singleton.Macrodir;
	  UpdateCommunicationMenuState();

	  MetascriptEditor.DefaultShowDataGridEnabled = true;

	  openFileDialog.Filter =
		"Graphic Files (*.dgt)|*.dgt|Metascripts (*.ms)|*.ms|" +
		"Report Templates (*.rep)|*.rep";
	  UpdateTitles();
	}


	#region Properties

	public IList<string> InitialFileList
	{
	  get
	  {
		if(initialFileList == null)
		{
		  initialFileList = new List<string>();
		}
		return initialFileList;
	  }
	}

	private bool AcceptingConnections
	{
	  get { return acceptItem.Checked; }
	  set
	  {
		acceptItem.Checked = value;
		UpdateConnectionItems(true);
		if(acceptItem.Checked && !Connection.IsOpen)
		{
		  Listener.Start();
		}
	  }
	}

	private TcpListener Listener
	{
	  get
	  {
		return (listener) ?? (listener = new TcpListener(IPAddress.Any, 48720));
	  }
	}

	#endregion

	#region Implementation of IRallaVikConnectionHost

	/// <summary>
	/// Gets the connection to the meta server used by the host.
	/// </summary>
	public RallaVikConnection Connection
	{
	  get { return connection; }
	}

	/// <summary>
	/// Tells the host to login to the meta server because its needed
	/// to proceed with the operation.
	/// </summary>
	public void LoginIfNeeded()
	{
	  HandleServerConnect(this, EventArgs.Empty);
	}

	public event EventHandler ConnectionChanged;

	protected void OnConnectionChanged(EventArgs e)
	{
	  if(ConnectionChanged != null) { ConnectionChanged(this, e); }
	}
	#endregion // Implementation of IRallaVikConnectionHost

	#region Form Implemenation

	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	static void Main(String[] args)
	{
	  if(!Debugger.IsAttached)
	  {
		Application.ThreadException +=
		  HandleApplicationThreadException;

		AppDomain.CurrentDomain.UnhandledException +=
		  ProcessUnhandledExceptions;
	  }

	  ProductInfo.IsRallaVik = true;
	  Application.EnableVisualStyles();
	  mainForm = new RallaVikStudioForm();
	  SyncfusionConnectionUtility.Initialize();

	  RallaVikStudio.InitializeLicensing();
	  RallaVik.Graphics.DgtModel.LicensedForSaves =
		RallaVikStudio.Graphics.CanSave;
	  Metascript.LicensedForSaves = true;

	  foreach(string arg in args)
	  {
		if(arg[0] == '-')
		{
		  string option = arg.Substring(1).ToLower();
		  if(option == "debug")
		  {
			ActivateDebugging();
		  }
		}
		else if(File.Exists(arg))
		{
		  mainForm.InitialFileList.Add(arg);
		}
	  }

	  Application.Run(mainForm);
	}

	private static void ActivateDebugging()
	{
	  if(RallaVikConnection.SerializationDebuggingWriter == null)
	  {
		RallaVikConnection.SerializationDebuggingIsOutput = true;
		try
		{
		  StreamWriter sw = new StreamWriter("studio.log");
		  RallaVikConnection.SerializationDebuggingWriter = sw;
		  traceListener = new TextWriterTraceListener(sw);
		  Trace.Listeners.Add(traceListener);
		  Trace.AutoFlush = true;
		}
		catch(IOException ex)
		{
		  Trace.WriteLine(
			"Exception occurred attempting to open the studio log file.");
		  Trace.WriteLine(ex);
		  Trace.WriteLine("Writing to a memory stream instead.");
		  RallaVikConnection.SerializationDebuggingWriter =
			new StreamWriter(new MemoryStream());
		}
	  }
	}

	void UpdateTitles()
	{
	  openFileDialog.Title = "Open a " + RallaVikStudio.Name + " File";
	  this.Text = RallaVikStudio.Name;
	}

	private void Disable(BarItem item)
	{
	  item.Enabled = false;
	  item.Visible = false;
	  barManager.RemoveReferencesToBarItem(item);
	}

	protected override void OnLoad(EventArgs e)
	{
	  base.OnLoad(e);
	  ReadLastAppState();
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
	  base.OnFormClosing(e);
	  SaveAppState();
	}

	void ReadLastAppState()
	{
	  RallaVikStudioOptions.LoadSingleton();

	  // Load the recently used files list
	  try
	  {
		object lastRecentFilesState =
		  AppStateSerializer.GetSingleton().DeserializeObject(
			recentFilesItem.ID);
		StringCollection lastRecentFiles =
		  lastRecentFilesState as StringCollection;
		if(lastRecentFiles != null)
		{
		  foreach(string file in lastRecentFiles)
		  {
			recentFilesItem.ChildCaptions.Add(file);
		  }
		}
	  }
	  catch(Exception ex)
	  {
		Console.WriteLine("Error reading recent files list.");
		Console.WriteLine(ex);
	  }

	  barManager.LoadBarState(AppStateSerializer.GetSingleton());
	}

	void SaveAppState()
	{
	  AppStateSerializer.GetSingleton().SerializeObject(
		recentFilesItem.ID, recentFilesItem.ChildCaptions, true);

	  barManager.SaveBarState(AppStateSerializer.GetSingleton());
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
	  if(disposing)
	  {
		if(components != null)
		{
		  components.Dispose();
		}

		if(this.connection != null)
		{
		  this.connection.Dispose();
		  this.connection = null;
		}
	  }

	  base.Dispose(disposing);
	}

	#endregion

	#region Control Event Hookups

	/// <summary>
	/// Initializes parts that aren't good candidates for the
	/// designer to handle correctly. Also displays the splash
	/// screen.
	/// </summary>
	private void LoadProcessing(object sender, EventArgs e)
	{
	  reportExplorer = new ReportExplorer();
	  reportExplorer.Text = "Report Explorer";
	  dockingManager.SetDockLabel(reportExplorer, "Report");
	  dockingManager.SetEnableDocking(reportExplorer, true);

	  propertyEditor.PropertyGrid.CommandsVisibleIfAvailable = false;

	  // Start with the report explorer hidden.
	  dockingManager.SetDockVisibility(reportExplorer, false);

	  UpdateLicensedMenuStatus();

	  if(!Debugger.IsAttached)
	  {
		AboutForm aboutDialog = new AboutForm();
		aboutDialog.ShowSplash();
	  }

	  foreach(string initialFile in InitialFileList)
	  {
		OpenFile(initialFile);
	  }
	}

	/// <summary>
	/// Displays the about box.
	/// </summary>
	private void DisplayAboutBox(Object sender, EventArgs e)
	{
	  AboutForm aboutDialog = new AboutForm();
	  aboutDialog.ShowDialog();
	}

	/// <summary>
	/// Terminates the program.
	/// </summary>
	private void ExitApplication(Object sender, EventArgs e)
	{
	  foreach(Form child in mdiManager.MdiChildren)
	  {
		child.Close();
	  }
	  if(mdiManager.MdiChildren.Length == 0)
	  {
		Close();
	  }
	}

	/// <summary>
	/// Opens a document selected by the user.
	/// </summary>
	private void OpenFile(Object sender, EventArgs e)
	{
	  DialogResult result = openFileDialog.ShowDialog();
	  if(result == DialogResult.OK)
	  {
		string path = openFileDialog.FileName;
		OpenFile(path);
	  }
	}

	/// <summary>
	/// Opens a specified file.
	/// </summary>
	/// <param name="fileName">The local path or the server and path of the file.</param>
	public void OpenFile(string fileName)
	{
	  // First, activate the form if its already being edited
	  foreach(Form child in mdiManager.MdiChildren)
	  {
		IStudioFileEditor editor = child as IStudioFileEditor;
		if((editor != null) && MatchesFile(editor.EditedFile, fileName))
		{
		  ActivateMdiChild(child);
		  return;
		}
	  }

	  // Second, deal with a new file
	  string extension = string.Empty;
	  int extPos = fileName.LastIndexOf('.');
	  if(extPos >= 0)
	  {
		extension = fileName.Substring(extPos);
	  }

	  if(extension == ".ms")
	  {
		OpenMetascript(fileName);
	  }
	  else if(extension == ".dgt")
	  {
		IFile file = GetFile(fileName);
		if(file != null)
		{
		  GraphicEditor editor = new GraphicEditor(this, file, true);
		  if(editor.CanBeDisplayed)
		  {
			Add(editor, true);
		  }
		}
	  }
	  else if(extension == ".rep")
	  {
		OpenReport(fileName);
	  }
	  else
	  {
		string errorMessage = "Files with a " + extension +
		  " extension are not supported by ";
		errorMessage += RallaVikStudio.Name + ".";
		MessageBox.Show(errorMessage, "Note:",
		  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	  }
	}

	private static bool MatchesFile(IFile file, string path)
	{
	  if(file == null)
	  {
		return false;
	  }

	  int seperatorPos = path.IndexOf(RecentlyUsedFileServerSeparator);
	  if(seperatorPos < 0)
	  {
		if(file.IsLocal)
		{
		  try
		  {
			path = Path.GetFullPath(path);
			string filePath = Path.GetFullPath(file.FileName);
			return path == filePath;
		  }
		  catch
		  {
			// catches errors like invalid characters in path, etc.
			return false;
		  }
		}
		else
		{
		  return false;
		}
	  }
	  else
	  {
		string server = path.Substring(0, seperatorPos).Trim();
		string filePath = path.Substring(
		  seperatorPos + RecentlyUsedFileServerSeparator.Length).Trim();
		return (file.ServerAddress == server) &&
		  (file.FileName == filePath);
	  }
	}

	IFile GetFile(string path)
	{
	  int seperatorPos = path.IndexOf(RecentlyUsedFileServerSeparator);
	  if(seperatorPos < 0)
	  {
		return new LocalFile(path);
	  }

	  string host = path.Substring(0, seperatorPos).Trim();
	  string filePath = path.Substring(
		seperatorPos + RecentlyUsedFileServerSeparator.Length);
	  if(Connection.ServerAddress != host)
	  {
		// Disconnect from the old server and connect to the new one
		Connection.Close();
		Connection.ServerAddress = host;
	  }

	  if(!Connection.LoggedIn)
	  {
		LoginForm loginDialog = new LoginForm();
		loginDialog.Login(Connection);
	  }
	  UpdateConnectionItems(true);

	  if(Connection.LoggedIn)
	  {
		return new RemoteFile(Connection, filePath);
	  }
	  return null;
	}

	private void OpenMetascript(string filename)
	{
	  IFile file = GetFile(filename);
	  if(file != null)
	  {
		StudioMetascriptEditor editor =
		  new StudioMetascriptEditor(this);
		try
		{
		  editor.Edit(file);
		  editor.Text = file.Title;
		}
		catch(Exception ex)
		{
		  string msg = "The metascript file " + filename +
			" failed to be opened:" + Environment.NewLine + ex.Message;
		  MessageBox.Show(msg, "Metascript File Open Error",
			MessageBoxButtons.OK, MessageBoxIcon.Error);
		  return;
		}

		AddRecentlyUsedFile(file);
		Show(editor);
	  }
	}

	private void OpenReport(string filename)
	{
	  IFile file = GetFile(filename);
	  if(file != null)
	  {
		ReportEditor editor;
		try
		{
		  editor = new ReportEditor(this, file);
		  editor.StartFileOpen();
		}
		catch(Exception ex)
		{
		  StringWriter err = new StringWriter();
		  err.WriteLine(
			"The report file " + filename + " failed to be opened:");
		  err.WriteLine(ex.Message);
		  if(ex.InnerException != null)
		  {
			err.WriteLine(ex.InnerException.Message);
		  }
		  MessageBox.Show(err.ToString(), "Report File Open Error",
			MessageBoxButtons.OK, MessageBoxIcon.Error);
		  return;
		}

		if(editor.CanBeDisplayed)
		{
		  Show(editor);
		  AddRecentlyUsedFile(file);
		}
	  }
	}

	private void AddRecentlyUsedFile(IFile file)
	{
	  string path;
	  if(file.IsLocal)
	  {
		path = file.FileName;
	  }
	  else
	  {
		path = file.ServerAddress + RecentlyUsedFileServerSeparator +
		  file.FileName;
	  }

	  StringCollection recentFiles = recentFilesItem.ChildCaptions;
	  if(!recentFiles.Contains(path))
	  {
		if(recentFiles.Count >= RallaVikStudio.MaxRecentlyUsedFileCount)
		{
		  recentFiles.RemoveAt(0);
		}
		recentFiles.Add(path);
	  }
	}

	/// <summary>
	/// Updates the docked tool windows for the newly activated editor.
	/// </summary>
	private void EditorWindowActivated(object sender, EventArgs e)
	{
	  GraphicEditor graphicEditor =
		ActiveMdiChild as GraphicEditor;
	  StudioMetascriptEditor metascriptEditor =
		ActiveMdiChild as StudioMetascriptEditor;
	  ReportEditor reportEditor = ActiveMdiChild as ReportEditor;

	  if(graphicEditor != null)
	  {
		if(graphicEditor.CurrentlyOpeningFile)
		{
		  // Temporarily disable the property editor until
		  // the file is opened and the model is valid.
		  propertyEditor.Diagram = null;
		  graphicEditor.FileLoaded += HandleGraphicFileLoaded;
		}
		else
		{
		  propertyEditor.Diagram = graphicEditor.Diagram;
		}
		if(dockingManager.GetDockVisibility(graphicOverviewControl))
		{
		  graphicOverviewControl.Model = graphicEditor.Diagram.Model;
		  graphicOverviewControl.View = graphicEditor.Diagram.View;
		}
		reportExplorer.ReportDesigner = null;
	  }
	  else if(reportEditor != null)
	  {
		propertyEditor.Diagram = null;
		propertyEditor.PropertyGrid.SelectedObject =
		  reportEditor.Selection;
		reportExplorer.ReportDesigner = reportEditor.Designer;
	  }
	  else if(metascriptEditor != null)
	  {
		propertyEditor.Diagram = null;
		propertyEditor.PropertyGrid.SelectedObject = null;
		reportExplorer.ReportDesigner = null;
	  }
	  else
	  {
		propertyEditor.Diagram = null;
		propertyEditor.PropertyGrid.SelectedObject = null;
		reportExplorer.ReportDesigner = null;
	  }
	}

	private void NewGraphic(object sender, EventArgs e)
	{
	  LocalFile file = new LocalFile(GetNextUntitledDgt());
	  GraphicEditor graphicEditor = new GraphicEditor(this, file, false);
	  Add(graphicEditor, false);
	}

	private void Add(GraphicEditor editor, bool addToRecentFiles)
	{
	  if(editor.Metafile != null)
	  {
		editor.Closed += HandleGraphicEditorClosed;
		editor.SaveOccurred += HandleGraphicFileSaved;
		editor.MdiParent = this;
		editor.Show();

		if(addToRecentFiles)
		{
		  AddRecentlyUsedFile(editor.Metafile);
		}
	  }
	  else
	  {
		editor.Dispose();
	  }
	}

	private void HandleCloseAllDocuments(object sender, EventArgs e)
	{
	  foreach(Form child in mdiManager.MdiChildren)
	  {
		child.Close();
	  }
	  propertyEditor.SetSelectedObject(null);
	  propertyEditor.Diagram = null;
	}

	private void HandleFileMenuPopup(object sender, EventArgs e)
	{
	  recentFilesParentItem.Enabled =
		(recentFilesItem.ChildCaptions.Count > 0);
	}

	private void HandleWindowMenuPopup(object sender, EventArgs e)
	{
	  int othersOpen = 0;
	  foreach(Form child in mdiManager.MdiChildren)
	  {
		if(child != sender)
		{
		  othersOpen++;
		}
	  }
	  closeAllItem.Enabled = (othersOpen > 0);
	}

	private void HandleRecentFileClick(object sender, EventArgs e)
	{
	  ListBarItemClickedEventArgs lbArgs = e as ListBarItemClickedEventArgs;
	  if(lbArgs != null)
	  {
		string path = recentFilesItem.ChildCaptions[lbArgs.IndexClicked];
		OpenFile(path);
	  }
	}

	private static void HandleApplicationThreadException(
	  object sender, ThreadExceptionEventArgs args)
	{
	  ReportException(args.Exception);
	}

	private static void ProcessUnhandledExceptions(object sender,
	  UnhandledExceptionEventArgs args)
	{
	  ReportException(args.ExceptionObject);
	}

	private static void ReportException(object exceptionObject)
	{
	  // Copy the error report to the clipboard and notify the user.
	  StringWriter report = new StringWriter();
	  Exception ex = exceptionObject as Exception;
	  if(ex is Syncfusion.Windows.Forms.Diagram.BoundaryConstraintException)
	  {
		// A bounds constraint failure is reported without terminating.
		MessageBox.Show("The drawing action failed because of a " +
		  "drawing bounds constraint.", "Bounds Constraint");
		return;
	  }
	  report.WriteLine("Internal Program Error:");
	  if(ex != null) report.WriteLine(ex.Message);
	  report.WriteLine(RallaVikStudio.Name + " will terminate.");
	  report.WriteLine();
	  report.WriteLine("The Windows clipboard now contains additional error information");
	  report.WriteLine("that can be emailed to support@vendor.example. Please also");
	  report.WriteLine("describe how to reproduce the problem and attach any DGT or");
	  report.WriteLine("or metascript files that are relevant.");
	  string summary = report.ToString();

	  report.WriteLine();
	  report.WriteLine("Current Date: " + DateTime.Now.ToLongDateString());
	  report.WriteLine("Current Time: " + DateTime.Now.ToLongTimeString());
	  report.WriteLine("Machine Name: " + Environment.MachineName);
	  report.WriteLine("OS Version:   " + Environment.OSVersion);
	  report.WriteLine("CLR Version:  " + Environment.Version);
	  report.WriteLine("Current Dir:  " + Environment.CurrentDirectory);
#if !FXCOP
	  report.WriteLine("Working Set:  " + Environment.WorkingSet);
#endif
	  if(ex != null)
	  {
		report.WriteLine();
		report.WriteLine("Exception Details:");
		report.WriteLine(ex);
		report.WriteLine();
	  }

	  try
	  {
		Clipboard.SetDataObject(report.ToString(), true);
	  }
	  catch(Exception clipboardException)
	  {
		// ignore in case the clipboard is locked by another process
		Trace.WriteLine(
		  "Clipboard.SetDataObject call failed: " + clipboardException);
	  }

	  // The message box indicates that the application will terminate.
	  // Therefore we make sure to write the report to the debugging log file
	  // if one was being used.
	  TextWriter debuggingWriter =
		RallaVikConnection.SerializationDebuggingWriter;
	  if(debuggingWriter != null)
	  {
		debuggingWriter.WriteLine(report);
		debuggingWriter.Flush();
	  }

	  MessageBox.Show(summary, "Error", MessageBoxButtons.OK,
		MessageBoxIcon.Error);
	  if(mainForm != null)
	  {
		mainForm.Close();
	  }
	  else
	  {
		Application.Exit();
	  }
	}

	private void DisplayOptions(object sender, EventArgs e)
	{
	  RallaVikStudioOptionsForm optionsForm =
		new RallaVikStudioOptionsForm();
	  optionsForm.ShowDialog();
	  dgtParts.UpdatePartsDefinitionIfNeeded();
	  foreach(Form child in mdiManager.MdiChildren)
	  {
		GraphicEditor graphicEditor = child as GraphicEditor;
		if(graphicEditor != null)
		{
		  graphicEditor.UpdateFromSettings();
		}
	  }
	}

	private void HandleGraphicEditorClosed(object sender, EventArgs e)
	{
	  GraphicEditor editor = (GraphicEditor) sender;
	  if(propertyEditor.Diagram == editor.Diagram)
	  {
		propertyEditor.SetSelectedObject(null);
		propertyEditor.Diagram = null;
	  }

	  if((graphicOverviewControl.Model == editor.Diagram.Model) ||
		 (graphicOverviewControl.View == editor.Diagram.View))
	  {
		// If we were showing the overview for the graphic being closed, then clear the overview.
		graphicOverviewControl.View = null;
		graphicOverviewControl.Model = null;
		graphicOverviewControl.Refresh(); // Forces a redraw of the control to clear out the previous image
	  }
	  editor.Closed -= HandleGraphicEditorClosed;
	  editor.SaveOccurred -= HandleGraphicFileSaved;
	}

	private void HandleGraphicFileSaved(object sender, EventArgs e)
	{
	  GraphicEditor editor = (GraphicEditor) sender;
	  AddRecentlyUsedFile(editor.Metafile);
	}

	private void ViewPropertyWindow(object sender, EventArgs e)
	{
	  dockingManager.SetDockVisibility(propertyEditor, !viewPropItem.Checked);
	}

	private void ViewPartsWindow(object sender, EventArgs e)
	{
	  dockingManager.SetDockVisibility(dgtParts, !dgtPartsItem.Checked);
	}

	private void HandleDockVisibilityChanged(
	  object sender, DockVisibilityChangedEventArgs arg)
	{
	  if(arg.Control == propertyEditor)
	  {
		viewPropItem.Checked = dockingManager.GetDockVisibility(propertyEditor);
	  }

	  else if(arg.Control == dgtParts)
	  {
		this.dgtPartsItem.Checked = dockingManager.GetDockVisibility(dgtParts);
	  }

	  else if(arg.Control == graphicOverviewControl)
	  {
		bool isOverviewVisible =
		  dockingManager.GetDockVisibility(graphicOverviewControl);
		GraphicEditor currentGraphicEditor = ActiveMdiChild as GraphicEditor;

		overviewItem.Checked = isOverviewVisible;

		if(isOverviewVisible && currentGraphicEditor != null)
		{
		  graphicOverviewControl.View = currentGraphicEditor.Diagram.View;
		  graphicOverviewControl.Model = currentGraphicEditor.Diagram.Model;

		}
	  }

	  else if(arg.Control == reportExplorer)
	  {
		reportExplorerItem.Checked =
		  dockingManager.GetDockVisibility(reportExplorer);
	  }
	}

	private void HandleDockStateEndLoad(object sender, EventArgs e)
	{
	  viewPropItem.Checked =
		dockingManager.GetDockVisibility(propertyEditor);
	  dgtPartsItem.Checked =
		dockingManager.GetDockVisibility(dgtParts);
	  overviewItem.Checked =
		dockingManager.GetDockVisibility(graphicOverviewControl);
	  reportExplorerItem.Checked =
		dockingManager.GetDockVisibility(reportExplorer);
	}

	private void NewMetascript(object sender, EventArgs e)
	{
	  StudioMetascriptEditor editor = new StudioMetascriptEditor(this);
	  editor.Edit(new LocalFile(GetNextUntitledScript()));
	  Show(editor);
	}

	private void Show(MetascriptEditor editor)
	{
	  editor.MdiParent = this;
	  editor.MetascriptSaved += HandleMetascriptSave;
	  editor.ShowDataGridRequested += HandleShowDataGrid;
	  editor.Show();
	}

	private string GetNextUntitledScript()
	{
	  string name;
	  do
	  {
		untitledScriptCount++;
		name = "untitled" + untitledScriptCount + ".ms";
	  }
	  while(File.Exists(name));
	  return name;
	}

	private string GetNextUntitledDgt()
	{
	  string name;
	  do
	  {
		untitledGraphicCount++;
		name = "untitled" + untitledGraphicCount + ".dgt";
	  }
	  while(File.Exists(name));
	  return name;
	}

	private void HandleMetascriptSave(object sender, EventArgs e)
	{
	  StudioMetascriptEditor editor = (StudioMetascriptEditor) sender;
	  if(editor.EditedFile != null)
	  {
		AddRecentlyUsedFile(editor.EditedFile);
	  }
	}

	private void Show(ReportEditor editor)
	{
	  editor.Closed += HandleReportEditorClosed;
	  editor.SelectionChanged += HandleReportSelectionChanged;
	  editor.MdiParent = this;
	  editor.SaveOccurred += HandleReportTemplateSaved;
	  editor.Show();
	}

	private void CreateNewReport(Object sender, EventArgs e)
	{
	  ReportEditor editor = new ReportEditor(this);
	  Show(editor);
	}

	private void HandleReportEditorClosed(object sender, EventArgs e)
	{
	  ReportEditor editor = sender as ReportEditor;
	  if(editor != null)
	  {
		if(reportExplorer.ReportDesigner == editor.Designer)
		{
		  // If we were showing the report explorer for the report
		  // being closed, then clear the explorer.
		  reportExplorer.ReportDesigner = null;
		}
		editor.Closed -= HandleReportEditorClosed;
		editor.SelectionChanged -= HandleReportSelectionChanged;
	  }
	}

	private void HandleReportSelectionChanged(object sender, EventArgs e)
	{
	  propertyEditor.Diagram = null;
	  ReportEditor editor = (ReportEditor) sender;
	  if(editor.SelectionCount > 0)
	  {
		if(editor.SelectionCount == 1)
		{
		  propertyEditor.PropertyGrid.SelectedObject = editor.Selection;
		}
		else
		{
		  propertyEditor.PropertyGrid.SelectedObjects = editor.SelectionList;
		}
	  }
	  else
	  {
		propertyEditor.SetSelectedObject(null);
	  }
	}

	private void ViewOverviewWindow(object sender, EventArgs e)
	{
	  dockingManager.SetDockVisibility(
		graphicOverviewControl, !overviewItem.Checked);
	}

	private void HandleReportTemplateSaved(object sender, EventArgs e)
	{
	  ReportEditor editor = (ReportEditor) sender;
	  AddRecentlyUsedFile(editor.ReportFile);
	}


	private void ViewReportExplorer(object sender, EventArgs e)
	{
	  dockingManager.SetDockVisibility(
		reportExplorer, !reportExplorerItem.Checked);
	}

	#endregion

	#region Help Handling

	private void HandleContentsClick(object sender, EventArgs e)
	{
	  Help.ShowHelp(this, RallaVikStudio.HelpFile, HelpNavigator.TableOfContents);
	}

	private void HandleIndexClick(object sender, EventArgs e)
	{
	  Help.ShowHelp(this, RallaVikStudio.HelpFile, HelpNavigator.Index);
	}

	private void HandleSearchClick(object sender, EventArgs e)
	{
	  Help.ShowHelp(this, RallaVikStudio.HelpFile, HelpNavigator.Find, string.Empty);
	}

	private void HandlePropertiesHelpRequest(
	  object sender, HelpEventArgs hlpevent)
	{
	  string helpUrl = RallaVikStudio.GetHelpTopic(
		propertyEditor.PropertyGrid.SelectedObject, "PropertyWindow.htm");
	  Help.ShowHelp(this, RallaVikStudio.HelpFile, HelpNavigator.Topic,
		helpUrl);
	}
	#endregion

	#region Data Grid Support

	private void HandleShowDataGrid(object sender, EventArgs e)
	{
	  StudioMetascriptEditor editor = (StudioMetascriptEditor) sender;
	  DataGridForm dataGridForm = new DataGridForm();
	  dataGridForm.LoginRequired += HandleLoginForm;
	  dataGridForm.Text = editor.Text + " Grid";
	  dataGridForm.MdiParent = this;
	  dataGridForm.ScriptCode = editor.GetScript().SourceCode;
	  dataGridForm.Show();
	}

	private void HandleLoginForm(object sender, EventArgs e)
	{
	  if(!Connection.LoggedIn)
	  {
		LoginForm loginDialog = new LoginForm();
		loginDialog.Login(Connection);
	  }
	}
	#endregion // Data Grid Support

	#region Graphic Part Picture Support

	private static void HandleBitmapFileSelection(
	  object sender, CancelEventArgs e)
	{
	  DgtBitmapFileEditor editor = sender as DgtBitmapFileEditor;
	  if(editor != null && editor.FileDialog != null)
	  {
		string path = editor.FileDialog.FileName;
		string macroDir = RallaVikStudioOptions.Singleton.Macrodir;
		if(StringTool.IsDefined(macroDir))
		{
		  path = FileTool.GetRelativePath(path, macroDir);
		}
		editor.FileDialog.FileName =
		  path.Replace(Path.DirectorySeparatorChar, '/');
	  }
	}
	#endregion // Graphic Part Picture Support

	#region Server Support


	private void HandleServerConnect(object sender, EventArgs e)
	{
	  string oldServer = Connection.ServerAddress;
	  // Only show the dialog if we're not already connected.
	  if(!Connection.LoggedIn)
	  {
		LoginForm connectDialog = new LoginForm();

		// Force a dialog display everytime.
		Connection.ServerAddress = string.Empty;
		connectDialog.Login(Connection);
		UpdateCommunicationMenuState();
		if(Connection.ServerAddress != oldServer)
		{
		  OnConnectionChanged(EventArgs.Empty);
		}
	  }
	}

	private void HandleServerDisconnect(object sender, EventArgs e)
	{
	  if(connection != null)
	  {
		Connection.Close();
	  }
	  UpdateCommunicationMenuState();
	}

	private void OpenServerFile(object sender, EventArgs e)
	{
	  try
	  {
		if(!Connection.LoggedIn)
		{
		  HandleServerConnect(sender, e);
		}

		if(Connection.LoggedIn)
		{
		  ServerFileDialog openDialog =
			new ServerFileDialog(this.Connection);
		  if(openDialog.ShowDialog() == DialogResult.OK)
		  {
			DisplayServerFile(openDialog.SelectedPath);
		  }
		}
	  }
	  catch(Exception ex)
	  {
		string errMsg = "Error accessing server files." +
		  Environment.NewLine + ex.Message;
		MessageBox.Show(errMsg, "Open Server File Error",
		  MessageBoxButtons.OK, MessageBoxIcon.Error);
	  }
	}

	private void DisplayServerFile(string filename)
	{
	  string extension = Path.GetExtension(filename).ToLower();
	  if(extension == ".dbf")
	  {
		DataGridForm grid = new DataGridForm();
		grid.LoginRequired += HandleLoginForm;
		grid.MdiParent = this;
		grid.SetDatabaseViewScript(Connection, filename);
		grid.Show();
	  }
	  else if(extension == ".dgt")
	  {
		RemoteFile file = new RemoteFile(Connection, filename);
		GraphicEditor editor = new GraphicEditor(this, file, true);
		Add(editor, true);
	  }
	  else if(extension == ".ms")
	  {
		RemoteFile file = new RemoteFile(Connection, filename);
		StudioMetascriptEditor editor = new StudioMetascriptEditor(this);
		editor.Edit(file);
		Show(editor);
		AddRecentlyUsedFile(file);
	  }
	  else if(extension == ".rep")
	  {
		RemoteFile file = new RemoteFile(Connection, filename);
		ReportEditor report = new ReportEditor(this, file);
		report.StartFileOpen();
		if(!report.IsDisposed)
		{
		  Show(report);
		  AddRecentlyUsedFile(file);
		}
	  }
	  else if(StringTool.IsBlankOrNull(extension))
	  {
		WinTool.Note(
		  "Failed to view the '" + filename + "' file as it has no extension.");
	  }
	  else
	  {
		WinTool.Note(
		  RallaVikStudio.Name + " doesn't support viewing or editing " +
		  extension + " files." + Environment.NewLine +
		  "The " + filename  + " file was not opened.");
	  }
	}

	private void UpdateCommunicationMenuState()
	{
	  // Setup a simple connection object for the studio
	  // if we don't have a connection yet.
	  if(connection == null)
	  {
		connection = RallaVikConnectionRegistry.GetConnection(null);
		wasConnected = true;
	  }
	  HandleTimedCommunications(this, EventArgs.Empty);
	}

	private void HandleTimedCommunications(object sender, EventArgs e)
	{
	  UpdateConnectionItems(false);
	  if(Connection.IsOpen)
	  {
		try
		{
		  int maxMilliseconds = (communicationTimer.Interval/2) + 1;
		  Connection.CommunicateIfNeeded(maxMilliseconds);
		}
		catch(Exception ex)
		{
		  string msg = "Error communicating with " +
			Connection.HostName + ":" +
			Environment.NewLine + ex.Message;
		  MessageBox.Show(msg, "Communication Error");
		}
	  }
	  else if(AcceptingConnections)
	  {
		if(Listener.Pending())
		{
		  Trace.WriteLine("Accepting an incoming socket connection.");

		  // Use the socket to init a network stream connection...
		  Socket incomingSocket = Listener.AcceptSocket();
		  if(connection != null)
		  {
			connection.Dispose();
		  }
		  connection = new RallaVikConnection(incomingSocket);
		  Trace.WriteLine("Accepting incoming socket!");
		}
	  }
	}

	void UpdateConnectionItems(bool forceUpdate)
	{
	  bool connected = Connection.IsOpen;
	  if(forceUpdate || (wasConnected != connected))
	  {
		connectItem.Enabled = !AcceptingConnections && !connected;
		disconnectItem.Enabled = connected;
		communicationTimer.Enabled = connected || AcceptingConnections;
		if(connected)
		{
		  Text = Connection.ServerAddress + " Connected";
		}
		else if(AcceptingConnections)
		{
		  Listener.Start();
		  Text = "Waiting for Connection...";
		}
		else
		{
		  Text = Connection.ServerAddress + " Disconnected";
		}
	  }
	  wasConnected = connected;
	}

	private void HandleAcceptConnectionClick(object sender, EventArgs e)
	{
	  AcceptingConnections = !AcceptingConnections;
	}

	private void HandleGraphicFileLoaded(object sender, EventArgs e)
	{
	  // Since the file is open, we can enable the property editor on
	  // the model if the associated graphic is current.  We make sure
	  // to disable the event handler before changing the graphic to
	  // make sure the file is only opened when the code is called for.
	  GraphicEditor editor = (GraphicEditor) sender;
	  editor.FileLoaded -= HandleGraphicFileLoaded;
	  if(editor == ActiveMdiChild)
	  {
		propertyEditor.Diagram = editor.Diagram;
	  }
	}

	#endregion  // Server Support

	#region VNC Support

	/// <summary>
	/// Asks for VNC connection settings and opens a viewer window.
	/// </summary>
	private void HandleVncConnect(object sender, EventArgs e)
	{
	  RallaVik.Vnc.Windows.Forms.VncConnectionForm dlg =
		new RallaVik.Vnc.Windows.Forms.VncConnectionForm();
	  if(dlg.ShowDialog() == DialogResult.OK)
	  {
		VncForm viewerForm = new VncForm();
		viewerForm.VncSessionSettings = dlg.GetSettings();
		viewerForm.Socket = dlg.RfbSocket;
		viewerForm.MdiParent = this;

		// User instructions can be provided to the viewer by the other applications.
		viewerForm.DesktopMessageReceived +=
		  HandleViewerInstructionReceived;
		viewerForm.Closed += HandleVncFormClosed;

		viewerForm.Show();

		viewerForm.StartCommunications();
	  }
	}

	private void HandleViewerInstructionReceived(object sender, TextEventArgs e)
	{
	  VncControl control = (VncControl) sender;
	  DesktopMessage message = DesktopMessage.Create(e.Label, null, e.Text);
	  RfbSession rfbSession = control.Session;

	  // Is the message intended for shared use?
	  if((message.ModuleName == "ReportViewer") ||
		  (message.ModuleName == "DataGrid"))
	  {
		if(message.ResourceNameSpecified)
		{
		  string resourcePath = message.ResourceName;
		  if(!Connection.LoggedIn ||
			 (Connection.HostName != rfbSession.HostName) ||
			 (Connection.UserName != rfbSession.UserName))
		  {
			Connection.Close();
			Connection.HostName = rfbSession.HostName;
			Connection.UserName = rfbSession.UserName;
			LoginForm caller = new LoginForm();
			caller.DefaultUserName = rfbSession.UserName;
			caller.Login(Connection);
			UpdateCommunicationMenuState();
		  }
		  DisplayServerFile(resourcePath);
		  return;
		}
	  }

	  // Fallback to a local module.
	  if(message.ModuleName == "Browser" && message.ResourceNameSpecified)
	  {
		string browserAddress = message.TextBody;
		try
		{
		  WebBrowserForm browserWindow = new WebBrowserForm(browserAddress);
		  browserWindow.MdiParent = this;
		  browserWindow.Show();
		}
		catch(Exception ex)
		{
		  string msg = "The web browser page " + browserAddress +
			" failed to be displayed." +
			Environment.NewLine + ex.Message;
		  MessageBox.Show(msg, "Display Error");
		}
	  }
	  else
	  {
		string msg =
		  "Received an unrecognized instruction message from the " +
		  "server (destination=" + e.Label + ", message=" + e.Text + ")";
		MessageBox.Show(msg, "Server Message Error");
	  }
	}

	private static void HandleVncFormClosed(object sender, EventArgs e)
	{
	  VncForm form = (VncForm) sender;
	  form.Closed -= HandleVncFormClosed;
	}

	#endregion VNC Support

	#region Licensing

	private void UpdateLicensedMenuStatus()
	{
	  activateReportsItem.Visible = RallaVikStudio.Reports.LicenseCanBeActivated;
	  activateReportsItem.Enabled = activateReportsItem.Visible;
	  activateGraphicsItem.Visible = RallaVikStudio.Graphics.LicenseCanBeActivated;
	  activateGraphicsItem.Enabled = activateGraphicsItem.Visible;
	  UpdateTitles();
	}

	private void ActivateReports(object sender, EventArgs e)
	{
	  RallaVikStudio.Reports.Activate();
	  UpdateLicensedMenuStatus();
	}

	private void ActivateGraphics(object sender, EventArgs e)
	{
	  RallaVikStudio.Graphics.Activate();
	  UpdateLicensedMenuStatus();
	}


	#endregion // Licensing

	#region Generated by Windows Forms Designer
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
#pragma warning disable 618
	private void InitializeComponent()
	{
	  this.components = new System.ComponentModel.Container();
	  System.ComponentModel.ComponentResourceManager resources =
		new System.ComponentModel.ComponentResourceManager(typeof(RallaVikStudioForm));
	  Syncfusion.Windows.Forms.Tools.CaptionButtonsCollection dgtPartsCaptionButtons =
		new Syncfusion.Windows.Forms.Tools.CaptionButtonsCollection();
	  Syncfusion.Windows.Forms.Tools.CaptionButtonsCollection propertyEditorCaptionButtons =
		new Syncfusion.Windows.Forms.Tools.CaptionButtonsCollection();
	  Syncfusion.Windows.Forms.Tools.CaptionButtonsCollection overviewCaptionButtons =
		new Syncfusion.Windows.Forms.Tools.CaptionButtonsCollection();
	  this.dockingManager = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
	  this.propertyEditor = new Syncfusion.Windows.Forms.Diagram.Controls.PropertyEditor();
	  this.dgtParts = new DgtPartsControl();
	  this.graphicOverviewControl = new Syncfusion.Windows.Forms.Diagram.Controls.OverviewControl();
	  this.barManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this);
	  this.mainMenuBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "Main Menu");
	  this.fileItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.newItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.newGraphicItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.newMetascriptItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.newReportItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.openItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.vncConnectItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.serverItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.connectItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.acceptItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.remoteOpenItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.disconnectItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.recentFilesParentItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.recentFilesItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ListBarItem();
	  this.exitItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.editBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.optionsBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.viewMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.viewPropItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.dgtPartsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.overviewItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.reportExplorerItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.windowItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.closeAllItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.windowListItem = new Syncfusion.Windows.Forms.Tools.XPMenus.MdiListBarItem();
	  this.helpBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
	  this.contentsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.indexItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.searchItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.activateGraphicsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.activateReportsItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.aboutItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
	  this.fileBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.barManager, "File");
	  this.barImageList = new System.Windows.Forms.ImageList(this.components);
	  this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
	  this.helpProvider = new System.Windows.Forms.HelpProvider();
	  this.communicationTimer = new System.Windows.Forms.Timer(this.components);
	  ((System.ComponentModel.ISupportInitialize)(this.dockingManager)).BeginInit();
	  ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
	  this.SuspendLayout();
	  // 
	  // dockingManager
	  // 
	  this.dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("dockingManager.DockLayoutStream")));
	  this.dockingManager.ForwardMenuShortcuts = false;
	  this.dockingManager.HostControl = this;
	  this.dockingManager.PersistState = true;
	  this.dockingManager.ThemesEnabled = true;
	  this.dockingManager.DockVisibilityChanged += new Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventHandler(this.HandleDockVisibilityChanged);
	  this.dockingManager.NewDockStateEndLoad += new System.EventHandler(this.HandleDockStateEndLoad);
	  this.dockingManager.CaptionButtons.Add(new Syncfusion.Windows.Forms.Tools.CaptionButton(Syncfusion.Windows.Forms.Tools.CaptionButtonType.Close, "CloseButton"));
	  this.dockingManager.CaptionButtons.Add(new Syncfusion.Windows.Forms.Tools.CaptionButton(Syncfusion.Windows.Forms.Tools.CaptionButtonType.Pin, "PinButton"));
	  this.dockingManager.CaptionButtons.Add(new Syncfusion.Windows.Forms.Tools.CaptionButton(Syncfusion.Windows.Forms.Tools.CaptionButtonType.Menu, "MenuButton"));
	  this.dockingManager.CaptionButtons.Add(new Syncfusion.Windows.Forms.Tools.CaptionButton(Syncfusion.Windows.Forms.Tools.CaptionButtonType.Maximize, "MaximizeButton"));
	  this.dockingManager.CaptionButtons.Add(new Syncfusion.Windows.Forms.Tools.CaptionButton(Syncfusion.Windows.Forms.Tools.CaptionButtonType.Restore, "RestoreButton"));
	  this.dockingManager.SetDockLabel(this.dgtParts, "Parts");
	  dgtPartsCaptionButtons.MergeWith(this.dockingManager.CaptionButtons, false);
	  this.dockingManager.SetCustomCaptionButtons(this.dgtParts, dgtPartsCaptionButtons);
	  this.dockingManager.SetDockLabel(this.propertyEditor, "Properties");
	  propertyEditorCaptionButtons.MergeWith(this.dockingManager.CaptionButtons, false);
	  this.dockingManager.SetCustomCaptionButtons(this.propertyEditor, propertyEditorCaptionButtons);
	  this.dockingManager.SetDockLabel(this.graphicOverviewControl, "Overview");
	  overviewCaptionButtons.MergeWith(this.dockingManager.CaptionButtons, false);
	  this.dockingManager.SetCustomCaptionButtons(this.graphicOverviewControl, overviewCaptionButtons);
	  // 
	  // propertyEditor
	  // 
	  this.propertyEditor.Diagram = null;
	  this.dockingManager.SetEnableDocking(this.propertyEditor, true);
	  this.helpProvider.SetHelpKeyword(this.propertyEditor, "");
	  this.helpProvider.SetHelpNavigator(this.propertyEditor, System.Windows.Forms.HelpNavigator.Topic);
	  this.propertyEditor.Location = new System.Drawing.Point(1, 19);
	  this.propertyEditor.Name = "propertyEditor";
	  this.helpProvider.SetShowHelp(this.propertyEditor, true);
	  this.propertyEditor.Size = new System.Drawing.Size(204, 504);
	  this.propertyEditor.TabIndex = 5;
	  this.propertyEditor.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HandlePropertiesHelpRequest);
	  // 
	  // dgtParts
	  // 
	  this.dockingManager.SetEnableDocking(this.dgtParts, true);
	  this.helpProvider.SetHelpKeyword(this.dgtParts, "GraphicPartsWindow.htm");
	  this.helpProvider.SetHelpNavigator(this.dgtParts, System.Windows.Forms.HelpNavigator.Topic);
	  this.dgtParts.Location = new System.Drawing.Point(1, 19);
	  this.dgtParts.Name = "dgtParts";
	  this.helpProvider.SetShowHelp(this.dgtParts, true);
	  this.dgtParts.Size = new System.Drawing.Size(204, 504);
	  this.dgtParts.TabIndex = 7;
	  // 
	  // graphicOverviewControl
	  // 
	  this.graphicOverviewControl.BackColor = System.Drawing.SystemColors.AppWorkspace;
	  this.dockingManager.SetEnableDocking(this.graphicOverviewControl, true);
	  this.graphicOverviewControl.ForeColor = System.Drawing.Color.Red;
	  this.helpProvider.SetHelpKeyword(this.graphicOverviewControl, "OverviewWindow.htm");
	  this.helpProvider.SetHelpNavigator(this.graphicOverviewControl, System.Windows.Forms.HelpNavigator.Topic);
	  this.graphicOverviewControl.Location = new System.Drawing.Point(1, 19);
	  this.graphicOverviewControl.Name = "graphicOverviewControl";
	  this.helpProvider.SetShowHelp(this.graphicOverviewControl, true);
	  this.graphicOverviewControl.Size = new System.Drawing.Size(204, 504);
	  this.graphicOverviewControl.TabIndex = 10;
	  // 
	  // barManager
	  // 
	  this.barManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("barManager.BarPositionInfo")));
	  this.barManager.Bars.Add(this.mainMenuBar);
	  this.barManager.Bars.Add(this.fileBar);
	  this.barManager.Categories.Add("File");
	  this.barManager.Categories.Add("Window");
	  this.barManager.Categories.Add("Help");
	  this.barManager.Categories.Add("New");
	  this.barManager.Categories.Add("Edit");
	  this.barManager.Categories.Add("View");
	  this.barManager.CurrentBaseFormType = "System.Windows.Forms.Form";
	  this.barManager.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.barManager.Form = this;
	  this.barManager.FormName = "Studio";
	  this.barManager.ImageList = this.barImageList;
	  this.barManager.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
		  this.helpBarItem, this.aboutItem, this.fileItem, this.newItem,
		  this.openItem, this.newGraphicItem, this.recentFilesItem,
		  this.exitItem, this.windowItem, this.newMetascriptItem,
		  this.windowListItem, this.closeAllItem, this.recentFilesParentItem,
		  this.editBarItem, this.optionsBarItem, this.viewMenuItem,
		  this.viewPropItem, this.newReportItem, this.dgtPartsItem,
		  this.overviewItem, this.reportExplorerItem, this.contentsItem,
		  this.indexItem, this.searchItem, this.connectItem, this.disconnectItem,
		  this.remoteOpenItem, this.serverItem, this.vncConnectItem, this.acceptItem,
		  this.activateReportsItem, this.activateGraphicsItem});
	  this.barManager.ResetCustomization = false;
	  this.mainMenuBar.BarName = "Main Menu";
	  this.mainMenuBar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(59));
	  this.mainMenuBar.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {this.fileItem,
		  this.editBarItem, this.viewMenuItem, this.windowItem, this.helpBarItem});
	  this.mainMenuBar.Manager = this.barManager;
	  // 
	  // fileItem
	  // 
	  this.fileItem.CategoryIndex = 0;
	  this.fileItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.fileItem.ID = "&File";
	  this.fileItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
		  this.newItem, this.openItem, this.vncConnectItem, this.serverItem,
		  this.recentFilesParentItem, this.exitItem});
	  this.fileItem.SeparatorIndices.AddRange(new int[] {4, 5});
	  this.fileItem.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
	  this.fileItem.Text = "&File";
	  this.fileItem.Popup += new System.EventHandler(this.HandleFileMenuPopup);
	  // 
	  // newItem
	  // 
	  this.newItem.CategoryIndex = 0;
	  this.newItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.newItem.ID = "New";
	  this.newItem.ImageIndex = 0;
	  this.newItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
		  this.newGraphicItem, this.newMetascriptItem, this.newReportItem});
	  this.newItem.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
	  this.newItem.Text = "&New";
	  this.newItem.Tooltip = "New File";
	  // 
	  // newGraphicItem
	  // 
	  this.newGraphicItem.CategoryIndex = 3;
	  this.newGraphicItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.newGraphicItem.ID = "Graphic File";
	  this.newGraphicItem.ImageIndex = 2;
	  this.newGraphicItem.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(3));
	  this.newGraphicItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
	  this.newGraphicItem.Text = "Graphic";
	  this.newGraphicItem.Tooltip = "New Graphic File";
	  this.newGraphicItem.Click += new System.EventHandler(this.NewGraphic);
	  // 
	  // newMetascriptItem
	  // 
	  this.newMetascriptItem.CategoryIndex = 3;
	  this.newMetascriptItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.newMetascriptItem.ID = "Metascript";
	  this.newMetascriptItem.ImageIndex = 3;
	  this.newMetascriptItem.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
	  this.newMetascriptItem.Text = "Metascript";
	  this.newMetascriptItem.Tooltip = "New Metascript File";
	  this.newMetascriptItem.Click += new System.EventHandler(this.NewMetascript);
	  // 
	  // newReportItem
	  // 
	  this.newReportItem.CategoryIndex = 3;
	  this.newReportItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.newReportItem.ID = "Report";
	  this.newReportItem.ImageIndex = 22;
	  this.newReportItem.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
	  this.newReportItem.Text = "Report";
	  this.newReportItem.Click += new System.EventHandler(this.CreateNewReport);
	  // 
	  // openItem
	  // 
	  this.openItem.CategoryIndex = 0;
	  this.openItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.openItem.ID = "Open";
	  this.openItem.ImageIndex = 1;
	  this.openItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
	  this.openItem.Text = "&Open...";
	  this.openItem.Click += new System.EventHandler(this.OpenFile);
	  // 
	  // vncConnectItem
	  // 
	  this.vncConnectItem.CategoryIndex = 0;
	  this.vncConnectItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.vncConnectItem.ID = "VNC Connect...";
	  this.vncConnectItem.ImageIndex = 30;
	  this.vncConnectItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
	  this.vncConnectItem.Text = "VNC Connect...";
	  this.vncConnectItem.Click += new System.EventHandler(this.HandleVncConnect);
	  // 
	  // serverItem
	  // 
	  this.serverItem.CategoryIndex = 0;
	  this.serverItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.serverItem.ID = "Server";
	  this.serverItem.ImageIndex = 26;
	  this.serverItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
		  this.connectItem, this.acceptItem, this.remoteOpenItem,
		  this.disconnectItem});
	  this.serverItem.SeparatorIndices.AddRange(new int[] {2});
	  this.serverItem.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
	  this.serverItem.Text = "Server";
	  // 
	  // connectItem
	  // 
	  this.connectItem.CategoryIndex = 0;
	  this.connectItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.connectItem.ID = "Connect...";
	  this.connectItem.ImageIndex = 27;
	  this.connectItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
	  this.connectItem.Text = "Connect...";
	  this.connectItem.Click += new System.EventHandler(this.HandleServerConnect);
	  // 
	  // acceptItem
	  // 
	  this.acceptItem.CategoryIndex = 0;
	  this.acceptItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.acceptItem.ID = "Accept Connection Mode";
	  this.acceptItem.ImageIndex = 31;
	  this.acceptItem.Text = "Accept Connection Mode";
	  this.acceptItem.Click += new System.EventHandler(this.HandleAcceptConnectionClick);
	  // 
	  // remoteOpenItem
	  // 
	  this.remoteOpenItem.CategoryIndex = 0;
	  this.remoteOpenItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.remoteOpenItem.ID = "Connected Open...";
	  this.remoteOpenItem.ImageIndex = 29;
	  this.remoteOpenItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftO;
	  this.remoteOpenItem.Text = "Open...";
	  this.remoteOpenItem.Tooltip = "Open on Server...";
	  this.remoteOpenItem.Click += new System.EventHandler(this.OpenServerFile);
	  // 
	  // disconnectItem
	  // 
	  this.disconnectItem.CategoryIndex = 0;
	  this.disconnectItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.disconnectItem.ID = "Disconnect";
	  this.disconnectItem.ImageIndex = 28;
	  this.disconnectItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
	  this.disconnectItem.Text = "Disconnect";
	  this.disconnectItem.Click += new System.EventHandler(this.HandleServerDisconnect);
	  // 
	  // recentFilesParentItem
	  // 
	  this.recentFilesParentItem.CategoryIndex = 0;
	  this.recentFilesParentItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.recentFilesParentItem.ID = "Recent Files_1";
	  this.recentFilesParentItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {this.recentFilesItem});
	  this.recentFilesParentItem.MergeOrder = 10;
	  this.recentFilesParentItem.Style = Syncfusion.Windows.Forms.VisualStyle.Default;
	  this.recentFilesParentItem.Text = "&Recent Files";
	  // 
	  // recentFilesItem
	  // 
	  this.recentFilesItem.CategoryIndex = 0;
	  this.recentFilesItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.recentFilesItem.ID = "RecentFilesV2";
	  this.recentFilesItem.MergeOrder = 10;
	  this.recentFilesItem.Text = "Recent Files";
	  this.recentFilesItem.Click += new System.EventHandler(this.HandleRecentFileClick);
	  // 
	  // exitItem
	  // 
	  this.exitItem.CategoryIndex = 0;
	  this.exitItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.exitItem.ID = "Exit";
	  this.exitItem.ImageIndex = 10;
	  this.exitItem.MergeOrder = 20;
	  this.exitItem.Text = "E&xit";
	  this.exitItem.Click += new System.EventHandler(this.ExitApplication);
	  // 
	  // editBarItem
	  // 
	  this.editBarItem.CategoryIndex = 4;
	  this.editBarItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.editBarItem.ID = "Edit";
	  this.editBarItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {this.optionsBarItem});
	  this.editBarItem.Text = "Edit";
	  // 
	  // optionsBarItem
	  // 
	  this.optionsBarItem.CategoryIndex = 4;
	  this.optionsBarItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.optionsBarItem.ID = "Options ...";
	  this.optionsBarItem.ImageIndex = 19;
	  this.optionsBarItem.Text = "Options ...";
	  this.optionsBarItem.Click += new System.EventHandler(this.DisplayOptions);
	  // 
	  // viewMenuItem
	  // 
	  this.viewMenuItem.CategoryIndex = 5;
	  this.viewMenuItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.viewMenuItem.ID = "View";
	  this.viewMenuItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
		  this.viewPropItem, this.dgtPartsItem, this.overviewItem, this.reportExplorerItem});
	  this.viewMenuItem.Text = "View";
	  // 
	  // viewPropItem
	  // 
	  this.viewPropItem.CategoryIndex = 5;
	  this.viewPropItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.viewPropItem.ID = "Property Window";
	  this.viewPropItem.Text = "Property Window";
	  this.viewPropItem.Click += new System.EventHandler(this.ViewPropertyWindow);
	  // 
	  // dgtPartsItem
	  // 
	  this.dgtPartsItem.CategoryIndex = 5;
	  this.dgtPartsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.dgtPartsItem.ID = "Graphic Parts";
	  this.dgtPartsItem.Text = "Graphic Parts";
	  this.dgtPartsItem.Click += new System.EventHandler(this.ViewPartsWindow);
	  // 
	  // overviewItem
	  // 
	  this.overviewItem.CategoryIndex = 5;
	  this.overviewItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.overviewItem.ID = "Graphic Overview";
	  this.overviewItem.Text = "Graphic Overview";
	  this.overviewItem.Click += new System.EventHandler(this.ViewOverviewWindow);
	  // 
	  // reportExplorerItem
	  // 
	  this.reportExplorerItem.CategoryIndex = 5;
	  this.reportExplorerItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.reportExplorerItem.ID = "Report Explorer";
	  this.reportExplorerItem.Text = "Report Explorer";
	  this.reportExplorerItem.Click += new System.EventHandler(this.ViewReportExplorer);
	  // 
	  // windowItem
	  // 
	  this.windowItem.CategoryIndex = 1;
	  this.windowItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.windowItem.ID = "Window";
	  this.windowItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {this.closeAllItem, this.windowListItem});
	  this.windowItem.MergeOrder = 9;
	  this.windowItem.SeparatorIndices.AddRange(new int[] {1});
	  this.windowItem.Text = "Window";
	  this.windowItem.Popup += new System.EventHandler(this.HandleWindowMenuPopup);
	  // 
	  // closeAllItem
	  // 
	  this.closeAllItem.CategoryIndex = 1;
	  this.closeAllItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.closeAllItem.Enabled = false;
	  this.closeAllItem.ID = "Close All Documents";
	  this.closeAllItem.ImageIndex = 18;
	  this.closeAllItem.Text = "Close All Documents";
	  this.closeAllItem.Click += new System.EventHandler(this.HandleCloseAllDocuments);
	  // 
	  // windowListItem
	  // 
	  this.windowListItem.CategoryIndex = 1;
	  this.windowListItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.windowListItem.ID = "Window List";
	  // 
	  // helpBarItem
	  // 
	  this.helpBarItem.CategoryIndex = 2;
	  this.helpBarItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.helpBarItem.ID = "Help";
	  this.helpBarItem.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
		  this.contentsItem, this.indexItem, this.searchItem,
		  this.activateGraphicsItem, this.activateReportsItem, this.aboutItem});
	  this.helpBarItem.MergeOrder = 10;
	  this.helpBarItem.SeparatorIndices.AddRange(new int[] {0, 3, 5});
	  this.helpBarItem.Text = "Help";
	  // 
	  // contentsItem
	  // 
	  this.contentsItem.CategoryIndex = 2;
	  this.contentsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.contentsItem.ID = "Contents";
	  this.contentsItem.ImageIndex = 23;
	  this.contentsItem.Text = "Contents";
	  this.contentsItem.Click += new System.EventHandler(this.HandleContentsClick);
	  // 
	  // indexItem
	  // 
	  this.indexItem.CategoryIndex = 2;
	  this.indexItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.indexItem.ID = "Index";
	  this.indexItem.ImageIndex = 24;
	  this.indexItem.Text = "Index";
	  this.indexItem.Click += new System.EventHandler(this.HandleIndexClick);
	  // 
	  // searchItem
	  // 
	  this.searchItem.CategoryIndex = 2;
	  this.searchItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.searchItem.ID = "Search";
	  this.searchItem.ImageIndex = 25;
	  this.searchItem.Text = "Search";
	  this.searchItem.Click += new System.EventHandler(this.HandleSearchClick);
	  // 
	  // activateGraphicsItem
	  // 
	  this.activateGraphicsItem.CategoryIndex = 2;
	  this.activateGraphicsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.activateGraphicsItem.ID = "Activate Graphics...";
	  this.activateGraphicsItem.ImageIndex = 32;
	  this.activateGraphicsItem.Text = "Activate Graphics...";
	  this.activateGraphicsItem.Click += new System.EventHandler(this.ActivateGraphics);
	  // 
	  // activateReportsItem
	  // 
	  this.activateReportsItem.CategoryIndex = 2;
	  this.activateReportsItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.activateReportsItem.ID = "Activate Reports...";
	  this.activateReportsItem.ImageIndex = 32;
	  this.activateReportsItem.Text = "Activate Reports...";
	  this.activateReportsItem.Click += new System.EventHandler(this.ActivateReports);
	  // 
	  // aboutItem
	  // 
	  this.aboutItem.CategoryIndex = 2;
	  this.aboutItem.CustomTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
	  this.aboutItem.ID = "About ...";
	  this.aboutItem.ImageIndex = 11;
	  this.aboutItem.Text = "&About ...";
	  this.aboutItem.Click += new System.EventHandler(this.DisplayAboutBox);
	  // 
	  // fileBar
	  // 
	  this.fileBar.BarName = "File";
	  this.fileBar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(89));
	  this.fileBar.Items.AddRange(
		new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {this.newItem, this.openItem});
	  this.fileBar.Manager = this.barManager;
	  // 
	  // barImageList
	  // 
	  this.barImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("barImageList.ImageStream")));
	  this.barImageList.TransparentColor = System.Drawing.Color.Transparent;
	  this.barImageList.Images.SetKeyName(0, "");
	  this.barImageList.Images.SetKeyName(1, "");
	  this.barImageList.Images.SetKeyName(2, "");
	  this.barImageList.Images.SetKeyName(3, "");
	  this.barImageList.Images.SetKeyName(4, "");
	  this.barImageList.Images.SetKeyName(5, "");
	  this.barImageList.Images.SetKeyName(6, "");
	  this.barImageList.Images.SetKeyName(7, "");
	  this.barImageList.Images.SetKeyName(8, "");
	  this.barImageList.Images.SetKeyName(9, "");
	  this.barImageList.Images.SetKeyName(10, "");
	  this.barImageList.Images.SetKeyName(11, "");
	  this.barImageList.Images.SetKeyName(12, "");
	  this.barImageList.Images.SetKeyName(13, "");
	  this.barImageList.Images.SetKeyName(14, "");
	  this.barImageList.Images.SetKeyName(15, "");
	  this.barImageList.Images.SetKeyName(16, "");
	  this.barImageList.Images.SetKeyName(17, "");
	  this.barImageList.Images.SetKeyName(18, "");
	  this.barImageList.Images.SetKeyName(19, "");
	  this.barImageList.Images.SetKeyName(20, "");
	  this.barImageList.Images.SetKeyName(21, "");
	  this.barImageList.Images.SetKeyName(22, "");
	  this.barImageList.Images.SetKeyName(23, "");
	  this.barImageList.Images.SetKeyName(24, "");
	  this.barImageList.Images.SetKeyName(25, "");
	  this.barImageList.Images.SetKeyName(26, "");
	  this.barImageList.Images.SetKeyName(27, "");
	  this.barImageList.Images.SetKeyName(28, "");
	  this.barImageList.Images.SetKeyName(29, "");
	  this.barImageList.Images.SetKeyName(30, "");
	  this.barImageList.Images.SetKeyName(31, "");
	  this.barImageList.Images.SetKeyName(32, "");
	  this.barImageList.Images.SetKeyName(33, "book_blue.ico");
	  this.barImageList.Images.SetKeyName(34, "book_open.ico");
	  this.barImageList.Images.SetKeyName(35, "book_blue_add.ico");
	  // 
	  // openFileDialog
	  // 
	  this.openFileDialog.DefaultExt = "dgt";
	  this.openFileDialog.Filter = "Graphic Files (*.dgt)|*.dgt|Metascripts (*.ms)|*.ms";
	  this.openFileDialog.Title = "Open a XXXXX File";
	  // 
	  // helpProvider
	  // 
	  this.helpProvider.HelpNamespace = "studio.chm";
	  // 
	  // communicationTimer
	  // 
	  this.communicationTimer.Interval = 200;
	  this.communicationTimer.Tick += new System.EventHandler(this.HandleTimedCommunications);
	  // 
	  // RallaVikStudioForm
	  // 
	  this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
	  this.ClientSize = new System.Drawing.Size(856, 598);
	  this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
	  this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
	  this.IsMdiContainer = true;
	  this.MinimumSize = new System.Drawing.Size(600, 400);
	  this.Name = "RallaVikStudioForm";
	  this.helpProvider.SetShowHelp(this, true);
	  this.Text = "XXXX Studio";
	  this.Load += new System.EventHandler(this.LoadProcessing);
	  this.MdiChildActivate += new System.EventHandler(this.EditorWindowActivated);
	  ((System.ComponentModel.ISupportInitialize)(this.dockingManager)).EndInit();
	  ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
	  this.ResumeLayout(false);
	}
#pragma warning restore 618
	#endregion  // Generated by Windows Forms Designer
  }
}
