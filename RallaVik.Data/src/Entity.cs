/*
 * Represents a named entity that is either defined locally through its setters or loaded from the
 * server over the Connection's session. A lazily created EntityConversation carries the requests
 * for details, for the attribute list and for all rows. The conversation feeds the responses back
 * through Set, Add, Enqueue and SetServerFailureMessage. Callers that need a result pump the
 * connection: the wait loops read messages until a flag flips or a failure is recorded, and
 * ReadNext polls until a row is queued or the conversation is over. The attribute lists are
 * requested at most once per instance, and the column ordinal map is cached after its first use.
 */
namespace RallaVik.Data
{
    using System;
	using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Xml.Serialization;
    using RallaVik;
    using RallaVik.Common;
    using RallaVik.Data.Messages;
    using RallaVik.Data.Conversations;

    
    /// <summary>
    /// Entity
    /// </summary>
    public class Entity: RallaVikConnectedObject
	{
        private string name;
        private string sourceName;
        private string typeName;
        private string address;
        private string scaleHighString;
        private string scaleLowString;
        private bool isScaleNumeric;
        private decimal scaleHigh;
        private decimal scaleLow;
        private string description1;
        private string description2;
        private string engineeringUnits;
        private string areaName;
        private int securityLevel;
        private int scanTimeSeconds;

		/// <summary>
		/// Created on first use of the Conversation property and finished on dispose; ReadNext also
		/// reads its IsOver to know when to stop waiting for rows.
		/// </summary>
		private EntityConversation conversation;

        /// <summary>
        /// Cleared by UpdateEntityDetails and set by Set, so the details wait loop waits for the
        /// response to the latest request.
        /// </summary>
        private bool receivedDetails;
        /// <summary>
        /// Set only when the end marker of the attribute list arrives; ColumnInfoList and the
        /// attribute wait loop block until it is true or a server failure has been recorded.
        /// </summary>
        private bool attributeNamesComplete;
        /// <summary>
        /// Holds only the names of non-standard attributes, while allAttributeNames also holds the
        /// standard ones; columnInfoList and attributeInfoList are split the same way.
        /// </summary>
        private TypedBindingList attributeNames;
		private TypedBindingList allAttributeNames;
		/// <summary>
		/// While this is null, none of the four attribute lists exist and the attribute list has
		/// not been requested.
		/// </summary>
		private BindingList<IAttributeInfo> attributeInfoList;
		private BindingList<IAttributeInfo> columnInfoList;
		
		/// <summary>
		/// Maps a column name to its zero-based position in columnInfoList; GetColumnOrdinal builds
		/// it once and never rebuilds it.
		/// </summary>
		private Hashtable columnNameToOrdinal;
        private Queue rowQueue;
        /// <summary>
        /// Holds the first failure stored; see SetServerFailureMessage.
        /// </summary>
        private IFailureMessage failureMessage;

		/// <summary>
		/// Default constructor used to allow an Entity to be defined by 
		/// assigned the Name, SourceName, TypeName, etc.
		/// 
		/// No attempt is made to connect to the server to include dynamic
		/// attributes in the defined Entity.
		/// </summary>
		public Entity ()
		{
		}

		/// <summary>
		/// Constructor used by the RallaVik Command object to allow it to get a 
		/// full definition of the Entity from the server.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="connection"></param>
		public Entity(string name, RallaVikConnection connection): base(connection) 
		{
			this.name = name;
		}

        ///<summary>
        /// Release any resources associated with this object.
        ///</summary>
        protected override void DisposeOfManagedResources()
        {
			if (Connection != null)
			{
				Connection.FinishConversation(conversation);
			}
			// Clearing the field means a later use of Conversation builds and registers a new
			// conversation instead of reusing the finished one.
			conversation = null;
            base.DisposeOfManagedResources();
        }

		/// <summary>
		/// Server attribute set methods are not supported.
		/// </summary>
		private void CheckSetsAllowed ()
		{
			// Every setter goes through this check, so only an entity whose Connection is null can
			// be filled in by hand; a server-backed entity gets its values from Set instead.
			if (Connection != null)
			{
				throw new RallaVikException ("Server Entity attribute set actions are not supported.");
			}
		}

        public string Name
        {
            get
            { return name; }
            set
			{
				CheckSetsAllowed();
				name = value;
			}
        }

