/*
 * Flattens a list of source items into one hierarchical collection: a projection, given the source
 * list and an index, yields the child items of the source item at that index. Setting SelectMany
 * rebuilds InternalCollections as a select collection over Source, so Source must be assigned
 * first. Without a projection, each source item maps to an empty array.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace C1.DataCollection
{
  public class C1SelectManyDataCollection<S, T> : C1HierarchicalDataCollection<T> where S : class where T : class
  {
    private Func<IReadOnlyList<S>, int, IReadOnlyList<T>> _selectMany;

    public C1SelectManyDataCollection(IEnumerable source, Func<IReadOnlyList<S>, int, IReadOnlyList<T>> selectMany)
    {
      Source = source;
      // Must follow the Source assignment, because the setter reads Source to build
      // InternalCollections.
      SelectMany = selectMany;
    }

    /// <summary>
    /// The same with a projection that takes a source item's index and the item itself.
    /// </summary>
    public C1SelectManyDataCollection(IEnumerable source, Func<int, S, IReadOnlyList<T>> selectMany)
      : this(source, (items, index) => selectMany(index, items[index]))
    {
    }

    protected C1SelectManyDataCollection(IEnumerable source)
    {
      Source = source;
    }

    protected IEnumerable Source { get; private set; }

    protected Func<IReadOnlyList<S>, int, IReadOnlyList<T>> SelectMany
    {
      get { return _selectMany ?? ((index, item) => new T[0]); }
      set
      {
        _selectMany = value;
        // The lambda reads the SelectMany property at call time rather than capturing value.
        InternalCollections = new C1SelectDataCollection<S, IDataCollection<T>>(
            Source,
            (source, index) => GetOrCreateItemCollection(source, index, SelectMany));
      }
    }

    private IDataCollection<T> GetOrCreateItemCollection(IReadOnlyList<S> source, int index, Func<IReadOnlyList<S>, int, IReadOnlyList<T>> selectMany)
    {
      var list = selectMany(source, index);
      // A result that already implements IDataCollection<T> is used as is; any other list is
      // wrapped through AsDataCollection.
      return list as IDataCollection<T> ?? list.AsDataCollection();
    }
  }
}
