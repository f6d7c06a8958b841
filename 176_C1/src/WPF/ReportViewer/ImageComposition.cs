/*
 * Splits a large pixel area into a grid of Bgra32 WriteableBitmap tiles, each at most TileSize
 * pixels per side, and shows each tile as an Image child of one Canvas at its pixel offset. The
 * constructor only sizes the canvas. StartCompose must run before SetPixel, GetSizeByLocation or
 * GetImages, because it builds the tile array. SetPixel then fills one scanline at a time across a
 * whole tile row. ArrangeImageSource adds Image children for tiles supplied by the caller to the
 * same canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace C1.WPF.ReportViewer
{
    internal class ImageComposition : BitmapSource
    {
        /// <summary>
        /// Edge length in pixels of a full tile; the last row and column hold the remainder.
        /// </summary>
        public const int TileSize = 2000;
        private Canvas canvasRoot;
        //assume that tile can be composed as rectangle in two dimensions.
        private WriteableBitmap[][] bmps;

        public int Width { get; set; }
        public int Height { get; set; }
        public int RowCount { get; private set; }
        public int ColCount { get; private set; }

        public FrameworkElement RenderControl
        {
            get { return canvasRoot; }
        }


        /// <summary>
        /// x is the tile column index and y the tile row index, not pixel coordinates.
        /// </summary>
        public Size GetSizeByLocation(int x, int y)
        {
            var bmp = bmps[y][x];
            return new Size(bmp.PixelWidth, bmp.PixelHeight);
        }

        public ImageComposition(int width, int height)
        {
            canvasRoot = new Canvas();
            // Sets the canvas size and keeps an integer copy for Compose.
            Width = (int)(canvasRoot.Width = width);
            Height = (int)(canvasRoot.Height = height);
        }

        public void StartCompose()
        {
            Compose(Width, Height, canvasRoot);
        }

        public WriteableBitmap[][] GetImages()
        {
            return bmps;
        }

        public void ArrangeImageSource(WriteableBitmap[][] bmps)
        {
            int top = 0;
            for (int ir = 0; ir < bmps.Length; ir++)
            {
                int left = 0;
                for (int ic = 0; ic < bmps[ir].Length; ic++)
                {
                    var img = new Image()
                    {
                        Source = bmps[ir][ic]
                    };
                    canvasRoot.Children.Add(img);
                    Canvas.SetLeft(img, left);
                    Canvas.SetTop(img, top);

                    left = left + bmps[ir][ic].PixelWidth;
                }
                // The height of each row is taken from its first tile, so all tiles in a row are
                // assumed equally tall.
                top += bmps[ir][0].PixelHeight;
            }
        }

        private void Compose(int width, int height, Canvas root)
        {
            var wMod = width % TileSize;
            // wRows holds the number of tile columns and hCols the number of tile rows, each
            // rounded up for a partial tile.
            var wRows = width / TileSize;
            if (wMod > 0)
                wRows++;
            this.ColCount = wRows;

            var hMod = height % TileSize;
            var hCols = height / TileSize;
            if (hMod > 0)
                hCols++;
            this.RowCount = hCols;

            bmps = new WriteableBitmap[hCols][];
            for (int ir = 0; ir < hCols; ir++)
            {
                bmps[ir] = new WriteableBitmap[wRows];
                for (int ic = 0; ic < wRows; ic++)
                {
                    // A width of 4500 gives tile widths 2000, 2000 and 500.
                    int w = ((ic + 1) * TileSize <= width) ? TileSize : wMod;
                    int h = (ir + 1) * TileSize <= height ? TileSize : hMod;
                    var wrBmp = new WriteableBitmap(w, h, 96, 96, PixelFormats.Bgra32, null);
                    bmps[ir][ic] = wrBmp;

                    var img = new Image();
                    img.Source = wrBmp;
                    img.Width = w;
                    img.Height = h;
                    root.Children.Add(img);
                    Canvas.SetTop(img, ir * TileSize);
                    Canvas.SetLeft(img, ic * TileSize);
                }
            }
        }

        public void SetPixel(int startPixelY, byte[] colors)
        {
            var startRow = startPixelY / TileSize;
            var offsetY = startPixelY % TileSize;

            var bmpRow = bmps[startRow];
            for (int i = 0; i < bmpRow.Length; i++)
            {
                var bmp = bmpRow[i];

                //Find out a bitmap to set value
                bmp.WritePixels(new Int32Rect(0, offsetY, bmp.PixelWidth, 1), colors, bmp.PixelWidth * 4, i * TileSize * 4);
            }
        }

        /// <summary>
        /// Returns the tile holding an absolute pixel and rewrites both ref arguments to
        /// coordinates inside that tile.
        /// </summary>
        private WriteableBitmap GetBitmapByCood(ref int pixelX, ref int pixelY)
        {
            var col /*x*/ = pixelX / TileSize;
            var row /*y*/ = pixelY / TileSize;
            pixelX = pixelX % TileSize;
            pixelY = pixelY % TileSize;
            return bmps[row][col];
        }

        protected override Freezable CreateInstanceCore()
        {
            return null;
        }
    }
}
