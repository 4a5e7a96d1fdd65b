/*
 * An ArrayList that adds name-based lookup for the ADO.NET parameter collection interface. Each
 * name-based method goes through IndexOf, a linear scan that returns the first match or -1.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using RallaVik.Common;
using IDataParameter = System.Data.IDataParameter;
using IDataParameterCollection = System.Data.IDataParameterCollection;

namespace RallaVik.Data
{
	/// <summary>
	/// Only RallaVikParameter items may be added, because IndexOf casts each element and throws on
	/// any other type.
	/// </summary>
	internal class RallaVikParameterCollection : ArrayList, IDataParameterCollection
	{

		public RallaVikParameterCollection()
		{
		}

		#region IDataParameterCollection Members

		public object this[string parameterName]
		{
			// An unknown name gives index -1, which the ArrayList indexer rejects with
			// ArgumentOutOfRangeException instead of returning null.
			get { return this[this.IndexOf(parameterName)]; }
			set { this[this.IndexOf(parameterName)] = value; }
		}

		public void RemoveAt(string parameterName) 
		{
			int i = this.IndexOf(parameterName);
			if (i >= 0) this.RemoveAt(i);
			else throw new RallaVikException("The parameter " + parameterName + " isn't in the collection.");
		}

		public bool Contains(string parameterName)
		{
			return this.IndexOf(parameterName) >= 0;
		}

		public int IndexOf(string parameterName) 
		{
			for (int i = 0; i < this.Count; i ++)
			{
				RallaVikParameter item = (RallaVikParameter)this[i];
				// Names compare with ordinal, case-sensitive string equality, so "@x" and "x" are
				// different parameters.
				if (item.ParameterName == parameterName)
				{
					return i;
				}
			}
			return -1;
		}

		#endregion

	}
}
