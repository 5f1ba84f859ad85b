/*
 * Converts System.Drawing colors to and from six-digit hexadecimal strings and swaps named colors
 * for entries from a fixed name-to-color table. HexToColor parses each pair of digits with
 * HexToInt. ColorToHex passes the red, green and blue bytes through RGBToHex, which turns each one
 * into two digits with IntToHex and joins them with Concatenate. IntToHex and Concatenate remember
 * their results in caches and reuse a StringBuilder, and each thread gets its own caches and
 * builders. The named-color table is filled once by the static constructor and is only read
 * afterwards.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Globalization;
using SyveTia.Common.Cache;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Converts between colors and hexadecimal color strings.
	/// </summary>
	public sealed class ColorConverter
	{
		// Class Members
		[ThreadStatic] private static StringBuilder smBuffer;
		/// <summary>
		/// Per-thread memo of component values to their hex text, filled by IntToHex so each value
		/// is formatted only once on a thread.
		/// </summary>
		[ThreadStatic] private static IntToStringCache smRGBComponentToHexCache;
		/// <summary>
		/// Per-thread builder used only by Concatenate; it is kept apart from smBuffer, which
		/// IntToHex uses.
		/// </summary>
		[ThreadStatic] private static StringBuilder smConcatenateBuffer;
		/// <summary>
		/// Per-thread memo from argument arrays to the joined string, filled by Concatenate.
		/// </summary>
		[ThreadStatic] private static StringArrayToStringCache smConcatenateCache;
		/// <summary>
		/// Not thread-static: one table is shared by all threads, keyed by color name and holding
		/// the color parsed from a hex literal.
		/// </summary>
		private static Hashtable smNamedColors;

		// Class Constructor
		static ColorConverter()
		{
			// The static constructor runs once, before the class is first used, so FromNamedColor
			// never sees an empty or partly filled table.
			smNamedColors = new Hashtable();

			// Each key is a known color's Name. Hashtable.Add throws on a duplicate key, and a
			// throw here would make the whole class fail to initialize, so every added name must
			// be new.
			smNamedColors.Add( Color.AliceBlue.Name, ColorTranslator.FromHtml( "#F0F8FF" ) );
			smNamedColors.Add( Color.AntiqueWhite.Name, ColorTranslator.FromHtml( "#FAEBD7" ) );
			smNamedColors.Add( Color.Aqua.Name, ColorTranslator.FromHtml( "#00FFFF" ) );
			smNamedColors.Add( Color.Aquamarine.Name, ColorTranslator.FromHtml( "#7FFFD4" ) );
			smNamedColors.Add( Color.Azure.Name, ColorTranslator.FromHtml( "#F0FFFF" ) );
			smNamedColors.Add( Color.Beige.Name, ColorTranslator.FromHtml( "#F5F5DC" ) );
			smNamedColors.Add( Color.Bisque.Name, ColorTranslator.FromHtml( "#FFE4C4" ) );
			smNamedColors.Add( Color.Black.Name, ColorTranslator.FromHtml( "#000000" ) );
			smNamedColors.Add( Color.BlanchedAlmond.Name, ColorTranslator.FromHtml( "#FFEBCD" ) );
			smNamedColors.Add( Color.Blue.Name, ColorTranslator.FromHtml( "#0000FF" ) );
			smNamedColors.Add( Color.BlueViolet.Name, ColorTranslator.FromHtml( "#8A2BE2" ) );
			smNamedColors.Add( Color.Brown.Name, ColorTranslator.FromHtml( "#A52A2A" ) );
			smNamedColors.Add( Color.BurlyWood.Name, ColorTranslator.FromHtml( "#DEB887" ) );
			smNamedColors.Add( Color.CadetBlue.Name, ColorTranslator.FromHtml( "#5F9EA0" ) );
			smNamedColors.Add( Color.Chartreuse.Name, ColorTranslator.FromHtml( "#7FFF00" ) );
			smNamedColors.Add( Color.Chocolate.Name, ColorTranslator.FromHtml( "#D2691E" ) );
			smNamedColors.Add( Color.Coral.Name, ColorTranslator.FromHtml( "#FF7F50" ) );
			smNamedColors.Add( Color.CornflowerBlue.Name, ColorTranslator.FromHtml( "#6495ED" ) );
			smNamedColors.Add( Color.Cornsilk.Name, ColorTranslator.FromHtml( "#FFF8DC" ) );
			smNamedColors.Add( Color.Crimson.Name, ColorTranslator.FromHtml( "#DC143C" ) );
			// Cyan has the same hex as Aqua, just as Magenta and Fuchsia share one, but the names
			// differ, so neither Add collides.
			smNamedColors.Add( Color.Cyan.Name, ColorTranslator.FromHtml( "#00FFFF" ) );
			smNamedColors.Add( Color.DarkBlue.Name, ColorTranslator.FromHtml( "#00008B" ) );
			smNamedColors.Add( Color.DarkCyan.Name, ColorTranslator.FromHtml( "#008B8B" ) );
			smNamedColors.Add( Color.DarkGoldenrod.Name, ColorTranslator.FromHtml( "#B8860B" ) );
			smNamedColors.Add( Color.DarkGray.Name, ColorTranslator.FromHtml( "#A9A9A9" ) );
			smNamedColors.Add( Color.DarkGreen.Name, ColorTranslator.FromHtml( "#006400" ) );
			smNamedColors.Add( Color.DarkKhaki.Name, ColorTranslator.FromHtml( "#BDB76B" ) );
			smNamedColors.Add( Color.DarkMagenta.Name, ColorTranslator.FromHtml( "#8B008B" ) );
			smNamedColors.Add( Color.DarkOliveGreen.Name, ColorTranslator.FromHtml( "#556B2F" ) );
			smNamedColors.Add( Color.DarkOrange.Name, ColorTranslator.FromHtml( "#FF8C00" ) );
			smNamedColors.Add( Color.DarkOrchid.Name, ColorTranslator.FromHtml( "#9932CC" ) );
			smNamedColors.Add( Color.DarkRed.Name, ColorTranslator.FromHtml( "#8B0000" ) );
			smNamedColors.Add( Color.DarkSalmon.Name, ColorTranslator.FromHtml( "#E9967A" ) );
			smNamedColors.Add( Color.DarkSeaGreen.Name, ColorTranslator.FromHtml( "#8FBC8F" ) );
			smNamedColors.Add( Color.DarkSlateBlue.Name, ColorTranslator.FromHtml( "#483D8B" ) );
			smNamedColors.Add( Color.DarkSlateGray.Name, ColorTranslator.FromHtml( "#2F4F4F" ) );
			smNamedColors.Add( Color.DarkTurquoise.Name, ColorTranslator.FromHtml( "#00CED1" ) );
			smNamedColors.Add( Color.DarkViolet.Name, ColorTranslator.FromHtml( "#9400D3" ) );
			smNamedColors.Add( Color.DeepPink.Name, ColorTranslator.FromHtml( "#FF1493" ) );
			smNamedColors.Add( Color.DeepSkyBlue.Name, ColorTranslator.FromHtml( "#00BFFF" ) );
			smNamedColors.Add( Color.DimGray.Name, ColorTranslator.FromHtml( "#696969" ) );
			smNamedColors.Add( Color.DodgerBlue.Name, ColorTranslator.FromHtml( "#1E90FF" ) );
			smNamedColors.Add( Color.Firebrick.Name, ColorTranslator.FromHtml( "#B22222" ) );
			smNamedColors.Add( Color.FloralWhite.Name, ColorTranslator.FromHtml( "#FFFAF0" ) );
			smNamedColors.Add( Color.ForestGreen.Name, ColorTranslator.FromHtml( "#228B22" ) );
			smNamedColors.Add( Color.Fuchsia.Name, ColorTranslator.FromHtml( "#FF00FF" ) );
			smNamedColors.Add( Color.Gainsboro.Name, ColorTranslator.FromHtml( "#DCDCDC" ) );
			smNamedColors.Add( Color.GhostWhite.Name, ColorTranslator.FromHtml( "#F8F8FF" ) );
			smNamedColors.Add( Color.Gold.Name, ColorTranslator.FromHtml( "#FFD700" ) );
			smNamedColors.Add( Color.Goldenrod.Name, ColorTranslator.FromHtml( "#DAA520" ) );
			smNamedColors.Add( Color.Gray.Name, ColorTranslator.FromHtml( "#808080" ) );
			smNamedColors.Add( Color.Green.Name, ColorTranslator.FromHtml( "#008000" ) );
			smNamedColors.Add( Color.GreenYellow.Name, ColorTranslator.FromHtml( "#ADFF2F" ) );
			smNamedColors.Add( Color.Honeydew.Name, ColorTranslator.FromHtml( "#F0FFF0" ) );
			smNamedColors.Add( Color.HotPink.Name, ColorTranslator.FromHtml( "#FF69B4" ) );
			smNamedColors.Add( Color.IndianRed.Name, ColorTranslator.FromHtml( "#CD5C5C" ) );
			smNamedColors.Add( Color.Indigo.Name, ColorTranslator.FromHtml( "#4B0082" ) );
			smNamedColors.Add( Color.Ivory.Name, ColorTranslator.FromHtml( "#FFFFF0" ) );
			smNamedColors.Add( Color.Khaki.Name, ColorTranslator.FromHtml( "#F0E68C" ) );
			smNamedColors.Add( Color.Lavender.Name, ColorTranslator.FromHtml( "#E6E6FA" ) );
			smNamedColors.Add( Color.LavenderBlush.Name, ColorTranslator.FromHtml( "#FFF0F5" ) );
			smNamedColors.Add( Color.LawnGreen.Name, ColorTranslator.FromHtml( "#7CFC00" ) );
			smNamedColors.Add( Color.LemonChiffon.Name, ColorTranslator.FromHtml( "#FFFACD" ) );
			smNamedColors.Add( Color.LightBlue.Name, ColorTranslator.FromHtml( "#ADD8E6" ) );
			smNamedColors.Add( Color.LightCoral.Name, ColorTranslator.FromHtml( "#F08080" ) );
			smNamedColors.Add( Color.LightCyan.Name, ColorTranslator.FromHtml( "#E0FFFF" ) );
			smNamedColors.Add( Color.LightGoldenrodYellow.Name, ColorTranslator.FromHtml( "#FAFAD2" ) );
			smNamedColors.Add( Color.LightGray.Name, ColorTranslator.FromHtml( "#D3D3D3" ) );
			smNamedColors.Add( Color.LightGreen.Name, ColorTranslator.FromHtml( "#90EE90" ) );
			smNamedColors.Add( Color.LightPink.Name, ColorTranslator.FromHtml( "#FFB6C1" ) );
			smNamedColors.Add( Color.LightSalmon.Name, ColorTranslator.FromHtml( "#FFA07A" ) );
			smNamedColors.Add( Color.LightSeaGreen.Name, ColorTranslator.FromHtml( "#20B2AA" ) );
			smNamedColors.Add( Color.LightSkyBlue.Name, ColorTranslator.FromHtml( "#87CEFA" ) );
			smNamedColors.Add( Color.LightSlateGray.Name, ColorTranslator.FromHtml( "#778899" ) );
			smNamedColors.Add( Color.LightSteelBlue.Name, ColorTranslator.FromHtml( "#B0C4DE" ) );
			smNamedColors.Add( Color.LightYellow.Name, ColorTranslator.FromHtml( "#FFFFE0" ) );
			smNamedColors.Add( Color.Lime.Name, ColorTranslator.FromHtml( "#00FF00" ) );
			smNamedColors.Add( Color.LimeGreen.Name, ColorTranslator.FromHtml( "#32CD32" ) );
			smNamedColors.Add( Color.Linen.Name, ColorTranslator.FromHtml( "#FAF0E6" ) );
			smNamedColors.Add( Color.Magenta.Name, ColorTranslator.FromHtml( "#FF00FF" ) );
			smNamedColors.Add( Color.Maroon.Name, ColorTranslator.FromHtml( "#800000" ) );
			smNamedColors.Add( Color.MediumAquamarine.Name, ColorTranslator.FromHtml( "#66CDAA" ) );
			smNamedColors.Add( Color.MediumBlue.Name, ColorTranslator.FromHtml( "#0000CD" ) );
			smNamedColors.Add( Color.MediumOrchid.Name, ColorTranslator.FromHtml( "#BA55D3" ) );
			smNamedColors.Add( Color.MediumPurple.Name, ColorTranslator.FromHtml( "#9370D8" ) );
			smNamedColors.Add( Color.MediumSeaGreen.Name, ColorTranslator.FromHtml( "#3CB371" ) );
			smNamedColors.Add( Color.MediumSlateBlue.Name, ColorTranslator.FromHtml( "#7B68EE" ) );
			smNamedColors.Add( Color.MediumSpringGreen.Name, ColorTranslator.FromHtml( "#00FA9A" ) );
			smNamedColors.Add( Color.MediumTurquoise.Name, ColorTranslator.FromHtml( "#48D1CC" ) );
			smNamedColors.Add( Color.MediumVioletRed.Name, ColorTranslator.FromHtml( "#C71585" ) );
			smNamedColors.Add( Color.MidnightBlue.Name, ColorTranslator.FromHtml( "#191970" ) );
			smNamedColors.Add( Color.MintCream.Name, ColorTranslator.FromHtml( "#F5FFFA" ) );
			smNamedColors.Add( Color.MistyRose.Name, ColorTranslator.FromHtml( "#FFE4E1" ) );
			smNamedColors.Add( Color.Moccasin.Name, ColorTranslator.FromHtml( "#FFE4B5" ) );
			smNamedColors.Add( Color.NavajoWhite.Name, ColorTranslator.FromHtml( "#FFDEAD" ) );
			smNamedColors.Add( Color.Navy.Name, ColorTranslator.FromHtml( "#000080" ) );
			smNamedColors.Add( Color.OldLace.Name, ColorTranslator.FromHtml( "#FDF5E6" ) );
			smNamedColors.Add( Color.Olive.Name, ColorTranslator.FromHtml( "#808000" ) );
			smNamedColors.Add( Color.OliveDrab.Name, ColorTranslator.FromHtml( "#6B8E23" ) );
			smNamedColors.Add( Color.Orange.Name, ColorTranslator.FromHtml( "#FFA500" ) );
			smNamedColors.Add( Color.OrangeRed.Name, ColorTranslator.FromHtml( "#FF4500" ) );
			smNamedColors.Add( Color.Orchid.Name, ColorTranslator.FromHtml( "#DA70D6" ) );
			smNamedColors.Add( Color.PaleGoldenrod.Name, ColorTranslator.FromHtml( "#EEE8AA" ) );
			smNamedColors.Add( Color.PaleGreen.Name, ColorTranslator.FromHtml( "#98FB98" ) );
			smNamedColors.Add( Color.PaleTurquoise.Name, ColorTranslator.FromHtml( "#AFEEEE" ) );
			smNamedColors.Add( Color.PaleVioletRed.Name, ColorTranslator.FromHtml( "#D87093" ) );
			smNamedColors.Add( Color.PapayaWhip.Name, ColorTranslator.FromHtml( "#FFEFD5" ) );
			smNamedColors.Add( Color.PeachPuff.Name, ColorTranslator.FromHtml( "#FFDAB9" ) );
			smNamedColors.Add( Color.Peru.Name, ColorTranslator.FromHtml( "#CD853F" ) );
			smNamedColors.Add( Color.Pink.Name, ColorTranslator.FromHtml( "#FFC0CB" ) );
			smNamedColors.Add( Color.Plum.Name, ColorTranslator.FromHtml( "#DDA0DD" ) );
			smNamedColors.Add( Color.PowderBlue.Name, ColorTranslator.FromHtml( "#B0E0E6" ) );
			smNamedColors.Add( Color.Purple.Name, ColorTranslator.FromHtml( "#800080" ) );
			smNamedColors.Add( Color.Red.Name, ColorTranslator.FromHtml( "#FF0000" ) );
			smNamedColors.Add( Color.RosyBrown.Name, ColorTranslator.FromHtml( "#BC8F8F" ) );
			smNamedColors.Add( Color.RoyalBlue.Name, ColorTranslator.FromHtml( "#4169E1" ) );
			smNamedColors.Add( Color.SaddleBrown.Name, ColorTranslator.FromHtml( "#8B4513" ) );
			smNamedColors.Add( Color.Salmon.Name, ColorTranslator.FromHtml( "#FA8072" ) );
			smNamedColors.Add( Color.SandyBrown.Name, ColorTranslator.FromHtml( "#F4A460" ) );
			smNamedColors.Add( Color.SeaGreen.Name, ColorTranslator.FromHtml( "#2E8B57" ) );
			smNamedColors.Add( Color.SeaShell.Name, ColorTranslator.FromHtml( "#FFF5EE" ) );
			smNamedColors.Add( Color.Sienna.Name, ColorTranslator.FromHtml( "#A0522D" ) );
			smNamedColors.Add( Color.Silver.Name, ColorTranslator.FromHtml( "#C0C0C0" ) );
			smNamedColors.Add( Color.SkyBlue.Name, ColorTranslator.FromHtml( "#87CEEB" ) );
			smNamedColors.Add( Color.SlateBlue.Name, ColorTranslator.FromHtml( "#6A5ACD" ) );
			smNamedColors.Add( Color.SlateGray.Name, ColorTranslator.FromHtml( "#708090" ) );
			smNamedColors.Add( Color.Snow.Name, ColorTranslator.FromHtml( "#FFFAFA" ) );
			smNamedColors.Add( Color.SpringGreen.Name, ColorTranslator.FromHtml( "#00FF7F" ) );
			smNamedColors.Add( Color.SteelBlue.Name, ColorTranslator.FromHtml( "#4682B4" ) );
			smNamedColors.Add( Color.Tan.Name, ColorTranslator.FromHtml( "#D2B48C" ) );
			smNamedColors.Add( Color.Teal.Name, ColorTranslator.FromHtml( "#008080" ) );
			smNamedColors.Add( Color.Thistle.Name, ColorTranslator.FromHtml( "#D8BFD8" ) );
			smNamedColors.Add( Color.Tomato.Name, ColorTranslator.FromHtml( "#FF6347" ) );
			smNamedColors.Add( Color.Turquoise.Name, ColorTranslator.FromHtml( "#40E0D0" ) );
			smNamedColors.Add( Color.Violet.Name, ColorTranslator.FromHtml( "#EE82EE" ) );
			smNamedColors.Add( Color.Wheat.Name, ColorTranslator.FromHtml( "#F5DEB3" ) );
			smNamedColors.Add( Color.White.Name, ColorTranslator.FromHtml( "#FFFFFF" ) );
			smNamedColors.Add( Color.WhiteSmoke.Name, ColorTranslator.FromHtml( "#F5F5F5" ) );
			smNamedColors.Add( Color.Yellow.Name, ColorTranslator.FromHtml( "#FFFF00" ) );
			smNamedColors.Add( Color.YellowGreen.Name, ColorTranslator.FromHtml( "#9ACD32" ) );
		}

		/// <summary>
		/// Each thread starts with the thread-static fields set to null, because a field
		/// initializer would run only on the first thread. This getter and the three below
		/// therefore create the object on first use on each thread and then return that same
		/// instance.
		/// </summary>
		private static StringBuilder GetBuffer()
		{
			if ( smBuffer == null )
			{
				smBuffer = new StringBuilder( 1024 );
			}

			return smBuffer;
		}

		private static IntToStringCache GetRGBComponentToHexCache()
		{
			if ( smRGBComponentToHexCache == null )
			{
				smRGBComponentToHexCache = new IntToStringCache( 256 );
			}

			return smRGBComponentToHexCache;
		}

		private static StringBuilder GetConcatenateBuffer()
		{
			if ( smConcatenateBuffer == null )
			{
				smConcatenateBuffer = new StringBuilder( 1024 );
			}

			return smConcatenateBuffer;
		}

		private static StringArrayToStringCache GetConcatenateCache()
		{
			if ( smConcatenateCache == null )
			{
				smConcatenateCache = new StringArrayToStringCache( 2048 );
			}

			return smConcatenateCache;
		}

		private static String Concatenate(params String[] arguments)
		{
			String result;

			// The array holding the arguments is the cache key. On a hit the stored string is
			// returned and no new string is built.
			StringArrayToStringCache cache = GetConcatenateCache();
			if ( cache.ContainsKey( arguments ) )
			{
				result = cache[arguments];
			}
			else
			{
				StringBuilder buffer = GetConcatenateBuffer();
				// The builder is reused from earlier calls, so its length is reset to zero here.
				// Without the reset, text from an earlier call would appear at the start of the
				// result.
				buffer.Length = 0;

				for ( int i = 0; i < arguments.Length; i++ )
				{
					buffer.Append( arguments[i] );
				}

				// ToString copies the builder's text into a new string, so the cached result does
				// not change when the builder is reused later.
				result = buffer.ToString();
				cache.Add( arguments, result );
			}

			return result;
		}

		public static Color FromNamedColor( Color color )
		{
			Color result = color;

			// IsNamedColor is checked before the lookup. A named color whose name is not in the
			// table, such as a system color, is returned unchanged. Keys are matched by exact,
			// case-sensitive string equality.
			if (color.IsNamedColor && smNamedColors.ContainsKey( color.Name ) )
			{
				result = (Color)smNamedColors[color.Name];
			}

			return result;
		}

		public static Color HexToColor( string hex )
		{
			// Color.Empty is the result for any input that cannot be turned into a color: the
			// wrong length or a digit that is not hex.
			Color result = Color.Empty;

			// Only one leading '#' is removed, so both "FF8000" and "#FF8000" are accepted. The
			// check runs outside the try, so hex must not be null.
			if (hex.StartsWith( "#" ))
			{
				hex = hex.Remove( 0, 1 );
			}

			// Only six digits are accepted after the prefix is removed. For example, "#FFF"
			// becomes "FFF" with a length of 3 and returns Color.Empty.
			if (hex.Length == 6)
			{
				try
				{
					// The string is read in two-character pairs for red, green and blue. For
					// example, "FF8000" gives r = 255, g = 128 and b = 0.
					int r = HexToInt( hex.Substring( 0, 2 ) );
					int g = HexToInt( hex.Substring( 2, 2 ) );
					int b = HexToInt( hex.Substring( 4, 2 ) );

					// The three-argument FromArgb sets alpha to 255, so a parsed color is always
					// opaque.
					result = Color.FromArgb( r, g, b );
				}
				catch
				{
					// A pair that is not valid hex, such as "GG", makes Int32.Parse throw. The
					// exception is caught and the method returns Color.Empty instead of passing
					// the error on.
					result = Color.Empty;
				}
			}

			return result;
		}

		public static String RGBToHex( int red, int green, int blue )
		{
			// Each component becomes two uppercase hex digits when it is in the range 0 to 255.
			// The result has no '#' prefix, and HexToColor accepts it either way.
			String redHex = IntToHex( red );
			String greenHex = IntToHex( green );
			String blueHex = IntToHex( blue );

			// Concatenate joins the three pieces and caches the result, so a repeated color
			// returns the string already built for it.
			return Concatenate( redHex, greenHex, blueHex );
		}

		public static String ColorToHex( Color color )
		{
			// Alpha is dropped. For example, FromArgb(255, 128, 0) gives "FF" + "80" + "00" =
			// "FF8000", and reading that back with HexToColor gives an opaque color.
			return RGBToHex( color.R, color.G, color.B );
		}

		private static int HexToInt( string hexString )
		{
			// NumberStyles.HexNumber parses the text as bare hex digits without a "0x" prefix. A
			// null format provider means the current culture is used, which does not affect hex
			// digits.
			return Int32.Parse( hexString, NumberStyles.HexNumber, null );
		}

		private static String IntToHex( int number )
		{
			String result;

			// The cache lookup comes first, so each component value is formatted only once per
			// thread and later calls return the cached string.
			IntToStringCache cache = GetRGBComponentToHexCache();
			if ( cache.ContainsKey( number ) )
			{
				result = cache[number];
			}
			else
			{
				StringBuilder buffer = GetBuffer();
				buffer.Length = 0;

				// The "X" format writes uppercase hex with no padding. For example, 10 gives "A"
				// and 255 gives "FF".
				buffer.AppendFormat( "{0:X}", number );
				// A single digit, meaning a value from 0 to 15, gets a leading zero so that every
				// component takes two characters. For example, 10 becomes "0A", which keeps the
				// joined six-digit string aligned for HexToColor.
				if ( buffer.Length == 1)
				{
					buffer.Insert( 0, "0" );
				}

				result = buffer.ToString();
				// The padded string is stored under the original number, so the next call for 10
				// returns "0A" straight from the cache.
				cache.Add( number, result );
			}

			return result;
		}
	}
}
