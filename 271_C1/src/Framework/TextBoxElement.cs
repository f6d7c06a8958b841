/*
 * Hosts a WinForms TextBox as an element. Its TextBox subclass routes Tab, Return and Escape
 * through the hosting XView when that view handles element focus, forwards key events to the
 * owning element through the control's Tag, and paints grey cue text over an empty, unfocused box.
 * Style settings map onto the control's text alignment, word wrap and multiline flags. Vertical
 * centering or bottom alignment is emulated by moving the edit control's formatting rectangle
 * according to the current line count, and is redone when a text change alters that count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    /// <summary>
    /// Represents a textbox element.
    /// </summary>
    public class TextBoxElement : ControlHostElement
    {
        /// <summary>
        /// Line count at the last vertical alignment; OnTextChanged compares it with the current
        /// count to decide whether to re-align.
        /// </summary>
        private int _lineCount;

        protected class TextBoxWithTabHandling : TextBox
        {
            public string CueBanner { get; set; }
            /// <summary>
            /// Returning true keeps a key in the text box. For Tab and Return when the box does not
            /// accept them, and always for Escape, the XView decides, so these keys can drive
            /// navigation. Ctrl+Return stays in multiline boxes.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                XView xview = this.Parent as XView;
                if (xview != null && xview.HandleElementFocus)
                {
                    switch (keyData)
                    {
                        case Keys.Tab:
                        case Keys.Shift | Keys.Tab:
                            if (!AcceptsTab)
                                return xview.IsInputKey(this, keyData);
                            break;
                        case Keys.Return:
                            if (!AcceptsReturn)
                                return xview.IsInputKey(this, keyData);
                            break;
                        case Keys.Control | Keys.Return:
                            if (Multiline)
                                return true;
                            break;
                        case Keys.Escape:
                            return xview.IsInputKey(this, keyData);
                    }
                }
                return base.IsInputKey(keyData);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                // Forwarding happens only when Tag holds a TextBoxElement, and the element sees
                // each key before the text box does.
                TextBoxElement textBoxElement = this.Tag as TextBoxElement;
                if (textBoxElement != null)
                    textBoxElement.OnKeyDown(e);
                if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Shift | Keys.Tab))
                {
                    // SuppressKeyPress stops a tab character from being typed when the box does
                    // not accept tabs.
                    if (!AcceptsTab)
                        e.SuppressKeyPress = true;
                }
                base.OnKeyDown(e);
            }

            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                TextBoxElement textBoxElement = this.Tag as TextBoxElement;
                if (textBoxElement != null)
                    textBoxElement.OnKeyPress(e);
                base.OnKeyPress(e);
            }

            protected override void OnKeyUp(KeyEventArgs e)
            {
                TextBoxElement textBoxElement = this.Tag as TextBoxElement;
                if (textBoxElement != null)
                    textBoxElement.OnKeyUp(e);
                base.OnKeyUp(e);
            }

            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                base.WndProc(ref m);
                // The cue text is drawn after normal painting, only when the box is empty,
                // unfocused and has a cue set. A disabled box gets the Control background color.
                if (m.Msg == (int)WM.PAINT && !this.Focused && string.IsNullOrEmpty(this.Text) && !string.IsNullOrEmpty(CueBanner))
                {
                    using (Graphics g = this.CreateGraphics())
                    {
                        System.Windows.Forms.TextFormatFlags flags = System.Windows.Forms.TextFormatFlags.NoPadding;
                        if (this.Multiline)
                            flags |= System.Windows.Forms.TextFormatFlags.WordBreak;
                        System.Windows.Forms.TextRenderer.DrawText(g, CueBanner, this.Font, this.ClientRectangle, System.Drawing.SystemColors.GrayText, this.Enabled ? this.BackColor : System.Drawing.SystemColors.Control, flags);
                    }
                }
            }
        }

        public TextBoxElement(Style style, string text)
            : base(style)
        {
            // The control starts hidden, borderless and multiline; ApplyTextBoxStyle later resets
            // Multiline and AcceptsReturn from the style's WordWrap.
            Control = CreateTextBoxControl();
            TextBox.Visible = false;
            TextBox.AutoSize = false;
            TextBox.BorderStyle = BorderStyle.None;
            TextBox.Margin = Padding.Empty;
            TextBox.Multiline = true;
            TextBox.AcceptsReturn = true;
            Text = text;
        }

        public TextBoxElement(string text)
            : this(null, text)
        { }

        public TextBoxElement(Style style)
            : this(style, string.Empty)
        { }

        public TextBoxElement()
            : this(null, string.Empty)
        { }


        /// <summary>
        /// Gets or sets the text content of the element.
        /// </summary>
        public string Text
        {
            get
            {
                // Returns an empty string rather than null when no TextBox exists.
                if (TextBox == null)
                    return string.Empty;
                return TextBox.Text;
            }
            set
            {
                if (TextBox != null)
                    TextBox.Text = value;
            }
        }

        /// <summary>
        /// Retrieves the TextBox that appears in the display window.
        /// </summary>
        public TextBox TextBox
        {
            get { return Control as TextBox; }
        }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                if (AutoSize)
                {
                    // Auto size measures a run of '0' characters: MaxLength + 2 when MaxLength is
                    // between 1 and 50, otherwise text length + 2 with a floor of 8, then 2 more.
                    // With empty text and the default limit, it measures 10 zeros.
                    int maxChars = TextBox.MaxLength;
                    if (maxChars <= 0 || maxChars > 50)
                        maxChars = Math.Max(8, TextBox.Text.Length + 2);
                    Style style = RenderStyle;
                    Rectangle rect = new Rectangle(Point.Empty, Size.Empty);
                    rect.Size = Measure(style, g, new string('0', maxChars + 2), AutoWidth ? -1 : rect.Width);
                    rect = style.Inflate(rect);
                    SetSize(rect.Size);
                }
                SetDirty(false);
            }
        }

        public override void ApplyStyle()
        {
            // Styles are applied only once the control exists.
            if (TextBox != null)
            {
                base.ApplyStyle();
                ApplyTextBoxStyle();
            }
        }

#region Control creation/style/alignment
        protected virtual TextBox CreateTextBoxControl()
        {
            return new TextBoxWithTabHandling();
        }

        protected virtual void ApplyTextBoxStyle()
        {
            if (TextBox != null)
            {
                UpdateAlignment();
                bool wordWrap = RenderStyle.WordWrap;
                TextBox.WordWrap = wordWrap;
                // Multiline and AcceptsReturn follow WordWrap, so a style without word wrap gives
                // a single-line box.
                TextBox.Multiline = wordWrap;
                TextBox.AcceptsReturn = wordWrap;
            }
        }
#endregion

        /// <summary>
        /// LineCount needs the window handle, which is why the check requires IsHandleCreated.
        /// </summary>
        public override void OnTextChanged(EventArgs e)
        {
            //If the number of lines changes, update the vertical alignment.
            if (Control.IsHandleCreated && _lineCount > -1 && _lineCount != LineCount)
                UpdateAlignment();
            base.OnTextChanged(e);
        }

        protected void UpdateAlignment()
        {
            //Horizontal
            switch (RenderStyle.HorizontalAlignment)
            {
                case Alignment.Far:
                    TextBox.TextAlign = HorizontalAlignment.Right;
                    break;
                case Alignment.Center:
                    TextBox.TextAlign = HorizontalAlignment.Center;
                    break;
                default:
                    TextBox.TextAlign = HorizontalAlignment.Left;
                    break;
            }
            //Vertical
            switch (RenderStyle.VerticalAlignment)
            {
                // Center and Far move the formatting rectangle down by the unused height, all of
                // it for Far and half for Center, estimating text height as lines × font height +
                // 2. A 60-pixel box with 2 lines of a 15-pixel font gives th 32, vpos 28 and a
                // Center offset of 14.
                case Alignment.Center:
                case Alignment.Far:
                    _lineCount = LineCount;
                    Rectangle rc = TextBox.ClientRectangle;
                    int th = _lineCount * TextBox.Font.Height + 2;
                    int vpos = Math.Max(0, rc.Height - th);

                    switch (RenderStyle.VerticalAlignment)
                    {
                        case Alignment.Far:
                            rc.Offset(0, vpos);
                            break;
                        case Alignment.Center:
                            rc.Offset(0, vpos / 2);
                            break;
                        default:
                            _lineCount = -1;
                            break;
                    }
                    // EM_SETRECT changes where the edit control draws text inside its unchanged
                    // client area.
                    SendMessage(Control.Handle, EM_SETRECT, IntPtr.Zero, ref rc);
                    break;
            }
        }

        #region platform invoke wrappers
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, ref Rectangle rc);

        protected int LineCount
        {
            // Reading Control.Handle creates the window handle if it does not exist yet.
            get { return SendMessage(Control.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero); }
        }

        const int EM_CHARFROMPOS = 215;
        const int EM_LINEFROMCHAR = 201;
        const int EM_GETLINECOUNT = 186;
        const int EM_GETRECT = 178;
        const int EM_SETRECT = 179;
        #endregion

    }
}
