using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Olap
{
  #region OlapWebResourcesHelper.cs
  internal static class OlapWebResourcesHelper
  {
    public const string BASE_ROOT = "C1.AspNetCore.Mvc.Olap";
    private const string FOLDER_SEPARATOR = ".";
    /// <summary>
    /// This builds the manifest-resource prefix for client files. ROOT is
    /// "C1.AspNetCore.Mvc.Olap.ClientRelease." and WijmoJs is that plus "Wijmo.controls.".
    /// </summary>
    public const string ROOT = BASE_ROOT + FOLDER_SEPARATOR + "ClientRelease" + FOLDER_SEPARATOR;
    public const string Shared = ROOT + "Shared" + FOLDER_SEPARATOR;
    public const string Mvc = ROOT + "Mvc" + FOLDER_SEPARATOR;
    public const string Wijmo = ROOT + "Wijmo" + FOLDER_SEPARATOR;
    public const string WijmoJs = Wijmo + "controls" + FOLDER_SEPARATOR;
    /// <summary>
    /// Scanning the assembly runs once, on first access to Value, and the result is shared
    /// afterwards.
    /// </summary>
    public static readonly Lazy<IEnumerable<Type>> AllScriptOwnerTypes = new Lazy<IEnumerable<Type>>(() => C1.Web.Mvc.WebResources.WebResourcesHelper.GetAssemblyResTypes<C1.Web.Mvc.WebResources.AssemblyScriptsAttribute>(typeof(OlapWebResourcesHelper).Assembly()));
  }
  #endregion

  #region LicenseDetector.cs
  /// <summary>
  /// Detector used to discover which <see cref="Util.Licensing.ProductInfo"/> derivative is used in current assembly.
  /// </summary>
  [LicenseProvider]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class LicenseDetector : Util.Licensing.BaseLicenseDetector
  {
  }
  #endregion

  #region CubeField.cs
  /// <summary>
  /// Determines settings of a detached <see cref="PivotEngine.Fields"/>.
  /// </summary>
  public class CubeField : PivotFieldBase
  {
    private IList<CubeField> _subFields;
    private void Initialize()
    {
    }

    /// <summary>
    /// Gets or sets a value indicated whether this <see cref="CubeField"/> is a regular dimension or time dimension.
    /// </summary>
    [Json(false)]
    public DimensionType DimensionType { get; set; }

    /// <summary>
    /// Gets or sets a collection of fields each of which is a sub-level of this data field.
    /// </summary>
    public IList<CubeField> SubFields
    {
      get { return _GetSubFields(); }
    }

    private IList<CubeField> _GetSubFields()
    {
      // The list is created on first read, so SubFields never returns null. There is no setter, so
      // callers can only change its contents.
      return _subFields ?? (_subFields = new List<CubeField>());
    }
  }
  #endregion

  #region CubeService.cs
  /// <summary>
  /// Determines network parameters of a Xmla compatible tabular service.
  /// </summary>
  public class CubeService
  {
    /// <summary>
    /// The constructor is internal, so instances come from inside this assembly only.
    /// </summary>
    internal CubeService()
    {
      Initialize();
    }
    private void Initialize()
    {
    }

    /// <summary>
    /// Gets or sets cube web service URL.
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// Gets or sets cube name.
    /// </summary>
    public string Cube { get; set; }

    /// <summary>
    /// Gets or sets cube catalog.
    /// </summary>
    public string Catalog { get; set; }

    /// <summary>
    /// Gets or sets login user name.
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// Gets or sets login user's corresponding password.
    /// </summary>
    public string Password { get; set; }
  }
  #endregion

  #region PivotField.cs
  /// <summary>
  /// Determines settings of a detached <see cref="PivotEngine.Fields"/>.
  /// </summary>
  public class PivotField : PivotFieldBase
  {
    private IList<PivotField> _subFields;
    private void Initialize()
    {
    }

    /// <summary>
    /// Gets or sets a collection of fields each of which is a sub-level of this data field.
    /// </summary>
    public IList<PivotField> SubFields
    {
      get { return _GetSubFields(); }
    }

    private IList<PivotField> _GetSubFields()
    {
      // The list is created on first read, so SubFields never returns null and can only be changed
      // in place.
      return _subFields ?? (_subFields = new List<PivotField>());
    }
  }
  #endregion

  #region PivotFieldBase.cs
  ///<summary>
  ///Determines basic settings of a <see cref="PivotEngine.Fields"/>.
  ///</summary>
  public abstract class PivotFieldBase
  {
    private PivotFilter _filter;
    /// <summary>
    /// Constructors are internal, so fields are created only by types in this assembly.
    /// </summary>
    internal PivotFieldBase() { Initialize(); }
    private void Initialize()
    {
      // This matches the [DefaultValue(true)] on Visible, so a new field starts visible.
      Visible = true;
    }

    /// <summary>
    /// Gets or sets the name of the property that this column is bound to.
    /// </summary>
    public string Binding { get; set; }

    /// <summary>
    /// Gets or sets the label of the group.
    /// </summary>
    public string Header { get; set; }

    /// <summary>
    /// Gets or sets settings of how this field could be filtered.
    /// </summary>
    public PivotFilter Filter
    {
      get { return _GetFilter(); }
    }

    /// <summary>
    /// Gets or sets the aggregate function when there is a parent field in the side axis.
    /// </summary>
    public C1.Web.Mvc.Grid.Aggregate Aggregate { get; set; }

    /// <summary>
    /// Gets or sets the appearance of showing the <see cref="Aggregate"/>.
    /// </summary>
    public ShowAs ShowAs { get; set; }

    /// <summary>
    /// Gets or sets the field to be as weight field.
    /// It should be numeric field and only used when <see cref="Aggregate"/> is weighted.
    /// </summary>
    public string WeightField { get; set; }

    /// <summary>
    /// Gets or sets the type for the items of the field when the view is built.
    /// Values taken from this field are converted to the specified type when building the
    /// view.
    /// </summary>
    public DataType? DataType { get; set; }

    /// <summary>
    /// Gets or sets format for this field when showing as cell.
    /// </summary>
    public string Format { get; set; }

    /// <summary>
    /// Gets or sets width of this participant area cell.
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Determines whether the cell text can wrap.
    /// </summary>
    public bool WordWrap { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to sorts the items in descending order.
    /// </summary>
    public bool Descending { get; set; }

    /// <summary>
    /// Determines whether the cell content is html text.
    /// </summary>
    public bool IsContentHtml { get; set; }

    /// <summary>
    /// Called when th PivotField is changed on client side.
    /// </summary>
    public string OnClientPropertyChanged { get; set; }

    /// <summary>
    /// This is the identity that view-field lists match and serialize. It is compared with ordinal
    /// string equality in SetItems.
    /// </summary>
    internal virtual string Key { get; set; }

    /// <summary>
    /// Gets a JavaScript comparer function for sorting.
    /// </summary>
    [JsonConverter(typeof(FunctionConverter))]
    public string SortComparer { get; set; }

    /// <summary>
    /// Gets a JavaScript function for getting a displayed item text via generated original data item.
    /// </summary>
    [JsonConverter(typeof(FunctionConverter))]
    public string GetValue { get; set; }

    /// <summary>
    ///
    ///Gets or sets a value that determines whether the field is visible on the pivot table.
    ///
    /// </summary>
    [DefaultValue(true)]
    public bool Visible { get; set; }

    /// <summary>
    /// Gets a JavaScript function for getting a displayed aggregated value via generated PivotFieldInfo.
    /// </summary>
    [JsonConverter(typeof(FunctionConverter))]
    public string GetAggregateValue { get; set; }

    private PivotFilter _GetFilter()
    {
      // The filter is created on first read and has no setter. Filter settings are therefore
      // changed on this one instance.
      return _filter ?? (_filter = new PivotFilter());
    }
  }
  #endregion

  #region PivotFieldCollection.cs
  /// <summary>
  /// Represents a collection of pivot fields.
  /// </summary>
  public class PivotFieldCollection
  {
    private IList<PivotFieldBase> _items;
    internal PivotFieldCollection() { Initialize(); }
    private void Initialize()
    {
    }
    /// <summary>
    /// Gets or sets maximum number of items if a hierarchical structure is built dynamically based on <see cref="FlexPivotEngine.Rows"/> and
    /// <see cref="FlexPivotEngine.Columns"/>.
    /// </summary>
    public int? MaxItems { get; set; }

    /// <summary>
    /// Gets a list of items in this collection.
    /// </summary>
    public IList<PivotFieldBase> Items
    {
      get { return _GetItems(); }
      set { _SetItems(value); }
    }

    private IList<PivotFieldBase> _GetItems()
    {
      // The default list is the kind-checking PivotFieldBaseCollection. A list assigned through
      // the setter replaces it and carries only its own rules.
      return _items ?? (_items = new PivotFieldBaseCollection());
    }

    private void _SetItems(IList<PivotFieldBase> value)
    {
      // The assigned list is kept as given, and null is allowed. A later read after null creates a
      // fresh checking collection.
      _items = value;
    }


    private class PivotFieldBaseCollection : IList<PivotFieldBase>, IList
    {
      private List<PivotFieldBase> _collection;

      /// <summary>
      /// Null means no item has been inserted yet. True or false records whether the first item was
      /// a CubeField.
      /// </summary>
      private bool? _isCubeFieldCollection;

      public PivotFieldBaseCollection()
      {
        _collection = new List<PivotFieldBase>();
      }

      public PivotFieldBase this[int index]
      {
        get
        {
          return _collection[index];
        }
        set
        {
          _collection[index] = value;
        }
      }

      object IList.this[int index]
      {
        get
        {
          return ((IList)_collection)[index];
        }
        set
        {
          ((IList)_collection)[index] = value;
        }
      }

      public int Count
      {
        get { return _collection.Count; }
      }

      public bool IsFixedSize
      {
        get { return ((IList)_collection).IsFixedSize; }
      }

      public bool IsReadOnly
      {
        get { return ((IList<PivotFieldBase>)_collection).IsReadOnly; }
      }

      public bool IsSynchronized
      {
        get { return ((ICollection)_collection).IsSynchronized; }
      }

      public object SyncRoot
      {
        get { return ((ICollection)_collection).SyncRoot; }
      }

      public int Add(object value)
      {
        var count = Count;
        InsertItem(count, value as PivotFieldBase);
        // Returns the new Count when exactly one item was added, and -1 otherwise. InsertItem
        // throws on a kind mismatch instead of returning, so the mismatch case never reaches this
        // line.
        return Count == (count + 1) ? Count : -1;
      }

      public void Add(PivotFieldBase item)
      {
        InsertItem(Count, item);
      }

      public void Clear()
      {
        _collection.Clear();
      }

      public bool Contains(object value)
      {
        return Contains(value as PivotFieldBase);
      }

      public bool Contains(PivotFieldBase item)
      {
        return _collection.Contains(item);
      }

      public void CopyTo(Array array, int index)
      {
        ((ICollection)_collection).CopyTo(array, index);
      }

      public void CopyTo(PivotFieldBase[] array, int arrayIndex)
      {
        _collection.CopyTo(array, arrayIndex);
      }

      public IEnumerator<PivotFieldBase> GetEnumerator()
      {
        return _collection.GetEnumerator();
      }

      public int IndexOf(object value)
      {
        return IndexOf(value as PivotFieldBase);
      }

      public int IndexOf(PivotFieldBase item)
      {
        return _collection.IndexOf(item);
      }

      public void Insert(int index, object value)
      {
        Insert(index, value as PivotFieldBase);
      }

      public void Insert(int index, PivotFieldBase item)
      {
        InsertItem(index, item);
      }

      public void Remove(object value)
      {
        Remove(value as PivotFieldBase);
      }

      public bool Remove(PivotFieldBase item)
      {
        return _collection.Remove(item);
      }

      public void RemoveAt(int index)
      {
        _collection.RemoveAt(index);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return _collection.GetEnumerator();
      }

      /// <summary>
      /// Every Add and Insert path goes through here, so one list never holds both cube and
      /// non-cube fields. Add(object) passes anything that is not a PivotFieldBase as null.
      /// </summary>
      private void InsertItem(int index, PivotFieldBase item)
      {
        if (_isCubeFieldCollection.HasValue)
        {
          // The `is` test binds before `==`, so this reads as ((item is CubeField) == false) ==
          // flag. It throws exactly when the new item's kind differs from the kind fixed by the
          // first insert. A null item counts as non-cube.
          if (item is CubeField == false == _isCubeFieldCollection.Value)
          {
            throw new InvalidOperationException("Cannot append both cube field and non-cube field in the list.");
          }
        }
        else
        {
          // The first item inserted fixes the collection's kind for good. Clear and Remove never
          // reset this flag, so an emptied collection still rejects the other kind.
          _isCubeFieldCollection = item is CubeField;
        }
        _collection.Insert(index, item);
      }
    }
  }
  #endregion

  #region PivotFilter.cs
  /// <summary>
  /// Determines how a sub <see cref="PivotEngine.Fields"/> could be filtered.
  /// </summary>
  public class PivotFilter
  {
    private ValueFilter _valueFilter;
    private ConditionFilter _conditionFilter;
    internal PivotFilter() { Initialize(); }
    private void Initialize()
    {
    }

    ///<summary>
    ///Gets or sets whether the filtering will be applied to a specific field or cell values so that a <see cref="PivotEngine.Fields"/> could be excluded.
    ///</summary>
    public FilterType? FilterType { get; set; }

    /// <summary>
    /// Settings of how the level or cell value could be excluded.
    /// </summary>
    public ValueFilter ValueFilter
    {
      get { return _GetValueFilter(); }
    }

    /// <summary>
    /// Settings of how the level or cell value could be excluded based on specific condition.
    /// </summary>
    public ConditionFilter ConditionFilter
    {
      get { return _GetConditionFilter(); }
    }

    private ValueFilter _GetValueFilter()
    {
      // The value filter is created on first read, so ValueFilter never returns null.
      return _valueFilter ?? (_valueFilter = new ValueFilter());
    }

    private ConditionFilter _GetConditionFilter()
    {
      // The condition filter is created on first read, so ConditionFilter never returns null.
      return _conditionFilter ?? (_conditionFilter = new ConditionFilter());
    }
  }
  #endregion

  #region ViewFieldCollection.cs
  /// <summary>
  /// Represents a collection of view fields referenced by their keys.
  /// </summary>
  internal class ViewFieldCollection : PivotFieldCollection
  {
    #region Public Members

    /// <summary>
    /// Set the items(<see cref="PivotFieldBase"/>) of this <see cref="PivotFieldCollection"/> by giving the field keys of the specific <see cref="FlexPivotEngine.Fields"/>.
    /// </summary>
    /// <param name="fieldKeys"></param>
    public void SetItems(params string[] fieldKeys)
    {
      foreach (string fk in fieldKeys)
      {
        // Keys already in Items are skipped, so a key given twice is added once. A null fieldKeys
        // array throws in the foreach.
        if (!Items.Any(item => item.Key == fk))
        {
          // A plain PivotField is added, so the insert throws if this collection already holds
          // CubeFields. Only Key is set because the view-field converter writes nothing but keys.
          Items.Add(new PivotField { Key = fk });
        }
      }
    }
    #endregion

  }
  #endregion

  #region ControlOptionsConverter.cs
  [DoNotObfuscate]
  internal class ControlOptionsConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return true;
    }

    protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
    {
      // Reading never changes the target; the value that already exists is returned unchanged.
      return existedValue;
    }

    protected override void WriteJson(JsonWriter writer, object value)
    {
      var c = value as Control;
      if (c != null)
      {
        // The control's serialized options are written raw, so the string must already be valid
        // JSON. A value that is not a Control writes nothing at all.
        writer.WriteRawValue(c.SerializeOptions());
      }
    }
  }
  #endregion

  #region ViewFieldCollectionConverter.cs
  internal class ViewFieldCollectionConverter : JsonConverter
  {
    #region JsonConverter Members

    public override bool CanConvert(Type objectType)
    {
      return true;
    }

    protected override void WriteJson(JsonWriter writer, object value)
    {
      if (value == null)
      {
        writer.WriteValue(null);
      }
      else if (value is PivotFieldCollection)
      {
        PivotFieldCollection fieldCol = (PivotFieldCollection)value;
        // The output is an object with an optional MaxItems number and an optional Items array of
        // field keys. For example, MaxItems 5 with fields keyed "a" and "b" gives
        // {"MaxItems":5,"Items":["a","b"]}.
        writer.StartObjectScope(fieldCol);

        // A null MaxItems leaves the name out entirely rather than writing null.
        if (fieldCol.MaxItems.HasValue)
        {
          writer.WriteName("MaxItems");
          writer.WriteValue(fieldCol.MaxItems.Value);
        }
        // An empty Items list is left out, so an empty collection serializes as {}.
        if (fieldCol.Items != null && fieldCol.Items.Count > 0)
        {
          writer.WriteName("Items");
          writer.StartArrayScope(fieldCol.Items);
          foreach (PivotFieldBase item in fieldCol.Items)
          {
            // Only Key is written. Binding, Header, Filter and every other field setting are
            // dropped here.
            writer.WriteValue(item.Key);
          }
          writer.EndScope();
        }
        writer.EndScope();
      }
      else
      {
        // Anything that is neither null nor a PivotFieldCollection is rejected, even though
        // CanConvert accepts every type.
        throw new InvalidCastException();
      }
    }

    protected override object ReadJson(JsonReader reader, Type objectType, object existingValue)
    {
      // The view-field list is one-way, written for the browser only.
      throw new NotSupportedException();
    }
    #endregion
  }
  #endregion

  #region LicenseProviderAttribute.cs
  internal class LicenseProviderAttribute : Util.Licensing.BaseLicenseProviderAttribute
  {
    public override string RunTimeKey
    {
      // The run-time key is supplied by LicenseManager.Key each time it is read.
      get { return LicenseManager.Key; }
    }
  }
  #endregion
}

