/*
 * Groups the fixed strings and a few numbers shared by the HTML and CSS editing code: style sheet
 * rules, CSS property and keyword names, link targets, marker attribute names, clipboard format
 * and file filter names, command names, and labels read from StringResources. Each group is a
 * nested class of public fields, used as EditorConstants.Group.Field. Only CssPropertyNames does
 * work at load time: its static constructor fills a list and a hashtable from its property names.
 * Const fields are fixed at compile time, static readonly ones are set once when their nested
 * class is first used, and plain static fields can still be reassigned at run time.
 */
namespace C1.Win.NormeRel.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing.Text;
    using C1.Win.Util;

    internal class EditorConstants
    {
        /// <summary>
        /// Both values are const, so the compiler copies them into every place that uses them.
        /// </summary>
        internal class DocumentStrings
        {
            public const string ProductName = "VelteNor Editor";
            public const string DocumentTitleKey = "Document Title";
        }

        /// <summary>
        /// HyperlinkStyle, TableCellBorderStyle and IframeStyle are complete rules with selectors.
        /// TableCellLayoutStyle is only a declaration list, with no selector and no braces. It fits
        /// into a style attribute or a rule body, but not into a style sheet on its own.
        /// </summary>
        internal class EditorCssRules
        {
            /// <summary>
            /// Built once, when EditorCssRules is first used, by joining the namespace prefix, an
            /// escaped colon and the tag name. In a CSS selector a bare colon would start a
            /// pseudo-class. The backslash makes prefix:tag match as one element name, and the
            /// verbatim string keeps that backslash literal.
            /// </summary>
            public static string HyperlinkStyle = Presentation.Win.Xhtml.XhtmlConstants.XmlNamespaces.C1Prefix + @"\:" + Presentation.Win.Xhtml.XhtmlConstants.CustomTagNames.HyperlinkTag + " { color:#0070C0; text-decoration:underline; }";
            /// <summary>
            /// Gives td, th and caption the same 1pt solid silver border. It uses the separate
            /// width, color and style properties rather than the border shorthand.
            /// </summary>
            public static string TableCellBorderStyle = "td, th, caption {border-width:1pt; border-color:silver; border-style:solid;}";
            public static string TableCellLayoutStyle = "white-space:nowrap; width:100%; vertical-align:middle;";
            /// <summary>
            /// Draws a dashed gray 1pt border around every iframe.
            /// </summary>
            public static string IframeStyle = "iframe {border: 1pt dashed gray}";
        }

        /// <summary>
        /// A class name for markup. As a plain static field it could be reassigned, and markup
        /// written before that would keep the old name.
        /// </summary>
        internal class ContentEditableNames
        {
            public static string ContentEditableClass = "c1-contentEditable";
        }

        internal class SpecialOperationNames
        {
            public static string SpecialOperationClass = "c1-special-operation";
        }

        /// <summary>
        /// The four reserved target keywords of HTML links. _self opens in the same frame, _top in
        /// the whole window, _blank in a new browsing context and _parent in the parent frame.
        /// Const, so they can be used as switch case labels.
        /// </summary>
        internal class TargetNames
        {
            public const string SelfTarget = "_self";
            public const string TopTarget = "_top";
            public const string BlankTarget = "_blank";
            public const string ParentTarget = "_parent";
        }

        /// <summary>
        /// The attribute names come in pairs: a name and the same name ending in _inv. The color
        /// styles hold only a brace block with no selector, so a selector must be placed in front
        /// of them to form a rule.
        /// </summary>
        internal class EditorMarkers
        {
            public static string TagAttribute = "c1_tag";
            public static string TagInverseAttribute = "c1_tag_inv";
            public static string AttributeNameAttribute = "c1_attr_name";
            public static string AttributeNameInverseAttribute = "c1_attr_name_inv";
            public static string AttributeValueAttribute = "c1_attr_value";
            public static string AttributeValueInverseAttribute = "c1_attr_value_inv";
            public static string CommentAttribute = "c1_comment";
            public static string BlueStyle = "{color:blue}";
            public static string RedStyle = "{color:red}";
            public static string GreenStyle = "{color:green}";
            public static string RedHighlightStyle = "{color:red}";
            public static string DarkRedStyle = "{color:#990000}";
            public static string RedErrorStyle = "{color:red}";
            public static string GreenHighlightStyle = "{color:green}";
            /// <summary>
            /// A complete rule: a monospace body font, and zero top and bottom margins on p, so
            /// consecutive paragraphs sit with no gap between them.
            /// </summary>
            public static string BodyStyle = "body {font-family:Courier New, monospace;} p {margin-top:0; margin-bottom:0}";
        }

        /// <summary>
        /// Names of custom clipboard formats. A reader finds the data only under the exact string
        /// the writer used. Both sides should therefore refer to these fields rather than retype
        /// the text. The second name is the first followed by ' Text'.
        /// </summary>
        internal class ClipboardFormatNames
        {
            public const string HtmlFormatName = "C1 D2HML";
            public const string HtmlTextFormatName = "C1 D2HML Text";
        }

        internal class ControlChars
        {
            /// <summary>
            /// Code point 1, a const char usable in switch cases and char comparisons.
            /// </summary>
            public const char SeparatorChar = (char)1;
            /// <summary>
            /// 0x0A, the line feed character.
            /// </summary>
            public const char NewLineChar = (char)0xa;
        }

        internal class FileFilterNames
        {
            /// <summary>
            /// Only the pattern part of a file dialog filter. A Filter property string also needs a
            /// description and a bar before it, as in 'HTML|*.htm'.
            /// </summary>
            public const string HtmlFileFilter = "*.htm";
        }

        /// <summary>
        /// Hyphenated CSS property names, plus two tables derived from them that the static
        /// constructor fills. Besides CSS 2.1 names, the set includes names outside that level,
        /// such as behavior, filter, zoom, layout-grid and background-position-x.
        /// </summary>
        internal static class CssPropertyNames
        {
            /// <summary>
            /// Hyphen-free forms in registration order, for example 'backgroundcolor' for
            /// 'background-color'. A name registered twice would show up twice in this list.
            /// </summary>
            public static List<string> PropertyNameList = new List<string>();
            /// <summary>
            /// Maps each hyphenated name to its hyphen-free form. Hashtable keys use string
            /// equality, which is case-sensitive, so 'Background-Color' finds nothing. Values come
            /// back as object and need a cast to string.
            /// </summary>
            public static Hashtable PropertyNameMap = new Hashtable();

            /// <summary>
            /// These are public static fields and not readonly. Reassigning one after the type has
            /// loaded changes the field but not the list or map. Those were filled from the values
            /// present when the static constructor ran.
            /// </summary>
            public static string Background = "background";
            public static string BackgroundAttachment = "background-attachment";
            public static string BackgroundColor = "background-color";
            public static string BackgroundImage = "background-image";
            public static string BackgroundPosition = "background-position";
            public static string BackgroundPositionX = "background-position-x";
            public static string BackgroundPositionY = "background-position-y";
            public static string BackgroundRepeat = "background-repeat";
            public static string Behavior = "behavior";
            public static string Border = "border";
            public static string BorderBottom = "border-bottom";
            public static string BorderBottomColor = "border-bottom-color";
            public static string BorderBottomStyle = "border-bottom-style";
            public static string BorderBottomWidth = "border-bottom-width";
            public static string BorderCollapse = "border-collapse";
            public static string BorderColor = "border-color";
            public static string BorderLeft = "border-left";
            public static string BorderLeftColor = "border-left-color";
            public static string BorderLeftStyle = "border-left-style";
            public static string BorderLeftWidth = "border-left-width";
            public static string BorderRight = "border-right";
            public static string BorderRightColor = "border-right-color";
            public static string BorderRightStyle = "border-right-style";
            public static string BorderRightWidth = "border-right-width";
            public static string BorderStyle = "border-style";
            public static string BorderTop = "border-top";
            public static string BorderTopColor = "border-top-color";
            public static string BorderTopStyle = "border-top-style";
            public static string BorderTopWidth = "border-top-width";
            public static string BorderWidth = "border-width";
            public static string Bottom = "bottom";
            public static string Clear = "clear";
            public static string Clip = "clip";
            public static string Color = "color";
            public static string Cursor = "cursor";
            public static string Direction = "direction";
            public static string Display = "display";
            public static string Filter = "filter";
            public static string Font = "font";
            public static string FontFamily = "font-family";
            public static string FontSize = "font-size";
            public static string FontStyle = "font-style";
            public static string FontVariant = "font-variant";
            public static string FontWeight = "font-weight";
            public static string Height = "height";
            public static string LayoutFlow = "layout-flow";
            public static string LayoutGrid = "layout-grid";
            public static string LayoutGridChar = "layout-grid-char";
            public static string LayoutGridLine = "layout-grid-line";
            public static string LayoutGridMode = "layout-grid-mode";
            public static string LayoutGridType = "layout-grid-type";
            public static string Left = "left";
            public static string LetterSpacing = "letter-spacing";
            public static string LineBreak = "line-break";
            public static string LineHeight = "line-height";
            public static string ListStyle = "list-style";
            public static string ListStylePosition = "list-style-position";
            public static string ListStyleImage = "list-style-image";
            public static string ListStyleType = "list-style-type";
            public static string Margin = "margin";
            public static string MarginBottom = "margin-bottom";
            public static string MarginLeft = "margin-left";
            public static string MarginRight = "margin-right";
            public static string MarginTop = "margin-top";
            public static string MaxHeight = "max-height";
            public static string MaxWidth = "max-width";
            public static string MinHeight = "min-height";
            public static string MinWidth = "min-width";
            public static string Overflow = "overflow";
            public static string OverflowX = "overflow-x";
            public static string OverflowY = "overflow-y";
            public static string Padding = "padding";
            public static string PaddingBottom = "padding-bottom";
            public static string PaddingLeft = "padding-left";
            public static string PaddingRight = "padding-right";
            public static string PaddingTop = "padding-top";
            public static string PageBreakAfter = "page-break-after";
            public static string PageBreakBefore = "page-break-before";
            public static string Position = "position";
            public static string Right = "right";
            public static string Float = "float";
            public static string TextAlign = "text-align";
            public static string TextAlignLast = "text-align-last";
            public static string TextAutospace = "text-autospace";
            public static string TextDecoration = "text-decoration";
            public static string TextIndent = "text-indent";
            public static string TextJustify = "text-justify";
            public static string TextKashidaSpace = "text-kashida-space";
            public static string TextOverflow = "text-overflow";
            public static string TextTransform = "text-transform";
            public static string TextUnderlinePosition = "text-underline-position";
            public static string Top = "top";
            public static string UnicodeBidi = "unicode-bidi";
            public static string VerticalAlign = "vertical-align";
            public static string Visibility = "visibility";
            public static string WhiteSpace = "white-space";
            public static string Width = "width";
            public static string WordBreak = "word-break";
            public static string WordSpacing = "word-spacing";
            public static string WordWrap = "word-wrap";
            public static string WritingMode = "writing-mode";
            public static string ZIndex = "z-index";
            public static string Zoom = "zoom";
            /// <summary>
            /// Strips every hyphen: 'border-top-width' becomes 'bordertopwidth'. The list gets the
            /// stripped key. The indexer set on the map adds or overwrites the entry for the
            /// original name, so a repeated name never throws.
            /// </summary>
            private static void Register(string property)
            {
                string key = property.Replace("-", "");
                PropertyNameList.Add(key);
                PropertyNameMap[property] = key;
            }
            /// <summary>
            /// An explicit static constructor runs once, on first access to any member of this
            /// class. Field initializers, including both collections, run before this body, so
            /// Register can use them. The calls follow the declaration order above, and that sets
            /// the order of PropertyNameList.
            /// </summary>
            static CssPropertyNames()
            {
                Register(Background);
                Register(BackgroundAttachment);
                Register(BackgroundColor);
                Register(BackgroundImage);
                Register(BackgroundPosition);
                Register(BackgroundPositionX);
                Register(BackgroundPositionY);
                Register(BackgroundRepeat);
                Register(Behavior);
                Register(Border);
                Register(BorderBottom);
                Register(BorderBottomColor);
                Register(BorderBottomStyle);
                Register(BorderBottomWidth);
                Register(BorderCollapse);
                Register(BorderColor);
                Register(BorderLeft);
                Register(BorderLeftColor);
                Register(BorderLeftStyle);
                Register(BorderLeftWidth);
                Register(BorderRight);
                Register(BorderRightColor);
                Register(BorderRightStyle);
                Register(BorderRightWidth);
                Register(BorderStyle);
                Register(BorderTop);
                Register(BorderTopColor);
                Register(BorderTopStyle);
                Register(BorderTopWidth);
                Register(BorderWidth);
                Register(Bottom);
                Register(Clear);
                Register(Clip);
                Register(Color);
                Register(Cursor);
                Register(Direction);
                Register(Display);
                Register(Filter);
                Register(Font);
                Register(FontFamily);
                Register(FontSize);
                Register(FontStyle);
                Register(FontVariant);
                Register(FontWeight);
                Register(Height);
                Register(LayoutFlow);
                Register(LayoutGrid);
                Register(LayoutGridChar);
                Register(LayoutGridLine);
                Register(LayoutGridMode);
                Register(LayoutGridType);
                Register(Left);
                Register(LetterSpacing);
                Register(LineBreak);
                Register(LineHeight);
                Register(ListStyle);
                Register(ListStylePosition);
                Register(ListStyleImage);
                Register(ListStyleType);
                Register(Margin);
                Register(MarginBottom);
                Register(MarginLeft);
                Register(MarginRight);
                Register(MarginTop);
                Register(MaxHeight);
                Register(MaxWidth);
                Register(MinHeight);
                Register(MinWidth);
                Register(Overflow);
                Register(OverflowX);
                Register(OverflowY);
                Register(Padding);
                Register(PaddingBottom);
                Register(PaddingLeft);
                Register(PaddingRight);
                Register(PaddingTop);
                Register(PageBreakAfter);
                Register(PageBreakBefore);
                Register(Position);
                Register(Right);
                Register(Float);
                Register(TextAlign);
                Register(TextAlignLast);
                Register(TextAutospace);
                Register(TextDecoration);
                Register(TextIndent);
                Register(TextJustify);
                Register(TextKashidaSpace);
                Register(TextOverflow);
                Register(TextTransform);
                Register(TextUnderlinePosition);
                Register(Top);
                Register(UnicodeBidi);
                Register(VerticalAlign);
                Register(Visibility);
                Register(WhiteSpace);
                Register(Width);
                Register(WordBreak);
                Register(WordSpacing);
                Register(WordWrap);
                Register(WritingMode);
                Register(ZIndex);
                Register(Zoom);
            }
        }

        /// <summary>
        /// Literal CSS values in lowercase. The point sizes already carry their 'pt' unit, so they
        /// go into CSS text as they are, with no unit appended.
        /// </summary>
        internal static class CssKeywordValues
        {
            public static readonly string NoneValue = "none";
            public static readonly string NormalValue = "normal";
            public static readonly string BoldValue = "bold";
            public static readonly string ItalicValue = "italic";
            public static readonly string RunInValue = "run-in";
            public static readonly string OverlineValue = "overline";
            public static readonly string LineThroughValue = "line-through";
            public static readonly string UnderlineValue = "underline";
            public static readonly string SeparateValue = "separate";
            public static readonly string CollapseValue = "collapse";
            public static readonly string SolidValue = "solid";
            public static readonly string OnePt = "1pt";
            public static readonly string EightPt = "8pt";
            public static readonly string TenPt = "10pt";
            public static readonly string TwelvePt = "12pt";
            public static readonly string FourteenPt = "14pt";
            public static readonly string EighteenPt = "18pt";
            public static readonly string TwentyFourPt = "24pt";
            public static readonly string ThirtySixPt = "36pt";
            public static readonly string BlackValue = "black";
        }

        /// <summary>
        /// Pascal-case names, unlike the lowercase CSS values above. Bold, Italic, Underline and
        /// Strikeout are spelled like System.Drawing.FontStyle members. Overline, Hidden, ForeColor
        /// and FontName have no such member.
        /// </summary>
        internal static class FontAttributeNames
        {
            public static readonly string OverlineAttribute = "Overline";
            public static readonly string UnderlineAttribute = "Underline";
            public static readonly string StrikeoutAttribute = "Strikeout";
            public static readonly string BoldAttribute = "Bold";
            public static readonly string ItalicAttribute = "Italic";
            public static readonly string HiddenAttribute = "Hidden";
            public static readonly string ForeColorAttribute = "ForeColor";
            public static readonly string FontNameAttribute = "FontName";
        }

        /// <summary>
        /// Display labels read from StringResources sit beside the four CSS text-transform
        /// keywords. Both sets have four entries, but nothing in these classes links a label to a
        /// keyword by position.
        /// </summary>
        internal static class TextTransformStrings
        {
            internal static class ResourceValueSet
            {
                /// <summary>
                /// Static readonly fields read StringResources once, when ResourceValueSet is first
                /// used. Later changes in what StringResources returns are not seen here.
                /// </summary>
                public static readonly string PrimaryValue = StringResources.cy;
                public static readonly string SecondaryValue = StringResources.cz;
                public static readonly string TertiaryValue = StringResources.c0;
                public static readonly string QuaternaryValue = StringResources.c1;
            }

            internal static class TextTransformValues
            {
                /// <summary>
                /// These must stay lowercase CSS keywords. They are the values the text-transform
                /// property accepts.
                /// </summary>
                public static readonly string NoneTransform = "none";
                public static readonly string CapitalizeTransform = "capitalize";
                public static readonly string LowercaseTransform = "lowercase";
                public static readonly string UppercaseTransform = "uppercase";
            }
        }

        internal static class BackgroundStrings
        {
            /// <summary>
            /// Four labels read from StringResources when this nested class is first used.
            /// </summary>
            internal static class BackgroundPositionStrings
            {
                public static readonly string FirstPosition = StringResources.c2;
                public static readonly string SecondPosition = StringResources.c3;
                public static readonly string ThirdPosition = StringResources.c4;
                public static readonly string FourthPosition = StringResources.c5;
            }

            /// <summary>
            /// The four CSS background-repeat keywords. repeat-x tiles only horizontally, repeat-y
            /// only vertically, and no-repeat draws the image once.
            /// </summary>
            internal static class BackgroundRepeatValues
            {
                public static readonly string RepeatValue = "repeat";
                public static readonly string RepeatXValue = "repeat-x";
                public static readonly string RepeatYValue = "repeat-y";
                public static readonly string NoRepeatValue = "no-repeat";
            }
        }

        internal static class AlignmentStrings
        {
            /// <summary>
            /// Seven labels, each read once from its own StringResources entry when CellTextStrings
            /// is first used.
            /// </summary>
            internal static class CellTextStrings
            {
                public static readonly string HeaderText = StringResources.a;
                public static readonly string FooterText = StringResources.b;
                public static readonly string CaptionText = StringResources.c;
                public static readonly string SummaryText = StringResources.d;
                public static readonly string LabelText = StringResources.e;
                public static readonly string HintText = StringResources.f;
                public static readonly string TooltipText = StringResources.g;
            }

            /// <summary>
            /// Seven strings in alphabetical order. Only top, middle and bottom are CSS
            /// vertical-align keywords. Left, center and right name horizontal positions, and
            /// default is no CSS keyword.
            /// </summary>
            internal static class VerticalAlignValues
            {
                public static readonly string BottomAlign = "bottom";
                public static readonly string CenterAlign = "center";
                public static readonly string DefaultAlign = "default";
                public static readonly string LeftAlign = "left";
                public static readonly string MiddleAlign = "middle";
                public static readonly string RightAlign = "right";
                public static readonly string TopAlign = "top";
            }
        }

        internal static class BorderStrings
        {
            /// <summary>
            /// Ten labels, the same count as the style values below. Nothing here pairs them by
            /// position.
            /// </summary>
            internal static class BorderLabelStrings
            {
                public static readonly string BorderLabelOne = StringResources.c6;
                public static readonly string BorderLabelTwo = StringResources.c7;
                public static readonly string BorderLabelThree = StringResources.c8;
                public static readonly string BorderLabelFour = StringResources.c9;
                public static readonly string BorderLabelFive = StringResources.da;
                public static readonly string BorderLabelSix = StringResources.db;
                public static readonly string BorderLabelSeven = StringResources.dc;
                public static readonly string BorderLabelEight = StringResources.dd;
                public static readonly string BorderLabelNine = StringResources.de;
                public static readonly string BorderLabelTen = StringResources.df;
            }

            /// <summary>
            /// The ten CSS border-style keywords: none first, then the rest in alphabetical order.
            /// Hidden differs from none only when table border conflicts are resolved.
            /// </summary>
            internal static class BorderStyleValues
            {
                public static readonly string NoneBorder = "none";
                public static readonly string DashedBorder = "dashed";
                public static readonly string DottedBorder = "dotted";
                public static readonly string DoubleBorder = "double";
                public static readonly string GrooveBorder = "groove";
                public static readonly string HiddenBorder = "hidden";
                public static readonly string InsetBorder = "inset";
                public static readonly string OutsetBorder = "outset";
                public static readonly string RidgeBorder = "ridge";
                public static readonly string SolidBorder = "solid";
            }
        }

        internal static class BorderWidthStrings
        {
            internal static class BorderWidthLabels
            {
                public static readonly string FirstWidthLabel = StringResources.dg;
                public static readonly string SecondWidthLabel = StringResources.dh;
                public static readonly string ThirdWidthLabel = StringResources.di;
            }

            /// <summary>
            /// The three CSS width keywords. CSS fixes only their order, thin no wider than medium
            /// and medium no wider than thick, and leaves the pixel sizes to the renderer.
            /// </summary>
            internal static class BorderWidthValues
            {
                public static readonly string ThinWidth = "thin";
                public static readonly string MediumWidth = "medium";
                public static readonly string ThickWidth = "thick";
            }
        }

        internal static class TextAlignStrings
        {
            internal static class TextAlignLabels
            {
                public static readonly string FirstAlignLabel = StringResources.dj;
                public static readonly string SecondAlignLabel = StringResources.dk;
                public static readonly string ThirdAlignLabel = StringResources.dl;
                public static readonly string FourthAlignLabel = StringResources.dm;
            }

            /// <summary>
            /// The four CSS text-align keywords, beside four labels. Their listing order differs
            /// from that of any label set.
            /// </summary>
            internal static class TextAlignValues
            {
                public static readonly string CenterText = "center";
                public static readonly string JustifyText = "justify";
                public static readonly string RightText = "right";
                public static readonly string LeftText = "left";
            }
        }

        internal static class PositionStrings
        {
            internal static class PositionLabels
            {
                public static readonly string FirstPositionLabel = StringResources.dn;
                /// <summary>
                /// The @ lets the member name do be used, since do is a C# keyword.
                /// </summary>
                public static readonly string SecondPositionLabel = StringResources.@do;
                public static readonly string ThirdPositionLabel = StringResources.dp;
                public static readonly string FourthPositionLabel = StringResources.dq;
                public static readonly string FifthPositionLabel = StringResources.dr;
            }

            /// <summary>
            /// Absolute, fixed, relative and static are keywords of the CSS position property. Auto
            /// is listed with them.
            /// </summary>
            internal static class PositionValues
            {
                public static readonly string AbsolutePosition = "absolute";
                public static readonly string FixedPosition = "fixed";
                public static readonly string RelativePosition = "relative";
                public static readonly string StaticPosition = "static";
                public static readonly string AutoPosition = "auto";
            }
        }

        internal static class FontStyleStrings
        {
            internal static class FontStyleLabels
            {
                public static readonly string FontStyleLabel = StringResources.ds;
            }

            /// <summary>
            /// Normal is the initial CSS value of font-style, so writing it resets an inherited
            /// italic.
            /// </summary>
            internal static class FontStyleValues
            {
                public static readonly string NormalFontStyle = "normal";
            }
        }

        internal static class FontWeightStrings
        {
            internal static class FontWeightLabels
            {
                public static readonly string FontWeightLabel = StringResources.dt;
            }

            /// <summary>
            /// Normal is the initial CSS value of font-weight, so writing it resets an inherited
            /// bold.
            /// </summary>
            internal static class FontWeightValues
            {
                public static readonly string NormalFontWeight = "normal";
            }
        }

        internal static class ToolbarStrings
        {
            /// <summary>
            /// Nine labels, each captured once from StringResources when ToolbarStrings is first
            /// used.
            /// </summary>
            public static readonly string FirstLabel = StringResources.cd;
            public static readonly string SecondLabel = StringResources.ce;
            public static readonly string ThirdLabel = StringResources.cf;
            public static readonly string FourthLabel = StringResources.cg;
            public static readonly string FifthLabel = StringResources.ch;
            public static readonly string SixthLabel = StringResources.ci;
            public static readonly string SeventhLabel = StringResources.cj;
            public static readonly string EighthLabel = StringResources.ck;
            public static readonly string NinthLabel = StringResources.cl;
        }

        internal static class MessageStrings
        {
            /// <summary>
            /// Three messages, fixed once when MessageStrings is first used.
            /// </summary>
            public static readonly string FirstMessage = StringResources.cm;
            public static readonly string SecondMessage = StringResources.cn;
            public static readonly string ThirdMessage = StringResources.co;
        }

        internal class HeaderStrings
        {
            public static readonly string FirstHeader = StringResources.cp;
            public static readonly string SecondHeader = StringResources.cq;
            /// <summary>
            /// HTML has six heading elements, h1 to h6. A loop from 1 to MaxHeaderLevel inclusive
            /// covers all of them. Static readonly rather than const, so it is read at run time.
            /// </summary>
            public static readonly int MaxHeaderLevel = 6;
        }

        /// <summary>
        /// Each command string is its field name without the Command suffix, for example
        /// CopyCommand holds 'Copy'. The Separator entries hold their own field name,
        /// 'ListSeparator' and so on. All are plain static fields, so they can be compared with
        /// ordinary string equality.
        /// </summary>
        internal class CommandNames
        {
            public static string CopyCommand = "Copy";
            public static string CutCommand = "Cut";
            public static string PasteCommand = "Paste";
            public static string ClearFormattingCommand = "ClearFormatting";
            public static string BookmarkPropertiesCommand = "BookmarkProperties";
            public static string FlashMoviePropertiesCommand = "FlashMovieProperties";
            public static string FormattingCommand = "Formatting";
            public static string HyperlinkCommand = "Hyperlink";
            public static string PicturePropertiesCommand = "PictureProperties";
            public static string RestartNumberingCommand = "RestartNumbering";
            public static string ContinueNumberingCommand = "ContinueNumbering";
            public static string InsertCommand = "Insert";
            public static string InsertColumnAfterCommand = "InsertColumnAfter";
            public static string InsertColumnBeforeCommand = "InsertColumnBefore";
            public static string InsertRowBelowCommand = "InsertRowBelow";
            public static string InsertRowAboveCommand = "InsertRowAbove";
            public static string DeleteCommand = "Delete";
            public static string DeleteColumnsCommand = "DeleteColumns";
            public static string DeleteRowsCommand = "DeleteRows";
            public static string DeleteTableCommand = "DeleteTable";
            public static string MergeCellsCommand = "MergeCells";
            public static string SplitCellsCommand = "SplitCells";
            public static string TablePropertiesCommand = "TableProperties";
            public static string RowPropertiesCommand = "RowProperties";
            public static string CellPropertiesCommand = "CellProperties";
            public static string ColumnPropertiesCommand = "ColumnProperties";
            public static string ListSeparator = "ListSeparator";
            public static string FormattingSeparator = "FormattingSeparator";
            public static string InsertSeparator = "InsertSeparator";
            public static string ObjectSeparator = "ObjectSeparator";
            public static string MergeSeparator = "MergeSeparator";
            public static string PropertiesSeparator = "PropertiesSeparator";
            public static string AddCommentCommand = "AddComment";
            public static string EditCommentCommand = "EditComment";
            public static string ReplyCommentCommand = "ReplyComment";
            public static string RemoveCommentCommand = "RemoveComment";
        }
    }
}
