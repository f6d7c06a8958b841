namespace Microsoft.AspNetCore.Builder
{
  using C1.Web.Api.Storage;

  /// <summary>
  /// Provides extension methods for <see cref="StorageProviderManager"/>.
  /// </summary>
  public static class StorageProviderManagerExtensions
  {
    /// <summary>
    /// Adds the specified disk storage root directory to the <see cref="C1.Web.Api.Storage.StorageProviderManager"/>.
    /// </summary>
    /// <param name="manager">The <see cref="C1.Web.Api.Storage.StorageProviderManager"/>.</param>
    /// <param name="key">The storage root name.</param>
    /// <param name="diskPath">The absolute or relative directory path.</param>
    /// <returns>The <see cref="C1.Web.Api.Storage.StorageProviderManager"/>.</returns>
    /// <remarks>
    /// To mock a disk directory in a context must be used "{root}:{path}"  as storage path, 
    /// for example <c>&lt;collectionview name='data:'/&gt;</c> or <c>&lt;collectionview name='expenses:2014/q1.xml'/&gt;</c>.
    /// </remarks>
    public static StorageProviderManager AddDiskStorage(this StorageProviderManager manager, string key, string diskPath)
    {
      // A relative diskPath is kept as given and resolved by DiskStorageProvider.
      manager.Add(key, new DiskStorageProvider(diskPath));
      return manager;
    }
  }
}
