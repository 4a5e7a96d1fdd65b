/*
 * Holds a server report definition and runs it. Host, port, query script, parameters and
 * per-control extensions travel as XML. SaveReportToMemory writes that XML followed by the
 * designer's layout, and LoadLayout splits such a file at the second XML declaration to restore
 * both halves and rebind extensions to controls. Run copies the layout into a separate runtime
 * report, registers parameters, sections and controls as script items, and attaches detached
 * extension copies. Each section's Format handler then starts those extensions and blocks, pumping
 * the connection, until they finish. The connection field is set only for the duration of Run.
 */
#define TRACE
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Viewer;
using RallaVik.Common;
using RallaVik.Data;
using DeployLX.Licensing.v3;

namespace RallaVik.Reports
{
  /// <summary>
  /// Defines a report that will be run on a server, including the server hostname, an
  /// optional port, a query script that will be used to gather data, as well as any
  /// required user prompting required.
  /// </summary>
  [Serializable]
  [LicenseProvider( typeof( SecureLicenseManager ) )]
  public class ReportTemplate
  {
    /// <summary>
    /// Marker looked for in rich text; only boxes whose RTF contains it get report field values
    /// substituted during formatting.
    /// </summary>
    private const string FieldPrefix = "[!";

    public const string Extension = ".rep";

    /// <summary>
    /// Read-only list: XML deserialization fills it through the getter, and CopyFrom clears and
    /// refills it instead of replacing it.
    /// </summary>
    private readonly ArrayList parameters = new ArrayList();
    private readonly DataDynamics.ActiveReports.ActiveReport3 report;

    private string hostName = string.Empty;
    private string parameterEntryTitle = string.Empty;

    private string queryScript = string.Empty;

    /// <summary>
    /// Shared by all instances and built on first use; holds the Write and WriteLine script
    /// helpers.
    /// </summary>
    private static string commonCode;
    private RallaVikConnection connection;
    private Hashtable extensionDictionary;
    /// <summary>
    /// Rebuilt by every CreateRuntimeReport; holds the copies bound to runtime controls, not the
    /// design-time extensions.
    /// </summary>
    private ArrayList extensionRunList;
    private ArrayList extensions;

    private int port;
    private DataDynamics.ActiveReports.ActiveReport3 runtimeReport;
    private XmlSerializer serializer;

    public ReportTemplate()
    {
      this.report = new DataDynamics.ActiveReports.ActiveReport3();
    }

    public ReportTemplate( DataDynamics.ActiveReports.ActiveReport3 report )
    {
      this.report = report;
    }

    [XmlIgnore]
    public DataDynamics.ActiveReports.ActiveReport3 Report
    {
      get { return this.report; }
    }

    public string HostName
    {
      get { return this.hostName; }
      set
      {
        // Changed fires only when the value really differs, so assigning the same host again
        // raises nothing.
        bool changed = this.hostName != value;
        this.hostName = value;

        if ( changed )
        {
          this.OnChanged( EventArgs.Empty );
        }
      }
    }

    public bool IsHostNameDefined
    {
      get { return !StringTool.IsBlankOrNull( this.hostName ); }
    }

    public int Port
    {
      get { return this.port; }
      set
      {
        bool changed = this.port != value;
        this.port = value;

        if ( changed )
        {
          this.OnChanged( EventArgs.Empty );
        }
      }
    }

    public string ParameterEntryTitle
    {
      get { return this.parameterEntryTitle; }
      // Unlike HostName, Port and QueryScript, this setter does not raise Changed.
      set { this.parameterEntryTitle = value; }
    }

    [XmlArrayItem( typeof( ReportParameter ) )]
    public ArrayList Parameters
    {
      get { return this.parameters; }
    }

    public string QueryScript
    {
      get { return this.queryScript; }
      set
      {
        bool changed = this.queryScript != value;
        this.queryScript = value;

        if ( changed )
        {
          this.OnChanged( EventArgs.Empty );
        }
      }
    }

    [XmlIgnore]
    public bool QueryScriptDefined
    {
      // A script of only whitespace counts as undefined.
      get { return this.queryScript != null && this.queryScript.Trim().Length > 0; }
    }

