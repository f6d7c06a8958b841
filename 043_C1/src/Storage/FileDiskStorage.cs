using System.IO;
using C1.Web.Api.Localization;

namespace C1.Storage
{
    /// <summary>
    /// Wraps a <see cref="Stream"/> instance of native file storage.
    /// </summary>
    internal class FileDiskStorage : BaseDiskStorage, IFileStorage
    {
        public FileDiskStorage(string name, string path)
            : base(name, path)
        {
        }

        /// <summary>
        /// Read the native file stream.
        /// </summary>
        /// <returns>A pure <see cref="Stream"/> data(maybe a FileStream in fact).</returns>
        public Stream Read()
        {
            // The caller owns the returned stream and must dispose it.
            return File.OpenRead(Path);
        }
    }
}
