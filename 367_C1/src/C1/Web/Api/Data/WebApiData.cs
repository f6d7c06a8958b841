// Written from the callers (no part holds them): the data providers of the Web API, registered by name through
// app.UseDataProviders().AddItemsSource(key, items or getter) (Microsoft.AspNetCore.Builder's extensions).
namespace C1.Web.Api.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.Specialized;

  /// <summary>
  /// Gives the data of one source.
  /// </summary>
  public interface IDataProvider
  {
    IEnumerable GetData(string path, NameValueCollection args = null);
  }

  /// <summary>
  /// A source over a list of items, or over a function that gives them when asked.
  /// </summary>
  public class ItemsSourceDataProvider : IDataProvider
  {
    readonly Func<IEnumerable> _getter;

    public ItemsSourceDataProvider(IEnumerable items) : this(() => items)
    {
    }

    public ItemsSourceDataProvider(Func<IEnumerable> itemsGetter)
    {
      _getter = itemsGetter;
    }

    public IEnumerable GetData(string path, NameValueCollection args = null)
    {
      return _getter();
    }
  }

  /// <summary>
  /// The data sources registered by name.
  /// </summary>
  public class DataProviderManager
  {
    static DataProviderManager _current = new DataProviderManager();

    readonly IDictionary<string, IDataProvider> _items = new Dictionary<string, IDataProvider>(StringComparer.OrdinalIgnoreCase);

    public static DataProviderManager Current
    {
      get { return _current; }
      set { _current = value; }
    }

    public IDictionary<string, IDataProvider> Items
    {
      get { return _items; }
    }

    public DataProviderManager Add(string key, IDataProvider provider)
    {
      _items[key ?? string.Empty] = provider;
      return this;
    }
  }
}
