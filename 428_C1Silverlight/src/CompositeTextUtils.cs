/*
 * Splits strings into text elements and compares two such lists to describe one edit as an offset,
 * a count of added elements and a count of removed elements. GetTextChange matches a common prefix
 * and then a common suffix; when the two overlap, the split is ambiguous and the caller's cursor
 * position picks the offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.Silverlight
{
	internal static class CompositeTextUtils
	{
		public static TextChangeInfo GetTextChange(IList<string> oldTextArr, IList<string> newTextArr, int cursorPosition)
		{
			TextChangeInfo result = new TextChangeInfo();

			int oldLength = oldTextArr.Count;
			int newLength = newTextArr.Count;

			int maxMatchedLength = Math.Min(oldLength, newLength);
			int leftMatchEnd = maxMatchedLength;
			for (int i = 0; i < maxMatchedLength; i++)
			{
				if (oldTextArr[i] != newTextArr[i])
				{
					leftMatchEnd = i;
					break;
				}
			}
			// Identical lists return all zeros.
			if ((leftMatchEnd == oldLength) && (oldLength == newLength))
			{
				return result;
			}

			int rightMatchCount = 0;
			if (leftMatchEnd < oldLength)
			{
				for (int i = oldLength - 1, j = newLength - 1; i >= 0 && j >= 0; i--, j--)
				{
					if (oldTextArr[i] != newTextArr[j])
					{
						break;
					}

					rightMatchCount++;
				}
			}

			bool adjustedByCursor = false;
			if (oldLength <= newLength)
			{
				// Repeated elements can make prefix and suffix overlap: old a,b,a and new a,b,b,a
				// give prefix 2 and suffix 2, so the suffix is cut to 1 and the cursor decides
				// where the insert was.
				if ((leftMatchEnd + rightMatchCount) > oldLength)
				{
					adjustedByCursor = true;
					rightMatchCount = oldLength - leftMatchEnd;
				}

				// For old a,b,c and new a,b,x,c this gives prefix 2 and suffix 1, so Offset 2,
				// AddedLength 1, RemovedLength 0.
				var addedCountByLength = newLength - oldLength;
				var addedCountByText = oldLength - leftMatchEnd - rightMatchCount;

				result.Offset = leftMatchEnd;
				result.AddedLength = addedCountByLength + addedCountByText;
				result.RemovedLength = addedCountByText;

			}
			else
			{
				if ((leftMatchEnd + rightMatchCount) > newLength)
				{
					adjustedByCursor = true;
					rightMatchCount = newLength - leftMatchEnd;
				}

				var removedCountByLength = oldLength - newLength;
				var removedCountByText = oldLength - leftMatchEnd - rightMatchCount;

				result.Offset = leftMatchEnd;
				// For old a,b,c,d and new a,x,d this gives Offset 1, RemovedLength 2, AddedLength
				// 1.
				result.AddedLength = removedCountByText - removedCountByLength;
				result.RemovedLength = removedCountByText;
			}

			if (adjustedByCursor)
			{
				// Places the change just before the cursor; a negative result keeps the
				// prefix-based offset.
				int newOffset = cursorPosition - result.AddedLength;
				if (newOffset >= 0)
				{
					result.Offset = newOffset;
				}
			}

			return result;
		}

		public static IList<string> ConvertToSymbolList(string str)
		{
			var isEmpty = string.IsNullOrEmpty(str);
			var result = new List<string>(isEmpty ? 0 : str.Length);

			if (isEmpty)
			{
				return result;
			}

			// Text elements keep surrogate pairs and combining sequences together as one entry, so
			// all offsets count text elements rather than UTF-16 units.
			var charEnumerator = StringInfo.GetTextElementEnumerator(str);
			while (charEnumerator.MoveNext())
			{
				result.Add(charEnumerator.GetTextElement());
			}

			return result;
		}

		public static string ConvertSymbolListToString(IList<string> symbols)
		{
			var stb = new StringBuilder(symbols.Count);
			foreach (var cha in symbols)
			{
				stb.Append(cha);
			}
			return stb.ToString();
		}
	}

	internal class TextChangeInfo
	{
		public int Offset { get; set; }

		public int AddedLength { get; set; }

		public int RemovedLength { get; set; }
	}
}
