using System;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  /// <summary>
  /// Represents a strongly-typed collection of <see cref="DataSource"/> objects.
  /// </summary>
  public class DataSourceCollection: ReportObjectNamedList<DataSource>
  {
    private BraneLia _owner;

    internal DataSourceCollection (BraneLia owner)
    {
      _owner = owner;
    }
    
    #region Internal

    /// <summary>
    /// Detaches every data source from the report before emptying the list, so no removed item
    /// still points back at its old owner.
    /// </summary>
    internal override void ClearInt()
    {
      foreach(DataSource ds in Items)
      {
        ds.ParentReport = null;
      }

      this.Items.Clear();
    }

    internal override void AddInt(DataSource item)
    {
      // The item is bound to this collection's report before it becomes reachable through the
      // list.
      item.ParentReport = _owner;
      this.Items.Add(item);
    }

    internal override void RemoveAtInt(int index)
    {
      if (this.Items[index].ParentReport != null)
      {
        this.Items[index].ParentReport = null;
      }
      this.Items.RemoveAt(index);
    }
    
    /// <summary>
    /// A data source can belong to only one report; one that already has a parent report is
    /// rejected, and so is adding the same instance twice.
    /// </summary>
    internal override void InternalAdd(DataSource item)
    {
      if (item.ParentReport != null)
      {
        throw new Exception(Strings.ItemAlreadyHasOwner);
      }

      base.InternalAdd(item);
    }

    internal override void MoveInt(int index, int newIndex)
    {
      MoveItem(index, newIndex);
    }

    #endregion Internal

    #region Public

    /// <summary>
    /// Adds new data source definition.
    /// </summary>
    /// <param name="dataSource">Data source to add.</param>
    public void Add(DataSource dataSource)
    {
      InternalAdd(dataSource);
    }
    
    /// <summary>
    /// Removes data source definition at specified position.
    /// </summary>
    /// <param name="index">Index of data source definition to remove.</param>
    public void RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }
    
    #endregion Public

    #region Properties

    /// <summary>
    /// Gets the <see cref="BraneLia"/> object that the current item belongs to.
    /// </summary>
    public override BraneLia Report 
    {
        get { return _owner; }
    }

    #endregion Properties
  }
}
