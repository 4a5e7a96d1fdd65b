using System;
using System.Collections.Generic;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
    class ProtocolSecurityList : IRfbServerMessage
    {
        #region Internal Type Member Info class
        internal class MetaInfo : ServerMessage.MetaInfo
        {
            public MetaInfo()
            {
            }
            public static readonly CollectionFieldInfo
                SECURITY_TYPES = new CollectionFieldInfo(typeof(ProtocolSecurity), "securityTypes",
                new ProtocolSecurity(), 1);
        }
        #endregion

        #region Member Variables
        private List<ProtocolSecurity> securityTypes = new List<ProtocolSecurity>();

        #endregion

        #region Construction
        public ProtocolSecurityList()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the live list, so a caller's changes alter this message directly.
        /// </summary>
        public IList<ProtocolSecurity> SecurityTypes
        {
            get
            {
                return securityTypes;
            }
        }
        #endregion

        #region IVisitable Members

        public void AcceptProcessor(IRfbServerMessageProcessor processor)
        {
            processor.ProcessProtocolSecurityList(this);

        }
        public void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (! visitor.StartType(typeof(ProtocolSecurityList), field))
                return;

            // Passes this as the parent of the collection being visited.
            visitor.ProcessCollection(MetaInfo.SECURITY_TYPES, this, securityTypes);

            visitor.EndType(typeof(ProtocolSecurityList), field);
        }
        public void Reset()
        {
            securityTypes.Clear();
        }
        /// <summary>
        /// The new list holds the same element references. Clearing this list afterwards does not
        /// touch the copy, because the copy owns its own list.
        /// </summary>
        public IVisitable ConstructFromThisPrototype()
        {
            ProtocolSecurityList prototype = new ProtocolSecurityList();
            prototype.securityTypes.AddRange(securityTypes);
            Reset();
            return prototype;
        }
        public void SetParent(System.Object parent)
        {
        }

        #endregion
    }
}
