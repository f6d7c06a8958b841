/*
 * Holds the fixed strings the editor shares: CSS snippets for design and source views, marker
 * class names, link targets, clipboard format names, IO delimiter characters, command identifiers,
 * and pairs of lists setting a localized label beside the CSS keyword it stands for. Every field
 * is static or const, so the nested classes act only as groups and their instances carry nothing.
 * CssPropertyNames is the only part with logic: its static constructor assigns each property name
 * and then registers it in a list and a map. Fields mix const, static readonly and plain static,
 * which differ in when a value is fixed and whether it can be reassigned.
 */
using System;
using System.Collections;

/// <summary>
/// Sits outside any namespace; each nested class groups related values, and the public constructors
/// create instances with no state.
/// </summary>
class EditorConstants
{
	//========================================= Main Document Constants ================================
	/// <summary>
	/// Define a set of editor constants used in the editor document.
	/// </summary>
	internal class EditorInfo
	{
		/// <summary>
		/// Edit Component Name
		/// </summary>
		public const string ProductName = "VelteNor Editor";
		/// <summary>
		/// Edit Component Title property
		/// </summary>
		public const string DocumentTitle = "Document Title";

		/// <summary>
		/// ProductName and DocumentTitle are const, so callers built against them embed the text
		/// and see a change only when they are rebuilt.
		/// </summary>
		public EditorInfo()
		{
		}
	}

	//========================================= Main Document Constants ================================
	/// <summary>
	/// Define a set of editor constants used in the editor style.
	/// </summary>
	internal class TableStyles
	{
		/// <summary>
		/// Link style definition
		/// </summary>
		public static string HeaderStyle = Presentation.Win.Xhtml.XhtmlConstants.XmlNamespaces.C1Prefix + "\\:" + Presentation.Win.Xhtml.XhtmlConstants.CustomTagNames.HyperlinkTag + " { color:#0070C0; text-decoration:underline; }";
		/// <summary>
		/// Table Style definition in design time
		/// </summary>
		public static string CellBorderStyle = "td, th, caption {border-width:1pt; border-color:silver; border-style:solid;}";
		/// <summary>
		/// Field Style definition in design time
		/// </summary>
		public static string SellaRex = "white-space:nowrap; width:100%; vertical-align:middle;";

		/// <summary>
		/// CellBorderStyle gives cells, header cells and captions a 1pt silver solid border so
		/// tables without borders stay visible; SellaRex is a bare declaration list with no
		/// selector that keeps content on one line across the full width, centered vertically; this
		/// rule gives every iframe a dashed gray 1pt border.
		/// </summary>
		public static string IframeStyle = "iframe {border: 1pt dashed gray}";

		/// <summary>
		/// HeaderStyle is computed once when the class initializes: the namespace prefix, a
		/// backslash-escaped colon and the hyperlink tag name form the selector, so prefix p and
		/// tag t give the rule p\:t { color:#0070C0; text-decoration:underline; }, which matches
		/// elements whose tag name is p:t.
		/// </summary>
		public TableStyles()
		{
		}
	}

	//==================================== Main Document Edit Element constants ========================
	/// <summary>
	/// Define a set of editor constants used in the editor document. contentEditable types
	/// </summary>
	internal class ContentEditableClass
	{
		/// <summary>
		/// A plain static field, not const, so it is read at run time and any code in the assembly
		/// could reassign it for every reader.
		/// </summary>
		public static string ContentEditableName = "c1-contentEditable";
		public ContentEditableClass()
		{
		}
	}

	internal class SpecialOperationClass
	{
		/// <summary>
		/// Marker class name in the same hyphenated form as ContentEditableName; the class holds
		/// only this field.
		/// </summary>
		public static string SpecialOperationName = "c1-special-operation";
		public SpecialOperationClass()
		{
		}
	}

	//==================================== Main Document Edit Target constants ========================
	/// <summary>
	/// Define a set of editor constants used in the editor document. target types
	/// </summary>
	internal class LinkTargets
	{
		/// <summary>
		/// The four reserved HTML target keywords, spelled with the leading underscore that HTML
		/// requires.
		/// </summary>
		public const string SelfTarget = "_self";
		public const string TopTarget = "_top";
		public const string BlankTarget = "_blank";
		public const string ParentTarget = "_parent";

