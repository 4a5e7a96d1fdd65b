using System;
using System.ComponentModel;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
	/// <summary>
	/// A column for the Dynamic Graphics browse object.
	/// </summary>
	[Serializable()]
	[DefaultProperty("ValidityScript")]
	public class DgtBrowseColumn : ICloneable
	{
		/// <summary>
		/// Not serialized, so a deserialized column has no model until Model is assigned.
		/// </summary>
		[NonSerialized]
		private DgtModel model;
		private string field = "FIELD";
		private string title = "TITLE";
		private Metascript validityScript = "RETURN 1;";


		/// <summary>
		/// Initializes a new instance of the DgtBrowseColumn class.
		/// </summary>
		public DgtBrowseColumn()
		{
		}


		/// <summary>
		/// Initializes a new instance of the DgtBrowseColumn class.
		/// </summary>
		/// <param name="column">The DgtBrowseColumn used to initialize the new instance.</param>
		public DgtBrowseColumn(DgtBrowseColumn column)
		{
			// The copy reports its edits to the same model as the source.
			model = column.model;
			field = column.field;
			title = column.title;
			// The script is rebuilt from the source text rather than reusing the source's
			// Metascript object.
			validityScript = column.validityScript.SourceCode;
		}


		/// <summary>
		/// Gets or sets the model that contains this column.
		/// </summary>
		[Browsable(false)]
		public DgtModel Model
		{
			get { return model; }
			set { model = value; }
		}


		/// <summary>
		/// Gets or sets the field name.
		/// </summary>
		[Description("The field name defining the source of data for this column.")]
		[DefaultValue("")]
		[DgtProperty]
		public string Field
		{
			get
			{
				// Only the getter falls back. An undefined stored name reads as "UNSPECIFIED",
				// while the field keeps what was set.
				if (StringTool.IsDefined(field))
					return field;
				else
					return "UNSPECIFIED";
			}
			set
			{
				field = value;
				// Every set marks the model modified, even when the value is unchanged.
				Dgt.SetModification(model);
			}
		}


		/// <summary>
		/// Gets or sets the column title.
		/// </summary>
		[Description("The title to displayed on this column.")]
		[DefaultValue("")]
		[DgtProperty]
		public string Title
		{
			get
			{
				if (StringTool.IsDefined(title))
					return title;
				else
					return "TITLE";
			}
			set
			{
				title = value;
				Dgt.SetModification(model);
			}
		}


		/// <summary>
		/// Gets or sets the script used to validate edits.
		/// </summary>
		[Description("A metascript which determines whether an edit action is valid. The script should return non-zero if the edit action is valid or zero if the edit action is not valid. The edited value can checked by referring to the SetRequest variable.")]
		[DefaultValue("RETURN 1;")]
		[DgtProperty]
		public Metascript ValidityScript
		{
			get { return validityScript; }
			set
			{
				validityScript = value;
				Dgt.SetModification(model);
			}
		}


		/// <summary>
		/// Returns a string that represents the object.
		/// </summary>
		/// <returns>A string representation of the object.</returns>
		public override string ToString()
		{
			if (StringTool.IsDefined(Title))
				return Title;
			else
				return Field;
		}


		/// <summary>
		/// Gets a copy of this DgtBrowseColumn.
		/// </summary>
		/// <returns>A copy of this DgtBrowseColumn.</returns>
		public object Clone()
		{
			return new DgtBrowseColumn(this);
		}
	}
}
