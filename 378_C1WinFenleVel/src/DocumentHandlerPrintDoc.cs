/*
 * Previews a System.Drawing PrintDocument by turning it into page images with
 * C1PrintController.MakePageImageList and showing each as a PreviewPageSimple. Refresh, reflow,
 * margin changes, and page-settings changes that need reflow all rebuild the pane's pages from
 * scratch inside a DocumentChangingSection. Page settings are read as clones of the document's
 * DefaultPageSettings and written back to it. Hyperlinks and anchors come from metafile page
 * images. Saving produces the page images again and writes the record format that
 * VisitedDocumentStorageImages reads.
 */
namespace C1.Win.FenleVel
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Drawing.Imaging;
    using System.IO;
    using C1.FenleVel;

    class DocumentHandlerPrintDoc : DocumentHandlerBase
    {
        PrintDocument _doc;
        public DocumentHandlerPrintDoc(FenleVelPane pane, PrintDocument doc)
            : base(pane)
        {
            _doc = doc;
        }

        protected override void Disposing()
        {
            // NOTE: don't dispose _doc, since there is no guarantee if it can be accessed later
            base.Disposing();
        }

        public override object Document
        {
            get
            {
                return _doc;
            }
        }

        public override PageSettings PageSettings
        {
            get
            {
                // Returns a clone, so edits by the caller don't reach the document until assigned
                // back through the setter.
                if (_doc == null || _doc.DefaultPageSettings == null)
                    return null;
                else
                    return (PageSettings)_doc.DefaultPageSettings.Clone();
            }
            set
            {
                // Assigning with no document throws WinPreviewException.
                if (_doc == null)
                    throw new WinPreviewException(Strings.DocumentHandler.CannotAssignPageSettings);

                // The previous settings are captured before the assignment so DocumentNeedsReflow
                // can compare them. Pages are rebuilt only when it says so.
                PageSettings oldValue = PageSettings;

                _doc.DefaultPageSettings = value;

                if (DocumentNeedsReflow(oldValue))
                    _refreshDocument();
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return _doc != null;
            }
        }

        public override void RefreshPreview()
        {
            _refreshDocument();
        }

        public override bool Reflowable
        {
            get
            {
                return true;
            }
        }

        public override void Reflow()
        {
            _refreshDocument();
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            // Layout is measured from the already-rendered pane page, so pageIdx must index an
            // existing pane page.
            Image image = _pane.Pages[pageIdx].GetImage(false);
            PrintingUtil.LayoutPage(image, PageSettings, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
            headerHeight = footerHeight = 0;
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            // With no document, nothing changes and false is returned. Otherwise every case,
            // including Vertical, ends in a full rebuild and returns true.
            if (_doc != null)
            {
                switch (marginIndex)
                {
                case MarginIndexEnum.Left:
                    // Horizontal margins convert with DpiX and vertical ones with DpiY. The pixel
                    // value is converted and rounded to an integer Margins value. For example, 48
                    // px at DpiX 96 is half an inch.
                    _doc.DefaultPageSettings.Margins.Left = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.InHs, _pane.DpiX));
                    break;

                case MarginIndexEnum.Right:
                    _doc.DefaultPageSettings.Margins.Right = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.InHs, _pane.DpiX));
                    break;

                case MarginIndexEnum.Top:
                    _doc.DefaultPageSettings.Margins.Top = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.InHs, _pane.DpiY));
                    break;

                case MarginIndexEnum.Bottom:
                    _doc.DefaultPageSettings.Margins.Bottom = (int)Math.Round(Utils.ConvertUnits(value, UnitTypeEnum.Pixel, UnitTypeEnum.InHs, _pane.DpiY));
                    break;

                case MarginIndexEnum.Vertical:
                    // do nothing
                    break;
                }

                _refreshDocument();
                return true;
            }
            return false;
        }

        private void _refreshDocument()
        {
            using (new DocumentChangingSection(this))
            {
                // Existing pages are cleared first, so the rebuilt list starts at index 0.
                _pane.Pages.Clear();
                _pane.Pages.BeginChanges(true);
                // The whole image list is produced before any page is added, so the progress below
                // covers only adding pages.
                System.Collections.ArrayList pages = C1PrintController.MakePageImageList(_doc);
                int i = 0;
                foreach (Image pageImage in pages)
                {
                    if (pageImage != null)
                        _pane.Pages.Add(new PreviewPageSimple(pageImage));
                    // Progress is reported before each increment: with three images it is 0, 1/3,
                    // then 2/3. Null images are skipped but still counted.
                    _pane.OnLongOperation((double)i / Math.Max(pages.Count, i), false);
                    ++i;
                }
                _pane.Pages.EndChanges();
            }
        }

        public override C1.FenleVel.C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            // An index at or past the page count returns null. A non-metafile page or a page
            // without links also gives null.
            if (_pane.Pages.Count <= pageIdx)
                return null;
            Metafile mf = _pane.Pages[pageIdx].GetImage(false) as Metafile;
            if (mf == null)
                return null;
            C1HyperlinkInfoCollection retval = new C1.FenleVel.C1HyperlinkInfoCollection();
            new MetafileHyperlinksHelper().GetHyperlinksAndAnchors(mf, pageIdx, retval, null, _pane.DpiX, _pane.DpiY);
            if (retval.Count <= 0)
                return null;
            return retval;
        }

        public override C1.FenleVel.C1AnchorInfo FindAnchor(string anchorName)
        {
            C1AnchorInfoCollection res = new C1AnchorInfoCollection();
            for (int i = 0; i < _pane.Pages.Count; i++)
            {
                // Pages are scanned in order and the first anchor whose name matches is returned.
                // res is cleared for each page.
                Metafile mf = _pane.Pages[i].GetImage(false) as Metafile;
                if (mf != null)
                {
                    res.Clear();
                    new MetafileHyperlinksHelper().GetHyperlinksAndAnchors(mf, i, null, res, _pane.DpiX, _pane.DpiY);
                    foreach (C1AnchorInfo info in res)
                    {
                        if (info.Anchor.Name == anchorName)
                            return info;
                    }
                }
            }
            return null;
        }

        protected override Type GetVisitedDocumentStorageType()
        {
            return typeof(VisitedDocumentStorageImages);
        }

        protected override void SaveDocumentToStream(Stream stream)
        {
            // The document is printed to images again rather than reusing the pane's pages, so the
            // saved pages reflect its current settings.
            System.Collections.ArrayList pages = C1PrintController.MakePageImageList(_doc);
            foreach (Image pageImage in pages)
            {
                MemoryStream memoryStream = GraphicsUtils.SaveImageToStream(pageImage, pageImage.RawFormat);
                if (memoryStream != null)
                {
                    byte[] bytes = memoryStream.ToArray();

                    // Each record uses the same flag, length and bytes layout as
                    // DocumentHandlerPageList.SaveDocumentToStream.
                    if (pageImage is Metafile)
                        Utils.WriteInt(stream, 1);
                    else
                        Utils.WriteInt(stream, 0);

                    Utils.WriteInt(stream, bytes.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
