using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Win.GaldaZo;

using ComTypes = System.Runtime.InteropServices.ComTypes;

/// <summary>
/// Represents a COM IEnumString implementation.
/// </summary>
class StringEnumeratorCOM : ComTypes.IEnumString
{
    /// <summary>
    /// Current index
    /// </summary>
    int index = 0;
    /// <summary>
    /// list of strings for keeping
    /// </summary>
    System.Collections.IList list;
    /// <summary>
    /// Keeps filter value
    /// </summary>
    string filter = "";

    /// <summary>
    /// Only Contains changes matching; every other mode matches by prefix.
    /// </summary>
    AutoSuggestMode mode;

    /// <summary>
    /// Sets underlying list to iterate through
    /// </summary>
    /// <param name="l">The list of string to iterate through</param>
    public void SetItems(System.Collections.IList l)
    {
        this.index = 0;
        this.list = l;
    }

    /// <summary>
    /// Sets substring filter to display appropriate values
    /// </summary>
    /// <param name="filterMode">The way the filter value is matched.</param>
    /// <param name="filter">The filter value.</param>
    public void SetFilter(AutoSuggestMode filterMode, string filter)
    {
        this.filter = filter;
        this.mode = filterMode;
    }

    #region IEnumString Members

    /// <summary>
    /// Next implementation of the IEnumString interface.
    /// </summary>
    /// <param name="elementsNumber">How many elements fro enumerator to return</param>
    /// <param name="strings">Resulting string array</param>
    /// <param name="pointer">Int paointer to write resulting size</param>
    public int Next(int elementsNumber, string[] strings, IntPtr pointer)
    {
        // Walks forward from the current index and copies only matching strings, so index advances
        // past skipped entries too.
        int fetched = 0;
        while (this.index < this.list.Count && elementsNumber > 0)
        {
            var text = (string)this.list[this.index];
            // && binds tighter than ||, so in Contains mode a string matches if it contains or
            // starts with the filter; in other modes only StartsWith applies. Both comparisons use
            // the current culture and are case-sensitive.
            if (mode == AutoSuggestMode.Contains && text.Contains(filter) ||
                text.StartsWith(filter))
            {
                strings[fetched] = (string)this.list[this.index];
                fetched++;
                elementsNumber--;
            }
            this.index++;
        }

        // The caller may pass a null pointer when it asks for a single element.
        if (pointer != IntPtr.Zero)
            Marshal.WriteInt32(pointer, fetched);

        // 1 is S_FALSE and 0 is S_OK; S_OK only when the full count requested was filled.
        return (elementsNumber == 0 ? 0 : 1);
    }

    /// <summary>
    /// Skip an element
    /// </summary>
    /// <param name="elementsNumber">how many elements to skip</param>
    /// <returns>0 for success</returns>
    public int Skip(int elementsNumber)
    {
        // Counts raw list positions, not filtered matches.
        this.index += elementsNumber;
        if (this.index >= this.list.Count)
            return 1;
        else
            return 0;
    }
    /// <summary>
    /// Reset the enumerator
    /// </summary>
    public void Reset()
    {
        this.index = 0;
    }

    /// <summary>
    /// Clone the enumerator
    /// </summary>
    /// <param name="enumString">the enumerator to clone to.</param>
    public void Clone(out ComTypes.IEnumString enumString)
    {
        // The copy starts at index 0 with an empty filter and the default mode, not at this
        // enumerator's position or filter.
        StringEnumeratorCOM newEnum = new StringEnumeratorCOM();
        newEnum.SetItems(this.list);
        enumString = (ComTypes.IEnumString)newEnum;
    }

    #endregion
}
