/*
 * Defines the CSS properties the rich text document understands, pairing each property name with a
 * parser that turns a run of tokens into typed values, and turns such values back into CSS text.
 * Parsing starts at the static Parse(name, tokens, ref i), which looks the name up in a
 * case-insensitive table filled by the static constructor and hands the tokens to that property's
 * parser. All parsers share one cursor i: they move it past what they consume and return an empty
 * dictionary when nothing matches. Keyword, length, color, URI, font and number parsers are
 * composed by One, Many, Combine, Sides, Slash and BorderParser, so a shorthand such as margin or
 * border yields entries for its longhand properties. Serialize goes the other way, folding four
 * side values into a shorthand where it can and printing the remaining entries one by one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Text;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// A named CSS property and the parser for its value. Instances are used as dictionary keys in
    /// parsed styles, so equality goes by name rather than by reference.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    internal class CssProperty
    {
        /// <summary>
        /// Sentinel stored as a property's value when the declaration reads "inherit". It is
        /// compared by reference, both in Serialize and in Sides.Serialize.
        /// </summary>
        internal static readonly object InheritValue = new object();
        /// <summary>
        /// The parsers below hold no per-call state, so a single instance of each is shared by
        /// every property that uses it. Static fields initialize in textual order, so each one must
        /// be declared above the first field that uses it, or it would still be null.
        /// </summary>
        internal static readonly IParser UriValue = new UriParser();
        internal static readonly IParser LengthValue = new LengthParser();
        internal static readonly IParser ColorValue = new ColorParser();
        internal static readonly IParser FontFamilyValue = new FontFamilyParser();
        internal static readonly IParser DoubleValue = new DoubleParser();

        /// <summary>
        /// Accepts the keywords thin, medium and thick as fixed pixel widths (1, 3 and 5 px), or
        /// any explicit length. The keywords are tried before LengthValue.
        /// </summary>
        private static IParser BorderWidthValues = new One(
            new NameValue("thin", new C1CssLength(1, C1CssUnit.Px)),
            new NameValue("medium", new C1CssLength(3, C1CssUnit.Px)),
            new NameValue("thick", new C1CssLength(5, C1CssUnit.Px)),
            LengthValue);

        /// <summary>
        /// Keyword-only border style. The single-argument NameValue stores the keyword string
        /// itself as the value.
        /// </summary>
        private static IParser BorderStyleValues = new One(
                new NameValue("none"),
                new NameValue("hidden"),
                new NameValue("dotted"),
                new NameValue("dashed"),
                new NameValue("solid"),
                new NameValue("double"),
                new NameValue("groove"),
                new NameValue("ridge"),
                new NameValue("inset"),
                new NameValue("outset"));

        public static readonly CssProperty BackgroundColor = new CssProperty("background-color", ColorValue);
        public static readonly CssProperty BackgroundImage = new CssProperty("background-image", UriValue);
        /// <summary>
        /// The background shorthand accepts a color and an image in either order, each at most
        /// once.
        /// </summary>
        public static readonly CssProperty Background = new CssProperty(
            "background",
            new Combine(BackgroundColor, BackgroundImage));
        /// <summary>
        /// Maps the keywords to a bool: collapse gives true and separate gives false.
        /// </summary>
        public static readonly CssProperty BorderCollapse = new CssProperty("border-collapse",
            new One(
                new NameValue("collapse", true),
                new NameValue("separate", false)));

        /// <summary>
        /// One or more lengths, kept as a List of C1CssLength under this property.
        /// </summary>
        public static readonly CssProperty BorderSpacing = new CssProperty("border-spacing", new Many(LengthValue));

        public static readonly CssProperty BorderLeftColor = new CssProperty("border-left-color", ColorValue);
        public static readonly CssProperty BorderTopColor = new CssProperty("border-top-color", ColorValue);
        public static readonly CssProperty BorderRightColor = new CssProperty("border-right-color", ColorValue);
        public static readonly CssProperty BorderBottomColor = new CssProperty("border-bottom-color", ColorValue);
        /// <summary>
        /// Shorthand taking one to four colors, spread over the four side properties by the usual
        /// CSS rule (see Sides.Parse).
        /// </summary>
        public static readonly CssProperty BorderColor = new CssProperty("border-color", new Sides(BorderLeftColor, BorderTopColor, BorderRightColor, BorderBottomColor));

        public static readonly CssProperty BorderLeftStyle = new CssProperty("border-left-style", BorderStyleValues);
        public static readonly CssProperty BorderTopStyle = new CssProperty("border-top-style", BorderStyleValues);
        public static readonly CssProperty BorderRightStyle = new CssProperty("border-right-style", BorderStyleValues);
        public static readonly CssProperty BorderBottomStyle = new CssProperty("border-bottom-style", BorderStyleValues);
        public static readonly CssProperty BorderStyle = new CssProperty("border-style", new Sides(BorderLeftStyle, BorderTopStyle, BorderRightStyle, BorderBottomStyle));

        public static readonly CssProperty BorderLeftWidth = new CssProperty("border-left-width", BorderWidthValues);
        public static readonly CssProperty BorderTopWidth = new CssProperty("border-top-width", BorderWidthValues);
        public static readonly CssProperty BorderRightWidth = new CssProperty("border-right-width", BorderWidthValues);
        public static readonly CssProperty BorderBottomWidth = new CssProperty("border-bottom-width", BorderWidthValues);
        public static readonly CssProperty BorderWidth = new CssProperty("border-width", new Sides(BorderLeftWidth, BorderTopWidth, BorderRightWidth, BorderBottomWidth));

        /// <summary>
        /// Per-side border shorthand: width, style and color in any order, with tokens that fit
        /// none of them skipped.
        /// </summary>
        public static readonly CssProperty BorderTop = new CssProperty("border-top", new BorderParser(BorderTopWidth, BorderTopStyle, BorderTopColor));
        public static readonly CssProperty BorderRight = new CssProperty("border-right", new BorderParser(BorderRightWidth, BorderRightStyle, BorderRightColor));
        public static readonly CssProperty BorderLeft = new CssProperty("border-left", new BorderParser(BorderLeftWidth, BorderLeftStyle, BorderLeftColor));
        public static readonly CssProperty BorderBottom = new CssProperty("border-bottom", new BorderParser(BorderBottomWidth, BorderBottomStyle, BorderBottomColor));

        public static readonly CssProperty BorderTopRightRadius = new CssProperty("border-top-right-radius", LengthValue);
        public static readonly CssProperty BorderBottomRightRadius = new CssProperty("border-bottom-right-radius", LengthValue);
        public static readonly CssProperty BorderBottomLeftRadius = new CssProperty("border-bottom-left-radius", LengthValue);
        public static readonly CssProperty BorderTopLeftRadius = new CssProperty("border-top-left-radius", LengthValue);
        /// <summary>
        /// The Sides arguments are positional (left, top, right, bottom), so the order here decides
        /// which corner receives each of the one to four parsed values.
        /// </summary>
        public static readonly CssProperty BorderRadius = new CssProperty("border-radius", new Sides(BorderBottomLeftRadius, BorderTopLeftRadius, BorderTopRightRadius, BorderBottomRightRadius));

        /// <summary>
        /// Full border shorthand. It parses through the Sides-based width, style and color
        /// properties, so a single value such as "1px solid red" fills all twelve side entries.
        /// </summary>
        public static readonly CssProperty Border = new CssProperty("border", new BorderParser(BorderWidth, BorderStyle, BorderColor));
        public static readonly CssProperty Color = new CssProperty("color", ColorValue);

        /// <summary>
        /// "auto" maps to null. Serialize checks the keyword list before it tests for null, so a
        /// null cursor comes back out as "auto".
        /// </summary>
        public static readonly CssProperty Cursor = new CssProperty("cursor", new One(
            new NameValue("auto", null),
            new NameValue("default", Cursors.Arrow),
            new NameValue("pointer", Cursors.Hand),
            new NameValue("e-resize", Cursors.SizeWE),
            new NameValue("n-resize", Cursors.SizeNS),
            new NameValue("s-resize", Cursors.SizeNS),
            new NameValue("w-resize", Cursors.SizeWE),
            new NameValue("text", Cursors.IBeam),
            new NameValue("wait", Cursors.Wait)
            ));

        /// <summary>
        /// The display value is kept as the keyword string itself.
        /// </summary>
        public static readonly CssProperty Display = new CssProperty("display", new One(
            new NameValue("inline"),
            new NameValue("block"),
            new NameValue("list-item"),
            new NameValue("run-in"),
            new NameValue("inline-block"),
            new NameValue("table"),
            new NameValue("inline-table"),
            new NameValue("table-row-group"),
            new NameValue("table-header-group"),
            new NameValue("table-footer-group"),
            new NameValue("table-row"),
            new NameValue("table-column-group"),
            new NameValue("table-column"),
            new NameValue("table-cell"),
            new NameValue("table-caption"),
            new NameValue("none")));

        public static readonly CssProperty FontFamily = new CssProperty("font-family", FontFamilyValue);
        /// <summary>
        /// Absolute size keywords map to fixed point sizes, for example "large" to 18pt. "larger"
        /// and "smaller" stay as keyword strings, and anything else must be an explicit length.
        /// </summary>
        public static readonly CssProperty FontSize = new CssProperty("font-size", new One(
            new NameValue("xx-small", new C1CssLength(8, C1CssUnit.Pt)),
            new NameValue("x-small", new C1CssLength(10, C1CssUnit.Pt)),
            new NameValue("small", new C1CssLength(12, C1CssUnit.Pt)),
            new NameValue("medium", new C1CssLength(14, C1CssUnit.Pt)),
            new NameValue("large", new C1CssLength(18, C1CssUnit.Pt)),
            new NameValue("x-large", new C1CssLength(24, C1CssUnit.Pt)),
            new NameValue("xx-large", new C1CssLength(36, C1CssUnit.Pt)),
            new NameValue("larger"),
            new NameValue("smaller"),
            LengthValue));

        /// <summary>
        /// "oblique" maps to the same value as "italic", so serialization always writes it back as
        /// "italic", the first match.
        /// </summary>
        public static readonly CssProperty FontStyle = new CssProperty("font-style", new One(
            new NameValue("normal", FontStyles.Normal),
            new NameValue("italic", FontStyles.Italic),
            new NameValue("oblique", FontStyles.Italic)));

        /// <summary>
        /// Numeric weights are matched as keyword text, not parsed as numbers. Because "normal"
        /// comes before "400" and "bold" before "700", those weights serialize as the words;
        /// "bolder" and "lighter" stay as strings.
        /// </summary>
        public static readonly CssProperty FontWeight = new CssProperty("font-weight", new One(
            new NameValue("normal", FontWeights.Normal),
            new NameValue("bold", FontWeights.Bold),
            new NameValue("bolder"),
            new NameValue("lighter"),
            new NameValue("100", FontWeights.Thin),
            new NameValue("200", FontWeights.ExtraLight),
            new NameValue("300", FontWeights.Light),
            new NameValue("400", FontWeights.Normal),
            new NameValue("500", FontWeights.Medium),
            new NameValue("600", FontWeights.SemiBold),
            new NameValue("700", FontWeights.Bold),
            new NameValue("800", FontWeights.ExtraBold),
            new NameValue("900", FontWeights.Black),
            new NameValue("950", FontWeights.ExtraBlack)));

        /// <summary>
        /// "normal" maps to the text element's default line height. LengthValue is tried before
        /// DoubleValue, so "1.5em" becomes a length while a bare "1.5" falls through to a unitless
        /// double.
        /// </summary>
        public static readonly CssProperty LineHeight = new CssProperty("line-height", new One(
            new NameValue("normal", C1TextElement.LineHeightProperty.DefaultValue),
            LengthValue, DoubleValue));

        public static readonly CssProperty FontVariant = new CssProperty("font-variant", new One(
            new NameValue("normal"),
            new NameValue("small-caps")));

        /// <summary>
        /// Font shorthand. Style, weight and variant may come in any order, followed by size with
        /// an optional "/line-height" and then the family. For example, "italic bold 12pt/1.5
        /// Arial" yields FontStyle, FontWeight, FontSize, LineHeight and FontFamily entries.
        /// </summary>
        public static readonly CssProperty Font = new CssProperty("font", new Combine(
            FontStyle,
            FontWeight,
            FontVariant,
            new CssProperty(null, new Slash(
                FontSize,
                LineHeight)),
            FontFamily));

        public static readonly CssProperty Height = new CssProperty("height", LengthValue);

        public static readonly CssProperty ListStyleImage = new CssProperty("list-style-image", UriValue);
        /// <summary>
        /// The keywords map to WPF TextMarkerStyle values. Several CSS keywords share a value, and
        /// serialization writes back whichever of them is listed first.
        /// </summary>
        public static readonly CssProperty ListStyleType = new CssProperty("list-style-type", new One(
            new NameValue("disc", TextMarkerStyle.Disc),
            new NameValue("circle", TextMarkerStyle.Circle),
            new NameValue("square", TextMarkerStyle.Box),
            new NameValue("decimal", TextMarkerStyle.Decimal),
            new NameValue("box", TextMarkerStyle.Square),
            new NameValue("lower-roman", TextMarkerStyle.LowerRoman),
            new NameValue("upper-roman", TextMarkerStyle.UpperRoman),
            new NameValue("lower-latin", TextMarkerStyle.LowerLatin),
            new NameValue("upper-latin", TextMarkerStyle.UpperLatin),
            new NameValue("lower-alpha", TextMarkerStyle.LowerLatin),
            new NameValue("upper-alpha", TextMarkerStyle.UpperLatin),
            new NameValue("none", TextMarkerStyle.None)));

        /// <summary>
        /// The list-style shorthand accepts an image and a type in either order.
        /// </summary>
        public static readonly CssProperty ListStyle = new CssProperty("list-style", new Combine(
            ListStyleImage,
            ListStyleType));

        public static readonly CssProperty MarginLeft = new CssProperty("margin-left", LengthValue);
        public static readonly CssProperty MarginTop = new CssProperty("margin-top", LengthValue);
        public static readonly CssProperty MarginRight = new CssProperty("margin-right", LengthValue);
        public static readonly CssProperty MarginBottom = new CssProperty("margin-bottom", LengthValue);
        /// <summary>
        /// Shorthand taking one to four lengths for the sides. Given "1px 2px 3px", top becomes
        /// 1px, left and right 2px, and bottom 3px.
        /// </summary>
        public static readonly CssProperty Margin = new CssProperty("margin", new Sides(MarginLeft, MarginTop, MarginRight, MarginBottom));

        public static readonly CssProperty PaddingLeft = new CssProperty("padding-left", LengthValue);
        public static readonly CssProperty PaddingTop = new CssProperty("padding-top", LengthValue);
        public static readonly CssProperty PaddingRight = new CssProperty("padding-right", LengthValue);
        public static readonly CssProperty PaddingBottom = new CssProperty("padding-bottom", LengthValue);
        public static readonly CssProperty Padding = new CssProperty("padding", new Sides(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom));

        public static readonly CssProperty TextAlign = new CssProperty("text-align", new One(
            new NameValue("left", C1TextAlignment.Left),
            new NameValue("right", C1TextAlignment.Right),
            new NameValue("center", C1TextAlignment.Center),
            new NameValue("justify", C1TextAlignment.Justify)));

        /// <summary>
        /// Takes a space-separated set of decorations rather than a single keyword. "none" maps to
        /// null, which ends up as an empty decoration collection.
        /// </summary>
        public static readonly CssProperty TextDecoration = new CssProperty("text-decoration", new TextDecorationParser(
            new NameValue("none", null),
            new NameValue("underline", C1TextDecorations.Underline),
            new NameValue("overline", C1TextDecorations.OverLine),
            new NameValue("line-through", C1TextDecorations.Strikethrough)));

        public static readonly CssProperty TextIndent = new CssProperty("text-indent", LengthValue);
        /// <summary>
        /// "text-top" and "text-bottom" share values with "top" and "bottom", so they serialize
        /// back as "top" and "bottom".
        /// </summary>
        public static readonly CssProperty VerticalAlign = new CssProperty("vertical-align", new One(
            new NameValue("baseline", C1VerticalAlignment.Baseline),
            new NameValue("sub", C1VerticalAlignment.Sub),
            new NameValue("super", C1VerticalAlignment.Super),
            new NameValue("top", C1VerticalAlignment.Top),
            new NameValue("text-top", C1VerticalAlignment.Top),
            new NameValue("middle", C1VerticalAlignment.Middle),
            new NameValue("bottom", C1VerticalAlignment.Bottom),
            new NameValue("text-bottom", C1VerticalAlignment.Bottom)));

        public static readonly CssProperty Visibility = new CssProperty("visibility", new One(
            new NameValue("visible"),
            new NameValue("hidden"),
            new NameValue("collapse")));

        public static readonly CssProperty Whitespace = new CssProperty("white-space", new One(
            new NameValue("normal"),
            new NameValue("nowrap"),
            new NameValue("pre-wrap"),
            new NameValue("pre"),
            new NameValue("pre-line")));

        public static readonly CssProperty Width = new CssProperty("width", LengthValue);

        /// <summary>
        /// Shared by both page-break properties. Because several keywords map to the same PageBreak
        /// value, serializing PageBreak.Always gives "always" and PageBreak.Auto gives "auto".
        /// </summary>
        private static readonly IParser PageBreakParser = new One(
            new NameValue("auto", PageBreak.Auto),
            new NameValue("always", PageBreak.Always),
            new NameValue("avoid", PageBreak.Auto),
            new NameValue("left", PageBreak.Always),
            new NameValue("right", PageBreak.Always));
        public static readonly CssProperty PageBreakBefore = new CssProperty(
            "page-break-before", PageBreakParser);

        public static readonly CssProperty PageBreakAfter = new CssProperty(
            "page-break-after", PageBreakParser);

        /// <summary>
        /// Vendor-prefixed property parsed to a bool.
        /// </summary>
        public static readonly CssProperty C1Editable = new CssProperty("-c1-editable", new One(
            new NameValue("true", true),
            new NameValue("false", false)));

        public static readonly CssProperty MaxHeight = new CssProperty("max-height", LengthValue);
        public static readonly CssProperty MaxWidth = new CssProperty("max-width", LengthValue);
        public static readonly CssProperty MinHeight = new CssProperty("min-height", LengthValue);
        public static readonly CssProperty MinWidth = new CssProperty("min-width", LengthValue);

        internal static readonly CssProperty Clear = new CssProperty("clear", new One(
            new NameValue("none", C1Clear.None),
            new NameValue("left", C1Clear.Left),
            new NameValue("right", C1Clear.Right),
            new NameValue("initial", C1Clear.Initial),
            new NameValue("both", C1Clear.Both),
            new NameValue("inherit", C1Clear.Inherit)));

        /// <summary>
        /// Lookup table from property name to property. It is case-insensitive, so "Margin-Left"
        /// finds MarginLeft.
        /// </summary>
        private static readonly IDictionary<string, CssProperty> Properties = new Dictionary<string, CssProperty>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Runs after all the static field initializers above, so every property field already
        /// holds its instance by the time it is read here.
        /// </summary>
        static CssProperty()
        {
            // Only public static fields are picked up, through reflection, so a property becomes
            // known by name simply by being declared as such a field.
            foreach (FieldInfo field in typeof(CssProperty).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.FieldType == typeof(CssProperty))
                {
                    var property = (CssProperty)field.GetValue(null);
                    // Add throws on a repeated name, which would make the type initializer fail.
                    // Each registered property therefore needs a name that is unique regardless of
                    // case.
                    Properties.Add(property.Name, property);
                }
            }
        }

        /// <summary>
        /// A null name is allowed for an unregistered helper property such as the size/line-height
        /// part of the font shorthand.
        /// </summary>
        internal CssProperty(string name, IParser parser)
        {
            Name = name;
            Parser = parser;
        }

        public string Name { get; private set; }

        internal IParser Parser { get; private set; }

        /// <summary>
        /// Entry point for a single declaration. An unknown name returns an empty dictionary and
        /// leaves i where it was.
        /// </summary>
        internal static Dictionary<CssProperty, object> Parse(string name, TokenList tokens, ref int i)
        {
            CssProperty prop = null;
            return Properties.TryGetValue(name, out prop) ? prop.Parse(tokens, ref i) : new Dictionary<CssProperty, object>();
        }

        /// <summary>
        /// Parses this property's value starting at tokens[i]. On success i ends past the consumed
        /// tokens, and the result maps one or more properties to their values.
        /// </summary>
        internal Dictionary<CssProperty, object> Parse(TokenList tokens, ref int i)
        {
            // A plain "inherit" (compared case-sensitively) is turned into InheritValue here.
            // Sides, Combine and BorderParser are excluded so that they receive the token
            // themselves; Sides, for instance, sets all four sides to inherit.
            if (tokens[i].Value == "inherit" && !(Parser is Sides || Parser is Combine || Parser is BorderParser))
            {
                i = SkipSpaces(tokens, i + 1);
                return new Dictionary<CssProperty, object> { { this, InheritValue } };
            }
            return Parser.Parse(this, tokens, ref i);
        }

        /// <summary>
        /// Turns a map of property values into CSS name/value strings. It first folds complete sets
        /// of sides into their shorthand, then writes every remaining entry under its own name.
        /// </summary>
        internal static Dictionary<string, string> Serialize(Dictionary<CssProperty, object> computedStyle)
        {
            // Works on a copy, so removing the folded side entries below does not change the
            // caller's dictionary.
            computedStyle = new Dictionary<CssProperty, object>(computedStyle);
            var retVal = new Dictionary<string, string>();
            foreach (var prop in Properties.Values)
            {
                // Only shorthands parsed by Sides (border color, style and width, border-radius,
                // margin, padding) can be folded.
                var sides = prop.Parser as Sides;
                if (sides != null)
                {
                    // An empty string means the four sides were not all present, or one of them
                    // was inherit, so the longhand entries stay and are written individually.
                    var value = sides.Serialize(computedStyle);
                    if (!string.IsNullOrEmpty(value))
                    {
                        retVal[prop.Name] = value;
                        // The side entries are removed so the second loop does not write them
                        // again next to the shorthand.
                        computedStyle.Remove(sides.Left);
                        computedStyle.Remove(sides.Top);
                        computedStyle.Remove(sides.Right);
                        computedStyle.Remove(sides.Bottom);
                    }
                }
            }

            foreach (var prop in computedStyle)
            {
                // Each entry is formatted with its own property's parser, which lets One parsers
                // map values back to keywords.
                retVal[prop.Key.Name] = Serialize(prop.Key.Parser, prop.Value);
            }
            return retVal;
        }

        /// <summary>
        /// Formats one value as CSS text. InheritValue and keyword values are handled first, then
        /// specific runtime types, with ToString as the fallback.
        /// </summary>
        internal static string Serialize(IParser parser, object value)
        {
            if (value == InheritValue)
            {
                return "inherit";
            }

            var e = parser as One;
            if (e != null)
            {
                // Reverse keyword lookup by Equals, where the first listed keyword wins. For
                // example, the Cursor value null matches "auto" before the null check below can
                // return "".
                foreach (var p in e.Parsers.OfType<NameValue>())
                {
                    if (object.Equals(value, p.Value))
                    {
                        return p.Name;
                    }
                }
            }

            // A null that is not a keyword value serializes as an empty string.
            if (value == null)
            {
                return "";
            }

            // Lists such as those from Many are written as their items separated by single spaces,
            // each formatted with the same parser.
            if (value is List<object>)
            {
                var sb = new StringBuilder();
                foreach (var v in ((List<object>)value))
                {
                    sb.Append(Serialize(parser, v));
                    sb.Append(' ');
                }
                // Drops the trailing space. For an empty list nothing was appended, so the result
                // is "".
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                return sb.ToString();
            }
            if (value is Uri)
            {
                // Wraps the URI in url('...'), escaping single quotes with a backslash so they
                // cannot end the quoted string.
                return "url('" + value.ToString().Replace("'", "\\'") + "')";
            }
            if (value is SolidColorBrush)
            {
                return ColorTranslator.ToRGBAHtml((SolidColorBrush)value);
            }
            if (value is System.Windows.Media.FontFamily)
            {
                // A family list such as "Arial, Courier New" becomes 'Arial','Courier New': each
                // name is trimmed, single-quoted with inner quotes escaped, and the names are
                // joined by commas without spaces.
                var list = value.ToString().Split(',').Select(f => "'" + f.Trim().Replace("'", "\\'") + "'").ToList();
                return list.Skip(1).Aggregate(list[0], (joined, s) => joined + "," + s);
            }
            if (value is double)
            {
                // Uses the invariant culture, so 1.5 is written with a dot whatever the current
                // culture is.
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            if (value is C1TextDecorationCollection)
            {
                var text = value.ToString();
                // An empty decoration collection stands for "none", as produced when
                // text-decoration: none is parsed.
                if(string.IsNullOrEmpty(text))
                {
                    text = "none";
                }
                return text;
            }
            return value.ToString();
        }

        /// <summary>
        /// Advances past whitespace tokens and returns the index of the first token that is not
        /// whitespace. The loop has no bounds check, so it relies on such a token following.
        /// </summary>
        private static int SkipSpaces(TokenList tokens, int i)
        {
            while (tokens[i].Token == CssToken.S)
            {
                i++;
            }
            return i;
        }

        public override bool Equals(object obj)
        {
            var prop = obj as CssProperty;
            // Names compare case-insensitively, matching the lookup table.
            return prop != null && string.Equals(Name, prop.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        /// <summary>
        /// Parses a url(...) token into a Uri that may be relative or absolute.
        /// </summary>
        private class UriParser : IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                if (tokens[i].Token != CssToken.Uri)
                {
                    return new Dictionary<CssProperty, object>();
                }
                // The index moves past the token before validation, so on the failure paths below
                // the caller gets a moved i; One and Combine parse on a copy and discard it.
                var v = tokens[i++].Value;
                // Removes the leading "url(" and the closing ")". For "url(a.png)", 10 characters
                // long, this gives Substring(4, 5), which is "a.png".
                v = v.Substring("url(".Length, v.Length - "url()".Length);
                if (v.Length == 0)
                {
                    return new Dictionary<CssProperty, object>();
                }
                else if (v[0] == '"' || v[0] == '\'')
                {
                    // A quoted body is passed to the tokenizer's string decoder rather than used
                    // as it stands.
                    v = CssTokenizer.DecodeString(v);
                }
                // Text the Uri constructor rejects is treated as no match instead of an error.
                try
                {
                    var uri = new Uri(v, UriKind.RelativeOrAbsolute);
                    return new Dictionary<CssProperty, object> { { prop, uri } };
                }
                catch (UriFormatException)
                {
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Parses a number token followed by a unit token into a C1CssLength, for example "1.5em"
        /// into (1.5, Em).
        /// </summary>
        private class LengthParser : IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                if (tokens[i].Token != CssToken.Number)
                {
                    return new Dictionary<CssProperty, object>();
                }
                double d;
                // Uses invariant culture with NumberStyles.Number, so a leading sign and a dot
                // decimal separator are accepted.
                if (!double.TryParse(tokens[i].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                {
                    return new Dictionary<CssProperty, object>();
                }
                i = i + 1;

                C1CssUnit? unit = null;
                // The unit comes from the next token, compared case-insensitively. A number
                // without a recognized unit, such as a bare "1.5", produces no result, which lets
                // One try a later alternative.
                switch (tokens[i].Value.ToLowerInvariant())
                {
                    case "em": unit = C1CssUnit.Em; break;
                    case "ex": unit = C1CssUnit.Ex; break;
                    case "in": unit = C1CssUnit.In; break;
                    case "cm": unit = C1CssUnit.Cm; break;
                    case "mm": unit = C1CssUnit.Mm; break;
                    case "pt": unit = C1CssUnit.Pt; break;
                    case "pc": unit = C1CssUnit.Pc; break;
                    case "px": unit = C1CssUnit.Px; break;
                    case "%": unit = C1CssUnit.Percent; break;
                }
                if (unit == null)
                {
                    return new Dictionary<CssProperty, object>();
                }
                // Trailing whitespace is consumed, so the caller lands on the next value.
                i = SkipSpaces(tokens, i + 1);
                return new Dictionary<CssProperty, object> { { prop, new C1CssLength(d, unit.Value) } };
            }
        }

        private class ColorParser : IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                // ColorTranslator.Parse reads the color and moves i itself. A null result means no
                // color was found.
                var parsedValue = ColorTranslator.Parse(tokens, ref i);
                if (parsedValue != null)
                {
                    i = SkipSpaces(tokens, i);
                    // Stores a factory rather than a brush, so each consumer that invokes it gets
                    // a new SolidColorBrush of the parsed color.
                    return new Dictionary<CssProperty, object> { { prop, new Func<Brush>(() => new SolidColorBrush(parsedValue.Value)) } };
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Reads a comma-separated font list made of quoted strings or runs of identifiers, and
        /// builds a WPF FontFamily with the names as fallbacks.
        /// </summary>
        private class FontFamilyParser : IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                var parts = new List<string>();
                var sb = new StringBuilder();

                // Each pass handles one token. Identifiers and spaces build up the current name in
                // sb, a comma ends that name, and any other token ends the list, leaving i on it.
                while (true)
                {
                    var next = false;
                    switch (tokens[i].Token)
                    {
                        case CssToken.String:
                            // A quoted name is taken only when no identifier text is pending.
                            // After it, spaces are skipped and the list continues only if a comma
                            // follows; the i++ below then steps over that comma.
                            if (sb.ToString().Trim().Length == 0)
                            {
                                parts.Add(tokens[i].Value);
                                i = SkipSpaces(tokens, i + 1);
                                next = tokens[i].Value == ",";
                            }
                            break;
                        case CssToken.Char:
                            if (tokens[i].Value == ",")
                            {
                                // A comma closes the current name. Empty names, as in ",,", are
                                // dropped.
                                var last = sb.ToString().Trim();
                                if (last.Length > 0)
                                {
                                    parts.Add(last);
                                }
                                sb.Length = 0;
                                next = true;
                            }
                            break;
                        case CssToken.S:
                            sb.Append(' ');
                            next = true;
                            break;
                        case CssToken.Ident:
                            sb.Append(tokens[i].Value);
                            next = true;
                            break;
                    }
                    // The pending name is flushed when the list ends. For "Foo Bar, monospace;",
                    // parts ends up as "Foo Bar" and "monospace", and i stops on ";".
                    if (!next)
                    {
                        var rest = sb.ToString().Trim();
                        if (rest.Length > 0)
                        {
                            parts.Add(rest);
                        }
                        break;
                    }
                    i++;
                }

                // With no names found the property is not set.
                if (parts.Count == 0)
                {
                    return new Dictionary<CssProperty, object>();
                }
                for (int n = 0; n < parts.Count; n++)
                {
                    // The generic family keywords are replaced by concrete fonts. The match is
                    // case-sensitive, so only the lowercase keywords are mapped.
                    switch (parts[n])
                    {
                        case "serif": parts[n] = "Times New Roman"; break;
                        case "sans-serif": parts[n] = "Arial"; break;
                        case "monospace": parts[n] = "Courier New"; break;
                    }
                }

                // The names are joined with commas into one source string for FontFamily, for
                // example "Foo Bar,Courier New".
                var fontFamily = new System.Windows.Media.FontFamily(parts.Skip(1).Aggregate(parts[0], (joined, s) => joined + "," + s));
                return new Dictionary<CssProperty, object> { { prop, fontFamily } };
            }
        }

        /// <summary>
        /// Parses a unitless number token into a double. The index is advanced even when TryParse
        /// fails, and trailing spaces are not skipped here.
        /// </summary>
        private class DoubleParser : IParser
        {
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                if (tokens[i].Token != CssToken.Number)
                {
                    return new Dictionary<CssProperty, object>();
                }
                double d;
                if (double.TryParse(tokens[i++].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                {
                    return new Dictionary<CssProperty, object> { { prop, d } };
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Ordered alternatives: the first parser that matches wins, so listing order decides ties,
        /// such as keywords before LengthValue.
        /// </summary>
        private class One : IParser
        {
            public IParser[] Parsers;
            public One(params IParser[] parsers)
            {
                Parsers = parsers;
            }
            /// <summary>
            /// Each alternative runs on a copy j of the index, and only a successful match commits
            /// it to i. A failed attempt that moved its copy leaves the caller's position
            /// untouched.
            /// </summary>
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                foreach (var parser in Parsers)
                {
                    var j = i;
                    var parsed = parser.Parse(prop, tokens, ref j);
                    if (parsed.Count > 0)
                    {
                        i = j;
                        return parsed;
                    }
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Collects several decoration keywords up to the end of the declaration. For example,
        /// "underline line-through;" yields a collection holding both decorations.
        /// </summary>
        private class TextDecorationParser : IParser
        {
            public IParser[] Parsers;
            public TextDecorationParser(params IParser[] parsers)
            {
                Parsers = parsers;
            }
            /// <summary>
            /// Returns an empty dictionary only when no keyword matched at all. A lone "none" still
            /// yields an empty collection, because the collection is created on any match.
            /// </summary>
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                var ret = new Dictionary<CssProperty, object>();
                C1TextDecorationCollection retVal = null;
                var j = 0;
                // Each pass tries every keyword at the current token, then skips spaces. The pass
                // stops at ";", "}" or end of input.
                while (i < tokens.Count)
                {
                    j = i;
                    foreach (var parser in Parsers)
                    {
                        var k = i;
                        var parsed = parser.Parse(prop, tokens, ref k);
                        if (parsed.Count > 0)
                        {
                            i = k;
                            if (retVal == null)
                            {
                                retVal = new C1TextDecorationCollection();
                            }
                            // Each matched keyword value is read as a decoration collection, and
                            // only its first item is added. The null from "none" adds nothing.
                            var d = parsed[prop] as C1TextDecorationCollection;
                            if (d != null && d.Count > 0)
                            {
                                retVal.Add(d[0]);
                            }
                            break;
                        }
                    }
                    i = SkipSpaces(tokens, i);
                    if (tokens[i].Value == ";" || tokens[i].Value == "}" || tokens[i].Token == CssToken.Eof)
                    {
                        break;
                    }
                    // When nothing matched and no spaces were skipped, one token is stepped over
                    // so that unknown words like "blink" do not stall the loop.
                    if (j == i)
                    {
                        i = i + 1;
                    }
                }
                if (retVal != null)
                {
                    ret.Add(prop, retVal);
                }
                return ret;
            }
        }

        /// <summary>
        /// Shorthand whose parts may appear in any order, each at most once. It stops at the first
        /// token that none of the remaining parts accepts.
        /// </summary>
        private class Combine : IParser
        {
            private CssProperty[] _properties;
            public Combine(params CssProperty[] properties)
            {
                _properties = properties;
            }
            /// <summary>
            /// Calls each part's own Parse, so a sub-property's "inherit" is handled by that
            /// sub-property. Results from all parts are merged into one dictionary.
            /// </summary>
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                // Works on a copy of the candidate list, because matched parts are removed from it
                // as parsing goes on.
                var properties = new List<CssProperty>(_properties);
                var retVal = new Dictionary<CssProperty, object>();
                while (properties.Count > 0)
                {
                    CssProperty found = null;
                    // Parts are tried in declaration order at the current position. For "normal
                    // bold", "normal" goes to FontStyle, the first that accepts it, and "bold"
                    // then to FontWeight.
                    foreach (var property in properties)
                    {
                        var j = i;
                        var parsed = property.Parse(tokens, ref j);
                        if (parsed.Count > 0)
                        {
                            i = j;
                            // Add throws on a repeated key. Removing each matched part keeps the
                            // keys distinct, since the parts are different properties.
                            foreach (var p in parsed)
                            {
                                retVal.Add(p.Key, p.Value);
                            }
                            found = property;
                            break;
                        }
                    }
                    if (found == null)
                    {
                        break;
                    }
                    properties.Remove(found);
                    // Whitespace between the parts is consumed before the next round.
                    i = SkipSpaces(tokens, i);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Like Combine, except that a token no remaining part accepts is skipped rather than
        /// ending the parse. Only ";", "}" or end of input stops it early.
        /// </summary>
        private class BorderParser : IParser
        {
            private CssProperty[] _properties;
            public BorderParser(params CssProperty[] properties)
            {
                _properties = properties;
            }
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                var properties = new List<CssProperty>(_properties);
                var retVal = new Dictionary<CssProperty, object>();
                while (properties.Count > 0)
                {
                    CssProperty found = null;
                    foreach (var property in properties)
                    {
                        var j = i;
                        var parsed = property.Parse(tokens, ref j);
                        if (parsed.Count > 0)
                        {
                            i = j;
                            foreach (var p in parsed)
                            {
                                retVal.Add(p.Key, p.Value);
                            }
                            found = property;
                            break;
                        }
                    }
                    // The parse stops on a declaration terminator. Any other unmatched token is
                    // passed over together with the spaces after it, so "1px foo red" still yields
                    // a width and a color.
                    if (found == null)
                    {
                        if (tokens[i].Value == ";" || tokens[i].Value == "}" || tokens[i].Token == CssToken.Eof)
                        {
                            break;
                        }
                        i = SkipSpaces(tokens, i + 1);
                        continue;
                    }
                    properties.Remove(found);
                    i = SkipSpaces(tokens, i);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Parses a first property, then a second one only if "/" follows directly, as in the font
        /// shorthand's "12pt/1.5".
        /// </summary>
        private class Slash : IParser
        {
            private CssProperty _first;
            private CssProperty _second;
            public Slash(CssProperty first, CssProperty second)
            {
                _first = first;
                _second = second;
            }

            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                var retVal = new Dictionary<CssProperty, object>();
                // The results are keyed by the inner properties (FontSize and LineHeight), not by
                // the wrapper property passed in as prop.
                var sides = _first.Parse(tokens, ref i);
                if (sides.Count > 0)
                {
                    foreach (var p in sides)
                    {
                        retVal.Add(p.Key, p.Value);
                    }

                    // The check runs right after the first value. LengthParser has already skipped
                    // trailing spaces, so "12pt /..." is still found.
                    if (tokens[i].Value == "/")
                    {
                        i = i + 1;
                        sides = _second.Parse(tokens, ref i);
                        foreach (var p in sides)
                        {
                            retVal.Add(p.Key, p.Value);
                        }
                    }
                }
                // The trailing space skip happens even when the first property failed, so an empty
                // result may still move i past whitespace.
                i = SkipSpaces(tokens, i);
                return retVal;
            }
        }

        /// <summary>
        /// Repeats one parser as long as it matches, gathering the values in order into a
        /// List&lt;object&gt; under prop. The keys the inner parser returns are ignored.
        /// </summary>
        private class Many : IParser
        {
            private IParser _parser;
            public Many(IParser parser)
            {
                _parser = parser;
            }
            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                var retVal = new List<object>();
                while (i < tokens.Count)
                {
                    // The inner parser works directly on i, not on a copy, so whatever it does to
                    // the index on a failed attempt carries over.
                    var parsed = _parser.Parse(prop, tokens, ref i);
                    foreach (var p in parsed)
                    {
                        retVal.Add(p.Value);
                    }
                    if (parsed.Count == 0)
                    {
                        break;
                    }
                    i = SkipSpaces(tokens, i);
                }
                // No match at all returns an empty dictionary rather than an empty list.
                if (retVal.Count > 0)
                {
                    return new Dictionary<CssProperty, object> { { prop, retVal } };
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Expands one to four values onto four side properties, and folds them back for
        /// serialization.
        /// </summary>
        private class Sides : IParser
        {
            /// <summary>
            /// All four values are parsed with Left's parser, so the four side properties are
            /// expected to take the same kind of value.
            /// </summary>
            public CssProperty Left;
            public CssProperty Top;
            public CssProperty Right;
            public CssProperty Bottom;

            public Sides(CssProperty left, CssProperty top, CssProperty right, CssProperty bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                var retVal = new Dictionary<CssProperty, object>();
                // "inherit" sets all four sides to InheritValue and consumes the token plus the
                // spaces after it.
                if (tokens[i].Value == "inherit")
                {
                    i = SkipSpaces(tokens, i + 1);
                    retVal[Top] = retVal[Right] = retVal[Bottom] = retVal[Left] = InheritValue;
                    return retVal;
                }
                // The values are collected under prop (the shorthand), then read back out of that
                // dictionary below.
                var parsed = new Many(Left.Parser).Parse(prop, tokens, ref i);
                object value;
                if (parsed.TryGetValue(prop, out value) && value is System.Collections.IList)
                {
                    System.Collections.IList sides = (System.Collections.IList)value;

                    // The usual CSS expansion: one value goes to every side; two give top/bottom
                    // then right/left; three give top, right/left, bottom; four give top, right,
                    // bottom, left. Five or more match no case, so nothing is set.
                    switch (sides.Count)
                    {
                        case 1:
                            retVal[Top] = retVal[Right] = retVal[Bottom] = retVal[Left] = sides[0];
                            break;
                        case 2:
                            retVal[Top] = retVal[Bottom] = sides[0];
                            retVal[Right] = retVal[Left] = sides[1];
                            break;
                        case 3:
                            retVal[Top] = sides[0];
                            retVal[Right] = retVal[Left] = sides[1];
                            retVal[Bottom] = sides[2];
                            break;
                        case 4:
                            retVal[Top] = sides[0];
                            retVal[Right] = sides[1];
                            retVal[Bottom] = sides[2];
                            retVal[Left] = sides[3];
                            break;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Returns the shortest shorthand text for the four sides, or "" when any side is
            /// missing or inherit.
            /// </summary>
            public string Serialize(Dictionary<CssProperty, object> style)
            {
                object left, top, right, bottom;
                if (style.TryGetValue(Left, out left) && left != InheritValue
                    && style.TryGetValue(Top, out top) && top != InheritValue
                    && style.TryGetValue(Right, out right) && right != InheritValue
                    && style.TryGetValue(Bottom, out bottom) && bottom != InheritValue)
                {
                    // Picks the form by comparing values with Equals. With top and bottom 1px and
                    // left and right 2px, the result is "1px 2px"; if all four are equal, only the
                    // single value is written.
                    if (object.Equals(left, right))
                    {
                        if (object.Equals(top, bottom))
                        {
                            if (object.Equals(left, top))
                            {
                                return CssProperty.Serialize(Left.Parser, left);
                            }
                            else
                            {
                                return CssProperty.Serialize(Top.Parser, top)
                                    + ' ' + CssProperty.Serialize(Left.Parser, left);
                            }
                        }
                        else
                        {
                            return CssProperty.Serialize(Top.Parser, top)
                                + ' ' + CssProperty.Serialize(Left.Parser, left)
                                + ' ' + CssProperty.Serialize(Bottom.Parser, bottom);
                        }
                    }
                    return CssProperty.Serialize(Top.Parser, top)
                        + ' ' + CssProperty.Serialize(Right.Parser, right)
                        + ' ' + CssProperty.Serialize(Bottom.Parser, bottom)
                        + ' ' + CssProperty.Serialize(Left.Parser, left);
                }
                // The empty string tells CssProperty.Serialize to keep the four longhand entries.
                return "";
            }
        }

        /// <summary>
        /// Matches one keyword token case-insensitively and yields the value associated with it. A
        /// null value still counts as a match, because the dictionary then holds an entry.
        /// </summary>
        private class NameValue : IParser
        {
            public NameValue(string name, object value)
            {
                Name = name;
                Value = value;
            }
            /// <summary>
            /// Keyword-only form: the keyword string itself becomes the parsed value.
            /// </summary>
            public NameValue(string nameValue)
            {
                Value = Name = nameValue;
            }
            public string Name { get; private set; }
            public object Value { get; private set; }

            public Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i)
            {
                // Consumes exactly one token and does not skip whitespace after it; composite
                // parsers such as Combine skip it themselves.
                if (StringComparer.OrdinalIgnoreCase.Compare(Name, tokens[i].Value) == 0)
                {
                    i = i + 1;
                    return new Dictionary<CssProperty, object> { { prop, Value } };
                }
                return new Dictionary<CssProperty, object>();
            }
        }

        /// <summary>
        /// Contract shared by all value parsers: read from tokens[i], move i past what was
        /// consumed, and return property/value pairs, or an empty dictionary when nothing matches.
        /// </summary>
        internal interface IParser
        {
            Dictionary<CssProperty, object> Parse(CssProperty prop, TokenList tokens, ref int i);
        }
    }
}
