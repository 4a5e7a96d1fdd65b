using System;

using RallaVik.Serialization;

using System.Drawing;

namespace RallaVik.Vnc.Protocol
{
    /// <summary>
    /// Describes how pixel bytes map to colour components. Only true-colour formats can be decoded
    /// by GetColor.
    /// </summary>
    public class PixelFormat : IVisitable
    {
        #region Internal Type Member Info class
        internal class MetaInfo
        {
            public MetaInfo()
            {
            }
            public static readonly MetaFieldInfo
                BITS_PER_PIXEL = new MetaFieldInfo(typeof(PixelFormat), "bitsPerPixel"),
                DEPTH = new MetaFieldInfo(typeof(PixelFormat), "depth"),
                BIG_ENDIAN = new MetaFieldInfo(typeof(PixelFormat), "bigEndian"),
                TRUE_COLOR = new MetaFieldInfo(typeof(PixelFormat), "trueColor"),
                RED_MAX = new MetaFieldInfo(typeof(PixelFormat), "redMax"),
                GREEN_MAX = new MetaFieldInfo(typeof(PixelFormat), "greenMax"),
                BLUE_MAX = new MetaFieldInfo(typeof(PixelFormat), "blueMax"),
                RED_SHIFT = new MetaFieldInfo(typeof(PixelFormat), "redShift"),
                GREEN_SHIFT = new MetaFieldInfo(typeof(PixelFormat), "greenShift"),
                BLUE_SHIFT = new MetaFieldInfo(typeof(PixelFormat), "blueShift"),
                PADDING1 = new MetaFieldInfo(typeof(PixelFormat), "padding1"),
                PADDING2 = new MetaFieldInfo(typeof(PixelFormat), "padding2"),
                PADDING3 = new MetaFieldInfo(typeof(PixelFormat), "padding3");
        }
        #endregion
        #region Member Variables

        /// <summary>
        /// The int setters below truncate to the field width. For example, BitsPerPixel = 256
        /// stores 0, and RedMax = 65536 stores 0.
        /// </summary>
        private byte bitsPerPixel, depth;
        private bool bigEndian, trueColor;
        private ushort redMax, greenMax, blueMax;
        private byte redShift, greenShift, blueShift;
        private byte padding1, padding2, padding3;
        #endregion

        #region Public members

        public int BitsPerPixel
        {
            get
            {
                return bitsPerPixel;
            }
            set
            {
                bitsPerPixel = (byte) value;
            }
        }

        /// <summary>
        /// Integer division: 12 bits gives 1 and 24 gives 3. GetColor rejects 3.
        /// </summary>
        public int BytesPerPixel
        {
            get
            {
                return BitsPerPixel / 8;
            }
        }
        public int Depth
        {
            get
            {
                return depth;
            }
            set
            {
                depth = (byte)value;
            }
        }
        public bool BigEndian
        {
            get
            {
                return bigEndian;
            }
            set
            {
                bigEndian = value;
            }
        }
        public bool TrueColor
        {
            get
            {
                return trueColor;
            }
            set
            {
                trueColor = value;
            }
        }
        public int RedMax
        {
            get
            {
                return redMax;
            }
            set
            {
                redMax = (ushort) value;
            }
        }
        public int BlueMax
        {
            get
            {
                return blueMax;
            }
            set
            {
                blueMax = (ushort)value;
            }
        }
        public int GreenMax
        {
            get
            {
                return greenMax;
            }
            set
            {
                greenMax = (ushort)value;
            }
        }
        public int RedShift
        {
            get
            {
                return redShift;
            }
            set
            {
                redShift = (byte)value;
            }
        }
        public int GreenShift
        {
            get
            {
                return greenShift;
            }
            set
            {
                greenShift = (byte)value;
            }
        }
        public int BlueShift
        {
            get
            {
                return blueShift;
            }
            set
            {
                blueShift = (byte)value;
            }
        }

