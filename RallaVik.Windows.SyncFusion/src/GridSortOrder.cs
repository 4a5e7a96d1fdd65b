using System;


namespace RallaVik.Windows.SyncFusion
{
	/// <summary>
	/// NotSet is zero, so it is the default for an unassigned field.
	/// </summary>
	internal enum GridSortOrder
	{
		NotSet,
		FileAscending,
		FileDescending,
		ReadOnlyAscending,
		ReadOnlyDescending,
		DateModifiedAscending,
		DateModifiedDescending,
		SizeAscending,
		SizeDescending
	}  // Enum GridSortOrder
}  // Namespace RallaVik.Windows.SyncFusion
