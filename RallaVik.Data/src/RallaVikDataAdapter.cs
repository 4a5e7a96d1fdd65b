using System;
using System.Data;
using System.Data.Common;

namespace RallaVik.Data
{
	/// <summary>Adapts a data result set to a <see cref="DataSet">DataSet</see></summary>
	/// <remarks>
	/// Most of the functionality has been copied from <see cref="DbDataAdapter">DbDataAdapter</see> but,
	/// unfortunately, the .NET authors did not find it fit to decouple classes derived from
	/// <see cref="DbDataAdapter">DbDataAdapter</see> from native database libraries so we had to 
	/// (nearly) duplicate. Be careful when updating this class in the future since we've already
	/// done the job of bringing in functionality from the base classes.
	/// </remarks>
	/// <seealso cref="RallaVikConnection"/>
	public class RallaVikDataAdapter : DbDataAdapter, IDbDataAdapter
	{
		private static readonly string EventRowUpdated = "RowUpdated";
		private static readonly string EventRowUpdating = "RowUpdating";

		private RallaVikCommand selectCommand;
		private RallaVikCommand insertCommand;
		private RallaVikCommand deleteCommand;
		private RallaVikCommand updateCommand;

		/// <summary>Create a <see cref="RallaVikDataAdapter">RallaVikDataAdapter</see></summary>
		public RallaVikDataAdapter()
		{
		}

		/// <summary>Create a <see cref="RallaVikDataAdapter">RallaVikDataAdapter</see></summary>
		public RallaVikDataAdapter(RallaVikCommand selectCommand)
		{
			this.selectCommand = selectCommand;
		}
		
		/// <summary>Create a <see cref="RallaVikDataAdapter">RallaVikDataAdapter</see></summary>
		public RallaVikDataAdapter(RallaVikConnection connection, string selectCommandText)
		{
			// The connection's CreateCommand must return a RallaVikCommand, or this cast throws
			// InvalidCastException.
			selectCommand = (RallaVikCommand)connection.CreateCommand();
			selectCommand.CommandText = selectCommandText;
		}
		
		/// <seealso cref="System.ComponentModel.Component.Dispose"/>
		protected override void Dispose(bool disposing)
		{
			// Only the select command is disposed here; the insert, update and delete commands are
			// not.
			if (disposing && selectCommand != null)  
			{	
				selectCommand.Dispose();
				selectCommand = null;
			}
			base.Dispose(disposing);
		}

		private void IndicateNotSupported(string functionality)
		{
			throw new NotSupportedException("The " + functionality + " functionality is not supported by the data provider.");
		}
		
		private void IndicateNotSupported(string functionality, IDbCommand command)
		{
			if (command != null)
			{
				IndicateNotSupported(functionality);
			}
		}

		/// <seealso cref="IDbDataAdapter.UpdateCommand"/>
		public IDbCommand UpdateCommand
		{ 
			get {return updateCommand;}
			// Any command that is not a RallaVikCommand throws InvalidCastException here; null is
			// accepted.
			set {updateCommand = (RallaVikCommand)value;}
		}

		/// <seealso cref="IDbDataAdapter.SelectCommand"/>
		public IDbCommand SelectCommand
		{ 
			get {return selectCommand;}
			set {selectCommand = (RallaVikCommand)value;}
		}
		
		/// <seealso cref="IDbDataAdapter.DeleteCommand"/>
		public IDbCommand DeleteCommand
		{ 
			get {return deleteCommand;}
			set {deleteCommand = (RallaVikCommand)value;}
		}		
		
		/// <seealso cref="IDbDataAdapter.InsertCommand"/>
		public IDbCommand InsertCommand
		{ 
			get {return insertCommand;}
			set {insertCommand = (RallaVikCommand)value;}
		}		

