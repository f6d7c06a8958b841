namespace C1.Storage
{
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System;
  using C1.Configuration;
  using C1.Web.Api.Localization;

  /// <summary>
  /// Base storage provider.
  /// </summary>
  [Obsolete("Please use C1.Web.Api.Storage.IStorageProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class StorageProvider : ConditionalProvider<IStorage>
  {
    /// <summary>
    /// Gets the file with the specified name.
    /// </summary>
    /// <param name="name">The name of the file.</param>
    /// <param name="args">The arguments.</param>
    /// <returns>Returns the <see cref="IStorage"/>.</returns>
    /// <exception cref="InvalidOperationException">
    /// Thrown when the specified name is not a file name.
    /// </exception>
    public IFileStorage GetFileStorage(string name, NameValueCollection args = null)
    {
      // This throws when the named object is missing or is not a file, such as a directory.
      IFileStorage file = GetObject(name, args) as IFileStorage;
      if (file == null)
      {
        throw new InvalidOperationException(string.Format(Resources.FileNotFound, name));
      }
      return file;
    }
  }
}
