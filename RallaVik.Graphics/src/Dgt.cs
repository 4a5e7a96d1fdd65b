using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Common;
using RallaVik.Script;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Summary description for Dgt.
	/// </summary>
	public class Dgt
	{
		#region Public Constants

		/// <summary>
		/// The maximum ViewBox length in virtual device coordinate (VDC) units.
		/// The maximum also applies to the horizontal and vertical dimensions
		/// of an object's bounding box.
		/// </summary>
		public const int MaxVdcLength = 32768;

		/// <summary>
		/// The minimum in-range VDC position value.
		/// </summary>
		public const int MinVdcValue = 0;

		/// <summary>
		/// The maximum in-range VDC position value.
		/// </summary>
		public const int MaxVdcValue = MaxVdcLength - 1;

		/// <summary>
		/// The minimum out-of-range VDC position value.
		/// </summary>
		public const int MinVdcOutOfRangeValue = -32768;

		/// <summary>
		/// The maximum out-of-range VDC position value.
		/// </summary>
		public const int MaxVdcOutOfRangeValue = 65536;

		/// <summary>
		/// The default DgtValue script.
		/// </summary>
		public const string DefaultValueScript = "RETURN 0;";

		/// <summary>
		/// The default Color script.
		/// </summary>
		public const string DefaultColorScript = "RETURN Black;";

		/// <summary>
		/// The default TextColor script.
		/// </summary>
		public const string DefaultTextColorScript = "RETURN Black;";

		/// <summary>
		/// The default BackgroundColor script.
		/// </summary>
		public const string DefaultBackgroundColorScript = "RETURN Grey;";

		/// <summary>
		/// The default Validity script.
		/// </summary>
		public const string DefaultValidityScript = "RETURN 1;";

		/// <summary>
		/// The default Action script.
		/// </summary>
		public const string DefaultActionScript = "RETURN;";

		/// <summary>
		/// The default Disable script.
		/// </summary>
		public const string DefaultDisableScript = "RETURN 0;";

		/// <summary>
		/// The default String script.
		/// </summary>
		public const string DefaultStringScript = "RETURN \"\";";

		/// <summary>
		/// The default ScaleHigh script.
		/// </summary>
		public const string DefaultScaleHighScript = "RETURN 100;";

		/// <summary>
		/// The default ScaleLow script.
		/// </summary>
		public const string DefaultScaleLowScript = "RETURN 0;";

		/// <summary>
		/// The default Scale script.
		/// </summary>
		public const string DefaultScaleScript = "RETURN 1.0;";

		/// <summary>
		/// The default Shape script.
		/// </summary>
		public const string DefaultShapeScript = "RETURN 1;";

		/// <summary>
		/// The scale factor for "highlighting" a color (i.e., brightening) it.
		/// </summary>
		public const double HighlightScaleFactor = 1.0 / 0.65;

		/// <summary>
		/// The scale factor for "shadowing" a color (i.e., darkening) it.
		/// </summary>
		public const double ShadowScaleFactor = 0.45;

		/// <summary>
		/// The number of degrees in a full circle.
		/// </summary>
		public const float FullCircleDegrees = 360;

		/// <summary>
		/// Separates the type name from the label in an object header.
		/// </summary>
		public const char ObjectHeaderSeparator = ':';

		/// <summary>
		/// Line continuation character used by EzEngP for field definitions, etc.
		/// The specified character is ignored wherever it appears in the input.
		/// For example, a string containing a line continuation symbol is equivalent
		/// to one that does not.
		/// </summary>
		public const char LineContinuationChar = '\\';

		/// <summary>
		/// Line terminator used by EzEngP for field definitions, etc.
		/// Note that this is a line feed character, not a carriage return.
		/// This is the way it was defined in EzEngP.  Ugh.
		/// The specified character is treated as white space wherever it appears in the input.
		/// </summary>
		public const char LineTerminator = '\n';

		/// <summary>
		/// Separates integers.
		/// </summary>
		public const char IntegerSeparator = ',';

		/// <summary>
		/// The name of the DGT-type field used to save DGTs.
		/// Use of this field will preclude loading the DGT in EzEngP.
		/// Furthermore, if EzEngP saves a DGT, this field will disappear.
		/// </summary>
		public const string DgtTypeFieldName = "DgtTypeName";

		/// <summary>
		/// The suffix appended to a GUI of an EzEnableable object.
		/// </summary>
		public const string EzEngEditableSuffix = "(EDITABLE)";

		/// <summary>
		/// String label required by EzEngP to mark the end of a group.
		/// </summary>
		public const string EndDgtGroup = "END GROUP";

		/// <summary>
		/// String label required by EzEngP to mark the end of a subgroup.
		/// </summary>
		public const string EndDgtSubGroup = "END SUB GROUP";

		/// <summary>
		/// The suggested layer for most shapes.
		/// </summary>
		public const int DefaultShapeLayer = 1;

		/// <summary>
		/// In EzEngP, the minimum shape layer number.
		/// </summary>
		public const int MinimumShapeLayer = 1;

		/// <summary>
		/// In EzEngP, the maximum shape layer number.
		/// </summary>
		public const int MaximumShapeLayer = 10;

		/// <summary>
		/// In EzEngP, all ShapeLayer values should be in the range
		/// from MinimumShapeLayer to MaximumShapeLayer inclusive.
		/// This is EzEngP's way to call all layers 1-10.
		/// It does not refer to layer 0.
		/// </summary>
		/// <remarks>
		/// This constant is primarily useful with IDgtViewer.SetLayerVisible.
		/// </remarks>
		public const int AllShapeLayers = 0;

		/// <summary>
		/// The file extension (.dgt).
		/// </summary>
		public const string Extension = ".dgt";


		#endregion

		#region Public Methods

		/// <summary>
		/// If the new VDC value is legal, returns the new value; otherwise,
		/// returns the old value.
		/// </summary>
		/// <param name="oldValue">
		/// Returned when newValue is illegal.
		/// </param>
		/// <param name="newValue">
		/// Returned when newValue is legal.
		/// </param>
		/// <returns>
		/// newValue when it is legal; otherwise, oldValue.
		/// </returns>
		public static int CheckSetVdcUnits( int oldValue, int newValue )
		{
			// Both bounds are inclusive, so 0 and MaxVdcValue (32767) are accepted; an
			// out-of-range request silently keeps the old value rather than clamping or throwing.
			if( newValue >= MinVdcValue && newValue <= MaxVdcValue )
				return newValue;
			else
				return oldValue;
		}

		/// <summary>
		/// If the new VDC value is legal, returns the new value; otherwise,
		/// returns the old value.
		/// </summary>
		/// <param name="oldValue">
		/// Returned when newValue is illegal.
		/// </param>
		/// <param name="newValue">
		/// Returned when newValue is legal.
		/// </param>
		/// <returns>
		/// newValue when it is legal; otherwise, oldValue.
		/// </returns>
		public static float CheckSetVdcUnits( float oldValue, float newValue )
		{
			// Same inclusive range as the int overload; a NaN newValue fails both comparisons and
			// so returns oldValue.
			if( newValue >= MinVdcValue && newValue <= MaxVdcValue )
				return newValue;
			else
				return oldValue;
		}

		/// <summary>
		/// Returns the smallest rectangle containing all points in <i>points</i>.
		/// </summary>
		public static RectangleF GetRectangle( PointF[] points )
		{
			// Exactly two points are required: the first is taken as the top-left corner and the
			// second as the opposite corner.
			if( points.Length != 2 )
				throw new ArgumentException( "The points don't define a rectangle.", "points" );

			float x = points[0].X;
			float y = points[0].Y;
			// Width and height are signed differences, so a second point left of or above the
			// first yields a negative width or height rather than a normalized rectangle.
			float w = points[1].X - x;
			float h = points[1].Y - y;

			return new RectangleF( x, y, w, h );
		}

		/// <summary>
		/// Scales up the pixel color represented by <i>color</i>.
		/// </summary>
		/// <param name="color">
		/// The RGB color.  The alpha blending value is ignored.
		/// </param>
		/// <returns>
		/// RGB color scaled up and with an alpha blending value of 255 (full strength).
		/// </returns>
		public static Color ScaleColorUp( Color color )
		{
			return ScaleColor( color, HighlightScaleFactor );
		}

		/// <summary>
		/// Scales down the pixel color represented by <i>color</i>.
		/// </summary>
		/// <param name="color">
		/// The RGB color.  The alpha blending value is ignored.
		/// </param>
		/// <returns>
		/// RGB color scaled down and with an alpha blending value of 255 (full strength).
		/// </returns>
		public static Color ScaleColorDown( Color color )
		{
			return ScaleColor( color, ShadowScaleFactor );
		}

		/// <summary>
		/// Scales by <i>scaleFactor</i> the pixel color represented by <i>color</i>.
		/// </summary>
		/// <param name="color">
		/// The RGB color.  The alpha blending value is ignored.
		/// </param>
		/// <param name="scaleFactor">
		/// The scale factor.
		/// </param>
		/// <returns>
		/// RGB color scaled by the scale factor.
		/// The alpha blending value is 255 (full strength).
		/// </returns>
		public static Color ScaleColor( Color color, double scaleFactor )
		{
			// Each channel is scaled independently, so hue is only roughly preserved once one
			// channel saturates at 255.
			byte rr = ScaleRGB( color.R, scaleFactor );
			byte gg = ScaleRGB( color.G, scaleFactor );
			byte bb = ScaleRGB( color.B, scaleFactor );
			// The three-argument FromArgb always produces alpha 255, which is why the input alpha
			// is ignored.
			return Color.FromArgb( rr, gg, bb );
		}

		/// <summary>
		/// Scales <i>rgb</i> by <i>scaleFactor</i>.  Forces the result into the
		/// range 0 to 255 inclusive.
		/// </summary>
		private static byte ScaleRGB( byte rgb, double scaleFactor )
		{
			// The cast truncates toward zero; for example 200 * (1 / 0.65) is about 307.7, which
			// becomes 307 and is then clamped to 255, and 200 * 0.45 = 90.
			int scaled = (int)(rgb * scaleFactor);
			// A negative scaleFactor would give a negative product, so both ends of the range are
			// clamped.
			if( scaled < 0 )
				return 0;
			else if( scaled > 255 )
				return 255;
			else
				return (byte)scaled;
		}

		/// <summary>
		/// Returns an alpha blending to control a pixel's display.
		/// </summary>
		public static byte GetAlpha( bool display )
		{
			return display ? (byte)255 : (byte)0;
		}

		/// <summary>
		/// Calculates the sine of an angle in degrees.
		/// </summary>
		public static float Sin( double degrees )
		{
			return (float)Math.Sin( degrees * Math.PI / 180 );
		}

		/// <summary>
		/// Calculates the cosine of an angle in degrees.
		/// </summary>
		public static float Cos( double degrees )
		{
			return (float)Math.Cos( degrees * Math.PI / 180 );
		}

		/// <summary>
		/// Calculates the arcsine (the inverse of the sine) of an angle, returning value in
		/// degrees with the digits past the tenths place rounded off.
		/// </summary>
		/// <param name="sine">
		/// The sine of an angle.
		/// </param>
		/// <returns>
		/// The angle (in degrees) with the digits past the tenths place rounded off.
		/// This function is guaranteed to return a value in the range from -90.0
		/// to 90.0 degrees inclusive.  This function will return the angle for any input
		/// in the range from -1.0 to 1.0 inclusive.  If the input value is out of
		/// that range, this funciton returns NaN (Not a number).
		/// </returns>
		public static float Asin( double sine )
		{
			// Math.Asin returns NaN outside [-1, 1], and that NaN is returned as is.
			double radians = Math.Asin( sine ); // returns value in [-pi/2, pi/2]
			if( double.IsNaN( radians ) )
				return float.NaN;
			// Adding half the sign before truncation rounds half away from zero to tenths; for
			// example 30.04 degrees gives 300.4 + 0.5 = 300.9, which truncates to 300 and returns
			// 30.0.
			int degreesint = (int)(10 * radians * 180 / Math.PI + Math.Sign( radians ) * 0.5);
			return (float)(degreesint / 10.0);
		}

		/// <summary>
		/// Calculates the arccosine (the inverse of the cosine) of an angle, returning value in
		/// degrees with the digits past the tenths place rounded off.
		/// </summary>
		/// <param name="cosine">
		/// The cosine of an angle.
		/// </param>
		/// <returns>
		/// The angle (in degrees) with the digits past the tenths place rounded off.
		/// This function is guaranteed to return a value in the range from 0.0
		/// to 180.0 degrees inclusive.  This function will return the angle for any input
		/// in the range from -1.0 to 1.0 inclusive.  If the input value is out of
		/// that range, this funciton returns NaN (Not a number).
		/// </returns>
		public static float Acos( double cosine )
		{
			// Math.Acos returns NaN outside [-1, 1].
			double radians = Math.Acos( cosine ); // returns value in [0, pi]
			if( double.IsNaN( radians ) )
				return float.NaN;
			// The result is never negative here, so this always rounds half up to tenths; for
			// example 89.96 degrees gives 899.6 + 0.5 = 900.1, which truncates to 900 and returns
			// 90.0.
			int degreesint = (int)(10 * radians * 180 / Math.PI + Math.Sign( radians ) * 0.5);
			return (float)(degreesint / 10.0);
		}

		/// <summary>
		/// <para>
		/// Returns the DirectGT equivalent of a Metascript color script.
		/// If the script does not identify a legal DirectGT color, then <i>defaultColor</i>
		/// is returned instead.
		/// </para>
		/// <para>
		/// WARNING: <b>This function attempts to be smart by scanning the script source code
		/// for arguments that follow the RETURN command.  Consequently it may not work
		/// well with highly convoluted color scripts.  It certainly will not work for
		/// any script expression that is not a reasonable one-line RETURN statement.
		/// The use of this function should absolutely be limited to where it has been
		/// fully tested and confirmed to be adequate.</b>
		/// </para>
		/// </summary>
		/// <param name="script">
		/// A script to analyze.  Colors that specify black, white, red,
		/// etc. are recognized.
		/// </param>
		/// <param name="defaultColor">
		/// The value that is returned if the script could not be resolved to a color.
		/// </param>
		public static DgtColor GetRepresentativeColor( Metascript script, DgtColor defaultColor )
		{
			// A null default distinguishes "no RETURN argument found" from a real argument.
			string colorString = GetRepresentativeReturnString( script, null );
			
			if( colorString == null )
				return defaultColor;

			DgtColor color = DgtColor.FromString( colorString );
		
			// A returned string that DgtColor.FromString does not recognize comes back as None and
			// falls back to the default.
			if( color != DgtColor.None )
				return color;
			else
				return defaultColor;
		}

		public static Color GetRepresentativeColor( DgtModel model, Metascript script, DgtColor defaultColor )
		{
			DgtColor dgtColor = GetRepresentativeColor( script, defaultColor );
			return GetColor( dgtColor, model );
		}

		public static Color GetColorWithCheck( Color color, Color notThisColor )
		{
			// Colors are compared by ARGB value, so a named color and an equal unnamed one count
			// as the same.
			if( color.ToArgb() != notThisColor.ToArgb() )
				return color;
			// When the colors collide, the result is a contrasting black or white chosen so that
			// it never equals notThisColor.
			if( notThisColor.ToArgb() == Color.Black.ToArgb() )
				return Color.White;
			else
				return Color.Black;
		}

		public static Color GetColorWithCheck( DgtModel model, DgtColor dgtColor, DgtColor notThisDgtColor )
		{
			Color color = GetColor( dgtColor, model );
			Color notThisColor = GetColor( notThisDgtColor, model );
			return GetColorWithCheck( color, notThisColor );
		}

		/// <summary>
		/// Returns the source code following the first RETURN statement;
		/// because, in practice, it is often used with static arguments.
		/// </summary>
		public static string GetRepresentativeReturnString( Metascript script, string defaultString )
		{
			string source = script.SourceCode;
			string ret = "RETURN";
			// The search is ordinal and case-sensitive, so "return" in lower case is not found;
			// only the first occurrence is used, even one inside a comment or string.
			int iret = source.IndexOf( ret );
			if( iret >= 0 )
			{
				int istart = iret + ret.Length;
				// The first ";" after RETURN ends the argument, so a semicolon inside a string
				// literal cuts it short.
				int jterm = source.IndexOf( ";", istart );
				// "RETURN;" gives jterm == istart and falls through to defaultString, so a bare
				// RETURN is treated the same as no RETURN at all.
				if( jterm > istart )
				{
					int length = jterm - istart;
					return source.Substring( istart, length ).Trim();
				}
			}
			return defaultString;
		}
		
		/// <summary>
		/// Returns the source code following the first RETURN statement as an integer;
		/// because, in practice, it is often used with static arguments.
		/// </summary>
		public static int GetRepresentativeReturnInteger( Metascript script, int defaultValue )
		{
			string stringValue = GetRepresentativeReturnString( script, null );
			if( stringValue == null )
				return defaultValue;
			else
			{
				// Any non-integer text, including "1.0" or a color name, falls back to
				// defaultValue.
				try
				{
					return int.Parse( stringValue );
				}
				catch
				{
					return defaultValue;
				}
			}
		}

		/// <summary>
		/// Returns a copy of <i>input</i>'s bounds inset horizontally and
		/// vertically to account for <i>inset</i> VDC wide line thickness.
		/// </summary>
		public static RectangleF GetRectangle( RectangleF rectangle, float inset )
		{
			float x = rectangle.Left + inset;
			float y = rectangle.Top + inset;
			// The inset is subtracted from both sides, so the width and height shrink by 2 * inset
			// and go negative when inset exceeds half the size.
			float w = rectangle.Width - 2 * inset;
			float h = rectangle.Height - 2 * inset;
			return new RectangleF( x, y, w, h );
		}

		/// <summary>
		/// Sets <i>style</i>'s size according to the pixels needed by the glyphs.
		/// </summary>
		public static void SetPixelFontSize( Syncfusion.Windows.Forms.Diagram.FontStyle fontStyle, float pixelHeight )
		{
			using( Font tempFont = fontStyle.CreateFont() )
			{
				FontFamily tempFamily = tempFont.FontFamily;
				System.Drawing.FontStyle tempStyle = fontStyle.Style;
				float lineSpacing = tempFamily.GetLineSpacing( tempStyle );
				float cellDescent = tempFamily.GetCellDescent( tempStyle );
				// The em height is the fraction of the line height above the descent; for example,
				// if the descent is 20% of the line spacing, a 20-pixel height becomes a 16-pixel
				// font.
				float fontPixelSize = pixelHeight * (lineSpacing - cellDescent) / lineSpacing;

				// Enforce the minimum
				if( fontPixelSize < 1.0 )
					fontPixelSize = 1;

				// The unit must be set to Pixel so that Size is read as pixels rather than points.
				fontStyle.Unit = GraphicsUnit.Pixel;
				fontStyle.Size = fontPixelSize;
			}
		}

		/// <summary>
		/// Is <i>pixels</i> in the range from 100 exclusive to 2048 exclusive?
		/// </summary>
		public static bool IsReasonablePixelLength( int pixels )
		{
			return pixels > 100 && pixels < 2048;
		}

		/// <summary>
		/// Sets <i>fontStyle</i>'s font family name to <i>font</i>'s font name when
		/// its font family is installed on this machine.
		/// Otherwise, sets <i>fontStyle</i>'s font family to the default San Serif family.
		/// </summary>
		public static void SetFontFamily( Syncfusion.Windows.Forms.Diagram.FontStyle fontStyle, DgtFont font )
		{
			// The installed font families are cached once per process; fonts installed later are
			// not seen.
			if( fontFamilies == null )
			{
				FontFamily[] families = FontFamily.Families;
				fontFamilies = new Hashtable( families.Length );
				// Mono can list a family name more than once, so a repeat replaces the entry.
				foreach( FontFamily ff in families )
					fontFamilies[ ff.Name ] = ff;
			}

			// Special case mappings
			if( font.FontName == "Courier" )	
				fontStyle.Family = "Courier New";
			else if( font.FontName == "Times" )
				fontStyle.Family = "Times New Roman";
			// "Normal" cases
			else if( fontFamilies.Contains( font.FontName ) )
				fontStyle.Family = font.FontName;
			// Default
			else
				fontStyle.Family = FontFamily.GenericSansSerif.Name;
		}

		/// <summary>
		/// Returns an automatically generated EzEngP shape identifier.
		/// </summary>
		public static string GetEzEngID()
		{
			// Two identifiers made within the same hundredth of a second differ only by the random
			// suffix in 0 to 998, so uniqueness is likely but not guaranteed.
			return "FE" + DateTime.Now.ToString( "yyyyMMddHHmmssff" )
				+ random.Next( 999 );
		}

		/// <summary>
		/// Returns a new identifier if the specified identifier is defined;
		/// otherwise, returns the empty string.  This is provided to support
		/// EzEngP's behavior on the "Copy and Paste" command.
		/// </summary>
		public static string CopyEzEngID( string id )
		{
			if( StringTool.IsDefined( id ) )
				return GetEzEngID();
			else
				return string.Empty;
		}

		/// <summary>
		/// Sets the value that will be returned by node.ShapeLayer.
		/// This function should only be used by IDgtStaticObject implementors.
		/// This function raises a "ShapeLayer" event only when the value changes.
		/// </summary>
		/// <param name="node">
		/// The shape whose layer number is changing.
		/// </param>
		/// <param name="layer">
		/// An <i>in out</i> reference to a read-only field or property <i>x</i>
		/// in the IDgtStaticObject type that will change to <i>newLayer</i>
		/// after checking.  Specifically, <i>layer</i> should be a reference
		/// to an ordinary field that is not initialized in the constructor.
		/// If <i>layer</i> is an initialized constant or static read-only IDgtStaticObject
		/// field, then the compiler will get (allow) a copy of that value and not its reference,
		/// which will (not) result in <i>x</i> not (being) modified by this function.
		/// </param>
		/// <param name="newLayer">
		/// The new layer to assign to <i>layer</i>.  Within the range from MinimumShapeLayer
		/// to MaximumShapeLayer inclusive, the function checks <i>value</i> and sets
		/// <i>x</i> to it only when it is within its legal range.
		/// </param>
		public static void SetShapeLayer( IDgtStaticObject node, ref int layer, int newLayer )
		{
			if( node == null )
				throw new ArgumentNullException( "node" );

			// The old value is captured before the assignment so the event can report both the old
			// and the new value.
			int oldLayer = layer;
			if( newLayer >= MinimumShapeLayer && newLayer <= MaximumShapeLayer )
				layer = newLayer;
			else if( node.ShapeLayer >= MinimumShapeLayer && node.ShapeLayer <= MaximumShapeLayer )
				layer = node.ShapeLayer;
			else
				layer = DefaultShapeLayer;

			// The event is raised only on an actual change, so repeated sets of the same layer
			// stay silent.
			if( oldLayer != layer )
				node.RaiseEvent( new PropertyEventArgs(
					node, "ShapeLayer", oldLayer, layer ) );
		}

		/// <summary>
		/// In EzEngP, ShapeLayer values should be in the range from
		/// MinimumShapeLayer to MaximumShapeLayer inclusive.
		/// This property establishes whether layer is in that range.
		/// </summary>
		public static bool IsShapeLayerValid( int layer )
		{
			return !(layer < MinimumShapeLayer || layer > MaximumShapeLayer);
		}

		/// <summary>
		/// Returns the children of <i>composite</i> ordered by their z-order.
		/// </summary>
		public static object[] GetOrderedNodes( ICompositeNode composite )
		{
			// Sort in-place zOrders (in INode values).
			IZOrderContainer zOrderContainer = composite as IZOrderContainer;
			long childCount = composite.ChildCount;
			long[] orders = new long[composite.ChildCount];
			object[] nodes = new object[composite.ChildCount];
			for( int i = 0; i < composite.ChildCount; i++ )
			{
				INode child = (INode)composite.GetChild( i );
				long order = (zOrderContainer != null) ? zOrderContainer.GetZOrder( child ) : 0;
				// The key is z-order times child count plus the index, which makes every key
				// unique and keeps equal z-orders in their child order; for example, with 3
				// children, z 1 at index 2 gives 5, which sorts after z 1 at index 0, which gives
				// 3.
				orders[i] = order * childCount + i;
				nodes[i] = child;
			}

			// Array.Sort reorders nodes in step with the keys in orders.
			Array.Sort( orders, nodes );
			return nodes;
		}

		/// <summary>
		/// Provided to support data binding on colors.
		/// If <i>model</i> is null, then it returns <i>dgtColor</i>.GetColor();
		/// otherwise, it returns <i>model</i>.GetColor( <i>dgtColor</i> ).
		/// </summary>
		public static Color GetColor( DgtColor dgtColor, DgtModel model )
		{
			if( model != null )
				return model.GetColor( dgtColor );
			else
				return dgtColor.GetColor();
		}

		/// <summary>
		/// Shortcut for setting all attributes of the <i>style</i> from <b>this</b>.
		/// Windows pattern fill is supported by FillStyle, but not by SolidBrush.
		/// </summary>
		public static void SetFillStyle( FillStyle fillStyle,
			DgtModel model, DgtBrushType fillPattern, DgtColor foreColor, DgtColor backColor )
		{
			Color fore = Dgt.GetColor( foreColor, model );
			Color back = Dgt.GetColor( backColor, model );
			fillPattern.SetStyle( fillStyle, fore, back );
		}

		public static void Set(
			IDgtStaticObject obj,
			string propertyName,
			ref Metascript script,
			Metascript newScript )
		{
			// Scripts are compared by source text, so a new script object with identical source is
			// not stored and raises no event.
			if( script.SourceCode != newScript.SourceCode )
			{
				Metascript oldScript = script;
				script = newScript;
				// The object's field is updated before the event is raised, so handlers read the
				// new value.
				obj.RaiseEvent( new PropertyEventArgs(
									obj, propertyName, oldScript, newScript ) );
			}
		}
		
		public static void Set(
			IDgtStaticObject obj,
			string propertyName,
			ref int value,
			int newValue )
		{
			if( value != newValue )
			{
				int oldValue = value;
				value = newValue;
				obj.RaiseEvent( new PropertyEventArgs(
									obj, propertyName, oldValue, newValue ) );
			}
		}
		
		public static void Set(
			IDgtStaticObject obj,
			string propertyName,
			ref bool value,
			bool newValue )
		{
			if( value != newValue )
			{
				bool oldValue = value;
				value = newValue;
				obj.RaiseEvent( new PropertyEventArgs(
									obj, propertyName, oldValue, newValue ) );
			}
		}
		
		public static void Set(
			IDgtStaticObject obj,
			string propertyName,
			ref string value,
			string newValue )
		{
			// The string == operator compares by value, so only a textual change raises an event.
			if( value != newValue )
			{
				string oldValue = value;
				value = newValue;
				obj.RaiseEvent( new PropertyEventArgs(
									obj, propertyName, oldValue, newValue ) );
			}
		}
		
		public static void Set(
			IDgtStaticObject obj,
			string propertyName,
			ref DgtColor value,
			DgtColor newValue )
		{
			if( value != newValue )
			{
				DgtColor oldValue = value;
				value = newValue;
				obj.RaiseEvent( new PropertyEventArgs(
									obj, propertyName, oldValue, newValue ) );
			}
		}

		/// <summary>
		/// Marks <i>model</i> as modified when it is non-null.
		/// </summary>
		public static void SetModification( DgtModel model )
		{
			if( model != null )
				model.Modified = true;
		}

		#endregion

		#region Private Variables

		private static readonly Random random = new Random();

		/// <summary>
		/// For converting a DGT legacy font name to a FontFamily name.
		/// </summary>
		private static Hashtable fontFamilies;

		#endregion

	}
}
