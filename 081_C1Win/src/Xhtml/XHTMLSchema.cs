/*
 * Holds an XHTML content model, meaning which elements may nest in which and which attributes and
 * inline style properties each one accepts, and uses it to repair XML fragments in place. Init
 * fills the _tags and _styleAttributes tables once from the constructor. The strict flag leaves
 * out legacy names, and the custom tag definitions are merged in. CheckText loads a fragment into
 * a wrapper element of a reusable scratch XmlDocument, runs optional table and comment fixers,
 * then calls CheckNode. CheckNode sorts each element's children into remove, replace, enclose or
 * move-up actions chosen by Element.Compare and FindChildElementChain, applies them after the
 * walk, and re-checks disturbed parents until none are left. Change events on the scratch document
 * record whether anything was altered and ask the validator for ids, while CheckUniqueID keeps id
 * values distinct within one pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using XmlDocument = System.Xml.XmlDocument;
using XmlNode = System.Xml.XmlNode;
using XmlElement = System.Xml.XmlElement;
using XmlAttribute = System.Xml.XmlAttribute;
using C1.Win.Localization;
using XmlResolver = System.Xml.XmlResolver;
using XmlNodeType = System.Xml.XmlNodeType;
using XmlNodeChangedEventArgs = System.Xml.XmlNodeChangedEventArgs;
using XmlNodeChangedAction = System.Xml.XmlNodeChangedAction;
using XmlNodeList = System.Xml.XmlNodeList;
using XmlNamespaceManager = System.Xml.XmlNamespaceManager;

namespace C1.Win.Xhtml
{
	/// <summary>
	/// This class represents schema information for xhtml.
	/// </summary>
	internal class XHTMLSchema
	{
		/// <summary>
		/// Flags that represent categories of xhtml elements.
		/// </summary>
		internal class ElementFlags
		{
			/// <summary>
			/// The element is an inline element.
			/// </summary>
			public const ulong Inline = 1;
			/// <summary>
			/// The element is a paragraph.
			/// </summary>
			public const ulong Paragraph = 4;
			/// <summary>
			/// The element is a table.
			/// </summary>
			public const ulong Table = 8;
			/// <summary>
			/// Only one tag of the group can be present.
			/// </summary>
			public const ulong OneTagTypeIsRequired = 16;
			/// <summary>
			/// The element is a cell of a table.
			/// </summary>
			public const ulong TableCell = 32;
			/// <summary>
			/// The element is the root "html" element.
			/// </summary>
			public const ulong Html = 64;
			/// <summary>
			/// The element is the "head" element that represents html head.
			/// </summary>
			public const ulong Head = 128;
			/// <summary>
			/// The element is the "body" element that represents html body.
			/// </summary>
			public const ulong Body = 512;
			/// <summary>
			/// The element accepts plain text.
			/// </summary>
			public const ulong PCDATA = 1024;
			/// <summary>
			/// The element requires children to be in the document.
			/// </summary>
			public const ulong ChildrenRequired = 2048;
			/// <summary>
			/// The element is a list.
			/// </summary>
			public const ulong List = 4096;
			/// <summary>
			/// The element is an item of a list.
			/// </summary>
			public const ulong ListItem = 8192;
			/// <summary>
			/// This element has content of block levels, used for <div></div> elements.
			/// </summary>
			public const ulong BlockContainer = 16384;
			/// <summary>
			/// This element is a form container.
			/// </summary>
			public const ulong Form = 32768;
			/// <summary>
			/// The element requires plain text.
			/// </summary>
			public const ulong TextRequired = 65536;
			/// <summary>
			/// The element is a structural element of a table.
			/// </summary>
			public const ulong TableStructure = 131072;
		}

		/// <summary>
		/// Represents attribute in xhtml element
		/// </summary>
		internal class Attribute
		{
			/// <summary>
			/// The attribute name.
			/// </summary>
			public string Name;
			/// <summary>
			/// The attribute type.
			/// </summary>
			public Type AttrType;
			/// <summary>
			/// The attribute default type.
			/// </summary>
			public Default Def;
			/// <summary>
			/// The default value.
			/// </summary>
			public string Value;
			/// <summary>
			/// List of possible enum attribute values. Empty for other types.
			/// </summary>
			public List<string> EnumValues;

			/// <summary>
			/// Attribute default type
			/// </summary>
			public enum Default
			{
				/// <summary>
				/// Default value can be ignored.
				/// </summary>
				Implied,
				/// <summary>
				/// Attribute is required.
				/// </summary>
				Required,
				/// <summary>
				/// Attribute has a fixed value.
				/// </summary>
				Fixed
			}

			/// <summary>
			/// Attribute types.
			/// </summary>
			public enum Type
			{
				/// <summary>
				/// CDATA type.
				/// </summary>
				CDATA,
				/// <summary>
				/// CDATA id.
				/// </summary>
				ID,
				/// <summary>
				/// IDREF.
				/// </summary>
				IDREF,
				/// <summary>
				/// A list of space separated references.
				/// </summary>
				IDREFS,
				/// <summary>
				/// NMTOKEN.
				/// </summary>
				NMTOKEN,
				/// <summary>
				/// Enum.
				/// </summary>
				ENUM,
			}

			/// <summary>
			/// Creates new instance of XHTMLSchema.Attribute class.
			/// </summary>
			/// <param name="name">The name of the attribute.</param>
			/// <param name="type">The type of the attribute.</param>
			/// <param name="def">The attribute's default.</param>
			/// <param name="value">The attribute's default value.</param>
			/// <param name="enumValues">List of possible enum definitions.</param>
			public Attribute(string name, Type type, Default def, string value, string[] enumValues)
			{
				this.Name = name;
				this.AttrType = type;
				this.Def = def;
				this.Value = value;
				// A null enumValues still yields an empty list, so IsValidValue and
				// AddRequiredAttributes can call Contains and Count without a null test. The
				// passed array is copied into a new list, so later changes to that array do not
				// reach the attribute.
				if (enumValues != null)
				{
					this.EnumValues = new List<string>(enumValues);
				}
				else
				{
					this.EnumValues = new List<string>();
				}
			}

			/// <summary>
			/// Checks if the value can be assigned to the attribute.
			/// </summary>
			/// <param name="value">Value to check.</param>
			/// <returns>True if the value is valid for this attribute.</returns>
			public bool IsValidValue(string value)
			{
				// Enum values are matched with List.Contains, so the test is case-sensitive. With
				// the values ltr and rtl, "RTL" is rejected here; only AddRequiredAttributes
				// lowers it to a listed value.
				if (this.AttrType == Type.ENUM
					&& !this.EnumValues.Contains(value))
					return false;

				// A fixed attribute accepts only its stored default. For xml:space, which is fixed
				// to preserve, any other value fails, including an empty one.
				if (this.Def == Default.Fixed
					&& this.Value != value)
					return false;

				// CDATA, ID, IDREF, IDREFS and NMTOKEN values are not inspected, so any string
				// passes for them as long as the fixed rule is met.
				return true;
			}
		}

		/// <summary>
		/// Represents style attribute in xhtml element's style attribute.
		/// </summary>
		internal class StyleAttribute
		{
			/// <summary>
			/// The attribute name.
			/// </summary>
			public string Name;

			/// <summary>
			/// List of attribute style types the attribute is presented in.
			/// </summary>
			public List<StyleType> Types;

			/// <summary>
			/// Creates new instance of XHTMLSchema.StyleAttribute class
			/// </summary>
			/// <param name="name">The name of the attribute.</param>
			/// <param name="type">The list of the types.</param>
			public StyleAttribute(string name, StyleType type)
			{
				// Every style property starts with the type it was first registered under.
				// GetStyleAttributeList adds more types through AddType when the same property
				// name turns up in another group.
				this.Name = name;
				this.Types = new List<StyleType>();
				this.Types.Add(type);
			}

			/// <summary>
			/// Adds another style type to the attribute.
			/// </summary>
			/// <param name="type">Value to add.</param>
			public void AddType(StyleType type)
			{
				// Repeats are skipped, so each StyleType value appears once in Types however often
				// the property is registered.
				if (!this.Types.Contains(type))
					this.Types.Add(type);
			}

			/// <summary>
			/// Determins whether a style attribute is allowed for the passed type.
			/// </summary>
			/// <param name="type">Type to determine for.</param>
			/// <returns>True if the attribute is allowed for that style.</returns>
			public bool IsTypeAllowed(StyleType type)
			{
				// Any accepts every property without looking at the registered types.
				if (type == StyleType.Any)
					return true;
				foreach (StyleType t in this.Types)
				{
					// StyleType values are tested as bit flags. One registered type sharing any
					// bit with the requested type is enough, so a combined request matches a
					// property registered under just one of its parts.
					if ((t & type) > 0)
						return true;
				}
				// A property whose registered types share no bit with the request is rejected.
				return false;
			}
		}

		/// <summary>
		/// Represents XHTML element.
		/// </summary>
		internal class Element
		{
			/// <summary>
			/// The name of this element.
			/// </summary>
			public string Name;
			/// <summary>
			/// This is the "level" of the Element used for element's ordering.
			/// </summary>
			public long Level;
			/// <summary>
			/// Combination of Element type flags.
			/// </summary>
			public ulong Flags;
			/// <summary>
			/// List of elements that are required for the document
			/// to be validated if this element is in a document.
			/// </summary>
			public List<string> RequiredElements;
			/// <summary>
			/// List of elements that are allowed for this element to contain.
			/// </summary>
			public List<string> AllowedElements;
			/// <summary>
			/// List of all elements, combination of the allowed elements
			/// and the required elements.
			/// </summary>
			public List<string> AllElements;

			/// <summary>
			/// List of allowed elements that can appear only once.
			/// </summary>
			public List<string> AllowedOnceElements;
			/// <summary>
			/// List of allowed attributes in style attribute.
			/// </summary>
			public List<string> AllowedStyleAttributes;
			/// <summary>
			/// Hashtable with this element's attributes.
			/// Each entry of the hashtable is an instance of Attribute class.
			/// Key is the name of the attribute element.
			/// </summary>
			public System.Collections.Hashtable Attributes;
			/// <summary>
			/// The default child element for this element, null if there is no default child element.
			/// </summary>
			public string DefaultChildElement;
			/// <summary>
			/// If the element is ad-hoc.
			/// </summary>
			public bool IsAdHoc;

			/// <summary>
			/// Back-reference to the owning schema. FindChildElementChain uses it to look up the
			/// Element of the default child in _tags.
			/// </summary>
			private XHTMLSchema _schema;

			/// <summary>
			/// Result of performed comparison for two xhtml elements.
			/// </summary>
			public enum CompareResult
			{
				/// <summary>
				/// The elements are equal.
				/// </summary>
				Equal,
				/// <summary>
				/// The first element is lower than the second one.
				/// </summary>
				Lower,
				/// <summary>
				/// The first element is higher than the second one.
				/// </summary>
				Higher,
				/// <summary>
				/// The elements can't be compared in terms of level.
				/// </summary>
				NonComparable
			}

			/// <summary>
			/// Creates new instance of XHTMLSchema.Element class.
			/// </summary>
			/// <param name="schema">XHTMLSchema instance that contains this element instance.</param>
			/// <param name="name">The element name.</param>
			/// <param name="level">The element level.</param>
			/// <param name="flags">Xhtml element flags.</param>
			/// <param name="requiredElements">The list of required elements.</param>
			/// <param name="allowedElements">The list of allowed elements.</param>
			/// <param name="attributes">The list of attributes.</param>
			/// <param name="defaultChildElement">The default child element's name if exists.</param>
			/// <param name="allowedOnceElements">The list of elements that can appear only once.</param>
			/// <param name="allowedStyleAttributes">The list of allowed style attribute.</param>
			public Element(XHTMLSchema schema,
				string name,
				long level,
				ulong flags,
				List<string> requiredElements,
				List<string> allowedElements,
				List<Attribute> attributes,
				string defaultChildElement,
				List<string> allowedOnceElements,
				List<string> allowedStyleAttributes)
			{
				this.Name = name;
				this.Level = level;
				this.Flags = flags;
				this._schema = schema;

				// Null required, allowed and allowed-once lists stay null, so readers of
				// RequiredElements and AllowedOnceElements must test for null. Non-null lists are
				// copied, so the content lists that Init shares between many elements are never
				// changed through one element.
				if (requiredElements != null)
					this.RequiredElements = new List<string>(requiredElements);
				else
					this.RequiredElements = null;

				if (allowedElements != null)
					this.AllowedElements = new List<string>(allowedElements);
				else
					this.AllowedElements = null;

				if (allowedOnceElements != null)
					this.AllowedOnceElements = new List<string>(allowedOnceElements);
				else
					this.AllowedOnceElements = null;

				// Style lists are handled differently: a null list, which every element gets in
				// strict mode, becomes an empty list. CanContainAttribute then rejects every
				// non-empty style value for that element.
				if (allowedStyleAttributes != null)
					this.AllowedStyleAttributes = new List<string>(allowedStyleAttributes);
				else
					this.AllowedStyleAttributes = new List<string>();

				// Attributes are keyed by name through the indexer, so two list entries with the
				// same name do not throw; the later one replaces the earlier one. The list itself
				// must not be null, and every AddElement call in Init passes one built by
				// GetAttributeList.
				this.Attributes = new Hashtable();

				foreach (Attribute a in attributes)
					this.Attributes[a.Name] = a;

				// AllElements merges allowed and required child names, keeping repeats. An element
				// with neither list ends up with an empty AllElements, which is what IsEmpty and
				// IsEmptyElement report.
				this.AllElements = new List<string>();
				if (this.AllowedElements != null)
					this.AllElements.AddRange(this.AllowedElements);
				if (this.RequiredElements != null)
					this.AllElements.AddRange(this.RequiredElements);
				// CanContainTag and CanContainText use BinarySearch, which needs this sort and the
				// same default string comparer. Adding names to AllElements later without sorting
				// again would make lookups miss.
				this.AllElements.Sort();

				this.DefaultChildElement = defaultChildElement;
			}

			/// <summary>
			/// Finds the chain of default child elements that can be added to 
			/// this element to include element with the passed name.
			/// </summary>
			/// <param name="name">The name of the element to add.</param>
			/// <returns>List of default child elements for this element to become included.</returns>
			public string[] FindChildElementChain(string name)
			{
				// The recursion stops with an empty array once this element accepts the name
				// directly; #text asks whether plain text is allowed. Table does not list td, but
				// its default child tr does, so table returns [tr]. For #text the chain runs
				// table→tr→td→p, because td's content has no #text but its default p does, giving
				// [tr, td, p].
				if (name == "#text" && this.CanContainText() || this.CanContainTag(name))
					return new string[0];

				// Without a default child no chain can be built. Null tells the caller to replace
				// or remove the node instead.
				if (this.DefaultChildElement == null)
					return null;

				// The default child name has to be registered in _tags before any chain is
				// searched, because its Element is used directly.
				Element e = this._schema._tags[this.DefaultChildElement] as Element;

				List<string> l = new List<string>();

				l.Add(this.DefaultChildElement);

				string[] result = e.FindChildElementChain(name);

				// A null from any deeper level makes the whole result null, so a partial chain is
				// never returned.
				if (result != null)
				{
					l.AddRange(result);
					return l.ToArray();
				}
				else
					return null;
			}

			/// <summary>
			/// If no child elements can be present.
			/// </summary>
			/// <returns>True if no children can be defined for this element.</returns>
			public bool IsEmpty()
			{
				// True when the element has neither allowed nor required children, as for br, img,
				// hr, input or meta. CheckAndModifyElementContent then removes every child element
				// of it, and real text too, because such elements have no default child to enclose
				// it.
				return this.AllElements.Count == 0;
			}

			/// <summary>
			/// Can the element contain another xhtml element.
			/// </summary>
			/// <param name="tagName">Tag name to check if it can be contained by this element.</param>
			/// <returns>True when the passed tag can be contained by this element.</returns>
			public bool CanContainTag(string tagName)
			{
				// An exact, case-sensitive match against the sorted AllElements. The pseudo-name
				// #text is found the same way.
				return this.AllElements.BinarySearch(tagName) >= 0;
			}

			/// <summary>
			/// Can the element contain a plain text.
			/// </summary>
			/// <returns>True when plain text can be contained by this element.</returns>
			public bool CanContainText()
			{
				// #text is in the content list of text-capable elements such as p, li, span, title
				// and option. Body, tr and td do not list it, so text placed directly in them gets
				// wrapped.
				return this.AllElements.BinarySearch("#text") >= 0;
			}

			/// <summary>
			/// Can the attribute be presented in this element with the passed field.
			/// </summary>
			/// <param name="name">Name of the attribute to verify.</param>
			/// <param name="value">Value of the attribute to verify.</param>
			/// <returns>If the attribute with the passed value can be presented in this element.</returns>
			public bool CanContainAttribute(string name, string value)
			{
				// An attribute the element does not define rejects the pair at once, whatever its
				// value.
				Attribute attr = (Attribute)this.Attributes[name];
				if (attr == null)
					return false;

				if (!attr.IsValidValue(value))
					return false;

				// For style, the declaration is parsed with InlineStyleSupport and accepted as
				// soon as one property, lower-cased, is in AllowedStyleAttributes. A style whose
				// properties are all missing from that list fails, and an empty list rejects every
				// non-empty style. An empty or null style skips this parsing and passes.
				if (name == "style" && !String.IsNullOrEmpty(value))
				{
					InlineStyleSupport iss = new InlineStyleSupport(value);
					foreach (string s in iss.Attributes)
					{
						if (this.AllowedStyleAttributes.Contains(s.ToLowerInvariant()))
							return true;
					}
					return false;
				}
				return true;
			}

			/// <summary>
			/// If the element is a paragraph block level element.
			/// </summary>
			/// <returns>True if element has the "Paragraph" flag.</returns>
			public bool IsParagraphElement()
			{
				return (Flags & ElementFlags.Paragraph) != 0;
			}

			/// <summary>
			/// True if the element is a block level element.
			/// </summary>
			/// <returns>True if the element has one of the flags: Paragraph, List, Head, Html, Body, Table, BlockContainer.</returns>
			public bool IsBlockLevelElement()
			{
				// Block level means any of Paragraph, List, Head, Html, Body, Table or
				// BlockContainer. The li and td elements count because they also carry List and
				// Table. Form elements do not count, and applet, which is registered with no
				// flags, is neither block nor inline.
				return (Flags & ElementFlags.Paragraph) > 0
					|| (Flags & ElementFlags.List) > 0
					|| (Flags & ElementFlags.Head) > 0
					|| (Flags & ElementFlags.Html) > 0
					|| (Flags & ElementFlags.Body) > 0
					|| (Flags & ElementFlags.Table) > 0
					|| (Flags & ElementFlags.BlockContainer) != 0;
			}

			/// <summary>
			/// If the element is a block level element with inner block level elements and simple text.
			/// </summary>
			/// <returns>True if element has the BlockContainer flag.</returns>
			public bool IsBlockContainerElement()
			{
				return (Flags & ElementFlags.BlockContainer) != 0;
			}

			/// <summary>
			/// If the element is an inline element.
			/// </summary>
			/// <returns>True if the element has the Inline flag.</returns>
			public bool IsInlineLevelElement()
			{
				return (Flags & ElementFlags.Inline) != 0;
			}

			/// <summary>
			/// If the element is a list element.
			/// </summary>
			/// <returns>True if the element has the List flag.</returns>
			public bool IsListElement()
			{
				return (Flags & ElementFlags.List) != 0;
			}

			/// <summary>
			/// If the element is a table element.
			/// </summary>
			/// <returns>True if the element has the Table flag.</returns>
			public bool IsTableElement()
			{
				return (Flags & ElementFlags.Table) != 0;
			}

			/// <summary>
			/// If the element is a form element.
			/// </summary>
			/// <returns>True if the element has the Form flag.</returns>
			public bool IsFormElement()
			{
				return (Flags & ElementFlags.Form) != 0;
			}

			/// <summary>
			/// When no inner elements can be defined for the element.
			/// </summary>
			/// <returns>True if no children can be defined for this element.</returns>
			public bool IsEmptyElement()
			{
				// Same test as IsEmpty: no allowed and no required children.
				return this.AllElements.Count == 0;
			}

			/// <summary>
			/// Compare two xhtml elements.
			/// </summary>
			/// <param name="tag">The xhtml element to be compared with.</param>
			/// <returns>The result of the comparison.</returns>
			public CompareResult Compare(Element tag)
			{
				// Html dominates. When only one side carries it, that side is Higher, so html
				// ranks above every other element.
				if ((this.Flags & ElementFlags.Html) != (tag.Flags & ElementFlags.Html))
				{
					if ((this.Flags & ElementFlags.Html) <= 0)
						return CompareResult.Lower;
					else
						return CompareResult.Higher;
				}

				// Two paragraph or inline elements are ordered by Level alone. For example, p (4)
				// against b (10) gives Higher for p, and p against h1 (both 4) gives Equal, which
				// the caller treats as a sibling to move out.
				if ((this.Flags & ElementFlags.Paragraph) > 0
					|| (this.Flags & ElementFlags.Inline) > 0)
				{
					if ((tag.Flags & ElementFlags.Paragraph) > 0
						|| (tag.Flags & ElementFlags.Inline) > 0)
					{
						return this.CompareByLevel(tag);
					}
				}

				// A mismatch on Head or Form puts the two in separate families. NonComparable
				// sends the child to the replace-or-remove path: a form inside p fails p's
				// CanContainTag, only the form carries Form, and so it is removed, since
				// CanReplaceNode offers nothing for it.
				if ((this.Flags & ElementFlags.Head) != (tag.Flags & ElementFlags.Head)
					|| (this.Flags & ElementFlags.Form) != (tag.Flags & ElementFlags.Form))
					return CompareResult.NonComparable;

				// Below html, body ranks above every element without the Body flag.
				if ((this.Flags & ElementFlags.Body) != (tag.Flags & ElementFlags.Body))
				{
					if ((this.Flags & ElementFlags.Body) <= 0)
						return CompareResult.Lower;
					else
						return CompareResult.Higher;
				}

				// Lists, list items, tables, cells and block containers outrank anything that is
				// not a table section or cell. For example, div (BlockContainer) against p gives
				// Higher.
				if ((this.Flags & ElementFlags.List) > 0
					|| (this.Flags & ElementFlags.ListItem) > 0
					|| (this.Flags & ElementFlags.Table) > 0
					|| (this.Flags & ElementFlags.TableCell) > 0
					|| (this.Flags & ElementFlags.BlockContainer) > 0)
				{
					if ((tag.Flags & ElementFlags.TableStructure) == 0
						&& (tag.Flags & ElementFlags.TableCell) == 0)
					{
						return CompareResult.Higher;
					}
				}

				// This mirrors the previous rule for the other side. A p holding a div comes out
				// Lower, so the div is moved up and ApplyParentNode re-creates the p inside it.
				if ((tag.Flags & ElementFlags.List) > 0
					|| (tag.Flags & ElementFlags.ListItem) > 0
					|| (tag.Flags & ElementFlags.Table) > 0
					|| (tag.Flags & ElementFlags.TableCell) > 0
					|| (tag.Flags & ElementFlags.BlockContainer) > 0)
				{
					if ((this.Flags & ElementFlags.TableStructure) == 0
						&& (this.Flags & ElementFlags.TableCell) == 0)
					{
						return CompareResult.Lower;
					}
				}

				// Reached when one side is a table part and the other is not. The side with
				// TableStructure is Higher; failing that, the side with TableCell is Higher, and
				// two sides without cells fall back to Level.
				if ((this.Flags & ElementFlags.Table) != (tag.Flags & ElementFlags.Table))
				{
					if ((this.Flags & ElementFlags.TableStructure) > 0)
						return CompareResult.Higher;
					else if ((tag.Flags & ElementFlags.TableStructure) > 0)
						return CompareResult.Lower;
					else if ((this.Flags & ElementFlags.TableCell) == (tag.Flags & ElementFlags.TableCell))
						return this.CompareByLevel(tag);
					else if ((this.Flags & ElementFlags.TableCell) <= 0)
						return CompareResult.Lower;
					else
						return CompareResult.Higher;
				}
				else if ((this.Flags & ElementFlags.List) != (tag.Flags & ElementFlags.List))
				{
					// Reached when one side is a list part and the other is not. A paragraph or
					// inline element on either side loses; otherwise the side with ListItem is
					// Higher, and two sides of the same kind compare by Level.
					if ((this.Flags & ElementFlags.Paragraph) > 0
						|| (this.Flags & ElementFlags.Inline) > 0)
					{
						return CompareResult.Lower;
					}
					if ((tag.Flags & ElementFlags.Paragraph) > 0
						|| (tag.Flags & ElementFlags.Inline) > 0)
					{
						return CompareResult.Higher;
					}
					else if ((this.Flags & ElementFlags.ListItem) == (tag.Flags & ElementFlags.ListItem))
						return this.CompareByLevel(tag);
					else if ((this.Flags & ElementFlags.ListItem) <= 0)
						return CompareResult.Lower;
					else
						return CompareResult.Higher;
				}
				else
					return CompareByLevel(tag);
			}

			/// <summary>
			/// Compares two xhtml elements by their level.
			/// </summary>
			/// <param name="tag">The xhtml element to be compared with.</param>
			private CompareResult CompareByLevel(Element tag)
			{
				// A smaller Level number ranks higher. Div (2) against p (4) gives Higher, li (5)
				// against ul (4) gives Lower, and equal levels give Equal.
				if (this.Level == tag.Level)
					return CompareResult.Equal;
				else if (this.Level >= tag.Level)
					return CompareResult.Lower;
				else
					return CompareResult.Higher;
			}
		}

		/// <summary>
		/// Supplies new ids, the insignificant-whitespace test and the table and comment fixers. It
		/// is also handed to XmlNodeHelper when nodes move up.
		/// </summary>
		private XmlValidator _validator;
		/// <summary>
		/// Scratch document whose single wrapper element receives each fragment given to CheckText.
		/// Its change events drive _isTempXmlDocumentChanged and id creation.
		/// </summary>
		private XmlDocument _document;
		/// <summary>
		/// Hashtable of xhtml elements.
		/// Key is the name of an element.
		/// </summary>
		private System.Collections.Hashtable _tags;
		/// <summary>
		/// Hashtable of style attributes.
		/// Key is the name of an attribute.
		/// </summary>
		private System.Collections.Hashtable _styleAttributes;
		/// <summary>
		/// Set by OnTempXmlDocumentChanged for any reported edit it does not ignore. CheckText
		/// clears it after loading and reports it through isCorrected.
		/// </summary>
		private bool _isTempXmlDocumentChanged;
		/// <summary>
		/// While true, change events are ignored completely, including the id creation for inserted
		/// elements.
		/// </summary>
		private bool _isTempDocumentLocked;
		/// <summary>
		/// Maps an id value to the XmlElement holding it during one CheckNode pass. It is replaced
		/// with an empty table whenever CheckNode runs with level 0.
		/// </summary>
		public System.Collections.Hashtable _ids;

		/// <summary>
		/// The order in which FixupTableElement arranges table children.
		/// </summary>
		private readonly string[] TableSequenceTags = new string[] { "caption", "col", "colgroup", "thead", "tfoot", "tbody", "tr" };

		/// <summary>
		/// Starts as a new EditorSink. AddRequiredElements asks it for the text of an empty title.
		/// </summary>
		private EditorSink _editorSink = new EditorSink();
		internal EditorSink EditorSink
		{
			get { return this._editorSink; }
			set { this._editorSink = value; }
		}

		/// <summary>
		/// Creates the schema and fills it with the xhtml elements and attributes.
		/// </summary>
		public XHTMLSchema(XmlValidator validator, CustomTagSupport customTags, bool strict)
		{
			// PreserveWhitespace keeps whitespace text nodes, which the text checks and
			// FixupBodyElement examine. A null XmlResolver stops the scratch document from
			// resolving external resources.
			this._validator = validator;
			this._document = new XmlDocument();
			this._document.PreserveWhitespace = true;
			this._document.XmlResolver = null;

			// The wrapper, named Const.CustomTags.TempParentElement, is the document element.
			// CheckNode recognises it by name and checks only its content.
			XmlElement xmlElement = this._document.CreateElement(Const.CustomTags.TempParentElement);
			this._document.AppendChild(xmlElement);

			// All three change events go to one handler, which records edits and creates ids for
			// inserted elements.
			this._document.NodeChanged += new System.Xml.XmlNodeChangedEventHandler(OnTempXmlDocumentChanged);
			this._document.NodeInserted += new System.Xml.XmlNodeChangedEventHandler(OnTempXmlDocumentChanged);
			this._document.NodeRemoved += new System.Xml.XmlNodeChangedEventHandler(OnTempXmlDocumentChanged);

			this._tags = new Hashtable();
			this._styleAttributes = new Hashtable();

			this._isTempXmlDocumentChanged = false;
			// Init must run after _tags and _styleAttributes exist, because AddElement and
			// GetStyleAttributeList write into them.
			this.Init(customTags, strict);
		}

		/// <summary>
		/// Checks what's wrong with the passed xml string in term of xhtml and returns
		/// a corrected version. Nothing is changed in this object's instance.
		/// </summary>
		/// <param name="xml">Xml string to check.</param>
		/// <param name="isCorrected">Is the text corrected.</param>
		/// <param name="processExtra">If table and comment fixers are needed.</param>
		/// <returns>Corrected xml string.</returns>
		public XmlNode CheckText(string xml, ref bool isCorrected, bool processExtra)
		{
			// The fragment is loaded with the lock on, so parsing it counts neither as a
			// correction nor as insertions needing ids. The flag is then cleared, so only later
			// edits are reported.
			this.LockTempDocument();
			this._document.FirstChild.InnerXml = xml;
			this.UnlockTempDocument();
			this._isTempXmlDocumentChanged = false;
			if (processExtra)
			{
				// With processExtra, the table fixer and the comment fixer run before the schema
				// walk, and their own IsCorrected values are OR-ed into the result.
				XmlValidator.TableRequiredTagsFixer fixer = new XmlValidator.TableRequiredTagsFixer(this._document);
				fixer.Execute();
				using (XmlValidator.CommentTagsFixer commentFixer = new XmlValidator.CommentTagsFixer(this._document, this._validator))
				{
					commentFixer.Execute(false);
					isCorrected = isCorrected || fixer.IsCorrected || commentFixer.IsCorrected;
				}
			}
			// The schema walk runs on the wrapper, and every edit it makes in the scratch document
			// sets _isTempXmlDocumentChanged through the change events.
			this.CheckNode(this._document.FirstChild);
			isCorrected = isCorrected || this._isTempXmlDocumentChanged;
			// The same wrapper is returned every time, so its content is replaced by the next
			// CheckText call. isCorrected is only ever set here, never cleared, so a caller passes
			// false to learn about this call alone.
			return this._document.FirstChild;
		}

		/// <summary>
		/// Checks the passed node and all descendants.
		/// </summary>
		/// <param name="node">Node to check.</param>
		public void CheckNode(XmlNode node)
		{
			// One pass starts at the node, and then queued parents are handled in rounds. Each
			// round, GetNodeListToCheck trims the queue, the trimmed nodes are checked, and a
			// fresh queue collects new work. The loop ends when a round moves nothing up.
			List<XmlNode> parentNodesToCheck = new List<XmlNode>();
			this.CheckNode(node, 0, parentNodesToCheck);

			while (parentNodesToCheck.Count > 0)
			{
				List<XmlNode> tempList = this.GetNodeListToCheck(parentNodesToCheck);

				parentNodesToCheck = new List<XmlNode>();
				foreach (XmlNode xmlNode in tempList)
				{
					// Each re-check starts at level 0, which resets _ids, so id uniqueness is
					// enforced within each re-checked subtree.
					this.CheckNode(xmlNode, 0, parentNodesToCheck);
				}
			}
		}

		/// <summary>
		/// Checks the passed node and all descendants if needed.
		/// This method adds nodes to the "parentNodesToCheck" if their children has to be removed or moved
		/// </summary>
		/// <param name="node">Node to check.</param>
		/// <param name="level">Level indicates if this is the top level call for the method.</param>
		/// <param name="parentNodesToCheck">Parent nodes list to be checked further.</param>
		public void CheckNode(XmlNode node,
							int level,
							List<XmlNode> parentNodesToCheck)
		{
			// Text, comments and other non-element nodes are skipped here; they are handled by
			// their parent's content check.
			if (node == null
				|| node.NodeType != XmlNodeType.Element)
				return;

			// Only the top call of a pass resets the id table. Recursive calls pass level + 1 and
			// share the table.
			if (level == 0)
			{
				this._ids = new System.Collections.Hashtable();
			}

			Element element = null;

			string name = node.Name;

			// The wrapper has no schema entry, so for it only the children are checked and
			// attribute handling is skipped.
			bool checkContentOnly = name == Const.CustomTags.TempParentElement;

			if (!checkContentOnly)
			{
				// An element name that is neither standard nor custom is passed to
				// XmlNodeHelper.RemoveNode and not examined further.
				element = this._tags[name] as Element;
				if (element == null)
				{
					XmlNodeHelper.RemoveNode(node);
					return;
				}
			}

			XmlElement xmlElement = node as XmlElement;
			bool needToCheckAttributes = false;
			// needToCheckAttributes comes back false when children were moved up. The parent is
			// queued then, and this element is reached again when the parent is re-checked.
			this.CheckAndModifyElementContent(xmlElement, element, checkContentOnly, level, out needToCheckAttributes, parentNodesToCheck);

			// Attributes are cleaned in this order: drop unknown ones, repair and add required
			// ones, then make the id unique, so the id check sees the final id value.
			if (needToCheckAttributes && !checkContentOnly)
			{
				this.RemoveUnusedAttributes(xmlElement, element);
				this.AddRequiredAttributes(xmlElement, element);
				this.CheckUniqueID(xmlElement);
			}
		}

		/// <summary>
		/// Returns XHTMLSchema.Element class instance by its name.
		/// </summary>
		/// <param name="name">Name for the element.</param>
		/// <returns>XHTMLSchema.Element class instance by its name.</returns>
		public XHTMLSchema.Element GetElement(string name)
		{
			// Returns null for names not in the schema, #text included.
			return this._tags[name] as XHTMLSchema.Element;
		}

		/// <summary>
		/// Returns Element list by it's flags.
		/// </summary>
		/// <param name="flags">Flags combination to query by.</param>
		/// <returns>Element list by it's flags.</returns>
		public List<Element> GetElements(ulong flags)
		{
			List<Element> ret = new List<Element>();
			// An element is returned when it shares any bit with flags, so GetElements(Inline |
			// Paragraph) returns both inline and paragraph elements. The order follows the
			// Hashtable and is not fixed.
			foreach (Element e in this._tags.Values)
			{
				if ((e.Flags & flags) > 0)
					ret.Add(e);
			}
			return ret;
		}

		public XHTMLSchema.StyleAttribute GetStyleAttribute(string name)
		{
			// Null for a property that was never registered, which is true of every property in
			// strict mode.
			return this._styleAttributes[name] as StyleAttribute;
		}

		/// <summary>
		/// Removes unused attributes.
		/// </summary>
		/// <param name="element">XML element to remove attributes from.</param>
		/// <param name="schemeElement">XHTMLSchema.Element instance corresponding to this kind of xml element.</param>
		private void RemoveUnusedAttributes(XmlElement element, Element schemeElement)
		{
			// Names are gathered first and removed afterwards, because removing from
			// element.Attributes while enumerating it would change the collection under the loop.
			List<string> attrs = new List<string>();
			foreach (XmlAttribute attr in element.Attributes)
			{
				if (this.IsUnusedAttribute(attr, schemeElement))
					attrs.Add(attr.Name);
			}
			foreach (string attrName in attrs)
			{
				element.RemoveAttribute(attrName);
			}
		}

		/// <summary>
		/// Determines if the xhtml attribute is not used.
		/// </summary>
		/// <param name="attr">Attribute to test.</param>
		/// <param name="schemeElement">XHTMLSchema.Element instance corresponding to this kind of xml element.</param>
		/// <returns>True if the attribute has to be removed.</returns>
		private bool IsUnusedAttribute(XmlAttribute attr, Element schemeElement)
		{
			// Any attribute the element does not define is dropped, so custom attributes survive
			// only when they are declared through CustomTagSupport.
			if (!schemeElement.Attributes.ContainsKey(attr.Name))
				return true;

			// An empty lang is dropped too, although lang is a defined attribute.
			if (attr.Name == "lang" && attr.Value == "")
				return true;

			return false;
		}

		/// <summary>
		/// Add required attributes to the element if they are absent.
		/// </summary>
		/// <param name="element">XML element to have attributes added.</param>
		/// <param name="schemeElement">XHTMLSchema.Element instance corresponding to this kind of xml element.</param>
		private void AddRequiredAttributes(XmlElement element, Element schemeElement)
		{
			// The loop runs over the schema's definitions, not the element's attributes, so each
			// defined attribute is checked once whether or not it is present.
			foreach (XHTMLSchema.Attribute attr in schemeElement.Attributes.Values)
			{
				string name = attr.Name;
				// An attribute counts as present only when it is explicitly specified.
				// GetAttribute returns an empty string for a missing one, so currentValue starts
				// out empty in that case.
				bool bHasAttribute = element.HasAttribute(name) && element.Attributes[name] != null && element.Attributes[name].Specified;
				string currentValue = element.GetAttribute(name) ?? "";

				// Element should have an attribute from the list, but it's value isn't in the list.
				if (bHasAttribute && attr.AttrType == Attribute.Type.ENUM && !attr.EnumValues.Contains(currentValue))
				{
					// An enum value that is not listed is repaired, and the first matching rule
					// wins. align="Right" becomes right, align="middle" becomes center, and
					// valign="center" becomes middle. A single-value enum whose default differs,
					// such as xml:space="default", is reset to preserve. Anything else is removed.
					if (attr.EnumValues.Contains(currentValue.ToLowerInvariant()))
					{
						// Try convert to lower.
						element.SetAttribute(name, currentValue = currentValue.ToLowerInvariant());
					}
					else if (String.Compare(name, "align", true) == 0 &&
						String.Compare(currentValue, "middle", true) == 0)
					{
						// Replace align="middle" to align="center" - common HTML problem.
						element.SetAttribute(name, currentValue = "center");
					}
					else if (String.Compare(name, "valign", true) == 0 &&
						String.Compare(currentValue, "center", true) == 0)
					{
						// Replace valign="center" to valign="middle" - common HTML error.
						element.SetAttribute(name, currentValue = "middle");
					}
					// support for bdo with dir="rtl|ltr" 
					else if (attr.EnumValues != null && attr.EnumValues.Count == 1 &&
						 currentValue != attr.Value)
					{
						// Add auxiliary attribute(s) in order to keep the behavior (e.g. dir="rtl" for bdo element)
						element.SetAttribute(name, attr.Value ?? "");
					}
					else
					{
						// Remove invalid enum value
						element.RemoveAttribute(name);
						// Clearing currentValue keeps the fixed-value test below from comparing
						// against a value that is gone.
						currentValue = "";
					}
				}

				// Re-read the attribute state after the changes above.
				bHasAttribute = element.HasAttribute(name) && element.Attributes[name] != null && element.Attributes[name].Specified;

				// A missing required attribute, or a fixed one holding another value, is set to
				// the schema default or to an empty string. An img without alt gets alt="", a bdo
				// without dir gets dir="ltr", a style without type gets text/css, and a form
				// without action gets action="".
				if ((attr.Def == XHTMLSchema.Attribute.Default.Required && !bHasAttribute)
					|| (bHasAttribute && (attr.Def == XHTMLSchema.Attribute.Default.Fixed && currentValue != attr.Value)))
				{
					string newValue = attr.Value ?? "";
					element.SetAttribute(name, newValue);
				}
			}
		}

		/// <summary>
		/// Keeps id values distinct among the elements checked in the current pass by recording
		/// each one in _ids. An element already recorded under its own id keeps it. On a clash, an
		/// id starting with Const.IDs.PrefixTempID is replaced by the validator's next id, and any
		/// other id gets a counter suffix: with "intro" and "intro1" taken, the third element
		/// becomes "intro2".
		/// </summary>
		private void CheckUniqueID(XmlElement element)
		{
			string id = element.GetAttribute("id");
			bool tempIDValue = id != null && id.StartsWith(Const.IDs.PrefixTempID);
			int i = 1;
			string testID = id;
			// Skip unset or empty id.
			if (String.IsNullOrEmpty(id))
				return;
			bool exitFlag = false;
			// The loop tries candidates until it finds a value that is free or already belongs to
			// this element.
			while (!exitFlag)
			{
				XmlElement e = this._ids[testID] as XmlElement;
				exitFlag = e == null || e == element;
				if (exitFlag)
				{
					// The final value is recorded, so later elements in the pass see it as taken.
					this._ids[testID] = element;
					// The attribute is rewritten only when the id had to change.
					if (testID != id)
					{
						element.SetAttribute("id", testID);
					}
				}
				else
				{
					if (tempIDValue)
					{
						testID = this._validator.GetNextID();
					}
					else
					{
						testID = id + i;
						i++;
					}
				}
			}
		}

		/// <summary>
		/// Checks the xml element's content and modify if necessary.
		/// </summary>
		/// <param name="element">XML element to be checked.</param>
		/// <param name="schemeElement">XHTMLSchema.Element instance corresponding to this kind of xml element.</param>
		/// <param name="checkContentOnly">Will only check the content without performing actions on parents.</param>
		/// <param name="level">Level of the element in the parsing tree.</param>
		/// <param name="needToCheckAttributes">If attributes checking is needed.</param>
		/// <param name="parentNodesToCheck">Parent nodes list to be checked further.</param>
		private void CheckAndModifyElementContent(XmlElement element,
										 Element schemeElement,
										 bool checkContentOnly,
										 int level,
										 out bool needToCheckAttributes,
										 List<XmlNode> parentNodesToCheck)
		{
			// Actions are collected while enumerating ChildNodes and applied only after the loop,
			// because moving or removing children during enumeration would disturb it.
			// elementsToEnclose maps each child to the chain of wrapper names it needs.
			Hashtable elementsToEnclose = new Hashtable();

			List<XmlNode> nodesToRemove = new List<XmlNode>();
			List<XmlNode> nodesToReplace = new List<XmlNode>();
			List<XmlNode> nodesToConvertToText = new List<XmlNode>();
			List<XmlNode> nodesToApplyParents = new List<XmlNode>();
			List<XmlNode> removeParents = new List<XmlNode>();
			// Tracks the allowed-once names already seen among this element's children.
			Hashtable addedOnceElements = new Hashtable();

			// For the wrapper, text always counts as valid, so schemeElement, which is null in
			// that case, is never dereferenced in the text branch.
			bool isValidText = checkContentOnly || schemeElement.CanContainText();

			bool isEmptyElement = !checkContentOnly && schemeElement.IsEmpty();

			// Remove second instance of A if it was inside of A.
			bool hasOnceElements = !checkContentOnly && schemeElement.AllowedOnceElements != null && schemeElement.AllowedOnceElements.Count > 0;

			// Fix up element for correct hierarchy.
			if (element.Name == "html")
			{
				// These fixups restructure the element before its children are classified, so the
				// loop already sees text wrapped in p inside body and table children in order.
				this.FixupHTMLElement(element);
			}
			else if (element.Name == "body")
			{
				this.FixupBodyElement(element);
			}
			else if (element.Name == "table")
			{
				this.FixupTableElement(element);
			}

			// Only children that XmlNodeHelper reports as text or element nodes are classified;
			// other kinds are left as they are.
			foreach (XmlNode xmlNode in element.ChildNodes)
			{
				if (XmlNodeHelper.IsTextNode(xmlNode))
				{
					if (!isValidText)
					{
						// Whitespace-only text is left alone, and only text with real content is
						// enclosed or removed. For example, "Item" directly inside ul gets the
						// chain [li], and inside table it gets [tr, td, p].
						bool containsText = Common.HasRealText(xmlNode.Value);
						string[] enclosedElementsList = null;
						if (containsText && (enclosedElementsList = schemeElement.FindChildElementChain("#text")) != null)
						{
							string text = xmlNode.Value;
							// Leading and trailing spaces, tabs and line breaks are trimmed before
							// the text is enclosed, so the new wrapper does not start or end with
							// layout whitespace.
							string trimmedText = xmlNode.Value.Trim(new char[] { '\r', '\n', '\t', ' ' });
							if (text != trimmedText)
							{
								xmlNode.Value = trimmedText;
							}
							elementsToEnclose[xmlNode] = enclosedElementsList;
						}
						else if (containsText)
							nodesToRemove.Add(xmlNode);
					}
				}
				else if (XmlNodeHelper.IsElementNode(xmlNode))
				{
					// Elements that accept no children lose every child element, and the continue
					// skips all other checks for that child.
					if (isEmptyElement)
					{
						nodesToRemove.Add(xmlNode);
						continue;
					}

					string childName = xmlNode.Name;

					bool differentGroup = true;

					// The first child with an allowed-once name is recorded, and later ones with
					// that name are removed: a second caption or thead in table, a second body in
					// html, or a second title in head.
					if (hasOnceElements && schemeElement.AllowedOnceElements.Contains(childName))
					{
						if (addedOnceElements[childName] is Object)
							differentGroup = false;
						else
							addedOnceElements.Add(childName, "1");
					}

					if (!differentGroup)
					{
						nodesToRemove.Add(xmlNode);
						continue;
					}

					// Children the element already accepts, and every child of the wrapper, need
					// no action here. Their own content is checked later in CheckChildrenNodes.
					if (!checkContentOnly && !schemeElement.CanContainTag(childName))
					{
						Element childElement = this._tags[childName] as Element;

						// The element is not known to the schema.
						if (childElement == null)
						{
							// A child element unknown to the schema goes on the replace list.
							// CanReplaceNode then fails for it, so it is removed.
							nodesToReplace.Add(xmlNode);
							continue;
						}
						else
						{
							// The ranking of parent against child picks the repair. Higher wraps
							// the child in default children, Lower moves the child out and
							// re-applies this element inside it, Equal moves the child out as a
							// sibling, and NonComparable replaces or removes it.
							Element.CompareResult cmpRes = schemeElement.Compare(childElement);

							if (cmpRes == Element.CompareResult.Higher)
							{
								// For td inside tbody, tbody outranks td by level (5 against 7)
								// and its default tr accepts td, so the td is enclosed in a new
								// tr. For li inside body there is no chain, because body's default
								// p accepts no li, so the li is replaced instead.
								string[] enclosedElements = schemeElement.FindChildElementChain(childName);
								if (enclosedElements != null)
								{
									elementsToEnclose[xmlNode] = enclosedElements;
								}
								else
								{
									nodesToReplace.Add(xmlNode);
								}
								continue;
							}
							else if (cmpRes == Element.CompareResult.Lower)
							{
								// Lower covers a case such as div inside p. The p cannot hold a
								// div, so the div leaves the p and a copy of the p is pushed into
								// the div's content.
								nodesToApplyParents.Add(xmlNode);
								continue;
							}
							else if (cmpRes == Element.CompareResult.Equal)
							{
								// Equal covers a case such as p or h2 inside p, which have the
								// same level. The inner one is simply moved out.
								removeParents.Add(xmlNode);
								continue;
							}
							else
							{
								nodesToReplace.Add(xmlNode);
								continue;
							}
						}
					}
				}
			}

			// Replacement applies to li and dd children whose content is all inline: they become p
			// when the parent allows p, and an empty one first gets a no-break space (U+00A0).
			// Everything else on this list is removed.
			foreach (XmlNode replaceNode in nodesToReplace)
			{
				string nodeName;
				bool contentNeeded;
				bool copyAttributes;
				if (this.CanReplaceNode(schemeElement, replaceNode, out nodeName, out contentNeeded, out copyAttributes))
				{
					if (contentNeeded && !XmlNodeHelper.NodeHasContent(replaceNode))
					{
						// Add space.
						replaceNode.AppendChild(replaceNode.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
					}
					XmlNodeHelper.ReplaceNode(replaceNode, nodeName, true, copyAttributes);
				}
				else
				{
					XmlNodeHelper.RemoveNode(replaceNode, false);
				}
			}

			// Removal covers real text with no enclosing chain, children of empty elements and
			// repeated allowed-once children.
			foreach (XmlNode deleteNode in nodesToRemove)
				XmlNodeHelper.RemoveNode(deleteNode, true);

			foreach (XmlNode clearNode in nodesToConvertToText)
				XmlNodeHelper.ConvertNodeToText(clearNode);

			// Each chain lists the outermost wrapper name first, for example [tr, td, p] for text
			// in a table.
			foreach (DictionaryEntry de in elementsToEnclose)
			{
				XmlNodeHelper.EncloseNodeInElements(de.Key as XmlNode, de.Value as string[]);
			}

			// Moving children up changes the parent's content, so the parent is queued for another
			// pass and attribute checks are skipped here. This element is reached again when the
			// parent is re-checked.
			if (nodesToApplyParents.Count > 0 || removeParents.Count > 0)
			{
				// The parent is read before anything moves, so the node whose content is about to
				// change is the one queued.
				XmlNode _parent = element.ParentNode;

				foreach (XmlNode node in nodesToApplyParents)
				{
					// ApplyParentNode has to run while the node still sits inside this element,
					// since it clones node.ParentNode. Only after that is the node moved up.
					this.ApplyParentNode(node);
					XmlNodeHelper.MoveNodeToUpperLevel(node, this._validator);
				}

				foreach (XmlNode node in removeParents)
					XmlNodeHelper.MoveNodeToUpperLevel(node, this._validator);

				parentNodesToCheck.Add(_parent);

				needToCheckAttributes = false;
				return;
			}
			else if (nodesToReplace.Count > 0 || elementsToEnclose.Count > 0)
			{
				// After replacements or enclosings the content has changed, so the same element is
				// checked again from the start. This repeats until a round queues neither, and
				// needToCheckAttributes comes from that final round.
				this.CheckAndModifyElementContent(element, schemeElement, checkContentOnly, level, out needToCheckAttributes, parentNodesToCheck);
				return;
			}
			else
			{
				// Required children are added and the children are descended into only once the
				// content is stable.
				if (!checkContentOnly)
					this.AddRequiredElements(element, schemeElement);
				this.CheckChildrenNodes(element, level, parentNodesToCheck);
				needToCheckAttributes = true;
				return;
			}
		}

		/// <summary>
		/// Adds required child elements to an xml element if some are absent.
		/// </summary>
		/// <param name="element">XML element to have children added.</param>
		/// <param name="schemeElement">XHTMLSchema.Element instance corresponding to this kind of xml element.</param>
		private void AddRequiredElements(XmlElement element, Element schemeElement)
		{
			// An element that must not be empty gets something first: ChildrenRequired adds the
			// default child, and TextRequired sets text. Only an element with no child nodes at
			// all is filled, so a whitespace-only child counts as content.
			bool requireChildren = (schemeElement.Flags & ElementFlags.ChildrenRequired) != 0;
			bool requireText = (schemeElement.Flags & ElementFlags.TextRequired) != 0;

			if ((requireChildren || requireText) && element.ChildNodes.Count == 0)
			{
				if (requireChildren)
				{
					XmlNodeHelper.AddChildNode(element, schemeElement.DefaultChildElement, null);
				}
				else if (requireText)
				{
					// A title gets the text that EditorSink.GetDocumentTitle returns for the
					// fallback "Document Title"; any other TextRequired element gets "???".
					element.InnerText = String.Compare(element.Name, "title", true) == 0 ? this._editorSink.GetDocumentTitle("Document Title") : "???";
				}
			}

			if (schemeElement.RequiredElements == null || schemeElement.RequiredElements.Count == 0)
				return;

			XmlNode PreviousXmlNode = null;

			// ht maps each child element name to the last child with that name, so each later
			// lookup sees one node per name.
			Hashtable ht = new Hashtable();

			// OneTagTypeIsRequired, which only table carries in this schema, means just one of the
			// required names may stay: table requires tbody or tr, but not both.
			bool OneElementIsRequired = (schemeElement.Flags & ElementFlags.OneTagTypeIsRequired) != 0;

			foreach (XmlNode node in element.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					ht[node.Name] = node;
				}
			}

			PreviousXmlNode = null;

			XmlNode mostSimilarNode = null;

			// Required names are walked in schema order. Without the flag, a missing name is
			// created through XmlNodeHelper.AddChildNode next to the previous required child, so a
			// head lacking title gets one. With the flag, the first present name is kept and a
			// later different one is removed: a table holding both tbody and tr keeps tbody and
			// loses the tr recorded in ht.
			foreach (string elementName in schemeElement.RequiredElements)
			{
				if (ht.ContainsKey(elementName))
				{
					mostSimilarNode = ht[elementName] as XmlNode;
					if (OneElementIsRequired && PreviousXmlNode != null && mostSimilarNode.Name != PreviousXmlNode.Name)
					{
						XmlNodeHelper.RemoveNode(mostSimilarNode, true);
					}
					else
					{
						PreviousXmlNode = ht[elementName] as XmlNode;
					}
				}
				else if (!OneElementIsRequired)
				{
					PreviousXmlNode = XmlNodeHelper.AddChildNode(element, elementName, PreviousXmlNode);
				}
			}

			// If no required name was present at all, the first one is appended in the document
			// element's namespace. An empty table gets a tbody, whose own check then adds a tr,
			// and tr's ChildrenRequired flag adds a td.
			if (OneElementIsRequired && PreviousXmlNode == null)
			{
				XmlElement newElement = element.OwnerDocument.CreateElement(schemeElement.RequiredElements[0], element.OwnerDocument.DocumentElement.NamespaceURI);
				element.AppendChild(newElement);
			}
		}

		/// <summary>
		/// Checks the xml element's children.
		/// </summary>
		/// <param name="element">XML element whose children to be checked.</param>
		/// <param name="level">Level of the element in the parsing tree.</param>
		/// <param name="parentNodesToCheck">Parent nodes list to be checked further.</param>
		private void CheckChildrenNodes(XmlElement element, int level, List<XmlNode> parentNodesToCheck)
		{
			// CheckNode can remove the current child, so a copy of the children is enumerated.
			foreach (XmlNode childNode in XmlNodeHelper.GetChildrenArray(element))
				this.CheckNode(childNode, level + 1, parentNodesToCheck);
		}

		/// <summary>
		/// Fix the xml element if it not correspond to the html hierarchy
		/// (an html element must contain the "head" and the "body" sections).
		/// </summary>
		/// <param name="html">XML element to fixup.</param>
		private void FixupHTMLElement(XmlElement html)
		{
			if (html == null)
				return;

			try
			{
				XmlNodeList notHeadNorBodyNodes = null;

				XmlDocument doc = html.OwnerDocument;
				// The prefix is bound to the html element's own namespace URI, so head and body
				// are matched in the same namespace as html.
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
				nsmgr.AddNamespace("xhtml", html.NamespaceURI);

				XmlElement head = html.SelectSingleNode("xhtml:head", nsmgr) as XmlElement;
				XmlElement body = html.SelectSingleNode("xhtml:body", nsmgr) as XmlElement;
				// When html has neither head nor body, an empty head is created as its first
				// child; InsertAfter with a null reference inserts at the start.
				if (head == null)
				{
					if (body == null)
					{
						head = doc.CreateElement("head", html.NamespaceURI);
						html.InsertAfter(head, null);
					}
					else
					{
						// When html has a body but no head, every element sibling before body is
						// detached and then moved into a new head placed first, for example a
						// stray title or meta ahead of body.
						notHeadNorBodyNodes = body.SelectNodes("preceding-sibling::*", nsmgr);
						foreach (XmlNode node in notHeadNorBodyNodes)
						{
							html.RemoveChild(node);
						}

						head = doc.CreateElement("head", html.NamespaceURI);
						html.InsertAfter(head, null);

						foreach (XmlNode node in notHeadNorBodyNodes)
						{
							head.AppendChild(node);
						}
					}
				}

				// Without a body, the nodes that XmlNodeHelper.GetNextXmlNode yields after head
				// are collected, detached, and then moved into a new body appended at the end.
				// Detached nodes named html, head or body are not put back.
				if (body == null)
				{
					// Need to copy the list, because elements cannot be removed while the iterating.
					List<XmlNode> notHeadElements = new List<XmlNode>();
					XmlNode e = head;
					while (e != null)
					{
						e = XmlNodeHelper.GetNextXmlNode(e, null, false);
						if (e != null)
						{
							notHeadElements.Add(e);
						}
					}

					foreach (XmlNode e1 in notHeadElements)
					{
						html.RemoveChild(e1);
					}

					body = doc.CreateElement("body", html.NamespaceURI);
					html.AppendChild(body);

					foreach (XmlNode e2 in notHeadElements)
					{
						string n = e2.Name;
						if (n != "html" && n != "head" && n != "body")
						{
							body.AppendChild(e2);
						}
					}
				}
			}
			catch
			{
				// Errors while restructuring the html element are ignored.
			}
		}

		/// <summary>
		/// Wraps each run of consecutive inline content directly in body into one new p, inserted
		/// before the first node of the run. Text counts unless the validator calls it
		/// insignificant whitespace, and elements count when the schema marks them inline. Any
		/// other node ends the run, so body holding "Hi", b, div, "x" becomes p(Hi, b), div, p(x).
		/// </summary>
		private void FixupBodyElement(XmlElement body)
		{
			if (body == null)
				return;

			XmlElement currentXmlElement = null;

			// A copied array of the children is walked, because moving nodes into the p changes
			// body's child list.
			foreach (XmlNode xmlNode in XmlNodeHelper.GetChildrenArray(body))
			{
				bool addParagraphReason = XmlNodeHelper.IsTextNode(xmlNode) && !this._validator.IsUnsignificantWhiteSpace(xmlNode);
				if (!addParagraphReason)
				{
					XHTMLSchema.Element el = this.GetElement(xmlNode.Name);
					if (el != null && el.IsInlineLevelElement())
					{
						addParagraphReason = true;
					}
				}

				if (addParagraphReason)
				{
					if (currentXmlElement == null)
					{
						// The new p takes the document element's namespace.
						currentXmlElement = body.OwnerDocument.CreateElement("p", body.OwnerDocument.DocumentElement.NamespaceURI);
						body.InsertBefore(currentXmlElement, xmlNode);
					}
					currentXmlElement.AppendChild(xmlNode);
				}
				else
					currentXmlElement = null;
			}
		}

		/// <summary>
		/// Fix the xml element if it not correspond to the table hierarchy.
		/// Allowed order: caption, col/colgroup, thead and tfoot, tbody/tr/td.
		/// </summary>
		/// <remarks>
		/// Some browsers support disordered tables like:
		/// <table>
		/// <tbody/>
		/// <col/>
		/// <thead/>
		/// </table>
		/// This method fix such situations.
		/// </remarks>
		/// <param name="table">XML element to fixup.</param>
		private void FixupTableElement(XmlElement table)
		{
			// Element children are grouped by name, keeping document order within each name.
			Hashtable childTags = new Hashtable();

			foreach (XmlNode node in table.ChildNodes)
			{
				if (node is XmlElement)
				{
					string name = node.Name;

					if (!childTags.ContainsKey(name))
						childTags[name] = new List<XmlNode>();

					(childTags[name] as List<XmlNode>).Add(node);
				}
			}

			bool missedCol = false;
			bool missedTBody = false;
			XmlNode prevNode = null;

			// Names are walked in TableSequenceTags order. Each node is moved after the node
			// placed before it whenever AreNodesInRightOrder says they are out of order, which
			// puts the children in caption, col, colgroup, thead, tfoot, tbody, tr order.
			foreach (string tag in this.TableSequenceTags)
			{
				if (childTags.ContainsKey(tag))
				{
					missedCol = tag == "col";
					missedTBody = tag == "tbody";

					bool removeThem = false;

					foreach (XmlNode xmlNode in childTags[tag] as List<XmlNode>)
					{
						if ((missedCol && tag == "colgroup") || (missedTBody && tag == "tr") || removeThem)
						{
							XmlNodeHelper.RemoveNode(xmlNode);
						}
						else
						{
							if (prevNode != null && !XmlNodeHelper.AreNodesInRightOrder(prevNode, xmlNode))
							{
								table.InsertAfter(xmlNode, prevNode);
							}
							// caption, thead and tfoot are kept once each. removeThem is declared
							// again for every name, so after the first node of one of these names,
							// the rest with that name are removed.
							if (tag == "caption" || tag == "thead" || tag == "tfoot")
								removeThem = true;
							prevNode = xmlNode;
						}
					}
				}
			}
		}

		/// <summary>
		/// Trims the queue of parents to re-check. A node is dropped when any node that
		/// XmlNodeHelper.GetParents returns for it is also queued, and repeats are dropped, so each
		/// subtree is walked once per round.
		/// </summary>
		private List<XmlNode> GetNodeListToCheck(List<XmlNode> nodes)
		{
			List<XmlNode> res = new List<XmlNode>();


			foreach (XmlNode tempNode in nodes)
			{
				XmlNode[] parents = XmlNodeHelper.GetParents(tempNode, false);

				bool check = false;

				foreach (XmlNode node in parents)
				{
					if (nodes.Contains(node))
					{
						check = true;
						break;
					}
				}

				if (!check && !res.Contains(tempNode))
				{
					res.Add(tempNode);
				}
			}

			return res;
		}

		/// <summary>
		/// Used before a child moves out of a parent that cannot hold it. A shallow copy of the
		/// parent, with its name and attributes but no children, is pushed into the child, so the
		/// child's content stays wrapped in an element like the one it leaves. For p &gt; div, the
		/// div's content ends up inside a new p within the div.
		/// </summary>
		internal void ApplyParentNode(XmlNode node)
		{
			XmlNode parent = node.ParentNode;

			// A node with no parent has nothing to apply.
			if (parent == null) return;

			XmlNode parentClone = parent.CloneNode(false);

			while (parentClone.FirstChild != null)
			{
				parentClone.RemoveChild(parentClone.FirstChild);
			}

			this.ApplyNodeIfAllowed(parentClone, node);
		}

		/// <summary>
		/// Finds where the parent copy may go. If nodeTo accepts node's name, a fresh copy of node
		/// is appended and every earlier child of nodeTo is moved into it, so the copy wraps all of
		/// nodeTo's content. Otherwise the search descends into each child of nodeTo, and nodes
		/// without a schema entry, such as text, never accept it.
		/// </summary>
		private void ApplyNodeIfAllowed(XmlNode node, XmlNode nodeTo)
		{
			XHTMLSchema.Element element = this.GetElement(nodeTo.Name);
			if (element != null && element.CanContainTag(node.Name))
			{
				XmlNode clone = node.CloneNode(false);
				nodeTo.AppendChild(clone);
				// Appending puts the copy last, so moving FirstChild until the copy is first
				// carries every original child, in order, inside the copy.
				while (nodeTo.FirstChild != clone)
				{
					clone.AppendChild(nodeTo.FirstChild);
				}
			}
			else
			{
				foreach (XmlNode child in nodeTo.ChildNodes)
				{
					this.ApplyNodeIfAllowed(node, child);
				}
			}
		}

		/// <summary>
		/// Initializes this instance. Should be called
		/// right after construction.
		/// </summary>
		private void Init(CustomTagSupport customTags, bool strict)
		{
			// Attributes.
			Attribute a_id = new Attribute("id", Attribute.Type.ID, Attribute.Default.Implied, null, null);
			// Attribute objects are shared: one instance can sit in the tables of many elements,
			// so a change to one reaches every element that uses it.
			Attribute a_clazz = new Attribute("class", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_style = new Attribute("style", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_title = new Attribute("title", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);

			// Passing null instead of an attribute or list is how strict mode leaves items out,
			// since GetAttributeList and GetTagList skip anything that is neither the expected
			// item nor a list of it. Here strict mode drops style from the core set.
			List<Attribute> core_attributes = this.GetAttributeList(a_id, a_clazz, strict ? null : a_style, a_title);

			Attribute a_lang = new Attribute("lang", Attribute.Type.NMTOKEN, Attribute.Default.Implied, null, null);
			// Probably, this should be the only one but some tools have problems with ns:lang instead of lang...
			Attribute a_xmllang = new Attribute("xml:lang", Attribute.Type.NMTOKEN, Attribute.Default.Implied, null, null);
			// dir is defined twice with the same values: as optional with default ltr in
			// text_attributes, and as required for bdo, where a missing dir is added as ltr.
			Attribute a_dir = new Attribute("dir", Attribute.Type.ENUM, Attribute.Default.Implied, "ltr", new string[] { "ltr", "rtl" });
			Attribute a_dir_required = new Attribute("dir", Attribute.Type.ENUM, Attribute.Default.Required, "ltr", new string[] { "ltr", "rtl" });
			List<Attribute> text_attributes = this.GetAttributeList(a_lang, a_xmllang, a_dir);

			Attribute a_onclick = new Attribute("onclick", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_ondblclick = new Attribute("ondblclick", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onmousedown = new Attribute("onmousedown", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onmouseup = new Attribute("onmouseup", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onmousemove = new Attribute("onmousemove", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onmouseout = new Attribute("onmouseout", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onkeypress = new Attribute("onkeypress", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onkeydown = new Attribute("onkeydown", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onkeyup = new Attribute("onkeyup", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			List<Attribute> events_attributes = this.GetAttributeList(a_onclick, a_ondblclick, a_onmousedown, a_onmouseup, a_onmousemove, a_onmouseout, a_onkeypress, a_onkeydown, a_onkeyup);

			// Attribute names from CustomTagSupport become optional CDATA attributes on every
			// element built from base_attributes, and also on title, base, meta, link, style and
			// script.
			List<Attribute> custom_attributes = this.GetCustomAttributesList(customTags.Attributes);

			List<Attribute> base_attributes = this.GetAttributeList(core_attributes, text_attributes, events_attributes, custom_attributes);

			// Each alignment set lists the values one family of elements accepts. A value outside
			// the set is lowered, remapped or removed by AddRequiredAttributes.
			Attribute a_align = new Attribute("align", Attribute.Type.ENUM, Attribute.Default.Implied, "left", new string[] { "left", "center", "right", "justify" });
			List<Attribute> align_attributes = this.GetAttributeList(a_align);
			Attribute a_valign = new Attribute("align", Attribute.Type.ENUM, Attribute.Default.Implied, "left", new string[] { "top", "bottom", "left", "right" });
			List<Attribute> valign_attributes = this.GetAttributeList(a_valign);
			Attribute a_halign = new Attribute("align", Attribute.Type.ENUM, Attribute.Default.Implied, "left", new string[] { "left", "center", "right" });
			List<Attribute> halign_attributes = this.GetAttributeList(a_halign);
			Attribute a_imgalign = new Attribute("align", Attribute.Type.ENUM, Attribute.Default.Implied, "left", new string[] { "top", "bottom", "left", "right" });
			List<Attribute> imgalign_attributes = this.GetAttributeList(a_imgalign);
			Attribute a_accesskey = new Attribute("accesskey", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_tabIndex = new Attribute("tabindex", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onfocus = new Attribute("onfocus", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onblur = new Attribute("onblur", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);

			List<Attribute> extra_attributes = this.GetAttributeList(a_accesskey, a_tabIndex, a_onfocus, a_onblur);

			Attribute a_onload = new Attribute("onload", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onunload = new Attribute("onunload", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);

			// xmlns is fixed to the XHTML namespace constant, so a different value on html is
			// overwritten with it.
			Attribute a_xmlns = new Attribute("xmlns", Attribute.Type.CDATA, Attribute.Default.Fixed, Const.Namespaces.XHTML, null);

			Attribute a_href = new Attribute("href", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_href_required = new Attribute("href", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_hreflang = new Attribute("hreflang", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_target = new Attribute("target", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_language = new Attribute("language", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_type = new Attribute("type", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			// script and style require a type, so a missing one is filled with text/javascript or
			// text/css.
			Attribute a_type_inheritcss = new Attribute("type", Attribute.Type.CDATA, Attribute.Default.Required, "text/css", null);
			Attribute a_type_inheritjs = new Attribute("type", Attribute.Type.CDATA, Attribute.Default.Required, "text/javascript", null);
			Attribute a_rel = new Attribute("rel", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_rev = new Attribute("rev", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_media = new Attribute("media", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_charset = new Attribute("charset", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_schemasrc = new Attribute("src", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_httpEquiv = new Attribute("http-equiv", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_name = new Attribute("name", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_content = new Attribute("content", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_scheme = new Attribute("scheme", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_profile = new Attribute("profile", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_defer = new Attribute("defer", Attribute.Type.CDATA, Attribute.Default.Implied, null, new string[] { "defer" });
			Attribute a_xmlSpace = new Attribute("xml:space", Attribute.Type.ENUM, Attribute.Default.Fixed, "preserve", new string[] { "preserve" });
			Attribute a_background = new Attribute("background", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_bgcolor = new Attribute("bgcolor", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_text = new Attribute("text", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_link = new Attribute("link", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_vlink = new Attribute("vlink", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_alink = new Attribute("alink", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_cite = new Attribute("cite", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_datetime = new Attribute("datetime", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_areashape = new Attribute("shape", Attribute.Type.ENUM, Attribute.Default.Implied, "rect", new string[] { "rect" });
			Attribute a_coords = new Attribute("coords", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_declare = new Attribute("declare", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_classid = new Attribute("classid", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_codebase = new Attribute("codebase", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_code = new Attribute("code", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_objectAttr = new Attribute("object", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_objectdata = new Attribute("data", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_codetype = new Attribute("codetype", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_archive = new Attribute("archive", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_standby = new Attribute("standby", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_height = new Attribute("height", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_width = new Attribute("width", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_usemap = new Attribute("usemap", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_value = new Attribute("value", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_valuetype = new Attribute("valuetype", Attribute.Type.ENUM, Attribute.Default.Implied, "data", new string[] { "data", "ref", "object" });
			Attribute a_objectType = new Attribute("type", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_alt = new Attribute("alt", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_alt_required = new Attribute("alt", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_imgsrc = new Attribute("src", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_longdesc = new Attribute("longdesc", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_frameborder = new Attribute("frameborder", Attribute.Type.ENUM, Attribute.Default.Implied, "1", new string[] { "0", "1" });
			Attribute a_ismap = new Attribute("ismap", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_marginwidth = new Attribute("marginwidth", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_marginheight = new Attribute("marginheight", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_scrolling = new Attribute("scrolling", Attribute.Type.ENUM, Attribute.Default.Implied, "auto", new string[] { "yes", "no", "auto" });
			Attribute a_compact = new Attribute("compact", Attribute.Type.ENUM, Attribute.Default.Implied, "compact", new string[] { "compact" });
			Attribute a_start = new Attribute("start", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_noshade = new Attribute("noshade", Attribute.Type.ENUM, Attribute.Default.Implied, "noshade", new string[] { "noshade" });
			Attribute a_clear = new Attribute("clear", Attribute.Type.ENUM, Attribute.Default.Implied, "none", new string[] { "left", "all", "right", "none" });
			Attribute a_color = new Attribute("color", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_hspace = new Attribute("hspace", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_vspace = new Attribute("vspace", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_prompt = new Attribute("prompt", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_nowrap = new Attribute("nowrap", Attribute.Type.ENUM, Attribute.Default.Implied, "nowrap", new string[] { "nowrap" });
			Attribute a_nohref = new Attribute("nohref", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_action = new Attribute("action", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_method = new Attribute("method", Attribute.Type.ENUM, Attribute.Default.Implied, "get", new string[] { "get", "post" });
			Attribute a_enctype = new Attribute("enctype", Attribute.Type.CDATA, Attribute.Default.Implied, "application/x-www-form-urlencoded", null);
			Attribute a_onsubmit = new Attribute("onsubmit", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onreset = new Attribute("onreset", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_accept = new Attribute("accept", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_acceptcharset = new Attribute("accept-charset", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_for = new Attribute("for", Attribute.Type.IDREF, Attribute.Default.Implied, null, null);
			Attribute a_inputType = new Attribute("type", Attribute.Type.ENUM, Attribute.Default.Implied, "text", new string[] { "text", "password", "checkbox", "radio", "submit", "reset", "file", "hidden", "image", "button" });
			Attribute a_checked = new Attribute("checked", Attribute.Type.ENUM, Attribute.Default.Implied, "checked", new string[] { "checked" });
			Attribute a_disabled = new Attribute("disabled", Attribute.Type.ENUM, Attribute.Default.Implied, "disabled", new string[] { "disabled" });
			Attribute a_readonly = new Attribute("readonly", Attribute.Type.ENUM, Attribute.Default.Implied, "readonly", new string[] { "readonly" });
			Attribute a_size = new Attribute("size", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_maxlength = new Attribute("maxlength", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onselect = new Attribute("onselect", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_onchange = new Attribute("onchange", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_cellhalign = new Attribute("align", Attribute.Type.ENUM, Attribute.Default.Implied, null, new string[] { "left", "center", "right", "justify", "char" });
			Attribute a_char = new Attribute("char", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_charoff = new Attribute("charoff", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			List<Attribute> cellhalign_attributes = this.GetAttributeList(a_cellhalign, a_char, a_charoff);
			Attribute a_cellvalign = new Attribute("valign", Attribute.Type.ENUM, Attribute.Default.Implied, null, new string[] { "top", "middle", "bottom", "baseline" });
			List<Attribute> cellvalign_attributes = this.GetAttributeList(a_cellvalign);
			Attribute a_multiple = new Attribute("multiple", Attribute.Type.ENUM, Attribute.Default.Implied, "multiple", new string[] { "multiple" });
			// label is required on optgroup but optional on option, which is why there are two
			// definitions.
			Attribute a_label = new Attribute("label", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_label_optional = new Attribute("label", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_rows = new Attribute("rows", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_cols = new Attribute("cols", Attribute.Type.CDATA, Attribute.Default.Required, null, null);
			Attribute a_buttonType = new Attribute("type", Attribute.Type.ENUM, Attribute.Default.Implied, "submit", new string[] { "button", "submit", "reset" });
			Attribute a_summary = new Attribute("summary", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_border = new Attribute("border", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_frame = new Attribute("frame", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_rules = new Attribute("rules", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_cellspacing = new Attribute("cellspacing", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_cellpadding = new Attribute("cellpadding", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_selected = new Attribute("selected", Attribute.Type.ENUM, Attribute.Default.Implied, "selected", new string[] { "selected" });
			Attribute a_span = new Attribute("span", Attribute.Type.CDATA, Attribute.Default.Implied, "1", null);
			Attribute a_abbr = new Attribute("abbr", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_axis = new Attribute("axis", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_headers = new Attribute("headers", Attribute.Type.IDREFS, Attribute.Default.Implied, null, null);
			Attribute a_scope = new Attribute("scope", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_rowspan = new Attribute("rowspan", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			Attribute a_colspan = new Attribute("colspan", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);
			// map requires an id: a missing one is set to "map", and CheckUniqueID then renames
			// any repeat under its clash rules.
			Attribute a_mapID = new Attribute("id", Attribute.Type.ID, Attribute.Default.Required, "map", null);
			Attribute a_face = new Attribute("face", Attribute.Type.CDATA, Attribute.Default.Implied, null, null);

			// Styles.
			List<string> customInlineElements = this.GetCustomTagList(customTags.Elements, CustomTagSupport.ElementType.Inline);

			// Content lists are plain name lists built from strings and other lists, and an
			// element is accepted by a parent only when its name is in that parent's list. Custom
			// inline names join the basic phrase lists here, so custom inline tags are accepted in
			// the phrase content models built from them.
			List<string> basic_phrase_elements = this.GetTagList("span", "br", "bdo", "map", customInlineElements);
			List<string> basic_misc_elements = this.GetTagList("span", "br", "bdo", customInlineElements);
			List<string> misc_images_elements = this.GetTagList("object", "applet", "img", "map", "iframe");
			// Strict and transitional modes build different content models. The strict branches
			// leave out applet, font, basefont, u, s, strike, menu, dir, center, noframes and
			// isindex.
			List<string> basic_only_image_elements = strict ? this.GetTagList(basic_phrase_elements, "object", "img", "iframe") : this.GetTagList(basic_misc_elements, misc_images_elements);
			List<string> font_styles_elements = this.GetTagList("big", "small", "font", "basefont");
			List<string> phrase_styles_elements = this.GetTagList("tt", "i", "b", "u", "s", "strike");
			List<string> basic_only_phrase_styles_elements = strict ? this.GetTagList("tt", "i", "b", "big", "small") : this.GetTagList(font_styles_elements, phrase_styles_elements);
			List<string> script_styles_elements = this.GetTagList("sub", "sup");
			List<string> phrase_additional_elements = this.GetTagList("em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym");
			List<string> mixed_phrase_styles_elements = strict ? this.GetTagList("em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym", "sub", "sup") : this.GetTagList(script_styles_elements, phrase_additional_elements);
			List<string> phrase_and_forms_elements = this.GetTagList("input", "select", "textarea", "label", "button");
			List<string> script_and_others = this.GetTagList("ins", "del", "script");
			List<string> script_and_others2 = this.GetTagList("noscript", script_and_others);
			List<string> style_for_embedding_within_text = this.GetTagList(basic_only_image_elements, basic_only_phrase_styles_elements, mixed_phrase_styles_elements, phrase_and_forms_elements, "a");
			// phraseOnly is the model for paragraph-like and most inline elements: text, inline
			// markup, images, form controls, links, ins, del and script.
			List<string> phraseOnly = this.GetTagList("#text", style_for_embedding_within_text, script_and_others);
			// Block-level content model.
			List<string> customBlockLevelElements = this.GetCustomTagList(customTags.Elements, CustomTagSupport.ElementType.Block);
			List<string> customBlockContainerElements = this.GetCustomTagList(customTags.Elements, CustomTagSupport.ElementType.Container);

			List<string> headings = this.GetTagList("h1", "h2", "h3", "h4", "h5", "h6");
			List<string> basic_only_lists = strict ? this.GetTagList("ul", "ol", "dl") : this.GetTagList("ul", "ol", "dl", "menu", "dir");
			List<string> basic_only_blocked_elements = strict ? this.GetTagList("pre", "hr", "blockquote", "address") : this.GetTagList("pre", "hr", "blockquote", "address", "center", "noframes");
			// basic_without_forms is the block model: p, headings, div, lists, pre, hr,
			// blockquote, address, fieldset, table and the custom block and container names. body
			// uses basic_content_inline, which adds form and the script group but no text, while
			// basic_content also admits text and inline markup.
			List<string> basic_without_forms = strict ? this.GetTagList("p", headings, customBlockContainerElements, "div", basic_only_lists, basic_only_blocked_elements, "fieldset", "table", customBlockLevelElements) : this.GetTagList("p", headings, customBlockContainerElements, "div", basic_only_lists, basic_only_blocked_elements, "fieldset", "table", "isindex", customBlockLevelElements);
			List<string> basic_content_inline = this.GetTagList(basic_without_forms, "form", script_and_others2);
			List<string> basic_content = this.GetTagList("#text", basic_without_forms, "form", style_for_embedding_within_text, script_and_others2);
			List<string> form_content = this.GetTagList("#text", basic_only_image_elements, basic_only_phrase_styles_elements, mixed_phrase_styles_elements, phrase_and_forms_elements);
			List<string> server_side_images_content = strict ? this.GetTagList("#text", "a", basic_only_phrase_styles_elements, basic_phrase_elements, script_and_others, phrase_and_forms_elements) : this.GetTagList("#text", "a", basic_misc_elements, phrase_styles_elements, phrase_additional_elements, phrase_and_forms_elements, script_and_others);
			// Note: This doesn't include a few elements from the spec that aren't used in this functionality.
			List<string> basic_blocked_and_inline_content = strict ? this.GetTagList(basic_without_forms, script_and_others2) : this.GetTagList("#text", basic_without_forms, style_for_embedding_within_text, script_and_others2);
			// button's model mixes block and inline names but leaves out a, the form controls,
			// form and fieldset.
			List<string> liberal_block_elements = strict ? this.GetTagList("#text", "p", headings, customBlockLevelElements, customBlockContainerElements, "div", basic_only_lists, basic_only_blocked_elements, "table", basic_only_image_elements, basic_only_phrase_styles_elements, mixed_phrase_styles_elements, script_and_others2) : this.GetTagList("#text", "p", headings, customBlockLevelElements, customBlockContainerElements, "div", basic_only_lists, basic_only_blocked_elements, "table", "br", "span", "bdo", "object", "applet", "img", "map", basic_only_phrase_styles_elements, mixed_phrase_styles_elements, script_and_others2);

			// Style attributes
			List<string> common_style_attributes = strict ? null : this.GetStyleAttributeList(Const.HTMLStyleAttributes.Background,
					Const.HTMLStyleAttributes.BackgroundAttachment,
					Const.HTMLStyleAttributes.BackgroundColor,
					Const.HTMLStyleAttributes.BackgroundImage,
					Const.HTMLStyleAttributes.BackgroundPosition,
					Const.HTMLStyleAttributes.BackgroundPositionX,
					Const.HTMLStyleAttributes.BackgroundPositionY,
					Const.HTMLStyleAttributes.BackgroundRepeat,
					Const.HTMLStyleAttributes.Behavior,
					Const.HTMLStyleAttributes.Border,
					Const.HTMLStyleAttributes.BorderBottom,
					Const.HTMLStyleAttributes.BorderBottomColor,
					Const.HTMLStyleAttributes.BorderBottomStyle,
					Const.HTMLStyleAttributes.BorderBottomWidth,
					Const.HTMLStyleAttributes.BorderColor,
					Const.HTMLStyleAttributes.BorderLeft,
					Const.HTMLStyleAttributes.BorderLeftColor,
					Const.HTMLStyleAttributes.BorderLeftStyle,
					Const.HTMLStyleAttributes.BorderLeftWidth,
					Const.HTMLStyleAttributes.BorderRight,
					Const.HTMLStyleAttributes.BorderRightColor,
					Const.HTMLStyleAttributes.BorderRightStyle,
					Const.HTMLStyleAttributes.BorderRightWidth,
					Const.HTMLStyleAttributes.BorderStyle,
					Const.HTMLStyleAttributes.BorderTop,
					Const.HTMLStyleAttributes.BorderTopColor,
					Const.HTMLStyleAttributes.BorderTopStyle,
					Const.HTMLStyleAttributes.BorderTopWidth,
					Const.HTMLStyleAttributes.BorderWidth,
					Const.HTMLStyleAttributes.Bottom,
					Const.HTMLStyleAttributes.Clear,
					Const.HTMLStyleAttributes.Clip,
					Const.HTMLStyleAttributes.Color,
					Const.HTMLStyleAttributes.Cursor,
					Const.HTMLStyleAttributes.Direction,
					Const.HTMLStyleAttributes.Display,
					Const.HTMLStyleAttributes.Filter,
					Const.HTMLStyleAttributes.Font,
					Const.HTMLStyleAttributes.FontFamily,
					Const.HTMLStyleAttributes.FontSize,
					Const.HTMLStyleAttributes.FontStyle,
					Const.HTMLStyleAttributes.FontVariant,
					Const.HTMLStyleAttributes.FontWeight,
					Const.HTMLStyleAttributes.Height,
					Const.HTMLStyleAttributes.LayoutGrid,
					Const.HTMLStyleAttributes.LayoutGridMode,
					Const.HTMLStyleAttributes.Left,
					Const.HTMLStyleAttributes.LetterSpacing,
					Const.HTMLStyleAttributes.LineHeight,
					Const.HTMLStyleAttributes.Margin,
					Const.HTMLStyleAttributes.MarginBottom,
					Const.HTMLStyleAttributes.MarginLeft,
					Const.HTMLStyleAttributes.MarginRight,
					Const.HTMLStyleAttributes.MarginTop,
					Const.HTMLStyleAttributes.MaxHeight,
					Const.HTMLStyleAttributes.MaxWidth,
					Const.HTMLStyleAttributes.MinHeight,
					Const.HTMLStyleAttributes.MinWidth,
					Const.HTMLStyleAttributes.Overflow,
					Const.HTMLStyleAttributes.OverflowX,
					Const.HTMLStyleAttributes.OverflowY,
					Const.HTMLStyleAttributes.Padding,
					Const.HTMLStyleAttributes.PaddingBottom,
					Const.HTMLStyleAttributes.PaddingLeft,
					Const.HTMLStyleAttributes.PaddingRight,
					Const.HTMLStyleAttributes.PaddingTop,
					Const.HTMLStyleAttributes.Position,
					Const.HTMLStyleAttributes.Right,
					Const.HTMLStyleAttributes.Float,
					Const.HTMLStyleAttributes.TextAutospace,
					Const.HTMLStyleAttributes.TextDecoration,
					Const.HTMLStyleAttributes.TextOverflow,
					Const.HTMLStyleAttributes.TextTransform,
					Const.HTMLStyleAttributes.TextUnderlinePosition,
					Const.HTMLStyleAttributes.Top,
					Const.HTMLStyleAttributes.UnicodeBidi,
					Const.HTMLStyleAttributes.Visibility,
					Const.HTMLStyleAttributes.WhiteSpace,
					Const.HTMLStyleAttributes.Width,
					Const.HTMLStyleAttributes.WordSpacing,
					Const.HTMLStyleAttributes.WordWrap,
					Const.HTMLStyleAttributes.WritingMode,
					Const.HTMLStyleAttributes.ZIndex,
					Const.HTMLStyleAttributes.Zoom);
			// In strict mode all style lists stay null, no property is registered, and every
			// element's AllowedStyleAttributes ends up empty. The common list's last argument is a
			// name, not a StyleType, so its properties are registered under StyleType.All. Each
			// later list starts from an earlier one, so common properties also gain Character
			// here, and Paragraph, List and Table below.
			List<string> char_level_elts_style_attributes = strict ? null : this.GetStyleAttributeList(common_style_attributes, Const.HTMLStyleAttributes.LayoutFlow, Const.HTMLStyleAttributes.VerticalAlign, StyleType.Character);
			List<string> basic_text_elts_style_attributes = strict ? null : this.GetStyleAttributeList(common_style_attributes,
					  	 Const.HTMLStyleAttributes.LayoutGridChar,
						 Const.HTMLStyleAttributes.LayoutGridLine,
						 Const.HTMLStyleAttributes.LayoutGridType,
						 Const.HTMLStyleAttributes.LineBreak,
						 Const.HTMLStyleAttributes.PageBreakAfter,
						 Const.HTMLStyleAttributes.PageBreakBefore,
						 Const.HTMLStyleAttributes.TextAlign,
						 Const.HTMLStyleAttributes.TextAlignLast,
						 Const.HTMLStyleAttributes.TextAutospace,
						 Const.HTMLStyleAttributes.TextIndent,
						 Const.HTMLStyleAttributes.TextJustify,
						 Const.HTMLStyleAttributes.TextKashidaSpace,
						 Const.HTMLStyleAttributes.TextOverflow,
						 Const.HTMLStyleAttributes.VerticalAlign,
						 Const.HTMLStyleAttributes.Visibility,
						 Const.HTMLStyleAttributes.WordBreak,
						 StyleType.Paragraph
						 );
			List<string> para_elts_style_attributes = strict ? null : this.GetStyleAttributeList(basic_text_elts_style_attributes,
					Const.HTMLStyleAttributes.ListStyle,
					Const.HTMLStyleAttributes.ListStyleImage,
					Const.HTMLStyleAttributes.ListStylePosition,
					Const.HTMLStyleAttributes.ListStyleType,
					StyleType.List
					);
			List<string> table_style_attributes = strict ? null : this.GetStyleAttributeList(basic_text_elts_style_attributes,
					StyleType.Table
					);

			// Elements

			// Root element.
			this.AddElement("html", 0, ElementFlags.Html,
				this.GetTagList("head", "body"), null,
				this.GetAttributeList(a_id, a_xmlns, text_attributes),
				"body", this.GetTagList("head", "body"), null);

			// Header and document information.
			this.AddElement("head", 1, ElementFlags.Head,
				this.GetTagList("title"),
				this.GetTagList("base", "meta", "link", "style", "script", "object", strict ? null : "isindex"),
				this.GetAttributeList(text_attributes, a_id, a_profile), "title", this.GetTagList("title"), null);

			// Each AddElement call passes name, level, flags, required children, allowed children,
			// attributes, default child, allowed-once children and style properties. The html and
			// head calls before this one require head and body, and title, accept each once, and
			// default to body and title. title requires text, so an empty title gets text from
			// AddRequiredElements.
			this.AddElement("title", 2, ElementFlags.Head | ElementFlags.TextRequired,
				null,
				this.GetTagList("#text"),
				this.GetAttributeList(text_attributes, a_id, custom_attributes), null, null, null);

			// Elements that pass null for both child lists accept no children, so any child
			// element is removed.
			this.AddElement("base", 2, ElementFlags.Head,
				null, null, /* EMPTY */
				this.GetAttributeList(strict ? a_href_required : a_href, a_id, a_target, custom_attributes),
				null, null, null);

			this.AddElement("meta", 2, ElementFlags.Head,
				null, null,/* EMPTY */
				this.GetAttributeList(a_id, a_httpEquiv, a_name, a_content, a_scheme, custom_attributes),
				null, null, null);

			this.AddElement("link", 2, ElementFlags.Head,
				null, null,/* EMPTY */
				this.GetAttributeList(base_attributes, a_charset, a_href, a_hreflang, a_type, a_rel, a_rev, a_media, a_target, custom_attributes),
				null, null, null);

			this.AddElement("style", 2, ElementFlags.Head,
				null, this.GetTagList("#text"),
				this.GetAttributeList(text_attributes, a_id, a_type_inheritcss, a_media, a_title, a_xmlSpace, custom_attributes),
				null, null, null);

			this.AddElement("script", 2, ElementFlags.Head,
				null, this.GetTagList("#text"),
				this.GetAttributeList(a_id, a_charset, a_type_inheritjs, a_schemasrc, a_defer, a_xmlSpace, strict ? null : a_language, custom_attributes),
				null, null, null);

			// Frames.
			this.AddElement("iframe", 10, ElementFlags.Inline,
				null, basic_content,
				this.GetAttributeList(core_attributes, a_longdesc, a_name, a_schemasrc, a_frameborder, a_marginwidth, a_marginheight, a_scrolling, strict ? null : a_cellhalign, a_height, a_width),
				null, null, null);

			this.AddElement("noframes", 3, ElementFlags.Paragraph,
			null, basic_content,
			base_attributes, null, null, null);

			// Document body.
			this.AddElement("body", 1, ElementFlags.Body,
				null, basic_content_inline,
				strict ? this.GetAttributeList(base_attributes, a_onload, a_onunload) : this.GetAttributeList(base_attributes, a_onload, a_onunload, a_background, a_bgcolor, a_text, a_link, a_vlink, a_alink), "p", null, null);

			// In-line elements.
			this.AddElement("noscript", 2, ElementFlags.BlockContainer,
				null, basic_content_inline,
				base_attributes, "p", null, null);

			// div accepts text and inline content directly, unlike body, and uses p as its default
			// child when a chain is needed.
			this.AddElement("div", 2, ElementFlags.BlockContainer,
				null, basic_content,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), "p", null, basic_text_elts_style_attributes);
			// The headings share p's model and level, so one nested in another ranks Equal and the
			// inner one is moved out as a sibling.
			this.AddElement("p", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			this.AddElement("h1", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			this.AddElement("h2", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			this.AddElement("h3", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			this.AddElement("h4", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			this.AddElement("h5", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			this.AddElement("h6", 4, ElementFlags.Paragraph,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : align_attributes), null, null, basic_text_elts_style_attributes);
			// Lists require li: a ul with no li gets one in the required-children step, and stray
			// text in it is enclosed in li.
			this.AddElement("ul", 4, ElementFlags.List,
				this.GetTagList("li"), null,
				strict ? base_attributes : this.GetAttributeList(base_attributes, a_objectType, a_compact),
				"li", null, para_elts_style_attributes);
			this.AddElement("ol", 4, ElementFlags.List,
				this.GetTagList("li"), null,
				strict ? base_attributes : this.GetAttributeList(base_attributes, a_objectType, a_compact, a_start),
				"li", null, para_elts_style_attributes);
			if (!strict)
			{
				this.AddElement("menu", 4, ElementFlags.List,
					this.GetTagList("li"), null,
					this.GetAttributeList(base_attributes, a_compact),
					"li", null, para_elts_style_attributes);
				this.AddElement("dir", 4, ElementFlags.List,
					this.GetTagList("li"), null,
					this.GetAttributeList(base_attributes, a_compact),
					"li", null, para_elts_style_attributes);
			}
			// li carries List as well as ListItem, which is what makes the list rules in Compare
			// apply to it.
			this.AddElement("li", 5, ElementFlags.List | ElementFlags.ListItem,
				null, basic_content,
				strict ? base_attributes : this.GetAttributeList(base_attributes, a_objectType, a_value), null, null, basic_text_elts_style_attributes);
			// dl has no required names; its ChildrenRequired flag adds a dt when it has no child
			// nodes at all.
			this.AddElement("dl", 4, ElementFlags.List | ElementFlags.ChildrenRequired,
				null, this.GetTagList("dt", "dd"),
				strict ? base_attributes : this.GetAttributeList(base_attributes, a_compact),
				"dt", null, para_elts_style_attributes);
			this.AddElement("dt", 5, ElementFlags.List | ElementFlags.ListItem,
				null, phraseOnly,
				base_attributes, null, null, basic_text_elts_style_attributes);
			this.AddElement("dd", 5, ElementFlags.List | ElementFlags.ListItem,
				null, basic_content,
				base_attributes, null, null, basic_text_elts_style_attributes);
			this.AddElement("address", 4, ElementFlags.Paragraph,
				null, strict ? phraseOnly : this.GetTagList("#text", style_for_embedding_within_text, script_and_others, "p"),
				base_attributes, null, null, basic_text_elts_style_attributes);
			this.AddElement("hr", 4, ElementFlags.Paragraph,
				null, null, /* EMPTY */
				 strict ? base_attributes : this.GetAttributeList(base_attributes, a_cellhalign, a_noshade, a_size, a_width),
				null, null, basic_text_elts_style_attributes);
			// pre takes the fixed xml:space attribute: a present value other than preserve is
			// reset, and a missing one is not added.
			this.AddElement("pre", 4, ElementFlags.Paragraph,
				null, server_side_images_content,
				this.GetAttributeList(base_attributes, a_width, a_xmlSpace),
				null, null, basic_text_elts_style_attributes);
			this.AddElement("blockquote", 3, ElementFlags.Paragraph,
				null, basic_content_inline,
				this.GetAttributeList(base_attributes, a_cite),
				"p", null, basic_text_elts_style_attributes);
			if (!strict)
				this.AddElement("center", 3, ElementFlags.Paragraph,
					null, basic_content,
					base_attributes,
					"p", null, basic_text_elts_style_attributes);
			// ins and del accept the full basic_content, blocks included, though they are
			// registered as inline.
			this.AddElement("ins", 10, ElementFlags.Inline,
				null, basic_content,
				this.GetAttributeList(base_attributes, a_cite, a_datetime),
				null, null, char_level_elts_style_attributes);
			this.AddElement("del", 10, ElementFlags.Inline,
				null, basic_content,
				this.GetAttributeList(base_attributes, a_cite, a_datetime),
				null, null, char_level_elts_style_attributes);
			// a accepts form_content, which has no a. A nested a is therefore compared with its
			// parent: both are inline at level 10, the result is Equal, and the inner one is moved
			// out.
			this.AddElement("a", 10, ElementFlags.Inline,
				null, form_content,
				this.GetAttributeList(base_attributes, extra_attributes, a_charset, a_type,
								a_name, a_href, a_hreflang, a_rel, a_rev, a_areashape, a_coords, a_target),
				null, null, char_level_elts_style_attributes);
			this.AddElement("span", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("bdo", 10, ElementFlags.Inline,
				null, phraseOnly,
			 	this.GetAttributeList(core_attributes, events_attributes, a_lang, a_xmllang, a_dir_required),
				null, null, char_level_elts_style_attributes);
			this.AddElement("br", 10, ElementFlags.Inline,
				null, null, /* EMPTY */
				this.GetAttributeList(core_attributes, strict ? null : a_clear),
				null, null, char_level_elts_style_attributes);
			this.AddElement("em", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("strong", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			if (!strict)
			{
				this.AddElement("u", 10, ElementFlags.Inline,
					null, phraseOnly,
					base_attributes, null, null, char_level_elts_style_attributes);
				this.AddElement("s", 10, ElementFlags.Inline,
					null, phraseOnly,
					base_attributes, null, null, char_level_elts_style_attributes);
				this.AddElement("strike", 10, ElementFlags.Inline,
					null, phraseOnly,
					base_attributes, null, null, char_level_elts_style_attributes);
				this.AddElement("basefont", 10, ElementFlags.Inline,
					null, phraseOnly,
					this.GetAttributeList(a_id, a_size, a_color, a_face),
					null, null, char_level_elts_style_attributes);
				this.AddElement("font", 10, ElementFlags.Inline,
					null, phraseOnly,
					this.GetAttributeList(core_attributes, text_attributes, a_size, a_color, a_face),
					null, null, char_level_elts_style_attributes);
			}
			this.AddElement("dfn", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("code", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("samp", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("kbd", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("var", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("cite", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("abbr", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("acronym", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("q", 10, ElementFlags.Inline,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, a_cite),
				null, null, char_level_elts_style_attributes);
			this.AddElement("sub", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("sup", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("tt", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("i", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("b", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("big", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			this.AddElement("small", 10, ElementFlags.Inline,
				null, phraseOnly,
				base_attributes, null, null, char_level_elts_style_attributes);
			// object and applet list param before the block and inline names. param and area sit
			// at level 11, below every other inline element.
			this.AddElement("object", 10, ElementFlags.Inline,
				null, this.GetTagList("#text", "param", basic_without_forms, "form", style_for_embedding_within_text, script_and_others2),
				this.GetAttributeList(base_attributes, a_declare, a_classid, a_codebase, a_objectdata, a_objectType, a_codetype, a_archive,
				a_standby, a_height, a_width, a_usemap, a_name, a_tabIndex, strict ? null : a_cellhalign, strict ? null : a_border, strict ? null : a_hspace, strict ? null : a_vspace),
				null, null, char_level_elts_style_attributes);
			this.AddElement("param", 11, ElementFlags.Inline,
				null, null, /* EMPTY */
				this.GetAttributeList(a_id, a_name, a_value, a_valuetype, a_type),
				null, null, null);
			// applet is registered with flags 0, so Compare treats it as neither inline nor
			// paragraph.
			if (!strict)
				this.AddElement("applet", 10, 0,
					null, this.GetTagList("#text", "param", basic_without_forms, "form", style_for_embedding_within_text, script_and_others2),
					this.GetAttributeList(core_attributes, a_codebase, a_archive, a_code, a_objectAttr, a_alt, a_name, a_width, a_height, a_cellhalign, a_hspace, a_vspace),
					null, null, char_level_elts_style_attributes);
			// img requires src and alt, so a missing one is added with an empty value.
			this.AddElement("img", 10, ElementFlags.Inline,
				null, null, /* EMPTY */
				this.GetAttributeList(base_attributes, a_imgsrc, a_alt_required, strict ? null : a_name, a_longdesc, a_height, a_width, a_usemap, a_ismap, strict ? null : a_cellhalign, strict ? null : a_border, strict ? null : a_hspace, strict ? null : a_vspace),
				null, null, char_level_elts_style_attributes);
			// map requires area children, so one is added in the required-children step when none
			// is present.
			this.AddElement("map", 10, ElementFlags.Inline,
				this.GetTagList("area"), null,
				this.GetAttributeList(text_attributes, events_attributes, a_mapID, a_clazz, a_style, a_title, a_name),
				null, null, null);
			this.AddElement("area", 11, ElementFlags.Inline,
				null, null, /* EMPTY */
				this.GetAttributeList(base_attributes, extra_attributes, a_areashape, a_coords, a_href, a_nohref, a_alt_required, a_target),
				null, null, null);
			// The form family shares the Form flag, so a form element under a parent without that
			// flag that cannot hold it compares NonComparable and is removed.
			this.AddElement("form", 4, ElementFlags.Form,
				null, basic_blocked_and_inline_content,
				this.GetAttributeList(base_attributes, a_action, a_method, strict ? null : a_name, a_enctype, a_onsubmit, a_onreset, a_accept, a_acceptcharset, a_target),
				null, null, common_style_attributes);
			this.AddElement("label", 5, ElementFlags.Form,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, a_for, a_accesskey, a_onfocus, a_onblur),
				null, null, common_style_attributes);
			this.AddElement("input", 5, ElementFlags.Form,
				null, null, /* EMPTY */
				this.GetAttributeList(base_attributes, extra_attributes, a_inputType, a_name, a_value, a_checked, a_disabled, a_readonly, a_size, a_maxlength, a_schemasrc, a_alt, a_usemap, a_onselect, a_onchange, a_accept, strict ? null : a_cellhalign),
				null, null, common_style_attributes);
			// select uses option as its default child and, through ChildrenRequired, gets one when
			// it has no child nodes.
			this.AddElement("select", 5, ElementFlags.Form | ElementFlags.ChildrenRequired,
				null, this.GetTagList("option", "optgroup"),
				this.GetAttributeList(base_attributes, a_name, a_size, a_multiple, a_disabled, a_tabIndex, a_onfocus, a_onblur, a_onchange),
				"option", null, common_style_attributes);
			this.AddElement("optgroup", 6, ElementFlags.Form,
				this.GetTagList("option"), null,
				this.GetAttributeList(base_attributes, a_disabled, a_label),
				null, null, common_style_attributes);
			this.AddElement("option", 7, ElementFlags.Form,
				null, this.GetTagList("#text"),
				this.GetAttributeList(base_attributes, a_selected, a_disabled, a_label_optional, a_value),
				null, null, common_style_attributes);
			this.AddElement("textarea", 5, ElementFlags.Form,
				null, this.GetTagList("#text"),
				this.GetAttributeList(base_attributes, extra_attributes, a_name, a_rows, a_cols, a_disabled, a_readonly, a_onselect, a_onchange),
				null, null, common_style_attributes);
			this.AddElement("fieldset", 4, ElementFlags.Form,
				null, this.GetTagList("#text", "legend", basic_without_forms, "form", style_for_embedding_within_text, script_and_others2),
				base_attributes,
				null, null, common_style_attributes);
			this.AddElement("legend", 5, ElementFlags.Form,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, a_accesskey, valign_attributes),
				null, null, common_style_attributes);
			this.AddElement("button", 5, ElementFlags.Form,
				null, liberal_block_elements,
				this.GetAttributeList(base_attributes, extra_attributes, a_name, a_value, a_buttonType, a_disabled),
				null, null, common_style_attributes);
			if (!strict)
				this.AddElement("isindex", 5, ElementFlags.Form,
					null, null, /* EMPTY */
					this.GetAttributeList(core_attributes, text_attributes, a_prompt),
					null, null, common_style_attributes);
			// Tables.
			this.AddElement("table", 4, ElementFlags.Table | ElementFlags.OneTagTypeIsRequired,
				this.GetTagList("tbody", "tr"), this.GetTagList("caption", "col", "colgroup", "thead", "tfoot"),
				this.GetAttributeList(base_attributes, a_summary, a_width, a_border, a_frame, a_rules, a_cellspacing, a_cellpadding, strict ? null : halign_attributes, strict ? null : a_bgcolor),
				"tr", this.GetTagList("caption", "thead", "tfoot"), table_style_attributes);
			// Table sections carry TableStructure and Table. The levels order tbody (5) above tr
			// (6) above td (7), so a misplaced row or cell is wrapped in the missing parts.
			this.AddElement("caption", 5, ElementFlags.TableStructure | ElementFlags.Table,
				null, phraseOnly,
				this.GetAttributeList(base_attributes, strict ? null : imgalign_attributes),
				null, null, common_style_attributes);
			this.AddElement("thead", 5, ElementFlags.TableStructure | ElementFlags.Table,
				this.GetTagList("tr"), null,
				this.GetAttributeList(base_attributes, cellhalign_attributes, cellvalign_attributes),
				"tr", null, common_style_attributes);
			this.AddElement("tfoot", 5, ElementFlags.TableStructure | ElementFlags.Table,
				this.GetTagList("tr"), null,
				this.GetAttributeList(base_attributes, cellhalign_attributes, cellvalign_attributes),
				"tr", null, common_style_attributes);
			this.AddElement("tbody", 5, ElementFlags.TableStructure | ElementFlags.Table,
				this.GetTagList("tr"), null,
				this.GetAttributeList(base_attributes, cellhalign_attributes, cellvalign_attributes),
				"tr", null, common_style_attributes);
			this.AddElement("colgroup", 5, ElementFlags.TableStructure | ElementFlags.Table,
				null, this.GetTagList("col"),
				this.GetAttributeList(base_attributes, a_span, a_width, cellhalign_attributes, cellvalign_attributes),
				"col", null, common_style_attributes);
			this.AddElement("col", 6, ElementFlags.TableStructure | ElementFlags.Table,
				null, null, /* EMPTY */
				this.GetAttributeList(base_attributes, a_span, a_width, cellhalign_attributes, cellvalign_attributes),
				null, null, common_style_attributes);
			// tr gets a td when it has no child nodes, through ChildrenRequired. Cells use p as
			// their default child, so text in them is enclosed in p.
			this.AddElement("tr", 6, ElementFlags.TableStructure | ElementFlags.ChildrenRequired | ElementFlags.Table,
				null, this.GetTagList("td", "th"),
				this.GetAttributeList(base_attributes, cellhalign_attributes, cellvalign_attributes, strict ? null : a_bgcolor),
				"td", null, common_style_attributes);
			this.AddElement("th", 7, ElementFlags.TableCell | ElementFlags.Table,
				null, basic_without_forms,
				this.GetAttributeList(base_attributes, a_abbr, a_axis, a_headers, a_scope, a_rowspan, a_colspan, cellhalign_attributes, cellvalign_attributes, strict ? null : a_nowrap, strict ? null : a_bgcolor, strict ? null : a_width, strict ? null : a_height),
				"p", null, common_style_attributes);
			this.AddElement("td", 7, ElementFlags.TableCell | ElementFlags.Table,
				null, basic_without_forms,
				this.GetAttributeList(base_attributes, a_abbr, a_axis, a_headers, a_scope, a_rowspan, a_colspan, cellhalign_attributes, cellvalign_attributes, strict ? null : a_nowrap, strict ? null : a_bgcolor, strict ? null : a_width, strict ? null : a_height),
				"p", null, common_style_attributes);

			// Add custom elements.
			foreach (CustomTagSupport.CustomElement custom_element in customTags.Elements)
			{
				// A custom name must not clash with a built-in element, with a name registered
				// above or with another custom element, and must pass IsValidXHTMLElementName.
				// Each failure throws ArgumentException before anything is added for that element.
				if (Common.StandardElements.BinarySearch(custom_element.Name) >= 0)
				{
					throw new ArgumentException(String.Format(StringResources.sExceptionCustomElementExistsAsStansardElement, custom_element.Name));
				}

				if (this._tags.Contains(custom_element.Name))
				{
					throw new ArgumentException(String.Format(StringResources.sExceptionCustomElementAlreadyExists, custom_element.Name));
				}

				if (!this.IsValidXHTMLElementName(custom_element.Name))
				{
					throw new ArgumentException(String.Format(StringResources.sExceptionCustomElementBadName, custom_element.Name));
				}

				// Each custom element starts from a fresh copy of base_attributes and then gains
				// its own attributes. Those with a value list become enums limited to those
				// values, the rest are CDATA, and all are optional.
				List<Attribute> custom_tag_attrs = this.GetAttributeList(base_attributes);

				foreach (string custom_attr in custom_element.Attributes.Keys)
				{
					Attribute.Type attr_type = Attribute.Type.CDATA;
					string[] enum_values = null;
					List<string> enum_list = (List<string>)custom_element.Attributes[custom_attr];

					if (enum_list.Count > 0)
					{
						enum_values = new string[enum_list.Count];
						attr_type = Attribute.Type.ENUM;
						enum_list.CopyTo(enum_values);
					}

					Attribute cust_attr = new Attribute(custom_attr, attr_type, Attribute.Default.Implied, null, enum_values);
					custom_tag_attrs.Add(cust_attr);
				}

				// Block customs behave like p (level 4, Paragraph) and inline customs like span
				// (level 10, Inline). Any other type becomes a container at level 2 with default
				// child p.
				if (custom_element.Type == CustomTagSupport.ElementType.Block)
				{
					this.AddElement(custom_element.Name, 4, ElementFlags.Paragraph,
						null, phraseOnly,
						custom_tag_attrs, null, null, basic_text_elts_style_attributes);
				}
				else if (custom_element.Type == CustomTagSupport.ElementType.Inline)
				{
					this.AddElement(custom_element.Name, 10, ElementFlags.Inline,
						null, phraseOnly,
						custom_tag_attrs, null, null, char_level_elts_style_attributes);
				}
				else
				{
					this.AddElement(custom_element.Name, 2, ElementFlags.BlockContainer,
						null, basic_content_inline,
						custom_tag_attrs,
						"p", null, basic_text_elts_style_attributes);
				}

				((Element)this._tags[custom_element.Name]).IsAdHoc = custom_element.IsAdHoc;
			}
		}

		/// <summary>
		/// Adds attribute to the schema.
		/// </summary>
		private XHTMLSchema.Attribute AddAttribute(string name,
											XHTMLSchema.Attribute.Type type,
											XHTMLSchema.Attribute.Default def,
											string value,
											string[] enumValues)
		{
			// Only constructs the definition; nothing is stored in the schema.
			return new XHTMLSchema.Attribute(name, type, def, value, enumValues);
		}

		/// <summary>
		/// Adds element to the schema.
		/// </summary>
		private XHTMLSchema.Element AddElement(string name,
											   long level,
											   ulong flags,
											   List<string> requiredElements,
											   List<string> allowedElements,
											   List<XHTMLSchema.Attribute> attributes,
											   string defaultChildElement,
											   List<string> allowedOnceElements,
											   List<string> allowedStyleAttributes)
		{
			// Hashtable.Add throws for a name already present, so each element name can be
			// registered once; the custom-element checks in Init run first and throw their own
			// messages.
			XHTMLSchema.Element tag = new Element(this, name, level, flags, requiredElements, allowedElements, attributes, defaultChildElement, allowedOnceElements, allowedStyleAttributes);
			this._tags.Add(name, tag);
			return tag;
		}

		private List<string> GetTagList(params object[] parameters)
		{
			return this.GetStringList(parameters);
		}

		private List<string> GetStyleAttributeList(params object[] parameters)
		{
			// The last argument decides the StyleType: a StyleType value there is used as is, and
			// anything else means StyleType.All. GetStringList ignores the StyleType when it
			// collects names.
			List<string> names = this.GetStringList(parameters);

			StyleType type = (parameters[parameters.Length - 1] as StyleType?) ?? StyleType.All;

			foreach (string name in names)
			{
				// A name seen before keeps its earlier types and gains this one, so a property
				// listed in several groups is allowed for each of them.
				if (!this._styleAttributes.ContainsKey(name))
					this._styleAttributes.Add(name, new XHTMLSchema.StyleAttribute(name, type));
				else
					(this._styleAttributes[name] as StyleAttribute).AddType(type);
			}

			return names;
		}

		private List<string> GetCustomTagList(List<CustomTagSupport.CustomElement> tags, CustomTagSupport.ElementType type)
		{
			List<string> ret = new List<string>();
			// Collects the names of custom elements of one type, in their listed order.
			foreach (CustomTagSupport.CustomElement e in tags)
			{
				if (e.Type == type)
					ret.Add(e.Name);
			}
			return ret;
		}

		private List<string> GetStringList(object[] parameters)
		{
			List<string> ret = new List<string>();
			// Strings are added and string lists expanded in argument order. Null and other
			// objects are skipped, which is what lets strict ? null : x drop items. Repeats are
			// kept.
			foreach (object o in parameters)
			{
				if (o is string)
				{
					ret.Add(o as string);
				}
				else if (o is List<string>)
				{
					ret.AddRange(o as List<string>);
				}
			}
			return ret;
		}

		private List<Attribute> GetCustomAttributesList(List<string> attributes)
		{
			List<Attribute> ret = new List<Attribute>();
			foreach (string attr in attributes)
			{
				// Custom attributes are optional CDATA with no default, so any value passes
				// IsValidValue.
				Attribute a = new Attribute(attr, Attribute.Type.CDATA, Attribute.Default.Implied, null, null);

				ret.Add(a);
			}

			return ret;
		}

		private List<Attribute> GetAttributeList(params object[] parameters)
		{
			List<Attribute> ret = new List<Attribute>();
			// The same flattening for attributes: single attributes and lists are merged in order,
			// nulls are skipped, and repeats are kept until the Element constructor keys them by
			// name.
			foreach (object o in parameters)
			{
				if (o is Attribute)
				{
					ret.Add(o as Attribute);
				}
				else if (o is List<Attribute>)
				{
					ret.AddRange(o as List<Attribute>);
				}
			}
			return ret;
		}

		private void LockTempDocument()
		{
			this._isTempDocumentLocked = true;
		}

		private void UnlockTempDocument()
		{
			this._isTempDocumentLocked = false;
		}

		/// <summary>
		/// Decides what counts as a correction. Three changes are not counted: an attribute
		/// inserted with a value equal to its own name, ignoring case (checked="checked"), a text
		/// change inside such an attribute, and the removal of a whitespace node. Every other
		/// change sets the flag.
		/// </summary>
		private void OnTempXmlDocumentChanged(object sender, XmlNodeChangedEventArgs e)
		{
			if (this._isTempDocumentLocked)
				return;

			if (e.Node.NodeType != XmlNodeType.Attribute
				|| e.Action != XmlNodeChangedAction.Insert
				|| String.Compare(e.Node.Name, e.Node.Value, true) != 0)
			{
				if (e.Node.NodeType != XmlNodeType.Text
					||e.Action != XmlNodeChangedAction.Change
					|| e.NewParent == null
					|| e.NewParent.NodeType != XmlNodeType.Attribute
					|| String.Compare(e.NewParent.Name, e.Node.Value, true) != 0)
						
				{
					if (!(e.Node.NodeType == XmlNodeType.Whitespace && e.Action == XmlNodeChangedAction.Remove))
						this._isTempXmlDocumentChanged = true;
				}
			}

			// Independently of the flag, every element inserted into the scratch document while it
			// is unlocked gets an id from the validator, including elements created by the
			// repairs.
			if (e.Node.NodeType == XmlNodeType.Element && e.Action == XmlNodeChangedAction.Insert)
			{
				this._validator.CreateID(e.Node as XmlElement, null);
			}
		}

		/// <summary>
		/// Offers a replacement only for li and dd: when none of their children is a known
		/// non-inline element, they may become p, with content required. It returns false for any
		/// other name or when the parent cannot hold p, and the caller then removes the node.
		/// copyAttributes always comes back false.
		/// </summary>
		private bool CanReplaceNode(XHTMLSchema.Element schemaElement, XmlNode node, out string nodeNameToReplace, out bool contentNeeded, out bool copyAttributes)
		{
			nodeNameToReplace = null;
			contentNeeded = false;
			copyAttributes = false;
			if (node.Name == "li" || node.Name == "dd")
			{
				bool canReplace = true;
				copyAttributes = false;
				foreach (XmlNode n in node)
				{
					if (!XmlNodeHelper.IsTextNode(n))
					{
						XHTMLSchema.Element schemaNode = this.GetElement(n.Name);
						if (schemaNode != null && !schemaNode.IsInlineLevelElement())
						{
							canReplace = false;
							break;
						}
					}
				}
				if (canReplace)
				{
					nodeNameToReplace = "p";
					contentNeeded = true;
				}
			}
			return nodeNameToReplace != null && schemaElement.CanContainTag(nodeNameToReplace);
		}

		/// <summary>
		/// Checks whether the passed name is a valid xhtml element name.
		/// </summary>
		/// <param name="name">Name to check.</param>
		/// <returns>True if the name is valid.</returns>
		private bool IsValidXHTMLElementName(string name)
		{
			// A name must start with a letter or underscore and continue with letters, digits,
			// underscores or hyphens. "my-tag" and "_x1" pass, while "1tag", "x.y" and "ns:tag"
			// fail.
			if (name == null || name.Length == 0 || (!Char.IsLetter(name[0]) && name[0] != '_'))
			{
				return false;
			}

			for (int i = 1; i < name.Length; i++)
			{
				if (!Char.IsLetterOrDigit(name[i]) && name[i] != '_' && name[i] != '-')
					return false;
			}

			return true;
		}
	}
}
