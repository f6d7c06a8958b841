/*
 * Loads embedded manifest resources by their short name, as streams or images, and cuts single
 * frames out of horizontal image strips. The first lookup scans the resource names for one ending
 * in the given name and remembers its prefix. Later lookups try that prefix directly and rescan
 * only when it misses.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace C1.Win.Design.Util
{
    internal static class ResourcesService
    {
        /// <summary>
        /// This prefix is shared across every assembly passed in, so a prefix learned from one
        /// assembly is tried first on the next.
        /// </summary>
        private static string _resourcePrefix;
        internal static Image GetImageFromResource(string resourceName)
        {
            return Image.FromStream(GetStream(resourceName));
        }

        internal static Image GetImageFromResource(string resourceName, Assembly asm)
        {
            return Image.FromStream(GetStream(resourceName, asm));
        }

        // index start from 0
        internal static Image ExtractImageH(Image batchImage, int index, int count)
        {
            Image retVal = null;
            // A null image, or an index at or past count, yields null.
            if(batchImage != null && index < count)
            {
                int height = batchImage.Height;
                // Frames are equal slices: a 64-wide strip with count 4 gives 16-wide frames, and
                // index 2 is copied from x 32 to 48.
                int width = batchImage.Width / count;
                retVal = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                Graphics g = Graphics.FromImage(retVal);
                g.DrawImage(batchImage,
                            new Rectangle(0, 0, width, height),
                            index * width,
                            0,
                            width,
                            height,
                            GraphicsUnit.Pixel);
                g.Dispose();
            }
            return retVal;
        }

        internal static Stream GetStream(string resourceName, Assembly asm)
        {
            var retVal = _resourcePrefix != null ? asm.GetManifestResourceStream(_resourcePrefix + resourceName) : GetStreamFirstTime(asm, resourceName);
            if (retVal == null)
            {
                retVal = GetStreamFirstTime(asm, resourceName);
            }

            return retVal;
        }

        private static Stream GetStream(string resourceName)
        {
            return GetStream(resourceName, Assembly.GetExecutingAssembly());
        }
        private static Stream GetStreamFirstTime(Assembly asm, string resourceName)
        {
            // The leading dot anchors the match at a name boundary, so .a.png matches Res.a.png
            // but not Res.ba.png.
            resourceName = "." + resourceName;
            var resourcesName = asm.GetManifestResourceNames();

            Stream retVal = null;
            for (int i = 0; i < resourcesName.Length; i++)
            {
                string s = resourcesName[i];

                // only match the resources end with
                if (s.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    // Keeps the text up to and including the separating dot: Res.a.png matched
                    // with .a.png leaves Res., which GetStream prepends next time.
                    _resourcePrefix = s.Substring(0, s.Length - resourceName.Length + 1);
                    retVal = asm.GetManifestResourceStream(s);
                    break;
                }
            }
            return retVal;
        }
    }
}
