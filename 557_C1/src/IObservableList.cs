using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

/// <summary>
/// Internal list contract that raises collection-change notifications and adds Resolve, Replace and
/// Refresh to the usual add, remove, contains and clear members.
/// </summary>
internal interface IObservableList : INotifyCollectionChanged, IEnumerable<object>, IEnumerable
{
    void Clear();
    void Add(object item);
    bool Contains(object item);
    bool Remove(object item);
    object Resolve(object item);
    void Replace(object oldItem, object newItem);
    void Refresh();
}
