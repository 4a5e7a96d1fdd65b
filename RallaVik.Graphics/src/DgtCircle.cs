using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// This is the dynamic graphic's type used to draw circles: an ellipse drawn by the circle
	/// tool, whose two radii start out equal. It is saved and loaded like an ellipse under its
	/// own type name.
	/// </summary>
	[Serializable, TypeConverter (typeof (DgtTypeConverter))]
	public class DgtCircle : DgtEllipse, IDgtStaticObject
	{
		/// <summary>The type name written for circles.</summary>
		public const string DgtTypeName = "CIRCLE";

		/// <summary>Instantiates a new <code>DgtCircle</code>.</summary>
		public DgtCircle ()
		{
		}

		/// <summary>
		/// Instantiates a new <code>DgtCircle</code> in the rectangle spanned by the points.
		/// </summary>
		/// <param name="points">The corners of the bounding square.</param>
		public DgtCircle (PointF[] points) : base (Dgt.GetRectangle (points))
		{
		}

		/// <summary>
		/// Instantiates a new <code>DgtCircle</code> as a copy of another.
		/// </summary>
		public DgtCircle (DgtCircle obj) : base (obj)
		{
		}

		/// <summary>
		/// Instantiates a new <code>DgtCircle</code>.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		protected DgtCircle (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
		}

		/// <summary>Same as <code>DgtCircle.DgtTypeName</code>.</summary>
		[Category ("Misc")]
		[Description ("The type of dynamic graphic object.")]
		[DgtProperty]
		public new string DgtType
		{
			get
			{
				return DgtTypeName;
			}
		}

		/// <summary>Clones this object.</summary>
		/// <returns>The clone of this object.</returns>
		public override object Clone ()
		{
			return new DgtCircle (this);
		}
	}
}
