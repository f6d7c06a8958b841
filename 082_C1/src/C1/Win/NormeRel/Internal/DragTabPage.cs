using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// User control used as a container for other controls on tabs of the DragTabControl control.
    /// </summary>
    [ToolboxItem(false)]
    internal class DragTabPage : Panel
    {
        private Rectangle _bounds;
        /// <summary>
        /// Owned by this page. It is replaced and disposed whenever TabBounds changes, so any path
        /// obtained earlier from GraphicsPath is disposed at that point.
        /// </summary>
        private GraphicsPath _graphicsPath;
        private Image _image;
        private bool _tabIsInVisibleArea;
        private bool _tabVisible;
        /// <summary>
        /// Created lazily by GetBackBrush. It is dropped when BackColor or AllowTransparentHeader
        /// changes, so the next paint rebuilds it.
        /// </summary>
        private Brush _backBrush;
        private bool _isTruncated;
        private bool _allowTransparentHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="DragTabPage"/> class.
        /// </summary>
        /// <param name="text">text of tab page</param>
        /// <param name="image">image of tab page</param>
        public DragTabPage(string text, Image image)
        {
            this.Text = text;
            this.Image = image;
            this.BackColor = SystemColors.Window;
            this.Dock = DockStyle.Fill;
            // The header starts shown while the page body starts hidden.
            this.TabVisible = true;
            this.PageVisible = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DragTabPage"/> class.
        /// </summary>
        /// <param name="text">text of tab page</param>
        public DragTabPage(string text) : this(text, null) {}
        /// <summary>
        /// Initializes a new instance of the <see cref="DragTabPage"/> class.
        /// </summary>
        public DragTabPage() : this("Page", null) {}

        /// <summary>
        /// Gets or sets the text of tab page.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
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
        /// Gets or sets the icon image of the tab page.
        /// </summary>
        public Image Image
        {
            get
            {
                return this._image;
            }
            set
            {
                this._image = value;
            }
        }
        /// <summary>
        /// Gets or sets the bounds of tab page.
        /// </summary>
        public Rectangle TabBounds
        {
            get 
            { 
                return this._bounds; 
            }
            set
            {
                // The outline is rebuilt only when the bounds really change, which avoids creating
                // a new path on every identical assignment.
                if (this._bounds != value)
                {
                    this._bounds = value;

                    GraphicsPath path = new GraphicsPath();

                    int y;
                    int d;
                    int yInc;
                    // y is the outer edge and d is the edge at the page. With tabs at the bottom
                    // both are flipped and yInc becomes negative, so the bevelled corners point
                    // down.
                    if (this.Parent != null && ((DragTabControl)this.Parent).TabPosition == global::TabAlignment.Bottom)
                    {
                        y = this._bounds.Bottom;
                        d = this._bounds.Top;
                        yInc = -2;
                    }
                    else
                    {
                        y = this._bounds.Top;
                        d = this._bounds.Bottom;
                        yInc = 2;
                    }

                    // The outline has the shape of a trapezoid. For X=10, Y=0, W=50, H=20 with
                    // tabs on top it runs (-10,20), (8,2), (12,0), (62,0), (64,2), (64,20). The
                    // left side leans out by the full height.
                    Point start = new Point(this._bounds.X - this._bounds.Height, d);
                    Point end = new Point(this._bounds.X - 2, y + yInc);
                    path.AddLine(start, end);

                    start = end;
                    end = new Point(this._bounds.X + 2, y);
                    path.AddLine(start, end);

                    start = end;
                    end = new Point(this._bounds.Right + 2, y);
                    path.AddLine(start, end);

                    start = end;
                    end = new Point(this._bounds.Right + 4, y + yInc);
                    path.AddLine(start, end);

                    start = end;
                    end = new Point(this._bounds.Right + 4, d);
                    path.AddLine(start, end);

                    // The old path is disposed only after the new one is complete.
                    if (this._graphicsPath != null)
                    {
                        this._graphicsPath.Dispose();
                    }
                    this._graphicsPath = path;
                }
            }
        }
        /// <summary>
        /// Gets graphics path of tab page.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GraphicsPath GraphicsPath
        {
            get
            {
                return this._graphicsPath;
            }
        }
        /// <summary>
        /// Paints the tab.
        /// </summary>
        /// <param name="g">graphics context</param>
        public void OnPaintTab(Graphics g)
        {
            // This is reset first, so a tab that is skipped below reports that it is not in the
            // visible area.
            this._tabIsInVisibleArea = false;

            DragTabControl ownerControl = this.Parent as DragTabControl;
            if (ownerControl != null)
            {
                bool isSelected = this.Equals(ownerControl.SelectedTab);
                Font font = isSelected ? new Font(ownerControl.Font, FontStyle.Bold) : ownerControl.Font;
                Color color = isSelected ? this.ForeColor : ownerControl.Renderer.GetForeColor();

                Rectangle bounds = ownerControl.TabRectangle;
                Rectangle tabBounds = this.TabBounds;

                // The tab is painted only while its right edge lies within the tab strip. The
                // extra 6 pixels allow for the outline, which reaches Right + 4.
                if (tabBounds.Right >= 0 && tabBounds.Right <= (bounds.Right + 6))
                {
                    if (isSelected)
                    {
                        // The selected tab is filled with the page's own back color, so its header
                        // matches the page body.
                        g.FillPath(this.GetBackBrush(), this._graphicsPath);
                    }
                    else
                    {
                        using (Brush brush = ownerControl.Renderer.GetBackgroundBrushItem(tabBounds, false, false))
                        {
                            g.FillPath(brush, this._graphicsPath);
                        }
                    }
                    g.DrawPath(ownerControl.Renderer.GetBorderPen(), this._graphicsPath);

                    // The image sits at the left edge, centred vertically. The text area then
                    // shrinks by the image width plus 1, so a 16-pixel image moves the text 17
                    // pixels to the right.
                    if (ownerControl.ShowImagesOnTabs && Image != null)
                    {
                        Rectangle imageBounds = tabBounds;
                        imageBounds.Size = Image.Size;
                        imageBounds.Y += (tabBounds.Height - Image.Height) / 2;
                        g.DrawImage(Image, imageBounds);

                        int imageWidth = imageBounds.Width + 1;
                        tabBounds.X += imageWidth;
                        tabBounds.Width -= imageWidth;
                    }


                    // The close button is shown only on the selected tab, at the right end of the
                    // remaining area. The text area is cut so that it ends where the button
                    // begins.
                    if (isSelected && ownerControl.ShowTabCloseButton)
                    {
                        Point buttonLocation = new Point();
                        Size buttonSize = ownerControl.TabCloseButton.ButtonSize;
                        buttonLocation.X = tabBounds.Right - buttonSize.Width - 1;
                        buttonLocation.Y = (tabBounds.Height - buttonSize.Height) / 2;
                        ownerControl.TabCloseButton.ButtonLocation = buttonLocation;
                        ownerControl.TabCloseButton.Visible = true;
                        tabBounds.Width = buttonLocation.X - tabBounds.X;
                    }

                    TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    TextRenderer.DrawText(g, this.Text, font, tabBounds, color, flags);

                    // The text width is measured without clipping and compared with the space left
                    // after the image and the close button. The result is kept in IsTruncated.
                    this._isTruncated = tabBounds.Width < TextRenderer.MeasureText(g, this.Text, font).Width;

                    this._tabIsInVisibleArea = true;
                }
                else
                {
                    // If the selected tab is scrolled out of view, its close button must not stay
                    // visible.
                    if (isSelected && ownerControl.TabCloseButton.Visible)
                    {
                        ownerControl.TabCloseButton.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the tab is in visible area.
        /// </summary>
        [Browsable(false)]
        public bool TabIsInVisibleArea
        {
            get
            {
                return this._tabIsInVisibleArea;
            }
        }
        /// <summary>
        /// Gets  a value indicating whether the tab text is truncated.
        /// </summary>
        [Browsable(false)]
        public bool IsTruncated
        {
            get
            {
                return this._isTruncated;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the page is visible.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool PageVisible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the tab is visible.
        /// </summary>
        public bool TabVisible
        {
            get
            {
                return this._tabVisible;
            }
            set
            {
                if (this._tabVisible != value)
                {
                    // Hiding the tab also hides its page. This happens before the owner is
                    // notified.
                    if (!value)
                    {
                        PageVisible = false;
                    }
                    this._tabVisible = value;
                    DragTabControl dragtab = this.Parent as DragTabControl;
                    if (dragtab != null)
                    {
                        dragtab.ItemsChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the tab is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                DragTabControl owner = this.Parent as DragTabControl;
                return owner != null && owner.SelectedTab == this;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether it is allowed to use paint the tab header.
        /// </summary>
        public bool AllowTransparentHeader
        {
            get
            {
                return this._allowTransparentHeader;
            }
            set
            {
                this._allowTransparentHeader = value;
                // The brush does not depend on this flag directly, but it is still dropped so the
                // next paint builds it again.
                DisposeBackBrush();
            }
        }
        /// <summary>
        /// Occurs when the <see cref="P:Text" /> property changes.
        /// </summary>
        /// <param name="e">event data</param>
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            DragTabControl dragtab = this.Parent as DragTabControl;
            if (dragtab != null)
            {
                // The owner is notified as well, so it lays out its headers again.
                dragtab.ItemsChanged();
            }
        }
        /// <summary>
        /// Occurs when the <see cref="P:BackColor" /> property changes.
        /// </summary>
        /// <param name="e">event data</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            DisposeBackBrush();
            base.OnBackColorChanged(e);
        }
        /// <summary>
        /// Returns background brush of the tab.
        /// </summary>
        protected Brush GetBackBrush()
        {
            if (this._backBrush == null)
            {
                Color color = this.BackColor;
                // Color.Transparent has alpha 0. Forcing alpha to 255 keeps its RGB values, so the
                // header is filled with opaque white rather than left unfilled.
                if (color == Color.Transparent)
                {
                    color = Color.FromArgb(255, color);
                }
                this._backBrush = new SolidBrush(color);
            }
            return this._backBrush;
        }
        private void DisposeBackBrush()
        {
            if (this._backBrush != null)
            {
                this._backBrush.Dispose();
                this._backBrush = null;
            }
        }
        /// <summary>
        /// Determines whether the tab can accept a drag and drop objects.
        /// </summary>
        /// <param name="data">data</param>
        /// <returns></returns>
        internal virtual bool AcceptDrop(IDataObject data)
        {
            // The base page never accepts drops. Derived pages override this to opt in.
            return false;
        }
    }
}
