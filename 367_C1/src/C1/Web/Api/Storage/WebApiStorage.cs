// Written from the callers (no part holds them): the storage providers of the Web API, registered by name through
// app.UseStorageProviders().AddDiskStorage(key, path) (Microsoft.AspNetCore.Builder's extensions) and asked for
// "key/path/in/storage" by the document and report APIs (StorageProviderManager.GetFileStorage, Current.Items,
// IStorageProvider.GetFileStorage).
namespace C1.Web.Api.Storage
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.IO;
  using C1.Storage;
  using C1.Web.Api.Localization;

  /// <summary>
  /// Gives the files of one storage by their path in it.
  /// </summary>
  public interface IStorageProvider
  {
    IFileStorage GetFileStorage(string path, NameValueCollection args = null);
  }

  /// <summary>
  /// A storage over a folder on disk.
  /// </summary>
  public class DiskStorageProvider : IStorageProvider
  {
    public DiskStorageProvider(string root)
    {
      Root = Path.GetFullPath(root);
    }

    public string Root { get; private set; }

    public IFileStorage GetFileStorage(string path, NameValueCollection args = null)
    {
      var fullPath = Path.GetFullPath(Path.Combine(Root, (path ?? string.Empty).TrimStart('/', '\\')));
      // a path that leaves the folder (through "..") names no file of this storage
      var root = Root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      if (!fullPath.StartsWith(root, StringComparison.Ordinal))
      {
        throw new InvalidOperationException(string.Format(Resources.StorageNameNotFound, path));
      }
      return new FileDiskStorage(path, fullPath);
    }
  }

  /// <summary>
  /// The storages registered by name.
  /// </summary>
  public class StorageProviderManager
  {
    static StorageProviderManager _current = new StorageProviderManager();

    readonly IDictionary<string, IStorageProvider> _items = new Dictionary<string, IStorageProvider>(StringComparer.OrdinalIgnoreCase);

    public static StorageProviderManager Current
    {
      get { return _current; }
      set { _current = value; }
    }

    public IDictionary<string, IStorageProvider> Items
    {
      get { return _items; }
    }

    public StorageProviderManager Add(string key, IStorageProvider provider)
    {
      _items[key ?? string.Empty] = provider;
      return this;
    }

    /// <summary>
    /// Splits "key/path" at its first separator and gives the storage registered under the key, or null.
    /// </summary>
    public IStorageProvider GetProvider(string fullPath, out string key, out string path)
    {
      fullPath = (fullPath ?? string.Empty).TrimStart('/');
      var index = fullPath.IndexOf('/');
      key = index < 0 ? fullPath : fullPath.Substring(0, index);
      path = index < 0 ? string.Empty : fullPath.Substring(index + 1);
      IStorageProvider provider;
      return _items.TryGetValue(key, out provider) ? provider : null;
    }

    /// <summary>
    /// Gives the file at "key/path" of the current storages.
    /// </summary>
    public static IFileStorage GetFileStorage(string fullPath, NameValueCollection args = null)
    {
      string key, path;
      var provider = Current.GetProvider(fullPath, out key, out path);
      if (provider == null)
      {
        throw new InvalidOperationException(string.Format(Resources.StorageNameNotFound, fullPath));
      }
      return provider.GetFileStorage(path, args);
    }
  }
}
