/*
 * A read-only visitor that prints a field-by-field dump of a visitable object graph, indenting one
 * level per nested type. Output goes to the shared static TextWriter when one is set, otherwise to
 * System.Diagnostics.Trace. The static IsPrinting flag gates the printing, and CheckDebugConfig
 * loads it and an optional output file from AppSettings. The indent level belongs to each
 * instance, while the writer, path and flag are shared by all of them.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Text;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	/// <summary>
	/// Work-alike class of ToolDebugVisitor but with no dependencies on Platform or Tool components.
	/// </summary>
	public class DebugToolVisitor : IVisitor, IDebugPrinter
	{
		#region Constructors
		public DebugToolVisitor()
		{
		}

		public DebugToolVisitor(object context)
		{
			visitationContext = context;
		}
		#endregion Constructors
		#region Accessors
		public object Context
		{
			get { return visitationContext; }
		}

		/// <summary>
		/// Prints whenever called, so callers check IsPrinting first. A writer gets four spaces per
		/// indent level, while Trace gets the level through the static Trace.IndentLevel.
		/// </summary>
		public void Print(string line)
		{
			if (writer != null)
			{
				// Write indent text
				for (int i = 0; i < indent; i++)
					writer.Write("    ");
					
				writer.WriteLine(line);
			}
			else
			{
				Trace.IndentLevel = indent;
				Trace.WriteLine(line);
			}
		}

		public static void Flush()
		{
			if (writer != null)
				writer.Flush();
			else
				Trace.Flush();
		}

		public static bool IsPrinting
		{
			get { return isPrinting; }
			set { isPrinting = value; }
		}

		public static string DebugOutputPath
		{
			get { return debugOutputPath; }

			// Setting the current path again does nothing. A new non-empty path opens a
			// StreamWriter that overwrites the file and becomes the shared writer, while setting
			// the empty string leaves any existing writer in place.
			set
			{
				if (debugOutputPath == value)
					return;

				debugOutputPath = value;

				if (debugOutputPath != string.Empty)
					writer = new StreamWriter(debugOutputPath, false);
			}
		}

		/// <summary>
		/// The file setting is read only when output is active, and environment variables in it are
		/// expanded; with no file, output falls back to Trace unless a writer was already assigned.
		/// </summary>
		public static void CheckDebugConfig()
		{
			isPrinting = AppSettings.GetValue<bool>("DebugOutputActive", false);

			// Check if writing to file, if so then define output path.
			if (isPrinting)
			{
				string debugFile = AppSettings.GetValue<string>("DebugOutputFile", string.Empty);
				if (!String.IsNullOrEmpty(debugFile))
					DebugOutputPath = Environment.ExpandEnvironmentVariables(debugFile);
			}
		}

		/// <summary>
		/// Unlike Print, these static helpers check isPrinting themselves and write without any
		/// indentation.
		/// </summary>
		public static void WriteLine(object text)
		{
			if (isPrinting)
			{
				if (writer != null)
					writer.WriteLine(text.ToString());
				else
					Trace.WriteLine(text.ToString());
			}
		}

		public static void Write(object text)
		{
			if (isPrinting)
			{
				if (writer != null)
					writer.Write(text.ToString());
				else
					Trace.Write(text.ToString());
			}
		}

		public static void WriteLine()
		{
			WriteLine(string.Empty);
		}

		public static TextWriter Writer
		{
			get { return writer; }
			set { writer = value; }
		}

		protected int IndentCount
		{
			get { return indent; }
			set { indent = value; }
		}
		#endregion Accessors
		#region IVisitor Members
		public virtual bool WillWriteToFields
		{
			get { return false; }
		}

		public virtual bool WillReadFromFields
		{
			get { return true; }
		}

		/// <summary>
		/// Returns true and increases the indent even when not printing, so each StartType must be
		/// matched by an EndType to keep the indent balanced.
		/// </summary>
		public virtual bool StartType(Type type, MetaFieldInfo field)
		{
			if (IsPrinting)
			{
				if (field != null)
					Print(type.Name + " " + field.Name + ":");
				else
					Print(type.Name + ":");
			}

			IncreaseIndent();
			return true; // Include this type in the calculation.
		}

		public virtual void EndType(Type type, MetaFieldInfo field)
		{
			DecreaseIndent();
		}

		public virtual void ProcessBoolean(MetaFieldInfo field, ref bool value)
		{
			if (IsPrinting)
				Print("bool " + field.Name + " = " + (value ? "yes" : "no"));
		}

		public virtual void Process8(MetaFieldInfo field, ref byte value)
		{
			if (IsPrinting)
				Print("uint8 " + field.Name + " = " + (int)value + " = " + StringTool.GetHex(value));
		}

		public virtual void Process16(MetaFieldInfo field, ref UInt16 value)
		{
			if (IsPrinting)
				Print("uint16 " + field.Name + " = " + value + " = " + StringTool.GetHex(value));
		}

		public virtual void Process32(MetaFieldInfo field, ref uint value)
		{
			if (IsPrinting)
				Print("uint32 " + field.Name + " = " + value + " = " + StringTool.GetHex(value));
		}

		public virtual void Process64(MetaFieldInfo field, ref ulong value)
		{
			if (IsPrinting)
				Print("uint64 " + field.Name + " = " + value + " = " + StringTool.GetHex(value));
		}

		public virtual void ProcessString(MetaFieldInfo field, ref string value)
		{
			if (IsPrinting)
				Print("string " + field.Name + " = '" + value + "'");
		}

		/// <summary>
		/// Reads the stream's underlying array from index 0 up to Length, ignoring Position. For
		/// example, a 45-byte buffer prints lines for bytes 0-19, 20-39 and 40-44.
		/// </summary>
		public virtual void ProcessBuffer(MetaFieldInfo field, MemoryStream buffer)
		{
			if (IsPrinting)
			{
				// Print buffer in Hex, 20 bytes to a line.
				const int bufferLineSize = 20;
				byte[] data = buffer.GetBuffer();
				StringBuilder builder = new StringBuilder(60);
				int elementIndex, lineEndIndex, byteIndex, bufferIndex;
				byte theByte;

				Print("Buffer " + field.Name + ": " + buffer.Length + " bytes.");
				IncreaseIndent();

				for (elementIndex = 0; elementIndex < buffer.Length; elementIndex += bufferLineSize)
				{
					lineEndIndex = elementIndex + bufferLineSize;
					if (lineEndIndex > buffer.Length)
						lineEndIndex = (int)buffer.Length;

					builder.Length = 0;

					// The inner loop always runs 20 times but skips indices at or past
					// lineEndIndex, so the last line simply holds fewer bytes.
					for (byteIndex = 0; byteIndex < bufferLineSize; ++byteIndex)
					{
						bufferIndex = byteIndex + elementIndex;
						if (bufferIndex < lineEndIndex)
						{
							theByte = data[bufferIndex];
							builder.Append(StringTool.GetHex(theByte));
							builder.Append(' ');
						}
					}

					Print(builder.ToString());
				}

				DecreaseIndent();
			}
		}

		public virtual void ProcessCollection(CollectionFieldInfo field, object parent, IList list)
		{
			if (IsPrinting)
				Print("Collection " + field.Name + ": " + list.Count + " items.");
		}

		/// <summary>
		/// A null reference is printed as null and not visited; otherwise the header is printed and
		/// the object is walked by calling AcceptVisitor with this visitor.
		/// </summary>
		public virtual void ProcessObjectReference(ObjectFieldInfo field, object parent, ref IVisitable visitable)
		{
			// visitable can be null in some serialization overloading situations.
			if (visitable == null)
			{
				if (IsPrinting)
					Print(field.FieldType.Name + " " + field.Name + " = null");

				return;
			}

			if (IsPrinting)
				Print(field.FieldType.Name + " " + field.Name + ":");

			visitable.AcceptVisitor(this, field);
		}

		/// <summary>
		/// Unlike ProcessObjectReference, this prints no header of its own before visiting.
		/// </summary>
		public virtual void ProcessObject(ObjectFieldInfo field, object parent, IVisitable visitable)
		{
			// Visitable can't be null here.
			visitable.AcceptVisitor(this, field);
		}

		public virtual void ProcessDateTime(MetaFieldInfo field, ref DateTime dateTime)
		{
			if (IsPrinting)
				Print("DateTime " + field.Name + " = '" + dateTime + "'");
		}

		/// <summary>
		/// The length bookkeeping has no meaning for a dump, so both of these do nothing.
		/// </summary>
		public virtual void StartSerializationLength(MetaFieldInfo field)
		{
		}

		public virtual void EndSerializationLength(MetaFieldInfo field)
		{
		}
		#endregion IVisitor Members
		#region IDebugPrinter Members
		/// <summary>
		/// The explicit IDebugPrinter members forward to the same instance methods, and IsDebugging
		/// reports the shared static flag.
		/// </summary>
		bool IDebugPrinter.IsDebugging
		{
			get { return isPrinting; }
		}

		void IDebugPrinter.Print(string line)
		{
			Print(line);
		}

		void IDebugPrinter.IncreaseIndent()
		{
			IncreaseIndent();
		}

		void IDebugPrinter.DecreaseIndent()
		{
			DecreaseIndent();
		}
		#endregion IDebugPrinter Members
		#region Protected Methods
		protected void IncreaseIndent()
		{
			indent++;
		}

		protected void DecreaseIndent()
		{
			indent--;
		}
		#endregion Protected Methods
		#region Members
		private int		indent;
		private readonly object visitationContext;

		private static TextWriter writer;
		private static string	debugOutputPath = string.Empty;
		private static bool		isPrinting;
		#endregion Members
	}
}