        public string SourceName
        {
            get
            { return sourceName; }
			set
			{
				CheckSetsAllowed();
				sourceName = value;
			}
        }

        public string TypeName
        {
            get
            { return typeName; }
			set
			{
				CheckSetsAllowed();
				typeName = value;
			}
		}

        public string Address
        {
            get
            { return address; }
			set
			{
				CheckSetsAllowed();
				address = value;
			}
		}

        public bool IsScaleNumeric
        {
            get
            { return isScaleNumeric; }
			set
			{
				CheckSetsAllowed();
				isScaleNumeric = value;
			}
        }

        public string ScaleHighString
        {
            get
            { return scaleHighString; }
			set
			{
				CheckSetsAllowed();
				scaleHighString = value;
			}
        }

        public string ScaleLowString
        {
            get
            { return scaleLowString; }
			set
			{
				CheckSetsAllowed();
				scaleLowString = value;
			}
		}

        public decimal ScaleHigh
        {
            get
            { return scaleHigh; }
			set
			{
				CheckSetsAllowed();
				scaleHigh = value;
			}
        }

        public decimal ScaleLow
        {
            get
            { return scaleLow; }
			set
			{
				CheckSetsAllowed();
				scaleLow = value;
			}
		}

        public string Description1
        {
            get
            { return description1; }
			set
			{
				CheckSetsAllowed();
				description1 = value;
			}
        }

        public string Description2
        {
            get
            { return description2; }
			set
			{
				CheckSetsAllowed();
				description2 = value;
			}
        }

        public string EngineeringUnits
        {
            get
            { return engineeringUnits; }
			set
			{
				CheckSetsAllowed();
				engineeringUnits = value;
			}
        }

        public string AreaName
        {
            get
            { return areaName; }
			set
			{
				CheckSetsAllowed();
				areaName = value;
			}
        }

        public int SecurityLevel
        {
            get
            { return securityLevel; }
			set
			{
				CheckSetsAllowed();
				securityLevel = value;
			}
        }

        public int ScanTimeSeconds
        {
            get
            { return scanTimeSeconds; }
			set
			{
				CheckSetsAllowed();
				scanTimeSeconds = value;
			}
		}

     
        // For Entity classes that represent entities on the server, ServerFailure indicates whether or not the server was able
        // to find the entity.  If ServerFailure is true then ServerFailureMessage will be non-null.
        [XmlIgnore]
        public IFailureMessage ServerFailureMessage
        {
            get
            { return (failureMessage); }
		}

        /// <summary>
        /// Once a non-null message is stored, later ones are ignored, so ServerFailureMessage
        /// reports the first failure and ServerFailure stays true from then on.
        /// </summary>
        internal void SetServerFailureMessage(IFailureMessage message)
        {
            if (failureMessage == null)
            {
                failureMessage = message;
            }
        }

       [XmlIgnore]
        public bool ServerFailure
        {
            get
            { return (failureMessage != null); }
        }

		[XmlIgnore]
        public bool AttributeNamesComplete
        {
            get
            { return attributeNamesComplete; }
			set
			{
				CheckSetsAllowed();
				attributeNamesComplete = value;
			}
        }

		[XmlIgnore]
        public bool AttributeInfoComplete
        {
            // Alias of AttributeNamesComplete, so its setter is subject to the same Connection
            // check.
            get	{ return AttributeNamesComplete; }
            set	{ AttributeNamesComplete = value; }
        }

        [XmlIgnore]
        public IList AttributeNames
        {
            get
            {
                // This getter and the three below it request the attribute list on first use but
                // do not wait, so with a connection the returned list may still be filling as
                // messages arrive.
                InitializeAttributeListIfNeeded();
                return attributeNames;
            }
        }

		[XmlIgnore]
		public IList<IAttributeInfo> AttributeInfo
		{
			get
			{
				InitializeAttributeListIfNeeded();
				return columnInfoList;
			}
		}
		
		public IList<IAttributeInfo> AllAttributeInfo
		{
			get
			{
				InitializeAttributeListIfNeeded();
				return attributeInfoList;
			}
		}

		public IList AllAttributeNames
		{
			get
			{
				InitializeAttributeListIfNeeded();
				return allAttributeNames;
			}
		}

