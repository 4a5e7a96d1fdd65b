using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Provides a drop-down editor for DgtHorizontalAlignment instances.
	/// </summary>
	internal class DgtHorizontalAlignmentEditor : UITypeEditor
	{
		/// <summary>
		/// Returns DropDown when context is non-null.
		/// </summary>
		/// <param name="context">
		/// Non-null if the editor is supplied a context.
		/// </param>
		/// <returns>
		/// DropDown if context is non-null; otherwise, the default.
		/// </returns>
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			// A null context (no property grid) falls back to the base edit style.
			if( context != null )
				return UITypeEditorEditStyle.DropDown;
			else
				return base.GetEditStyle( context );
		}

		/// <summary>
		/// When both context and provider are supplied, displays a drop-down menu
		/// in which the user may select a new alignment.  Otherwise, returns value
		/// unchanged.
		/// </summary>
		/// <param name="context">
		/// Nonnull when the editor is supplied a context.
		/// </param>
		/// <param name="provider">
		/// Nonnull when both context and provider are supplied.
		/// Note that provider can be non-null even though context is null.
		/// </param>
		/// <param name="value">
		/// The initial value to be edited.
		/// </param>
		/// <returns>
		/// A DgtHorizontalAlignment instance that is the user's selection, or otherwise,
		/// value.
		/// </returns>
		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			if( context != null && provider != null )
			{
				// The editor service can be unavailable, in which case the value is returned
				// unchanged through the base method.
				IWindowsFormsEditorService fes = (IWindowsFormsEditorService)provider.GetService( typeof(IWindowsFormsEditorService) );
				if( fes != null )
				{
					DgtHorizontalAlignmentEditorControl control = new DgtHorizontalAlignmentEditorControl( fes );
					// The cast throws if value is not a DgtHorizontalAlignment.
					control.Alignment = (DgtHorizontalAlignment)value;
					// DropDownControl blocks until the drop-down closes, so Alignment holds the
					// user's choice when it is read on the next line.
					fes.DropDownControl( control );
					return control.Alignment;
				}
			}

			return base.EditValue (context, provider, value);
		}

	}
}
