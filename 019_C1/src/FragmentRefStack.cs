/*
 * Keeps a last-in, first-out list of fragment and dimension pairs, created lazily on the first
 * Push. Contains checks whether a pair is currently pushed, matching the fragment by reference.
 * Each Pop must follow a Push, because on an empty list RemoveAt(-1) throws.
 */
using System.Collections;
using C1.FenleVel;

class FragmentRefStack
{
    private ArrayList m_Stack;

    public void Push(RenderFragment fragment, RefDim dim)
    {
        Entries.Add(new RefEntry(fragment, dim));
    }

    public void Pop()
    {
        Entries.RemoveAt(Entries.Count - 1);
    }

    public bool Contains(RenderFragment fragment, RefDim dim)
    {
        // Reads the field rather than Entries, so a query on a stack that was never pushed
        // allocates nothing.
        if (m_Stack == null)
            return false;
        foreach (RefEntry entry in m_Stack)
        {
            if (object.ReferenceEquals(entry.Fragment, fragment) && entry.Dimension == dim)
                return true;
        }
        return false;
    }

    internal ArrayList Entries
    {
        get
        {
            if (m_Stack == null)
                m_Stack = new ArrayList();
            return m_Stack;
        }
    }

    class RefEntry
    {
        public RenderFragment Fragment;
        public RefDim Dimension;
        public RefEntry(RenderFragment fragment, RefDim dim)
        {
            this.Fragment = fragment;
            this.Dimension = dim;
        }
    }
}
