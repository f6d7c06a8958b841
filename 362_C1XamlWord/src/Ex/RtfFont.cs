// The document's font table: RtfFontCollection of RtfFont entries, each a font number, face name, character set,
// family, pitch and PANOSE number. No UWP part declares them (types.tsv); written from their callers
// (ElbeLioDocument.SetFont registers a font and numbers it, the reader's \f words look one up by number,
// the DOCX reader and writer's w:fonts part, text measuring) and from the RTF font table:
// {\fonttbl{\f0\fswiss\fcharset0\fprq2{\*\panose ...}Arial;}...}. The family, pitch and PANOSE come from the
// font's TrueType tables where the font reader (260's FontSubSet) has them; else from the face name.
using System;
using System.IO;
using System.Xml;
using C1.Util;

namespace C1.Xaml.Word.Objects
{
    /// <summary>
    /// An entry of the document's font table.
    /// </summary>
    public class RtfFont : RtfModelObject
    {
        string _name;
        string _falt;
        Font _font;
        byte _charSet;
        string _panose;
        string _family;
        bool? _fixedPitch;

        /// <summary>
        /// Initializes an entry for a font.
        /// </summary>
        public RtfFont(Font font)
        {
            if (font == null)
                throw new ArgumentNullException("font");
            _font = font;
            _name = font.Name;
            _charSet = font.GdiCharSet;
        }

        internal RtfFont()
        {
            _name = "";
        }

        /// <summary>Gets or sets the font's number in the table.</summary>
        public int Number { get; internal set; }

        /// <summary>Gets or sets the font's character set (the Windows charset number).</summary>
        public byte CharSet
        {
            get { return _charSet; }
            set { _charSet = value; }
        }

        /// <summary>Gets or sets the face name.</summary>
        public string Name
        {
            get { return _font != null ? _font.Name : (_name ?? ""); }
            set
            {
                _name = value;
                _font = null;
            }
        }

        /// <summary>Gets the face name as the table gives it.</summary>
        public string OriginalName
        {
            get { return string.IsNullOrEmpty(_name) ? Name : _name; }
        }

        /// <summary>Gets the font of this entry (12 points, regular, when none was given).</summary>
        public Font Font
        {
            get
            {
                if (_font == null)
                    _font = new Font(OriginalName, 12, RtfFontStyle.Regular) { GdiCharSet = _charSet };
                return _font;
            }
        }

        /// <summary>Gets or sets the family word of the table: nil, roman, swiss, modern, script, decor or tech.</summary>
        public string RtfFamily
        {
            get
            {
                if (string.IsNullOrEmpty(_family))
                    _family = GetFamily();
                return _family;
            }
            set { _family = value; }
        }

        /// <summary>Gets or sets the font's PANOSE number as 20 hexadecimal digits.</summary>
        public string RtfPanose
        {
            get
            {
                if (string.IsNullOrEmpty(_panose))
                {
                    var fss = GetFontSubSet(Font);
                    var panose = fss != null ? fss.Panose : null;
                    _panose = panose != null && panose.Length > 0
                        ? BitConverter.ToString(panose).Replace("-", "")
                        : "00000000000000000000";
                }
                return _panose;
            }
            set { _panose = value; }
        }

        /// <summary>Gets whether the font's characters are all of one width.</summary>
        public bool IsFixedPitch
        {
            get
            {
                if (_fixedPitch == null)
                {
                    var fss = GetFontSubSet(Font);
                    _fixedPitch = fss != null ? fss.IsFixedPitch : OriginalName.StartsWith("Courier", StringComparison.OrdinalIgnoreCase) ||
                        OriginalName.IndexOf("Mono", StringComparison.OrdinalIgnoreCase) >= 0 || OriginalName == "Consolas";
                }
                return _fixedPitch.Value;
            }
        }

        // The family from the font's tables (serif or sans serif, fixed pitch), else from well-known face names.
        string GetFamily()
        {
            var fss = GetFontSubSet(Font);
            if (fss != null)
            {
                if (fss.IsFixedPitch)
                    return "modern";
                return fss.IsSansSerif ? "swiss" : "roman";
            }
            string name = OriginalName;
            if (name.StartsWith("Times", StringComparison.OrdinalIgnoreCase) || name == "Cambria" || name == "Georgia")
                return "roman";
            if (name == "Arial" || name == "Calibri" || name == "Verdana" || name == "Tahoma" || name == "Segoe UI")
                return "swiss";
            if (IsFixedPitch)
                return "modern";
            if (name == "Symbol" || name.StartsWith("Wingdings", StringComparison.OrdinalIgnoreCase))
                return "tech";
            return "nil";
        }

        /// <summary>Gets whether a font has this entry's face name.</summary>
        internal bool Matches(Font font)
        {
            return font != null && string.Equals(OriginalName, font.Name, StringComparison.Ordinal);
        }

        /// <summary>Makes a font of this entry's face (with its own size and style) the entry's font.</summary>
        internal void SetFont(Font font)
        {
            if (!Matches(font))
                throw new ArgumentException("The font has another face name.", "font");
            _font = font;
        }

