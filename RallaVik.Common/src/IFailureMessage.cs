namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for IFailureMessage.
	/// </summary>
	public interface IFailureMessage
	{
		/// <summary>
		/// Nonzero means failure to CommsReplyArgs.
		/// </summary>
		int ErrorCode
		{
			get;
		}

		string ErrorMessage
		{
			get;
		}
	}
}
