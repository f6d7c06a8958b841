/*
 * Converts markup between an editing form for HTML, where custom tags carry a namespace prefix,
 * and a plain XML form, and builds DTD fragments that describe those tags. Load parses a
 * tag-definition XML into CustomElement entries, which always include entries named by the
 * bookmark and hyperlink constants. It then merges their names into the block and inline tag lists
 * and prepares a scratch XmlDocument. ConvertText parses each input into that document's parent
 * element, runs anchor handling for the chosen mode, and sends every node through ConvertNode.
 * ConvertNode renames custom elements, turns shape elements under the WordPrefixV prefix into img,
 * and swaps stylesheet links for inlined style blocks and back. Load must run before any text
 * conversion, and the file paths it needs come from the EditorSink.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;

namespace C1.Win.Xhtml
{
	#region CustomTagSupport class
	/// <summary>
	/// This class provides the "logic" behind the custom tags support.
	/// </summary>
	internal class CustomTagSupport 
	{
		/// <summary>
		/// Only the built-in bookmark and hyperlink entries are set up here, through Init. m_doc
		/// and the tag lists stay null until Load, so ConvertText returns an empty string before
		/// then, and the ad hoc tag methods rely on the lists that Load sets.
		/// </summary>
		public CustomTagSupport()
		{
			m_hasTags = false;
			m_hasAttributes = false;
			// These attribute names are handed to Common.CopyAttributes whenever ConvertNode
			// rebuilds a custom element.
			m_supportedTypes = new List<string>(new string[] {Const.CustomTags.XMLNSC1, Const.CustomTags.C1TagReplace});
			m_elements = new List<CustomElement>();
			m_customElementsAndAttributes = new Hashtable();
			m_attributes = new List<string>();
			m_doc = null;

			Init();
		}

		#region Consts
		/// <summary>
		/// This is an XPath union, not a regex. It selects bookmark and hyperlink elements under
		/// the prefix, and AddWordV binds that prefix to a namespace before running it.
		/// </summary>
		private static string regexCustomTagsToHTML = string.Format ("//{0}:{1} | //{0}:{2}",
							   Const.Namespaces.C1Prefix, Const.CustomTags.C1Bookmark, Const.CustomTags.C1Hyperlink);
		private const string regexWordV = @"<?xml:namespace\s*[^>]*prefix\s*=\s*(?<prefix>\w+)[^>]*>";
		/// <summary>
		/// For "&lt;v:shape id=\"a\"&gt;" this captures "v". A closing tag such as
		/// "&lt;/v:shape&gt;" does not match, because '/' is neither a word character nor a colon.
		/// </summary>
		private const string regexPrefixes = @"<(?<prefix>\w*):[^>]*>";
		/// <summary>
		/// For the style "width:68.25pt;height:50.25pt" this yields the pairs width/68.25pt and
		/// height/50.25pt. Names are word characters only.
		/// </summary>
		private const string regexStyle = @"\s*(?<name>\w+):\s*(?<value>[\w|.]+)";
		#endregion 
		#region Types
		/// <summary>
		/// Block and Container names both go into the block tag list. In the DTD, only Container
		/// gets the %Block; content model.
		/// </summary>
		internal enum ElementType
		{
			Block,
			Inline,
			Container,
		};
		internal enum ConvertMode
		{
			ToXML,
			ToHTML
		}

		/// <summary>
		/// A single tag definition, shared by the name map and the m_elements list.
		/// </summary>
		internal class CustomElement
		{
			public string Name;
			public ElementType Type;
			/// <summary>
			/// Maps each attribute name to a List&lt;string&gt; of allowed values.
			/// GetElementAttributes writes an empty list as CDATA and a non-empty list as an
			/// enumeration.
			/// </summary>
			public Hashtable Attributes;
			/// <summary>
			/// This is set only by AddAdHocTag, and RemoveAdHocTags deletes exactly the entries
			/// that carry it.
			/// </summary>
			public bool IsAdHoc;

			public CustomElement(string name, ElementType type)
			{
				Name = name;
				Type = type;
				Attributes = new Hashtable();
			}
		}
		#endregion 
		#region Methods
		#region Public
		/// <summary>
		/// The order matters here: the definitions must be parsed before their names can be merged
		/// into the tag lists. If info is malformed, LoadXml throws inside ParseTagInfo, before the
		/// scratch document is rebuilt.
		/// </summary>
		public void Load(string info)
		{
			m_blockTags = Common.StandardBlockXHTMLElements;
			m_inlineTags = Common.StandardInlineXHTMLElements;
			m_emptyTags = Common.StandardEmptyXHTMLElements;
			ParseTagInfo(info);

			// The scratch document is reused by every ConvertText call. Its single child is the
			// parent element whose content gets replaced, and a null XmlResolver keeps external
			// resources from being fetched.
			m_doc = new XmlDocument();
			m_doc.XmlResolver = null;
			m_doc.PreserveWhitespace = true;
			XmlNamespaceManager manager = new XmlNamespaceManager(m_doc.NameTable);
			manager.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);

			// Create parent node
			XmlElement parent = m_doc.CreateElement(Const.CustomTags.TempParentElement);
			// The custom prefix is declared on the parent so that prefixed content can be placed
			// under it.
			XmlAttribute attr = m_doc.CreateAttribute("xmlns:" + Const.Namespaces.C1Prefix, Const.Namespaces.XMLNS);
			parent.Attributes.Append(attr);
			m_doc.AppendChild(parent);
			
			// Parse new tags
			foreach(CustomElement ce in m_customElementsAndAttributes.Values)
			{
				switch(ce.Type)
				{
					case ElementType.Block:
					case ElementType.Container:
						m_blockTags.Add(ce.Name);				
						break;
					case ElementType.Inline:
						m_inlineTags.Add(ce.Name);
						break;
				}
			}
			// Sorting happens once, after all names are in the lists. AddAdHocTag re-sorts after
			// each insert to keep the same order.
			m_blockTags.Sort();
			m_inlineTags.Sort();
		}

		/// <summary>
		/// Ad hoc entries are collected first, because removing them from m_elements while
		/// enumerating it would throw.
		/// </summary>
		public void RemoveAdHocTags()
		{
			List<CustomElement> remElements = new List<CustomElement>();
			foreach (CustomElement ce in m_elements)
			{
				if (ce.IsAdHoc) remElements.Add(ce);
			}

			foreach (CustomElement ce in remElements)
			{
				m_elements.Remove(ce);
				string name = ce.Name;
				m_customElementsAndAttributes.Remove(name);

				// An inline entry is looked up only in the inline list, and any other type only in
				// the block list, matching where AddAdHocTag put it.
				if (ce.Type == ElementType.Inline && m_inlineTags.Contains(name))
				{
					m_inlineTags.Remove(name);
				}
				else if (m_blockTags.Contains(name))
				{
					m_blockTags.Remove(name);
				}
			}
		}

		/// <summary>
		/// The type comes from the parent: a Container parent gives Block, and any other parent
		/// gives Inline. A name that already exists keeps its entry and its stored type.
		/// </summary>
		public ElementType AddAdHocTag(ElementType parentElementType, XmlNode node)
		{
			string elementName = node.Name;
			CustomElement elem;
			ElementType type;

			if (parentElementType == ElementType.Container)
				type = ElementType.Block;
			else
				type = ElementType.Inline;

			if (!m_customElementsAndAttributes.ContainsKey(elementName))
			{
				elem = new CustomElement(elementName, type);
				elem.IsAdHoc = true;
				m_customElementsAndAttributes[elementName] = elem;
				m_elements.Add(elem);

				if (type == ElementType.Inline)
				{
					if (!m_inlineTags.Contains(elementName))
					{
						m_inlineTags.Add(elementName);
						m_inlineTags.Sort();
					}
				}
				else if (!m_blockTags.Contains(elementName))
				{
					m_blockTags.Add(elementName);
					m_blockTags.Sort();
				}
			}
			else elem = m_customElementsAndAttributes[elementName] as CustomElement;


			// Make sure that the attributes are present list
			foreach (XmlAttribute attr in node.Attributes)
			{
				// Each attribute found on the node gets an empty value list, so the DTD declares
				// it as CDATA.
				elem.Attributes[attr.Name] = new List<string>();
			}

			// The returned type is the one derived from the parent, even when an existing entry
			// with that name has a different type.
			return type;
		}
		public void ConvertToHTML(XmlNode node)
		{
			ConvertToHTML(node, true);
		}
		/// <summary>
		/// AdjustAnchors works on the whole owner document, not only on this node's subtree.
		/// Removing the node when ConvertNode yields null means that children are not visited in
		/// that case.
		/// </summary>
		public void ConvertToHTML(XmlNode node, bool convertAnchorsToCustomBookmarks)
		{
			bool isCorrected = false;
			if (convertAnchorsToCustomBookmarks) AdjustAnchors(node);
			XmlNode newNode = ConvertNode(node, ConvertMode.ToHTML, ref isCorrected);
			if (newNode == null)
			{
				XmlNodeHelper.RemoveNode(node, true);
				return;
			}
			// New node must be used (e.g. v:shape -> img)
			if (newNode != node) XmlNodeHelper.ReplaceNode(node, newNode, false);

			// The children of the replacement are converted, not the children of the original
			// node.
			ConvertChildNodesPart(newNode, ConvertMode.ToHTML, ref isCorrected);
		}

		/// <summary>
		/// isCorrected is only ever set to true during conversion. The caller of ConvertToXML
		/// therefore keeps its own starting value unless Word markup was changed or a tag-replace
		/// attribute was used.
		/// </summary>
		public string ConvertToHTML(string xml)
		{
			bool isCorrected = false;
			return ConvertText(xml, ConvertMode.ToHTML, ref isCorrected);
		}
		public string ConvertToXML(string html, ref bool isCorrected)
		{
			return ConvertText(html, ConvertMode.ToXML, ref isCorrected);
		}
	    /// <summary>
	    /// Init always fills the map, so this returns true from construction onward.
	    /// </summary>
	    public bool HasTags()
		{
		    return (m_customElementsAndAttributes != null && m_customElementsAndAttributes.Count > 0);
        }
        public bool HasAttributes()
        {
            return (m_attributes != null && m_attributes.Count > 0);
        }
		#endregion

		#region Internal
		/// <summary>
		/// For a block definition named "note", this produces &lt;!ENTITY % customblock
		/// "p|note"&gt;. Inline entries start from span and container entries from div.
		/// </summary>
		public string DTDEntityBlockTags
		{
			get
			{
				return GetTagsEntityDefinition(ElementType.Block); 
			}
		}
		public string DTDEntityInlineTags
		{
			get
			{
				return GetTagsEntityDefinition(ElementType.Inline);
			}
		}
		public string DTDEntityContainerTags
		{
			get
			{
				return GetTagsEntityDefinition(ElementType.Container);
			}
		}
		public string DTDTagsDefinition
		{
			get { return GetTagsDefinition(); }
		}
		public string DTDAttributesDefinition
		{
			get
			{
				return GetAttributesDefinition();
			}
		}
		
		/// <summary>
		/// This returns the live list. ParseTagInfo replaces it with a new list on every Load, so a
		/// reference taken earlier stops tracking the entries.
		/// </summary>
		public List<CustomElement> Elements
		{
			get
			{
				return m_elements;
			}
		}

		public List<string> Attributes
		{
			get
			{
				return m_attributes;
			}
		}

		internal EditorSink EditorSink
		{
			get
			{
				return m_sink;
			}

			set
			{
				m_sink = value;
			}
		}
		#endregion 

		#region Private
		/// <summary>
		/// Assigning by name overwrites any entry with the same name in the map, while m_elements
		/// gets a new item on each call.
		/// </summary>
		private void Init()
		{
			// Initialize default objects
			if (m_customElementsAndAttributes == null)
				m_customElementsAndAttributes = new Hashtable();
			// Create 'default' bookmark &  hyperlink
			string name = Const.CustomTags.C1Bookmark;
			CustomElement bookmark = new CustomElement(name, ElementType.Inline);
			m_customElementsAndAttributes[ name ] = bookmark;
			m_elements.Add(bookmark);


			name = Const.CustomTags.C1Hyperlink;
			CustomElement hyperlink = new CustomElement(name, ElementType.Inline);
			m_customElementsAndAttributes[name] = hyperlink;
			m_elements.Add(hyperlink);
		}

		/// <summary>
		/// Converts anchors with names to bookmarks and links.
		/// </summary>
        private void AdjustAnchors(XmlNode node)
		{
			if (null == node) return;

            // A document can be passed in directly, and it is then used as its own owner.
            XmlDocument doc = node is XmlDocument ? node as XmlDocument : node.OwnerDocument;
			if (doc != null)
			{
				//Namespace
				XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
				manager.AddNamespace(string.Empty, Const.Namespaces.XHTML);
				manager.AddNamespace("xhtml", Const.Namespaces.XHTML);
				// In XPath 1.0 an unprefixed name matches only elements that have no namespace.
				// The second branch therefore covers plain a elements, and the xhtml-prefixed
				// branch covers those in the XHTML namespace.
				foreach (XmlNode e in doc.SelectNodes("//xhtml:a[@name] | //a[@name]", manager))
				{
					// A named anchor that also has an href becomes a hyperlink, and one without an
					// href becomes a bookmark.
					string newName = e.Attributes["href"] != null ? Const.CustomTags.C1Hyperlink : Const.CustomTags.C1Bookmark;
					XmlElement newElement = XmlNodeHelper.ReplaceNode(e, newName, true, true) as XmlElement;
					newElement.SetAttribute("xmlns", Const.Namespaces.C1);
				}
			}
		}
		/// <summary>
		/// Runs in ToXML mode, before node conversion. It turns bookmark and hyperlink elements
		/// back into a elements, first looking in the root element's namespace and then in the C1
		/// namespace.
		/// </summary>
		private void AddWordV(XmlDocument doc)
		{
			string xmlns = doc.DocumentElement.NamespaceURI;
			XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
			manager.AddNamespace(Const.Namespaces.C1Prefix, xmlns);

			XmlNodeList list = doc.SelectNodes(regexCustomTagsToHTML, manager);
			foreach (XmlNode x in list)
			{
				ConvertVToA(x);
			}
			// The retry happens only when the first search found nothing and the root namespace
			// differs from the C1 namespace, so the same nodes are never converted twice.
			if (list.Count == 0 && string.Compare(xmlns, Const.Namespaces.C1) != 0)
			{
				manager.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);
				list = doc.SelectNodes(regexCustomTagsToHTML, manager);
				foreach (XmlNode x in list)
				{
					ConvertVToA(x);
				}
			}
		}
		/// <summary>
		/// The a element is created in the root's namespace and gets every attribute except the
		/// namespace declarations.
		/// </summary>
		private XmlNode ConvertVToA(XmlNode node)
		{
			XmlDocument doc = node.OwnerDocument;
			XmlNode newNode = doc.CreateNode(
				node.NodeType, "a", doc.DocumentElement.NamespaceURI);
			foreach (XmlAttribute fromAttr in node.Attributes)
			{
				if (!fromAttr.Name.StartsWith("xmlns"))
				{
					XmlAttribute toAttr = node.OwnerDocument.CreateAttribute(fromAttr.Name);
					toAttr.Value = fromAttr.Value;
					newNode.Attributes.Append(toAttr);
				}
			}
			XmlNodeHelper.ReplaceNode(node, newNode, true);
			return newNode;
		}

		
		/// <summary>
		/// Clears all definitions and adds the built-in bookmark and hyperlink again, so HasTags is
		/// never false afterwards. Info whose root element is not the root tag leaves only the
		/// built-in elements, and LoadXml throws on malformed info.
		/// </summary>
		private void ParseTagInfo(string info)
		{
			// Fresh collections are created before Init, so entries from an earlier Load are
			// discarded.
			m_customElementsAndAttributes = new Hashtable();
			m_elements = new List<CustomElement>();
			m_attributes = new List<string>();
			Init();

			if (!string.IsNullOrEmpty(info))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null; // to ignore external resolution network access
				doc.LoadXml(info);

				XmlNode root = doc.DocumentElement;
				if (root.Name != Const.CustomTags.RootTag)
					return;

				// Parse <Element> section.
				foreach (XmlNode node in root.ChildNodes)
				{
					if (node.Name == Const.CustomTags.Elements)
						ParseElementNodes(node);						
					else if (node.Name == Const.CustomTags.Attributes)
						ParseAttributeNodes(node);
				}
			}
			// Both flags reflect the state after parsing, and HasTags is computed from the map.
			m_hasTags = m_customElementsAndAttributes.Count > 0;
			m_hasAttributes = m_attributes.Count > 0;
		}

		/// <summary>
		/// Only children named by the InlineTag, BlockTag and ContainerTag constants are read. Any
		/// other child is ignored.
		/// </summary>
		private void ParseElementNodes(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == Const.CustomTags.InlineTag)
					ParseTagsByType(child, ElementType.Inline);
				else if (child.Name == Const.CustomTags.BlockTag)
					ParseTagsByType(child, ElementType.Block);
				else if (child.Name == Const.CustomTags.ContainerTag)
					ParseTagsByType(child, ElementType.Container);
			}
		}

		/// <summary>
		/// Global attribute names are read from Attribute children. Unnamed children are skipped,
		/// and duplicate names are kept.
		/// </summary>
		private void ParseAttributeNodes(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == Const.CustomTags.Attribute)
				{
					string att = (child as XmlElement).GetAttribute(Const.CustomTags.NameAttr);
					if (!string.IsNullOrEmpty(att))
					{
						m_attributes.Add(att);
					}
				}
			}
		}

		private void ParseTagsByType(XmlNode container, ElementType type)
		{
			foreach (XmlNode child in container.ChildNodes)
			{
				// Check must-be-present attributes
				XmlElement el = child as XmlElement;
				// Non-element children, other element names and elements without a name attribute
				// are skipped silently.
				if (el == null || 
					el.Name != Const.CustomTags.ElementTag || 
					!el.HasAttribute(Const.CustomTags.NameAttr))
					continue;

				string name = el.GetAttribute(Const.CustomTags.NameAttr);
				CustomElement element = new CustomElement(name, type);

				foreach (XmlNode attCont in child.ChildNodes)
				{
					XmlElement att = attCont as XmlElement;
					if (att == null ||
						att.Name != Const.CustomTags.AttributeAttr ||
						!att.HasAttribute(Const.CustomTags.NameAttr))
						continue;

					// Create list of values. Do not add <Possible> elements here. This is refreshed on load.
					string attName = att.GetAttribute(Const.CustomTags.NameAttr);
					List<string> values = new List<string>();
					foreach (XmlNode value in attCont.ChildNodes)
					{
						if (value.Name != Const.CustomTags.ValueAttr)
							continue;
						values.Add(value.InnerText);
					}
					
					element.Attributes[attName] = values;
				}
				// A repeated name replaces the map entry, but m_elements gets every parsed
				// definition appended.
				m_customElementsAndAttributes[ name ] = element;
				m_elements.Add(element);
			}
		}

		/// <summary>
		/// Any failure while parsing the text into the scratch parent, including a missing m_doc
		/// before Load, returns an empty string instead of throwing.
		/// </summary>
		private string ConvertText(string text, ConvertMode mode, ref bool isCorrected)
		{
			try
			{
				m_doc.FirstChild.InnerXml = ConvertCustXmlToXML(text);
			}
			catch (Exception)
			{
				return string.Empty;
			}
			// Anchors are renamed before the node walk, so the walk sees their custom names and
			// rebuilds them like any other custom element.
			if (mode == ConvertMode.ToXML) AddWordV(m_doc);
			else if (mode == ConvertMode.ToHTML) AdjustAnchors(m_doc);

			ConvertChildNodesPart(m_doc.FirstChild, mode, ref isCorrected);
			return m_doc.FirstChild.InnerXml;
		}
		/// <summary>
		/// Replacements and removals are collected during the loop and applied afterwards. The loop
		/// also iterates over a copied list, so changes to ChildNodes cannot disturb it.
		/// </summary>
		private void ConvertChildNodesPart(XmlNode node, ConvertMode mode, ref bool isCorrected)
		{
			Hashtable hash = new Hashtable();
			List<XmlNode> remNodes = new List<XmlNode>();
			foreach (XmlNode n in new List<XmlNode>(node.ChildNodes.Cast<XmlNode>()))
			{
				XmlNode newNode = ConvertNode(n, mode, ref isCorrected);
				if (newNode == null) remNodes.Add(n);
				// New node must be used (e.g. v:shape -> img)
				else if (newNode != n) hash[n] = newNode;

				// The recursion goes into the original child, before that child is swapped for its
				// replacement.
				ConvertChildNodesPart(n, mode, ref isCorrected);
			}
			if (hash.Count > 0)
			{
				foreach (DictionaryEntry de in hash)
				{
					XmlNodeHelper.ReplaceNode(de.Key as XmlNode, de.Value as XmlNode, true);
				}
			}
			foreach (XmlNode n in remNodes)
			{
				XmlNodeHelper.RemoveNode(n);
			}
		}
		/// <summary>
		/// Returns the element to keep, a new element to put in its place, or null to drop it.
		/// Non-element nodes pass through unchanged.
		/// </summary>
		private XmlNode ConvertNode(XmlNode node, ConvertMode mode, ref bool isCorrected)
		{

			XmlElement el = node as XmlElement;
			// No need to convert anything
			if (el == null)
			{
				return node;
			}

			XmlElement retEl = el;
			// In ToXML mode, the tag-replace attribute supplies the name to look up, so an element
			// can be mapped back to a custom tag whatever its own name is.
			bool usesc1tagreplace = mode == ConvertMode.ToXML && el.HasAttribute(Const.CustomTags.C1TagReplace);
			string name = usesc1tagreplace ? el.GetAttribute(Const.CustomTags.C1TagReplace) : el.LocalName;
			if (name == "html")
			{
				AddNamespaceDeclaration(el, mode);
			}
			else if (name == "head")
			{
				AddCustomStyle(el, mode);
			}
			else if (name == "style")
			{
				retEl = ConvertStylesheet(el, mode);
			}
			else if (name == "link")
			{
				retEl = ConvertLink(el, mode);
			}
			else if (!string.IsNullOrEmpty(el.Prefix) && el.Prefix != Const.Namespaces.C1Prefix)
			{
				// Shapes under the WordPrefixV prefix become img elements. Elements under the
				// WordPrefixO prefix are removed in place, and el is still returned so the caller
				// leaves them alone. Other foreign prefixes are kept as they are.
				if (el.Prefix == Const.Namespaces.WordPrefixV)
				{
					retEl = ConvertWordV(el);
					isCorrected = true;
				}
				else if (el.Prefix == Const.Namespaces.WordPrefixO)
				{
					XmlNodeHelper.RemoveNode(node, false);
					isCorrected = true;
				}
			}
			else if (m_customElementsAndAttributes[name] is CustomElement)
			{
				// ToHTML creates prefix:name in the C1 namespace, and ToXML creates the bare name
				// in no namespace.
				retEl = el.OwnerDocument.CreateElement(
					mode == ConvertMode.ToHTML ? Const.Namespaces.C1Prefix + ":" + name : name,
					mode == ConvertMode.ToHTML ? Const.Namespaces.C1 : "");
				Common.CopyAttributes(el, retEl, m_supportedTypes);
				if (usesc1tagreplace)
				{
					isCorrected = true;
				}
			}
			return retEl;
		}
		
		private void AddNamespaceDeclaration(XmlElement el, ConvertMode mode)
		{
			if (mode == ConvertMode.ToHTML)
			{
				XmlAttribute att = el.OwnerDocument.CreateAttribute(
					"xmlns:" + Const.Namespaces.C1Prefix, Const.Namespaces.XMLNS);
				att.Value = Const.Namespaces.C1;
				el.Attributes.Append(att);
			}
			else
			{
				el.RemoveAttribute(Const.Namespaces.C1Prefix);
			}
		}

		/// <summary>
		/// For each definition this adds a rule such as "prefix\:note {display:inline}". Container
		/// and block entries get display:block. The tag marks the rule block so that
		/// ConvertStylesheet drops it in ToXML mode.
		/// </summary>
		private void AddCustomStyle(XmlElement el, ConvertMode mode)
		{
			if (mode == ConvertMode.ToHTML)
			{
				XmlElement style = el.OwnerDocument.CreateElement("style", el.NamespaceURI);
				style.SetAttribute(Const.CustomTags.C1Tag, Const.CustomTags.CustomStyleTagID);
				style.SetAttribute("type", "text/css");
				StringBuilder sb = new StringBuilder();
				foreach (CustomElement ce in m_customElementsAndAttributes.Values)
				{
					sb.Append(string.Format(
						"{0}\\:{1} {{display:{2}}}\n",
						Const.Namespaces.C1Prefix,
						ce.Name,
						ce.Type == ElementType.Inline ? "inline" : "block"));
				}
				style.InnerText = sb.ToString();
				el.AppendChild(style);
			}
		}

		/// <summary>
		/// This reverses what ToHTML produced. The generated custom style block is dropped, and an
		/// import block turns back into a link with the stored href, type and id. Any other style
		/// block has its selectors rewritten.
		/// </summary>
		private XmlElement ConvertStylesheet(XmlElement el, ConvertMode mode)
		{
			string tag = el.GetAttribute(Const.CustomTags.C1Tag);
			if (tag == Const.CustomTags.CustomStyleTagID)
			{
				if (mode == ConvertMode.ToXML)
					return null;
				else
					return el;
			}
			else if (tag == Const.CustomTags.ImportStyleTagID)
			{
				if (mode == ConvertMode.ToXML)
				{
					el.InnerXml = string.Empty;
					XmlElement e = el.OwnerDocument.CreateElement("link", el.NamespaceURI);
					e.SetAttribute("rel", "stylesheet");
					e.SetAttribute("href", el.GetAttribute(Const.CustomTags.C1Href));
					e.SetAttribute("type", el.GetAttribute(Const.CustomTags.C1Type));
					if (el.HasAttribute("id"))
						e.SetAttribute("id", el.GetAttribute("id"));
					return e;
				}
				else return el;
			}

			el.InnerText =
				ConvertStyleSheet(el.InnerText, mode);
			return el;
		}

		private XmlElement ConvertLink(XmlElement el, ConvertMode mode)
		{
			if (mode != ConvertMode.ToHTML)
				return el;

			string rel = el.GetAttribute("rel");
			// The rel value is compared without regard to case. Non-stylesheet links are returned
			// untouched.
			if (string.IsNullOrEmpty(rel) ||
				rel.ToLowerInvariant() != "stylesheet")
			{
				return el;
			}

			// Clean up empty links to CSS
			el.InnerXml = string.Empty;

			string href = el.GetAttribute("href");
			// The linked file is read and inlined, and the original href and type are kept in
			// attributes so that the ToXML conversion can rebuild the link.
			string cssString = GetImportCSSString(href);

            XmlElement newEl = el.OwnerDocument.CreateElement("style", el.NamespaceURI);
            newEl.SetAttribute(Const.CustomTags.C1Tag, Const.CustomTags.ImportStyleTagID);
            newEl.SetAttribute(Const.CustomTags.C1Href, el.GetAttribute("href"));
            newEl.SetAttribute(Const.CustomTags.C1Type, el.GetAttribute("type"));
            if (el.HasAttribute("id"))
                newEl.SetAttribute("id", el.GetAttribute("id"));
            newEl.InnerText = this.ConvertStyleSheet(cssString, mode);
            return newEl;
		}

		private XmlElement ConvertWordV(XmlElement shape)
		{
			// Strip down picture data
			//INPUT: <v:shape id="Picture_x0020_1" o:spid="_x0000_i1025" type="#_x0000_t75" style="width:68.25pt;height:50.25pt;visibility:visible;mso-wrap-style:square">
			//	<v:imagedata src="file://c:\your%20name\somefolder\Image.bmp" o:title="" recolor="t" type="frame" />
			//</v:shape>
			//OUTPUT: <img src="file://c:\your%20name\somefolder\Image.bmp"  o:title="" width="68.25" height="50.25"/>
			if (shape.LocalName != "shape")
				return null;

			string src = null;
			// Only the first imagedata child is used, and the loop stops there.
			foreach(XmlNode node in shape)
			{
				XmlElement e = node as XmlElement;
				if (e != null && e.LocalName == "imagedata")
				{
					src = e.GetAttribute("src");

					// When the sink's project, media or document paths map the source to a local
					// media file, that file is used instead.
					string localSrcPath = Common.GetLocalMediaPath(src, m_sink.GetProjectPath(), m_sink.GetMediaPath(), m_sink.GetDocPath());
					if (localSrcPath != null)
						src = localSrcPath;

					// The comparison is case-sensitive, so only a lowercase .wmz extension drops
					// the shape.
					if (Path.GetExtension(src) == ".wmz") return null;
					else break;
				}
			}

			if (!string.IsNullOrEmpty(src))
			{
				string alt = null;
				string width = null;
				string height = null;


				//style = "width:51.75pt;height:120.75pt;visibility:visible"
				string style = shape.GetAttribute("style");
				if (!string.IsNullOrEmpty(style))
				{
					// Parse attributes
					Regex r;
					Match m;

					r = new Regex(regexStyle, RegexOptions.IgnoreCase | RegexOptions.Singleline);
					for (m = r.Match(style); m.Success; m = m.NextMatch())
					{
						if (m.Groups["name"].Success && m.Groups["value"].Success)
						{
							string name = m.Groups["name"].Value.Trim().ToLowerInvariant();
							string val = m.Groups["value"].Value.Trim();

							if (name == "alt")
							{
								alt = val;
							}
							else if (name == "width")
							{
								// Width and height values such as "68.25pt" go through
								// Common.ConvertToPoints. An alt value is taken only from the
								// style text.
								width = Common.ConvertToPoints(val);
							}
							else if (name == "height")
							{
								height = Common.ConvertToPoints(val);
							}
						}
					}

				}

				// The img is created with no namespace. A shape with no imagedata, or with an
				// empty src, returns null and is removed.
				XmlElement img = shape.OwnerDocument.CreateElement("img");
				img.SetAttribute("src", src);
				if (!string.IsNullOrEmpty(width))
				{
					img.SetAttribute("width", width);
				}
				if (!string.IsNullOrEmpty(height))
				{
					img.SetAttribute("height", height);
				}
				if (!string.IsNullOrEmpty(alt))
				{
					img.SetAttribute("alt", alt);
				}
				return img;
			}
			
			return null;
		}

		// Convert CSS content of the linked file
		// (just to be able use it)
		internal string GetImportCSSString(string href)
		{
			return GetImportCSSString(href, m_sink.GetDocPath());
		}
		internal string GetImportCSSString(string href, string path)
		{
			// A missing file gives an empty string. A file whose full path is already being read
			// also gives an empty string, which stops import cycles.
			string hrefAbsolute = Common.MakeAbsolutePath(path, true, href);
			if (!File.Exists(hrefAbsolute))
				return string.Empty;
			string fullPath = Path.GetFullPath(hrefAbsolute);
			if (m_readingStylesheets.Contains(fullPath))
				return string.Empty;

			string line = null;
			// The first line is read with the default encoding only to look for @charset. Then the
			// file is reopened with the encoding found there, and an unknown encoding name falls
			// back to the default.
			Encoding trueEncoding = Encoding.Default;

			using (StreamReader r = new StreamReader(hrefAbsolute, trueEncoding))
			{
				line = r.ReadLine();
			}
			if (line != null && line.StartsWith("@charset"))
			{
				string encodingName = Common.GetCharset(line ?? "");
				try
				{
					trueEncoding = (string.IsNullOrEmpty(encodingName)) ? Encoding.Default : Encoding.GetEncoding(encodingName);
				}
				catch
				{
					trueEncoding = Encoding.Default;
				}
			}

			// Read contents
			StringBuilder sb = new StringBuilder();
			using (StreamReader r = new StreamReader(hrefAbsolute, trueEncoding))
			{
				while (!r.EndOfStream)
				{
					line = r.ReadLine();

					string lineLowercase = line.Trim().ToLowerInvariant();
					if (lineLowercase.StartsWith("@import"))
					{
						try
						{
							// The file name is parsed from the lowercased line. Any failure while
							// resolving or reading it skips just that @import.
							string importHref = Common.GetImportedFileName(lineLowercase);
							// A file still being read is not imported again.
							m_readingStylesheets.Add(fullPath);
							try
							{
								// A nested import is resolved relative to the importing file's
								// directory. If A imports B and B imports A, the inner read of A
								// returns empty, because A's path is in the set.
								sb.Append(GetImportCSSString(importHref, Path.GetDirectoryName(hrefAbsolute)));
							}
							finally
							{
								m_readingStylesheets.Remove(fullPath);
							}
						}
						catch
						{
							// Ignore @import tag
						}
					}
					else if (!lineLowercase.StartsWith("@charset"))
					{
						// Lines that are neither @import nor @charset are copied untrimmed.
						sb.Append(line + "\n");
					}
				}
			}
			return sb.ToString();
		}

		internal string GetCSSString(string value)
		{
			string[] lines = value.Split('\n');

			StringBuilder sb = new StringBuilder();
			foreach (string line in lines)
			{
				string lineLowercase = line.Trim().ToLowerInvariant();
				if (lineLowercase.StartsWith("@import"))
				{
					try
					{
						string href = Common.GetImportedFileName(lineLowercase);
						sb.Append(GetImportCSSString(href, m_sink.GetDocPath()));
					}
					catch
					{
						// Ignore @import tag
					}
				}
				else if (!lineLowercase.StartsWith("@charset"))
				{
					sb.Append(line.Trim() + "\n");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Finds the rules by brace depth, skipping comments, and rewrites only the selector part of
		/// each rule; a rule's body is converted the same way, so nested rules (a media block) keep
		/// their braces. The text after the last top-level rule is dropped.
		/// </summary>
		internal string ConvertStyleSheet(string text, ConvertMode mode)
		{
			return ConvertStyleSheet(text, mode, false);
		}

		/// <summary>
		/// For "note { color:red }" in ToHTML mode, open becomes 5, the selector is "note ", and
		/// the body " color:red " has no braces, so keepTail returns it whole. The result is
		/// "prefix\:note { color:red }".
		/// </summary>
		private string ConvertStyleSheet(string text, ConvertMode mode, bool keepTail)
		{
			StringBuilder sb = new StringBuilder();
			int depth = 0, start = 0, open = -1;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '/' && i + 1 < text.Length && text[i + 1] == '*')
				{
					int close = text.IndexOf("*/", i + 2);
					// An unterminated comment runs to the end of the text. Braces inside comments
					// never change depth.
					i = (close < 0) ? text.Length - 1 : close + 1;
				}
				else if (text[i] == '{')
				{
					if (depth++ == 0)
						open = i;
				}
				else if (text[i] == '}' && depth > 0 && --depth == 0)
				{
					// The selector text runs from the end of the previous rule to the opening
					// brace, so comments between rules become part of it.
					string selector = text.Substring(start, open - start);
					string accordingProperties = text.Substring(open + 1, i - open - 1);
					sb.Append(ConvertSelector(selector, mode));
					sb.Append("{" + ConvertStyleSheet(accordingProperties, mode, true) + "}");
					start = i + 1;
				}
			}
			// Nested bodies keep their trailing declarations. At the top level, text after the
			// last closed rule is dropped, and so is an unclosed rule.
			if (keepTail)
				sb.Append(text.Substring(start));
			return sb.ToString();
		}

		/// <summary>
		/// Renames custom tag names inside a selector, only where the name stands as a whole token
		/// between separators. In ToHTML mode "x" becomes prefix\:x, and ToXML reverses this. The
		/// colon is escaped as CSS selectors require. After a replacement, the search continues
		/// just past the new tag.
		/// </summary>
		private string ConvertSelector(string selector, ConvertMode mode)
		{
			string repl = selector;
			foreach (string ce in m_customElementsAndAttributes.Keys)
			{
				// ToXML looks for the escaped prefixed form and ToHTML looks for the bare name.
				string oldTag = mode == ConvertMode.ToXML ? Const.Namespaces.C1Prefix + "\\:" + ce : ce;
				string newTag = mode == ConvertMode.ToXML ? ce : Const.Namespaces.C1Prefix + "\\:" + ce;
				int newLen = newTag.Length, oldLen = oldTag.Length;

				bool fContinue = true;
				int pos = 0;
				while (fContinue)
				{
					pos = repl.IndexOf(oldTag, pos);
					fContinue = pos >= 0;
					if (fContinue)
					{
						int len = repl.Length;
						// find a tag
						int prevPos = pos - 1;
						int nextPos = pos + oldLen;
						// For "div note, p", "note" sits at 4 between ' ' and ',' and is replaced.
						// In "my-note", the '-' before the name blocks the match.
						if ((prevPos < 0 || IsSeparator(repl[prevPos])) &&
							(nextPos >= len || IsSeparator(repl[nextPos])))
						{
							// we can replace it
							repl = repl.Substring(0, prevPos + 1) + newTag + repl.Substring(nextPos);
							// Skipping past the new tag matters because in ToHTML mode it still
							// contains the name after a separator colon. Searching from the old
							// position would match it again and again.
							pos = prevPos + 1 + newLen;
						}
						else
						{
							pos = nextPos;
						}
					}
				}
			}

			return repl;
		}
		private bool IsSeparator(char ch)
		{
			// Letters, digits, '_', '.' and '-' count as part of a name. Any other character ends
			// it.
			return !char.IsLetterOrDigit(ch) &&
				ch != '_' && ch != '.' && ch != '-';
		}
        private string ConvertCustXmlToXML(string text)
        {
            // Find <xml:namespaces prefix="v"> tags
            string res = text;

            Regex r = new Regex(regexWordV, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // The search restarts from the beginning each time, because every found tag is cut out
            // of the string.
            for (int p = res.IndexOf("<?xml:namespace"); p >= 0; p = res.IndexOf("<?xml:namespace"))
            {
                int p2 = res.IndexOf('>', p);
                if (p2 > 0)
                {
                    string cont = res.Substring(p, p2 - p + 1);
                    Match m = r.Match(cont);
                    if (m.Success)
                    {
                        Group g = m.Groups["prefix"];
                        if (g != null && !string.IsNullOrEmpty(g.Value))
                        {
                            EnsureNamespace(g.Value);
                        }
                    }
                    // Cut the tag
                    res = res.Substring(0, p) + res.Substring(p2 + 1);
                }
                else
                {
                    // An opening with no closing '>' stops the loop, and that tag stays in the
                    // text.
                    break;
                }
            }
            // Scan everything for additional namespaces.
            EnsureNamespaces(res);
            // Every prefix found in an opening tag is declared on the scratch parent before the
            // text is parsed into it.
            return res;
        }
        private void EnsureNamespaces(string text)
        {
            Regex r = new Regex(regexPrefixes, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            for (Match m = r.Match(text); m.Success; m = m.NextMatch())
            {
                Group prefGrp = m.Groups["prefix"];
                if (prefGrp.Success)
                {
                    EnsureNamespace(prefGrp.Value);
                }
            }
        }
        /// <summary>
        /// Declares the prefix only once, and only when the scratch parent already exists.
        /// </summary>
        private void EnsureNamespace(string name)
        {
            string att = "xmlns:" + name;
            XmlElement el = m_doc.DocumentElement;
            if (el != null && !(el.HasAttribute(att)))
            {
                XmlAttribute ats = m_doc.CreateAttribute(att, Const.Namespaces.XMLNS);
                el.Attributes.Append(ats);
            }
        }

		#region Definition generation 
		private string GetTagsEntityDefinition(ElementType type)
		{
			StringBuilder ret = new StringBuilder();		
			
			// Use container to validate 
			string containerTag;
			switch (type)
			{
				case ElementType.Container:
					containerTag = "div";
					break;
				case ElementType.Block:
					containerTag = "p";
					break;
				default:
					containerTag = "span";
					break;
			}
			ret.Append(containerTag);
			foreach (CustomElement elem in m_customElementsAndAttributes.Values)
			{
				if (elem.Type == type)
				{
					ret.Append("|" + elem.Name); 
				}
			}
			string prefix;
			switch (type)
			{
				case ElementType.Container:
					prefix = "customcontainer";
					break;
				case ElementType.Block:
					prefix = "customblock";
					break;
				default:
					prefix = "custominline";
					break;
			}
			ret.Insert(0, "<!ENTITY % " + prefix + " \"");
			ret.Append("\">"); 
			return ret.ToString();
		}
		
		private string GetTagsDefinition()
		{
			StringBuilder ret = new StringBuilder();
			foreach (CustomElement elem in m_customElementsAndAttributes.Values)
			{
				// Container entries get %Block; content, while block and inline entries get
				// %Inline;. Every entry also gets the shared %attrs; list.
				ret.Append(string.Format("<!ELEMENT {0} {1}>\n<!ATTLIST {0} \n %attrs; \n {2}\n>\n", 
					elem.Name,
					elem.Type == ElementType.Container? "%Block;" : "%Inline;",
					GetElementAttributes(elem)
					));
			}
			return ret.ToString();
		}

		private string GetAttributesDefinition()
		{
			StringBuilder ret = new StringBuilder();
			foreach(string s in m_attributes)
{
ret.Append(string.Format("\n{0} CDATA #IMPLIED\n",
s));	
			}
// With no attributes the result is <!ENTITY % customattrs "">. Each name adds "name CDATA
// #IMPLIED".
ret.Insert(0, "<!ENTITY % customattrs \"");
ret.Append("\">");
return ret.ToString();
		}

		private string GetElementAttributes(CustomElement element)
		{
			StringBuilder ret = new StringBuilder();

			// For an attribute "align" with the values left and right, this writes "align
			// (left|right) #IMPLIED". With no values it writes "align CDATA #IMPLIED".
			foreach (string s in element.Attributes.Keys)
			{
				ret.Append(s + " ");
				List<string> attValues = element.Attributes[s] as List<string>;
				if (attValues.Count == 0)
				{
					ret.Append("CDATA");
				}
				else
				{
					ret.Append("(");
					for (int i = 0; i < attValues.Count; i++)
					{
						ret.Append(attValues[i]);
						if (i < attValues.Count - 1)
							ret.Append("|");
					}
					ret.Append(")");
				}
				ret.Append(" #IMPLIED\n");
			}
			return ret.ToString();
		}
		#endregion 
		
		#endregion 
		#endregion

		#region Fields

        /// <summary>
        /// The sink supplies the project, media and document paths used for images and stylesheets.
        /// </summary>
        private EditorSink m_sink = new EditorSink();
		private bool m_hasTags;
        private bool m_hasAttributes;
		private List<string> m_supportedTypes;
		private List<CustomElement> m_elements;
		/// <summary>
		/// Maps each tag name to its CustomElement. It holds the built-in, parsed and ad hoc
		/// entries, and every generated style and DTD fragment is built from it.
		/// </summary>
		private Hashtable m_customElementsAndAttributes;
		private List<string> m_attributes;
		private XmlDocument m_doc;
		private HashSet<string> m_readingStylesheets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Set only by Load. Custom and ad hoc names are merged in and kept sorted.
		/// </summary>
		private List<string> m_blockTags;
		private List<string> m_inlineTags;
		private List<string> m_emptyTags;
		#endregion Fields
	}

	#endregion 
}
