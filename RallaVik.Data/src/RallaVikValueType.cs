/*
 * Numbers the kinds of script value: none, string, numeric, time stamp and time duration.
 */
using System.Globalization;
using CultureInfo = System.Globalization.CultureInfo;
using RallaVik.Serialization;
using RallaVik.Common;

namespace RallaVik.Data
{
	internal enum  RallaVikValueType
	{
		NoValue				= 0,
		StringValue			= 1,
		NumericValue		= 2,
		TimeStampValue		= 3,
		TimeDurationValue	= 4
	}
}
