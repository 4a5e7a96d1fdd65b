/*
 * Enumerates four kinds of historical data: sample, average, maximum and minimum.
 */
namespace RallaVik.Data
{
	public enum HistoricalDataType
	{
		Sample		= 0,
		Average		= 1,
		Maximum		= 2,
		Minimum		= 3
	}
}
