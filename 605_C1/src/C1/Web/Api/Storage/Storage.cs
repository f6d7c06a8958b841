// Written from the callers (046's PdfDocumentProvider and PdfDocumentSource, 047's FlexReportProvider and
// ReportProviderManager; no System.Web part holds them): the storages that the document APIs read their files and
// folders from, registered by name and asked for "name/path/in/storage".
namespace C1.Web.Api.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;

    /// <summary>A file of a storage.</summary>
    public interface IFileStorage
    {
        bool Exists { get; }
        Stream Read();

        /// <summary>The file's path in its storage.</summary>
        string Name { get; }
    }

    /// <summary>A folder of a storage.</summary>
    public interface IDirectoryStorage
    {
        bool Exists { get; }

        /// <summary>The names of the folder's subfolders (and theirs, with their paths, when recursive).</summary>
        IEnumerable<string> GetDirectories(bool recursive);

        /// <summary>The names of the folder's files that match the pattern (and its subfolders', with their paths, when recursive).</summary>
        IEnumerable<string> GetFiles(bool recursive, string searchPattern);
    }

    /// <summary>A document read from a storage, known by its path.</summary>
    public interface IStorageDocument<TSource>
    {
        string Path { get; }
    }

    /// <summary>Gives the files of one storage by their path in it.</summary>
    public interface IStorageProvider
    {
        IFileStorage GetFileStorage(string path, NameValueCollection args = null);

        IDirectoryStorage GetDirectoryStorage(string path, NameValueCollection args = null);
    }

    /// <summary>A storage over a folder on disk.</summary>
    public class DiskStorageProvider : IStorageProvider
    {
        public DiskStorageProvider(string root)
        {
            Root = System.IO.Path.GetFullPath(root);
        }

        public string Root { get; private set; }

        public IFileStorage GetFileStorage(string path, NameValueCollection args = null)
        {
            return new DiskFileStorage(FullPath(path), (path ?? string.Empty).Trim('/', '\\'));
        }

        public IDirectoryStorage GetDirectoryStorage(string path, NameValueCollection args = null)
        {
            return new DiskDirectoryStorage(FullPath(path));
        }

        string FullPath(string path)
        {
            var fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Root, (path ?? string.Empty).TrimStart('/', '\\')));
            // a path that leaves the folder (through "..") names no file of this storage
            var root = Root.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(root, StringComparison.Ordinal) && fullPath != Root.TrimEnd(System.IO.Path.DirectorySeparatorChar))
                throw new InvalidOperationException("No storage holds " + path + ".");
            return fullPath;
        }

        class DiskDirectoryStorage : IDirectoryStorage
        {
            readonly string _path;

            public DiskDirectoryStorage(string path)
            {
                _path = path;
            }

            public bool Exists
            {
                get { return Directory.Exists(_path); }
            }

            public IEnumerable<string> GetDirectories(bool recursive)
            {
                return Relative(Directory.GetDirectories(_path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
            }

            public IEnumerable<string> GetFiles(bool recursive, string searchPattern)
            {
                return Relative(Directory.GetFiles(_path, searchPattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
            }

            IEnumerable<string> Relative(string[] paths)
            {
                var root = _path.TrimEnd(System.IO.Path.DirectorySeparatorChar).Length + 1;
                var names = new List<string>();
                foreach (var p in paths)
                    names.Add(p.Substring(root).Replace(System.IO.Path.DirectorySeparatorChar, '/'));
                names.Sort(StringComparer.Ordinal);
                return names;
            }
        }

        class DiskFileStorage : IFileStorage
        {
            readonly string _path;

            public DiskFileStorage(string path, string name)
            {
                _path = path;
                Name = name;
            }

            public string Name { get; private set; }

            public bool Exists
            {
                get { return File.Exists(_path); }
            }

            public Stream Read()
            {
                return File.OpenRead(_path);
            }
        }
    }

    /// <summary>The storages registered by name.</summary>
    public class StorageProviderManager
    {
        static readonly StorageProviderManager _current = new StorageProviderManager();
        readonly IDictionary<string, IStorageProvider> _items = new Dictionary<string, IStorageProvider>(StringComparer.OrdinalIgnoreCase);

        public static StorageProviderManager Current
        {
            get { return _current; }
        }

        public StorageProviderManager Add(string name, IStorageProvider provider)
        {
            _items[name] = provider;
            return this;
        }

        /// <summary>The storage named by the path's first segment ("name/path"), with the rest of the path; null if none.</summary>
        public IStorageProvider GetProvider(string fullPath, out string name, out string path)
        {
            PathUtil.SeparatePathByFirst(fullPath, out name, out path);
            IStorageProvider provider;
            return _items.TryGetValue(name, out provider) ? provider : null;
        }

        /// <summary>Gives the file at "name/path": a name that no storage has is refused.</summary>
        public static IFileStorage GetFileStorage(string fullPath, NameValueCollection args = null)
        {
            string name, path;
            PathUtil.SeparatePathByFirst(fullPath, out name, out path);
            IStorageProvider provider;
            if (!Current._items.TryGetValue(name, out provider))
                throw new InvalidOperationException("No storage is registered as " + name + ".");
            return provider.GetFileStorage(path, args);
        }
    }
}
