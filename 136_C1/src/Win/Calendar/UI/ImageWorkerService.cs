/*
 * Produces arrow glyphs, tinted with a requested color, from PNG resources embedded in the
 * assembly. GetColoredArrow first checks a per-instance cache keyed by arrow name and color. On a
 * miss it loads the resource and draws it into a 32-bit ARGB buffer whose alpha comes from the
 * inverted red channel. It then sets every pixel's RGB to the requested color and caches the
 * bitmap. Entries are never removed, so repeated calls with the same arguments return the same
 * image instance.
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using System.Drawing;
    using System.Drawing.Imaging;

    /// <summary>
    /// Worker of resource images. Has internal image storage.
    /// </summary>
   
    internal class ImageWorkerService
    {
        #region Fields

        /// <summary>
        /// Tinted arrows keyed by arrow name, an underscore and the color text from
        /// ConvertColorToString.
        /// </summary>
        private Dictionary<string, Image> _arrowImages;
        #endregion Fields

        #region Constructors

        public ImageWorkerService()
        {
            this._arrowImages = new Dictionary<string, Image>();
        }
        #endregion Constructors

        #region Public methods


        public Image GetColoredArrow(string arrow, Color color)
        {
            // Named colors are keyed by name and others by channel numbers: opaque RGB(10,20,30)
            // with "ArrowDown" gives "ArrowDown_10; 20; 30". A named color and an equal unnamed
            // one therefore get separate cache entries.
            string c = ConvertColorToString(color, "");
            string key = string.Format("{0}_{1}", arrow, c);

            if (this._arrowImages.ContainsKey(key)) return this._arrowImages[key];
            else
            {
                Image src = GetImageFromResource(arrow + ".png");
                int[] scan = PrepareScan(src, (int)src.Width, (int)src.Height);
                // Only the RGB bits of the requested color are kept; each pixel's alpha comes from
                // the glyph shape computed by PrepareScan.
                int srcColor = (color.ToArgb() & 0x00FFFFFF);
                Image img = GenerateColoredGlyph(scan, srcColor, src.Size);
                this._arrowImages.Add(key, img);
                return img;
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Resize image.
        /// </summary>
        /// <param name="srcImage">Image to resize.</param>
        /// <param name="w">Width.</param>
        /// <param name="h">Height.</param>
        /// <returns>An array with image ARGB values.</returns>
        private static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int count = w * h;
            int[] scan = new int[count];
            // Drawing into a new Format32bppArgb bitmap converts any source pixel format. Each
            // 32bpp row is exactly w*4 bytes, so the locked bits can be copied as one block of w*h
            // ints.
            Bitmap bm = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.DrawImage(srcImage, 0, 0, w, h);
            }
            BitmapData bmData = bm.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);

            Marshal.Copy(bmData.Scan0, scan, 0, count);

            bm.UnlockBits(bmData);

            bm.Dispose();

            for (int i = 0; i < count; i++)
            {
                // Inverting and then shifting left by 8 moves the inverted red byte into the alpha
                // position. Opaque black 0xFF000000 becomes 0xFFFFFF00 (alpha 255), and white
                // 0xFFFFFFFF becomes 0 (alpha 0). Dark pixels thus turn opaque and light ones
                // transparent, and the source alpha is dropped.
                scan[i] = (~scan[i]) << 8;
            }

            return scan;
        }

        private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int count = sz.Width * sz.Height;
            for (int i = 0; i < count; i++)
            {
                // Keeps each pixel's alpha byte and replaces its RGB, so alpha 0xFF with color
                // 0x00FF0000 yields 0xFFFF0000. The scan array is overwritten in place.
                scan[i] = (scan[i] & unchecked((int)0xFF000000)) | (int)c;
            }
            Bitmap bm = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
            BitmapData bmData = bm.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly,
                PixelFormat.Format32bppArgb);

            System.Runtime.InteropServices.Marshal.Copy(scan, 0, bmData.Scan0, count);

            bm.UnlockBits(bmData);
            return bm;
        }

        private static Image GetImageFromResource(string resourceName)
        {
            // The short file name is first resolved to a full manifest name by suffix match.
            string fullName = GetFullResourceName(resourceName);
            Assembly a = Assembly.GetExecutingAssembly();
            Image result;
            using (Stream s = a.GetManifestResourceStream(fullName))
            {
                result = Image.FromStream(s);
            }
            return result;
        } /* GetImageFromResource */

        /// <summary>
        /// Find the resource in assembly by name.
        /// </summary>
        /// <param name="resourceName">Resource name.</param>
        /// <returns>Full resource path.</returns>
        private static string GetFullResourceName(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // The leading dot makes the suffix match a whole name segment, so "ArrowUp.png"
            // matches "Some.Namespace.ArrowUp.png" but not "NumericArrowUp.png".
            resourceName = "." + resourceName;
            string[] names = asm.GetManifestResourceNames();
            string s = String.Empty;
            for (int i = 0; i < names.Length; i++)
            {
                s = names[i];
                // The match ignores case, and the first match in manifest order wins.
                if (s.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return s;
                }
            }
            return String.Empty;
        }

        private void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                Bitmap bmp;

                int length = images.Length;
                int newHeight = batchImage.Height;
                // Splits a horizontal strip into images.Length equal-width frames. A 64-pixel
                // strip with 4 slots gives 16-pixel frames taken from x = 0, 16, 32 and 48.
                // Integer division drops leftover columns, and a null strip leaves the array
                // untouched.
                int newWidth = batchImage.Width / length;

                for (int i = 0; i < length; i++)
                {
                    bmp = new Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(batchImage, new Rectangle(0, 0, newWidth, newHeight), i * newWidth, 0, newWidth, newHeight, GraphicsUnit.Pixel);
                    }
                    images[i] = bmp;
                }
            }
        }

        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
            if (string.IsNullOrEmpty(emptyColorCaption)) emptyColorCaption = string.Empty;
            if (c.IsEmpty) return emptyColorCaption;
            if (c.IsNamedColor) return c.Name;
            // Opaque colors leave the alpha component out of the text.
            if (c.A == 255) return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
            return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
        }
        #endregion
    }
}
