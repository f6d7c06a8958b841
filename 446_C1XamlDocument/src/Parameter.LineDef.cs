/*
 * Defines a line description holding width, color, back color and style, read-only after
 * construction, plus enums for line style, breaks, font style and weight, direction and text
 * decoration. Equals compares width and the style triple, IsSameStyle ignores width, and Empty,
 * Default and DefaultBold are shared static instances.
 */
using System;
using Windows.UI;

namespace C1.Xaml.Document
{
	public class LineDef
	{
		private LineStyle _style = LineStyle.Solid;
		private Color _color = C1Colors.Black;
		private Color _backColor = C1Colors.Transparent;
		private Unit _width = Unit.LineWidth;

		public LineDef()
		{
		}

		public LineDef(Color color)
		{
			_color = color;
		}

		public LineDef(Unit width, Color color)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
		}

		public LineDef(Unit width, Color color, LineStyle style)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
			_style = style;
		}

		public LineDef(Unit width, Color color, Color backColor, LineStyle style)
		{
			CheckWidth(width);
			_width = width;
			_color = color;
			_backColor = backColor;
			_style = style;
		}

		/// <summary>
		/// Throws a plain Exception carrying the formatted width unless IsAbs holds; the
		/// parameterless and color-only constructors skip this and keep Unit.LineWidth.
		/// </summary>
		private static void CheckWidth(Unit width)
		{
			if (!width.IsAbs)
				throw new Exception(string.Format(Strings.LineDef.Errors.WidthNotAbs, width));
		}

		/// <summary>
		/// Width is not compared here; a null line throws on the first property access.
		/// </summary>
		public bool IsSameStyle(LineDef line)
		{
			return Color == line.Color && BackColor == line.BackColor && Style == line.Style;
		}

		public override bool Equals(object obj)
		{
			// The as cast yields null for null or non-LineDef input, so Equals returns false
			// instead of throwing.
			LineDef line = obj as LineDef;
			if (line == null)
				return false;
			return Width == line.Width && IsSameStyle(line);
		}

		/// <summary>
		/// Combines the same four fields Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			return _color.GetHashCode() ^ _width.GetHashCode() ^ _backColor.GetHashCode() ^ (int)_style;
		}

		public Color Color
		{
			get { return _color; }
		}

		public Unit Width
		{
			get { return _width; }
		}

		public Color BackColor
		{
			get { return _backColor; }
		}

		public LineStyle Style
		{
			get { return _style; }
		}

		static LineDef s_Empty = new LineDef(Unit.Zero, C1Colors.Transparent);
		static LineDef s_Default = new LineDef(Unit.LineWidth, C1Colors.Black);
		static LineDef s_DefaultBold = new LineDef(Unit.BoldLineWidth, C1Colors.Black);

		public static LineDef Empty
		{
			get { return s_Empty; }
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

	public enum LineStyle
	{
		Solid = 0,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
	}

	public enum BreakEnum
	{
		None,
		Page,
		Column,
		Line,
	}

	public enum FontStyle
	{
		Normal = 0,
		Italic = 1,
	}

	public enum FontWeight
	{
		Normal = 0,
		Black = 1,
		Bold = 2,
		ExtraBlack = 3,
		ExtraBold = 4,
		ExtraLight = 5,
		Light = 6,
		Medium = 7,
		SemiBold = 8,
		SemiLight = 9,
		Thin = 10,
	}

	public enum Direction
	{
		Default,
		LTR,
		RTL
	}

	public enum TextDecoration
	{
		None,
		Underline,
		Strikeout
	}
}
