// The UWP viewer's page elements, in no part (268_C1WinFlexViewer's PageGridPanel is the Windows Forms pane's, on its
// own toolkit), written from their callers in the pane (C1FlexViewerPane.4-.6), C1PageHolder and PressedPointInfo:
// - PageGridPanel: the grid of pages that is a page set's root content; the pane sets its rows, columns and spacing
//   and asks it for the page under a point;
// - PageFrameElement: a cell of that grid, a content element whose content is the page's PageElement;
// - PageElement: a page holder's element, sized as its page (in the page's pixels at zoom 1) and drawn by the holder.
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Xaml.Document;
using C1.Xaml.DxToolkit;

namespace C1.Xaml.FlexViewer
{
    internal class PageGridPanel : DxGridPanel
    {
        private readonly C1FlexViewerPane _fvp;

        internal PageGridPanel(C1FlexViewerPane fvp)
        {
            _fvp = fvp;
        }

        internal C1FlexViewerPane Pane => _fvp;

        // The grid takes the keyboard, the pointer and its capture (panning and selecting in the pages).
        internal override bool Focusable => true;
        internal override bool HitTestable => true;
        internal override bool CanCapture => true;

        /// <summary>
        /// The page element whose bounds, in this panel's pixels, hold the point; null between pages or outside them.
        /// </summary>
        internal PageElement GetPageElement(float x, float y)
        {
            var elements = Elements;
            for (int i = 0; i < elements.Count; i++)
            {
                var frame = elements[i] as PageFrameElement;
                if (frame == null)
                    continue;
                var page = frame.PageElement;
                RectF rc;
                if (page != null && GetChildBounds(page, false, out rc) && rc.Contains(x, y))
                    return page;
            }
            return null;
        }
    }

    internal class PageFrameElement : DxContentElement
    {
        internal PageFrameElement(C1PageHolder pageHolder)
        {
            Content = new PageElement(pageHolder);
        }

        internal PageElement PageElement => Content as PageElement;
    }

    internal class PageElement : DxElement
    {
        private readonly C1PageHolder _pageHolder;

        /// <summary>
        /// Links the holder to its element (the holder draws through it and the pane finds a page's bounds by it) and
        /// takes the page's size.
        /// </summary>
        internal PageElement(C1PageHolder pageHolder)
        {
            _pageHolder = pageHolder;
            pageHolder.PageElement = this;
            UpdateSize();
        }

        internal C1PageHolder PageHolder => _pageHolder;

        internal override bool HitTestable => true;

        /// <summary>The element's size is its page's, in pixels at zoom 1 (the provider's zoom scales it).</summary>
        internal void UpdateSize()
        {
            TargetWidth = _pageHolder.PageWidth;
            TargetHeight = _pageHolder.PageHeight;
        }

        /// <summary>
        /// Draws the visible part of the page: the clip is taken into the page's coordinates (at zoom 1, from the
        /// page's top left) and the device context is scaled by the zoom and moved to the page's place while the
        /// holder draws.
        /// </summary>
        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var provider = Provider;
            var host = provider == null ? null : provider.Host as PageSetHost;
            if (host == null || EmptyBounds)
                return;
            var b = Bounds;
            b.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref b);
            if (!clipRect.HasSpace)
                return;
            float k = provider.ZoomFactor;
            var pageClip = new RectF((clipRect.Left - b.Left) / k, (clipRect.Top - b.Top) / k, clipRect.Width / k, clipRect.Height / k);
            var rt = host.DeviceContext;
            var old = rt.Transform;
            var scale = Matrix3x2.Scaling(k, k);
            var move = Matrix3x2.Translation(b.Left, b.Top);
            rt.Transform = Matrix3x2.Multiply(ref scale, ref move);
            try
            {
                var attrs = DrawAttrs.Default;
                _pageHolder.DrawPage(host, ref pageClip, _pageHolder.Pane.HighlightingManager, ref attrs);
            }
            finally
            {
                rt.Transform = old;
            }
        }

        public override void Dispose()
        {
            if (_pageHolder.PageElement == this)
                _pageHolder.PageElement = null;
            base.Dispose();
        }
    }
}
