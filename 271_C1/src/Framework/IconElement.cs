using System.ComponentModel;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Base class of UIIcon.
    /// </summary>
    public abstract class IconElement : Element
    {
        /// <summary>
        /// The default width of UIIcon
        /// </summary>
        protected const double DEFAULT_WIDTH = 40;
        /// <summary>
        /// The default height of UIIcon
        /// </summary>
        protected const double DEFAULT_HEIGHT = 40;

        /// <summary>
        /// ViewBox is empty unless set; an empty value means the whole padded content area is used.
        /// </summary>
        private Rectangle _viewBox;
        /// <summary>
        /// Foreground colour at the last layout, so a colour change can invalidate any rasterised
        /// cache.
        /// </summary>
        private Color _cacheColor = Color.Transparent;
        /// <summary>
        /// Content bounds at the last dirty layout, used to detect size changes.
        /// </summary>
        private Rectangle _lastSize;
        /// <summary>
        /// Rasterised image of the icon, rebuilt when the icon is dirty.
        /// </summary>
        private Image _cache;
        private string _key;

        /// <summary>
        /// When overrided by a derived class, the logic to initialize this UIIcon (called only once during instance lifetime) is defined here.
        /// </summary>
        protected abstract void InitializeUI();

        /// <summary>
        /// Create a UIIcon element.
        /// </summary>
        public static IconElement CreateElement(C1.Framework.C1Icon icon)
        {
            // Dispatch is by exact type name, so subclasses of these icon types fall to the
            // default branch and get null.
            switch (icon.GetType().Name)
            {
                case "C1FontIcon":
                    return new FontIconElement(icon as C1FontIcon);
                case "C1BitmapIcon":
                    return new BitmapIconElement(icon as C1BitmapIcon);
                case "C1PolygonIcon":
                    return new PolygonIconElement(icon as C1PolygonIcon);
                case "C1PathIcon":
                    return new PathIconElement(icon as C1PathIcon);
                case "C1CompositeIcon":
                    return new CompositeIconElement(icon as C1CompositeIcon);
                default:
                    return null;
            }
        }

        /// <summary>
		/// Initializes a new default instance.
        /// </summary>
        public IconElement() : base(new Style())
        {
        }

        /// <summary>
        /// Initializes a new empty instance with key specified.
        /// </summary>
        /// <param name="key">The key of new instance.</param>
        public IconElement(string key) : base(new Style())
        {
            _key = key;
        }

        /// <summary>
        /// Initializes a new instance based on C1Icon.
        /// </summary>
        /// <param name="icon">The C1Icon instance to initialize from.</param>
        public IconElement(C1Icon icon) : base(new Style())
        {
            // Copies the icon state first, then subscribes, so later edits to the icon keep this
            // element in sync.
            OnIconChanged(icon, null);

            icon.PropertyChanged += Icon_PropertyChanged;
        }

        private void Icon_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-copies the whole icon state on any property change, then marks the cache stale.
            OnIconChanged(sender as C1Icon, e);

            SetIconDirty();
        }

        /// <summary>
        /// Called when <see cref="C1Icon"/> instance using this UIIcon has it's properties changed.
        /// </summary>
        /// <remarks>Overriden to do the work in <see cref="IconElement"/> derived types.</remarks>
        /// <param name="icon">The <see cref="C1Icon"/> instance using this UIIcon.</param>
        /// <param name="e">The event arg.</param>
        protected virtual void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            // Resetting the cached colour makes the next layout see a colour change and rebuild
            // the cache.
            _cacheColor = Color.Transparent;
            _key = icon.Key;
            this.Padding = icon.Padding;
            this.ViewBox = icon.ViewBox;
            // An empty icon size maps to width and height of -1 instead of zero.
            if (!icon.Size.IsEmpty)
            {
                this.Size = icon.Size;
            }
            else
            {
                this.Width = -1;
                this.Height = -1;
            }
            // Colour is applied last so the colour setter's dirty flag covers this whole update.
            this.Color = icon.Color;
        }

        /// <summary>
        /// Finalization.
        /// </summary>
        protected override void FinalizeUI()
        {
            // The cache is disposed only when GetImage reported that the image belongs to this
            // element, never a source image it merely passed through.
            if (ShouldDispose)
            {
                _cache?.Dispose();
            }
            _cache = null;
            ShouldDispose = false;
        }

        /// <summary>
        /// Clearing the flag does not clear the element's general dirty state; only setting it also
        /// marks the element dirty.
        /// </summary>
        protected void SetIconDirty(bool dirty = true)
        {
            this.IsIconDirty = dirty;
            if (dirty)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.Style.ForeColor;
            }
            set
            {
                if (this.Style.ForeColor != value)
                {
                    // An empty colour clears the brush, letting the inherited foreground apply.
                    if (value.IsEmpty)
                    {
                        this.Style.ForeBrush = null;
                    }
                    else
                    {
                        this.Style.ForeColor = value;
                    }
                    this.SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the padding of the icon.
        /// </summary>
        public Framework.Thickness Padding
        {
            get
            {
                return this.Style.Padding;
            }
            set
            {
                if (this.Style.Padding != value)
                {
                    this.Style.Padding = value;
                    this.SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the ViewBox of this UIIcon.
        /// </summary>
        public Rectangle ViewBox
        {
            get
            {
                return _viewBox;
            }
            set
            {
                if (_viewBox != value)
                {
                    _viewBox = value;
                    SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key of this UIIcon.
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        /// <summary>
        /// Gets a value that indicates whether the icon should be rendered as image.
        /// </summary>
        protected virtual bool ShouldRasterize
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Gets a value that indicates whether the icon should be resized when node size is change.
        /// Should return false when the icon only changed render content when node size is changed.
        /// </summary>
        protected virtual bool ShouldResize
        {
            get
            {
                // With an explicit ViewBox the rendered area stays fixed, so resizing the content
                // does not require a rebuild.
                return this.ViewBox.IsEmpty;
            }
        }
        /// <summary>
        /// Gets the bounds in which the icon content is rendered.
        /// </summary>
        protected virtual RectangleF RenderBox
        {
            get
            {
                return ActualViewBox;
            }
        }

        /// <summary>
        /// Renders the element contents onto a specified Graphics context.
        /// </summary>
        /// <param name="g">Graphics context used to perform the rendering.</param>
        /// <param name="r">The taget regions to render.</param>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            // A style with an owner uses its frozen dynamic style when present; otherwise one is
            // built and updated before drawing.
            DynamicStyle ds = null;
            var style = RenderStyle;
            if (style.Owner != null)
            {
                ds = style.FrozenDS;
                if (ds == null)
                {
                    ds = new DynamicStyle(style);
                    UpdateStyle(ds);
                }
            }
            // RenderBox is relative to the element, so it is shifted to the target origin. A box
            // truncated to zero width or height is not drawn.
            var rc = Rectangle.Truncate(RenderBox);
            rc.Offset(r.Location);
            if (rc.Width > 0 && rc.Height > 0)
            {
                this.RenderIcon(style, g, rc);
            }
        }

        /// <summary>
        /// Updates the icon when its color or size has changed and reinitializes it when it is dirty.
        /// </summary>
        /// <param name="g"></param>
        public override void Layout(Graphics g)
        {
            // The colour is checked on every layout because an inherited colour can change without
            // any property on this element being set.
            var color = GetForeColor(this, false);
            if (!this.IsIconDirty && color != _cacheColor)
            {
                this.SetIconDirty();
            }
            _cacheColor = color;
            if (IsDirty)
            {
                // A size change invalidates the icon only when the content scales with the bounds;
                // see ShouldResize.
                if (_lastSize != ContentBounds)
                {
                    if (this.ShouldResize)
                    {
                        this.SetIconDirty();
                    }
                    _lastSize = ContentBounds;
                }
                if (this.IsIconDirty)
                {
                    this.InitializeUI();
                }
                // Clears the dirty state after InitializeUI, so any dirty flag raised inside
                // initialization is dropped here.
                this.SetDirty(false);
            }
        }

        /// <summary>
        /// Creates and returns a string representation of this UIIcon.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [{1}]", this.GetType(), Key);
        }
        /// <summary>
        /// Return the image of this icon.
        /// </summary>
        /// <param name="image">The image retrieved.</param>
        /// <param name="width">The width of the image to retrieve.</param>
        /// <param name="height">The height of the image to retrieve.</param>
        /// <returns>If true, the image should be disposed after it's been render to graphics. Otherwise no.</returns>
        protected virtual bool GetImage(ref Image image, int width, int height)
        {
            // The base class produces no image. A return of true means the caller owns the image
            // and must dispose it.
            return false;
        }

        #region Helper methods
        /// <summary>
        /// Gets a value indicates whether the UIIcon needs recalculating (because one of its dependencies has been changed).
        /// </summary>
        protected bool IsIconDirty { get; private set; }

        /// <summary>
        /// Gets whether the cached bitmap should be disposed.
        /// </summary>
        protected bool ShouldDispose { get; set; }

        /// <summary>
        /// Gets the value of ViewBox property (or calculated from Content's size if ViewBox property is empty)
        /// </summary>
        protected RectangleF ActualViewBox
        {
            get
            {
                var style = RenderStyle;
                var rc = this.ContentBounds;
                // Padding is removed before the ViewBox is applied, so the ViewBox is clipped to
                // the padded area.
                rc = style.PaddingRtl.Deflate(rc);
                return this.ViewBox.IsEmpty ? rc : Rectangle.Intersect(this.ViewBox, rc);
            }
        }

        /// <summary>
        /// Render icon on target graphics.
        /// </summary>
        protected virtual void RenderIcon(Style s, Graphics g, Rectangle r)
        {
            // A stale cache is released before a new one is built, so the old bitmap is not
            // leaked.
            if (_cache != null && IsIconDirty)
            {
                FinalizeUI();
            }
            // The dirty flag is cleared only after an image request at a positive size. Zero-size
            // boxes skip drawing and stay dirty.
            if (ShouldRasterize && _cache == null)
            {
                var rect = Rectangle.Truncate(RenderBox);
                if (rect.Height > 0 && rect.Width > 0)
                {
                    ShouldDispose = GetImage(ref _cache, rect.Width, rect.Height);
                    SetIconDirty(false);
                }
                else
                {
                    return;
                }
            }
            if (_cache != null)
            {
                // Disabled elements are passed as such so the image is drawn in the disabled
                // state.
                RenderImage(g, _cache, r, s.ImageScaling, s.ImageAlignment, !IsEnabled, s.RightToLeft, s.ImageAllowFlip);
            }
            return;
        }
        #endregion
    }
}
