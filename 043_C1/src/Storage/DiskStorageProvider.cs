using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using C1.Web.Api.Localization;

namespace C1.Storage
{
    /// <summary>
    /// Storage provider for disk file.
    /// </summary>
    public class DiskStorageProvider : StorageProvider
    {
        #region fields

        /// <summary>
        /// Keys are request-name prefixes matched without regard to case; values are the disk
        /// folders they map to.
        /// </summary>
        private readonly IDictionary<string, string> _roots = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion fields

        #region override methods

        /// <summary>
        /// Indicate this provider whether supports processing specified file with supplied name.
        /// </summary>
        /// <param name="name">The name supplied by client.</param>
        /// <returns>True if supports; otherwise, false.</returns>
        public override bool Supports(string name)
        {
            return _roots.Any(p => Match(p.Key, name));
        }

        /// <summary>
        /// An empty root key matches every name, so it acts as a catch-all.
        /// </summary>
        private static bool Match(string root, string name)
        {
            return root == string.Empty || (name.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                && (name.Length == root.Length || root.EndsWith("/") || root.EndsWith("\\")
                    || name[root.Length] == '/' || name[root.Length] == '\\'));
        }

        /// <summary>
        /// Return an <see cref="IStorage"/> object of specified file from native storage.
        /// </summary>
        /// <param name="name">Name of file.</param>
        /// <param name="args">Name value collection parsed from queryString of requested Uri.</param>
        /// <returns>Storage object.</returns>
        public override IStorage GetObject(string name, NameValueCollection args)
        {
            // The first matching entry wins, so overlapping prefixes resolve in dictionary
            // enumeration order rather than by longest match.
            var root = _roots.FirstOrDefault(p => Match(p.Key, name));
            if (string.IsNullOrEmpty(root.Value) || root.Key == null)
            {
                throw new InvalidOperationException(string.Format(Resources.StorageNameNotFound, name));
            }
            // Leading slashes are stripped so Path.Combine does not treat the remainder as rooted
            // and discard the root folder.
            var fileName = name.Substring(root.Key.Length).TrimStart('/', '\\');
            var path = Path.Combine(root.Value, fileName);
            // The containment check runs before File.Exists so names using ".." cannot reach files
            // outside the root.
            if (IsUnderRoot(root.Value, path) && File.Exists(path))
            {
                return new FileDiskStorage(name, path);
            }

            throw new InvalidOperationException(string.Format(Resources.NotFound, name));
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath so "." and ".." segments are resolved before
        /// comparing.
        /// </summary>
        private static bool IsUnderRoot(string root, string path)
        {
            var rootFull = Path.GetFullPath(root);
            // A trailing separator is added so that root "C:\docs" does not also accept
            // "C:\docs2\file".
            if (!rootFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !rootFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                rootFull += Path.DirectorySeparatorChar;
            }
            var full = Path.GetFullPath(path);
            return full.StartsWith(rootFull, StringComparison.OrdinalIgnoreCase);
        }

        #endregion override methods

        #region public methods

        /// <summary>
        /// Gets a dictionary contains the root directories.
        /// All files will be processed by current provider are located in a root directory.
        /// Please map name as one item: mapped root, path as another.
        /// </summary>
        public IDictionary<string, string> Roots
        {
            get
            {
                return _roots;
            }
        }

        #endregion
    }
}
