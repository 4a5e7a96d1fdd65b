// Stand-in for Syncfusion Windows Forms XPMenus: ImageExt, the image of a bar item. In a .resx it is
// written as the image file's bytes (mimetype application/x-microsoft.net.object.bytearray.base64,
// type "Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt, Syncfusion.Shared").
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    [Serializable]
    [TypeConverter(typeof(ImageExtConverter))]
    public class ImageExt
    {
        public ImageExt(Image image)
        {
            Image = image;
        }

        public Image Image { get; }
    }

    public class ImageExtConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            byte[] bytes = value as byte[];
            return bytes != null ? new ImageExt(Image.FromStream(new MemoryStream(bytes))) : base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>How a bar item is drawn (looks only).</summary>
    public enum PaintStyle { Default, ImageOnly, TextOnly, ImageAndText }
}
