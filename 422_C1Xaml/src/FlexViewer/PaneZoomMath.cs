// Written from the callers (the pane's ApplySpecialZoom, GetPageSetIndex and GuessPageIndex in
// C1FlexViewerPane.Core.cs): the pane's zoom fitting and page set arithmetic, which need no XAML object.
using System;

namespace C1.Xaml.FlexViewer
{
    internal static class PaneZoomMath
    {
        /// <summary>The smallest and largest zoom the pane applies (5% and 1000%).</summary>
        internal const float MinZoom = 0.05f;
        internal const float MaxZoom = 10f;

        /// <summary>
        /// The zoom that a zoom mode gives to content of the given size (at zoom 1, padding included) in a view
        /// of the given size: 1 for ActualSize, the view's width over the content's for PageWidth, the smaller of
        /// the two ratios for WholePage; Custom keeps the current zoom. An empty view or content keeps it too.
        /// </summary>
        internal static float FitZoom(FlexViewerZoomMode mode, float contentWidth, float contentHeight,
            float viewWidth, float viewHeight, float currentZoom)
        {
            float zoom;
            switch (mode)
            {
                case FlexViewerZoomMode.ActualSize:
                    zoom = 1f;
                    break;
                case FlexViewerZoomMode.PageWidth:
                    if (contentWidth <= 0f || viewWidth <= 0f)
                        return currentZoom;
                    zoom = viewWidth / contentWidth;
                    break;
                case FlexViewerZoomMode.WholePage:
                    if (contentWidth <= 0f || contentHeight <= 0f || viewWidth <= 0f || viewHeight <= 0f)
                        return currentZoom;
                    zoom = Math.Min(viewWidth / contentWidth, viewHeight / contentHeight);
                    break;
                default:
                    zoom = currentZoom;
                    break;
            }
            return ClampZoom(zoom);
        }

        internal static float ClampZoom(float zoom)
        {
            if (float.IsNaN(zoom) || zoom <= 0f)
                return 1f;
            return Math.Max(MinZoom, Math.Min(MaxZoom, zoom));
        }

        /// <summary>
        /// The page set that holds a page, the inverse of the pane's SetPageSetIndex: every page is its own set
        /// when the document is not paginated; one set in continuous view; with facing pages the first page is
        /// alone in set 0 and each later set holds rows * 2 pages; else rows * columns pages a set.
        /// </summary>
        internal static int PageSetIndexOf(int pageIndex, bool paginated, bool continuous, bool facingPages, int rows, int columns)
        {
            if (pageIndex <= 0)
                return 0;
            if (!paginated)
                return pageIndex;
            if (continuous)
                return 0;
            rows = Math.Max(1, rows);
            if (facingPages)
                return (pageIndex + 1) / (rows * 2);
            return pageIndex / (rows * Math.Max(1, columns));
        }

        /// <summary>
        /// The page a view shows, from the pages' tops and bottoms (the same units as the offset): the first page
        /// whose bottom lies below the view's top plus a third of its height; -1 when there is none.
        /// </summary>
        internal static int PageAtOffset(float[] tops, float[] bottoms, float viewTop, float viewHeight)
        {
            if (tops == null || bottoms == null || tops.Length == 0)
                return -1;
            float y = viewTop + Math.Max(0f, viewHeight) / 3f;
            int last = Math.Min(tops.Length, bottoms.Length) - 1;
            for (int i = 0; i <= last; i++)
            {
                if (bottoms[i] > y)
                    return i;
            }
            return last;
        }
    }
}
