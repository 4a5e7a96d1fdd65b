using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using RallaVik.Common;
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
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N"));
		private readonly string sample;
		/// <summary>
		/// The current directory and XDG_CONFIG_HOME are changed for the test and put back in
		/// Dispose.
		/// </summary>
		private readonly string oldDirectory = Environment.CurrentDirectory;
		private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public StudioTests()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
			// Points the config home into the folder, where the app state is kept.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			string tests = Path.GetDirectoryName(new Uri(typeof(StudioTests).Assembly.CodeBase).LocalPath);
			// Climbs from the test assembly's folder until it finds the one that holds
			// tests/Graphics. If no folder does, the path runs out to null and Path.Combine
			// throws.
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
			// Dropped again after the test, so no later test reuses this folder's app state.
			Reset(typeof(AppStateSerializer), "singleton");
			ResetConnectionUtility();
			// A file that is still held open leaves the folder behind rather than failing the
			// test.
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}

		private static void Reset(Type type, string field)
		{
			// Nulls a private static field. A wrong field name throws here, because GetField then
			// returns null.
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		/// <summary>
		/// Drops the log-on and timer subscriptions Main makes through the connection utility.
		/// </summary>
		private static void ResetConnectionUtility()
		{
			Reset(typeof(RallaVikConnectionRegistry), "connectionRequested");
			Reset(typeof(SyncfusionConnectionUtility), "connectionRequestedCallbackInitialized");
			Reset(typeof(WindowsFormsConnectionUtility), "communicationsTimer");
		}

		/// <summary>
		/// Runs Main with the arguments while the steps drive the main window; returns it closed.
		/// </summary>
		private static RallaVikStudioForm Run(string[] args, params Func<RallaVikStudioForm, bool>[] steps)
		{
			// Cleared before Main, so that each run starts as a new process would.
			Reset(typeof(RallaVik.Studio.RallaVikStudio), "graphicsFeature");
			Reset(typeof(RallaVik.Studio.RallaVikStudio), "reportsFeature");
			Reset(typeof(RallaVikStudioOptions), "singleton");
			Reset(typeof(AppStateSerializer), "singleton");
			Reset(typeof(RallaVikConnectionRegistry), "defaultConnection");
			ResetConnectionUtility();
			// The field is not reset, so it can still hold the window from an earlier run. That
			// window is no longer visible, so the visibility check keeps the steps waiting for the
			// new one.
			Func<RallaVikStudioForm> main = () => Field<RallaVikStudioForm>(typeof(RallaVikStudioForm), "mainForm");
			Func<bool>[] driven = steps.Select(step => (Func<bool>)(() => main() != null && main().Visible && step(main())))
				.Concat(new Func<bool>[] { () => { main().Close(); return true; } }).ToArray();
			return Drive(() =>
			{
				// Main is private. It runs the message loop and returns once the window closes.
				typeof(RallaVikStudioForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
				return main();
			}, driven);
		}

		private static bool Click(RallaVikStudioForm studio, string item)
		{
			// Items are looked up by their field name. Returning true lets Click end a step's &&
			// chain.
			Field<BarItem>(studio, item).PerformClick();
			return true;
		}

		private static T Open<T>() where T : Form
		{
			// Only visible forms count, so this returns null until the form is up.
			return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
		}

		private static ToolStripItem MenuItem(RallaVikStudioForm studio, string menu, string text)
		{
			// Ampersands are dropped so that mnemonics don't affect matching. A missing top menu
			// throws, while a missing item gives null.
			ToolStripMenuItem top = studio.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => (i.Text ?? "").Replace("&", "") == menu);
			return top.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => (i.Text ?? "").Replace("&", "").Trim() == text);
		}

		private static bool LogOn(string user, string password)
		{
			// Returns false until the log-on form is open, so the step waits for it.
			LoginForm form = Open<LoginForm>();
			if (form == null)
				return false;
			Field<TextBox>(form, "userTextBox").Text = user;
			Field<TextBox>(form, "passwordTextBox").Text = password;
			Field<Button>(form, "loginButton").PerformClick();
			return true;
		}

		/// <summary>
		/// Logs on, once the log-on form is open, to the server at this machine's port.
		/// </summary>
		private static bool LogOn(int port, string user, string password)
		{
			LoginForm form = Open<LoginForm>();
			// The server box is filled only when the form is open. Otherwise the inner LogOn
			// returns false as well.
			if (form != null)
				Field<TextBox>(form, "serverTextBox").Text = "127.0.0.1:" + port;
			return LogOn(user, password);
		}

		[Fact]
		public void StartOpensTheNamedFilesWithTheMenusAndPropertyWindowAndWritesTheLog()
		{
			Type[] children = null;
			bool propertyWindow = false;
			string[] menus = null;
			try
			{
				// "-debug" turns on the log and the serialization debugging that the finally block
				// turns off.
				Run(new[] { sample, "levels.ms", "-debug" }, studio =>
				{
					children = studio.MdiChildren.Select(c => c.GetType()).ToArray();
					propertyWindow = Field<DockingManager>(studio, "dockingManager").GetDockVisibility(Field<Control>(studio, "propertyEditor"));
					menus = studio.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => (i.Text ?? "").Replace("&", "")).Where(t => t.Length > 0).ToArray();
					// Waits until both named files are open.
					return children.Length == 2;
				});
			}
			finally
			{
				// These are static and outlive the run, so they are undone even if the run fails.
				RallaVikConnection.SerializationDebuggingWriter.Close();
				RallaVikConnection.SerializationDebuggingWriter = null;
				RallaVikConnection.SerializationDebuggingIsOutput = false;
				System.Diagnostics.Trace.Listeners.Remove(Field<System.Diagnostics.TraceListener>(typeof(RallaVikStudioForm), "traceListener"));
			}
			Assert.Equal(new[] { typeof(GraphicEditor), typeof(StudioMetascriptEditor) }, children);
			Assert.True(propertyWindow);
			// The active metascript editor's Text menu is merged in.
			Assert.Equal(new[] { "File", "Edit", "View", "Text", "Window", "Help" }, menus);
			Assert.True(File.Exists("studio.log"));
			// Licence features were reset before the run, so saves are unlicensed.
			Assert.False(DgtModel.LicensedForSaves);
		}

		[Fact]
		public void NewGraphicMetascriptAndReportMergeTheirSaveItemsAndOnlyMetascriptsSave()
		{
			// A null means the File menu had no Save item at that point.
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
		public void DockPanelsShowTheirLabelsAndTabsFollowASaveAsAndClosing()
		{
			string[] panels = { "propertyEditor", "dgtParts", "graphicOverviewControl", "reportExplorer" };
			string[] captions = null, renamed = null, menus = null, closed = null;
			// MenuStrip is a ToolStrip too, so it is left out. The other strip holds the document
			// tabs.
			Func<RallaVikStudioForm, string[]> tabs = studio => studio.Controls.OfType<ToolStrip>().Single(s => !(s is MenuStrip))
				.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
			Run(new[] { sample, "levels.ms" },
				studio =>
				{
					// Each panel's caption is the only Label beside it in its parent.
					captions = panels.Select(p => Field<Control>(studio, p).Parent.Controls.OfType<Label>().Single().Text).ToArray();
					MenuItem(studio, "File", "Save As...").PerformClick();
					return true;
				},
				studio =>
				{
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Save As");
					if (dialog == null)
						return false;
					// Types the new path into whichever control has focus, then accepts.
					dialog.ActiveControl.Text = Path.Combine(folder, "pumps.ms");
					dialog.AcceptButton.PerformClick();
					return true;
				},
				studio =>
				{
					// Waits for the tab to show the new name before closing the metascript.
					if (!(renamed = tabs(studio)).Contains("pumps.ms"))
						return false;
					studio.ActiveMdiChild.Close();
					return true;
				},
				studio => (menus = studio.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToArray()) != null && Click(studio, "closeAllItem"),
				studio => (closed = tabs(studio)).Length == 0);
			Assert.Equal(new[] { "Properties", "Parts", "Overview", "Report" }, captions);
			Assert.Equal(new[] { "sample.dgt", "pumps.ms" }, renamed);
			// The graphic left active after the metascript closes has its own menus again.
			Assert.Contains("Draw", menus);
			Assert.Empty(closed);
		}

		[Fact]
		public void OpenedFilesAreRecentAfterARestartAndOneReopens()
		{
			// The recent list is expected to keep the order in which these are opened.
			string[] files = { sample, Path.Combine(folder, "levels.ms"), Path.Combine(folder, "batches.rep") };
			Run(new string[0], files.Select(file => (Func<RallaVikStudioForm, bool>)(studio =>
			{
				studio.OpenFile(file);
				return true;
			})).ToArray());
			StringCollection recent = null;
			Type reopened = null;
			// A second Run is a restart, and the recent list comes back from the app state in the
			// folder.
			Run(new string[0], studio =>
			{
				recent = Field<ListBarItem>(studio, "recentFilesItem").ChildCaptions;
				// Index 2 is the third file, batches.rep, so a report editor opens.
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
				// Puts the graphic where the server serves it as /scripts/sample.dgt.
				File.Copy(sample, Path.Combine(server.Root, "scripts/sample.dgt"));
				string refusal = null;
				bool loggedOn = false, disconnected = false;
				string[] paths = { "/scripts/tempview.ms", "/scripts/sample.dgt", "/data/table.dbf" };
				int opened = 0;
				Func<RallaVikStudioForm, bool> openNext = studio => Click(studio, "remoteOpenItem");
				Func<RallaVikStudioForm, bool> choose = studio =>
				{
					ServerFileDialog dialog = Open<ServerFileDialog>();
					// Waits until the dialog's directory listing has finished before typing a
					// path.
					if (dialog == null || Field<bool>(dialog, "directoryListInProgress"))
						return false;
					// Each pass takes the next of the three paths.
					Field<TextBox>(dialog, "fileName").Text = paths[opened++];
					Field<Button>(dialog, "okButton").PerformClick();
					return true;
				};
				Type[] children = null;
				// The wrong password leaves the log-on form open with a status text. The right
				// password is then typed into the same form.
				Run(new string[0],
					studio => Click(studio, "connectItem"),
					studio => LogOn(server.Port, server.User, "wrong"),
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
				// Sorted by type name, so the order in which the three finish opening doesn't
				// matter.
				Assert.Equal(new[] { typeof(DataGridForm), typeof(GraphicEditor), typeof(StudioMetascriptEditor) }, children.OrderBy(t => t.Name));
			}
		}

		private static string MessageText(Form box)
		{
			// The message box text is read from a private field of the box's form.
			return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
		}

		[Fact]
		public void AboutShowsTheVersionAndUnlicensedFeaturesAndActivateShowsTheLicensingError()
		{
			// Starts empty, so that the texts of both error boxes can be appended.
			string about = null, errors = string.Empty;
			bool licenseButton = false;
			Func<RallaVikStudioForm, bool> closeError = studio =>
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Licensing Error");
				if (box == null)
					return false;
				errors += MessageText(box);
				box.Close();
				return true;
			};
			Run(new string[0],
				studio => Click(studio, "aboutItem"),
				studio =>
				{
					AboutForm form = Open<AboutForm>();
					if (form == null)
						return false;
					about = Field<Label>(form, "versionLabel").Text + Field<Label>(form, "specialNotesLabel").Text;
					licenseButton = Field<Button>(form, "licenseButton").Visible;
					form.Close();
					return true;
				},
				studio => Click(studio, "activateGraphicsItem"), closeError,
				studio => Click(studio, "activateReportsItem"), closeError);
			Assert.Contains("Version " + RallaVik.Studio.RallaVikStudio.Version, about);
			Assert.Contains("Graphics Editing: Unlicensed", about);
			Assert.Contains("Reports Editing: Unlicensed", about);
			Assert.True(licenseButton);
			Assert.Contains("Error activating the Graphics license", errors);
			Assert.Contains("Error activating the Reports license", errors);
		}

		[Fact]
		public void ViewItemsShowAndHideTheirPanelsAndFollowWithTheirChecks()
		{
			string[] items = { "viewPropItem", "dgtPartsItem", "overviewItem", "reportExplorerItem" };
			string[] panels = { "propertyEditor", "dgtParts", "graphicOverviewControl", "reportExplorer" };
			bool[] before = new bool[4], after = new bool[4], checks = new bool[4];
			Run(new string[0], studio =>
			{
				DockingManager docking = Field<DockingManager>(studio, "dockingManager");
				for (int i = 0; i < items.Length; i++)
				{
					before[i] = docking.GetDockVisibility(Field<Control>(studio, panels[i]));
					Click(studio, items[i]);
					after[i] = docking.GetDockVisibility(Field<Control>(studio, panels[i]));
					checks[i] = Field<BarItem>(studio, items[i]).Checked;
				}
				return true;
			});
			// Properties, Parts and Overview start shown and the report explorer hidden. Each
			// click flips its panel, and the check follows.
			Assert.Equal(new[] { true, true, true, false }, before);
			Assert.Equal(before.Select(v => !v), after);
			Assert.Equal(after, checks);
		}

		[Fact]
		public void OptionsTypedIntoTheFormAreBackAfterARestart()
		{
			string parts = Path.Combine(folder, "parts.xml");
			Run(new string[0],
				studio => Click(studio, "optionsBarItem"),
				studio =>
				{
					RallaVikStudioOptionsForm form = Open<RallaVikStudioOptionsForm>();
					if (form == null)
						return false;
					Field<ButtonEdit>(form, "macrodir").TextBox.Text = folder;
					Field<ButtonEdit>(form, "partsFile").TextBox.Text = parts;
					// Typed a key at a time; the spacing is below its least value, 4.
					IntegerTextBox width = Field<IntegerTextBox>(form, "pixelWidthEditor");
					// Cleared, then keyed in one character at a time, as a user types.
					width.Text = string.Empty;
					foreach (char key in "1280")
						width.Text += key;
					Field<IntegerTextBox>(form, "vertGridSpacingEditor").Text = "2";
					// Leaving the fields validates them, which writes them into the options.
					form.ValidateChildren();
					Field<Button>(form, "okayButton").PerformClick();
					return true;
				});
			RallaVikStudioOptions options = null;
			// The second run only needs the options that the first run saved.
			Run(new string[0], studio => (options = RallaVikStudioOptions.Singleton) != null);
			Assert.Equal(folder, options.Macrodir);
			Assert.Equal(parts, options.PartsDefinitionFile);
			Assert.Equal(1280, options.DiagramWidth);
			Assert.Equal(4, options.VerticalGridSpacing);
		}

		[Fact]
		public void AcceptConnectionModeTakesAPeerWhoseLogOnLogsTheStudioOn()
		{
			string user = null;
			Socket peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				Run(new string[0],
					studio => Click(studio, "acceptItem"),
					studio =>
					{
						peer.Connect(IPAddress.Loopback, 48720);
						// The peer logs on with its own credentials, and the studio takes that
						// log-on as its own.
						new TcpObjectSession(peer).Send(new LogonRequest("operator", "secret", string.Empty));
						return true;
					},
					studio =>
					{
						if (!studio.Connection.LoggedIn)
							return false;
						user = studio.Connection.UserName;
						return Click(studio, "acceptItem");
					});
			}
			finally
			{
				// Closed even if the run fails.
				peer.Close();
			}
			Assert.Equal("operator", user);
		}

		[Fact]
		public void VncConnectDirectWithTypedLettersAndThroughTheMetaServerAndDesktopMessagesOpenAGridAndABrowser()
		{
			using (X11VncProcess vnc = X11VncProcess.Start())
			using (MetaServerProcess meta = MetaServerProcess.Start("--vnc 127.0.0.1:" + vnc.Port))
			{
				// The first session goes straight to the VNC server, and the second through the
				// meta server as its user.
				VncSessionSettings[] sessions = {
					new VncSessionSettings { Host = "127.0.0.1:" + vnc.Port, ConnectToVncDirectly = true },
					new VncSessionSettings { Host = "127.0.0.1:" + meta.Port, User = meta.User, Password = meta.Password } };
				int next = 0;
				Func<RallaVikStudioForm, bool> login = studio =>
				{
					VncConnectionForm dialog = Open<VncConnectionForm>();
					if (dialog == null)
						return false;
					// Each connection dialog takes the next session.
					dialog.LoadSettings(sessions[next++]);
					((Button)dialog.Controls.Find("loginButton", true)[0]).PerformClick();
					return true;
				};
				Func<RallaVikStudioForm, VncControl> viewer = studio =>
					(VncControl)studio.MdiChildren.OfType<VncForm>().Last().Controls[0];
				Func<RallaVikStudioForm, int> grids = studio => studio.MdiChildren.OfType<DataGridForm>().Count();
				string server = null, user = null;
				bool askedAgain = false;
				Type[] children = null;
				// The studio logs on as engineer, not as the meta server's user, so the first grid
				// for the second session asks for a log-on.
				Run(new string[0],
					studio => Click(studio, "connectItem"),
					studio => LogOn(meta.Port, "engineer", "design"),
					studio => studio.Connection.LoggedIn && Click(studio, "vncConnectItem"), login,
					studio =>
					{
						// The pointer goes over xev once the session is up; xev then takes the keys.
						if (studio.MdiChildren.OfType<VncForm>().Count() != 1)
							return false;
						Call(viewer(studio), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, X11VncProcess.EventPoint.X, X11VncProcess.EventPoint.Y, 0));
						return vnc.Events.Contains("MotionNotify");
					},
					studio =>
					{
						// Letters pass the window's key handling as the message loop's do: menu
						// mnemonics first, then the viewer.
						VncControl control = viewer(studio);
						foreach (char key in "fn")
						{
							Message message = Message.Create(control.Handle, 0x102 /* WM_CHAR */, (IntPtr)key, IntPtr.Zero);
							// Only what the pre-processing leaves unhandled goes on to the
							// viewer's WndProc.
							if (control.PreProcessControlMessage(ref message) != PreProcessControlState.MessageProcessed)
								Call(control, "WndProc", message);
						}
						return true;
					},
					studio => vnc.Events.Contains("keysym 0x6e, n") && Click(studio, "vncConnectItem"), login,
					studio =>
					{
						if (studio.MdiChildren.OfType<VncForm>().Count() < 2)
							return false;
						Call(studio, "HandleViewerInstructionReceived", viewer(studio), new TextEventArgs("Browser", "about:blank"));
						// Logged on as another user than the session: it logs on with a modal form, so
						// it runs after this step returns.
						studio.BeginInvoke((Action)(() => Call(studio, "HandleViewerInstructionReceived",
							viewer(studio), new TextEventArgs("DataGrid", "/data/table.dbf"))));
						return true;
					},
					studio =>
					{
						LoginForm form = Open<LoginForm>();
						if (form == null)
							return false;
						// The log-on form comes prefilled with the session's server and user.
						server = Field<TextBox>(form, "serverTextBox").Text;
						user = Field<TextBox>(form, "userTextBox").Text;
						return LogOn(meta.Port, meta.User, meta.Password);
					},
					studio => grids(studio) == 1 && studio.BeginInvoke((Action)(() => Call(studio, "HandleViewerInstructionReceived",
						viewer(studio), new TextEventArgs("DataGrid", "/data/table.dbf")))) != null,
					studio =>
					{
						// Now logged on to the session's server as its user: the grid opens at once.
						// A log-on form here is closed, so that the test ends.
						LoginForm form = Open<LoginForm>();
						// A log-on form here would mean the studio asked again.
						askedAgain |= form != null;
						form?.Close();
						children = studio.MdiChildren.Select(c => c.GetType()).ToArray();
						return form == null && grids(studio) == 2;
					});
				Assert.Equal("127.0.0.1:" + meta.Port, server);
				Assert.Equal(meta.User, user);
				Assert.False(askedAgain);
				Assert.Equal(new[] { typeof(VncForm), typeof(VncForm), typeof(WebBrowserForm), typeof(DataGridForm), typeof(DataGridForm) }, children);
				// Both letters reached the VNC server, f before n, so the f was not taken as a
				// menu mnemonic.
				Assert.Matches(@"keysym 0x66, f(.*\n)+.*keysym 0x6e, n", vnc.Events);
			}
		}
	}
}
