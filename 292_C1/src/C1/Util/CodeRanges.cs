using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Util
{
	/// <summary>
	/// Codes range.
	/// </summary>
	public class CodeRange : ICloneable
	{
		#region ** fields
		[DefaultValue(0), XmlAttribute("First")]
		internal ushort FirstCode;
		[DefaultValue(0), XmlAttribute("Last")]
		internal ushort LastCode;
		#endregion ** fields

		#region ** ctor

		/// <summary>
		/// Default constructor required for serialization.
		/// </summary>
		internal CodeRange()
		{
		}

		internal CodeRange(ushort first, ushort last)
		{
			// Rejects reversed bounds, so every range holds at least one code.
			if (first > last)
				throw new ArgumentException();
			FirstCode = first;
			LastCode = last;
		}
		/// <summary>
		/// Defines the range that consist of one charcter 'ch'.
		/// </summary>
		/// <param name="ch">Character that defines the range.</param>
		public CodeRange(char ch) : this(ch, ch)
		{
		}

		/// <summary>
		/// Defines the range with boundaries 'first' and 'last'.
		/// </summary>
		/// <param name="first">Left boundary of the range.</param>
		/// <param name="last">Right boundary of the range.</param>
		public CodeRange(char first, char last) : this((ushort)first, (ushort)last)
		{
		}

		/// <summary>
		/// Makes a copy of the CodeRange object.
		/// </summary>
		public CodeRange Clone()
		{
			CodeRange result = new CodeRange(FirstCode, LastCode);
			return result;
		}

		/// <summary>
		/// Returns true if the range contains given range, false otherwise.
		/// </summary>
		/// <param name="cr">A range under test.</param>
		public bool Contains(CodeRange cr)
		{
			// Both bounds are inclusive, so a range contains itself.
			return cr.FirstCode >= FirstCode && cr.LastCode <= LastCode;
		}
		#endregion ** ctor

		#region ** props
		/// <summary>
		/// Left boundary of the range.
		/// </summary>
		public int First
		{
			get
			{
				return FirstCode;
			}
		}

		/// <summary>
		/// Right boundary of the range.
		/// </summary>
		public int Last
		{
			get
			{
				return LastCode;
			}
		}
		#endregion ** props

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion ICloneable Members
	}

	/// <summary>
	/// Consecutive set of CodeRange elements determines some complex range of characters.
	/// Internally keeps elements ordered, i.e. the 'First' value of the next range is always
	/// greater then the 'Last' value of the previous one.
	/// Adjacent ranges that can be combined into one are automatically normalized.
	/// </summary>
	public class CodeRanges : List<CodeRange>, ICloneable
	{
		#region ** private members

		// binary search the range that the argument belongs to. 
		// Returns
		//   true - if current range contains the code
		//   false: out 'next' contains index of the next greater range,
		bool Search(UInt16 code, out int next)
		{
			if (Count == 0)
			{
				next = 0;
				return false;
			}

			int bottom = 0;
			int top = Count - 1;
			do
			{
				// Overflow-safe midpoint, e.g. bottom 4, top 9 gives next 6.
				next = (top - bottom) / 2 + bottom;

				CodeRange cr = base[next];
				if (code >= cr.FirstCode && code <= cr.LastCode)
					return true; // current code is already in one of the ranges...

				// FirstCode is promoted to int, so for FirstCode 0 the test compares -1 with code
				// and never matches.
				if (cr.FirstCode - 1 == code) // next code to this range
				{
					cr.FirstCode = code;
					// After widening down by one, the previous range may now touch this one, e.g.
					// [3..5] and [7..9] with code 6 become one range [3..9].
					if (next > 0 && base[next].FirstCode - base[next-1].LastCode <= 1)
					{	// combine adjacent ranges
						base[next-1].LastCode = base[next].LastCode;
						RemoveAt(next);
						next -= 1;
					}
					return true;
				}

				// LastCode + 1 is computed as int, so a range ending at 65535 never matches here.
				if (cr.LastCode + 1 == code) // previous code to this range
				{	
					cr.LastCode = code;
					// Merges into the following range and removes this one, so next then points at
					// the merged range.
					if (next < Count-1 && base[next+1].FirstCode - base[next].LastCode <= 1)
					{	// combine adjacent ranges
						base[next+1].FirstCode = base[next].FirstCode;
						RemoveAt(next);
					}
					return true;
				}
				
				if (cr.LastCode < code)
					bottom = next + 1;
				else
					top = next - 1;

			} while (bottom <= top);
			// On a miss, bottom is the insertion index that keeps the list ordered, and it equals
			// Count when the code is past every range.
			next = bottom;
			return false;
		}
		
		void AddRange(UInt16 first, UInt16 last)
		{
			int next1, next2;
			// Both searches can widen or merge ranges as a side effect, so next1 from the first
			// call is read against a list the second call may have shrunk.
			bool r1 = Search(first, out next1);
			bool r2 = Search(last, out next2);

			if (r1)
			{
				if (r2)
				{
					// The end lies inside an existing range, so the merged range must stretch to
					// that range's end.
					last = base[next2].LastCode;
				}else
				{
					// The end is not covered, so next2 is the insertion point; stepping back gives
					// the last range that the new range swallows.
					next2 -= 1;
				}			
				// Removes every range after next1 up to next2, so next1 alone covers first..last.
				for (int i = 0; i < next2 - next1; ++i)
				{
					RemoveAt(next1 + 1);
				}
				base[next1].LastCode = last;
			}
			else // r1 == false
			{
				if (r2)
				{
					base[next2].FirstCode = first;
					// Removes the ranges from next1 up to just before next2; each removal shifts
					// the survivor left, so it ends up at next1.
					for (int i = 0; i < next2 - next1; ++i)
					{
						RemoveAt(next1);
					}
				}
				else // both r1 and r2 == false
				{
					// Equal insertion points mean no existing range lies between first and last.
					if (next1 == next2) // the new range fits between existing ones
					{
						Insert(next1, new CodeRange(first, last));
					}
					else
					{	// Careful here, the new range expands and overlaps existing ones
						// The range at next2 lies past last; the one before it is the last to swallow.
						next2 -= 1;
						for (int i = 0; i < next2 - next1; ++i)
						{
							RemoveAt(next1 + 1);
						}
						// The range at next1 is reused and overwritten to hold first..last.
						base[next1].FirstCode = first;
						base[next1].LastCode = last;
					}
				}
			}
		}
		#endregion ** private members

		#region ** public members
		/// <summary>
		/// Adds a range of chars to the set.
		/// </summary>
		/// <param name="chars">Array of chars to add.</param>
		/// <remarks>
		/// Adding is made sequentially char by char, therefore the argument need not to be ordered.
		/// </remarks>
		public void Add(char[] chars)
		{
			for (int i = 0;i < chars.Length; ++i)
				Add(chars[i]);
		}

		/// <summary>
		/// Adds a string of chars to the set.
		/// </summary>
		/// <param name="s">String of chars to add.</param>
		/// <remarks>
		/// Adding is made sequentially char by char, therefore the argument need not to be ordered.
		/// </remarks>
		public void Add(string s)
		{
			for (int i = 0; i < s.Length; ++i)
				Add(s[i]);
		}

		/// <summary>
		/// Sorted and possibly normalized insertion of single char.
		/// </summary>
		/// <param name="c">Character to add.</param>
		public void Add(char c)
		{
			int next;
			// Search either finds the code, extends an adjacent range, or returns the ordered
			// insertion index.
			if (!Search((UInt16)c, out next))
				Insert(next, new CodeRange(c));
		}

		/// <summary>
		/// Sorted and possibly normalized insertion of a range.
		/// </summary>
		/// <param name="cr">Range to add.</param>
		public void Add(CodeRange cr)
		{
			AddRange(cr.FirstCode, cr.LastCode);
		}

		/// <summary>
		/// Sorted and possibly normalized insertion of a range. Simpler calling interface.
		/// </summary>
		/// <param name="first">Left boundary of the range.</param>
		/// <param name="last">Right boundary of the range.</param>
		public void Add(char first, char last)
		{
			AddRange(first, last);
		}

		/// <summary>
		/// Adds an element without sorting and checking for duplicates with existing ones.
		/// </summary>
		/// <param name="cr">Range to add.</param>
		/// <remarks>
		/// Supposed to be used by <see cref="CodeRanges.Clone"/> for better performance.
		/// </remarks>
		public void AddNoCheck(CodeRange cr)
		{
			// Skips ordering and merging, so the caller must add ranges already ascending and
			// non-touching.
			base.Add(cr);
		}

		/// <summary>
		/// Adds given ranges. The result is a union of two sets.
		/// </summary>
		/// <param name="crs">Ranges to add.</param>
		/// <remarks>
		/// Adding is made sequentially range by range, therefore the argument need not to be ordered.
		/// </remarks>
		public void Add(IEnumerable<CodeRange> crs)
		{
			foreach (CodeRange cr in crs)
				Add(cr);
		}

		/// <summary>
		/// Returns codes of all consequential glyphs present in the subranges as an array of chars ordered ascendingly.
		/// </summary>
		public char[] GetGlyphs()
		{
			List<char> glyphs = new List<char>();
			foreach (CodeRange cr in this)
			{
				for (int i = cr.FirstCode; i <= cr.LastCode; ++i)
				{
					glyphs.Add((char)i);
				}
			}

			return glyphs.ToArray();
		}
		#endregion ** public members

		#region ICloneable Members

		/// <summary>
		/// Makes a copy of the CodeRanges object.
		/// </summary>
		public CodeRanges Clone()
		{
			CodeRanges result = new CodeRanges();
			foreach (CodeRange cr in this)
				result.AddNoCheck(cr.Clone());
			return result;
		}

		public void AssignFrom(CodeRanges source)
		{
			// Cleared first, so the result holds only the source's ranges.
			this.Clear();
			foreach (CodeRange cr in source)
				this.AddNoCheck(cr.Clone());
		}

		/// <summary>
		/// Returns true if the set defines every possible code point.
		/// </summary>
		public bool ContainsAllChars()
		{
			int count = 0;
			foreach (CodeRange cr in this)
			{
				// Summed as int, so a full cover of 0..65535 gives exactly 65536; this relies on
				// the ranges not overlapping.
				count += cr.Last-cr.First + 1;
			}
			return count == 65536;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}

}
