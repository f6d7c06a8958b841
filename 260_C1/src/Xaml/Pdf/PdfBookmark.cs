using System;
using Windows.UI;
using Windows.Foundation;
using Windows.UI.Xaml;

#if WINDOWS_UWP
namespace C1.Xaml.Pdf
#else
namespace C1.UWP.Pdf
#endif
{
    /// <summary>
    /// Presents a bookmark of a <see cref="TorveRexDocument"/>.
    /// </summary>
    internal class PdfBookmark : IComparable
    {
        // ** fields
        internal int _objID;
        internal int _order;
        internal PdfBookmark _parent;
        internal bool _isOpen;
        private static int _ctr;

        // ** ctor
        internal PdfBookmark(string text, int level, PdfPage page, double y, bool isOpen)
        {
            Text = text;
            Level = level;
            Page = page;
            Y = y;
            _isOpen = isOpen;
            _order = _ctr; _ctr++;
        }
        
        /// <summary>
        /// Gets or sets the text of the bookmark.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the level of the bookmark.
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// Gets or sets the page the bookmark is showing.
        /// </summary>
        public PdfPage Page { get; set; }
        /// <summary>
        /// Gets or sets the vertical position of the page the bookmark is showing.
        /// </summary>
        public double Y { get; set; }

        public int PageIndex
        {
            get
            {
                if (Page != null && Page._doc != null)
                    return Page._doc.Pages.IndexOf(Page);
                return -1;
            }
        }
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            int cmp = 0;
            PdfBookmark other = (PdfBookmark)obj;
            if (cmp == 0)
                cmp = _order - other._order;
            if (cmp == 0)
                cmp = Level - other.Level;
            if (cmp == 0 && _parent != null)
                cmp = _parent.CompareTo(other._parent);
            if (cmp == 0)
                cmp = PageIndex - other.PageIndex;
            if (cmp == 0)
                cmp = (int)(1000 * (other.Y - this.Y));
            return cmp;
        }
        internal void Write(TorveRexDocumentBase doc)
        {
            _objID = doc.BeginObj("Bookmark");
            doc.BeginDict();
            doc.AddDictEntry("Title", Text, true);
            var pagenum = Page._objID;
            doc.Write("/Dest [ {0} /XYZ null {1} null ]\r\n", doc.FmtReference(pagenum), doc.FmtDouble(Y));
            WriteInfo(doc, "Parent", BookmarkInfoEnum.Parent);
            WriteInfo(doc, "First", BookmarkInfoEnum.FirstChild);
            WriteInfo(doc, "Prev", BookmarkInfoEnum.Previous);
            WriteInfo(doc, "Next", BookmarkInfoEnum.Next);
            WriteInfo(doc, "Last", BookmarkInfoEnum.LastChild);
            WriteInfo(doc, "Count", BookmarkInfoEnum.ChildCount);
            doc.EndDict();
            doc.EndObj();
        }
        internal void WriteInfo(TorveRexDocumentBase doc, string name, BookmarkInfoEnum info)
        {
            var index = GetInfo(doc, info);
            if (index < 0) return;
            if (info == BookmarkInfoEnum.ChildCount) // its the count
            {
                if (index > 0)
                    doc.AddDictEntry(name, (long)(_isOpen ? index : -index));
            }else 
            {
                var objId = index + doc.Bookmarks._objID + 1; 
                doc.AddDictEntry(name, doc.FmtReference(objId));
            }
        }
        internal int GetInfo(TorveRexDocumentBase doc, BookmarkInfoEnum info)
        {
            var bmlist = doc.Bookmarks._valid;
            int rc = -1;
            var loc = bmlist.IndexOf(this);
            switch (info)
            {
                case BookmarkInfoEnum.Parent:
                    {
                        for (int x = loc - 1; x >= 0; x--)
                        {
                            if (bmlist[x].Level < this.Level)
                            {
                                rc = x;
                                break;
                            }
                        }
                    } break;
                case BookmarkInfoEnum.FirstChild:
                    {
                        if (loc < bmlist.Count - 1)
                        {
                            if (bmlist[loc + 1].Level > this.Level)
                                rc = loc + 1;
                        }
                    } break;
                case BookmarkInfoEnum.LastChild:
                    {
                        for (int x = loc + 1; x < bmlist.Count; x++)
                        {
                            if (bmlist[x].Level <= this.Level)
                            {
                                break;
                            }
                            if (bmlist[x].Level == bmlist[loc + 1].Level)
                                rc = x;
                        }

                    } break;
                case BookmarkInfoEnum.Next:
                    {
                        for (int x = loc + 1; x < bmlist.Count; x++)
                        {
                            if (bmlist[x].Level == this.Level)
                            {
                                return x;
                            }
                            else if (bmlist[x].Level < this.Level)
                            {
                                return -1;
                            }
                        }
                    } break;
                case BookmarkInfoEnum.Previous:
                    {
                        for (int x = loc - 1; x >= 0; x--)
                        {
                            if (bmlist[x].Level == this.Level)
                            {
                                return x;
                            }
                            else if (bmlist[x].Level < this.Level)
                            {
                                return -1;
                            }
                        }
                    } break;
                case BookmarkInfoEnum.ChildCount:
                    {
                        int cnt = 0;
                        for (int x = loc + 1; x < bmlist.Count; x++)
                        {
                            if (bmlist[x].Level <= this.Level)
                            {
                                return x - loc - 1;
                            }
                            else
                            {
                                cnt++;
                            }
                        }
                        return cnt;
                    }
            }
            return rc;
        }


    }


}
