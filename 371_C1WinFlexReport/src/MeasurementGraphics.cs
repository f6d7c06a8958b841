// Written from the caller (BraneLia.CreateMeasurementGraphics measures on the report's measurement device): the
// graphics of that device. 104's C1.FenleVelClient.GraphicsHolder (which 443's raster export uses) makes a screen's,
// a bitmap's or a DC's graphics but has no device choice; this one, internal to the report, is found first from
// C1.Win.FlexReport.
using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.BeldaTor;

namespace C1.Win.FlexReport
{
    /// <summary>A GDI+ graphics to measure on, with its resolution; disposes what it made.</summary>
    internal sealed class GraphicsHolder : IDisposable
    {
        System.Drawing.Bitmap _bitmap;

        GraphicsHolder(Graphics graphics, System.Drawing.Bitmap bitmap)
        {
            Graphics = graphics;
            _bitmap = bitmap;
            DpiX = graphics.DpiX;
            DpiY = graphics.DpiY;
        }

        public Graphics Graphics { get; private set; }
        public float DpiX { get; private set; }
        public float DpiY { get; private set; }

        /// <summary>
        /// The graphics of the device text is measured on: the named (or default) printer's when asked and installed,
        /// else a screen-resolution bitmap's; actualDevice and printerName tell which was taken.
        /// </summary>
        public static GraphicsHolder FromDevice(MeasurementDevice device, string printerName, out MeasurementDevice actualDevice, out string actualPrinterName)
        {
            if (device == MeasurementDevice.Printer)
            {
                try
                {
                    var ps = new PrinterSettings();
                    if (!string.IsNullOrEmpty(printerName))
                        ps.PrinterName = printerName;
                    if (ps.IsValid)
                    {
                        actualDevice = MeasurementDevice.Printer;
                        actualPrinterName = ps.PrinterName;
                        return new GraphicsHolder(ps.CreateMeasurementGraphics(), null);
                    }
                }
                catch (InvalidPrinterException)
                {
                }
            }
            actualDevice = MeasurementDevice.Screen;
            actualPrinterName = null;
            var bmp = new System.Drawing.Bitmap(1, 1);
            bmp.SetResolution(96, 96);
            return new GraphicsHolder(Graphics.FromImage(bmp), bmp);
        }

        public void Dispose()
        {
            if (Graphics != null) { Graphics.Dispose(); Graphics = null; }
            if (_bitmap != null) { _bitmap.Dispose(); _bitmap = null; }
        }
    }

}
