/*
 * Provides the small interactive pieces of an element-based date and schedule UI. There are browse
 * buttons that raise an event carrying a fixed step when clicked, and a variant that paints itself
 * as a circle, a rounded rectangle or a plain rectangle. A value element forces its style into a
 * non-wrapping text direction. A borderless popup form shows a DateListPicker's drop-down pane
 * over its owner and closes when focus or mouse clicks go elsewhere. A panel turns mouse moves
 * past a small threshold into a drag, and a timer replays the current mouse position as move
 * events. The popup keeps the open instance in a static field and installs it as an application
 * message filter, so opening one popup first hides the one registered before it.
 */
using System;
using System.Drawing;
using C1.Win.MisaVia;
using System.Windows.Forms;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// Button element that holds exactly one content child, either a centered text element or an
    /// image element. The Text and Image setters replace one kind with the other. A click reports
    /// the button's Increment to BrowseButtonClick listeners.
    /// </summary>
    internal class BrowseButton : C1.Framework.ButtonElement
    {
        /// <summary>
        /// Backing delegate for BrowseButtonClick; it stays null until a handler is added, which
        /// OnClick checks before invoking.
        /// </summary>
        private System.EventHandler<BrowseButtonClickEventArgs> _ButtonClick;
        /// <summary>
        /// Step reported with each click; the symbol-less constructor also uses it to pick the
        /// displayed character.
        /// </summary>
        private int _increment;
        /// <summary>
        /// Internal so the shaped subclass's Layout can resize the image; it is null whenever the
        /// button shows text.
        /// </summary>
        internal C1.Framework.ImageElement _image;
        private C1.Framework.TextElement _text;

        /// <summary>
        /// Explicit accessors combine handlers into and remove them from the private delegate;
        /// Delegate.Remove leaves the list unchanged when the handler was never added.
        /// </summary>
        internal event System.EventHandler<BrowseButtonClickEventArgs> BrowseButtonClick {
            add {
                _ButtonClick = (System.EventHandler<BrowseButtonClickEventArgs>)System.Delegate.Combine(_ButtonClick, value);
            }
            remove {
                _ButtonClick = (System.EventHandler<BrowseButtonClickEventArgs>)System.Delegate.Remove(_ButtonClick, value);
            }
        }

        internal BrowseButton(C1.Framework.Style style, int increment) {
            Style = style;
            Increment = increment;
            // The default '?' is kept for any increment other than 0, -1 or 1, so new
            // BrowseButton(style, 5) displays '?'.
            char symbol = '?';
            switch (increment)
            {
                case 0:
                    symbol = 'w';
                    break;
                case -1:
                    symbol = '3';
                    break;
                case 1:
                    symbol = '4';
                    break;
            }
            this._text = new C1.Framework.TextElement(symbol.ToString());
            // The child gets its own Style, so the centering settings are kept on the child and
            // the style passed to the button is not changed.
            _text.Style = new C1.Framework.Style();
            _text.Style.HorizontalAlignment = _text.Style.VerticalAlignment = C1.Framework.Alignment.Center;
            Children.Add(_text);
        }
        internal BrowseButton(C1.Framework.Style style, char symbol, int increment) {
            Style = style;
            Increment = increment;
            // Formatting with the invariant culture keeps the displayed character independent of
            // the current UI culture.
            this._text = new C1.Framework.TextElement(symbol.ToString(System.Globalization.CultureInfo.InvariantCulture));
            _text.Style = new C1.Framework.Style();
            _text.Style.HorizontalAlignment = _text.Style.VerticalAlignment = C1.Framework.Alignment.Center;
            Children.Add(_text);
        }
        internal BrowseButton(C1.Framework.Style style, System.Drawing.Image image, int increment) {
            Style = style;
            Increment = increment;
            _image = new C1.Framework.ImageElement(image);
            _image.Style = new C1.Framework.Style();
            // The image is centered and clipped rather than scaled; Layout sizes the element
            // itself.
            _image.Style.ImageAlignment = C1.Framework.ImageAlignment.Center;
            _image.Style.ImageScaling = C1.Framework.ImageScaling.Clip;
            Children.Add(_image);
        }
        /// <summary>
        /// Handlers receive the Increment value current at click time, so changing Increment later
        /// affects later clicks.
        /// </summary>
        protected override void OnClick() {
            if (_ButtonClick != null)
            {
                _ButtonClick(this, new BrowseButtonClickEventArgs(Increment));
            }
        }
        /// <summary>
        /// The height comes from measuring "MM" in the button's style plus vertical padding, border
        /// and margins, so every button with the same style gets the same height whatever its
        /// content. An image is fitted to that height minus padding, and its width keeps the aspect
        /// ratio. For example, a 32x16 image with Height 24 and padding height 4 becomes 20 high
        /// and 20*32/16 = 40 wide, and the button becomes 40 plus the horizontal padding wide.
        /// </summary>
        public override void Layout(Graphics g) {
            System.Drawing.Size d = new C1.Framework.TextElement(Style).Measure(g, "MM");
            int sz = d.Height + Style.Padding.Height + Style.Border.Height + Style.Margins.Height;
            if (Height != sz)
            {
                Height = sz;
            }
            if (_image != null && _image.Image != null)
            {
                // The image and the button width are recomputed only when the target image height
                // changes, so repeated layouts with the same height keep the earlier width.
                if (_image.Height != Height - Style.Padding.Height)
                {
                    _image.Height = Height - Style.Padding.Height;
                    // The multiplication is done in double before truncation, so fractional widths
                    // round down.
                    _image.Width = (int)((double)_image.Height * _image.Image.Width / _image.Image.Height);
                    Width = _image.Width + Style.Padding.Width;
                }
            }
            // Children are laid out by the base class only after this button's own size is
            // settled.
            base.Layout(g);
        }
        public int Increment {
            get {
                return _increment;
            }
            set {
                _increment = value;
            }
        }
        /// <summary>
        /// Returns null for an image button, because it has no text child.
        /// </summary>
        public string Text {
            get {
                if (_text == null)
                {
                    return null;
                }
                return _text.Text;
            }
            // On a text button any value, including null, is assigned. On an image button a null
            // or empty value is ignored; otherwise the image child is dropped and a centered text
            // child is built.
            set {
                if (_text != null)
                {
                    _text.Text = value;
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    Children.Clear();
                    _image = null;
                    _text = new C1.Framework.TextElement(value);
                    _text.Style = new C1.Framework.Style();
                    _text.Style.HorizontalAlignment = _text.Style.VerticalAlignment = C1.Framework.Alignment.Center;
                    Children.Add(_text);
                }
            }
        }
        /// <summary>
        /// Returns null for a text button, and also when the image element holds no image.
        /// </summary>
        public System.Drawing.Image Image {
            get {
                if (_image == null)
                {
                    return null;
                }
                return _image.Image;
            }
            // On an image button any value, including null, is assigned. On a text button a null
            // value is ignored; otherwise the text child is dropped and a centered, clipped image
            // child is built.
            set {
                if (_image != null)
                {
                    _image.Image = value;
                }
                else if (value != null)
                {
                    Children.Clear();
                    _text = null;
                    _image = new C1.Framework.ImageElement(value);
                    _image.Style = new C1.Framework.Style();
                    _image.Style.ImageAlignment = C1.Framework.ImageAlignment.Center;
                    _image.Style.ImageScaling = C1.Framework.ImageScaling.Clip;
                    Children.Add(_image);
                }
            }
        }
    }
    /// <summary>
    /// Browse button sized as a square from its measured text and painted by RenderContent. Every
    /// constructor sets Round, so the default shape is an ellipse.
    /// </summary>
    internal class ShapedBrowseButton : BrowseButton
    {
        private bool _round;
        internal ShapedBrowseButton(C1.Framework.Style style, int increment) : base(style, increment) {
            this.Round = true;
        }
        internal ShapedBrowseButton(C1.Framework.Style style, char symbol, int increment) : base(style, symbol, increment) {
            this.Round = true;
        }
        internal ShapedBrowseButton(C1.Framework.Style style, System.Drawing.Image image, int increment) : base(style, image, increment) {
            this.Round = true;
        }
        /// <summary>
        /// Measures the button's own text, or "MM" when the text is empty or the button shows an
        /// image. Height and width are both set from that measure, which gives a square that the
        /// ellipse fills. Unlike the base class, the image is only shrunk to the inner area and
        /// never enlarged.
        /// </summary>
        public override void Layout(Graphics g) {
            string text = string.IsNullOrEmpty(this.Text) ? "MM" : this.Text;
            System.Drawing.Size d = new C1.Framework.TextElement(Style).Measure(g, text);
            int sz = d.Height + Style.Padding.Height + Style.Border.Height + Style.Margins.Height;
            if (Height != sz)
            {
                // Width changes only together with Height, so a width assigned elsewhere stays
                // until the measured height changes.
                Height = Width = sz;
            }
            if (_image != null && _image.Image != null)
            {
                if (_image.Height > Height - Style.Padding.Height)
                {
                    _image.Height = Height - Style.Padding.Height;
                }
                // The width check runs after the height check, so an image that is too wide ends
                // with its width clamped and its height reset to -1.
                if (_image.Width > Width - Style.Padding.Width)
                {
                    _image.Height = -1;
                    _image.Width = Width - Style.Padding.Width;
                }
            }
            // base.Layout is not called, so the base "MM" sizing and image fitting are skipped.
            // Children are laid out and aligned here only when the element is marked dirty, and
            // the flag is cleared afterwards.
            if (IsDirty)
            {
                LayoutChildren(g);
                AlignChildren(g);
                SetDirty(false);
            }
        }
        /// <summary>
        /// Paints the background and then the border. The shape is chosen in this order: Round
        /// gives an ellipse, non-empty Corners give a rounded rectangle, and anything else gives a
        /// plain rectangle. The graphics smoothing mode is switched to antialias for the duration
        /// and restored at the end.
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r) {
            System.Drawing.Drawing2D.SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Margins are removed with the right-to-left aware variant before anything is drawn.
            r = RenderStyle.MarginsRtl.Deflate(r);

            // render the background
            if (r.Width > 0 && r.Height > 0)
            {
                // The brush provider receives the deflated rectangle; a null brush leaves the
                // background unpainted.
                Brush backgroundBrush = RenderStyle.BackBrushProvider.GetBrush(r);

                if (backgroundBrush != null)
                {
                    if (Round)
                    {
                        g.FillEllipse(backgroundBrush, r);
                    }
                    else if (!Style.Corners.IsEmpty)
                    {
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        BuildRoundRectPath(Style, path, r, C1.Framework.Thickness.Empty);
                        g.FillPath(backgroundBrush, path);
                    }
                    else
                    {
                        g.FillRectangle(backgroundBrush, r);
                    }
                }
             }
            // The border pen width uses only the left border thickness, and a transparent border
            // color skips drawing.
            if (!Style.Border.IsEmpty)
            {
                if (Style.BorderColor != Color.Transparent)
                {
                    using (Pen borderPen = new Pen(Style.BorderColor, Style.Border.Left))
                    {
                        if (Round)
                        {
                            g.DrawEllipse(borderPen, r);
                        }
                        else if (!Style.Corners.IsEmpty)
                        {
                            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                            BuildRoundRectPath(Style, path, r, C1.Framework.Thickness.Empty);
                            g.DrawPath(borderPen, path);
                        }
                        else
                        {
                            g.DrawRectangle(borderPen, r);
                        }
                    }
                }

                // The rectangle is deflated by the border even when the border color is
                // transparent.
                r = Style.Border.Deflate(r);
            }

            // deflate content according padding
            r = Style.Padding.Deflate(r);

            // Restoring the saved mode keeps antialiasing from leaking into later rendering on the
            // same Graphics.
            g.SmoothingMode = mode;
        }
        /// <summary>
        /// When true it takes precedence over any Corners setting in RenderContent.
        /// </summary>
        public bool Round {
            get {
                return _round;
            }
            set {
                _round = value;
            }
        }
    }
    /// <summary>
    /// Event data for BrowseButtonClick; the increment is fixed at construction and read-only.
    /// </summary>
    internal class BrowseButtonClickEventArgs : System.EventArgs
    {

        private int _increment;

        public BrowseButtonClickEventArgs(int increment) {
            this._increment = increment;
        }

        public int Increment {
            get {
                return _increment;
            }
        }
    }
    /// <summary>
    /// Value element whose constructor rewrites the passed style, and its Hot and Disabled
    /// substyles when present, to no word wrap, character trimming and the given text direction.
    /// Any other element using the same style object sees these changes.
    /// </summary>
    internal class VerticalValueElement : C1.Framework.ValueElement
    {
        public VerticalValueElement(C1.Framework.Style s, object value, C1.Framework.TextDirection direction) : base(s, value) {
            s.WordWrap = false;
            s.Trimming = System.Drawing.StringTrimming.Character;
            s.TextDirection = direction;
            if (s.Hot != null)
            {
                s.Hot.TextDirection = direction;
                s.Hot.WordWrap = false;
                s.Hot.Trimming = StringTrimming.Character;
            }
            if (s.Disabled != null)
            {
                s.Disabled.TextDirection = direction;
                s.Disabled.WordWrap = false;
                s.Disabled.Trimming = StringTrimming.Character;
            }
        }
        /// <summary>
        /// Clicks are forwarded to the parent element instead of being handled here; with no parent
        /// the click is dropped and the base handler is not called.
        /// </summary>
        public override void OnClick(System.EventArgs e) {
            if (this.Parent != null)
            {
                Parent.OnClick(e);
            }
        }
    }
    /// <summary>
    /// Borderless, non-activating popup form that hosts the owner's DropDownPane in an XView. It is
    /// positioned over the owner's content element when shown. While open it watches application
    /// messages as a filter and hides itself when the user clicks outside it or activation moves
    /// elsewhere.
    /// </summary>
    internal class DateListPickerPopupForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Host view that turns user actions into picker results. A mouse release over a captured
        /// date element commits that date. Enter commits the hovered date, and Escape only closes.
        /// </summary>
        private class DateListPickerPopupXView : C1.Framework.XView
        {
            private DateListPickerPopupForm f;
            public DateListPickerPopupXView(DateListPickerPopupForm form) {
                this.f = form;
            }
            protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) {
                // The drop-down is closed before the date is reported, so OnUserChangedCurrentDate
                // runs with the picker already closed.
                this.f.OwnerDropDown.IsDroppedDown = false;
                DateElement de = this.CapturedElement as DateElement;
                if (de != null)
                {
                    this.f.OwnerDropDown.OnUserChangedCurrentDate(de.Date);
                    this.CapturedElement = null;
                }
                base.OnMouseUp(e);
            }
            protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e) {
                // The base handler runs first, and only keys it leaves unhandled are treated as
                // commit or cancel.
                base.OnKeyPress(e);
                if (!e.Handled)
                {
                    // Enter closes the drop-down even when no date element is hovered; in that
                    // case the date stays unchanged.
                    if (e.KeyChar == (char)Keys.Enter)
                    {
                        this.f.OwnerDropDown.IsDroppedDown = false;
                        DateElement de = this.HoveredElement as DateElement;
                        if (de != null)
                        {
                            this.f.OwnerDropDown.OnUserChangedCurrentDate(de.Date);
                        }
                        e.Handled = true;
                    }
                    if (e.KeyChar == (char)Keys.Escape)
                    {
                        this.f.OwnerDropDown.IsDroppedDown = false;
                        e.Handled = true;
                    }

                }
            }
        }

        /// <summary>
        /// Owner picker; it supplies the host control, the drop-down pane and the content element
        /// used to position the popup.
        /// </summary>
        private DateListPicker _OwnerDropDown;
        /// <summary>
        /// Parent form whose TopMost flag was cleared while the popup is open;
        /// DeactivateCurrentPopupWindow restores the flag.
        /// </summary>
        private System.Windows.Forms.Form _lastActiveForm;
        private C1.Framework.XView _popupControlHost;
        /// <summary>
        /// The instance currently registered as a message filter, shared by all instances; set on
        /// activation and cleared on detach.
        /// </summary>
        private static DateListPickerPopupForm s_popupWindow;
        /// <summary>
        /// Set around hiding so that OnDeactivate, triggered by the hide, does not start another
        /// close. The closing methods save and restore the previous value, so nested calls keep the
        /// outer setting.
        /// </summary>
        private bool _fFreeze;
        public DateListPickerPopupForm(DateListPicker ownerMonthPicker) {

            _OwnerDropDown = ownerMonthPicker;

            SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            SetStyle(System.Windows.Forms.ControlStyles.Opaque, true);

            KeyPreview = true;
            // A manual start position lets OnVisibleChanged decide the bounds through SetBounds.
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            ShowInTaskbar = false;

            _popupControlHost = new DateListPickerPopupXView(this);
            _popupControlHost.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _popupControlHost.Cursor = Cursors.Default;
            _popupControlHost.ScrollBars = System.Windows.Forms.ScrollBars.None;
            _popupControlHost.Element = OwnerDropDown.DropDownPane;
            _popupControlHost.Dock = System.Windows.Forms.DockStyle.None;
            _popupControlHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;

            // The host view copies the owner's text rendering hint and font only when the owner's
            // host is an XView.
            if (ownerMonthPicker.HostControl is C1.Framework.XView hostControl)
            {
                _popupControlHost.TextRenderingHint = hostControl.TextRenderingHint;
                _popupControlHost.Font = hostControl.Font;
            }
            Controls.Add(_popupControlHost);

        }
        internal DateListPicker OwnerDropDown {
            get {
                return _OwnerDropDown;
            }
        }
        private bool Freeze {
            get {
                return _fFreeze;
            }
            set {
                _fFreeze = value;
            }
        }
        /// <summary>
        /// Unregisters the message filter only if this instance is the registered one, and detaches
        /// the pane so it is no longer attached to this host.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing)
            {
                if (s_popupWindow == this)
                {
                    DetachFromMessagePump();
                }
                if (_popupControlHost != null && _popupControlHost.Element != null) {
                    _popupControlHost.Element = null;
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Adds 4 to each dimension for the 2-pixel frame on every side and makes the popup at
        /// least as wide as the owner. It then centers the popup on the owner in both directions
        /// and clamps it into the bounds of the screen that holds the host. For example, with owner
        /// X=100, Top=50, 80x20 and a pane of 120x200, the popup becomes 124x204, x = 100 -
        /// (44&gt;&gt;1) = 78 and y = 50 - 102 + 10 = -42, which is then clamped to the screen top.
        /// </summary>
        protected void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds) {
            width += 4;
            height += 4;

            Rectangle rect = System.Windows.Forms.Screen.FromControl(OwnerDropDown.HostControl).Bounds;

            if (width < ownerBounds.Width)
            {
                width = ownerBounds.Width;
            }

            // Shifting right by one halves the extra width, so a wider popup overhangs the owner
            // equally on both sides.
            x = ownerBounds.X - ((width - ownerBounds.Width) >> 1);
            y = ownerBounds.Top - (height / 2) + (ownerBounds.Height / 2);

            if (x < rect.Left)
            {
                x = rect.Left;
            }
            else if ((x + width) > rect.Right)
            {
                x = rect.Right - width;
            }
            if (y < rect.Top)
            {
                y = rect.Top;
            }
            else if ((y + height) > rect.Bottom)
            {
                y = rect.Bottom - height;
            }
        }
        /// <summary>
        /// F4 or Alt+Up closes the popup, but only when no earlier handler marked the key as
        /// handled.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e) {
            base.OnKeyDown(e);
            if (!e.Handled &&
                (e.KeyData == System.Windows.Forms.Keys.F4 ||
                ((e.Modifiers == System.Windows.Forms.Keys.Alt) && (e.KeyCode == System.Windows.Forms.Keys.Up))))
            {
                e.Handled = true;
                ClosePopup();
            }
        }
        internal static bool IsWinXPOrBetter {
            get {
                Version version = System.Environment.OSVersion.Version;
                return version.Major > 5 || version.Major == 5 && version.Minor >= 1 && version.MajorRevision >= 1;
            }
        }
        protected override System.Windows.Forms.CreateParams CreateParams {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]

            get {
                // Each flag is OR-ed onto the base parameters, so existing styles are kept.
                System.Windows.Forms.CreateParams param = base.CreateParams;
                // CS_SAVEBITS
                param.ClassStyle = param.ClassStyle | 0x0800;
                if (IsWinXPOrBetter)
                {
                    // CS_DROPSHADOW
                    param.ClassStyle = param.ClassStyle | 0x00020000;
                }
                // WS_CLIPSIBLINGS
                param.Style = param.Style | 0x04000000;
                // WS_EX_TOOLWINDOW
                param.ExStyle = param.ExStyle | 0x00000080;
                return param;
            }
        }
        /// <summary>
        /// After the handle exists, its parent is cleared so that the popup is not a child window
        /// of the owner's form. A message with id 7 is then passed straight to the default window
        /// procedure, which bypasses this class's WndProc.
        /// </summary>
        protected override void CreateHandle() {
            base.CreateHandle();
            // suppress owner/child relationship at the OS level for popups

            Win32.SetParent((IntPtr)this.Handle, System.IntPtr.Zero);

            System.Windows.Forms.Message message1 = System.Windows.Forms.Message.Create(this.Handle, 7, System.IntPtr.Zero,
                System.IntPtr.Zero);
            this.DefWndProc(ref message1);
        }
        /// <summary>
        /// Draws a frame inside the client area. With a 100x50 client, e1 = 99 and s = 49. A white
        /// rectangle is drawn first at (1,1) sized 97x47. Small 2x2 ControlLight squares are drawn
        /// at the four corners. Finally a ControlDarkDark rectangle covers the outer ring from 0 to
        /// 99 and 0 to 49, so only the inner corner pixel of each light square remains visible.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            // call the base

            base.OnPaint(e);

            // paint window frame (1 pixel border + 1 edge)
            Rectangle rc = ClientRectangle;

            int w = rc.X;
            int n = rc.Y;
            int e1 = w + rc.Width - 1;
            int s = n + rc.Height - 1;

            Graphics g = e.Graphics;

            // 1) white 1px inner border
            Pen p = System.Drawing.SystemPens.Window;
            g.DrawRectangle(p, w + 1, n + 1, e1 - w - 2, s - n - 2);

            // 2) ControlLight edge and 3) ControlDarkDark outer border

            p = System.Drawing.SystemPens.ControlLight;
            g.DrawRectangle(p, w, n, 1, 1);
            g.DrawRectangle(p, e1 - 1, n, 1, 1);
            g.DrawRectangle(p, w, s - 1, 1, 1);
            g.DrawRectangle(p, e1 - 1, s - 1, 1, 1);

            p = System.Drawing.SystemPens.ControlDarkDark;
            g.DrawRectangle(p, w, n, e1 - w, s - n);
        }
        /// <summary>
        /// Hiding the form notifies the owner through OnCloseUp and skips positioning. Showing it
        /// lays out the pane to get its size, positions the popup over the owner, insets the host
        /// by the 2-pixel frame, stretches the pane to the host width, trims the corners and
        /// refreshes the hover state.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e) {
            base.OnVisibleChanged(e);

            if (Visible == false)
            {
                OwnerDropDown.OnCloseUp();
                return;
            }

            //
            // reposition window
            //

            // bounds of the owner's content element in the host control
            C1.Framework.XView otcHost = OwnerDropDown.HostControl as C1.Framework.XView;
            // GetBounds returns host-client coordinates, so the rectangle is converted to screen
            // coordinates before UpdatePopupLocation compares it with screen bounds.
            Rectangle ownerCtrlRect = otcHost.GetBounds(this.OwnerDropDown.ContentElement);

            // screen coordinates
            ownerCtrlRect = otcHost.RectangleToScreen(ownerCtrlRect);

            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;

            // size
            C1.Framework.Element dpEl = _popupControlHost.Element;

            // The pane needs a Graphics for text measurement during Layout, so one is borrowed
            // from the host and disposed right after.
            using (Graphics g = _popupControlHost.CreateGraphics())
            {
                dpEl.Layout(g);
            }

            width = dpEl.Width;
            height = dpEl.Height;

            UpdatePopupLocation(ref x, ref y, ref width, ref height, ownerCtrlRect);
            SetBounds(x, y, width, height);
            // The 2-pixel inset matches the 4 pixels added in UpdatePopupLocation and leaves room
            // for the frame drawn in OnPaint.
            _popupControlHost.SetBounds(2, 2, width - 4, height - 4);
            // When the popup was widened to the owner's width, this stretches the pane to fill the
            // extra space.
            _popupControlHost.Element.Width = _popupControlHost.ClientSize.Width;

            // cut off popup's corners
            CutOffCorners();
            // Rechecks hover after the move, because the pointer may now lie over a different
            // element.
            _popupControlHost.CheckHover();
        }
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]

        protected override void WndProc(ref System.Windows.Forms.Message m) {
            switch (m.Msg)
            {
                //
                // close all other popups in response to WM_CANCELMODE
                //
                case 0x001F:
                    CloseAllPopups();
                    break;

                //
                // Syscommands (WM_SYSCOMMAND)
                //
                case 0x0112:
                    int wp = m.WParam.ToInt32();

                    // SC_CLOSE and SC_KEYMENU never get to this window.
                    if (wp == 0xF060 || wp == 0xF100)
                    {
                        // SC_CLOSE is passed on to the parent form.
                        if (wp == 0xF060)
                        {
                            Form parentForm = GetParentForm();
                            if (parentForm != null)
                            {
                                // The close command goes to the parent form with a zero lParam, so
                                // closing from the popup closes the owning window.
                                Win32.SendMessage(parentForm.Handle, m.Msg, m.WParam, System.IntPtr.Zero);
                            }
                        }
                        // Both commands end here with a zero result, so the base procedure never
                        // processes them.
                        m.Result = System.IntPtr.Zero;
                        return;
                    }

                    break;
            }

            // invoke base
            base.WndProc(ref m);

            // These results replace whatever the default processing returned; the popup therefore
            // never activates on a click and has no non-client area to drag or size.
            switch (m.Msg)
            {
                // WM_MOUSEACTIVATE: don't activate the popup (MA_NOACTIVATE)
                case 0x0021: m.Result = (System.IntPtr)3; break;

                // WM_NCHITTEST: the whole window is client area (HTCLIENT)
                case 0x0084:
                    m.Result = (System.IntPtr)1;
                    break;

            }
        }

        /// <summary>
        /// Unless Freeze is set, the popup hides when activation moves to a form that is neither
        /// another popup of this type nor the parent form. Switching to another application leaves
        /// ActiveForm null, which closes it. If GetParentForm also returns null, null equals null
        /// and the popup stays open.
        /// </summary>
        protected override void OnDeactivate(System.EventArgs e) {
            base.OnDeactivate(e);

            if (Freeze != true)
            {
                Form activeForm = Form.ActiveForm;
                Form parentForm = this.GetParentForm();

                if (!(activeForm is DateListPickerPopupForm)  // no popup will gain activation
                    && activeForm != parentForm) 
                {
                    CloseAllPopups();
                }
            }
        }
        /// <summary>
        /// Does nothing when the owner is not on a form. Otherwise it hides the previously
        /// registered popup; the parent form is not a popup, so that one is not reactivated. It
        /// borrows the parent's TopMost flag and shows the form, which positions it through
        /// OnVisibleChanged. Only then does it register the filter, focus the host and make the
        /// popup topmost.
        /// </summary>
        internal void OpenPopup() {
            // cache active form
            Form parentForm = GetParentForm();

            if (parentForm == null)
            {
                return;
            }

            // close the currently open popup
            if (s_popupWindow != null)
            {
                s_popupWindow.DeactivatePopupWindow(parentForm);
            }

            // take TOPMOST bit from the parent form
            if (parentForm.TopMost)
            {
                _lastActiveForm = parentForm;
                parentForm.TopMost = false;
            }


            DialogResult = System.Windows.Forms.DialogResult.None;

            Visible = true; // fire VisibleChanged which sets window pos
            // activate popup only after it's visible
            ActivatePopupWindow();
            TopMost = true;

        }
        /// <summary>
        /// Focuses the parent first and hides the popup while Freeze is set, so the resulting
        /// deactivation does not run a second close. It then restores the earlier Freeze value and
        /// reactivates the owner form with focus.
        /// </summary>
        internal void ClosePopup() {
            // activate parent form
            Form parentForm = GetParentForm();
            if (parentForm != null && parentForm.CanFocus)
            {
                parentForm.Focus();
            }

            bool f = Freeze;
            Freeze = true;
            DeactivateCurrentPopupWindow();
            Freeze = f;

            // reactivate owner form
            PerformOwnerFormActivation(true);
        }
        /// <summary>
        /// Hides the popup the same way as ClosePopup but leaves the parent form's focus and
        /// activation state alone.
        /// </summary>
        internal void ClosePopupWithoutActivation() {
            bool f = Freeze;
            Freeze = true;
            DeactivateCurrentPopupWindow();
            Freeze = f;
        }
        /// <summary>
        /// Unregisters the filter only when this instance is the registered one. Hiding triggers
        /// OnVisibleChanged, which calls the owner's OnCloseUp. The borrowed TopMost flag is
        /// returned only if the form's handle still exists, and the reference is cleared in either
        /// case.
        /// </summary>
        private void DeactivateCurrentPopupWindow() {
            if (s_popupWindow == this)
            {
                DetachFromMessagePump();
            }

            Visible = false;

            if (_lastActiveForm != null)
            {
                if (_lastActiveForm.IsHandleCreated)
                {
                    _lastActiveForm.TopMost = true;
                }
            }
            _lastActiveForm = null;

        }
        /// <summary>
        /// UpdateBounds refreshes ClientSize after the SetBounds in OnVisibleChanged. The polygon
        /// then trims one pixel at each top corner and two at each bottom corner; for a 100x50
        /// client the points run (0,1), (1,0), (99,0), (100,1), (100,48), (98,50), (2,50), (0,48).
        /// </summary>
        internal void CutOffCorners() {
            // cut off window corners
            this.UpdateBounds(); // call this method now so to make ClientSize up to date

            int width = this.ClientSize.Width;
            int height = this.ClientSize.Height;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            path.AddLines(new Point[]{ new Point(0, 1),
                                        new Point(1, 0),
                                        new Point(width - 1, 0),
                                        new Point(width, 1),
                                        new Point(width, height - 2),
                                        new Point(width - 2, height),
                                        new Point(2, height),
                                        new Point(0, height - 2),
                                        new Point(0, 1)});
            this.Region = new Region(path);
            path.Dispose();
        }


        /// <summary>
        /// Hides only this instance, with the same frozen deactivation as
        /// ClosePopupWithoutActivation.
        /// </summary>
        internal void CloseAllPopups() {
            bool f = Freeze;
            Freeze = true;
            DeactivateCurrentPopupWindow();
            Freeze = f;
        }
        // If "following" is a DateListPickerPopupForm,
        // this popup is activated afterwards.
        private void DeactivatePopupWindow(Form following) {
            // 1) programmatically activate parent form
            Form parentForm = GetParentForm();
            if (parentForm != null && parentForm.CanFocus)
            {
                parentForm.Focus();
            }

            // 2) Ensure popup window is not active.
            bool f = Freeze;
            Freeze = true;
            this.DeactivateCurrentPopupWindow();
            Freeze = f;

            // 3) Activate the popup again.

            if (following != null && following is DateListPickerPopupForm)
            {
                this.ActivatePopupWindow();
            }

        }
        /// <summary>
        /// Registers the filter and the static instance, brings the form forward, and keeps the
        /// parent looking active without focusing it. Focusing the host lets its key handling see
        /// Enter and Escape.
        /// </summary>
        private void ActivatePopupWindow() {
            // install message filter
            AttachIntoMessagePump();

            this.BringToFront();
            PerformOwnerFormActivation(false);

            if (_popupControlHost.CanFocus)
            {
                _popupControlHost.Focus();
            }
        }
        /// <summary>
        /// Sends the non-client activation message with wParam 1 only when the parent is not
        /// already the active form, so its caption keeps an active look while the popup holds
        /// activation. Forms that allow transparency are also invalidated.
        /// </summary>
        private void PerformOwnerFormActivation(bool focus) {
            // simulate change in activation state (WM_NCACTIVATE)
            Form parentForm = GetParentForm();
            if (parentForm != null)
            {
                if (Form.ActiveForm != parentForm)
                {
                    Win32.SendMessage(parentForm.Handle, 0x0086, (System.IntPtr)1,
                        System.IntPtr.Zero);
                }

                if (focus && parentForm.CanFocus)
                {
                    parentForm.Focus();
                }

                if (parentForm.AllowTransparency)
                {
                    parentForm.Invalidate();
                }
            }
        }
        /// <summary>
        /// Returns null when the owner has no host control or when the host is not placed on a
        /// form.
        /// </summary>
        internal System.Windows.Forms.Form GetParentForm() {
            System.Windows.Forms.Control parentControl = OwnerDropDown.HostControl;
            if (parentControl == null)
            {
                return null;
            }

            return parentControl.FindForm();
        }
        /// <summary>
        /// Adding the filter makes PreFilterMessage see every message of this UI thread's loop
        /// until DetachFromMessagePump removes it.
        /// </summary>
        private void AttachIntoMessagePump() {
            // install message filter
            System.Windows.Forms.Application.AddMessageFilter(this);

            // register popup window
            s_popupWindow = this;
        }
        private void DetachFromMessagePump() {
            // remove message filter
            System.Windows.Forms.Application.RemoveMessageFilter(this);

            // unregister popup window
            s_popupWindow = null;
        }
        /// <summary>
        /// Observes messages without consuming them, because it always returns false. On paint
        /// messages it checks the focused window. On mouse-down messages it classifies the target
        /// window and hides the popup for clicks outside it. A further block rehides and
        /// reactivates the popup when the message was not internal and DialogResult is not None.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
        public bool PreFilterMessage(ref System.Windows.Forms.Message m) {
            bool fInternal = false;

            // WM_PAINT
            if (m.Msg == 0x000F)
            {
                // For a focused window outside the popup, IsInternalWindow is called only for its
                // side effect of rehiding this popup; its result is ignored.
                IntPtr newActiveWindow = Win32.GetFocus();

                if (!Win32.IsChild(this.Handle, newActiveWindow))
                {
                    IsInternalWindow(newActiveWindow);
                }
            }
            // WM_LBUTTONDOWN, WM_LBUTTONDBLCLK, WM_RBUTTONDOWN, WM_NCLBUTTONDOWN, WM_NCLBUTTONDBLCLK
            else if (m.Msg == 0x0201 ||
                     m.Msg == 0x0203 ||
                     m.Msg == 0x0204 ||
                     m.Msg == 0x00A1 ||
                     m.Msg == 0x00A3)
            {
                // Mouse-down messages are checked against windows that belong to this popup,
                // another popup of this type or the parent form.
                fInternal = IsInternalWindow(m.HWnd);

                // The messages we get aren't within our bounds.  Let's see if the window
                // is in our top-level window's hwnd chain.
                if (!fInternal)
                {
                    // GA_ROOT, GWL_EXSTYLE
                    IntPtr hWndAncestor = Win32.GetAncestor(m.HWnd, 2u);
                    int style = Win32.GetWindowLong(hWndAncestor, -20);

                    // WS_EX_TOPMOST, WS_EX_TOOLWINDOW
                    if (((style & 0x0008) != 0x0008) ||
                         ((style & 0x0080) != 0x0080))
                    {
                        // mouse down outside of the popup: close it
                        CloseAllPopups();

                        // Marked internal after closing, so the DialogResult block below does not
                        // run for the same click.
                        fInternal = true;
                    }
                }
            }

            if (!fInternal && DialogResult != System.Windows.Forms.DialogResult.None)
            {
                Form parentForm = GetParentForm();
                if (parentForm != null && parentForm.CanFocus)
                {
                    parentForm.Focus();
                }

                bool f = Freeze;
                Freeze = true;
                DeactivateCurrentPopupWindow();
                Freeze = f;

                ActivatePopupWindow();

            }

            // indicate that we don't want this one to be eaten
            // (but pass it down the filter chain for processing)

            return false;
        }
        /// <summary>
        /// Maps a window handle to its managed control and that control's form. It returns true for
        /// windows on this popup, on another popup of this type or on the parent form, and for the
        /// latter two it first calls DeactivatePopupWindow. A zero handle or a window with no
        /// managed control returns false.
        /// </summary>
        private bool IsInternalWindow(IntPtr hWnd) {
            bool fInternal = false;

            if (hWnd != System.IntPtr.Zero)
            {
                Form hostForm = null;

                System.Windows.Forms.Control hostControl = System.Windows.Forms.Control.FromChildHandle(hWnd);

                if (hostControl != null)
                {
                    hostForm = hostControl.FindForm();

                    if (hostForm == (System.Windows.Forms.Form)this)
                    {
                        // popup
                        fInternal = true;
                    }
                    // the window belongs to another popup or to the parent form
                    else if ((hostForm is DateListPickerPopupForm) || hostForm == GetParentForm())
                    {
                        if (hostForm != this || hostControl != (System.Windows.Forms.Control)this)
                        {
                            DeactivatePopupWindow(hostForm);
                        }
                        fInternal = true;
                    }
                }

            }
            return fInternal;
        }
    }
    /// <summary>
    /// Dock panel that turns pointer movement into a drag. A drag starts when the host has focus, a
    /// mouse button is held and the pointer has moved more than 5 pixels in Manhattan distance from
    /// the press point. The drag then continues through the virtual hooks and ends on mouse
    /// release, Escape or focus loss.
    /// </summary>
    internal class DraggablePanel : C1.Framework.DockPanel
    {

        /// <summary>
        /// Host captured at drag start so that ending the drag can reset its cursor and unsubscribe
        /// from it.
        /// </summary>
        protected C1.Framework.XView _host;
        /// <summary>
        /// Press point, in the same coordinates as later OnMouseMove events, used for the start
        /// threshold.
        /// </summary>
        protected System.Drawing.Point _ptDown;
        /// <summary>
        /// Optional timer owned by the drag; DisposeTimer releases it when the drag finishes or is
        /// cancelled.
        /// </summary>
        protected System.Windows.Forms.Timer _timer;
        /// <summary>
        /// Cursor loaded once by the static constructor and shared by every panel.
        /// </summary>
        protected static System.Windows.Forms.Cursor _dragCursor;

        private bool _drag;
        private BaseView _owner;


        /// <summary>
        /// Loads the "drag.cur" resource stream from this assembly and disposes the stream once the
        /// cursor is created.
        /// </summary>
        static DraggablePanel() {
            using (System.IO.Stream strm = C1.Framework.ResourceLoader.GetStream(typeof(DraggablePanel).Assembly, "drag.cur")) {
                _dragCursor = new Cursor(strm);
            }
        }

        /// <summary>
        /// Focusable lets the panel receive the key and focus-loss events that end a drag.
        /// </summary>
        public DraggablePanel(BaseView owner) {
            _owner = owner;
            Focusable = true;
        }
        public override void OnMouseDown(MouseEventArgs e) {
            _ptDown = new System.Drawing.Point(e.X, e.Y);
        }

        /// <summary>
        /// While dragging, each move is processed only if UpdateScrollPosition accepts it; the
        /// owner then maps the location and InterimDragToPoint runs. Otherwise a move starts the
        /// drag once past the threshold: a press at (10,10) and a move to (13,13) gives 3 + 3 = 6
        /// and starts it, while (12,12) gives 4 and does not.
        /// </summary>
        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) {
            if (Drag)
            {
                if(!UpdateScrollPosition(e))
                    return;

                System.Drawing.Point point = _owner.GetLocation(e.Location);
                InterimDragToPoint(point);
                return;
            }

            // initiate dragging
            if (this.HostControl != null && this.HostControl.Focused &&
                 Control.MouseButtons != 0 && (Math.Abs(e.X - _ptDown.X) + Math.Abs(e.Y - _ptDown.Y) > 5))
            {
                // StartDragging may leave Drag false when dragging is not allowed, so each later
                // move rechecks the threshold.
                StartDragging(e);
                return;
            }

        }
        /// <summary>
        /// Ignored unless a drag is active. A host cursor equal to Cursors.No is treated as a
        /// rejected drop and cancels the drag. Otherwise the drag state is cleared before
        /// DragToPoint receives the owner-mapped drop point.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e) {
            if (Drag == false)
            {
                return;
            }

            if (_host == null || _host.Cursor == Cursors.No)
            {
                CancelDragging();
                return;
            }

            FinishDragging();

            System.Drawing.Point point = _owner.GetLocation(e.Location);
            DragToPoint(point);
        }

        /// <summary>
        /// Also reached through the host's KeyPress subscription during a drag, so Escape cancels
        /// without a drop.
        /// </summary>
        public override void OnKeyPress(KeyPressEventArgs e) {
            if (e.KeyChar == (char)Keys.Escape)
            {
                CancelDragging();
            }
        }


        /// <summary>
        /// Losing focus ends the drag without calling DragToPoint, so no drop is applied. It also
        /// runs when no drag is active and then resets the cursor of any previously captured host.
        /// </summary>
        public override void OnLostFocus(System.EventArgs e) {
            FinishDragging();
        }

        internal bool Drag {
            get {
                return _drag;
            }
            set {
                _drag = value;
            }
        }
        /// <summary>
        /// Safe to call repeatedly, because the field is nulled after disposal.
        /// </summary>
        protected void DisposeTimer() {
			if(_timer != null) {
				_timer.Dispose();
				_timer = null;
			}
        }
        /// <summary>
        /// Hook for subclasses; called once with the owner-mapped point when a drag ends with a
        /// mouse release.
        /// </summary>
        protected virtual void DragToPoint(System.Drawing.Point point) {
        }

        /// <summary>
        /// Hook for subclasses; called on each accepted move during a drag.
        /// </summary>
        protected virtual void InterimDragToPoint(System.Drawing.Point point) {
        }

        /// <summary>
        /// Returns false when no host was captured, so the move is skipped. Otherwise it shows the
        /// drag cursor and lets the owner decide whether the current point is a valid drag
        /// position.
        /// </summary>
        protected virtual bool UpdateScrollPosition(MouseEventArgs e) {
            if (_host == null)
                return false;

            // Update dragging cursor
            _host.Cursor = _dragCursor;

            return _owner.IsDragPointValid(e, (AppElement)(object)this);
        }

        /// <summary>
        /// The host is stored before validation, so it stays set even when the drag is refused
        /// because the host is not a ScheduleView or has AllowDrag off.
        /// </summary>
        protected virtual void StartDragging(MouseEventArgs e) {
            // store reference to host to be able to use it in FinishDragging
            _host = HostControl as C1.Framework.XView;

            // validate conditions
			if(!(_host is ScheduleView) || ((ScheduleView)_host).AllowDrag == false) {
				return;
			}

            // Forwards the host's key presses to OnKeyPress for the duration of the drag;
            // FinishDragging and CancelDragging unsubscribe.
            _host.KeyPress += _host_KeyPress;

            Drag = true;

            // Set the cursor
            _host.Cursor = _dragCursor;
        }

        void _host_KeyPress(object sender, KeyPressEventArgs e) {
            OnKeyPress(e);
        }

        /// <summary>
        /// Clears the drag flag and timer, and resets the host cursor and key subscription; the
        /// host reference itself is kept.
        /// </summary>
        internal virtual void FinishDragging() {
            Drag = false;
            DisposeTimer();

            if(_host == null) {
                return;
            }

            _host.Cursor = null;

            _host.KeyPress -= _host_KeyPress;
        }

        /// <summary>
        /// Performs the same cleanup as FinishDragging and is used when the drop is abandoned.
        /// </summary>
        internal virtual void CancelDragging() {
            Drag = false;

            if (_host != null)
            {
                _host.Cursor = null;

                _host.KeyPress -= _host_KeyPress;
            }

			DisposeTimer();
        }
    }

    /// <summary>
    /// Timer that starts on construction and every 100 ms sends the current mouse position,
    /// converted to the element's host-client coordinates, to the element as a mouse move with the
    /// current buttons and zero clicks and delta. Ticks are skipped while the element has no host
    /// control.
    /// </summary>
    internal class ScrollTimer : System.Windows.Forms.Timer
    {
		private C1.Framework.Element _element;
        public ScrollTimer(C1.Framework.Element e) {
            _element = e;
            Interval = 100;
            Enabled = true;
        }
        protected override void OnTick(EventArgs e) {
            if (_element.HostControl != null) {                
                System.Drawing.Point pt = _element.HostControl.PointToClient(Control.MousePosition);
                MouseEventArgs me = new MouseEventArgs(Control.MouseButtons, 0, pt.X, pt.Y, 0);
                _element.OnMouseMove(me);
            }
        }
    }
}
