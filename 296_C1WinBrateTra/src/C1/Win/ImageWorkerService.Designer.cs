#pragma warning disable 1591
namespace C1.Win
{
    using System;
    using System.Linq;
    using System.Reflection;

    internal class ImageWorkerService : IDisposable
    {
        private static System.Collections.Generic.Dictionary<string, System.Drawing.Image> _resources = new System.Collections.Generic.Dictionary<string, System.Drawing.Image>();
        private System.Collections.Generic.Dictionary<string, System.Drawing.Image> _images;

        public ImageWorkerService()
        {
            _images = new System.Collections.Generic.Dictionary<string, System.Drawing.Image>();
        }

        public System.Drawing.Image GetColoredImage(System.Drawing.Image img, System.Drawing.Color color)
        {
            if (img == null || color == System.Drawing.Color.Transparent)
            {
                return null;
            }

            string colorStr = ConvertColorToString(color, "");
            string key = string.Format("{0}_{1}", img.GetHashCode().ToString(), colorStr);

            if (_images.ContainsKey(key))
            {
                return _images[key];
            }

            System.Drawing.Image resultImage = RepaintImage(img, color);  
            _images.Add(key, resultImage);

            return resultImage;
        }

        #region  Support Regenerate Image
        public static System.Drawing.Image RepaintImage(System.Drawing.Image img, System.Drawing.Color color)
        {
            if (img == null || color == System.Drawing.Color.Transparent)
            {
                return null;
            }

            int[] intArray = PrepareScan(img, img.Width, img.Height);
            int setColor = color.ToArgb() & 0x00FFFFFF;
            
            return GenerateColoredGlyph(intArray, setColor, img.Size);       
            
        }

        public static System.Drawing.Image GetImageFromResource(string resourceName)
        {
            if (_resources.ContainsKey(resourceName))
                return _resources[resourceName];

            string fullResourceName = GetFullResourceName(resourceName);

            using (var sm = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName))
            {
                using (var img = System.Drawing.Image.FromStream(sm))
                    _resources[resourceName] = new System.Drawing.Bitmap(img);
                return _resources[resourceName];
            }

        }

        #endregion

        public void Clear(System.Drawing.Image sourceImage)
        {
            if (_images != null)
            {
                string itemName = string.Format("{0}_", sourceImage.GetHashCode().ToString());

                foreach (string key in _images.Keys.Where(x => x.StartsWith(itemName, StringComparison.Ordinal)).ToArray())
                {
                    _images[key].Dispose();
                    _images.Remove(key);
                }
            }
        }

        public void Clear()
        {
            if (_images != null)
            {
                foreach (var image in _images)
                {
                    image.Value.Dispose();
                }
                _images.Clear();
            }
        }

        #region Repaint image utility functions

        private static int[] PrepareScan(System.Drawing.Image srcImage, int w, int h)
        {
            int i;
            int nPixels = w * h;
            int[] intImage = new int[nPixels];

            // Get original image
            System.Drawing.Bitmap workImage = new System.Drawing.Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            using (System.Drawing.Graphics gNatg = System.Drawing.Graphics.FromImage(workImage))
            {
                gNatg.DrawImage(srcImage, 0, 0, w, h);
            }

            System.Drawing.Imaging.BitmapData bitmapData = workImage.LockBits(
              new System.Drawing.Rectangle(0, 0, w, h),
              System.Drawing.Imaging.ImageLockMode.ReadOnly,
              System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0,
              intImage, 0, nPixels);

            workImage.UnlockBits(bitmapData);

            workImage.Dispose();

            // Invert every non-empty pixel and shift it left by 8 bits, so the
            // top 8 bits determine the transparency of the resulting glyph.
            // The plan is to use any non-transparent part of the image as a stencil
            // to determine where to draw a patch of colour.
            for (i = 0; i < nPixels; i++)
            {
                intImage[i] = (intImage[i] == 0) ? intImage[i] : ~intImage[i] << 8; // mask out alpha bits
            }

            return intImage;
        }

        private static System.Drawing.Image GenerateColoredGlyph(int[] scan, int c, System.Drawing.Size sz)
        {
            int i;
            int nPixels = sz.Width * sz.Height;

            // Set the 24 colour bits without changing the transparency structure.
            for (i = 0; i < nPixels; i++)
            {
                scan[i] = (scan[i] & unchecked((int)0xFF000000)) | c;
            }

            System.Drawing.Bitmap resultImage = new System.Drawing.Bitmap(sz.Width, sz.Height,
              System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Drawing.Imaging.BitmapData bitmapData = resultImage.LockBits(
              new System.Drawing.Rectangle(0, 0, sz.Width, sz.Height),
              System.Drawing.Imaging.ImageLockMode.WriteOnly,
              System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Runtime.InteropServices.Marshal.Copy(scan, 0, bitmapData.Scan0, nPixels);

            resultImage.UnlockBits(bitmapData);

            return resultImage;
        }

        private static string GetFullResourceName(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();

            resourceName = "." + resourceName;

            var resourcesList = assembly.GetManifestResourceNames();
            string s = string.Empty;

            for (int i = 0; i < resourcesList.Length; i++)
            {
                s = resourcesList[i];
                if (s.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return s;
                }
            }

            return string.Empty;
        }

        private static void ParseImages(System.Drawing.Image batchImage, System.Drawing.Image[] images)
        {
            if (batchImage != null)
            {
                System.Drawing.Bitmap bmp = null;
                int imageCount = images.Length;
                int height = batchImage.Height;
                int width = batchImage.Width / imageCount;

                for (int i = 0; i < imageCount; i++)
                {
                    bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
                    g.DrawImage(batchImage, new System.Drawing.Rectangle(0, 0, width, height), i * width, 0, width, height, System.Drawing.GraphicsUnit.Pixel);
                    g.Dispose();

                    images[i] = bmp;
                }
            }
        }

        #endregion

        private static string ConvertColorToString(System.Drawing.Color c, string emptyColorCaption)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = string.Empty;
            }

            if (c.IsEmpty)
            {
                return emptyColorCaption;
            }
            else if (c.IsNamedColor)
            {
                return c.Name;
            }
            else if (c.A == 255)
            {
                return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
            }

            return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
                _images = null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
