/*
 * Exports a report document to a Rich Text file through the ActiveReports RtfExport; the filter
 * also lists .doc names, but the content written is always RTF.
 */
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Rtf;

namespace RallaVik.Reports {
	/// <summary>
	/// Provides a document exporter for Rich Text files.
	/// </summary>
	public class ExportToRTFCommand : AbstractExportToFileCommand {
		private RtfExport exporter = null;

		public override string DefaultExtension {
			get { return "rtf"; }
		}

		public override string FileFilter {
			get { return "Rich Text Files (*.rtf;*.doc)|*.rtf;*.doc"; }
		}

		protected override void Export(DataDynamics.ActiveReports.Document.Document document, string filename) {
			// Created lazily on the first export and reused afterwards, so one exporter serves
			// every call on this command.
			if (exporter == null) {
				exporter = new RtfExport();
			}

			exporter.Export(document, filename);
		}
	}
}
