namespace C1.Storage
{
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System;
  using System.IO;
  using System.Linq;
  using C1.Web.Api.Localization;
  using C1.Web.Api.Storage;

  /// <summary>
  /// Storage provider that gets a file from disk.
  /// </summary>
  [Obsolete("Please use C1.Web.Api.Storage.DiskStorageProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DiskStorageProvider : StorageProvider
  {
    /// <summary>
    /// Root names are matched case-insensitively. The values are disk directories.
    /// </summary>
    readonly IDictionary<string, string> _roots = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Gets a value indicating whether the provider supports the 
    /// requested file system name.
    /// </summary>
    /// <param name="name">The name by which file should be resolved.</param>
    /// <returns>Returns <c>true</c> if the provider supports the requested 
    /// file system name, <c>false</c> otherwise.</returns>
    public override bool Supports(string name)
    {
      return Roots.Any(p => Match(p.Key, name));
    }

    /// <summary>
    /// An empty root name matches every name, so it acts as a catch-all.
    /// </summary>
    static bool Match(string root, string name)
    {
      return root == string.Empty || (name.StartsWith(root, StringComparison.OrdinalIgnoreCase)
        && (name.Length == root.Length || root.EndsWith("/") || root.EndsWith("\\")
          || name[root.Length] == '/' || name[root.Length] == '\\'));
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
    public override IStorage GetObject(string name, NameValueCollection args)
    {
      // The first matching root in dictionary order wins. When nothing matches, the default pair
      // has a null key and throws below.
      var p = Roots.FirstOrDefault(r => Match(r.Key, name));
      if (string.IsNullOrEmpty(p.Value) || p.Key == null)
      {
        throw new InvalidOperationException(string.Format(Resources.StorageNameNotFound, name));
      }

      // Example: root "data" with name "data/a/b.xml" gives "a/b.xml", which is joined onto the
      // root directory.
      var path = name.Substring(p.Key.Length).TrimStart('/', '\\');
      var absolutePath = Path.Combine(p.Value, path);
      // Paths that resolve outside the root, for example through "..", are reported as not found.
      if (!IsWithinRoot(p.Value, absolutePath))
      {
        throw new InvalidOperationException(string.Format(Resources.StorageNameNotFound, name));
      }
      return new FileDiskStorage(name, absolutePath);
    }

    private static bool IsWithinRoot(string root, string path)
    {
      // A trailing separator is added to both paths, so "C:\root2" is not treated as inside
      // "C:\root".
      var rootFull = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
        + Path.DirectorySeparatorChar;
      var pathFull = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
        + Path.DirectorySeparatorChar;
      return pathFull.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gets a dictionary of the registered roots.
    /// </summary>
    public IDictionary<string, string> Roots
    {
      get { return _roots; }
    }
  }
}
