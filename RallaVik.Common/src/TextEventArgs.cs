/*
 * Event data pairing a text with a label. The one-argument constructor sets the label to
 * string.Empty rather than null, and both properties can be changed after construction.
 */
using System;

namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for TextEventArgs.
	/// </summary>
	public class TextEventArgs : EventArgs
	{
		private string text;

		private string label;

		public TextEventArgs ( string text )
		{
			label = string.Empty;
			this.text = text;
		}

		public TextEventArgs ( string label, string text )
		{
			this.label = label;
			this.text = text;
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public string Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}
	}
}
