// Stand-in for the RallaVik meta server: the users, servers, entities and history it serves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace RallaVik.MetaServer
{
	/// <summary>
	/// One attribute of an entity: its name, its type letter (S string, F number, T time stamp,
	/// D duration) and its current value as text.
	/// </summary>
	internal class AttributeData
	{
		public string Name;
		public char Type;
		public string Value;
	}

	/// <summary>
	/// An entity: a point with attribute values, or a table (a view) whose rows hold one value
	/// per attribute, in attribute order (null for a database null).
	/// </summary>
	internal class EntityData
	{
		public string Name;
		public string TypeName = string.Empty;
		public string Description = string.Empty;
		public string Units = string.Empty;
		public readonly List<AttributeData> Attributes = new List<AttributeData>();
		public readonly List<string[]> Rows = new List<string[]>();

		public AttributeData Find(string attribute)
		{
			return Attributes.FirstOrDefault(a => string.Equals(a.Name, attribute, StringComparison.OrdinalIgnoreCase));
		}
	}

	/// <summary>
	/// Everything read from the data file, shared by all clients. Every reader and writer locks
	/// this object.
	/// </summary>
	internal class ServerData
	{
		public const string TimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

		public string Root;
		public string VncServer;
		public readonly Dictionary<string, string> Users = new Dictionary<string, string>();
		public readonly List<string[]> Servers = new List<string[]>();
		public readonly Dictionary<string, EntityData> Entities = new Dictionary<string, EntityData>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, List<KeyValuePair<DateTime, decimal>>> History =
			new Dictionary<string, List<KeyValuePair<DateTime, decimal>>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Raised (outside the lock) after a value is set: entity name, attribute name.
		/// </summary>
		public event Action<string, string> ValueChanged;

		/// <summary>
		/// Reads the data file: one record a line, fields split by '|', '#' starts a comment line.
		/// </summary>
		public static ServerData Load(string file, string root)
		{
			ServerData data = new ServerData();
			data.Root = root;
			int lineNumber = 0;
			foreach (string rawLine in File.ReadAllLines(file))
			{
				lineNumber++;
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] f = line.Split('|');
				switch (f[0].ToLowerInvariant())
				{
					case "user":
						data.Users[f[1]] = f[2];
						break;
					case "server":
						data.Servers.Add(f.Skip(1).ToArray());
						break;
					case "vnc":
						data.VncServer = f[1];
						break;
					case "entity":
						EntityData entity = new EntityData { Name = f[1] };
						if (f.Length > 2) entity.TypeName = f[2];
						if (f.Length > 3) entity.Description = f[3];
						if (f.Length > 4) entity.Units = f[4];
						data.Entities[entity.Name] = entity;
						break;
					case "attribute":
						data.Entities[f[1]].Attributes.Add(new AttributeData { Name = f[2], Type = f[3][0], Value = f.Length > 4 ? f[4] : string.Empty });
						break;
					case "row":
						data.Entities[f[1]].Rows.Add(f.Skip(2).ToArray());
						break;
					case "history":
						List<KeyValuePair<DateTime, decimal>> list;
						if (!data.History.TryGetValue(f[1], out list))
							data.History[f[1]] = list = new List<KeyValuePair<DateTime, decimal>>();
						list.Add(new KeyValuePair<DateTime, decimal>(
							DateTime.Parse(f[2], CultureInfo.InvariantCulture), decimal.Parse(f[3], CultureInfo.InvariantCulture)));
						break;
					default:
						throw new FormatException(file + "(" + lineNumber + "): unknown record '" + f[0] + "'.");
				}
			}
			return data;
		}

		/// <summary>
		/// Sets an attribute value; the text must suit the attribute's type. Returns an error text,
		/// or null when the value was stored.
		/// </summary>
		public string SetValue(string entityName, string attributeName, string value)
		{
			lock (this)
			{
				EntityData entity;
				if (!Entities.TryGetValue(entityName ?? string.Empty, out entity))
					return "Unknown entity '" + entityName + "'.";
				AttributeData attribute = entity.Find(attributeName);
				if (attribute == null)
					return "Unknown attribute '" + entityName + "." + attributeName + "'.";
				decimal number;
				if (attribute.Type == 'F' && !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					return "'" + value + "' is not a number.";
				attribute.Value = value;
			}
			Action<string, string> handler = ValueChanged;
			if (handler != null)
				handler(entityName, attributeName);
			return null;
		}

		/// <summary>
		/// Adds or replaces an entity (a view made by a metascript).
		/// </summary>
		public void Put(EntityData entity)
		{
			lock (this)
				Entities[entity.Name] = entity;
		}

		public EntityData Get(string name)
		{
			lock (this)
			{
				EntityData entity;
				Entities.TryGetValue(name ?? string.Empty, out entity);
				return entity;
			}
		}

		/// <summary>
		/// The type code of the values sent for an attribute type letter (RallaVikValueType).
		/// </summary>
		public static byte ValueTypeCode(char type)
		{
			switch (type)
			{
				case 'F': return 2;
				case 'T': return 3;
				case 'D': return 4;
				default: return 1;
			}
		}

		/// <summary>
		/// Maps a path sent by a client ('/' separated, relative to the root) into the root folder.
		/// Returns null for a path that leaves the root.
		/// </summary>
		public string MapPath(string portablePath)
		{
			string relative = (portablePath ?? string.Empty).Replace('\\', '/').TrimStart('/');
			string full = Path.GetFullPath(Path.Combine(Root, relative.Replace('/', Path.DirectorySeparatorChar)));
			string rootFull = Path.GetFullPath(Root).TrimEnd(Path.DirectorySeparatorChar);
			if (full != rootFull && !full.StartsWith(rootFull + Path.DirectorySeparatorChar))
				return null;
			return full;
		}
	}
}
