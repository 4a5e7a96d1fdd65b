/*
 * Wraps an integer index for one of four vertical text alignments and converts it to and from
 * display strings, plain integers and the StringAlignment values used for drawing. The index is
 * never checked for range, and any value outside 1 to 3 reads as base aligned. Bottom and base
 * alignment both become StringAlignment.Far, and Far converts back to base, so bottom alignment
 * does not survive a round trip through StringAlignment.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using Syncfusion.Windows.Forms;

namespace RallaVik.Graphics
{
	#region DgtVerticalAlignment
	
	/// <summary>
	/// The vertical alignment of text with respect to an insertion point.
	/// </summary>
	[TypeConverter(typeof(Design.DgtVerticalAlignmentConverter))]
	[DefaultValue(DgtVerticalAlignment.BaseAligned)]
	[Category("Appearance")]
	[Description("The vertical alignment of text with respect to an insertion point.")]
	[Editor(typeof(Design.DgtVerticalAlignmentEditor), typeof(UITypeEditor))]
	[Serializable]
	public struct DgtVerticalAlignment
	{
		/// <summary>
		/// These are set through the implicit conversion from int.
		/// </summary>
		public static readonly DgtVerticalAlignment Base = BaseAligned;
		public static readonly DgtVerticalAlignment Bottom = BottomAligned;
		public static readonly DgtVerticalAlignment Center = CenterAligned;
		public static readonly DgtVerticalAlignment Top = TopAligned;

		public const int BaseAligned = 0;	
		public const int BottomAligned = 1;
		public const int CenterAligned = 2;
		public const int TopAligned = 3;

		private int alignmentIndex;
		
		public DgtVerticalAlignment(int index)
		{
			alignmentIndex = index;
		}
		
		public int Index
		{
			get
			{
				return alignmentIndex;
			}
			set
			{
				alignmentIndex = value;
			}
		}
		
		public override string ToString()
		{
			switch (Index)
			{
				case BottomAligned:
					return "Bottom Aligned";
					
				case CenterAligned:
					return "Center Aligned";
					
				case TopAligned:
					return "Top Aligned";
					
				default:
					return "Base Aligned";
					
			}
		}
		
		/// <summary>
		/// Spaces are removed and the text is lowercased before substring tests run in a fixed
		/// order, so "Top Aligned" becomes "topaligned" and gives TopAligned, while text containing
		/// "base" gives BaseAligned even if it also names another alignment; unmatched text falls
		/// back to BaseAligned.
		/// </summary>
		public static DgtVerticalAlignment FromString(string value)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(value);
			sb.Replace(" ", "");
			string str = sb.ToString().ToLower();
			int index;
			if (str.IndexOf("base") >= 0)
			{
				index = BaseAligned;
			}
			else if (str.IndexOf("bottom") >= 0)
			{
				index = BottomAligned;
			}
			else if (str.IndexOf("center") >= 0)
			{
				index = CenterAligned;
			}
			else if (str.IndexOf("centre") >= 0)
			{
				index = CenterAligned;
			}
			else if (str.IndexOf("top") >= 0)
			{
				index = TopAligned;
			}
			else
			{
				index = BaseAligned;
			}
			return index;
		}
		
		public static implicit operator DgtVerticalAlignment(int index)
		{
			return new DgtVerticalAlignment(index);
		}
		
		public static implicit operator int(DgtVerticalAlignment DgtVerticalAlignment)
		{
			return DgtVerticalAlignment.Index;
		}
		
		/// <summary>
		/// Base and bottom alignment both map to Far.
		/// </summary>
		public static implicit operator StringAlignment(DgtVerticalAlignment alignment)
		{
			switch (alignment.Index)
			{
				case BottomAligned:
					return StringAlignment.Far;
					
				case CenterAligned:
					return StringAlignment.Center;
					
				case TopAligned:
					return StringAlignment.Near;
					
				default:
					return StringAlignment.Far;
					
			}
		}
		
		/// <summary>
		/// Far is taken as base alignment, never as bottom.
		/// </summary>
		public static implicit operator DgtVerticalAlignment(StringAlignment alignment)
		{
			switch (alignment)
			{
				case StringAlignment.Far:
					return new DgtVerticalAlignment(BaseAligned);
					
				case StringAlignment.Center:
					return new DgtVerticalAlignment(CenterAligned);
					
				case StringAlignment.Near:
					return new DgtVerticalAlignment(TopAligned);
					
				default:
					// this should never happen because enums only have those three values
					return new DgtVerticalAlignment(BaseAligned);
					
			}
		}
	}
	
	#endregion
}
