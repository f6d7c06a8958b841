// The document's lists: RtfListTable of list templates (RtfListTemplate, one per \list), each of up to nine
// levels (RtfListLevel: number format, start, level text, indents and the text's font), and RtfListText, the
// number or bullet at the head of a list paragraph. No UWP part declares them (types.tsv); written from their
// callers (ElbeLioDocument.GetListTemplate and AddListTexts, RtfParagraph's list checks, RtfContent's \listtext,
// the DOCX reader and writer's numbering part) and from the RTF list table:
// {\*\listtable{\list\listtemplateidN\listhybrid{\listlevel\levelnfcN\leveljcN\levelfollowN\levelstartatN
// {\leveltext\'02\'00.;}{\levelnumbers\'01;}\fi\li}...\listidN}}, the paragraphs' {\listtext ...}\lsN\ilvlN.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Xaml.Word.Objects
{
    /// <summary>
    /// A level of a list: its number format, start, the text that its numbers are written with, the indents of its
    /// paragraphs and the font of its numbers.
    /// </summary>
    public class RtfListLevel : RtfModelObject
    {
        string _text;
        string _numbers;
        RtfParagraph _paragraph;

        internal RtfListLevel(RtfListTemplate owner)
            : base(owner)
        {
            _paragraph = new RtfParagraph(this);
            _paragraph.Add(new RtfString(_paragraph.Content));
            ListType = owner != null ? owner.ListType : RtfListType.ArabicNumeral;
            StartAt = 1;
        }

        /// <summary>Gets the level's number (1 to 9).</summary>
        public int Level { get; internal set; }

        /// <summary>Gets or sets the first number of the level.</summary>
        public int StartAt { get; set; }

        /// <summary>Gets or sets the number format.</summary>
        public RtfListType ListType { get; set; }

        /// <summary>Gets or sets what follows the number: a tab, a space or nothing.</summary>
        public RtfListLevelChar LevelChar { get; set; }

        /// <summary>Gets or sets the alignment of the number.</summary>
        public RtfHorizontalAlignment Alignment { get; set; }

        /// <summary>
        /// Gets or sets the level's text: literal characters and placeholders %1 to %9 for the numbers of the levels
        /// (in RTF, characters below 32 stand for them).
        /// </summary>
        public string LevelText
        {
            get { return _text ?? string.Empty; }
            set { _text = value; }
        }

        /// <summary>Gets or sets the levels whose numbers the text shows.</summary>
        public int[] LevelNumbers
        {
            get
            {
                var s = _numbers ?? string.Empty;
                var numbers = new int[s.Length];
                for (int i = 0; i < s.Length; i++)
                    numbers[i] = s[i];
                return numbers;
            }
            set
            {
                _numbers = null;
                if (value != null && value.Length > 0)
                {
                    var sb = new StringBuilder();
                    foreach (int n in value)
                        sb.Append((char)n);
                    _numbers = sb.ToString();
                }
            }
        }

        /// <summary>Gets the paragraph that holds the level's indents.</summary>
        public RtfParagraph Paragraph
        {
            get { return _paragraph; }
        }

        /// <summary>Gets the run that holds the font of the level's numbers.</summary>
        public RtfString Text
        {
            get { return (RtfString)_paragraph.Content[0]; }
        }

        // The RTF level text: its length, then characters with the levels' placeholders as \'00 to \'08.
        string ToRtfText()
        {
            var sb = new StringBuilder();
            var text = LevelText;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '%' && i + 1 < text.Length && text[i + 1] >= '1' && text[i + 1] <= '9')
                {
                    sb.Append((char)(text[i + 1] - '1'));
                    i++;
                }
                else
                    sb.Append(text[i]);
            }
            return sb.ToString();
        }

        static string FromRtfText(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 9)
                    sb.Append('%').Append((char)('1' + c));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        // The text of a {\leveltext ...} or {\levelnumbers ...} group, without its closing semicolon.
        static string ReadGroupText(RtfReader reader)
        {
            int depth = reader.Depth;
            var sb = new StringBuilder();
            while (reader.Read(false))
            {
                if (reader.ElementType == RtfElementType.TextAttribute)
                {
                    string value = reader.Value;
                    if (sb.Length == 0 && value.StartsWith(" ", StringComparison.Ordinal))
                        value = value.Substring(1);
                    sb.Append(value);
                }
                else if (reader.IsClosedGroup && depth > reader.Depth)
                    break;
            }
            return sb.ToString().TrimEnd(';');
        }

        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            while (reader.Read(true))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "levelnumbers":
                                _numbers = ReadGroupText(reader);
                                break;
                            case "leveltext":
                                string text = ReadGroupText(reader);
                                // the first character is the text's length
                                if (text.Length > 0 && text[0] < 32 && text[0] <= text.Length - 1)
                                    _text = FromRtfText(text.Substring(1, text[0]));
                                break;
                            default:
                                if (!Paragraph.ReadAttribure(reader))
                                    Text.ReadAttribure(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        int number = ((RtfNumberElement)reader.Element).Number;
                        switch (reader.Name)
                        {
                            case "levelstartat":
                                StartAt = number;
                                break;
                            case "levelnfc":
                            case "levelnfcn":
                                ListType = (RtfListType)number;
                                break;
                            case "leveljc":
                            case "leveljcn":
                                Alignment = number == 1 ? RtfHorizontalAlignment.Center
                                    : number == 2 ? RtfHorizontalAlignment.Right : RtfHorizontalAlignment.Left;
                                break;
                            case "levelfollow":
                                LevelChar = (RtfListLevelChar)number;
                                break;
                            case "f":
                            case "fs":
                                Text.Font = reader.Font;
                                break;
                            default:
                                Paragraph.ReadAttribure(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        if (((RtfGroupElement)reader.Element).Closed && depth > reader.Depth)
                            return;
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("listlevel");
            writer.WriteNumber("levelnfc", (int)ListType);
            writer.WriteNumber("leveljc", Alignment == RtfHorizontalAlignment.Center ? 1 : Alignment == RtfHorizontalAlignment.Right ? 2 : 0);
            writer.WriteNumber("levelfollow", (int)LevelChar);
            writer.WriteNumber("levelstartat", StartAt);
            writer.WriteStartGroup();
            writer.WriteName("leveltext");
            string text = ToRtfText();
            writer.WriteText(new string((char)text.Length, 1) + text, true, true);
            writer.WriteSemicolon();
            writer.WriteEndGroup();
            writer.WriteStartGroup();
            writer.WriteName("levelnumbers");
            if (!string.IsNullOrEmpty(_numbers))
                writer.WriteText(_numbers, true, true);
            writer.WriteSemicolon();
            writer.WriteEndGroup();
            Text.WriteFont(writer);
            float li = Paragraph.LeftIndent;
            writer.WriteNumber("fi", -Paragraph.Hanging);
            writer.WriteNumber("li", li);
            writer.WriteEndGroup();
        }





        public override RtfObject Clone()
        {
            var level = (RtfListLevel)base.Clone();
            level._paragraph = (RtfParagraph)_paragraph.Clone();
            level._paragraph.Owner = level;
            return level;
        }
    }

    /// <summary>
    /// The number or bullet at the head of a list paragraph: which list and level it belongs to, and its text.
    /// </summary>
    public class RtfListText : RtfParagraph, IParagraphContent
    {
        internal RtfListText(RtfObject owner)
            : base(owner)
        {
            ListId = ListLevel = -1;
        }

        /// <summary>Gets or sets the id of the list (\ls).</summary>
        public int ListId { get; set; }

        /// <summary>Gets or sets the level in the list, from 0 (\ilvl).</summary>
        public int ListLevel { get; set; }

        /// <summary>Gets the number format of the text's level.</summary>
        public RtfListType ListType
        {
            get
            {
                var level = GetListLevel(Document);
                return level != null ? level.ListType : RtfListType.None;
            }
        }

        /// <summary>Gets the level of the list that this text belongs to; null when the document has none.</summary>
        internal RtfListLevel GetListLevel(ElbeLioDocument document)
        {
            var listTable = (document ?? Document).Inner.ListTable;
            if (listTable == null)
                return null;
            foreach (RtfObject obj in listTable)
            {
                var template = obj as RtfListTemplate;
                if (template != null && (template.ListId == ListId || (template.ListId <= 0 && template.Id == ListId)))
                    return ListLevel >= 0 && ListLevel < template.Count ? template[ListLevel] : null;
            }
            return null;
        }

        /// <summary>
        /// Sets the text to this item's number: the count of the items of the same list and level before it in its
        /// section (a higher level restarts the lower ones), written with the level's text. With
        /// <paramref name="fillStyle"/> the text takes the level's font.
        /// </summary>
        internal void Fill(ElbeLioDocument document, bool fillStyle)
        {
            var level = GetListLevel(document);
            if (level == null)
                return;
            int[] counts = new int[Math.Max(ListLevel, 0) + 1];
            var section = SectionOwner;
            if (section != null)
            {
                foreach (RtfObject obj in section.Content)
                {
                    var paragraph = obj as RtfParagraph;
                    if (paragraph == null)
                        continue;
                    bool found = false;
                    foreach (RtfObject item in paragraph.Content)
                    {
                        var text = item as RtfListText;
                        if (text == null || text.ListId != ListId)
                            continue;
                        if (text == this)
                        {
                            found = true;
                            break;
                        }
                        if (text.ListLevel < counts.Length)
                        {
                            counts[text.ListLevel]++;
                            for (int i = text.ListLevel + 1; i < counts.Length; i++)
                                counts[i] = 0;
                        }
                    }
                    if (found)
                        break;
                }
            }
            counts[counts.Length - 1]++;
            Content.Clear();
            var s = new RtfString(Content) { Text = FormatText(level, counts) };
            if (fillStyle)
                s.Font = level.Text.Font;
            Content.Add(s);
            if (level.LevelChar == RtfListLevelChar.Tab)
                Content.Add(new RtfString("\t"));
            else if (level.LevelChar == RtfListLevelChar.Space)
                Content.Add(new RtfString(" "));
        }

        // The level's text with its placeholders %1..%9 replaced by the numbers of those levels.
        static string FormatText(RtfListLevel level, int[] counts)
        {
            var text = level.LevelText;
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '%' && i + 1 < text.Length && text[i + 1] >= '1' && text[i + 1] <= '9')
                {
                    int index = text[i + 1] - '1';
                    int number = level.StartAt - 1 + (index < counts.Length ? Math.Max(counts[index], 1) : 1);
                    sb.Append(FormatNumber(level.ListType, number));
                    i++;
                }
                else
                    sb.Append(text[i]);
            }
            return sb.ToString();
        }

        static string FormatNumber(RtfListType type, int number)
        {
            switch (type)
            {
                case RtfListType.UpperRomanNumeral:
                    return ToRoman(number);
                case RtfListType.LowerRomanNumeral:
                    return ToRoman(number).ToLowerInvariant();
                case RtfListType.UpperLetter:
                    return number > 0 ? new string((char)('A' + (number - 1) % 26), 1 + (number - 1) / 26) : "";
                case RtfListType.LowerLetter:
                    return number > 0 ? new string((char)('a' + (number - 1) % 26), 1 + (number - 1) / 26) : "";
                case RtfListType.ZeroArabicNumeral:
                    return number.ToString("D2");
                case RtfListType.Zero2ArabicNumeral:
                    return number.ToString("D3");
                case RtfListType.Zero3ArabicNumeral:
                    return number.ToString("D4");
                case RtfListType.Zero4ArabicNumeral:
                    return number.ToString("D5");
                case RtfListType.Bullet:
                case RtfListType.FullWidthBullet:
                case RtfListType.EnclosedCircle:
                    return "\u2022";
                case RtfListType.None:
                    return "";
                default:
                    return number.ToString();
            }
        }

        static readonly int[] RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        static readonly string[] RomanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        static string ToRoman(int number)
        {
            if (number <= 0 || number >= 4000)
                return number.ToString();
            var sb = new StringBuilder();
            for (int i = 0; i < RomanValues.Length; i++)
                while (number >= RomanValues[i])
                {
                    sb.Append(RomanDigits[i]);
                    number -= RomanValues[i];
                }
            return sb.ToString();
        }

        /// <summary>Reads the {\listtext ...} group: the text of the number.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            RtfString current = null;
            while (reader.Read(false))
            {
                if (reader.IsTextContent)
                {
                    current = Content.ReadText(reader, current);
                    continue;
                }
                if (reader.IsClosedGroup && depth > reader.Depth)
                    return;
            }
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("listtext");
            base.Write(writer);
            writer.WriteEndGroup();
            if (ListId > 0)
            {
                writer.WriteNumber("ls", ListId);
                if (ListLevel > 0)
                    writer.WriteNumber("ilvl", ListLevel);
            }
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }
    }
}
