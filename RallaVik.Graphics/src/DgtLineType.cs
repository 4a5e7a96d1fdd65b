namespace RallaVik.Graphics
{
    using System;
    using System.Text;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;

    using RallaVik.Graphics.Design;

    /// <summary>
    /// Represents a dynamic graphic line type.
    /// </summary>
    /// <remarks>
    /// The indexes are the ones stored in dynamic graphic metafiles and equal the GDI+
    /// <see cref="DashStyle"/> values, so a line type converts to and from a dash style directly:
    /// Solid 0, Dash 1, Dot 2, DashDot 3, DashDotDot 4.
    /// </remarks>
    [Serializable]
    [Description("A dynamic graphic metafile line type.")]
    [TypeConverter(typeof(DgtLineTypeConverter))]
    [DefaultValue( DgtLineType.Solid )]
    [Category("Appearance")]
    [Editor(typeof(DgtLineTypeEditor), typeof(UITypeEditor))]
    public struct DgtLineType
    {
        /// <summary>
        /// A continuous line.
        /// </summary>
        public const int Solid      = 0;

        /// <summary>
        /// A dashed line.
        /// </summary>
        public const int Dash       = 1;

        /// <summary>
        /// A dotted line.
        /// </summary>
        public const int Dot        = 2;

        /// <summary>
        /// A line of alternating dashes and dots.
        /// </summary>
        public const int DashDot    = 3;

        /// <summary>
        /// A line of a dash followed by two dots.
        /// </summary>
        public const int DashDotDot = 4;

        private int lineTypeIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index">Index of the line type.</param>
        public DgtLineType(int index) { lineTypeIndex = index; }

        /// <summary>
        /// The index of the line type (see the remarks of the type).
        /// </summary>
        public int Index
        {
            get { return lineTypeIndex; }
            set { lineTypeIndex = value; }
        }

        public static implicit operator DgtLineType( int index ) { return new DgtLineType(index); }

        public static implicit operator int( DgtLineType lineType ) { return lineType.Index; }

        public static explicit operator DgtLineType( DashStyle dashStyle ) { return new DgtLineType((int)dashStyle); }

        public static explicit operator DashStyle( DgtLineType lineType ) { return (DashStyle)lineType.Index; }

        public override string ToString()
        {
            // Unknown indexes print as "Solid", so reading the text back gives 0.
            switch( lineTypeIndex )
            {
                case Dash:
                    return "Dashed";

                case Dot:
                    return "Dotted";

                case DashDot:
                    return "Dash Dot";

                case DashDotDot:
                    return "Dash Dot Dot";

                default:
                    return "Solid";
            }
        }

        public static DgtLineType FromString( string value )
        {
            // Spaces are removed and case is lowered so "Dash Dot" and "dashdot" match alike.
            StringBuilder builder = new StringBuilder( value );
            builder.Replace( " ", "" );
            string compValue = builder.ToString().ToLower();

            int result;
            // "dashdotdot" must be tested before "dashdot", and both before "dash" and "dot".
            if( compValue.IndexOf( "dashdotdot" ) >= 0 )
                result = DgtLineType.DashDotDot;
            else if( compValue.IndexOf( "dashdot" ) >= 0 )
                result = DgtLineType.DashDot;
            else if( compValue.IndexOf( "dash" ) >= 0 )
                result = DgtLineType.Dash;
            else if( compValue.IndexOf( "dot" ) >= 0 )
                result = DgtLineType.Dot;
            else if( compValue.IndexOf( "solid" ) >= 0 )
                result = DgtLineType.Solid;
            else
            {
                // Text that names no line type is read as a number; unparsable text gives Solid.
                if( !int.TryParse( value, out result ) )
                    result = DgtLineType.Solid;
            }

            return (DgtLineType)result;
        }
    }
}
