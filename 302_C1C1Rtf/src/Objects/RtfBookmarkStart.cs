/*
 * Defines the common base of named bookmark marks and the start mark. The base holds the name and
 * the Pair link to the matching mark. It reads the name from an RTF group, handing other elements
 * to RtfInnerDocument.RtfFormat until its group closes. The start mark writes an RTF \bkmkstart
 * group and a WordprocessingML 2003 annotation of type Word.Bookmark.Start that, unlike the end,
 * also carries the name.
 */
using System;
using System.Xml;

namespace C1.C1Rtf.Objects
{
    public abstract class RtfBookmark : RtfObject, IDocumentContent, IParagraphContent, IContent
    {
        #region ** fields

        private string _name;

        #endregion

        #region ** object creator

        // prevent to crate instanse out of namespace
        internal RtfBookmark(string name)
        {
            _name = name;
        }

        internal RtfBookmark(RtfObject owner)
            : base(owner)
        {
        }

        #endregion

        #region ** object model

        public string Name
        {
            // A null name reads as "", so IsEmpty and name-keyed map lookups never receive null.
            get { return _name == null ? "" : _name; }
            internal set { _name = value; }
        }

        /// <summary>
        /// Set by RtfBookmarkCollection when an end is matched to its start; each side then points
        /// to the other.
        /// </summary>
        public RtfBookmark Pair { get; internal set; }
        internal int Identifier { get; set; }

        public override bool IsEmpty
        {
            get { return this.Name.Length == 0; }
        }

        #endregion

        #region ** object operations

        internal override void Read(RtfReader reader)
        {
            // Depth on entry identifies this bookmark's group. Reading returns at a closed group
            // once reader.Depth has fallen below it, leaving the reader at that closing element.
            var depth = reader.Depth;
            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        // Empty text elements are ignored, so they never clear a name already
                        // read.
                        if (reader.Value != "")
                            _name = reader.Value;
                        break;
                    case RtfElementType.NameAttribure:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                    case RtfElementType.NumberAttribure:
                        var element = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var gr = (RtfGroupElement)reader.Element;
                        if (depth > reader.Depth && gr.Clossed)
                            return;
                        break;
                    // New lines and semicolons are passed over without going to RtfFormat.
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.Semicolon:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        #endregion
    }

    public class RtfBookmarkStart : RtfBookmark
    {
        #region ** object creator

        // prevent to crate instanse out of namespace
        public RtfBookmarkStart(string name)
            : base(name)
        {
        }

        internal RtfBookmarkStart(RtfObject owner)
            : base(owner)
        {
        }

        #endregion

        #region ** object operations

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("bkmkstart");
            writer.WriteText(this.Name);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            var wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";
            // Same id rule as the end mark: position in the document list plus one, so both marks
            // of one bookmark share an id.
            int id = 1 + Document.Inner.Bookmarks.IndexOf(Name);
            writer.WriteStartElement("aml", "annotation", wordNS);
            writer.WriteAttributeString("aml", "id", wordNS, id.ToString());
            writer.WriteAttributeString("w", "type", wordNS, "Word.Bookmark.Start");
            writer.WriteAttributeString("w", "name", wordNS, Name);
            writer.WriteEndElement();
        }

        #endregion
    }
}
