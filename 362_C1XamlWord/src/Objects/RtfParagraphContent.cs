// The content of a paragraph (and of a hyperlink, a list text, a text box): the runs of text and the other
// paragraph items in order. No UWP part declares it (types.tsv); written from its callers: RtfParagraph.Read
// gathers text through ReadText and adds the pending run at \par, RtfContent.Read and the DOCX reader add items,
// RtfString.Read asks TextLength, the text box shape takes one as its content (so it is an RtfInnerContent).
using System;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// The items of a paragraph: runs of text (<see cref="RtfString"/>), breaks, bookmarks, pictures, fields.
    /// </summary>
    public class RtfParagraphContent : RtfInnerContent
    {
        internal RtfParagraphContent(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>Gets the number of characters of the runs of text read so far.</summary>
        internal int TextLength
        {
            get
            {
                int length = 0;
                foreach (RtfObject obj in List)
                {
                    var s = obj as RtfString;
                    if (s != null)
                        length += s.Text.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Reads a run of text at the reader's text, in the reader's font and colour. A run with the same attributes
        /// as the last one read (<paramref name="current"/>, the last item) is joined to it. Returns the run that holds
        /// the text.
        /// </summary>
        internal RtfString ReadText(RtfReader reader, RtfString current)
        {
            var s = new RtfString(this);
            s.Font = reader.Font;
            s.Read(reader);
            // a run in an underlined font is underlined as the writer writes it (\ul: a single line)
            if (s.Underline == RtfUnderlineStyle.None && s.Font.Underline)
                s.Underline = RtfUnderlineStyle.Single;
            if (current != null && Count > 0 && List[Count - 1] == current && current.IsEqualAttributes(s))
            {
                current.Text += s.Text;
                return current;
            }
            Add(s);
            return s;
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var content = new RtfParagraphContent(owner);
            foreach (RtfObject obj in List)
                content.Add(obj.Clone());
            return content;
        }

        /// <summary>
        /// Takes paragraph items and paragraphs (a list text is one); an item already in the content is not added
        /// again (the paragraph adds its last run at \par, which ReadText may have added).
        /// </summary>
        internal override bool OnValidate(RtfObject value)
        {
            if (value == null)
                throw new ArgumentNullException("value", "Need a real RTF object.");
            if (!(value is IParagraphContent || value is RtfParagraph || value is IDocumentContent))
                throw new ArgumentException("Collection for only paragraph's objects.");
            if (List.Contains(value))
                return false;
            value.Owner = this;
            return true;
        }
    }
}
