/*
 * Carries a server message holding a padding byte, a 16-bit starting colour index and a list of
 * RGB values. A visitor reads or writes these fields in that order, and AcceptProcessor hands the
 * message to the processor's ProcessSetColourMapEntries.
 */
using System.Collections.Generic;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from host to client to tell the client to override its current colour map
	/// entries with the given values.
	/// </summary>
	internal class SetColourMapEntries : ServerMessage
	{
		private byte padding;
		private ushort startingColourIndex;
		private List<RgbValue> rgbValues = new List<RgbValue>();

		public SetColourMapEntries() : base(ServerMessageType.SetColourMapEntries)
		{
		}

		public int StartingColourIndex
		{
			get
			{
				return this.startingColourIndex;
			}
			set
			{
				// The cast keeps only the low 16 bits, so 65536 is stored as 0 and 65537 as 1.
				this.startingColourIndex = (ushort) value;
			}
		}

		public IList<RgbValue> RgbValues
		{
			get
			{
				// Returns the live list, so entries a caller adds here are the ones the visitor
				// later processes.
				return this.rgbValues;
			}
		}
		public override void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessSetColourMapEntries(this);
		}
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (SetColourMapEntries), field))
			{
				// Base fields are visited before this type's own. The calls below set the field
				// order read or written, so reordering them changes the layout.
				base.AcceptVisitor(visitor, /* field */ null);
				visitor.Process8(MetaInfo.PADDING, ref this.padding);
				visitor.Process16(MetaInfo.STARTING_COLOUR_INDEX, ref this.startingColourIndex);
				visitor.ProcessCollection(MetaInfo.RGB_VALUES, this, this.rgbValues);

				visitor.EndType(typeof (SetColourMapEntries), field);
			}
		}
		#region Nested class: MetaInfo

		internal new class MetaInfo : ServerMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				PADDING = new MetaFieldInfo(typeof (SetColourMapEntries), "padding", FieldPurpose.NonSpecific),
				STARTING_COLOUR_INDEX = new MetaFieldInfo(typeof (SetColourMapEntries), "startingColourIndex", FieldPurpose.NonSpecific);
			public static readonly CollectionFieldInfo
				RGB_VALUES = new CollectionFieldInfo(typeof (SetColourMapEntries), "rgbValues", new RgbValue(), 2);
		}
		#endregion
	}
}
