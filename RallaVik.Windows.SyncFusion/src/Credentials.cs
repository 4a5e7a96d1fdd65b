using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;
using RallaVik.Common;

namespace RallaVik.Windows.SyncFusion {
    /// <summary>
    /// A user name and password remembered for a server. They are kept per user in isolated
    /// storage, encrypted for that user by a ProtectedUserStream.
    /// </summary>
    [Serializable]
    public class Credentials {
        private const string CREDENTIALS_FILE = "Credentials.dat";

        private readonly string server;
        private readonly string userName;
        private readonly string password;

        private Credentials(string server, string userName, string password) {
            this.server = server;
            this.userName = userName;
            this.password = password;
        }

        public string UserName {
            get { return userName; }
        }

        public string Password {
            get { return password; }
        }

        /// <summary>
        /// The credentials remembered for the server, or null when there are none.
        /// </summary>
        public static Credentials GetCredentials(string server) {
            return Load().Find(c => c.server == server);
        }

        /// <summary>
        /// Remembers the user name and password for the server, replacing any remembered before.
        /// </summary>
        public static void Add(string server, string userName, string password) {
            List<Credentials> all = Load();
            all.RemoveAll(c => c.server == server);
            all.Add(new Credentials(server, userName, password));
            using (Stream stream = new ProtectedUserStream(new IsolatedStorageFileStream(CREDENTIALS_FILE, FileMode.Create, FileAccess.Write, Storage))) {
                new BinaryFormatter().Serialize(stream, all);
                // ProtectedUserStream encrypts only on Flush.
                stream.Flush();
            }
        }

        private static List<Credentials> Load() {
            try {
                if (Storage.GetFileNames(CREDENTIALS_FILE).Length > 0) {
                    using (Stream stream = new ProtectedUserStream(new IsolatedStorageFileStream(CREDENTIALS_FILE, FileMode.Open, FileAccess.Read, Storage))) {
                        return (List<Credentials>) new BinaryFormatter().Deserialize(stream);
                    }
                }
            } catch (Exception e) {
                Console.WriteLine(DateTime.Now + ": Error loading stored credentials.");
                Console.WriteLine(e);
            }
            return new List<Credentials>();
        }

        private static IsolatedStorageFile Storage {
            get { return IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.User, null, null); }
        }
    }
}