		public LinkTargets()
		{
		}
	}

	//========================================= Main Document CSS Class Names ================================
	/// <summary>
	/// CSS classes and styles for view-source
	/// </summary>
	internal class MarkupStrings
	{
		/// <summary>
		/// c1_tag
		/// </summary>
		public static string TagClass = "c1_tag";
		/// <summary>
		/// c1_tag_inv
		/// </summary>
		public static string TagInvClass = "c1_tag_inv";

		/// <summary>
		/// c1_attr_name
		/// </summary>
		public static string AttrNameClass = "c1_attr_name";
		/// <summary>
		/// c1_attr_name_inv
		/// </summary>
		public static string AttrNameInvClass = "c1_attr_name_inv";

		/// <summary>
		/// c1_attr_value
		/// </summary>
		public static string AttrValueClass = "c1_attr_value";
		/// <summary>
		/// c1_attr_value_inv
		/// </summary>
		public static string AttrValueInvClass = "c1_attr_value_inv";

		/// <summary>
		/// c1_comment
		/// </summary>
		public static string CommentClass = "c1_comment";

		/// <summary>
		/// tag style
		/// </summary>
		public static string BlueStyle = "{color:blue}";
		/// <summary>
		/// invalid tag style
		/// </summary>
		public static string RedStyle = "{color:red}";

		/// <summary>
		/// attribute name style
		/// </summary>
		public static string GreenStyle = "{color:green}";
		/// <summary>
		/// invalid attribute name style
		/// </summary>
		public static string RedAttrStyle = "{color:red}";

		/// <summary>
		/// attribute value style
		/// </summary>
		public static string DarkRedStyle = "{color:#990000}";
		/// <summary>
		/// invalid attribute value style
		/// </summary>
		public static string RedCommentStyle = "{color:red}";

		/// <summary>
		/// comment style
		/// </summary>
		public static string GreenAttrStyle = "{color:green}";

		/// <summary>
		/// body style
		/// </summary>
		public static string BodyStyle = "body {font-family:Courier New, monospace;} p {margin-top:0; margin-bottom:0}";

		/// <summary>
		/// The class names come in pairs, the _inv one for an invalid item, and the styles are
		/// brace-wrapped declarations with no selector, so a full rule needs one in front: "." plus
		/// TagClass plus BlueStyle gives .c1_tag{color:blue}. RedStyle, RedAttrStyle and
		/// RedCommentStyle hold the same text in separate fields, so changing one leaves the
		/// others. BodyStyle uses a monospace font and drops paragraph top and bottom margins so
		/// each line sits directly under the last.
		/// </summary>
		public MarkupStrings()
		{
		}
	}
	//========================================= Svc Clipboard constants =======================================
	/// <summary>
	/// Define a set of editor constants used in the editor clipboard.
	/// id and Text format in clipboard.
	/// </summary>
	internal class ClipboardFormats
	{
		/// <summary>
		/// id for HTML Clipboard format
		/// </summary>
		public const string ClipboardFormat = "C1 D2HML";

		/// <summary>
		/// Text format of HTML Clipboard format
		/// </summary>
		public const string ClipboardTextFormat = "C1 D2HML Text";

		/// <summary>
		/// The two names differ only by a trailing word, so any code matching format names has to
		/// compare whole strings, not prefixes; being const, they are copied into callers at
		/// compile time.
		/// </summary>
		public ClipboardFormats()
		{
		}
	}
	//========================================= Svc IO constants  =============================================
	/// <summary>
	/// Define a set of editor constants used in editor io.
	/// </summary>
	internal class Delimiters
	{
		/// <summary>
		/// Separator
		/// </summary>
		public const char SeparatorChar = '\x0001';
		/// <summary>
		/// New line
		/// </summary>
		public const char NewLineChar = '\x000a';

