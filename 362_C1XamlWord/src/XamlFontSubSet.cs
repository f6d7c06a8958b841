/*
 * Maps a Font to one built-in family and finds the assembly resource whose name ends with that
 * family's zip name. It caches one subset for each name, bold and italic key through the base
 * FontSubSet store. GetFontTableStream later unzips a named entry from that resource into memory.
 */
using System;
using System.IO;
using System.Reflection;
using C1.Util;
using C1.Zip;

namespace C1.Xaml.Word
{
    internal class XamlFontSubSet : FontSubSet
    {
        string _fontResource;

        protected XamlFontSubSet(string fontResource)
        {
            _fontResource = fontResource;
            Init();
            _fontKey = new FontKey(this.FontFamilyName, CoreFontBold, CoreFontItalic);
        }

        public static FontSubSet GetFontSubSet(Font font)
        {
            int id = GetBuiltInIndex(font.Name, font.Bold, font.Italic, false, false, false);
            string fontName;
            // Ids 0 to 3 map to courier, 4 to 7 to arial, 8 to 11 to times, 12 to symbol and 13 to
            // wingdings. Any other id, negative ones included, falls back to times.
            if (id == 13) // wingdings
                fontName = "wingdings";
            else if (id == 12) // symbol
                fontName = "symbol";
            else if (8 <= id && id < 12) // times
                fontName = "times";
            else if (4 <= id && id < 8) // arial
                fontName = "arial";
            else if (0 <= id && id < 4) // courier
                fontName = "courier";
            else // default
                fontName = "times";
            fontName = fontName + ".zip";

            string resName = string.Empty;
            foreach (string resourceName in typeof(ElbeLioDocument).GetTypeInfo().Assembly.GetManifestResourceNames())
                if (resourceName.EndsWith(fontName))
                {
                    resName = resourceName;
                    break;
                }

            // If no resource name ends with the zip name, no subset is created and null is
            // returned.
            if (string.IsNullOrEmpty(resName))
                return null;

             // The cache key uses the requested font name, not the family, so two names that map
             // to the same zip get separate subsets.
             FontKey fk = new FontKey(font.Name, font.Bold, font.Italic);
             FontSubSet fss = FontSubSet.GetFontSubSet(fk);
             if (fss == null)
             {
                 fss = new XamlFontSubSet(resName);
                 FontSubSet.SetFontSubSet(fk, fss);
             }
            return fss;
        }

        public override Stream GetFontTableStream(string name)
        {
            if (string.IsNullOrEmpty(_fontResource))
                return null;

            using (Stream stream = typeof(ElbeLioDocument).GetTypeInfo().Assembly.GetManifestResourceStream(_fontResource))
            using (C1ZipFile zip = new C1ZipFile(stream))
                if (zip.Entries.Contains(name))
                {
                    C1ZipEntry entry = zip.Entries[name];
                    byte[] bytes = new byte[entry.SizeUncompressed];
                    using (Stream fontStream = entry.OpenReader())
                    {
                        int read, offset = 0;
                        // Read may return fewer bytes than asked for, so the loop repeats until
                        // the buffer is full or the stream ends.
                        while (offset < bytes.Length && (read = fontStream.Read(bytes, offset, bytes.Length - offset)) > 0)
                            offset += read;
                    }
                    // The bytes are copied into a MemoryStream so the result stays usable after
                    // the zip and resource streams are disposed.
                    return new MemoryStream(bytes);
                }

            return null;
        }
    }
}