		/// <summary>
		/// Linear search that returns the first attribute whose name equals attributeName, or null;
		/// it reads AllAttributeInfo without waiting, so it can miss attributes not yet received.
		/// </summary>
		public IAttributeInfo GetAttributeInfo(string attributeName)
		{
			foreach (IAttributeInfo attr in AllAttributeInfo)
			{
                if (attr.Name.Equals(attributeName))
                {
                    return attr;
                }
            }
            return (null);            
        } 

		internal EntityConversation Conversation
		{
			get
			{
				// Built lazily so that it is started on the session and registered with the
				// connection before the first request is associated with it; this requires
				// Connection to be non-null.
				if (conversation == null)
				{
					conversation = new EntityConversation (this);
					conversation.Start (Connection.Session);
					Connection.Register (conversation);
				}
				return conversation;
			}
		}
		
		/// <summary>
		/// Sends a details request, clears receivedDetails and makes sure the attribute list has
		/// been requested; with waitForResponse true it then pumps the connection until both the
		/// details and the attribute end marker have arrived, a failure is recorded, or a read
		/// fails.
		/// </summary>
		public void UpdateEntityDetails (bool waitForResponse)
		{
			GetEntityDetailsRequest request = new GetEntityDetailsRequest ();
			request.Associate (Conversation);

			Connection.Session.Send (request);

			receivedDetails = false;
			InitializeAttributeListIfNeeded ();

			if (waitForResponse)
			{
				WaitUntilEntityDetailsReceived ();
				WaitUntilAttributeListInitialized ();
			}
		}

		/// <summary>
		/// The condition is checked before the first read, so this returns at once if details are
		/// already in or a failure is stored; it also stops when ReadOneMessage returns false.
		/// </summary>
		private void WaitUntilEntityDetailsReceived ()
		{
			for (bool ok = true; ok && 
					!(receivedDetails || ServerFailure);
					ok = Connection.ReadOneMessage ())
			{ }
		}

		/// <summary>
		/// Same loop as WaitUntilEntityDetailsReceived, but it stops on the attribute list's end
		/// marker instead of the details.
		/// </summary>
		private void WaitUntilAttributeListInitialized ()
		{
			for (bool ok = true; ok && 
					!(attributeNamesComplete || ServerFailure);
					ok = Connection.ReadOneMessage ())
			{ }
		}

		internal void Set (EntityDetailsResponse response)
		{
			// A response for a different entity is rejected; when name is null the check is
			// skipped and name is left null, since Set never assigns it.
			if (name != null && name != response.EntityName)
			{
				throw new RallaVikException ("The protocol response packet doesn't match the entity name requested.");
			}
			receivedDetails = true;
            sourceName = response.SourceName;
            typeName = response.TypeName;
            address = response.EntityAddress;
            scaleHighString = response.ScaleHigh;
            scaleLowString = response.ScaleLow;
            // The scale strings are kept as received and also converted; if they convert to 100
            // and 0 IsScaleNumeric becomes true, while two zeros make it false.
            scaleHigh = StringTool.GetDecimal (scaleHighString);
            scaleLow = StringTool.GetDecimal (scaleLowString);
            isScaleNumeric = (scaleHigh != 0 || scaleLow != 0);
            description1 = response.Description1;
            description2 = response.Description2;
            engineeringUnits = response.EngineeringUnits;
            areaName = response.AreaName;
            securityLevel = (int)response.SecurityLevel;
            scanTimeSeconds = (int)response.ScanTimeSeconds;
		}

        /// <summary>
        /// Creates all four lists together and, only when connected, sends one
        /// GetAttributeListRequest that includes standard attributes; after that attributeInfoList
        /// is non-null, so later calls do nothing, and an entity with no connection keeps empty
        /// lists.
        /// </summary>
        internal void InitializeAttributeListIfNeeded()
        {
            if (attributeInfoList == null)
            {
                attributeInfoList = new BindingList<IAttributeInfo>();
                columnInfoList = new BindingList<IAttributeInfo>();
                attributeNames = new TypedBindingList(typeof(string));
                allAttributeNames = new TypedBindingList(typeof(string));

                if (Connection != null)
                {
                    GetAttributeListRequest request = new GetAttributeListRequest();
                    request.StandardAttributesIncluded = true;
                    request.Associate(Conversation);

                    Connection.Session.Send(request);
                }
            }
        }

