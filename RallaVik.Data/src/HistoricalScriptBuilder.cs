/*
 * Builds a text script that defines a historical view: callers set the view name, optional start
 * and end times, a sample interval and an aggregation kind, add entity.attribute columns, then
 * call ToString to get the script. Column values and column names are kept in two parallel lists,
 * and ClearColumns resets both together. ToString writes LET statements for the enabled time
 * bounds, the CREATE HISTORICAL VIEW header with one assignment per column, a WITH clause built
 * from the sample time and data type, a WHERE clause matching whichever bounds are enabled, and a
 * RETURN of the view name.
 */
using System;
using System.Collections;
using System.IO;
using RallaVik.Common;

namespace RallaVik.Data
{
	public class HistoricalScriptBuilder
	{
		string viewName = "HISTVIEW";
		string columnPrefix = "VALUE";
		DateTime startTime, endTime;
		/// <summary>
		/// Setting StartTime or EndTime also turns on its Use flag. A flag can be cleared
		/// afterwards to drop that bound while keeping the stored time.
		/// </summary>
		bool useStartTime, useEndTime;
		/// <summary>
		/// Defaults to one minute, which ToString renders as MINUTES(1).
		/// </summary>
		TimeSpan sampleTime = new TimeSpan(0, 1, 0);
		HistoricalDataType dataType = HistoricalDataType.Average;
		private ArrayList values = new ArrayList(), columns = new ArrayList();

		public HistoricalScriptBuilder()
		{
		}

		public string ViewName
		{
			get { return viewName; }
			// Stored upper-cased, so the CREATE and RETURN lines show the name in capitals.
			set { viewName = value.ToUpper();; }
		}

		public string ColumnPrefix
		{
			get { return columnPrefix; }
			// Lower-cased on set, but the default stays upper-case. Generated names are the prefix
			// plus a 1-based position, e.g. VALUE1 by default, or val2 after setting Val.
			set { columnPrefix = value.ToLower(); }
		}

		public DateTime StartTime
		{
			get { return startTime; }
			set
			{
				startTime = value;
				useStartTime = true;
			}
		}

		public bool UseStartTime
		{
			get { return useStartTime; }
			set { useStartTime = value; }
		}

		public DateTime EndTime
		{
			get { return endTime; }
			set
			{
				endTime = value;
				useEndTime = true;
			}
		}

		public bool UseEndTime
		{
			get { return useEndTime; }
			set { useEndTime = value; }
		}

		public TimeSpan SampleTime
		{
			get { return sampleTime; }
			set { sampleTime = value; }
		}
		/// <summary>
		/// Units are matched by upper-cased prefix, so Day, DAYS and hours are all accepted, and
		/// anything else throws. For example (5, "minutes") gives a five-minute span.
		/// </summary>
		public void SetSampleTime(int value, string units)
		{
			string unit = units.ToUpper();
			if (unit.StartsWith("DAY"))
			{
				SampleTime = new TimeSpan(value, 0, 0, 0);
				return;
			}
			if (unit.StartsWith("HOUR"))
			{
				SampleTime = new TimeSpan(value, 0, 0);
				return;
			}
			if (unit.StartsWith("MINUTE"))
			{
				SampleTime = new TimeSpan(0, value, 0);
				return;
			}
			if (unit.StartsWith("SECOND"))
			{
				SampleTime = new TimeSpan(0, 0, value);
				return;
			}
			throw new RallaVikException("Invalid duration units supplied: " + units);
		}
		/// <summary>
		/// Picks the first non-zero component in the order seconds, minutes, hours, days and
		/// reports only that one, so the span should carry a single unit. A zero span, or one with
		/// only milliseconds, throws.
		/// </summary>
		void GetSampleTime(out int value, out string units)
		{
			if (SampleTime.Seconds != 0)
			{
				value = SampleTime.Seconds;
				units = "SECONDS";
				return;
			}
			if (SampleTime.Minutes != 0)
			{
				value = SampleTime.Minutes;
				units = "MINUTES";
				return;
			}
			if (SampleTime.Hours != 0)
			{
				value = SampleTime.Hours;
				units = "HOURS";
				return;
			}
			if (SampleTime.Days != 0)
			{
				value = SampleTime.Days;
				units = "DAYS";
				return;
			}
			throw new RallaVikException("A sample time of '" + SampleTime + "' can not be converted into" +
				" a valid RallaVik/SpectraView historical sample time."); 
		}

