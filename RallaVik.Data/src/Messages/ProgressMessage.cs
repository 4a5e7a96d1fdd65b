/*
 * Defines the message that reports how far a long operation has progressed, as a pair of unsigned
 * counts: work done and total work. Both counts take part in equality and hashing, and they are
 * serialized in a fixed order after the base fields. PercentComplete turns the pair into a
 * percentage.
 */
using System;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages {
	internal class ProgressMessage: MetaMessage {
		private uint progressAmount;
		private uint completionAmount;

		public ProgressMessage()   {
			TypeID = (uint) MetaObjectType.ProgressMessageType;
		}

		public uint ProgressAmount	{
			get	{
				return this.progressAmount;
				}
			set	{
				this.progressAmount = value;
				}
		}

		public uint CompletionAmount	{
			get	{
				return this.completionAmount;
				}
			set	{
				this.completionAmount = value;
				}
		}

		public override bool Equals (object o) {
			if (o == null)	{
				return false;
				}
			if (this.GetType() != o.GetType())	{
				return false;
				}
			ProgressMessage oObject = (ProgressMessage) o;
			if (this.progressAmount != oObject.progressAmount)	{
				return false;
				}
			if (this.completionAmount != oObject.completionAmount)	{
				return false;
				}
			return base.Equals(oObject);
			}

		public override int GetHashCode()	{
			// uint hashes to its own bit pattern, so equal amounts cancel: progress 5 and
			// completion 5 give 5 ^ 5 = 0, leaving only the base hash.
			int result = progressAmount.GetHashCode();
			result ^= completionAmount.GetHashCode();
			result ^= base.GetHashCode();
			return result;
			}

		public override void AcceptVisitor (IVisitor visitor, MetaFieldInfo field)	{
			if (visitor.StartType(typeof(ProgressMessage), field))	{
			
				base.AcceptVisitor(visitor, null);
				// Progress is written before completion, and readers depend on that order.
				visitor.Process32(MetaInfo.PROGRESS_AMOUNT, ref this.progressAmount);
				visitor.Process32(MetaInfo.COMPLETION_AMOUNT, ref this.completionAmount);
				
				// If this message subtype terminates the length block in the header message, terminate it here.
				if (GetType() == typeof(ProgressMessage))	{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
					}
				visitor.EndType(typeof(ProgressMessage), field);
				}
		}

		public decimal PercentComplete	{
			get	{
				// The calculation is done entirely in decimal, so nothing is truncated: 25 of 200
				// gives 100 * 25 / 200 = 12.5. A CompletionAmount of zero makes the decimal
				// division throw DivideByZeroException.
				return 100 * ((decimal) this.ProgressAmount) / (decimal) this.CompletionAmount;
				}
		}

		#region Meta information
		/// <summary>
		/// Holds the descriptors for the two count fields, which the serializer uses to identify
		/// them.
		/// </summary>
		internal new class MetaInfo: MetaMessage.MetaInfo {
			public MetaInfo()	{}

			// Fields
			public readonly static MetaFieldInfo PROGRESS_AMOUNT = new MetaFieldInfo(typeof(ProgressMessage), "progressAmount", FieldPurpose.Normal, 0);
			/// <summary>
			/// Describes the total-work count.
			/// </summary>
			public readonly static MetaFieldInfo COMPLETION_AMOUNT = new MetaFieldInfo(typeof(ProgressMessage), "completionAmount", FieldPurpose.Normal, 0);

		}
		#endregion
    }
}
