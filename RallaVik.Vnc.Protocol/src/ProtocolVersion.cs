namespace RallaVik.Vnc.Protocol
{
	using System;
	using System.Net.Sockets;
	using System.Text;

	/// <summary>
	/// Represents a RFB protocol version number.
	/// </summary>
	public class ProtocolVersion
	{
		private const string RFB_PREFIX = "RFB ";

		private int majorVersion;
		private int minorVersion;

		/// <summary>
		/// Creates a protocol version instance with the versions specified.
		/// </summary>
		/// <param name="major">The major version.</param>
		/// <param name="minor">The minor version.</param>
		public ProtocolVersion(int major, int minor)
		{
			// Any int is accepted, including negative values.
			majorVersion = major;
			minorVersion = minor;
		}

		/// <summary>
		/// The major version number.
		/// </summary>
		public int MajorVersion
		{
			get { return majorVersion; }
		}

		/// <summary>
		/// The minor version number.
		/// </summary>
		public int MinorVersion
		{
			get { return minorVersion; }
		}


		/// <summary>
		/// Determines if the supplied object is equal to this instance.
		/// </summary>
		/// <param name="obj">The instance to evaluate.</param>
		/// <returns>true if the instance is equal to this one, else false.</returns>
		public override bool Equals(object obj)
		{
			ProtocolVersion other = obj as ProtocolVersion;
			// Equality is defined only by the == operator below, so Equals and == always agree.
			return other != null && other == this;
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>The has code for this instance.</returns>
		public override int GetHashCode()
		{
			// Major goes in the upper 16 bits and minor in the lower ones; for example, 3.8 gives
			// 0x30008. Versions that are equal under == always hash alike.
			return (majorVersion << 16) | minorVersion;
		}

		/// <summary>
		/// Determines whether or not two version numbers are identical.
		/// </summary>
		/// <param name="left">The first protocol version number to compare.</param>
		/// <param name="right">The second protocol version number to compare.</param>
		/// <returns>true if the two numbers are identical, else false.</returns>
		public static bool operator ==(ProtocolVersion left, ProtocolVersion right)
		{
			// Casting to object compares references and avoids calling this operator again. Two
			// nulls are equal, and one null is never equal to a non-null.
			if (left as object == right)
				return true;

			if (left as object == null || right as object == null)
				return false;

			return (left.MajorVersion == right.MajorVersion
				&& left.MinorVersion == right.MinorVersion);
		}

		/// <summary>
		/// Determines whether or not two version numbers are not identical.
		/// </summary>
		/// <param name="left">The first protocol version number to compare.</param>
		/// <param name="right">The second protocol version number to compare.</param>
		/// <returns>true if the two numbers are not identical, else false.</returns>
		public static bool operator !=(ProtocolVersion left, ProtocolVersion right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Determines whether or not one version number is more recent than the other.
		/// </summary>
		/// <param name="left">The first protocol version.</param>
		/// <param name="right">The second protocol version.</param>
		/// <returns>true if left is more recent than right, else false.</returns>
		public static bool operator >(ProtocolVersion left, ProtocolVersion right)
		{
			// The ordering operators do not check for null, so a null operand throws.
			return (left.MajorVersion > right.MajorVersion)
				|| (left.MajorVersion == right.MajorVersion
				&& left.MinorVersion > right.MinorVersion);
		}

		/// <summary>
		/// Determines whether or not one version number is older than the other.
		/// </summary>
		/// <param name="left">The first protocol version.</param>
		/// <param name="right">The second protocol version.</param>
		/// <returns>true if left is older than right, else false.</returns>
		public static bool operator <(ProtocolVersion left, ProtocolVersion right)
		{
			return (left.MajorVersion < right.MajorVersion)
				|| (left.MajorVersion == right.MajorVersion
				&& left.MinorVersion < right.MinorVersion);
		}

		/// <summary>
		/// Determines whether or not one version number is more recent than or equal 
		/// to the other.
		/// </summary>
		/// <param name="left">The first protocol version.</param>
		/// <param name="right">The second protocol version.</param>
		/// <returns>true if left is more recent than or equal to right, else false.</returns>
		public static bool operator >=(ProtocolVersion left, ProtocolVersion right)
		{
			return (left.MajorVersion > right.MajorVersion)
				|| (left.MajorVersion == right.MajorVersion
				&& left.MinorVersion >= right.MinorVersion);
		}

		/// <summary>
		/// Determines whether or not one version number is older than or equal to the 
		/// other.
		/// </summary>
		/// <param name="left">The first protocol version.</param>
		/// <param name="right">The second protocol version.</param>
		/// <returns>true if left is older than or equal to right, else false.</returns>
		public static bool operator <=(ProtocolVersion left, ProtocolVersion right)
		{
			return (left.MajorVersion < right.MajorVersion)
				|| (left.MajorVersion == right.MajorVersion
				&& left.MinorVersion <= right.MinorVersion);
		}


		/// <summary>
		/// Parses a string to create a version number from it.
		/// </summary>
		/// <param name="text">The text string to be parsed.</param>
		/// <returns>A protocol version number instance, or null if the string is badly formed.</returns>
		public static ProtocolVersion Parse(string text)
		{
			// Trimming drops the line break that ends the handshake text. Upper-casing also lets a
			// lowercase "rfb " prefix match. The text must not be null.
			text = text.Trim().ToUpper();

			if (text.StartsWith(RFB_PREFIX))
			{
				text = text.Substring(RFB_PREFIX.Length);
				// Exactly one dot is required, so "3.8.1" yields null. An empty part such as "3."
				// fails parsing and also yields null.
				string[] parts = text.Split('.');
				if (parts.Length == 2)
				{
					try
					{
						// Leading zeros are accepted, so "003" gives 3. Only FormatException is
						// caught, so a part too large for an int throws out of Parse.
						int major = int.Parse(parts[0]);
						int minor = int.Parse(parts[1]);

						return new ProtocolVersion(major, minor);
					}
					catch (FormatException)
					{
						// fall through to return null
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the string sent over the network representation of the protocol version.
		/// </summary>
		/// <returns>A string representation of this instance.</returns>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder(10);
			buffer.Append(RFB_PREFIX);
			// D3 pads to three digits, so 3.8 is written as "RFB 003.008". Values above 999 are
			// written with more digits.
			buffer.Append(MajorVersion.ToString("D3"));
			buffer.Append(".");
			buffer.Append(MinorVersion.ToString("D3"));

			return buffer.ToString();
		}
	}
}
