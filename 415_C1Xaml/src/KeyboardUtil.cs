using System.Collections.Generic;
using System.Linq;

using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
namespace C1.Xaml
{
    /// <summary>
    /// Provides a static class to provide supplemental functionality to the keyboard.
    /// </summary>
    public static class KeyboardUtil
    {
        /// <summary>
        /// Internal flags can force a modifier to read as pressed but never as released.
        /// </summary>
        private static bool _shift;
        private static bool _ctrl;
        private static bool _alt;

        /// <summary>
        /// Returns a boolean that indicates whether the shift key is pressed.
        /// </summary>
        public static bool Shift
        {
            get
            {
                // True if either the live key state or the internal flag says Shift is down.
                return (Window.Current.CoreWindow.GetKeyState(VirtualKey.Shift)
                    & CoreVirtualKeyStates.Down) != default(CoreVirtualKeyStates)
                    || _shift;
            }
            internal set
            {
                _shift = value;
            }
        }

        /// <summary>
        /// Returns a boolean that indicates whether the ctrl key is pressed.
        /// </summary>
        public static bool Ctrl
        {
            get
            {
                // Control counts only while the right Alt key is up, so right-Alt combinations
                // that also report Control are not taken as Ctrl. The internal flag overrides both
                // checks.
                return (Window.Current.CoreWindow.GetKeyState(VirtualKey.Control)
                    & CoreVirtualKeyStates.Down) != default(CoreVirtualKeyStates)
                    && (Window.Current.CoreWindow.GetKeyState(VirtualKey.RightMenu)
                    & CoreVirtualKeyStates.Down) == default(CoreVirtualKeyStates)
                    || _ctrl;
            }
            internal set
            {
                _ctrl = value;
            }
        }

        /// <summary>
        /// Returns a boolean that indicates whether the alt key is pressed.
        /// </summary>
        public static bool Alt
        {
            get
            {
                // Unlike Shift and Ctrl, this reads only the internal flag and never the live key
                // state.
                return _alt;
            }
            internal set
            {
                _alt = value;
            }
        }

        /// <summary>
        /// Returns a boolean that indicates whether the command key is pressed (control on Windows, apple key on Macintosh).
        /// </summary>
        internal static bool Command
        {
            get
            {
                return Ctrl;
            }
        }

        /// <summary>
        /// Returns the string representation of the character entered by the input key event.
        /// </summary>
        /// <param name="e">The KeyEventArgs to read the character from.</param>
        /// <returns>A string that represents the character entered by the input key event.</returns>
        internal static string GetKeyString(KeyEventArgs e)
        {
          // Wraps the platform arguments and applies the same lookup.
          return GetKeyString(new C1KeyEventArgs(e));
        }

        /// <summary>
        /// Returns the string representation of the character entered by the input key event.
        /// </summary>
        /// <param name="e">The KeyEventArgs to read the character from.</param>
        /// <returns>A string that represents the character entered by the input key event.</returns>
        internal static string GetKeyString(C1KeyEventArgs e)
        {
            // Any Ctrl combination produces no character.
            if (Ctrl)
            {
                return null;
            }
            else
            {
                // Table keys pack an older key number and the platform code as key * 256 + code.
                // For example, key 2 with platform code 3 gives 515, or -515 with Shift up. The
                // entry is found by its code, which matches the virtual key value.
                int hash = System.Math.Abs(GetCharacterMap().Keys.FirstOrDefault(k => (System.Math.Abs(k) & 255) == (int) e.Key));
                if (!Shift)
                {
                    hash *= -1;
                }
                char output;
                // Unmapped combinations return null, not an empty string.
                if (GetCharacterMap().TryGetValue(hash, out output))
                {
                    return new string(output,1);
                }
                else
                {
                    return null;
                }
            }
        }