    [XmlArrayItem( "Extensions", typeof( ReportControlExtension ) )]
    public ArrayList Extensions
    {
      get { return this.extensions; }
      // Stays null until assigned or rebuilt by UpdateExtensionList; WireUpExtensions treats null
      // as an empty list.
      set { this.extensions = value; }
    }

    private bool AreArgumentsDefined
    {
      get
      {
        // True when a DECLARE is followed by ARGUMENT, e.g. "DECLARE @a ARGUMENT" or the
        // "DECLARE ARGUMENTS a;" written below. Matching is case-sensitive.
        int index = this.QueryScript.IndexOf( "DECLARE" );

        if ( index >= 0 )
        {
          int argIndex = this.QueryScript.IndexOf( "ARGUMENT", index );

          if ( argIndex > index )
          {
            return true;
          }
        }

        return false;
      }
    }

    private XmlSerializer Serializer
    {
      get
      {
        // Created once per instance and reused for every load and save.
        if ( this.serializer == null )
        {
          this.serializer =
            new XmlSerializer( typeof( ReportTemplate ),
                               "http://www.reportvendor.example" );
        }

        return this.serializer;
      }
    }

    private static string CommonCode
    {
      get
      {
        if ( commonCode == null )
        {
          StringWriter writer = new StringWriter();
          writer.WriteLine( "public void Write( object item )" );
          writer.WriteLine( "{" );
          // The generated script calls the "scriptOutputWriter" named item, registered in
          // CreateRuntimeReport, and does nothing when that item is null.
          writer.WriteLine( "   if ( scriptOutputWriter != null ) scriptOutputWriter.Write( item );" );
          writer.WriteLine( "}" );
          writer.WriteLine();
          writer.WriteLine( "public void WriteLine( object item )" );
          writer.WriteLine( "{" );
          writer.WriteLine( "   if ( scriptOutputWriter != null ) scriptOutputWriter.WriteLine( item );" );
          writer.WriteLine( "}" );
          writer.WriteLine();
          commonCode = writer.ToString();
        }

        return commonCode;
      }
    }

    public event EventHandler Changed;

    internal void OnChanged( EventArgs e )
    {
      if ( this.Changed != null )
      {
        this.Changed( this, e );
      }
    }

    public RallaVikCommand CreateQueryCommand( RallaVikConnection queryConnection )
    {
      string script = this.QueryScript;

      // Argument prepping!
      if ( this.Parameters.Count > 0 && !this.AreArgumentsDefined )
      {
        StringWriter writer = new StringWriter();
        writer.Write( "DECLARE ARGUMENTS " );
        bool needsComma = false;

        foreach ( ReportParameter parameter in this.Parameters )
        {
          if ( needsComma )
            writer.Write( ", " );
          writer.Write( parameter.Name );
          needsComma = true;
        }

        writer.WriteLine( ";" );
        writer.WriteLine();
        writer.WriteLine( this.QueryScript );

        script = writer.ToString();
      }

      RallaVikCommand queryCommand = queryConnection.CreateRallaVikCommand();
      queryCommand.CommandText = script;

      // Every parameter is also bound as an input value by name and type, whether or not the
      // declaration was generated.
      foreach ( ReportParameter parameter in this.Parameters )
      {
        IDbDataParameter param = queryCommand.CreateParameter();
        param.Direction = ParameterDirection.Input;
        param.DbType = parameter.DbType;
        param.ParameterName = parameter.Name;
        param.Value = parameter.ParameterValue;
        queryCommand.Parameters.Add( param );
      }

      return queryCommand;
    }

