/*
 * Holds the fixed strings used to build and read XHTML documents: doctype declarations, CSS
 * property names and values, HTML attribute names, element ids, namespace URIs, names of custom
 * tags and hyperlink target keywords. Each group sits in its own nested class, so callers write it
 * as Const.Group.Name. Only HTMLStyleAttributes has logic: its static constructor runs Add for
 * each property name, filling a list and a lookup table of the hyphen-free forms. That work
 * happens once, on first access to any static member of that class, and it reads the field values
 * as they stand at that moment.
 */
namespace C1.Win.Xhtml
{
	/// <summary>
	/// Has no members of its own; it only groups the nested classes. With no access modifier it is
	/// internal to the assembly.
	/// </summary>
	class Const
	{
		#region Common
		internal class Common
		{
			/// <summary>
			/// Title text used when a document has no title of its own.
			/// </summary>
			public const string DefaultDocumentTitle = "Document Title";
		}

		#endregion

		#region DTD
		/// <summary>
		/// Doctype lines written at the top of a document; one of them is chosen by the wanted
		/// document type.
		/// </summary>
		internal class DTD
		{
			/// <summary>
			/// A format string whose {0} slot takes the path of a DTD file, for example
			/// string.Format(CustomDTD, "my.dtd") gives a doctype with SYSTEM 'my.dtd'. Its single
			/// quotes are valid XML delimiters for the system identifier.
			/// </summary>
			public static string CustomDTD = "<!DOCTYPE html SYSTEM '{0}'>";
			/// <summary>
			/// The standard XHTML 1.1 doctype, which has no transitional form.
			/// </summary>
			public static string StrictDTD = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">";
			/// <summary>
			/// The standard XHTML 1.0 Transitional doctype, which allows more of the older
			/// presentational markup than 1.1.
			/// </summary>
			public static string TransitionalDTD = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">";
			
		}
		#endregion

		#region HTMLStyleAttributes
		/// <summary>
		/// CSS property names as written in a style attribute, plus two collections built from them
		/// by the static constructor below.
		/// </summary>
		internal static class HTMLStyleAttributes
		{
			/// <summary>
			/// Hyphen-free property names in the order the constructor adds them; a name added
			/// twice would show up twice here.
			/// </summary>
			public static System.Collections.Generic.List<string> Names = new System.Collections.Generic.List<string>();
			/// <summary>
			/// Maps each hyphenated CSS name to its hyphen-free form, for example
			/// "border-top-color" to "bordertopcolor". Hashtable keys use the default string
			/// comparison, so a lookup with "Border-Top-Color" finds nothing.
			/// </summary>
			public static System.Collections.Hashtable NamesByHTMLName = new System.Collections.Hashtable();


