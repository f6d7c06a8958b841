// In no part: the members 519's RtfExporter (C1.FenleVel.Export, partial) calls on itself that no file of it
// declares, written from its callers: the page being written (_page_bookmark, the page index the page bookmarks
// and page fields are taken from) and the document's page count, lengths in the output's points (Convert, as
// 015's RTF exporter's GetUnitValue(unit, default)), an object's bounds on its page, hyperlink addresses and the
// [HyperlinkPageNo] tag of a text, which fragments the page itself draws (the watermark) or the exporter draws as a
// picture (the overlay), which objects are complex, the document's information.
using System;
using System.Globalization;
using System.Text;

namespace C1.FenleVel.Export
{
    public partial class RtfExporter
    {
        /// <summary>The index of the document's page being written (0 for the page header and footer).</summary>
        int _page_bookmark;

        /// <summary>The number of the document's pages (0 without a C1PrintDocument).</summary>
        int _totalPageCount
        {
            get
            {
                C1PrintDocument document = Utils.AsC1PrintDocument(Document);
                return document != null ? document.Pages.Count : 0;
            }
        }

        /// <summary>A length in points: its own when it is an absolute length (not auto, not relative to a font
        /// or a parent), else <paramref name="defaultValue"/> as it is.</summary>
        double Convert(Unit value, double defaultValue)
        {
            LengthAbs length = value.AsUnit as LengthAbs;
            if (length == null || length.Units == UnitTypeEnum.Default || length.Units == UnitTypeEnum.Em
                || length.Units == UnitTypeEnum.Ex)
                return defaultValue;
            return Utils.ConvertUnits(length.Value, length.Units, ExportUnit);
        }

        /// <summary>A length of the document (a table fragment's row height or column width) in points.</summary>
        double Convert(double value)
        {
            return GetUnitValue(value);
        }

        /// <summary>A length in <paramref name="unit"/> units in points.</summary>
        double Convert(UnitTypeEnum unit, double value)
        {
            return GetUnitValue(unit, value);
        }

        /// <summary>Where an object lies on the page being written (_page_bookmark), in points; empty when it has
        /// no fragment there (015's RTF exporter's GetRenderBounds).</summary>
        RectangleD ConvertToRectangleD(RenderObject r)
        {
            PageIndex = _page_bookmark;
            return GetRenderBounds(r);
        }

        /// <summary>The address a hyperlink leads to in the word document ("#" and a bookmark for an anchor or
        /// page of the document); null without a target.</summary>
        string ExtractUrl(C1Hyperlink hyperlink)
        {
            return GetLinkTarget(hyperlink);
        }

        /// <summary>Puts the number of the page a text's hyperlink leads to in for the document's
        /// [HyperlinkPageNo] tag (empty when it leads to no page).</summary>
        void ProcessHyperlinkText(StringBuilder text, C1Hyperlink hyperlink)
        {
            C1PrintDocument document = Utils.AsC1PrintDocument(Document);
            string tag = document != null
                ? document.TagOpenParen + "HyperlinkPageNo" + document.TagCloseParen
                : "[HyperlinkPageNo]";
            if (text.ToString().IndexOf(tag, StringComparison.Ordinal) < 0)
                return;
            int pageNo = -1;
            if (hyperlink != null && hyperlink.LinkTarget != null && document != null)
            {
                C1Page page = _page_bookmark >= 0 && _page_bookmark < document.Pages.Count ? document.Pages[_page_bookmark] : null;
                pageNo = hyperlink.LinkTarget.GetPageNo(page, document);
            }
            text.Replace(tag, pageNo >= 1 ? pageNo.ToString(CultureInfo.CurrentCulture) : string.Empty);
        }

        /// <summary>The page layout's object (watermark, overlay ...) an object belongs to: the object itself or
        /// the outermost render object that holds it.</summary>
        static RenderObject OutermostObject(RenderObject r)
        {
            while (r != null && r.Owner is RenderObject)
                r = (RenderObject)r.Owner;
            return r;
        }

        /// <summary>Whether a fragment belongs to a layer of the page: an object in the page section of type
        /// <typeparamref name="TSection"/>, or the page layout's object <paramref name="layer"/> picks.</summary>
        bool IsOfPageLayer<TSection>(RenderFragment fragment, Func<PageLayout, RenderObject> layer)
        {
            RenderObject top = OutermostObject(fragment != null ? fragment.RenderObject : null);
            if (top == null)
                return false;
            if (top.Owner is TSection)
                return true;
            C1PrintDocument document = Utils.AsC1PrintDocument(Document);
            return document != null && document.PageLayout != null && top == layer(document.PageLayout);
        }

        /// <summary>Whether a fragment is drawn by the page itself (the page layout's watermark): the word
        /// document's pages have no such layer, so it is not written.</summary>
        bool IsRtfPage(RenderFragment fragment)
        {
            return IsOfPageLayer<WatermarkSection>(fragment, layout => layout.Watermark);
        }

        /// <summary>Whether a fragment is drawn as a picture on the page's canvas rather than as flowing text:
        /// the page layout's overlay, which lies over the page's content.</summary>
        bool ShouldRenderAsImage(RenderFragment fragment)
        {
            return IsOfPageLayer<OverlaySection>(fragment, layout => layout.Overlay);
        }

        /// <summary>Whether an object cannot be written as a plain paragraph or table: a container (area, table)
        /// with borders, a background or a child placed at a fixed position; with <paramref name="deep"/> also one
        /// whose children are complex.</summary>
        bool IsComplexRenderObject(RenderObject r, bool deep)
        {
            if (r == null)
                return false;
            bool container = r is C1.FenleVel.RenderArea || r is C1.FenleVel.RenderTable;
            if (container && !IsSimpleStyle(r))
                return true;
            if (!r.HasChildren)
                return false;
            foreach (RenderObject child in r.Children)
            {
                if (!child.X.IsAuto || !child.Y.IsAuto)
                    return true;
                if (deep && IsComplexRenderObject(child, true))
                    return true;
            }
            return false;
        }
    }
}
