// Stand-in for DataDynamics ActiveReports: the XML layout of a report (LoadLayout / SaveLayout).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// Writes and reads a report as XML: the report's settings and script, then each section with
    /// its controls, every browsable read/write property as an attribute in invariant form.
    /// </summary>
    internal static class ReportLayout
    {
        public static void Write(ActiveReport3 report, Stream stream)
        {
            XElement root = new XElement("ActiveReportsLayout");
            WriteProperties(root, report);
            XElement pageSettings = new XElement("PageSettings");
            WriteProperties(pageSettings, report.PageSettings);
            root.Add(pageSettings);
            root.Add(new XElement("Script", report.Script));
            foreach (Section section in report.Sections)
            {
                XElement sectionElement = new XElement("Section", new XAttribute("Type", section.Type));
                WriteProperties(sectionElement, section);
                foreach (ARControl control in section.Controls)
                {
                    sectionElement.Add(ToXml(control));
                }
                root.Add(sectionElement);
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(writer);
            }
        }

        /// <summary>
        /// Replaces the report's sections by those of the layout. Controls found by name in
        /// <paramref name="reuse"/> are kept (with their Tag) and given the layout's values.
        /// </summary>
        public static void Read(ActiveReport3 report, Stream stream, IDictionary<string, ARControl> reuse)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            XElement root;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                root = XElement.Load(reader);
            }
            ReadProperties(root, report);
            XElement pageSettings = root.Element("PageSettings");
            if (pageSettings != null)
            {
                ReadProperties(pageSettings, report.PageSettings);
            }
            report.Script = (string)root.Element("Script") ?? string.Empty;
            report.Sections.Clear();
            foreach (XElement sectionElement in root.Elements("Section"))
            {
                SectionType type = (SectionType)Enum.Parse(typeof(SectionType), (string)sectionElement.Attribute("Type"));
                Section section = new Section(type, (string)sectionElement.Attribute("Name"));
                ReadProperties(sectionElement, section);
                foreach (XElement controlElement in sectionElement.Elements("Control"))
                {
                    string name = (string)controlElement.Attribute("Name");
                    ARControl control;
                    if (reuse == null || name == null || !reuse.TryGetValue(name, out control))
                    {
                        control = CreateControl((string)controlElement.Attribute("Type"));
                    }
                    if (control.Parent != null)
                    {
                        control.Parent.Controls.Remove(control);
                    }
                    ReadProperties(controlElement, control);
                    section.Controls.Add(control);
                }
                report.Sections.Add(section);
            }
        }

        public static XElement ToXml(ARControl control)
        {
            XElement element = new XElement("Control", new XAttribute("Type", control.GetType().Name));
            WriteProperties(element, control);
            return element;
        }

        public static ARControl FromXml(XElement element)
        {
            ARControl control = CreateControl((string)element.Attribute("Type"));
            ReadProperties(element, control);
            return control;
        }

        /// <summary>
        /// A new control of a type named as in the layout and the designer's tool box, e.g.
        /// "TextBox".
        /// </summary>
        public static ARControl CreateControl(string typeName)
        {
            Type type = typeof(ARControl).Assembly.GetType(typeof(ARControl).Namespace + "." + typeName);
            if (type == null || !typeof(ARControl).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new XmlException("Unknown report control type: " + typeName);
            }
            return (ARControl)Activator.CreateInstance(type);
        }

        private static void WriteProperties(XElement element, object component)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
            {
                object value = property.GetValue(component);
                if (property.IsReadOnly || !property.IsBrowsable || value == null)
                {
                    continue;
                }
                TypeConverter converter = property.Converter;
                if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                {
                    element.SetAttributeValue(property.Name, converter.ConvertToInvariantString(value));
                }
                else if (converter.CanConvertFrom(typeof(byte[])) && converter.CanConvertTo(typeof(byte[])))
                {
                    element.SetAttributeValue(property.Name, Convert.ToBase64String((byte[])converter.ConvertTo(value, typeof(byte[]))));
                }
            }
        }

        private static void ReadProperties(XElement element, object component)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
            {
                XAttribute attribute = element.Attribute(property.Name);
                if (attribute == null || property.IsReadOnly || !property.IsBrowsable)
                {
                    continue;
                }
                TypeConverter converter = property.Converter;
                if (converter.CanConvertFrom(typeof(string)))
                {
                    property.SetValue(component, converter.ConvertFromInvariantString(attribute.Value));
                }
                else
                {
                    property.SetValue(component, converter.ConvertFrom(Convert.FromBase64String(attribute.Value)));
                }
            }
        }
    }
}
