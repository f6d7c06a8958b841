/*
 * A TextBox base that adds vertical alignment and padding to the native edit control by narrowing
 * its formatting rectangle with EM_SETRECT. It also routes key presses and text changes through a
 * TextEditHelper. The ContentAlignment held in _textAlign is the combined setting: its horizontal
 * part is pushed into TextAlign, and its vertical part becomes a downward offset worked out from
 * the current line count. ApplyProperties does this layout. It is rerun when padding or alignment
 * is set, when the control becomes visible, and when a text change alters the line count.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.BrateTra.Util.BaseControls
{
    using C1.Win.BrateTra.Util;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class EditTextBoxBase : TextBox
    {
        private const int EM_SETRECT = 0x00B3;
        private const int EM_GETLINECOUNT = 0x00BA;
        private const int EM_LINEFROMCHAR = 0x00C9;

        private TextEditHelper msgr;
        /// <summary>
        /// Holds the line count used for the last layout, which each text change compares against
        /// to decide whether to lay out again.
        /// </summary>
        private int _visibleLineCount;
        private ContentAlignment _textAlign;
        /// <summary>
        /// Holds the padding in pixels kept inside the client area on each side of the text
        /// rectangle, starting at zero.
        /// </summary>
        Margins _Margins;

        public EditTextBoxBase()
        {
            msgr = new TextEditHelper(this);
            _visibleLineCount = 0;
            _Margins = new Margins(0, 0, 0, 0);
            _textAlign = ContentAlignment.TopLeft;
        }

        public Margins GetPadding()
        {
            return this._Margins;
        }

        public void SetPadding(Margins value)
        {
            this._Margins = value;
            ApplyProperties();
        }

        public ContentAlignment GetAlignment()
        {
            return this._textAlign;
        }

        public void SetAlignment(ContentAlignment value)
        {
            this._textAlign = value;
            ApplyProperties();
        }

        public string GetEditText()
        {
            return this.msgr.EditMask;
        }

        /// <summary>
        /// OnTextChanged is called so that the helper and the line-count check run with the new
        /// setting.
        /// </summary>
        public void SetEditText(string value)
        {
            this.msgr.EditMask = value; OnTextChanged(null);
        }

        public string GetRawText()
        {
            return this.msgr.EditMaskTIP;
        }

        public string GetDisplayText()
        {
            string t = this.msgr.Text;
            if (t == null) return this.Text;
            return t;
        }

        public bool HasExplicitText()
        {
            return this.msgr.Text != null;
        }

        public char GetMaskChar()
        {
            return this.msgr.PromptChar;
        }

        public void SetMaskChar(char value)
        {
            this.msgr.PromptChar = value; OnTextChanged(null);
        }

        public int GetItemLength(int code)
        {
            return msgr.GetProperty(code);
        }

        /// <summary>
        /// EM_LINEFROMCHAR returns the zero-based index of the line that holds the given character,
        /// so this gives the line of the selection start, not a character offset.
        /// </summary>
        public int GetCaretPosition()
        {
            return (int)SendMessage(EM_LINEFROMCHAR, SelectionStart);
        }

        public int GetLineCount()
        {
            return (int)SendSimpleMessage(EM_GETLINECOUNT);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Layout is redone on becoming visible, before the VisibleChanged handlers run.
            if (Visible) ApplyProperties();
            base.OnVisibleChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Tab and vertical tab are swallowed here before the helper sees them, and
            // base.OnKeyPress is not reached for them.
            if (e.KeyChar == '\t' || e.KeyChar == (char)0xb) // disallow entering tab or vertical tab.
            {
                e.Handled = true;
                return;
            }
            bool bHandled = msgr.OnKeyPress(e);
            if (bHandled)
            {
                base.OnKeyPress(e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // If the helper returns false, both the line-count check and the TextChanged event are
            // skipped.
            bool bHandled = msgr.OnTextChanged(e);
            if (!bHandled)
            {
                return;
            }
            // When the text gains or loses a line, the stored vertical offset no longer fits, so
            // the layout is redone.
            if (_visibleLineCount != GetLineCount())
            {
                ApplyProperties();
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Runs when TextAlign changes, including the change made inside ApplyProperties. It keeps
        /// the vertical part of _textAlign and takes the horizontal part from TextAlign, so TopLeft
        /// with TextAlign set to Right becomes TopRight.
        /// </summary>
        protected override void OnTextAlignChanged(EventArgs ev)
        {
            switch (_textAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left: _textAlign = ContentAlignment.TopLeft; break;
                        case HorizontalAlignment.Right: _textAlign = ContentAlignment.TopRight; break;
                        case HorizontalAlignment.Center: _textAlign = ContentAlignment.TopCenter; break;
                    }
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left: _textAlign = ContentAlignment.MiddleLeft; break;
                        case HorizontalAlignment.Right: _textAlign = ContentAlignment.MiddleRight; break;
                        case HorizontalAlignment.Center: _textAlign = ContentAlignment.MiddleCenter; break;
                    }
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left: _textAlign = ContentAlignment.BottomLeft; break;
                        case HorizontalAlignment.Right: _textAlign = ContentAlignment.BottomRight; break;
                        case HorizontalAlignment.Center: _textAlign = ContentAlignment.BottomCenter; break;
                    }
                    break;
            }
        }

        protected bool HasPendingChange()
        {
            return msgr.OverMarginMask;
        }

        private void ApplyProperties()
        {
            // Only the horizontal part goes to TextAlign; any value not matched as left or right
            // becomes Center.
            switch (_textAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    TextAlign = HorizontalAlignment.Left;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    TextAlign = HorizontalAlignment.Right;
                    break;
                default:
                    TextAlign = HorizontalAlignment.Center;
                    break;
            }

            _visibleLineCount = GetLineCount();
            NativeMethods.NativeRect textRect = new NativeMethods.NativeRect();
            // The rectangle is inset one extra pixel on the left and right beyond the padding.
            textRect.Left = _Margins.Left + 1;
            textRect.Top = _Margins.Top;
            textRect.Right = ClientRectangle.Right - _Margins.Right - 1;
            textRect.Bottom = ClientRectangle.Bottom - _Margins.Bottom;

            // Two pixels are added to the text height. With a 40 pixel tall rectangle, one line
            // and a 13 pixel font, textHeight is 15 and h is 25. Middle alignment then moves the
            // rectangle down 12 and bottom alignment down 25. When the text is at least as tall as
            // the rectangle, h is not positive and the rectangle stays at the top.
            int textHeight = _visibleLineCount * this.Font.Height + 2;
            int h = textRect.Height - textHeight;
            switch (_textAlign)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    if (h > 0) textRect.Offset(0, h);
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    if (h > 0) textRect.Offset(0, h / 2);
                    break;
            }
            NativeMethods.SendRectMessageAsync(this, EM_SETRECT, textRect);
        }

        /// <summary>
        /// These helpers run a message synchronously through this control's own WndProc instead of
        /// posting it, and they return its Result. Reading Handle creates the window if it does not
        /// exist yet.
        /// </summary>
        internal int SendSimpleMessage(int msg)
        {
            Message m = Message.Create(Handle, msg, IntPtr.Zero, IntPtr.Zero);
            WndProc(ref m);
            return (int) m.Result;
        }

        internal int SendMessage(int msg, int wFlags)
        {
            Message m = Message.Create(Handle, msg, (IntPtr)wFlags, IntPtr.Zero);
            WndProc(ref m);
            return (int)m.Result;
        }

        internal int SendMessageWithPoint(int msg, Point pt)
        {
            Message m = Message.Create(Handle, msg, IntPtr.Zero, NativeMethods.PackPoint(pt));
            WndProc(ref m);
            return (int)m.Result;
        }
    }
}
