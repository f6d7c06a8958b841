/*
 * Gathers the distinct images a document uses and the pages that use them. The constructor walks
 * every page's fragments depth-first and takes each fragment's background image, image fragment
 * contents, paragraph images and the background images of table elements. AddImage merges
 * duplicates by key, which is the image name when one is given and otherwise a SHA-256 hash of the
 * encoded bytes. Each entry's first recorded page index marks where it first appeared, and
 * GetImagesForPage uses this to split a page's images into first-used and reused lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.FenleVel;
using C1.FenleVel.Scripting;

internal class ImageCollector
{
	/// <summary>
	/// One collected image: its encoded bytes, XPS image type, pixel size, resolution, lookup key
	/// and the page indexes that use it.
	/// </summary>
	public class CachedImage
	{
		private byte[] imageBytes;

		private object key;

		private List<int> pageIndexes;

		private System.Windows.Xps.Packaging.XpsImageType imageType;

		private SizeF size;

		private float dpiX;

		private float dpiY;

		/// <summary>
		/// Every instance shares this one hash object, so ComputeHashKey locks it; a single
		/// HashAlgorithm instance cannot be used from several threads at once.
		/// </summary>
		private static System.Security.Cryptography.SHA256 hashAlgorithm = System.Security.Cryptography.SHA256.Create();

		public object Key => key;

		public byte[] ImageBytes => imageBytes;

		public System.Windows.Xps.Packaging.XpsImageType ImageType => imageType;

		public SizeF Size => size;

		public float DpiX => dpiX;

		public float DpiY => dpiY;

		public List<int> PageIndexes => pageIndexes;

		/// <summary>
		/// Encodes the image once and reads its resolution back. The key is imageName when that is
		/// non-empty and the hash otherwise, the same rule GetImageKey uses, so both give equal
		/// keys for the same input.
		/// </summary>
		public CachedImage(Image image, string imageName, int pageIndex)
		{
			imageBytes = EncodeImage(image, out imageType, true, out dpiX, out dpiY);
			size = image.Size;
			pageIndexes = new List<int>();
			pageIndexes.Add(pageIndex);
			if (string.IsNullOrEmpty(imageName))
			{
				key = ComputeHashKey(imageBytes);
			}
			else
			{
				key = imageName;
			}
		}

		/// <summary>
		/// JPEG and TIFF sources keep their own format. PNG is written for PNG sources, for any
		/// other codec, and when no codec is found, because the null-conditional then yields null
		/// and falls to the default case. With readResolution the bytes are decoded again only to
		/// read the horizontal and vertical DPI; without it both are 0.
		/// </summary>
		public static byte[] EncodeImage(Image image, out System.Windows.Xps.Packaging.XpsImageType imageType, bool readResolution, out float dpiX, out float dpiY)
		{
			System.Drawing.Imaging.ImageFormat imageFormat;
			System.Drawing.Imaging.ImageCodecInfo imageCodecInfo = GraphicsUtils.FindImageCodecInfo(image.RawFormat);
			switch (imageCodecInfo?.MimeType.ToLower())
			{
			case "image/jpeg":
				imageType = System.Windows.Xps.Packaging.XpsImageType.JpegImageType;
				imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
				break;
			case "image/tiff":
				imageType = System.Windows.Xps.Packaging.XpsImageType.TiffImageType;
				imageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
				break;
			case "image/png":
				imageType = System.Windows.Xps.Packaging.XpsImageType.PngImageType;
				imageFormat = System.Drawing.Imaging.ImageFormat.Png;
				break;
			default:
				imageType = System.Windows.Xps.Packaging.XpsImageType.PngImageType;
				imageFormat = System.Drawing.Imaging.ImageFormat.Png;
				break;
			}
			MemoryStream memoryStream = GraphicsUtils.SaveImageToStream(image, imageFormat, exThrow: false);
			if (memoryStream == null)
			{
				throw new Exception("Unexpected error, can not save image data to stream.");
			}
			try
			{
				// The bytes are copied out before the stream is decoded or disposed, and ToArray
				// returns the whole buffer whatever the stream position.
				byte[] result = memoryStream.ToArray();
				if (readResolution)
				{
					using (Image decoded = Image.FromStream(memoryStream))
					{
						dpiX = decoded.HorizontalResolution;
						dpiY = decoded.VerticalResolution;
					}
				}
				else
				{
					dpiX = (dpiY = 0f);
				}
				return result;
			}
			finally
			{
				memoryStream.Dispose();
			}
		}

		/// <summary>
		/// Lets callers find an image's entry without building a CachedImage. For unnamed images it
		/// encodes and hashes the image again but skips the resolution read.
		/// </summary>
		public static object GetImageKey(Image image, string imageName)
		{
			if (!string.IsNullOrEmpty(imageName))
			{
				return imageName;
			}
			System.Windows.Xps.Packaging.XpsImageType imageType;
			float dpiX;
			float dpiY;
			return ComputeHashKey(EncodeImage(image, out imageType, readResolution: false, out dpiX, out dpiY));
		}

		private static object ComputeHashKey(byte[] data)
		{
			// Empty data gets the boxed integer 0 instead of a string, so every empty encoding
			// shares one key. Otherwise the key is the Base64 SHA-256 digest, which is 44
			// characters long.
			if (data.Length == 0)
			{
				return 0;
			}
			lock (hashAlgorithm)
			{
				byte[] inArray = hashAlgorithm.ComputeHash(data);
				return Convert.ToBase64String(inArray);
			}
		}

		public bool IsSameImage(CachedImage other)
		{
			// Keys compare with Equals. A named image and the same picture without a name stay
			// separate, while equal names merge even when the pictures differ.
			return key.Equals(other.key);
		}
	}

	/// <summary>
	/// Distinct images in the order they were first met; AddImage searches this list linearly.
	/// </summary>
	private List<CachedImage> images = new List<CachedImage>();

	public ImageCollector(C1PrintDocument document)
	{
		CollectPages(document.Pages);
	}

	/// <summary>
	/// An image goes to firstUsedImages when its first recorded page is pageIndex, and to
	/// reusedImages when it is recorded on that page later. An image recorded on pages 0 and 3 is
	/// first-used on page 0, reused on page 3 and absent on page 1. Both lists are created anew on
	/// each call.
	/// </summary>
	public void GetImagesForPage(int pageIndex, out List<CachedImage> firstUsedImages, out List<CachedImage> reusedImages)
	{
		firstUsedImages = new List<CachedImage>();
		reusedImages = new List<CachedImage>();
		for (int i = 0; i < images.Count; i++)
		{
			if (images[i].PageIndexes[0] == pageIndex)
			{
				firstUsedImages.Add(images[i]);
			}
			else if (images[i].PageIndexes.Contains(pageIndex))
			{
				reusedImages.Add(images[i]);
			}
		}
	}

	private void CollectPages(C1PageCollection pages)
	{
		foreach (C1Page page in (System.Collections.IEnumerable)pages)
		{
			if (page.HasFragments)
			{
				CollectFragments(page.Fragments);
			}
		}
	}

	private void CollectFragments(RenderFragmentCollection fragments)
	{
		foreach (RenderFragment item in fragments)
		{
			// A fragment's own background image is taken before its type-specific images, and its
			// children are walked last, so page lists follow this depth-first order.
			CollectStyleImage(item.RenderObject.Style, item, item.PageIndex);
			if (item is RenderImageFragment)
			{
				RenderImage renderObject = ((RenderImageFragment)item).RenderObject;
				AddImage(renderObject.Image, renderObject.ImageName, item.PageIndex);
			}
			else if (item is RenderTableFragment)
			{
				CollectTableImages((RenderTableFragment)item);
			}
			else if (item is RenderParagraphFragment)
			{
				CollectParagraphImages((RenderParagraphFragment)item);
			}
			if (item.HasChildren)
			{
				CollectFragments(item.Children);
			}
		}
	}

	private void CollectStyleImage(Style style, IScriptContext scriptContext, int pageIndex)
	{
		DictionaryImageLink dictionaryImageLink = (DictionaryImageLink)style.GetPropValue(Style.c_propBackgroundImage);
		if (dictionaryImageLink != null)
		{
			AddImage(dictionaryImageLink.Image, dictionaryImageLink.ItemName, pageIndex);
		}
	}

	private void AddImage(Image image, string imageName, int pageIndex)
	{
		if (image != null)
		{
			// The candidate is encoded and hashed before the search, even when it turns out to be
			// a duplicate and is dropped. A matching entry gains the page index only if it does
			// not already have it.
			CachedImage cachedImage = new CachedImage(image, imageName, pageIndex);
			foreach (CachedImage item in images)
			{
				if (cachedImage.IsSameImage(item))
				{
					if (!item.PageIndexes.Contains(pageIndex))
					{
						item.PageIndexes.Add(pageIndex);
					}
					return;
				}
			}
			images.Add(cachedImage);
		}
	}

	private void CollectParagraphImages(RenderParagraphFragment fragment)
	{
		foreach (ParagraphObject item in fragment.RenderObject.Content)
		{
			if (item is ParagraphImage paragraphImage)
			{
				AddImage(paragraphImage.Image, paragraphImage.ImageName, fragment.PageIndex);
			}
		}
	}

	private void CollectTableImages(RenderTableFragment fragment)
	{
		// Background images are taken in turn from the styles of six collections of table
		// elements, and every one is credited to the table fragment's page.
		int pageIndex = fragment.PageIndex;
		foreach (TableVectorGroup group in (System.Collections.IEnumerable)fragment.p_h)
		{
			CollectStyleImage(group.Style, fragment, pageIndex);
		}
		foreach (TableVector vector in (System.Collections.IEnumerable)fragment.p_e)
		{
			CollectStyleImage(vector.Style, fragment, pageIndex);
		}
		foreach (TableVectorGroup group in (System.Collections.IEnumerable)fragment.p_i)
		{
			CollectStyleImage(group.Style, fragment, pageIndex);
		}
		foreach (TableVector vector in (System.Collections.IEnumerable)fragment.p_f)
		{
			CollectStyleImage(vector.Style, fragment, pageIndex);
		}
		foreach (UserCellGroup cellGroup in fragment.p_j)
		{
			CollectStyleImage(cellGroup.Style, fragment, pageIndex);
		}
		foreach (TableCell cell in (System.Collections.IEnumerable)fragment.p_g)
		{
			CollectStyleImage(cell.Style, fragment, pageIndex);
		}
	}
}
