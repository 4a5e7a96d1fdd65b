/*
 * Codes metascript result kinds by character: string, double, time stamp and duration.
 */
namespace RallaVik.Data.Messages
{
	internal enum MetascriptResultType
	{
		StringResultType = (int)'S',
		DoubleResultType = (int)'F',
		TimeStampResultType = (int)'T',
		DurationResultType  = (int)'D'
	}
}
