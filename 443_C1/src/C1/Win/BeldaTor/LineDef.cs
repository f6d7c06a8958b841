using System;
using C1.Win.Interop;
using System.Drawing;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Describes line parameters.
    /// </summary>
    public class LineDef
    {
        /// <summary>
        /// Shared presets are handed out to all callers; LineDef exposes no setters, so sharing one
        /// instance cannot leak changes between users.
        /// </summary>
        static private LineDef s_Empty = new LineDef(Unit.Zero, C1Colors.Transparent);
        static private LineDef s_Default = new LineDef(Unit.LineWidth, C1Colors.Black);
        static private LineDef s_DefaultBold = new LineDef(Unit.BoldLineWidth, C1Colors.Black);

        // color and background color
        private Color _color = C1Colors.Black;
        private Color _backColor = C1Colors.Transparent;
        // width
        private Unit _width = Unit.LineWidth;
        // line style
        private LineStyle _style;

        // presets
        public LineDef() {}
        /// <summary>
        /// Only the color changes; width stays Unit.LineWidth, back color Transparent and style
        /// Solid (the zero value of LineStyle).
        /// </summary>
        public LineDef(Color color) { _color = color; }
        /// <summary>
        /// Width must be absolute; a relative value such as a percentage throws here, so every
        /// stored width is absolute or the default.
        /// </summary>
        public LineDef(Unit width, Color color) { CheckWidth(width); _width = width; _color = color; }
        public LineDef(Unit width, Color color, LineStyle style) { CheckWidth(width);  _width = width; _color = color; _style = style; }
        public LineDef(Unit width, Color color, Color backColor, LineStyle style) { CheckWidth(width); _width = width; _color = color; _backColor = backColor; _style = style; }

        private static void CheckWidth(Unit width)
        {
            // Only the width is checked; colors and style are stored as given.
            if (!width.IsAbs)
                throw new Exception(string.Format(Strings.LineDef.Errors.WidthNotAbs, width));
        }

		/// <summary>
		/// Gets whether this instance shares the same style as the given definition.
		/// </summary>
		/// <param name="line">The line definition to compare.</param>
		/// <returns>Returns True if these definitions share the same style.</returns>
		public bool IsSameStyle(LineDef line)
		{
			// Width is left out so lines that differ only in thickness still count as the same
			// style; the argument must not be null.
			return Color == line.Color
				&& BackColor == line.BackColor
				&& Style == line.Style;
		}

		/// <summary>
		/// Determines whether the specified object is equal tothe current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object. </param>
		/// <returns>True if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any non-LineDef, or null, compares unequal rather than throwing.
            LineDef ld = obj as LineDef;
            if (ld == null)
                return false;

            // Equality needs the same width plus color, back color and style, matching the four
            // fields mixed into GetHashCode.
            return Width == ld.Width && IsSameStyle(ld);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode
        /// is suitable for use in hashing algorithms and data structures like a hash table. 
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // XOR of all four fields keeps equal instances on equal hashes; the style enum adds
            // its integer value, so Solid adds zero.
            return _color.GetHashCode() ^ _width.GetHashCode() ^ _backColor.GetHashCode() ^ (int)_style;
        }

        #region props

		/// <summary>
        /// Gets the color of the line.
        /// </summary>
        public Color Color
        {
            get { return _color; }
        }

        /// <summary>
        /// Gets width of the line.
        /// </summary>
        /// <remarks>
        /// Percentage is not supported.
        /// </remarks>
        public Unit Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Gets the background color of the line.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
        }

        /// <summary>
        /// Gets the line style.
        /// </summary>
        public LineStyle Style
        {
            get { return _style; }
        }
        #endregion

        public static LineDef Empty
        {
            get {return s_Empty;}
        }
        public static LineDef Default
        {
            get { return s_Default; }
        }
        public static LineDef DefaultBold
        {
            get { return s_DefaultBold; }
        }
    }
}
