/*
 * Holds the built-in color schemes keyed by ColorScheme and hands out series colors from them,
 * generating more when a chart needs more than a scheme supplies. Each built-in palette starts
 * with ten colors. Slots 0 to 3 are served by the primary to quaternary getters, and from slot 4
 * on come the colors that NextColor deals out in turn. When NextColor runs past the end,
 * EnsureColorCount grows the array in blocks of six, deriving each new color from the one six
 * slots earlier with raised lightness. The palette table is built lazily on the first static
 * lookup and shared by every caller, so NextColor positions and grown arrays persist until
 * ResetIndex or ResetPalette.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.DorviRo
{
	internal class ColorPalette
	{
		/// <summary>
		/// Index of the first color handed out by NextColor; slots 0 to 3 are reserved for the
		/// fixed getters and never cycled.
		/// </summary>
		private const int FirstElementIndex = 4;
		/// <summary>
		/// Colors are generated in blocks of this size, and each generated color derives from the
		/// color this many slots before it.
		/// </summary>
		private const int BuildSetSize = 6;

		private string _name;
		/// <summary>
		/// Position of the next color NextColor returns; it stays within 4 to 39 because NextColor
		/// wraps it back.
		/// </summary>
		private int _index = FirstElementIndex;
		/// <summary>
		/// EnsureColorCount may replace this with a longer array, so an array returned earlier by
		/// GetColors does not see later growth.
		/// </summary>
		private Color[] _colors;

        /// <summary>
        /// Created and filled by InitPalettes on first need; there is one instance per scheme,
        /// shared by all users of that scheme.
        /// </summary>
        private static Dictionary<ColorScheme, ColorPalette> _palettes;

		/// <summary>
		/// Stores the given array itself, without copying it.
		/// </summary>
		public ColorPalette(string name, params Color[] colors)
		{
			_name = name;
			_colors = colors;
		}

		public string GetName() { return _name; }
		public Color[] GetColors() { return _colors; }

		/// <summary>
		/// Precondition: the array needs at least four entries for these getters.
		/// </summary>
		public Color GetPrimaryColor() { return _colors[0]; }
		public Color GetSecondaryColor() { return _colors[1]; }
		public Color GetTertiaryColor() { return _colors[2]; }
		public Color GetQuaternaryColor() { return _colors[3]; }

		// Better than in an iterator - gets a color, if required even resizes the array and regenerates colors
		public Color NextColor()
		{
			// add new color to array if required
			if (_index >= _colors.Length)
			{
				// With _index 10 on a ten-color palette, this asks for 7 cycled colors;
				// EnsureColorCount rounds that up to 12 and grows the array to 16.
				EnsureColorCount(_index - FirstElementIndex + 1); // enlarge array
			}
			Color color = _colors[_index++];
			// Wraps after slot 39, so at most 36 cycled colors (six blocks of six) are used before
			// the sequence repeats from slot 4, and the array never needs more than 40 entries.
			if (_index >= FirstElementIndex + 36)
			{
				_index = FirstElementIndex;
			}
			return color;
		}

		/// <summary>
		/// Restarts the cycle at slot 4; generated colors stay in the array and are reused on the
		/// next pass.
		/// </summary>
		public void ResetIndex()
		{
			// reset the current index
			_index = FirstElementIndex;
		}

		// resize the array of colors, applying last six colors from array on new generated colors
		private bool EnsureColorCount(int count)
		{
			// check for enough colors
			if (_colors == null || _colors.Length < 10)
			{
				// A palette without a complete first block at slots 4 to 9 is not grown, and false
				// is returned.
				return false;
			}
			// count is the number of cycled colors needed beyond the four reserved slots.
			if (count + FirstElementIndex <= _colors.Length)
			{
				return true;    // enough space
			}
			// Round up to whole blocks, e.g. count 7 gives 12 and count 13 gives 18.
			count = (int)Math.Round(Math.Ceiling(count / (double)BuildSetSize) * BuildSetSize);
			// The last six existing colors are the seeds for the first new block.
			int bStart = _colors.Length - BuildSetSize;  // color index  from which is buildset active for rebuild
			int colorsLength = count + FirstElementIndex;
			Color[] colorsNew = new Color[colorsLength];
			_colors.CopyTo(colorsNew, 0); // copy actual palette colors
			// calculate new colors, only last buildset will be active
			colorsLength -= BuildSetSize;
			// Each q writes slot q+6 from slot q, so when more than one block is added, later
			// blocks read colors written earlier in this same loop. E.g. growing from 10 to 16
			// runs q over 4 to 9 and fills 10 to 15.
			for (int q = bStart; q < colorsLength; q++)
			{
				Color color = colorsNew[q];
				// get HSB values, brightness rises each step and wraps around
				float hue = color.GetHue();
				float saturation = color.GetSaturation();
				// Lightness rises by 0.07 and wraps modulo 1, and a result under 0.25 is raised by
				// 0.25, e.g. 0.96 becomes 0.03 and then 0.28. Hue and saturation are kept.
				float brightness = (color.GetBrightness() + 0.07f) % 1f;
				if (brightness < 0.25f)
				{
					// blacks are not very visible, enlarge bright if required
					brightness += 0.25f;
				}
				// Color.GetBrightness returns the HSL lightness, which matches the lightness
				// argument of FromHsl.
				color = FromHsl((double)hue, (double)saturation, (double)brightness);
				colorsNew[q + BuildSetSize] = color;
			}
			// Swapping in the new array makes the grown colors visible to NextColor and to later
			// GetColors calls.
			_colors = colorsNew;
			return true;
		}

		public static void ResetPalette(ColorGeneration cg)
		{
			// Custom and CopyCurrentToCustom have no built-in palette; any other ColorGeneration
			// value is cast by its numeric value to ColorScheme.
			if (cg != ColorGeneration.Custom && cg != ColorGeneration.CopyCurrentToCustom)
			{
				FindPalette((ColorScheme)cg).ResetIndex();
			}
		}

		public static ColorPalette GetPalette(ColorGeneration cg)
		{
			// Returns null for the two custom values, so callers must handle a missing palette.
			if (cg != ColorGeneration.Custom && cg != ColorGeneration.CopyCurrentToCustom)
			{
				return FindPalette((ColorScheme)cg);
			}
			return null;
		}

		// gets the palette of the selected color sample
		public static ColorPalette FindPalette(ColorScheme cg)
		{
			// InitPalettes fills the table before the indexer reads it; a scheme without an entry
			// makes the dictionary indexer throw KeyNotFoundException.
			if (_palettes == null)
			{
				InitPalettes();
			}
			return _palettes[cg];
		}

		/// <summary>
		/// Returns the palette's live array, including any colors generated so far; the editor
		/// paints slots 4 to 9 from it.
		/// </summary>
		public static Color[] GetPaletteColors(ColorScheme cg)
		{
			return FindPalette(cg).GetColors();
		}

		public static bool EnsurePaletteCapacity(ColorScheme cg, int colorIndex)
		{
			if (_palettes == null)
			{
				InitPalettes();
			}
			ColorPalette cs = _palettes[cg];
			if (cs == null)
			{
				return false;
			}
			// colorIndex counts cycled colors after the four reserved slots; the result is false
			// when the palette is too short to grow.
			return cs.EnsureColorCount(colorIndex); // e.g. indices 4-9 valid -> item 10 needs to enlarge the array...
		}

		private static void InitPalettes()
		{
            // Each palette lists ten colors: slots 0 to 3 for the fixed getters and slots 4 to 9
            // as the first block of series colors.
            _palettes = new Dictionary<ColorScheme, ColorPalette>();

			// Unlike the other schemes, this one is created with an empty name, and its first four
			// slots are not white and black.
			_palettes[ColorScheme.a] = new ColorPalette(string.Empty, new Color[]{
			Color.FromArgb(189, 0, 0), 
			Color.FromArgb(255, 0, 0), 
			Color.FromArgb(255, 190, 0), 
			Color.FromArgb(255, 255, 0), 
			Color.FromArgb(148, 215, 82), 
			Color.FromArgb(0, 182, 82), 
			Color.FromArgb(0, 182, 239), 
			Color.FromArgb(0, 117, 198), 
			Color.FromArgb(0, 34, 99), 
			Color.FromArgb(115, 53, 156)});

			_palettes[ColorScheme.b] = new ColorPalette("Office", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(21, 72, 123), 
			Color.FromArgb(239, 239, 231), 
			Color.FromArgb(74, 130, 189), 
			Color.FromArgb(198, 80, 74), 
			Color.FromArgb(156, 186, 90), 
			Color.FromArgb(132, 101, 165), 
			Color.FromArgb(74, 174, 198), 
			Color.FromArgb(247, 150, 66)});

			_palettes[ColorScheme.c] = new ColorPalette("GrayScale", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(0, 0, 0), 
			Color.FromArgb(255, 255, 255), 
			Color.FromArgb(222, 222, 222), 
			Color.FromArgb(180, 180, 180), 
			Color.FromArgb(150, 150, 150), 
			Color.FromArgb(130, 130, 130), 
			Color.FromArgb(90, 90, 90), 
			Color.FromArgb(75, 75, 75)});

			_palettes[ColorScheme.d] = new ColorPalette("Apex", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(107, 101, 107), 
			Color.FromArgb(206, 195, 214), 
			Color.FromArgb(206, 186, 99), 
			Color.FromArgb(156, 178, 132), 
			Color.FromArgb(107, 178, 206), 
			Color.FromArgb(99, 134, 206), 
			Color.FromArgb(123, 105, 206), 
			Color.FromArgb(165, 120, 189)});

			_palettes[ColorScheme.e] = new ColorPalette("Aspect", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(51, 46, 51), 
			Color.FromArgb(231, 223, 214), 
			Color.FromArgb(247, 125, 0), 
			Color.FromArgb(56, 39, 51), 
			Color.FromArgb(21, 89, 123), 
			Color.FromArgb(74, 134, 66), 
			Color.FromArgb(99, 72, 123), 
			Color.FromArgb(198, 154, 90)});

			_palettes[ColorScheme.f] = new ColorPalette("Civic", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(99, 105, 132), 
			Color.FromArgb(198, 211, 214), 
			Color.FromArgb(214, 96, 74), 
			Color.FromArgb(206, 182, 0), 
			Color.FromArgb(40, 174, 173), 
			Color.FromArgb(140, 120, 115), 
			Color.FromArgb(140, 178, 140), 
			Color.FromArgb(14, 146, 74)});

			_palettes[ColorScheme.g] = new ColorPalette("Concourse", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(66, 68, 66), 
			Color.FromArgb(222, 247, 255), 
			Color.FromArgb(43, 162, 189), 
			Color.FromArgb(222, 28, 43), 
			Color.FromArgb(239, 101, 21), 
			Color.FromArgb(56, 96, 156), 
			Color.FromArgb(66, 72, 123), 
			Color.FromArgb(123, 61, 74)});

			_palettes[ColorScheme.h] = new ColorPalette("Equity", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(107, 101, 99), 
			Color.FromArgb(239, 231, 222), 
			Color.FromArgb(214, 72, 21), 
			Color.FromArgb(156, 43, 21), 
			Color.FromArgb(165, 142, 107), 
			Color.FromArgb(148, 96, 82), 
			Color.FromArgb(148, 134, 132), 
			Color.FromArgb(132, 93, 90)});

			_palettes[ColorScheme.i] = new ColorPalette("Flow", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(0, 96, 123), 
			Color.FromArgb(222, 247, 255), 
			Color.FromArgb(0, 109, 198), 
			Color.FromArgb(0, 158, 222), 
			Color.FromArgb(0, 211, 222), 
			Color.FromArgb(21, 207, 156), 
			Color.FromArgb(123, 203, 99), 
			Color.FromArgb(165, 195, 74)});

			_palettes[ColorScheme.j] = new ColorPalette("Foundry", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(99, 105, 82), 
			Color.FromArgb(239, 235, 222), 
			Color.FromArgb(115, 162, 115), 
			Color.FromArgb(181, 207, 181), 
			Color.FromArgb(173, 207, 214), 
			Color.FromArgb(198, 190, 173), 
			Color.FromArgb(206, 199, 148), 
			Color.FromArgb(239, 182, 181)});

			_palettes[ColorScheme.k] = new ColorPalette("Median", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(115, 93, 82), 
			Color.FromArgb(239, 223, 198), 
			Color.FromArgb(148, 182, 214), 
			Color.FromArgb(222, 130, 66), 
			Color.FromArgb(165, 170, 132), 
			Color.FromArgb(222, 178, 90), 
			Color.FromArgb(123, 166, 156), 
			Color.FromArgb(148, 142, 140)});

			_palettes[ColorScheme.l] = new ColorPalette("Metro", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(74, 89, 107), 
			Color.FromArgb(214, 239, 255), 
			Color.FromArgb(123, 211, 56), 
			Color.FromArgb(239, 21, 123), 
			Color.FromArgb(255, 186, 0), 
			Color.FromArgb(0, 174, 222), 
			Color.FromArgb(115, 138, 206), 
			Color.FromArgb(21, 178, 156)});

			_palettes[ColorScheme.m] = new ColorPalette("Module", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(90, 96, 123), 
			Color.FromArgb(214, 215, 214), 
			Color.FromArgb(247, 174, 0), 
			Color.FromArgb(99, 182, 206), 
			Color.FromArgb(231, 109, 123), 
			Color.FromArgb(107, 182, 107), 
			Color.FromArgb(239, 134, 82), 
			Color.FromArgb(198, 72, 66)});

			_palettes[ColorScheme.n] = new ColorPalette("Opulent", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(181, 61, 156), 
			Color.FromArgb(247, 231, 239), 
			Color.FromArgb(189, 61, 107), 
			Color.FromArgb(173, 101, 189), 
			Color.FromArgb(222, 109, 51), 
			Color.FromArgb(255, 182, 56), 
			Color.FromArgb(206, 109, 165), 
			Color.FromArgb(255, 142, 56)});

			_palettes[ColorScheme.o] = new ColorPalette("Oriel", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(82, 93, 107), 
			Color.FromArgb(255, 243, 156), 
			Color.FromArgb(255, 134, 51), 
			Color.FromArgb(115, 154, 222), 
			Color.FromArgb(181, 43, 21), 
			Color.FromArgb(247, 207, 43), 
			Color.FromArgb(173, 186, 214), 
			Color.FromArgb(115, 125, 132)});

			_palettes[ColorScheme.p] = new ColorPalette("Origin", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(66, 68, 82), 
			Color.FromArgb(222, 235, 239), 
			Color.FromArgb(115, 125, 165), 
			Color.FromArgb(156, 186, 206), 
			Color.FromArgb(214, 219, 123), 
			Color.FromArgb(255, 219, 123), 
			Color.FromArgb(189, 134, 115), 
			Color.FromArgb(140, 114, 107)});

			_palettes[ColorScheme.q] = new ColorPalette("Paper", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(66, 76, 34), 
			Color.FromArgb(255, 251, 206), 
			Color.FromArgb(165, 182, 148), 
			Color.FromArgb(247, 166, 66), 
			Color.FromArgb(231, 190, 43), 
			Color.FromArgb(214, 146, 165), 
			Color.FromArgb(156, 134, 198), 
			Color.FromArgb(132, 158, 198)});

			_palettes[ColorScheme.r] = new ColorPalette("Solstice", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(74, 34, 21), 
			Color.FromArgb(231, 223, 206), 
			Color.FromArgb(56, 146, 165), 
			Color.FromArgb(255, 186, 0), 
			Color.FromArgb(198, 43, 43), 
			Color.FromArgb(132, 170, 51), 
			Color.FromArgb(148, 66, 0), 
			Color.FromArgb(66, 89, 140)});

			_palettes[ColorScheme.s] = new ColorPalette("Technic", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(56, 56, 56), 
			Color.FromArgb(214, 211, 214), 
			Color.FromArgb(107, 162, 181), 
			Color.FromArgb(206, 174, 0), 
			Color.FromArgb(140, 138, 165), 
			Color.FromArgb(115, 134, 99), 
			Color.FromArgb(156, 146, 115), 
			Color.FromArgb(123, 134, 140)});

			_palettes[ColorScheme.t] = new ColorPalette("Trek", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(74, 56, 51), 
			Color.FromArgb(255, 239, 206), 
			Color.FromArgb(247, 162, 43), 
			Color.FromArgb(165, 101, 74), 
			Color.FromArgb(181, 138, 132), 
			Color.FromArgb(198, 154, 107), 
			Color.FromArgb(165, 150, 115), 
			Color.FromArgb(198, 117, 43)});

			_palettes[ColorScheme.u] = new ColorPalette("Urban", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(66, 68, 82), 
			Color.FromArgb(222, 223, 222), 
			Color.FromArgb(82, 85, 140), 
			Color.FromArgb(66, 130, 132), 
			Color.FromArgb(165, 76, 165), 
			Color.FromArgb(198, 101, 43), 
			Color.FromArgb(140, 93, 56), 
			Color.FromArgb(90, 146, 181)});

			_palettes[ColorScheme.v] = new ColorPalette("Verve", new Color[]{
			Color.White, 
			Color.Black, 
			Color.FromArgb(99, 101, 99), 
			Color.FromArgb(214, 211, 214), 
			Color.FromArgb(255, 56, 140), 
			Color.FromArgb(231, 0, 90), 
			Color.FromArgb(156, 0, 123), 
			Color.FromArgb(107, 0, 123), 
			Color.FromArgb(0, 89, 214), 
			Color.FromArgb(0, 53, 156)});

		}

		// RGB calculation from hue saturation brightness - simple algorithm
		public static Color FromHsl(double hue, double saturation, double br)
		{
			// Zero lightness gives black for any hue or saturation.
			if (br == 0)
			{
				return Color.Black;
			}
			else if (saturation == 0)
			{
				// Zero saturation gives a gray at lightness times 255, truncated, e.g. 0.5 gives
				// 127.
				return Color.FromArgb((int)(255 * br), (int)(255 * br), (int)(255 * br));
			}
			// Hue in degrees is scaled to a fraction of a turn.
			hue /= 360;
			// m1 is the upper and m2 the lower channel level of the usual HSL to RGB conversion.
			double m1 = br <= .5 ? br * (1 + saturation) : br + saturation - br * saturation;
			double m2 = 2 * br - m1;
			// Red, green and blue sample the hue offset by plus one third, zero and minus one
			// third of a turn.
			double[] rgb = { hue + 1.0 / 3, hue, hue - 1.0 / 3 };
			double[] result = new double[3];
			for (int i = 0; i < 3; i++)
			{
				// Each offset is wrapped back into the range 0 to 1.
				if (rgb[i] < 0)
				{
					rgb[i]++;
				}
				if (rgb[i] > 1)
				{
					rgb[i]--;
				}
				// The ramp rises from m2 to m1 over the first sixth, holds m1 up to one half,
				// falls back to m2 by two thirds, then holds m2. E.g. hue 0, saturation 1 and
				// lightness 0.5 give m1 1 and m2 0, so the channels are 1, 0 and 0, or (255, 0,
				// 0).
				if (6 * rgb[i] < 1)
				{
					result[i] = m2 + ((m1 - m2) * rgb[i] * 6);
				}
				else if (2 * rgb[i] < 1)
				{
					result[i] = m1;
				}
				else if (3 * rgb[i] < 2)
				{
					result[i] = m2 + ((m1 - m2) * ((2.0 / 3) - rgb[i]) * 6);
				}
				else
				{
					result[i] = m2;
				}
				// Each channel is scaled to 0 to 255 and rounded before the color is built.
				result[i] = Math.Round(255 * result[i]);
			}
			return Color.FromArgb((int)result[0], (int)result[1], (int)result[2]);
		}
	}
}
