/*
 * Links a tree of filter nodes to a data source. The source object, narrowed by DataMember where
 * that applies, is resolved and wrapped as an IDataCollection<object>. The collection's item type
 * drives the list of properties offered for filtering, and RootFilter's FilterGroup tree is turned
 * into an expression and pushed onto that collection. Setting DataSource or DataMember, or a
 * BindingSource raising DataSourceChanged or DataMemberChanged, re-runs UpdateData, which moves
 * the filter-changed subscription to the newly resolved collection. ApplyFilterAsync lets
 * FilterChanging2 listeners cancel before the filter changes, and the collection's own callback
 * raises FilterChanged2.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.DataCollection;
using C1.DataCollection.BindingList;
using C1.DataFilter;
using ListingPropertyEventArgs = C1.Win.DataFilter.ListingPropertyEventArgs;
using PropertyItem = C1.Win.DataFilter.PropertyItem;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;

internal class FilterController : IDisposable
{
  /// <summary>
  /// The raw object assigned to DataSource, kept so BindingSource handlers can later be removed
  /// from the same instance.
  /// </summary>
  private object? _source;

  /// <summary>
  /// The wrapped view that filtering runs against; it stays null until a source resolves to one of
  /// the supported shapes.
  /// </summary>
  private IDataCollection<object>? _collection;
  private string _member = string.Empty;


  /// <summary>
  /// Element type reported by the collection; its value before and after UpdateData decides whether
  /// ItemTypeChanged2 fires.
  /// </summary>
  private Type? _itemType;

  public event EventHandler<EventArgs>? ItemTypeChanged2;
  public event EventHandler<ListingPropertyEventArgs>? ListingProperty2;
  public event EventHandler<CancelEventArgs>? FilterChanging2;
  public event EventHandler? FilterChanged2;

  public FilterController()
  {
    this.RootFilter = new FilterGroup();
  }

  public object? DataSource
  {
    get => this._source;
    set
    {
      // This is a reference comparison, so assigning the same object again neither re-resolves nor
      // re-subscribes.
      if (value != this._source)
      {
        // Unhooks the previous BindingSource before the field is overwritten; otherwise its change
        // events would keep calling UpdateData.
        this.DetachSource();

        this._source = value;
        this.UpdateData();

        if (this._source is BindingSource bindingSource)
        {
          bindingSource.DataMemberChanged += this.DataSource_DataMemberChanged;
          bindingSource.DataSourceChanged += this.DataSource_DataSourceChanged;
        }
      }
    }
  }

  public string DataMember
  {
    get => this._member;
    set
    {
      if (value != this._member)
      {
        this._member = value;
        this.UpdateData();
      }
    }
  }

  public bool EnableNestedProperties { get; set; }

  public IReadOnlyList<object>? Items => this._collection;

  /// <summary>
  /// Also true while no collection is resolved. Only a C1BindingListDataCollection counts as not
  /// plain, and nested properties are listed only when this is true.
  /// </summary>
  public bool UsesPlainCollection => !(this._collection is C1BindingListDataCollection);

  /// <summary>
  /// Gets the root filter group.
  /// </summary>
  public FilterGroup RootFilter { get; private set; }

  public async Task ApplyFilterAsync()
  {
    if (this._source == null || this._collection == null)
    {
      return;
    }

    var filterExpression = this.RootFilter.ToFilterExpression();

    var cancelArgs = new CancelEventArgs();
    // The tree is empty but the collection still has a filter: listeners may cancel, and otherwise
    // the existing filter is removed.
    if (filterExpression == null && this._collection.GetFilterExpression() != null)
    {
      this.OnFilterChanging(cancelArgs);
      if (cancelArgs.Cancel)
      {
        return;
      }

      await this._collection.RemoveFilterAsync();
      return;
    }

    // An empty tree with no active filter, or an expression the collection rejects, ends here
    // without raising FilterChanging2.
    if (filterExpression == null || !this._collection.CanFilter(filterExpression))
    {
      return;
    }

    this.OnFilterChanging(cancelArgs);
    if (cancelArgs.Cancel)
    {
      return;
    }

    // FilterChanged2 is not raised here; it comes from the collection's filter-changed callback
    // attached in UpdateData.
    await this._collection.FilterAsync(filterExpression);
  }

  public void ClearFilters()
  {
    this.RootFilter.Filters.Clear();
  }

  /// <summary>
  /// A combination replaces RootFilter with a new group and fills it. Any other expression is
  /// appended to the current root's filters, and null adds nothing.
  /// </summary>
  public void SetFilter(C1.DataFilter.Expression? filter)
  {
    if (filter is CombinationExpression combination)
    {
      this.RootFilter = new FilterGroup(combination);

      foreach (var expression in combination.Expressions)
      {
        this.AddFilter(expression, this.RootFilter.Filters);
      }
    }
    else
    {
      this.AddFilter(filter, this.RootFilter.Filters);
    }
  }

  private void UpdateData()
  {
    if (this._collection != null)
    {
      // The old collection stops reporting to Filtered before a new one is chosen, so only one
      // collection ever feeds FilterChanged2.
      this._collection.DetachFilterChanged(this.Filtered);
    }

    var sourceObj = this.ResolveMemberValue();
    // The first match wins, so a source that already is an IDataCollection<object> is used as is,
    // and any other IEnumerable falls back to C1FilterDataCollection. If nothing matches,
    // _collection keeps its previous value.
    if (sourceObj is IDataCollection<object> collection)
    {
      this._collection = collection;
    }
    else if (sourceObj is IBindingListView list)
    {
      this._collection = ((IBindingList)list).AsDataCollection();
    }
    else if (sourceObj is DataTable table)
    {
      this._collection = table.AsDataCollection();
    }
    else if (sourceObj is IEnumerable enumerable)
    {
      this._collection = new C1FilterDataCollection<object>(enumerable);
    }

    var oldType = this._itemType;
    this._itemType = this._collection?.GetItemType();
    if (this._itemType != oldType)
    {
      this.RaiseItemTypeChanged();
    }

    if (this._collection != null)
    {
      this._collection.AttachFilterChanged(this.Filtered);
    }
  }

  private object? ResolveMemberValue()
  {
    var obj = this._source;

    // A BindingSource is handed over whole, without applying DataMember.
    if (obj is BindingSource bs)
    {
      return bs;
    }

    // A DataSet gives the table named by DataMember; an unknown table name yields null.
    if (obj is DataSet dataSet && !string.IsNullOrEmpty(this._member))
    {
      return dataSet.Tables[this._member];
    }

    // Otherwise DataMember is read as a public property name on the source. For example, "Orders"
    // returns the value of an Orders property; if no such property exists, the source itself is
    // returned.
    if (!string.IsNullOrEmpty(this._member) && obj != null)
    {
      var property = obj.GetType().GetProperty(this._member);
      if (property != null)
      {
        obj = property.GetValue(obj, null);
      }
    }

    return obj;
  }

  public IEnumerable<PropertyItem> GetListingProperties()
  {
    var result = new List<PropertyItem>();

    var itemType = this._itemType;
    if (itemType != null)
    {
      var properties = itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
      foreach (var property in properties)
      {
        var listingPropertyArgs = new ListingPropertyEventArgs(property);
        this.OnListingProperty(listingPropertyArgs);
        // A listener that sets Cancel drops the property. Otherwise the listener's possibly
        // changed Name becomes the display name.
        if (listingPropertyArgs.Cancel)
        {
          continue;
        }

        var propertyItem = new PropertyItem(property, listingPropertyArgs.Name);
        result.Add(propertyItem);
        if (this.EnableNestedProperties && this.UsesPlainCollection)
        {
          this.LoadNestedProperties(propertyItem);
        }
      }
    }

    return result;
  }

  private void LoadNestedProperties(PropertyItem propertyItem)
  {
    // Builds the chain from the top-level property down to this one, for example Customer then
    // Address. The chain feeds the cycle check and the listener arguments.
    var properties = new List<PropertyInfo> { propertyItem.Property };
    var parent = propertyItem.Parent;
    while (parent != null)
    {
      properties.Insert(0, parent.Property);

      parent = parent.Parent;
    }

    var type = propertyItem.Property.PropertyType;
    var nestedProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
    foreach (var nestedProperty in nestedProperties)
    {
      // Skips a property of the same type and name as its parent, and one already on the
      // chain, so cycles between properties end.
      if ((nestedProperty.PropertyType == type && nestedProperty.Name == propertyItem.Property.Name) || properties.Contains(nestedProperty))
      {
        continue;
      }

      var listingPropertyArgs = new ListingPropertyEventArgs(nestedProperty, properties);
      this.OnListingProperty(listingPropertyArgs);
      if (listingPropertyArgs.Cancel)
      {
        continue;
      }

      // The path joins the parent's PropertyName and the nested name with a dot, so Customer and
      // Address give Customer.Address. The NestedProperties list is created when the first child
      // is added.
      var nestedPropertyItem = new PropertyItem(nestedProperty, listingPropertyArgs.Name, $"{propertyItem.PropertyName}.{nestedProperty.Name}", propertyItem);
      if (propertyItem.NestedProperties == null)
      {
        propertyItem.NestedProperties = new List<PropertyItem>();
      }

      propertyItem.NestedProperties.Add(nestedPropertyItem);
      // Recurses depth first; the chain check above is the only thing that bounds the depth.
      this.LoadNestedProperties(nestedPropertyItem);
    }
  }

  private void DetachSource()
  {
    if (this._source is BindingSource bindingSource)
    {
      bindingSource.DataMemberChanged -= this.DataSource_DataMemberChanged;
      bindingSource.DataSourceChanged -= this.DataSource_DataSourceChanged;
    }
  }

  /// <summary>
  /// Operations become FilterCondition leaves and combinations become FilterGroups that are filled
  /// recursively; other expression kinds and null are skipped.
  /// </summary>
  private void AddFilter(C1.DataFilter.Expression? filter, Collection<FilterNode> filters)
  {
    if (filter is OperationExpression operation)
    {
      filters.Add(new FilterCondition(operation));
    }
    else if (filter is CombinationExpression combination)
    {
      var expression = new FilterGroup(combination);
      filters.Add(expression);

      foreach (var expr in combination.Expressions)
      {
        this.AddFilter(expr, expression.Filters);
      }
    }
  }

  public void Dispose()
  {
    this.ReleaseResources(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Only the BindingSource event handlers are released here.
  /// </summary>
  protected void ReleaseResources(bool disposing)
  {
    if (disposing)
    {
      this.DetachSource();
    }
  }

  protected void NotifyItemTypeChanged(EventArgs e)
  {
    // Copies the delegate to a local so that a handler removed between the null check and the call
    // cannot cause a null reference; the other raisers below follow the same pattern.
    var itemTypeChanged = this.ItemTypeChanged2;
    itemTypeChanged?.Invoke(this, e);
  }

  protected void OnListingProperty(ListingPropertyEventArgs e)
  {
    var handler = this.ListingProperty2;
    handler?.Invoke(this, e);
  }

  protected void OnFilterChanging(CancelEventArgs e)
  {
    var filterChanging = this.FilterChanging2;
    filterChanging?.Invoke(this, e);
  }

  protected void OnFilterChanged(EventArgs e)
  {
    var filterChanged = this.FilterChanged2;
    filterChanged?.Invoke(this, e);
  }

  /// <summary>
  /// Forwards the collection's filter-changed notification as FilterChanged2.
  /// </summary>
  private void Filtered(object? s, EventArgs e)
  {
    this.OnFilterChanged(e);
  }

  private void RaiseItemTypeChanged()
  {
    this.NotifyItemTypeChanged(EventArgs.Empty);
  }

  /// <summary>
  /// A BindingSource that changes its source or member re-resolves the collection, just as setting
  /// this controller's own properties does.
  /// </summary>
  private void DataSource_DataSourceChanged(object? sender, EventArgs e)
  {
    this.UpdateData();
  }

  private void DataSource_DataMemberChanged(object? sender, EventArgs e)
  {
    this.UpdateData();
  }
}
