using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a reply from a host client to a <see cref="RfbSession.SecurityDescription"/>.
	/// </summary>
	internal class SecurityResult : IRfbServerMessage
	{
		private uint status;

		/// <summary>
		/// <c>true</c> if the host indicated success, <c>false</c> otherwise.
		/// </summary>
		public bool Okay
		{
			get
			{
				// Zero on the wire means success; any other status counts as failure.
				return this.status == 0;
			}
			set
			{
				// Setting failure always writes 1, so a host's other non-zero codes are not kept
				// once the value is set here.
				this.status = (uint) (value ? 0 : 1);
			}
		}

		/// <summary>
		/// <c>true</c> if the host indicated failure, <c>false</c> otherwise.
		/// </summary>
		public bool Failed
		{
			get
			{
				return !this.Okay;
			}
			set
			{
				this.Okay = !value;
			}
		}
		#region IRfbServerMessage Members
		/// <summary>
		/// Lets the instance process itself with the processor. 
		/// </summary>
		public void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessSecurityResult(this);
		}
		#endregion
		#region IVisitable Members
		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (SecurityResult), field))
			{
				// The status is a 32-bit field with nothing else in the message body.
				visitor.Process32(MetaInfo.STATUS, ref status);
				visitor.EndType(typeof (SecurityResult), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			status = 0;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			// Unlike the other prototypes this one does not reset itself, so its status stays
			// after copying.
			SecurityResult copy = new SecurityResult();
			copy.status = status;
			return copy;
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
				STATUS = new MetaFieldInfo(typeof (SecurityResult), "status", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