namespace C1.Web.Mvc.Olap.TagHelpers
{
  #region ../Tags/PivotChartTagHelper.cs

  /// <summary>
  /// Tag helper for the <see cref="PivotChart"/> control.
  /// </summary>
  [HtmlTargetElement("c1-pivot-chart")]
  [RestrictChildren("c1-pivot-flex-chart", "c1-pivot-flex-pie", "c1-flex-chart-title-style")]
  public class PivotChartTagHelper : ControlTagHelper<PivotChart>
  {
    /// <summary>
    /// Gets or sets <see cref="ChartType"/> to initialize with.
    /// </summary>
    public PivotChartType ChartType { get { return TObject.ChartType; } set { TObject.ChartType = value; } }
    /// <summary>
    /// Gets or sets whether hierarchical <see cref="PivotFieldBase"/> is shown on the axes.
    /// </summary>
    public bool ShowHierarchicalAxes { get { return TObject.ShowHierarchicalAxes; } set { TObject.ShowHierarchicalAxes = value; } }
    /// <summary>
    /// Gets or sets whether including totals entity in the paging.
    /// </summary>
    public bool ShowTotals { get { return TObject.ShowTotals; } set { TObject.ShowTotals = value; } }
    /// <summary>
    /// Gets or sets <see cref="Stacking"/> type to initialize with.
    /// </summary>
    public Stacking Stacking { get { return TObject.Stacking; } set { TObject.Stacking = value; } }
    /// <summary>
    /// Gets or sets <see cref="MaxSeries"/> to initialize with.
    /// </summary>
    public int MaxSeries { get { return TObject.MaxSeries; } set { TObject.MaxSeries = value; } }
    /// <summary>
    /// Gets or sets <see cref="MaxPoints"/> to initialize with.
    /// </summary>
    public int MaxPoints { get { return TObject.MaxPoints; } set { TObject.MaxPoints = value; } }
    /// <summary>
    /// Gets or sets <see cref="ItemsSourceId"/> to initialize with.
    /// </summary>
    public string ItemsSourceId { get { return TObject.ItemsSourceId; } set { TObject.ItemsSourceId = value; } }
    /// <summary>
    /// Gets or sets <see cref="LegendPosition"/> to initialize with.
    /// </summary>
    public Position LegendPosition { get { return TObject.LegendPosition; } set { TObject.LegendPosition = value; } }
    /// <summary>
    /// Gets or sets <see cref="LegendVisibility"/> to initialize with.
    /// </summary>
    public LegendVisibility ShowLegend { get { return TObject.ShowLegend; } set { TObject.ShowLegend = value; } }
    /// <summary>
    /// Gets or sets whether to show title and header at the top of the chart.
    /// </summary>
    public bool ShowTitle { get { return TObject.ShowTitle; } set { TObject.ShowTitle = value; } }
    /// <summary>
    /// Gets or sets the header of this chart.
    /// </summary>
    public string Header { get { return TObject.Header; } set { TObject.Header = value; } }
    /// <summary>
    /// Gets or sets the footer of this chart.
    /// </summary>
    public string Footer { get { return TObject.Footer; } set { TObject.Footer = value; } }
  }

  #endregion
}
