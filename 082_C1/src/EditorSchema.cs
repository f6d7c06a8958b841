/*
 * Holds an HTML element schema and uses it to repair XHTML fragments loaded into a private
 * XmlDocument. DefineSchema fills a table from element name to TagDefinition (allowed children,
 * attribute definitions, flag bits, priority, wrapper name) and a table of style names, with a
 * strict mode and custom elements taken from settings. CleanFragment loads markup under a
 * container root, can run table and change fixes, then calls CleanTree. CleanTree walks the
 * elements: CleanChildren sorts each child into wrap, unwrap, move-out or invalid groups, applies
 * them, and restarts on the parent or the same element until nothing changes; only then are
 * attributes filtered and normalized and ids made unique. OnDocumentChanged watches the document
 * and sets the modified flag that CleanFragment reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using C1.Win.Xhtml;
using System.Diagnostics.CodeAnalysis;

#region InternalEditing

/// <summary>
/// One instance owns its scratch document and both schema tables, and the cleaning methods share
/// UsedIds and modified through fields, so each cleaning call works on state that the previous
/// steps left behind.
/// </summary>
internal class EditorSchema
{
	/// <summary>
	/// Order in which SortTableChildren lays out table children; elements whose names are not
	/// listed here are not moved.
	/// </summary>
	private readonly string[] tableChildOrder = new string[]{"caption", "col", "colgroup", "thead", "tfoot", "tbody", "tr"};

	/// <summary>
	/// Bit values OR-ed into TagDefinition.Flags. Several methods test the raw numbers instead of
	/// these names (0x0004 is Block, 0x1000 ListContainer, 0x4000 Container, 0x8000 Form), so
	/// changing a value here does not change those tests.
	/// </summary>
	internal class ElementFlags
	{
		public const ulong Inline = 0x0001;
		public const ulong Block = 0x0004;
		public const ulong Special = 0x0008;
		public const ulong Structural = 0x0010;
		public const ulong Embedded = 0x0020;
		public const ulong Heading = 0x0040;
		public const ulong Paragraph = 0x0080;
		public const ulong Table = 0x0200;
		public const ulong Definition = 0x0400;
		public const ulong Option = 0x0800;
		public const ulong ListContainer = 0x1000;
		public const ulong Phrase = 0x2000;
		public const ulong Container = 0x4000;
		public const ulong Form = 0x8000;
		public const ulong Head = 0x010000;
		public const ulong Body = 0x020000;
	}

	/// <summary>
	/// One attribute that a tag accepts: its kind, whether it is optional, required or fixed, its
	/// default value, and for the enumerated kind the exact list of allowed values.
	/// </summary>
	internal class AttributeDefinition
	{
		public enum AttributeKind
		{
			Plain = 0,
			Id = 1,
			IdRef = 2,
			IdRefs = 3,
			Language = 4,
			Enumerated = 5
		}

		/// <summary>
		/// Required makes NormalizeAttributeValues add a missing attribute; Fixed makes both
		/// NormalizeAttributeValues and IsValueAllowed hold the value to DefaultValue.
		/// </summary>
		public enum AttributeMode
		{
			Optional = 0,
			Required = 1,
			Fixed = 2
		}

		public string AttributeName;
		public AttributeKind Kind;
		public AttributeMode Mode;
		public string DefaultValue;
		/// <summary>
		/// Never null: it is empty when the constructor gets null. Matching against it is
		/// case-sensitive, which is why NormalizeAttributeValues retries with the lower-cased
		/// value.
		/// </summary>
		public List<string> AllowedValues;

		/// <summary>
		/// allowedValues is copied into a new list, so later changes to the array passed in do not
		/// reach the definition.
		/// </summary>
		public AttributeDefinition(string name, AttributeKind kind, AttributeMode mode, string defaultValue, string[] allowedValues)
		{
			this.AttributeName = name;
			this.Kind = kind;
			this.Mode = mode;
			this.DefaultValue = defaultValue;
			if (allowedValues != null)
				this.AllowedValues = new List<string>(allowedValues);
			else
				this.AllowedValues = new List<string>();
		}

		/// <summary>
		/// Only the Enumerated kind and the Fixed mode restrict values; every other combination
		/// accepts anything, including null. Example: an enumerated dir with the values ltr and rtl
		/// rejects LTR, because List.Contains compares strings exactly.
		/// </summary>
		public bool IsValueAllowed(string value)
		{
			if (this.Kind == AttributeKind.Enumerated && !this.AllowedValues.Contains(value))
				return false;
			if (this.Mode == AttributeMode.Fixed && this.DefaultValue != value)
				return false;
			return true;
		}
	}


	/// <summary>
	/// Records one style property name together with every StyleType under which RegisterStyleNames
	/// registered it; GetStyleSet returns these by name.
	/// </summary>
	internal class AttributeRule
	{
		public string Name;
		/// <summary>
		/// Starts with the type from the first registration; AddStyleType adds the types from later
		/// registrations.
		/// </summary>
		public List<StyleType> StyleTypes;

		public AttributeRule(string name, StyleType styleType)
		{
			this.Name = name;
			this.StyleTypes = new List<StyleType>();
			this.StyleTypes.Add(styleType);
		}

		/// <summary>
		/// Keeps the list free of duplicates, because RegisterStyleNames registers the same name
		/// again for each later style group that includes it.
		/// </summary>
		public void AddStyleType(StyleType styleType)
		{
			if (!this.StyleTypes.Contains(styleType))
				this.StyleTypes.Add(styleType);
		}

		/// <summary>
		/// StyleType.Any matches every rule. Any other type matches only when a stored type shares
		/// at least one bit with it, so the types are treated as flags.
		/// </summary>
		public bool MatchesStyle(StyleType styleType)
		{
			if (styleType == StyleType.Any)
				return true;
			foreach(StyleType type in this.StyleTypes)
				if ((type & styleType) > 0)
					return true;
			return false;
		}
	}


	/// <summary>
	/// Schema entry for one element name. The schema field lets GetWrapperPath follow ParentName
	/// through the owning schema's tag table.
	/// </summary>
	internal class TagDefinition
	{
		/// <summary>
		/// The result of CompareRuleOrder as CleanChildren reads it: After means the child may be
		/// wrapped down into the parent through GetWrapperPath, Before means it is moved out with
		/// WrapInParentCopy and DomHelper.s, Same means it goes to DomHelper.s alone, and Unrelated
		/// marks the child invalid.
		/// </summary>
		public enum ElementRelation
		{
			Same = 0,
			Before = 1,
			After = 2,
			Unrelated = 3
		}

		public string Name;
		/// <summary>
		/// Read only by ComparePriority: a larger value than the other tag gives Before, a smaller
		/// one gives After. The built-in values run from 0 for html to 11 for param and area.
		/// </summary>
		public long Priority;
		/// <summary>
		/// A combination of ElementFlags bits. Some tags are given decimal sums, for example
		/// 131080, which is 0x20008.
		/// </summary>
		public ulong Flags;
		public List<string> RequiredChildren;
		public List<string> OptionalChildren;
		/// <summary>
		/// The union of the optional and required children. The constructor sorts it because
		/// AllowsChild and AllowsText use BinarySearch, which needs a sorted list. It may hold the
		/// pseudo name #text.
		/// </summary>
		public List<string> AllowedChildren;
		/// <summary>
		/// Child names of which CleanChildren keeps only the first under one parent, for example
		/// caption, thead and tfoot under table.
		/// </summary>
		public List<string> OncePerParent;
		/// <summary>
		/// Style property names that AllowsAttributeValue accepts inside a style attribute; this is
		/// an empty list, not null, when none were given.
		/// </summary>
		public List<string> AllowedStyles;
		/// <summary>
		/// Maps an attribute name to its AttributeDefinition; RemoveInvalidAttributes removes any
		/// attribute whose name is missing here.
		/// </summary>
		public Hashtable Attributes;
		/// <summary>
		/// Name of the element used as a wrapper when a child is not allowed directly: body uses p,
		/// ul uses li, table uses tr. AddRequiredChildren also passes it to DomHelper.ao for tags
		/// that have the 0x0800 bit.
		/// </summary>
		public string ParentName;
		/// <summary>
		/// Set after AddTag for custom elements, from CustomElementDef.IsNew.
		/// </summary>
		public bool IsCustom;
		private EditorSchema schema;

		/// <summary>
		/// Copies the child and style lists, so the shared lists that DefineSchema builds and
		/// reuses across tags cannot change this tag later. attributes must not be null. When two
		/// definitions share a name, the later one replaces the earlier in the Attributes table.
		/// </summary>
		public TagDefinition(EditorSchema schema, string name, long priority, ulong flags, List<string> requiredChildren, List<string> optionalChildren, List<AttributeDefinition> attributes, string parentName, List<string> oncePerParent, List<string> allowedStyles)
		{
			this.Name = name;
			this.Priority = priority;
			this.Flags = flags;
			this.schema = schema;
			// RequiredChildren and OptionalChildren stay null when not given, which is why
			// AddRequiredChildren checks for null before it reads the count.
			if (requiredChildren != null)
				this.RequiredChildren = new List<string>(requiredChildren);
			else
				this.RequiredChildren = null;
			if (optionalChildren != null)
				this.OptionalChildren = new List<string>(optionalChildren);
			else
				this.OptionalChildren = null;
			if (oncePerParent != null)
				this.OncePerParent = new List<string>(oncePerParent);
			else
				this.OncePerParent = null;
			if (allowedStyles != null)
				this.AllowedStyles = new List<string>(allowedStyles);
			else
				this.AllowedStyles = new List<string>();
			this.Attributes = new Hashtable();
			foreach(AttributeDefinition attribute in attributes)
				Attributes[attribute.AttributeName] = attribute;
			this.AllowedChildren = new List<string>();
			if (this.OptionalChildren != null)
				this.AllowedChildren.AddRange(this.OptionalChildren);
			if (this.RequiredChildren != null)
				this.AllowedChildren.AddRange(this.RequiredChildren);
			this.AllowedChildren.Sort();
			this.ParentName = parentName;
		}

		/// <summary>
		/// Decides how this tag relates to a child tag it does not allow directly. It tests flag
		/// bits in a fixed order; the first test that applies decides, and later ties fall back to
		/// ComparePriority. Example: this is p (0x04, priority 4) and the child is div (0x4000,
		/// priority 2). The heading, paragraph, form and table bits are equal and p has none of the
		/// bits in the group test, but div has 0x4000 while p has neither 0x020000 nor 0x0020, so
		/// the result is Before.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Complexity for logic, no need for refactoring.")]
		public ElementRelation CompareRuleOrder(TagDefinition other)
		{
			// When only one side has the 0x0040 bit, the result is After if that side is this tag
			// and Before if it is the other.
			if ((this.Flags & ElementFlags.Heading) != (other.Flags & ElementFlags.Heading))
			{
				if ((this.Flags & ElementFlags.Heading) > 0)
					return ElementRelation.After;
				else
					return ElementRelation.Before;
			}
			// When both tags have the block bit (0x0004) or the inline bit (0x0001), only priority
			// decides. Example: span (inline, 10) against p (block, 4) gives Before, because 10 >
			// 4. If just one side has these bits, the checks go on.
			if ((this.Flags & 0x0004) > 0 || (this.Flags & 0x0001) > 0)
			{
				if ((other.Flags & 0x0004) > 0 || (other.Flags & 0x0001) > 0)
					return ComparePriority(other);
			}
			// Different 0x0080 or 0x8000 bits end the comparison with Unrelated, which
			// CleanChildren treats as invalid.
			if ((this.Flags & ElementFlags.Paragraph) != (other.Flags & ElementFlags.Paragraph) || (this.Flags & ElementFlags.Form) != (other.Flags & ElementFlags.Form))
			{
				return ElementRelation.Unrelated;
			}
			// A difference in the 0x0200 bit comes next, with the same rule as the heading test:
			// After if this tag has the bit, Before otherwise.
			if ((this.Flags & ElementFlags.Table) != (other.Flags & 0x0200))
			{
				if ((this.Flags & ElementFlags.Table) > 0)
					return ElementRelation.After;
				else
					return ElementRelation.Before;
			}
			// If this tag has the list-container, phrase, special, embedded or container bit, a
			// child with neither 0x020000 nor 0x0020 is After. Example: ul (0x1000) against p
			// gives After, and GetWrapperPath then finds the path li.
			if ((this.Flags & ElementFlags.ListContainer) > 0 || (this.Flags & ElementFlags.Phrase) > 0  || (this.Flags & ElementFlags.Special) > 0 || (this.Flags & ElementFlags.Embedded) > 0  || (this.Flags & ElementFlags.Container) > 0)
			{
				if ((other.Flags & ElementFlags.Body) == 0 && (other.Flags & ElementFlags.Embedded) == 0)
					return ElementRelation.After;
			}
			// The previous test with the two sides swapped, giving Before.
			if ((other.Flags & ElementFlags.ListContainer) > 0 || (other.Flags & ElementFlags.Phrase) > 0  || (other.Flags & ElementFlags.Special) > 0 || (other.Flags & ElementFlags.Embedded) > 0  || (other.Flags & ElementFlags.Container) > 0)
			{
				if ((this.Flags & ElementFlags.Body) == 0 && (this.Flags & ElementFlags.Embedded) == 0)
					return ElementRelation.Before;
			}
			// A difference in the special bit is settled by the 0x020000 bit first, then by the
			// embedded bit 0x0020; equal embedded bits fall back to priority.
			if ((this.Flags & ElementFlags.Special) != (other.Flags & ElementFlags.Special))
			{
				if ((this.Flags & ElementFlags.Body) > 0)
					return ElementRelation.After;
				if ((other.Flags & ElementFlags.Body) > 0)
					return ElementRelation.Before;
				if ((this.Flags & ElementFlags.Embedded) == (other.Flags & ElementFlags.Embedded))
					return this.ComparePriority(other);
				if ((this.Flags & ElementFlags.Embedded) > 0)
					return ElementRelation.After;
				else
					return ElementRelation.Before;
			}
			// A difference in the list-container bit is settled by the block or inline bits first,
			// then by the phrase bit; equal phrase bits fall back to priority.
			if ((this.Flags & ElementFlags.ListContainer) != (other.Flags & ElementFlags.ListContainer))
			{
				if ((this.Flags & ElementFlags.Block) > 0 || (this.Flags & ElementFlags.Inline) > 0)
					return ElementRelation.Before;
				if ((other.Flags & ElementFlags.Block) > 0 || (other.Flags & ElementFlags.Inline) > 0)
					return ElementRelation.After;
				if ((this.Flags & ElementFlags.Phrase) == (other.Flags & ElementFlags.Phrase))
					return this.ComparePriority(other);
				if ((this.Flags & ElementFlags.Phrase) > 0)
					return ElementRelation.After;
				else
					return ElementRelation.Before;
			}
			return this.ComparePriority(other);
		}

		/// <summary>
		/// Higher priority on this tag gives Before, lower gives After, and equal gives Same.
		/// Example: p against h1, both 4, gives Same, so an h1 inside a p goes to the Same group in
		/// CleanChildren.
		/// </summary>
		private ElementRelation ComparePriority(TagDefinition other)
		{
			if (this.Priority == other.Priority)
				return ElementRelation.Same;
			else if (this.Priority > other.Priority)
				return ElementRelation.Before;
			else
				return ElementRelation.After;
		}

		/// <summary>
		/// Returns the element names, outermost first, that childName must be wrapped in to fit
		/// under this tag. The result is an empty array when the child is allowed directly;
		/// otherwise it is ParentName followed by that parent's own path, or null once a tag
		/// without ParentName is reached. Example: table given #text tries tr, then td, then p,
		/// which allows #text, so the path is tr, td, p.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity for logic, no need for refactoring.")]
		public string[] GetWrapperPath(string childName)
		{
			if ((childName == "#text" && this.AllowsText()) ||
				this.AllowsChild(childName))
				return new string[0];
			if (this.ParentName == null)
				return null;
			// Looks up the wrapper's own rule in the schema. The recursion ends at a tag that
			// allows the name or at a rule whose ParentName is null.
			TagDefinition parent = (TagDefinition)this.schema.tags[this.ParentName];
			List<string> path = new List<string>();
			path.Add(this.ParentName);
			string[] rest = parent.GetWrapperPath(childName);
			if (rest != null)
			{
				path.AddRange(rest);
				return path.ToArray();
			}
			else
				return null;
		}

		/// <summary>
		/// True for tags defined with neither required nor optional children, such as br, img and
		/// hr; CleanChildren then unwraps every element child of such a tag.
		/// </summary>
		public bool AllowsNoChildren()
		{
			return this.AllowedChildren.Count == 0;
		}

		/// <summary>
		/// A binary search over AllowedChildren. It gives correct answers only because the
		/// constructor sorted the list with the same default string comparer.
		/// </summary>
		public bool AllowsChild(string childName)
		{
			return this.AllowedChildren.BinarySearch(childName) >= 0;
		}

		public bool AllowsText()
		{
			return this.AllowedChildren.BinarySearch("#text") >= 0;
		}

		/// <summary>
		/// Returns false for an undefined attribute or for a value that IsValueAllowed rejects. A
		/// non-empty style value is parsed into KeyValueSettings, and the result is true as soon as
		/// one property name, lower-cased, is in AllowedStyles. So a single listed property accepts
		/// the whole value, while a style on a tag with no allowed styles is rejected unless it is
		/// empty.
		/// </summary>
		public bool AllowsAttributeValue(string attributeName, string value)
		{
			AttributeDefinition attribute = (AttributeDefinition)this.Attributes[attributeName];
			if (attribute == null)
				return false;
			if (!attribute.IsValueAllowed(value))
				return false;
			if (attributeName == "style" && !string.IsNullOrEmpty(value))
			{
				KeyValueSettings styles = new KeyValueSettings(value);
				foreach (string property in styles.Keys)
				{
					if (AllowedStyles.Contains(property.ToLowerInvariant()))
						return true;
				}
				return false;
			}
			return true;
		}

		public bool IsBlock()
		{
			return (this.Flags & ElementFlags.Block) != 0;
		}

		/// <summary>
		/// True when any of these bits is set: 0x0004 Block, 0x1000 ListContainer, 0x0040 Heading,
		/// 0x0080 Paragraph, 0x0200 Table, 0x0008 Special or 0x4000 Container.
		/// </summary>
		public bool IsBlockLike()
		{
			return (this.Flags & 0x0004) > 0 ||
				(this.Flags & 0x1000) > 0 ||
				(this.Flags & 0x0040) > 0 ||
				(this.Flags & 0x0080) > 0 ||
				(this.Flags & 0x0200) > 0 ||
				(this.Flags & 0x0008) > 0 ||
				(this.Flags & 0x4000) != 0;
		}

		/// <summary>
		/// Tests the raw 0x4000 bit, ElementFlags.Container.
		/// </summary>
		public bool IsFlowContainer()
		{
			return (this.Flags & 0x4000) != 0;
		}

		public bool IsInline()
		{
			return (this.Flags & 0x0001) != 0;
		}

		/// <summary>
		/// Tests the raw 0x1000 bit, ElementFlags.ListContainer; li and dt also have it.
		/// </summary>
		public bool IsListContainer()
		{
			return (this.Flags & 0x1000) != 0;
		}

		public bool IsSpecialBlock()
		{
			return (this.Flags & ElementFlags.Special) != 0;
		}

		/// <summary>
		/// Tests the raw 0x8000 bit, ElementFlags.Form, which the form tags, table-free form
		/// content and fieldset carry.
		/// </summary>
		public bool IsFormControl()
		{
			return (this.Flags & 0x8000) != 0;
		}

		/// <summary>
		/// The same test as AllowsNoChildren.
		/// </summary>
		public bool HasNoAllowedChildren()
		{
			return this.AllowedChildren.Count == 0;
		}
	}

	/// <summary>
	/// Provides NextGeneratedId, AssignElementId and IsBlankText, and is passed to DomHelper.s and
	/// to the change tracker.
	/// </summary>
	private XhtmlProcessor processor;
	/// <summary>
	/// Scratch document. Its single root element, named AttributeKeys.ElementNames.a, receives each
	/// fragment in CleanFragment.
	/// </summary>
	private XmlDocument document;
	/// <summary>
	/// Maps each element name to its TagDefinition; DefineSchema fills it once through AddTag.
	/// </summary>
	private Hashtable tags;
	/// <summary>
	/// Maps each style property name to its AttributeRule; RegisterStyleNames fills it.
	/// </summary>
	private Hashtable styleRules;
	/// <summary>
	/// Set by OnDocumentChanged for tracked edits. CleanFragment clears it after loading and reads
	/// it back at the end.
	/// </summary>
	private bool modified;
	/// <summary>
	/// While true, OnDocumentChanged ignores every event, including the id assignment for inserted
	/// elements.
	/// </summary>
	private bool trackingSuspended;
	/// <summary>
	/// Maps each id value to the element that owns it, for MakeIdUnique. CleanElement replaces it
	/// with an empty table on every call at depth 0.
	/// </summary>
	public Hashtable UsedIds;
	/// <summary>
	/// Supplies the localized Document Title text that AddRequiredChildren writes into an empty
	/// title.
	/// </summary>
	private ProcessingOptions resources = new ProcessingOptions();

	/// <summary>
	/// Builds the scratch document before the schema. Whitespace is preserved, an XmlResolver of
	/// null keeps the parser from fetching external resources, and the change, insert and remove
	/// events all go to OnDocumentChanged. DefineSchema runs last and throws ArgumentException for
	/// invalid custom elements.
	/// </summary>
	public EditorSchema(XhtmlProcessor processor, CustomizationSettings settings, bool strict)
	{
		this.processor = processor;
		this.document = new XmlDocument();
		this.document.PreserveWhitespace = true;
		this.document.XmlResolver = null;
		// The same name is what CleanElement later uses to recognise this container as the root.
		XmlElement root = this.document.CreateElement(AttributeKeys.ElementNames.a);
		this.document.AppendChild(root);
		this.document.NodeChanged += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
		this.document.NodeInserted += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
		this.document.NodeRemoved += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
		this.tags = new Hashtable();
		this.styleRules = new Hashtable();
		this.modified = false;
		this.DefineSchema(settings, strict);
	}

	internal ProcessingOptions Resources
	{
		get
		{
			return this.resources;
		}
		set
		{
			this.resources = value;
		}
	}

	/// <summary>
	/// Parses xml as the content of the scratch root with tracking suspended, so loading neither
	/// marks the document modified nor assigns ids to the loaded elements. When fixStructure is
	/// set, the table fixer and the change tracker run before CleanTree. changed is only ever
	/// OR-ed, so a true passed in stays true. The node returned is the same scratch root, whose
	/// content the next call replaces.
	/// </summary>
	public XmlNode CleanFragment(string xml, ref bool changed, bool fixStructure)
	{
		this.SuspendTracking();
		this.document.FirstChild.InnerXml = xml;
		this.ResumeTracking();
		// Cleared after loading so that only changes made by the fixes and by cleaning below
		// count.
		this.modified = false;
		if (fixStructure)
		{
			XhtmlProcessor.TableStructureFixer tableFixer = new XhtmlProcessor.TableStructureFixer(this.document);
			tableFixer.FixAllTables();
			// The using block disposes the tracker only after its HasChanges result has been read.
			using (XhtmlProcessor.ChangeTracker tracker = new XhtmlProcessor.ChangeTracker(this.document, this.processor))
			{
				tracker.RunFixes(false);
				changed = changed || tableFixer.IsChanged || tracker.HasChanges;
			}
		}
		this.CleanTree(this.document.FirstChild);
		// Adds any change that OnDocumentChanged saw during CleanTree.
		changed = changed | this.modified;
		return this.document.FirstChild;
	}

	/// <summary>
	/// Cleans from root, then keeps cleaning the nodes that CleanChildren queued in pending. Each
	/// round keeps only the queued nodes with no queued ancestor and starts them at depth 0, which
	/// also resets UsedIds. The loop stops when a round queues nothing.
	/// </summary>
	public void CleanTree(XmlNode root)
	{
		List<XmlNode> pending = new List<XmlNode>();
		this.CleanElement(root, 0, pending);
		while (pending.Count > 0)
		{
			List<XmlNode> topmost = this.GetTopmostNodes(pending);
			pending = new List<XmlNode>();
			foreach (XmlNode node in topmost)
				this.CleanElement(node, 0, pending);
		}
	}

	/// <summary>
	/// Nodes that are not elements are skipped. The scratch root has no rule and is cleaned only
	/// for its children; any other element without a rule goes to DomHelper.aj and is not visited
	/// further. Attribute cleanup runs only when CleanChildren reports done, that is when it did
	/// not move children out and queue the parent instead.
	/// </summary>
	public void CleanElement(XmlNode node, int depth, List<XmlNode> pending)
	{
		if (node == null || node.NodeType != XmlNodeType.Element)
			return;
		if (depth == 0)
			UsedIds = new Hashtable();
		EditorSchema.TagDefinition rule = null;
		string name = node.Name;
		bool isRoot = name == AttributeKeys.ElementNames.a;
		if (!isRoot)
		{
			rule = this.tags[name] as EditorSchema.TagDefinition;
			if (rule == null)
			{
				DomHelper.aj(node);
				return;
			}
		}
		XmlElement element = node as XmlElement;
		bool done = false;
		this.CleanChildren(element, rule, isRoot, depth, out done, pending);
		if (done && !isRoot)
		{
			// Undefined attributes are removed before normalization, so only defined ones are
			// rewritten. Ids are checked last, so a default id added by normalization, such as
			// map's, is also made unique.
			this.RemoveInvalidAttributes(element, rule);
			this.NormalizeAttributeValues(element, rule);
			this.MakeIdUnique(element);
		}
	}

	/// <summary>
	/// Returns null for unknown names, because the Hashtable indexer does so for a missing key;
	/// WrapLooseInlineContent relies on this for text nodes named #text.
	/// </summary>
	public EditorSchema.TagDefinition GetRule(string name)
	{
		return (EditorSchema.TagDefinition)this.tags[name];
	}

	/// <summary>
	/// A rule matches when it shares any bit with flag, so a mask of several bits returns the tags
	/// that have at least one of them.
	/// </summary>
	public List<EditorSchema.TagDefinition> GetRulesWithFlag(ulong flag)
	{
		List<EditorSchema.TagDefinition> rules = new List<EditorSchema.TagDefinition>();
		foreach (EditorSchema.TagDefinition rule in this.tags.Values)
		{
			if ((rule.Flags & flag) > 0)
				rules.Add(rule);
		}
		return rules;
	}

	/// <summary>
	/// Returns null when the style name was never registered.
	/// </summary>
	public EditorSchema.AttributeRule GetStyleSet(string name)
	{
		return (EditorSchema.AttributeRule)this.styleRules[name];
	}

	///<Summary>
	/// Removes all the invalid attributes of the specified HTML element.
	///</Summary>
	///<Param type="XmlElement" name="element" />
	///<Param type="EditorSchema.TagDefinition" name="rule" />
	private void RemoveInvalidAttributes(XmlElement element, EditorSchema.TagDefinition rule)
	{
		// Names are collected first and removed afterwards, so the attribute collection is not
		// changed while it is being enumerated.
		List<string> invalid = new List<string>();
		foreach (XmlAttribute attribute in element.Attributes)
		{
			if (this.IsInvalidAttribute(attribute, rule))
				invalid.Add(attribute.Name);
		}
		foreach (string name in invalid)
			element.RemoveAttribute(name);
	}

	///<Summary>
	/// Returns "true" if the specified attribute is invalid.
	///</Summary>
	///<Param type="XmlAttribute" name="attribute" />
	///<Param type="EditorSchema.TagDefinition" name="rule" />
	private bool IsInvalidAttribute(XmlAttribute attribute, EditorSchema.TagDefinition rule)
	{
		// The lookup is case-sensitive on the attribute's name, so ONCLICK is removed even though
		// onclick is defined.
		if (!rule.Attributes.ContainsKey(attribute.Name))
			return true;
		// An empty lang counts as invalid even on tags that define lang.
		if (attribute.Name == "lang" && attribute.Value == "")
			return true;
		return false;
	}

	/// <summary>
	/// Walks the tag's definitions rather than the element's attributes, so it can also add
	/// attributes. For a specified enumerated value that is not listed exactly, it tries in order:
	/// the lower-cased value, align middle to center, valign center to middle, the default when
	/// only one value is allowed, and otherwise removal. Then a required attribute that is missing,
	/// or a fixed one that differs from the default, is set to the default or to an empty string.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity for logic, no need for refactoring.")]
	private void NormalizeAttributeValues(XmlElement element, EditorSchema.TagDefinition rule)
	{
		foreach (EditorSchema.AttributeDefinition definition in rule.Attributes.Values)
		{
			string name = definition.AttributeName;
			bool specified = element.HasAttribute(name) && element.Attributes[name] != null && element.Attributes[name].Specified;
			string value = element.GetAttribute(name);
			if (value == null) value = "";
			if (specified && definition.Kind == EditorSchema.AttributeDefinition.AttributeKind.Enumerated)
			{
				if (!definition.AllowedValues.Contains(value))
				{
					// Example: dir given as RTL becomes rtl.
					if (definition.AllowedValues.Contains(value.ToLowerInvariant()))
					{
						element.SetAttribute(name, value = value.ToLowerInvariant());
					}
					else if (string.Compare(name, "align", true) == 0 && string.Compare(value, "middle", true) == 0)
					{
						element.SetAttribute(name, value = "center");
					}
					else if (string.Compare(name, "valign", true) == 0 && string.Compare(value, "center", true) == 0)
					{
						element.SetAttribute(name, value = "middle");
					}
					else if (definition.AllowedValues != null && definition.AllowedValues.Count == 1 && value != definition.DefaultValue)
					{
						element.SetAttribute(name, definition.DefaultValue == null ? "" : definition.DefaultValue);
					}
					else
					{
						// value is cleared so that the fixed-mode check below compares against the
						// empty string.
						element.RemoveAttribute(name);
						value = "";
					}
				}
			}
			// Recomputed because the branch above may have removed the attribute. Example: an img
			// without alt gets alt set to an empty string, since its required definition has no
			// default, and a script without type gets text/javascript.
			specified = element.HasAttribute(name) && element.Attributes[name] != null && element.Attributes[name].Specified;
			if ((definition.Mode == EditorSchema.AttributeDefinition.AttributeMode.Required && !specified) || (specified && definition.Mode == EditorSchema.AttributeDefinition.AttributeMode.Fixed && value != definition.DefaultValue))
			{
				string defaultValue = definition.DefaultValue == null ? "" : definition.DefaultValue;
				element.SetAttribute(name, defaultValue);
			}
		}
	}
	
	/// <summary>
	/// Claims the element's id in UsedIds and changes the id when another element already holds
	/// that value. Ids that start with AttributeKeys.AttributeNames.b get fresh values from
	/// processor.NextGeneratedId; other ids get a growing number appended. Example: if earlier
	/// elements own intro and intro1, a third intro is tried as intro1, then intro2, and is renamed
	/// intro2.
	/// </summary>
	private void MakeIdUnique(XmlElement element)
	{
		string id = element.GetAttribute("id");
		bool generated = (id != null && id.StartsWith(AttributeKeys.AttributeNames.b));
		int counter = 1;
		string candidate = id;
		// Elements with no id or an empty id are not registered.
		if (string.IsNullOrEmpty(id))
			return;
		bool unique = false;
		while (!unique)
		{
			XmlElement owner = this.UsedIds[candidate] as XmlElement;
			// An element already registered under the value counts as unique, so cleaning it twice
			// in one pass keeps its id.
			unique = owner == null || (object)owner == (object)element;
			if (unique)
			{
				this.UsedIds[candidate] = element;
				if (candidate != id)
					element.SetAttribute("id", candidate);
			}
			else
			{
				if (generated)
					candidate = this.processor.NextGeneratedId();
				else
				{
					candidate = id + counter.ToString();
					counter++;
				}
			}
		}
	}

	/// <summary>
	/// Classifies element's children against rule in one loop, then applies the groups in a fixed
	/// order: invalid nodes are wrapped through GetWrapperFor or passed to DomHelper.ak, unwrap
	/// nodes go to DomHelper.ak, and wrap nodes go to DomHelper.h with their path. If any child has
	/// to move out (Before or Same), the parent is queued and done is false. If only wraps or
	/// invalid nodes were handled, the method runs again on the same element. Otherwise required
	/// children are added and the children are cleaned one level deeper.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity for logic, no need for refactoring.")]
	private void CleanChildren(XmlElement element, EditorSchema.TagDefinition rule, bool isRoot, int depth, out bool done, List<XmlNode> pending)
	{
		Hashtable wrapNodes = new Hashtable();
		List<XmlNode> unwrapNodes = new List<XmlNode>();
		List<XmlNode> invalidNodes = new List<XmlNode>();
		List<XmlNode> beforeNodes = new List<XmlNode>();
		List<XmlNode> sameNodes = new List<XmlNode>();
		Hashtable seen = new Hashtable();
		// For the scratch root, rule is null. allowsText is then true and the rule test in the
		// element branch is skipped, so every list stays empty and rule is never dereferenced
		// below.
		bool allowsText = isRoot || rule.AllowsText();
		bool noChildren = !isRoot && rule.AllowsNoChildren();
		bool hasOncePerParent = !isRoot && rule.OncePerParent != null && rule.OncePerParent.Count > 0;
		// Tag-specific repairs run before classification, so the loop sees the repaired structure:
		// html gets a head and a body, runs of inline content in body are grouped into p, and
		// table children are reordered.
		if (element.Name == "html")
			this.FixHtmlStructure(element);
		else if (element.Name == "body")
			this.WrapLooseInlineContent(element);
		else if (element.Name == "table")
			this.SortTableChildren(element);
		foreach (XmlNode child in element.ChildNodes)
		{
			// Branch for the nodes that DomHelper.n accepts, checked against the tag's #text
			// permission; nodes that DocumentElements.m rejects are left as they are.
			if (DomHelper.n(child))
			{
				if (!allowsText)
				{
					bool hasContent = DocumentElements.m(child.Value);
					string[] path = null;
					if (hasContent)
					{
						// Example: text directly under ul gets the path li, and under table it
						// gets tr, td, p. When there is no path, the node is unwrapped.
						path = hasContent ? rule.GetWrapperPath("#text") : null;
						if (path != null)
						{
							string original = child.Value;
							// Only CR, LF, tab and space are trimmed from both ends, so text such
							// as two spaces, x, newline is wrapped as x.
							string trimmed = child.Value.Trim(new char[]{'\r', '\n', '\t', ' '});
							if (original != trimmed)
								child.Value = trimmed;
							wrapNodes[child] = path;
						}
						else
							unwrapNodes.Add(child);
					}
				}
			}
			else if (DomHelper.p(child))
			{
				// A tag with no allowed children unwraps every element child, for example anything
				// inside br.
				if (noChildren)
				{
					unwrapNodes.Add(child);
				}
				else
				{
					string childName = child.Name;
					bool allowed = true;
					// The first child with a once-per-parent name is recorded in seen and later
					// ones are unwrapped. Example: the second thead in a table.
					if (hasOncePerParent && rule.OncePerParent.Contains(childName))
					{
						if (seen[childName] != null)
							allowed = false;
						else
							seen.Add(childName, "1");
					}
					if (!allowed)
						unwrapNodes.Add(child);
					else
					{
						// Allowed children are not touched here; CleanChildElements visits them
						// later.
						if (!isRoot && !rule.AllowsChild(childName))
						{
							EditorSchema.TagDefinition childRule = this.tags[childName] as EditorSchema.TagDefinition;
							if (childRule == null)
							{
								// Children with no rule at all go to the invalid group, as do
								// Unrelated ones and After ones for which no wrapper path exists.
								invalidNodes.Add(child);
							}
							else
							{
								// Example: a div directly under table is After, and GetWrapperPath
								// gives tr, td, so the div is queued for wrapping.
								EditorSchema.TagDefinition.ElementRelation relation = rule.CompareRuleOrder(childRule);
								if (relation == EditorSchema.TagDefinition.ElementRelation.After)
								{
									string[] path = rule.GetWrapperPath(childName);
									if (path != null)
										wrapNodes[child] = path;
									else
										invalidNodes.Add(child);
								}
								else if (relation == EditorSchema.TagDefinition.ElementRelation.Before)
									beforeNodes.Add(child);
								else if (relation == EditorSchema.TagDefinition.ElementRelation.Same)
									sameNodes.Add(child);
								else
									invalidNodes.Add(child);
							}
						}
					}
				}
			}
		}
		// GetWrapperFor succeeds only for li or dd holding inline content under a tag that allows
		// p. Example: an li directly in a div is After, but div cannot reach li through p, so the
		// li is invalid; with only inline content it gets a p wrapper through DomHelper.ah. Other
		// invalid nodes go to DomHelper.ak with false.
		foreach (XmlNode invalid in invalidNodes)
		{
			string wrapperName = null;
			bool fill = true;
			bool keepContent = false;
			if (this.GetWrapperFor(rule, invalid, out wrapperName, out fill, out keepContent))
			{
				// When fill is set and DomHelper.at rejects the node, a text node holding U+00A0,
				// a no-break space, is appended before wrapping.
				if (fill && !DomHelper.at(invalid))
					invalid.AppendChild(invalid.OwnerDocument.CreateTextNode(Char.ConvertFromUtf32(160)));
				DomHelper.ah(invalid, wrapperName, true, keepContent);
			}
			else
				DomHelper.ak(invalid, false);
		}
		foreach (XmlNode node in unwrapNodes)
			DomHelper.ak(node, true);
		foreach (DictionaryEntry entry in wrapNodes)
			DomHelper.h(entry.Key as XmlNode, entry.Value as string[]);
		// Moving children out changes the parent's content, so the parent is queued for CleanTree
		// and this element is left unfinished. Before children first get a copy of this element
		// pushed inside them by WrapInParentCopy, so their content stays under this element's tag
		// and attributes.
		if (beforeNodes.Count > 0 || sameNodes.Count > 0)
		{
			XmlNode parent = element.ParentNode;
			foreach (XmlNode node in beforeNodes)
			{
				this.WrapInParentCopy(node);
				DomHelper.s(node, this.processor);
			}
			foreach (XmlNode node in sameNodes)
				DomHelper.s(node, this.processor);
			pending.Add(parent);
			done = false;
			return;
		}
		// Wraps and invalid-node fixes can leave new children that need classifying, so the same
		// element is examined again, and done comes from that call.
		if (invalidNodes.Count > 0 || wrapNodes.Count > 0)
		{
			this.CleanChildren(element, rule, isRoot, depth, out done, pending);
			return;
		}
		// Required children are added only after classification has found nothing left to change.
		if (!isRoot)
			this.AddRequiredChildren(element, rule);
		this.CleanChildElements(element, depth, pending);
		done = true;
	}

	/// <summary>
	/// First fills an element that has no child nodes. With the 0x0800 bit it is passed to
	/// DomHelper.ao with the tag's ParentName: option for select, td for tr, dt for dl. Otherwise,
	/// with the 0x010000 bit, it gets text: the resolved Document Title string for title and ???
	/// for other tags. Missing required children are handled afterwards.
	/// </summary>
	private void AddRequiredChildren(XmlElement element, EditorSchema.TagDefinition rule)
	{
		bool needsChild = (rule.Flags & 0x0800) != 0;
		bool needsText = (rule.Flags & 0x010000) != 0;
		if ((needsChild || needsText) &&
			!element.HasChildNodes)
		{
			if (needsChild)
			{
				DomHelper.ao(element, rule.ParentName, null);
			}
			else if (needsText)
				element.InnerText = (string.Compare(element.Name, "title", true) == 0) ? this.resources.ResolveString("Document Title") : "???";
		}
		if (rule.RequiredChildren == null || rule.RequiredChildren.Count == 0)
			return;
		Hashtable existing = new Hashtable();
		// The 0x0010 bit turns the required list into a choice. Table lists tbody and tr: the
		// first name present in list order is kept, a present child with a different later name
		// goes to DomHelper.ak, and when neither is present an empty element of the first required
		// name is appended.
		bool singleChoice = (rule.Flags & 0x0010) != 0;
		// existing maps each child name to the last element child with that name.
		foreach (XmlNode child in element.ChildNodes)
			if (child.NodeType == XmlNodeType.Element)
					existing[child.Name] = child;
		XmlNode current = null, last = null;
		foreach (string required in rule.RequiredChildren)
		{
			if (existing.ContainsKey(required))
			{
				current = existing[required] as XmlNode;
				if (singleChoice && (last != null) && current.Name != last.Name)
				{
					DomHelper.ak(current, true);
				}
				else
					last = existing[required] as XmlNode;
			}
			else
			{
				// Without the choice bit, each missing name is created through DomHelper.ao, with
				// the child found or created before it passed as last. Example: an ul without li
				// gets one through DomHelper.ao(ul, li, null).
				if (!singleChoice)
				{
					last = DomHelper.ao(element, required, last);
				}
			}
		}
		if (singleChoice && (last == null))
		{
			// Example: a table with neither tbody nor tr gets an empty tbody appended, created in
			// the document element's namespace.
			XmlNode added = element.OwnerDocument.CreateElement(rule.RequiredChildren[0], element.OwnerDocument.DocumentElement.NamespaceURI);
			element.AppendChild(added);
		}
	}

	/// <summary>
	/// Depth grows by one so that the nested calls keep UsedIds, which only depth 0 resets.
	/// </summary>
	private void CleanChildElements(XmlElement element, int depth, List<XmlNode> pending)
	{
		foreach (XmlNode child in element.ChildNodes)
			this.CleanElement(child, depth + 1, pending);
	}

	/// <summary>
	/// Makes sure html has a head and a body. Both are looked up in html's own namespace through
	/// the xhtml prefix, since an XPath name without a prefix matches only elements that have no
	/// namespace. Any exception is caught and ignored, and the element keeps whatever changes were
	/// already made.
	/// </summary>
	private void FixHtmlStructure(XmlElement html)
	{
		if (html == null)
			return;
		try
		{
			XmlNodeList preceding = null;
			XmlDocument doc = html.OwnerDocument;
			XmlNamespaceManager namespaces = new XmlNamespaceManager(doc.NameTable);
			namespaces.AddNamespace("xhtml", html.NamespaceURI);
			XmlElement head = html.SelectSingleNode("xhtml:head", namespaces) as XmlElement;
			XmlElement body = html.SelectSingleNode("xhtml:body", namespaces) as XmlElement;
			if (head == null)
			{
				// With neither present, an empty head is inserted as the first child; InsertAfter
				// with a null reference node inserts at the start.
				if (body == null)
				{
					head = doc.CreateElement("head", html.NamespaceURI);
					html.InsertAfter(head, null);
				}
				else
				{
					// Element siblings before body are detached and moved into a new head placed
					// first. Example: title followed by body becomes a head containing the title,
					// then body.
					preceding = body.SelectNodes("preceding-sibling::*", namespaces);
					foreach(XmlNode node in preceding)
						html.RemoveChild(node);
					head = doc.CreateElement("head", html.NamespaceURI);
					html.InsertAfter(head, null);
					foreach (XmlNode node in preceding)
						head.AppendChild(node);
				}
			}
			// Without a body, the nodes that repeated DomHelper.u calls return, starting from
			// head, are detached and moved into a new body appended to html. Any nested html, head
			// or body among them is detached and not put back.
			if (body == null)
			{
				List<XmlNode> following = new List<XmlNode>();
				XmlNode next = head;
				while (next != null)
				{
					next = DomHelper.u(next, null, false);
					if (next != null)
						following.Add(next);
				}
				foreach (XmlNode node in following)
					html.RemoveChild(node);
				body = doc.CreateElement("body", html.NamespaceURI);
				html.AppendChild(body);
				foreach (XmlNode node in following)
				{
					string name = node.Name;
					if (name != "html" && name != "head" && name != "body")
						body.AppendChild(node);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Groups each run of consecutive inline nodes directly under body into one new p, inserted
	/// where the run starts. A node counts as inline when DomHelper.n accepts it and IsBlankText
	/// does not call it blank, or when it is an element whose rule has the inline bit. Anything
	/// else, blank text included, ends the run. Example: text, b, div, i becomes p(text, b), div,
	/// p(i).
	/// </summary>
	private void WrapLooseInlineContent(XmlElement body)
	{
		if (body == null)
			return;
		XmlElement paragraph = null;
		foreach (XmlNode node in DomHelper.ad(body))
		{
			bool isInline = DomHelper.n(node) && !this.processor.IsBlankText(node);
			if (!isInline)
			{
				EditorSchema.TagDefinition rule = this.GetRule(node.Name);
				if (rule != null && rule.IsInline())
					isInline = true;
			}
			if (isInline)
			{
				if (paragraph == null)
				{
					paragraph = body.OwnerDocument.CreateElement("p", body.OwnerDocument.DocumentElement.NamespaceURI);
					body.InsertBefore(paragraph, node);
				}
				paragraph.AppendChild(node);
			}
			else
				paragraph = null;
		}
	}

	/// <summary>
	/// Groups the table's element children by name, then walks tableChildOrder and inserts each
	/// node after the last placed one, unless DomHelper.b(previous, node) returns true. Only the
	/// first caption, thead and tfoot are placed; later ones go to DomHelper.aj. Example: children
	/// tr, caption become caption, tr: caption stays where it is because nothing is placed before
	/// it, and tr is then inserted after it.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity for logic, no need for refactoring.")]
	private void SortTableChildren(XmlElement table)
	{
		Hashtable groups = new Hashtable();
		foreach (XmlNode child in table.ChildNodes)
		{
			if (child is XmlElement)
			{
				string name = child.Name;
				if (!groups.ContainsKey(name))
					groups[name] = new List<XmlNode>();
				(groups[name] as List<XmlNode>).Add(child);
			}
		}
		bool isCol = false;
		bool isTbody = false;
		XmlNode previous = null;
		foreach (string name in this.tableChildOrder)
		{
			if (groups.ContainsKey(name))
			{
				isCol = (name == "col");
				isTbody = (name == "tbody");
				bool single = false;
				foreach (XmlNode node in groups[name] as List<XmlNode>)
				{
					if ((isCol && name == "colgroup" ||
						isTbody && name == "tr") ||
						single)
					{
						DomHelper.aj(node);
						continue;
					}
					if (previous != null)
					{
						if (!DomHelper.b(previous, node))
							table.InsertAfter(node, previous);
					}
					if (name == "caption" || name == "thead" || name == "tfoot")
						single = true;
					previous = node;
				}
			}
		}
	}

	/// <summary>
	/// Keeps, once each, the nodes for which no entry of the array from DomHelper.z(node, false) is
	/// also in the list. Both lookups scan lists, so the cost grows with the square of the list
	/// length.
	/// </summary>
	private List<XmlNode> GetTopmostNodes(List<XmlNode> nodes)
	{
		List<XmlNode> topmost = new List<XmlNode>();
		foreach (XmlNode node in nodes)
		{
			XmlNode[] ancestors = DomHelper.z(node, false);
			bool hasListedAncestor = false;
			foreach (XmlNode ancestor in ancestors)
			{
				if (nodes.Contains(ancestor))
				{
					hasListedAncestor = true;
					break;
				}
			}
			if (!hasListedAncestor)
			{
				if (!topmost.Contains(node))
				{
					topmost.Add(node);
				}
			}
		}
		return topmost;
	}

	/// <summary>
	/// Makes an empty shallow copy of the node's parent, which keeps the parent's name and
	/// attributes, and pushes it down into node with WrapChildrenInCopy. Example: in p(div(text))
	/// the div becomes div(p(text)) before CleanChildren passes it to DomHelper.s.
	/// </summary>
	internal void WrapInParentCopy(XmlNode node)
	{
		XmlNode parent = node.ParentNode;
		if (parent == null)
			return;
		XmlNode wrapper = parent.CloneNode(false);
		while (wrapper.FirstChild != null)
			wrapper.RemoveChild(wrapper.FirstChild);
		this.WrapChildrenInCopy(wrapper, node);
	}

	/// <summary>
	/// If node's rule allows the wrapper's name, a fresh shallow copy of the wrapper is appended to
	/// node and all of node's earlier children are moved into it in order; the loop stops when the
	/// copy, appended last, becomes the first child. Otherwise each child is tried in turn, so the
	/// copy goes in at every place where it first fits. Nodes without a rule, text included, get
	/// nothing.
	/// </summary>
	private void WrapChildrenInCopy(XmlNode wrapper, XmlNode node)
	{
		EditorSchema.TagDefinition rule = this.GetRule(node.Name);
		if (rule != null && rule.AllowsChild(wrapper.Name))
		{
			XmlNode copy = wrapper.CloneNode(false);
			node.AppendChild(copy);
			while (node.FirstChild != copy)
				copy.AppendChild(node.FirstChild);
		}
		else
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				this.WrapChildrenInCopy(wrapper, child);
			}
		}
	}

	/// <summary>
	/// Builds every attribute definition, the content-model name lists and the style groups, then
	/// registers the built-in tags and finally the custom elements from settings. In strict mode
	/// the style attribute leaves the core set, and legacy tags, legacy attributes and all style
	/// names are dropped; the null passed in their place is skipped by CombineNames and
	/// CombineAttributes, because a null item passes neither type test. Each AddTag call passes
	/// required children, optional children, attributes, wrapper name, once-per-parent names and
	/// allowed styles, in that order.
	/// </summary>
	private void DefineSchema(CustomizationSettings settings, bool strict)
	{
		AttributeDefinition idAttr = new AttributeDefinition("id", AttributeDefinition.AttributeKind.Id, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition classAttr = new AttributeDefinition("class", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition styleAttr = new AttributeDefinition("style", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition titleAttr = new AttributeDefinition("title", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		// In strict mode style is left out of coreAttrs, so tags built from coreAttrs or
		// commonAttrs then drop any style attribute.
		List<AttributeDefinition> coreAttrs = this.CombineAttributes(idAttr, classAttr, strict ? null : styleAttr, titleAttr);
		AttributeDefinition langAttr = new AttributeDefinition("lang", AttributeDefinition.AttributeKind.Language, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition xmlLangAttr = new AttributeDefinition("xml:lang", AttributeDefinition.AttributeKind.Language, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition dirAttr = new AttributeDefinition("dir", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "ltr", new string[]{"ltr", "rtl"});
		// The required variant, used by bdo, so a bdo without dir gets dir set to ltr.
		AttributeDefinition requiredDirAttr = new AttributeDefinition("dir", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Required, "ltr", new string[]{"ltr", "rtl"});
		List<AttributeDefinition> i18nAttrs = this.CombineAttributes(langAttr, xmlLangAttr, dirAttr);
		AttributeDefinition onClickAttr = new AttributeDefinition("onclick", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onDblClickAttr = new AttributeDefinition("ondblclick", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onMouseDownAttr = new AttributeDefinition("onmousedown", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onMouseUpAttr = new AttributeDefinition("onmouseup", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onMouseMoveAttr = new AttributeDefinition("onmousemove", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onMouseOutAttr = new AttributeDefinition("onmouseout", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onKeyPressAttr = new AttributeDefinition("onkeypress", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onKeyDownAttr = new AttributeDefinition("onkeydown", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onKeyUpAttr = new AttributeDefinition("onkeyup", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		List<AttributeDefinition> eventAttrs = this.CombineAttributes(onClickAttr, onDblClickAttr, onMouseDownAttr, onMouseUpAttr, onMouseMoveAttr, onMouseOutAttr, onKeyPressAttr, onKeyDownAttr, onKeyUpAttr);
		// The extra names from settings become plain optional attributes and join commonAttrs, so
		// every tag built on commonAttrs accepts them.
		List<AttributeDefinition> extraAttrs = this.CreatePlainAttributes(settings.ExtraAttributeNames);
		List<AttributeDefinition> commonAttrs = this.CombineAttributes(coreAttrs, i18nAttrs, eventAttrs, extraAttrs);
		AttributeDefinition blockAlignAttr = new AttributeDefinition("align", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "left", new string[]{"left", "center", "right", "justify"});
		List<AttributeDefinition> blockAlignAttrs = this.CombineAttributes(blockAlignAttr);
		AttributeDefinition legendAlignAttr = new AttributeDefinition("align", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "left", new string[]{"top", "bottom", "left", "right"});
		List<AttributeDefinition> legendAlignAttrs = this.CombineAttributes(legendAlignAttr);
		AttributeDefinition tableAlignAttr = new AttributeDefinition("align", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "left", new string[]{"left", "center", "right"});
		List<AttributeDefinition> tableAlignAttrs = this.CombineAttributes(tableAlignAttr);
		AttributeDefinition captionAlignAttr = new AttributeDefinition("align", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "left", new string[]{"top", "bottom", "left", "right"});
		List<AttributeDefinition> captionAlignAttrs = this.CombineAttributes(captionAlignAttr);
		AttributeDefinition accessKeyAttr = new AttributeDefinition("accesskey", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition tabIndexAttr = new AttributeDefinition("tabindex", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onFocusAttr = new AttributeDefinition("onfocus", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onBlurAttr = new AttributeDefinition("onblur", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		List<AttributeDefinition> focusAttrs = this.CombineAttributes(accessKeyAttr, tabIndexAttr, onFocusAttr, onBlurAttr);
		AttributeDefinition onLoadAttr = new AttributeDefinition("onload", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onUnloadAttr = new AttributeDefinition("onunload", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		// Fixed to AttributeKeys.NamespaceNames.a, so NormalizeAttributeValues resets any other
		// xmlns value on html to it.
		AttributeDefinition xmlnsAttr = new AttributeDefinition("xmlns", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Fixed, AttributeKeys.NamespaceNames.a, null);
		AttributeDefinition hrefAttr = new AttributeDefinition("href", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition requiredHrefAttr = new AttributeDefinition("href", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition hrefLangAttr = new AttributeDefinition("hreflang", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition targetAttr = new AttributeDefinition("target", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition languageAttr = new AttributeDefinition("language", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition typeAttr = new AttributeDefinition("type", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition cssTypeAttr = new AttributeDefinition("type", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, "text/css", null);
		AttributeDefinition scriptTypeAttr = new AttributeDefinition("type", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, "text/javascript", null);
		AttributeDefinition relAttr = new AttributeDefinition("rel", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition revAttr = new AttributeDefinition("rev", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition mediaAttr = new AttributeDefinition("media", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition charsetAttr = new AttributeDefinition("charset", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition srcAttr = new AttributeDefinition("src", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition httpEquivAttr = new AttributeDefinition("http-equiv", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition nameAttr = new AttributeDefinition("name", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition contentAttr = new AttributeDefinition("content", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition schemeAttr = new AttributeDefinition("scheme", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition profileAttr = new AttributeDefinition("profile", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition deferAttr = new AttributeDefinition("defer", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, new string[]{"defer"});
		// Enumerated and fixed with the single value preserve, so any other value on style, script
		// or pre is replaced by preserve.
		AttributeDefinition xmlSpaceAttr = new AttributeDefinition("xml:space", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Fixed, "preserve", new string[]{"preserve"});
		AttributeDefinition backgroundAttr = new AttributeDefinition("background", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition bgColorAttr = new AttributeDefinition("bgcolor", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition textAttr = new AttributeDefinition("text", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition linkAttr = new AttributeDefinition("link", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition vlinkAttr = new AttributeDefinition("vlink", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition alinkAttr = new AttributeDefinition("alink", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition citeAttr = new AttributeDefinition("cite", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition dateTimeAttr = new AttributeDefinition("datetime", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition shapeAttr = new AttributeDefinition("shape", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "rect", new string[]{"rect"});
		AttributeDefinition coordsAttr = new AttributeDefinition("coords", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition declareAttr = new AttributeDefinition("declare", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition classIdAttr = new AttributeDefinition("classid", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition codeBaseAttr = new AttributeDefinition("codebase", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition codeAttr = new AttributeDefinition("code", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition objectAttr = new AttributeDefinition("object", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition dataAttr = new AttributeDefinition("data", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition codeTypeAttr = new AttributeDefinition("codetype", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition archiveAttr = new AttributeDefinition("archive", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition standbyAttr = new AttributeDefinition("standby", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition heightAttr = new AttributeDefinition("height", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition widthAttr = new AttributeDefinition("width", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition useMapAttr = new AttributeDefinition("usemap", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition valueAttr = new AttributeDefinition("value", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition valueTypeAttr = new AttributeDefinition("valuetype", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "data", new string[]{"data", "ref", "object"});
		AttributeDefinition plainTypeAttr = new AttributeDefinition("type", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition altAttr = new AttributeDefinition("alt", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition requiredAltAttr = new AttributeDefinition("alt", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition requiredSrcAttr = new AttributeDefinition("src", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition longDescAttr = new AttributeDefinition("longdesc", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition frameBorderAttr = new AttributeDefinition("frameborder", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "1", new string[]{"0", "1"});
		AttributeDefinition isMapAttr = new AttributeDefinition("ismap", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition marginWidthAttr = new AttributeDefinition("marginwidth", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition marginHeightAttr = new AttributeDefinition("marginheight", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition scrollingAttr = new AttributeDefinition("scrolling", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "auto", new string[]{"yes", "no", "auto"});
		AttributeDefinition compactAttr = new AttributeDefinition("compact", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "compact", new string[]{"compact"});
		AttributeDefinition startAttr = new AttributeDefinition("start", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition noShadeAttr = new AttributeDefinition("noshade", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "noshade", new string[]{"noshade"});
		AttributeDefinition clearAttr = new AttributeDefinition("clear", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "none", new string[]{"left", "all", "right", "none"});
		AttributeDefinition colorAttr = new AttributeDefinition("color", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition hspaceAttr = new AttributeDefinition("hspace", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition vspaceAttr = new AttributeDefinition("vspace", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition promptAttr = new AttributeDefinition("prompt", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition noWrapAttr = new AttributeDefinition("nowrap", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "nowrap", new string[]{"nowrap"});
		AttributeDefinition noHrefAttr = new AttributeDefinition("nohref", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition actionAttr = new AttributeDefinition("action", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition methodAttr = new AttributeDefinition("method", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "get", new string[]{"get", "post"});
		// Optional and plain, so its default is never written by NormalizeAttributeValues.
		AttributeDefinition encTypeAttr = new AttributeDefinition("enctype", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, "application/x-www-form-urlencoded", null);
		AttributeDefinition onSubmitAttr = new AttributeDefinition("onsubmit", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onResetAttr = new AttributeDefinition("onreset", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition acceptAttr = new AttributeDefinition("accept", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition acceptCharsetAttr = new AttributeDefinition("accept-charset", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition forAttr = new AttributeDefinition("for", AttributeDefinition.AttributeKind.IdRef, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition inputTypeAttr = new AttributeDefinition("type", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "text", new string[]{"text", "password", "checkbox", "radio", "submit", "reset", "file", "hidden", "image", "button"});
		AttributeDefinition checkedAttr = new AttributeDefinition("checked", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "checked", new string[]{"checked"});
		AttributeDefinition disabledAttr = new AttributeDefinition("disabled", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "disabled", new string[]{"disabled"});
		AttributeDefinition readOnlyAttr = new AttributeDefinition("readonly", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "readonly", new string[]{"readonly"});
		AttributeDefinition sizeAttr = new AttributeDefinition("size", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition maxLengthAttr = new AttributeDefinition("maxlength", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onSelectAttr = new AttributeDefinition("onselect", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition onChangeAttr = new AttributeDefinition("onchange", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		// No default and five values. align=middle still becomes center through the special case
		// in NormalizeAttributeValues.
		AttributeDefinition cellAlignAttr = new AttributeDefinition("align", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, null, new string[]{"left", "center", "right", "justify", "char"});
		AttributeDefinition charAttr = new AttributeDefinition("char", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition charOffAttr = new AttributeDefinition("charoff", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		List<AttributeDefinition> cellHAlignAttrs = this.CombineAttributes(cellAlignAttr, charAttr, charOffAttr);
		AttributeDefinition vAlignAttr = new AttributeDefinition("valign", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, null, new string[]{"top", "middle", "bottom", "baseline"});
		List<AttributeDefinition> cellVAlignAttrs = this.CombineAttributes(vAlignAttr);
		AttributeDefinition multipleAttr = new AttributeDefinition("multiple", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "multiple", new string[]{"multiple"});
		AttributeDefinition requiredLabelAttr = new AttributeDefinition("label", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition labelAttr = new AttributeDefinition("label", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition rowsAttr = new AttributeDefinition("rows", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition colsAttr = new AttributeDefinition("cols", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Required, null, null);
		AttributeDefinition buttonTypeAttr = new AttributeDefinition("type", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "submit", new string[]{"button", "submit", "reset"});
		AttributeDefinition summaryAttr = new AttributeDefinition("summary", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition borderAttr = new AttributeDefinition("border", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition frameAttr = new AttributeDefinition("frame", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition rulesAttr = new AttributeDefinition("rules", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition cellSpacingAttr = new AttributeDefinition("cellspacing", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition cellPaddingAttr = new AttributeDefinition("cellpadding", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition selectedAttr = new AttributeDefinition("selected", AttributeDefinition.AttributeKind.Enumerated, AttributeDefinition.AttributeMode.Optional, "selected", new string[]{"selected"});
		AttributeDefinition spanAttr = new AttributeDefinition("span", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, "1", null);
		AttributeDefinition abbrAttr = new AttributeDefinition("abbr", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition axisAttr = new AttributeDefinition("axis", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition headersAttr = new AttributeDefinition("headers", AttributeDefinition.AttributeKind.IdRefs, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition scopeAttr = new AttributeDefinition("scope", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition rowSpanAttr = new AttributeDefinition("rowspan", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		AttributeDefinition colSpanAttr = new AttributeDefinition("colspan", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		// Required with the default map, so a map without an id gets id map, which MakeIdUnique
		// then makes unique.
		AttributeDefinition mapIdAttr = new AttributeDefinition("id", AttributeDefinition.AttributeKind.Id, AttributeDefinition.AttributeMode.Required, "map", null);
		AttributeDefinition faceAttr = new AttributeDefinition("face", AttributeDefinition.AttributeKind.Plain, AttributeDefinition.AttributeMode.Optional, null, null);
		// Custom inline names join the special group, so inline content everywhere accepts them;
		// custom block and container names are gathered below and join blocks.
		List<string> customInline = this.GetCustomElementNames(settings.ElementInfos, CustomizationSettings.CustomizationScope.Inline);
		List<string> specialStrict = this.CombineNames("span", "br", "bdo", "map", customInline);
		List<string> specialBase = this.CombineNames("span", "br", "bdo", customInline);
		List<string> embedded = this.CombineNames("object", "applet", "img", "map", "iframe");
		List<string> special = strict ? this.CombineNames(specialStrict, "object", "img", "iframe") : this.CombineNames(specialBase, embedded);
		List<string> fontLegacy = this.CombineNames("big", "small", "font", "basefont");
		List<string> fontStyle = this.CombineNames("tt", "i", "b", "u", "s", "strike");
		List<string> fontElements = strict ? this.CombineNames("tt", "i", "b", "big", "small") : this.CombineNames(fontLegacy, fontStyle);
		List<string> subSup = this.CombineNames("sub", "sup");
		List<string> phraseBase = this.CombineNames("em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym");
		List<string> phrase = strict ? this.CombineNames("em", "strong", "dfn", "code", "q", "samp", "kbd", "var", "cite", "abbr", "acronym", "sub", "sup") : this.CombineNames(subSup, phraseBase);
		List<string> formControls = this.CombineNames("input", "select", "textarea", "label", "button");
		List<string> miscInline = this.CombineNames("ins", "del", "script");
		List<string> misc = this.CombineNames("noscript", miscInline);
		// inlineElements is the inline set that flowContent, anchorContent and others are built
		// from; inlineContent adds #text and ins, del and script.
		List<string> inlineElements = this.CombineNames(special, fontElements, phrase, formControls, "a");
		List<string> inlineContent = this.CombineNames("#text", inlineElements, miscInline);
		List<string> customBlock = this.GetCustomElementNames(settings.ElementInfos, CustomizationSettings.CustomizationScope.Block);
		List<string> customContainer = this.GetCustomElementNames(settings.ElementInfos, CustomizationSettings.CustomizationScope.Container);
		List<string> headings = this.CombineNames("h1", "h2", "h3", "h4", "h5", "h6");
		List<string> lists = strict ? this.CombineNames("ul", "ol", "dl") : this.CombineNames("ul", "ol", "dl", "menu", "dir");
		List<string> blockText = strict ? this.CombineNames("pre", "hr", "blockquote", "address") : this.CombineNames("pre", "hr", "blockquote", "address", "center", "noframes");
		List<string> blocks = strict ? this.CombineNames("p", headings, customContainer, "div", lists, blockText, "fieldset", "table", customBlock) : this.CombineNames("p", headings, customContainer, "div", lists, blockText, "fieldset", "table", "isindex", customBlock);
		List<string> blockContent = this.CombineNames(blocks, "form", misc);
		// #text plus blocks, form, the inline elements and misc; div, li, dd, noframes and others
		// use it.
		List<string> flowContent = this.CombineNames("#text", blocks, "form", inlineElements, misc);
		List<string> anchorContent = this.CombineNames("#text", special, fontElements, phrase, formControls);
		List<string> preContent = strict ? this.CombineNames("#text", "a", fontElements, specialStrict, miscInline, formControls) : this.CombineNames("#text", "a", specialBase, fontStyle, phraseBase, formControls, miscInline);
		List<string> formContent = strict ? this.CombineNames(blocks, misc) : this.CombineNames("#text", blocks, inlineElements, misc);
		List<string> buttonContent = strict ? this.CombineNames("#text", "p", headings, customBlock, customContainer, "div", lists, blockText, "table", special, fontElements, phrase, misc) : this.CombineNames("#text", "p", headings, customBlock, customContainer, "div", lists, blockText, "table", "br", "span", "bdo", "object", "applet", "img", "map", fontElements, phrase, misc);
		// These style names are registered with StyleType.Any, since no StyleType ends the list.
		// This group and all the style groups below are null in strict mode.
		List<string> commonStyles = strict ? null : this.RegisterStyleNames(AttributeKeys.i.c, AttributeKeys.i.d, AttributeKeys.i.e, AttributeKeys.i.f, AttributeKeys.i.g, AttributeKeys.i.h, AttributeKeys.i.cuf, AttributeKeys.i.j, AttributeKeys.i.k, AttributeKeys.i.l, AttributeKeys.i.m, AttributeKeys.i.n, AttributeKeys.i.o, AttributeKeys.i.p, AttributeKeys.i.r, AttributeKeys.i.s, AttributeKeys.i.t, AttributeKeys.i.u, AttributeKeys.i.v, AttributeKeys.i.w, AttributeKeys.i.x, AttributeKeys.i.y, AttributeKeys.i.z, AttributeKeys.i.aa, AttributeKeys.i.ab, AttributeKeys.i.ac, AttributeKeys.i.ad, AttributeKeys.i.ae, AttributeKeys.i.af, AttributeKeys.i.ag, AttributeKeys.i.ah, AttributeKeys.i.ai, AttributeKeys.i.aj, AttributeKeys.i.ak, AttributeKeys.i.al, AttributeKeys.i.am, AttributeKeys.i.an, AttributeKeys.i.ao, AttributeKeys.i.ap, AttributeKeys.i.aq, AttributeKeys.i.ar, AttributeKeys.i.@as, AttributeKeys.i.at, AttributeKeys.i.au, AttributeKeys.i.aw, AttributeKeys.i.az, AttributeKeys.i.bb, AttributeKeys.i.bc, AttributeKeys.i.be, AttributeKeys.i.bj, AttributeKeys.i.bk, AttributeKeys.i.bl, AttributeKeys.i.bm, AttributeKeys.i.bn, AttributeKeys.i.bo, AttributeKeys.i.bp, AttributeKeys.i.bq, AttributeKeys.i.br, AttributeKeys.i.bs, AttributeKeys.i.bt, AttributeKeys.i.bu, AttributeKeys.i.bv, AttributeKeys.i.bw, AttributeKeys.i.bx, AttributeKeys.i.by, AttributeKeys.i.bz, AttributeKeys.i.cc, AttributeKeys.i.cd, AttributeKeys.i.ce, AttributeKeys.i.ch, AttributeKeys.i.ci, AttributeKeys.i.cm, AttributeKeys.i.cn, AttributeKeys.i.co, AttributeKeys.i.cp, AttributeKeys.i.cq, AttributeKeys.i.cs, AttributeKeys.i.ct, AttributeKeys.i.cu, AttributeKeys.i.cw, AttributeKeys.i.cx, AttributeKeys.i.cy, AttributeKeys.i.cz, AttributeKeys.i.da);
		// Each later group passes an earlier list again, so its StyleType is added to every name
		// already in that list: the character and paragraph groups extend commonStyles, and the
		// list and table groups extend paragraphStyles.
		List<string> characterStyles = strict ? null : this.RegisterStyleNames(commonStyles, AttributeKeys.i.av, AttributeKeys.i.cr, StyleType.Character);
		List<string> paragraphStyles = strict ? null : this.RegisterStyleNames(commonStyles, AttributeKeys.i.ax, AttributeKeys.i.ay, AttributeKeys.i.ba, AttributeKeys.i.bd, AttributeKeys.i.ca, AttributeKeys.i.cb, AttributeKeys.i.cf, AttributeKeys.i.cg, AttributeKeys.i.ch, AttributeKeys.i.cj, AttributeKeys.i.ck, AttributeKeys.i.cl, AttributeKeys.i.cm, AttributeKeys.i.cr, AttributeKeys.i.cs, AttributeKeys.i.cv, StyleType.Paragraph);
		List<string> listStyles = strict ? null : this.RegisterStyleNames(paragraphStyles, AttributeKeys.i.bf, AttributeKeys.i.bh, AttributeKeys.i.bg, AttributeKeys.i.bi, StyleType.List);
		List<string> tableStyles = strict ? null : this.RegisterStyleNames(paragraphStyles, StyleType.Table);
		// html requires head and body, wraps stray content into body and allows one of each. Its
		// 0x0040 bit makes CompareRuleOrder put it After any tag without that bit.
		this.AddTag("html", 0, 0x0040, this.CombineNames("head", "body"), null, this.CombineAttributes(idAttr, xmlnsAttr, i18nAttrs), "body", this.CombineNames("head", "body"), null);
		this.AddTag("head", 1, 0x0080, this.CombineNames("title"), this.CombineNames("base", "meta", "link", "style", "script", "object", strict ? null : "isindex"), this.CombineAttributes(i18nAttrs, idAttr, profileAttr), "title", this.CombineNames("title"), null);
		// 65664 is 0x10080; the 0x010000 bit makes AddRequiredChildren fill an empty title.
		this.AddTag("title", 2, 65664, null, this.CombineNames("#text"), this.CombineAttributes(i18nAttrs, idAttr, extraAttrs), null, null, null);
		this.AddTag("base", 2, 0x0080, null, null, this.CombineAttributes(strict ? requiredHrefAttr : hrefAttr, idAttr, targetAttr, extraAttrs), null, null, null);
		this.AddTag("meta", 2, 0x0080, null, null, this.CombineAttributes(idAttr, httpEquivAttr, nameAttr, contentAttr, schemeAttr, extraAttrs), null, null, null);
		this.AddTag("link", 2, 0x0080, null, null, this.CombineAttributes(commonAttrs, charsetAttr, hrefAttr, hrefLangAttr, plainTypeAttr, relAttr, revAttr, mediaAttr, targetAttr, extraAttrs), null, null, null);
		this.AddTag("style", 2, 0x0080, null, this.CombineNames("#text"), this.CombineAttributes(i18nAttrs, idAttr, cssTypeAttr, mediaAttr, titleAttr, xmlSpaceAttr, extraAttrs), null, null, null);
		this.AddTag("script", 2, 0x0080, null, this.CombineNames("#text"), this.CombineAttributes(idAttr, charsetAttr, scriptTypeAttr, srcAttr, deferAttr, xmlSpaceAttr, strict ? null : languageAttr, extraAttrs), null, null, null);
		this.AddTag("iframe", 10, 0x01, null, flowContent, this.CombineAttributes(coreAttrs, longDescAttr, nameAttr, srcAttr, frameBorderAttr, marginWidthAttr, marginHeightAttr, scrollingAttr, strict ? null : cellAlignAttr, heightAttr, widthAttr), null, null, null);
		this.AddTag("noframes", 3, 0x04, null, flowContent, commonAttrs, null, null, null);
		// body accepts only block content and wraps strays in p; WrapLooseInlineContent has
		// already grouped runs of inline nodes into p before classification.
		this.AddTag("body", 1, 0x0200, null, blockContent, strict ? this.CombineAttributes(commonAttrs, onLoadAttr, onUnloadAttr) : this.CombineAttributes(commonAttrs, onLoadAttr, onUnloadAttr, backgroundAttr, bgColorAttr, textAttr, linkAttr, vlinkAttr, alinkAttr), "p", null, null);
		this.AddTag("noscript", 2, 0x4000, null, blockContent, commonAttrs, "p", null, null);
		this.AddTag("div", 2, 0x4000, null, flowContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), "p", null, paragraphStyles);
		this.AddTag("p", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		this.AddTag("h1", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		this.AddTag("h2", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		this.AddTag("h3", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		this.AddTag("h4", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		this.AddTag("h5", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		this.AddTag("h6", 4, 0x04, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : blockAlignAttrs), null, null, paragraphStyles);
		// The lists require li and use it as their wrapper, so stray content under ul is wrapped
		// in li.
		this.AddTag("ul", 4, 0x1000, this.CombineNames("li"), null, strict ? commonAttrs : this.CombineAttributes(commonAttrs, plainTypeAttr, compactAttr), "li", null, listStyles);
		this.AddTag("ol", 4, 0x1000, this.CombineNames("li"), null, strict ? commonAttrs : this.CombineAttributes(commonAttrs, plainTypeAttr, compactAttr, startAttr), "li", null, listStyles);
		if (!strict)
		{
			this.AddTag("menu", 4, 0x1000, this.CombineNames("li"), null, this.CombineAttributes(commonAttrs, compactAttr), "li", null, listStyles);
			this.AddTag("dir", 4, 0x1000, this.CombineNames("li"), null, this.CombineAttributes(commonAttrs, compactAttr), "li", null, listStyles);
		}
		// 0x3000 combines the list-container and phrase bits, which CompareRuleOrder tests for li,
		// dt and dd.
		this.AddTag("li", 5, 0x3000, null, flowContent, strict ? commonAttrs : this.CombineAttributes(commonAttrs, plainTypeAttr, valueAttr), null, null, paragraphStyles);
		// 0x1800 includes the 0x0800 bit, so an empty dl is passed to DomHelper.ao with its
		// wrapper name dt.
		this.AddTag("dl", 4, 0x1800, null, this.CombineNames("dt", "dd"), strict ? commonAttrs : this.CombineAttributes(commonAttrs, compactAttr), "dt", null, listStyles);
		this.AddTag("dt", 5, 0x3000, null, inlineContent, commonAttrs, null, null, paragraphStyles);
		this.AddTag("dd", 5, 0x3000, null, flowContent, commonAttrs, null, null, paragraphStyles);
		this.AddTag("address", 4, 0x04, null, strict ? inlineContent : this.CombineNames("#text", inlineElements, miscInline, "p"), commonAttrs, null, null, paragraphStyles);
		this.AddTag("hr", 4, 0x04, null, null, strict ? commonAttrs : this.CombineAttributes(commonAttrs, cellAlignAttr, noShadeAttr, sizeAttr, widthAttr), null, null, paragraphStyles);
		this.AddTag("pre", 4, 0x04, null, preContent, this.CombineAttributes(commonAttrs, widthAttr, xmlSpaceAttr), null, null, paragraphStyles);
		this.AddTag("blockquote", 3, 0x04, null, blockContent, this.CombineAttributes(commonAttrs, citeAttr), "p", null, paragraphStyles);
		if (!strict)
		{
			this.AddTag("center", 3, 0x04, null, flowContent, commonAttrs, "p", null, paragraphStyles);
		}
		this.AddTag("ins", 10, 0x01, null, flowContent, this.CombineAttributes(commonAttrs, citeAttr, dateTimeAttr), null, null, characterStyles);
		this.AddTag("del", 10, 0x01, null, flowContent, this.CombineAttributes(commonAttrs, citeAttr, dateTimeAttr), null, null, characterStyles);
		this.AddTag("a", 10, 0x01, null, anchorContent, this.CombineAttributes(commonAttrs, focusAttrs, charsetAttr, typeAttr, nameAttr, hrefAttr, hrefLangAttr, relAttr, revAttr, shapeAttr, coordsAttr, targetAttr), null, null, characterStyles);
		this.AddTag("span", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("bdo", 10, 0x01, null, inlineContent, this.CombineAttributes(coreAttrs, eventAttrs, langAttr, xmlLangAttr, requiredDirAttr), null, null, characterStyles);
		this.AddTag("br", 10, 0x01, null, null, this.CombineAttributes(coreAttrs, strict ? null : clearAttr), null, null, characterStyles);
		this.AddTag("em", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("strong", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		if (!strict)
		{
			this.AddTag("u", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
			this.AddTag("s", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
			this.AddTag("strike", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
			this.AddTag("basefont", 10, 0x01, null, inlineContent, this.CombineAttributes(idAttr, sizeAttr, colorAttr, faceAttr), null, null, characterStyles);
			this.AddTag("font", 10, 0x01, null, inlineContent, this.CombineAttributes(coreAttrs, i18nAttrs, sizeAttr, colorAttr, faceAttr), null, null, characterStyles);
		}
		this.AddTag("dfn", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("code", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("samp", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("kbd", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("var", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("cite", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("abbr", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("acronym", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("q", 10, 0x01, null, inlineContent, this.CombineAttributes(commonAttrs, citeAttr), null, null, characterStyles);
		this.AddTag("sub", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("sup", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("tt", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("i", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("b", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("big", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		this.AddTag("small", 10, 0x01, null, inlineContent, commonAttrs, null, null, characterStyles);
		// Allows param plus flow content, so param is accepted only under object or applet.
		this.AddTag("object", 10, 0x01, null, this.CombineNames("#text", "param", blocks, "form", inlineElements, misc), this.CombineAttributes(commonAttrs, declareAttr, classIdAttr, codeBaseAttr, dataAttr, typeAttr, codeTypeAttr, archiveAttr, standbyAttr, heightAttr, widthAttr, useMapAttr, nameAttr, tabIndexAttr, strict ? null : cellAlignAttr, strict ? null : borderAttr, strict ? null : hspaceAttr, strict ? null : vspaceAttr), null, null, characterStyles);
		this.AddTag("param", 11, 0x01, null, null, this.CombineAttributes(idAttr, nameAttr, valueAttr, valueTypeAttr, plainTypeAttr), null, null, null);
		if (!strict)
		{
			this.AddTag("applet", 10, 0x00, null, this.CombineNames("#text", "param", blocks, "form", inlineElements, misc), this.CombineAttributes(coreAttrs, codeBaseAttr, archiveAttr, codeAttr, objectAttr, altAttr, nameAttr, widthAttr, heightAttr, cellAlignAttr, hspaceAttr, vspaceAttr), null, null, characterStyles);
		}
		this.AddTag("img", 10, 0x01, null, null, this.CombineAttributes(commonAttrs, requiredSrcAttr, requiredAltAttr, strict ? null : nameAttr, longDescAttr, heightAttr, widthAttr, useMapAttr, isMapAttr, strict ? null : cellAlignAttr, strict ? null : borderAttr, strict ? null : hspaceAttr, strict ? null : vspaceAttr), null, null, characterStyles);
		// map requires area and has no wrapper name, so a stray child that needs a wrapper path
		// makes GetWrapperPath return null.
		this.AddTag("map", 10, 0x01, this.CombineNames("area"), null, this.CombineAttributes(i18nAttrs, eventAttrs, mapIdAttr, classAttr, styleAttr, titleAttr, nameAttr), null, null, null);
		this.AddTag("area", 11, 0x01, null, null, this.CombineAttributes(commonAttrs, focusAttrs, shapeAttr, coordsAttr, hrefAttr, noHrefAttr, requiredAltAttr, targetAttr), null, null, null);
		this.AddTag("form", 4, 0x8000, null, formContent, this.CombineAttributes(commonAttrs, actionAttr, methodAttr, strict ? null : nameAttr, encTypeAttr, onSubmitAttr, onResetAttr, acceptAttr, acceptCharsetAttr, targetAttr), null, null, commonStyles);
		this.AddTag("label", 5, 0x8000, null, inlineContent, this.CombineAttributes(commonAttrs, forAttr, accessKeyAttr, onFocusAttr, onBlurAttr), null, null, commonStyles);
		this.AddTag("input", 5, 0x8000, null, null, this.CombineAttributes(commonAttrs, focusAttrs, inputTypeAttr, nameAttr, valueAttr, checkedAttr, disabledAttr, readOnlyAttr, sizeAttr, maxLengthAttr, srcAttr, altAttr, useMapAttr, onSelectAttr, onChangeAttr, acceptAttr, strict ? null : cellAlignAttr), null, null, commonStyles);
		// 34816 is 0x8800: the form bit plus 0x0800, so an empty select is passed to DomHelper.ao
		// with option.
		this.AddTag("select", 5, 34816, null, this.CombineNames("option", "optgroup"), this.CombineAttributes(commonAttrs, nameAttr, sizeAttr, multipleAttr, disabledAttr, tabIndexAttr, onFocusAttr, onBlurAttr, onChangeAttr), "option", null, commonStyles);
		this.AddTag("optgroup", 6, 32768, this.CombineNames("option"), null, this.CombineAttributes(commonAttrs, disabledAttr, requiredLabelAttr), null, null, commonStyles);
		this.AddTag("option", 7, 32768, null, this.CombineNames("#text"), this.CombineAttributes(commonAttrs, selectedAttr, disabledAttr, labelAttr, valueAttr), null, null, commonStyles);
		this.AddTag("textarea", 5, 32768, null, this.CombineNames("#text"), this.CombineAttributes(commonAttrs, focusAttrs, nameAttr, rowsAttr, colsAttr, disabledAttr, readOnlyAttr, onSelectAttr, onChangeAttr), null, null, commonStyles);
		this.AddTag("fieldset", 4, 32768, null, this.CombineNames("#text", "legend", blocks, "form", inlineElements, misc), commonAttrs, null, null, commonStyles);
		this.AddTag("legend", 5, 32768, null, inlineContent, this.CombineAttributes(commonAttrs, accessKeyAttr, legendAlignAttrs), null, null, commonStyles);
		this.AddTag("button", 5, 32768, null, buttonContent, this.CombineAttributes(commonAttrs, focusAttrs, nameAttr, valueAttr, buttonTypeAttr, disabledAttr), null, null, commonStyles);
		if (!strict)
		{
			this.AddTag("isindex", 5, 32768, null, null, this.CombineAttributes(coreAttrs, i18nAttrs, promptAttr), null, null, commonStyles);
		}
		// 24 is 0x18 and includes 0x0010, so its required tbody and tr form a choice in
		// AddRequiredChildren; caption, thead and tfoot may each appear once.
		this.AddTag("table", 4, 24, this.CombineNames("tbody", "tr"), this.CombineNames("caption", "col", "colgroup", "thead", "tfoot"), this.CombineAttributes(commonAttrs, summaryAttr, widthAttr, borderAttr, frameAttr, rulesAttr, cellSpacingAttr, cellPaddingAttr, strict ? null : tableAlignAttrs, strict ? null : bgColorAttr), "tr", this.CombineNames("caption", "thead", "tfoot"), tableStyles);
		// 131080 is 0x20008, and tr's 133128 is 0x20808. The 0x020000 bit takes part in
		// CompareRuleOrder, and tr's 0x0800 bit makes AddRequiredChildren pass an empty tr to
		// DomHelper.ao with td.
		this.AddTag("caption", 5, 131080, null, inlineContent, this.CombineAttributes(commonAttrs, strict ? null : captionAlignAttrs), null, null, commonStyles);
		this.AddTag("thead", 5, 131080, this.CombineNames("tr"), null, this.CombineAttributes(commonAttrs, cellHAlignAttrs, cellVAlignAttrs), "tr", null, commonStyles);
		this.AddTag("tfoot", 5, 131080, this.CombineNames("tr"), null, this.CombineAttributes(commonAttrs, cellHAlignAttrs, cellVAlignAttrs), "tr", null, commonStyles);
		this.AddTag("tbody", 5, 131080, this.CombineNames("tr"), null, this.CombineAttributes(commonAttrs, cellHAlignAttrs, cellVAlignAttrs), "tr", null, commonStyles);
		this.AddTag("colgroup", 5, 131080, null, this.CombineNames("col"), this.CombineAttributes(commonAttrs, spanAttr, widthAttr, cellHAlignAttrs, cellVAlignAttrs), "col", null, commonStyles);
		this.AddTag("col", 6, 131080, null, null, this.CombineAttributes(commonAttrs, spanAttr, widthAttr, cellHAlignAttrs, cellVAlignAttrs), null, null, commonStyles);
		this.AddTag("tr", 6, 133128, null, this.CombineNames("td", "th"), this.CombineAttributes(commonAttrs, cellHAlignAttrs, cellVAlignAttrs, strict ? null : bgColorAttr), "td", null, commonStyles);
		// 0x28 combines the special and embedded bits. Cells allow blocks but not #text, so text
		// inside a cell gets the wrapper path p.
		this.AddTag("th", 7, 0x28, null, blocks, this.CombineAttributes(commonAttrs, abbrAttr, axisAttr, headersAttr, scopeAttr, rowSpanAttr, colSpanAttr, cellHAlignAttrs, cellVAlignAttrs, strict ? null : noWrapAttr, strict ? null : bgColorAttr, strict ? null : widthAttr, strict ? null : heightAttr), "p", null, commonStyles);
		this.AddTag("td", 7, 0x28, null, blocks, this.CombineAttributes(commonAttrs, abbrAttr, axisAttr, headersAttr, scopeAttr, rowSpanAttr, colSpanAttr, cellHAlignAttrs, cellVAlignAttrs, strict ? null : noWrapAttr, strict ? null : bgColorAttr, strict ? null : widthAttr, strict ? null : heightAttr), "p", null, commonStyles);
		// Each custom element is checked before it is registered, in this order: its name must not
		// be found in DocumentElements.ctp, must not already be defined, and must pass
		// IsValidName. Each failure throws ArgumentException with its own message.
		foreach (CustomizationSettings.CustomElementDef custom in settings.ElementInfos)
		{
			if (DocumentElements.ctp.BinarySearch(custom.Name) >= 0)
			{
				throw new ArgumentException(string.Format(ErrorMessages.StandardElementMessage, custom.Name));
			}
			if (this.tags.Contains(custom.Name))
			{
				throw new ArgumentException(string.Format(ErrorMessages.DuplicateCustomElementMessage, custom.Name));
			}
			if (!this.IsValidName(custom.Name))
			{
				throw new ArgumentException(string.Format(ErrorMessages.InvalidCustomElementNameMessage, custom.Name));
			}
			// Starts from a new copy of commonAttrs, so the custom attributes are not added to the
			// shared list.
			List<AttributeDefinition> customAttrs = this.CombineAttributes(commonAttrs);
			foreach (string attributeName in custom.Attributes.Keys)
			{
				AttributeDefinition.AttributeKind kind = AttributeDefinition.AttributeKind.Plain;
				string[] values = null;
				List<string> valueList = (List<string>)custom.Attributes[attributeName];
				// An attribute with listed values becomes Enumerated over exactly those values,
				// with no default; an empty list makes it plain.
				if (valueList.Count > 0)
				{
					values = new string[valueList.Count];
					kind = AttributeDefinition.AttributeKind.Enumerated;
					valueList.CopyTo(values);
				}
				EditorSchema.AttributeDefinition definition = new EditorSchema.AttributeDefinition(attributeName, kind, EditorSchema.AttributeDefinition.AttributeMode.Optional, null, values);
				customAttrs.Add(definition);
			}
			// Block customs are defined like p, inline ones like span, and any other kind as a
			// container like div, with block content and the wrapper p.
			if (custom.Kind == CustomizationSettings.CustomizationScope.Block)
			{
				this.AddTag(custom.Name, 4, 0x04, null, inlineContent, customAttrs, null, null, paragraphStyles);
			}
			else if (custom.Kind == CustomizationSettings.CustomizationScope.Inline)
			{
				this.AddTag(custom.Name, 10, 0x01, null, inlineContent, customAttrs, null, null, characterStyles);
			}
			else
			{
				this.AddTag(custom.Name, 2, 0x4000, null, blockContent, customAttrs, "p", null, paragraphStyles);
			}
			(this.tags[custom.Name] as EditorSchema.TagDefinition).IsCustom = custom.IsNew;
		}
	}

	private EditorSchema.AttributeDefinition CreateAttribute(string name, EditorSchema.AttributeDefinition.AttributeKind kind, EditorSchema.AttributeDefinition.AttributeMode mode, string defaultValue, string[] allowedValues)
	{
		AttributeDefinition definition = new EditorSchema.AttributeDefinition(name, kind, mode, defaultValue, allowedValues);
		return definition;
	}

	/// <summary>
	/// Hashtable.Add throws ArgumentException on a repeated name, so each name can be added only
	/// once; the custom loop checks for this first so that it can give its own message.
	/// </summary>
	private EditorSchema.TagDefinition AddTag(string name, long priority, ulong flags, List<string> requiredChildren, List<string> optionalChildren, List<EditorSchema.AttributeDefinition> attributes, string parentName, List<string> oncePerParent, List<string> allowedStyles)
	{
		EditorSchema.TagDefinition rule = new EditorSchema.TagDefinition(this, name, priority, flags, requiredChildren, optionalChildren, attributes, parentName, oncePerParent, allowedStyles);
		this.tags.Add(name, rule);
		return rule;
	}

	/// <summary>
	/// Flattens strings and string lists in argument order; duplicates are kept, and nulls or items
	/// of any other type are skipped.
	/// </summary>
	private List<string> CombineNames(params object[] items)
	{
		return this.CollectNames(items);
	}

	/// <summary>
	/// A trailing StyleType sets the type for every collected name; without one the type is Any.
	/// CollectNames ignores that trailing item. New names get an AttributeRule, and names already
	/// known gain the type.
	/// </summary>
	private List<string> RegisterStyleNames(params object[] items)
	{
		List<string> names = this.CollectNames(items);
		StyleType styleType = (items.Length > 0 && items[items.Length - 1] is StyleType) ? (StyleType)items[items.Length - 1] : StyleType.Any;
		foreach(string name in names)
			if (!this.styleRules.ContainsKey(name))
				this.styleRules.Add(name, new EditorSchema.AttributeRule(name, styleType));
			else
				(this.styleRules[name] as EditorSchema.AttributeRule).AddStyleType(styleType);
		return names;
	}

	private List<string> GetCustomElementNames(List<CustomizationSettings.CustomElementDef> elements, CustomizationSettings.CustomizationScope scope)
	{
		List<string> names = new List<string>();
		foreach (CustomizationSettings.CustomElementDef element in elements)
		{
			if (element.Kind == scope)
				names.Add(element.Name);
		}
		return names;
	}

	/// <summary>
	/// The is tests fail for null, so null items drop out without error; an item of another type,
	/// such as a string array, is skipped as well.
	/// </summary>
	private List<string> CollectNames(object[] items)
	{
		List<string> names = new List<string>();
		foreach(object item in items)
		{
			if (item is string)
				names.Add(item as string);
			else if (item is List<string>)
				names.AddRange(item as List<string>);
		}
		return names;
	}

	/// <summary>
	/// names must not be null. Each name becomes a plain, optional attribute with no default.
	/// </summary>
	private List<AttributeDefinition> CreatePlainAttributes(List<string> names)
	{
		List<AttributeDefinition> attributes = new List<AttributeDefinition>();
		foreach (string name in names)
		{
			AttributeDefinition definition = new EditorSchema.AttributeDefinition(name, EditorSchema.AttributeDefinition.AttributeKind.Plain, EditorSchema.AttributeDefinition.AttributeMode.Optional, null, null);
			attributes.Add(definition);
		}
		return attributes;
	}

	/// <summary>
	/// Flattens AttributeDefinition items and lists the same way CollectNames flattens names. The
	/// result is always a new list, so callers may extend it without changing the inputs.
	/// </summary>
	private List<AttributeDefinition> CombineAttributes(params object[] items)
	{
		List<AttributeDefinition> attributes = new List<AttributeDefinition>();
		foreach (object item in items)
		{
			if (item is EditorSchema.AttributeDefinition)
				attributes.Add(item as EditorSchema.AttributeDefinition);
			else if (item is List<EditorSchema.AttributeDefinition>)
				attributes.AddRange(item as List<EditorSchema.AttributeDefinition>);
		}
		return attributes;
	}

	/// <summary>
	/// Pairs with ResumeTracking around the InnerXml load in CleanFragment.
	/// </summary>
	private void SuspendTracking()
	{
		this.trackingSuspended = true;
	}

	private void ResumeTracking()
	{
		this.trackingSuspended = false;
	}

	/// <summary>
	/// Sets modified for every tracked change except three: inserting an attribute whose value
	/// equals its name ignoring case, changing an attribute's text to a value equal to that
	/// attribute's name, and removing whitespace. Example: adding checked="checked" does not count.
	/// While tracking is on, every inserted element is passed to processor.AssignElementId, whether
	/// or not the change counted.
	/// </summary>
	private void OnDocumentChanged(object sender, XmlNodeChangedEventArgs e)
	{
		if (this.trackingSuspended)
			return;
		if (!((e.Node.NodeType == XmlNodeType.Attribute) &&
			(e.Action == XmlNodeChangedAction.Insert) &&
			(string.Compare(e.Node.Name, e.Node.Value, true) == 0)))
		{
			if (!((e.Node.NodeType == XmlNodeType.Text &&
				e.Action == XmlNodeChangedAction.Change &&
				e.NewParent != null &&
				e.NewParent.NodeType == XmlNodeType.Attribute &&
				string.Compare(e.NewParent.Name, e.Node.Value, true) == 0)))
			{
				if (!(e.Node.NodeType == XmlNodeType.Whitespace &&
					e.Action == XmlNodeChangedAction.Remove))
					this.modified = true;
			}
		}
		if (e.Node.NodeType == XmlNodeType.Element && e.Action == XmlNodeChangedAction.Insert)
			this.processor.AssignElementId(e.Node as XmlElement, null);
	}

	/// <summary>
	/// Only li and dd can get a wrapper. They get p, with fill set, when none of their children
	/// other than those DomHelper.n accepts has a rule that is not inline; children without a rule
	/// do not block it. keepContent is always false. The result is true only when a wrapper name is
	/// set and rule allows it as a child.
	/// </summary>
	private bool GetWrapperFor(EditorSchema.TagDefinition rule, XmlNode node, out string wrapperName, out bool fill, out bool keepContent)
	{
		wrapperName = null;
		fill = false;
		keepContent = false;
		string name = node.Name;
		if (name == "li" || name == "dd")
		{
			bool onlyInline = true;
			keepContent = false;
			foreach (XmlNode child in node)
			{
				if (!DomHelper.n(child))
				{
					EditorSchema.TagDefinition childRule = this.GetRule(child.Name);
					
					if (childRule != null && !childRule.IsInline())
					{
						onlyInline = false;
						break;
					}
				}
			}
			if (onlyInline)
			{
				wrapperName = "p";
				fill = true;
			}
		}
		return wrapperName != null && rule.AllowsChild(wrapperName);
	}

	/// <summary>
	/// Accepts a letter or underscore first, then letters, digits, underscores, hyphens (0x2D) or
	/// colons (0x3A). Example: my-tag and ns:x pass, while 1tag and my tag fail.
	/// </summary>
	private bool IsValidName(string name)
	{
		if (name == null || name.Length == 0 || (!char.IsLetter(name[0]) && name[0] != '_'))
			return false;
		for (int index = 1; index < name.Length; index++)
		{
			if (!(char.IsLetterOrDigit(name[index]) || name[index] == '_' || name[index] == 0x002D || name[index] == 0x003A))
				return false;
		}
		return true;
	}
}

#endregion
