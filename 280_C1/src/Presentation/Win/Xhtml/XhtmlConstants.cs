/*
 * Holds the string constants an XHTML editing layer works with, grouped into nested classes:
 * doctype declarations, link target keywords, "c1-" prefixed class and id names, XML namespaces
 * and prefixes, custom tag and attribute names, CSS property and value names, and HTML attribute
 * names. Most fields are public static strings that are not readonly, so any code in the assembly
 * can reassign them at runtime. The const fields are instead copied into call sites at compile
 * time. CssProperties is the only class with behaviour: on first use, its static constructor
 * builds a hyphen-free lookup of every property name it registers.
 */
#region Using directives

using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

#endregion

namespace Presentation.Win.Xhtml
{
	#region Constants classes
	/// <summary>
	/// Outer class with no members of its own; it only scopes the nested constant groups, all
	/// internal to this assembly.
	/// </summary>
	internal class XhtmlConstants
	{
		internal class DocumentTitles
		{
			public const string DocumentTitle = "Document Title";
		}

		internal class DocTypes
		{
			/// <summary>
			/// Composite format string whose {0} takes a system identifier, e.g.
			/// string.Format(DoctypeSystemFormat, "x.dtd") yields &lt;!DOCTYPE html SYSTEM
			/// 'x.dtd'&gt;. The single quotes let the verbatim literal go without doubled quotes.
			/// </summary>
			public static string DoctypeSystemFormat = @"<!DOCTYPE html SYSTEM '{0}'>";

			/// <summary>
			/// In a verbatim literal each doubled quote becomes one quote, so the stored text is an
			/// ordinary double-quoted PUBLIC doctype.
			/// </summary>
			public static string DoctypeXhtml11 = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.1//EN"" ""http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd"">";
            
            public static string DoctypeXhtml10Transitional = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">";
		}

		internal class ActiveXClassIds
		{
			public static string ActiveXClassId = @"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000";
		}

		internal class LinkTargets
		{
			/// <summary>
			/// These four values are the reserved browsing-context keywords that the HTML target
			/// attribute accepts; any other text there names a frame or window.
			/// </summary>
			public const string SelfTarget = @"_self";
			public const string TopTarget = @"_top";
			public const string BlankTarget = @"_blank";
			public const string ParentTarget = @"_parent";
		}

		internal class MarkupNames
		{
			public static string IdAttribute = @"id";
			/// <summary>
			/// Plain prefix text; concatenating it with a number such as 5 gives "c1-id-5".
			/// </summary>
			public static string IdPrefix = @"c1-id-";


			/// <summary>
			/// These class names all start with "c1-", which keeps them apart from class names an
			/// author writes, unless an author uses that prefix too.
			/// </summary>
			public static string RuntimeStyleName = @"c1-runtime-style";
			public static string CustomSelectionStyle = @"c1-custom-selection-style";
			public static string CustomHyperlinkStyle = @"c1-custom-hyperlink-style";

			public static string TableBordersStyle = @"c1-table-borders-style";
			public static string FontStyleName = @"c1-font-style";
			public static string IframeBordersStyle = @"c1-iframe-borders-style";
			 
			public static string CustomBookmarkTagsStyle = @"c1-custom-bookmark-tags-style";

			/// <summary>
			/// TransactionPrefix and RedoSuffix join around a middle part, e.g. "c1-transaction-" +
			/// "7" + "-redo" gives "c1-transaction-7-redo".
			/// </summary>
			public static string TransactionPrefix = @"c1-transaction-";
			public static string RedoSuffix = @"-redo";
			/// <summary>
			/// Percent-delimited token; string.Replace on it substitutes a title into any text that
			/// contains it.
			/// </summary>
			public static string TransactionTitlePlaceholder = @"%TransactionTitle%";

			/// <summary>
			/// CommentContainer and CommentContainerStyle hold equal text, so comparing a class
			/// name against either one gives the same result.
			/// </summary>
			public static string CommentContainer = @"c1-comment-container";
			public static string CommentStyle = @"c1-comment-style";
			public static string SelectedCommentStyle = @"c1-selected-comment-style";

            public static string CommentContainerStyle = "c1-comment-container";
            public static string CommentClass = "c1-comment";
            public static string CommentReplyClass = "c1-comment-reply";

