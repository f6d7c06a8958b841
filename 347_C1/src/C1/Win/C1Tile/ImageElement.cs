/*
 * Draws one image on a tile. ResolveImage picks the source according to ImageSelector: the tile's
 * own images, a symbol, number or star glyph from the tile control, a part of a shared common
 * image, or this element's own unbound image. Layout sets the element's size and position inside
 * the given rectangle, and Render then draws the resolved image in that box according to
 * ImageLayout. An unbound image can be a grid of ImageRows x ImageColumns parts. Parts are cut out
 * only when first needed and cached in _images until a relevant setting changes or the element is
 * disposed. LoadAttributes and SaveAttributes persist the settings to XML, writing only
 * non-default values and restoring the same defaults when an attribute is absent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents an element on the tile that contains an image or extracted parts of an image.
	/// </summary>
	[DefaultProperty("ImageSelector")]
	public class ImageElement : BaseElement
	{
		/// <summary>
		/// Own image used only in the Unbound selector mode; when ImageRows or ImageColumns exceed
		/// 1, GetImage cuts its parts from this bitmap.
		/// </summary>
		private System.Drawing.Image _image;
		private ForeImageLayout _imageLayout;
		/// <summary>
		/// This initial value must match the DefaultValue attribute, the LoadAttributes fallback
		/// and the SaveAttributes skip check, or an unchanged element would not round-trip.
		/// </summary>
		private SymbolSize _symbolSize = SymbolSize.Image32x32;
		private int _rowIndex;
		private int _columnIndex;
		private ImageSelector _imageSelector;
		/// <summary>
		/// Empty means no unbound color is set; ShouldSerializeForeColor tests IsEmpty, so an empty
		/// color is never written to XML.
		/// </summary>
		private System.Drawing.Color _foreColor = System.Drawing.Color.Empty;
		private IntValueSelector _rowIndexSelector;
		/// <summary>
		/// Unlike the row selector, the column selector starts at IntValue1; LoadAttributes and
		/// SaveAttributes use the same value as their default, so all three must be changed
		/// together.
		/// </summary>
		private IntValueSelector _columnIndexSelector = IntValueSelector.IntValue1;
		private ForeColorSelector _foreColorSelector;
		private TileSymbol _symbol = TileSymbol.Power;
		private int _imageRows = 1;
		private int _imageColumns = 1;
		/// <summary>
		/// Cache of cut-out parts, sized rows * cols and indexed column-major as rows * columnIndex
		/// + rowIndex; stays null until GetImage first needs a part, and the parts in it belong to
		/// this element.
		/// </summary>
		private System.Drawing.Image[] _images;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageElement"/> class.
		/// </summary>
		public ImageElement() 
		{
		}

		/// <summary>
	    /// Clears up any resources associated with the object and handles garbage collection.
	    /// </summary>
		protected override void Dispose(bool disposing)
		{
			// The cached parts were created by CopyPartOfImage and are disposed here; _image
			// itself is only referenced and is not disposed.
			base.Dispose(disposing);

			if (disposing)
			{
				ClearCompoundCache();
			}
		}

        internal override string GetXmlNodeName()
        {
            return "imageElement";
        }

        /// <summary>
        /// Every attribute that is missing resets its property to the default instead of keeping
        /// the current value, so loading into an existing element gives the same result as loading
        /// into a new one. Values go through the property setters, so range checks, cache clearing
        /// and RequestLayout all run. Enum.Parse throws ArgumentException for a name that is not a
        /// member of the enum.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            string str = XmlHelper.GetStringAttr(node, "symbol", string.Empty);
            if (str.Length > 0)
                Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), str);
            else
                Symbol = TileSymbol.Power;

            str = XmlHelper.GetStringAttr(node, "imageSelector", string.Empty);
            if (str.Length > 0)
                ImageSelector = (ImageSelector)Enum.Parse(typeof(ImageSelector), str);
            else
                ImageSelector = ImageSelector.Default;

            str = XmlHelper.GetStringAttr(node, "imageLayout", string.Empty);
            if (str.Length > 0)
                this.ImageLayout = (ForeImageLayout)Enum.Parse(typeof(ForeImageLayout), str);
            else
                ImageLayout = ForeImageLayout.Clip;

            // The ImageRows and ImageColumns setters accept only 1 to 1000, so an out-of-range
            // number in the XML reaches the TileHelpers error helpers.
            int i = XmlHelper.GetIntAttr(node, "imageRows", 1);
            ImageRows = i;

            i = XmlHelper.GetIntAttr(node, "imageColumns", 1);
            ImageColumns = i;

            i = XmlHelper.GetIntAttr(node, "rowIndex", 0);
            RowIndex = i;

            str = XmlHelper.GetStringAttr(node, "rowIndexSelector", string.Empty);
            if (str.Length > 0)
                RowIndexSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), str);
            else
                RowIndexSelector = IntValueSelector.Default;

            i = XmlHelper.GetIntAttr(node, "columnIndex", 0);
            ColumnIndex = i;

            str = XmlHelper.GetStringAttr(node, "columnIndexSelector", string.Empty);
            if (str.Length > 0)
                ColumnIndexSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), str);
            else
                ColumnIndexSelector = IntValueSelector.IntValue1;

            // ResetForeColor sets Color.Empty through the setter, which matches SaveAttributes
            // leaving the attribute out when the color is empty.
            str = XmlHelper.GetStringAttr(node, "foreColor", string.Empty);
            if (str.Length > 0)
                ForeColor = TileHelpers.StringToColor(str);
            else
                ResetForeColor();

            str = XmlHelper.GetStringAttr(node, "foreColorSelector", string.Empty);
            if (str.Length > 0)
                ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), str);
            else
                ForeColorSelector = ForeColorSelector.Default;

            str = XmlHelper.GetStringAttr(node, "symbolSize", string.Empty);
            if (str.Length > 0)
                SymbolSize = (SymbolSize)Enum.Parse(typeof(SymbolSize), str);
            else
                SymbolSize = SymbolSize.Image32x32;

            // The image is assigned last, after the selector and grid size are set, so the Image
            // setter sees the loaded ImageSelector when it decides whether to clear the cache.
            Image = XmlHelper.LoadImageAttr(node, "image");
        }

        /// <summary>
        /// Each value is written only when it differs from the fallback LoadAttributes uses for a
        /// missing attribute; the integer helpers receive the same defaults (1, 1, 0, 0) that
        /// LoadAttributes passes.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            if (Symbol != TileSymbol.Power)
                writer.WriteAttributeString("symbol", Symbol.ToString());

            if (ImageSelector != ImageSelector.Default)
                writer.WriteAttributeString("imageSelector", ImageSelector.ToString());

            if (ImageLayout != ForeImageLayout.Clip)
                writer.WriteAttributeString("imageLayout", ImageLayout.ToString());

            XmlHelper.WriteIntAttribute(writer, "imageRows", ImageRows, 1);
            XmlHelper.WriteIntAttribute(writer, "imageColumns", ImageColumns, 1);
            XmlHelper.WriteIntAttribute(writer, "rowIndex", RowIndex, 0);

            if (RowIndexSelector != IntValueSelector.Default)
                writer.WriteAttributeString("rowIndexSelector", RowIndexSelector.ToString());

            XmlHelper.WriteIntAttribute(writer, "columnIndex", ColumnIndex, 0);

            if (ColumnIndexSelector != IntValueSelector.IntValue1)
                writer.WriteAttributeString("columnIndexSelector", ColumnIndexSelector.ToString());

            if (ShouldSerializeForeColor())
                writer.WriteAttributeString("foreColor", TileHelpers.ColorToString(ForeColor));

            if (ForeColorSelector != ForeColorSelector.Default)
                writer.WriteAttributeString("foreColorSelector", ForeColorSelector.ToString());

            if (SymbolSize != SymbolSize.Image32x32)
                writer.WriteAttributeString("symbolSize", SymbolSize.ToString());

            XmlHelper.WriteImageAttribute(writer, "image", Image);
        }

		/// <summary>
		/// Overrides the <see cref="BaseElement.CreateInstance"/> method.
		/// Creates a new object of <see cref="ImageElement"/> type.
		/// </summary>
		/// <returns>A new object of <see cref="ImageElement"/> type.</returns>
		protected override BaseElement CreateInstance()
		{
			return new ImageElement();
		}

		/// <summary>
		/// Overrides the <see cref="BaseElement.CopySettingsFrom"/> method.
		/// Copies all property settings from another object.
		/// </summary>
		protected override void CopySettingsFrom(BaseElement element)
		{
			// Fields are copied directly rather than through the setters, so no RequestLayout or
			// cache clearing happens here. The cast throws InvalidCastException if element is not
			// an ImageElement.
			base.CopySettingsFrom (element);

			ImageElement src = (ImageElement)element;
			// Only the reference is copied, so both elements share one bitmap. The _images cache
			// is not copied, and the copy cuts its own parts when it first needs them.
			_image = src._image;
			_symbol = src._symbol;
			_symbolSize = src._symbolSize;
			_imageSelector = src._imageSelector;
			_imageLayout = src._imageLayout;
			_imageRows = src._imageRows;
			_imageColumns = src._imageColumns;
			_rowIndex = src._rowIndex;
			_rowIndexSelector = src._rowIndexSelector;
			_columnIndex = src._columnIndex;
			_columnIndexSelector = src._columnIndexSelector;
			_foreColor = src._foreColor;
			_foreColorSelector = src._foreColorSelector;
		}
		
		#region Public

        /// <summary>
        /// Gets or sets the image that is displayed by an element.
        /// </summary>
        [DefaultValue(null), C1Category("Appearance")]
        [C1Description("ImageElement.Image", "The image to display in unbound mode.")]
        public System.Drawing.Image Image
        {
            get { return _image; }

            set
            {
                // The cache is cleared and layout requested only in Unbound mode, because only
                // that mode reads _image. Switching ImageSelector later clears the cache anyway,
                // so parts cut from an older image are not reused.
                if (_image != value)
                {
                    _image = value;
                    if (_imageSelector == ImageSelector.Unbound)
                    {
                        ClearCompoundCache();
                        RequestLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the symbol that is displayed by an element when the <see cref="ImageSelector"/> property is set to 'UnboundSymbol'. 
        /// </summary>
        [DefaultValue(TileSymbol.Power), C1Category("Appearance")]
        [C1Description("ImageElement.Symbol", "Specifies a symbol to display in \"UnboundSymbol\" mode.")]
        [Editor("C1.Win.C1Tile.Design.SymbolEditor, C1.Win.C1TileControl.4.Design", typeof(UITypeEditor))]
        public TileSymbol Symbol
        {
            get { return _symbol; }

            set
            {
                // The symbol is drawn only in UnboundSymbol mode, so other modes skip the
                // relayout.
                if (_symbol != value)
                {
                    _symbol = value;
                    if (_imageSelector == ImageSelector.UnboundSymbol)
                        RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets a kind of image that is displayed by an element.
        /// </summary>
        [DefaultValue(ImageSelector.Default), C1Category("Appearance")]
        [C1Description("ImageElement.ImageSelector", "Specifies which property of a Tile object behaves as the source of an image.")]
        public ImageSelector ImageSelector
        {
            get { return _imageSelector; }

            set
            {
                // A selector change always drops the cached parts and requests layout, since the
                // source of the image and its natural size may both change.
                if (_imageSelector != value)
                {
                    _imageSelector = value;
                    ClearCompoundCache();
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how the image contained by an element is displayed.
        /// </summary>
        [DefaultValue(ForeImageLayout.Clip)]
        [C1Description("ImageElement.ImageLayout", "Specifies the type of image layout.")]
        [C1Category("Appearance")]
        public ForeImageLayout ImageLayout
        {
            get { return _imageLayout; }

            set
            {
                if (_imageLayout != value)
                {
                    _imageLayout = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number rows in the compound image.
        /// </summary>
        /// <remarks>
        /// The default value is 1, which corresponds to a simple image. Values greater than 1
        /// indicat that the image consists of *ImageRows* x *ImageColumns* separate images.
        /// </remarks>
        [DefaultValue(1)]
        [C1Description("ImageElement.ImageRows", "The number rows in the compound image.")]
        [C1Category("Image")]
        public int ImageRows
        {
            get { return _imageRows; }

            set
            {
                // Values outside 1 to 1000 are passed to the TileHelpers error helpers before
                // anything is stored.
                if (value < 1)
                    TileHelpers.ThrowLowerError("ImageRows", value, 1);
                if (value > 1000)
                    TileHelpers.ThrowGreaterError("ImageRows", value, 1000);

                if (_imageRows != value)
                {
                    _imageRows = value;
                    // With no image, GetImage returns before it touches the cache, so only an
                    // existing image needs its parts invalidated. Clearing here also keeps the
                    // cache array the same size as the current grid, which GetImage relies on when
                    // it indexes it.
                    if (_image != null)
                    {
                        ClearCompoundCache();
                        RequestLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of columns in the compound image.
        /// </summary>
        /// <remarks>
        /// The default value is 1, which corresponds to a simple image. Values greater than 1
        /// indicat that the image consists of *ImageRows* x *ImageColumns* separate images.
        /// </remarks>
        [DefaultValue(1)]
        [C1Description("ImageElement.ImageColumns", "The number of columns in the compound image.")]
        [C1Category("Image")]
        public int ImageColumns
        {
            get { return _imageColumns; }

            set
            {
                if (value < 1)
                    TileHelpers.ThrowLowerError("ImageColumns", value, 1);
                if (value > 1000)
                    TileHelpers.ThrowGreaterError("ImageColumns", value, 1000);

                if (_imageColumns != value)
                {
                    _imageColumns = value;
                    if (_image != null)
                    {
                        ClearCompoundCache();
                        RequestLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of a row within the compound image.
        /// </summary>
        /// <remarks>
        /// This property is used only when the image is set in the "unbound" mode. 
        /// Negative values correspond to the top row, and values greater than 
        /// the value of the <see cref="ImageRows"/>, to the bottom row.
        /// </remarks>
        [DefaultValue(0), C1Category("Image")]
        [C1Description("ImageElement.RowIndex", "Specifies the index of a row within the compound image.")]
        public int RowIndex
        {
            get { return _rowIndex; }

            set
            {
                // Relayout only matters when the row index is read from this property, that is,
                // when RowIndexSelector is Unbound. Out-of-range values are kept as given and
                // clamped later in GetImage.
                if (_rowIndex != value)
                {
                    _rowIndex = value;
                    if (_rowIndexSelector == IntValueSelector.Unbound)
                        RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property of a <see cref="Tile"/> 
        /// object that behaves as the source of row index.
        /// </summary>
        [DefaultValue(IntValueSelector.Default), C1Category("Image")]
        [C1Description("ImageElement.RowIndexSelector", "Specifies which property of a Tile object behaves as the source of row index.")]
        public IntValueSelector RowIndexSelector
        {
            get { return _rowIndexSelector; }

            set
            {
                // The selector decides which tile value is used as the row, so any change requests
                // layout; cached parts do not depend on the index and are kept.
                if (_rowIndexSelector != value)
                {
                    _rowIndexSelector = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of a column within the compound image.
        /// </summary>
        /// <remarks>
        /// This property is used only when image is set in the "unbound" mode. 
        /// Negative values correspond to the right column, and values greater 
        /// than the value of the <see cref="ImageColumns"/> property, to the left column.
        /// </remarks>
        [DefaultValue(0), C1Category("Image")]
        [C1Description("ImageElement.ColumnIndex", "Specifies the index of a column within the compound image.")]
        public int ColumnIndex
        {
            get { return _columnIndex; }

            set
            {
                // Like RowIndex, the value is stored as given; GetImage clamps it into 0 to
                // ImageColumns - 1 when the part is cut.
                if (_columnIndex != value)
                {
                    _columnIndex = value;
                    if (_columnIndexSelector == IntValueSelector.Unbound)
                        RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property of a <see cref="Tile"/> 
        /// object that behaves as the source of column index.
        /// </summary>
        [DefaultValue(IntValueSelector.IntValue1), C1Category("Image")]
        [C1Description("ImageElement.ColumnIndexSelector", "Specifies which property of a Tile object behaves as the source of column index.")]
        public IntValueSelector ColumnIndexSelector
        {
            get { return _columnIndexSelector; }

            set
            {
                if (_columnIndexSelector != value)
                {
                    _columnIndexSelector = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of symbols, numbers, 
        /// and stars in the tile element.
        /// </summary>
        [Localizable(true)]
        [C1Description("ImageElement.ForeColor", "Specifies the foreground color for symbols, numbers, and stars.")]
        [C1Category("Appearance")]
        public Color ForeColor
        {
            get { return _foreColor; }

            set
            {
                // Unlike most setters here, this one requests layout whatever the
                // ForeColorSelector is.
                if (_foreColor != value)
                {
                    _foreColor = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="ForeColor"/> should be persisted.
        /// </summary>
        /// <returns>True if the <see cref="ForeColor"/> should be persisted, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            // An empty color means unset, so it is left out of serialization, and ResetForeColor
            // restores that state.
            return !ForeColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="ForeColor"/> to <see cref="Color.Empty"/>.
        /// </summary>
        public void ResetForeColor()
        {
            ForeColor = System.Drawing.Color.Empty;
        }

        /// <summary>
        /// Gets or sets the property of a <see cref="Tile"/> 
        /// object that behaves as the source of foreground color.
        /// </summary>
        [DefaultValue(ForeColorSelector.Default), C1Category("Appearance")]
        [C1Description("ImageElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
        public ForeColorSelector ForeColorSelector
        {
            get { return _foreColorSelector; }

            set
            {
                if (_foreColorSelector != value)
                {
                    _foreColorSelector = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of symbol that is displayed by an element.
        /// </summary>
        [DefaultValue(SymbolSize.Image32x32), C1Category("Appearance")]
        [C1Description("ImageElement.SymbolSize", "Specifies the size of a symbol.")]
        public SymbolSize SymbolSize 
        {
            get { return _symbolSize; }

            set
            {
                if (_symbolSize != value)
                {
                    _symbolSize = value;
                    // Only the symbol modes pass SymbolSize to the tile control. Number and Stars
                    // draw without it, so they do not need a relayout.
                    if (_imageSelector == ImageSelector.Symbol 
                        || _imageSelector == ImageSelector.UnboundSymbol
                        || _imageSelector == ImageSelector.ImageOrSymbol)
                    RequestLayout();
                }
            }
        }

		#endregion

		#region Paint and Layout

		/// <summary>
		/// The image is resolved again on every paint from the tile's current values. When nothing
		/// resolves, nothing is drawn.
		/// </summary>
		internal override void Render(System.Drawing.Graphics g, Tile tile)
		{
			System.Drawing.Image image = ResolveImage(tile);
			if (image == null) return;

			// Calculate geometry
			int width = Width;
			int height = Height;
			// imgW and imgH are the source-rectangle size derived from the element size, W and H
			// are the full bitmap size, and imgWidth and imgHeight are the destination size limit
			// derived from the bitmap. The Clip branch uses the first pair in bitmap coordinates
			// and the last pair in element coordinates.
			int imgW = TileHelpers.ScaleToImageWidth(image, width);
			int imgH = TileHelpers.ScaleToImageHeight(image, height);
			int W = image.Width;
			int H = image.Height;
			int imgWidth = TileHelpers.GetPartWidth(image, W);
			int imgHeight = TileHelpers.GetPartHeight(image, H);
			int srcImgX = 0, srcImgY = 0, dstImgX = X, dstImgY = Y;

			switch (ImageLayout)
			{
				case ForeImageLayout.Clip:
				case ForeImageLayout.ClipNoPadding:

					// Clip never enlarges the picture. The destination is capped at the image's
					// own size and the source at the bitmap bounds, so DrawImage never reads
					// outside the bitmap.
					width = Math.Min(width, imgWidth);
					height = Math.Min(height, imgHeight);
					imgW = Math.Min(imgW, W);
					imgH = Math.Min(imgH, H);

					// The alignment is first adjusted for right-to-left tiles. Each case moves the
					// source window within the bitmap and the destination within the element by
					// the same rule. For example, MiddleCenter with Width 100, width 60, W 80 and
					// imgW 60 gives dstImgX += 20 and srcImgX = 10, which draws the central 60
					// pixels of the bitmap centered in the element.
					switch (TileHelpers.ContentAlignmentAdjust(AlignmentOfContents, tile.Rtl))
					{
						case ContentAlignment.TopLeft:
							break;
						case ContentAlignment.TopCenter:
							srcImgX = (W - imgW) / 2;
							dstImgX += (Width - width) / 2;
							break;
						case ContentAlignment.TopRight:
							srcImgX = W - imgW;
							dstImgX += (Width - width);
							break;
						case ContentAlignment.MiddleLeft:
							srcImgY = (H - imgH) / 2;
							dstImgY += (Height - height) / 2;
							break;
						case ContentAlignment.MiddleCenter:
							srcImgX = (W - imgW) / 2;
							dstImgX += (Width - width) / 2;
							srcImgY = (H - imgH) / 2;
							dstImgY += (Height - height) / 2;
							break;
						case ContentAlignment.MiddleRight:
							srcImgX = W - imgW;
							dstImgX += Width - width;
							srcImgY = (H - imgH) / 2;
							dstImgY += (Height - height) / 2;
							break;
						case ContentAlignment.BottomLeft:
							srcImgY = H - imgH;
							dstImgY += (Height - height);
							break;
						case ContentAlignment.BottomCenter:
							srcImgX = (W - imgW) / 2;
							dstImgX += (Width - width) / 2;
							srcImgY = H - imgH;
							dstImgY += (Height - height);
							break;
						case ContentAlignment.BottomRight:
							srcImgX = W - imgW;
							dstImgX += (Width - width);
							srcImgY = H - imgH;
							dstImgY += (Height - height);
							break;
					}

					// This DrawImage overload draws the source rectangle at its own size at
					// (dstImgX, dstImgY), with no scaling.
					g.DrawImage(image, dstImgX, dstImgY,
						new Rectangle(srcImgX, srcImgY, imgW, imgH), GraphicsUnit.Pixel);

					break;

				case ForeImageLayout.ScaleInner:
					// ScaleInner fits the whole image inside the element and centers it along the
					// spare axis. For example, an element of 200x100 (ratio 2) and an image of
					// 100x100 (ratio 1) give w = 100 * 100 / 100 = 100, then dstImgX += 50 and
					// width = 100. Adding 0.5 rounds to the nearest pixel.
					if ((double)width / height > (double)W / H)
					{
						int w = (int)((double)W * height / H + 0.5);
						dstImgX += (width - w) / 2;
						width = w;
					}
					else
					{
						int h = (int)((double)H * width / W + 0.5);
						dstImgY += (height - h) / 2;
						height = h;
					}
					g.DrawImage(image,
						new Rectangle(dstImgX, dstImgY, width, height),
						new Rectangle(srcImgX, srcImgY, W, H),
						GraphicsUnit.Pixel);
					break;

				case ForeImageLayout.ScaleOuter:
					// ScaleOuter fills the whole element and crops the bitmap instead. For
					// example, an element of 100x200 (ratio 0.5) and an image of 100x100 give w =
					// 100 * 100 / 200 = 50, srcImgX = 25 and W = 50, so the central half of the
					// image's width is scaled to fill the element.
					if ((double)width / height < (double)W / H)
					{
						int w = (int)((double)width * H / height + 0.5);
						srcImgX = (W - w) / 2;
						W = w;
					}
					else
					{
						int h = (int)((double)height * W / width + 0.5);
						srcImgY = (H - h) / 2;
						H = h;
					}
					g.DrawImage(image,
						new Rectangle(dstImgX, dstImgY, width, height),
						new Rectangle(srcImgX, srcImgY, W, H),
						GraphicsUnit.Pixel);
					break;

				case ForeImageLayout.Stretch:
					// Stretch uses the element's full Width and Height and the whole bitmap,
					// ignoring the aspect ratio.
					g.DrawImage(image,
						new Rectangle(dstImgX, dstImgY, Width, Height),
						new Rectangle(0, 0, W, H),
						GraphicsUnit.Pixel);
					break;

				case ForeImageLayout.Tile:
					// The brush repeats the image at its own size across the element's rectangle.
					// It is created for each paint and disposed straight after the fill.
					using (TextureBrush textureBrush = new TextureBrush(image, System.Drawing.Drawing2D.WrapMode.Tile))
					{
						g.FillRectangle(textureBrush, dstImgX, dstImgY, width, height);
					}
					break;

				case ForeImageLayout.TileStretch:
					// TileStretch drawing is left entirely to TileHelpers.DrawTileGridImage, using
					// the element's rectangle.
					TileHelpers.DrawTileGridImage(g, image, new Rectangle(dstImgX, dstImgY, width, height));
					break;
			}
		}		
		
		/// <summary>
		/// FixedWidth and FixedHeight are the starting size, and zero in either means that
		/// dimension must be derived. An empty or negative rectangle collapses the element to 0x0
		/// without touching its position.
		/// </summary>
		internal override void Layout(System.Drawing.Graphics g, Tile tile, System.Drawing.Rectangle rect, System.Windows.Forms.Padding padding)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				Width = 0;
				Height = 0;
			}
			else
			{
				Width = FixedWidth;
				Height = FixedHeight;

				ForeImageLayout layout = ImageLayout;
				System.Drawing.Image image = ResolveImage(tile);
				bool rtl = tile.Rtl;

				// No image to calculate the size
				if (image == null)
				{
					// Without an image nothing can supply a missing dimension. The element is
					// aligned only when both fixed sizes are set and the layout is not
					// ClipNoPadding; otherwise it keeps its size, which may be zero, and its old
					// position.
					if (Width == 0 || Height == 0 || layout == ForeImageLayout.ClipNoPadding)
						return;

					TileHelpers.AlignVertAndHorPos(this, rtl, rect, padding);
					TileHelpers.AlignVertAndHorSizeFixed(this, rect, padding);
					return;
				}

				// Clip takes any missing dimension from the image's part size. Each dimension is
				// filled in before the alignment helper call that follows it, so the helpers see
				// the final values.
				if (layout == ForeImageLayout.Clip)
				{
					if (Width == 0)
						Width = TileHelpers.GetPartWidth(image, image.Width);

					TileHelpers.AlignVertAndHorPos(this, rtl, rect, padding);

					if (Height == 0)
						Height = TileHelpers.GetPartHeight(image, image.Height);

					TileHelpers.AlignVertAndHorSizeFixed(this, rect, padding);
					return;
				}

				// One of fixed natural width or height is available
				if (layout == ForeImageLayout.ScaleInner || layout == ForeImageLayout.ScaleOuter)
				{
					// The XOR selects the case where exactly one fixed dimension is set. The other
					// is derived from the image's aspect ratio in integer math; for example,
					// FixedWidth 64 and a 200x100 image give Height = 64 * 100 / 200 = 32. When
					// both or neither are set, the code falls through to the general sizing below.
					if ((FixedWidth > 0) ^ (FixedHeight > 0))
					{
						if (FixedWidth > 0)
						{
							TileHelpers.AlignVertAndHorPos(this, rtl, rect, padding);
							Height = Width * image.Height / image.Width;
							TileHelpers.AlignVertAndHorSizeFixed(this, rect, padding);
						}
						else
						{
							TileHelpers.AlignVertAndHorSizeFixed(this, rect, padding);
							Width = Height * image.Width / image.Height;
							TileHelpers.AlignVertAndHorPos(this, rtl, rect, padding);
						}
						return;
					}
				}

				// ClipNoPadding ignores the tile padding. This general path also handles Stretch,
				// Tile, TileStretch, and scaled layouts with both or neither fixed size.
				if (layout == ForeImageLayout.ClipNoPadding)
					padding = System.Windows.Forms.Padding.Empty;
				System.Windows.Forms.Padding margin = TileHelpers.GetLayoutMargin(Margin, rtl);

				// A fixed dimension is aligned by the helpers, and a missing one fills the
				// rectangle minus the layout margin. For example, rect.X 10, rect.Width 200 and
				// horizontal margins of 5 and 5 give Width = 190 and X = 15.
				if (Width > 0)
					TileHelpers.AlignVertAndHorPos(this, rtl, rect, padding);
				else
				{
					Width = rect.Width - margin.Horizontal;
					X = rect.X + margin.Left;
				}

				if (Height > 0)
					TileHelpers.AlignVertAndHorSizeFixed(this, rect, padding);
				else
				{
					Height = rect.Height - margin.Vertical;
					Y = rect.Y + margin.Top;
				}
			}
		}

		// Retrieves an image using the current settings of ImageSelector,
		// and prepares it (cutting off an image will dynamic image).

		internal System.Drawing.Image ResolveImage(Tile tile)
		{
			System.Drawing.Image image = null;
			// Selectors that go through TileControl return null when the tile has no control.
			// Number and Stars use only the row index value, while the common images use both
			// indexes, and any selector value not listed here also yields null.
			switch (ImageSelector)
			{
				case ImageSelector.Default:
					image = tile.GetImage();
					break;

				case ImageSelector.Unbound:
					// Unbound is the only mode that reads this element's own image and its
					// compound-part cache.
					image = GetImage(GetRowIndex(tile), GetColumnIndex(tile));
					break;

				case ImageSelector.Symbol:
                    C1TileControl t = tile.TileControl;
                    if (t != null)
                    image = t.GetImage(tile.Symbol, SymbolSize, GetForeColor(tile));
					break;

				case ImageSelector.UnboundSymbol:
                    t = tile.TileControl;
                    if (t != null)
                    image = t.GetImage(Symbol, SymbolSize, GetForeColor(tile));
					break;

				case ImageSelector.ImageOrSymbol:
					image = tile.GetImage();
					// ImageOrSymbol prefers the tile's image and falls back to the tile's symbol
					// only when the tile has no image.
					if (image == null)
                    {
                        t = tile.TileControl;
                        if (t != null)
                        image = t.GetImage(tile.Symbol, SymbolSize, GetForeColor(tile));
                    }
					break;

				case ImageSelector.Number:
                    t = tile.TileControl;
                    if (t != null)
                    image = t.GetImage(GetRowIndex(tile), GetForeColor(tile));
					break;

				case ImageSelector.Stars:
                    t = tile.TileControl;
                    if (t != null)
                    image = t.GetStar(GetRowIndex(tile), GetForeColor(tile));
					break;

				case ImageSelector.CommonImage1:
                    t = tile.TileControl;
                    if (t != null)
                    image = t.CommonImage1.GetPartImage(GetRowIndex(tile), GetColumnIndex(tile));
					break;

				case ImageSelector.CommonImage2:
                    t = tile.TileControl;
                    if (t != null)
                    image = t.CommonImage2.GetPartImage(GetRowIndex(tile), GetColumnIndex(tile));
					break;

				case ImageSelector.CommonImage3:
                    t = tile.TileControl;
                    if (t != null)
                    image = t.CommonImage3.GetPartImage(GetRowIndex(tile), GetColumnIndex(tile));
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
		/// Maps RowIndexSelector to either an integer on the tile or the element's own RowIndex.
		/// Any unlisted selector value returns 100000, which GetImage clamps to the last row in
		/// Unbound mode.
		/// </summary>
		private int GetRowIndex(Tile tile)
		{
			switch (RowIndexSelector)
			{
				case IntValueSelector.Default:
					return tile.IntValue;
				case IntValueSelector.Unbound:
					return RowIndex;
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
			}
			return 100000;
		}

		/// <summary>
		/// Same mapping as GetRowIndex, but driven by ColumnIndexSelector and ColumnIndex; the two
		/// switches have to stay in step when selector values are added.
		/// </summary>
		private int GetColumnIndex(Tile tile)
		{
			switch (ColumnIndexSelector)
			{
				case IntValueSelector.Default:
					return tile.IntValue;
				case IntValueSelector.Unbound:
					return ColumnIndex;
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
			}
			return 100000;
		}

		private System.Drawing.Color GetForeColor(Tile tile)
		{
			switch (ForeColorSelector)
			{
				case ForeColorSelector.Default:
					return tile.GetForeColor();
				case ForeColorSelector.Unbound:
					return ForeColor;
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
					break;
			}
			// Magenta is returned only for a ForeColorSelector value that none of the cases
			// handle.
			return System.Drawing.Color.Magenta;
		}

		#region Image dissection

		/// <summary>
		/// Returns the part at (rowIndex, columnIndex) of the unbound image, cutting it out and
		/// caching it on first use.
		/// </summary>
		private System.Drawing.Image GetImage(int rowIndex, int columnIndex)
		{
			System.Drawing.Image image = _image;
			int rows = _imageRows;
			int cols = _imageColumns;

			// 1x1 image
			if (rows == 1 && cols == 1 || image == null)
				return image;

			// Correctize indexes of rows and columns
			if (rowIndex < 0)
				rowIndex = 0;
			if (rowIndex >= rows)
				rowIndex = rows - 1;
			if (columnIndex < 0)
				columnIndex = 0;
			if (columnIndex >= cols)
				columnIndex = cols - 1;

			// Retrieve element from the image cache
			int index = rows * columnIndex + rowIndex;
			System.Drawing.Image partImage = null;
			if (_images != null)
				partImage = _images[index];
			else
			{
				// A bitmap with fewer pixels than grid cells in either direction is returned
				// whole, and no cache is created, so this check runs again on every call until a
				// cache exists.
				if (image.Height < rows || image.Width < cols)
					return image;
				_images = new System.Drawing.Image[rows * cols];
			}

			// Extract an image a store it to the cache
			if (partImage == null)
			{
				// The new part is stored in the cache, which owns it, and it is disposed later by
				// ClearCompoundCache.
				partImage = TileHelpers.CopyPartOfImage(image, columnIndex, cols, rowIndex, rows);
				_images[index] = partImage;
			}

			return partImage;
		}

		/// <summary>
		/// The field is set to null before the parts are disposed, so the next GetImage call starts
		/// a fresh cache instead of reading disposed images. Empty slots, whose parts were never
		/// cut, are skipped.
		/// </summary>
		internal void ClearCompoundCache()
		{
			if (_images != null)
			{
				System.Drawing.Image[] images = _images;
				_images = null;
				for (int i = 0; i < images.Length; i++)
				{
					if (images[i] != null)
					{
						images[i].Dispose();
						images[i] = null;
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
