/*
 * Translates key events into the single character they would type, and back, using a table keyed
 * by a packed key code that is built on first use. GetKeyString folds the event's Key and
 * PlatformKeyCode into one integer, signs it by the Shift state and looks it up; GetKeyArgs
 * searches the same table by character and unpacks the code. Shift, Ctrl and Alt combine the live
 * keyboard modifiers with internal override flags, and GetKeyString reads Ctrl and Shift through
 * them, so a flag set by other code changes translation until it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    public static class KeyboardUtil
    {
        /// <summary>
        /// Override flags, set only through the internal setters; while true they keep the matching
        /// property true whatever the real keyboard state, and the getters never clear them.
        /// </summary>
        private static bool _shift;
        private static bool _ctrl;
        private static bool _alt;

        public static bool Shift
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Shift) > 0 || _shift; }
            internal set { _shift = value; }
        }

        public static bool Ctrl
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Control) > 0 || _ctrl; }
            internal set { _ctrl = value; }
        }

        public static bool Alt
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Alt) > 0 || _alt; }
            internal set { _alt = value;}
        }

        internal static bool Command
        {
            // Command is an alias for Ctrl, so it also honours the Ctrl override flag.
            get { return Ctrl; }
        } 

        internal static string GetKeyString(KeyEventArgs e)
        {
            var args = new C1KeyEventArgs(e);
            return GetKeyString(args);
        }

        internal static string GetKeyString(C1KeyEventArgs e)
        {
            // Any key pressed with Ctrl, real or overridden, yields no text, so shortcut
            // combinations are never turned into typed characters.
            if (Ctrl)
            {
                return null;
            }
            
            // The Key value is shifted by an offset chosen by its enum range before packing; the
            // table keys assume exactly these offsets, so changing a branch here needs matching
            // table changes.
            int key = (int)e.Key;

            // get char (this is not very good, but works)
            if (e.Key >= Key.Subtract)
                key -= 7;
            else if (e.Key >= Key.NumPad0)
                key -= 6;
            else if (e.Key >= Key.D0)
                key -= 14;
            else if (e.Key == Key.Space)
                key = 9;
            // Packs the adjusted key into the high part and PlatformKeyCode into the low part: an
            // adjusted key of 10 with PlatformKeyCode 5 gives 10 * 256 + 5 = 2565.
            key = key * 256 + e.PlatformKeyCode;

            if (!Shift)
            {
                // Unshifted presses are looked up under the negated code, so -2565 and 2565 can
                // map to different characters, such as a lowercase and an uppercase letter.
                key *= -1;
            }

            char ctext;
            // Codes absent from the table return null instead of throwing.
            if (GetCharacterMap().TryGetValue(key, out ctext))
            {
                return new string(ctext, 1);
            }

            return null;
        }

        /// <summary>
        /// Built on first use by GetCharacterMap, then reused by every lookup in GetKeyString and
        /// GetKeyArgs.
        /// </summary>
        private static Dictionary<int, char> _charMap; 

        private static Dictionary<int, char> GetCharacterMap()
        {
            if (_charMap == null)
            {
                _charMap = new Dictionary<int, char>();

                var charMap = _charMap;

                // Negative keys hold the unshifted meaning of each packed code; the positive block
                // below reuses the same magnitudes for the shifted meanings.
                charMap[-2336] = ' ';
                charMap[-5168] = '0';
                charMap[-5425] = '1';
                charMap[-5682] = '2';
                charMap[-5939] = '3';
                charMap[-6196] = '4';
                charMap[-6453] = '5';
                charMap[-6710] = '6';
                charMap[-6967] = '7';
                charMap[-7224] = '8';
                charMap[-7481] = '9';

                charMap[-7745] = 'a';
                charMap[-8002] = 'b';
                charMap[-8259] = 'c';
                charMap[-8516] = 'd';
                charMap[-8773] = 'e';
                charMap[-9030] = 'f';
                charMap[-9287] = 'g';
                charMap[-9544] = 'h';
                charMap[-9801] = 'i';
                charMap[-10058] = 'j';
                charMap[-10315] = 'k';
                charMap[-10572] = 'l';
                charMap[-10829] = 'm';
                charMap[-11086] = 'n';
                charMap[-11343] = 'o';
                charMap[-11600] = 'p';
                charMap[-11857] = 'q';
                charMap[-12114] = 'r';
                charMap[-12371] = 's';
                charMap[-12628] = 't';
                charMap[-12885] = 'u';
                charMap[-13142] = 'v';
                charMap[-13399] = 'w';
                charMap[-13656] = 'x';
                charMap[-13913] = 'y';
                charMap[-14170] = 'z';

                charMap[-34234] = ';';
                charMap[-34491] = '=';
                charMap[-34748] = ',';
                charMap[-35005] = '-';
                charMap[-35262] = '.';
                charMap[-35519] = '/';
                charMap[-35776] = '`';
                charMap[-36571] = '[';
                charMap[-36828] = '\\';
                charMap[-37085] = ']';
                charMap[-37342] = '\'';

                // Shifted meanings, stored under the positive codes that GetKeyString produces
                // while Shift is held.
                charMap[2336] = ' ';
                charMap[5168] = ')';
                charMap[5425] = '!';
                charMap[5682] = '@';
                charMap[5939] = '#';
                charMap[6196] = '$';
                charMap[6453] = '%';
                charMap[6710] = '^';
                charMap[6967] = '&';
                charMap[7224] = '*';
                charMap[7481] = '(';

                charMap[7745] = 'A';
                charMap[8002] = 'B';
                charMap[8259] = 'C';
                charMap[8516] = 'D';
                charMap[8773] = 'E';
                charMap[9030] = 'F';
                charMap[9287] = 'G';
                charMap[9544] = 'H';
                charMap[9801] = 'I';
                charMap[10058] = 'J';
                charMap[10315] = 'K';
                charMap[10572] = 'L';
                charMap[10829] = 'M';
                charMap[11086] = 'N';
                charMap[11343] = 'O';
                charMap[11600] = 'P';
                charMap[11857] = 'Q';
                charMap[12114] = 'R';
                charMap[12371] = 'S';
                charMap[12628] = 'T';
                charMap[12885] = 'U';
                charMap[13142] = 'V';
                charMap[13399] = 'W';
                charMap[13656] = 'X';
                charMap[13913] = 'Y';
                charMap[14170] = 'Z';

                charMap[34234] = ':';
                charMap[34491] = '+';
                charMap[34748] = '<';
                charMap[35005] = '_';
                charMap[35262] = '>';
                charMap[35519] = '?';
                charMap[35776] = '~';
                charMap[36571] = '{';
                charMap[36828] = '|';
                charMap[37085] = '}';
                charMap[37342] = '"';

                // numpad
                charMap[-17504] = '0';
                // Numpad digits and operators exist only under negative codes, so with Shift held
                // these keys produce no text.
                charMap[-17761] = '1';
                charMap[-18018] = '2';
                charMap[-18275] = '3';
                charMap[-18532] = '4';
                charMap[-18789] = '5';
                charMap[-19046] = '6';
                charMap[-19303] = '7';
                charMap[-19560] = '8';
                charMap[-19817] = '9';

                charMap[-20331] = '+';
                charMap[-20589] = '-';
                charMap[-21103] = '/';
                charMap[-20074] = '*';
                charMap[-20846] = '.';

                // nothing for numpad enter
            }

            return _charMap;
        }

        /// <summary>
        /// Reverse lookup that scans for the first entry whose character equals c; characters
        /// listed twice, such as the space or a digit also on the numpad, match whichever entry the
        /// scan reaches first.
        /// </summary>
        internal static C1KeyEventArgs GetKeyArgs(char c)
        {
            foreach (KeyValuePair<int, char> kvp in GetCharacterMap())
            {
                if (kvp.Value == c)
                {
                    // Unpacks from the absolute value, so the Shift sign is dropped: 2565 gives
                    // Key 10 and PlatformKeyCode 5.
                    return new C1KeyEventArgs()
                    {
                        Key = (Key)(Math.Abs(kvp.Key) >> 8),
                        PlatformKeyCode = Math.Abs(kvp.Key) & 0xff
                    };
                }
            }

            // Characters not in the table yield default-constructed args.
            return new C1KeyEventArgs();
        }
    }
}
