/*
 * Builds an in-memory XHTML content model and uses it to rewrite an XML fragment until the
 * fragment fits that model. Init fills _elements with Element entries (level, flag bits, allowed
 * and required child names, attribute definitions, allowed style properties) and fills _attribs
 * with the style property names registered by Styles. CheckText loads the markup under a temporary
 * root in a private XmlDocument and can run the validator's table and comment fixers first.
 * CheckNode then walks the tree: ProofAttributes removes, renames, wraps or hoists children by
 * comparing schema entries, and the attribute and id passes correct each element that was kept.
 * Hoisting changes an ancestor, so ancestors are queued and re-checked in rounds, and document
 * change events set _schemaChanged to report whether anything was corrected.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.Xhtml
{
	// cf. http://www.w3.org/TR/2000/REC-xhtml1-20000126
	internal class XHTMLSchema
	{
		#region ** nested classes

		#region ** ElementFlags class
		/// <summary>
		/// Each constant is a distinct single bit, and an element's Flags combines them with |. The
		/// Element predicates and Compare test them with &amp;. GetElements returns the entries
		/// that share any bit with the mask it is given.
		/// </summary>
		internal class ElementFlags
		{
			public const ulong Inline				= 0x0001;
			public const ulong Paragraph			= 0x0004;
			public const ulong Table				= 0x0008;
			/// <summary>
			/// Marks elements whose RequiredElements are alternatives rather than a set.
			/// ProofreadPredefinedNodesOfElement keeps one kind, so a table keeps either tbody or
			/// tr, and creates the first name in the list when none is present.
			/// </summary>
			public const ulong OneTagTypeIsRequired	= 0x0010;

			public const ulong TableCell			= 0x0020;
			public const ulong Html					= 0x0040;
			public const ulong Head					= 0x0080;
			public const ulong Body					= 0x0200;
			public const ulong PCDATA				= 0x0400;
			/// <summary>
			/// An element with this bit and no child nodes at all gets its DefaultChildElement
			/// added. For example, an empty select gets an option and an empty tr gets a td.
			/// </summary>
			public const ulong ChildrenRequired		= 0x0800;
			public const ulong List					= 0x1000;
			public const ulong ListItem				= 0x2000;
			public const ulong BlockContainer		= 0x4000;

			public const ulong Form					= 0x8000;
			/// <summary>
			/// An element with this bit and no child nodes gets placeholder text. In Init only
			/// title has it, and its text comes from the editor sink.
			/// </summary>
			public const ulong TextRequired			= 0x10000;
			/// <summary>
			/// Carried by caption, thead, tfoot, tbody, colgroup, col and tr. Compare checks it so
			/// that these table parts are not ranked as ordinary block children of a list, table
			/// cell or container.
			/// </summary>
			public const ulong TableStructure		= 0x20000;
		}
		#endregion

		#region ** Attribute class
		/// <summary>
		/// Holds one attribute definition. Value has two uses: it is the only accepted value when
		/// Def is Fixed, and it is the value written when a Required attribute is missing.
		/// </summary>
		internal class Attribute
		{
			public enum Type
			{
				CDATA,
				ID,
				IDREF,
				IDREFS,
				NMTOKEN,
				ENUM
			}

			public enum Default
			{
				Implied,
				Required,
				Fixed
			}

			public string Name;
			public Type AttrType;
			public Default Def;
			public string Value;
			/// <summary>
			/// Never null after construction; it is an empty list for definitions that list no
			/// choices.
			/// </summary>
			public List<string> EnumValues;

			public Attribute(string name, Type type, Default def, string value, string[] enumValues)
			{
				Name = name;
				AttrType = type;
				Def =def;
				Value = value;
				if (enumValues != null)
					EnumValues = new List<string>(enumValues);
				else
					EnumValues = new List<string>();
			}

			public bool IsValidValue(string value)
			{
				// The test is case-sensitive, so "LTR" fails against the choices ltr and rtl.
				// ProofreadAttributeValues lowercases such values before this kind of check
				// matters.
				if (AttrType == Type.ENUM && (!EnumValues.Contains(value)))
				{
					return false;
				}
				// A Fixed definition accepts only its exact Value. Implied and Required CDATA
				// definitions accept any string.
				if (Def == Default.Fixed && (Value != value))
				{
					return false;
				}
				return true;
			}
		}
		#endregion

		#region ** StyleAttribute class
		/// <summary>
		/// Holds one CSS property name registered in _attribs, together with every style category
		/// it was listed under by Styles.
		/// </summary>
		internal class StyleAttribute
		{
			public string  Name;
			public List<StyleType> Types;

			public StyleAttribute(string name, StyleType type)
			{
				Name = name;
				Types = new List<StyleType>();
				Types.Add(type);
			}

			// Registers the style type if it is not registered yet.
			public void AddType(StyleType type)
			{
				// The same property is listed in several style groups, for example core properties
				// reused for character, paragraph, list and table styles, so each category is
				// stored once.
				if (!Types.Contains(type))
				{
					Types.Add(type);
				}
			}

			// Check if such attribite exist and allowed to be used for specified style type.
			public bool IsTypeAllowed(StyleType type)
			{
				// StyleType.Any matches whether or not the property was registered under it.
				if (type == StyleType.Any)
				{
					return true;
				}
				foreach (StyleType currType in Types)
				{
					// The test is a bitwise AND, so a requested type that shares any bit with a
					// registered type is accepted.
					if ((currType & type) > 0)
					{
						return true;
					}
				}
				return false;
			}
		}
		#endregion

		#region ** Element class
		/// <summary>
		/// Holds the schema entry for one element name. Besides the content lists, it carries Level
		/// and Flags, which Compare uses to decide whether a misplaced child should be wrapped,
		/// hoisted or dropped.
		/// </summary>
		internal class Element
		{
			public string       Name;
			/// <summary>
			/// A smaller number ranks higher in CompareLevels. For example, html is 0, body 1, p
			/// and the headings 4, li 5, td 7 and span 10.
			/// </summary>
			public long         Level;
			public ulong		Flags;
			/// <summary>
			/// Stays null when the schema entry lists no required children;
			/// ProofreadPredefinedNodesOfElement checks for null before using it.
			/// </summary>
			public List<string> RequiredElements;
			public List<string> AllowedElements;
			/// <summary>
			/// Holds the sorted union of the allowed and required names, including the pseudo-name
			/// "#text" when text is allowed. CanContainTag and CanContainText search it with a
			/// binary search.
			/// </summary>
			public List<string> AllElements;
			/// <summary>
			/// Names that may appear at most once as children, for example head and body under
			/// html. ProofAttributes removes second and later occurrences.
			/// </summary>
			public List<string> AllowedOnceElements;
			/// <summary>
			/// Never null; it is empty when no style list was given, which is how strict mode
			/// rejects inline style content.
			/// </summary>
			public List<string> AllowedStyleAttributes;
			public Hashtable    Attributes;
			public string       DefaultChildElement;
			/// <summary>
			/// Copied from the custom tag definition after the element is registered; it is not
			/// read elsewhere in this class.
			/// </summary>
			public bool         IsAdHoc;

			/// <summary>
			/// A back reference used by FindChildElementChain to look up the entry of the default
			/// child.
			/// </summary>
			XHTMLSchema _schema;

			public Element(	XHTMLSchema schema, 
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
				Name = name;
				Level = level;
				Flags = flags;
				_schema = schema;

				// Copies are made so that later changes to the shared name lists built in Init do
				// not affect this entry.
				if (requiredElements != null)
				{
					RequiredElements = new List<string>(requiredElements);
				}
				else
				{
					RequiredElements = null;
				}
				if (allowedElements != null)
				{
					AllowedElements = new List<string>(allowedElements);
				}
				else
				{
					AllowedElements = null;
				}
				if (allowedOnceElements != null)
				{
					AllowedOnceElements = new List<string>(allowedOnceElements);
				}
				else 
				{
					AllowedOnceElements = null;
				}
				// An empty list rather than null, so the Contains call in CanContainAttribute
				// needs no null check.
				if (allowedStyleAttributes != null)
				{
					AllowedStyleAttributes = new List<string>(allowedStyleAttributes);
				}
				else 
				{
					AllowedStyleAttributes = new List<string>();
				}


				// Index attributes for faster search //
				Attributes = new Hashtable();
				// attributes must not be null. When two definitions share a name, the later one in
				// the list replaces the earlier one, for example a custom attribute named like a
				// standard one.
				foreach (Attribute attr in attributes)
				{
					Attributes[attr.Name] = attr;
				}

				// Collect all allowed by the tag element names
				// to index them for faster check for element existance
				AllElements = new List<string>();
				// Required names count as allowed too. For example, ul has only RequiredElements
				// {li}, yet CanContainTag("li") is true.
				if (AllowedElements != null)
				{
					AllElements.AddRange(AllowedElements);
				}
				if (RequiredElements != null)
				{
					AllElements.AddRange(RequiredElements);
				}
				// Sorting with the default comparer matches the comparer that BinarySearch uses,
				// which the two search methods rely on. Duplicate names are harmless.
				AllElements.Sort();

				DefaultChildElement = defaultChildElement;
			}

			/// <summary>
			/// Returns the names of the wrapper elements to insert between this element and a child
			/// called name. An empty array means the child fits directly, and null means it cannot
			/// be reached through default children. Example for text in a table: table lacks
			/// "#text", so the search goes to its default tr; tr lacks it and goes to td; td's
			/// block content lacks it and goes to p, which allows "#text". The result is
			/// ["tr","td","p"].
			/// </summary>
			public string[] FindChildElementChain(string name)
			{
                // "#text" is the pseudo-name that the content lists use for character data.
                if ((name == "#text" && CanContainText()) || CanContainTag(name))
                {
					return new string[]{};
				}
				// The search stops at an element without a default child, such as p or span, so a
				// chain ending there yields null.
				if (DefaultChildElement == null)
				{
					return null;
				}
				Element element = _schema._elements[DefaultChildElement] as Element;
				List<string> chainList = new List<string>();
				chainList.Add(DefaultChildElement);
				// The search goes through the default child's own default child, and so on, so the
				// chain grows one name per level.
				string[] chain = element.FindChildElementChain(name);
				if (chain != null)
				{
					chainList.AddRange(chain);
					return chainList.ToArray();
				}
				return null;
			}

			/// <summary>
			/// True when the entry allows no children and no text, for example br, img, hr and
			/// input. ProofAttributes removes every element child of such elements.
			/// </summary>
			public bool IsEmpty()
			{
                return AllElements.Count == 0;
			}

			public bool CanContainTag(string tagName)
			{
				// The match is exact, so it is case-sensitive: "LI" is not found even though "li"
				// is allowed.
				return 0 <= AllElements.BinarySearch(tagName);
			}

			public bool CanContainText()
			{
                return 0 <= AllElements.BinarySearch("#text");
			}

             /// <summary>
             /// Checks the name against the definitions, then checks the value with IsValidValue.
             /// For style, the value is parsed with InlineStyleSupport, and one property whose
             /// lowercased name is in AllowedStyleAttributes is enough to accept it. With an empty
             /// AllowedStyleAttributes list, as in strict mode, any non-empty style value is
             /// rejected.
             /// </summary>
             public bool CanContainAttribute(string name, string value)
             {
                 XHTMLSchema.Attribute attr = (XHTMLSchema.Attribute)Attributes[name];
                 // If attribute is not in list or has not valid value then
                 // it is unacceptable attribute.
                 if ((attr == null) || (!attr.IsValidValue(value)))
                 {
                     return false;
                 }
                 // If attribute is style then we need to check its content
                 if ((name == "style") && (!string.IsNullOrEmpty(value)))
                 {
                     InlineStyleSupport style = new InlineStyleSupport(value);
                     foreach (string attrName in style.Attributes)
                     {
                         // Only one allowed property is needed; the other properties in the same
                         // style string are not examined.
                         if (AllowedStyleAttributes.Contains(attrName.ToLowerInvariant()))
                         {
                             return true;
                         }
                     }
                     return false;
                 }
                 // A null or empty style value, and every non-style attribute that passed
                 // IsValidValue, are accepted here.
                 return true;
             }

             public bool IsParagraphElement()
             {
                 // Only the Paragraph bit counts, so headings, pre, address and custom block tags
                 // qualify, but div does not.
                 return (Flags & ElementFlags.Paragraph) != 0;
             }

             public bool IsBlockLevelElement()
             {
                 // List items and table parts also count as block-level, because their entries
                 // carry the List or Table bit alongside ListItem or TableStructure.
                 return ((Flags & ElementFlags.Paragraph) > 0) ||
                     ((Flags & ElementFlags.List) > 0) ||
                     ((Flags & ElementFlags.Html) > 0) ||
                     ((Flags & ElementFlags.Head) > 0) ||
                     ((Flags & ElementFlags.Body) > 0) ||
                     ((Flags & ElementFlags.Table) > 0 ||
                     ((Flags & ElementFlags.BlockContainer) != 0));
             }

			// True for div, noscript and custom container elements
			public bool IsBlockContainerElement()
			{
				// Custom container tags get this bit in Init, as do div and noscript.
				return ((Flags & ElementFlags.BlockContainer) != 0);
			}
			
			public bool IsInlineLevelElement()
			{
				// Only the Inline bit counts. form, label and input carry only Form and are
				// therefore not inline here.
				return ((Flags & ElementFlags.Inline) != 0);
			}

			public bool IsListElement()
			{
				return ((Flags & ElementFlags.List) != 0);
			}

			public bool IsTableElement()
			{
				return ((Flags & ElementFlags.Table) != 0);
			}

			public bool IsFormElement()
			{
				return ((Flags & ElementFlags.Form) != 0);
			}

			public bool IsEmptyElement()
			{
				// Uses the same test as IsEmpty: no allowed child names and no "#text".
				return AllElements.Count == 0;
			}

			/// <summary>
			/// The result is relative to this element. Higher means this element may host the
			/// argument, possibly through wrapper elements. Lower means the argument outranks it
			/// and should be moved up. NonComparable means there is no ranking, and ProofAttributes
			/// treats the child as unsupported.
			/// </summary>
			public enum CompareResult 
			{
				Equal = 0,
				Lower = 1,
				Higher = 2,
				NonComparable = 3
			}

			/// <summary>
			/// A cascade of rules in which the first distinguishing rule decides. Example
			/// p.Compare(div): neither has Html; div is neither paragraph nor inline; Head, Form
			/// and Body match; p has none of the container bits; div has BlockContainer and p is
			/// neither a table part nor a cell, so the result is Lower and a div inside a p is
			/// hoisted.
			/// </summary>
			public CompareResult Compare(Element tag)
			{
				// html outranks everything else, and everything else is below html.
				if ((Flags & ElementFlags.Html) != (tag.Flags & ElementFlags.Html))
				{
					if ((Flags & ElementFlags.Html) > 0)
					{
						return CompareResult.Higher;
					}
					else
					{
						return CompareResult.Lower;
					}
				}
				// Between two paragraph-or-inline elements only Level matters. For example, p (4)
				// against span (10) gives Higher and span against p gives Lower, while h1 against
				// p gives Equal.
				if ((((Flags & ElementFlags.Paragraph) > 0) || ((Flags & ElementFlags.Inline) > 0))
					&& (((tag.Flags & ElementFlags.Paragraph) > 0) || ((tag.Flags & ElementFlags.Inline) > 0)))
				{
					return CompareLevels(tag);
				}
				// A mismatch in the head or form category makes the pair unrankable. For example,
				// meta under a p is reported as NonComparable and then removed as unsupported.
				if (((Flags & ElementFlags.Head) != (tag.Flags & ElementFlags.Head))
					|| ((Flags & ElementFlags.Form) != (tag.Flags & ElementFlags.Form))
					)
				{
					return CompareResult.NonComparable;
				}
				// body outranks every element without the Body bit that got this far.
				if ((Flags & ElementFlags.Body) != (tag.Flags & ElementFlags.Body))
				{
					if ((Flags & ElementFlags.Body) > 0)
					{
						return CompareResult.Higher;
					}
					else
					{
						return CompareResult.Lower;
					}
				}
				// Lists, list items, tables, cells and containers host anything that is not a
				// table part or cell. For example, ul against p gives Higher, and the chain ["li"]
				// then wraps the p.
				if ((((Flags & ElementFlags.List) > 0)
					|| ((Flags & ElementFlags.ListItem) > 0)
					|| ((Flags & ElementFlags.Table) > 0)
					|| ((Flags & ElementFlags.TableCell) > 0)
					|| ((Flags & ElementFlags.BlockContainer) > 0)
					)
					&& (((tag.Flags & ElementFlags.TableStructure) == 0)
					&& ((tag.Flags & ElementFlags.TableCell) == 0)
					))
				{
					return CompareResult.Higher;
				}
				// This is the mirror of the rule above. For example, li under a p gives Lower, so
				// the li is hoisted out of the paragraph.
				if (((tag.Flags & ElementFlags.List) > 0)
					|| ((tag.Flags & ElementFlags.ListItem) > 0)
					|| ((tag.Flags & ElementFlags.Table) > 0)
					|| ((tag.Flags & ElementFlags.TableCell) > 0)
					|| ((tag.Flags & ElementFlags.BlockContainer) > 0)
					)
				{
					if (((Flags & ElementFlags.TableStructure) == 0)
						&& ((Flags & ElementFlags.TableCell) == 0)
						)
					{
						return CompareResult.Lower;
					}
				}
				// Pairs that differ in the Table bit are decided by table structure first, then by
				// whether both or neither are cells (by Level), and otherwise the cell ranks
				// higher.
				if ((Flags & ElementFlags.Table) != (tag.Flags & ElementFlags.Table))
				{
					if ((Flags & ElementFlags.TableStructure) > 0)
					{
						return CompareResult.Higher;
					}
					if ((tag.Flags & ElementFlags.TableStructure) > 0)
					{
						return CompareResult.Lower;
					}
					if ((Flags & ElementFlags.TableCell) == (tag.Flags & ElementFlags.TableCell))
					{
						return CompareLevels(tag);
					}
					if ((Flags & ElementFlags.TableCell) > 0)
					{
						return CompareResult.Higher;
					}
					else
					{
						return CompareResult.Lower;
					}
				}

				// For pairs that differ in the List bit, paragraph and inline elements rank below,
				// and list items rank above plain lists. Elements of the same list-item kind
				// compare by Level.
				if ((Flags & ElementFlags.List) != (tag.Flags & ElementFlags.List))
				{
					if (((Flags & ElementFlags.Paragraph) > 0)
						|| ((Flags & ElementFlags.Inline) > 0)
						)
					{
						return CompareResult.Lower;
					}
					if (((tag.Flags & ElementFlags.Paragraph) > 0)
						|| ((tag.Flags & ElementFlags.Inline) > 0)
						)
					{
						return CompareResult.Higher;
					}
					if ((Flags & ElementFlags.ListItem) == (tag.Flags & ElementFlags.ListItem))
					{
						return CompareLevels(tag);
					}
					if ((Flags & ElementFlags.ListItem) > 0)
					{
						return CompareResult.Higher;
					}
					else
					{
						return CompareResult.Lower;
					}
				}

				// This is the fallback for pairs no rule separated. For example, td (7) against tr
				// (6) gives Lower, so a tr found inside a td is hoisted.
				return CompareLevels(tag);


			}

			CompareResult CompareLevels(Element tag)
			{
				// Example: li (5) against ul (4) fails the equality test, and because 5 >= 4 the
				// result is Lower.
				if (Level == tag.Level)
				{
					return CompareResult.Equal;
				}
				if (Level >= tag.Level)
				{
					return CompareResult.Lower;
				}
				else
				{
					return CompareResult.Higher;
				}
			}

		}
		#endregion

		#endregion

		#region ** fields

		/// <summary>
		/// Maps a CSS property name to its StyleAttribute. Only Styles fills it, so in strict mode
		/// it stays empty.
		/// </summary>
		private Hashtable       _attribs;
		/// <summary>
		/// Maps an element name to its Element. The keys are case-sensitive, and any name missing
		/// from it is removed by CheckNode.
		/// </summary>
		private Hashtable       _elements;
		/// <summary>
		/// Set by DocumentChanged for counted edits, reset by CheckText after loading, and read by
		/// CheckText to report corrections.
		/// </summary>
		private bool            _schemaChanged;
		private XmlValidator	_parser;
		/// <summary>
		/// A scratch document whose first child is the temporary root. Each CheckText call replaces
		/// the root's content.
		/// </summary>
		private XmlDocument		_doc;
		/// <summary>
		/// While true, DocumentChanged ignores events, so loading the input is not counted as a
		/// correction.
		/// </summary>
		private bool			_readOnly;
		/// <summary>
		/// Maps an id value to the element that owns it during one top-level pass. It is rebuilt
		/// whenever CheckNode runs at level 0.
		/// </summary>
		public Hashtable        _ids;
		/// <summary>
		/// The listed order is the child order ProofreadTable enforces, and it also decides which
		/// table parts suppress others.
		/// </summary>
		private readonly string[] _allowedBeforeNonEmptyTable = { "caption", "col", "colgroup", "thead", "tfoot", "tbody", "tr" };

		private EditorSink _sink = new EditorSink();

		internal EditorSink EditorSink
		{
			get { return _sink; }
			set { _sink = value; }
		}
		#endregion

		#region ** constructor
		/// <summary>
		/// The scratch document and its event handlers are set up before Init runs. Init throws
		/// ArgumentException for custom elements that clash with standard or earlier names, or that
		/// have invalid names.
		/// </summary>
		public XHTMLSchema(XmlValidator validator, CustomTagSupport customTags, bool strict)
		{

			_parser = validator;

			_doc = new XmlDocument();
			_doc.PreserveWhitespace = true;
			// With a null resolver, no external resources are fetched while parsing.
			_doc.XmlResolver = null; // i.e. do not process xml base uri

			// Using a temporary root lets fragments with several top-level nodes or bare text be
			// loaded. CheckNode lets this root hold any child.
			XmlElement root = _doc.CreateElement(Const.CustomTags.TempParentElement);
			_doc.AppendChild(root);

			// Every edit the checker makes to the scratch document raises one of these events, and
			// that is how _schemaChanged learns that something was corrected.
			_doc.NodeChanged  += new XmlNodeChangedEventHandler(DocumentChanged);
			_doc.NodeInserted += new XmlNodeChangedEventHandler(DocumentChanged);
			_doc.NodeRemoved  += new XmlNodeChangedEventHandler(DocumentChanged);

			_elements = new Hashtable();
			_attribs = new Hashtable();

			_schemaChanged = false;
			Init(customTags, strict);
		}

		#endregion ** constructor

		private void EnableReadOnly()
		{
			_readOnly = true;
		}

		private void DisableReadOnly()
		{
			_readOnly = false;
		}

		/// <summary>
		/// Returns the temporary root holding the corrected content. The same node is reused by the
		/// next call, whose InnerXml assignment replaces its children. isCorrected is only ever
		/// set, never cleared, so callers can accumulate results over several calls.
		/// </summary>
		public XmlNode CheckText(string xml, ref bool isCorrected, bool processExtra)
		{
			EnableReadOnly();

			// Parsing raises insert events for every node; read-only mode keeps them from counting
			// as corrections and from asking the validator for ids.
			_doc.FirstChild.InnerXml = xml;

			DisableReadOnly();
			// The flag is reset after loading, so only the fixers' edits and CheckNode's edits
			// count from here on.
			_schemaChanged = false;
			if (processExtra)
			{
				// The table fixer runs before the comment fixer, and both edit _doc in place
				// before the schema walk sees it.
				XmlValidator.TableRequiredTagsFixer tableFixer = new XmlValidator.TableRequiredTagsFixer(_doc);
				tableFixer.Execute();

				// The comment fixer is disposed when the using block ends, after its IsCorrected
				// flag has been read.
				using (XmlValidator.CommentTagsFixer commentFixer = new XmlValidator.CommentTagsFixer(_doc, _parser))
				{
					commentFixer.Execute(false);
					isCorrected = isCorrected || tableFixer.IsCorrected || commentFixer.IsCorrected;
				}

			}
			// Edits made here raise document events, which is how _schemaChanged reflects
			// corrections made by the schema walk.
			CheckNode(_doc.FirstChild);
			isCorrected = isCorrected || _schemaChanged;
			return _doc.FirstChild;
		}

		public void CheckNode(XmlNode node)
		{
			// Collects the ancestors that hoisting disturbed. Each round re-checks the outermost
			// of them, and the loop ends with a round that queues nothing.
			List<XmlNode> parentNode = new List<XmlNode>();
			CheckNode(node, 0, parentNode);
			while( parentNode.Count > 0 )
			{
				// Outermost ancestors only, because re-checking an ancestor also re-checks every
				// descendant.
				List<XmlNode> parentNodesToCheckNext = CleanupParents( parentNode );

				parentNode = new List<XmlNode>();

				foreach (XmlNode parentNodeToCheck in parentNodesToCheckNext)
				{
					// Each re-check starts at level 0, so _ids is rebuilt for that subtree before
					// its ids are compared.
					CheckNode(parentNodeToCheck, 0, parentNode);
				}
			}
		}

		public void CheckNode(XmlNode node, int level, List<XmlNode> parentNodesToCheck)
		{
			// Text, comments and other non-element nodes are handled by their parent's pass, not
			// here.
			if ((node == null) || (node.NodeType != XmlNodeType.Element))
			{
				return;
			}

			if (level == 0)
			{
				// Id uniqueness is tracked per top-level pass. The recursive calls from
				// CheckChildNodes use higher levels and share the same table.
				_ids = new Hashtable();
			}

			Element tag = null;
			string tagName = node.Name;

			// The temporary root has no schema entry, so tag stays null for it. Later steps check
			// isTempParentElement before using tag.
			bool isTempParentElement = (tagName == Const.CustomTags.TempParentElement);
			if (!isTempParentElement)
			{
				tag = _elements[tagName] as Element;
				if (tag == null)
				{
					// Tags unknown to the schema are removed.
					XmlNodeHelper.RemoveNode(node);
					return;
				}
			}

			XmlElement element = node as XmlElement;
			bool hasParents = false;
			// Fixes the children and recurses into them. hasParents comes back false when this
			// element's children were hoisted, because the ancestor will be re-checked later.
			this.ProofAttributes(element, tag, isTempParentElement, level, out hasParents, parentNodesToCheck);

			// The attribute passes run only for schema elements whose subtree was kept. They run
			// in this order so that a required id filled in with its default value, for example
			// id="map" on a map, is then renumbered if it is taken, giving "map1".
			if (hasParents && !isTempParentElement)
			{
				ProofreadAttributes(element, tag);
				ProofreadAttributeValues(element, tag);
				ProofreadIDAttribute(element);

            }
		}

		// Get proper element from schema by name
		public XHTMLSchema.Element GetElement(string name)
		{
			// Returns null for names not in the schema, including "#text", "#comment" and names
			// that differ only in case.
			XHTMLSchema.Element proofElement = _elements[name] as XHTMLSchema.Element;
			return proofElement;
		}

		public List<XHTMLSchema.Element> GetElements(ulong flags)
		{
			List<XHTMLSchema.Element> result = new List<XHTMLSchema.Element>();
			// The Hashtable's enumeration order is unspecified, so the result list has no defined
			// order. For example, a mask of Paragraph | Inline returns both paragraph and inline
			// entries.
			foreach (XHTMLSchema.Element element in _elements.Values)
			{
				if ((element.Flags & flags) > 0)
				{
					result.Add(element);
				}
			}
			return result;
		}

		public XHTMLSchema.StyleAttribute GetStyleAttribute(string name)
		{
			// Returns null for properties never registered by Styles, which is every property in
			// strict mode.
			XHTMLSchema.StyleAttribute proofAttribute = _attribs[name] as XHTMLSchema.StyleAttribute;
			return proofAttribute;
		}

		private void ProofreadAttributes(XmlElement element, Element tag)
		{
			// Names are collected first and removed afterwards, because removing attributes while
			// enumerating element.Attributes would change the collection being enumerated.
			List<string> unsupportedAttributes = new List<string>();
			foreach (XmlAttribute attribute in element.Attributes)
			{
				if (NotSupportedAttribute(attribute, tag))
				{
					unsupportedAttributes.Add(attribute.Name);
				}
			}
			foreach (string attrName in unsupportedAttributes)
			{
				element.RemoveAttribute(attrName);
			}
		}

		private bool NotSupportedAttribute(XmlAttribute attribute, Element tag)
		{
			// If tag hasn't such attribute then attribute has invalid name
			if (!tag.Attributes.ContainsKey(attribute.Name))
			{
				return true;
			}

			// If attribute was designed to introduce the main language then
			// attribute with empyt value is invalid
			if ((attribute.Name == "lang") && (attribute.Value == ""))
			{
				return true;
			}
			return false;
		}

		// Corrects enumerated values and sets required and fixed attributes.
		private void ProofreadAttributeValues(XmlElement element, Element tag)
		{
			// Loops over the schema's definitions rather than the element's attributes, so that
			// missing Required ones can be added. Enumerated values are corrected in this order:
			// exact match kept, case-insensitive match lowercased ("Right" becomes "right"),
			// align="middle" becomes "center", valign="center" becomes "middle", a single-choice
			// value is replaced by its Value (nowrap="yes" becomes "nowrap"), and anything else is
			// removed.
			foreach (Attribute attr in tag.Attributes.Values)
			{
				string attrName = attr.Name;
				// Counts only attributes that are present and marked Specified; a missing
				// attribute reads as an empty string.
				bool isSpecified = element.HasAttribute(attrName) && (element.Attributes[attrName] != null) && element.Attributes[attrName].Specified;
				string value = element.GetAttribute(attrName) ?? "";
				if (isSpecified && (attr.AttrType == Attribute.Type.ENUM) && !attr.EnumValues.Contains(value))
				{
					if (attr.EnumValues.Contains(value.ToLowerInvariant()))
					{
						value = value.ToLowerInvariant();
						element.SetAttribute(attrName, value);
					}
					else if ((String.Compare(attrName, "align", true) == 0) && (String.Compare(value, "middle", true) == 0))
					{
						value = "center";
						element.SetAttribute(attrName, value);
					}
					else if ((String.Compare(attrName, "valign", true) == 0) && (String.Compare(value, "center", true) == 0))
					{
						value = "middle";
						element.SetAttribute(attrName, value);
					}
					else if ((attr.EnumValues != null) && (attr.EnumValues.Count == 1) && (value != attr.Value))
					{
						element.SetAttribute(attrName, attr.Value ?? "");
					}
					else
					{
						element.RemoveAttribute(attrName);
						value = "";
					}
				}
				// Recomputed because the enumerated-value branch may have just removed the
				// attribute.
				isSpecified = element.HasAttribute(attrName) && (element.Attributes[attrName] != null) && element.Attributes[attrName].Specified;
				// A missing Required attribute gets its Value, or "" when it has none. For
				// example, img without alt gets alt="", style without type gets type="text/css",
				// and bdo without dir gets dir="ltr". A present Fixed attribute with another value
				// is overwritten, as with xmlns on html.
				if (((attr.Def == Attribute.Default.Required) && !isSpecified)
					|| (isSpecified && (attr.Def == Attribute.Default.Fixed) && (value != attr.Value)))
				{
					element.SetAttribute(attrName, attr.Value ?? "");
				}
			}
		}

		/// <summary>
		/// A duplicate user id gets a numeric suffix. For example, with "x" taken it tries "x1",
		/// then "x2". Ids with the temp prefix ask the validator for a fresh id instead. The new
		/// id is written back whenever it changed (a suffix or a fresh temp id).
		/// </summary>
		private void ProofreadIDAttribute(XmlElement element)
		{
			// GetAttribute returns an empty string for a missing id, which is caught by the
			// emptiness test below.
			string id = element.GetAttribute("id");
			bool hasTempID = (id != null) && (id.StartsWith(Const.IDs.PrefixTempID));
			int num = 1;
			string nextId = id;
			
			if (String.IsNullOrEmpty(id))
				return;

			bool done = false;
			// Now we should be sure that user id comes in sequence.
			// If it's not it will be renumerated. We do not change
			// predefined id's.
			while(!done)
			{
				// An id that is free, or already recorded for this same element, is accepted. For
				// example, with "x" and "x1" recorded for other elements, the loop tries "x1" and
				// then "x2", which it records and writes back.
				XmlElement savedElement = _ids[nextId] as XmlElement;
				done = (savedElement == null) || (savedElement == element);
				if (done)
				{
					_ids[nextId] = element;
					if (nextId != id)
					{
						element.SetAttribute("id", nextId);
					}
				}
				else if (hasTempID)
				{
					// temp ID must be changed in any case cause we do not know
					// what sequence of tempIDs will be in original text
					nextId = this._parser.GetNextID();
				}
				else
				{
					// The suffix is always appended to the original id, so the tries are x1, x2,
					// x3 rather than x11.
					nextId = String.Format("{0}{1}", id, num);
					num++;
				}

			}
		}

		/// <summary>
		/// Fixes the children of one element. It applies the html, body and table fixes, classifies
		/// every child, then makes its edits in a fixed order: replace or remove unsupported
		/// elements, remove queued nodes, wrap children in default-child chains, and hoist
		/// outranking children. After hoisting it queues the parent and stops. After replacements
		/// or wraps it runs again on the same element, because the new children need classifying.
		/// Otherwise it adds required children and recurses into the children.
		/// </summary>
		private void ProofAttributes(XmlElement element, Element tag, bool isTempParentElement, int level, out bool hasParent, List<XmlNode> parentNodesToCheck)
		{

			Hashtable processedChildren = new Hashtable();
			List<XmlNode> nodesToRemove = new List<XmlNode>();
			List<XmlNode> unsupportedElements = new List<XmlNode>();
			List<XmlNode> lowerLevelElements = new List<XmlNode>();
			List<XmlNode> equalLevelElements = new List<XmlNode>();
			Hashtable onceElementsCount = new Hashtable();
			// True when text may sit directly inside the element. The temporary root accepts text,
			// so its text is never moved.
			bool tagIsNotEmpty = ((isTempParentElement) || tag.CanContainText());
			// True when the schema allows no children at all; text inside such an element is still
			// judged by tagIsNotEmpty.
			bool tagIsEmpty = !isTempParentElement && tag.IsEmpty();
            // In Init only html (head, body), head (title) and table (caption, thead, tfoot) list
            // once-only children.
            bool oneElementAllowed = (!isTempParentElement) && (tag.AllowedOnceElements != null) && (tag.AllowedOnceElements.Count > 0);

			// These structural fixes run before classification so that the loop sees the reshaped
			// children. They also run again on each repeat pass for the same element.
			if (element.Name == "html")
			{
				ProofreadHtml(element);
			}
			else if (element.Name == "body")
			{
				ProofreadBody(element);
			}
			else if (element.Name == "table")
			{
				ProofreadTable(element);
			}

			foreach (XmlNode child in element.ChildNodes)
			{
				if (XmlNodeHelper.IsTextNode(child))
				{
					// Text in an element that may not hold text directly is either wrapped through
					// FindChildElementChain or queued for removal. Text for which
					// Common.HasRealText is false is left untouched.
					if (!tagIsNotEmpty)
					{
						bool hasRealText = Common.HasRealText(child.Value);
						string[] chain = null;
                        if (hasRealText)
                        {
                            chain = (!hasRealText) ? null : tag.FindChildElementChain("#text");
                            if (chain != null)
                            {
								string oldValue = child.Value;
                                // Only these four characters are trimmed, so non-breaking spaces
                                // at the ends survive.
                                string newValue = child.Value.Trim(new char[] { '\r', '\n', '\t', ' ' });
                                if (oldValue != newValue)
                                {
                                    child.Value = newValue;
                                }

                                // The text is not wrapped yet. Wrapping happens after all
                                // removals, so the child list being enumerated is not changed
                                // during the loop.
                                processedChildren[child] = chain;
                            }
                            else
                            {
                                nodesToRemove.Add(child);
                            }
                        }
					}

				}
				// For element check the tag name against the schema
				else if(XmlNodeHelper.IsElementNode(child))
				{
					if (tagIsEmpty)
					{
						// Every element child of an empty element is removed, whatever its name.
						nodesToRemove.Add(child);
						continue;
					}
					string childName = child.Name;
					bool countElement = true;
					if (oneElementAllowed && tag.AllowedOnceElements.Contains(childName))
					{
						// The first occurrence is recorded and every later one is removed; for
						// example, a second body under html is dropped. The stored "1" is never
						// read, only the key's presence.
						if (onceElementsCount[childName] != null)
						{
							countElement = false;
						}
						else
						{
							onceElementsCount.Add(childName, "1");
						}
                    }
					if (!countElement)
					{
						nodesToRemove.Add(child);
						continue;
					}

                    // The temporary root accepts every child, and allowed children need nothing
                    // further, so they skip classification.
                    if (!isTempParentElement && !tag.CanContainTag(childName))
                    {
                        Element childTag = _elements[childName] as Element;
                        if (childTag == null)
                        {
                            // Names unknown to the schema go to the replacement step.
                            // GetReplacementForUnsupportedElement renames only li and dd, so these
                            // are removed there.
                            unsupportedElements.Add(child);
                        }
                        else
                        {
                            // A Higher result leads to wrapping or removal. Lower and Equal
                            // children are hoisted, with Lower ones first given a copy of this
                            // element. NonComparable children go to the replacement step.
                            Element.CompareResult result = tag.Compare(childTag);
                            if (result == Element.CompareResult.Higher)
                            {
                                string[] chain = tag.FindChildElementChain(childName);
                                if (chain != null)
                                {
                                    processedChildren[child] = chain;
                                }
                                else
                                {
                                    // No default-child chain reaches this child. For example, an
                                    // li inside a div ends up here, and
                                    // GetReplacementForUnsupportedElement may turn it into a p.
                                    unsupportedElements.Add(child);
                                }
                            }
                            else if (result == Element.CompareResult.Lower)
                            {
                                lowerLevelElements.Add(child);
                            }
                            else if (result == Element.CompareResult.Equal)
                            {
                                equalLevelElements.Add(child);
                            }
                            else
                            {
                                unsupportedElements.Add(child);
                            }
                        }
                    }
				}
			}

			// Replace unsupported elements or remove them
            foreach (XmlNode unsupportedNode in unsupportedElements)
            {
                string newName;
                bool shouldAddContent;
                bool removeAttrs;

                // Example: <div><li>text</li></div> has no chain from div to li, and the li holds
                // no block children, so it is renamed to p, which div allows. An li inside a table
                // cannot become a p there and is removed instead.
                if (!GetReplacementForUnsupportedElement(tag, unsupportedNode, out newName, out shouldAddContent, out removeAttrs))
                {
                    XmlNodeHelper.RemoveNode(unsupportedNode, false);
                    continue;
                }

                // The renamed element gets a U+00A0 no-break space when
                // XmlNodeHelper.NodeHasContent reports none, so the new paragraph is not empty.
                if (shouldAddContent && !XmlNodeHelper.NodeHasContent(unsupportedNode))
                {
                    unsupportedNode.AppendChild(unsupportedNode.OwnerDocument.CreateTextNode(Char.ConvertFromUtf32(160)));
                }

                // GetReplacementForUnsupportedElement sets removeAttrs to false on every path, so
                // the attributes are passed along unchanged.
                XmlNodeHelper.ReplaceNode(unsupportedNode, newName, true, removeAttrs);
            }


			// Now remove unsupported text and elements
			foreach (XmlNode unsupportedNode in nodesToRemove)
			{
				// Removals happen after the replacement loop and before wrapping, so the chains
				// are applied only to nodes that remain.
				XmlNodeHelper.RemoveNode(unsupportedNode, true);
			}

			// Now process elements whose parents can't contained
			foreach (DictionaryEntry entry in processedChildren)
			{
				// Each entry wraps one node in the names of its chain. For example, text under ul
				// is enclosed in a new li. The Hashtable order of these entries is unspecified.
				XmlNodeHelper.EncloseNodeInElements(entry.Key as XmlNode, entry.Value as string[]);
			}

			if ((lowerLevelElements.Count > 0) || (equalLevelElements.Count > 0))
			{
				// The parent is captured before hoisting, because moving children may change what
				// sits around this element.
				XmlNode parent = element.ParentNode;
				foreach (XmlNode hierarchyElement in lowerLevelElements)
				{
					// Lower-ranked children first get a shallow copy of this element pushed inside
					// them, so their content keeps its formatting. For example, <b><p>x</p></b>
					// becomes <p><b>x</b></p> inside b before the p is moved up.
					ApplyParentNode(hierarchyElement);
					XmlNodeHelper.MoveNodeToUpperLevel(hierarchyElement, this._parser);
				}
				foreach (XmlNode hierarchyElement in equalLevelElements)
				{
					XmlNodeHelper.MoveNodeToUpperLevel(hierarchyElement, this._parser);
				}

				// The element's attributes and remaining children are not checked now; the queued
				// parent's re-check in the next round of CheckNode covers them.
				parentNodesToCheck.Add(parent);
				hasParent = false;
				return;
			}
			else if ((unsupportedElements.Count > 0) || (processedChildren.Count > 0))
			{
				// The new wrappers and renamed nodes are fresh children that may need classifying
				// themselves, so the same element is processed again with the same arguments.
				ProofAttributes(element, tag, isTempParentElement, level, out hasParent, parentNodesToCheck);
				return;
			}
			else if (!isTempParentElement)
			{
				// Required children are added only after the child list has settled, so freshly
				// added nodes are not classified away in the same pass.
				ProofreadPredefinedNodesOfElement(element, tag);
			}
			// Children are checked at level + 1, so they share the current _ids table instead of
			// resetting it.
			CheckChildNodes(element, level, parentNodesToCheck);
			hasParent = true;
		}

		void ProofreadPredefinedNodesOfElement(XmlElement element, Element tag)
		{
			// Placeholders are added only when the element has no child nodes at all, so even a
			// whitespace text node prevents them.
			bool hasDefaultChildElement = (tag.Flags & ElementFlags.ChildrenRequired) != 0;
			bool hasTextRequired = (tag.Flags & ElementFlags.TextRequired) != 0;
			if (hasDefaultChildElement || hasTextRequired)
			{
				if (element.ChildNodes.Count == 0)
				{
					if (hasDefaultChildElement)
					{
						XmlNodeHelper.AddChildNode(element, tag.DefaultChildElement, null);
					}
					else if (hasTextRequired)
					{
						// Only title gets a real value; it is requested from the editor sink with
						// "Document Title" passed as the argument. Any other TextRequired element
						// gets "???".
						element.InnerText = (String.Compare(element.Name, "title", true) == 0
							? _sink.GetDocumentTitle("Document Title")
							: "???");
					}
				}
			}

			if ((tag.RequiredElements == null) || (tag.RequiredElements.Count == 0))
			{
				return;
			}
			// Maps each child element name to the last child seen with that name.
			Hashtable containedTags = new Hashtable();
            bool tagIsSelectable = (tag.Flags & ElementFlags.OneTagTypeIsRequired) != 0;
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					containedTags[child.Name] = child;
				}
			}
			XmlNode lastNode = null, node;

            foreach (string requiredChildName in tag.RequiredElements)
			{
				if (containedTags.ContainsKey(requiredChildName))
				{
					node = containedTags[requiredChildName] as XmlNode;
                    // For alternative-kind elements the first required name found fixes the kind.
                    // A recorded child of a later name is removed, so a table holding both tbody
                    // and tr keeps the tbody.
                    if (tagIsSelectable && (lastNode != null) && (node.Name != lastNode.Name))
                    {
                        XmlNodeHelper.RemoveNode(node, true);
                    }
                    else
                    {
                        lastNode = containedTags[requiredChildName] as XmlNode;
                    }
				}
                else if (!tagIsSelectable)
                {
                    // Missing required children are added in RequiredElements order, each after
                    // the previous required child, so html missing its head gets one before its
                    // body.
                    lastNode = XmlNodeHelper.AddChildNode(element, requiredChildName, lastNode);
                }
			}
			// No alternative was present, so the first name is created. An empty table therefore
			// gets a tbody here, and the child checks that follow add tr under it and then td
			// under the tr.
			if (tagIsSelectable && lastNode == null)
			{
				// The new element takes the namespace of the document element, which is the
				// temporary root.
				XmlNode newNode = element.OwnerDocument.CreateElement(tag.RequiredElements[0], element.OwnerDocument.DocumentElement.NamespaceURI);
				element.AppendChild(newNode);
			}
		}

		private void CheckChildNodes(XmlElement element, int level, List<XmlNode> parentNodesToCheck)
		{
			// Iterates a snapshot array because CheckNode may remove, replace or move the children
			// while the loop runs.
			foreach (XmlNode child in XmlNodeHelper.GetChildrenArray(element))
			{
				CheckNode(child, level+1, parentNodesToCheck);
			}
		}

		/// <summary>
		/// Ensures that the html element has head and body elements in the appropriate order.
		/// </summary>
		/// <param name="element"></param>
		private void ProofreadHtml(XmlElement element)
		{
			// A null element is ignored.
			if (element == null)
			{
				return;
			}
			// Any exception during the restructuring is swallowed, leaving the html element in
			// whatever state it had reached.
			try
			{
				XmlNodeList remainingNodes = null;
				XmlDocument ownerDoc = element.OwnerDocument;
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(ownerDoc.NameTable);
				// The xhtml prefix is bound to the element's own namespace, so head and body are
				// found only when they share it.
				nsmgr.AddNamespace("xhtml", element.NamespaceURI);
				XmlElement head = element.SelectSingleNode("xhtml:head", nsmgr) as XmlElement;
				XmlElement body = element.SelectSingleNode("xhtml:body", nsmgr) as XmlElement;

				if (head == null)
				{
					if (body == null)
					{
						head = ownerDoc.CreateElement("head", element.NamespaceURI);
						XmlNode refNode = null;		//cannot prepend node, so let's first empty the insert position
						// XmlNode.InsertAfter with a null reference node inserts at the beginning,
						// which makes head the first child.
						element.InsertAfter(head, refNode);
					}
					else
					{
						// All children before the body element are reassigned to the head element.
						remainingNodes = body.SelectNodes("preceding-sibling::*", nsmgr);
						foreach (XmlNode node in remainingNodes)
						{
							element.RemoveChild(node);
						}
						head = ownerDoc.CreateElement("head", element.NamespaceURI);
						XmlNode refNode = null;		//cannot prepend node, so let's first empty the insert position
						element.InsertAfter(head, refNode);
						foreach (XmlNode node in remainingNodes)
						{
							head.AppendChild(node);
						}
					}
				}
				if (body == null)
				{
					// All following siblings of the head element are reassigned to the body element.
					List<XmlNode> followingSiblings = new List<XmlNode>();
					XmlNode followingSibling = head;

					while (null != followingSibling)
					{
						// Nodes are taken one by one after head, as XmlNodeHelper.GetNextXmlNode
						// returns them, and collected before anything is moved.
						followingSibling = XmlNodeHelper.GetNextXmlNode(followingSibling, null, false);
						if (null != followingSibling)
						{
							followingSiblings.Add(followingSibling);
						}
					}

					foreach (XmlNode node in followingSiblings)
					{
						element.RemoveChild(node);
					}
					body = ownerDoc.CreateElement("body", element.NamespaceURI);
					element.AppendChild(body);
					foreach (XmlNode node in followingSiblings)
					{
						string nodeName = node.Name;
						// Nested html, head and body nodes have already been detached above and
						// are not re-added, so they are dropped.
						if (nodeName == "html" || nodeName == "head" || nodeName == "body")
							continue;

						body.AppendChild(node);
					}
				}
			}
			catch
			{ /*ignore if the head and/or body element are missing*/}
		}

		/// <summary>
		/// Text and inline elements directly in the body are wrapped into paragraphs.
		/// </summary>
		/// <param name="element"></param>
		private void ProofreadBody(XmlElement element)
		{
			// A null element is ignored.
			if (element == null)
			{
				return;
			}
			XmlNode paragraph = null;
            // Consecutive runs of significant text and inline elements share one p, and any other
            // child ends the run. For example, a<b>b</b><div/>c becomes
            // <p>a<b>b</b></p><div/><p>c</p>. Whitespace that the validator calls insignificant,
            // and nodes unknown to the schema, also end a run.
            foreach (XmlNode child in XmlNodeHelper.GetChildrenArray(element))
			{
                bool isParagraphChild = XmlNodeHelper.IsTextNode(child) && !_parser.IsUnsignificantWhiteSpace(child);
                if (!isParagraphChild)
                {
                    Element schemaTag = GetElement(child.Name);
                    if (schemaTag != null)
                    {
                        if (schemaTag.IsInlineLevelElement())
                        {
                            isParagraphChild = true;
                        }
                    }
                }
                if (isParagraphChild)
                {
                    if (paragraph == null)
                    {
						paragraph = element.OwnerDocument.CreateElement("p", element.OwnerDocument.DocumentElement.NamespaceURI);
                        // The paragraph is placed where the run's first child was, and each later
                        // child of the run is appended to it.
                        element.InsertBefore(paragraph, child);
                    }
                    paragraph.AppendChild(child);
                }
                else
                {
                    paragraph = null;
                }
			}
		}

		private void ProofreadTable(XmlElement element)
		{
			// Groups the element children by name, keeping document order within each group.
			Hashtable children = new Hashtable();
			foreach (XmlNode node in element.ChildNodes)
			{
				if (node as XmlElement != null)
				{
					string childName = node.Name;
					if (!children.ContainsKey(childName))
					{
						children[childName] = new List<XmlNode>();
					}
					(children[childName] as List<XmlNode>).Add(node);
				}
			}
			bool isColElement =  false;
			bool isBodyElement = false;
			XmlNode lastElement = null;

			// Order of elements in _allowedBeforeNonEmptyTable is the required order
            foreach (string tagName in this._allowedBeforeNonEmptyTable)
			{
				if (children.ContainsKey(tagName))
				{
					isColElement = isColElement || (tagName == "col");
					isBodyElement = isBodyElement || (tagName == "tbody");
					// Reset for each name, so only second and later nodes of the same once-only
					// name are removed.
					bool prohibitNextElements = false;
					foreach (XmlNode childNode in children[tagName] as List<XmlNode>)
					{
						if ((isColElement && (tagName == "colgroup"))
							|| (isBodyElement && (tagName == "tr"))
							|| prohibitNextElements)
						{
							XmlNodeHelper.RemoveNode(childNode);
							continue;
						}
						if (lastElement != null)
						{
							// An out-of-order node is moved directly after the last node kept,
							// which builds the table's children in the listed order.
							if (!XmlNodeHelper.AreNodesInRightOrder(lastElement, childNode))
							{
								element.InsertAfter(childNode, lastElement);
							}
						}
						if ((tagName == "caption") 
							|| (tagName == "thead")
							|| (tagName == "tfoot"))
						{
							prohibitNextElements = true;
						}
						lastElement = childNode;
					}
				}
			}
		}

		/// <summary>
		/// Keeps each node only when none of its ancestors, as returned by
		/// XmlNodeHelper.GetParents, is also in the list, and drops duplicates. For example, [div,
		/// a p inside that div, div] becomes [div].
		/// </summary>
		private List<XmlNode> CleanupParents( List<XmlNode>  parents )
		{
			List<XmlNode> resultParents = new List<XmlNode>();
			foreach (XmlNode parentNode in parents)
			{
				XmlNode[] grandparents = XmlNodeHelper.GetParents( parentNode, false);
				bool hasParentInList = false;
				foreach (XmlNode grandparent in grandparents)
				{
					if (parents.Contains(grandparent))
					{
						hasParentInList = true;
						break;
					}
				}
				if (!hasParentInList && !resultParents.Contains( parentNode))
				{
					resultParents.Add(parentNode);
				}
			}

			return resultParents;
		}

		internal void ApplyParentNode(XmlNode node)
		{
			// A node without a parent has nothing to copy.
			XmlNode parent = node.ParentNode;
			if (parent == null)
			{
				return;
			}

			// We'll create an empty copy of the parent and apply it to the node.

			XmlNode copyOfParent = parent.CloneNode(false);
			while (copyOfParent.FirstChild != null)
			{
				copyOfParent.RemoveChild(copyOfParent.FirstChild);
			}

			ApplyOneLevelParentNode(copyOfParent, node);
		}

		/// <summary>
		/// A copy of parentOf is inserted into the node, enclosing its content, if the node
		/// can contain it; otherwise the children of the node are processed.
		/// </summary>
		/// <param name="parentOf"></param>
		/// <param name="node"></param>
		private void ApplyOneLevelParentNode(XmlNode parentOf, XmlNode node)
		{
			// Goes down until it reaches nodes that may hold the copy. For example, with <b> and
			// <ul><li>x</li></ul>, ul cannot contain b, so its li is visited, and li can, giving
			// <li><b>x</b></li>.
			Element elem = GetElement(node.Name);
			if (elem != null
				&& elem.CanContainTag(parentOf.Name))
			{
				// The fresh copy is appended last, then the node's earlier children move into it
				// one by one until the copy is the first child.
				XmlNode lastChild = parentOf.CloneNode(false);
				node.AppendChild(lastChild);
				while (node.FirstChild != lastChild)
				{
					lastChild.AppendChild(node.FirstChild);
				}	
				return;
			}
			else
			{
				// Text nodes have no schema entry and no children, so they are passed over.
				foreach (XmlNode child in node.ChildNodes)
				{
					ApplyOneLevelParentNode(parentOf, child);
				}
			}
		}

		#region ** Schema initializer
		/// <summary>
		/// Defines the attributes, then the content-model name lists, registers style properties,
		/// adds the standard elements, and finally adds the custom elements. In strict mode legacy
		/// elements and attributes are left out and the style lists are null, which gives elements
		/// empty AllowedStyleAttributes.
		/// </summary>
		private void Init(CustomTagSupport customTags, bool strict)
		{
			//
			// Attributes
			//
			Attribute attrId = new Attribute("id", 
				Attribute.Type.ID, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrClass = new Attribute("class", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrStyle = new Attribute("style", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrTitle = new Attribute("title", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			// Attrs and Els skip null arguments, because null is neither an Attribute nor a list.
			// That is how the "strict ? null : x" arguments drop an entry in strict mode.
			List<Attribute> attrCore = Attrs(attrId, attrClass, strict ? null : attrStyle, attrTitle);

			Attribute attrLang = new Attribute("lang", 
				Attribute.Type.NMTOKEN, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrLangX = new Attribute("xml:lang", 
				Attribute.Type.NMTOKEN, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrDir  = new Attribute("dir", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"ltr",
				new string[]{"ltr", "rtl"});
			// Same choices as dir, but Required, so a bdo without dir gets dir="ltr" from
			// ProofreadAttributeValues.
			Attribute attrDirRequired  = new Attribute("dir",
				Attribute.Type.ENUM, 
				Attribute.Default.Required, 
				"ltr",
				new string[]{"ltr", "rtl"});
			List<Attribute> attrLanguage = Attrs(attrLang, attrLangX, attrDir);

			Attribute attrOnClick = new Attribute("onclick", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnDblClick = new Attribute("ondblclick", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnMouseDown = new Attribute("onmousedown", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnMouseUp = new Attribute("onmouseup", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnMouseMove = new Attribute("onmousemove", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnMouseOut = new Attribute("onmouseout", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnKeyPress = new Attribute("onkeypress", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnKeyDown = new Attribute("onkeydown", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnKeyUp = new Attribute("onkeyup", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			List<Attribute> attrEvents = Attrs(attrOnClick, attrOnDblClick, attrOnMouseDown, attrOnMouseUp, attrOnMouseMove, attrOnMouseOut, attrOnKeyPress, attrOnKeyDown, attrOnKeyUp);
			// Every custom attribute name becomes an Implied CDATA definition that accepts any
			// value.
			List<Attribute> customAttrList = Attrs(customTags.Attributes);

			// The attribute set shared by most elements; custom attributes become valid on every
			// element that uses it.
			List<Attribute> attrsStandard = Attrs(attrCore, attrLanguage, attrEvents, customAttrList);
			

			Attribute attrAlignJ = new Attribute("align", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"left",
				new string[]{"left", "center", "right", "justify"});
			List<Attribute> attrsAlignJ = Attrs(attrAlignJ);

			Attribute attrAlignIP = new Attribute("align", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"left",
				new string[]{"top", "bottom", "left", "right"});
			List<Attribute> attrsAlignIP = Attrs(attrAlignIP);

			Attribute attrAlignP = new Attribute("align", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"left",
				new string[]{"left", "center", "right"});
			List<Attribute> attrsAlignP = Attrs(attrAlignP);

			Attribute attrAlignHF = new Attribute("align", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"left",
				new string[]{"top", "bottom", "left", "right"});
			List<Attribute> attrsAlignHF = Attrs(attrAlignHF);

			Attribute attrAccessKey = new Attribute("accesskey", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrTabIndex = new Attribute("tabindex", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnFocus = new Attribute("onfocus", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnBlur = new Attribute("onblur", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			List<Attribute> attrAccessibility = Attrs(attrAccessKey, attrTabIndex, attrOnFocus, attrOnBlur);
			Attribute attrOnLoad =  new Attribute("onload", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnUnload =  new Attribute("onunload", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);

			// Fixed, so a present xmlns with any other value is rewritten to
			// Const.Namespaces.XHTML.
			Attribute attrXmlns = new Attribute("xmlns", 
				Attribute.Type.CDATA, 
				Attribute.Default.Fixed, 
				Const.Namespaces.XHTML,
				null);

			Attribute attrHref = new Attribute("href", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrHrefRequired = new Attribute("href", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			Attribute attrHrefLang = new Attribute("hreflang", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrTarget = new Attribute("target", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrScriptLanguage =  new Attribute("language", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAnchorType =  new Attribute("type", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			// Required with a value, so a style element without type gets type="text/css".
			Attribute attrStyleType = new Attribute("type", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				"text/css",
				null);
			// Likewise, a script element without type gets type="text/javascript".
			Attribute attrScriptType = new Attribute("type", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				"text/javascript",
				null);
			Attribute attrRel = new Attribute("rel", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrRev = new Attribute("rev", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrMedia = new Attribute("media", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCharset = new Attribute("charset", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrSrc = new Attribute("src", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrHttpEquiv = new Attribute("http-equiv", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrName = new Attribute("name", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrContent = new Attribute("content", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			Attribute attrScheme = new Attribute("scheme", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrProfile = new Attribute("profile", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrDefer = new Attribute("defer", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				new string[]{"defer"});
			// Fixed to its only choice, so any other xml:space value on style, script or pre is
			// replaced with "preserve".
			Attribute attrXmlSpace = new Attribute("xml:space", 
				Attribute.Type.ENUM, 
				Attribute.Default.Fixed, 
				"preserve",
				new string[]{"preserve"});
			Attribute attrBackground = new Attribute("background", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrBgColor = new Attribute("bgcolor", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrText = new Attribute("text", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrLink = new Attribute("link", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrVLink = new Attribute("vlink", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrALink = new Attribute("alink", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCite =  new Attribute("cite", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrDateTime = new Attribute("datetime", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			// A single choice, so any other shape value is replaced by "rect" through the
			// single-choice rule.
			Attribute attrShape = new Attribute("shape", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"rect",
				new string[]{"rect"});
			Attribute attrCoords = new Attribute("coords", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrDeclare = new Attribute("declare", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrClassId = new Attribute("classid", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCodeBase = new Attribute("codebase", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCode = new Attribute("code", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrObject = new Attribute("object", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrData = new Attribute("data", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCodeType = new Attribute("codetype", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrArchive = new Attribute("archive", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrStandby = new Attribute("standby", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrHeight = new Attribute("height", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrWidth = new Attribute("width", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrUseMap = new Attribute("usemap", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrValue = new Attribute("value", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrValueType = new Attribute("valuetype", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"data",
				new string[]{"data", "ref", "object"});
			Attribute attrType = new Attribute("type", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAlt = new Attribute("alt", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAltRequired = new Attribute("alt", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			Attribute attrSrcRequired = new Attribute("src", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			Attribute attrLongDesc = new Attribute("longdesc", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrFrameBorder = new Attribute("frameborder", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"1",
				new string[]{"0", "1"});
			Attribute attrIsMap = new Attribute("ismap", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrMarginWidth = new Attribute("marginwidth", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrMarginHeight = new Attribute("marginheight", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrScrolling = new Attribute("scrolling", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"auto",
				new string[]{"yes", "no", "auto"});
			Attribute attrCompact = new Attribute("compact", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"compact",
				new string[]{"compact"});
			Attribute attrStart =  new Attribute("start", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrNoShade = new Attribute("noshade", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"noshade",
				new string[]{"noshade"});
			Attribute attrClear = new Attribute("clear", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"none",
				new string[]{"left", "all", "right", "none"});
			Attribute attrColor = new Attribute("color", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrHSpace = new Attribute("hspace",
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrVSpace = new Attribute("vspace", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrPrompt = new Attribute("prompt", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrNoWrap = new Attribute("nowrap", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"nowrap",
				new string[]{"nowrap"});
			Attribute attrNoHref = new Attribute("nohref", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAction = new Attribute("action", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			// Only get and post pass. "POST" is lowercased, and any other value is removed.
			Attribute attrMethod =  new Attribute("method", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"get",
				new string[]{"get", "post"});
			Attribute attrEncType = new Attribute("enctype", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				"application/x-www-form-urlencoded",
				null);
			Attribute attrOnSubmit = new Attribute("onsubmit", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnReset = new Attribute("onreset", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAccept =  new Attribute("accept", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAcceptCharset =  new Attribute("accept-charset", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrFor = new Attribute("for", 
				Attribute.Type.IDREF, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrInputType = new Attribute("type", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"text",
				new string[]{"text", "password", "checkbox", "radio", "submit", "reset", "file", "hidden", "image", "button"});
			Attribute attrChecked = new Attribute("checked", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"checked",
				new string[]{"checked"});
			Attribute attrDisabled = new Attribute("disabled", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"disabled",
				new string[]{"disabled"});
			Attribute attrReadonly = new Attribute("readonly", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"readonly",
				new string[]{"readonly"});
			Attribute attrSize = new Attribute("size", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrMaxLength = new Attribute("maxlength", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrOnSelect = new Attribute("onselect",
				Attribute.Type.CDATA,
				Attribute.Default.Implied,
				null,
				null);
			Attribute attrOnChange = new Attribute("onchange", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			// Cell alignment has no Value. An unrecognized value is therefore removed rather than
			// replaced, while "middle" is still mapped to "center".
			Attribute attrCellAlign =  new Attribute("align", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				null,
				new string[]{"left", "center", "right", "justify", "char"});
			Attribute attrChar = new Attribute("char", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCharOff = new Attribute("charoff", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			List<Attribute> attrsCellAlign = Attrs(attrCellAlign, attrChar, attrCharOff);

			Attribute attrVAlign = new Attribute("valign",
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				null,
				new string[]{"top", "middle", "bottom", "baseline"});
			List<Attribute> attrsVAlign = Attrs(attrVAlign);

			Attribute attrMultiple = new Attribute("multiple", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"multiple",
				new string[]{"multiple"});
			Attribute attrLabelRequired = new Attribute("label", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required,
				null,
				null);
			Attribute attrLabel = new Attribute("label",
				Attribute.Type.CDATA,
				Attribute.Default.Implied,
				null,
				null);
			Attribute attrRows = new Attribute("rows", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			Attribute attrCols = new Attribute("cols", 
				Attribute.Type.CDATA, 
				Attribute.Default.Required, 
				null,
				null);
			Attribute attrButtonType = new Attribute("type", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"submit",
				new string[]{"button", "submit", "reset"});
			Attribute attrSummary = new Attribute("summary", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrBorder = new Attribute("border", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrFrame = new Attribute("frame",
				Attribute.Type.CDATA,
				Attribute.Default.Implied,
				null,
				null);
			Attribute attrRules = new Attribute("rules",
				Attribute.Type.CDATA,
				Attribute.Default.Implied,
				null,
				null);
			Attribute attrCellSpacing = new Attribute("cellspacing", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrCellPadding = new Attribute("cellpadding", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrSelected = new Attribute("selected", 
				Attribute.Type.ENUM, 
				Attribute.Default.Implied, 
				"selected",
				new string[]{"selected"});
			Attribute attrSpan = new Attribute("span",
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				"1",
				null);
			Attribute attrAbbr = new Attribute("abbr", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrAxis = new Attribute("axis", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrHeaders = new Attribute("headers", 
				Attribute.Type.IDREFS, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrScope =  new Attribute("scope", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrRowSpan = new Attribute("rowspan",
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			Attribute attrColSpan =  new Attribute("colspan",
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);
			// A required id with the value "map". A map without id gets id="map", which the id
			// pass then numbers on clashes.
			Attribute attrMapId = new Attribute("id", 
				Attribute.Type.ID, 
				Attribute.Default.Required, 
				"map",
				null);
			Attribute attrFace = new Attribute("face", 
				Attribute.Type.CDATA, 
				Attribute.Default.Implied, 
				null,
				null);

			//
			// ELEMENT definitions
			//
			List<string> incCustomInline = Elems(customTags.Elements, CustomTagSupport.ElementType.Inline);
			// Els flattens its string and list arguments into one new list. The custom inline tag
			// names are included before those tags are registered at the end of Init.
			List<string> incSpecialBaseStrict = Els("span", "br", "bdo", "map", incCustomInline);
			List<string> incSpecialBase = Els("span", "br", "bdo", incCustomInline);

			List<string> incSpecialExtra = Els("object", "applet", "img", "map", "iframe");
			List<string> incSpecial = strict ? Els(incSpecialBaseStrict, "object", "img", "iframe") : Els(incSpecialBase, incSpecialExtra);

			List<string> incFontstyleList2 = Els("big", "small", "font", "basefont");
			List<string> incFontstyleList1 = Els("tt", "i", "b", "u", "s", "strike");
			List<string> incFontstyle = strict ? Els("tt", "i", "b", "big", "small") : Els(incFontstyleList2, incFontstyleList1);

			List<string> incPhraseList2 = Els("sub", "sup");
			List<string> incPhraseList1 = Els("em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym");
			List<string> incPhrase = strict ? Els("em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym", "sub", "sup") : Els(incPhraseList2, incPhraseList1);

			List<string> incFormctrl = Els("input", "select", "textarea", "label", "button");
			List<string> incMiscList = Els("ins", "del", "script");
			List<string> incFontFormList = Els("noscript", incMiscList);
			List<string> incInline = Els(incSpecial, incFontstyle, incPhrase, incFormctrl, "a");

			// The content of text-level elements: character data, inline elements and the
			// miscellaneous group.
			List<string> textModel = Els("#text", incInline, incMiscList);

			List<string> incCustomBlock = Elems(customTags.Elements, CustomTagSupport.ElementType.Block);
			List<string> incCustomContainer = Elems(customTags.Elements, CustomTagSupport.ElementType.Container);
			List<string> incHList = Els("h1", "h2", "h3", "h4", "h5", "h6");
			List<string> incList = strict ? Els("ul", "ol", "dl") : Els("ul", "ol", "dl", "menu", "dir");
			List<string> incBlockText = strict ? Els("pre", "hr", "blockquote", "address") : Els("pre", "hr", "blockquote", "address", "center", "noframes");
			// The block-level names. It has no "#text", so text under a table cell or body is
			// wrapped in the cell's or body's default p.
			List<string> incBlock = strict ? Els("p", incHList, incCustomContainer, "div", incList, incBlockText, "fieldset", "table", incCustomBlock) : Els("p", incHList, incCustomContainer, "div", incList, incBlockText, "fieldset", "table", "isindex", incCustomBlock);

			List<string> incBlockContent = Els(incBlock, "form", incFontFormList);

			// The mixed content model used by div, li, dd, ins, del and iframe: text, blocks,
			// form, inline elements and the miscellaneous group.
			List<string> incFlow = Els("#text", incBlock, "form", incInline, incFontFormList);
			List<string> incAnchorContent = Els("#text", incSpecial, incFontstyle, incPhrase, incFormctrl);
			List<string> incPreContent = strict ? Els("#text", "a", incFontstyle, incSpecialBaseStrict, incMiscList, incFormctrl) : Els("#text", "a", incSpecialBase, incFontstyleList1, incPhraseList1, incFormctrl, incMiscList);
			List<string> incFormContent = strict ? Els(incBlock, incFontFormList) : Els("#text", incBlock, incInline, incFontFormList);
			List<string> incButtonContent = strict ? Els("#text", "p", incHList, incCustomBlock, incCustomContainer, "div", incList, incBlockText, "table", incSpecial, incFontstyle, incPhrase, incFontFormList) : Els("#text", "p", incHList, incCustomBlock, incCustomContainer, "div", incList, incBlockText, "table", "br", "span", "bdo", "object", "applet", "img", "map", incFontstyle, incPhrase, incFontFormList);

			// No trailing StyleType is passed, so these names are registered as StyleType.Any. The
			// later groups extend this list and add their own types to the same StyleAttribute
			// objects.
			List<string> stylesCore = strict ? null : Styles(Const.HTMLStyleAttributes.Background, Const.HTMLStyleAttributes.BackgroundAttachment, Const.HTMLStyleAttributes.BackgroundColor, Const.HTMLStyleAttributes.BackgroundImage, Const.HTMLStyleAttributes.BackgroundPosition, Const.HTMLStyleAttributes.BackgroundPositionX, Const.HTMLStyleAttributes.BackgroundPositionY, Const.HTMLStyleAttributes.BackgroundRepeat, Const.HTMLStyleAttributes.Behavior, Const.HTMLStyleAttributes.Border, Const.HTMLStyleAttributes.BorderBottom, Const.HTMLStyleAttributes.BorderBottomColor, Const.HTMLStyleAttributes.BorderBottomStyle, Const.HTMLStyleAttributes.BorderBottomWidth, Const.HTMLStyleAttributes.BorderColor, Const.HTMLStyleAttributes.BorderLeft, Const.HTMLStyleAttributes.BorderLeftColor, Const.HTMLStyleAttributes.BorderLeftStyle, Const.HTMLStyleAttributes.BorderLeftWidth, Const.HTMLStyleAttributes.BorderRight, Const.HTMLStyleAttributes.BorderRightColor, Const.HTMLStyleAttributes.BorderRightStyle, Const.HTMLStyleAttributes.BorderRightWidth, Const.HTMLStyleAttributes.BorderStyle, Const.HTMLStyleAttributes.BorderTop, Const.HTMLStyleAttributes.BorderTopColor, Const.HTMLStyleAttributes.BorderTopStyle, Const.HTMLStyleAttributes.BorderTopWidth, Const.HTMLStyleAttributes.BorderWidth, Const.HTMLStyleAttributes.Bottom, Const.HTMLStyleAttributes.Clear, Const.HTMLStyleAttributes.Clip, Const.HTMLStyleAttributes.Color, Const.HTMLStyleAttributes.Cursor, Const.HTMLStyleAttributes.Direction, Const.HTMLStyleAttributes.Display, Const.HTMLStyleAttributes.Filter, Const.HTMLStyleAttributes.Font, Const.HTMLStyleAttributes.FontFamily, Const.HTMLStyleAttributes.FontSize, Const.HTMLStyleAttributes.FontStyle, Const.HTMLStyleAttributes.FontVariant, Const.HTMLStyleAttributes.FontWeight, Const.HTMLStyleAttributes.Height, Const.HTMLStyleAttributes.LayoutGrid, Const.HTMLStyleAttributes.LayoutGridMode, Const.HTMLStyleAttributes.Left, Const.HTMLStyleAttributes.LetterSpacing, Const.HTMLStyleAttributes.LineHeight, Const.HTMLStyleAttributes.Margin, Const.HTMLStyleAttributes.MarginBottom, Const.HTMLStyleAttributes.MarginLeft, Const.HTMLStyleAttributes.MarginRight, Const.HTMLStyleAttributes.MarginTop, Const.HTMLStyleAttributes.MaxHeight, Const.HTMLStyleAttributes.MaxWidth, Const.HTMLStyleAttributes.MinHeight, Const.HTMLStyleAttributes.MinWidth, Const.HTMLStyleAttributes.Overflow, Const.HTMLStyleAttributes.OverflowX, Const.HTMLStyleAttributes.OverflowY, Const.HTMLStyleAttributes.Padding, Const.HTMLStyleAttributes.PaddingBottom, Const.HTMLStyleAttributes.PaddingLeft, Const.HTMLStyleAttributes.PaddingRight, Const.HTMLStyleAttributes.PaddingTop, Const.HTMLStyleAttributes.Position, Const.HTMLStyleAttributes.Right, Const.HTMLStyleAttributes.Float, Const.HTMLStyleAttributes.TextAutospace, Const.HTMLStyleAttributes.TextDecoration, Const.HTMLStyleAttributes.TextOverflow, Const.HTMLStyleAttributes.TextTransform, Const.HTMLStyleAttributes.TextUnderlinePosition, Const.HTMLStyleAttributes.Top, Const.HTMLStyleAttributes.UnicodeBidi, Const.HTMLStyleAttributes.Visibility, Const.HTMLStyleAttributes.WhiteSpace, Const.HTMLStyleAttributes.Width, Const.HTMLStyleAttributes.WordSpacing, Const.HTMLStyleAttributes.WordWrap, Const.HTMLStyleAttributes.WritingMode, Const.HTMLStyleAttributes.ZIndex, Const.HTMLStyleAttributes.Zoom);

			// Registers the core names plus two extra properties under StyleType.Character and
			// returns all of them.
			List<string> stylesCharacter = strict ? null : Styles(stylesCore, Const.HTMLStyleAttributes.LayoutFlow, Const.HTMLStyleAttributes.VerticalAlign, StyleType.Character);
			
			List<string> stylesParagraph = strict ? null : Styles(stylesCore, Const.HTMLStyleAttributes.LayoutGridChar, Const.HTMLStyleAttributes.LayoutGridLine, Const.HTMLStyleAttributes.LayoutGridType, Const.HTMLStyleAttributes.LineBreak, Const.HTMLStyleAttributes.PageBreakAfter, Const.HTMLStyleAttributes.PageBreakBefore, Const.HTMLStyleAttributes.TextAlign, Const.HTMLStyleAttributes.TextAlignLast, Const.HTMLStyleAttributes.TextAutospace, Const.HTMLStyleAttributes.TextIndent, Const.HTMLStyleAttributes.TextJustify, Const.HTMLStyleAttributes.TextKashidaSpace, Const.HTMLStyleAttributes.TextOverflow, Const.HTMLStyleAttributes.VerticalAlign, Const.HTMLStyleAttributes.Visibility, Const.HTMLStyleAttributes.WordBreak, StyleType.Paragraph);

			List<string> stylesList = strict ? null : Styles(stylesParagraph, Const.HTMLStyleAttributes.ListStyle, Const.HTMLStyleAttributes.ListStyleImage, Const.HTMLStyleAttributes.ListStylePosition, Const.HTMLStyleAttributes.ListStyleType, StyleType.List);

			// Reuses the paragraph names and only adds StyleType.Table to each registration.
			List<string> stylesTable = strict ? null : Styles(stylesParagraph, StyleType.Table);
			
			//
			// Elements
			//
			AddNewElementInSchema("html", 0, ElementFlags.Html, Els("head", "body"), null, Attrs(attrId, attrXmlns, attrLanguage), "body", Els("head", "body"), null);

			// Through the default child title, head can host text, which then ends up in title.
			AddNewElementInSchema("head", 1, ElementFlags.Head, Els("title"), Els("base", "meta", "link", "style", "script", "object", strict ? null : "isindex"), Attrs(attrLanguage, attrId, attrProfile), "title", Els("title"), null);

			AddNewElementInSchema("title", 2, ElementFlags.Head | ElementFlags.TextRequired, null, Els("#text"), Attrs(attrLanguage, attrId, customAttrList), null, null, null);

			AddNewElementInSchema("base", 2, ElementFlags.Head, null, null, Attrs((strict ? attrHrefRequired : attrHref), attrId, attrTarget, customAttrList), null, null, null);

			AddNewElementInSchema("meta", 2, ElementFlags.Head, null, null, Attrs(attrId, attrHttpEquiv, attrName, attrContent, attrScheme, customAttrList), null, null, null);

			AddNewElementInSchema("link", 2, ElementFlags.Head, null, null, Attrs(attrsStandard, attrCharset, attrHref, attrHrefLang, attrType, attrRel, attrRev, attrMedia, attrTarget, customAttrList), null, null, null);

			AddNewElementInSchema("style", 2, ElementFlags.Head, null, Els("#text"), Attrs(attrLanguage, attrId, attrStyleType, attrMedia, attrTitle, attrXmlSpace, customAttrList), null, null, null);

			AddNewElementInSchema("script", 2, ElementFlags.Head, null, Els("#text"), Attrs(attrId, attrCharset, attrScriptType, attrSrc, attrDefer, attrXmlSpace, strict ? null : attrScriptLanguage, customAttrList), null, null, null);

			AddNewElementInSchema("iframe", 10, ElementFlags.Inline, null, incFlow, Attrs(attrCore, attrLongDesc, attrName, attrSrc, attrFrameBorder, attrMarginWidth, attrMarginHeight, attrScrolling, strict ? null : attrCellAlign, attrHeight, attrWidth), null, null, null);

			AddNewElementInSchema("noframes", 3, ElementFlags.Paragraph, null, incFlow, attrsStandard, null, null, null);

			// Body
			AddNewElementInSchema("body", 1, ElementFlags.Body, null, incBlockContent, strict ? Attrs(attrsStandard, attrOnLoad, attrOnUnload)
													: Attrs(attrsStandard, attrOnLoad, attrOnUnload, attrBackground, attrBgColor, attrText, attrLink, attrVLink, attrALink), 
				"p", null, null);

			AddNewElementInSchema("noscript", 2, ElementFlags.BlockContainer, null, incBlockContent, attrsStandard, "p", null, null);

			AddNewElementInSchema("div", 2, ElementFlags.BlockContainer, null, incFlow, Attrs(attrsStandard, strict ? null : attrsAlignJ), "p", null, stylesParagraph);

			AddNewElementInSchema("p", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			AddNewElementInSchema("h1", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			AddNewElementInSchema("h2", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			AddNewElementInSchema("h3", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			AddNewElementInSchema("h4", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			AddNewElementInSchema("h5", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			AddNewElementInSchema("h6", 4, ElementFlags.Paragraph, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignJ), null, null, stylesParagraph);

			// ul requires li and allows nothing else, so a p inside a ul is wrapped in an li.
			AddNewElementInSchema("ul", 4, ElementFlags.List, Els("li"), null, strict ? attrsStandard : Attrs(attrsStandard, attrType, attrCompact), "li", null, stylesList);

			AddNewElementInSchema("ol", 4, ElementFlags.List, Els("li"), null, strict ? attrsStandard : Attrs(attrsStandard, attrType, attrCompact, attrStart), "li", null, stylesList);

			if (!strict)
			{
				AddNewElementInSchema("menu", 4, ElementFlags.List, Els("li"), null, Attrs(attrsStandard, attrCompact), "li", null, stylesList);

				AddNewElementInSchema("dir", 4, ElementFlags.List, Els("li"), null, Attrs(attrsStandard, attrCompact), "li", null, stylesList);
			}

			// li carries both ListItem and List, which ranks it above plain lists in Compare's
			// list rule.
			AddNewElementInSchema("li", 5, ElementFlags.ListItem | ElementFlags.List, null, incFlow, strict ? attrsStandard : Attrs(attrsStandard, attrType, attrValue), null, null, stylesParagraph);

			// An empty dl gets a dt, because of ChildrenRequired and the default child dt.
			AddNewElementInSchema("dl", 4, ElementFlags.List | ElementFlags.ChildrenRequired, null, Els("dt", "dd"), strict ? attrsStandard : Attrs(attrsStandard, attrCompact), "dt", null, stylesList);

			AddNewElementInSchema("dt", 5, ElementFlags.ListItem | ElementFlags.List, null, textModel, attrsStandard, null, null, stylesParagraph);

			AddNewElementInSchema("dd", 5, ElementFlags.ListItem | ElementFlags.List, null, incFlow, attrsStandard, null, null, stylesParagraph);

			AddNewElementInSchema("address", 4, ElementFlags.Paragraph, null, strict ? textModel : Els("#text", incInline, incMiscList, "p"), attrsStandard, null, null, stylesParagraph);

			AddNewElementInSchema("hr", 4, ElementFlags.Paragraph, null, null, strict ? attrsStandard : Attrs(attrsStandard, attrCellAlign, attrNoShade, attrSize, attrWidth), null, null, stylesParagraph);

			AddNewElementInSchema("pre", 4, ElementFlags.Paragraph, null, incPreContent, Attrs(attrsStandard, attrWidth, attrXmlSpace), null, null, stylesParagraph);

			AddNewElementInSchema("blockquote", 3, ElementFlags.Paragraph, null, incBlockContent, Attrs(attrsStandard, attrCite), "p", null, stylesParagraph);

			if (!strict)
			{
				AddNewElementInSchema("center", 3, ElementFlags.Paragraph, null, incFlow, attrsStandard, "p", null, stylesParagraph);
			}

			AddNewElementInSchema("ins", 10, ElementFlags.Inline, null, incFlow, Attrs(attrsStandard, attrCite, attrDateTime), null, null, stylesCharacter);

			AddNewElementInSchema("del", 10, ElementFlags.Inline, null, incFlow, Attrs(attrsStandard, attrCite, attrDateTime), null, null, stylesCharacter);

			//
			// Text Level
			//
			AddNewElementInSchema("a", 10, ElementFlags.Inline, null, incAnchorContent, Attrs(attrsStandard, attrAccessibility, attrCharset, attrAnchorType, attrName, attrHref, attrHrefLang, attrRel, attrRev, attrShape, attrCoords, attrTarget), null, null, stylesCharacter);

			AddNewElementInSchema("span", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("bdo", 10, ElementFlags.Inline, null, textModel, Attrs(attrCore, attrEvents, attrLang, attrLangX, attrDirRequired), null, null, stylesCharacter);

			AddNewElementInSchema("br", 10, ElementFlags.Inline, null, null, Attrs(attrCore, strict ? null : attrClear), null, null, stylesCharacter);

			AddNewElementInSchema("em", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("strong", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);
			if (!strict)
			{
				AddNewElementInSchema("u", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

				AddNewElementInSchema("s", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

				AddNewElementInSchema("strike", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

				AddNewElementInSchema("basefont", 10, ElementFlags.Inline, null, textModel, Attrs(attrId, attrSize, attrColor, attrFace), null, null, stylesCharacter);

				AddNewElementInSchema("font", 10, ElementFlags.Inline, null, textModel, Attrs(attrCore, attrLanguage, attrSize, attrColor, attrFace), null, null, stylesCharacter);
			}

			AddNewElementInSchema("dfn", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("code", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("samp", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("kbd", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("var", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("cite", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("abbr", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("acronym", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("q", 10, ElementFlags.Inline, null, textModel, Attrs(attrsStandard, attrCite), null, null, stylesCharacter);

			AddNewElementInSchema("sub", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("sup", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("tt", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("i", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("b", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("big", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			AddNewElementInSchema("small", 10, ElementFlags.Inline, null, textModel, attrsStandard, null, null, stylesCharacter);

			//
			// Object
			//
			AddNewElementInSchema("object", 10, ElementFlags.Inline, null, Els("#text", "param", incBlock, "form", incInline, incFontFormList), Attrs(attrsStandard, attrDeclare, attrClassId, attrCodeBase, attrData, attrAnchorType, attrCodeType, attrArchive, attrStandby, attrHeight, attrWidth, attrUseMap, attrName, attrTabIndex, strict ? null : attrCellAlign, strict ? null : attrBorder, strict ? null : attrHSpace, strict ? null : attrVSpace), null, null, stylesCharacter);
			
			AddNewElementInSchema("param", 11, ElementFlags.Inline, null, null, Attrs(attrId, attrName, attrValue, attrValueType, attrType), null, null, null);
			
			if (!strict)
			{
				AddNewElementInSchema("applet", 10, 0, null, Els("#text", "param", incBlock, "form", incInline, incFontFormList), Attrs(attrCore, attrCodeBase, attrArchive, attrCode, attrObject, attrAlt, attrName, attrWidth, attrHeight, attrCellAlign, attrHSpace, attrVSpace), null, null, stylesCharacter);
			}
			AddNewElementInSchema("img", 10, ElementFlags.Inline, null, null, Attrs(attrsStandard, attrSrcRequired, attrAltRequired, strict ? null : attrName, attrLongDesc, attrHeight, attrWidth, attrUseMap, attrIsMap, strict ? null : attrCellAlign, strict ? null : attrBorder, strict ? null : attrHSpace, strict ? null : attrVSpace), null, null, stylesCharacter);

			// map lists style directly, so it keeps a style attribute even in strict mode.
			AddNewElementInSchema("map", 10, ElementFlags.Inline, Els("area"), null, Attrs(attrLanguage, attrEvents, attrMapId, attrClass, attrStyle, attrTitle, attrName), null, null, null);

			AddNewElementInSchema("area", 11, ElementFlags.Inline, null, null, Attrs(attrsStandard, attrAccessibility, attrShape, attrCoords, attrHref, attrNoHref, attrAltRequired, attrTarget), null, null, null);

			//
			// Form
			//
			AddNewElementInSchema("form", 4, ElementFlags.Form, null, incFormContent, Attrs(attrsStandard, attrAction, attrMethod, strict ? null : attrName, attrEncType, attrOnSubmit, attrOnReset, attrAccept, attrAcceptCharset, attrTarget), null, null, stylesCore);

			AddNewElementInSchema("label", 5, ElementFlags.Form, null, textModel, Attrs(attrsStandard, attrFor, attrAccessKey, attrOnFocus, attrOnBlur), null, null, stylesCore);

			AddNewElementInSchema("input", 5, ElementFlags.Form, null, null, Attrs(attrsStandard, attrAccessibility, attrInputType, attrName, attrValue, attrChecked, attrDisabled, attrReadonly, attrSize, attrMaxLength, attrSrc, attrAlt, attrUseMap, attrOnSelect, attrOnChange, attrAccept, strict ? null : attrCellAlign), null, null, stylesCore);

			AddNewElementInSchema("select", 5, ElementFlags.Form | ElementFlags.ChildrenRequired, null, Els("option", "optgroup"), Attrs(attrsStandard, attrName, attrSize, attrMultiple, attrDisabled, attrTabIndex, attrOnFocus, attrOnBlur, attrOnChange), "option", null, stylesCore);

			AddNewElementInSchema("optgroup", 6, ElementFlags.Form, Els("option"), null, Attrs(attrsStandard, attrDisabled, attrLabelRequired), null, null, stylesCore);

			AddNewElementInSchema("option", 7, ElementFlags.Form, null, Els("#text"), Attrs(attrsStandard, attrSelected, attrDisabled, attrLabel, attrValue), null, null, stylesCore);

			AddNewElementInSchema("textarea", 5, ElementFlags.Form, null, Els("#text"), Attrs(attrsStandard, attrAccessibility, attrName, attrRows, attrCols, attrDisabled, attrReadonly, attrOnSelect, attrOnChange), null, null, stylesCore);

			AddNewElementInSchema("fieldset", 4, ElementFlags.Form, null, Els("#text", "legend", incBlock, "form", incInline, incFontFormList), attrsStandard, null, null, stylesCore);

			AddNewElementInSchema("legend", 5, ElementFlags.Form, null, textModel, Attrs(attrsStandard, attrAccessKey, attrsAlignIP), null, null, stylesCore);

			AddNewElementInSchema("button", 5, ElementFlags.Form, null, incButtonContent, Attrs(attrsStandard, attrAccessibility, attrName, attrValue, attrButtonType, attrDisabled), null, null, stylesCore);

			if (!strict)
			{
				AddNewElementInSchema("isindex", 5, ElementFlags.Form, null, null, Attrs(attrCore, attrLanguage, attrPrompt), null, null, stylesCore);
			}
			//
			// TABLE
			//
			AddNewElementInSchema("table", 4, ElementFlags.Table | ElementFlags.OneTagTypeIsRequired, Els("tbody", "tr"), Els("caption", "col", "colgroup", "thead", "tfoot"), Attrs(attrsStandard, attrSummary, attrWidth, attrBorder, attrFrame, attrRules, attrCellSpacing, attrCellPadding, strict ? null : attrsAlignP, strict ? null : attrBgColor), "tr", Els("caption", "thead", "tfoot"), stylesTable);

			AddNewElementInSchema("caption", 5, ElementFlags.TableStructure | ElementFlags.Table, null, textModel, Attrs(attrsStandard, strict ? null : attrsAlignHF), null, null, stylesCore);

			AddNewElementInSchema("thead", 5, ElementFlags.TableStructure | ElementFlags.Table, Els("tr"), null, Attrs(attrsStandard, attrsCellAlign, attrsVAlign), "tr", null, stylesCore);

			AddNewElementInSchema("tfoot", 5, ElementFlags.TableStructure | ElementFlags.Table, Els("tr"), null, Attrs(attrsStandard, attrsCellAlign, attrsVAlign), "tr", null, stylesCore);

			AddNewElementInSchema("tbody", 5, ElementFlags.TableStructure | ElementFlags.Table, Els("tr"), null, Attrs(attrsStandard, attrsCellAlign, attrsVAlign), "tr", null, stylesCore);

			AddNewElementInSchema("colgroup", 5, ElementFlags.TableStructure | ElementFlags.Table, null, Els("col"), Attrs(attrsStandard, attrSpan, attrWidth, attrsCellAlign, attrsVAlign), "col", null, stylesCore);

			AddNewElementInSchema("col", 6, ElementFlags.TableStructure | ElementFlags.Table, null, null, Attrs(attrsStandard, attrSpan, attrWidth, attrsCellAlign, attrsVAlign), null, null, stylesCore);

			// tr creates a td when it is empty and allows only td and th.
			AddNewElementInSchema("tr", 6, ElementFlags.TableStructure | ElementFlags.ChildrenRequired | ElementFlags.Table, null, Els("td", "th"), Attrs(attrsStandard, attrsCellAlign, attrsVAlign, strict ? null : attrBgColor), "td", null, stylesCore);

			// Cells take block content with p as the default child, so inline content and text
			// placed in a cell are wrapped in a p.
			AddNewElementInSchema("th", 7, ElementFlags.TableCell | ElementFlags.Table, null, incBlock, Attrs(attrsStandard, attrAbbr, attrAxis, attrHeaders, attrScope, attrRowSpan, attrColSpan, attrsCellAlign, attrsVAlign, strict ? null : attrNoWrap, strict ? null : attrBgColor, strict ? null : attrWidth, strict ? null : attrHeight), "p", null, stylesCore);

			AddNewElementInSchema("td", 7, ElementFlags.TableCell | ElementFlags.Table, null, incBlock, Attrs(attrsStandard, attrAbbr, attrAxis, attrHeaders, attrScope, attrRowSpan, attrColSpan, attrsCellAlign, attrsVAlign, strict ? null : attrNoWrap, strict ? null : attrBgColor, strict ? null : attrWidth, strict ? null : attrHeight), "p", null, stylesCore);


			// Each custom element is checked in turn: it must not be a standard element, must not
			// already be registered, and must have a valid name. The first failure throws
			// ArgumentException with the offending name.
			foreach (CustomTagSupport.CustomElement element in customTags.Elements)
			{
				// Common.StandardElements is searched with BinarySearch, which expects that list
				// to be sorted.
				if (Common.StandardElements.BinarySearch(element.Name) >= 0)
				{
					throw new ArgumentException(String.Format(StringResources.sExceptionCustomElementExistsAsStansardElement, element.Name));
				}
				if (_elements.Contains(element.Name))
				{
					throw new ArgumentException(String.Format(StringResources.sExceptionCustomElementAlreadyExists, element.Name));
				}
				if (!IsNameValid(element.Name))
				{
					throw new ArgumentException(String.Format(StringResources.sExceptionCustomElementBadName, element.Name));
				}
				List<Attribute> attrList = Attrs(attrsStandard);
				foreach (string customAttrName in element.Attributes.Keys)
				{
					Attribute.Type customAttrType = XHTMLSchema.Attribute.Type.CDATA;
					string[] attrValues = null;
					// A custom attribute with listed choices becomes an enumerated definition and
					// one without choices accepts any text. Both are Implied.
					List<string> choices = (List<string>)element.Attributes[customAttrName];
					if (choices.Count > 0)
					{
						attrValues = new string[choices.Count];
						customAttrType = XHTMLSchema.Attribute.Type.ENUM;
						choices.CopyTo(attrValues);
					}
					Attribute attribute = new Attribute(
						customAttrName,
						customAttrType,
						XHTMLSchema.Attribute.Default.Implied,
						null,
						attrValues);
					attrList.Add(attribute);
				}

				// Block tags become paragraph-level (level 4), inline tags become inline (level
				// 10), and any other type becomes a block container (level 2) with p as its
				// default child.
				if (element.Type == CustomTagSupport.ElementType.Block)
				{
					AddNewElementInSchema(element.Name, 4, ElementFlags.Paragraph, null, textModel, attrList, null, null, stylesParagraph);
				}
				else if (element.Type == CustomTagSupport.ElementType.Inline)
				{
					AddNewElementInSchema(element.Name, 10, ElementFlags.Inline, null, textModel, attrList, null, null, stylesCharacter);
				}
				else
				{
					AddNewElementInSchema(element.Name, 2, ElementFlags.BlockContainer, null, incBlockContent, attrList, "p", null, stylesParagraph);
				}
				(_elements[element.Name] as Element).IsAdHoc = element.IsAdHoc;
			}


		} //  Init	


		private XHTMLSchema.Element AddNewElementInSchema(string name, long level, ulong flags, List<string> requiredElements, List<string> allowedElements, List<Attribute> attributes, string defaultChildElement, List<string> allowedOnceElements, List<string> allowedStyleAttributes)
		{
			// Hashtable.Add throws ArgumentException when the name is already registered.
			XHTMLSchema.Element element = new Element(this, name, level, flags, requiredElements, allowedElements, attributes, defaultChildElement, allowedOnceElements, allowedStyleAttributes);
			_elements.Add(name, element);
			return element;
		}

		private List<string> Els(params object[] args)
		{
			// Strings and string lists are flattened in order; nulls and other objects are
			// dropped.
			return Elems(args);
		}

		// Collects style attribute names and registers them for the style type given as the last argument.
		private List<string> Styles(params object[] args)
		{
			// The StyleType argument is neither a string nor a list, so Elems skips it. Example:
			// Styles(stylesCore, a, b, StyleType.Character) returns the core names plus a and b,
			// and registers or extends each of them with Character.
			List<string> buffer = Elems(args);
			StyleType type = (args.Length != 0 && args[args.Length - 1] is StyleType) ? (StyleType)args[args.Length - 1] : StyleType.Any;
			foreach (string name in buffer)
			{
				if (!_attribs.ContainsKey(name))
				{
					_attribs.Add(name, new XHTMLSchema.StyleAttribute(name, type));
				}
				else
				{
					(_attribs[name] as XHTMLSchema.StyleAttribute).AddType(type);
				}
			}
			return buffer;
		}

		private List<string> Elems(List<CustomTagSupport.CustomElement> customElementsOfType, CustomTagSupport.ElementType type)
		{
			// Keeps declaration order and returns only names of the requested type; the result may
			// be empty.
			List<string> customElements = new List<string>();
			foreach (CustomTagSupport.CustomElement element in customElementsOfType)
			{
				if (element.Type == type)
				{
					customElements.Add(element.Name);
				}
			}
			return customElements;
		}

		private List<string> Elems(object[] args)
		{
			// Nulls and values of other types, such as a trailing StyleType, are ignored.
			List<string> buffer = new List<string>();
			foreach (object arg in args)
			{
				if (arg is string)
				{
					buffer.Add(arg as string);
				}
				else if (arg is List<string>)
				{
					buffer.AddRange(arg as List<string>);
				}
			}
			return buffer;
		}

		private List<Attribute> Attrs(List<string> args)
		{
			// Turns each custom attribute name into an Implied CDATA definition with no value and
			// no choices.
			List<Attribute> buffer = new List<Attribute>();
			foreach (string arg in args)
			{
				Attribute attribute = new Attribute(
					arg,
					XHTMLSchema.Attribute.Type.CDATA,
					XHTMLSchema.Attribute.Default.Implied,
					null,
					null);
				buffer.Add(attribute);
			}
			return buffer;
		}

		private List<Attribute> Attrs(params object[] args)
		{
			// Keeps single definitions and flattens lists in order. Nulls from strict-mode
			// arguments are dropped.
			List<Attribute> buffer = new List<Attribute>();
			foreach (object arg in args)
			{
				if (arg is Attribute)
				{
					buffer.Add(arg as Attribute);
				}
				else if (arg is List<Attribute>)
				{
					buffer.AddRange(arg as List<Attribute>);
				}
			}
			return buffer;
		}

		#endregion //  schema Init

		// Set DOM document changes flag. 
		private void DocumentChanged(object obj, XmlNodeChangedEventArgs e)
		{
			// Events raised while the input is being loaded are ignored entirely, including the id
			// request below.
			if (_readOnly)
			{
				return; 
			}
			// Three kinds of edit do not count as corrections: inserting an attribute whose value
			// equals its name ignoring case (checked="checked"), changing the text inside such an
			// attribute, and removing a whitespace node. Every other event sets _schemaChanged.
			if (!((e.Node.NodeType == XmlNodeType.Attribute) 
				&& (e.Action == XmlNodeChangedAction.Insert) 
				&& (String.Compare(e.Node.Name, e.Node.Value, true) == 0)))
			{
				if (!((e.Node.NodeType == XmlNodeType.Text) 
					&& (e.Action == XmlNodeChangedAction.Change)
					&& (e.NewParent != null)
					&& (e.NewParent.NodeType == XmlNodeType.Attribute)
					&& (String.Compare(e.NewParent.Name, e.Node.Value, true) == 0)))
				{
					if (!((e.Node.NodeType == XmlNodeType.Whitespace) 
						&& (e.Action == XmlNodeChangedAction.Remove)))
					{
						_schemaChanged = true;
					}
				}
			}
			// Each element inserted while checking, such as a wrapper, a new paragraph or a
			// required child, is passed to the validator's CreateID.
			if (e.Node.NodeType == XmlNodeType.Element && e.Action == XmlNodeChangedAction.Insert)
			{
				this._parser.CreateID(e.Node as XmlElement, null);
			}
		}

		// Finds a replacement for an element the parent can't contain:
		// list items without block children become paragraphs.
		private bool GetReplacementForUnsupportedElement(Element parentSchemaNode, XmlNode unsupportedNode, out string newName, out bool addContent, out bool removeAttributes)
		{
			// Only li and dd can be renamed. An li or dd is renamed to p when none of its children
			// is a known non-inline element; text and unknown names do not count as blocks.
			// Everything else returns false and is removed by the caller.
			newName = null;
			addContent = false;
			removeAttributes = false;

			string unsupportedName = unsupportedNode.Name;
			if (unsupportedName == "li"
				|| unsupportedName == "dd")
			{
				bool hasNoChildBlocks = true;
				removeAttributes = false;
				foreach (XmlNode child in unsupportedNode)
				{
					if (!XmlNodeHelper.IsTextNode(child))
					{
						Element element = this.GetElement(child.Name);
						if(element != null && !element.IsInlineLevelElement())
						{
							hasNoChildBlocks = false;
							break;
						}
					}
				}
				if (hasNoChildBlocks)
				{
					newName = "p";
					addContent = true;
				}
			}

			// The rename applies only when the parent may hold a p. For example, div may, while
			// table and ul may not, so an li under them is removed.
			return newName != null && parentSchemaNode.CanContainTag(newName);
		}

		#region ** name validation
		private bool IsNameValid(string name)
		{
			// The first character must be a letter or underscore. With && binding tighter than ||,
			// this reads: null, empty, or a first character that is neither.
			if (	(name == null)
					|| (name.Length == 0)
					|| (!char.IsLetter(name[0]))
					&& (name[0] != '_')
					)
			{
				return false;
			}
			// The later characters may be letters, digits, underscores or hyphens. For example,
			// "my-tag" and "_x1" pass, while "2tag", "a.b" and "ns:tag" fail.
			for (int i = 1; i < name.Length; i++)
			{
				if (!char.IsLetterOrDigit(name[i])
					&& (name[i] != '_')
					&& (name[i] != '-'))
				{
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
