namespace RallaVik.Graphics
{
	/// <summary>
	/// Provides the DGT writer with the ability to revise (within limits)
	/// the header line that identifies a DGT object.
	/// </summary>
	public interface IDgtHeaderModifier
	{
		/// <summary>
		/// Called by the DGT writer just before it saves the instance,
		/// giving it an opportunity to revise the header string stored in
		/// its IDgtObject.Header property.
		/// </summary>
		/// <param name="model">
		/// The DgtModel in which the object is embedded.
		/// </param>
		void ModifyHeader( DgtModel model );
	}
}
