using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using RallaVik.Data;

namespace RallaVik.Reports
{
  /// <summary>
  /// A <see cref="Designer"/> replacement to be used with <see cref="ReportControlExtension"/> items.
  /// </summary>
  public class ReportDesigner : Designer
  {
    private ReportTemplate rallaVikReport;

    public ReportDesigner()
    {
    }

    public ReportTemplate RallaVikReport
    {
      get
      {
        // Created on first use around the designer's current report, then reused even if that
        // report is replaced.
        if ( this.rallaVikReport == null )
        {
          this.rallaVikReport = new ReportTemplate( this.Report );
        }

        return this.rallaVikReport;
      }
    }
  }
}
