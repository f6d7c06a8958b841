// The fields of a document: the hyperlink (RtfHyperlink), the simple fields that show a value (page number,
// number of pages, date, time, file name, page reference, automatic number, sequence), and the complex ones
// whose result is content (the table of contents). No UWP part declares them (types.tsv); written from their
// callers (RtfField.ReadField, which picks the class by the instruction's first word, ElbeLioDocument.AddLink,
// RtfContent's hyperlink content, the DOCX reader and writer's fldChar/instrText runs and w:hyperlink) and from
// RTF's field group: {\field{\*\fldinst INSTRUCTION}{\fldrslt RESULT}}.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// A field that shows a value: its instruction's first word names it, its result is the value's text.
    /// </summary>
    public abstract class RtfSimpleField : RtfField, IParagraphContent
    {
        CultureInfo _culture;

        internal RtfSimpleField()
        {
        }

        internal RtfSimpleField(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>Gets the word that names the field in its instruction (PAGE, DATE...).</summary>
        public abstract string UniqueName { get; }

        /// <summary>Gets or sets the field's value, as last shown; its text is the field's result.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets the culture the value is shown in (the document's when none).</summary>
        public CultureInfo Culture
        {
            get { return _culture ?? Document.CurrentCulture; }
            set { _culture = value; }
        }

        /// <summary>Gets the field's instruction: its name and parameters.</summary>
        internal virtual string Instruction
        {
            get
            {
                var parameters = this as IFieldParameters;
                if (parameters == null)
                    return UniqueName;
                string text;
                parameters.WriteParameters(out text);
                return string.IsNullOrEmpty(text) ? UniqueName : UniqueName + " " + text;
            }
        }

        /// <summary>Reads the result group (\fldrslt): its text is the field's value.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            var text = new StringBuilder();
            while (reader.Read(false))
            {
                if (reader.ElementType == RtfElementType.TextAttribute)
                {
                    string value = reader.Value;
                    if (value.StartsWith(" ", StringComparison.Ordinal))
                        value = value.Substring(1);
                    text.Append(value);
                }
                else if (reader.IsClosedGroup && depth > reader.Depth)
                    break;
            }
            Value = text.ToString();
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("field");
            writer.WriteStartSpecificGroup();
            writer.WriteName("fldinst");
            writer.WriteText(" " + Instruction + " ");
            writer.WriteEndGroup();
            writer.WriteStartGroup();
            writer.WriteName("fldrslt");
            if (Value != null)
                writer.WriteText(Convert.ToString(Value, Culture));
            writer.WriteEndGroup();
            writer.WriteEndGroup();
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
            if (Value != null)
                writer.Write(Convert.ToString(Value, Culture));
        }
    }

    /// <summary>A field whose result is content that stands after it (a table of contents).</summary>
    public abstract class RtfComplexField : RtfSimpleField
    {
        internal RtfComplexField()
        {
        }

        internal RtfComplexField(RtfObject owner)
            : base(owner)
        {
        }
    }

    /// <summary>The page number (PAGE).</summary>
    public class RtfPageField : RtfSimpleField
    {
        public RtfPageField()
        {
        }

        internal RtfPageField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "PAGE"; }
        }
    }

    /// <summary>The number of pages (NUMPAGES).</summary>
    public class RtfNumPagesField : RtfSimpleField
    {
        public RtfNumPagesField()
        {
        }

        internal RtfNumPagesField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "NUMPAGES"; }
        }
    }

    /// <summary>The current date (DATE), shown when written.</summary>
    public class RtfDateField : RtfSimpleField
    {
        public RtfDateField()
        {
            Value = DateTime.Now.ToString("d", CultureInfo.CurrentCulture);
        }

        internal RtfDateField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "DATE"; }
        }
    }

    /// <summary>The current time (TIME).</summary>
    public class RtfTimeField : RtfSimpleField
    {
        public RtfTimeField()
        {
            Value = DateTime.Now.ToString("t", CultureInfo.CurrentCulture);
        }

        internal RtfTimeField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "TIME"; }
        }
    }

    /// <summary>The document's file name (FILENAME).</summary>
    public class RtfFileNameField : RtfSimpleField
    {
        public RtfFileNameField()
        {
        }

        internal RtfFileNameField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "FILENAME"; }
        }
    }

    /// <summary>The automatic paragraph number (AUTONUM).</summary>
    public class RtfNumField : RtfSimpleField
    {
        public RtfNumField()
        {
        }

        internal RtfNumField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "AUTONUM"; }
        }
    }

    /// <summary>The field's parameters kept as they were read (a field that takes them writes them back).</summary>
    public abstract class RtfParameterField : RtfSimpleField, IFieldParameters
    {
        string[] _parameters = new string[0];

        internal RtfParameterField()
        {
        }

        internal RtfParameterField(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>Gets the parameters after the field's name.</summary>
        internal string[] Parameters
        {
            get { return _parameters; }
            set { _parameters = value ?? new string[0]; }
        }

        void IFieldParameters.ReadParameters(string[] ss)
        {
            // the first word is the field's name
            _parameters = ss != null && ss.Length > 1 ? ss.Skip1() : new string[0];
        }

        void IFieldParameters.WriteParameters(out string s)
        {
            s = string.Join(" ", _parameters);
        }
    }

    /// <summary>The page of a bookmark (PAGEREF name).</summary>
    public class RtfPageRefField : RtfParameterField
    {
        public RtfPageRefField(string bookmark)
        {
            Parameters = new[] { bookmark, "\\h" };
        }

        internal RtfPageRefField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "PAGEREF"; }
        }
    }

    /// <summary>A numbered sequence (SEQ identifier).</summary>
    public class RtfSequenceField : RtfParameterField
    {
        public RtfSequenceField(string identifier)
        {
            Parameters = new[] { identifier };
        }

        internal RtfSequenceField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "SEQ"; }
        }
    }

    /// <summary>A table of contents (TOC with its switches), whose entries stand in its content control.</summary>
    public class RtfTocField : RtfComplexField, IFieldParameters
    {
        string[] _parameters = { "\\o", "\"1-3\"", "\\h", "\\z", "\\u" };

        public RtfTocField()
        {
        }

        internal RtfTocField(RtfObject owner)
            : base(owner)
        {
        }

        public override string UniqueName
        {
            get { return "TOC"; }
        }

        void IFieldParameters.ReadParameters(string[] ss)
        {
            _parameters = ss != null && ss.Length > 1 ? ss.Skip1() : new string[0];
        }

        void IFieldParameters.WriteParameters(out string s)
        {
            s = string.Join(" ", _parameters);
        }
    }

    static class FieldParameterExtensions
    {
        // The words after the first.
        internal static string[] Skip1(this string[] words)
        {
            var rest = new string[words.Length - 1];
            Array.Copy(words, 1, rest, 0, rest.Length);
            return rest;
        }
    }
}
