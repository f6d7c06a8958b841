// Written from the callers (no part holds them): the data sources of the data engine API. The app registers them at
// start (app.UseDataEngineProviders() gives the manager); DataEngineController asks Contains(key) and Get(key) for the
// source's fields, raw data, detail rows and unique values, and Analysis starts GetAggregatedData. A source over a
// collection (585's DataSetManager) is served here; the data engine workspaces (DataEngineManager: 608's engine, built
// for net48 only) and OLAP cubes (CubeManager: an Analysis Services client, in no part) are registered but answer
// NotSupportedException when asked.
namespace C1.Web.Api.DataEngine.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using C1.DataEngine.DataSourceManager;
  using C1.Web.Api.DataEngine.Localization;
  using C1.Web.Api.DataEngine.Models;
  using C1.Web.Api.DataEngine.Utils;

  /// <summary>
  /// The data sources of the data engine API, by name.
  /// </summary>
  public class FlexPivotEngineProviderManager
  {
    static readonly FlexPivotEngineProviderManager _current = new FlexPivotEngineProviderManager();

    public static FlexPivotEngineProviderManager Current
    {
      get { return _current; }
    }

    /// <summary>
    /// The folder of the data engine workspaces.
    /// </summary>
    public static string DefaultWorkspacePath { get; set; }

    /// <summary>
    /// The most rows an analysis may give; 0 or -1 set no limit.
    /// </summary>
    public static int AnalysisResultMaxCount { get; set; }

    /// <summary>
    /// Adds a source over the collection that the getter gives when first asked.
    /// </summary>
    public FlexPivotEngineProviderManager AddDataSource(string name, Func<IEnumerable> dataSourceGetter)
    {
      DataSetManager.Current.DataSourceConfigs[name] = new Lazy<IEnumerable>(dataSourceGetter);
      return this;
    }

    /// <summary>
    /// Adds a data engine table of a workspace.
    /// </summary>
    public FlexPivotEngineProviderManager AddDataEngine(string name, string workspace, string tableName)
    {
      DataEngineManager.Current.DataSourceConfigs[name] = new DataEngineConfig { Workspace = workspace, TableName = tableName };
      return this;
    }

    /// <summary>
    /// Adds an OLAP cube.
    /// </summary>
    public FlexPivotEngineProviderManager AddCube(string name, string connectionString, string cubeName)
    {
      CubeManager.Current.DataSourceConfigs[name] = new CubeConfig { ConnectionString = connectionString, CubeName = cubeName };
      return this;
    }

    /// <summary>
    /// Sets the folder of the data engine workspaces (the Web API 2 start-up's chained form).
    /// </summary>
    public FlexPivotEngineProviderManager SetDefaultWorkspacePath(string path)
    {
      if (path == null)
        throw new ArgumentNullException("path");
      DefaultWorkspacePath = path;
      return this;
    }

    /// <summary>
    /// Sets the most rows an analysis may give; a negative count sets no limit.
    /// </summary>
    public FlexPivotEngineProviderManager SetDataEngineAnalysisResultMaxCount(int maxCount)
    {
      AnalysisResultMaxCount = maxCount < 0 ? -1 : maxCount;
      return this;
    }

    public bool Contains(string key)
    {
      return key != null && (DataSetManager.Current.Supports(key) || DataEngineManager.Current.Supports(key) || CubeManager.Current.Supports(key));
    }

    internal FlexPivotEngineProvider Get(string key)
    {
      var items = key == null ? null : DataSetManager.Current.GetConfig(key);
      if (items != null)
        return new FlexPivotEngineProvider(items.Value);
      if (key != null && DataEngineManager.Current.Supports(key))
        throw new NotSupportedException(string.Format(Resources.DataSourceNotSupported, key, "the data engine is built for .NET Framework only"));
      if (key != null && CubeManager.Current.Supports(key))
        throw new NotSupportedException(string.Format(Resources.DataSourceNotSupported, key, "no OLAP cube client is available"));
      throw new KeyNotFoundException(key);
    }
  }

  /// <summary>
  /// One source over a collection: its fields, rows, detail rows, unique values and aggregates.
  /// </summary>
  internal class FlexPivotEngineProvider
  {
    readonly IList<object> _items;
    readonly PropertyDescriptorCollection _properties;

    public FlexPivotEngineProvider(IEnumerable items)
    {
      _items = items.Cast<object>().ToList();
      _properties = _items.Count > 0 ? TypeDescriptor.GetProperties(_items[0]) : new PropertyDescriptorCollection(null);
    }

    public IEnumerable<Field> Fields
    {
      get
      {
        return _properties.Cast<PropertyDescriptor>()
          .Select(p => new Field { Binding = p.Name, Header = p.DisplayName, DataType = p.PropertyType.ConvertToDataType() })
          .ToList();
      }
    }

    public IRawData RawData
    {
      get { return new RawData { Value = _items, TotalCount = _items.Count }; }
    }

    object GetValue(object item, string field)
    {
      var property = _properties.Find(field, true);
      if (property == null)
        throw new KeyNotFoundException(field);
      return property.GetValue(item);
    }

    static IList<string> GetFieldNames(Dictionary<string, object> view, string key)
    {
      object fields;
      var content = view != null && view.TryGetValue(key, out fields) ? fields as Dictionary<string, object> : null;
      object items;
      return content != null && content.TryGetValue("items", out items) && items is IEnumerable
        ? ((IEnumerable)items).Cast<object>().Select(o => o.ToString()).ToList()
        : new List<string>();
    }

    /// <summary>
    /// The rows whose row and column fields hold the keys, in the order the view names those fields.
    /// </summary>
    public IRawData GetDetail(Dictionary<string, object> view, object[] keys)
    {
      var keyFields = GetFieldNames(view, "rowFields").Concat(GetFieldNames(view, "columnFields")).ToList();
      var rows = _items.Where(item => keyFields.Select((f, i) => i >= keys.Length || Equals(Normalize(GetValue(item, f)), Normalize(keys[i]))).All(b => b)).ToList();
      return new RawData { Value = rows, TotalCount = rows.Count };
    }

    public IEnumerable GetUniqueValues(Dictionary<string, object> view, string fieldName)
    {
      return _items.Select(item => GetValue(item, fieldName)).Distinct().ToList();
    }

    /// <summary>
    /// Groups the rows by the view's row and column fields and sums its value fields in each group.
    /// </summary>
    public Task<Dictionary<object[], object[]>> GetAggregatedData(Dictionary<string, object> view, CancellationTokenSource cancellation, Action<double> progress = null)
    {
      var keyFields = GetFieldNames(view, "rowFields").Concat(GetFieldNames(view, "columnFields")).ToList();
      var valueFields = GetFieldNames(view, "valueFields");
      var token = cancellation.Token;
      return Task.Run(() =>
      {
        var groups = new Dictionary<string, KeyValuePair<object[], object[]>>();
        for (int n = 0; n < _items.Count; n++)
        {
          token.ThrowIfCancellationRequested();
          var item = _items[n];
          var key = keyFields.Select(f => GetValue(item, f)).ToArray();
          var id = string.Join("\u0001", key.Select(k => Convert.ToString(k)));
          KeyValuePair<object[], object[]> group;
          if (!groups.TryGetValue(id, out group))
          {
            group = new KeyValuePair<object[], object[]>(key, valueFields.Select(f => (object)0.0).ToArray());
            groups.Add(id, group);
          }
          for (int i = 0; i < valueFields.Count; i++)
          {
            var value = GetValue(item, valueFields[i]);
            if (value != null)
              group.Value[i] = (double)group.Value[i] + Convert.ToDouble(value);
          }
          if (progress != null)
            progress(100.0 * (n + 1) / _items.Count);
        }
        return groups.Values.ToDictionary(g => g.Key, g => g.Value);
      }, token);
    }

    // keys arrive from JSON as long, double or string: compare them with the rows' values by their text
    static string Normalize(object value)
    {
      return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }
  }
}
