using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
    internal static class ShortcutRegistry
    {
        #region Hotkeys table.
        private static List<KeyShortcut> cache = new List<KeyShortcut>();
        #endregion

        #region Internal members
        /// <summary>
        /// Returns the first shortcut registered for the command, so Copy shows its first entry and
        /// the later Insert entry is never shown; an empty string means none.
        /// </summary>
        public static string GetShortcutText(CommandButton A_0)
        {
            foreach (KeyShortcut h in cache)
            {
                if (h.GetCommand() == A_0)
                {
                    return h.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Bit 1 of the flags means Ctrl, bit 2 Alt and bit 4 Shift.
        /// </summary>
        private static void Register(CommandFlags A_0, Keys A_1, CommandButton A_2)
        {
            cache.Add(new KeyShortcut((1 & (int)A_0) == 1, (2 & (int)A_0) == 2, (4 & (int)A_0) == 4, A_1, A_2));
        }

        /// <summary>
        /// A command may hold several shortcuts; a match needs the command, key and every modifier
        /// to be equal.
        /// </summary>
        internal static bool HasShortcut(bool A_0, bool A_1, bool A_2, Keys A_3, CommandButton A_4)
        {
            foreach (KeyShortcut h in cache)
            {
                if (h.GetCommand() == A_4 && h.HasCtrl() == A_0 && h.HasAlt() == A_1 && h.HasShift() == A_2 && A_3 == h.GetKey())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Registration order decides which shortcut GetShortcutText shows for commands that have
        /// more than one.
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
