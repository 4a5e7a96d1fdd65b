using System.Runtime.CompilerServices;
using RallaVik.Data.Conversations;
using RallaVik.Common;
using RallaVik.Data.Messages;
using RallaVik.Serialization;

namespace RallaVik.Data
{
    /// <summary>
    /// Holds the latest text value of one ENTITY.ATTRIBUTE. Every typed property is parsed from, or
    /// written as, that text.
    /// </summary>
    public sealed class EntityValue : RallaVikConnectedObject
    {
        #region Data Members

        readonly string attributeName;
        GetEntityValueConversation conversation;
        readonly string entityName;
        string stringValue;

        public static readonly decimal BadValue = -999;
        System.ValueType valueType;

        #endregion

        #region Constructors and Finalisers

        /// <summary>
        /// an instance of EntityValue is not associated with any Connection - Values cannot be propagated with instances constructed this way.
        /// </summary>
        public EntityValue(string entityName, string attributeName)
        {
            this.entityName = entityName;
            this.attributeName = attributeName;
        }

        /// <summary>
        /// an instance of EntityValue is not associated with any Connection - Values cannot be propagated with instances constructed this way.
        /// </summary>
        public EntityValue(string entityAttributeName)
        {
            // Needs exactly one dot. Both parts are trimmed and upper-cased here, unlike the
            // two-argument constructor: " tank1 . pv " gives TANK1 and PV.
            var nameParts = entityAttributeName.Split('.');

            if (nameParts.Length != 2)
                throw new System.ArgumentException("The constructor takes names of the form ENTITY.ATTRIBUTE",
                                                   "entityAttributeName");

            entityName = nameParts[0].Trim().ToUpper();
            attributeName = nameParts[1].Trim().ToUpper();

            if (entityName.Length == 0)
                throw new System.ArgumentException("Invalid entity name supplied");

            if (attributeName.Length == 0)
                throw new System.ArgumentException("Invalid attribute name supplied");
        }

        /// <summary>
        /// This constructor is used for entities that are propagated by a server.
        /// </summary>
        internal EntityValue(RallaVikConnection connection, string entityName, string attributeName, int milliseconds)
            : base(connection)
        {
            this.entityName = entityName;
            this.attributeName = attributeName;

            conversation = new GetEntityValueConversation(entityName, attributeName, milliseconds);
            // A connected instance learns values only through this subscription.
            conversation.ValueReceived += HandleValueReceived;
        }

        #endregion

        #region External Properties

        public string EntityName
        {
            get { return entityName; }
        }

        public string AttributeName
        {
            get { return attributeName; }
        }

        public bool HasValue
        {
            get { return stringValue != null; }
        }

        public string StringValue
        {
            get { return stringValue ?? string.Empty; }

            // The local value is not changed here. It changes only when the server sends a value
            // back on the conversation.
            set
            {
                if (Connection != null)
                {
                    var request = new SetEntityValueRequest();

                    request.EntityName = EntityName;
                    request.AttributeName = AttributeName;
                    request.StringValue = value;

                    request.Associate(Conversation);
                    Connection.Session.Send(request);
                }
                else
                    throw new RallaVikException("Set value actions aren't supported for non connected EntityValue instances.");
            }
        }

