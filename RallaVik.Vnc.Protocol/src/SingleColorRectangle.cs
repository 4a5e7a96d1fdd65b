using System.Drawing;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a single color rectangle.
	/// </summary>
	public class SingleColorRectangle : IVisitable
	{
		private PixelColor pixelColor = new PixelColor();
		private ushort x;
		private ushort y;
		private ushort width;
		private ushort height;

		/// <summary>
		/// Gets the <see cref="PixelColor"/> of the rectangle.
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
				// Setters truncate to 16 bits, so 65536 is stored as 0 and negative values wrap.
				this.x = (ushort) value;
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
				this.y = (ushort) value;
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
				this.width = (ushort) value;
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
				this.height = (ushort) value;
			}
		}

		/// <summary>
		/// Gets the rectangle as a <see cref="Rectangle"/> structure.
		/// </summary>
		public Rectangle Rectangle
		{
			get
			{
				// Position and size are absolute 16-bit values, unlike the compact form whose
				// values are offsets.
				return new Rectangle(this.x, this.y, this.width, this.height);
			}
		}

		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (SingleColorRectangle), field))
			{
				// The colour is read before the position and size, matching the field order on the
				// wire.
				visitor.ProcessObject(MetaInfo.PIXEL_COLOR, this, this.pixelColor);
				visitor.Process16(MetaInfo.X, ref this.x);
				visitor.Process16(MetaInfo.Y, ref this.y);
				visitor.Process16(MetaInfo.WIDTH, ref this.width);
				visitor.Process16(MetaInfo.HEIGHT, ref this.height);

				visitor.EndType(typeof (SingleColorRectangle), field);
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
			SingleColorRectangle copy = new SingleColorRectangle();
			// The copy takes the same colour object, and Reset then gives this prototype a new
			// one, so the two never share a colour afterwards.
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
		#region Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly ObjectFieldInfo
				PIXEL_COLOR = new ObjectFieldInfo(typeof (SingleColorRectangle), "pixelColor");
			public static readonly MetaFieldInfo
				X = new MetaFieldInfo(typeof (SingleColorRectangle), "x", FieldPurpose.NonSpecific),
				Y = new MetaFieldInfo(typeof (SingleColorRectangle), "y", FieldPurpose.NonSpecific),
				WIDTH = new MetaFieldInfo(typeof (SingleColorRectangle), "width", FieldPurpose.NonSpecific),
				HEIGHT = new MetaFieldInfo(typeof (SingleColorRectangle), "height", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
