/*
 * A small tool window showing a scaled snapshot of a ZoomPanel, with a red rectangle marking the
 * part currently visible in the container. Clicking or dragging inside the snapshot scrolls the
 * zoomed content through PinchZoomProcessor.SetScrollLocation. AttachToControl wires everything
 * up. Application.Idle refreshes the snapshot roughly once a second. Zoom panel, container and
 * preview panel changes update the rectangle. Moves and resizes of the owner form, or of its MDI
 * parent, make the window follow it. UpdateSaveState records the window's offsets from the
 * followed form's edges, and UpadtePanWindow reapplies them. Dispose removes every subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class PanWindow : Form
    {
        #region private fields

        /// <summary>
        /// Client-area rectangle in which the snapshot is drawn, letterboxed by DrawImage. It also
        /// bounds where a mouse press starts a drag.
        /// </summary>
        private Rectangle imageRectangle;
        /// <summary>
        /// Red viewport rectangle, recomputed on each paint. The mouse handlers use its size, so it
        /// only has meaningful values after a paint has happened.
        /// </summary>
        private Rectangle promptRectangle;

        /// <summary>
        /// Snapshot of the zoom panel, already scaled down for drawing. This window owns it and
        /// disposes it.
        /// </summary>
        private Bitmap imageBitmap;

        /// <summary>
        /// Location of the zoomed content relative to the container; scrolling makes it negative.
        /// </summary>
        private Point scrollLocation;
        /// <summary>
        /// Full size of the zoomed content. The viewport rectangle is scaled against it.
        /// </summary>
        private Size zoomedSize;
        private ZoomPanel zoomPanel;
        private PreviewPanel previewPanel;
        private bool isMouseDown;
        private PinchZoomProcessor pinchZoomProcessor;
        private Form ownerForm;
        /// <summary>
        /// Environment.TickCount when the snapshot was last refreshed; it paces Application_Idle.
        /// </summary>
        private int tick;
        private bool moveWithOwnerForm;
        private Control container;
        /// <summary>
        /// Form whose moves and resizes this window follows: the owner form itself, or its MDI
        /// parent when the owner is an MDI child.
        /// </summary>
        private Form moveForm;
        /// <summary>
        /// These four offsets link this window to the followed form. The origin fields hold form
        /// left/top minus window left/top; the content fields hold form right/bottom minus window
        /// right/bottom.
        /// </summary>
        private int originXDifference;
        private int contentDifference;
        private int originYDifference;
        private int contentYDifference;
        /// <summary>
        /// This window's size when the offsets were recorded; it is used when anchoring to the
        /// form's right or bottom edge.
        /// </summary>
        private int panWindowWidth;
        private int panWindowHeight;
        #endregion

        public PanWindow()
        {
            this.DoubleBuffered = true;
            this.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;

        }

        #region public properties

        public Point ScrollLocation
        {
            get
            {
                return this.scrollLocation;
            }
            set
            {
                this.scrollLocation = value;
            }
        }

        public Size ZoomedSize
        {
            get
            {
                return this.zoomedSize;
            }
            set
            {
                this.zoomedSize = value;
            }
        }

        public PreviewPanel PreviewPanel
        {
            get
            {
                return previewPanel;
            }
            set
            {
                if (previewPanel != null)
                {
                    previewPanel.ImageBoundsLocationChanged -= ChangPreViewPanelSize;
                    previewPanel = null;
                }

                if (value != null)
                {
                    previewPanel = value;
                    previewPanel.ImageBoundsLocationChanged += ChangPreViewPanelSize;
                }
            }
        }

        public bool IsMoveWithOwnerForm
        {
            get
            {
                return moveWithOwnerForm;
            }
            set
            {
                moveWithOwnerForm = value;
            }
        }

        public Rectangle ImageRectangle
        {
            get
            {
                return imageRectangle;
            }
        }

        public Rectangle PromptRectangle
        {
            get
            {
                return promptRectangle;
            }
        }

        #endregion

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            // Losing mouse capture ends any drag in progress.
            this.isMouseDown = false;

            base.OnMouseCaptureChanged(e);
        }

        #region events

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press only starts a drag when it lies within both the horizontal and vertical
            // extent of the snapshot.
            if (IsLocationInRange(e.Location, imageRectangle) && IsYranged(e.Location, imageRectangle))
            {
                if (container != null && zoomPanel != null && pinchZoomProcessor != null)
                {
                    // Container pixels per viewport-rectangle pixel. It converts pointer movement
                    // in this window into content scrolling and is reused by OnMouseMove for the
                    // rest of the drag. The horizontal ratio is also applied to Y.
                    whScale = (float)container.ClientRectangle.Width / (float)promptRectangle.Width;
                    int scrollx = PanWindowPointCompute(e.X, promptRectangle.Width, imageRectangle.X, whScale);
                    int scrolly = PanWindowPointCompute(e.Y, promptRectangle.Height, imageRectangle.Y, whScale);
                    // Remembers the press point so that a MouseMove reported at the same position
                    // does not scroll a second time.
                    tempMouseLocationInOwner = e.Location;
                    pinchZoomProcessor.SetScrollLocation(new Point(scrollx, scrolly), true);
                }

                this.isMouseDown = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (isMouseDown && ownerForm != null && zoomPanel != null && pinchZoomProcessor != null && tempMouseLocationInOwner != e.Location)
            {
                int scrollx = scrollLocation.X;
                int scrolly = scrollLocation.Y;

                // Each axis is handled separately: when the pointer leaves the snapshot on one
                // axis, that axis keeps its current scroll value.
                if (IsLocationInRange(e.Location, imageRectangle))
                {
                    scrollx = PanWindowPointCompute(e.X, promptRectangle.Width, imageRectangle.X, whScale);
                }
                if (IsYranged(e.Location, imageRectangle))
                {
                    scrolly = PanWindowPointCompute(e.Y, promptRectangle.Height, imageRectangle.Y, whScale);
                }

                pinchZoomProcessor.SetScrollLocation(new Point(scrollx, scrolly), false);

                // Resets the press point after the first real move, so later moves back to the
                // original point are still processed.
                tempMouseLocationInOwner = new Point(-1, -1);
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.isMouseDown = false;

            base.OnMouseUp(e);
        }
        #endregion

        #region private methods

        private Point tempMouseLocationInOwner = new Point(-1, -1);


        private float whScale;
        private bool IsYranged(Point e, Rectangle imageRectangle)
        {
            if ((e.Y >= imageRectangle.Y && (e.Y <= imageRectangle.Y + imageRectangle.Height)))
            {
                return true;
            }
            return false;
        }

        private bool IsLocationInRange(Point e, Rectangle imageRectangle)
        {
            if (e.X >= imageRectangle.X && (e.X <= imageRectangle.X + imageRectangle.Width))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Centers the viewport on the pointer: subtracts half the rectangle size and the snapshot
        /// origin, scales to container pixels, then negates because scrolling shifts the content
        /// left or up. Example: p=100, width=40, panWindowX=10 and scale=5 give -(100-20-10)*5 =
        /// -350.
        /// </summary>
        private int PanWindowPointCompute(int p, int width, int panWindowX, float scale)
        {
            return (int)(-((p - width / 2) - panWindowX) * scale);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Application.Idle is a static event, so without this removal it would keep a
                // reference to the window and keep calling Application_Idle after disposal.
                Application.Idle -= new EventHandler(Application_Idle);

                if (ownerForm != null)
                {
                    if (ownerForm.IsMdiChild)
                    {
                        // Deactivate is only subscribed for MDI child owners, so it is only
                        // removed for them.
                        ownerForm.Deactivate -= Form_Deactivate;
                    }
                    ownerForm = null;
                }

                if (moveForm != null)
                {
                    moveForm.LocationChanged -= new EventHandler(Form_LocationChanged);
                    moveForm.SizeChanged -= new EventHandler(Form_SizeChanged);
                    moveForm = null;
                }

                if (zoomPanel != null)
                {
                    zoomPanel.LocationChanged -= new EventHandler(ZoomedPanel_LocationChanged);
                    zoomPanel.SizeChanged -= new EventHandler(ZoomedPanel_SizeChanged);
                    zoomPanel = null;
                }

                if (previewPanel != null)
                {
                    previewPanel.ImageBoundsLocationChanged -= ChangPreViewPanelSize;
                    previewPanel = null;
                }

                if (pinchZoomProcessor != null)
                {
                    // The processor and both panels are only released, not disposed; the snapshot
                    // bitmap below is the only resource this window disposes.
                    pinchZoomProcessor = null;
                }

                if (imageBitmap != null)
                {
                    imageBitmap.Dispose();
                    imageBitmap = null;
                }

                if (container != null)
                {
                    container.SizeChanged -= new EventHandler(ContentPanel_SizeChanged);
                    container = null;
                }
            }
            base.Dispose(disposing);

        }

        /// <summary>
        /// Stores the references. Events are wired only when the owner form, zoom panel and
        /// processor are all non-null; in that case container must also be non-null, because it is
        /// dereferenced.
        /// </summary>
        public void AttachToControl(Form ownerForm, ZoomPanel zoomPanel, PreviewPanel previewPanel, PinchZoomProcessor pinchZoomProcessor, Control container)
        {
            this.ownerForm = ownerForm;
            this.zoomPanel = zoomPanel;
            this.pinchZoomProcessor = pinchZoomProcessor;
            this.previewPanel = previewPanel;
            this.container = container;

            if (this.ownerForm != null && this.zoomPanel != null && this.pinchZoomProcessor != null)
            {
                Application.Idle += new EventHandler(this.Application_Idle);

                this.container.SizeChanged += new EventHandler(this.ContentPanel_SizeChanged);

                if (this.ownerForm.IsMdiChild)
                {
                    this.moveForm = this.ownerForm.MdiParent;
                    this.ownerForm.Deactivate += new EventHandler(this.Form_Deactivate);
                }
                else
                {
                    this.moveForm = this.ownerForm;
                }
                // Offsets are recorded before the move handlers are subscribed, so the first move
                // of the followed form uses the current arrangement.
                this.UpdateSaveState(this.moveForm);
                this.moveForm.LocationChanged += new EventHandler(this.Form_LocationChanged);
                this.moveForm.SizeChanged += new EventHandler(this.Form_SizeChanged);

                this.zoomPanel.LocationChanged += new EventHandler(this.ZoomedPanel_LocationChanged);
                this.zoomPanel.SizeChanged += new EventHandler(this.ZoomedPanel_SizeChanged);

                // Starts the idle timer, so the periodic refresh waits about a second; the initial
                // snapshot is taken at the end of this method.
                tick = Environment.TickCount;

                if (this.previewPanel != null)
                {
                    previewPanel.ImageBoundsLocationChanged += ChangPreViewPanelSize;
                }

                this.zoomedSize = zoomPanel.Size;
                this.scrollLocation = zoomPanel.Location;

                this.UpdatePanWindowImage();
            }
        }

        private void ZoomedPanel_SizeChanged(object sender, EventArgs e)
        {
            UpdatePanWindow(zoomPanel.Size, zoomPanel.Location);
        }

        private void ZoomedPanel_LocationChanged(object sender, EventArgs e)
        {
            UpdatePanWindow(zoomPanel.Size, zoomPanel.Location);
        }

        private void ChangPreViewPanelSize(object sender, ScrollLocationChangedEventArgs e)
        {
            // Tracks the preview panel's image bounds instead of the zoom panel's.
            UpdatePanWindow(previewPanel.ImageBounds.Size, previewPanel.ImageBounds.Location);
        }

        /// <summary>
        /// Only stores the new size and location and repaints; the viewport rectangle itself is
        /// recomputed in OnPaint.
        /// </summary>
        public void UpdatePanWindow(Size zoomdSize, Point scrollLocation)
        {
            if (ownerForm != null && zoomPanel != null && pinchZoomProcessor != null)
            {
                ZoomedSize = zoomdSize;
                ScrollLocation = scrollLocation;
                this.Invalidate();
            }
        }

        private void ContentPanel_SizeChanged(object sender, EventArgs e)
        {
            // With InnerPanelLayoutMode None, a container resize retakes the whole snapshot; in
            // other modes only the rectangle is redrawn.
            if (pinchZoomProcessor.InnerPanelLayoutMode == InnerPanelLayoutMode.None)
            {
                this.UpdatePanWindowImage();
            }
            else
            {
                UpdatePanWindow(zoomPanel.Size, zoomPanel.Location);
            }
        }

        //绘制面板中需要反映缩略图的区域
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Nothing is painted until a snapshot exists and the window is attached.
            if (imageBitmap != null && ownerForm != null && zoomPanel != null && pinchZoomProcessor != null)
            {
                DrawImage(e.Graphics);
                UpdateRedRectangleLocation(e.Graphics);
            }
        }

        private void DrawImage(Graphics g)
        {
            if (zoomPanel.Width > 0 && zoomPanel.Height > 0)
            {
                // Letterboxes by comparing aspect ratios. Example: a zoom panel of 800x400 (2.0)
                // in a 200x150 client (1.33) gives a 200x100 image at Y=(150-100)/2=25.
                float zoompanelscale = (float)zoomPanel.Width / (float)zoomPanel.Height;
                float selfscale = (float)this.ClientRectangle.Width / (float)this.ClientRectangle.Height;

                if (zoompanelscale > selfscale)
                {
                    imageRectangle.Width = this.ClientRectangle.Width;
                    imageRectangle.Height = (int)((float)this.ClientRectangle.Width / (float)zoomPanel.Width * zoomPanel.Height);
                    imageRectangle.X = 0;
                    imageRectangle.Y = (this.ClientSize.Height - imageRectangle.Height) / 2;
                }
                else
                {
                    imageRectangle.Height = this.ClientRectangle.Height;
                    imageRectangle.Width = (int)((float)this.ClientRectangle.Height / (float)zoomPanel.Height * zoomPanel.Width);
                    imageRectangle.Y = 0;
                    imageRectangle.X = (this.ClientSize.Width - imageRectangle.Width) / 2;
                }

                // Once a paint has sized imageRectangle, UpdatePanWindowImage scales the bitmap to
                // that size, so later draws need no further scaling.
                g.DrawImage(this.imageBitmap, imageRectangle);
            }
        }

        private void UpdateRedRectangleLocation(Graphics g)
        {
            if (this.ZoomedSize.Width != 0)
            {
                if (this.ZoomedSize.Height != 0)
                {
                    // Snapshot pixels per zoomed-content pixel on each axis. Example: an image 200
                    // wide over content 1600 wide gives 0.125, so a 400-pixel container shows as a
                    // 50-pixel rectangle, and a scroll X of -800 places it 100 pixels from the
                    // image's left edge.
                    float s1w = (float)imageRectangle.Width / (float)ZoomedSize.Width;
                    float s1h = (float)imageRectangle.Height / (float)ZoomedSize.Height;

                    promptRectangle.Width = (int)(s1w * container.ClientRectangle.Width);
                    promptRectangle.Height = (int)(s1h * container.ClientRectangle.Height);
                    promptRectangle.X = (int)(-this.scrollLocation.X * s1w) + imageRectangle.X;
                    promptRectangle.Y = (int)(-this.scrollLocation.Y * s1h) + imageRectangle.Y;
                    int dis;
                    // How far the rectangle's right edge passes the image's right edge. At 0 or 1,
                    // the width is reduced so the outline, which DrawRectangle draws one pixel
                    // wider than Width, stays inside the image. The same check is applied to the
                    // height below.
                    dis = promptRectangle.Width + promptRectangle.X - imageRectangle.Width - imageRectangle.X;
                    if (dis <= 1 && dis >= 0)
                    {
                        promptRectangle.Width -= dis + 1;
                    }
                    dis = promptRectangle.Height + promptRectangle.Y - imageRectangle.Height - imageRectangle.Y;
                    if (dis <= 1 && dis >= 0)
                    {
                        promptRectangle.Height -= dis + 1;
                    }

                    g.DrawRectangle(Pens.Red, promptRectangle);
                }
            }
        }

        //在首次弹出提示面板和程序空闲的时候更新面板中的图片
        private void Application_Idle(object sender, EventArgs e)
        {
            // The snapshot is refreshed only when more than one second separates the current tick
            // count from tick in either direction; otherwise idle calls do nothing.
            if (Environment.TickCount - this.tick > 1000 || Environment.TickCount - this.tick < -1000)
            {
                if (ownerForm != null && zoomPanel != null && pinchZoomProcessor != null)
                {
                    this.UpdatePanWindowImage();

                    this.Invalidate();
                    this.tick = Environment.TickCount;
                }
            }
        }


        private void UpdatePanWindowImage()
        {
            // A zero-sized zoom panel drops the snapshot, so OnPaint draws nothing.
            if (zoomPanel.Height > 0 && zoomPanel.Width > 0)
            {
                Bitmap tempBitmap = null;
                try
                {
                    // The panel is captured at full size first; a scaled copy is kept below and
                    // the full-size bitmap is disposed.
                    tempBitmap = new Bitmap(zoomPanel.Width, zoomPanel.Height);

                    using (new CustomizeDrawToBitmap(zoomPanel))
                    {
                        DrawToBitmapHelper.DrawToBitmap(zoomPanel, tempBitmap, zoomPanel.ClientRectangle);
                    }
                }
                catch (ArgumentException)
                {
                    // When the capture throws ArgumentException, the temporary bitmap is discarded
                    // and the previous snapshot stays in place.
                    if (tempBitmap != null)
                    {
                        tempBitmap.Dispose();
                    }
                    return;
                }

                if (tempBitmap != null)
                {
                    if (imageBitmap != null)
                    {
                        imageBitmap.Dispose();
                        imageBitmap = null;
                    }

                    // The copy is scaled to imageRectangle once a paint has computed it. Before
                    // the first paint, the whole client size is used instead.
                    if (imageRectangle.Width > 0 && imageRectangle.Height > 0)
                    {
                        imageBitmap = new Bitmap(tempBitmap, imageRectangle.Size);
                    }
                    else if (this.ClientSize.Width > 0 && this.ClientSize.Height > 0)
                    {
                        imageBitmap = new Bitmap(tempBitmap, this.ClientSize);
                    }

                    tempBitmap.Dispose();
                }
            }
            else
            {
                if (imageBitmap != null)
                {
                    imageBitmap.Dispose();
                    imageBitmap = null;
                }
            }
        }

        private void Form_LocationChanged(object sender, EventArgs e)
        {
            Form form = sender as Form;

            if (moveWithOwnerForm)
            {
                if (ownerForm != null && zoomPanel != null && pinchZoomProcessor != null)
                {
                    UpadtePanWindow(form);
                }
            }
        }

        private void Form_SizeChanged(object sender, EventArgs e)
        {
            Form form = sender as Form;

            if (moveWithOwnerForm)
            {
                if (ownerForm != null && zoomPanel != null && pinchZoomProcessor != null)
                {
                    UpadtePanWindow(form);
                }
            }
        }

        /// <summary>
        /// Moves this window with the followed form. On each axis it anchors to whichever form edge
        /// it was closer to when the offsets were recorded. Example: form X=100 and width 800, with
        /// the window at X=820 and 60 wide, gives origin -720 and content 20, so it anchors to the
        /// right edge. If the form moves to X=200, the new x is 200+800-20-60 = 920.
        /// </summary>
        private void UpadtePanWindow(Form form)
        {
            int x = 0;
            int y = 0;

            if (Math.Abs(originXDifference) > Math.Abs(contentDifference))
            {
                x = form.Location.X + form.Width - contentDifference - panWindowWidth;
            }
            else
            {
                x = form.Location.X - originXDifference;
            }

            if (Math.Abs(originYDifference) > Math.Abs(contentYDifference))
            {
                y = form.Location.Y + form.Height - contentYDifference - panWindowHeight;
            }
            else
            {
                y = form.Location.Y - originYDifference;
            }

            // The computed position is then clamped by PositionFormInScreen.
            Location = PositionFormInScreen(form, new System.Drawing.Point(x, y));
        }

        /// <summary>
        /// 作为平板控件显示在Screen里面的时候，如果显示到WorkArea，会盖住那个透明的窗体，导致触摸融合成鼠标时不响应事件；
        /// </summary>
        private bool IsRelativeToScreen(Form form, Rectangle workArea)
        {
            // True only for a borderless form that covers the whole given rectangle on every side.
            if (form.FormBorderStyle == FormBorderStyle.None)
            {
                if (form.Width + form.Location.X >= workArea.Width + workArea.Location.X)
                {
                    if (form.Height + form.Location.Y >= workArea.Height + workArea.Location.Y)
                    {
                        if (form.Location.X <= workArea.Location.X)
                        {
                            if (form.Location.Y <= workArea.Location.Y)
                            {
                                return true;

                            }
                        }
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Clamps the point only when the followed form is at least as large as the owner's working
        /// area on both axes. If that form is borderless and covers its whole screen, the screen
        /// bounds are used instead of the working area.
        /// </summary>
        private Point PositionFormInScreen(Form form, Point p)
        {
            Rectangle workArea = Screen.FromControl(ownerForm).WorkingArea;
            Rectangle screenBounds = Screen.FromControl(form).Bounds;

            if (form.Height >= workArea.Height && form.Width >= workArea.Width)
            {
                if (IsRelativeToScreen(form, screenBounds))
                {
                    workArea = screenBounds;
                }
                p = PositionStepTwo(workArea, p);
            }
            return p;
        }
        /// <summary>
        /// Pushes the window inside the area, adjusting left and top first and then right and
        /// bottom. Example: area X=0 and width 1000, with a 60-wide window at x=980, gives x=940. A
        /// window larger than the area ends up aligned to the right or bottom edge.
        /// </summary>
        private Point PositionStepTwo(Rectangle workArea, Point p)
        {
            int x = p.X;
            int y = p.Y;
            if (x < workArea.X)
                x = workArea.X;

            if (y < workArea.Y)
                y = workArea.Y;

            if (x + this.Width > workArea.X + workArea.Width)
                x -= (x + this.Width) - (workArea.X + workArea.Width);

            if (y + this.Height > workArea.Y + workArea.Height)
                y -= (y + this.Height) - (workArea.Y + workArea.Height);

            return new Point(x, y);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // When the user moves this window, the offsets are recorded again, so it keeps its new
            // position relative to the form.
            if (moveForm != null)
            {
                UpdateSaveState(this.moveForm);
            }
        }

        private void UpdateSaveState(Form form)
        {
            // Offsets are not recorded while either window is minimized, because a minimized
            // window's location does not reflect its normal placement.
            if (form != null && form.WindowState != FormWindowState.Minimized && this.WindowState != FormWindowState.Minimized)
            {
                originXDifference = form.Location.X - this.Location.X;
                contentYDifference = form.Location.Y + form.Height - this.Location.Y - this.Height;
                originYDifference = form.Location.Y - this.Location.Y;
                contentDifference = form.Location.X + form.Width - this.Location.X - this.Width;
                panWindowWidth = this.Width;
                panWindowHeight = this.Height;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            this.Invalidate();

            if (moveForm != null)
            {
                UpdateSaveState(moveForm);
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == 0x0021 /*WM_MOUSEACTIVATE*/)//鼠标点击时不激活此窗体
            {
                // Returns MA_NOACTIVATE (3), so a click is delivered without activating this
                // window or taking activation from the owner.
                m.Result = new IntPtr(3);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            // For an MDI child owner, deactivating the child closes this window.
            Close();
        }
    }
}
