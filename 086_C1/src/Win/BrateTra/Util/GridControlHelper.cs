// Written from its callers (ScrollableControl, AlignedTextBox, CellOverflowLabel, GridEditor, GridComboBoxEditor,
// KeyNavigator, BrateTraBase): the grid's window helpers. On Windows they call the user32 API as the grid expects;
// elsewhere (Mono, whose Windows Forms has no user32) the scroll bar state is kept here per window, messages go to
// the managed control and what only a native window can do is skipped, so the grid's own code runs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Win.BrateTra.Util
{
    internal static class GridControlHelper
    {
        internal static readonly bool IsWin32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>A window rectangle as user32 lays it out.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct LayoutRect
        {
            internal int left;
            internal int top;
            internal int right;
            internal int bottom;

            internal int GetWidth() { return right - left; }
            internal int GetHeight() { return bottom - top; }

            internal void Offset(int dx, int dy)
            {
                left += dx; right += dx;
                top += dy; bottom += dy;
            }

            internal static LayoutRect FromRectangle(Rectangle r)
            {
                LayoutRect lr;
                lr.left = r.Left; lr.top = r.Top; lr.right = r.Right; lr.bottom = r.Bottom;
                return lr;
            }

            internal static Rectangle ToRectangle(LayoutRect r)
            {
                return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
            }
        }

        internal delegate bool EnumChildCallback(IntPtr hwnd, IntPtr lParam);

        #region words and keys

        internal static int LoWord(IntPtr value) { return (short)((long)value & 0xffff); }
        internal static int HiWord(IntPtr value) { return (short)(((long)value >> 16) & 0xffff); }

        internal static IntPtr PointToLparam(Point pt)
        {
            return (IntPtr)((pt.Y << 16) | (pt.X & 0xffff));
        }

        internal static short GetKeyState(int virtualKey)
        {
            if (IsWin32)
                return NativeGetKeyState(virtualKey);
            // without user32 only the modifier keys' state is known
            switch ((Keys)virtualKey)
            {
                case Keys.ShiftKey: return (Control.ModifierKeys & Keys.Shift) != 0 ? (short)-1 : (short)0;
                case Keys.ControlKey: return (Control.ModifierKeys & Keys.Control) != 0 ? (short)-1 : (short)0;
                case Keys.Menu: return (Control.ModifierKeys & Keys.Alt) != 0 ? (short)-1 : (short)0;
                default: return 0;
            }
        }

        internal static bool IsCapsLockOn()
        {
            return Control.IsKeyLocked(Keys.CapsLock);
        }

        internal static Control GetFocusedControl()
        {
            if (IsWin32)
                return Control.FromChildHandle(NativeGetFocus());
            Form form = Form.ActiveForm;
            Control c = form;
            while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null)
                c = ((ContainerControl)c).ActiveControl;
            return c;
        }

        #endregion

        #region messages

        const int EM_GETLINECOUNT = 0xBA;
        const int EM_LINEFROMCHAR = 0xC9;
        const int WM_CHAR = 0x102;

        internal static int SendMessage(Control target, int msg)
        {
            return SendMessage(target, msg, 0);
        }

        internal static int SendMessage(Control target, int msg, int wParam)
        {
            if (IsWin32)
                return (int)NativeSendMessage(target.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
            TextBoxBase tb = target as TextBoxBase;
            if (tb != null)
            {
                switch (msg)
                {
                    case EM_GETLINECOUNT:
                        return Math.Max(1, tb.GetLineFromCharIndex(tb.TextLength) + 1);
                    case EM_LINEFROMCHAR:
                        return tb.GetLineFromCharIndex(wParam);
                }
            }
            return 0;
        }

        internal static int SendMessage(Control target, int msg, LayoutRect rect)
        {
            // EM_SETRECT: only a native edit control lays its text out in a rectangle
            if (IsWin32)
                return (int)NativeSendMessage(target.Handle, msg, IntPtr.Zero, ref rect);
            return 0;
        }

        /// <summary>Types a character into the focused window.</summary>
        internal static void SendChar(char ch)
        {
            string s = ch.ToString();
            if ("+^%~(){}[]".IndexOf(ch) >= 0)
                s = "{" + s + "}";
            SendKeys.SendWait(s);
        }

        /// <summary>Sends a character to a control as if typed into it.</summary>
        internal static void SendCharMessage(Control target, int msg, char ch)
        {
            if (IsWin32)
            {
                NativeSendMessage(target.Handle, msg, (IntPtr)ch, IntPtr.Zero);
                return;
            }
            TextBoxBase tb = target as TextBoxBase;
            if (tb != null && msg == WM_CHAR)
                tb.SelectedText = ch.ToString();
            else if (target is ComboBox && msg == WM_CHAR)
                target.Text += ch;
        }

        internal static void SendMouseMessage(Control target, int msg, int wParam, Point pt)
        {
            if (IsWin32)
                NativeSendMessage(target.Handle, msg, (IntPtr)wParam, PointToLparam(pt));
        }

        /// <summary>Calls back for each child window of the control (managed children where no user32 is).</summary>
        internal static void EnumChildWindows(Control parent, EnumChildCallback callback, IntPtr lParam)
        {
            if (IsWin32)
            {
                NativeEnumChildWindows(parent.Handle, callback, lParam);
                return;
            }
            EnumManaged(parent, callback, lParam);
        }

        static bool EnumManaged(Control parent, EnumChildCallback callback, IntPtr lParam)
        {
            foreach (Control c in parent.Controls)
            {
                if (!callback(c.Handle, lParam) || !EnumManaged(c, callback, lParam))
                    return false;
            }
            return true;
        }

        #endregion

        #region windows

        internal static void SetWindowLong(IntPtr hwnd, int index, IntPtr value)
        {
            if (IsWin32)
                NativeSetWindowLong(hwnd, index, value);
        }

        internal static bool GetWindowRect(IntPtr hwnd, ref LayoutRect rect)
        {
            if (IsWin32)
                return NativeGetWindowRect(hwnd, ref rect);
            Control c = Control.FromHandle(hwnd);
            if (c == null)
                return false;
            rect = LayoutRect.FromRectangle(c.RectangleToScreen(c.ClientRectangle));
            return true;
        }

        internal static bool SetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, int flags)
        {
            if (IsWin32)
                return NativeSetWindowPos(hwnd, after, x, y, cx, cy, flags);
            Control c = Control.FromHandle(hwnd);
            if (c == null)
                return false;
            c.Location = new Point(x, y);
            if ((flags & 1) == 0)   // SWP_NOSIZE
                c.Size = new Size(cx, cy);
            return true;
        }

        internal static void RedrawFrame(IntPtr hwnd)
        {
            // SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED
            if (IsWin32)
                NativeSetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, 0x1 | 0x2 | 0x4 | 0x10 | 0x20);
            else
                Invalidate(hwnd, Rectangle.Empty);
        }

        internal static void DoScrollWindow(IntPtr hwnd, ref LayoutRect rect, int dx, int dy)
        {
            if (IsWin32)
                NativeScrollWindow(hwnd, dx, dy, ref rect, ref rect);
            else
                Invalidate(hwnd, LayoutRect.ToRectangle(rect));
        }

        internal static void RedrawWindow(IntPtr hwnd, ref LayoutRect rect)
        {
            // RDW_INVALIDATE | RDW_UPDATENOW | RDW_ALLCHILDREN
            if (IsWin32)
                NativeRedrawWindow(hwnd, ref rect, IntPtr.Zero, 0x1 | 0x100 | 0x80);
            else
                Invalidate(hwnd, LayoutRect.ToRectangle(rect));
        }

        static void Invalidate(IntPtr hwnd, Rectangle r)
        {
            Control c = Control.FromHandle(hwnd);
            if (c == null)
                return;
            if (r.IsEmpty)
                c.Invalidate();
            else
                c.Invalidate(r);
        }

        internal static IntPtr GetDCEx(IntPtr hwnd, IntPtr region, int flags)
        {
            // the non-client border is painted only where user32 hands out a window DC
            return IsWin32 ? NativeGetDCEx(hwnd, region, flags) : IntPtr.Zero;
        }

        internal static void ReleaseDC(IntPtr hwnd, IntPtr hdc)
        {
            if (IsWin32)
                NativeReleaseDC(hwnd, hdc);
        }

        #endregion

        #region scroll bars

        const int SB_HORZ = 0, SB_VERT = 1;
        const int SIF_RANGE = 0x1, SIF_PAGE = 0x2, SIF_POS = 0x4, SIF_TRACKPOS = 0x10, SIF_ALL = 0x17;

        [StructLayout(LayoutKind.Sequential)]
        struct SCROLLINFO
        {
            internal int cbSize, fMask, nMin, nMax, nPage, nPos, nTrackPos;
        }

        /// <summary>The scroll bar state kept for windows that have no native scroll bars.</summary>
        class ScrollState
        {
            internal int Max, Page, Pos;
            internal bool Visible;
        }

        static readonly Dictionary<long, ScrollState> _scroll = new Dictionary<long, ScrollState>();

        static ScrollState GetState(IntPtr hwnd, int bar)
        {
            long key = ((long)hwnd << 1) | (long)(bar & 1);
            ScrollState s;
            lock (_scroll)
            {
                if (!_scroll.TryGetValue(key, out s))
                    _scroll[key] = s = new ScrollState();
            }
            return s;
        }

        static SCROLLINFO NativeInfo(IntPtr hwnd, int bar, int mask)
        {
            SCROLLINFO si = new SCROLLINFO();
            si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
            si.fMask = mask;
            NativeGetScrollInfo(hwnd, bar, ref si);
            return si;
        }

        /// <summary>The largest position the bar can scroll to.</summary>
        internal static int GetScrollMax(IntPtr hwnd, int bar)
        {
            if (IsWin32)
            {
                SCROLLINFO si = NativeInfo(hwnd, bar, SIF_RANGE | SIF_PAGE);
                return Math.Max(0, si.nMax - Math.Max(0, si.nPage - 1));
            }
            ScrollState s = GetState(hwnd, bar);
            return Math.Max(0, s.Max - Math.Max(0, s.Page - 1));
        }

        /// <summary>The position while the thumb is dragged (else the position).</summary>
        internal static int GetScrollInfo(IntPtr hwnd, int bar)
        {
            if (IsWin32)
                return NativeInfo(hwnd, bar, SIF_TRACKPOS).nTrackPos;
            return GetState(hwnd, bar).Pos;
        }

        internal static int GetScrollPosition(IntPtr hwnd, int bar)
        {
            if (IsWin32)
                return NativeInfo(hwnd, bar, SIF_POS).nPos;
            return GetState(hwnd, bar).Pos;
        }

        internal static int SetScrollInfo(IntPtr hwnd, int bar, int pos)
        {
            if (IsWin32)
            {
                SCROLLINFO si = new SCROLLINFO();
                si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
                si.fMask = SIF_POS;
                si.nPos = pos;
                return NativeSetScrollInfo(hwnd, bar, ref si, true);
            }
            ScrollState s = GetState(hwnd, bar);
            s.Pos = Math.Max(0, Math.Min(pos, GetScrollMax(hwnd, bar)));
            return s.Pos;
        }

        /// <summary>Sets the range and page of a bar and shows it when it is needed (or forced).</summary>
        internal static int SetupScrollInfo(IntPtr hwnd, int bar, int max, int page, bool visible)
        {
            if (IsWin32)
            {
                SCROLLINFO si = new SCROLLINFO();
                si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
                si.fMask = SIF_RANGE | SIF_PAGE | (visible ? 0x8 : 0);   // SIF_DISABLENOSCROLL
                si.nMin = 0;
                si.nMax = max;
                si.nPage = page;
                return NativeSetScrollInfo(hwnd, bar, ref si, true);
            }
            ScrollState s = GetState(hwnd, bar);
            s.Max = Math.Max(0, max);
            s.Page = Math.Max(0, page);
            s.Visible = visible || s.Max >= s.Page && s.Max > 0;
            s.Pos = Math.Max(0, Math.Min(s.Pos, GetScrollMax(hwnd, bar)));
            return s.Pos;
        }

        internal static bool IsScrollBarVisible(IntPtr hwnd, int bar)
        {
            if (IsWin32)
            {
                const int GWL_STYLE = -16, WS_HSCROLL = 0x00100000, WS_VSCROLL = 0x00200000;
                int style = (int)NativeGetWindowLong(hwnd, GWL_STYLE);
                return (style & (bar == SB_HORZ ? WS_HSCROLL : WS_VSCROLL)) != 0;
            }
            return GetState(hwnd, bar).Visible;
        }

        #endregion

        #region user32

        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        static extern short NativeGetKeyState(int virtualKey);
        [DllImport("user32.dll", EntryPoint = "GetFocus")]
        static extern IntPtr NativeGetFocus();
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr NativeSendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr NativeSendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref LayoutRect lParam);
        [DllImport("user32.dll", EntryPoint = "EnumChildWindows")]
        static extern bool NativeEnumChildWindows(IntPtr hwnd, EnumChildCallback callback, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        static extern IntPtr NativeSetWindowLong(IntPtr hwnd, int index, IntPtr value);
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern IntPtr NativeGetWindowLong(IntPtr hwnd, int index);
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        static extern bool NativeGetWindowRect(IntPtr hwnd, ref LayoutRect rect);
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        static extern bool NativeSetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, int flags);
        [DllImport("user32.dll", EntryPoint = "ScrollWindow")]
        static extern bool NativeScrollWindow(IntPtr hwnd, int dx, int dy, ref LayoutRect scroll, ref LayoutRect clip);
        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        static extern bool NativeRedrawWindow(IntPtr hwnd, ref LayoutRect rect, IntPtr region, int flags);
        [DllImport("user32.dll", EntryPoint = "GetDCEx")]
        static extern IntPtr NativeGetDCEx(IntPtr hwnd, IntPtr region, int flags);
        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        static extern int NativeReleaseDC(IntPtr hwnd, IntPtr hdc);
        [DllImport("user32.dll", EntryPoint = "GetScrollInfo")]
        static extern bool NativeGetScrollInfo(IntPtr hwnd, int bar, ref SCROLLINFO si);
        [DllImport("user32.dll", EntryPoint = "SetScrollInfo")]
        static extern int NativeSetScrollInfo(IntPtr hwnd, int bar, ref SCROLLINFO si, bool redraw);

        #endregion
    }
}
