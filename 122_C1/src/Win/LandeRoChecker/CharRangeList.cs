using System;
using System.Collections.Generic;

namespace C1.Win.LandeRoChecker
{
    /// <summary>
	/// Represents a typed collection of <see cref="CharRange"/> objects.
	/// </summary>
	public class CharRangeList : System.Collections.Generic.List<CharRange>
	{
		/// <summary>
		/// Adds a string to the list.
		/// </summary>
        public void Add(string word, int start, bool duplicate)
		{
			Add(new CharRange(word, start, duplicate));
		}

		/// <summary>
		/// Returns the error at the specifed location (or null if no error at that position).
		/// </summary>
		public CharRange GetRangeFromPosition(int charPosition)
		{
			int index = GetRangeIndexFromPosition(charPosition);
			return (index >= 0) ? this[index] : null;
		}

		/// <summary>
		///  Returns the index of the error that contains that position (or -1 if no error is there).
		/// </summary>
		public int GetRangeIndexFromPosition(int charPosition)
		{
			// The list is taken to be in Start order, and the scan stops at the first range that
			// begins after the position.
			for (int i = 0; i < Count; i++)
			{
				CharRange cr = this[i];
				if (cr.Start > charPosition) // out of bounds
					break;

				// The end is included, so a caret placed right after a word still finds that word.
				if (charPosition <= cr.Start + cr.Text.Length) // found it
					return i; 
			}
			return -1;
		}

		/// <summary>
        /// Override Equals.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			CharRangeList other = obj as CharRangeList;
			if (other == null || other.Count != this.Count)
				return false;

			for (int i = 0; i < this.Count; i++)
			{
				// Order matters: the same ranges in a different order do not compare equal.
				if (!other[i].Equals(this[i]))
					return false;
			}

			return true;
		}

		/// <summary>
        /// Override GetHashCode.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
    }
}
