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
		/// Runs show (which shows a form modally) while the steps drive it. A step that throws or
		/// does not come within 30 seconds closes every open form, so that show returns and the
		/// test fails with the reason instead of hanging on the modal loop.
		/// </summary>
		public static T Drive<T>(Func<T> show, params Func<bool>[] steps)
		{
			int next = 0;
			string failure = null;
			DateTime deadline = DateTime.Now.AddSeconds(30);
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					try
					{
						if (next < steps.Length && steps[next]())
							next++;
						else if (next < steps.Length && DateTime.Now > deadline)
							throw new TimeoutException("step " + (next + 1) + " did not come within 30 s");
					}
					catch (Exception e)
					{
						timer.Stop();
						Form[] open = Application.OpenForms.Cast<Form>().ToArray();
						failure = e.Message + "; open forms: " + string.Join(", ", open.Select(Describe));
						foreach (Form form in open.Reverse())
							form.Close();
					}
					if (next == steps.Length)
						timer.Stop();
				};
				timer.Start();
				T result = show();
				if (failure != null)
					throw new XunitException("A step driving the modal form failed: " + failure);
				return result;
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
