using System;

namespace C1.TorveRex
{
    // Bookmarks stuff
    // ----------------------------------------------------------------------

    /// <summary>
    /// Represents a PDF bookmark.
    /// </summary>
    internal class PdfBookmark : IComparable
    {
        internal int _objID;            
        internal string _text;          
        internal int _level;           
        internal int _order;           
        internal PdfPage _page;        
        internal PdfBookmark _parent;     
        internal float _y;
        // a named destination the bookmark goes to instead of a page (443's PdfFilter)
        internal string _dest;                

        // specifies bookmark order within the PDF document
        // (to preserve original order after sorting)
        private static int _ctr;

        // ** ctor
        internal PdfBookmark(string text, int level, PdfPage page, float y)
        {
            _text = text;
            _level = level;
            _page = page;
            _y = y;

            // order independent of level (--> sort algorithm is NOT stable!)
            _order = _ctr;
            // The counter is static, so _order ranks creation across every instance, not just
            // within one document.
            _ctr++;
        }

        // ** object model

        /// <summary>
        /// Gets or sets the bookmark text.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets or sets the bookmark level.
        /// </summary>
        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// Gets or sets the PDF page the bookmark points to.
        /// </summary>
        public PdfPage Page
        {
            get { return _page; }
            set { _page = value; }
        }

        /// <summary>
        /// Gets the page index the bookmark points to.
        /// </summary>
        public int PageIndex
        {
            get
            {
                if (_page != null && _page._doc != null)
                {
                    // Returns -1 when the page has no document or is not in that document's page
                    // list.
                    return _page._doc.Pages.IndexOf(_page);
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets or sets the vertical position of the bookmark's target.
        /// </summary>
        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        // ** overrides

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            int compare = 0;
            PdfBookmark other = (PdfBookmark)obj;

            // order
            if (compare == 0)
            {
                // _order differs for any two distinct bookmarks, so the later steps only decide a
                // comparison of an object with itself.
                compare = _order - other._order;
            }

            // level
            if (compare == 0)
            {
                compare = _level - other._level;
            }

            // parent (maintains grouping)
            if (compare == 0 && _parent != null)
            {
                // If other has no parent, the nested CompareTo returns 1.
                compare = _parent.CompareTo(other._parent);
            }

            // page
            if (compare == 0)
            {
                compare = PageIndex - other.PageIndex;
            }

            // Y (descending... so documents completely conform to order by page and Y, strange but true)
            if (compare == 0)
            {
                // Higher Y sorts first. The difference is scaled by 1000 and truncated: Y 100
                // against 200 gives 100000, and gaps under 0.001 compare equal.
                compare = (int)(1000 * (other._y - _y));
            }

            return compare;
        }

        // ** Pdf-generation

        internal void Write(TorveRexDocumentBase doc)
        {
            // add bookmark object
            _objID = doc.BeginObj("Bookmark");
            doc.BeginDict();
            doc.AddDictEntry("Title", _text, true);

            // add destination (page and position)
            if (_dest != null)
                doc.AddDictEntry("Dest", _dest, true);
            else
            {
            int pageID = _page._objID;
            // XYZ with null left and zoom leaves those to the viewer and sets only the top to _y.
            doc.Write("/Dest [ {0} /XYZ null {1} null ]\r\n", doc.FmtReference(pageID), doc.FmtDouble(_y));
            }

            // add internal bookmark links
            WriteInfo(doc, "Parent", BookmarkInfoEnum.Parent);
            WriteInfo(doc, "First", BookmarkInfoEnum.FirstChild);
            WriteInfo(doc, "Prev", BookmarkInfoEnum.Previous);
            WriteInfo(doc, "Next", BookmarkInfoEnum.Next);
            WriteInfo(doc, "Last", BookmarkInfoEnum.LastChild);
            WriteInfo(doc, "Count", BookmarkInfoEnum.ChildCount);

            // finish bookmark
            doc.EndDict();
            doc.EndObj();
        }

        internal void WriteInfo(TorveRexDocumentBase doc, string name, BookmarkInfoEnum info)
        {
            int bookmarkIndex = GetInfo(doc, info);
            // A negative result means that link doesn't exist, so the key is left out.
            if (bookmarkIndex < 0) return;

            // Count is handled slightly differently (just a number...)
            if (info == BookmarkInfoEnum.ChildCount)
            {
                // Count is written only when deeper entries follow. A zero count is left out.
                if (bookmarkIndex > 0)
                    doc.AddDictEntry("Count", bookmarkIndex);
                return;
            }

            // Assumes the valid bookmarks are written as consecutive objects right after the
            // outline object, in list order. Index 2 with outline object 40 gives object 43.
            int targetObjID = bookmarkIndex + doc._bookmarks._objID + 1;
            doc.AddDictEntry(name, doc.FmtReference(targetObjID));
        }

        internal int GetInfo(TorveRexDocumentBase doc, BookmarkInfoEnum info)
        {
            // Every link comes from list position and _level alone. _parent is not used, so the
            // list must already be in outline order.
            var bm = doc._bookmarks._valid;
            int i = bm.IndexOf(this);
            switch (info)
            {
                case BookmarkInfoEnum.Parent:
                    for (int j = i - 1; j >= 0; j--)
                    {
                        // The parent is the nearest earlier shallower entry, so levels may jump by
                        // more than one.
                        if (bm[j]._level < _level)
                            return j;
                    }
                    return -1;

                case BookmarkInfoEnum.FirstChild:
                    // A first child exists only when the very next entry is deeper.
                    if (i < bm.Count - 1 && bm[i + 1]._level > _level)
                    {
                        return i + 1;
                    }
                    return -1;

                case BookmarkInfoEnum.LastChild:
                    int last = -1;
                    for (int k = i + 1; k < bm.Count; k++)
                    {
                        if (bm[k]._level <= _level)
                            break;
                        // The last direct child: the last entry at the first child's level.
                        if (bm[k]._level == bm[i + 1]._level)
                            last = k;
                    }
                    return last;

                case BookmarkInfoEnum.Next:
                    for (int j = i + 1; j < bm.Count; j++)
                    {
                        if (bm[j]._level == _level)
                        {
                            return j;
                        }
                        // Siblings are searched only until a shallower entry ends the parent's
                        // subtree.
                        if (bm[j]._level < _level)
                        {
                            break;
                        }
                    }
                    return -1;

                case BookmarkInfoEnum.Previous:
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (bm[j]._level == _level)
                        {
                            return j;
                        }
                        if (bm[j]._level < _level)
                        {
                            break;
                        }
                    }
                    return -1;

                case BookmarkInfoEnum.ChildCount:
                    for (int j = i + 1; j < bm.Count; j++)
                    {
                        // Counts every deeper entry up to the next one at this level or higher.
                        // Levels 0,1,2,0 give 2 for index 0.
                        if (bm[j]._level <= _level)
                            return j - i - 1;
                    }
                    return 0;
            }
            return -1;
        }
    }
}