        /// <summary>
        /// length must be 1, 2 or 4, otherwise RfbException is thrown. offset + length must lie
        /// inside pixelData. A format that is not true colour throws NotImplementedException.
        /// </summary>
        public Color GetColor(byte[] pixelData, int offset, int length)
        {
            int pixelValue;

            // Put all the bytes together.

            if(length == 1)
                pixelValue = pixelData[offset];
            else if (length == 2)
            {
                // Big-endian puts the first byte in the high bits. Bytes 0x12, 0x34 give 0x1234,
                // while little-endian gives 0x3412.
                if (this.BigEndian)
                {
                    pixelValue = pixelData[offset] << 8;
                    pixelValue |= pixelData[offset + 1];
                }
                else
                {
                    pixelValue = pixelData[offset + 1] << 8;
                    pixelValue |= pixelData[offset];
                }
            }
            else if(length == 4)
            {
                if(this.BigEndian)
                {
                    // A first byte of 0x80 or more makes pixelValue negative. The arithmetic shift
                    // then sign-extends, but the mask with a non-negative max strips those bits.
                    pixelValue = pixelData[offset] << 24;
                    pixelValue |= pixelData[offset + 1] << 16;
                    pixelValue |= pixelData[offset + 2] << 8;
                    pixelValue |= pixelData[offset + 3];
                }
                else
                {
                    pixelValue = pixelData[offset + 3] << 24;
                    pixelValue |= pixelData[offset + 2] << 16;
                    pixelValue |= pixelData[offset + 1] << 8;
                    pixelValue |= pixelData[offset];
                }
            }
            else
                throw new RfbException("An individual pixel data length of " + length + " bytes is not supported.");

            // ">>" binds tighter than "&", so each line is (pixelValue >> shift) & max. The result
            // always lies in 0..max.
            if(this.TrueColor)
            {
                // Extract the individual colors
                int red = (pixelValue >> this.RedShift & this.RedMax);
                int blue = (pixelValue >> this.BlueShift & this.BlueMax);
                int green = (pixelValue >> this.GreenShift & this.GreenMax);

                // Convert them to the proper range
                red = ScaleComponent(red, RedMax);
                // Each component ends up in 0..255, which Color.FromArgb requires. Alpha is left
                // at 255.
                blue = ScaleComponent(blue, BlueMax);
                green = ScaleComponent(green, GreenMax);

                return Color.FromArgb(red, green, blue);
            }
            else
                throw new NotImplementedException("Pixel colors based on a lookup table are not implemented.");
        }

        /// <summary>
        /// Maps 0..max linearly onto 0..255. With max 31 and value 16 the result is 16 * 255 / 31 =
        /// 131. With max 255 the value is unchanged. The largest product, 65535 * 255, still fits
        /// in int.
        /// </summary>
        private static int ScaleComponent(int value, int max)
        {
            // A zero max would divide by zero, so the component is taken as 0.
            if (max <= 0)
                return 0;
            return value * 255 / max;
        }
        #endregion

        #region IVisitable and ITypeSerializer Methods
        /// <summary>
        /// Call order fixes the order of the fields for the visitor. The three padding bytes are
        /// processed so they keep their positions after blueShift.
        /// </summary>
        public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (!visitor.StartType(typeof(PixelFormat), field))
                return;

            visitor.Process8(MetaInfo.BITS_PER_PIXEL, ref bitsPerPixel);
            visitor.Process8(MetaInfo.DEPTH, ref depth);
            visitor.ProcessBoolean(MetaInfo.BIG_ENDIAN, ref bigEndian);
            visitor.ProcessBoolean(MetaInfo.TRUE_COLOR, ref trueColor);
            visitor.Process16(MetaInfo.RED_MAX, ref redMax);
            visitor.Process16(MetaInfo.GREEN_MAX, ref greenMax);
            visitor.Process16(MetaInfo.BLUE_MAX, ref blueMax);
            visitor.Process8(MetaInfo.RED_SHIFT, ref redShift);
            visitor.Process8(MetaInfo.GREEN_SHIFT, ref greenShift);
            visitor.Process8(MetaInfo.BLUE_SHIFT, ref blueShift);
            visitor.Process8(MetaInfo.PADDING1, ref padding1);
            visitor.Process8(MetaInfo.PADDING2, ref padding2);
            visitor.Process8(MetaInfo.PADDING3, ref padding3);

            visitor.EndType(typeof(PixelFormat), field);
        }
        public virtual void Reset()
        {
            bitsPerPixel = 0;
            depth = 0;
            bigEndian = false;
            trueColor = false;
            redMax = 0;
            greenMax = 0;
            blueMax = 0;
            redShift = 0;
            greenShift = 0;
            blueShift = 0;
            padding1 = 0;
            padding2 = 0;
            padding3 = 0;
        }
        /// <summary>
        /// Copies every field into a new instance, then resets this one. The returned object holds
        /// the values; this instance is left zeroed for reuse.
        /// </summary>
        public virtual IVisitable ConstructFromThisPrototype()
        {
            PixelFormat format = new PixelFormat();
            format.bitsPerPixel = bitsPerPixel;
            format.depth = depth;
            format.bigEndian = bigEndian;
            format.trueColor = trueColor;
            format.redMax = redMax;
            format.greenMax = greenMax;
            format.blueMax = blueMax;
            format.redShift = redShift;
            format.greenShift = greenShift;
            format.blueShift = blueShift;
            format.padding1 = padding1;
            format.padding2 = padding2;
            format.padding3 = padding3;
            Reset();

            return format;
        }
        public void SetParent(System.Object parent)
        {
        }

        #endregion
    }
}
