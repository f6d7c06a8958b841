using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;
#if !SILVERLIGHTFULL
using System.ComponentModel;
using System.Windows.Forms;
#endif
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    /// <summary>
    ///<para>
    /// Represents a single page in a <see cref="C1PrintDocument" />.
    /// </para>
    /// </summary>
    [C1ClassSerialization(true)]
    public partial class C1Page : IOwnedCollectionItem, ICollectionOwner, IDocumentLocation
    {
        // Containing PageCollection
        [C1ParentReference] private C1PageCollection _owner = null;

        // Location of a page within pages's 2-D array (<see cref="C1PrintDocument.Pages" />).
        [XmlAttribute("X")] private int _x;
        [XmlAttribute("Y")] private int _y;
        // Number of (visible) page.
        [XmlAttribute("PageNo")] private int _pageNo;
        // Total number of (visible) pages in a document.
        [XmlAttribute("PageCount")] private int _pageCount;

        // Page settings which are permanent (can be changed in layout).
        [XmlElement("PageSettings")] private C1PageSettings _pageSettings;

        // Output rendering fragments
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        [C1CollectionSerialization(false, true)]
        [XmlElement("Fragments")]
        private RenderFragmentCollection _fragments;

        // Resolved page.
        [C1TypeSerialization(C1TypeSerializationEnum.None)] 
        [XmlElement("ResolvedPage")]
        [C1ReferenceDest]
        private ResolvedPage _resolvedPage = null;
        private PageResolvedInfo _resolvedInfo = null;

        #region ** ctor

        private C1Page()
        {
            _pageSettings = new C1PageSettings();
        }
        internal C1Page(int x, int y, C1PageSettings pageSettings, int pageNo, int pageCount)
        {
            _pageSettings = new C1PageSettings();
            _pageSettings.AssignFrom(pageSettings);
            _x = x;
            _y = y;
            _pageNo = pageNo;
            _pageCount = pageCount;
        }

        #endregion

        #region ** utilities

        // Output title and outlines.
        private void WriteOutlines(OutlineNodeCollection outlines, Graphics graphics, int level)
        {
            String recData;
            Rectangle rect;
            foreach (OutlineNode or in outlines)
            {
                if (or.Location != null)
                {
                    if (or.Location.Page == this)
                    {
                        // Write bookmark to metafile.
                        recData = string.Format(CultureInfo.InvariantCulture, "%PDFHdr|{0}|{1}", level, or.Caption);
                        rect = Utils.Round(Utils.ConvertUnits(or.Location.Location, or.Location.LocationUnit,
                           UnitTypeEnum.Pixel, or.Location.LocationDpi, or.Location.LocationDpi,
                           graphics.DpiX, graphics.DpiY));
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (BinaryWriter bw = new BinaryWriter(ms))
                            {
                                bw.Write(0x88880001u);
                                bw.Write((int)rect.X);
                                bw.Write((int)rect.Y);
                                bw.Write((int)rect.Right);
                                bw.Write((int)rect.Bottom);
                                bw.Write((UInt32)recData.Length);
                                bw.Write(System.Text.Encoding.Unicode.GetBytes(recData));
                                bw.Close();
                                graphics.AddMetafileComment(ms.ToArray());
                            }
                        }
                    }
                    if (or.HasChildren)
                    {
                        WriteOutlines(or.Children, graphics, level + 1);
                    }
                }
            }
        }

        private RenderInputButton GetAcceptButton(RenderFragmentCollection fragments)
        {
            RenderInputButton button;
            foreach (RenderFragment rf in fragments)
            {
                button = rf.RenderObject as RenderInputButton;
                if (button != null && button.AcceptButton)
                    return button;
                if (rf.HasChildren)
                {
                    button = GetAcceptButton(rf.Children);
                    if (button != null)
                        return button;
                }
            }
            return null;
        }

        private void GetInputFragments(RenderFragmentCollection fragments, ArrayList list)
        {
            foreach (RenderFragment rf in fragments)
            {
                if (rf is RenderInputFragment)
                    list.Add(rf);
                if (rf.HasChildren)
                    GetInputFragments(rf.Children, list);
            }
        }

        private void ProcessDocumentTitle(HeaderFooterSectionBase documentTitle, RenderFragment titleFragment)
        {
            if (titleFragment == null)
                return;
            PageAreaBase pagePart = documentTitle.GetPageArea(this);
            FragmentResolvedInfo fragmentResolvedInfo = titleFragment.RenderObject.ResolvedInfo;
            fragmentResolvedInfo.SetLeftTop(pagePart, pagePart.Bounds.Left, pagePart.Bounds.Top);
            fragmentResolvedInfo.SetRightBottom(pagePart, pagePart.Bounds.Right, pagePart.Bounds.Bottom);
            fragmentResolvedInfo.Width = pagePart.Bounds.Width;
            fragmentResolvedInfo.Height = pagePart.Bounds.Height;
            documentTitle.ResolvedPage = ResolvedPage;
            titleFragment.ResolveLayout();
        }

        private void ProcessDocumentLayer(PageOverlayBase documentLayer)
        {
            RenderObject ro = documentLayer.SectionObject;
            if (ro == null)
                return;
            RenderFragment rf = documentLayer.CreateFragment();
            documentLayer.ResolvedPage = ResolvedPage;
            rf.ResolveLayout();
        }

        #endregion

        #region ** internal

        internal void ClearTemporaryInfo()
        {
            _resolvedPage.ClearTemporaryInfo();
        }

        // Process rendering document.
        internal void Resolve()
        {
            if (_resolvedPage == null)
                _resolvedPage = new ResolvedPage(this);
            RenderFragment headerFragment;
            RenderFragment footerFragment;
            _resolvedPage.ResolvePageLayout(out headerFragment, out footerFragment);
            ProcessDocumentTitle(Document.Header, headerFragment);
            ProcessDocumentTitle(Document.Footer, footerFragment);
            ProcessDocumentLayer(Document.WaterMark);
            ProcessDocumentLayer(Document.Overlay);
        }

        internal void PrepareForReresolving(C1PageSettings pageSettings)
        {
            _resolvedPage = null;
            _resolvedInfo = null;
            if (pageSettings != null)
               _pageSettings.AssignFrom(pageSettings);
            if (HasFragments)
            {
                foreach (RenderFragment fragment in _fragments)
                {
                    fragment.DetachFromRenderObject();
                }
            }
            _fragments = null;
        }

        #endregion

        #region ** public

        /// <summary>
        /// Draws contents of this page to specified graphics object.
        /// It does not draw page borders, used size, etc.
        /// </summary>
        /// <param name="graphics">Output graphics.</param>
        /// <param name="renderInputControls">Render buttons, fields, etc.</param>
        public void Draw(Graphics graphics, bool renderInputControls)
        {
            if (!HasFragments)
                return;
            graphics.PageUnit = GraphicsUnit.Pixel;

            foreach (RenderFragment fragment in _fragments)
            {
                Rectangle rect;
                if (Document.ClipPage)
                    rect = Document.FromRU(fragment.PageArea.Bounds, graphics.DpiX, graphics.DpiY, false);
                else
                    rect = Document.FromRU(new RectangleD(0, 0, ResolvedPage.FullWidth, ResolvedPage.FullHeight),
                        graphics.DpiX, graphics.DpiY, false);
                fragment.Draw(graphics, rect, renderInputControls);
            }

            // Write outlines to the output graphics.
            WriteOutlines(Document.Outlines, graphics, 1);
        }

        /// <summary>
        /// Creates a Metafile representing this page.
        /// </summary>
        /// <returns>Page as <see cref="Metafile" />.</returns>
        /// <remarks>
        /// Make it sure, that you have set all required page-related
        /// properties before with correct values, especially <see cref="ResolvedUnit" /> perhaps
        /// should be set to Pixel (see <see cref="C1PrintDocument.Paginate" />).
        /// This function does NOT expand paginated document.
        /// </remarks>
        public Metafile AsMetafile()
        {
            return AsMetafile(Document.EmfType, true);
        }

        public Metafile AsMetafile(bool renderInputControls)
        {
            return AsMetafile(Document.CreationGraphics, Document.EmfType, true, renderInputControls);
        }

        /// <summary>
        /// Creates a Metafile representing this page.
        /// </summary>
        /// <param name="emfType">Format of metafile (EMF or EMF+).</param>
        /// <param name="whiten">Makes background color white.</param>
        /// <returns>Page as <see cref="Metafile" />.</returns>
        /// <remarks>
        /// Make it sure, that you have set all required page-related
        /// properties before with correct values, especially <see cref="ResolvedUnit" /> perhaps
        /// should be set to Pixel (see <see cref="C1PrintDocument.Paginate" />).
        /// This function does NOT expand paginated document.
        /// </remarks>
        public Metafile AsMetafile(EmfType emfType, bool whiten)
        {
            return AsMetafile(Document.CreationGraphics, emfType, whiten, true);
        }

        /// <summary>
        /// Creates a Metafile representing this page.
        /// </summary>
        /// <param name="referenceGraphics">Reference graphics used to create the metafile.</param>
        /// <param name="emfType">Format of metafile (EMF or EMF+).</param>
        /// <param name="whiten">Makes background color white.</param>
        /// <returns>Page as <see cref="Metafile" />.</returns>
        /// <remarks>
        /// Make it sure, that you have set all required page-related
        /// properties before with correct values, especially <see cref="ResolvedUnit" /> perhaps
        /// should be set to Pixel (see <see cref="C1PrintDocument.Paginate" />).
        /// This function does NOT expand paginated document.
        /// </remarks>
        public Metafile AsMetafile(Graphics referenceGraphics, EmfType emfType, bool whiten, bool renderInputControls)
        {
            return InternalAsMetafile(referenceGraphics, emfType, whiten, renderInputControls, SmoothingMode.Default);
        }

        public Metafile AsMetafile(Graphics referenceGraphics, EmfType emfType, bool whiten, bool renderInputControls, SmoothingMode smoothingMode)
        {
            return InternalAsMetafile(referenceGraphics, emfType, whiten, renderInputControls, smoothingMode);
        }

        private Metafile InternalAsMetafile(Graphics referenceGraphics, EmfType emfType, bool whiten, bool renderInputControls, SmoothingMode smoothingMode)
        {
            Graphics g;
            if (referenceGraphics == null)
                g = Graphics.FromHwnd(IntPtr.Zero);
            else
                g = referenceGraphics;

            Metafile metafile;
            C1MetafileInfo metafileInfo;
            RectangleF rect;
            try {
                float dpix = g.DpiX;
                float dpiy = g.DpiY;
                IntPtr hdc = g.GetHdc();
                try {
                    rect = new RectangleF(0, 0, (float)Document.FromRU(ResolvedPage.FullWidth, UnitTypeEnum.Pixel, dpix),
                        (float)Document.FromRU(ResolvedPage.FullHeight, UnitTypeEnum.Pixel, dpiy));
                    metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, emfType);
                    metafileInfo = new C1MetafileInfo((float)Document.FromRU(ResolvedPage.FullWidth, UnitTypeEnum.Mm, dpix),
                        (float)Document.FromRU(ResolvedPage.FullHeight, UnitTypeEnum.Mm, dpiy), dpix, dpiy,
                        (int)dpix != (int)GraphicsUtils.RealDpiX || (int)dpiy != (int)GraphicsUtils.RealDpiY);
                } finally {
                    g.ReleaseHdc(hdc);
                }
            }
            finally {
                if (referenceGraphics == null)
                    g.Dispose();
            }
            using (g = Graphics.FromImage(metafile)) {
                metafileInfo.WriteToMetafile(g);
                g.PageUnit = GraphicsUnit.Pixel;
                if (whiten)
                    g.FillRectangle(Brushes.White, rect);
                g.SmoothingMode = smoothingMode;
                this.Draw(g, renderInputControls);
            }
            return metafile;
        }

        public C1HyperlinkInfo FindHyperlink(PointD ptPage)
        {
            RenderFragment fragment = FindFragment(ptPage);
            if (fragment == null)
                return null;
            return fragment.FindHyperlink(new PointD(ptPage.X - fragment.Bounds.X - fragment.InnerLeft,
                ptPage.Y - fragment.Bounds.Y - fragment.InnerTop));
        }

        public RenderFragment FindFragment(PointD ptPage)
        {
            if (!HasFragments)
                return null;
            return Fragments.FindByPosition(ptPage);
        }

        public C1HyperlinkInfoCollection GetHyperlinks()
        {
            if (!HasFragments)
                return null;
            C1HyperlinkInfoCollection coll = new C1HyperlinkInfoCollection();
            // Reverse order is most suitable for searching topmost hyperlinks.
            for (int i = _fragments.Count - 1; i >= 0; i--) {
                _fragments[i].GetHyperlinks(coll);
            }
            if (coll.Count == 0)
                return null;
            return coll;
        }

        public RenderInputFragment[] GetInputFragments(bool sort)
        {
            if (!HasFragments)
                return new RenderInputFragment[0];
            ArrayList list = new ArrayList();
            GetInputFragments(Fragments, list);
            if (sort)
                list.Sort(TabOrderComparer.Instance);
            // Convert ArrayList to array.
            return (RenderInputFragment[]) list.ToArray(typeof(RenderInputFragment));
        }

        #endregion

        #region ** IOwnedCollectionItem implementation

        /// <summary>
        /// Owner of page object.
        /// </summary>
        public C1PageCollection Owner { get { return _owner; } }

        #endregion

        #region ** properties

        /// <summary>
        /// Button which is accept button. It is same as <see cref="RenderInputButton.AcceptButton" />.
        /// </summary>
        public RenderInputButton AcceptButton
        {
            get { return HasFragments ? GetAcceptButton(Fragments) : null; }
        }

        /// <summary>
        /// X absolute position of a page in 2D page array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int X { get { return _x; } internal set { _x = value; } }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int Y { get { return _y; } internal set { _y = value; } }

        /// <summary>
        /// Rendering information for a page.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ResolvedPage ResolvedPage { get { return _resolvedPage; } }

        /// <summary>
        /// Rendering information for a page.
        /// </summary>
        public PageResolvedInfo ResolvedInfo
        {
            get
            {
                if (_resolvedInfo == null && _resolvedPage != null)
                    _resolvedInfo = new PageResolvedInfo(_resolvedPage);
                return _resolvedInfo;
            }
        }

        /// <summary>
        /// Page settings for a single page.
        /// </summary>
        public C1PageSettings PageSettings { get { return _pageSettings; } }

        /// <summary>
        /// Page number (index of <see cref="C1Page" /> with visible = true).
        /// </summary>
        public int PageNo
        {
            get { return _pageNo; }
            set
            {
                if (_pageNo == value)
                    return;
                _pageNo = value;
                if (Document != null)
                    Document.OnPageChangedInt(this);
            }
        }

        /// <summary>
        /// Total number of visible pages.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                if (_pageCount == value)
                    return;
                _pageCount = value;
                if (Document != null)
                    Document.OnPageChangedInt(this);
            }
        }

        /// <summary>
        /// Document which owns the page.
        /// </summary>
        public C1PrintDocument Document
        {
            get { return _owner != null ? _owner.Document : null; }
        }

        /// <summary>
        /// Indicates whether the page has output fragments.
        /// </summary>
        public bool HasFragments
        {
            get { return _fragments != null && _fragments.Count > 0; }
        }

        public RenderFragmentCollection Fragments
        {
            get
            {
                if (_fragments == null)
                    _fragments = new RenderFragmentCollection(this);
                return _fragments;
            }
        }

        public int Index
        {
            get { return _owner != null ? _owner.IndexOf(this) : -1; }
        }

        public bool IsEmpty
        {
            get
            {
                if (!HasFragments)
                    return true;

                foreach (RenderFragment rf in _fragments)
                {
                    if (rf.RenderObject.DocumentPart == Document.Body)
                        return false;
                }
                return true;
            }
        }

        #endregion

        #region ** IOwnedCollectionItem implementation

        object IOwnedCollectionItem.Owner { get { return _owner; } set { _owner = (C1PageCollection)value; } }

        #endregion

        #region ** ICollectionOwner

        void ICollectionOwner.OnClear(object sender) { }
        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item) { }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
            if (sender == _fragments && Document != null)
                Document.OnPageChangedInt(this);
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item) { }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
            if (sender == _fragments && Document != null)
                Document.OnPageChangedInt(this);
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
            if (sender == _fragments && Document != null)
                Document.OnPageChangedInt(this);
        }

        #endregion
        
        #region ** IDocumentLocation

        C1Page IDocumentLocation.Page { get { if (_resolvedPage == null) throw new Exception(Strings.Page.Errors.PageIsNotResolved); return this; } }
        RectangleD IDocumentLocation.Location
        {
            get { if (_resolvedPage == null) throw new Exception(Strings.Page.Errors.PageIsNotResolved); return _resolvedPage.Bounds; }
        }
        string IDocumentLocation.Description { get { return string.Format(Strings.DocumentLocation.Page, Index); } }
        UnitTypeEnum IDocumentLocation.LocationUnit { get { return Document.ResolvedUnit; } }
        float IDocumentLocation.LocationDpi { get { return Document.CreationDpi; } }

        #endregion

        #region ** classes

        // Sorts all fragments in accordence to tab order (left-to-right, top-to-bottom).
        private class TabOrderComparer : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                RenderInputFragment big1 = (RenderInputFragment)x;
                RenderInputFragment big2 = (RenderInputFragment)y;
                if (big1.FC.EQ(big1.InnerBoundsOnPage.Y, big2.InnerBoundsOnPage.Y))
                    return Math.Sign(big1.InnerBoundsOnPage.X - big2.InnerBoundsOnPage.X);
                else
                    return Math.Sign(big1.InnerBoundsOnPage.Y - big2.InnerBoundsOnPage.Y);
            }
            public static TabOrderComparer Instance = new TabOrderComparer();
        }

        #endregion
    }
}
