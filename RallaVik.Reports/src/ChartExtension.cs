/*
 * Binds a chart control to its own query while a report runs. When a command text is set,
 * RunExtensionAsynchronously starts a filler on the connection handed in by ReportStarting, and
 * the template then polls HasRunExtensionFinished until the filler is done, at which point the
 * filled view becomes the chart's data source. With no command text, the chart shares the report's
 * data source. ReportFinished drops the connection, and GetDataTable exposes the filled rows.
 */
using System;
using System.Data;

namespace RallaVik.Reports
{
  /// <summary>
  /// A <see cref="ReportControlExtension"/> for <see cref="DataDynamics.ActiveReports.ChartControl"/> objects within
  /// a <see cref="ReportTemplate"/>.
  /// </summary>
  [global::System.Serializable]
  public class ChartExtension : ReportControlExtension
  {
    private RallaVik.Data.RallaVikConnection connection;
    private RallaVik.Data.RallaVikDataTableFiller filler;
    private string commandText = string.Empty;

    public ChartExtension()
    {
    }

    public ChartExtension( DataDynamics.ActiveReports.ChartControl control ) : base( control )
    {
    }

    protected ChartExtension( string name ) : base( name )
    {
    }

    [global::System.ComponentModel.Browsable(false)]
    public string CommandText
    {
      get { return this.commandText; }
      set
	    {
		    // The change event is raised on every set, even when the value is unchanged.
		    this.commandText = value;
        this.RaiseChangedEvent();
	    }
    }

    public RallaVik.Script.Metascript CommandScript
    {
      get { return this.CommandText; }
      set { this.CommandText = value; }
    }

    public override bool HasContent
    {
      get { return true; }
    }

	  public DataDynamics.ActiveReports.ChartControl Chart
	  {
		  get { return ( DataDynamics.ActiveReports.ChartControl ) this.Control; }
	  }

	  public bool HasChart
	  {
		  get { return ( this.Control != null && this.Control is DataDynamics.ActiveReports.ChartControl ); }
	  }

    public override ReportControlExtension CreatedDetachedCopy()
    {
      // Only the control name and command text carry over; control, connection and filler stay
      // unset until the template binds the copy to a runtime control.
      ChartExtension c = new ChartExtension( this.ControlName );
      c.CommandText = this.commandText;
      return c;
    }

	  internal override void ReportStarting( RallaVik.Data.RallaVikConnection newConnection )
	  {
		  this.connection = newConnection;
	  }

	  internal override void RunExtensionAsynchronously( DataDynamics.ActiveReports.ActiveReport3 report )
	  {
		  // A filler left from an earlier run is disposed first, so each run issues its own query.
		  this.DisposeOfFiller();

		  if ( RallaVik.Common.StringTool.IsBlankOrNull( this.commandText ) )
	    {
        this.Chart.DataSource = report.DataSource;
		    return;
	    }

		  this.filler = new RallaVik.Data.RallaVikDataTableFiller( this.connection, this.CommandText );

	    if ( this.HasChart )
	    {
        // Null marks the chart as still waiting; HasRunExtensionFinished assigns the filled table
        // only while DataSource is null.
        this.Chart.DataSource = null;
	    }
	  }

	  internal override bool HasRunExtensionFinished
	  {
	    get
	    {
		    // Without a connection or a filler there is nothing to wait for, so the extension
		    // counts as finished.
		    if ( this.connection != null && this.filler != null )
		    {
		      // Each poll lets the filler take whatever data has arrived so far.
		      if ( !this.filler.Finished ) this.filler.FillIfAvailable();
		      if ( this.filler.Finished && this.HasChart && this.Chart.DataSource == null )
		      {
            this.Chart.DataSource = this.filler.View.ToTable();
		      }

		      return this.filler.Finished;
		    }

		    return true;
	    }
	  }

	  internal override void ReportFinished()
	  {
		  this.connection = null;
	  }

	  private void DisposeOfFiller()
	  {
      if ( this.filler != null )
      {
        this.filler.Dispose();
        this.filler = null;
      }
	  }

    internal override DataTable GetDataTable()
    {
      if ( this.filler != null )
      {
        // The table is named after the control, so FillDataSet adds at most one table per control
        // name.
        return this.filler.View.ToTable( this.ControlName );
      }
      return null;
    }
  }
}
