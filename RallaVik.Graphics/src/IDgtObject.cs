using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Implemented by all DirectGT object types.
	/// </summary>
	public interface IDgtObject
	{
		/// <summary>
		/// Provides a reference to the DgtModel that instantiated this object.
		/// This reference must be assigned just after the object is instantiated.
		/// The DgtModel implementation must ensure that is assigned correctly,
		/// and after that, it must check that it remains valid.
		/// The property should return null when the object was not instantiated
		/// by a DgtModel.
		/// </summary>
		DgtModel RallaVikModel { get; set; }

		/// <summary>
		/// Returns the DirectGT type name, as used in the DirectGT dialog box.
		/// Note that there may be a mapping difference between EzEngP and DirectGT,
		/// especially among widget types.
		/// </summary>
		string DgtType { get; }

		/// <summary>
		/// Returns the category.
		/// </summary>
		DgtCategory Category { get; }

		/// <summary>
		/// Gets/sets the label string (and the corresponding metascript).
		/// When a new label is assigned, the expression is updated to reflect
		/// the newly assigned label.
		/// Although it is always possible to set a label containing illegal
		/// expression characters (bugs, incompatibilites, whatever), such usage
		/// is not recommended.  The client should take care to call MetascriptTool.IsLabelLegal().
		/// Internally, label expressions are "lazy checked" for their legality
		/// only when the WriteObject method is called.  WriteObject does not
		/// report errors, though; it simply writes incorrect expressions as an empty label.
		/// </summary>
		string Label { get; set; }

		/// <summary>
		/// Gets/sets the string identifier.  Identifiers must be unique
		/// for every shape written to an EzEngP file.  When the object's ID
		/// is empty (i.e. no identifier), it will not be saved to the file.
		/// </summary>
		string ID { get; set; }

		/// <summary>
		/// Writes this object through the DGT writer; Load expects to read back what this method
		/// writes.
		/// </summary>
		void Save( DgtWriter writer );
		
		/// <summary>
		/// <i>reader</i> is just after ObjectHeaderSeparator character of the object begin to read.
		/// </summary>
		void Load( DgtReader reader );

		/// <summary>
		/// Used by the implementing class to communicate with its model that one of the
		/// object's properties has changed.  Upon receiving this notification, the model
		/// may perform updates to other objects as required by EzEnergy's data model.
		/// </summary>
		void RaiseEvent( PropertyEventArgs e );

	}
}
