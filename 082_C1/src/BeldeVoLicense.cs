/*
 * General helpers for a Windows Forms program. They cover a chunked stream copy, a
 * case-insensitive string list, and an encoding factory that attaches a custom fallback. The rest
 * wrap user32 calls for the system menu, tree-node text, window locking, window titles, scroll
 * bars and listing a process's top-level windows. The classes share no state, and each method
 * works only on what it is passed. WindowEnumerator is the one stateful piece: its fields carry
 * the filter from GetThreadWindows into the EnumWindows callback.
 */
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;
using FallbackBuffer2 = C1.Win.Xhtml.NumberEntityEncoderFallbackBuffer;

class StreamHelper
{
    #region stream-related
    /// <summary>
    /// Copies from the source's current position until Read returns 0, in chunks of up to 16384
    /// bytes. Neither stream is rewound, flushed or closed here, so callers position and dispose
    /// them.
    /// </summary>
    internal static void CopyStream(Stream source, Stream dest)
    {
        byte[] buffer = new byte[16384];
        int c;
        // Read may return fewer bytes than asked, so only the first c bytes of the buffer are
        // written on each pass.
        while ((c = source.Read(buffer, 0, buffer.Length)) != 0)
            dest.Write(buffer, 0, c);
    }
    #endregion stream-related
}

#region ** utility classes
/// <summary>
/// A list of strings with a lookup that goes through the comparer field, which compares in the
/// invariant culture and ignores case.
/// </summary>
class NameSet : List<string>
{
    /// <summary>
    /// case-insensitive containment
    /// </summary>
    /// <param name="name">name to be searcherd for</param>
    /// <returns>true if it contains it</returns>
    public bool ContainsIgnoreCase(string name, bool ignoreCase)
    {
        // A null name matches only a null entry. Any other name is compared through comparer, so
        // "Arial" matches an entry "ARIAL".
        if (name == null)
        {
            for (int i = 0; i < Count; i++)
                if (this[i] == null)
                    return true;
            return false;
        }
        else
        {
            for (int i = 0; i < Count; i++)
                if (comparer.Equals(this[i], name))
                    return true;
            return false;
        }
    }
    StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;

}

class CustomEncoderFallback : EncoderFallback
{
    /// <summary>
    /// Encoding.GetEncoding hands back a shared read-only instance whose EncoderFallback cannot be
    /// set. The encoding for the code page is therefore cloned first, and the fallback is attached
    /// to the writable copy.
    /// </summary>
    internal static Encoding GetEncoding(int codepage)
    {
        Encoding e = (Encoding)Encoding.GetEncoding(codepage).Clone();
        e.EncoderFallback = new CustomEncoderFallback();
        return e;
    }

    /// <summary>
    /// The framework calls this to get the buffer that supplies replacements for characters the
    /// code page cannot encode.
    /// </summary>
    public override EncoderFallbackBuffer CreateFallbackBuffer()
    {
        return new FallbackBuffer2();
    }

    /// <summary>
    /// Upper bound on the characters the fallback buffer may produce for one unencodable character;
    /// encoders rely on it when sizing output.
    /// </summary>
    public override int MaxCharCount
    {
        get { return 8; }
    }

}

class FormMenuHelper
{
    const int BYPOSITION = 0x00000400;
    const int DEFAULT = 0x00001000;
    const int DISABLED = 0x00000002;

    [DllImport("user32.Dll", EntryPoint = "RemoveMenu")]
    private static extern IntPtr RemoveMenu(int hMenu, int nPosition, int wFlags);

    [DllImport("User32.Dll", EntryPoint = "GetSystemMenu")]
    private static extern IntPtr GetSystemMenu(int hWnd, bool bRevert);

    [DllImport("User32.Dll", EntryPoint = "GetMenuItemCount")]
    private static extern IntPtr GetMenuItemCount(int hMenu);

    [DllImport("User32.Dll", EntryPoint = "DrawMenuBar")]
    private static extern IntPtr DrawMenuBar(int hwnd);

