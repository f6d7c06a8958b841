/*
 * Picks an image for a tile and draws it inside the tile. ImageSelector chooses the source: the
 * tile's own image or one of its numbered image slots, a symbol, number or stars image from the
 * owning control, a cell of one of the control's common images, or a cell of this element's own
 * compound image. Layout sets the element's Width, Height, X and Y within the tile rectangle, and
 * Render then reads those bounds to crop, scale, stretch or tile the image into them. Settings
 * round-trip through XML attributes, with defaults left out. Cells cut from the unbound compound
 * image are cached and cleared whenever the image, its grid size or the selector changes, and on
 * dispose.
 */
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.C1Tile.Localization;
using C1.Win.C1Tile.Design;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Provides the image drawn on the surface of the tile.
    /// </summary>
    [DefaultProperty("ImageSelector")]
    public class ImageElement : BaseElement
    {
        /// <summary>
        /// Unbound image. It is drawn whole, or split into an ImageRows by ImageColumns grid, when
        /// ImageSelector is Unbound.
        /// </summary>
        private Image _image;
        private ForeImageLayout _imageLayout;
        private int _rowIndex;
        private int _columnIndex;
        private ForeColorSelector _foreColorSelector;
        private TileSymbol _symbol;
        private IntValueSelector _rowIndexSelector;
        private ImageSelector _imageSelector;
        /// <summary>
        /// Grid size of the compound image. A value of 1 by 1 means the image is used whole and no
        /// cells are cached.
        /// </summary>
        private int _imageRows = 1;
        private int _imageColumns = 1;
        /// <summary>
        /// Color.Empty marks ForeColor as not set. ShouldSerializeForeColor and SaveAttributes
        /// depend on this.
        /// </summary>
        private Color _foreColor = Color.Empty;
        private SymbolSize _symbolSize = SymbolSize.Image32x32;
        /// <summary>
        /// The column selector starts at IntValue1. LoadAttributes and SaveAttributes treat
        /// IntValue1 as its default as well.
        /// </summary>
        private IntValueSelector _columnIndexSelector = IntValueSelector.IntValue1;
        /// <summary>
        /// Cells extracted from _image, indexed column-major as rows * columnIndex + rowIndex. The
        /// array is created lazily by GetImage(int, int) and disposed and dropped by ClearCache.
        /// </summary>
        private Image[] _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class.
        /// </summary>
        public ImageElement()
            : base()
        {
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ImageElement"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base element is disposed first. Only the cached cells are disposed after it; the
            // unbound Image itself is left alone, since ClearCache touches only the cache.
            base.Dispose(disposing);
            if (disposing)
            {
                ClearCache();
            }
        }

        /// <summary>
        /// Element name used when this element is written to or read from XML.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "imageElement";
        }

        /// <summary>
        /// Every attribute that is missing resets its property to the same default that
        /// SaveAttributes omits. Loading therefore overwrites all earlier settings instead of
        /// keeping stale ones. Values go through the public setters, so their range checks, cache
        /// clearing and invalidation all apply. Enum.Parse throws ArgumentException for a name that
        /// is not in the enum.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            string s = XmlUtil.Read(node, "symbol", string.Empty);
            if (s.Length > 0)
            {
                this.Symbol = (TileSymbol)(Enum.Parse(typeof(TileSymbol), s));
            }
            else
            {
                this.Symbol = TileSymbol.Power;
            }

            s = XmlUtil.Read(node, "imageSelector", string.Empty);
            if (s.Length > 0)
            {
                this.ImageSelector = (ImageSelector)(Enum.Parse(typeof(ImageSelector), s));
            }
            else
            {
                this.ImageSelector = ImageSelector.Default;
            }

            s = XmlUtil.Read(node, "imageLayout", string.Empty);
            if (s.Length > 0)
            {
                this.ImageLayout = (ForeImageLayout)(Enum.Parse(typeof(ForeImageLayout), s));
            }
            else
            {
                this.ImageLayout = ForeImageLayout.Clip;
            }

            // Grid size is read before the indices and the image, so the 1 to 1000 limits in the
            // setters apply to the loaded values.
            this.ImageRows = XmlUtil.Read(node, "imageRows", 1);
            this.ImageColumns = XmlUtil.Read(node, "imageColumns", 1);
            this.RowIndex = XmlUtil.Read(node, "rowIndex", 0);
            s = XmlUtil.Read(node, "rowIndexSelector", string.Empty);
            if (s.Length > 0)
            {
                this.RowIndexSelector = (IntValueSelector)(Enum.Parse(typeof(IntValueSelector), s));
            }
            else
            {
                this.RowIndexSelector = IntValueSelector.Default;
            }

            this.ColumnIndex = XmlUtil.Read(node, "columnIndex", 0);
            s = XmlUtil.Read(node, "columnIndexSelector", string.Empty);
            if (s.Length > 0)
            {
                this.ColumnIndexSelector = (IntValueSelector)(Enum.Parse(typeof(IntValueSelector), s));
            }
            else
            {
                this.ColumnIndexSelector = IntValueSelector.IntValue1;
            }

            s = XmlUtil.Read(node, "foreColor", string.Empty);
            if (s.Length > 0)
            {
                // A non-empty string is turned into a color by Util.ParseColor. An empty string
                // resets ForeColor to Color.Empty, the value SaveAttributes leaves out.
                this.ForeColor = Util.ParseColor(s);
            }
            else
            {
                this.ResetForeColor();
            }

            s = XmlUtil.Read(node, "foreColorSelector", string.Empty);
            if (s.Length > 0)
            {
                this.ForeColorSelector = (ForeColorSelector)(Enum.Parse(typeof(ForeColorSelector), s));
            }
            else
            {
                this.ForeColorSelector = ForeColorSelector.Default;
            }

            s = XmlUtil.Read(node, "symbolSize", string.Empty);
            if (s.Length > 0)
            {
                this.SymbolSize = (SymbolSize)(Enum.Parse(typeof(SymbolSize), s));
            }
            else
            {
                this.SymbolSize = SymbolSize.Image32x32;
            }
            
            // The image is loaded last, after ImageSelector. Its setter then sees the loaded
            // selector when deciding whether to clear the cache and repaint.
            this.Image = XmlUtil.ReadImage(node, "image");

        }

        /// <summary>
        /// Each attribute is written only when it differs from the default that LoadAttributes
        /// falls back to, so an omitted attribute reads back as the same value. Grid size and
        /// indices hand their defaults to XmlUtil.Write for the same comparison.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            if (this.Symbol != TileSymbol.Power)
            {
                writer.WriteAttributeString("symbol", this.Symbol.ToString());
            }

            if (this.ImageSelector != ImageSelector.Default)
            {
                writer.WriteAttributeString("imageSelector", this.ImageSelector.ToString());
            }

            if (this.ImageLayout != ForeImageLayout.Clip)
            {
                writer.WriteAttributeString("imageLayout", this.ImageLayout.ToString());
            }

            XmlUtil.Write(writer, "imageRows", this.ImageRows, 1);
            XmlUtil.Write(writer, "imageColumns", this.ImageColumns, 1);

            XmlUtil.Write(writer, "rowIndex", this.RowIndex, 0);
            if (this.RowIndexSelector != IntValueSelector.Default)
            {
                writer.WriteAttributeString("rowIndexSelector", this.RowIndexSelector.ToString());
            }

            XmlUtil.Write(writer, "columnIndex", this.ColumnIndex, 0);
            if (this.ColumnIndexSelector != IntValueSelector.IntValue1)
            {
                writer.WriteAttributeString("columnIndexSelector", this.ColumnIndexSelector.ToString());
            }

            // ForeColor is written only when it is not Color.Empty, which LoadAttributes restores
            // by calling ResetForeColor.
            if (this.ShouldSerializeForeColor())
            {
                writer.WriteAttributeString("foreColor", Util.FormatColor(this.ForeColor));
            }
            if (this.ForeColorSelector != ForeColorSelector.Default)
            {
                writer.WriteAttributeString("foreColorSelector", this.ForeColorSelector.ToString());
            }

            if (this.SymbolSize != SymbolSize.Image32x32)
            {
                writer.WriteAttributeString("symbolSize", this.SymbolSize.ToString());
            }

            XmlUtil.WriteImage(writer, "image", this.Image);
        }

        /// <summary>
        /// Gives the base class an empty element of this exact type.
        /// </summary>
        protected override BaseElement CreateInstance()
        {
            return new ImageElement();
        }

        /// <summary>
        /// Copies the fields directly rather than through the setters, so no Invalidate or
        /// ClearCache runs. The _image reference is shared with the source element, while _cache is
        /// not copied, so this element cuts its own cells on first use. The cast throws
        /// InvalidCastException if element is not an ImageElement.
        /// </summary>
        protected override void CopySettingsFrom(BaseElement element)
        {
            base.CopySettingsFrom(element);
            ImageElement el = (ImageElement)element;
            this._image = el._image;
            this._symbol = el._symbol;
            this._symbolSize = el._symbolSize;
            this._imageSelector = el._imageSelector;
            this._imageLayout = el._imageLayout;
            this._imageRows = el._imageRows;
            this._imageColumns = el._imageColumns;
            this._rowIndex = el._rowIndex;
            this._rowIndexSelector = el._rowIndexSelector;
            this._columnIndex = el._columnIndex;
            this._columnIndexSelector = el._columnIndexSelector;
            this._foreColor = el._foreColor;
            this._foreColorSelector = el._foreColorSelector;
        }

        /// <summary>
        /// Gets or sets unbound image.
        /// </summary>
        /// <remarks>
        /// <see cref="C1.Win.C1Tile.ImageElement.Image"/> must be set when <see cref="C1.Win.C1Tile.ImageElement.Symbol"/>
        /// is set to <see cref="C1.Win.C1Tile.TileSymbol.Image"/>; otherwise, nothing is displayed.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("ImageElement.Image", "The image to display in unbound mode.")]
        [DefaultValue(null)]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                // The cache and the repaint matter only in Unbound mode, the one mode that reads
                // _image. Switching ImageSelector later clears the cache anyway, so no stale cells
                // survive the switch.
                if (_image != value)
                {
                    _image = value;
                    if (_imageSelector == ImageSelector.Unbound)
                    {
                        ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets unbound symbol.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.Symbol", "Specifies a symbol to display in \"UnboundSymbol\" mode.")]
        [DefaultValue(TileSymbol.Power)]
        [Editor(typeof(SymbolEditor), typeof(UITypeEditor))]
        public TileSymbol Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                // Only UnboundSymbol mode passes Symbol to GetSymbolImage. In other modes a change
                // needs no repaint.
                if (_symbol != value)
                {
                    _symbol = value;
                    if (_imageSelector == ImageSelector.UnboundSymbol)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a property of the tile object used as the image source.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ImageSelector", "Specifies which property of a Tile object behaves as the source of an image.")]
        [DefaultValue(ImageSelector.Default)]
        public ImageSelector ImageSelector
        {
            get
            {
                return _imageSelector;
            }
            set
            {
                // Any change of source can leave cells of the unbound image that no longer apply,
                // so the cache is cleared on every change, not only when leaving Unbound.
                if (_imageSelector != value)
                {
                    _imageSelector = value;
                    ClearCache();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of image layout.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ImageLayout", "Specifies the type of image layout.")]
        [DefaultValue(ForeImageLayout.Clip)]
        public ForeImageLayout ImageLayout
        {
            get
            {
                return _imageLayout;
            }
            set
            {
                if (_imageLayout != value)
                {
                    _imageLayout = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number rows of images in the image.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ImageRows", "The number rows in the compound image.")]
        [DefaultValue(1)]
        public int ImageRows
        {
            get
            {
                return _imageRows;
            }
            set
            {
                // Values outside 1 to 1000 are passed to the Util constraint helpers before
                // assignment. Equal values are skipped.
                if (value < 1) Util.ConstraintGE("ImageRows", value, 1);
                if (value > 1000) Util.ConstraintLE("ImageRows", value, 1000);
                if (_imageRows != value)
                {
                    _imageRows = value;
                    // The cache array is sized rows * columns and indexed by that grid, so it has
                    // to be rebuilt after the grid changes. It can only exist when there is an
                    // image, so without one there is nothing to clear.
                    if (_image != null)
                    {
                        ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of columns of images in the image.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ImageColumns", "The number of columns in the compound image.")]
        [DefaultValue(1)]
        public int ImageColumns
        {
            get
            {
                return _imageColumns;
            }
            set
            {
                // Same 1 to 1000 limits as ImageRows. The column count also sets the size of the
                // cache array, so a change clears the cache when an image is present.
                if (value < 1) Util.ConstraintGE("ImageColumns", value, 1);
                if (value > 1000) Util.ConstraintLE("ImageColumns", value, 1000);
                if (_imageColumns != value)
                {
                    _imageColumns = value;
                    if (_image != null)
                    {
                        ClearCache();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets unbound row index.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.RowIndex", "Specifies the index of a row within the compound image.")]
        [DefaultValue(0)]
        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }
            set
            {
                if (_rowIndex != value)
                {
                    _rowIndex = value;
                    // RowIndex is read only when RowIndexSelector is Unbound, through GetRowIndex.
                    // In that mode it also picks the value for the Number, Stars and common image
                    // sources.
                    if (_rowIndexSelector == IntValueSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a property of the tile object used as the row index source.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.RowIndexSelector", "Specifies which property of a Tile object behaves as the source of row index.")]
        [DefaultValue(IntValueSelector.Default)]
        public IntValueSelector RowIndexSelector
        {
            get
            {
                return _rowIndexSelector;
            }
            set
            {
                // Changing where the row index comes from can change the chosen cell, number or
                // star count, so the element always repaints. The cache needs no clearing, because
                // it is keyed by cell, not by index source.
                if (_rowIndexSelector != value)
                {
                    _rowIndexSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets unbound column index.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ColumnIndex", "Specifies the index of a column within the compound image.")]
        [DefaultValue(0)]
        public int ColumnIndex
        {
            get
            {
                return _columnIndex;
            }
            set
            {
                if (_columnIndex != value)
                {
                    _columnIndex = value;
                    // ColumnIndex is read only when ColumnIndexSelector is Unbound, through
                    // GetColumnIndex.
                    if (_columnIndexSelector == IntValueSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a property of the tile object used as the column index source.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ColumnIndexSelector", "Specifies which property of a Tile object behaves as the source of column index.")]
        [DefaultValue(IntValueSelector.IntValue1)]
        public IntValueSelector ColumnIndexSelector
        {
            get
            {
                return _columnIndexSelector;
            }
            set
            {
                if (_columnIndexSelector != value)
                {
                    _columnIndexSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color used to paint the symbol or number
        /// in unbound mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ForeColor", "Specifies the foreground color for symbols, numbers, and stars.")]
        [Localizable(true)]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                // ForeColor is read only when ForeColorSelector is Unbound, yet any change
                // triggers a repaint.
                if (_foreColor != value)
                {
                    _foreColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Tells the Windows Forms designer and SaveAttributes to keep ForeColor only when it holds
        /// a color. This pairs with ResetForeColor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            return !this.ForeColor.IsEmpty;
        }

        /// <summary>
        /// Returns ForeColor to the Empty state that means "not set". The designer and
        /// LoadAttributes use it.
        /// </summary>
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets a property of the tile object used in the foreground color source.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
        [DefaultValue(ForeColorSelector.Default)]
        public ForeColorSelector ForeColorSelector
        {
            get
            {
                return _foreColorSelector;
            }
            set
            {
                // Changes which color the symbol, number and stars images are drawn in. Those
                // images are requested again on every GetImage call, so a repaint is enough.
                if (_foreColorSelector != value)
                {
                    _foreColorSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the symbol.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.SymbolSize", "Specifies the size of a symbol.")]
        [DefaultValue(SymbolSize.Image32x32)]
        public SymbolSize SymbolSize
        {
            get 
            {
                return _symbolSize;
            }
            set
            {
                if (_symbolSize != value)
                {
                    _symbolSize = value;
                    // Only these three modes pass SymbolSize to GetSymbolImage, so only they need
                    // a repaint.
                    if (_imageSelector == ImageSelector.Symbol
                        || _imageSelector == ImageSelector.UnboundSymbol
                        || _imageSelector == ImageSelector.ImageOrSymbol)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Draws the resolved image inside the bounds Layout assigned, in the way ImageLayout
        /// selects. Nothing is drawn when no image resolves.
        /// </summary>
        internal override void Render(Graphics g, Tile tile)
        {
            Image image = this.GetImage(tile);
            if (image == null) return;

            // dimension of drawing area:
            int dw = this.Width;
            int dh = this.Height;

            // dimension of source area:
            int sw = Util.GetUnscaledImageWidth(image, dw);
            int sh = Util.GetUnscaledImageHeight(image, dh);

            // dimension of image
            int idw = image.Width;
            int idh = image.Height;

            // dimension of scaled image:
            int iw = Util.GetScaledImageWidth(image, idw);
            int ih = Util.GetScaledImageHeight(image, idh);

            // location of source upper left corner:
            int sx = 0;
            int sy = 0;

            // location of drawing upper left corner:
            int dx = this.X;
            int dy = this.Y;

            // Clip layouts show the image at its own size and cut it to the element. The other
            // layouts map a source rectangle onto a destination rectangle.
            switch (this.ImageLayout)
            {
                case ForeImageLayout.Clip:
                case ForeImageLayout.ClipNoPadding:
                    // crop the image:
                    dw = Math.Min(dw, iw);
                    dh = Math.Min(dh, ih);
                    sw = Math.Min(sw, idw);
                    sh = Math.Min(sh, idh);
                    // The alignment is passed through Util.AdjustRtl with the tile's Rtl flag. It
                    // then chooses both the part of the image kept and where it lands in the
                    // element. TopLeft and any unlisted value fall through with sx, sy at 0 and
                    // the element's own X and Y.
                    ContentAlignment a = Util.AdjustRtl(this.AlignmentOfContents, tile.Rtl);
                    switch (a)
                    {
                        case ContentAlignment.TopRight:
                            sx = idw - sw;
                            dx += this.Width - dw;
                            break;
                        case ContentAlignment.MiddleRight:
                            sx = idw - sw;
                            dx += this.Width - dw;
                            sy = (idh - sh) / 2;
                            dy += (this.Height - dh) / 2;
                            break;
                        case ContentAlignment.BottomLeft:
                            sy = idh - sh;
                            dy += this.Height - dh;
                            break;
                        case ContentAlignment.BottomRight:
                            sx = idw - sw;
                            dx += this.Width - dw;
                            sy = idh - sh;
                            dy += this.Height - dh;
                            break;
                        case ContentAlignment.TopCenter:
                            sx = (idw - sw) / 2;
                            dx += (this.Width - dw) / 2;
                            break;
                        case ContentAlignment.MiddleLeft:
                            sy = (idh - sh) / 2;
                            dy += (this.Height - dh) / 2;
                            break;
                        // Worked case for MiddleCenter, 100 pixels wide. A 60-pixel image with sw
                        // also 60 gives sx 0 and moves dx right by 20. A 150-pixel image with sw
                        // 100 gives dw 100 and sx 25, showing the middle slice with no shift.
                        case ContentAlignment.MiddleCenter:
                            sx = (idw - sw) / 2;
                            dx += (this.Width - dw) / 2;
                            sy = (idh - sh) / 2;
                            dy += (this.Height - dh) / 2;
                            break;
                        case ContentAlignment.BottomCenter:
                            sx = (idw - sw) / 2;
                            dx += (this.Width - dw) / 2;
                            sy = idh - sh;
                            dy += this.Height - dh;
                            break;
                    }
                    // This overload places the source rectangle at the point dx, dy; no
                    // destination size is passed.
                    g.DrawImage(image, dx, dy, new Rectangle(sx, sy, sw, sh), GraphicsUnit.Pixel);
                    break;
                case ForeImageLayout.ScaleInner:
                    // Fits the whole image inside the area, keeping its aspect ratio. If the area
                    // is relatively wider, the width shrinks and is centered; otherwise the height
                    // does. For an area of 200x100 and an image of 50x50, 2.0 > 1.0, so t = 50 *
                    // 100 / 50 = 100, dx moves by 50 and dw becomes 100.
                    if ((double)dw / (double)dh > (double)idw / (double)idh)
                    {
                        int t = (int)((double)idw * (double)dh / idh + 0.5);
                        dx += (dw - t) / 2;
                        dw = t;
                    }
                    else
                    {
                        int t = (int)((double)idh * (double)dw / idw + 0.5);
                        dy += (dh - t) / 2;
                        dh = t;
                    }
                    g.DrawImage(image, new Rectangle(dx, dy, dw, dh), new Rectangle(sx, sy, idw, idh), GraphicsUnit.Pixel);
                    break;
                case ForeImageLayout.ScaleOuter:
                    // Fills the whole area, keeping the aspect ratio by cropping the source
                    // instead. For an area of 100x100 and an image of 200x100, 1.0 < 2.0, so t =
                    // 100 * 100 / 100 = 100, sx = 50 and idw = 100. The centered 100x100 slice
                    // then fills the area.
                    if ((double)dw / (double)dh < (double)idw / (double)idh)
                    {
                        int t = (int)((double)dw * (double)idh / dh + 0.5);
                        sx = (idw - t) / 2;
                        idw = t;
                    }
                    else
                    {
                        int t = (int)((double)dh * (double)idw / dw + 0.5);
                        sy = (idh - t) / 2;
                        idh = t;
                    }
                    g.DrawImage(image, new Rectangle(dx, dy, dw, dh), new Rectangle(sx, sy, idw, idh), GraphicsUnit.Pixel);
                    break;
                case ForeImageLayout.Stretch:
                    // Ignores the aspect ratio and maps the whole image onto the element bounds.
                    g.DrawImage(image, new Rectangle(dx, dy, this.Width, this.Height), new Rectangle(0, 0, idw, idh), GraphicsUnit.Pixel);
                    break;
                case ForeImageLayout.Tile:
                    // The brush repeats the image across the rectangle and is disposed right after
                    // the fill.
                    using (TextureBrush tb = new TextureBrush(image, WrapMode.Tile))
                    {
                        g.FillRectangle(tb, dx, dy, dw, dh);
                    }
                    break;
                case ForeImageLayout.TileStretch:
                    Util.TileStretchImage(g, image, new Rectangle(dx, dy, dw, dh));
                    break;
            }
        }

        /// <summary>
        /// Sets this element's size and position inside rect. FixedWidth and FixedHeight give its
        /// starting size, with 0 meaning the size is derived. pp is handed to the Util alignment
        /// helpers, and Margin is used when a dimension fills rect.
        /// </summary>
        internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
        {
            // An empty or negative target rectangle collapses the element to zero size. X and Y
            // keep their previous values.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                this.Width = 0;
                this.Height = 0;
                return;
            }
            this.Width = this.FixedWidth;
            this.Height = this.FixedHeight;
            ForeImageLayout il = this.ImageLayout;
            Image image = this.GetImage(tile);
            bool rtl = tile.Rtl;
            // With no image there is nothing to size from. A fixed size is aligned only when both
            // dimensions are set and the layout is not ClipNoPadding; otherwise the method returns
            // with the fixed size and the old position.
            if (image == null)
            {
                if (this.Width == 0 || this.Height == 0 || il == ForeImageLayout.ClipNoPadding) return;
                Util.AlignFixedHorizontal(this, rtl, rect, pp);
                Util.AlignFixedVertical(this, rect, pp);
                return;
            }

            // Clip uses the image's scaled size for any dimension that is not fixed. Each
            // dimension is settled before its Align call, which positions the element using it.
            if (il == ForeImageLayout.Clip)
            {
                if (this.Width == 0)
                    this.Width = Util.GetScaledImageWidth(image, image.Width);
                Util.AlignFixedHorizontal(this, rtl, rect, pp);
                if (this.Height == 0)
                    this.Height = Util.GetScaledImageHeight(image, image.Height);
                Util.AlignFixedVertical(this, rect, pp);
                return;
            }

            if (il == ForeImageLayout.ScaleInner || il == ForeImageLayout.ScaleOuter)
            {
                // This branch runs only when exactly one dimension is fixed. The other is derived
                // from the image's aspect ratio with integer division. For example, FixedWidth 64
                // with a 200x100 image gives Height 64 * 100 / 200 = 32. Both or neither fixed
                // falls through to the general path.
                if (this.FixedWidth > 0 ^ this.FixedHeight > 0)
                {
                    if (this.FixedWidth > 0)
                    {
                        Util.AlignFixedHorizontal(this, rtl, rect, pp);
                        this.Height = this.Width * image.Height / image.Width;
                        Util.AlignFixedVertical(this, rect, pp);
                    }
                    else
                    {
                        Util.AlignFixedVertical(this, rect, pp);
                        this.Width = this.Height * image.Width / image.Height;
                        Util.AlignFixedHorizontal(this, rtl, rect, pp);
                    }
                    return;
                }
            }

            // ClipNoPadding drops the padding for fixed-size alignment below. Margin is still
            // applied to dimensions that fill rect.
            if (il == ForeImageLayout.ClipNoPadding)
            {
                pp = Padding.Empty;
            }

            // Dimensions that are not fixed fill rect minus the Rtl-adjusted margin. With rect 100
            // wide and a margin of 4 left and 6 right, Width becomes 90 and X becomes rect.X + 4.
            Padding p = Util.AdjustRtl(this.Margin, rtl);

            if (this.Width > 0)
            {
                Util.AlignFixedHorizontal(this, rtl, rect, pp);
            }
            else
            {
                this.Width = rect.Width - p.Horizontal;
                this.X = rect.X + p.Left;
            }
            if (this.Height > 0)
            {
                Util.AlignFixedVertical(this, rect, pp);
            }
            else
            {
                this.Height = rect.Height - p.Vertical;
                this.Y = rect.Y + p.Top;
            }
        }

        /// <summary>
        /// Resolves the image for this tile from the source ImageSelector names. Sources drawn by
        /// the control (symbol, number, stars, common images) yield null when the tile has no
        /// TileControl, and an unlisted selector yields null too. Render and Layout both call this,
        /// and a null result means nothing is drawn and no image-based sizing is done.
        /// </summary>
        internal Image GetImage(Tile tile)
        {
            C1TileControl control;
            Image image = null;
            switch (this.ImageSelector)
            {
                case ImageSelector.Default:
                    image = tile.GetImage();
                    break;
                case ImageSelector.Unbound:
                    // Takes a cell of the element's own compound image, picked by the resolved row
                    // and column indices.
                    image = this.GetImage(this.GetRowIndex(tile), this.GetColumnIndex(tile));
                    break;
                case ImageSelector.Symbol:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        image = control.GetSymbolImage(tile.Symbol, this.SymbolSize, this.GetForeColor(tile));
                    }
                    break;
                case ImageSelector.UnboundSymbol:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        image = control.GetSymbolImage(this.Symbol, this.SymbolSize, this.GetForeColor(tile));
                    }
                    break;
                case ImageSelector.ImageOrSymbol:
                    // Uses the tile's image first and falls back to the tile's symbol only when
                    // that image is null.
                    image = tile.GetImage();
                    if (image == null)
                    {
                        control = tile.TileControl;
                        if (control != null)
                        {
                            image = control.GetSymbolImage(tile.Symbol, this.SymbolSize, this.GetForeColor(tile));
                        }
                    }
                    break;
                case ImageSelector.Number:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        // The resolved row index serves as the value shown by the number and stars
                        // images.
                        image = control.GetNumberImage(this.GetRowIndex(tile), this.GetForeColor(tile));
                    }
                    break;
                case ImageSelector.Stars:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        image = control.GetStarsImage(this.GetRowIndex(tile), this.GetForeColor(tile));
                    }
                    break;
                case ImageSelector.CommonImage1:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        // Each common image is shared by the control and indexed by the same row
                        // and column resolved for this tile.
                        image = control.CommonImage1.GetCellImage(this.GetRowIndex(tile), this.GetColumnIndex(tile));
                    }
                    break;
                case ImageSelector.CommonImage2:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        image = control.CommonImage2.GetCellImage(this.GetRowIndex(tile), this.GetColumnIndex(tile));
                    }
                    break;
                case ImageSelector.CommonImage3:
                    control = tile.TileControl;
                    if (control != null)
                    {
                        image = control.CommonImage3.GetCellImage(this.GetRowIndex(tile), this.GetColumnIndex(tile));
                    }
                    break;
                case ImageSelector.Image1:
                    image = tile.Image1;
                    break;
                case ImageSelector.Image2:
                    image = tile.Image2;
                    break;
                case ImageSelector.Image3:
                    image = tile.Image3;
                    break;
                case ImageSelector.Image4:
                    image = tile.Image4;
                    break;
                case ImageSelector.Image5:
                    image = tile.Image5;
                    break;
            }
            return image;
        }

        /// <summary>
        /// Returns the row index from the source RowIndexSelector names. For selector values not
        /// listed, 100000 is returned; in the unbound compound image, GetImage(int, int) clamps
        /// this to the last row.
        /// </summary>
        private int GetRowIndex(Tile tile)
        {
            switch (this.RowIndexSelector)
            {
                case IntValueSelector.Default:
                    return tile.IntValue;
                case IntValueSelector.Unbound:
                    return this.RowIndex;
                case IntValueSelector.IntValue1:
                    return tile.IntValue1;
                case IntValueSelector.IntValue2:
                    return tile.IntValue2;
                case IntValueSelector.IntValue3:
                    return tile.IntValue3;
                case IntValueSelector.IntValue4:
                    return tile.IntValue4;
                case IntValueSelector.IntValue5:
                    return tile.IntValue5;
                default:
                    return 100000;
            }
        }

        /// <summary>
        /// Mirrors GetRowIndex for the column index, using ColumnIndexSelector and the unbound
        /// ColumnIndex.
        /// </summary>
        private int GetColumnIndex(Tile tile)
        {
            switch (this.ColumnIndexSelector)
            {
                case IntValueSelector.Default:
                    return tile.IntValue;
                case IntValueSelector.Unbound:
                    return this.ColumnIndex;
                case IntValueSelector.IntValue1:
                    return tile.IntValue1;
                case IntValueSelector.IntValue2:
                    return tile.IntValue2;
                case IntValueSelector.IntValue3:
                    return tile.IntValue3;
                case IntValueSelector.IntValue4:
                    return tile.IntValue4;
                case IntValueSelector.IntValue5:
                    return tile.IntValue5;
                default:
                    return 100000;
            }
        }

        /// <summary>
        /// Returns the color used to draw the symbol, number and stars images, taken from the
        /// source ForeColorSelector names.
        /// </summary>
        private Color GetForeColor(Tile tile)
        {
            switch (this.ForeColorSelector)
            {
                case ForeColorSelector.Default:
                    return tile.GetForeColor();
                case ForeColorSelector.Unbound:
                    return this.ForeColor;
                case ForeColorSelector.ForeColor1:
                    return tile.ForeColor1;
                case ForeColorSelector.ForeColor2:
                    return tile.ForeColor2;
                case ForeColorSelector.ForeColor3:
                    return tile.ForeColor3;
                case ForeColorSelector.ForeColor4:
                    return tile.ForeColor4;
                case ForeColorSelector.ForeColor5:
                    return tile.ForeColor5;
                default:
                    return Color.Magenta;
            }
        }



        /// <summary>
        /// Returns one cell of the unbound compound image. The image comes back whole when the grid
        /// is 1 by 1 or there is no image.
        /// </summary>
        private Image GetImage(int rowIndex, int columnIndex)
        {
            Image image = this._image;
            int rows = this._imageRows;
            int columns = this._imageColumns;

            if ((rows == 1 && columns == 1) || image == null) return image;

            // Indices out of range are clamped to the grid, never rejected. With 3 rows, a row
            // index of -2 becomes 0 and 7 becomes 2.
            if (rowIndex < 0) rowIndex = 0;
            if (rowIndex >= rows) rowIndex = rows - 1;
            if (columnIndex < 0) columnIndex = 0;
            if (columnIndex >= columns) columnIndex = columns - 1;

            // Column-major index. With 3 rows and 2 columns, row 1 in column 1 gives 3 * 1 + 1 =
            // 4, within the six-slot cache.
            int idx = rows * columnIndex + rowIndex;
            Image result = null;
            if (this._cache != null)
            {
                result = this._cache[idx];
            }
            else
            {
                // An image with fewer pixels than cells in either direction cannot be split, so it
                // is returned whole and no cache is created. The check runs only while the cache
                // is absent.
                if (image.Height < rows || image.Width < columns) return image;
                this._cache = new Image[rows * columns];
            }
            // Each cell is extracted on first request and kept. The array and its cells belong to
            // this element, and ClearCache disposes them.
            if (result == null)
            {
                result = Util.ExtractImage(image, columnIndex, columns, rowIndex, rows);
                this._cache[idx] = result;
            }
            return result;
        }

        /// <summary>
        /// Detaches the array before disposing its cells, so _cache is already null while they are
        /// released. Cell slots that were never filled are skipped.
        /// </summary>
        internal void ClearCache()
        {
            if (this._cache != null)
            {
                Image[] oldValue = this._cache;
                this._cache = null;
                for (int i = 0; i < oldValue.Length; i++)
                {
                    if (oldValue[i] != null)
                    {
                        oldValue[i].Dispose();
                        oldValue[i] = null;
                    }
                }
            }
        }
    }
}
