using System;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The reason a server gives for a failed handshake: a 32-bit length and the text.
	/// </summary>
	internal class ErrorMessage : IRfbServerMessage, ISpecializedSerializable
	{
		private string message = string.Empty;

		/// <summary>
		/// Gets the reason text.
		/// </summary>
		public string Message
		{
			get
			{
				return this.message;
			}
		}
		#region IRfbServerMessage Members
		/// <summary>
		/// Lets the instance process itself with the processor. 
		/// </summary>
		public void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessErrorMessage(this);
		}
		#endregion
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			// The whole message is variable length, so it is read by Deserialize.
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.message = string.Empty;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			return new ErrorMessage();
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
		#region ISpecializedSerializable Members

		/// <summary>
		/// Called when serializing the instance. Error messages are only ever read from the host.
		/// </summary>
		public void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug)
		{
			throw new NotSupportedException("Serialization of ErrorMessage instances is not supported.");
		}

		/// <summary>
		/// Reads the 32-bit length and the text.
		/// </summary>
		public void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug)
		{
			this.message = RfbDeserializer.ReceiveLatin1(channel, 0);
		}
		#endregion
	}
}
