/*
 * Holds the fixed strings the editor shares: CSS rule text that is put into documents, CSS
 * property names and keyword values, custom attribute and tag markers, context menu item keys, and
 * pairs of localized display text with the CSS value each one stands for. Nearly everything is a
 * field of a nested class under Const, which extends the Xhtml Const and uses that base's
 * Namespaces and CustomTags members to build one style rule. The only code that runs here is the
 * static constructor of HTMLStyleAttributes. It fills that class's property-name fields and then
 * derives a hyphen-free list and a lookup table from them. Display strings come from
 * StringResources and are read once, when their class is first touched. Their Value siblings hold
 * the literal CSS keywords under the same member names, so a Display member and its Value member
 * form a pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace C1.Win.NormeRel.Internal
{
  /// <summary>
  /// Members fall into three kinds, and the difference matters when editing them. A const is a
  /// compile-time value copied into every place that uses it, so a change reaches other assemblies
  /// only after they are rebuilt. A plain static string is a field read at run time. A static
  /// readonly field is also read at run time, but it cannot be reassigned after its class has been
  /// initialized.
  /// </summary>
  internal class Const : C1.Win.Xhtml.Const
  {
    #region Common Constants

    internal class Common
    {
      /// <summary>
      /// Both members are consts, so their text is compiled into each caller instead of being
      /// looked up at run time.
      /// </summary>
      public const string ApplicationName      = "VelteNor Editor";
      public const string DefaultDocumentTitle = "Document Title";
    }

    #endregion

    #region Style-Related Constants

    internal class Styles
    {
      /// <summary>
      /// Builds a complete CSS rule for the custom hyperlink element. The verbatim @"\:" puts a
      /// backslash before the colon, and CSS needs that escape to match a prefixed tag name. With a
      /// prefix P and a tag T, the selector reads P\:T, which matches elements written as
      /// &lt;P:T&gt;. The rule colors matching text #0070C0 and underlines it. The value is
      /// computed once, when Styles is first used, from the two base-class constants.
      /// </summary>
      public static string CustomHyperlinkStyle =
        C1.Win.Xhtml.Const.Namespaces.C1Prefix + @"\:" + C1.Win.Xhtml.Const.CustomTags.C1Hyperlink +
        " { color:#0070C0; text-decoration:underline; }";

      /// <summary>
      /// One rule applies to td, th and caption alike. It gives each of them a 1pt silver solid
      /// border. Width, color and style are set as three separate declarations, not with the border
      /// shorthand.
      /// </summary>
      public static string TableBordersStyle =
          "td, th, caption {border-width:1pt; border-color:silver; border-style:solid;}";

      /// <summary>
      /// Contains declarations only, with no selector or braces. It has to be appended inside an
      /// existing declaration block, where it keeps the preview on one line, stretches it to full
      /// width and centers it vertically.
      /// </summary>
      public static string AdditionalSingleLineStylePreviewProperties = "white-space:nowrap; width:100%; vertical-align:middle;";

      /// <summary>
      /// A complete rule that uses the border shorthand, so every iframe gets a dashed gray 1pt
      /// outline.
      /// </summary>
      public static string IframeBordersStyle = "iframe {border: 1pt dashed gray}";
    }

    #endregion

    #region Custom Attribute Constants

    internal class CustomAttributes
    {
      public static string C1ContentEditable = "c1-contentEditable";
    }

    #endregion

    #region MSHTMLSpecialActions Constants

    internal class MSHTMLSpecialActions
    {
      public static string Action = "c1-special-operation";
    }

    #endregion

    #region HyperlinkTargets Constants

    internal class HyperlinkTargets
    {
      /// <summary>
      /// These are the standard HTML target keywords. "_self" opens the link in the same frame,
      /// "_top" replaces the whole window including any frames, "_blank" opens a new window, and
      /// "_parent" loads into the frame that contains the current one.
      /// </summary>
      public const string TargetSameFrame  = "_self";
      public const string TargetWholePage  = "_top";
      public const string TargetNewWindow  = "_blank";
      public const string TargetParentFrame  = "_parent";
    }

    #endregion

    #region SourceHighlightingSchema Constants

    internal class SourceHighlightingSchema
    {
      /// <summary>
      /// The class names come in valid/invalid pairs for tags, attribute names and attribute
      /// values, plus one class for comments. Each name is meant to be paired with the matching
      /// *Style member below.
      /// </summary>
      public static string ValidTagClass        = "c1_tag";
      public static string InvalidTagClass      = "c1_tag_inv";
      public static string ValidAttrNameClass   = "c1_attr_name";
      public static string InvalidAttrNameClass = "c1_attr_name_inv";
      public static string ValidAttrValueClass  = "c1_attr_value";
      public static string InvalidAttrValueClass= "c1_attr_value_inv";
      public static string CommentClass         = "c1_comment";

      /// <summary>
      /// Each style is only a declaration block, with no selector. To form a rule, a selector must
      /// be put in front of it. For example, "." + ValidTagClass + ValidTagStyle gives
      /// ".c1_tag{color:blue}". All three invalid styles are the same red, so invalid tags,
      /// attribute names and attribute values look alike. Comments share their green with valid
      /// attribute names.
      /// </summary>
      public static string ValidTagStyle        = "{color:blue}";
      public static string InvalidTagStyle      = "{color:red}";
      public static string ValidAttrNameStyle   = "{color:green}";
      public static string InvalidAttrNameStyle = "{color:red}";
      public static string ValidAttrValueStyle  = "{color:#990000}";
      public static string InvalidAttrValueStyle= "{color:red}";
      public static string CommentStyle         = "{color:green}";
      /// <summary>
      /// Unlike the entries above, this holds two complete rules. The body gets Courier New with a
      /// generic monospace fallback. Paragraph top and bottom margins are set to zero, so
      /// consecutive p elements stack with no gap between them.
      /// </summary>
      public static string TextStyle            = "body {font-family:Courier New, monospace;} " +
                                                    "p {margin-top:0; margin-bottom:0}";
    }

    #endregion

    #region DataFormats Constants

    internal class DataFormats
    {
      /// <summary>
      /// Both are consts, so their text is fixed in every assembly compiled against them. The two
      /// names differ only by the trailing " Text".
      /// </summary>
      public const string D2HML     = "C1 D2HML";
      public const string D2HMLText = "C1 D2HML Text";
    }

    #endregion

    #region TextReplacers Constants

    internal class TextReplacers
    {
      /// <summary>
      /// Single characters rather than strings. PictureOrObject is U+0001, a control character, and
      /// Break is a line feed.
      /// </summary>
      public const char PictureOrObject = '\u0001';
      public const char Break           = '\n';
    }

    #endregion

    #region FileFilters Constants

    internal class FileFilters
    {
      public const string HTM  = "*.htm";
    }

    #endregion

    #region HTML Styles Constants

    /// <summary>
    /// A static class, so its static constructor runs once, before the first access to any member.
    /// The field initializers for Names and NamesByHTMLName run before the constructor body, which
    /// is why both collections already exist when Add is called.
    /// </summary>
    internal static class HTMLStyleAttributes
    {
      /// <summary>
      /// Receives each property name with its hyphens removed, in the order of the Add calls. The
      /// names stay lower case. For example, "background-color" is stored as "backgroundcolor", not
      /// "BackgroundColor".
      /// </summary>
      public static List<string> Names = new List<string>();
      /// <summary>
      /// Maps each hyphenated CSS name to its hyphen-free form. A Hashtable built without a
      /// comparer matches string keys case-sensitively, so "Background-Color" finds nothing. A
      /// missing key returns null rather than throwing.
      /// </summary>
      public static Hashtable    NamesByHTMLName = new Hashtable();

      /// <summary>
      /// These fields are not readonly and not initialized where they are declared. They stay null
      /// until the static constructor assigns them, and since it runs before any member is read,
      /// callers only ever see the assigned values.
      /// </summary>
      public static string  Background;
      public static string  BackgroundAttachment;
      public static string  BackgroundColor;
      public static string  BackgroundImage;
      public static string  BackgroundPosition;
      public static string  BackgroundPositionX;
      public static string  BackgroundPositionY;
      public static string  BackgroundRepeat;
      public static string  Behavior;
      public static string  Border;
      public static string  BorderBottom;
      public static string  BorderBottomColor;
      public static string  BorderBottomStyle;
      public static string  BorderBottomWidth;
      public static string  BorderCollapse;
      public static string  BorderColor;
      public static string  BorderLeft;
      public static string  BorderLeftColor;
      public static string  BorderLeftStyle;
      public static string  BorderLeftWidth;
      public static string  BorderRight;
      public static string  BorderRightColor;
      public static string  BorderRightStyle;
      public static string  BorderRightWidth;
      public static string  BorderStyle;
      public static string  BorderTop;
      public static string  BorderTopColor;
      public static string  BorderTopStyle;
      public static string  BorderTopWidth;
      public static string  BorderWidth;
      public static string  Bottom;
      public static string  Clear;
      public static string  Clip;
      public static string  Color;
      public static string  Cursor;
      public static string  Direction;
      public static string  Display;
      public static string  Filter;
      public static string  Font;
      public static string  FontFamily;
      public static string  FontSize;
      public static string  FontStyle;
      public static string  FontVariant;
      public static string  FontWeight;
      public static string  Height;
      public static string  LayoutFlow;
      public static string  LayoutGrid;
      public static string  LayoutGridChar;
      public static string  LayoutGridLine;
      public static string  LayoutGridMode;
      public static string  LayoutGridType;
      public static string  Left;
      public static string  LetterSpacing;
      public static string  LineBreak;
      public static string  LineHeight;
      public static string  ListStyle;
      public static string  ListStylePosition;
      public static string  ListStyleImage;
      public static string  ListStyleType;
      public static string  Margin;
      public static string  MarginBottom;
      public static string  MarginLeft;
      public static string  MarginRight;
      public static string  MarginTop;
      public static string  MaxHeight;
      public static string  MaxWidth;
      public static string  MinHeight;
      public static string  MinWidth;
      public static string  Overflow;
      public static string  OverflowX;
      public static string  OverflowY;
      public static string  Padding;
      public static string  PaddingBottom;
      public static string  PaddingLeft;
      public static string  PaddingRight;
      public static string  PaddingTop;
      public static string  PageBreakAfter;
      public static string  PageBreakBefore;
      public static string  Position;
      public static string  Right;
      public static string  Float;
      public static string  TextAlign;
      public static string  TextAlignLast;
      public static string  TextAutospace;
      public static string  TextDecoration;
      public static string  TextIndent;
      public static string  TextJustify;
      public static string  TextKashidaSpace;
      public static string  TextOverflow;
      public static string  TextTransform;
      public static string  TextUnderlinePosition;
      public static string  Top;
      public static string  UnicodeBidi;
      public static string  VerticalAlign;
      public static string  Visibility;
      public static string  WhiteSpace;
      public static string  Width;
      public static string  WordBreak;
      public static string  WordSpacing;
      public static string  WordWrap;
      public static string  WritingMode;
      public static string  ZIndex;
      public static string  Zoom;

      /// <summary>
      /// Every field is assigned before any Add call. The order matters: Add calls value.Replace,
      /// so passing a field that has not been assigned yet would throw a NullReferenceException
      /// inside the type initializer. That would make the whole class unusable.
      /// </summary>
      static HTMLStyleAttributes()
      {
        Background             = "background";
        BackgroundAttachment   = "background-attachment";
        BackgroundColor        = "background-color";
        BackgroundImage        = "background-image";
        BackgroundPosition     = "background-position";
        BackgroundPositionX    = "background-position-x";
        BackgroundPositionY    = "background-position-y";
        BackgroundRepeat       = "background-repeat";
        Behavior               = "behavior";
        Border                 = "border";
        BorderBottom           = "border-bottom";
        BorderBottomColor      = "border-bottom-color";
        BorderBottomStyle      = "border-bottom-style";
        BorderBottomWidth      = "border-bottom-width";
        BorderCollapse         = "border-collapse";
        BorderColor            = "border-color";
        BorderLeft             = "border-left";
        BorderLeftColor        = "border-left-color";
        BorderLeftStyle        = "border-left-style";
        BorderLeftWidth        = "border-left-width";
        BorderRight            = "border-right";
        BorderRightColor       = "border-right-color";
        BorderRightStyle       = "border-right-style";
        BorderRightWidth       = "border-right-width";
        BorderStyle            = "border-style";
        BorderTop              = "border-top";
        BorderTopColor         = "border-top-color";
        BorderTopStyle         = "border-top-style";
        BorderTopWidth         = "border-top-width";
        BorderWidth            = "border-width";
        Bottom                 = "bottom";
        Clear                  = "clear";
        Clip                   = "clip";
        Color                  = "color";
        Cursor                 = "cursor";
        Direction              = "direction";
        Display                = "display";
        Filter                 = "filter";
        Font                   = "font";
        FontFamily             = "font-family";
        FontSize               = "font-size";
        FontStyle              = "font-style";
        FontVariant            = "font-variant";
        FontWeight             = "font-weight";
        Height                 = "height";
        LayoutFlow             = "layout-flow";
        LayoutGrid             = "layout-grid";
        LayoutGridChar         = "layout-grid-char";
        LayoutGridLine         = "layout-grid-line";
        LayoutGridMode         = "layout-grid-mode";
        LayoutGridType         = "layout-grid-type";
        Left                   = "left";
        LetterSpacing          = "letter-spacing";
        LineBreak              = "line-break";
        LineHeight             = "line-height";
        ListStyle              = "list-style";
        ListStylePosition      = "list-style-position";
        ListStyleImage         = "list-style-image";
        ListStyleType          = "list-style-type";
        Margin                 = "margin";
        MarginBottom           = "margin-bottom";
        MarginLeft             = "margin-left";
        MarginRight            = "margin-right";
        MarginTop              = "margin-top";
        MaxHeight              = "max-height";
        MaxWidth               = "max-width";
        MinHeight              = "min-height";
        MinWidth               = "min-width";
        Overflow               = "overflow";
        OverflowX              = "overflow-x";
        OverflowY              = "overflow-y";
        Padding                = "padding";
        PaddingBottom          = "padding-bottom";
        PaddingLeft            = "padding-left";
        PaddingRight           = "padding-right";
        PaddingTop             = "padding-top";
        PageBreakAfter         = "page-break-after";
        PageBreakBefore        = "page-break-before";
        Position               = "position";
        Right                  = "right";
        Float                  = "float";
        TextAlign              = "text-align";
        TextAlignLast          = "text-align-last";
        TextAutospace          = "text-autospace";
        TextDecoration         = "text-decoration";
        TextIndent             = "text-indent";
        TextJustify            = "text-justify";
        TextKashidaSpace       = "text-kashida-space";
        TextOverflow           = "text-overflow";
        TextTransform          = "text-transform";
        TextUnderlinePosition  = "text-underline-position";
        Top                    = "top";
        UnicodeBidi            = "unicode-bidi";
        VerticalAlign          = "vertical-align";
        Visibility             = "visibility";
        WhiteSpace             = "white-space";
        Width                  = "width";
        WordBreak              = "word-break";
        WordSpacing            = "word-spacing";
        WordWrap               = "word-wrap";
        WritingMode            = "writing-mode";
        ZIndex                 = "z-index";
        Zoom                   = "zoom";

        // The order of these calls is the order of Names. A property that is assigned above but
        // left out here still works as a field, but it does not appear in Names or
        // NamesByHTMLName.
        Add(Background            );
        Add(BackgroundAttachment  );
        Add(BackgroundColor       );
        Add(BackgroundImage       );
        Add(BackgroundPosition    );
        Add(BackgroundPositionX   );
        Add(BackgroundPositionY   );
        Add(BackgroundRepeat      );
        Add(Behavior              );
        Add(Border                );
        Add(BorderBottom          );
        Add(BorderBottomColor     );
        Add(BorderBottomStyle     );
        Add(BorderBottomWidth     );
        Add(BorderCollapse        );
        Add(BorderColor           );
        Add(BorderLeft            );
        Add(BorderLeftColor       );
        Add(BorderLeftStyle       );
        Add(BorderLeftWidth       );
        Add(BorderRight           );
        Add(BorderRightColor      );
        Add(BorderRightStyle      );
        Add(BorderRightWidth      );
        Add(BorderStyle           );
        Add(BorderTop             );
        Add(BorderTopColor        );
        Add(BorderTopStyle        );
        Add(BorderTopWidth        );
        Add(BorderWidth           );
        Add(Bottom                );
        Add(Clear                 );
        Add(Clip                  );
        Add(Color                 );
        Add(Cursor                );
        Add(Direction             );
        Add(Display               );
        Add(Filter                );
        Add(Font                  );
        Add(FontFamily            );
        Add(FontSize              );
        Add(FontStyle             );
        Add(FontVariant           );
        Add(FontWeight            );
        Add(Height                );
        Add(LayoutFlow            );
        Add(LayoutGrid            );
        Add(LayoutGridChar        );
        Add(LayoutGridLine        );
        Add(LayoutGridMode        );
        Add(LayoutGridType        );
        Add(Left                  );
        Add(LetterSpacing         );
        Add(LineBreak             );
        Add(LineHeight            );
        Add(ListStyle             );
        Add(ListStylePosition     );
        Add(ListStyleImage        );
        Add(ListStyleType         );
        Add(Margin                );
        Add(MarginBottom          );
        Add(MarginLeft            );
        Add(MarginRight           );
        Add(MarginTop             );
        Add(MaxHeight             );
        Add(MaxWidth              );
        Add(MinHeight             );
        Add(MinWidth              );
        Add(Overflow              );
        Add(OverflowX             );
        Add(OverflowY             );
        Add(Padding               );
        Add(PaddingBottom         );
        Add(PaddingLeft           );
        Add(PaddingRight          );
        Add(PaddingTop            );
        Add(PageBreakAfter        );
        Add(PageBreakBefore       );
        Add(Position              );
        Add(Right                 );
        Add(Float                 );
        Add(TextAlign             );
        Add(TextAlignLast         );
        Add(TextAutospace         );
        Add(TextDecoration        );
        Add(TextIndent            );
        Add(TextJustify           );
        Add(TextKashidaSpace      );
        Add(TextOverflow          );
        Add(TextTransform         );
        Add(TextUnderlinePosition );
        Add(Top                   );
        Add(UnicodeBidi           );
        Add(VerticalAlign         );
        Add(Visibility            );
        Add(WhiteSpace            );
        Add(Width                 );
        Add(WordBreak             );
        Add(WordSpacing           );
        Add(WordWrap              );
        Add(WritingMode           );
        Add(ZIndex                );
        Add(Zoom                  );
      }

      /// <summary>
      /// Adds one property to both collections at once, so a name is never recorded in one of them
      /// without the other.
      /// </summary>
      private static void Add(string value)
      {
        // Removes every hyphen, not just the first. "border-bottom-color" becomes
        // "borderbottomcolor", and a name without hyphens such as "zoom" comes back unchanged.
        string normalized = value.Replace("-", "") ;
        Names.Add(normalized) ;
        // This uses the indexer rather than Hashtable.Add. If the same value were added twice, the
        // table would keep one entry while Names would hold the normalized name twice.
        // Hashtable.Add would throw on the second call instead.
        NamesByHTMLName[value] = normalized;
      }
    }

    /// <summary>
    /// Literal CSS keywords and lengths, kept as readonly fields. "run-in" keeps its hyphen because
    /// this is a value, not a property name, and Add is never applied to these.
    /// </summary>
    internal static class HTMLStyleAttributeValue
    {
      public  static readonly string  None          = "none";
      public  static readonly string  Normal        = "normal";
      public  static readonly string  Bold          = "bold";
      public  static readonly string  Italic        = "italic";
      public  static readonly string  RunIn         = "run-in";
      public  static readonly string  Overline      = "overline";
      public  static readonly string  LineThrough   = "line-through";
      public  static readonly string  Underline     = "underline";
      public  static readonly string  Separate      = "separate";
      public  static readonly string  Collapse      = "collapse";
      public  static readonly string  StyleSolid    = "solid";
      /// <summary>
      /// The Width* members are point lengths written with the "pt" unit suffix, ready to be used
      /// directly as a CSS value.
      /// </summary>
      public  static readonly string  Width1pt      = "1pt";
      public  static readonly string  Width8pt      = "8pt";
      public  static readonly string  Width10pt     = "10pt";
      public  static readonly string  Width12pt     = "12pt";
      public  static readonly string  Width14pt     = "14pt";
      public  static readonly string  Width18pt     = "18pt";
      public  static readonly string  Width24pt     = "24pt";
      public  static readonly string  Width36pt     = "36pt";
      public  static readonly string  Black         = "black";
    }

    internal static class FormattingProperties
    {
      /// <summary>
      /// PascalCase identifiers that are kept apart from the CSS keywords above. Overline,
      /// Underline and Bold appear in both classes, but with different casing and different
      /// strings, so the two sets are not interchangeable.
      /// </summary>
      public  static readonly string  Overline   = "Overline";
      public  static readonly string  Underline  = "Underline";
      public  static readonly string  Strikeout  = "Strikeout";
      public  static readonly string  Bold       = "Bold";
      public  static readonly string  Italic     = "Italic";
      public  static readonly string  Hidden     = "Hidden";
      public  static readonly string  ForeColor  = "ForeColor";
      public  static readonly string  FontName   = "FontName";
    }

    #endregion

    #region CSS Units

    internal static class CssUnitTypeName
    {
      /// <summary>
      /// Each unit name is read from StringResources once, when this class is first initialized.
      /// After that the readonly field keeps the captured string, whatever StringResources returns
      /// later.
      /// </summary>
      public static readonly string Centimeters   = StringResources.sCssUnitCentimeters;
      public static readonly string Ems           = StringResources.sCssUnitEms;
      public static readonly string Inches        = StringResources.sCssUnitInches;
      public static readonly string Millimeters   = StringResources.sCssUnitMillimeters;
      public static readonly string Percentage    = StringResources.sCssUnitPercentage;
      public static readonly string Picas         = StringResources.sCssUnitPicas;
      public static readonly string Pixels        = StringResources.sCssUnitPixels;
      public static readonly string Points        = StringResources.sCssUnitPoints;
      public static readonly string XHeight       = StringResources.sCssUnitXHeight;
    }

    #endregion

    #region Style Properties ToolTips

    internal static class StylePropertyToolTips
    {
      /// <summary>
      /// These three labels tell whether a style property's value is inherited, overridden or set
      /// directly. They are captured from resources once, the same way as the unit names.
      /// </summary>
      public  static readonly string Inherited   = StringResources.sStylePropertyInherited;
      public  static readonly string Overridden  = StringResources.sStylePropertyOverridden;
      public  static readonly string Specified   = StringResources.sStylePropertySpecified;
    }

    #endregion

        internal class Preview
        {
            /// <summary>
            /// Both preview texts come from resources and are fixed once this class is initialized.
            /// </summary>
            public static readonly string ParagraphText     = StringResources.sStylePreviewParagraphText;
            public static readonly string InlineText        = StringResources.sStylePreviewText;
            public static readonly int  ParagraphCountTimes = 6;
        }

        internal class ContextMenuNames
        {
            /// <summary>
            /// Every value is the same as its field name, so each menu key can be written either as
            /// the literal text or through the field. The *Separator entries are keys in the same
            /// naming scheme as the commands.
            /// </summary>
            public static string Copy                     = "Copy";
            public static string Cut                      = "Cut";
            public static string Paste                    = "Paste";
            public static string ClearFormatting          = "ClearFormatting";
            public static string BookmarkProperties       = "BookmarkProperties";
            public static string FlashMovieProperties     = "FlashMovieProperties";
            public static string Formatting               = "Formatting";
            public static string Hyperlink                = "Hyperlink";
            public static string PictureProperties        = "PictureProperties";
            public static string RestartNumbering         = "RestartNumbering";
            public static string ContinueNumbering        = "ContinueNumbering";
            public static string Insert                   = "Insert";
            public static string InsertColumnAfter        = "InsertColumnAfter";
            public static string InsertColumnBefore       = "InsertColumnBefore";
            public static string InsertRowBelow           = "InsertRowBelow";
            public static string InsertRowAbove           = "InsertRowAbove";
            public static string Delete                   = "Delete";
            public static string DeleteColumns            = "DeleteColumns";
            public static string DeleteRows               = "DeleteRows";
            public static string DeleteTable              = "DeleteTable";
            public static string MergeCells               = "MergeCells";
            public static string SplitCells               = "SplitCells";
            public static string TableProperties          = "TableProperties";
            public static string RowProperties            = "RowProperties";
            public static string CellProperties           = "CellProperties";
            public static string ColumnProperties         = "ColumnProperties";
            public static string ListSeparator            = "ListSeparator";
            public static string FormattingSeparator      = "FormattingSeparator";
            public static string InsertSeparator          = "InsertSeparator";
            public static string ObjectSeparator          = "ObjectSeparator";
            public static string MergeSeparator           = "MergeSeparator";
            public static string PropertiesSeparator      = "PropertiesSeparator";
            public static string AddComment               = "AddComment";
            public static string EditComment              = "EditComment";
            public static string ReplyComment             = "ReplyComment";
            public static string RemoveComment            = "RemoveComment";
        }

    #region TextTransform Display Names and Values

    /// <summary>
    /// Display holds the localized text shown to the user, and Value holds the CSS keyword written
    /// into the style. A member of Display pairs with the Value member of the same name. For
    /// example, Display.Uppercase goes with Value.Uppercase, which is "uppercase".
    /// </summary>
    internal static class TextTransform
        {
            #region Display Strings

            internal static class Display
            {
                public static readonly string None = StringResources.sTextTransformNone;
                public static readonly string Capitalize = StringResources.sTextTransformCapitalize;
                public static readonly string Lowercase = StringResources.sTextTransformLowercase;
                public static readonly string Uppercase = StringResources.sTextTransformUppercase;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// These are the text-transform keywords as CSS spells them, all in lower case.
                /// </summary>
                public static readonly string None = "none";
                public static readonly string Capitalize = "capitalize";
                public static readonly string Lowercase = "lowercase";
                public static readonly string Uppercase = "uppercase";
            }

            #endregion
        }

    #endregion

    #region BackgroundRepeat Display Names and Values

    internal static class BackgroundRepeat
        {
            #region Display Strings

            internal static class Display
            {
                public static readonly string Both = StringResources.sBackgroundRepeatBoth;
                public static readonly string Horizontally = StringResources.sBackgroundRepeatHorizontally;
                public static readonly string Vertically = StringResources.sBackgroundRepeatVertically;
                public static readonly string NoRepeat = StringResources.sBackgroundRepeatNoRepeat;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// The member names differ from the CSS words. Both maps to "repeat", Horizontally
                /// to "repeat-x", Vertically to "repeat-y" and NoRepeat to "no-repeat". Code that
                /// converts between the two must go through these fields rather than lower-casing
                /// the member name.
                /// </summary>
                public static readonly string Both = "repeat";
                public static readonly string Horizontally = "repeat-x";
                public static readonly string Vertically = "repeat-y";
                public static readonly string NoRepeat = "no-repeat";
            }

            #endregion
        }

    #endregion

    #region Alignment Display Names and Values

    internal static class Alignment
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// This one set mixes horizontal positions (Left, Center, Right) with vertical ones
                /// (Top, Middle, Bottom), plus Default. Which of them apply depends on the property
                /// the caller is editing.
                /// </summary>
                public static readonly string Bottom = StringResources.sAlignmentBottom;
                public static readonly string Center = StringResources.sAlignmentCenter;
                public static readonly string Default = StringResources.sAlignmentDefault;
                public static readonly string Left = StringResources.sAlignmentLeft;
                public static readonly string Middle = StringResources.sAlignmentMiddle;
                public static readonly string Right = StringResources.sAlignmentRight;
                public static readonly string Top = StringResources.sAlignmentTop;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                public static readonly string Bottom = "bottom";
                public static readonly string Center = "center";
                public static readonly string Default = "default";
                public static readonly string Left = "left";
                public static readonly string Middle = "middle";
                public static readonly string Right = "right";
                public static readonly string Top = "top";
            }

            #endregion
        }

    #endregion

    #region BorderStyle Display Names and Values

    internal static class BorderStyle
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// There are ten display labels, one for each Value entry with the same name.
                /// </summary>
                public static readonly string None = StringResources.sBorderStyleNone;
                public static readonly string Dashed = StringResources.sBorderStyleDashed;
                public static readonly string Dotted = StringResources.sBorderStyleDotted;
                public static readonly string Double = StringResources.sBorderStyleDouble;
                public static readonly string Groove = StringResources.sBorderStyleGroove;
                public static readonly string Hidden = StringResources.sBorderStyleHidden;
                public static readonly string Inset = StringResources.sBorderStyleInset;
                public static readonly string Outset = StringResources.sBorderStyleOutset;
                public static readonly string Ridge = StringResources.sBorderStyleRidge;
                public static readonly string Solid = StringResources.sBorderStyleSolid;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// These are the CSS border-style keywords, all in lower case. "none" and "hidden"
                /// are separate entries.
                /// </summary>
                public static readonly string None = "none";
                public static readonly string Dashed = "dashed";
                public static readonly string Dotted = "dotted";
                public static readonly string Double = "double";
                public static readonly string Groove = "groove";
                public static readonly string Hidden = "hidden";
                public static readonly string Inset = "inset";
                public static readonly string Outset = "outset";
                public static readonly string Ridge = "ridge";
                public static readonly string Solid = "solid";
            }

            #endregion
        }

    #endregion

    #region BorderWidth Display Names and Values

    internal static class BorderWidth
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// Three labels, one for each named width keyword in Value.
                /// </summary>
                public static readonly string Thin = StringResources.sBorderWidthThin;
                public static readonly string Medium = StringResources.sBorderWidthMedium;
                public static readonly string Thick = StringResources.sBorderWidthThick;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// These are the CSS keyword widths "thin", "medium" and "thick". Numeric widths
                /// such as those in HTMLStyleAttributeValue are not part of this set.
                /// </summary>
                public static readonly string Thin = "thin";
                public static readonly string Medium = "medium";
                public static readonly string Thick = "thick";
            }

            #endregion
        }

    #endregion

    #region TextAlign Display Names and Values

    internal static class TextAlign
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// Four labels, one for each horizontal text-align keyword in Value.
                /// </summary>
                public static readonly string Center = StringResources.sTextAlignCenter;
                public static readonly string Justify = StringResources.sTextAlignJustify;
                public static readonly string Right = StringResources.sTextAlignRight;
                public static readonly string Left = StringResources.sTextAlignLeft;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// Center, Justify, Right and Left map to CSS values spelled the same way in lower
                /// case.
                /// </summary>
                public static readonly string Center = "center";
                public static readonly string Justify = "justify";
                public static readonly string Right = "right";
                public static readonly string Left = "left";
            }

            #endregion
        }

    #endregion

    #region Position Display Names and Values

    internal static class Position
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// One label for each of the five Value entries with the same name.
                /// </summary>
                public static readonly string Absolute = StringResources.sPositionAbsolute;
                public static readonly string Fixed = StringResources.sPositionFixed;
                public static readonly string Relative = StringResources.sPositionRelative;
                public static readonly string Static = StringResources.sPositionStatic;
                public static readonly string Auto = StringResources.sPositionAuto;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// These lower-case keywords are written directly as the value of the position
                /// property.
                /// </summary>
                public static readonly string Absolute = "absolute";
                public static readonly string Fixed = "fixed";
                public static readonly string Relative = "relative";
                public static readonly string Static = "static";
                public static readonly string Auto = "auto";
            }

            #endregion
        }

    #endregion

    #region Spacing Display Names and Values

    internal static class Spacing
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// Only the "normal" keyword has a display label here. Any other spacing is a
                /// length rather than a keyword, so it has no entry.
                /// </summary>
                public static readonly string Normal = StringResources.sSpacingNormal;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// The CSS keyword "normal", shared by letter-spacing and word-spacing.
                /// </summary>
                public static readonly string Normal = "normal";
            }

            #endregion
        }

    #endregion

    #region LineHeight Display Names and Values

    internal static class LineHeight
        {
            #region Display Strings

            internal static class Display
            {
                /// <summary>
                /// As with Spacing, only the "normal" keyword has a localized label. Numeric line
                /// heights are not listed.
                /// </summary>
                public static readonly string Normal = StringResources.sLineHeightNormal;
            }

            #endregion

            #region Style Values

            internal static class Value
            {
                /// <summary>
                /// The CSS keyword "normal" for line-height, spelled the same as the Spacing value
                /// but kept in its own class.
                /// </summary>
                public static readonly string Normal = "normal";
            }

            #endregion
        }

    #endregion
  }
}
