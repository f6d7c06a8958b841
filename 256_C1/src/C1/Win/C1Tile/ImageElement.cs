/*
 * Picks an image for a tile from one of several sources, computes a rectangle for it inside a
 * cell, and paints it with one of several fit modes. DrawElement runs first and leaves the
 * element's width in Column, height in Row, left in ColumnSpan and top in RowSpan. DefaultValues
 * then resolves the image again through GetImage and draws it into that rectangle. In Unbound mode
 * one image can be cut into an ImageRows by ImageColumns grid; the cut cells are cached in _images
 * and disposed by this class's own NotifyChanged whenever a setting that affects the cut changes.
 * Settings round-trip through XML attributes, with default values restored on read when an
 * attribute is absent.
 */
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System;
using System.Windows.Forms;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents Tile element that draws an image or a symbol.
    /// </summary>
    [DefaultProperty("ImageSelector")]
    public class ImageElement : BaseElement
    {
        /// <summary>
        /// Grid size of the compound image; the setters keep both _imageColumns and _imageRows
        /// within 1..1000, and a 1 by 1 grid means the image is used whole.
        /// </summary>
        private int _imageColumns = 1;
        private SymbolSize _symbolSize = SymbolSize.Image32x32;
        /// <summary>
        /// _image is read only by GetImage(int, int), which is reached only when ImageSelector is
        /// Unbound.
        /// </summary>
        private Image _image;
        private TileSymbol _symbol;
        /// <summary>
        /// Chooses which branch of GetImage(Tile) supplies the image; changing it clears the cell
        /// cache.
        /// </summary>
        private ImageSelector _imageSelector;
        /// <summary>
        /// Lazily built cache of cut cells, indexed column-major as rnum * columnIndex + rowIndex.
        /// It is filled only on the Unbound path. Each cached image is owned here and disposed by
        /// NotifyChanged, so callers must not keep or dispose it.
        /// </summary>
        private Image[] _images;
        private int _imageRows = 1;
        private ForeImageLayout _imageLayout;
        /// <summary>
        /// _rowIndex and _columnIndex are used only when their selector is Unbound; otherwise the
        /// index comes from a tile property.
        /// </summary>
        private int _rowIndex;
        private int _columnIndex;
        private IntValueSelector _rowIndexSelector = IntValueSelector.Default;
        private IntValueSelector _columnIndexSelector = IntValueSelector.IntValue1;
        /// <summary>
        /// Color.Empty marks ForeColor as not set, which ShouldSerializeForeColor and
        /// ResetForeColor rely on.
        /// </summary>
        private Color _foreColor = Color.Empty;
        private ForeColorSelector _foreColorSelector = ForeColorSelector.Default;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageElement"/> class.
        /// </summary>
        public ImageElement()
        {
        }

        /// <summary>
        /// Releases the resources used by the <see cref="ImageElement"/>.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing also releases the cached cells through this class's NotifyChanged; _image
            // itself is not disposed here.
            base.Dispose(disposing);
            if (disposing)
                NotifyChanged();
        }

        /// <summary>
        /// Returns the name of XML element.
        /// </summary>
        /// <returns>The element name.</returns>
        internal override string GetXmlElementName()
        {
            // Tag name for this element in the persisted XML.
            return "imageElement";
        }

        /// <summary>
        /// Loads the class settings from an XML node.
        /// </summary>
        /// <param name="node">The node where reads the settings.</param>
        internal override void ReadSettings(XmlNode node)
        {
            // Each attribute that is missing or empty falls back to the same default that
            // WriteSettings compares against, so omitted attributes restore default values.
            base.ReadSettings(node);

            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // member of the enum.
            string sValue = Framework.XmlUtil.Read(node, "symbol", string.Empty);
            if (sValue.Length > 0)
                Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), sValue);
            else
                Symbol = TileSymbol.Power;
            // ImageSelector is assigned before Image, so the Image setter at the end sees the mode
            // just loaded.
            sValue = Framework.XmlUtil.Read(node, "imageSelector", string.Empty);
            if (sValue.Length > 0)
                ImageSelector = (ImageSelector)Enum.Parse(typeof(ImageSelector), sValue);
            else
                ImageSelector = ImageSelector.Default;
            sValue = Framework.XmlUtil.Read(node, "imageLayout", string.Empty);
            if (sValue.Length > 0)
                ImageLayout = (ForeImageLayout)Enum.Parse(typeof(ForeImageLayout), sValue);
            else
                ImageLayout = ForeImageLayout.Clip;
            // The row and column counts go through their setters, so values outside 1..1000 reach
            // the range-check helpers.
            ImageRows = Framework.XmlUtil.Read(node, "imageRows", 1);
            ImageColumns = Framework.XmlUtil.Read(node, "imageColumns", 1);
            RowIndex = Framework.XmlUtil.Read(node, "rowIndex", 0);
            sValue = Framework.XmlUtil.Read(node, "rowIndexSelector", string.Empty);
            if (sValue.Length > 0)
                RowIndexSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), sValue);
            else
                RowIndexSelector = IntValueSelector.Default;
            ColumnIndex = Framework.XmlUtil.Read(node, "columnIndex", 0);
            sValue = Framework.XmlUtil.Read(node, "columnIndexSelector", string.Empty);
            if (sValue.Length > 0)
                ColumnIndexSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), sValue);
            else
                ColumnIndexSelector = IntValueSelector.IntValue1;
            // An absent color goes through ResetForeColor, so it ends as Color.Empty, the not-set
            // state.
            sValue = Framework.XmlUtil.Read(node, "foreColor", string.Empty);
            if (sValue.Length > 0)
                ForeColor = TileHelpers.StringToColor(sValue);
            else
                ResetForeColor();
            sValue = Framework.XmlUtil.Read(node, "foreColorSelector", string.Empty);
            if (sValue.Length > 0)
                ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), sValue);
            else
                ForeColorSelector = ForeColorSelector.Default;
            sValue = Framework.XmlUtil.Read(node, "symbolSize", string.Empty);
            if (sValue.Length > 0)
                SymbolSize = (SymbolSize)Enum.Parse(typeof(SymbolSize), sValue);
            else
                SymbolSize = SymbolSize.Image32x32;
            // The image is read last; its setter clears the cell cache and notifies only when the
            // loaded mode is Unbound.
            Image = Framework.XmlUtil.ReadImage(node, "image");
        }

        /// <summary>
        /// Saves the class settings to an <see cref="XmlWriter" /> object.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> object to which you want to save.</param>
        internal override void WriteSettings(XmlWriter writer)
        {
            // Enum and color attributes are written only when they differ from the defaults
            // ReadSettings falls back to. The integer and image calls pass XmlUtil the same
            // defaults.
            base.WriteSettings(writer);
            if (Symbol != TileSymbol.Power) 
                writer.WriteAttributeString("symbol", Symbol.ToString());
            if (ImageSelector != ImageSelector.Default) 
                writer.WriteAttributeString("imageSelector", ImageSelector.ToString());
            if (ImageLayout != ForeImageLayout.Clip) 
                writer.WriteAttributeString("imageLayout", ImageLayout.ToString());
            Framework.XmlUtil.Write(writer, "imageRows", ImageRows, 1);
            Framework.XmlUtil.Write(writer, "imageColumns", ImageColumns, 1);
            Framework.XmlUtil.Write(writer, "rowIndex", RowIndex, 0);
            if (RowIndexSelector != IntValueSelector.Default) 
                writer.WriteAttributeString("rowIndexSelector", RowIndexSelector.ToString());
            Framework.XmlUtil.Write(writer, "columnIndex", ColumnIndex, 0);
            if (ColumnIndexSelector != IntValueSelector.IntValue1) 
                writer.WriteAttributeString("columnIndexSelector", ColumnIndexSelector.ToString());
            // An empty color is left out, and ReadSettings turns a missing attribute back into
            // Color.Empty.
            if (ShouldSerializeForeColor()) 
                writer.WriteAttributeString("foreColor", TileHelpers.ColorToString(ForeColor));
            if (ForeColorSelector != ForeColorSelector.Default) 
                writer.WriteAttributeString("foreColorSelector", ForeColorSelector.ToString());
            if (SymbolSize != SymbolSize.Image32x32) 
                writer.WriteAttributeString("symbolSize", SymbolSize.ToString());
            Framework.XmlUtil.WriteImage(writer, "image", Image);
        }


        #region Public properties

        /// <summary>
        /// Gets or sets the image to display in unbound mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.Image", "The image to display in unbound mode.")]
        [DefaultValue(null)]
        public Image Image
        {
            get { return _image; }
            set 
            {
                // Reference comparison means that assigning a different Image instance with the
                // same pixels still counts as a change.
                if (!ReferenceEquals(_image, value))
                {
                    _image = value;
                    // Only the Unbound mode reads _image, so other modes skip both notifications.
                    // This class's NotifyChanged drops cells cut from the old image, and
                    // base.NotifyChanged is the inherited notification.
                    if (ImageSelector == ImageSelector.Unbound)
                    {
                        NotifyChanged();
                        base.NotifyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the symbol to display in "UnboundSymbol" mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.Symbol", "Specifies a symbol to display in \"UnboundSymbol\" mode.")]
        [DefaultValue(TileSymbol.Power)]
        [Editor(typeof(Design.SymbolEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public TileSymbol Symbol
        {
            get { return _symbol; }
            set 
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    // Symbol is read only by the UnboundSymbol branch of GetImage(Tile), so other
                    // modes skip the notification.
                    if (ImageSelector == ImageSelector.UnboundSymbol)
                        base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the property of a Tile object that behaves as the source of an image.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ImageSelector", "Specifies which property of a Tile object behaves as the source of an image.")]
        [DefaultValue(ImageSelector.Default)]
        public ImageSelector ImageSelector
        {
            get { return _imageSelector; }
            set 
            {
                if (_imageSelector != value)
                {
                    _imageSelector= value;
                    // Switching mode clears the cell cache, so _images only ever holds cells cut
                    // while the mode was Unbound.
                    NotifyChanged();
                    base.NotifyChanged();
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
            get { return _imageLayout; }
            set 
            {
                if (_imageLayout != value)
                {
                    _imageLayout = value;
                    // Layout affects only placement and drawing, not which image is chosen, so the
                    // cell cache is kept.
                    base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number rows in the compound image.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ImageRows", "The number rows in the compound image.")]
        [DefaultValue(1)]
        public int ImageRows
        {
            get { return _imageRows; }
            set 
            {
                // Counts below 1 or above 1000 are passed to the TileHelpers throw helpers named
                // for each bound.
                if (value < 1)
                    TileHelpers.ThrowMustBeGreaterOrEqual("ImageRows", value, 1);
                if (value > 1000)
                    TileHelpers.ThrowMustBeLessOrEqual("ImageRows", value, 1000);

                if (_imageRows != value)
                {
                    _imageRows = value;
                    // Without an image there are no cut cells to drop, so both notifications are
                    // skipped.
                    if (_image != null)
                    {
                        NotifyChanged();
                        base.NotifyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of columns in the compound image.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ImageColumns", "The number of columns in the compound image.")]
        [DefaultValue(1)]
        public int ImageColumns
        {
            get { return _imageColumns; }
            set 
            {
                // Same 1..1000 range as ImageRows.
                if (value < 1)
                    TileHelpers.ThrowMustBeGreaterOrEqual("ImageColumns", value, 1);
                if (value > 1000)
                    TileHelpers.ThrowMustBeLessOrEqual("ImageColumns", value, 1000);

                if (_imageColumns != value)
                {
                    _imageColumns = value;
                    // Cells depend on the column count, so the cache is dropped whenever an image
                    // exists.
                    if (_image != null)
                    {
                        NotifyChanged();
                        base.NotifyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of a row within the compound image.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.RowIndex", "Specifies the index of a row within the compound image.")]
        [DefaultValue(0)]
        public int RowIndex
        {
            get { return _rowIndex; }
            set 
            {
                if (_rowIndex != value)
                {
                    _rowIndex = value;
                    // GetRowIndex reads RowIndex only in Unbound mode, so other modes skip the
                    // notification. The cell cache is kept because it is indexed by slot, and a
                    // new index only picks a different slot.
                    if (RowIndexSelector == IntValueSelector.Unbound)
                        base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies which property of a Tile object behaves as the source of row index.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.RowIndexSelector", "Specifies which property of a Tile object behaves as the source of row index.")]
        [DefaultValue(IntValueSelector.Default)]
        public IntValueSelector RowIndexSelector
        {
            get { return _rowIndexSelector; }
            set 
            {
                if (_rowIndexSelector != value)
                {
                    _rowIndexSelector = value;
                    // A new source can pick a different cell, but cached cells stay valid because
                    // they depend only on _image and the grid size.
                    base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of a column within the compound image.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ColumnIndex", "Specifies the index of a column within the compound image.")]
        [DefaultValue(0)]
        public int ColumnIndex
        {
            get { return _columnIndex; }
            set 
            {
                if (_columnIndex != value)
                {
                    _columnIndex = value;
                    // GetColumnIndex reads ColumnIndex only in Unbound mode; cached cells stay
                    // valid across index changes.
                    if (ColumnIndexSelector == IntValueSelector.Unbound)
                        base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies which property of a Tile object behaves as the source of column index.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageElement.ColumnIndexSelector", "Specifies which property of a Tile object behaves as the source of column index.")]
        [DefaultValue(IntValueSelector.IntValue1)]
        public IntValueSelector ColumnIndexSelector
        {
            get { return _columnIndexSelector; }
            set 
            {
                if (_columnIndexSelector != value)
                {
                    _columnIndexSelector = value;
                    // As with RowIndexSelector, only the inherited notification is needed.
                    base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color for symbols, numbers, and stars.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ForeColor", "Specifies the foreground color for symbols, numbers, and stars.")]
        [Localizable(true)]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    // The fore color is not part of the cut cells, so only the inherited
                    // notification is raised.
                    base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Returns whether the ForeColor property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted, False otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            // Follows the WinForms ShouldSerialize and Reset naming pattern alongside
            // ResetForeColor; Color.Empty is the not-set value.
            return !ForeColor.IsEmpty;
        }

        /// <summary>
        /// Resets the ForeColor property to its default state.
        /// </summary>
        public void ResetForeColor()
        {
            // Goes through the setter, so the inherited notification fires only if a color was
            // set.
            ForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the property of a Tile object that behaves as the source of foreground color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
        [DefaultValue(ForeColorSelector.Default)]
        public ForeColorSelector ForeColorSelector
        {
            get { return _foreColorSelector; }
            set 
            {
                if (_foreColorSelector != value)
                {
                    _foreColorSelector = value;
                    // The color source feeds symbol, number and stars images from the tile
                    // control, none of which are cached here, so the cell cache is kept.
                    base.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of a symbol.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ImageElement.SymbolSize", "Specifies the size of a symbol.")]
        [DefaultValue(SymbolSize.Image32x32)]
        public SymbolSize SymbolSize
        {
            get { return _symbolSize; }
            set 
            {
                if (_symbolSize != value)
                {
                    _symbolSize = value;
                    // Only these three modes pass SymbolSize to GetSymbolImageInternal; Number,
                    // Stars and the image modes ignore it.
                    if (ImageSelector == ImageSelector.Symbol || ImageSelector == ImageSelector.UnboundSymbol ||
                        ImageSelector == ImageSelector.ImageOrSymbol)
                        base.NotifyChanged();
                }
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Draws the resolved image into the rectangle that DrawElement left in Column, Row,
        /// ColumnSpan and RowSpan (width, height, left, top), as ImageLayout dictates. A null image
        /// draws nothing.
        /// </summary>
        internal override void DefaultValues(Graphics g, Tile tile)
        {
            Image im = GetImage(tile);
            if (im == null) return;

            // w0 and h0 start as the laid-out size in device pixels.
            int w0 = Column, h0 = Row;

            // port and phgt convert that size into the image's own pixels using the image's DPI,
            // so they can be compared with w1 and h1.
            int port = TileHelpers.ScaleFromDpiX(im, w0); // specified width
            int phgt = TileHelpers.ScaleFromDpiY(im, h0); // specified height

            int w1 = im.Width, h1 = im.Height;

            // wim and him are the image size in device pixels, comparable with w0 and h0.
            int wim = TileHelpers.ScaleToDpiX(im, w1); // image width
            int him = TileHelpers.ScaleToDpiY(im, h1); // image height

            int xImage = 0, yImage = 0;
            // xCell and yCell start at the laid-out left and top; alignment and scaling add
            // offsets to them.
            int xCell = ColumnSpan, yCell = RowSpan;

            switch (ImageLayout)
            {
                // Clip and ClipNoPadding crop instead of scaling. The destination is capped at the
                // image's device size and the source window at the image's pixel size, then
                // alignment decides which part of each is used.
                case ForeImageLayout.Clip:
                case ForeImageLayout.ClipNoPadding:
                    w0 = Math.Min(w0, wim);
                    h0 = Math.Min(h0, him);
                    port = Math.Min(port, w1);
                    phgt = Math.Min(phgt, h1);
                    // Alignment passes through MirrorAlignment with the tile's group-layout flag.
                    // Example at equal DPI: a 100-pixel-wide box and a 150-pixel image give w0 =
                    // port = 100, so TopRight takes source x 50 with no destination shift and
                    // TopCenter takes source x 25. With a 60-pixel image, w0 = port = 60, source x
                    // stays 0, and TopRight shifts the destination right by 100 - 60 = 40.
                    switch (TileHelpers.MirrorAlignment(AlignmentOfContents, tile.IsInGroupLayout))
                    {
                        // TopLeft keeps both offsets at zero; an alignment value not listed also
                        // leaves them at zero.
                        case ContentAlignment.TopLeft:
                            break;
                        case ContentAlignment.TopRight:
                            xImage = w1 - port;
                            xCell += Column - w0;
                            break;
                        case ContentAlignment.TopCenter:
                            xImage = (w1 - port) / 2;
                            xCell += (Column - w0) / 2;
                            break;
                        case ContentAlignment.MiddleLeft:
                            yImage = (h1 - phgt) / 2;
                            yCell += (Row - h0) / 2;
                            break;
                        case ContentAlignment.MiddleCenter:
                            xImage = (w1 - port) / 2;
                            xCell += (Column - w0) / 2;
                            yImage = (h1 - phgt) / 2;
                            yCell += (Row - h0) / 2;
                            break;
                        case ContentAlignment.MiddleRight:
                            xImage = w1 - port;
                            xCell += Column - w0;
                            yImage = (h1 - phgt) / 2;
                            yCell += (Row - h0) / 2;
                            break;
                        case ContentAlignment.BottomLeft:
                            yImage = h1 - phgt;
                            yCell += Row - h0;
                            break;
                        case ContentAlignment.BottomRight:
                            xImage = w1 - port;
                            xCell += Column - w0;
                            yImage = h1 - phgt;
                            yCell += Row - h0;
                            break;
                        case ContentAlignment.BottomCenter:
                            xImage = (w1 - port) / 2;
                            xCell += (Column - w0) / 2;
                            yImage = h1 - phgt;
                            yCell += Row - h0;
                            break;
                    }
                    // The source window is port by phgt image pixels starting at the aligned
                    // offset, drawn at the aligned cell position.
                    g.DrawImage(im, xCell, yCell, new Rectangle(xImage, yImage, port, phgt), GraphicsUnit.Pixel);
                    break;
                // ScaleInner fits the whole image inside the box, keeps its aspect ratio, and
                // centres it on the spare axis. Example: box 100 by 50 (ratio 2) and image 40 by
                // 40 (ratio 1); 2 > 1, so dw = 40 * 50 / 40 = 50, and the box narrows to 50 and
                // moves right by (100 - 50) / 2 = 25.
                case ForeImageLayout.ScaleInner:
                    if ((double)w0 / h0 > (double)w1 / h1)
                    {
                        // Adding .5 before the int cast rounds the positive result to the nearest
                        // pixel.
                        int dw = (int)((double)w1 * h0 / h1 + .5);
                        xCell += (w0 - dw) / 2;
                        w0 = dw;
                    }
                    else
                    {
                        int dh = (int)((double)h1 * w0 / w1 + .5);
                        yCell += (h0 - dh) / 2;
                        h0 = dh;
                    }
                    g.DrawImage(im, new Rectangle(xCell, yCell, w0, h0), new Rectangle(xImage, yImage, w1, h1), GraphicsUnit.Pixel);
                    break;
                // ScaleOuter fills the whole box, keeps the aspect ratio and crops the image's
                // centre. Example: box 100 by 50 and image 40 by 40; 2 < 1 is false, so him2 = 50
                // * 40 / 100 = 20, and the source becomes the band from y 10 to 30, stretched to
                // 100 by 50.
                case ForeImageLayout.ScaleOuter:
                    if ((double)w0 / h0 < (double)w1 / h1)
                    {
                        int wim2 = (int)((double)w0 * h1 / h0 + .5);
                        xImage = (w1 - wim2) / 2;
                        w1 = wim2;
                    }
                    else
                    {
                        int him2 = (int)((double)h0 * w1 / w0 + .5);
                        yImage = (h1 - him2) / 2;
                        h1 = him2;
                    }
                    g.DrawImage(im, new Rectangle(xCell, yCell, w0, h0), new Rectangle(xImage, yImage, w1, h1), GraphicsUnit.Pixel);
                    break;
                // Stretch maps the full image onto the box, ignoring its aspect ratio.
                case ForeImageLayout.Stretch:
                    g.DrawImage(im, new Rectangle(xCell, yCell, Column, Row), new Rectangle(0, 0, w1, h1), GraphicsUnit.Pixel);
                    break;
                case ForeImageLayout.Tile:
                    // The brush repeats the image across the box and is disposed after the fill.
                    using (Brush br = new TextureBrush(im, System.Drawing.Drawing2D.WrapMode.Tile))
                        g.FillRectangle(br, xCell, yCell, w0, h0);
                    break;
                case ForeImageLayout.TileStretch:
                    TileHelpers.DrawNineSlice(g, im, new Rectangle(xCell, yCell, w0, h0));
                    break;
            }
        }

        /// <summary>
        /// Computes the rectangle DefaultValues draws into. A zero FixedWidth or FixedHeight leaves
        /// that dimension to be sized from the image or the cell. The fill branches at the end set
        /// ColumnSpan and RowSpan directly; elsewhere the TileHelpers layout calls place the
        /// element.
        /// </summary>
        internal override void DrawElement(Graphics g, Tile tile, Rectangle cell, Padding interior)
        {
            // An empty cell zeroes the width and height and skips layout.
            if (cell.Width <= 0 || cell.Height <= 0)
            {
                Column = Row = 0;
                return;
            }

            Column = FixedWidth;
            Row = FixedHeight;
            ForeImageLayout imagelayout = ImageLayout;
            Image image = GetImage(tile);
            // rtl comes from the tile's group-layout flag and is passed to the helpers as their
            // mirroring switch.
            bool rtl = tile.IsInGroupLayout;
            if (image == null)
            {
                // Without an image, layout runs only when both fixed sizes are set and the mode is
                // not ClipNoPadding; otherwise Column and Row stay as the fixed sizes.
                if (Column == 0 || Row == 0 || imagelayout == ForeImageLayout.ClipNoPadding)
                    return;
                TileHelpers.LayoutHorizontally(this, rtl, cell, interior);
                TileHelpers.LayoutVertically(this, cell, interior);
                return;
            }

            // Clip sizes any unset dimension to the image's device size and runs each layout
            // helper once its own dimension is known.
            if (imagelayout == ForeImageLayout.Clip)
            {
                if (Column == 0)
                    Column = TileHelpers.ScaleToDpiX(image, image.Width);
                TileHelpers.LayoutHorizontally(this, rtl, cell, interior);
                if (Row == 0)
                    Row = TileHelpers.ScaleToDpiY(image, image.Height);
                TileHelpers.LayoutVertically(this, cell, interior);
                return;
            }

            // With exactly one fixed dimension, the scale modes derive the other from the image's
            // aspect ratio. The fixed axis is laid out first, so the derived size uses its final
            // value. Example: Column 64 after layout and an image 200 by 100 give Row = 64 * 100 /
            // 200 = 32; integer division truncates.
            if (imagelayout == ForeImageLayout.ScaleInner ||
                imagelayout == ForeImageLayout.ScaleOuter)
                if ((FixedWidth > 0) ^ (FixedHeight > 0))
                {
                    if (FixedWidth > 0)
                    {
                        TileHelpers.LayoutHorizontally(this, rtl, cell, interior);
                        Row = Column * image.Height / image.Width;
                        TileHelpers.LayoutVertically(this, cell, interior);
                        return;
                    }
                    else
                    {
                        TileHelpers.LayoutVertically(this, cell, interior);
                        Column = Row * image.Width / image.Height;
                        TileHelpers.LayoutHorizontally(this, rtl, cell, interior);
                        return;
                    }
                }

            // ClipNoPadding ignores the interior padding in the layout calls that follow.
            if (imagelayout == ForeImageLayout.ClipNoPadding)
                interior = Padding.Empty;
            // The margin goes through MirrorPadding with the same flag before the fill branches
            // use it.
            Padding margin = TileHelpers.MirrorPadding(Margin, rtl);

            // A fixed width is laid out by the helper; an unset one fills the cell minus the
            // horizontal margin. Example: cell X 10 and width 200 with margins 4 left and 6 right
            // give Column 190 and ColumnSpan 14.
            if (Column > 0)
                TileHelpers.LayoutHorizontally(this, rtl, cell, interior);
            else
            {
                Column = cell.Width - margin.Horizontal;
                ColumnSpan = cell.X + margin.Left;
            }
            // Height follows the same rule, using the vertical margin and cell.Y.
            if (Row > 0)
                TileHelpers.LayoutVertically(this, cell, interior);
            else
            {
                Row = cell.Height - margin.Vertical;
                RowSpan = cell.Y + margin.Top;
            }
        }

        /// <summary>
        /// Resolves the image for the current ImageSelector. Modes that need the tile control
        /// return null when the tile has none, and a selector value not listed returns null.
        /// </summary>
        internal Image GetImage(Tile tile)
        {
            Image im0 = null;
            C1TileControl ctrl;
            switch (ImageSelector)
            {
                // Default and ImageOrSymbol both start from tile.GetImage(); ImageOrSymbol falls
                // back to the tile's symbol when that is null.
                case ImageSelector.Default:
                    im0 = tile.GetImage();
                    break;
                case ImageSelector.Unbound:
                    // Unbound cuts a cell out of _image using the resolved row and column indexes.
                    im0 = GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    break;
                case ImageSelector.Symbol:
                    ctrl = tile.TileControl;
                    // Symbol draws the tile's own symbol, while UnboundSymbol below draws this
                    // element's Symbol; both use SymbolSize and the resolved fore color.
                    if (ctrl != null) im0 = ctrl.GetSymbolImageInternal(tile.Symbol, SymbolSize, GetForeColor(tile));
                    break;
                case ImageSelector.UnboundSymbol:
                    ctrl = tile.TileControl;
                    if (ctrl != null) im0 = ctrl.GetSymbolImageInternal(Symbol, SymbolSize, GetForeColor(tile));
                    break;
                case ImageSelector.ImageOrSymbol:
                    im0 = tile.GetImage();
                    if (im0 == null)
                    {
                        ctrl = tile.TileControl;
                        if (ctrl != null) im0 = ctrl.GetSymbolImageInternal(tile.Symbol, SymbolSize, GetForeColor(tile));
                    }
                    break;
                case ImageSelector.Number:
                    ctrl = tile.TileControl;
                    // Number and Stars pass the resolved row index as the value to render; the
                    // column index is not used.
                    if (ctrl != null) im0 = ctrl.GetNumberImageInternal(GetRowIndex(tile), GetForeColor(tile));
                    break;
                case ImageSelector.Stars:
                    ctrl = tile.TileControl;
                    if (ctrl != null) im0 = ctrl.GetStarsImageInternal(GetRowIndex(tile), GetForeColor(tile));
                    break;
                case ImageSelector.CommonImage1:
                    ctrl = tile.TileControl;
                    // The common images are cut by the control's own objects with the same row and
                    // column indexes; none of their cells are cached in this element.
                    if (ctrl != null) im0 = ctrl.CommonImage1.GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    break;
                case ImageSelector.CommonImage2:
                    ctrl = tile.TileControl;
                    if (ctrl != null) im0 = ctrl.CommonImage2.GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    break;
                case ImageSelector.CommonImage3:
                    ctrl = tile.TileControl;
                    if (ctrl != null) im0 = ctrl.CommonImage3.GetImage(GetRowIndex(tile), GetColumnIndex(tile));
                    break;
                case ImageSelector.Image1:
                    im0 = tile.Image1;
                    break;
                case ImageSelector.Image2:
                    im0 = tile.Image2;
                    break;
                case ImageSelector.Image3:
                    im0 = tile.Image3;
                    break;
                case ImageSelector.Image4:
                    im0 = tile.Image4;
                    break;
                case ImageSelector.Image5:
                    im0 = tile.Image5;
                    break;
            }
            return im0;
        }

        /// <summary>
        /// Maps RowIndexSelector to an integer source. A selector value not listed returns 100000,
        /// which GetImage(int, int) clamps to the last row.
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
                default:
                    return 100000;
            }
        }

        /// <summary>
        /// Same mapping for the column index; 100000 clamps to the last column in GetImage(int,
        /// int).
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
                default:
                    return 100000;
            }
        }

        /// <summary>
        /// Resolves the color for symbol, number and stars images; in Unbound mode it returns
        /// ForeColor, which may be Color.Empty.
        /// </summary>
        private Color GetForeColor(Tile tile)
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
                    // Should not get here.
                    return Color.Magenta;
            }
        }

        /// <summary>
        /// Cuts the cell at (rowIndex, columnIndex) from the ImageRows by ImageColumns grid of
        /// _image and caches it. A 1 by 1 grid or a null image returns _image itself.
        /// </summary>
        private Image GetImage(int rowIndex, int columnIndex)
        {
            Image img = _image;
            int rnum = _imageRows, cnum = _imageColumns;
            if (rnum == 1 && cnum == 1 || img == null)
                return img;
            // Out-of-range indexes are clamped rather than rejected: a negative row gives row 0,
            // and any row past the end gives the last row.
            if (rowIndex < 0)
                rowIndex = 0;
            if (rowIndex >= rnum)
                rowIndex = rnum - 1;
            if (columnIndex < 0)
                columnIndex = 0;
            if (columnIndex >= cnum)
                columnIndex = cnum - 1;
            // Column-major slot: with 3 rows and 4 columns, row 2 and column 1 give 3 * 1 + 2 = 5.
            int n = rnum * columnIndex + rowIndex;
            Image im = null;
            // An existing cache can hold null slots for cells not yet cut; these are filled below.
            if (_images != null)
                im = _images[n];
            else
            {
                // An image with fewer pixels than the grid has rows or columns cannot be cut, so
                // it is returned whole and no cache is allocated.
                if (img.Height < rnum || img.Width < cnum)
                    return img;
                _images = new Image[rnum * cnum];
            }
            if (im == null)
            {
                // The cut cell is stored so later calls for the same slot reuse it until
                // NotifyChanged disposes the cache.
                im = TileHelpers.GetImageCell(img, columnIndex, cnum, rowIndex, rnum);
                _images[n] = im;
            }
            return im;
        }

        /// <summary>
        /// Hides the inherited NotifyChanged, so unqualified calls inside this class reach this
        /// method and only drop the cell cache. Setters that need the inherited notification call
        /// base.NotifyChanged explicitly, and calls made through a BaseElement reference reach the
        /// base method and leave the cache alone.
        /// </summary>
        internal new void NotifyChanged()
        {
            if (_images != null)
            {
                // The field is cleared before the loop, so the array being disposed is no longer
                // reachable through _images and the next GetImage(int, int) allocates a fresh one.
                Image[] images = _images;
                _images = null;
                for (int i = 0; i < images.Length; i++)
                    if (images[i] != null)
                    {
                        // Slots are nulled after disposal so the detached array holds no disposed
                        // images.
                        images[i].Dispose();
                        images[i] = null;
                    }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <returns>An instance of the class.</returns>
        protected override BaseElement CreateInstance()
        {
            // Returns a new ImageElement with field defaults; no settings are copied here.
            return new ImageElement();
        }

        /// <summary>
        /// Copy the settings from a given element to this element.
        /// </summary>
        /// <param name="element">The element from which to copy settings to this element.</param>
        protected override void CopySettingsFrom(BaseElement element)
        {
            // Fields are copied directly, bypassing the setters, so no range checks or
            // notifications run. _image is shared by reference, and the cell cache is not copied.
            // An element of another type makes the cast throw InvalidCastException.
            base.CopySettingsFrom(element);
            ImageElement e = (ImageElement)element;
            _image = e._image;
            _symbol = e._symbol;
            _symbolSize = e._symbolSize;
            _imageSelector = e._imageSelector;
            _imageLayout = e._imageLayout;
            _imageRows = e._imageRows;
            _imageColumns = e._imageColumns;
            _rowIndex = e._rowIndex;
            _rowIndexSelector = e._rowIndexSelector;
            _columnIndex = e._columnIndex;
            _columnIndexSelector = e._columnIndexSelector;
            _foreColor = e._foreColor;
            _foreColorSelector = e._foreColorSelector;
        }
        #endregion
    }
}