			/// <summary>
			/// These fields are not readonly, but changing one after the static constructor has run
			/// leaves Names and NamesByHTMLName holding the old value.
			/// </summary>
			public static string Background			= "background";
			public static string BackgroundAttachment	= "background-attachment";
			public static string BackgroundColor		= "background-color";
			public static string BackgroundImage		= "background-image";
			public static string BackgroundPosition		= "background-position";
			public static string BackgroundPositionX	= "background-position-x";
			public static string BackgroundPositionY	= "background-position-y";
			public static string BackgroundRepeat		= "background-repeat";
			public static string Behavior	= "behavior";
			public static string Border			= "border";
			public static string BorderBottom		= "border-bottom";
			public static string BorderBottomColor		= "border-bottom-color";
			public static string BorderBottomStyle		= "border-bottom-style";
			public static string BorderBottomWidth		= "border-bottom-width";
			public static string BorderCollapse		= "border-collapse";
			public static string BorderColor		= "border-color";
			public static string BorderLeft			= "border-left";
			public static string BorderLeftColor		= "border-left-color";
			public static string BorderLeftStyle		= "border-left-style";
			public static string BorderLeftWidth		= "border-left-width";
			public static string BorderRight		= "border-right";
			public static string BorderRightColor		= "border-right-color";
			public static string BorderRightStyle		= "border-right-style";
			public static string BorderRightWidth		= "border-right-width";
			public static string BorderStyle		= "border-style";
			public static string BorderTop			= "border-top";
			public static string BorderTopColor		= "border-top-color";
			public static string BorderTopStyle		= "border-top-style";
			public static string BorderTopWidth		= "border-top-width";
			public static string BorderWidth		= "border-width";
			public static string Bottom			= "bottom";
			public static string Clear			= "clear";
			public static string Clip			= "clip";
			public static string Color			= "color";
			public static string Cursor			= "cursor";
			public static string Direction			= "direction";
			public static string Display			= "display";
			public static string Filter			= "filter";
			public static string Font			= "font";
			public static string FontFamily			= "font-family";
			public static string FontSize			= "font-size";
			public static string FontStyle			= "font-style";
			public static string FontVariant		= "font-variant";
			public static string FontWeight			= "font-weight";
			public static string Height			= "height";
			public static string LayoutFlow		= "layout-flow";
			public static string LayoutGrid			= "layout-grid";
			public static string LayoutGridChar		= "layout-grid-char";
			public static string LayoutGridLine		= "layout-grid-line";
			public static string LayoutGridMode		= "layout-grid-mode";
			public static string LayoutGridType		= "layout-grid-type";
			public static string Left			= "left";
			public static string LetterSpacing		= "letter-spacing";
			public static string LineBreak			= "line-break";
			public static string LineHeight			= "line-height";
			public static string ListStyle			= "list-style";
			public static string ListStylePosition		= "list-style-position";
			public static string ListStyleImage		= "list-style-image";
			public static string ListStyleType		= "list-style-type";
			public static string Margin			= "margin";
			public static string MarginBottom		= "margin-bottom";
			public static string MarginLeft			= "margin-left";
			public static string MarginRight		= "margin-right";
			public static string MarginTop			= "margin-top";
			public static string MaxHeight		= "max-height";
			public static string MaxWidth			= "max-width";
			public static string MinHeight		= "min-height";
			public static string MinWidth		= "min-width";
			public static string Overflow			= "overflow";
			public static string OverflowX		= "overflow-x";
			public static string OverflowY		= "overflow-y";
			public static string Padding			= "padding";
			public static string PaddingBottom		= "padding-bottom";
			public static string PaddingLeft		= "padding-left";
			public static string PaddingRight		= "padding-right";
			public static string PaddingTop		= "padding-top";
			public static string PageBreakAfter		= "page-break-after";
			public static string PageBreakBefore		= "page-break-before";
			public static string Position			= "position";
			public static string Right			= "right";
			public static string Float			= "float";
			public static string TextAlign			= "text-align";
			public static string TextAlignLast		= "text-align-last";
			public static string TextAutospace		= "text-autospace";
			public static string TextDecoration		= "text-decoration";
			public static string TextIndent		= "text-indent";
			public static string TextJustify		= "text-justify";
			public static string TextKashidaSpace		= "text-kashida-space";
			public static string TextOverflow		= "text-overflow";
			public static string TextTransform		= "text-transform";
			public static string TextUnderlinePosition	= "text-underline-position";
			public static string Top			= "top";
			public static string UnicodeBidi		= "unicode-bidi";
			public static string VerticalAlign		= "vertical-align";
			public static string Visibility		= "visibility";
			public static string WhiteSpace		= "white-space";
			public static string Width			= "width";
			public static string WordBreak		= "word-break";
			public static string WordSpacing		= "word-spacing";
			public static string WordWrap			= "word-wrap";
			public static string WritingMode		= "writing-mode";
			public static string ZIndex			= "z-index";
			public static string Zoom = "zoom";

