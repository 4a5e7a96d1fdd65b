using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Tests.Support;
using RallaVik.Windows.SyncFusion;
using Syncfusion.Windows.Forms.Grid;
using Xunit;
using static RallaVik.Tests.Windows.FormDriver;

namespace RallaVik.Tests.Windows
{
	public class ServerFileDialogTests
	{
		private static bool Listed(ServerFileDialog dialog)
		{
			// The list is final only when listing has ended and no sort is pending on the timer.
			return !Field<bool>(dialog, "directoryListInProgress") && !Field<Timer>(dialog, "sortTimer").Enabled;
		}

		private static string Names(TypedBindingList list)
		{
			return string.Join(" ", list.Cast<IDirectoryEntry>().Select(e => e.FileName));
		}

		private static void Click(ServerFileDialog dialog, string handler, int row, string column)
		{
			int col = Field<int>(dialog, column);
			Call(dialog, handler, Field<GridDataBoundGrid>(dialog, "fileGrid"), new GridCellClickEventArgs(row, col, null));
		}

		[Fact]
		public void ListsEntersSortsAndChoosesAFileAndKeepsTheFolderForTheServer()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				string data = Path.Combine(server.Root, "data");
				// The size, date and name orders of these three files all differ: alpha.ms is
				// largest, table.dbf oldest, and alpha.ms newest.
				File.WriteAllText(Path.Combine(data, "alpha.ms"), new string('x', 5000));
				File.SetLastWriteTime(Path.Combine(data, "table.dbf"), new DateTime(2020, 1, 1));
				File.SetLastWriteTime(Path.Combine(data, "levels.csv"), new DateTime(2021, 1, 1));
				File.SetLastWriteTime(Path.Combine(data, "alpha.ms"), new DateTime(2022, 1, 1));
				// The home folder and the settings storage are kept for the process: a home folder from
				// a dialog on another server would stop this one asking its server, and the Studio
				// tests' storage lies in a temp folder that is gone.
				foreach (string kept in new[] { "homeDirectory", "storage" })
					typeof(ServerFileDialog).GetField(kept, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				using (ServerFileDialog dialog = new ServerFileDialog(connection))
				{
					TypedBindingList list = Field<TypedBindingList>(dialog, "filteredFileList");
					string top = null, byName = null, bySize = null, byDate = null;
					Assert.Equal(DialogResult.OK, Drive(dialog.ShowDialog, () => Listed(dialog) && list.Count > 0,
						delegate
						{
							top = Names(list);
							// Row 0 holds the headers, so the list entry at index i is grid row i
							// + 1.
							Click(dialog, "fileGrid_CellDoubleClick", 1 + Names(list).Split(' ').ToList().IndexOf("data"), "fileNameIndex");
							return true;
						},
						delegate
						{
							if (!Listed(dialog) || !Names(list).Contains("alpha.ms"))
								return false;
							// Clicking a header in row 0 sorts by that column.
							Click(dialog, "fileGrid_CellClick", 0, "sizeIndex");
							bySize = Names(list);
							Click(dialog, "fileGrid_CellClick", 0, "lastModifiedIndex");
							byDate = Names(list);
							Click(dialog, "fileGrid_CellClick", 0, "fileNameIndex");
							byName = Names(list);
							// Row 3 is the third file in name order, table.dbf.
							Field<GridDataBoundGrid>(dialog, "fileGrid").SetCurrentRow(3);
							Field<Button>(dialog, "okButton").PerformClick();
							return true;
						}));
					Assert.Equal("data scripts readme.txt", top);
					Assert.Equal("levels.csv table.dbf alpha.ms", bySize);
					Assert.Equal("table.dbf levels.csv alpha.ms", byDate);
					Assert.Equal("alpha.ms levels.csv table.dbf", byName);
					// The portable path has forward slashes, so the comparison does not depend on
					// the platform.
					Assert.Equal("/data/table.dbf", FileTool.GetPortablePath(dialog.SelectedPath));
					// A new dialog on the same server opens in the folder last chosen.
					Assert.Equal("/data", Field<string>(new ServerFileDialog(connection), "defaultDirectory"));
				}
			}
		}
	}
}
