/*
 * Chains child collections of T into one hierarchical collection, backed by an observable list
 * that is wrapped and handed to the base as InternalCollections. A caller's ObservableCollection
 * is used as that same instance, so later edits to it are seen; any other sequence is copied once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.DataCollection
{
  public class C1SequenceDataCollection<T> : C1HierarchicalDataCollection<T> where T : class
  {
    public C1SequenceDataCollection(IEnumerable<IDataCollection<T>> collections = null)
    {
      var oc = collections as ObservableCollection<IDataCollection<T>>;
      _useExternalCollections = oc != null;
      Collections = oc
        ?? (collections == null ? new ObservableCollection<IDataCollection<T>>() : new ObservableCollection<IDataCollection<T>>(collections));
      _internalCollections = new C1WrapDataCollection<IDataCollection<T>>(Collections);
      this.InternalCollections = _internalCollections;
    }

    public ObservableCollection<IDataCollection<T>> Collections { get; }
    private C1WrapDataCollection<IDataCollection<T>> _internalCollections;
    private bool _useExternalCollections;
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      if (disposing)
      {
        _internalCollections?.Dispose();
        // Only a list this class created is cleared; a caller-supplied one stays intact.
        if (!_useExternalCollections)
          Collections.Clear();
      }

    }
  }
}
