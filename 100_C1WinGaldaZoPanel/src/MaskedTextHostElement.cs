/*
 * Hosts a borderless MaskedTextBox subclass for a MaskedInputElement owner and keeps the box's
 * read-only state, colors, font, direction and alignment in step with the owner and the render
 * style. The owner's enabled state and a local read-only flag combine into the box's ReadOnly, and
 * a disabled owner pushes focus off the box onto the input panel. Hot state follows focus and the
 * mouse, and each flip of it makes the owner refresh its background. The nested box forwards key
 * events to the host held in its Tag and hands certain keys and context-menu messages to the
 * surrounding view and panel.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel {
    internal class MaskedTextHostElement : ControlHostElement {
        private const Element.ElementFlags HotFlag = (Element.ElementFlags)512;
        private const Alignment RightAlignment = (Alignment)2;
        private const Alignment CenterAlignment = (Alignment)3;

        /// <summary>
        /// Eight digits give auto-size a fixed sample, so the measured width does not follow the
        /// current text.
        /// </summary>
        private static readonly string MeasureText = "00000000";

        private MaskedInputElement owner;
        private bool readOnly;

        /// <summary>
        /// The box starts hidden, borderless, without margin, tab stop or auto-size, so the host
        /// element alone sets its bounds.
        /// </summary>
        public MaskedTextHostElement(MaskedInputElement owner) : base((Style)null, new InputMaskedTextBox2()) {
            this.owner = owner;
            base.HitTestable = true;
            TextBox().Visible = false;
            TextBox().AcceptsTab = false;
            TextBox().AutoSize = false;
            TextBox().BorderStyle = BorderStyle.None;
            TextBox().Margin = Padding.Empty;
            TextBox().TabStop = false;
        }

        internal MaskedInputElement Owner() {
            return owner;
        }

        internal MaskedTextBox TextBox() {
            return (MaskedTextBox)base.Control;
        }

        internal bool IsReadOnly() {
            return readOnly;
        }

        internal void SetReadOnly(bool value) {
            // Only a real change is applied, and the box is updated only when there is no owner or
            // the owner is enabled; for a disabled owner f() keeps the box read-only through
            // !enabled || readOnly.
            if (readOnly != value) {
                readOnly = value;
                if (owner == null || owner.IsEnabled) {
                    TextBox().ReadOnly = value;
                }
            }
        }

        internal void SelectAllText() {
            TextBox().SelectAll();
        }

        internal void FocusAndSelectAll() {
            TextBox().Focus();
            TextBox().SelectAll();
        }

        /// <summary>
        /// With AutoSize the size is the sample text measured in the render style and grown by that
        /// style's Inflate; the dirty flag is cleared either way, so a non-auto-size element keeps
        /// its set size.
        /// </summary>
        public override void Layout(Graphics g) {
            if (base.IsDirty) {
                if (base.AutoSize) {
                    Style style = base.RenderStyle;
                    Rectangle bounds = Rectangle.Empty;
                    bounds.Size = base.Measure(style, g, MeasureText, -1);
                    bounds = style.Inflate(bounds);
                    base.SetSize(bounds.Size);
                }
                base.SetDirty(false);
            }
        }

        public override void UpdateControlBounds() {
            // Focus moves to the box only on the call that first gives it a parent while the owner
            // is focused.
            bool hadParent = base.Control.Parent != null;
            base.UpdateControlBounds();
            if (owner.Focused && !hadParent && base.Control.Parent != null) {
                base.Control.Focus();
            }
        }

        public override void f() {
            MaskedTextBox textBox = TextBox();
            if (owner != null && textBox != null) {
                bool enabled = owner.IsEnabled;
                // A disabled owner must not keep the caret: element focus is cleared and the panel
                // control is focused, with HandleElementFocus switched off for that call and its
                // earlier value restored afterwards.
                if (!enabled && textBox.Focused) {
                    GaldaZoPanel panel = owner.OwnerComponent().InputPanel;
                    if (panel != null) {
                        panel.Focus((Element)null);
                        bool handleFocus = panel.HandleElementFocus;
                        panel.HandleElementFocus = false;
                        ((Control)panel).Focus();
                        panel.HandleElementFocus = handleFocus;
                    }
                }
                textBox.ReadOnly = !enabled || readOnly;
                // Alpha is forced to 255 while red, green and blue are kept, so the box always
                // gets opaque colors.
                textBox.ForeColor = Color.FromArgb(255, Element.GetForeColor(this));
                textBox.BackColor = Color.FromArgb(255, Element.GetBackColor(this));
                textBox.RightToLeft = base.RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
                // SettingFont blocks re-entry into this font assignment while one is in progress.
                if (!base.SettingFont) {
                    base.SettingFont = true;
                    textBox.Font = Element.GetFont(this);
                    base.SettingFont = false;
                }
                // Any alignment other than the right and center constants gives Left.
                Alignment alignment = base.RenderStyle.HorizontalAlignment;
                if (alignment == RightAlignment) {
                    textBox.TextAlign = HorizontalAlignment.Right;
                } else if (alignment == CenterAlignment) {
                    textBox.TextAlign = HorizontalAlignment.Center;
                } else {
                    textBox.TextAlign = HorizontalAlignment.Left;
                }
            }
        }

        public override void OnGotFocus(EventArgs e) {
            // Repaints only when SetFlags reports a real change and the style defines a Hot
            // variant.
            if (!base.IsHot && base.SetFlags(HotFlag, true) && base.Style != null && base.Style.Hot != null) {
                base.Invalidate();
            }
            base.OnGotFocus(e);
        }

        public override void OnLostFocus(EventArgs e) {
            base.IsHot = base.IsPressed = false;
        }

        public override void OnMouseEnter(EventArgs e) {
            base.IsHot = true;
        }

        public override void OnMouseLeave(EventArgs e) {
            base.IsHot = false;
        }

        protected override void OnStateChanged(Element.ElementFlags oldFlags) {
            base.OnStateChanged(oldFlags);
            // Refreshes the owner only when IsHot differs from the HotFlag bit in oldFlags.
            // Example: bit set before and IsHot now false gives false ^ true, so the owner
            // repaints its background.
            if (base.IsHot ^ ((oldFlags & HotFlag) == HotFlag)) {
                owner.RefreshBackground();
            }
        }

        /// <summary>
        /// This class extends the MaskedTextBox.
        /// </summary>
        private class InputMaskedTextBox2 : MaskedTextBox {
            private const int WM_CONTEXTMENU = 0x007B;

            /// <summary>
            /// While the parent view handles element focus, the view decides for these four keys
            /// whether the box takes them as input; other keys and parents use the MaskedTextBox
            /// rule.
            /// </summary>
            protected override bool IsInputKey(Keys keyData) {
                XView view = this.Parent as XView;
                if (view != null && view.HandleElementFocus) {
                    switch (keyData) {
                    case Keys.Tab:
                    case Keys.Return:
                    case Keys.Escape:
                    case Keys.Shift | Keys.Tab:
                        return view.IsInputKey(this, keyData);
                    }
                }
                return base.IsInputKey(keyData);
            }

            protected override void OnKeyDown(KeyEventArgs e) {
                // The host sees the key before the base raises KeyDown; forwarding happens only
                // when Tag holds the host.
                MaskedTextHostElement host = this.Tag as MaskedTextHostElement;
                if (host != null) {
                    host.OnKeyDown(e);
                }
                // Suppressing Tab and Shift+Tab means no KeyPress follows and no tab character is
                // typed.
                if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Shift | Keys.Tab)) {
                    e.SuppressKeyPress = true;
                }
                base.OnKeyDown(e);
            }

            protected override void OnKeyPress(KeyPressEventArgs e) {
                MaskedTextHostElement host = this.Tag as MaskedTextHostElement;
                if (host != null) {
                    host.OnKeyPress(e);
                }
                base.OnKeyPress(e);
            }

            protected override void OnKeyUp(KeyEventArgs e) {
                MaskedTextHostElement host = this.Tag as MaskedTextHostElement;
                if (host != null) {
                    host.OnKeyUp(e);
                }
                base.OnKeyUp(e);
            }

            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            protected override void WndProc(ref Message m) {
                // If HandleContextMenu returns false, the message still reaches the base
                // procedure, so the box's default handling runs.
                if (m.Msg != WM_CONTEXTMENU || !HandleContextMenu(unchecked((uint)m.LParam.ToInt64()))) {
                    base.WndProc(ref m);
                }
            }

            private bool HandleContextMenu(uint lParam) {
                MaskedTextHostElement host = this.Tag as MaskedTextHostElement;
                if (host != null) {
                    InputComponent component = host.Owner().OwnerComponent();
                    GaldaZoPanel panel = component.InputPanel;
                    if (panel != null) {
                        // Low and high words are cast to short so negative screen coordinates
                        // survive. Example: 0x0064FFF6 gives x = -10, y = 100; 0xFFFFFFFF gives x
                        // = y = -1.
                        int x = (short)(lParam & 0xFFFF);
                        int y = (short)(lParam >> 16);
                        return panel.ShowContextMenu(component, x, y);
                    }
                }
                return false;
            }
        }
    }
}
