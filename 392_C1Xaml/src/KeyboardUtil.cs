/*
 * Reports modifier state by combining the current window's live key state with internal flags that
 * other code can set. It also converts key presses to characters through a lookup table.
 * GetKeyString picks the table entry whose low byte equals the pressed key and uses the entry's
 * sign to choose between the unshifted and the shifted character. GetKeyArgs goes the other way,
 * from a character back to a key. Both conversions share one table, which is built on first use
 * and kept from then on.
 */
using System.Collections.Generic;
using System.Linq;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Class to aid with character/keyboard translation.
    /// </summary>
    public static class KeyboardUtil
    {
        /// <summary>
        /// These flags are set through the internal setters. Each modifier property reports pressed
        /// while its flag is true, whatever the window reports.
        /// </summary>
        private static bool _shift;
        private static bool _ctrl;
        private static bool _alt;

        /// <summary>
        /// Gets whether shift is pressed.
        /// </summary>
        public static bool Shift
        {
            get { return (Window.Current.CoreWindow.GetKeyState(VirtualKey.Shift) & CoreVirtualKeyStates.Down) != 0 || _shift; }
            internal set { _shift = value; }
        }

        /// <summary>
        /// Gets wether the Control or Command key pressed.
        /// </summary>
        public static bool Ctrl
        {
            get
            {
                // Control counts only while RightMenu is up, so Control held together with
                // RightMenu is not reported as Ctrl unless the _ctrl flag is set.
                return (Window.Current.CoreWindow.GetKeyState(VirtualKey.Control) & CoreVirtualKeyStates.Down) != 0
                   && (Window.Current.CoreWindow.GetKeyState(VirtualKey.RightMenu) & CoreVirtualKeyStates.Down) == 0
                   || _ctrl;
            }

            internal set
            {
                _ctrl = value;
            }
        }

        /// <summary>
        /// Gets wheter the alt key is pressed.
        /// </summary>
        public static bool Alt
        {
            // Unlike Shift and Ctrl, Alt never queries the window and reflects only the flag set
            // by other code.
            get { return _alt; }
            internal set { _alt = value; }
        }

        internal static bool Command
        {
            get { return Ctrl; }
        }

        private static Dictionary<int, char> _charMap;

        internal static string GetKeyString(KeyEventArgs e)
        {
            return GetKeyString(new C1KeyEventArgs(e));
        }

        internal static string GetKeyString(C1KeyEventArgs e)
        {
            // Any key pressed with Ctrl yields no character.
            if (Ctrl)
            {
                return null;
            }

            // The map packs an older key number above the platform code, e.g. 0x1E41 for A. The
            // entry is found by its low byte, the platform code, which is the virtual key value.
            var key = System.Math.Abs(GetCharacterMap().Keys.FirstOrDefault(k => (System.Math.Abs(k) & 0xFF) == (int)e.Key));
            // Unshifted characters sit under negative keys. For example, with the key whose low
            // byte is 0x41, Shift up gives -0x1E41, which maps to 'a', and Shift down keeps
            // 0x1E41, which maps to 'A'.
            if (!Shift)
            {
                key = -key;
            }

            char c;
            // The lookup fails and the method returns null in two cases. One is when no entry's
            // low byte matched, so key is 0. The other is when Shift is down on a key that has
            // only a negative entry, such as those in the last block of the table.
            if (GetCharacterMap().TryGetValue(key, out c))
            {
                return new string(c, 1);
            }

            return null;
        }

        /// <summary>
        /// The table is built on the first call and reused after that. Keys come in sign pairs: a
        /// negative key holds the unshifted character and the matching positive key holds the
        /// shifted one.
        /// </summary>
        private static Dictionary<int, char> GetCharacterMap()
        {
            if (_charMap == null)
            {
                _charMap = new Dictionary<int, char>();

                _charMap[-0x920] = ' ';

                _charMap[-0x1430] = '0';
                _charMap[-0x1531] = '1';
                _charMap[-0x1632] = '2';
                _charMap[-0x1733] = '3';
                _charMap[-0x1834] = '4';
                _charMap[-0x1935] = '5';
                _charMap[-0x1A36] = '6';
                _charMap[-0x1B37] = '7';
                _charMap[-0x1C38] = '8';
                _charMap[-0x1D39] = '9';

                _charMap[-0x1E41] = 'a';
                _charMap[-0x1F42] = 'b';
                _charMap[-0x2043] = 'c';
                _charMap[-0x2144] = 'd';
                _charMap[-0x2245] = 'e';
                _charMap[-0x2346] = 'f';
                _charMap[-0x2447] = 'g';
                _charMap[-0x2548] = 'h';
                _charMap[-0x2649] = 'i';
                _charMap[-0x274A] = 'j';
                _charMap[-0x284B] = 'k';
                _charMap[-0x294C] = 'l';
                _charMap[-0x2A4D] = 'm';
                _charMap[-0x2B4E] = 'n';
                _charMap[-0x2C4F] = 'o';
                _charMap[-0x2D50] = 'p';
                _charMap[-0x2E51] = 'q';
                _charMap[-0x2F52] = 'r';
                _charMap[-0x3053] = 's';
                _charMap[-0x3154] = 't';
                _charMap[-0x3255] = 'u';
                _charMap[-0x3356] = 'v';
                _charMap[-0x3457] = 'w';
                _charMap[-0x3558] = 'x';
                _charMap[-0x3659] = 'y';
                _charMap[-0x375A] = 'z';

                _charMap[-0xFFBA] = ';';
                _charMap[-0xFFBB] = '=';
                _charMap[-0xFFBC] = ',';
                _charMap[-0xFFBD] = '-';
                _charMap[-0xFFBE] = '.';
                _charMap[-0xFFBF] = '/';
                _charMap[-0xFFC0] = '`';
                _charMap[-0xFFDB] = '[';
                _charMap[-0xFFDC] = '\\';
                _charMap[-0xFFDD] = ']';
                _charMap[-0xFFDE] = '\'';

                _charMap[0x920] = ' ';

                _charMap[0x1430] = ')';
                _charMap[0x1531] = '!';
                _charMap[0x1632] = '@';
                _charMap[0x1733] = '#';
                _charMap[0x1834] = '$';
                _charMap[0x1935] = '%';
                _charMap[0x1A36] = '^';
                _charMap[0x1B37] = '&';
                _charMap[0x1C38] = '*';
                _charMap[0x1D39] = '(';
                _charMap[0x1E41] = 'A';
                _charMap[0x1F42] = 'B';
                _charMap[0x2043] = 'C';
                _charMap[0x2144] = 'D';
                _charMap[0x2245] = 'E';
                _charMap[0x2346] = 'F';
                _charMap[0x2447] = 'G';
                _charMap[0x2548] = 'H';
                _charMap[0x2649] = 'I';
                _charMap[0x274A] = 'J';
                _charMap[0x284B] = 'K';
                _charMap[0x294C] = 'L';
                _charMap[0x2A4D] = 'M';
                _charMap[0x2B4E] = 'N';
                _charMap[0x2C4F] = 'O';
                _charMap[0x2D50] = 'P';
                _charMap[0x2E51] = 'Q';
                _charMap[0x2F52] = 'R';
                _charMap[0x3053] = 'S';
                _charMap[0x3154] = 'T';
                _charMap[0x3255] = 'U';
                _charMap[0x3356] = 'V';
                _charMap[0x3457] = 'W';
                _charMap[0x3558] = 'X';
                _charMap[0x3659] = 'Y';
                _charMap[0x375A] = 'Z';

                _charMap[0xFFBA] = ':';
                _charMap[0xFFBB] = '+';
                _charMap[0xFFBC] = '<';
                _charMap[0xFFBD] = '_';
                _charMap[0xFFBE] = '>';
                _charMap[0xFFBF] = '?';
                _charMap[0xFFC0] = '~';
                _charMap[0xFFDB] = '{';
                _charMap[0xFFDC] = '|';
                _charMap[0xFFDD] = '}';
                _charMap[0xFFDE] = '"';

                // These entries have no positive twin, so they yield a character only while Shift
                // is up.
                _charMap[-0x4460] = '0';
                _charMap[-0x4561] = '1';
                _charMap[-0x4662] = '2';
                _charMap[-0x4763] = '3';
                _charMap[-0x4864] = '4';
                _charMap[-0x4965] = '5';
                _charMap[-0x4A66] = '6';
                _charMap[-0x4B67] = '7';
                _charMap[-0x4C68] = '8';
                _charMap[-0x4D69] = '9';
                _charMap[-0x4F6B] = '+';
                _charMap[-0x506D] = '-';
                _charMap[-0x526F] = '/';
                _charMap[-0x4E6A] = '*';
                _charMap[-0x516E] = '.';
            }

            return _charMap;
        }

        /// <summary>
        /// Finds the first table entry enumerated with this character and returns args whose Key is
        /// that entry's low byte. If the character is not in the table, it returns a C1KeyEventArgs
        /// made with no Key assigned. Shift is not carried, so 'a' and 'A' give the same Key.
        /// </summary>
        internal static C1KeyEventArgs GetKeyArgs(char c)
        {
            foreach (var pair in GetCharacterMap())
            {
                if (pair.Value == c)
                {
                    return new C1KeyEventArgs()
                    {
                        Key = (VirtualKey)(System.Math.Abs(pair.Key) & 0xFF)
                    };
                }
            }

            return new C1KeyEventArgs();
        }
    }
}
