using System.Xml.Serialization;

namespace RallaVik.Script
{
	/// <summary>
	/// A statement keyword of the language; the name comes from an XML attribute and stays null
	/// when absent.
	/// </summary>
	public class MetascriptStatement
	{
		private string name;

		[XmlAttribute("Name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