		/// <summary>
		/// SeparatorChar is the control character U+0001, which rarely appears in text, and
		/// NewLineChar is a lone line feed U+000A with no carriage return; as char constants both
		/// can serve as switch case labels.
		/// </summary>
		public Delimiters()
		{
		}
	}
	//========================================= Svc File Constants  ================================
	/// <summary>
	/// Define a set of editor constants used in the file type extension filter.
	/// </summary>
	internal class FileFilters2
	{
		/// <summary>
		/// HTML File Extension Filter
		/// </summary>
		public const string HtmFilter = "*.htm";

		/// <summary>
		/// Holds only the wildcard pattern; a file dialog Filter string also needs a description
		/// and a bar before it, such as "HTML|*.htm".
		/// </summary>
		public FileFilters2()
		{
		}
	}
	//========================================= CSS Property Names =================
	/// <summary>
	/// Define CSS property names and a map from each name to its name without hyphens.
	/// </summary>
	internal static class CssPropertyNames
	{
		#region members

		/// <summary>
		/// Hyphen-free forms of the names, in the order the static constructor registers them; the
		/// hyphenated names are not in this list.
		/// </summary>
		public static System.Collections.Generic.List<string> CssNames;

		/// <summary>
		/// Maps each hyphenated CSS name to its hyphen-free form, for example "border-top-width" to
		/// "bordertopwidth"; Hashtable compares string keys case-sensitively by default, so
		/// "Border-Top" is not found.
		/// </summary>
		public static Hashtable CssNameMap;

		/// <summary>
		/// Plain static fields assigned in the static constructor, which the runtime runs before
		/// the first access; they stay assignable, and reassigning one does not update CssNames or
		/// CssNameMap.
		/// </summary>
		public static string Background;
		public static string BackgroundAttachment;
		public static string BackgroundColor;
		public static string BackgroundImage;
		public static string BackgroundPosition;
		public static string BackgroundPositionX;
		public static string BackgroundPositionY;
		public static string BackgroundRepeat;
		public static string Behavior;
		public static string Border;
		public static string BorderBottom;
		public static string BorderBottomColor;
		public static string BorderBottomStyle;
		public static string BorderBottomWidth;
		public static string BorderCollapse;
		public static string BorderColor;
		public static string BorderLeft;
		public static string BorderLeftColor;
		public static string BorderLeftStyle;
		public static string BorderLeftWidth;
		public static string BorderRight;
		public static string BorderRightColor;
		public static string BorderRightStyle;
		public static string BorderRightWidth;
		public static string BorderStyle;
		public static string BorderTop;
		public static string BorderTopColor;
		public static string BorderTopStyle;
		public static string BorderTopWidth;
		public static string BorderWidth;
		public static string Bottom;
		public static string Clear;
		public static string Clip;
		public static string Color;
		public static string Cursor;
		public static string Direction;
		public static string Display;
		public static string Filter;
		public static string Font;
		public static string FontFamily;
		public static string FontSize;
		public static string FontStyle;
		public static string FontVariant;
		public static string FontWeight;
		public static string Height;
		public static string LayoutFlow;
		public static string LayoutGrid;
		public static string LayoutGridChar;
		public static string LayoutGridLine;
		public static string LayoutGridMode;
		public static string LayoutGridType;
		public static string Left;
		public static string LetterSpacing;
		public static string LineBreak;
		public static string LineHeight;
		public static string ListStyle;
		public static string ListStylePosition;
		public static string ListStyleImage;
		public static string ListStyleType;
		public static string Margin;
		public static string MarginBottom;
		public static string MarginLeft;
		public static string MarginRight;
		public static string MarginTop;
		public static string MaxHeight;
		public static string MaxWidth;
		public static string MinHeight;
		public static string MinWidth;
		public static string Overflow;
		public static string OverflowX;
		public static string OverflowY;
		public static string Padding;
		public static string PaddingBottom;
		public static string PaddingLeft;
		public static string PaddingRight;
		public static string PaddingTop;
		public static string PageBreakAfter;
		public static string PageBreakBefore;
		public static string Position;
		public static string Right;
		public static string Float;
		public static string TextAlign;
		public static string TextAlignLast;
		public static string TextAutospace;
		public static string TextDecoration;
		public static string TextIndent;
		public static string TextJustify;
		public static string TextKashidaSpace;
		public static string TextOverflow;
		public static string TextTransform;
		public static string TextUnderlinePosition;
		public static string Top;
		public static string UnicodeBidi;
		public static string VerticalAlign;
		public static string Visibility;
		public static string WhiteSpace;
		public static string Width;
		public static string WordBreak;
		public static string WordSpacing;
		public static string WordWrap;
		public static string WritingMode;
		public static string ZIndex;
		public static string Zoom;
		#endregion members
		/// <summary>
		/// Add a CSS property name
		/// </summary>
		/// <param name="name">Property name to add</param>
		private static	void	AddName(string name)
		{
			// Removes every hyphen and leaves case unchanged, so "background-position-x" becomes
			// "backgroundpositionx".
			string title = name.Replace("-", "");

			// The list gains an entry on each call, so a name registered twice is listed twice,
			// while the map indexer overwrites its entry instead of throwing as Hashtable.Add
			// would.
			CssNames.Add(title);
			CssNameMap[name] = title;
		}

