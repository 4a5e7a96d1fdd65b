using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from client to host after the security handshake: whether the desktop may stay
	/// shared with other clients.
	/// </summary>
	internal class ClientInitializationMessage : IVisitable
	{
		private bool shared;

		/// <summary>
		/// Gets or sets whether other clients stay connected.
		/// </summary>
		public bool Shared
		{
			get
			{
				return this.shared;
			}
			set
			{
				this.shared = value;
			}
		}
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (ClientInitializationMessage), field))
			{
				visitor.ProcessBoolean(MetaInfo.SHARED, ref this.shared);
				visitor.EndType(typeof (ClientInitializationMessage), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.shared = false;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			ClientInitializationMessage copy = new ClientInitializationMessage();
			copy.shared = this.shared;
			this.Reset();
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
				SHARED = new MetaFieldInfo(typeof (ClientInitializationMessage), "shared", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
