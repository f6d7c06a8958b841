// Written from the callers (no part holds them): the storage interfaces that C1.Storage's providers hand out
// (StorageProvider.GetFileStorage, DiskStorageProvider.GetObject, DocumentCacheBase reads and saves through them)
// and the disk storage base that 043's FileDiskStorage derives from.
namespace C1.Storage
{
  using System.IO;

  /// <summary>
  /// A named item of a storage.
  /// </summary>
  public interface IStorage
  {
    string Name { get; }
    bool Exists { get; }
    bool ReadOnly { get; }
  }

  /// <summary>
  /// A file of a storage, read and written as a stream.
  /// </summary>
  public interface IFileStorage : IStorage
  {
    Stream Read();
    void Write(Stream stream);
  }

  /// <summary>
  /// An item of a disk storage: a path on disk under a storage name.
  /// </summary>
  internal abstract class BaseDiskStorage : IStorage
  {
    protected BaseDiskStorage(string name, string path)
    {
      Name = name;
      Path = path;
    }

    public string Name { get; private set; }

    public string Path { get; private set; }

    public bool Exists
    {
      get { return File.Exists(Path) || Directory.Exists(Path); }
    }

    public bool ReadOnly
    {
      get { return File.Exists(Path) && new FileInfo(Path).IsReadOnly; }
    }

    /// <summary>
    /// Replaces the file's content with the stream's, from its current position.
    /// </summary>
    public void Write(Stream stream)
    {
      using (var file = File.Create(Path))
      {
        stream.CopyTo(file);
      }
    }
  }
}
