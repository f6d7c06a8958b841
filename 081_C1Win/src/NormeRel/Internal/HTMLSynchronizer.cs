using C1.Win.NormeRel.Internal.HTML;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using MarkupPointer = C1.Win.NormeRel.Internal.HTML.IMarkupPointer;
using HTMLTextRange = C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
using HTMLElement = C1.Win.NormeRel.Internal.HTML.IHTMLElement;
using HTMLDocument = C1.Win.NormeRel.Internal.HTML.IHTMLDocument2;
using HTMLDocument3 = C1.Win.NormeRel.Internal.HTML.IHTMLDocument3;
using HTMLDOMNode = C1.Win.NormeRel.Internal.HTML.IHTMLDOMNode;
using HTMLTableCell = C1.Win.NormeRel.Internal.HTML.IHTMLTableCell;
using MarkupServices = C1.Win.NormeRel.Internal.HTML.IMarkupServices;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Class for synchronization used to modify the XML document
	/// in case the document has been also modified in HTML display.
	/// </summary>
	internal class HTMLSynchronizer
	{
		/// <summary>
		/// Class with information of modified XML element to remove or to remove only its contents.
		/// </summary>
		private class DirtyNode
		{
			/// <summary>
			/// Dirty XML Node
			/// </summary>
			public XmlNode	Node;

			/// <summary>
			/// Indicates if the node should be removed.
			/// </summary>
			public bool		Remove;

			/// <summary>
			/// Indicates if the node is comment.
			/// </summary>
			public bool		IsComment;

			/// <summary>
			/// Create new instance of <see cref="DirtyNode"/> class.
			/// </summary>
			/// <param name="node"></param>
			/// <param name="remove"></param>
			/// <param name="isComment"></param>
			public DirtyNode(XmlNode node, bool remove, bool isComment)
			{
				Node = node;
				Remove = remove;
				IsComment = isComment;
			}
		}

		/// <summary>
		/// Class for callaboration with HTML elements and XML nodes.
		/// </summary>
		private class SyncElement
		{
			// parent HTML synchronizer
			private HTMLSynchronizer		_parent;

			// reference to HTML element
			private HTMLElement				_htmlElement;

			// reference to HTML element in synchronization
			private HTMLElement				_htmlElementInSync;

			// reference to Markup services
			private MarkupServices			_markupServices;

			// reference to XML document
			private XmlDocument				_xmlDocument;

			// reference to XML element in synchronization
			private XmlNode					_xmlNodeInSync;

			// C1WebBrowser control
			private C1WebBrowserBase		_browser;

			// method for modification
			private CreateElementMethod		_createMethod;

			private string					_url;
			private string					_id; 

			private bool					_toLeft;

			// indicates if plain text was changed
			private bool					_isTextChanged;

			// indicates if there is needed only one action ingoint to sync element
			private bool					_isSingleAction;

			/// <summary>
			/// Create new instance of <see cref="SyncElement"/> class.
			/// </summary>
			/// <param name="parent"></param>
			/// <param name="xmlDocument"></param>
			/// <param name="htmlElement"></param>
			/// <param name="toLeft"></param>
			/// <param name="isTextChanged"></param>
			public SyncElement(HTMLSynchronizer parent, C1WebBrowserBase browser, XmlDocument xmlDocument, HTMLElement htmlElement, bool toLeft, bool isTextChanged)
			{
				_parent = parent;
				_browser = browser;
				_markupServices = browser.Document as MarkupServices;
				HTMLDocument doc = _markupServices as HTMLDocument;
				_url = C1.Win.Xhtml.Common.ConvertUriToPath(doc.url);
				_xmlDocument = xmlDocument;
				_htmlElement = htmlElement;
				_toLeft = toLeft;
				_isTextChanged = isTextChanged;
			}

			/// <summary>
			/// Normalize synch elements.
			/// Due to unspecified order of notifications from HTMLview, the pair of current synch elements
			/// may differ. Normalizing means to adjust elements to each other.
			/// </summary>
			/// <param name="element">Bound synch element (the right or the left).</param>
			/// <returns>False in case of failure syncronization.</returns>
			public bool Normalize(SyncElement element)
			{
				// Adjust elements
				HTMLElement htmlElement1;	// left element
				HTMLElement htmlElement2;	// right element
				// The two elements are replaced by their neighbour pair, so that the left element
				// lies before the right one; a replaced element has its COM reference released and
				// is marked as changed text so that its content is copied again.
				Common.GetNeighbourHTMLElements(_htmlElement, element.HTMLElement, out htmlElement1, out htmlElement2);
				if (_htmlElement != htmlElement1)
				{
					Common.ReleaseComObject(_htmlElement);
					_htmlElement = htmlElement1;
					_isTextChanged = true;
				}
				if (element.HTMLElement != htmlElement2)
				{
					Common.ReleaseComObject(element.HTMLElement);
					element.HTMLElement = htmlElement2;
					element.IsTextChanged = true;
				}
				// When both markers end up on the same element and only one reports changed text,
				// both flags are cleared, so that anchors are found from siblings instead of
				// replacing the content.
				if (CompareByElements(element) == ElementComparePosition.Equal)
					if (element.IsTextChanged != _isTextChanged)
						_isTextChanged = element.IsTextChanged = false;

				// Find sync anchors
				bool result = FindSyncAnchor() && element.FindSyncAnchor();

				// Compare sycronized elements and copy all parameteres if needed
				switch (Common.CompareElements(_markupServices, HTMLElementInSync, element.HTMLElementInSync))
				{
					case ElementComparePosition.Equal:
						if (_createMethod == CreateElementMethod.ReplaceContent)
							_isSingleAction = true;
						else if (element.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							_isSingleAction = true;
							CopyFrom(element);
						}
						break;
					case ElementComparePosition.Parent:
						if (_createMethod == CreateElementMethod.ReplaceContent)
							_isSingleAction = true;
						break;
					case ElementComparePosition.Child:
						if (element.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							CopyFrom(element);
							_isSingleAction = true;
						}
						break;
				}
				return result;
			}

			/// <summary>
			/// The reference to the Internet Explorer HTML element.
			/// </summary>
			public HTMLElement HTMLElement
			{
				get
				{
					return _htmlElement;
				}
				set
				{
					_htmlElement = value;
				}
			}

			/// <summary>
			/// The reference to the Internet Explorer HTML element in synchronization.
			/// </summary>
			public HTMLElement HTMLElementInSync
			{
				get
				{
					return _htmlElementInSync != null ? _htmlElementInSync : _htmlElement;
				}
			}

			/// <summary>
			/// The reference to XML node in synchronization.
			/// </summary>
			public XmlNode XmlNodeInSync
			{
				get
				{
					return _xmlNodeInSync;
				}
			}

			/// <summary>
			/// Indicates if plain text was changed
			/// </summary>
			public bool IsTextChanged
			{
				get
				{
					return _isTextChanged;
				}
				set
				{
					_isTextChanged = value;
				}
			}

			/// <summary>
			/// Indicates if there is needed only one action ingoint to sync element.
			/// </summary>
			public bool IsSingleAction
			{
				get
				{
					return _isSingleAction;
				}
			}

			/// <summary>
			/// Determing method of creation current element.
			/// </summary>
			public CreateElementMethod CreateMethod
			{
				get
				{
					return _createMethod;
				}
			}

			/// <summary>
			/// Returns element's comparison position for HTML elements.
			/// </summary>
			/// <param name="syncElement"></param>
			/// <returns></returns>
			public ElementComparePosition CompareByElements(SyncElement syncElement)
			{
				return Common.CompareElements(_markupServices, _htmlElement, syncElement.HTMLElement);
			}

			/// <summary>
			/// Returns element's comparison position for sync HTML elements.
			/// </summary>
			/// <param name="syncElement"></param>
			/// <returns></returns>
			public ElementComparePosition CompareBySyncElements(SyncElement syncElement)
			{
				return Common.CompareElements(_markupServices, HTMLElementInSync, syncElement.HTMLElementInSync);

			}

			/// <summary>
			/// Synchronize XMLDocument with HTMLDocument.
			/// </summary>
			/// <param name="boundElement">Current element is left for the element.</param>
			public void Synchronize(SyncElement boundElement, bool canChangeHTMLDocument)
			{
				// Try to find bounds and create anchor it they are mismatched
				if (!CheckBoundPosition(boundElement))
					return;

				HTMLSynchronizer.Assert(_createMethod != CreateElementMethod.Undefined);

				bool next = true;
				while (next)
				{
					XmlNode currentNode = (_createMethod == CreateElementMethod.ReplaceContent) ?
						ReplaceNodeContent(canChangeHTMLDocument) :
						CreateNewNode(canChangeHTMLDocument);
					// The loop stops after one replacement, when there is no further element
					// sibling, or when the walk passes the bound element from the other side.
					next = !_isSingleAction && MoveToNextNode(currentNode) && CheckBoundPosition(boundElement);
				}
			}

			/// <summary>
			/// Dispose current sync element
			/// </summary>
			public void Dispose()
			{
				DisposeHTMLElements();
			}

			/// <summary>
			/// Copy all element's params.
			/// </summary>
			/// <param name="element"></param>
			private void CopyFrom(SyncElement element)
			{
				_createMethod = element._createMethod;
				DisposeHTMLElements();
				// Fresh interface pointers are queried instead of sharing the references, because
				// each sync element releases its own references in DisposeHTMLElements.
				_htmlElement = element._htmlElement != null ? Common.QueryInterface(element._htmlElement, typeof(HTMLElement).GUID) as HTMLElement : null;
				_htmlElementInSync = element._htmlElementInSync != null ? Common.QueryInterface(element._htmlElementInSync, typeof(HTMLElement).GUID) as HTMLElement : null;
				_xmlNodeInSync = element._xmlNodeInSync;
			}

			/// <summary>
			/// Create new node and additional nodes by using CreateMethod property of current node.
			/// </summary>
			/// <param name="canChangeHTMLDocument"></param>
			/// <returns></returns>
			private XmlNode CreateNewNode(bool canChangeHTMLDocument)
			{
				XmlNode newNode = null;

				// create new node
				if (_htmlElement.tagName == "!")
					newNode = _xmlDocument.CreateComment(((_htmlElement as HTMLElement).innerHTML ?? string.Empty).Replace("<!--", "").Replace("-->", ""));
				else
					newNode = _xmlDocument.CreateElement(_htmlElement.tagName.ToLowerInvariant(), _xmlDocument.DocumentElement.NamespaceURI);

				XmlNode parentNode = _xmlNodeInSync.ParentNode;
				Assert(parentNode != null);

				// Left methods insert after the anchor and right methods insert before it, since
				// the walk runs outward from each marker in its own direction.
				switch (_createMethod)
				{
					// insert after sync node as first child
					case CreateElementMethod.LeftInside:
						_xmlNodeInSync.PrependChild(newNode);
						break;

					// insert after sync node as last child
					case CreateElementMethod.RightInside:
						_xmlNodeInSync.AppendChild(newNode);
						break;

					// insert after sync node as sibling
					case CreateElementMethod.LeftNeighbour:
						if (parentNode != null) parentNode.InsertAfter(newNode, _xmlNodeInSync);
						break;

					// insert before sync node as sibling
					case CreateElementMethod.RightNeighbour:
						if (parentNode != null) parentNode.InsertBefore(newNode, _xmlNodeInSync);
						break;
				}

				// copy content and all parameters
				if (newNode is XmlElement)
				{
					// The outer HTML is converted into the node first, and then the attributes are
					// copied from the live HTML element.
					_parent.SetHTMLElementToXmlNode(_htmlElement, newNode, _url);
					Common.CopyAttributesFromHTMLtoXml(_htmlElement, newNode as XmlElement, _url);
				}
				return newNode;
			}

			/// <summary>
			/// Replace node content and all parameters by using CreateMethod property defined as ReplaceContent.
			/// </summary>
			/// <param name="canChangeHTMLDocument"></param>
			/// <returns></returns>
			private XmlNode ReplaceNodeContent(bool canChangeHTMLDocument)
			{
				if (_xmlNodeInSync is XmlElement)
				{
					_parent.SetHTMLElementToXmlNode(HTMLElementInSync, _xmlNodeInSync, _url);
				}
				return _xmlNodeInSync;
			}

			/// <summary>
			/// Find current anchor element for synchronization depend on behavior of HTML elements modification.
			/// </summary>
			/// <returns></returns>
			private bool FindSyncAnchor()
			{
				if (_htmlElement == null)
					return false;

				if (_htmlElementInSync != null)
				{
					Common.ReleaseComObject(_htmlElementInSync);
					_htmlElementInSync = null;
				}

				_createMethod = CreateElementMethod.Undefined;

				XmlElement xmlElement = null;
				if (_isTextChanged)
				{
					_createMethod = CreateElementMethod.ReplaceContent;
				}
				else
				{
					HTMLDOMNode parentNode = null;
					{
						HTMLDOMNode htmlDOMNode = _htmlElement as HTMLDOMNode;
						// The sibling that is checked is on the side away from the edited range:
						// the previous one for the left marker and the next one for the right
						// marker.
						parentNode = _toLeft ? htmlDOMNode.previousSibling : htmlDOMNode.nextSibling;
					}
					// With no sibling, the new node goes inside the parent at the proper end; a
					// sibling that is not an element, such as text, means the parent's content is
					// replaced.
					if (parentNode == null || parentNode.nodeType != NODE_TYPES.ELEMENT)
					{
						_htmlElementInSync = _htmlElement.parentElement;
						_createMethod = parentNode == null ?
							_toLeft ? CreateElementMethod.LeftInside : CreateElementMethod.RightInside :
							CreateElementMethod.ReplaceContent;
					}
					else
					{
						_htmlElementInSync = parentNode as HTMLElement;
						_createMethod = _toLeft ? CreateElementMethod.LeftNeighbour : CreateElementMethod.RightNeighbour;
					}

					// In the case if the each method failed then create node as a parent of the HTML element
					if (_htmlElementInSync != null && string.IsNullOrEmpty(_htmlElementInSync.id))
					{
						Common.ReleaseComObject(_htmlElementInSync);
						_htmlElementInSync = null;
						HTMLDocument doc = _htmlElement.document as HTMLDocument;
						if (doc != null)
						{
							_htmlElementInSync = doc.body;
							_createMethod = CreateElementMethod.ReplaceContent;
							Common.ReleaseComObject(doc);
						}
					}
				}

				// The XML node is found through the id of the anchor HTML element; a missing match
				// is treated as a failure and throws.
				if (Common.TryGetXmlElement(_xmlDocument, out xmlElement, HTMLElementInSync))
				{
					_xmlNodeInSync = xmlElement;
					_id = xmlElement.GetAttribute(C1.Win.Xhtml.Const.IDs.ID);
					return true;
				}

				Assert(false);

				return false;
			}

			/// <summary>
			/// Move to next node at the notifying direction. Checks if next node is left or right to stop borders.
			/// </summary>
			/// <param name="currentNode"></param>
			/// <returns></returns>
			private bool MoveToNextNode(XmlNode currentNode)
			{
				// For adding new node to left, need to get the left sibling (assert)
				XmlNode xmlNode =  currentNode;
				HTMLDOMNode htmlDOMNode = _htmlElement as HTMLDOMNode;

				bool found = false;
				while (!found)
				{
					// The walk moves from the anchor towards the inside of the edited range: the
					// next sibling on the left and the previous one on the right.
					HTMLDOMNode newHTMLNode = _toLeft ? htmlDOMNode.nextSibling : htmlDOMNode.previousSibling;
					Common.ReleaseComObject(htmlDOMNode);
					htmlDOMNode = newHTMLNode;
					if (newHTMLNode == null)
						break;

					// Text siblings are copied straight into the XML next to the last inserted
					// node and are skipped; the walk stops at the next element node.
					if (newHTMLNode.nodeType == NODE_TYPES.TEXT)
					{
						// text node; copy it's contents and store in the XmlDocument
						string value = newHTMLNode.nodeValue as string;
						if (value != null)
						{
							XmlNode newXmlNode = _xmlDocument.CreateNode(XmlNodeType.Text, "text", "");
							newXmlNode.Value = value;
							XmlNode parentNode = xmlNode.ParentNode;
							Assert(parentNode != null);
							if (_toLeft)
								parentNode.InsertAfter(newXmlNode, xmlNode);
							else parentNode.InsertBefore(newXmlNode, xmlNode);
							xmlNode = newXmlNode;
						}


						// Skip it
						continue;
					}

					// found element node
					found = true;
				}

				if (found)
				{
					// The found element becomes the new current element and the node inserted last
					// becomes the anchor, so further elements are placed beside it in order.
					this._htmlElement = htmlDOMNode as HTMLElement;
					if (_htmlElementInSync != null)
					{
						Common.ReleaseComObject(_htmlElementInSync);
						_htmlElementInSync = null;
					}

					_xmlNodeInSync = xmlNode;
					_createMethod = _toLeft ? CreateElementMethod.LeftNeighbour : CreateElementMethod.RightNeighbour;
					return true;
				}
				else
				{
					// not found
					if (htmlDOMNode != null)
						Common.ReleaseComObject(htmlDOMNode);

					_htmlElement = null;
					_htmlElementInSync = null;
					return false;
				}
			}

			/// <summary>
			/// Checks if the bounds (the left and the right elements) are mismatched and creates and HTML anchor if its needed.
			/// </summary>
			/// <param name="boundElement">Element as bound this one from another side to left or right.</param>
			/// <returns></returns>
			private bool CheckBoundPosition(SyncElement boundElement)
			{
				// The walk from the left keeps going only while the current element is left of the
				// bound element, and the walk from the right only while it is right of it. When
				// both are on the same element and the bound one replaces content, that
				// replacement is taken over.
				switch (Common.CompareElements(_markupServices, _htmlElement, boundElement.HTMLElement))
				{
					case ElementComparePosition.Left:
						return _toLeft ? true : false;

					case ElementComparePosition.Equal:
						if (boundElement.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							_xmlNodeInSync = boundElement.XmlNodeInSync;
							_createMethod = CreateElementMethod.ReplaceContent;
						}
						return true;

					case ElementComparePosition.Right:
						return _toLeft ? false : true;
					default:
						HTMLSynchronizer.Assert(false);
						break;
				}
				return false;
			}

			/// <summary>
			/// Dispose HTML elements for resistance from uncorrect COM elements.
			/// </summary>
			private void DisposeHTMLElements()
			{
				if (_htmlElement != null)
					Common.ReleaseComObject(_htmlElement);

				if (_htmlElementInSync != null)
					Common.ReleaseComObject(_htmlElementInSync);
			}
		}

		/// <summary>
		/// Class for managing named anchors in HTML rendered in EE.
		/// </summary>
		private class BookmarkElements
		{
			private class BookmarkElement
			{
				public int HashCode;
				public string Name;

				public BookmarkElement(int hashCode, string name)
				{
					HashCode = hashCode;
					Name = name;
				}
			}
			private List<BookmarkElement> _collection;

			/// <summary>
			/// Reset collection.
			/// </summary>
			public void Reset()
			{
				_collection = null;
			}

			/// <summary>
			/// Check if the collection initialized.
			/// </summary>
			/// <returns>True if collection is not initialized, false if initialized.</returns>
			public bool NotInitialized()
			{
				return _collection == null;
			}

			/// <summary>
			/// Initialize collection.
			/// </summary>
			public void Initialize()
			{
				_collection = new List<BookmarkElement>();
			}

			/// <summary>
			/// Set element to the collection with name. If name is nothing does nothing.
			/// </summary>
			/// <param name="element"></param>
			/// <param name="name"></param>
			public void SetElement(HTMLElement element, string name)
			{
				if (string.IsNullOrEmpty(name)) return;
				name = name.ToLowerInvariant();
				if (_collection == null)
					_collection = new List<BookmarkElement>();
				// Elements are keyed by the hash code of the runtime wrapper, so the same wrapper
				// must be used for a given element when the name is registered and when it is
				// checked.
				int hashCode = element.GetHashCode();
				foreach (BookmarkElement el in _collection)
				{
					if (el.HashCode == hashCode)
					{
						el.Name = name;
						return;
					}
				}
				_collection.Add(new BookmarkElement(hashCode, name));
			}

			/// <summary>
			/// Check if the element is single in the collection for bookmark with name. If there is no
			/// any element with such name then returns true.
			/// </summary>
			/// <param name="element"></param>
			/// <param name="name"></param>
			/// <returns></returns>
			public bool IsUnique(HTMLElement element, string name)
			{
				if (string.IsNullOrEmpty(name) || _collection == null) return true;
				name = name.ToLowerInvariant();
				int hashCode = element.GetHashCode();
				foreach (BookmarkElement el in _collection)
				{
					// Names are stored in lower case, so bookmarks differing only in case count as
					// duplicates. Only the first entry with the name is compared.
					if (el.Name == name)
					{
						return hashCode == el.HashCode;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Unique attribute mode.
		/// </summary>
		private enum UniqueAttributeMode
		{
			/// <summary>
			/// Name attribute of anchor.
			/// </summary>
			Name = 0,
		}

		/// <summary>
		/// The format arguments are tag, attribute name, id, attribute name and class, giving an
		/// empty marker element such as &lt;tag id=X class=Y&gt;&lt;/tag&gt;.
		/// </summary>
		private const string CommentMarkerTemplate = "<{0} {1}={2} {3}={4}></{0}>";
		private NormeRel _editor;
		private C1WebBrowserBase _browser;

		#region Constructors
		public HTMLSynchronizer(NormeRel editor)
		{
			_editor = editor;
		}
		#endregion //Constructors

		#region Public
		/// <summary>
		/// Synchronizes the xmlDocument.
		/// </summary>
		/// <param name="browser"></param>
		/// <param name="xmlDocument"></param>
		public void Synchronize(C1WebBrowserBase browser, XmlDocument xmlDocument)
		{
			HTMLDocument htmlDocument = browser.Document as HTMLDocument;
			HTMLElement rootHTMLElement = htmlDocument.body;
			if (rootHTMLElement == null)
				return;

			// Set IDs to all elements
			IHTMLElementCollection htmlElementCollection = rootHTMLElement.all as IHTMLElementCollection;
			// Every element in the body gets a new id from the validator, so that each element can
			// be matched to its XML node later.
			foreach (HTMLElement htmlElement in htmlElementCollection)
			{
				htmlElement.id = _editor.XMLValidator.GetNextID();
				Common.ReleaseComObject(htmlElement);
			}
			Common.ReleaseComObject(htmlElementCollection);

			// Get body
			XmlNodeList bodies = xmlDocument.GetElementsByTagName("body");
			// The XML must have exactly one body; otherwise an exception is thrown by Assert
			// before the return below is reached.
			Assert(bodies.Count == 1);
			if (bodies.Count != 1)
				return;

			// Set HTML to XML
			SetHTMLElementToXmlNode(rootHTMLElement, bodies[0], C1.Win.Xhtml.Common.ConvertUriToPath(htmlDocument.url));
			Common.ReleaseComObject(rootHTMLElement);
		}
		#endregion//Public

		#region Private

		/// <summary>
		/// Synchronizes the xmlDocument.
		/// </summary>
		/// <param name="browser"></param>
		/// <param name="xmlDocument"></param>
		/// <param name="args">Arguments received during notifying</param>
		public void Synchronize(C1WebBrowserBase browser, XmlDocument xmlDocument, NotifyChangeEventArgs args, out bool isCorrected)
		{
			_browser = browser;
			HTMLDocument htmlDocument = browser.Document as HTMLDocument;
			isCorrected = false;

			if (args.HTMLElement != null)
			{
				// Specific case for properties like ID, Align, etc.
				// Just copy the attribute to XML as it is.
				SynchronizeElementProperty(htmlDocument, xmlDocument, args);
				return;
			}

			// General case; use markers boundaries. Execute without playing with Undo Manager
			SyncElement leftSyncElement = null;	// left element
			SyncElement rightSyncElement = null;	// right element

			List<DirtyNode> dirtyNodes = new List<DirtyNode>();

			// two passes
			int pass = 0;
			while (pass <= 1)
			{
				// Markers are clamped into the body on every pass, because the correction in the
				// first pass pastes new HTML and can move the pointers.
				CorrectMarkers(browser.Document, args);

				leftSyncElement = GetSyncElement(browser, xmlDocument, args.Pointer1, true);
				rightSyncElement = GetSyncElement(browser, xmlDocument, args.Pointer2, false);

				bool result = leftSyncElement.Normalize(rightSyncElement);
				Assert(result);
				// A failed normalization throws, and the notification is not processed again, so
				// the XML is left unchanged for this edit.
				if (result == false)
					throw new SyncException();	// sync failed; there will be no more chance to synchronize!

				// Prepare nodes for deletion before syncing, 
				// because the attribute like "size" have "name" for left ("name1");
				// but another left element could have "name" or "name2", or "name3"
				List<DirtyNode> commentNodes = dirtyNodes.FindAll(delegate(DirtyNode node) { return node.IsComment; });
				dirtyNodes = GetDirtyNodes(leftSyncElement, rightSyncElement);
				dirtyNodes.AddRange(commentNodes);

				// Correct orignial HTML - spaces, anchors added for TOC, etc.
				if (pass == 0)
				{
					// Correction is only tried when the notification allows changes to the HTML
					// document; if nothing was corrected the loop breaks after the first pass, so
					// the second pass only runs to rebuild the sync elements and dirty nodes
					// against the corrected markup.
					isCorrected = args.CanChangeHTMLDocument && CorrectHTMLContent(htmlDocument, xmlDocument, args, dirtyNodes);
					RegisterHTMLContent(htmlDocument, args);

					// if was not corrected, we don't need second pass
					if (!isCorrected)
						break;
				}
				++pass;
			}

			// correct caret
			if (isCorrected)
				args.Caret.CorrectCaret();

			// Remove old XML
			RemoveOldContent(dirtyNodes, false);

			// Synchronize XML document with HTML
			leftSyncElement.Synchronize(rightSyncElement, args.CanChangeHTMLDocument);

			// Remove old comments of XML
			RemoveOldContent(dirtyNodes, true);

			// Both sync elements hold COM references to HTML elements, which are released here.
			leftSyncElement.Dispose();
			rightSyncElement.Dispose();

		}

        /// <summary>
        /// Specific case for properties like ID, Align, etc.
        /// Just copy the attribute to XML as it is.
        /// </summary>
        /// <param name="htmlDocument"></param>
        /// <param name="xmlDocument"></param>
        /// <param name="args"></param>
		private void SynchronizeElementProperty(HTMLDocument htmlDocument, XmlDocument xmlDocument, NotifyChangeEventArgs args)
		{
			if (args.HTMLElement == null)
				return;

			// if the menu iteam is to remove id then return
			string tagName = args.HTMLElement.tagName.ToLowerInvariant();
			// Id changes are not copied for elements other than html, head and body, because
			// element ids are managed by the synchronizer itself.
			if (!string.IsNullOrEmpty(args.PropertyName) && args.PropertyName.ToLowerInvariant() == "id" &&
				tagName != "html" && tagName != "head" && tagName != "body")
				return;

			// g#128908, remove size definitions if they are duplicated
			if (tagName == "img")
				RemoveDuplicateSizeDefinition(args.HTMLElement);

			XmlElement xmlElement = null;
			Common.TryGetXmlElement(xmlDocument, out xmlElement, args.HTMLElement, false);
			if (xmlElement == null)
				return;

			string attributeName = args.PropertyName;
			// Property names such as "style.width" are cut to the part before the first dot, here
			// "style".
			int index = attributeName.IndexOf(".");
            if (index >= 0)
				attributeName = attributeName.Substring(0, index);
			attributeName = attributeName.ToLowerInvariant();

			XHTMLSchema.Element schemaElement = _editor.XMLValidator.GetSchemaElement(xmlElement.Name);
			// An attribute that the schema does not allow for the element is removed from the
			// HTML, so the two documents stay the same.
			if (schemaElement.CanContainAttribute(attributeName, Common.GetHTMLAttributeValue(args.HTMLElement, attributeName)))
				Common.CopyAttributesFromHTMLtoXml(args.HTMLElement, xmlElement, C1.Win.Xhtml.Common.ConvertUriToPath(htmlDocument.url), attributeName);
			else
				Common.RemoveHTMLAttribute(args.HTMLElement, attributeName);
		}

		/// <summary>
		/// Under Framework 3.5 and Vista markers can be placed outside body that leads to exception when collepse range.
		/// </summary>
		/// <param name="htmlDocument"></param>
		/// <param name="args"></param>
		private void CorrectMarkers(HTMLDocument htmlDocument, NotifyChangeEventArgs args)
		{
			HTMLElement body = htmlDocument.body;
			if (body == null)
				return;
			MarkupPointer pointerBodyBoundary;
			(htmlDocument as MarkupServices).CreateMarkupPointer(out pointerBodyBoundary);
			if (pointerBodyBoundary == null)
				return;

			// Set to left boundary
			pointerBodyBoundary.MoveAdjacentToElement(body, (int)ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
			bool isLeftOf;
			args.Pointer1.IsLeftOf(pointerBodyBoundary, out isLeftOf);
			if (isLeftOf)
				args.Pointer1.MoveToPointer(pointerBodyBoundary);

			args.Pointer2.IsLeftOf(pointerBodyBoundary, out isLeftOf);
			if (isLeftOf)
				args.Pointer2.MoveToPointer(pointerBodyBoundary);


			// Set to right boundary
			pointerBodyBoundary.MoveAdjacentToElement(body, (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
			bool isRightOf;
			args.Pointer1.IsRightOf(pointerBodyBoundary, out isRightOf);
			if (isRightOf)
				args.Pointer1.MoveToPointer(pointerBodyBoundary);

			args.Pointer2.IsRightOf(pointerBodyBoundary, out isRightOf);
			if (isRightOf)
				args.Pointer2.MoveToPointer(pointerBodyBoundary);

			Common.ReleaseComObject(pointerBodyBoundary);
			Common.ReleaseComObject(body);
		}
		
        /// <summary>
        /// Fixes HTML content:
        ///		- IDs
        ///		- unique bookmarks names
        ///		- remained sizes
		/// </summary>
		/// <param name="htmlDocument"></param>
		/// <param name="xmlDocument"></param>
		/// <param name="args"></param>
		/// <param name="dirtyNodes"></param>
		/// <returns></returns>
		private bool CorrectHTMLContent(HTMLDocument htmlDocument, XmlDocument xmlDocument, NotifyChangeEventArgs args, List<DirtyNode> dirtyNodes)
		{
			bool isCorrected = false;
			HTMLTextRange htmlRange = Common.CreateHTMLRange(htmlDocument);
			MarkupServices markupServices = htmlDocument as MarkupServices;
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, htmlRange);

			// #TASK-71270 - Internet Explorer incorrectly inserts (converts) paragraph into "nbsp";
			// Webbrowser without focus on html can't do this, so it is easy to remove it before process html.
			if (args.Paste)
				RemoveUnexpectedCharacters(htmlRange);

			string htmlText = htmlRange.htmlText;
			HTMLElement rangeHTMLElement = htmlRange.parentElement();
			string rangeTagName = rangeHTMLElement.tagName.ToLowerInvariant();
			bool isCommentOrMarker = CommentSupport.IsCommentOrMarkerElement(rangeHTMLElement);
			Common.ReleaseComObject(rangeHTMLElement);

			// Fix IDs, etc.
			// Command "RemoveFormat" is specific and removes anchor (it is actually span instead of A in SErverExplorer)
			CorrectCommentMarkers(htmlDocument, xmlDocument, dirtyNodes);
			// Plain text typed inside an element that may hold text needs no correction, and the
			// method returns early; body and comment elements are still corrected.
			if (!string.IsNullOrEmpty(htmlText) && !Common.TextContainsTags(htmlText) && _editor.ElementCanContainText(rangeTagName) && 
				rangeTagName != "body" && !isCommentOrMarker)
			{
				Common.ReleaseComObject(htmlRange);
				return false;
			}

			// Fix IDs, bookmarks, inline images
			FixHTMLContent(htmlRange, false, args.CopyExternalMedia);
			Common.ReleaseComObject(htmlRange);

			// Get "parent" element for correcting depending on changed text range, XMLResolver and ReliableOrders.
			// Article from MSDN about ohead and reliable ordering: http://msdn.microsoft.com/en-us/library/gg547659.aspx
			bool isBody;
			string origText;
			HTMLTextRange correctRange = GetRangeForCorrecting(htmlDocument, args, out isBody, out origText);
			rangeHTMLElement = correctRange.parentElement();
			rangeTagName = rangeHTMLElement.tagName.ToLowerInvariant();
			Common.ReleaseComObject(rangeHTMLElement);
			// Block containers and paragraphs are corrected as full documents by wrapping the text
			// in a body element, so the validator checks them at the body level.
			if (!isBody)
				if (rangeTagName == "body" || _editor.IsBlockContainerElement(rangeTagName) || _editor.IsParagraphElement(rangeTagName))
				{
					isBody = true;
					origText = "<body>" + origText + "</body>";
				}
			string corrText = _editor.XMLValidator.CorrectHTMLString(origText, isBody, out isCorrected);

			// g#76149, #TASK-38034
			// - Insert new paragraph at end
			// - go to header and quickly insert new paragraph at cursor
			// - the paragraph is inserted into the end of doc, corrector inserts P in the end of table cell
			// - correct p at end of header and the changes are synced with XML
			HTMLElement correctHTMLElement = correctRange.parentElement();
			// An empty table cell with no source text is filled with a paragraph holding a
			// non-breaking space and a new id.
			if (correctHTMLElement is HTMLTableCell)
				if (string.IsNullOrEmpty(origText) && string.IsNullOrEmpty(correctHTMLElement.innerHTML))
				{
					isCorrected = true;
					corrText = string.Format(@"<p {0}=""{1}"">&nbsp;</p>", C1.Win.Xhtml.Const.IDs.ID, _editor.XMLValidator.GetNextID());
				}
			Common.ReleaseComObject(correctHTMLElement);

			// Check if original HTML differs from corrected
			// #TASK-31488 - Following the steps in the report has H1 turning into it's own separate paragraph when the line below is changed since the line below is corrected.
			if (isCorrected)
			{
				// Store text, move pointers to range and correct by it
				markupServices.MovePointersToRange(correctRange, args.Pointer1, args.Pointer2);
				try
				{
					CaretInfo caret = new CaretInfo(htmlDocument);
					correctRange.pasteHTML(corrText);
					caret.RestoreCaret();
					Common.RestoreRangeByMarkers(htmlDocument, correctRange, args.Pointer1, args.Pointer2);
					FixHTMLContent(correctRange, true, false);
				}
				catch
				{
					// TASK153736 Simulation of Design or HTML window has been closed
					throw new SyncException();
				}
			}
			Common.ReleaseComObject(correctRange);

			return isCorrected;
		}

		/// <summary>
		/// Removes unexpected characters inserted by Internet Explorer after pasting.
		/// </summary>
		/// <param name="range"></param>
		private void RemoveUnexpectedCharacters(HTMLTextRange range)
		{
			string text = range.text;
			if (string.IsNullOrEmpty(text))
				return;

			// Internet Explorer incorrectly inserts paragraph into "~" after pasting;
			if (text.Contains("\r\n~") && !Clipboard.GetText().Contains("\r\n~"))
			{
				HTMLTextRange duplicateRange = range.duplicate();
				duplicateRange.collapse(false);
				bool found = false;

				// list can contain multiple entries, filter out the not expected items
				while (!found)
				{
					// The search goes backwards from the end of the range and stops at the first
					// "~" after which no line break plus "~" follows, which is then removed.
					if (!duplicateRange.findText("~", 1, (int)FINDTEXT.FINDTEXT_BACKWARDS) || !range.inRange(duplicateRange))
						break;
					HTMLTextRange tmpRange = duplicateRange.duplicate();
					tmpRange.setEndPoint("EndToEnd", range);
					text = tmpRange.text;
					if (!text.Contains("\r\n~"))
						found = true;
					else duplicateRange.collapse(true);
					Common.ReleaseComObject(tmpRange);
				}
				if (found)
					duplicateRange.pasteHTML("");
				Common.ReleaseComObject(duplicateRange);
			}
		}

		/// <summary>
		/// Fixes Clipboard content.
		/// </summary>
		/// <param name="range"></param>
		/// <param name="setIDOnly"></param>
		/// <param name="correctMediaLinks"></param>
		private void FixHTMLContent(HTMLTextRange range, bool setIDOnly, bool correctMediaLinks)
		{
			// The bookmark cache is cleared for each call, so names are read again from the
			// current document the first time a name is checked.
			_boorMarkElements.Reset();
			var collection = Common.GetRangeElements(_browser.Document as HTMLDocument, range);
			foreach (HTMLElement element in collection)
			{
				// An element removed by SetUniqueID, a duplicate comment marker, is not processed
				// further.
				if (!SetUniqueID(element))
				{
					if (!setIDOnly)
					{
						// Bookmarks should always be unique
						if (string.Compare(element.tagName, "a", true) == 0 ||
							string.Compare(element.tagName, C1.Win.Xhtml.Const.CustomTags.C1Bookmark, true) == 0)
						{
							string n = element.getAttribute("name", 0) as string;
							if (!string.IsNullOrEmpty(n))
							{
								// Get Unique Bookmark Name
								string x = GetUniqueValue(element, UniqueAttributeMode.Name, n);
								// Only a name that had to be changed is stored in the cache, so
								// later elements in the same range see it as used.
								if (x != n)
								{
									element.setAttribute("name", x, 0);
									_boorMarkElements.SetElement(element, x);
								}
							}
						}
					}

					string tagName = element.tagName.ToLowerInvariant();

					// Correct source properties of images and media
					if (correctMediaLinks)
					{
						if (tagName == "img")
							CorrectImageSrc(element);
						else if (tagName == "object")
							CorrectObjectSrc(element);
					}

					// g128908, remove size definitions if they are duplicated
					if (tagName == "img")
						RemoveDuplicateSizeDefinition(element);
				}

				Common.ReleaseComObject(element);
			}	
		}

		/// <summary>
		/// Correct comment markers - a removed comment can be marked.
		/// Internet Explorer doesn't support some XHTML element like "a" with "data-" attribute but
		/// correctly supports elements with not supported names like comment / commentmarker
		/// with "data-" attribute that is used as comments bound support. When this comment is removed
		/// then Internet Explorer removes all attributes for not supported element. Then we should add
		/// commentmarker with new id that removed form XML.
		/// </summary>
		/// <param name="htmlDocument"></param>
		/// <param name="xmlDocument"></param>
		/// <param name="dirtyNodes"></param>
		private bool CorrectCommentMarkers(HTMLDocument htmlDocument, XmlDocument xmlDocument, List<DirtyNode> dirtyNodes)
		{
			bool isCorrected = false;
			List<string> commentMarkers = GetCommentMarkers(dirtyNodes);
			if (commentMarkers.Count == 0)
				return isCorrected;

			IHTMLElementCollection commentCollection =
							(_browser.Document.body as IHTMLElement2).getElementsByTagName(C1.Win.Xhtml.Const.CustomTags.CommentMarker) as IHTMLElementCollection;
			List<string> commentCollectionIDs = new List<string>();
			foreach (IHTMLElement element in commentCollection)
			{
				string id = element.id;
				if (C1.Win.Xhtml.Common.IsCommentMarkerElementID(id))
					commentCollectionIDs.Add(id);
			}
			StringBuilder stringBuilderLeft = new StringBuilder();
			StringBuilder stringBuilderRight = new StringBuilder();
            
			List<string> markersToRemove = new List<string>();
			// Markers that were in the dirty XML but are no longer present in the HTML are the
			// ones that were removed.
			foreach (string s in commentMarkers)
				if (!commentCollectionIDs.Contains(s))
					markersToRemove.Add(s);

            // only the couple of markers should be removed, if someone is single the error should be produced
			List<string> markersToRemoveBackup = new List<string>(markersToRemove);
			List<string> commentsToRemove = new List<string>();
            
			foreach (string markerID in markersToRemove)
			{
                // Check if other marker of couple is valid
				string otherMarkerID = CommentSupport.GetOtherBoundMarkerID(markerID);
				// When the other marker of the pair is still in the HTML, the removed marker is
				// put back, so the comment keeps both bounds. End markers go at the start of the
				// selection and start markers at its end. When both markers are gone, the comment
				// itself is removed.
				if (commentMarkers.Contains(otherMarkerID) && !markersToRemoveBackup.Contains(otherMarkerID))
				{
                    // Create comment marker to be inserted at the selection boundary
					string html = string.Format(CommentMarkerTemplate, C1.Win.Xhtml.Const.CustomTags.CommentMarker, "id", markerID, "class", C1.Win.Xhtml.Const.IDs.CommentMarkerStyle);
					if (C1.Win.Xhtml.Common.IsCommentEndMarkerElementID(markerID))
					{
						stringBuilderLeft.Append(html);
					}
					else
					{
						stringBuilderRight.Append(html);
					}
				}
				else
				{
					// g#66140 After comment deletion we should remove it also from XML.
					string commentID = C1.Win.Xhtml.Common.GetCommentIDByMarkerID(markerID);
					if (!commentsToRemove.Contains(commentID))
						commentsToRemove.Add(commentID);
				}
			}

            // correct HTML by adding all new comment markers
			if (stringBuilderLeft.Length > 0 || stringBuilderRight.Length > 0)
			{
				HTMLTextRange range = Common.GetSelection(htmlDocument);
				if (stringBuilderLeft.Length > 0)
				{
					HTMLTextRange leftRange = range.duplicate();
					if (leftRange != null)
					{
						leftRange.collapse(true);
						leftRange.pasteHTML(stringBuilderLeft.ToString());
						Common.ReleaseComObject(leftRange);
						isCorrected = true;
					}
				}
				if (stringBuilderRight.Length > 0)
				{
					HTMLTextRange rightRange = range.duplicate();
					if (rightRange != null)
					{
						rightRange.collapse(false);
						rightRange.pasteHTML(stringBuilderRight.ToString());
						Common.ReleaseComObject(rightRange);
						isCorrected = true;
					}
				}
			}

            // Remove comments from HTML and XML container
			if (commentsToRemove.Count > 0)
			{
				foreach (string id in commentsToRemove)
				{
					HTMLElement element = Common.GetHTMLElementByID(htmlDocument, id);
					if (element != null)
					{
						Common.RemoveHTMLElement(element);
						Common.ReleaseComObject(element);
						// Comments removed here are added as dirty comment nodes, which are
						// removed from the XML only after the new content is synchronized.
						dirtyNodes.Add(new DirtyNode(C1.Win.Xhtml.Common.GetXmlElementById(xmlDocument, id), true, true));
					}
				}
				HTMLElement commentContainer = Common.GetHTMLElementByID(htmlDocument, C1.Win.Xhtml.Const.IDs.CommentContainerID);
				if (commentContainer != null)
				{
					IHTMLElementCollection children = commentContainer.children as IHTMLElementCollection;
					if (children != null)
					{
						// The comment container is removed as well once it holds no comments.
						if (children.length == 0)
						{
							Common.RemoveHTMLElement(commentContainer);
							dirtyNodes.Add(new DirtyNode(C1.Win.Xhtml.Common.GetXmlElementById(xmlDocument, 
								C1.Win.Xhtml.Const.IDs.CommentContainerID), 
								true, true));
						}
						Common.ReleaseComObject(children);
					}
					Common.ReleaseComObject(commentContainer);
				}
				isCorrected = true;
			}
			return isCorrected;
		}

		/// <summary>
		/// Get all comment marker ids from dirty nodes.
		/// </summary>
		/// <param name="dirtyNodes"></param>
		/// <returns></returns>
		private List<string> GetCommentMarkers(List<DirtyNode> dirtyNodes)
		{
			List<string> result = new List<string>();
			foreach ( DirtyNode dirtyNode in dirtyNodes)
			{
				string id;
				id = C1.Win.Xhtml.XmlNodeHelper.GetXmlAttribute(dirtyNode.Node, "id");
				if (C1.Win.Xhtml.Common.IsCommentMarkerElementID(id))
					result.Add(id);
				// Markers are collected from the dirty node and from all of its descendants,
				// because the content of replaced nodes is removed too.
				result.AddRange(AddCommentMarkers(dirtyNode.Node));
			}
			return result;
		}

		/// <summary>
		/// Extract comments anchors for deleting elements.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private List<string> AddCommentMarkers(XmlNode node)
		{
			List<string> result = new List<string>();
			foreach ( XmlNode child in node)
			{
				string id;
				id = C1.Win.Xhtml.XmlNodeHelper.GetXmlAttribute(child, "id");
				if (C1.Win.Xhtml.Common.IsCommentMarkerElementID(id))
					result.Add(id);
				result.AddRange(AddCommentMarkers(child));
			}
			return result;
		}

		/// <summary>
		/// Gets s single name for value.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private string GetUniqueValue(HTMLElement element, UniqueAttributeMode mode, string value)
		{
			string uniqueValue = value;
			string textValue = value;
			int numericValue = 0;
			// The value is split into a text part and a number, so the number is increased from
			// there: "sec2" is tried as "sec3", "sec4" and so on until a name is free.
			Common.SplitValueToTextualAndNumericPart(ref textValue, ref numericValue);
			bool found = false;
			while (!found)
			{
				if (mode == UniqueAttributeMode.Name)
					found = IsOriginalAnchorName(element, uniqueValue);

				// If original value not unique, get a new unique one
				if (!found)
				{
					numericValue++;
					uniqueValue = textValue + numericValue.ToString();
				}
			}

			return uniqueValue;
		}

		/// <summary>
		/// Sets uniq id for html element.
		/// </summary>
		/// <param name="element"></param>
		private bool SetUniqueID(HTMLElement element)
		{
			bool removed = false;

			// Set new unique ID only if the element doesn't have one
			string id = element.id;
			bool doubledID = false;
			HTMLDocument3 doc3 = null;
			if (string.IsNullOrEmpty(id))
				doubledID = true;
			else
			{
				// Check for existance of another id
				// There for must an Ie5 or higher
				doc3 = _browser.Document as HTMLDocument3;
				if (doc3 == null)
					return false;

				// Must be removed to be found by GetElementById function (exception - found as non existed)
				element.removeAttribute(C1.Win.Xhtml.Const.IDs.ID, 0);
				// The id attribute is taken off first so that getElementById can only return a
				// different element that holds the same id; if none is found the old id is put
				// back, otherwise a fresh one is assigned.
				HTMLElement found = doc3.getElementById(id);
				if (found != null && found != element)
				{
					doubledID = true;
					Common.ReleaseComObject(found);
				}
				// Set old ID after removal
				else element.setAttribute(C1.Win.Xhtml.Const.IDs.ID, id, 0);
			}

			if (doubledID)
			{
				// No point to set new ID for comment marker
				// It will be deleted during synchronization process
				if (C1.Win.Xhtml.Common.IsCommentMarkerElementID(id))
				{
					Common.RemoveHTMLElement(element);
					removed = true;
				}
				else
				{
					if (doc3 == null)
					{
						doc3 = _browser.Document as HTMLDocument3;
						if (doc3 == null)
							return false;
					}

					// Get next unique ID
					string nextID = null;
					// New ids are taken until no other element in the document already uses one.
					do
					{
						// get next ID
						nextID = _editor.XMLValidator.GetNextID();

						// Check if there is element with such ID
						HTMLElement doubledIDElement = doc3.getElementById(nextID);
						if (doubledIDElement != null && doubledIDElement != element)
						{
							nextID = null;
							Common.ReleaseComObject(doubledIDElement);
						}
					}
					while (nextID == null);

					// Set unique ID
					element.setAttribute(C1.Win.Xhtml.Const.IDs.ID, nextID, 0);
				}
			}

			return removed;
		}

        private BookmarkElements _boorMarkElements = new BookmarkElements();
        private bool IsOriginalAnchorName(HTMLElement element, string value)
		{
			// Get all anchors
			if (_boorMarkElements.NotInitialized())
			{
				_boorMarkElements.Initialize();
				HTMLDocument3 doc3 = _browser.Document as HTMLDocument3;
				if (doc3 == null)
					return true;

				// Both anchor elements and custom bookmark elements are read, so a name must be
				// unique across the two kinds.
				for (int index = 0; index < 2; index ++)
				{
					IHTMLElementCollection collection = 
						doc3.getElementsByTagName(index == 0 ? "a" : C1.Win.Xhtml.Const.CustomTags.C1Bookmark) as IHTMLElementCollection;
					if (collection == null)
						return true;

					foreach (HTMLElement a in collection)
					{
						object name = a.getAttribute("name", 0);
						// Anchors with no name are passed an empty name, which SetElement ignores.
						string ln = (name != null ? (string)name : "").ToLowerInvariant();
						_boorMarkElements.SetElement(a, ln);
						Common.ReleaseComObject(a);
					}		
					Common.ReleaseComObject(collection);
				}
			}

			return _boorMarkElements.IsUnique(element, value);
		}

		/// <summary>
		/// Correct number in <img src=number> as file path
		/// </summary>
		/// <param name="element"></param>
		private void CorrectImageSrc(HTMLElement element)
		{
			IHTMLImgElement img = element as IHTMLImgElement;
			if (img == null)
				return;
			string correctedLinkPath = C1.Win.Xhtml.Common.GetLocalMediaPath(img.src, _editor.ProjectPath, _editor.MediaPath, _editor.DocPath);
			if (correctedLinkPath != null)
			{
				// Correct media src
				img.src = correctedLinkPath;
			}
		}

		/// <summary>
		/// Correct correct numbers in <object>.
		/// </summary>
		/// <param name="element"></param>
		private void CorrectObjectSrc(HTMLElement element)
		{
			HTMLTextRange htmlRange = Common.GetHTMLRangeByElement(element.document as HTMLDocument, element, 
				ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);

			// paste corrected string
			string correctedString = _editor.XMLValidator.CorrectObjectTag(htmlRange.htmlText);
			// A null result means the object tag needs no change and is left as it is.
			if (correctedString != null)
				htmlRange.pasteHTML(correctedString);
		}

		/// <summary>
		/// Correct width and height attributes.
		/// </summary>
		/// <param name="element"></param>
		private void RemoveDuplicateSizeDefinition(HTMLElement element)
		{
			IHTMLStyle style = element.style;
			if (style != null)
			{
				string width = Common.GetHTMLAttributeValue(element, "width", true);
				string height = Common.GetHTMLAttributeValue(element, "height", true);
                object wdt = style.width;
                object hgt = style.height;
				// A width or height given as an attribute wins; the matching style value is
				// removed only when the style holds a positive number or a non-empty string.
				if (!string.IsNullOrEmpty(width) && wdt != null)
				{
					if (wdt is int && (int)wdt > 0 || wdt is string && (wdt as string) != "")
						style.removeAttribute("width", 0);
				}
				if (!string.IsNullOrEmpty(height) && hgt != null)
				{
					if (hgt is int && (int)hgt > 0 || hgt is string && (hgt as string) != "")
						style.removeAttribute("height", 0);
				}
				Common.ReleaseComObject(style);
			}
		}

		/// <summary>
		/// Remember ids of newly added HTML elements to store them later 
		/// </summary>
		/// <param name="htmlDocument"></param>
		/// <param name="args"></param>
		private void RegisterHTMLContent(HTMLDocument htmlDocument, NotifyChangeEventArgs args)
		{
			HTMLDocument doc = _browser.Document as HTMLDocument;
			HTMLTextRange range = Common.CreateHTMLRange(htmlDocument);
			(htmlDocument as MarkupServices).MoveRangeToPointers(args.Pointer1, args.Pointer2, range);
			var eColl = Common.GetRangeElements(doc, range);
			foreach(HTMLElement element in eColl)
			{
				// Elements in the changed range get element event handlers, so later property
				// changes on them are reported.
				_browser.AddElementEventHandler(element);
				Common.ReleaseComObject(element);
			}
		}

		/// <summary>
		/// Get range or element that will be corrected by xmlReolver.
		/// </summary>
		/// <param name="htmlDocument"></param>
		/// <param name="args"></param>
		/// <param name="isBody"></param>
		/// <returns></returns>
		private HTMLTextRange GetRangeForCorrecting(HTMLDocument htmlDocument, NotifyChangeEventArgs args, out bool isBody, out string savedText)
		{
			HTMLElement element1, element2;
			
			// Get Context Element from left Markup Pointer point of view, adjacent to nested element
			string strText = null;
			int pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointer1MarkupContextType;

			// Each pointer's element is taken from the outer side of the range, the left of the
			// left pointer and the right of the right pointer; when there is none, the pointer's
			// scope is used.
			args.Pointer1.Left(false, out markupPointer1MarkupContextType, out element1, ref pchwText, out strText);
			if (element1 == null)
				args.Pointer1.CurrentScope(out element1);

			// Get Context Element from right Markup Pointer point of view, adjacent to nested element
			strText = null;
			pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointer2MarkupContextType;

			args.Pointer2.Right(false, out markupPointer2MarkupContextType, out element2, ref pchwText, out strText);
			if (element2 == null)
				args.Pointer2.CurrentScope(out element2);

			// If table, set element to its parent table - g#89343 
			MarkupServices ms = htmlDocument as MarkupServices;

			// Get html block element that begins each element
			HTMLElement element1block = GetHTMLBlockElement(_editor, element1);
			HTMLElement element2block = GetHTMLBlockElement(_editor, element2);

			// If one of the elements is ancestor of another one then put the outer ones.
			// In the other case get two neighbours.
			HTMLElement neighbourElement1;    // left neighbour
			HTMLElement neighbourElement2;    // right neighbour
			Common.GetNeighbourHTMLElements(element1block, element2block, out neighbourElement1, out neighbourElement2);

			// When old list items deletes or new list items adding,
			// returns the parent of the LI element for correcting purpose.
			HTMLElement htmlElement = GetParentForCorrectingIfNeeded(neighbourElement1, neighbourElement2);
			
			// Set found alternative range for correcting
			if (htmlElement != null)
			{
				// Neighbours that are not shared with the block elements are released here,
				// because they are replaced by the parent.
				if (neighbourElement1 != element1block)
					Common.ReleaseComObject(neighbourElement1);
				if (neighbourElement2 != element2block)
					Common.ReleaseComObject(neighbourElement2);
				neighbourElement1 = htmlElement;
				neighbourElement2 = htmlElement;
			}

			// Add range to needed elements
			HTMLTextRange neightbourRange = Common.CreateHTMLRange(htmlDocument);
			MarkupPointer pointer1;
			ms.CreateMarkupPointer(out pointer1);
			MarkupPointer pointer2;
			ms.CreateMarkupPointer(out pointer2);
			// For body the range covers its content only, while for other elements it includes the
			// element tags; for body the outer HTML is saved as the source text.
			isBody = neighbourElement1.tagName.ToLowerInvariant() == "body";
			pointer1.MoveAdjacentToElement(neighbourElement1, isBody ? (int)ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin : (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
			pointer2.MoveAdjacentToElement(neighbourElement2, isBody ? (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd : (int)ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
			ms.MoveRangeToPointers(pointer1, pointer2, neightbourRange);

			// g#89343 - IE sets the beginning of range to end of previous table cell.
			// So we have no range element in the table.
			if (!isBody)
				TryCollapseRangeToTableCell(neightbourRange, htmlDocument, args);

			// Return modified html element for correcting
			savedText = isBody ? neighbourElement1.outerHTML : neightbourRange.htmlText;

			Common.ReleaseComObject(pointer1);
			Common.ReleaseComObject(pointer2);
			if (htmlElement != null)
				Common.ReleaseComObject(htmlElement);
			else
			{
				if (neighbourElement1 != element1block)
					Common.ReleaseComObject(neighbourElement1);
				if (neighbourElement2 != element2block)
					Common.ReleaseComObject(neighbourElement2);
			}
			// Each element is released only when it is a distinct reference, so that no reference
			// is released twice.
			if (element1block != element1)
				Common.ReleaseComObject(element1block);
			if (element2block != element2)
				Common.ReleaseComObject(element2block);
			Common.ReleaseComObject(element1);
			Common.ReleaseComObject(element2);

			return neightbourRange;
		}

		/// <summary>
		/// G#89343 - IE sets the beginning of range to end of previous table cell.
		/// So we have no range element in the table.
		/// </summary>
		private void TryCollapseRangeToTableCell(HTMLTextRange range, HTMLDocument htmlDocument, NotifyChangeEventArgs args)
		{
			MarkupServices ms = (htmlDocument as MarkupServices);
			HTMLTextRange fullRange = Common.CreateHTMLRange(htmlDocument);
			ms.MoveRangeToPointers(args.Pointer1, args.Pointer2, fullRange);
			HTMLElement element = fullRange.parentElement();
			while (element != null)
			{
				if (element is HTMLTableCell)
					break;
				HTMLElement parentElement = element;
				element = element.parentElement;
				Common.ReleaseComObject(parentElement);
			}
			if (element != null)
			{
				// Expand range to include the table cell
				MarkupPointer pointer1;
				ms.CreateMarkupPointer(out pointer1);
				MarkupPointer pointer2;
				ms.CreateMarkupPointer(out pointer2);
				pointer1.MoveAdjacentToElement(element, (int)ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
				pointer2.MoveAdjacentToElement(element, (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
				ms.MoveRangeToPointers(pointer1, pointer2, fullRange);

				// Collapse range to table cell
				if (range.inRange(fullRange))
					ms.MoveRangeToPointers(pointer1, pointer2, range);

				Common.ReleaseComObject(pointer1);
				Common.ReleaseComObject(pointer2);
				Common.ReleaseComObject(element);
			}

			Common.ReleaseComObject(fullRange);
		}

		/// <summary>
		/// When old list items deletes or new list items adding,
		/// returns the parent of the LI element for correcting purpose.
		/// </summary>
		/// <param name="element1"></param>
		/// <param name="element2"></param>
		private HTMLElement GetParentForCorrectingIfNeeded(HTMLElement element1, HTMLElement element2)
		{
			// Check if one of the elements is LI element
			bool containListItemElement = element2.tagName.ToLowerInvariant() == "li" || CommentSupport.IsComment(element2);
			if (!containListItemElement)
			{
				HTMLDOMNode dNode1 = element1 as HTMLDOMNode;
				HTMLDOMNode dNode2 = element2 as HTMLDOMNode;
				// The walk goes across the siblings after the left element up to the right one,
				// looking for a list item between them.
				while (dNode1 != null && dNode1 != dNode2)
				{
					HTMLElement element = dNode1 as HTMLElement;
					if (element != null && element.tagName.ToLowerInvariant() == "li")
					{
						containListItemElement = true;
						break;
					}
					HTMLDOMNode tmpNode = dNode1.nextSibling;
					if (dNode1 != element1)
						Common.ReleaseComObject(dNode1);
					dNode1 = tmpNode;
				}

				if (dNode1 != null && dNode1 != element1)
					Common.ReleaseComObject(dNode1);
			}

			// May contain as LI element also as element like "commentmarker"
			if (containListItemElement)
				return element1.parentElement;
			return null;
		}
		
		/// <summary>
		/// Get dirty nodes
		/// </summary>
		/// <param name="syncElement1"></param>
		/// <param name="syncElement2"></param>
		/// <returns></returns>
		private List<DirtyNode> GetDirtyNodes(SyncElement syncElement1, SyncElement syncElement2)
		{
			List<DirtyNode> dirtyNodes = new List<DirtyNode>();

			if (syncElement1.CreateMethod == CreateElementMethod.ReplaceContent)
				dirtyNodes.Add(new DirtyNode(syncElement1.XmlNodeInSync, false, false));

			if (syncElement1.IsSingleAction)
				return dirtyNodes;

			// When the left element replaces content alone, the right one adds no nodes; otherwise
			// both replaced nodes are cleared and the nodes between the two anchors are removed.
			if (syncElement2.CreateMethod == CreateElementMethod.ReplaceContent)
				dirtyNodes.Add(new DirtyNode(syncElement2.XmlNodeInSync, false, false));

			bool removeFromBegin = syncElement1.CreateMethod == CreateElementMethod.LeftInside;
			bool removeToEnd = syncElement2.CreateMethod == CreateElementMethod.RightInside;

			XmlNode tmp1;
			for (XmlNode node1 = GetNextNode(syncElement1.XmlNodeInSync, syncElement2.XmlNodeInSync, removeFromBegin, removeToEnd); node1 != null; node1 = tmp1)
			{
				// The next node is found before this one is stored, because stored nodes are
				// removed later.
				tmp1 = GetNextNode(node1, syncElement2.XmlNodeInSync, false, removeToEnd);
				Assert(node1.ParentNode != null);
				dirtyNodes.Add(new DirtyNode(node1, true, false));
			}

			return dirtyNodes;
		}

		/// <summary>
		/// Remove old existing nodes.
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="removeComments"></param>
		private void RemoveOldContent(List<DirtyNode> nodes, bool removeComments)
		{
			foreach(DirtyNode node in nodes)
			{
				if (node.IsComment != removeComments)
					continue;

				if (node.Remove)
					C1.Win.Xhtml.XmlNodeHelper.RemoveNode(node.Node);
				else 
					node.Node.InnerXml = "";
			}
		}

		/// <summary>
		/// Finds node between this and next node and returns the closes one
		/// </summary>
		/// <param name="nodeFrom"></param>
		/// <param name="nodeTo"></param>
		/// <param name="removeFromBegin"></param>
		/// <param name="removeToEnd"></param>
		/// <returns></returns>
		private XmlNode GetNextNode(XmlNode nodeFrom, XmlNode nodeTo, bool removeFromBegin, bool removeToEnd)
		{
			XmlNode node = null;

			// Get first or last node owned by FirstBorder, depend on inserting method (method should be only for FirstBorder)
			// If no, get previous sibling of parent node owned by FirstBorder
			if (removeFromBegin)
			{
				node = nodeFrom.FirstChild;
			}
			else
			{
				node = nodeFrom.NextSibling;
			}

			// Check if it's found and belong to other Bookmarking (global under default conditions)
			if (node != null)
			{
				// With removeToEnd every following sibling is taken; otherwise the walk stops on
				// reaching the right anchor or the node just after it.
				if ((removeToEnd) || (IsNodeLeftToNode(node, nodeTo)))
				{
					return node;
				}
			}
			return null;
		}

		private bool IsNodeLeftToNode(XmlNode node1, XmlNode node2)
		{
			//Check if there is no elements between nodes
			//Process differs depend on node notation: different nodes from one level or the same nodes
			if ((node1 == node2))
				return false;
			else if (node1.PreviousSibling == node2)
				return false;
			return true;
		}

		/// <summary>
		/// Creates new synchronization object
		/// </summary>
		/// <param name="browser">Editable browser object</param>
		/// <param name="xmlDocument">Xml document for synchronization(file)</param>
		/// <param name="pointer">Marker begin(end)</param>
		private SyncElement GetSyncElement(C1WebBrowserBase browser, XmlDocument xmlDocument, MarkupPointer pointer, bool isLeftMarker)
		{
			// Left or Right
			string strText = null;
			int pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointerMarkupContextType;
			HTMLElement element = null;

			int result = isLeftMarker ? pointer.Right(false, out markupPointerMarkupContextType, out element, ref pchwText, out strText) :
				pointer.Left(false, out markupPointerMarkupContextType, out element, ref pchwText, out strText);
			Assert(result == 0);
			if (result != 0)
				return null;
			// A context type of zero or the maximum value means no valid context, and no sync
			// element is made.
			if (markupPointerMarkupContextType == 0 || markupPointerMarkupContextType == MARKUP_CONTEXT_TYPE.MARKUP_CONTEXT_TYPE_Max)
				return null;

			// Set parent if clicked outside element's box
			if (element == null || markupPointerMarkupContextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
				pointer.CurrentScope(out element);

			// Is Text Changed
			bool isTextChanged = markupPointerMarkupContextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || 
				markupPointerMarkupContextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope;

			// For example, when LI and nothing inside and pres BackSpace, in the last case an exception was catched
			Assert(element != null);
			if (element == null)
				return null;
			else
				return new SyncElement(this, browser, xmlDocument, element, isLeftMarker, isTextChanged);
		}

		/// <summary>
		/// Gets nearest element that represents html block element. That could be element itself and its parent.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="editor"></param>
		private HTMLElement GetHTMLBlockElement(NormeRel editor, HTMLElement element)
		{
			HTMLElement htmlElement = element;
			string tagName = htmlElement.tagName.ToLowerInvariant();

			//g#15240 "html" - too: isn't a block element, but contains inside
			while (!editor.IsBlockElement(tagName) && !Common.ListItemXHTMLElements.Contains(tagName))
			{
				HTMLElement parent = htmlElement.parentElement;
				if (htmlElement != element)
                    Common.ReleaseComObject(htmlElement);
				htmlElement = parent;
				tagName = htmlElement.tagName.ToLowerInvariant();
			}
			return htmlElement;
		}

		/// <summary>
		/// Sets html element to xml node. Replaces node inner html and copies all parameters by using _editor.XMLValidator.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="node"></param>
		/// <param name="url"></param>
		public void SetHTMLElementToXmlNode(HTMLElement element, XmlNode node, string url)
		{
			string outerHTML = element.outerHTML;

			if ( string.IsNullOrEmpty(outerHTML))
			{
				node.InnerXml = "";
				return;
			}

			string converted = _editor.XMLValidator.ConvertHTMLToXml(outerHTML, url);
			node.InnerXml = converted;

			// #TASK-79309 Empty inline element in div
			// <div>1<strong><em>2</strong>3</div> - after the markup correction we expect the P element. But IE does it incorrectly and inserts &nbsp;
			if (string.IsNullOrEmpty(node.InnerText))
			{
				XHTMLSchema.Element elementXml = _editor.XMLValidator.GetSchemaElement(node.Name);
				if (elementXml != null && elementXml.IsParagraphElement() && !elementXml.IsEmpty())
				{
					HTMLDocument htmlDocument = element.document as HTMLDocument;
					IHTMLBodyElement body = htmlDocument.body as IHTMLBodyElement;
					HTMLTextRange range = body.createTextRange();
					range.moveToElementText(element);
					if ((range.htmlText ?? string.Empty).ToLowerInvariant().Contains("&nbsp;"))
					{
						bool addElement = true;
						if (!string.IsNullOrEmpty(node.InnerXml))
						{
							while (node != null && node.ChildNodes.Count == 1)
								node = node.FirstChild;
							addElement = node != null && node.ChildNodes.Count == 0 && _editor.XMLValidator.IsInlineElement(node.Name) &&
								!XmlNodeHelper.IsObjectTag(node.Name) && !XmlNodeHelper.IsObjectChildTag(node.Name);

						}
						if (addElement)
							node.AppendChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()));

					}
					Common.ReleaseComObject(htmlDocument);
					Common.ReleaseComObject(body);
					Common.ReleaseComObject(range);
				}

			}
		}

		#endregion//Private

		#region Common

        /// <summary>
        /// Tests the actual value of the parameter and raises an exception if it is false.
        /// </summary>
        private static void Assert(bool value)
		{
			// Every failed assertion in this class throws SyncException, so an Assert call ends
			// the whole synchronization rather than only logging.
			if (!value)
				throw new SyncException();
		}

		#endregion //Common

		private readonly char NBSP = Char.ConvertFromUtf32(160).ToCharArray()[0];

		#region Debug only
		private void ShowMarkersInfo(HTMLDocument htmlDocument, NotifyChangeEventArgs args) 
		{
			if (args.HTMLElement != null)
			{ 
				MessageBox.Show("Property " + args.PropertyName + "\nElement: " + args.HTMLElement.outerHTML);
				return;
			}

			MarkupServices markupServices = htmlDocument as MarkupServices;
		
			// Select text
			HTMLTextRange htmlRange = (htmlDocument.body as IHTMLBodyElement).createTextRange();
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, htmlRange);
			htmlRange.select();
			Application.DoEvents();

			// Get Context Element from left Markup Pointer point of view, adjacent to nested element
			string strText1 = null;int pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointer1MarkupContextType;
			HTMLElement element10;
			args.Pointer1.Right(false,out markupPointer1MarkupContextType, out element10, ref pchwText, out strText1);

			// Get Context Element from left Markup Pointer point of view, adjacent to nested element
			string strText2 = null;pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointer2MarkupContextType;
			HTMLElement element20;
			args.Pointer1.Left(false,out markupPointer2MarkupContextType, out element20, ref pchwText, out strText2);
            
			// Get Context Element from right Markup Pointer point of view, adjacent to nested element
			string strText3 = null;pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointer3MarkupContextType;
			HTMLElement element30;
			args.Pointer2.Right(false,out markupPointer3MarkupContextType, out element30, ref pchwText, out strText3);

			// Get Context Element from left Markup Pointer point of view, adjacent to nested element
			string strText4 = null;pchwText = -1;
			MARKUP_CONTEXT_TYPE markupPointer4MarkupContextType;
			HTMLElement element40;
			args.Pointer2.Left(false,out markupPointer4MarkupContextType, out element40, ref pchwText, out strText4);
            
			string information = "ContextType1Right:" + markupPointer1MarkupContextType + "\t" + "Element:" + (element10 != null ? element10.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)") + "\n" +
				"ContextType2Left: " + markupPointer4MarkupContextType + "\t" + "Element:" + (element40 != null ? element40.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)") + "\n\n" +
				"ContextType1Left: " + markupPointer2MarkupContextType + "\t" + "Element:" + (element20 != null ? element20.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)") + "\n" +
				"ContextType2Right:" + markupPointer3MarkupContextType + "\t" + "Element:" + (element30 != null ? element30.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)") + "\n";
			
			// Correct for Children
			HTMLElement scopeElement1;
			args.Pointer1.CurrentScope(out scopeElement1);
			HTMLElement scopeElement2;
			args.Pointer2.CurrentScope(out scopeElement2);
			information = information + 
				"Scope1: " + (scopeElement1 != null ? scopeElement1.outerHTML.Replace("\n", "").Replace("\r", "") : "(null") + "\n" +
				"Scope2: " + (scopeElement1 != null ? scopeElement2.outerHTML.Replace("\n", "").Replace("\r", "") : "(null") + "\n";
			MessageBox.Show(information);
		}
		#endregion //Debug only

	}
}
