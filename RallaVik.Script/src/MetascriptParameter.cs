/*
 * Holds one parameter's text and description, both mapped to XML attributes of the same names.
 */
using System.Xml.Serialization;
using System.Xml;

namespace RallaVik.Script
{
	public class MetascriptParameter
	{
		private string description;
		private string text;

		[XmlAttribute("Text")]
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		[XmlAttribute("Description")]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
	}
}
