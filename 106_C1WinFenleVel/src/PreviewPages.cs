// Written from its callers: the pane's page model, which stands in no part (378's later PreviewPageDocBase family,
// seen through its subclasses PreviewPageMultiDoc/PreviewPageVNext, is in no part either). Callers: the pane
// (FenleVelPane.cs, .2.cs: Pages, HyperlinksMap; .5.cs: PagesChanging/PagesChanged drive the page layout, which
// relays out only at the outermost change, so every PagesChanging is paired with one PagesChanged; .6.cs: GetImage
// to paint), the document handlers (DocumentHandlerBase.cs, DocumentHandlers.cs: PreviewPageSimple of a printed
// image; DocumentHandlerC1Doc.cs: PreviewPageC1Doc of a C1PrintDocument page; DocumentHandlerBindingList.cs:
// PreviewPageExternal of a list item, renumbered through Index, BeginChanges(append) for an item added at the end),
// EmptyDoc.cs (DetachedPreviewDoc copies the images, GetImage(true), and follows single-page changes by NewIndex),
// PreviewSelection.cs (GetPageMap: the page's text map), 109's FenleVelPane.cs (ClonePageImages to print).
// Compiled with the pane (see /work/wt/plan106.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// A page shown by the preview pane: its image, and the text and hyperlink maps read from it on demand.
    /// </summary>
    public abstract class PreviewPageBase
    {
        private EmfPageMap _pageMap;
        private float _pageMapDpiX;
        private float _pageMapDpiY;
        private C1HyperlinkInfoCollection _hyperlinksMap;

        /// <summary>
        /// The page's image: a metafile for document pages. <paramref name="renderInputControls"/> asks the input
        /// controls of a document page drawn into it (a copy made to keep, print or export); the pane paints
        /// without them, as it shows the live controls itself.
        /// </summary>
        public abstract Image GetImage(bool renderInputControls);

        /// <summary>Drops what was read from the image, so that the next request reads the page again.</summary>
        public virtual void RefreshImage()
        {
            _pageMap = null;
            _hyperlinksMap = null;
        }

        /// <summary>
        /// The page's hyperlinks in document coordinates, as the document handler gives them (null when it has
        /// none); the pane fills it on the first hit test of the page.
        /// </summary>
        public C1HyperlinkInfoCollection HyperlinksMap
        {
            get { return _hyperlinksMap; }
            set { _hyperlinksMap = value; }
        }

        /// <summary>
        /// The text map of the page at a resolution, read from its metafile once for that resolution (empty for a
        /// page that is no metafile).
        /// </summary>
        internal EmfPageMap GetPageMap(float dpiX, float dpiY)
        {
            if (_pageMap == null || _pageMapDpiX != dpiX || _pageMapDpiY != dpiY)
            {
                _pageMap = new EmfPageMap(GetImage(false) as Metafile, dpiX, dpiY);
                _pageMapDpiX = dpiX;
                _pageMapDpiY = dpiY;
            }
            return _pageMap;
        }
    }

    /// <summary>A page that is an image made beforehand (a printed page of a PrintDocument, a list's image).</summary>
    public class PreviewPageSimple : PreviewPageBase
    {
        private readonly Image _image;

        public PreviewPageSimple(Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            _image = image;
        }

        /// <summary>The image itself; a copy when it is asked to keep (it has no input controls to draw).</summary>
        public override Image GetImage(bool renderInputControls)
        {
            return renderInputControls ? (Image)_image.Clone() : _image;
        }
    }

    /// <summary>
    /// A page that is an item of the document's list (an <see cref="IList"/> of images); the handler renumbers
    /// <see cref="Index"/> when items are inserted, removed or moved before it.
    /// </summary>
    public class PreviewPageExternal : PreviewPageBase
    {
        private readonly IList _list;
        private int _index;

        public PreviewPageExternal(IList list, int index)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            _list = list;
            _index = index;
        }

        /// <summary>The item's position in the list.</summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    RefreshImage();
                }
            }
        }

        /// <summary>The list item at <see cref="Index"/> when it is an image (else null); a copy when asked to keep.</summary>
        public override Image GetImage(bool renderInputControls)
        {
            Image image = _index >= 0 && _index < _list.Count ? _list[_index] as Image : null;
            return image != null && renderInputControls ? (Image)image.Clone() : image;
        }
    }

    /// <summary>
    /// A page of a generated <see cref="C1PrintDocument"/>: its metafile, drawn on first use with the pane's
    /// smoothing and kept until <see cref="RefreshImage"/>.
    /// </summary>
    public class PreviewPageC1Doc : PreviewPageBase
    {
        private readonly C1PrintDocument _doc;
        private readonly int _pageIndex;
        private readonly SmoothingMode _smoothingMode;
        private Metafile _metafile;

        public PreviewPageC1Doc(C1PrintDocument doc, int pageIndex, SmoothingMode smoothingMode)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            _doc = doc;
            _pageIndex = pageIndex;
            _smoothingMode = smoothingMode;
        }

        /// <summary>The document page's index.</summary>
        public int PageIndex
        {
            get { return _pageIndex; }
        }

        /// <summary>
        /// The page's metafile: the kept one, without the input controls; a new one, with them, when asked (it is
        /// the caller's to keep or dispose).
        /// </summary>
        public override Image GetImage(bool renderInputControls)
        {
            if (renderInputControls)
                return MakeMetafile(true);
            if (_metafile == null)
                _metafile = MakeMetafile(false);
            return _metafile;
        }

        public override void RefreshImage()
        {
            base.RefreshImage();
            if (_metafile != null)
            {
                _metafile.Dispose();
                _metafile = null;
            }
        }

        /// <summary>The page drawn into a new metafile on a screen-compatible reference graphics.</summary>
        protected virtual Metafile MakeMetafile(bool renderInputControls)
        {
            // the document's EMF type; not whitened (the pane paints the page's paper itself); no metafile comments
            PageDrawParams drawParams = new PageDrawParams(null, false, renderInputControls, false, false, _smoothingMode);
            using (Bitmap reference = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(reference))
                return _doc.Pages[_pageIndex].AsMetafile(g, drawParams);
        }
    }

    /// <summary>
    /// The pages the preview pane shows. Every change is announced by PagesChanging before and PagesChanged after:
    /// one pair for a single change, one pair for a batch between BeginChanges and EndChanges.
    /// </summary>
    public class PreviewPages : IEnumerable
    {
        private readonly List<PreviewPageBase> _pages = new List<PreviewPageBase>();
        private int _batchLevel;
        private bool _batchAppendOnly;
        private int _batchFirstIndex;
        private int _batchChanges;

        /// <summary>Raised before the pages change (a batch: once, at its start).</summary>
        public event PagesChangeEventHandler PagesChanging;

        /// <summary>Raised after the pages changed (a batch: once, at its end).</summary>
        public event PagesChangeEventHandler PagesChanged;

        public int Count
        {
            get { return _pages.Count; }
        }

        public bool IsEmpty
        {
            get { return _pages.Count == 0; }
        }

        /// <summary>A page; setting one replaces it (PageChanged).</summary>
        public PreviewPageBase this[int index]
        {
            get { return _pages[index]; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                Change(PagesChangeTypeEnum.PageChanged, index, delegate { _pages[index] = value; });
            }
        }

        /// <summary>Adds a page at the end (PageAppended).</summary>
        public void Add(PreviewPageBase page)
        {
            Insert(_pages.Count, page);
        }

        /// <summary>Inserts a page: PageAppended at the end, PageAdded before it.</summary>
        public void Insert(int index, PreviewPageBase page)
        {
            if (page == null)
                throw new ArgumentNullException("page");
            if (index < 0 || index > _pages.Count)
                throw new ArgumentOutOfRangeException("index");
            PagesChangeTypeEnum type = index == _pages.Count ? PagesChangeTypeEnum.PageAppended : PagesChangeTypeEnum.PageAdded;
            Change(type, index, delegate { _pages.Insert(index, page); });
        }

        /// <summary>Removes a page (PageDeleted).</summary>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= _pages.Count)
                throw new ArgumentOutOfRangeException("index");
            Change(PagesChangeTypeEnum.PageDeleted, index, delegate { _pages.RemoveAt(index); });
        }

        /// <summary>Removes every page (Reset).</summary>
        public void Clear()
        {
            Change(PagesChangeTypeEnum.Reset, -1, delegate { _pages.Clear(); });
        }

        /// <summary>Starts a batch of changes that ends in a Reset.</summary>
        public void BeginChanges()
        {
            BeginChanges(false);
        }

        /// <summary>
        /// Starts a batch of changes, announced now by one PagesChanging. <paramref name="appendOnly"/> tells that
        /// the batch only adds pages at the end: if it adds exactly one, EndChanges announces that page appended
        /// (the pane lays out only the new page), else a Reset. Batches nest; the outermost one announces.
        /// </summary>
        public void BeginChanges(bool appendOnly)
        {
            if (_batchLevel++ > 0)
            {
                _batchAppendOnly &= appendOnly;
                return;
            }
            _batchAppendOnly = appendOnly;
            _batchFirstIndex = _pages.Count;
            _batchChanges = 0;
            OnPagesChanging(appendOnly
                ? new PagesChangeEventArgs(PagesChangeTypeEnum.PageAppended, _pages.Count)
                : new PagesChangeEventArgs(PagesChangeTypeEnum.Reset));
        }

        /// <summary>Ends a batch; the outermost end announces the batch's changes by one PagesChanged.</summary>
        public void EndChanges()
        {
            if (_batchLevel == 0)
                throw new InvalidOperationException("EndChanges without BeginChanges.");
            if (--_batchLevel > 0)
                return;
            bool oneAppended = _batchAppendOnly && _batchChanges == 1 && _pages.Count == _batchFirstIndex + 1;
            OnPagesChanged(oneAppended
                ? new PagesChangeEventArgs(PagesChangeTypeEnum.PageAppended, _batchFirstIndex)
                : new PagesChangeEventArgs(PagesChangeTypeEnum.Reset));
        }

        /// <summary>Copies of the pages' images with their input controls drawn, to print or keep.</summary>
        public ArrayList ClonePageImages()
        {
            ArrayList images = new ArrayList(_pages.Count);
            foreach (PreviewPageBase page in _pages)
                images.Add(page.GetImage(true));
            return images;
        }

        public IEnumerator GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        protected virtual void OnPagesChanging(PagesChangeEventArgs e)
        {
            PagesChangeEventHandler handler = PagesChanging;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnPagesChanged(PagesChangeEventArgs e)
        {
            PagesChangeEventHandler handler = PagesChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>One change: announced by a pair of its own outside a batch, counted inside one.</summary>
        private void Change(PagesChangeTypeEnum type, int index, Action apply)
        {
            if (_batchLevel > 0)
            {
                if (type != PagesChangeTypeEnum.PageAppended)
                    _batchAppendOnly = false;
                _batchChanges++;
                apply();
                return;
            }
            OnPagesChanging(new PagesChangeEventArgs(type, index));
            apply();
            OnPagesChanged(new PagesChangeEventArgs(type, index));
        }
    }
}
