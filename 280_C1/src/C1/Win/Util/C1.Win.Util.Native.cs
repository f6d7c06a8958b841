/*
 * Wraps user32 window functions for use from managed code and adds a few helpers. These helpers
 * lock and unlock window redrawing, read a window's title, and enumerate the top-level windows of
 * a process. ProcessWindowFinder keeps the target process id, the visibility filter and the result
 * list in instance fields. Its enumeration callback reads those fields, so each call resets them
 * before enumeration starts and returns a snapshot array afterwards. The remaining members are
 * message, flag and value constants plus two enums. All of these are consumed by callers outside
 * this class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace C1.Win.Util
{
    internal class NativeWindowMethods
    {
        internal const int ZeroValue = 0;
        internal const int OneValue = 1;
        internal const int MinusOneValue = -1;
        internal const int MinusTwoValue = -2;

        /// <summary>
        /// These flags are combined bitwise and passed as the final argument of SetWindowPos.
        /// </summary>
        internal const uint SwpNoSize = 0x0001;
        internal const uint SwpNoMove = 0x0002;
        internal const uint SwpShowWindow = 0x0040;

        internal const int VerticalScrollMessage = 277;
        internal const int HorizontalScrollMessage = 276;
        internal const int MessageType776 = 776;
        internal const int MessageType781 = 781;
        internal const int ScrollThumbCode = 9;

        [DllImport("User32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int LockWindowUpdate(IntPtr handle);

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        internal static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        internal static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y,
                                                        int width, int height, uint flags);

        [DllImport("user32")]
        private static extern int EnumWindows(EnumWindowsCallback callback, int lParam);

        [DllImport("user32")]
        private static extern int GetWindowThreadProcessId(int hwnd, out int lpdwProcessId);

        [DllImport("user32")]
        private static extern int GetWindowText(int hwnd, StringBuilder lpString, int cch);

        [DllImport("user32")]
        private static extern bool IsWindowVisible(Int32 hndl);

        [DllImport("user32")]
        internal static extern IntPtr SetClipboardViewer(IntPtr hWndNext);
                
        [DllImport("user32")]
        internal static extern int ChangeClipboardChain(IntPtr hWnd, IntPtr hWndNext);

        [DllImport("User32", CharSet = CharSet.Auto)]
        internal static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        internal static extern int GetScrollPos(IntPtr hWnd, int nBar);

        /// <summary>
        /// LockWindowUpdate locks one window at a time. Locking a second window while one is
        /// already locked fails, and the return value is discarded here.
        /// </summary>
        public static void SetWindowLock(IntPtr handle)
        {
            LockWindowUpdate(handle);
        }

        /// <summary>
        /// Passing a zero handle unlocks whichever window is currently locked.
        /// </summary>
        public static void ReleaseWindowLock()
        {
            LockWindowUpdate(IntPtr.Zero);
        }

        /// <summary>
        /// The buffer holds 255 characters, so a longer title comes back truncated. A window with
        /// no title yields an empty string.
        /// </summary>
        public static String GetWindowTitle(int hwnd)
        {
            StringBuilder sb = new StringBuilder(255);
            GetWindowText(hwnd, sb, 255);
            return sb.ToString();
        }

        internal enum AreaKind
        {
            Zero = 0,
            One = 1,
            Two = 2,
            Three = 3,
        }

        /// <summary>
        /// Several members share a value, for example Begin and Lowest are both 0. Converting a
        /// number back to this enum therefore yields only one of the aliased names.
        /// </summary>
        internal enum ScrollRequest
        {
            Lowest = 0,
            Begin = 0,
            StepOne = 1,
            StepOneAlt = 1,
            StepTwo = 2,
            StepTwoAlt = 2,
            StepThree = 3,
            StepThreeAlt = 3,
            StepFour = 4,
            StepFive = 5,
            StepSix = 6,
            StepSixAlt = 6,
            StepSeven = 7,
            StepSevenAlt = 7,
            Highest = 8,
        }

        private delegate bool EnumWindowsCallback(int hwnd, int lParam);

        /// <summary>
        /// A single instance is not suited to concurrent calls, because each call overwrites the
        /// shared fields that the callback reads.
        /// </summary>
        internal class ProcessWindowFinder
        {
            List<int> windows;

            int processId;
            bool onlyVisible;

            /// <summary>
            /// First resolves the process that owns hWnd, then lists every top-level window
            /// belonging to that process.
            /// </summary>
            public int[] GetProcessWindows(IntPtr hWnd, bool onlyVisible)
            {
                int processId = 0;
                GetWindowThreadProcessId(hWnd.ToInt32(), out processId);
                return GetThreadWindows(processId, onlyVisible);
            }

            /// <summary>
            /// The fields must be set before EnumWindows runs, because EnumWindow reads them for
            /// each window it is given.
            /// </summary>
            public int[] GetThreadWindows(int processId, bool onlyVisible)
            {
                this.processId = processId;
                windows = new List<int>();
                this.onlyVisible = onlyVisible;
                EnumWindows(EnumWindow, 0);
                return windows.ToArray();
            }

            /// <summary>
            /// Returning true continues the enumeration, so every top-level window is checked. A
            /// window is kept when its owning process matches and, if onlyVisible is set, it is
            /// visible.
            /// </summary>
            bool EnumWindow(int hWnd, int lParam)
            {
                int pid = 1; 
                GetWindowThreadProcessId(hWnd, out pid);
                if (pid == processId)
                {
                    if (!onlyVisible || IsWindowVisible(hWnd))
                        windows.Add(hWnd);
                }
                return true;
            }
        }
    }
}
