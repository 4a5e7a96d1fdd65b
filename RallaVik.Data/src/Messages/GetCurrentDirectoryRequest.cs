/*
 * Defines the request message that asks the server for its current directory; it carries no fields
 * of its own. Equality and hashing defer entirely to the base message, and serialization writes
 * only the base fields before closing the body length block.
 */
using System;

using RallaVik.Common;
using RallaVik.Serialization;
using RallaVik.Data.Messages;

namespace RallaVik.Data.Messages {
	internal class GetCurrentDirectoryRequest: MetaMessage {
		public GetCurrentDirectoryRequest()   {
			TypeID = (uint) MetaObjectType.GetCurrentDirectoryRequestType;
		}

		public override bool Equals (object o) {
			if (o == null)	{
				return false;
				}
			// Exact type comparison keeps a subclass instance from equalling an instance of this
			// class.
			if (this.GetType() != o.GetType())	{
				return false;
				}
			GetCurrentDirectoryRequest information = (GetCurrentDirectoryRequest) o;

			return base.Equals(information);
			}

		public override int GetHashCode()	{
			int result = base.GetHashCode();
			return result;
			}

		#region Serialization Processing
		public override void AcceptVisitor (IVisitor visitor, MetaFieldInfo field)	{
			if (visitor.StartType(typeof(GetCurrentDirectoryRequest), field))	{
			
				base.AcceptVisitor(visitor, null);
				
				// If this message subtype terminates the length block in the header message, terminate it here.
				if (GetType() == typeof(GetCurrentDirectoryRequest))	{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
					}
				visitor.EndType(typeof(GetCurrentDirectoryRequest), field);
				}
		}
		#endregion
		#region Meta information
		/// <summary>
		/// Hides the base MetaInfo so that MetaInfo.BODY_LENGTH resolves through this class; no
		/// fields are added.
		/// </summary>
		internal new class MetaInfo: MetaMessage.MetaInfo {
			public MetaInfo()	{}
		}
		#endregion
    }
}