			/// <summary>
			/// Strips every hyphen to make the key: "text-align-last" gives "textalignlast" and
			/// "z-index" gives "zindex". The key goes both into the list and into the table under
			/// the original name, and the indexer assignment overwrites any entry already there
			/// instead of throwing.
			/// </summary>
			private static void Add(string value)
			{
				var key = value.Replace("-", "");
				Names.Add(key);
				NamesByHTMLName[value] = key;
			}

			/// <summary>
			/// Runs once, before the first use of any static member of this class. All field
			/// initializers run before this body, so every name passed to Add already holds its
			/// string.
			/// </summary>
			static HTMLStyleAttributes()
			{
				// The order of these calls sets the order of Names; a property with no Add call
				// here is missing from both collections.
				Add(Background);
				Add(BackgroundAttachment);
				Add(BackgroundColor);
				Add(BackgroundImage);
				Add(BackgroundPosition);
				Add(BackgroundPositionX);
				Add(BackgroundPositionY);
				Add(BackgroundRepeat);
				Add(Behavior);
				Add(Border);
				Add(BorderBottom);
				Add(BorderBottomColor);
				Add(BorderBottomStyle);
				Add(BorderBottomWidth);
				Add(BorderCollapse);
				Add(BorderColor);
				Add(BorderLeft);
				Add(BorderLeftColor);
				Add(BorderLeftStyle);
				Add(BorderLeftWidth);
				Add(BorderRight);
				Add(BorderRightColor);
				Add(BorderRightStyle);
				Add(BorderRightWidth);
				Add(BorderStyle);
				Add(BorderTop);
				Add(BorderTopColor);
				Add(BorderTopStyle);
				Add(BorderTopWidth);
				Add(BorderWidth);
				Add(Bottom);
				Add(Clear);
				Add(Clip);
				Add(Color);
				Add(Cursor);
				Add(Direction);
				Add(Display);
				Add(Filter);
				Add(Font);
				Add(FontFamily);
				Add(FontSize);
				Add(FontStyle);
				Add(FontVariant);
				Add(FontWeight);
				Add(Height);
				Add(LayoutFlow);
				Add(LayoutGrid);
				Add(LayoutGridChar);
				Add(LayoutGridLine);
				Add(LayoutGridMode);
				Add(LayoutGridType);
				Add(Left);
				Add(LetterSpacing);
				Add(LineBreak);
				Add(LineHeight);
				Add(ListStyle);
				Add(ListStylePosition);
				Add(ListStyleImage);
				Add(ListStyleType);
				Add(Margin);
				Add(MarginBottom);
				Add(MarginLeft);
				Add(MarginRight);
				Add(MarginTop);
				Add(MaxHeight);
				Add(MaxWidth);
				Add(MinHeight);
				Add(MinWidth);
				Add(Overflow);
				Add(OverflowX);
				Add(OverflowY);
				Add(Padding);
				Add(PaddingBottom);
				Add(PaddingLeft);
				Add(PaddingRight);
				Add(PaddingTop);
				Add(PageBreakAfter);
				Add(PageBreakBefore);
				Add(Position);
				Add(Right);
				Add(Float);
				Add(TextAlign);
				Add(TextAlignLast);
				Add(TextAutospace);
				Add(TextDecoration);
				Add(TextIndent);
				Add(TextJustify);
				Add(TextKashidaSpace);
				Add(TextOverflow);
				Add(TextTransform);
				Add(TextUnderlinePosition);
				Add(Top);
				Add(UnicodeBidi);
				Add(VerticalAlign);
				Add(Visibility);
				Add(WhiteSpace);
				Add(Width);
				Add(WordBreak);
				Add(WordSpacing);
				Add(WordWrap);
				Add(WritingMode);
				Add(ZIndex);
				Add(Zoom);
			}
		}
		#endregion

