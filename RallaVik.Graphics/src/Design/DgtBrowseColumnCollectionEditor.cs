/*
 * Sets up the standard designer collection editor for a TypedBindingList whose new entries are
 * DgtBrowseColumn objects, and retitles its dialog.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Provides a user interface for editing a collection of DgtBrowseColumn.
	/// </summary>
	internal class DgtBrowseColumnCollectionEditor : CollectionEditor
	{
		public DgtBrowseColumnCollectionEditor () : base (typeof (TypedBindingList))
		{
		}

		protected override CollectionForm CreateCollectionForm ()
		{
			CollectionForm form = base.CreateCollectionForm ();
			form.Text = "Browse Columns Editor";
			return form;
		}

		/// <summary>
		/// Items added in the dialog are created as this type.
		/// </summary>
		protected override Type CreateCollectionItemType ()
		{
			return typeof (DgtBrowseColumn);
		}
	}
}
