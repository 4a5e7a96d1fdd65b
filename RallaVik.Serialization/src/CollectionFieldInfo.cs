using System;
using RallaVik.Common;



namespace RallaVik.Serialization
{
    public class CollectionFieldInfo : MetaFieldInfo
    {
        private int collectionCountSize;
        private IVisitable collectablePrototype;

        public CollectionFieldInfo(Type type, string name,
            IVisitable collectablePrototype)
            : base(type, name)
        {
            this.collectablePrototype = collectablePrototype;
        }

        public CollectionFieldInfo(Type type, string name,
            IVisitable collectablePrototype, int countSize)
            : base(type, name)
        {
            this.collectablePrototype = collectablePrototype;
            this.collectionCountSize = countSize;
        }

        public int CollectionCountByteSize
        {
            get { return collectionCountSize; }
        }

        public IVisitable CollectablePrototype
        {
            get { return collectablePrototype; }
        }

        public Type CollectableType
        {
            get
            {
                if (this.collectablePrototype == null)
                {
                    return null;
                }
                return this.collectablePrototype.GetType();
            }
        }

        /// <summary>
        /// Writes or reads the count as 1, 2 or 4 bytes, and stores the visitor's value back
        /// through ref so that a reading visitor returns the decoded count.
        /// </summary>
        public virtual void ProcessCollectionCount(IVisitor visitor, ref int collectionCount)
        {
            if (collectionCountSize == 1)
            {
                // In an unchecked context only the low byte is kept, so a count of 300 is sent as
                // 44.
                byte byteCount = (byte)collectionCount;
                visitor.Process8(this, ref byteCount);
                collectionCount = byteCount;
            }
            else if (collectionCountSize == 4)
            {
                uint uint32Count = (uint)collectionCount;
                visitor.Process32(this, ref uint32Count);
                // A 32-bit value above int.MaxValue comes back negative.
                collectionCount = (int)uint32Count;
            }
            else
            {
                // Every size other than 1 or 4 uses 16 bits, including the 0 left by the
                // three-argument constructor.
                ushort uint16Count = (ushort)collectionCount;
                visitor.Process16(this, ref uint16Count);
                collectionCount = uint16Count;
            }
        }

    }


}
