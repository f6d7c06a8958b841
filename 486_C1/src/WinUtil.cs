#pragma warning disable 1573 // missing param comment

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.ComponentModel;

internal static class WinUtil
{
    /// <summary>
    /// Returns the OS version instead of the AppContext version 
    /// if the application is exempted from the Windows 8.1 and 
    /// Windows 10 version checks because it has an explicit app.config setting
    /// </summary>
    private static readonly Version _osVersion;

    /// <summary>
    /// Returns true if OS is Windows XP or newer
    /// </summary>
    internal static bool IsWindowsXpOrLater { get { return _osVersion.Major > 5 /* XP version is 5.1 */ || (_osVersion.Major == 5 && _osVersion.Minor >= 1 && _osVersion.MajorRevision >= 1); } }

    /// <summary>
    /// Returns true if OS is Windows Vista or newer
    /// </summary>
    internal static bool IsVistaOrLater { get { return _osVersion.Major >= 6; } }

    /// <summary>
    /// Returns true if OS is Windows 7 or newer
    /// </summary>
    internal static bool IsWindows7OrLater { get { return _osVersion.Major > 6 || (_osVersion.Major == 6 && _osVersion.Minor >= 1); } }

    /// <summary>
    /// Returns true if OS is Windows 8 or newer
    /// </summary>
    internal static bool IsWindows8OrLater { get { return _osVersion.Major > 6 || (_osVersion.Major == 6 && _osVersion.Minor >= 2); } }

    /// <summary>
    /// Returns true if OS is Windows 10.0.1803 Version (april 2018 update) or newer
    /// </summary>
    internal static bool IsWindows10V1803OrLater { get { return (_osVersion.Major == 10 && (_osVersion.Build >= 17134 /* 1803 version number */ || _osVersion.Minor >= 1)) || _osVersion.Major > 10; } }

    /// <summary>
    /// Returns true if OS is Windows 10.0.1607 Version (anniversary update) or newer
    /// </summary>
    internal static bool IsWindows10V1607OrLater { get { return (_osVersion.Major == 10 && (_osVersion.Build >= 14393 /* 1607 version number */ || _osVersion.Minor >= 1)) || _osVersion.Major > 10; } }

    private static readonly IDictionary _keyTable;
    private static readonly List<string> _keyNames;
    private static readonly TypeConverter _colorConv;
    private static readonly TypeConverter _fontConv;
    private static string _lineBreakPunctMarkChars = @"!%),.:;>?]}¢¨°·ˇˉ―‖’”„‟†‡›∶、。〃〆〈《「『〕〗〞︵︹︽︿﹃﹘﹚﹜！＂％＇），．：；？］｀｜｝～·–— ’”•‥„‧╴ 、。〆〈《「『〕〞︰︱︲︳︵︷︹︻︽︿﹁﹃﹏﹐﹑﹒﹓﹔﹕﹖﹘﹚﹜！），．：；？］｜｝､｝〕〉》」』】〙〗〟’”｠»ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々〻‐゠–〜 ?!‼⁇⁈⁉・、。°’”℃〆〈《「『〕！％），．：；？］｝";
    private static string _lineBreakStartCharSet = @"";

