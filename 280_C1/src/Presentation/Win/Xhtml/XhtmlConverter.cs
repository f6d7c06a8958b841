/*
 * Converts XHTML between an internal form and an export form in which custom tags carry a
 * namespace prefix, and builds DTD fragments that describe those tags. LoadSource must run first:
 * it reads the tag and attribute definitions into _tags, _tagList and _attrs, and creates the
 * scratch document _doc that every string conversion parses into. Conversion walks the DOM through
 * _parseChildren and _parseNode. Custom tags are renamed and re-namespaced, style and link
 * elements are converted back and forth, and shape and office elements are replaced or dropped.
 * Stylesheet text goes through ConvertStyleRules, which adds or removes the prefix on custom tag
 * names in selectors.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections;
using System.Linq;
using CustomTagNames = Presentation.Win.Xhtml.XhtmlConstants.CustomTagNames;
using XmlNamespaces = Presentation.Win.Xhtml.XhtmlConstants.XmlNamespaces;

namespace Presentation.Win.Xhtml
{
	#region class XhtmlConverter
	/// <summary>
	/// Responsible for parsing and building custom tag and style definitions
	/// </summary>
	internal class XhtmlConverter
	{
		#region private fields
		/// <summary>
		/// Captures the prefix named in a namespace processing directive, e.g. prefix=o inside
		/// &lt;?xml:namespace ... prefix=o ...&gt;; _checkInput applies it to one directive at a
		/// time.
		/// </summary>
		private const string _exprGlProp = @"<?xml:namespace\s*[^>]*prefix\s*=\s*(?<prefix>\w+)[^>]*>";
		/// <summary>
		/// Captures the prefix of any opening prefixed tag such as &lt;v:shape ...&gt;; closing
		/// tags do not match because '/' is not a word character.
		/// </summary>
		private const string _exprCustomTag = @"<(?<prefix>\w*):[^>]*>";
		/// <summary>
		/// Matches name:value pairs in an inline style, e.g. "width:120pt;height:80pt" yields
		/// width=120pt and height=80pt; the value stops at the first character that is not a word
		/// character, '|' or '.'.
		/// </summary>
		private const string _exprStyleNameValue = @"\s*(?<name>\w+):\s*(?<value>[\w|.]+)";

		/// <summary>
		/// XPath union that selects every bookmark-tag or hyperlink-tag element under whatever
		/// namespace the prefix is bound to when the query runs.
		/// </summary>
		private static string _globalExpression = string.Format("//{0}:{1} | //{0}:{2}",
			XmlNamespaces.C1Prefix, CustomTagNames.BookmarkTag, CustomTagNames.HyperlinkTag);

		/// <summary>
		/// Set by _parse to whether any tag or attribute definitions exist; because _init always
		/// adds two tags, _isValid is true after any _parse that reaches its end.
		/// </summary>
		private bool _isValid;
		private bool _defValid;
		private List<string> _copyAttrNames;
		/// <summary>
		/// Definitions in insertion order, exposed through ElementList, while _tags holds the same
		/// ElementInfo objects keyed by name for lookups; both must be updated together.
		/// </summary>
		private List<ElementInfo> _tagList;
		private Hashtable _tags;
		private List<string> _attrs;
		/// <summary>
		/// Scratch document whose root receives each fragment in _convert; it stays null until
		/// LoadSource runs.
		/// </summary>
		private XmlDocument _doc;

		/// <summary>
		/// Sorted name lists taken from PathResolver in LoadSource and extended here as tags are
		/// defined or registered.
		/// </summary>
		private List<string> _customBlock;
		private List<string> _customInline;
		private List<string> _customContainer;

		private ConversionSettings _options = new ConversionSettings();
		private HashSet<string> _readingStylesheets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves the converter holding only the two built-in inline tags; LoadSource is still
		/// needed before any string conversion.
		/// </summary>
		public XhtmlConverter()
		{
			_isValid = false;
			_defValid = false;
			_tags = new Hashtable();
			_tagList = new List<ElementInfo>();
			_attrs = new List<string>();
			_copyAttrNames = new List<string>(new string[] { CustomTagNames.XmlnsC1Attribute, CustomTagNames.TagReplaceAttribute });

			_doc = null;

			_init();
		}
		#endregion

		#region interface public methods
		/// <summary>
		/// Parse input string to get custom tags definition (if any)
		/// </summary>
		public void LoadSource(string input)
		{
			// These lists must be set before _parse and RegisterElement touch them; every later
			// addition and removal goes to the lists PathResolver returned here.
			_customBlock = PathResolver.CustomBlock;
			_customInline = PathResolver.CustomInline;
			_customContainer = PathResolver.CustomContainer;

			// parse custom style definition
			_parse(input);

			// Root element that each fragment is loaded under; _parsePrefix adds namespace
			// declarations to it so prefixed markup in fragments can be parsed.
			_doc = new XmlDocument();
			_doc.XmlResolver = null;
			_doc.PreserveWhitespace = true;
			XmlNamespaceManager nsMgr = new XmlNamespaceManager(_doc.NameTable);
			nsMgr.AddNamespace(XmlNamespaces.C1Prefix, XmlNamespaces.VelteNorNamespace);
			XmlElement defineElem = _doc.CreateElement(CustomTagNames.CustomParentAttribute);
			XmlAttribute xmlns = _doc.CreateAttribute("xmlns:" + XmlNamespaces.C1Prefix, XmlNamespaces.XmlnsNamespace);
			defineElem.Attributes.Append(xmlns);
			_doc.AppendChild(defineElem);

			// Paragraph and Container kinds both go to the block list; Inline goes to the inline
			// list. The lists are sorted afterwards so they stay ordered.
			foreach (ElementInfo info in _tags.Values)
			{
				switch (info.Kind)
				{
					case ElementKind.Paragraph:
					case ElementKind.Container:
						_customBlock.Add(info.Name);
						break;
					case ElementKind.Inline:
						_customInline.Add(info.Name);
						break;
				}
			}
			_customBlock.Sort();
			_customInline.Sort();
		}

		/// <summary>
		/// Clean unused custom tags definitions
		/// </summary>
		public void RemoveUnusedElements()
		{
			// Collects first and removes afterwards, because removing from _tagList while
			// iterating it would break the enumeration. Only entries added by RegisterElement have
			// IsUserDefined set; built-in and loaded definitions stay.
			List<ElementInfo> collection = new List<ElementInfo>();
			foreach (ElementInfo info in _tagList)
			{
				if (info.IsUserDefined)
				{
					collection.Add(info);
				}
			}

			foreach (ElementInfo info in collection)
			{
				_tagList.Remove(info);
				string name = info.Name;
				_tags.Remove(name);

				// Inline names are removed from the inline list; any other kind is removed from
				// the block list, matching where RegisterElement put them.
				if (info.Kind == ElementKind.Inline && _customInline.Contains(name))
				{
					_customInline.Remove(name);
				}
				else if (_customBlock.Contains(name))
				{
					_customBlock.Remove(name);
				}
			}
		}

		/// <summary>
		/// Add element as a candidate for custom tags definition
		/// if specified element is not known yet
		/// </summary>
		public ElementKind RegisterElement(ElementKind currentContainerType, XmlNode node)
		{
			string name = node.Name;
			ElementInfo info;
			ElementKind result;
			// The kind comes from the enclosing container: inside a Container the element is a
			// Paragraph, anywhere else it is Inline.
			if (currentContainerType == ElementKind.Container)
			{
				result = ElementKind.Paragraph;
			}
			else
			{
				result = ElementKind.Inline;
			}

			// A new name is stored in both _tags and _tagList and added to the matching sorted
			// name list once; a known name keeps its stored ElementInfo and kind.
			if (!_tags.ContainsKey(name))
			{
				info = new ElementInfo(name, result);
				info.IsUserDefined = true;
				_tags[name] = info;
				_tagList.Add(info);
				if (result == ElementKind.Inline)
				{
					if (!_customInline.Contains(name))
					{
						_customInline.Add(name);
						_customInline.Sort();
					}
				}
				else if (!_customBlock.Contains(name))
				{
					_customBlock.Add(name);
					_customBlock.Sort();
				}
			}
			else
			{
				info = _tags[name] as ElementInfo;
			}

			// Every attribute on the node gets an empty value list, which _makeAttrs renders as
			// CDATA; a list that was already stored under that name is replaced.
			foreach (XmlAttribute attr in node.Attributes)
			{
				info.Attributes[attr.Name] = new List<string>();
			}

			// Returns the kind computed from the container, even when the element was already
			// known with another kind.
			return result;
		}

		/// <summary>
		/// Parse (and update with custom definition) specified document
		/// </summary>
		public void ConvertSubtree(XmlNode docElem)
		{
			ConvertNode(docElem, true);
		}

		/// <summary>
		/// Parse (and update with custom definition) specified document
		/// </summary>
		public void ConvertNode(XmlNode docElem, bool firstTime)
		{
			bool hasCustomDef = false;
			if (firstTime)
			{
				// The anchor pre-pass queries the whole owner document, not only the given
				// subtree, so it runs only when firstTime is set.
				_preProcessCustomStyle(docElem);
			}

			// A null result means the node is removed while its content is kept at the node's
			// place (RemoveNodeShallow); a different node means the root itself was rebuilt and is
			// swapped in before its children are walked.
			XmlNode node = _parseNode(docElem, ConversionMode.Export, ref hasCustomDef);
			if (node == null)
			{
				XhtmlDomHelpers.RemoveNodeShallow(docElem, true);
				return;
			}

			if (node != docElem)
			{
				XhtmlDomHelpers.ReplaceNode(docElem, node, false);
			}

			// Children are walked under the node that is now in the tree, so they are converted
			// under the replacement.
			_parseChildren(node, ConversionMode.Export, ref hasCustomDef);
		}

		/// <summary>
		/// Convert markup fragment for export
		/// </summary>
		public string ConvertFragment(string input)
		{
			bool hasCustomDef = false;
			return _convert(input, ConversionMode.Export, ref hasCustomDef);
		}

		/// <summary>
		/// Convert imported markup
		/// </summary>
		public string ConvertMarkup(string input, ref bool hasCustomDef)
		{
			// hasCustomDef is only ever set to true during conversion, never reset, so the
			// caller's starting value survives when nothing special is found.
			return _convert(input, ConversionMode.Import, ref hasCustomDef);
		}

		public bool HasElements()
		{
			// _init always adds two tags, so this is true from construction onward.
			return _tags != null && _tags.Count > 0;
		}

		public bool HasCustomAttributes()
		{
			return _attrs != null && _attrs.Count > 0;
		}
		#endregion

		#region properties
		/// <summary>
		/// Each content-model property builds a parameter entity listing the base tag plus every
		/// custom tag of that kind; see _getDefTag.
		/// </summary>
		public string ParagraphContentModel
		{
			get
			{
				return _getDefTag(ElementKind.Paragraph);
			}
		}

		public string InlineContentModel
		{
			get
			{
				return _getDefTag(ElementKind.Inline);
			}
		}

		public string BlockContentModel
		{
			get
			{
				return _getDefTag(ElementKind.Container);
			}
		}

		/// <summary>
		/// ELEMENT and ATTLIST declarations for every tag, including the built-in bookmark and
		/// hyperlink tags.
		/// </summary>
		public string ElementDeclarations
		{
			get
			{
				return _makeDocumentDTD();
			}
		}

		public string AttributeDeclarations
		{
			get
			{
				return _makeAtts();
			}
		}

		public List<ElementInfo> ElementList
		{
			get
			{
				return _tagList;
			}
		}

		public List<string> CustomAttributeNames
		{
			get
			{
				return _attrs;
			}
		}

		internal ConversionSettings Options
		{
			get
			{
				return _options;
			}
		}

		/// <summary>
		/// Replaces the settings object as a whole; later path lookups in shape and stylesheet
		/// handling read from the new one.
		/// </summary>
		internal void SetOptions(ConversionSettings options)
		{
			_options = options;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Init local values
		/// </summary>
		private void _init()
		{
			if (_tags == null)
			{
				_tags = new Hashtable();
			}
			// The bookmark and hyperlink tags are always defined as inline, so they get a display
			// rule and an entity entry even without any loaded definition.
			string key = CustomTagNames.BookmarkTag;
			ElementInfo info = new ElementInfo(key, ElementKind.Inline);
			_tags[key] = info;
			_tagList.Add(info);
			key = CustomTagNames.HyperlinkTag;
			info = new ElementInfo(key, ElementKind.Inline);
			_tags[key] = info;
			_tagList.Add(info);
		}

		/// <summary>
		/// pre parse to replace named anchors with custom tags
		/// </summary>
		private void _preProcessCustomStyle(XmlNode element)
		{
			if (element == null)
			{
				return;
			}

			// Accepts either a document or a node inside one, because the XPath query needs the
			// owner document.
			XmlDocument doc = element is XmlDocument ? element as XmlDocument : element.OwnerDocument;
			if (doc != null)
			{
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
				nsmgr.AddNamespace(string.Empty, XmlNamespaces.XhtmlNamespace);
				nsmgr.AddNamespace("xhtml", XmlNamespaces.XhtmlNamespace);

				// Both forms are queried so anchors match with or without the XHTML namespace; an
				// anchor that also has href maps to the hyperlink tag, otherwise to the bookmark
				// tag.
				foreach (XmlNode node in doc.SelectNodes("//xhtml:a[@name] | //a[@name]", nsmgr))
				{
					XmlAttribute href = node.Attributes["href"];
					string tag = href != null ? CustomTagNames.HyperlinkTag : CustomTagNames.BookmarkTag;

					XmlElement newNode = XhtmlDomHelpers.CreateNodeLikeWithOptions(node, tag, true, true) as XmlElement;
					newNode.SetAttribute("xmlns", XmlNamespaces.VelteNorNamespace);
				}
			}
		}

		/// <summary>
		/// parse document and turn prefixed custom tags back into anchors
		/// </summary>
		private void _parseGlNamespaces(XmlDocument doc)
		{
			// The prefix is first bound to the document element's own namespace, which matches
			// custom tags written without their own namespace.
			string xmlns = doc.DocumentElement.NamespaceURI;

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace(XmlNamespaces.C1Prefix, xmlns);
			XmlNodeList nodes = doc.SelectNodes(_globalExpression, nsmgr);
			foreach (XmlNode node in nodes)
			{
				_copyNodeTo(node);
			}

			// Only when that finds nothing, and the document is in another namespace, is the query
			// repeated with the prefix bound to VelteNorNamespace.
			if (nodes.Count == 0 && string.Compare(xmlns, XmlNamespaces.VelteNorNamespace) != 0)
			{
				nsmgr.AddNamespace(XmlNamespaces.C1Prefix, XmlNamespaces.VelteNorNamespace);
				nodes = doc.SelectNodes(_globalExpression, nsmgr);
				foreach (XmlNode node in nodes)
				{
					_copyNodeTo(node);
				}
			}
		}

		/// <summary>
		/// create anchor node in the document namespace with the same attributes
		/// </summary>
		private XmlNode _copyNodeTo(XmlNode node)
		{
			XmlDocument doc = node.OwnerDocument;
			// The replacement is an "a" element in the document element's namespace, so restored
			// anchors match the rest of the markup.
			XmlNode newNode = doc.CreateNode(node.NodeType, "a", doc.DocumentElement.NamespaceURI);
			foreach (XmlAttribute attr in node.Attributes)
			{
				// Namespace declarations are skipped so the anchor does not carry the custom
				// namespace back into the markup.
				if (!attr.Name.StartsWith("xmlns"))
				{
					XmlAttribute newAttr = node.OwnerDocument.CreateAttribute(attr.Name);
					newAttr.Value = attr.Value;
					newNode.Attributes.Append(newAttr);
				}
			}
			XhtmlDomHelpers.ReplaceNode(node, newNode, true);
			return newNode;
		}

		/// <summary>
		/// Parse input string to extract custom tags definition
		/// </summary>
		private void _parse(string input)
		{
			// Each load starts from empty collections and then re-adds the two built-in tags, so
			// definitions from an earlier load do not carry over.
			_tags = new Hashtable();
			_tagList = new List<ElementInfo>();
			_attrs = new List<string>();
			_init();

			if (!string.IsNullOrEmpty(input))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(input);
				// The first child must be the customization element itself; with anything else
				// first, such as an XML declaration, nothing is loaded and the validity flags keep
				// their previous values. Malformed XML throws from LoadXml to the caller.
				XmlNode node = doc.FirstChild;
				if (node.Name != CustomTagNames.CustomizationElement)
				{
					return;
				}

				foreach (XmlNode defNode in node.ChildNodes)
				{
					if (defNode.Name == CustomTagNames.ElementsName)
					{
						_parseElements(defNode);
					}
					else if (defNode.Name == CustomTagNames.AttributesName)
					{
						_parseSettings(defNode);
					}
				}
			}

			_isValid = _tags.Count > 0;
			_defValid = _attrs.Count > 0;
		}

		/// <summary>
		/// Parse definition subtree
		/// </summary>
		private void _parseElements(XmlNode node)
		{
			// Inline, block and container groups map to the Inline, Paragraph and Container kinds;
			// other children are ignored.
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == CustomTagNames.InlineName)
				{
					_parseElement(child, ElementKind.Inline);
				}
				else if (child.Name == CustomTagNames.BlockName)
				{
					_parseElement(child, ElementKind.Paragraph);
				}
				else if (child.Name == CustomTagNames.ContainerName)
				{
					_parseElement(child, ElementKind.Container);
				}
			}
		}

		/// <summary>
		/// Parse custom attribute subtree
		/// </summary>
		private void _parseSettings(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == CustomTagNames.AttributeElement)
				{
					// Attribute entries without a name, or with an empty one, are skipped.
					string attrName = ((XmlElement)child).GetAttribute(CustomTagNames.NameAttribute);
					if (!string.IsNullOrEmpty(attrName))
					{
						_attrs.Add(attrName);
					}
				}
			}
		}

		/// <summary>
		/// Parse one custom tag definition
		/// </summary>
		private void _parseElement(XmlNode node, ElementKind type)
		{
			// Expected nesting is group, then element with a name, then attribute with a name,
			// then value elements whose inner text is one allowed value; entries that do not fit
			// are skipped silently.
			foreach (XmlNode child in node.ChildNodes)
			{
				XmlElement elCheck = child as XmlElement;
				if (elCheck == null || elCheck.Name != CustomTagNames.ElementName || !elCheck.HasAttribute(CustomTagNames.NameAttribute))
				{
					continue;
				}

				string tagName = elCheck.GetAttribute(CustomTagNames.NameAttribute);
				ElementInfo info = new ElementInfo(tagName, type);

				foreach (XmlNode subChild in child.ChildNodes)
				{
					XmlElement elSubCheck = subChild as XmlElement;
					if (elSubCheck == null || elSubCheck.Name != CustomTagNames.AttributeName || !elSubCheck.HasAttribute(CustomTagNames.NameAttribute))
					{
						continue;
					}

					string attrName = elSubCheck.GetAttribute(CustomTagNames.NameAttribute);
					List<string> list = new List<string>();

					// An attribute with no value children keeps an empty list and is later
					// declared as CDATA; with values, e.g. "left" and "right", it becomes the
					// enumeration (left|right).
					foreach (XmlNode subSubChild in subChild.ChildNodes)
					{
						if (subSubChild.Name == CustomTagNames.ValueAttribute)
						{
							list.Add(subSubChild.InnerText);
						}
					}
					info.Attributes[attrName] = list;
				}

				// A repeated tag name overwrites the entry in _tags but is appended to _tagList
				// again.
				_tags[tagName] = info;
				_tagList.Add(info);
			}
		}

		/// <summary>
		/// Parse markup string in the specified direction
		/// </summary>
		private string _convert(string input, ConversionMode mode, ref bool hasCustomDef)
		{
			// A null _doc (LoadSource not called) or input that does not parse both throw here and
			// produce an empty result. _checkInput runs before the assignment, so the prefixes it
			// declares on the root are in place when the markup is parsed.
			try
			{
				_doc.FirstChild.InnerXml = _checkInput(input);
			}
			catch (Exception)
			{
				return "";
			}

			// Import first turns prefixed bookmark and hyperlink tags back into anchors; Export
			// runs the anchor pre-pass instead.
			if (mode == ConversionMode.Import)
			{
				_parseGlNamespaces(_doc);
			}
			else if (mode == ConversionMode.Export)
			{
				_preProcessCustomStyle(_doc);
			}
			_parseChildren(_doc.FirstChild, mode, ref hasCustomDef);

			return _doc.FirstChild.InnerXml;
		}

		/// <summary>
		/// recursive parse all child nodes of the element
		/// </summary>
		private void _parseChildren(XmlNode element, ConversionMode mode, ref bool hasCustomDef)
		{
			// Replacements and removals are collected and applied after the loop, so siblings are
			// visited against the original structure.
			Hashtable dict = new Hashtable();
			List<XmlNode> removed = new List<XmlNode>();
			// Iterates a copy of the child list because _parseNode can detach nodes, for example
			// office-prefixed elements, while the walk is running.
			foreach (XmlNode node in new List<XmlNode>(element.ChildNodes.Cast<XmlNode>()))
			{
				// return null or the same or new XmlElement (if current need to be changed)
				XmlNode newNode = _parseNode(node, mode, ref hasCustomDef);
				if (newNode == null)
				{
					removed.Add(node);
				}
				else if (newNode != node)
				{
					dict[node] = newNode;
				}
				_parseChildren(node, mode, ref hasCustomDef);
			}

			// Each replaced node's subtree has already been walked under the old node before the
			// swap happens here.
			if (dict.Count > 0)
			{
				foreach (DictionaryEntry entry in dict)
				{
					XhtmlDomHelpers.ReplaceNode(entry.Key as XmlNode, entry.Value as XmlNode, true);
				}
			}
			// Removals run last, after all replacements; each removed node is passed to
			// RemoveNodeAndNormalize.
			foreach (XmlNode node in removed)
			{
				XhtmlDomHelpers.RemoveNodeAndNormalize(node);
			}
		}

		#region parse one node of xml document
		/// <summary>
		/// Check that current node is valid html or custom tag and make it valid
		/// </summary>
		private XmlNode _parseNode(XmlNode node, ConversionMode mode, ref bool hasCustomDef)
		{
			XmlElement el = node as XmlElement;
			if (el == null)
			{
				// node is text
				return node;
			}
			XmlElement ret = el;

			// On import, an element carrying the tag-replace attribute is dispatched by that
			// attribute's value instead of its local name, which is how renamed custom tags are
			// recognized.
			bool clrNS = mode == ConversionMode.Import && el.HasAttribute(CustomTagNames.TagReplaceAttribute);
			string tag = clrNS ? el.GetAttribute(CustomTagNames.TagReplaceAttribute) : el.LocalName;

			if (tag == "html")
			{
				_processHtml(el, mode);
			}
			else if (tag == "head")
			{
				_processHead(el, mode);
			}
			else if (tag == "style")
			{
				ret = _processStyle(el, mode);
			}
			else if (tag == "link")
			{
				ret = _processLink(el, mode);
			}
			else if (!string.IsNullOrEmpty(el.Prefix) && el.Prefix != XmlNamespaces.C1Prefix)
			{
				// Prefixed elements other than the custom prefix: a VML prefix goes to shape
				// conversion, an office prefix is shallow-removed in place while the element
				// itself is returned, and any other prefix is left unchanged.
				if (el.Prefix == XmlNamespaces.VmlPrefix)
				{
					ret = _processShape(el);
					hasCustomDef = true;
				}
				else if (el.Prefix == XmlNamespaces.OfficePrefix)
				{
					XhtmlDomHelpers.RemoveNodeShallow(node, false);
					hasCustomDef = true;
				}
			}
			else if (_tags[tag] is ElementInfo)
			{
				// prefix custom tag for xhtml output
				ret = el.OwnerDocument.CreateElement(
					mode == ConversionMode.Export ? XmlNamespaces.C1Prefix + ":" + tag : tag,
					mode == ConversionMode.Export ? XmlNamespaces.VelteNorNamespace : "");

				// In Export the rebuilt element gets the custom prefix and namespace; in Import it
				// gets the bare tag name with an empty namespace. Only the attributes selected
				// through _copyAttrNames go through CopyAttributes.
				PathResolver.CopyAttributes(el, ret, _copyAttrNames);
				if (clrNS)
				{
					hasCustomDef = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// add or remove namespace declaration of html element
		/// </summary>
		private void _processHtml(XmlElement element, ConversionMode mode)
		{
			// Export declares the custom prefix on the html element so prefixed custom tags in the
			// output resolve.
			if (mode == ConversionMode.Export)
			{
				XmlAttribute xmlns = element.OwnerDocument.CreateAttribute("xmlns:" + XmlNamespaces.C1Prefix, XmlNamespaces.XmlnsNamespace);
				xmlns.Value = XmlNamespaces.VelteNorNamespace;
				element.Attributes.Append(xmlns);
				return;
			}
			element.RemoveAttribute(XmlNamespaces.C1Prefix);
		}

		/// <summary>
		/// Add custom tags display rules to head element
		/// </summary>
		private void _processHead(XmlElement element, ConversionMode mode)
		{
			if (mode == ConversionMode.Export)
			{
				// The generated style element is marked with the custom-styles tag so
				// _processStyle can find it and drop it on a later import.
				XmlElement style = element.OwnerDocument.CreateElement("style", element.NamespaceURI);
				style.SetAttribute(CustomTagNames.TagAttribute, CustomTagNames.CustomStylesTag);
				style.SetAttribute("type", "text/css");

				// add rules 
				StringBuilder text = new StringBuilder();
				// One rule per defined tag, e.g. a Paragraph tag "note" gives "prefix\:note
				// {display:block}"; the backslash escapes the colon so CSS reads it as part of the
				// element name.
				foreach (ElementInfo info in _tags.Values)
				{
					text.Append(string.Format(@"{0}\:{1} {{display:{2}}}" + "\n", XmlNamespaces.C1Prefix, info.Name,
						info.Kind == ElementKind.Inline ? "inline" : "block"));
				}
				style.InnerText = text.ToString();
				element.AppendChild(style);
			}
		}

		// process style tags
		private XmlElement _processStyle(XmlElement element, ConversionMode mode)
		{
			// Style elements are told apart by the marker attribute written when they were
			// generated.
			string tag = element.GetAttribute(CustomTagNames.TagAttribute);
			if (tag == CustomTagNames.CustomStylesTag)
			{
				// this is our style definition, drop it on import
				if (mode != ConversionMode.Import)
				{
					return element;
				}
				return null;
			}
			// A style made from a linked stylesheet on export is rebuilt on import as the original
			// link, using the saved href, type and id; its inlined rules are discarded.
			if (tag == CustomTagNames.ImportStylesTag)
			{
				// style imported from a link, revert it back to the link on import
				if (mode == ConversionMode.Import)
				{
					element.InnerXml = "";

					XmlElement newElement = element.OwnerDocument.CreateElement("link", element.NamespaceURI);
					newElement.SetAttribute("rel", "stylesheet");
					newElement.SetAttribute("href", element.GetAttribute(CustomTagNames.HrefAttribute));
					newElement.SetAttribute("type", element.GetAttribute(CustomTagNames.TypeAttribute));
					if (element.HasAttribute("id"))
					{
						newElement.SetAttribute("id", element.GetAttribute("id"));
					}
					return newElement;
				}
				return element;
			}
			// Any other style block has the custom prefix added or removed in its selectors.
			element.InnerText = ConvertStyleRules(element.InnerText, mode);
			return element;
		}

		private XmlElement _processLink(XmlElement element, ConversionMode mode)
		{
			if (mode != ConversionMode.Export)
			{
				return element;
			}
			string rel = element.GetAttribute("rel");
			// Only links whose rel is "stylesheet" in any letter case are inlined on export; all
			// other links pass through.
			if (string.IsNullOrEmpty(rel) || rel.ToLowerInvariant() != "stylesheet")
			{
				return element;
			}

			element.InnerXml = "";

			string href = element.GetAttribute("href");
			// The linked file is read relative to the current location with its @import lines
			// resolved, and a missing file gives empty text, so the style element can be empty.
			string jsContent = LoadStylesheet(href);

			XmlElement newElement = element.OwnerDocument.CreateElement("style", element.NamespaceURI);
			newElement.SetAttribute(CustomTagNames.TagAttribute, CustomTagNames.ImportStylesTag);
			newElement.SetAttribute(CustomTagNames.HrefAttribute, element.GetAttribute("href"));
			newElement.SetAttribute(CustomTagNames.TypeAttribute, element.GetAttribute("type"));
			if (element.HasAttribute("id"))
			{
				newElement.SetAttribute("id", element.GetAttribute("id"));
			}
			newElement.InnerText = ConvertStyleRules(jsContent, mode);
			return newElement;
		}

		/// <summary>
		/// Convert shape element with image data to an img element
		/// </summary>
		private XmlElement _processShape(XmlElement element)
		{
			// A prefixed element that is not a shape returns null, so the caller removes it.
			if (element.LocalName != "shape")
			{
				return null;
			}
			string src = null;
			// Only direct children are searched, and the first imagedata element decides the
			// source.
			foreach (XmlNode curr in element)
			{
				XmlElement curEl = curr as XmlElement;
				if (curEl != null && curEl.LocalName == "imagedata")
				{
					src = curEl.GetAttribute("src");
					string fullname = PathResolver.FindFileWithExtention(
								src, _options.StoreLocationValue, _options.AlternateLocationValue, _options.CurrentLocationValue);

					if (fullname != null)
					{
						src = fullname;
					}
					// The extension check is case-sensitive; a ".wmz" source drops the whole
					// shape.
					if (Path.GetExtension(src) == ".wmz")
					{
						return null;
					}
					break;
				}
			}

			if (!string.IsNullOrEmpty(src))
			{
				string alt = null;
				string width = null;
				string height = null;
				string style = element.GetAttribute("style");
				if (!string.IsNullOrEmpty(style))
				{
					// Alt, width and height come from the shape's inline style; width and height
					// go through StyleGetSizeString, and any other names are ignored.
					Regex reg = new Regex(_exprStyleNameValue, RegexOptions.IgnoreCase | RegexOptions.Singleline);
					for (Match mch = reg.Match(style); mch.Success; mch = mch.NextMatch())
					{
						if (mch.Groups["name"].Success && mch.Groups["value"].Success)
						{
							string name = mch.Groups["name"].Value.Trim().ToLowerInvariant();
							string value = mch.Groups["value"].Value.Trim();
							if (name == "alt")
							{
								alt = value;
							}
							else if (name == "width")
							{
								width = PathResolver.StyleGetSizeString(value);
							}
							else if (name == "height")
							{
								height = PathResolver.StyleGetSizeString(value);
							}
						}
					}
				}

				// Returns a plain img element with no namespace; the shape's children are not
				// carried over.
				XmlElement newNode = element.OwnerDocument.CreateElement("img");
				newNode.SetAttribute("src", src);
				if (!string.IsNullOrEmpty(width))
				{
					newNode.SetAttribute("width", width);
				}
				if (!string.IsNullOrEmpty(height))
				{
					newNode.SetAttribute("height", height);
				}
				if (!string.IsNullOrEmpty(alt))
				{
					newNode.SetAttribute("alt", alt);
				}
				return newNode;
			}
			return null;
		}
		#endregion

		#region process style in a node
		/// <summary>
		/// Read stylesheet file relative to the current location
		/// </summary>
		internal string LoadStylesheet(string href)
		{
			return ReadStylesheet(href, _options.CurrentLocationValue);
		}

		/// <summary>
		/// read specified stylesheet file and resolve its imports
		/// </summary>
		internal string ReadStylesheet(string href, string directory)
		{
			// The href is resolved against the given directory; a file that does not exist reads
			// as empty text.
			string filename = PathResolver.CorrectJsFileRef(directory, true, href);
			if (!File.Exists(filename))
			{
				return "";
			}
			// The full path is the key for cycle detection, so different relative spellings of the
			// same file are treated as one file.
			string fullPath = Path.GetFullPath(filename);
			if (_readingStylesheets.Contains(fullPath))
			{
				return "";
			}
			string firstString = null;
			// get encoding for the file
			Encoding encoding = Encoding.Default;
			// first open to get encoding data
			using (StreamReader reader = new StreamReader(filename, encoding))
			{
				// A first read with the default encoding only looks for an @charset line; the file
				// is then read again with the encoding that line names.
				firstString = reader.ReadLine();
			}
			// An encoding name that is unknown or empty falls back to the default encoding instead
			// of failing.
			if (firstString != null && firstString.StartsWith("@charset"))
			{
				string strEecoding = PathResolver.GetCharset(firstString == null ? "" : firstString);
				try
				{
					encoding = string.IsNullOrEmpty(strEecoding) ? Encoding.Default : Encoding.GetEncoding(strEecoding);
				}
				catch
				{
					encoding = Encoding.Default;
				}
			}

			StringBuilder sb = new StringBuilder();

			// second open to get all lines with a proper encoding
			using (StreamReader reader = new StreamReader(filename, encoding))
			{
				while (!reader.EndOfStream)
				{
					firstString = reader.ReadLine();
					// The trimmed, lower-cased copy is only used for the @import and @charset
					// checks; the line is appended in its original form.
					string str = firstString.Trim().ToLowerInvariant();
					// @import lines are replaced by the content of the imported file, resolved
					// relative to the importing file's folder. An import that fails to resolve is
					// skipped without notice. An import that leads back to a file still being
					// read is skipped.
					if (str.StartsWith("@import"))
					{
						try
						{
							// this is new file that must be added
							string innerString = PathResolver.JsGetHref(str);
							_readingStylesheets.Add(fullPath);
							try
							{
								sb.Append(ReadStylesheet(innerString, Path.GetDirectoryName(filename)));
							}
							finally
							{
								_readingStylesheets.Remove(fullPath);
							}
						}
						catch
						{
						}
						continue;
					}
					if (str.StartsWith("@charset"))
					{
						// skip this string
						continue;
					}
					sb.Append(firstString + "\n");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// replace all imports with the content of imported files, remove charset rules
		/// </summary>
		internal string ResolveImports(string jsContentString)
		{
			// Unlike ReadStylesheet, these imports are resolved against the current location, and
			// every kept line is trimmed, which also removes a trailing '\r'.
			string[] strList = jsContentString.Split(new char[] { '\n' });
			StringBuilder sb = new StringBuilder();

			foreach (string str in strList)
			{
				string toCheckString = str.Trim().ToLowerInvariant();
				if (toCheckString.StartsWith("@import"))
				{
					try
					{
						string filename = PathResolver.JsGetHref(toCheckString);
						sb.Append(ReadStylesheet(filename, _options.CurrentLocationValue));
					}
					catch
					{
					}
				}
				else if (!toCheckString.StartsWith("@charset"))
				{
					sb.Append(str.Trim() + "\n");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Parse specified css definition string (style)
		/// </summary>
		internal string ConvertStyleRules(string input, ConversionMode mode)
		{
			StringBuilder sb = new StringBuilder();
			// Works on "selector{body}" pairs, e.g. "a{x}b{y}" splits into "a{x", "b{y" and "";
			// the empty tail has no '{' and is dropped, as is any text after the last '}'.
			string[] clauses = input.Split(new char[] { '}' });
			foreach (string clause in clauses)
			{
				// Splits only at the first '{', so any further braces stay in the body unchanged.
				string[] divs = clause.Split(new char[] { '{' }, 2);
				if (divs.Length != 2)
				{
					continue;
				}
				string name = divs[0];
				string rest = divs[1];

				// correct class name
				sb.Append(_processStyleName(name, mode));
				sb.Append("{" + rest + "}");
			}
			return sb.ToString();
		}

		/// <summary>
		/// add or remove the custom prefix of all custom tags found in a selector;
		/// more than one tag can be found in one selector
		/// </summary>
		private string _processStyleName(string input, ConversionMode mode)
		{
			string toFind = input;
			// Each defined tag name is searched separately, so a selector naming several custom
			// tags gets each of them rewritten.
			foreach (string beSearch in _tags.Keys)
			{
				// Import turns the escaped form "prefix\:name" into "name"; Export does the
				// reverse.
				string from = mode == ConversionMode.Import ? XmlNamespaces.C1Prefix + @"\:" + beSearch : beSearch;
				string to = mode == ConversionMode.Import ? beSearch : XmlNamespaces.C1Prefix + @"\:" + beSearch;

				int toLen = to.Length;

				int fromLen = from.Length;
				bool found = true;
				// find all names that could be in a selector e.g. 'div c,div p{margin-left:5em;}' 
				int start = 0;
				while (found)
				{
					start = toFind.IndexOf(from, start);
					found = start >= 0;
					if (found)
					{
						int endStart = toFind.Length;
						int startFirst = start - 1;
						int startLast = start + fromLen;
						// A match counts only when the characters on both sides are not name
						// characters, e.g. in "div c,div p" the "c" at index 4 has ' ' before and
						// ',' after and is rewritten. Because '.' counts as a name character, a
						// class selector ".c" is not touched.
						if ((startFirst < 0 || _isInvalitChar(toFind[startFirst])) &&
							(startLast >= endStart || _isInvalitChar(toFind[startLast])))
						{
							// Replaces the match in place and resumes scanning right after the
							// inserted text, so a replacement that contains the search string is
							// not matched again. Example: with start 4, fromLen 1 and toLen 4, the
							// scan resumes at index 8.
							toFind = toFind.Substring(0, startFirst + 1) + to + toFind.Substring(startLast);
							start = startFirst + 1 + toLen;
							continue;
						}
						// No match here: the scan continues after the rejected text.
						start = startLast;
					}
				}
			}
			return toFind;
		}

		/// <summary>
		/// Check that specified char is not a part of css name
		/// </summary>
		private bool _isInvalitChar(char input)
		{
			// Letters, digits, '_', '.' and '-' count as part of a CSS name; anything else,
			// including ':' and whitespace, ends one.
			return !(char.IsLetterOrDigit(input) || input == '_' || input == '.' || input == '-');
		}
		#endregion

		#region namespace parse methods
		/// <summary>
		/// remove namespace directives from input and define all namespaces
		/// </summary>
		private string _checkInput(string input)
		{
			Regex expr = new Regex(_exprGlProp, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// Each pass finds the first directive still present, records its prefix and cuts it
			// out of the input, so the loop ends once none are left.
			for (int index = input.IndexOf("<?xml:namespace"); index >= 0; index = input.IndexOf("<?xml:namespace"))
			{
				int indexStop = input.IndexOf('>', index);
				// A directive with no closing '>' stops the loop and stays in the input.
				if (indexStop <= 0)
				{
					break;
				}
				string temp = input.Substring(index, indexStop - index + 1);
				Match mch = expr.Match(temp);
				if (mch.Success)
				{
					Group gr = mch.Groups["prefix"];
					if (gr != null && !string.IsNullOrEmpty(gr.Value))
					{
						_parsePrefix(gr.Value);
					}
				}
				input = input.Substring(0, index) + input.Substring(indexStop + 1);
			}
			// After the directives are gone, every prefix used on an opening tag is also declared,
			// so the markup can be parsed under the scratch root.
			_parseInnerPrefix(input);
			return input;
		}

		/// <summary>
		/// scan input to find all namespaces
		/// </summary>
		private void _parseInnerPrefix(string input)
		{
			Regex innerExpr = new Regex(_exprCustomTag, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Match innerMch = innerExpr.Match(input);
			while (innerMch.Success)
			{
				Group gr = innerMch.Groups["prefix"];
				// A prefix is declared only once on the root; repeats are ignored by _parsePrefix.
				if (gr.Success)
				{
					_parsePrefix(gr.Value);
				}
				innerMch = innerMch.NextMatch();
			}
		}

		/// <summary>
		/// Add prefix to document root xml as a namespace 
		/// </summary>
		private void _parsePrefix(string prefix)
		{
			string nsTagAttrName = "xmlns:" + prefix;

			XmlElement node = _doc.DocumentElement;

			// Without a document element nothing can be declared, which is the case before
			// LoadSource has created _doc.
			if (node != null && !node.HasAttribute(nsTagAttrName))
			{
				XmlAttribute xmlns = _doc.CreateAttribute(nsTagAttrName, XmlNamespaces.XmlnsNamespace);
				node.Attributes.Append(xmlns);
			}
		}
		#endregion

		#region build help "strings"

		/// <summary>
		/// get entity definition for custom elements of the specified kind
		/// </summary>
		private string _getDefTag(ElementKind type)
		{
			StringBuilder sb = new StringBuilder();

			// The entity starts with the standard tag for the kind: div for Container, p for
			// Paragraph, span otherwise.
			switch (type)
			{
				case ElementKind.Container:
					sb.Append("div");
					break;
				case ElementKind.Paragraph:
					sb.Append("p");
					break;
				default:
					sb.Append("span");
					break;
			}

			// Example: Paragraph tags "note" and "tip" give <!ENTITY % customblock "p|note|tip">;
			// the order follows Hashtable enumeration.
			foreach (ElementInfo info in _tags.Values)
			{
				if (info.Kind == type)
				{
					sb.Append("|" + info.Name);
				}
			}

			sb.Insert(0, "<!ENTITY % " +
				(type == ElementKind.Container ? "customcontainer" : (type == ElementKind.Paragraph ? "customblock" : "custominline")) +
				" \"");

			sb.Append("\">");

			return sb.ToString();
		}

		/// <summary>
		/// Make custom tags definition string to output
		/// </summary>
		private string _makeDocumentDTD()
		{
			// Container tags get %Block; content and all other kinds get %Inline;, and every tag's
			// attribute list starts with %attrs;.
			string format = "<!ELEMENT {0} {1}>\n<!ATTLIST {0} \n %attrs; \n {2}\n>\n";
			StringBuilder sb = new StringBuilder();
			foreach (ElementInfo info in _tags.Values)
			{
				sb.Append(string.Format(format,
					info.Name,
					info.Kind == ElementKind.Container ? "%Block;" : "%Inline;",
					_makeAttrs(info)));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Make custom attribute definition string to output
		/// </summary>
		private string _makeAtts()
		{
			// 'customattrs' - type definition for all supported custom xml attributes
			StringBuilder sb = new StringBuilder();
			foreach (string name in _attrs)
			{
				sb.Append(string.Format("\n{0} CDATA #IMPLIED\n", name));
			}
			// Example: attributes "x" and "y" give <!ENTITY % customattrs "\nx CDATA #IMPLIED\n\ny
			// CDATA #IMPLIED\n">; with none the entity body is empty.
			sb.Insert(0, "<!ENTITY % customattrs \"");
			sb.Append("\">");
			return sb.ToString();
		}

		/// <summary>
		/// Make attributes for custom tag
		/// </summary>
		private string _makeAttrs(ElementInfo info)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string attrName in info.Attributes.Keys)
			{
				sb.Append(attrName + " ");
				List<string> values = (List<string>)info.Attributes[attrName];
				// An empty value list becomes CDATA; values such as "a" and "b" become the
				// enumeration (a|b), each entry ending in #IMPLIED.
				if (values.Count == 0)
				{
					sb.Append("CDATA");
				}
				else
				{
					sb.Append("(");
					for (int i = 0; i < values.Count; i++)
					{
						sb.Append(values[i]);
						if (i < values.Count - 1)
						{
							sb.Append("|");
						}
					}
					sb.Append(")");
				}
				sb.Append(" #IMPLIED\n");
			}
			return sb.ToString();
		}
		#endregion
		#endregion

		#region nested types
		/// <summary>
		/// Keep all document information for one custom element
		/// </summary>
		internal class ElementInfo
		{
			public string Name;
			public ElementKind Kind;
			/// <summary>
			/// Maps an attribute name to a List&lt;string&gt; of allowed values; an empty list
			/// means any text.
			/// </summary>
			public Hashtable Attributes;
			/// <summary>
			/// True only for entries added by RegisterElement, which marks them for
			/// RemoveUnusedElements.
			/// </summary>
			public bool IsUserDefined;

			public ElementInfo(string name, ElementKind kind)
			{
				Name = name;
				Kind = kind;
				Attributes = new Hashtable();
			}
		}

		/// <summary>
		/// Specifies conversion direction
		/// </summary>
		internal enum ConversionMode
		{
			Import = 0,
			Export = 1,
		}

		/// <summary>
		/// Specifies container type for custom element
		/// </summary>
		internal enum ElementKind
		{
			Paragraph = 0,
			Inline = 1,
			Container = 2,
		}
		#endregion
	}
	#endregion
}
