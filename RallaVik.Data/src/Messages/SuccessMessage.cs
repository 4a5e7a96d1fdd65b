/*
 * A message with no fields of its own that signals success. It serializes only the base message
 * and equals any other SuccessMessage whose base state matches. Processed as a metascript message,
 * it marks the script as parsed.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This is the result of a successful completion of a metascript or successful login, among other things.
	/// </summary>
	internal class SuccessMessage : MetaMessage, IMetascriptMessage
	{

		public SuccessMessage()
		{
			this.TypeID = (uint)MetaObjectType.SuccessMessageType;
		}

		#region Equals

		public override bool Equals(object o)
		{
			if (o == null) return false;
			if (this.GetType() != o.GetType()) return false; // won't tolerate derived classes!
			SuccessMessage other = (SuccessMessage)o;
			return base.Equals (other);
		}

		public override int GetHashCode()
		{
			int result = base.GetHashCode ();
			return result;
		}

		#endregion


		#region Serialization

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(SuccessMessage), field))
			{
				base.AcceptVisitor(visitor, null);
				// With no fields of its own, the body length is closed straight after the base
				// fields when this is the exact class.
				if (this.GetType() == typeof(SuccessMessage)) visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				visitor.EndType(typeof(SuccessMessage), field);
			}
		}
		
		internal class MetaInfo : MetaMessage.MetaInfo
		{
		}

		#endregion


		public void Process(Metascript script, IObjectSession session)
		{
			script.SetHasBeenParsed();
		}		
	}
}
