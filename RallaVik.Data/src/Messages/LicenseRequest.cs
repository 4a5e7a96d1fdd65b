/*
 * License request message whose CheckType value selects the operation. The four factory methods
 * build a check (0), a borrow (1), a renew (2) and a release (3) request, and each fills only the
 * fields that operation uses, leaving the rest null or zero. All of them use type id 40, as does
 * the constructor. AcceptVisitor processes the base fields, then the three strings and the three
 * 32-bit values in a fixed order. Equals and GetHashCode cover all six fields plus the base.
 */
using System;

using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	internal class LicenseRequest : MetaMessage
	{
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				LICENSE_NAME = new MetaFieldInfo(typeof(LicenseRequest), "licenseName", FieldPurpose.StringData, 0),
				LICENSED_VALUE = new MetaFieldInfo(typeof(LicenseRequest), "licensedValue", FieldPurpose.StringData, 0),
				SHARE_ID = new MetaFieldInfo(typeof(LicenseRequest), "shareID", FieldPurpose.StringData, 0),
				BORROW_TIME_SECONDS = new MetaFieldInfo(typeof(LicenseRequest), "borrowTimeSeconds", FieldPurpose.StringData, 0),
				CHECK_TYPE = new MetaFieldInfo(typeof(LicenseRequest), "checkType", FieldPurpose.StringData, 0),
				BATON = new MetaFieldInfo(typeof(LicenseRequest), "baton", FieldPurpose.StringData, 0);
		}

		/// <summary>
		/// Only the name and licensed value are set; shareID stays null and the numeric fields stay
		/// zero.
		/// </summary>
		public static LicenseRequest CreateLicenseCheckRequest(string licenseName, string licensedValue)
		{
			LicenseRequest request = new LicenseRequest();
			request.licenseName = licenseName;
			request.LicensedValue = licensedValue;
			request.TypeID = 40;
			request.checkType = 0;
			return request;
		}
		/// <summary>
		/// The borrow time is in seconds. No baton is set, so Baton stays 0, and licensedValue
		/// stays null.
		/// </summary>
		public static LicenseRequest CreateBorrowRequest(string licenseName, string shareID, uint borrowTimeSeconds)
		{
			LicenseRequest request = new LicenseRequest();
			request.LicenseName = licenseName;
			request.shareID = shareID;
			request.borrowTimeSeconds = borrowTimeSeconds;
			request.TypeID = 40;
			request.checkType = 1;
			return request;
		}
		/// <summary>
		/// Unlike a borrow request, a renew request carries the baton id along with the share id
		/// and borrow time; licensedValue is left null.
		/// </summary>
		public static LicenseRequest CreateRenewMessage(uint batonID, string licenseName, string shareID, uint borrowTime)
		{
			LicenseRequest request = new LicenseRequest();
			request.baton = batonID;
			request.licenseName = licenseName;
			request.shareID = shareID;
			request.borrowTimeSeconds = borrowTime;
			request.TypeID = 40;
			request.checkType = 2;
			return request;
		}
		/// <summary>
		/// A release carries the baton and share id but no borrow time, so borrowTimeSeconds stays
		/// 0.
		/// </summary>
		public static LicenseRequest CreateReleaseRequest(uint batonID, string licenseName, string shareID)
		{
			LicenseRequest request = new LicenseRequest();
			request.licenseName = licenseName;
			request.baton = batonID;
			request.shareID = shareID;
			request.TypeID = 40;
			request.checkType = 3;
			return request;
		}

		string licenseName, licensedValue, shareID;
		/// <summary>
		/// checkType holds the operation code, 0 to 3, set by the factories; the public setter
		/// accepts any value.
		/// </summary>
		uint borrowTimeSeconds, checkType, baton;

		public LicenseRequest()
		{
			TypeID = 40;
		}

		public string LicenseName { get { return licenseName; } set { licenseName = value; } }
		public string LicensedValue { get { return licensedValue; } set { licensedValue = value; } }
		public string ShareID { get { return shareID; } set { shareID = value; } }
		public uint BorrowTimeSeconds { get { return borrowTimeSeconds; } set { borrowTimeSeconds = value; } }
		public uint CheckType { get { return checkType; } set { checkType = value; } }
		public uint Baton { get { return baton; } set { baton = value; } }

		public override bool Equals(object o)
		{
			if (o == null)
				return false;
			if (GetType() != o.GetType())
				return false;
			LicenseRequest other = (LicenseRequest)o;
			if (licenseName != other.licenseName)
				return false;
			if (licensedValue != other.licensedValue)
				return false;
			if (shareID != other.shareID)
				return false;
			if (borrowTimeSeconds != other.borrowTimeSeconds)
				return false;
			if (checkType != other.checkType)
				return false;
			if (baton != other.baton)
				return false;
			return base.Equals(other);
		}
		public override int GetHashCode()
		{
			// XORs every field hash with the base hash, so two requests that are equal under
			// Equals also hash alike.
			int result = licenseName.GetHashCode();
			result ^= licensedValue.GetHashCode();
			result ^= shareID.GetHashCode();
			result ^= borrowTimeSeconds.GetHashCode();
			result ^= checkType.GetHashCode();
			result ^= baton.GetHashCode();
			result ^= base.GetHashCode();
			return result;
		}

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(LicenseRequest), field))
			{
				base.AcceptVisitor(visitor, null);
				// The order of these calls is the message layout; reordering or inserting calls
				// changes both what is written and what is expected on read.
				visitor.ProcessString(MetaInfo.LICENSE_NAME, ref licenseName);
				visitor.ProcessString(MetaInfo.LICENSED_VALUE, ref licensedValue);
				visitor.ProcessString(MetaInfo.SHARE_ID, ref shareID);
				visitor.Process32(MetaInfo.BORROW_TIME_SECONDS, ref borrowTimeSeconds);
				visitor.Process32(MetaInfo.CHECK_TYPE, ref checkType);
				visitor.Process32(MetaInfo.BATON, ref baton);
				if (GetType() == typeof(LicenseRequest))
				{
					visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				}
				visitor.EndType(typeof(LicenseRequest), field);
			}
		}
	}
}
