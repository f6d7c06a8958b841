// Written from its callers (the grid's sort, group, new-row glyphs and their template properties): no UWP part holds
// C1IconTemplate. UWP has no FrameworkElementFactory, so a template here is a factory that creates its icon; the
// built-in ones are font icons showing the Unicode geometric shape of their name.
using System;

namespace C1.Xaml
{
    /// <summary>
    /// Creates the icon a grid shows for a glyph (sort direction, group state, new row).
    /// </summary>
    public class C1IconTemplate
    {
        readonly Func<C1Icon> _create;

        /// <summary>Creates a template whose icons the given function makes.</summary>
        public C1IconTemplate(Func<C1Icon> create)
        {
            _create = create;
        }

        /// <summary>An upward triangle.</summary>
        public static C1IconTemplate TriangleNorth { get; private set; } = FromText("\u25B2");
        /// <summary>A downward triangle.</summary>
        public static C1IconTemplate TriangleSouth { get; private set; } = FromText("\u25BC");
        /// <summary>A triangle pointing right.</summary>
        public static C1IconTemplate TriangleEast { get; private set; } = FromText("\u25B6");
        /// <summary>A triangle in the lower right corner.</summary>
        public static C1IconTemplate TriangleSouthEast { get; private set; } = FromText("\u25E2");
        /// <summary>A triangle in the upper right corner.</summary>
        public static C1IconTemplate TriangleNorthEast { get; private set; } = FromText("\u25E5");
        /// <summary>An asterisk.</summary>
        public static C1IconTemplate Asterisk { get; private set; } = FromText("*");

        /// <summary>Creates a new icon from this template.</summary>
        public C1Icon CreateIcon()
        {
            return _create == null ? null : _create();
        }

        static C1IconTemplate FromText(string text)
        {
            return new C1IconTemplate(() => new C1FontIcon { Text = text });
        }
    }
}