    /// <summary>
    /// Removes the last two entries of the form's system menu by position, then repaints the menu
    /// bar.
    /// </summary>
    public static void RemoveCloseMenuItem(Form f)
    {
        IntPtr hMenu = GetSystemMenu(f.Handle.ToInt32(), false);
        IntPtr menuItemCount = GetMenuItemCount(hMenu.ToInt32());
        // The last item is removed first so that count - 2 still points at the same item
        // afterwards. The other order would leave count - 1 past the end.
        RemoveMenu(hMenu.ToInt32(), menuItemCount.ToInt32() - 1, BYPOSITION | DISABLED);
        RemoveMenu(hMenu.ToInt32(), menuItemCount.ToInt32() - 2, BYPOSITION | DISABLED);
        DrawMenuBar(f.Handle.ToInt32());
    }

    /// <summary>
    /// Fits a rectangle into the primary screen's working area, first by shrinking it, then by
    /// moving it. Example: working area (0,0,1920,1040) and bounds (1800,-10,400,300). The size
    /// fits, Y rises to 0, and Right is 2200, so X drops by 280 to 1520, giving (1520,0,400,300).
    /// </summary>
    public static System.Drawing.Rectangle ClampToWorkingArea(System.Drawing.Rectangle bounds)
    {
        Rectangle correctedBounds = new System.Drawing.Rectangle(bounds.Location, bounds.Size);
        Rectangle wArea = System.Windows.Forms.SystemInformation.WorkingArea;

        if (correctedBounds.Width > wArea.Width)
            correctedBounds.Width = wArea.Width;
        if (correctedBounds.Height > wArea.Height)
            correctedBounds.Height = wArea.Height;

        if (correctedBounds.X < wArea.X)
            correctedBounds.X = wArea.X;
        if (correctedBounds.Y < wArea.Y)
            correctedBounds.Y = wArea.Y;

        // Width and height were capped first, so shifting left or up here cannot push the
        // rectangle past the working area's left or top edge.
        if (correctedBounds.Right > wArea.Right)
            correctedBounds.X -= correctedBounds.Right - wArea.Right;
        if (correctedBounds.Bottom > wArea.Bottom)
            correctedBounds.Y -= correctedBounds.Bottom - wArea.Bottom;

        return correctedBounds;
    }

