using System;
using System.Drawing;
using System.Windows.Forms;

internal static class TileResources
{
	/// <summary>
	/// Black color.
	/// </summary>
	internal static readonly Color BlackColor = Color.Black;
	/// <summary>
	/// White color.
	/// </summary>
	internal static readonly Color WhiteColor = Color.White;
	/// <summary>
	/// Olive color.
	/// </summary>
	internal static readonly Color OliveColor = Color.Olive;
	/// <summary>
	/// Yellow color.
	/// </summary>
	internal static readonly Color YellowColor = Color.Yellow;
	/// <summary>
	/// Green color.
	/// </summary>
	internal static readonly Color GreenColor = Color.Green;
	/// <summary>
	/// LimeGreen color.
	/// </summary>
	internal static readonly Color LimeGreenColor = Color.LimeGreen;
	/// <summary>
	/// SeaGreen color.
	/// </summary>
	internal static readonly Color SeaGreenColor = Color.SeaGreen;

	internal static readonly Color PaleWhiteColor = Color.White;
	internal static readonly Color SilverColor = Color.Silver;
	internal static readonly Color FocusWhiteColor = Color.White;

	/// <summary>
	/// An alpha of 255 makes this colour fully opaque.
	/// </summary>
	internal static readonly Color AccentBlueColor = Color.FromArgb(255, 9, 104, 197);
	internal static readonly Color HighlightWhiteColor = Color.White;
	internal static readonly Color BorderGrayColor = Color.FromArgb(255, 160, 160, 160);

	/// <summary>
	/// An alpha of 32 out of 255 keeps this overlay mostly transparent, so the tile underneath
	/// still shows through.
	/// </summary>
	internal static readonly Color HoverOverlayColor = Color.FromArgb(32, 255, 255, 255);
	internal static readonly Color PressedOverlayColor = Color.FromArgb(125, 153, 153, 153);
	internal static readonly Color ShadowGrayColor = Color.FromArgb(255, 205, 205, 205);
	internal static readonly Color RedColor = Color.Red;
	internal static readonly Color DisabledGrayColor = Color.FromArgb(224, 160, 160, 160);
	internal static readonly Color SoftGrayColor = Color.FromArgb(89, 212, 212, 212);
	internal static readonly Color DarkOverlayColor = Color.FromArgb(243, 88, 88, 88);
	internal static readonly Color DarkShadeColor = Color.FromArgb(189, 40, 40, 40);
	internal static readonly Color LightGrayColor = Color.FromArgb(159, 192, 192, 192);
	internal static readonly Color LightFrameColor = Color.FromArgb(255, 218, 218, 218);

	/// <summary>
	/// Check corner image.
	/// </summary>
	internal static readonly Image CheckCornerImage = null;
	/// <summary>
	/// Check mark image.
	/// </summary>
	internal static readonly Image CheckMarkImage = null;
	/// <summary>
	/// Black arrow down, highlighted, image.
	/// </summary>
	internal static readonly Image ArrowDownHotImage = null;
	/// <summary>
	/// Black arrow down, normal, image.
	/// </summary>
	internal static readonly Image ArrowDownNormalImage = null;
	/// <summary>
	/// Black arrow down, presssed, image.
	/// </summary>
	internal static readonly Image ArrowDownPressedImage = null;
	/// <summary>
	/// Black arrow left, highlighted, image.
	/// </summary>
	internal static readonly Image ArrowLeftHotImage = null;
	/// <summary>
	/// Black arrow left, normal, image.
	/// </summary>
	internal static readonly Image ArrowLeftNormalImage = null;
	/// <summary>
	/// Black arrow left, presssed, image.
	/// </summary>
	internal static readonly Image ArrowLeftPressedImage = null;
	/// <summary>
	/// Black arrow right, highlighted, image.
	/// </summary>
	internal static readonly Image ArrowRightHotImage = null;
	/// <summary>
	/// Black arrow right, normal, image.
	/// </summary>
	internal static readonly Image ArrowRightNormalImage = null;
	/// <summary>
	/// Black arrow right, presssed, image.
	/// </summary>
	internal static readonly Image ArrowRightPressedImage = null;
	/// <summary>
	/// Black arrow up, highlighted, image.
	/// </summary>
	internal static readonly Image ArrowUpHotImage = null;
	/// <summary>
	/// Black arrow up, normal, image.
	/// </summary>
	internal static readonly Image ArrowUpNormalImage = null;
	/// <summary>
	/// Black arrow up, presssed, image.
	/// </summary>
	internal static readonly Image ArrowUpPressedImage = null;