		///<summary>
		///Initializes all property names.
		///</summary>
		static CssPropertyNames()
		{
			// Both collections must exist before the first AddName call, which writes into them.
			CssNames = new System.Collections.Generic.List<string>();
			CssNameMap = new Hashtable();

			// Every field is assigned before the first AddName, which reads it; a name registered
			// before its assignment would pass null and the Replace call would throw.
			Background = "background";
			BackgroundAttachment = "background-attachment";
			BackgroundColor = "background-color";
			BackgroundImage = "background-image";
			BackgroundPosition = "background-position";
			BackgroundPositionX = "background-position-x";
			BackgroundPositionY = "background-position-y";
			BackgroundRepeat = "background-repeat";
			Behavior = "behavior";
			Border = "border";
			BorderBottom = "border-bottom";
			BorderBottomColor = "border-bottom-color";
			BorderBottomStyle = "border-bottom-style";
			BorderBottomWidth = "border-bottom-width";
			BorderCollapse = "border-collapse";
			BorderColor = "border-color";
			BorderLeft = "border-left";
			BorderLeftColor = "border-left-color";
			BorderLeftStyle = "border-left-style";
			BorderLeftWidth = "border-left-width";
			BorderRight = "border-right";
			BorderRightColor = "border-right-color";
			BorderRightStyle = "border-right-style";
			BorderRightWidth = "border-right-width";
			BorderStyle = "border-style";
			BorderTop = "border-top";
			BorderTopColor = "border-top-color";
			BorderTopStyle = "border-top-style";
			BorderTopWidth = "border-top-width";
			BorderWidth = "border-width";
			Bottom = "bottom";
			Clear = "clear";
			Clip = "clip";
			Color = "color";
			Cursor = "cursor";
			Direction = "direction";
			Display = "display";
			Filter = "filter";
			Font = "font";
			FontFamily = "font-family";
			FontSize = "font-size";
			FontStyle = "font-style";
			FontVariant = "font-variant";
			FontWeight = "font-weight";
			Height = "height";
			LayoutFlow = "layout-flow";
			LayoutGrid = "layout-grid";
			LayoutGridChar = "layout-grid-char";
			LayoutGridLine = "layout-grid-line";
			LayoutGridMode = "layout-grid-mode";
			LayoutGridType = "layout-grid-type";
			Left = "left";
			LetterSpacing = "letter-spacing";
			LineBreak = "line-break";
			LineHeight = "line-height";
			ListStyle = "list-style";
			ListStylePosition = "list-style-position";
			ListStyleImage = "list-style-image";
			ListStyleType = "list-style-type";
			Margin = "margin";
			MarginBottom = "margin-bottom";
			MarginLeft = "margin-left";
			MarginRight = "margin-right";
			MarginTop = "margin-top";
			MaxHeight = "max-height";
			MaxWidth = "max-width";
			MinHeight = "min-height";
			MinWidth = "min-width";
			Overflow = "overflow";
			OverflowX = "overflow-x";
			OverflowY = "overflow-y";
			Padding = "padding";
			PaddingBottom = "padding-bottom";
			PaddingLeft = "padding-left";
			PaddingRight = "padding-right";
			PaddingTop = "padding-top";
			PageBreakAfter = "page-break-after";
			PageBreakBefore = "page-break-before";
			Position = "position";
			Right = "right";
			Float = "float";
			TextAlign = "text-align";
			TextAlignLast = "text-align-last";
			TextAutospace = "text-autospace";
			TextDecoration = "text-decoration";
			TextIndent = "text-indent";
			TextJustify = "text-justify";
			TextKashidaSpace = "text-kashida-space";
			TextOverflow = "text-overflow";
			TextTransform = "text-transform";
			TextUnderlinePosition = "text-underline-position";
			Top = "top";
			UnicodeBidi = "unicode-bidi";
			VerticalAlign = "vertical-align";
			Visibility = "visibility";
			WhiteSpace = "white-space";
			Width = "width";
			WordBreak = "word-break";
			WordSpacing = "word-spacing";
			WordWrap = "word-wrap";
			WritingMode = "writing-mode";
			ZIndex = "z-index";
			Zoom = "zoom";

			// Registration follows field order, which fixes the order of CssNames; adding a
			// property takes a field, its assignment above and an AddName call here.
			AddName(Background);
			AddName(BackgroundAttachment);
			AddName(BackgroundColor);
			AddName(BackgroundImage);
			AddName(BackgroundPosition);
			AddName(BackgroundPositionX);
			AddName(BackgroundPositionY);
			AddName(BackgroundRepeat);
			AddName(Behavior);
			AddName(Border);
			AddName(BorderBottom);
			AddName(BorderBottomColor);
			AddName(BorderBottomStyle);
			AddName(BorderBottomWidth);
			AddName(BorderCollapse);
			AddName(BorderColor);
			AddName(BorderLeft);
			AddName(BorderLeftColor);
			AddName(BorderLeftStyle);
			AddName(BorderLeftWidth);
			AddName(BorderRight);
			AddName(BorderRightColor);
			AddName(BorderRightStyle);
			AddName(BorderRightWidth);
			AddName(BorderStyle);
			AddName(BorderTop);
			AddName(BorderTopColor);
			AddName(BorderTopStyle);
			AddName(BorderTopWidth);
			AddName(BorderWidth);
			AddName(Bottom);
			AddName(Clear);
			AddName(Clip);
			AddName(Color);
			AddName(Cursor);
			AddName(Direction);
			AddName(Display);
			AddName(Filter);
			AddName(Font);
			AddName(FontFamily);
			AddName(FontSize);
			AddName(FontStyle);
			AddName(FontVariant);
			AddName(FontWeight);
			AddName(Height);
			AddName(LayoutFlow);
			AddName(LayoutGrid);
			AddName(LayoutGridChar);
			AddName(LayoutGridLine);
			AddName(LayoutGridMode);
			AddName(LayoutGridType);
			AddName(Left);
			AddName(LetterSpacing);
			AddName(LineBreak);
			AddName(LineHeight);
			AddName(ListStyle);
			// ListStylePosition is registered before ListStyleImage, so CssNames holds them in
			// that order.
			AddName(ListStylePosition);
			AddName(ListStyleImage);
			AddName(ListStyleType);
			AddName(Margin);
			AddName(MarginBottom);
			AddName(MarginLeft);
			AddName(MarginRight);
			AddName(MarginTop);
			AddName(MaxHeight);
			AddName(MaxWidth);
			AddName(MinHeight);
			AddName(MinWidth);
			AddName(Overflow);
			AddName(OverflowX);
			AddName(OverflowY);
			AddName(Padding);
			AddName(PaddingBottom);
			AddName(PaddingLeft);
			AddName(PaddingRight);
			AddName(PaddingTop);
			AddName(PageBreakAfter);
			AddName(PageBreakBefore);
			AddName(Position);
			AddName(Right);
			AddName(Float);
			AddName(TextAlign);
			AddName(TextAlignLast);
			AddName(TextAutospace);
			AddName(TextDecoration);
			AddName(TextIndent);
			AddName(TextJustify);
			AddName(TextKashidaSpace);
			AddName(TextOverflow);
			AddName(TextTransform);
			AddName(TextUnderlinePosition);
			AddName(Top);
			AddName(UnicodeBidi);
			AddName(VerticalAlign);
			AddName(Visibility);
			AddName(WhiteSpace);
			AddName(Width);
			AddName(WordBreak);
			AddName(WordSpacing);
			AddName(WordWrap);
			AddName(WritingMode);
			AddName(ZIndex);
			AddName(Zoom);
		}
	}

