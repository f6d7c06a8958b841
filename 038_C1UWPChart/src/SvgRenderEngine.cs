/*
 * Adapts the shared SVG rendering base to UWP types by turning brushes into ARGB integers,
 * measuring text with a private TextBlock, reading bitmap file bytes from application URIs, and
 * formatting colors as hex strings. Brush setters funnel into the base's integer overloads, so
 * colors reach the base only as ARGB values.
 */
using System;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.UWP.Core;
using System.Threading.Tasks;
using System.IO;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.Storage;

namespace C1.UWP.Chart
{
    internal class SvgRenderEngine : SvgRenderEngineBase
    {
        private TextBlock _tb = new TextBlock(); // for text measuring

        public SvgRenderEngine(double w, double h)
            : base(w, h)
        {
        }

        public override void SetFont(C1Font font)
        {
        }

        public override void SetFill(object brush)
        {
            // An int is passed through as an ARGB value and a SolidColorBrush is reduced to its
            // color's ARGB value; any other brush type is ignored, so this call leaves the fill as
            // it was.
            if (brush is int)
            {
                SetFill((int)brush);
            }
            else if (brush is SolidColorBrush)
            {
                var argb = ((SolidColorBrush)brush).Color.ToArgb();
                SetFill(argb);
            }
        }

        public override void SetStroke(object brush)
        {
            // Same conversion as SetFill, applied to the stroke; other brush types are ignored.
            if (brush is int)
            {
                SetStroke((int)brush);
            }
            else if (brush is SolidColorBrush)
            {
                var argb = ((SolidColorBrush)brush).Color.ToArgb();
                SetStroke(argb);
            }
        }

        public override Size MeasureString(string s)
        {
            UpdateFont(_tb);
            _tb.Text = s;
            // Measuring against unlimited width and height makes DesiredSize the text's natural
            // size, not one limited by available space.
            _tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(_tb.DesiredSize.Width, _tb.DesiredSize.Height);
        }

        public override void DrawString(string s, Point pos)
        {
            throw new NotImplementedException();
        }

        public override void DrawStringRotated(string s, Point pos, Point center, double angle)
        {
            throw new NotImplementedException();
        }

        public override void SetClipRect(Rect? rect)
        {
            throw new NotImplementedException();
        }

        public override void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            throw new NotImplementedException();
        }

        public override void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            throw new NotImplementedException();
        }

        protected override byte[] GetPixels(object source)
        {
            // Stays null for any source that is not a BitmapImage; for a bitmap, the whole file
            // behind its UriSource is copied into the array.
            byte[] bytes = null;
            var bmp = source as BitmapImage;
            if (bmp != null)
            {
                var uri = bmp.UriSource;
                // The async file access runs on a thread-pool task, and Wait blocks the caller
                // until it ends, so bytes is assigned before the method returns.
                Task.Run(async () =>
                {
                    StorageFile storageFile = await StorageFile.GetFileFromApplicationUriAsync(uri);
                    using (var imageStreamSource = await storageFile.OpenReadAsync())
                    {
                        var stream = imageStreamSource.AsStream();
                        // Reading starts from the beginning, and the array is sized from the
                        // stream length to hold the entire file.
                        stream.Seek(0, SeekOrigin.Begin);
                        bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, (int)bytes.Length);
                    }
                }).Wait();
            }
            return bytes;
        }

        protected override string ArgbToHex(int argb)
        {
            var c = ColorEx.FromArgb(argb);
            // Writes only red, green and blue as two-digit uppercase hex and drops alpha, so ARGB
            // 0x80FF0000 gives #FF0000.
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }

        private void UpdateFont(TextBlock tb)
        {
        }
    }
}
