/*
 * Describes one script function for XML serialization: a Name attribute, a Tooltip element and a
 * Signatures array of overloads. Both constructors start with an empty signature list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;


namespace RallaVik.Script
{
	public class MetascriptFunction
	{
		private List<MetascriptFunctionSignature> functionSignatureList;
		private string name;
		private string tooltip;

		public MetascriptFunction(string functionName)
		{
			Name = functionName;
			functionSignatureList = new List<MetascriptFunctionSignature>();
		}

		/// <summary>
		/// XmlSerializer needs this parameterless constructor; Name is then set from the attribute.
		/// </summary>
		public MetascriptFunction()
		{
			functionSignatureList = new List<MetascriptFunctionSignature>();
		}

		[XmlAttribute("Name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[XmlArray("Signatures")]
		[XmlArrayItem(typeof(MetascriptFunctionSignature))]
		public List<MetascriptFunctionSignature> FunctionSignatureList
		{
			get { return functionSignatureList; }
			set { functionSignatureList = value; }
		}

		[XmlElement("Tooltip")]
		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}
	}
}
