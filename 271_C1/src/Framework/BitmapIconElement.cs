/*
 * Renders a raster icon. OnIconChanged copies the image, monochrome flag and stretch mode from a
 * C1BitmapIcon, and when its Source is null it resolves the image from its ImageList, which may be
 * an ImageList, an IList or an IListSource. The property setters mark the icon dirty so the base
 * element rebuilds it. GetImage then produces the drawn bitmap by optionally recoloring it through
 * Monochrome and resizing it through Scale. GetImage's return value tells the base whether the
 * produced image is a separate object that must be disposed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Represent the Bitmap icons.
    /// </summary>
    public class BitmapIconElement : IconElement
    {
        private Image _source;
        private Stretch _stretch;
        /// <summary>
        /// Defaults to true for instances that are not built from a C1BitmapIcon.
        /// </summary>
        private bool _showAsMonoChrome = true;
        /// <summary>
		/// Initializes a new default instance.
        /// </summary>
        public BitmapIconElement()
        {
        }
        /// <summary>
        /// Initializes a new empty instance with key specified.
        /// </summary>
        /// <param name="key">The key of new instance.</param>
        public BitmapIconElement(string key) : base(key)
        {
        }
        /// <summary>
        /// Initializes a new instance based on C1BitmapIcon.
        /// </summary>
        /// <param name="icon">The C1BitmapIcon instance to initialize from.</param>
        public BitmapIconElement(C1BitmapIcon icon) : base(icon)
        {
        }

        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);

            // The icon must be a C1BitmapIcon, because the result is dereferenced below without a
            // null check.
            var bmpIcon = icon as C1BitmapIcon;
            _source = bmpIcon.Source;
            if (_source == null)
            {
                // A real ImageList is indexed by ImageIndex when it is zero or more, otherwise by
                // ImageKey.
                if (bmpIcon.ImageList is ImageList imagelist)
                {
                    if (bmpIcon.ImageIndex >= 0)
                    {
                        _source = imagelist.Images[bmpIcon.ImageIndex];
                    }
                    else
                    {
                        _source = imagelist.Images[bmpIcon.ImageKey];
                    }
                }
                else
                {
                    // Other sources are read as an IList, or through IListSource.GetList, by
                    // ImageIndex only; an entry that is not an Image gives a null source.
                    IList ilist = bmpIcon.ImageList as IList;
                    if (ilist == null && bmpIcon.ImageList is IListSource)
                    {
                        ilist = (bmpIcon.ImageList as IListSource).GetList();
                    }
                    _source = ilist != null && bmpIcon.ImageIndex >= 0 ? ilist[bmpIcon.ImageIndex] as Image : null;
                }
            }

            // Only ShowAsMonochrome.Always turns recoloring on; every other value turns it off.
            _showAsMonoChrome = bmpIcon.ShowAsMonochrome == C1.Framework.ShowAsMonochrome.Always;
            _stretch = bmpIcon.Stretch;
        }
        protected override void InitializeUI()
        {
        }
        /// <summary>
        /// Gets or sets the <see cref="Framework.C1Icon.Source"/>.
        /// </summary>
        public Image Source
        {
            get
            {
                return _source;
            }
            set
            {
                if (_source != value)
                {
                    _source = value;
                    this.SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicates whether the Image should display by using a monochrome pattern.
        /// </summary>
        public bool ShowAsMonochrome
        {
            get
            {
                return _showAsMonoChrome;
            }
            set
            {
                if (_showAsMonoChrome != value)
                {
                    _showAsMonoChrome = value;
                    this.SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicates how this icon should be resized to fill the space peserved.
        /// </summary>
        public Stretch Stretch
        {
            get
            {
                return _stretch;
            }
            set
            {
                if (_stretch != value)
                {
                    _stretch = value;
                    this.SetIconDirty();
                }
            }
        }

        protected override bool ShouldResize
        {
            get
            {
                // A resize forces a rebuild only when there is no ViewBox and stretching applies,
                // since with Stretch.None, Scale returns the source at its own size whatever the
                // target is.
                return this.ViewBox.IsEmpty && Stretch != Stretch.None;
            }
        }

        protected override bool GetImage(ref Image image, int width, int height)
        {
            if (height <= 0 || width <= 0)
            {
                return false;
            }
            if (this.Source != null)
            {
                if (this.ShowAsMonochrome)
                {
                    // Monochrome returns the source itself when the fore color is fully
                    // transparent, and null when the source is not a Bitmap.
                    var mono = Monochrome(this.Source, GetForeColor(this, false));
                    image = mono == null ? null : this.Scale(mono, width, height, this.Stretch);
                    // The intermediate recolored bitmap is disposed only if Scale made a new
                    // bitmap from it and it is not the shared source.
                    if (mono != null && mono != image && mono != this.Source)
                    {
                        mono.Dispose();
                    }
                }
                else
                {
                    image = this.Scale(this.Source, width, height, this.Stretch);
                }
                // True only for a result that is a different object from Source, so the base
                // disposes generated bitmaps but never the caller's Source.
                return image != null && !image.Equals(Source);
            }
            return false;
        }

        internal Image Monochrome(Image image, Color color, int w = 0, int h = 0)
        {
            // A fully transparent color leaves the image untouched, so the caller gets the same
            // object back.
            if (color.A == 0)
            {
                return image;
            }
            var bmp = image as Bitmap;
            if (bmp == null)
            {
                return null;
            }
            // Zero or negative requested dimensions fall back to the bitmap's own size.
            if (w <= 0 || h <= 0)
            {
                h = bmp.Height;
                w = bmp.Width;
                if (w <= 0 || h <= 0)
                {
                    return null;
                }
            }
            bool dispose = false;
            // The converter is fed 32bpp ARGB pixels, so other formats are cloned into it first,
            // and the clone is disposed after mapping.
            if (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
            {
                bmp = bmp.Clone(new Rectangle(0, 0, w, h), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                if (bmp.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
                {
                    bmp.Dispose();
                    return null;
                }
                dispose = true;
            }
            // The output is premultiplied ARGB and keeps the source's resolution.
            var newimage = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            newimage.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
            var converter = new ImageToMonochrome(color.ToArgb());
            converter.MapPixels(bmp, newimage, w, h);
            if (dispose)
            {
                bmp.Dispose();
            }
            return newimage;
        }

        internal Image Scale(Image image, int width, int height, Stretch stretch)
        {
            switch (stretch)
            {
                // Fill stretches to exactly width by height and ignores the aspect ratio.
                case Stretch.Fill:
                    if (width <= 0 || height <= 0)
                    {
                        return null;
                    }
                    return new Bitmap(image, width, height);
                case Stretch.Uniform:
                    {
                        var w = image.Width;
                        var h = image.Height;
                        // Uniform uses the smaller ratio to keep the aspect ratio; for example, a
                        // 64x32 image into 40x40 gives s = min(0.625, 1.25) = 0.625, so the result
                        // is 40x20.
                        var s = Math.Min(width / (float)w, height / (float)h);
                        width = (int)(w * s);
                        height = (int)(h * s);
                        if (width <= 0 || height <= 0)
                        {
                            return null;
                        }
                        return new Bitmap(image, width, height);
                    }
                // Stretch.None and any other value return the input image itself, with no new
                // bitmap.
                default:
                    return image;
            }
        }
    }
}
