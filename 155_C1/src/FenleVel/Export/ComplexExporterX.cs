// ComplexExporter's other half (src/FenleVel/Export/ComplexExporter.cs is the first), written from 519's XlsExporter and
// RtfExporter, 015's HtmlExporter and 155's XlsxExportProvider: the Open XML switch (XLSX for the Excel exporter,
// DOCX for the RTF one); lengths in the output's units (GetUnitValue of a Unit or of a length in a unit) and in
// twips (the Excel book's unit); an object's bounds on the page being written; the page tags of a text put in
// (TextReplaces); the names of the pages' bookmarks; whether a drawn picture is empty.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace C1.FenleVel.Export
{
    public abstract partial class ComplexExporter
    {
        private bool _openXmlDocument;

        /// <summary>Whether the output is the Open XML form of the format (XLSX, DOCX) rather than the older one
        /// (XLS, RTF); the exporter's ExportProvider follows it.</summary>
        public bool OpenXmlDocument
        {
            get { return _openXmlDocument; }
            set { _openXmlDocument = value; }
        }

        /// <summary>A Unit in the output's units: its own length when absolute, else <paramref name="resolvedValue"/>
        /// (where the layout put it, in the document's resolved units).</summary>
        protected double GetUnitValue(Unit value, double resolvedValue)
        {
            return GetDocumentUnitValue(value, resolvedValue);
        }

        /// <summary>A length in <paramref name="unit"/> units (pixels at the screen's resolution) in the output's
        /// units.</summary>
        protected double GetUnitValue(UnitTypeEnum unit, double value)
        {
            return CorrectUnit(unit, ExportUnit, value);
        }

        /// <summary>Where an object's fragment on the page being written lies, in the output's units; empty when
        /// the object has no fragment there.</summary>
        protected RectangleD GetRenderBounds(RenderObject ro)
        {
            if (ro == null || !ro.HasFragments)
                return RectangleD.Empty;
            foreach (RenderFragment fragment in ro.Fragments)
                if (fragment.PageIndex == PageIndex)
                {
                    RectangleD b = fragment.Bounds;
                    return new RectangleD(GetUnitValue(b.X), GetUnitValue(b.Y), GetUnitValue(b.Width), GetUnitValue(b.Height));
                }
            return RectangleD.Empty;
        }

        /// <summary>Puts the page tags of a text written out (the document's TagOpenParen and TagCloseParen around
        /// PageNo, PageCount, PrintedDateTime; "[PageNo]"-style without a document) in for the page being written:
        /// its number and the count of its numbering, and the time now.</summary>
        protected void TextReplaces(StringBuilder sb)
        {
            C1PrintDocument doc = _printDocument ?? Utils.AsC1PrintDocument(Document);
            int pageNo = PageIndex + 1;
            int pageCount = PageCount;
            string open = "[", close = "]";
            if (doc != null)
            {
                if (PageIndex >= 0 && PageIndex < doc.Pages.Count)
                {
                    pageNo = doc.Pages[PageIndex].PageNo;
                    pageCount = doc.Pages[PageIndex].PageCount;
                }
                open = doc.TagOpenParen;
                close = doc.TagCloseParen;
            }
            sb.Replace(open + "PageNo" + close, pageNo.ToString(CultureInfo.CurrentCulture));
            sb.Replace(open + "PageCount" + close, pageCount.ToString(CultureInfo.CurrentCulture));
            sb.Replace(open + "PrintedDateTime" + close, DateTime.Now.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>How a hyperlink in <paramref name="style"/> shows in <paramref name="state"/>: the style's
        /// active, hover or visited attributes when the state has that flag and the style sets them (in that order),
        /// else its normal HyperlinkAttrs; null when the style sets none.</summary>
        protected internal C1HyperlinkAttrs GetHyperlinkAttrs(Style style, C1.FenleVel.Scripting.IScriptContext context, C1HyperlinkStateEnum state)
        {
            if (style == null)
                return null;
            C1HyperlinkAttrs attrs = null;
            if ((state & C1HyperlinkStateEnum.Active) != 0)
                attrs = style.ActiveHyperlinkAttrs;
            if (attrs == null && (state & C1HyperlinkStateEnum.Hover) != 0)
                attrs = style.HoverHyperlinkAttrs;
            if (attrs == null && (state & C1HyperlinkStateEnum.Visited) != 0)
                attrs = style.VisitedHyperlinkAttrs;
            return attrs ?? style.HyperlinkAttrs;
        }

        /// <summary>The name of the bookmark at the start of a page written: from the number the document gives
        /// the page (what a link to the page knows of it), or, for a page with no number, its place in the output.</summary>
        protected internal static string GetNewPageBookmark(int pageNo, int pageIndex)
        {
            return pageNo >= 1
                ? string.Format(CultureInfo.InvariantCulture, "c1page{0}", pageNo)
                : string.Format(CultureInfo.InvariantCulture, "c1page_{0}", pageIndex + 1);
        }

        /// <summary>TextReplaces, and the [HyperlinkPageNo] tag (the number of the page a text's hyperlink leads
        /// to; empty when it leads to no page of the document).</summary>
        protected void ReplaceFields(StringBuilder sb, C1Hyperlink hyperlink)
        {
            TextReplaces(sb);
            C1PrintDocument doc = _printDocument ?? Utils.AsC1PrintDocument(Document);
            string open = doc != null ? doc.TagOpenParen : "[", close = doc != null ? doc.TagCloseParen : "]";
            string tag = open + "HyperlinkPageNo" + close;
            if (sb.ToString().IndexOf(tag, StringComparison.Ordinal) < 0)
                return;
            int pageNo = -1;
            if (hyperlink != null && hyperlink.LinkTarget != null && doc != null)
                pageNo = hyperlink.LinkTarget.GetPageNo(PageIndex >= 0 && PageIndex < doc.Pages.Count ? doc.Pages[PageIndex] : null, doc);
            sb.Replace(tag, pageNo >= 1 ? pageNo.ToString(CultureInfo.CurrentCulture) : string.Empty);
        }

        /// <summary>Where a hyperlink leads in the output: "#" and the anchor's name, "#" and the page's bookmark
        /// (GetNewPageBookmark) for a page of the document, else the target's address (BuildLinkURL); null without
        /// a target.</summary>
        protected string GetLinkTarget(C1Hyperlink hyperlink)
        {
            if (hyperlink == null || hyperlink.LinkTarget == null)
                return null;
            C1LinkTargetAnchor anchor = hyperlink.LinkTarget as C1LinkTargetAnchor;
            if (anchor != null)
                return "#" + anchor.AnchorName;
            C1PrintDocument doc = _printDocument ?? Utils.AsC1PrintDocument(Document);
            if (hyperlink.LinkTarget is C1LinkTargetPage && doc != null)
            {
                int pageNo = hyperlink.LinkTarget.GetPageNo(PageIndex >= 0 && PageIndex < doc.Pages.Count ? doc.Pages[PageIndex] : null, doc);
                if (pageNo >= 1)
                    return "#" + GetNewPageBookmark(pageNo, -1);
            }
            return BuildLinkURL(hyperlink);
        }

        /// <summary>Whether nothing was drawn into <paramref name="rc"/> of a picture (every pixel there fully
        /// transparent); a null picture is empty.</summary>
        protected internal static bool IsEmptyBitmap(Bitmap bmp, Rectangle rc)
        {
            if (bmp == null)
                return true;
            rc.Intersect(new Rectangle(0, 0, bmp.Width, bmp.Height));
            for (int y = rc.Top; y < rc.Bottom; y++)
                for (int x = rc.Left; x < rc.Right; x++)
                    if (bmp.GetPixel(x, y).A != 0)
                        return false;
            return true;
        }

        /// <summary>A length in <paramref name="from"/> units converted to <paramref name="to"/> units (pixels
        /// at the screen's resolution).</summary>
        internal static double CorrectUnit(UnitTypeEnum from, UnitTypeEnum to, double value)
        {
            return Utils.ConvertUnits(value, from, to);
        }

        /// <summary>A length in <paramref name="unit"/> units, in twips.</summary>
        internal static double W2Twips(UnitTypeEnum unit, double value)
        {
            return CorrectUnit(unit, UnitTypeEnum.Twip, value);
        }

        /// <summary>A length of the document (in its resolved unit), in twips.</summary>
        internal double W2Twips(double value)
        {
            return W2Twips(_printDocument != null ? _printDocument.ResolvedUnit : UnitTypeEnum.Twip, value);
        }

        /// <summary>A Unit in twips: its own length when it is absolute, else <paramref name="resolvedValue"/>
        /// (in the document's resolved unit).</summary>
        internal double W2Twips(Unit value, double resolvedValue)
        {
            LengthAbs length = value.AsUnit as LengthAbs;
            if (length != null && length.Units != UnitTypeEnum.Pixel && length.Units != UnitTypeEnum.Default
                && length.Units != UnitTypeEnum.Em && length.Units != UnitTypeEnum.Ex)
                return W2Twips(length.Units, length.Value);
            return W2Twips(resolvedValue);
        }
    }
}
