/*
 * Converts document markup between an XML form and an HTML form for editing, where tags declared
 * in an info string are written as prefixed, namespaced elements in HTML mode and as plain
 * elements in XML mode. Load must run first: it reads the info into the tag and attribute tables,
 * adds each tag to the block or inline element lists and builds the scratch document that string
 * conversion parses into. ConvertString swaps anchors and bookmark tags, then walks the tree
 * through ConvertChildren and ConvertNode, which rewrite html, head, style, link, Word-prefixed
 * and custom elements. Style text is rewritten by ConvertStyleSheet and ConvertStyleNames, and
 * linked or imported stylesheets are read in by GetImportCSSString. The same tables also produce
 * DTD entity, element and attribute declarations.
 */
using System;
using System.Xml;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace C1.Win.Xhtml
{
	internal class CustomTagSupport
	{
		/// <summary>
		/// Container tags share the block element list and display:block with Block tags, but only
		/// Container tags get %Block; content and the DIV base in their DTD entity.
		/// </summary>
		internal enum ElementType { Block, Inline, Container };
		internal enum ConvertMode { ToXML = 0, ToHTML = 1 };
		/// <summary>
		/// One declared or ad hoc tag, keyed by Name in _customTags and also held in
		/// _customTagsList.
		/// </summary>
		internal class CustomElement
		{
			public string Name;
			public ElementType Type;
			/// <summary>
			/// Maps an attribute name to a List&lt;string&gt; of allowed values; an empty list is
			/// declared as CDATA in the DTD.
			/// </summary>
			public Hashtable Attributes;
			/// <summary>
			/// Set only by AddAdHocTag; RemoveAdHocTags drops exactly these entries.
			/// </summary>
			public bool IsAdHoc;

			public CustomElement(string name, ElementType type)
			{
				Name = name;
				Type = type;
				Attributes = new Hashtable();
			}
		}

		/// <summary>
		/// Matches a namespace processing instruction and captures its prefix value, which
		/// CorrectXmlString declares on the scratch root.
		/// </summary>
		const string NSPrefix = "<?xml:namespace\\s*[^>]*prefix\\s*=\\s*(?<prefix>\\w+)[^>]*>";
		/// <summary>
		/// Captures the prefix of an opening tag such as &lt;o:p&gt;; closing tags fail at the
		/// slash, and a tag with no colon directly after its name does not match.
		/// </summary>
		const string TagsWithNamespaces = "<(?<prefix>\\w*):[^>]*>";
		/// <summary>
		/// Captures name:value pairs from a VML shape style; the value class also admits '|' and
		/// '.', so "width:12.5pt" gives name width and value 12.5pt.
		/// </summary>
		const string ShapeStyle = "\\s*(?<name>\\w+):\\s*(?<value>[\\w|.]+)";
		/// <summary>
		/// XPath union that selects both bookmark and hyperlink elements under the prefix, which
		/// the caller binds to a namespace before selecting.
		/// </summary>
		static string CustomBookmarkTagsPath =
string.Format("//{0}:{1} | //{0}:{2}",
							Const.Namespaces.C1Prefix,
							Const.CustomTags.C1Bookmark,
							Const.CustomTags.C1Hyperlink);

		/// <summary>
		/// Supplies the project, media and document paths used to resolve image sources and
		/// stylesheet files.
		/// </summary>
		EditorSink _editorSink = new EditorSink();

		HashSet<string> _importingFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		bool _hasCustomTags;
		bool _hasCustomAttributes;

		/// <summary>
		/// Attributes left out when a custom element is rebuilt by ConvertNode.
		/// </summary>
		List<string> _exceptAttributes;

		/// <summary>
		/// Holds the same elements as _customTags in insertion order; a name declared twice is
		/// listed twice but keeps only the last entry in the table.
		/// </summary>
		List<CustomElement> _customTagsList;
		Hashtable _customTags;
		List<string> _customAttributes;

		/// <summary>
		/// Scratch document set up by Load, whose single root is the temp parent element that
		/// ConvertString fills with the fragment.
		/// </summary>
		XmlDocument _document;

		/// <summary>
		/// Standard element lists extended with the custom tags by Load and AddAdHocTag, and kept
		/// sorted after each change.
		/// </summary>
		List<string> _blockXHTMLElements;
		List<string> _inlineXHTMLElements;
		List<string> _emptyXHTMLElements;

		/// <summary>
		/// After construction only the two bookmark tags are known and _document is null, so
		/// ConvertString fails inside its try block and returns an empty string until Load has run.
		/// </summary>
		public CustomTagSupport()
		{
			_hasCustomTags = _hasCustomAttributes = false;
			_customTags = new Hashtable();
			_customTagsList = new List<CustomElement>();
			_customAttributes = new List<string>();
			_exceptAttributes = new List<string>(new string[] { Const.CustomTags.XMLNSC1, Const.CustomTags.C1TagReplace });
			_document = null;
			AddC1BookmarkInfo();
		}

		internal EditorSink EditorSink
		{
			get { return _editorSink; }
			set { _editorSink = value; }
		}

		/// <summary>
		/// Registers the bookmark and hyperlink tags as inline; ReadInfo calls this after clearing
		/// the tables, so both tags survive every reload.
		/// </summary>
		void AddC1BookmarkInfo()
		{
			if (_customTags == null)
				_customTags = new Hashtable();
			var name = Const.CustomTags.C1Bookmark;
			var element = new CustomElement(name, ElementType.Inline);
			_customTags[name] = element;
			_customTagsList.Add(element);
			name = Const.CustomTags.C1Hyperlink;
			element = new CustomElement(name, ElementType.Inline);
			_customTags[name] = element;
			_customTagsList.Add(element);
		}

		/// <summary>
		/// Searches the whole owner document, not only the subtree under node, and replaces each
		/// named anchor with a custom tag.
		/// </summary>
		void ConvertAnchorsToCustomBookmarks(XmlNode node)
		{
			if (node == null)
				return;

			// An XmlDocument has no OwnerDocument, so it is used directly.
			var document = (node is XmlDocument) ? node as XmlDocument : node.OwnerDocument;
			if (document != null)
			{
				var ns = new XmlNamespaceManager(document.NameTable);
				ns.AddNamespace(string.Empty, Const.Namespaces.XHTML);
				ns.AddNamespace("xhtml", Const.Namespaces.XHTML);

				// The default-namespace binding does not apply to unprefixed XPath names, so the
				// second branch is what matches anchors in no namespace.
				var anchors = document.SelectNodes("//xhtml:a[@name] | //a[@name]", ns);

				for (var i = 0; i < anchors.Count; i++)
				{
					var parent = anchors[i];
					// A named anchor with an href becomes the hyperlink tag and one without
					// becomes the bookmark tag, e.g. <a name="x" href="#y"> gives the hyperlink
					// tag.
					var name = parent.Attributes["href"] != null ? Const.CustomTags.C1Hyperlink : Const.CustomTags.C1Bookmark;
					var replacedNode = XmlNodeHelper.ReplaceNode(parent, name, true, true);
					(replacedNode as XmlElement).SetAttribute("xmlns", Const.Namespaces.C1);
				}
			}
		}

		/// <summary>
		/// First binds the prefix to the root's own namespace; only when that finds nothing and the
		/// root is not already in the custom namespace does it retry with the custom namespace.
		/// </summary>
		void ConvertCustomBookmarksToAnchors(XmlDocument document)
		{
			var C1Namespace = document.DocumentElement.NamespaceURI;
			var ns = new XmlNamespaceManager(document.NameTable);
			ns.AddNamespace(Const.Namespaces.C1Prefix, C1Namespace);
			var bookmarks = document.SelectNodes(CustomBookmarkTagsPath, ns);
			foreach (XmlNode bookmark in bookmarks)
				ReplaceCustomBookmarkWithAnchor(bookmark);
			if (bookmarks.Count == 0 && string.Compare(C1Namespace, Const.Namespaces.C1) != 0)
			{
				ns.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);
				bookmarks = document.SelectNodes(CustomBookmarkTagsPath, ns);
				foreach (XmlNode bookmark in bookmarks)
					ReplaceCustomBookmarkWithAnchor(bookmark);
			}
		}

		/// <summary>
		/// Builds an &lt;a&gt; in the root's namespace with every attribute except xmlns
		/// declarations copied over, puts it where the bookmark was and returns it.
		/// </summary>
		XmlNode ReplaceCustomBookmarkWithAnchor(XmlNode bookmark)
		{
			var doc = bookmark.OwnerDocument;

			var anchor = doc.CreateNode(bookmark.NodeType, Const.Tags.A, doc.DocumentElement.NamespaceURI);
			foreach (XmlAttribute attr in bookmark.Attributes)
			{
				// Drops both xmlns and xmlns:prefix attributes so the anchor does not carry the
				// custom namespace back into the output.
				if (!attr.Name.StartsWith("xmlns"))
				{
					XmlAttribute anchorAttribute = bookmark.OwnerDocument.CreateAttribute(attr.Name);
					anchorAttribute.Value = attr.Value;
					anchor.Attributes.Append(anchorAttribute);
				}
			}
			XmlNodeHelper.ReplaceNode(bookmark, anchor, true);
			return anchor;
		}

		/// <summary>
		/// Reloads the tag tables from info, then rebuilds the scratch document; a malformed info
		/// string throws from LoadXml and is not caught here.
		/// </summary>
		public void Load(string info)
		{
			_blockXHTMLElements = Common.StandardBlockXHTMLElements;
			_inlineXHTMLElements = Common.StandardInlineXHTMLElements;
			_emptyXHTMLElements = Common.StandardEmptyXHTMLElements;
			ReadInfo(info);
			_document = new XmlDocument();
			// Null resolver keeps parsing from fetching DTDs or entities, and preserved whitespace
			// lets InnerXml come back unchanged apart from conversions.
			_document.XmlResolver = null;
			_document.PreserveWhitespace = true;
			XmlNamespaceManager manager = new XmlNamespaceManager(_document.NameTable);
			manager.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);
			XmlElement temp = _document.CreateElement(Const.CustomTags.TempParentElement);
			// Declares the custom prefix on the temp root so fragments using it can be parsed
			// under that root.
			XmlAttribute attr = _document.CreateAttribute("xmlns:" + Const.Namespaces.C1Prefix, Const.Namespaces.XMLNS);
			temp.Attributes.Append(attr);
			_document.AppendChild(temp);
			// Container tags go into the block list with Block tags; the lists are sorted
			// afterwards, as AddAdHocTag does after each insert.
			foreach (CustomElement tag in _customTags.Values)
			{
				switch (tag.Type)
				{
					case ElementType.Block:
					case ElementType.Container:
						_blockXHTMLElements.Add(tag.Name);
						break;
					case ElementType.Inline:
						_inlineXHTMLElements.Add(tag.Name);
						break;
				}
			}
			_blockXHTMLElements.Sort();
			_inlineXHTMLElements.Sort();
		}

		/// <summary>
		/// Collects the ad hoc tags first because removing from _customTagsList while enumerating
		/// it would throw.
		/// </summary>
		public void RemoveAdHocTags()
		{
			List<CustomElement> AdHocTags = new List<CustomElement>();
			foreach (
			CustomElement tag in
				_customTagsList)
			{
				if (tag.IsAdHoc)
					AdHocTags.Add(tag);
			}

			foreach (CustomElement tag in AdHocTags)
			{
				_customTagsList.Remove(tag);
				string name = tag.Name;
				_customTags.Remove(name);
				// An inline tag is taken from the inline list; anything else, or an inline name
				// missing there, is looked up in the block list.
				if (tag.Type == ElementType.Inline && _inlineXHTMLElements.Contains(name))
					_inlineXHTMLElements.Remove(name);
				else if (_blockXHTMLElements.Contains(name))
					_blockXHTMLElements.Remove(name);
			}
		}

		/// <summary>
		/// Registers an unknown element found under a parent of the given type: under a Container
		/// it becomes Block, otherwise Inline.
		/// </summary>
		public ElementType AddAdHocTag(ElementType parentElementType, XmlNode node)
		{
			string name = node.Name;

			CustomElement element;
			ElementType newType;
			// The returned type is computed from the parent even when the name is already known,
			// so it can differ from the stored element's type.
			if (parentElementType == ElementType.Container)
				newType = ElementType.Block;
			else
				newType = ElementType.Inline;

			// A name already in the table keeps its existing entry and type; only its attribute
			// list is updated below.
			if (!_customTags.ContainsKey(name))
			{
				element = new CustomElement(name, newType);
				element.IsAdHoc = true;
				_customTags[name] = element;
				_customTagsList.Add(element);
				if (newType == ElementType.Inline)
				{
					if (!_inlineXHTMLElements.Contains(name))
					{
						_inlineXHTMLElements.Add(name);
						_inlineXHTMLElements.Sort();
					}
				}
				else
				{
					if (!_blockXHTMLElements.Contains(name))
					{
						_blockXHTMLElements.Add(name);
						_blockXHTMLElements.Sort();
					}
				}
			}
			else
				element = _customTags[name] as CustomElement;
			// Each attribute of the node is declared with an empty value list, which replaces any
			// allowed values already stored under that name and makes it CDATA.
			foreach (XmlAttribute attr in node.Attributes)
			{
				element.Attributes[attr.Name] = new List<string>();
			}
			return newType;
		}

		public void ConvertToHTML(XmlNode node)
		{
			ConvertToHTML(node, true);
		}

		/// <summary>
		/// Converts node itself first; a null result removes it, a different node replaces it, and
		/// conversion then continues over the children of whichever node remains.
		/// </summary>
		public void ConvertToHTML(XmlNode node, bool convertAnchorsToCustomBookmarks)
		{
			bool isCorrected = false;
			if (convertAnchorsToCustomBookmarks)
				ConvertAnchorsToCustomBookmarks(node);

			// isCorrected is local here, so Word conversions in this path are not reported to the
			// caller.
			XmlNode newNode = ConvertNode(node, ConvertMode.ToHTML, ref isCorrected);
			if (newNode == null)
			{
				XmlNodeHelper.RemoveNode(node, true);
				return;
			}

			if (newNode != node)
				XmlNodeHelper.ReplaceNode(node, newNode, false);

			ConvertChildren(newNode, ConvertMode.ToHTML, ref isCorrected);
		}

		public string ConvertToHTML(string xml)
		{
			bool isCorrected = false;
			return ConvertString(xml, ConvertMode.ToHTML, ref isCorrected);
		}

		/// <summary>
		/// isCorrected is only ever set to true by the conversion, so the caller's value stays as
		/// it was when nothing needs correcting.
		/// </summary>
		public string ConvertToXML(string html, ref bool isCorrected)
		{
			return ConvertString(html, ConvertMode.ToXML, ref isCorrected);
		}

		/// <summary>
		/// The two bookmark tags are always in the table, so this returns true after construction
		/// and after every Load.
		/// </summary>
		public bool HasTags()
		{
			return (_customTags != null && _customTags.Count > 0);
		}

		public bool HasAttributes()
		{
			return (_customAttributes != null && _customAttributes.Count > 0);
		}

		public string DTDEntityBlockTags
		{
			get { return GetEntity(ElementType.Block); }
		}

		public string DTDEntityInlineTags
		{
			get { return GetEntity(ElementType.Inline); }
		}

		public string DTDEntityContainerTags
		{
			get { return GetEntity(ElementType.Container); }
		}

		public string DTDTagsDefinition
		{
			get { return GetDTDTagsDefinition(); }
		}

		public string DTDAttributesDefinition
		{
			get
			{
				return GetAttributesDefinition();
			}
		}

		public List<CustomElement> Elements
		{
			get { return _customTagsList; }
		}

		public List<string> Attributes
		{
			get { return _customAttributes; }
		}

		/// <summary>
		/// Expects a root RootTag with Elements and Attributes children; elements are grouped under
		/// inline, block and container tags, each ElementTag naming its attributes and their
		/// allowed values.
		/// </summary>
		void ReadInfo(string info)
		{
			_customTags = new Hashtable();
			_customTagsList = new List<CustomElement>();
			_customAttributes = new List<string>();
			AddC1BookmarkInfo();
			// An empty or null info leaves only the bookmark tags and no custom attributes.
			if (!string.IsNullOrEmpty(info))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(info);
				XmlNode node = doc.DocumentElement;
				// Only a document whose root element is the expected root is read. Any other info
				// leaves just the two bookmark tags.
				if (node.Name != Const.CustomTags.RootTag)
					return;

				foreach (XmlNode child in node.ChildNodes)
				{
					if (child.Name == Const.CustomTags.Elements)
						AddElements(child);
					else if (child.Name == Const.CustomTags.Attributes)
						AddAttributes(child);
				}
			}
			// The bookmark tags make _customTags non-empty, so _hasCustomTags is set to true here
			// on every call.
			_hasCustomTags = _customTags.Count > 0;
			_hasCustomAttributes = _customAttributes.Count > 0;
		}

		void AddElements(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == Const.CustomTags.InlineTag)
					AddCustomTags(child, ElementType.Inline);
				else if (child.Name == Const.CustomTags.BlockTag)
					AddCustomTags(child, ElementType.Block);
				else if (child.Name == Const.CustomTags.ContainerTag)
					AddCustomTags(child, ElementType.Container);
			}
		}

		void AddAttributes(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.Name == Const.CustomTags.Attribute)
				{
					string name = (child as XmlElement).GetAttribute(Const.CustomTags.NameAttr);
					if (!string.IsNullOrEmpty(name))
						_customAttributes.Add(name);
				}
			}
		}

		/// <summary>
		/// Entries that are not elements, use a different name or lack the name attribute are
		/// skipped, as are attribute entries inside them that fail the same checks.
		/// </summary>
		void AddCustomTags(XmlNode node, ElementType type)
		{
			foreach (XmlNode tag in node.ChildNodes)
			{
				XmlElement element = tag as XmlElement;
				if (element == null || element.Name != Const.CustomTags.ElementTag || !element.HasAttribute(Const.CustomTags.NameAttr))
					continue;
				string name = element.GetAttribute(Const.CustomTags.NameAttr);
				CustomElement customElement = new CustomElement(name, type);

				foreach (XmlNode child in tag.ChildNodes)
				{
					XmlElement attrElement = child as XmlElement;
					if (attrElement == null || attrElement.Name != Const.CustomTags.AttributeAttr || !attrElement.HasAttribute(Const.CustomTags.NameAttr))
						continue;
					string attrName = attrElement.GetAttribute(Const.CustomTags.NameAttr);
					List<string> attrValues = new List<string>();
					// Each ValueAttr child adds one allowed value, so two values give an
					// enumerated list and none gives CDATA.
					foreach (XmlNode valueNode in child.ChildNodes)
					{
						if (valueNode.Name == Const.CustomTags.ValueAttr)
							attrValues.Add(valueNode.InnerText);
					}
					customElement.Attributes[attrName] = attrValues;
				}
				_customTags[name] = customElement;
				_customTagsList.Add(customElement);
			}
		}

		/// <summary>
		/// Parses str into the scratch root, converts it in place and returns the root's inner XML;
		/// any parse failure returns an empty string instead of throwing.
		/// </summary>
		string ConvertString(string str, ConvertMode mode, ref bool isCorrected)
		{
			try
			{
				// CorrectXmlString strips namespace processing instructions and declares every tag
				// prefix on the root before parsing, so prefixed Word tags parse.
				_document.FirstChild.InnerXml = CorrectXmlString(str);
			}
			catch (Exception)
			{
				return "";
			}
			// Anchors and bookmark tags are swapped before the walk so ConvertNode sees the
			// converted bookmark elements.
			if (mode == ConvertMode.ToXML)
				ConvertCustomBookmarksToAnchors(_document);
			else if (mode == ConvertMode.ToHTML)
				ConvertAnchorsToCustomBookmarks(_document);

			ConvertChildren(_document.FirstChild, mode, ref isCorrected);
			return _document.FirstChild.InnerXml;
		}

		/// <summary>
		/// Replacements and removals are collected and applied after the loop, because changing
		/// node.ChildNodes while enumerating it would break the enumeration.
		/// </summary>
		void ConvertChildren(XmlNode node, ConvertMode mode, ref bool isCorrected)
		{
			Hashtable tableOfReplaced = new Hashtable();
			List<XmlNode> nodesToRemove = new List<XmlNode>();
			// Each child's own subtree is converted before the child itself is replaced or
			// removed.
			foreach (XmlNode child in node.ChildNodes)
			{
				XmlNode convertedChild = ConvertNode(child, mode, ref isCorrected);
				if (convertedChild == null)
					nodesToRemove.Add(child);
				else if (convertedChild != child)
					tableOfReplaced[child] = convertedChild;
				ConvertChildren(child, mode, ref isCorrected);
			}

			if (tableOfReplaced.Count > 0)
			{
				foreach (DictionaryEntry r in tableOfReplaced)
					XmlNodeHelper.ReplaceNode(r.Key as XmlNode, r.Value as XmlNode, true);
			}
			foreach (XmlNode nodeToRemove in nodesToRemove)
				XmlNodeHelper.RemoveNode(nodeToRemove);
		}

		/// <summary>
		/// Returns node unchanged when nothing applies, a new node to replace it, or null to have
		/// the caller remove it.
		/// </summary>
		XmlNode ConvertNode(XmlNode node, ConvertMode mode, ref bool isCorrected)
		{
			XmlElement element = node as XmlElement;
			if (element == null)
				return node;

			XmlNode newNode = element;

			// In XML mode an element carrying the replace attribute is handled under the name
			// stored in that attribute instead of its own name.
			bool isIncorrectedElement = (mode == ConvertMode.ToXML) && element.HasAttribute(Const.CustomTags.C1TagReplace);
			string elementName = isIncorrectedElement ? element.GetAttribute(Const.CustomTags.C1TagReplace) : element.LocalName;
			if (elementName == Const.Tags.HTML)	//Sets xmlns:x attribue for custom tags
				CorrectHTMLElement(element, mode);
			else if (elementName == Const.Tags.HEAD)//Adds style with custom tags description
				CorrectHEADElement(element, mode);
			else if (elementName == Const.Tags.STYLE)	// Corrects element CSS style
				newNode = CorrectOrConvertStyle(element, mode);
			else if (elementName == Const.Tags.LINK)	// Converts link attribute rel="stylesheet" to <style />
				newNode = ConvertLink(element, mode);
			else if (!string.IsNullOrEmpty(element.Prefix) &&
							element.Prefix != Const.Namespaces.C1Prefix)
			{
				if (element.Prefix == Const.Namespaces.WordPrefixV)	// Converts Word vml graphics tags to img elements
				{
					newNode = ConvertVmlGraphicsToIMG(element);
					isCorrected = true;
				}
				else if (element.Prefix == Const.Namespaces.WordPrefixO)
				{
					// Word "o:" elements are dropped by returning null, so the caller removes them.
					// This reports the document as corrected.
					newNode = null;
					isCorrected = true;
				}
			}
			else if (_customTags[elementName] is CustomElement)	// Correct custom element description
			{
				// For HTML the element becomes prefix:name in the custom namespace; for XML it
				// becomes name with no namespace; attributes are copied except the two in
				// _exceptAttributes.
				newNode = element.OwnerDocument.CreateElement(mode == ConvertMode.ToHTML ? Const.Namespaces.C1Prefix + ":" + elementName : elementName,
																									 mode == ConvertMode.ToHTML ? Const.Namespaces.C1 : "");
				Common.CopyAttributes(element, newNode as XmlElement, _exceptAttributes);
				if (isIncorrectedElement)
					isCorrected = true;
			}

			return newNode;
		}

		/// <summary>
		/// In HTML mode adds an xmlns:prefix declaration with the custom namespace as its value, so
		/// prefixed custom elements resolve in the output.
		/// </summary>
		void CorrectHTMLElement(XmlElement element, ConvertMode mode)
		{
			if (mode == ConvertMode.ToHTML)
			{
				XmlAttribute attr = element.OwnerDocument.CreateAttribute("xmlns:" + Const.Namespaces.C1Prefix,
																																	Const.Namespaces.XMLNS);
				attr.Value = Const.Namespaces.C1;
				element.Attributes.Append(attr);
			}
			else
			{
				element.RemoveAttribute(Const.Namespaces.C1Prefix);
			}
		}

		/// <summary>
		/// In HTML mode appends a style block marked with the custom style id holding one rule per
		/// tag, e.g. a Block tag note gives "prefix\:note {display:block}"; the backslash escapes
		/// the colon in the CSS selector.
		/// </summary>
		void CorrectHEADElement(XmlElement element, ConvertMode mode)
		{
			if (mode == ConvertMode.ToHTML)
			{
				XmlElement style = element.OwnerDocument.CreateElement(Const.Tags.STYLE, element.NamespaceURI);
				style.SetAttribute(Const.CustomTags.C1Tag, Const.CustomTags.CustomStyleTagID);
				style.SetAttribute("type", "text/css");
				StringBuilder longStyle = new StringBuilder();
				foreach (CustomElement tag in _customTags.Values)
				{
					// Only Inline maps to inline; Block and Container both map to block.
					longStyle.Append(string.Format("{0}\\:{1} {{display:{2}}}\n", Const.Namespaces.C1Prefix, tag.Name,
																					(tag.Type == ElementType.Inline) ? "inline" : "block"));
				}
				style.InnerText = longStyle.ToString();
				element.AppendChild(style);
			}
		}

		/// <summary>
		/// Three cases by the marker attribute: the generated custom style is kept for HTML and
		/// dropped for XML, an imported style turns back into a link for XML, and any other style
		/// has its text rewritten.
		/// </summary>
		XmlElement CorrectOrConvertStyle(XmlElement element, ConvertMode mode)
		{
			string tag = element.GetAttribute(Const.CustomTags.C1Tag);
			if (tag == Const.CustomTags.CustomStyleTagID)
				return ((mode == ConvertMode.ToHTML) ? element : null);
			else if (tag == Const.CustomTags.ImportStyleTagID)
			{
				// In HTML mode an imported style element falls through and is returned unchanged.
				if (mode != ConvertMode.ToHTML)
				{
					element.InnerXml = "";
					XmlElement link = element.OwnerDocument.CreateElement(Const.Tags.LINK, element.NamespaceURI);
					link.SetAttribute("rel", "stylesheet");
					link.SetAttribute("href", element.GetAttribute(Const.CustomTags.C1Href));
					link.SetAttribute("type", element.GetAttribute(Const.CustomTags.C1Type));
					if (element.HasAttribute("id"))
						link.SetAttribute("id", element.GetAttribute("id"));
					return link;
				}
			}
			else
				element.InnerText = ConvertStyleSheet(element.InnerText, mode);
			return element;
		}

		/// <summary>
		/// In HTML mode turns a stylesheet link into a style element holding the file's CSS,
		/// remembering href, type and id so CorrectOrConvertStyle can rebuild the link for XML.
		/// </summary>
		XmlElement ConvertLink(XmlElement element, ConvertMode mode)
		{
			if (mode != ConvertMode.ToHTML)
				return element;
			string rel = element.GetAttribute("rel");
			if (string.IsNullOrEmpty(rel) || rel.ToLowerInvariant() != "stylesheet")
				return element;

			element.InnerXml = "";
			string href = element.GetAttribute("href");
			string cssString = GetImportCSSString(href);
			XmlElement styleElement = element.OwnerDocument.CreateElement(Const.Tags.STYLE, element.NamespaceURI);
			styleElement.SetAttribute(Const.CustomTags.C1Tag, Const.CustomTags.ImportStyleTagID);
			styleElement.SetAttribute(Const.CustomTags.C1Href, element.GetAttribute("href"));
			styleElement.SetAttribute(Const.CustomTags.C1Type, element.GetAttribute("type"));
			if (element.HasAttribute("id"))
				styleElement.SetAttribute("id", element.GetAttribute("id"));
			// A missing file, or one already in the import chain, gives an empty style body but
			// the element is still created.
			styleElement.InnerText = ConvertStyleSheet(cssString, mode);
			return styleElement;
		}

		/// <summary>
		/// Only a v:shape with an imagedata child becomes an img; any other v element, a .wmz image
		/// or a shape without a source returns null and is removed.
		/// </summary>
		XmlElement ConvertVmlGraphicsToIMG(XmlElement element)
		{
			if (element.LocalName != "shape")
				return null;
			string src = null;
			// Stops at the first imagedata child; its src is replaced with the local media path
			// when Common finds one.
			foreach (XmlNode node in element)
			{
				XmlElement child = node as XmlElement;
				if (child != null && child.LocalName == "imagedata")
				{
					src = child.GetAttribute("src");
					string path = Common.GetLocalMediaPath(src, _editorSink.GetProjectPath(), _editorSink.GetMediaPath(), _editorSink.GetDocPath());
					if (path != null)
						src = path;
					// The extension check is case-sensitive, so only a lower-case .wmz is dropped.
					if (Path.GetExtension(src) == ".wmz")
						return null;
					break;
				}
			}
			if (!string.IsNullOrEmpty(src))
			{
				string alt = null, width = null, height = null;
				string style = element.GetAttribute("style");
				if (!string.IsNullOrEmpty(style))
				{
					// Reads alt, width and height from the shape style; width and height pass
					// through Common.ConvertToPoints, so style "width:100pt;height:50pt" yields
					// both attributes.
					Regex r = new Regex(ShapeStyle, RegexOptions.Singleline | RegexOptions.IgnoreCase);
					for (Match m = r.Match(style); m.Success; m = m.NextMatch())
					{
						if (m.Groups["name"].Success && m.Groups["value"].Success)
						{
							string name = m.Groups["name"].Value.Trim().ToLowerInvariant();
							string value = m.Groups["value"].Value.Trim();
							if (name == "alt")
								alt = value;
							else if (name == "width")
								width = Common.ConvertToPoints(value);
							else if (name == "height")
								height = Common.ConvertToPoints(value);
						}
					}
				}
				// The img is created in the scratch document rather than in element's own
				// document.
				XmlElement img = _document.CreateElement(Const.Tags.IMG);
				img.SetAttribute("src", src);
				if (!string.IsNullOrEmpty(width))
					img.SetAttribute("width", width);
				if (!string.IsNullOrEmpty(height))
					img.SetAttribute("height", height);
				if (!string.IsNullOrEmpty(alt))
					img.SetAttribute("alt", alt);
				return img;
			}
			return null;
		}

		internal string GetImportCSSString(string href)
		{
			return GetImportCSSString(href, _editorSink.GetDocPath());
		}

		internal string GetImportCSSString(string href, string path)
		{
			string filename = Common.MakeAbsolutePath(path, true, href);
			if (!File.Exists(filename))	// If the file doesn't exist return the blank string
				return "";
			string fullName = Path.GetFullPath(filename);
			// This name is added to _importingFiles before recursing and removed in a finally, so
			// a cycle such as A importing B importing A ends with an empty string.
			if (_importingFiles.Contains(fullName))
				return "";
			//Check for char's set
			string line = null;
			// The first line is read with the default encoding only to find a @charset rule; an
			// unknown charset name falls back to the default.
			Encoding encoding = Encoding.Default;
			using (StreamReader sr = new StreamReader(filename, encoding))
			{
				line = sr.ReadLine();
			}
			if (line != null && line.StartsWith(Const.Style.Charset))
			{
				string encodingstr = Common.GetCharset(line ?? "");
				try
				{
					encoding = string.IsNullOrEmpty(encodingstr) ? Encoding.Default : Encoding.GetEncoding(encodingstr);
				}
				catch
				{
					encoding = Encoding.Default;
				}
			}
			StringBuilder cssString = new StringBuilder();
			using (StreamReader sr = new StreamReader(filename, encoding))
			{
				while (!sr.EndOfStream)
				{
					line = sr.ReadLine();
					string checkedLine = line.Trim().ToLowerInvariant();
					// Nested @import lines are inlined recursively, relative to the importing
					// file's folder. A failing import is skipped silently. A file already being
					// read further up the import chain is skipped.
					if (checkedLine.StartsWith(Const.Style.Import))
					{
						try
						{
							string importedFileName = Common.GetImportedFileName(checkedLine);
							_importingFiles.Add(fullName);
							try
							{
								cssString.Append(GetImportCSSString(importedFileName, Path.GetDirectoryName(filename)));
							}
							finally
							{
								_importingFiles.Remove(fullName);
							}
						}
						catch
						{ }
					}
					else if (!checkedLine.StartsWith(Const.Style.Charset))
						cssString.Append(line + "\n");
				}
			}
			return cssString.ToString();
		}

		internal string GetCSSString(string value)
		{
			string[] lines = value.Split(new char[] { '\n' });
			StringBuilder cssString = new StringBuilder();
			foreach (string line in lines)
			{
				string readingLine = line.Trim().ToLowerInvariant();
				if (readingLine.StartsWith(Const.Style.Import)) // If the line starts with  import, read the file it's pointing to
				{
					try
					{
						string importedFileName = Common.GetImportedFileName(readingLine);
						cssString.Append(GetImportCSSString(importedFileName, _editorSink.GetDocPath()));
					}
					catch
					{ }
				}
				else if (!readingLine.StartsWith(Const.Style.Charset))
					cssString.Append(line.Trim() + "\n");
			}
			return cssString.ToString();
		}

		internal string ConvertStyleSheet(string text, ConvertMode mode)
		{
			return ConvertStyleSheet(text, mode, false);
		}

		/// <summary>
		/// With keepTail false the text after the last top-level rule is dropped; the recursive
		/// call for a rule body passes true so declarations after nested rules are kept.
		/// </summary>
		private string ConvertStyleSheet(string text, ConvertMode mode, bool keepTail)
		{
			StringBuilder newStyle = new StringBuilder();
			// Rules are found by brace depth, skipping comments, and each body is converted the
			// same way so nested rules keep their braces. Text after the last top-level rule is
			// not preserved.
			int depth = 0, start = 0, open = -1;
			for (int i = 0; i < text.Length; i++)
			{
				// An unclosed comment moves i to the last character, which ends the scan.
				if (text[i] == '/' && i + 1 < text.Length && text[i + 1] == '*')
				{
					int close = text.IndexOf("*/", i + 2);
					i = (close < 0) ? text.Length - 1 : close + 1;
				}
				else if (text[i] == '{')
				{
					if (depth++ == 0)
						open = i;
				}
				else if (text[i] == '}' && depth > 0 && --depth == 0)
				{
					// The selector text runs from just after the previous rule to the opening
					// brace, e.g. in "a{x} b{y}" the second name is " b" with its leading space.
					string name = text.Substring(start, open - start);
					string style = text.Substring(open + 1, i - open - 1);
					newStyle.Append(ConvertStyleNames(name, mode));
					newStyle.Append("{" + ConvertStyleSheet(style, mode, true) + "}");
					start = i + 1;
				}
			}
			if (keepTail)
				newStyle.Append(text.Substring(start));
			return newStyle.ToString();
		}

		/// <summary>
		/// For each custom tag, replaces standalone occurrences of its name in a selector: HTML
		/// mode turns note into prefix\:note and XML mode does the reverse.
		/// </summary>
		private string ConvertStyleNames(string name, ConvertMode mode)
		{
			string convertedString = name;
			foreach (string element in _customTags.Keys)
			{
				string srcElement = ((mode == ConvertMode.ToXML) ?
															(Const.Namespaces.C1Prefix + "\\:" + element) : element);
				string desElement = ((mode == ConvertMode.ToXML) ?
															element : (Const.Namespaces.C1Prefix + "\\:" + element));
				int dl = desElement.Length;
				int sl = srcElement.Length;
				bool proceedReplacing = true; // to proceed replacing in case string
				int startIndex = 0;				// contains many CSS definitions
				// While we haven't finished replacing source element names with destination element names
				while (proceedReplacing)
				{
					startIndex = convertedString.IndexOf(srcElement, startIndex);
					proceedReplacing = (startIndex >= 0);
					if (proceedReplacing)
					{
						int len = convertedString.Length;
						int begin = startIndex - 1;
						int end = startIndex + sl;
						// Both neighbours must be bounds, so in HTML mode "p note" is converted
						// while ".note" and "note-x" are not, since '.' and '-' count as part of a
						// name.
						if ((begin < 0 || IsElementBound(convertedString[begin])) &&
								(end >= len || IsElementBound(convertedString[end])))
						{
							convertedString = convertedString.Substring(0, begin + 1) +
																desElement + convertedString.Substring(end);
							// Resumes at the last character of the inserted text, so the new name
							// is not matched again.
							startIndex = begin + dl;
						}
						else
							startIndex = end;
					}
				}
			}
			return convertedString;
		}

		/// <summary>
		/// Letters, digits, '_', '.' and '-' continue a name; any other character ends it.
		/// </summary>
		bool IsElementBound(char character)
		{
			return (!Char.IsLetterOrDigit(character) && character != '_'
							 && character != '.' && character != '-');
		}

		/// <summary>
		/// Removes each namespace processing instruction, declaring its prefix on the scratch root,
		/// then declares every prefix used by an opening tag; a tag without '&gt;' stops the
		/// removal.
		/// </summary>
		string CorrectXmlString(string xml)
		{
			Regex r = new Regex(NSPrefix, RegexOptions.Singleline | RegexOptions.IgnoreCase);
			int b = xml.IndexOf("<?xml:namespace");
			// The search restarts from the beginning each time because the removed span shortens
			// the string.
			for (; b >= 0; b = xml.IndexOf("<?xml:namespace"))
			{
				int e = xml.IndexOf('>', b);
				if (e > 0)
				{
					string str = xml.Substring(b, e - b + 1);
					Match m = r.Match(str);
					if (m.Success)
					{
						Group g = m.Groups["prefix"];
						if (g != null && !string.IsNullOrEmpty(g.Value))
							AddNSAttribute(g.Value);
					}
					xml = xml.Substring(0, b) + xml.Substring(e + 1);
				}
				else
					break;
			}
			//for Word tags like <o:p>Normal</o:p>
			AddUnknownNamespaces(xml);
			return xml;
		}

		/// <summary>
		/// Declares the prefix of every prefixed opening tag in the text, such as o in &lt;o:p&gt;.
		/// </summary>
		void AddUnknownNamespaces(string xml)
		{
			Regex r = new Regex(TagsWithNamespaces, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			for (Match m = r.Match(xml); m.Success; m = m.NextMatch())
			{
				Group g = m.Groups["prefix"];
				if (g.Success)
					AddNSAttribute(g.Value);
			}
		}

		/// <summary>
		/// Declarations accumulate on the scratch root across calls and are never removed; a prefix
		/// already declared is skipped.
		/// </summary>
		void AddNSAttribute(string name)
		{
			string attrname = "xmlns:" + name;
			XmlElement root = _document.DocumentElement;
			if (root != null && !root.HasAttribute(attrname))
			{
				XmlAttribute attr = _document.CreateAttribute(attrname, Const.Namespaces.XMLNS);
				root.Attributes.Append(attr);
			}
		}

		/// <summary>
		/// Builds a parameter entity listing a base tag then each tag of the type, e.g. Block tags
		/// note and warn give customblock with the P constant, then |note|warn, in table order.
		/// </summary>
		string GetEntity(ElementType type)
		{
			StringBuilder result = new StringBuilder();
			result.Append((type == ElementType.Container) ? Const.Tags.DIV : ((type == ElementType.Block) ? Const.Tags.P : Const.Tags.SPAN));
			foreach (CustomElement tag in _customTags.Values)
			{
				if (tag.Type == type)
					result.Append("|" + tag.Name);
			}
			// The entity name depends on type: customcontainer, customblock or custominline.
			result.Insert(0, "<!ENTITY % " + ((type == ElementType.Container) ? "customcontainer" : ((type == ElementType.Block) ? "customblock" : "custominline")) + " \"");
			result.Append("\">");
			return result.ToString();
		}

		/// <summary>
		/// Declares each tag with %Block; content when it is a Container and %Inline; otherwise,
		/// plus an ATTLIST with %attrs; and its own attributes.
		/// </summary>
		string GetDTDTagsDefinition()
		{
			StringBuilder result = new StringBuilder();
			foreach (CustomElement tag in _customTags.Values)
			{
				result.Append (string.Format ("<!ELEMENT {0} {1}>\n<!ATTLIST {0} \n %attrs; \n {2}\n>\n",
																tag.Name,
																(tag.Type == ElementType.Container) ? "%Block;" : "%Inline;",
																GetElementAttributesDefinition(tag)));
			}
			return result.ToString();
		}

		/// <summary>
		/// Builds the customattrs entity with each declared attribute as CDATA #IMPLIED; with no
		/// attributes the entity value is empty.
		/// </summary>
		string GetAttributesDefinition()
		{
			StringBuilder result = new StringBuilder();
			foreach (string attr in _customAttributes)
			{
				result.Append(string.Format("\n{0} CDATA #IMPLIED\n", attr));
			}
			result.Insert(0, "<!ENTITY % customattrs \"");
			result.Append("\">");
			return result.ToString();
		}

		/// <summary>
		/// Writes one line per attribute, e.g. kind with values a and b gives "kind (a|b) #IMPLIED"
		/// and kind with no values gives "kind CDATA #IMPLIED".
		/// </summary>
		string GetElementAttributesDefinition(CustomElement tag)
		{
			StringBuilder result = new StringBuilder();
			foreach(string name in tag.Attributes.Keys)
			{
				result.Append(name + " ");
				List<string> values = (List<string>)tag.Attributes[name];
				if (values.Count == 0)
					result.Append("CDATA");
				else
				{
					result.Append("(");
					for(int i = 0; i < values.Count; i++)
					{
						result.Append(values[i]);
						if (i < values.Count - 1)
							result.Append("|");
					}
					result.Append(")");
				}
				result.Append(" #IMPLIED\n");
			}
			return result.ToString();
		}
	}
}
