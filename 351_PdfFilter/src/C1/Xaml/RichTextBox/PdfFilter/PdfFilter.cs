/*
 * Exports a rich text document into a PDF document by laying it out offline into page-sized views
 * and handing each view to Walk, offset by the top-left margin. The color helpers reduce a brush
 * to a single color, averaging the stops of a linear gradient. DrawImage decodes raw image bytes
 * into a bitmap sized from attached width and height values and places it on the PDF.
 * GetImageStream downloads the bytes of an http image source and attaches them to that image
 * through ImageAttach.SetStream.
 */
using System;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml.Pdf;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;
using Windows.Storage;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Web.Http;

namespace C1.Xaml.RichTextBox.PdfFilter
{
    /// <summary>
    /// Represents the PDF filter for the <see cref="C1TextDocument">C1TextDocument</see> type. This class cannot be inherited.
    /// </summary>
    public static partial class PdfFilter
    {
        /// <summary>
        /// Prints a document to the <see cref="TorveRexDocument" /> object.
        /// </summary>
        /// <param name="document">The  document.</param>
        /// <param name="pdf">The PdfDocument object.</param>
        /// <param name="marginInPoints">The margin of the document in points.</param>
        /// <param name="handler">The <see cref="TorveRexDocument.SavedToStream" /> event handler.</param>
        /// <returns>A value indicating whether export succeeded.</returns>
        public static bool PrintDocument(BeldaTor document, TorveRexDocument pdf, Thickness marginInPoints, Action<object, EventArgs> handler = null)
        {
            try
            {
                C1RichTextViewManager viewManager = new C1RichTextViewManager();
                viewManager.Document = document;
                // The layout area is the page size minus the margins: a 612 by 792 point page with
                // 36-point margins leaves 540 by 720 points, which are converted to pixels for the
                // offline layout.
                Size size = pdf.PageSize;
                size.Width -= (marginInPoints.Left + marginInPoints.Right);
                size.Height -= (marginInPoints.Top + marginInPoints.Bottom);
                var enumerator = viewManager.OfflinePaint(TorveRexDocumentBase.ToPixels(size)).GetEnumerator();
                // A layout that yields no pages returns false without drawing anything.
                if (!enumerator.MoveNext()) return false;
                while (true)
                {
                    Walk(enumerator.Current, pdf, new Point(marginInPoints.Left, marginInPoints.Top));
                    if (!enumerator.MoveNext()) break;
                    // A new PDF page is added only after a page was drawn and another one follows,
                    // so no blank page is left at the end.
                    pdf.NewPage();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception thrown during layout or drawing ends the export with false instead
                // of propagating.
                var p = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Solid brushes give their own color, linear gradients give the average of their stops,
        /// and any other brush gives Transparent.
        /// </summary>
        private static Color GetColor(Brush br)
        {
            SolidColorBrush scb = br as SolidColorBrush;
            if (scb != null) return scb.Color;
            LinearGradientBrush lgb = br as LinearGradientBrush;
            if (lgb != null) return GetColor(lgb.GradientStops);
            return Colors.Transparent;
        }

        private static Color GetColor(GradientStopCollection gsc)
        {
            int r = 0, g = 0, b = 0;
            foreach (var x in gsc)
            {
                var cc = x.Color;
                r += cc.R;
                g += cc.G;
                b += cc.B;
            }

            // Each channel is the integer mean over all stops, and alpha is forced to 255, so
            // stops (255,0,0) and (0,0,255) give (127,0,127).
            return Color.FromArgb(255, (byte)(r / gsc.Count), (byte)(g / gsc.Count), (byte)(b / gsc.Count));
        }

        private static void DrawImage(BitmapSource source, byte[] data, TorveRexDocument pdf, Point point)
        {
            // The attached ImageAttach width and height are used unless they equal the property's
            // default, in which case the bitmap's pixel size is used; the size is then converted
            // to points for the destination rectangle.
            double width = (source.GetValue(ImageAttach.WidthProperty) == ImageAttach.WidthProperty.GetMetadata(typeof(double)).DefaultValue) ? (double)source.PixelWidth : (double)source.GetValue(ImageAttach.WidthProperty);
            double height = (source.GetValue(ImageAttach.HeightProperty) == ImageAttach.HeightProperty.GetMetadata(typeof(double)).DefaultValue) ? (double)source.PixelHeight : (double)source.GetValue(ImageAttach.HeightProperty);
            var wb = new WriteableBitmap((int)width, (int)height);
            using (var ms = new InMemoryRandomAccessStream())
            {
                ms.WriteAsync(data.AsBuffer()).AsTask().Wait();
                // The stream is rewound after writing so that SetSource decodes from the first
                // byte.
                ms.Seek(0);
                wb.SetSource(ms);
                pdf.DrawImage(wb, new Rect(point, TorveRexDocument.ToPoints(new Size(width, height))));
            }
        }

        private async static void GetImageStream(BitmapImage src)
        {
            try
            {
                // Only absolute URIs whose scheme is exactly http are downloaded; other sources
                // get no attached bytes.
                if (src != null && src.UriSource != null && src.UriSource.IsAbsoluteUri && src.UriSource.Scheme == "http")
                {
                    var client = new HttpClient();
                    var httpRes = await client.GetBufferAsync(src.UriSource);
                    var iBuffer = httpRes;
                    var buffer = new byte[iBuffer.Length];
                    DataReader.FromBuffer(iBuffer).ReadBytes(buffer);
                    // An empty response attaches nothing.
                    if (buffer != null && buffer.Length != 0)
                    {
                        ImageAttach.SetStream(src, buffer);
                    }
                }
            }
            catch (Exception ex)
            {
                var x = ex.Message;
            }
        }
    }
}
