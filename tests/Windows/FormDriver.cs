using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit.Sdk;

namespace RallaVik.Tests.Windows
{
	/// <summary>
	/// Drives a form the code under test shows modally: each step runs on the UI loop when it
	/// returns true (its condition held and it acted); the next step waits for the one before.
	/// </summary>
	internal static class FormDriver
	{
		/// <summary>
		/// Runs show (which shows a form modally) while the steps drive it. A step that throws, one
		/// whose condition does not hold within 30 seconds of the step before, or a form still open
		/// 30 seconds after the last step closes every open form, so that show returns and the test
		/// fails with the reason instead of hanging.
		/// </summary>
		public static T Drive<T>(Func<T> show, params Func<bool>[] steps)
		{
			int next = 0;
			string failure = null;
			DateTime deadline = DateTime.Now.AddSeconds(30);
			Timer timer = null;
			void Start()
			{
				timer = new Timer();
				timer.Interval = 50;
				timer.Tick += Tick;
				timer.Start();
			}
			void Tick(object sender, EventArgs e)
			{
				// A step may show a modal form of its own and return only when it closes: the next
				// timer starts first, so that the later steps and the deadline still come meanwhile.
				((Timer)sender).Dispose();
				Start();
				if (failure != null)
				{
					// A form that still refuses to close 5 s on: end the message loop instead.
					if (DateTime.Now > deadline)
						Application.ExitThread();
					return;
				}
				int step = next;
				try
				{
					if (step == steps.Length)
					{
						if (DateTime.Now > deadline)
							throw new TimeoutException("the form did not close within 30 s of the last step");
					}
					else if (steps[next++]())
						deadline = DateTime.Now.AddSeconds(30);
					else if (next == step + 1)
					{
						next = step;
						if (DateTime.Now > deadline)
							throw new TimeoutException("step " + (step + 1) + " did not come within 30 s");
					}
				}
				catch (Exception ex)
				{
					Form[] open = Application.OpenForms.Cast<Form>().ToArray();
					failure = failure ?? (ex is TimeoutException ? ex.Message : ex.ToString()) + "; open forms: " + string.Join(", ", open.Select(Describe));
					deadline = DateTime.Now.AddSeconds(5);
					foreach (Form form in open.Reverse())
						form.Close();
				}
			}
			Start();
			try
			{
				T result = show();
				if (failure != null)
					throw new XunitException("A step driving the modal form failed: " + failure);
				return result;
			}
			finally
			{
				timer.Dispose();
			}
		}

		/// <summary>
		/// A form's type, title and text (Mono's message box keeps its text in a field).
		/// </summary>
		private static string Describe(Form form)
		{
			FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return form.GetType().Name + " \"" + form.Text + "\" " + (message == null ? string.Empty : message.GetValue(form));
		}

		public static T Field<T>(object owner, string name)
		{
			Type type = owner as Type ?? owner.GetType();
			FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			return (T)field.GetValue(owner is Type ? null : owner);
		}

		public static void Call(object owner, string name, params object[] arguments)
		{
			owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);
		}
	}
}
