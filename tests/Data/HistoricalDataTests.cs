using System;
using System.Data;
using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class HistoricalDataTests
	{
		[Fact]
		public void TheBuiltHistoricalViewReadsAveragesPerSamplePeriod()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				HistoricalScriptBuilder builder = new HistoricalScriptBuilder();
				builder.StartTime = new DateTime(2024, 3, 1, 6, 0, 0);
				builder.EndTime = new DateTime(2024, 3, 1, 7, 0, 0);
				// 30-minute periods from 06:00 to 07:00 give three rows: 06:00, 06:30 and 07:00,
				// with both ends included.
				builder.SetSampleTime(30, "MINUTES");
				// The columns come back as VALUE1 and VALUE2, in the order they were added.
				builder.AddColumn("tank1", "level");
				builder.AddColumn("pump1", "flow");

				IDataReader reader = new RallaVikCommand(builder.ToString(), connection).ExecuteReader(CommandBehavior.Default);
				string rows = string.Empty;
				while (reader.Read())
					rows += string.Format("{0:HH:mm} {1} {2};", reader["TIME"], reader["VALUE1"], reader["VALUE2"]);
				Assert.Equal("06:00 2.5 10;06:30 4 14;07:00 3.5 12;", rows);
			}
		}
	}
}
