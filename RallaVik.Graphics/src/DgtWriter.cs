using System;
using System.IO;
using System.Text;
using System.Collections;

namespace RallaVik.Graphics 
{
	/// <summary>
	/// An object for formatting a set of <see cref="RallaVik.Graphics.IDgtObject"/> objects to print/save.
	/// </summary>
	public class DgtWriter : IComparer
	{
		#region Constructors
		/// <summary>
		/// Constructs a new instance of the DgtWriter class using the StringBuilder to write to.
		/// </summary>
		public DgtWriter(StringBuilder builder)
		{
			this.writer = new StringWriter(builder);
		}

		/// <summary>
		/// Constructs a new instance of the DgtWriter class using the MemoryStream to write to.
		/// </summary>
		public DgtWriter(MemoryStream destination)
		{
			this.writer = new StreamWriter(destination);
		}

		#endregion

		#region Declarations
		private readonly TextWriter writer;
		private Syncfusion.Windows.Forms.Diagram.Group group;
		#endregion
		
		#region Public
		
		/// <summary>
		/// Flushes the output stream.
		/// </summary>
		public void Flush()
		{
			writer.Flush();
		}

		/// <summary>
		/// Writes a line representing the header of a <see cref="RallaVik.Graphics.IDgtObject"/>.
		/// </summary>
		public void WriteHeader(IDgtObject obj)
		{
			// The ID field is written only when defined, giving "type:label:id" or "type:label".
			if (RallaVik.Common.StringTool.IsDefined(obj.ID))
			{
				writer.Write(obj.DgtType + ":" + obj.Label + ":" + obj.ID);
			}
			else
			{
				writer.Write(obj.DgtType + ":" + obj.Label);
			}
			EndLine();
		}

		/// <summary>
		/// Writes a comma-delimited line of integers.
		/// </summary>
		public void Write(params int[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (0 < i)
				{
					writer.Write(",");
				}
				writer.Write(values[i]);
			}
			EndLine();
		}

		/// <summary>
		/// Writes a string, continuing multiple lines with a trailing "\".
		/// </summary>
		public void Write(string text)
		{
			// Each source line is written separately; every line but the last ends with a
			// backslash continuing it.
			if (-1 != text.IndexOf('\n'))
			{
				int start = 0;
				int end = text.Length - 1;
				for (int i = 0; i < text.Length; i++)
				{
					// A line ends at each newline and at the last character, so text without a
					// final newline still flushes its tail.
					if ('\n' == text[i] || i == end)
					{
						int j = i;
						if ('\n' == text[i])
						{
							j--;
						}
						// A CR before LF is dropped, so "a\r\nb" writes "a\" then "b".
						if (0 <= j && '\r' == text[j])
						{ 
							j--;
						}
						// An empty segment writes no text, only the backslash and line ending.
						if (j >= start)
						{
							string line = text.Substring(start, j - start + 1);
							writer.Write(line);
						}
						// No backslash after the final segment; text ending in "\n" still writes a
						// last bare line.
						if (i < end)
						{
							writer.Write('\\');
						}
						EndLine();
						start = i + 1;
					}
				}
			}
			else
			{
				writer.Write(text);
				EndLine();
			}
		}

		/// <summary>
		/// Writes a raw string.
		/// </summary>
		/// <param name="text">The string to write.  A new line will automatically be placed at the end of the string.</param>
		public void WriteRawLine(string text)
		{
			writer.Write(text);
			EndLine();
		}

		/// <summary>
		/// Writes a raw string.
		/// </summary>
		/// <param name="text">The string to write.</param>
		public void WriteRaw(string text)
		{
			writer.Write(text);
		}

		/// <summary>
		/// Writes header, actual, and footer information for a group.
		/// </summary>
		/// <param name="dgtGroup">The group to write.</param>
		public void WriteGroup(DgtGroup dgtGroup)
		{
			try
			{
				dgtGroup.UpdateDerivedGeometry();
				// Compare reads z-order and child index from this field, so it must be set before
				// sorting.
				this.group = dgtGroup;
				
				object[] list = new object[group.ChildCount];
				int i; 
				for (i = 0; i < group.ChildCount; i++)
				{
					list[i] = group.GetChild(i);
				}
						
				Array.Sort(list, this);

				// Sorted by ShapeLayer, so an END SUB GROUP line is written for each layer passed;
				// a layer 3 child after layer 1 writes two.
				int subgroupLayer = 1;	// assumes top group listing is layer 0
				foreach(IDgtObject node in list)
				{
					IDgtStaticObject statNode = node as IDgtStaticObject;
					if (null != statNode) 
					{
						while (subgroupLayer < statNode.ShapeLayer)
						{
							this.Write("END SUB GROUP:");
							subgroupLayer++;
						}
					}
					// Internal objects still move the layer counter but are never saved.
					if (node.Category != DgtCategory.Internal) 
					{
						node.Save(this);
					}
				}
				this.Write("END GROUP:");
				this.group = null;
			}
			catch
			{
				// Cleared on failure so a later Compare cannot use a stale group.
				this.group = null;
				throw;
			}
		}
		#endregion

		#region Private

		private void EndLine()
		{
			// Always LF, regardless of platform line ending.
			writer.Write("\n");
		}

		public int Compare(Object x1, Object x2)
		{
			// First we sort the results numerically by ShapeLayer
			IDgtStaticObject node1 = x1 as IDgtStaticObject;
			IDgtStaticObject node2 = x2 as IDgtStaticObject;
			if (node1 != null && node2 != null && node1.ShapeLayer != node2.ShapeLayer)
			{
				// Static objects order by ShapeLayer ascending; others fall back to z-order and
				// then child index.
				return node1.ShapeLayer - node2.ShapeLayer;
			}

			Syncfusion.Windows.Forms.Diagram.INode nodeA = (Syncfusion.Windows.Forms.Diagram.INode)x1;
			Syncfusion.Windows.Forms.Diagram.INode nodeB = (Syncfusion.Windows.Forms.Diagram.INode)x2;
			int zOffsetA = this.group.GetZOrder(nodeA);
			int zOffsetB = this.group.GetZOrder(nodeB);
			if (zOffsetA != zOffsetB)
			{
				return zOffsetA - zOffsetB;
			}
			return this.group.GetChildIndex(nodeA) - this.group.GetChildIndex(nodeB);
        }
		#endregion
	}
}
