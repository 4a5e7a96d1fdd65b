using System;
using System.Drawing;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a single rectangle of up to 16x16 pixels in a Hextile display.
	/// </summary>
	public class HextileSubRectangle : IVisitable
	{
		/// <summary>
		/// A shared colour used when a sub-rectangle carries none, so drawing never dereferences a
		/// null colour.
		/// </summary>
		private static readonly PixelColor DefaultPixelColor = new PixelColor();

		private PixelColor pixelColor;
		private byte xAndYPosition;
		private byte widthAndHeight;

		private HextileRectangle parent;

		/// <summary>
		/// Gets or sets the <see cref="PixelColor"/>.
		/// </summary>
		public PixelColor PixelColor
		{
			get
			{
				return this.pixelColor;
			}
			set
			{
				this.pixelColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the X offset of this rectangle within the tile.
		/// </summary>
		public int X
		{
			get
			{
				// X sits in the high nibble and Y in the low one, so each is 0 to 15; 0x3A gives
				// X=3, Y=10.
				return this.xAndYPosition >> 4;
			}
			set
			{
				// Only the low four bits of the value survive the shift into a byte, and the Y
				// bits are kept.
				this.xAndYPosition = (byte) ((value << 4) | this.Y);
			}
		}

		/// <summary>
		/// Gets or sets the Y offset of this rectangle within the tile.
		/// </summary>
		public int Y
		{
			get
			{
				return this.xAndYPosition & 0xf;
			}
			set
			{
				this.xAndYPosition = (byte) ((value & 0xf) | (this.X << 4));
			}
		}

		/// <summary>
		/// Gets or sets the width of the rectangle.
		/// </summary>
		public int Width
		{
			get
			{
				// Sizes are stored minus one, so a nibble of 0 to 15 covers 1 to 16 pixels; 0xF0
				// gives width 16, height 1.
				return (this.widthAndHeight >> 4)+1;
			}
			set
			{
				// Setting a size of 0 or more than 16 does not fit the nibble and corrupts the
				// other half.
				this.widthAndHeight = (byte) (((value-1) << 4) | (this.Height-1));
			}
		}

		/// <summary>
		/// Gets or sets the height of the rectangle.
		/// </summary>
		public int Height
		{
			get
			{
				return (this.widthAndHeight & 0xf)+1;
			}
			set
			{
				this.widthAndHeight = (byte) (((this.Width-1) << 4) | (value-1));
			}
		}

		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			// These sub-rectangles can only be read; writing throws before anything is visited.
			if (visitor.WillReadFromFields)
			{
				throw new NotSupportedException("Serializing existing HextileSubRectangle packets is not supported.");
			}
			if (visitor.StartType(typeof (HextileSubRectangle), field))
			{
				// The parent's flag decides whether each sub-rectangle carries its own colour;
				// otherwise the colour stays null and the default is used when drawing.
				if (this.Parent.SubRectanglesAreColored)
				{
					// A fresh colour per sub-rectangle, so colours already read are not
					// overwritten by the next one.
					this.pixelColor = new PixelColor();
					visitor.ProcessObject(MetaInfo.PIXEL_COLOR, this, this.pixelColor);
				}
				visitor.Process8(MetaInfo.X_AND_Y, ref this.xAndYPosition);
				visitor.Process8(MetaInfo.WIDTH_AND_HEIGHT, ref this.widthAndHeight);

				// The visitor is assumed to also be a debug printer; another visitor type makes
				// this cast throw.
				if (((IDebugPrinter) visitor).IsDebugging)
				{
					((IDebugPrinter) visitor).Print("Sub rectangle: X=" + this.X + " Y=" + this.Y + " W=" + this.Width + " H=" + this.Height);
				}

				visitor.EndType(typeof (HextileSubRectangle), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.pixelColor = null;
			this.xAndYPosition = 0;
			this.widthAndHeight = 0;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			HextileSubRectangle copy = new HextileSubRectangle();
			copy.pixelColor = this.pixelColor;
			copy.xAndYPosition = this.xAndYPosition;
			copy.widthAndHeight = this.widthAndHeight;
			this.Reset();
			return copy;
		}

		/// <summary>
		/// Sets the parent object. Called before
		/// deserialization, and passes the instance which contains a field in which
		/// this instance is deserialized. 
		/// </summary>
		public void SetParent(object parentRectangle)
		{
			// The parent must be set before reading, since reading checks the parent's colour
			// flag.
			this.Parent = (HextileRectangle) parentRectangle;
		}
		#endregion
		/// <summary>
		/// Gets the parent rectangle.
		/// </summary>
		public HextileRectangle Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
			}
		}
		/// <summary>
		/// Outputs the rectangle to a given frame buffer. As each instance refers to a
		/// position relative to its parent rectangle, the parent's full update position
		/// is required.
		/// </summary>
		public void DisplayUpdate(IFrameBuffer output, Rectangle tileArea)
		{
			Color actualColor = this.pixelColor != null ? this.pixelColor.Color : DefaultPixelColor.Color;

			// A sub-rectangle must fit inside its tile; at X=12 with width 5 in a 16-pixel tile,
			// 17 exceeds 16 and the update is refused.
			if (this.X + this.Width > tileArea.Width || this.Y + this.Height > tileArea.Height)
			{
				throw new VncException("A sub-rectangle has exceeded the bounds of its parent tile.");
			}
			Rectangle update = new Rectangle(tileArea.X + this.X, tileArea.Y + this.Y, this.Width, this.Height);

			output.FillRectangle(actualColor, update);
		}
		#region Nested type meta information

		/// <summary>
		/// Provides specialized runtime type information, enabling the publication
		/// of serialization settings for the fields in the class.
		/// </summary>
		internal class MetaInfo
		{
			public static readonly ObjectFieldInfo
				PIXEL_COLOR = new ObjectFieldInfo(typeof (HextileSubRectangle), "pixelColor");
			public static readonly MetaFieldInfo
				X_AND_Y = new MetaFieldInfo(typeof (HextileSubRectangle), "xAndY", FieldPurpose.NonSpecific),
				WIDTH_AND_HEIGHT = new MetaFieldInfo(typeof (HextileSubRectangle), "widthAndHeight", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
