using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.C1BarCode
{
	/// <summary>
	/// The renderers BarCodeControl.CreateRenderer names for its first five code types, which stand in no part:
	/// written from that caller and BarCodeRenderer (DrawBarCode measures with a null Graphics and returns the width in
	/// pixels), with the symbologies' public encoding tables. See BarCodeType for which code type draws which symbology.
	/// </summary>
	internal abstract class WidthPatternRenderer : BarCodeRenderer
	{
		internal WidthPatternRenderer(BarCodeControl owner) : base(owner)
		{
		}

		/// <summary>
		/// Draws alternating bars and spaces, a bar first. Each element is 'n' (narrow), 'w' (wide) or a digit: that
		/// many narrow modules.
		/// </summary>
		protected void DrawElements(Graphics g, Brush brush, string elements)
		{
			for (int i = 0; i < elements.Length; i++)
			{
				char c = elements[i];
				int w = c == 'n' ? barNarrow : c == 'w' ? barWide : (c - '0') * barNarrow;
				if (i % 2 == 0 && g != null)
					g.FillRectangle(brush, offset.X, offset.Y, w, barHeight);
				offset.X += w;
				textOffset += w;
			}
		}

		/// <summary>A narrow space between two characters.</summary>
		protected void Gap()
		{
			offset.X += barNarrow;
			textOffset += barNarrow;
		}

		protected void Start()
		{
			offset = Point.Empty;
			textOffset = 0;
		}

		/// <summary>The nine elements of a 0/1 table entry as narrow and wide.</summary>
		protected static string NarrowWide(string bits)
		{
			return bits.Replace('0', 'n').Replace('1', 'w');
		}
	}

	/// <summary>Code 39 (the Default code type): start and stop '*', characters separated by a narrow space.</summary>
	internal class DefaultRenderer : WidthPatternRenderer
	{
		internal const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

		internal static readonly string[] Patterns =
		{
			"000110100", "100100001", "001100001", "101100000", "000110001", "100110000", "001110000", "000100101",
			"100100100", "001100100", "100001001", "001001001", "101001000", "000011001", "100011000", "001011000",
			"000001101", "100001100", "001001100", "000011100", "100000011", "001000011", "101000010", "000010011",
			"100010010", "001010010", "000000111", "100000110", "001000110", "000010110", "110000001", "011000001",
			"111000000", "010010001", "110010000", "011010000", "010000101", "110000100", "011000100", "010101000",
			"010100010", "010001010", "000101010", "010010100"
		};

		internal DefaultRenderer(BarCodeControl owner) : base(owner)
		{
		}

		protected override int DrawBarCode(Graphics graphics, Brush brush, string text)
		{
			Start();
			string data = "*" + text.ToUpperInvariant() + "*";
			for (int i = 0; i < data.Length; i++)
			{
				int n = Chars.IndexOf(data[i]);
				if (n < 0 || (data[i] == '*' && i > 0 && i < data.Length - 1))
					throw new ArgumentException("Invalid character for Code39");
				if (i > 0)
					Gap();
				DrawElements(graphics, brush, NarrowWide(Patterns[n]));
			}
			return offset.X;
		}
	}

	/// <summary>
	/// Code 93 (the Code39 code type): start, the characters, the two check characters C and K (weights cycling 1 to
	/// 20 and 1 to 15 from the right, modulo 47), stop and a closing bar.
	/// </summary>
	internal class Code39Renderer : WidthPatternRenderer
	{
		internal const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

		internal static readonly string[] Patterns =
		{
			"131112", "111213", "111312", "111411", "121113", "121212", "121311", "111114", "131211", "141111",
			"211113", "211212", "211311", "221112", "221211", "231111", "112113", "112212", "112311", "122112",
			"132111", "111123", "111222", "111321", "121122", "131121", "212112", "212211", "211122", "211221",
			"221121", "222111", "112122", "112221", "122121", "123111", "121131", "311112", "311211", "321111",
			"112131", "113121", "211131", "121221", "312111", "311121", "122211"
		};

		internal const string StartStop = "111141";

		internal Code39Renderer(BarCodeControl owner) : base(owner)
		{
		}

		internal static int CheckValue(ArrayList values, int maxWeight)
		{
			int sum = 0;
			for (int i = values.Count - 1, weight = 1; i >= 0; i--)
			{
				sum += weight * (int)values[i];
				weight = weight == maxWeight ? 1 : weight + 1;
			}
			return sum % 47;
		}

		protected override int DrawBarCode(Graphics graphics, Brush brush, string text)
		{
			Start();
			ArrayList values = new ArrayList();
			foreach (char c in text.ToUpperInvariant())
			{
				int n = Chars.IndexOf(c);
				if (n < 0)
					throw new ArgumentException("Invalid character for Code93");
				values.Add(n);
			}
			values.Add(CheckValue(values, 20));
			values.Add(CheckValue(values, 15));

			DrawElements(graphics, brush, StartStop);
			foreach (int n in values)
				DrawElements(graphics, brush, Patterns[n]);
			DrawElements(graphics, brush, StartStop);
			DrawElements(graphics, brush, "1");
			return offset.X;
		}
	}

	/// <summary>
	/// Code 128 (the Alternate1 code type), character set B: start B, the characters (space to DEL), the check symbol
	/// (the start's value plus each character's value times its position, modulo 103) and stop.
	/// </summary>
	internal class Alternate1Renderer : WidthPatternRenderer
	{
		internal static readonly string[] Patterns =
		{
			"212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
			"221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
			"221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
			"212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
			"231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
			"231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
			"314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
			"112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
			"111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
			"214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
			"114131", "311141", "411131", "211412", "211214", "211232"
		};

		internal const int StartB = 104;
		internal const string Stop = "2331112";

		internal Alternate1Renderer(BarCodeControl owner) : base(owner)
		{
		}

		protected override int DrawBarCode(Graphics graphics, Brush brush, string text)
		{
			Start();
			int check = StartB;
			DrawElements(graphics, brush, Patterns[StartB]);
			for (int i = 0; i < text.Length; i++)
			{
				int value = text[i] - ' ';
				if (value < 0 || value > 95)
					throw new ArgumentException("Invalid character for Code128");
				check += value * (i + 1);
				DrawElements(graphics, brush, Patterns[value]);
			}
			DrawElements(graphics, brush, Patterns[check % 103]);
			DrawElements(graphics, brush, Stop);
			return offset.X;
		}
	}

	/// <summary>
	/// Interleaved 2 of 5 (the Alternate2 code type): digits in pairs, the first drawn in the bars and the second in
	/// the spaces, between a narrow start and a wide-narrow-narrow stop; an odd count gets a leading zero.
	/// </summary>
	internal class Alternate2Renderer : WidthPatternRenderer
	{
		internal static readonly string[] Patterns =
		{
			"nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn"
		};

		internal Alternate2Renderer(BarCodeControl owner) : base(owner)
		{
		}

		protected override int DrawBarCode(Graphics graphics, Brush brush, string text)
		{
			Start();
			foreach (char c in text)
				if (!char.IsDigit(c))
					throw new ArgumentException("Invalid character for interleaved 2 of 5");
			if (text.Length == 0)
				throw new ArgumentException("Interleaved 2 of 5 needs digits");
			if (text.Length % 2 != 0)
				text = "0" + text;

			DrawElements(graphics, brush, "nnnn");
			for (int i = 0; i < text.Length; i += 2)
			{
				string bars = Patterns[text[i] - '0'];
				string spaces = Patterns[text[i + 1] - '0'];
				char[] pair = new char[10];
				for (int k = 0; k < 5; k++)
				{
					pair[2 * k] = bars[k];
					pair[2 * k + 1] = spaces[k];
				}
				DrawElements(graphics, brush, new string(pair));
			}
			DrawElements(graphics, brush, "wnn");
			return offset.X;
		}
	}

	/// <summary>
	/// Codabar (the Alternate3 code type): the text between start and stop characters A to D (A and B when the text
	/// brings none), characters separated by a narrow space.
	/// </summary>
	internal class Alternate3Renderer : WidthPatternRenderer
	{
		internal const string Chars = "0123456789-$:/.+ABCD";

		internal static readonly string[] Patterns =
		{
			"0000011", "0000110", "0001001", "1100000", "0010010", "1000010", "0100001", "0100100", "0110000",
			"1001000", "0001100", "0011000", "1000101", "1010001", "1010100", "0010101", "0011010", "0101001",
			"0001011", "0001110"
		};

		internal Alternate3Renderer(BarCodeControl owner) : base(owner)
		{
		}

		protected override int DrawBarCode(Graphics graphics, Brush brush, string text)
		{
			Start();
			string data = text.ToUpperInvariant();
			if (data.Length < 2 || "ABCD".IndexOf(data[0]) < 0 || "ABCD".IndexOf(data[data.Length - 1]) < 0)
				data = "A" + data + "B";
			for (int i = 0; i < data.Length; i++)
			{
				int n = Chars.IndexOf(data[i]);
				bool startStop = n >= 16;
				if (n < 0 || (startStop && i > 0 && i < data.Length - 1))
					throw new ArgumentException("Invalid character for Codabar");
				if (i > 0)
					Gap();
				DrawElements(graphics, brush, NarrowWide(Patterns[n]));
			}
			return offset.X;
		}
	}
}
