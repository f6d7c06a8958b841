/*
 * Three choices for showing hotkey prefixes: none, show, hide.
 */
namespace C1.Framework.Drawing.Gdi
{
    // Header: <Winuser.h>
    public enum HotkeyPrefix
    {
        // PREFIX
        None = 0,
        Show = 1,
        Hide = 2
    }
}
