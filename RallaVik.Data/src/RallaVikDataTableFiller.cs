using System;
using System.Collections.Generic;
using System.Data;
using RallaVik.Common;

namespace RallaVik.Data
{
  /// <summary>
  /// Fills a DataTable with the data for a query against RallaVik (e.g. 'SELECT x FROM y').  The connection passed to the
  /// constructor must be the RallaVik equivalent of the relational database connection in the SQL command.  This class
  /// can be used instead of a conventional DataAdapter.  The DataTableFiller will dynamically update.
  /// </summary>
  public class RallaVikDataTableFiller : RallaVikConnectedObject
  {
    /// <summary>
    /// Creates an instance using the connection and query supplied.
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="query"></param>
    public RallaVikDataTableFiller(RallaVikConnection connection, string query) : base(connection)
    {
      command = Connection.CreateRallaVikCommand();
      command.CommandText = query;
      reader = (RallaVikDataReader)command.ExecuteReader(CommandBehavior.Default);
      table = reader.CreateEmptyTable();
    }

    /// <summary>
    /// Create an instance from an existing command.  This is useful if you've adapted a RallaVikCommand rather than
    /// write a SQL query.
    /// </summary>
    /// <param name="command"></param>
    public RallaVikDataTableFiller(RallaVikCommand command) : base(command.RallaVikConnection)
    {
      this.command = command;
      reader = (RallaVikDataReader)command.ExecuteReader(CommandBehavior.Default);
      table = reader.CreateEmptyTable();
    }

    /// <summary>
    /// The DataTable being filled in.
    /// </summary>
    public DataTable Table
    {
      get { return table; }
    }

    /// <summary>
    /// The attributes that have been specified in the SQL Order By clause.
    /// </summary>
    public string Sort
    {
      get { return reader.Sort; }
    }

    /// <summary>
    /// A DataView for the DataTable, sorted by the attributes of the SQL Order By clause.
    /// </summary>
    public DataView View
    {
      get
      {
        DataView view = new DataView(table);
        view.Sort = reader.Sort;
        return view;
      }
    }

    /// <summary>
    /// Whether the server has finished sending rows.
    /// </summary>
    public bool Finished
    {
      // While rows are pending, unfinished unless the server failed; with no reader there is
      // nothing to wait for.
      get
      {
        if (reader != null)
        {
          if (!reader.IsClosed || reader.RowDataIsAvailable || eventRows.Count > 0)
            return ServerFailure;
        }

        return true;
      }
    }

    /// <summary>
    /// The number of rows that have been read from the server.
    /// </summary>
    public int RowsRead
    {
      // RecordsAffected is used as the count of rows read so far.
      get
      {
        if (reader != null)
          return reader.RecordsAffected;
        else
          return 0;
      }
    }

    /// <summary>
    /// The total number of rows that will be fetched from the server.
    /// </summary>
    public int TotalRowCount
    {
      get
      {
        if (reader != null)
          return reader.RowCount;
        else
          return 0;
      }
    }

    public const int DefaultBatchUpdateCount = 16;

    /// <summary>
    /// Rows are buffered until this many are waiting or the reader closes, so the table is not
    /// redrawn per row.
    /// </summary>
    int batchUpdateCount = DefaultBatchUpdateCount;

    /// <summary>
    /// The maximum number of rows to buffer before updating the DataTable rows collection.  You may set this to zero to
    /// update when each row is received, or a very large number (such as 2147483647) in order to
    /// prevent any dynamic updates to the DataTable until all rows have been read.
    /// </summary>
    public int BatchUpdateCount
    {
      get { return batchUpdateCount; }
      set { batchUpdateCount = value; }
    }

    /// <summary>
    /// The error message sent by the server, if any.  Check ServerFailure to test whether the server failed before finishing
    /// normally.
    /// </summary>
    public IFailureMessage ServerFailureMessage
    {
      get { return reader.ServerFailureMessage; }
    }
 
