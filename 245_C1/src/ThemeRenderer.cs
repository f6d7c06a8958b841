/*
 * Draws edit, combo, scroll, spin and button parts with the visual-styles theme API when theming
 * is active; otherwise it falls back to ControlPaint or reports failure to the caller. Each theme
 * class handle is opened lazily on first use through OpenThemeData and cached in its field.
 * ReleaseThemeHandles closes them all on Dispose and whenever a theme draw call returns nonzero,
 * so the next draw reopens them. Each themed draw that starts from a Graphics takes its HDC and
 * releases it in a finally block. The static fields hold OS checks shared by all instances.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Win;

internal class ThemeRenderer : IDisposable
{
    internal const int ThemePartBase = 1;
    internal const int ThemeStateNormal = 1;
    internal const int ThemeStatePressed = 1;
    internal const int ThemeStateDisabled = 2;
    internal const int ThemeStateHot = 1;
    internal const int ThemeStateChecked = 4;
    internal const int ThemeStateDefault = 1;
    /// <summary>
    /// Scroll bases are added to the BorderState value minus one, as traced in DrawLeftScrollButton
    /// and DrawRightScrollButton.
    /// </summary>
    internal const int ScrollLeftBase = 9;
    internal const int ScrollRightBase = 10;
    internal const int SpinUpBase = 11;
    internal const int SpinDownBase = 12;
    internal const int ScrollArrowOffset = 13;
    internal const int ButtonBase = 14;
    internal const int ComboBase = 15;
    internal const int EditBase = 16;

    /// <summary>
    /// Static, so every constructor call overwrites it and the latest instance's setting applies to
    /// all instances.
    /// </summary>
    private static bool useThemes;
    private Control owner;
    /// <summary>
    /// Once Dispose sets this, every draw method skips theming and the cached handles are not
    /// reopened.
    /// </summary>
    private bool disposed;
    private IntPtr editTheme;
    private IntPtr comboTheme;
    private IntPtr scrollBarTheme;
    private IntPtr spinTheme;
    private IntPtr buttonTheme;
    private static bool themesPresent;
    private static bool dwmFailed;

    /// <summary>
    /// Any exception while querying the feature leaves themes treated as absent.
    /// </summary>
    static ThemeRenderer()
    {
        try
        {
            themesPresent = OSFeature.Feature.IsPresent(OSFeature.Themes);
        }
        catch
        {
            themesPresent = false;
        }
    }

    /// <summary>
    /// forceThemes turns themes on regardless of the OS checks. If any check throws, the catch
    /// leaves useThemes at whatever it held before, possibly a value set by another instance.
    /// </summary>
    internal ThemeRenderer(Control owner, bool forceThemes)
    {
        this.owner = owner;
        try
        {
            useThemes = forceThemes || themesPresent && Win32.IsAppThemed() && Win32.IsThemeActive() && UseVisualStyles;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Major version 6 or above qualifies; 5.x qualifies only when Minor is at least 1 and
    /// MajorRevision at least 1.
    /// </summary>
    internal static bool IsXpOrLater
    {
        get
        {
            Version version = Environment.OSVersion.Version;
            return version.Major > 5 || version.Major == 5 && version.Minor >= 1 && !(version.MajorRevision < 1);
        }
    }

    internal static bool IsVistaOrLater
    {
        get
        {
            return Environment.OSVersion.Version.Major >= 6;
        }
    }

    /// <summary>
    /// Returns false before Vista without calling DWM. The first exception from the call sets
    /// dwmFailed, and from then on every instance returns false without trying again.
    /// </summary>
    internal static bool IsDwmCompositionEnabled
    {
        get
        {
            if (dwmFailed)
            {
                return false;
            }
            bool enabled = false;
            try
            {
                if (IsVistaOrLater)
                {
                    Win32.DwmIsCompositionEnabled(ref enabled);
                }
            }
            catch
            {
                dwmFailed = true;
            }
            return enabled;
        }
    }

    /// <summary>
    /// Reads Application.UseVisualStyles by reflection, public or not; if the property is missing
    /// or the read throws, visual styles are assumed on.
    /// </summary>
    public static bool UseVisualStyles
    {
        get
        {
            bool result = true;
            try
            {
                PropertyInfo property = typeof(Application).GetProperty("UseVisualStyles", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (property != null)
                {
                    result = (bool)property.GetValue(null, null);
                }
            }
            catch
            {
                result = true;
            }
            return result;
        }
    }

    void IDisposable.Dispose()
    {
        // disposed is set before the handles are closed, so later draws cannot reopen them.
        disposed = true;
        ReleaseThemeHandles();
    }

    /// <summary>
    /// Each handle is zeroed after closing, so a second call, or a call after Dispose, never closes
    /// a handle twice.
    /// </summary>
    internal void ReleaseThemeHandles()
    {
        if (editTheme != IntPtr.Zero)
        {
            Win32.CloseThemeData(editTheme);
            editTheme = IntPtr.Zero;
        }
        if (comboTheme != IntPtr.Zero)
        {
            Win32.CloseThemeData(comboTheme);
            comboTheme = IntPtr.Zero;
        }
        if (spinTheme != IntPtr.Zero)
        {
            Win32.CloseThemeData(spinTheme);
            spinTheme = IntPtr.Zero;
        }
        if (buttonTheme != IntPtr.Zero)
        {
            Win32.CloseThemeData(buttonTheme);
            buttonTheme = IntPtr.Zero;
        }
        if (scrollBarTheme != IntPtr.Zero)
        {
            Win32.CloseThemeData(scrollBarTheme);
            scrollBarTheme = IntPtr.Zero;
        }
    }

    /// <summary>
    /// A partially transparent part first has the owner's parent background painted behind it, but
    /// only when an owner was given. A nonzero result from DrawThemeBackground is treated as
    /// failure and drops every cached handle.
    /// </summary>
    internal void DrawThemeBackgroundPart(IntPtr hdc, IntPtr theme, Rectangle bounds, int part, int state)
    {
        Win32.RECT rect = new Win32.RECT(bounds);
        if (Win32.IsThemeBackgroundPartiallyTransparent(theme, part, state) && owner != null)
        {
            Win32.DrawThemeParentBackground(owner.Handle, hdc, ref rect);
        }
        if (Win32.DrawThemeBackground(theme, hdc, part, state, ref rect, IntPtr.Zero) != IntPtr.Zero)
        {
            ReleaseThemeHandles();
        }
    }

    /// <summary>
    /// text must not be null, since its length is read; DrawButton checks this before calling. A
    /// nonzero result drops every cached handle, as in DrawThemeBackgroundPart.
    /// </summary>
    internal void DrawThemeTextPart(IntPtr hdc, IntPtr theme, Rectangle bounds, int part, int state, string text, int textFlags, int textFlags2)
    {
        Win32.RECT rect = new Win32.RECT(bounds);
        if (Win32.DrawThemeText(theme, hdc, part, state, text, text.Length, textFlags, textFlags2, ref rect) != IntPtr.Zero)
        {
            ReleaseThemeHandles();
        }
    }

    internal void DrawImage(Graphics g, Image image, Rectangle bounds, Color backColor, bool enabled, bool rightToLeft)
    {
        ImageRenderer.DrawDisabledImage(g, image, bounds, backColor, enabled, rightToLeft);
    }

    /// <summary>
    /// Returns false when theming is off, the renderer is disposed or the EDIT theme cannot be
    /// opened, leaving the caller to draw the border itself; no fallback drawing is done here.
    /// </summary>
    internal bool TryDrawEditBackground(Graphics g, Rectangle bounds, BorderState state)
    {
        if (useThemes && !disposed)
        {
            if (editTheme == IntPtr.Zero)
            {
                editTheme = Win32.OpenThemeData(IntPtr.Zero, "EDIT");
            }
            if (editTheme != IntPtr.Zero)
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    DrawThemeBackgroundPart(hdc, editTheme, bounds, 1, (int)state);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts from Flat or Normal. Disabled adds Inactive, while Pressed replaces the whole value
    /// with Flat and Pushed, whatever flat says.
    /// </summary>
    internal ButtonState GetButtonState(BorderState state, bool flat)
    {
        ButtonState result = flat ? ButtonState.Flat : ButtonState.Normal;
        if (state == BorderState.Disabled)
        {
            result |= ButtonState.Inactive;
        }
        else if (state == BorderState.Pressed)
        {
            result = ButtonState.Flat | ButtonState.Pushed;
        }
        return result;
    }

    /// <summary>
    /// The themed path draws part 1 of COMBOBOX with the BorderState value as theme state;
    /// otherwise ControlPaint draws the classic button.
    /// </summary>
    internal void DrawComboButton(Graphics g, Rectangle bounds, BorderState state, bool flat)
    {
        if (useThemes && !disposed)
        {
            if (comboTheme == IntPtr.Zero)
            {
                comboTheme = Win32.OpenThemeData(IntPtr.Zero, "COMBOBOX");
            }
            if (comboTheme != IntPtr.Zero)
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    DrawThemeBackgroundPart(hdc, comboTheme, bounds, 1, (int)state);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
                return;
            }
        }
        ControlPaint.DrawComboButton(g, bounds, GetButtonState(state, flat));
    }

    internal void DrawLeftScrollButton(Graphics g, Rectangle bounds, BorderState state, bool flat)
    {
        if (useThemes && !disposed)
        {
            if (scrollBarTheme == IntPtr.Zero)
            {
                scrollBarTheme = Win32.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
            }
            if (scrollBarTheme != IntPtr.Zero)
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    // The theme state is ScrollLeftBase plus state minus one, so a state of 1
                    // draws theme state 9 and a state of 2 draws 10.
                    DrawThemeBackgroundPart(hdc, scrollBarTheme, bounds, 1, ScrollLeftBase + (int)state - 1);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
                return;
            }
        }
        ControlPaint.DrawScrollButton(g, bounds, ScrollButton.Left, GetButtonState(state, flat));
    }

    internal void DrawRightScrollButton(Graphics g, Rectangle bounds, BorderState state, bool flat)
    {
        if (useThemes && !disposed)
        {
            if (scrollBarTheme == IntPtr.Zero)
            {
                scrollBarTheme = Win32.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
            }
            if (scrollBarTheme != IntPtr.Zero)
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    // Uses ScrollArrowOffset as base, so a state of 1 draws theme state 13.
                    DrawThemeBackgroundPart(hdc, scrollBarTheme, bounds, 1, ScrollArrowOffset + (int)state - 1);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
                return;
            }
        }
        ControlPaint.DrawScrollButton(g, bounds, ScrollButton.Right, GetButtonState(state, flat));
    }

    /// <summary>
    /// Both buttons share one HDC, using part 1 for the upper button and part 2 for the lower, each
    /// with its own state. The fallback draws both as classic up and down scroll buttons.
    /// </summary>
    internal void DrawSpinButtons(Graphics g, Rectangle upBounds, Rectangle downBounds, BorderState upState, BorderState downState, bool flat)
    {
        if (useThemes && !disposed)
        {
            if (spinTheme == IntPtr.Zero)
            {
                spinTheme = Win32.OpenThemeData(IntPtr.Zero, "SPIN");
            }
            if (spinTheme != IntPtr.Zero)
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    DrawThemeBackgroundPart(hdc, spinTheme, upBounds, 1, (int)upState);
                    DrawThemeBackgroundPart(hdc, spinTheme, downBounds, 2, (int)downState);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
                return;
            }
        }
        ControlPaint.DrawScrollButton(g, upBounds, ScrollButton.Up, GetButtonState(upState, flat));
        ControlPaint.DrawScrollButton(g, downBounds, ScrollButton.Down, GetButtonState(downState, flat));
    }

    /// <summary>
    /// Returns true when drawn with the theme, including the text when it is non-empty. Returns
    /// false after the ControlPaint fallback, which draws no text, so the caller must draw the text
    /// itself.
    /// </summary>
    internal bool DrawButton(Graphics g, Rectangle bounds, BorderState state, bool flat, string text)
    {
        if (useThemes && !disposed)
        {
            if (buttonTheme == IntPtr.Zero)
            {
                buttonTheme = Win32.OpenThemeData(IntPtr.Zero, "BUTTON");
            }
            if (buttonTheme != IntPtr.Zero)
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    DrawThemeBackgroundPart(hdc, buttonTheme, bounds, 1, (int)state);
                    if (text != null && text.Length > 0)
                    {
                        DrawThemeTextPart(hdc, buttonTheme, bounds, 1, (int)state, text, 37, 0);
                    }
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
                return true;
            }
        }
        ControlPaint.DrawButton(g, bounds, GetButtonState(state, flat));
        return false;
    }

    /// <summary>
    /// Draws into a caller-supplied HDC, so no Graphics is locked here; returns false without
    /// drawing when theming is off or unavailable.
    /// </summary>
    internal bool DrawButtonBackground(IntPtr hdc, Rectangle bounds)
    {
        if (useThemes && !disposed)
        {
            if (buttonTheme == IntPtr.Zero)
            {
                buttonTheme = Win32.OpenThemeData(IntPtr.Zero, "BUTTON");
            }
            if (buttonTheme != IntPtr.Zero)
            {
                DrawThemeBackgroundPart(hdc, buttonTheme, bounds, 4, 1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// region stays zero unless the call succeeds. A zero result means success and returns true;
    /// any other result closes all cached handles and returns false.
    /// </summary>
    internal bool TryGetButtonBackgroundRegion(IntPtr hdc, Rectangle bounds, out IntPtr region)
    {
        region = IntPtr.Zero;
        if (useThemes && !disposed)
        {
            if (buttonTheme == IntPtr.Zero)
            {
                buttonTheme = Win32.OpenThemeData(IntPtr.Zero, "BUTTON");
            }
            if (buttonTheme != IntPtr.Zero)
            {
                Win32.RECT rect = new Win32.RECT(bounds);
                if (Win32.GetThemeBackgroundRegion(buttonTheme, hdc, 4, 1, ref rect, out region) == IntPtr.Zero)
                {
                    return true;
                }
                ReleaseThemeHandles();
            }
        }
        return false;
    }
}
