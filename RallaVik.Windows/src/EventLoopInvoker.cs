using System;
using System.Windows.Forms;

namespace RallaVik.Windows
{
    /// <summary>
    /// This class exists to stick a delegate on the heap, since calling Invoke with no parameters
    /// causes occurrence of an inexplicable compiler error for creating a lambda method with 0 parameters.
    /// </summary>
    class EventLoopInvoker : System.Windows.Forms.Timer
    {
        private Control control;
        private Delegate method;

        /// <summary>
        /// Wraps one deferred call: a one-shot timer that runs the delegate on the control's thread
        /// and then disposes itself.
        /// </summary>
        internal EventLoopInvoker(Control control, Delegate method)
        {
            this.control = control;
            this.method = method;
            // One millisecond is the shortest interval; the call still waits until the current
            // message has been handled.
            Interval = 1;
        }

        internal void InvokeInEventLoop()
        {
            Start();
        }

        // this will be somewhat delayed, but can't seem to guarantee that Invoke is complete since
        // the delegate may throw an exception we can't catch.  So rely on timer to run it after it's done.
        protected override void OnTick(EventArgs e)
        {
            base.OnTick(e);
            // Stopped before invoking so the delegate runs once even if it throws.
            Stop();
            control.Invoke(method);
            Dispose();
        }
    }
}
