/*
 * End-to-end tests of report design, preview and export against a started meta server process. The
 * designer and the data source and chart dialogs are driven through their private fields via
 * FormDriver helpers. Every run goes through Run, which shows a viewer in a form while a 50 ms
 * timer answers parameter prompts and closes message boxes. Run pumps events until the viewer
 * stops running or 30 seconds pass, then returns the viewer with the prompt count and script
 * output. Exports call a non-public Export method, and PDF and Excel files are turned back into
 * text with external tools before being searched.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using RallaVik.Data;
using RallaVik.Reports;
using RallaVik.Tests.Support;
using Xunit;
using static RallaVik.Tests.Windows.FormDriver;

namespace RallaVik.Tests.Reports
{
	/// <summary>
	/// Designing, running and exporting reports against the meta server stand-in, with
	/// tests/Reports/batches.rep: a page header whose LevelBox has the value script
	/// "RETURN TANK1.LEVEL;", a detail of BATCH and QUANTITY, a chart in the report header and
	/// one parameter "plant" that the query script prints.
	/// </summary>
	public class ReportTests
	{
		[Fact]
		public void ANewReportIsDesignedAndPreviewed()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (Form form = new Form())
			{
				ReportDesigner designer = new ReportDesigner { Dock = DockStyle.Fill };
				form.Controls.Add(designer);
				form.Show();
				// With a toolbox item chosen, the next left press on the design surface places a
				// text box there and selects it.
				designer.ToolBoxItem = "TextBox";
				// The detail band's area starts below the page header (10 + 18 + 24 + 18 pixels).
				Call(designer.Controls[0].Controls[0], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 106, 80, 0));
				// The new box is the only selected control.
				var box = (DataDynamics.ActiveReports.TextBox)designer.Selection[0];
				Assert.Equal("Detail", box.Parent.Name);
				box.DataField = "BATCH";

				using (DataSourceForm dataSource = new DataSourceForm(designer.RallaVikReport))
				{
					dataSource.Show();
					// The script prints the parameter's value and returns the name of the table
					// that feeds the detail.
					Field<Control>(dataSource, "queryScriptEditor").Text = "PRINT 'Batches for', @plant;\nRETURN 'BATCHES';";
					// Each Add creates a parameter and selects it, so nameBox renames the one just
					// added.
					Field<Button>(dataSource, "addButton").PerformClick();
					Field<Control>(dataSource, "nameBox").Text = "plant";
					// A second parameter, added and deleted, must leave the first as it was.
					Field<Button>(dataSource, "addButton").PerformClick();
					Field<Button>(dataSource, "deleteButton").PerformClick();
					Field<Button>(dataSource, "okayButton").PerformClick();
				}
				// Single fails unless the delete removed exactly the second parameter.
				Assert.Equal("plant", designer.RallaVikReport.Parameters.Cast<ReportParameter>().Single().Name);

				int prompts;
				string output;
				// "North" answers the plant prompt; the PRINT text is read from the script output.
				Assert.Contains("B-101", Text(Run(server, (v, h) => v.Run(designer, h), "North", out prompts, out output).Document));
				Assert.Contains("Batches for North", output);

				// A second parameter is added with the first selected last; a later dialog that selects the
				// second and is cancelled leaves the first its name.
				using (DataSourceForm dataSource = new DataSourceForm(designer.RallaVikReport))
				{
					dataSource.Show();
					Field<Button>(dataSource, "addButton").PerformClick();
					Field<Control>(dataSource, "nameBox").Text = "minq";
					// Index 0 is "plant", selected last before OK.
					Field<ListBox>(dataSource, "parameterList").SelectedIndex = 0;
					Field<Button>(dataSource, "okayButton").PerformClick();
				}
				using (DataSourceForm dataSource = new DataSourceForm(designer.RallaVikReport))
				{
					dataSource.Show();
					// The second parameter, "minq", is selected before Cancel.
					Field<ListBox>(dataSource, "parameterList").SelectedIndex = 1;
					Field<Button>(dataSource, "cancelButton").PerformClick();
				}
				// After the cancelled dialog, the first parameter must still be "plant".
				Assert.Equal("plant", designer.RallaVikReport.Parameters.Cast<ReportParameter>().First().Name);
			}
		}

		[Fact]
		public void APreviewAsksForTheParameterOnceAndShowsTheRowsAndTheValueScript()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			{
				int prompts;
				string output;
				ReportTemplate template = Load(RepFile());
				Document document = Run(server, (v, h) => v.Run(template, h), "North", out prompts, out output).Document;
				string text = Text(document);
				// Batch numbers, a quantity, the value script's tank level and the page count must
				// all appear in the rendered text.
				foreach (string batch in new[] { "B-100", "B-101", "B-102", "310.5", "3.25", "Page 1 of 1" })
					Assert.Contains(batch, text);
				// Page 1 has the report header's chart above the page header's title.
				Assert.True(document.Pages[0].Items.OfType<TextItem>().Single(t => t.Text == "Batch report").Bounds.Top
					>= document.Pages[0].Items.OfType<ImageItem>().Single().Bounds.Bottom);
				Assert.Contains("Batches for North", output);
				// The plant parameter must be asked for only once in the whole run.
				Assert.Equal(1, prompts);

				// Without a query script the run uses current values: it still asks only once.
				ReportTemplate current = Load(RepFile());
				// Clearing the query script takes the path without the query.
				current.QueryScript = string.Empty;
				Assert.Contains("3.25", Text(Run(server, (v, h) => v.Run(current, h), "South", out prompts, out output).Document));
				Assert.Equal(1, prompts);
			}
		}

		[Fact]
		public void TheDocumentIsExportedToEveryFormat()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			{
				int prompts;
				string output;
				ReportTemplate template = Load(RepFile());
				Document document = Run(server, (v, h) => v.Run(template, h), "North", out prompts, out output).Document;
				string folder = Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(folder);
				try
				{
					// Each command writes the document in its own format; the file extension comes
					// from the command.
					AbstractExportToFileCommand[] commands = { new ExportToPDFCommand(), new ExportToRTFCommand(),
						new ExportToExcelCommand(), new ExportToTextCommand(), new ExportToHTMLCommand() };
					foreach (AbstractExportToFileCommand command in commands)
					{
						string file = Path.Combine(folder, "batches." + command.DefaultExtension);
						// Export is a non-public instance method taking the document and the
						// target path, so it is called by reflection.
						typeof(AbstractExportToFileCommand).GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Instance)
							.Invoke(command, new object[] { document, file });
						// PDF and XLS are binary, so their text is extracted first; the other
						// formats are read as plain text.
						string content = command is ExportToPDFCommand ? PdfText(file)
							: command is ExportToExcelCommand ? XlsText(file) : File.ReadAllText(file);
						Assert.Contains("B-101", content);
						Assert.Contains("310.5", content);
					}
				}
				finally
				{
					Directory.Delete(folder, true);
				}
			}
		}

		[Fact]
		public void AChartIsFilledFromTheCommandItsDataSourceFormSets()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (Form form = new Form())
			{
				ReportDesigner designer = LoadedDesigner(form);
				// The chart is the first control of the first section, the report header.
				ChartControl chart = (ChartControl)designer.Report.Sections[0].Controls[0];
				using (ChartDataSourceForm chartForm = new ChartDataSourceForm(chart))
				{
					chartForm.Show();
					// The script creates view L from a CSV file and returns its name as the
					// chart's data.
					Field<Control>(chartForm, "editor").Text = "CREATE VIEW L AS SELECT * FROM FILE 'data/levels.csv';\nRETURN 'L';";
					Field<Button>(chartForm, "okayButton").PerformClick();
				}

				int prompts;
				string output;
				ReportViewer viewer = Run(server, (v, h) => v.Run(designer, h), "North", out prompts, out output);
				// The chart's rows appear in the viewer's data set as table Chart1.
				DataTable chartData = viewer.GetDataSet().Tables["Chart1"];
				Assert.Equal(new[] { "T1", "T2" }, chartData.Rows.Cast<DataRow>().Select(r => r["TANK"].ToString()));

				// A run that fails because the server has gone leaves the data set empty.
				Run(server, (v, h) => { server.Dispose(); v.Run(designer, h); }, "North", out prompts, out output, viewer);
				Assert.Empty(viewer.GetDataSet().Tables);
			}
		}

		[Fact]
		public void TheClientScriptRunsWithTheReportAndWritesToTheOutput()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (Form form = new Form())
			{
				ReportDesigner designer = LoadedDesigner(form);
				// Scripting exposes a text box for client script, whose Detail_Format handler
				// writes each row's quantity.
				designer.EnableScripting = true;
				designer.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = "public void Detail_Format()\n{\n  WriteLine(QuantityBox.Text);\n}";

				int prompts;
				string output;
				Run(server, (v, h) => v.Run(designer, h), "North", out prompts, out output);
				// The PRINT line from the query script comes first, then one quantity for each
				// detail row in order.
				Assert.Equal(new[] { "Batches for North", "250", "310.5", "275" }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
			}
		}

		[Fact]
		public void AScriptThatDeclaresItsArgumentsIsSentUnchanged()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				ReportTemplate template = Load(RepFile());
				template.QueryScript = "DECLARE ARGUMENTS plant;\nRETURN 'BATCHES';";
				// A script that already declares its arguments is sent as it is.
				Assert.Equal(template.QueryScript, template.CreateQueryCommand(connection).CommandText);

				template.QueryScript = "RETURN 'BATCHES';";
				// Without a declaration, one naming the template's parameter is prepended.
				Assert.StartsWith("DECLARE ARGUMENTS plant;", template.CreateQueryCommand(connection).CommandText);
			}
		}

		/// <summary>
		/// A fixed connection for the viewer: LoginIfNeeded does nothing and ConnectionChanged is
		/// never raised.
		/// </summary>
		private class Host : IRallaVikConnectionHost
		{
			public Host(RallaVikConnection connection)
			{
				Connection = connection;
			}

			public RallaVikConnection Connection { get; private set; }

			public void LoginIfNeeded()
			{
			}

			public event EventHandler ConnectionChanged;
		}

		/// <summary>
		/// Runs the report in a shown viewer (a new one unless given), entering the plant into each
		/// ParameterEntryForm that opens and closing any message box, until the run ends.
		/// </summary>
		private static ReportViewer Run(MetaServerProcess server, Action<ReportViewer, IRallaVikConnectionHost> start, string plant, out int prompts, out string output, ReportViewer viewer = null)
		{
			// Counts the parameter forms answered, and is returned through prompts.
			int shown = 0;
			using (RallaVikConnection connection = server.LoggedOnConnection())
			using (Form form = new Form())
			using (Timer answer = new Timer { Interval = 50 })
			{
				// A viewer passed in is reused, so its state after an earlier run can be checked.
				viewer = viewer ?? new ReportViewer { Dock = DockStyle.Fill };
				form.Controls.Add(viewer);
				form.Show();
				answer.Tick += (s, e) =>
				{
					// Message boxes are found by their form type name and closed so that the run
					// can continue.
					Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Close();
					// Only a visible entry form is answered; a hidden one would count as another
					// prompt.
					ParameterEntryForm entry = Application.OpenForms.OfType<ParameterEntryForm>().FirstOrDefault(f => f.Visible);
					if (entry == null)
						return;
					shown++;
					// Searches recursively for the control named parameterEntry and takes its
					// first MaskedTextBox.
					Control value = entry.Controls.Find("parameterEntry", true)[0].Controls.OfType<MaskedTextBox>().First();
					value.Text = plant;
					// Pushes the typed text to the bound value before OK is clicked.
					value.DataBindings[0].WriteValue();
					Field<Button>(entry, "okayButton").PerformClick();
				};
				answer.Start();
				// The timer is already running, so a prompt that opens during start is answered.
				start(viewer, new Host(connection));
				Stopwatch clock = Stopwatch.StartNew();
				// DoEvents lets the timer tick and the run progress on this thread; the loop gives
				// up after 30 seconds.
				do
					Application.DoEvents();
				while (viewer.IsRunning && clock.Elapsed.TotalSeconds < 30);
				Assert.False(viewer.IsRunning, "The report run did not end.");
				prompts = shown;
				output = viewer.ScriptOutput;
				// Taken out of the form, so that it outlives it for a later run.
				form.Controls.Remove(viewer);
				return viewer;
			}
		}

		private static string Text(Document document)
		{
			// Joins the text items of every page, in page order, with newlines.
			return string.Join("\n", document.Pages.SelectMany(p => p.Items.OfType<TextItem>()).Select(t => t.Text));
		}

		private static string PdfText(string file)
		{
			// The "-" argument makes the tool write the extracted text to standard output.
			Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
			// Standard output is read to the end before waiting, so a full pipe cannot block the
			// process.
			string text = pdftotext.StandardOutput.ReadToEnd();
			pdftotext.WaitForExit();
			return text;
		}

		private static string XlsText(string file)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheetAt(0);
				// LastRowNum is zero-based, so 1 is added to include the last row; rows that were
				// never written come back null and are skipped.
				return string.Join("\n", Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null)
					.SelectMany(r => r.Cells).Select(c => c.StringCellValue));
			}
		}

		private static ReportTemplate Load(string path)
		{
			ReportTemplate template = new ReportTemplate();
			// The file is opened before the layout is read, and closed once it is loaded.
			using (LocalFile file = new LocalFile(path))
			{
				file.StartFileOpen();
				template.LoadLayout(file);
			}
			return template;
		}

		/// <summary>A designer shown in the form, with tests/Reports/batches.rep loaded.</summary>
		private static ReportDesigner LoadedDesigner(Form form)
		{
			ReportDesigner designer = new ReportDesigner { Dock = DockStyle.Fill };
			form.Controls.Add(designer);
			form.Show();
			using (LocalFile file = new LocalFile(RepFile()))
			{
				file.StartFileOpen();
				designer.RallaVikReport.LoadLayout(file);
			}
			return designer;
		}

		private static string RepFile()
		{
			// Climbs from the test assembly's folder until the repository-relative report file
			// exists, as SampleFile does in the graphics tests.
			string folder = Path.GetDirectoryName(new Uri(typeof(ReportTests).Assembly.CodeBase).LocalPath);
			while (!File.Exists(Path.Combine(folder, "tests/Reports/batches.rep")))
				folder = Path.GetDirectoryName(folder);
			return Path.Combine(folder, "tests/Reports/batches.rep");
		}
	}
}
