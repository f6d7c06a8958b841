// Joined into C1.WPF.Extended from UWP's copy (528_C1XamlExtended/src/ColorPaletteEntry.cs): no WPF part holds it; the
// property box and the palette editor of the grid find the built-in Office palettes through it. WPF's Color for UWP's.
using System.Windows.Media;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Represents a color in a color palette.
    /// </summary>
    public class ColorPaletteEntry
    {
        Color _color;
        string _colorName;
        string _description;

        /// <summary>
        /// With no name given, the color's ToString text becomes the name and the description is
        /// empty.
        /// </summary>
        internal ColorPaletteEntry(Color color)
        {
            _color = color;
            _colorName = _color.ToString();
            _description = string.Empty;
        }

        internal ColorPaletteEntry(Color color, string colorName)
            : this(color, colorName, string.Empty)
        {
        }

        internal ColorPaletteEntry(Color color, string colorName, string description)
        {
            _color = color;
            _colorName = colorName;
            _description = description;
        }

        /// <summary>
        /// Gets the color for this palette entry.
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
        }

        /// <summary>
        /// Gets the name of the color.
        /// </summary>
        public string ColorName
        {
            get
            {
                return _colorName;
            }
        }

        /// <summary>
        /// Gets or sets the color's description.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Sets the value of <see cref="Color"/> to a new color.
        /// </summary>
        /// <param name="color">Color to set with</param>
        public void SetColor(Color color)
        {
            // Replacing only the color also replaces the name with the color's text, so a former
            // custom name is not kept.
            _color = color;
            _colorName = _color.ToString();
        }

        /// <summary>
        /// Sets both the color and name of this palette entry.
        /// </summary>
        /// <param name="color">New color</param>
        /// <param name="colorName">New color name</param>
        public void SetColor(Color color, string colorName)
        {
            _color = color;
            _colorName = colorName;
        }
    }
}
