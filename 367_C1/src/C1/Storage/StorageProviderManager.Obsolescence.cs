namespace C1.Storage
{
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System;
  using C1.Configuration;
  using C1.Web.Api.Localization;

  /// <summary>
  /// A class maintaining a list of storage providers.
  /// </summary>
  [Obsolete("Please use C1.Web.Api.Storage.StorageProviderManager instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class StorageProviderManager : ConditionalProviderManager<IStorage, StorageProvider>
  {
    /// <summary>
    /// A single shared instance per process. The setter replaces it for all later static calls.
    /// </summary>
    static StorageProviderManager _current = new StorageProviderManager();

    /// <summary>
    /// Gets or sets the current <see cref="StorageProviderManager"/>.
    /// </summary>
    public static StorageProviderManager Current
    {
      get
      {
        return _current;
      }
      set
      {
        _current = value;
      }
    }

    /// <summary>
    /// Gets the storage with the specified name.
    /// </summary>
    /// <param name="name">The name of the storage.</param>
    /// <param name="args">The arguments.</param>
    /// <returns>Returns the <see cref="IStorage"/>.</returns>
    /// <exception cref="System.InvalidOperationException">
    /// Thrown when no such storage name.
    /// </exception>
    public static IStorage GetStorage(string name, NameValueCollection args = null)
    {
      return Current.GetObject(name, args);
    }

    /// <summary>
    /// Gets the file with the specified name.
    /// </summary>
    /// <param name="name">The name of the file.</param>
    /// <param name="args">The arguments.</param>
    /// <returns>Returns the <see cref="IStorage"/>.</returns>
    /// <exception cref="InvalidOperationException">
    /// Thrown when the specified name is not a file name.
    /// </exception>
    public static IFileStorage GetFileStorage(string name, NameValueCollection args = null)
    {
      // Looks the name up in the current manager and rejects results that are not files.
      IFileStorage file = GetStorage(name, args) as IFileStorage;
      if (file == null)
      {
        throw new InvalidOperationException(string.Format(Resources.FileNotFound, name));
      }
      return file;
    }
  }
}
