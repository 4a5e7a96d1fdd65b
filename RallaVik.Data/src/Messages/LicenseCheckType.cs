/*
 * Numbers a license check and the baton borrow, renew and release operations.
 */
namespace RallaVik.Data.Messages
{
	internal enum LicenseCheckType
	{
		CHECK_LICENSE_TYPE		= 0,
		BORROW_BATON_TYPE		= 1,
		RENEW_BATON_TYPE		= 2,
		RELEASE_BATON_TYPE		= 3
	}
}
