namespace RallaVik.Vnc.Windows.Forms {
    using System;
    using Syncfusion.Runtime.Serialization;

	/// <summary>
	/// The settings of a VNC session as the connection form edits them, saved by session name in the
	/// application state store.
	/// </summary>
	[Serializable]
	public class VncSessionSettings {
		const string SerializationPrefix = "VncSessionSettings.";

		string startScript = string.Empty;

		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// The server, as host or host:port.
		/// </summary>
		public string Host { get; set; } = string.Empty;

		public string User { get; set; } = string.Empty;

		public string Password { get; set; } = string.Empty;

		/// <summary>
		/// Never null; empty when no script runs on the server.
		/// </summary>
		public string StartScript {
			get { return this.startScript; }
			set { this.startScript = value ?? string.Empty; }
		}

		public string AdditionalServerParameters { get; set; } = string.Empty;

		public int FrameBufferWidth { get; set; } = 1024;

		public int FrameBufferHeight { get; set; } = 768;

		public int FrameBufferDepth { get; set; } = 24;

		/// <summary>
		/// True to connect to a running VNC server rather than have the meta server start one.
		/// </summary>
		public bool ConnectToVncDirectly { get; set; }

		/// <summary>
		/// Milliseconds to wait after the start script before asking for the display.
		/// </summary>
		public int DisplayDelayForStartScript { get; set; }

		public static void Save(VncSessionSettings settings) {
			AppStateSerializer.GetSingleton().SerializeObject(SerializationPrefix + settings.Name, settings);
		}

		/// <summary>
		/// The settings saved under the session name, or null when there are none.
		/// </summary>
		public static VncSessionSettings Load(string name) {
			return AppStateSerializer.GetSingleton().DeserializeObject(SerializationPrefix + name) as VncSessionSettings;
		}
	}
}
