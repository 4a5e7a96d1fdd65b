using System;
using System.Collections.Generic;

namespace RallaVik.Windows.SyncFusion {
    /// <summary>
    /// The ServerFileDialog's saved preferences, one per server, written with XmlSerializer.
    /// </summary>
    public class ServerFileDialogSettings {
        private List<ServerPreference> serverSettings = new List<ServerPreference>();

        public List<ServerPreference> ServerSettings {
            get {
                return serverSettings;
            }
            set {
                serverSettings = value;
            }
        }
    }
}
