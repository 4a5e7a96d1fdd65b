/*
 * Defines a check-box widget whose checked state, check and uncheck actions and disabled state are
 * held as four metascripts, plus a label and two delay values. This state travels through three
 * parallel paths that must stay in step: the copy constructor behind Clone, the binary Save/Load
 * pair, and the GetObjectData/serialization-constructor pair keyed by field name. Draw paints a
 * shaded panel, puts a square check button at the left and clips the label into the remaining
 * width. It pushes a matrix onto the global stack before drawing and pops it afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	[Serializable]
	[DefaultProperty("CheckScript"), TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))]
	public class DgtCheckBox : DgtTextWidget
	{
		public const string DgtTypeName = "CHECK BOX";
		private RallaVik.Script.Metascript checkScript = "RETURN;";
		private RallaVik.Script.Metascript disableScript = "RETURN 0;";
		private RallaVik.Script.Metascript isCheckedScript = "RETURN 0;";
		private int readDelaySeconds;
		private string textLabel = "Label";
		private RallaVik.Script.Metascript uncheckScript = "RETURN;";
		private int writeDelaySeconds;
	
		public DgtCheckBox()
			: base()
		{
		}

		public DgtCheckBox(PointF[] points)
			: base(points)
		{
		}

		public DgtCheckBox(DgtCheckBox obj)
			: base(obj)
		{
			this.readDelaySeconds = obj.readDelaySeconds;
			this.writeDelaySeconds = obj.writeDelaySeconds;
			this.textLabel = obj.textLabel;
			// Scripts are assigned from their SourceCode text through Metascript's conversion from
			// string, rather than from the original's Metascript references.
			this.isCheckedScript = obj.isCheckedScript.SourceCode;
			this.checkScript = obj.checkScript.SourceCode;
			this.uncheckScript = obj.uncheckScript.SourceCode;
			this.disableScript = obj.disableScript.SourceCode;
		}

		/// <summary>
		/// Key names must match those written by GetObjectData; a missing key makes the
		/// SerializationInfo getters throw.
		/// </summary>
		protected DgtCheckBox(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.readDelaySeconds = info.GetInt32("readDelaySeconds");
			this.writeDelaySeconds = info.GetInt32("writeDelaySeconds");
			this.textLabel = info.GetString("textLabel");
			this.isCheckedScript = info.GetString("isCheckedScript");
			this.checkScript = info.GetString("checkScript");
			this.uncheckScript = info.GetString("uncheckScript");
			this.disableScript = info.GetString("disableScript");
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
		Description("The time in seconds that the system will wait after detecting an external change in the widget's status before allowing the operator to modify the widget state."),
		DefaultValue(0)]
		public int ReadDelaySeconds
		{
			get
			{
				return this.readDelaySeconds;
			}
			set
			{
				this.SetInt("ReadDelaySeconds", ref readDelaySeconds, value);
			}
		}

		[Category("Behavior"),
		Design.DgtProperty(),
		Description("The time in seconds that the system will wait after the operator has made a change to the widget before updating the widget with the current entity value status. This feature is available as it takes some finite time for a set request to succeed."),
		DefaultValue(0)]
		public int WriteDelaySeconds
		{
			get
			{
				return this.writeDelaySeconds;
			}
			set
			{
				this.SetInt("WriteDelaySeconds", ref this.writeDelaySeconds, value);
			}
		}

		[Category("Appearance"),
		Design.DgtProperty(),
		Description("The text label to be displayed on the widget."),
		DefaultValue("")]
		public string TextLabel
		{
			get
			{
				// A label that StringTool.IsDefined rejects is reported as an empty string, and
				// DrawingLabel passes that on to the drawing code.
				if (RallaVik.Common.StringTool.IsDefined(this.textLabel))
				{
					return this.textLabel;
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.SetString("TextLabel", ref this.textLabel, value);
			}
		}

		[Design.DgtProperty(),
		Description("A metascript which determines whether the widget is displayed as checked or unchecked. The script should return non-zero to show a checked state and zero for an un-checked state."),
		DefaultValue("RETURN 0;")]
		public RallaVik.Script.Metascript IsCheckedScript
		{
			get
			{
				return this.isCheckedScript;
			}
			set
			{
				this.SetScript("IsCheckedScript", ref this.isCheckedScript, value);
			}
		}

		[Design.DgtProperty(),
		Description("A metascript that performs an action that will result in the widget changing to a checked state i.e. will result in the IsChecked script returning non-zero."),
		DefaultValue("RETURN;")]
		public RallaVik.Script.Metascript CheckScript
		{
			get
			{
				return this.checkScript;
			}
			set
			{
				this.SetScript("CheckScript", ref checkScript, value);
			}
		}

		[Design.DgtProperty(),
		Description("A metascript that performs an action that will result in the widget changing to an un-checked state i.e. will result in the IsChecked script returning zero."),
		DefaultValue("RETURN;")]
		public RallaVik.Script.Metascript UncheckScript
		{
			get
			{
				return this.uncheckScript;
			}
			set
			{
				this.SetScript("UncheckScript", ref this.uncheckScript, value);
			}
		}

		[Design.DgtProperty(),
		Description("A metascript which determines whether the widget is disabled. The script should return non-zero to disable the widget and zero to enable the widget."),
		DefaultValue("RETURN 0;")]
		public RallaVik.Script.Metascript DisableScript
		{
			get
			{
				return this.disableScript;
			}
			set
			{
				this.SetScript("DisableScript", ref this.disableScript, value);
			}
		}

		protected override string DrawingLabel
		{
			get
			{
				return TextLabel;
			}
		}

		[Design.DgtProperty(),
		Description("The type of dynamic graphic object."),
		Category("Misc")]
		public override string DgtType
		{
			get
			{
				return DgtTypeName;
			}
		}

		public override void Save (DgtWriter writer)
		{
			Debug.Assert(writer != null);

			// The write order is a file format: header, the two delay integers through the base
			// Write, base string data, then the label and the scripts in the order IsChecked,
			// Check, Uncheck, Disable. Load must read in exactly this order.
			writer.WriteHeader(this);

			// Values
			this.Write(
				writer,
				this.ReadDelaySeconds,
				this.WriteDelaySeconds
							);
			WriteBaseStringData(writer);

			writer.Write(this.TextLabel);
			writer.Write(this.IsCheckedScript);
			writer.Write(this.CheckScript);
			writer.Write(this.UncheckScript);
			writer.Write(this.DisableScript);
		}

		public override void Load (DgtReader reader)
		{
			Debug.Assert(reader != null);

			// Twelve integers are read and handed to the base Load; indices 10 and 11 are this
			// widget's read and write delays, the two values Save passed to Write.
			int[] data = reader.ReadIntegers(12);
			Load(data);
			this.ReadDelaySeconds = data[10];
			this.WriteDelaySeconds = data[11];
			ReadBaseStringData(reader);

			this.TextLabel = reader.ReadString();
			// Source text is assigned onto the existing Metascript objects rather than through the
			// property setters, so SetScript is not invoked for these values.
			this.IsCheckedScript.SourceCode = reader.ReadString();
			this.CheckScript.SourceCode = reader.ReadString();
			this.UncheckScript.SourceCode = reader.ReadString();
			this.DisableScript.SourceCode = reader.ReadString();
		}

		public override object Clone ()
		{
			return new DgtCheckBox(this);
		}

		protected override void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("readDelaySeconds", this.readDelaySeconds);
			info.AddValue("writeDelaySeconds", this.writeDelaySeconds);
			info.AddValue("textLabel", this.textLabel);

			// Scripts are stored as source text, and the deserialization constructor turns them
			// back into Metascript through the string conversion.
			info.AddValue("isCheckedScript", this.isCheckedScript.SourceCode);
			info.AddValue("checkScript", this.checkScript.SourceCode);
			info.AddValue("uncheckScript", this.uncheckScript.SourceCode);
			info.AddValue("disableScript", this.disableScript.SourceCode);
		}

		public override void Draw(System.Drawing.Graphics graphics)
		{
			Debug.Assert(graphics != null);

			// Returning before the Push keeps the matrix stack balanced, because the Pop only runs
			// on the drawing path.
			if(Visible == false)
			{
				return;
			}
			graphics.Transform = Global.ViewMatrix;

			Matrix m = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
			// The stored path is cloned because GraphicsPath.Transform changes the path in place;
			// transforming grfxPath itself would pile the matrix up on every redraw.
			using(GraphicsPath path = (GraphicsPath) grfxPath.Clone())
			{
				path.Transform(m);
				RectangleF rf = Dgt.GetRectangle(path.GetBounds(), PixelIndentFor3D);
				DgtPaint.DrawShadedPanel(graphics, rf, this.FillStyle.Color, false, PixelIndentFor3D, false);

				SolidBrush textBrush = new SolidBrush(this.LineStyle.LineColor);
				Font f = this.FontStyle.CreateFont();

				RectangleF boundary = Dgt.GetRectangle(rf, 2f);
				// A square at the left, with side equal to the smaller dimension of the rectangle
				// derived from rf, is kept for the button, and the text gets the rest. For a 100
				// by 20 boundary, side is 20, and the text rectangle starts 20 pixels in with
				// width 80.
				float side = Math.Min(boundary.Height, boundary.Width);
				RectangleF rectText = new RectangleF(boundary.X + side, boundary.Y, boundary.Width - side, boundary.Height);

				StringFormat format = new StringFormat(StringFormat.GenericDefault);
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				
				// Clipping to the text rectangle keeps a long label from spilling over the button
				// square.
				graphics.SetClip(rectText);
				graphics.DrawString(this.DrawingLabel, f, textBrush, rectText, format);
				graphics.ResetClip();

				// The button matches the text height in pixels, is capped at the square's side and
				// is centred in the square. With side 20 and a text height of 14, the leftover 6
				// gives an offset of 3, so a 14 by 14 button sits at X+3, Y+3.
				float buttonSide = RallaVikModel.GetPixelY(TextHeight);
				if(buttonSide > side)
				{
					buttonSide = side;
				}
				float spaceLeftover = side - buttonSide;
				float halfSpace = spaceLeftover / 2;

				RectangleF rectButton = new RectangleF(boundary.X + halfSpace, boundary.Y + halfSpace, buttonSide, buttonSide);
				DrawCheckButton(graphics, rectButton);
				f.Dispose();
				textBrush.Dispose();
			}
			Global.MatrixStack.Pop();
		}

		/// <summary>
		/// Draws the button as a shaded panel in the fill colour with an indent of 2 and true as
		/// the fourth argument, where the background panel passes false. Derived widgets can
		/// override this to change the button's look.
		/// </summary>
		protected virtual void DrawCheckButton(System.Drawing.Graphics graphics, RectangleF buttonArea)
		{
			DgtPaint.DrawShadedPanel(graphics, buttonArea, this.FillStyle.Color, true, 2f, false);
		}
	}
}