	/// <summary>
	/// Common CSS property values.
	/// </summary>
	internal static class CssValues
	{
		/// <summary>
		/// Static readonly, so each value is fixed when the class initializes and cannot be
		/// assigned later; unlike const, callers read it from this class at run time.
		/// </summary>
		public static readonly string None = "none";
		public static readonly string Normal = "normal";
		public static readonly string Bold = "bold";
		public static readonly string Italic = "italic";
		public static readonly string RunIn = "run-in";
		public static readonly string Overline = "overline";
		public static readonly string LineThrough = "line-through";
		public static readonly string Underline = "underline";
		public static readonly string Separate = "separate";
		public static readonly string Collapse = "collapse";
		public static readonly string Solid = "solid";
		/// <summary>
		/// Size values carry the pt unit in the text, so they can go into a style declaration as
		/// they are.
		/// </summary>
		public static readonly string OnePt = "1pt";
		public static readonly string EightPt = "8pt";
		public static readonly string TenPt = "10pt";
		public static readonly string TwelvePt = "12pt";
		public static readonly string FourteenPt = "14pt";
		public static readonly string EighteenPt = "18pt";
		public static readonly string TwentyFourPt = "24pt";
		public static readonly string ThirtySixPt = "36pt";
		public static readonly string Black = "black";
	}

