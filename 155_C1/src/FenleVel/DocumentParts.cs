// In no part under C1.FenleVel (the classic engine's C1.FenleVelClient.DocumentBody and BordersSplitMode are other
// full names): the parts of a document that hold its render objects (the body; the header, footer, watermark and
// overlay are 519's page sections), the body's block flow, the requests and actions of a layout change and the split
// mode of borders, written from their callers (018's C1PrintDocument halves, 015's C1Page and PageAreaTitle,
// 519's PageArranger, PageLayout and FragmentLayoutInfo, 017's SplitParams, the XPS border shapes).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>How the borders of an object split over pages: left out, drawn square, or rounded.</summary>
    public enum BordersSplitMode
    {
        None,
        Square,
        Round,
    }

    /// <summary>A change of layout a fragment asks its host for (a new page, column or page layout).</summary>
    internal class LayoutRequest
    {
        /// <summary>The change asked for; null asks for none.</summary>
        public LayoutChangeBase Change { get; set; }
    }

    /// <summary>The page breaks and layout changes to do before or after a fragment.</summary>
    internal class PageActions
    {
        public bool NewPage;
        public bool NewColumn;
        public LayoutChangeBase LayoutChange;

        public bool IsEmpty
        {
            get { return !NewPage && !NewColumn && LayoutChange == null; }
        }
    }

    /// <summary>The positions (in resolved units) where a fragment splits, in one direction.</summary>
    internal class SplitCollection : List<double>
    {
    }

    /// <summary>What a split of nested fragments shares: the fragment the split started from.</summary>
    public class SplitContext
    {
        internal RenderFragment TopFragment;
    }

    /// <summary>The document's body: its top-level render objects, laid out in block flow from page to page
    /// (top to bottom or left to right by the document's stacking rule), and the point where the next block
    /// goes.</summary>
    public partial class DocumentBody : ICollectionOwner, IRenderObjectContainer
    {
        private readonly C1PrintDocument _document;
        private RenderObjectCollection _children;
        private DocPoint _curDocPoint;
        private RenderGraphics _blockGraphics;
        private RenderGraphics _directGraphics;

        internal DocumentBody(C1PrintDocument document)
        {
            _document = document;
        }

        public C1PrintDocument Document
        {
            get { return _document; }
        }

        public StackingRulesEnum Stacking
        {
            get { return _document.Stacking; }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>The body's objects; made on first use, so HasChildren asks without making it. The C1d form
        /// (155's XML serializer) writes them and reads them back into this collection, each by its type's alias.</summary>
        [System.Xml.Serialization.XmlElement("Children")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        [C1.FenleVel.Serialization.C1CollectionSerialization(false, true)]
        public RenderObjectCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new RenderObjectCollection(this);
                return _children;
            }
        }

        /// <summary>Where the next block of the flow goes (null while the document is not generating).</summary>
        internal DocPoint CurDocPoint
        {
            get { return _curDocPoint; }
            set { _curDocPoint = value; }
        }

        internal RenderGraphics CurrentBlockRenderGraphics
        {
            get { return _blockGraphics; }
        }

        internal Graphics CurrentBlockGraphics
        {
            get { return _blockGraphics != null ? _blockGraphics.Graphics : null; }
        }

        internal RenderGraphics CurrentDirectRenderGraphics
        {
            get { return _directGraphics; }
        }

        internal Graphics CurrentDirectGraphics
        {
            get { return _directGraphics != null ? _directGraphics.Graphics : null; }
        }

        internal void Clear()
        {
            if (_children != null)
            {
                _children.Clear();
                _children = null;
            }
            ClearTemporaryInfo();
        }

        internal void ClearTemporaryInfo()
        {
            _curDocPoint = null;
            _blockGraphics = null;
            _directGraphics = null;
        }

        /// <summary>Adds the object to the body and lays it out at the current point of the flow.</summary>
        internal void RenderBlock(RenderObject ro)
        {
            if (ro == null)
                throw new ArgumentNullException("ro");
            Children.Add(ro);
            if (_curDocPoint == null)
            {
                PageAreaBase area;
                new LayoutPageArranger(PageDirectionEnum.Default, null).Arrange(this, null, out area);
                if (area == null)
                    return;
                MoveTo(area);
            }
            Generate(_curDocPoint, new List<RenderObject> { ro });
        }

        /// <summary>Lays the objects out one after the other from <paramref name="pos"/> on: a page or column break
        /// an object asks for before or after it is made by the page arrangers, and an object that does not fit in
        /// the rest of the current column goes on to the next column or page, unless it already starts one. The
        /// point after the last object is the body's current point.</summary>
        internal void Generate(DocPoint pos, List<RenderObject> objects)
        {
            if (pos == null)
                throw new ArgumentNullException("pos");
            _curDocPoint = pos;
            foreach (RenderObject ro in objects)
            {
                if (_document.p_m)
                    break;
                if (ro.Visibility == VisibilityEnum.Collapse)
                    continue;
                if (!AtColumnStart)
                    DoLayoutChange(ro.LayoutChangeBefore, ro);
                RenderFragment rf = ro.FirstFragment ?? ro.InternalBuildFragment();
                if (rf == null)
                    continue;
                bool vertical = Stacking != StackingRulesEnum.BlockLeftToRight;
                // a block without a width of its own spans the rest of its column across the flow
                FragmentResolvedInfo info = ro.InternalResolvedInfo;
                if (vertical && !ro.Width.IsAbs && info != null && !info.HasDim(RefDim.Width))
                    info.SetDim(RefDim.Width, _curDocPoint.AvailWidth);
                rf.ResolveLayout();
                double width = rf.Bounds.Width, height = rf.Bounds.Height;
                double needed = vertical ? height : width;
                double avail = vertical ? _curDocPoint.AvailHeight : _curDocPoint.AvailWidth;
                // a table (a text) that may split puts the rows (lines) that fit here and goes on with the rest in the
                // next column; where none fits here, it starts the next column and splits there
                while (vertical && needed > avail && ro.SplitVertBehavior != SplitBehaviorEnum.Never)
                {
                    RenderFragment tail = Split(rf, avail);
                    if (tail == null)
                    {
                        if (AtColumnStart)
                            break;
                        if (!Arrange(new ColumnArranger(), _curDocPoint.Column))
                            return;
                        avail = _curDocPoint.AvailHeight;
                        continue;
                    }
                    PlaceFragment(rf, _curDocPoint.Column, _curDocPoint.X, _curDocPoint.Y, rf.Bounds.Width, rf.Bounds.Height);
                    C1Page page = _curDocPoint.Column.Page;
                    if (!Arrange(new ColumnArranger(), _curDocPoint.Column))
                        return;
                    if (tail is RenderTableFragment)
                        ((RenderTableFragment)tail).RepeatHeader(_curDocPoint.Column.Page != page);
                    rf = tail;
                    rf.ResolveLayout();
                    width = rf.Bounds.Width;
                    height = needed = rf.Bounds.Height;
                    avail = _curDocPoint.AvailHeight;
                }
                if (needed > avail && !AtColumnStart && !Arrange(new ColumnArranger(), _curDocPoint.Column))
                    break;
                PlaceFragment(rf, _curDocPoint.Column, _curDocPoint.X, _curDocPoint.Y, width, height);
                if (vertical)
                    _curDocPoint.Y += height;
                else
                    _curDocPoint.X += width;
                DoLayoutChange(ro.LayoutChangeAfter, ro);
            }
        }

        /// <summary>Splits a table between its rows (a text between its lines) where it passes avail: the rest,
        /// returned, or null where nothing is split off (see RenderTableFragment.SplitRows, TextUtils.SplitLines).</summary>
        private RenderFragment Split(RenderFragment rf, double avail)
        {
            return rf is RenderTableFragment ? ((RenderTableFragment)rf).SplitRows(avail, AtColumnStart)
                : rf is RenderTextFragmentBase ? TextUtils.SplitLines((RenderTextFragmentBase)rf, avail, AtColumnStart) : null;
        }

        /// <summary>Whether the current point is at the start of its column (nothing placed in it yet).</summary>
        private bool AtColumnStart
        {
            get
            {
                PageColumn column = _curDocPoint.Column;
                return Stacking != StackingRulesEnum.BlockLeftToRight
                    ? _curDocPoint.Y <= column.Bounds.Top
                    : _curDocPoint.X <= column.Bounds.Left;
            }
        }

        /// <summary>Makes the page or column break a layout change asks for.</summary>
        private void DoLayoutChange(LayoutChangeBase change, RenderObject ro)
        {
            if (change is LayoutChangeNewPage)
                Arrange(new RenderedPageArranger(PageDirectionEnum.Default, null, ro), _curDocPoint.Column);
            else if (change is LayoutChangeNewColumn)
                Arrange(new ColumnArranger(), _curDocPoint.Column);
        }

        /// <summary>Moves the flow to the area the arranger gives (false where it gives none: generation stops).</summary>
        private bool Arrange(PageArranger arranger, PageAreaBase from)
        {
            PageAreaBase area;
            arranger.Arrange(this, from, out area);
            if (area == null)
                return false;
            MoveTo(area);
            return true;
        }

        private void MoveTo(PageAreaBase area)
        {
            PageColumn column = (PageColumn)area;
            _curDocPoint = new DocPoint(column, column.Bounds.Left, column.Bounds.Top);
        }

        /// <summary>Places the fragment and its children on the area, the children relative to their parent.</summary>
        private static void PlaceFragment(RenderFragment rf, PageAreaBase area, double x, double y, double width, double height)
        {
            rf.PageArea = area;
            // a fragment its object built itself (015's RenderTable) or split off is recorded as the object's here
            if (rf.RenderObject.Fragments.IndexOf(rf) < 0)
                rf.RenderObject.Fragments.Add(rf);
            if (rf.Parent == null)
            {
                rf.Bounds = new RectangleD(x, y, width, height);
                area.Page.Fragments.Add(rf);
            }
            FragmentResolvedInfo info = rf.RenderObject.ResolvedInfo;
            info.SetLeftTop(area, x, y);
            info.SetRightBottom(area, x + width, y + height);
            if (rf.HasChildren)
                foreach (RenderFragment child in rf.Children)
                    PlaceFragment(child, area, x + child.Bounds.Left, y + child.Bounds.Top, child.Bounds.Width, child.Bounds.Height);
            rf.ResolvingFinished();
        }

        #region the page arrangers' steps (519's PageArranger calls them by these names)
        /// <summary>The current point of the flow.</summary>
        internal DocPoint p_g
        {
            get { return _curDocPoint; }
        }

        /// <summary>Goes on with an empty page: its areas laid out anew where the page layout may have changed
        /// (<paramref name="relayout"/>), and the flow at the start of its first column.</summary>
        internal void m_ai(C1Page page, bool relayout)
        {
            if (relayout)
            {
                PageLayout layout = _document.CurrentPageLayout;
                page.PrepareForReresolving(layout != null ? layout.PageSettings : null);
                page.Resolve();
            }
            MoveTo(page.ResolvedPage.Body[0]);
        }

        /// <summary>Adds a page after <paramref name="fromPage"/> (the last page where null), below it or to its right
        /// by <paramref name="direction"/>, of the current page layout's settings; no page is added past the
        /// document's MaxPages (its p_m is then set).</summary>
        internal void m_aj(PageDirectionEnum direction, C1Page fromPage, out C1Page page)
        {
            C1PageCollection pages = _document.Pages;
            if (_document.MaxPages > 0 && pages.Count >= _document.MaxPages)
            {
                _document.p_m = true;
                page = pages.Count > 0 ? pages[pages.Count - 1] : null;
                return;
            }
            if (fromPage == null && pages.Count > 0)
                fromPage = pages[pages.Count - 1];
            int x = 0, y = 0;
            if (fromPage != null)
            {
                if (direction == PageDirectionEnum.Horizontal)
                {
                    x = fromPage.X + 1;
                    y = fromPage.Y;
                }
                else
                {
                    x = fromPage.X;
                    y = fromPage.Y + 1;
                }
            }
            // the page the flow leaves is complete: PageAdded tells of it before the next one is made
            if (pages.Count > 0)
                _document.OnPageCompleted(pages[pages.Count - 1]);
            PageLayout layout = _document.CurrentPageLayout;
            C1PageSettings settings = layout != null && layout.PageSettings != null ? layout.PageSettings : new C1PageSettings();
            page = new C1Page(x, y, settings, pages.Count + 1, 0);
            pages.Add(page);
            _document.ConfigurePage(page);
            page.Resolve();
            _document.LastAddedPage = page;
        }

        /// <summary>The column after <paramref name="column"/> on its page, else the first column of a new page.</summary>
        internal void m_ak(PageColumn column, out PageColumn next)
        {
            if (column == null && _curDocPoint != null)
                column = _curDocPoint.Column;
            if (column != null)
            {
                PageAreaBody body = column.Page.ResolvedPage.Body;
                for (int i = 0; i < body.ColumnCount - 1; i++)
                    if (body[i] == column)
                    {
                        next = body[i + 1];
                        return;
                    }
            }
            C1Page page;
            m_aj(PageDirectionEnum.Default, column != null ? column.Page : null, out page);
            next = _document.p_m ? null : page.ResolvedPage.Body[0];
        }
        #endregion

        /// <summary>Refuses a name another object of the collection has (case ignored).</summary>
        internal static void CheckName(RenderObjectCollection objects, RenderObject ro, string newName)
        {
            if (string.IsNullOrEmpty(newName))
                return;
            for (int i = 0; i < objects.Count; i++)
                if (objects[i] != ro && string.Compare(objects[i].Name, newName, StringComparison.OrdinalIgnoreCase) == 0)
                    throw new ArgumentException(string.Format("An object named '{0}' already stands beside this one.", newName));
        }

        #region IRenderObjectContainer: the body's objects
        RenderObject IRenderObjectContainer.RenderObject
        {
            get { return null; }
        }

        int IRenderObjectContainer.RenderObjectCount
        {
            get { return HasChildren ? _children.Count : 0; }
        }

        RenderObject IRenderObjectContainer.this[int index]
        {
            get { return Children[index]; }
        }

        int IRenderObjectContainer.IndexOfRenderObject(RenderObject ro)
        {
            return HasChildren ? _children.IndexOf(ro) : -1;
        }

        void IRenderObjectContainer.CheckRenderObjectName(RenderObject ro, string newName)
        {
            if (HasChildren)
                CheckName(_children, ro, newName);
        }

        IDocumentPart IRenderObjectContainer.DocumentPart
        {
            get { return null; }
        }
        #endregion

        #region ICollectionOwner: each object put in the body has the body as its owner and the body's document
        void ICollectionOwner.OnClear(object sender)
        {
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
            RenderObject ro = (RenderObject)item;
            ro.NS_SetOwner(_document);
            ro.Owner = this;
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
            ((RenderObject)item).Owner = null;
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
            ((RenderObject)oldValue).Owner = null;
            ((RenderObject)newValue).NS_SetOwner(_document);
            ((RenderObject)newValue).Owner = this;
        }
        #endregion
    }

    public partial class C1PrintDocument
    {
        /// <summary>The page header, footer, overlay and watermark: 519's page sections (each lays the current page
        /// layout's object out on each page).</summary>
        private HeaderSection _header;
        private FooterSection _footer;
        private OverlaySection _overlay;
        private WatermarkSection _waterMark;

        internal HeaderSection Header
        {
            get { return _header; }
        }

        internal FooterSection Footer
        {
            get { return _footer; }
        }

        internal WatermarkSection WaterMark
        {
            get { return _waterMark; }
        }

        internal OverlaySection Overlay
        {
            get { return _overlay; }
        }

        /// <summary>The sections 519's ResolvedPage measures its header and footer areas by.</summary>
        internal HeaderSection CurrentPageHeader
        {
            get { return _header; }
        }

        internal FooterSection CurrentPageFooter
        {
            get { return _footer; }
        }

        /// <summary>The owners 519's PageLayout gives its header, footer, watermark and overlay objects.</summary>
        internal object HeaderOwner
        {
            get { return _header; }
        }

        internal object FooterOwner
        {
            get { return _footer; }
        }

        internal object WatermarkOwner
        {
            get { return _waterMark; }
        }

        internal object OverlayOwner
        {
            get { return _overlay; }
        }

        private bool _generationStopped;

        /// <summary>Set where the body's flow may add no more pages (MaxPages reached): the page arrangers then
        /// give no area.</summary>
        internal bool p_m
        {
            get { return _generationStopped || Cancel; }
            set { _generationStopped = value; }
        }

        /// <summary>The document's comparer of resolved lengths (519's page arrangers).</summary>
        internal Utils.FC p_h
        {
            get { return _fc; }
        }

        /// <summary>Makes <paramref name="layout"/> (the default layout where null) the layout of the pages the
        /// flow adds next; <paramref name="ro"/> is the object whose layout change asked for it.</summary>
        internal void m_ca(PageLayout layout, RenderObject ro)
        {
            if (layout == null)
            {
                RebuildCurrentPageLayout();
                return;
            }
            if (layout == _currentPageLayout)
                return;
            _currentPageLayout.Clear();
            _currentPageLayout.MergeFrom(PageLayouts.Default);
            _currentPageLayout.MergeFrom(layout);
        }

        /// <summary>Makes the current page layout the one the document's page layouts give the page laid out next
        /// (the last page while it is laid out anew): the last page's, the first page's, the even or odd pages',
        /// each over the default layout.</summary>
        private void RebuildCurrentPageLayout()
        {
            DocumentPageLayouts layouts = PageLayouts;
            int pageNo = _processLastPageLayout ? Pages.Count : Pages.Count + 1;
            PageLayout layout = _processLastPageLayout ? layouts.LastPage : null;
            if (layout == null && pageNo == 1)
                layout = layouts.FirstPage;
            if (layout == null)
                layout = pageNo % 2 == 0 ? layouts.EvenPages : layouts.OddPages;
            _currentPageLayout.Clear();
            _currentPageLayout.MergeFrom(layouts.Default);
            _currentPageLayout.MergeFrom(layout);
        }

        /// <summary>Takes the page layout the object's layout change before it names, where it names one.</summary>
        internal void m_bz(RenderObject ro)
        {
            LayoutChangeNewPage change = ro != null ? ro.LayoutChangeBefore as LayoutChangeNewPage : null;
            if (change != null)
                m_ca(null, ro);
        }

        /// <summary>The page the body's flow added last (reported by OnPageAdded after a regeneration).</summary>
        internal C1Page LastAddedPage
        {
            get { return _lastAddedPage; }
            set { _lastAddedPage = value; }
        }
    }

    public partial class RenderObjectCollection
    {
        /// <summary>The object (in the collection or below it, depth first) that has the anchor named
        /// <paramref name="anchorName"/>, and the anchor; null where none has it.</summary>
        internal RenderObject FindByAnchorName(string anchorName, out C1Anchor anchor)
        {
            for (int i = 0; i < Count; i++)
            {
                RenderObject ro = this[i];
                if (ro.HasAnchors)
                    foreach (C1Anchor a in ro.Anchors)
                        if (a.Name == anchorName)
                        {
                            anchor = a;
                            return ro;
                        }
                if (ro.HasChildren)
                {
                    RenderObject found = ro.Children.FindByAnchorName(anchorName, out anchor);
                    if (found != null)
                        return found;
                }
            }
            anchor = null;
            return null;
        }
    }

    public abstract partial class RenderObject : IRenderObjectContainer
    {
        #region IRenderObjectContainer: the object's children
        RenderObject IRenderObjectContainer.RenderObject
        {
            get { return this; }
        }

        int IRenderObjectContainer.RenderObjectCount
        {
            get { return HasChildren ? Children.Count : 0; }
        }

        RenderObject IRenderObjectContainer.this[int index]
        {
            get { return Children[index]; }
        }

        int IRenderObjectContainer.IndexOfRenderObject(RenderObject ro)
        {
            return HasChildren ? Children.IndexOf(ro) : -1;
        }

        void IRenderObjectContainer.CheckRenderObjectName(RenderObject ro, string newName)
        {
            if (HasChildren)
                DocumentBody.CheckName(Children, ro, newName);
        }

        IDocumentPart IRenderObjectContainer.DocumentPart
        {
            get { return null; }
        }
        #endregion

        /// <summary>What holds this object: its parent, else the part of the document (the body, a page section).</summary>
        internal IRenderObjectContainer OwnerInt
        {
            get { return Parent != null ? Parent : Owner as IRenderObjectContainer; }
        }

        /// <summary>The object's place among those its owner holds (-1 where it has no owner).</summary>
        internal int IndexInOwner
        {
            get
            {
                IRenderObjectContainer owner = OwnerInt;
                return owner != null ? owner.IndexOfRenderObject(this) : -1;
            }
        }

        /// <summary>The part of the document the object's top-level ancestor stands in (null while in none).</summary>
        internal object DocumentPart
        {
            get
            {
                RenderObject ro = this;
                while (ro.Parent != null)
                    ro = ro.Parent;
                return ro.Owner is DocumentBody || ro.Owner is PageSectionBase ? ro.Owner : null;
            }
        }

        /// <summary>How the object's borders split where a page break cuts it across (horizontally) or down
        /// (vertically).</summary>
        public BordersSplitMode BordersSplitHorzMode { get; set; }

        public BordersSplitMode BordersSplitVertMode { get; set; }
    }
}
