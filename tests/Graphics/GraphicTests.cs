/*
 * Tests loading the sample dynamic-graphics file into a DgtModel, checking the parsed nodes, and
 * rendering the model through a diagram View into a bitmap whose pixel colours are sampled. One
 * test corrupts an object type in a copy of the file and expects the load to report the failure in
 * a modal box, which a timer closes. Another edits properties through type converters, as a
 * property grid would, and checks the new drawing and the Modified flag. SampleFile finds the
 * sample by walking up from the test assembly's folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Graphics;
using Syncfusion.Windows.Forms.Diagram;
using Xunit;
using View = Syncfusion.Windows.Forms.Diagram.View;

namespace RallaVik.Tests.Graphics
{
	/// <summary>
	/// Opening dynamic graphics, drawing them and editing them through the property grid, with
	/// tests/Graphics/sample.dgt: a 512 by 256 white page holding a red rectangle at (16,16)-(112,80),
	/// a green ellipse around (200,48), a blue 6 pixel polyline (16,120)-(240,120)-(240,160), a
	/// yellow triangle around (340,40), the text "Hello" at (300,130), a colour change holding a
	/// magenta rectangle at (16,180)-(80,240) and a text button with a cyan background at
	/// (400,180)-(500,240).
	/// </summary>
	public class GraphicTests
	{
		[Fact]
		public void AHandWrittenDgtLoadsIntoItsClassesAndDrawsItsColours()
		{
			DgtModel model = Load(SampleFile());

			Assert.False(model.LoadFailed);
			Assert.Equal(new SizeF(512, 256), new SizeF(model.Width, model.Height));
			// The node order and type names must match the file's object order exactly.
			Assert.Equal(new[] { "RECTANGLE", "ELLIPSE", "POLYLINE", "POLYGON", "TEXT", "COLOR CHANGE", "TEXT BUTTON" },
				model.Nodes.Cast<IDgtObject>().Select(n => n.DgtType).ToArray());
			DgtRectangle rectangle = model.Nodes.OfType<DgtRectangle>().Single();
			// The corners (16,16)-(112,80) give width 112 - 16 = 96 and height 80 - 16 = 64.
			Assert.Equal(new RectangleF(16, 16, 96, 64), rectangle.Bounds);
			// The magenta rectangle is the colour change's first child, not a top-level node.
			Assert.Equal("magentaBox", ((IDgtObject)model.Nodes.OfType<DgtColorChange>().Single().GetChild(0)).Label);
			Assert.Equal("Hello", model.Nodes.OfType<DgtText>().Single().Text);

			using (Bitmap bitmap = Draw(model))
			{
				// (64,48) is the rectangle's centre: (16+112)/2 and (16+80)/2.
				AssertColour(Color.Red, bitmap, 64, 48);
				// Color.Green is (0,128,0), so pure green is built from its components.
				AssertColour(Color.FromArgb(0, 255, 0), bitmap, 200, 48);
				// (120,120) lies on the first polyline segment, which runs along y = 120.
				AssertColour(Color.Blue, bitmap, 120, 120);
				AssertColour(Color.Yellow, bitmap, 340, 40);
				// (48,210) is the magenta rectangle's centre: (16+80)/2 and (180+240)/2.
				AssertColour(Color.Magenta, bitmap, 48, 210);
				AssertColour(Color.Cyan, bitmap, 412, 200);
				// (480,20) lies outside every shape, so only the page's white shows there.
				AssertColour(Color.White, bitmap, 480, 20);
			}

			// Deleting the only non-visual leaves the drawn shapes alone.
			model.NonVisuals.Add(new DgtColorTable());
			model.NonVisuals.RemoveAt(0);
			// Seven is the number of node types asserted above, so no drawn shape went with the
			// removed non-visual.
			Assert.Equal(7, model.ChildCount);
		}

		[Fact]
		public void AnUnknownObjectTypeReportsTheLoadFailure()
		{
			string path = Path.GetTempFileName();
			try
			{
				// Only the type token of the yellow triangle changes, to one the loader does not
				// know.
				File.WriteAllText(path, File.ReadAllText(SampleFile()).Replace("POLYGON:yellowTriangle", "HEXAGON:yellowTriangle"));
				bool reported = false;
				DgtModel model;
				// A Windows Forms timer ticks on the UI thread, and the modal box pumps messages,
				// so the tick handler runs while Load is still blocked inside the box.
				using (Timer timer = new Timer { Interval = 200 })
				{
					// The load reports the failure in a modal message box, closed here once seen.
					timer.Tick += delegate
					{
						Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Load Failure");
						if (box != null)
						{
							reported = true;
							box.Close();
						}
					};
					timer.Start();
					model = Load(path);
				}
				Assert.True(reported);
				Assert.True(model.LoadFailed);
				// A failed load keeps none of the objects that were read before the failure.
				Assert.Equal(0, model.ChildCount);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void ThePropertyGridChangesColourAndLineTypeOfTheDrawing()
		{
			DgtModel model = Load(SampleFile());
			DgtRectangle rectangle = model.Nodes.OfType<DgtRectangle>().Single();
			DgtPolyline line = model.Nodes.OfType<DgtPolyline>().Single();

			// Filtering on Browsable yields the property list a property grid would show, which
			// hides Bounds.
			PropertyDescriptorCollection properties = TypeDescriptor.GetConverter(rectangle).GetProperties(null, rectangle, new Attribute[] { BrowsableAttribute.Yes });
			Assert.NotNull(properties["FillBackgroundColor"]);
			Assert.Null(properties["Bounds"]);
			SetFromText(properties["FillBackgroundColor"], rectangle, "Blue");
			properties = TypeDescriptor.GetConverter(line).GetProperties(null, line, new Attribute[] { BrowsableAttribute.Yes });
			SetFromText(properties["LineType"], line, "Dotted");

			using (Bitmap bitmap = Draw(model))
			{
				AssertColour(Color.Blue, bitmap, 64, 48);
				// Range(20, 200) samples x = 20 to 219, all on the segment (16,120)-(240,120). A
				// solid line would make all 200 pixels blue, while a dotted one leaves gaps, so
				// the count must fall between 20 and 160.
				int blue = Enumerable.Range(20, 200).Count(x => bitmap.GetPixel(x, 120).ToArgb() == Color.Blue.ToArgb());
				Assert.InRange(blue, 20, 160);
			}
			// The model counts edits made through property descriptors as changes.
			Assert.True(model.Modified);
		}

		private static void SetFromText(PropertyDescriptor property, object component, string text)
		{
			// The value is parsed by the property's own converter, as text typed into a grid cell
			// would be.
			property.SetValue(component, property.Converter.ConvertFromString(text));
		}

		private static DgtModel Load(string path)
		{
			LocalFile file = new LocalFile(path);
			// The file is opened before the model reads from it.
			file.StartFileOpen();
			DgtModel model = new DgtModel();
			model.Load(file);
			return model;
		}

		private static Bitmap Draw(DgtModel model)
		{
			// The view is sized to the page, so the bitmap covers exactly the model's width and
			// height.
			View view = new View { Model = model, Size = new Size((int)model.Width, (int)model.Height), ShowPageBounds = false };
			Bitmap bitmap = new Bitmap(view.Size.Width, view.Size.Height);
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				view.Draw(graphics);
			}
			return bitmap;
		}

		private static void AssertColour(Color expected, Bitmap bitmap, int x, int y)
		{
			Assert.Equal(expected.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
		}

		private static string SampleFile()
		{
			// CodeBase is a URI, and LocalPath turns it into a file path. The loop then climbs
			// parent folders until the repository-relative path exists; if no folder has it,
			// GetDirectoryName eventually returns null and Path.Combine throws.
			string folder = Path.GetDirectoryName(new Uri(typeof(GraphicTests).Assembly.CodeBase).LocalPath);
			while (!File.Exists(Path.Combine(folder, "tests/Graphics/sample.dgt")))
				folder = Path.GetDirectoryName(folder);
			return Path.Combine(folder, "tests/Graphics/sample.dgt");
		}
	}
}