    static WinUtil()
    {
        var versionInfo = new C1.Util.Win.Win32.OSVERSIONINFOEX()
        {
            dwOSVersionInfoSize = 276u
        };

        _osVersion = C1.Util.Win.Win32.RtlGetVersion(ref versionInfo) == 0 ? new Version((int)versionInfo.dwMajorVersion, (int)versionInfo.dwMinorVersion, (int)versionInfo.dwBuildNumber, 0) : Environment.OSVersion.Version;

        _colorConv = TypeDescriptor.GetConverter(typeof(Color));
        _fontConv = TypeDescriptor.GetConverter(typeof(Font));

        _keyTable = new Hashtable(34);
        _keyNames = new List<string>(34);

        AddKeyName("Enter", Keys.Enter);
        AddKeyName("F12", Keys.F12);
        AddKeyName("F11", Keys.F11);
        AddKeyName("F10", Keys.F10);
        AddKeyName("End", Keys.End);
        AddKeyName("Ctrl", Keys.Control);
        AddKeyName("F8", Keys.F8);
        AddKeyName("F9", Keys.F9);
        AddKeyName("Alt", Keys.Alt);
        AddKeyName("F4", Keys.F4);
        AddKeyName("F5", Keys.F5);
        AddKeyName("F6", Keys.F6);
        AddKeyName("F7", Keys.F7);
        AddKeyName("F1", Keys.F1);
        AddKeyName("F2", Keys.F2);
        AddKeyName("F3", Keys.F3);
        AddKeyName("PgDn", Keys.PageDown);
        AddKeyName("Ins", Keys.Insert);
        AddKeyName("Home", Keys.Home);
        AddKeyName("Del", Keys.Delete);
        AddKeyName("Shift", Keys.Shift);
        AddKeyName("PgUp", Keys.PageUp);
        AddKeyName("Back", Keys.Back);
        AddKeyName("0", Keys.D0);
        AddKeyName("1", Keys.D1);
        AddKeyName("2", Keys.D2);
        AddKeyName("3", Keys.D3);
        AddKeyName("4", Keys.D4);
        AddKeyName("5", Keys.D5);
        AddKeyName("6", Keys.D6);
        AddKeyName("7", Keys.D7);
        AddKeyName("8", Keys.D8);
        AddKeyName("9", Keys.D9);
    }

    private static void AddKeyName(string name, Keys key)
    {
        _keyTable[name] = key;
        _keyNames.Add(name);
    }

    #region Misc

    internal static DateTime TimeOfDayOnMinDate
    {
        get
        {
            TimeSpan nowTimeOfDay = DateTime.Now.TimeOfDay;
            nowTimeOfDay = new TimeSpan(nowTimeOfDay.Hours, nowTimeOfDay.Minutes, nowTimeOfDay.Seconds);
            return GetMinSupportedDate().Add(nowTimeOfDay);
        }
    }

    internal static DateTime GetMinSupportedDate()
    {
        return CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
    }

    internal static bool ShouldSerializeAny(object element)
    {
        foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(element))
        {
            if (pd.SerializationVisibility == DesignerSerializationVisibility.Hidden)
                continue;
            if (!pd.ShouldSerializeValue(element))
                continue;

            return true;
        }

