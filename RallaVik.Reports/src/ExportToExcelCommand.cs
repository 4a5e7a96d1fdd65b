/*
 * Writes a report document to an Excel .xls file on a single sheet, and supplies the extension and
 * filter for the base class's save dialog.
 */
using DataDynamics.ActiveReports.Export.Xls;
using DataDynamics.ActiveReports.Document;

namespace RallaVik.Reports
{
	public class ExportToExcelCommand : AbstractExportToFileCommand
	{
		private XlsExport exporter;

		public ExportToExcelCommand() { }

		public override string DefaultExtension
		{
			get { return "xls"; }
		}

		public override string FileFilter
		{
			get { return "Excel Files (*.xls)|*.xls"; }
		}

		protected override void Export(Document document, string filename)
		{
			// The exporter is created and configured on first use and then kept, so later exports
			// through this command reuse it.
			if (null == exporter)
			{
				exporter = new XlsExport();

				exporter.AutoRowHeight = true;
				exporter.RemoveVerticalSpace = true;
				exporter.DisplayGridLines = false;

				exporter.MultiSheet = false;
				exporter.RemoveVerticalSpace = true;
				exporter.UseCellMerging = true;
			}
			exporter.Export(document, filename);
		}
	}
}
