/*
 * Exports a report document to a PDF file through the ActiveReports PdfExport, declaring pdf as
 * the default extension and file filter.
 */
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Pdf;

namespace RallaVik.Reports {
	/// <summary>
	/// Provides a document exporter for PDF files.
	/// </summary>
	public class ExportToPDFCommand : AbstractExportToFileCommand {
		private PdfExport exporter = null;

		public override string DefaultExtension {
			get { return "pdf"; }
		}

		public override string FileFilter {
			get { return "PDF Files (*.pdf)|*.pdf"; }
		}

		protected override void Export(DataDynamics.ActiveReports.Document.Document document, string filename) {
			if (exporter == null) {
				// The exporter is created once and reused, so the highest image quality set here
				// applies to every export made by this command.
				exporter = new PdfExport();
				exporter.ImageQuality = ImageQuality.Highest;
			}

			exporter.Export(document, filename);
		}
	}
}
