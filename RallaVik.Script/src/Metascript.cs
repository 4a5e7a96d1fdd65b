/*
 * Wraps script source text as a serializable value that converts implicitly to and from string, so
 * either form can be assigned, and decides whether the script counts as defined. A static
 * licensing flag sits alongside it and is shared by every instance.
 */
using System;
using System.Xml.Serialization;
using RallaVik.Common;
using System.ComponentModel;
using System.Drawing.Design;

namespace RallaVik.Script
{
	[Serializable()]
	[Category("Scripts")]
	[Editor(typeof(MetascriptTypeEditor), typeof(UITypeEditor))]
	public class Metascript
	{
		public const string Extension = ".ms";
		private string sourceCode = string.Empty;
		private static bool licensedForSaves = false;
		
		public Metascript()
		{
		}

		public Metascript(string code)
		{
			sourceCode = code;
		}

		public static bool LicensedForSaves { get { return licensedForSaves; } set { licensedForSaves = value; }}

		public string SourceCode
		{
			get { return sourceCode; }
			set { sourceCode = value; }
		}

		public static implicit operator Metascript(string code)
		{
			return new Metascript(code);
		}

		public static implicit operator string(Metascript script)
		{
			return script.SourceCode;
		}

		public override string ToString()
		{
			return this.SourceCode;
		}

		/// <summary>
		/// Needs both the shared defined-text check and at least one semicolon, so "x = 1" gives
		/// false while "x = 1;" gives true.
		/// </summary>
		public bool IsDefined()
		{
			if (!SourceCode.IsDefined())
				return false;

			if (SourceCode.IndexOf(";") < 0)
				return false;

			return true;
		}
	}
}
