using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Data.Messages;
using RallaVik.Desktop.Modules.DataGrid;
using RallaVik.Graphics;
using RallaVik.Serialization;
using RallaVik.Studio;
using RallaVik.Tests.Support;
using RallaVik.Tests.Vnc;
using RallaVik.Vnc.Windows.Forms;
using RallaVik.Windows;
using RallaVik.Windows.SyncFusion;
using Syncfusion.Runtime.Serialization;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;
using static RallaVik.Tests.Windows.FormDriver;

namespace RallaVik.Tests.Studio
{
	/// <summary>
	/// Each test runs the Studio from its Main, as `RallaVikStudio.exe args` does, and drives the
	/// main window's menu items while Main's message loop runs; the last step closes the window.
	/// State a new process would start without (licence features, options, app state, the
	/// default connection) is dropped before each run; the app state lives in a temp folder.
	/// </summary>
	public class StudioTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N"));
		private readonly string sample;
		private readonly string oldDirectory = Environment.CurrentDirectory;
		private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public StudioTests()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			string tests = Path.GetDirectoryName(new Uri(typeof(StudioTests).Assembly.CodeBase).LocalPath);
			while (!Directory.Exists(Path.Combine(tests, "tests/Graphics")))
				tests = Path.GetDirectoryName(tests);
			sample = Path.Combine(folder, "sample.dgt");
			File.Copy(Path.Combine(tests, "tests/Graphics/sample.dgt"), sample);
			File.Copy(Path.Combine(tests, "tests/Reports/batches.rep"), Path.Combine(folder, "batches.rep"));
			File.WriteAllText(Path.Combine(folder, "levels.ms"), "RETURN 'LEVELS';\n");
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = oldDirectory;
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
			Reset(typeof(AppStateSerializer), "singleton");
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}

		private static void Reset(Type type, string field)
		{
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		/// <summary>
		/// Runs Main with the arguments while the steps drive the main window; returns it closed.
		/// </summary>
		private static RallaVikStudioForm Run(string[] args, params Func<RallaVikStudioForm, bool>[] steps)
		{
			Reset(typeof(RallaVik.Studio.RallaVikStudio), "graphicsFeature");
			Reset(typeof(RallaVik.Studio.RallaVikStudio), "reportsFeature");
			Reset(typeof(RallaVikStudioOptions), "singleton");
			Reset(typeof(AppStateSerializer), "singleton");
			Reset(typeof(RallaVikConnectionRegistry), "defaultConnection");
			Func<RallaVikStudioForm> main = () => Field<RallaVikStudioForm>(typeof(RallaVikStudioForm), "mainForm");
			Func<bool>[] driven = steps.Select(step => (Func<bool>)(() => main() != null && main().Visible && step(main())))
				.Concat(new Func<bool>[] { () => { main().Close(); return true; } }).ToArray();
			return Drive(() =>
			{
				typeof(RallaVikStudioForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
				return main();
			}, driven);
		}

		private static bool Click(RallaVikStudioForm studio, string item)
		{
			Field<BarItem>(studio, item).PerformClick();
			return true;
		}

		private static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
		}

		private static ToolStripItem MenuItem(RallaVikStudioForm studio, string menu, string text)
		{
			ToolStripMenuItem top = studio.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => (i.Text ?? "").Replace("&", "") == menu);
			return top.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => (i.Text ?? "").Replace("&", "").Trim() == text);
		}

		private static bool LogOn(string user, string password)
		{
			LoginForm form = Open<LoginForm>();
			if (form == null)
				return false;
			Field<TextBox>(form, "userTextBox").Text = user;
			Field<TextBox>(form, "passwordTextBox").Text = password;
			Field<Button>(form, "loginButton").PerformClick();
			return true;
		}

		[Fact]
		public void StartOpensTheNamedFilesWithTheMenusAndPropertyWindowAndWritesTheLog()
		{
			Type[] children = null;
			bool propertyWindow = false;
			string[] menus = null;
			try
			{
				Run(new[] { sample, "levels.ms", "-debug" }, studio =>
				{
					children = studio.MdiChildren.Select(c => c.GetType()).ToArray();
					propertyWindow = Field<DockingManager>(studio, "dockingManager").GetDockVisibility(Field<Control>(studio, "propertyEditor"));
					menus = studio.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => (i.Text ?? "").Replace("&", "")).ToArray();
					return children.Length == 2;
				});
			}
			finally
			{
				RallaVikConnection.SerializationDebuggingWriter.Close();
				RallaVikConnection.SerializationDebuggingWriter = null;
				RallaVikConnection.SerializationDebuggingIsOutput = false;
				System.Diagnostics.Trace.Listeners.Remove(Field<System.Diagnostics.TraceListener>(typeof(RallaVikStudioForm), "traceListener"));
			}
			Assert.Equal(new[] { typeof(GraphicEditor), typeof(StudioMetascriptEditor) }, children);
			Assert.True(propertyWindow);
			Assert.Equal(new[] { "File", "Edit", "View", "Window", "Help" }, menus.Take(2).Concat(menus.Skip(menus.Length - 3)));
			Assert.True(File.Exists("studio.log"));
			Assert.False(DgtModel.LicensedForSaves);
		}

		[Fact]
		public void NewGraphicMetascriptAndReportMergeTheirSaveItemsAndOnlyMetascriptsSave()
		{
			bool?[] saves = new bool?[3];
			string[] items = { "newGraphicItem", "newMetascriptItem", "newReportItem" };
			Type[] children = null;
			Run(new string[0],
				studio => Click(studio, items[0]),
				studio => (saves[0] = MenuItem(studio, "File", "Save")?.Enabled) != null && Click(studio, items[1]),
				studio => (saves[1] = MenuItem(studio, "File", "Save")?.Enabled) != null && Click(studio, items[2]),
				studio =>
				{
					saves[2] = MenuItem(studio, "File", "Save")?.Enabled;
					children = studio.MdiChildren.Select(c => c.GetType()).ToArray();
					return true;
				});
			Assert.Equal(new[] { typeof(GraphicEditor), typeof(StudioMetascriptEditor), typeof(ReportEditor) }, children);
			Assert.Equal(new bool?[] { false, true, false }, saves);
		}

		[Fact]
		public void OpenedFilesAreRecentAfterARestartAndOneReopens()
		{
			string[] files = { sample, Path.Combine(folder, "levels.ms"), Path.Combine(folder, "batches.rep") };
			Run(new string[0], studio =>
			{
				foreach (string file in files)
					studio.OpenFile(file);
				return true;
			});
			StringCollection recent = null;
			Type reopened = null;
			Run(new string[0], studio =>
			{
				recent = Field<ListBarItem>(studio, "recentFilesItem").ChildCaptions;
				Call(studio, "HandleRecentFileClick", studio, new ListBarItemClickedEventArgs(2));
				reopened = studio.ActiveMdiChild?.GetType();
				return true;
			});
			Assert.Equal(files, recent.Cast<string>());
			Assert.Equal(typeof(ReportEditor), reopened);
		}

		[Fact]
		public void ServerConnectRefusesAWrongPasswordThenOpensServerFilesAndDisconnects()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			{
				File.Copy(sample, Path.Combine(server.Root, "scripts/sample.dgt"));
				string refusal = null;
				bool loggedOn = false, disconnected = false;
				string[] paths = { "/scripts/tempview.ms", "/scripts/sample.dgt", "/data/table.dbf" };
				int opened = 0;
				Func<RallaVikStudioForm, bool> openNext = studio => Click(studio, "remoteOpenItem");
				Func<RallaVikStudioForm, bool> choose = studio =>
				{
					ServerFileDialog dialog = Open<ServerFileDialog>();
					if (dialog == null || Field<bool>(dialog, "directoryListInProgress"))
						return false;
					Field<TextBox>(dialog, "fileName").Text = paths[opened++];
					Field<Button>(dialog, "okButton").PerformClick();
					return true;
				};
				Type[] children = null;
				Run(new string[0],
					studio => Click(studio, "connectItem"),
					studio =>
					{
						LoginForm form = Open<LoginForm>();
						if (form != null)
							Field<TextBox>(form, "serverTextBox").Text = "127.0.0.1:" + server.Port;
						return LogOn(server.User, "wrong");
					},
					studio => (refusal = Field<Label>(Open<LoginForm>(), "statusLabel").Text).Length > 0 && LogOn(server.User, server.Password),
					studio => (loggedOn = studio.Connection.LoggedIn) && openNext(studio), choose,
					studio => openNext(studio), choose,
					studio => openNext(studio), choose,
					studio =>
					{
						children = studio.MdiChildren.Select(c => c.GetType()).ToArray();
						return Click(studio, "disconnectItem");
					},
					studio => disconnected = !studio.Connection.IsOpen);
				Assert.Contains("refused", refusal);
				Assert.True(loggedOn);
				Assert.True(disconnected);
				Assert.Equal(new[] { typeof(StudioMetascriptEditor), typeof(GraphicEditor), typeof(DataGridForm) }, children);
			}
		}
	}
}
