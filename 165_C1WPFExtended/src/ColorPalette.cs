// Joined into C1.WPF.Extended from UWP's copy (528_C1XamlExtended/src/ColorPalette.cs): no WPF part holds it; the
// property box and the palette editor of the grid find the built-in Office palettes through it. WPF's Color for UWP's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Represents a color palette (a list of colors that may be assigned a name and description),
    /// </summary>
    public sealed class ColorPalette : IEnumerable<ColorPaletteEntry>
    {
        /// <summary>
        /// Entries keep insertion order; index positions matter because themes are derived by Set
        /// at fixed indexes.
        /// </summary>
        List<ColorPaletteEntry> _entries;
        string _themeName;
        /// <summary>
        /// Built lazily on first GetColorPalette call and shared by all callers, so edits to a
        /// returned palette affect every later caller.
        /// </summary>
        static Dictionary<Office2007ColorTheme, ColorPalette> _builtIns; // Office2007 built-in color palettes

        /// <summary>
        /// Constructor. Creates a new color theme with the given name.
        /// </summary>
        /// <param name="themeName">This theme's name</param>
        public ColorPalette(string themeName)
        {
            _entries = new List<ColorPaletteEntry>();
            _themeName = themeName;
        }

        /// <summary>
        /// Gets or sets the name of this theme.
        /// </summary>
        public string ThemeName
        {
            get
            {
                return _themeName;
            }
            set
            {
                _themeName = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ColorPaletteEntry"/> at the given index.
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Color palette entry at index</returns>
        public ColorPaletteEntry this[int index]
        {
            get
            {
                return _entries[index];
            }
        }

        /// <summary>
        /// Gets the count of colors in this theme.
        /// </summary>
        public int Count
        {
            get
            {
                return _entries.Count;
            }
        }

        /// <summary>
        /// Checks whether the theme contains a specified color.
        /// </summary>
        /// <param name="color">Color to check</param>
        /// <returns>True if the color is in the collection, false otherwise.</returns>
        public bool Contains(Color color)
        {
            // Matches on Color equality only, so names and descriptions are ignored and the first
            // match wins.
            for (int i = 0; i < _entries.Count; i++)
            {
                if (_entries[i].Color.Equals(color))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the index of the given <see cref="Color"/> or -1 if it cannot be found.
        /// </summary>
        /// <param name="color">Color to find</param>
        /// <returns>The index of the color or -1 if it cannot be found</returns>
        public int IndexOf(Color color)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                if (_entries[i].Color.Equals(color))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Adds a given color to the theme.
        /// </summary>
        /// <param name="color">Color to add</param>
        public void Add(Color color)
        {
            _entries.Add(new ColorPaletteEntry(color));
        }

        /// <summary>
        /// Adds a given color and name to the theme.
        /// </summary>
        /// <param name="color">Color to add</param>
        /// <param name="colorName">Color's name</param>
        public void Add(Color color, string colorName)
        {
            _entries.Add(new ColorPaletteEntry(color, colorName));
        }

        /// <summary>
        /// Adds a given color, name, and description to the theme.
        /// </summary>
        /// <param name="color">Color to add</param>
        /// <param name="colorName">Color's name</param>
        /// <param name="description">Description of color</param>
        public void Add(Color color, string colorName, string description)
        {
            _entries.Add(new ColorPaletteEntry(color, colorName, description));
        }

        /// <summary>
        /// Sets a color at the given index to a new color.
        /// </summary>
        /// <param name="index">Index of the color to change</param>
        /// <param name="color">Color to set</param>
        public void Set(int index, Color color)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1. The entry's name
            // is reset to the color's text.
            _entries[index].SetColor(color);
        }

        /// <summary>
        /// Sets a color at the given index to a new color and updates its name.
        /// </summary>
        /// <param name="index">Index of the color to change</param>
        /// <param name="color">Color to set</param>
        /// <param name="colorName">New name of the new color</param>
        public void Set(int index, Color color, string colorName)
        {
            _entries[index].SetColor(color, colorName);
        }

        /// <summary>
        /// Clears this theme, removing all its items
        /// </summary>
        public void Clear()
        {
            _entries.Clear();
        }

        /// <summary>
        /// Clones this color theme. This can be used to quickly and easily create grayscale themes.
        /// </summary>
        /// <param name="themeName">Name of cloned theme</param>
        /// <returns>The cloned theme</returns>
        public ColorPalette Clone(string themeName)
        {
            // Entries are copied, so Set on the clone does not change the source palette.
            ColorPalette clone = new ColorPalette(themeName);

            foreach (ColorPaletteEntry entry in _entries)
            {
                clone._entries.Add(new ColorPaletteEntry(entry.Color, entry.ColorName, entry.Description));
            }

            return clone;
        }

        /// <summary>
        /// Gets a built-in color theme by name.
        /// </summary>
        /// <param name="colorPalette">Name of color theme</param>
        /// <returns>The color theme or null</returns>
        public static ColorPalette GetColorPalette(Office2007ColorTheme colorPalette)
        {
            if (_builtIns == null)
            {
                BuildThemeTable();
            }

            // Throws KeyNotFoundException for a theme value that has no table entry.
            return _builtIns[colorPalette];
        }

        /// <summary>
        /// Every theme from GrayScale on is cloned from the one before it, keeping White and Black
        /// at indexes 0 and 1 and replacing indexes 2 to 9, so each must have ten entries and the
        /// order of blocks matters.
        /// </summary>
        static void BuildThemeTable()
        {
            _builtIns = new Dictionary<Office2007ColorTheme, ColorPalette>();

            ColorPalette t = new ColorPalette("Standard");
            _builtIns[Office2007ColorTheme.Standard] = t;
            t.Add(Rgb(0xC00000), "Dark Red");
            t.Add(Rgb(0xFF0000), "Red");
            t.Add(Rgb(0xFFC000), "Orange");
            t.Add(Rgb(0xFFFF00), "Yellow");
            t.Add(Rgb(0x92D050), "Light Green");
            t.Add(Rgb(0x00B050), "Green");
            t.Add(Rgb(0x00B0F0), "Light Blue");
            t.Add(Rgb(0x0070C0), "Blue");
            t.Add(Rgb(0x002060), "Dark Blue");
            t.Add(Rgb(0x7030A0), "Purple");

            t = new ColorPalette("Highlight");
            _builtIns[Office2007ColorTheme.Highlight] = t;
            t.Add(Rgb(0xFFFF00), "Yellow");
            t.Add(Rgb(0x00FF00), "Bright Green");
            t.Add(Rgb(0xFF00FF), "Pink");
            t.Add(Rgb(0x0000FF), "Blue");
            t.Add(Rgb(0xFF0000), "Red");
            t.Add(Rgb(0x008080), "Teal");
            // Shifts build 0xBBGGRR here, while Rgb reads 0xRRGGBB; this sum is 0x008000, read as
            // red 0, green 128, blue 0.
            t.Add(Rgb(0 + (128 << 8)), "Green");
            // 128 + (128 << 16) is 0x800080, so red and blue are both 128 whichever byte order is
            // meant.
            t.Add(Rgb(128 + (0 << 8) + (128 << 16)), "Violet");
            t.Add(Rgb(128 + (128 << 8) + (128 << 16)), "Gray-50%");
            t.Add(Rgb(0x000000), "Black");

            t = new ColorPalette("Office");
            _builtIns[Office2007ColorTheme.Office] = t;
            t.Add(Rgb(0xFFFFFF), "White", "Background 1");
            t.Add(Rgb(0x000000), "Black", "Text 1");
            t.Add(Rgb(0xEEECE1), "Tan", "Background 2");
            t.Add(Rgb(0x1F497D), "Dark Blue", "Text 2");
            t.Add(Rgb(0x4F81BD), "Blue", "Accent 1");
            t.Add(Rgb(0xC0504D), "Red", "Accent 2");
            t.Add(Rgb(0x9BBB59), "Olive Green", "Accent 3");
            t.Add(Rgb(0x8064A2), "Purple", "Accent 4");
            t.Add(Rgb(0x4BACC6), "Aqua", "Accent 5");
            t.Add(Rgb(0xF79646), "Orange", "Accent 6");

            t = t.Clone("GrayScale");
            _builtIns[Office2007ColorTheme.GrayScale] = t;
            t.Set(2, Rgb(0xF8F8F8), "White");
            t.Set(3, Rgb(0x000000), "Black");
            t.Set(4, Rgb(0xDDDDDD), "Gray-25%");
            t.Set(5, Rgb(0xB2B2B2), "Gray-25%");
            t.Set(6, Rgb(0x969696), "Gray-50%");
            t.Set(7, Rgb(0x808080), "Gray-50%");
            t.Set(8, Rgb(0x5F5F5F), "Gray-80%");
            t.Set(9, Rgb(0x4D4D4D), "Gray-80%");

            t = t.Clone("Apex");
            _builtIns[Office2007ColorTheme.Apex] = t;
            t.Set(2, Rgb(0xC9C2D1), "Lavender");
            t.Set(3, Rgb(0x69676D), "Gray-50%");
            t.Set(4, Rgb(0xCEB966), "Tan");
            t.Set(5, Rgb(0x9CB084), "Olive Green");
            t.Set(6, Rgb(0x6BB1C9), "Aqua");
            t.Set(7, Rgb(0x6585CF), "Blue");
            t.Set(8, Rgb(0x7E6BC9), "Lavender");
            t.Set(9, Rgb(0xA379BB), "Lavender");

            t = t.Clone("Aspect");
            _builtIns[Office2007ColorTheme.Aspect] = t;
            t.Set(2, Rgb(0xE3DED1), "Tan");
            t.Set(3, Rgb(0x323232), "Gray-80%");
            t.Set(4, Rgb(0xF07F09), "Orange");
            t.Set(5, Rgb(0x9F2936), "Red");
            t.Set(6, Rgb(0x1B587C), "Dark Blue");
            t.Set(7, Rgb(0x4E8542), "Dark Green");
            t.Set(8, Rgb(0x604878), "Dark Purple");
            t.Set(9, Rgb(12687449), "Tan");

            t = t.Clone("Civic");
            _builtIns[Office2007ColorTheme.Civic] = t;
            t.Set(2, Rgb(0xC5D1D7), "Ice Blue");
            t.Set(3, Rgb(0x646B86), "Blue-Gray");
            t.Set(4, Rgb(0xD16349), "Red");
            t.Set(5, Rgb(0xCCB400), "Dark Yellow");
            t.Set(6, Rgb(0x8CADAE), "Teal");
            t.Set(7, Rgb(0x8C7B70), "Brown");
            t.Set(8, Rgb(0x8FB08C), "Green");
            t.Set(9, Rgb(0xD19049), "Orange");

            t = t.Clone("Concourse");
            _builtIns[Office2007ColorTheme.Concourse] = t;
            t.Set(2, Rgb(0xDEF5FA), "Light Turquoise");
            t.Set(3, Rgb(70 + (70 << 8) + (70 << 16)), "Gray-80%");
            t.Set(4, Rgb(0x2DA2BF), "Turquoise");
            t.Set(5, Rgb(0xDA1F28), "Red");
            t.Set(6, Rgb(0xEB641B), "Orange");
            t.Set(7, Rgb(0x39639D), "Blue");
            t.Set(8, Rgb(0x474B78), "Indigo");
            t.Set(9, Rgb(0x7D3C4A), "Dark Red");

            t = t.Clone("Equity");
            _builtIns[Office2007ColorTheme.Equity] = t;
            t.Set(2, Rgb(0xE9E5DC), "Tan");
            t.Set(3, Rgb(0x696464), "Gray-50%");
            t.Set(4, Rgb(0xD34817), "Orange");
            t.Set(5, Rgb(0x9B2D1F), "Dark Red");
            t.Set(6, Rgb(0xA28E6A), "Brown");
            t.Set(7, Rgb(0x956251), "Brown");
            t.Set(8, Rgb(0x918485), "Gray-50%");
            t.Set(9, Rgb(0x855D5D), "Brown");

            t = t.Clone("Flow");
            _builtIns[Office2007ColorTheme.Flow] = t;
            t.Set(2, Rgb(0xDBF5F9), "Light Turquoise");
            t.Set(3, Rgb(0x04617B), "Dark Teal");
            t.Set(4, Rgb(0x0F6FC6), "Blue");
            t.Set(5, Rgb(0x009DD9), "Turquoise");
            t.Set(6, Rgb(0x0BD0D9), "Turquoise");
            t.Set(7, Rgb(0x10CF9B), "Bright Green");
            t.Set(8, Rgb(0x7CCA62), "Green");
            t.Set(9, Rgb(0xA5C249), "Lime");

            t = t.Clone("Foundry");
            _builtIns[Office2007ColorTheme.Foundry] = t;
            t.Set(2, Rgb(0xEAEBDE), "Tan");
            t.Set(3, Rgb(0x676A55), "Olive Green");
            t.Set(4, Rgb(0x72A376), "Green");
            t.Set(5, Rgb(0xB0CCB0), "Light Green");
            t.Set(6, Rgb(0xA8CDD7), "Sky Blue");
            t.Set(7, Rgb(0xC0BEAF), "Tan");
            t.Set(8, Rgb(0xCEC597), "Tan");
            t.Set(9, Rgb(0xE8B7B7), "Rose");

            t = t.Clone("Median");
            _builtIns[Office2007ColorTheme.Median] = t;
            t.Set(2, Rgb(0xEBDDC3), "Tan");
            t.Set(3, Rgb(0x775F55), "Brown");
            t.Set(4, Rgb(0x94B6D2), "Ice Blue");
            t.Set(5, Rgb(0xDD8047), "Orange");
            t.Set(6, Rgb(0xA5AB81), "Olive Green");
            t.Set(7, Rgb(0xD8B25C), "Gold");
            t.Set(8, Rgb(0x7BA79D), "Green");
            t.Set(9, Rgb(0x968C8C), "Gray-50%");

            t = t.Clone("Metro");
            _builtIns[Office2007ColorTheme.Metro] = t;
            t.Set(2, Rgb(0xD6ECFF), "Light Blue");
            t.Set(3, Rgb(0x4E5B6F), "Blue-Gray");
            t.Set(4, Rgb(0x7FD13B), "Green");
            t.Set(5, Rgb(0xEA157A), "Pink");
            t.Set(6, Rgb(0xFEB80A), "Gold");
            t.Set(7, Rgb(0x00ADDC), "Turquoise");
            t.Set(8, Rgb(0x738AC8), "Periwinkle");
            t.Set(9, Rgb(0x1AB39F), "Teal");

            t = t.Clone("Module");
            _builtIns[Office2007ColorTheme.Module] = t;
            t.Set(2, Rgb(0xD4D4D6), "Gray-25%");
            t.Set(3, Rgb(0x5A6378), "Blue-Gray");
            t.Set(4, Rgb(0xF0AD00), "Gold");
            t.Set(5, Rgb(0x60B5CC), "Aqua");
            t.Set(6, Rgb(0xE66C7D), "Rose");
            t.Set(7, Rgb(0x6BB76D), "Green");
            t.Set(8, Rgb(0xE88651), "Orange");
            t.Set(9, Rgb(0xC64847), "Red");

            t = t.Clone("Opulent");
            _builtIns[Office2007ColorTheme.Opulent] = t;
            t.Set(2, Rgb(0xF4E7ED), "Lavender");
            t.Set(3, Rgb(0xB13F9A), "Pink");
            t.Set(4, Rgb(0xB83D68), "Pink");
            t.Set(5, Rgb(0xAC66BB), "Purple");
            t.Set(6, Rgb(0xDE6C36), "Orange");
            t.Set(7, Rgb(0xF9B639), "Gold");
            t.Set(8, Rgb(0xCF6DA4), "Pink");
            t.Set(9, Rgb(0xFA8D3D), "Orange");

            t = t.Clone("Oriel");
            _builtIns[Office2007ColorTheme.Oriel] = t;
            t.Set(2, Rgb(0xFFF39D), "Light Yellow");
            t.Set(3, Rgb(0x575F6D), "Blue-Gray");
            t.Set(4, Rgb(0xFE8637), "Orange");
            t.Set(5, Rgb(0x7598D9), "Blue");
            t.Set(6, Rgb(11742230), "Red");
            t.Set(7, Rgb(0xF5CD2D), "Gold");
            t.Set(8, Rgb(0xAEBAD5), "Ice Blue");
            t.Set(9, Rgb(0x777C84), "Gray-50%");

            t = t.Clone("Origin");
            _builtIns[Office2007ColorTheme.Origin] = t;
            t.Set(2, Rgb(0xDDE9EC), "Ice Blue");
            t.Set(3, Rgb(0x464653), "Indigo");
            t.Set(4, Rgb(0x727CA3), "Blue-Gray");
            t.Set(5, Rgb(0x9FB8CD), "Ice Blue");
            t.Set(6, Rgb(0xD2DA7A), "Lime");
            t.Set(7, Rgb(0xFADA7A), "Light Yellow");
            t.Set(8, Rgb(0xB88472), "Brown");
            t.Set(9, Rgb(0x8E736A), "Brown");

            t = t.Clone("Paper");
            _builtIns[Office2007ColorTheme.Paper] = t;
            t.Set(2, Rgb(0xFEFAC9), "Light Yellow");
            t.Set(3, Rgb(0x444D26), "Dark Green");
            t.Set(4, Rgb(0xA5B592), "Olive Green");
            t.Set(5, Rgb(0xF3A447), "Orange");
            t.Set(6, Rgb(0xE7BC29), "Gold");
            t.Set(7, Rgb(0xD092A7), "Lavender");
            t.Set(8, Rgb(0x9C85C0), "Lavender");
            t.Set(9, Rgb(0x809EC2), "Blue-Gray");

            t = t.Clone("Solstice");
            _builtIns[Office2007ColorTheme.Solstice] = t;
            t.Set(2, Rgb(0xE7DEC9), "Tan");
            t.Set(3, Rgb(0x4F271C), "Brown");
            t.Set(4, Rgb(0x3891A7), "Aqua");
            t.Set(5, Rgb(0xFEB80A), "Gold");
            t.Set(6, Rgb(0xC32D2E), "Red");
            t.Set(7, Rgb(0x84AA33), "Green");
            t.Set(8, Rgb(0x964305), "Brown");
            t.Set(9, Rgb(0x475A8D), "Indigo");

            t = t.Clone("Technic");
            _builtIns[Office2007ColorTheme.Technic] = t;
            t.Set(2, Rgb(0xD4D2D0), "Gray-25%");
            t.Set(3, Rgb(59 + (59 << 8) + (59 << 16)), "Gray-80%");
            t.Set(4, Rgb(0x6EA0B0), "Aqua");
            t.Set(5, Rgb(0xCCAF0A), "Gold");
            t.Set(6, Rgb(0x8D89A4), "Lavender");
            t.Set(7, Rgb(0x748560), "Olive Green");
            t.Set(8, Rgb(0x9E9273), "Brown");
            t.Set(9, Rgb(0x7E848D), "Gray-50%");

            t = t.Clone("Trek");
            _builtIns[Office2007ColorTheme.Trek] = t;
            t.Set(2, Rgb(0xFBEEC9), "Light Yellow");
            t.Set(3, Rgb(0x4E3B30), "Brown");
            t.Set(4, Rgb(0xF0A22E), "Orange");
            t.Set(5, Rgb(0xA5644E), "Brown");
            t.Set(6, Rgb(0xB58B80), "Brown");
            t.Set(7, Rgb(0xC3986D), "Brown");
            t.Set(8, Rgb(0xA19574), "Brown");
            t.Set(9, Rgb(12678441), "Orange");

            t = t.Clone("Urban");
            _builtIns[Office2007ColorTheme.Urban] = t;
            t.Set(2, Rgb(0xDEDEDE), "Gray-25%");
            t.Set(3, Rgb(0x424456), "Blue-Gray");
            t.Set(4, Rgb(0x53548A), "Indigo");
            t.Set(5, Rgb(0x438086), "Teal");
            t.Set(6, Rgb(0xA04DA3), "Purple");
            t.Set(7, Rgb(0xC4652D), "Orange");
            t.Set(8, Rgb(0x8B5D3D), "Brown");
            t.Set(9, Rgb(0x5C92B5), "Blue-Gray");

            t = t.Clone("Verve");
            _builtIns[Office2007ColorTheme.Verve] = t;
            t.Set(2, Rgb(210 + (210 << 8) + (210 << 16)), "Gray-25%");
            t.Set(3, Rgb(102 + (102 << 8) + (102 << 16)), "Gray-50%");
            t.Set(4, Rgb(0xFF388C), "Pink");
            t.Set(5, Rgb(0xE40059), "Pink");
            t.Set(6, Rgb(0x9C007F), "Plum");
            t.Set(7, Rgb(0x68007F), "Dark Purple");
            t.Set(8, Rgb(0x005BD3), "Blue");
            t.Set(9, Rgb(0x00349E), "Dark Blue");
        }

        /// <summary>
        /// Reads a packed 0xRRGGBB value and returns it fully opaque; bits above the low 24 are
        /// ignored. Example: 0x4F81BD gives red 79, green 129, blue 189.
        /// </summary>
        private static Color Rgb(int rgb)
        {
            byte r = (byte)((rgb & 0xFF0000) >> 16);
            byte g = (byte)((rgb & 0x00FF00) >> 8);
            byte b = (byte)(rgb & 0x0000FF);
            Color c = Color.FromArgb(255, r, g, b);

            return c;
        }

        #region IEnumerable<ColorPaletteEntry> Members

        IEnumerator<ColorPaletteEntry> IEnumerable<ColorPaletteEntry>.GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        #endregion
    }
}
