/*
 * Exports a report document to an HTML file through the ActiveReports HtmlExport, declaring html
 * as the default extension and offering both .htm and .html in the file filter.
 */
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Html;

namespace RallaVik.Reports {
	/// <summary>
	/// Provides a document exporter for HTML files.
	/// </summary>
	public class ExportToHTMLCommand : AbstractExportToFileCommand {
		private HtmlExport exporter = null;

		public override string DefaultExtension {
			get { return "html"; }
		}

		public override string FileFilter {
			get { return "HTML Files (*.htm;*.html)|*.htm;*.html"; }
		}

		protected override void Export(DataDynamics.ActiveReports.Document.Document document, string filename) {
			// The exporter is created on the first export and reused for every later export by
			// this command.
			if (exporter == null) {
				exporter = new HtmlExport();
			}

			exporter.Export(document, filename);
		}
	}
}
