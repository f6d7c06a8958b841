namespace Microsoft.AspNetCore.Builder
{
  using System;
  using System.Collections;
  using C1.Web.Api.Data;

  /// <summary>
  /// Provides extension methods for <see cref="DataProviderManager"/>.
  /// </summary>
  public static class DataProviderManagerExtensions
  {
    /// <summary>
    /// Adds the specified items to the <see cref="C1.Web.Api.Data.DataProviderManager"/> using a items source <see cref="C1.Web.Api.Data.IDataProvider"/>.
    /// </summary>
    /// <param name="manager">The data provider manager.</param>
    /// <param name="key">The name of the data provider.</param>
    /// <param name="items">The items.</param>
    /// <returns>The data provider manager.</returns>
    /// <remarks>
    /// A query string parameter in GET request must be used to specify the name of a data 
    /// provider, for example api/data?provider=semantics&amp;max=10&amp;page=2. 
    /// </remarks>
    public static DataProviderManager AddItemsSource(this DataProviderManager manager, string key, IEnumerable items)
    {
      // The key names the provider and is selected by the "provider" query parameter.
      manager.Add(key, new ItemsSourceDataProvider(items));
      return manager;
    }

    /// <summary>
    /// Adds the results of a specified function to the <see cref="C1.Web.Api.Data.DataProviderManager"/> using a items source <see cref="C1.Web.Api.Data.IDataProvider"/>.
    /// </summary>
    /// <param name="manager">The <see cref="C1.Web.Api.Data.DataProviderManager"/>.</param>
    /// <param name="key">The name of the data provider.</param>
    /// <param name="itemsGetter">A function to get data.</param>
    /// <returns>The <see cref="C1.Web.Api.Data.DataProviderManager"/>.</returns>
    /// <remarks>
    /// A query string parameter in GET request must be used to specify the name of a data 
    /// provider, for example api/data?provider=semantics&amp;max=10&amp;page=2. 
    /// </remarks>
    public static DataProviderManager AddItemsSource(this DataProviderManager manager, string key, Func<IEnumerable> itemsGetter)
    {
      // The getter is stored rather than called here, so the data can be produced fresh when
      // requested.
      manager.Add(key, new ItemsSourceDataProvider(itemsGetter));
      return manager;
    }
  }
}
