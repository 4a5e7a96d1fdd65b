// Stand-in for Syncfusion Windows Forms: Syncfusion.Windows.Forms.Edit.Implementation.Config.Config,
// the language configuration of an EditControl, read from an XML stream.
using System;
using System.IO;
using System.Xml;

namespace Syncfusion.Windows.Forms.Edit.Implementation.Config
{
    public class Config
    {
        private XmlDocument document = new XmlDocument();

        /// <summary>Reads the configuration XML; languages are its elements with a name attribute.</summary>
        public void Open(Stream stream)
        {
            document.Load(stream);
        }

        /// <summary>Returns the language element of the given name, or null.</summary>
        public XmlElement GetLanguage(string name)
        {
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                if (string.Equals(element.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase))
                    return element;
            }
            return null;
        }
    }
}
