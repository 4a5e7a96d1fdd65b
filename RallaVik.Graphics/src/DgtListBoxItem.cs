/*
 * Holds one list box entry: a display label and a metascript run when the entry is selected. Each
 * edit marks the owning model as modified through Dgt.SetModification.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;
using Drawing = System.Drawing;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
	[
	Serializable(),
	System.ComponentModel.DefaultProperty ("ActionScipt"),
	]
	public class DgtListBoxItem:System.ICloneable
	{
		/// <summary>
		/// Marked NonSerialized, so a deserialized item has no model until Model is assigned.
		/// </summary>
		[NonSerialized] DgtModel model;

		[Browsable(false)]
		public DgtModel Model {get {return model;} set {model = value;}}

		private Metascript actionScript = "RETURN;";
		private string label =  "Label";

		public DgtListBoxItem()
		{
		}

		[Description("The label to be displayed in the list box.")]
		[DefaultValue (""), Category("Appearance"), RallaVik.Graphics.Design.DgtProperty]
		public string Label
		{
			get 
			{
				// A label that fails IsDefined is shown as "Unspecified"; the stored field keeps
				// the raw value.
				if(label.IsDefined())
					return label;
				else
					return "Unspecified";
			}
			set
			{
				label = value;
				Dgt.SetModification(Model);
			}
		}

		[
		Description("A metascript that is executed when this list box item is selected."),
		RallaVik.Graphics.Design.DgtProperty,
		DefaultValue("RETURN;")
		]
		public Metascript ActionScipt
		{
			get { return actionScript;}
			set 
			{
				actionScript = value;
				Dgt.SetModification(Model);
			}
		}

		public override string ToString()
		{
			return Label;
		}

		/// <summary>
		/// The clone shares the same model reference and takes the action script by its source
		/// text.
		/// </summary>
		public object Clone()
		{
			DgtListBoxItem clone = new DgtListBoxItem();
			clone.label = label;
			clone.actionScript = actionScript.SourceCode;
			clone.model = model;			
			return clone;
		}
	}
}