	/// <summary>
	/// Font style names.
	/// </summary>
	internal static class FontStyleNames
	{
		/// <summary>
		/// Capitalized names rather than CSS keywords; Overline and Underline here differ in case
		/// from the CssValues entries of the same words, so an ordinal comparison between the two
		/// sets does not match.
		/// </summary>
		public static readonly string Overline = "Overline";
		public static readonly string Underline = "Underline";
		public static readonly string Strikeout = "Strikeout";
		public static readonly string Bold = "Bold";
		public static readonly string Italic = "Italic";
		public static readonly string Hidden = "Hidden";
		public static readonly string ForeColor = "ForeColor";
		public static readonly string FontName = "FontName";
	}

	internal static class TextStyles
	{
		internal static class TextDecorationValues
		{
			/// <summary>
			/// Localized labels read from LocalizedStrings once, when this class initializes, so
			/// they keep that text even if the UI culture changes later; Value1 to Value4 line up
			/// by position with the keywords in TextTransformValues.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.TextTransformNone;
			public static readonly string Value2 = LocalizedStrings.TextTransformCapitalize;
			public static readonly string Value3 = LocalizedStrings.TextTransformLowercase;
			public static readonly string Value4 = LocalizedStrings.TextTransformUppercase;
		}

		internal static class TextTransformValues
		{
			/// <summary>
			/// Same order as the labels above, none through uppercase.
			/// </summary>
			public static readonly string None = "none";
			public static readonly string Capitalize = "capitalize";
			public static readonly string Lowercase = "lowercase";
			public static readonly string Uppercase = "uppercase";
		}
	}

	internal static class BackgroundStyles
	{
		internal static class BackgroundAttachmentValues
		{
			/// <summary>
			/// Four repeat labels, in the order of BackgroundRepeatValues: both directions,
			/// horizontal, vertical, none.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.BackgroundRepeatBoth;
			public static readonly string Value2 = LocalizedStrings.BackgroundRepeatHorizontally;
			public static readonly string Value3 = LocalizedStrings.BackgroundRepeatVertically;
			public static readonly string Value4 = LocalizedStrings.BackgroundRepeatNoRepeat;
		}

		internal static class BackgroundRepeatValues
		{
			/// <summary>
			/// repeat-x repeats horizontally and repeat-y vertically, pairing with Value2 and
			/// Value3 above.
			/// </summary>
			public static readonly string Repeat = "repeat";
			public static readonly string RepeatX = "repeat-x";
			public static readonly string RepeatY = "repeat-y";
			public static readonly string NoRepeat = "no-repeat";
		}
	}

