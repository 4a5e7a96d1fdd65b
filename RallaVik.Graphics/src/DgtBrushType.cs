namespace RallaVik.Graphics
{
    using System;
    using System.Text;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Syncfusion.Windows.Forms.Diagram;

    using RallaVik.Graphics.Design;

    /// <summary>
    /// Represents a basic dynamic graphic brush.
    /// </summary>
    /// <remarks>
    /// Dynamic Graphics Toolkit defines 11 simple brush types:
    /// -# Solid Color -- uses specified background color
    /// -# Solid Color -- uses specified foreground color
    /// -# Pattern -- dark grey pattern on background color
    /// -# Pattern -- light grey pattern on background color
    /// -# Pattern -- grey pattern on background color
    /// -# Pattern -- black horizontal lines on white 
    /// -# Pattern -- black vertical lines on white
    /// -# Pattern -- black diagonal lines on white
    /// -# Pattern -- black diagonal lines on grey
    /// -# Pattern -- cross hatch design
    /// -# Pattern -- cross diagonal hatch design
    /// </remarks>
    /// 
    /// <example>
    /// The following is an example of hard-coding a <c>DgtBrushType</c> 
    /// using the constant, 
    /// <code>
    /// brushType = DgtBrushType.BackgroundColorOnly;
    /// </code> 
    /// </example>
    [Serializable]
    [Description("A dynamic graphic metafile brush type.")]
    [TypeConverter(typeof(DgtBrushTypeConverter))]
    [DefaultValue( DgtBrushType.ForegroundColorOnly )]
    [Category("Appearance")]
    [Editor(typeof(DgtBrushTypeEditor), typeof(UITypeEditor))]
    public struct DgtBrushType
    {
        /// <summary>
        /// A simple solid brush which uses the background
        /// color of the associated @ref DgtFillStyle
        /// object to fill an area with a solid color.
        /// </summary>
        public const int BackgroundColorOnly    = 1;

        /// <summary>
        /// A simple solid brush which uses the foreground
        /// color of the associated @ref DgtFillStyle
        /// object to fill an area with a solid color.
        /// </summary>
        public const int ForegroundColorOnly    = 2;

        /// <summary>
        /// A dark grey pattern whose background color is
        /// defined by the background color of the 
        /// associated @ref DgtFillStyle object.
        /// </summary>
        public const int DarkGreyPattern        = 3;

        /// <summary>
        /// A light grey pattern whose background color is
        /// defined by the background color of the 
        /// associated @ref DgtFillStyle object.
        /// </summary>
        public const int LightGreyPattern       = 4;

        /// <summary>
        /// A grey pattern whose background color is
        /// defined by the background color of the 
        /// associated @ref DgtFillStyle object.
        /// </summary>
        public const int GreyPattern            = 5;

        /// <summary>
        /// A pattern of black horizontal lines on a white
        /// background.
        /// </summary>
        public const int HorizontalLinePattern  = 6;

        /// <summary>
        /// A pattern of black vertical lines on a white
        /// background.
        /// </summary>
        public const int VerticalLinePattern    = 7;

        /// <summary>
        /// A pattern of black forward diagonal lines 
        /// on a white background.
        /// </summary>
        public const int ForwardDiagonalLinePattern  = 8;

        /// <summary>
        /// A pattern of black backward diagonal lines 
        /// on a grey background. The background color
        /// is defined by the background color of the
        /// associated @ref DgtFillStyle object.
        /// </summary>
        public const int BackwardDiagonalLinePattern  = 9;

        /// <summary>
        /// A cross-hatching design on a white background.
        /// The background color is defined by the background color of the
        /// associated @ref DgtFillStyle object.
        /// </summary>
        public const int CrossHatchPattern      = 10;

        /// <summary>
        /// A diagonal cross-hatching design on a white background.
        /// The background color is defined by the background color of the
        /// associated @ref DgtFillStyle object.
        /// </summary> 
        public const int DiagonalHatchPattern   = 11;

        /// <summary>
        /// No pattern chosen; filled like an unknown index.
        /// </summary>
        public const int None                   = 0;

        /// <summary>
        /// A solid fill with the background color (the same as BackgroundColorOnly).
        /// </summary>
        public const int Solid                  = BackgroundColorOnly;

        /// <summary>
        /// The older name of <see cref="Solid"/>.
        /// </summary>
        public const int clrnSolid              = Solid;





        private int brushTypeIndex;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index">
        /// Index of the pattern the brush is going to create.
        /// Please see <see cref="Index">Index</see>  for available brush types.
        /// </param>
        public DgtBrushType(int index) {brushTypeIndex = index; }


        /// <summary>
        /// The index of the pattern the brush is going to create. 
        /// </summary>
        /// <remarks>
        /// The following are predefined brush types:
        /// Value | System.Reflection.Constant | Description
        /// ------|----------------------------|---------------------------------------
        /// 1     | @ref BackgroundColorOnly   | Fill object with its background color.
        /// 2     | @ref ForegroundColorOnly   | Fill object with its foreground color.
        /// 3     | @ref DarkGreyPattern       | Use dark grey pattern.
        /// 4     | @ref LightGreyPattern      | Use light grey pattern.
        /// 5     | @ref GreyPattern           | Use grey pattern.
        /// 6     | @ref HorizontalLinePattern | Use horizontal line pattern.
        /// 7     | @ref VerticalLinePattern   | Use vertical line pattern.
        /// 8     | @ref ForwardDiagonalLinePattern    | Use black forward diagonal lines on white.
        /// 9     | @ref BackwardDiagonalLinePattern   | Use black backward diagonal lines on grey.
        /// 10    | @ref CrossHatchPattern     | User cross hatch pattern.
        /// 11    | @ref DiagonalHatchPattern  | Use diagonal cross hatch pattern.
        /// 
        /// \image html bricktypes.jpg
        /// 
        /// </remarks>
        public int Index
        {
            get { return brushTypeIndex; }
            set { brushTypeIndex = value; }
        }

        public void SetStyle( FillStyle style, Color foreground, Color background )
        {
            // Only the color and a solid type are ever set; every pattern index falls back to a
            // solid fill of either the background or the foreground color.
            switch( brushTypeIndex )
            {
                case BackgroundColorOnly:
                    style.Color = background;
                    style.Type = FillStyleType.Solid;
                    break;

                case ForegroundColorOnly:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case DarkGreyPattern:
                    style.Color = background;
                    style.Type = FillStyleType.Solid;
                    break;

                case LightGreyPattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case GreyPattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case HorizontalLinePattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case VerticalLinePattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case ForwardDiagonalLinePattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case BackwardDiagonalLinePattern:
                    style.Color = background;
                    style.Type = FillStyleType.Solid;
                    break;

                case CrossHatchPattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                case DiagonalHatchPattern:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;

                // Indexes outside 1 to 11 fill with the foreground color here, while the
                // BackgroundStyle overload uses the background color.
                default:
                    style.Color = foreground;
                    style.Type = FillStyleType.Solid;
                    break;
            }
        }

        public void SetStyle( BackgroundStyle style, Color foreground, Color background )
        {
            // The style type is always set to Empty for every index, so only the chosen color is
            // carried over.
            switch( brushTypeIndex )
            {
                case  BackgroundColorOnly:
                    style.Color = background;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case ForegroundColorOnly:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case DarkGreyPattern:
                    style.Color = background;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case LightGreyPattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case GreyPattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case HorizontalLinePattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case VerticalLinePattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case ForwardDiagonalLinePattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case BackwardDiagonalLinePattern:
                    style.Color = background;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case CrossHatchPattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                case DiagonalHatchPattern:
                    style.Color = foreground;
                    style.Type = BackgroundStyleType.Empty;
                    break;

                // Unknown indexes take the background color, which differs from the FillStyle
                // overload.
                default:
                    style.Color = background;
                    style.Type = BackgroundStyleType.Empty;
                    break;
            }
        }


        /// <summary>
        /// Converts an integer value to a <c>DgtBrushType</c>.
        /// </summary>
        /// <param name="index">
        /// An integer with value from 1 to 11.
        /// </param>
        public static implicit operator DgtBrushType( int index ) { return new DgtBrushType(index); }

        /// <summary>
        /// Converts a <c>DgtBrushType</c> to its integer index.
        /// </summary>
        /// <param name="DgtBrushType"> 
        /// A brush type.
        /// </param>
        public static implicit operator int( DgtBrushType DgtBrushType ) { return DgtBrushType.Index; }


        

        
        /// <summary>
        /// Converts a brush type to a readable string.
        /// </summary>
        /// <returns>The string value of the brush type.</returns>
        /// <seealso cref="DgtBrushType.FromString(string)">DgtBrushType.FromString</seealso>
        public override string ToString()
        {
            // Each text here must still be matched by FromString; for example "Forward Diagonal
            // Pattern" becomes "forwarddiagonalpattern" and hits the "forwarddiagonal" test.
            switch( brushTypeIndex )
            {
                case BackgroundColorOnly:
                    return "Background Color";

                case ForegroundColorOnly:
                    return "Foreground Color";

                case DarkGreyPattern:
                    return "Dark Grey Pattern";

                case LightGreyPattern:
                    return "Light Grey Pattern";

                case GreyPattern:
                    return "Grey Pattern";

                case HorizontalLinePattern:
                    return "Horizontal Line Pattern";

                case VerticalLinePattern:
                    return "Vertical Line Pattern";

                case ForwardDiagonalLinePattern:
                    return "Forward Diagonal Pattern";

                case BackwardDiagonalLinePattern:
                    return "Backward Diagonal Pattern";

                case CrossHatchPattern:
                    return "Cross Hatch Pattern";

                case DiagonalHatchPattern:
                    return "Diagonal Hatch Pattern";

                // Unknown indexes print as "Background Color", so reading the text back gives 1
                // and the original index is lost.
                default:
                    return "Background Color";
            }
        }



        /// <summary>
        /// Converts a string back to a <see cref="DgtBrushType">DgtBrushType</see>.
        /// </summary>
        /// <param name="value">
        /// The string representation of a dynamic graphic brush type. For example, you
        /// can use "Grey Pattern" to create an instance of the type, DgtBrushType.GreyPattern.
        /// </param>
        /// <returns>A DgtBrushType.</returns>
        /// <seealso cref="DgtBrushType.ToString()">DgtBrushType.ToString</seealso>
        public static DgtBrushType FromString( string value )
        {
            // Spaces are removed and case is lowered so "Dark Grey Pattern" and "darkgreypattern"
            // match alike.
            StringBuilder builder = new StringBuilder( value );
            builder.Replace( " ", "" );
            string compValue = builder.ToString().ToLower();

            int result;
            // Tests are substring tests checked in order: "darkgrey" and "lightgrey" must come
            // before "grey", or both would resolve to GreyPattern.
            if( compValue.IndexOf( "backgroundcolor" ) >= 0 )
                result = DgtBrushType.BackgroundColorOnly;
            else if( compValue.IndexOf( "foregroundcolor" ) >= 0 )
                result = DgtBrushType.ForegroundColorOnly;
            else if( compValue.IndexOf( "darkgrey" ) >= 0 )
                result = DgtBrushType.DarkGreyPattern;
            else if( compValue.IndexOf( "lightgrey" ) >= 0 )
                result = DgtBrushType.LightGreyPattern;
            else if( compValue.IndexOf( "grey" ) >= 0 )
                result = DgtBrushType.GreyPattern;
            else if( compValue.IndexOf( "horizontalline" ) >= 0 )
                result = DgtBrushType.HorizontalLinePattern;
            else if( compValue.IndexOf( "verticalline" ) >= 0 )
                result = DgtBrushType.VerticalLinePattern;
            else if( compValue.IndexOf( "forwarddiagonal" ) >= 0 )
                result = DgtBrushType.ForwardDiagonalLinePattern;
            else if( compValue.IndexOf( "backwarddiagonal" ) >= 0 )
                result = DgtBrushType.BackwardDiagonalLinePattern;
            else if( compValue.IndexOf( "crosshatch" ) >= 0 )
                result = DgtBrushType.CrossHatchPattern;
            else if( compValue.IndexOf( "diagonalhatch" ) >= 0 )
                result = DgtBrushType.DiagonalHatchPattern;
            else
            {
                // Text that names no pattern is read as a number, so "7" gives 7 and an
                // out-of-range number is kept as is; unparsable or null text gives
                // BackgroundColorOnly.
                try { result = int.Parse( value ); }
                catch(Exception) { result = DgtBrushType.BackgroundColorOnly; }
            }

            return (DgtBrushType)result;
        }
    }
}
