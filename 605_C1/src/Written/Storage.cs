// Written from the callers (046's PdfDocumentProvider and PdfDocumentSource; no System.Web part holds them): the
// storages that the document APIs read their files from, registered by name and asked for "name/path/in/storage".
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
            var fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Root, (path ?? string.Empty).TrimStart('/', '\\')));
            // a path that leaves the folder (through "..") names no file of this storage
            var root = Root.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(root, StringComparison.Ordinal))
                throw new InvalidOperationException("No storage holds " + path + ".");
            return new DiskFileStorage(fullPath);
        }

        class DiskFileStorage : IFileStorage
        {
            readonly string _path;

            public DiskFileStorage(string path)
            {
                _path = path;
            }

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