    public void Run( Viewer viewer, Designer designer, RallaVikConnection runConnection, object dataSource )
    {
      // The check comes before any state changes, so a failed call leaves the template untouched.
      if ( !runConnection.LoggedIn )
      {
        throw new RallaVikException( "A logged in and open connection must be supplied for a report run." );
      }

      // Must be set before CreateRuntimeReport, which reads the connection's output writer, and
      // stays set while sections format, because HandleSectionFormat uses it to pump
      // communication.
      this.connection = runConnection;
      this.runtimeReport = this.CreateRuntimeReport( designer );
      viewer.Document = this.runtimeReport.Document;

      // On success, cleanup runs inside the try; on any exception, the run is cancelled first and
      // cleanup runs in the finally block, so section handlers and extensions are always released
      // once.
      bool success = false;
      try
      {
        this.runtimeReport.DataSource = dataSource;
        this.PrepareForReportRun( this.runtimeReport, runConnection );
        this.runtimeReport.Run( true );
        success = true;
        this.CleanUpAfterReportRun( this.runtimeReport );
      }
      finally
      {
        this.connection = null;
        if ( !success )
        {
          this.runtimeReport.Cancel();
          this.CleanUpAfterReportRun( this.runtimeReport );
        }
      }
    }

    private DataDynamics.ActiveReports.ActiveReport3 CreateRuntimeReport( Designer designer )
    {
      // Rebuilds the extension lookup from the current control tags, so edits since the last load
      // are picked up.
      this.UpdateExtensionList();

      DataDynamics.ActiveReports.ActiveReport3 runtimeReport = new DataDynamics.ActiveReports.ActiveReport3();
      MemoryStream runtimeReportData = new MemoryStream();
      this.extensionRunList = new ArrayList();

      if ( designer != null )
      {
        // The layout is copied through a stream so the runtime report is a separate instance; a
        // designer, when given, supplies its unsaved layout.
        designer.SaveReport( runtimeReportData );
      }
      else
      {
        this.Report.SaveLayout( runtimeReportData );
      }

      runtimeReportData.Position = 0;
      runtimeReport.LoadLayout( runtimeReportData );

      this.AddNamedItem( runtimeReport, "scriptOutputWriter", this.connection.MetascriptOutputWriter );
      runtimeReport.AddCode( CommonCode );

      // Each parameter value becomes a script item under the parameter's own name.
      foreach ( ReportParameter parameter in this.Parameters )
      {
        runtimeReport.AddNamedItem( parameter.Name, parameter.ParameterValue );
      }

      foreach ( DataDynamics.ActiveReports.Section section in runtimeReport.Sections )
      {
        this.AddNamedItem( runtimeReport, section.Name, section );

        foreach ( DataDynamics.ActiveReports.ARControl control in section.Controls )
        {
          this.AddNamedItem( runtimeReport, control.Name, control );

          ReportControlExtension extension
            = ( ReportControlExtension ) this.extensionDictionary[ control.Name ];


          // Only subclasses are copied; a plain ReportControlExtension is skipped and never runs.
          if ( extension != null && extension.GetType() != typeof( ReportControlExtension ) )
          {
            ReportControlExtension copy = extension.CreatedDetachedCopy();
            copy.Control = control;
            this.extensionRunList.Add( copy );
          }
        }
      }

      return runtimeReport;
    }

    private void AddNamedItem( DataDynamics.ActiveReports.ActiveReport3 activeReport, string name, object item )
    {
      activeReport.AddNamedItem( name, item );
    }

    private void PrepareForReportRun( DataDynamics.ActiveReports.ActiveReport3 prepReport,
                                      RallaVikConnection runConnection )
    {
      foreach ( DataDynamics.ActiveReports.Section section in prepReport.Sections )
      {
        // Handlers are attached only for the run and removed in CleanUpAfterReportRun, so repeated
        // runs do not stack them.
        section.Format += this.HandleSectionFormat;
      }

      foreach ( ReportControlExtension extension in this.extensionRunList )
      {
        extension.ReportStarting( runConnection );
      }
    }

    private void CleanUpAfterReportRun( DataDynamics.ActiveReports.ActiveReport3 cleanUpReport )
    {
      foreach ( DataDynamics.ActiveReports.Section section in cleanUpReport.Sections )
      {
        section.Format -= this.HandleSectionFormat;
      }

      foreach ( ReportControlExtension extension in this.extensionRunList )
      {
        extension.ReportFinished();
      }
    }

