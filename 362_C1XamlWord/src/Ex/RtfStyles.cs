// The document's style sheet: RtfStyleCollection of paragraph, character, table and list styles. No UWP part
// declares them (types.tsv); written from their callers (the document's default styles, RtfParagraph's Style
// and WriteToText, RtfString's style checks, the DOCX reader and writer's w:styles part) and from the RTF
// style sheet: {\stylesheet{\s0 <paragraph and character format> Normal;}{\*\cs10\additive Default Paragraph
// Font;}{\*\ts11\tsrowd ... Normal Table;}...}. A style is found by its name (the DOCX style id) or by its RTF
// prefix and number ("s1", "cs10").
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Xaml.Word.Objects
{
    /// <summary>
    /// The styles of a document.
    /// </summary>
    public class RtfStyleCollection : RtfCollection
    {
        int _paragraphIds;
        int _otherIds;

        internal RtfStyleCollection(RtfInnerDocument owner)
            : base(owner)
        {
            InitIds();
        }

        void InitIds()
        {
            _paragraphIds = 0;
            _otherIds = 10;
        }

        /// <summary>Gets the style of a name, or of an RTF prefix and number; null when none.</summary>
        public RtfStyle this[string name]
        {
            get
            {
                if (string.IsNullOrEmpty(name))
                    return null;
                foreach (RtfStyle style in List)
                    if (style.Name == name)
                        return style;
                foreach (RtfStyle style in List)
                    if (style.Prefix + style.Id == name)
                        return style;
                return null;
            }
        }

        public new RtfStyle this[int index]
        {
            get { return (RtfStyle)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>Removes the styles; new ones are numbered from the start.</summary>
        public override void Clear()
        {
            base.Clear();
            InitIds();
        }

        /// <summary>Reads the style sheet group up to its end.</summary>
        internal override void Read(RtfReader reader)
        {
            ReadEntries(reader, r =>
            {
                // the style's first word tells its kind
                if (!r.Read(true, true))
                    return null;
                RtfStyle style;
                switch (r.Name)
                {
                    case "cs":
                        style = new RtfCharacterStyle(this);
                        break;
                    case "ts":
                        style = new RtfTableStyle(this);
                        break;
                    case "ds":
                    case "ls":
                        style = new RtfListStyle(this);
                        break;
                    default:
                        style = new RtfParagraphStyle(this);
                        break;
                }
                r.Repeat();
                style.Read(r);
                return style;
            });
            // \sbasedonN names a style by its number: resolved once all are read
            foreach (RtfStyle style in List)
                if (style.BaseId >= 0)
                    style.BaseStyle = FindById(style.BaseId);
        }

        RtfStyle FindById(int id)
        {
            foreach (RtfStyle style in List)
                if (style.Id == id)
                    return style;
            return null;
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("stylesheet");
            foreach (RtfStyle style in List)
                style.Write(writer);
            writer.WriteEndGroup();
        }





        internal override void BeforeWrite(ElbeLioDocument document)
        {
            foreach (RtfStyle style in List)
                style.BeforeWrite(document);
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var styles = new RtfStyleCollection((RtfInnerDocument)owner);
            foreach (RtfStyle style in List)
                styles.Add(style.Clone());
            return styles;
        }

        /// <summary>Numbers a new style: paragraph styles from 0, the others from 10.</summary>
        internal override bool OnValidate(RtfObject obj)
        {
            var style = obj as RtfStyle;
            if (style == null)
                throw new ArgumentException("Collection for only RTF style objects.");
            if (style.Id < 0)
                style.Id = style is RtfParagraphStyle && !(style is RtfTableStyle) ? _paragraphIds++ : _otherIds++;
            else if (style is RtfParagraphStyle && !(style is RtfTableStyle))
                _paragraphIds = Math.Max(_paragraphIds, style.Id + 1);
            else
                _otherIds = Math.Max(_otherIds, style.Id + 1);
            return base.OnValidate(obj);
        }
    }

    /// <summary>
    /// A style: its name, title, priority and the style it is based on.
    /// </summary>
    public abstract class RtfStyle : RtfModelObject
    {
        string _name;
        string _title;

        internal RtfStyle()
        {
            Id = BaseId = -1;
        }

        internal RtfStyle(RtfObject owner)
            : base(owner)
        {
            Id = BaseId = -1;
        }

        /// <summary>The RTF word that numbers the style (s, cs, ts, ds).</summary>
        internal abstract string Prefix { get; }

        /// <summary>Gets or sets the style's name (the DOCX style id).</summary>
        public string Name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }

        /// <summary>Gets or sets the style's display name (the name itself when none).</summary>
        public string Title
        {
            get { return string.IsNullOrEmpty(_title) ? Name : _title; }
            set { _title = value; }
        }

        /// <summary>Gets or sets the style's priority in the style lists.</summary>
        public int Priority { get; set; }

        /// <summary>Gets or sets the style this one is based on.</summary>
        public RtfStyle BaseStyle { get; set; }

        internal int Id { get; set; }

        internal int BaseId { get; set; }

        /// <summary>Reads a word of the style's own format; false for any other word.</summary>
        internal virtual bool ReadFormat(RtfReader reader)
        {
            return false;
        }

        /// <summary>Writes the style's own format.</summary>
        internal virtual void WriteFormat(RtfWriter writer)
        {
        }

        /// <summary>Reads a style entry from its first word to the end of its group.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            var name = new StringBuilder();
            while (reader.Read(false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NumberAttribure:
                    {
                        int number = ((RtfNumberElement)reader.Element).Number;
                        if (reader.Name == Prefix)
                            Id = number;
                        else if (reader.Name == "sbasedon")
                            BaseId = number;
                        else if (reader.Name == "spriority")
                            Priority = number;
                        else
                            ReadFormat(reader);
                        break;
                    }
                    case RtfElementType.NameAttribure:
                        ReadFormat(reader);
                        break;
                    case RtfElementType.TextAttribute:
                        if (reader.Depth == depth)
                            name.Append(reader.Value);
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (group.Closed && depth > reader.Depth)
                        {
                            Name = name.ToString().Trim();
                            return;
                        }
                        if (!group.Closed)
                            RtfContent.GroupIgnore(reader);
                        break;
                }
            }
            Name = name.ToString().Trim();
        }

        internal override void Write(RtfWriter writer)
        {
            if (Prefix == "s")
                writer.WriteStartGroup();
            else
                writer.WriteStartSpecificGroup();
            writer.WriteNumber(Prefix, Id);
            if (BaseStyle != null && BaseStyle.Id >= 0)
                writer.WriteNumber("sbasedon", BaseStyle.Id);
            if (Priority > 0)
                writer.WriteNumber("spriority", Priority);
            WriteFormat(writer);
            writer.WriteText(Name);
            writer.WriteSemicolon();
            writer.WriteEndGroup();
        }




        internal override void Write(TextWriter writer)
        {
        }
    }

    /// <summary>
    /// A paragraph style: the format of a paragraph and of its text.
    /// </summary>
    public class RtfParagraphStyle : RtfStyle
    {
        RtfParagraph _paragraph;
        RtfString _string;

        public RtfParagraphStyle()
        {
            InitFormat();
        }

        internal RtfParagraphStyle(RtfObject owner)
            : base(owner)
        {
            InitFormat();
        }

        void InitFormat()
        {
            _paragraph = new RtfParagraph(this);
            _string = new RtfString(_paragraph.Content);
            _paragraph.Content.Add(_string);
        }

        internal override string Prefix
        {
            get { return "s"; }
        }

        /// <summary>Gets the paragraph that holds the style's paragraph format.</summary>
        public RtfParagraph Paragraph
        {
            get { return _paragraph; }
        }

        /// <summary>Gets the run that holds the style's character format.</summary>
        public RtfString String
        {
            get { return _string; }
        }

        internal override bool ReadFormat(RtfReader reader)
        {
            if (_paragraph.ReadAttribure(reader) || _string.ReadAttribure(reader))
            {
                _string.Font = reader.Font;
                return true;
            }
            return false;
        }

        internal override void WriteFormat(RtfWriter writer)
        {
            _paragraph.WriteFormat(writer);
            _string.WriteFont(writer);
        }

        /// <summary>Writes a reference to this style with its format, where a paragraph of this style begins.</summary>
        internal void WriteToText(RtfWriter writer)
        {
            writer.WriteNumber(Prefix, Id < 0 ? 0 : Id);
            WriteFormat(writer);
        }

        public override RtfObject Clone()
        {
            var style = (RtfParagraphStyle)base.Clone();
            style._paragraph = (RtfParagraph)_paragraph.Clone();
            style._paragraph.Owner = style;
            style._string = new RtfString(style._paragraph.Content);
            style._string.Font = _string.Font;
            return style;
        }
    }

    /// <summary>
    /// A character style: the format of a run of text.
    /// </summary>
    public class RtfCharacterStyle : RtfStyle
    {
        RtfString _string;

        internal RtfCharacterStyle(RtfObject owner)
            : base(owner)
        {
            _string = new RtfString(this);
        }

        internal override string Prefix
        {
            get { return "cs"; }
        }

        /// <summary>Gets the run that holds the style's character format.</summary>
        public RtfString String
        {
            get { return _string; }
        }

        internal override bool ReadFormat(RtfReader reader)
        {
            if (reader.Name == "additive")
                return true;
            if (_string.ReadAttribure(reader))
            {
                _string.Font = reader.Font;
                return true;
            }
            return false;
        }

        internal override void WriteFormat(RtfWriter writer)
        {
            writer.WriteName("additive");
        }
    }

    /// <summary>
    /// A table style: the format of a table and of its cells.
    /// </summary>
    public class RtfTableStyle : RtfParagraphStyle
    {
        RtfTable _table;
        RtfCell _cell;

        internal RtfTableStyle(RtfObject owner)
            : base(owner)
        {
            _table = new RtfTable(this);
            var row = new RtfRow(_table.Rows);
            _table.Rows.Add(row);
            _cell = new RtfCell(row.Cells);
            row.Cells.Add(_cell);
        }

        internal override string Prefix
        {
            get { return "ts"; }
        }

        /// <summary>Gets the table that holds the style's table format (borders, indent).</summary>
        public RtfTable Table
        {
            get { return _table; }
        }

        /// <summary>Gets the cell that holds the style's cell format (padding).</summary>
        public RtfCell Cell
        {
            get { return _cell; }
        }

        internal override bool ReadFormat(RtfReader reader)
        {
            var number = reader.Element as RtfNumberElement;
            switch (reader.Name)
            {
                case "tsrowd":
                    return true;
                case "tscellpaddl":
                    if (number != null) _cell.LeftPadding = number.Number / 20f;
                    return true;
                case "tscellpaddr":
                    if (number != null) _cell.RightPadding = number.Number / 20f;
                    return true;
                case "tscellpaddt":
                    if (number != null) _cell.TopPadding = number.Number / 20f;
                    return true;
                case "tscellpaddb":
                    if (number != null) _cell.BottomPadding = number.Number / 20f;
                    return true;
                case "tsbrdrt":
                case "tsbrdrl":
                case "tsbrdrb":
                case "tsbrdrr":
                case "tsbrdrh":
                case "tsbrdrv":
                    _table.ReadBorder(reader, reader.Name);
                    return true;
            }
            return base.ReadFormat(reader);
        }

        internal override void WriteFormat(RtfWriter writer)
        {
            writer.WriteName("tsrowd");
            WritePadding(writer, "tscellpaddl", _cell.LeftPadding);
            WritePadding(writer, "tscellpaddr", _cell.RightPadding);
            WritePadding(writer, "tscellpaddt", _cell.TopPadding);
            WritePadding(writer, "tscellpaddb", _cell.BottomPadding);
            _table.WriteBorder(writer, "tsbrdrt");
            _table.WriteBorder(writer, "tsbrdrl");
            _table.WriteBorder(writer, "tsbrdrb");
            _table.WriteBorder(writer, "tsbrdrr");
            _table.WriteBorder(writer, "tsbrdrh");
            _table.WriteBorder(writer, "tsbrdrv");
            base.WriteFormat(writer);
        }

        static void WritePadding(RtfWriter writer, string name, float padding)
        {
            if (padding > 0)
                writer.WriteNumber(name, padding);
        }
    }

    /// <summary>
    /// A list style.
    /// </summary>
    public class RtfListStyle : RtfStyle
    {
        internal RtfListStyle(RtfObject owner)
            : base(owner)
        {
        }

        internal override string Prefix
        {
            get { return "ds"; }
        }
    }
}
