/*
 * Supplies a list of strings to a COM auto-complete consumer through IEnumString and filters them
 * by a prefix during enumeration. SetItems sets the list and rewinds. SetFilter sets the match
 * rule. Next, Skip, Reset and Clone then share one cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Runtime = System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using C1.Win.GaldaZo;

internal class AutoSuggestEnumerator : ComTypes.IEnumString
{
    private Int32 _position = 0;
    private string _filter = "";
    private IList _items;
    private AutoSuggestMode _mode;

    public void SetItems(IList arr)
    {
        _position = 0;
        _items = arr;
    }

    public void SetFilter(AutoSuggestMode mode, string prefix)
    {
        _filter = prefix;
        _mode = mode;
    }

    /// <summary>
    /// Scans from the cursor until celt matches are copied or the list ends. Any prefix match
    /// qualifies, and in Contains mode a substring match also qualifies. Returns 0 when all celt
    /// were filled and 1 otherwise.
    /// </summary>
    public int Next(int celt, string[] rgelt, IntPtr pceltFetched)
    {
        int cost = 0;
        while (_position < _items.Count && celt > 0)
        {
            string str = (string)_items[_position];
            if ((_mode == AutoSuggestMode.Contains && str.Contains(_filter))
                || (str.StartsWith(_filter)))
            {
                rgelt[cost] = (string)_items[_position];
                cost++;
                celt--;
            }

            _position++;
        }

        if (pceltFetched != IntPtr.Zero)
        {
            Runtime.Marshal.WriteInt32(pceltFetched, cost);
        }

        return celt == 0 ? 0 : 1;
    }

    public int Skip(int celt) 
    { 
        _position = _position + celt;

        // Reaching or passing the end reports 1.
        if (_position >= _items.Count)
        {
            return 1;
        }

        return 0;
    }

    public void Reset() { _position = 0; }
    public void Clone(out ComTypes.IEnumString ppenum)
    {
        // The clone shares the same list and starts at position 0.
        AutoSuggestEnumerator ss = new AutoSuggestEnumerator();
        ss.SetItems(_items);
        ppenum = ss;
    }
}
