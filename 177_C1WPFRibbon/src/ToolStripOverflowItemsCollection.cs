// Written from its caller (C1ToolStrip): the strip's overflow items. No part holds it.
using C1.DataCollection;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// The items of a <see cref="C1ToolStrip"/> that do not fit in it: a list over the span of the strip's items
    /// that starts at the first tool the strip could not show. Adding, removing or moving an item here edits the
    /// strip's items.
    /// </summary>
    public class ToolStripOverflowItemsCollection : C1DataCollectionList<object>
    {
        internal ToolStripOverflowItemsCollection(C1SpanDataCollection<object> overflowItems) : base(overflowItems)
        {
        }
    }
}
