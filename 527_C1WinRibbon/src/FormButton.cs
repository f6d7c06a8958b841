/*
 * Models one caption button (help, minimize, maximize or close) that the ribbon form draws itself.
 * UpdateBounds places the button from the window rectangle and the style's size constants and
 * decides whether it is visible and enabled. UpdateState turns the form's hot button, pressed
 * button and caption activity into a visual state. Render paints the background and glyph from
 * what those two stored, so both run before it. Each update method reports whether what it tracks
 * changed, and a glyph renderer is cached between paints and released by Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Framework;
using System.Security.Permissions;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Subclasses override UpdateBounds and Render to place and draw buttons in another row, while
    /// the state logic and cached renderer fields stay shared.
    /// </summary>
    internal class FormButton : IDisposable
    {
        #region Constructors
        public FormButton(C1RibbonForm form, FormButtonStyle style)
        {
            Form = form;
            ButtonStyle = style;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set only by UpdateBounds; a hidden button keeps its state unchanged in UpdateState and
        /// draws nothing in Render.
        /// </summary>
        public Boolean Visible { get; protected set; }
        public Boolean Enabled { get; protected set; }

        /// <summary>
        /// Placement in the same coordinates as the window rectangle given to UpdateBounds; Render
        /// uses only its width and height.
        /// </summary>
        public Rectangle Bounds { get => _bounds; protected set => _bounds = value; }
        private Rectangle _bounds;

        /// <summary>
        /// Button origin relative to the window's top-left corner; Render draws from these, and the
        /// title layout reads DrawXOffset to find where the buttons begin.
        /// </summary>
        public Int32 DrawXOffset { get; protected set; }
        public Int32 DrawYOffset { get; protected set; }
        #endregion

        #region Protected Properties
        protected C1RibbonForm Form { get; }

        protected FormButtonStyle ButtonStyle { get; }

        /// <summary>
        /// Computed by UpdateState; Render picks the glyph color and background brush from it.
        /// </summary>
        protected FormButtonState ButtonState { get; private set; }

        /// <summary>
        /// Fallback path-icon renderer, kept across Render calls and rebuilt only when the glyph
        /// changes.
        /// </summary>
        protected PathIconRenderer Renderer
        {
            get => _renderer;
            set => _renderer = value;
        }
        private PathIconRenderer _renderer;

        protected C1PathIcon Icon
        {
            get => _icon;
            set => _icon = value;
        }
        private C1PathIcon _icon;

        protected StyleGlyph Glyph
        {
            get => _glyph;
            set => _glyph = value;
        }
        /// <summary>
        /// Glyph that the cached Icon and Renderer were built for; Render compares it with the
        /// current glyph to decide whether to rebuild them.
        /// </summary>
        private StyleGlyph _glyph;
        #endregion

        #region Internal Methods
        /// <summary>
        /// Checks run in priority order: disabled first, then pressed and hovered, then hovered
        /// while no button is held, then an inactive caption, otherwise Active. If this button is
        /// pressed but the pointer has left it, neither Pressed nor Hot applies, so it shows Active
        /// or Inactive. Returns true only when the state differs from before, so hover moves that
        /// change nothing cause no repaint.
        /// </summary>
        internal Boolean UpdateState()
        {
            // A hidden button keeps its old state and never reports a change.
            if (!this.Visible)
            {
                return false;
            }

            var oldState = this.ButtonState;

            // Need to recalulate the button state
            ButtonState = FormButtonState.Active;

            if (this.Enabled == false)
            {
                ButtonState = FormButtonState.Inactive;
            }
            else if ((this.Form.PressedButton == this.ButtonStyle) && (this.Form.HotButton == this.ButtonStyle))
            {
                ButtonState = FormButtonState.Pressed;
            }
            else if ((this.Form.PressedButton == FormButtonStyle.None) && (this.Form.HotButton == this.ButtonStyle))
            {
                ButtonState = FormButtonState.Hot;
            }
            else if (this.Form.CaptionActive == false)
            {
                ButtonState = FormButtonState.Inactive;
            }

            return (ButtonState != oldState);
        }

        /// <summary>
        /// Buttons are laid out leftward from the window's right edge minus the side border, one
        /// button width per slot: close in slot 1, maximize and help in slot 2, minimize in slot 3.
        /// For example, with X 0, width 800, side border 8 and button width 46, close starts at
        /// 746, maximize and help at 700, and minimize at 654. Help can share the maximize slot
        /// because it is shown only when both the minimize and maximize boxes are off.
        /// </summary>
        internal virtual Boolean UpdateBounds(Rectangle windowRect)
        {
            var sideBorder = this.Form.GetCustomBorder();
            var customBorder = sideBorder;

            StyleConstSet constSet = this.Form.RibbonStyle.ConstSet;

            // The extra vertical offset applies only when the window is not maximized, so
            // maximized buttons sit directly at the top border.
            if (this.Form.State != System.Windows.Forms.FormWindowState.Maximized)
            {
                customBorder += this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormButtonOffsetY]);
            }

            var width = this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormButtonWidth]);
            var height = this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormButtonHeight]);
            
            Int32 x;
            var y = windowRect.Y + customBorder;

            if (this.Form.Rtl == false)
            {
                x = windowRect.X + windowRect.Width - sideBorder;
                switch (ButtonStyle)
                {
                    case FormButtonStyle.Help:     x -= (width * 2);  break;
                    case FormButtonStyle.Minimize: x -= (width * 3);  break;
                    case FormButtonStyle.Maximize: x -= (width * 2);  break;
                    case FormButtonStyle.Close:    x -= (width * 1);  break;
                }
            }
            else
            {
                // Mirrored layout starts at the left border: with side border 8 and width 46,
                // close is at 8, maximize and help at 54, and minimize at 100.
                x = windowRect.X + sideBorder;
                switch (ButtonStyle)
                {
                    case FormButtonStyle.Help:     x += (width * 1);  break;
                    case FormButtonStyle.Minimize: x += (width * 2);  break;
                    case FormButtonStyle.Maximize: x += (width * 1);  break;
                    case FormButtonStyle.Close:    break;
                }
            }

            // set The offset
            this.DrawXOffset = x - windowRect.X;
            this.DrawYOffset = y - windowRect.Y;

            this.Bounds = new Rectangle(x, y, width, height);

            // Only changes to visibility or the enabled flag count toward the return value; moving
            // the bounds alone returns false.
            var oldV = this.Visible;
            var oldE = this.Enabled;

            // Default to disabled
            this.Visible = false;
            this.Enabled = false;

            switch (ButtonStyle)
            {
                case FormButtonStyle.Help:
                    if ((this.Form.HelpButton == true) && (this.Form.MinimizeBox == false) && (this.Form.MaximizeBox == false))
                    {
                        this.Visible = true;
                        this.Enabled = true;
                    }
                    break;
                // When only one of the minimize and maximize boxes is on, the other button is
                // still shown but disabled, so the pair appears together; when both are off, both
                // buttons are hidden.
                case FormButtonStyle.Minimize:
                    if (this.Form.MinimizeBox == true)
                    {
                        this.Visible = true;
                        this.Enabled = true;
                    }
                    else if (this.Form.MaximizeBox == true)
                    {
                        // draw the button disabled
                        this.Visible = true;
                        this.Enabled = false;
                    }
                    break;
                case FormButtonStyle.Maximize:

                    if (this.Form.MaximizeBox == true)
                    {
                        this.Visible = true;
                        this.Enabled = true;
                    }
                    else if (this.Form.MinimizeBox == true)
                    {
                        // draw the button disabled
                        this.Visible = true;
                        this.Enabled = false;
                    }

                    break;
                case FormButtonStyle.Close:
                    // Close is always shown here; only its enabled flag follows the form.
                    this.Visible = true;
                    this.Enabled = this.Form.CloseButtonEnabled;
                    break;
            }

            // Dont show the buttons if they don't want the system menu
            if(this.Form.HasSystemMenu == false)
            {
                // Without a system menu every button is hidden, but Enabled keeps the value chosen
                // above.
                this.Visible = false;
            }

            return ((this.Visible != oldV) || (this.Enabled != oldE));
        }

        /// <summary>
        /// Chooses the glyph from the button kind and window state, and chooses the color and
        /// optional background brush from ButtonState. It then draws into a rectangle built from
        /// the draw offsets minus the caller's offsets. A minimize button on a minimized window and
        /// a maximize button on a maximized window show the restore glyph.
        /// </summary>
        internal virtual void Render(Graphics g, int xOffset, int yOffset)
        {
            if (this.Visible == false)
            {
                return;
            }

            // get the glyph
            StyleGlyph glyph = StyleGlyph.None;
            if (ButtonStyle == FormButtonStyle.Close)
            {
                glyph = StyleGlyph.CloseButton;
            }
            else if ((ButtonStyle == FormButtonStyle.Minimize && this.Form.State == System.Windows.Forms.FormWindowState.Minimized)
                || (ButtonStyle == FormButtonStyle.Maximize && this.Form.State == System.Windows.Forms.FormWindowState.Maximized))
            {
                glyph = StyleGlyph.RestoreButton;
            }
            else if (ButtonStyle == FormButtonStyle.Minimize)
            {
                glyph = StyleGlyph.MinimizeButton;
            }
            else if (ButtonStyle == FormButtonStyle.Maximize)
            {
                glyph = StyleGlyph.MaximizeButton;
            }
            else if (ButtonStyle == FormButtonStyle.Help)
            {
                glyph = StyleGlyph.HelpButton;
            }

            // get the colors
            Color color = Color.Empty;
            IBrushProvider brush = null;

            RibbonStyle style = this.Form.RibbonStyle;

            // Only the Hot and Pressed states get a background brush; Active and Inactive draw
            // just the glyph. Close has its own hot and pressed colors.
            switch (ButtonState)
            {
                case FormButtonState.Active:
                    color = style.ColorSet[StyleColor.FormActiveGlyph];
                    break;

                case FormButtonState.Hot:
                    // The close button has a splended hot image
                    if (ButtonStyle == FormButtonStyle.Close)
                    {
                        color = style.ColorSet[this.Form.IsActiveFormStyle ? StyleColor.FormHotCloseButtonGlyphActive : StyleColor.FormHotCloseButtonGlyphInactive];
                        brush = style.BrushSet.GetBrushProvider(this.Form.IsActiveFormStyle ? StyleBrush.FormHotCloseButtonActive : StyleBrush.FormHotCloseButtonInactive);
                    }
                    else
                    {
                        color = style.ColorSet[this.Form.IsActiveFormStyle ? StyleColor.FormHotButtonGlyphActive : StyleColor.FormHotButtonGlyphInactive];
                        brush = style.BrushSet.GetBrushProvider(this.Form.IsActiveFormStyle ? StyleBrush.FormHotButtonActive : StyleBrush.FormHotButtonInactive);
                    }
                    break;
                case FormButtonState.Inactive:
                    color = style.ColorSet[this.Enabled ? StyleColor.FormInactiveGlyph : StyleColor.FormInactiveGlyphDisabled];
                    break;

                case FormButtonState.Pressed:
                    if (ButtonStyle == FormButtonStyle.Close)
                    {
                        color = style.ColorSet[StyleColor.FormPressedCloseButton];
                        brush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
                    }
                    else
                    {
                        color = style.ColorSet[StyleColor.FormPressedGlyph];
                        brush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
                    }
                    break;
            }

            // In mirrored layout the negation makes the caller's horizontal offset add to
            // DrawXOffset instead of subtracting from it.
            if (Form.Rtl)
            {
                xOffset = -xOffset;
            }
            var buttonRect = new Rectangle(DrawXOffset - xOffset, DrawYOffset - yOffset, Bounds.Width, Bounds.Height);

            // fill the background with a brush
            if (brush != null)
            {
                Brush b = brush.GetBrush(buttonRect);
                if (b != null)
                {
                    g.FillRectangle(b, buttonRect);
                    // The provider says whether the brush it returned should be disposed here or
                    // is kept by the provider.
                    if (brush.DisposeBrushAfterUse)
                    {
                        b.Dispose();
                    }
                }
            }

            // A prebuilt colored image is used when the glyph set has one; otherwise the glyph is
            // drawn from its path icon.
            var image = style.GlyphSet.GetColored(glyph, color, Form.Rtl);

            if (image == null)
            {
                // The icon and renderer are rebuilt only when the glyph changes, for example
                // maximize switching to restore, and the old renderer is disposed first.
                if (_glyph != glyph)
                {
                    _glyph = glyph;
                    _icon = style.GlyphSet.CreateIcon(glyph);
                    
                    ((IDisposable)_renderer)?.Dispose();
                    
                    // Created at 96 DPI; the form's DeviceDpi is assigned below on every paint.
                    _renderer = new PathIconRenderer(_icon, 96);
                }
            
                _renderer.Color = color;
                _renderer.DeviceDpi = this.Form.DeviceDpi;
                _renderer.RightToLeft = this.Form.RightToLeftLayout && this.Form.RightToLeft == RightToLeft.Yes;
                
                var glyphSize = this.Form.LogicalToDeviceUnits(_icon.Size);
                if (_renderer != null)
                {
                    image = _renderer.GetImage();
                    if (image != null)
                    {
                        // Centered in the button: a 46-wide rectangle at X 700 with a 10-wide
                        // glyph draws at (46 - 10) / 2 + 700 = 718.
                        g.DrawImage(image,
                                (buttonRect.Width - glyphSize.Width) / 2 + buttonRect.X,
                                (buttonRect.Height - glyphSize.Height) / 2 + buttonRect.Y,
                                glyphSize.Width, glyphSize.Height);
                    }
                }
            }
            else
            {
                var imgSize = style.GlyphSet.GetSize(glyph);
                g.DrawImage(image,
                                (buttonRect.Width - imgSize.Width) / 2 + buttonRect.X,
                                (buttonRect.Height - imgSize.Height) / 2 + buttonRect.Y,
                                imgSize.Width, imgSize.Height);
            }
        }
        #endregion

        bool _disposed;

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeat calls return early, and the renderer is disposed only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                ((IDisposable)_renderer)?.Dispose();
            }
            _disposed = true;
        }
    }
}