    public void LoadLayout( IFile file )
    {
      using ( StreamReader reader = new StreamReader( file.FileContents, Encoding.UTF8 ) )
      {
        // Lines are split by XML declaration count: everything before the second line starting
        // with "<?xml" is template XML, and everything from that line on is the report layout.
        // This matches what SaveReportToMemory writes.
        int length = ( int ) reader.BaseStream.Length;
        MemoryStream dataStream = new MemoryStream();
        MemoryStream layoutStream = new MemoryStream( length );
        StreamWriter dataWriter = new StreamWriter( dataStream, Encoding.UTF8 );
        StreamWriter layoutWriter = new StreamWriter( layoutStream, Encoding.UTF8 );

        string currentLine;
        int xmlHeaderCount = 0;
        while ( ( currentLine = reader.ReadLine() ) != null )
        {
          if ( currentLine.StartsWith( "<?xml" ) )
          {
            xmlHeaderCount++;
          }

          if ( xmlHeaderCount <= 1 )
          {
            dataWriter.WriteLine( currentLine );
          }
          else
          {
            layoutWriter.WriteLine( currentLine );
          }
        }

        dataWriter.Flush();
        layoutWriter.Flush();

        dataStream.Position = 0;
        layoutStream.Position = 0;

        XmlReaderSettings settings = new XmlReaderSettings();
        // No DTD is processed and no external resource is resolved while reading the template XML.
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        this.CopyFrom( this.Serializer.Deserialize( XmlReader.Create( dataStream, settings ) ) );
        this.report.LoadLayout( layoutStream );
        // Runs after the layout is loaded, because it matches extensions to the loaded controls by
        // name.
        this.WireUpExtensions();
        // Loading is not an edit, so the report starts out clean.
        this.report.IsDirty = false;
      }
    }

    private void CopyFrom( object obj )
    {
      ReportTemplate copyFrom = obj as ReportTemplate;

      if ( copyFrom != null )
      {
        // The setters are used, so Changed fires for HostName, Port and QueryScript when they
        // differ. The extension list is shared with the source object, not copied.
        this.HostName = copyFrom.HostName;
        this.Port = copyFrom.Port;
        this.QueryScript = copyFrom.QueryScript;
        this.Extensions = copyFrom.Extensions;
        this.ParameterEntryTitle = copyFrom.ParameterEntryTitle;
        this.Parameters.Clear();
        this.Parameters.AddRange( copyFrom.Parameters );
      }
    }

    private void WireUpExtensions()
    {
      int count = ( this.Extensions == null ) ? 0 : this.Extensions.Count;
      this.extensionDictionary = new Hashtable( count );

      if ( count > 0 )
      {
        foreach ( ReportControlExtension extension in this.Extensions )
        {
          // Hashtable.Add throws if two extensions carry the same control name.
          this.extensionDictionary.Add( extension.ControlName, extension );
        }
      }

      foreach ( DataDynamics.ActiveReports.Section section in this.Report.Sections )
      {
        foreach ( DataDynamics.ActiveReports.ARControl control in section.Controls )
        {
          ReportControlExtension extension = null;
          if ( count > 0 ) extension = ( ReportControlExtension ) this.extensionDictionary[ control.Name ];

          if ( extension != null )
          {
            extension.Control = control;
            extension.ReportTemplate = this;
          }
          else
          {
            // Controls with no stored extension are handed to ReportControlExtension.Extend.
            ReportControlExtension.Extend( this, control );
          }
        }
      }
    }