		public HistoricalDataType DataType
		{
			get { return dataType; }
			set { dataType = value; }
		}

		public string DataTypeText
		{
			get
			{
				// Sample, Maximum and Minimum each have their own keyword; Average and any other
				// value fall through to AVERAGES.
				switch (dataType)
				{
					case HistoricalDataType.Sample:
						return "SAMPLES";
					case HistoricalDataType.Maximum:
						return "MAXIMUMS";
					case HistoricalDataType.Minimum:
						return "MINIMUMS";
					default:
						return "AVERAGES";
				}
			}
			set
			{
				// Matched by upper-cased prefix, so singular, plural and short forms such as Max
				// are accepted.
				string type = value.ToUpper();
				if (type.StartsWith("SAMPLE"))
				{
					DataType = HistoricalDataType.Sample;
					return;
				}
				if (type.StartsWith("AVERAGE"))
				{
					DataType = HistoricalDataType.Average;
					return;
				}
				if (type.StartsWith("MAX"))
				{
					DataType = HistoricalDataType.Maximum;
					return;
				}
				if (type.StartsWith("MIN"))
				{
					DataType = HistoricalDataType.Minimum;
					return;
				}
				throw new RallaVikException("Unknown historical data type: " + value); 
			}
		}

		public void ClearColumns()
		{
			values.Clear();
			columns.Clear();
		}
		/// <summary>
		/// The column name uses values.Count after the add, which gives a 1-based index that also
		/// counts named columns. After one named column, the next generated name is VALUE2.
		/// </summary>
		public void AddColumn(string entity, string attribute)
		{
			string val = entity.ToUpper() + "." + attribute.ToUpper();
			values.Add(val);
			string column = ColumnPrefix + values.Count;
			columns.Add(column);
		}
		/// <summary>
		/// Keeps the caller's column name exactly as given, with no change of case.
		/// </summary>
		public void AddNamedColumn(string columnName, string entity, string attribute)
		{
			string val = entity.ToUpper() + "." + attribute.ToUpper();
			values.Add(val);
			columns.Add(columnName);
		}
		public override string ToString()
		{
			StringWriter script = new StringWriter();
			// A reversed range is swapped in the fields themselves, so StartTime and EndTime stay
			// swapped after this call.
			if (UseStartTime && UseEndTime && startTime > endTime)
			{
				DateTime t = startTime;
				startTime = endTime;
				endTime = t;
			}
			// The LET lines come first so the WHERE clause at the end can refer to startTime and
			// endTime.
			if (UseStartTime)
				script.WriteLine("LET startTime = DATE({0}, {1}, {2}) + DURATION({3}, {4}, {5});",
					startTime.Year, startTime.Month, startTime.Day,
					startTime.Hour, startTime.Minute, startTime.Second);
			if (UseEndTime)
				script.WriteLine("LET endTime = DATE({0}, {1}, {2}) + DURATION({3}, {4}, {5});",
					endTime.Year, endTime.Month, endTime.Day,
					endTime.Hour, endTime.Minute, endTime.Second);
			script.WriteLine("CREATE HISTORICAL VIEW {0} AS SELECT", ViewName);
			int columnCount = values.Count;
			for (int index = 0; index < columnCount; index++)
			{
				script.Write("{0} = {1}", columns[index], values[index]);
				// Every assignment except the last ends with a comma. With no columns the loop
				// writes nothing, and the header is followed directly by the WITH clause.
				if (index == columnCount - 1)
					script.WriteLine();
				else
					script.WriteLine(",");
			}
			int value; string units;
			// Throws if the sample time can't be expressed, in which case no script is returned.
			GetSampleTime(out value, out units);
			// For example, the defaults produce WITH MINUTES(1) AVERAGES.
			script.Write("WITH {0}({1}) {2}", units, value, DataTypeText);
			if (UseStartTime && UseEndTime) script.WriteLine(" WHERE TIME >= startTime AND TIME <= endTime;");
			else if (UseStartTime) script.WriteLine(" WHERE TIME >= startTime;");
			else if (UseEndTime) script.WriteLine(" WHERE TIME <= endTime;");
			else script.WriteLine(";");
			script.WriteLine("RETURN '{0}';", ViewName);
			return script.ToString();
		}
	}
}