			/// <summary>
			/// CommentReplyClass and CommentContainer both begin with this prefix, so a StartsWith
			/// test against it also matches those class names, not only comment ids.
			/// </summary>
			public static string CommentIdPrefix = @"c1-comment-";

			public static string MarkerClass = @"c1-marker";
			/// <summary>
			/// An id built from EndMarkerPrefix, e.g. "c1-end-marker-3", does not start with
			/// MarkerPrefix, so StartsWith tests can tell start and end markers apart. MarkerClass
			/// is MarkerPrefix without its trailing hyphen.
			/// </summary>
			public static string MarkerPrefix = @"c1-marker-";
			public static string EndMarkerPrefix = @"c1-end-marker-";
		}

		internal class XmlNamespaces
		{
			public static string XhtmlNamespace = @"http://www.w3.org/1999/xhtml";
			public static string VelteNorNamespace = @"http://www.vendor.example";
			/// <summary>
			/// The XML Namespaces standard binds this URI to xmlns declarations; it must be given
			/// as the namespace when such attributes are created through a namespace-aware DOM.
			/// </summary>
			public static string XmlnsNamespace = @"http://www.w3.org/2000/xmlns/";

			/// <summary>
			/// XmlnsC1Attribute below spells out "xmlns:" followed by this same prefix, so changing
			/// one without the other makes them disagree.
			/// </summary>
			public static string C1Prefix = @"c1";
			public static string VmlPrefix = @"v";
			public static string OfficePrefix = @"o";
		}

		internal class CustomTagNames
		{
			public static string CustomParentAttribute = @"c1-custom-parent";
			public static string CustomizationElement = @"customization";

			public static string ElementsName = @"elements";
			public static string AttributesName = @"attributes";

			/// <summary>
			/// AttributeElement and AttributeName hold the same text "attribute", so either matches
			/// the same element name.
			/// </summary>
			public static string AttributeElement = @"attribute";

			public static string BlockName = @"block";
			public static string ContainerName = @"container";
			public static string InlineName = @"inline";

			public static string ElementName = @"element";
			public static string AttributeName = @"attribute";

			public static string NameAttribute = @"name";
			public static string ValueAttribute = @"value";

			/// <summary>
			/// These names share the "c1-" prefix with the MarkupNames class names, but they name
			/// tags and attributes rather than CSS classes.
			/// </summary>
			public static string CustomStylesTag = @"c1-custom-styles";

			public static string ImportStylesTag = @"c1-import-styles";
			public static string TagAttribute = @"c1-tag";
			public static string TagReplaceAttribute = @"c1-tag-replace";
			public static string HrefAttribute = @"c1-href";
			public static string TypeAttribute = @"c1-type";

			public static string XmlnsC1Attribute = @"xmlns:c1";

			public static string BookmarkTag = @"c1-bookmark";
			public static string HyperlinkTag = @"c1-hyperlink";

			public static string DivTag = @"div";
			/// <summary>
			/// DivTag and DivBlockTag are both "div"; a test against either accepts the same
			/// elements.
			/// </summary>
			public static string DivBlockTag = @"div";
			public static string AnchorTag = @"a";

		}

		/// <summary>
		/// Static class whose static constructor fills ProcessedNames and NameMap from the
		/// property-name fields below. It runs once, before the first access to any member.
		/// </summary>
		internal static class CssProperties
		{
         /// <summary>
         /// The readonly modifier fixes only the reference; entries can still be added or removed.
         /// It holds one hyphen-free entry per AddName call, in call order, and a repeated name
         /// would appear twice.
         /// </summary>
         public static readonly List<string> ProcessedNames = new List<string>();
		  /// <summary>
		  /// Keyed by the hyphenated CSS name and mapped to the hyphen-free form. The default
		  /// Hashtable comparer is case-sensitive, so "Font-Size" finds nothing. The field is not
		  /// readonly, so the whole table can be swapped.
		  /// </summary>
		  public static Hashtable NameMap = new Hashtable();

