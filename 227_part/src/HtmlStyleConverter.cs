/*
 * Converts CSS text and HTML tag defaults into tables keyed by StyleKey, then applies those tables
 * to Style objects and their fonts. A converter instance holds a selector-to-table map that starts
 * with built-in tag defaults; AddStyleSheet, and ImportSheet for each @import, merge rule blocks
 * into that map. ParseInlineStyle splits "name: value" declarations and ParseProperty turns each
 * into one or more typed entries, using the static lookup tables and the length and color parsers.
 * ApplyProperties later reads a table, builds the running font, and writes the other keys onto the
 * style. The static tables and regexes are filled once, before any member runs, and are never
 * changed afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Framework;

/// <summary>
/// The per-instance state is the selector map, the base path and flag given to the constructor, and
/// the set of imports in progress. Everything else is static and shared by every instance.
/// </summary>
internal class HtmlStyleConverter
{
    /// <summary>
    /// Maps CSS alignment words to Alignment values. This table and the ones below it use a
    /// case-insensitive key comparer, so "Center" and "CENTER" give the same result. An unknown
    /// word gives null.
    /// </summary>
    private static Hashtable horizontalAlignments;

    private static Hashtable verticalAlignments;

    /// <summary>
    /// Maps CSS font-size keywords to fixed numbers. ParseFontSizeValue and GetHtmlFontSize both
    /// read this table.
    /// </summary>
    private static Hashtable namedFontSizes;

    private static Hashtable fontStyleNames;

    private static Hashtable fontWeightNames;

    /// <summary>
    /// Maps HTML font levels 1 to 7 to sizes. Its keys are boxed ints, so lookups must use an int
    /// and not a string.
    /// </summary>
    private static Hashtable htmlFontSizes;

    /// <summary>
    /// Only membership is tested in the shown code. ParseBorderBrush uses it to skip style words,
    /// and "none" is singled out there.
    /// </summary>
    private static Hashtable borderStyleNames;

    /// <summary>
    /// Values are digit strings rather than numbers so that ParseThickness can put one in place of
    /// the word and parse it like any other length.
    /// </summary>
    private static Hashtable borderWidthNames;

    private static Hashtable cursorNames;

    private static Hashtable borderCollapseNames;

    private static Hashtable wordBreakNames;

    private static Regex commentRegex;

    private static Regex importRegex;

    /// <summary>
    /// Created on first use by ParseColorBrush and then cached. The same brush instance is returned
    /// to every caller.
    /// </summary>
    private static Brush lighterBrush;

    private static Brush darkerBrush;

    /// <summary>
    /// Selector text (lowercased when it comes from a style sheet) mapped to a Hashtable of
    /// StyleKey entries. It is case-insensitive and starts as the tag defaults built by the
    /// constructor.
    /// </summary>
    private Hashtable styles;

    private string basePath;

    private bool flag;

    /// <summary>
    /// Holds each href whose load is still running inside ImportSheet. The keys are
    /// case-insensitive, so "A.css" and "a.css" count as the same sheet.
    /// </summary>
    private Hashtable activeImports = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

    private static ColorConverter colorConverter;

    /// <summary>
    /// Keys of the property tables that ParseProperty fills and ApplyProperties reads. Each value's
    /// runtime type depends on the key, for example bool for Bold, Thickness for Margins and a
    /// numeric string for FontSize.
    /// </summary>
    internal enum StyleKey
    {
        FontFamily,
        FontSize,
        Italic,
        Bold,
        Underline,
        Strikethrough,
        LineHeight,
        ForeBrush,
        BackBrush,
        Reserved9,
        BorderBrush,
        Border,
        Margins,
        Padding,
        Reserved14,
        Reserved15,
        Cursor,
        HorizontalAlignment,
        VerticalAlignment,
        WordWrap,
        Indent,
        Width,
        Height,
        PageBreakBefore,
        PageBreakAfter,
        RightToLeft,
        WordBreak,
        DisplayBlock,
        BorderCollapse,
        LetterSpacing
    }

    /// <summary>
    /// Stored under StyleKey.BorderCollapse by ParseProperty. ApplyProperties skips that key.
    /// </summary>
    internal enum BorderCollapseMode
    {
        Separate,
        Collapse,
        InheritCollapse
    }

    /// <summary>
    /// Stored under StyleKey.WordBreak. ApplyProperties passes it only to a ParagraphElement.
    /// </summary>
    internal enum WordBreakMode
    {
        Normal,
        BreakAll,
        KeepAll
    }

    static HtmlStyleConverter()
    {
        // Singleline lets "." match line breaks, so a comment that spans lines is removed whole.
        // The lazy ".*?" ends it at the first closing marker.
        commentRegex = new Regex("/\\*.*?\\*/", RegexOptions.Compiled | RegexOptions.Singleline);
        // Group 1 captures the run of characters after "@import" and an optional opening quote, up
        // to the next double quote.
        importRegex = new Regex("@import\\s*\"?([^\"]+)\"?", RegexOptions.Compiled);
        colorConverter = new ColorConverter();

        horizontalAlignments = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        horizontalAlignments["left"] = Alignment.Near;
        horizontalAlignments["center"] = Alignment.Center;
        horizontalAlignments["middle"] = Alignment.Center;
        horizontalAlignments["right"] = Alignment.Far;
        horizontalAlignments["justify"] = Alignment.Spread;
        verticalAlignments = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        verticalAlignments["middle"] = Alignment.Center;
        verticalAlignments["top"] = Alignment.Near;
        verticalAlignments["bottom"] = Alignment.Far;
        verticalAlignments["text-top"] = Alignment.Near;
        verticalAlignments["text-bottom"] = Alignment.Far;
        namedFontSizes = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        namedFontSizes["xx-small"] = 8f;
        namedFontSizes["x-small"] = 10f;
        namedFontSizes["small"] = 12f;
        namedFontSizes["medium"] = 14f;
        namedFontSizes["large"] = 18f;
        namedFontSizes["x-large"] = 24f;
        namedFontSizes["xx-large"] = 36f;
        // "larger" and "smaller" resolve to fixed sizes here, not to sizes relative to the parent.
        namedFontSizes["larger"] = 24f;
        namedFontSizes["smaller"] = 10f;
        fontStyleNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        fontStyleNames["normal"] = false;
        fontStyleNames["oblique"] = true;
        fontStyleNames["italic"] = true;
        fontWeightNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        fontWeightNames["normal"] = false;
        fontWeightNames["bold"] = true;
        fontWeightNames["bolder"] = true;
        fontWeightNames["lighter"] = false;
        // Built without the string comparer because its keys are ints.
        htmlFontSizes = new Hashtable();
        htmlFontSizes[1] = 8f;
        htmlFontSizes[2] = 10f;
        htmlFontSizes[3] = 12f;
        htmlFontSizes[4] = 14f;
        htmlFontSizes[5] = 18f;
        htmlFontSizes[6] = 24f;
        htmlFontSizes[7] = 36f;
        borderStyleNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        borderStyleNames["dashed"] = 0;
        borderStyleNames["dotted"] = 1;
        borderStyleNames["double"] = 2;
        borderStyleNames["groove"] = 3;
        borderStyleNames["hidden"] = 4;
        borderStyleNames["inset"] = 5;
        borderStyleNames["none"] = 6;
        borderStyleNames["outset"] = 7;
        borderStyleNames["ridge"] = 8;
        borderStyleNames["solid"] = 9;
        borderStyleNames["inherit"] = 10;
        borderWidthNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        borderWidthNames["thin"] = "2";
        borderWidthNames["medium"] = "4";
        borderWidthNames["thick"] = "6";
        borderWidthNames["inherit"] = "1";
        cursorNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        cursorNames["all-scroll"] = Cursors.NoMove2D;
        cursorNames["col-resize"] = Cursors.VSplit;
        cursorNames["crosshair"] = Cursors.Cross;
        cursorNames["default"] = Cursors.Default;
        cursorNames["e-resize"] = Cursors.SizeWE;
        cursorNames["hand"] = Cursors.Hand;
        cursorNames["help"] = Cursors.Help;
        cursorNames["move"] = Cursors.SizeAll;
        cursorNames["n-resize"] = Cursors.SizeNS;
        cursorNames["ne-resize"] = Cursors.SizeNESW;
        cursorNames["no-drop"] = Cursors.No;
        cursorNames["not-allowed"] = Cursors.No;
        cursorNames["nw-resize"] = Cursors.SizeNWSE;
        cursorNames["pointer"] = Cursors.Hand;
        cursorNames["progress"] = Cursors.WaitCursor;
        cursorNames["row-resize"] = Cursors.HSplit;
        cursorNames["s-resize"] = Cursors.SizeNS;
        cursorNames["se-resize"] = Cursors.SizeNWSE;
        cursorNames["sw-resize"] = Cursors.SizeNESW;
        cursorNames["text"] = Cursors.IBeam;
        cursorNames["vertical-text"] = Cursors.IBeam;
        cursorNames["w-resize"] = Cursors.SizeWE;
        cursorNames["wait"] = Cursors.WaitCursor;
        borderCollapseNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        borderCollapseNames["separate"] = BorderCollapseMode.Separate;
        borderCollapseNames["collapse"] = BorderCollapseMode.Collapse;
        borderCollapseNames["inherit"] = BorderCollapseMode.InheritCollapse;
        wordBreakNames = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        wordBreakNames["normal"] = WordBreakMode.Normal;
        wordBreakNames["break-all"] = WordBreakMode.BreakAll;
        // "break-word" is mapped to the same mode as "break-all".
        wordBreakNames["break-word"] = WordBreakMode.BreakAll;
        wordBreakNames["keep-all"] = WordBreakMode.KeepAll;
    }

    /// <summary>
    /// Stores a and b for later ImportSheet calls, then builds a fresh table for each default tag.
    /// Instances therefore never share mutable default tables, and a style sheet rule that merges
    /// into "h1" changes only this converter.
    /// </summary>
    public HtmlStyleConverter(string a, bool b)
    {
        basePath = a;
        flag = b;
        Hashtable defaults = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        // Each default is a small table in the same StyleKey shape that ParseInlineStyle produces,
        // so defaults and parsed CSS merge and apply the same way.
        defaults["h1"] = new Hashtable
          {
            {StyleKey.FontSize, 24f},
            {StyleKey.Bold, true}
          };
        defaults["h2"] = new Hashtable
          {
            {StyleKey.FontSize, 18f},
            {StyleKey.Bold, true}
          };
        defaults["h3"] = new Hashtable
          {
            {StyleKey.FontSize, 14f},
            {StyleKey.Bold, true}
          };
        defaults["h4"] = new Hashtable
          {
            {StyleKey.FontSize, 12f},
            {StyleKey.Bold, true}
          };
        defaults["h5"] = new Hashtable
          {
            {StyleKey.FontSize, 10f},
            {StyleKey.Bold, true}
          };
        defaults["h6"] = new Hashtable
          {
            {StyleKey.FontSize, 8f},
            {StyleKey.Bold, true}
          };
        defaults["big"] = new Hashtable
          {
            {StyleKey.FontSize, 14f}
          };
        defaults["small"] = new Hashtable
          {
            {StyleKey.FontSize, 8f}
          };
        // "pre", "xmp" and "listing" turn wrapping off and set a fixed family name. "listing" also
        // lowers the size.
        defaults["pre"] = new Hashtable
          {
            {StyleKey.FontFamily, "Courier New"},
            {StyleKey.WordWrap, false}
          };
        defaults["xmp"] = new Hashtable
          {
            {StyleKey.FontFamily, "Courier New"},
            {StyleKey.WordWrap, false}
          };
        defaults["listing"] = new Hashtable
          {
            {StyleKey.FontSize, 8f},
            {StyleKey.FontFamily, "Courier New"},
            {StyleKey.WordWrap, false}
          };
        defaults["center"] = new Hashtable
          {
            {StyleKey.HorizontalAlignment, Alignment.Center}
          };
        defaults["blockquote"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(40, 0, 27, 0)}
          };
        defaults["ol"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(35, 0, 4, 0)}
          };
        defaults["ul"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(35, 0, 4, 0)}
          };
        defaults["dir"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(35, 0, 4, 0)}
          };
        defaults["menu"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(35, 0, 4, 0)}
          };
        // A new SolidBrush is created per converter. The link cursor, blue brush and underline are
        // applied together whenever the "a" table is used.
        defaults["a"] = new Hashtable
          {
            {StyleKey.Cursor, Cursors.Hand},
            {StyleKey.ForeBrush, new SolidBrush(Color.Blue)},
            {StyleKey.Underline, true}
          };
        defaults["dt"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(0)}
          };
        defaults["dd"] = new Hashtable
          {
            {StyleKey.Margins, new Thickness(40, 0, 0, 0)}
          };
        defaults["b"] = new Hashtable
          {
            {StyleKey.Bold, true}
          };
        defaults["strong"] = new Hashtable
          {
            {StyleKey.Bold, true}
          };
        defaults["i"] = new Hashtable
          {
            {StyleKey.Italic, true}
          };
        defaults["em"] = new Hashtable
          {
            {StyleKey.Italic, true}
          };
        defaults["address"] = new Hashtable
          {
            {StyleKey.Italic, true}
          };
        defaults["cite"] = new Hashtable
          {
            {StyleKey.Italic, true}
          };
        defaults["dfn"] = new Hashtable
          {
            {StyleKey.Italic, true}
          };
        defaults["var"] = new Hashtable
          {
            {StyleKey.Italic, true}
          };
        defaults["u"] = new Hashtable
          {
            {StyleKey.Underline, true}
          };
        defaults["ins"] = new Hashtable
          {
            {StyleKey.Underline, true}
          };
        defaults["s"] = new Hashtable
          {
            {StyleKey.Strikethrough, true}
          };
        defaults["strike"] = new Hashtable
          {
            {StyleKey.Strikethrough, true}
          };
        defaults["del"] = new Hashtable
          {
            {StyleKey.Strikethrough, true}
          };
        defaults["code"] = new Hashtable
          {
            {StyleKey.FontFamily, "Courier New"}
          };
        defaults["tt"] = new Hashtable
          {
            {StyleKey.FontFamily, "Courier New"}
          };
        defaults["kbd"] = new Hashtable
          {
            {StyleKey.FontFamily, "Courier New"}
          };
        defaults["samp"] = new Hashtable
          {
            {StyleKey.FontFamily, "Courier New"}
          };
        // Assigned last, so every default table is in place before any style sheet can merge into
        // it.
        styles = defaults;
    }

    /// <summary>
    /// Returns the table for a tag or selector, or null when none exists. The lookup is
    /// case-insensitive because of the map's comparer.
    /// </summary>
    public Hashtable GetElementStyle(string tagName)
    {
        return styles[tagName] as Hashtable;
    }

    /// <summary>
    /// An exact key match wins. Otherwise the first key that ends with selector is returned, for
    /// example the key "div.note" for selector ".note". Hashtable order is not defined, so when
    /// several keys match, which one is returned is not fixed.
    /// </summary>
    public Hashtable FindStyleBySuffix(Element element, string selector)
    {
        if (styles.ContainsKey(selector))
        {
            return styles[selector] as Hashtable;
        }
        foreach (string key in styles.Keys)
        {
            if (key.EndsWith(selector))
            {
                return styles[key] as Hashtable;
            }
        }
        return null;
    }

    public static Style CreateStyle()
    {
        return new Style
            {
                Clip = false
            };
    }

    /// <summary>
    /// The base style is cloned before properties are written, so baseStyle itself is left
    /// unchanged. A null base starts from CreateStyle.
    /// </summary>
    public static Style CloneAndApply(Style baseStyle, Element element, Hashtable properties)
    {
        Style style = baseStyle != null ? baseStyle.Clone() : CreateStyle();
        ApplyProperties(style, element, properties);
        return style;
    }

    /// <summary>
    /// A null table is a no-op. Font keys change a local Font that is assigned to style.Font once
    /// at the end, and only if at least one font key was present. Every other key writes its style
    /// member directly. Null values are skipped, so a key holding null never changes the style.
    /// </summary>
    public static void ApplyProperties(Style style, Element element, Hashtable properties)
    {
        if (properties != null)
        {
            bool fontChanged = false;
            // The starting font is the style's own, or the element's font when the style has none.
            Font font = style.Font;
            if (font == null)
            {
                font = Element.GetFont(element);
            }
            // Relative font sizes are measured against the default style's size, not against the
            // running font.
            float baseSize = Style.DefaultStyle.Font.Size;
            // Hashtable enumeration order is not defined. The font cases still give the same font
            // in any order, because each keeps the attributes it does not set: FontFamily keeps
            // size and style, and FontSize keeps name and style.
            foreach (StyleKey key in properties.Keys)
            {
                object value = properties[key];
                if (value != null)
                {
                    switch (key)
                    {
                        // These keys are parsed and stored but not applied here. "continue" moves
                        // on to the next key.
                        case StyleKey.BorderCollapse:
                        case StyleKey.LetterSpacing:
                            continue;
                        case StyleKey.FontFamily:
                            {
                                fontChanged = true;
                                font = new Font((string)value, font.Size, font.Style);
                                break;
                            }
                        case StyleKey.FontSize:
                            {
                                fontChanged = true;
                                // ParsePointSize returns -1 for unparseable text. A
                                // non-positive size is skipped and the running font is kept.
                                float size = ParsePointSize(value.ToString(), baseSize);
                                if (size > 0f)
                                {
                                    font = new Font(font.Name, size, font.Style);
                                }
                                break;
                            }
                        case StyleKey.Bold:
                            {
                                fontChanged = true;
                                font = SetFontStyle(font, FontStyle.Bold, (bool)value);
                                break;
                            }
                        case StyleKey.Italic:
                            {
                                fontChanged = true;
                                font = SetFontStyle(font, FontStyle.Italic, (bool)value);
                                break;
                            }
                        case StyleKey.Underline:
                            {
                                fontChanged = true;
                                font = SetFontStyle(font, FontStyle.Underline, (bool)value);
                                break;
                            }
                        case StyleKey.Strikethrough:
                            {
                                fontChanged = true;
                                font = SetFontStyle(font, FontStyle.Strikeout, (bool)value);
                                break;
                            }
                        case StyleKey.BackBrush:
                            {
                                style.BackBrush = (Brush)value;
                                break;
                            }
                        case StyleKey.ForeBrush:
                            {
                                style.ForeBrush = (Brush)value;
                                break;
                            }
                        // Horizontal alignment also moves the image alignment across the row and
                        // keeps its vertical part. Example: RightCenter with Near becomes
                        // LeftCenter.
                        case StyleKey.HorizontalAlignment:
                            {
                                style.HorizontalAlignment = (Alignment)value;
                                style.ImageAlignment = AlignImageHorizontally(style.ImageAlignment, (Alignment)value);
                                break;
                            }
                        // Vertical alignment moves the image alignment within the column and keeps
                        // its horizontal part. Example: LeftTop with Far becomes LeftBottom.
                        case StyleKey.VerticalAlignment:
                            {
                                style.VerticalAlignment = (Alignment)value;
                                style.ImageAlignment = AlignImageVertically(style.ImageAlignment, (Alignment)value);
                                break;
                            }
                        case StyleKey.Indent:
                            {
                                style.Indent = (int)value;
                                break;
                            }
                        case StyleKey.Width:
                            {
                                style.Width = (int)value;
                                break;
                            }
                        case StyleKey.Height:
                            {
                                style.Height = (int)value;
                                break;
                            }
                        case StyleKey.BorderBrush:
                            {
                                style.BorderBrush = (Brush)value;
                                break;
                            }
                        case StyleKey.Border:
                            {
                                style.Border = (Thickness)value;
                                break;
                            }
                        case StyleKey.Margins:
                            {
                                style.Margins = (Thickness)value;
                                break;
                            }
                        case StyleKey.Padding:
                            {
                                style.Padding = (Thickness)value;
                                break;
                            }
                        case StyleKey.Cursor:
                            {
                                style.Cursor = (Cursor)value;
                                break;
                            }
                        // The parsed line height is stored as the vertical part of ChildSpacing,
                        // with zero horizontal spacing.
                        case StyleKey.LineHeight:
                            {
                                style.ChildSpacing = new Size(0, (int)value);
                                break;
                            }
                        // The page break keys can only add a flag. A false value leaves a flag
                        // already set on the cloned style in place.
                        case StyleKey.PageBreakBefore:
                            {
                                if ((bool)value)
                                {
                                    style.Flags |= StyleFlags.PageBreakBefore;
                                }
                                break;
                            }
                        case StyleKey.PageBreakAfter:
                            {
                                if ((bool)value)
                                {
                                    style.Flags |= StyleFlags.PageBreakAfter;
                                }
                                break;
                            }
                        // Any direction value, true or false, also sets EnforceRtl, so an explicit
                        // "ltr" still counts as enforced.
                        case StyleKey.RightToLeft:
                            {
                                style.RightToLeft = (bool)value;
                                style.EnforceRtl = true;
                                break;
                            }
                        // Word break is stored on the element and not on the style. For elements
                        // that are not paragraphs the key is skipped.
                        case StyleKey.WordBreak:
                            {
                                WordBreakMode wordBreak = (WordBreakMode)value;
                                ParagraphElement paragraph = element as ParagraphElement;
                                if (paragraph == null)
                                {
                                    continue;
                                }
                                paragraph.f_ = wordBreak;
                                break;
                            }
                        case StyleKey.WordWrap:
                            {
                                style.WordWrap = (bool)value;
                                break;
                            }
                        case StyleKey.DisplayBlock:
                            {
                                style.DisplayBlock = (bool)value;
                                break;
                            }
                    }
                }
            }
            if (fontChanged)
            {
                style.Font = font;
            }
        }
    }

    /// <summary>
    /// Replaces the horizontal part of a nine-way image alignment. Horizontal values other than
    /// Near, Center and Far, such as Spread from "justify", and image alignments not listed here
    /// are returned unchanged.
    /// </summary>
    private static ImageAlignment AlignImageHorizontally(ImageAlignment alignment, Alignment horizontal)
    {
        switch (horizontal)
        {
            case Alignment.Near:
                switch (alignment)
                {
                    case ImageAlignment.CenterTop:
                    case ImageAlignment.RightTop:
                        return ImageAlignment.LeftTop;
                    case ImageAlignment.CenterCenter:
                    case ImageAlignment.RightCenter:
                        return ImageAlignment.LeftCenter;
                    case ImageAlignment.CenterBottom:
                    case ImageAlignment.RightBottom:
                        return ImageAlignment.LeftBottom;
                }
                break;
            case Alignment.Center:
                switch (alignment)
                {
                    case ImageAlignment.LeftTop:
                    case ImageAlignment.RightTop:
                        return ImageAlignment.CenterTop;
                    case ImageAlignment.LeftCenter:
                    case ImageAlignment.RightCenter:
                        return ImageAlignment.CenterCenter;
                    case ImageAlignment.LeftBottom:
                    case ImageAlignment.RightBottom:
                        return ImageAlignment.CenterBottom;
                }
                break;
            case Alignment.Far:
                switch (alignment)
                {
                    case ImageAlignment.LeftTop:
                    case ImageAlignment.CenterTop:
                        return ImageAlignment.RightTop;
                    case ImageAlignment.LeftCenter:
                    case ImageAlignment.CenterCenter:
                        return ImageAlignment.RightCenter;
                    case ImageAlignment.LeftBottom:
                    case ImageAlignment.CenterBottom:
                        return ImageAlignment.RightBottom;
                }
                break;
        }
        return alignment;
    }

    /// <summary>
    /// Same scheme as AlignImageHorizontally, applied to the vertical part. Near maps to the top
    /// row, Center to the middle row and Far to the bottom row.
    /// </summary>
    private static ImageAlignment AlignImageVertically(ImageAlignment alignment, Alignment vertical)
    {
        switch (vertical)
        {
            case Alignment.Near:
                switch (alignment)
                {
                    case ImageAlignment.LeftCenter:
                    case ImageAlignment.LeftBottom:
                        return ImageAlignment.LeftTop;
                    case ImageAlignment.CenterCenter:
                    case ImageAlignment.CenterBottom:
                        return ImageAlignment.CenterTop;
                    case ImageAlignment.RightCenter:
                    case ImageAlignment.RightBottom:
                        return ImageAlignment.RightTop;
                }
                break;
            case Alignment.Center:
                switch (alignment)
                {
                    case ImageAlignment.LeftTop:
                    case ImageAlignment.LeftBottom:
                        return ImageAlignment.LeftCenter;
                    case ImageAlignment.CenterTop:
                    case ImageAlignment.CenterBottom:
                        return ImageAlignment.CenterCenter;
                    case ImageAlignment.RightTop:
                    case ImageAlignment.RightBottom:
                        return ImageAlignment.RightCenter;
                }
                break;
            case Alignment.Far:
                switch (alignment)
                {
                    case ImageAlignment.LeftTop:
                    case ImageAlignment.LeftCenter:
                        return ImageAlignment.LeftBottom;
                    case ImageAlignment.CenterTop:
                    case ImageAlignment.CenterCenter:
                        return ImageAlignment.CenterBottom;
                    case ImageAlignment.RightTop:
                    case ImageAlignment.RightCenter:
                        return ImageAlignment.RightBottom;
                }
                break;
        }
        return alignment;
    }

    /// <summary>
    /// Does nothing for null or empty text. containerWidth is passed on to ParseInlineStyle, so
    /// percentage widths resolve against it. A value of -1 leaves percentages to ParsePixels.
    /// </summary>
    public void AddStyleSheet(string css, float containerWidth = -1f)
    {
        if (css == null || css.Length == 0)
        {
            return;
        }
        // Comments are removed first so that braces, commas or @import text inside them are not
        // parsed. The pattern ends each comment at the first "*/" that follows its start.
        css = commentRegex.Replace(css, string.Empty);
        // Imports are merged before this sheet's own rules. When both set the same key for the
        // same selector, the importing sheet's rule is written last and wins.
        if (css.IndexOf("@import") > -1)
        {
            foreach (Match match in importRegex.Matches(css))
            {
                string href = match.Groups[1].Value;
                ImportSheet(href);
            }
        }
        {
            // Scans "selectors { declarations }" blocks from left to right. Parsing stops at the
            // first missing "{" or "}", so a truncated final block is dropped.
            int start = 0;
            while (start < css.Length)
            {
                int end = css.IndexOf('{', start);
                if (end < 0)
                {
                    break;
                }
                // A comma list shares one declaration block. Example: "H1, h2 { color: red }"
                // updates both "h1" and "h2".
                string[] selectors = css.Substring(start, end - start).Split(',');
                Hashtable properties;
                for (int i = 0; i < selectors.Length; i++)
                {
                    selectors[i] = selectors[i].Trim().ToLower();
                }
                start = end + 1;
                end = css.IndexOf('}', start);
                if (end < 0)
                {
                    break;
                }
                // containerWidth flows through here to ParseProperty, where only "width" uses it.
                properties = ParseInlineStyle(css.Substring(start, end - start), containerWidth);
                foreach (string selector in selectors)
                {
                    // A new selector gets a shallow copy of the parsed table, so selectors in one
                    // list do not share a table but may share value objects such as brushes. An
                    // existing table is updated key by key, so later rules override earlier ones
                    // only for the keys they set.
                    Hashtable existing = styles[selector] as Hashtable;
                    if (existing == null)
                    {
                        styles[selector] = properties.Clone();
                    }
                    else
                    {
                        foreach (object key in properties.Keys)
                        {
                            existing[key] = properties[key];
                        }
                    }
                }
                start = end + 1;
            }
        }
    }

    /// <summary>
    /// Loads the sheet for href through af.b, using the base path and flag stored by the
    /// constructor, and merges it with AddStyleSheet.
    /// </summary>
    public void ImportSheet(string href)
    {
        if (activeImports.ContainsKey(href))
        {
            return;
        }
        // The href is marked before AddStyleSheet runs, so an @import of the same href, direct or
        // through a cycle, returns at the ContainsKey check.
        activeImports[href] = true;
        try
        {
            // A sheet that fails to load or parse is ignored, and styling goes on without it. An
            // import of a sheet that is already being imported is skipped.
            string css = af.b(basePath, href, flag);
            AddStyleSheet(css, -1f);
        }
        catch (Exception)
        {
        }
        finally
        {
            // Removed in finally, so the same href can be imported again by a later, separate call
            // even after a failure.
            activeImports.Remove(href);
        }
    }

    /// <summary>
    /// Returns a new table for one declaration list, such as a style attribute or the text inside a
    /// CSS block. Unknown property names add nothing, and a later declaration of the same property
    /// overrides an earlier one.
    /// </summary>
    public static Hashtable ParseInlineStyle(string style, float containerWidth = -1f)
    {
        Hashtable properties = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        // The entity forms of quote marks are replaced first so that quoted values from HTML
        // attributes can be unwrapped below.
        style = style.Replace("&quot;", "\"").Replace("&apos;", "'");
        {
            int start = 0;
            int next;
            for (; start < style.Length; start = next)
            {
                // Each declaration runs from the current position to the next colon for its name,
                // and then to the first ';' after that colon for its value. Text after the last
                // colon-bearing declaration is ignored.
                int colon = style.IndexOf(':', start);
                if (colon < 0)
                {
                    break;
                }
                // A missing final ';' is allowed. The value then runs to the end of the text.
                int semicolon = style.IndexOf(';', colon);
                if (semicolon < 0)
                {
                    semicolon = style.Length;
                }
                string name = style.Substring(start, colon - start).Trim().ToLower();
                string value = style.Substring(colon + 1, semicolon - colon - 1).Trim();
                // Matching outer quotes are removed. Example: "'My Font'" becomes "My Font". A
                // single quote character, or mismatched quotes, are kept as they are.
                if (value.Length > 1)
                {
                    if (value[0] == '\"' || value[0] == '\'')
                    {
                        if (value[0] == value[value.Length - 1])
                        {
                            value = value.Substring(1, value.Length - 2).Trim();
                        }
                    }
                }
                ParseProperty(properties, name, value, containerWidth);
                next = semicolon + 1;
            }
        }
        return properties;
    }

    /// <summary>
    /// Maps one CSS property to table entries. Some properties read the entry already in the table,
    /// so order inside one declaration list matters. Example: "margin: 10px; margin-left: 5px"
    /// gives left 5 and the other sides 10, while the reverse order gives all sides 10.
    /// </summary>
    private static void ParseProperty(Hashtable properties, string name, string value, float containerWidth = -1f)
    {
        object result, current;
        switch (name)
        {
            case "font":
                {
                    ParseFontShorthand(properties, value);
                    break;
                }
            case "font-family":
                {
                    properties[StyleKey.FontFamily] = ParseFontFamily(value);
                    break;
                }
            case "font-size":
                {
                    string fontSize = ParseFontSizeValue(value);
                    if (string.IsNullOrEmpty(fontSize))
                    {
                        break;
                    }
                    properties[StyleKey.FontSize] = fontSize;
                    break;
                }
            case "font-style":
                {
                    properties[StyleKey.Italic] = IsItalic(value);
                    break;
                }
            case "font-weight":
                {
                    properties[StyleKey.Bold] = IsBold(value);
                    break;
                }
            // "underline line-through" sets both flags. "none" clears both. Any other value leaves
            // the flags it does not mention untouched.
            case "text-decoration":
                {
                    if (HasUnderline(value))
                    {
                        properties[StyleKey.Underline] = true;
                    }
                    if (HasLineThrough(value))
                    {
                        properties[StyleKey.Strikethrough] = true;
                    }
                    if (!IsNone(value))
                    {
                        break;
                    }
                    properties[StyleKey.Underline] = properties[StyleKey.Strikethrough] = false;
                    break;
                }
            // Values that start with "hsl" go to ParseHslBrush directly. The other color
            // properties rely on ParseColorBrush, which also recognises "hsl(...)". An unparseable
            // color adds nothing.
            case "color":
                {
                    if (value.ToLower().StartsWith("hsl"))
                    {
                        result = ParseHslBrush(value);
                    }
                    else
                    {
                        result = ParseColorBrush(value);
                    }
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.ForeBrush] = result;
                    break;
                }
            case "background":
            case "background-color":
                {
                    result = ParseColorBrush(value);
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.BackBrush] = result;
                    break;
                }
            case "text-align":
                {
                    result = ParseHorizontalAlignment(value);
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.HorizontalAlignment] = result;
                    break;
                }
            case "vertical-align":
                {
                    result = ParseVerticalAlignment(value);
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.VerticalAlignment] = result;
                    break;
                }
            case "white-space":
                {
                    properties[StyleKey.WordWrap] = IsWrapping(value);
                    break;
                }
            case "word-wrap":
            case "word-break":
                {
                    properties[StyleKey.WordBreak] = ParseWordBreak(value);
                    break;
                }
            // The side named in the property, or all sides for the shorthand, is parsed into the
            // margins already collected in this table. A missing entry starts from
            // Thickness.Empty.
            case "margin-left":
            case "margin-top":
            case "margin":
            case "margin-right":
            case "margin-bottom":
                {
                    current = properties[StyleKey.Margins];
                    if (current == null)
                    {
                        current = Thickness.Empty;
                    }
                    properties[StyleKey.Margins] = ParseThickness(name, value, current);
                    break;
                }
            case "padding-top":
            case "padding-bottom":
            case "padding-left":
            case "padding-right":
            case "padding":
                {
                    current = properties[StyleKey.Padding];
                    if (current == null)
                    {
                        current = new Thickness(0);
                    }
                    properties[StyleKey.Padding] = ParseThickness(name, value, current);
                    break;
                }
            // The border shorthand sets both the width, through ParseThickness, and the brush,
            // through ParseBorderBrush. For example "1px solid red" gives width 1 on the named
            // sides and a red brush.
            case "border-left":
            case "border-top":
            case "border":
            case "border-right":
            case "border-bottom":
                {
                    current = properties[StyleKey.Border];
                    if (current == null)
                    {
                        current = new Thickness(0);
                    }
                    properties[StyleKey.Border] = ParseThickness(name, value, current);
                    result = ParseBorderBrush(value);
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.BorderBrush] = result;
                    break;
                }
            // The current border entry may be null here. ParseThickness then starts from
            // default(Thickness).
            case "border-top-width":
            case "border-width":
            case "border-left-width":
            case "border-right-width":
            case "border-bottom-width":
                {
                    result = properties[StyleKey.Border];
                    properties[StyleKey.Border] = ParseThickness(name, value, result);
                    break;
                }
            case "border-top-color":
            case "border-color":
            case "border-left-color":
            case "border-right-color":
            case "border-bottom-color":
                {
                    result = ParseBorderBrush(value);
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.BorderBrush] = result;
                    break;
                }
            case "text-indent":
                {
                    properties[StyleKey.Indent] = ParsePixels(value);
                    break;
                }
            // "auto" adds nothing. A percentage resolves against containerWidth only when that
            // width is positive and the number before "%" is an integer. Example: width 600 and
            // "50%" give 300, and width 333 and "33%" give Math.Round(109.89) = 110. Other values
            // go to ParsePixels.
            case "width":
                {
                    if (!(value != "auto"))
                    {
                        break;
                    }
                    int percent;
                    if (containerWidth > 0f && value.EndsWith("%") && int.TryParse(value.Split('%')[0], out percent))
                    {
                        properties[StyleKey.Width] = (int)Math.Round((double)(containerWidth * percent / 100f));
                        break;
                    }
                    properties[StyleKey.Width] = ParsePixels(value);
                    break;
                }
            case "height":
                {
                    if (!(value != "auto"))
                    {
                        break;
                    }
                    properties[StyleKey.Height] = ParsePixels(value);
                    break;
                }
            case "cursor":
                {
                    result = GetCursor(value);
                    if (result == null)
                    {
                        break;
                    }
                    properties[StyleKey.Cursor] = result;
                    break;
                }
            // ParsePixels returns -1 for text it cannot parse, and that -1 is stored as the line
            // height.
            case "line-height":
                {
                    if (!(value != "auto"))
                    {
                        break;
                    }
                    properties[StyleKey.LineHeight] = ParsePixels(value);
                    break;
                }
            // Only the exact, case-sensitive word "always" sets a break. Any other value adds
            // nothing.
            case "page-break-before":
                {
                    if (!(value == "always"))
                    {
                        break;
                    }
                    properties[StyleKey.PageBreakBefore] = true;
                    break;
                }
            case "page-break-after":
                {
                    if (!(value == "always"))
                    {
                        break;
                    }
                    properties[StyleKey.PageBreakAfter] = true;
                    break;
                }
            case "direction":
                {
                    if (value.ToLower() == "rtl")
                    {
                        properties[StyleKey.RightToLeft] = true;
                    }
                    else
                    {
                        if (!(value.ToLower() == "ltr"))
                        {
                            break;
                        }
                        properties[StyleKey.RightToLeft] = false;
                    }
                    break;
                }
            // "float" is treated as alignment. Horizontal words set HorizontalAlignment and
            // vertical words set VerticalAlignment. Any other value is ignored.
            case "float":
                {
                    if (!(value == "left") && !(value == "right") && !(value == "center"))
                    {
                        if (!(value == "top") && !(value == "middle") && !(value == "bottom"))
                        {
                            break;
                        }
                        properties[StyleKey.VerticalAlignment] = ParseVerticalAlignment(value);
                    }
                    else
                    {
                        properties[StyleKey.HorizontalAlignment] = ParseHorizontalAlignment(value);
                    }
                    break;
                }
            // Only "block" and "inline" are recognised. Any other display value leaves the key
            // unset.
            case "display":
                {
                    if (value == "block")
                    {
                        properties[StyleKey.DisplayBlock] = true;
                    }
                    else if (value == "inline")
                    {
                        properties[StyleKey.DisplayBlock] = false;
                    }
                    break;
                }
            case "border-collapse":
                {
                    properties[StyleKey.BorderCollapse] = GetBorderCollapse(value);
                    break;
                }
            // "inherit" stores null, "normal" stores 0, and any other value stores the ParsePixels
            // result. ApplyProperties skips this key in every case.
            case "letter-spacing":
                {
                    if (value == "inherit")
                    {
                        properties[StyleKey.LetterSpacing] = null;
                    }
                    else
                    {
                        properties[StyleKey.LetterSpacing] = value == "normal" ? 0 : ParsePixels(value);
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Walks the space-separated tokens of the "font" shorthand. The first style word sets Italic
    /// and the first weight word or integer sets Bold. The first other token that starts with a
    /// digit is taken as the size, and the text after it becomes the family. If no size token is
    /// found, the family is never set.
    /// </summary>
    private static void ParseFontShorthand(Hashtable properties, string value)
    {
        bool styleSet = false;
        bool weightSet = false;
        foreach (string part in value.Split(new[] { ' ', '\t', '\n', '\r' }))
        {
            // Empty tokens from repeated spaces are skipped, and so is "small-caps".
            if (part.Length >= 1 && string.Compare(part, "small-caps", true) != 0)
            {
                object found = fontStyleNames[part];
                // Each flag is taken once, so "normal normal" uses the first "normal" for the
                // style and the second for the weight.
                if (found != null && !styleSet)
                {
                    properties[StyleKey.Italic] = (bool)found;
                    styleSet = true;
                }
                else
                {
                    found = fontWeightNames[part];
                    if (found != null && !weightSet)
                    {
                        properties[StyleKey.Bold] = (bool)found;
                        weightSet = true;
                    }
                    else
                    {
                        // Tokens that are not known words and do not start with a digit are
                        // skipped, such as a family name that comes before the size.
                        if (!char.IsDigit(part[0]))
                        {
                            continue;
                        }
                        double weight = 0d;
                        // NumberStyles.Integer accepts only whole numbers, so "700" counts as a
                        // weight and Bold becomes true because 700 >= 700. A token like
                        // "12px/14px" fails here and is treated as the size.
                        if (double.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out weight))
                        {
                            properties[StyleKey.Bold] = weight >= 700d;
                            weightSet = true;
                        }
                        else
                        {
                            // ParseFontSizeValue drops the "/line-height" part, so "12px/14px"
                            // gives the size "12px". The text after the token, for example "
                            // serif, monospace", gives the family "serif".
                            string size = ParseFontSizeValue(part);
                            if (!string.IsNullOrEmpty(size))
                            {
                                properties[StyleKey.FontSize] = size;
                            }
                            int index = value.IndexOf(part);
                            value = value.Substring(index + part.Length);
                            properties[StyleKey.FontFamily] = ParseFontFamily(value.Trim());
                            return;
                        }
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// Finds the color word in a border value. Example: "1px solid red" skips "1px" and "solid" and
    /// parses "red". A "none" style gives a transparent brush, and a value with only widths and
    /// styles gives null. A value without spaces is parsed as a color directly.
    /// </summary>
    private static Brush ParseBorderBrush(string value)
    {
        if (value.IndexOf(' ') > -1)
        {
            foreach (string part in value.Split(' '))
            {
                if (borderStyleNames.Contains(part))
                {
                    if (part == "none")
                    {
                        return Brushes.Transparent;
                    }
                    continue;
                }
                if (borderWidthNames.Contains(part))
                {
                    continue;
                }
                // Tokens that start with a digit are taken as widths and skipped. The first other
                // token decides the result, so the loop returns on it.
                if (part.Length <= 0 || !char.IsDigit(part, 0))
                {
                    return ParseColorBrush(part);
                }
            }
            return null;
        }
        return ParseColorBrush(value);
    }

    /// <summary>
    /// Returns current, or a default value when it is null, with the sides named by the property
    /// replaced. A name without "left", "top", "right" or "bottom" sets all sides. "none" sets the
    /// named sides to 0.
    /// </summary>
    internal static Thickness ParseThickness(string name, string value, object current)
    {
        Thickness thickness;
        string[] parts;
        int numericCount, width;
        if (current != null)
        {
            thickness = (Thickness)current;
        }
        else
        {
            thickness = default(Thickness);
        }
        // numericCount counts tokens that start with a digit. It tells a pure list of lengths
        // apart from a border shorthand that mixes in style and color words.
        parts = value.Split(' ');
        numericCount = 0;
        foreach (string part in parts)
        {
            if (part.Length > 0 && char.IsDigit(part, 0))
            {
                numericCount++;
            }
        }
        width = 0;
        if (!value.Equals("none"))
        {
            int count;
            // For border properties with non-numeric tokens, value is reduced to the first numeric
            // token or the digit string of the first width word. Example: "thin solid" becomes
            // "2". If neither is found the current thickness is returned unchanged.
            if (name.IndexOf("border") > -1 && numericCount != parts.Length)
            {
                if (value.IndexOf(' ') > -1)
                {
                    foreach (string part in parts)
                    {
                        if (part.Length > 0 && char.IsDigit(part, 0))
                        {
                            value = part;
                            break;
                        }
                        if (!borderWidthNames.Contains(part))
                        {
                            continue;
                        }
                        value = (string)borderWidthNames[part];
                        break;
                    }
                }
                if (value.Length == 0 || !char.IsDigit(value, 0))
                {
                    // A lone width word such as "thick" returns a thickness with that width on
                    // every side, whatever side the property names.
                    if (borderWidthNames.Contains(value))
                    {
                        return new Thickness(int.Parse((string)borderWidthNames[value]));
                    }
                    return thickness;
                }
            }
            // Several numeric parts follow the CSS 1-to-4 value order: top, right, bottom, left.
            // Missing sides copy their opposite. Example: "1px 2px 3px" gives top 1, right 2,
            // bottom 3, left 2.
            if (value.IndexOf(' ') > -1 && numericCount == parts.Length)
            {
                count = parts.Length;
                // Counts above 4 match no case, and the thickness is returned unchanged. Right and
                // bottom use top as their fallback when a part fails to parse, and left uses
                // right.
                switch (count)
                {
                    case 1:
                        {
                            thickness = new Thickness(ParsePixelsOrDefault(parts[0], 0));
                            break;
                        }
                    case 2:
                        {
                            thickness.Top = thickness.Bottom = ParsePixelsOrDefault(parts[0], 0);
                            thickness.Right = thickness.Left = ParsePixelsOrDefault(parts[1], thickness.Top);
                            break;
                        }
                    case 3:
                        {
                            thickness.Top = ParsePixelsOrDefault(parts[0], 0);
                            thickness.Right = thickness.Left = ParsePixelsOrDefault(parts[1], thickness.Top);
                            thickness.Bottom = ParsePixelsOrDefault(parts[2], thickness.Top);
                            break;
                        }
                    case 4:
                        {
                            thickness.Top = ParsePixelsOrDefault(parts[0], 0);
                            thickness.Right = ParsePixelsOrDefault(parts[1], thickness.Top);
                            thickness.Bottom = ParsePixelsOrDefault(parts[2], thickness.Top);
                            thickness.Left = ParsePixelsOrDefault(parts[3], thickness.Right);
                            break;
                        }
                }
                return thickness;
            }
            // A single length, or a list that mixes numeric and non-numeric tokens outside a
            // border, goes to ParsePixels, which reads only up to the first space.
            width = ParsePixels(value);
        }
        // Side names are tested in this order. "border-top-width" contains "top" and sets only the
        // top side.
        if (name.IndexOf("left") > -1)
        {
            thickness.Left = width;
        }
        else if (name.IndexOf("top") > -1)
        {
            thickness.Top = width;
        }
        else if (name.IndexOf("right") > -1)
        {
            thickness.Right = width;
        }
        else if (name.IndexOf("bottom") > -1)
        {
            thickness.Bottom = width;
        }
        else
        {
            thickness = new Thickness(width);
        }
        return thickness;
    }

    internal static object ParseHorizontalAlignment(string value)
    {
        return horizontalAlignments[value];
    }

    internal static object ParseVerticalAlignment(string value)
    {
        return verticalAlignments[value];
    }

    /// <summary>
    /// Keeps only the first entry of a family list and removes double quotes. Example: "\"My
    /// Font\", serif" becomes "My Font".
    /// </summary>
    internal static string ParseFontFamily(string value)
    {
        int index = value.IndexOf(',');
        if (index > -1)
        {
            value = value.Substring(0, index);
        }
        index = value.IndexOf('"');
        if (index > -1)
        {
            value = value.Replace("\"", string.Empty);
        }
        return value.Trim();
    }

    /// <summary>
    /// Turns an HTML font size such as "5", "+2" or "-1" into a table size. Example: "+2" gives
    /// level 3 + 2 = 5, which is 18. "-5" gives 3 - 5 = -2, which is clamped to level 1, or 8. A
    /// keyword found in namedFontSizes returns its fixed size.
    /// </summary>
    private static float GetHtmlFontSize(string value)
    {
        object named = namedFontSizes[value];
        if (named != null)
        {
            return (float)named;
        }
        char sign = ' ';
        int level = 0;
        // Digits are added to level. A '+' or '-' is accepted only as the first character, and any
        // other character stops the scan, so "4px" reads as level 4.
        for (int i = 0; i < value.Length; i++)
        {
            char ch = value[i];
            if (char.IsDigit(ch))
            {
                level = 10 * level + (ch - 48);
                continue;
            }
            if (i != 0 || ch != '+' && ch != '-')
            {
                break;
            }
            sign = ch;
        }
        if (sign == '+')
        {
            level = 3 + level;
        }
        else if (sign == '-')
        {
            level = 3 - level;
        }
        // Empty or non-numeric text leaves level at 0, which is clamped to 1, so the lookup below
        // always finds a key.
        if (level < 1)
        {
            level = 1;
        }
        if (level > 7)
        {
            level = 7;
        }
        return (float)htmlFontSizes[level];
    }

    /// <summary>
    /// Returns -1 for null or empty text. Otherwise the table size is scaled by the current font
    /// against 12 and then shifted. Example: "5" with a 12pt font gives 18 * 12 / 12 + 3 = 21. The
    /// result is clamped to the range 4 to 48.
    /// </summary>
    internal static float ResolveFontSize(string value, Style style, Element element)
    {
        if (value == null || value.Length == 0)
        {
            return -1f;
        }
        float size = GetHtmlFontSize(value);
        Font font = null;
        if (style != null)
        {
            font = style.Font;
        }
        if (font == null)
        {
            font = Element.GetFont(element);
        }
        size = size * font.Size / 12f + 3f;
        size = Math.Max(4f, Math.Min(48f, size));
        return size;
    }

    /// <summary>
    /// Returns the size as text for ApplyProperties to parse later. Keywords become their number, a
    /// "/line-height" suffix is dropped, and "inherit" becomes empty so that the caller stores
    /// nothing.
    /// </summary>
    private static string ParseFontSizeValue(string value)
    {
        object named = namedFontSizes[value];
        if (named != null)
        {
            // float.ToString uses the current culture. Whole sizes such as 14 have no decimal
            // separator, so they stay parseable.
            return ((float)named).ToString();
        }
        int slash = value.IndexOf('/');
        if (slash > -1)
        {
            value = value.Substring(0, slash);
        }
        if (value.Equals("inherit"))
        {
            return string.Empty;
        }
        return value;
    }

    /// <summary>
    /// Besides "bold" and "bolder", a value counts as bold when its first character is a digit of 7
    /// or more, so "700" and "900" are bold and "400" is not.
    /// </summary>
    private static bool IsBold(string value)
    {
        if (EqualsIgnoreCase(value, "bold") || EqualsIgnoreCase(value, "bolder"))
        {
            return true;
        }
        return value.Length > 0 && char.IsDigit(value, 0) && value[0] >= '7';
    }

    private static bool IsItalic(string value)
    {
        return EqualsIgnoreCase(value, "italic") || EqualsIgnoreCase(value, "oblique");
    }

    private static bool HasUnderline(string value)
    {
        return value.IndexOf("underline", StringComparison.OrdinalIgnoreCase) > -1;
    }

    private static bool HasLineThrough(string value)
    {
        return value.IndexOf("line-through", StringComparison.OrdinalIgnoreCase) > -1;
    }

    private static bool IsNone(string value)
    {
        return value.Equals("none", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// "pre" and "nowrap" turn wrapping off. Every other value, unknown words included, turns it
    /// on.
    /// </summary>
    private static bool IsWrapping(string value)
    {
        if (!EqualsIgnoreCase(value, "pre") && !EqualsIgnoreCase(value, "nowrap"))
        {
            return true;
        }
        return false;
    }

    private static object ParseWordBreak(string value)
    {
        return wordBreakNames[value];
    }

    /// <summary>
    /// Reads the body margin attributes one side at a time. A missing attribute keeps the side that
    /// was passed in, and an unparseable one sets that side to -1 through ParsePixels.
    /// </summary>
    internal static Thickness ApplyBodyMargins(Hashtable attributes, Thickness margins)
    {
        string value = (string)attributes["leftmargin"];
        if (value != null)
        {
            margins.Left = ParsePixels(value);
        }
        value = (string)attributes["topmargin"];
        if (value != null)
        {
            margins.Top = ParsePixels(value);
        }
        value = (string)attributes["rightmargin"];
        if (value != null)
        {
            margins.Right = ParsePixels(value);
        }
        value = (string)attributes["bottommargin"];
        if (value != null)
        {
            margins.Bottom = ParsePixels(value);
        }
        return margins;
    }

    internal static object GetBorderCollapse(string value)
    {
        return borderCollapseNames[value];
    }

    /// <summary>
    /// Lightness and saturation are fractions clamped to 0..1, hue is in degrees, and alpha is a
    /// fraction. Example: hue 0, saturation 1, lightness 0.5 gives q = 1 and p = 0, so red = 255,
    /// green = 0 and blue = 0.
    /// </summary>
    public static Color ColorFromHsl(float hue, float saturation, float lightness, float alpha)
    {
        lightness = Math.Max(0f, Math.Min(1f, lightness));
        saturation = Math.Max(0f, Math.Min(1f, saturation));
        float q, p;
        // Zero saturation returns a gray of 255 * lightness, truncated. Lightness 0.5 gives 127.
        if (saturation == 0f)
        {
            int gray = (byte)(255f * lightness);
            return Color.FromArgb(255, gray, gray, gray);
        }
        alpha = Math.Max(0f, Math.Min(1f, alpha));
        // Negative hues are raised to 0. Hues past 360 wrap inside HueToRgb, so 480 degrees acts
        // like 120.
        hue = Math.Max(0f, hue / 360f);
        q = lightness < 0.5f ? lightness * (1f + saturation) : lightness + saturation - lightness * saturation;
        p = lightness * 2f - q;
        // Red, green and blue sample the hue shifted by +1/3, 0 and -1/3 of a turn. Each channel
        // is a fraction that is scaled to 0..255 and truncated.
        return Color.FromArgb((int)(255f * alpha), (int)(255f * HueToRgb(p, q, hue + 0.33333334f)), (int)(255f * HueToRgb(p, q, hue)), (int)(255f * HueToRgb(p, q, hue - 0.33333334f)));
    }

    /// <summary>
    /// Computes one channel of the standard HSL-to-RGB conversion. t is first wrapped into 0..1:
    /// for -1/3, (t + 1) % 1 gives 2/3. Then the piecewise ramp between p and q is applied: rising
    /// below 1/6, flat at q below 1/2, falling below 2/3, and p after that.
    /// </summary>
    private static float HueToRgb(float p, float q, float t)
    {
        t = (t + 1f) % 1f;
        if (t < 0f)
        {
            t++;
        }
        if (t * 6f < 1f)
        {
            return p + (q - p) * 6f * t;
        }
        if (t * 2f < 1f)
        {
            return q;
        }
        if (t * 3f < 2f)
        {
            return p + (q - p) * 6f * (0.6666667f - t);
        }
        return p;
    }

    /// <summary>
    /// Splitting on '(', ',' and ')' gives "hsl(120, 50%, 25%)" the parts "hsl", "120", " 50%", "
    /// 25%" and "". Hue must be an integer, and saturation and lightness are integer percents
    /// divided by 100. Any parse failure returns null.
    /// </summary>
    internal static Brush ParseHslBrush(string value)
    {
        string[] parts = value.Split(new char[] { '(', ',', ')' });
        int hue, saturation, lightness;
        if (parts.Length >= 4 && int.TryParse(parts[1].Trim(), out hue) && int.TryParse(parts[2].Trim(new char[] { ' ', '%' }), out saturation) && int.TryParse(parts[3].Trim(new char[] { ' ', '%' }), out lightness))
        {
            float alpha;
            // parts[4] exists for "hsl(a,b,c)" because the trailing ')' adds an empty element.
            // The empty string or a missing alpha then falls back to 1, fully opaque.
            if (parts.Length < 5 || !float.TryParse(parts[4].Trim(), out alpha))
            {
                alpha = 1f;
            }
            return new SolidBrush(ColorFromHsl(hue, saturation / 100f, lightness / 100f, alpha));
        }
        return null;
    }

    /// <summary>
    /// Returns null for null, empty or "none" text and for anything it cannot parse. Conversion
    /// errors are caught rather than passed to the caller.
    /// </summary>
    internal static Brush ParseColorBrush(string value)
    {
        if (value != null && value.Length > 0 && value != "none")
        {
            // A value that starts with a digit and ends with a letter, such as "2px", is rejected
            // before it reaches the color converter.
            if (char.IsDigit(value, 0) && char.IsLetter(value, value.Length - 1))
            {
                return null;
            }
            if (EqualsIgnoreCase(value, "grey"))
            {
                return Brushes.Gray;
            }
            if (EqualsIgnoreCase(value, "darker"))
            {
                if (darkerBrush == null)
                {
                    darkerBrush = new SolidBrush(Color.FromArgb(80, Color.Black));
                }
                return darkerBrush;
            }
            if (EqualsIgnoreCase(value, "lighter"))
            {
                if (lighterBrush == null)
                {
                    lighterBrush = new SolidBrush(Color.FromArgb(80, Color.White));
                }
                return lighterBrush;
            }
            // For "rgb(1,2,3)" the text inside the parentheses, "1,2,3", is handed to
            // ColorConverter as a comma list. If that fails, the value is already stripped and the
            // later checks work on the inner text.
            if (value.StartsWith("rgb(", StringComparison.InvariantCultureIgnoreCase) && value.EndsWith(")"))
            {
                value = value.Substring(4, value.Length - 5);
                try
                {
                    return new SolidBrush((Color)colorConverter.ConvertFromInvariantString(value));
                }
                catch
                {
                }
            }
            if (value.StartsWith("hsl(", StringComparison.InvariantCultureIgnoreCase) && value.EndsWith(")"))
            {
                try
                {
                    return ParseHslBrush(value);
                }
                catch
                {
                }
            }
            // Short hex form is expanded digit by digit. Example: "#abc" becomes "#aabbcc".
            if (value.Length == 4 && value[0] == '#')
            {
                value = string.Format("#{0}{0}{1}{1}{2}{2}", value[1], value[2], value[3]);
            }
            // Everything else, named colors and hex included, goes to ColorConverter with
            // invariant culture.
            try
            {
                return new SolidBrush((Color)colorConverter.ConvertFromInvariantString(value));
            }
            catch
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up a CSS cursor word case-insensitively and returns null for any unknown word. Both
    /// "hand" and "pointer" give the hand cursor.
    /// </summary>
    public static Cursor GetCursor(string value)
    {
        return cursorNames[value] as Cursor;
    }

    /// <summary>
    /// Returns -1 when the text cannot be parsed. The -1 is also the base passed to ToPixels, which
    /// makes CssUnit.f values return -1.
    /// </summary>
    public static int ParsePixels(string value)
    {
        return ParsePixelsOrDefault(value, -1);
    }

    /// <summary>
    /// Null, empty and "auto" return defaultValue. Only the text before the first space is parsed,
    /// so "10px solid" reads "10px". Any exception from CssLength.e or the conversion also returns
    /// defaultValue.
    /// </summary>
    public static int ParsePixelsOrDefault(string value, int defaultValue)
    {
        if (value != null && value.Length > 0 && value != "auto")
        {
            int space = value.IndexOf(' ');
            if (space > 0)
            {
                value = value.Substring(0, space);
            }
            try
            {
                return ToPixels(CssLength.e(value, CultureInfo.InvariantCulture), defaultValue);
            }
            catch
            {
            }
        }
        return defaultValue;
    }

    /// <summary>
    /// Trims at the first space like ParsePixelsOrDefault. Returns -1 for null, empty or
    /// unparseable text, and ApplyProperties treats -1 as no size.
    /// </summary>
    public static float ParsePointSize(string value, float baseSize)
    {
        if (value != null && value.Length > 0)
        {
            try
            {
                int space = value.IndexOf(' ');
                if (space > 0)
                {
                    value = value.Substring(0, space);
                }
                return ToPoints(CssLength.e(value, CultureInfo.InvariantCulture), baseSize);
            }
            catch
            {
            }
        }
        return -1f;
    }

    /// <summary>
    /// Each unit branch scales length.h by a fixed factor. CssUnit.f takes length.h hundredths of
    /// baseSize: 150 with base 10 gives 15. An unlisted unit returns length.h unchanged.
    /// </summary>
    private static float ToPoints(CssLength length, float baseSize)
    {
        switch (length.g)
        {
            case CssUnit.i:
                return (float)length.h;
            case CssUnit.d:
                return (float)(length.h * 72.0);
            case CssUnit.a:
                return (float)(length.h * 72.0 / 2.5399999618530273);
            case CssUnit.e:
                return (float)(length.h * 72.0 / 25.399999618530273);
            case CssUnit.g:
                return (float)(length.h * 72.0 / 12.0);
            case CssUnit.b:
                return (float)(length.h * 10.0);
            case CssUnit.c:
                return (float)(length.h * 10.0);
            case CssUnit.h:
                return (float)(length.h * 72.0 / 96.0);
            case CssUnit.f:
                return (float)(length.h * baseSize / 100.0);
            default:
                return (float)length.h;
        }
    }

    /// <summary>
    /// CssUnit.h returns the number truncated. CssUnit.f with a base of -1 returns -1. Every other
    /// unit, and CssUnit.f with a real base, is converted through ToPoints.
    /// </summary>
    private static int ToPixels(CssLength length, int basePixels)
    {
        switch (length.g)
        {
            case CssUnit.h:
                return (int)length.h;
            case CssUnit.f:
                {
                    if (basePixels == -1)
                    {
                        return basePixels;
                    }
                    break;
                }
        }
        // The base is scaled by 72/96 going into ToPoints and the result by 96/72 coming out.
        // Adding 0.5 before truncation rounds halves up for non-negative results. Example:
        // CssUnit.f 50 with base 200 gives 75 points, which is back to 100.
        return (int)(ToPoints(length, basePixels * 72f / 96f) * 96f / 72f + 0.5f);
    }

    /// <summary>
    /// Sets or clears one style bit. The same Font instance is returned when the bit is already in
    /// the requested state, so no new Font is made in that case.
    /// </summary>
    private static Font SetFontStyle(Font font, FontStyle style, bool on)
    {
        FontStyle newStyle = (FontStyle)(on ? (int)(font.Style | style) : (int)font.Style & ~(int)style);
        if (newStyle == font.Style)
        {
            return font;
        }
        return new Font(font, newStyle);
    }

    /// <summary>
    /// Unequal lengths return false before the comparison runs. The comparison ignores case and
    /// uses the current culture.
    /// </summary>
    private static bool EqualsIgnoreCase(string value, string other)
    {
        if (value.Length != other.Length)
        {
            return false;
        }
        return string.Compare(value, other, true) == 0;
    }
}