	internal static class Alignment2
	{
		internal static class AlignmentCodes
		{
			/// <summary>
			/// Seven alignment labels in alphabetical order, matching AlignmentNames entry for
			/// entry.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.AlignmentBottom;
			public static readonly string Value2 = LocalizedStrings.AlignmentCenter;
			public static readonly string Value3 = LocalizedStrings.AlignmentDefault;
			public static readonly string Value4 = LocalizedStrings.AlignmentLeft;
			public static readonly string Value5 = LocalizedStrings.AlignmentMiddle;
			public static readonly string Value6 = LocalizedStrings.AlignmentRight;
			public static readonly string Value7 = LocalizedStrings.AlignmentTop;
		}

		internal static class AlignmentNames
		{
			/// <summary>
			/// Lowercase keywords; Default sits between Center and Left so that positions match the
			/// labels.
			/// </summary>
			public static readonly string Bottom = "bottom";
			public static readonly string Center = "center";
			public static readonly string Default = "default";
			public static readonly string Left = "left";
			public static readonly string Middle = "middle";
			public static readonly string Right = "right";
			public static readonly string Top = "top";
		}
	}

	internal static class BorderStyles
	{
		internal static class BorderStyleCodes
		{
			/// <summary>
			/// Ten labels, Value1 for none through Value10 for solid, paired by position with
			/// BorderStyleNames.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.BorderStyleNone;
			public static readonly string Value2 = LocalizedStrings.BorderStyleDashed;
			public static readonly string Value3 = LocalizedStrings.BorderStyleDotted;
			public static readonly string Value4 = LocalizedStrings.BorderStyleDouble;
			public static readonly string Value5 = LocalizedStrings.BorderStyleGroove;
			public static readonly string Value6 = LocalizedStrings.BorderStyleHidden;
			public static readonly string Value7 = LocalizedStrings.BorderStyleInset;
			public static readonly string Value8 = LocalizedStrings.BorderStyleOutset;
			public static readonly string Value9 = LocalizedStrings.BorderStyleRidge;
			public static readonly string Value10 = LocalizedStrings.BorderStyleSolid;
		}

		internal static class BorderStyleNames
		{
			/// <summary>
			/// In CSS border-collapse tables, hidden wins a border conflict while none loses it;
			/// elsewhere the two draw the same.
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
	}

	internal static class BorderWidths
	{
		internal static class BorderWidthCodes
		{
			/// <summary>
			/// Three labels paired with the CSS width keywords, whose exact pixel size the renderer
			/// chooses.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.BorderWidthThin;
			public static readonly string Value2 = LocalizedStrings.BorderWidthMedium;
			public static readonly string Value3 = LocalizedStrings.BorderWidthThick;
		}

		internal static class BorderWidthNames
		{
			public static readonly string Thin = "thin";
			public static readonly string Medium = "medium";
			public static readonly string Thick = "thick";
		}
	}

	internal static class TextAlignments
	{
		internal static class TextAlignCodes
		{
			/// <summary>
			/// The order here is center, justify, right, left rather than alphabetical, and
			/// TextAlignNames follows the same order.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.TextAlignCenter;
			public static readonly string Value2 = LocalizedStrings.TextAlignJustify;
			public static readonly string Value3 = LocalizedStrings.TextAlignRight;
			public static readonly string Value4 = LocalizedStrings.TextAlignLeft;
		}

		internal static class TextAlignNames
		{
			public static readonly string Center = "center";
			public static readonly string Justify = "justify";
			public static readonly string Right = "right";
			public static readonly string Left = "left";
		}
	}

	internal static class PositionStyles
	{
		internal static class PositionCodes
		{
			/// <summary>
			/// Five labels in the same order as PositionNames.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.PositionAbsolute;
			public static readonly string Value2 = LocalizedStrings.PositionFixed;
			public static readonly string Value3 = LocalizedStrings.PositionRelative;
			public static readonly string Value4 = LocalizedStrings.PositionStatic;
			public static readonly string Value5 = LocalizedStrings.PositionAuto;
		}

