/*
 * Marks where a named bookmark ends and writes that mark in two forms: an RTF \bkmkend group
 * holding the name, and a WordprocessingML 2003 aml:annotation of type Word.Bookmark.End without a
 * name. Reading XML does nothing.
 */
using System;
using C1.C1Rtf.Objects;
using System.Xml;

namespace C1.C1Rtf.Objects
{
    public class RtfBookmarkEnd : RtfBookmark
    {
        #region ** object creator

        // prevent to crate instanse out of namespace
        public RtfBookmarkEnd(string name)
            : base(name)
        {
        }

        internal RtfBookmarkEnd(RtfObject owner)
            : base(owner)
        {
        }

        #endregion

        #region ** object operations

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("bkmkend");
            writer.WriteText(this.Name);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            var wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";
            // The id is the name's position in the document's bookmark list plus one, matching the
            // start's id; a name not in the list gives -1 + 1 = 0.
            int id = 1 + Document.Inner.Bookmarks.IndexOf(Name);
            writer.WriteStartElement("aml", "annotation", wordNS);
            writer.WriteAttributeString("aml", "id", wordNS, id.ToString());
            writer.WriteAttributeString("w", "type", wordNS, "Word.Bookmark.End");
            writer.WriteEndElement();
        }

        #endregion
    }
}
