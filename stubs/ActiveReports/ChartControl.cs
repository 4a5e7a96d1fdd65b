// Stand-in for DataDynamics ActiveReports: ChartControl, drawn as a simple bar chart of its data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// A bar chart: the first column of each row of DataSource is the category, every numeric
    /// column a series of bars.
    /// </summary>
    public class ChartControl : ARControl
    {
        private static readonly Color[] SeriesColors = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod };

        public ChartControl()
        {
            Width = 3f;
            Height = 2f;
            Title = string.Empty;
        }

        public string Title { get; set; }

        [Browsable(false)]
        public object DataSource { get; set; }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            ImageItem item = new ImageItem();
            item.Bounds = bounds;
            item.Image = Draw(bounds.Size);
            page.Items.Add(item);
        }

        private Bitmap Draw(SizeF inches)
        {
            List<string> categories = new List<string>();
            List<string> series = new List<string>();
            List<double[]> values = new List<double[]>();
            PropertyDescriptorCollection columns = null;
            foreach (object row in ReportRun.Rows(DataSource))
            {
                if (columns == null)
                {
                    columns = TypeDescriptor.GetProperties(row);
                    for (int i = 1; i < columns.Count; i++)
                    {
                        if (IsNumeric(columns[i].PropertyType))
                        {
                            series.Add(columns[i].Name);
                        }
                    }
                }
                categories.Add(Convert.ToString(columns.Count > 0 ? columns[0].GetValue(row) : null, CultureInfo.CurrentCulture));
                double[] rowValues = new double[series.Count];
                for (int s = 0; s < series.Count; s++)
                {
                    object value = columns[series[s]].GetValue(row);
                    rowValues[s] = value == null || value is DBNull ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                values.Add(rowValues);
            }

            Bitmap bitmap = new Bitmap(Math.Max(1, (int)(inches.Width * 96)), Math.Max(1, (int)(inches.Height * 96)));
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font("Arial", 8f))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                g.DrawString(Title, font, Brushes.Black, 4, 2);
                Rectangle plot = new Rectangle(30, 18, bitmap.Width - 36, bitmap.Height - 36);
                g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                double max = 0;
                foreach (double[] rowValues in values)
                {
                    foreach (double value in rowValues)
                    {
                        max = Math.Max(max, value);
                    }
                }
                if (values.Count == 0 || series.Count == 0 || max <= 0 || plot.Width <= 0 || plot.Height <= 0)
                {
                    return bitmap;
                }
                g.DrawString(max.ToString("G4", CultureInfo.CurrentCulture), font, Brushes.Black, 0, plot.Top);
                float slot = (float)plot.Width / values.Count;
                float bar = slot * 0.8f / series.Count;
                for (int c = 0; c < values.Count; c++)
                {
                    for (int s = 0; s < series.Count; s++)
                    {
                        float height = (float)(values[c][s] / max * plot.Height);
                        using (Brush brush = new SolidBrush(SeriesColors[s % SeriesColors.Length]))
                        {
                            g.FillRectangle(brush, plot.Left + c * slot + slot * 0.1f + s * bar, plot.Bottom - height, bar, height);
                        }
                    }
                    g.DrawString(categories[c], font, Brushes.Black, plot.Left + c * slot, plot.Bottom + 2);
                }
            }
            return bitmap;
        }

        private static bool IsNumeric(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal)
                || type == typeof(double) || type == typeof(float);
        }
    }
}
