// Written from the callers (no part holds them): the typed values of a C1Style's CSS properties that the numeric box
// sets (lengths, thicknesses, corner radii, display, vertical alignment, border style), the colours of the
// application theme, and the numeric type tests of the numeric box.
namespace C1.Blazor.Core
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Microsoft.AspNetCore.Components;

    public enum C1StyleLengthUnit
    {
        Pixel,
        Percent,
        Percentage = Percent,
        Em,
        Rem,
        Vh,
        Vw,
        Auto,
        MinContent,
        FitParent
    }

    public enum C1StyleJustifyContent
    {
        FlexStart,
        FlexEnd,
        Center,
        SpaceBetween,
        SpaceAround
    }

    public enum C1StyleAlignItems
    {
        FlexStart,
        FlexEnd,
        Center,
        Baseline,
        Stretch
    }

    public enum C1StylePosition
    {
        Static,
        Relative,
        Absolute,
        Fixed,
        Sticky
    }

    /// <summary>
    /// A CSS length: a number and its unit.
    /// </summary>
    public struct C1StyleLength
    {
        public C1StyleLength(double value, C1StyleLengthUnit unit = C1StyleLengthUnit.Pixel)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }

        public C1StyleLengthUnit Unit { get; }

        public static implicit operator C1StyleLength(double value) => new C1StyleLength(value);

        /// <summary>
        /// The length the browser works out ("auto").
        /// </summary>
        public static C1StyleLength Auto => new C1StyleLength(0, C1StyleLengthUnit.Auto);

        /// <summary>
        /// The smallest length the content takes ("min-content").
        /// </summary>
        public static C1StyleLength MinContent => new C1StyleLength(0, C1StyleLengthUnit.MinContent);

        /// <summary>
        /// All the length the parent gives ("100%").
        /// </summary>
        public static C1StyleLength FitParent => new C1StyleLength(0, C1StyleLengthUnit.FitParent);

        public static implicit operator C1StyleLength((double Value, C1StyleLengthUnit Unit) length) => new C1StyleLength(length.Value, length.Unit);

        /// <summary>
        /// Reads "12px", "50%", "2em", "1.5rem", "95vh", "10vw" or a plain number (pixels).
        /// </summary>
        public static implicit operator C1StyleLength(string text)
        {
            if (string.Equals((text ?? string.Empty).Trim(), "auto", StringComparison.OrdinalIgnoreCase))
                return Auto;
            var m = Regex.Match((text ?? string.Empty).Trim(), @"^(-?[0-9.]+)\s*(px|%|em|rem|vh|vw)?$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new FormatException(string.Format("'{0}' is not a CSS length.", text));
            var unit = m.Groups[2].Value.ToLowerInvariant();
            return new C1StyleLength(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture),
                unit == "%" ? C1StyleLengthUnit.Percent : unit == "em" ? C1StyleLengthUnit.Em : unit == "rem" ? C1StyleLengthUnit.Rem
                : unit == "vh" ? C1StyleLengthUnit.Vh : unit == "vw" ? C1StyleLengthUnit.Vw : C1StyleLengthUnit.Pixel);
        }

        public override bool Equals(object obj) => obj is C1StyleLength l && l.Value == Value && l.Unit == Unit;

        public override int GetHashCode() => Value.GetHashCode() ^ (int)Unit;

        public static bool operator ==(C1StyleLength a, C1StyleLength b) => a.Equals(b);

        public static bool operator !=(C1StyleLength a, C1StyleLength b) => !a.Equals(b);

        public override string ToString()
        {
            if (Unit == C1StyleLengthUnit.Auto)
                return "auto";
            if (Unit == C1StyleLengthUnit.MinContent)
                return "min-content";
            if (Unit == C1StyleLengthUnit.FitParent)
                return "100%";
            var unit = Unit == C1StyleLengthUnit.Percent ? "%" : Unit == C1StyleLengthUnit.Pixel ? "px" : Unit.ToString().ToLowerInvariant();
            return Value.ToString(CultureInfo.InvariantCulture) + unit;
        }
    }

    /// <summary>
    /// The widths of the four sides of a box (pixels).
    /// </summary>
    public struct C1Thickness
    {
        public C1Thickness(double uniform) : this(uniform, uniform, uniform, uniform)
        {
        }

        public C1Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        public static implicit operator C1Thickness(double uniform) => new C1Thickness(uniform);

        public static implicit operator C1Thickness(string text)
        {
            var parts = (text ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var v = Array.ConvertAll(parts, p => ((C1StyleLength)p).Value);
            switch (v.Length)
            {
                case 1: return new C1Thickness(v[0]);
                case 2: return new C1Thickness(v[1], v[0], v[1], v[0]);
                case 3: return new C1Thickness(v[1], v[0], v[1], v[2]);
                case 4: return new C1Thickness(v[3], v[0], v[1], v[2]);
                default: throw new FormatException(string.Format("'{0}' is not a CSS thickness.", text));
            }
        }

        public override string ToString()
        {
            return Left == Top && Top == Right && Right == Bottom
                ? Px(Top)
                : string.Join(" ", Px(Top), Px(Right), Px(Bottom), Px(Left));
        }

        static string Px(double v) => v.ToString(CultureInfo.InvariantCulture) + "px";
    }

    /// <summary>
    /// The radii of a box's four corners.
    /// </summary>
    public struct C1CornerRadius
    {
        public C1CornerRadius(double uniform) : this(new C1CornerValue(uniform))
        {
        }

        public C1CornerRadius(C1CornerValue uniform) : this(uniform, uniform, uniform, uniform)
        {
        }

        public C1CornerRadius(C1CornerValue topLeft, C1CornerValue topRight, C1CornerValue bottomRight, C1CornerValue bottomLeft)
        {
            TopLeft = topLeft;
            TopRight = topRight;
            BottomRight = bottomRight;
            BottomLeft = bottomLeft;
        }

        public C1CornerValue TopLeft { get; }
        public C1CornerValue TopRight { get; }
        public C1CornerValue BottomRight { get; }
        public C1CornerValue BottomLeft { get; }

        /// <summary>
        /// Whether every radius is in pixels (a border width can be taken from it).
        /// </summary>
        public bool IsAbsolute => new[] { TopLeft, TopRight, BottomRight, BottomLeft }
            .All(c => c.Horizontal.Unit == C1StyleLengthUnit.Pixel && c.Vertical.Unit == C1StyleLengthUnit.Pixel);

        public static implicit operator C1CornerRadius(double uniform) => new C1CornerRadius(uniform);

        public static implicit operator C1CornerRadius(string text) => new C1CornerRadius(new C1CornerValue((C1StyleLength)text));

        public override string ToString()
        {
            var corners = new[] { TopLeft, TopRight, BottomRight, BottomLeft };
            var first = TopLeft;
            if (corners.All(c => c.Horizontal == first.Horizontal && c.Vertical == first.Vertical) && first.Horizontal == first.Vertical)
                return first.Horizontal.ToString();
            return string.Join(" ", corners.Select(c => c.Horizontal.ToString())) + " / " + string.Join(" ", corners.Select(c => c.Vertical.ToString()));
        }
    }

    /// <summary>
    /// The radius of one corner: horizontal and vertical.
    /// </summary>
    public struct C1CornerValue
    {
        public C1CornerValue(C1StyleLength radius) : this(radius, radius)
        {
        }

        public C1CornerValue(C1StyleLength horizontal, C1StyleLength vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public C1StyleLength Horizontal { get; }

        public C1StyleLength Vertical { get; }

        public static implicit operator C1CornerValue(double radius) => new C1CornerValue(radius);
    }

    /// <summary>
    /// The controls' icons.
    /// </summary>
    public static class C1IconTemplate
    {
        /// <summary>
        /// A cross, drawn in the current text colour.
        /// </summary>
        public static RenderFragment Close(C1Style style) => builder =>
        {
            builder.OpenElement(0, "svg");
            builder.AddAttribute(1, "style", style);
            builder.AddAttribute(2, "viewBox", "0 0 16 16");
            builder.OpenElement(3, "path");
            builder.AddAttribute(4, "d", "M3 3 L13 13 M13 3 L3 13");
            builder.AddAttribute(5, "stroke", "currentColor");
            builder.AddAttribute(6, "stroke-width", "1.5");
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// A chevron pointing down.
        /// </summary>
        public static RenderFragment ChevronDown(C1Style style) => Chevron(style, "M3 6 L8 11 L13 6");

        /// <summary>
        /// A chevron pointing up.
        /// </summary>
        public static RenderFragment ChevronUp(C1Style style) => Chevron(style, "M3 10 L8 5 L13 10");

        static RenderFragment Chevron(C1Style style, string path) => builder =>
        {
            builder.OpenElement(0, "svg");
            builder.AddAttribute(1, "style", style);
            builder.AddAttribute(2, "viewBox", "0 0 16 16");
            builder.OpenElement(3, "path");
            builder.AddAttribute(4, "d", path);
            builder.AddAttribute(5, "fill", "none");
            builder.AddAttribute(6, "stroke", "currentColor");
            builder.AddAttribute(7, "stroke-width", "1.5");
            builder.CloseElement();
            builder.CloseElement();
        };
    }

    public enum C1StyleDisplay
    {
        None,
        Block,
        Inline,
        InlineBlock,
        Flex,
        InlineFlex,
        ContentBox
    }

    public enum C1StyleVerticalAlign
    {
        Baseline,
        Top,
        Middle,
        Bottom
    }

    public enum C1StyleBorderStyle
    {
        None,
        Solid,
        Dashed,
        Dotted
    }

    public partial class ThemeEx
    {
        /// <summary>
        /// The theme of the application.
        /// </summary>
        public static ThemeEx ApplicationTheme { get; } = new ThemeEx();

        public C1Color DisabledBackgroundBrush => new C1Color(240, 240, 240);

        public C1Color DisabledTextBrush => new C1Color(160, 160, 160);
    }

    /// <summary>
    /// Tests of the numeric types.
    /// </summary>
    public static class TypeEx
    {
        public static bool IsNullableType(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static Type GetNonNullableType(this Type type)
        {
            return IsNullableType(type) ? Nullable.GetUnderlyingType(type) : type;
        }

        public static bool IsNumericIntegralUnsigned(this Type type)
        {
            return type == typeof(byte) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong);
        }

        public static bool IsNumericIntegral(this Type type)
        {
            return IsNumericIntegralUnsigned(type) || type == typeof(sbyte) || type == typeof(short) || type == typeof(int) || type == typeof(long);
        }

        public static bool IsNumeric(this Type type)
        {
            return IsNumericIntegral(type) || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }
    }
}
