/*
 * Splits an image of the given width and height into a grid of WriteableBitmap tiles, each at most
 * TileSize pixels on a side, and shows each tile as an Image placed at its pixel offset on a
 * Canvas. StartCompose builds the grid and opens one pixel-buffer stream per tile. SetPixel then
 * writes image lines of four bytes per pixel across a whole row of tiles through those streams,
 * and Dispose closes the streams. bmps stays null until StartCompose runs, so SetPixel,
 * GetSizeByLocation and GetImages depend on it being called first.
 */
using System.Collections.Generic;
using System.IO;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.System;



namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Compose small WriteableBitmaps together
    /// </summary>
    internal class ImageComposition : Windows.UI.Xaml.Media.Imaging.BitmapSource
    {


        /// <summary>
        /// the size of small WriteableBitmaps.
        /// </summary>
        public const int TileSize = 2000;

        /// <summary>
        /// Each tile's pixel-buffer stream stays open between calls, so its position advances with
        /// every write and successive SetPixel calls fill a tile one pixel line after another.
        /// </summary>
        private Dictionary<WriteableBitmap, Stream> dicStreams = new Dictionary<WriteableBitmap, Stream>();


        public int Width { get; set; }

        public int Height { get; set; }
        public int RowCount { get; private set; }
        public int ColCount { get; private set; }

        private Canvas canvasRoot;
        public FrameworkElement RenderControl
        {
            get
            {
                return canvasRoot;
            }
        }
        private WriteableBitmap[][] bmps;

        /// <summary>
        /// x indexes the tile column and y the row, as in bmps[row][col].
        /// </summary>
        public Windows.Foundation.Size GetSizeByLocation(int x, int y)
        {

            // The grid is stored as rows of columns, so the row index y comes first.
            WriteableBitmap source = bmps[y][x];
            return new Size(source.PixelWidth, source.PixelHeight);
        }
        public ImageComposition(int width, int height)
        {

            canvasRoot = new Windows.UI.Xaml.Controls.Canvas();
            canvasRoot.Width = Width = width;
            canvasRoot.Height = Height = height;

        }
        public void StartCompose()
        {
            this.Compose(this.Width, this.Height, this.canvasRoot);
        }
        public WriteableBitmap[][] GetImages()
        {
            return this.bmps;
        }


        /// <summary>
        /// Positions add up tile pixel sizes, and each row's height is taken from its first tile.
        /// </summary>
        public void ArrangeImageSource(WriteableBitmap[][] bmps)
        {
            double top = 0;
            for (int r = 0; r < bmps.Length; r++)
            {
                double left = 0;
                for (int c = 0; c < bmps[r].Length; c++)
                {

                    Image img;
                    this.canvasRoot.Children.Add((img = new Image() { Source = bmps[r][c] }));
                    Windows.UI.Xaml.Controls.Canvas.SetLeft(img, left);
                    Windows.UI.Xaml.Controls.Canvas.SetTop(img, top);
                    left += bmps[r][c].PixelWidth;
                }
                top += bmps[r][0].PixelHeight;
            }
        }

        /// <summary>
        ///Use small WriteableBitmaps to make up a WriteableBitmap
        /// </summary>
        private void Compose(int width, int height, Windows.UI.Xaml.Controls.Canvas root)
        {
            // For width 4500 this gives lastWidth 500 and colCount 3, so the tiles are 2000, 2000
            // and 500 wide; for width 4000, lastWidth is 0 and only two columns are made.
            int lastWidth = width % TileSize;
            int colCount = width / TileSize;
            if (lastWidth > 0) colCount += 1;
            ColCount = colCount;
            int lastHeight = height % TileSize;
            int rowCount = height / TileSize;
            if (lastHeight > 0) rowCount += 1;
            RowCount = rowCount;
            this.bmps = new WriteableBitmap[rowCount][];
            for (int r = 0; r < rowCount; r++)
            {
                this.bmps[r] = new WriteableBitmap[colCount];
                for (int c = 0; c < colCount; c++)
                {
                    // Only the final column or row can fail this test, and it then takes the
                    // remainder size.
                    var w = (c + 1) * TileSize <= width ? TileSize : lastWidth;
                    var h = (r + 1) * TileSize <= height ? TileSize : lastHeight;
                    var wb = new WriteableBitmap(w, h);
                    this.bmps[r][c] = wb;
                    // The stream is opened once here and kept until Dispose.
                    this.dicStreams[wb] = wb.PixelBuffer.AsStream();
                    var img = new Image()
                    {
                        Source = wb,
                        Width = w,
                        Height = h
                    };
                    root.Children.Add(img);
                    Windows.UI.Xaml.Controls.Canvas.SetTop(img, r * TileSize);
                    Windows.UI.Xaml.Controls.Canvas.SetLeft(img, c * TileSize);
                }
            }
        }


        /// <summary>
        /// Draw colors on the small WriteableBitmaps
        /// </summary>
        public void SetPixel(int startPixelY, byte[] colors)
        {
            // startPixelY only picks the tile row; the line written inside each tile depends on
            // how far that tile's stream has already advanced. colors holds one full image line,
            // and tile c gets the slice starting at c * TileSize * 4 with its own width. For
            // example, with width 4500, tile 2 gets 2000 bytes from offset 16000.
            var rowNo = startPixelY / TileSize;
            var source = this.bmps[rowNo];
            for (int c = 0; c < source.Length; c++)
            {
                WriteableBitmap imgSource = source[c];
                Stream stream = dicStreams[imgSource];
                stream.Write(colors, c * TileSize * 4, imgSource.PixelWidth * 4);
                stream.Flush();
            }
        }

        /// <summary>
        /// Throw away streams
        /// </summary>
        internal void Dispose()
        {
            // Only the streams are closed; the dictionary and tiles are left in place.
            foreach (var kv in dicStreams)
            {
                kv.Value.Dispose();
            }
        }

        /// <summary>
        /// get the small WriteableBitmap that point( x, y) reside on.
        /// </summary>
        private WriteableBitmap GetBitmapByCood(ref int pixelX, ref int pixelY)
        {
            // Converts the coordinates in place to tile-local ones; for example, pixelX 4100
            // selects column 2 and becomes 100.
            int x = pixelX / TileSize;
            int y = pixelY / TileSize;
            pixelX = pixelX % TileSize;
            pixelY = pixelY % TileSize;
            return this.bmps[y][x];
        }
    }
}
