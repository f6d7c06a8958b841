// In no part: the bases of the exporters that write a generated document page by page (PagesExporter: 155's
// PdfExporter) or page by page and object by object (ComplexExporter: 015's HtmlExporter, 519's RtfExporter and
// XlsExporter), over the colleague's Exporter (src/FenleVel/Export.cs), written from the members these exporters call
// and override.
using System;
using System.Drawing.Imaging;

namespace C1.FenleVel.Export
{
    /// <summary>An exporter of a C1PrintDocument's pages: the document, the page being written and the walk over
    /// the pages in the output range (EnumeratePages, ProcessPage).</summary>
    public abstract class PagesExporter : Exporter
    {
        /// <summary>The print document exported (the document or the one a report renders), set as an export
        /// starts.</summary>
        internal C1PrintDocument _printDocument;
        private int _pageIndex;

        /// <summary>The index of the page being written.</summary>
        protected int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        /// <summary>The number of pages of the document.</summary>
        protected int PageCount
        {
            get { return _printDocument != null ? _printDocument.Pages.Count : 0; }
        }

        protected override void Reset()
        {
            base.Reset();
            _printDocument = Utils.AsC1PrintDocument(Document);
            _pageIndex = 0;
        }

        /// <summary>Sets up how a page is drawn into its metafile; the exporters that draw pages override it.</summary>
        protected virtual void PreparePageDrawParams(ref PageDrawParams pdp)
        {
        }

        /// <summary>Takes the picture of one page (in the output range): the exporters that write page images
        /// override it.</summary>
        protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
        }

        /// <summary>Draws each page of the output range into a metafile and hands it to ProcessPage, telling the
        /// export's progress after each.</summary>
        protected void EnumeratePages()
        {
            C1PrintDocument doc = _printDocument ?? Utils.AsC1PrintDocument(Document);
            if (doc == null)
                throw new InvalidOperationException("The document exported is no C1PrintDocument.");
            int count = doc.Pages.Count;
            bool firstPage = true;
            using (C1MetafileInfoReader reader = new C1MetafileInfoReader())
            {
                for (int i = 0; i < count; i++)
                {
                    int pageNo = i + 1;
                    if (Range != null && !Range.Contains(pageNo))
                        continue;
                    _pageIndex = i;
                    using (Metafile pageImage = doc.Pages[i].AsMetafile())
                    {
                        ProcessPage(pageImage, reader.ReadMetafileInfo(pageImage), pageNo, firstPage);
                    }
                    firstPage = false;
                    if (m_LongOperation != null)
                        m_LongOperation(this, new LongOperationEventArgs((double)(i + 1) / count));
                }
            }
        }
    }

    /// <summary>An exporter that writes the document's objects as well as its pages: the units the output
    /// measures in, the objects on the page being written, hyperlink addresses.</summary>
    public abstract partial class ComplexExporter : PagesExporter
    {
        private bool _paginated = true;
        private bool _fixedPositioning;
        private int _currentPage;

        /// <summary>Whether the output keeps the document's pages (else the objects flow as one).</summary>
        public bool Paginated
        {
            get { return _paginated; }
            set { _paginated = value; }
        }

        /// <summary>Whether objects keep their places on the page (absolute positions) in the output.</summary>
        public bool FixedPositioning
        {
            get { return _fixedPositioning; }
            set { _fixedPositioning = value; }
        }

        /// <summary>The page being written, counted from the first page of the output (0).</summary>
        protected int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }
        /// <summary>The units the output writes lengths in, by the older exporters' name (015's HtmlExporter:
        /// pixels; its RtfExporter: points): points.</summary>
        internal virtual UnitTypeEnum UnitType
        {
            get { return UnitTypeEnum.Point; }
        }

        /// <summary>The units the output writes lengths in, by the newer exporters' name (519's RtfExporter,
        /// XlsExporter): UnitType's.</summary>
        internal virtual UnitTypeEnum ExportUnit
        {
            get { return UnitType; }
        }

        /// <summary>A length of the document (in its resolved units, as the layout put it) in the output's units,
        /// pixels at 96 dpi (as 015's HtmlExporter converts).</summary>
        protected double GetUnitValue(double value)
        {
            return Utils.ConvertUnits(value, UnitTypeEnum.Document, ExportUnit, 96, 96);
        }

        /// <summary>An object's coordinate in the output's units: its own when it is an absolute length, else
        /// <paramref name="resolvedValue"/> (where the layout put it, in the document's resolved units).</summary>
        protected double GetDocumentUnitValue(Unit value, double resolvedValue)
        {
            LengthAbs length = value.AsUnit as LengthAbs;
            if (length != null && length.Units != UnitTypeEnum.Pixel && length.Units != UnitTypeEnum.Default
                && length.Units != UnitTypeEnum.Em && length.Units != UnitTypeEnum.Ex)
                return Utils.ConvertUnits(length.Value, length.Units, ExportUnit, 96, 96);
            return GetUnitValue(resolvedValue);
        }

        /// <summary>Whether an object has a fragment on the page being written.</summary>
        protected bool InPage(RenderObject ro)
        {
            if (ro == null || !ro.HasFragments)
                return false;
            foreach (RenderFragment fragment in ro.Fragments)
                if (fragment.PageIndex == PageIndex)
                    return true;
            return false;
        }

        /// <summary>The address a hyperlink writes in the output: its target's.</summary>
        internal virtual string BuildLinkURL(C1Hyperlink hlink)
        {
            return hlink != null && hlink.LinkTarget != null ? hlink.LinkTarget.URL : string.Empty;
        }

        protected override void Reset()
        {
            base.Reset();
            _currentPage = 0;
        }
    }
}
