/*
 * Carries a request for a range of entity rows, given as a start row and a row count. Both are
 * written as 32-bit values after the base message fields. A start of 0 with a count of 0 means
 * every row, and RequestAllRows reads and writes that pair.
 */
using System;
using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This message makes it possible to request a range of rows. This message type shouldn't be publicly declared, inside RallaVik. Some legacy clients may use this directly.
	/// </summary>
	internal class GetEntityRowsRequest : MetaMessage
	{
		private uint startRow;
		private uint rowCount;

		public GetEntityRowsRequest()
		{
			this.TypeID = (uint)MetaObjectType.GetEntityRowsRequestType;
		}

		public uint StartRow
		{
			get { return this.startRow; }
			set { this.startRow = value; }
		}

		public uint RowCount
		{
			get { return this.rowCount; }
			set { this.rowCount = value; }
		}

		#region Equals

		public override bool Equals(object o)
		{
			if (o == null) return false;
			if (this.GetType() != o.GetType()) return false; // won't tolerate derived classes!
			GetEntityRowsRequest other = (GetEntityRowsRequest)o;
			if (this.startRow != other.startRow) return false;
			if (this.rowCount != other.rowCount) return false;
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			int result = this.startRow.GetHashCode();
			result ^= this.rowCount.GetHashCode();
			result ^= base.GetHashCode();
			return result;
		}

		#endregion

		#region Serialization

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(GetEntityRowsRequest), field))
			{
				base.AcceptVisitor(visitor, null);
				visitor.Process32(MetaInfo.START_ROW, ref startRow);
				visitor.Process32(MetaInfo.ROW_COUNT, ref rowCount);
				// The body length is closed here only for the exact class, leaving a derived class
				// to close it after its own fields.
				if (this.GetType() == typeof(GetEntityRowsRequest)) visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				visitor.EndType(typeof(GetEntityRowsRequest), field);
			}
		}
		
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo START_ROW = new MetaFieldInfo(typeof(GetEntityRowsRequest), "startRow", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo ROW_COUNT = new MetaFieldInfo(typeof(GetEntityRowsRequest), "rowCount", FieldPurpose.Normal, 0);
		}

		#endregion

		public bool RequestAllRows
		{
			// StartRow is unsigned, so <= 0 amounts to == 0. For example, start 0 and count 0
			// gives true, while start 0 and count 5, or start 3 and count 0, gives false.
			get { return this.StartRow <= 0 && this.RowCount == 0; }
			set
			{
				// Setting true forces start 0 and count 0. Setting false changes the range only
				// when it currently means all rows, turning it into start 0 and count 1. An
				// existing explicit range is kept.
				if (value)
				{
					this.StartRow = 0;
					this.RowCount = 0;
				}
				else if (this.RequestAllRows)
				{
					this.StartRow = 0;
					this.RowCount = 1;
				}
			}
		}

	}
}
