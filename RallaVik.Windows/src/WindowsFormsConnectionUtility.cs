using System;
using System.Diagnostics;
using System.Windows.Forms;
using RallaVik.Data;

namespace RallaVik.Windows
{
    /// <summary>
    /// Static helper that drives server communications from a Windows Forms timer, so polling
    /// always runs on the UI thread.
    /// </summary>
    public static class WindowsFormsConnectionUtility
    {
        // name independent of namespace in which it's used, since tend to use it directly
        private static System.Windows.Forms.Timer communicationsTimer;

        /// <summary>
        /// Idempotent: only the first call creates the timer and subscribes, so later calls from
        /// the property accessors are harmless.
        /// </summary>
        public static void Initialize()
        {
            if (communicationsTimer == null)
            {
                communicationsTimer = new System.Windows.Forms.Timer();
                communicationsTimer.Interval = 100;
                // Timer stays off until a connection is requested; polling never starts at
                // initialization.
                communicationsTimer.Enabled = false;
                communicationsTimer.Tick += communicationsTimer_Tick;
                // don't allow comms to start before the windows object associated with them has loaded.
                RallaVikConnectionRegistry.ConnectionRequested += RallaVikConnectionRegistry_ConnectionRequested;
            }
        }

        private static void RallaVikConnectionRegistry_ConnectionRequested(object sender, ConnectionArgs e)
        {
            // Polling begins on the first request and the handler unsubscribes itself, so later
            // requests do not re-run this.
            communicationsTimer.Enabled = true;
            RallaVikConnectionRegistry.ConnectionRequested -= RallaVikConnectionRegistry_ConnectionRequested;
        }

        /// <summary>
        /// Only RallaVikConnectionRegistryException is handled; any other exception escapes the
        /// tick handler.
        /// </summary>
        private static void communicationsTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                RallaVikConnectionRegistry.CommunicateIfNeeded();
            }
            catch (RallaVikConnectionRegistryException syncExc)
            {
                Trace.WriteLine("Error servicing RallaVikConnectionRegistry communications:");
                Trace.WriteLine(syncExc);
                // When a handler is attached it gets the error instead of the message box, with a
                // null sender and no exception details.
                if (CommunicationsError != null)
                {
                    // give native channel to handle communication problems
                    CommunicationsError(null, EventArgs.Empty);
                }
                else
                {
                    // when doing multithreaded async access, can get multiple error messages displayed
                    if (!currentlyDisplayingErrorDialog)
                    {
                        // The flag is set before the modal dialog because its message loop keeps
                        // the timer ticking, and each failing tick would otherwise open another
                        // dialog.
                        currentlyDisplayingErrorDialog = true;
                        MessageBox.Show("Server communication errors have occurred:" + Environment.NewLine + syncExc.Message, "Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        currentlyDisplayingErrorDialog = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reading or setting the rate creates the timer on demand; the default is 100
        /// milliseconds.
        /// </summary>
        public static int ServiceRateMilliseconds
        {
            get
            {
                Initialize();
                return communicationsTimer.Interval;
            }
            set
            {
                Initialize();
                communicationsTimer.Interval = value;
            }
        }

        private static bool currentlyDisplayingErrorDialog;

        public static event EventHandler CommunicationsError;
    }
}