    /// <summary>
    /// Aligns each button vertically with the control beside it.
    /// </summary>
    /// <param name="buttons">must be short - 2-3 entries</param>
    /// <param name="beside">must be at least as long as buttons</param>
    public static void AlignButtons(System.Windows.Forms.Button[] buttons, System.Windows.Forms.Control[] beside)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            System.Windows.Forms.Button b = buttons[i];
            System.Windows.Forms.Control c = beside[i];
            // Each button starts one pixel above its neighbour and is two pixels taller, so it
            // overhangs the neighbour by one pixel at top and bottom. If beside is shorter than
            // buttons, the indexing throws IndexOutOfRangeException.
            b.Top = c.Top - 1;
            b.Height = c.Height + 2;
        }
    }

    /// <summary>
    /// Changes a tree node's text. An equal text returns at once, and a node not in a TreeView is
    /// set through Text.
    /// </summary>
    public static void SetTreeNodeText(System.Windows.Forms.TreeNode tn, string text)
    {
        if (tn.Text.Equals(text))
            return;
        if (tn.TreeView == null)
        {
            tn.Text = text;
            return;
        }

        // For a node inside a tree, the "text" field is written by reflection instead of through
        // the Text property, and the native item is updated below with TVM_SETITEM. If the field
        // is not found, the Text property is used.
        System.Reflection.FieldInfo fi = tn.GetType().GetField("text",
          System.Reflection.BindingFlags.Instance
          | System.Reflection.BindingFlags.Public
          | System.Reflection.BindingFlags.NonPublic);
        if (fi != null)
            fi.SetValue(tn, text);
        else
            tn.Text = text;

        TreeViewItem item;
        item = new TreeViewItem();
        item.Handle = tn.Handle;
        // With no native item handle, only the managed text changes. Otherwise the string is
        // copied to unmanaged memory and freed right after SendMessage, which returns once the
        // control has handled the message.
        if (item.Handle != IntPtr.Zero)
        {
            item.Mask = TVIF_TEXT;
            item.Text = Marshal.StringToHGlobalAuto(text);
            SendMessage(tn.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
            Marshal.FreeHGlobal(item.Text);
        }
    }

    #region Faster setting of item text
    /// <summary>
    /// Laid out to match the native tree-view item the control reads with TVM_SETITEM, so the field
    /// order and types must stay as they are.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private struct TreeViewItem
    {
        public int Mask;
        public IntPtr Handle;
        public int State;
        public int StateMask;
        public IntPtr Text;
        public int TextMax;
        public int Image;
        public int SelectedImage;
        public int ChildCount;
        public IntPtr Param;
    }

    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, ref TreeViewItem lParam);

    /// <summary>
    /// Tree-view message base and item mask and state flags; only TVM_SETITEM and TVIF_TEXT are
    /// used in this class.
    /// </summary>
    private const int TV_FIRST = 0x1100;
    private const int TVM_SETITEM = TV_FIRST + 63;
    private const int TVIF_TEXT = 0x0001;
    private const int TVIF_IMAGE = 0x0002;
    private const int TVIF_PARAM = 0x0004;
    private const int TVIF_STATE = 0x0008;
    private const int TVIF_HANDLE = 0x0010;
    private const int TVIF_SELECTEDIMAGE = 0x0020;
    private const int TVIF_CHILDREN = 0x0040;
    private const int TVIS_SELECTED = 0x0002;
    private const int TVIS_CUT = 0x0004;
    private const int TVIS_DROPHILITED = 0x0008;
    private const int TVIS_BOLD = 0x0010;
    private const int TVIS_EXPANDED = 0x0020;
    private const int TVIS_EXPANDEDONCE = 0x0040;
    private const int TVIS_OVERLAYMASK = 0x0F00;
    private const int TVIS_STATEIMAGEMASK = 0xF000;
    private const int TVIS_USERMASK = 0xF000;
    #endregion
}

#region ** Window handling
class WindowNativeMethods
{
    internal const int ZeroValue = 0;
    internal const int OneValue = 1;
    internal const int MinusOneValue = -1;
    internal const int MinusTwoValue = -2;
    internal const uint SwpNoSize = 0x0001;
    internal const uint SwpNoMove = 0x0002;
    internal const uint SwpShowWindow = 0x0040;
    internal const int WmVScroll = 0x0115;
    internal const int WmHScroll = 0x0114;
    internal const int WmRedrawFlags = 0x0308;
    internal const int WmMenuCommand = 0x030D;
    internal const int ShowRestore = 9;

