using System.Xml.Serialization;
using System.Xml;

namespace RallaVik.Script
{
	/// <summary>
	/// Describes one parameter of a signature; both values come from XML attributes and stay null
	/// when absent.
	/// </summary>
	public class MetascriptParameter
	{
		private string decription;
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
			get { return decription; }
			set { decription = value; }
		}
	}
}