        /// <summary>Gets the face name under which a font stands in the table.</summary>
        internal static string GetFontName(Font font)
        {
            return font != null ? font.Name : string.Empty;
        }

        /// <summary>Gets the font reader's tables of a font, where it has them (embedded or loaded fonts).</summary>
        internal static FontSubSet GetFontSubSet(Font font)
        {
            if (font == null || string.IsNullOrEmpty(font.Name))
                return null;
            return FontSubSet.GetFontSubSet(font.Name, font.Bold, font.Italic) ??
                FontSubSet.GetFontSubSet(font.Name, false, false);
        }

        public static explicit operator Font(RtfFont font)
        {
            return font != null ? font.Font : null;
        }

        /// <summary>Reads an entry's group: {\fN\fswiss\fcharsetN{\*\panose ..}Name;}.</summary>
        internal override void Read(RtfReader reader)
        {
            // called at the entry's opening brace: its words stand one level deeper
            int depth = reader.Depth + 1;
            var name = new System.Text.StringBuilder();
            string inner = null;
            try
            {
                while (reader.Read(false))
                {
                    switch (reader.ElementType)
                    {
                        case RtfElementType.NumberAttribure:
                            var number = (RtfNumberElement)reader.Element;
                            switch (reader.Name)
                            {
                                case "f":
                                    Number = number.Number;
                                    break;
                                case "fcharset":
                                    reader.CharSet = _charSet = (byte)number.Number;
                                    break;
                            }
                            break;
                        case RtfElementType.NameAttribure:
                            string word = reader.Name;
                            if (word == "panose" || word == "falt")
                                inner = word;
                            else if (word.Length > 1 && word[0] == 'f' && reader.Depth == depth)
                                _family = word.Substring(1);
                            break;
                        case RtfElementType.TextAttribute:
                            string text = reader.Value;
                            if (inner == "panose")
                                _panose = text.Trim();
                            else if (inner == "falt")
                                _falt = text.Trim();
                            else if (reader.Depth == depth)
                                name.Append(text);
                            break;
                        case RtfElementType.OrdinaryGroup:
                        case RtfElementType.SpecificGroup:
                            var group = (RtfGroupElement)reader.Element;
                            if (group.Closed)
                            {
                                inner = null;
                                if (depth > reader.Depth)
                                {
                                    _name = name.ToString().Trim();
                                    _font = null;
                                    return;
                                }
                            }
                            break;
                    }
                }
            }
            finally
            {
                reader.CharSet = 0;
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteNumber("f", Number);
            writer.WriteName("f" + RtfFamily);
            writer.WriteNumber("fcharset", (int)_charSet);
            writer.WriteNumber("fprq", IsFixedPitch ? 1 : 2);
            writer.WriteStartSpecificGroup();
            writer.WriteName("panose");
            writer.WriteText(RtfPanose);
            writer.WriteEndGroup();
            writer.WriteText(OriginalName);
            if (!string.IsNullOrEmpty(_falt))
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("falt");
                writer.WriteText(_falt);
                writer.WriteEndGroup();
            }
            writer.WriteSemicolon();
            writer.WriteEndGroup();
        }




        internal override void Write(TextWriter writer)
        {
        }
    }

    /// <summary>
    /// The document's font table.
    /// </summary>
    public class RtfFontCollection : RtfCollection
    {
        internal RtfFontCollection(RtfInnerDocument owner)
            : base(owner)
        {
        }

        public new RtfFont this[int index]
        {
            get { return (RtfFont)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>Gets the entry of a font number; null when the table has none.</summary>
        public RtfFont GetFontByNumber(int number)
        {
            foreach (RtfFont font in List)
                if (font.Number == number)
                    return font;
            return null;
        }

        /// <summary>Gets the number of the entry with a font's face name; 0 (the default font) when none.</summary>
        public int GetNumberByFont(Font font)
        {
            int i = IndexOf(font);
            return i < 0 ? 0 : ((RtfFont)List[i]).Number;
        }

        /// <summary>Gets the index of the entry with a font's face name; -1 when none.</summary>
        public int IndexOf(Font font)
        {
            for (int i = 0; i < List.Count; i++)
                if (((RtfFont)List[i]).Matches(font))
                    return i;
            return -1;
        }

        /// <summary>Reads the font table group up to its end.</summary>
        internal override void Read(RtfReader reader)
        {
            ReadEntries(reader, r =>
            {
                var font = new RtfFont();
                font.Read(r);
                return font;
            });
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("fonttbl");
            foreach (RtfFont font in List)
                font.Write(writer);
            writer.WriteEndGroup();
        }





        public override RtfCollection Clone(RtfObject owner)
        {
            var fonts = new RtfFontCollection((RtfInnerDocument)owner);
            foreach (RtfFont font in List)
                fonts.Add(font.Clone());
            return fonts;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfFont))
                throw new ArgumentException("Collection for only RtfFont objects.");
            return base.OnValidate(obj);
        }
    }
}
