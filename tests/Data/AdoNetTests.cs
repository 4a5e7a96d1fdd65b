using System.Data;
using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class AdoNetTests
	{
		/// <summary>
		/// The script builds a view over the dbf file and returns the view's name. Readers and
		/// forms in these tests expect three rows of it, with NAME and FLOW columns.
		/// </summary>
		const string TableView = "CREATE VIEW V AS SELECT * FROM FILE 'data/table.dbf';\nRETURN 'V';";

		[Fact]
		public void ScalarAndReaderResultsComeFromTheServer()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				Assert.Equal(12.5m, new RallaVikCommand("RETURN PUMP1.FLOW;", connection).ExecuteScalar());

				IDataReader reader = new RallaVikCommand(TableView, connection).ExecuteReader(CommandBehavior.Default);
				string names = string.Empty;
				// Each name ends with ";", so the assertion checks the row order as well as the
				// names.
				while (reader.Read())
					names += reader["NAME"] + ";";
				Assert.Equal("PUMP1;PUMP2;VALVE3;", names);
			}
		}

		[Fact]
		public void AReaderOfAFailingScriptReportsTheFailureAndTheConnectionGoesOn()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				RallaVikDataReader reader = (RallaVikDataReader)new RallaVikCommand(
					"CREATE VIEW Q AS SELECT * FROM FILE 'data/nothere.dbf';\nRETURN 'Q';", connection).ExecuteReader(CommandBehavior.Default);
				// A failed script gives a reader that returns no rows instead of throwing.
				// ServerFailure is what tells this apart from an empty view.
				Assert.False(reader.Read());
				Assert.True(reader.ServerFailure);
				// The same connection must still answer a later command after the failure.
				Assert.Equal(12.5m, new RallaVikCommand("RETURN PUMP1.FLOW;", connection).ExecuteScalar());
			}
		}

		[Fact]
		public void AnAdapterAndATableFillerFillTables()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				DataSet dataSet = new DataSet();
				new RallaVikDataAdapter(new RallaVikCommand("RETURN 'BATCHES';", connection)).Fill(dataSet);
				Assert.Equal(310.5m, dataSet.Tables[0].Rows[1]["QUANTITY"]);

				using (RallaVikDataTableFiller filler = new RallaVikDataTableFiller(connection, TableView))
				{
					// Each call fills only what has arrived so far, so the loop runs until
					// Finished.
					while (!filler.Finished)
						filler.FillIfAvailable(100);
					Assert.Equal(3, filler.Table.Rows.Count);
					Assert.Equal(7.25m, filler.Table.Rows[1]["FLOW"]);
				}
			}
		}

		[Fact]
		public void AdapterChangesGoBackThroughTheBuilderScripts()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				RallaVikDataAdapter adapter = new RallaVikDataAdapter(new RallaVikCommand("RETURN 'BATCHES';", connection));
				DataSet dataSet = new DataSet();
				adapter.Fill(dataSet);
				RallaVikCommandBuilder builder = new RallaVikCommandBuilder(adapter);
				// Update needs a command for each kind of change it finds, so the builder's
				// commands are set first.
				adapter.InsertCommand = builder.GetInsertCommand();
				adapter.UpdateCommand = builder.GetUpdateCommand();
				adapter.DeleteCommand = builder.GetDeleteCommand();

				DataTable table = dataSet.Tables[0];
				table.Rows[0]["QUANTITY"] = 99m;
				// The values go in column order. After the update this row comes back as the
				// fourth.
				table.Rows.Add("B-103", 12m, System.DateTime.Now);
				adapter.Update(dataSet);

				// This fills a fresh DataSet, so the checks read what the server now holds rather
				// than the edited local table.
				DataSet again = new DataSet();
				adapter.Fill(again);
				Assert.Equal(4, again.Tables[0].Rows.Count);
				Assert.Equal(99m, again.Tables[0].Rows[0]["QUANTITY"]);
				Assert.Equal("B-103", again.Tables[0].Rows[3]["BATCH"]);
			}
		}
	}
}
