/*
 * Builds a table of XHTML element definitions, holding content models, attribute declarations,
 * allowed CSS properties, structural flags and ranking depths, and uses it to repair an XML
 * fragment until it fits those rules. ParseFragment loads markup into a hidden root element of a
 * private XmlDocument and can run the table and class fixers first. NormalizeTree then walks the
 * tree: ValidateElement sorts each element's children into groups that are kept, wrapped,
 * converted, removed or lifted out, and any parent that lost children is queued and validated
 * again until nothing moves. Elements that pass then have their attributes trimmed to the
 * definition, their enumerated values normalised and their ids made unique through the shared
 * UsedIds map. Document change events set a structureChanged flag that ParseFragment reports
 * through its ref argument; these events are muted while the fragment text itself is loaded.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using CssProperties = Presentation.Win.Xhtml.XhtmlConstants.CssProperties;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Holds the element table (elements) and the CSS property table (styleAttributes), both filled
	/// once by the constructor, plus the fragment document whose change events feed
	/// structureChanged and UsedIds.
	/// </summary>
	internal class ElementDefinitions
	{
		/// <summary>
		/// One DTD-style attribute declaration: its name, value kind, default mode and, for
		/// enumerated kinds, the allowed values. One instance can be shared by many element
		/// definitions, because CombineAttributes adds references to it rather than copies.
		/// </summary>
		internal class Attribute
		{
			/// <summary>
			/// Of these kinds, only Enumerated changes behaviour in this class, in IsValidValue and
			/// NormalizeAttributeValues; the others are recorded but not checked here.
			/// </summary>
			internal enum ValueKind
			{
				Text,
				Identifier,
				Reference,
				Uri,
				Language,
				Enumerated
			}
			//default
			internal enum DefaultKind
			{
				Optional,				//#IMPLIED
				Required,				//#REQUIRED
				Fixed					//#FIXED
			}

			internal string Name;					//name
			internal ValueKind Type;				//value kind
			internal DefaultKind DefaultMode;		//default
			internal string DefaultValue;			//value
			/// <summary>
			/// Never null after construction, so Contains can be called without a null test.
			/// </summary>
			internal List<string> EnumValues;		//enum values

			/// <summary>
			/// The enumValues array is copied into a new list; a null array gives an empty list.
			/// </summary>
			internal Attribute(string name, ValueKind type, DefaultKind def, string value, string[] enumValues)
			{
				Name = name;
				Type = type;
				DefaultMode = def;
				DefaultValue = value;
				if (enumValues != null)
					EnumValues = new List<string>(enumValues);
				else
					EnumValues = new List<string>();
			}

			/// <summary>
			/// Answers only two questions: for an Enumerated attribute, is the value in EnumValues;
			/// for a Fixed attribute, is it exactly DefaultValue. Any other declaration accepts
			/// every value.
			/// </summary>
			internal bool IsValidValue(string value)
			{
				// List.Contains is case sensitive, so dir="RTL" fails this test against { "ltr",
				// "rtl" }; NormalizeAttributeValues lowercases such values before they are judged
				// here.
				if ((Type == ValueKind.Enumerated) && (!EnumValues.Contains(value)))
					return false;
				// A fixed attribute accepts only its own default, for example xml:space accepts
				// only "preserve".
				if ((DefaultMode == DefaultKind.Fixed) && (DefaultValue != value))
					return false;
				return true;
			}
		}

		#region StyleAttribute
		/// <summary>
		/// Represents a CSS property with the style types it applies to.
		/// </summary>
		internal class StyleAttribute
		{
			#region ** fields
			/// <summary>
			/// CSS property name.
			/// </summary>
			public string Name;

			/// <summary>
			/// Style types the property is allowed in.
			/// </summary>
			public List<StyleType> AllowedTypes;
			#endregion

			#region T:StyleAttribute:Constructor/Methods/Properties
			/// <summary>
			/// Starts with one allowed type; StyleNameList calls AddType when the same property
			/// name is registered again under another type.
			/// </summary>
			internal StyleAttribute(string name, StyleType type)
			{
				Name = name;
				AllowedTypes = new List<StyleType>();
				AllowedTypes.Add(type);
			}

			/// <summary>
			/// Adds the type only if the same value is not already in the list, so registering a
			/// property twice under one type leaves one entry.
			/// </summary>
			internal void AddType(StyleType type)
			{
				if (!AllowedTypes.Contains(type))
					AllowedTypes.Add(type);
			}

			/// <summary>
			/// StyleType.Any matches at once; otherwise the property is allowed when any stored
			/// type shares at least one bit with the queried type. A property stored as the
			/// combined Character|Paragraph|List|Table value therefore allows a query for Paragraph
			/// alone.
			/// </summary>
			internal bool IsTypeAllowed(StyleType type)
			{
				if (type == StyleType.Any)
					return true;
				// Stored types may be combined values, so the test is a bitwise overlap rather
				// than equality.
				foreach (StyleType currentType in AllowedTypes)
					if (((int)currentType & (int)type) > 0)
						return true;
				return false;
			}
			#endregion
		}
		#endregion

		//define element properties
		internal class ElementInfo
		{
			/// <summary>
			/// Key of this definition in the owner's elements table and the tag name matched
			/// against XmlNode.Name.
			/// </summary>
			internal string Name;						//element name (ex: 'a')
			/// <summary>
			/// Rank used by CompareDepth: a smaller number sits higher in the tree. html is 0, head
			/// and body are 1, div is 2, p and table are 4, inline elements are 10.
			/// </summary>
			internal long Depth;						//element level (ex: 10)
			/// <summary>
			/// Combination of ElementFlags bits, tested with bitwise AND by the Is… methods and by
			/// CompareWith.
			/// </summary>
			internal ulong Flags;						//element flags
			/// <summary>
			/// Kept in the order given, which AddRequiredContent relies on, for example tbody
			/// before tr for table. Null when the definition has none.
			/// </summary>
			internal List<string> RequiredChildren;		//required content model
			internal List<string> OptionalChildren;		//optional content model
			/// <summary>
			/// A separately built and sorted list, so BinarySearch in AllowsChild and AllowsText
			/// works; it is empty for elements such as br, img and hr.
			/// </summary>
			internal List<string> AllowedChildren;		//content model (required and optional)
			/// <summary>
			/// Names that ValidateElement accepts at most once among the children; a later
			/// duplicate is removed.
			/// </summary>
			internal List<string> UniqueChildren;		//children allowed only once
			/// <summary>
			/// Never null; it is empty when the definition got no style list, which is the case for
			/// every element in strict mode.
			/// </summary>
			internal List<string> AllowedStyles;		//allowed css for style attribute
			internal Hashtable Attributes;				//map, element attributes
			/// <summary>
			/// First element tried when content has to be wrapped (GetChildNamesFor) or when an
			/// empty element needs a child (AddRequiredContent).
			/// </summary>
			internal string DefaultChild;				//child element used to hold content or null
			internal bool PreserveContent;

			private ElementDefinitions owner;			//owning definitions

			/// <summary>
			/// Each incoming list is copied, so shared lists such as flow or inlineFlow passed to
			/// many definitions are not aliased through this instance.
			/// </summary>
			internal ElementInfo(ElementDefinitions owner, string name, long depth, ulong flags, List<string> required, List<string> optional, List<Attribute> attributes, string defaultChild, List<string> unique, List<string> styles)
			{
				Name = name; Depth = depth; Flags = flags;
				this.owner = owner;

				//copy required elements if any
				if (required != null)
					RequiredChildren = new List<string>(required);
				else
					RequiredChildren = null;

				//copy optional elements if any
				if (optional != null)
					OptionalChildren = new List<string>(optional);
				else
					OptionalChildren = null;

				//copy unique elements if any
				if (unique != null)
					UniqueChildren = new List<string>(unique);
				else
					UniqueChildren = null;

				//copy allowed styles
				if (styles != null)
					AllowedStyles = new List<string>(styles);
				else
					AllowedStyles = new List<string>();

				//fill attribute hashtable for fast access
				Attributes = new Hashtable();
				// When a name appears twice in the combined list, the later Attribute replaces the
				// earlier one under the same key.
				foreach(Attribute attr in attributes)
					Attributes[attr.Name] = attr;

				//create sorted list of allowed elements (required + optional)
				AllowedChildren = new List<string>();
				if (OptionalChildren != null)
					AllowedChildren.AddRange(OptionalChildren);
				if (RequiredChildren != null)
					AllowedChildren.AddRange(RequiredChildren);
				// Sorting uses the default string comparer, the same one BinarySearch uses below;
				// without this sort, AllowsChild could miss names that are present.
				AllowedChildren.Sort();

				//default child element
				DefaultChild = defaultChild;
			}

			//get a path of default children that leads to an element allowing given element
			internal string[] GetChildNamesFor(string childName)
			{
				// Returns an empty array when the child fits here directly, null when it cannot be
				// placed, or the chain of DefaultChild names to create around it. Text in a table
				// traces as: table lacks #text, default tr; tr allows only td and th, default td;
				// td lacks #text, default p; p allows #text, giving { "tr", "td", "p" }.
				if ((childName == "#text" && this.AllowsText()) || (this.AllowsChild(childName))) //allowed
					return new string[0];
				// An element with no DefaultChild ends the search, so elements such as p, whose
				// content model lacks the child, return null.
				if (DefaultChild == null) //not allowed and no way to that element
					return null;
				// DefaultChild names must refer to entries already in the owner's table when this
				// runs; the cast reads the definition directly from that table.
				ElementInfo parent = (ElementInfo) owner.elements[DefaultChild];
				List<string> query = new List<string>();
				query.Add(DefaultChild);
				// Recursion: the default child's own path is appended after its name, so each
				// level adds one wrapper to the chain.
				string[] path = parent.GetChildNamesFor(childName);
				if (path != null)
				{
					query.AddRange(path);
					return query.ToArray();
				}
				return null; //not allowed and no way to that element
			}

			//check whether element is empty
			internal bool HasNoChildren()
			{
				// True when the definition was built with neither required nor optional children,
				// as for br, img, input or col.
				return (AllowedChildren.Count == 0);
			}

			//check whether element allows given element
			internal bool AllowsChild(string element)
			{
				// A non-negative BinarySearch result means an exact match in the sorted
				// AllowedChildren list.
				return (AllowedChildren.BinarySearch(element) >= 0);
			}

			//check whether element allows text
			internal bool AllowsText()
			{
				// Text is modelled as the pseudo-name "#text" inside the same content list as
				// element names.
				return (AllowedChildren.BinarySearch("#text") >= 0);
			}

			//check whether attribute can have given value
			internal bool IsValidAttributeValue(string name, string value)
			{
				//check if name and value are valid with respect to DTD
				Attribute attr = (Attribute)Attributes[name];
				// An attribute absent from the definition, or failing its enumerated or fixed
				// rule, is invalid regardless of the style check below.
				if ((attr == null) || (!attr.IsValidValue(value)))
					return false;

				//style attribute is valid if it holds any allowed css property
				if (name == "style" && !string.IsNullOrEmpty(value))
				{
					// The value is split into CSS declarations by StyleAttributeParser; only the
					// property names are inspected, not their values.
					StyleAttributeParser style = new StyleAttributeParser(value);
					foreach (string cssName in style.GetKeys())
						if (AllowedStyles.Contains(cssName.ToLowerInvariant()))
							return true;
					// A style value is accepted if at least one of its property names, lowercased,
					// is listed in AllowedStyles. For a p in non-strict mode, "color:red" passes
					// because color comes through xhtmlStyleTag into xhtmlStyleParaTag.
					return false;
				}

				//everything else is okay
				return true;
			}

			//following functions check exclusively properties
			internal bool IsBlock()
			{ return ((Flags & ElementFlags.Block) != 0); }

			/// <summary>
			/// True when any of the Block, List, Html, Head, Body, Table or Container bits is set;
			/// inline, form and cell-only definitions are not structural.
			/// </summary>
			internal bool IsStructural()
			{ return (((Flags & ElementFlags.Block) > 0) || ((Flags & ElementFlags.List) > 0) || ((Flags & ElementFlags.Html) > 0) || ((Flags & ElementFlags.Head) > 0) || ((Flags & ElementFlags.Body) > 0) || ((Flags & ElementFlags.Table) > 0) || ((Flags & ElementFlags.Container) != 0)); }

			internal bool IsContainer()
			{ return ((Flags & ElementFlags.Container) != 0); }

			internal bool IsInline()
			{ return ((Flags & ElementFlags.Inline) != 0); }

			internal bool IsList()
			{ return ((Flags & ElementFlags.List) != 0); }

			internal bool IsTable()
			{ return ((Flags & ElementFlags.Table) != 0); }

			internal bool IsForm()
			{ return ((Flags & ElementFlags.Form) != 0); }

			/// <summary>
			/// Same test as HasNoChildren: true only when AllowedChildren is empty.
			/// </summary>
			internal bool IsChildless()
			{ return (AllowedChildren.Count == 0); }
			
			/// <summary>
			/// Result of CompareWith as ValidateElement reads it: Later means the other element
			/// belongs inside this one, Earlier means it belongs above, Same means it belongs
			/// beside it, and Incompatible means it cannot be placed by lifting or wrapping.
			/// </summary>
			internal enum ComparisonResult
			{
				Same,
				Earlier,
				Later,
				Incompatible
			}

			/// <summary>
			/// Checks run in a fixed order and the first one that decides returns: the Html bit,
			/// then both elements being block or inline (decided by depth), then a Head or Form
			/// mismatch (Incompatible), then the Body bit, then list, table and container bits
			/// against Void and Cell, then table and list differences, and finally depth. A p found
			/// inside a p has two Block definitions of depth 4 and comes back Same.
			/// </summary>
			internal ComparisonResult CompareWith(ElementInfo other)
			{
				//check html
				if ((Flags & ElementFlags.Html) != (other.Flags & ElementFlags.Html))
				{
					// Only one side is html: when this element lacks the bit, html ranks above it
					// and the result is Earlier.
					if ((Flags & ElementFlags.Html) == 0)
						return ComparisonResult.Earlier;
					else
						return ComparisonResult.Later;
				}

				//check whether block or inline
				if (((Flags & ElementFlags.Block) > 0) || ((Flags & ElementFlags.Inline) > 0))
					if (((other.Flags & ElementFlags.Block) > 0) || ((other.Flags & ElementFlags.Inline) > 0))
						return CompareDepth(other);

				//check head and form
				if (((Flags & ElementFlags.Head) != (other.Flags & ElementFlags.Head)) || ((Flags & ElementFlags.Form) != (other.Flags & ElementFlags.Form)))
					return ComparisonResult.Incompatible;

				//check body
				if ((Flags & ElementFlags.Body) != (other.Flags & ElementFlags.Body))
				{
					// Only one side is body: the side without the Body bit treats body as above
					// it.
					if ((Flags & ElementFlags.Body) == 0)
						return ComparisonResult.Earlier;
					else
						return ComparisonResult.Later;
				}

				//check lists, tables and containers
				if (((Flags & ElementFlags.List) > 0) || ((Flags & ElementFlags.ListItem) > 0) || ((Flags & ElementFlags.Table) > 0) || ((Flags & ElementFlags.Cell) > 0) || ((Flags & ElementFlags.Container) > 0))
					if (((other.Flags & ElementFlags.Void) == 0) && ((other.Flags & ElementFlags.Cell) == 0))
						return ComparisonResult.Later;
				// Mirror of the test above: a list, list item, table, cell or container child
				// found under an element that is neither Void nor Cell belongs above it. A div
				// inside a span reaches this point and comes back Earlier, so the div is lifted
				// out of the span.
				if (((other.Flags & ElementFlags.List) > 0) || ((other.Flags & ElementFlags.ListItem) > 0) || ((other.Flags & ElementFlags.Table) > 0) || ((other.Flags & ElementFlags.Cell) > 0) || ((other.Flags & ElementFlags.Container) > 0))
					if (((Flags & ElementFlags.Void) == 0) && ((Flags & ElementFlags.Cell) == 0))
						return ComparisonResult.Earlier;

				//check table
				if ((Flags & ElementFlags.Table) != (other.Flags & ElementFlags.Table))
				{
					// Only one side carries the Table bit: Void definitions (table sections, rows,
					// col, caption) rank below; otherwise cells are compared with each other by
					// depth, and a cell ranks below a non-cell.
					if ((Flags & ElementFlags.Void) > 0)
						return ComparisonResult.Later;
					else if ((other.Flags & ElementFlags.Void) > 0)
						return ComparisonResult.Earlier;
					else if ((Flags & ElementFlags.Cell) == (other.Flags & ElementFlags.Cell))
						return this.CompareDepth(other);
					else if ((Flags & ElementFlags.Cell) == 0)
						return ComparisonResult.Earlier;
					else
						return ComparisonResult.Later;
				}

				//check list
				if ((Flags & ElementFlags.List) != (other.Flags & ElementFlags.List))
				{
					// Only one side carries the List bit: a block or inline element on this side
					// sends the list above it; otherwise list items are compared by depth and a
					// list item ranks below a non-item.
					if ((Flags & ElementFlags.Block) > 0 || (Flags & ElementFlags.Inline) > 0)
						return ComparisonResult.Earlier;
					else if ((other.Flags & ElementFlags.Block) > 0 || (other.Flags & ElementFlags.Inline) > 0)
						return ComparisonResult.Later;
					else if ((Flags & ElementFlags.ListItem) == (other.Flags & ElementFlags.ListItem))
						return this.CompareDepth(other);
					else if ((Flags & ElementFlags.ListItem) == 0)
						return ComparisonResult.Earlier;
					else
						return ComparisonResult.Later;
				}

				//continue going deeper
				return this.CompareDepth(other);
			}

			/// <summary>
			/// Lower Depth means higher in the tree. For a span (10) compared with a p (4), 10 &gt;
			/// 4 gives Earlier, so the p belongs above the span; p compared with span gives Later.
			/// </summary>
			private ComparisonResult CompareDepth(ElementInfo other)
			{
				// Equal depths mean siblings, as for two block elements of depth 4 or two inline
				// elements of depth 10.
				if (this.Depth == other.Depth) return ComparisonResult.Same;
				else if (this.Depth < other.Depth) return ComparisonResult.Later;
				else return ComparisonResult.Earlier;
			}
		}

		//members
		private XhtmlProcessor processor;				//parent processor
		/// <summary>
		/// Private scratch document; ParseFragment replaces the content of its single root element
		/// on each call, and its events drive OnDocumentChanged.
		/// </summary>
		private XmlDocument fragmentDocument;
		//map, key=element name, value=ElementInfo
		private Hashtable elements;
		//map, key=css property name, value=StyleAttribute
		private Hashtable styleAttributes;
		//flag, true if structure of the document changed
		private bool structureChanged;
		//flag, true if change events are suspended
		private bool eventsSuspended;

		//a hashtable with safe-keeping list of elements and their id
		//keys - id (always checked for uniqueness)
		//values - a related elements
		public Hashtable UsedIds;

		//order of table children
		private readonly string[] tableChildOrder = new string[] { "caption", "col", "colgroup", "thead", "tfoot", "tbody", "tr" };

		//conversion settings
		private ConversionSettings localizer = new ConversionSettings();

		//init/fini
		public ElementDefinitions(XhtmlProcessor processor, XhtmlConverter converter, bool strict)
		{
			// Wires the fragment document and its change events before building the tables, so the
			// document is ready even though no fragment has been loaded yet.
			this.processor = processor;
			fragmentDocument = new XmlDocument();
			// Keeps whitespace nodes on load so text layout inside the fragment survives parsing.
			fragmentDocument.PreserveWhitespace = true;
			fragmentDocument.XmlResolver = null; //no external references
			//initialize an empty document
			XmlElement root = fragmentDocument.CreateElement(XhtmlConstants.CustomTagNames.CustomParentAttribute);
			// The root carries a fixed custom name; NormalizeNode recognises it by that name and
			// lets it accept any element and any text.
			fragmentDocument.AppendChild(root);
			//watch for changes
			fragmentDocument.NodeChanged += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
			// Inserts and removals are routed to the same handler as value changes, so moving a
			// node between parents also marks the structure as changed.
			fragmentDocument.NodeInserted += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
			fragmentDocument.NodeRemoved += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
			//initialize elements
			elements = new Hashtable();
			styleAttributes = new Hashtable();
			structureChanged = false;
			// Throws ArgumentException when a custom element from the converter clashes with a
			// standard or existing name or has an invalid name, so the instance is not created.
			this.InitializeElements(converter, strict);
		}

		//conversion settings
		internal ConversionSettings Localizer
		{
			get { return localizer; }
			set { localizer = value; }
		}

		//loads fragment
		public XmlNode ParseFragment(string fragment, ref bool changed, bool fixStructure)
		{
			//prevent watching for the changes while we load fragment
			this.SuspendEvents();
			//parse given fragment inside the root element
			fragmentDocument.FirstChild.InnerXml = fragment;
			// Loading through InnerXml happens while OnDocumentChanged ignores events, so the load
			// itself neither sets structureChanged nor assigns ids to the loaded elements.
			this.ResumeEvents();
			//reset structure changed flag
			structureChanged = false;
			//prepare to test structure
			if (fixStructure)
			{
				// The fixers run after structureChanged is reset and with events active, so their
				// edits are counted by both their own dirty checks and the change flag.
				XhtmlProcessor.TableFixer tableFixer = new XhtmlProcessor.TableFixer(fragmentDocument);
				tableFixer.FixAllTables();
				XhtmlProcessor.ClassMarkupCleaner cleaner = new XhtmlProcessor.ClassMarkupCleaner(fragmentDocument, processor);
				cleaner.Normalize(false);
				// The ref argument is only ever turned from false to true here, never reset, so
				// callers can accumulate changes across calls.
				changed = changed || tableFixer.IsChanged() || cleaner.IsDirty();
			}
			//invoke validator
			this.NormalizeTree(fragmentDocument.FirstChild);
			//report structure changes
			changed = changed | this.structureChanged;
			// Returns the hidden root; its children are the repaired fragment, and the root itself
			// is never removed by normalisation.
			return fragmentDocument.FirstChild;
		}

		//validate structure between parent and child nodes
		public void NormalizeTree(XmlNode node)
		{
			//nodes that changed are validated again until the structure is stable
			List<XmlNode> pending = new List<XmlNode>();
			// First pass over the whole subtree; any element that had children moved out adds its
			// parent to pending.
			this.NormalizeNode(node, 0, pending);
			while (pending.Count > 0)
			{
				// Nodes nested in another pending node are dropped because validating the ancestor
				// revisits them. Pending { body, a p inside body, a separate div } becomes { body,
				// div }.
				List<XmlNode> roots = this.GetTopmostNodes(pending);
				pending = new List<XmlNode>();
				foreach (XmlNode root in roots)
					this.NormalizeNode(root, 0, pending);
			}
		}

		//validate structure between parent and child nodes
		public void NormalizeNode(XmlNode node, int depth, List<XmlNode> update)
		//depth - current recursion depth
		//update - list of nodes that changed and therefore need recursive validation
		{
			// Text, comments and other non-element nodes are skipped; their placement is judged by
			// ValidateElement of their parent.
			if ((node == null) || (node.NodeType != XmlNodeType.Element)) return;

			// Each call at depth 0, including each root revalidated by NormalizeTree, starts with
			// a fresh id map, so ids are checked for uniqueness only within that subtree pass.
			if (depth == 0)
				UsedIds = new Hashtable();
			ElementInfo info = null;
			//check whether element is the root element
			string name = node.Name;
			// The hidden root is matched by name, so it never needs a definition in the elements
			// table.
			bool isRoot = (name == XhtmlConstants.CustomTagNames.CustomParentAttribute);

			//remove elements without definition
			if (!isRoot)
			{
				info = elements[name] as ElementInfo;
				if (info == null)
				{
					// An element with no definition is dropped through RemoveNodeAndNormalize, and
					// its subtree is not validated in this pass.
					XhtmlDomHelpers.RemoveNodeAndNormalize(node);
					return;
				}
			}

			//here we go...
			bool valid = false;
			// When ValidateElement lifts children out it returns valid = false and queues the
			// parent; attribute work is then deferred until the element is validated again.
			this.ValidateElement((XmlElement)node, info, isRoot, depth, out valid, update);

			//normalize attributes of a valid element
			if (valid && !isRoot)
			{
				//remove unsupported attributes
				RemoveUnsupportedAttributes((XmlElement)node, info);

				//check rest of attributes
				NormalizeAttributeValues((XmlElement)node, info);

				//check ID attribute
				EnsureUniqueId((XmlElement)node);
			}
		}

		//returns element properties
		public ElementInfo GetElementDefinition(string name)
		{
			//get element properties using its name
			return (ElementInfo) elements[name];
		}

		//returns elements with given flags
		public List<ElementInfo> GetElementsWithFlags(ulong flags)
		{
			//return list of elements with given properties
			List<ElementInfo> result = new List<ElementInfo>();
			// Matches any overlapping bit, not all of them: a query for Table|Cell returns table,
			// its sections, rows, col, caption, td and th. The order follows the Hashtable and is
			// not fixed.
			foreach (ElementInfo info in elements.Values)
			{
				if (((info.Flags & flags) > 0))
				{
					result.Add(info);
				}
			}
			return result;
		}

		//returns style attribute by name
		public StyleAttribute GetStyleAttribute(string name)
		{
			//get attribute using its name
			return (StyleAttribute) styleAttributes[name];
		}

		//removes attributes that are not supported by the definition
		private void RemoveUnsupportedAttributes(XmlElement element, ElementInfo info)
		{
			// Names are collected first and removed in a second loop, so the attribute collection
			// is not changed while it is being enumerated.
			List<string> names = new List<string>();
			foreach (XmlAttribute attribute in element.Attributes)
				if (this.IsUnsupportedAttribute(attribute, info))
					names.Add(attribute.Name);
			foreach (string name in names)
				element.RemoveAttribute(name);
		}
		//evaluates attributes and tells when it needs to be deleted in case of invalid definition
		private bool IsUnsupportedAttribute(XmlAttribute attribute, ElementInfo info)
		{
			// Any attribute not declared for this element is removed, including custom attributes
			// not listed for it.
			if (!info.Attributes.ContainsKey(attribute.Name))
				return true; //if attribute is not supported in definition (e.g. span.lang)
			// An empty lang is removed even where lang is declared, since it carries no language.
			if (attribute.Name == "lang" && attribute.Value == "")
				return true;
			return false;
		}

		//normalizes attributes
		private void NormalizeAttributeValues(XmlElement element, ElementInfo info)
		{
			//check rest of attributes
			foreach (Attribute attributeInfo in info.Attributes.Values)
			{
				//get attribute name
				string name = attributeInfo.Name;
				//check whether current element has the attribute
				bool isAttrSpecified = element.HasAttribute(name) && element.Attributes[name] != null && element.Attributes[name].Specified;
				//get attribute value
				string attributeValue = element.GetAttribute(name)??"";

				//check whether attribute value is one of the enumerated values
				if (isAttrSpecified && attributeInfo.Type == Attribute.ValueKind.Enumerated && !attributeInfo.EnumValues.Contains(attributeValue))
				{
					// Only specified attributes whose value is outside the enumerated list reach
					// this point. A case-only mismatch is fixed by lowercasing, so dir="RTL"
					// becomes dir="rtl".
					if (attributeInfo.EnumValues.Contains(attributeValue.ToLowerInvariant()))
					{
						// The assignment also updates attributeValue so the fixed-value check
						// below sees the corrected text.
						element.SetAttribute(name, attributeValue = attributeValue.ToLowerInvariant());
						
					}
					else if (string.Compare(name, "align", true) == 0 && string.Compare(attributeValue, "middle", true) == 0)
						element.SetAttribute(name, attributeValue = "center"); //change to supported value
					else if (string.Compare(name, "valign", true) == 0 && string.Compare(attributeValue, "center", true) == 0)
						element.SetAttribute(name, attributeValue = "middle"); //change to supported value
					else if (attributeInfo.EnumValues != null && attributeInfo.EnumValues.Count == 1 && attributeValue != attributeInfo.DefaultValue)
						element.SetAttribute(name, attributeInfo.DefaultValue??""); //change to supported default value
					else
					{
						// Clearing attributeValue keeps later checks in this iteration working on
						// the removed state.
						element.RemoveAttribute(name);
						attributeValue = "";
					}
				}

				//check whether attribute exists
				isAttrSpecified = (element.HasAttribute(name) && element.Attributes[name] != null && element.Attributes[name].Specified);
				//if a required attribute does not exist
				//or a fixed attribute does not have the same value as default value, change the value to default value
				if (((attributeInfo.DefaultMode == Attribute.DefaultKind.Required) && (!isAttrSpecified)) || ((isAttrSpecified) && (attributeInfo.DefaultMode == Attribute.DefaultKind.Fixed) && (attributeValue != attributeInfo.DefaultValue)))
				{
					// A required attribute with no default gets an empty value: an img without alt
					// receives alt="", a style without type receives type="text/css".
					string value = attributeInfo.DefaultValue??"";
					element.SetAttribute(name, value);
				}
			}
		}

		//makes the ID unique, if necessary
		private void EnsureUniqueId(XmlElement element)
		{
			//first see if the element already has ID
			string id = element.GetAttribute("id");
			// Ids starting with the generated prefix came from the processor, so a clash is
			// resolved by asking it for another generated id rather than by appending a number.
			bool idGenerated = id != null && id.StartsWith(XhtmlConstants.MarkupNames.IdPrefix);
			int index = 1;
			string newId = id;
			// Elements without an id are not entered in UsedIds and are left alone.
			if (string.IsNullOrEmpty(id))
				return;

			//check if ID conflicts with other element
			//if yes, generate unique ID
			bool done = false;
			// Loops until the candidate is free or already mapped to this element. If "note"
			// belongs to another element and "note1" is free, the loop tries "note", then "note1",
			// stores the element under "note1" and writes that back as the id.
			while (!done)
			{
				//check if ID already assigned
				XmlElement elem = (XmlElement) UsedIds[newId];
				//if not assigned, or if assigned to itself, it's new
				done = ((elem == null) || (elem == element));
				if (done)
				{
					//set ID to the element
					UsedIds[newId] = element;
					//write the ID back when it was changed
					if (newId != id)
					{
						element.SetAttribute("id", newId);
					}
				}
				else
				{
					// Generated ids are replaced wholesale; NextGeneratedId is expected to return
					// a value not in UsedIds, otherwise the loop asks again.
					if (idGenerated)
					{
						//generate a new id
						newId = processor.NextGeneratedId();
					}
					else
					{
						// The counter is appended to the original id each time, giving "note1",
						// "note2" and so on, not "note12".
						newId = id + index;
						index++;
					}
				}
			}
		}

		//validate element in the tree per DTD
		private void ValidateElement(XmlElement element, ElementInfo info, bool isRoot, int depth, out bool valid, List<XmlNode> update)
		{
			//------------------------------
			//prepare data
			//map of node to the elements that must wrap it
			Hashtable fixPaths = new Hashtable();
			//list of nodes not permitted
			List<XmlNode> notPermitted = new List<XmlNode>();
			//list of the unknown elements
			List<XmlNode> unknown = new List<XmlNode>();
			//list of elements that belong above the current element
			List<XmlNode> earlier = new List<XmlNode>();
			//list of elements of the same level as the current element
			List<XmlNode> same = new List<XmlNode>();
			//duplicate element checker
			Hashtable duplicates = new Hashtable();

			//text allowed?
			bool textAllowed = (isRoot || info.AllowsText());
			//no children allowed?
			bool noChildren = (!isRoot && info.HasNoChildren());
			//check if duplicate element is allowed
			bool checkUnique = (!isRoot && info.UniqueChildren != null && info.UniqueChildren.Count > 0);

			//fix whatever inconsistency we have with the <html> before proceeding
			if (element.Name == "html")
				this.FixHtmlStructure(element);
			//fix whatever inconsistency we have with the <body> before proceeding
			else if (element.Name == "body")
				this.WrapBodyInlineContent(element);
			//fix whatever inconsistency we have with the <table> before proceeding
			else if (element.Name == "table")
				this.FixTableStructure(element);

			//------------------------------
			//analyze structure of node
			//iterate all child nodes
			foreach (XmlNode child in element.ChildNodes)
			{
				//text
				if (XhtmlDomHelpers.IsTextNode(child))
				{
					//check whether text is permitted
					if (!textAllowed)
					{
						// Text that is not allowed here is only acted on when PathResolver.e
						// returns true for its value; other text is left where it is.
						bool wrapText = PathResolver.e(child.Value);
						if (wrapText)
						{
							// Because text is not allowed in this element, the path is either null
							// or at least one element long, never empty.
							string[] path = info.GetChildNamesFor("#text");
							if (path != null)
							{
								//trim surrounding whitespace
								string oldValue = child.Value;
								// The surrounding spaces, tabs and line breaks are trimmed before
								// the text is wrapped, since whitespace at a block edge would
								// become visible content inside the new elements.
								string newValue = child.Value.Trim(new char[] { '\r', '\n', '\t', ' ' });
								if (oldValue != newValue)
									child.Value = newValue;
								fixPaths[child] = path;
							}
							else
								notPermitted.Add(child);
						}
					}
				}
				//element node
				else if (XhtmlDomHelpers.IsElement(child))
				{
					// For a childless definition such as br or img, every element child is
					// removed, whatever its name.
					if (noChildren)
						notPermitted.Add(child);
					else
					{
						//get element name
						string childName = child.Name;
						//check for the duplicate element
						bool unique = true;
						// The first child of a unique name is recorded and later ones are marked
						// for removal; a second body under html, for example, is removed.
						if (checkUnique && info.UniqueChildren.Contains(childName))
						{
							if (duplicates[childName] != null)
								unique = false;
							else
								duplicates.Add(childName, "1");
						}
							
						// Order matters: a duplicate is removed even if its name is allowed,
						// before the content model is consulted.
						if (!unique)
							notPermitted.Add(child);
						else if (!isRoot && (!info.AllowsChild(childName)))
						{
							//element is not permitted - check whether it's known to DTD
							ElementInfo childInfo = elements[childName] as ElementInfo;
							// A child name that is not in the table is sent to the unknown group,
							// where TryGetWrapperElement may still convert it.
							if (childInfo == null)
								//unknown element
								unknown.Add(child);
							else
							{
								// Decides whether a misplaced known child goes inside, above or
								// beside this element. A div found in a span is Earlier and is
								// lifted out; a td found directly in a table is Later and is
								// wrapped in tr.
								ElementInfo.ComparisonResult result = info.CompareWith(childInfo);
								//belongs below the current element
								if (result == ElementInfo.ComparisonResult.Later)
								{
									// Later is only usable when the DefaultChild chain reaches an
									// element that allows the child; otherwise the child is
									// treated as unknown.
									string[] path = info.GetChildNamesFor(childName);
									if (path != null)
										fixPaths[child] = path;
									else
										unknown.Add(child);
								}
								//belongs above the current element
								else if (result == ElementInfo.ComparisonResult.Earlier)
									earlier.Add(child);
								//belongs to the same level
								else if (result == ElementInfo.ComparisonResult.Same)
									same.Add(child);
								//incompatible
								else
									unknown.Add(child);
							}
						}
					}
				}
			}
			
			//---------------------------------
			//1. convert or remove unknown elements
			foreach (XmlNode node in unknown)
			{
				string wrapperName;
				bool addFiller;
				bool keepAttributes;
				// Unknown or unplaceable nodes are converted when TryGetWrapperElement finds a
				// wrapper; otherwise they are removed shallowly.
				if (this.TryGetWrapperElement(info, node, out wrapperName, out addFiller, out keepAttributes))
				{
					// Gives the new wrapper a no-break space (code point 160) when the node has no
					// non-empty content, so the converted element is not left empty.
					if (addFiller && !XhtmlDomHelpers.HasNonEmptyContent(node))
						node.AppendChild(node.OwnerDocument.CreateTextNode(char.ConvertFromUtf32(160)));
					// keepAttributes comes from TryGetWrapperElement, which sets it to false, so
					// the converted element does not carry over the old attributes.
					XhtmlDomHelpers.CreateNodeLikeWithOptions(node, wrapperName, true, keepAttributes);
				}
				else
					XhtmlDomHelpers.RemoveNodeShallow(node, false);
			}

			//---------------------------------
			//2. remove not permitted nodes
			foreach (XmlNode node in notPermitted)
				XhtmlDomHelpers.RemoveNodeShallow(node, true);

			//---------------------------------
			//3. wrap nodes into the required elements
			foreach (DictionaryEntry entry in fixPaths)
				XhtmlDomHelpers.WrapInElementChain((entry.Key as XmlNode), entry.Value as string[]);

			//---------------------------------
			//4. move elements out of the current element
			if (earlier.Count > 0 || same.Count > 0)
			{
				//get the parent before moving to new places
				XmlNode parent = element.ParentNode;

				//move to parent
				foreach (XmlNode node in earlier)
				{
					// Before an Earlier child leaves, a childless copy of this element is pushed
					// inside it, so formatting survives. For <b><p>x</p></b>, the p becomes
					// <p><b>x</b></p> and is then lifted out of the b.
					this.SplitParentAt(node);
					XhtmlDomHelpers.LiftNodeOutOfParent(node, processor);
				}
				// Same-level children are lifted without splitting, since this element's
				// definition would not fit inside a sibling of the same kind.
				foreach (XmlNode node in same)
					XhtmlDomHelpers.LiftNodeOutOfParent(node, processor);
				//add parent to recursion
				update.Add(parent);
				//notify that validation failed
				valid = false;
				// The parent is revalidated later through NormalizeTree, which reaches this
				// element again; attributes, required content and children are handled in that
				// later pass.
				return;
			}

			//5. structure has changed, we need to re-validate
			if (unknown.Count > 0 || fixPaths.Count > 0)
			{
				// Converting and wrapping changed the children, so the element is classified again
				// from scratch. The loop ends once a pass finds no unknown children and no paths
				// to apply.
				this.ValidateElement(element, info, isRoot, depth, out valid, update);
				return;
			}

			//add required content
			if (!isRoot)
				this.AddRequiredContent(element, info);
			// Children are validated only after this element's own children are in place, with
			// depth increased so UsedIds is not reset.
			this.NormalizeChildren(element, depth, update);
			//nothing to validate, it's okay
			valid = true;
		}

		/// <summary>
		/// Fills two gaps: an empty element that needs a first child or text, and missing required
		/// children in their declared order.
		/// </summary>
		private void AddRequiredContent(XmlElement element, ElementInfo info)
		{
			bool needsDefaultChild = (info.Flags & ElementFlags.RequiredChild) != 0;
			bool needsTitle = (info.Flags & ElementFlags.DefaultTitle) != 0;
			// Any child node, even whitespace, counts as content here, so a tr holding only
			// whitespace does not get a td.
			if ((needsDefaultChild || needsTitle) && (element.ChildNodes.Count == 0))
			{
				if (needsDefaultChild)
				{
					// Inserted as the first child through InsertElementAfter with no reference
					// node; an empty tr gets a td, an empty select gets an option, an empty dl
					// gets a dt.
					XhtmlDomHelpers.InsertElementAfter(element, info.DefaultChild, null);
				}
				else if (needsTitle)
				{
					// A title gets the localized "Document Title" text from ResolvePath; other
					// DefaultTitle elements get "???".
					element.InnerText = ((string.Compare(element.Name, "title", true) == 0) ? localizer.ResolvePath("Document Title") : "???");
				}
			}

			//add required elements if necessary (ex: <colgroup><col></colgroup>)
			if ((info.RequiredChildren == null) || (info.RequiredChildren.Count == 0))
				return;
			//check child elements
			Hashtable present = new Hashtable();
			// Only table has TableSection; for it the required list { "tbody", "tr" } means one
			// kind of row holder, not both.
			bool singleKind = ((info.Flags & ElementFlags.TableSection) != 0);
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					// When several children share a name, the map keeps the last one.
					present[child.Name] = child;
				}
			}

			//iterate through all required elements and insert if not found
			XmlNode current = null;
			XmlNode last = null;
			foreach (string required in info.RequiredChildren)
			{
				if (present.ContainsKey(required))
				{
					current = present[required] as XmlNode;
					// For a table holding both tbody and tr, tbody is met first and becomes last,
					// so the tr held in the map is removed shallowly.
					if (singleKind && (last != null && current.Name != last.Name))
						XhtmlDomHelpers.RemoveNodeShallow(current, true);
					else
						last = present[required] as XmlNode;
				}
				else if (!singleKind)
					last = XhtmlDomHelpers.InsertElementAfter(element, required, last);
			}
			// A table with neither tbody nor tr gets a new element named by the first required
			// entry, which is tbody.
			if (singleKind && last == null)
			{
				// the element is empty
				XmlNode newNode = element.OwnerDocument.CreateElement(info.RequiredChildren[0], element.OwnerDocument.DocumentElement.NamespaceURI);
				element.AppendChild(newNode);
			}
		}

		//recursively validate all child nodes
		private void NormalizeChildren(XmlElement element, int depth, List<XmlNode> update)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				this.NormalizeNode(child, (depth + 1), update);
			}
		}

		//creates head and body elements if html element lacks them
		private void FixHtmlStructure(XmlElement html)
		{
			// Makes sure html has a head first and a body after it, moving misplaced nodes into
			// them. Any exception is caught and ignored, leaving the html as far as the repair
			// got.
			if (html == null)
				return;

			try
			{
				// find head and body element.
				XmlNodeList precedingNodes = null;

				XmlDocument document = html.OwnerDocument;
				// XPath cannot match a default namespace without a prefix, so the html element's
				// namespace is bound to the prefix xhtml for the queries below.
				XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
				namespaces.AddNamespace("xhtml", html.NamespaceURI);

				XmlElement head = html.SelectSingleNode("xhtml:head", namespaces) as XmlElement;
				XmlElement body = html.SelectSingleNode("xhtml:body", namespaces) as XmlElement;

				if (head == null)
				{
					if (body == null)
					{
						//<head> and <body> don't exist.
						//create <head>
						head = document.CreateElement("head", html.NamespaceURI);

						// InsertAfter with a null reference node places head at the start of html.
						html.InsertAfter(head, null);
					}
					else
					{
						//<head> doesn't exist but <body> exists.
						//move all elements located before <body> to <head>
						precedingNodes = body.SelectNodes("preceding-sibling::*", namespaces);

						//remove elements
						foreach (XmlNode node in precedingNodes)
							html.RemoveChild(node);

						//create <head>
						head = document.CreateElement("head", html.NamespaceURI);

						// Nodes that stood before body are removed first and then appended to the
						// new head in the order SelectNodes returned them.
						html.InsertAfter(head, null);

						//append elements to <head>
						foreach (XmlNode node in precedingNodes)
							head.AppendChild(node);
					}
				}

				// Everything GetNextNode yields after head is removed and then re-added to the new
				// body, except nodes named html, head or body, which are dropped.
				if (body == null)
				{
					//collect nodes following <head>
					List<XmlNode> following = new List<XmlNode>();

					XmlNode next = head;
					while (next != null)
					{
						// Traversal starts at head itself, which is never added; the loop stops
						// when GetNextNode returns null.
						next = XhtmlDomHelpers.GetNextNode(next, null, false);
						if (next != null)
							following.Add(next);
					}

					//remove 
					foreach (XmlNode node in following)
						html.RemoveChild(node);

					//create <body>
					body = document.CreateElement("body", html.NamespaceURI);

					html.AppendChild(body);

					//append nodes to <body>
					foreach (XmlNode node in following)
					{
						string nodeName = node.Name;
						// Nested html, head or body elements would break the structure inside
						// body, so they are not re-added.
						if ((nodeName != "html") && (nodeName != "head") && (nodeName != "body"))
							body.AppendChild(node);
					}
				}
			}
			catch { }
		}

		//wraps text and inline elements of the body into paragraphs
		private void WrapBodyInlineContent(XmlElement body)
		{
			// Runs of consecutive significant text and inline elements directly under body are
			// gathered into one p each. For body content "Hi", <b/>, <div/>, "x", the result is
			// <p>Hi<b/></p><div/><p>x</p>.
			if (body == null)
				return;

			XmlNode wrapper = null;
			// Iterates a snapshot array, because moving children into the wrapper changes body's
			// live child list.
			foreach (XmlNode child in XhtmlDomHelpers.GetChildNodesArray(body))
			{
				// Insignificant text as judged by the processor is not wrapped; since a text node
				// has no element definition, it also ends the current run.
				bool wrap = XhtmlDomHelpers.IsTextNode(child) && !processor.IsInsignificantText(child);
				if (!wrap)
				{
					ElementInfo childInfo = this.GetElementDefinition(child.Name);
					if ((childInfo != null) && (childInfo.IsInline()))
						wrap = true;
				}

				//if node needs to be wrapped, append the node to p element.
				//else stop wrapping.
				if (wrap)
				{
					if (wrapper == null)
					{
						//create p element to wrap
						wrapper = body.OwnerDocument.CreateElement("p", body.OwnerDocument.DocumentElement.NamespaceURI);
						// The wrapper is placed where the first node of the run stood; later nodes
						// of the run are appended to it.
						body.InsertBefore(wrapper, child);
					}
					wrapper.AppendChild(child);
				}
				else
					wrapper = null;
			}
		}

		//orders table children and removes duplicated caption, thead and tfoot
		private void FixTableStructure(XmlElement table)
		{
			//------------------------------
			//create a list of child table elements, if any
			Hashtable children = new Hashtable();
			// Groups element children by name, each list in document order, so every name in
			// tableChildOrder can be processed as a block.
			foreach (XmlNode child in table.ChildNodes)
				if (child is XmlElement)
				{
					string childName = child.Name;
					if (!children.ContainsKey(childName))
						children[childName] = new List<XmlNode>();
					(children[childName] as List<XmlNode>).Add(child);
				}

			//------------------------------
			//iterate, find elements and fix
			bool hasCol = false;
			bool hasTbody = false;
			XmlNode previous = null;
			// Walks names in tableChildOrder and keeps a running last-placed node; any child found
			// before that node is moved after it. A table holding a tr and then a caption becomes
			// caption followed by tr.
			foreach (string name in tableChildOrder)
			{
				if (children.ContainsKey(name))
				{
					hasCol = (name == "col");
					hasTbody = (name == "tbody");
					//if a single element is duplicated then remove it
					bool single = false;
					foreach (XmlNode child in (children[name] as List<XmlNode>))
					{
						if (((hasCol && name == "colgroup") || (hasTbody && name == "tr")) || (single))
						{
							XhtmlDomHelpers.RemoveNodeAndNormalize(child);
						}
						else
						{
							//reorder (caption -> col -> colgroup -> thead -> tfoot -> tbody -> tr)
							if ((previous != null) && (!XhtmlDomHelpers.IsBeforeInDocument(previous, child)))
							{
								// InsertAfter moves the existing node, so nothing is duplicated.
								table.InsertAfter(child, previous);
							}
							if (name == "caption" || name == "thead" || name == "tfoot")
							{
								// After the first caption, thead or tfoot, every later one of the
								// same name is removed.
								single = true;
							}
							previous = child;
						}
					}
				}
			}
		}

		#region helper functions

		//returns the nodes that have no ancestor in the given list
		private List<XmlNode> GetTopmostNodes(List<XmlNode> nodes)
		{
			// Removes from the list every node that has an ancestor also in the list, and drops
			// repeated nodes, so each subtree is revalidated once per round.
			List<XmlNode> result = new List<XmlNode>();
			foreach (XmlNode node in nodes)
			{
				// The second argument to BuildAncestorChain is passed as false, and the result is
				// scanned for any node that is also pending.
				XmlNode[] ancestors = XhtmlDomHelpers.BuildAncestorChain(node, false);
				bool nested = false;
				foreach (XmlNode ancestor in ancestors)
					//check if ancestors of current node are found in the list of validated nodes
					if (nodes.Contains(ancestor))
					{
						nested = true;
						break;
					}

				//if recursive validation needed - add node
				if ((!nested) && (!result.Contains(node)))
					result.Add(node);
			}
			return result;
		}

		//makes a clone of empty parent element and moves it into the subtree of the node
		internal void SplitParentAt(XmlNode node)
		{
			//------------------------------
			//Create a template
			XmlNode parent = node.ParentNode;
			if (parent == null)
				return;
			// The clone is shallow; the loop ensures the template has no children, leaving only
			// the element with its attributes.
			XmlNode template = parent.CloneNode(false);
			while (template.FirstChild != null)
				template.RemoveChild(template.FirstChild);

			//------------------------------
			//move the template into the node
			MoveIntoTemplate(template, node);
		}

		//wraps the content of the first element allowing the template into a copy of it
		private void MoveIntoTemplate(XmlNode template, XmlNode node)
		{
			// Searches depth first for nodes whose definition allows the template; each match gets
			// its own copy holding all its earlier children. For
			// <b><ul><li>a</li><li>b</li></ul></b>, ul does not allow b, so each li receives its
			// own b.
			ElementInfo info = this.GetElementDefinition(node.Name);
			if ((info != null) && (info.AllowsChild(template.Name)))
			{
				XmlNode copy = template.CloneNode(false);
				node.AppendChild(copy);
				// Children are moved until the copy, appended last, is the first child, so every
				// original child ends up inside the copy in order.
				while (node.FirstChild != copy)
					copy.AppendChild(node.FirstChild);
			}
			else
				foreach (XmlNode child in node.ChildNodes)
				MoveIntoTemplate(template, child);
		}

		//builds the definitions of all known elements
		private void InitializeElements(XhtmlConverter converter, bool strict)
		{
			// Attribute declarations are built once and shared; the lists below group them as the
			// XHTML DTD attribute sets, with strict mode dropping the transitional ones.
			Attribute id = new Attribute("id", Attribute.ValueKind.Identifier, Attribute.DefaultKind.Optional, null, null);
			Attribute classAttr = new Attribute("class", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute style = new Attribute("style", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute title = new Attribute("title", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			// In strict mode the style entry is null, and CombineAttributes skips nulls, so strict
			// definitions lack style in their core attributes.
			List<Attribute> coreAttributes = this.CombineAttributes(new object[] { id, classAttr, strict ? null : style, title });

			Attribute lang = new Attribute("lang", Attribute.ValueKind.Language, Attribute.DefaultKind.Optional, null, null);
			Attribute xml_lang = new Attribute("xml:lang", Attribute.ValueKind.Language, Attribute.DefaultKind.Optional, null, null);
			// Two declarations share the name dir: the optional one belongs to the i18n set, and
			// the required one is given only to bdo, where a missing dir is filled with ltr.
			Attribute dirLtr = new Attribute("dir", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "ltr", new string[] { "ltr", "rtl" });							
			Attribute dir = new Attribute("dir", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Required, "ltr", new string[] { "ltr", "rtl" });
			List<Attribute> i18nAttributes = this.CombineAttributes(new object[] { lang, xml_lang, dirLtr });

			Attribute onclick = new Attribute("onclick", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute ondblclick = new Attribute("ondblclick", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onmousedown = new Attribute("onmousedown", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onmouseup = new Attribute("onmouseup", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onmousemove = new Attribute("onmousemove", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onmouseout = new Attribute("onmouseout", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onkeypress = new Attribute("onkeypress", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onkeydown = new Attribute("onkeydown", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onkeyup = new Attribute("onkeyup", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			List<Attribute> eventAttributes = this.CombineAttributes(new object[] { onclick, ondblclick, onmousedown, onmouseup, onmousemove, onmouseout, onkeypress, onkeydown, onkeyup });

			//custom attributes
			List<Attribute> customAttributes = this.CreateAttributes(converter.CustomAttributeNames());

			//combine all together
			List<Attribute> commonAttributes = this.CombineAttributes(new object[] { coreAttributes, i18nAttributes, eventAttributes, customAttributes });

			//specific
			Attribute blockLeft = new Attribute("align", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "left", new string[] { "left", "center", "right", "justify" });
			// Several align declarations with different value sets exist; each element family
			// picks the one whose values it accepts.
			List<Attribute> alignBlockAttributes = this.CombineAttributes(new object[] { blockLeft });

			Attribute cellTop = new Attribute("align", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "left", new string[] { "top", "bottom", "left", "right" });
			List<Attribute> alignSideAttributes = this.CombineAttributes(new object[] { cellTop });

			Attribute block = new Attribute("align", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "left", new string[] { "left", "center", "right" });
			List<Attribute> alignTableAttributes = this.CombineAttributes(new object[] { block });

			Attribute image = new Attribute("align", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "left", new string[] { "top", "bottom", "left", "right" });
			List<Attribute> alignCaptionAttributes = this.CombineAttributes(new object[] { image });

			//for focusable elements only
			Attribute accesskey = new Attribute("accesskey", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute tabindex = new Attribute("tabindex", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onfocus = new Attribute("onfocus", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onblur = new Attribute("onblur", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			List<Attribute> focusAttributes = this.CombineAttributes(new object[] { accesskey, tabindex, onfocus, onblur });

			//body
			Attribute onload = new Attribute("onload", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onunload = new Attribute("onunload", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			// Fixed: NormalizeAttributeValues rewrites a specified xmlns that differs from the
			// XHTML namespace constant.
			Attribute xmlns = new Attribute("xmlns", Attribute.ValueKind.Text, Attribute.DefaultKind.Fixed, XhtmlConstants.XmlNamespaces.XhtmlNamespace, null);

			//anchors
			Attribute href = new Attribute("href", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			// Required href is used for base only in strict mode; transitional base uses the
			// optional href.
			Attribute href_i = new Attribute("href", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);
			Attribute hreflang = new Attribute("hreflang", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute target = new Attribute("target", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute language = new Attribute("language", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute type = new Attribute("type", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			// Required with a default, so a style element without type receives text/css; typeJs
			// does the same with text/javascript for script.
			Attribute typeCss = new Attribute("type", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, "text/css", null);
			Attribute typeJs = new Attribute("type", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, "text/javascript", null);
			Attribute rel = new Attribute("rel", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute rev = new Attribute("rev", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute media = new Attribute("media", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute charset = new Attribute("charset", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute src = new Attribute("src", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//meta
			Attribute httpEquiv = new Attribute("http-equiv", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute name = new Attribute("name", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute content = new Attribute("content", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);
			Attribute scheme = new Attribute("scheme", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//head
			Attribute profile = new Attribute("profile", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//script
			Attribute defer = new Attribute("defer", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, new string[] { "defer" });

			//pre
			Attribute space = new Attribute("xml:space", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Fixed, "preserve", new string[] { "preserve" });

			//body specific
			Attribute background = new Attribute("background", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute bgcolor = new Attribute("bgcolor", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute text = new Attribute("text", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute link = new Attribute("link", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute vlink = new Attribute("vlink", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute alink = new Attribute("alink", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//blockquote, q
			Attribute cite = new Attribute("cite", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//ins, del
			Attribute xtime = new Attribute("datetime", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//a, area specific
			Attribute shape = new Attribute("shape", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "rect", new string[] { "rect" });
			Attribute coords = new Attribute("coords", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//object
			Attribute declare = new Attribute("declare", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute classid = new Attribute("classid", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute codebase = new Attribute("codebase", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute code = new Attribute("code", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute objectAttr = new Attribute("object", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute data = new Attribute("data", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute codetype = new Attribute("codetype", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute archive = new Attribute("archive", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute standby = new Attribute("standby", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute height = new Attribute("height", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute width = new Attribute("width", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute usemap = new Attribute("usemap", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute value = new Attribute("value", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute valuetype = new Attribute("valuetype", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "data", new string[] { "data", "ref", "object" });

			//image specific
			Attribute alt = new Attribute("alt", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute alt_i = new Attribute("alt", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);
			Attribute src_i = new Attribute("src", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);
			Attribute longdesc = new Attribute("longdesc", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			// Enumerated with values "0" and "1"; other values are removed by
			// NormalizeAttributeValues.
			Attribute frameborder = new Attribute("frameborder", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "1", new string[] { "0", "1" });
			Attribute ismap = new Attribute("ismap", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute marginwidth = new Attribute("marginwidth", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute marginheight = new Attribute("marginheight", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute scrolling = new Attribute("scrolling", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "auto", new string[] { "yes", "no", "auto" });

			//other
			Attribute compact = new Attribute("compact", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "compact", new string[] { "compact" });
			// Free text, so any start value on ol is kept.
			Attribute xstart = new Attribute("start", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute noshade = new Attribute("noshade", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "noshade", new string[] { "noshade" });
			Attribute clearAttr = new Attribute("clear", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "none", new string[] { "left", "all", "right", "none" });
			Attribute color = new Attribute("color", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute hspace = new Attribute("hspace", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute vspace = new Attribute("vspace", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute prompt = new Attribute("prompt", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute nowrap = new Attribute("nowrap", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "nowrap", new string[] { "nowrap" });
			Attribute nohref = new Attribute("nohref", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//form
			Attribute action = new Attribute("action", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);
			Attribute method = new Attribute("method", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "get", new string[] { "get", "post" });
			Attribute enctype = new Attribute("enctype", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, "application/x-www-form-urlencoded", null);
			Attribute onsubmit = new Attribute("onsubmit", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onreset = new Attribute("onreset", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute accept = new Attribute("accept", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute acceptCharset = new Attribute("accept-charset", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//label
			Attribute xfor = new Attribute("for", Attribute.ValueKind.Reference, Attribute.DefaultKind.Optional, null, null);

			//input
			Attribute xinput = new Attribute("type", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "text", new string[] { "text", "password", "checkbox", "radio", "submit", "reset", "file", "hidden", "image", "button" });
			Attribute checkedAttr = new Attribute("checked", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "checked", new string[] { "checked" });
			Attribute disabled = new Attribute("disabled", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "disabled", new string[] { "disabled" });
			Attribute xReadOnly = new Attribute("readonly", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "readonly", new string[] { "readonly" });
			Attribute size = new Attribute("size", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute maxlength = new Attribute("maxlength", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onselect = new Attribute("onselect", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute onchange = new Attribute("onchange", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//td
			Attribute tda = new Attribute("align", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, null, new string[] { "left", "center", "right", "justify", "char" });
			// char and charoff are free text, while the align declaration beside them adds "char"
			// to its values for cells.
			Attribute tdc = new Attribute("char", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute tdd = new Attribute("charoff", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			List<Attribute> cellAlignAttributes = this.CombineAttributes(new object[] { tda, tdc, tdd });
			Attribute tdValign = new Attribute("valign", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, null, new string[] { "top", "middle", "bottom", "baseline" });
			List<Attribute> cellValignAttributes = this.CombineAttributes(new object[] { tdValign });

			//select
			Attribute multiple = new Attribute("multiple", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "multiple", new string[] { "multiple" });

			//optgroup
			Attribute wlabel = new Attribute("label", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);

			//option
			Attribute oplabel = new Attribute("label", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//textarea
			Attribute rows = new Attribute("rows", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);
			Attribute cols = new Attribute("cols", Attribute.ValueKind.Text, Attribute.DefaultKind.Required, null, null);

			//button
			Attribute button = new Attribute("type", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "submit", new string[] { "button", "submit", "reset" });

			//table
			Attribute summary = new Attribute("summary", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute border = new Attribute("border", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute frame = new Attribute("frame", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute rules = new Attribute("rules", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute cellspacing = new Attribute("cellspacing", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute cellpadding = new Attribute("cellpadding", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//<option>
			Attribute selected = new Attribute("selected", Attribute.ValueKind.Enumerated, Attribute.DefaultKind.Optional, "selected", new string[] { "selected" });

			//<colgroup>, <col>
			Attribute span = new Attribute("span", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, "1", null);

			//table data cell
			Attribute abbr = new Attribute("abbr", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute axis = new Attribute("axis", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute headers = new Attribute("headers", Attribute.ValueKind.Uri, Attribute.DefaultKind.Optional, null, null);
			Attribute scope = new Attribute("scope", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute rowspan = new Attribute("rowspan", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
			Attribute colspan = new Attribute("colspan", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//map
			Attribute mapid = new Attribute("id", Attribute.ValueKind.Identifier, Attribute.DefaultKind.Required, "map", null);

			//font
			Attribute fontface = new Attribute("face", Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);

			//prepare lists
			List<string> customInline = this.GetCustomElementNames(converter.ElementList(), XhtmlConverter.ElementKind.Inline);
			// Custom inline element names are added to these lists by name only, so parents accept
			// them before their own definitions are created at the end of this method.
			List<string> special = this.NameList(new object[] { "span", "br", "bdo", "map", customInline });
			List<string> specialNoMap = this.NameList(new object[] { "span", "br", "bdo", customInline }); //special, sans map
			List<string> objects = this.NameList(new object[] { "object", "applet", "img", "map", "iframe" });
			// Strict mode includes map among special elements but drops applet; transitional mode
			// uses specialNoMap plus objects, which together still contain map.
			List<string> specialElements = strict ? this.NameList(new object[] { special, "object", "img", "iframe" }) : this.NameList(new object[] { specialNoMap, objects });
			List<string> fontSizeElements = this.NameList(new object[] { "big", "small", "font", "basefont" });
			List<string> fontStyleElements = this.NameList(new object[] { "tt", "i", "b", "u", "s", "strike" });
			List<string> fontStyle = strict ? this.NameList(new object[] { "tt", "i", "b", "big", "small" }) : this.NameList(new object[] { fontSizeElements, fontStyleElements }); //text presentation element
			List<string> subSup = this.NameList(new object[] { "sub", "sup" });
			List<string> phraseElements = this.NameList(new object[] { "em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym" });
			List<string> phrase = strict ? this.NameList(new object[] { "em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym", "sub", "sup" }) : this.NameList(new object[] { subSup, phraseElements });
			List<string> formControls = this.NameList(new object[] { "input", "select", "textarea", "label", "button" });
			List<string> miscInline = this.NameList(new object[] { "ins", "del", "script" });
			List<string> misc = this.NameList(new object[] { "noscript", miscInline }); //misc
			// The inline content model used by flow, form and fieldset content; custom inline
			// elements reach it through special or specialNoMap.
			List<string> inline = this.NameList(new object[] { specialElements, fontStyle, phrase, formControls, "a" }); //inline
			// Content of p, headings, span and most phrase elements: text, inline elements and
			// ins, del and script.
			List<string> inlineFlow = this.NameList(new object[] { "#text", inline, miscInline }); //inline content
			List<string> customParagraph = this.GetCustomElementNames(converter.ElementList(), XhtmlConverter.ElementKind.Paragraph);
			List<string> customContainer = this.GetCustomElementNames(converter.ElementList(), XhtmlConverter.ElementKind.Container);
			List<string> headings = this.NameList(new object[] { "h1", "h2", "h3", "h4", "h5", "h6" });
			List<string> lists = strict ? this.NameList(new object[] { "ul", "ol", "dl" }) : this.NameList(new object[] { "ul", "ol", "dl", "menu", "dir" });
			List<string> blockText = strict ? this.NameList(new object[] { "pre", "hr", "blockquote", "address" }) : this.NameList(new object[] { "pre", "hr", "blockquote", "address", "center", "noframes" });
			// Block names include custom containers and paragraphs so flow content accepts them;
			// transitional mode also admits isindex.
			List<string> blocks = strict ? this.NameList(new object[] { "p", headings, customContainer, "div", lists, blockText, "fieldset", "table", customParagraph }) : this.NameList(new object[] { "p", headings, customContainer, "div", lists, blockText, "fieldset", "table", "isindex", customParagraph });
			//block
			List<string> blockContent = this.NameList(new object[] { blocks, "form", misc });
			// flow
			List<string> flow = this.NameList(new object[] { "#text", blocks, "form", inline, misc });
			//anchor content: 'a' element should not have 'a' element
			List<string> anchorContent = this.NameList(new object[] { "#text", specialElements, fontStyle, phrase, formControls });
			//pre content
			List<string> preContent = strict ? this.NameList(new object[] { "#text", "a", fontStyle, special, miscInline, formControls }) : this.NameList(new object[] { "#text", "a", specialNoMap, fontStyleElements, phraseElements, formControls, miscInline });
			//form content
			List<string> formContent = strict ? this.NameList(new object[] { blocks, misc }) : this.NameList(new object[] { "#text", blocks, inline, misc });
			//button content
			List<string> buttonContent = strict ? this.NameList(new object[] { "#text", "p", headings, customParagraph, customContainer, "div", lists, blockText, "table", specialElements, fontStyle, phrase, misc }) : this.NameList(new object[] { "#text", "p", headings, customParagraph, customContainer, "div", lists, blockText, "table", "br", "span", "bdo", "object", "applet", "img", "map", fontStyle, phrase, misc });

			// Every name is registered in styleAttributes as a side effect of StyleNameList. With
			// no StyleType given, properties get the combined Character, Paragraph, List and Table
			// type; in strict mode every style list is null and nothing is registered.
			List<string> xhtmlStyleTag = strict ? null : this.StyleNameList(new object[] { CssProperties.Background, CssProperties.BackgroundAttachment, CssProperties.BackgroundColor, CssProperties.BackgroundImage, CssProperties.BackgroundPosition, CssProperties.BackgroundPositionX, CssProperties.BackgroundPositionY, CssProperties.BackgroundRepeat, CssProperties.Behavior, CssProperties.Border, CssProperties.BorderBottom, CssProperties.BorderBottomColor, CssProperties.BorderBottomStyle, CssProperties.BorderBottomWidth, CssProperties.BorderColor, CssProperties.BorderLeft, CssProperties.BorderLeftColor, CssProperties.BorderLeftStyle, CssProperties.BorderLeftWidth, CssProperties.BorderRight, CssProperties.BorderRightColor, CssProperties.BorderRightStyle, CssProperties.BorderRightWidth, CssProperties.BorderStyle, CssProperties.BorderTop, CssProperties.BorderTopColor, CssProperties.BorderTopStyle, CssProperties.BorderTopWidth, CssProperties.BorderWidth, CssProperties.Bottom, CssProperties.Clear, CssProperties.Clip, CssProperties.Color, CssProperties.Cursor, CssProperties.Direction, CssProperties.Display, CssProperties.Filter, CssProperties.Font, CssProperties.FontFamily, CssProperties.FontSize, CssProperties.FontStyle, CssProperties.FontVariant, CssProperties.FontWeight, CssProperties.Height, CssProperties.LayoutGrid, CssProperties.LayoutGridMode, CssProperties.Left, CssProperties.LetterSpacing, CssProperties.LineHeight, CssProperties.Margin, CssProperties.MarginBottom, CssProperties.MarginLeft, CssProperties.MarginRight, CssProperties.MarginTop, CssProperties.MaxHeight, CssProperties.MaxWidth, CssProperties.MinHeight, CssProperties.MinWidth, CssProperties.Overflow, CssProperties.OverflowX, CssProperties.OverflowY, CssProperties.Padding, CssProperties.PaddingBottom, CssProperties.PaddingLeft, CssProperties.PaddingRight, CssProperties.PaddingTop, CssProperties.Position, CssProperties.Right, CssProperties.Float, CssProperties.TextAutospace, CssProperties.TextDecoration, CssProperties.TextOverflow, CssProperties.TextTransform, CssProperties.TextUnderlinePosition, CssProperties.Top, CssProperties.UnicodeBidi, CssProperties.Visibility, CssProperties.WhiteSpace, CssProperties.Width, CssProperties.WordSpacing, CssProperties.WordWrap, CssProperties.WritingMode, CssProperties.ZIndex, CssProperties.Zoom });
			// Starts from the tag list and adds two properties; the trailing StyleType.Character
			// is added as a further type to every listed property.
			List<string> xhtmlDefinitionStyle = strict ? null : this.StyleNameList(new object[] { xhtmlStyleTag, CssProperties.LayoutFlow, CssProperties.VerticalAlign, StyleType.Character });
			// Paragraph-level list: tag properties plus alignment, indent, breaking and similar
			// properties, registered with the Paragraph type.
			List<string> xhtmlStyleParaTag = strict ? null : this.StyleNameList(new object[] { xhtmlStyleTag, CssProperties.LayoutGridChar, CssProperties.LayoutGridLine, CssProperties.LayoutGridType, CssProperties.LineBreak, CssProperties.PageBreakAfter, CssProperties.PageBreakBefore, CssProperties.TextAlign, CssProperties.TextAlignLast, CssProperties.TextAutospace, CssProperties.TextIndent, CssProperties.TextJustify, CssProperties.TextKashidaSpace, CssProperties.TextOverflow, CssProperties.VerticalAlign, CssProperties.Visibility, CssProperties.WordBreak, StyleType.Paragraph });
			List<string> xhtmlStyleListTag = strict ? null : this.StyleNameList(new object[] { xhtmlStyleParaTag, CssProperties.ListStyle, CssProperties.ListStyleImage, CssProperties.ListStylePosition, CssProperties.ListStyleType, StyleType.List });
			List<string> xhtmlStyleTableTag = strict ? null : this.StyleNameList(new object[] { xhtmlStyleParaTag, StyleType.Table });

			//------------------------------
			//build structure definition

			//document structure
			ElementInfo htmlProperty = this.AddElement("html", 0, ElementFlags.Html, this.NameList(new object[] { "head", "body" }), null, this.CombineAttributes(new object[] { id, xmlns, i18nAttributes }), "body", this.NameList(new object[] { "head", "body" }), null);

			//head
			ElementInfo headProperty = this.AddElement("head", 1, ElementFlags.Head, this.NameList(new object[] { "title" }), this.NameList(new object[] { "base", "meta", "link", "style", "script", "object", strict ? null : "isindex" }), this.CombineAttributes(new object[] { i18nAttributes, id, profile }), "title", this.NameList(new object[] { "title" }), null);
			// DefaultTitle makes AddRequiredContent fill an empty title with the localized title
			// text.
			ElementInfo titleProperty = this.AddElement("title", 2, ElementFlags.DefaultTitle | ElementFlags.Head, null, this.NameList(new object[] { "#text" }), this.CombineAttributes(new object[] { i18nAttributes, id, customAttributes }), null, null, null);
			// Strict mode switches to the required href, so a base without href gets an empty one.
			ElementInfo baseProperty = this.AddElement("base", 2, ElementFlags.Head, null, null, this.CombineAttributes(new object[] { strict ? href_i : href, id, target, customAttributes }), null, null, null);
			ElementInfo metaProperty = this.AddElement("meta", 2, ElementFlags.Head, null, null, this.CombineAttributes(new object[] { id, httpEquiv, name, content, scheme, customAttributes }), null, null, null);
			ElementInfo linkProperty = this.AddElement("link", 2, ElementFlags.Head, null, null, this.CombineAttributes(new object[] { commonAttributes, charset, href, hreflang, type, rel, rev, media, target, customAttributes }), null, null, null);
			ElementInfo styleProperty = this.AddElement("style", 2, ElementFlags.Head, null, this.NameList(new object[] { "#text" }), this.CombineAttributes(new object[] { i18nAttributes, id, typeCss, media, title, space, customAttributes }), null, null, null);
			ElementInfo scriptProperty = this.AddElement("script", 2, ElementFlags.Head, null, this.NameList(new object[] { "#text" }), this.CombineAttributes(new object[] { id, charset, typeJs, src, defer, space, strict ? null : language, customAttributes }), null, null, null);
			// Placed with Inline flags and depth 10 like the other inline elements, though its
			// content model is flow.
			ElementInfo iframeProperty = this.AddElement("iframe", 10, ElementFlags.Inline, null, flow, this.CombineAttributes(new object[] { coreAttributes, longdesc, name, src, frameborder, marginwidth, marginheight, scrolling, strict ? null : tda, height, width }), null, null, null);
			ElementInfo noframesProperty = this.AddElement("noframes", 3, ElementFlags.Block, null, flow, commonAttributes, null, null, null);

			//block-like
			ElementInfo bodyProperty = this.AddElement("body", 1, ElementFlags.Body, null, blockContent, strict ? this.CombineAttributes(new object[] { commonAttributes, onload, onunload }) : this.CombineAttributes(new object[] { commonAttributes, onload, onunload, background, bgcolor, text, link, vlink, alink }), "p", null, null);
			// Container with blockContent and default child p, so stray text inside noscript is
			// wrapped into a p.
			ElementInfo noscriptProperty = this.AddElement("noscript", 2, ElementFlags.Container, null, blockContent, commonAttributes, "p", null, null);
			// Allows flow, so text and inline elements may stay directly in a div, while misplaced
			// block-only children use p as the first wrapper.
			ElementInfo divProperty = this.AddElement("div", 2, ElementFlags.Container, null, flow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), "p", null, xhtmlStyleParaTag);
			//paragraphs
			ElementInfo pProperty = this.AddElement("p", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			// Headings share p's definition shape: Block, depth 4, inline content only, and no
			// default child, so a misplaced block child is lifted out rather than wrapped.
			ElementInfo h1Property = this.AddElement("h1", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			ElementInfo h2Property = this.AddElement("h2", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			ElementInfo h3Property = this.AddElement("h3", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			ElementInfo h4Property = this.AddElement("h4", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			ElementInfo h5Property = this.AddElement("h5", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			ElementInfo h6Property = this.AddElement("h6", 4, ElementFlags.Block, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignBlockAttributes }), null, null, xhtmlStyleParaTag);
			//list
			ElementInfo ulProperty = this.AddElement("ul", 4, ElementFlags.List, this.NameList(new object[] { "li" }), null, strict ? commonAttributes : this.CombineAttributes(new object[] { commonAttributes, type, compact }), "li", null, xhtmlStyleListTag);
			// ul and ol require li and default to li, so AddRequiredContent inserts an li when
			// none is present.
			ElementInfo olProperty = this.AddElement("ol", 4, ElementFlags.List, this.NameList(new object[] { "li" }), null, strict ? commonAttributes : this.CombineAttributes(new object[] { commonAttributes, type, compact, xstart }), "li", null, xhtmlStyleListTag);
			if (!strict)
			{
				this.AddElement("menu", 4, ElementFlags.List, this.NameList(new object[] { "li" }), null, this.CombineAttributes(new object[] { commonAttributes, compact }), "li", null, xhtmlStyleListTag);
				this.AddElement("dir", 4, ElementFlags.List, this.NameList(new object[] { "li" }), null, this.CombineAttributes(new object[] { commonAttributes, compact }), "li", null, xhtmlStyleListTag);
			}
			// li carries both List and ListItem so CompareWith can rank it among list elements,
			// and it allows full flow content.
			ElementInfo liProperty = this.AddElement("li", 5, ElementFlags.List | ElementFlags.ListItem, null, flow, strict ? commonAttributes : this.CombineAttributes(new object[] { commonAttributes, type, value }), null, null, xhtmlStyleParaTag);
			//definition list
			ElementInfo dlProperty = this.AddElement("dl", 4, ElementFlags.List | ElementFlags.RequiredChild, null, this.NameList(new object[] { "dt", "dd" }), strict ? commonAttributes : this.CombineAttributes(new object[] { commonAttributes, compact }), "dt", null, xhtmlStyleListTag);
			// dt allows only inline content, while dd below allows flow; both are ranked at depth
			// 5 under dl.
			ElementInfo dtProperty = this.AddElement("dt", 5, ElementFlags.List | ElementFlags.ListItem, null, inlineFlow, commonAttributes, null, null, xhtmlStyleParaTag);
			ElementInfo ddProperty = this.AddElement("dd", 5, ElementFlags.List | ElementFlags.ListItem, null, flow, commonAttributes, null, null, xhtmlStyleParaTag);
			//block text
			ElementInfo addressProperty = this.AddElement("address", 4, ElementFlags.Block, null, strict ? inlineFlow : this.NameList(new object[] { "#text", inline, miscInline, "p" }), commonAttributes, null, null, xhtmlStyleParaTag);
			// Childless, so any element placed inside hr is removed.
			ElementInfo hrProperty = this.AddElement("hr", 4, ElementFlags.Block, null, null, strict ? commonAttributes : this.CombineAttributes(new object[] { commonAttributes, tda, noshade, size, width }), null, null, xhtmlStyleParaTag);
			// xml:space is fixed to preserve, so any other specified value is reset to it.
			ElementInfo preProperty = this.AddElement("pre", 4, ElementFlags.Block, null, preContent, this.CombineAttributes(new object[] { commonAttributes, width, space }), null, null, xhtmlStyleParaTag);
			// Depth 3 ranks blockquote above p and headings, so a blockquote found inside a p is
			// lifted out above it.
			ElementInfo blockquoteProperty = this.AddElement("blockquote", 3, ElementFlags.Block, null, blockContent, this.CombineAttributes(new object[] { commonAttributes, cite }), "p", null, xhtmlStyleParaTag);
			if (!strict)
			{
				this.AddElement("center", 3, ElementFlags.Block, null, flow, commonAttributes, "p", null, xhtmlStyleParaTag);
			}

			//change
			ElementInfo insProperty = this.AddElement("ins", 10, ElementFlags.Inline, null, flow, this.CombineAttributes(new object[] { commonAttributes, cite, xtime }), null, null, xhtmlDefinitionStyle);
			// ins and del allow flow, so block elements may stay inside them even though they are
			// ranked inline.
			ElementInfo delProperty = this.AddElement("del", 10, ElementFlags.Inline, null, flow, this.CombineAttributes(new object[] { commonAttributes, cite, xtime }), null, null, xhtmlDefinitionStyle);
			//anchor
			ElementInfo aProperty = this.AddElement("a", 10, ElementFlags.Inline, null, anchorContent, this.CombineAttributes(new object[] { commonAttributes, focusAttributes, charset, type, name, href, hreflang, rel, rev, shape, coords, target }), null, null, xhtmlDefinitionStyle);
			//inline
			ElementInfo spanProperty = this.AddElement("span", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			// Uses the required dir declaration instead of the i18n set, so a bdo without dir gets
			// dir="ltr".
			ElementInfo bdoProperty = this.AddElement("bdo", 10, ElementFlags.Inline, null, inlineFlow, this.CombineAttributes(new object[] { coreAttributes, eventAttributes, lang, xml_lang, dir }), null, null, xhtmlDefinitionStyle);
			// Childless inline element; clear is offered only outside strict mode.
			ElementInfo brProperty = this.AddElement("br", 10, ElementFlags.Inline, null, null, this.CombineAttributes(new object[] { coreAttributes, strict ? null : clearAttr }), null, null, xhtmlDefinitionStyle);

			//phrase
			ElementInfo emProperty = this.AddElement("em", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo strongProperty = this.AddElement("strong", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			if (!strict)
			{
				// Transitional-only presentation elements; in strict mode these names are absent
				// from the table and are removed on sight.
				ElementInfo uProperty = this.AddElement("u", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
				ElementInfo sProperty = this.AddElement("s", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
				ElementInfo strikeProperty = this.AddElement("strike", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
				// basefont gets only id, size, color and face, not the common attribute set.
				ElementInfo basefontProperty = this.AddElement("basefont", 10, ElementFlags.Inline, null, inlineFlow, this.CombineAttributes(new object[] { id, size, color, fontface }), null, null, xhtmlDefinitionStyle);
				ElementInfo fontProperty = this.AddElement("font", 10, ElementFlags.Inline, null, inlineFlow, this.CombineAttributes(new object[] { coreAttributes, i18nAttributes, size, color, fontface }), null, null, xhtmlDefinitionStyle);
			}
			ElementInfo dfnProperty = this.AddElement("dfn", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo codeProperty = this.AddElement("code", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo sampProperty = this.AddElement("samp", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo kbdProperty = this.AddElement("kbd", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo varProperty = this.AddElement("var", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo citeProperty = this.AddElement("cite", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo abbrProperty = this.AddElement("abbr", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo acronymProperty = this.AddElement("acronym", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo qProperty = this.AddElement("q", 10, ElementFlags.Inline, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, cite }), null, null, xhtmlDefinitionStyle);
			ElementInfo subProperty = this.AddElement("sub", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo supProperty = this.AddElement("sup", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);

			//presentation
			ElementInfo ttProperty = this.AddElement("tt", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo iProperty = this.AddElement("i", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo bProperty = this.AddElement("b", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo bigProperty = this.AddElement("big", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);
			ElementInfo smallProperty = this.AddElement("small", 10, ElementFlags.Inline, null, inlineFlow, commonAttributes, null, null, xhtmlDefinitionStyle);

			//other
			ElementInfo objectProperty = this.AddElement("object", 10, ElementFlags.Inline, null, this.NameList(new object[] { "#text", "param", blocks, "form", inline, misc }), this.CombineAttributes(new object[] { commonAttributes, declare, classid, codebase, data, type, codetype, archive, standby, height, width, usemap, name, tabindex, strict ? null : tda, strict ? null : border, strict ? null : hspace, strict ? null : vspace }), null, null, xhtmlDefinitionStyle);
			// Depth 11 ranks param below the inline elements at depth 10.
			ElementInfo paramProperty = this.AddElement("param", 11, ElementFlags.Inline, null, null, this.CombineAttributes(new object[] { id, name, value, valuetype, type }), null, null, null);

			if (!strict)
			{
				// Flags of 0: none of the Is… tests are true, and CompareWith handles it only
				// through the generic checks and depth.
				this.AddElement("applet", 10, 0, null, this.NameList(new object[] { "#text", "param", blocks, "form", inline, misc }), this.CombineAttributes(new object[] { coreAttributes, codebase, archive, code, objectAttr, alt, name, width, height, tda, hspace, vspace }), null, null, xhtmlDefinitionStyle);
			}
			// src and alt are required, so an img without them gets empty values.
			ElementInfo imgProperty = this.AddElement("img", 10, ElementFlags.Inline, null, null, this.CombineAttributes(new object[] { commonAttributes, src_i, alt_i, strict ? null : name, longdesc, height, width, usemap, ismap, strict ? null : tda, strict ? null : border, strict ? null : hspace, strict ? null : vspace }), null, null, xhtmlDefinitionStyle);
			// map requires area and has no default child; its id uses the required declaration
			// whose default is "map".
			ElementInfo mapProperty = this.AddElement("map", 10, ElementFlags.Inline, this.NameList(new object[] { "area" }), null, this.CombineAttributes(new object[] { i18nAttributes, eventAttributes, mapid, classAttr, style, title, name }), null, null, null);
			// alt is required for area as for img.
			ElementInfo areaProperty = this.AddElement("area", 11, ElementFlags.Inline, null, null, this.CombineAttributes(new object[] { commonAttributes, focusAttributes, shape, coords, href, nohref, alt_i, target }), null, null, null);

			//form
			ElementInfo formProperty = this.AddElement("form", 4, ElementFlags.Form, null, formContent, this.CombineAttributes(new object[] { commonAttributes, action, method, strict ? null : name, enctype, onsubmit, onreset, accept, acceptCharset, target }), null, null, xhtmlStyleTag);
			// Form elements carry the Form flag; CompareWith treats a Form mismatch with a
			// non-block, non-inline parent as Incompatible.
			ElementInfo labelProperty = this.AddElement("label", 5, ElementFlags.Form, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, xfor, accesskey, onfocus, onblur }), null, null, xhtmlStyleTag);
			ElementInfo inputProperty = this.AddElement("input", 5, ElementFlags.Form, null, null, this.CombineAttributes(new object[] { commonAttributes, focusAttributes, xinput, name, value, checkedAttr, disabled, xReadOnly, size, maxlength, src, alt, usemap, onselect, onchange, accept, strict ? null : tda }), null, null, xhtmlStyleTag);
			// RequiredChild with default option, so an empty select gets one option.
			ElementInfo selectProperty = this.AddElement("select", 5, ElementFlags.Form | ElementFlags.RequiredChild, null, this.NameList(new object[] { "option", "optgroup" }), this.CombineAttributes(new object[] { commonAttributes, name, size, multiple, disabled, tabindex, onfocus, onblur, onchange }), "option", null, xhtmlStyleTag);
			// optgroup requires option and has no default child; the required label is filled with
			// an empty value when missing.
			ElementInfo optgroupProperty = this.AddElement("optgroup", 6, ElementFlags.Form, this.NameList(new object[] { "option" }), null, this.CombineAttributes(new object[] { commonAttributes, disabled, wlabel }), null, null, xhtmlStyleTag);
			ElementInfo optionProperty = this.AddElement("option", 7, ElementFlags.Form, null, this.NameList(new object[] { "#text" }), this.CombineAttributes(new object[] { commonAttributes, selected, disabled, oplabel, value }), null, null, xhtmlStyleTag);
			// rows and cols are required, so a textarea without them gets empty values.
			ElementInfo textareaProperty = this.AddElement("textarea", 5, ElementFlags.Form, null, this.NameList(new object[] { "#text" }), this.CombineAttributes(new object[] { commonAttributes, focusAttributes, name, rows, cols, disabled, xReadOnly, onselect, onchange }), null, null, xhtmlStyleTag);
			ElementInfo fieldsetProperty = this.AddElement("fieldset", 4, ElementFlags.Form, null, this.NameList(new object[] { "#text", "legend", blocks, "form", inline, misc }), commonAttributes, null, null, xhtmlStyleTag);
			ElementInfo legendProperty = this.AddElement("legend", 5, ElementFlags.Form, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, accesskey, alignSideAttributes }), null, null, xhtmlStyleTag);
			ElementInfo buttonProperty = this.AddElement("button", 5, ElementFlags.Form, null, buttonContent, this.CombineAttributes(new object[] { commonAttributes, focusAttributes, name, value, button, disabled }), null, null, xhtmlStyleTag);
			if (!strict)
			{
				ElementInfo isindexProperty = this.AddElement("isindex", 5, ElementFlags.Form, null, null, this.CombineAttributes(new object[] { coreAttributes, i18nAttributes, prompt }), null, null, xhtmlStyleTag);
			}

			//table
			ElementInfo tableProperty = this.AddElement("table", 4, ElementFlags.Table | ElementFlags.TableSection, this.NameList(new object[] { "tbody", "tr" }), this.NameList(new object[] { "caption", "col", "colgroup", "thead", "tfoot" }), this.CombineAttributes(new object[] { commonAttributes, summary, width, border, frame, rules, cellspacing, cellpadding, strict ? null : alignTableAttributes, strict ? null : bgcolor }), "tr", this.NameList(new object[] { "caption", "thead", "tfoot" }), xhtmlStyleTableTag);
			// Caption is Void and Table, which makes CompareWith rank it below non-Void elements
			// when only one side is a table element.
			ElementInfo captionProperty = this.AddElement("caption", 5, ElementFlags.Void | ElementFlags.Table, null, inlineFlow, this.CombineAttributes(new object[] { commonAttributes, strict ? null : alignCaptionAttributes }), null, null, xhtmlStyleTag);
			// thead, tfoot and tbody require tr and default to tr, so text or cells placed in them
			// are wrapped into a row.
			ElementInfo theadProperty = this.AddElement("thead", 5, ElementFlags.Void | ElementFlags.Table, this.NameList(new object[] { "tr" }), null, this.CombineAttributes(new object[] { commonAttributes, cellAlignAttributes, cellValignAttributes }), "tr", null, xhtmlStyleTag);
			ElementInfo tfootProperty = this.AddElement("tfoot", 5, ElementFlags.Void | ElementFlags.Table, this.NameList(new object[] { "tr" }), null, this.CombineAttributes(new object[] { commonAttributes, cellAlignAttributes, cellValignAttributes }), "tr", null, xhtmlStyleTag);
			ElementInfo tbodyProperty = this.AddElement("tbody", 5, ElementFlags.Void | ElementFlags.Table, this.NameList(new object[] { "tr" }), null, this.CombineAttributes(new object[] { commonAttributes, cellAlignAttributes, cellValignAttributes }), "tr", null, xhtmlStyleTag);
			ElementInfo colgroupProperty = this.AddElement("colgroup", 5, ElementFlags.Void | ElementFlags.Table, null, this.NameList(new object[] { "col" }), this.CombineAttributes(new object[] { commonAttributes, span, width, cellAlignAttributes, cellValignAttributes }), "col", null, xhtmlStyleTag);
			ElementInfo colProperty = this.AddElement("col", 6, ElementFlags.Void | ElementFlags.Table, null, null, this.CombineAttributes(new object[] { commonAttributes, span, width, cellAlignAttributes, cellValignAttributes }), null, null, xhtmlStyleTag);
			// Flags combine as Void + RequiredChild + Table = 131072 + 2048 + 8 = 133128; the
			// RequiredChild bit makes an empty row receive a td.
			ElementInfo trProperty = this.AddElement("tr", 6, ElementFlags.Void | ElementFlags.RequiredChild | ElementFlags.Table, null, this.NameList(new object[] { "td", "th" }), this.CombineAttributes(new object[] { commonAttributes, cellAlignAttributes, cellValignAttributes, strict ? null : bgcolor }), "td", null, xhtmlStyleTag);
			// Cells allow blocks only, not text, with default child p, so text in a td is wrapped
			// into a p.
			ElementInfo thProperty = this.AddElement("th", 7, ElementFlags.Table | ElementFlags.Cell, null, blocks, this.CombineAttributes(new object[] { commonAttributes, abbr, axis, headers, scope, rowspan, colspan, cellAlignAttributes, cellValignAttributes, strict ? null : nowrap, strict ? null : bgcolor, strict ? null : width, strict ? null : height }), "p", null, xhtmlStyleTag);
			ElementInfo tdProperty = this.AddElement("td", 7, ElementFlags.Table | ElementFlags.Cell, null, blocks, this.CombineAttributes(new object[] { commonAttributes, abbr, axis, headers, scope, rowspan, colspan, cellAlignAttributes, cellValignAttributes, strict ? null : nowrap, strict ? null : bgcolor, strict ? null : width, strict ? null : height }), "p", null, xhtmlStyleTag);

			//custom elements
			foreach (XhtmlConverter.ElementInfo customTag in converter.ElementList())
			{
				//restricted tags
				if (PathResolver.bcw.BinarySearch(customTag.Name) >= 0)
					throw new ArgumentException(string.Format(StringResources.StandardElementFormat, customTag.Name));
				//custom tag name is already defined
				if (elements.Contains(customTag.Name))
					throw new ArgumentException(string.Format(StringResources.CustomElementExistsFormat, customTag.Name));
				//check for a valid XML name
				if (!this.IsValidElementName(customTag.Name))
					throw new ArgumentException(string.Format(StringResources.InvalidCustomElementNameFormat, customTag.Name));

				//prepare attribute list
				List<Attribute> attrList = CombineAttributes(new object[] { commonAttributes });
				// Every custom element gets the common attribute set plus its own attributes.
				foreach (string customAttrName in customTag.Attributes.Keys)
				{
					Attribute.ValueKind attrType = Attribute.ValueKind.Text;
					string[] attrEnum = null;
					List<string> customAttrEnum = (List<string>)customTag.Attributes[customAttrName];
					// An attribute with a non-empty value list becomes Enumerated, optional and
					// without default; an empty list gives a free-text attribute.
					if (customAttrEnum.Count > 0)
					{
						attrEnum = new string[customAttrEnum.Count];
						attrType = Attribute.ValueKind.Enumerated;
						customAttrEnum.CopyTo(attrEnum);
					}
					Attribute customAttr = new Attribute(customAttrName, attrType, Attribute.DefaultKind.Optional, null, attrEnum);
					attrList.Add(customAttr);
				}

				//check for the custom tag kind then add to the tag list
				if (customTag.Kind == XhtmlConverter.ElementKind.Paragraph)
				{
					// Paragraph kind follows p (Block, depth 4); Inline kind follows span (depth
					// 10); any other kind becomes a container like div, but with blockContent.
					this.AddElement(customTag.Name, 4, ElementFlags.Block, null, inlineFlow, attrList, null, null, xhtmlStyleParaTag);
				}
				else if (customTag.Kind == XhtmlConverter.ElementKind.Inline)
				{
					this.AddElement(customTag.Name, 10, ElementFlags.Inline, null, inlineFlow, attrList, null, null, xhtmlDefinitionStyle);
				}
				else
				{
					this.AddElement(customTag.Name, 2, ElementFlags.Container, null, blockContent, attrList, "p", null, xhtmlStyleParaTag);
				}
				((ElementInfo)elements[customTag.Name]).PreserveContent = customTag.IsUserDefined;
			}
		}

		//helper function
		private Attribute CreateAttribute(string name, Attribute.ValueKind type, Attribute.DefaultKind def, string value, string[] enumValues)
		{
			// Thin wrapper over the Attribute constructor with the same arguments.
			return new Attribute(name, type, def, value, enumValues);
		}

		//prepare new element
		private ElementInfo AddElement(string name, long depth, ulong flags, List<string> required, List<string> optional, List<Attribute> attributes, string defaultChild, List<string> unique, List<string> styles)
		{
			// Hashtable.Add throws ArgumentException for a name that is already present, so each
			// element name can be defined only once.
			ElementInfo item = new ElementInfo(this, name, depth, flags, required, optional, attributes, defaultChild, unique, styles);
			elements.Add(name, item);
			return item;
		}

		//helper function - converts variable number of arguments to a list of names
		private List<string> NameList(params object[] items)
		{
			// Flattens strings and string lists into one new list; duplicates are kept.
			return this.ToNameList(items);
		}

		//helper function - adds css properties to the style map
		private List<string> StyleNameList(params object[] items)
		{
			// Flattens the names like NameList, then registers each one in styleAttributes; a
			// StyleType placed last sets the type, and without one the combined four-type value is
			// used.
			List<string> names = this.ToNameList(items);
			//the last argument may give the style type
			StyleType styleType = ((items.Length > 0 && items[items.Length - 1] is StyleType) ? (StyleType)items[items.Length - 1] : (StyleType.Character | StyleType.Paragraph | StyleType.List | StyleType.Table));
			//add them to the StyleAttribute - make sure that the name is unique
			foreach (string cssName in names)
			{
				// A property seen again gets the new type added instead of being replaced, so
				// types accumulate across calls.
				if (!styleAttributes.ContainsKey(cssName))
				{
					//add new
					styleAttributes.Add(cssName, new StyleAttribute(cssName, styleType));
				}
				else
				{
					//append new style type
					(styleAttributes[cssName] as StyleAttribute).AddType(styleType);
				}
			}
			return names;
		}

		//helper function - returns names of the custom elements of given kind
		private List<string> GetCustomElementNames(List<XhtmlConverter.ElementInfo> tags, XhtmlConverter.ElementKind kind)
		{
			// Keeps converter order; an empty converter list gives an empty list.
			List<string> names = new List<string>();
			foreach (XhtmlConverter.ElementInfo tag in tags)
			{
				if (tag.Kind == kind)
				{
					names.Add(tag.Name);
				}
			}
			return names;
		}

		//helper function - converts array of element names to a list
		private List<string> ToNameList(object[] items)
		{
			// Items that are neither a string nor a List<string>, including null, are skipped,
			// which is how strict ? null : "isindex" drops a name.
			List<string> names = new List<string>();
			foreach (object item in items)
			{
				if (item is string)
					names.Add(item as string);
				else if (item is List<string>)
					names.AddRange(item as List<string>);
			}
			return names;
		}

		//helper function - converts list of attribute names with default type to a list
		private List<Attribute> CreateAttributes(List<string> names)
		{
			// Each converter attribute name becomes an optional free-text attribute without
			// default.
			List<Attribute> attributes = new List<Attribute>();
			foreach (string attrName in names)
			{
				Attribute attribute = new Attribute(attrName, Attribute.ValueKind.Text, Attribute.DefaultKind.Optional, null, null);
				attributes.Add(attribute);
			}
			return attributes;
		}

		//helper function - converts variable number of arguments (Attribute or List<Attribute>) into List<Attribute>
		private List<Attribute> CombineAttributes(params object[] items)
		{
			// Accepts single Attribute objects or lists and skips everything else, including the
			// null entries produced by strict checks.
			List<Attribute> attributes = new List<Attribute>();
			foreach (object item in items)
			{
				if (item is Attribute)
					attributes.Add(item as Attribute);
				else if (item is List<Attribute>)
					attributes.AddRange(item as List<Attribute>);
			}
			return attributes;
		}

		#endregion

		#region event handlers

		//lock event handler
		private void SuspendEvents()
		{
			// While suspended, OnDocumentChanged neither sets structureChanged nor assigns ids to
			// inserted elements. Otherwise it marks a change for every event except an attribute
			// insert or attribute text change whose value equals the attribute name
			// case-insensitively (checked="checked") and the removal of whitespace nodes.
			eventsSuspended = true;
		}

		//unlock event handler
		private void ResumeEvents()
		{
			// Resuming does not replay events missed while suspended.
			eventsSuspended = false;
		}

		//monitors change in the xml document
		private void OnDocumentChanged(object sender, XmlNodeChangedEventArgs args)
		{
			//when 'true' disable event handler
			if (eventsSuspended)
				return;
			//ignore inserted attributes whose value equals their name
			if ((args.Node.NodeType != XmlNodeType.Attribute) || (args.Action != XmlNodeChangedAction.Insert) || (string.Compare(args.Node.Name, args.Node.Value, true) != 0))
			{
				//ignore attribute text changes whose value equals the attribute name
				if ((args.Node.NodeType != XmlNodeType.Text) || (args.Action != XmlNodeChangedAction.Change) || (args.NewParent == null) || (args.NewParent.NodeType != XmlNodeType.Attribute) || (string.Compare(args.NewParent.Name, args.Node.Value, true) != 0))
					//no need to revalidate the structure when whitespace is removed
					if (args.Node.NodeType != XmlNodeType.Whitespace || (args.Action != XmlNodeChangedAction.Remove))
						structureChanged = true;
			}

			//assign ids to inserted elements
			if ((args.Node.NodeType == XmlNodeType.Element) && (args.Action == XmlNodeChangedAction.Insert))
				processor.AssignId(args.Node as XmlElement, null);
		}
		#endregion

		//checks whether a misplaced list item holding only inline content can become a paragraph
		private bool TryGetWrapperElement(ElementInfo info, XmlNode node, out string wrapperName, out bool addFiller, out bool keepAttributes)
		{
			// Only a misplaced li or dd can be converted; every other name returns false and is
			// removed by the caller.
			wrapperName = null;
			addFiller = false;
			keepAttributes = false;
			string name = node.Name;
			if ((name == "li" || name == "dd"))
			{
				bool inlineOnly = true;
				keepAttributes = false;
				// Text children and children without a definition count as inline; a single
				// defined non-inline child rules out the conversion.
				foreach (XmlNode child in node)
				{
					if (!XhtmlDomHelpers.IsTextNode(child))
					{
						ElementInfo childInfo = this.GetElementDefinition(child.Name);
						if (childInfo != null && !childInfo.IsInline())
						{
							inlineOnly = false;
							break;
						}
					}
				}
				if (inlineOnly)
				{
					// A li holding only text and inline elements becomes a p. A li stranded in a
					// div, which CompareWith ranks Later but no default path can hold, ends up as
					// a p because div allows p.
					wrapperName = "p";
					addFiller = true;
				}
			}
			//the wrapper must be allowed in the current element
			return ((wrapperName != null) && (info.AllowsChild(wrapperName)));
		}
		//checks whether the name is a valid element name
		private bool IsValidElementName(string name)
		{
			// The first character must be a letter or underscore; later characters may be letters,
			// digits, underscores or hyphens. "my-tag" passes, "1tag" and "a.b" fail, and null or
			// empty fails.
			if (name == null || name.Length == 0 || (!Char.IsLetter(name[0]) && name[0] != '_'))
			{
				return false;
			}
			for (int i = 1; i < name.Length; i++)
			{
				if (!Char.IsLetterOrDigit(name[i]) && name[i] != '_' && name[i] != '-')
				{
					return false;
				}
			}
			return true;
		}

		//flags of element definitions
		internal class ElementFlags
		{
			/// <summary>
			/// Single-bit masks combined with | in AddElement calls and tested with &amp; by the
			/// Is… methods and CompareWith.
			/// </summary>
			internal const ulong Inline = 1UL;
			internal const ulong Block = 4UL;
			internal const ulong Table = 8UL;
			internal const ulong TableSection = 16UL;
			internal const ulong Cell = 32UL;
			internal const ulong Html = 64UL;
			internal const ulong Head = 128UL;
			/// <summary>
			/// Only body carries this bit; CompareWith uses it to rank body above anything without
			/// it.
			/// </summary>
			internal const ulong Body = 512UL;
			internal const ulong Special = 1024UL;
			/// <summary>
			/// Makes AddRequiredContent insert DefaultChild into an element with no child nodes.
			/// </summary>
			internal const ulong RequiredChild = 2048UL;
			internal const ulong List = 4096UL;
			internal const ulong ListItem = 8192UL;
			internal const ulong Container = 16384UL;
			internal const ulong Form = 32768UL;
			internal const ulong DefaultTitle = 65536UL;
			/// <summary>
			/// Set on table sections, rows, caption, colgroup and col; CompareWith uses it to keep
			/// them below elements that are not table-internal.
			/// </summary>
			internal const ulong Void = 131072UL;
		}
	}
}
