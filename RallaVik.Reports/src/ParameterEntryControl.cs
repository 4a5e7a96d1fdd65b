/*
 * Builds a form for editing a report's parameters. EditParameters clears the control, then adds
 * one label and one input control per parameter, each on its own row, and returns the width the
 * form would like. CreateControl picks the kind of input from the parameter type and binds it to a
 * named property of the parameter, so edits go back into the parameter objects. ControlBottom
 * gives the lowest edge of the value controls placed by the last EditParameters call.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using RallaVik.Common;
using RallaVik.Windows;
using RallaVik.Windows.SyncFusion;

namespace RallaVik.Reports
{
	/// <summary>
	/// Summary description for ParameterControl.
	/// </summary>
	public class ParameterEntryControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Reset to 0 at the start of each EditParameters call, then raised to the lowest Bottom of
		/// any value control.
		/// </summary>
		private int controlBottom;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ParameterEntryControl()
		{
			InitializeComponent();
		}

		public int EditParameters(ReportTemplate report)
		{
			// Drops the rows from a previous call so repeated calls do not stack controls.
			this.Controls.Clear();

			int parameterCount = report.Parameters.Count;
			ArrayList values = new ArrayList(parameterCount);
			int labelWidth = 0;
			int valueWidth = 0;
			int lineHeight = (int)this.Font.GetHeight();
			// Gap between the label and value columns and at the right edge, e.g. a 13-pixel line
			// height gives 7.
			int spacing = lineHeight / 2 + 1;
			controlBottom = 0;
			for (int i = 0; i < parameterCount; i++)
			{
				// The loop runs from last to first, but index is the parameter's own position, so
				// rows and tab order still follow parameter order.
				int index = parameterCount - i - 1;
				ReportParameter p = (ReportParameter)report.Parameters[index];

				Label label = new Label();
				label.Font = this.Font;
				label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				label.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
				label.AutoSize = true;
				label.Text = StringTool.IsDefined(p.PromptString) ? p.PromptString : p.Name;
				this.Controls.Add(label);

				Control value = CreateControl(p, "ParameterValue");
				// Each row is two line heights tall: with lineHeight 13, parameter 2 starts at 52.
				int top = 2 * lineHeight * index;
				value.Top = top;
				if (value.Bottom > this.controlBottom)
					this.controlBottom = value.Bottom;
				label.Left = 0;
				label.Top = top;
				if (label.Width > labelWidth)
					labelWidth = label.Width;
				value.TabIndex = index;
				value.TabStop = true;
				values.Add(value);
				this.Controls.Add(value);
			}

			// This second pass needs labelWidth, which is known only once every label has been
			// measured.
			foreach (Control d in values)
			{
				// Records the widest natural width before the control is stretched below.
				if (d.Width > valueWidth)
					valueWidth = d.Width;
				d.Left = labelWidth + spacing;
				// Stretches the value to the right edge, and the Right anchor keeps it stretching
				// as the control resizes.
				d.Width = this.Width - d.Left - spacing;
				d.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			}

			// E.g. labelWidth 80, spacing 7 and valueWidth 100 give 194.
			return labelWidth + 2 * spacing + valueWidth;
		}

		public int ControlBottom
		{
			get { return this.controlBottom; }
		}

		public static Control CreateControl(ReportParameter parameter, string propertyName)
		{
			Control control = null;
			// A property name containing "default", in any case, makes the control read-only,
			// though only the date and time picker uses this.
			bool readOnly = (propertyName.ToLower().IndexOf("default") >= 0);
			// A type not listed here returns null.
			switch (parameter.ParameterType)
			{
				case ReportParameterType.Boolean:
				{
					CheckBox cb = new CheckBox();
					cb.BackColor = Color.Transparent;
					// Each binding links the control to the named property of the parameter, so
					// edits update the parameter.
					cb.DataBindings.Add("Checked", parameter, propertyName);
					control = cb;
					break;
				}
				case ReportParameterType.Date:
				case ReportParameterType.Time:
				{
					DateTimePickerAdv d = new DateTimePickerAdv();
					d.ShowCheckBox = false;
					d.ShowUpDown = true;
					d.ShowDropButton = true;
					d.ReadOnly = readOnly;
					d.EnableNullDate = false;
					d.EnableNullKeys = false;
					d.UseEnhancedMenu = true;
					d.ThemesEnabled = true;
					d.NullString = string.Empty;

					// A set Format becomes a custom date pattern, otherwise the short date format
					// is used.
					if (StringTool.IsDefined(parameter.Format))
					{
						d.CustomFormat = parameter.Format;
						d.Format = DateTimePickerFormat.Custom;
					}
					else
					{
						d.Format = DateTimePickerFormat.Short;
					}
					d.DataBindings.Add("Value", parameter, propertyName);
					control = d;
					break;
				}
				case ReportParameterType.List:
				{
					ComboBox cb = new ComboBox();
					// Entries come from OptionListValues, while the Text binding holds the chosen
					// or typed value.
					cb.DataSource = parameter.OptionListValues;
					cb.DataBindings.Add("Text", parameter, propertyName);
					control = cb;
					break;
				}
				case ReportParameterType.Number:
				{
					MaskedNumericEditBox nb = new MaskedNumericEditBox();
					// Format also serves as the edit mask for numbers and strings.
					nb.Mask = parameter.Format;
					nb.DataBindings.Add("DecimalValue", parameter, propertyName);
					control = nb;
					break;
				}
				case ReportParameterType.String:
				{
					Syncfusion.Windows.Forms.Tools.MaskedEditBox sb = new Syncfusion.Windows.Forms.Tools.MaskedEditBox();
					sb.Mask = parameter.Format;
					sb.DataBindings.Add("Text", parameter, propertyName);
					control = sb;
					break;
				}
			}
			return control;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Syncfusion generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ParameterControl
			// 
			this.Name = "ParameterControl";
			this.Size = new System.Drawing.Size(432, 240);

		}
		#endregion
	}
}
