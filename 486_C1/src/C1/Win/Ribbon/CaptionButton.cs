/*
 * Lays out, tracks state for and paints the minimize, maximize, help and close buttons of a ribbon
 * form's caption, plus the MDI child buttons and the MDI child icon shown beneath the title bar.
 * The owning form calls LayoutButton with the caption rectangle to place each button and decide
 * visibility. It calls UpdateState to map its hot and pressed button onto a visual state, and
 * DrawGlyph to paint that state at the stored offsets. Each button also serves as its own UI
 * Automation element: the explicit interface members forward focus, invoke and change events to
 * the form. FormIconButton does the same layout-then-draw sequence for the MDI child icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Util;
using C1.Win.Accessibility;
using C1.Win.Accessibility.Items;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// One caption button of a C1RibbonForm, identified by its ButtonKind; the form owns the button
    /// and decides which kind is hot or pressed.
    /// </summary>
    internal class CaptionButton : IDisposable, ISupportUia, IUiaButton, IUiaInvokeProvider
    {
        /// <summary>
        /// Button rectangle in the same coordinate space as the rect passed to LayoutButton; it is
        /// also reported to UI Automation as location and size.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// Path icon and its renderer are the fallback when the glyph set has no ready colored
        /// image; Dispose releases the renderer.
        /// </summary>
        private C1PathIcon icon;
        private PathIconRenderer renderer;
        /// <summary>
        /// Glyph kind the current icon and renderer were built for, so they are rebuilt only when
        /// the kind changes.
        /// </summary>
        private StyleGlyph glyph;
        private bool disposed;
        private bool isVisible;
        private bool isEnabled;
        private string uiaName;
        /// <summary>
        /// Offsets of the button from the layout rectangle's origin; DrawGlyph paints relative to
        /// these, not to bounds.
        /// </summary>
        private int offsetX;
        private int offsetY;
        private readonly C1RibbonForm form;
        private readonly ButtonKind kind;
        /// <summary>
        /// Last state computed by UpdateState; it selects the colors and background in DrawGlyph.
        /// </summary>
        private ButtonState state;

        /// <summary>
        /// Backing events for the explicit ISupportUia events further down, which only forward add
        /// and remove to these.
        /// </summary>
        public event EventHandler VisibleChanged2;
        public event EventHandler EnabledChanged2;
        public event EventHandler<BoundsChangedEventArgs> BoundsChanged2;
        public event EventHandler GotFocus2;
        public event EventHandler LostFocus2;

        /// <summary>
        /// With this constructor uiaName stays null, so UI Automation gets a null name.
        /// </summary>
        public CaptionButton(C1RibbonForm form, ButtonKind button)
        {
            this.form = form;
            this.kind = button;
        }

        public CaptionButton(C1RibbonForm form, ButtonKind button, string uiaName)
        {
            this.form = form;
            this.kind = button;
            this.uiaName = uiaName;
        }

        /// <summary>
        /// The setter raises VisibleChanged2 only on an actual change; setting the same value is
        /// silent.
        /// </summary>
        public bool Visible
        {
            get
            {
                return isVisible;
            }
            
            protected set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (VisibleChanged2 != null)
                        VisibleChanged2(this, EventArgs.Empty);
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return isEnabled;
            }
            
            protected set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (EnabledChanged2 != null)
                        EnabledChanged2(this, EventArgs.Empty);
                }
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            
            // The previous rectangle is captured before assignment so listeners receive both old
            // and new bounds.
            protected set
            {
                if (bounds != value)
                {
                    Rectangle rect = bounds;
                    bounds = value;
                    if (BoundsChanged2 != null)
                        BoundsChanged2(this, new BoundsChangedEventArgs(rect, bounds));
                }
            }
        }

        public int OffsetX
        {
            get { return offsetX; }
            protected set { offsetX = value; }
        }

        public int OffsetY
        {
            get { return offsetY; }
            protected set { offsetY = value; }
        }

        protected PathIconRenderer Renderer
        {
            get { return renderer; }
            set { renderer = value; }
        }

        protected C1PathIcon Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        protected StyleGlyph Glyph
        {
            get { return glyph; }
            set { glyph = value; }
        }

        internal void RaiseGotFocus()
        {
            if (GotFocus2 != null)
                GotFocus2(this, EventArgs.Empty);
        }

        internal void RaiseLostFocus()
        {
            if (LostFocus2 != null)
                LostFocus2(this, EventArgs.Empty);
        }

        /// <summary>
        /// Derives the visual state from the form's hot and pressed caption button and returns true
        /// when it differs from the previous state, which tells the caller to repaint. A hidden
        /// button keeps its state and reports no change.
        /// </summary>
        internal bool UpdateState()
        {
            if (!Visible)
                return false;
            // The previous state is kept only to compare at the end; the checks below run in
            // priority order. Disabled wins, then pressed-and-hot on this button, then hot while
            // no button is pressed, then an inactive form. If this button is pressed but the
            // pointer has left it, it falls back to Normal, or to Inactive on an inactive form.
            ButtonState state = State;
            State = ButtonState.Normal;
            if (!Enabled)
                State = ButtonState.Inactive;
            else if (Form.PressedCaptionButton == Kind && Form.HotCaptionButton == Kind)
                State = ButtonState.Pressed;
            else if (Form.PressedCaptionButton == ButtonKind.None && Form.HotCaptionButton == Kind)
                State = ButtonState.Hot;
            else if (!Form.IsActive)
                State = ButtonState.Inactive;
            return state != State;
        }

        /// <summary>
        /// Places the button inside rect, records its offsets and bounds, and decides visibility
        /// and enabled state from the form's box settings. Returns true when Visible or Enabled
        /// ends up different from before the call.
        /// </summary>
        internal virtual bool LayoutButton(Rectangle rect)
        {
            int l, t;
            // The title bar offset serves as both the horizontal inset from the edge and the
            // starting vertical inset.
            l = t = Form.GetTitleBarOffset();
            StyleConstSet constSet = Form.RibbonStyle.ConstSet;
            // A maximized form drops the extra vertical button offset, so the buttons sit higher.
            if (Form.CurrentWindowState != FormWindowState.Maximized)
                t += Form.LogicalToDeviceUnits(constSet[StyleConst.FormButtonOffsetY]);
            int w = Form.LogicalToDeviceUnits(constSet[StyleConst.FormButtonWidth]);
            int h = Form.LogicalToDeviceUnits(constSet[StyleConst.FormButtonHeight]);
            t = rect.Y + t;
            if (!Form.IsRightToLeftLayout)
            {
                // Buttons are placed right to left from the far edge. For example, with rect.X 0,
                // width 1000, offset 4 and w 46: Close goes at 950, Maximize at 904, Minimize at
                // 858.
                l = rect.X + rect.Width - l;
                switch (Kind)
                {
                    // Help uses the Maximize slot; it is shown only when neither minimize nor
                    // maximize box is enabled, so the two never overlap.
                    case ButtonKind.Help:
                        l -= w * 2;
                        break;
                    case ButtonKind.Minimize:
                        l -= w * 3;
                        break;
                    case ButtonKind.Maximize:
                        l -= w * 2;
                        break;
                    case ButtonKind.Close:
                        l -= w;
                        break;
                }
            }
            else
            {
                // In right-to-left layout Close has no case, so it stays at the near edge and the
                // others step away from it. With offset 4 and w 46: Close at 4, Maximize at 50,
                // Minimize at 96.
                l = rect.X + l;
                switch (Kind)
                {
                    case ButtonKind.Help:
                        l += w;
                        break;
                    case ButtonKind.Minimize:
                        l += w * 2;
                        break;
                    case ButtonKind.Maximize:
                        l += w;
                        break;
                }
            }
            // The offsets are relative to rect's origin, so DrawGlyph can paint into a surface
            // whose origin is rect.
            OffsetX = l - rect.X;
            OffsetY = t - rect.Y;
            Bounds = new Rectangle(l, t, w, h);

            // The previous values are saved before both are reset to false, so the return value
            // compares the final result with the state before layout.
            bool visible = Visible, enabled = Enabled;
            Visible = false;
            Enabled = false;
            switch (Kind)
            {
                case ButtonKind.Help:
                    // The cast reaches the base Form's HelpButton property.
                    if (((System.Windows.Forms.Form)Form).HelpButton && !Form.MinimizeBox && !Form.MaximizeBox)
                    {
                        Visible = true;
                        Enabled = true;
                    }
                    break;
                // If only one of the minimize and maximize boxes is enabled, both buttons are
                // still shown, with the unavailable one disabled.
                case ButtonKind.Minimize:
                    if (Form.MinimizeBox)
                    {
                        Visible = true;
                        Enabled = true;
                    }
                    else if (Form.MaximizeBox)
                    {
                        Visible = true;
                        Enabled = false;
                    }
                    break;
                case ButtonKind.Maximize:
                    if (Form.MaximizeBox)
                    {
                        Visible = true;
                        Enabled = true;
                    }
                    else if (Form.MinimizeBox)
                    {
                        Visible = true;
                        Enabled = false;
                    }
                    break;
                // Close is always shown; whether it can be clicked comes from the form.
                case ButtonKind.Close:
                    Visible = true;
                    Enabled = Form.IsCloseAllowed;
                    break;
            }
            // Without a control box every caption button is hidden, overriding the choices above.
            if (!Form.ShowsControlBox)
                Visible = false;
            return Visible != visible || Enabled != enabled;
        }

        /// <summary>
        /// Paints the background and glyph for the current state, shifted by dx and dy. Nothing is
        /// drawn for a hidden button.
        /// </summary>
        internal virtual void DrawGlyph(Graphics g, int dx, int dy)
        {
            if (!Visible)
                return;
            StyleGlyph glyphStyle = StyleGlyph.None;
            // Minimize on a minimized window and Maximize on a maximized window both show the
            // restore glyph instead of their own.
            if (Kind == ButtonKind.Close)
                glyphStyle = StyleGlyph.CloseButton;
            else if (Kind == ButtonKind.Minimize && Form.CurrentWindowState == FormWindowState.Minimized || Kind == ButtonKind.Maximize && Form.CurrentWindowState == FormWindowState.Maximized)
                glyphStyle = StyleGlyph.RestoreButton;
            else if (Kind == ButtonKind.Minimize)
                glyphStyle = StyleGlyph.MinimizeButton;
            else if (Kind == ButtonKind.Maximize)
                glyphStyle = StyleGlyph.MaximizeButton;
            else if (Kind == ButtonKind.Help)
                glyphStyle = StyleGlyph.HelpButton;

            Color textColor = Color.Empty;
            IBrushProvider bgBrush = null;
            RibbonStyle style = Form.RibbonStyle;
            // Normal uses the plain glyph color with no background. Hot and Pressed add a
            // background brush, with separate colors for Close. Hot also depends on whether the
            // form is active or in design mode.
            switch (State)
            {
                case ButtonState.Normal:
                    textColor = style.ColorSet[StyleColor.FormActiveGlyph];
                    break;
                case ButtonState.Hot:
                    if (Kind == ButtonKind.Close)
                    {
                        textColor = style.ColorSet[Form.IsActiveOrDesign ? StyleColor.FormActiveGlyphCloseButton : StyleColor.FormInactiveGlyphCloseButton];
                        bgBrush = style.BrushSet.GetBrushProvider(Form.IsActiveOrDesign ? StyleBrush.FormActiveCloseButton : StyleBrush.FormInactiveCloseButton);
                    }
                    else
                    {
                        textColor = style.ColorSet[Form.IsActiveOrDesign ? StyleColor.FormActiveGlyphButton : StyleColor.FormInactiveGlyphButton];
                        bgBrush = style.BrushSet.GetBrushProvider(Form.IsActiveOrDesign ? StyleBrush.FormActiveButton : StyleBrush.FormInactiveButton);
                    }
                    break;
                // Inactive covers both an inactive form and a disabled button; Enabled decides
                // which glyph color is used.
                case ButtonState.Inactive:
                    textColor = style.ColorSet[Enabled ? StyleColor.FormEnabledGlyphButton : StyleColor.FormDisabledGlyphButton];
                    break;
                case ButtonState.Pressed:
                    if (Kind == ButtonKind.Close)
                    {
                        textColor = style.ColorSet[StyleColor.FormPressedCloseButton];
                        bgBrush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
                    }
                    else
                    {
                        textColor = style.ColorSet[StyleColor.FormPressedGlyph];
                        bgBrush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
                    }
                    break;
            }
            // Under right-to-left layout the horizontal shift is mirrored. For example, with
            // OffsetX 950 and dx 10 the button is drawn at 940 normally and at 960 in
            // right-to-left layout.
            if (Form.IsRightToLeftLayout)
                dx = -dx;
            Rectangle btnRect = new Rectangle(OffsetX - dx, OffsetY - dy, bounds.Width, bounds.Height);
            if (bgBrush != null)
            {
                // The brush provider may return a new brush per call; it is disposed only when the
                // provider says so.
                Brush b = bgBrush.GetBrush(btnRect);
                if (b != null)
                {
                    g.FillRectangle(b, btnRect);
                    if (bgBrush.DisposeBrushAfterUse)
                        b.Dispose();
                }
            }

            // A pre-colored image from the glyph set is preferred; the path icon renderer is used
            // only when none is available.
            Image img = style.GlyphSet.GetColored(glyphStyle, textColor, Form.IsRightToLeftLayout);
            if (img == null)
            {
                // The icon and renderer are rebuilt only when the glyph kind changes; the previous
                // renderer is disposed first.
                if (glyph != glyphStyle)
                {
                    glyph = glyphStyle;
                    icon = style.GlyphSet.CreateIcon(glyphStyle);
                    renderer?.Dispose();
                    // The renderer is built at 96 dpi; on every paint DeviceDpi is then set to the
                    // form's current dpi, along with color and direction.
                    renderer = new PathIconRenderer(icon, 96);
                }
                renderer.Color = textColor;
                renderer.DeviceDpi = Form.DeviceDpi;
                renderer.RightToLeft = Form.RightToLeftLayout && Form.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
                // The icon size is scaled to device units, and the image is centered in the
                // button. For example, a 16-pixel icon in a 46-pixel button starts 15 pixels in;
                // integer division drops the odd pixel.
                Size s = Form.LogicalToDeviceUnits(icon.Size);
                if (renderer != null)
                {
                    img = renderer.GetImage();
                    if (img != null)
                    {
                        g.DrawImage(img, (btnRect.Width - s.Width) / 2 + btnRect.X, (btnRect.Height - s.Height) / 2 + btnRect.Y, s.Width, s.Height);
                    }
                }
            }
            else
            {
                // Images from the glyph set use the size the set reports, centered the same way.
                Size s = style.GlyphSet.GetSize(glyphStyle);
                g.DrawImage(img, (btnRect.Width - s.Width) / 2 + btnRect.X, (btnRect.Height - s.Height) / 2 + btnRect.Y, s.Width, s.Height);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: the disposed flag makes repeated calls harmless, and only the
        /// path icon renderer is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
                renderer?.Dispose();
            disposed = true;
        }

        #region UIA

        protected C1RibbonForm Form
        {
            get
            {
                return form;
            }
        }

        protected ButtonKind Kind
        {
            get
            {
                return kind;
            }
        }

        protected ButtonState State
        {
            get { return state; }
            private set { state = value; }
        }

        /// <summary>
        /// Caption buttons report no accelerator key to UI Automation.
        /// </summary>
        string IUiaButton.AcceleratorKey
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A UI Automation invoke is handled as a click on this kind of button by the form.
        /// </summary>
        void IUiaInvokeProvider.Invoke()
        {
            Form.ClickCaptionButton(Kind);
        }

        /// <summary>
        /// Always reported as on screen, whatever its visibility.
        /// </summary>
        bool ISupportUia.IsOffscreen
        {
            get
            {
                return false;
            }
        }

        bool ISupportUia.Visible
        {
            get
            {
                return Visible;
            }
        }

        bool ISupportUia.Enabled
        {
            get
            {
                return Enabled;
            }
        }

        ISupportUia ISupportUia.Parent
        {
            get
            {
                return Form;
            }
        }

        /// <summary>
        /// Location and size come from bounds, so they are up to date only after LayoutButton has
        /// run.
        /// </summary>
        global::System.Drawing.Point ISupportUia.Location
        {
            get
            {
                return bounds.Location;
            }
        }

        global::System.Drawing.Size ISupportUia.Size
        {
            get
            {
                return bounds.Size;
            }
        }

        string ISupportUia.UiaName
        {
            get
            {
                return uiaName;
            }
        }

        /// <summary>
        /// The explicit UIA events share the backing events declared above, so property setters and
        /// focus raisers notify both regular and automation subscribers.
        /// </summary>
        event EventHandler ISupportUia.VisibleChanged
        {
            add
            {
                VisibleChanged2 += value;
            }

            remove
            {
                VisibleChanged2 -= value;
            }
        }

        event EventHandler ISupportUia.EnabledChanged
        {
            add
            {
                EnabledChanged2 += value;
            }

            remove
            {
                EnabledChanged2 -= value;
            }
        }

        event EventHandler<BoundsChangedEventArgs> ISupportUia.BoundsChanged
        {
            add
            {
                BoundsChanged2 += value;
            }

            remove
            {
                BoundsChanged2 -= value;
            }
        }

        event EventHandler ISupportUia.GotFocus
        {
            add
            {
                GotFocus2 += value;
            }

            remove
            {
                GotFocus2 -= value;
            }
        }

        event EventHandler ISupportUia.LostFocus
        {
            add
            {
                LostFocus2 += value;
            }

            remove
            {
                LostFocus2 -= value;
            }
        }

        /// <summary>
        /// A UI Automation focus request asks the form to activate this button kind.
        /// </summary>
        void ISupportUia.SetFocus()
        {
            Form.ActivateCaptionButton(Kind);
        }
        #endregion
    }

    /// <summary>
    /// Caption buttons for a maximized MDI child, drawn in a row beneath the form's title bar with
    /// MDI-specific width and height.
    /// </summary>
    internal class MdiCaptionButton : CaptionButton
    {
        public MdiCaptionButton(C1RibbonForm form, ButtonKind button)
            : base(form, button)
        {
        }

        public MdiCaptionButton(C1RibbonForm form, ButtonKind button, string uiaName)
            : base(form, button, uiaName)
        {
        }
        internal override bool LayoutButton(Rectangle rect)
        {
            int l, t;
            l = t = Form.GetTitleBarOffset();
            StyleConstSet constSet = Form.RibbonStyle.ConstSet;
            if (Form.CurrentWindowState != FormWindowState.Maximized)
                t += Form.LogicalToDeviceUnits(constSet[StyleConst.FormButtonOffsetY]);
            // The title height is added so the row sits below the main title bar.
            t += Form.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]);
            // Width and height come from the MDI constants, not the form button constants.
            int w = Form.LogicalToDeviceUnits(constSet[StyleConst.MdiChildButtonWidth]);
            int h = Form.LogicalToDeviceUnits(constSet[StyleConst.MdiFormTitleHeight]);
            t = rect.Y + t;

            if (!Form.IsRightToLeftLayout)
            {
                l = rect.X + rect.Width - l;
                switch (Kind)
                {
                    // Same right-to-left stepping as the form buttons. MdiClose is nearest the
                    // edge, then MdiRestore, then MdiMinimize, each one MDI button width apart.
                    case ButtonKind.MdiMinimize:
                        l -= w * 3;
                        break;
                    case ButtonKind.MdiRestore:
                        l -= w * 2;
                        break;
                    case ButtonKind.MdiClose:
                        l -= w;
                        break;
                }
            }
            else
            {
                l = rect.X + l;
                switch (Kind)
                {
                    case ButtonKind.MdiMinimize:
                        l += w * 2;
                        break;
                    case ButtonKind.MdiRestore:
                        l += w;
                        break;
                    case ButtonKind.MdiClose:
                        break;
                }
            }
            OffsetX = l - rect.X;
            OffsetY = t - rect.Y;
            Bounds = new Rectangle(l, t, w, h);

            // Like the base class, the previous values are saved and both flags are reset before
            // deciding, and the result reports any change.
            bool visible = Visible, enabled = Enabled;
            Visible = false;
            Enabled = false;
            switch (Kind)
            {
                case ButtonKind.MdiMinimize:
                    Visible = true;
                    // Requires the form to have an active MDI child; minimize is shown for it but
                    // is enabled only when that child allows minimizing.
                    if (Form.ActiveMdiChild.MinimizeBox)
                        Enabled = true;
                    break;
                case ButtonKind.MdiRestore:
                    Visible = true;
                    Enabled = true;
                    break;
                case ButtonKind.MdiClose:
                    Visible = true;
                    Enabled = true;
                    break;
            }

            // Hiding the control box also hides the MDI buttons.
            if (!Form.ShowsControlBox)
                Visible = false;
            return Visible != visible || Enabled != enabled;
        }

        internal override void DrawGlyph(Graphics g, int dx, int dy)
        {
            if (!Visible)
                return;
            // MdiRestore always shows the restore glyph, since the MDI buttons are used for a
            // maximized child; kinds not matched here keep StyleGlyph.None.
            StyleGlyph glyphStyle = StyleGlyph.None;
            if (Kind == ButtonKind.MdiClose)
                glyphStyle = StyleGlyph.CloseButton;
            if (Kind == ButtonKind.MdiRestore)
                glyphStyle = StyleGlyph.RestoreButton;
            else if (Kind == ButtonKind.MdiMinimize)
                glyphStyle = StyleGlyph.MinimizeButton;

            Color textColor = Color.Empty;
            IBrushProvider bgBrush = null;
            RibbonStyle style = Form.RibbonStyle;
            switch (State)
            {
                case ButtonState.Normal:
                    textColor = style.ColorSet[StyleColor.FormActiveGlyph];
                    break;
                case ButtonState.Hot:
                    if (Kind == ButtonKind.MdiClose)
                    {
                        textColor = style.ColorSet[Form.IsActiveOrDesign ? StyleColor.FormActiveGlyphCloseButton : StyleColor.FormInactiveGlyphCloseButton];
                        bgBrush = style.BrushSet.GetBrushProvider(Form.IsActiveOrDesign ? StyleBrush.FormActiveCloseButton : StyleBrush.FormInactiveCloseButton);
                    }
                    else
                    {
                        textColor = style.ColorSet[Form.IsActiveOrDesign ? StyleColor.FormActiveGlyphButton : StyleColor.FormInactiveGlyphButton];
                        bgBrush = style.BrushSet.GetBrushProvider(Form.IsActiveOrDesign ? StyleBrush.FormActiveButton : StyleBrush.FormInactiveButton);
                    }
                    break;
                case ButtonState.Inactive:
                    textColor = style.ColorSet[Enabled ? StyleColor.FormEnabledGlyphButton : StyleColor.FormDisabledGlyphButton];
                    break;
                case ButtonState.Pressed:
                    if (Kind == ButtonKind.MdiClose)
                    {
                        textColor = style.ColorSet[StyleColor.FormPressedCloseButton];
                        bgBrush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
                    }
                    else
                    {
                        textColor = style.ColorSet[StyleColor.FormPressedGlyph];
                        bgBrush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
                    }
                    break;
            }
            if (Form.IsRightToLeftLayout)
                dx = -dx;
            // Uses the stored offsets and the MDI bounds size; the coloring, background and
            // fallback rendering below follow the base DrawGlyph.
            Rectangle btnRect = new Rectangle(OffsetX - dx, OffsetY - dy, Bounds.Width, Bounds.Height);
            if (bgBrush != null)
            {
                Brush b = bgBrush.GetBrush(btnRect);
                if (b != null)
                {
                    g.FillRectangle(b, btnRect);
                    if (bgBrush.DisposeBrushAfterUse)
                        b.Dispose();
                }
            }

            Image img = style.GlyphSet.GetColored(glyphStyle, textColor, Form.IsRightToLeftLayout);
            if (img == null)
            {
                if (Glyph != glyphStyle)
                {
                    Glyph = glyphStyle;
                    Icon = style.GlyphSet.CreateIcon(glyphStyle);
                    Renderer?.Dispose();
                    Renderer = new PathIconRenderer(Icon, 96);
                }
                Renderer.Color = textColor;
                Renderer.DeviceDpi = Form.DeviceDpi;
                Renderer.RightToLeft = Form.RightToLeftLayout && Form.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
                Size s = Form.LogicalToDeviceUnits(Icon.Size);
                if (Renderer != null)
                {
                    img = Renderer.GetImage();
                    if (img != null)
                    {
                        g.DrawImage(img, (btnRect.Width - s.Width) / 2 + btnRect.X, (btnRect.Height - s.Height) / 2 + btnRect.Y, s.Width, s.Height);
                    }
                }
            }
            else
            {
                Size s = style.GlyphSet.GetSize(glyphStyle);
                g.DrawImage(img, (btnRect.Width - s.Width) / 2 + btnRect.X, (btnRect.Height - s.Height) / 2 + btnRect.Y, s.Width, s.Height);
            }
        }

    }

    /// <summary>
    /// Places and paints the active MDI child's icon in the MDI row beneath the form's title bar.
    /// </summary>
    internal class FormIconButton : IconLayout
    {
        public FormIconButton(C1RibbonForm form)
            : base(form)
        {
        }

        internal override bool LayoutIcon(Rectangle rect)
        {
            // The previous shown flag is kept to report whether visibility changed; IconX and
            // IconY keep old values when the icon is hidden.
            bool paintIcon = IconShown;
            IconShown = false;
            FormBorderStyle fbs = RibbonForm.FormBorderStyle;
            // The icon is shown only with a control box, ShowIcon and a full title bar, and never
            // for FixedDialog or tool window borders.
            if (RibbonForm.ShowsControlBox && RibbonForm.ShowIcon && RibbonForm.ShowsFullTitleBar
                && fbs != FormBorderStyle.FixedDialog && fbs != FormBorderStyle.FixedToolWindow && fbs != FormBorderStyle.SizableToolWindow)
            {
                IconShown = true;
                int xOffsStyle = RibbonForm.GetTitleBarOffset();
                int w, x, y;
                StyleConstSet constSet = RibbonForm.RibbonStyle.ConstSet;
                // w holds the horizontal icon offset plus the title bar offset, x holds the
                // vertical position below the title, and y holds the MDI row height.
                w = RibbonForm.LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetX]) + xOffsStyle;
                x = RibbonForm.LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetY]) + xOffsStyle + RibbonForm.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]);
                y = RibbonForm.LogicalToDeviceUnits(constSet[StyleConst.MdiFormTitleHeight]);
                // The icon is drawn 18 logical units square, scaled to device pixels.
                int j = RibbonForm.LogicalToDeviceUnits(18);
                if (!RibbonForm.IsRightToLeftLayout)
                {
                    // The bounds start at the title bar offset and reach the icon's far edge. For
                    // example, with offset 4, icon offset 6 and j 18, w is 10 and the width is 24,
                    // covering x 4 to 28 from rect.X.
                    IconBounds = new Rectangle(rect.X + xOffsStyle, rect.Y + xOffsStyle + RibbonForm.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight])
                        , w + j - xOffsStyle, y);
                    IconX = w;
                    IconY = x;
                }
                else
                {
                    // In right-to-left layout the icon is mirrored to the far edge, so IconX is
                    // measured back from rect.Width.
                    IconBounds = new Rectangle(rect.X + rect.Width - w - j, rect.Y + xOffsStyle + RibbonForm.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight])
                        , w + j - xOffsStyle, y);
                    IconX = rect.Width - w - j;
                    IconY = x;
                }
            }
            // True when the icon went from shown to hidden or back, telling the caller that layout
            // or paint is needed.
            return IconShown != paintIcon;
        }

        /// <summary>
        /// Draws the MDI child icon image at the laid-out position, scaled to 18 logical units
        /// square. It draws nothing when the icon is hidden or no image is set.
        /// </summary>
        internal override void DrawIcon(Graphics g)
        {
            if (IconShown && RibbonForm.MdiChildIconImage != null)
            {
                int J = RibbonForm.LogicalToDeviceUnits(18);
                g.DrawImage(RibbonForm.MdiChildIconImage, IconX, IconY, J, J);
            }
        }
    }
}
