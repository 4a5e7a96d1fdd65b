/*
 * Holds the state shared by combo-box style widgets: display style, sorting, the variable being
 * edited, a validity metascript, and a colour and timeout for the period after a modification. The
 * abstract class supplies copying through its copy constructor and field-name-keyed serialization
 * through GetObjectData and its matching constructor. Its Draw paints a shaded panel with the
 * label clipped inside it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Runtime.Serialization;
using RallaVik.Script;

using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	[DefaultProperty("ValidityScript")]
	public abstract class DgtComboBase : DgtTextWidget
	{
		/// <summary>
		/// Serialization stores these numeric values, so DropDownList 0, DropDown 1 and
		/// ListAlwaysVisible 2 must keep their numbers for saved data to load back as the same
		/// style.
		/// </summary>
		public enum DgtComboStyle
		{
			DropDownList = 0,
			DropDown,
			ListAlwaysVisible
		};

		private DgtComboStyle comboStyle = DgtComboStyle.DropDownList;
		private string editVariable = String.Empty;
		private DgtColor modificationColor = DgtColor.None;
		private int modificationTimeOut = 0;
		private bool sorted = false;
		private Metascript validityScript = "RETURN 1;";

		public DgtComboBase()
		{
		}

		public DgtComboBase(PointF[] points)
			: base(points)
		{
		}

		public DgtComboBase(DgtComboBase obj)
			: base(obj)
		{
			// Fields are copied directly, so an empty editVariable stays empty in the copy instead
			// of becoming the getter's placeholder text.
			comboStyle = obj.comboStyle;
			sorted = obj.sorted;
			modificationTimeOut = obj.modificationTimeOut;
			modificationColor = obj.modificationColor;
			editVariable = obj.editVariable;
			validityScript = obj.validityScript.SourceCode;
		}

		protected DgtComboBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The style and DgtColor values are stored as integers by GetObjectData and cast back
			// here; the key names in both methods must match.
			comboStyle = (DgtComboStyle) info.GetInt32("comboStyle");
			sorted = info.GetBoolean("sorted");
			modificationTimeOut = info.GetInt32("modificationTimeOut");
			modificationColor = (DgtColor) info.GetInt32("modificationColor");
			editVariable = info.GetString("editVariable");
			validityScript = info.GetString("validityScript");
		}

		protected override bool DefaultEzEngable
		{
			get
			{
				return true;
			}
		}

		[Category("Behavior"),
		Design.DgtProperty(),
		Description("The style of combo box.")]
		public DgtComboStyle ComboStyle
		{
			get
			{
				return comboStyle;
			}
			set
			{
				// The old value is boxed before being overwritten so the event carries both old
				// and new values. The event is raised even when the new style equals the old one.
				object obj = this.comboStyle;
				this.comboStyle = value;
				OnPropertyChanged(new PropertyEventArgs(this, "ComboStyle", obj, comboStyle));
			}
		}

		[Category("Appearance"),
		Description("Whether combo box list is sorted alphabetically."),
		Design.DgtProperty()]
		public bool Sorted
		{
			get
			{
				return sorted;
			}
			set
			{
				this.SetBool("Sorted", ref this.sorted, value);
			}
		}

		[Category("Behavior"),
		Description("The modification time out. This is the maximum period it is expected that a data set action performed by this combo box will take to complete."),
		Design.DgtProperty(),
		DefaultValue(0)]
		public int ModificationTimeOut
		{
			get
			{
				return this.modificationTimeOut;
			}
			set
			{
				SetInt("ModificationTimeOut", ref this.modificationTimeOut, value);
			}
		}

		[Description("The color of the combo box in the period between a modification and receipt of the modification success in the data source. A color index of zero indicates there is no modification color."),
		Design.DgtProperty(),
		Category("Appearance")]
		public DgtColor ModificationColor
		{
			get
			{
				return this.modificationColor;
			}
			set
			{
				this.SetColor("ModificationColor", ref this.modificationColor, value);
			}
		}

		[Category("Behavior"),
		Description("The name of the variable or entity.attribute that is to be edited."),
		Design.DgtProperty(),
		DefaultValue("")]
		public string EditVariable
		{
			get
			{
				// A null or empty name reads as the placeholder unspecified, while the field
				// itself keeps the empty value for copying and serialization.
				if(editVariable != null && editVariable.Length > 0)
				{
					return editVariable;
				}
				else
				{
					return "unspecified";
				}
			}
			set
			{
				SetString("EditVariable", ref editVariable, value);
			}
		}

		[Description("A metascript which determines whether a set request is valid. The script should return non-zero if the set request is valid or zero if the set request is not valid. The set request value can checked by referring to the SetRequest variable."),
		Design.DgtProperty(),
		DefaultValue("RETURN 1;")]
		public Metascript ValidityScript
		{
			get
			{
				return this.validityScript;
			}
			set
			{
				this.SetScript("ValidityScript", ref this.validityScript, value);
			}
		}

		protected override void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("comboStyle", (int) comboStyle);
			info.AddValue("sorted", sorted);
			info.AddValue("modificationTimeOut", modificationTimeOut);
			info.AddValue("modificationColor", (int) modificationColor);
			info.AddValue("editVariable", editVariable);
			info.AddValue("validityScript", validityScript.SourceCode);
		}

		public override void Draw(System.Drawing.Graphics graphics)
		{
			Debug.Assert(graphics != null);

			if(Visible == false)
			{
				return;
			}

			graphics.Transform = Global.ViewMatrix;
			Matrix m = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
			using(GraphicsPath path = (GraphicsPath) grfxPath.Clone())
			{
				path.Transform(m);

				RectangleF rect = path.GetBounds();
				RectangleF rf = Dgt.GetRectangle(rect, 2f);
				// the height of the widget must be the height of the text plus 
				// a 2 pixel overhead around the top to keep the software happy
				int height;
				// Only the always-visible list style uses the full height of the derived
				// rectangle. Other styles collapse to one text line, so a text height of 14 pixels
				// gives an 18 pixel panel whatever the shape's height.
				if(ComboStyle == DgtComboStyle.ListAlwaysVisible)
				{
					height = (int) rf.Height;
				}
				else
				{
					height = RallaVikModel.GetPixelY(TextHeight) + 4;
				}
				RectangleF bounds = new RectangleF(rf.X, rf.Y, rf.Width, height);

				DgtPaint.DrawShadedPanel(graphics, bounds, this.FillStyle.Color, false, PixelIndentFor3D, false);
				SolidBrush textBrush = new SolidBrush(this.LineStyle.LineColor);
				Font f = this.FontStyle.CreateFont();
				// The text is drawn and clipped inside the rectangle that Dgt.GetRectangle derives
				// from the panel, so a long label stays inside the painted box.
				RectangleF boundary = Dgt.GetRectangle(bounds, 2f);
				graphics.SetClip(boundary);
				graphics.DrawString(DrawingLabel, f, textBrush, boundary);
				graphics.ResetClip();
				f.Dispose();
				textBrush.Dispose();
			}
			// This Pop pairs with the Push above and runs only after the using block has disposed
			// the path.
			Global.MatrixStack.Pop();
		}
	}
}
