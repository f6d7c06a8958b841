// A page's content streams (its Contents: one stream or an array of them, read in order as one) and its article
// beads (B: the thread beads on the page, ISO 32000-1, 12.4.3). Written from their caller (Page).
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using GrapeCity.Documents.Pdf.Articles;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// One stream of a page's content.
    /// </summary>
    internal class PageContentStream : ContentStream
    {
        private byte[] _data;

        /// <summary>
        /// The page the stream belongs to; set while it is in the page's collection.
        /// </summary>
        public Page Page { get; internal set; }

        /// <summary>
        /// Appends the decoded content to the stream.
        /// </summary>
        internal void CopyContentToStream(Stream target)
        {
            if (_data != null)
            {
                target.Write(_data, 0, _data.Length);
                return;
            }
            using (var s = GetStream())
                s.CopyTo(target);
        }

        /// <summary>
        /// Replaces the content with the given bytes (already decoded).
        /// </summary>
        internal void SetContent(byte[] data)
        {
            _data = data;
            mi_PdfFlags |= c_flgChanged;
        }

        /// <summary>
        /// Called when the page it belongs to leaves the document: the stream keeps its content but no page.
        /// </summary>
        internal void OnRemoved()
        {
            Page = null;
        }

        internal class Parser : PdfObjParser<PageContentStream, PdfStreamObject>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, PdfStreamObject value, out PageContentStream obj)
            {
                obj = new PageContentStream();
                obj.Read(value);
                return true;
            }
        }
    }

    internal class PageContentStreamCollection : Collection<PageContentStream>
    {
        public PageContentStreamCollection(Page page)
        {
            Page = page;
        }

        public Page Page { get; }

        protected override void InsertItem(int index, PageContentStream item)
        {
            base.InsertItem(index, item);
            item.Page = Page;
        }

        protected override void SetItem(int index, PageContentStream item)
        {
            this[index].Page = null;
            base.SetItem(index, item);
            item.Page = Page;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Page = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Page = null;
            base.ClearItems();
        }
    }

    internal class PageArticleBeadCollection : Collection<ArticleBead>
    {
        public PageArticleBeadCollection(Page page)
        {
            Page = page;
        }

        public Page Page { get; }

        protected override void InsertItem(int index, ArticleBead item)
        {
            base.InsertItem(index, item);
            item.Page = Page;
        }
    }
}

namespace GrapeCity.Documents.Pdf.Articles
{
    /// <summary>
    /// An article bead: a rectangle of a page that is part of an article thread.
    /// </summary>
    internal class ArticleBead : PdfIndirectSerializableObject
    {
        /// <summary>
        /// The bead's rectangle as the file gives it (bottom-up user space).
        /// </summary>
        public RectangleF R { get; set; }

        /// <summary>
        /// The bead's rectangle in the page's top-down space; set by UpdateCoords once the bead is on a page.
        /// </summary>
        public RectangleF Bounds { get; private set; }

        public Page Page { get; internal set; }

        internal void UpdateCoords()
        {
            if (Page == null)
                return;
            var mb = Page.MediaBox;
            Bounds = new RectangleF(R.X, mb.Bottom - (R.Bottom - mb.Top), R.Width, R.Height);
        }

        internal class Parser : PdfObjParser<ArticleBead, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ArticleBead obj)
            {
                obj = new ArticleBead { R = value.GetRect("R", RectangleF.Empty), OldObjID = value.ObjID };
                return true;
            }
        }
    }
}