    /// <summary>
    /// LockWindowUpdate locks at most one window at a time, so LockWindow and UnlockWindow must be
    /// called in pairs.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "LockWindowUpdate", SetLastError = true,
      CallingConvention = CallingConvention.StdCall)]
    private static extern int LockWindowUpdate(IntPtr hwnd);

    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    internal static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
    internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    internal static extern bool SetWindowPos(IntPtr hwnd, int hwndInsertAfter, int x, int y, int cx, int cy, uint flags);

    [DllImport("user32", EntryPoint = "EnumWindows")]
    private static extern int EnumWindows(WindowEnumProc lpEnumFunc, int lParam);

    [DllImport("user32", EntryPoint = "GetWindowThreadProcessId")]
    private static extern int GetWindowThreadProcessId(int hwnd, out int lpdwProcessId);

    [DllImport("user32", EntryPoint = "GetWindowText")]
    private static extern int GetWindowText(int hwnd, System.Text.StringBuilder lpString,
                                 int cch);

    [DllImport("user32", EntryPoint = "IsWindowVisible")]
    private static extern bool IsWindowVisible(int hwnd);

    // clipboard functions
    [DllImport("user32", EntryPoint = "SetClipboardViewer")]
    internal static extern IntPtr SetClipboardViewer(IntPtr hWnd);

    [DllImport("user32", EntryPoint = "ChangeClipboardChain")]
    internal static extern int ChangeClipboardChain(IntPtr hWnd,
      IntPtr hWndNext);

    // send message functions
    [DllImport("user32", CharSet = CharSet.Auto,
      EntryPoint = "SendMessage")]
    internal static extern int SendMessage(IntPtr hWnd, int Msg,
      IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "SetScrollPos")]
    internal static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos,
      bool bRedraw);

    [DllImport("user32.dll", EntryPoint = "GetScrollPos",
      CharSet = CharSet.Auto)]
    internal static extern int GetScrollPos(IntPtr hWnd, int nBar);

    public static void LockWindow(IntPtr hWin)
    {
        LockWindowUpdate(hWin);
    }
    /// <summary>
    /// Passing a zero handle releases whichever window is locked.
    /// </summary>
    public static void UnlockWindow()
    {
        LockWindowUpdate(IntPtr.Zero);
    }

    /// <summary>
    /// The buffer holds 255 characters, so longer window titles come back cut short.
    /// </summary>
    public static string GetWindowTextOf(int hwnd)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(255);
        GetWindowText(hwnd, sb, 255);
        return sb.ToString();
    }

    // returns an array of windows for the given process - the first one is
    // supposed to contain THE main window (parents should exclude the others)
    internal class WindowEnumerator
    {
        List<int> _topLevelWindowHandles;
        int _processId;
        bool _visibleOnly;

        /// <summary>
        /// Gets the process id that owns the given handle through GetWindowThreadProcessId, then
        /// lists that process's top-level windows.
        /// </summary>
        public int[] GetWindowThreadWindows(IntPtr hProcess, bool visibleOnly)
        {
            int pid = 0;
            GetWindowThreadProcessId(hProcess.ToInt32(), out pid);
            return GetThreadWindows(pid, visibleOnly);
        }

        /// <summary>
        /// Stores the filter in fields and runs EnumWindows, which calls OneTopLevelProc
        /// synchronously for each top-level window; handles come back in enumeration order. The
        /// fields are reset on each call, so one instance must not run two enumerations at once.
        /// </summary>
        public int[] GetThreadWindows(int processId, bool visibleOnly)
        {
            _processId = processId;
            _topLevelWindowHandles = new List<int>();
            _visibleOnly = visibleOnly;
            EnumWindows(new WindowEnumProc(OneTopLevelProc), 0);
            return _topLevelWindowHandles.ToArray();
        }

        /// <summary>
        /// Returning true keeps EnumWindows going, so every top-level window is seen. A window is
        /// kept when its process id matches and, if visibleOnly is set, it is visible.
        /// </summary>
        bool OneTopLevelProc(int hwnd, int lParam)
        {
            int pid = 1;
            GetWindowThreadProcessId(hwnd, out pid);
            if (pid == _processId)
            {
                if (_visibleOnly ? IsWindowVisible(hwnd) : true)
                    _topLevelWindowHandles.Add(hwnd);
            }
            return true;
        }
    }

    /// <summary>
    /// Horizontal and vertical scroll codes share values, so pairs such as LineUp and LineLeft are
    /// aliases of one code.
    /// </summary>
    internal enum ScrollBarCommand : int
    {
        LineUp = 0,
        LineLeft = 0,
        LineDown = 1,
        LineRight = 1,
        PageUp = 2,
        PageLeft = 2,
        PageDown = 3,
        PageRight = 3,
        ThumbPosition = 4,
        ThumbTrack = 5,
        Top = 6,
        Left = 6,
        Bottom = 7,
        Right = 7,
        EndScroll = 8
    }

    /// <summary>
    /// Bar selectors for the nBar argument of GetScrollPos and SetScrollPos.
    /// </summary>
    internal enum ScrollBarType : int
    {
        Horizontal = 0,
        Vertical = 1,
        Control = 2,
        Both = 3
    }

    /// <summary>
    /// Shape of the EnumWindows callback: a window handle and the lParam given to EnumWindows,
    /// returning whether to continue.
    /// </summary>
    private delegate bool WindowEnumProc(int hwnd, int lParam);
}
#endregion ** Window handling

#endregion ** utility classes
