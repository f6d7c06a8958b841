/*
 * Supplies font data for the built-in fonts from zip archives embedded as assembly resources.
 * GetFontSubSet maps a font name and style to one archive. It returns a shared instance cached
 * through FontSubSet by FontKey, creating it on the first request. GetFontTableStream later
 * extracts a named table from that archive into memory.
 */
using System;
using System.Reflection;
using System.IO;
using C1.Zip;
using C1.Util;

namespace C1.Xaml.Pdf
{
	internal class XamlFontSubSet : FontSubSet
	{
		private string _fontResource;

		protected XamlFontSubSet(string fontResource)
		{
			// _fontResource is assigned before Init() because GetFontTableStream returns null
			// while it is empty.
			_fontResource = fontResource;

			Init();
			_fontKey = new FontKey(FontFamilyName, CoreFontBold, CoreFontItalic);
		}

        public static FontSubSet GetFontSubSet(Font font)
        {
            return GetFontSubSet(font.Name, font.Bold, font.Italic);
        }

        public static FontSubSet GetFontSubSet(string fontName, bool bold, bool italic)
        {
            // Each font family spans four built-in indices, one per style, and all four share a
            // single archive.
            int index = FontSubSet.GetBuiltInIndex(fontName, bold, italic, false, false, false);
            string resName;
            if (index == 13) // Wingdings
                resName = "wingdings";
            else if (index == 12) // Symbol
                resName = "symbol";
            else if (index >= 8 && index < 12) // Times Roman
                resName = "times";
            else if (index >= 4 && index < 8) // Helvetica
                resName = "arial";
            else if (index >= 0 && index < 4) // Courier
                resName = "courier";
            else
                return null;
            resName += ".zip";

			string resource = string.Empty;
			// The first manifest resource whose name ends with the archive name is used. Without
			// one, the font is not supported and null is returned.
			var names = typeof(XamlFontSubSet).GetTypeInfo().Assembly.GetManifestResourceNames();
			for (var i = 0; i < names.Length; i++)
			{
				if (names[i].EndsWith(resName))
				{
					resource = names[i];
					break;
				}
			}

			if (string.IsNullOrEmpty(resource))
				return null;

            // The cache key uses the requested name and style, so later calls with the same
            // arguments reuse this instance.
            FontKey fontKey = new FontKey(fontName, bold, italic);
            FontSubSet fic = FontSubSet.GetFontSubSet(fontKey);
			if (fic == null)
			{
				fic = new XamlFontSubSet(resource);
				FontSubSet.SetFontSubSet(fontKey, fic);
			}

			return fic;
		}

		/// <summary>
		/// Reopens the resource and the archive on every call. The entry is copied into a
		/// MemoryStream, so the result stays readable after both are disposed. Returns null when no
		/// resource is set or the archive has no entry by that name.
		/// </summary>
		public override Stream GetFontTableStream(string name)
		{
			if (string.IsNullOrEmpty(_fontResource))
				return null;

			using (Stream s = typeof(XamlFontSubSet).GetTypeInfo().Assembly.GetManifestResourceStream(_fontResource))
			using (C1ZipFile zipIn = new C1ZipFile(s))
			{
				if (zipIn.Entries.Contains(name))
				{
					C1ZipEntry zipEntry = zipIn.Entries[name];
					byte[] buffer = new byte[zipEntry.SizeUncompressed];
					using (Stream sIn = zipEntry.OpenReader())
					{
						// A single Read may return fewer bytes than requested, so reading repeats
						// until the buffer is full or the stream ends.
						int read, offset = 0;
						while (offset < buffer.Length && (read = sIn.Read(buffer, offset, buffer.Length - offset)) > 0)
							offset += read;
					}
					return new MemoryStream(buffer);
				}
			}
			return null;
		}
	}
}
