using System;
using System.Text;
using System.Drawing;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Encapsulate a horizontal alignment int, with typecasting between this type and int.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.TypeConverter(typeof(DgtHorizontalAlignmentConverter))]
	[System.ComponentModel.Category("Appearance")]
	[System.ComponentModel.Description("The horizontal alignment of text with respect to an insertion point.")]
	[System.ComponentModel.DefaultValue(LeftAligned)]	
	[System.ComponentModel.Editor(typeof(DgtHorizontalAlignmentEditor),
		typeof(System.Drawing.Design.UITypeEditor))]
	public struct DgtHorizontalAlignment
	{
		/// <summary>
		/// These fields are built through the implicit int conversion.
		/// </summary>
		public static readonly DgtHorizontalAlignment Center = CenterAligned;

		public static readonly DgtHorizontalAlignment Left = LeftAligned;

		public static readonly DgtHorizontalAlignment Right = RightAligned;

		/// <summary>
		/// The index values match the row order of the editor's list box, which builds an alignment
		/// from SelectedIndex.
		/// </summary>
		public const int CenterAligned = 1;

		public const int LeftAligned = 0;

		public const int RightAligned = 2;

		// alignment index
		private int alignmentIndex;
		/// <summary>
		/// Construct an alignment from a specific index.
		/// </summary>
		/// <param name="index"></param>
		public DgtHorizontalAlignment(int index)
		{
			// There is no range check. ToString and the StringAlignment conversion treat any
			// unknown index as left.
			this.alignmentIndex=index;
		}

		/// <summary>
		/// Allow this to masquerade as an int.
		/// </summary>
		public int Index
		{
			get
			{
				return this.alignmentIndex;
			}
			set
			{
				this.alignmentIndex=value;
			}
		}



		#region Type conversions
		public static implicit operator DgtHorizontalAlignment(int index)
		{
			return new DgtHorizontalAlignment(index);
		}

		public static implicit operator int(DgtHorizontalAlignment DgtHorizontalAlignment)
		{
			return DgtHorizontalAlignment.Index;
		}
		#endregion
		#region To, From String Support
		public override string ToString()
		{
			switch(Index)
			{
				case LeftAligned:
					return "Left Aligned";
				case CenterAligned:
					return "Center Aligned";
				case RightAligned:
					return "Right Aligned";
				default:
					// An unknown index, including -1 from a cleared list selection, displays as
					// left.
					return "Left Aligned";
			}
		}

		/// <summary>
		/// Translate a string 
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static DgtHorizontalAlignment FromString(string value)
		{
			// Spaces are removed and the text is lower-cased, then matched by substring. Example:
			// "Right Aligned" becomes "rightaligned", which gives 2. "left" is tested first, and
			// text matching nothing gives left.
			StringBuilder builder=new StringBuilder(value);
			builder.Replace(" ","");
			string val=builder.ToString().ToLower();

			int index;
			if(val.IndexOf("left")>=0)
				index=LeftAligned;
			else if(val.IndexOf("center")>=0)
				index=CenterAligned;
			else if(val.IndexOf("centre")>=0)
				index=CenterAligned;
			else if(val.IndexOf("right")>=0)
				index=RightAligned;
			else
				index=LeftAligned;
			// Returned through the implicit int conversion.
			return index;
		}
		#endregion
		#region StringAlignment type conversions
		public static implicit operator StringAlignment(DgtHorizontalAlignment alignment)
		{
			switch(alignment.Index)
			{
				case CenterAligned:
					return StringAlignment.Center;
				case RightAligned:
					// Far means right only for left-to-right text.
					return StringAlignment.Far;
				default:
					return StringAlignment.Near;
			}

		}

		public static implicit operator DgtHorizontalAlignment(StringAlignment alignment)
		{
			switch(alignment)
			{
				case StringAlignment.Center:
					return new DgtHorizontalAlignment(CenterAligned);
				case StringAlignment.Far:
					return new DgtHorizontalAlignment(RightAligned);
				default:
					// Near and any other value map to left.
					return new DgtHorizontalAlignment(LeftAligned);
			}

		}
		#endregion
	}

}