        /// <summary>
        /// Called for each attribute message that answers the list request; the lists already exist
        /// because they are created before that request is sent. Every attribute goes into the two
        /// all lists, only those whose StandardAttribute is false also become columns and
        /// AttributeNames entries, and the end marker only sets the completion flag.
        /// </summary>
        internal void Add(AttributeInfoMessage info)
        {
			if (info.IsEndMarker)
			{
					attributeNamesComplete = true;
			}
			else
			{
				attributeInfoList.Add (info);
				
				allAttributeNames.Add (info.Name);
				if (info.StandardAttribute == false)
				{
					attributeNames.Add (info.Name);
					columnInfoList.Add (info);
				}
			}
        }

        /// <summary>
        /// Describes each column of CreateEmptyTable as one row of a table with eleven descriptive
        /// columns; reading ColumnInfoList may block until the attribute list is complete.
        /// </summary>
        public DataTable GetSchemaTable()
        {
            DataTable table = new DataTable("SchemaTable");
            table.MinimumCapacity = ColumnInfoList.Count;
            DataColumn columnName = new DataColumn("ColumnName", typeof(String));
            DataColumn ordinal = new DataColumn("Ordinal", typeof(int));
            DataColumn allowDbNull = new DataColumn("AllowDBNull", typeof(bool));
            DataColumn autoIncrement = new DataColumn("AutoIncrement", typeof(bool));
            DataColumn caption = new DataColumn("Caption", typeof(string));
            DataColumn columnMap = new DataColumn("ColumnMapping", typeof(MappingType));
            DataColumn maxLength = new DataColumn("MaxLength", typeof(int));
            DataColumn dataType = new DataColumn("DataType", typeof(Type));
            DataColumn defaultValue = new DataColumn("DefaultValue", typeof(object));
            DataColumn readOnly = new DataColumn("ReadOnly", typeof(bool));
            DataColumn unique = new DataColumn("Unique", typeof(bool));

            table.Columns.Add(columnName);
            table.Columns.Add(ordinal);
            table.Columns.Add(allowDbNull);
            table.Columns.Add(autoIncrement);
            table.Columns.Add(caption);
            table.Columns.Add(columnMap);
            table.Columns.Add(maxLength);
            table.Columns.Add(dataType);
            table.Columns.Add(defaultValue);
            table.Columns.Add(readOnly);
            table.Columns.Add(unique);

            // The schema values are read back from the DataColumns that InitializeColumn
            // configured, so this table matches what CreateEmptyTable produces.
            DataTable emptyTable = CreateEmptyTable();
            DataRow schemaRow;

            foreach (DataColumn column in emptyTable.Columns)
            {
                schemaRow = table.NewRow();
                schemaRow[columnName]  = column.ColumnName;
                schemaRow[ordinal]  = column.Ordinal;
                schemaRow[allowDbNull] = column.AllowDBNull;
                schemaRow[autoIncrement] = column.AutoIncrement;
                schemaRow[caption] = column.Caption;
                schemaRow[columnMap] = column.ColumnMapping;
                schemaRow[maxLength] = column.MaxLength;
                schemaRow[dataType] = column.DataType;
                schemaRow[defaultValue] = column.DefaultValue;
                schemaRow[readOnly] = column.ReadOnly;
                schemaRow[unique] = column.Unique;
                table.Rows.Add(schemaRow);
            }    

            return (table);
        }

        /// <summary>
        /// Builds a table named after the entity, with one column per non-standard attribute in
        /// arrival order, each set up by its AttributeInfoMessage; the cast requires every column
        /// entry to be an AttributeInfoMessage.
        /// </summary>
        public DataTable CreateEmptyTable()
        {
            DataTable table = new DataTable ();
			table.TableName = Name;
            DataColumn column;

			foreach (AttributeInfoMessage info in ColumnInfoList)
			{
				column = new DataColumn ();
				info.InitializeColumn (column);
				table.Columns.Add (column);
			}

            return (table);
        }

		/// <summary>
		/// Columns, as opposed to AttributeInfos, do not include
		/// the standard attributes (those attributes where StandardAttribute is true).
		/// </summary>
		private IList<IAttributeInfo> ColumnInfoList
		{
			get
			{
				// An incomplete list also blocks until the end marker arrives, because the columns may
				// still be arriving.
				if (attributeInfoList == null || !attributeNamesComplete)
				{
					InitializeAttributeListIfNeeded ();
					// Without a connection nothing more will arrive, so the list is returned as it
					// stands instead of waiting.
					if (Connection != null)
					{
						WaitUntilAttributeListInitialized ();
					}
				}
				return (columnInfoList);
			}
		}

