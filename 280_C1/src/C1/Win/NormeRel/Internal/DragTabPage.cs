using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Represents a page of a <see cref="DragTabControl"/> control.
    /// </summary>
    [ToolboxItem(false), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DragTabPage : System.Windows.Forms.Panel
    {
        #region Fields

        private Rectangle _bounds;
        private GraphicsPath _graphicsPath;
        private Image _image;
        private bool _tabIsInVisibleArea;
        private bool _tabVisible;
        private Brush _backBrush;
        private bool _isTruncated;
        private bool _allowTransparentHeader = false;

        #endregion

        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="DragTabPage"/> class.
        /// </summary>
        /// <param name="text">The text to display on the tab.</param>
        /// <param name="image">The image to show on the tab.</param>
        public DragTabPage(string text, Image image)
        {
            Text = text;
            Image = image;
            BackColor = SystemColors.Window;
            Dock = DockStyle.Fill;
            TabVisible = true;
            PageVisible = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragTabPage"/> class.
        /// </summary>
        /// <param name="text">The text to display on the tab.</param>
        public DragTabPage(string text)
            : this(text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragTabPage"/> class.
        /// </summary>
        public DragTabPage()
            : this("Page", null)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text to display on the tab.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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
        /// Gets or sets the image to show on the tab.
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
        /// Gets or sets the <see cref="Rectangle"/> defining the bounds of the tab.
        /// </summary>
        public Rectangle TabBounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                // The path is rebuilt only when the bounds actually change. It is an open outline
                // of five lines: the left edge slants outward by the tab's height, and both upper
                // corners are bevelled by 2 px. Example: top placement with bounds (10,0,50,20)
                // gives the points (-10,20), (8,2), (12,0), (62,0), (64,2), (64,20).
                if (_bounds != value)
                {
                    _bounds = value;

                    GraphicsPath newPath = new GraphicsPath();

                    int y1, y2, dy;
                    // When tabs sit at the bottom, the outline is flipped: the header edge becomes
                    // Bottom and the bevels point downward. A non-null Parent must be a
                    // DragTabControl here, because the cast is unchecked.
                    if (Parent != null && ((DragTabControl)Parent).TabPosition == TabPlacement.Bottom)
                    {
                        y1 = _bounds.Bottom;
                        y2 = _bounds.Top;
                        dy = -2;
                    }
                    else
                    {
                        y1 = _bounds.Top;
                        y2 = _bounds.Bottom;
                        dy = 2;
                    }

                    Point p1 = new Point(_bounds.X - _bounds.Height, y2);
                    Point p2 = new Point(_bounds.X - 2, y1 + dy);
                    newPath.AddLine(p1, p2);
                    p1 = p2;
                    p2 = new Point(_bounds.X + 2, y1);
                    newPath.AddLine(p1, p2);
                    p1 = p2;
                    p2 = new Point(_bounds.Right + 2, y1);
                    newPath.AddLine(p1, p2);
                    p1 = p2;
                    p2 = new Point(_bounds.Right + 4, y1 + dy);
                    newPath.AddLine(p1, p2);
                    p1 = p2;
                    p2 = new Point(_bounds.Right + 4, y2);
                    newPath.AddLine(p1, p2);

                    // The previous path is disposed once the new one is built, so a reference
                    // obtained earlier from GraphicsPath is unusable after the bounds change.
                    if (_graphicsPath != null)
                    {
                        _graphicsPath.Dispose();
                    }
                    _graphicsPath = newPath;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="GraphicsPath"/> of the tab.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GraphicsPath GraphicsPath
        {
            get
            {
                return _graphicsPath;
            }
        }

        /// <summary>
        /// Occurs whenever the tab needs to be painted.
        /// </summary>
        /// <param name="g">The corresponding <see cref="Graphics"/> target.</param>
        public void OnPaintTab(Graphics g)
        {
            // Reset first, so that a page with no DragTabControl parent, or one scrolled out of
            // view, reports false.
            _tabIsInVisibleArea = false;
            DragTabControl tabControl = Parent as DragTabControl;
            if (tabControl != null)
            {
                bool isSelected = Equals(tabControl.SelectedTab);
                // The selected tab draws its text in bold with the page's ForeColor; other tabs
                // use the control font and the renderer's colour.
                Font font = isSelected ? new Font(tabControl.Font, FontStyle.Bold) : tabControl.Font;
                Color textColor = isSelected ? ForeColor : tabControl.Renderer.GetForeColor();
                Rectangle controlBounds = tabControl.TabRectangle;
                Rectangle bounds = TabBounds;
                // A tab counts as visible while its right edge lies between 0 and six pixels past
                // the tab strip's right edge. Otherwise nothing is drawn and IsTruncated keeps its
                // last value.
                if (bounds.Right >= 0 && bounds.Right <= controlBounds.Right + 6) // tab is visible
                {
                    TextFormatFlags flags;
                    if (isSelected)
                    {
                        // The selected header uses the page's own background brush so it blends
                        // with the page body. Unselected headers get a fresh renderer brush that
                        // is disposed after the fill.
                        g.FillPath(GetBackBrush(), _graphicsPath);
                    }
                    else
                    {
                        using (Brush backBrush = tabControl.Renderer.GetBackgroundBrushItem(bounds, false, false))
                        {
                            g.FillPath(backBrush, _graphicsPath);
                        }
                    }
                    g.DrawPath(tabControl.Renderer.GetBorderPen(), _graphicsPath);

                    // draw image
                    if (tabControl.ShowImagesOnTabs && Image != null)
                    {
                        // The image is drawn at its natural size and centred vertically. The text
                        // area then starts one pixel past it. Example: a 16 px image with X=10 and
                        // Width=80 leaves text at X=27 with Width=63.
                        Rectangle imageRectangle = bounds;
                        imageRectangle.Size = Image.Size;
                        imageRectangle.Y += (bounds.Height - Image.Height) / 2;
                        g.DrawImage(Image, imageRectangle);

                        int length = imageRectangle.Width + 1;
                        bounds.X += length;
                        bounds.Width -= length;
                    }

                    // draw close button
                    if (isSelected && tabControl.ShowTabCloseButton)
                    {
                        // The button sits 1 px inside the right edge of the remaining text area,
                        // and the text width then ends at the button's left edge. Example: X=27,
                        // Width=63 and a 12 px button give button X=77 and text width 50.
                        Point location;
                        location = new Point();
                        Size size = tabControl.TabCloseButton.Size;
                        location.X = bounds.Right - size.Width - 1;
                        location.Y = (bounds.Height - size.Height) / 2;
                        tabControl.TabCloseButton.Location = location;
                        tabControl.TabCloseButton.Visible = true;
                        bounds.Width = location.X - bounds.X;
                    }

                    // ellipsis characters
                    flags = TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;

                    // draw text
                    TextRenderer.DrawText(g, Text, font, bounds, textColor, flags);
                    // The width left after the image and the close button is compared with the
                    // unclipped text width, measured in the same font (bold when selected).
                    _isTruncated = (bounds.Width < TextRenderer.MeasureText(g, Text, font).Width);


                    _tabIsInVisibleArea = true;
                }
                else
                {
                    // If the selected tab has scrolled out of view, its close button is hidden so
                    // it does not remain over another tab.
                    if (isSelected && tabControl.TabCloseButton.Visible)
                    { // hide close button
                        tabControl.TabCloseButton.Visible = false;
                    }
                }
                if (isSelected)
                {
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the tab is visible in the visible area.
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
        /// Gets a value that indicates whether tab text is truncated.
        /// </summary>
        [Browsable(false)]
        public bool IsTruncated
        {
            get
            {
                return _isTruncated;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the page is visible.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(false)]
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
        /// Gets or sets a value that indicates whether the tab is visible.
        /// </summary>
        public bool TabVisible
        {
            get
            {
                return _tabVisible;
            }
            set
            {
                if (_tabVisible != value)
                {
                    // Hiding the tab also hides its page. Showing the tab again does not show the
                    // page.
                    if (!value)
                    {
                        PageVisible = false;
                    }

                    _tabVisible = value;
                    DragTabControl tabControl = Parent as DragTabControl;
                    if (tabControl != null)
                    {
                        tabControl.ItemsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the tab is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                DragTabControl tabControl = Parent as DragTabControl;
                return tabControl != null && tabControl.SelectedTab == this;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to allow transparent tab page's header.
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
                // This drops the cached brush so the next GetBackBrush call creates a new one.
                DisposeBackBrush();
            }
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Occurs when the control text has been changed.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            // The base method raises TextChanged; the owning control is told through ItemsChanged.
            base.OnTextChanged(e);
            DragTabControl tabControl = Parent as DragTabControl;
            if (tabControl != null)
            {
                tabControl.ItemsChanged();
            }
        }

        /// <summary>
        /// Occurs when the control background has been changed.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The cached brush still holds the old colour, so it is dropped before base raises
            // BackColorChanged.
            DisposeBackBrush();
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Gets a background <see cref="Brush"/>.
        /// </summary>
        /// <returns>The <see cref="Brush"/> object.</returns>
        protected Brush GetBackBrush()
        {
            // The brush is created lazily and cached until BackColor or AllowTransparentHeader
            // changes. Only the named Transparent colour is matched; it is replaced by the same
            // RGB at full alpha so the header is filled opaquely.
            if (_backBrush == null)
            {
                Color c = BackColor;
                if (c == Color.Transparent)
                {
                    c = Color.FromArgb(255, c);
                }
                _backBrush = new SolidBrush(c);
            }
            return _backBrush;
        }

        private void DisposeBackBrush()
        {
            if (_backBrush != null)
            {
                _backBrush.Dispose();
                _backBrush = null;
            }
        }

        #endregion

        /// <summary>
        /// Plain pages accept no drops; derived pages can override this.
        /// </summary>
        internal virtual bool AcceptDrop(IDataObject data)
        {
            return false;
        }
    }


    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DragTabControlDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        /// <summary>
        /// At design time, a point over a tab is claimed for the control so that tabs can be
        /// clicked in the designer. The incoming point is in screen coordinates.
        /// </summary>
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            DragTabControl tabControl = Control as DragTabControl;
            if (tabControl != null)
            {
                point = tabControl.PointToClient(point);
                if (tabControl.HitTest(point.X, point.Y) != null)
                {
                    return true;
                }
            }
            return base.GetHitTest(point);
        }
    }
}
