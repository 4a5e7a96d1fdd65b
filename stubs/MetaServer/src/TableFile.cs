// Stand-in for the RallaVik meta server: reads the table files a view is made from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace RallaVik.MetaServer
{
	/// <summary>
	/// Reads a dBase III table (.dbf) or a comma separated file (.csv, first line the column
	/// names) into an entity whose attributes are the columns and whose rows are the records.
	/// </summary>
	internal static class TableFile
	{
		public static EntityData Read(string path)
		{
			if (string.Equals(Path.GetExtension(path), ".csv", StringComparison.OrdinalIgnoreCase))
				return ReadCsv(path);
			return ReadDbf(path);
		}

		/// <summary>
		/// A 32-byte header (record count at 4, header length at 8, record length at 10, all
		/// little-endian), 32-byte field descriptors (name, type letter at 11, width at 16) ended
		/// by 0x0D, then fixed-width records each led by a deletion flag ('*' deleted).
		/// </summary>
		private static EntityData ReadDbf(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			if (bytes.Length < 32)
				throw new InvalidDataException(Path.GetFileName(path) + " is not a dBase table.");
			int recordCount = BitConverter.ToInt32(bytes, 4);
			int headerLength = BitConverter.ToUInt16(bytes, 8);
			int recordLength = BitConverter.ToUInt16(bytes, 10);
			Encoding encoding = Encoding.GetEncoding(28591);
			EntityData table = new EntityData();
			List<int> widths = new List<int>();
			for (int offset = 32; offset + 32 <= headerLength && bytes[offset] != 0x0D; offset += 32)
			{
				string name = encoding.GetString(bytes, offset, 11).TrimEnd('\0', ' ');
				char type = (char)bytes[offset + 11];
				widths.Add(bytes[offset + 16]);
				table.Attributes.Add(new AttributeData { Name = name, Type = type == 'N' || type == 'F' ? 'F' : type == 'D' ? 'T' : 'S' });
			}
			for (int record = 0; record < recordCount; record++)
			{
				int offset = headerLength + record * recordLength;
				if (offset + recordLength > bytes.Length)
					throw new InvalidDataException(Path.GetFileName(path) + " ends before its last record.");
				if (bytes[offset] == '*')
					continue;
				offset++;
				string[] row = new string[widths.Count];
				for (int field = 0; field < widths.Count; field++)
				{
					string text = encoding.GetString(bytes, offset, widths[field]).TrimEnd(' ', '\0');
					offset += widths[field];
					char type = table.Attributes[field].Type;
					if (type == 'F')
						row[field] = text.Trim().Length == 0 ? null : text.Trim();
					else if (type == 'T')
						row[field] = text.Trim().Length == 0 ? null :
							DateTime.ParseExact(text.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture).ToString(ServerData.TimeFormat, CultureInfo.InvariantCulture);
					else
						row[field] = text;
				}
				table.Rows.Add(row);
			}
			return table;
		}

		/// <summary>
		/// Plain comma separated values, no quoting; a column whose values are all numbers is numeric.
		/// </summary>
		private static EntityData ReadCsv(string path)
		{
			string[] lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
			EntityData table = new EntityData();
			if (lines.Length == 0)
				return table;
			string[] names = lines[0].Split(',').Select(n => n.Trim()).ToArray();
			List<string[]> rows = lines.Skip(1).Select(l => l.Split(',').Select(v => v.Trim()).ToArray()).ToList();
			for (int column = 0; column < names.Length; column++)
			{
				decimal number;
				bool numeric = rows.All(r => column >= r.Length || r[column].Length == 0
					|| decimal.TryParse(r[column], NumberStyles.Float, CultureInfo.InvariantCulture, out number));
				table.Attributes.Add(new AttributeData { Name = names[column], Type = numeric && rows.Count > 0 ? 'F' : 'S' });
			}
			foreach (string[] values in rows)
			{
				string[] row = new string[names.Length];
				for (int column = 0; column < names.Length && column < values.Length; column++)
					row[column] = values[column].Length == 0 && table.Attributes[column].Type == 'F' ? null : values[column];
				table.Rows.Add(row);
			}
			return table;
		}
	}
}
