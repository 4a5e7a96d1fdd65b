using System;
using System.Xml.Serialization;
using RallaVik;
using RallaVik.Common;

namespace RallaVik.Studio
{
	/// <summary>
	/// Holds the list of part categories.
	/// </summary>
	[Serializable]
	public class DgtPartsDefinition
	{
		TypedBindingList categories;

		public DgtPartsDefinition()
		{
			// The element type is fixed here, so Categories accepts only DgtPartCategory items.
			categories = new TypedBindingList(typeof (DgtPartCategory));
		}

		/// <summary>
		/// Read-only, so XML deserialization fills the existing list rather than replacing it.
		/// </summary>
		[XmlArrayItem("Categories", typeof(DgtPartCategory))]
		public TypedBindingList Categories
		{
			get { return categories; }
		}
	}
	
	/// <summary>
	/// A named category holding a list of parts.
	/// </summary>
	[Serializable]
	public class DgtPartCategory
	{
		string name;
		TypedBindingList parts;

		public DgtPartCategory()
		{
			// Same pattern as Categories, restricted to DgtPart items.
			parts = new TypedBindingList(typeof (DgtPart));
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[XmlArrayItem("Parts", typeof(DgtPart))]
		public TypedBindingList Parts
		{
			get { return parts; }
		}
	}
}
