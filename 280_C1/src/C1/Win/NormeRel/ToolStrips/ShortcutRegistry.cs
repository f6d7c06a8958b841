/*
 * Keeps a static list of key shortcuts, built once in the static constructor, and answers two
 * queries over it. GetShortcutText gives the display text for a command's shortcut. HasShortcut
 * reports whether an exact modifier and key combination is bound to a command. Register turns a
 * CommandFlags value into the three modifier flags of a KeyShortcut.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
    internal static class ShortcutRegistry
    {
        #region Hotkeys table.
        /// <summary>
        /// List order is registration order. It decides which entry GetShortcutText reports for a
        /// command that is bound more than once.
        /// </summary>
        private static List<KeyShortcut> cache = new List<KeyShortcut>();
        #endregion

        #region Internal members
        /// <summary>
        /// Returns the text of the first matching entry, or an empty string when the command has
        /// none. Copy is registered with Keys.C before Keys.Insert, so it reports the Keys.C entry.
        /// </summary>
        public static string GetShortcutText(CommandButton command)
        {
            foreach (KeyShortcut h in cache)
            {
                if (h.GetCommand() == command)
                {
                    return h.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Bit 1 of flags becomes the Ctrl flag, bit 2 Alt and bit 4 Shift; any other bits are
        /// ignored.
        /// </summary>
        private static void Register(CommandFlags flags, Keys key, CommandButton command)
        {
            cache.Add(new KeyShortcut((1 & (int)flags) == 1, (2 & (int)flags) == 2, (4 & (int)flags) == 4, key, command));
        }

        /// <summary>
        /// Matches only when the command, all three modifiers and the key are all equal. A press
        /// with extra or missing modifiers returns false even if the key matches.
        /// </summary>
        internal static bool HasShortcut(bool hasCtrl, bool hasAlt, bool hasShift, Keys key, CommandButton command)
        {
            foreach (KeyShortcut h in cache)
            {
                if (h.GetCommand() == command && h.HasCtrl() == hasCtrl && h.HasAlt() == hasAlt && h.HasShift() == hasShift && key == h.GetKey())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Copy, Cut and Paste each have two bindings. The order of these calls fixes which binding
        /// GetShortcutText shows for each of them.
        /// </summary>
        static ShortcutRegistry()
        {
            Register(CommandFlags.V1, Keys.B, CommandButton.Bold);
            Register(CommandFlags.V1, Keys.I, CommandButton.Italic);
            Register(CommandFlags.V1, Keys.U, CommandButton.Underline);
            Register(CommandFlags.V1, Keys.Z, CommandButton.Undo);
            Register(CommandFlags.V1, Keys.Y, CommandButton.Redo);
            Register(CommandFlags.V1, Keys.A, CommandButton.SelectAll);
            Register(CommandFlags.V1, Keys.C, CommandButton.Copy);
            Register(CommandFlags.V1, Keys.Insert, CommandButton.Copy);
            Register(CommandFlags.V1, Keys.X, CommandButton.Cut);
            Register(CommandFlags.V1, Keys.Delete, CommandButton.Cut);
            Register(CommandFlags.V1, Keys.V, CommandButton.Paste);
            Register(CommandFlags.V5, Keys.Insert, CommandButton.Paste);
            Register(CommandFlags.V1, Keys.Space, CommandButton.ClearFormatting);
            Register(CommandFlags.V1, Keys.F, CommandButton.Find);
            Register(CommandFlags.V1, Keys.H, CommandButton.Replace);
            Register(CommandFlags.V1, Keys.P, CommandButton.Print);
            Register(CommandFlags.V1, Keys.S, CommandButton.Save);
            Register(CommandFlags.V1, Keys.N, CommandButton.New);
            Register(CommandFlags.V1, Keys.O, CommandButton.Open);
        }
    }
}