    /// <summary>
    /// Whether the server failed (for instance, the SQL query was invalid).
    /// </summary>
    public bool ServerFailure
    {
      get { return reader != null && reader.ServerFailure; }
    }

    protected override void DisposeOfManagedResources()
    {
      if (reader != null && reader.Entity != null)
        reader.Entity.RowReceived -= Entity_RowReceived;
      DisposeOf(reader);
      DisposeOf(command);
      base.DisposeOfManagedResources();
    }

    private EventHandler FinishedFillingHandler;

    /// <summary>
    /// Fires when there is no data remaining to update the table.
    /// </summary>
    public event EventHandler FinishedFilling
    {
      add { FinishedFillingHandler += value; }
      remove { FinishedFillingHandler -= value; }
    }

    /// <summary>
    /// Examines the connection to see if any data is available, filling in the table with any available rows.
    /// </summary>
    public void FillIfAvailable()
    {
      // Drains every row already received before deciding whether to flush the buffer.
      while (!reader.IsClosed && reader.RowDataIsAvailable)
      {
        if (reader.Read())
        {
          DataRow row = CreateNextRow();
          eventRows.Add(row);
        }
      }

      if (eventRows.Count > 0)
      {
        // A closed reader forces the final partial batch out, e.g. 5 buffered rows with a batch
        // size of 16.
        if (reader.IsClosed || eventRows.Count >= BatchUpdateCount)
        {
          // BeginLoadData suspends notifications and constraints while the batch is added.
          Table.BeginLoadData();
          foreach (DataRow row in eventRows)
            Table.Rows.Add(row);
          Table.EndLoadData();
          eventRows.Clear();

          if (reader.IsClosed)
          {
            // Unsubscribed once all rows are in, so late events stop re-entering this method.
            if (reader.Entity != null)
              reader.Entity.RowReceived -= Entity_RowReceived;
          }
        }
      }

      // May fire more than once if FillIfAvailable is called again after completion.
      if (Finished)
        OnFinishedFilling();
    }

    /// <summary>
    /// Runs Connection.CommunicateIfNeeded and then FillIfAvailable - very useful in synchronous client/server roles.
    /// </summary>
    /// <param name="milliseconds"></param>
    public void FillIfAvailable(int milliseconds)
    {
      Connection.CommunicateIfNeeded(milliseconds);
      FillIfAvailable();
    }

    /// <summary>
    /// Synchronously completes filling in rows.
    /// </summary>
    public void FillSynchronously()
    {
      Table.BeginLoadData();
      foreach (DataRow row in eventRows)
        Table.Rows.Add(row);
      eventRows.Clear();

      // Spins until the reader closes; Read returning false just means no row yet.
      while (!reader.IsClosed)
      {
        if (reader.Read())
        {
          DataRow row = CreateNextRow();
          Table.Rows.Add(row);
        }
      }

      Table.EndLoadData();
      OnFinishedFilling();
    }

    protected virtual void OnFinishedFilling()
    {
      if (FinishedFillingHandler != null)
        FinishedFillingHandler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Last step after setting up the FinishedFilling event handler - the table is filled as rows are received,
    /// and FinishedFilling fires when no data remains.
    /// </summary>
    public void FillAsynchronously()
    {
      // Subscribe before the first fill so rows arriving meanwhile still trigger a fill.
      reader.Entity.RowReceived += new EventHandler(Entity_RowReceived);
      FillIfAvailable();
    }

    void Entity_RowReceived(object sender, EventArgs e)
    {
      FillIfAvailable();
    }

    DataRow CreateNextRow()
    {
      DataRow row = Table.NewRow();
      // Columns are copied by position, relying on the table having been created from this reader.
      for (int i = 0; i < reader.FieldCount; i++)
      {
        row[i] = reader.GetValue(i);
      }
      return row;
    }

    readonly RallaVikCommand command;
    readonly RallaVikDataReader reader;
    readonly DataTable table;
    readonly List<DataRow> eventRows = new List<DataRow>();

    public string ScriptOutput
    {
      get { return command.CommandOutput; }
    }

  }
}
