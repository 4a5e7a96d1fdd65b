using System;
using System.Data;

using RallaVik.Common;
using RallaVik.Data.Messages;

namespace RallaVik.Data
{
	/// <summary>
	/// Provides access to a stream of entity rows read from a MacroScope installation.
	/// </summary>
	public class RallaVikDataReader : RallaVikConnectedObject, IDataReader, IDataRecord
	{
		private bool readerIsOpen;
		private readonly CommandBehavior behavior;
		private readonly Entity entity;
		private int rowCount;
		private int recordsAffected;
		private EntityRowMessage rowMessage;

		/// <summary>
		/// Constructs a reader for the rows of the named entity on the given connection.
		/// </summary>
		/// <param name="connection">
		/// The connection by which MacroScope data can be read.
		/// </param>
		/// <param name="entityName">
		/// The name of the entity whose rows are read.
		/// </param>
		/// <param name="behavior">
		/// The behavior of the command to execute.
		/// </param>
		public RallaVikDataReader(RallaVikConnection connection, string entityName, CommandBehavior behavior) : base(connection)
		{
			// The entity is looked up before any state is set, so an unknown name fails here and
			// no reader is created.
			this.entity = connection.GetEntity(entityName);
			// Clears any failure left from an earlier use of the same entity, so ServerFailure
			// reflects only this reader.
			entity.SetServerFailureMessage(null);
			this.behavior = behavior;
			this.recordsAffected = 0;

			// With SchemaOnly no rows are requested and the reader stays closed, so Read throws;
			// the schema and field methods still work through the entity.
			if ((behavior & CommandBehavior.SchemaOnly) != 0)
			{
				return;
			}

			entity.StartGettingAllEntityRows();
			this.readerIsOpen = true;
		}

		internal Entity Entity
		{
			get { return this.entity; }
		}

		/// <summary>Any failure information from the server.</summary>
		public IFailureMessage ServerFailureMessage
		{
			get { return this.entity.ServerFailureMessage; }
		}

		/// <summary>Indicates whether the failure information reports failure.</summary>
		public bool ServerFailure
		{
			get { return this.entity != null && this.entity.ServerFailure; }
		}

		internal string Sort
		{
			get;
			set;
		}

		internal bool RowDataIsAvailable
		{
			get { return entity.RowDataIsAvailable; }
		}


		/// <summary>
		/// The number of rows returned by the last query.
		/// </summary>
		public int RowCount
		{
			get { return this.rowCount; }
		}

		/// <summary>
		/// The number of records actually read.
		/// </summary>
		public int RecordsAffected
		{
			get { return this.recordsAffected; }
		}

		/// <summary>
		/// Indicates whether the reader is open
		/// </summary>
		public bool IsClosed
		{
			get { return !this.readerIsOpen; }
		}

		/// <summary>
		/// Since this provider doesn't support multiple result sets, this function always returns false.
		/// </summary>
		public bool NextResult()
		{
			return false;
		}

		/// <summary>
		/// Closes the reader
		/// </summary>
		public void Close()
		{
			// Closing twice disposes the entity again; the null check covers only a missing
			// entity.
			if (entity != null)
			{
				entity.Dispose();
			}
			this.rowMessage = null;
			this.readerIsOpen = false;

			// The connection is closed only when the command asked for CloseConnection, as ADO.NET
			// expects.
			if (this.Connection!=null && (behavior & CommandBehavior.CloseConnection)!=0)
			{
				this.Connection.Close();
			}
		}

		/// <summary>
		/// Advances the reader to the next row.
		/// </summary>
		public bool Read()
		{
			if (!this.readerIsOpen)
			{
				throw new RallaVikException("The reader is no longer open for reading.");
			}

			// A null message, an index at or past the row count, or a null message flag all mean
			// the stream has ended.
			this.rowMessage = entity.ReadNext();
			if (this.rowMessage != null && this.rowMessage.RowIndex < this.rowMessage.RowCount && this.rowMessage.IsNullMessage == false)
			{
				this.recordsAffected++;
				// RowCount follows the server's total while reading; once reading ends it is
				// replaced by the number of rows actually read.
				this.rowCount = (int)this.rowMessage.RowCount;
				return true;
			}

			// Closing here disposes the entity, so schema and column lookups that go through it
			// may not be usable after the last Read.
			Close();
			rowCount = recordsAffected;
			return false;
		}

