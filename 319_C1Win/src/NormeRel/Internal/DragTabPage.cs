/*
 * Holds one page of a DragTabControl together with what is needed to draw its tab header. Setting
 * TabBounds rebuilds a slanted outline path, and OnPaintTab later fills and borders that path,
 * lays out image, close button and text inside the bounds, and records whether the tab was drawn
 * and whether its text was cut. Changes to Text or TabVisible are passed to the hosting control
 * through ItemsChanged, and the parent's shared TabCloseButton is placed and shown only while this
 * page is selected. A solid background brush is cached and dropped whenever BackColor changes or
 * AllowTransparentHeader is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Represents the page of the <see cref="DragTabControl" />.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DragTabPage : Panel
    {
        private Rectangle _bounds;
        /// <summary>
        /// Outline of the tab header, owned by this page and disposed when replaced; null until
        /// TabBounds receives a value other than Rectangle.Empty.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath _graphicsPath;
        private Image _image;
        private bool _tabIsInVisibleArea;
        private bool _tabVisible;
        /// <summary>
        /// Lazily built from BackColor by GetBackBrush and reused for the selected tab; it must be
        /// disposed and nulled whenever the colour it came from may change.
        /// </summary>
        private Brush _backBrush;
        private bool _isTruncated;
        private bool _allowTransparentHeader;
        /// <summary>
        /// Instantiates a new instance of the <see cref="DragTabPage" /> class.
        /// </summary>
        public DragTabPage(string text, Image image)
        {
            Text = text;
            Image = image;
            BackColor = SystemColors.Window;
            Dock = DockStyle.Fill;
            // The field starts false, so this assignment runs the setter; with no Parent yet no
            // ItemsChanged call is made, and the page itself then starts hidden.
            TabVisible = true;
            PageVisible = false;
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="DragTabPage" /> class.
        /// </summary>
        public DragTabPage(string text)
            : this(text, null)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="DragTabPage" /> class.
        /// </summary>
        public DragTabPage()
            : this("Page", null)
        {
        }

        /// <inherited />
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets an image that is displayed on a tab page.
        /// </summary>
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Rectangle" /> value.
        /// </summary>
        public Rectangle TabBounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                if (_bounds != value) {
                    _bounds = value;
                    // correcting GraphicsPath
                    System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                    int bounds_bottom, bounds_top, offset;
                    // bounds_bottom is the edge the flat side of the tab lies on and bounds_top
                    // the edge its sides run back to: for TabPosition.Bottom these are Bottom and
                    // Top with a bevel offset of -2, for any other position they swap and the
                    // offset is +2. Parent is cast directly, so it must be a DragTabControl or
                    // null.
                    if (Parent != null && ((DragTabControl)Parent).TabPosition == TabPosition.Bottom) {
                        bounds_bottom = _bounds.Bottom;
                        bounds_top = _bounds.Top;
                        offset = -2;
                    }
                    else {
                        bounds_bottom = _bounds.Top;
                        bounds_top = _bounds.Bottom;
                        offset = 2;
                    }
                    Point p0, p1;
                    // For bounds (10, 0, 50, 20) with tabs not at the bottom, the path runs
                    // (-10,20) to (8,2) to (12,0) to (62,0) to (64,2) to (64,20): a left side
                    // slanting over a width equal to the height, 2-pixel bevels at both outer
                    // corners and a vertical right side 4 pixels past Right.
                    p0 = new Point(_bounds.X - _bounds.Height, bounds_top);
                    p1 = new Point(_bounds.X - 2, bounds_bottom + offset);
                    gp.AddLine(p0, p1);
                    p0 = p1;
                    p1 = new Point(_bounds.X + 2, bounds_bottom);
                    gp.AddLine(p0, p1);
                    p0 = p1;
                    p1 = new Point(_bounds.Right + 2, bounds_bottom);
                    gp.AddLine(p0, p1);
                    p0 = p1;
                    p1 = new Point(_bounds.Right + 4, bounds_bottom + offset);
                    gp.AddLine(p0, p1);
                    p0 = p1;
                    p1 = new Point(_bounds.Right + 4, bounds_top);
                    gp.AddLine(p0, p1);
                    if (_graphicsPath != null) {
                        _graphicsPath.Dispose();
                    }
                    _graphicsPath = gp;
                }
            }
        }

        /// <inherited />
        [System.ComponentModel.Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Drawing2D.GraphicsPath GraphicsPath
        {
            get
            {
                return _graphicsPath;
            }
        }

        /// <summary>
        /// Draws this page's tab with the caller's Graphics; outside a DragTabControl it only
        /// clears TabIsInVisibleArea. Both fill and border use the path built by TabBounds, so
        /// bounds must be set first.
        /// </summary>
        public void OnPaintTab(Graphics g)
        {
            _tabIsInVisibleArea = false;
            DragTabControl dragTabControl = (Parent as DragTabControl);
            if (dragTabControl != null) {
                Font font;
                Color foreColor;
                Rectangle fullArea = dragTabControl.TabRectangle;
                Rectangle textArea = TabBounds;
                // The selected tab uses a bold copy of the parent's font, owned and disposed by
                // this method, and the page's own ForeColor; other tabs borrow the parent's font
                // and the renderer's text colour.
                bool isSelected = Equals(dragTabControl.SelectedTab);
                if (isSelected) {
                    font = new Font(dragTabControl.Font, FontStyle.Bold);
                    foreColor = ForeColor;
                }
                else {
                    font = dragTabControl.Font;
                    foreColor = dragTabControl.Renderer.GetForeColor();
                }

                // A tab is drawn only when its right edge lies between 0 and six pixels past the
                // strip's right edge: with a strip ending at 300, a tab ending at 305 is drawn and
                // one ending at 310 is skipped.
                if (textArea.Right >= 0 && textArea.Right <= fullArea.Right + 6) {
                    if (isSelected) {
                        // The cached BackColor brush is shared and must not be disposed here;
                        // unselected tabs get a fresh renderer brush that the using block
                        // disposes.
                        g.FillPath(GetBackBrush(), _graphicsPath);
                    }
                    else {
                        using (Brush backBrush = dragTabControl.Renderer.GetBackgroundBrushItem(textArea, false, false)) {
                            g.FillPath(backBrush, _graphicsPath);
                        }
                    }
                    g.DrawPath(dragTabControl.Renderer.GetBorderPen(), _graphicsPath);
                    // Draw image
                    if (dragTabControl.ShowImagesOnTabs && Image != null) {
                        Rectangle imageBounds = textArea;
                        imageBounds.Size = Image.Size;
                        // The image keeps its own size at the left of the text area and is centred
                        // vertically, so a 20-pixel area with a 16-pixel image moves it down by 2;
                        // text then starts one pixel after the image.
                        imageBounds.Y += (textArea.Height - Image.Height) / 2;
                        g.DrawImage(Image, imageBounds);
                        int imageOffset = imageBounds.Width + 1;
                        textArea.X += imageOffset;
                        textArea.Width -= imageOffset;
                    }
                    // Draw Close Button
                    if (isSelected && dragTabControl.ShowTabCloseButton) {
                        Point closeBtnLocation = new Point();
                        Size closeBtnSize = dragTabControl.TabCloseButton.Size;
                        // The button sits one pixel inside the right end of the remaining area;
                        // its Y centres it in a band of the text area's height measured from zero,
                        // not from textArea.Y.
                        closeBtnLocation.X = textArea.Right - closeBtnSize.Width - 1;
                        closeBtnLocation.Y = (textArea.Height - closeBtnSize.Height) / 2;
                        dragTabControl.TabCloseButton.Location = closeBtnLocation;
                        dragTabControl.TabCloseButton.Visible = true;
                        // Text is narrowed to end where the button starts, so centring and the
                        // truncation test both leave the button's space out.
                        textArea.Width = closeBtnLocation.X - textArea.X;
                    }
                    // Draw tab Text
                    const TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter |
                                                  TextFormatFlags.VerticalCenter;

                    TextRenderer.DrawText(g, Text, font, textArea, foreColor, flags);

                    _isTruncated = textArea.Width < TextRenderer.MeasureText(g, Text, font).Width;
                    _tabIsInVisibleArea = true;
                }
                else {
                    // A selected tab outside the drawable range hides the shared close button so
                    // it is not left at its last position.
                    if (isSelected && dragTabControl.TabCloseButton.Visible) {
                        dragTabControl.TabCloseButton.Visible = false;
                    }
                }
                // Only the bold font was created here; the unselected case borrowed the parent's
                // font, which must not be disposed.
                if (isSelected) {
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this tab is in visible area of <see cref="DragTabControl" />.
        /// </summary>
        [Browsable(false)]
        public bool TabIsInVisibleArea
        {
            get
            {
                return _tabIsInVisibleArea;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tab text is truncated.
        /// </summary>
        [Browsable(false)]
        public bool IsTruncated
        {
            get
            {
                return _isTruncated;
            }
        }

        /// <inherited />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PageVisible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        /// <summary>
        /// Shows/hides the tab corresponds to this page.
        /// </summary>
        public bool TabVisible
        {
            get
            {
                return _tabVisible;
            }
            set
            {
                if (_tabVisible != value) {
                    // Hiding the tab also hides the page; showing it again does not show the page.
                    if (!value) {
                        PageVisible = false;
                    }
                    _tabVisible = value;
                    DragTabControl dragTabControl = (Parent as DragTabControl);
                    if (dragTabControl != null) {
                        dragTabControl.ItemsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether this page currently selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                DragTabControl dragTabControl = (Parent as DragTabControl);
                return dragTabControl != null && Equals(dragTabControl.SelectedTab);
            }
        }

        /// <summary>
        /// Specifies whether to render tab header of the current page with transparency relative to the color of TabControl background.
        /// </summary>
        public bool AllowTransparentHeader
        {
            get
            {
                return _allowTransparentHeader;
            }
            set
            {
                _allowTransparentHeader = value;
                DisposeBackBrush();
            }
        }
        
        /// <inherited />
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            DragTabControl dragTabControl = Parent as DragTabControl;
            if (dragTabControl != null) {
                dragTabControl.ItemsChanged();
            }
        }

        /// <inherited />
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The brush is dropped before the base raises BackColorChanged, so any handler or
            // repaint started from there builds it from the new colour.
            DisposeBackBrush();
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Returns solid brush of the BackColor control.
        /// </summary>
        protected Brush GetBackBrush()
        {
            if (_backBrush == null) {
                Color backColor = BackColor;
                // Only a colour equal to Color.Transparent is made opaque with the same RGB, so
                // the selected tab is filled white rather than not at all; other colours,
                // including partly transparent ones, are used as they are.
                if (backColor == Color.Transparent) {
                    backColor = Color.FromArgb(255, backColor);
                }
                _backBrush = new SolidBrush(backColor);
            }
            return _backBrush;
        }

        private void DisposeBackBrush()
        {
            if (_backBrush != null) {
                _backBrush.Dispose();
                _backBrush = null;
            }
        }

        /// <summary>
        /// Refuses every data object at this level; being virtual, derived pages can accept drops.
        /// </summary>
        internal virtual bool AcceptDrop(IDataObject data)
        {
            return false;
        }
    }
}
