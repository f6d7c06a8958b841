/*
 * Read-only node collection that a subclass's Build fills lazily through GetNodes. Every read
 * first calls EnsureBuilt, so the list is rebuilt on the first read after construction or after
 * MarkStale and is cached until then.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using C1.C1DataExtender;

internal abstract class ViewNodeCollectionBase : ICollection
{
  private Collection<ViewNode> nodes = new Collection<ViewNode>();
  private bool isStale = true;
  private readonly C1ViewModel viewModel;

  protected abstract void Build();

  internal ViewNodeCollectionBase(C1ViewModel viewModel)
  {
    if (viewModel == (C1ViewModel) null)
      throw new ArgumentNullException();
    this.viewModel = viewModel;
  }

  public IEnumerator GetEnumerator()
  {
    this.EnsureBuilt();
    return (IEnumerator) this.nodes.GetEnumerator();
  }

  public int Count
  {
    get
    {
      this.EnsureBuilt();
      return this.nodes.Count;
    }
  }

  bool ICollection.IsSynchronized
  {
    get
    {
      return ((ICollection) this.nodes).IsSynchronized;
    }
  }

  object ICollection.SyncRoot
  {
    get
    {
      return (object) this;
    }
  }

  void ICollection.CopyTo(Array array, int index)
  {
    this.EnsureBuilt();
    ((ICollection) this.nodes).CopyTo(array, index);
  }

  public ViewNode GetNodeAt(int index)
  {
    this.EnsureBuilt();
    return this.nodes[index];
  }

  public int IndexOfNode(ViewNode node)
  {
    this.EnsureBuilt();
    return this.nodes.IndexOf(node);
  }

  /// <summary>
  /// Trims the alias and compares case-insensitively, returning the first matching index or -1; a
  /// null alias throws on Trim.
  /// </summary>
  public int IndexOfAlias(string tableAlias)
  {
    this.EnsureBuilt();
    tableAlias = tableAlias.Trim();
    for (int index = 0; index < this.nodes.Count; ++index)
    {
      if (string.Compare(tableAlias, this.nodes[index].TableAlias, true) == 0)
        return index;
    }
    return -1;
  }

  internal void MarkStale()
  {
    this.isStale = true;
  }

  protected C1ViewModel GetViewModel()
  {
    return this.viewModel;
  }

  protected Collection<ViewNode> GetNodes()
  {
    return this.nodes;
  }

  /// <summary>
  /// Build only appends, so the list must be cleared first. isStale is reset only after Build
  /// returns, so a throwing Build leaves the collection to rebuild on the next read.
  /// </summary>
  private void EnsureBuilt()
  {
    if (!this.isStale)
      return;
    this.nodes.Clear();
    this.Build();
    this.isStale = false;
  }
}