        private static Dictionary<int, char> _charMap;
        private static Dictionary<int, char> GetCharacterMap()
        {
          // Built on first use and reused for every later call.
          if (_charMap == null)
          {
              // A character may sit under several keys, such as the top-row and numpad digits. A
              // repeated hash would throw when the map is first built.
              _charMap = new Dictionary<int, char>
              {   
                  // VirtualKey hash codes to characters mapping (negative hash code means shift is up)
                  // 32 ' '
                  {-2336, ' '},
                  {2336, ' '},
                  // 48-57 '0'-'9'
                  {5168, ')'},
                  {5425, '!'},
                  {5682, '@'},
                  {5939, '#'},
                  {6196, '$'},
                  {6453, '%'},
                  {6710, '^'},
                  {6967, '&'},
                  {7224, '*'},
                  {7481, '('},
                  {-5168, '0'},
                  {-5425, '1'},
                  {-5682, '2'},
                  {-5939, '3'},
                  {-6196, '4'},
                  {-6453, '5'},
                  {-6710, '6'},
                  {-6967, '7'},
                  {-7224, '8'},
                  {-7481, '9'},
                  // 65-90 'A'-'Z'
                  {-7745, 'a'},
                  {-8002, 'b'},
                  {-8259, 'c'},
                  {-8516, 'd'},
                  {-8773, 'e'},
                  {-9030, 'f'},
                  {-9287, 'g'},
                  {-9544, 'h'},
                  {-9801, 'i'},
                  {-10058, 'j'},
                  {-10315, 'k'},
                  {-10572, 'l'},
                  {-10829, 'm'},
                  {-11086, 'n'},
                  {-11343, 'o'},
                  {-11600, 'p'},
                  {-11857, 'q'},
                  {-12114, 'r'},
                  {-12371, 's'},
                  {-12628, 't'},
                  {-12885, 'u'},
                  {-13142, 'v'},
                  {-13399, 'w'},
                  {-13656, 'x'},
                  {-13913, 'y'},
                  {-14170, 'z'},
                  {7745, 'A'},
                  {8002, 'B'},
                  {8259, 'C'},
                  {8516, 'D'},
                  {8773, 'E'},
                  {9030, 'F'},
                  {9287, 'G'},
                  {9544, 'H'},
                  {9801, 'I'},
                  {10058, 'J'},
                  {10315, 'K'},
                  {10572, 'L'},
                  {10829, 'M'},
                  {11086, 'N'},
                  {11343, 'O'},
                  {11600, 'P'},
                  {11857, 'Q'},
                  {12114, 'R'},
                  {12371, 'S'},
                  {12628, 'T'},
                  {12885, 'U'},
                  {13142, 'V'},
                  {13399, 'W'},
                  {13656, 'X'},
                  {13913, 'Y'},
                  {14170, 'Z'},
                  // 186-192
                  {-65466, ';'},
                  {-65467, '='},
                  {-65468, ','},
                  {-65469, '-'},
                  {-65470, '.'},
                  {-65471, '/'},
                  {-65472, '`'},
                  // 219-222
                  {-65499, '['},
                  {-65500, '\\'},
                  {-65501, ']'},
                  {-65502, '\''},
                  {65466, ':'},
                  {65467, '+'},
                  {65468, '<'},
                  {65469, '_'},
                  {65470, '>'},
                  {65471, '?'},
                  {65472, '~'},
                  {65499, '{'},
                  {65500, '|'},
                  {65501, '}'},
                  {65502, '"'},
                  // numpad
                  { -17504, '0' },
                  { -17761, '1' },
                  { -18018, '2' },
                  { -18275, '3' },
                  { -18532, '4' },
                  { -18789, '5' },
                  { -19046, '6' },
                  { -19303, '7' },
                  { -19560, '8' },
                  { -19817, '9' },
                  { -20331, '+' },
                  { -20589, '-' },
                  { -21103, '/' },
                  { -20074, '*' },
                  { -20846, '.' },

              };
            }
          return _charMap;
        }

        /// <summary>
        /// Reverse lookup: takes the first table entry for the character and keeps only its key.
        /// Shift state and platform code are left unset. Where several keys give the character,
        /// enumeration order decides which key is used. A character not in the table gives
        /// arguments with the default key.
        /// </summary>
        internal static C1KeyEventArgs GetKeyArgs(char c)
        {
          var charMap = GetCharacterMap();
          return charMap.Any(x => x.Value == c)
              ? new C1KeyEventArgs()
                {
                  Key = (VirtualKey) (System.Math.Abs(charMap.FirstOrDefault(x => x.Value == c).Key) & 255)
                }
              : new C1KeyEventArgs();
        }
    }
}
