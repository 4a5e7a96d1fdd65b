/*
 * Represents a metafile color as an integer index into a fixed palette of sixteen entries, 0 to
 * 15, and converts between that index, System.Drawing colors and display names. Implicit
 * conversions to and from int let constants such as DgtColor.Red stand wherever a DgtColor is
 * expected. GetColor and GetDgtColor map index to RGB and back by exact ARGB match, while ToString
 * and FromString map names both ways. Indices outside the palette survive the name round trip as
 * plain digits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    /// <summary>
    /// The DefaultValue of Black (index 0) is what the property grid treats as unchanged; the
    /// editor and converter attributes supply the picker and string conversion at design time.
    /// </summary>
    [Serializable]
    [DefaultValue(DgtColor.Black)]
    [Editor(typeof(DgtColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(DgtColorConverter))]
    [Category("Appearance")]
    [Description("A dynamic graphic metafile color.")]
    public struct DgtColor
    {
        #region Standard Colors

        /// <summary>
        /// GetColor, GetDgtColor, FromString and ToString each map exactly these sixteen indices,
        /// and IsStandardColor relies on them running contiguously from Black to Magenta.
        /// </summary>
        public const int Black = 0;
        public const int White = 1;
        public const int HalfRed = 2;
        public const int HalfGreen = 3;
        public const int HalfBlue = 4;
        public const int HalfYellow = 5;
        public const int HalfCyan = 6;
        public const int HalfMagenta = 7;
        public const int Grey = 8;
        public const int DarkGrey = 9;
        public const int Red = 10;
        public const int Green = 11;
        public const int Blue = 12;
        public const int Yellow = 13;
        public const int Cyan = 14;
        public const int Magenta = 15;

        /// <summary>
        /// Other names used for palette entries.
        /// </summary>
        public const int clrnBlack = Black;
        public const int clrnWhite = White;
        /// <summary>
        /// Aliases share their target's index, so GetColor and ToString cannot tell them apart; for
        /// example Silver prints as "Grey".
        /// </summary>
        public const int Gray = Grey;
        public const int Silver = Grey;
        public const int Lightgreen = Green;
        public const int RallaVikGreen = HalfGreen;
        public const int BrightBlue = Blue;
        /// <summary>
        /// Color10 equals Red's index, so its ToString gives "Red".
        /// </summary>
        public const int Color10 = 10;

        #endregion //Standard Colors

        /// <summary>
        /// IsInvalid treats every index at or below this value as invalid, not only -1, and
        /// GetDgtColor returns it for any unmatched RGB.
        /// </summary>
        public const int InvalidColor = -1;

        /// <summary>
        /// No color: the value FromString gives for an unknown name.
        /// </summary>
        public const int None = InvalidColor;

        #region Colors

        /// <summary>
        /// Color.FromArgb with three components gives alpha 255, which matters because IsSameColor
        /// compares the full ARGB value.
        /// </summary>
        public static readonly Color BlackColor = Color.FromArgb(0, 0, 0);
        public static readonly Color WhiteColor = Color.FromArgb(255, 255, 255);
        public static readonly Color HalfRedColor = Color.FromArgb(200, 0, 0);
        public static readonly Color HalfGreenColor = Color.FromArgb(0, 200, 0);
        public static readonly Color HalfBlueColor = Color.FromArgb(0, 0, 200);
        public static readonly Color HalfYellowColor = Color.FromArgb(255, 200, 0);
        public static readonly Color HalfCyanColor = Color.FromArgb(0, 150, 255);
        public static readonly Color HalfMagentaColor = Color.FromArgb(150, 0, 150);
        public static readonly Color GreyColor = Color.FromArgb(200, 200, 200);
        public static readonly Color DarkGreyColor = Color.FromArgb(100, 100, 100);
        public static readonly Color RedColor = Color.FromArgb(255, 0, 0);
        public static readonly Color GreenColor = Color.FromArgb(0, 255, 0);
        public static readonly Color BlueColor = Color.FromArgb(0, 0, 255);
        public static readonly Color YellowColor = Color.FromArgb(255, 255, 0);
        public static readonly Color CyanColor = Color.FromArgb(0, 255, 255);
        public static readonly Color MagentaColor = Color.FromArgb(255, 0, 255);

        #endregion //Colors

        /// <summary>
        /// The only state; any int is accepted, including values outside the palette.
        /// </summary>
        int colorIndex;

        public DgtColor(int index)
        {
            colorIndex = index;
        }

        #region Public Methods

        public int Index
        {
            get => colorIndex;
            set => colorIndex = value;
        }

        /// <summary>
        /// Example: index -5 is invalid, while index 20 is neither invalid nor standard, so both
        /// checks are needed to spot an unknown color.
        /// </summary>
        public bool IsInvalid => colorIndex <= InvalidColor;
        public bool IsStandardColor => colorIndex >= Black && colorIndex <= Magenta;
        /// <summary>
        /// These conversions let palette constants be assigned to DgtColor properties, and let
        /// FromString return its int result directly.
        /// </summary>
        public static implicit operator DgtColor(int index) => new DgtColor(index);
        public static implicit operator int(DgtColor dgtColor) => dgtColor.Index;

        /// <summary>
        /// Returns a System.Drawing.Color object corresponding to the color index value.
        /// </summary>
        public Color GetColor()
        {
            // Invalid and out-of-range indices fall to the default branch, so the returned color
            // alone cannot tell them from a real Magenta.
            switch (Index)
            {
                case Black: return BlackColor;
                case White: return WhiteColor;
                case HalfRed: return HalfRedColor;
                case HalfGreen: return HalfGreenColor;
                case HalfBlue: return HalfBlueColor;
                case HalfYellow: return HalfYellowColor;
                case HalfCyan: return HalfCyanColor;
                case HalfMagenta: return HalfMagentaColor;
                case Grey: return GreyColor;
                case DarkGrey: return DarkGreyColor;
                case Red: return RedColor;
                case Green: return GreenColor;
                case Blue: return BlueColor;
                case Yellow: return YellowColor;
                case Cyan: return CyanColor;
                case Magenta: return MagentaColor;
                default: return MagentaColor; // Invalid colors appear in magenta.
            }
        }

        public static DgtColor GetDgtColor(Color color)
        {
            int colorIndex;

            // Matching is exact on ARGB, so Color.FromArgb(254, 0, 0) or a semi-transparent red
            // yields InvalidColor rather than the nearest entry.
            if (IsSameColor(color, BlackColor)) colorIndex = Black;
            else if (IsSameColor(color, WhiteColor)) colorIndex = White;
            else if (IsSameColor(color, HalfRedColor)) colorIndex = HalfRed;
            else if (IsSameColor(color, HalfGreenColor)) colorIndex = HalfGreen;
            else if (IsSameColor(color, HalfBlueColor)) colorIndex = HalfBlue;
            else if (IsSameColor(color, HalfYellowColor)) colorIndex = HalfYellow;
            else if (IsSameColor(color, HalfCyanColor)) colorIndex = HalfCyan;
            else if (IsSameColor(color, HalfMagentaColor)) colorIndex = HalfMagenta;
            else if (IsSameColor(color, GreyColor)) colorIndex = Grey;
            else if (IsSameColor(color, DarkGreyColor)) colorIndex = DarkGrey;
            else if (IsSameColor(color, RedColor)) colorIndex = Red;
            else if (IsSameColor(color, GreenColor)) colorIndex = Green;
            else if (IsSameColor(color, BlueColor)) colorIndex = Blue;
            else if (IsSameColor(color, YellowColor)) colorIndex = Yellow;
            else if (IsSameColor(color, CyanColor)) colorIndex = Cyan;
            else if (IsSameColor(color, MagentaColor)) colorIndex = Magenta;
            else colorIndex = InvalidColor;

            DgtColor dgtColor = new DgtColor {Index = colorIndex };
            return dgtColor;
        }

        /// <summary>
        /// ToArgb packs alpha and RGB into one int, so a named color and an unnamed one with the
        /// same components compare equal, which Color's own equality does not do.
        /// </summary>
        public static bool IsSameColor(Color color1, Color color2) => color1.ToArgb() == color2.ToArgb();

        /// <summary>
        /// Converts a string form of a standard color name to a DgtColor instance.
        /// </summary>
        public static DgtColor FromString(string value)
        {
            // Spaces are removed and case lowered, so "Half Red" as written by ToString and
            // "HALFRED" both match "halfred".
            var stripped = new System.Text.StringBuilder(value);
            stripped.Replace(" ", "");
            string color = stripped.ToString().ToLower();

            int colorIndex;
            // Names are checked first; any other text is parsed as an integer from the original
            // value, so "12" gives Blue while "1 2" gives InvalidColor because the parse sees the
            // inner space.
            if (color == "black") colorIndex = Black;
            else if (color == "white") colorIndex = White;
            else if (color == "halfred") colorIndex = HalfRed;
            else if (color == "halfgreen") colorIndex = HalfGreen;
            else if (color == "halfblue") colorIndex = HalfBlue;
            else if (color == "halfyellow") colorIndex = HalfYellow;
            else if (color == "halfcyan") colorIndex = HalfCyan;
            else if (color == "halfmagenta") colorIndex = HalfMagenta;
            else if (color == "grey") colorIndex = Grey;
            else if (color == "darkgrey") colorIndex = DarkGrey;
            else if (color == "red") colorIndex = Red;
            else if (color == "green") colorIndex = Green;
            else if (color == "blue") colorIndex = Blue;
            else if (color == "yellow") colorIndex = Yellow;
            else if (color == "cyan") colorIndex = Cyan;
            else if (color == "magenta") colorIndex = Magenta;
            else if (!int.TryParse(value, out colorIndex)) colorIndex = InvalidColor;

            return colorIndex;
        }

        public override string ToString()
        {
            // Multi-word names keep their spaces for display because FromString strips them when
            // reading back; any index not listed prints as its digits, which FromString parses
            // back to the same index.
            if (Index == Black) return "Black";
            if (Index == White) return "White";
            if (Index == HalfRed) return "Half Red";
            if (Index == HalfGreen) return "Half Green";
            if (Index == HalfBlue) return "Half Blue";
            if (Index == HalfYellow) return "Half Yellow";
            if (Index == HalfCyan) return "Half Cyan";
            if (Index == HalfMagenta) return "Half Magenta";
            if (Index == Grey) return "Grey";
            if (Index == DarkGrey) return "Dark Grey";
            if (Index == Red) return "Red";
            if (Index == Green) return "Green";
            if (Index == Blue) return "Blue";
            if (Index == Yellow) return "Yellow";
            if (Index == Cyan) return "Cyan";
            if (Index == Magenta) return "Magenta";

            return Index.ToString();
        }

        #endregion
    }
}
