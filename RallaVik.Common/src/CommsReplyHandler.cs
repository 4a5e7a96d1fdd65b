/*
 * Signature for callbacks that receive a CommsReplyArgs reply or progress report.
 */
namespace RallaVik.Common
{
	public delegate void CommsReplyHandler ( object sender, CommsReplyArgs args );	
}