		  /// <summary>
		  /// Strips every hyphen and records the result in both collections, e.g.
		  /// "border-bottom-color" becomes "borderbottomcolor" and "zoom" stays "zoom". The
		  /// Hashtable indexer overwrites an existing key rather than throwing, while the list
		  /// gains a second entry. A null name throws at Replace.
		  /// </summary>
		  private static void AddName(string name)
		  {
		    string id = name.Replace("-", string.Empty);
		    ProcessedNames.Add(id);
            NameMap[name] = id;
		  }

			/// <summary>
			/// These fields are not readonly, but the static constructor reads them only once.
			/// Reassigning one later leaves NameMap and ProcessedNames keyed by the old text.
			/// </summary>
			public static string Background = "background";
			public static string BackgroundAttachment = "background-attachment";
			public static string BackgroundColor = "background-color";
			public static string BackgroundImage = "background-image";
			public static string BackgroundPosition = "background-position";
			/// <summary>
			/// Yields "backgroundpositionx" in NameMap; the trailing "-x" is merged like any other
			/// hyphen.
			/// </summary>
			public static string BackgroundPositionX = "background-position-x";
			public static string BackgroundPositionY = "background-position-y";
			public static string BackgroundRepeat = "background-repeat";
			public static string Behavior = "behavior";
			public static string Border = "border";
			public static string BorderBottom = "border-bottom";
			/// <summary>
			/// Concatenating two literals is folded at compile time, so the value is exactly
			/// "border-bottom-color".
			/// </summary>
			public static string BorderBottomColor = "border-bottom-" + "color";
			public static string BorderBottomStyle = "border-bottom-" + "style";
			public static string BorderBottomWidth = "border-bottom-" + "width";
			public static string BorderCollapse = "border-collapse";
			public static string BorderColor = "border-color";
			public static string BorderLeft = "border-left";
			public static string BorderLeftColor = "border-left-" + "color";
			public static string BorderLeftStyle = "border-left-" + "style";
			public static string BorderLeftWidth = "border-left-" + "width";
			public static string BorderRight = "border-right";
			public static string BorderRightColor = "border-right-" + "color";
			public static string BorderRightStyle = "border-right-" + "style";
			public static string BorderRightWidth = "border-right-" + "width";
			public static string BorderStyle = "border-style";
			public static string BorderTop = "border-top";
			public static string BorderTopColor = "border-top-" + "color";
			public static string BorderTopStyle = "border-top-" + "style";
			public static string BorderTopWidth = "border-top-" + "width";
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

			/// <summary>
			/// Float sits apart from the alphabetical run, but it is registered between Right and
			/// TextAlign, so its place in ProcessedNames follows that call order.
			/// </summary>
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
			/// <summary>
			/// Maps to "zindex"; a name containing only letters and hyphens always loses its
			/// hyphens this way.
			/// </summary>
			public static string ZIndex = "z-index";
			public static string Zoom = "zoom";

      /// <summary>
      /// C# runs the static field initializers in textual order before this body, so every property
      /// string is already set when AddName reads it. If a call here threw, the type would fail to
      /// initialise and every later access would raise TypeInitializationException.
      /// </summary>
      static CssProperties()
      {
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
		/// Unlike the groups above, these fields are static readonly, so nothing can reassign them
		/// after the type initialises.
		/// </summary>
		internal static class CssValues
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
			/// <summary>
			/// Each size string carries its "pt" unit suffix, so it can go straight into a CSS
			/// value such as a font-size without formatting.
			/// </summary>
			public static readonly string OnePoint = "1pt";
			public static readonly string EightPoint = "8pt";
			public static readonly string TenPoint = "10pt";
			public static readonly string TwelvePoint = "12pt";
			public static readonly string FourteenPoint = "14pt";
			public static readonly string EighteenPoint = "18pt";
			public static readonly string TwentyFourPoint = "24pt";
			public static readonly string ThirtySixPoint = "36pt";
			public static readonly string BlackValue = "black";
		}

		/// <summary>
		/// Declared const, so the values are embedded in each caller at compile time; Id holds the
		/// same text as MarkupNames.IdAttribute.
		/// </summary>
		internal static class HtmlAttributes
		{
			public const string ContentEditable = "contenteditable";
			public const string Id = "id";
			/// <summary>
			/// The name is "class" because it is the HTML attribute name, which is also a C#
			/// keyword.
			/// </summary>
			public const string ClassAttribute = "class";
			public const string Title = "title";
		}
	}
	#endregion
}
