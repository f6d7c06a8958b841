/*
 * Produces single-colour copies of images and caches images loaded from this assembly's embedded
 * resources. Tinting reads an image's pixels as 32-bit ARGB, keeps or derives each pixel's alpha,
 * and fills every pixel's RGB with the requested colour. Tinted results are cached per instance
 * under the image's hash code plus a colour name, and the cache disposes them in
 * RemoveTintedImages, Clear and Dispose. Resource images go into a static dictionary that is
 * shared by all instances.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal class ImageCache : IDisposable
{
	/// <summary>
	/// Shared by all instances for the life of the process; nothing in the class removes or
	/// disposes these images.
	/// </summary>
	private static Dictionary<string, Image> _images = new Dictionary<string, Image>();
	private Dictionary<string, Image> _cache;

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageCache"/> class. This class is
	/// used to cache recoloured images.
	/// </summary>
	public ImageCache()
	{
		_cache = new Dictionary<string, Image>();
	}

	#region ** public

	public Image GetTintedImage(Image image, Color color, bool preserveAlpha = false)
	{
		if (image == null || color == Color.Transparent)
		{
			return null;
		}

		string colorName = GetColorName(color, string.Empty);
		// The key combines the image's hash code with the colour name, e.g. "1234_Red".
		// preserveAlpha is not part of the key, so the first call for an image and colour decides
		// which variant later calls receive.
		string cacheName = string.Format("{0}_{1}", image.GetHashCode().ToString(), colorName);

		if (_cache.ContainsKey(cacheName))
		{
			return _cache[cacheName];
		}

		Image toCache = CreateTintedImage(image, color, preserveAlpha);
		_cache.Add(cacheName, toCache);

		return toCache;
	}

	public static Image CreateTintedImage(Image image, Color color, bool preserveAlpha = false)
	{
		if (image == null || color == Color.Transparent)
		{
			return null;
		}

		int[] colors = GetRGB(image, image.Width, image.Height, preserveAlpha);
		// The alpha byte is cleared so CreateGrayscaleImage can OR the colour into pixels whose
		// alpha it kept; Color.Red gives 0x00FF0000.
		int argb = color.ToArgb() & 0x00FFFFFF;

		return CreateGrayscaleImage(colors, argb, image.Size);
	}

	public static Image GetResourceImage(string name)
	{
		if (_images.ContainsKey(name))
		{
			return _images[name];
		}

		Image ret;

		// The stream stays open for the lifetime of the cached image, as GDI+ requires.
		Stream stream = OpenResourceStream(name);
		_images[name] = ret = Image.FromStream(stream);

		return ret;
	}

	public static Stream OpenResourceStream(string name)
    {
        string streamName = GetStreamName(name);
        return Assembly.GetExecutingAssembly().GetManifestResourceStream(streamName);
    }

	/// <summary>
	/// Clears the individual instance cache of images made from the given image.
	/// </summary>
	/// <param name="image">Image to clear from cache.</param>
	public void RemoveTintedImages(Image image)
	{
		if (_cache != null)
		{
			NameFilter filter = new NameFilter();
			// Keys are selected by substring match on the hash followed by "_". The matched images
			// are disposed, so callers must not keep using images they got earlier.
			filter.itemName = string.Format("{0}_", image.GetHashCode().ToString());
			var toClear = _cache.Keys.Where(filter.Matches).ToArray();

			foreach (var key in toClear)
			{
				_cache[key].Dispose();
				_cache.Remove(key);
			}
		}
	}

	public void Clear()
	{
		if (_cache != null)
		{
			foreach (KeyValuePair<string, Image> kvp in _cache)
			{
				kvp.Value.Dispose();
			}
			_cache.Clear();
		}
	}

	#endregion //public

	#region ** impl

	private static int[] GetRGB(Image img, int w, int h, bool preserveAlpha)
	{
		int scanCount = w * h;
		int[] ar = new int[scanCount];

		using (Bitmap org = new Bitmap(w, h, PixelFormat.Format32bppArgb))
		{
			using (Graphics g = Graphics.FromImage(org))
			{
				g.DrawImage(img, 0, 0, w, h);
			}

			var data = org.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(data.Scan0, ar, 0, scanCount);
			org.UnlockBits(data);
		}

		// The pixel becomes its inverted RGB shifted into the top three bytes, so the new alpha is
		// 255 minus red. Opaque black 0xFF000000 becomes 0xFFFFFF00 (opaque) and opaque white
		// becomes 0 (transparent). A zero pixel is left alone because it would otherwise turn into
		// 0xFFFFFF00.
		if (!preserveAlpha)
		{
			for (int i = 0; i < scanCount; i++)
			{
				// first, don't negate transparent pixels since it will result in opaque pixels
				// second, negate the color and shift it left by 8 bits
				ar[i] = (ar[i] == 0) ? ar[i] : ~ar[i] << 8;
			}
		}

		return ar;
	}

	private static Image CreateGrayscaleImage(int[] ar, int argb, Size size)
	{
		int scanCount = size.Width * size.Height;

		for (int i = 0; i < scanCount; i++)
		{
			// Keeps each pixel's alpha byte and replaces RGB with the colour: alpha 0x80 tinted
			// red gives 0x80FF0000.
			ar[i] = ar[i] & unchecked((int)0xFF000000) | argb;
		}

		Bitmap tar = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
		var dataOut = tar.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
		Marshal.Copy(ar, 0, dataOut.Scan0, scanCount);
		tar.UnlockBits(dataOut);

		return tar;
	}

	private static string GetStreamName(string name)
	{
		Assembly ResAssembly = Assembly.GetExecutingAssembly();
		// The leading dot makes "check.png" match "Ns.check.png" but not "Ns.uncheck.png". The
		// first match in manifest order wins, and an empty string is returned when nothing
		// matches.
		name = "." + name;

		string[] sameAssemblyResources = ResAssembly.GetManifestResourceNames();
		string tempName = String.Empty;

		for (int i = 0; i < sameAssemblyResources.Length; i++)
		{
			tempName = sameAssemblyResources[i];
			if (tempName.EndsWith(name, StringComparison.OrdinalIgnoreCase))
			{
				return tempName;
			}
		}

		return String.Empty;
	}

	private static void CutImage(Image sourceImage, Image[] destArray)
	{
		if (sourceImage != null)
		{
			Bitmap temp = null;
			int count = destArray.Length;
			int sourceHeight = sourceImage.Height;
			// Integer division: a width of 50 split into 4 slots gives 12 pixels each, and the
			// rightmost 2 columns are not copied.
			int subWidth = sourceImage.Width / count;

			for (int i = 0; i < count; i++)
			{
				temp = new Bitmap(subWidth, sourceHeight, PixelFormat.Format32bppPArgb);
				Graphics gra_temp = Graphics.FromImage(temp);

				gra_temp.DrawImage(sourceImage, new Rectangle(0, 0, subWidth, sourceHeight), i * subWidth, 0, subWidth, sourceHeight, GraphicsUnit.Pixel, null);
				gra_temp.Dispose();

				destArray[i] = temp;
			}
		}
	}

	private static string GetColorName(Color col, string defaultConnector)
	{
		if (String.IsNullOrEmpty(defaultConnector))
		{
			defaultConnector = string.Empty;
		}

		if (col.IsEmpty)
		{
			return defaultConnector;
		}
		else if (col.IsNamedColor)
		{
			return col.Name;
		}
		else
		{
			// Colours made with Color.FromArgb are not named, so FromArgb(255, 0, 0) gives the key
			// "255; 0; 0" while Color.Red gives "Red". Alpha is included only when it is not 255.
			if (col.A == 255)
			{
				return String.Format("{0}; {1}; {2}", col.R, col.G, col.B);
			}
			else
			{
				return String.Format("{0}; {1}; {2}; {3}", col.A, col.R, col.G, col.B);
			}
		}
	}
	#endregion //impl

	#region IDisposable Members

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			this.Clear();
			// The null checks in Clear and RemoveTintedImages let those methods be called after
			// Dispose without touching a cache.
			_cache = null;
		}
	}

	/// <summary>
	/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	#endregion

	private sealed class NameFilter
	{
		public string itemName;

		internal bool Matches(string x)
		{
			return x.Contains(itemName);
		}
	}
}
