using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel.Resources.Core;
using Windows.Networking;
using Windows.Networking.BackgroundTransfer;
using Windows.Storage;

#if WINDOWS_XAML
using Xaml = C1.Xaml;
#else
using Xaml = System.Windows;
#endif

namespace C1.Xaml.Imaging
{
    public static class ImageResources
    {
        /// <summary>
        /// Gets a StorageFile based on a relative path or a web URI.
        /// </summary>
        /// <param name="uri">Relative path or a web URI</param>
        /// <returns>A task with a StorageFile result</returns>
        /// <exception cref="PathTooLongException">The specified path is too long.</exception>
        public static async Task<StorageFile> GetResourceAsync(Uri uri)
        {
            string context = uri.OriginalString;

            if (context.StartsWith("ms-appx:/"))
            {
                string relativePath = context.Replace("ms-appx:/", "");
                StorageFile file = await GetLocalResourceAsync(relativePath);
                if (file == null)
                    throw new FileNotFoundException("Could not load image.", relativePath);
                return file;
            }

            StorageFile webFile = await GetWebResourceAsync(uri, ApplicationData.Current.TemporaryFolder);
            return webFile;
        }

        /// <summary>
        /// Gets a relative path to a local resource from the Files folder.
        /// </summary>
        /// <param name="relativePath">The relative path to the resource.</param>
        /// <returns>A task with a StorageFile result</returns>
        public static async Task<StorageFile> GetLocalResourceAsync(string relativePath)
        {
            string localPath = String.Format("Files/{0}", relativePath);
            ResourceMap map = ResourceManager.Current.MainResourceMap;
            if (!map.ContainsKey(localPath))
                return null;

            var file = await map[localPath].Resolve().GetValueAsFileAsync();
            return file;
        }

        /// <summary>
        /// Downloads an image from the web asynchronously and resolves it to a local storage file.
        /// </summary>
        /// <param name="fileUri">The location of the image to download.</param>
        /// <param name="folder">The storage folder where the file will be saved.</param>
        /// <param name="fileName">Optional. The desired file name of the downloaded file.</param>
        /// <returns>A task with a StorageFile result</returns>
        /// <exception cref="ArgumentException">A relative path is used and could not be found.</exception>
        /// <exception cref="PathTooLongException">The specified path is too long.</exception>
        public static async Task<StorageFile> GetWebResourceAsync(Uri fileUri, StorageFolder folder, string fileName = null)
        {
            StorageFile downloadFile = await folder.CreateTempFileAsync(".tmp");
            BackgroundDownloader downloader = new BackgroundDownloader();
            DownloadOperation download = downloader.CreateDownload(fileUri, downloadFile);
            DownloadOperation downloadOperation = await download.StartAsync();
            StorageFile resultFile = downloadFile;
            
            // If we provided a fileName, we will name 'resultFile' with the given file name.
            // Otherwise, we will try to grab the name from the ResponseInformation 'Content-Disposition' information.
            // If we cannot get the information to name the temporary file, we will name it with the original temporary file name.
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = resultFile.Name; // temporary file name
                var responseInfo = downloadOperation.GetResponseInformation();
                if (responseInfo.Headers.ContainsKey("Content-Disposition"))
                {
                    string headerValue = responseInfo.Headers["Content-Disposition"];
                    var regEx = new System.Text.RegularExpressions.Regex("filename=\"(?<fileNameGroup>.+?)\"");
                    var match = regEx.Match(headerValue);
                    if (match.Success)
                    {
                        fileName = match.Groups["fileNameGroup"].Value;
                        await resultFile.RenameAsync(fileName, NameCollisionOption.GenerateUniqueName);
                        return resultFile;
                    }
                }
            }

            await resultFile.RenameAsync(fileName, NameCollisionOption.GenerateUniqueName);
            return resultFile;
        }
    }
}
