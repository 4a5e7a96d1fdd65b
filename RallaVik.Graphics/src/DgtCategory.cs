namespace RallaVik.Graphics
{
	/// <summary>
	/// Categories of DGT objects.
	/// </summary>
	/// <remarks>
	/// This enumeration curiously does not include an Error value.
	/// The Error category is defined in EzEngP's WXNL.DGT reader;
	/// however, to RallaVik Graphics (DirectGT), Error <i>is</i> an
	/// editable object automatically given to objects that are deleted
	/// from the model before a subsequent save operation.  Note that
	/// the Error category value does not correspond to an
	/// IDgtObject instance, but instead to an implementation-specific
	/// placeholder.
	/// </remarks>
	public enum DgtCategory
	{
		/// <summary>
		/// StaticGraphics.
		/// </summary>
		Static,
		/// <summary>
		/// DynamicGraphics.
		/// </summary>
		Dynamic,
		/// <summary>
		/// Widget or composition of static and dynamic objects.
		/// </summary>
		Widget,
		/// <summary>
		/// NonVisual.
		/// </summary>
		NonVisual,
		/// <summary>
		/// Internal clipped widget snippets.
		/// </summary>
		Internal
	};
}
