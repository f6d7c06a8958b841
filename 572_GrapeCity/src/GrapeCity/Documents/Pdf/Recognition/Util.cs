/*
 * Holds text helpers for recognized characters: tests that classify strings by script or character
 * class, and ReorderRTL, which puts a line of chars into right-to-left order. ReorderRTL splits
 * the list into runs of whitespace, RTL and other characters, then emits the runs last to first,
 * reversing the chars only inside RTL runs.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Recognition.Core;

namespace GrapeCity.Documents.Pdf.Recognition
{
	internal static partial class Util
	{
		public const string c_UnknownChar = "?";

		public static bool IsArabicChar(char ch)
		{
			// Covers the Arabic block and both Arabic presentation-form blocks.
			if (ch >= '\u0600' && ch <= '\u06FF' ||
				ch >= '\uFB50' && ch <= '\uFDFF' ||
				ch >= '\uFE70' && ch <= '\uFEFE')
				return true;
			return false;
		}

		public static bool IsRightToLeft(char ch)
		{
			if (ch >= '\u0590' && ch <= '\u05FF')
				return true;
			if (IsArabicChar(ch))
				return true;
			return false;
		}

		public static string GetText(TextTokenItem tti)
		{
			var ch = tti.CharInfo;
			if (ch != null && !string.IsNullOrEmpty(ch.Text))
				return ch.Text;

			// A missing CharInfo or empty text both yield the unknown-char marker.
			return c_UnknownChar;
		}

		/// <summary>
		/// An empty string counts as letters or digits.
		/// </summary>
		public static bool IsLetterOrDigit(string s)
		{
			for (int i = 0; i < s.Length; i++)
				if (!char.IsLetterOrDigit(s, i))
					return false;
			return true;
		}

		/// <summary>
		/// True if any char is Hebrew or Arabic; an empty string gives false.
		/// </summary>
		public static bool IsRightToLeft(string text)
		{
			for (int i = 0; i < text.Length; i++)
				if (IsRightToLeft(text[i]))
					return true;
			return false;
		}

		public static bool IsDelimiterOrWhiteSpace(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (!char.IsWhiteSpace(ch) &&
					!char.IsPunctuation(ch) &&
					!char.IsSeparator(ch))
					return false;
			}
			return true;
		}

		public static bool IsWhiteSpace(string text)
		{
			for (int i = 0; i < text.Length; i++)
				if (!char.IsWhiteSpace(text[i]))
					return false;
			return true;
		}

		private enum RangeType
		{
			RTL,
			WhiteSpace,
			Other
		}

		private struct Range
		{
			public int Start;
			public int End;
			public RangeType Type;

			public Range(int start, int end, RangeType type)
			{
				Start = start;
				End = end;
				Type = type;
			}
		}

		public class CharInfo
		{
			public TextMap.Char Char;
			public string Text;
			public int CharIndex;
		}

		public static void ReorderRTL(List<CharInfo> chars)
		{
			int i = 0;
			// Without any RTL char the list is left untouched.
			for (; i < chars.Count && !IsRightToLeft(chars[i].Text); i++) { }
			if (i >= chars.Count)
				return;

			List<Range> ranges = new List<Range>();

			i = 0;
			// An empty Text counts as whitespace, since IsWhiteSpace is vacuously true for it.
			while (i < chars.Count)
			{
				string text = chars[i].Text;
				int rangeStart = i;
				i++;
				RangeType type;
				if (IsWhiteSpace(text))
				{
					type = RangeType.WhiteSpace;
					for (; i < chars.Count && IsWhiteSpace(chars[i].Text); i++) { }
				}
				else if (IsRightToLeft(text))
				{
					type = RangeType.RTL;
					for (; i < chars.Count && IsRightToLeft(chars[i].Text); i++) { }
				}
				else
				{
					type = RangeType.Other;
					for (; i < chars.Count && !IsRightToLeft(chars[i].Text) && !IsWhiteSpace(chars[i].Text); i++) { }
				}
				ranges.Add(new Range(rangeStart, i, type));
			}

			var charsNew = new CharInfo[chars.Count];
			int count = 0;
			// Example: [a][b][ ][R1][R2] gives runs Other 0-2, WhiteSpace 2-3, RTL 3-5; the output
			// is R2 R1, space, a b.
			for (i = ranges.Count - 1; i >= 0; i--)
			{
				Range r = ranges[i];
				if (r.Type == RangeType.RTL)
				{
					for (int j = r.End - 1; j >= r.Start; j--, count++)
						charsNew[count] = chars[j];
				}
				else
				{
					for (int j = r.Start; j < r.End; j++, count++)
						charsNew[count] = chars[j];
				}
			}

			// Rewrites the caller's list in place rather than returning a new one.
			chars.Clear();
			chars.AddRange(charsNew);
		}

	}
}
