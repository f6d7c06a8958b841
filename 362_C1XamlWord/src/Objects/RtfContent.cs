using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Defines a content as RTF format.
    /// </summary>
    public abstract class RtfContent : RtfCollection, IRtfContent
    {
        internal RtfContent(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(RtfReader reader)
        {
        }

        /// <summary>
        /// When the owner is a section, each run of adjacent paragraph-level items (IsParContent)
        /// is written as one new paragraph holding clones of them. That paragraph is flushed before
        /// the next block object, and once more after the loop. Empty items are skipped. Outside a
        /// section, every item is written as is.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            RtfParagraph para = null;
            RtfSection section = Owner as RtfSection;
            foreach (RtfObject obj in this)
            {
                if (!obj.IsEmpty)
                {
                    if (section != null && obj.IsParContent)
                    {
                        if (para == null)
                            para = new RtfParagraph(section);
                        para.Add(obj.Clone());
                    }
                    else
                    {
                        if (para != null)
                        {
                            para.Write(writer);
                            para = null;
                        }
                        obj.Write(writer);
                    }
                }
            }
            if (para != null)
                para.Write(writer);
        }

        internal override void Read(XmlReader reader)
        {
        }

        /// <summary>
        /// XML output writes the items one by one, without the section grouping used for RTF and
        /// text.
        /// </summary>
        internal override void Write(XmlWriter writer)
        {
            foreach (RtfObject obj in this)
            {
                if (!obj.IsEmpty)
                    obj.Write(writer);
            }
        }

        internal override void Read(TextReader reader)
        {
        }

        /// <summary>
        /// Uses the same grouping of paragraph-level items as the RTF Write.
        /// </summary>
        internal override void Write(TextWriter writer)
        {
            RtfParagraph para = null;
            RtfSection section = Owner as RtfSection;
            foreach (RtfObject obj in this)
            {
                if (!obj.IsEmpty)
                {
                    if (section != null && obj.IsParContent)
                    {
                        if (para == null)
                            para = new RtfParagraph(section);
                        para.Add(obj.Clone());
                    }
                    else
                    {
                        if (para != null)
                        {
                            para.Write(writer);
                            para = null;
                        }
                        obj.Write(writer);
                    }
                }
            }
            if (para != null)
                para.Write(writer);
        }

        /// <summary>
        /// Reads content until the group open at entry closes, that is, until depth drops below d.
        /// On that close it returns true if at least one item was added. If input runs out first,
        /// it returns whether the reader reached its end. pc carries the current paragraph across
        /// elements so that inline items join it.
        /// </summary>
        internal static bool Read(RtfReader reader, IRtfContent content)
        {
            int d = reader.Depth;
            int c = content.Count;
            RtfParagraphContent pc = null;
            IRtfContainer container = content as IRtfContainer;
            while (reader.Read(false))
            {
                if (Read(reader, content, ref pc))
                {
                    if (d > reader.Depth)
                        return true;
                }
                else
                {
                    switch (reader.ElementType)
                    {
                        case RtfElementType.NameAttribure:
                        case RtfElementType.NumberAttribure:
                            // Attributes the container recognizes are consumed by IsAttribure. The
                            // rest go to document-level formatting.
                            if (container == null || container.IsAttribure(reader))
                                break;
                            RtfInnerDocument.RtfFormat(reader);
                            break;
                        case RtfElementType.OrdinaryGroup:
                        case RtfElementType.SpecificGroup:
                            RtfGroupElement group = (RtfGroupElement)reader.Element;
                            if (d > reader.Depth && group.Closed)
                                return content.Count > c;
                            ElbeLioDocument.RtfTest(d <= reader.Depth);
                            break;
                        case RtfElementType.NewLine:
                            break;
                        case RtfElementType.TextAttribute:
                            break;
                        default:
                            RtfInnerDocument.RtfFormat(reader);
                            break;
                    }
                }
            }
            return reader.IsEnd;
        }

        /// <summary>
        /// Returns false when the element is not content, leaving it to the caller. RtfEmpty means
        /// the element was already consumed into a paragraph. Inline items join the current
        /// paragraph. Other objects are added to content: a new paragraph becomes the current one,
        /// while other block objects leave the current one unchanged.
        /// </summary>
        internal static bool Read(RtfReader reader, IRtfContent content, ref RtfParagraphContent paragraphContent)
        {
            RtfObject next = ReadContent(reader, content, ref paragraphContent);
            if (next == null)
                return false;
            if (next is RtfEmpty)
                return true;
            if (next is RtfListText)
            {
                // A list text with no current paragraph starts one using the list text's
                // alignment. The paragraph then reads its own properties that follow.
                if (paragraphContent == null)
                {
                    RtfParagraph p = new RtfParagraph(next.Owner);
                    p.Alignment = ((RtfListText)next).Alignment;
                    content.Add(p);
                    paragraphContent = p.Content;
                }
                paragraphContent.Add(next);
                paragraphContent.ParagraphOwner.Read(reader);
            }
            else if (paragraphContent != null && next is IParagraphContent)
            {
                paragraphContent.Add(next);
            }
            else
            {
                if (next is RtfParagraph)
                    paragraphContent = null;
                content.Add(next);
                if (next is RtfParagraph)
                    paragraphContent = ((RtfParagraph)next).Content;
            }
            return true;
        }

        static RtfObject ReadContent(RtfReader reader, IRtfContent content, ref RtfParagraphContent paragraphContent)
        {
            RtfObject owner = content as RtfObject;

            if (paragraphContent == null)
            {
                if (content is RtfParagraph)
                    paragraphContent = ((RtfParagraph)content).Content;
                else if (content is RtfHyperlink)
                    paragraphContent = ((RtfHyperlink)content).Content;
            }
            // Text with no current paragraph opens a new paragraph using the document's current
            // alignment.
            if (reader.IsTextContent)
            {
                if (paragraphContent == null)
                {
                    RtfParagraph p = new RtfParagraph(owner);
                    p.Alignment = owner.Document.CurrentAlignment;

                    paragraphContent = p.Content;
                    content.Add(p);
                }
                paragraphContent.ReadText(reader, null);
                return new RtfEmpty();
            }
            if (reader.IsSpace)
            {
                // After a space, the next element is read and repeated so that the switch below
                // examines it. Returns null at end of input.
                if (!reader.Read(false))
                    return null;
                reader.Repeat();
            }

            if (reader.ElementType == RtfElementType.NameAttribure)
            {
                switch (reader.Name)
                {
                    case "line":
                        return new RtfLineBreak(owner);
                    case "column":
                        return new RtfColumnBreak(owner);
                    case "page":
                        return new RtfPageBreak(owner);
                    case "pict":
                        RtfPicture pict = new RtfPicture(owner);
                        pict.Read(reader);
                        return pict;
                    case "shppict":
                        RtfPictureShape pictShp = new RtfPictureShape(owner);
                        pictShp.Read(reader);
                        return pictShp;
                    case "listtext":
                        RtfObject listText = new RtfListText(paragraphContent != null ? paragraphContent : owner);

                        listText.Read(reader);
                        return listText;
                    case "pard":
                        // While the current paragraph holds list texts, \pard is re-read into that
                        // paragraph instead of starting a new one. A list id set by this \pard
                        // wins, with level 0 when it gives no level. Otherwise the id and level in
                        // force before it are used, with a newly read level still preferred. null
                        // is returned because no new object results.
                        if (paragraphContent != null && paragraphContent.GetListTexts(false).Count > 0)
                        {
                            RtfParagraph p = paragraphContent.ParagraphOwner;
                            int pLvl = p.PreListLevel;
                            int pId = p.PreListId;
                            p.Read(reader);
                            RtfListText lt = paragraphContent.LastParagraph as RtfListText;
                            if (lt != null)
                            {
                                if (p.PreListId != -1)
                                {
                                    lt.ListId = p.PreListId;
                                    if (p.PreListLevel != -1)
                                        lt.ListLevel = p.PreListLevel;
                                    else
                                        lt.ListLevel = 0;
                                }
                                else
                                {
                                    if (pId != -1)
                                    {
                                        lt.ListId = pId;
                                        if (p.PreListLevel != -1)
                                            lt.ListLevel = p.PreListLevel;
                                        else
                                        {
                                            if (pLvl != -1)
                                                lt.ListLevel = pLvl;
                                        }
                                    }
                                }
                            }

                            return null;
                        }
                        RtfParagraph np = new RtfParagraph(owner);
                        // Alignment is taken before CurrentReset so that the new paragraph keeps
                        // the alignment in force before this \pard.
                        np.Alignment = reader.Document.CurrentAlignment;

                        reader.Document.CurrentReset();

                        np.Read(reader);
                        // A paragraph whose properties end at \tqr starts an SDT block. This
                        // matches RtfSdtContent.Write, which emits \tqr after the alignment.
                        if (reader.Name == "tqr")
                        {
                            var stdc = new RtfSdtContent(owner){
                                Alignment = np.Alignment
                            };
                            stdc.Read(reader);
                            return stdc;
                        }
                        return np;
                    case "par":
                        if (paragraphContent == null)
                        {
                            RtfParagraph pe = new RtfParagraph(owner);
                            paragraphContent = pe.Content;
                            content.Add(pe);
                        }
                        // \par adds an empty string to the current paragraph, creating the
                        // paragraph first if none is open.
                        RtfString empty = new RtfString(paragraphContent);
                        paragraphContent.Add(empty);
                        return new RtfEmpty();
                    case "bkmkstart":
                        RtfBookmarkStart bookmark = new RtfBookmarkStart(owner);
                        bookmark.Read(reader);
                        // Start bookmarks are also registered with the document; end bookmarks are
                        // not.
                        owner.Document.Inner.Bookmarks.Add(bookmark);
                        return bookmark;
                    case "bkmkend":
                        RtfObject bookmarkEnd = new RtfBookmarkEnd(owner);
                        bookmarkEnd.Read(reader);
                        return bookmarkEnd;
                    case "shpgrp":
                        RtfDrawingCanvas canvas = new RtfDrawingCanvas(owner);
                        canvas.Read(reader);
                        return canvas;
                    case "field":
                        return RtfField.ReadField(reader, owner);
                    case "trowd":
                        RtfTable table = new RtfTable(owner);
                        table.Read(reader);
                        return table;
                }
            }
            return null;
        }

        /// <summary>
        /// Skips everything, nested groups included, until the group open at entry closes.
        /// </summary>
        internal static void GroupIgnore(RtfReader reader)
        {
            int d = reader.Depth;
            while (reader.Read(false))
            {
                if (reader.ElementType == RtfElementType.OrdinaryGroup ||
                    reader.ElementType == RtfElementType.SpecificGroup)
                {
                    RtfGroupElement group = (RtfGroupElement)reader.Element;
                    if (d > reader.Depth && group.Closed)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// High level structure of Rich Text Format (RTF) standard.
    /// </summary>
    public class RtfInnerContent : RtfContent
    {
        internal RtfInnerContent(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets whether this <see cref="RtfInnerContent"/> containing only paragraph.
        /// </summary>
        public bool IsParagraph
        {
            get
            {
                foreach (RtfObject o in this)
                {
                    if (!(o is IParagraphContent || o is RtfParagraph))
                        return false;
                }
                return true;
            }
        }

        internal RtfParagraph LastParagraph
        {
            get
            {
                // Scans from the end so the last paragraph is found. Returns null if there is
                // none.
                for (int i = List.Count; i > 0; i--)
                {
                    if (List[i - 1] is RtfParagraph)
                        return (RtfParagraph)List[i - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Copy all objects in current content into specific <see cref="RtfParagraph"/>.
        /// </summary>
        /// <param name="paragraph">The target RFT paragraph.</param>
        public void CopyTo(RtfParagraph paragraph)
        {
            // Throws on the first item that is neither IParagraphContent nor a paragraph, after
            // earlier items have already been added.
            foreach (RtfObject o in this)
            {
                if (o is IParagraphContent || o is RtfParagraph)
                    paragraph.Add(o);
                else
                    throw new FormatException("Not IParagraphContent object.");
            }
        }

        /// <summary>
        /// Copy all objects in current content into specific <see cref="RtfContent"/>.
        /// </summary>
        /// <param name="content">The target RFT content.</param>
        public void CopyTo(IRtfContent content)
        {
            // Adds the same objects, not copies.
            foreach (RtfObject o in this)
            {
                content.Add(o);
            }
        }

        internal List<RtfListText> GetListTexts(bool inverse)
        {
            return GetListTexts(null, inverse);
        }

        internal List<RtfListText> GetListTexts(RtfObject stop, bool inverse)
        {
            List<RtfListText> texts = new List<RtfListText>();
            foreach (RtfObject o in this)
            {
                RtfListText t = o as RtfListText;
                if (t != null)
                {
                    // inverse builds the list in reverse order. The stop object is still included
                    // when it is a list text, because the stop check comes after adding.
                    if (inverse)
                        texts.Insert(0, t);
                    else
                        texts.Add(t);
                }
                if (stop != null && stop.Equals(o))
                    break;
            }
            return texts;
        }

        internal IContent GetNext(IContent content)
        {
            // Returns null when content is not in this collection or is the last item.
            int i = List.IndexOf((RtfObject)content);
            if (i != -1 && i + 1 < List.Count)
                return (IContent)List[i + 1];
            return null;
        }

        /// <summary>
        /// Creates a deep copy of this RtfInnerContent. 
        /// </summary>
        /// <param name="owner">The owner document.</param>
        /// <returns>RTF content.</returns>
        override public RtfCollection Clone(RtfObject owner)
        {
            if (!(owner is RtfInnerDocument))
                throw new FormatException("The owner is RTF document main section only.");
            RtfInnerContent collection = new RtfInnerContent(owner);
            for (int i = 0; i < Count; i++)
            {
                RtfObject style = this[i].Clone();
                collection.Add(style);
            }
            return collection;
        }

        internal override bool OnValidate(RtfObject value)
        {
            if (!(value is IContent))
                throw new ArgumentException("Collection for only content's objects.");
            return base.OnValidate(value);
        }
    }
}
