using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Win.Util
{
	/// <summary>
	/// Represents a contiguous range of character codes (inclusive boundaries).
	/// </summary>
	public class CodeRange : ICloneable
	{
		/// <summary>
		/// Gets the beginning of character code range.
		/// </summary>
		[XmlAttribute("First")]
		[DefaultValue(0)]
		internal ushort _first;
		/// <summary>
		/// Gets the end of character code range.
		/// </summary>
		[XmlAttribute("Last")]
		[DefaultValue(0)]
		internal ushort _last;

		/// <summary>
		/// Parameterless constructor used by XML serialization; leaves both bounds at zero, so the
		/// range holds only code 0 until the fields are set.
		/// </summary>
		internal CodeRange()
		{
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public CodeRange(ushort first, ushort last)
		{
			// A reversed range is rejected, so every instance built through this constructor keeps
			// First <= Last.
			if (first > last)
				throw new ArgumentException();
			_first = first;
			_last = last;
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public CodeRange(char ch)
			: this(ch, ch)
		{
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="first">UTF-16 character code representing the beginning of the character code range.</param>
		/// <param name="last">UTF-16 character code representing the end of the character code range.</param>
		public CodeRange(char first, char last)
			: this((ushort)first, (ushort)last)
		{
		}

		/// <summary>
		/// Clones an instance of <see cref="CodeRange"/> class.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public CodeRange Clone()
		{
			return new CodeRange(_first, _last);
		}

		/// <summary>
		/// Determines whether the given character code range is contained entirely within a character code range.
		/// </summary>
		/// <param name="cr">
		/// Character code range to check against this instance.
		/// </param>
		/// <returns>
		/// true if the given character code range is is contained entirely within this instance; otherwise, false.
		/// </returns>
		public bool Contains(CodeRange cr)
		{
			// Both bounds are inclusive, so a range equal to this one counts as contained.
			return cr._first >= _first && cr._last <= _last;
		}

		/// <summary>
		/// Returns true if the specified character can be represented by a surrogate high part.
		/// </summary>
		/// <param name="ch">The character to check.</param>
		/// <returns>True if the specified character can be represented by a surrogate high part.</returns>
		public static bool IsSurrogateHigh(char ch)
		{
			return ch >= 0xD800 && ch <= 0xDBFF;
		}

		/// <summary>
		/// Returns true if the specified character can be represented by a surrogate low part.
		/// </summary>
		/// <param name="ch">The character to check.</param>
		/// <returns>True if the specified character can be represented by a surrogate low part.</returns>
		public static bool IsSurrogateLow(char ch)
		{
			return ch >= 0xDC00 && ch <= 0xDFFF;
		}

		/// <summary>
		/// Verifies if the string contains surrogate pair at the specified index.
		/// </summary>
		/// <param name="text">The string to be tested.</param>
		/// <param name="idx">Index of the string.</param>
		/// <returns>
		/// True if the string contains surrogate pair at the specified index.
		/// </returns>
		public static bool IsSurrogatePair(string text, int idx)
		{
			// Needs two characters from idx on; an index on the last character, a negative index
			// or a string shorter than two gives false rather than throwing.
			if (idx < 0 || idx > text.Length - 2)
				return false;
			return IsSurrogateHigh(text[idx]) && IsSurrogateLow(text[idx + 1]);
		}

		/// <summary>
		/// Verifies if the string contains surrogate pair at the specified index.
		/// </summary>
		/// <param name="text">The array of characters to be tested.</param>
		/// <param name="idx">Index of the string.</param>
		/// <returns>
		/// True if the string contains surrogate pair at the specified index.
		/// </returns>
		public static bool IsSurrogatePair(char[] text, int idx)
		{
			if (idx < 0 || idx > text.Length - 2)
				return false;
			return IsSurrogateHigh(text[idx]) && IsSurrogateLow(text[idx + 1]);
		}

		/// <summary>
		/// Returns UTF-32 code point corresponding to the given surrogate pair.
		/// </summary>
		/// <param name="highSurrogate">U+D800..U+DBFF high (leading) part of UTF-16 surrogate pair.</param>
		/// <param name="lowSurrogate">U+DC00..U+DFFF low (trailing) part of UTF-16 surrogate pair.</param>
		/// <returns>Character code below 0x110000.</returns>
		public static int ToUtf32(char highSurrogate, char lowSurrogate)
		{
			// Example: high 0xD83D and low 0xDE00 give (0x3D * 1024) + 0x200 + 0x10000 = 0x1F600.
			// Inputs outside the surrogate ranges are not checked.
			return (highSurrogate - 0xD800) * 1024 + (lowSurrogate - 0xDC00) + 0x10000;
		}

		/// <summary>
		/// Returns UTF-32 code point corresponding to the given surrogate pair.
		/// </summary>
		/// <param name="text">String containing surrogate pair.</param>
		/// <param name="idx">Index of the first part of the surrogate pair.</param>
		/// <returns>Character code below 0x110000.</returns>
		public static int ToUtf32(string text, int idx)
		{
			// No bounds or surrogate check here; idx + 1 past the end throws from the indexer.
			char hs = text[idx];
			char ls = text[idx + 1];
			return ToUtf32(hs, ls);
		}

		/// <summary>
		/// Returns the specified Unicode code point value as a string.
		/// </summary>
		/// <param name="codePoint">32-bit character code.</param>
		/// <returns>
		/// Code point value from 0x10000 to 0x10FFFF represented as surrogate pair,
		/// else the specified <c>codePoint</c> value as a string.
		/// </returns>
		public static string FromUtf32(int codePoint)
		{
			// Reverse of ToUtf32: 0x1F600 - 0x10000 = 0xF600, giving high 0xD800 + 0x3D and low
			// 0xDC00 + 0x200. Values below 0x10000 are cast straight to one char.
			if (codePoint >= 0x10000)
			{
				codePoint -= 0x10000;
				return new string(new char[2]{(char)((codePoint / 0x400) + 0xd800), (char)((codePoint % 0x400) + 0xdc00)});
			}
			return Char.ToString((char)codePoint);
		}

		/// <summary>
		/// Gets the beginning of character code range.
		/// </summary>
		public int First { get { return _first; } }

		/// <summary>
		/// Gets the end of character code range.
		/// </summary>
		public int Last { get { return _last; } }
		#region ICloneable Support

		/// <summary>
		/// Clones an instance of <see cref="CodeRange"/> class.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion
	}

	/// <summary>
	/// List of ranges kept sorted by start, non-overlapping and with no two ranges touching, as
	/// long as items go through Add; AddNoCheck and the inherited List members bypass that.
	/// </summary>
	public class CodeRanges : List<CodeRange>, ICloneable
	{
		/// <summary>
		/// Binary search for ch. Returns true when ch is already inside a range or was just added
		/// by growing a neighbour by one; in that case fr is the index of the range now holding ch.
		/// Returns false with fr set to the insertion index that keeps the list sorted. Calling it
		/// can change the list.
		/// </summary>
		bool m_FindRangeIndex(ushort ch, out int fr)
		{
			if (Count == 0)
			{
				fr = 0;
				return false;
			}
			int l = 0;
			int r = Count - 1;
			do
			{
				fr = (r - l) / 2 + l;
				CodeRange rt = this[fr];
				if (ch >= rt._first && ch <= rt._last)
					return true;
				// ch sits just before this range: extend it downward, then merge with the previous
				// range if the gap between them closed.
				if (rt._first - 1 == ch)
				{
					rt._first = ch;
					if (fr > 0 && this[fr]._first - this[fr - 1]._last <= 1)
					{
						this[fr - 1]._last = this[fr]._last;
						RemoveAt(fr);
						fr--;
					}
					return true;
				}
				// ch sits just after this range: extend it upward, then merge with the next range
				// if they now touch. fr stays valid because the merged range moves into index fr.
				if (rt._last + 1 == ch)
				{
					rt._last = ch;
					if (fr < Count - 1 && this[fr + 1]._first - this[fr]._last <= 1)
					{
						this[fr + 1]._first = this[fr]._first;
						RemoveAt(fr);
					}
					return true;
				}
				if (rt._last < ch)
					l = fr + 1;
				else
					r = fr - 1;
			} while (l <= r);
			// now l == r + 1
			fr = l;
			return false;
		}

		/// <summary>
		/// Merges [first, last] into the sorted list. Both ends are looked up first (each lookup
		/// may itself grow or merge a neighbour), then every range lying between the two indices is
		/// removed and the survivor widened to cover the whole span.
		/// </summary>
		void m_AddRange(ushort first, ushort last)
		{
			int idxFirst;
			bool found = m_FindRangeIndex(first, out idxFirst);
			int idxLast;
			bool found2 = m_FindRangeIndex(last, out idxLast);
			if (found)
			{
				if (found2)
					last = this[idxLast]._last;
				else
					idxLast--;
				for (int i = 0; i < idxLast - idxFirst; i++)
					RemoveAt(idxFirst + 1);
				this[idxFirst]._last = last;
			}
			else
			{
				if (found2)
				{
					this[idxLast]._first = first;
					for (int i = 0; i < idxLast - idxFirst; i++)
						RemoveAt(idxFirst);
				}
				else
				{
					// Both ends fall in the same gap, so nothing overlaps and a new range is
					// inserted there.
					if (idxFirst == idxLast)
					{
						Insert(idxFirst, new CodeRange(first, last));
						return;
					}
					// The range at idxLast lies past last; the one before it is the last to swallow.
					idxLast--;
					for (int i = 0; i < idxLast - idxFirst; i++)
						RemoveAt(idxFirst + 1);
					this[idxFirst]._first = first;
					this[idxFirst]._last = last;
				}
			}
		}

		/// <summary>
		/// Ensures the specified character is contained entirely within one of the ranges.
		/// </summary>
		/// <param name="chars">Character(s) to check against this instance.</param>
		public void Add(char[] chars)
		{
			for (int i = 0; i < chars.Length; i++)
				Add(chars[i]);
		}

		/// <summary>
		/// Ensures the specified character is contained entirely within one of the ranges.
		/// </summary>
		/// <param name="s">Character(s) to check against this instance.</param>
		public void Add(string s)
		{
			for (int i = 0; i < s.Length; i++)
				Add(s[i]);
		}

		/// <summary>
		/// Ensures the specified character is contained entirely within one of the ranges.
		/// </summary>
		/// <param name="c">The character to check against this instance.</param>
		public void Add(char c)
		{
			int fr;
			if (m_FindRangeIndex(c, out fr))
				return;
			// Not found and no neighbour was extended, so a one-character range goes at the sorted
			// insertion point.
			Insert(fr, new CodeRange(c));
		}

		/// <summary>
		/// Ensures the specified character is contained entirely within one of the ranges.
		/// </summary>
		/// <param name="cr">
		/// Character code range to check against this instance.
		/// </param>
		public void Add(CodeRange cr)
		{
			m_AddRange(cr._first, cr._last);
		}

		/// <summary>
		/// Ensures the specified character is contained entirely within one of the ranges.
		/// </summary>
		/// <param name="first">
		/// Character to check against this instance.
		/// </param>
		/// <param name="last">
		/// Character to check against this instance.
		/// </param>
		public void Add(char first, char last)
		{
			m_AddRange(first, last);
		}

		/// <summary>
		/// Adds a character code range to this instance.
		/// </summary>
		/// <param name="cr">
		/// Character code range.
		/// </param>
		public void AddNoCheck(CodeRange cr)
		{
			// Appends without sorting or merging; the caller must keep the order and no-overlap
			// rules itself.
			base.Add(cr);
		}

		/// <summary>
		/// Ensures the specified character is contained entirely within one of the ranges.
		/// </summary>
		/// <param name="crs">
		/// Character code ranges to check against this instance.
		/// </param>
		public void Add(IEnumerable<CodeRange> crs)
		{
			foreach (CodeRange cr in crs)
				Add(cr);
		}

		/// <summary>
		/// Produces an array of characters contained in this instance.
		/// </summary>
		/// <returns>
		/// Chracter set.
		/// </returns>
		public char[] GetGlyphs()
		{
			List<char> chars = new List<char>();
			foreach (CodeRange cr in this)
			{
				// An int counter is used so a range ending at 0xFFFF still ends the loop.
				for (int i = cr._first; i <= cr._last; i++)
					chars.Add((char)i);
			}
			return chars.ToArray();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// Copy of this instance.
		/// </returns>
		public CodeRanges Clone()
		{
			CodeRanges crs = new CodeRanges();
			foreach (CodeRange cr in this)
				crs.AddNoCheck(cr.Clone());
			return crs;
		}

		/// <summary>
		/// Assigns character code ranges from source to this instance.
		/// </summary>
		/// <param name="source">Source instance.</param>
		public void AssignFrom(CodeRanges source)
		{
			Clear();
			foreach (CodeRange cr in source)
				AddNoCheck(cr.Clone());
		}

		/// <summary>
		/// Gets a value whether this instance contains all UTF-16 chracters.
		/// </summary>
		/// <returns>Returns <c>true</c>, if this instance contains all characters.</returns>
		public bool ContainsAllChars()
		{
			int s = 0;
			foreach (CodeRange cr in this)
				s += cr.Last - cr.First + 1;
			// Holds only when the ranges cover all 0x10000 UTF-16 code units, which needs the
			// no-overlap rule; overlapping ranges added through AddNoCheck can inflate the sum.
			return s == 0x10000;
		}
		#region ICloneable members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion
	}
}
