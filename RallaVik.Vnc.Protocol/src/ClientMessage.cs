using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Base of the messages a client sends once the session is operational; each starts with its
	/// message type byte.
	/// </summary>
	internal class ClientMessage : IVisitable
	{
		private byte typeCode;

		/// <summary>
		/// Creates a message of a given type.
		/// </summary>
		public ClientMessage(ClientMessageType typeCode)
		{
			this.typeCode = (byte) typeCode;
		}

		/// <summary>
		/// Gets the message type.
		/// </summary>
		public ClientMessageType TypeCode
		{
			get
			{
				return (ClientMessageType) this.typeCode;
			}
		}

		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (ClientMessage), field))
			{
				visitor.Process8(MetaInfo.TYPE_CODE, ref this.typeCode);
				visitor.EndType(typeof (ClientMessage), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			// Client messages keep their type, so a copy of the fields read is the message.
			return (IVisitable) this.MemberwiseClone();
		}

		/// <summary>
		/// Sets the parent object. Called before
		/// deserialization, and passes the instance which contains a field in which
		/// this instance is deserialized. 
		/// </summary>
		public void SetParent(object parent)
		{
		}
		#endregion
		#region Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly MetaFieldInfo
				TYPE_CODE = new MetaFieldInfo(typeof (ClientMessage), "typeCode", FieldPurpose.ObjectTypeIdentifier);
		}
		#endregion
	}
}
