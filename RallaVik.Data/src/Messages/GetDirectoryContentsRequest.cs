/*
 * Defines the request message that asks the server to list a named directory. The name is the only
 * field beyond the base message. It takes part in equality and hashing, and it is serialized after
 * the base fields, ahead of the body-length terminator.
 */
using System;

using RallaVik.Common;
using RallaVik.Serialization;
using RallaVik.Data.Messages;

namespace RallaVik.Data.Messages {
	internal class GetDirectoryContentsRequest: MetaMessage {
		private string directoryName;

		public GetDirectoryContentsRequest()   {
			TypeID = (uint) MetaObjectType.GetDirectoryContentsRequestType;
		}

		public string DirectoryName	{
			get	{
				return this.directoryName;
				}
			set	{
				this.directoryName = value;
				}
		}

		public override bool Equals (object o) {
			if (o == null)	{
				return false;
				}
			if (this.GetType() != o.GetType())	{
				return false;
				}
			GetDirectoryContentsRequest information = (GetDirectoryContentsRequest) o;

			// String != compares text by value, so two requests naming the same directory match,
			// and two null names also match.
			if (this.directoryName != information.directoryName)	{
				return false;
				}

			return base.Equals(information);
			}

		/// <summary>
		/// A null directory name hashes as zero.
		/// </summary>
		public override int GetHashCode()	{
			int result = (directoryName == null ? 0 : directoryName.GetHashCode());
			// XOR folds in the base hash so that requests that are equal under Equals also produce
			// equal hashes.
			result ^= base.GetHashCode();
			return result;
			}

		#region Serialization Processing
		public override void AcceptVisitor (IVisitor visitor, MetaFieldInfo field)	{
			if (visitor.StartType(typeof(GetDirectoryContentsRequest), field))	{
			
				base.AcceptVisitor(visitor, null);
				// The field order here defines the wire layout, so the reading side must see the
				// base fields first and then the name.
				visitor.ProcessString(MetaInfo.DIRECTORY_NAME, ref this.directoryName);
				
				// If this message subtype terminates the length block in the header message, terminate it here.
				if (GetType() == typeof(GetDirectoryContentsRequest))	{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
					}
				visitor.EndType(typeof(GetDirectoryContentsRequest), field);
				}
		}
		#endregion
		#region Meta information
		/// <summary>
		/// Holds the field descriptor used when serializing the directory name.
		/// </summary>
		internal new class MetaInfo: MetaMessage.MetaInfo {
			public MetaInfo()	{}

			// Fields
			public readonly static MetaFieldInfo DIRECTORY_NAME = new MetaFieldInfo(typeof(GetDirectoryContentsRequest), "directoryName", FieldPurpose.Normal, 0);

		}
		#endregion
		}
}