		/// <summary>
		/// Returns the depth of the nested views. Always returns 1, since nested queries don't exist. All queries are parsed as single queries.
		/// </summary>
		public int Depth
		{
			get { return 1; }
		}

		/// <summary>
		/// Returns the schema table of the reader.
		/// </summary>
		/// <returns></returns>
		public DataTable GetSchemaTable()
		{
			return entity.GetSchemaTable();
		}

		/// <summary>
		/// Returns the value of the column and row as a System.Int32
		/// </summary>
		/// <param name="i">The index of the column to read</param>
		/// <returns>The value as a System.Int32</returns>
		public int GetInt32(int i)
		{
			return Convert.ToInt32(GetValue(i));
		}

		/// <summary>
		/// Returns the value of the specified column in its native format given the column name.
		/// </summary>
		public object this[string name]
		{
			get { return GetValue(entity.GetColumnOrdinal(name)); }
		}

		/// <summary>
		/// Returns the value of the specified column in its native format given the ordinal position.
		/// </summary>
		object IDataRecord.this[int i]
		{
			get { return GetValue(i); }
		}

		/// <summary>
		/// Returns the value in its native format for MacroScope: a decimal, a TimeSpan, a DateTime or a string
		/// </summary>
		/// <param name="i">The ordinal position</param>
		/// <returns>The value</returns>
		public object GetValue(int i)
		{
			// Attribute info and the current row must both be available; GetColumnValue throws if
			// there is no current row or the index is out of range.
			AttributeInfoMessage _attrib = entity.GetColumnAttributeInfo(i);
			EntityColumnValue _colm = GetColumnValue(i);

			if (_colm.NullValue)
			{
				return System.DBNull.Value;
			}

			switch(_attrib.AttributeValueType)
			{
				case MetascriptResultType.DoubleResultType:
					// Numeric text that cannot be parsed yields EntityValue.BadValue instead of
					// throwing.
					return StringTool.GetDecimal(_colm.StringValue, EntityValue.BadValue);
				case MetascriptResultType.DurationResultType:
					// Duration text goes to TimeSpan.Parse, which throws on text it cannot read.
					return TimeSpan.Parse(_colm.StringValue);
				case MetascriptResultType.TimeStampResultType:
					// Time stamps arrive as text such as 20240131235959.123, that is year, month,
					// day, hour, minute, second and milliseconds.
					return StringTool.ToDateTime(_colm.StringValue, "yyyyMMddHHmmss.fff");
				default:
					return _colm.StringValue;
			}
		}

		/// <summary>
		/// Returns true if the value in the column is null, false otherwise
		/// </summary>
		public bool IsDBNull(int i)
		{
			return GetColumnValue(i).NullValue;
		}

		/// <summary>
		/// Always throws a NotSupportedException
		/// </summary>
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotSupportedException("GetBytes functionality is not supported.");
		}

		/// <summary>
		/// Always throws a NotSupportedException
		/// </summary>
		public byte GetByte(int i)
		{
			throw new NotSupportedException("GetBytes functionality is not supported.");
		}

		/// <summary>
		/// Return the type of the column
		/// </summary>
		/// <param name="i">The column index</param>
		/// <returns>A type instance</returns>
		public Type GetFieldType(int i)
		{
			return entity.GetColumnAttributeInfo(i).ColumnDataType;
		}

		/// <summary>
		/// Returns the value as a System.Decimal
		/// </summary>
		public decimal GetDecimal(int i)
		{
			string value = GetString(i);

			// An undefined string gives zero instead of letting Convert throw.
			if (StringTool.IsDefined(value))
			{
				return Convert.ToDecimal(GetString(i));
			}
			else
			{
				return decimal.Zero;
			}
		}

		/// <summary>
		/// Populates an array of objects with the column values of the current row
		/// </summary>
		/// <param name="values">The array of objects to fill</param>
		/// <returns>The number of objects inserted in the array</returns>
		public int GetValues(object[] values)
		{
			int i = 0;
			// Stops at the shorter of the row and the array, so a small array gets only the
			// leading columns.
			for (; i < rowMessage.ColumnValues.Count && i < values.Length; i++)
			{
				values[i] = GetValue(i);
			}
			return i;
		}