        public decimal DecimalValue
        {
            get
            {
                // Unset or unparsable text reads as 0. OverflowException is not caught. Parsing
                // uses the invariant culture.
                try
                {
                    if (stringValue != null)
                        return System.Convert.ToDecimal(stringValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.FormatException)
                {
                }

                return new decimal(0);
            }

            // Written with the invariant culture's number format.
            set { StringValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        public double DoubleValue
        {
            get
            {
                try
                {
                    if (stringValue != null)
                        return System.Convert.ToDouble(stringValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.FormatException)
                {
                }

                return 0.0;
            }

            set { StringValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        public int IntegerValue
        {
            // Truncates toward zero: "12.9" gives 12 and "-3.7" gives -3. Values outside the int
            // range throw OverflowException.
            get { return (int) DecimalValue; }

            set { StringValue = value.ToString(); }
        }

        public bool BoolValue
        {
            // Goes through the truncated integer, so "0.4" reads as false and "1.2" as true.
            get { return IntegerValue != 0; }

            set { IntegerValue = value ? 1 : 0; }
        }

        public bool IsBeingUpdated
        {
            get { return conversation != null && !conversation.IsOver; }
        }

        internal GetEntityValueConversation Conversation
        {
            get { return conversation; }
        }

        public System.ValueType ValueType
        {
            get { return valueType; }
        }

        #endregion

        #region External Members

        /// <summary>
        /// Accepts ENTITY, ENTITY.ATTRIBUTE or SERVER.ENTITY.ATTRIBUTE, with parts trimmed and
        /// upper-cased. "srv.tank.pv" gives SRV, TANK and PV. An empty part, as in "A..B", or more
        /// than three parts throws.
        /// </summary>
        public static void Parse(string name, out string server, out string entity, out string attribute)
        {
            server = null;
            entity = null;
            attribute = null;

            if (name == null)
                throw new System.ArgumentNullException("name");

            var parts = name.Split('.');
            var fail = false;

            for (var index = 0; index < parts.Length; index++)
            {
                parts[index] = parts[index].Trim().ToUpper();

                if (parts[index].Length == 0)
                    fail = true;
            }

            if (fail || parts.Length == 0 || parts.Length > 3)
                throw new RallaVikException("The entity value specification '" + name + "' is incorrectly formatted.");

            // With one part, entity is the name exactly as passed, not the trimmed, upper-cased
            // part.
            if (parts.Length == 1)
                entity = name;
            else if (parts.Length == 2)
            {
                entity = parts[0];
                attribute = parts[1];
            }
            else if (parts.Length == 3)
            {
                server = parts[0];
                entity = parts[1];
                attribute = parts[2];
            }
        }

        #endregion

        #region Destructive Methods

        protected override void DisposeOfManagedResources()
        {
            StopUpdating();
            base.DisposeOfManagedResources();
        }

        #endregion

        #region Events

        public event System.EventHandler StringValueChanged;
        public event System.EventHandler DecimalValueChanged;
        public event System.EventHandler DoubleValueChanged;
        public event System.EventHandler IntegerValueChanged;
        public event System.EventHandler BoolValueChanged;

        /// <summary>
        /// One received value raises all five events, always in this order.
        /// </summary>
        void OnStringValueChanged(System.EventArgs e)
        {

            if (StringValueChanged != null)
            {
                StringValueChanged(this, e);
            }
            if (DecimalValueChanged != null)
            {
                DecimalValueChanged(this, e);
            }
            if (DoubleValueChanged != null)
            {
                DoubleValueChanged(this, e);
            }
            if (IntegerValueChanged != null)
            {
                IntegerValueChanged(this, e);
            }
            if (BoolValueChanged != null)
            {
                BoolValueChanged(this, e);
            }
        }

        /// <summary>
        /// Both add and remove throw on an instance with no conversation.
        /// </summary>
        public event CommsReplyHandler StringValueSetCompleted
        {
            add
            {
                if (Conversation != null)
                    Conversation.StringValueSetCompleted += value;
                else
                    throw new RallaVikException("Communication events aren't supported for disconnected EntityValue instances.");
            }
            remove
            {
                if (Conversation != null)
                    Conversation.StringValueSetCompleted -= value;
                else
                    throw new RallaVikException("Communication events aren't supported for disconnected EntityValue instances.");
            }
        }

        #endregion

        #region Internal Methods

        public override string ToString()
        {
            if (stringValue == null)
                return string.Empty;

            return stringValue;
        }

        void HandleValueReceived(object sender, System.EventArgs e)
        {
            if (conversation != null)
            {
                stringValue = conversation.StringValue;
                OnStringValueChanged(e);
            }
        }

        /// <summary>
        /// Clearing the conversation makes IsBeingUpdated false. On an unconnected instance this
        /// does nothing.
        /// </summary>
        public void StopUpdating()
        {
            if (Connection != null)
            {
                Connection.FinishConversation(conversation);
                conversation = null;
            }
        }

        #endregion

        #region Static Members

        /// <summary>
        /// Determines whether the supplied value is one of the 'standard' bad data values.
        /// </summary>
        public static bool IsBadValue(decimal value)
        {
            // Four fixed sentinel values; BadValue is the first.
            return value == -999M || value == -888M || value == -777M || value == -9999M;
        }

        /// <summary>
        /// Determines whether the supplied string value is one of the 'standard' bad data values.
        /// </summary>
        public static bool IsBadValue(string value)
        {
            // A null string throws. The text must match exactly after trimming, so "-999.0" is not
            // bad here, although -999.0M is bad in the decimal overload.
            value = value.Trim();
            return value == "-999" || value == "-888" || value == "-777" || value == "-9999";
        }

        /// <summary>
        /// Determines whether the supplied integer value is one of the 'standard' bad data values.
        /// </summary>
        public static bool IsBadValue(int value)
        {
            return value == -999 || value == -888 || value == -777 || value == -9999;
        }

        /// <summary>
        /// Determines whether the supplied double value is one of the 'standard' bad data values.
        /// </summary>
        public static bool IsBadValue(double value)
        {
            // The cast truncates, so -999.5 and -999.9 both count as bad.
            return IsBadValue((int) value);
        }

        #endregion

        /// <summary>
        /// Stores the value without raising any change event.
        /// </summary>
        internal void Set(string value, RallaVikValueType stringValueType)
        {
            stringValue = value;
            valueType = (System.ValueType) stringValueType;
        }
    }
}
