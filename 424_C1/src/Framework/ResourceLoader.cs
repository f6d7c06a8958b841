using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace C1.Framework
{
    /// <summary>
    /// Resource loading utility functions.
    /// Provides methods to obtain collections of <see cref="Image"/> objects from
    /// assembly resources (image files and RESX resource files).
    /// </summary>
    public class ResourceLoader
    {
        /// <summary>
        /// Loads all image resources defined in the entry assembly.
        /// </summary>
        /// <returns>A <see cref="IDictionary"/> containing all the image resources in
        /// the entry assembly.</returns>
        public static IDictionary GetImages()
        {
            return GetImages(Assembly.GetEntryAssembly());
        }

        /// <summary>
        /// Loads all image resources defined in a given assembly.
        /// </summary>
        /// <param name="a">Assembly containing the resources.</param>
        /// <returns>A <see cref="IDictionary"/> containing all the image resources in
        /// the given assembly.</returns>
        public static IDictionary GetImages(Assembly a)
        {
            // check assembly
            if (a == null)
            {
                return null;
            }

            // already loaded?
            string key = a.FullName;
            // Results are cached per assembly full name, so resources are read only once for each
            // assembly.
            IDictionary dct = (IDictionary)_images[key];
            if (dct == null)
            {
                // create dictionary that will hold resources
                dct = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

                // find all image resources in the assembly
                foreach (string name in a.GetManifestResourceNames())
                {
                    // resource files
                    if (name.EndsWith("resources"))
                    {
                        try
                        {
                            System.Resources.ResourceReader rr = new System.Resources.ResourceReader(a.GetManifestResourceStream(name));
                            foreach (DictionaryEntry rd in rr)
                            {
                                if (rd.Value is Image)
                                {
                                    dct[rd.Key] = rd.Value;
                                }
                            }
                        }
                        catch { }
                    } // image files
                    else
                    {
                        string nameLC = name.ToLower();
                        // Loose image files are recognised by extension only, in any letter case.
                        if (
                            nameLC.EndsWith(".bmp") ||
                           nameLC.EndsWith(".png") ||
                           nameLC.EndsWith(".gif") ||
                           nameLC.EndsWith(".jpg") || nameLC.EndsWith(".jpeg") ||
                           nameLC.EndsWith(".emf") ||
                           nameLC.EndsWith(".wmf"))
                        {
                            // These images are decoded from the manifest stream, and that stream
                            // is not disposed here.
                            dct[name] = System.Drawing.Image.FromStream(a.GetManifestResourceStream(name));
                        }
                    }
                }

                // ready to cache
                _images[a.FullName] = dct;
            }

            // done
            return dct;
        }

        /// <summary>
        /// Gets an <see cref="Image"/> from a resource in the application
        /// <em>entry</em> assembly.
        /// </summary>
        /// <remarks>
        /// If an image resource with this name is not found in the entry assembly,
        /// this method checks resources in the calling assembly.
        /// </remarks>
        /// <param name="name">Resource name (case insensitive).</param>
        /// <returns>The named resource as an <see cref="Image"/>, or null
        /// if the resource could not be found or could not be converted to
        /// an <see cref="Image"/> object.</returns>
        public static Image GetImage(string name)
        {
            Image img = GetImage(Assembly.GetEntryAssembly(), name);
            if (img == null)
            {
                // The fallback is the assembly holding this code, which is not necessarily the
                // caller's assembly.
                img = GetImage(Assembly.GetExecutingAssembly(), name);
            }
            return img;
        }

        /// <summary>
        /// Gets an <see cref="Image"/> from a resource in a given <see cref="Assembly"/>.
        /// </summary>
        /// <param name="a">Assembly that contains the image resource.</param>
        /// <param name="name">Resource name (case insensitive).</param>
        /// <returns>The named resource as an <see cref="Image"/>, or null
        /// if the resource could not be found or could not be converted to
        /// an <see cref="Image"/> object.</returns>
        public static Image GetImage(Assembly a, string name)
        {
            // get assembly resources
            IDictionary dct = GetImages(a);
            if (dct == null)
            {
                return null;
            }

            // look for the resource
            Image img = dct[name] as Image;

            // if that failed, try using just the end (allow mismatch in namespace, assembly and class nameing)
            if (img == null)
            {
                // resource names may carry different prefixes and casing, so compare only the end of the name, ignoring case
                name = name.ToLower();
                foreach (string key in dct.Keys)
                {
                    if (key.ToLower().EndsWith(name))
                    {
                        img = dct[key] as Image;
                        break;
                    }
                }
            }
            return img;
        }

        /// <summary>
        /// Gets a <see cref="Stream"/> from a resource in the application
        /// <em>entry</em> assembly.
        /// </summary>
        /// <remarks>
        /// If a stream resource with this name is not found in the entry assembly,
        /// this method checks resources in the calling assembly.
        /// </remarks>
        /// <param name="name">Resource name (case insensitive).</param>
        /// <returns>The named resource as an <see cref="Stream"/>, or null
        /// if the resource could not be found.</returns>
        public static Stream GetStream(string name)
        {
            Stream stream = GetStream(Assembly.GetEntryAssembly(), name);
            if (stream == null)
            {
                stream = GetStream(Assembly.GetExecutingAssembly(), name);
            }
            return stream;
        }

        /// <summary>
        /// Gets a <see cref="Stream"/> from a resource in a given <see cref="Assembly"/>.
        /// </summary>
        /// <param name="a">Assembly that contains the stream resource.</param>
        /// <param name="name">Resource name (case insensitive).</param>
        /// <returns>The named resource as a <see cref="Stream"/>, or null
        /// if the resource could not be found.</returns>
        public static Stream GetStream(Assembly a, string name)
        {
            if (a != null)
            {
                // This search runs over raw manifest names without a cache and returns the first
                // suffix match in manifest order.
                name = name.ToLower();
                foreach (string id in a.GetManifestResourceNames())
                {
                    if (id.ToLower().EndsWith(name))
                    {
                        return a.GetManifestResourceStream(id);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Decodes an image that has been encoded as a Base64 string.
        /// </summary>
        /// <param name="data">Base64-encoded string containing the image.</param>
        /// <returns>The decoded image.</returns>
        public static Image DecodeImage(string data)
        {
            // Invalid Base64 throws FormatException, and bytes that are not an image make
            // Image.FromStream throw.
            byte[] bits = Convert.FromBase64String(data);
            // The stream stays open because the returned image reads from it for its lifetime.
            System.IO.MemoryStream ms = new System.IO.MemoryStream(bits);
            return Image.FromStream(ms);
        }

        // dictionary that remembers all resources per assembly
        static IDictionary _images = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
    }
}
