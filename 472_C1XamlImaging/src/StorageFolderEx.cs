// Written from its caller (ImageResources.GetWebResourceAsync, which downloads an image into a temporary file): no
// part holds it.
using System;
using System.Threading.Tasks;
using Windows.Storage;

namespace C1.Xaml.Imaging
{
    internal static class StorageFolderEx
    {
        /// <summary>Creates a new file with a unique name and the given extension in a folder.</summary>
        internal static async Task<StorageFile> CreateTempFileAsync(this StorageFolder folder, string extension)
        {
            return await folder.CreateFileAsync(Guid.NewGuid().ToString("N") + extension, CreationCollisionOption.GenerateUniqueName);
        }
    }
}
