using System;
using System.Collections.Generic;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Counts Japanese text by width, with full-width characters taken as two bytes and all others
	/// as one.
	/// </summary>
	internal static class JpnHelper
	{
		#region IsSurrogate, IsDBCS, IsSBCS, IsKatakana, IsHiragana

		internal static bool IsSurrogate(char c)
		{
			return (c >= 0xD800 && c <= 0xDFFF);
		}

		internal static bool IsDBCS(char c)
		{
			return CharHelper.IsFullWidth(c);
		}

		internal static bool IsSBCS(char c)
		{
			return !CharHelper.IsFullWidth(c);
		}

		internal static bool IsKatakana(char c)
		{
			return CharHelper.IsKatakana(c);
		}

		internal static bool IsHiragana(char c)
		{
			return CharHelper.IsHiragana(c);
		}

		#endregion IsSurrogate, IsDBCS, IsSBCS, IsKatakana, IsHiragana
		
		#region GetByteLength, Substring

		///<summary>
		/// Returns length of string in bytes (DBCS chars are counting as two bytes).
		/// If length in bytes was calculated for [start, start + length) range,
		/// then (start, length) >= 0. If (start, length) < 0 then length was calculated 
		/// for the range (start + length, -start]
		///</summary>
		public static int GetByteLength(string str, int start, int length)
		{
			if (str == null || str == string.Empty)
				return 0;

			// The range is turned into an inclusive [start, begin] pair. For example, start 2 and
			// length 3 give chars 2..4, while start 5 and length -3 give chars 3..5.
			int begin = start + length; int end;
			if (length < 0)
			{
				begin += 1; end = start; start = begin; begin = end;
			}
			else
				begin -= 1;

			// A range lying wholly outside the string counts as zero bytes. A range lying partly
			// outside is clipped to the string.
			if (start >= str.Length || begin < 0)
				return 0;

			if (start < 0) start = 0;
			if (begin >= str.Length) begin = str.Length - 1;

			// Each character counts once here, and the loop below adds one more for each
			// full-width character.
			int len = begin - start + 1;

			// count DBCS chars
			for (int i = start; i <= begin; i++)
				if (JpnHelper.IsDBCS(str[i]))
					len++;

			return len;
		}

		///<summary>
		/// Returns sub-string of given length in bytes from sting represented by string instanse.
		/// DBCS chars are counting as two bytes.
		///</summary>
		public static string Substring(string str, int lengthInBytes)
		{
			if (str == null || str == string.Empty)
				return string.Empty;

			if (lengthInBytes <= 0)
				return string.Empty;

			List<char> chars = new List<char>();
			string s = str;

			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// The budget is checked before each character, so the loop stops once the bytes
				// are used up.
				if (lengthInBytes <= 0)
					break;

				if (JpnHelper.IsDBCS(c))
					lengthInBytes -= 2;
				else
					lengthInBytes--;

				// A full-width character that would overrun the budget is dropped rather than
				// split. For example, "aあ" with 2 bytes gives "a".
				if (lengthInBytes >= 0)
					chars.Add(c);
			}
			
			return new string(chars.ToArray());
		}

		#endregion GetByteLength, Substring

		#region String.GetByteLength

		///<summary>
		/// Returns length of string in bytes (DBCS chars are counting as two bytes).
		///</summary>
		public static int GetByteLength(string str)
		{
			if (str == null)
				return 0;

			return GetByteLength(str, 0, str.Length);
		}

		#endregion String.GetByteLength
	}
}
