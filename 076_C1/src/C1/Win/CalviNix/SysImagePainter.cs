/*
 * Loads small bitmaps from the system's own resources by numeric ID and draws them in any colour.
 * Each SystemImage changes the loaded GDI bitmap into a managed Bitmap and frees the handle. It
 * makes the colour of the bottom-left pixel transparent and records the first other colour as the
 * foreground. DrawTinted swaps that one colour for the requested colour while scaling the image
 * down to fit and centring it. SystemImageSet creates all four kinds once and routes each draw
 * call to one of them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.CalviNix
{
    internal class SystemImage
    {
        private Bitmap bitmap = null;
        private Color foreColor = Color.Black;

        /// <summary>
        /// Third and Fourth load the same resource, and Fourth is rotated 180 degrees after
        /// loading.
        /// </summary>
        internal enum ImageKind
        {
            Default = 0,
            Alternate = 1,
            Third = 2,
            Fourth = 3,
        }

        internal SystemImage(ImageKind sysImage)
        {
            IntPtr resId = IntPtr.Zero;

            switch (sysImage)
            {
                case ImageKind.Default:
                    resId = (IntPtr)32760;
                    break;
                case ImageKind.Alternate:
                    resId = (IntPtr)32739;
                    break;
                case ImageKind.Third:
                    resId = (IntPtr)32738;
                    break;
                case ImageKind.Fourth:
                    resId = (IntPtr)32738;
                    break;
            }

			// A zero module handle makes LoadBitmap look among the system's predefined bitmaps.
			// The GDI handle is deleted right after conversion, so no handle is held for each
			// image.
			IntPtr hBmp = App.Util.NativeMethods.LoadBitmap(IntPtr.Zero, resId);
            bitmap = Bitmap.FromHbitmap(hBmp);
            App.Util.NativeMethods.DeleteObject(hBmp);

            // The background colour must be read and the foreground found before MakeTransparent
            // changes the pixels.
            Color transparent = bitmap.GetPixel(0, bitmap.Height - 1);
            FindForeColor(transparent);
			
			bitmap.MakeTransparent(transparent);
			if (sysImage == ImageKind.Fourth)
				bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
        }

        /// <summary>
        /// The remap table has a single entry, so only pixels exactly equal to foreColor are
        /// recoloured.
        /// </summary>
        internal void DrawTinted(Graphics g, Color color, Rectangle rect)
        {
            using (ImageAttributes imageAttributes = new ImageAttributes())
            {
                ColorMap[] rmap;
                ColorMap[] cmap = { new ColorMap() };
                rmap = cmap;
                rmap[0].OldColor = foreColor;
                rmap[0].NewColor = color;
                imageAttributes.SetRemapTable(rmap);

                g.DrawImage(bitmap, FitRectangle(rect), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttributes);
            }
        }

        /// <summary>
        /// Scans column by column and stops at the first pixel that is not the background colour.
        /// If every pixel matches the background, foreColor ends up equal to it.
        /// </summary>
        private void FindForeColor(Color transparent)
        {
            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    foreColor = bitmap.GetPixel(i, j);
                    if (foreColor != transparent)
                        return;
                }
            }
        }

        /// <summary>
        /// The scale is capped at 1, so the image only shrinks. Example: a 16×16 bitmap in a 10×20
        /// rectangle gives scale min(0.625, 1.25) = 0.625 and a 10×10 result, offset by (0, 5) to
        /// centre it.
        /// </summary>
        private Rectangle FitRectangle(Rectangle rect)
        {
            double scale = Math.Min((double)rect.Width / bitmap.Width,
                (double)rect.Height / bitmap.Height);

            if (scale > 1)
                scale = 1;

            int width = (int)Math.Min(rect.Width, scale*bitmap.Width);
            int height = (int)Math.Min(rect.Height, scale*bitmap.Height);

            rect.Offset((rect.Width - width) / 2, (rect.Height - height) / 2);
            rect.Width = width;
            rect.Height = height;

            return rect;
        }
    }

    internal class SystemImageSet
    {
        private SystemImage defaultImage = null;
        private SystemImage alternateImage = null;
        private SystemImage thirdImage = null;
        private SystemImage fourthImage = null;

        public SystemImageSet()
        {
            defaultImage = new SystemImage(SystemImage.ImageKind.Default);
            alternateImage = new SystemImage(SystemImage.ImageKind.Alternate);
            thirdImage = new SystemImage(SystemImage.ImageKind.Third);
            fourthImage = new SystemImage(SystemImage.ImageKind.Fourth);
        }
        public void DrawDefault(Graphics g, Color color, Rectangle rect)
        {
            defaultImage.DrawTinted(g, color, rect);
        }
        public void DrawAlternate(Graphics g, Color color, Rectangle rect)
        {
            alternateImage.DrawTinted(g, color, rect);
        }
        public void DrawThird(Graphics g, Color color, Rectangle rect)
        {
            thirdImage.DrawTinted(g, color, rect);
        }
        public void DrawFourth(Graphics g, Color color, Rectangle rect)
        {
            fourthImage.DrawTinted(g, color, rect);
        }
    }
}
