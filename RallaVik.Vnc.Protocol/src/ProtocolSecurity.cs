using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// A security type of the RFB handshake: read from the server, one of its list or the one it
	/// chose, or sent by the client as its choice. As a prototype it constructs the type read.
	/// </summary>
	internal class ProtocolSecurity : IRfbServerMessage
	{
		private uint securityType;
		private bool fourByteCode;

		/// <summary>
		/// Creates a security type that is one byte on the wire, as in the server's security list
		/// and the client's choice.
		/// </summary>
		public ProtocolSecurity()
		{
		}

		/// <summary>
		/// Creates a security type that is four bytes on the wire when fourByteCode is set, as the
		/// server sends it in protocol version 3.3.
		/// </summary>
		public ProtocolSecurity(bool fourByteCode)
		{
			this.fourByteCode = fourByteCode;
		}

		/// <summary>
		/// Creates a security type of a given kind.
		/// </summary>
		protected ProtocolSecurity(SecurityType securityType)
		{
			this.securityType = (uint) securityType;
		}

		/// <summary>
		/// Gets the security type.
		/// </summary>
		public SecurityType SecurityType
		{
			get
			{
				return (SecurityType) this.securityType;
			}
		}

		#region IRfbServerMessage Members
		/// <summary>
		/// Lets the instance process itself with the processor. 
		/// </summary>
		public void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessProtocolSecurity(this);
		}
		#endregion
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (ProtocolSecurity), field))
			{
				if (this.fourByteCode)
				{
					visitor.Process32(MetaInfo.SECURITY_TYPE, ref this.securityType);
				}
				else
				{
					byte code = (byte) this.securityType;
					visitor.Process8(MetaInfo.SECURITY_TYPE, ref code);
					this.securityType = code;
				}
				visitor.EndType(typeof (ProtocolSecurity), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.securityType = 0;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			SecurityType type = this.SecurityType;
			this.Reset();
			switch (type)
			{
				case SecurityType.None:
					return new NoProtocolSecurity();
				case SecurityType.VncAuthentication:
					return new VncAuthentication();
				default:
					return new UnsupportedProtocolSecurity();
			}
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
				SECURITY_TYPE = new MetaFieldInfo(typeof (ProtocolSecurity), "securityType", FieldPurpose.ObjectTypeIdentifier);
		}
		#endregion
	}
}