		internal AttributeInfoMessage GetColumnAttributeInfo (int ordinal)
		{
			// Ordinals are zero-based against the column list, so with three columns 0 to 2 are
			// valid and 3 throws; reading the count may block until the list is complete.
			if (ordinal < 0 || ordinal >= ColumnInfoList.Count)
			{
				throw new RallaVikException ("Column index is out of the valid range.");
			}

			return (AttributeInfoMessage)ColumnInfoList [ordinal];
		}

		/// <summary>
		/// Gets Column collection count.
		/// </summary>
		/// <value>Column collection count.</value>
		internal int ColumnInfoCount
		{
			get { return ColumnInfoList.Count; }
		}

		internal int GetColumnOrdinal (string columnName)
		{
			// Built once from the column list, which has already waited for the end marker when
			// connected; Hashtable.Add throws if two columns share a name.
			if (columnNameToOrdinal == null)
			{
				columnNameToOrdinal = new Hashtable (ColumnInfoList.Count);
				for (int ii = 0; ii < ColumnInfoList.Count; ii++)
				{
					AttributeInfoMessage info = (AttributeInfoMessage)ColumnInfoList[ii];
					columnNameToOrdinal.Add (info.Name, ii);
				}
			}

			object o = columnNameToOrdinal [columnName];

			// Hashtable returns null for a missing key, so an unknown column name ends in this
			// exception.
			if (o == null)
			{
				throw new RallaVikException ("The column " + columnName + " is not available.");
			}

			return (Convert.ToInt32 (o));
		}
		
		/// <summary>
        /// Read the next result row from the server.  If there are no more rows then a null
        /// message will be returned.
        /// </summary>
        /// <returns></returns>
        internal EntityRowMessage ReadNext()
        {
            // Polls only when the queue is empty; the deadline is fixed once from ReadTimeOut in
            // milliseconds, so with 5000 it throws if no row has come in after about five seconds.
            if (RowQueue.Count == 0)
            {
                DateTime limit = DateTime.Now.AddMilliseconds (Connection.ReadTimeOut);

                do
                {
                    if (DateTime.Now > limit)
                    {
                        throw new RallaVikException ("Timed out waiting for next data row.");
                    }
                    // Each pass lets the connection send and receive, which can queue rows through
                    // Enqueue; the loop also ends once the conversation is over or absent, and the
                    // method then returns null if nothing was queued.
                    Connection.CommunicateIfNeeded();
                }
                while (RowQueue.Count == 0 && (conversation != null && conversation.IsOver == false));
            }

            if (RowQueue.Count > 0)
            {
                return ((EntityRowMessage)RowQueue.Dequeue());
            }
            else
            {
                return (null);
            }
        }
		
		internal bool RowDataIsAvailable
		{
            get
			{ return (RowQueue.Count > 0) ;}
        }

        private Queue RowQueue
        {
            get 
            {                 
                if (rowQueue == null)
                {
                    // Created on first access so every method that touches rows shares one queue.
                    rowQueue = new Queue();
                }
                return (rowQueue); 
            }
        }

		/// <summary>
		/// Send the GetEntityRows command to the server to start a new result set.
		/// </summary>
		internal void StartGettingAllEntityRows ()
		{
			// Refuses to start while rows from the previous read are still unread in the queue.
			if (RowQueue.Count > 0)
				throw new RallaVikException ("Can't start a new entity row read until the last one is complete.");

			// Requests the attribute list first, so on the session that request goes out before
			// the rows request unless it was already sent.
			InitializeAttributeListIfNeeded ();

			GetEntityRowsRequest request = new GetEntityRowsRequest ();
			request.RequestAllRows = true;
			request.Associate (Conversation);

			Connection.Session.Send (request);
		}
		
		internal void Enqueue (EntityRowMessage row)
		{
			// The row is queued before RowReceived is raised, so a handler already sees
			// RowDataIsAvailable as true and can take the row with ReadNext.
			RowQueue.Enqueue (row);
			if (RowReceived != null)
			{
				RowReceived (this, EventArgs.Empty);
			}
        }

		/// <summary>
		/// Raised inline by Enqueue, once per queued row.
		/// </summary>
		internal event EventHandler RowReceived;
	}
}
