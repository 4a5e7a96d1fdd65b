/*
 * Message describing a server: its name, display title, host, port, whether anonymous users are
 * supported, and a macro directory, exposed through the IMetaServer interface. AcceptVisitor
 * processes the base fields and then these six, with the port as a 32-bit value and the flag as a
 * boolean. Equals compares all six fields by value and requires the exact same runtime type.
 * GetHashCode mixes the same fields, so equal messages hash alike.
 */
using System;

using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	internal class MetaServerMessage : MetaMessage, IMetaServer
	{
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo 
				NAME = new MetaFieldInfo(typeof(MetaServerMessage), "name", FieldPurpose.StringData, 0),
				TITLE = new MetaFieldInfo(typeof(MetaServerMessage), "title", FieldPurpose.StringData, 0),
				HOST = new MetaFieldInfo(typeof(MetaServerMessage), "host", FieldPurpose.StringData, 0),
				PORT = new MetaFieldInfo(typeof(MetaServerMessage), "port", FieldPurpose.StringData, 0),
				ANONYMOUS_USER_SUPPORTED = new MetaFieldInfo(typeof(MetaServerMessage), "anonymousUserSupported", FieldPurpose.StringData, 0),
				MACRODIR = new MetaFieldInfo(typeof(MetaServerMessage), "macrodir", FieldPurpose.StringData, 0);
		}

		private string name, title, host;
		private uint port; private bool anonymousUserSupported; private string macrodir;

		public MetaServerMessage()
		{
			TypeID = (uint)MetaObjectType.MetaServerMessageType;
		}

		public string Name { get { return name; } set { name = value; } }
		public string Title { get { return title; } set { title = value; } }
		public string Host { get { return host; } set { host = value; } }
		public uint Port { get { return port; } set { port = value; } }
		public bool AnonymousUserSupported { get { return anonymousUserSupported; } set { anonymousUserSupported = value; } }
		public string Macrodir { get { return macrodir; } set { macrodir = value; } }

		public override bool Equals(object o)
		{
			if (o == null)
				return false;
			if (GetType() != o.GetType())
				return false;
			MetaServerMessage other = (MetaServerMessage)o;
			// String fields are compared by value with ==, so two nulls are equal, which matches
			// the zero hash used for nulls below.
			if (name != other.name)
				return false;
			if (title != other.title)
				return false;
			if (host != other.host)
				return false;
			if (port != other.port)
				return false;
			if (anonymousUserSupported != other.anonymousUserSupported)
				return false;
			if (macrodir != other.macrodir)
				return false;
			return base.Equals(other);
		}
		/// <summary>
		/// A null string field hashes as zero, so unset messages can be hashed.
		/// </summary>
		public override int GetHashCode()
		{
			int result = (name == null ? 0 : name.GetHashCode());
			result ^= (title == null ? 0 : title.GetHashCode());
			result ^= (host == null ? 0 : host.GetHashCode());
			result ^= port.GetHashCode();
			result ^= anonymousUserSupported.GetHashCode();
			result ^= (macrodir == null ? 0 : macrodir.GetHashCode());
			result ^= base.GetHashCode();
			return result;
		}


		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(MetaServerMessage), field))
			{
				// Base fields come first, then the six fields in the order of the MetaInfo
				// descriptors; this order is the message layout.
				base.AcceptVisitor(visitor, null);
				visitor.ProcessString(MetaInfo.NAME, ref name);
				visitor.ProcessString(MetaInfo.TITLE, ref title);
				visitor.ProcessString(MetaInfo.HOST, ref host);
				visitor.Process32(MetaInfo.PORT, ref port);
				visitor.ProcessBoolean(MetaInfo.ANONYMOUS_USER_SUPPORTED, ref anonymousUserSupported);
				visitor.ProcessString(MetaInfo.MACRODIR, ref macrodir);
				// The body length is closed only when this is the exact runtime type, so a
				// subclass can add its own fields first.
				if (GetType() == typeof(MetaServerMessage))
				{
					visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				}
				visitor.EndType(typeof(MetaServerMessage), field);
			}
		}
		/// <summary>
		/// Port is stored unsigned; this converts it to int for the interface, unchanged for any
		/// value up to int.MaxValue.
		/// </summary>
		public int PortNumber => (int)Port;
		/// <summary>
		/// Shows the title, which is null when no title has been set.
		/// </summary>
		public override string ToString() => Title;
	}
}
