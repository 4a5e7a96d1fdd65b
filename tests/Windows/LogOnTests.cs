using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Tests.Support;
using RallaVik.Windows.SyncFusion;
using Xunit;
using static RallaVik.Tests.Windows.FormDriver;

namespace RallaVik.Tests.Windows
{
	public class LogOnTests
	{
		/// <summary>
		/// Fills in the log-on form and presses Login.
		/// </summary>
		private static bool LogOn(LoginForm form, string user, string password, bool remember)
		{
			// It returns true so that it can end a condition chain in a Drive step.
			Field<TextBox>(form, "userTextBox").Text = user;
			Field<TextBox>(form, "passwordTextBox").Text = password;
			Field<CheckBox>(form, "rememberCheckBox").Checked = remember;
			Field<Button>(form, "loginButton").PerformClick();
			return true;
		}

		[Fact]
		public void AWrongPasswordShowsTheRefusalAndTheRightOneLogsOnAndIsRemembered()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = new RallaVikConnection())
			using (LoginForm form = new LoginForm())
			{
				connection.ServerAddress = "127.0.0.1:" + server.Port;
				string refusal = null;
				bool stayedOpen = false;
				Assert.True(Drive(() => form.Login(connection),
					() => form.Visible && LogOn(form, server.User, "wrong", false),
					delegate
					{
						refusal = Field<Label>(form, "statusLabel").Text;
						stayedOpen = form.Visible;
						// The second log-on waits until the refusal shown names the user.
						return refusal.Contains(server.User) && LogOn(form, server.User, server.Password, true);
					}));
				Assert.Contains("refused", refusal);
				Assert.True(stayedOpen);
				// Remember was ticked on the second log-on, so the credentials are stored under
				// the server address.
				Credentials remembered = Credentials.GetCredentials(connection.ServerAddress);
				Assert.Equal(server.User, remembered.UserName);
				Assert.Equal(server.Password, remembered.Password);
			}
		}

		[Fact]
		public void AConnectionAskedForFromTheRegistryBringsUpTheLogOnForm()
		{
			// The utility's subscriptions last for the process; they are taken back afterwards so
			// that later tests' registry connections do not ask for a log-on.
			FieldInfo requested = typeof(RallaVikConnectionRegistry).GetField("connectionRequested", BindingFlags.NonPublic | BindingFlags.Static);
			object before = requested.GetValue(null);
			RallaVikConnection connection = null;
			using (MetaServerProcess server = MetaServerProcess.Start())
			{
				try
				{
					SyncfusionConnectionUtility.Initialize();
					connection = Drive(() => RallaVikConnectionRegistry.GetConnection("127.0.0.1:" + server.Port), delegate
					{
						// The registry opens the log-on form itself, so it is found among the open
						// forms.
						LoginForm form = Application.OpenForms.OfType<LoginForm>().FirstOrDefault(f => f.Visible);
						return form != null && LogOn(form, server.User, server.Password, false);
					});
					Assert.True(connection.LoggedIn);
				}
				finally
				{
					// This restores the subscriptions even when the log-on fails.
					requested.SetValue(null, before);
					if (connection != null)
						connection.Close();
				}
			}
		}
	}
}
