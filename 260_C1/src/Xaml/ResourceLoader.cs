/*
 * Turns a URI into a StorageFile. "ms-appx:" URIs are looked up in the app package's resource map
 * under a "Files/" key, and any other URI is downloaded with a BackgroundDownloader into a file
 * created in a folder, the temporary folder when called through GetResourceAsync. After the
 * download the file is renamed to the caller's name or, when none is given, to the
 * Content-Disposition file name if present. A missing packaged resource gives null from
 * GetLocalResourceAsync, which GetResourceAsync turns into FileNotFoundException.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Windows.ApplicationModel.Resources.Core;
using Windows.Foundation;
using Windows.Networking.BackgroundTransfer;
using Windows.Storage;

namespace C1.Xaml
{
	/// <summary>
	/// Loads resources, embedded in application or available over network.
	/// </summary>
	public static class ResourceLoader
	{
		public static async Task<StorageFile> GetResourceAsync(Uri uri)
		{
			var developmentAppxPrefix = "ms-appx:/";
			if (uri.OriginalString.StartsWith(developmentAppxPrefix))
			{
				var appResPath = uri.OriginalString.Replace("ms-appx:///", "").Replace(developmentAppxPrefix, "");
				var currentTaskLocalFile = await GetLocalResourceAsync(appResPath);
				if (currentTaskLocalFile == null)
					throw new FileNotFoundException("Could not load file.", appResPath);

				return currentTaskLocalFile;
			}

			return await GetWebResourceAsync(uri, ApplicationData.Current.TemporaryFolder);
		}

		public static async Task<StorageFile> GetLocalResourceAsync(string relativePath)
		{
			var resourcePath = string.Format("Files/{0}", relativePath);
			var resourceMap = ResourceManager.Current.MainResourceMap;
			// An absent key returns null rather than throwing.
			if (resourceMap.ContainsKey(resourcePath))
			{
				var context = new ResourceContext();
				return await resourceMap[resourcePath].Resolve(context).GetValueAsFileAsync();
			}

			return null;
		}

		public static async Task<StorageFile> GetWebResourceAsync(Uri fileUri, StorageFolder folder, string fileName = null)
		{
			// The file is created before the download so the downloader has a target; a null name
			// is replaced by a generated placeholder.
			var file = await folder.CreateFileAsync(string.IsNullOrEmpty(fileName) ? Guid.NewGuid().ToString("N") : fileName, CreationCollisionOption.GenerateUniqueName);

			// Download the file.
			var downloader = new BackgroundDownloader();
			var resourceDownload = downloader.CreateDownload(fileUri, file);
			var result = await resourceDownload.StartAsync();

			if (string.IsNullOrEmpty(fileName))
			{
				fileName = file.Name;

				var responseHeader = result.GetResponseInformation();
				if (responseHeader.Headers.ContainsKey("Content-Disposition"))
				{
					var value = responseHeader.Headers["Content-Disposition"];
					// The lazy group takes the quoted name, so `attachment; filename="r.pdf"`
					// yields "r.pdf".
					var match = new Regex("filename=\"(?<fileNameGroup>.+?)\"").Match(value);
					if (match.Success)
					{
						fileName = match.Groups["fileNameGroup"].Value;
						await file.RenameAsync(fileName, NameCollisionOption.GenerateUniqueName);
						return file;
					}
				}
			}

			// Reached when a name was supplied or the header gave none; GenerateUniqueName avoids
			// clashing with an existing file.
			await file.RenameAsync(fileName, NameCollisionOption.GenerateUniqueName);

			return file;
		}
	}
}
