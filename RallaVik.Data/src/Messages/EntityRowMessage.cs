/*
 * Carries one row of an entity result set: the total row count, this row's number and the column
 * values. A visitor serializes them in that order, after the base message fields. Entity queues
 * these rows, and a message with all three empty marks the end of the set.
 */
namespace RallaVik.Data.Messages
{
	using System;
    using System.Collections;
    using RallaVik.Serialization;

    internal class EntityRowMessage: MetaMessage
	{
        private uint rowCount;
        private uint rowNumber;
        private ArrayList columnValues = new ArrayList();

        public EntityRowMessage()
            : base()
        {
            TypeID = (uint)MetaObjectType.EntityRowMessageType;
        }

        
        ///<summary>
        ///  Count of all rows.
        ///</summary>
        public uint RowCount
        {
            get
            { return (rowCount); }

            set
            { rowCount = value; }
        }

        ///<summary>
        ///  The 1 based index of this row.
        ///</summary>
        public uint RowNumber
        {
            get
            { return (rowNumber); }

            set
            { rowNumber = value; }
        }

        ///<summary>
        ///  Collection of ColumnValues.
        ///</summary>
        public ArrayList ColumnValues
        {
            get
            { return (columnValues); }

            set
            { columnValues = value; }
        }

        public override bool Equals(object o)
        {			
            if (o == null)
            {
                return false;
            }

            if (this.GetType() != o.GetType())
            {
                return false;
            }

            EntityRowMessage that = (EntityRowMessage)o;
            
            if (this.rowCount != that.rowCount)
            {
                return false;
            }

            if (this.rowNumber != that.rowNumber)
            {
                return false;
            }

            if (this.columnValues.Count != that.columnValues.Count)
            {
                return false;
            }
            // Values are compared pairwise in position order, so the same values in a different
            // order make the messages unequal.
            for (int ii = 0; ii < columnValues.Count; ii++)
            {
                if (!columnValues[ii].Equals (that.columnValues[ii]))
                {
                    return false;
                }
            }

            return base.Equals(that);
        }

        /// <summary>
        /// XORs the same fields that Equals compares, so equal messages hash alike; XOR ignores
        /// order, so rows whose values are only swapped hash alike too.
        /// </summary>
        public override int GetHashCode() 
        {
            int hash = rowCount.GetHashCode();
            hash ^= rowNumber.GetHashCode();
            foreach (object m in columnValues)
            {
                hash ^= m.GetHashCode();
            }

            hash ^= base.GetHashCode();

            return (hash);
        }

        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(EntityRowMessage), field))
            {
                base.AcceptVisitor(visitor, null);

                visitor.Process32(MetaInfo.ROW_COUNT, ref rowCount);
                visitor.Process32(MetaInfo.ROW_NUMBER, ref rowNumber);
                visitor.ProcessCollection(MetaInfo.COLUMN_VALUES, this, columnValues);

                // The body length is closed here only for the exact type, not when a derived type
                // calls this method.
                if (GetType() == typeof(EntityRowMessage))
                {
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
                }

                visitor.EndType(typeof(EntityRowMessage), field);
            }
        }
        
        // RowNumber is the 1 based index of the row; RowIndex is 0 based.
        public int RowIndex
        {
            // Converts the 1-based number to 0-based, so row 1 gives 0 and a row number of 0 gives
            // -1.
            get
            { return ((int)rowNumber - 1); }
        }

        /// <summary>
        /// It is a null message when there is no data and the protocol informs
		/// us that this is the last row of the result set.
        /// </summary>
        public bool IsNullMessage
        {
            // Both counters are unsigned, so <= 0 means exactly zero; all three conditions must
            // hold, so a row numbered 0 that still carries values is not a null message.
            get
            { return(rowNumber <= 0 && rowCount <= 0 && ColumnValues.Count == 0); }            
        }

        internal class MetaInfo: MetaMessage.MetaInfo
        {
            public MetaInfo()
            {
            }

            public static readonly MetaFieldInfo ROW_COUNT = new MetaFieldInfo(typeof(EntityRowMessage), "rowCount", FieldPurpose.Normal, 0);
            public static readonly MetaFieldInfo ROW_NUMBER = new MetaFieldInfo(typeof(EntityRowMessage), "rowNumber", FieldPurpose.Normal, 0);
            public static readonly CollectionFieldInfo COLUMN_VALUES = new CollectionFieldInfo(typeof(EntityRowMessage), "columnValues", new MetaObject(), 2);
        }
    }
}
