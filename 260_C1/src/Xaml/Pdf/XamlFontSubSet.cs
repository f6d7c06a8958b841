/*
 * Supplies font tables for a fixed set of built-in fonts from zip archives embedded in the
 * assembly. GetFontSubSet maps the built-in index to an archive, locates its manifest resource and
 * returns a subset cached per name and style, creating and registering one on first use. Each
 * table request reopens the archive and returns the entry named after the table, fully read into
 * memory.
 */
namespace C1.Xaml.Pdf
{
    using C1.Util;
    using System;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Reflection;
    using Windows.Storage;

    internal class XamlFontSubSet : FontSubSet
    {
        #region ** Constructor
        private string _fontResource;
        
        protected XamlFontSubSet(string fontResource)
        {
            // Stored before Init so that any table lookups made during base initialization can
            // find the archive.
            _fontResource = fontResource;
            Init();
            _fontKey = new FontKey(FontFamilyName, CoreFontBold, CoreFontItalic);
        }
        #endregion

        #region ** Factory method
        public static FontSubSet GetFontSubSet(Font font)
        {
            string fontResource;
            int builtInIndex = GetBuiltInIndex(font.Name, font.Bold, font.Italic, false, false, false);
            // Indexes map in groups: 0–3 courier, 4–7 arial, 8–11 times, 12 symbol and 13
            // wingdings. Any other index has no embedded data and yields null.
            if (builtInIndex==13)
            {
                fontResource = "wingdings";
            }
            else if (builtInIndex == 12)
            {
                fontResource = "symbol";
            }
            else if ((builtInIndex >= 8) && (builtInIndex < 12))
            {
                fontResource = "times";
            }
            else if ((builtInIndex >= 4) && (builtInIndex < 8))
            {
                fontResource = "arial";
            }
            else if ((builtInIndex >= 0) && (builtInIndex < 4))
            {
                fontResource = "courier";
            }
            else
            {
                return null;
            }
            fontResource += ".zip";
            string resourceName = string.Empty;
            Assembly assembly = typeof(TorveRexDocument).GetTypeInfo().Assembly;

            foreach (string name in assembly.GetManifestResourceNames())
            {
                // Uses the first manifest resource whose name ends with the archive file name, so
                // the resource prefix does not need to be known.
                if (name.EndsWith(fontResource))
                {
                    resourceName = name;
                    break;
                }
            }
            if (string.IsNullOrEmpty(resourceName))
            {
                return null;
            }
            var fontKey = new FontKey(font.Name, font.Bold, font.Italic);
            // Subsets are cached by name plus bold and italic, so repeat requests share one
            // instance.
            FontSubSet result = FontSubSet.GetFontSubSet(fontKey);
            if (result == null)
            {
                result = new XamlFontSubSet(resourceName);
                FontSubSet.SetFontSubSet(fontKey, result);
            }
            return result;
        }
        #endregion
        
        public override Stream GetFontTableStream(string name)
        {
            if (string.IsNullOrEmpty(_fontResource))
            {
                return null;
            }
            Assembly assembly = typeof(TorveRexDocument).GetTypeInfo().Assembly;

            using (Stream resStream = assembly.GetManifestResourceStream(_fontResource))
            {
                using (C1.C1Zip.C1ZipFile zip = new C1.C1Zip.C1ZipFile(resStream))
                {
                    if (zip.Entries.Contains(name))
                    {
                        var entry = zip.Entries[name];
                        // The buffer is sized from the uncompressed length. Read may return fewer
                        // bytes than asked, so the loop continues until the buffer is full or the
                        // stream ends; any unread tail stays zero.
                        byte[] data = new byte[entry.SizeUncompressed];
                        using (Stream strm = entry.OpenReader())
                        {
                            int offset = 0;
                            while (offset < data.Length)
                            {
                                int read = strm.Read(data, offset, data.Length - offset);
                                if (read <= 0)
                                {
                                    break;
                                }
                                offset += read;
                            }
                        }

                        // A new stream owned by the caller; the zip and resource stream are closed
                        // on return.
                        return new MemoryStream(data);
                    }
                }
            }
            return null;
        }
    }
}
