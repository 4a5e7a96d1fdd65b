using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RallaVik.Data;
using RallaVik.Script;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Script
{
	public class MetascriptEditorTests
	{
		[Fact]
		public void ANewScriptIsEditedSavedAndReopenedAndClosingWithChangesAsks()
		{
			// A new name under the temp folder for each run, so runs never share a file; the file
			// is deleted at the end.
			string path = Path.Combine(Path.GetTempPath(), "untitled-" + Guid.NewGuid().ToString("N") + ".ms");
			using (MetascriptEditor editor = new MetascriptEditor())
			{
				editor.Edit(new LocalFile(path));
				editor.Show();
				MetascriptEditControl control = editor.EditControl;
				// The new file starts empty, so typing at the caret gives exactly this text.
				Type(control, "LET a = 1;\nRETURN a;");

				control.FindAndReplace();
				FindReplaceForm find = Application.OpenForms.OfType<FindReplaceForm>().Single();
				find.findTextBox.Text = "a";
				find.replaceTextBox.Text = "total";
				find.matchCaseCheckBox.Checked = true;
				find.replaceAllButton.PerformClick();
				find.Close();
				Assert.Equal("LET total = 1;\nRETURN total;", control.Text);
				// Undo reverts the whole replace-all in one step, and Redo brings both
				// replacements back before the indent.
				control.Undo();
				Assert.Equal("LET a = 1;\nRETURN a;", control.Text);
				control.Redo();
				((RichTextBox)control.Controls[0]).SelectAll();
				// With every line selected, the indent puts a tab before each line.
				control.IncreaseIndent();
				((RichTextBox)control.Controls[0]).Select(0, 0);
				// With the caret back at the start, only the first line is commented, and the
				// marker goes before its tab.
				control.Comment();
				Assert.Equal("//\tLET total = 1;\n\tRETURN total;", control.Text);

				control.Save();
				Assert.False(control.IsModified);
			}
			// The file holds the text as it was typed, with its "\n" line ends unchanged.
			Assert.Equal("//\tLET total = 1;\n\tRETURN total;", File.ReadAllText(path));

			using (MetascriptEditor reopened = new MetascriptEditor())
			{
				reopened.Edit(new LocalFile(path));
				Assert.Equal("//\tLET total = 1;\n\tRETURN total;", reopened.EditControl.Text);
				reopened.Show();
				// Typing marks the reopened script modified, so closing it must ask.
				Type(reopened.EditControl, "RETURN 0;\n");
				bool asked = false;
				// The question is modal, so the answer is set up before Close. Cancel keeps the
				// editor open.
				WhenShown("Metascript", delegate(Form box) { asked = true; box.DialogResult = DialogResult.Cancel; });
				reopened.Close();
				Assert.True(asked);
				Assert.True(reopened.Visible);
				// No closes the editor without saving.
				WhenShown("Metascript", delegate(Form box) { box.DialogResult = DialogResult.No; });
				reopened.Close();
				Assert.False(reopened.Visible);
			}
			File.Delete(path);
		}

		[Fact]
		public void TheOutputPanelCheckMarkFollowsThePanel()
		{
			using (MetascriptEditor editor = new MetascriptEditor())
			{
				editor.Show();
				// Searches the drop-down of every top menu. Single fails if the item is missing or
				// appears twice.
				ToolStripMenuItem item = editor.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
					.SelectMany(menu => menu.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Text == "&Output Panel");
				Assert.False(item.Checked);
				item.PerformClick();
				Assert.True(item.Checked);
				Assert.True(editor.EditControl.OutputPanelVisible);
				item.PerformClick();
				Assert.False(item.Checked);
				Assert.False(editor.EditControl.OutputPanelVisible);
			}
		}

		[Fact]
		public void AScriptRunsWithItsArgumentAndASyntaxErrorShowsItsLine()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (MetascriptEditor editor = new MetascriptEditor(new Host(server)))
			{
				MetascriptEditControl control = editor.EditControl;
				// The script declares one argument, so running it asks for it in a modal dialog,
				// which is answered here before the run.
				control.Text = "DECLARE ARGUMENTS limit;\nPRINT 'level', TANK1.LEVEL;\nRETURN @limit - TANK1.LEVEL;";
				WhenShown("Metascript Arguments", delegate(Form form)
				{
					form.Controls.OfType<TextBox>().Single().Text = "10";
					form.DialogResult = DialogResult.OK;
				});
				Run(control);
				// The server's TANK1.LEVEL reads 3.25 here, so with limit 10 the result is 10 -
				// 3.25 = 6.75.
				Assert.Equal("level 3.25" + Environment.NewLine + "Result: 6.75", control.OutputText);

				control.Text = "RETURN 1;\nRETURN (2;";
				Run(control);
				Assert.StartsWith("Syntax error on line 2:", control.OutputText);
			}
		}

		[Fact]
		public void ServerSaveAsWritesTheScriptIntoTheServerFolder()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			{
				Host host = new Host(server);
				host.LoginIfNeeded();
				using (ServerSavingEditor editor = new ServerSavingEditor(host))
				{
					editor.Edit(new LocalFile(Path.Combine(Path.GetTempPath(), "untitled-" + Guid.NewGuid().ToString("N") + ".ms")));
					Type(editor.EditControl, "RETURN 'saved';");
					bool saved = false;
					editor.MetascriptSaved += delegate { saved = true; };
					editor.EditControl.ServerSaveAs();
					// The save goes through the connection, so the loop keeps it communicating
					// until MetascriptSaved is raised.
					Pump(delegate { host.Connection.CommunicateIfNeeded(); return saved; });
					Assert.Equal("RETURN 'saved';", File.ReadAllText(Path.Combine(server.Root, "scripts/saved.ms")));
					// The title takes the saved file's name.
					Assert.Equal("saved.ms", editor.Text);
				}
			}
		}

		[Fact]
		public void TheTypeEditorPutsTheSavedScriptIntoTheObject()
		{
			Scripted scripted = new Scripted();
			PropertyDescriptor property = TypeDescriptor.GetProperties(scripted)["Script"];
			// The editor's dialog is never shown. This delegate acts as the user on it, and the
			// dialog then counts as accepted.
			UITypeEditorContext context = new UITypeEditorContext(scripted, property, delegate(Form form)
			{
				MetascriptEditControl control = ((MetascriptEditor)form).EditControl;
				Assert.Equal("RETURN 0;", control.Text);
				((RichTextBox)control.Controls[0]).SelectAll();
				Type(control, "RETURN 42;");
				control.Save();
			});
			// The editor is looked up for the Metascript type, not for the property.
			UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetEditor(property.PropertyType, typeof(UITypeEditor));

			object value = editor.EditValue(context, context, scripted.Script);

			Assert.Equal("RETURN 42;", ((RallaVik.Script.Metascript)value).SourceCode);
			// The object's property gets the saved script as well as the returned value.
			Assert.Equal("RETURN 42;", scripted.Script.SourceCode);
		}

		/// <summary>
		/// Types at the caret as a user would.
		/// </summary>
		private static void Type(MetascriptEditControl control, string text)
		{
			((RichTextBox)control.Controls[0]).SelectedText = text;
		}

		private static void Run(MetascriptEditControl control)
		{
			bool complete = false;
			EventHandler handler = delegate { complete = true; };
			// Subscribed before running, so a run that ends at once is still seen.
			control.MetascriptRunComplete += handler;
			control.ExecuteMetascript();
			Pump(delegate { return complete; });
			// Unsubscribed so that each Run's handler sees only its own run.
			control.MetascriptRunComplete -= handler;
		}

		private static void Pump(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Keeps the message loop turning, 20 ms at a time, and fails after 20 seconds.
			while (!done())
			{
				Assert.True(watch.ElapsedMilliseconds < 20000, "Timed out.");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Acts as the user on the next window with this title (a message box or dialog).
		/// </summary>
		private static void WhenShown(string title, Action<Form> user)
		{
			// A Windows Forms timer ticks on the UI thread, even inside a message box's modal
			// loop, so it reaches the box while Show or Close is still waiting.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
				if (form != null)
				{
					// Disposed before acting, so it acts once, on the first visible form with this
					// title. A hidden form with the same title is passed over.
					timer.Dispose();
					user(form);
				}
			};
			timer.Start();
		}

		private class Host : IRallaVikConnectionHost
		{
			private readonly MetaServerProcess server;
			private readonly RallaVikConnection connection;

			public Host(MetaServerProcess server)
			{
				this.server = server;
				connection = server.Connection();
			}

			public RallaVikConnection Connection { get { return connection; } }

			public void LoginIfNeeded()
			{
				connection.Open();
				connection.Login(server.User, server.Password);
			}

			public event EventHandler ConnectionChanged;
		}

		/// <summary>
		/// An editor whose server save dialog picks scripts/saved.ms, as the Studio's does.
		/// </summary>
		private class ServerSavingEditor : MetascriptEditor
		{
			public ServerSavingEditor(IRallaVikConnectionHost host) : base(host)
			{
			}

			protected internal override bool SupportsServerSaveAs { get { return true; } }

			protected internal override string ShowServerSaveAsDialog()
			{
				return "scripts/saved.ms";
			}
		}

		public class Scripted
		{
			public RallaVik.Script.Metascript Script { get; set; } = "RETURN 0;";
		}

		/// <summary>
		/// The property grid's side of a type editor: the edited property, and a dialog service
		/// where the user does their part.
		/// </summary>
		private class UITypeEditorContext : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			private readonly object instance;
			private readonly PropertyDescriptor property;
			private readonly Action<Form> user;

			public UITypeEditorContext(object instance, PropertyDescriptor property, Action<Form> user)
			{
				this.instance = instance;
				this.property = property;
				this.user = user;
			}

			public IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return property; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			/// <summary>
			/// Only the editor service is offered, and that service is this object.
			/// </summary>
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }

			/// <summary>
			/// Runs the user's part instead of showing the dialog, and always reports OK.
			/// </summary>
			public DialogResult ShowDialog(Form dialog)
			{
				user(dialog);
				return DialogResult.OK;
			}
		}
	}
}
