/*
 * Wraps a DirectWrite font face as a FontSubSet and caches one instance per face and mode.
 * GetFontSubSet builds a key from the face's metrics and native pointer, and returns the cached
 * instance if there is one. Otherwise it creates an instance, and ReadTables copies a fixed list
 * of font tables into memory, calls Init, then drops the face reference. GetFontTableStream later
 * serves those stored bytes as streams. The cache is static and shared, and the lock guards it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C1.FenleVel;
using C1.Util;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using Windows.UI;
using Windows.UI.Xaml.Media;


namespace C1.Xaml.Document.Util
{
    internal class DXFontSubSet : FontSubSet
    {
        /// <summary>
        /// Table names read when glyphs are not requested.
        /// </summary>
        static private readonly string[] s_tableNamesInfo = new string[] { "OS/2", "head", "hhea", "post", "name" };

        /// <summary>
        /// Keyed by the string built in GetFontSubSet, so each face is read once per glyph mode.
        /// </summary>
        static Dictionary<string, FontSubSet> _cache = new Dictionary<string, FontSubSet>();

        FontFace _fontFace;
        /// <summary>
        /// Maps table name to its bytes; a null value means the font had no such table or it was
        /// empty.
        /// </summary>
        Dictionary<string, byte[]> _tables;
        bool _readGlyphs;

        protected DXFontSubSet(FontFace fontFace) 
        {
            _tables = new Dictionary<string, byte[]>();
            _fontFace = fontFace;
        }

        protected override void Init()
        {
            base.Init();
            FontKey = new FontKey(FontFamilyName, CoreFontBold, CoreFontItalic);
        }

        public static FontSubSet GetFontSubSet(FontFace fontFace, bool readGlyphs)
        {
            if (fontFace == null || fontFace.IsDisposed)
            {
                throw new ArgumentNullException("fontFace");
            }

            FontMetrics fontMetrics = fontFace.Metrics;
            var s = new System.Text.StringBuilder(50);
            // Each metric is written as at least four hex digits, so DesignUnitsPerEm 2048 becomes
            // "0800". The pointer adds at least eight more.
            s.AppendFormat("{0:x4}", fontMetrics.Ascent);
            s.AppendFormat("{0:x4}", fontMetrics.CapHeight);
            s.AppendFormat("{0:x4}", fontMetrics.Descent);
            s.AppendFormat("{0:x4}", fontMetrics.DesignUnitsPerEm);
            s.AppendFormat("{0:x4}", fontMetrics.LineGap);
            s.AppendFormat("{0:x4}", fontMetrics.StrikethroughPosition);
            s.AppendFormat("{0:x4}", fontMetrics.StrikethroughThickness);
            s.AppendFormat("{0:x4}", fontMetrics.UnderlinePosition);
            s.AppendFormat("{0:x4}", fontMetrics.UnderlineThickness);
            s.AppendFormat("{0:x4}", fontMetrics.XHeight);
            s.AppendFormat("{0:x8}", fontFace.NativePointer.ToInt64());
            if (!readGlyphs)
            {
                // Keeps no-glyph and glyph instances of the same face under separate keys.
                s.Append("NG");
            }
            var key = s.ToString();
            // The check, the read and the add all run under one lock, so two threads cannot both
            // create and add the same key.
            lock (typeof(FontSubSet))
            {
                if (_cache.ContainsKey(key))
                {
                    return _cache[key];
                }

                var temp = new DXFontSubSet(fontFace);
                temp.ReadTables(readGlyphs);

                if (readGlyphs)
                {
                    SetFontSubSet(temp);
                }

                _cache.Add(key, temp);
                return temp;
            }
        }

        public override Stream GetFontTableStream(string name)
        {
            if (_tables.ContainsKey(name))
            {
                var b = _tables[name];
                if (b != null)
                {
                    return new MemoryStream(b);
                }

                // The name was looked up earlier and found missing, so the font is not queried
                // again.
                return null;
            }
            else
            {
                if (_readGlyphs)
                {
                    if (_fontFace == null || _fontFace.IsDisposed)
                    {
                        return null;
                    }

                    var tag = MakeOpenTypeTag(name);
                    IntPtr context;
                    DataPointer ptr;
                    if (_fontFace.TryGetFontTable(tag, out ptr, out context))
                    {
                        if (ptr.Size > 0)
                        {
                            return ptr.ToDataStream();
                        }
                    }
                }

                return null;
            }
        }

        void ReadTables(bool readGlyphs)
        {
            _readGlyphs = readGlyphs;
            var names = readGlyphs ? FontBuilder.s_tableNamesCMap : s_tableNamesInfo;
            foreach (var name in names)
            {
                _tables.Add(name, ReadTable(name));
            }
            // Init runs once every table is stored and before the face reference is cleared.
            Init();

            _fontFace = null;
        }

        byte[] ReadTable(string name)
        {
            var tag = MakeOpenTypeTag(name);
            IntPtr context;
            DataPointer ptr;
            Stream stream = null;
            // A missing table and a zero-size table both give null.
            if (_fontFace.TryGetFontTable(tag, out ptr, out context))
            {
                if (ptr.Size > 0)
                {
                    stream = ptr.ToDataStream();
                }
            }
            if (stream == null)
            {
                return null;
            }

            using (stream)
            {
                using (var reader = new BigEndianBinaryReader(stream))
                {
                    var buffer = new byte[stream.Length];
                    // Reads the table in one call into a buffer sized to the stream length.
                    stream.Read(buffer, 0, buffer.Length);
                    return buffer;
                }
            }
        }

        internal static int MakeOpenTypeTag(string tag)
        {
            if (tag.Length != 4)
            {
                throw new ArgumentException();
            }
            return MakeOpenTypeTag(tag[0], tag[1], tag[2], tag[3]);
        }

        internal static int MakeOpenTypeTag(char a, char b, char c, char d)
        {
            // Packs the first character into the low byte, so "head" gives 0x64616568.
            return ((d << 24) | (c << 16) | (b << 8) | a);
        }
    }

    
}
