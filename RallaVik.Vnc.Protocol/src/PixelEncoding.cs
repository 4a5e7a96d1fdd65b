using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Used by <see cref="PixelEncodingType"/> to identify which encoding is being
	/// used in the current display update.
	/// </summary>
	public class PixelEncoding : IVisitable
	{
		private uint typeCode;

		/// <summary>
		/// Constructs a new instance of <see cref="PixelEncoding"/>.
		/// </summary>
		public PixelEncoding()
		{
		}
		/// <summary>
		/// Constructs a new instance of <see cref="PixelEncoding"/> reporting a
		/// given encoding type.
		/// </summary>
		public PixelEncoding(PixelEncodingType typeCode)
		{
			this.typeCode = (uint) typeCode;
		}
		/// <summary>
		/// Gets the pixel encoding type.
		/// </summary>
		public PixelEncodingType EncodingType
		{
			get
			{
				// Any 32-bit code is cast through, so an encoding value not in the enum comes back
				// as an unnamed enum value rather than an error.
				return (PixelEncodingType) this.typeCode;
			}
		}

		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (PixelEncoding), field))
			{
				// The encoding is carried as a 32-bit field.
				visitor.Process32(MetaInfo.TYPE_CODE, ref this.typeCode);
				visitor.EndType(typeof (PixelEncoding), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.typeCode = 0;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			PixelEncoding copy = new PixelEncoding();
			copy.typeCode = this.typeCode;
			// The prototype is cleared after copying so the next read starts from code zero.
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
			public static readonly MetaFieldInfo
				TYPE_CODE = new MetaFieldInfo(typeof (PixelEncoding), "typeCode", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