		#region HTMLStyleAttributeValue
		/// <summary>
		/// Common CSS values. They are static readonly, so the strings are read at run time and
		/// can't be reassigned.
		/// </summary>
		internal static class HTMLStyleAttributeValue
		{
			public static readonly string None = "none";
			public static readonly string Normal= "normal";
			public static readonly string Bold = "bold";
			public static readonly string Italic = "italic";
			public static readonly string RunIn = "run-in";
			public static readonly string Overline = "overline";
			public static readonly string LineThrough = "line-through";
			public static readonly string Underline = "underline";
			public static readonly string Separate = "separate";
			public static readonly string Collapse = "collapse";
			public static readonly string StyleSolid = "solid";
			/// <summary>
			/// Point sizes as CSS values; 1pt goes with StyleSolid for thin borders, and the others
			/// serve as font-size values.
			/// </summary>
			public static readonly string Width1pt = "1pt";
			public static readonly string Width8pt = "8pt";
			public static readonly string Width10pt= "10pt";
			public static readonly string Width12pt= "12pt";
			public static readonly string Width14pt= "14pt";
			public static readonly string Width18pt= "18pt";
			public static readonly string Width24pt= "24pt";
			public static readonly string Width36pt= "36pt";
			public static readonly string Black		= "black";
		}

		#endregion

		#region HTMLAttributes
		/// <summary>
		/// HTML attribute names. Being const, their values are copied into each place that uses
		/// them at compile time.
		/// </summary>
		internal static class HTMLAttributes
		{
			public const string ContentEditable = "contenteditable";
			public const string ID = "id";
			public const string Class = "class";
			public const string Title = "title";
		}

		#endregion

		#region IDs
		/// <summary>
		/// Element ids and class names the editor puts into documents; all but ID start with "c1-"
		/// so that they stand apart from the ids a document already has.
		/// </summary>
		internal class IDs
		{
			public static string ID = "id";

			/// <summary>
			/// A prefix; a full temporary id is this string plus a suffix added elsewhere.
			/// </summary>
			public static string PrefixTempID = "c1-id-";

			public static string RuntimeStyleID			= "c1-runtime-style";
			public static string CustomSelectionStyleID	= "c1-custom-selection-style";
			public static string CustomHyperlinkStyleID	= "c1-custom-hyperlink-style";

			public static string TableBordersStyleID	= "c1-table-borders-style";
			public static string FontStyleID			= "c1-font-style";
			public static string IframeBordersStyleID	= "c1-iframe-borders-style";

			public static string StyleForCustomBookmarkTagsID	= "c1-custom-bookmark-tags-style";

			/// <summary>
			/// The start of a transaction id; TransactionRedoPostfix is added to the end of the id
			/// for the redo entry.
			/// </summary>
			public static string TransactionID				= "c1-transaction-";
			public static string TransactionRedoPostfix		= "-redo";
			/// <summary>
			/// A token set off by percent signs, meant to be found in text and replaced by a
			/// transaction title.
			/// </summary>
			public static string TransactionTitleWildSpace	= "%TransactionTitle%";

			#region comment
			/// <summary>
			/// CommentContainerID and CommentContainerStyle hold the same text, one as an element
			/// id and one as a style name, so changing one doesn't change the other.
			/// </summary>
			public static string CommentContainerID = "c1-comment-container";
			public static string CommentStyleSheet = "c1-comment-style";
			public static string SelectedCommentStyleSheet = "c1-selected-comment-style";

			public static string CommentContainerStyle = "c1-comment-container";
			public static string CommentStyle = "c1-comment";
			public static string CommentReplyStyle = "c1-comment-reply";
			/// <summary>
			/// Prefix for the id of a single comment; the part that tells comments apart is added
			/// after it.
			/// </summary>
			public static string CommentID = "c1-comment-";
			public static string CommentMarkerStyle = "c1-marker";
			/// <summary>
			/// A comment's start marker and end marker take separate prefixes, so both can carry
			/// the same suffix without their ids clashing.
			/// </summary>
			public static string CommentMarkerPrefix = "c1-marker-";
			public static string CommentMarkerEndPrefix = "c1-end-marker-";
			#endregion
		}
		#endregion