		/// <summary>
		/// Sends the changes of the first table only, one command per changed row, and returns how
		/// many rows were added, deleted or modified. Any other table in the DataSet is ignored.
		/// The insert, delete and update commands must already be set for each kind of change
		/// present.
		/// </summary>
		public override int Update(DataSet dataSet)
		{
			int num = 0;
			int index = 0;

			DataTable dataTable = dataSet.Tables[0];

			foreach (DataRow dataRow in dataTable.Rows)
			{
				switch (dataRow.RowState)
				{
					case DataRowState.Added:
					{
						num++;
						
						insertCommand.Parameters.Clear();
						foreach(DataColumn dataColumn in dataTable.Columns)
						{
							// One parameter per column, in column order, named by the lower-cased
							// column name: a column "FlowRate" becomes parameter "flowrate".
							RallaVikParameter parameter = new RallaVikParameter(dataColumn.ColumnName.ToLower(), dataRow[dataColumn]);
							insertCommand.Parameters.Add(parameter);
						}
						insertCommand.ExecuteNonQuery();
					}
						break;
					case DataRowState.Deleted:
					{
						num++;

						deleteCommand.Parameters.Clear();
						// A deleted row's current values can't be read in ADO.NET, so the server
						// gets only the row's position, not its contents.
						RallaVikParameter parameter = new RallaVikParameter("index", index);
						deleteCommand.Parameters.Add(parameter);

						deleteCommand.ExecuteNonQuery();
					}
						break;
					case DataRowState.Modified:
					{
						num++;

						updateCommand.Parameters.Clear();
						// Position first, then every column value under its lower-cased name.
						RallaVikParameter parameter = new RallaVikParameter("index", index);
						updateCommand.Parameters.Add(parameter);

						foreach(DataColumn dataColumn in dataTable.Columns)
						{
							parameter = new RallaVikParameter(dataColumn.ColumnName.ToLower(), dataRow[dataColumn]);
							updateCommand.Parameters.Add(parameter);
						}

						updateCommand.ExecuteNonQuery();
					}
						break;
					default:
					{
					}
						break;
				}

				// Counts every row, unchanged ones included. Positions sent to the server are
				// therefore positions in the table as it stood before this call. For rows
				// Unchanged, Added, Deleted, Modified, the delete gets 1 and the update gets 3.
				index++;
			}

			// Removes deleted rows and marks the rest Unchanged, so a second Update sends nothing.
			// If a command throws, this line is skipped and rows already sent keep their changed
			// state.
			dataTable.AcceptChanges();

			return num;
		}
		
		/// <seealso cref="DbDataAdapter.CreateRowUpdatedEvent"/>
		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
		{
			return new RallaVikRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
		}

		/// <seealso cref="DbDataAdapter.CreateRowUpdatingEvent"/>
		protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
		{
			return new RallaVikRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
		}
		
		/// <seealso cref="DbDataAdapter.OnRowUpdating"/>
		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			// Handlers are kept in the component's Events list under the string key. They run only
			// for the RallaVik argument types.
			RallaVikRowUpdatingEventHandler handler = (RallaVikRowUpdatingEventHandler)Events[EventRowUpdating];
			if ((handler != null) && (value is RallaVikRowUpdatingEventArgs))
			{
				handler(this, value);
			}
		}
		
		/// <seealso cref="DbDataAdapter.OnRowUpdated"/>
		protected override void OnRowUpdated(RowUpdatedEventArgs value)
		{
			RallaVikRowUpdatedEventHandler handler = (RallaVikRowUpdatedEventHandler)Events[EventRowUpdated];
			if ((handler != null) && (value is RallaVikRowUpdatedEventArgs))
			{
				handler(this, value);
			}
		}
		
		public event RallaVikRowUpdatingEventHandler RowUpdating
		{
			add {Events.AddHandler(EventRowUpdating, value);}
			remove {Events.RemoveHandler(EventRowUpdating, value);}
		}
		
		public event RallaVikRowUpdatedEventHandler RowUpdated
		{
			add {Events.AddHandler(EventRowUpdated, value);}
			remove {Events.RemoveHandler(EventRowUpdated, value);}
		}
	}
}
