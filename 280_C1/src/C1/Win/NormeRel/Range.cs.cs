/*
 * Represents a span between two C1TextPointer positions inside the editor's XHTML XmlDocument and
 * performs character, paragraph, list and attribute formatting, text and markup reads, and
 * insertions over it. Public operations resolve the span through GetPositions into a parent node
 * and boundary nodes, splitting text nodes when the document is being changed. ProcessRange or
 * CheckForStyle<T> then walk the leading, middle and trailing sibling runs, with a delegate that
 * wraps, unwraps or sets attributes. Behaviour objects hook each step to redirect or cancel an
 * action, switch off validation, or collect nodes and values. Each editing method opens an editor
 * transaction only when none is open, and commits or rolls back only that one. After the DOM
 * changes, the start and end pointers are re-anchored through MarkupPosition markers, and static
 * helpers turn the hosted HTML document's selection or caret into a Range.
 */
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using System.Web;
using System;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Inside document range.
	/// </summary>
	internal sealed class Range
	{
		#region public:

		#region public methods:

		#region find style:

		/// <summary>
		/// Gets a name of the inline style with the specified name.
		/// </summary>
		/// <param name="name">Inline style name.</param>
		/// <returns>Inline style value.</returns>
		public string GetInlineStyle(string name)
		{
			// Passes C1StyleType.Any so that no particular tag type is required of the element
			// that carries the property.
			return GetInlineStyle(name, C1StyleType.Any);
		}

		/// <summary>
		/// Gets a name of the inline style with the specified name.
		/// </summary>
		/// <param name="name">Inline style name.</param>
		/// <param name="styleType">Style type.</param>
		/// <returns>Inline style value.</returns>
		public string GetInlineStyle(string name, C1StyleType styleType)
		{
			// The behaviour keeps the first value of the named property it meets and accepts later
			// nodes only when their value matches it, ignoring case.
			Range.CheckInlineStyleBehaviour behaviour = new CheckInlineStyleBehaviour(name, styleType, m_editor.XMLValidator);
			// When the check fails, an empty string is returned rather than null. This happens
			// when part of the range lacks the property or carries a different value for it.
			if (CheckForStyle(behaviour))
				return behaviour.Value ?? "";
			else
				return "";
		}

		#endregion find style

		#region apply style:

		/// <summary>
		/// Applies style to the selection in text.
		/// </summary>
		/// <param name="element">Element to apply.</param>
		/// <param name="attributes">Attributes to apply.</param>
		/// <param name="styleType">type of styles that will be applied.</param>
		public void ApplyStyle(string element, IDictionary<string, string> attributes, C1StyleType styleType)
		{
			// range is an alias of this instance. The private CheckForStyle overload used below
			// calls MoveToNode on it, so its bounds change during the method.
			Range range = this;
			if (!range.IsPositioned)
				return;
			// A range that encloses exactly one hr element is left unformatted.
			if (IsHorizontalRuleSelected())
				return;
			// C1StyleType.Any is resolved from the element name, or else from the first style
			// property the schema knows, so later branches see a concrete type.
			if (styleType == C1StyleType.Any)
				styleType = this.GetStyleType(element, attributes);
			// True only for exactly Character. A combined flag value that also includes other bits
			// does not count here, but it does count for isStyleApply.
			bool isInlineElement = (styleType == C1StyleType.Character);
			// Tests the Character bit, so any flag combination that contains Character is treated
			// as a character-level application.
			bool isStyleApply = (((int)(styleType)) & ((int)(C1StyleType.Character))) > 0;
			bool isInlineStyle = attributes != null && attributes.ContainsKey("style");
			// The behaviour restricts inline elements to span only when a style attribute is
			// applied at character level. The final true makes it cancel the removal of elements
			// that still carry attributes.
			Range.ApplyStyleBehaviour behaviour =
				new ApplyStyleBehaviour(m_editor, styleType, isInlineStyle ? isStyleApply : false, true);
			// A caret with a character-level style is widened to the whole word around it, so that
			// applying, say, a colour at a caret inside "word" colours the entire word.
			if (isStyleApply && IsEmpty)
			{
				range.StartPosition.Move(MoveUnit.StartOfWord, false);
				range.EndPosition.Move(MoveUnit.EndOfWord, true);
			}
			// Normalize pulls both boundaries toward each other, so FilterNodes below works on the
			// nodes that actually hold the selected content.
			range.Normalize();
			// selection keeps the original bounds, because the CheckForStyle calls below move
			// range onto each node they test. The overlap test further down needs the untouched
			// bounds.
			Range selection = range.Duplicate();
			// Gives the children of the common parent that run from the start node's branch to the
			// end node's branch, or just the single node when both ends share one node.
			List<XmlNode> selectedNodes = FilterNodes(range.StartPosition.Node, range.EndPosition.Node);
			// A transaction that is already open is reused and left to its owner. Only a
			// transaction started here is committed or rolled back here.
			bool isTransactionInside = this.m_editor.HasOpenTransaction();
			if (!isTransactionInside)
				this.m_editor.BeginTransaction(StringResources.sTransactionApplyStyle);
			try
			{
				// Element and attributes together: the attributes are set on elements of that
				// name, for example a class on every selected p.
				if (attributes != null && attributes.Count > 0 && !string.IsNullOrEmpty(element))
				{
					bool useBackward = false;
					// With one selected node, the nearest enclosing element of that name is tried
					// first. The private CheckForStyle returns true when that element still lacks
					// the attributes.
					if (selectedNodes.Count == 1)
					{
						XmlNode parentNode = XmlNodeHelper.GetParentWithName(selectedNodes[0], new List<string> { element });
						if (parentNode != null)
							if (range.CheckForStyle(attributes, new List<XmlNode> { parentNode }))
							{
								this.ProcessSolelyWrappedNode(parentNode, attributes, behaviour);
								// The enclosing element was styled, so the search among
								// descendants is skipped.
								useBackward = true;
							}
					}
					if (!useBackward)
					{
						// Otherwise every element with that name found among the selected nodes
						// that still lacks the attributes receives them.
						List<XmlNode> nodes = XmlNodeHelper.GetChildrenWithNames(selectedNodes, new List<string> { element });
						for (int index = 0; index < nodes.Count; index++)
						{
							if (range.CheckForStyle(attributes, new List<XmlNode> { nodes[index] }))
							{
								this.ProcessSolelyWrappedNode(nodes[index], attributes, behaviour);
							}
						}
						// Nothing matched inside the selection, so the search widens to the common
						// parent of the first and last selected nodes. Only matches that overlap
						// the original selection are styled.
						if (nodes.Count == 0)
						{
							XmlNode commonParent = XmlNodeHelper.GetCommonParent(selectedNodes[0], selectedNodes[selectedNodes.Count - 1]);
							selectedNodes.Clear();
							selectedNodes.Add(commonParent);
							nodes = XmlNodeHelper.GetChildrenWithNames(selectedNodes, new List<string> { element });
							for (int index = 0; index < nodes.Count; index++)
							{
                                if (range.CheckForStyle(attributes, new List<XmlNode> { nodes[index] }))
                                {
                                    C1TextRange nodeRange = m_editor.CreateRange(nodes[index]);
                                    // The overlap test counts touching boundaries. A node that
                                    // ends exactly where the selection starts still qualifies.
                                    if (nodeRange.End.IsEqualOrRightTo(selection.StartPosition) && nodeRange.Start.IsEqualOrLeftTo(selection.EndPosition))
									    this.ProcessSolelyWrappedNode(nodes[index], attributes, behaviour);
                                }
							}
						}
					}
				}
				else
				{
					// Only attributes were given, and no element name.
					if (attributes != null && attributes.Count > 0)
					{
						// Character-level types, and any request that contains a style attribute,
						// go through ProcessRange. That pass wraps text in spans or sets
						// attributes on suitable elements.
						if (isStyleApply || attributes.ContainsKey("style"))
						{
							// Skipped when the whole range already carries the attributes.
							if (!range.CheckForStyle(attributes))
							{
                                // Before the new pass, identical values already present in the
                                // range are stripped, so they are not left duplicated on nested
                                // elements.
                                range.RemoveStyle(attributes);
								// collapsableUnit is true only for non-character types, so such
								// styles are extended to whole block units.
								range.ProcessRange<IDictionary<string, string>>(attributes, !isStyleApply, behaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(this.ProcessAdjacentNodes));
							}
						}
						else
						{
							string name;
							XmlNode node;
							// Non-character attributes without a style attribute are set on the
							// container of the requested type around each leaf node.
							selectedNodes = XmlNodeHelper.GetLeaves(selectedNodes);
							for (int selectedNodeIndex = 0; selectedNodeIndex < selectedNodes.Count; selectedNodeIndex++)
							{
								// A whitespace leaf or a leaf without a container yields null
								// here and is skipped.
								node = FindContainerForApplyAttributes(selectedNodes[selectedNodeIndex], styleType);
								if (node == null)
									continue;
								// Paragraph attributes on a list item or table cell are put on a
								// new p inside it, so the li or td element itself keeps no
								// paragraph styling.
								if (styleType == C1StyleType.Paragraph)
								{
									if (node.Name == "li" || node.Name == "td")
									{
										XmlNode newNode = node.OwnerDocument.CreateElement("p", node.NamespaceURI);
										// Children are moved from last to first with PrependChild,
										// which keeps their order. For children [a, b, c]: c is
										// moved first, then b goes before c, then a goes before b.
										// Taking the last child each time keeps index j valid
										// while the list shrinks.
										for ( int j = node.ChildNodes.Count-1; j >= 0; j-- )
											newNode.PrependChild( node.ChildNodes[j] );
										// node is now empty, so the new p becomes its only child,
										// holding all the former content.
										node.AppendChild(newNode);
										node = newNode;
									}
								}
								// InternalAppendAttributeToElement merges style properties into an
								// existing style attribute. Other attributes are overwritten.
								foreach (KeyValuePair<string, string> attribute in attributes)
								{
									this.InternalAppendAttributeToElement(node as XmlElement, attribute.Key, attribute.Value);
								}

								// Headings and pre are renamed to p after they receive paragraph
								// attributes.
								name = node.Name.ToLowerInvariant();
								if (name == "h1" || name == "h2" || name == "h3" || name == "h4" || name == "h5" || name == "h6" || name == "pre")
								{
									XmlNodeHelper.ReplaceNode(node, "p", true);
								}
							}
						}
					}
					else if (!string.IsNullOrEmpty(element))
					{

						// A paragraph-level tag such as h1 or p: each selected leaf's enclosing
						// paragraph element is converted. A leaf with no paragraph around it has
						// its loose inline run wrapped instead.
						if (m_editor.IsParagraphElement(element))
						{
							// isInlineElement is false here for any element whose type is not
							// exactly Character, so the walk goes down to the leaf nodes.
							if (!isInlineElement)
								selectedNodes = XmlNodeHelper.GetLeaves(selectedNodes);
							List<string> paragraphElements = m_editor.GetParagraphElements();
							List<string> mixedContains = m_editor.GetElementsWithMixedContent();
							for (int index = 0; index < selectedNodes.Count; index++)
							{
								XmlNode node = XmlNodeHelper.GetParentWithName(selectedNodes[index], paragraphElements);
								if (node != null)
								{
									// class and style are cleared before the tag is applied, so
									// the new paragraph type does not inherit the old styling.
									if (node.Attributes["class"] != null)
									{
										node.Attributes.RemoveNamedItem("class");
									}
									if (node.Attributes["style"] != null)
									{
										node.Attributes.RemoveNamedItem("style");
									}
									C1TextRange nodeRange = m_editor.CreateRange(node);
									// IsTagApplied avoids converting a paragraph that already has
									// the requested tag.
									if (!nodeRange.IsTagApplied(element))
									{
										nodeRange.ApplyFormatting(element, null, null);
									}
								}
								else
								{
									// No paragraph ancestor: when the leaf sits inside an element
									// with mixed content, the contiguous run of text, inline and
									// object nodes around it is wrapped in the new element.
									node = XmlNodeHelper.GetParentWithName(selectedNodes[index], mixedContains);
									if (node != null && IsSuitableTagOrText(selectedNodes[index]))
									{
										// Walks left through previous nodes inside the
										// mixed-content parent while they are still text, inline
										// or object nodes, to find where the run begins.
										XmlNode left = selectedNodes[index];
										while (IsSuitableTagOrText(left))
										{
											XmlNode prevNode = XmlNodeHelper.GetPreviousXmlNode(left, node, false);
											if (!IsSuitableTagOrText(prevNode))
											{
												break;
											}
											left = prevNode;
										}
										// The new element takes the namespace of the document
										// element, so it lands in the same XHTML namespace as the
										// rest of the body.
										XmlNode newNode = left.OwnerDocument.CreateElement(element, left.OwnerDocument.DocumentElement.NamespaceURI);
										left.ParentNode.InsertBefore(newNode, left);
										// Moves left and its following siblings into the new
										// element until a sibling that is not text, inline or
										// object, or the end of the siblings, is reached.
										while (IsSuitableTagOrText(left))
										{
											XmlNode temp = left;
											left = left.NextSibling;
											newNode.AppendChild(temp);
										}
									}
								}
							}
						}
						else
						{
							// Any other element is first removed from the range and then applied
							// once. Existing occurrences inside the range are unwrapped, so they
							// do not end up nested in the new wrapper.
							RemoveStyle(element, behaviour);
							ApplyStyle(element, null, behaviour);
						}
					}
				}
				if (!isTransactionInside)
					this.m_editor.CommitTransaction();
			}
			catch
			{
				// The exception is not rethrown. A transaction opened here is rolled back, while
				// an outer transaction stays open with whatever changes were made so far.
				if (!isTransactionInside)
					this.m_editor.RollbackTransaction();
			}
		}

		#endregion

		#region Format families:
		
		public void ClearFormatting()
		{
			// An unpositioned range, or one that holds just a horizontal rule, is left unchanged.
			if (!IsPositioned)
				return;
			
			if (IsHorizontalRuleSelected())
				return;

			bool inTransaction = m_editor.HasOpenTransaction();
			try
			{
				if (!inTransaction)
					m_editor.BeginTransaction(StringResources.sTransactionRemoveFormatting);

				// Normalize pulls the boundaries inward first, so FindBlockParent below starts
				// from the nodes that hold the selected content.
				Normalize();

				// apply decides whether block-level clearing runs after the character-level pass.
				// It is set when the range crosses blocks, or when it covers its whole block.
				bool apply = false;

				XmlNode startNode = FindBlockParent(StartPosition.Node);
				XmlNode endNode = FindBlockParent(EndPosition.Node);
				// Start and end sit in different block ancestors, so the selection spans more than
				// one paragraph.
				if (startNode != endNode)
				{
					apply = true;
				}
				else
				{
					// Within one block, the range counts as covering that block only when it
					// matches, by text position, a range placed around the whole block.
					Range range = Duplicate();
					XmlNode scopeNode = FindBlockParent(CurrentScope);
					range.MoveToNode(scopeNode);

					if (StartPosition.EqualsByTextPosition(range.StartPosition) && EndPosition.EqualsByTextPosition(range.EndPosition))
						apply = true;
				}

				// Because the type is Any, StyleApplying vetoes nothing. IsChanged becomes true as
				// soon as any removal is reported through StyleApplied.
				Range.ApplyStyleBehaviour behaviour = new Range.ApplyStyleBehaviour(m_editor, C1StyleType.Any, false, false);
				// Every tag listed in Common.RemovingInlineTags is unwrapped over the range as a
				// character-level removal.
				foreach (string inlineTag in Common.RemovingInlineTags)
					this.RemoveStyle(inlineTag, behaviour);

				IDictionary<string, string> cssStyle = new Dictionary<string, string>();
				// A null value makes AreEqual match any element that has the attribute, and makes
				// the removal drop the attribute whatever its value is.
				cssStyle.Add("class", null);

				IDictionary<string, string> inlineStyle = new Dictionary<string, string>();
				inlineStyle.Add("style", null);

				// The class and style attributes are removed at character level first.
				this.RemoveStyle(cssStyle, behaviour);
				this.RemoveStyle(inlineStyle, behaviour);

				// When the character-level pass found nothing to remove, clearing escalates to
				// whole blocks.
				if (!behaviour.IsChanged)
					apply = true;

				if (apply)
				{
					// The same removals run again with collapsableUnit true, so they reach the
					// block elements around the range.
					this.RemoveStyle<IDictionary<string, string>>(cssStyle, true, behaviour);
					this.RemoveStyle<IDictionary<string, string>>(inlineStyle, true, behaviour);

					// The selection counts as a whole paragraph when its scope is itself a block
					// element.
					bool isEntireSelectioParagraph = this.CurrentScope != null && m_editor.IsBlockElement(this.CurrentScope.Name);
					if (!isEntireSelectioParagraph && this.CurrentScope != null)
					{
						// For text, inline, paragraph and li scopes, the trimmed text of the range
						// is compared with the trimmed text of the nearest ancestor that is
						// neither text nor inline. Equal text means the whole paragraph is
						// selected.
						bool isCurrentScopeTextElement = XmlNodeHelper.IsTextNode(this.CurrentScope) ||
							m_editor.IsInlineElement(this.CurrentScope.Name) ||
								m_editor.IsParagraphElement(this.CurrentScope.Name) || string.Equals(this.CurrentScope.Name, "li", StringComparison.OrdinalIgnoreCase);
						if (isCurrentScopeTextElement)
						{
							try
							{
								string innerText = this.Text ?? string.Empty;
								XmlNode parent = this.CurrentScope;
								while (parent != null && (XmlNodeHelper.IsTextNode(parent) || m_editor.IsInlineElement(parent.Name)))
									parent = parent.ParentNode;
								Range range = new Range(m_editor);
								range.MoveToNode(parent);
								string outerText = range.Text ?? string.Empty;
								isEntireSelectioParagraph = string.Equals(innerText.Trim(), outerText.Trim());
							}
							catch
							{
							}
						}
					}
					// Block quotes and lists are dropped only when an entire paragraph was
					// selected.
					if (isEntireSelectioParagraph)
					{
						this.RemoveStyle("blockquote");
						this.RemoveStyle("ol");
						this.RemoveStyle("ul");
					}

					// The cleared content is finally turned back into plain p paragraphs.
					this.ApplyStyle("p");
				}

				if (!inTransaction)
					m_editor.CommitTransaction();
			}
			catch
			{
				// Unlike the styled ApplyStyle, this rolls back an owned transaction and then
				// rethrows the exception.
				if (!inTransaction)
					m_editor.RollbackTransaction();
				throw;
			}
		}

		#endregion

		public void ChangeCase(CharCasing casing)
		{
			// Uses the culture of the running application for case mapping.
			this.ChangeCase(casing, System.Windows.Forms.Application.CurrentCulture);
		}

		/// <summary>
		/// Walks the nodes in document order from the start node to the end node and rewrites the
		/// Value of each node that has one. Characters before the start offset in the first node,
		/// and at or after the end offset in the last node, are kept. For example, UpperCase over
		/// offsets 0..5 of "hello world" gives "HELLO world".
		/// </summary>
		public void ChangeCase(CharCasing casing, CultureInfo culture)
		{
			XmlNode	node = StartPosition.Node;
			XmlNode	lastNode = EndPosition.Node;
			int		startInNode = StartPosition.Offset;
			// int.MaxValue means no upper limit until the last node is reached.
			int		endInNode = int.MaxValue;
			for (; ; )
			{
				if (node == null)
					return;

				// firstChar is reset for every node, so SentenceCase and CapitalizeWords start
				// capitalising again at the beginning of each text node.
				bool firstChar = true;

				if (node == lastNode)
					endInNode = EndPosition.Offset;

				if (!string.IsNullOrEmpty(node.Value))
				{
					string value = node.Value;
					StringBuilder newValue = new StringBuilder();
					for ( int i = 0 ; i < value.Length ; i++ )
						newValue.Append( i < startInNode || i >= endInNode ? value[i] :
							ChangeCharCasing(value[i], casing, ref firstChar, culture) );

					node.Value = newValue.ToString();
				}

				if (node == lastNode)
					return;

				node = XmlNodeHelper.GetNextXmlNode(node, lastNode, true);
				// -1 makes the test i < startInNode false for every index, so every node after the
				// first is converted from its first character.
				startInNode = -1;
			}
		}
		/// <summary>
		/// Used to grow and fill runs of text, inline or object nodes. A null node gives false, so
		/// those walks stop at the edge of the parent.
		/// </summary>
		private bool IsSuitableTagOrText(XmlNode node)
		{
			if (node == null)
				return false;
			else
				return XmlNodeHelper.IsTextNode(node) || m_editor.IsInlineElement(node.Name) || XmlNodeHelper.IsObjectTag(node.Name);
		}
		#endregion public methods

		#region check for element wrapping

		/// <summary>
		/// Checks whether selection contains the specified element formatting or not.
		/// </summary>
		/// <param name="styleClassName"></param>
		/// <param name="tag"></param>
		/// <returns></returns>
		internal bool CanApply(string tag, string styleClassName)
		{
			if (this.IsHorizontalRuleSelected())
				return false;

			if (IsPositioned)
			{
				Range range = Duplicate();
				IDictionary<string, string> attributes = new Dictionary<string, string>();
				attributes.Add("class", styleClassName);

				range.Normalize();
				List<XmlNode> nodes = FilterNodes(range.StartPosition.Node, range.EndPosition.Node);
				if (!string.IsNullOrEmpty(styleClassName) && !string.IsNullOrEmpty(tag))
				{
					// A single node is checked first through its nearest enclosing element with
					// the tag name.
					if (nodes.Count == 1)
					{
						XmlNode parentNode = XmlNodeHelper.GetParentWithName(nodes[0], new List<string>() { tag });
						if (parentNode != null)
							if (range.CheckForStyle(attributes, new List<XmlNode>() { parentNode }))
								return true;
					}

					{
						// Then the elements with the tag name among the selected nodes are
						// checked. When there are none, the search widens to the common parent of
						// the first and last node.
						List<XmlNode> childNodes = XmlNodeHelper.GetChildrenWithNames(nodes, new List<string>() { tag });
						if (range.CheckForStyle(attributes, childNodes))
							return true;
						else if (childNodes.Count == 0)
						{
							XmlNode commonParent = XmlNodeHelper.GetCommonParent(nodes[0], nodes[nodes.Count - 1]);
							nodes.Clear();
							nodes.Add(commonParent);

							childNodes = XmlNodeHelper.GetChildrenWithNames(nodes, new List<string>() { tag });
							return range.CheckForStyle(attributes, childNodes);
						}
					}
				}
				else 
				{
					if (!string.IsNullOrEmpty(styleClassName))
					{
						{
							// For a caret, the class is applicable when the caret does not already
							// sit inside it. For a selection, it is applicable when some leaf
							// lacks it.
							if (IsEmpty)
								return !range.CheckForStyle(attributes);
							else
								return range.CheckForStyle(attributes, XmlNodeHelper.GetLeaves(nodes));
						}
					}
					else if (!string.IsNullOrEmpty(tag) && m_editor.IsParagraphElement(tag))
					{
						// Returns at the first node that has a paragraph ancestor which is not yet
						// the tag or has a class. A node without a paragraph ancestor gives true
						// only when it lies inside a mixed-content element.
						List<string> paragraphElements = m_editor.GetParagraphElements();
						List<string> mixedContains = m_editor.GetElementsWithMixedContent();
						for (int index = 0; index < nodes.Count; index++)
						{
							XmlNode node = XmlNodeHelper.GetParentWithName(nodes[index], paragraphElements);
							if (node != null)
							{
								// range is moved onto the paragraph, so CheckForStyle(tag) tests
								// that paragraph alone.
								range.MoveToNode(node);
								if (!range.CheckForStyle(tag) || node.Attributes["class"] != null)
									return true;
							}
							else
							{
								node = XmlNodeHelper.GetParentWithName(nodes[index], mixedContains);
								return (node != null);
							}
						}
					}
				}
			}
			// Reached when nothing applicable was found, when the range is unpositioned, or when
			// neither a tag nor a class was given.
			return false;
		}

		#endregion check for element wrapping

		#region other:

		/// <summary>
		/// Determines whether selection containes single horizontal rule or not.
		/// </summary>
		/// <returns>true if selection contains horizontal rule, otherwise false.</returns>
		internal bool IsHorizontalRuleSelected()
		{
			// The node right of the start is the node left of the end, so exactly one node lies
			// between them. The name comparison ignores case.
			return this.StartPosition.RightNode != null && this.StartPosition.RightNode == this.EndPosition.LeftNode &&
				string.Compare(StartPosition.RightNode.Name, "hr", true) == 0;
		}

		private char ChangeCharCasing(char c, CharCasing casing, ref bool firstChar, CultureInfo culture)
		{
			char ch;

			switch (casing)
			{
				case CharCasing.LowerCase:
					// The culture argument drives the mapping, for example the Turkish dotted and
					// dotless i.
					return char.ToLower(c, culture);

				case CharCasing.UpperCase:
					return char.ToUpper(c, culture);

				case CharCasing.SentenceCase:
					// SentenceCase capitalises the first letter or digit after the start or after
					// '.', '!' or '?'. Spaces and other symbols leave the flag as it is, so in ".
					// a" the 'a' becomes 'A'.
					ch = firstChar ? char.ToUpper(c, culture) : char.ToLower(c, culture);
					if (ch == '.' || ch == '!' || ch == '?')
						firstChar = true;
					else if (char.IsLetterOrDigit(ch))
						firstChar = false;
					return ch;

				case CharCasing.CapitalizeWords:
					// CapitalizeWords raises a character only after whitespace. "foo-bar baz"
					// becomes "Foo-bar Baz", because '-' is not whitespace.
					ch = firstChar ? char.ToUpper(c, culture) : char.ToLower(c, culture);
					firstChar = char.IsWhiteSpace(ch);
					return ch;

				case CharCasing.ToggleCase:
					// Anything that is not lower case, including digits and punctuation, goes
					// through ToLower, which leaves non-letters unchanged. Lower-case letters
					// become upper case.
					return (!char.IsLower(c)) ? char.ToLower(c, culture) : char.ToUpper(c, culture);

				default:
					return c;
			}
		}
		#endregion other

		#endregion public

		#region internal:

		#region properties:

		#region public properties:

		/// <summary>
		/// Start position of the current range.
		/// </summary>
		public C1TextPointer StartPosition
		{
			get { return this.m_startPosition; }
		}

		/// <summary>
		/// End position of the current range.
		/// </summary>
		public C1TextPointer EndPosition
		{
			get { return this.m_endPosition; }
		}

		/// <summary>
		/// Gets a value indicating wheter the current range is empty (StartPosition equals EndPosition) or not.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Pointer equality is tried first. When the two ends share a node, text positions
				// compare offsets and element positions compare their neighbouring nodes.
				bool empty = this.m_startPosition == this.m_endPosition;
				if (!empty && this.m_startPosition.Node == this.m_endPosition.Node)
				{
					bool isText = XmlNodeHelper.IsTextNode(this.m_startPosition.Node);
					empty = (isText && m_startPosition.Offset == m_endPosition.Offset) || (!isText && m_startPosition.LeftNode == m_endPosition.LeftNode && m_startPosition.RightNode == m_endPosition.RightNode);
				}
				return empty;
			}
		}

		/// <summary>
		/// Determines whether the current range was positioned in valid points or not.
		/// </summary>
		public bool IsPositioned
		{
			get
			{
				// Both pointers must exist and be positioned. Most editing methods return early or
				// throw when this is false.
				return this.m_startPosition != null && this.m_startPosition.IsPositioned && this.m_endPosition != null && this.m_endPosition.IsPositioned;
			}
		}

		/// <summary>
		/// Gets an XML node contained in the current range only. Null if it
		/// does not exist.
		/// </summary>
		public XmlNode SelectedNode
		{
			get
			{
				// A node is reported only when both ends share a container and exactly one node
				// lies between them.
				if (this.m_startPosition.Node != this.m_endPosition.Node)
					return null;
				if (this.m_startPosition.RightNode != this.m_endPosition.LeftNode)
					return null;
				// When both ends sit in the same text node and span its whole value, that text
				// node itself is the selected node.
				if (XmlNodeHelper.IsTextNode(this.CurrentScope) && this.m_startPosition.Offset == 0 && this.m_endPosition.Offset == this.CurrentScope.Value.Length)
					return this.CurrentScope;
				else
					return this.m_startPosition.RightNode;
			}
		}

		/// <summary>
		/// Gets a parent node of the current range.
		/// </summary>
		public XmlNode CurrentScope
		{
			get
			{
				XmlNode currentScope = null;
				if (this.IsPositioned)
				{
					// A caret, or a range inside a single node, is scoped to that node. Otherwise
					// the scope is the nearest common ancestor of both end nodes.
					if (this.IsEmpty || this.m_startPosition.Node == this.m_endPosition.Node)
						currentScope = this.m_startPosition.Node;
					else
						currentScope = XmlNodeHelper.GetCommonParent(this.m_startPosition.Node, this.m_endPosition.Node);
				}
				// Null when the range is not positioned.
				return currentScope;
			}
		}

		#endregion

		#region internal properties:

		/// <summary>
		/// Gets or sets a text contained in the current range only.
		/// </summary>		
		public string Text
		{
			get
			{
				if (!this.IsPositioned)
					return null;

				// Gives plain text, in which block ends become '\n' and object tags become
				// '\x0001'.
				return GetTextForRange();
			}
			set
			{
				// Assigning text to an unpositioned range is ignored.
				if (this.IsPositioned)
					SetTextForRange(value);
			}
		}

		/// <summary>
		/// Gets or sets a XHTML text contained in the current range only.
		/// </summary>
		public string HtmlText
		{
			get
			{
				if (!this.IsPositioned)
					return null;

				// Null when unpositioned. Otherwise gives markup cloned from the document, with
				// IDs removed.
				return GetXhtmlForRange();
			}
			set
			{
				if (this.IsPositioned)
					InsertXhtmlText(value);
			}
		}

		#endregion internal properties:

		#endregion properties

		#region fields:

		/// <summary>
		/// Marks the end of a block element in the extracted text.
		/// </summary>
		private const char BlockEndMarker = '\0';

		/// <summary>
		/// The editor supplies the schema validator, the transactions and the element
		/// classifications used throughout.
		/// </summary>
		private readonly NormeRel m_editor;
		/// <summary>
		/// Set from the editor's document, and replaced by the positions' document when both given
		/// pointers are positioned. MoveToNode and MoveToNodeText reject nodes from any other
		/// document.
		/// </summary>
		private readonly XmlDocument m_ownerDocument;
		/// <summary>
		/// The range creates its own pointer objects in the constructor instead of holding the
		/// caller's instances.
		/// </summary>
		private C1TextPointer m_startPosition;
		private C1TextPointer m_endPosition;

		/// <summary>
		/// Xhtml converter.
		/// </summary>
		private C1.Win.Util.Sgml.XHTMLConverter m_htmlToXhtmlConverter = new C1.Win.Util.Sgml.XHTMLConverter(C1.Win.Util.Sgml.XHTMLConverter.NodeModificationFilters.Filter_INSPAN |
					C1.Win.Util.Sgml.XHTMLConverter.NodeModificationFilters.Filter_ClassAttribs |
					C1.Win.Util.Sgml.XHTMLConverter.NodeModificationFilters.Filter_HREF |
					C1.Win.Util.Sgml.XHTMLConverter.NodeModificationFilters.Filter_BetterCaptions);

		/// <summary>
		/// Element-name groups: paragraph level, table structure, table cells and lists.
		/// </summary>
		private static readonly List<string> s_paragraphElements = new List<string>(new string[] { "address", "h1", "h2", "h3", "h4", "h5", "h6", "p" });
		private static readonly List<string> s_tableStructureElements = new List<string>(new string[] { "col", "colgroup", "table", "tbody", "tfoot", "thead", "tr" });
		private static readonly List<string> s_tableCellElements = new List<string>(new string[] { "caption", "td", "th" });
		private static readonly List<string> s_listElements = new List<string>(new string[] { "dl", "ol", "ul" });

		#endregion fields:

		#region constructors:

		/// <summary>
		/// Creates instance of Range class using NormeRel's members.
		/// </summary>
		/// <param name="editor">Instance of NormeRel to use.</param>
		internal Range(NormeRel editor)
		{
			// A null editor fails immediately, before any pointer is touched.
			if (editor == null)
				throw new ArgumentNullException("editor");
			this.m_editor = editor;
			this.m_ownerDocument = this.m_editor.Document;
		}

		/// <summary>
		/// Creates instance of the Range class.
		/// </summary>
		/// <param name="editor">Instance of NormeRel to use.</param>
		/// <param name="startPosition">Start range position.</param>
		/// <param name="endPosition">End range position.</param>
		internal Range(NormeRel editor, C1TextPointer startPosition, C1TextPointer endPosition) : this(editor)
		{
			// Both pointers are required, but unpositioned ones are accepted and simply leave the
			// range unpositioned.
			if (startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (startPosition.IsPositioned && endPosition.IsPositioned)
			{
				// A pointer may sit on the document node itself, whose OwnerDocument is null, so
				// in that case the document is taken directly.
				XmlDocument startDocument = (startPosition.Node.NodeType != XmlNodeType.Document) ? startPosition.Node.OwnerDocument : startPosition.Node as XmlDocument;
				XmlDocument endDocument = (endPosition.Node.NodeType != XmlNodeType.Document) ? endPosition.Node.OwnerDocument : endPosition.Node as XmlDocument;
				// Start and end must belong to the same XmlDocument.
				if (startDocument != endDocument)
					throw new ArgumentException();

				this.m_ownerDocument = startDocument;
			}
			// New pointers are built from the given ones, so moving this range's ends does not
			// move the caller's objects.
			this.m_startPosition = new C1TextPointer(editor, startPosition);
			this.m_endPosition = new C1TextPointer(editor, endPosition);
		}

		#endregion

		#region members:

		#region static members:

		internal static int GetSelectionStart(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 htmlDocument)
		{
			// Works on a text range from the MSHTML selection. A control selection, such as a
			// selected image, gives 0.
			C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject selection = ((C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject)htmlDocument.selection);
			object htmlTextRange = selection.CreateRange();
			if (htmlTextRange is C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange)
			{
				C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange sourceTextRange = htmlTextRange as C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
				if (sourceTextRange == null)
					return 0;
				else
					return -sourceTextRange.move("character", 0 - int.MaxValue);
			}
			return 0;
		}

		internal static void SetSelectionStart(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 htmlDocument, int value)
		{
			C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject selection = ((C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject)htmlDocument.selection);
			object htmlTextRange = selection.CreateRange();
			if (htmlTextRange is C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange)
			{
				C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange sourceTextRange = htmlTextRange as C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
				if (sourceTextRange != null)
				{
					// The start is first pushed to the beginning of the document and then advanced
					// value characters. The end of the selection stays where it was.
					sourceTextRange.moveStart("character", 0 - int.MaxValue);
					sourceTextRange.moveStart("character", value);
					sourceTextRange.select();
				}
			}
		}
		internal static void SetSelectionLength(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 htmlDocument, int value)
		{
			C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject selection = ((C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject)htmlDocument.selection);
			object htmlTextRange = selection.CreateRange();
			if (htmlTextRange is C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange)
			{
				C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange sourceTextRange = htmlTextRange as C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
				if (sourceTextRange != null)
				{
					// The range collapses to its start, and its end then extends value characters.
					// A length of 5 selects the five characters after the current start.
					sourceTextRange.collapse(true);
					sourceTextRange.moveEnd("character", value);
					sourceTextRange.select();
				}
			}
		}
		internal static void SetSelectionStartLength(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 htmlDocument, int start, int length)
		{
			// Start and length are set together by Common.SetSelection.
			Common.SetSelection(htmlDocument, start, length);
		}

		/// <summary>
		/// Creates instance of the Range class using HTML selection.
		/// </summary>
		/// <param name="editor">Editor for created range.</param>
		/// <param name="htmlDocument">IHTMLDocument2 instance to use.</param>
		/// <param name="xmlDocument">XmlDocument instance to use.</param>
		/// <returns>Instance of the Range class if successful. Null if the selection cannot be obtained.</returns>
		internal static Range GetSelectionRangeFromHtmlDocument(NormeRel editor, C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 htmlDocument, XmlDocument xmlDocument)
		{
			C1TextPointer startPosition = null;
			C1TextPointer endPosition = null;
			// Both MSHTML selection kinds are handled. A control range, such as selected images or
			// tables, is bracketed in the XML tree, and a text range is mapped through markup
			// pointers.
			C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject selection = ((C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject)htmlDocument.selection);
			object htmlTextRange = selection.CreateRange();
			if (htmlTextRange is C1.Win.NormeRel.Internal.HTML.IHTMLControlRange)
			{
				XmlNode xmlNode;
				C1.Win.NormeRel.Internal.HTML.IHTMLControlRange sourceControlRange = htmlTextRange as C1.Win.NormeRel.Internal.HTML.IHTMLControlRange;
				int length = sourceControlRange.Length;
				C1.Win.NormeRel.Internal.HTML.IHTMLElement startElement = sourceControlRange.Item(0);
				// The first and last selected controls bound the XML range.
				C1.Win.NormeRel.Internal.HTML.IHTMLElement endElement = sourceControlRange.Item(length - 1);
				// The COM range is released once its items have been taken. The element objects
				// are released after they have been mapped.
				C1.Win.NormeRel.Internal.Common.ReleaseComObject(sourceControlRange);
				XmlElement xmlElement;
				// Returns null when an HTML element has no XML counterpart.
				bool success = Common.TryGetXmlElement(xmlDocument, out xmlElement, startElement);
				if (!success)
					return null;
				xmlNode = xmlElement;
				// The start sits in the element's parent just before it. The parent stands in as
				// the left neighbour when the element is the first child.
				startPosition = new C1TextPointer(editor, xmlNode.ParentNode, 0, xmlNode.PreviousSibling ?? xmlNode.ParentNode, xmlNode);
				if (startElement != endElement)
				{
					success = Common.TryGetXmlElement(xmlDocument, out xmlElement, endElement);
					if (!success)
						return null;
					xmlNode = xmlElement;
				}
				// The end sits just after the last selected element, with the parent as the right
				// neighbour when that element is the last child.
				endPosition = new C1TextPointer(editor, xmlNode.ParentNode, 0, xmlNode, xmlNode.NextSibling ?? xmlNode.ParentNode);
				C1.Win.NormeRel.Internal.Common.ReleaseComObject(startElement);
				C1.Win.NormeRel.Internal.Common.ReleaseComObject(endElement);
			}
			else if (htmlTextRange is C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange)
			{
				C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange sourceTextRange = htmlTextRange as C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
				C1.Win.NormeRel.Internal.HTML.IMarkupServices markupDocument = htmlDocument as C1.Win.NormeRel.Internal.HTML.IMarkupServices;
				C1.Win.NormeRel.Internal.HTML.IMarkupPointer rangeStart;
				C1.Win.NormeRel.Internal.HTML.IMarkupPointer rangeEnd;
				markupDocument.CreateMarkupPointer(out rangeStart);
				markupDocument.CreateMarkupPointer(out rangeEnd);
				// Places the two markup pointers at the ends of the text range, so they can be
				// converted separately into XML positions.
				markupDocument.MovePointersToRange(sourceTextRange, rangeStart, rangeEnd);
				C1.Win.NormeRel.Internal.Common.ReleaseComObject(sourceTextRange);
				startPosition = C1TextPointer.GetXmlMarkupPointer(editor, rangeStart, xmlDocument);
				bool areEqual;
				rangeStart.IsEqualTo(rangeEnd, out areEqual);
				// A caret converts just once, and the end copies the start, so both ends start out
				// identical.
				if (areEqual)
					endPosition = new C1TextPointer(editor, startPosition);
				else
					endPosition = C1TextPointer.GetXmlMarkupPointer(editor, rangeEnd, xmlDocument);
				C1.Win.NormeRel.Internal.Common.ReleaseComObject(rangeStart);
				C1.Win.NormeRel.Internal.Common.ReleaseComObject(rangeEnd);
			}

			// When the pointer equality operator treats the two positions as equal but they are
			// different objects, the end is moved onto the start so both ends share the same
			// placement.
			if (startPosition == endPosition && !ReferenceEquals(startPosition, endPosition))
				endPosition.MoveTo(startPosition);

			Range range = null;
			// Null when either conversion failed, or when the selection is neither a control range
			// nor a text range.
			if (startPosition != null && endPosition != null)
				range = new Range(editor, startPosition, endPosition);
			return range;
		}

		/// <summary>
		/// Builds a collapsed range at the displayed caret, which can differ from the selection
		/// object. Gives null when the caret cannot be mapped to the XML tree.
		/// </summary>
		internal static Range GetSelectionRangeFromHtmlDocumentByDisplayPointer(NormeRel editor, C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 htmlDocument, XmlDocument xmlDocument)
		{
			C1.Win.NormeRel.Internal.HTML.IMarkupServices markupServices = htmlDocument as C1.Win.NormeRel.Internal.HTML.IMarkupServices;
			C1.Win.NormeRel.Internal.HTML.IDisplayServices displayServices = htmlDocument as C1.Win.NormeRel.Internal.HTML.IDisplayServices;

			C1.Win.NormeRel.Internal.HTML.IHTMLCaret caret = null;
			displayServices.GetCaret(out caret);
			C1.Win.NormeRel.Internal.HTML.IMarkupPointer caretPointer;
			markupServices.CreateMarkupPointer(out caretPointer);
			// The caret position goes through a markup pointer, so it can be converted like any
			// other markup position.
			caret.MoveMarkupPointerToCaret(caretPointer);
			C1TextPointer xmlCaretPointer = C1TextPointer.GetXmlMarkupPointer(editor, caretPointer, xmlDocument);
			C1.Win.NormeRel.Internal.Common.ReleaseComObject(caretPointer);
			C1.Win.NormeRel.Internal.Common.ReleaseComObject(caret);

			// Passing one pointer for both ends is safe, because the constructor creates a
			// separate pointer object for each end.
			return xmlCaretPointer != null ? new Range(editor, xmlCaretPointer, xmlCaretPointer) : null;
		}

		#endregion static members

		#region public methods:

		#region Positioned:

		/// <summary>
		/// Moves a specified node to the current range.
		/// </summary>
		/// <param name="node">The node to be added.</param>
		public void MoveToNode(XmlNode node)
		{
			// The node must have a parent, belong to this range's document and lie inside body.
			// Otherwise an exception is thrown.
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.ParentNode == null)
				throw new ArgumentException();
			{
				XmlDocument document = node as XmlDocument;
				if (document == null)
					document = node.OwnerDocument;
				if (!object.ReferenceEquals(document, this.m_ownerDocument))
					throw new ArgumentException();
			}
			XmlNode body = XmlNodeHelper.GetParentWithName(node, new List<string> { "body" });
			if (body == null)
				throw new ArgumentOutOfRangeException();
			// The old pointers are invalidated before new ones replace them.
			this.Invalidate();
			if (string.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase))
			{
				// For body itself, the range covers all of its children, from before the first
				// child to after the last.
				this.m_startPosition = new C1TextPointer(this.m_editor, node, 0, node, node.FirstChild);
				this.m_endPosition = new C1TextPointer(this.m_editor, node, 0, node.LastChild, node);
			}
			else
			{
				// Any other node is bracketed in its parent. The parent acts as the missing
				// neighbour at either edge, so a first or last child still gets valid pointers.
				this.m_startPosition = new C1TextPointer(this.m_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
				this.m_endPosition = new C1TextPointer(this.m_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
			}
		}

		/// <summary>
		/// Moves the current range to the text of the specified node.
		/// </summary>
		/// <param name="node">The node whose text is enclosed.</param>
		public void MoveToNodeText(XmlNode node)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.ParentNode == null)
				throw new ArgumentException();
			{
				XmlDocument document = node as XmlDocument;
				if (document == null)
					document = node.OwnerDocument;
				if (!object.ReferenceEquals(document, this.m_ownerDocument))
					throw new ArgumentException();
			}
			this.Invalidate();
			// Descends through chains of single children, so a wrapper such as <p><b>…</b></p>
			// places the range inside the innermost element that has several children.
			while (node.ChildNodes.Count == 1)
				node = node.FirstChild;
			XmlNode firstChild = node.FirstChild;
			bool isFirstChildText = (firstChild != null && XmlNodeHelper.IsTextNode(firstChild));
			XmlNode lastChild = node.LastChild;
			bool isLastChildText = (lastChild != null && XmlNodeHelper.IsTextNode(lastChild));
			// Starts at offset 0 of a first text child, or otherwise before the first child.
			this.m_startPosition = new C1TextPointer(this.m_editor, isFirstChildText ? firstChild : node, 0, isFirstChildText ? null : node, isFirstChildText ? null : (firstChild != null ? firstChild : node));
			// Ends after the last character of a last text child, or otherwise after the last
			// child.
			this.m_endPosition = new C1TextPointer(this.m_editor, isLastChildText ? lastChild : node, isLastChildText ? lastChild.Value.Length : 0, isLastChildText ? null : (lastChild != null ? lastChild : node), isLastChildText ? null : node);
		}

		/// <summary>
		/// Moves the anchor of the start of the specified range by the given number of units.
		/// </summary>
		/// <param name="moveUnitAction">The unit by which to move (character, line, word, and so forth).</param>
		/// <param name="count">The number of units to move.</param>
		public void MoveStart(MoveUnit moveUnitAction, int count)
		{
			if (this.m_startPosition.IsPositioned)
			{
				// When both ends are the same object, the start is replaced by its own copy, so
				// moving it leaves the end in place.
				if (object.ReferenceEquals(this.m_startPosition, this.m_endPosition))
					this.m_startPosition = new C1TextPointer(this.m_editor, this.m_endPosition);
				this.m_startPosition.Move(moveUnitAction, count);
			}
		}

		/// <summary>
		/// Moves the anchor of the end of the specified range by the given number of units.
		/// </summary>
		/// <param name="moveUnitAction">The unit by which to move (character, line, word, and so forth).</param>
		/// <param name="count">The number of units to move.</param>
		public void MoveEnd(MoveUnit moveUnitAction, int count)
		{
			if (this.m_endPosition.IsPositioned)
			{
				// When both ends are the same object, the end gets its own copy before it moves.
				if (object.ReferenceEquals(this.m_startPosition, this.m_endPosition))
					this.m_endPosition = new C1TextPointer(this.m_editor, this.m_startPosition);
				this.m_endPosition.Move(moveUnitAction, count);
			}
		}

		/// <summary>
		/// Collapses the current range either to the starting position or the end position.
		/// </summary>
		/// <param name="toStartPosition">true to append at the start position; false to append at the end position.</param>
		public void Collapse(bool toStartPosition)
		{
			if (this.IsPositioned)
			{
				// Both ends keep their separate objects. Only the position is copied.
				if (toStartPosition)
					this.m_endPosition.MoveTo(this.m_startPosition);
				else
					this.m_startPosition.MoveTo(this.m_endPosition);
			}
		}

		/// <summary>
		/// Extends the current Range to the specified boundaries.
		/// </summary>
		/// <param name="toBlockElementOnly">True if collapse to block element, otherwise false.</param>
		internal void ExtendToEnclosingElement(bool toBlockElementOnly)
		{
			// Throws when the range is unpositioned.
			if (!this.IsPositioned)
				throw new System.InvalidOperationException();

			XmlNode currentNode = this.CurrentScope;
			XmlElement body = XmlNodeHelper.GetBodyElement(this.m_ownerDocument);
			// Climbs from the scope to the first element, or to the first block element when
			// toBlockElementOnly is set, and stops at body.
			while (currentNode != body && (currentNode.NodeType != XmlNodeType.Element || (toBlockElementOnly && !this.m_editor.BlockXHTMLElements.Contains(currentNode.Name))))
				currentNode = currentNode.ParentNode;

			this.MoveToNode(currentNode);
		}

		/// <summary>
		/// Normalizes boundary points into more predictable positions.
		/// </summary>
		public void Normalize()
		{
			// Non-empty ranges have the start pushed right and the end pushed left. If this makes
			// them cross, the end snaps to the start and the range collapses.
			if (this.m_startPosition != this.m_endPosition)
			{
				this.m_startPosition.NormalizeToRight(true);
				this.m_endPosition.NormalizeToLeft(true);
				if (this.m_startPosition.IsRightTo(this.m_endPosition))
				{
					this.m_endPosition.MoveTo(this.m_startPosition);
				}
			}
			else
			{
				// For a caret, the right-normalised position is used when its node is related as
				// parent and child to the original node. Failing that, the left-normalised
				// position is tried. If neither is related, the caret stays unchanged.
				C1TextPointer rightPosition = new C1TextPointer(this.m_editor, m_startPosition);
				rightPosition.NormalizeToRight(true);

				bool result = false;
				if (XmlNodeHelper.AreNodesInParentChildRelationship(this.m_startPosition.Node, rightPosition.Node))
					result = true;
				else
				{
					rightPosition.MoveTo(m_startPosition);
					rightPosition.NormalizeToLeft(true);
					if (XmlNodeHelper.AreNodesInParentChildRelationship(this.m_startPosition.Node, rightPosition.Node))
						result = true;
				}
				if (result)
				{
					this.m_startPosition.MoveTo(rightPosition);
					this.m_endPosition.MoveTo(this.m_startPosition);
				}
			}
		}

		/// <summary>
		/// Duplicates the current range.
		/// </summary>
		/// <returns>A new, identical Range object to the current range.</returns>
		public Range Duplicate()
		{
			// The copy gets its own pointer objects through the constructor.
			return new Range(this.m_editor, this.StartPosition, this.EndPosition);
		}

		/// <summary>
		/// Selects the content of a range and displays it visually.
		/// </summary>
		public void Select()
		{
			// Ignored when unpositioned. Otherwise the editor shows this range as its selection.
			if (this.IsPositioned)
				this.m_editor.SelectRange(this);
		}

		#endregion Positioned

		#region insert data:

		/// <summary>
		/// Inserts the Xml data into this range, replacing its current text, and then resets the starting and ending points to enclose the inserted text.
		/// </summary>		
		/// <param name="element">The Xml data to insert into this range's document.</param>
		public void InsertXmlElement(XmlElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (!this.IsPositioned)
				throw new InvalidOperationException();
			// The element must have been created by this range's document, because it is inserted
			// directly and not imported.
			if (element.OwnerDocument != this.m_ownerDocument)
				throw new InvalidOperationException();
			// InsertXmlNode deletes the range content, inserts the element and re-anchors the
			// range around it.
			this.InsertXmlNode(element);
		}	
		#endregion insert data

		#region apply style:

		/// <summary>
		/// Applies XHTML element to the current range.
		/// </summary>
		/// <param name="element">XHTML element name.</param>
		public void ApplyStyle(string element)
		{
			// The style type is resolved from the element name in the main ApplyStyle.
			this.ApplyStyle(element, null, C1StyleType.Any);
		}

		/// <summary>
		/// Applies an attribute and corresponding value to the current range.
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <param name="value">Attribute value.</param>
		public void ApplyStyle(string name, string value)
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			attributes.Add(name, value);
			// With no element name, the main ApplyStyle takes the attribute-only branch.
			this.ApplyStyle(null, attributes, C1StyleType.Any);
		}

		/// <summary>
		/// Applies an inline style to the current range.
		/// </summary>
		/// <param name="name">Inline style name.</param>
		/// <param name="value">Inline style value.</param>
		public void ApplyInlineStyle(string name, string value)
		{
			this.ApplyInlineStyle(name, value, C1StyleType.Any);
		}

		/// <summary>
		/// Applies an inline style to the current range.
		/// </summary>
		/// <param name="name">Inline style name.</param>
		/// <param name="value">Inline style value.</param>
		/// <param name="type">Inline style type.</param>
		public void ApplyInlineStyle(string name, string value, C1StyleType type)
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			// Builds a style declaration. For example ("color", "red") becomes style="color:red",
			// which is merged into existing style attributes when applied.
			attributes.Add("style", name + ":" + value);
			this.ApplyStyle(null, attributes, type);
		}

		/// <summary>
		/// Applies style to the current range.
		/// </summary>
		/// <param name="element">Element to apply.</param>
		/// <param name="attributes">Attributes to apply.</param>
		/// <param name="behaviour">IApplyStyleBehaviour behaviour for applying.</param>
		public void ApplyStyle(string element, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
		{
			bool successful = false;
			bool isTransactionInside = this.m_editor.HasOpenTransaction();
			try
			{
				if (!isTransactionInside)
					this.m_editor.BeginTransaction(StringResources.sTransactionApplyStyle);

				// Elements listed in EmptyXHTMLElements cannot wrap content, so they are skipped
				// and only the attributes are processed.
				if (!string.IsNullOrEmpty(element) && !m_editor.EmptyXHTMLElements.Contains(element))
				{
					if (m_editor.IsInlineElement(element))
					{
						// Inline elements wrap exactly the selected content. Block elements extend
						// to whole block units, because collapsableUnit is true.
						this.ProcessRange<string>(element, false, behaviour, new ProcessAdjacentNodesDelegate<string>(this.ApplyInlineElementToNodes<string>));
					}
					else
					{
						this.ProcessRange<string>(element, true, behaviour, new ProcessAdjacentNodesDelegate<string>(this.ApplyBlockElementToNodes<string>));
					}
				}

				if (attributes != null && attributes.Count > 0)
				{
					// Attributes are applied after the element, so a newly created wrapper can
					// receive them too.
					this.ApplyStyle(attributes, behaviour);
				}

				successful = true;
			}
			finally
			{
				// Only a transaction opened here is finished here. Because of the finally block,
				// any exception still propagates after the rollback.
				if (!isTransactionInside)
				{
					if (successful)
						this.m_editor.CommitTransaction();
					else
						this.m_editor.RollbackTransaction();
				}
			}
		}

		#endregion

		#region check for style:

		/// <summary>
		/// Checks whether selection contains the specified style or not.
		/// </summary>
		/// <param name="elementName"></param>
		/// <returns></returns>
		public bool CheckForStyle(string elementName)
		{
			// An element name matches elements of that name, ignoring case and surrounding spaces.
			return this.CheckForStyle<string>(elementName, new StyleCheckingConditionDelegate<string>(this.AreEqual), null);
		}

		/// <summary>
		/// Checks whether selection contains the specified style or not.
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public bool CheckForStyle(IDictionary<string, string> attributes)
		{
			// All given attributes must match on the same element for it to count as styled.
			return this.CheckForStyle<IDictionary<string, string>>(attributes, new StyleCheckingConditionDelegate<IDictionary<string, string>>(this.AreEqual), null);
		}

		/// <summary>
		/// Checks whether selection contains the specified style or not.
		/// </summary>
		/// <param name="behaviour"></param>
		/// <returns></returns>
		public bool CheckForStyle(ICheckForStyleBehaviour behaviour)
		{
			// Optimised checking requires the whole range to be covered by styled nodes.
			return this.CheckForStyle(behaviour, true);
		}

		/// <summary>
		/// Checks whether selection contains the specified style or not.
		/// </summary>
		/// <param name="behaviour"></param>
		/// <param name="optimize">Optimize search.</param>
		/// <returns></returns>
		public bool CheckForStyle(ICheckForStyleBehaviour behaviour, bool optimize)
		{
			// Type.Missing is only a placeholder style: with a behaviour supplied, the behaviour
			// judges every node and no condition delegate is called.
			return this.CheckForStyle<object>(Type.Missing, null, behaviour, optimize);
		}

		/// <summary>
		/// Checks whether selection contains the specified inline style or not.
		/// </summary>
		/// <param name="name">Inline style name.</param>
		/// <returns></returns>
		public bool CheckForInlineStyle(string name)
		{
			// A null value is concatenated as an empty string, giving "name:".
			return this.CheckForInlineStyle(name, null);
		}

		/// <summary>
		/// Checks whether selection contains the specified inline style or not.
		/// </summary>
		/// <param name="name">Inline style name.</param>
		/// <param name="value">Inline style value.</param>
		/// <returns></returns>
		public bool CheckForInlineStyle(string name, string value)
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			// Builds the same name:value style declaration that ApplyInlineStyle uses.
			attributes.Add("style", name + ":" + value);
			return this.CheckForStyle(attributes);
		}

		#endregion

		#region remove style:

		/// <summary>
		/// Removes the specified element from the selection if the selection contains it.
		/// </summary>
		/// <param name="elementName">Name of the XHTML element to remove.</param>
		public void RemoveStyle(string elementName)
		{
			this.RemoveStyle(elementName, null);
		}

		/// <summary>
		/// Removes the specified element from the selection if the selection contains it.
		/// </summary>
		/// <param name="elementName">Name of the XHTML element to remove.</param>
		/// <param name="behaviour">IApplyStyleBehaviour behaviour used for removing.</param>
		public void RemoveStyle(string elementName, IApplyStyleBehaviour behaviour)
		{
			// Block elements are removed as whole units, while inline elements are removed only
			// from the selected text.
			this.RemoveStyle<string>(elementName, !m_editor.IsInlineElement(elementName), behaviour);
		}

		/// <summary>
		/// Removes the specified attribute and corresponding value from the selection if the selection contains it.
		/// </summary>
		/// <param name="attributes">Attributes to remove.</param>
		public void RemoveStyle(IDictionary<string, string> attributes)
		{
			this.RemoveStyle(attributes, null);
		}

		/// <summary>
		/// Removes the specified attribute and corresponding value from the selection if the selection contains it.
		/// </summary>
		/// <param name="attributes">Attributes to remove.</param>
		/// <param name="behaviour">IApplyStyleBehaviour behaviour used for removing.</param>
		public void RemoveStyle(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
		{
			bool isInlineStyle = false;
			// Despite its name, isInlineStyle selects block-level removal. It becomes true when a
			// style property that the schema knows has no type containing Character, for instance
			// a property allowed only on paragraphs.
			foreach (KeyValuePair<string, string> item in attributes)
			{
				if (item.Key == "style")
				{
					InlineStyleSupport style = new InlineStyleSupport(item.Value);
					foreach (string name in style.Attributes)
					{
						C1.Win.NormeRel.Internal.XHTMLSchema.StyleAttribute schemaStyle = m_editor.XMLValidator.GetStyleAttribute(name);
						if (schemaStyle != null)
						{
							bool check = false;
							foreach (C1StyleType styleType in schemaStyle.Types)
								if ((((int)(styleType)) & ((int)(C1StyleType.Character))) > 0)
								{
									check = true;
									break;
								}
							if (!check)
							{
								isInlineStyle = true;
								// This break leaves only the loop over properties. The loop over
								// the dictionary keeps running.
								break;
							}
						}
					}
				}
			}
			this.RemoveStyle<IDictionary<string, string>>(attributes, isInlineStyle, behaviour);
		}

		/// <summary>
		/// Removes the specified inline style from the selection if the selection contains it.
		/// </summary>
		/// <param name="name">Inline attribute name.</param>
		public void RemoveInlineStyle(string name)
		{
			this.RemoveInlineStyle(name, null);
		}

		/// <summary>
		/// Removes the specified inline style from the selection if the selection contains it.
		/// </summary>
		/// <param name="name">Inline attribute name.</param>
		/// <param name="value">Inline attribute value.</param>
		public void RemoveInlineStyle(string name, string value)
		{
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			// A null value becomes an empty value, which InternalRemoveAttributeFromElement treats
			// as removing the property whatever its value is.
			attributes.Add("style", name + ":" + (value ?? ""));
			this.RemoveStyle(attributes);
		}

		#endregion

		#region other:

		/// <summary>
		/// Removes white-spaces at the beginning and at the end of the selection.
		/// </summary>
		public void Trim()
		{
			// Moves the start forward one character at a time while the text still begins with
			// whitespace. It stops when the pointer would pass the end, or when a step does not
			// change the text.
			string oldText = this.Text;
			C1TextPointer pointer = new C1TextPointer(m_editor, m_startPosition);
			// Text is read again after every step in the loop increment, so each test sees the
			// current text. For " ab ", one step leaves "ab ".
			for (; oldText.TrimStart() != oldText; oldText = this.Text)
			{
				pointer.Move(MoveUnit.Character, 1);
				if (!(pointer <= this.EndPosition))
					break;
				this.StartPosition.MoveTo(pointer);
				if (oldText == this.Text)
					break;
			}

			pointer.MoveTo(this.EndPosition);
			// The end moves back while the text ends with whitespace, except when it ends with
			// "\n". A trailing line break, which marks a block end, is kept.
			for (; oldText.TrimEnd() != oldText && !oldText.EndsWith("\n"); oldText = this.Text)
			{
				pointer.Move(MoveUnit.Character, -1);
				if (!(this.StartPosition <= pointer))
					break;
				this.EndPosition.MoveTo(pointer);
				// A step that does not change the text ends trimming, so the loop cannot spin on
				// positions that map to the same text.
				if (oldText == this.Text)
					return;
			}
		}

		/// <summary>
		/// Gets list of elements contained within the selection.
		/// </summary>
		/// <param name="type">Style type restriction.</param>
		/// <param name="includePartialNodes">Specifies whether partial nodes should be included in the result or not.</param>
		/// <returns></returns>
		public List<XmlNode> GetTags(C1StyleType type, bool includePartialNodes)
		{
			List<XmlNode> nodes = new List<XmlNode>();
			C1.Win.NormeRel.Internal.XmlValidator validator = this.m_editor.XMLValidator;

			Range range = this;
			// Without partial nodes, each boundary is first moved past any tag of the requested
			// type that the range only partly covers.
			if (!includePartialNodes)
			{
				C1TextPointer leftSelection = StartPosition;
				XmlNode parent = StartPosition.Node;
				while (parent != null && !validator.IsTagOfStyleType(parent.Name, type))
					parent = parent.ParentNode;
				if (parent != null)
				{
					C1TextPointer position0 = new C1TextPointer(this.m_editor, parent.ParentNode, 0, parent.PreviousSibling ?? parent.ParentNode, parent);
					position0.NormalizeToRight(true);
					// The enclosing tag begins before the range start, even after normalising to
					// the right, so it is partial. The left boundary moves to just after it.
					if (position0.IsLeftTo(StartPosition))
					{
						C1TextPointer position1 = new C1TextPointer(this.m_editor, parent.ParentNode, 0, parent, parent.NextSibling ?? parent.ParentNode);
						leftSelection = position1;
					}
				}

				C1TextPointer rightSelection = EndPosition;
				parent = EndPosition.Node;
				while (parent != null && !validator.IsTagOfStyleType(parent.Name, type))
					parent = parent.ParentNode;
				if (parent != null)
				{
					C1TextPointer position1 = new C1TextPointer(this.m_editor, parent.ParentNode, 0, parent, parent.NextSibling ?? parent.ParentNode);
					position1.NormalizeToLeft(true);
					// The enclosing tag ends after the range end, so the right boundary moves to
					// just before it.
					if (position1.IsRightTo(EndPosition))
					{
						C1TextPointer position0 = new C1TextPointer(this.m_editor, parent.ParentNode, 0, parent.PreviousSibling ?? parent.ParentNode, parent);
						rightSelection = position0;
					}
				}

				// If the adjusted boundaries no longer form a forward range, no tags are returned.
				if (leftSelection.IsLeftTo(rightSelection))
					range = new Range(this.m_editor, leftSelection, rightSelection);
				else
					range = null;
			}
			if (range != null)
			{
				GetTagsCheckBehaviour checkBehaviour = new GetTagsCheckBehaviour(type, validator);
				// No optimisation, so every node in the range is visited. The behaviour skips a
				// tag that is an ancestor or descendant of the tag it collected last.
				range.CheckForStyle(checkBehaviour, false);
				nodes.AddRange(checkBehaviour.Nodes);
			}

			return nodes;
		}

		#endregion

		#region internals:

		/// <summary>
		/// Force positions to be recalculated.
		/// </summary>
		internal void Invalidate()
		{
			// Each pointer is told to recompute its position, for example after the DOM changed
			// under it.
			if (this.m_startPosition != null)
				this.m_startPosition.Invalidate();
			if (this.m_endPosition != null)
				this.m_endPosition.Invalidate();
		}

		/// <summary>
		/// Finds particular tag (H1, H2, ..., H6, LI, P, PRE, SPAN).
		/// </summary>
		/// <param name="tag">Tag index.</param>
		/// <returns>Returns XmlNode that can be edited with SetRangeText.</returns>
		internal XmlNode FindTagForEditing(XHTMLTagIndexes tag)
		{
			FindTagCheckBehaviour behaviour = new FindTagCheckBehaviour(tag);
			// The behaviour rejects every node, so the check visits all nodes and collects every
			// match. The first match is returned, or null.
			this.CheckForStyle(behaviour);
			return behaviour.FoundNode;
		}

		#endregion internals

		#region private:

		/// <summary>
		/// Finds the nearest container of the specified style type for the node.
		/// </summary>
		private XmlNode FindContainerForApplyAttributes(XmlNode node, C1StyleType styleType)
		{
			if (node.NodeType == XmlNodeType.Whitespace)
				return null;
			// The search includes node itself and stops before the document root, which has no
			// parent. Null means no container of the type exists.
			while (node.ParentNode != null)
			{
				if (m_editor.XMLValidator.IsTagOfStyleType(node.Name, styleType))
					return node;
				node = node.ParentNode;
			}
			return null;
		}

		/// <summary>
		/// Determines the style type from the element name or from the inline style attributes.
		/// </summary>
		private C1StyleType GetStyleType(string element, IDictionary<string, string> attributes)
		{
			// An element name takes precedence over attributes.
			if (!string.IsNullOrEmpty(element))
				return GetElementStyleType(element);
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				// Only the style attribute is inspected. The first property the schema knows
				// decides, through its first listed type.
				if (attribute.Key == "style")
				{
					InlineStyleSupport style = new InlineStyleSupport(attribute.Value);
					foreach (string name in style.Attributes)
					{
						C1.Win.NormeRel.Internal.XHTMLSchema.StyleAttribute schemaStyle = m_editor.XMLValidator.GetStyleAttribute(name);
						if (schemaStyle != null)
							return schemaStyle.Types[0];
					}
				}
			}
			// Any is returned when nothing is recognised, which the callers treat as no specific
			// type.
			return C1StyleType.Any;
		}

		private C1StyleType GetElementStyleType(string elementName)
		{
			C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(elementName);
			if (element == null)
				return C1StyleType.Any;
			if (element.IsInlineLevelElement())
				return C1StyleType.Character;
			if (element.IsListElement())
				return C1StyleType.List;
			if (element.IsTableElement())
				return C1StyleType.Table;
			if (element.IsParagraphElement() || element.IsBlockContainerElement())
				return C1StyleType.Paragraph;
			return C1StyleType.Any;
		}

		/// <summary>
		/// Gets the children of the common parent that lie between the two nodes.
		/// </summary>
		private static List<XmlNode> FilterNodes(XmlNode firstNode, XmlNode lastNode)
		{
			List<XmlNode> result = new List<XmlNode>();
			// When both ends share one node, that node alone is the result.
			if (firstNode == lastNode)
			{
				result.Add(firstNode);
				return result;
			}
			List<XmlNode> firstParents = new List<XmlNode>(XmlNodeHelper.GetParents(firstNode));
			List<XmlNode> lastParents = new List<XmlNode>(XmlNodeHelper.GetParents(lastNode));
			// The first entry from the end of firstParents that also appears in lastParents is
			// taken as the common parent. The entries after it in each list are the children of
			// that parent leading toward each node. The result holds all children of the common
			// parent from the first such child to the second, inclusive. When a list ends at the
			// common parent itself, its first or last child is used instead.
			for (int index = firstParents.Count - 1; index >= 0; index--)
			{
				if (lastParents.Contains(firstParents[index]))
				{
					XmlNode commonParent = firstParents[index];
					XmlNode startChild = index < firstParents.Count - 1 ? firstParents[index + 1] : commonParent.FirstChild;
					int endIndex = lastParents.IndexOf(firstParents[index]) + 1;
					XmlNode endChild = endIndex < lastParents.Count ? lastParents[endIndex] : commonParent.LastChild;
					bool isInside = false;
					for (int childIndex = 0; childIndex < commonParent.ChildNodes.Count; childIndex++)
					{
						if (commonParent.ChildNodes[childIndex] == startChild)
							isInside = true;
						if (isInside)
							result.Add(commonParent.ChildNodes[childIndex]);
						if (commonParent.ChildNodes[childIndex] == endChild)
							return result;
					}
					break;
				}
			}
			// Empty when no shared ancestor was found.
			return result;
		}

		private XmlNode FindBlockParent(XmlNode node)
		{
			XmlNode current = node;
			// Climbs out of text nodes and inline elements to the first ancestor that is neither.
			// For an inline element, the climb stops at a node that has no parent.
			while (XmlNodeHelper.IsTextNode(current) || (m_editor.IsInlineElement(current.Name) && current.ParentNode != null))
				current = current.ParentNode;
			return current;
		}

		/// <summary>
		/// Returns true if any of the nodes does not contain the specified attributes.
		/// </summary>
		private bool CheckForStyle(IDictionary<string, string> attributes, List<XmlNode> nodes)
		{
			// As a side effect this moves the current range onto each node tested, so the range
			// ends up on the last node examined. Returns true at the first node that lacks any of
			// the attributes.
			for (int index = 0; index < nodes.Count; index++)
			{
				MoveToNode(nodes[index]);
				if (!CheckForStyle(attributes))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Applies list element to the current range..
		/// </summary>
		/// <param name="element">Element to apply.</param>
		/// <param name="isStyleApply"></param>
		private void ApplyList(string element, bool isStyleApply)
		{
			// A caret at offset 0 marks the case where the caret is placed into the new or freed
			// line after the change.
			bool insertNewLine = this.StartPosition == this.EndPosition && this.StartPosition.Offset == 0;
			ApplyListBehaviour behaviour = new Range.ApplyListBehaviour();
			// Always opens its own transaction, without first checking for an open one.
			m_editor.BeginTransaction(isStyleApply ? StringResources.sTransactionApplyStyle : StringResources.sTransactionRemoveStyle);
			try
			{
				// Both list types are removed first. When a list is applied afterwards,
				// RemoveStyleBehaviour suppresses validation after the removal.
				this.RemoveStyle("ul", new RemoveStyleBehaviour(isStyleApply));
				this.RemoveStyle("ol", new RemoveStyleBehaviour(isStyleApply));
				if (isStyleApply)
					this.ApplyStyle(element, null, behaviour);
				m_editor.CommitTransaction();
			}
			catch
			{
				// The exception is not rethrown.
				m_editor.RollbackTransaction();
			}

			if (insertNewLine)
			{
				XmlNode node = null;
				if (isStyleApply)
					node = behaviour.Node;
				else
				{
					// After a removal, the caret target comes from the current selection. A list
					// scope uses the node after the list, an li uses the node after its list, and
					// anything else uses the normalised scope.
					C1TextRange sel = m_editor.GetSelectionRanges();
					XmlNode curNode = (sel.Count == 1) ? sel[0].CurrentScope : null;
					if (curNode != null)
					{
						string name = curNode.Name;
						StringComparison compCode = StringComparison.OrdinalIgnoreCase;
						if (string.Equals(name, "ol", compCode) || string.Equals(name, "ul", compCode))
							node = curNode.NextSibling;
						else if (string.Equals(name, "li", compCode))
							node = curNode.ParentNode.NextSibling;
						else
						{
							sel.Normalize();
							node = sel[0].CurrentScope;
						}
					}
				}

				if (node != null)
				{
					// Descends through single children, so the caret lands at the start of the
					// innermost text.
					while (node.ChildNodes.Count == 1)
						node = node.FirstChild;
					XmlNode firstChild = node.FirstChild;
					bool isFirstChildText = (firstChild != null && XmlNodeHelper.IsTextNode(firstChild));
					C1TextPointer position = new C1TextPointer(m_editor, isFirstChildText ? firstChild : node, 0, isFirstChildText ? null : node, isFirstChildText ? null : (firstChild != null ? firstChild : node));
					Range range = new Range(m_editor, position, position);
					range.Select();
				}
			}
		}

		/// <summary>
		/// Applies or removes a style over the whole current range.
		/// </summary>
		/// <param name="style">Element name or attribute collection.</param>
		/// <param name="collapsableUnit">Specifies whether the range is extended to whole block units.</param>
		/// <param name="behaviour">Style applying behaviour.</param>
		/// <param name="processAdjacentNodes">Processor for sibling nodes.</param>
		private void ProcessRange<T>(T style, bool collapsableUnit, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
		{
			if (style == null)
				throw new ArgumentNullException("style");
			if (processAdjacentNodes == null)
				throw new ArgumentNullException("processAdjacentNodes");
			string elementName = style as string;
			// An element name that the schema does not know leaves the document unchanged.
			if (elementName != null && m_editor != null && m_editor.XMLValidator != null && m_editor.XMLValidator.GetSchemaElement(elementName) == null)
				return;
			if (!IsPositioned)
				return;

			bool isEmptyWord = false;
			if (IsEmpty)
			{
				if (collapsableUnit)
				{
					// Applying ol or ul at a caret directly in body, with no paragraph around it,
					// first inserts an empty p and moves into its text, so the list has something
					// to wrap.
					if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(this.ApplyBlockElementToNodes<T>) && elementName != null && (elementName == "ol" || elementName == "ul"))
					{
						C1TextPointer pointer = new C1TextPointer(m_editor, m_startPosition);
						pointer.NormalizeToRight(false);
						if (pointer.Node != null && pointer.Node == pointer.RightNode && pointer.Node.Name == "body")
						{
							XmlElement paragraph = pointer.Node.OwnerDocument.CreateElement("p", pointer.Node.OwnerDocument.DocumentElement.NamespaceURI);
							InsertXmlElement(paragraph);
							MoveToNodeText(paragraph);
						}
					}
				}
				else
				{
					// A caret for a non-block style grows to the surrounding word. If it stays
					// empty, because the caret is not in a word, nothing is applied.
					MoveEnd(MoveUnit.EndOfWord, 1);
					MoveStart(MoveUnit.StartOfWord, -1);
					isEmptyWord = IsEmpty;
				}
			}
			if (isEmptyWord)
				return;

			// BeforeApplying runs before the first DOM change, so behaviours can reset their
			// per-pass state.
			if (behaviour != null)
				behaviour.BeforeApplying();

			XmlNode parentNode, firstNode, lastNode, firstSignificantNode, lastSignificantNode;
			// GetPositions may split text nodes, so that the boundaries fall exactly on node
			// edges.
			this.GetPositions(this, collapsableUnit, false, out parentNode, out firstNode, out lastNode, out firstSignificantNode, out lastSignificantNode);
			if (parentNode == null || firstNode == null || lastNode == null)
				return;

			MarkupPosition startMarker, endMarker;
			// The whole selection lies in one text node, which is processed alone.
			if (XmlNodeHelper.IsTextNode(parentNode))
			{
				startMarker = new MarkupPosition(parentNode, true);
				endMarker = new MarkupPosition(parentNode, false);
				processAdjacentNodes(parentNode, parentNode, style, behaviour);
			}
			else
			{
				// The markers are anchored at the boundary nodes. They let the pointers be
				// restored after the nodes around them have been rewrapped or unwrapped.
				startMarker = new MarkupPosition(firstNode, true);
				endMarker = new MarkupPosition(lastNode, false);
				// The trailing pass walks the children of the node after the last fully covered
				// sibling. With no covered siblings, it starts from firstNode.
				XmlNode trailingStart = lastSignificantNode != null ? lastSignificantNode.NextSibling : firstNode;
				// The leading pass stops at the first fully covered sibling, or else at the node
				// after lastNode, or at its parent.
				XmlNode leadingStop = firstSignificantNode ?? lastNode.NextSibling ?? lastNode.ParentNode;
				if (firstSignificantNode != firstNode)
				{
					// Leading nodes are processed in three parts: the partly covered start branch,
					// then the sibling run of fully covered nodes under the common parent, then
					// the partly covered end branch.
					if (firstSignificantNode != null || XmlNodeHelper.AreNodesInParentChildRelationship(lastNode, firstNode))
						this.ProcessLeadingNodes<T>(firstNode, leadingStop, style, behaviour, processAdjacentNodes);
				}
				if (firstSignificantNode != null && lastSignificantNode != null && XmlNodeHelper.AreSiblingNodesInRightOrder(firstSignificantNode, lastSignificantNode))
					processAdjacentNodes(firstSignificantNode, lastSignificantNode, style, behaviour);
				if (lastSignificantNode != lastNode)
				{
					if (lastSignificantNode != null || XmlNodeHelper.AreNodesInParentChildRelationship(firstNode, lastNode))
						this.ProcessTrailingNodes<T>(trailingStart, lastNode, style, behaviour, processAdjacentNodes);
				}
			}

			// Removal is recognised by delegate equality, which compares the target and the
			// method.
			bool isRemoving = processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(this.RemoveStyleFromNodes<T>);
			if (isRemoving)
				this.RemoveStyleAtBoundaries<T>(style, behaviour, startMarker, endMarker, ref parentNode);

			bool validate = true;
			// A behaviour can switch off validation, for example when another application follows
			// immediately.
			if (behaviour != null)
				behaviour.OnValidate(ref validate);
			if (validate && parentNode != null)
				m_editor.XMLValidator.CheckNode(XmlNodeHelper.IsTextNode(parentNode) ? parentNode.ParentNode : parentNode);

			// A marker whose anchor was removed from the document cannot be used, so that pointer
			// is invalidated rather than left pointing at a detached node.
			if (startMarker.IsAnchorInDocument())
				startMarker.MoveMarkupPointer(m_startPosition, true);
			else
				m_startPosition.Invalidate();

			if (endMarker.IsAnchorInDocument())
				endMarker.MoveMarkupPointer(m_endPosition, true);
			else
				m_endPosition.Invalidate();

			if (isRemoving)
				this.NormalizeAfterScroll(startMarker.Anchor, endMarker.Anchor);

			if (behaviour != null)
				behaviour.AfterApplying();
		}

		/// <summary>
		/// Splits the styled elements that cross the range boundaries and removes the style from the inner parts.
		/// </summary>
		private void RemoveStyleAtBoundaries<T>(T style, IApplyStyleBehaviour behaviour, MarkupPosition startMarker, MarkupPosition endMarker, ref XmlNode parentNode)
		{
			XmlNode startAnchor = startMarker.Anchor;
			XmlNode endAnchor = endMarker.Anchor;
			// Finds, for each boundary, the outermost ancestor that carries the style. These are
			// the elements that cross the range edge.
			XmlNode startStyledNode = this.FindOutermostStyledParent(style, startAnchor);
			XmlNode endStyledNode = this.FindOutermostStyledParent(style, endAnchor);
			if (startStyledNode == null && endStyledNode == null)
				return;

			parentNode = XmlNodeHelper.GetCommonParent(startStyledNode != null ? startStyledNode.ParentNode : null, endStyledNode != null ? endStyledNode.ParentNode : null);
			XmlNode leftPart = null;
			XmlNode rightPart = null;
			// Each crossing element is split at its anchor, so that only the part inside the range
			// loses the style.
			if (startStyledNode != null)
				leftPart = XmlNodeHelper.SplitNode(startAnchor, startStyledNode, false, m_editor.XMLValidator);
			if (endStyledNode != null)
				rightPart = XmlNodeHelper.SplitNode(endAnchor, endStyledNode, true, m_editor.XMLValidator);
			// For the start split, the piece after the returned part lies inside the range and is
			// stripped. For the end split, the returned part itself is stripped.
			if (leftPart != null && leftPart.NextSibling != null && XmlNodeHelper.IsNodeInDocument(leftPart.NextSibling))
				this.RemoveStyleFromNodes<object>(leftPart.NextSibling, leftPart.NextSibling, style, behaviour);
			if (rightPart != null && XmlNodeHelper.IsNodeInDocument(rightPart))
				this.RemoveStyleFromNodes<object>(rightPart, rightPart, style, behaviour);
		}

		/// <summary>
		/// Finds the outermost parent of the node that carries the specified style.
		/// </summary>
		private XmlNode FindOutermostStyledParent(object style, XmlNode node)
		{
			XmlNode result = null;
			bool isElementStyle = style as string != null;
			// Climbs up to, but not including, body, and stops at the first schema element that is
			// a boundary. The last match met is the outermost one.
			for (; node != null && node.Name != "body"; node = node.ParentNode)
			{
				if (!XmlNodeHelper.IsTextNode(node))
				{
					C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(node.Name);
					if (element != null)
					{
						if (isElementStyle)
						{
							// For element styles, the climb stops at a schema element that has
							// flag bit 8 set.
							if ((element.Flags & 8UL) > 0UL)
								break;
						}
						else if (!element.IsInlineLevelElement())
							break;
					}
				}
				bool matches = false;
				if (style is string)
					matches = AreEqual(node, style as string);
				else if (style is IDictionary<string, string>)
					matches = AreEqual(node, style as IDictionary<string, string>);
				if (matches)
					result = node;
			}
			return result;
		}

		/// <summary>
		/// Normalizes the text nodes at the start or at the end of the node.
		/// </summary>
		private void NormalizeEdgeTextNodes(XmlNode node, bool fromStart)
		{
			if (node == null)
				return;
			if (node.NodeType == XmlNodeType.Element)
			{
				// For an element, the walk follows first or last children down to a level whose
				// edge child is text. XmlNode.Normalize there merges adjacent text nodes in that
				// subtree.
				XmlNode child = fromStart ? node.FirstChild : node.LastChild;
				while (child != null && !XmlNodeHelper.IsTextNode(child))
				{
					node = child;
					child = fromStart ? node.FirstChild : node.LastChild;
				}
				node.Normalize();
				return;
			}
			// A text node is normalised through its parent, which merges it with its text
			// siblings.
			XmlNode parent = node.ParentNode;
			if (parent != null)
				parent.Normalize();
		}

		private bool CheckForStyle<T>(T style, StyleCheckingConditionDelegate<T> condition, ICheckForStyleBehaviour behaviour) where T : class
		{
			// Optimised by default: a gap in the styled coverage makes the check fail early.
			return this.CheckForStyle<T>(style, condition, behaviour, true);
		}

		private bool CheckForStyle<T>(T style, StyleCheckingConditionDelegate<T> condition, ICheckForStyleBehaviour behaviour, bool optimize) where T : class
		{
			bool result = false;
			if (IsPositioned)
			{
				if (behaviour != null)
					behaviour.BeforeCheck();
				XmlNode parentNode, firstNode, lastNode;
				IList<XmlNode> checkedNodes = new List<XmlNode>();
				IList<XmlNode> stopNodes = new List<XmlNode>();
				// For a caret, only the scope and its ancestors are checked.
				if (IsEmpty)
				{
					XmlNode scope = CurrentScope;
					result = this.CheckNodeForStyle<T>(ref scope, style, condition, checkedNodes, stopNodes, behaviour);
					if (behaviour != null)
						behaviour.AfterCheck(result);
					return result;
				}
				XmlNode firstSignificantNode, lastSignificantNode;
				// With insertEmptyBoubble true, GetPositions does not split text nodes, so
				// checking leaves the document unchanged.
				this.GetPositions(this, false, true, out parentNode, out firstNode, out lastNode, out firstSignificantNode, out lastSignificantNode);
				if (parentNode == null || firstNode == null || lastNode == null)
					return false;

				// Descends to the first and last leaves, so the document-order walk covers every
				// node in between.
				while (firstNode != lastNode && firstNode.NodeType == XmlNodeType.Element && firstNode.HasChildNodes)
					firstNode = firstNode.FirstChild;
				while (lastNode != firstNode && lastNode.NodeType == XmlNodeType.Element && lastNode.HasChildNodes)
					lastNode = lastNode.LastChild;

				// The stop node is the node after the last leaf in document order.
				XmlNode stopNode = lastNode.NextSibling;
				if (stopNode == null)
					stopNode = XmlNodeHelper.GetNextXmlNode(lastNode, null, false);

				XmlNode nextNode;
				C1TextPointer checkedPosition = new C1TextPointer(m_editor, StartPosition);
				// checkedPosition marks how far the styled coverage reaches from the start. Only
				// styled nodes move it forward.
				checkedPosition.NormalizeToRight(true);
				for (XmlNode node = firstNode; node != stopNode; node = nextNode)
				{
					nextNode = XmlNodeHelper.GetNextXmlNode(node, stopNode, true);
					XmlNode styledNode = node;
					bool hasStyle = this.CheckNodeForStyle<T>(ref styledNode, style, condition, checkedNodes, stopNodes, behaviour);
					if (optimize && !this.AdvanceCheckedPosition(styledNode, checkedPosition, hasStyle))
					{
						result = false;
						break;
					}
					if (hasStyle)
						result = true;
				}
				// Even with styled nodes found, the result holds only when the coverage reaches
				// the end of the range.
				if (result)
					result = checkedPosition >= EndPosition;
				if (behaviour != null)
					behaviour.AfterCheck(result);
			}
			return result;
		}

		private bool CheckNodeForStyle<T>(ref XmlNode node, T style, StyleCheckingConditionDelegate<T> condition, ICollection<XmlNode> checkedNodeCollection, ICollection<XmlNode> stopNodes, ICheckForStyleBehaviour behaviour) where T : class
		{
			// Both node and the collection of checked nodes are required.
			if (node == null)
				throw new ArgumentNullException("node");
			if (checkedNodeCollection == null)
				throw new ArgumentNullException("checkedNodeCollection");
			bool isStyled = false;
			bool result = false;
			bool stopAtBlocks = false;
			bool boundaryFound = false;
			// For element styles, the schema's flag bit 4096 makes the climb stop at block
			// boundaries.
			string elementName = style as string;
			if (elementName != null)
			{
				C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(elementName);
				if (element != null)
					stopAtBlocks = (element.Flags & 4096UL) != 0UL;
			}
			XmlNode styledNode = node;
			for (XmlNode current = node; current != null; current = current.ParentNode)
			{
				// A stop node recorded by an earlier climb ends this climb as well.
				if (stopNodes.Contains(current))
					break;
				if (stopAtBlocks)
				{
					C1.Win.NormeRel.Internal.XHTMLSchema.Element currentElement = m_editor.XMLValidator.GetSchemaElement(current.Name);
					if (currentElement != null)
					{
						// After an ancestor with flag bit 32 or 131072 has been met, the first
						// ancestor with flag bit 8 becomes a stop node, and the climb ends there.
						if (!boundaryFound)
							boundaryFound = (currentElement.Flags & 32UL) > 0UL || (currentElement.Flags & 131072UL) != 0UL;
						if (boundaryFound && (currentElement.Flags & 8UL) > 0UL)
						{
							stopNodes.Add(current);
							break;
						}
					}
				}
				// Each ancestor is judged once per check. Nodes under an ancestor that was already
				// counted report false, but the coverage was already moved past that ancestor when
				// it was first met.
				if (!checkedNodeCollection.Contains(current))
				{
					if (behaviour != null)
						isStyled = behaviour.CheckForStyle(current);
					else
						isStyled = condition(current, style);
					result |= isStyled;
					// Later matches overwrite earlier ones while climbing, so the outermost styled
					// ancestor is returned through node.
					if (isStyled)
						styledNode = current;
					checkedNodeCollection.Add(current);
				}
			}
			node = styledNode;
			return result;
		}

		/// <summary>
		/// Moves the checked position behind the node if the node continues the checked part of the range.
		/// </summary>
		/// <returns>false if the node starts after the checked position.</returns>
		private bool AdvanceCheckedPosition(XmlNode node, C1TextPointer checkedPosition, bool hasStyle)
		{
			// The node's bounds come from MoveToNode on a fresh range, which requires the node to
			// be inside body.
			Range range = new Range(m_editor);
			range.MoveToNode(node);
			if (range.StartPosition > checkedPosition)
				return false;
			// Coverage only grows, and only for styled nodes. It is then normalised right, so it
			// lines up with the start of the next content.
			if (hasStyle && range.EndPosition > checkedPosition)
			{
				checkedPosition.MoveTo(range.EndPosition);
				checkedPosition.NormalizeToRight(true);
			}
			return true;
		}

		private void RemoveStyle<T>(T style, bool collapsableUnit, IApplyStyleBehaviour behaviour) where T : class
		{
			if (style == null)
				throw new ArgumentNullException("style");
			bool successful = false;
			bool isTransactionInside = this.m_editor.HasOpenTransaction();
			try
			{
				if (!isTransactionInside)
					this.m_editor.BeginTransaction(StringResources.sTransactionRemoveStyle);
				// Removal goes through ProcessRange with RemoveStyleFromNodes. An exception
				// propagates after an owned transaction is rolled back.
				this.ProcessRange<T>(style, collapsableUnit, behaviour, new ProcessAdjacentNodesDelegate<T>(this.RemoveStyleFromNodes<T>));
				successful = true;
			}
			finally
			{
				if (!isTransactionInside)
				{
					if (successful)
						this.m_editor.CommitTransaction();
					else
						this.m_editor.RollbackTransaction();
				}
			}
		}

		/// <summary>
		/// Processes the nodes that follow the significant part of the range up to the last node.
		/// </summary>
		private void ProcessTrailingNodes<T>(XmlNode startNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
		{
			if (startNode == null)
				throw new ArgumentNullException("startNode");
			if (lastNode == null)
				throw new ArgumentNullException("lastNode");
			// Walks the children of startNode, gathering consecutive siblings that neither contain
			// lastNode nor are its ancestor or descendant into one run. Each run is processed as a
			// unit.
			XmlNode stop = lastNode.NextSibling;
			XmlNode current = startNode.FirstChild;
			while (current != stop)
			{
				XmlNode last = current;
				XmlNode next = last.NextSibling;
				while (last != lastNode && next != null && !XmlNodeHelper.AreNodesInParentChildRelationship(last, lastNode) && !XmlNodeHelper.AreNodesInParentChildRelationship(next, lastNode))
				{
					last = next;
					next = last.NextSibling;
				}
				if (!XmlNodeHelper.AreNodesInParentChildRelationship(last, lastNode))
				{
					processAdjacentNodes(current, last, style, behaviour);
					current = next;
				}
				else
					current = last != lastNode ? last.FirstChild : next;
			}
		}

		/// <summary>
		/// Processes the nodes from the first node up to the stop node.
		/// </summary>
		private void ProcessLeadingNodes<T>(XmlNode firstNode, XmlNode stopNode, T style, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
		{
			if (firstNode == null)
				throw new ArgumentNullException("firstNode");
			if (stopNode == null)
				throw new ArgumentNullException("stopNode");
			XmlNode lastNode, nextNode;
			for (XmlNode current = firstNode; current != stopNode; current = nextNode)
			{
				// Processes the rest of current's siblings as one run, then moves to the next node
				// in document order after that run. This climbs outward until stopNode is reached.
				lastNode = current.ParentNode.LastChild;
				nextNode = XmlNodeHelper.GetNextXmlNode(lastNode, stopNode, false);
				processAdjacentNodes(current, lastNode, style, behaviour);
			}
		}

		/// <summary>
		/// Removes the style from the sibling nodes and their descendants.
		/// </summary>
		private void RemoveStyleFromNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) where T : class
		{
			if (style == null)
				throw new ArgumentNullException("style");
			if (firstNode == null)
				throw new ArgumentNullException("firstNode");
			if (lastNode == null)
				throw new ArgumentNullException("lastNode");
			// The two nodes must be siblings. The delegate contract works on sibling runs only.
			if (firstNode.ParentNode != lastNode.ParentNode)
				throw new InvalidOperationException();

			XmlNode stop = lastNode.NextSibling;
			XmlNode nextNode;
			ApplyStyleAction action;
			// Depth-first: children are cleared before their parent. nextNode is captured before
			// any unwrap, so children moved up in front of it are not visited twice.
			for (XmlNode node = firstNode; node != stop; node = nextNode)
			{
				nextNode = node.NextSibling;
				if (node.HasChildNodes)
				{
					action = ApplyStyleAction.Continue;
					if (behaviour != null)
						behaviour.StyleApplying(node, ref action);
					if (action == ApplyStyleAction.Continue)
						this.RemoveStyleFromNodes<T>(node.FirstChild, node.LastChild, style, behaviour);
				}
				IDictionary<string, string> attributes = style as IDictionary<string, string>;
				string elementName = style as string;
				if (elementName != null)
				{
					if (AreEqual(node, elementName))
					{
						action = ApplyStyleAction.RemoveElement;
						if (behaviour != null)
							behaviour.StyleApplying(node, ref action);
						if (action == ApplyStyleAction.RemoveElement)
						{
							// Unwrapping moves the element's children into its place, then removes
							// the element.
							RemoveElementFromDocumnet(node as XmlElement);
							if (behaviour != null)
								behaviour.StyleApplied(node, action);
						}
					}
				}
				else if (attributes != null)
				{
					if (AreEqual(node, attributes))
					{
						action = ApplyStyleAction.RemoveAttribute;
						if (behaviour != null)
							behaviour.StyleApplying(node, ref action);
						if (action == ApplyStyleAction.RemoveAttribute)
						{
							InternalRemoveAttributeFromElement(node as XmlElement, attributes);
							if (behaviour != null)
								behaviour.StyleApplied(node, action);
						}
					}
				}
				else
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Applies a block element to the sibling nodes.
		/// </summary>
		private void ApplyBlockElementToNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour)
		{
			string elementName = style as string;
			if (elementName == null)
				throw new ArgumentNullException("elementName");
			if (string.Equals(elementName.Trim(), string.Empty))
				throw new ArgumentException();
			if (firstNode == null)
				throw new ArgumentNullException("firstNode");
			if (lastNode == null)
				throw new ArgumentNullException("lastNode");
			if (firstNode.ParentNode != lastNode.ParentNode)
				throw new InvalidOperationException();
			// Insignificant whitespace at either end is excluded, so the wrapper does not begin or
			// end with it.
			while (firstNode != lastNode && m_editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
				firstNode = firstNode.NextSibling;
			while (firstNode != lastNode && m_editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
				lastNode = lastNode.PreviousSibling;
			if (firstNode == lastNode)
			{
				this.ApplyBlockElementToNode(firstNode, elementName, behaviour);
				return;
			}
			if (!XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode))
				throw new InvalidOperationException();

			XmlNode cursor = firstNode;
			XmlNode stop = lastNode.NextSibling;
			// A wrapper is inserted before the first node. Siblings are moved into it while it may
			// contain them and they are not paragraphs; paragraphs are renamed instead, through
			// CanMergeAfter.
			XmlElement wrapper = cursor.OwnerDocument.CreateElement(elementName, cursor.NamespaceURI);
			cursor.ParentNode.InsertBefore(wrapper, cursor);
			XmlNode nextCursor;
			while (cursor != stop && CanContain(cursor, elementName) && !CanMergeAfter(cursor, elementName))
			{
				nextCursor = cursor.NextSibling;
				wrapper.AppendChild(cursor);
				cursor = nextCursor;
			}
			bool wrapperRemoved = false;
			// When nothing was moved, the empty wrapper is removed again.
			if (cursor == firstNode)
			{
				if (!CanContain(cursor, elementName) || CanMergeAfter(cursor, elementName))
				{
					XmlNodeHelper.RemoveNode(wrapper);
					wrapperRemoved = true;
				}
			}
			if (!wrapperRemoved)
			{
				ApplyStyleAction action = ApplyStyleAction.Apply;
				if (behaviour != null)
				{
					ApplyStyleAction oldAction = action;
					behaviour.StyleApplying(wrapper, ref action);
					// A behaviour may only replace Apply with Cancel or Continue. Any other change
					// is ignored.
					if (action != oldAction && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue)
						action = oldAction;
					if (action == oldAction)
						behaviour.StyleApplied(wrapper, action);
					else
					{
						// On Cancel or Continue, the wrapper is dissolved and its children are put
						// back in order. Continue then applies the element to each node
						// separately.
						XmlNode nextNode;
						XmlNode parentOfWrapper = wrapper.ParentNode;
						for (XmlNode currentNode = wrapper.FirstChild; currentNode != null; currentNode = nextNode)
						{
							nextNode = currentNode.NextSibling;
							parentOfWrapper.InsertBefore(currentNode, wrapper);
						}
						XmlNodeHelper.RemoveNode(wrapper);
						if (action == ApplyStyleAction.Continue)
						{
							for (XmlNode currentNode = firstNode; currentNode != stop; currentNode = nextNode)
							{
								nextNode = currentNode.NextSibling;
								this.ApplyBlockElementToNode(currentNode, elementName, behaviour);
							}
						}
					}
				}
			}
			// The node that stopped the run is handled on its own, and any siblings after it are
			// handled by a recursive call.
			if (cursor != stop)
			{
				XmlNode nextNode = cursor.NextSibling;
				this.ApplyBlockElementToNode(cursor, elementName, behaviour);
				if (cursor != lastNode)
					this.ApplyBlockElementToNodes<string>(nextNode, lastNode, elementName, behaviour);
			}
		}

		private void ApplyBlockElementToNode(XmlNode node, string elementName, IApplyStyleBehaviour behaviour)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.ParentNode == null)
				throw new ArgumentException();
			if (elementName == null)
				throw new ArgumentNullException("elementName");
			if (m_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
				return;

			// Paragraph into paragraph is a rename (ReplaceElement). A node the element may
			// contain is wrapped (CreateElementOutside). Anything else is entered (Continue).
			ApplyStyleAction action = CanMergeAfter(node, elementName) ? ApplyStyleAction.ReplaceElement :
				(CanContain(node, elementName) ? ApplyStyleAction.CreateElementOutside : ApplyStyleAction.Continue);
			if (behaviour != null)
			{
				ApplyStyleAction oldAction = action;
				behaviour.StyleApplying(node, ref action);
				if (action != oldAction && action != ApplyStyleAction.Cancel)
				{
					// A behaviour may switch to Continue or to creating the element inside or
					// outside. Text nodes accept only CreateElementInside. Cancel is always
					// accepted.
					bool isAllowed = (action == ApplyStyleAction.Continue || action == ApplyStyleAction.CreateElementInside || action == ApplyStyleAction.CreateElementOutside)
						&& (!XmlNodeHelper.IsTextNode(node) || action == ApplyStyleAction.CreateElementInside);
					if (!isAllowed)
						action = oldAction;
				}
			}

			XmlElement changedNode = null;
			if (action == ApplyStyleAction.ReplaceElement)
				changedNode = XmlNodeHelper.ReplaceNode(node, elementName, true) as XmlElement;
			else if (action == ApplyStyleAction.CreateElementInside)
				changedNode = EncloseContentInElement(node, elementName);
			else if (action == ApplyStyleAction.CreateElementOutside)
				changedNode = XmlNodeHelper.EncloseNodeInElement(node, elementName);
			else if (action == ApplyStyleAction.Continue && node.HasChildNodes)
				this.ApplyBlockElementToNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);

			if (behaviour != null && changedNode != null)
				behaviour.StyleApplied(changedNode, action);
		}

		/// <summary>
		/// Applies an inline element to the sibling nodes.
		/// </summary>
		private void ApplyInlineElementToNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour)
		{
			string elementName = style as string;
			if (elementName == null)
				throw new ArgumentNullException("elementName");
			if (string.Equals(elementName.Trim(), string.Empty))
				throw new ArgumentException();
			if (firstNode == null)
				throw new ArgumentNullException("firstNode");
			if (lastNode == null)
				throw new ArgumentNullException("lastNode");
			if (firstNode.ParentNode != lastNode.ParentNode)
				throw new InvalidOperationException();
			// Insignificant whitespace at either end is left out of the wrapper.
			while (firstNode != lastNode && m_editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
				firstNode = firstNode.NextSibling;
			while (firstNode != lastNode && m_editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
				lastNode = lastNode.PreviousSibling;
			if (firstNode == lastNode)
			{
				this.ApplyInlineElementToNode(firstNode, elementName, behaviour);
				return;
			}
			if (!XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode))
				throw new InvalidOperationException();

			XmlNode cursor = firstNode;
			XmlNode stop = lastNode.NextSibling;
			XmlElement wrapper = cursor.OwnerDocument.CreateElement(elementName, cursor.NamespaceURI);
			cursor.ParentNode.InsertBefore(wrapper, cursor);
			XmlNode nextCursor;
			// The run gathers siblings that are neither block elements nor containers holding
			// block content. Such a node would be invalid inside an inline wrapper.
			while (!IsBlockElement(cursor) && !IsContainerWithCollectedContent(cursor) && cursor != stop)
			{
				nextCursor = cursor.NextSibling;
				wrapper.AppendChild(cursor);
				cursor = nextCursor;
			}
			bool canContain = false;
			XmlNode wrapperParent = wrapper.ParentNode;
			if (wrapperParent != null)
			{
				C1.Win.NormeRel.Internal.XHTMLSchema.Element parentElement = m_editor.XMLValidator.GetSchemaElement(wrapperParent.Name);
				// The wrapper is kept only when the parent's schema allows the inline element
				// there.
				canContain = parentElement != null && parentElement.CanContainTag(elementName);
			}
			// If the parent's schema forbids the inline element, the wrapper is removed and its
			// gathered children are put back in its place.
			if (!canContain || (cursor == firstNode && (IsBlockElement(cursor) || IsContainerWithCollectedContent(cursor))))
				RemoveElementFromDocumnet(wrapper);
			else
			{
				ApplyStyleAction action = ApplyStyleAction.Apply;
				if (behaviour != null)
				{
					ApplyStyleAction oldAction = action;
					behaviour.StyleApplying(wrapper, ref action);
					// A behaviour may only replace Apply with Cancel or Continue. Any other change
					// is ignored.
					if (action != oldAction && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue)
						action = oldAction;
					if (action == oldAction)
						behaviour.StyleApplied(wrapper, action);
					else
					{
						XmlNode nextNode;
						XmlNode parentOfWrapper = wrapper.ParentNode;
						for (XmlNode currentNode = wrapper.FirstChild; currentNode != null; currentNode = nextNode)
						{
							nextNode = currentNode.NextSibling;
							parentOfWrapper.InsertBefore(currentNode, wrapper);
						}
						XmlNodeHelper.RemoveNode(wrapper);
						if (action == ApplyStyleAction.Continue)
						{
							for (XmlNode currentNode = firstNode; currentNode != stop; currentNode = nextNode)
							{
								nextNode = currentNode.NextSibling;
								this.ApplyInlineElementToNode(currentNode, elementName, behaviour);
							}
						}
					}
				}
			}
			if (cursor != stop)
			{
				XmlNode nextNode = cursor.NextSibling;
				// A block element that stopped the run gets the inline element around its content.
				// A container with block content is entered.
				if (IsBlockElement(cursor))
					this.ApplyInlineElementToNode(cursor, elementName, behaviour);
				else if (IsContainerWithCollectedContent(cursor))
					this.ApplyInlineElementToNodes<string>(cursor.FirstChild, cursor.LastChild, elementName, behaviour);
				else
					throw new InvalidOperationException();
				if (cursor != lastNode)
					this.ApplyInlineElementToNodes<string>(nextNode, lastNode, elementName, behaviour);
			}
		}

		private void ApplyInlineElementToNode(XmlNode node, string elementName, IApplyStyleBehaviour behaviour)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.ParentNode == null)
				throw new ArgumentException();
			if (elementName == null)
				throw new ArgumentNullException("elementName");
			if (m_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
				return;

			// Containers with block content are entered. Empty singleton block elements are
			// skipped. Other block elements get the element inside them. Text and inline nodes are
			// wrapped.
			ApplyStyleAction action = IsContainerWithCollectedContent(node) ? ApplyStyleAction.Continue :
				(IsBlockElement(node) ? (IsSingletonElement(node) ? ApplyStyleAction.Cancel : ApplyStyleAction.CreateElementInside) : ApplyStyleAction.CreateElementOutside);
			if (behaviour != null)
			{
				ApplyStyleAction oldAction = action;
				behaviour.StyleApplying(node, ref action);
				if (action != oldAction && action != ApplyStyleAction.Cancel)
				{
					// Overrides are accepted only on plain elements that are not containers. A
					// block element may never be wrapped from outside.
					bool isAllowed = (action == ApplyStyleAction.Continue || action == ApplyStyleAction.CreateElementInside || action == ApplyStyleAction.CreateElementOutside)
						&& !XmlNodeHelper.IsTextNode(node) && !IsContainerWithCollectedContent(node)
						&& (!IsBlockElement(node) || action != ApplyStyleAction.CreateElementOutside);
					if (!isAllowed)
						action = oldAction;
				}
			}

			XmlElement changedNode = null;
			if (action == ApplyStyleAction.CreateElementInside)
				changedNode = EncloseContentInElement(node, elementName);
			else if (action == ApplyStyleAction.CreateElementOutside)
				changedNode = XmlNodeHelper.EncloseNodeInElement(node, elementName);
			else if (action == ApplyStyleAction.Continue && node.HasChildNodes)
				this.ApplyInlineElementToNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);

			if (behaviour != null && changedNode != null)
				behaviour.StyleApplied(changedNode, action);
		}

		private void ProcessAdjacentNodes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
		{
			// The default allows the run of inline siblings to be wrapped in one common span.
			ProcessAdjacentNodes(firstNode, lastNode, attributes, behaviour, true);
		}

		/// <summary>
		/// Processes too or more nodes that should be styled same.
		/// </summary>
		/// <param name="firstNode">First node that should be styled.</param>
		/// <param name="lastNode">Last node that should be styled.</param>
		/// <param name="attributes">Style attributes colection.</param>
		/// <param name="behaviour">Style applying behaviour.</param>
		/// <param name="hasRecursion">Specifies whether inline siblings may be wrapped into a common span.</param>
		private void ProcessAdjacentNodes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour, bool hasRecursion)
		{
			if (attributes == null)
				throw new ArgumentNullException("attributes");
			if (firstNode == null)
				throw new ArgumentNullException("firstNode");
			if (lastNode == null)
				throw new ArgumentNullException("lastNode");
			if (firstNode.ParentNode != lastNode.ParentNode)
				throw new InvalidOperationException();
			// An empty dictionary changes nothing.
			if (attributes.Count < 1)
				return;
			while (firstNode != lastNode && this.m_editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
				firstNode = firstNode.NextSibling;
			while (firstNode != lastNode && this.m_editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
				lastNode = lastNode.PreviousSibling;
			if (firstNode == lastNode)
			{
				this.ProcessSolelyWrappedNode(firstNode, attributes, behaviour);
				return;
			}
			if (!XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode))
				throw new InvalidOperationException();
			
			XmlNode stop = lastNode.NextSibling;
			XmlNode nextNode = null;
			if (hasRecursion)
			{
				// When both ends of the run are text or inline, the whole run goes into one span,
				// so the attributes land on a single element instead of one per node.
				if (XmlNodeHelper.IsTextNode(firstNode) || m_editor.IsInlineElement(firstNode.Name))
				{
					if (XmlNodeHelper.IsTextNode(lastNode) || m_editor.IsInlineElement(lastNode.Name))
					{
						XmlElement span = firstNode.OwnerDocument.CreateElement("span", firstNode.OwnerDocument.DocumentElement.NamespaceURI);
						firstNode.ParentNode.InsertBefore(span, firstNode);
						for (XmlNode cursor = firstNode; cursor != stop; cursor = nextNode)
						{
							nextNode = cursor.NextSibling;
							span.AppendChild(cursor);
						}
						// The span is processed without recursion, so that it does not get wrapped
						// in yet another span.
						this.ProcessSolelyWrappedNode(span, attributes, behaviour, false);
						// A span that received attributes is kept. Otherwise, for example when the
						// behaviour cancelled the change, it is discarded.
						if (XmlNodeHelper.NodeHasAttributes(span))
							return;
						XmlNodeHelper.RemoveNode(span, false);
						return;
					}
				}
			}
			// Otherwise each significant sibling is styled on its own.
			for (XmlNode cursor = firstNode; cursor != stop; cursor = nextNode)
			{
				nextNode = cursor.NextSibling;
				if (!this.m_editor.XMLValidator.IsUnsignificantWhiteSpace(cursor))
					this.ProcessSolelyWrappedNode(cursor, attributes, behaviour);
			}
		}

		/// <summary>
		/// Processes node when it is wrapped solely.
		/// </summary>
		/// <param name="node">Node that should be styled.</param>
		/// <param name="attributes">Style attributes.</param>
		/// <param name="behaviour">Style applying action processor.</param>
		private void ProcessSolelyWrappedNode(XmlNode node, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
		{
			ProcessSolelyWrappedNode(node, attributes, behaviour, true);
		}

		/// <summary>
		/// Processes node when it is wrapped solely.
		/// </summary>
		/// <param name="node">Node that should be styled.</param>
		/// <param name="attributes">Style attributes.</param>
		/// <param name="behaviour">Style applying action processor.</param>
		/// <param name="hasRecursion">Specifies whether inline children may be wrapped into a common span.</param>
		private void ProcessSolelyWrappedNode(XmlNode node, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour, bool hasRecursion)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (node.ParentNode == null)
				throw new ArgumentException();
			if (attributes == null)
				throw new ArgumentNullException("attributes");
			if (attributes.Count < 1)
				return;

			XmlElement element = node as XmlElement;
			// Decides whether to set attributes on the element, wrap a text node in a span, or
			// descend into children.
			ApplyStyleAction action = this.InternalGetElementReplacingAction_IDictionary(node, attributes);
			if (behaviour != null)
			{
				ApplyStyleAction oldAction = action;
				behaviour.StyleApplying(node, ref action);
				// Behaviours may only switch to Cancel, Continue or CreateAttribute, and never for
				// text nodes. Cancel is always allowed.
				if (action != oldAction && action != ApplyStyleAction.Cancel &&
					((action != ApplyStyleAction.Continue && action != ApplyStyleAction.CreateAttribute) || XmlNodeHelper.IsTextNode(node)))
					action = oldAction;
			}

			// A text node is wrapped in a span that carries the attributes.
			if (action == ApplyStyleAction.ReplaceElement && XmlNodeHelper.IsTextNode(node))
				element = XmlNodeHelper.EncloseNodeInElement(node, "span", attributes);
			else if (action == ApplyStyleAction.CreateAttribute && node.NodeType == XmlNodeType.Element)
				this.InternalAppendAttributesToElement(element, attributes);
			else if (action == ApplyStyleAction.Continue && node.HasChildNodes)
				ProcessAdjacentNodes(node.FirstChild, node.LastChild, attributes, behaviour, hasRecursion);
			// Observers hear only about changes that were made, not about cancelled or descended
			// nodes.
			if (behaviour != null && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue)
				behaviour.StyleApplied(element, action);
		}

		private ApplyStyleAction InternalGetElementReplacingAction_IDictionary(XmlNode node, IDictionary<string, string> attributes)
		{
			// Text nodes are judged as if they were span, the element they would be wrapped in.
			bool isInlineNode = XmlNodeHelper.IsTextNode(node);
			if (!isInlineNode && !(node is XmlElement))
				return ApplyStyleAction.Cancel;

			string elementName = isInlineNode ? "span" : node.Name;
            C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(elementName);
			if (element == null)
                return ApplyStyleAction.Cancel;
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				// The first attribute the schema allows decides. Elements get the attribute set,
				// and text gets a span.
				if (element.CanContainAttribute(attribute.Key, attribute.Value))
					return (node.NodeType == XmlNodeType.Element) ? ApplyStyleAction.CreateAttribute : ApplyStyleAction.ReplaceElement;
			}
			return ApplyStyleAction.Continue;
		}

		/// <summary>
		/// Applies style to the current range.
		/// </summary>
		/// <param name="attributes">Element attributes to apply.</param>
		/// <param name="behaviour">IApplyStyleBehaviour behaviour used for applying.</param>
		private void ApplyStyle(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
		{
			if (attributes == null)
				throw new ArgumentNullException("attributes");
			if (attributes.Count < 1)
				throw new ArgumentException();
			// Attributes never extend to block units here.
			this.ProcessRange<IDictionary<string, string>>(attributes, false, behaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(this.ProcessAdjacentNodes));
		}

		private bool IsSingletonElement(XmlNode node)
		{
			bool ok = false;
			if (node != null && node.NodeType == XmlNodeType.Element)
			{
				if (m_editor == null)
					throw new InvalidOperationException();
				string elementName = node.Name;
                // Singletons are the elements that cannot hold content.
                ok = this.m_editor.EmptyXHTMLElements.Contains(elementName);
			}
			return ok;
		}

		private bool IsBlockElement(XmlNode node)
		{
			bool ok = false;
			if (node != null && node.NodeType == XmlNodeType.Element)
			{
				if (m_editor == null)
					throw new InvalidOperationException();
				string elementName = node.Name;
				{
					// Block-level here covers the editor's block elements, list items and table
					// content elements. Text nodes are never block-level.
					ok = this.m_editor.BlockXHTMLElements.Contains(elementName) || Common.ListItemXHTMLElements.Contains(elementName) || Common.TableContentXHTMLElements.Contains(elementName);
				}
			}
			return ok;
		}

		private bool IsContainerWithCollectedContent(XmlNode node)
		{
			bool result = false;
			if (node != null && node.HasChildNodes)
			{
				XmlNode cursor = node.FirstChild;
				// Scans descendants in document order until a block element is found. The walk
				// ends when GetNextXmlNode gives back node itself.
				while (!result && cursor != node)
				{
					result = IsBlockElement(cursor);
					if (!result)
						cursor = XmlNodeHelper.GetNextXmlNode(cursor, node, true);
				}
			}
			return result;
		}

		/// <summary>
		/// Determines whether the node is an element with the specified name.
		/// </summary>
		private bool AreEqual(XmlNode node, string elementName)
		{
			// Ignores case and trailing or leading spaces in the node name.
			return node != null && node.NodeType == XmlNodeType.Element && string.Equals(elementName, node.Name.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Determines whether the attribute has the same value as selected range.
		/// </summary>
		/// <param name="node">element node that should be checked.</param>
		/// <param name="attributes">Attributes to be checked and compared with range.</param>
		/// <returns></returns>
		private bool AreEqual(XmlNode node, IDictionary<string, string> attributes)
		{
			bool areEqual = false;
			XmlElement element = node as XmlElement;
			if (element != null && element.HasAttributes && attributes != null)
			{
				// Every given attribute must match. An empty dictionary or an element without
				// attributes gives false.
				areEqual = attributes.Count > 0;
				foreach (KeyValuePair<string, string> attribute in attributes)
				{
					string attributeName = attribute.Key.Trim();
					string attributeValue = attribute.Value == null ? null : attribute.Value.Trim();
					if (!this.AreEqual(element, attributeName, attributeValue))
					{
						areEqual = false;
						break;
					}
				}
			}
			return areEqual;
		}

		/// <summary>
		/// Determines whether the attribute has the same value as specified in the parameter.
		/// </summary>
		/// <param name="element">Element node to test.</param>
		/// <param name="attributeName">Attribute name to check</param>
		/// <param name="attributeValue">Attribute value to check.</param>
		/// <returns>True if attribute has required value, or if no value is specified and the attribute exists.</returns>
		private bool AreEqual(XmlElement element, string attributeName, string attributeValue)
		{
			string currnetValue = element.GetAttribute(attributeName);
			// For a style value, it is enough that one property matches. For example, style
			// "color:red;font-weight:bold" matches the query "color:red" but not "color:blue". A
			// property queried with an empty value matches when it is merely present.
			if (attributeValue != null && string.Compare(attributeName, "style", true) == 0)
			{
				attributeName = attributeName.ToLowerInvariant();
				InlineStyleSupport self = new InlineStyleSupport(currnetValue);
				InlineStyleSupport superSet = new InlineStyleSupport(attributeValue);
				foreach (string name in superSet.Attributes)
				{
					string val = superSet.GetAttribute(name);
					if ((string.IsNullOrEmpty(val) && self.HasAttribute(name)) ||
						(!string.IsNullOrEmpty(val) && string.Compare(self.GetAttribute(name), val) == 0))
						return true;
				}
				return false;
			}
			else if (attributeValue != null || !element.HasAttribute(attributeName))
				return attributeValue != null && string.Equals(currnetValue, attributeValue);
			return true;
		}

		/// <summary>
		/// Determines whether the node can contain a particular XHTML element type or not.
		/// </summary>
		/// <param name="elementName">Name of the XHTML element to determine node ability.</param>
		/// <param name="node">XmlNode node to test.</param>
		/// <returns>true if the node can be converted to XHTML element with the specified named, otherwise false.</returns>
		private bool CanContain(XmlNode node, string elementName)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (elementName == null)
				throw new ArgumentNullException("elementName");
			if (string.Equals(elementName.Trim(), string.Empty))
				throw new ArgumentException();
			// Text can always be wrapped.
			if (XmlNodeHelper.IsTextNode(node))
				return true;
			C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(elementName);
			if (element == null)
				return false;
			// Accepted when the element's schema allows the node's tag as a child. Otherwise the
			// schema comparison decides.
			if (element.CanContainTag(node.Name))
				return true;
			C1.Win.NormeRel.Internal.XHTMLSchema.Element currentElement = m_editor.XMLValidator.GetSchemaElement(node.Name);
			if (currentElement == null)
				return false;
			var compareResult = element.Compare(currentElement);
			return compareResult == C1.Win.NormeRel.Internal.XHTMLSchema.Element.CompareResult.Equal || compareResult == C1.Win.NormeRel.Internal.XHTMLSchema.Element.CompareResult.Higher;
		}

		private bool CanMergeAfter(XmlNode node, string elementName)
		{
			var element = m_editor.XMLValidator.GetSchemaElement(node.Name);
			var styleElement = m_editor.XMLValidator.GetSchemaElement(elementName);
			// Two paragraph-level elements are merged by renaming rather than by nesting, for
			// example h1 into p.
			return element != null && styleElement != null && element.IsParagraphElement() && styleElement.IsParagraphElement();
		}

		/// <summary>
		/// Encloses content of an element so that it is enclosed inside an XHTML element of specified type.
		/// </summary>
		/// <param name="node">The Xml node to apply style for.</param>
		/// <param name="elementName">Specifies the name of the XHTML element that encloses the content.</param>
		/// <returns>XHTML element that has been enclosed in the specified XHTML element.</returns>
		private XmlElement EncloseContentInElement(XmlNode node, string elementName)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			if (elementName == null)
				throw new ArgumentNullException("elementName");
			XmlElement result = null;
			// Only elements with children are enclosed. Text nodes and empty elements give null.
			if (node.NodeType == XmlNodeType.Element && node.HasChildNodes)
			{
				result = node.OwnerDocument.CreateElement(elementName, node.NamespaceURI);
				// The new element is appended last, and every earlier child is moved into it in
				// order until it is reached. <td>a<b>c</b></td> becomes <td><p>a<b>c</b></p></td>.
				node.AppendChild(result);
				XmlNode nextNode;
				for (XmlNode child = node.FirstChild; child != result; child = nextNode)
				{
					nextNode = child.NextSibling;
					result.AppendChild(child);
				}
			}
			return result;
		}

		private void InternalAppendAttributesToElement(XmlElement element, IDictionary<string, string> attributes)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (attributes == null)
				throw new ArgumentNullException("attributes");
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				string name = attribute.Key;
				string value = attribute.Value;
				// A null value removes the attribute.
				if (value == null)
				{
					if (element.HasAttribute(name))
						element.RemoveAttribute(name);
				}
				else
					this.InternalAppendAttributeToElement(element, name, value);
			}

			// A span or div left without attributes serves no purpose, so it is unwrapped.
			if (element.Name == "span" || element.Name == "div")
			{
				if (!XmlNodeHelper.NodeHasAttributes(element))
					RemoveElementFromDocumnet(element);
			}
		}

		private void InternalAppendAttributeToElement(XmlElement element, string attributeName, string attributeValue)
		{
			if (element == null)
				return;
			// GetAttribute gives an empty string for a missing attribute.
			string oldValue = element.GetAttribute(attributeName);
			// style values are merged property by property. Existing properties stay, and the
			// given ones are added or overwritten, so "color:red" plus "font-weight:bold" keeps
			// both.
			if (string.Compare(attributeName, "style", true) == 0)
			{
				InlineStyleSupport self = new InlineStyleSupport(oldValue);
				InlineStyleSupport superSet = new InlineStyleSupport(attributeValue);
				foreach (string name in superSet.Attributes)
				{
					self.SetAttribute(name, superSet.GetAttribute(name));
				}
				attributeValue = self.ToString();
			}
			// The attribute is written only when its value changed.
			if (oldValue != attributeValue)
				element.SetAttribute(attributeName, attributeValue);
		}

		private void InternalRemoveAttributeFromElement(XmlElement element, IDictionary<string, string> attributes)
		{
			if (element != null && element.HasAttributes && attributes != null)
			{
				foreach (KeyValuePair<string, string> attribute in attributes)
				{
					string attributeName = attribute.Key.Trim();
					string attributeValue = attribute.Value;
					this.InternalRemoveAttributeFromElement(element, attributeName, attributeValue);
				}

				// A span or div left without attributes is unwrapped.
				if (element.Name == "span" || element.Name == "div")
				{
					if (!XmlNodeHelper.NodeHasAttributes(element))
						RemoveElementFromDocumnet(element);
				}
			}
		}

		private void InternalRemoveAttributeFromElement(XmlElement element, string attributeName, string attributeValue)
		{
			string currnetValue = element.GetAttribute(attributeName);
			// For style, properties given with an empty value are removed unconditionally, and
			// others only when their values match. A style attribute left empty is removed.
			if (attributeValue != null && string.Compare(attributeName, "style", true) == 0)
			{
                attributeName = attributeName.ToLowerInvariant();
				InlineStyleSupport self = new InlineStyleSupport(currnetValue);
				InlineStyleSupport superSet = new InlineStyleSupport(attributeValue);
				string val;
				foreach (string name in superSet.Attributes)
				{
					val = superSet.GetAttribute(name);
					if (string.IsNullOrEmpty(val) || (self.HasAttribute(name) && string.Compare(self.GetAttribute(name), val) == 0))
						self.RemoveAttribute(name);
				}
				attributeValue = self.ToString();
				if (string.IsNullOrEmpty(attributeValue))
					element.RemoveAttribute(attributeName);
				else
					element.SetAttribute(attributeName, attributeValue);
			}
			else if (attributeValue == null || string.Equals(currnetValue, attributeValue))
				element.RemoveAttribute(attributeName);
		}

		private void RemoveElementFromDocumnet(XmlElement element)
		{
			// An element without a parent is ignored.
			if (element != null && element.ParentNode != null)
			{
				XmlNode parent = element.ParentNode;
				XmlNode nextNode;
				// Children move up in their original order, just before the element, which is then
				// removed.
				for (XmlNode child = element.FirstChild; child != null; child = nextNode)
				{
					nextNode = child.NextSibling;
					parent.InsertBefore(child, element);
				}
				XmlNodeHelper.RemoveNode(element);
			}
		}

		/// <summary>
		/// Resolves the range into parentNode, the boundary nodes firstNode and lastNode, and the
		/// first and last children of parentNode that are fully covered. All outputs are null when
		/// nothing can be resolved. Unless insertEmptyBoubble is set, text nodes may be split so
		/// that the boundaries fall on node edges.
		/// </summary>
		private void GetPositions(
				Range range,
				bool collapsableUnit,
				bool insertEmptyBoubble,
				out XmlNode parentNode,
				out XmlNode firstNode,
				out XmlNode lastNode,
				out XmlNode firstSignificantNode,
				out XmlNode lastSignificantNode
			)
		{
			if (range == null)
				throw new ArgumentNullException("range");
			parentNode = null;
			firstNode = null;
			lastNode = null;
			firstSignificantNode = null;
			lastSignificantNode = null;
			if (!range.IsPositioned)
				return;
			// A caret that is not extended to block units yields no nodes.
			bool replaceHasNotTextNode = range.IsEmpty && !collapsableUnit;
			if (replaceHasNotTextNode)
				return;

			// Copies are used, so the range's own pointers are not moved by the normalisation.
			C1TextPointer start = new C1TextPointer(range.StartPosition.Editor, range.StartPosition);
			C1TextPointer end = new C1TextPointer(range.EndPosition.Editor, range.EndPosition);
			if (!replaceHasNotTextNode)
			{
				// The copies are normalised outward, in the opposite directions to Normalize.
				start.NormalizeToLeft(false);
				end.NormalizeToRight(false);
			}
			parentNode = XmlNodeHelper.GetCommonParent(start.Node, end.Node);
			// Either the selection lies inside one text node, or a block unit must be taken from
			// within inline content.
			if (XmlNodeHelper.IsTextNode(parentNode) || replaceHasNotTextNode || (collapsableUnit && range.m_editor.IsInlineElement(parentNode.ParentNode.Name)))
			{
				// For block units, the climb goes out of the text and inline elements to the
				// enclosing block, stopping at body.
				if (collapsableUnit)
				{
					if (XmlNodeHelper.IsTextNode(parentNode))
						parentNode = parentNode.ParentNode;
					while (range.m_editor.IsInlineElement(parentNode.Name) && parentNode.Name != "body")
						parentNode = parentNode.ParentNode;
				}
				else if (!insertEmptyBoubble)
				{
					// The end is split first, so the start offset still refers to the unsplit
					// text. In "Hello world", selecting offsets 6..11 splits nothing at the end
					// and splits at 6, giving the node "world".
					if (XmlNodeHelper.IsTextNode(parentNode))
					{
						XmlCharacterData parentCharacterData = (parentNode as XmlCharacterData);
						int startOffset = start.Offset;
						int endOffset = end.Offset;
						if (endOffset < parentCharacterData.Value.Length)
							XmlNodeHelper.SplitTextNode(parentCharacterData, endOffset);
						if (startOffset > 0 || replaceHasNotTextNode)
							parentCharacterData = XmlNodeHelper.SplitTextNode(parentCharacterData, startOffset);
						parentNode = parentCharacterData;
					}
					else if (replaceHasNotTextNode)
					{
						parentNode = parentNode.OwnerDocument.CreateTextNode("");
						if (start.Node == start.LeftNode)
							start.Node.PrependChild(parentNode);
						else
							start.LeftNode.ParentNode.InsertAfter(parentNode, start.LeftNode);
					}
				}
				// A node that is its parent's only child is replaced by that parent, so text that
				// is the sole content of a b element resolves to the b element.
				XmlNode firstParent = parentNode.ParentNode;
				while (firstParent != null && firstParent.FirstChild == firstParent.LastChild && !string.Equals(parentNode.Name.Trim().ToLowerInvariant(), "body"))
				{
					parentNode = firstParent;
					firstParent = parentNode.ParentNode;
				}
				firstNode = parentNode;
				lastNode = parentNode;
				firstSignificantNode = firstNode;
				lastSignificantNode = lastNode;
				// For an element, parentNode becomes its parent. A text node stays as parentNode,
				// which ProcessRange treats as a text-only selection.
				if (parentNode.NodeType == XmlNodeType.Element)
					parentNode = parentNode.ParentNode;
			}
			else
			{
				XmlElement body = XmlNodeHelper.GetBodyElement(parentNode.OwnerDocument);

				int startOffset;
				bool removedSelection;
				// A start inside text is split at the offset, so firstNode begins exactly at the
				// selection. A start at the end of the text moves on to the next node.
				if (XmlNodeHelper.IsTextNode(start.Node))
				{
					firstNode = start.Node;
					if (!collapsableUnit)
					{
						startOffset = start.Offset;
						if (startOffset < firstNode.Value.Length)
						{
							if (!insertEmptyBoubble && startOffset > 0)
							{
								// If the end pointer used the split node as its left neighbour, it
								// is rebuilt to refer to the new right part.
								removedSelection = end.LeftNode == firstNode;
								firstNode = XmlNodeHelper.SplitTextNode(firstNode as XmlCharacterData, startOffset);
								if (removedSelection)
									end.MoveTo(new C1TextPointer(range.m_editor, end.Node, end.Offset, firstNode, end.LeftNode));
							}
						}
						else
							firstNode = XmlNodeHelper.GetNextXmlNode(firstNode, null, false);
					}
				}
				else if (start.RightNode != start.LeftNode.ParentNode || (collapsableUnit && start.RightNode != body))
					firstNode = start.RightNode;
				else
				{
					firstNode = XmlNodeHelper.GetNextXmlNode(start.RightNode, body, false);
					if (firstNode == body)
						firstNode = null;
				}


				int endOffset;
				if (XmlNodeHelper.IsTextNode(end.Node))
				{
					lastNode = end.Node;
					// An end inside text is split after the offset. An end at offset 0 falls back
					// to the previous node.
					if (!collapsableUnit)
					{
						endOffset = end.Offset;
						if (endOffset > 0)
						{
							if (!insertEmptyBoubble && endOffset < lastNode.Value.Length)
								XmlNodeHelper.SplitTextNode(lastNode as XmlCharacterData, endOffset);
						}
						else
							lastNode = XmlNodeHelper.GetPreviousXmlNode(lastNode, null, false);
					}
				}
				else if (end.LeftNode != end.RightNode.ParentNode || (collapsableUnit && end.LeftNode != body))
					lastNode = end.LeftNode;
				else
				{
					lastNode = XmlNodeHelper.GetPreviousXmlNode(end.LeftNode, body, false);
					if (lastNode == body)
						lastNode = null;
				}
				if (firstNode == null || lastNode == null)
					return;

				// For block units, both boundaries are lifted out of significant text and inline
				// elements up to their block ancestors.
				if (collapsableUnit)
				{
					while (firstNode != parentNode && (XmlNodeHelper.IsTextNode(firstNode) && !range.m_editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode) || range.m_editor.IsInlineElement(firstNode.Name)))
						firstNode = firstNode.ParentNode;
					while (lastNode != parentNode && (XmlNodeHelper.IsTextNode(lastNode) && !range.m_editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode) || range.m_editor.IsInlineElement(lastNode.Name)))
						lastNode = lastNode.ParentNode;
				}
				if (firstNode == lastNode)
				{
					// A single boundary node is promoted through ancestors it fills alone. The
					// climb stops at body and at bound elements.
					for (XmlNode scope = firstNode.ParentNode; scope != null && scope != body && !Common.IsBoundXHTMLElement(scope) && scope.HasChildNodes && scope.FirstChild == scope.LastChild; scope = scope.ParentNode)
					{
						firstNode = scope;
						lastNode = scope;
					}
				}
				else
				{
					XmlNode temp = null;
					// A boundary that opens or closes its parent is shifted using the node before
					// or after it within parentNode, unless parentNode is a bound element.
					if (firstNode.PreviousSibling == null && !Common.IsBoundXHTMLElement(parentNode))
						temp = XmlNodeHelper.GetPreviousXmlNode(firstNode, parentNode, false);
					if (temp != firstNode && temp != null)
						firstNode = (temp != parentNode) ? temp.NextSibling : parentNode;

					temp = null;
					if (lastNode.NextSibling == null && !Common.IsBoundXHTMLElement(parentNode))
						temp = XmlNodeHelper.GetNextXmlNode(lastNode, parentNode, false);
					if (temp != lastNode && temp != null)
						lastNode = (temp != parentNode) ? temp.PreviousSibling : parentNode;

					// If only one boundary became parentNode itself, it is replaced by
					// parentNode's first or last child, so both boundaries stay inside parentNode.
					if (firstNode == parentNode || lastNode == parentNode)
					{
						if (firstNode != lastNode && parentNode.HasChildNodes)
						{
							if ( firstNode == parentNode )
								firstNode = parentNode.FirstChild;
							else
								lastNode = parentNode.LastChild;
						}
					}
				}
				XmlNode commonParentNode = XmlNodeHelper.GetCommonParent(firstNode, lastNode);
				// When the common parent of the boundaries and parentNode are related as ancestor
				// and descendant, parentNode becomes that common parent.
				if (XmlNodeHelper.AreNodesInParentChildRelationship(commonParentNode, parentNode))
					parentNode = commonParentNode;
				if (firstNode == lastNode)
				{
					firstSignificantNode = firstNode;
					lastSignificantNode = lastNode;
					return;
				}
				if (XmlNodeHelper.AreNodesInRightOrder(firstNode, lastNode))
				{
					firstSignificantNode = firstNode;
					// The first significant node is the first direct child of parentNode reached
					// from firstNode. If that child contains firstNode, so it is only partly
					// covered, the node after it is used.
					while (firstSignificantNode != null && firstSignificantNode != parentNode && firstSignificantNode.ParentNode != parentNode)
					{
						firstSignificantNode = XmlNodeHelper.GetNextXmlNode(firstSignificantNode, parentNode, false);
						if (firstSignificantNode == parentNode)
							firstSignificantNode = null;
					}
					if (firstSignificantNode != null && firstSignificantNode != firstNode && firstSignificantNode.ParentNode == parentNode && XmlNodeHelper.AreNodesInParentChildRelationship(firstSignificantNode, firstNode))
						firstSignificantNode = XmlNodeHelper.GetNextXmlNode(firstSignificantNode, body, false);
					lastSignificantNode = lastNode;
					// The last significant node mirrors this, walking backward from lastNode.
					while (lastSignificantNode != null && lastSignificantNode != parentNode && lastSignificantNode.ParentNode != parentNode)
					{
						lastSignificantNode = XmlNodeHelper.GetPreviousXmlNode(lastSignificantNode, parentNode, false);
						if (lastSignificantNode == parentNode)
							lastSignificantNode = null;
					}
					if (lastSignificantNode != null && lastSignificantNode != lastNode && lastSignificantNode.ParentNode == parentNode && XmlNodeHelper.AreNodesInParentChildRelationship(lastSignificantNode, lastNode))
						lastSignificantNode = XmlNodeHelper.GetPreviousXmlNode(lastSignificantNode, body, false);
					return;
				}
				else
				{
					// Boundaries in reverse order mean nothing can be processed.
					firstNode = null;
					lastNode = null;
					firstSignificantNode = null;
					lastSignificantNode = null;
				}

			}
		}

		private string GetTextForRange()
		{
			if (this.m_startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (this.m_endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (!this.m_startPosition.IsPositioned)
				throw new ArgumentException();
			if (!this.m_endPosition.IsPositioned)
				throw new ArgumentException();
			if (this.m_startPosition.Node.OwnerDocument != this.m_endPosition.Node.OwnerDocument)
				throw new ArgumentException();

			// The end node's text, when the end sits in a text node.
			string p_text = XmlNodeHelper.IsTextNode(m_endPosition.Node) ? m_endPosition.Node.Value : null;

			if (this.m_startPosition == this.m_endPosition)
				return string.Empty;

			int start, length;
			// Inside a single text node, the result is just the substring between the offsets.
			if (this.m_startPosition.Node == this.m_endPosition.Node && p_text != null)
			{
				start = m_startPosition.Offset;
				length = m_endPosition.Offset - start;
				return p_text.Substring(start, length);
			}

			StringBuilder result = new StringBuilder();

			bool hasNotTextNode = false;
			string current = null;
			XmlNode parentNode = m_endPosition.Node;
			int end;
			if (p_text != null)
			{
				end = m_endPosition.Offset;
				current = p_text.Substring(0, end);
			}
			else if (m_endPosition.LeftNode != null)
			{
				parentNode = m_endPosition.LeftNode;
				if (XmlNodeHelper.IsTextNode(parentNode))
					current = parentNode.Value;
				else
					hasNotTextNode = true;
			}
			else
				throw new InvalidOperationException();

			XmlNode node = m_startPosition.Node;
			p_text = XmlNodeHelper.IsTextNode(node) ? node.Value : null;
			if (p_text != null)
			{
				// The tail of the start text is taken first. Filter then adds a block-end marker
				// when that text closes a block.
				int startOffset = m_startPosition.Offset;
				result.Append(p_text, startOffset, p_text.Length - startOffset);
				Filter(node, result);
				node = XmlNodeHelper.GetNextXmlNode(node, parentNode, true);
			}
			else if (m_startPosition.RightNode != null)
				node = m_startPosition.RightNode;
			else
				throw new InvalidOperationException();

			if (hasNotTextNode)
				hasNotTextNode = !XmlNodeHelper.AreNodesInParentChildRelationship(parentNode, node);
			// Every node between the ends contributes through ParseNode. For <p>ab</p><p>cd</p>,
			// from offset 1 in "ab" to offset 1 in "cd", the result is "b", a marker, then "c",
			// which becomes "b\nc".
			if (parentNode != null)
				for (; node != null && node != parentNode; node = XmlNodeHelper.GetNextXmlNode(node, parentNode, true))
					this.ParseNode(node, result);
			if (current != null)
			{
				result.Append(current);
			}
			else if (hasNotTextNode)
			{
				// For an element left of the end, collection continues through its whole subtree,
				// up to the node that follows it.
				XmlNode nextNode = XmlNodeHelper.GetNextXmlNode(parentNode, parentNode.OwnerDocument, false);
				if (nextNode != null)
					for (; node != null && node != nextNode; node = XmlNodeHelper.GetNextXmlNode(node, nextNode, true))
						this.ParseNode(node, result);
			}
			// Block-end markers become line breaks only at the end, so Filter can detect a marker
			// just written.
			result.Replace(BlockEndMarker, '\n');
			return result.ToString();
		}

		private void ParseNode(XmlNode node, StringBuilder stringBuilder)
		{
			if (node == null)
				return;
			if (XmlNodeHelper.IsTextNode(node))
				stringBuilder.Append(node.Value ?? string.Empty);
			else if (XmlNodeHelper.IsObjectTag(node.Name, true))
				stringBuilder.Append('\x0001');
			else if (string.Equals(node.Name, "br", StringComparison.OrdinalIgnoreCase))
				stringBuilder.Append('\x000A');
			Filter(node, stringBuilder);
		}

		/// <summary>
		/// Adds special characters according to specified <paramref name="node"/>.
		/// </summary>
		/// <param name="node">XML node.</param>
		/// <param name="stringBuilder">Target <see cref="StringBuilder"/>.</param>
		private void Filter(XmlNode node, StringBuilder stringBuilder)
		{
			// Only leaf nodes can close blocks. A marker directly after another marker is not
			// added, so nested block ends give one line break.
			if (node == null || node.HasChildNodes)
				return;

			if (stringBuilder.Length > 0 && stringBuilder[stringBuilder.Length - 1] == BlockEndMarker)
				return;

			string nodeName = node.Name;
			if (String.Equals(nodeName, "body", StringComparison.OrdinalIgnoreCase))
				return;

			XmlNode current = node;
			// Climbs while the node is the last child. The first such ancestor that is a block,
			// table content or list item element marks a block end.
			while (current.ParentNode != null && current.ParentNode.LastChild == current)
			{
				current = current.ParentNode;
				nodeName = current.Name.ToLowerInvariant();

				if (Common.StandardBlockXHTMLElements.Contains(nodeName) || Common.TableContentXHTMLElements.Contains(nodeName) ||
					Common.ListItemXHTMLElements.Contains(nodeName))
				{
					stringBuilder.Append(BlockEndMarker);
					return;
				}
			}
		}

		private void SetTextForRange(string text)
		{
			// Runs in its own transaction unless one is already open.
			this.SetTextForRange(text, true);
		}

		/// <summary>
		/// Sets text for the current range.
		/// </summary>
		/// <remarks>To set text you need: Set Start, End, and CurrentElement.</remarks>
		/// <param name="text">String that should be set in element.</param>
		/// <param name="withTransaction">Perform operation as atomic transaction.</param>
		internal void SetTextForRange(string text, bool withTransaction)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (this.m_editor == null)
				throw new ArgumentNullException("editor");
			if (this.m_startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (this.m_endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (!this.m_startPosition.IsPositioned)
				throw new ArgumentException();
			if (!this.m_endPosition.IsPositioned)
				throw new ArgumentException();
			if (this.m_startPosition.Node.OwnerDocument != this.m_endPosition.Node.OwnerDocument)
				throw new ArgumentException();

			bool successful = false;
			bool isTransactionInside = this.m_editor.HasOpenTransaction();
			try
			{
				if (withTransaction && !isTransactionInside)
					this.m_editor.BeginTransaction(StringResources.sTransactionSetRangeText);

				// For a caret, the text is inserted in place and the range grows to cover it.
				if (this.m_startPosition == this.m_endPosition)
				{
					XmlNode leftNode = this.m_startPosition.LeftNode;
					XmlNode rightNode = this.m_startPosition.RightNode;
					XmlNode node = this.m_startPosition.Node;
					XmlCharacterData chDataNode = node as XmlCharacterData;
					if (chDataNode != null)
					{
						// In a text node, the text goes in at the offset and the end offset moves
						// by its length. Inserting "XY" at offset 1 of "abc" gives "aXYbc", with
						// the range over offsets 1..3.
						chDataNode.Data = chDataNode.Data.Insert(this.m_startPosition.Offset, text);
						this.m_endPosition.MoveTo(new C1TextPointer(this.m_endPosition.Editor, this.m_endPosition.Node, this.m_endPosition.Offset + text.Length, this.m_endPosition.LeftNode, this.m_endPosition.RightNode));
					}
					else
					{
						if (leftNode == null || rightNode == null)
							throw new InvalidOperationException();

						// At an element position, a new text node goes after the left neighbour,
						// before the right one, or is appended when both neighbours are the
						// container.
						XmlNode newNode = node.OwnerDocument.CreateTextNode(text);

						if (leftNode != node)
						{
							if (leftNode.ParentNode != null)
								newNode = leftNode.ParentNode.InsertAfter(newNode, leftNode);
						}
						else if (rightNode != node)
						{
							if (rightNode.ParentNode != null)
								newNode = rightNode.ParentNode.InsertBefore(newNode, rightNode);
						}
						else
						{
							newNode = node.AppendChild(newNode);
						}

						// Validation may move or drop the new node, so re-anchoring happens only
						// if it is still in the document.
						m_editor.XMLValidator.CheckNode(newNode.ParentNode);

						if (XmlNodeHelper.IsNodeInDocument(newNode))
						{
							MarkupPosition fieldStart = new MarkupPosition(newNode, true);
							MarkupPosition fieldEnd = new MarkupPosition(newNode, false);
							fieldStart.MoveMarkupPointer(this.m_startPosition, false);
							fieldEnd.MoveMarkupPointer(this.m_endPosition, false);
							// The new text is merged with its text neighbours, keeping the end
							// pointer on the same text.
							this.NormalizeAfterScroll(fieldStart.Anchor, fieldEnd.Anchor);
						}
					}
					successful = true;
				}
				else
				{
					// Replacing a selection goes through the XHTML insertion path. The text is
					// HTML-encoded first so it stays literal: "a<b" is inserted as the text "a<b",
					// not as a tag.
					text = HttpUtility.HtmlEncode(text);
					successful = this.InsertXhtmlText(text, withTransaction);
				}
			}
			finally
			{
				if (withTransaction && !isTransactionInside)
				{
					if (successful)
						this.m_editor.CommitTransaction();
					else
						this.m_editor.RollbackTransaction();
				}
			}
		}

		/// <summary>
		/// Returns XHTML formatted string for this range.
		/// </summary>
		/// <returns>XHTML formatted string.</returns>
		private string GetXhtmlForRange()
		{
			if (this.m_startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (this.m_endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (!this.m_startPosition.IsPositioned)
				throw new ArgumentException();
			if (!this.m_endPosition.IsPositioned)
				throw new ArgumentException();
			if (this.m_startPosition.Node.OwnerDocument != this.m_endPosition.Node.OwnerDocument)
				throw new ArgumentException();
			XmlDocument ownerDocument = this.m_startPosition.Node.OwnerDocument;
			try
			{
				// The editor stays locked while the markup is read.
				m_editor.Lock();
				if (this.m_startPosition == this.m_endPosition)
					return string.Empty;
				else if (this.m_startPosition.Node == this.m_endPosition.Node)
				{
					if (XmlNodeHelper.IsTextNode(this.m_startPosition.Node))
					{
						XmlNode node = this.m_startPosition.Node;
						string value = node.Value.Substring(this.m_startPosition.Offset, this.m_endPosition.Offset - this.m_startPosition.Offset);
						// Text inside one node is returned wrapped in its parent's tag and
						// encoded. Selecting "bold" inside a b element gives "<b>bold</b>", and an
						// empty substring gives an empty string.
						return (string.Empty != value) ? string.Format("<{0}>{1}</{0}>", node.ParentNode.Name, HttpUtility.HtmlEncode(value)) : string.Empty;
					}
					else
					{
						XmlDocumentFragment result = ownerDocument.CreateDocumentFragment();
						// Between positions in the same element, the nodes from the start's right
						// neighbour up to the end's right neighbour are cloned into a fragment.
						for (XmlNode item = this.m_startPosition.RightNode; item != this.m_endPosition.RightNode && item != null; item = item.NextSibling)
						{
							result.AppendChild(item.Clone());
						}
						// IDs are stripped, so pasted copies do not duplicate identifiers that
						// exist in the document.
						m_editor.XMLValidator.RemoveIDs(result);
						return result.InnerXml;
					}
				}
				else
				{
					XmlNode parentNode = XmlNodeHelper.GetCommonParent(this.m_startPosition.Node, this.m_endPosition.Node);
					// The common parent is cloned, and the boundary nodes are found in the clone
					// by their index paths.
					XmlNode tempNode = parentNode.Clone();
					int index;
					XmlNode firstNode;
					string str;
					int startofTextNode;
					if (XmlNodeHelper.IsTextNode(this.m_startPosition.Node))
					{
						index = XmlNodeHelper.GetIndexByNode(this.m_startPosition.Node, parentNode);
						firstNode = XmlNodeHelper.GetNodeByIndex(index, tempNode);
						str = firstNode.Value;
						// The start text in the clone is cut to the part from the offset on. A
						// start at the end of its text moves to the following node.
						if (this.m_startPosition.Offset < str.Length)
							firstNode.Value = str.Substring(this.m_startPosition.Offset, str.Length - this.m_startPosition.Offset);
						else
							firstNode = firstNode.NextSibling ?? firstNode.ParentNode.NextSibling ?? firstNode.ParentNode;
					}
					else
					{
						firstNode = (this.m_startPosition.RightNode != this.m_startPosition.LeftNode.ParentNode) ? this.m_startPosition.RightNode : XmlNodeHelper.GetNextXmlNode(this.m_startPosition.RightNode, null, false);
						startofTextNode = XmlNodeHelper.GetIndexByNode(firstNode, parentNode);
						firstNode = XmlNodeHelper.GetNodeByIndex(startofTextNode, tempNode);
					}

					XmlNode lastNode;
					string lastNd;
					int endOfTextNode;
					if (XmlNodeHelper.IsTextNode(this.m_endPosition.Node))
					{
						endOfTextNode = XmlNodeHelper.GetIndexByNode(this.m_endPosition.Node, parentNode);
						lastNode = XmlNodeHelper.GetNodeByIndex(endOfTextNode, tempNode);
						lastNd = lastNode.Value;
						// The end text in the clone is cut to the part before the offset. An end
						// at offset 0 moves to the preceding node.
						if (this.m_endPosition.Offset > 0)
							lastNode.Value = lastNd.Substring(0, this.m_endPosition.Offset);
						else
							lastNode = lastNode.PreviousSibling ?? lastNode.ParentNode.PreviousSibling ?? lastNode.ParentNode;
					}
					else
					{
						lastNode = this.m_endPosition.LeftNode;
						startofTextNode = XmlNodeHelper.GetIndexByNode(lastNode, parentNode);
						lastNode = XmlNodeHelper.GetNodeByIndex(startofTextNode, tempNode);
					}

					// Clone nodes before firstNode are removed, except its ancestors, which are
					// descended into. temp is taken before each removal, so the walk survives it.
					XmlNode nextNode = XmlNodeHelper.GetNextXmlNode(tempNode, firstNode, true);
					bool prsNodeIsChild;
					XmlNode temp;
					for (; nextNode != firstNode; nextNode = temp)
					{
						prsNodeIsChild = XmlNodeHelper.AreNodesInParentChildRelationship(nextNode, firstNode);
						temp = (prsNodeIsChild) ? XmlNodeHelper.GetNextXmlNode(nextNode, firstNode, true) : XmlNodeHelper.GetNextXmlNode(nextNode, firstNode, false);
						if (!prsNodeIsChild)
							nextNode.ParentNode.RemoveChild(nextNode);
					}

					// Clone nodes after lastNode are removed in the same way, except its
					// ancestors.
					nextNode = XmlNodeHelper.GetNextXmlNode(lastNode, tempNode, false);
					for (; nextNode != tempNode; nextNode = temp)
					{
						prsNodeIsChild = XmlNodeHelper.AreNodesInParentChildRelationship(nextNode, lastNode);
						temp = (prsNodeIsChild) ? XmlNodeHelper.GetNextXmlNode(nextNode, tempNode, true) : XmlNodeHelper.GetNextXmlNode(nextNode, tempNode, false);
						if (!prsNodeIsChild)
							nextNode.ParentNode.RemoveChild(nextNode);
					}
					m_editor.XMLValidator.RemoveIDs(tempNode);
					// The outer XML includes the common parent's own tag around the trimmed
					// content.
					return tempNode.OuterXml;
				}
			}
			finally
			{
				m_editor.Unlock();
			}
		}

		/// <summary>
		/// Inserts text into the range.
		/// </summary>
		/// <param name="text">Text to insert in the range.</param>
		/// <returns>true if successful, otherwise false.</returns>
		private bool InsertXhtmlText(string text)
		{
			return InsertXhtmlText(text, true);
		}

		/// <summary>
		/// Inserts text into the range.
		/// </summary>
		/// <param name="text">Text to insert in the range.</param>
		/// <param name="withTransaction">Perform operation as atomic transaction.</param>
		/// <returns>true if successful, otherwise false.</returns>
		private bool InsertXhtmlText(string text, bool withTransaction)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (this.m_editor == null)
				throw new ArgumentNullException("editor");
			if (this.m_startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (this.m_endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (!this.m_startPosition.IsPositioned)
				throw new ArgumentException();
			if (!this.m_endPosition.IsPositioned)
				throw new ArgumentException();
			if (this.m_startPosition.Node.OwnerDocument != this.m_endPosition.Node.OwnerDocument)
				throw new ArgumentException();

			bool successful = false;
			bool isTransactionInside = this.m_editor.HasOpenTransaction();
			try
			{
				try
				{
					if (withTransaction && !isTransactionInside)
						this.m_editor.BeginTransaction(StringResources.sTransactionWriteXML);

					XmlDocument mainDocument = this.m_startPosition.Node.OwnerDocument;
					XmlDocumentFragment pastedDocument = mainDocument.CreateDocumentFragment();
					// The converter turns possibly loose HTML into XHTML before it is parsed as a
					// fragment.
					pastedDocument.InnerXml = ConvertToXHTML(text);
					// The inner call sees the transaction opened here, if any, and leaves
					// committing to this method.
					successful = InsertXmlNode(pastedDocument, withTransaction);
				}
				catch (System.Xml.XmlException)
				{
				}
			}
			finally
			{
				if (withTransaction && !isTransactionInside)
				{
					if (successful)
						this.m_editor.CommitTransaction();
					else
						this.m_editor.RollbackTransaction();
				}
			}
			return successful;
		}

		/// <summary>
		/// Inserts XmlNode into the range.
		/// </summary>
		/// <param name="nodeToInsert">An XML node to insert into the current range.</param>
		/// <returns>true if successful, otherwise false.</returns>
		private bool InsertXmlNode(XmlNode nodeToInsert)
		{
			return InsertXmlNode(nodeToInsert, true);
		}

		/// <summary>
		/// Inserts XmlNode into the range.
		/// </summary>
		/// <param name="nodeToInsert">An XML node to insert into the current range.</param>
		/// <param name="withTransaction">Perform operation as atomic transaction.</param>
		/// <returns>true if successful, otherwise false.</returns>
		private bool InsertXmlNode(XmlNode nodeToInsert, bool withTransaction)
		{
			if (this.m_editor == null)
				throw new ArgumentNullException("editor");
			if (nodeToInsert == null)
				throw new ArgumentNullException("nodeToInsert");
			if (this.m_startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (this.m_endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (!this.m_startPosition.IsPositioned)
				throw new ArgumentException();
			if (!this.m_endPosition.IsPositioned)
				throw new ArgumentException();
			if (this.m_startPosition.Node.OwnerDocument != this.m_endPosition.Node.OwnerDocument)
				throw new ArgumentException();

			bool successful = false;
			bool isTransactionInside = this.m_editor.HasOpenTransaction();
			try
			{
				if (withTransaction && !isTransactionInside)
					this.m_editor.BeginTransaction(StringResources.sTransactionWriteXML);

				XmlDocument mainDocument = this.m_startPosition.Node.OwnerDocument;
				XmlNode resultNode = null;
				// Gets common parent node.
				XmlNode parentNode = XmlNodeHelper.GetCommonParent(this.m_startPosition.Node, this.m_endPosition.Node);
				// Deletes the content of the range.
				if (XmlNodeHelper.IsTextNode(parentNode))
				{
					bool removeParent = false;
					string nodeValue = parentNode.Value;
					// Inside one text node, the text before the start and the text after the end
					// are kept. For "Hello world" with offsets 2..5, "He" and " world" become
					// separate nodes, and the insertion goes before " world".
					if (this.m_endPosition.Offset < nodeValue.Length)
					{
						int startOffset = this.m_endPosition.Offset;
						string endValue = nodeValue.Substring(startOffset, nodeValue.Length - startOffset);
						if (m_startPosition.Offset > 0)
						{
							parentNode.Value = nodeValue.Substring(0, m_startPosition.Offset);
							XmlNode tempNode = mainDocument.CreateTextNode(endValue);
							resultNode = parentNode.ParentNode.InsertAfter(tempNode, parentNode);
						}
						else
						{
							parentNode.Value = endValue;
							resultNode = parentNode;
						}
					}
					else
					{
						// An end at the end of the text inserts before the next sibling. A start
						// at 0 as well removes the text node completely.
						resultNode = parentNode.NextSibling;
						if (m_startPosition.Offset > 0)
							parentNode.Value = nodeValue.Substring(0, m_startPosition.Offset);
						else
						{
							XmlNode tempNode = parentNode;
							parentNode = parentNode.ParentNode;
							parentNode.RemoveChild(tempNode);
							removeParent = true;
						}
					}
					if (!removeParent)
						parentNode = parentNode.ParentNode;
				}
				else
				{
					XmlNode endNode;
					if (XmlNodeHelper.IsTextNode(this.m_endPosition.Node))
					{
						string endNodeValue = this.m_endPosition.Node.Value;
						int offset = this.m_endPosition.Offset;
						endNode = m_endPosition.Node;
						// The end text keeps only the part after the offset. An end at the end of
						// the text uses the next node.
						if (offset < endNodeValue.Length)
							this.m_endPosition.Node.Value = endNodeValue.Substring(offset, endNodeValue.Length - offset);
						else
							endNode = XmlNodeHelper.GetNextXmlNode(endNode, parentNode, false);
					}
					else
					{
						endNode = this.m_endPosition.RightNode;
						// An end pointer at the end of its container uses the node after that
						// container.
						if (endNode == this.m_endPosition.LeftNode.ParentNode && endNode != parentNode)
							endNode = XmlNodeHelper.GetNextXmlNode(endNode, parentNode, false);
					}
					// When the end node lies deeper than the children of parentNode, the walk
					// climbs to the child of parentNode that contains it. Content inside that
					// branch before the end node is removed on the way.
					if (endNode.ParentNode != parentNode && endNode != parentNode)
					{
						IList<XmlNode> removedElements = new List<XmlNode>();
						XmlNode tempNode = endNode.PreviousSibling ?? endNode.ParentNode;
						while (tempNode.ParentNode != parentNode)
						{
							if (tempNode == endNode.PreviousSibling)
								removedElements.Add(tempNode);
							endNode = tempNode;
							tempNode = endNode.PreviousSibling ?? endNode.ParentNode;
						}
						endNode = tempNode;
						foreach (XmlNode remove in removedElements)
							remove.ParentNode.RemoveChild(remove);
						removedElements.Clear();
						removedElements = null;
					}

					XmlNode startNode;
					if (XmlNodeHelper.IsTextNode(this.m_startPosition.Node))
					{
						XmlNode tempNode = this.m_startPosition.Node;
						// The next node is found before the start text is cut or removed, so the
						// walk can continue from it.
						startNode = XmlNodeHelper.GetNextXmlNode(tempNode, parentNode, false);

						if (m_startPosition.Offset > 0)
							tempNode.Value = tempNode.Value.Substring(0, m_startPosition.Offset);
						else
							tempNode.ParentNode.RemoveChild(tempNode);
					}
					else
					{
						startNode = this.m_startPosition.RightNode;
						if (startNode == this.m_startPosition.LeftNode.ParentNode && startNode != parentNode)
							startNode = XmlNodeHelper.GetNextXmlNode(startNode, parentNode, false);
					}
					// Everything between the start and the end is removed, in document order.
					while (startNode != endNode)
					{
						XmlNode next = XmlNodeHelper.GetNextXmlNode(startNode, endNode, false);
						startNode.ParentNode.RemoveChild(startNode);
						startNode = next;
					}
					// When the end resolves to parentNode itself, the content is appended.
					if (endNode != parentNode)
					{
						resultNode = endNode;
					}
				}
				bool isFragment = (nodeToInsert.NodeType == XmlNodeType.DocumentFragment);
				// Fragment children are captured before insertion, because inserting a fragment
				// moves its children out of it.
				XmlNode[] childrenCollection = isFragment ? XmlNodeHelper.GetChildrenArray(nodeToInsert) : new XmlNode[] { nodeToInsert };

				if (resultNode != null)
					parentNode.InsertBefore(nodeToInsert, resultNode);
				else
					parentNode.AppendChild(nodeToInsert);

				// Validation may drop or move inserted nodes, so only those still in the document
				// are used for re-anchoring.
				m_editor.XMLValidator.CheckNode(parentNode);
				XmlNode firstNewNode = null;
				XmlNode lastNewNode = null;
				{
					bool isFirst = true;
					foreach (XmlNode item in childrenCollection)
					{
						if (item != null && XmlNodeHelper.IsNodeInDocument(item))
						{
							if (isFirst)
							{
								firstNewNode = item;
								isFirst = false;
							}
							lastNewNode = item;
						}
					}
				}
				MarkupPosition startMarker;
				MarkupPosition endMarker;
				// When nothing inserted survived, both markers sit at the insertion point and the
				// range collapses there.
				if (firstNewNode != null)
					startMarker = new MarkupPosition(firstNewNode, true);
				else
					startMarker = new MarkupPosition((resultNode != null ? resultNode : parentNode), MarkupPosition.Where.Left);
				if (lastNewNode != null)
					endMarker = new MarkupPosition(lastNewNode, false);
				else
					endMarker = new MarkupPosition((resultNode != null ? resultNode : parentNode), MarkupPosition.Where.Right);
				startMarker.MoveMarkupPointer(this.m_startPosition, true);
				if (lastNewNode != null)
					endMarker.MoveMarkupPointer(this.m_endPosition, true);
				else
					this.m_endPosition.MoveTo(this.m_startPosition);
				// Text nodes around the insertion are merged, so adjacent text does not stay
				// split.
				this.NormalizeAfterScroll(startMarker.Anchor, endMarker.Anchor);
				successful = true;
			}
			finally
			{
				if (withTransaction && !isTransactionInside)
				{
					if (successful)
						this.m_editor.CommitTransaction();
					else
						this.m_editor.RollbackTransaction();
				}
			}
			return successful;
		}

		/// <summary>
		/// Merges adjacent text nodes between the specified anchors and keeps the end position
		/// pointing to the same text.
		/// </summary>
		/// <param name="firstAnchor">The first node to normalize.</param>
		/// <param name="lastAnchor">The node where the normalization stops.</param>
		private void NormalizeAfterScroll(XmlNode firstAnchor, XmlNode lastAnchor)
		{
			// Nothing happens with a missing anchor, or when both anchors are the same node.
			if (firstAnchor == null || lastAnchor == null || firstAnchor == lastAnchor)
				return;

			XmlNode parent = firstAnchor;
			while (parent != null)
			{
				bool nodeIsNotLast = false;
				if (XmlNodeHelper.IsTextNode(parent))
				{
					// When the end pointer's node is the next sibling being merged, its offset is
					// shifted by the length of this text. With "ab" followed by the end node "cd"
					// at offset 1, the merge gives "abcd" with offset 3.
					bool isAdjacent = parent.NextSibling == m_endPosition.Node;
					int tempOffset = isAdjacent ? parent.Value.Length + m_endPosition.Offset : 0;
					XmlNodeHelper.MergeWithTextNeighbour(parent, false, out nodeIsNotLast);
					if (isAdjacent)
						m_endPosition.MoveTo(new C1TextPointer(m_editor, parent, tempOffset, null, null));
				}
				// When the merge reports nodeIsNotLast, the same node is examined again, so a
				// chain of text nodes collapses into one.
				if (!nodeIsNotLast)
					parent = XmlNodeHelper.GetNextXmlNode(parent, lastAnchor, true);
			}
		}

		private string ConvertToXHTML(string text)
		{
			// The filters set on the converter field decide what is altered during the conversion.
			return m_htmlToXhtmlConverter.Convert(text);
		}

		#endregion private

		#endregion public methods

		#endregion members

		#endregion internal

		#region nested types:

		/// <summary>
		/// The standard behaviour for ApplyStyle and ClearFormatting. It redirects attribute
		/// changes to elements suited to the style type, and protects text and attributed elements.
		/// It also records the inline nodes it creates, so they can be merged afterwards.
		/// </summary>
		internal class ApplyStyleBehaviour : IApplyStyleBehaviour
		{
			private NormeRel m_editor;
			private readonly bool m_isCharacterStyle;
			private readonly bool m_isInlineStyle;
			private List<XmlNode> m_appliedNodes;
			private C1StyleType m_styleType;
			private bool m_isChanged;
			/// <summary>
			/// When set, removing an element is cancelled if that element still has any attributes.
			/// </summary>
			private bool m_removeElementsWithoutAttributesOnly;

			public ApplyStyleBehaviour(NormeRel editor, C1StyleType styleType, bool isInlineStyle, bool removeElementsWithoutAttributesOnly)
			{
				m_appliedNodes = new List<XmlNode>();
				m_isChanged = false;
				m_editor = editor;
				m_styleType = styleType;
				// Any flag value containing the Character bit counts as a character style.
				m_isCharacterStyle = (((int)(styleType)) & ((int)(C1StyleType.Character))) > 0;
				m_isInlineStyle = isInlineStyle;
				m_removeElementsWithoutAttributesOnly = removeElementsWithoutAttributesOnly;
			}

			public bool IsChanged
			{
				get { return m_isChanged; }
			}

			public void BeforeApplying()
			{
				// The applied nodes are reset for every pass. m_isChanged is not reset, so it
				// accumulates over all passes made with this instance.
				m_appliedNodes = new List<XmlNode>();
			}

			public void StyleApplying(XmlNode node, ref ApplyStyleAction action)
			{
				// With type Any, no action is changed.
				if (m_styleType == C1StyleType.Any)
					return;
				if ((node.NodeType == XmlNodeType.Element && action == ApplyStyleAction.CreateAttribute) || action == ApplyStyleAction.RemoveAttribute)
				{
					// Attribute changes on elements unsuited to the style type are redirected to
					// the element's children.
					if (!IsSuitableElement(node))
					{
						action = ApplyStyleAction.Continue;
						return;
					}
				}
				else if (node.NodeType == XmlNodeType.Text && action == ApplyStyleAction.ReplaceElement)
				{
					// Wrapping text in a span is cancelled unless the style is character level.
					if (!m_isCharacterStyle)
					{
						action = ApplyStyleAction.Cancel;
						return;
					}
				}
				else if (action == ApplyStyleAction.RemoveElement && m_removeElementsWithoutAttributesOnly && XmlNodeHelper.NodeHasAttributes(node))
				{
					action = ApplyStyleAction.Cancel;
				}
			}

			public void OnValidate(ref bool validate)
			{
			}

			public void StyleApplied(XmlNode node, ApplyStyleAction action)
			{
				// Only created or replaced inline-level nodes are recorded for merging.
				if (action == ApplyStyleAction.CreateAttribute || action == ApplyStyleAction.CreateElementInside || action == ApplyStyleAction.CreateElementOutside || action == ApplyStyleAction.ReplaceElement)
				{
					C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(node.Name);
					if (element != null && element.IsInlineLevelElement())
						m_appliedNodes.Add(node);
				}
				m_isChanged = true;
			}

			public void AfterApplying()
			{
				// Neighbouring character wrappers with the same name, such as two adjacent span
				// elements, are merged.
				if (m_isCharacterStyle)
					XmlNodeHelper.MergeNeighbourNodesWithSameName(m_appliedNodes, true);
			}

			private bool IsSuitableElement(XmlNode node)
			{
				C1.Win.NormeRel.Internal.XHTMLSchema.Element element = m_editor.XMLValidator.GetSchemaElement(node.Name);
				if (element == null)
					return false;
				// For inline styles, span is the only inline element that may carry them.
				if (m_isInlineStyle && element.IsInlineLevelElement() && node.Name != "span")
					return false;
				// The element's kind must match one of the bits in the style type.
				return (element.IsParagraphElement() && (((int)m_styleType) & ((int)C1StyleType.Paragraph)) > 0)
					|| (element.IsInlineLevelElement() && (((int)m_styleType) & ((int)C1StyleType.Character)) > 0)
					|| (element.IsListElement() && (((int)m_styleType) & ((int)C1StyleType.List)) > 0)
					|| (element.IsTableElement() && (((int)m_styleType) & ((int)C1StyleType.Table)) > 0);
			}
		}

		internal class CheckInlineStyleBehaviour : ICheckForStyleBehaviour
		{
			private string m_name;
			private string m_value;
			private C1StyleType m_styleType;
			private C1.Win.NormeRel.Internal.XmlValidator m_validator;

			public string Value
			{
				get { return m_value; }
			}

			public CheckInlineStyleBehaviour(string name, C1StyleType styleType, C1.Win.NormeRel.Internal.XmlValidator xmlValidator)
			{
				m_value = null;
				m_name = name;
				m_styleType = styleType;
				m_validator = xmlValidator;
			}

			public void BeforeCheck()
			{
			}

			/// <summary>
			/// Only elements of the requested style type count. The first value found becomes the
			/// reference, and later elements match only with the same value, ignoring case.
			/// </summary>
			public bool CheckForStyle(XmlNode node)
			{
				if (!(node is XmlElement))
					return false;
				if (!m_validator.IsTagOfStyleType(node.Name, m_styleType))
					return false;
				InlineStyleSupport style = new InlineStyleSupport((node as XmlElement).GetAttribute("style"));
				if (style.HasAttribute(m_name))
				{
					string value = style.GetAttribute(m_name);
					if (m_value == null)
					{
						m_value = value;
						return true;
					}
					return string.Compare(m_value, value, true) == 0;
				}
				return false;
			}

			public void AfterCheck(bool isApplied)
			{
			}
		}

		internal class FindTagCheckBehaviour : ICheckForStyleBehaviour
		{
			private List<XmlNode> m_foundNodes;
			private List<string> m_tagNames;

			public FindTagCheckBehaviour(XHTMLTagIndexes tag)
			{
				// The tag names come from Common.Tags split on '|'.
				m_tagNames = new List<string>(Common.Tags.GetTag(tag).Split(new char[] { '|' }));
				m_foundNodes = new List<XmlNode>();
			}

			public XmlNode FoundNode
			{
				get
				{
					if (m_foundNodes.Count <= 0)
						return null;
					return m_foundNodes[0];
				}
			}

			public void BeforeCheck()
			{
			}

			/// <summary>
			/// Always returns false, so the check keeps visiting nodes and every match is
			/// collected.
			/// </summary>
			public bool CheckForStyle(XmlNode node)
			{
				if (m_tagNames.Contains(node.Name))
					m_foundNodes.Add(node);
				return false;
			}

			public void AfterCheck(bool isApplied)
			{
			}
		}

		internal class GetTagsCheckBehaviour : ICheckForStyleBehaviour
		{
			private List<XmlNode> m_nodes;
			private C1StyleType m_styleType;
			private C1.Win.NormeRel.Internal.XmlValidator m_validator;

			public GetTagsCheckBehaviour(C1StyleType styleType, C1.Win.NormeRel.Internal.XmlValidator xmlValidator)
			{
				m_styleType = styleType;
				m_validator = xmlValidator;
				m_nodes = new List<XmlNode>();
			}

			public List<XmlNode> Nodes
			{
				get { return m_nodes; }
			}

			public void BeforeCheck()
			{
			}

			public bool CheckForStyle(XmlNode node)
			{
				if (m_validator.IsTagOfStyleType(node.Name, m_styleType))
				{
					int count = m_nodes.Count;
					// A node is added only when it is neither an ancestor nor a descendant of the
					// last node added, so nested tags of the same type are not collected twice in
					// a row.
					if (count == 0 || (!XmlNodeHelper.AreNodesInParentChildRelationship(node, m_nodes[count - 1]) && !XmlNodeHelper.AreNodesInParentChildRelationship(m_nodes[count - 1], node)))
						m_nodes.Add(node);
				}
				return false;
			}

			public void AfterCheck(bool isApplied)
			{
			}
		}

		internal class CheckForStyleAppliedBehaviour : ICheckForStyleBehaviour
		{
			private string m_styleName;
			private bool m_isApplied;

			public CheckForStyleAppliedBehaviour(string styleName)
			{
				m_styleName = styleName;
			}

			public bool IsApplied
			{
				get { return m_isApplied; }
			}

			void ICheckForStyleBehaviour.BeforeCheck()
			{
			}

			/// <summary>
			/// Sets the flag when any visited element declares the property. Returning false keeps
			/// the walk going.
			/// </summary>
			bool ICheckForStyleBehaviour.CheckForStyle(XmlNode node)
			{
				if (node is XmlElement)
				{
					InlineStyleSupport style = new InlineStyleSupport((node as XmlElement).GetAttribute("style"));
					if (style.HasAttribute(m_styleName))
						m_isApplied = true;
				}
				return false;
			}

			void ICheckForStyleBehaviour.AfterCheck(bool isApplied)
			{
			}
		}

		internal class ApplyListBehaviour : IApplyStyleBehaviour
		{
			private List<XmlNode> m_appliedNodes;
			private XmlNode m_node;

			public XmlNode Node
			{
				get { return m_node; }
			}

			void IApplyStyleBehaviour.BeforeApplying()
			{
				m_appliedNodes = new List<XmlNode>();
				m_node = null;
			}

			void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
			{
			}

			void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
			{
				m_appliedNodes.Add(node);
			}

			void IApplyStyleBehaviour.OnValidate(ref bool validate)
			{
			}

			void IApplyStyleBehaviour.AfterApplying()
			{
				// Node is set only when exactly one node was created. It then descends through
				// single children to the innermost one, where ApplyList places the caret.
				if (m_appliedNodes.Count == 1)
				{
					m_node = m_appliedNodes[0];
					while (m_node.ChildNodes.Count == 1)
						m_node = m_node.FirstChild;
				}
				// Neighbouring lists with the same name are merged.
				XmlNodeHelper.MergeNeighbourNodesWithSameName(m_appliedNodes, false);
			}

			public ApplyListBehaviour()
			{
			}
		}

		internal class RemoveStyleBehaviour : IApplyStyleBehaviour
		{
			private bool m_willApplyLater;

			public RemoveStyleBehaviour(bool willApplyLater)
			{
				m_willApplyLater = willApplyLater;
			}

			void IApplyStyleBehaviour.BeforeApplying()
			{
			}

			void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
			{
			}

			void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
			{
			}

			void IApplyStyleBehaviour.OnValidate(ref bool validate)
			{
				// Validation is skipped when an application follows, so the structure is checked
				// after the final change.
				validate = !m_willApplyLater;
			}

			void IApplyStyleBehaviour.AfterApplying()
			{
			}
		}

		internal class ApplyBlockquoteTag : IApplyStyleBehaviour
		{
			public ApplyBlockquoteTag()
			{
			}

			void IApplyStyleBehaviour.BeforeApplying()
			{
			}

			void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
			{
				// A rename becomes a wrap, so paragraphs go inside blockquote rather than being
				// turned into it.
				if (action == ApplyStyleAction.ReplaceElement)
					action = ApplyStyleAction.CreateElementOutside;
			}

			void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
			{
			}

			void IApplyStyleBehaviour.OnValidate(ref bool validate)
			{
			}

			void IApplyStyleBehaviour.AfterApplying()
			{
			}
		}

		internal class RemoveBlockquoteTag : IApplyStyleBehaviour
		{
			private XmlNamespaceManager m_namespaceManager;
			private List<XmlNode> m_nodes = new List<XmlNode>();

			public List<XmlNode> Nodes
			{
				get { return m_nodes; }
			}

			private void InitializeNamespaceManager(XmlNode node)
			{
				if (m_namespaceManager == null && node != null)
				{
					// The manager is created once, from the first node's document, with the xhtml
					// prefix bound to the document element's namespace.
					m_namespaceManager = new XmlNamespaceManager(node.OwnerDocument.NameTable);
					m_namespaceManager.AddNamespace("xhtml", node.OwnerDocument.DocumentElement.NamespaceURI);
				}
			}

			void IApplyStyleBehaviour.BeforeApplying()
			{
			}

			void IApplyStyleBehaviour.StyleApplying(XmlNode node, ref ApplyStyleAction action)
			{
				if (node != null && action == ApplyStyleAction.RemoveElement)
				{
					InitializeNamespaceManager(node);
					// Each removal is cancelled during the walk. Only blockquotes not directly
					// inside another blockquote are collected.
					if (string.Equals(node.Name, "blockquote", StringComparison.OrdinalIgnoreCase) && !string.Equals(node.ParentNode.Name, "blockquote", StringComparison.OrdinalIgnoreCase))
						m_nodes.Add(node);
					action = ApplyStyleAction.Cancel;
				}
			}

			void IApplyStyleBehaviour.StyleApplied(XmlNode node, ApplyStyleAction action)
			{
			}

			void IApplyStyleBehaviour.OnValidate(ref bool validate)
			{
			}

			void IApplyStyleBehaviour.AfterApplying()
			{
				// A collected node that lies inside another collected node is skipped, and only
				// the outer collected blockquotes are removed.
				List<XmlNode> nestedNodes = new List<XmlNode>();
				for (int i = 0; i < Nodes.Count; i++)
				{
					for (int j = i + 1; j < Nodes.Count; j++)
					{
						if (XmlNodeHelper.AreNodesInParentChildRelationship(Nodes[i], Nodes[j]))
							nestedNodes.Add(Nodes[j]);
						else if (XmlNodeHelper.AreNodesInParentChildRelationship(Nodes[j], Nodes[i]))
							nestedNodes.Add(Nodes[i]);
					}
				}
				foreach (XmlNode node in Nodes)
				{
					if (!nestedNodes.Contains(node))
						XmlNodeHelper.RemoveNode(node, false);
				}
			}

			public RemoveBlockquoteTag()
			{
			}
		}

		/// <summary>
		/// Processes a run of sibling nodes, from firstNode to lastNode, with the given style.
		/// </summary>
		private delegate void ProcessAdjacentNodesDelegate<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) where T : class;

		/// <summary>
		/// Decides whether one node carries the style.
		/// </summary>
		private delegate bool StyleCheckingConditionDelegate<T>(XmlNode node, T style) where T : class;

		#endregion nested types
	}
}