		/// <summary>
		/// Returns the name of the column.
		/// </summary>
		public string GetName(int i)
		{
			return entity.GetColumnAttributeInfo(i).Name;
		}

		/// <summary>
		/// Returns the number of columns in the result table
		/// </summary>
		public int FieldCount
		{
			get { return entity.ColumnInfoCount; }
		}

		/// <summary>
		/// Returns the value as a System.Int64
		/// </summary>
		public long GetInt64(int i)
		{
			return Convert.ToInt64(GetString(i));
		}

		/// <summary>
		/// Returns the value as a System.Double
		/// </summary>
		public double GetDouble(int i)
		{
			return Convert.ToDouble(GetString(i));
		}

		/// <summary>
		/// Returns the value as a System.Boolean
		/// </summary>
		public bool GetBoolean(int i)
		{
			return Convert.ToBoolean(GetString(i));
		}

		/// <summary>
		/// Always throws a NotSupportedException
		/// </summary>
		public Guid GetGuid(int i)
		{
			throw new NotSupportedException("Guid columns are not supported.");
		}

		/// <summary>
		/// Returns the value as a System.DateTime
		/// </summary>
		public DateTime GetDateTime(int i)
		{
			string _data = GetString(i);
			// An undefined string gives DateTime.MinValue instead of letting Convert throw.
			if (StringTool.IsDefined(_data))
			{
				return Convert.ToDateTime(GetString(i));
			}
			else
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Returns the column index
		/// </summary>
		/// <param name="name">The column to return the index of</param>
		/// <returns>The zero-based column index</returns>
		public int GetOrdinal(string name)
		{
			return entity.GetColumnOrdinal(name);
		}

		/// <summary>
		/// Returns the name of the data type of the column
		/// </summary>
		public string GetDataTypeName(int columnIndex)
		{
			AttributeInfoMessage _at = entity.GetColumnAttributeInfo(columnIndex);
			switch(_at.AttributeValueType)
			{
				case MetascriptResultType.DoubleResultType:
					return "NUMBER";
				case MetascriptResultType.DurationResultType:
					return "DURATION";
				case MetascriptResultType.TimeStampResultType:
					return "TIMESTAMP";
				default:
					return "CHARACTER";
			}
		}

		/// <summary>
		/// Returns the value as a System.Single
		/// </summary>
		public float GetFloat(int i)
		{
			return Convert.ToSingle(GetString(i));
		}

		/// <summary>
		/// Always throws a NotSupportedException
		/// </summary>
		public IDataReader GetData(int i)
		{
			throw new NotSupportedException("The GetData method is not supported.");
		}

		/// <summary>
		/// Always throws a NotSupportedException
		/// </summary>
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotSupportedException("The GetChars method is not supported.");
		}

		/// <summary>
		/// Returns the value as a System.String
		/// </summary>
		public string GetString(int i)
		{
			return GetColumnValue(i).StringValue;
		}

		/// <summary>
		/// Returns the value as a System.Char
		/// </summary>
		public char GetChar(int i)
		{
			// Throws on an empty string, since there is no first character.
			return GetString(i)[0];
		}

		/// <summary>
		/// Returns the value as a System.Int16
		/// </summary>
		public short GetInt16(int i)
		{
			return Convert.ToInt16(GetString(i));
		}

		/// <summary>
		/// Closes the reader and frees managed resources.
		/// </summary>
		protected override void DisposeOfManagedResources()
		{
			Close();
			base.DisposeOfManagedResources();
		}

		/// <summary>Creates a data table that has the columns that are in the reader.</summary>
		/// <returns>A new table with no rows.</returns>
		public DataTable CreateEmptyTable()
		{
			return entity.CreateEmptyTable();
		}

		/// <summary>
		/// Every typed getter goes through here, so each needs a current row from a successful
		/// Read.
		/// </summary>
		private EntityColumnValue GetColumnValue(int i)
		{
			if (this.rowMessage == null)
			{
				throw new RallaVikException("There is no current data row information.");
			}
			if (i < 0 || i >= this.rowMessage.ColumnValues.Count)
			{
				throw new RallaVikException("The column index is out of range.");
			}
			return (EntityColumnValue)this.rowMessage.ColumnValues[i];
		}
	}
}