	/// <summary>
	/// Lock when the resource images are laoded.
	/// </summary>
	internal static object imageLock = new object();

	internal const int ResourceIdNumbers = 101;
	internal const int ResourceIdStars = 11;
	internal const int ResourceIdSymbols = 24;

	/// <summary>
	/// Holder for tile number images.
	/// </summary>
	private static Image numbersImage = null;
	/// <summary>
	/// Holder for star images.
	/// </summary>
	private static Image starsImage = null;

	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols16Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols24Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols32Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols40Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols48Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols56Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols64Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols80Image = null;
	/// <summary>
	/// Holder for tile symbol images.
	/// </summary>
	private static Image symbols96Image = null;

	/// <summary>
	/// Loads the check and arrow images from the embedded resources.
	/// </summary>
	static TileResources()
	{
		// This is the assembly containing this class, which is where the images are embedded.
		System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
		System.IO.Stream stream = null;
		// Manifest names carry a namespace prefix, so the images are found by matching the end of
		// the name rather than the whole name.
		string[] names = assembly.GetManifestResourceNames();

		// The lock is shared with ReleaseImages.
		lock (imageLock)
		{
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i];

				// The null checks mean the first resource whose name matches wins, and later
				// duplicates are ignored. The else-if chain assigns at most one image per resource
				// name. An image with no matching resource stays null.
				if (TileResources.CheckCornerImage == null && name.EndsWith(".CheckCorner.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					// A Bitmap created from a stream expects that stream to stay usable for the
					// bitmap's lifetime.
					TileResources.CheckCornerImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.CheckMarkImage == null && name.EndsWith(".CheckMark.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.CheckMarkImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowDownHotImage == null && name.EndsWith(".W8ArrDownHot.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowDownHotImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowDownNormalImage == null && name.EndsWith(".W8ArrDownNormal.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowDownNormalImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowDownPressedImage == null && name.EndsWith(".W8ArrDownPressed.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowDownPressedImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowLeftHotImage == null && name.EndsWith(".W8ArrLeftHot.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowLeftHotImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowLeftNormalImage == null && name.EndsWith(".W8ArrLeftNormal.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowLeftNormalImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowLeftPressedImage == null && name.EndsWith(".W8ArrLeftPressed.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowLeftPressedImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowRightHotImage == null && name.EndsWith(".W8ArrRightHot.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowRightHotImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowRightNormalImage == null && name.EndsWith(".W8ArrRightNormal.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowRightNormalImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowRightPressedImage == null && name.EndsWith(".W8ArrRightPressed.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowRightPressedImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowUpHotImage == null && name.EndsWith(".W8ArrUpHot.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowUpHotImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowUpNormalImage == null && name.EndsWith(".W8ArrUpNormal.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowUpNormalImage = new System.Drawing.Bitmap(stream);
				}
				else if (TileResources.ArrowUpPressedImage == null && name.EndsWith(".W8ArrUpPressed.png"))
				{
					stream = assembly.GetManifestResourceStream(name);
					TileResources.ArrowUpPressedImage = new System.Drawing.Bitmap(stream);
				}
			}
		}
	}

	/// <summary>
	/// Resets the lazily loaded number, star and symbol images so they are loaded again on next request.
	/// </summary>
	internal static void ReleaseImages()
	{
		// Only the lazily loaded number, star and symbol images are cleared here. The check and
		// arrow images loaded by the static constructor are left in place.
		lock (imageLock)
		{
			TileResources.numbersImage = null;
			TileResources.starsImage = null;

			TileResources.symbols16Image = null;
			TileResources.symbols24Image = null;
			TileResources.symbols32Image = null;
			TileResources.symbols40Image = null;
			TileResources.symbols48Image = null;
			TileResources.symbols56Image = null;
			TileResources.symbols64Image = null;
			TileResources.symbols80Image = null;
			TileResources.symbols96Image = null;
		}
	}

	/// <summary>
	/// Number images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Numbers()
	{
		// The image is loaded on first use. If no resource matches, the field stays null, so every
		// later call searches the resources again and returns null.
		if (TileResources.numbersImage == null)
		{
			TileResources.numbersImage = GetResourceImage(".Numbers.png");
		}

		return TileResources.numbersImage;
	}

	/// <summary>
	/// Star images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Stars()
	{
		// Loaded on first use. A missing resource leaves the field null, so every later call
		// searches again.
		if (TileResources.starsImage == null)
		{
			TileResources.starsImage = GetResourceImage(".Stars.png");
		}

		return TileResources.starsImage;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols16()
	{
		// The symbol images at each size load the same way: on first use, and searched again on
		// each call while the resource is missing.
		if (TileResources.symbols16Image == null)
		{
			TileResources.symbols16Image = GetResourceImage(".Symbols16.png");
		}

		return TileResources.symbols16Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols24()
	{
		if (TileResources.symbols24Image == null)
		{
			TileResources.symbols24Image = GetResourceImage(".Symbols24.png");
		}

		return TileResources.symbols24Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols32()
	{
		if (TileResources.symbols32Image == null)
		{
			TileResources.symbols32Image = GetResourceImage(".Symbols32.png");
		}

		return TileResources.symbols32Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols40()
	{
		if (TileResources.symbols40Image == null)
		{
			TileResources.symbols40Image = GetResourceImage(".Symbols40.png");
		}

		return TileResources.symbols40Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols48()
	{
		if (TileResources.symbols48Image == null)
		{
			TileResources.symbols48Image = GetResourceImage(".Symbols48.png");
		}

		return TileResources.symbols48Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols56()
	{
		if (TileResources.symbols56Image == null)
		{
			TileResources.symbols56Image = GetResourceImage(".Symbols56.png");
		}

		return TileResources.symbols56Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols64()
	{
		if (TileResources.symbols64Image == null)
		{
			TileResources.symbols64Image = GetResourceImage(".Symbols64.png");
		}

		return TileResources.symbols64Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols80()
	{
		if (TileResources.symbols80Image == null)
		{
			TileResources.symbols80Image = GetResourceImage(".Symbols80.png");
		}

		return TileResources.symbols80Image;
	}

	/// <summary>
	/// Symbol images, loaded from the embedded resources as requested.
	/// </summary>
	internal static Image Symbols96()
	{
		if (TileResources.symbols96Image == null)
		{
			TileResources.symbols96Image = GetResourceImage(".Symbols96.png");
		}

		return TileResources.symbols96Image;
	}

	/// <summary>
	/// Gets an embedded resource file image from the internal assembly.
	/// </summary>
	/// <param name="resourceNameSuffix">The suffix of the resource file name.</param>
	/// <returns>The image.</returns>
	private static Image GetResourceImage(string resourceNameSuffix)
	{
		System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
		System.IO.Stream stream = null;
		string[] names = assembly.GetManifestResourceNames();

		// The first resource whose name ends with the suffix is used, and any later matches are
		// ignored.
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i].EndsWith(resourceNameSuffix))
			{
				stream = assembly.GetManifestResourceStream(names[i]);
				return new System.Drawing.Bitmap(stream);
			}
		}

		// This returns null when no embedded resource matches, so callers must be prepared for a
		// null image.
		return null;
	}
}
