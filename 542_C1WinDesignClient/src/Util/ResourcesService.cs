/*
 * Loads images embedded as manifest resources and cuts single frames out of horizontal image
 * strips. The first lookup searches an assembly's resource names for a case-insensitive suffix
 * match and caches the namespace prefix in a shared static field. Later lookups, for any assembly,
 * just prepend that prefix.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace C1.Win.Design.Client.Util
{
    internal static class ResourcesService
    {
        /// <summary>
        /// This is set by the first successful lookup. For example, the name "App.Res.icon.png"
        /// found for "icon.png" gives "App.Res.". It stays null while no match is found, so each
        /// call rescans.
        /// </summary>
        private static string _resourcePrefix;

        internal static Image GetImageFromResource(string resourceName) => Image.FromStream(GetStream(resourceName));

        internal static Image GetImageFromResource(string resourceName, Assembly asm) => Image.FromStream(GetStream(resourceName, asm));

        internal static Image ExtractImageH(Image batchImage, int index, int count)
        {
            Bitmap image = null;
            if (batchImage != null && index < count)
            {
                var height = batchImage.Height;
                // Frames share the strip's height and split its width evenly. A 64x16 strip with
                // count 4 gives 16x16 frames, and index 2 is copied from x = 32.
                var width = batchImage.Width / count;

                image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                var g = Graphics.FromImage(image);
                g.DrawImage(batchImage, new Rectangle(0, 0, width, height), index * width, 0, width, height, GraphicsUnit.Pixel);
                g.Dispose();
            }
            return image;
        }

        internal static Stream GetStream(string resourceName, Assembly asm)
        {
            return _resourcePrefix == null
                ? GetStreamFirstTime(asm, resourceName)
                : asm.GetManifestResourceStream(_resourcePrefix + resourceName);
        }

        private static Stream GetStream(string resourceName) => GetStream(resourceName, Assembly.GetExecutingAssembly());

        private static Stream GetStreamFirstTime(Assembly asm, string resourceName)
        {
            // The leading dot keeps "icon.png" from matching "myicon.png". The +1 below keeps that
            // dot in the cached prefix.
            resourceName = "." + resourceName;
            var manifestNames = asm.GetManifestResourceNames();
            Stream stream = null;
            for (int i = 0; i < manifestNames.Length; i++)
            {
                var name = manifestNames[i];
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    // The first matching name in manifest order wins, and later matches are
                    // ignored.
                    _resourcePrefix = name.Substring(0, name.Length - resourceName.Length + 1);
                    stream = asm.GetManifestResourceStream(name);
                    break;
                }
            }
            return stream;
        }
    }
}
