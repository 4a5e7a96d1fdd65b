// Stand-in for Syncfusion Runtime.Serialization: AppStateSerializer, a per-user store of objects by
// key that lasts across runs (a binary-serialized table in the user's application data folder).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syncfusion.Runtime.Serialization
{
    public class AppStateSerializer
    {
        private static AppStateSerializer singleton;
        private readonly string path;
        private Hashtable table;

        public AppStateSerializer(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The store of the running program: one file per program per user.
        /// </summary>
        public static AppStateSerializer GetSingleton()
        {
            if (singleton == null)
            {
                Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AppState");
                singleton = new AppStateSerializer(Path.Combine(folder, program.GetName().Name + ".state"));
            }
            return singleton;
        }

        private Hashtable Table
        {
            get
            {
                if (table == null)
                {
                    table = new Hashtable();
                    if (File.Exists(path))
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            table = (Hashtable)new BinaryFormatter().Deserialize(stream);
                        }
                    }
                }
                return table;
            }
        }

        /// <summary>
        /// The object stored under the key, or null when nothing is.
        /// </summary>
        public object DeserializeObject(string key)
        {
            return Table[key];
        }

        public void SerializeObject(string key, object value)
        {
            SerializeObject(key, value, true);
        }

        /// <summary>
        /// Stores the object under the key; with flush the store is written to disk at once,
        /// otherwise with the next flushed write.
        /// </summary>
        public void SerializeObject(string key, object value, bool flush)
        {
            Table[key] = value;
            if (flush)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                {
                    new BinaryFormatter().Serialize(stream, table);
                }
            }
        }
    }
}
