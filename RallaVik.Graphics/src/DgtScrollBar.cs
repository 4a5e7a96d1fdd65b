/*
 * Defines a scroll bar widget that edits a named variable between the values returned by a low and
 * a high scale metascript, with range, page and line sizes in scroll bar units. Its state travels
 * three ways: GetObjectData and the serialization constructor for .NET serialization, Save and
 * Load for the dgt format, and the copy constructor for Clone. Each of these handles the twelve
 * fields declared here, so all must be updated together when a field is added. Most setters go
 * through the inherited SetBool, SetInt, SetString, SetColor and SetScript helpers, but
 * Orientation and ForegroundColorScript raise their events directly. Draw paints a shaded panel
 * with two outward-pointing arrow heads along the bar's orientation.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Diagram;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Drawing = System.Drawing;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
	[
	Serializable(),	
	DefaultProperty ("ForegroundColorScript"),
	TypeConverterAttribute(typeof(DgtTypeConverter)),
	]
	public class DgtScrollBar : DgtWidget
	{
		public const string DgtTypeName = "SCROLL BAR";

		/// <summary>
		/// Defaults for Range, PageSize and LineSize, in scroll bar units; the DefaultValue
		/// attributes refer to the same constants.
		/// </summary>
		public const int DefaultRange = 100;
		public const int DefaultPageSize = 10;
		public const int DefaultLineSize = 2;

		public enum ScrollBarOrientation {Horizontal, Vertical};
     
		/// <summary>
		/// Kept as assigned; the EditVariable getter substitutes "unspecified" only for null or
		/// empty.
		/// </summary>
		private string editVariable = "unspecified";
		private Metascript foregroundColorScript = "RETURN Black;";
		private ScrollBarOrientation orientation = ScrollBarOrientation.Vertical;
		private int pageSize = DefaultPageSize;
		private int range = DefaultRange;
		private Metascript scaleHighScript = "RETURN 100;";
		private Metascript scaleLowScript = "RETURN 0;";
		private bool defaultFocus;
		private bool tracking;
		private DgtColor outOfRangeColor;
		private int readDelaySeconds;
		private int lineSize = DefaultLineSize;
		
		public DgtScrollBar()
		{
		}

		public DgtScrollBar(Drawing.PointF[] points):  base(points) 
		{
		}

		/// <summary>
		/// Copies every field declared here. foregroundColorScript is assigned as the same
		/// reference, while the scale scripts are assigned from their SourceCode text.
		/// </summary>
		public DgtScrollBar(DgtScrollBar obj):  base(obj) 
		{
			defaultFocus = obj.defaultFocus;
			orientation = obj.orientation;
			range = obj.range;
			pageSize =obj.pageSize;
			lineSize = obj.lineSize;
			tracking = obj.tracking;
			readDelaySeconds = obj.readDelaySeconds;
			outOfRangeColor = obj.outOfRangeColor;
			foregroundColorScript = obj.foregroundColorScript;
			editVariable = obj.editVariable;
			scaleHighScript = obj.scaleHighScript.SourceCode;			
			scaleLowScript = obj.scaleLowScript.SourceCode;			
		}

		/// <summary>
		/// Reads back the keys GetObjectData writes; orientation and outOfRangeColor are read as
		/// integers and cast to their enum types.
		/// </summary>
		protected DgtScrollBar (SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			defaultFocus = info.GetBoolean("defaultFocus");
			orientation = (ScrollBarOrientation) info.GetInt32("orientation");
			range =info.GetInt32("range");
			pageSize =info.GetInt32("pageSize");
			lineSize =info.GetInt32("lineSize");
			tracking =info.GetBoolean("tracking");
			readDelaySeconds =info.GetInt32("readDelaySeconds");
			outOfRangeColor = (DgtColor)info.GetInt32("outOfRangeColor");
			foregroundColorScript = info.GetString("foregroundColorScript");
			editVariable = info.GetString("editVariable");
			scaleHighScript = info.GetString("scaleHighScript");			
			scaleLowScript = info.GetString("scaleLowScript");			
		}

		/// <summary>
		/// Overrides the inherited default to true, so scroll bars are EzEngable by default.
		/// </summary>
		protected override bool DefaultEzEngable
		{
			get {return true;}
		}
		
		///<summary>Whether the widget gets keyboard focus by default</summary> 
		[
		Category ("Behavior"),
		Description ("Whether the widget gets keyboard focus by default."),
		DefaultValue(false),
		DgtProperty()
		]
		public bool DefaultFocus
		{
			get {return defaultFocus;}
			set {SetBool ("DefaultFocus", ref defaultFocus, value);}
		}

		/// <summary>
		/// Whether the scroll bar is vertical or horizontal in orientation.
		/// </summary>
		[
		Category("Appearance"),
		Description("Whether the scroll bar is vertical or horizontal in orientation."),
		DefaultValue(ScrollBarOrientation.Vertical),
		DgtProperty()
		]
		public ScrollBarOrientation Orientation
		{
			get { return orientation;}
			// Unlike the other setters, this one raises the Orientation event on every assignment,
			// including when the value is unchanged.
			set
			{
				object oldValue = orientation;

				orientation = value;

				OnPropertyChanged (new PropertyEventArgs(this, "Orientation", oldValue, orientation));
				
			}
		
		}

		/// <summary>
		/// Whether scroll bar tracks changes to the edit variable as they occur.
		/// </summary>
		[
		Category ("Appearance"),
		Description ("Whether scroll bar tracks changes to the edit variable as they occur."),
		DgtProperty()
		]
		public bool Tracking
		{
			get { return tracking;}
			set { SetBool ("Tracking", ref tracking, value); }
		}

		[
		Category ("Behavior"),
		Description ("An integer value that represents the entire range of possible scroll bar units i.e. 0 through to the range."),
		DefaultValue (DefaultRange),
		DgtProperty()
		]
		public int Range 
		{
			get  {return range;}
			set { SetInt ("Range", ref range, value); }
		}
		
		[
		Category ("Behavior"),
		Description ("The number of scroll bar units that make up a 'page'. This is the amount the scroll bar moves when the user clicks the mouse button in within the scroll bar area but not on the up/down selecters or on the scroll bar."),
		DefaultValue (DefaultPageSize),
		DgtProperty()
		]
		public int PageSize
		{
			get {return pageSize;}
			set {SetInt ("PageSize", ref pageSize, value);}
		}

		[
		Category ("Behavior"),
		Description ("The number of scroll bar units that make up a 'line'. This is the amount the scroll bar moves when the user clicks the mouse button on one of the up/down selectors."),
		DefaultValue (DefaultLineSize),
		DgtProperty()
		]
		public int LineSize
		{
			get {return lineSize;}
			set { SetInt ("LineSize", ref lineSize, value);}
		}

		[
		Category ("Appearance"),
		Description ("The color the scroll bar is displayed in when the edited value is out of the range of the scroll bar."),
		DgtProperty()
		]
		public DgtColor OutOfRangeColor
		{
			get {return outOfRangeColor;}
			set { SetColor ("OutOfRangeColor", ref outOfRangeColor, value); }
		}

		[
		Category ("Behavior"),
		Description ("The time in seconds that the system will wait after detecting an external change in the edited variable before allowing the operator to modify the scroll bar position."),
		DefaultValue (0),
		DgtProperty()
		]
		public int ReadDelaySeconds
		{
			get {return readDelaySeconds;}
			set { SetInt ("ReadDelaySeconds", ref readDelaySeconds, value); }
		}

		[
		Category ("Data"),
		Description ("The name of the variable or entity.attribute that is to be edited by the scroll bar."),
		DefaultValue (""),
		DgtProperty()
		]
		public string EditVariable
		{
			get 
			{
				// Null and empty both read as "unspecified", which is also the text Save writes
				// for them and DrawingLabel shows.
				if(editVariable != null && editVariable.Length > 0)
					return editVariable;
				else
					return "unspecified";
			}

			set {SetString("EditVariable", ref editVariable, value);}
		}

		[
		Description("A metascript which dynamically defines the foreground color of the scroll bar."),
		DefaultValue("RETURN Black;"),
		DgtProperty()
		]
		public Metascript ForegroundColorScript
		{
			get { return foregroundColorScript; }

			set
			{
				object oldValue = foregroundColorScript;	

				foregroundColorScript = value;
				// The line colour is refreshed on every script change so the design view shows the
				// script's colour. It depends on RallaVikModel, which may not be set yet during
				// Load.
				LineStyle.LineColor = Dgt.GetRepresentativeColor (RallaVikModel, foregroundColorScript, DefaultTextColor);
				
				OnPropertyChanged (new PropertyEventArgs(this, "ForegroundColorScript", oldValue, foregroundColorScript));
			}
		}

		[
		Description ("A metascript which determines the maximum value of the edit variable. This affects how the range of the scroll bar is interpreted with respect to the edited value."),
		DefaultValue ("RETURN 100;"),
		DgtProperty()
		]
		public Metascript ScaleHighScript
		{
			get {return scaleHighScript;}

			set 
			{
				SetScript ("ScaleHighScript", ref scaleHighScript, value);
			}
		}
		
		[
		Description("A metascript which determines the minimum value of the edit variable. This affects how the range of the scroll bar is interpreted with respect to the edited value."),
		DefaultValue("RETURN 0;"),
		DgtProperty()
		]
		public Metascript ScaleLowScript
		{
			get {return scaleLowScript;}

			set
			{
				SetScript ("ScaleLowScript", ref scaleLowScript, value);
			}
		}
		
		/// <summary>
		/// Gives the drawn caption, for example "Scroll Bar: unspecified" when no variable is set.
		/// </summary>
		protected override string DrawingLabel
		{
			get { return "Scroll Bar: "+EditVariable;}
		}

		[
		Category ("Misc"),
		Description("The type of dynamic graphic object."),
		DgtProperty() 
		]
		public override string DgtType
		{
			get {return DgtTypeName;}
		}

		public override void Save(DgtWriter writer) 
		{
			writer.WriteHeader(this);
			// Writes eight integers in the order Load reads them as data[4] to data[11]. Booleans
			// are written as 1 or 0 and enums as their integer values, so Horizontal is 0 and
			// Vertical is 1.
			Write(writer, DefaultFocus ? 1 : 0, (int)Orientation, Range, PageSize, LineSize, Tracking ? 1 : 0, ReadDelaySeconds, (int)OutOfRangeColor);

			writer.Write(ForegroundColorScript);
			writer.Write(BackgroundColorScript);
			// Writes through the getter, so an empty edit variable is saved as "unspecified" and
			// reloads as that literal text.
			writer.Write(EditVariable);
			writer.Write(ScaleHighScript);
			writer.Write(ScaleLowScript);
		}

		public override void Load(DgtReader reader) 
		{
			// Twelve integers are read. The whole array goes to Load(data), and this method itself
			// reads only indices 4 to 11.
			int[] data = reader.ReadIntegers(12);

			Load(data);
			
			// Any nonzero value counts as true, matching the 1 or 0 that Save writes.
			DefaultFocus = data[4] != 0;

			Orientation = (ScrollBarOrientation)data[5];
			Range = data[6];
			PageSize = data[7];
			LineSize = data[8];
			Tracking = data[9] != 0;
			ReadDelaySeconds = data[10];
			OutOfRangeColor = (DgtColor)data[11];

			// Assigned through the property so the line colour is recomputed and the event is
			// raised. The scripts below instead have their SourceCode set in place, without a
			// setter helper.
			ForegroundColorScript = (Metascript)reader.ReadString();
			BackgroundColorScript.SourceCode = reader.ReadString();
			EditVariable = reader.ReadString();
			ScaleHighScript.SourceCode = reader.ReadString();
			ScaleLowScript.SourceCode = reader.ReadString();
		}

		public override object Clone()
		{
			return new DgtScrollBar(this);
		}

		/// <summary>
		/// The keys must match the serialization constructor. editVariable is stored raw, so an
		/// empty value round-trips as empty here, unlike in Save.
		/// </summary>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData (info, context);
			info.AddValue("defaultFocus", defaultFocus);
			info.AddValue("orientation", orientation);
			info.AddValue("range",range);
			info.AddValue("pageSize",pageSize);
			info.AddValue("lineSize",lineSize);
			info.AddValue("tracking",tracking);
			info.AddValue("readDelaySeconds",readDelaySeconds);
			info.AddValue("outOfRangeColor", (int)outOfRangeColor);
			info.AddValue("foregroundColorScript", foregroundColorScript.SourceCode);
			info.AddValue("editVariable", editVariable);
			info.AddValue("scaleHighScript", scaleHighScript.SourceCode);	
			info.AddValue("scaleLowScript", scaleLowScript.SourceCode);	
		}

		public override void Draw(System.Drawing.Graphics graphics)
		{			
			// When the object is hidden, nothing is drawn and the matrix stack is left untouched.
			if (Visible)
			{
				graphics.Transform = Global.ViewMatrix;

				// Prepends this object's matrix to the current stack top and returns the combined
				// transform used to place the path; the matching Pop is at the end of the Visible
				// block.
				Matrix concatenated = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
				// The stored path is cloned so that transforming it into drawing coordinates does
				// not change grfxPath itself.
				GraphicsPath path = (GraphicsPath)grfxPath.Clone();

				using (path)
				{
					path.Transform(concatenated);
					Drawing.RectangleF bounds = Dgt.GetRectangle(path.GetBounds(), PixelIndentFor3D);
					
					//draw background
					DgtPaint.DrawShadedPanel(graphics, bounds, FillStyle.Color, false, PixelIndentFor3D, false);

					// now draw the scroll bar graphics
					Drawing.RectangleF innerBounds = Dgt.GetRectangle(bounds, 2f);				
					// The pen comes from LineStyle, whose colour the ForegroundColorScript setter
					// keeps updated.
					Drawing.Pen linePen = LineStyle.CreatePen();
					using (linePen)
					{
						if(Orientation == ScrollBarOrientation.Horizontal)
						{
							float middleY = innerBounds.Top + innerBounds.Height/2.0f;
							// Each arrow is as wide as the bar is tall, but no more than half the
							// width, so on a short bar the two arrows meet in the middle. For
							// example, a 30 by 20 inner area gives arrowWidth = min(20, 15) = 15.
							float arrowWidth = Math.Min(innerBounds.Height, innerBounds.Width/2.0f);
							float arrowRightEdge = innerBounds.Left + arrowWidth;

							// Two lines run from the left-end point to the top and bottom of
							// arrowRightEdge, and a vertical line closes the left-pointing
							// triangle; the right arrow mirrors this from the right edge.
							graphics.DrawLine(linePen, innerBounds.Left, middleY, arrowRightEdge, innerBounds.Top);
							graphics.DrawLine(linePen, innerBounds.Left, middleY, arrowRightEdge, innerBounds.Bottom);
							graphics.DrawLine(linePen, arrowRightEdge, innerBounds.Top, arrowRightEdge, innerBounds.Bottom);

							float arrowLeftEdge = innerBounds.Right - arrowWidth;

							graphics.DrawLine(linePen, innerBounds.Right, middleY, arrowLeftEdge, innerBounds.Top);
							graphics.DrawLine(linePen, innerBounds.Right, middleY, arrowLeftEdge, innerBounds.Bottom);
							graphics.DrawLine(linePen, arrowLeftEdge, innerBounds.Top, arrowLeftEdge, innerBounds.Bottom);
						}
						else
						{
							float middleX = innerBounds.Left + innerBounds.Width/2.0f;
							// The same rule applies on the other axis. For example, a 20 wide, 100
							// tall inner area gives arrowHeight = min(20, 50) = 20, so the up
							// arrow spans Top to Top+20 and the down arrow spans Bottom-20 to
							// Bottom.
							float arrowHeight = Math.Min(innerBounds.Width, innerBounds.Height/2.0f);
							float arrowBottomEdge = innerBounds.Top + arrowHeight;
									
							graphics.DrawLine(linePen, middleX, innerBounds.Top, innerBounds.Left, arrowBottomEdge);
							graphics.DrawLine(linePen, middleX, innerBounds.Top, innerBounds.Right, arrowBottomEdge);
							graphics.DrawLine(linePen, innerBounds.Left, arrowBottomEdge, innerBounds.Right, arrowBottomEdge);

							float arrowTopEdge = innerBounds.Bottom - arrowHeight;

							graphics.DrawLine(linePen, middleX, innerBounds.Bottom, innerBounds.Left, arrowTopEdge);
							graphics.DrawLine(linePen, middleX, innerBounds.Bottom, innerBounds.Right, arrowTopEdge);
							graphics.DrawLine(linePen, innerBounds.Left, arrowTopEdge, innerBounds.Right, arrowTopEdge);
						}
					}					
				}

				Global.MatrixStack.Pop();
			}
		}		
	}
}
