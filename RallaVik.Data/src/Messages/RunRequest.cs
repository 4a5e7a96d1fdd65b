using System;
using System.IO;
using System.Collections;
using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This is useful for our native rallavik script implementation, allowing one to request execution of a script with a list of named parameters.
	/// </summary>
	/// <remarks>
	/// This message type shouldn't be documented in the exported interfaces from RallaVik. Changes to it can be made without regard for compatibility... but only because the only clients of this data are native RallaVik extensions (not third-party).
	/// </remarks>
	internal class RunRequest : MetaMessage
	{
		/// <summary>
		/// Each element is expected to be a VariableValue; GetParameter casts every element while
		/// searching by name.
		/// </summary>
		private ArrayList parameters = new ArrayList();

		public RunRequest()
		{
			// The type id is fixed at construction, so the message is tagged as a run request
			// before any field is set.
			this.TypeID = (uint)MetaObjectType.RunRequestType;
		}
		
		public System.Collections.ArrayList Parameters
		{
			get {return this.parameters;}
			set {this.parameters = value;}
		}

		#region Equals

		public override bool Equals(object o)
		{
			if (o == null) return false;
			if (this.GetType() != o.GetType()) return false; // won't tolerate derived classes!
			RunRequest other = (RunRequest)o;
			// Order matters: two requests holding the same parameters in a different order are not
			// equal.
			if (this.parameters.Count != other.parameters.Count) return false;
			for (int i = 0; i < this.parameters.Count; i++)
			{
				if (!this.parameters[i].Equals(other.parameters[i])) return false;
			}
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			int result = 0;
			// XOR makes the hash order-independent, which stays consistent with the ordered Equals
			// because equal lists give equal hashes.
			foreach (object o in this.parameters)
				result ^= o.GetHashCode();

			result ^= base.GetHashCode();
			return result;
		}

		#endregion

		#region Serialization

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(RunRequest), field))
			{
				base.AcceptVisitor(visitor, null);
				visitor.ProcessCollection(MetaInfo.PARAMETERS, this, this.parameters);
				// Only the most derived type closes the body length, so a subclass does not end
				// the length before its own fields are written.
				if (this.GetType() == typeof(RunRequest)) visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				visitor.EndType(typeof(RunRequest), field);
			}
		}
		
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly CollectionFieldInfo PARAMETERS = new CollectionFieldInfo(typeof(RunRequest), "parameters", new MetaObject(), 2);
		}

		#endregion

		/// <summary>
		/// Arbitrary type is allowed. That type will be converted to a RallaVik script value based on the System.Type of the value.
		/// </summary>
		public void SetParameter(string name, object value)
		{
			// GetParameter adds the name when it is absent, so even a null value leaves an entry
			// in the list.
			VariableValue parameter = this.GetParameter(name);
			if (value != null && !(value is System.DBNull))
			{
				Type valueType = value.GetType();
				// String is the fallback type; the branches below narrow it only for the value
				// types they recognise.
				parameter.VariableType = RallaVikValueType.StringValue;
				
				if (valueType.IsValueType)
				{
					if (valueType == typeof(System.DateTime))
					{
						parameter.VariableType = RallaVikValueType.TimeStampValue;
						System.DateTime d = (System.DateTime)value;
						// Timestamps go out as a fixed pattern, for example 2 March 2021
						// 14:05:09.250 becomes "20210302140509.250".
						parameter.StringValue = d.ToString("yyyyMMddHHmmss.fff");
						return;
					}
					if (valueType == typeof(System.TimeSpan))
					{
						parameter.VariableType = RallaVikValueType.TimeDurationValue;
						System.TimeSpan t = (System.TimeSpan)value;
						System.IO.StringWriter sw = new System.IO.StringWriter();
						// Durations are written as days.hh:mm:ss.fff, for example 1 day 2 h 3 min
						// 4.5 s becomes "1.02:03:04.500".
						sw.Write("{0}.{1:00}:{2:00}:{3:00}.{4:000}", t.Days, t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
						parameter.StringValue = sw.ToString();
						return;
					}
					// Int64, Byte and the unsigned types are not listed, so they keep the string
					// type although their text is numeric.
					if (valueType == typeof(System.Decimal) || 
						valueType == typeof(System.Int32) || 
						valueType == typeof(System.Int16) || 
						valueType == typeof(System.Double) || 
						valueType == typeof(System.Single))
					{
						parameter.VariableType = RallaVikValueType.NumericValue;
						parameter.StringValue = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
						return;
					}
				}
				parameter.StringValue = value.ToString();
				return;
			}
			// Null and DBNull are sent as NoValue with an empty string instead of a missing parameter.
			parameter.VariableType = RallaVikValueType.NoValue;
			parameter.StringValue = string.Empty;
		}

		/// <summary>
		/// Always succeeds (creates a new parameter, if necessary)
		/// </summary>
		private VariableValue GetParameter(string name)
		{
			// remove prefix if present
			string newName = name;
			// A leading "@" is dropped, so "@x" and "x" name the same parameter.
			if (newName.StartsWith("@"))
				newName = newName.Substring(1);

			if (!StringTool.IsDefined(newName))
				throw new RallaVikException("The variable name hasn't been specified.");

			foreach (VariableValue p in this.Parameters)
			{
				// Names are compared with ordinal, case-sensitive string equality, so "X" and "x"
				// are two parameters.
				if (p.VariableName == newName)
					return p;
			}
			VariableValue result = new VariableValue();
			result.VariableName = newName;
			this.Parameters.Add(result);
			return result;
		}
	}
}
