/*
 * Wraps a font name for graphics metafiles, mapping common spellings of Helvetica, Times and
 * Courier onto those three names and defaulting to Helvetica. The constructor, FromString and the
 * conversion from string all normalize the name, while the FontName setter stores its value
 * exactly as given.
 */
using System;
using System.ComponentModel;
using System.Text;

using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	[TypeConverter (typeof (DgtFontConverter))]
	[Description ("A dynamic graphic metafile font.")]
	[Editor (typeof (Design.DgtFontEditor), typeof (System.Drawing.Design.UITypeEditor))]
	[Category ("Appearance")]
	[DefaultValue ("Helvetica")]
	public struct DgtFont
	{
		string fontName;
		public const string Helvetica = "Helvetica";
		public const string Times = "Times";
		public const string Courier = "Courier";

		public DgtFont (string name)
		{
			fontName = CheckFontName (name);
		}

		public string FontName
		{
			// A default-constructed struct has no name, so it reports Helvetica.
			get {return fontName ?? Helvetica;}
			set {fontName = value;}
		}

		public override string ToString ()
		{
			return FontName;
		}

		public static DgtFont FromString (string value)
		{
			return new DgtFont (CheckFontName (value));
		}

		#region CheckFontName
		static string CheckFontName (string name)
		{
			StringBuilder str = new StringBuilder (name);
			// Spaces are removed and case is ignored before substring matching, so "Times New
			// Roman" becomes "timesnewroman" and maps to Times; unmatched names come back
			// unchanged, spaces included.
			str.Replace (" ", "");
			string lower = str.ToString ().ToLower ();
			if (lower.IndexOf ("helv") >= 0) return Helvetica;
			if (lower.IndexOf ("times") >= 0) return Times;
			if (lower.IndexOf ("cour") >= 0) return Courier;
			return name;
		}
		#endregion

		#region Implicit conversion operators

		public static implicit operator DgtFont (string name)
		{
			return new DgtFont (name);
		}

		public static implicit operator string (DgtFont font)
		{
			return font.FontName;
		}
		#endregion
	}
}