		internal static class PositionNames
		{
			public static readonly string Absolute = "absolute";
			public static readonly string Fixed = "fixed";
			public static readonly string Relative = "relative";
			public static readonly string Static = "static";
			public static readonly string Auto = "auto";
		}
	}

	internal static class SpacingStyles
	{
		internal static class SpacingCodes
		{
			/// <summary>
			/// A single entry, still kept in the same label and keyword pair shape as the other
			/// groups.
			/// </summary>
			public static readonly string Value1 = LocalizedStrings.SpacingNormal;
		}

		internal static class SpacingNames
		{
			public static readonly string Normal = "normal";
		}
	}

	internal static class WordSpacingStyles
	{
		internal static class WordSpacingCodes
		{
			public static readonly string Value1 = LocalizedStrings.LineHeightNormal;
		}

		internal static class WordSpacingNames
		{
			/// <summary>
			/// Same keyword as SpacingNames.Normal, held in a separate field.
			/// </summary>
			public static readonly string Normal = "normal";
		}
	}

	internal static class ElementNames
	{
		/// <summary>
		/// Nine localized measurement unit labels; unlike the other label groups, no keyword list
		/// sits beside them.
		/// </summary>
		public static readonly string Name1 = LocalizedStrings.MeasurementCentimeters;
		public static readonly string Name2 = LocalizedStrings.MeasurementEms;
		public static readonly string Name3 = LocalizedStrings.MeasurementInches;
		public static readonly string Name4 = LocalizedStrings.MeasurementMillimeters;
		public static readonly string Name5 = LocalizedStrings.MeasurementPercentage;
		public static readonly string Name6 = LocalizedStrings.MeasurementPicas;
		public static readonly string Name7 = LocalizedStrings.MeasurementPixels;
		public static readonly string Name8 = LocalizedStrings.MeasurementPoints;
		public static readonly string Name9 = LocalizedStrings.MeasurementXHeight;
	}

	internal static class ItemNames
	{
		/// <summary>
		/// Labels for whether a style value is inherited, overridden or specified.
		/// </summary>
		public static readonly string Name1 = LocalizedStrings.StyleInherited;
		public static readonly string Name2 = LocalizedStrings.StyleOverridden;
		public static readonly string Name3 = LocalizedStrings.StyleSpecified;
	}

	internal class EditorDefaults
	{
		public EditorDefaults()
		{
		}

		/// <summary>
		/// Preview texts read from LocalizedStrings when the class initializes; DefaultDepth below
		/// is static readonly rather than const, so callers read it at run time.
		/// </summary>
		public static readonly string PrimaryName = LocalizedStrings.PreviewParagraphText;
		public static readonly string SecondaryName = LocalizedStrings.PreviewText;
		public static readonly int DefaultDepth = 6;
	}

	/// <summary>
	/// Define a set of command identifiers.
	/// </summary>
	internal class ToolCommands
	{
		public ToolCommands()
		{
		}

		/// <summary>
		/// Each identifier equals its field name without the Command suffix, so CutCommand holds
		/// "Cut"; plain static fields, so they can be reassigned at run time.
		/// </summary>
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

		/// <summary>
		/// Insert and Delete plus the table commands for rows, columns, cells and the whole table.
		/// </summary>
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

		/// <summary>
		/// Separator identifiers name the gaps between command groups rather than commands; each
		/// string equals its field name.
		/// </summary>
		public static string ListSeparator = "ListSeparator";
		public static string FormattingSeparator = "FormattingSeparator";
		public static string InsertSeparator = "InsertSeparator";
		public static string ObjectSeparator = "ObjectSeparator";
		public static string MergeSeparator = "MergeSeparator";
		public static string PropertiesSeparator = "PropertiesSeparator";

		/// <summary>
		/// Comment command identifiers also equal their field names, with no Command suffix on
		/// either.
		/// </summary>
		public static string AddComment = "AddComment";
		public static string EditComment = "EditComment";
		public static string ReplyComment = "ReplyComment";
		public static string RemoveComment = "RemoveComment";
	}
}
