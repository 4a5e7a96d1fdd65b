using System.Collections.Generic;
using System.Xml.Serialization;

namespace RallaVik.Script
{
	/// <summary>
	/// One call signature of a function: its parameters in order. The constructor creates an
	/// empty list so callers never see null before deserialization.
	/// </summary>
	public class MetascriptFunctionSignature
	{
		private List<MetascriptParameter> parameterList;

		public MetascriptFunctionSignature()
		{
			parameterList = new List<MetascriptParameter>();
		}

		[XmlArray("Parameters")]
		[XmlArrayItem(typeof(MetascriptParameter))]
		public List<MetascriptParameter> ParameterList
		{
			get { return parameterList; }
			set { parameterList = value; }
		}
	}
}
