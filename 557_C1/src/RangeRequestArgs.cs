/*
 * Collects the item ranges, each a start index and a count, that a ViewCore range request asks
 * for.
 */
using System;
using System.Collections.Generic;

internal class RangeRequestArgs : EventArgs
{
    public void AddRange(Int32 start, Int32 count)
    {
        ranges.Add(new ViewCore.RangeRequest(start, count));
    }

    internal List<ViewCore.RangeRequest> ranges = new List<ViewCore.RangeRequest>();

}
