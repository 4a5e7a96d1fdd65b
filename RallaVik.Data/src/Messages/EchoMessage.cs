#region Using directives

using System;
using RallaVik.Serialization;
using RallaVik.Common;

#endregion

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This is the Server to Client Echo from a client to server ping.
	/// </summary>
	internal class EchoMessage : MetaMessage
	{
		/// <summary>
		/// This is request echo as a visitable.
		/// </summary>
		private IVisitable payload;

		public EchoMessage() : base()
		{
			TypeID = (uint)MetaObjectType.EchoMessageType;
		}

		///////////////////////////////////////////////////////////////////////
		//// ACCESSORS
		///////////////////////////////////////////////////////////////////////
		
		/// <summary>Echoed payload.</summary>
		/// <value>The payload.</value>
		public MetaObject Payload
		{
			// The stored payload is an IVisitable; reading it casts to MetaObject, so a visitor
			// that stores any other IVisitable makes this getter throw InvalidCastException.
			get {return (MetaObject) payload;}
			set {payload = value;}
		}

		///////////////////////////////////////////////////////////////////////
		//// OVERRIDES
		///////////////////////////////////////////////////////////////////////

		public override bool Equals(Object o)
		{
			if (o == null)
				return false;

			// Types must match exactly, so a subclass never equals an EchoMessage and Equals stays
			// symmetric.
			if (!this.GetType().Equals(o.GetType()) )
				return false;

			EchoMessage inst = (EchoMessage) o;

			if (!Object.Equals(this.payload, inst.payload) )
				return false;

			return base.Equals( (object) inst);
		}

		public override int GetHashCode()
		{
			// A null payload hashes as 0, matching Equals, where two null payloads compare equal.
			int h = (payload == null) ? 0 : payload.GetHashCode();
			h ^=    base.GetHashCode();
			return h;
		}
		///////////////////////////////////////////////////////////////////////
		//// FIELD INFORMATION 
		///////////////////////////////////////////////////////////////////////

		internal new class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly ObjectFieldInfo PAYLOAD = new ObjectFieldInfo(typeof(EchoMessage), "payload", new MetaObject());
		}

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(EchoMessage), field)) {
				base.AcceptVisitor(visitor, null);
			
				visitor.ProcessObjectReference(MetaInfo.PAYLOAD,
						(object) this, ref payload);

				
				// Only the exact type closes the body length, so a subclass can visit its own
				// fields first.
				if (GetType().Equals(typeof(EchoMessage))) {
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
				}
				visitor.EndType(typeof(EchoMessage), field);
			}
		}
	}
}
