using System.Collections.Generic;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from client to host to list the encodings the client reads, most preferred first.
	/// </summary>
	internal class SetEncodings : ClientMessage
	{
		private byte padding;
		private List<PixelEncoding> encodings = new List<PixelEncoding>();

		/// <summary>
		/// Creates a new instance of <see cref="SetEncodings"/>.
		/// </summary>
		public SetEncodings() : base(ClientMessageType.SetEncodings)
		{
		}

		/// <summary>
		/// Adds an encoding after those already listed.
		/// </summary>
		public void AddEncoding(PixelEncodingType encodingType)
		{
			this.encodings.Add(new PixelEncoding(encodingType));
		}

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (SetEncodings), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				// One padding byte precedes the 2-byte encoding count.
				visitor.Process8(MetaInfo.PADDING, ref this.padding);
				visitor.ProcessCollection(MetaInfo.ENCODINGS, this, this.encodings);

				visitor.EndType(typeof (SetEncodings), field);
			}
		}
		#region Nested class: MetaInfo

		internal new class MetaInfo : ClientMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				PADDING = new MetaFieldInfo(typeof (SetEncodings), "padding", FieldPurpose.NonSpecific);
			public static readonly CollectionFieldInfo
				ENCODINGS = new CollectionFieldInfo(typeof (SetEncodings), "encodings", new PixelEncoding(), 2);
		}
		#endregion
	}
}
