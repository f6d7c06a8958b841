#if TBMASK
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.BrateTra.Util.BaseControls
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class MaskedTextBox : TextBox
    {
        private InputMask _mask;
        private ContentAlignment _align;
        private Margins _margins;
        private int _lastLineCount;

        public MaskedTextBox()
        {
            _mask = new InputMask(this);
            _lastLineCount = 0;
            _margins = new Margins(0, 0, 0, 0);
            _align = ContentAlignment.TopLeft;
        }

        public Margins Margins
        {
            get
            {
                return _margins;
            }
            set
            {
                _margins = value;
                UpdateAlignment();
            }
        }

        public ContentAlignment ContentAlignment
        {
            get
            {
                return _align;
            }
            set
            {
                _align = value;
                UpdateAlignment();
            }
        }

        public string Mask
        {
            get
            {
                return _mask.Mask;
            }
            set
            {
                _mask.Mask = value;
                OnTextChanged(null);
            }
        }

        public string Content
        {
            get
            {
                return _mask.GetContent();
            }
        }

        public string GetValidContent()
        {
            string content = _mask.GetValidContent();
            if (content != null)
            {
                return content;
            }
            return Text;
        }

        public bool IsValid()
        {
            return _mask.GetValidContent() != null;
        }

        public char PlaceHolder
        {
            get
            {
                return _mask.PlaceHolder;
            }
            set
            {
                _mask.PlaceHolder = value;
                OnTextChanged(null);
            }
        }

        public int EditPosition(int index)
        {
            return _mask.EditPosition(index);
        }

        public int CurrentLine
        {
            get
            {
                return SendMessage(201, SelectionStart);
            }
        }

        public int LineCount
        {
            get
            {
                return SendMessage(186);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                UpdateAlignment();
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == '\t' || e.KeyChar == 11)
            {
                e.Handled = true;
                return;
            }
            if (_mask.OnKeyPress(e))
            {
                base.OnKeyPress(e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_mask.OnTextChanged(e))
            {
                return;
            }
            if (_lastLineCount != LineCount)
            {
                UpdateAlignment();
            }
            base.OnTextChanged(e);
        }

        protected override void OnTextAlignChanged(EventArgs e)
        {
            switch (_align)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                {
                    HorizontalAlignment align = TextAlign;
                    switch (align)
                    {
                        case HorizontalAlignment.Left:
                            _align = ContentAlignment.TopLeft;
                            return;
                        case HorizontalAlignment.Right:
                            _align = ContentAlignment.TopRight;
                            return;
                        case HorizontalAlignment.Center:
                            _align = ContentAlignment.TopCenter;
                            return;
                    }
                    break;
                }
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                {
                    HorizontalAlignment align = TextAlign;
                    switch (align)
                    {
                        case HorizontalAlignment.Left:
                            _align = ContentAlignment.MiddleLeft;
                            return;
                        case HorizontalAlignment.Right:
                            _align = ContentAlignment.MiddleRight;
                            return;
                        case HorizontalAlignment.Center:
                            _align = ContentAlignment.MiddleCenter;
                            return;
                    }
                    break;
                }
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                {
                    HorizontalAlignment align = TextAlign;
                    switch (align)
                    {
                        case HorizontalAlignment.Left:
                            _align = ContentAlignment.BottomLeft;
                            return;
                        case HorizontalAlignment.Right:
                            _align = ContentAlignment.BottomRight;
                            return;
                        case HorizontalAlignment.Center:
                            _align = ContentAlignment.BottomCenter;
                            break;
                    }
                    break;
                }
                default:
                    return;
            }
        }

        protected bool IsUpdating()
        {
            return _mask.IsUpdating();
        }

        private void UpdateAlignment()
        {
            switch (_align)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    TextAlign = HorizontalAlignment.Left;
                    break;
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    TextAlign = HorizontalAlignment.Right;
                    break;
                default:
                    TextAlign = HorizontalAlignment.Center;
                    break;
            }
            _lastLineCount = LineCount;
            Win32.RECT rectangle = new Win32.RECT();
            rectangle.left = _margins.Left + 1;
            rectangle.top = _margins.Top;
            rectangle.right = ClientRectangle.Right - _margins.Right - 1;
            rectangle.bottom = ClientRectangle.Bottom - _margins.Bottom;
            int txthei = (_lastLineCount * Font.Height) + 2;
            int freeSpace = rectangle.height - txthei;
            switch (_align)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    if (freeSpace > 0)
                    {
                        rectangle.Offset(0, freeSpace);
                    }
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    if (freeSpace > 0)
                    {
                        rectangle.Offset(0, freeSpace / 2);
                    }
                    break;
            }
            Win32.SendMessage(this, 179, rectangle);
        }

        internal int SendMessage(int msg)
        {
            Message m = Message.Create(Handle, msg, (System.IntPtr)0, (System.IntPtr)0);
            WndProc(ref m);
            return (int)m.Result;
        }

        internal int SendMessage(int msg, int wParam)
        {
            Message m = Message.Create(Handle, msg, (System.IntPtr)wParam, (System.IntPtr)0);
            WndProc(ref m);
            return (int)m.Result;
        }

        internal int SendMessage(int msg, Point pt)
        {
            Message m = Message.Create(Handle, msg, (System.IntPtr)0, Win32.IntPtrFromPoint(pt));
            WndProc(ref m);
            return (int)m.Result;
        }
    }
}
#endif
