namespace C1.Win.LandeRoChecker
{
	internal static class EasternLngUtil
	{
		/// <summary>
		/// Inclusive UTF-16 code unit bounds; the rows must stay in ascending order because row 0
		/// serves as a quick lower limit.
		/// </summary>
		static int[,] _ranges = new int[,]
		{
			{0x2E80, 0x9FFF},	// CJK Radicals Supplement through CJK unified ideographs
			{0xA000, 0xA63F},	// Yi Syllables, Yi Radicals, Lisu, Vai
			{0xA6A0, 0xA71F},	// Bamum, Modifier tone letters
			{0xA800, 0xA82F},	// Syloti Nagri
			{0xA840, 0xD7FF},	// Phags-pa through Hangul Syllables and Hangul Jamo Ext. B
			{0xF900, 0xFAFF},	// CJK Compatibility Ideographs
			{0xFE30, 0xFE4F}	// CJK Compatibility Forms
		};

		public static bool IsEasternLanguage(string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			for (int i = 0; i < s.Length; i++)
			{
				int ch = s[i];
				// Characters below the first range, including all Latin text, skip the range scan.
				if (ch >= _ranges[0, 0])
				{
					for (int r = 0; r < _ranges.GetLength(0); r++)
						if (ch >= _ranges[r, 0] && ch <= _ranges[r, 1])
							return true;
				}
			}
			return false;
		}
	}
}
