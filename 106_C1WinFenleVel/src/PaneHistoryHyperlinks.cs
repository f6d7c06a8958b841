// Written from its callers: the reader of the hyperlinks and anchors of a metafile page, which stands in no part under
// C1.Win.FenleVel. Callers: the page list's and the bound list's document handlers (DocumentHandlerBase.cs,
// DocumentHandlerBindingList.cs, DocumentHandlers.cs: a page's hyperlink map, an anchor found by name). It reads the
// comment records the engines' writers put into a page metafile (016's HyperlinksHelper.cs, 019's
// GdiHyperlinkWriter.cs; 155's PDF exporter reads the same in PdfExportUtils.cs): a 32-bit tag, 0x88880001 an anchor,
// 0x88880002 a link's start, 0x88880003 its end; after the first two the rectangle (left, top, right, bottom as int32,
// in the recording device's pixels), a count of UTF-16 characters and the text ("%PDFName|" and the anchor's name; the
// link as 155's C1Hyperlink writes it into a metafile). A link with no rectangle covers what is drawn up to its end,
// as 155's exporter and 107's ClassPage gather it. On Mono, Graphics.EnumerateMetafile is not implemented: there it
// finds none.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    /// <summary>Finds the hyperlinks and anchors a metafile page carries in its comment records.</summary>
    internal class MetafileHyperlinksHelper
    {
        private const uint AnchorTag = 0x88880001;
        private const uint LinkStartTag = 0x88880002;
        private const uint LinkEndTag = 0x88880003;

        private class PendingLink
        {
            public C1Hyperlink Hyperlink;
            public bool AreaGiven;
            public List<Rectangle> Rects = new List<Rectangle>();
        }

        private int _pageIdx;
        private C1HyperlinkInfoCollection _hyperlinks;
        private C1AnchorInfoCollection _anchors;
        private float _scaleX;
        private float _scaleY;
        private Stack<PendingLink> _pending;

        /// <summary>
        /// Adds the page's hyperlinks (their areas in pixels at dpiX, dpiY) to <paramref name="hyperlinks"/> and its
        /// anchors to <paramref name="anchors"/>; either may be null.
        /// </summary>
        public void GetHyperlinksAndAnchors(Metafile metafile, int pageIdx, C1HyperlinkInfoCollection hyperlinks,
            C1AnchorInfoCollection anchors, float dpiX, float dpiY)
        {
            if (metafile == null || (hyperlinks == null && anchors == null))
                return;
            MetafileHeader header = metafile.GetMetafileHeader();
            // the records' rectangles are in the recording device's pixels
            Begin(pageIdx, hyperlinks, anchors, header.DpiX > 0 ? dpiX / header.DpiX : 1f,
                header.DpiY > 0 ? dpiY / header.DpiY : 1f);
            try
            {
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.EnumerateMetafile(metafile, Point.Empty, ReadRecord);
            }
            catch (NotImplementedException)
            {
                // Mono: no enumeration of metafile records
            }
        }

        /// <summary>Starts reading the records of a page; rectangles are scaled by scaleX, scaleY.</summary>
        internal void Begin(int pageIdx, C1HyperlinkInfoCollection hyperlinks, C1AnchorInfoCollection anchors,
            float scaleX, float scaleY)
        {
            _pageIdx = pageIdx;
            _hyperlinks = hyperlinks;
            _anchors = anchors;
            _scaleX = scaleX;
            _scaleY = scaleY;
            _pending = new Stack<PendingLink>();
        }

        private bool ReadRecord(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data,
            PlayRecordCallback callbackData)
        {
            if (data == IntPtr.Zero || dataSize <= 0)
                return true;
            byte[] bytes = new byte[dataSize];
            Marshal.Copy(data, bytes, 0, dataSize);
            Read(recordType, bytes);
            return true;
        }

        /// <summary>Reads one record's data (what follows its type and size).</summary>
        internal void Read(EmfPlusRecordType recordType, byte[] bytes)
        {
            if (recordType == EmfPlusRecordType.EmfGdiComment)
                ReadComment(bytes);
            else if (_pending.Count > 0 && HasBounds(recordType) && bytes.Length >= 16)
            {
                Rectangle bounds = ReadRect(bytes, 0);
                // an empty drawing's bounds are (0, 0, -1, -1)
                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    foreach (PendingLink link in _pending)
                    {
                        if (!link.AreaGiven)
                            link.Rects.Add(bounds);
                    }
                }
            }
        }

        private void ReadComment(byte[] bytes)
        {
            // a GDI comment's data is its byte count, then the comment
            if (bytes.Length < 8)
                return;
            int count = BitConverter.ToInt32(bytes, 0);
            if (count < 4 || count > bytes.Length - 4)
                return;
            uint tag = BitConverter.ToUInt32(bytes, 4);
            if (tag == LinkEndTag)
            {
                if (_pending.Count > 0)
                    EndLink(_pending.Pop());
                return;
            }
            if (tag != LinkStartTag && tag != AnchorTag)
                return;
            // tag, four int32, a character count, the text
            if (count < 24)
                return;
            Rectangle rect = ReadRect(bytes, 8);
            int chars = BitConverter.ToInt32(bytes, 24);
            if (chars < 0 || 28 + chars * 2 > bytes.Length)
                return;
            string text = Encoding.Unicode.GetString(bytes, 28, chars * 2);
            if (tag == AnchorTag)
                AddAnchor(text, rect);
            else
                StartLink(text, rect);
        }

        private void AddAnchor(string text, Rectangle rect)
        {
            const string prefix = "%PDFName|";
            if (_anchors == null || !text.StartsWith(prefix, StringComparison.Ordinal))
                return;
            string name = text.Substring(prefix.Length);
            if (name.Length == 0)
                return;
            _anchors.Add(new C1AnchorInfo(new C1Anchor(name), _pageIdx, new PointD(rect.X * _scaleX, rect.Y * _scaleY)));
        }

        private void StartLink(string text, Rectangle rect)
        {
            C1Hyperlink hyperlink;
            try
            {
                hyperlink = C1Hyperlink.FromMetafileTag(text);
            }
            catch (Exception)
            {
                hyperlink = null;
            }
            // an unreadable link still opens, so that its end comment closes it
            PendingLink link = new PendingLink();
            link.Hyperlink = hyperlink;
            link.AreaGiven = rect.Width > 0 && rect.Height > 0;
            if (link.AreaGiven)
                link.Rects.Add(rect);
            _pending.Push(link);
        }

        private void EndLink(PendingLink link)
        {
            // a link that covers nothing is dropped
            if (_hyperlinks == null || link.Hyperlink == null || link.Rects.Count == 0)
                return;
            C1HyperlinkInfo info = new C1HyperlinkInfo(link.Hyperlink, link.Hyperlink.LinkTarget);
            foreach (Rectangle r in link.Rects)
            {
                info.Areas.Add(new C1HyperlinkInfo.Area(_pageIdx, Rectangle.FromLTRB(
                    (int)Math.Floor(r.Left * _scaleX), (int)Math.Floor(r.Top * _scaleY),
                    (int)Math.Ceiling(r.Right * _scaleX), (int)Math.Ceiling(r.Bottom * _scaleY))));
            }
            _hyperlinks.Add(info);
        }

        /// <summary>A rectangle stored as left, top, right, bottom.</summary>
        private static Rectangle ReadRect(byte[] bytes, int offset)
        {
            return Rectangle.FromLTRB(BitConverter.ToInt32(bytes, offset), BitConverter.ToInt32(bytes, offset + 4),
                BitConverter.ToInt32(bytes, offset + 8), BitConverter.ToInt32(bytes, offset + 12));
        }

        /// <summary>The GDI drawing records whose data begins with their bounds in device pixels (RECTL rclBounds).</summary>
        private static bool HasBounds(EmfPlusRecordType recordType)
        {
            switch (recordType)
            {
                case EmfPlusRecordType.EmfPolyBezier:
                case EmfPlusRecordType.EmfPolygon:
                case EmfPlusRecordType.EmfPolyline:
                case EmfPlusRecordType.EmfPolyBezierTo:
                case EmfPlusRecordType.EmfPolyLineTo:
                case EmfPlusRecordType.EmfPolyPolyline:
                case EmfPlusRecordType.EmfPolyPolygon:
                case EmfPlusRecordType.EmfPolyDraw:
                case EmfPlusRecordType.EmfFillRgn:
                case EmfPlusRecordType.EmfFrameRgn:
                case EmfPlusRecordType.EmfInvertRgn:
                case EmfPlusRecordType.EmfPaintRgn:
                case EmfPlusRecordType.EmfBitBlt:
                case EmfPlusRecordType.EmfStretchBlt:
                case EmfPlusRecordType.EmfMaskBlt:
                case EmfPlusRecordType.EmfPlgBlt:
                case EmfPlusRecordType.EmfSetDIBitsToDevice:
                case EmfPlusRecordType.EmfStretchDIBits:
                case EmfPlusRecordType.EmfExtTextOutA:
                case EmfPlusRecordType.EmfExtTextOutW:
                case EmfPlusRecordType.EmfPolyBezier16:
                case EmfPlusRecordType.EmfPolygon16:
                case EmfPlusRecordType.EmfPolyline16:
                case EmfPlusRecordType.EmfPolyBezierTo16:
                case EmfPlusRecordType.EmfPolylineTo16:
                case EmfPlusRecordType.EmfPolyPolyline16:
                case EmfPlusRecordType.EmfPolyPolygon16:
                case EmfPlusRecordType.EmfPolyDraw16:
                case EmfPlusRecordType.EmfAlphaBlend:
                case EmfPlusRecordType.EmfTransparentBlt:
                case EmfPlusRecordType.EmfGradientFill:
                    return true;
                default:
                    return false;
            }
        }
    }
}
