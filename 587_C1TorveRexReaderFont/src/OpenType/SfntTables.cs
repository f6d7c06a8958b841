// The sfnt tables that OpenTypeSourceParser (FontSourceParser.cs) reads and 014's font file records lack: maxp, name
// and post (014's reader names them iz, je and jg, in no part). The head, hhea, hmtx, loca, glyf and cmap tables are
// 014's records (OpenTypeFotnHeaderTable, OpenTypeHorizontalHeaderTable, OpenTypeHoriMetricsTable,
// OpenTypeIndexToLocationTable, OpenTypeGlyphTable, SfntFont). Written from the parser's and PdfFont's calls, each with
// the members those callers use, reading the tables as the OpenType specification lays them out, on 014's BinaryRecord
// and FontDataReader.
using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font.OpenType
{
    /// <summary>
    /// Maximum profile: the number of glyphs.
    /// </summary>
    internal class MaxpTable : BinaryRecord
    {
        public ushort NumGlyphs { get; set; }

        public override void Read(FontDataReader reader)
        {
            reader.ReadFixed();              // version
            NumGlyphs = reader.ReadUInt16();
        }
    }

    /// <summary>
    /// The naming table's records (family, style, full name…), read as strings.
    /// </summary>
    internal class NameTable : BinaryRecord
    {
        readonly Dictionary<ushort, string> _names = new Dictionary<ushort, string>();

        public ushort Format { get; private set; }

        public static NameTable CreateInstance(FontDataReader reader)
        {
            return new NameTable();
        }

        public string GetName(ushort nameID)
        {
            string name;
            return _names.TryGetValue(nameID, out name) ? name : null;
        }

        public override void Read(FontDataReader reader)
        {
            long start = reader.Position;
            Format = reader.ReadUInt16();
            ushort count = reader.ReadUInt16();
            ushort storage = reader.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                reader.Position = start + 6 + i * 12;
                ushort platform = reader.ReadUInt16(), encoding = reader.ReadUInt16(), language = reader.ReadUInt16();
                ushort nameID = reader.ReadUInt16(), length = reader.ReadUInt16(), offset = reader.ReadUInt16();
                reader.Position = start + storage + offset;
                byte[] data = reader.ReadBytes(length);
                string text = platform == (ushort)CmapPlatform.Macintosh
                    ? System.Text.Encoding.ASCII.GetString(data)
                    : System.Text.Encoding.BigEndianUnicode.GetString(data);
                if (!_names.ContainsKey(nameID) || platform == (ushort)CmapPlatform.Microsoft)
                    _names[nameID] = text;
            }
        }
    }

    /// <summary>
    /// PostScript information: the glyph names of formats 1 and 2.
    /// </summary>
    internal class PostTable : BinaryRecord
    {
        readonly Dictionary<string, ushort> _glyphIds = new Dictionary<string, ushort>();
        readonly float _version;

        PostTable(float version)
        {
            _version = version;
        }

        public float Version { get { return _version; } }

        /// <summary>
        /// Reads the version at the table's start and leaves the reader there; null for a version without names.
        /// </summary>
        public static PostTable CreateInstance(FontDataReader reader)
        {
            long start = reader.Position;
            float version = reader.ReadFixed();
            reader.Position = start;
            return version == 1f || version == 2f || version == 3f ? new PostTable(version) : null;
        }

        public ushort GetGlyphIdByName(string name)
        {
            ushort id;
            return name != null && _glyphIds.TryGetValue(name, out id) ? id : (ushort)0;
        }

        public override void Read(FontDataReader reader)
        {
            reader.Position += 32;            // version … maxMemType1
            if (_version == 1f)
            {
                for (ushort i = 0; i < MacGlyphNames.Length; i++)
                    _glyphIds[MacGlyphNames[i]] = i;
            }
            else if (_version == 2f)
            {
                ushort numGlyphs = reader.ReadUInt16();
                var indexes = new ushort[numGlyphs];
                for (int i = 0; i < numGlyphs; i++)
                    indexes[i] = reader.ReadUInt16();
                int needed = 0;             // the names past the standard ones that the indexes use, and no more
                foreach (var index in indexes)
                    needed = System.Math.Max(needed, index - MacGlyphNames.Length + 1);
                var extra = new List<string>();
                while (!reader.IsAtEnd && extra.Count < needed)
                {
                    int length = reader.ReadByte();
                    extra.Add(System.Text.Encoding.ASCII.GetString(reader.ReadBytes(length)));
                }
                for (ushort g = 0; g < numGlyphs; g++)
                {
                    int index = indexes[g];
                    string name = index < MacGlyphNames.Length ? MacGlyphNames[index]
                        : index - MacGlyphNames.Length < extra.Count ? extra[index - MacGlyphNames.Length] : null;
                    if (name != null && !_glyphIds.ContainsKey(name))
                        _glyphIds[name] = g;
                }
            }
        }

        // The 258 standard Macintosh glyph names, in the order the post table's format 1 and 2 index them.
        internal static readonly string[] MacGlyphNames = (
            ".notdef .null nonmarkingreturn space exclam quotedbl numbersign dollar percent ampersand quotesingle " +
            "parenleft parenright asterisk plus comma hyphen period slash zero one two three four five six seven eight " +
            "nine colon semicolon less equal greater question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z " +
            "bracketleft backslash bracketright asciicircum underscore grave a b c d e f g h i j k l m n o p q r s t u v " +
            "w x y z braceleft bar braceright asciitilde Adieresis Aring Ccedilla Eacute Ntilde Odieresis Udieresis " +
            "aacute agrave acircumflex adieresis atilde aring ccedilla eacute egrave ecircumflex edieresis iacute igrave " +
            "icircumflex idieresis ntilde oacute ograve ocircumflex odieresis otilde uacute ugrave ucircumflex udieresis " +
            "dagger degree cent sterling section bullet paragraph germandbls registered copyright trademark acute " +
            "dieresis notequal AE Oslash infinity plusminus lessequal greaterequal yen mu partialdiff summation product " +
            "pi integral ordfeminine ordmasculine Omega ae oslash questiondown exclamdown logicalnot radical florin " +
            "approxequal Delta guillemotleft guillemotright ellipsis nonbreakingspace Agrave Atilde Otilde OE oe endash " +
            "emdash quotedblleft quotedblright quoteleft quoteright divide lozenge ydieresis Ydieresis fraction currency " +
            "guilsinglleft guilsinglright fi fl daggerdbl periodcentered quotesinglbase quotedblbase perthousand " +
            "Acircumflex Ecircumflex Aacute Edieresis Egrave Iacute Icircumflex Idieresis Igrave Oacute Ocircumflex " +
            "apple Ograve Uacute Ucircumflex Ugrave dotlessi circumflex tilde macron breve dotaccent ring cedilla " +
            "hungarumlaut ogonek caron Lslash lslash Scaron scaron Zcaron zcaron brokenbar Eth eth Yacute yacute Thorn " +
            "thorn minus multiply onesuperior twosuperior threesuperior onehalf onequarter threequarters franc Gbreve " +
            "gbreve Idotaccent Scedilla scedilla Cacute cacute Ccaron ccaron dcroat").Split(' ');
    }
}
