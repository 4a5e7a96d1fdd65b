using System;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from host to client when the host's clipboard has new text; desktop messages for the
	/// client come this way too.
	/// </summary>
	internal class ServerCutText : ServerMessage, ISpecializedSerializable
	{
		private string text = string.Empty;

		/// <summary>
		/// Creates a new instance of <see cref="ServerCutText"/>.
		/// </summary>
		public ServerCutText() : base(ServerMessageType.ServerCutText)
		{
		}

		/// <summary>
		/// Gets the text, Latin-1 on the wire.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
		}

		public override void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessServerCutText(this);
		}
		#region ISpecializedSerializable Members

		/// <summary>
		/// Called when serializing the instance. The text is only ever read from the host.
		/// </summary>
		public void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug)
		{
			throw new NotSupportedException("Serialization of ServerCutText instances is not supported.");
		}

		/// <summary>
		/// Reads three padding bytes, the 32-bit text length and the text.
		/// </summary>
		public void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug)
		{
			this.text = RfbDeserializer.ReceiveLatin1(channel, 3);
			if (debug.IsDebugging)
			{
				debug.Print("Text=" + this.text);
			}
		}
		#endregion
	}
}
