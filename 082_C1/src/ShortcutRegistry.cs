/*
 * Static table of keyboard shortcuts, filled once by the static constructor. Toolstrip buttons ask
 * MatchesShortcut whether a key press belongs to their command, and GetShortcutText gives a
 * display string. A command may have several entries, and entries are kept in registration order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.NormeRel.ToolStrips;

static class ShortcutRegistry
{
    static List<KeyShortcut> actions = new List<KeyShortcut>();

    /// <summary>
    /// Returns the first entry for the command. Copy therefore shows its Control and C entry rather
    /// than the later Shift and Insert one. A command with no entry gives an empty string.
    /// </summary>
    public static string GetShortcutText(CommandButton button)
    {
        foreach (KeyShortcut action in actions)
        {
            if (action.Command == button)
                return action.ToString();
        }
        return "";
    }
    /// <summary>
    /// Bits 1, 2 and 4 of the modifiers value become the Ctrl, Alt and Shift flags.
    /// </summary>
    static void Register(ShortcutModifiers modifiers, Keys key, CommandButton button)
    {
        actions.Add(new KeyShortcut(((int)modifiers & 1) == 1,
            ((int)modifiers & 2) == 2,
            ((int)modifiers & 4) == 4, key, button));
    }
    /// <summary>
    /// All three modifier states must match exactly, so Ctrl with Shift and B does not trigger an
    /// entry registered for Control and B.
    /// </summary>
    internal static bool MatchesShortcut(bool aControl, bool aAlt, bool aShift, Keys key, CommandButton button)
    {
        // find hot key 
        foreach (KeyShortcut action in actions)
        {
            if (action.Command == button) // find command
                // check current key combinations
                if (action.Ctrl == aControl &&
                    action.Alt == aAlt &&
                    action.Shift == aShift &&
                    key == action.Key)
                        return true;
        }
        return false;
    }
    static ShortcutRegistry()
    {
        Register(ShortcutModifiers.Control, Keys.B, CommandButton.Bold);
        Register(ShortcutModifiers.Control, Keys.I, CommandButton.Italic);
        Register(ShortcutModifiers.Control, Keys.U, CommandButton.Underline);
        Register(ShortcutModifiers.Control , Keys.Z, CommandButton.Undo);
        Register(ShortcutModifiers.Control , Keys.Y, CommandButton.Redo);
        Register(ShortcutModifiers.Control , Keys.A, CommandButton.SelectAll);
        Register(ShortcutModifiers.Control , Keys.C, CommandButton.Copy);
        Register(ShortcutModifiers.Shift , Keys.Insert, CommandButton.Copy);
        Register(ShortcutModifiers.Control , Keys.X, CommandButton.Cut);
        Register(ShortcutModifiers.Control , Keys.Delete, CommandButton.Cut);
        Register(ShortcutModifiers.Control , Keys.V, CommandButton.Paste);
        Register(ShortcutModifiers.Shift , Keys.Insert, CommandButton.Paste);
        Register(ShortcutModifiers.Control , Keys.Space, CommandButton.ClearFormatting);
        Register(ShortcutModifiers.Control , Keys.F, CommandButton.Find);
        Register(ShortcutModifiers.Control , Keys.H, CommandButton.Replace);
        Register(ShortcutModifiers.Control , Keys.P, CommandButton.Print);
        Register(ShortcutModifiers.Control , Keys.S, CommandButton.Save);
        Register(ShortcutModifiers.Control , Keys.N, CommandButton.New);
        Register(ShortcutModifiers.Control , Keys.O, CommandButton.Open);
    }
}
