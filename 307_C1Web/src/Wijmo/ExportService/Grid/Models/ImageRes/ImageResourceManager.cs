/*
 * Caches one ImageResource per URL string, so each distinct image is loaded or downloaded once and
 * then shared. All downloads go through the single ImageDownloader this manager owns.
 */
namespace C1.Web.Wijmo.ExportService.Grid.Models.ImageRes
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	internal class ImageResourceManager
	{
		#region Constants & Fields


		private readonly IDictionary<String,ImageResource> _imageRes =
			new Dictionary<String, ImageResource>();


		private readonly ImageDownloader _downloader = new ImageDownloader();

		#endregion Constants & Fields

		#region Method

		#region Public

		/// <summary>
		/// Regist image url.
		/// </summary>
		/// <param name="url">url</param>
		public void RegistImage(String url)
		{
			// A duplicate registration is ignored, and the first resource and its download stay in
			// use. Keys must match as exact strings.
			if (_imageRes.ContainsKey(url))
			{
				return;
			}
			_imageRes.Add(url, new ImageResource(url, _downloader));
		}

		/// <summary>
		/// Get image by url
		/// </summary>
		/// <param name="url">url</param>
		/// <returns>Image instance</returns>
		public Image GetImage(String url)
		{
			// An unregistered URL returns null. Reading Image may block for up to one second while
			// a download is still loading.
			if (!_imageRes.ContainsKey(url))
			{
				return null;
			}
			return _imageRes[url].Image;
		}

		#endregion Public
		#endregion Method
	}

}
