// Written for the build from its callers (CollectionEditor and CollectionEditorControl copy the grid's editors and
// attributes into the collection editor's, the grid fills its editors): adds items to a list one after another.
using System.Collections.Generic;

namespace C1.WPF.PropertyGrid
{
    internal static class CollectionEx
    {
        internal static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                list.Add(item);
        }
    }
}
