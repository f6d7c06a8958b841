using System;
using System.Globalization;


namespace C1.Win.LandeRo
{
	/// <summary>
	/// Represents a collection of <see cref="CharPair"/> objects.
	/// </summary>
	public class CharPairCollection : System.Collections.CollectionBase
    {
		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
        public bool Add(char char1, char char2)
        {
            return Add(new CharPair(char1, char2));
        }

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
        public bool Add(CharPair item)
        {
            // The duplicate check uses the case-insensitive IndexOf, so Add returns true only when
            // the pair was actually appended.
            bool result = this.IndexOf(item) >= 0;
            if (!result)
                this.InnerList.Add(item);
            return !result;
        }

		/// <summary>
		/// Gets the <see cref="CharPair"/> at the specified position.
		/// </summary>
        public CharPair this[int index]
        {
            get
            {
                return (CharPair)this.InnerList[index];
            }
        }

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
        public new void Clear()
        {
            // Clearing InnerList directly skips the CollectionBase OnClear hooks.
            this.InnerList.Clear();
        }

		#region - find -

		/// <summary>
		/// Returns the zero-based index of the specified <see cref="CharPair"/> instance
		/// or -1 if the item cannot be found.
		/// </summary>
        public int IndexOf(char char1, char char2)
        {
            int result = -1;
            // The loop stops at the first match, so the lowest matching index is returned.
            for (int i = 0; i < this.InnerList.Count && result < 0; i++)
            {
                CharPair item = this.InnerList[i] as CharPair;
                // Letters are compared after invariant-culture lowercasing, so ('A','b') matches
                // ('a','B'), but order still counts: ('a','b') does not match ('b','a').
                if (char.ToLower(item.Char1, CultureInfo.InvariantCulture) == char.ToLower(char1, CultureInfo.InvariantCulture) &&
                    char.ToLower(item.Char2, CultureInfo.InvariantCulture) == char.ToLower(char2, CultureInfo.InvariantCulture))
                    result = i;
            }
            return result;
        }

		/// <summary>
		/// Returns the zero-based index of the specified <see cref="CharPair"/> instance
		/// or -1 if the item cannot be found.
		/// </summary>
        public int IndexOf(CharPair item)
        {
            if (item == null) return -1;
            return this.IndexOf(item.Char1, item.Char2);
        }

		#endregion
    }
}