    public MemoryStream SaveReportToMemory( Designer designer )
    {
      // Only the designer showing this template's report is accepted, so the saved layout matches
      // the saved extensions.
      if ( designer.Report != this.Report )
      {
        throw new RallaVikException( "The incorrect designer instance was passed to the SaveReport function." );
      }

      this.UpdateExtensionList();

      string temporaryReportLayout = Path.GetTempFileName();
      // Saving to the temporary file can change the designer's dirty flag, so it is put back to
      // what the caller had.
      bool isDirty = designer.IsDirty;
      designer.SaveReport( temporaryReportLayout );
      designer.IsDirty = isDirty;

      try
      {
        MemoryStream result = new MemoryStream();
        using ( StreamWriter writer = new StreamWriter( result, Encoding.UTF8 ) )
        {
          this.Serializer.Serialize( writer, this );
          writer.WriteLine();

          using ( StreamReader reader = new StreamReader( temporaryReportLayout, Encoding.UTF8 ) )
          {
            string currentLine;
            while ( ( currentLine = reader.ReadLine() ) != null )
            {
              writer.WriteLine( currentLine );
            }
          }

          writer.Flush();

          // The stream is built before the using block disposes the writer, which also closes
          // result. It shares result's buffer, is not expandable, and starts at position 0.
          return new MemoryStream( result.GetBuffer(), 0, ( int ) result.Length );
        }
      }
      finally
      {
        try
        {
          File.Delete( temporaryReportLayout );
        }
        catch ( Exception e )
        {
          // A leftover temporary file is only traced; it does not turn a successful save into a
          // failure.
          Trace.WriteLine( "Failed to delete " + temporaryReportLayout );
          Trace.WriteLine( e.Message );
        }
      }
    }

    private void UpdateExtensionList()
    {
      this.extensions = new ArrayList();
      this.extensionDictionary = new Hashtable();

      foreach ( DataDynamics.ActiveReports.Section section in this.Report.Sections )
      {
        foreach ( DataDynamics.ActiveReports.ARControl control in section.Controls )
        {
          ReportControlExtension extension = control.Tag as ReportControlExtension;
          // Extensions without content are left out of both the saved list and the lookup.
          // Duplicate control names would make Add throw.
          if ( extension != null && extension.HasContent )
          {
            this.extensions.Add( extension );
            this.extensionDictionary.Add( control.Name, extension );
          }
        }
      }
    }

    private void HandleSectionFormat( object sender, EventArgs e )
    {
      DataDynamics.ActiveReports.Section section = ( DataDynamics.ActiveReports.Section ) sender;
      bool finishedState = true;

      foreach ( DataDynamics.ActiveReports.ARControl control in section.Controls )
      {
        ReportControlExtension extension = control.Tag as ReportControlExtension;

        if ( extension != null )
        {
          // Extensions run as their section is formatted, which is the first point at which the
          // runtime report's data is available.
          extension.RunExtensionAsynchronously( this.runtimeReport );
          finishedState &= extension.HasRunExtensionFinished;
        }

        DataDynamics.ActiveReports.RichTextBox text = control as DataDynamics.ActiveReports.RichTextBox;
        // Each report field replaces its placeholder in the text; a null field value becomes an
        // empty string.
        if ( text != null && this.runtimeReport != null && text.RTF.IndexOf( FieldPrefix ) >= 0 )
        {
          foreach ( DataDynamics.ActiveReports.Field field in this.runtimeReport.Fields )
          {
            string fieldValue = string.Empty;
            if ( field.Value != null )
              fieldValue = field.Value.ToString();
            text.ReplaceField( field.Name, fieldValue );
          }
        }
      }

      if ( finishedState )
      {
        return;
      }

      // Formatting is held until every extension in the section is finished. Each pass lets the
      // connection exchange data, then polls again. Example: a chart whose filler needs three
      // replies stays in this loop for at least three passes.
      do
      {
        finishedState = true;

        this.connection.CommunicateIfNeeded();

        foreach ( DataDynamics.ActiveReports.ARControl control in section.Controls )
        {
          ReportControlExtension extension = control.Tag as ReportControlExtension;
          if ( extension != null )
          {
            finishedState &= extension.HasRunExtensionFinished;
          }
        }
      } while ( !finishedState );
    }

    internal void FillDataSet( DataSet set )
    {
      if ( this.extensionRunList != null )
      {
        foreach ( ReportControlExtension extension in this.extensionRunList )
        {
          DataTable table = extension.GetDataTable();
          // Tables whose name is already in the set are skipped, so the first table for a control
          // name wins.
          if ( table != null && !set.Tables.Contains( table.TableName ) )
          {
            set.Tables.Add( table );
          }
        }
      }
    }
  }
}
