/*
 * Downloads remote images in the background for ImageResource. AddTask queues Download on a task
 * factory whose scheduler is built with the MaxDegreeOfParallelism limit. Download writes the
 * resource's Image and Status in place, recording success, an invalid URL or an unknown failure.
 * The returned Task lets callers wait for the result.
 */
namespace C1.Web.Wijmo.ExportService.Grid.Models.ImageRes
{
	#region Using Directive

	using System;
	using System.Drawing;
	using System.IO;
	using System.Net;
	using System.Threading.Tasks;

	#endregion

	/// <summary>
	/// ImageDownloader
	/// </summary>
	public class ImageDownloader
	{
		#region Constants & Fields

		/// <summary>
		/// Limit passed to the scheduler that runs every download of this instance.
		/// </summary>
		private const int MaxDegreeOfParallelism = 2;

		#endregion Constants & Fields

		#region Static

		#region Private

		/// <summary>
		/// Download image by using WebDownload
		/// </summary>
		/// <param name="arg"></param>
		private static void Download(Object arg)
		{
			// A null argument, or a resource whose URL failed to parse and so has no Uri, is
			// skipped with its Status unchanged.
			ImageResource imageStatus = arg as ImageResource;
			if (imageStatus == null || imageStatus.Uri == null)
			{
				return;
			}
			using (WebDownload web = new WebDownload())
			{
				web.Credentials = null;
				Stream stream = null;
				try
				{
					// The download runs synchronously inside the task, and WebDownload applies its
					// per-request timeout. On success the stream is kept open because
					// Image.FromStream needs it for the image's lifetime.
					stream = new MemoryStream(web.DownloadData(imageStatus.Uri));
					Image image = Image.FromStream(stream);
					imageStatus.Image = image;
					imageStatus.Status = ImageResourceStatus.Success;
				}
				catch (ArgumentException)
				{
					// Image.FromStream throws ArgumentException when the data is not a valid
					// image.
					imageStatus.Image = null;
					imageStatus.Status = ImageResourceStatus.UnknownFailed;
					if (stream != null)
					{
						stream.Dispose();
					}
				}
				catch (WebException)
				{
					// WebException covers HTTP errors, unreachable hosts and request timeouts.
					imageStatus.Image = null;
					imageStatus.Status = ImageResourceStatus.InvalidUrl;
					if (stream != null)
					{
						stream.Dispose();
					}
				}
			}
		}

		#endregion



		#endregion


		#region Non-Static

		#region Field

		/// <summary>
		/// There is one factory per instance, so all resources that share this downloader also
		/// share its limit.
		/// </summary>
		private readonly TaskFactory _factory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(MaxDegreeOfParallelism));

		#endregion Field

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ImageDownloader()
		{
		}

		#endregion Constructor

		#region Method

		#region Internal

		/// <summary>
		/// Add new task for download
		/// </summary>
		/// <param name="imageRes">ImageResource</param>
		/// <returns>Task</returns>
		internal Task AddTask(ImageResource imageRes)
		{
			// ImageResource stores the returned task as DownloadTask, and its Image getter waits
			// on that task.
			return _factory.StartNew(Download, imageRes);
		}

		#endregion
		#endregion Method

		#endregion

	}
}
