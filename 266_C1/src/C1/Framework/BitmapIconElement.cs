using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Define an element that display the content of a <see cref="C1BitmapIcon"/>. 
    /// </summary>
    public class BitmapIconElement : IconElement
    {
        /// <summary>
        /// Initializes a new instance of <see cref="BitmapIconElement"/> class for the specified key.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        public BitmapIconElement(string key) : base(key) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapIconElement"/> class.
        /// </summary>
        public BitmapIconElement() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapIconElement"/> class for the given instance of <see cref="C1BitmapIcon"/>.
        /// </summary>
        /// <param name="icon">The bitmap icon.</param>
        public BitmapIconElement(C1BitmapIcon icon) : base(icon) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapIconElement"/> class with specified instance of icon and style.
        /// </summary>
        /// <param name="icon">The bitmap icon.</param>
        /// <param name="style">The style to be used.</param>
        public BitmapIconElement(C1BitmapIcon icon, Style style) : base(icon, style) { }

        /// <summary>
        /// Raises the <see cref="Element.IconChanged"/> event.
        /// </summary>
        /// <param name="icon">The icon associated with element.</param>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);
            // Assumes the icon is a C1BitmapIcon; any other type gives null and throws on the next
            // line.
            var icn = icon as C1BitmapIcon;
            // An explicit Source takes precedence over any image list.
            _image = icn.Source;
            if (_image == null)
            {
                var il1 = icn.ImageList as ImageList;
                if (il1 != null)
                {
                    // A non-negative ImageIndex wins over ImageKey in an ImageList.
                    if (icn.ImageIndex >= 0)
                        _image = il1.Images[icn.ImageIndex];
                    else
                        _image = il1.Images[icn.ImageKey];
                }
                else
                {
                    // Other list sources are indexed only by ImageIndex; a null result or a
                    // non-Image entry leaves no image.
                    var il = icn.ImageList as System.Collections.IList;
                    if (il == null && icn.ImageList is IListSource)
                        il = ((IListSource)icn.ImageList).GetList();
                    _image = (il != null && icn.ImageIndex >= 0 ? il[icn.ImageIndex] : null) as Image;
                }
            }
            // Only Always turns on monochrome here; every other value turns it off, even though
            // the field starts as true.
            _monochrome = icn.ShowAsMonochrome == Framework.ShowAsMonochrome.Always;
            _stretch = icn.Stretch;
        }

        /// <summary>
        /// Initializes ui for the <see cref="BitmapIconElement"/>.
        /// </summary>
        protected override void InitializeUI()
        {
        }

        private Image _image;
        /// <summary>
        /// Gets or sets the Image resource to show.
        /// </summary>
        public Image Source
        {
            get
            {
                return _image;
            }
            set
            {
                if(_image != value)
                {
                    _image = value;
                    SetIconDirty(true);
                }
            }
        }

        private bool _monochrome = true;
        /// <summary>
        /// Gets or sets whether icon should render as monochrome and use <see cref="IconElement.ForeColor"/> to change actual color.
        /// </summary>
        public bool ShowAsMonochrome
        {
            get
            {
                return _monochrome;
            }
            set
            {
                if(_monochrome != value)
                {
                    _monochrome = value;
                    SetIconDirty(true);
                }
            }
        }

        private Stretch _stretch;
        /// <summary>
        /// Gets or sets how the icon should stretch.
        /// </summary>
        public Stretch Stretch
        {
            get
            {
                return _stretch;
            }
            set
            {
                if(_stretch != value)
                {
                    _stretch = value;
                    SetIconDirty(true);
                }
            }
        }

        /// <summary>
        /// Check if icon should be resized or processed before rendering.
        /// This method must be overriden for <see cref="GetImage(ref Image, int, int)"/> to be called.
        /// <returns>True if icon needs to be processed.</returns>
        /// </summary>
        protected override bool ShouldResize
        {
            get
            {
                // When Stretch is None the source is drawn as is, without going through GetImage.
                return Stretch != Stretch.None;
            }
        }

        /// <summary>
        /// Processes icon element and optionally returns image to render or must return false to use default behavior; called in <see cref="RenderIcon(Style, Graphics, Rectangle)"/> method.
        /// </summary>
        /// <param name="image">Processed image. Either this or <see cref="Path"/> must be provided.</param>
        /// <param name="width">The calculated element width.</param>
        /// <param name="height">The calculated element height.</param>
        /// <returns>True if new image method was successful.</returns>
        protected override bool GetImage(ref Image image, int width, int height)
        {
            // A zero or negative target size falls back to the default rendering.
            if (height <= 0 || width <= 0)
                return false;
            if (Source != null)
            {
                if (ShowAsMonochrome)
                {
                    // Recoloured to the current fore colour before scaling, so the tint follows
                    // the element's style.
                    var mono = ImageUtil.ToMonochrome(Source, Element.GetForeColor(this, false), 0, 0);
                    image = ScaleImage(mono, width, height, Stretch);
                    if (mono != image)
                        mono.Dispose();
                }
                else
                {
                    image = ScaleImage(Source, width, height, Stretch);
                }
                // Reports success only when a new image was produced; returning Source itself
                // means nothing was processed.
                return image != null && !image.Equals(Source);
            }
            return false;
        }

        internal Image ScaleImage(Image image, int w, int h, Stretch st)
        {
            if (image == null)
                return null;
            switch (st)
            {
                case Stretch.Fill:
                    if (w <= 0 || h <= 0)
                        return null;
                    return new Bitmap(image, w, h);
                case Stretch.Uniform:
                    int ww = image.Width;
                    int hh = image.Height;
                    // The smaller ratio keeps the aspect ratio and fits both sides. For example, a
                    // 32x16 image into 20x20 gives k = 0.625 and a 20x10 result.
                    float k = Math.Min(((float)w / ww), ((float)h / hh));
                    w = (int)(ww * k);
                    h = (int)(hh * k);
                    // Truncating to int can yield zero for very small targets; null is returned
                    // instead of creating an empty bitmap.
                    if (w <= 0 || h <= 0)
                        return null;
                    return new Bitmap(image, w, h);
            }
            // Any other stretch mode returns the original image unscaled.
            return image;
        }
    }
}
