/*
 * Renders a rich-text document into a PDF document by laying it out as page-sized visual trees and
 * turning each supported XAML element into PDF drawing calls. PrintDocument subtracts the margins
 * from the PDF page size, asks a view manager to paint pages offline, and passes each page to
 * Walk, starting a new PDF page between pages. Walk recurses through Canvas children, adding their
 * offsets to a running position, and draws text blocks, lines, borders, rectangles and bitmap
 * images at that position. GetColor reduces each brush to one color, and an image with no stored
 * bytes may be fetched over http before DrawImage decodes it.
 */
using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Web.Http;
using Windows.Storage.Streams;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Linq;
using C1.Xaml.Pdf;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox.PdfFilter
{
    /// <summary>
    /// Provides API to fill data from RichTextBox.Document to PdfDocument.
    /// </summary>
    public static class PdfFilter
    {
        /// <summary>
        /// Paint the RTD object to the TorveRexDocument object.
        /// </summary>
        /// <param name="document"> C1.Xaml.RichTextBox.Document. </param>
        /// <param name="pdf"> C1.Xaml.Pdf.TorveRexDocument. </param>
        /// <param name="marginInPoints"> The margin of document. </param>
        /// <param name="handler"> The handler to report some events. </param>
        public static bool PrintDocument(BeldaTor document, TorveRexDocument pdf, Thickness marginInPoints, Action<object, EventArgs> handler = null)
        {
            try
            {
                var owner = new C1RichTextViewManager()
                {
                    Document = document
                };

                Size size = pdf.PageSize;
                // The printable area is the page minus both margins on each axis; for example, a
                // width of 612 with margins of 36 on each side leaves 540.
                size.Width -= (marginInPoints.Left + marginInPoints.Right);
                size.Height -= (marginInPoints.Top + marginInPoints.Bottom);

                // The area is converted with ToPixels because layout works in pixels, while Walk
                // converts each element's coordinates back with ToPoints.
                var pages = owner.OfflinePaint(TorveRexDocumentBase.ToPixels(size)).GetEnumerator();
                if (!pages.MoveNext())
                {
                    // A document that yields no pages reports false, and nothing is drawn.
                    return false;
                }

                while (true)
                {
                    // Every page starts at the top-left margin, so the margins come from this
                    // offset and not from the shrunken layout size.
                    Walk(pages.Current, pdf, new Point(marginInPoints.Left, marginInPoints.Top));
                    if (!pages.MoveNext())
                    {
                        break;
                    }
                    // NewPage is called only after a further page is known to exist, so the first
                    // page goes onto the PDF's current page and no blank page is left at the end.
                    pdf.NewPage();
                }

                return true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Any exception during layout or drawing makes the whole call report false, and
                // whatever was already drawn stays in the PDF.
                return false;
            }
        }

        #region --INTERNAL--

        static void Walk(UIElement element, TorveRexDocument pdf, Point point)
        {
            if (element is TextBlock)
            {
                var txt = (element as TextBlock);
                txt.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                pdf.DrawString(txt, new Rect(point, TorveRexDocumentBase.ToPoints(new Size(txt.ActualWidth, txt.ActualHeight))));
            }
            else if (element is Canvas)
            {
                var canvas = (element as Canvas);
                foreach (UIElement child in canvas.Children)
                {
                    // Each child's Canvas offsets are converted and added to the parent's
                    // position, so nested canvases add up to an absolute page position.
                    var childPoint = new Point(point.X + TorveRexDocumentBase.ToPoints(Canvas.GetLeft(child)), point.Y + TorveRexDocumentBase.ToPoints(Canvas.GetTop(child)));
                    Walk(child, pdf, childPoint);
                }
            }
            else if (element is ContentPresenter)
            {
                var contentPresenter = element as ContentPresenter;
                // The content may be a bitmap itself or an Image whose source is a bitmap, and
                // both end up in src.
                var src = contentPresenter.Content as BitmapSource;
                if (src == null)
                {
                    var img = contentPresenter.Content as Image;
                    if (img != null)
                    {
                        src = img.Source as BitmapSource;
                    }
                }

                if (src != null)
                {
                    try
                    {
                        // Only BitmapImage sources are drawn, because the stored bytes are kept
                        // against that type.
                        var source = src as BitmapImage;
                        if (source != null)
                        {
                            var data = ImageAttach.GetStream(source);

                            // A picture with no attached bytes is fetched first; if nothing is
                            // fetched (not an http address, or the fetch fails), the second read
                            // is null and the picture is skipped.
                            if (data == null)
                            {
                                GetImageStream(source);
                                data = ImageAttach.GetStream(source);
                            }

                            if (data != null && data.Length > 0)
                            {
                                DrawImage(src, data, pdf, point);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else if (element is Line)
            {
                var line = (element as Line);
                var pen = new Pen(GetColor(line.Stroke), TorveRexDocumentBase.ToPoints(line.StrokeThickness));
                // A dash pattern is copied only when the line has one; otherwise the pen keeps its
                // default style.
                if (line.StrokeDashArray.Count > 0)
                {
                    pen.DashOffset = TorveRexDocumentBase.ToPoints(line.StrokeDashOffset);
                    pen.DashStyle = DashStyle.Custom;
                    pen.DashPattern = line.StrokeDashArray.ToArray();
                }
                pdf.DrawLine(pen, point.X + TorveRexDocumentBase.ToPoints(line.X1), point.Y + TorveRexDocumentBase.ToPoints(line.Y1), point.X + TorveRexDocumentBase.ToPoints(line.X2), point.Y + TorveRexDocumentBase.ToPoints(line.Y2));
            }
            else if (element is Border)
            {
                var rect = (element as Border);
                var rcRect = new Rect(point, TorveRexDocumentBase.ToPoints(new Size(rect.Width, rect.Height)));
                // Both radii come from the top-left corner, so the other three corner values have
                // no effect.
                var cornerRadius = TorveRexDocumentBase.ToPoints(new Size(rect.CornerRadius.TopLeft, rect.CornerRadius.TopLeft));
                // The rectangle is pulled in by half the border width so that a stroke centred on
                // its edge stays inside the element; with 2 on every side, X moves by 1 and the
                // width shrinks by (2+2)/2 = 2, before conversion.
                rcRect.X += TorveRexDocumentBase.ToPoints((rect.BorderThickness.Left) / 2);
                rcRect.Y += TorveRexDocumentBase.ToPoints((rect.BorderThickness.Top) / 2);
                rcRect.Width -= TorveRexDocumentBase.ToPoints((rect.BorderThickness.Left + rect.BorderThickness.Right) / 2);
                rcRect.Height -= TorveRexDocumentBase.ToPoints((rect.BorderThickness.Top + rect.BorderThickness.Bottom) / 2);

                pdf.FillRectangle(GetColor(rect.Background), rcRect, cornerRadius);
                // Only the top thickness decides whether an outline is drawn and how wide the pen
                // is.
                if (rect.BorderThickness.Top > 0)
                {
                    var pen = new Pen(GetColor(rect.BorderBrush), TorveRexDocumentBase.ToPoints(rect.BorderThickness.Top));
                    pdf.DrawRectangle(pen, rcRect, cornerRadius);
                }
            }
            else if (element is Rectangle)
            {
                var rect = (element as Rectangle);
                var rcRect = new Rect(point, TorveRexDocumentBase.ToPoints(new Size(rect.Width, rect.Height)));
                pdf.FillRectangle(GetColor(rect.Fill), rcRect, default(Size));
            }
        }

        static Color GetColor(Brush br)
        {
            var sb = br as SolidColorBrush;
            if (sb != null)
            {
                return sb.Color;
            }
            var lb = br as LinearGradientBrush;
            if (lb != null)
            {
                return GetColor(lb.GradientStops);
            }
            // Any other brush, including null, yields Transparent.
            return Colors.Transparent;
        }

        static Color GetColor(GradientStopCollection gsc)
        {
            // The red, green and blue channels are plain averages over the stops, while stop
            // offsets and alpha are ignored and the result is opaque; red (255,0,0) and blue
            // (0,0,255) give (127,0,127).
            int red, green, blue;
            red = green = blue = 0;
            foreach (var gs in gsc)
            {
                var color = gs.Color;
                red += color.R;
                green += color.G;
                blue += color.B;
            }
            return Color.FromArgb(0xff, (byte)(red / gsc.Count), (byte)(green / gsc.Count), (byte)(blue / gsc.Count));
        }

        static void DrawImage(BitmapSource source, byte[] data, TorveRexDocument pdf, Point point)
        {
            // The attached width is compared with its metadata default, and when they match, the
            // bitmap's pixel width is used instead.
            var width = source.GetValue(ImageAttach.WidthProperty) == ImageAttach.WidthProperty.GetMetadata(typeof(double)).DefaultValue
                ? source.PixelWidth
                : (double)source.GetValue(ImageAttach.WidthProperty);
            var height = source.GetValue(ImageAttach.HeightProperty) == ImageAttach.HeightProperty.GetMetadata(typeof(double)).DefaultValue
                ? source.PixelHeight
                : (double)source.GetValue(ImageAttach.HeightProperty);

            var wb = new WriteableBitmap((int)width, (int)height);

            using (var stream = new InMemoryRandomAccessStream())
            {
                // The write is awaited synchronously, so the stream is filled before it is read.
                stream.WriteAsync(data.AsBuffer()).AsTask().Wait();

                // Writing leaves the position at the end, so the stream is rewound for SetSource
                // to decode from the first byte.
                stream.Seek(0);
                wb.SetSource(stream);

                pdf.DrawImage(wb, new Rect(point, TorveRexDocumentBase.ToPoints(new Size(width, height))));
            }
        }

        static void GetImageStream(BitmapImage src)
        {
            try
            {
                var uri = src.UriSource;
                // Only absolute URIs whose scheme is exactly "http" are fetched; all other sources
                // are left without bytes.
                if (uri != null && uri.IsAbsoluteUri && uri.Scheme == "http")
                {
                    HttpClient client = new HttpClient();
                    // The download blocks on Result until the whole body has arrived.
                    var response = client.GetBufferAsync(uri).AsTask().Result;
                    var buffer = response as IBuffer;
                    var data = new byte[buffer.Length];

                    var reader = DataReader.FromBuffer(buffer);
                    reader.ReadBytes(data);

                    if (data != null && data.Length > 0)
                    {
                        // Bytes are stored only when the body is non-empty, so Walk's second read
                        // stays null otherwise.
                        ImageAttach.SetStream(src, data);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed, and the image is simply left without bytes.
                ex.Message.ToString();
            }
        }

        #endregion --INTERNAL--
    }
}
