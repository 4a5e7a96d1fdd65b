namespace RallaVik.Graphics
{
	/// <summary>
	/// Marks DGT objects whose editability by EzEngP is controlled through the EzEngable flag.
	/// </summary>
	public interface IEzEngableObject : IDgtObject
	{
		/// <summary>
		/// <para>
		/// When EzEngable is true and ceded to EzEngP,
		/// then EzEngP may edit the object.
		/// </para>
		/// <para>
		/// If non-EzEngable objects are ceded to EzEngP
		/// then they must be saved as readonly shapes unless
		/// their definitions indicated otherwise.  If EzEngable
		/// objects are not ceded to EzEngP then they must be saved
		/// as readonly shapes unless their definitions indicate
		/// otherwise.
		/// </para>
		/// <para>
		/// EzEngP maps non-EzEngable definition types to default
		/// implementation definition types:  pushbutton->&quot;PB&quot;,
		/// radio-button->&quot;R&quot;, toggle->&quot;T&quot;,
		/// pulldown->&quot;PL&quot;, spinner->&quot;SPIN&quot;.
		/// </para>
		/// <para>
		/// EzEngP does not tolerate shape layers to be assigned to subgroups (to show and
		/// hide most, but not all, objects in a subgroup).  It appears and behaves (e.g.
		/// in Save and Save As) as if it were saved with the layers correctly, but the
		/// resulting file will get corrupted because Layer 0 is incompatible with "N L Layer=n"
		/// in subgroups.
		/// </para>
		/// </summary>
		bool EzEngable { get; set; }
	}
}
