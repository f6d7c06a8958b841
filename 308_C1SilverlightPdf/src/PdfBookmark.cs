using System;
using System.Windows;

namespace C1.Silverlight.Pdf
{
    /// <summary>
    /// Represents a bookmark that is added to a document.
    /// </summary>
    internal class PdfBookmark : IComparable
    {
        internal int _objID;
        internal int _order;
        internal PdfBookmark _parent;
        internal bool _isOpen;
        /// <summary>
        /// Initializes a new instance of the PdfBookmark class.
        /// </summary>
        /// <param name="text">Bookmark text</param>
        /// <param name="level">Bookmark level</param>
        /// <param name="page">Page object</param>
        /// <param name="y">Y coordinate</param>
        /// <param name="isOpen">Is open</param>
        internal PdfBookmark(string text, int level, PdfPage page, double y, bool isOpen)
        {
            Text = text;
            Level = level;
            Page = page;
            Y = y;
            _isOpen = isOpen;
            // _ctr is shared by all bookmarks, so _order is the creation order across every
            // document.
            _order = _ctr;
            _ctr++;
        }

        /// <summary>
        /// Bookmark text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Bookmark level from 0
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// The page for bookmark destination
        /// </summary>
        public PdfPage Page { get; set; }

        /// <summary>
        /// Y coordinate for bookmark destination
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Index of the bookmark page in its document, or -1
        /// </summary>
        public int PageIndex
        {
            get { return (Page != null && Page._doc != null) ? Page._doc.Pages.IndexOf(Page) : -1; }
        }

        /// <summary>
        /// Compares bookmarks by Order, Level, Parent, Page and Y coordidate (in this order) 
        /// </summary>
        /// <param name="obj">Bookmark to compare with</param>
        /// <returns>Returns less then 0 if this bookmark lesss then <paramref name="obj"/>; 0 if they are equal and more than 0 if this bookmark is greater then <paramref name="obj"/></returns>
        public int CompareTo(object obj)
        {
            // _order differs for every instance, so it alone decides except when a bookmark is
            // compared with itself. A non-bookmark argument throws on the cast.
            if (obj == null) return 1;
            int n = 0;
            PdfBookmark bm = (PdfBookmark)obj;
            if (n == 0) n = _order - bm._order;
            if (n == 0) n = Level - bm.Level;
            if (n == 0 && _parent != null) n = _parent.CompareTo(bm._parent);
            if (n == 0) n = PageIndex - bm.PageIndex;
            if (n == 0) n = (int)(1000 * (bm.Y - Y));
            return n;
        }

        /// <summary>
        /// Saves the information about bookmark to document
        /// </summary>
        /// <param name="doc">Document</param>
        internal void Write(TorveRexDocumentBase doc)
        {
            _objID = doc.BeginObj("Bookmark");
            doc.BeginDict();
            doc.AddDictEntry("Title", Text, true);
            int pageref = Page._objID;
            // XYZ with null left and zoom keeps the viewer's current values and scrolls to Y. Page
            // must not be null.
            doc.Write("/Dest [ {0} /XYZ null {1} null ]\r\n", doc.FmtReference(pageref), doc.FmtDouble(Y));
            WriteInfo(doc, "Parent", BookmarkInfoEnum.Parent);
            WriteInfo(doc, "First",  BookmarkInfoEnum.FirstChild);
            WriteInfo(doc, "Prev",   BookmarkInfoEnum.Previous);
            WriteInfo(doc, "Next",   BookmarkInfoEnum.Next);
            WriteInfo(doc, "Last",   BookmarkInfoEnum.LastChild);
            WriteInfo(doc, "Count",  BookmarkInfoEnum.ChildCount);
            doc.EndDict();
            doc.EndObj();
        }

        internal void WriteInfo(TorveRexDocumentBase doc, string name, BookmarkInfoEnum info)
        {
            int n = GetInfo(doc, info);
            if (n < 0) return;
            if (info == BookmarkInfoEnum.ChildCount)
            {
                // A negative count marks the entry as closed in the viewer, and zero leaves Count
                // out.
                if (n > 0) doc.AddDictEntry("Count", _isOpen ? n : -n);
                return;
            }
            // Indices map to object numbers, so the valid bookmarks must be written in _valid
            // order right after the outline object. With the outline at 50, index 2 gives 53.
            n = n + doc.Bookmarks._objID + 1;
            doc.AddDictEntry(name, doc.FmtReference(n));
        }

        /// <summary>
        /// _valid is a flat list in outline order, where an entry's descendants are the following
        /// deeper-level entries. With levels 0,1,1,0, entry 0 has first child 1, last 2, count 2
        /// and next 3; entry 1 has parent 0 and next 2. The bookmark must be in _valid.
        /// </summary>
        internal int GetInfo(TorveRexDocumentBase doc, BookmarkInfoEnum info)
        {
            var bms = doc.Bookmarks._valid;
            var i = bms.IndexOf(this);
            switch (info)
            {
                case BookmarkInfoEnum.Parent:
                    for (var n = i - 1; n >= 0; n--)
                    {
                        if (bms[n].Level < Level) return n;
                    }
                    return -1;
                case BookmarkInfoEnum.FirstChild:
                    if (i < bms.Count - 1 && bms[i + 1].Level > Level) return i + 1;
                    return -1;
                case BookmarkInfoEnum.LastChild:
                    var last = -1;
                    for (var n = i + 1; n < bms.Count; n++)
                    {
                        if (bms[n].Level <= Level) break;
                        if (bms[n].Level == bms[i + 1].Level) last = n;
                    }
                    return last;
                case BookmarkInfoEnum.Next:
                    for (var n = i + 1; n < bms.Count; n++)
                    {
                        if (bms[n].Level == Level) return n;
                        // A shallower entry ends the sibling run.
                        if (bms[n].Level < Level) return -1;
                    }
                    return -1;
                case BookmarkInfoEnum.Previous:
                    for (var n = i - 1; n >= 0; n--)
                    {
                        if (bms[n].Level == Level) return n;
                        if (bms[n].Level < Level) return -1;
                    }
                    return -1;
                case BookmarkInfoEnum.ChildCount:
                    var count = 0;
                    for (var n = i + 1; n < bms.Count; n++)
                    {
                        // Counts grandchildren too: every deeper entry up to the next one at this
                        // level or above.
                        if (bms[n].Level <= Level) return (n - i - 1);
                        count++;
                    }
                    return count;
            }
            return -1;
        }

        private static int _ctr = 0;
    }
}
