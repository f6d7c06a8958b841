// Written from its callers (the grid's sort, group, new-row glyphs and their template properties): no UWP part holds
// C1IconTemplate. UWP has no FrameworkElementFactory, so a template here is a factory that creates its icon; the
// built-in triangles are polygon icons, the asterisk a font icon.
using Windows.Foundation;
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
        public static C1IconTemplate TriangleNorth { get; private set; } = FromPoints(0, 1, 0.5, 0, 1, 1);
        /// <summary>A downward triangle.</summary>
        public static C1IconTemplate TriangleSouth { get; private set; } = FromPoints(0, 0, 1, 0, 0.5, 1);
        /// <summary>A triangle pointing right.</summary>
        public static C1IconTemplate TriangleEast { get; private set; } = FromPoints(0, 0, 1, 0.5, 0, 1);
        /// <summary>A triangle in the lower right corner.</summary>
        public static C1IconTemplate TriangleSouthEast { get; private set; } = FromPoints(1, 0, 1, 1, 0, 1);
        /// <summary>A triangle in the upper right corner.</summary>
        public static C1IconTemplate TriangleNorthEast { get; private set; } = FromPoints(0, 0, 1, 0, 1, 1);
        /// <summary>An asterisk.</summary>
        public static C1IconTemplate Asterisk { get; private set; } = FromText("*");

        /// <summary>Creates a new icon from this template.</summary>
        public C1Icon CreateIcon()
        {
            return _create == null ? null : _create();
        }

        static C1IconTemplate FromPoints(params double[] xy)
        {
            var points = new Point[xy.Length / 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new Point(xy[2 * i], xy[2 * i + 1]);
            }
            return new C1IconTemplate(() => new C1PolygonIcon { Points = points });
        }

        static C1IconTemplate FromText(string text)
        {
            return new C1IconTemplate(() => new C1FontIcon { Text = text });
        }
    }
}
