/*
 * Keeps fragment and dimension pairs as a stack so a caller can ask whether a pair is already on
 * it. The list is created on the first Push, and Contains returns false before then without
 * creating it.
 */
using System.Collections;

using C1.FenleVel;

class RenderFragmentStack
{
    ArrayList _values;

    internal ArrayList Entries
    {
        get 
        {
            if (_values == null) _values = new ArrayList();
            return _values;
        }
    }
    //---------------------------------------------------------------------
    public void Push(RenderFragment renFrag, RefDim refDim)
    {
        Entries.Add(new StackEntry(renFrag, refDim));
    }
    //---------------------------------------------------------------------
    public void Pop()
    {
        // Removes the newest entry; on an empty stack ArrayList.RemoveAt throws.
        Entries.RemoveAt(Entries.Count - 1);
    }
    //---------------------------------------------------------------------
    public bool Contains(RenderFragment f, RefDim d)
    {
        if (_values == null)
            return false;
        foreach (StackEntry entry in _values)
        {
            // Matches the fragment by reference, not by equality.
            if (ReferenceEquals(entry.Fragment, f) && entry.Dimension == d)
                return true;
        }
        return false;
    }
    //---------------------------------------------------------------------
    class StackEntry
    {
        public RenderFragment Fragment;
        public RefDim Dimension;
        //-----------------------------------------------------------------
        public StackEntry(RenderFragment f, RefDim d)
        {
            Fragment = f;
            Dimension = d;
        }
    }
}
