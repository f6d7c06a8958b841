/*
 * Keyed collection of column bindings for one view controller, read by position or by name.
 * AddColumn builds each binding with a reference back to this collection, stores it under the
 * given name and returns it. The constructor rejects a null controller.
 */
using C1.C1DataExtender;

internal class ViewColumnCollection : C1.C1DataExtender.ImmutableKeyedCollectionBase
{
  private readonly ViewController controller;

  internal ViewColumnCollection(ViewController dataConnection)
  {
    if (dataConnection == (ViewController) null)
      throw new System.ArgumentNullException();
    this.controller = dataConnection;
  }

  internal ViewController GetViewModel()
  {
    return this.controller;
  }

  internal ColumnBinding GetByIndex(int index)
  {
    return (ColumnBinding) this.List[index];
  }

  internal ColumnBinding GetByName(string name)
  {
    return (ColumnBinding) this.List[name];
  }

  internal ColumnBinding AddColumn(ViewModelColumn column, string name, int idx)
  {
    ColumnBinding binding = new ColumnBinding(this, name, column, idx);
    this.List.Add(binding, name);
    return binding;
  }
}