		#region Namespaces
		/// <summary>
		/// Namespace URIs and prefixes used when writing or reading XML names.
		/// </summary>
		internal class Namespaces
		{
			/// <summary>
			/// The standard XHTML namespace, and below it the reserved namespace for xmlns
			/// declarations, which the XML DOM expects when xmlns attributes are set by namespace.
			/// </summary>
			public static string XHTML		= "http://www.w3.org/1999/xhtml";
			public static string C1			= "http://www.vendor.example";
			public static string XMLNS		= "http://www.w3.org/2000/xmlns/";
			/// <summary>
			/// Prefix bound to the C1 namespace; CustomTags.XMLNSC1 is the attribute that declares
			/// that binding.
			/// </summary>
			public static string C1Prefix	= "c1";

			/// <summary>
			/// The short prefixes "v" and "o" as they stand; they are kept separate from C1Prefix.
			/// </summary>
			public static string WordPrefixV = "v";
			public static string WordPrefixO = "o";
		}
		#endregion

		#region CLSID
		/// <summary>
		/// Class ids written into object elements.
		/// </summary>
		internal class CLSID
		{
			/// <summary>
			/// The full "clsid:" form as it appears in an object element's classid attribute.
			/// </summary>
			public static string FlashPlayer = "clsid:D27CDB6E-AE6D-11cf-96B8-444553540000";
		}
		#endregion

		#region CustomTags
		/// <summary>
		/// Names of custom tags and attributes, and the XML element and attribute names of the
		/// customization file, whose root tag is RootTag.
		/// </summary>
		internal class CustomTags
		{
			/// <summary>
			/// Name of a temporary parent element put around content while it is being worked on.
			/// </summary>
			public static string TempParentElement	= "c1-custom-parent";

			public static string RootTag			= "customization";
			public static string Elements			= "elements";
			public static string Attributes			= "attributes";
			public static string Attribute			= "attribute";
			public static string BlockTag			= "block";
			public static string ContainerTag		= "container";
			public static string InlineTag			= "inline";
			public static string ElementTag			= "element";
			/// <summary>
			/// Has the same text as Attribute above: one names an XML element and the other an XML
			/// attribute, so the two can be told apart in code even though their values match.
			/// </summary>
			public static string AttributeAttr		= "attribute";
			public static string NameAttr			= "name";
			public static string ValueAttr			= "value";

			public static string CustomStyleTagID	= "c1-custom-styles";
			public static string ImportStyleTagID	= "c1-import-styles";

			/// <summary>
			/// Attributes set on elements to hold an original tag name, a replacement tag, a link
			/// target or a type.
			/// </summary>
			public static string C1Tag				= "c1-tag";
			public static string C1TagReplace		= "c1-tag-replace";
			public static string C1Href				= "c1-href";
			public static string C1Type				= "c1-type";

			public static string XMLNSC1			= "xmlns:c1";

			public static string C1Bookmark			= "c1-bookmark";
			public static string C1Hyperlink		= "c1-hyperlink";

			/// <summary>
			/// Comments are built from plain HTML elements: divs for the container and for each
			/// comment, and an anchor for each marker.
			/// </summary>
			public static string CommentContainer	= "div";
			public static string Comment			= "div";
			public static string CommentMarker		= "a";
		}
		#endregion

		#region HyperlinkTargets
		/// <summary>
		/// The standard HTML target keywords for a link: same frame, whole window, new window and
		/// parent frame.
		/// </summary>
		internal class HyperlinkTargets
		{
			public const string TargetSameFrame = "_self";
			public const string TargetWholePage = "_top";
			public const string TargetNewWindow = "_blank";
			public const string TargetParentFrame = "_parent";
		}
		#endregion
	}
}
