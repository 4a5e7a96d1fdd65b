using System;
using System.Reflection;
using System.Windows.Forms;

namespace RallaVik.Tests.Windows
{
	/// <summary>
	/// Drives a form the code under test shows modally: each step runs on the UI loop when it
	/// returns true (its condition held and it acted); the next step waits for the one before.
	/// </summary>
	internal static class FormDriver
	{
		public static Timer Steps(params Func<bool>[] steps)
		{
			int next = 0;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (next < steps.Length && steps[next]())
					next++;
				if (next == steps.Length)
					timer.Dispose();
			};
			timer.Start();
			return timer;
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
