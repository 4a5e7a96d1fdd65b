namespace RallaVik.Vnc.Windows.Forms {
    using System;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using RallaVik.Common;

	/// <summary>
	/// MDI child window that shows a remote desktop in a VncControl, scrolling when the desktop is
	/// larger than the window.
	/// </summary>
	public class VncForm : Form {
		VncControl vncControl;

		public VncForm() {
			this.InitializeComponent();
		}

		public VncSessionSettings VncSessionSettings {
			get { return this.vncControl.VncSessionSettings; }
			set {
				this.vncControl.VncSessionSettings = value;
				this.Text = "VNC: " + value.Host;
			}
		}

		/// <summary>
		/// The connected socket to read the RFB session from.
		/// </summary>
		public Socket Socket {
			get { return this.vncControl.Socket; }
			set { this.vncControl.Socket = value; }
		}

		public void StartCommunications() {
			this.vncControl.StartCommunications();
		}

		/// <summary>
		/// Raised with the VncControl as sender.
		/// </summary>
		public event EventHandler<TextEventArgs> DesktopMessageReceived {
			add { this.vncControl.DesktopMessageReceived += value; }
			remove { this.vncControl.DesktopMessageReceived -= value; }
		}

		void InitializeComponent() {
			this.vncControl = new VncControl();
			this.SuspendLayout();
			// 
			// vncControl
			// 
			this.vncControl.Dock = DockStyle.Fill;
			this.vncControl.Name = "vncControl";
			// 
			// VncForm
			// 
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.vncControl);
			this.Name = "VncForm";
			this.Text = "VNC";
			this.ResumeLayout(false);
		}
	}
}
