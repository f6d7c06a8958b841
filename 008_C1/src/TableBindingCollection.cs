/*
 * A list of ExtenderItem entries that can look up the entry bound to a given DataTable.
 */
using System.Collections.Generic;
using System.Reflection;

[DefaultMember("Item")]
internal class TableBindingCollection : List<ExtenderItem>
{
    public TableBindingCollection()
    {
    }

    public TableBindingCollection(IEnumerable<ExtenderItem> collection) : base(collection)
    {
    }

    public TableBindingCollection(int capacity) : base(capacity)
    {
    }

    public ExtenderItem FindByTable(System.Data.DataTable dataTable)
    {
        foreach (var extenderItem in this)
        {
            // The object casts force a reference comparison, so only the same DataTable instance
            // matches. The first match is returned; with no match the result is null.
            if ((object)extenderItem.DataTable == (object)dataTable)
            {
                return extenderItem;
            }
        }
        return null;
    }
}
