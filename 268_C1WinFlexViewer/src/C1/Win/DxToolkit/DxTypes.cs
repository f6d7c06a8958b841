// Written from their callers (no Windows Forms part holds them; 422's UWP toolkit C1.Xaml.DxToolkit has its own
// DxKeys, DxFlowDirection and DxPointerEventType): the element toolkit's key names, flow directions, pointer event
// kinds and screen resolution. Out of the compile until the elements that use them are in (plan268 P1).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// A key with its modifiers, as DxKeyEventArgs.CombinedKey gives it: the values are those of Windows Forms'
    /// <see cref="Keys"/>, so a key event's KeyData is a DxKeys. The mouse button names share the low codes with
    /// the arrows: LeftButton | MiddleButton | Space is Left (37), with RightButton added Right (39), which is how
    /// PageGridPanel names Alt+Left and Alt+Right.
    /// </summary>
    [Flags]
    internal enum DxKeys
    {
        None = 0,
        LeftButton = (int)Keys.LButton,
        RightButton = (int)Keys.RButton,
        MiddleButton = (int)Keys.MButton,
        Tab = (int)Keys.Tab,
        Escape = (int)Keys.Escape,
        Space = (int)Keys.Space,
        A = (int)Keys.A,
        E = (int)Keys.E,
        T = (int)Keys.T,
        Apps = (int)Keys.Apps,
        F10 = (int)Keys.F10,
        GoBack = (int)Keys.BrowserBack,
        GoForward = (int)Keys.BrowserForward,
        Shift = (int)Keys.Shift,
        Control = (int)Keys.Control,
        Alt = (int)Keys.Alt,
    }

    /// <summary>
    /// The direction in which a flow panel places its elements.
    /// </summary>
    internal enum DxFlowDirection
    {
        LeftToRight,
        TopDown,
    }

    /// <summary>
    /// What a pointer event reports to an element (DxPointerEventArgs.EventType), in the order of 422's toolkit.
    /// </summary>
    internal enum DxPointerEventType
    {
        Clicked,
        Moved,
        QueryStatus,
        Pressed,
        Released,
    }

    /// <summary>
    /// The screen's resolution, read once: DpiY in dots per inch and DpiK, its ratio to the 96 dpi that the
    /// toolkit's sizes are given in (a font in points becomes DIPs as points * DpiY / 72).
    /// </summary>
    internal static class DxConst
    {
        internal static readonly float DpiY = ReadScreenDpiY();

        internal static readonly float DpiK = DpiY / 96f;

        static float ReadScreenDpiY()
        {
            try
            {
                using (var g = Graphics.FromHwnd(IntPtr.Zero))
                    return g.DpiY > 0f ? g.DpiY : 96f;
            }
            catch (Exception)
            {
                // no display (a service, a test without a screen): the toolkit's own unit
                return 96f;
            }
        }
    }
}
