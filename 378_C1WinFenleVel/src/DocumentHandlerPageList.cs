/*
 * Previews any IEnumerable of Image objects as a fixed list of pages. RefreshPreview wraps each
 * non-null image in a PreviewPageSimple. Hyperlink and anchor lookups scan the metafile elements
 * with MetafileHyperlinksHelper. SaveDocumentToStream writes each image as a record of a type flag
 * (1 for a metafile, 0 otherwise), a byte length and the encoded bytes.
 * VisitedDocumentStorageImages reads that same record sequence back into an ArrayList. Page
 * settings come from the pane's printer settings on first read and never re-lay-out the pages.
 */
namespace C1.Win.FenleVel
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Drawing.Imaging;
    using C1.FenleVel;

    class DocumentHandlerPageList : DocumentHandlerBase
    {
        IEnumerable _doc;
        PageSettings _pageSettings;

        public DocumentHandlerPageList(FenleVelPane pane, IEnumerable doc)
            : base(pane)
        {
            _doc = doc;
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
                // Created on first read, from the pane's printer settings when present. The setter
                // replaces the cached value even though CanSetPageSettings reports false.
                if (_pageSettings == null)
                {
                    if (_pane.PrinterSettings != null)
                    {
                        _pageSettings = new PageSettings(_pane.PrinterSettings);
                    }
                    else
                    {
                        _pageSettings = new PageSettings();
                    }
                }

                return _pageSettings;
            }
            set
            {
                _pageSettings = value;
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return false;
            }
        }

        public override void RefreshPreview()
        {
            double progress = 0;
            double progressMax;
            // The total is known only for an ICollection. Otherwise 1000 is used as a nominal
            // ceiling.
            if (_doc is ICollection)
                progressMax = ((ICollection)_doc).Count;
            else
                progressMax = 1000;
            // Each element is cast to Image, so a non-image element throws InvalidCastException. A
            // null element is skipped but still counted toward progress.
            foreach (Image pageImage in _doc)
            {
                if (pageImage != null)
                    _pane.Pages.Add(new PreviewPageSimple(pageImage));
                progress += 1;
                // Max keeps the ratio at or below 1. With the nominal 1000 and 1500 images, image
                // 1200 reports 1200/1200 = 1.
                _pane.OnLongOperation(progress / Math.Max(progressMax, progress), false);
            }
        }

        public override bool Reflowable
        {
            get
            {
                return false;
            }
        }

        public override void Reflow()
        {
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            return false;
        }

        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            Image image = null;
            // Only an IList can be indexed. For other enumerables, a null image is passed to
            // LayoutPage.
            if (_doc is IList)
                image = ((IList)_doc)[pageIdx] as Image;
            PrintingUtil.LayoutPage(image, null, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
            headerHeight = footerHeight = 0;
        }

        public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            // IEnumerable has no indexer, so the loop walks to element pageIdx, counting every
            // element including nulls. Non-metafile elements, an index past the end, or a page
            // with no links all give null.
            int i = 0;
            Metafile mf = null;
            foreach (object image in _doc)
            {
                if (i == pageIdx)
                {
                    mf = image as Metafile;
                    break;
                }
                ++i;
            }
            if (mf == null)
                return null;
            C1HyperlinkInfoCollection retval = new C1HyperlinkInfoCollection();
            new MetafileHyperlinksHelper().GetHyperlinksAndAnchors(mf, pageIdx, retval, null, _pane.DpiX, _pane.DpiY);
            if (retval.Count <= 0)
                return null;
            return retval;
        }

        public override C1.FenleVel.C1AnchorInfo FindAnchor(string anchorName)
        {
            int i = 0;
            C1AnchorInfoCollection res = new C1AnchorInfoCollection();
            // res is reused and cleared for each page. Pages are scanned in order and the first
            // anchor whose name matches is returned.
            foreach (object page in _doc)
            {
                Metafile mf = page as Metafile;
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
                i++;
            }
            return null;
        }

        protected override Type GetVisitedDocumentStorageType()
        {
            return typeof(VisitedDocumentStorageImages);
        }

        protected override void SaveDocumentToStream(Stream stream)
        {
            foreach (Image img in _doc)
            {
                // Null images produce no record.
                if (img == null)
                    continue;
                // If encoding returns null, the image is left out of the stream entirely.
                MemoryStream memoryStream = GraphicsUtils.SaveImageToStream(img, img.RawFormat);
                if (memoryStream != null)
                {
                    byte[] bytes = memoryStream.ToArray();

                    // The flag tells the reader whether to rebuild a metafile or a raster image.
                    if (img is Metafile)
                        Utils.WriteInt(stream, 1);
                    else
                        Utils.WriteInt(stream, 0);

                    Utils.WriteInt(stream, bytes.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class VisitedDocumentStorageImages : VisitedDocumentStorage
    {
        protected override object CreateDocument(Stream stream)
        {
            ArrayList res = new ArrayList();
            // Reads records until the stream ends. Each record is type, length, then data,
            // matching the writer in SaveDocumentToStream.
            while (stream.Position < stream.Length)
            {
                int type = Utils.ReadInt(stream);
                int streamLen = Utils.ReadInt(stream);
                byte[] data = new byte[streamLen];
                stream.Read(data, 0, data.Length);
                Image image;
                if (type == 1) // metafile
                {
                    // Type 1 is rebuilt as a metafile. Any other type goes through
                    // Image.FromStream.
                    image = GraphicsUtils.ReadMetafileFromMemory(data);
                }
                else
                {
                    // The image is created from a memory stream that stays open for the image's
                    // lifetime.
                    MemoryStream memStream = new MemoryStream(data);
                    image = Image.FromStream(memStream);
                }
                // Images that fail to rebuild as null are dropped, so the page count can shrink.
                if (image != null)
                    res.Add(image);
            }
            return res;
        }
    }
}
