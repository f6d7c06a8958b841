using System.Collections;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System;

namespace C1.Framework
{
    /// <summary>
    /// Utility class providing methods for loading resource from assembly.
    /// </summary>
	[Serializable]
    public class ResourceLoader
    {
        /// <summary>
        /// Cache keyed by assembly full name, compared without regard to case; each assembly is
        /// scanned once per process and reused afterwards.
        /// </summary>
        private static IDictionary _assemblyResources = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Gets <see cref="IDictionary"/> containing all images 
        /// embedded in the calling (entry) assembly.
        /// </summary>
        /// <returns>IDictionary with images, mapped by name</returns>
        public static IDictionary GetImages()
        {
            return GetImages(Assembly.GetEntryAssembly());
        }

        /// <summary>
        /// Gets <see cref="IDictionary"/> containing all images
        /// embedded in the specified assembly.
        /// </summary>
        /// <returns>IDictionary with images, mapped by name, or null.</returns>
        public static IDictionary GetImages(Assembly assembly)
        {
            if (assembly == null) return null;

            // A cached dictionary is returned as the same instance, so changes made by a caller
            // are seen by every later caller.
            IDictionary images = (IDictionary)_assemblyResources[assembly.FullName];
            if (images != null) return images;

            images = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                // Compiled .resources files are opened and only their Image entries are kept;
                // unreadable ones are skipped silently by the empty catch.
                if (resourceName.EndsWith("resources"))
                {
                    try
                    {
                        ResourceReader reader = new ResourceReader(assembly.GetManifestResourceStream(resourceName));
                        foreach (DictionaryEntry entry in reader)
                        {
                            // Entries from .resources are stored under their resource key, not
                            // under the manifest name.
                            if (entry.Value is Image)
                                images[entry.Key] = entry.Value;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    string lowerName = resourceName.ToLower();
                    bool isImageFile = lowerName.EndsWith(".bmp") || lowerName.EndsWith(".png")
                        || lowerName.EndsWith(".gif") || lowerName.EndsWith(".jpg")
                        || lowerName.EndsWith(".jpeg") || lowerName.EndsWith(".emf")
                        || lowerName.EndsWith(".wmf");
                    // A loose image file is stored under its full manifest name; a decoding
                    // failure here is not caught and stops the scan, leaving nothing cached.
                    if (isImageFile)
                        images[resourceName] = Image.FromStream(assembly.GetManifestResourceStream(resourceName));
                }
            }
            _assemblyResources[assembly.FullName] = images;
            return images;
        }

        /// <summary>
        /// Gets an embedded image by name, looking in the entry assembly,
        /// the calling assembly and the assemblies of the active controls.
        /// </summary>
        /// <returns>The image, or null if not found.</returns>
        public static Image GetImage(string name)
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            Assembly callingAssembly = null;

            Image image = GetImage(entryAssembly, name);
            if (image == null)
            {
                // The calling assembly is looked up only when the entry assembly has no match; for
                // a call from inside this library it is the library itself.
                callingAssembly = Assembly.GetCallingAssembly();
                image = GetImage(callingAssembly, name);
            }
            if (image == null)
            {
                IContainerControl container = Form.ActiveForm;
                // The chain of active controls is walked down from the active form, and only the
                // first control from an assembly other than the two already tried is searched.
                while (container != null && container.ActiveControl != null)
                {
                    Control active = container.ActiveControl;
                    Assembly controlAssembly = active.GetType().Assembly;
                    if (controlAssembly != entryAssembly && controlAssembly != callingAssembly)
                    {
                        image = GetImage(controlAssembly, name);
                        break;
                    }
                    container = active as IContainerControl;
                }
            }
            return image;
        }

        /// <summary>
        /// Gets an image embedded in the specified assembly by name.
        /// </summary>
        /// <returns>The image, or null if not found.</returns>
        public static Image GetImage(Assembly assembly, string name)
        {
            IDictionary images = GetImages(assembly);
            if (images == null) return null;

            // An exact key is tried first, ignoring case because of the dictionary comparer.
            Image image = images[name] as Image;
            if (image != null) return image;

            // Otherwise the first key ending with the name wins, so "open.png" can match
            // "Icons.FileOpen.png"; with duplicates, hashtable order decides.
            name = name.ToLower();
            foreach (string key in images.Keys)
            {
                if (key.ToLower().EndsWith(name))
                    return images[key] as Image;
            }
            return null;
        }

        /// <summary>
        /// Gets a stream of a resource embedded in the entry
        /// or the calling assembly.
        /// </summary>
        /// <returns>The resource stream, or null if not found.</returns>
        public static Stream GetStream(string name)
        {
            Stream stream = GetStream(Assembly.GetEntryAssembly(), name);
            if (stream == null)
                stream = GetStream(Assembly.GetCallingAssembly(), name);
            return stream;
        }

        /// <summary>
        /// Gets a stream of a resource embedded in the specified assembly.
        /// </summary>
        /// <returns>The resource stream, or null if not found.</returns>
        public static Stream GetStream(Assembly assembly, string name)
        {
            if (assembly == null) return null;

            // Matching is on the end of the name, ignoring case, in manifest order; the caller
            // owns and must dispose the returned stream.
            name = name.ToLower();
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                if (resourceName.ToLower().EndsWith(name))
                    return assembly.GetManifestResourceStream(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Creates an image from a Base64 encoded string.
        /// </summary>
        /// <returns>The decoded image.</returns>
        public static Image DecodeImage(string data)
        {
            // Throws FormatException on text that is not Base64.
            // The stream is left open; GDI+ may need it for later use of the image.
            return Image.FromStream(new MemoryStream(Convert.FromBase64String(data)));
        }
    }
}
