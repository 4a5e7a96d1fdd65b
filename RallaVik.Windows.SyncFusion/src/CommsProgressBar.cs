using System;
using System.Drawing;
using System.Windows.Forms;
using RallaVik.Common;

namespace RallaVik.Windows.SyncFusion {
    /// <summary>
    /// Shows how far a server transfer has come, from the CommsReplyArgs of its replies, with a
    /// button to cancel it.
    /// </summary>
    public class CommsProgressBar : UserControl {
        private readonly ProgressBar progressBar = new ProgressBar();
        private readonly Button cancelButton = new Button();
        private bool visibleAfterCompleted = true;

        public CommsProgressBar() {
            cancelButton.Text = "Cancel";
            cancelButton.Dock = DockStyle.Right;
            cancelButton.Width = 60;
            cancelButton.FlatStyle = FlatStyle.System;
            cancelButton.Click += HandleCancelClick;
            progressBar.Dock = DockStyle.Fill;
            Controls.Add(progressBar);
            Controls.Add(cancelButton);
        }

        public bool CancelButtonVisible {
            get { return cancelButton.Visible; }
            set { cancelButton.Visible = value; }
        }

        /// <summary>
        /// When false the bar hides itself once a transfer completes.
        /// </summary>
        public bool VisibleAfterCompleted {
            get { return visibleAfterCompleted; }
            set { visibleAfterCompleted = value; }
        }

        public event EventHandler CancelButtonClicked;

        /// <summary>
        /// Shows the progress of a reply; a completed reply fills the bar.
        /// </summary>
        public void UpdateProgress(CommsReplyArgs args) {
            progressBar.Value = Math.Max(0, Math.Min(100, args.PercentageCompleteInt));
            Visible = !args.Completed || visibleAfterCompleted;
        }

        private void HandleCancelClick(object sender, EventArgs e) {
            if (CancelButtonClicked != null) {
                CancelButtonClicked(this, e);
            }
        }
    }
}
