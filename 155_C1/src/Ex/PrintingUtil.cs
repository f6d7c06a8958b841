// In no part: the printing helpers the document, the multi-document and 019's PreviewPrintDocument call
// (PrintingUtil: the printer's physical offset, the page settings' paper matched to the printer's papers).
using System;
using System.Drawing;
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
        /// of an inch (a print page's graphics' unit); 0 for a device that has none (the screen, a metafile).</summary>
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
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>Sets the page settings' paper to the printer's paper of the same kind, else to the printer's
        /// paper of the same size (within a hundredth of an inch, either way round); left as it is when the
        /// printer has none such.</summary>
        public static void AdjustPaperSize(PageSettings pageSettings, PrinterSettings printerSettings)
        {
            if (pageSettings == null || printerSettings == null || pageSettings.PaperSize == null)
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

        private static bool SameSize(PaperSize a, PaperSize b)
        {
            return (Math.Abs(a.Width - b.Width) <= 1 && Math.Abs(a.Height - b.Height) <= 1)
                || (Math.Abs(a.Width - b.Height) <= 1 && Math.Abs(a.Height - b.Width) <= 1);
        }
    }
}
