/*
 * Field descriptor for object-valued fields, optionally holding a prototype whose runtime type it
 * reports as the field type.
 */
using System;

namespace RallaVik.Serialization
{
	public class ObjectFieldInfo : MetaFieldInfo
	{
		IVisitable prototype;
		
		public ObjectFieldInfo(Type type, string name)
		: base(type, name)
		{}

		public ObjectFieldInfo(Type type, string name, IVisitable prototype)
		: this(type, name)
		{	this.prototype = prototype;	}
		
		public Type FieldType
		{
			get
			{
				// Without a prototype, as with the two-argument constructor, FieldType is null.
				if(prototype != null)
					return prototype.GetType();
				return null;
			}
		}
		
		public IVisitable Prototype
		{	get{ return prototype; }	}
	}

}
