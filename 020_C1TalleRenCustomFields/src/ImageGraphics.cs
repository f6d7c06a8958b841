/*
 * Pairs an Image with the Graphics that draws on it, its intended size in twips and its pixel
 * bounds. BitmapGraphics sizes a bitmap from its Dpi and rebuilds it on every Dpi change.
 * MetafileGraphics records into an EMF tied to the screen device. When its graphics are released,
 * it redraws that recording into a new metafile framed in points. For the metafile variant, Image
 * holds the point-framed copy only after DisposeGraphics has run.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Security.Permissions;

namespace C1.TalleRen.CustomFields
{
    /// <summary>
    /// 一連の画像操作で使用する、<see cref="Graphics"/>やサイズ情報付きの<see cref="Image"/>実装です。
    /// 継承先によって<see cref="Image"/>の具体的な実装を変えています。
    /// </summary>
    internal abstract class ImageGraphics : IDisposable
    {
        /// <summary>
        /// 生成元の<see cref="Image"/>。
        /// </summary>
        protected internal Image _image;
        /// <summary>
        /// <see cref="Image"/>生成時に使用した<see cref="System.Drawing.Graphics"/>
        /// </summary>
        protected internal Graphics _graphics;
        /// <summary>
        /// Twips単位での、<see cref="_image"/>のサイズ
        /// </summary>
        protected internal SizeF _sizeInTwips;
        /// <summary>
        /// 実際の解像度での、<see cref="_image"/>の矩形領域。
        /// </summary>
        protected internal RectangleF _bounds;

        /// <summary>
        /// Dispose calls this before disposing the image, so a subclass may still swap _image here,
        /// as the metafile variant does.
        /// </summary>
        public abstract void DisposeGraphics();

        /// <summary>
        /// 原<see cref="System.Drawing.Image"/>オブジェクトを取得します。
        /// </summary>
        public Image Image
        {
            get
            {
                // Returns the current object, which Dpi changes and DisposeGraphics may dispose
                // and replace, so a held reference can go stale.
                return this._image;
            }
        }

        /// <summary>
        /// <see cref="Image"/>生成時に使用した<see cref="System.Drawing.Graphics"/>オブジェクトを取得します。
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return this._graphics;
            }
        }

        /// <summary>
        /// <see cref="Image"/>オブジェクトの矩形領域を取得します。
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                return this._bounds;
            }
        }

        /// <summary>
        /// twips値で表現された<see cref="SizeF"/>を、指定されたDPIでの比率値で再計算し、新たな<see cref="SizeF"/>を作ります。
        /// <para>単なるarithmetic変換ではなく、論理での単位値の変換を行うメソッドです。
        /// ピクセル→twips→ピクセルの処理の結果、元のピクセル値と差が出ないことを保障します</para>
        /// </summary>
        /// <param name="sizeInTwips">twips値で表現された元<see cref="Size"/></param>
        /// <param name="dpiX">リサイズに用いるDPI(X軸)</param>
        /// <param name="dpiY">リサイズに用いるDPI(Y軸)</param>
        /// <returns>リサイズした<see cref="Size"/></returns>
        protected internal SizeF GetSizeFInPixel(SizeF sizeInTwips, float dpiX, float dpiY)
        {
            // Pixels = twips / 1440 × dpi, plus 0.5 kept as a fraction: 1440 twips at 96 dpi gives
            // 96.5.
            return new SizeF()
            {
                Width = (sizeInTwips.Width / 1440f) * dpiX + 0.5f,
                Height = (sizeInTwips.Height / 1440f) * dpiY + 0.5f
            };
        }

        /// <summary>
        /// float版と同様にtwips値で表現された<see cref="Size"/>を、指定されたDPIでの比率値で再計算し、新たな<see cref="Size"/>を作ります。
        /// </summary>
        /// <param name="sizeInTwips">twips値で表現された元<see cref="Size"/></param>
        /// <param name="dpiX">リサイズに用いるDPI(X軸)</param>
        /// <param name="dpiY">リサイズに用いるDPI(Y軸)</param>
        /// <returns>リサイズした<see cref="Size"/></returns>
        protected internal Size GetSizeInPixel(SizeF sizeInTwips, float dpiX, float dpiY)
        {
            // Same formula, but the cast truncates, so the +0.5 rounds positive values to the
            // nearest pixel: 1000 twips at 96 dpi is 66.67 + 0.5 = 67.17, giving 67.
            return new Size()
            {
                Width = (int)((sizeInTwips.Width / 1440f) * dpiX + 0.5f),
                Height = (int)((sizeInTwips.Height / 1440f) * dpiY + 0.5f)
            };
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            // Graphics are released first; for a metafile that finishes recording and replaces
            // _image, so the image disposed next is the replacement.
            this.DisposeGraphics();
            if (this._image != null)
            {
                this._image.Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// <see cref="Bitmap"/>
    /// </summary>
    internal class BitmapGraphics : ImageGraphics
    {
        private float _dpi;

        /// <summary>
        /// 画像解像度。この値を変更すればビットマップサイズが変化します。
        /// </summary>
        public float Dpi
        {
            get
            {
                return this._dpi;
            }
            set
            {
                this._dpi = value;
                // Releases the old graphics and bitmap before the new ones are built, so
                // references taken from Image or Graphics before the change become unusable.
                Dispose();
                // The bitmap is sized from the twips size at the new dpi, e.g. 1440×720 twips at
                // 200 dpi gives 200.5 and 100.5, truncated to 200×100 pixels.
                Size newSize = this.GetSizeInPixel(this._sizeInTwips, this._dpi, this._dpi);
                this._bounds = new RectangleF(PointF.Empty, newSize);
                Bitmap newBitmap = new Bitmap(newSize.Width, newSize.Height);
                // Tags the bitmap with the same dpi used for sizing, so its physical size matches
                // the twips size.
                newBitmap.SetResolution(this._dpi, this._dpi);
                this._image = newBitmap;
                this._graphics = Graphics.FromImage(this._image);
            }
        }

        /// <summary>
        /// 新規インスタンスを作ります。
        /// </summary>
        public BitmapGraphics(SizeF size, float dpi)
        {
            // A copy of the size is kept in twips so every later Dpi change can recompute the
            // pixel size from it.
            this._sizeInTwips = new SizeF(size);
            // The Dpi setter makes the bounds, bitmap and graphics; its Dispose finds nothing yet.
            this.Dpi = dpi;
        }

        public override void DisposeGraphics()
        {
            if (this._graphics != null)
            {
                this._graphics.Dispose();
            }
        }
    }

    /// <summary>
    /// <see cref="Metafile"/>
    /// </summary>
    internal class MetafileGraphics : ImageGraphics
    {
        public MetafileGraphics(SizeF size)
        {
            this._sizeInTwips = new SizeF(size);
            // The screen device supplies both the resolution for the pixel bounds and the
            // reference device context for the metafile.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                SizeF pixelSize = this.GetSizeFInPixel(this._sizeInTwips, g.DpiX, g.DpiY);
                this._bounds = new RectangleF(PointF.Empty, pixelSize);
                // The recording frame is given in pixels at screen resolution, matching the bounds
                // computed just above.
                this._image = new Metafile(g.GetHdc(), this._bounds, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            }
            // Drawing on this Graphics records into the metafile until DisposeGraphics runs.
            this._graphics = Graphics.FromImage(this._image);
        }

        public override void DisposeGraphics()
        {
            if (this._graphics != null)
            {
                // Disposing the recording graphics ends the recording before the metafile is read
                // back below.
                this._graphics.Dispose();
            }
            Image newMetafile;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Dividing twips by 20 gives points, e.g. 2880×1440 twips becomes a 144×72 point
                // frame.
                SizeF smallSizef = new SizeF((float)this._sizeInTwips.Width / 20, (float)this._sizeInTwips.Height / 20);
                RectangleF smallBound = new RectangleF(PointF.Empty, smallSizef);

                newMetafile = new Metafile(g.GetHdc(), smallBound, MetafileFrameUnit.Point, EmfType.EmfOnly);
            }
            using (Graphics gnew = Graphics.FromImage(newMetafile))
            {
                // The recorded metafile is drawn at its pixel size derived from its own
                // resolution, so it fills the new point-based frame.
                SizeF pixelSizef = this.GetSizeFInPixel(this._sizeInTwips, this._image.HorizontalResolution, this._image.VerticalResolution);
                RectangleF pixelBound = new RectangleF(PointF.Empty, pixelSizef);
                gnew.DrawImage(this._image, pixelBound);
            }
            if (this._image != null)
            {
                this._image.Dispose();
            }
            // From here on Image returns the point-framed copy; the pixel-framed recording has
            // been disposed.
            this._image = newMetafile;
        }
    }

    /// <summary>
    /// 画像の形式（作成する<see cref="Image"/>の実装）を定義します。
    /// </summary>
    public enum ImageTypeEnum
    {
        /// <summary>
        /// <see cref="Metafile"/>形式。製品値と整合するため、値を変更しないで。
        /// </summary>
        Metafile = 0,
        /// <summary>
        /// <see cref="Bitmap"/>形式
        /// </summary>
        Bitmap = 1
    };

}
