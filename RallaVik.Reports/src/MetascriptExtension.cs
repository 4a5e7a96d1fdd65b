/*
 * Attaches a script to a report control and writes the script's result into that control while the
 * report runs. ReportStarting turns the stored ValueScript into a server script through the
 * connection. RunExtensionAsynchronously starts it, and HandleScriptRunCompletion then fills a
 * TextBox, CheckBox or Barcode with the result. HasRunExtensionFinished becomes true once that has
 * happened or when nothing had to run, and ReportFinished disposes the server script.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using RallaVik.Data;
using RallaVik.Script;
using DataDynamics.ActiveReports.Interfaces;
using RallaVik.Common;

namespace RallaVik.Reports {
    [Serializable]
    public class MetascriptExtension : ReportControlExtension {
        private RallaVik.Script.Metascript valueScript = new RallaVik.Script.Metascript();
        private RallaVik.Data.Metascript serverScript = null;
        /// <summary>
        /// True once the current run has completed or was skipped; reset whenever a new server
        /// script is created or started.
        /// </summary>
        private bool receivedRunResult;        
        /// <summary>
        /// Set only by the constructor that takes a report; while it is null, changing ValueScript
        /// raises no changed event.
        /// </summary>
        private readonly ActiveReport3 report;

        public MetascriptExtension() {
        }

        public MetascriptExtension(DataDynamics.ActiveReports.ActiveReport3 report, DataDynamics.ActiveReports.ARControl control)
            : base(control) {
            this.report = report;
        }

        protected MetascriptExtension(string name)
            : base(name) {
        }

        public RallaVik.Script.Metascript ValueScript {
            get {
                return this.valueScript;
            }
            set {
                // The changed event fires only when the source code actually differs, so assigning
                // a script with identical text stays silent.
                if (this.report != null && this.valueScript.SourceCode != value.SourceCode) {
                    RaiseChangedEvent();
                }
                this.valueScript = value;
            }
        }

        public override bool HasContent {
            get {
                return this.valueScript != null && this.valueScript.IsDefined();
            }
        }

        /// <summary>
        /// The copy is built from the control name only, so it has no report and its ValueScript
        /// assignment raises no event.
        /// </summary>
        public override ReportControlExtension CreatedDetachedCopy() {
            MetascriptExtension copy = new MetascriptExtension(this.ControlName);
            copy.ValueScript = this.valueScript;
            return copy;
        }

        internal override void ReportStarting(RallaVik.Data.RallaVikConnection connection) {
            if (this.HasContent) {
                if (this.serverScript != null) {
                    this.serverScript.Dispose();
                }

                this.serverScript = connection.CreateMetascript((string)this.ValueScript);
                this.receivedRunResult = false;
            }
        }

        internal override void RunExtensionAsynchronously(DataDynamics.ActiveReports.ActiveReport3 runningReport) {
            if (this.HasContent) {
                // Without a server script there is nothing to wait for, so the run counts as
                // finished at once.
                if (this.serverScript == null) {
                    this.receivedRunResult = true;
                }
                else {
                    this.receivedRunResult = false;
                    // The handler is subscribed before Run, so a completion raised during Run
                    // itself is not missed.
                    this.serverScript.RunCompleted += new EventHandler(HandleScriptRunCompletion);
                    this.serverScript.Run();
                }
            }
            else {
                this.receivedRunResult = true;
            }
        }

        internal override bool HasRunExtensionFinished {
            get {
                return this.receivedRunResult;
            }
        }

        internal override void ReportFinished() {
            if (this.serverScript != null) {
                this.serverScript.Dispose();
                this.serverScript = null;
            }
        }

        private void HandleScriptRunCompletion(object sender, EventArgs e) {
            this.receivedRunResult = true;
            // Each run subscribes again, so unsubscribing here keeps a later run of the same
            // script from calling this handler twice.
            this.serverScript.RunCompleted -= new EventHandler(HandleScriptRunCompletion);

            string result;
            if (serverScript.HasError) {
                result = serverScript.Error;
            }
            else {
                result = serverScript.StringResult;
            }

            if (Control is DataDynamics.ActiveReports.TextBox) {
                DataDynamics.ActiveReports.TextBox control = (DataDynamics.ActiveReports.TextBox)Control;
                control.Text = result;
            }
            else if (Control is DataDynamics.ActiveReports.CheckBox) {
                DataDynamics.ActiveReports.CheckBox control = (DataDynamics.ActiveReports.CheckBox)Control;

                // Only an integer result without a syntax error sets the check state, so 0
                // unchecks and 7 checks; any other result, including an error message, goes into
                // the checkbox text.
                if (serverScript.HasIntegerResult && !serverScript.HasSyntaxError) {
                    control.Checked = serverScript.IntegerResult != 0;
                }
                else {
                    control.Text = result;
                }
            }
            else if (Control is DataDynamics.ActiveReports.Barcode) {
                DataDynamics.ActiveReports.Barcode control = (DataDynamics.ActiveReports.Barcode)Control;
                control.Text = result;
            }
        }
    }
}
