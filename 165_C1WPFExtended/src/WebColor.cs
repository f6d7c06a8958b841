// Joined into C1.WPF.Extended from UWP's copy (528_C1XamlExtended/src/WebColor.cs): the property box makes default colours
// and brushes from colour strings through it, which no WPF part holds. WPF's Color for UWP's.
using System;
using System.Globalization;
using System.Windows.Media;

namespace C1.WPF.Extended
{
	/// <summary>
	/// Provides HTML color code utility functions.
	/// </summary>
    public static class WebColor
    {
		/// <summary>
		/// Converts a HTML color code into corresponding .NET Color.
		/// </summary>
		/// <param name="hexColor">HTML color* code. The following are the valid formats of
		/// HTML color codes: "#RRGGBB", "#AARRGGBB" or the git equivalence without the
		/// preceding '#' character.</param>
        public static Color ToColor(string hexColor)
        {
            return ToColor(hexColor, 255);
        }

		/// <summary>
		/// Converts a HTML color code into corresponding .NET Color and uses the
		/// provided alpha value if none was defined in the given color code.
		/// </summary>
		/// <param name="hexColor">HTML color* code. The following are the valid formats of
		/// HTML color codes: "#RRGGBB", "#AARRGGBB" or the git equivalence without the
		/// preceding '#' character.</param>
		/// <param name="alpha">Default value used for alpha channel value. It would be ignored
		/// in case the given color code contained that information.</param>
		public static Color ToColor(string hexColor, byte alpha)
        {
            // Null, empty, wrong-length and non-hex input all return a default Color rather than
            // throwing.
            if (string.IsNullOrEmpty(hexColor))
            {
                return new Color();
            }

			// Prepare the argument for parsing.
            if (hexColor.StartsWith("#"))
            {
                hexColor = hexColor.Substring(1);
            }

			// Length is checked after removing one leading '#', so only 6 or 8 hex digits pass.
			if (hexColor.Length != 6 && hexColor.Length != 8)
			{
				return new Color();
			}

			// An eight-digit code supplies its own alpha in the first two digits; otherwise alpha
			// is formatted as two hex digits. Example: "80FF0000" gives alpha 128, red 255.
			var aRGB = hexColor.Length == 8 ? hexColor.Substring(0, 2) : string.Format("{0:X2}", alpha);
			hexColor = hexColor.Length == 8 ? hexColor.Substring(2) : hexColor;
	
			var rBase16 = hexColor.Substring(0, 2);
			var gBase16 = hexColor.Substring(2, 2);
			var bBase16 = hexColor.Substring(4, 2);

			// Convert each base-16 number into corresponding base-10 number.
			Color ret = new Color();
			try
			{
				int aBase10 = Int32.Parse(aRGB, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				int rBase10 = Int32.Parse(rBase16, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				int gBase10 = Int32.Parse(gBase16, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				int bBase10 = Int32.Parse(bBase16, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			
				ret = Color.FromArgb(
					Byte.Parse(aBase10.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
					Byte.Parse(rBase10.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
					Byte.Parse(gBase10.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
					Byte.Parse(bBase10.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)
				);
			}
			catch
			{
				// A parse failure on any channel returns the default Color, because ret is
				// assigned only after all four succeed.
				return ret;
			}
			
			return ret;
        }
    }
}
