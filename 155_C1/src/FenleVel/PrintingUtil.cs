// In no part: the printing helpers the document, the multi-document and 019's PreviewPrintDocument call
// (PrintingUtil: the printer's physical offset, the page settings' paper matched to the printer's papers); and,
// written from the preview pane's calls (106's FenleVelPane and document handlers) and the print manager's, a page's
// size and content area, and a page's place, zoom and rotation on the printer's sheet by the print options.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using C1.Util.Win;

namespace C1.FenleVel
{
    internal static class PrintingUtil
    {
        // GetDeviceCaps indices: the device's pixels per inch and the printable area's offset from the sheet's corner
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;
        private const int PHYSICALOFFSETX = 112;
        private const int PHYSICALOFFSETY = 113;

        /// <summary>Where the printable area starts on the sheet (the printer's unprintable margin), in hundredths
        /// of an inch (a print page's graphics' unit); 0 for a device that has none (the screen, a metafile), and
        /// where there is no GDI to ask (Mono's printing, whose page graphics start at the sheet's corner).</summary>
        public static void GetPhysOffset(Graphics graphics, out double left, out double top)
        {
            left = 0;
            top = 0;
            IntPtr hdc = graphics.GetHdc();
            try
            {
                int dpiX = Win32.GetDeviceCaps(hdc, LOGPIXELSX);
                int dpiY = Win32.GetDeviceCaps(hdc, LOGPIXELSY);
                if (dpiX > 0)
                    left = Win32.GetDeviceCaps(hdc, PHYSICALOFFSETX) * 100.0 / dpiX;
                if (dpiY > 0)
                    top = Win32.GetDeviceCaps(hdc, PHYSICALOFFSETY) * 100.0 / dpiY;
            }
            catch (EntryPointNotFoundException)
            {
            }
            catch (DllNotFoundException)
            {
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>Sets the page settings' paper to the printer's paper of the same kind, else to the printer's
        /// paper of the same size (within a hundredth of an inch, either way round); left as it is when the
        /// printer has none such (or lists no papers, as Mono's raw CUPS queue).</summary>
        public static void AdjustPaperSize(PageSettings pageSettings, PrinterSettings printerSettings)
        {
            if (pageSettings == null || printerSettings == null || pageSettings.PaperSize == null || printerSettings.PaperSizes == null)
                return;
            PaperSize wanted = pageSettings.PaperSize;
            PaperSize sameSize = null;
            try
            {
                foreach (PaperSize paper in printerSettings.PaperSizes)
                {
                    if (wanted.Kind != PaperKind.Custom && paper.Kind == wanted.Kind)
                    {
                        pageSettings.PaperSize = paper;
                        return;
                    }
                    if (sameSize == null && SameSize(paper, wanted))
                        sameSize = paper;
                }
            }
            catch (InvalidPrinterException)
            {
                return;
            }
            if (sameSize != null)
                pageSettings.PaperSize = sameSize;
        }

        /// <summary>Whether a page of <paramref name="b"/>'s size is turned on a sheet of <paramref name="a"/>'s
        /// size: one is wider than high, the other higher than wide (a square is either way).</summary>
        public static bool ShouldRotate(SizeF a, SizeF b)
        {
            if (a.Width == a.Height || b.Width == b.Height)
                return false;
            return (a.Width > a.Height) != (b.Width > b.Height);
        }

        /// <summary>Two paper sizes alike within half a percent of the larger side (and at least one unit), the same
        /// way round.</summary>
        public static bool SamePaperSizes(SizeF a, SizeF b)
        {
            float tolerance = Math.Max(1f, Math.Max(Math.Max(a.Width, a.Height), Math.Max(b.Width, b.Height)) * 0.005f);
            return Math.Abs(a.Width - b.Width) <= tolerance && Math.Abs(a.Height - b.Height) <= tolerance;
        }

        /// <summary>The angle the printer turns a portrait page by to print it landscape (90 or 270; 0 when it
        /// prints no landscape, or there is no valid printer).</summary>
        public static int LandscapeAngle(PrinterSettings printerSettings)
        {
            if (printerSettings == null)
                return 0;
            try
            {
                return printerSettings.IsValid ? printerSettings.LandscapeAngle : 0;
            }
            catch (InvalidPrinterException)
            {
                return 0;
            }
        }

        /// <summary>The angle a sheet is turned by to put a page across it: the printer's landscape angle, 90 when
        /// the printer names none.</summary>
        public static int PaperRotationAngle(int landscapeAngle)
        {
            return landscapeAngle == 270 ? 270 : 90;
        }

        /// <summary>Turns a sheet of <paramref name="paperSize"/> with the area <paramref name="area"/> on it by
        /// <paramref name="angle"/> degrees clockwise (0, 90, 180 or 270): the sheet's sides swap at 90 and 270,
        /// the area goes where it lies on the turned sheet.</summary>
        public static void RotatePaper(int angle, ref SizeF paperSize, ref RectangleF area)
        {
            float w = paperSize.Width, h = paperSize.Height;
            switch (((angle % 360) + 360) % 360)
            {
                case 90:
                    area = new RectangleF(h - area.Bottom, area.X, area.Height, area.Width);
                    paperSize = new SizeF(h, w);
                    break;
                case 180:
                    area = new RectangleF(w - area.Right, h - area.Bottom, area.Width, area.Height);
                    break;
                case 270:
                    area = new RectangleF(area.Y, w - area.Right, area.Height, area.Width);
                    paperSize = new SizeF(h, w);
                    break;
            }
        }

        /// <summary>The size of a page image and its content area in <paramref name="units"/> (pixels at
        /// <paramref name="dpiX"/>, <paramref name="dpiY"/>): the image's own size at its resolution (the page
        /// settings' paper when there is no image); the content is inside the page settings' margins, the whole page
        /// without page settings.</summary>
        public static void LayoutPage(Image image, PageSettings pageSettings, UnitTypeEnum units, float dpiX, float dpiY, out SizeF pageSize, out RectangleF contentRectangle)
        {
            // the page and the margins in hundredths of an inch
            SizeF size;
            if (image != null)
                size = ImageSizeInHundredths(image);
            else if (pageSettings != null)
                size = pageSettings.Bounds.Size;
            else
                size = new SizeF(850, 1100);
            RectangleF content = new RectangleF(PointF.Empty, size);
            if (pageSettings != null)
            {
                Margins m = pageSettings.Margins;
                content = RectangleF.FromLTRB(m.Left, m.Top, Math.Max(m.Left, size.Width - m.Right), Math.Max(m.Top, size.Height - m.Bottom));
            }
            pageSize = new SizeF(FromHundredths(size.Width, units, dpiX), FromHundredths(size.Height, units, dpiY));
            contentRectangle = RectangleF.FromLTRB(FromHundredths(content.Left, units, dpiX), FromHundredths(content.Top, units, dpiY),
                FromHundredths(content.Right, units, dpiX), FromHundredths(content.Bottom, units, dpiY));
        }

        /// <summary>The size of a document's page (its full size) and its content area (the page less its margins)
        /// in <paramref name="units"/> (pixels at <paramref name="dpiX"/>, <paramref name="dpiY"/>).</summary>
        public static void LayoutPage(ResolvedPage page, UnitTypeEnum units, float dpiX, float dpiY, out SizeF pageSize, out RectangleF contentRectangle)
        {
            C1PrintDocument doc = page.Document;
            pageSize = new SizeF((float)doc.FromRU(page.FullWidth, units, dpiX), (float)doc.FromRU(page.FullHeight, units, dpiY));
            RectangleD b = page.Bounds;
            contentRectangle = RectangleF.FromLTRB((float)doc.FromRU(b.Left, units, dpiX), (float)doc.FromRU(b.Top, units, dpiY),
                (float)doc.FromRU(b.Right, units, dpiX), (float)doc.FromRU(b.Bottom, units, dpiY));
        }

        /// <summary>Where a page goes on the printer's sheet by the print options: <paramref name="rotate"/> when
        /// the options turn pages (AutoRotate) and the page lies across the sheet, the page then laid on the turned
        /// sheet; <paramref name="pageZoom"/> the page's scale (1 without PageScaling; FitToPaper fits the page to the
        /// sheet, ReduceToPaper only shrinks a larger page); a scaled page is centred on the sheet, an unscaled one
        /// starts at its corner. <paramref name="pageLocation"/> is in the (turned) sheet's units. The printable area
        /// and the page's content take no part: a page goes on the whole sheet, as it is drawn (its own margins).</summary>
        public static void LayoutPrintPage(SizeF printerPageSize, RectangleF printableArea, int landscapeAngle, SizeF pageSize, RectangleF pageContent,
            C1PrintOptions options, out PointF pageLocation, out double pageZoom, out bool rotate)
        {
            if (options == null)
                options = new C1PrintOptions();
            rotate = options.AutoRotate && ShouldRotate(printerPageSize, pageSize);
            SizeF sheet = rotate ? new SizeF(printerPageSize.Height, printerPageSize.Width) : printerPageSize;
            pageZoom = 1;
            if (options.PageScaling != PageScalingEnum.None && pageSize.Width > 0 && pageSize.Height > 0)
            {
                double fit = Math.Min(sheet.Width / pageSize.Width, sheet.Height / pageSize.Height);
                pageZoom = options.PageScaling == PageScalingEnum.FitToPaper ? fit : Math.Min(1, fit);
            }
            if (pageZoom == 1)
                pageLocation = PointF.Empty;
            else
                pageLocation = new PointF((float)((sheet.Width - pageSize.Width * pageZoom) / 2), (float)((sheet.Height - pageSize.Height * pageZoom) / 2));
        }

        /// <summary>An image's size at its own resolution, in hundredths of an inch (a metafile's by its frame).</summary>
        internal static SizeF ImageSizeInHundredths(Image image)
        {
            Metafile metafile = image as Metafile;
            if (metafile != null)
            {
                MetafileHeader header = metafile.GetMetafileHeader();
                if (header.DpiX > 0 && header.DpiY > 0)
                    return new SizeF(header.Bounds.Width * 100f / header.DpiX, header.Bounds.Height * 100f / header.DpiY);
            }
            float rx = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
            float ry = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
            return new SizeF(image.Width * 100f / rx, image.Height * 100f / ry);
        }

        private static float FromHundredths(float value, UnitTypeEnum units, float dpi)
        {
            return (float)Utils.ConvertUnits(value, UnitTypeEnum.InHs, units, dpi, dpi);
        }

        private static bool SameSize(PaperSize a, PaperSize b)
        {
            return (Math.Abs(a.Width - b.Width) <= 1 && Math.Abs(a.Height - b.Height) <= 1)
                || (Math.Abs(a.Width - b.Height) <= 1 && Math.Abs(a.Height - b.Width) <= 1);
        }
    }
}
