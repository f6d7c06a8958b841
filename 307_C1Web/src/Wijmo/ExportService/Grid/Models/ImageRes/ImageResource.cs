namespace C1.Web.Wijmo.ExportService.Grid.Models.ImageRes
{
	using System;
	using System.Linq;
	using System.Drawing;
	using System.Threading.Tasks;
	using System.IO;

	/// <summary>
	/// Image from url
	/// </summary>
	internal class ImageResource
	{
		#region Constants & Fields

		private const int DefaultTimeout = 1000;

		private Image _image;

		#endregion Constants & Fields

		#region Properties

		/// <summary>
		/// Gets or sets Uri
		/// </summary>
		public Uri Uri { get; private set; }
		
		/// <summary>
		/// Gets or sets Image
		/// </summary>
		public Image Image
		{
			//For downloaded images, waits until downloaded.
			get
			{
				if (Status == ImageResourceStatus.Loading &&
					!DownloadTask.Wait(DefaultTimeout))
				{
					Status = ImageResourceStatus.Timeout;
				}
				return _image;
			}
			set { _image = value; }
		}

		/// <summary>
		/// Gets or sets DownloadTask
		/// </summary>
		public Task DownloadTask { get; set; }

		
		/// <summary>
		/// Gets or sets ImageStatus
		/// </summary>
		public ImageResourceStatus Status { get; set; }
		#endregion Properties

		#region Static

		#region Private

		private static Image LoadLocalImage(String path, out ImageResourceStatus status)
		{
			try
			{
				status = ImageResourceStatus.Success;
				return Image.FromFile(path);
			}
			catch (OutOfMemoryException)
			{
				status = ImageResourceStatus.UnknownFailed;
			}
			catch (FileNotFoundException)
			{
				status = ImageResourceStatus.InvalidUrl;
			}
			catch (ArgumentException)
			{
				status = ImageResourceStatus.UnknownFailed;
			}
			return null;
		}

		private static bool TryCreateUri(String url, out Uri uri)
		{
			try
			{
				uri = new Uri(url);
				return true;
			}
			catch (ArgumentNullException)
			{
			}
			catch (UriFormatException)
			{
			}
			uri = null;
			return false;
		}
		#endregion Private

		#endregion Static

		#region Non-Static

		#region Constructor

		/// <summary>
		/// Initialize an instance of the <see cref="ImageResource"/>
		/// </summary>
		/// <param name="url">url</param>
		/// <param name="downloader">downloader</param>
		public ImageResource(String url, ImageDownloader downloader)
		{
			//Intialize members and status
			Image = null;
			Status = ImageResourceStatus.InvalidUrl;

			//For invailed urls.
			Uri uri;
			if (!TryCreateUri(url, out uri))
			{
				return;
			}
			Uri = uri;

			//Handle images.
			if (uri.Scheme == Uri.UriSchemeFile) //for local images
			{
				ImageResourceStatus subStatus;
				Image = LoadLocalImage(uri.LocalPath, out subStatus);
			}
			else if (uri.Scheme == Uri.UriSchemeFtp ||
				uri.Scheme == Uri.UriSchemeHttp ||
				uri.Scheme == Uri.UriSchemeHttps) //for downloaded images.
			{
				Status = ImageResourceStatus.Loading;
				DownloadTask = downloader.AddTask(this);
			}
		}
		#endregion Constructor

		#endregion Non-Static
	}
}
