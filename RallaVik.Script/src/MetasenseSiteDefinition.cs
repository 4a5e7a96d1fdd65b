using System;
using System.IO;
using System.Xml.Serialization;

namespace RallaVik.Script
{
    /// <summary>
    /// What metasense knows about one server site. A definition can be stored as XML in the
    /// user's local application data, one file per server address.
    /// </summary>
    public class MetasenseSiteDefinition
    {
        private string serverAddress;

        public MetasenseSiteDefinition()
        {
        }

        public MetasenseSiteDefinition(string serverAddress)
        {
            this.serverAddress = serverAddress;
        }

        [XmlAttribute("ServerAddress")]
        public string ServerAddress
        {
            get { return serverAddress; }
            set { serverAddress = value; }
        }

        /// <summary>
        /// Returns the stored definition for the address, or null when nothing is stored.
        /// </summary>
        public static MetasenseSiteDefinition LoadFromCache(string serverAddress)
        {
            string path = GetCachePath(serverAddress);
            if (!File.Exists(path))
                return null;

            using (Stream stream = File.OpenRead(path))
            {
                return (MetasenseSiteDefinition)new XmlSerializer(typeof(MetasenseSiteDefinition)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Characters not allowed in a file name, and ":", are replaced by "_", so "host:48720"
        /// is stored as "host_48720.xml".
        /// </summary>
        private static string GetCachePath(string serverAddress)
        {
            string name = serverAddress;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RallaVik", "Metasense");
            return Path.Combine(folder, name.Replace(':', '_') + ".xml");
        }
    }
}
