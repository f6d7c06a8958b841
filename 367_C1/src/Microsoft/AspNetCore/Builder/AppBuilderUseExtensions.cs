namespace Microsoft.AspNetCore.Builder
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using Microsoft.AspNetCore.Http;
  using C1.Web.Api.Data;
  using C1.Web.Api.Storage;

  /// <summary>
  /// Provides extension methods for <see cref="IApplicationBuilder"/>.
  /// </summary>
  /// <remarks>
  /// It is required that .NET Core create and configure the HTTPS pipeline within the 
  /// Startup.Configure method. This class is provided to encapsulate foundational HTTPS pipeline 
  /// startup that all applications require.
  /// </remarks>
  public static class AppBuilderUseExtensions
  {
    /// <summary>
    /// Gets a <see cref="DataProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <returns>The created or existing <see cref="DataProviderManager"/>.</returns>
    public static DataProviderManager UseDataProviders(this IApplicationBuilder app)
    {
      // Always returns the process-wide shared manager. The app argument is not used.
      return C1.Web.Api.Data.DataProviderManager.Current;
    }

    /// <summary>
    /// Gets a <see cref="StorageProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <returns>The created or existing <see cref="StorageProviderManager"/>.</returns>
    public static StorageProviderManager UseStorageProviders(this IApplicationBuilder app)
    {
      // Always returns the process-wide shared manager. The app argument is not used.
      return C1.Web.Api.Storage.StorageProviderManager.Current;
    }

    /// <summary>
    /// Adds the specified <see cref="C1.Storage.StorageProvider"/> to the <see cref="C1.Storage.StorageProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <param name="storageProvider">The <see cref="C1.Storage.StorageProvider"/> to add.</param>
    /// <returns>The application builder.</returns>
    [Obsolete("Please use UseStorageProvider instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IApplicationBuilder AddStorageProvider(this IApplicationBuilder app, C1.Storage.StorageProvider storageProvider)
    {
      // Registers with the obsolete C1.Storage manager, which is separate from
      // C1.Web.Api.Storage.StorageProviderManager.
      C1.Storage.StorageProviderManager.Current.Providers.Add(storageProvider);
      return app;
    }

    /// <summary>
    /// Adds the specified <see cref="C1.Data.DataProvider"/> to the <see cref="C1.Data.DataProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <param name="dataProvider">The <see cref="C1.Data.DataProvider"/> to add.</param>
    /// <returns>The application builder.</returns>
    [Obsolete("Please use UseDataProvider instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IApplicationBuilder AddDataProvider(this IApplicationBuilder app, C1.Data.DataProvider dataProvider)
    {
      // Registers with the obsolete C1.Data manager, not C1.Web.Api.Data.DataProviderManager.
      C1.Data.DataProviderManager.Current.Providers.Add(dataProvider);
      return app;
    }

    /// <summary>
    /// Adds a disk storage <see cref="C1.Web.Api.Storage.IStorageProvider"/> to the <see cref="C1.Web.Api.Storage.StorageProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <param name="rootName">The root name.</param>
    /// <param name="rootPath">The root path.</param>
    /// <returns>The application builder.</returns>
    [Obsolete("Please use UseStorageProvider instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IApplicationBuilder AddDiskStorage(this IApplicationBuilder app, string rootName, string rootPath)
    {
      // Routes to the current C1.Web.Api storage manager and returns app so calls can be chained.
      UseStorageProviders(app).AddDiskStorage(rootName, rootPath);
      return app;
    }

    /// <summary>
    /// Adds item source <see cref="C1.Web.Api.Data.IDataProvider"/> to the <see cref="C1.Web.Api.Data.DataProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <param name="name">The source name.</param>
    /// <param name="dataSet">The source data.</param>
    /// <returns>The application builder.</returns>
    [Obsolete("Please use UseDataProvider instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IApplicationBuilder AddDataSet(this IApplicationBuilder app, string name, IEnumerable dataSet)
    {
      // Routes to the current C1.Web.Api data manager and returns app so calls can be chained.
      UseDataProviders(app).AddItemsSource(name, dataSet);
      return app;
    }

    /// <summary>
    /// Adds item source <see cref="C1.Web.Api.Data.IDataProvider"/> to the <see cref="C1.Web.Api.Data.DataProviderManager"/>.
    /// </summary>
    /// <param name="app">The current application builder.</param>
    /// <param name="name">The source name.</param>
    /// <param name="dataSetGetter">The source data getter.</param>
    /// <returns>The application builder.</returns>
    [Obsolete("Please use UseDataProvider instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IApplicationBuilder AddDataSet(this IApplicationBuilder app, string name, Func<IEnumerable> dataSetGetter)
    {
      UseDataProviders(app).AddItemsSource(name, dataSetGetter);
      return app;
    }

  }
}
