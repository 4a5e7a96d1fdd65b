// Stand-in for the RallaVik meta server: a metascript value and its text forms on the wire.
using System;
using System.Globalization;

namespace RallaVik.MetaServer
{
	/// <summary>
	/// A metascript value: S string, F number, T time stamp, D duration, N no value.
	/// </summary>
	internal class Value
	{
		public char Type;
		public string Text = string.Empty;
		public decimal Number;
		public DateTime Time;
		public TimeSpan Duration;

		public static readonly Value None = new Value { Type = 'N' };

		public static Value Of(string text) { return new Value { Type = 'S', Text = text ?? string.Empty }; }
		public static Value Of(decimal number) { return new Value { Type = 'F', Number = number }; }
		public static Value Of(DateTime time) { return new Value { Type = 'T', Time = time }; }
		public static Value Of(TimeSpan duration) { return new Value { Type = 'D', Duration = duration }; }

		/// <summary>
		/// A parameter as the client sends it (RallaVikValueType code and text).
		/// </summary>
		public static Value FromWire(byte valueType, string text)
		{
			switch (valueType)
			{
				case 0: return None;
				case 2: return Of(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
				case 3: return Of(DateTime.ParseExact(text, "yyyyMMddHHmmss.fff", CultureInfo.InvariantCulture));
				case 4: return Of(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
				default: return Of(text);
			}
		}

		/// <summary>
		/// An attribute value as the data file holds it.
		/// </summary>
		public static Value FromData(char type, string text)
		{
			if (text == null || (text.Length == 0 && type != 'S'))
				return None;
			switch (type)
			{
				case 'F': return Of(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
				case 'T': return Of(DateTime.Parse(text, CultureInfo.InvariantCulture));
				case 'D': return Of(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
				default: return Of(text);
			}
		}

		/// <summary>
		/// The text the data file and the execution result use.
		/// </summary>
		public override string ToString()
		{
			switch (Type)
			{
				case 'F': return Number.ToString(CultureInfo.InvariantCulture);
				case 'T': return Time.ToString(ServerData.TimeFormat, CultureInfo.InvariantCulture);
				case 'D': return Duration.ToString("c", CultureInfo.InvariantCulture);
				case 'N': return string.Empty;
				default: return Text;
			}
		}

		/// <summary>
		/// The result type letter of an execution result (no value goes as a string).
		/// </summary>
		public char ResultType
		{
			get { return Type == 'N' ? 'S' : Type; }
		}

		public bool IsTrue
		{
			get
			{
				switch (Type)
				{
					case 'F': return Number != 0;
					case 'S': return Text.Length > 0;
					case 'N': return false;
					default: return true;
				}
			}
		}

		public static Value Add(Value a, Value b, bool subtract)
		{
			if (a.Type == 'F' && b.Type == 'F')
				return Of(subtract ? a.Number - b.Number : a.Number + b.Number);
			if (a.Type == 'T' && b.Type == 'D')
				return Of(subtract ? a.Time - b.Duration : a.Time + b.Duration);
			if (a.Type == 'D' && b.Type == 'D')
				return Of(subtract ? a.Duration - b.Duration : a.Duration + b.Duration);
			if (a.Type == 'T' && b.Type == 'T' && subtract)
				return Of(a.Time - b.Time);
			if (!subtract && (a.Type == 'S' || b.Type == 'S'))
				return Of(a.ToString() + b.ToString());
			throw new InvalidOperationException("Can't " + (subtract ? "subtract" : "add") + " these values.");
		}

		public static int Compare(Value a, Value b)
		{
			if (a.Type == 'F' && b.Type == 'F') return a.Number.CompareTo(b.Number);
			if (a.Type == 'T' && b.Type == 'T') return a.Time.CompareTo(b.Time);
			if (a.Type == 'D' && b.Type == 'D') return a.Duration.CompareTo(b.Duration);
			return string.CompareOrdinal(a.ToString(), b.ToString());
		}
	}

	internal static class Values
	{
		/// <summary>
		/// A cell of an entity row: time stamps go as yyyyMMddHHmmss.fff, the rest as stored.
		/// </summary>
		public static string ToColumnText(char type, string text)
		{
			if (type == 'T' && text.Length > 0)
				return DateTime.Parse(text, CultureInfo.InvariantCulture).ToString("yyyyMMddHHmmss.fff", CultureInfo.InvariantCulture);
			return text;
		}
	}

	internal static class Wildcard
	{
		/// <summary>
		/// An empty filter matches all; '*' matches any run, '?' any one character, case ignored.
		/// </summary>
		public static bool Matches(string filter, string name)
		{
			if (string.IsNullOrEmpty(filter))
				return true;
			string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(filter).Replace("\\*", ".*").Replace("\\?", ".") + "$";
			return System.Text.RegularExpressions.Regex.IsMatch(name, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}
	}
}
