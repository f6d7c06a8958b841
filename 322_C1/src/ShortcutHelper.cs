/*
 * Converts pressed keys into Shortcut values and formats shortcuts for display. BuildShortcut maps
 * a Keys name and modifier flags to the spelling Shortcut members use, then asks the enum's
 * TypeConverter to parse it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

// helper class used by CalviNix
internal class ShortcutHelper
{
    /// <summary>
    /// The lookahead matches a modifier only when something follows it, so a trailing modifier gets
    /// no plus sign. Matching ignores case.
    /// </summary>
    private static Regex _modifierRegex = new Regex("(Alt|Ctrl|Shift)(?=.)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
    private static TypeConverter _shortcutConverter = TypeDescriptor.GetConverter(typeof(Shortcut));

    private static string FormatShortcut(Shortcut shortcut)
    {
        // "$&" reinserts the matched modifier. For example, CtrlShiftS becomes Ctrl+Shift+S.
        return _modifierRegex.Replace(shortcut.ToString(), "$&+");
    }

    public static string ToDisplayString(Shortcut shortcut)
    {
        return FormatShortcut(shortcut);
    }

    /// <summary>
    /// Nothing is shown while no shortcut is assigned, not even custom text. Otherwise the custom
    /// text is shown, or else the formatted shortcut.
    /// </summary>
    public static string GetCommandShortcutText(C1.Win.CalviNix.CalviNix command)
    {
        // Returns nothing while no shortcut is assigned, even if custom text is set.
        if (command.Shortcut == Shortcut.None)
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(command.ShortcutText))
        {
            return FormatShortcut(command.Shortcut);
        }
        return command.ShortcutText;
    }

    public static Shortcut BuildShortcut(int keyCode, bool alt, bool ctrl, bool shift)
    {
        string name = ((Keys)keyCode).ToString();

        // Keys names D0 through D9 lose their D, so D5 becomes 5.
        if (name.CompareTo("D0") >= 0 && name.CompareTo("D9") <= 0)
        {
            name = name.Substring(1);
        }
        else if (name == "Delete")
        {
            name = "Del";
        }
        else if (name == "Insert")
        {
            name = "Ins";
        }
        else if (name == "Back")
        {
            name = "Bksp";
        }
        else if (name == "Left")
        {
            name = "LeftArrow";
        }
        else if (name == "Right")
        {
            name = "RightArrow";
        }
        else if (name == "Down")
        {
            name = "DownArrow";
        }
        else if (name == "Up")
        {
            name = "UpArrow";
        }

        // Prefixes are added Shift first and Alt last, giving the Alt, Ctrl, Shift order of
        // Shortcut names. For example, F5 with Ctrl and Shift becomes CtrlShiftF5.
        if (shift)
        {
            name = "Shift" + name;
        }
        if (ctrl)
        {
            name = "Ctrl" + name;
        }
        if (alt)
        {
            name = "Alt" + name;
        }

        // A name the converter rejects, such as a combination with no Shortcut member, returns
        // Shortcut.None, which callers treat as no shortcut.
        if (_shortcutConverter.IsValid(name))
        {
            return (Shortcut)_shortcutConverter.ConvertFromInvariantString(name);
        }

        return Shortcut.None;
    }
}
