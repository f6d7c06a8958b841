/*
 * Text box element for input components. It hosts a TextBox subclass whose window procedure sends
 * context-menu requests to the GaldaZoPanel and, for numeric boxes, takes over clipboard commands.
 * Read-only state is stored and merged with the owner's enabled state each time ApplyStyle runs,
 * which also syncs colors, font, direction and alignment. Layout sizes the element from a fixed
 * sample string rather than the current text. Focus and hover changes drive the hot flag, which is
 * reported back to an owning XInputTextBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    #region ** InputTextBoxElement
    internal class InputTextBoxElement : TextBoxElement
    {
        /// <summary>
        /// TextBox that intercepts selected window messages. Each handler returns true when it has
        /// fully handled its message, and WndProc then returns without default processing.
        /// </summary>
        private class TextBoxWithTabHandlingAndCustomCopyPaste : TextBoxWithTabHandling
        {
            private XInputElement Owner
            {
                get
                {
                    // Relies on the control's Tag holding the owning InputTextBoxElement.
                    // Otherwise Owner is null, every handler returns false, and default behavior
                    // runs.
                    InputTextBoxElement owner = this.Tag as InputTextBoxElement;
                    return owner == null ? null : owner._owner;
                }
            }

            private bool HandleContextMenu(uint xy)
            {
                XInputElement owner = this.Owner;

                if (owner != null)
                {
                    InputComponent inputComponent = owner.InputComponent;
                    GaldaZoPanel panel = inputComponent.InputPanel;

                    if (panel != null)
                    {
                        // The packed position holds x in the low 16 bits and y in the high 16
                        // bits. Casting to short keeps the sign, so xy = 0xFFFF0010 yields x = 16
                        // and y = -1.
                        int x = unchecked((short)(xy & 0xFFFF));
                        int y = unchecked((short)(xy >> 16));

                        // The panel reports whether it consumed the request. If it did not, the
                        // message falls through to default processing.
                        return panel.HandleContextMenu(inputComponent, x, y);
                    }
                }
                return false;
            }

            private bool HandlePaste()
            {
                // Paste, clear and cut are taken over only for editable numeric boxes, which then
                // apply them through their own methods. Other owners keep the standard TextBox
                // behavior.
                XInputNumericBox inputNumBox = this.Owner as XInputNumericBox;
                if (inputNumBox != null && !inputNumBox.ReadOnly)
                {
                    inputNumBox.Paste();
                    return true;
                }

                return false;
            }

            private bool HandleClear()
            {
                XInputNumericBox inputNumBox = this.Owner as XInputNumericBox;
                if (inputNumBox != null && !inputNumBox.ReadOnly)
                {
                    inputNumBox.ClearSelection();
                    return true;
                }
                return false;
            }

            private bool HandleCut()
            {
                XInputNumericBox inputNumBox = this.Owner as XInputNumericBox;
                if (inputNumBox != null && !inputNumBox.ReadOnly)
                {
                    // Cut is done as copy then clear, in that order, so the selection still exists
                    // when it is copied.
                    inputNumBox.CopySelection();
                    inputNumBox.ClearSelection();
                    return true;
                }
                return false;
            }

            private bool HandleCopy()
            {
                // Copy has no read-only check, so text can be copied out of a read-only numeric
                // box.
                XInputNumericBox inputNumBox = this.Owner as XInputNumericBox;
                if (inputNumBox != null)
                {
                    inputNumBox.CopySelection();
                    return true;
                }
                return false;
            }

            [System.Security.Permissions.SecurityPermission(
                 System.Security.Permissions.SecurityAction.LinkDemand,
                 Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case 0x007B:
                        // Returning here skips base.WndProc, so the control's own handling of a
                        // consumed message is suppressed. LParam is narrowed to 32 bits before the
                        // coordinates are unpacked.
                        if (HandleContextMenu(unchecked((uint)m.LParam.ToInt64()))) return;
                        break;

                    case 0x0302:
                        if (HandlePaste()) return;
                        break;

                    case 0x0303:
                        if (HandleClear()) return;
                        break;

                    case 0x0300:
                        if (HandleCut()) return;
                        break;

                    case 0x0301:
                        if (HandleCopy()) return;
                        break;
                }

                base.WndProc(ref m);
            }
        }

        private XInputElement _owner;
        /// <summary>
        /// Never null, because the setter maps null to an empty string.
        /// </summary>
        private string _cueBanner = string.Empty;
        /// <summary>
        /// Holds the read-only value requested by callers. The TextBox reflects it only while the
        /// owner is enabled.
        /// </summary>
        private bool _deferredReadOnly;
        /// <summary>
        /// Sample string whose measured size, eight digit widths, sets the auto size of the box.
        /// </summary>
        private static readonly string _measuringString = "00000000";

        internal InputTextBoxElement(XInputElement owner)
        {
            _owner = owner;
            HitTestable = true;
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new TextBoxWithTabHandlingAndCustomCopyPaste();
        }

        internal string CueBanner
        {
            get
            {
                return _cueBanner;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (_cueBanner != value)
                {
                    _cueBanner = value;

                    // The value is pushed only when the control is the tab-handling TextBox type.
                    // The stored value is kept either way.
                    TextBoxWithTabHandling tb = Control as TextBoxWithTabHandling;
                    if (tb != null)
                    {
                        tb.CueBanner = this.CueBanner;
                    }
                }
            }
        }

        internal bool ReadOnly
        {
            get
            {
                return _deferredReadOnly;
            }
            set
            {
                if (_deferredReadOnly != value)
                {
                    _deferredReadOnly = value;

                    // While the owner is disabled, the TextBox stays read-only. ApplyStyle applies
                    // the stored value once the owner is enabled again.
                    if (_owner == null || _owner.IsEnabled)
                    {
                        TextBox.ReadOnly = value;
                    }
                }
            }
        }

        internal InitialSelection InitialSelection { get; set; }

        internal void SelectAll()
        {
            if (this.Visible)
            {
                TextBox.SelectAll();
            }
        }

        public void UpdateSelection()
        {
            // Does nothing without a usable, visible control with a created handle, or when the
            // text is empty, since there is nothing to place a caret in.
            if (TextBox != null && !TextBox.IsDisposed && TextBox.Visible && TextBox.IsHandleCreated && !string.IsNullOrEmpty(TextBox.Text))
            {
                switch (InitialSelection)
                {
                    case InitialSelection.SelectAll:
                        TextBox.SelectAll();
                        break;

                    case InitialSelection.SelectionStart:
                        // Collapses any existing selection to its start point.
                        TextBox.Select((TextBox.SelectionStart > 0 ? TextBox.SelectionStart : 0), 0);
                        break;

                    case InitialSelection.CaretAtStart:
                        // With right-to-left text the two ends are swapped. CaretAtStart places
                        // the caret after the last character, and CaretAtEnd places it before the
                        // first.
                        if (TextBox.RightToLeft != System.Windows.Forms.RightToLeft.Yes)
                            TextBox.Select(0, 0);
                        else
                            TextBox.Select(this.Text.Length, 0);
                        break;

                    case InitialSelection.CaretAtEnd:
                        if (TextBox.RightToLeft != System.Windows.Forms.RightToLeft.Yes)
                            TextBox.Select(this.Text.Length, 0);
                        else
                            TextBox.Select(0, 0);
                        break;
                }

                // Multiline boxes are scrolled so the newly placed caret is visible. SelectAll
                // leaves the scroll position alone.
                if (TextBox.Multiline && InitialSelection != InitialSelection.SelectAll)
                {
                    TextBox.ScrollToCaret();
                }
            }
        }

        public override void Layout(Graphics g)
        {
            // Measuring happens only while the element is dirty. Clearing the flag at the end
            // makes later layout passes do nothing until something marks the element dirty again.
            if (IsDirty)
            {
                if (this.AutoSize)
                {
                    Style style = this.RenderStyle;

                    System.Drawing.Rectangle r = Rectangle.Empty;
                    // The size fits the sample string, not the actual text, and is then inflated
                    // by the render style. The box therefore keeps the same width whatever is
                    // typed.
                    r.Size = base.Measure(style, g, _measuringString, -1);
                    r = style.Inflate(r);

                    base.SetSize(r.Size);
                }

                SetDirty(false);
            }
        }

        public override void UpdateControlBounds()
        {
            // Captured before the base call to detect the moment the control first gets a parent.
            // If the owner already has focus at that moment, focus is handed to the new control.
            bool parented = Control.Parent != null;
            base.UpdateControlBounds();

            if (_owner.Focused && !parented && Control.Parent != null)
                Control.Focus();
        }

        public override void ApplyStyle()
        {
            TextBox txtBox = this.TextBox;
            if (_owner != null && txtBox != null)
            {
                bool enabled = _owner.IsEnabled;

                // move current focus to the input view
                if (!enabled && txtBox.Focused)
                {
                    GaldaZoPanel panel = _owner.InputComponent.InputPanel;
                    if (panel != null)
                    {
                        panel.Focus(null);
                        bool saved = panel.HandleElementFocus;
                        panel.HandleElementFocus = false;
                        panel.Focus();
                        panel.HandleElementFocus = saved;
                    }
                }

                // A disabled owner forces read-only regardless of the stored value.
                txtBox.ReadOnly = !enabled || _deferredReadOnly;
                // Alpha is forced to 255 so the control always receives opaque colors.
                txtBox.ForeColor = Color.FromArgb(255, GetForeColor(this, false));
                txtBox.BackColor = Color.FromArgb(255, GetBackColor(this));
                txtBox.RightToLeft = this.RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;

                // SettingFont guards against re-entry when assigning the font leads back into
                // ApplyStyle.
                if (!SettingFont)
                {
                    SettingFont = true;
                    txtBox.Font = GetFont(this);
                    SettingFont = false;
                }
                UpdateAlignment();
            }
        }

        public override void OnGotFocus(EventArgs e)
        {
            // Sets the hot flag directly, and repaints only when the flag changed and the style
            // defines a hot look.
            if (!IsHot && SetFlags(ElementFlags.Hot, true) && Style != null && Style.Hot != null)
                Invalidate();

            base.OnGotFocus(e);
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            // Losing focus clears both the hot and pressed states.
            IsHot = IsPressed = false;
        }

        public override void OnMouseEnter(System.EventArgs e)
        {
            IsHot = true;
        }

        public override void OnMouseLeave(System.EventArgs e)
        {
            IsHot = false;
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            // Each check compares the current state with the matching bit of the old flags, so
            // work happens only on an actual change. Hot changes are forwarded only when the owner
            // is an XInputTextBox.
            if (Enabled != ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
            {
                Invalidate();
            }

            if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
            {
                XInputTextBox inputTextBox = _owner as XInputTextBox;
                if (inputTextBox != null)
                    inputTextBox.OnHotChanged();
            }
        }
    }
    #endregion
}
