/*
 * Exports a report document to a plain text file through the ActiveReports TextExport, declaring
 * txt as the default extension and file filter.
 */
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Text;

namespace RallaVik.Reports {
	/// <summary>
	/// Provides a document exporter for Text files.
	/// </summary>
	public class ExportToTextCommand : AbstractExportToFileCommand {
		private TextExport exporter = null;

		public override string DefaultExtension {
			get { return "txt"; }
		}

		public override string FileFilter {
			get { return "Text Files (*.txt)|*.txt"; }
		}

		protected override void Export(DataDynamics.ActiveReports.Document.Document document, string filename) {
			// Created lazily on the first export and reused for each later one.
			if (exporter == null) {
				exporter = new TextExport();
			}

			exporter.Export(document, filename);
		}
	}
}
