/*
 * Holds designer images, loaded from resources into static fields, and prepares copies of images
 * for drawing. GetImage clones a source image, makes its background transparent and, if asked,
 * paints every non-background pixel in one fore color. It then fits the caller's rectangle to the
 * image size and centres it, passing it back through the ref parameter. Prepared images are cached
 * per thread, keyed by image and colors.
 */
using System;
using System.Drawing;
using C1.Util.Win;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
    internal static class ImageStore
    {
		public static readonly Image ArrowUp                   = DesignHelpers.LoadImageResource("ArrowUp.bmp");
		public static readonly Image ArrowDown                 = DesignHelpers.LoadImageResource("ArrowDown.bmp");
		public static readonly Image Blank                     = DesignHelpers.LoadImageResource("Blank.bmp");
		public static readonly Image BlankSmall                = DesignHelpers.LoadImageResource("BlankSmall.bmp");
        public static readonly Image NewPage                   = DesignHelpers.LoadImageResource("NewPage.png");
        public static readonly Image EditPages                 = DesignHelpers.LoadImageResource("EditPages.png");
        public static readonly Image TabArea                   = DesignHelpers.LoadImageResource("TabArea.png");
        public static readonly Image AppearanceProp            = DesignHelpers.LoadImageResource("AppearanceProp.png");
        public static readonly Image BehaviorProp              = DesignHelpers.LoadImageResource("BehaviorProp.png");
        public static readonly Image ColorProp                 = DesignHelpers.LoadImageResource("ColorProp.png");
        public static readonly Image Props                     = DesignHelpers.LoadImageResource("Props.png");
        public static readonly Image NewToolBar                = DesignHelpers.LoadImageResource("NewToolBar.png");
        public static readonly Image LinkProp                  = DesignHelpers.LoadImageResource("LinkProp.png");
        public static readonly Image CommandProp               = DesignHelpers.LoadImageResource("CommandProp.png");
        public static readonly Image Delete                    = DesignHelpers.LoadImageResource("Delete.png");
        public static readonly Image Layout                    = DesignHelpers.LoadImageResource("Layout.png");
        public static readonly Image NewLink                   = DesignHelpers.LoadImageResource("NewLink.png");
		public static readonly Image LinkCommand               = DesignHelpers.LoadImageResource("LinkCommand.png");
        public static readonly Image EditLinks                 = DesignHelpers.LoadImageResource("EditLinks.png");
        public static readonly Image DelLink                   = DesignHelpers.LoadImageResource("DelLink.png");
        public static readonly Image MenuAppearance            = DesignHelpers.LoadImageResource("MenuAppearance.png");
        public static readonly Image MenuProps                 = DesignHelpers.LoadImageResource("MenuProps.png");
        public static readonly Image MenuSideBarProps          = DesignHelpers.LoadImageResource("MenuSideBarProps.png");
		public static readonly Image NewNavSectionHdr          = DesignHelpers.LoadImageResource("NewNavSectionHdr.png");
		public static readonly Image NewNavHorzRule            = DesignHelpers.LoadImageResource("NewNavHorzRule.png");
		public static readonly Image NewNavPanel               = DesignHelpers.LoadImageResource("NewNavPanel.png");

		/// <summary>
		/// Loads the same resource as TransparentGrip; the static constructor then rotates it in
		/// place.
		/// </summary>
		public static readonly Image TransparentGrip           = DesignHelpers.LoadImageResource("Grip.bmp");
		public static readonly Image TransparentGripHorz       = DesignHelpers.LoadImageResource("Grip.bmp");
        public static readonly Image TransparentMoreSmall      = DesignHelpers.LoadImageResource("MoreSmall.bmp");

        public static readonly Image CollapseLeft              = DesignHelpers.LoadImageResource("CollapseLeft.bmp");
        public static readonly Image CollapseRight             = DesignHelpers.LoadImageResource("CollapseRight.bmp");
        public static readonly Image CollapseTop               = DesignHelpers.LoadImageResource("CollapseTop.bmp");
        public static readonly Image CollapseBottom            = DesignHelpers.LoadImageResource("CollapseBottom.bmp");
        public static readonly Image CollapseLeft2010          = DesignHelpers.LoadImageResource("CollapseLeft2010.bmp");
        public static readonly Image CollapseRight2010         = DesignHelpers.LoadImageResource("CollapseRight2010.bmp");
        public static readonly Image CollapseTop2010           = DesignHelpers.LoadImageResource("CollapseTop2010.bmp");
        public static readonly Image CollapseBottom2010        = DesignHelpers.LoadImageResource("CollapseBottom2010.bmp");

        public static readonly Image Close                     = DesignHelpers.LoadImageResource("Close.bmp");

        /// <summary>
        /// ThreadStatic gives each thread its own cache. The field initializer runs only once, so
        /// the property creates the dictionary lazily on every other thread, where the field is
        /// still null.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, Image> s_imageDisctionary = null;
        private static Dictionary<string, Image> ImageDisctionary
        {
            get
            {
                if (s_imageDisctionary == null)
                {
                    s_imageDisctionary = new Dictionary<string, Image>();
                }

                return s_imageDisctionary;
            }
        }

        /// <summary>
        /// Static field initializers run before this body, so TransparentGripHorz is already loaded
        /// when it is rotated by 270 degrees.
        /// </summary>
        static ImageStore()
        {
			((Bitmap)TransparentGripHorz).RotateFlip(RotateFlipType.Rotate270FlipNone);
        }

		/// <summary>
		/// Shrinks r to at most the image size and centres the smaller area inside the original;
		/// the image itself is never scaled. E.g. r = (0,0,20,10) with a 16x16 image gives cx=16,
		/// cy=10, an offset of (2,0) and a result of (2,0,16,10).
		/// </summary>
		private static void FitToImage(Image bm, ref Rectangle r)
		{
			// truncate source rect to image size
			int cx = Math.Min(r.Width,  bm.Width);
			int cy = Math.Min(r.Height, bm.Height);

			// center image
			r.Offset((r.Width - cx)/2, (r.Height - cy)/2);

			r.Width  = cx; // use new size
			r.Height = cy;
		}

		/// <summary>
		/// Returns null for an empty rectangle before any work. The transparent color is
		/// transpColor when given, otherwise the bottom-left pixel of a bitmap. Icons, and an empty
		/// or fully transparent color, skip MakeTransparent.
		/// </summary>
		private static Image PrepareImageNoScale(Image img, Color transpColor, ref Rectangle r)
		{
			if (r.Equals(Rectangle.Empty))
				return null;

			Image bm = (Image)img.Clone();

			if (bm == null)
				return null;

			// The transparent color
			Color color = Color.Empty;
			// Obtain the color to use for setting transparent pixels in the source drawing
			if (!transpColor.IsEmpty)
				//color is specified by a user - use it
				color = transpColor;
			else if (bm is Bitmap)	
			{
				//color is not specified use b/g of the image as a transparent color
				// Use the lower left corner pixel color as the mask color 
				Bitmap bitMap = (Bitmap)bm;
				color = bitMap.GetPixel(0, bitMap.Height-1);
			}

			// Set the source color pixels to transparent as necessary
            if (bm != null && bm is Bitmap && !bm.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon) && 
				color != Color.Empty &&	// only for non-empty
				color != Color.FromArgb(0) &&	// only for non-transparent.
                color != Color.Transparent) // only for non-transparent.
			{
				((Bitmap)bm).MakeTransparent(color);
			}

			FitToImage(bm, ref r);

			return bm;
		}
		private static Image PrepareImageNoScale(Image img, Color transpColor, Color foreColor, ref Rectangle r)
		{
			if (r.Equals(Rectangle.Empty))
				return null;

			Image bm = PrepareImageNoScale(img, transpColor, ref r);

			if (bm == null || foreColor == Color.Empty || foreColor == Color.Transparent)
				return bm;

			if (bm is Bitmap)
			{
				Bitmap bmp = (Bitmap)bm;

				// This pixel is read after the base overload's MakeTransparent, so when that step
				// ran it holds the transparent value and only visible pixels are repainted. The
				// loop calls GetPixel and SetPixel on every pixel, so the cost grows with image
				// area.
				Color backColor = bmp.GetPixel(0, bmp.Height-1);

				for (int i = 0; i < bmp.Width; i++)
					for (int j = 0; j < bmp.Height; j++)
						if (bmp.GetPixel(i, j) != backColor)
							bmp.SetPixel(i, j, foreColor);
			}

			return bm;
		}

		public static Image GetImage(Image image, Color transparentColor, Color foreColor, ref Rectangle rect)
		{
			// The key has no rectangle in it. The rect is adjusted on a cache miss and on a hit
			// alike, and a null result is not cached.
			string key = string.Format("{0}:{1}:{2}", image.GetHashCode(), transparentColor.ToString(), foreColor.ToString());

			Image tgtImg = null;

			// The cached entry is the prepared clone itself, so later calls with the same key on
			// this thread share one Image instance.
			if (!ImageDisctionary.ContainsKey(key))
			{
				tgtImg = PrepareImageNoScale(image, transparentColor, foreColor, ref rect);

				if (tgtImg != null)
					ImageDisctionary.Add(key, tgtImg);
			}
			else
			{
				// The miss path does its empty-rectangle check inside PrepareImageNoScale, so the
				// hit path repeats it here.
				if (rect.Equals(Rectangle.Empty))
					return null;

				tgtImg = ImageDisctionary[key];
				FitToImage(tgtImg, ref rect);
			}

			return tgtImg;
		}
    }
}
