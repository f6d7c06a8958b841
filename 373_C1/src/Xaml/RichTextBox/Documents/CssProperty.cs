/*
 * Parses CSS declaration values from a token list into typed values keyed by property, and turns
 * such values back into CSS text. Each static CssProperty pairs a CSS name with an IParser, and
 * the parsers nest. Keyword tables, lengths, colors, URIs and font lists are the leaves, while
 * One, Many, Sides, Combine, BorderParser and Slash build alternatives, repeated values and
 * shorthands from them. The static constructor registers every public static CssProperty field in
 * a case-insensitive table, which Parse(name, tokens, ref i) looks up. A parser that succeeds
 * moves the shared token index and returns entries, an empty dictionary means no match, and
 * Serialize folds four-side groups back into shorthands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

using Color = Windows.UI.Color;

#nullable disable

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Instances are the keys of the dictionaries every parser returns. Equals treats two instances
    /// with the same name in any letter case as the same key.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    internal class CssProperty
    {
        /// <summary>
        /// Sentinel stored instead of a value when a declaration says inherit. It is compared by
        /// reference: Serialize writes it back as inherit, and Sides.Serialize declines to build a
        /// shorthand when any side holds it.
        /// </summary>
        internal static readonly object InheritValue = new object();

        /// <summary>
        /// Shared leaf parsers. Static initializers run in textual order, so every parser or
        /// property must be declared above the first field that uses it. If it were declared below,
        /// it would still be null when the composite that uses it is built.
        /// </summary>
        internal static readonly CssProperty.IParser UriValue = new CssProperty.UriParser();
		
        internal static readonly CssProperty.IParser LengthValue = new CssProperty.LengthParser();

        internal static readonly CssProperty.IParser ColorValue = new CssProperty.ColorParser();

        internal static readonly CssProperty.IParser FontFamilyValue = new CssProperty.FontFamilyParser();

        internal static readonly CssProperty.IParser DoubleValue = new CssProperty.DoubleParser();

        /// <summary>
        /// Border width: the keywords thin, medium and thick become fixed pixel lengths of 1, 3 and
        /// 5 px, and anything else is tried as a length. Shared by the four per-side width
        /// properties.
        /// </summary>
        private static CssProperty.IParser BorderWidthValues = new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("thin", (object) new C1CssLength(1.0, C1CssUnit.Px)),
            (CssProperty.IParser) new CssProperty.NameValue("medium", (object) new C1CssLength(3.0, C1CssUnit.Px)),
            (CssProperty.IParser) new CssProperty.NameValue("thick", (object) new C1CssLength(5.0, C1CssUnit.Px)),
            CssProperty.LengthValue
        });
        /// <summary>
        /// Border style keywords. The one-argument NameValue stores the keyword string itself as
        /// the value, so a parsed style is, for example, the string dashed.
        /// </summary>
        private static CssProperty.IParser BorderStyleValues = new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("none"),
            (CssProperty.IParser) new CssProperty.NameValue("hidden"),
            (CssProperty.IParser) new CssProperty.NameValue("dotted"),
            (CssProperty.IParser) new CssProperty.NameValue("dashed"),
            (CssProperty.IParser) new CssProperty.NameValue("solid"),
            (CssProperty.IParser) new CssProperty.NameValue("double"),
            (CssProperty.IParser) new CssProperty.NameValue("groove"),
            (CssProperty.IParser) new CssProperty.NameValue("ridge"),
            (CssProperty.IParser) new CssProperty.NameValue("inset"),
            (CssProperty.IParser) new CssProperty.NameValue("outset")
        });
        public static readonly CssProperty BackgroundColor = new CssProperty("background-color", CssProperty.ColorValue);
        public static readonly CssProperty BackgroundImage = new CssProperty("background-image", CssProperty.UriValue);
        /// <summary>
        /// Shorthand whose color and image parts may appear in either order, each at most once. The
        /// result holds separate background-color and background-image entries, never one keyed by
        /// background.
        /// </summary>
        public static readonly CssProperty Background = new CssProperty("background", (CssProperty.IParser) new CssProperty.Combine(CssProperty.BackgroundColor, CssProperty.BackgroundImage));
        /// <summary>
        /// Maps collapse to true and separate to false.
        /// </summary>
        public static readonly CssProperty BorderCollapse = new CssProperty("border-collapse", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("collapse", (object) true),
            (CssProperty.IParser) new CssProperty.NameValue("separate", (object) false)
        }));
        /// <summary>
        /// Accepts one or more lengths. The value is a List&lt;object&gt; of lengths, which
        /// Serialize writes back separated by spaces.
        /// </summary>
        public static readonly CssProperty BorderSpacing = new CssProperty("border-spacing", (CssProperty.IParser) new CssProperty.Many(CssProperty.LengthValue));
        public static readonly CssProperty BorderLeftColor = new CssProperty("border-left-color", CssProperty.ColorValue);
        public static readonly CssProperty BorderTopColor = new CssProperty("border-top-color", CssProperty.ColorValue);
        public static readonly CssProperty BorderRightColor = new CssProperty("border-right-color", CssProperty.ColorValue);
        public static readonly CssProperty BorderBottomColor = new CssProperty("border-bottom-color", CssProperty.ColorValue);
        /// <summary>
        /// Four-side shorthand: Sides.Parse spreads one to four colors over the sides, and
        /// Serialize folds equal sides back into the shortest form.
        /// </summary>
        public static readonly CssProperty BorderColor = new CssProperty("border-color", (CssProperty.IParser) new CssProperty.Sides(CssProperty.BorderLeftColor, CssProperty.BorderTopColor, CssProperty.BorderRightColor, CssProperty.BorderBottomColor));
        public static readonly CssProperty BorderLeftStyle = new CssProperty("border-left-style", CssProperty.BorderStyleValues);
        public static readonly CssProperty BorderTopStyle = new CssProperty("border-top-style", CssProperty.BorderStyleValues);
        public static readonly CssProperty BorderRightStyle = new CssProperty("border-right-style", CssProperty.BorderStyleValues);
        public static readonly CssProperty BorderBottomStyle = new CssProperty("border-bottom-style", CssProperty.BorderStyleValues);
        public static readonly CssProperty BorderStyle = new CssProperty("border-style", (CssProperty.IParser) new CssProperty.Sides(CssProperty.BorderLeftStyle, CssProperty.BorderTopStyle, CssProperty.BorderRightStyle, CssProperty.BorderBottomStyle));
        public static readonly CssProperty BorderLeftWidth = new CssProperty("border-left-width", CssProperty.BorderWidthValues);
        public static readonly CssProperty BorderTopWidth = new CssProperty("border-top-width", CssProperty.BorderWidthValues);
        public static readonly CssProperty BorderRightWidth = new CssProperty("border-right-width", CssProperty.BorderWidthValues);
        public static readonly CssProperty BorderBottomWidth = new CssProperty("border-bottom-width", CssProperty.BorderWidthValues);
        public static readonly CssProperty BorderWidth = new CssProperty("border-width", (CssProperty.IParser) new CssProperty.Sides(CssProperty.BorderLeftWidth, CssProperty.BorderTopWidth, CssProperty.BorderRightWidth, CssProperty.BorderBottomWidth));
        /// <summary>
        /// One-side border shorthand: width, style and color in any order, each at most once.
        /// Tokens that none of them accepts are skipped, as BorderParser describes.
        /// </summary>
        public static readonly CssProperty BorderTop = new CssProperty("border-top", (CssProperty.IParser) new CssProperty.BorderParser(CssProperty.BorderTopWidth, CssProperty.BorderTopStyle, CssProperty.BorderTopColor));
        public static readonly CssProperty BorderRight = new CssProperty("border-right", (CssProperty.IParser) new CssProperty.BorderParser(CssProperty.BorderRightWidth, CssProperty.BorderRightStyle, CssProperty.BorderRightColor));
        public static readonly CssProperty BorderLeft = new CssProperty("border-left", (CssProperty.IParser) new CssProperty.BorderParser(CssProperty.BorderLeftWidth, CssProperty.BorderLeftStyle, CssProperty.BorderLeftColor));
        public static readonly CssProperty BorderBottom = new CssProperty("border-bottom", (CssProperty.IParser) new CssProperty.BorderParser(CssProperty.BorderBottomWidth, CssProperty.BorderBottomStyle, CssProperty.BorderBottomColor));
        public static readonly CssProperty BorderTopRightRadius = new CssProperty("border-top-right-radius", CssProperty.LengthValue);
        public static readonly CssProperty BorderBottomRightRadius = new CssProperty("border-bottom-right-radius", CssProperty.LengthValue);
        public static readonly CssProperty BorderBottomLeftRadius = new CssProperty("border-bottom-left-radius", CssProperty.LengthValue);
        public static readonly CssProperty BorderTopLeftRadius = new CssProperty("border-top-left-radius", CssProperty.LengthValue);
        /// <summary>
        /// Sides receives the corners in its left, top, right, bottom slots as bottom-left,
        /// top-left, top-right, bottom-right. Sides.Parse assigns four values to top, right,
        /// bottom, left, so border-radius: a b c d gives top-left a, top-right b, bottom-right c
        /// and bottom-left d. With two values a b, top-left and bottom-right get a and the other
        /// two corners get b.
        /// </summary>
        public static readonly CssProperty BorderRadius = new CssProperty("border-radius", (CssProperty.IParser) new CssProperty.Sides(CssProperty.BorderBottomLeftRadius, CssProperty.BorderTopLeftRadius, CssProperty.BorderTopRightRadius, CssProperty.BorderBottomRightRadius));
        /// <summary>
        /// Its components are the four-side shorthands, so a single value fills all four sides:
        /// border: 1px solid sets the width and the style of every side.
        /// </summary>
        public static readonly CssProperty Border = new CssProperty("border", (CssProperty.IParser) new CssProperty.BorderParser(CssProperty.BorderWidth, CssProperty.BorderStyle, CssProperty.BorderColor));
        public static readonly CssProperty Color = new CssProperty("color", CssProperty.ColorValue);
        /// <summary>
        /// auto maps to null, and One still counts that as a match because the result dictionary
        /// has an entry. Several keywords share a cursor (e-resize and w-resize, n-resize and
        /// s-resize). Serialize's reverse lookup returns the first keyword listed, so a stored
        /// west-east cursor comes back as e-resize.
        /// </summary>
        public static readonly CssProperty Cursor = new CssProperty("cursor", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("auto", (object) null),
            (CssProperty.IParser) new CssProperty.NameValue("default", (object) CoreCursorType.Arrow),
            (CssProperty.IParser) new CssProperty.NameValue("pointer", (object) CoreCursorType.Hand),
            (CssProperty.IParser) new CssProperty.NameValue("e-resize", (object) CoreCursorType.SizeWestEast),
            (CssProperty.IParser) new CssProperty.NameValue("n-resize", (object) CoreCursorType.SizeNortheastSouthwest),
            (CssProperty.IParser) new CssProperty.NameValue("s-resize", (object) CoreCursorType.SizeNortheastSouthwest),
            (CssProperty.IParser) new CssProperty.NameValue("w-resize", (object) CoreCursorType.SizeWestEast),
            (CssProperty.IParser) new CssProperty.NameValue("text", (object) CoreCursorType.IBeam),
            (CssProperty.IParser) new CssProperty.NameValue("wait", (object) CoreCursorType.Wait)
        }));
        /// <summary>
        /// Display keywords are kept as their own strings.
        /// </summary>
        public static readonly CssProperty Display = new CssProperty("display", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("inline"),
            (CssProperty.IParser) new CssProperty.NameValue("block"),
            (CssProperty.IParser) new CssProperty.NameValue("list-item"),
            (CssProperty.IParser) new CssProperty.NameValue("run-in"),
            (CssProperty.IParser) new CssProperty.NameValue("inline-block"),
            (CssProperty.IParser) new CssProperty.NameValue("table"),
            (CssProperty.IParser) new CssProperty.NameValue("inline-table"),
            (CssProperty.IParser) new CssProperty.NameValue("table-row-group"),
            (CssProperty.IParser) new CssProperty.NameValue("table-header-group"),
            (CssProperty.IParser) new CssProperty.NameValue("table-footer-group"),
            (CssProperty.IParser) new CssProperty.NameValue("table-row"),
            (CssProperty.IParser) new CssProperty.NameValue("table-column-group"),
            (CssProperty.IParser) new CssProperty.NameValue("table-column"),
            (CssProperty.IParser) new CssProperty.NameValue("table-cell"),
            (CssProperty.IParser) new CssProperty.NameValue("table-caption"),
            (CssProperty.IParser) new CssProperty.NameValue("none")
        }));
        public static readonly CssProperty FontFamily = new CssProperty("font-family", CssProperty.FontFamilyValue);
        /// <summary>
        /// Absolute size keywords become fixed point sizes, from 8pt for xx-small up to 36pt for
        /// xx-large. larger and smaller stay as strings, and anything else must be a length.
        /// </summary>
        public static readonly CssProperty FontSize = new CssProperty("font-size", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("xx-small", (object) new C1CssLength(8.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("x-small", (object) new C1CssLength(10.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("small", (object) new C1CssLength(12.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("medium", (object) new C1CssLength(14.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("large", (object) new C1CssLength(18.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("x-large", (object) new C1CssLength(24.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("xx-large", (object) new C1CssLength(36.0, C1CssUnit.Pt)),
            (CssProperty.IParser) new CssProperty.NameValue("larger"),
            (CssProperty.IParser) new CssProperty.NameValue("smaller"),
            CssProperty.LengthValue
        }));
        public static readonly CssProperty FontStyle = new CssProperty("font-style", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("normal", (object) Windows.UI.Text.FontStyle.Normal),
            (CssProperty.IParser) new CssProperty.NameValue("italic", (object) Windows.UI.Text.FontStyle.Italic),
            (CssProperty.IParser) new CssProperty.NameValue("oblique", (object) Windows.UI.Text.FontStyle.Oblique)
        }));
        /// <summary>
        /// Numeric weights are matched as text by NameValue, so 700 must arrive as a token whose
        /// value is exactly 700, and 750 matches nothing. Serialize takes the first keyword with an
        /// equal value, so FontWeights.Normal comes back as normal rather than 400, and Bold comes
        /// back as bold.
        /// </summary>
        public static readonly CssProperty FontWeight = new CssProperty("font-weight", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("normal", (object) FontWeights.Normal),
            (CssProperty.IParser) new CssProperty.NameValue("bold", (object) FontWeights.Bold),
            (CssProperty.IParser) new CssProperty.NameValue("bolder"),
            (CssProperty.IParser) new CssProperty.NameValue("lighter"),
            (CssProperty.IParser) new CssProperty.NameValue("100", (object) FontWeights.Thin),
            (CssProperty.IParser) new CssProperty.NameValue("200", (object) FontWeights.ExtraLight),
            (CssProperty.IParser) new CssProperty.NameValue("300", (object) FontWeights.Light),
            (CssProperty.IParser) new CssProperty.NameValue("400", (object) FontWeights.Normal),
            (CssProperty.IParser) new CssProperty.NameValue("500", (object) FontWeights.Medium),
            (CssProperty.IParser) new CssProperty.NameValue("600", (object) FontWeights.SemiBold),
            (CssProperty.IParser) new CssProperty.NameValue("700", (object) FontWeights.Bold),
            (CssProperty.IParser) new CssProperty.NameValue("800", (object) FontWeights.ExtraBold),
            (CssProperty.IParser) new CssProperty.NameValue("900", (object) FontWeights.Black),
            (CssProperty.IParser) new CssProperty.NameValue("950", (object) FontWeights.ExtraBlack)
        }));
        /// <summary>
        /// normal takes the default value of C1TextElement.LineHeightProperty. LengthValue is tried
        /// before DoubleValue: for 1.5em the length parser takes both tokens, while for a bare 1.5
        /// it fails on the missing unit and DoubleValue yields the plain number 1.5. In the reverse
        /// order, 1.5em would stop after the number.
        /// </summary>
        public static readonly CssProperty LineHeight = new CssProperty("line-height", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("normal", C1TextElement.LineHeightProperty.DefaultValue),
            CssProperty.LengthValue,
            CssProperty.DoubleValue
        }));
        public static readonly CssProperty FontVariant = new CssProperty("font-variant", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("normal"),
            (CssProperty.IParser) new CssProperty.NameValue("small-caps")
        }));
        /// <summary>
        /// Each round of Combine tries these parts in this order: style, weight, variant, size with
        /// an optional /line-height, and family. The nameless CssProperty only carries the Slash
        /// parser into Combine's list; its results are keyed by FontSize and LineHeight. Trace for
        /// italic bold 12pt/1.5 Foo: italic goes to FontStyle, bold goes to FontWeight, 12pt/1.5
        /// goes to the Slash pair with 1.5 as a double, and Foo goes to FontFamily.
        /// </summary>
        public static readonly CssProperty Font = new CssProperty("font", (CssProperty.IParser) new CssProperty.Combine(CssProperty.FontStyle, CssProperty.FontWeight, CssProperty.FontVariant, new CssProperty((string) null, (CssProperty.IParser) new CssProperty.Slash(CssProperty.FontSize, CssProperty.LineHeight)), CssProperty.FontFamily));
        public static readonly CssProperty Height = new CssProperty("height", CssProperty.LengthValue);
        public static readonly CssProperty ListStyleImage = new CssProperty("list-style-image", CssProperty.UriValue);
        /// <summary>
        /// Keywords map to TextMarkerStyle values. lower-alpha and upper-alpha are aliases of the
        /// latin forms, so Serialize writes them back as lower-latin and upper-latin.
        /// </summary>
        public static readonly CssProperty ListStyleType = new CssProperty("list-style-type", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("disc", (object) TextMarkerStyle.Disc),
            (CssProperty.IParser) new CssProperty.NameValue("circle", (object) TextMarkerStyle.Circle),
            (CssProperty.IParser) new CssProperty.NameValue("square", (object) TextMarkerStyle.Box),
            (CssProperty.IParser) new CssProperty.NameValue("decimal", (object) TextMarkerStyle.Decimal),
            (CssProperty.IParser) new CssProperty.NameValue("box", (object) TextMarkerStyle.Square),
            (CssProperty.IParser) new CssProperty.NameValue("lower-roman", (object) TextMarkerStyle.LowerRoman),
            (CssProperty.IParser) new CssProperty.NameValue("upper-roman", (object) TextMarkerStyle.UpperRoman),
            (CssProperty.IParser) new CssProperty.NameValue("lower-latin", (object) TextMarkerStyle.LowerLatin),
            (CssProperty.IParser) new CssProperty.NameValue("upper-latin", (object) TextMarkerStyle.UpperLatin),
            (CssProperty.IParser) new CssProperty.NameValue("lower-alpha", (object) TextMarkerStyle.LowerLatin),
            (CssProperty.IParser) new CssProperty.NameValue("upper-alpha", (object) TextMarkerStyle.UpperLatin),
            (CssProperty.IParser) new CssProperty.NameValue("none", (object) TextMarkerStyle.None)
        }));
        /// <summary>
        /// Image and type may come in either order, each at most once.
        /// </summary>
        public static readonly CssProperty ListStyle = new CssProperty("list-style", (CssProperty.IParser) new CssProperty.Combine(CssProperty.ListStyleImage, CssProperty.ListStyleType));
        public static readonly CssProperty MarginLeft = new CssProperty("margin-left", CssProperty.LengthValue);
        public static readonly CssProperty MarginTop = new CssProperty("margin-top", CssProperty.LengthValue);
        public static readonly CssProperty MarginRight = new CssProperty("margin-right", CssProperty.LengthValue);
        public static readonly CssProperty MarginBottom = new CssProperty("margin-bottom", CssProperty.LengthValue);
        /// <summary>
        /// Box shorthand: one to four lengths are spread over the sides as Sides.Parse shows, so
        /// margin: 1px 2px gives top and bottom 1px, left and right 2px.
        /// </summary>
        public static readonly CssProperty Margin = new CssProperty("margin", (CssProperty.IParser) new CssProperty.Sides(CssProperty.MarginLeft, CssProperty.MarginTop, CssProperty.MarginRight, CssProperty.MarginBottom));
        public static readonly CssProperty PaddingLeft = new CssProperty("padding-left", CssProperty.LengthValue);
        public static readonly CssProperty PaddingTop = new CssProperty("padding-top", CssProperty.LengthValue);
        public static readonly CssProperty PaddingRight = new CssProperty("padding-right", CssProperty.LengthValue);
        public static readonly CssProperty PaddingBottom = new CssProperty("padding-bottom", CssProperty.LengthValue);
        public static readonly CssProperty Padding = new CssProperty("padding", (CssProperty.IParser) new CssProperty.Sides(CssProperty.PaddingLeft, CssProperty.PaddingTop, CssProperty.PaddingRight, CssProperty.PaddingBottom));
        public static readonly CssProperty TextAlign = new CssProperty("text-align", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("left", (object) C1TextAlignment.Left),
            (CssProperty.IParser) new CssProperty.NameValue("right", (object) C1TextAlignment.Right),
            (CssProperty.IParser) new CssProperty.NameValue("center", (object) C1TextAlignment.Center),
            (CssProperty.IParser) new CssProperty.NameValue("justify", (object) C1TextAlignment.Justify)
        }));
        /// <summary>
        /// Each keyword may appear several times in one declaration, and TextDecorationParser
        /// gathers them into one collection. none maps to null and so adds nothing, but it still
        /// makes the result an empty collection rather than no result.
        /// </summary>
        public static readonly CssProperty TextDecoration = new CssProperty("text-decoration", (CssProperty.IParser) new CssProperty.TextDecorationParser(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("none", (object) null),
            (CssProperty.IParser) new CssProperty.NameValue("underline", (object) C1TextDecorations.Underline),
            (CssProperty.IParser) new CssProperty.NameValue("overline", (object) C1TextDecorations.OverLine),
            (CssProperty.IParser) new CssProperty.NameValue("line-through", (object) C1TextDecorations.Strikethrough)
        }));
        public static readonly CssProperty TextIndent = new CssProperty("text-indent", CssProperty.LengthValue);
        /// <summary>
        /// text-top and text-bottom are aliases of top and bottom, so they serialize back as top
        /// and bottom.
        /// </summary>
        public static readonly CssProperty VerticalAlign = new CssProperty("vertical-align", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("baseline", (object) C1VerticalAlignment.Baseline),
            (CssProperty.IParser) new CssProperty.NameValue("sub", (object) C1VerticalAlignment.Sub),
            (CssProperty.IParser) new CssProperty.NameValue("super", (object) C1VerticalAlignment.Super),
            (CssProperty.IParser) new CssProperty.NameValue("top", (object) C1VerticalAlignment.Top),
            (CssProperty.IParser) new CssProperty.NameValue("text-top", (object) C1VerticalAlignment.Top),
            (CssProperty.IParser) new CssProperty.NameValue("middle", (object) C1VerticalAlignment.Middle),
            (CssProperty.IParser) new CssProperty.NameValue("bottom", (object) C1VerticalAlignment.Bottom),
            (CssProperty.IParser) new CssProperty.NameValue("text-bottom", (object) C1VerticalAlignment.Bottom)
        }));
        public static readonly CssProperty Visibility = new CssProperty("visibility", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("visible"),
            (CssProperty.IParser) new CssProperty.NameValue("hidden"),
            (CssProperty.IParser) new CssProperty.NameValue("collapse")
        }));
        public static readonly CssProperty Whitespace = new CssProperty("white-space", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("normal"),
            (CssProperty.IParser) new CssProperty.NameValue("nowrap"),
            (CssProperty.IParser) new CssProperty.NameValue("pre-wrap"),
            (CssProperty.IParser) new CssProperty.NameValue("pre"),
            (CssProperty.IParser) new CssProperty.NameValue("pre-line")
        }));
        public static readonly CssProperty Width = new CssProperty("width", CssProperty.LengthValue);
        /// <summary>
        /// Shared by page-break-before and page-break-after, so it is declared above them. avoid
        /// collapses to Auto, and left and right collapse to Always, so these serialize back as
        /// auto and always.
        /// </summary>
        private static readonly CssProperty.IParser PageBreakParser = (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("auto", (object) PageBreak.Auto),
            (CssProperty.IParser) new CssProperty.NameValue("always", (object) PageBreak.Always),
            (CssProperty.IParser) new CssProperty.NameValue("avoid", (object) PageBreak.Auto),
            (CssProperty.IParser) new CssProperty.NameValue("left", (object) PageBreak.Always),
            (CssProperty.IParser) new CssProperty.NameValue("right", (object) PageBreak.Always)
        });
        public static readonly CssProperty PageBreakBefore = new CssProperty("page-break-before", CssProperty.PageBreakParser);
        public static readonly CssProperty PageBreakAfter = new CssProperty("page-break-after", CssProperty.PageBreakParser);
        /// <summary>
        /// Extension property with a -c1- prefix that maps true and false to booleans.
        /// </summary>
        public static readonly CssProperty C1Editable = new CssProperty("-c1-editable", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("true", (object) true),
            (CssProperty.IParser) new CssProperty.NameValue("false", (object) false)
        }));
        public static readonly CssProperty MaxHeight = new CssProperty("max-height", CssProperty.LengthValue);
        public static readonly CssProperty MaxWidth = new CssProperty("max-width", CssProperty.LengthValue);
        public static readonly CssProperty MinHeight = new CssProperty("min-height", CssProperty.LengthValue);
        public static readonly CssProperty MinWidth = new CssProperty("min-width", CssProperty.LengthValue);
        /// <summary>
        /// Declared internal rather than public. The static constructor collects only public
        /// fields, so clear is not in the by-name table and can be reached only through this field.
        /// </summary>
        internal static readonly CssProperty Clear = new CssProperty("clear", (CssProperty.IParser) new CssProperty.One(new CssProperty.IParser[]
        {
            (CssProperty.IParser) new CssProperty.NameValue("none", (object) C1Clear.None),
            (CssProperty.IParser) new CssProperty.NameValue("left", (object) C1Clear.Left),
            (CssProperty.IParser) new CssProperty.NameValue("right", (object) C1Clear.Right),
            (CssProperty.IParser) new CssProperty.NameValue("initial", (object) C1Clear.Initial),
            (CssProperty.IParser) new CssProperty.NameValue("both", (object) C1Clear.Both),
            (CssProperty.IParser) new CssProperty.NameValue("inherit", (object) C1Clear.Inherit)
        }));
        /// <summary>
        /// Name-to-property table whose comparer ignores letter case, so MARGIN and margin find the
        /// same entry. Its initializer runs before the static constructor fills it.
        /// </summary>
        private static readonly IDictionary<string, CssProperty> Properties = (IDictionary<string, CssProperty>) new Dictionary<string, CssProperty>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registers properties by reflection: each public static field whose declared type is
        /// CssProperty is read and added under its Name. C# runs all static field initializers
        /// before this body, so every value read here is already built. A second public property
        /// with an existing name, in any letter case, makes Add throw, and then the type fails to
        /// initialize.
        /// </summary>
        static CssProperty()
    {
      foreach ((FieldInfo field, CssProperty cssProperty) in typeof (CssProperty).GetTypeInfo().DeclaredFields.Where<FieldInfo>((Func<FieldInfo, bool>) (f =>
      {
        if (f.IsPublic)
          return f.IsStatic;
        return false;
      })).Where<FieldInfo>((Func<FieldInfo, bool>) (f => f.FieldType == typeof (CssProperty))).Select<FieldInfo, (FieldInfo, CssProperty)>((Func<FieldInfo, (FieldInfo, CssProperty)>) (f => (f, (CssProperty) f.GetValue((object) null)))))
        CssProperty.Properties.Add(cssProperty.Name, cssProperty);
    }

        /// <summary>
        /// name may be null for helper properties that only carry a parser, as in the font
        /// shorthand. Such instances are not fields, so they never reach the table.
        /// </summary>
        internal CssProperty(string name, CssProperty.IParser parser)
        {
            this.Name = name;
            this.Parser = parser;
        }

        public string Name { get; private set; }

        internal CssProperty.IParser Parser { get; private set; }

        /// <summary>
        /// Entry point for one declaration: it finds the property by name, ignoring case, and
        /// parses from tokens[i]. An unknown name returns an empty dictionary and leaves i
        /// unchanged, the same signal the parsers use for no match.
        /// </summary>
        internal static Dictionary<CssProperty, object> Parse(string name, TokenList tokens, ref int i)
        {
            CssProperty cssProperty = (CssProperty) null;
            return !CssProperty.Properties.TryGetValue(name, out cssProperty) ? new Dictionary<CssProperty, object>() : cssProperty.Parse(tokens, ref i);
        }

        /// <summary>
        /// Handles inherit here for leaf-style parsers: the property maps to InheritValue, and i
        /// moves past the keyword and any spaces. Sides, Combine and BorderParser receive the
        /// keyword themselves. Sides sets all four sides to inherit, and the other two pass it to
        /// their first component that accepts it, so background: inherit gives background-color
        /// inherit.
        /// </summary>
        internal Dictionary<CssProperty, object> Parse(TokenList tokens, ref int i)
        {
            if (tokens[i].Value == "inherit" && !(this.Parser is CssProperty.Sides) && !(this.Parser is CssProperty.Combine) && !(this.Parser is CssProperty.BorderParser))
            {
                i = CssProperty.SkipSpaces(tokens, i + 1);
                return new Dictionary<CssProperty, object>()
                {
                    {
                        this,
                        CssProperty.InheritValue
                    }
                };
            }
            // In every other case, the property's own parser runs with this property as the key
            // for leaf values.
            return this.Parser.Parse(this, tokens, ref i);
        }

        /// <summary>
        /// Converts computed values back to name-to-text pairs. The input is copied first, so
        /// removing folded longhands does not change the caller's dictionary.
        /// </summary>
        internal static Dictionary<string, string> Serialize(Dictionary<CssProperty, object> computedStyle)
        {
            computedStyle = new Dictionary<CssProperty, object>((IDictionary<CssProperty, object>) computedStyle);
            Dictionary<string, string> styles = new Dictionary<string, string>();
            foreach (CssProperty cssProperty in (IEnumerable<CssProperty>) CssProperty.Properties.Values)
            {
                // Only four-side shorthands are folded. Parts of Combine and BorderParser
                // shorthands stay as separate longhands, such as border-top-width.
                if (cssProperty.Parser is CssProperty.Sides parser)
                {
                    string str = parser.Serialize(computedStyle);
                    if (!string.IsNullOrEmpty(str))
                    {
                        styles[cssProperty.Name] = str;
                        // Once the shorthand text is stored, its four longhands are dropped so
                        // that they are not written a second time. For example, four equal margin
                        // lengths give one margin entry and no margin-left.
                        computedStyle.Remove(parser.Left);
                        computedStyle.Remove(parser.Top);
                        computedStyle.Remove(parser.Right);
                        computedStyle.Remove(parser.Bottom);                      
                    }
                }
            }
            foreach (KeyValuePair<CssProperty, object> keyValuePair in computedStyle)
                styles[keyValuePair.Key.Name] = CssProperty.Serialize(keyValuePair.Key.Parser, keyValuePair.Value);
            return styles;
        }

        /// <summary>
        /// Turns one value into CSS text, guided by the parser that would have read it. The order
        /// of checks matters: InheritValue comes first, then a reverse lookup in a One keyword
        /// table, and only then the null check.
        /// </summary>
        internal static string Serialize(CssProperty.IParser parser, object value)
        {
            if (value == CssProperty.InheritValue)
                return "inherit";
            if (parser is CssProperty.One one)
            {
                // The first keyword with an equal value wins. A null value matches a keyword
                // mapped to null, such as cursor auto, before the null check below turns it into
                // an empty string.
                foreach (CssProperty.NameValue nameValue in one.Parsers.OfType<CssProperty.NameValue>())
                {
                    if (object.Equals(value, nameValue.Value))
                        return nameValue.Name;
                }
            }
            if (value == null)
                return "";
            // Lists from Many are written item by item with the same parser and joined by single
            // spaces, with the trailing space removed; the items a and b give a b.
            if (value is List<object>)
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (object obj in (List<object>) value)
                {
                    stringBuilder.Append(CssProperty.Serialize(parser, obj));
                    stringBuilder.Append(" ");
                }
                if (stringBuilder.Length > 0)
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                return stringBuilder.ToString();
            }
            // URIs are written as url('...'), with each single quote escaped by a backslash.
            if (value is Uri)
                return "url('" + value.ToString().Replace("'", "\\'") + "')";
            if (value is SolidColorBrush)
                return ColorTranslator.ToRGBAHtml(value as SolidColorBrush);
            // Each comma-separated name in the family source is trimmed, quoted and escaped, then
            // the names are joined again with bare commas: a source of A, B becomes 'A','B'. Split
            // yields at least one item, so list[0] exists.
            if (value is Windows.UI.Xaml.Media.FontFamily)
            {
                List<string> list = ((IEnumerable<string>) ((Windows.UI.Xaml.Media.FontFamily) value).Source.Split(',')).Select<string, string>((Func<string, string>) (f => "'" + f.Trim().Replace("'", "\\'") + "'")).ToList<string>();
                return list.Skip<string>(1).Aggregate<string, string>(list[0], (Func<string, string, string>) ((a, s) => a + "," + s));
            }
            // Doubles use the invariant culture, so 1.5 is not written as 1,5 under a locale that
            // uses a decimal comma.
            if (value is double)
                return ((double) value).ToString((IFormatProvider) CultureInfo.InvariantCulture);
            // A decoration collection whose text is empty is written as none. Any other type falls
            // back to ToString.
            if (!(value is C1TextDecorationCollection))
                return value.ToString();
            string str1 = value.ToString();
            if (string.IsNullOrEmpty(str1))
                str1 = "none";
            return str1;
        }

        /// <summary>
        /// Returns the index of the first token at or after i that is not whitespace. There is no
        /// bounds check, so the token list must end with a token that is not whitespace, such as
        /// the Eof token the other parsers test for.
        /// </summary>
        private static int SkipSpaces(TokenList tokens, int i)
        {
            for (; tokens[i].Token == CssToken.S; ++i)
                ;
            return i;
        }

        /// <summary>
        /// Equality by name ignoring case, like the table's comparer. This lets parse results be
        /// looked up with the static property fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is CssProperty cssProperty && string.Equals(this.Name, cssProperty.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }

        /// <summary>
        /// Reads one Uri token of the form url(...).
        /// </summary>
        private class UriParser : CssProperty.IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                if (tokens[i].Token != CssToken.Uri)
                    return new Dictionary<CssProperty, object>();
                string uriString = tokens[i++].Value;
                // Strips the url( prefix and the ) suffix: for url(a.png), which has length 10,
                // this takes Substring(4, 5), which is a.png.
                string str = uriString.Substring("url(".Length, uriString.Length - "url()".Length);
                if (str.Length == 0)
                    return new Dictionary<CssProperty, object>();
                // A quoted body is decoded by CssTokenizer.DecodeString before it is turned into a
                // Uri.
                if (str[0] == '"' || str[0] == '\'')
                    str = CssTokenizer.DecodeString(str);
                // A body that Uri rejects gives no match; UriFormatException derives from
                // FormatException. One, Combine and BorderParser pass in a copy of the index, so a
                // rejected URI consumes nothing there.
                try
                {
                    Uri uri = new Uri(str, UriKind.RelativeOrAbsolute);
                    return new Dictionary<CssProperty, object>()
          {
            {
              prop,
              (object) uri
            }
          };
                }
                catch (FormatException)
                {
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Reads a number token followed by a unit token: Number 1.5 then em gives C1CssLength(1.5,
        /// Em) and moves i past the unit and any spaces. NumberStyles.Number allows a sign and a
        /// decimal point but no exponent.
        /// </summary>
        private class LengthParser : CssProperty.IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                if (tokens[i].Token != CssToken.Number)
                    return new Dictionary<CssProperty, object>();
                double length;
                if (!double.TryParse(tokens[i].Value, NumberStyles.Number, (IFormatProvider) CultureInfo.InvariantCulture, out length))
                    return new Dictionary<CssProperty, object>();
                ++i;
                C1CssUnit? nullable = new C1CssUnit?();
                // Units are compared in lower case, so PX works like px.
                switch (tokens[i].Value.ToLowerInvariant())
                {
                    case "em":
                        nullable = new C1CssUnit?(C1CssUnit.Em);
                        break;
                    case "ex":
                        nullable = new C1CssUnit?(C1CssUnit.Ex);
                        break;
                    case "in":
                        nullable = new C1CssUnit?(C1CssUnit.In);
                        break;
                    case "cm":
                        nullable = new C1CssUnit?(C1CssUnit.Cm);
                        break;
                    case "mm":
                        nullable = new C1CssUnit?(C1CssUnit.Mm);
                        break;
                    case "pt":
                        nullable = new C1CssUnit?(C1CssUnit.Pt);
                        break;
                    case "pc":
                        nullable = new C1CssUnit?(C1CssUnit.Pc);
                        break;
                    case "px":
                        nullable = new C1CssUnit?(C1CssUnit.Px);
                        break;
                    case "%":
                        nullable = new C1CssUnit?(C1CssUnit.Percent);
                        break;
                }
                // A number without a recognised unit, including a bare 0, is no match. In
                // LineHeight this is what lets One fall through to DoubleValue.
                if (!nullable.HasValue)
                    return new Dictionary<CssProperty, object>();
                i = CssProperty.SkipSpaces(tokens, i + 1);
                return new Dictionary<CssProperty, object>()
        {
          {
            prop,
            (object) new C1CssLength(length, nullable.Value)
          }
        };
            }
        }

        /// <summary>
        /// Delegates to ColorTranslator.Parse, which moves i past the color.
        /// </summary>
        private class ColorParser : CssProperty.IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                Color? parsedValue = ColorTranslator.Parse(tokens, ref i);
                if (parsedValue.HasValue)
                {
                    i = CssProperty.SkipSpaces(tokens, i);
                    // The stored value is a factory rather than a brush. Each call of the Func
                    // creates a new SolidColorBrush, and no brush exists until it is called.
                    return new Dictionary<CssProperty, object>()
          {
            {
              prop,
              (object) new Func<Windows.UI.Xaml.Media.Brush>((() => (Windows.UI.Xaml.Media.Brush) new SolidColorBrush(parsedValue.Value)))
            }
          };
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Collects a comma-separated list of family names. Ident and whitespace tokens build one
        /// unquoted name, so Foo Bar arrives as a single name, and a comma ends it. Any other token
        /// ends the list and leaves i on that token. A list with no names gives no match.
        /// </summary>
        private class FontFamilyParser : CssProperty.IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                List<string> stringList = new List<string>();
                StringBuilder stringBuilder = new StringBuilder();
                while (true)
                {
                    string str;
                    switch (tokens[i].Token)
                    {
                        case CssToken.S:
                            stringBuilder.Append(" ");
                            ++i;
                            continue;
                        // A String token is taken as a whole name only when no unquoted text is
                        // pending. Spaces alone do not count as pending text, so a quoted name
                        // after a comma and a space is still accepted.
                        case CssToken.String:
                            if (stringBuilder.ToString().Trim().Length > 0)
                                break;
                            stringList.Add(tokens[i].Value);
                            i = CssProperty.SkipSpaces(tokens, i + 1);
                            // A comma after a quoted name continues the list; any other token ends
                            // it.
                            if (tokens[i].Value == ",")
                            {
                                ++i;
                                continue;
                            }
                            break;
                        case CssToken.Ident:
                            stringBuilder.Append(tokens[i].Value);
                            ++i;
                            continue;
                        case CssToken.Char:
                            if (tokens[i].Value == ",")
                            {
                                str = stringBuilder.ToString().Trim();
                                if (str.Length > 0)
                                    stringList.Add(str);
                                stringBuilder.Length = 0;
                                ++i;
                                continue;
                            }
                            break;
                    }
                    // Reached for any token that ends the list: the pending unquoted name, if it
                    // is not blank, is added, and the loop exits.
                    str = stringBuilder.ToString().Trim();
                    if (str.Length <= 0)
                        break;
                    stringList.Add(str);
                    break;
                }
                if (stringList.Count == 0)
                    return new Dictionary<CssProperty, object>();
                // The generic keywords serif, sans-serif and monospace are replaced by fixed
                // family names. The switch compares them case-sensitively.
                for (int index = 0; index < stringList.Count; ++index)
                {
                    switch (stringList[index])
                    {
                        case "serif":
                            stringList[index] = "Times New Roman";
                            continue;
                        case "sans-serif":
                            stringList[index] = "Arial";
                            continue;
                        default:
                            continue;
                        case "monospace":
                            stringList[index] = "Courier New";
                            continue;
                    }
                }
                // The names are joined with bare commas into one FontFamily source, so Foo Bar,
                // monospace gives Foo Bar, a comma and the monospace replacement.
                return new Dictionary<CssProperty, object>()
        {
          {
            prop,
            (object) new Windows.UI.Xaml.Media.FontFamily(stringList.Skip<string>(1).Aggregate<string, string>(stringList[0], (Func<string, string, string>) ((a, s) => a + "," + s)))
          }
        };
            }
        }

        /// <summary>
        /// Reads a unitless number with the invariant culture. Unlike the length parser, it does
        /// not skip the spaces that follow; Slash, Combine and Many skip them after it.
        /// </summary>
        private class DoubleParser : CssProperty.IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                if (tokens[i].Token != CssToken.Number)
                    return new Dictionary<CssProperty, object>();
                double result;
                return !double.TryParse(tokens[i++].Value, NumberStyles.Number, (IFormatProvider) CultureInfo.InvariantCulture, out result) ? new Dictionary<CssProperty, object>() : new Dictionary<CssProperty, object>()
        {
          {
            prop,
            (object) result
          }
        };
            }
        }

        /// <summary>
        /// Tries the alternatives in order, each on a copy of the index, and commits the index of
        /// the first that returns a result. A failed alternative consumes nothing, and list order
        /// decides ties, which is why keywords are listed before LengthValue.
        /// </summary>
        private class One : CssProperty.IParser
        {
            /// <summary>
            /// Serialize reads this field for its reverse lookup from keyword values to names.
            /// </summary>
            public CssProperty.IParser[] Parsers;

            public One(params CssProperty.IParser[] parsers)
            {
                this.Parsers = parsers;
            }

            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                foreach (CssProperty.IParser parser in this.Parsers)
                {
                    int i1 = i;
                    Dictionary<CssProperty, object> dictionary = parser.Parse(prop, tokens, ref i1);
                    if (dictionary.Count > 0)
                    {
                        i = i1;
                        return dictionary;
                    }
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Reads keywords until ;, } or Eof and gathers the matches into one
        /// C1TextDecorationCollection. A token that no keyword accepts is stepped over, so
        /// underline foo overline still picks up both keywords. The result is empty only if no
        /// keyword matched at all.
        /// </summary>
        private class TextDecorationParser : CssProperty.IParser
        {
            public CssProperty.IParser[] Parsers;

            public TextDecorationParser(params CssProperty.IParser[] parsers)
            {
                this.Parsers = parsers;
            }

            public Dictionary<CssProperty, object> Parse(
              CssProperty prop,
              TokenList tokens,
              ref int i)
            {
                Dictionary<CssProperty, object> dictionary = new Dictionary<CssProperty, object>();
                C1TextDecorationCollection c1TextDecorationCollection = (C1TextDecorationCollection)null;
                while (i < tokens.Count)
                {
                    // i1 records where this round started. If neither a keyword nor skipped spaces
                    // moved i, the token is stepped over so that the loop cannot stall.
                    int i1 = i;
                    foreach (CssProperty.IParser parser in this.Parsers)
                    {
                        int i2 = i;
                        Dictionary<CssProperty, object> parsed = parser.Parse(prop, tokens, ref i2);
                        if (parsed.Count > 0)
                        {
                            i = i2;
                            if (c1TextDecorationCollection == null)
                                c1TextDecorationCollection = new C1TextDecorationCollection();
                            // Only the first item of a matched value is added. A null value, such
                            // as the one from none, or a value that is not a non-empty collection
                            // adds nothing.
                            C1TextDecorationCollection decorations = parsed[prop] as C1TextDecorationCollection;
                            if (decorations == null || decorations.Count <= 0)
                                break;
                            c1TextDecorationCollection.Add(decorations[0]);
                            break;
                        }
                    }
                    i = CssProperty.SkipSpaces(tokens, i);
                    if (!(tokens[i].Value == ";") && !(tokens[i].Value == "}") && tokens[i].Token != CssToken.Eof)
                    {
                        if (i1 == i)
                            ++i;
                    }
                    else
                        break;
                }
                if (c1TextDecorationCollection != null)
                    dictionary.Add(prop, (object)c1TextDecorationCollection);
                return dictionary;
            }
        }

        /// <summary>
        /// Shorthand whose parts may come in any order, each at most once. Each round tries the
        /// remaining properties in list order on a copy of i. The first one that parses has its
        /// entries merged in, is removed, and is followed by space skipping. With bold italic in
        /// font, round one sees FontStyle fail and FontWeight take bold, and round two gives italic
        /// to FontStyle.
        /// </summary>
        private class Combine : CssProperty.IParser
        {
            private CssProperty[] _properties;

            public Combine(params CssProperty[] properties)
            {
                this._properties = properties;
            }

            public Dictionary<CssProperty, object> Parse(
              CssProperty prop,
              TokenList tokens,
              ref int i)
            {
                List<CssProperty> list = ((IEnumerable<CssProperty>) this._properties).ToList<CssProperty>();
                Dictionary<CssProperty, object> dictionary = new Dictionary<CssProperty, object>();
                while (list.Count > 0)
                {
                    CssProperty cssProperty = (CssProperty) null;
                    foreach (CssProperty property in list)
                    {
                        int i1 = i;
                        Dictionary<CssProperty, object> tuple = property.Parse(tokens, ref i1);
                        if (tuple.Count > 0)
                        {
                            i = i1;
                            foreach (KeyValuePair<CssProperty, object> keyValuePair in tuple)
                                dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                            cssProperty = property;
                            break;
                        }
                    }
                    // Stops at the first token that no remaining part accepts and leaves i there,
                    // or stops when every part has been used.
                    if (cssProperty != null)
                    {
                        list.Remove(cssProperty);
                        i = CssProperty.SkipSpaces(tokens, i);
                    }
                    else
                        break;
                }
                return dictionary;
            }
        }

        /// <summary>
        /// Uses the same any-order, at-most-once scheme as Combine, with one difference: a token
        /// that none of the remaining parts accepts is skipped together with the spaces after it,
        /// and parsing goes on. It stops only at ;, } or Eof, or when every part has been used.
        /// </summary>
        private class BorderParser : CssProperty.IParser
        {
            private CssProperty[] _properties;

            public BorderParser(params CssProperty[] properties)
            {
                this._properties = properties;
            }

            public Dictionary<CssProperty, object> Parse(
              CssProperty prop,
              TokenList tokens,
              ref int i)
            {
                List<CssProperty> propertyList = ((IEnumerable<CssProperty>) this._properties).ToList<CssProperty>();
                Dictionary<CssProperty, object> dictionary = new Dictionary<CssProperty, object>();
                while (propertyList.Count > 0)
                {
                    CssProperty cssProperty = (CssProperty) null;
                    foreach (CssProperty property in propertyList)
                    {
                        int i1 = i;
                        Dictionary<CssProperty, object> tuple = property.Parse(tokens, ref i1);
                        if (tuple.Count > 0)
                        {
                            i = i1;
                            foreach (KeyValuePair<CssProperty, object> keyValuePair in tuple)
                                dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                            cssProperty = property;
                            break;
                        }
                    }
                    if (cssProperty == null)
                    {
                        // No part matched: stop at the end of the declaration, otherwise skip this
                        // token and try again from the next token that is not a space.
                        if (!(tokens[i].Value != ";") || !(tokens[i].Value != "}") || tokens[i].Token == CssToken.Eof)
                            break;
                        i = CssProperty.SkipSpaces(tokens, i + 1);
                    }
                    else
                    {
                        propertyList.Remove(cssProperty);
                        i = CssProperty.SkipSpaces(tokens, i);
                    }
                }
                return dictionary;
            }
        }

        /// <summary>
        /// Parses the first property, then parses the second after the slash, but only if the first
        /// succeeded and the next token is /. 12pt/1.5 gives a size and a line height, while 12pt
        /// alone gives just a size.
        /// </summary>
        private class Slash : CssProperty.IParser
        {
            private CssProperty _first;
            private CssProperty _second;

            public Slash(CssProperty first, CssProperty second)
            {
                this._first = first;
                this._second = second;
            }

            public Dictionary<CssProperty, object> Parse(
              CssProperty prop,
              TokenList tokens,
              ref int i)
            {
                Dictionary<CssProperty, object> dictionary = new Dictionary<CssProperty, object>();
                Dictionary<CssProperty, object> dictionary1 = this._first.Parse(tokens, ref i);
                if (dictionary1.Count > 0)
                {
                    foreach (KeyValuePair<CssProperty, object> keyValuePair in dictionary1)
                        dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                    if (tokens[i].Value == "/")
                    {
                        ++i;
                        // If the part after the slash gives nothing, the first part's entries are
                        // still returned.
                        dictionary1 = this._second.Parse(tokens, ref i);
                        foreach (KeyValuePair<CssProperty, object> keyValuePair in dictionary1)
                            dictionary.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                i = CssProperty.SkipSpaces(tokens, i);
                return dictionary;
            }
        }

        /// <summary>
        /// Applies one parser repeatedly, skipping spaces between values, until it fails or the
        /// tokens run out. It returns the values in order as a List&lt;object&gt; under prop, and
        /// no values means no match. Sides uses it to read one to four side values.
        /// </summary>
        private class Many : CssProperty.IParser
        {
            private CssProperty.IParser _parser;

            public Many(CssProperty.IParser parser)
            {
                this._parser = parser;
            }

            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                List<object> objectList = new List<object>();
                while (i < tokens.Count)
                {
                    Dictionary<CssProperty, object> dictionary = this._parser.Parse(prop, tokens, ref i);
                    foreach (KeyValuePair<CssProperty, object> keyValuePair in dictionary)
                        objectList.Add(keyValuePair.Value);
                    if (dictionary.Count == 0)
                        break;
                    i = CssProperty.SkipSpaces(tokens, i);
                }
                return objectList.Count > 0 ? new Dictionary<CssProperty, object>()
        {
          {
            prop,
            (object) objectList
          }
        } : new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Four-side shorthand. The four fields name the longhand properties, and the outer
        /// Serialize also reads them to drop the longhands once the shorthand is written. Values
        /// are read with the left side's parser, so all four sides must share one value syntax.
        /// </summary>
        private class Sides : CssProperty.IParser
        {
            public CssProperty Left;
            public CssProperty Top;
            public CssProperty Right;
            public CssProperty Bottom;

            public Sides(CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
            {
                this.Left = left;
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
            }

            /// <summary>
            /// Spreads values as CSS does: 1 value goes to all sides, 2 values go to top and bottom
            /// then left and right, 3 values go to top, then left and right, then bottom, and 4
            /// values go to top, right, bottom, left. margin: 1px 2px 3px gives top 1px, left and
            /// right 2px, bottom 3px. Zero values or more than four give an empty result, and
            /// inherit sets all four sides to InheritValue.
            /// </summary>
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                Dictionary<CssProperty, object> dictionary = new Dictionary<CssProperty, object>();
                if (tokens[i].Value == "inherit")
                {
                    i = CssProperty.SkipSpaces(tokens, i + 1);
                    dictionary[this.Top] = dictionary[this.Right] = dictionary[this.Bottom] = dictionary[this.Left] = CssProperty.InheritValue;
                    return dictionary;
                }
                object values;
                // Many runs with the left side's parser but keys its list by prop, which is why
                // the list is fetched back under prop.
                if (new CssProperty.Many(this.Left.Parser).Parse(prop, tokens, ref i).TryGetValue(prop, out values) && values is IList)
                {
                    IList list = (IList)values;
                    switch (list.Count)
                    {
                        case 1:
                            dictionary[this.Top] = dictionary[this.Right] = dictionary[this.Bottom] = dictionary[this.Left] = list[0];
                            break;
                        case 2:
                            dictionary[this.Bottom] = dictionary[this.Top] = list[0];
                            dictionary[this.Left] = dictionary[this.Right] = list[1];
                            break;
                        case 3:
                            dictionary[this.Top] = list[0];
                            dictionary[this.Left] = dictionary[this.Right] = list[1];
                            dictionary[this.Bottom] = list[2];
                            break;
                        case 4:
                            dictionary[this.Top] = list[0];
                            dictionary[this.Right] = list[1];
                            dictionary[this.Bottom] = list[2];
                            dictionary[this.Left] = list[3];
                            break;
                    }
                }
                return dictionary;
            }

            /// <summary>
            /// Writes the shortest form, or an empty string when any side is missing or inherited,
            /// so that the caller keeps the longhands. Sides are compared with object.Equals. If
            /// left equals right and top equals bottom, the result is one value when all four match
            /// and top left otherwise. If only left equals right, the result is top left bottom,
            /// and otherwise all four values are written in the order top, right, bottom, left. Top
            /// 1px, right 2px, bottom 1px, left 2px gives 1px 2px.
            /// </summary>
            public string Serialize(
              Dictionary<CssProperty, object> style)
            {
                object left;
                object top;
                object right;
                object bottom;
                if (style.TryGetValue(this.Left, out left) && left != CssProperty.InheritValue && (style.TryGetValue(this.Top, out top) && top != CssProperty.InheritValue) && (style.TryGetValue(this.Right, out right) && right != CssProperty.InheritValue && (style.TryGetValue(this.Bottom, out bottom) && bottom != CssProperty.InheritValue)))
                {
                    if (object.Equals(left, right))
                        return object.Equals(top, bottom) ? (object.Equals(left, top) ? CssProperty.Serialize(this.Left.Parser, left) : CssProperty.Serialize(this.Top.Parser, top) + " " + CssProperty.Serialize(this.Left.Parser, left)) : CssProperty.Serialize(this.Top.Parser, top) + " " + CssProperty.Serialize(this.Left.Parser, left) + " " + CssProperty.Serialize(this.Bottom.Parser, bottom);
                    return CssProperty.Serialize(this.Top.Parser, top) + " " + CssProperty.Serialize(this.Right.Parser, right) + " " + CssProperty.Serialize(this.Bottom.Parser, bottom) + " " + CssProperty.Serialize(this.Left.Parser, left);
                }
                return "";
            }
        }

        /// <summary>
        /// Leaf parser for one keyword, compared with the whole token value while ignoring case. On
        /// a match it returns its Value, which may be null, under prop, and moves i past this token
        /// only, leaving any spaces to the caller.
        /// </summary>
        private class NameValue : CssProperty.IParser
        {
            public string Name { get; private set; }

            public object Value { get; private set; }

            public NameValue(string name, object value) {
                this.Name = name;
                this.Value = value;
            }

            /// <summary>
            /// Keyword whose parsed value is the keyword string itself.
            /// </summary>
            public NameValue(string nameValue) {
                this.Value = (object) (this.Name = nameValue);
            }

            public Dictionary<CssProperty, object> Parse(
              CssProperty prop,
              TokenList tokens,
              ref int i)
            {
                if (string.Compare(this.Name, tokens[i].Value, StringComparison.OrdinalIgnoreCase) != 0)
                    return new Dictionary<CssProperty, object>();
                ++i;
                return new Dictionary<CssProperty, object>()
        {
          {
            prop,
            this.Value
          }
        };
            }
        }

        /// <summary>
        /// Contract shared by all value parsers: parsing starts at tokens[i], and success returns
        /// at least one entry and leaves i after the consumed tokens. An empty dictionary means no
        /// match. prop is the property being parsed and serves as the key for leaf parsers, while
        /// shorthand parsers key their entries by their component properties instead.
        /// </summary>
        internal interface IParser
        {
            Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i);
        }
    }
}
