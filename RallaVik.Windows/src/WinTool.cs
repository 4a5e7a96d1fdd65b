/*
 * Static helpers for message boxes and for running a callback on a control's UI thread.
 * ShowDialogIfNeeded returns whether it showed an error, letting callers stop on failure.
 */
using System;
using System.Windows.Forms;
using RallaVik.Common;

namespace RallaVik.Windows
{
	public class WinTool
	{
        public static bool ShowDialogIfNeeded(string header, CommsReplyArgs args)
        {
            // Only null counts as no error; an empty message still shows a dialog.
            if (args.ErrorMessage != null)
            {
                MessageBox.Show(header + ":" + Environment.NewLine + args.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        public static void Note(string text)
        {
            MessageBox.Show(text, "Note", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Error(string text)
        {
            MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void InvokeInEventLoop(System.Windows.Forms.Control control, VoidCallback method)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks this thread until the method finishes on the UI thread.
                control.Invoke(method);
            }
            else
            {
                // On the UI thread the method is not run inline; it runs on a later timer tick,
                // after the current caller returns.
                EventLoopInvoker invoker = new EventLoopInvoker(control, method);
                invoker.InvokeInEventLoop();
            }
        }

    }
}