        return false;
    }

    internal static string ColorToString(Color value)
    {
        return _colorConv.ConvertToString(null, CultureInfo.InvariantCulture, value);
    }

    internal static Color ParseColor(string value)
    {
        return (Color)_colorConv.ConvertFromString(null, CultureInfo.InvariantCulture, value);
    }

    internal static string FontToString(Font value)
    {
        return _fontConv.ConvertToString(null, CultureInfo.InvariantCulture, value);
    }

    internal static Font ParseFont(string value)
    {
        return (Font)_fontConv.ConvertFromString(null, CultureInfo.InvariantCulture, value);
    }

    /// <summary>
    /// Gives the item the next free tab index at design time if its tab index is already used
    /// by another item of the same ribbon control.
    /// </summary>
    internal static void AssignNextTabIndex(C1.Win.Ribbon.IRibbonItem item, C1.Win.Ribbon.IRibbonItem owner)
    {
        if (owner == null || owner.RibbonControl == null || !owner.RibbonControl.DesignMode || owner.Container == null)
            return;

        int nextTabIndex = 0;
        bool duplicate = false;
        foreach (IComponent component in owner.Container.Components)
        {
            C1.Win.Ribbon.IRibbonItem other = component as C1.Win.Ribbon.IRibbonItem;
            if (other != null && other.SupportTabIndex && (object)other.RibbonControl == (object)owner.RibbonControl && (object)other != (object)owner.RibbonControl)
            {
                if (other.TabIndex >= nextTabIndex)
                    nextTabIndex = other.TabIndex + 1;
                if (other.TabIndex == item.TabIndex && !component.Equals(item))
                    duplicate = true;
            }
        }

        if (duplicate)
            item.TabIndex = nextTabIndex;
    }

    internal static string MakeUniqueName(IContainer containerToCheck, string text)
    {
        if (text == null)
            return null;

        StringBuilder sb = new StringBuilder(text.Length);

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (!Char.IsWhiteSpace(c))
                sb.Append(c);
        }

        if (sb.Length == 0)
            return null;

        text = sb.ToString();
        string name = text;
        int count = 0;
        bool collision;
        do
        {
            collision = false;
            foreach (object child in containerToCheck.Components)
            {
                if (string.Compare(((IComponent)child).Site.Name, name, true) == 0)
                {
                    count++;
                    name = text + count.ToString();
                    collision = true;
                    break;
                }
            }
        }
        while (collision);

        return name;
    }

    private static bool LineBreakAppendOK(char previousChar, char curChar)
    {
        // can't break after previous char if it is in the line break start char set
        if (_lineBreakStartCharSet.IndexOf(previousChar) >= 0)
            return false;

        return _lineBreakPunctMarkChars.IndexOf(curChar) < 0;
    }

    private static bool IsCJK(char c)
    {
        if (c >= '\u1100' && c <= '\u11FF') return true;    // Hangul Jamo
        if (c >= '\u2E80' && c <= '\uD7FF') return true;    // CJK
        if (c >= '\uF900' && c <= '\uFAFF') return true;    // CJK Compatibility Ideographs
        if (c >= '\uFE30' && c <= '\uFE4F') return true;    // CJK Compatibility Forms
        if (c >= '\uFF00' && c <= '\uFFEF') return true;    // Halfwidth and Fullwidth Forms
        return false;
    }

    /// <summary>
    /// This routine breaks a label into two parts of about the same width.
    /// </summary>
    internal static void SplitTextAcrossElements(Graphics g, string text, C1.Framework.TextElement text1e, C1.Framework.TextElement text2e)
    {
        // work around: TextElement maintains a text/format cache, but uses weak references for the Font
        // objects it stores... So when style changes, there is no refences left to the font, the cached
        // text/format is no longer valid, and a new one is created. With JIT optimization, sometimes the
        // font is still referenced until the end of the code, and thus the cache is never invalidated...
        C1.Framework.Style style1 = text1e.Style;
        C1.Framework.Style style2 = text2e.Style;

        if (text == null)
            text = string.Empty;

        // search a good line break and prefer space char.
        var preferSpace = text.IndexOf(' ') >= 0;
        if (style1 == null || style2 == null || text.Length < 2)
        {
            text1e.Text = text;
            text2e.Text = string.Empty;
            return;
        }
        int bestDelta = int.MaxValue;
        int bestIndex = -1;
        bool breakAtSpace = false;
        char previousChar = text[0];
        bool cjk1 = !preferSpace && IsCJK(previousChar);

        for (int i = 1; i < text.Length; i++)
        {
            char curChar = text[i];
            bool cjk2 = !preferSpace && IsCJK(curChar);

            if (previousChar == ' ' || previousChar == '-' || ((cjk1 || cjk2) && LineBreakAppendOK(previousChar, curChar)))
            {
                var w1 = text1e.Measure(style1, g, text.Substring(0, previousChar == ' ' ? i - 1 : i)).Width;
                var w2 = text2e.Measure(style2, g, text.Substring(i)).Width;
                int delta = Math.Max(w1, w2);

                if (delta < bestDelta)
                {
                    breakAtSpace = previousChar == ' ';
                    bestDelta = delta;
                    bestIndex = i;
                }
            }

            previousChar = curChar;
            cjk1 = cjk2;
        }

        if (bestIndex >= 0)
        {
            text1e.Text = text.Substring(0, breakAtSpace ? bestIndex - 1 : bestIndex);
            text2e.Text = text.Substring(bestIndex);
        }
        else
        {
            if (previousChar == ' ')
            {
                text = text.Substring(0, text.Length - 1);
            }
            text1e.Text = text;
            text2e.Text = string.Empty;
        }
    }

    /// <summary>
    /// Removes ampersand (&) from string.
    /// </summary>
    /// <param name="text">Text to process.</param>
    /// <returns></returns>
    internal static string RemoveAmpersands(string text)
    {
        if (text == null)
            return string.Empty;

        int pos = 0;
        while (pos < text.Length)
        {
            int index = text.IndexOf('&', pos);
            if (index < 0)
                break;

            // remove ampersand
            text = text.Substring(0, index) + text.Substring(index + 1);
            pos = index + 1;
        }
        return text;
    }

    /// <summary>
    /// Doubles ampersand (&) in string.
    /// </summary>
    /// <param name="text">Text to process.</param>
    /// <returns></returns>
    internal static string EscapeAmpersands(string text)
    {
        if (text == null || text.Length == 0)
            return string.Empty;

        int pos = 0;
        while (true)
        {
            int index = text.IndexOf('&', pos);
            if (index < 0)
                break;

            // double ampersand
            text = text.Substring(0, index) + "&&" + text.Substring(index + 1);
            pos = index + 2;
        }
        return text;
    }

    internal static bool IsMouseOverWindow(IntPtr handle)
    {
        IntPtr hWnd = C1.Util.Win.Win32.WindowFromPoint(
            new C1.Util.Win.Win32.POINT(Control.MousePosition));

        while (hWnd != IntPtr.Zero && hWnd != handle)
            hWnd = C1.Util.Win.Win32.GetParent(hWnd);

        return hWnd != IntPtr.Zero;
    }

    /// <summary>
    /// Gives the focus back to the control that had it before the ribbon control.
    /// </summary>
    /// <param name="ribbonControl">Ribbon control that stores the previous focus.</param>
    /// <returns>True if the focus was restored.</returns>
    internal static bool RestorePreviousFocus(C1.Win.Ribbon.IRibbonControl ribbonControl)
    {
        Control c = ribbonControl.PreviousFocus;
        if (c != null)
        {
            ribbonControl.PreviousFocus = null;
            if (!c.IsDisposed && c.Visible && c.Enabled)
            {
                c.Focus();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the control with focus.
    /// </summary>
    /// <param name="parentControl">Parent control (usually a form).</param>
    /// <returns>Control with focus.</returns>
    internal static Control GetDeepestActiveControl(ContainerControl parentControl)
    {
        Control c = parentControl.ActiveControl;

        ContainerControl c2 = c as ContainerControl;
        if (c2 != null)
            return GetDeepestActiveControl(c2);

        return c ?? parentControl;
    }

    /// <summary>
    /// Returns true if the left mouse button is pressed while the mouse pointer
    /// is over the visible <see cref="Control"/>.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    internal static bool IsMousePressedOver(Control c)
    {
        bool res = false;
        if (Control.MouseButtons == MouseButtons.Left && c.Visible)
        {
            Point p = c.PointToClient(Control.MousePosition);
            if (p.X >= 0 && p.Y >= 0 && p.X <= c.Width && p.Y <= c.Height)
            {
                res = true;
            }
        }
        return res;
    }

    internal static bool IsSameThreadAsForeground(IntPtr handle)
    {
        bool trust = true;
        int idProcess = 0;
        C1.Util.Win.Win32.GetWindowThreadProcessId(handle, ref idProcess);
        IntPtr topWebForm = C1.Util.Win.Win32.GetForegroundWindow(); // process may own top level form...
        if (topWebForm != IntPtr.Zero)
        {
            int idProc = 0;
            C1.Util.Win.Win32.GetWindowThreadProcessId(topWebForm, ref idProc);
            if (idProc != idProcess)
                trust = false;
        }
        return trust;
    }

    internal static bool IsFormMaximized(System.Windows.Forms.Form hostForm)
    {
        if (!hostForm.IsHandleCreated)
            return hostForm.WindowState == FormWindowState.Maximized;

        C1.Util.Win.Win32.WINDOWINFO wi = C1.Util.Win.Win32.WINDOWINFO.CreateInitialized();
        C1.Util.Win.Win32.GetWindowInfo(hostForm.Handle, ref wi);
        if ((wi.dwStyle & C1.Util.Win.Win32.WS_MAXIMIZE) == C1.Util.Win.Win32.WS_MAXIMIZE)
            return true;

        return false;
    }

    internal static bool IsFormMinimized(System.Windows.Forms.Form hostForm)
    {
        if (!hostForm.IsHandleCreated)
            return hostForm.WindowState == FormWindowState.Minimized;

        C1.Util.Win.Win32.WINDOWINFO wi = C1.Util.Win.Win32.WINDOWINFO.CreateInitialized();
        C1.Util.Win.Win32.GetWindowInfo(hostForm.Handle, ref wi);
        if ((wi.dwStyle & C1.Util.Win.Win32.WS_MINIMIZE) == C1.Util.Win.Win32.WS_MINIMIZE)
            return true;

        return false;
    }

    internal static void BringFormsToFront(System.Windows.Forms.Form[] forms)
    {
        IntPtr hWnd = IntPtr.Zero;
        const uint uFlags = 0x0001 | 0x0002 | 0x0010 | 0x0200;

        for (int i = 0; i < forms.Length; i++)
        {
            Form f = forms[i];
            if (f.Visible)
            {
                hWnd = f.Handle;
                break;
            }
        }

        if (hWnd != IntPtr.Zero)
        {
            var list = new List<Form>();
            // will sort form by z-order
            hWnd = C1.Util.Win.Win32.GetWindow(hWnd, C1.Util.Win.Win32.GW_HWNDFIRST);
            while (hWnd != IntPtr.Zero)
            {
                for (int i = 0; i < forms.Length; i++)
                {
                    Form f = forms[i];
                    if (f.IsHandleCreated && (f.Handle == hWnd))
                    {
                        list.Add(f);
                        break;
                    }
                }
                hWnd = C1.Util.Win.Win32.GetWindow(hWnd, C1.Util.Win.Win32.GW_HWNDNEXT);
            }

            for (int i = list.Count - 1; i >= 0; i--)
            {
                Form form = list[i];
                C1.Util.Win.Win32.SetWindowPos(form.Handle,
                    form.TopMost ? new IntPtr(C1.Util.Win.Win32.HWND_TOPMOST) : IntPtr.Zero, 0, 0, 0, 0, uFlags);
            }
        }
    }

    /// <summary>
    /// Hides tooltip and shifts focus to form current element.
    /// </summary>
    /// <param name="c">Widget which has focus.</param>
    /// <param name="tooltip">Currently showed tooltip.</param>
    internal static void ActivateOwnerForm(Control c, C1.Win.SuperTooltip.C1SuperTooltipBase tooltip)
    {
        if (tooltip != null && tooltip.TrackingMode)
        {
            tooltip.Hide();
            System.Windows.Forms.Form f = c.FindForm();
            if (f != null)
            {
                // if it is not the active form, draw its caption as active
                if (f != Form.ActiveForm)
                {
                    C1.Util.Win.Win32.SendMessage(f.Handle, 0x0086 /* WM_NCACTIVATE */, new IntPtr(1), IntPtr.Zero);
                }

                // shift focus to form element
                if (f.CanFocus)
                    f.Focus();
                // if it is the "root" form, force redrawing
                if (f.AllowTransparency)
                    f.Invalidate();
            }
        }
    }

    internal static void ThrowMustBeGreaterOrEqual(string paramName, int value, int minValue)
    {
        throw new ArgumentException(string.Format(C1.Win.Ribbon.Localization.Strings.MiscStrings.MustBeGreaterOrEqual, value, paramName, minValue), paramName);
    }

    internal static void ThrowMustBeGreaterOrEqualDecimal(string paramName, decimal value, decimal minValue)
    {
        throw new ArgumentException(string.Format(C1.Win.Ribbon.Localization.Strings.MiscStrings.MustBeGreaterOrEqual, value, paramName, minValue), paramName);
    }

    internal static void ThrowMustBeLessOrEqual(string paramName, int value, int maxValue)
    {
        throw new ArgumentException(string.Format(C1.Win.Ribbon.Localization.Strings.MiscStrings.MustBeLessOrEqual, value, paramName, maxValue), paramName);
    }

    internal static void ThrowMustBeLessOrEqualDecimal(string paramName, decimal value, decimal maxValue)
    {
        throw new ArgumentException(string.Format(C1.Win.Ribbon.Localization.Strings.MiscStrings.MustBeLessOrEqual, value, paramName, maxValue), paramName);
    }

    internal static void ThrowMustBePositive(string paramName)
    {
        throw new ArgumentException(string.Format(C1.Win.Ribbon.Localization.Strings.MiscStrings.ValueMustBePositive, paramName), paramName);
    }

    #endregion  // Misc

    #region Keys

    internal static Keys ParseKeys(string name)
    {
        if (name.Length == 0)
            return Keys.None;

        string[] list = name.Split('+');
        Keys keys = Keys.None;
        bool ctrlKeyIsFound = false;
        for (int i = 0; i < list.Length; i++)
        {
            string keyName = list[i].Trim();

            object o = _keyTable[keyName];

            if (o == null)
                o = Enum.Parse(typeof(Keys), keyName);

            if (o == null)
                throw new FormatException("Key name is not valid.");

            Keys k = (Keys)o;
            if (((int)k & 0xFFFF) != 0)
            {
                if (ctrlKeyIsFound)
                    throw new FormatException("Key combination is not valid.");
                ctrlKeyIsFound = true;
            }
            keys |= k;
        }
        return keys;
    }

    internal static string KeysToString(Keys key)
    {
        StringBuilder sb = new StringBuilder(32);

        Keys mask = key & unchecked((Keys)0xFFFF0000);
        bool plusNeeded = false;

        // scan all keys for mask
        List<string> keys = _keyNames;
        for (int i = 0; i < keys.Count; i++)
        {
            string name = keys[i];
            Keys k = (Keys)_keyTable[name];
            if ((k & mask) != Keys.None)
            {
                if (plusNeeded)
                    sb.Append('+');
                sb.Append(name);
                plusNeeded = true;
            }
        }

        if (plusNeeded)
            sb.Append('+');

        // scan all keys for key code
        Keys keyCode = key & (Keys)0xFFFF;
        bool found = false;
        for (int i = 0; i < keys.Count; i++)
        {
            string name = keys[i];
            object k = _keyTable[name];
            if (k.Equals(keyCode))
            {
                sb.Append(name);
                found = true;
                break;
            }
        }

        // scan all keys for key name
        if (!found)
        {
            if (Enum.IsDefined(typeof(Keys), (int)keyCode))
                sb.Append(keyCode.ToString());
        }

        return sb.ToString();
    }

    #endregion  // Keys

    #region Image

    internal static Color EnsureOpaque(Color c)
    {
        if (c.A < 255)
            c = Color.FromArgb(255, c);

        return c;
    }

    /// <summary>
    /// Draws the image stretched to the given rectangle, keeping its edges and corners
    /// (up to a third of each size) unscaled: first the middle part, then the edges,
    /// then the corners.
    /// </summary>
    internal static void DrawNineSlice(Graphics g, Image srcImage, int x, int y, int width, int height)
    {
        int w = srcImage.Width;
        int h = srcImage.Height;

        if (h == height)
        {
            if (w != width)
                DrawHorizontalThreeSlice(g, srcImage, x, y, width, height);
            else
                g.DrawImage(srcImage, x, y);
            return;
        }

        if (w == width)
        {
            DrawVerticalThreeSlice(g, srcImage, x, y, width, height);
            return;
        }

        int maxLeftImageWidth = Math.Min(w / 3, width / 3);
        int maxTopImageHeight = Math.Min(h / 3, height / 3);
        int maxEdgesSizes = maxLeftImageWidth + maxLeftImageWidth;
        int maxEdgesSizeY = maxTopImageHeight + maxTopImageHeight;

        Rectangle r = new Rectangle(x + maxLeftImageWidth, y + maxTopImageHeight, width - maxEdgesSizes, height - maxEdgesSizeY);
        g.DrawImage(srcImage, r, maxLeftImageWidth, maxTopImageHeight, w - maxEdgesSizes, h - maxEdgesSizeY, GraphicsUnit.Pixel);


        if ((maxLeftImageWidth > 0) && (maxTopImageHeight > 0))
        {
            r.X = x;
            r.Width = maxLeftImageWidth;
            g.DrawImage(srcImage, r, 0, maxTopImageHeight, maxLeftImageWidth, h - maxEdgesSizeY, GraphicsUnit.Pixel);

            r.X = x + width - maxLeftImageWidth;
            g.DrawImage(srcImage, r, w - maxLeftImageWidth, maxTopImageHeight, maxLeftImageWidth, h - maxEdgesSizeY, GraphicsUnit.Pixel);

            r.X = x + maxLeftImageWidth;
            r.Width = width - maxEdgesSizes;
            r.Y = y;
            r.Height = maxTopImageHeight;
            g.DrawImage(srcImage, r, maxLeftImageWidth, 0, w - maxEdgesSizes, maxTopImageHeight, GraphicsUnit.Pixel);

            r.Y = y + height - maxTopImageHeight;
            g.DrawImage(srcImage, r, maxLeftImageWidth, h - maxTopImageHeight, w - maxEdgesSizes, maxTopImageHeight, GraphicsUnit.Pixel);

            // bottom left
            r.X = x;
            r.Width = maxLeftImageWidth;
            g.DrawImage(srcImage, r, 0, h - maxTopImageHeight, maxLeftImageWidth, maxTopImageHeight, GraphicsUnit.Pixel);

            // bottom right
            r.X = x + width - maxLeftImageWidth;
            g.DrawImage(srcImage, r, w - maxLeftImageWidth, h - maxTopImageHeight, maxLeftImageWidth, maxTopImageHeight, GraphicsUnit.Pixel);

            // top right
            r.Y = y;
            g.DrawImage(srcImage, r, w - maxLeftImageWidth, 0, maxLeftImageWidth, maxTopImageHeight, GraphicsUnit.Pixel);

            // top left
            r.X = x;
            g.DrawImage(srcImage, r, 0, 0, maxLeftImageWidth, maxTopImageHeight, GraphicsUnit.Pixel);
            return;
        }


        if (maxLeftImageWidth > 0)
        {
            r.X = x;
            r.Width = maxLeftImageWidth;
            g.DrawImage(srcImage, r, 0, 0, maxLeftImageWidth, h, GraphicsUnit.Pixel);

            r.X = x + width - maxLeftImageWidth;
            g.DrawImage(srcImage, r, w - maxLeftImageWidth, 0, maxLeftImageWidth, h, GraphicsUnit.Pixel);
        }
        else
        {
            if (maxTopImageHeight > 0)
            {
                r.Y = y;
                r.Height = maxTopImageHeight;
                g.DrawImage(srcImage, r, 0, 0, w, maxTopImageHeight, GraphicsUnit.Pixel);
                r.Y = y + height - maxTopImageHeight;
                g.DrawImage(srcImage, r, 0, h - maxTopImageHeight, w, maxTopImageHeight, GraphicsUnit.Pixel);
            }
        }
    }

    internal static void DrawHorizontalThreeSlice(Graphics g, Image srcImage, int x, int y, int width, int height)
    {
        int w = srcImage.Width;
        int h = srcImage.Height;
        int maxLeftImageWidth = Math.Min(w / 3, width / 3);

        Rectangle r = new Rectangle(x + maxLeftImageWidth, y, width - maxLeftImageWidth - maxLeftImageWidth, height);
        g.DrawImage(srcImage, r, maxLeftImageWidth, 0, w - maxLeftImageWidth - maxLeftImageWidth, h, GraphicsUnit.Pixel);

        if (maxLeftImageWidth > 0)
        {
            r.X = x;
            r.Width = maxLeftImageWidth;
            g.DrawImage(srcImage, r, 0, 0, maxLeftImageWidth, h, GraphicsUnit.Pixel);

            r.X = x + width - maxLeftImageWidth;
            g.DrawImage(srcImage, r, w - maxLeftImageWidth, 0, maxLeftImageWidth, h, GraphicsUnit.Pixel);
        }
    }

    internal static void DrawVerticalThreeSlice(Graphics g, Image srcImage, int x, int y, int width, int height)
    {
        int w = srcImage.Width;
        int h = srcImage.Height;
        int maxTopImageHeight = Math.Min(h / 3, height / 3);

        Rectangle r = new Rectangle(x, y + maxTopImageHeight, width, height - maxTopImageHeight - maxTopImageHeight);
        g.DrawImage(srcImage, r, 0, maxTopImageHeight, w, h - maxTopImageHeight - maxTopImageHeight, GraphicsUnit.Pixel);

        if (maxTopImageHeight > 0)
        {
            r.Y = y;
            r.Height = maxTopImageHeight;
            g.DrawImage(srcImage, r, 0, 0, w, maxTopImageHeight, GraphicsUnit.Pixel);
            r.Y = y + height - maxTopImageHeight;
            g.DrawImage(srcImage, r, 0, h - maxTopImageHeight, w, maxTopImageHeight, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Extract images from provided one.
    /// </summary>
    /// <param name="img">Image to be splited.</param>
    /// <param name="index">Index of returned image.</param>
    /// <param name="total_states">Total number of states provided on
    /// provided image.</param>
    /// <returns>Splitted image for specified state.</returns>
    internal static Image ExtractColumn(Image img, int index, int total_states)
    {
        Bitmap image = null;

        if ((img != null) && (index < total_states))
        {
            int height = img.Height;
            int width = img.Width / total_states;

            image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);

            Graphics g = Graphics.FromImage(image);

            g.DrawImage(img, new Rectangle(0, 0, width, height),
                index * width, 0, width, height, GraphicsUnit.Pixel, null, null, System.IntPtr.Zero);
            g.Dispose();
        }

        return image;
    }

    /// <summary>
    /// Extract images from provided one.
    /// </summary>
    /// <param name="img">Image to be splited.</param>
    /// <param name="index">Index of returned image.</param>
    /// <param name="total_states">Total number of states provided on
    /// provided image.</param>
    /// <returns>Splitted image for specified state.</returns>
    internal static Image ExtractRow(Image img, int index, int total_states)
    {
        Bitmap image = null;

        if ((img != null) && (index < total_states))
        {
            int height = img.Height / total_states;
            int width = img.Width;


            image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            Graphics g = Graphics.FromImage(image);

            g.DrawImage(img, new Rectangle(0, 0, width, height),
                0, index * height, width, height, GraphicsUnit.Pixel, null, null, System.IntPtr.Zero);
            g.Dispose();
        }

        return image;
    }

    /// <summary>
    /// Extract images from provided one.
    /// </summary>
    /// <param name="img">Image to be splited.</param>
    /// <param name="column">Column of the returned image.</param>
    /// <param name="totalColumns">Total number of columns on the provided image.</param>
    /// <param name="row">Row of the returned image.</param>
    /// <param name="totalRows">Total number of rows on the provided image.</param>
    /// <returns>Splitted image for specified column and row.</returns>
    internal static Image ExtractTile(Image img, int column, int totalColumns, int row, int totalRows)
    {
        Bitmap image = null;

        if ((img != null) && (column < totalColumns) && (row < totalRows))
        {
            int width = img.Width / totalColumns;
            int height = img.Height / totalRows;

            image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);

            Graphics g = Graphics.FromImage(image);

            g.DrawImage(img, new Rectangle(0, 0, width, height),
                column * width, row * height, width, height, GraphicsUnit.Pixel, null, null, System.IntPtr.Zero);
            g.Dispose();
        }

        return image;
    }

    /// <summary>
    /// Returns the perceived brightness of the <see cref="Color"/> (0 - 255).
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    internal static double Brightness(Color c)
    {
        return (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
    }
    /// <summary>
    /// Returns true if <see cref="Color"/> is light. We count value as light if its brightness is greater than 128.
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    internal static bool IsLightColor(Color c)
    {
        if (c.IsEmpty)
            return true;

        double lightedness = Brightness(c);

        return lightedness > 128d;
    }
    #endregion // Image
}
