/*
 * Stores per-server preference strings and connects a login prompt to the connection registry.
 * Initialize calls WindowsFormsConnectionUtility.Initialize, then subscribes once to
 * ConnectionRequested. After that, each requested connection that is not logged in is passed to a
 * new LoginForm's Login. The service rate and error event simply forward to
 * WindowsFormsConnectionUtility.
 */
using System;
using RallaVik.Data;
using RallaVik.Windows;
using RallaVik.Common;

namespace RallaVik.Windows.SyncFusion {
	[Serializable]
	public class ServerPreference {
		private string serverAddress;
		private string defaultFolder;
		private string homeDirectory;
		private string fileType;

		public string DefaultFolder {
			get {
				return defaultFolder;
			}
			set {
				defaultFolder = value;
			}
		}

		public string ServerAddress {
			get {
				return serverAddress;
			}
			set {
				serverAddress = value;
			}
		}

		public string HomeDirectory {
			get {
				return homeDirectory;
			}
			set {
				homeDirectory = value;
			}
		}

		public string FileType {
			get {
				return fileType;
			}
			set {
				fileType = value;
			}
		}
	}

	public static class SyncfusionConnectionUtility {
		/// <summary>
		/// Set after the first subscription so that repeated Initialize calls add no second
		/// handler, which would open a second login form per request.
		/// </summary>
		private static bool connectionRequestedCallbackInitialized = false;

		public static int ServiceRateMilliseconds {
			get {
				return WindowsFormsConnectionUtility.ServiceRateMilliseconds;
			}
			set {
				WindowsFormsConnectionUtility.ServiceRateMilliseconds = value;
			}
		}

		public static void Initialize() {
			WindowsFormsConnectionUtility.Initialize();
			if(!connectionRequestedCallbackInitialized) {
				RallaVikConnectionRegistry.ConnectionRequested += new EventHandler<ConnectionArgs>(RallaVikConnectionRegistry_ConnectionRequested);
				connectionRequestedCallbackInitialized = true;
			}
		}

		private static void RallaVikConnectionRegistry_ConnectionRequested(object sender, ConnectionArgs e) {
			if(!e.Connection.LoggedIn) {
				LoginForm form = new LoginForm();
				// The address is editable only when the host name is blank or null, so a preset
				// host stays fixed.
				form.ServerAddressEditingEnabled = StringTool.IsBlankOrNull(e.Connection.HostName);
				form.Login(e.Connection);
			}
		}

		/// <summary>
		/// Handlers attach straight to WindowsFormsConnectionUtility's event.
		/// </summary>
		public static event EventHandler CommunicationsError {
			add {
				WindowsFormsConnectionUtility.CommunicationsError +=  value;
			}
			remove {
				WindowsFormsConnectionUtility.CommunicationsError -= value;
			}
		}
	}
}
