using System.Drawing;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a single color rectangle in the compact format.
	/// </summary>
	public class CompactSingleColorRectangle : IVisitable
	{
		private PixelColor pixelColor = new PixelColor();
		private byte x;
		private byte y;
		private byte width;
		private byte height;

		/// <summary>
		/// Gets the <see cref="PixelColor"/> used in the rectangle.
		/// </summary>
		public PixelColor PixelColor
		{
			get
			{
				return this.pixelColor;
			}
		}
		/// <summary>
		/// Gets or sets the X position of the rectangle.
		/// </summary>
		public int X
		{
			get
			{
				return this.x;
			}
			set
			{
				// Setters truncate to one byte, so 256 is stored as 0; this form only covers
				// offsets and sizes up to 255.
				this.x = (byte) value;
			}
		}
		/// <summary>
		/// Gets or sets the Y position of the rectangle.
		/// </summary>
		public int Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = (byte) value;
			}
		}
		/// <summary>
		/// Gets or sets the width of the rectangle.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = (byte) value;
			}
		}
		/// <summary>
		/// Gets or sets the height of the rectangle.
		/// </summary>
		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = (byte) value;
			}
		}

		/// <summary>
		/// Gets the rectangle as a <see cref="Rectangle"/> structure.
		/// </summary>
		public Rectangle Rectangle
		{
			get
			{
				// These values are relative to the enclosing update, which adds its own origin
				// when drawing.
				return new Rectangle(this.x, this.y, this.width, this.height);
			}
		}
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (CompactSingleColorRectangle), field))
			{
				// The colour comes before the four single-byte fields, matching the wire layout.
				visitor.ProcessObject(MetaInfo.PIXEL_COLOR, this, this.pixelColor);
				visitor.Process8(MetaInfo.X, ref this.x);
				visitor.Process8(MetaInfo.Y, ref this.y);
				visitor.Process8(MetaInfo.WIDTH, ref this.width);
				visitor.Process8(MetaInfo.HEIGHT, ref this.height);

				visitor.EndType(typeof (CompactSingleColorRectangle), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.pixelColor = new PixelColor();
			this.x = this.y = this.width = this.height = 0;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			CompactSingleColorRectangle copy = new CompactSingleColorRectangle();
			// The copy takes the colour object and Reset gives this prototype a new one, so read
			// results are not overwritten by the next read.
			copy.pixelColor = this.pixelColor;
			copy.x = this.x;
			copy.y = this.y;
			copy.width = this.width;
			copy.height = this.height;
			this.Reset();
			return copy;
		}

		/// <summary>
		/// Sets the parent object. Called before
		/// deserialization, and passes the instance which contains a field in which
		/// this instance is deserialized. 
		/// </summary>
		public void SetParent(object parent)
		{
		}
		#endregion
		#region	Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly ObjectFieldInfo
				PIXEL_COLOR = new ObjectFieldInfo(typeof (CompactSingleColorRectangle), "pixelColor");
			public static readonly MetaFieldInfo
				X = new MetaFieldInfo(typeof (CompactSingleColorRectangle), "x", FieldPurpose.NonSpecific),
				Y = new MetaFieldInfo(typeof (CompactSingleColorRectangle), "y", FieldPurpose.NonSpecific),
				WIDTH = new MetaFieldInfo(typeof (CompactSingleColorRectangle), "width", FieldPurpose.NonSpecific),
				HEIGHT = new MetaFieldInfo(typeof (CompactSingleColorRectangle), "height", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
