/*
 * Implements the editing side of Range over the editor's XHTML XmlDocument. It applies, removes
 * and tests tags, attributes and style properties, clears formatting, changes letter case, reads
 * or replaces the range as plain text or markup, and builds a Range from the HTML control's
 * selection. Styling funnels into ApplyStyle<T>, which asks FindBoundaryNodes for the common scope
 * and boundary nodes, hands sibling runs to a ProcessAdjacentNodesDelegate, and re-anchors
 * _startPosition and _endPosition through MarkupPosition. Testing funnels into CheckForStyle<T>,
 * which walks each traced node's ancestors. ApplyStyle, ClearFormatting, RemoveStyle and the text
 * setters begin a transaction only when none is open, so nested calls join the caller's.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel
{
    internal sealed partial class Range
    {
        private static readonly List<string> ParagraphXHTMLElements = new List<string>(new string[] { "address", "h1", "h2", "h3", "h4", "h5", "h6", "p" });
        private static readonly List<string> TableXHTMLElementsToRemove = new List<string>(new string[] { "col", "colgroup", "table", "tbody", "tfoot", "thead", "tr" });
        private static readonly List<string> TableXHTMLElementsToReplace = new List<string>(new string[] { "caption", "td", "th" });
        private static readonly List<string> ListXHTMLElementsToRemove = new List<string>(new string[] { "dl", "ol", "ul" });
        /// <summary>
        /// Marker that AppendCarriageReturn adds where a block, list item or table cell ends while
        /// GetTextFromRange builds text; the final Replace turns every marker into '\n'. XML text
        /// cannot contain this character, so markers never clash with real characters.
        /// </summary>
        private const char _tempCarriageReturn = '\0';

        /// <summary>
        /// Same as the two-argument overload, without restricting the style type of the elements
        /// that may supply the property.
        /// </summary>
        public string GetInlineStyle(string name)
        {
            return GetInlineStyle(name, C1StyleType.Any);
        }

        /// <summary>
        /// Reads one inline style property over the whole range. CheckInlineStyleBehaviour
        /// remembers the first value it meets on an element of the wanted type and accepts later
        /// elements only when their value matches case-insensitively. A range whose spans hold
        /// color:red and color:RED therefore yields "red", while mixed values or an uncovered part
        /// give an empty string.
        /// </summary>
        public string GetInlineStyle(string name, C1StyleType styleType)
        {
            CheckInlineStyleBehaviour checkInlineStyleBehaviour = new CheckInlineStyleBehaviour(name, styleType, _editor.XMLValidator);

            // A passing check with no recorded value still returns an empty string rather than
            // null.
            return (CheckForStyle(checkInlineStyleBehaviour)) ? checkInlineStyleBehaviour.Value ?? "" : "";
        }

        /// <summary>
        /// Main entry for styling commands, with three paths. Element plus attributes sets the
        /// attributes on matching elements. Attributes only merges style or block attributes.
        /// Element only wraps or converts content. Everything runs in one transaction. When this
        /// call opened it, a failure rolls it back, and in every case the exception is swallowed,
        /// so the caller sees no error.
        /// </summary>
        public void ApplyStyle(string element, IDictionary<string, string> attributes, C1StyleType styleType)
        {
            // An unpositioned range has no nodes to work on, so the call does nothing.
            if (!IsPositioned)
                return;

            // A range holding just an hr or br element has no content to style.
            if (IsHorizontalRuleSelected() || IsLineBreakSelected())
                return;

            // Any is resolved from the element's schema entry or, when there is no element, from
            // the first known property in a style attribute.
            if (styleType == C1StyleType.Any)
                styleType = GetStyleType(element, attributes);

            // Only Character counts as inline-level here; the bit test on the next line also
            // accepts any other type whose lowest bit is set.
            bool styleTypeIsInlineLevel = styleType == C1StyleType.Character;
            bool styleTypeIsInlineStyle = (((int)styleType & 1) > 0);
            // True only when the request contains a style attribute. Combined with the bit test,
            // it tells ApplyStyleBehaviour to refuse inline elements other than span.
            bool applyInlineStyle = attributes != null && attributes.ContainsKey("style");

            // removeElementsWithoutAttributesOnly is true here. During removals (unless the type
            // is still Any), an element that still carries attributes is therefore kept, because
            // StyleApplying cancels its RemoveElement.
            IApplyStyleBehaviour applyStyleBehaviour = new ApplyStyleBehaviour(_editor, styleType, applyInlineStyle && styleTypeIsInlineStyle, true);

            // A caret inside a word is widened to the whole word before an inline style is
            // applied: a caret in hel|lo makes the range cover hello.
            if (styleTypeIsInlineStyle && IsEmpty)
            {
                StartPosition.Move(MoveUnit.StartOfWord, false);
                EndPosition.Move(MoveUnit.EndOfWord, true);
            }

            // Normalize first so the node lists below start and end on content nodes. The
            // duplicate preserves the selection, because CanApply(attributes, nodes) moves this
            // range onto each node it tests.
            Normalize();
            Range selection = Duplicate();
            // The run of siblings under the deepest common ancestor of the two boundary nodes,
            // from the child holding the start to the child holding the end.
            List<XmlNode> childrenFromCommonParentNode = GetChildrenFromCommonParentNode(StartPosition.Node, EndPosition.Node);

            // Joining an open transaction lets a caller group this change with other edits. Only a
            // transaction begun here is committed or rolled back here.
            bool transactionExisted = _editor.HasOpenTransaction();
            if (!transactionExisted)
                _editor.BeginTransaction(Internal.StringResources.sTransactionApplyStyle);
            try
            {
                // Element plus attributes, typically a class for a given tag: the attributes go
                // onto existing elements of that name, and no new elements are created.
                if (attributes != null && attributes.Count > 0 && (!string.IsNullOrEmpty(element)))
                {
                    bool matchingTagExistsToStart = false;

                    // With one node in the run, an ancestor with that name (for example the p
                    // around the caret) is the target, provided it does not already carry all the
                    // attributes.
                    if (childrenFromCommonParentNode.Count == 1)
                    {
                        XmlNode parentWithName = XmlNodeHelper.GetParentWithName(childrenFromCommonParentNode[0], new List<string>(new string[] { element }));
                        if (parentWithName != null && CanApply(attributes, new List<XmlNode>(new XmlNode[] { parentWithName })))
                        {
                            ApplyAttributesToSingleNode(parentWithName, attributes, applyStyleBehaviour);
                            matchingTagExistsToStart = true;
                        }
                    }
                    // Otherwise every element of that name inside the run receives the attributes,
                    // skipping those that already have them.
                    if (!matchingTagExistsToStart)
                    {
                        List<XmlNode> childrenWithNames = XmlNodeHelper.GetChildrenWithNames(childrenFromCommonParentNode, new List<string>(new string[] { element }));
                        for (int i = 0; i < childrenWithNames.Count; i++)
                        {
                            if (CanApply(attributes, new List<XmlNode>(new XmlNode[] { childrenWithNames[i] })))
                                ApplyAttributesToSingleNode(childrenWithNames[i], attributes, applyStyleBehaviour);
                        }
                        // Nothing of that name is inside the run, so the search widens to the
                        // common parent of the run's ends. A match is used only if its extent
                        // overlaps the saved selection: it must end at or after the selection
                        // start and begin at or before the selection end.
                        if (childrenWithNames.Count == 0)
                        {
                            XmlNode parentNode = XmlNodeHelper.GetCommonParent(childrenFromCommonParentNode[0], childrenFromCommonParentNode[childrenFromCommonParentNode.Count - 1]);
                            childrenFromCommonParentNode.Clear();
                            childrenFromCommonParentNode.Add(parentNode);

                            childrenWithNames = XmlNodeHelper.GetChildrenWithNames(childrenFromCommonParentNode, new List<string>(new string[] { element }));
                            for (int i = 0; i < childrenWithNames.Count; i++)
                            {
                                if (CanApply(attributes, new List<XmlNode>(new XmlNode[] { childrenWithNames[i] })))
                                {
                                    C1TextRange range = _editor.CreateRange(childrenWithNames[i]);
                                    // The overlap test uses the saved selection, because CanApply
                                    // has just moved this range onto the candidate.
                                    if (range.End.IsEqualOrRightTo(selection.StartPosition) && range.Start.IsEqualOrLeftTo(selection.EndPosition))
                                        ApplyAttributesToSingleNode(childrenWithNames[i], attributes, applyStyleBehaviour);
                                }
                            }
                        }
                    }
                }
                else if (attributes != null && attributes.Count > 0)
                {
                    // Attributes only. A style request, or a style type with the low bit set,
                    // takes the generic path. CheckForStyle returning true means every part
                    // already carries the attributes, so nothing is done.
                    if (styleTypeIsInlineStyle || attributes.ContainsKey("style"))
                    {
                        // an attempt to apply one of the inline HTML style attributes
                        if (!CheckForStyle(attributes))
                        {
                            // Matching occurrences are removed first and then applied again
                            // through ApplyAttributesToAdjacentNodes, so the attributes end up on
                            // one wrapper instead of being stacked on nested elements. For a style
                            // type without the low bit, the second argument is true and whole
                            // partially covered blocks are included.
                            RemoveStyle(attributes);
                            ApplyStyle(attributes, !styleTypeIsInlineStyle, applyStyleBehaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(ApplyAttributesToAdjacentNodes));
                        }
                    }
                    else
                    {
                        // This is for various repeated styling of an existing selection
                        // The assumption is that each leaf node must be contained in the given style type
                        // Attributes are applied to each node
                        childrenFromCommonParentNode = XmlNodeHelper.GetLeaves(childrenFromCommonParentNode);
                        // Each leaf is raised to its nearest ancestor of the requested type, and
                        // the attributes are set on that ancestor. Several leaves in one block set
                        // the same values repeatedly, which SetAttribute turns into no change.
                        for (int i = 0; i < childrenFromCommonParentNode.Count; i++)
                        {
                            // GetParentNodeByType returns null for whitespace nodes and when no
                            // ancestor matches; such a leaf is skipped.
                            XmlNode node = GetParentNodeByType(childrenFromCommonParentNode[i], styleType);
                            if (node == null)
                                continue;
                            if (styleType == C1StyleType.Paragraph)
                            {
                                // li and td are declared as paragraph by schema,
                                // so, if we got li or td here, move its content into a new p
                                if (node.Name == "li" || node.Name == "td")
                                {
                                    XmlNode p = node.OwnerDocument.CreateElement("p", node.NamespaceURI);
                                    // Moving children from last to first with PrependChild keeps
                                    // their order. For children a, b, c the new p holds c, then b
                                    // c, then a b c.
                                    for (int j = node.ChildNodes.Count - 1; j >= 0; j--)
                                        p.PrependChild(node.ChildNodes[j]);
                                    // The p becomes the only child of the li or td, and the
                                    // attributes below go onto it.
                                    node.AppendChild(p);
                                    node = p;
                                }
                            }
                            // SetAttribute merges style declarations rather than overwriting the
                            // whole attribute; a non-element node gives a null cast, which
                            // SetAttribute ignores.
                            foreach (KeyValuePair<string, string> pair in attributes)
                            {
                                SetAttribute(node as XmlElement, pair.Key, pair.Value);
                            }
                            
                            // After the attributes are set, headings and pre are replaced by p
                            // through ReplaceNode, so block attributes applied this way leave an
                            // ordinary paragraph.
                            string _name = node.Name.ToLowerInvariant();
                            if (_name == "h1" || _name == "h2" || _name == "h3" || _name == "h4" || _name == "h5" || _name == "h6" || _name == "pre")
                            {
                                XmlNodeHelper.ReplaceNode(node, "p", true);
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(element))
                {
                    // Element only, and it is a paragraph element. Each leaf's paragraph ancestor
                    // is converted, or loose inline content is wrapped in a new paragraph.
                    if (_editor.IsParagraphElement(element))
                    {
                        // For Character the run itself is used; other types work per leaf so that
                        // each leaf's own paragraph is found.
                        if (!styleTypeIsInlineLevel)
                            childrenFromCommonParentNode = XmlNodeHelper.GetLeaves(childrenFromCommonParentNode);

                        // Names of paragraph elements and of elements allowing mixed content, as
                        // the editor reports them.
                        List<string> paragraphElementsWithMixedContext = _editor.GetParagraphElements();
                        List<string> elementsWithMixedContext = _editor.GetElementsWithMixedContent();

                        for (int i = 0; i < childrenFromCommonParentNode.Count; i++)
                        {
                            // A leaf already inside a paragraph element. The paragraph's class and
                            // style are dropped. The requested element is then applied over the
                            // paragraph's extent through C1TextRange.ApplyFormatting, unless
                            // IsTagApplied reports it is already there.
                            XmlNode parentWithName = XmlNodeHelper.GetParentWithName(childrenFromCommonParentNode[i], paragraphElementsWithMixedContext);
                            if (parentWithName != null)
                            {
                                // class and style are removed before the conversion, so the
                                // converted paragraph does not keep the old block formatting.
                                if (parentWithName.Attributes["class"] != null)
                                    parentWithName.Attributes.RemoveNamedItem("class");

                                if (parentWithName.Attributes["style"] != null)
                                    parentWithName.Attributes.RemoveNamedItem("style");

                                C1TextRange range = _editor.CreateRange(parentWithName);
                                if (!range.IsTagApplied(element))
                                    range.ApplyFormatting(element, (IDictionary<string, string>)null, (IApplyStyleBehaviour)null);
                            }
                            else
                            {
                                // A leaf with no paragraph ancestor that is inline and sits in an
                                // element allowing mixed content. The whole run of inline content
                                // around it is gathered into a new element of the requested name.
                                parentWithName = XmlNodeHelper.GetParentWithName(childrenFromCommonParentNode[i], elementsWithMixedContext);
                                if (parentWithName != null && IsInline(childrenFromCommonParentNode[i]))
                                {
                                    XmlNode firstChild = childrenFromCommonParentNode[i];

                                        
                                    XmlNode previousSibling;
                                    // Walks back from the leaf while the preceding node inside
                                    // parentWithName is inline, so the wrapper also takes inline
                                    // content before the selection. firstChild ends on the first
                                    // node of the run.
                                    while (IsInline(firstChild))
                                    {
                                        previousSibling = XmlNodeHelper.GetPreviousXmlNode(firstChild, parentWithName, false);
                                        if (!IsInline(previousSibling))
                                            break;
                                        firstChild = previousSibling;
                                    }
                                    
                                    // The new element uses the document element's namespace and
                                    // goes before the run. Inline nodes are then moved in until a
                                    // non-inline node or the end of the siblings is reached, since
                                    // IsInline(null) is false.
                                    XmlElement newElement = firstChild.OwnerDocument.CreateElement(element, firstChild.OwnerDocument.DocumentElement.NamespaceURI);
                                    firstChild.ParentNode.InsertBefore(newElement, firstChild);
                                    while (IsInline(firstChild))
                                    {
                                        XmlNode node = firstChild;
                                        firstChild = firstChild.NextSibling;
                                        newElement.AppendChild(node);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Other elements: existing occurrences inside the range are removed first,
                        // so applying does not nest the element inside itself. The element is then
                        // applied with the same behaviour.
                        RemoveStyle(element, applyStyleBehaviour);
                        ApplyStyle(element, null, applyStyleBehaviour);
                    }
                }

                // Only a transaction begun here is committed; a caller's transaction stays open.
                if (!transactionExisted)
                    _editor.CommitTransaction();
            }
            catch
            {
                // A transaction begun here is rolled back. The exception is not rethrown in either
                // case, unlike in ClearFormatting.
                if (!transactionExisted)
                    _editor.RollbackTransaction();
            }
        }

        /// <summary>
        /// Removes formatting in two stages. First, every tag in Internal.Common.RemovingInlineTags
        /// and all class and style attributes are stripped from the selected content. Block
        /// formatting is then cleared as well when the selection spans blocks, covers exactly one
        /// block, or the first stage found nothing to remove. A transaction begun here is rolled
        /// back on failure, and the exception is rethrown.
        /// </summary>
        public void ClearFormatting()
        {
            if (!IsPositioned)
                return;

            if (IsHorizontalRuleSelected() || IsLineBreakSelected())
                return;

            bool transactionExisted = _editor.HasOpenTransaction();
            try
            {
                if (!transactionExisted)
                    _editor.BeginTransaction(Internal.StringResources.sTransactionRemoveFormatting);

                Normalize();

                // Different block parents at the two ends mean the selection crosses blocks, so
                // block formatting is cleared too.
                bool clearBlockFormatting = false;
                XmlNode startBlock = GetBlockParent(StartPosition.Node);
                XmlNode endBlock = GetBlockParent(EndPosition.Node);
                if (startBlock != endBlock)
                {
                    clearBlockFormatting = true;
                }
                else
                {
                    // Within one block, block formatting is cleared only when the selection covers
                    // exactly that block's text from start to end.
                    Range blockRange = Duplicate();
                    XmlNode block = GetBlockParent(CurrentScope);
                    blockRange.MoveToNode(block);
                    if (StartPosition.EqualsByTextPosition(blockRange.StartPosition) && EndPosition.EqualsByTextPosition(blockRange.EndPosition))
                        clearBlockFormatting = true;
                }

                // StyleApplying returns at once for C1StyleType.Any, so every match is removed,
                // including elements that carry attributes. IsChanged then tells whether any
                // removal happened.
                ApplyStyleBehaviour behaviour = new ApplyStyleBehaviour(_editor, C1StyleType.Any, false, false);
                foreach (string tag in Internal.Common.RemovingInlineTags)
                    RemoveStyle(tag, behaviour);

                // A null value makes RemoveAttribute drop the attribute whatever its value.
                IDictionary<string, string> classAttribute = new Dictionary<string, string>();
                classAttribute.Add("class", null);
                IDictionary<string, string> styleAttribute = new Dictionary<string, string>();
                styleAttribute.Add("style", null);
                RemoveStyle(classAttribute, behaviour);
                RemoveStyle(styleAttribute, behaviour);

                // Nothing inline was removed, so the command moves on to block formatting.
                // Repeating the command on already cleared text therefore resets its blocks.
                if (!behaviour.IsChanged)
                    clearBlockFormatting = true;

                if (clearBlockFormatting)
                {
                    // The true argument makes ApplyStyle<T> extend the removal to whole partially
                    // included blocks, so class and style are also stripped from the block
                    // elements themselves.
                    RemoveStyle(classAttribute, true, behaviour);
                    RemoveStyle(styleAttribute, true, behaviour);

                    // isWholeBlock decides whether blockquote and list wrappers are removed. It
                    // starts true when the scope is itself a block. For text, inline, paragraph or
                    // li scopes, the trimmed range text is compared with the trimmed text of the
                    // scope, or of its nearest ancestor that is neither text nor inline. Selecting
                    // Hello in <p>Hello</p> therefore counts as the whole block. An exception
                    // during the comparison leaves the flag false.
                    bool isWholeBlock = CurrentScope != null && _editor.IsBlockElement(CurrentScope.Name);
                    if (!isWholeBlock && CurrentScope != null)
                    {
                        if (XmlNodeHelper.IsTextNode(CurrentScope) || _editor.IsInlineElement(CurrentScope.Name) || _editor.IsParagraphElement(CurrentScope.Name)
                            || string.Equals(CurrentScope.Name, "li", StringComparison.OrdinalIgnoreCase))
                        {
                            try
                            {
                                string text = Text ?? string.Empty;
                                XmlNode node = CurrentScope;
                                while (node != null && (XmlNodeHelper.IsTextNode(node) || _editor.IsInlineElement(node.Name)))
                                    node = node.ParentNode;

                                Range enclosingRange = new Range(_editor);
                                enclosingRange.MoveToNode(node);
                                string enclosingText = enclosingRange.Text ?? string.Empty;
                                isWholeBlock = string.Equals(text.Trim(), enclosingText.Trim());
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Only a whole block loses its blockquote and list wrappers; a partial
                    // selection keeps them. In both cases the affected blocks then become p.
                    if (isWholeBlock)
                    {
                        RemoveStyle("blockquote");
                        RemoveStyle("ol");
                        RemoveStyle("ul");
                    }
                    ApplyStyle("p");
                }

                if (!transactionExisted)
                    _editor.CommitTransaction();
            }
            catch
            {
                // Unlike in ApplyStyle, the failure is rethrown after a transaction begun here is
                // rolled back.
                if (!transactionExisted)
                    _editor.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// True for text, inline elements and object tags. Null is never inline, which ends the
        /// run-gathering loops in ApplyStyle.
        /// </summary>
        private bool IsInline(XmlNode node)
        {
            if (node == null)
                return false;

            return (XmlNodeHelper.IsTextNode(node) ||
                    _editor.IsInlineElement(node.Name) ||
                    XmlNodeHelper.IsObjectTag(node.Name)
                );
        }

        /// <summary>
        /// Returns the node itself or its nearest ancestor whose tag the validator classes under
        /// styleType. The loop stops at a node without a parent, so the document node is never
        /// tested. Whitespace nodes and nodes with no matching ancestor give null.
        /// </summary>
        private XmlNode GetParentNodeByType(XmlNode node, C1StyleType styleType)
        {
            if (node.NodeType == XmlNodeType.Whitespace)
                return null;

            while (node.ParentNode != null)
            {
                if (_editor.XMLValidator.IsTagOfStyleType(node.Name, (StyleType)styleType))
                    return node;
                node = node.ParentNode;
            }
            return null;
        }

        /// <summary>
        /// With an element name, the schema decides. Otherwise the first property in a style
        /// attribute that the schema knows sets the type, using the first entry of its Types.
        /// Attributes without a known style property give Any.
        /// </summary>
        private C1StyleType GetStyleType(string element, IDictionary<string, string> attributes)
        {
            if (!string.IsNullOrEmpty(element))
                return GetStyleTypeByTagName(element);
            else
            {
                foreach (KeyValuePair<string, string> pair in attributes)
                {
                    if (pair.Key == "style")
                    {
                        InlineStyleSupport inlineStyle = new InlineStyleSupport(pair.Value);

                        foreach (string styleName in inlineStyle.Attributes)
                        {
                            C1.Win.Xhtml.XHTMLSchema.StyleAttribute styleAttribute = _editor.XMLValidator.GetStyleAttribute(styleName);
                            if (styleAttribute != null)
                            {
                                // Only the first known property decides, and only through its
                                // first listed type.
                                return (C1StyleType)styleAttribute.Types[0];
                            }
                        }
                    }
                }
                return C1StyleType.Any;
            }
        }

        /// <summary>
        /// The checks run in this order, so an element the schema marks inline-level counts as
        /// Character even if another test would also match. Unknown names, and elements in none of
        /// the groups, give Any.
        /// </summary>
        private C1StyleType GetStyleTypeByTagName(string name)
        {
            C1.Win.Xhtml.XHTMLSchema.Element element = _editor.XMLValidator.GetSchemaElement(name);

            if (element == null)
                return C1StyleType.Any;
            if (element.IsInlineLevelElement())
                return C1StyleType.Character;
            else if (element.IsListElement())
                return C1StyleType.List;
            else if (element.IsTableElement())
                return C1StyleType.Table;
            else if (element.IsParagraphElement() || element.IsBlockContainerElement())
                return C1StyleType.Paragraph;
            else
                return C1StyleType.Any;
        }

        // Returns all nodes that has common parent ranging from one to another
        private static List<XmlNode> GetChildrenFromCommonParentNode(XmlNode node1, XmlNode node2)
        {
            List<XmlNode> childrenNodes = new List<XmlNode>();

            // A single node, for example both ends in one text node, is returned alone.
            if (node1 == node2)
            {
                childrenNodes.Add(node1);
                return childrenNodes;
            }

            // The easiest way here is to convert all the nodes into List<XmlNode>
            List<XmlNode> xmlNodes1 = new List<XmlNode>(XmlNodeHelper.GetParents(node1));
            // The index arithmetic treats each list as running from the outermost ancestor down to
            // the node itself, so scanning node1's list from its end finds the deepest ancestor
            // both share.
            List<XmlNode> xmlNodes2 = new List<XmlNode>(XmlNodeHelper.GetParents(node2));
            XmlNode commonParentNode = null;
            for (int i = xmlNodes1.Count - 1; i >= 0; i--)
            {
                if (xmlNodes2.Contains(xmlNodes1[i])) // found a match, build child nodes from there
                {
                    // Example: the start is in text inside <b>, the end is in text inside <i>, and
                    // both are children of one <p>. The common parent is the p, the first child is
                    // the b and the last child is the i.
                    commonParentNode = xmlNodes1[i];

                    // Find the first child node within common parent that has a node from selection
                    XmlNode firstChildNode = (i < xmlNodes1.Count - 1) ? xmlNodes1[i + 1] : commonParentNode.FirstChild;

                    // Find the last child node within common parent that has a node from selection
                    int nextXmlNode2Index = xmlNodes2.IndexOf(xmlNodes1[i]) + 1;
                    // When one end is itself the common parent, the run extends on that side to
                    // the parent's first or last child.
                    XmlNode lastChildNode = (nextXmlNode2Index < xmlNodes2.Count) ? xmlNodes2[nextXmlNode2Index] : commonParentNode.LastChild;

                    bool fillChildren = false;
                    // Collects children from firstChildNode through lastChildNode inclusive; if
                    // the first one is never met, the list stays empty.
                    foreach (XmlNode child in commonParentNode.ChildNodes)
                    {
                        if (child == firstChildNode) fillChildren = true;

                        if (fillChildren)
                            childrenNodes.Add(child);

                        if (child == lastChildNode)
                            break;
                    }
                    break;
                }
            }
            return childrenNodes;
        }

        /// <summary>
        /// Climbs from text and inline elements to the first other ancestor, stopping at an inline
        /// node that has no parent.
        /// </summary>
        private XmlNode GetBlockParent(XmlNode node)
        {
            XmlNode parent = node;
            while (XmlNodeHelper.IsTextNode(parent) || (_editor.IsInlineElement(parent.Name) && parent.ParentNode != null))
                parent = parent.ParentNode;
            return parent;
        }

        #region Change regisrer

        /// <summary>
        /// Changes register in this range.
        /// </summary>
        ///		<param name="casing">The desired case transformation.</param>
		public void ChangeCase(Internal.CharCasing casing)
        {
            // Uses the application's current culture for the case mappings.
            ChangeCase(casing, System.Windows.Forms.Application.CurrentCulture);
        }

        /// <summary>
		/// Changes register in this range.
		/// </summary>
		///		<param name="casing">The desired case transformation.</param>
		public void ChangeCase(Internal.CharCasing casing, CultureInfo culture)
        {
            // Walks nodes in document order from the start node to the end node. Only the first
            // node is cut at the start offset and only the end node at the end offset; nodes
            // between them change entirely.
            XmlNode node = StartPosition.Node;
            XmlNode rightNode = EndPosition.Node;
            // int.MaxValue means no end limit until the end node is reached.
            int startIndex = StartPosition.Offset, endIndex = int.MaxValue;

            while (true)
            {
                if (node == null)
                    break;

                // Reset for every node, so each text node begins in the capitalising state.
                bool upper = true;

                if (node == rightNode)
                    endIndex = EndPosition.Offset;

                // Elements have no Value, and empty text is skipped. The node's text is rebuilt
                // and written back in one assignment.
                if (!string.IsNullOrEmpty(node.Value))
                {
                    string text = node.Value;
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < text.Length; i++)
                    {
                        // The end offset is exclusive. With start offset 2 and end offset 4 on
                        // "abcdef", the indices 2 and 3 ("cd") are changed.
                        if (i < startIndex || i >= endIndex)
                            sb.Append(text[i]);
                        else
                            sb.Append(ChangeCase(text[i], casing, ref upper, culture));
                    }
                    node.Value = sb.ToString();
                }
                if (node == rightNode)
                    break;

                // Later nodes are taken whole: a startIndex of -1 lets every index pass the lower
                // bound.
                node = XmlNodeHelper.GetNextXmlNode(node, rightNode, true);
                startIndex = -1;
            }
        }

        /// <summary>
        /// Maps one character. For SentenceCase and CapitalizeWords the ref flag carries state
        /// between characters: whether the next letter should be capitalised.
        /// </summary>
        private char ChangeCase(char ch, Internal.CharCasing casing, ref bool upper, CultureInfo culture)
        {
            char result;
            switch (casing)
            {
                case Internal.CharCasing.LowerCase:
                    return char.ToLower(ch, culture);
                case Internal.CharCasing.UpperCase:
                    return char.ToUpper(ch, culture);
                // A letter or digit turns capitalisation off until the next '.', '!' or '?'. Other
                // characters, such as spaces, leave the flag alone. Example: 'HI. yo' becomes 'Hi.
                // Yo'.
                case Internal.CharCasing.SentenceCase:
                    result = upper ? char.ToUpper(ch, culture) : char.ToLower(ch, culture);
                    if (result == '.' || result == '!' || result == '?')
                        upper = true;
                    else if (char.IsLetterOrDigit(result))
                        upper = false;
                    return result;
                // Capitalises only after whitespace: 'a-b c' becomes 'A-b C'.
                case Internal.CharCasing.CapitalizeWords:
                    result = upper ? char.ToUpper(ch, culture) : char.ToLower(ch, culture);
                    upper = char.IsWhiteSpace(result);
                    return result;
                // Lower-case letters go up and everything else goes down, so 'aB' becomes 'Ab'.
                // Non-letters are unaffected by either mapping.
                case Internal.CharCasing.ToggleCase:
                    if (!char.IsLower(ch))
                        return char.ToLower(ch, culture);
                    return char.ToUpper(ch, culture);
                default:
                    return ch;
            }
        }

        #endregion Change regisrer

        /// <summary>
        /// Tells whether applying the class styleClassName, optionally on elements named tag, would
        /// change anything, following the same branches as ApplyStyle. It works on a normalized
        /// duplicate, because the inner CanApply calls move the range they run on; this range stays
        /// where it is. Unpositioned ranges, or ranges holding only an hr or br, give false.
        /// </summary>
        internal bool CanApply(string tag, string styleClassName)
        {
            if (IsHorizontalRuleSelected() || IsLineBreakSelected())
                return false;

            if (IsPositioned)
            {
                Range range = Duplicate();

                IDictionary<string, string> attributes = new Dictionary<string, string>();
                attributes.Add("class", styleClassName);

                range.Normalize();
                // The run of siblings under the common parent, as in ApplyStyle.
                List<XmlNode> childrenFromCommonParentNode = GetChildrenFromCommonParentNode(range.StartPosition.Node, range.EndPosition.Node);

                if (!string.IsNullOrEmpty(styleClassName) && (!string.IsNullOrEmpty(tag)))
                {

                    // As in ApplyStyle: with one node in the run, an ancestor named tag that lacks
                    // the class means the class can be applied.
                    if (childrenFromCommonParentNode.Count == 1)
                    {
                        XmlNode parentWithName = XmlNodeHelper.GetParentWithName(childrenFromCommonParentNode[0], new List<string>(new string[] { tag }));
                        if (parentWithName != null && range.CanApply(attributes, new List<XmlNode>(new XmlNode[] { parentWithName })))
                            return true;
                    }

                    // Any element named tag inside the run that lacks the class makes the command
                    // applicable.
                    List<XmlNode> childrenWithNames = XmlNodeHelper.GetChildrenWithNames(childrenFromCommonParentNode, new List<string>(new string[] { tag }));

                    if (range.CanApply(attributes, childrenWithNames))
                        return true;

                    // The search widens to the common parent only when the run holds no such
                    // element. If elements were found but all had the class, the method falls
                    // through to false.
                    if (childrenWithNames.Count == 0)
                    {
                        XmlNode parentNode = XmlNodeHelper.GetCommonParent(childrenFromCommonParentNode[0], childrenFromCommonParentNode[childrenFromCommonParentNode.Count - 1]);
                        childrenFromCommonParentNode.Clear();
                        childrenFromCommonParentNode.Add(parentNode);

                        childrenWithNames = XmlNodeHelper.GetChildrenWithNames(childrenFromCommonParentNode, new List<string>(new string[] { tag }));
                        return range.CanApply(attributes, childrenWithNames);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(styleClassName))
                    {
                        // Class without tag: an empty range checks its scope's ancestors;
                        // otherwise each leaf of the run is tested, and one leaf without the class
                        // is enough.
                        if (IsEmpty)
                            return !range.CheckForStyle(attributes);
                        else
                            return range.CanApply(attributes, XmlNodeHelper.GetLeaves(childrenFromCommonParentNode));
                    }
                    else if (!string.IsNullOrEmpty(tag))
                    {
                        // Tag without class, for paragraph tags only, tested node by node over the
                        // run. A node whose paragraph ancestor lacks the tag or has a class gives
                        // true. The first node with no paragraph ancestor ends the test, returning
                        // whether it sits in an element allowing mixed content. Non-paragraph tags
                        // give false.
                        if (_editor.IsParagraphElement(tag))
                        {
                            List<string> paragraphElementsWithMixedContext = _editor.GetParagraphElements();
                            List<string> elementsWithMixedContext = _editor.GetElementsWithMixedContent();

                            for (int i = 0; i < childrenFromCommonParentNode.Count; i++)
                            {
                                XmlNode parentWithName = XmlNodeHelper.GetParentWithName(childrenFromCommonParentNode[i], paragraphElementsWithMixedContext);
                                if (parentWithName != null)
                                {
                                    range.MoveToNode(parentWithName);
                                    if (!range.CheckForStyle(tag) || (parentWithName.Attributes["class"] != null))
                                        return true;
                                }
                                else
                                {
                                    parentWithName = XmlNodeHelper.GetParentWithName(childrenFromCommonParentNode[i], elementsWithMixedContext);
                                    return (parentWithName != null);
                                }
                            }

                        }
                    }
                }
            }
            return false;
        }

        #region Style managing.

        #region Private methods

        /// <summary>
        /// Moves this range onto each node in turn and returns true at the first node that does not
        /// already carry all the attributes. An empty list gives false, and the range is left on
        /// the last node tested.
        /// </summary>
        private bool CanApply(IDictionary<string, string> attributes, List<XmlNode> nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                MoveToNode(nodes[i]);
                if (!CheckForStyle(attributes))
                    return true;
            }
            return false;
        }

        #endregion Private methods

        #region Internal methods

        /// <summary>
        /// Exactly one node lies between the pointers when the start's right neighbour is the end's
        /// left neighbour; its name is compared case-insensitively.
        /// </summary>
        internal bool IsHorizontalRuleSelected()
        {
            return StartPosition.RightNode != null && StartPosition.RightNode == EndPosition.LeftNode && string.Compare(StartPosition.RightNode.Name, "hr", true) == 0;
        }

        internal bool IsLineBreakSelected()
        {
            return StartPosition.RightNode != null && StartPosition.RightNode == EndPosition.LeftNode && string.Compare(StartPosition.RightNode.Name, "br", true) == 0;
        }

        #endregion Internal methods

        #region Public methods

        /// <summary>
        /// Applies an element with the style type derived from its schema entry.
        /// </summary>
        public void ApplyStyle(string element)
        {
            ApplyStyle(element, null, C1StyleType.Any);
        }

        /// <summary>
        /// Sets a single attribute, for example ("class", "note"), without an element.
        /// </summary>
        public void ApplyStyle(string name, string value)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add(name, value);
            ApplyStyle(null, attributes, C1StyleType.Any);
        }

        public void ApplyInlineStyle(string name, string value)
        {
            ApplyInlineStyle(name, value, C1StyleType.Any);
        }

        /// <summary>
        /// Builds a one-property style string: ("color", "red") becomes style "color:red".
        /// </summary>
        public void ApplyInlineStyle(string name, string value, C1StyleType type)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("style", name + ":" + value);
            ApplyStyle(null, attributes, type);
        }

        /// <summary>
        /// Applies an element and then attributes through ApplyStyle&lt;T&gt; with a behaviour
        /// supplied by the caller. Elements listed in EmptyXHTMLElements are skipped. Unlike the
        /// overload taking a style type, this one lets exceptions through after the finally block
        /// rolls back a transaction begun here.
        /// </summary>
        public void ApplyStyle(string element, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            bool transactionSucceeded = false;
            // transactionSucceeded is set only after both steps finish, so any exception leaves it
            // false and the finally block rolls back.
            bool transactionExisted = _editor.HasOpenTransaction();
            try
            {
                if (!transactionExisted)
                    _editor.BeginTransaction(Internal.StringResources.sTransactionApplyStyle);

                // Inline elements are applied to the selected part only; other elements extend to
                // partially included blocks and use the generic wrapping logic.
                if (!string.IsNullOrEmpty(element) && !_editor.EmptyXHTMLElements.Contains(element))
                {
                    // Check for inline level elements
                    if (_editor.IsInlineElement(element))
                        ApplyStyle(element, false, behaviour, new ProcessAdjacentNodesDelegate<string>(ApplyInlineElementToAdjacentNodes<string>));
                    else
                        ApplyStyle(element, true, behaviour, new ProcessAdjacentNodesDelegate<string>(ApplyGenericElementToAdjacentNodes<string>));
                }

                // Attributes are applied in a separate pass over the same range, after the
                // element.
                if (attributes != null && attributes.Count > 0)
                    ApplyAttributes(attributes, behaviour);

                transactionSucceeded = true;
            }
            finally
            {
                if (!transactionExisted)
                {
                    if (transactionSucceeded)
                        _editor.CommitTransaction();
                    else
                        _editor.RollbackTransaction();
                }
            }
        }

        /// <summary>
        /// True when every part of the range lies inside an element with this name
        /// (case-insensitive), or, for an empty range, when the scope has such an ancestor.
        /// </summary>
        public bool CheckForStyle(string elementName)
        {
            return CheckForStyle(elementName, new StyleCheckingConditionDelegate<string>(IsNodeASpecificElement), null);
        }

        /// <summary>
        /// True when the range is covered by elements carrying all the given attributes. For style,
        /// one matching property per element is enough, as HasAttribute decides.
        /// </summary>
        public bool CheckForStyle(IDictionary<string, string> attributes)
        {
            return CheckForStyle(attributes, new StyleCheckingConditionDelegate<IDictionary<string, string>>(IsNodeAnElementHasSpecificAttributes), null);
        }

        public bool CheckForStyle(ICheckForStyleBehaviour behaviour)
        {
            return CheckForStyle(behaviour, true);
        }

        /// <summary>
        /// Type.Missing serves as a non-null style object with no condition delegate, so
        /// CheckNodeForStyle always asks the behaviour. Because it is not a string, the block-tag
        /// stop rules never apply.
        /// </summary>
        public bool CheckForStyle(ICheckForStyleBehaviour behaviour, bool optimize)
        {
            return CheckForStyle<object>(Type.Missing, null, behaviour, optimize);
        }

        public bool CheckForInlineStyle(string name)
        {
            return CheckForInlineStyle(name, null);
        }

        /// <summary>
        /// A null value produces "name:". When InlineStyleSupport parses that as an empty value,
        /// HasAttribute accepts any value of the property.
        /// </summary>
        public bool CheckForInlineStyle(string name, string value)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("style", name + ":" + value);
            return CheckForStyle(attributes);
        }

        public void RemoveStyle(string elementName)
        {
            RemoveStyle(elementName, null);
        }

        /// <summary>
        /// Elements that are not inline are removed from whole partially included blocks; inline
        /// elements only from the selected part.
        /// </summary>
        public void RemoveStyle(string elementName, IApplyStyleBehaviour behaviour)
        {
            RemoveStyle(elementName, !_editor.IsInlineElement(elementName), behaviour);
        }

        public void RemoveStyle(IDictionary<string, string> attributes)
        {
            RemoveStyle(attributes, null);
        }

        /// <summary>
        /// Decides whether removal extends to whole blocks. The flag becomes true as soon as one
        /// known property in a style value has no type with the low bit set. Requests without a
        /// style attribute never extend.
        /// </summary>
        public void RemoveStyle(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            bool hasInlineLevelStylesOnly = false;
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                if (pair.Key == "style")
                {
                    InlineStyleSupport inlineStyle = new InlineStyleSupport(pair.Value);

                    foreach (string styleName in inlineStyle.Attributes)
                    {
                        C1.Win.Xhtml.XHTMLSchema.StyleAttribute styleAttribute = _editor.XMLValidator.GetStyleAttribute(styleName);
                        if (styleAttribute != null)
                        {
                            bool styleTypeIsInlineStyle = false;
                            foreach (StyleType styleType in styleAttribute.Types)
                            {
                                if (((int)styleType & 1) > 0)
                                {
                                    styleTypeIsInlineStyle = true;
                                    break;
                                }
                            }
                            if (!styleTypeIsInlineStyle)
                            {
                                hasInlineLevelStylesOnly = true;
                                break;
                            }
                        }
                    }
                }
            }
            RemoveStyle(attributes, hasInlineLevelStylesOnly, behaviour);
        }

        public void RemoveInlineStyle(string name)
        {
            RemoveInlineStyle(name, null);
        }

        /// <summary>
        /// Removes one inline style property. If the "name:" produced by a null value parses to an
        /// empty value, RemoveAttribute drops the property whatever its value.
        /// </summary>
        public void RemoveInlineStyle(string name, string value)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("style", name + ":" + value);
            RemoveStyle(attributes);
        }

        /// <summary>
        /// Shrinks the range so its text has no leading or trailing whitespace. Each step moves a
        /// copy of the pointer one character and copies it into the range. A loop stops when the
        /// pointer would cross the other end. Example: ' ab ' becomes 'ab'.
        /// </summary>
        public void Trim()
        {
            string txt = Text;
            C1TextPointer pointer = new C1TextPointer(_editor, _startPosition);

            for (; txt.TrimStart() != txt; txt = Text)
            {
                pointer.Move(MoveUnit.Character, 1);
                if (pointer > EndPosition)
                    break;
                StartPosition.MoveTo(pointer);
                // Stops when a step did not change the text, so moving across markup cannot loop
                // forever.
                if (txt == Text)
                    break;
            }

            pointer.MoveTo(EndPosition);
            // Trailing whitespace is trimmed only while the text does not end with a newline, so a
            // line break produced by a block end stays in the range.
            for (; txt.TrimEnd() != txt && !txt.EndsWith("\n"); txt = Text)
            {
                pointer.Move(MoveUnit.Character, -1);
                if (StartPosition > pointer)
                    break;
                EndPosition.MoveTo(pointer);
                if (txt == Text)
                    break;
            }
        }

        /// <summary>
        /// Lists elements of the given style type in the range, dropping nested ones. With
        /// includePartialNodes false, a boundary element that begins before the start or ends after
        /// the end is excluded by pulling the range inward past it.
        /// </summary>
        public List<XmlNode> GetTags(C1StyleType type, bool includePartialNodes)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            C1.Win.Xhtml.XmlValidator xmlValidator = _editor.XMLValidator;
            Range range = this;

            if (!includePartialNodes)
            {
                C1TextPointer start = StartPosition;
                XmlNode startNode = StartPosition.Node;

                for (; startNode != null; startNode = startNode.ParentNode)
                {
                    if (xmlValidator.IsTagOfStyleType(startNode.Name, (StyleType)type))
                        break;
                }
                // The nearest start ancestor of the type begins before the range when a pointer
                // placed just before it, normalized rightward, is still left of StartPosition. The
                // start then moves to just after that element.
                if (startNode != null)
                {
                    XmlNode leftNode = startNode.PreviousSibling ?? startNode.ParentNode;
                    XmlNode rightNode = startNode;
                    C1TextPointer leftPointer = new C1TextPointer(_editor, startNode.ParentNode, 0, leftNode, rightNode);
                    leftPointer.NormalizeToRight(true);
                    if (leftPointer.IsLeftTo(StartPosition))
                        start = new C1TextPointer(_editor, startNode.ParentNode, 0, startNode, startNode.NextSibling ?? startNode.ParentNode);
                }

                C1TextPointer end = EndPosition;
                XmlNode endNode = EndPosition.Node;
                for (; endNode != null; endNode = endNode.ParentNode)
                {
                    if (xmlValidator.IsTagOfStyleType(endNode.Name, (StyleType)type))
                        break;
                }
                // Mirror of the start case: an element that continues past EndPosition moves the
                // end to just before it.
                if (endNode != null)
                {
                    XmlNode leftNode = endNode;
                    XmlNode rightNode = endNode.NextSibling ?? endNode.ParentNode;
                    C1TextPointer rightPointer = new C1TextPointer(_editor, endNode.ParentNode, 0, leftNode, rightNode);
                    rightPointer.NormalizeToLeft(true);
                    if (rightPointer.IsRightTo(EndPosition))
                        end = new C1TextPointer(_editor, endNode.ParentNode, 0, endNode.PreviousSibling ?? endNode.ParentNode, endNode);
                }
                // When the adjusted start is not left of the adjusted end, nothing complete
                // remains and the list stays empty.
                if (start.IsLeftTo(end))
                {
                    range = new Range(_editor, start, end);
                }
                else
					range = null;
            }

            if (range != null)
            {
                GetTagsCheckBehaviour behaviour = new GetTagsCheckBehaviour(type, xmlValidator);
                // optimize is false, so every node is visited even where the range has uncovered
                // gaps; the boolean result is ignored.
                range.CheckForStyle(behaviour, false);
                nodes.AddRange(behaviour.Nodes);
            }
            return nodes;
        }
        #endregion Public methods
        #region Internal methods

        /// <summary>
        /// Invalidates both pointers; the null pointers of an unpositioned range are skipped.
        /// </summary>
        internal void Invalidate()
        {
            if (_startPosition != null)
                _startPosition.Invalidate();
            if (_endPosition != null)
                _endPosition.Invalidate();
        }

        /// <summary>
        /// Returns the first node whose name is among the '|'-separated names for the tag index.
        /// Nodes are taken in the order the check walk meets them: the first traced node and its
        /// ancestors come before later nodes. The behaviour always answers false, so the walk
        /// itself reports no style.
        /// </summary>
        internal XmlNode FindTagForEditing(XHTMLTagIndexes tag)
        {
            FindTagCheckBehaviour behaviour = new FindTagCheckBehaviour(tag);
            CheckForStyle(behaviour);
            return behaviour.FoundNode;
        }
        /// <summary>
        /// Removes any ul or ol around the range and, when apply is true, applies listStyle.
        /// RemoveStyleBehaviour(apply) skips validation after removal when a list will follow, so
        /// validation runs once after the apply step. This method always opens its own transaction,
        /// and a failure is rolled back without rethrowing.
        /// </summary>
        private void ExecuteListStyleCommand(string listStyle, bool apply)
        {
            // A collapsed range at offset 0 triggers the step at the end that places the caret
            // inside the resulting content.
            bool useWorkaround = (StartPosition == EndPosition && StartPosition.Offset == 0);
            ApplyListBehaviour applyListBehaviour = new ApplyListBehaviour();

            // Unlike the other commands, this always begins a transaction.
            _editor.BeginTransaction(apply ? Internal.StringResources.sTransactionApplyStyle : Internal.StringResources.sTransactionRemoveStyle);

            try
            {
                // Both list kinds are removed first, so switching from ul to ol replaces the list
                // instead of nesting it.
                RemoveStyle("ul", new RemoveStyleBehaviour(apply));
                RemoveStyle("ol", new RemoveStyleBehaviour(apply));
                if (apply)
                    ApplyStyle(listStyle, null, applyListBehaviour);

                _editor.CommitTransaction();
            }
            catch
            {
                _editor.RollbackTransaction();
            }

            // After applying, the target is ApplyListBehaviour.Node, the innermost single-child
            // descendant of the single list created. After removing, the target is the node after
            // a remaining list, the node after the list that holds an li scope, or the scope of
            // the normalized selection.
            if (useWorkaround)
            {
                XmlNode targetNode = null;
                if (apply)
                    targetNode = applyListBehaviour.Node;
                else
                {
                    C1TextRange selectionRanges = _editor.GetSelectionRanges();
                    XmlNode scope = (selectionRanges.Count == 1) ? selectionRanges[0].CurrentScope : null;
                    if (scope != null)
                    {
                        string name = scope.Name;
                        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
                        if (string.Equals(name, "ol", comparison) || string.Equals(name, "ul", comparison))
                            targetNode = scope.NextSibling;
                        else if (string.Equals(name, "li", comparison))
                            targetNode = scope.ParentNode.NextSibling;
                        else
                        {
                            selectionRanges.Normalize();
                            targetNode = selectionRanges[0].CurrentScope;
                        }
                    }
                }
                if (targetNode != null)
                {
                    XmlNode innerNode = targetNode;
                    // Descends through single-child levels so the caret lands in the deepest
                    // content, for example through ul and li down to the text.
                    while (innerNode.ChildNodes.Count == 1)
                        innerNode = innerNode.FirstChild;

                    XmlNode firstChild = innerNode.FirstChild;
                    bool isTextNode = (firstChild != null) ? XmlNodeHelper.IsTextNode(firstChild) : false;
                    // With a text first child, the caret goes to offset 0 of that text. Otherwise
                    // it sits inside innerNode before its first child, or inside innerNode when it
                    // is empty.
                    C1TextPointer textPosition = new C1TextPointer(_editor, isTextNode ? firstChild : innerNode, 0, (!isTextNode) ? innerNode : null, isTextNode ? null : ((firstChild != null) ? firstChild : innerNode));
                    Range range = new Range(_editor, textPosition, textPosition);
                    range.Select();
                }
            }
        }

        #endregion Internal methods
        #region Private methods

        /// <summary>
        /// Shared engine for applying and removing tags and attributes. It widens or repairs an
        /// empty range and asks FindBoundaryNodes, with text splitting allowed, for the common
        /// scope, end nodes and adjacent nodes. It then hands sibling runs to processAdjacentNodes:
        /// the left part through MoveOutside, the fully covered middle run directly, and the right
        /// part through MoveInside. String styles unknown to the schema, and unpositioned ranges,
        /// return without change.
        /// </summary>
        private void ApplyStyle<T>(T style, bool extendForPartiallyIncludedBlockElements, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
        {
            if (style == null)
                throw new ArgumentNullException("style");
            if (processAdjacentNodes == null)
                throw new ArgumentNullException("processAdjacentNodes");

            // unsupported element
			if (style is string && _editor !=null && _editor.XMLValidator != null && _editor.XMLValidator.GetSchemaElement(style as string) == null)
                return;

            // invalid range
            if (!IsPositioned)
                return;

            // Set when an empty range cannot be widened to a word; the method then returns without
            // change.
            bool temporaryTextRemoved = false;
            if (IsEmpty)
            {
                // Block operations keep an empty range as a caret. ul or ol through the generic
                // path is the special case: if the caret's right-normalized position has body as
                // both container and right neighbour, a new empty p is inserted and the range
                // moves into it, so the list has a paragraph to wrap.
                if (extendForPartiallyIncludedBlockElements)
                {
                    // Delegates compare equal when they wrap the same method on the same target,
                    // which is how the kind of operation is recognised here and further down.
                    if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(ApplyGenericElementToAdjacentNodes<T>) &&
                        (style is string) && ((style as string == "ol") || (style as string == "ul")))
                    {
                        C1TextPointer position = new C1TextPointer(_editor, StartPosition);
                        position.NormalizeToRight(false);
                        if (position.Node != null && position.Node == position.RightNode && position.Node.Name == "body")
                        {
                            XmlElement paragraph = position.Node.OwnerDocument.CreateElement("p", position.Node.OwnerDocument.DocumentElement.NamespaceURI);
                            InsertXmlElement(paragraph);
                            MoveToNodeText(paragraph);
                        }
                    }
                }
                else
                {
                    // Inline operations widen an empty range to the word around the caret; between
                    // words it stays empty and the method stops.
                    MoveEnd(MoveUnit.EndOfWord, 1);
                    MoveStart(MoveUnit.StartOfWord, -1);

                    temporaryTextRemoved = IsEmpty;
                }
            }

            // if nothing to change style for
            if (temporaryTextRemoved)
                return;

            // BeforeApplying runs only once the range is known to have content.
            if (behaviour != null)
                behaviour.BeforeApplying();

            XmlNode commonScope;
            XmlNode firstNode;
            XmlNode lastNode;
            XmlNode firstAdjacentNode;
            XmlNode lastAdjacentNode;

            FindBoundaryNodes(this, extendForPartiallyIncludedBlockElements, false, out commonScope, out firstNode, out lastNode, out firstAdjacentNode, out lastAdjacentNode);
            // When no scope or end node is found, the document stays unchanged and AfterApplying
            // is not called.
            if (commonScope == null ||firstNode == null || lastNode == null)
                return;

            MarkupPosition position1, position2;
            // The selection lies within one text node, already split by FindBoundaryNodes to the
            // selected part. That node is processed alone, and the markers bracket it.
            if (XmlNodeHelper.IsTextNode(commonScope))
            {
                if (temporaryTextRemoved)
                    commonScope.Value = "" + _tempCarriageReturn;

                // Markers around the first and last processed nodes keep their place through the
                // tree changes and are used to restore the pointers afterwards.
                position1 = new MarkupPosition(commonScope, true);
                position2 = new MarkupPosition(commonScope, false);
                // The same node serves as first and last node of the run.
                processAdjacentNodes(commonScope, commonScope, style, behaviour);

                if (temporaryTextRemoved)
                    commonScope.Value = "";
            }
            else
            {
                position1 = new MarkupPosition(firstNode, true);
                position2 = new MarkupPosition(lastNode, false);

                // oldScope is the child after the last adjacent node, normally the partly covered
                // child that holds lastNode; without adjacent nodes it is firstNode.
                // scopeParentLastChild is where the left-side walk stops: the first adjacent node,
                // or otherwise the node after lastNode.
                XmlNode oldScope = lastAdjacentNode != null ? lastAdjacentNode.NextSibling : firstNode;
                XmlNode scopeParentLastChild = firstAdjacentNode ?? lastNode.NextSibling ?? lastNode.ParentNode;

                // The left part runs from firstNode to the first adjacent node. It is processed
                // only when it is not itself adjacent, and when adjacent nodes exist or
                // AreNodesInParentChildRelationship relates lastNode and firstNode.
                if (firstAdjacentNode != firstNode)
                    if (firstAdjacentNode != null || XmlNodeHelper.AreNodesInParentChildRelationship(lastNode, firstNode))
                        MoveOutside(firstNode, scopeParentLastChild, style, behaviour, processAdjacentNodes);

                // The fully covered children of the common scope are processed as one run, only
                // when both bounds exist and are in order.
                if (firstAdjacentNode != null && lastAdjacentNode != null && XmlNodeHelper.AreSiblingNodesInRightOrder(firstAdjacentNode, lastAdjacentNode))
                    processAdjacentNodes(firstAdjacentNode, lastAdjacentNode, style, behaviour);

                // The right part descends into the child holding lastNode and processes the runs
                // before it.
                if (lastAdjacentNode != lastNode)
                    if (lastAdjacentNode != null || XmlNodeHelper.AreNodesInParentChildRelationship(firstNode, lastNode))
                        MoveInside(oldScope, lastNode, style, behaviour, processAdjacentNodes);
            }

            // initial range positions
            XmlNode rangeOldCommonScope = commonScope;

            // remove style from all the nodes before and after to the marked style was put in
            if ( processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(RemoveStyleFromAdjacentNodes<T>))
                RemovePartialStyle(style, behaviour, position1, position2, ref commonScope);

            // The behaviour can switch validation off, as RemoveStyleBehaviour does before a list
            // is applied again. The validator checks the element holding the changed content, or
            // the parent of a text scope.
            bool validate = true;
            if (behaviour != null)
                behaviour.OnValidate(ref validate);
            if (validate && commonScope != null)
                _editor.XMLValidator.CheckNode(XmlNodeHelper.IsTextNode(commonScope) ? commonScope.ParentNode : commonScope);
           
			// The pointers are restored from the markers; if a marker's anchor left the document
			// during the change, that pointer is invalidated instead.
			if (position1.IsAnchorInDocument())
                position1.MoveMarkupPointer(_startPosition, true);
            else
                _startPosition.Invalidate();

            if (temporaryTextRemoved)
            {
                XmlNodeHelper.RemoveNode(rangeOldCommonScope);
                _endPosition.MoveTo(_startPosition);
            }
            else
            {
                // The end pointer is restored the same way.
                if (position2.IsAnchorInDocument())
                    position2.MoveMarkupPointer(_endPosition, true);
                else
                    _endPosition.Invalidate();
            }

            // Removal can leave adjacent text nodes behind, from unwrapped content and split text;
            // they are merged between the two anchors.
            if (processAdjacentNodes == new ProcessAdjacentNodesDelegate<T>(RemoveStyleFromAdjacentNodes<T>))
                NormalizeContentBetweenNodes(position1.Anchor, position2.Anchor);

            // Runs after the pointers are restored; ApplyStyleBehaviour, for instance, merges
            // neighbouring same-name inline elements here.
            if (behaviour != null)
                behaviour.AfterApplying();
        }

        /// <summary>
        /// Merges adjacent text nodes in document order from node1 to node2 while keeping
        /// _endPosition valid. If the end pointer sits in the text node right after the one being
        /// merged, it is moved into the merged node at an offset of this node's length plus its old
        /// offset. 'ab' followed by 'cd', with the end at offset 1 in 'cd', gives offset 3.
        /// </summary>
        private void NormalizeContentBetweenNodes(XmlNode node1, XmlNode node2)
        {
            // Nothing to merge between a node and itself or when a bound is missing.
            if (node1 == null || node2 == null || node1 == node2)
                return;

            XmlNode node = node1;
            while (node != null)
            {
                bool movedToNextNode = false;
                if (XmlNodeHelper.IsTextNode(node))
                {
                    bool endNodeChanged = node.NextSibling == _endPosition.Node;
                    int newOffset = endNodeChanged ? node.Value.Length + _endPosition.Offset : 0;
                    XmlNodeHelper.MergeWithTextNeighbour(node, false, out movedToNextNode);
                    if (endNodeChanged)
                        _endPosition.MoveTo(new C1TextPointer(_editor, node, newOffset, null, null));
                }

                // The walk steps forward with GetNextXmlNode only when the merge reports no move
                // of its own.
                if (!movedToNextNode)
                    node = XmlNodeHelper.GetNextXmlNode(node, node2, true);
            }
        }

        /// <summary>
        /// Used only when removing a style. At each end it finds the outermost ancestor carrying
        /// the style within the inline area and splits that ancestor at the anchor, so the part
        /// outside the range keeps the style. The style is then removed from the inner part.
        /// commonScope becomes the common parent of the two ancestors' parents, so later validation
        /// covers both split results.
        /// </summary>
        private void RemovePartialStyle<T>(T style, IApplyStyleBehaviour behaviour, MarkupPosition firstPosition, MarkupPosition lastPosition, ref XmlNode commonScope)
        {
            XmlNode startPositionNode = firstPosition.Anchor;
            XmlNode endPositionNode = lastPosition.Anchor;

            // Each anchor is searched separately; either may find nothing.
            XmlNode startPositionMaxParentNode = FindMaxParentStyleNode(style, startPositionNode);
            XmlNode endPositionMaxParentNode = FindMaxParentStyleNode(style, endPositionNode);

            // When neither end has a styled ancestor, nothing outside the processed nodes needs
            // splitting.
            if (startPositionMaxParentNode == null && endPositionMaxParentNode == null)
                return;

            commonScope = XmlNodeHelper.GetCommonParent(startPositionMaxParentNode != null ? startPositionMaxParentNode.ParentNode : null, endPositionMaxParentNode != null ? endPositionMaxParentNode.ParentNode : null);

            XmlNode firstSplitNode = null;
            XmlNode lastSplitNode = null;
            if (startPositionMaxParentNode != null)
            {
                firstSplitNode = XmlNodeHelper.SplitNode(startPositionNode, startPositionMaxParentNode, false, _editor.XMLValidator);
            }
            if (endPositionMaxParentNode != null)
            {
                lastSplitNode = XmlNodeHelper.SplitNode(endPositionNode, endPositionMaxParentNode, true, _editor.XMLValidator);
            }

            // The node after the first split result and the last split result are the pieces
            // inside the range; the style is removed from each piece still in the document.
            if (firstSplitNode != null && firstSplitNode.NextSibling != null && XmlNodeHelper.IsNodeInDocument(firstSplitNode.NextSibling))
                RemoveStyleFromAdjacentNodes<object>(firstSplitNode.NextSibling, firstSplitNode.NextSibling, style, behaviour);
            if (lastSplitNode != null && XmlNodeHelper.IsNodeInDocument(lastSplitNode))
                RemoveStyleFromAdjacentNodes<object>(lastSplitNode, lastSplitNode, style, behaviour);
        }

        /// <summary>
        /// Climbs from node towards body and returns the outermost ancestor carrying the style. For
        /// a tag-name style, the climb stops at an element whose schema entry has flag value 8; for
        /// an attribute set, it stops at any non-inline element. The stopping element is never
        /// tested itself. Text nodes and tags unknown to the schema do not stop the climb.
        /// </summary>
        private XmlNode FindMaxParentStyleNode(object style, XmlNode node)
        {
            XmlNode result = null;
            bool isStringStyle = style is string;

            while (node != null && node.Name != "body")
            {
                if (!XmlNodeHelper.IsTextNode(node))
                {
                    C1.Win.Xhtml.XHTMLSchema.Element xmlNodeSchema = _editor.XMLValidator.GetSchemaElement(node.Name);
                    if (xmlNodeSchema != null)
                    {
                        if (isStringStyle)
                        {
                            if ((xmlNodeSchema.Flags & 8ul) > 0)
                                break;
                        }
                        else
                        {
                            if (!xmlNodeSchema.IsInlineLevelElement())
                                break;
                        }
                    }
                }
                // Both kinds of style are tested; result keeps the highest match because each
                // later match overwrites it.
                bool styleFound = false;
                if (style is string)
                {
                    styleFound = IsNodeASpecificElement(node, style as string);
                }
                else if (style is IDictionary<string, string>)
                {
                    styleFound = IsNodeAnElementHasSpecificAttributes(node, style as IDictionary<string, string>);
                }
                if (styleFound)
                    result = node;

                node = node.ParentNode;
            }
            return result;
        }

        /// <summary>
        /// Merges adjacent text nodes. For an element, XmlNode.Normalize runs on the deepest node
        /// reached by following first children (atStart) or last children until a text child
        /// appears. For a text node, it runs on the parent.
        /// </summary>
        private void NormalizeNode(XmlNode node, bool atStart)
        {
            if (node == null)
                return;

            XmlNode child;
            if (node.NodeType == XmlNodeType.Element)
            {
                // Locate parent first
                child = atStart ? node.FirstChild : node.LastChild;
                while (child != null    // Looking for first text node
                    && !XmlNodeHelper.IsTextNode(child))
                {
                    node = child;
                    child = atStart ? node.FirstChild : node.LastChild;
                }

                // Normalize here
                node.Normalize();
                return;
            }

            // It's text node - perform node normalization at parent scope
            XmlNode parent = node.ParentNode;
            if (parent != null)
                parent.Normalize();
        }

        private bool CheckForStyle<T>(T style, StyleCheckingConditionDelegate<T> styleCheckingCondition, ICheckForStyleBehaviour behaviour) where T : class
        {
            return CheckForStyle(style, styleCheckingCondition, behaviour, true);
        }
        /// <summary>
        /// Tests whether the style covers the range. An empty range checks its scope and ancestors.
        /// Otherwise, nodes are traced from the first boundary leaf to the node after the last,
        /// each tested with its ancestors. With optimize, a tracked position jumps to the end of
        /// each styled node, and a node beginning beyond it ends the walk with false. Finally the
        /// position must reach EndPosition. Example: with &lt;b&gt;ab&lt;/b&gt;cd fully selected
        /// and style b, the position stops after the b, giving false.
        /// </summary>
        private bool CheckForStyle<T>(T style, StyleCheckingConditionDelegate<T> styleCheckingCondition, ICheckForStyleBehaviour behaviour, bool optimize) where T : class
        {
            bool result = false;
            if (IsPositioned)
            {
                if (behaviour != null)
                    behaviour.BeforeCheck();

                XmlNode commonScope;
                XmlNode firstNode;
                XmlNode lastNode;
                IList<XmlNode> checkedNodes = new List<XmlNode>();
                IList<XmlNode> stopNodes = new List<XmlNode>();
                if (IsEmpty)
                {
                    // For a caret, the style applies when the scope or any ancestor passes the
                    // test.
                    XmlNode node = CurrentScope;
                    result = CheckNodeForStyle(ref node, style, styleCheckingCondition, checkedNodes, stopNodes, behaviour);
                    if (behaviour != null)
                        behaviour.AfterCheck(result);
                    return result;
                }

                XmlNode firstAdjacentNode, lastAdjacentNode;
                // readOnly is true, so boundary text nodes are not split and the tree is left
                // untouched.
                FindBoundaryNodes(this, false, true, out commonScope, out firstNode, out lastNode,
                                  out firstAdjacentNode, out lastAdjacentNode);
                // A range whose bounds normalize to nothing reports no style, without calling
                // AfterCheck.
                if (commonScope == null || firstNode == null || lastNode == null)
                    return false;

                // Optimize traced nodes
                while (firstNode != lastNode
                    && firstNode.NodeType == XmlNodeType.Element
                    && firstNode.HasChildNodes)
                {
                    // Descends to leaves at both ends so that each traced node is a leaf whose
                    // extent can be compared with the tracked position.
                    firstNode = firstNode.FirstChild;
                }
                while (lastNode != firstNode
                    && lastNode.NodeType == XmlNodeType.Element
                    && lastNode.HasChildNodes)
                {
                    lastNode = lastNode.LastChild;
                }

                // The walk ends at lastNode's next sibling, or at the next node in document order
                // when lastNode is a last child.
                XmlNode stopNode = lastNode.NextSibling;
                if (stopNode == null)
                    stopNode = XmlNodeHelper.GetNextXmlNode(lastNode, null, false);

                XmlNode nextNode;
                // A copy of the start, normalized rightward; CheckPosition advances it as styled
                // nodes are found.
                C1TextPointer textPosition = new C1TextPointer(_editor, StartPosition);
                textPosition.NormalizeToRight(true);
                // nextNode is fetched before the check, bounded by stopNode.
                for (XmlNode node = firstNode; node != stopNode; node = nextNode)
                {
                    nextNode = XmlNodeHelper.GetNextXmlNode(node, stopNode, true);
                    XmlNode tempNode = node;
                    bool found = CheckNodeForStyle(ref tempNode, style, styleCheckingCondition, checkedNodes, stopNodes, behaviour);
                    // tempNode now holds the highest ancestor that passed, so CheckPosition
                    // measures the whole styled element.
                    if (optimize && !CheckPosition(tempNode, textPosition, found))
                    {
                        result = false;
                        break;
                    }
                    else if (found)
                        result = true;
                }
                // Some node matched: the range counts as styled only if the tracked position
                // reached the end.
                if (result)
                {
                    C1TextPointer endTextPosition = new C1TextPointer(_editor, EndPosition);
                    endTextPosition.NormalizeToLeft(true);
                    result = textPosition >= EndPosition;
                }
                if (behaviour != null)
                    behaviour.AfterCheck(result);
            }
            return result;
        }

        /// <summary>
        /// Walks from node up through its ancestors and returns true if any of them passes the
        /// behaviour or the condition delegate. Ancestors already in checkedNodeCollection are not
        /// tested again, so shared ancestors are reported once across the whole walk. On return,
        /// node holds the highest ancestor that passed during this call, or the original node.
        /// </summary>
        private bool CheckNodeForStyle<T>(ref XmlNode node, T style,
            StyleCheckingConditionDelegate<T> styleCheckingCondition,
            ICollection<XmlNode> checkedNodeCollection,
            ICollection<XmlNode> stopNodeCollection, ICheckForStyleBehaviour behaviour) where T : class
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (checkedNodeCollection == null)
                throw new ArgumentNullException("checkedNodeCollection");

            bool isCheckPassed = false;
            bool result = false;
            bool isBlockTag = false;
            bool isTabletag = false;

            // A string style whose schema entry has flag value 4096 turns on the stop rules below.
            if (style is string)
            {
                C1.Win.Xhtml.XHTMLSchema.Element element = _editor.XMLValidator.GetSchemaElement(style as string);
                if (element != null)
                    isBlockTag = (element.Flags & 4096ul) != 0;
            }
            XmlNode foundNode = node;
            for (XmlNode current = node; current != null; current = current.ParentNode)
            {
                // A stop node set by an earlier walk also ends this walk.
                if (stopNodeCollection.Contains(current))
                    break;

                if (isBlockTag)
                {
                    C1.Win.Xhtml.XHTMLSchema.Element currentElement = _editor.XMLValidator.GetSchemaElement(current.Name);
                    if (currentElement != null)
                    {
                        // Once an ancestor with flag 32 or 131072 has been seen, the next ancestor
                        // with flag 8 is added to stopNodeCollection. That ends this walk and any
                        // later walk that reaches it.
                        if (!isTabletag)
                            isTabletag = (((currentElement.Flags & 32ul) > 0) || ((currentElement.Flags & 131072ul) != 0));

                        if ((isTabletag) && ((currentElement.Flags & 8ul) > 0))
                        {
                            stopNodeCollection.Add(current);
                            break;
                        }
                    }
                }
                if (!checkedNodeCollection.Contains(current))
                {
                    if (behaviour != null)
                    {
                        isCheckPassed = behaviour.CheckForStyle(current);
                    }
                    else
                    {
                        isCheckPassed = styleCheckingCondition(current, style);
                    }
                    // Ancestors are visited upward, so later passes are higher ancestors and
                    // foundNode ends on the highest one.
                    result |= isCheckPassed;
                    if (isCheckPassed)
                        foundNode = current;
                    checkedNodeCollection.Add(current);
                }
            }
            node = foundNode;
            return result;
        }

        /// <summary>
        /// Returns false when node begins after the tracked position, meaning there is an unstyled
        /// gap before it. A styled node that ends beyond the position moves the position to its
        /// end, normalized rightward, so the next node must begin no later than that.
        /// </summary>
        private bool CheckPosition(XmlNode node, C1TextPointer position, bool found)
        {
            Range range = new Range(_editor);
            range.MoveToNode(node);
            if (range.StartPosition > position)
                return false;
            if (found && range.EndPosition > position)
            {
                position.MoveTo(range.EndPosition);
                position.NormalizeToRight(true);
            }
            return true;
        }

        /// <summary>
        /// Removal runs through the same engine as applying, with RemoveStyleFromAdjacentNodes as
        /// the operation. After a rollback of a transaction begun here, exceptions pass through to
        /// the caller.
        /// </summary>
        private void RemoveStyle<T>(T style, bool extendForPartiallyIncludedElements, IApplyStyleBehaviour behaviour) where T : class
        {
            if (style == null)
                throw new ArgumentNullException("style");

            bool transactionSucceeded = false;
            bool transactionExisted = _editor.HasOpenTransaction();
            try
            {
                if (!transactionExisted)
                    _editor.BeginTransaction(Internal.StringResources.sTransactionRemoveStyle);

                ApplyStyle(style, extendForPartiallyIncludedElements, behaviour, new ProcessAdjacentNodesDelegate<T>(RemoveStyleFromAdjacentNodes<T>));

                transactionSucceeded = true;
            }
            finally
            {
                if (!transactionExisted)
                {
                    if (transactionSucceeded)
                        _editor.CommitTransaction();
                    else
                        _editor.RollbackTransaction();
                }
            }
        }

        /// <summary>
        /// Handles the right side of a selection. Starting at startNode's first child, it gathers
        /// runs of siblings that do not contain lastNode and processes each run. At the sibling
        /// containing lastNode it descends and repeats, until reaching the sibling after lastNode.
        /// </summary>
        private void MoveInside<T>(XmlNode startNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
        {
            if (startNode == null)
                throw new ArgumentNullException("startNode");
            if (lastNode == null)
                throw new ArgumentNullException("lastNode");

            // The walk ends at the sibling after lastNode.
            XmlNode stopNode = lastNode.NextSibling;
            XmlNode current = startNode.FirstChild;
            while (current != stopNode)
            {
                XmlNode last = current;
                XmlNode next = last.NextSibling;
                // Extends the run while neither the current last node nor its next sibling is
                // related to lastNode by AreNodesInParentChildRelationship.
                while (last != lastNode && next != null &&
                    !XmlNodeHelper.AreNodesInParentChildRelationship(last, lastNode) &&
                    !XmlNodeHelper.AreNodesInParentChildRelationship(next, lastNode))
                {
                    last = next;
                    next = last.NextSibling;
                }

                // A run unrelated to lastNode lies wholly inside the range. Otherwise the walk
                // descends into last, or moves past it when last is lastNode itself.
                if (!XmlNodeHelper.AreNodesInParentChildRelationship(last, lastNode))
                {
                    processAdjacentNodes(current, last, style, behaviour);
                    current = next;
                }
                else
                {
                    current = last != lastNode ? last.FirstChild : next;
                }
            }
        }

        /// <summary>
        /// Handles the left side of a selection. From firstNode, it processes firstNode and all its
        /// following siblings, then continues with the node after its parent's last child in
        /// document order, climbing one level at a time until stopNode. Example: if firstNode is
        /// the second child of an i inside a b, the walk processes the i's second to last children,
        /// then the siblings after the i inside the b, and so on.
        /// </summary>
        private void MoveOutside<T>(XmlNode firstNode, XmlNode stopNode, T style, IApplyStyleBehaviour behaviour, ProcessAdjacentNodesDelegate<T> processAdjacentNodes) where T : class
        {
            if (firstNode == null)
                throw new ArgumentNullException("firstNode");
            if (stopNode == null)
                throw new ArgumentNullException("stopNode");

            XmlNode current = firstNode;
            while (current != stopNode)
            {
                // next is computed before processing, because the operation may move or remove the
                // current siblings.
                XmlNode lastChild = current.ParentNode.LastChild;
                XmlNode next = XmlNodeHelper.GetNextXmlNode(lastChild, stopNode, false);
                processAdjacentNodes(current, lastChild, style, behaviour);
                current = next;
            }
        }

        /// <summary>
        /// Removes an element name or an attribute set from firstNode through lastNode, which must
        /// be siblings. Children are handled before their parent, so nested matches go first. A
        /// matching element is then unwrapped with its content kept in place, and matching
        /// attributes are removed. The behaviour may turn either action into Cancel, or block
        /// descent by changing Continue.
        /// </summary>
        private void RemoveStyleFromAdjacentNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour) where T : class
        {
            if (style == null)
                throw new ArgumentNullException("style");
            if (firstNode == null)
                throw new ArgumentNullException("firstNode");
            if (lastNode == null)
                throw new ArgumentNullException("lastNode");
            // Only siblings form a run; anything else is rejected.
            if (firstNode.ParentNode != lastNode.ParentNode)
                throw new InvalidOperationException();

            // The stop marker and each next pointer are taken before any change, because
            // unwrapping inserts the children where the element was.
            XmlNode lastNodeNextSibling = lastNode.NextSibling;
            XmlNode next;
            for (XmlNode current = firstNode; current != lastNodeNextSibling; current = next)
            {
                next = current.NextSibling;
                // The behaviour is asked with Continue before descending; any other answer skips
                // the children.
                if (current.HasChildNodes)
                {
                    ApplyStyleAction action = ApplyStyleAction.Continue;
                    if (behaviour != null)
                        behaviour.StyleApplying(current, ref action);
                    if (action == ApplyStyleAction.Continue)
                        RemoveStyleFromAdjacentNodes(current.FirstChild, current.LastChild, style, behaviour);
                }
                IDictionary<string, string> attrbibutes = style as IDictionary<string, string>;
                string str = style as string;
                if (str != null)
                {
                    if (IsNodeASpecificElement(current, str))
                    {
                        ApplyStyleAction action = ApplyStyleAction.RemoveElement;
                        if (behaviour != null)
                            behaviour.StyleApplying(current, ref action);

                        // Only an unchanged RemoveElement removes the element, and only then is
                        // StyleApplied reported.
                        if (action == ApplyStyleAction.RemoveElement)
                        {
                            OmitSpecificElementButLeaveItsContent(current as XmlElement);
                            if (behaviour != null)
                                behaviour.StyleApplied(current, action);
                        }
                    }
                }
                else
                {
                    if (attrbibutes != null)
                    {
                        if (IsNodeAnElementHasSpecificAttributes(current, attrbibutes))
                        {
                            ApplyStyleAction action = ApplyStyleAction.RemoveAttribute;
                            if (behaviour != null)
                                behaviour.StyleApplying(current, ref action);

                            if (action == ApplyStyleAction.RemoveAttribute)
                            {
                                RemoveSpecificAttributes(current as XmlElement, attrbibutes);
                                if (behaviour != null)
                                    behaviour.StyleApplied(current, action);
                            }
                        }
                    }
                    else
                    {
                        // A style that is neither a string nor an attribute dictionary is
                        // rejected.
                        throw new InvalidOperationException();
                    }
                }
            }
        }

        /// <summary>
        /// Applies an element that is not inline to a run of siblings, after trimming insignificant
        /// whitespace from both ends. For several nodes, a new element before the first takes nodes
        /// while they can be enclosed and cannot be replaced. The node that stops the run is
        /// handled alone, and the rest recursively. Example: applying h1 to two p elements leaves
        /// the wrapper empty, so it is removed, and each p is replaced by h1 on its own.
        /// </summary>
        private void ApplyGenericElementToAdjacentNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour)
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

            // SELECTION TRIMMING:
            // Check if firstNode is within selection followed by not less than one WS node
            // Trim style selection from the left (not including the whitespace node)
            while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
                firstNode = firstNode.NextSibling;

            // SELECTION TRIMMING:
            // Check if lastNode is within selection followed by not more than one WS node
            // Trim style selection from the right (including the whitespace node)
            while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
                lastNode = lastNode.PreviousSibling;

            // One node remains after trimming, so the single-node rules apply.
            if (firstNode == lastNode)
            {
                ApplyGenericElementToSingleNode(firstNode, elementName, behaviour);
            }
            else
            {
                // Siblings in the wrong order are rejected.
                if (XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode))
                {
                    XmlNode node;
                    XmlNode next;
                    XmlNode lastNextSibling = lastNode.NextSibling;
                    // The wrapper uses the first node's namespace and stands where the run began.
                    XmlElement newElement = firstNode.OwnerDocument.CreateElement(elementName, firstNode.NamespaceURI);
                    firstNode.ParentNode.InsertBefore(newElement, firstNode);
                    // Takes nodes until the run ends, a node cannot be enclosed, or a paragraph
                    // could be replaced instead.
                    for (node = firstNode; node != lastNextSibling && CanNodeBeEnclosedInElement(node, elementName) && !CanNodeBeReplacedByElement(node, elementName); node = next)
                    {
                        next = node.NextSibling; 
                        newElement.AppendChild(node);
                    }
                    // No node was taken, so the empty wrapper is removed.
                    if (node == firstNode && (!CanNodeBeEnclosedInElement(node, elementName) || CanNodeBeReplacedByElement(node, elementName)))
                    {
                        XmlNodeHelper.RemoveNode(newElement);
                    }
                    else
                    {
                        // The behaviour may only change Apply to Cancel or Continue. Cancel
                        // unwraps the new element; Continue unwraps it and then applies the
                        // element to each original node separately.
                        ApplyStyleAction action = ApplyStyleAction.Apply;
                        if (behaviour != null)
                        {
                            ApplyStyleAction originalAction = action;
                            behaviour.StyleApplying(newElement, ref action);
                            if (action != originalAction && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue)
                                action = originalAction;
                            if (action == originalAction)
                            {
                                behaviour.StyleApplied(newElement, action);
                            }
                            else
                            {
                                XmlNode newFirstChild;
                                XmlNode parentNode = newElement.ParentNode;
                                for (XmlNode firstChild = newElement.FirstChild; firstChild != null; firstChild = newFirstChild)
                                {
                                    newFirstChild = firstChild.NextSibling;
                                    parentNode.InsertBefore(firstChild, newElement);
                                }
                                XmlNodeHelper.RemoveNode(newElement);
                                if (action == ApplyStyleAction.Continue)
                                {
                                    for (XmlNode current = firstNode; current != lastNextSibling; current = newFirstChild)
                                    {
                                        newFirstChild = current.NextSibling;
                                        ApplyGenericElementToSingleNode(current, elementName, behaviour);
                                    }
                                }
                            }
                        }
                    }
                    // node is the first node that could not join the wrapper. It is handled alone,
                    // and the remaining siblings are handled recursively.
                    if (node != lastNextSibling)
                    {
                        // Handling node may replace or wrap it, so its old next sibling is taken
                        // first.
                        XmlNode nextSibling = node.NextSibling; 
                        ApplyGenericElementToSingleNode(node, elementName, behaviour);
                        if (node != lastNode)
                            ApplyGenericElementToAdjacentNodes<string>(nextSibling, lastNode, elementName, behaviour);
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Chooses how one node takes an element that is not inline. The node is replaced when both
        /// are paragraph elements, wrapped when the element may contain it (text always), and
        /// otherwise its children are processed. Insignificant whitespace is left alone. The
        /// behaviour may cancel, or switch to Continue, CreateElementInside or
        /// CreateElementOutside; for text, only a switch to CreateElementInside is kept.
        /// </summary>
        private void ApplyGenericElementToSingleNode(XmlNode node, string elementName, IApplyStyleBehaviour behaviour)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            if (_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
                return;

            // Default: replace for paragraph pairs, wrap when the node can be enclosed, otherwise
            // descend.
            ApplyStyleAction action = CanNodeBeReplacedByElement(node, elementName) ? ApplyStyleAction.Apply
              : CanNodeBeEnclosedInElement(node, elementName) ? ApplyStyleAction.CreateElementOutside : ApplyStyleAction.Continue;
            if (behaviour != null)
            {
                ApplyStyleAction originalAction = action;
                behaviour.StyleApplying(node, ref action);
                if (action != originalAction && action != ApplyStyleAction.Cancel)
                    switch (action)
                    {
                        case ApplyStyleAction.Continue:
                        case ApplyStyleAction.CreateElementInside:
                        case ApplyStyleAction.CreateElementOutside:
                            if (XmlNodeHelper.IsTextNode(node) && action != ApplyStyleAction.CreateElementInside)
                            {
                                action = originalAction;
                            }
                            break;
                        default:
                            action = originalAction;
                            break;
                    }
            }

            XmlElement element = null;
            // CreateElementInside gives null for a text node or an empty element, and StyleApplied
            // is then skipped.
            if (action == ApplyStyleAction.Apply)
                element = XmlNodeHelper.ReplaceNode(node, elementName, true) as XmlElement;
            else if (action == ApplyStyleAction.CreateElementInside)
                element = EncloseElementContentInNewChildElement(node, elementName);
            else if (action == ApplyStyleAction.CreateElementOutside)
                element = XmlNodeHelper.EncloseNodeInElement(node, elementName);
            else if (action == ApplyStyleAction.Continue && node.HasChildNodes)
                ApplyGenericElementToAdjacentNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);

            if (behaviour != null && element != null)
                behaviour.StyleApplied(element, action);
        }

        /// <summary>
        /// Inline counterpart of ApplyGenericElementToAdjacentNodes. The wrapper takes nodes while
        /// they are neither block elements nor contain one. A block node that stops the run gets
        /// the element inside it, a node containing blocks is entered, and the rest is handled
        /// recursively. Example: with a p followed by text "x" and strong, the p gets a strong
        /// inside it, then "x" is wrapped.
        /// </summary>
        private void ApplyInlineElementToAdjacentNodes<T>(XmlNode firstNode, XmlNode lastNode, T style, IApplyStyleBehaviour behaviour)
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

            // SELECTION TRIMMING:
            // Check if firstNode is within selection followed by not less than one WS node
            // Trim style selection from the left (not including the whitespace node)
            while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
                firstNode = firstNode.NextSibling;

            // SELECTION TRIMMING:
            // Check if lastNode is within selection followed by not more than one WS node
            // Trim style selection from the right (including the whitespace node)
            while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
                lastNode = lastNode.PreviousSibling;

            if (firstNode == lastNode)
            {
                ApplyInlineElementToSingleNode(firstNode, elementName, behaviour);
            }
            else
            {
                if (XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode))
                {
                    XmlNode node;
                    XmlNode next;
                    XmlNode lastNextSibling = lastNode.NextSibling;
                    XmlElement newElement = firstNode.OwnerDocument.CreateElement(elementName, firstNode.NamespaceURI);
                    firstNode.ParentNode.InsertBefore(newElement, firstNode);
                    // The wrapper takes nodes until it meets a block, a node containing a block,
                    // or the end of the run.
                    for (node = firstNode; !IsNodeBlockElement(node) && !HasNodeNestedBlockElements(node) && node != lastNextSibling; node = next)
                    {
                        next = node.NextSibling; 
                        newElement.AppendChild(node);
                    }
                    // The schema entry of the wrapper's parent must allow the element; otherwise,
                    // or when no node joined, the wrapper is removed again through RemoveNode with
                    // false.
                    bool canInsertElement = false;
                    XmlNode parentNode = newElement.ParentNode;
                    if (parentNode != null)
                    {
                        C1.Win.Xhtml.XHTMLSchema.Element parentElement = _editor.XMLValidator.GetSchemaElement(parentNode.Name);
                        canInsertElement = parentElement != null && parentElement.CanContainTag(elementName);
                    }
                    if (!canInsertElement 
                        || (node == firstNode && (IsNodeBlockElement(node) || HasNodeNestedBlockElements(node))))
                    {
                        XmlNodeHelper.RemoveNode(newElement, false);
                    }
                    else
                    {
                        ApplyStyleAction action = ApplyStyleAction.Apply;
                        if (behaviour != null)
                        {
                            ApplyStyleAction originalAction = action;
                            behaviour.StyleApplying(newElement, ref action);
                            // As in the generic case, only Cancel or Continue may replace Apply.
                            if (action != originalAction && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue)
                                action = originalAction;
                            if (action == originalAction)
                            {
                                behaviour.StyleApplied(newElement, action);
                            }
                            else
                            {
                                XmlNode newFirstChild;
                                XmlNode elementParent = newElement.ParentNode;
                                for (XmlNode firstChild = newElement.FirstChild; firstChild != null; firstChild = newFirstChild)
                                {
                                    newFirstChild = firstChild.NextSibling;
                                    elementParent.InsertBefore(firstChild, newElement);
                                }
                                XmlNodeHelper.RemoveNode(newElement);
                                if (action == ApplyStyleAction.Continue)
                                {
                                    for (XmlNode current = firstNode; current != lastNextSibling; current = newFirstChild)
                                    {
                                        newFirstChild = current.NextSibling;
                                        ApplyInlineElementToSingleNode(current, elementName, behaviour);
                                    }
                                }
                            }
                        }
                    }
                    if (node != lastNextSibling)
                    {
                        XmlNode nextSibling = node.NextSibling; 
                        // A node that stops the run is either a block, which gets the element
                        // inside it, or contains blocks, whose children are processed. Anything
                        // else is rejected.
                        if (IsNodeBlockElement(node))
                            ApplyInlineElementToSingleNode(node, elementName, behaviour);
                        else if (HasNodeNestedBlockElements(node))
                            ApplyInlineElementToAdjacentNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);
                        else
                            throw new InvalidOperationException();

                        if (node != lastNode)
                            ApplyInlineElementToAdjacentNodes<string>(nextSibling, lastNode, elementName, behaviour);
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Chooses per node. A node containing blocks is descended into, an empty block element is
        /// cancelled, other block elements get the element inside them, and everything else is
        /// wrapped. A behaviour override is kept only when it is Cancel or a valid switch among
        /// Continue, CreateElementInside and CreateElementOutside. Text and nodes containing blocks
        /// cannot switch, and a block element is never wrapped from outside.
        /// </summary>
        private void ApplyInlineElementToSingleNode(XmlNode node, string elementName, IApplyStyleBehaviour behaviour)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            if (_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
                return;

            ApplyStyleAction action = HasNodeNestedBlockElements(node) ? ApplyStyleAction.Continue : (IsNodeBlockElement(node) ? (IsNodeEmptyElement(node) ? ApplyStyleAction.Cancel :
                ApplyStyleAction.CreateElementInside) : ApplyStyleAction.CreateElementOutside);

            if (behaviour != null)
            {
                ApplyStyleAction originalAction = action;
                behaviour.StyleApplying(node, ref action);
                if (action != originalAction && action != ApplyStyleAction.Cancel)
                    switch (action)
                    {
                        case ApplyStyleAction.Continue:
                        case ApplyStyleAction.CreateElementInside:
                        case ApplyStyleAction.CreateElementOutside:
                            if (XmlNodeHelper.IsTextNode(node) || HasNodeNestedBlockElements(node) ||
                                (IsNodeBlockElement(node) && action == ApplyStyleAction.CreateElementOutside))
                            {
                                action = originalAction;
                            }
                            break;
                        default:
                            action = originalAction;
                            break;
                    }
            }

            XmlElement element = null;
            if (action == ApplyStyleAction.CreateElementInside)
                element = EncloseElementContentInNewChildElement(node, elementName);
            else if (action == ApplyStyleAction.CreateElementOutside)
                element = XmlNodeHelper.EncloseNodeInElement(node, elementName);
            else if (action == ApplyStyleAction.Continue && node.HasChildNodes)
                ApplyInlineElementToAdjacentNodes<string>(node.FirstChild, node.LastChild, elementName, behaviour);

            if (behaviour != null && element != null)
                behaviour.StyleApplied(element, action);
        }

        /// <summary>
        /// The default overload allows a span container around inline runs.
        /// </summary>
        private void ApplyAttributesToAdjacentNodes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            ApplyAttributesToAdjacentNodes(firstNode, lastNode, attributes, behaviour, true);
        }
        /// <summary>
        /// Applies attributes to a run of siblings. With createContainer, a run that starts and
        /// ends with text or inline content moves into a new span that receives the attributes. The
        /// span gets them with createContainer false, so nothing inside creates further spans.
        /// Otherwise each non-whitespace node is handled by ApplyAttributesToSingleNode. An empty
        /// attribute set does nothing.
        /// </summary>
        private void ApplyAttributesToAdjacentNodes(XmlNode firstNode, XmlNode lastNode, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour, bool createContainer)
        {
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            if (firstNode == null)
                throw new ArgumentNullException("firstNode");
            if (lastNode == null)
                throw new ArgumentNullException("lastNode");
            if (firstNode.ParentNode != lastNode.ParentNode)
                throw new System.InvalidOperationException();
            if (attributes.Count < 1)
                return;

            // SELECTION TRIMMING:
            // Check if firstNode is within selection followed by not less than one WS node
            // Trim style selection from the left (not including the whitespace node)
            while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
                firstNode = firstNode.NextSibling;

            // SELECTION TRIMMING:
            // Check if lastNode is within selection followed by not more than one WS node
            // Trim style selection from the right (including the whitespace node)
            while (firstNode != lastNode && _editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
                lastNode = lastNode.PreviousSibling;

            if (firstNode == lastNode)
            {
                ApplyAttributesToSingleNode(firstNode, attributes, behaviour);
            }
            else
            {
                if (XmlNodeHelper.AreSiblingNodesInRightOrder(firstNode, lastNode))
                {
                    XmlNode node2;
                    XmlNode lastNextSibling = lastNode.NextSibling;
                    if (createContainer)
                    {
                        if ((XmlNodeHelper.IsTextNode(firstNode) || _editor.IsInlineElement(firstNode.Name)) &&
                            (XmlNodeHelper.IsTextNode(lastNode) || _editor.IsInlineElement(lastNode.Name)))
                        {
                            XmlElement container = firstNode.OwnerDocument.CreateElement("span", firstNode.OwnerDocument.DocumentElement.NamespaceURI);
                            firstNode.ParentNode.InsertBefore(container, firstNode);

                            for (XmlNode node = firstNode; node != lastNextSibling; node = node2)
                            {
                                node2 = node.NextSibling;
                                container.AppendChild(node);
                            }

                            ApplyAttributesToSingleNode(container, attributes, behaviour, false);
                            // A span left without attributes, because the behaviour turned every
                            // attribute aside, is removed again through RemoveNode with false.
                            if (!XmlNodeHelper.NodeHasAttributes(container))
                                XmlNodeHelper.RemoveNode(container, false);
                            return;
                        }
                    }
                    // Without a container, each node is handled alone, skipping insignificant
                    // whitespace.
                    for (XmlNode node = firstNode; node != lastNextSibling; node = node2)
                    {
                        node2 = node.NextSibling;
                        if (!_editor.XMLValidator.IsUnsignificantWhiteSpace(node))
                            ApplyAttributesToSingleNode(node, attributes, behaviour);
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        private void ApplyAttributesToSingleNode(XmlNode node, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            ApplyAttributesToSingleNode(node, attributes, behaviour, true);
        }
        /// <summary>
        /// Applies attributes to one node according to GetAttributeApplyAction. Text is wrapped in
        /// a span carrying them, an element that accepts them gets them added, and other elements
        /// pass them to their children. The behaviour may cancel, or switch an element to Continue
        /// or CreateAttribute. StyleApplied is reported for every outcome except Cancel and
        /// Continue.
        /// </summary>
        private void ApplyAttributesToSingleNode(XmlNode node, IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour, bool createContainer)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            if (attributes.Count < 1)
                return;

            XmlElement result = node as XmlElement;
            ApplyStyleAction action = GetAttributeApplyAction(node, attributes);

            if (behaviour != null)
            {
                ApplyStyleAction originalAction = action;
                behaviour.StyleApplying(node, ref action);
                if (action != originalAction && action != ApplyStyleAction.Cancel)
                    if ((action != ApplyStyleAction.Continue && action != ApplyStyleAction.CreateAttribute) || XmlNodeHelper.IsTextNode(node))
                        action = originalAction;
            }

            if (action == ApplyStyleAction.Apply && XmlNodeHelper.IsTextNode(node))
                result = XmlNodeHelper.EncloseNodeInElement(node, "span", attributes);
            else if (action == ApplyStyleAction.CreateAttribute && node.NodeType == XmlNodeType.Element)
                AddAttributesToElement(result, attributes);
            else if (action == ApplyStyleAction.Continue && node.HasChildNodes)
                ApplyAttributesToAdjacentNodes(node.FirstChild, node.LastChild, attributes, behaviour, createContainer);

            if (behaviour != null && action != ApplyStyleAction.Cancel && action != ApplyStyleAction.Continue)
                behaviour.StyleApplied(result, action);

            return;
        }

        /// <summary>
        /// Text is judged as if it were a span. If the schema entry accepts any one of the
        /// attributes, an element takes them directly (CreateAttribute) and text is wrapped
        /// (Apply). If none is accepted, the children are tried (Continue). Unknown tags and other
        /// node types give Cancel.
        /// </summary>
        private ApplyStyleAction GetAttributeApplyAction(XmlNode node, IDictionary<string, string> attributes)
        {
            bool nodeTagTextNode = XmlNodeHelper.IsTextNode(node);
            if (!(nodeTagTextNode || node is XmlElement))
                return ApplyStyleAction.Cancel;

            string nodeTag = nodeTagTextNode ? "span" : node.Name;
            C1.Win.Xhtml.XHTMLSchema.Element nodeElement = _editor.XMLValidator.GetSchemaElement(nodeTag);
            if (nodeElement == null)
                return ApplyStyleAction.Cancel;

            foreach (KeyValuePair<string, string> pair in attributes)
            {
                if (nodeElement.CanContainAttribute(pair.Key, pair.Value))
                    return (node.NodeType == XmlNodeType.Element) ? ApplyStyleAction.CreateAttribute : ApplyStyleAction.Apply;
            }

            return ApplyStyleAction.Continue;
        }

        /// <summary>
        /// An empty dictionary throws here; the public ApplyStyle calls this only with at least one
        /// attribute. No element is involved, so the engine does not extend to whole blocks.
        /// </summary>
        private void ApplyAttributes(IDictionary<string, string> attributes, IApplyStyleBehaviour behaviour)
        {
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            if (attributes.Count < 1)
                throw new ArgumentException();

            ApplyStyle(attributes, false, behaviour, new ProcessAdjacentNodesDelegate<IDictionary<string, string>>(ApplyAttributesToAdjacentNodes));
        }

        /// <summary>
        /// True only for elements named in the editor's EmptyXHTMLElements; such a block receives
        /// no inline element inside it.
        /// </summary>
        private bool IsNodeEmptyElement(XmlNode node)
        {
            bool result = false;
            if (node != null && node.NodeType == XmlNodeType.Element)
            {
                if (_editor == null)
                    throw new InvalidOperationException();

                string name = node.Name;
                result = _editor.EmptyXHTMLElements.Contains(name);
            }
            return result;
        }

        /// <summary>
        /// A block is any element listed among the editor's block elements, the list-item elements
        /// or the table-content elements.
        /// </summary>
        private bool IsNodeBlockElement(XmlNode node)
        {
            bool result = false;
            if (node != null && node is XmlElement)
            {
                if (_editor == null)
                    throw new InvalidOperationException();

                string name = node.Name;
                result = _editor.BlockXHTMLElements.Contains(name) || Internal.Common.ListItemXHTMLElements.Contains(name) || Internal.Common.TableContentXHTMLElements.Contains(name);
            }
            return result;
        }

        /// <summary>
        /// Depth-first search of the node's descendants for a block element. The walk is bounded by
        /// the node and ends when GetNextXmlNode gives back the node itself.
        /// </summary>
        private bool HasNodeNestedBlockElements(XmlNode node)
        {
            bool result = false;
            if (node != null && node.HasChildNodes)
            {
                XmlNode child = node.FirstChild;
                while (!result && child != node)
                {
                    result = IsNodeBlockElement(child);
                    if (!result)
                        child = XmlNodeHelper.GetNextXmlNode(child, node, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Case-insensitive name match on elements, ignoring surrounding whitespace in the node
        /// name.
        /// </summary>
        private bool IsNodeASpecificElement(XmlNode node, string elementName)
        {
            return node != null && node.NodeType == XmlNodeType.Element && string.Equals(elementName, node.Name.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True only for an element with attributes that has every requested attribute; names and
        /// values are trimmed first. An empty dictionary gives false.
        /// </summary>
        private bool IsNodeAnElementHasSpecificAttributes(XmlNode node, IDictionary<string, string> attributes)
        {
            bool result = false;
            XmlElement element = node as XmlElement;
            if (element != null && element.HasAttributes && attributes != null)
            {
                // Starts true only for a non-empty request; the first missing attribute turns it
                // false.
                result = attributes.Count > 0;
                foreach (KeyValuePair<string, string> pair in attributes)
                {
                    string attrName = pair.Key.Trim();
                    string attrValue = pair.Value == null ? null : pair.Value.Trim();

                    if (!HasAttribute(element, attrName, attrValue))
                    {
                        result = false;
                        break;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// For style with a value, the element passes when any one listed property matches: an
        /// empty value requires the property to be present, and otherwise its value must be equal.
        /// Element style 'color:red;font-weight:bold' passes for 'color:red' and fails for
        /// 'color:blue'. Other attributes need an equal value, or only presence when the value is
        /// null.
        /// </summary>
        private bool HasAttribute(XmlElement element, string name, string value)
        {
            string currentValue = element.GetAttribute(name);
            if (value != null && string.Compare(name, "style", true) == 0)
            {
                name = name.ToLowerInvariant();
                InlineStyleSupport currentInlineStyle = new InlineStyleSupport(currentValue);
                InlineStyleSupport styleToCheck = new InlineStyleSupport(value);

                foreach (string styleName in styleToCheck.Attributes)
                {
                    string styleValue = styleToCheck.GetAttribute(styleName);
                    if ((string.IsNullOrEmpty(styleValue) && currentInlineStyle.HasAttribute(styleName))
                        || (!string.IsNullOrEmpty(styleValue)
                            && string.Compare(currentInlineStyle.GetAttribute(styleName), styleValue) == 0))
                    {
                        return true;
                    }
                }
                return false;
            }
            return (value != null && string.Equals(currentValue, value)) || (value == null && element.HasAttribute(name));
        }

        // Determines whether a node can be surrounded with XML element of specified name
        private bool CanNodeBeEnclosedInElement(XmlNode node, string elementName)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (elementName == null)
                throw new ArgumentNullException("elementName");
            if (string.Equals(elementName.Trim(), string.Empty))
                throw new ArgumentException();

            // Text can always be enclosed. Otherwise the new element must be known to the schema
            // and either allow the node's tag as content or compare Equal or Higher against the
            // node's schema entry.
            if (XmlNodeHelper.IsTextNode(node))
                return true;

            C1.Win.Xhtml.XHTMLSchema.Element applyingElement = _editor.XMLValidator.GetSchemaElement(elementName);
            if (applyingElement == null)
                return false;

            if (applyingElement.CanContainTag(node.Name))
                return true;

            C1.Win.Xhtml.XHTMLSchema.Element nodeElement = _editor.XMLValidator.GetSchemaElement(node.Name);
            if (nodeElement == null)
                return false;

            C1.Win.Xhtml.XHTMLSchema.Element.CompareResult result = applyingElement.Compare(nodeElement);
            return result == C1.Win.Xhtml.XHTMLSchema.Element.CompareResult.Equal || result == C1.Win.Xhtml.XHTMLSchema.Element.CompareResult.Higher;
        }

        /// <summary>
        /// Replacement happens only between paragraph elements, such as a p becoming an h1; names
        /// unknown to the schema never qualify.
        /// </summary>
        private bool CanNodeBeReplacedByElement(XmlNode node, string elementName)
        {
            C1.Win.Xhtml.XHTMLSchema.Element nodeElement = _editor.XMLValidator.GetSchemaElement(node.Name);
            C1.Win.Xhtml.XHTMLSchema.Element newElement = _editor.XMLValidator.GetSchemaElement(elementName);

            return (nodeElement != null) && (newElement != null) && nodeElement.IsParagraphElement() && newElement.IsParagraphElement();
        }

        /// <summary>
        /// Moves all children of an element into a new child element of the given name. The new
        /// element is appended first and serves as the stop marker while the earlier children move
        /// in. &lt;p&gt;a&lt;b&gt;c&lt;/b&gt;&lt;/p&gt; with em becomes
        /// &lt;p&gt;&lt;em&gt;a&lt;b&gt;c&lt;/b&gt;&lt;/em&gt;&lt;/p&gt;. Text nodes and empty
        /// elements give null and stay unchanged.
        /// </summary>
        private XmlElement EncloseElementContentInNewChildElement(XmlNode node, string elementName)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            // Create new element
            XmlElement childElement = null;
            if (node.NodeType == XmlNodeType.Element && node.HasChildNodes)
            {
                childElement = node.OwnerDocument.CreateElement(elementName, node.NamespaceURI);
                node.AppendChild(childElement);

                // Move all child nodes from <node> to <newElement>
                XmlNode newParentNodeNextSibling;
                XmlNode newNode = node.FirstChild;
                while (newNode != childElement)
                {
                    newParentNodeNextSibling = newNode.NextSibling;
                    childElement.AppendChild(newNode);
                    newNode = newParentNodeNextSibling;
                }
            }
            return childElement;
        }

        /// <summary>
        /// A null value removes the attribute; other values go through SetAttribute, which merges
        /// style properties. A span or div left with no attributes is unwrapped, so no empty
        /// wrapper remains.
        /// </summary>
        private void AddAttributesToElement(XmlElement element, IDictionary<string, string> attributes)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            if (attributes == null)
                throw new ArgumentNullException("attributes");

            // Add new attributes
            foreach (KeyValuePair<string, string> attr in attributes)
            {
                string name = attr.Key;
                string value = attr.Value;

                if (value == null)
                {
                    if (element.HasAttribute(name))
                        element.RemoveAttribute(name);
                }
                else
                {
                    SetAttribute(element, name, value);
                }
            }

            if ((element.Name == "span" || element.Name == "div") && !XmlNodeHelper.NodeHasAttributes(element))
                OmitSpecificElementButLeaveItsContent(element);
        }

        /// <summary>
        /// Merges style declarations: each property in the new value overrides the same property,
        /// and the others stay. 'color:red;font-size:9pt' plus 'color:blue' keeps font-size and
        /// sets color to blue. The attribute is written only when its text changes. Other
        /// attributes are replaced directly.
        /// </summary>
        private void SetAttribute(XmlElement element, string name, string value)
        {
            if (element == null)
                return;

            string currentValue = element.GetAttribute(name);
            if (string.Compare(name, "style", true) == 0)
            {
                InlineStyleSupport currentInlineStyle = new InlineStyleSupport(currentValue);
                InlineStyleSupport newInlineStyle = new InlineStyleSupport(value);

                foreach (string styleName in newInlineStyle.Attributes)
                {
                    currentInlineStyle.SetAttribute(styleName, newInlineStyle.GetAttribute(styleName));
                }
                value = currentInlineStyle.ToString();
            }

            if (currentValue != value)
                element.SetAttribute(name, value);
        }

        /// <summary>
        /// Removes each requested attribute by trimmed name, then unwraps a span or div left
        /// without attributes.
        /// </summary>
        private void RemoveSpecificAttributes(XmlElement element, IDictionary<string, string> attributes)
        {
            if (element != null && element.HasAttributes && attributes != null)
            {
                foreach (KeyValuePair<string, string> pair in attributes)
                {
                    string attrName = pair.Key.Trim();
                    string attrValue = pair.Value;
                    RemoveAttribute(element, attrName, attrValue);
                }

                if ((element.Name == "span" || element.Name == "div") && !XmlNodeHelper.NodeHasAttributes(element))
                    OmitSpecificElementButLeaveItsContent(element);
            }
        }

        /// <summary>
        /// For style with a value, each listed property is removed when it is given without a value
        /// or its current value is equal; the attribute is dropped when nothing remains.
        /// 'color:red;font-weight:bold' minus 'color:red' leaves 'font-weight:bold', and minus
        /// 'color:blue' it is unchanged. Other attributes are removed when the value is null or
        /// equal.
        /// </summary>
        private void RemoveAttribute(XmlElement element, string name, string value)
        {
            string currentValue = element.GetAttribute(name);
            if (value != null && string.Compare(name, "style", true) == 0)
            {
                name = name.ToLowerInvariant();
                InlineStyleSupport currentInlineStyle = new InlineStyleSupport(currentValue);
                InlineStyleSupport styleToRemove = new InlineStyleSupport(value);

                foreach (string styleName in styleToRemove.Attributes)
                {
                    string styleValue = styleToRemove.GetAttribute(styleName);
                    if (string.IsNullOrEmpty(styleValue)
                        || (currentInlineStyle.HasAttribute(styleName)
                            && string.Compare(currentInlineStyle.GetAttribute(styleName), styleValue) == 0))
                    {
                        currentInlineStyle.RemoveAttribute(styleName);
                    }
                }
                value = currentInlineStyle.ToString();
                if (string.IsNullOrEmpty(value))
                {
                    element.RemoveAttribute(name);
                }
                else
                {
                    element.SetAttribute(name, value);
                }
            }
            else if (value == null || string.Equals(currentValue, value))
                element.RemoveAttribute(name);
        }

        /// <summary>
        /// Moves every child before the element, keeping their order, then removes the element. An
        /// element without a parent is left alone.
        /// </summary>
        private void OmitSpecificElementButLeaveItsContent(XmlElement element)
        {
            if (element != null)
            {
                XmlNode parent = element.ParentNode;
                if (parent != null)
                {
                    XmlNode next;
                    for (XmlNode child = element.FirstChild; child != null; child = next)
                    {
                        next = child.NextSibling; 
                        parent.InsertBefore(child, element);
                    }
                    XmlNodeHelper.RemoveNode(element);
                }
            }
        }


        /// <summary>
        /// Finds where a style operation works. commonScope is the container, firstNode and
        /// lastNode are the outermost nodes at each end, and the adjacent nodes bound the children
        /// of commonScope that lie wholly inside. When not read-only, boundary text nodes are split
        /// so each boundary falls on a node edge. With extend, the ends climb out of inline content
        /// to enclosing blocks. An unpositioned range, or an empty one without extend, gets null
        /// outputs.
        /// </summary>
        private void FindBoundaryNodes(Range range, bool extendForPartiallyIncludedBlockElements, bool readOnly, out XmlNode commonScope, out XmlNode firstNode, out XmlNode lastNode, out XmlNode firstAdjacentNode, out XmlNode lastAdjacentNode)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            commonScope = null;
            firstNode = null;
            lastNode = null;
            firstAdjacentNode = null;
            lastAdjacentNode = null;

            if (!range.IsPositioned)
                return;

            // An empty range reaches the search only when whole blocks are wanted.
            bool israngeIsEmpty = range.IsEmpty && !extendForPartiallyIncludedBlockElements;
            if (israngeIsEmpty)
            {
                return;
            }

            // We make a copy of initial range here
            C1TextPointer startPosition = new C1TextPointer(range.StartPosition.Editor, range.StartPosition);
            // The copies are normalized so the range's own pointers are not moved.
            C1TextPointer endPosition = new C1TextPointer(range.EndPosition.Editor, range.EndPosition);
            if (!israngeIsEmpty)
            {
                startPosition.NormalizeToLeft(false);
                endPosition.NormalizeToRight(false);
            }

            // Find common parent node
            commonScope = XmlNodeHelper.GetCommonParent(startPosition.Node, endPosition.Node);
            XmlNode currentParent;
            // Single-container case: the whole selection lies in one text node, or, with extend,
            // the scope's parent is inline.
            if ((commonScope != null &&
                (XmlNodeHelper.IsTextNode(commonScope) || israngeIsEmpty ||
                 (extendForPartiallyIncludedBlockElements && range._editor.IsInlineElement(commonScope.ParentNode.Name))))
               )
            {
                // With extend, the scope climbs from text through inline ancestors to the first
                // other element, stopping at body.
                if (extendForPartiallyIncludedBlockElements)
                {
                    if (XmlNodeHelper.IsTextNode(commonScope))
                    {
                        commonScope = commonScope.ParentNode;
                    }

                    while (range._editor.IsInlineElement(commonScope.Name) && commonScope.Name != "body")
                    {
                        commonScope = commonScope.ParentNode;
                    }
                }
                else if (!readOnly)
                {
                    // Without extend and when not read-only, the text is split at the end offset
                    // and then at the start offset, so the scope holds exactly the selected text.
                    // Offsets 2 to 4 of 'abcdef' leave the scope on the node holding 'cd'.
                    if (XmlNodeHelper.IsTextNode(commonScope))
                    {
                        XmlCharacterData textNode = commonScope as XmlCharacterData;
                        int startOffset = startPosition.Offset;
                        int endOffset = endPosition.Offset;
                        if (endOffset < textNode.Value.Length)
                        {
                            XmlNodeHelper.SplitTextNode(textNode, endOffset);
                        }
                        if (startOffset > 0 || israngeIsEmpty)
                        {
                            textNode = XmlNodeHelper.SplitTextNode(textNode, startOffset);
                        }
                        commonScope = textNode;
                    }
                    else
                    {
                        if (israngeIsEmpty)
                        {
                            commonScope = commonScope.OwnerDocument.CreateTextNode("");
                            if (startPosition.Node == startPosition.LeftNode)
                                startPosition.Node.PrependChild(commonScope);
                            else
                                startPosition.LeftNode.ParentNode.InsertAfter(commonScope, startPosition.LeftNode);
                        }
                    }
                }

                // A scope that is its parent's only child climbs to the parent, up to body, so an
                // element the selection exactly fills is treated as selected.
                while ((currentParent = commonScope.ParentNode) != null && commonScope.ParentNode.FirstChild == commonScope.ParentNode.LastChild && !string.Equals(commonScope.Name.Trim().ToLowerInvariant(), "body"))
                {
                    commonScope = currentParent;
                }

                firstNode = commonScope;
                lastNode = commonScope;
                firstAdjacentNode = firstNode;
                lastAdjacentNode = lastNode;

                // An element scope is itself the node to process, and its parent becomes the
                // container.
                if (commonScope.NodeType == XmlNodeType.Element)
                {
                    commonScope = commonScope.ParentNode;
                }
            }
            else
            {
                // Check first node
                XmlElement bodyNode = XmlNodeHelper.GetBodyElement(commonScope.OwnerDocument);
                // Start in text, without extend: the text is split at the start offset unless
                // read-only or at offset 0, and a start at the text's end moves to the next node.
                // If the end pointer used this text as its left node, it is rebuilt to refer to
                // the new part.
                if (XmlNodeHelper.IsTextNode(startPosition.Node))
                {
                    firstNode = startPosition.Node;
                    if (!extendForPartiallyIncludedBlockElements)
                    {
                        int offset = startPosition.Offset;
                        if (offset < firstNode.Value.Length)
                        {
                            if (!readOnly && offset > 0)
                            {
                                bool endPointerChanged = endPosition.LeftNode == firstNode;
                                firstNode = XmlNodeHelper.SplitTextNode(firstNode as XmlCharacterData, offset);
                                if (endPointerChanged)
                                    endPosition.MoveTo(new C1TextPointer(range._editor, endPosition.Node, endPosition.Offset, firstNode, endPosition.LeftNode));
                            }
                        }
                        else
                        {
                            firstNode = XmlNodeHelper.GetNextXmlNode(firstNode, null, false);
                        }
                    }
                }
                else
                {
                    // Start between nodes: when the right node is the left node's parent, the
                    // pointer sits just before that parent's end. The next node in document order
                    // is used instead, or null if that is body. With extend, this applies only at
                    // the end of body.
                    if (startPosition.RightNode == startPosition.LeftNode.ParentNode && (!extendForPartiallyIncludedBlockElements || (startPosition.RightNode == bodyNode)))
                    {
                        XmlNode firstValidNode = XmlNodeHelper.GetNextXmlNode(startPosition.RightNode, bodyNode, false);
                        if (firstValidNode != bodyNode)
                            firstNode = firstValidNode;
                        else firstNode = null;
                    }
                    else firstNode = startPosition.RightNode;
                }

                // End in text, without extend: the text is split at the end offset when not
                // read-only, and an end at offset 0 moves to the previous node.
                if (XmlNodeHelper.IsTextNode(endPosition.Node))
                {
                    lastNode = endPosition.Node;
                    if (!extendForPartiallyIncludedBlockElements)
                    {
                        int offset = endPosition.Offset;
                        if (offset > 0)
                        {
                            if (!readOnly && offset < lastNode.Value.Length)
                                XmlNodeHelper.SplitTextNode(lastNode as XmlCharacterData, offset);
                        }
                        else
                        {
                            lastNode = XmlNodeHelper.GetPreviousXmlNode(lastNode, null, false);
                        }
                    }
                }
                else
                {
                    // End between nodes: when the left node is the right node's parent, the
                    // pointer sits just after that parent's start. The previous node is used
                    // instead, or null if that is body.
                    if (endPosition.LeftNode == endPosition.RightNode.ParentNode && (!extendForPartiallyIncludedBlockElements || (endPosition.LeftNode == bodyNode)))
                    {
                        XmlNode lastValidNode = XmlNodeHelper.GetPreviousXmlNode(endPosition.LeftNode, bodyNode, false);
                        if (lastValidNode != bodyNode)
                            lastNode = lastValidNode;
                        else
                            lastNode = null;
                    }
                    else  lastNode = endPosition.LeftNode;
                }

                // A side that found no node means there is nothing to process.
                if (firstNode == null || lastNode == null)
                    return;

                // With extend, each end climbs out of significant text and inline elements,
                // stopping at commonScope, so whole blocks are processed.
                if (extendForPartiallyIncludedBlockElements)
                {
                    while (firstNode != commonScope)
                    {
                        if ((XmlNodeHelper.IsTextNode(firstNode) && !range._editor.XMLValidator.IsUnsignificantWhiteSpace(firstNode))
                             || range._editor.IsInlineElement(firstNode.Name))
                        {
                            firstNode = firstNode.ParentNode;
                        }
                        else
                            break;
                    }

                    while (lastNode != commonScope)
                    {
                        if ((XmlNodeHelper.IsTextNode(lastNode) && !range._editor.XMLValidator.IsUnsignificantWhiteSpace(lastNode))
                             || range._editor.IsInlineElement(lastNode.Name))
                        {
                            lastNode = lastNode.ParentNode;
                        }
                        else
                            break;
                    }
                }

                // A single node widens to each ancestor that has it as its only content, stopping
                // at body or at a bound element.
                if (firstNode == lastNode) //try to expand trivial selection to include more inner siblings
                {
                    XmlNode parent = firstNode.ParentNode;
                    while (parent != null && parent != bodyNode && !Internal.Common.IsBoundXHTMLElement(parent) && parent.HasChildNodes && parent.FirstChild == parent.LastChild)
                    {
                        firstNode = parent;
                        lastNode = parent;
                        parent = parent.ParentNode;
                    }
                }
                else
                {
                    XmlNode newFirstNode = null;
                    // A first node with no previous sibling widens to the outermost ancestor below
                    // commonScope that starts at the same place; if the widening reaches
                    // commonScope itself, that is resolved to its first child further down. The
                    // last node widens the same way at the end.
                    if (firstNode.PreviousSibling == null && !Internal.Common.IsBoundXHTMLElement(commonScope))
                    {
                        newFirstNode = XmlNodeHelper.GetPreviousXmlNode(firstNode, commonScope, false);
                    }
                    if (newFirstNode != firstNode && newFirstNode != null)
                    {
                        firstNode = newFirstNode != commonScope ? newFirstNode.NextSibling : commonScope;
                    }
                    XmlNode newLastNode = null;
                    if (lastNode.NextSibling == null && !Internal.Common.IsBoundXHTMLElement(commonScope))
                    {
                        newLastNode = XmlNodeHelper.GetNextXmlNode(lastNode, commonScope, false);
                    }
                    if (newLastNode != lastNode && newLastNode != null)
                    {
                        lastNode = newLastNode != commonScope ? newLastNode.PreviousSibling : commonScope;
                    }

                    // If widening reached commonScope on one side, that side falls back to
                    // commonScope's first or last child so both ends stay inside it.
                    if (firstNode == commonScope || lastNode == commonScope)
                    {
                        if (firstNode != lastNode)
                        {
                            if (commonScope.HasChildNodes)
                            {
                                if (firstNode == commonScope)
                                {
                                    firstNode = commonScope.FirstChild;
                                }
                                else
                                {
                                    lastNode = commonScope.LastChild;
                                }
                            }
                        }
                    }
                }

                // The container narrows to the common parent of the two ends when that lies inside
                // it.
                XmlNode commonParent = XmlNodeHelper.GetCommonParent(firstNode, lastNode);
                if (XmlNodeHelper.AreNodesInParentChildRelationship(commonParent, commonScope))
                {
                    commonScope = commonParent;
                }

                if (firstNode == lastNode)
                {
                    firstAdjacentNode = firstNode;
                    lastAdjacentNode = lastNode;
                }
                else
                {
                    // Each end walks toward commonScope until it reaches one of its children. A
                    // child that contains the end node is only partly covered, so the walk steps
                    // past it. Nodes out of document order clear every output.
                    if (XmlNodeHelper.AreNodesInRightOrder(firstNode, lastNode))
                    {
                        // Find first node node adjacent to scope
                        firstAdjacentNode = firstNode;
                        while (firstAdjacentNode != null && firstAdjacentNode != commonScope && firstAdjacentNode.ParentNode != commonScope)
                        {
                            firstAdjacentNode = XmlNodeHelper.GetNextXmlNode(firstAdjacentNode, commonScope, false);
                            if (firstAdjacentNode == commonScope)
                                firstAdjacentNode = null;
                        }
                        if (firstAdjacentNode != null && firstAdjacentNode != firstNode && firstAdjacentNode.ParentNode == commonScope && XmlNodeHelper.AreNodesInParentChildRelationship(firstAdjacentNode, firstNode))
                            firstAdjacentNode = XmlNodeHelper.GetNextXmlNode(firstAdjacentNode, bodyNode, false);

                        // Find latest node node adjacent to scope
                        lastAdjacentNode = lastNode;
                        while (lastAdjacentNode != null && lastAdjacentNode != commonScope && lastAdjacentNode.ParentNode != commonScope)
                        {
                            lastAdjacentNode = XmlNodeHelper.GetPreviousXmlNode(lastAdjacentNode, commonScope, false);
                            if (lastAdjacentNode == commonScope)
                                lastAdjacentNode = null;
                        }

                        if (lastAdjacentNode != null && lastAdjacentNode != lastNode && lastAdjacentNode.ParentNode == commonScope && XmlNodeHelper.AreNodesInParentChildRelationship(lastAdjacentNode, lastNode))
                            lastAdjacentNode = XmlNodeHelper.GetPreviousXmlNode(lastAdjacentNode, bodyNode, false);
                    }
                    else
                    {
                        firstAdjacentNode = null;
                        lastAdjacentNode = null;
                        firstNode = null;
                        lastNode = null;
                    }
                }
            }

        }

        #endregion Private methods
        #endregion Style managing.

        #region Text access methods.

        #region Private methods

        /// <summary>
        /// Builds plain text for the range. Both ends in one text node give a substring. Otherwise
        /// the start text from its offset, every node in between and the end text up to its offset
        /// are joined, and markers become '\n'. A range over
        /// &lt;p&gt;ab&lt;/p&gt;&lt;p&gt;cd&lt;/p&gt; gives "ab", a newline, then "cd".
        /// </summary>
        private string GetTextFromRange()
        {
            if (_startPosition == null)
                throw new ArgumentNullException("startPosition");
            if (_endPosition == null)
                throw new ArgumentNullException("endPosition");
            if (!_startPosition.IsPositioned)
                throw new ArgumentException();
            if (!_endPosition.IsPositioned)
                throw new ArgumentException();
            if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
                throw new ArgumentException();

            string endNodeValue = XmlNodeHelper.IsTextNode(_endPosition.Node) ? _endPosition.Node.Value : null;

            // The overloaded equality compares positions, so a collapsed range yields an empty
            // string.
            if (_startPosition == _endPosition)
                return string.Empty;

            if (_startPosition.Node == _endPosition.Node && endNodeValue != null)
            {
                int startIndex = _startPosition.Offset;
                int count = _endPosition.Offset - startIndex;
                return endNodeValue.Substring(startIndex, count);
            }

            StringBuilder result = new StringBuilder();
            bool anchoredScope = false;
            string lastNodeText = null;

            XmlNode lastNode = _endPosition.Node;
            // End in text: only the part before the offset is kept. End between nodes: a text left
            // neighbour is taken whole, while an element left neighbour sets anchoredScope, so its
            // content is read at the end.
            if (endNodeValue != null)
            {
                int endOffset = _endPosition.Offset;
                lastNodeText = endNodeValue.Substring(0, endOffset);
            }
            else if (_endPosition.LeftNode != null)
            {
                lastNode = _endPosition.LeftNode;
                if (XmlNodeHelper.IsTextNode(lastNode))
                    lastNodeText = lastNode.Value;
                else
                    anchoredScope = true;
            }
            else
                throw new InvalidOperationException();

            XmlNode node = _startPosition.Node;
            // endNodeValue is reused here for the start node's text.
            endNodeValue = XmlNodeHelper.IsTextNode(node) ? node.Value : null;
            if (endNodeValue != null)
            {
                int startOffset = _startPosition.Offset;
                // The start text from its offset, followed by a marker if it closes a block.
                result.Append(endNodeValue, startOffset, endNodeValue.Length - startOffset);
                AppendCarriageReturn(node, result);
                node = XmlNodeHelper.GetNextXmlNode(node, lastNode, true);
            }
            else if (_startPosition.RightNode != null)
                node = _startPosition.RightNode;
            else
                throw new InvalidOperationException();

            // anchoredScope stays set only when the helper finds no parent-child relation between
            // lastNode and the first node to read.
            if (anchoredScope)
                anchoredScope = !XmlNodeHelper.AreNodesInParentChildRelationship(lastNode, node);

            if (lastNode != null)
            {
                // Nodes before lastNode are read in document order, bounded by lastNode.
                while (node != null && node != lastNode)
                {
                    AppendNodeText(node, result);
                    node = XmlNodeHelper.GetNextXmlNode(node, lastNode, true);
                }
            }

            // The end text goes last, without a marker.
            if (lastNodeText != null)
                result.Append(lastNodeText);
            else if (anchoredScope)
            {
                // For an element end, reading continues through lastNode's content up to the node
                // that follows it.
                XmlNode anchorScope = XmlNodeHelper.GetNextXmlNode(lastNode, lastNode.OwnerDocument, false);
                if (anchorScope != null)
                {
                    while (node != null && node != anchorScope)
                    {
                        AppendNodeText(node, result);
                        node = XmlNodeHelper.GetNextXmlNode(node, anchorScope, true);
                    }
                }
            }

            // Markers become newlines only here, so AppendCarriageReturn can still see its own
            // last marker and avoid doubling it.
            result.Replace(_tempCarriageReturn, '\n');
            return result.ToString();
        }

        /// <summary>
        /// Text adds its value, object tags add the character U+0001, br adds '\n', and other
        /// elements add nothing. A block end after a leaf then adds a marker.
        /// </summary>
        private void AppendNodeText(XmlNode node, StringBuilder text)
        {
            if (node == null)
                return;

            if (XmlNodeHelper.IsTextNode(node))
                text.Append(node.Value ?? string.Empty);
            else if (XmlNodeHelper.IsObjectTag(node.Name, true))
                text.Append('\x0001');
            else if (string.Equals(node.Name, "br", StringComparison.OrdinalIgnoreCase))
                text.Append('\n');

            AppendCarriageReturn(node, text);
        }

        /// <summary>
        /// Adds one marker after a leaf other than body when the leaf is the last content of a
        /// block, list item or table cell. It climbs while each node is its parent's last child and
        /// stops at the first such element. A marker already at the end of the text is not
        /// repeated.
        /// </summary>
        private void AppendCarriageReturn(XmlNode node, StringBuilder text)
        {
            if (node != null && !node.HasChildNodes && (text.Length == 0 || text[text.Length - 1] != _tempCarriageReturn) && !string.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase))
            {
                XmlNode parent = node;
                while (parent.ParentNode != null && parent.ParentNode.LastChild == parent)
                {
                    parent = parent.ParentNode;
                    // The lists are compared with lower-cased names.
                    if (C1.Win.Xhtml.Common.StandardBlockXHTMLElements.Contains(parent.Name.ToLowerInvariant())
                     || Internal.Common.TableContentXHTMLElements.Contains(parent.Name.ToLowerInvariant())
                     || Internal.Common.ListItemXHTMLElements.Contains(parent.Name.ToLowerInvariant()))
                    {
                        text.Append(_tempCarriageReturn);
                        break;
                    }
                }
            }
        }

        private void SetTextForRange(string text)
        {
			SetTextForRange(text, true);
        }

		/// <summary>
		/// Replaces the range with plain text. A collapsed range inserts the text at the caret and
		/// ends up covering it. A non-collapsed range HTML-encodes the text and replaces through
		/// SetHtmlTextForRange. With withTransaction false, transaction handling is left to the
		/// caller.
		/// </summary>
		internal void SetTextForRange(string text, bool withTransaction)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (_editor == null)
				throw new ArgumentNullException("editor");
			if (_startPosition == null)
				throw new ArgumentNullException("startPosition");
			if (_endPosition == null)
				throw new ArgumentNullException("endPosition");
			if (!_startPosition.IsPositioned)
				throw new ArgumentException();
			if (!_endPosition.IsPositioned)
				throw new ArgumentException();

			if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
				throw new ArgumentException();

			bool transactionSucceeded = false;
			bool transactionExisted = _editor.HasOpenTransaction();
			try
			{
				if (withTransaction && !transactionExisted)
					_editor.BeginTransaction(Internal.StringResources.sTransactionSetRangeText);

				// Collapsed range: the text is inserted unencoded, since it becomes a text node
				// value and is never parsed as markup.
				if (_startPosition == _endPosition)
				{
					XmlNode leftNode = _startPosition.LeftNode;
					XmlNode rightNode = _startPosition.RightNode;
					XmlNode nodeForText = _startPosition.Node;

					// Create text node, fill it with text
					XmlCharacterData currentNode = nodeForText as XmlCharacterData;
					if (currentNode != null)
					{
						// In a text container, the text goes in at the offset and only the end
						// pointer moves, by the text's length, so the range covers the insertion:
						// 'abc' with 'XY' at offset 1 gives 'aXYbc' and a range from 1 to 3.
						currentNode.Data = currentNode.Data.Insert(_startPosition.Offset, text);
						_endPosition.MoveTo(new C1TextPointer(_endPosition.Editor, _endPosition.Node, _endPosition.Offset + text.Length, _endPosition.LeftNode, _endPosition.RightNode));
					}
					else if (leftNode != null && rightNode != null)
					{
						XmlNode textNode = nodeForText.OwnerDocument.CreateTextNode(text);
						// Between nodes, the new text goes after the left neighbour unless that is
						// the container, before the right neighbour unless that is the container,
						// and otherwise, in an empty container, becomes its only child.
						if (leftNode != nodeForText)
						{
							if (leftNode.ParentNode != null)
								textNode = leftNode.ParentNode.InsertAfter(textNode, leftNode);
						}
						else if (rightNode != nodeForText)
						{
							if (rightNode.ParentNode != null)
								textNode = rightNode.ParentNode.InsertBefore(textNode, rightNode);
						}
						else
						{
							textNode = nodeForText.AppendChild(textNode);
						}

						// The validator may move or drop the new text, so the pointers are
						// re-anchored only if it is still in the document, and adjacent text is
						// then merged.
						_editor.XMLValidator.CheckNode(textNode.ParentNode);

						if (XmlNodeHelper.IsNodeInDocument(textNode))
						{
							MarkupPosition newStartPosition = new MarkupPosition(textNode, true);
							MarkupPosition newEndPosition = new MarkupPosition(textNode, false);
							newStartPosition.MoveMarkupPointer(_startPosition, false);
							newEndPosition.MoveMarkupPointer(_endPosition, false);
							NormalizeContentBetweenNodes(newStartPosition.Anchor, newEndPosition.Anchor);
						}
					}
					else
						throw new InvalidOperationException();

					// Success is set before the return so the finally block commits.
					transactionSucceeded = true;
					return;
				}

				// Encoding makes markup characters literal before the text is parsed: 'a<b'
				// becomes 'a&lt;b'.
				text = System.Web.HttpUtility.HtmlEncode(text);
				// Its result decides commit or rollback of a transaction begun here.
				transactionSucceeded = SetHtmlTextForRange(text, withTransaction);
			}
			finally
			{
				if (withTransaction && !transactionExisted)
				{
					if (transactionSucceeded)
						_editor.CommitTransaction();
					else
						_editor.RollbackTransaction();
				}
			}
		}

        /// <summary>
        /// Returns the range as markup, with the editor locked while reading. Inside one text node,
        /// the encoded part is wrapped in its parent's tag name, so 'ell' of
        /// &lt;b&gt;hello&lt;/b&gt; gives &lt;b&gt;ell&lt;/b&gt;. Between nodes in one container,
        /// clones of the covered siblings are joined. Otherwise the common ancestor is cloned and
        /// trimmed to the range, its own tag included. IDs are removed from every copy.
        /// </summary>
        private string GetHtmlTextFromRange()
        {
            if (_startPosition == null)
                throw new ArgumentNullException("startPosition");
            if (_endPosition == null)
                throw new ArgumentNullException("endPosition");
            if (!_startPosition.IsPositioned)
                throw new ArgumentException();
            if (!_endPosition.IsPositioned)
                throw new ArgumentException();

            if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
                throw new ArgumentException();

            XmlDocument xmlDocument = _startPosition.Node.OwnerDocument;
            string returnValue;
            try
            {
                _editor.Lock();

                if (_startPosition == _endPosition)
                    returnValue = string.Empty;

                else if (_startPosition.Node == _endPosition.Node)
                {
                    if (XmlNodeHelper.IsTextNode(_startPosition.Node))
                    {
                        XmlNode node = _startPosition.Node;
                        // HtmlEncode keeps the returned markup well-formed when the text contains
                        // < or &.
                        string text = System.Web.HttpUtility.HtmlEncode(node.Value.Substring(_startPosition.Offset, _endPosition.Offset - _startPosition.Offset));
                        returnValue = text != string.Empty ? string.Format("<{0}>{1}</{0}>", node.ParentNode.Name, text) : string.Empty;
                    }
                    else
                    {
                        XmlDocumentFragment xmlFragment = xmlDocument.CreateDocumentFragment();
                        // Siblings from the start's right neighbour up to, but not including, the
                        // end's right neighbour.
                        for (XmlNode node = _startPosition.RightNode; node != _endPosition.RightNode && node != null; node = node.NextSibling)
                        {
                            xmlFragment.AppendChild(node.Clone());
                        }
                        _editor.XMLValidator.RemoveIDs(xmlFragment);
                        returnValue = xmlFragment.InnerXml;
                    }
                }
                else
                {
                    XmlNode commonParentNode = XmlNodeHelper.GetCommonParent(_startPosition.Node, _endPosition.Node);
                    // Work happens on a clone, so the document is unchanged; GetIndexByNode and
                    // GetNodeByIndex map each end into the clone by position.
                    XmlNode clone = commonParentNode.Clone();

                    XmlNode firstNode;
                    if (XmlNodeHelper.IsTextNode(_startPosition.Node))
                    {
                        // create branch from common ancestor that leads to the text node
                        firstNode = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(_startPosition.Node, commonParentNode), clone);

                        // The first text is cut to the part after the start offset; a start at its
                        // end moves to the following node.
                        string nodeText = firstNode.Value;
                        if (_startPosition.Offset < nodeText.Length)
                            firstNode.Value = nodeText.Substring(_startPosition.Offset, nodeText.Length - _startPosition.Offset);
                        else
                            firstNode = firstNode.NextSibling ?? firstNode.ParentNode.NextSibling ?? firstNode.ParentNode;
                    }
                    else
                    {
                        // Start between nodes: the right neighbour, or the following node when the
                        // pointer sits at its parent's end, mapped into the clone.
                        firstNode = (_startPosition.RightNode != _startPosition.LeftNode.ParentNode) ?
                                     _startPosition.RightNode : XmlNodeHelper.GetNextXmlNode(_startPosition.RightNode, null, false);

                        firstNode = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(firstNode, commonParentNode), clone);
                    }

                    XmlNode lastNode;
                    if (XmlNodeHelper.IsTextNode(_endPosition.Node))
                    {
                        lastNode = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(_endPosition.Node, commonParentNode), clone);
                        string nodeText = lastNode.Value;
                        // The last text is cut to the part before the end offset; an end at offset
                        // 0 moves to the preceding node.
                        if (_endPosition.Offset > 0)
                            lastNode.Value = nodeText.Substring(0, _endPosition.Offset);
                        else
                            lastNode = lastNode.PreviousSibling ?? lastNode.ParentNode.PreviousSibling ?? lastNode.ParentNode;
                    }
                    else
                    {
                        // End between nodes: the left neighbour, mapped into the clone.
                        lastNode = _endPosition.LeftNode;
                        lastNode = XmlNodeHelper.GetNodeByIndex(XmlNodeHelper.GetIndexByNode(lastNode, commonParentNode), clone);
                    }

                    // Remove trailing siblings of firstNode
                    XmlNode currentNode = XmlNodeHelper.GetNextXmlNode(clone, firstNode, true);
                    // Removes the nodes before firstNode, keeping and entering the ones the helper
                    // relates to firstNode, i.e. its path from the clone.
                    while (currentNode != firstNode)
                    {
                        bool removeSibling = XmlNodeHelper.AreNodesInParentChildRelationship(currentNode, firstNode);
                        XmlNode nextNode = removeSibling ?
                            XmlNodeHelper.GetNextXmlNode(currentNode, firstNode, true) :
                            XmlNodeHelper.GetNextXmlNode(currentNode, firstNode, false);

                        if (!removeSibling)
                            // Remove current node
                            currentNode.ParentNode.RemoveChild(currentNode);
                        currentNode = nextNode;
                    }

                    // Remove preceding siblings of lastNode
                    currentNode = XmlNodeHelper.GetNextXmlNode(lastNode, clone, false);
                    // Removes the nodes after lastNode to the end of the clone, entering related
                    // nodes instead of removing them.
                    while (currentNode != clone)
                    {
                        bool removeSibling = XmlNodeHelper.AreNodesInParentChildRelationship(currentNode, lastNode);
                        XmlNode nextNode = removeSibling ?
                            XmlNodeHelper.GetNextXmlNode(currentNode, clone, true) :
                            XmlNodeHelper.GetNextXmlNode(currentNode, clone, false);

                        if (!removeSibling)
                            // Remove current node
                            currentNode.ParentNode.RemoveChild(currentNode);
                        currentNode = nextNode;
                    }

                    _editor.XMLValidator.RemoveIDs(clone);
                    returnValue = clone.OuterXml;
                }
            }
            finally
            {
                // Unlocks the editor even when reading fails.
                _editor.Unlock();
            }
            return returnValue;
        }

        private bool SetHtmlTextForRange(string text)
        {
            return SetHtmlTextForRange(text, true);
        }
        /// <summary>
        /// Replaces the range with markup. converterHtml turns the text into XHTML, which is parsed
        /// into a fragment and inserted by ReplaceRangeContentByXmlNode. Markup that does not parse
        /// is swallowed: the result is false, and a transaction begun here is rolled back.
        /// </summary>
        private bool SetHtmlTextForRange(string text, bool withTransaction)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            if (_editor == null)
                throw new ArgumentNullException("editor");
            if (_startPosition == null)
                throw new ArgumentNullException("startPosition");
            if (_endPosition == null)
                throw new ArgumentNullException("endPosition");
            if (!_startPosition.IsPositioned)
                throw new ArgumentException();
            if (!_endPosition.IsPositioned)
                throw new ArgumentException();

            if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
                throw new ArgumentException();

            bool transactionSucceeded = false;
            bool transactionExisted = _editor.HasOpenTransaction();

            try
            {
                if (withTransaction && !transactionExisted)
                    _editor.BeginTransaction(Internal.StringResources.sTransactionWriteXML);

                XmlDocumentFragment documentFragment = _startPosition.Node.OwnerDocument.CreateDocumentFragment();
                // Setting InnerXml parses the converted text; a malformed result raises the
                // XmlException caught below.
                documentFragment.InnerXml = ConvertFromHTMLText(text);
                transactionSucceeded = ReplaceRangeContentByXmlNode(documentFragment, withTransaction);
            }
            catch (XmlException)
            {
                // There is an exception while trying to build fragment from text
            }
            finally
            {
                if (withTransaction && !transactionExisted)
                {
                    if (transactionSucceeded)
                        _editor.CommitTransaction();
                    else
                        _editor.RollbackTransaction();
                }
            }
            // False after a parse failure.
            return transactionSucceeded;
        }

        private bool ReplaceRangeContentByXmlNode(XmlNode nodeToInsert)
        {
            return ReplaceRangeContentByXmlNode(nodeToInsert, true);
        }
        /// <summary>
        /// Deletes the range content, inserts nodeToInsert in its place and sets the range around
        /// what was inserted. If validation removes everything, the range collapses at the
        /// insertion point.
        /// </summary>
        private bool ReplaceRangeContentByXmlNode(XmlNode nodeToInsert, bool withTransaction)
        {
            if (_editor == null)
                throw new ArgumentNullException("editor");
            if (nodeToInsert == null)
                throw new ArgumentNullException("nodeToInsert");
            if (_startPosition == null)
                throw new ArgumentNullException("startPosition");
            if (_endPosition == null)
                throw new ArgumentNullException("endPosition");
            if (!_startPosition.IsPositioned)
                throw new ArgumentException();
            if (!_endPosition.IsPositioned)
                throw new ArgumentException();
            if (_startPosition.Node.OwnerDocument != _endPosition.Node.OwnerDocument)
                throw new ArgumentException();

            bool transactionSucceeded = false;
            bool transactionExisted = _editor.HasOpenTransaction();

            try
            {
                if (withTransaction && !transactionExisted)
                    _editor.BeginTransaction(Internal.StringResources.sTransactionWriteXML);

                XmlDocument xmlDocument = _startPosition.Node.OwnerDocument;
                XmlNode pivotNode = null;
                // A text node when both ends share one; otherwise the element whose content is
                // replaced.
                XmlNode parentNode = XmlNodeHelper.GetCommonParent(_startPosition.Node, _endPosition.Node);

                // Both ends in one text node: the head before the start stays, and the tail after
                // the end becomes the pivot. For 'hello world', offsets 0 to 5 keep ' world' as
                // the pivot; 6 to 11 shorten the node to 'hello ' and insert after it. A fully
                // selected node is removed, and its parent becomes the container.
                if (XmlNodeHelper.IsTextNode(parentNode))
                {
                    bool isParentResolved = false;
                    string nodeValue = parentNode.Value;
                    if (_endPosition.Offset < nodeValue.Length)
                    {
                        int index = _endPosition.Offset;
                        string text = nodeValue.Substring(index, nodeValue.Length - index);
                        if (_startPosition.Offset > 0)
                        {
                            parentNode.Value = nodeValue.Substring(0, _startPosition.Offset);
                            XmlNode tailNode = (XmlNode)xmlDocument.CreateTextNode(text);
                            pivotNode = parentNode.ParentNode.InsertAfter(tailNode, parentNode);
                        }
                        else
                        {
                            parentNode.Value = text;
                            pivotNode = parentNode;
                        }
                    }
                    else
                    {
                        pivotNode = parentNode.NextSibling;
                        if (_startPosition.Offset > 0)
                        {
                            parentNode.Value = nodeValue.Substring(0, _startPosition.Offset);
                        }
                        else
                        {
                            XmlNode removedNode = parentNode;
                            parentNode = parentNode.ParentNode;
                            parentNode.RemoveChild(removedNode);
                            isParentResolved = true;
                        }
                    }

                    // Insertion always happens in an element, so a text scope hands over to its
                    // parent.
                    if (!isParentResolved)
                        parentNode = parentNode.ParentNode;
                }
                else
                {
                    XmlNode stopNode;
                    // End in text: its text is cut to the part after the offset and becomes the
                    // stop node; an end at the text's end stops at the next node instead.
                    if (XmlNodeHelper.IsTextNode(_endPosition.Node))
                    {
                        string nodeValue = _endPosition.Node.Value;
                        int index = _endPosition.Offset;
                        stopNode = _endPosition.Node;
                        if (index < nodeValue.Length)
                            _endPosition.Node.Value = nodeValue.Substring(index, nodeValue.Length - index);
                        else
                            stopNode = XmlNodeHelper.GetNextXmlNode(stopNode, parentNode, false);
                    }
                    else
                    {
                        // End between nodes: the right neighbour is the stop node, or the next
                        // node when the pointer sits at its parent's end.
                        stopNode = _endPosition.RightNode;
                        if (stopNode == _endPosition.LeftNode.ParentNode && stopNode != parentNode)
                            stopNode = XmlNodeHelper.GetNextXmlNode(stopNode, parentNode, false);
                    }

                    // A stop node below the container's children: the walk up to the container's
                    // child holding it collects every earlier sibling at each level. Those
                    // siblings are removed, and that child becomes the stop node.
                    if (stopNode.ParentNode != parentNode && stopNode != parentNode)
                    {
                        IList<XmlNode> list = new List<XmlNode>();
                        XmlNode currentNode = stopNode.PreviousSibling ?? stopNode.ParentNode;
                        XmlNode nextNode;
                        while (currentNode.ParentNode != parentNode)
                        {
                            if (currentNode == stopNode.PreviousSibling)
                                list.Add(currentNode);

                            stopNode = currentNode;
                            nextNode = stopNode.PreviousSibling ?? stopNode.ParentNode;
                            currentNode = nextNode;
                        }
                        stopNode = currentNode;
                        foreach (XmlNode node in list)
                        {
                            node.ParentNode.RemoveChild(node);
                        }
                        list.Clear();
                        list = null;
                    }

                    // Start in text: its text is cut to the part before the offset, or the node is
                    // removed at offset 0. Every node up to the stop node is then removed.
                    if (XmlNodeHelper.IsTextNode(_startPosition.Node))
                    {
                        XmlNode textNode = _startPosition.Node;
                        XmlNode nextNode = XmlNodeHelper.GetNextXmlNode(textNode, parentNode, false);
                        int index = _startPosition.Offset;
                        if (index > 0)
                            textNode.Value = textNode.Value.Substring(0, index);
                        else
                            textNode.ParentNode.RemoveChild(textNode);

                        // Each next node is taken before the current one is removed.
                        while (nextNode != stopNode)
                        {
                            XmlNode newNextNode = XmlNodeHelper.GetNextXmlNode(nextNode, stopNode, false);
                            nextNode.ParentNode.RemoveChild(nextNode);
                            nextNode = newNextNode;
                        }
                    }
                    else
                    {
                        // Start between nodes: removal begins at the right neighbour, or after it
                        // when the pointer sits at its parent's end.
                        XmlNode nextNode = _startPosition.RightNode;
                        if (nextNode == _startPosition.LeftNode.ParentNode && nextNode != parentNode)
                        {
                            nextNode = XmlNodeHelper.GetNextXmlNode(nextNode, parentNode, false);
                        }

                        while (nextNode != stopNode)
                        {
                            XmlNode newNextNode = XmlNodeHelper.GetNextXmlNode(nextNode, stopNode, false);
                            nextNode.ParentNode.RemoveChild(nextNode);
                            nextNode = newNextNode;
                        }
                    }

                    // A stop node equal to the container means insertion at its end.
                    if (stopNode != parentNode)
                        pivotNode = stopNode;
                }

                // The fragment's children are captured first, because inserting a fragment moves
                // them out of it.
                XmlNode[] array = nodeToInsert.NodeType == XmlNodeType.DocumentFragment ? XmlNodeHelper.GetChildrenArray(nodeToInsert) : new XmlNode[] { nodeToInsert };

                // Insertion goes before the pivot, or at the end of the container.
                if (pivotNode != null)
                    parentNode.InsertBefore(nodeToInsert, pivotNode);
                else
                    parentNode.AppendChild(nodeToInsert);

                // The validator may move or drop inserted nodes; the first and last that stay in
                // the document define the new range.
                _editor.XMLValidator.CheckNode(parentNode);

                XmlNode startNode = null;
                XmlNode endNode = null;

                bool isFirstNode = true;
                foreach (XmlNode node in array)
                {
                    if (node != null && XmlNodeHelper.IsNodeInDocument(node))
                    {
                        if (isFirstNode)
                        {
                            startNode = node;
                            isFirstNode = false;
                        }
                        endNode = node;
                    }
                }

                MarkupPosition newStartPosition = null;
                MarkupPosition newEndPosition = null;

                // If no inserted node survived, both markers sit at the pivot, or at the container
                // when there is none, and the end collapses onto the start.
                if (startNode != null)
                    newStartPosition = new MarkupPosition(startNode, true);
                else
                    newStartPosition = new MarkupPosition((pivotNode != null) ? pivotNode : parentNode, MarkupPosition.Where.Left);

                if (endNode != null)
                    newEndPosition = new MarkupPosition(endNode, false);
                else
                    newEndPosition = new MarkupPosition((pivotNode != null) ? pivotNode : parentNode, MarkupPosition.Where.Right);

                // The start is always re-anchored; the end only when a node survived.
                newStartPosition.MoveMarkupPointer(_startPosition, true);

                if (endNode != null)
                    newEndPosition.MoveMarkupPointer(_endPosition, true);
                else
                    _endPosition.MoveTo(_startPosition);

                // Text next to the inserted content is merged with it.
                NormalizeContentBetweenNodes(newStartPosition.Anchor, newEndPosition.Anchor);
                transactionSucceeded = true;
            }
            finally
            {
                if (withTransaction && !transactionExisted)
                {
                    if (transactionSucceeded)
                        _editor.CommitTransaction();
                    else
                        _editor.RollbackTransaction();
                }
            }
            return transactionSucceeded;
        }

        private string ConvertFromHTMLText( string text )
        {
            // converterHtml belongs to this instance and produces the XHTML string that
            // SetHtmlTextForRange parses.
            return converterHtml.Convert(text);
        }

        #endregion
        #region Static methods
        /// <summary>
        /// Character index of the selection start in the HTML document. The range is moved back to
        /// the beginning, and move returns the signed number of characters actually moved. A start
        /// after 12 characters gives -12, so the result is 12. Control selections give 0.
        /// </summary>
        internal static int GetSelectionStart(IHTMLDocument2 htmlDocument)
        {
            // The current selection range
            object selectionObject = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

            if (selectionObject is IHTMLTxtRange)
            {
                IHTMLTxtRange htmlTxtRange = selectionObject as IHTMLTxtRange;
                if (htmlTxtRange == null)
                    return 0;
                return -htmlTxtRange.move("character", -int.MaxValue);
            }

            // Empty range or control range -- this cannot be processed the same
            // way as the text range
            return 0;
        }

        /// <summary>
        /// Moves the selection's start to the beginning and then value characters forward, leaving
        /// the end where it was, and selects the result.
        /// </summary>
        internal static void SetSelectionStart(IHTMLDocument2 htmlDocument, int value)
        {
            // The current selection range
            object selectionObject = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

            if (selectionObject is IHTMLTxtRange)
            {
                IHTMLTxtRange htmlTxtRange = selectionObject as IHTMLTxtRange;
                if (htmlTxtRange != null)
                {
                    htmlTxtRange.moveStart("character", -int.MaxValue);
                    htmlTxtRange.moveStart("character", value);
                    htmlTxtRange.select();
                }
            }
        }

        /// <summary>
        /// Collapses the selection to its start, then extends the end by value characters, giving a
        /// selection of that length.
        /// </summary>
        internal static void SetSelectionLength(IHTMLDocument2 htmlDocument, int value)
        {
            // The current selection range
            object selectionObject = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();

            if (selectionObject is IHTMLTxtRange)
            {
                IHTMLTxtRange htmlTxtRange = selectionObject as IHTMLTxtRange;
                if (htmlTxtRange != null)
                {
                    htmlTxtRange.collapse(true);
                    htmlTxtRange.moveEnd("character", value);
                    htmlTxtRange.select();
                }
            }
        }

        /// <summary>
        /// Converter used by ConvertFromHTMLText; each Range holds its own.
        /// </summary>
        private C1.Win.Xhtml.XHTMLConverter converterHtml = new XHTMLConverter(36);
        internal static void SetSelectionStartLength(IHTMLDocument2 htmlDocument, int start, int length)
        {
            Internal.Common.SetSelection(htmlDocument, start, length);
        }

        /// <summary>
        /// Maps the HTML control's selection onto the XML document. A control selection, made of
        /// whole elements, gives a range from just before the first element to just after the last,
        /// or null if either has no XML counterpart. A text selection becomes two markup pointers,
        /// each translated with GetXmlMarkupPointer. COM objects are released once used.
        /// </summary>
        internal static Range GetSelectionRangeFromHtmlDocument(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument)
        {
            C1TextPointer startTextPosition = null;
            C1TextPointer endTextPosition = null;

            // The selection in terms of HTML
            object selectionObject = ((IHTMLSelectionObject)htmlDocument.selection).CreateRange();
            if (selectionObject is IHTMLControlRange)
            {
                IHTMLControlRange htmlControlSelection = selectionObject as IHTMLControlRange;
                XmlNode resultNode;

                int length = htmlControlSelection.Length;

                IHTMLElement htmlElement1 = htmlControlSelection.Item(0);
                IHTMLElement htmlElement2 = htmlControlSelection.Item(length - 1);

                Internal.Common.ReleaseComObject(htmlControlSelection);

                XmlElement xmlNode;

                if (!Internal.Common.TryGetXmlElement(xmlDocument, out xmlNode, htmlElement1))
                    return null;

                resultNode = xmlNode;
                // The start sits before the first element, in its parent.
                startTextPosition = new C1TextPointer(editor, resultNode.ParentNode, 0, resultNode.PreviousSibling ?? resultNode.ParentNode, resultNode);

                if (htmlElement1 != htmlElement2)
                {
                    if (!Internal.Common.TryGetXmlElement(xmlDocument, out xmlNode, htmlElement2))
                        return null;
                    resultNode = xmlNode;
                }
                // The end sits after the last element, or after the only one when just one is
                // selected.
                endTextPosition = new C1TextPointer(editor, resultNode.ParentNode, 0, resultNode, resultNode.NextSibling ?? resultNode.ParentNode);

                Internal.Common.ReleaseComObject(htmlElement1);
                Internal.Common.ReleaseComObject(htmlElement2);
            }
            else if (selectionObject is IHTMLTxtRange)
            {
                IHTMLTxtRange htmlTxtRange = selectionObject as IHTMLTxtRange;
                IMarkupServices markupServices = htmlDocument as IMarkupServices;

                // Get markup pointers 
                IMarkupPointer htmlTextPosition1;
                markupServices.CreateMarkupPointer(out htmlTextPosition1);
                IMarkupPointer htmlTextPosition2;
                markupServices.CreateMarkupPointer(out htmlTextPosition2);
                // Fills the two markup pointers with the text range's bounds.
                markupServices.MovePointersToRange(htmlTxtRange, htmlTextPosition1, htmlTextPosition2);

                Internal.Common.ReleaseComObject(htmlTxtRange);

                startTextPosition = C1.Win.NormeRel.C1TextPointer.GetXmlMarkupPointer(editor, htmlTextPosition1, xmlDocument);
                bool isEqual;
                // Equal pointers share one translation, copied for the end.
                htmlTextPosition1.IsEqualTo(htmlTextPosition2, out isEqual);
                if (isEqual)
                    endTextPosition = new C1TextPointer(editor, startTextPosition);
                else
                    endTextPosition = C1TextPointer.GetXmlMarkupPointer(editor, htmlTextPosition2, xmlDocument);

                Internal.Common.ReleaseComObject(htmlTextPosition1);
                Internal.Common.ReleaseComObject(htmlTextPosition2);
            }

            // When equal positions are held by different objects, the end is set from the start so
            // the range is cleanly collapsed.
            if (startTextPosition == endTextPosition && (object)startTextPosition != (object)endTextPosition)
            {
                endTextPosition.MoveTo(startTextPosition);
            }

            Range sel = null;
            // If either pointer could not be translated, null is returned.
            if (startTextPosition != null && endTextPosition != null)
                sel = new Range(editor, startTextPosition, endTextPosition);
            return sel;
        }

        /// <summary>
        /// Collapsed range at the caret as the display services report it, or null when the caret
        /// position has no XML counterpart.
        /// </summary>
        internal static Range GetSelectionRangeFromHtmlDocumentByDisplayPointer(NormeRel editor, IHTMLDocument2 htmlDocument, XmlDocument xmlDocument)
        {
            IMarkupServices htmlMarkupServices = htmlDocument as IMarkupServices;
            IDisplayServices htmlDisplayServices = htmlDocument as IDisplayServices;
            IHTMLCaret htmlCaret = null;
            htmlDisplayServices.GetCaret(out htmlCaret);

            IMarkupPointer htmlMarkupPointer;
            htmlMarkupServices.CreateMarkupPointer(out htmlMarkupPointer);
            htmlCaret.MoveMarkupPointerToCaret(htmlMarkupPointer);
            C1TextPointer xmlCaretPosition = C1.Win.NormeRel.C1TextPointer.GetXmlMarkupPointer(editor, htmlMarkupPointer, xmlDocument);

            Internal.Common.ReleaseComObject(htmlMarkupPointer);
            Internal.Common.ReleaseComObject(htmlCaret);

            return xmlCaretPosition != null ? new Range(editor, xmlCaretPosition, xmlCaretPosition) : null;
        }

        #endregion Static methods

        #region Properties

        /// <summary>
        /// Empty when the overloaded equality holds, or when both ends share a node and sit at one
        /// offset in text or between the same neighbours.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool result = _startPosition == _endPosition;
                if (!result && _startPosition.Node == _endPosition.Node)
                {
                    bool textNode = XmlNodeHelper.IsTextNode(_startPosition.Node);
                    result = (textNode && _startPosition.Offset == _endPosition.Offset) || (!textNode && _startPosition.LeftNode == _endPosition.LeftNode && _startPosition.RightNode == _endPosition.RightNode);
                }
                return result;
            }
        }

        public C1TextPointer StartPosition
        {
            get { return _startPosition; }
        }

        public C1TextPointer EndPosition
        {
            get { return _endPosition; }
        }

        /// <summary>
        /// Both pointers must exist and be positioned; most operations return early otherwise.
        /// </summary>
        public bool IsPositioned
        {
            get { return _startPosition != null && _startPosition.IsPositioned && _endPosition != null && _endPosition.IsPositioned; }
        }

        /// <summary>
        /// The single node covered by the range, or null. Both ends must share a container, and the
        /// start's right neighbour must be the end's left neighbour. A text node selected from
        /// offset 0 to its full length is returned itself. After MoveToNode(img) this returns the
        /// img.
        /// </summary>
        public XmlNode SelectedNode 
        {
            get
            {
                if (_startPosition.Node != _endPosition.Node)
                    return null;
                else if (_startPosition.RightNode != _endPosition.LeftNode)
                    return null;
                else //nodes are equals and next to each other
                {
                    if (XmlNodeHelper.IsTextNode(CurrentScope) && _startPosition.Offset == 0 && _endPosition.Offset == CurrentScope.Value.Length)
                        return CurrentScope;
                    else
                        return _startPosition.RightNode;
                }
            }
        }
        /// <summary>
        /// The container for a caret or a range inside one node, otherwise the common parent of the
        /// two end nodes; null when not positioned.
        /// </summary>
        public XmlNode CurrentScope
        {
            get
            {
                XmlNode node = null;
                if (IsPositioned)
                {
                    if (IsEmpty || _startPosition.Node == _endPosition.Node)
                        node = _startPosition.Node;
                    else
                        node = XmlNodeHelper.GetCommonParent(_startPosition.Node, _endPosition.Node);
                }
                return node;
            }
        }

        /// <summary>
        /// null when not positioned; setting the text on an unpositioned range is ignored.
        /// </summary>
        public string Text
        {
            get
            {
                if (!IsPositioned)
                    return null;
                return GetTextFromRange();
            }
            set
            {
                if (IsPositioned)
                    SetTextForRange(value);
            }
        }

        /// <summary>
        /// Same positioning rules as Text; the setter discards the success result.
        /// </summary>
        public string HtmlText
        {
            get
            {
                if (!IsPositioned)
                    return null;
                return GetHtmlTextFromRange();
            }
            set
            {
                if (IsPositioned)
                    SetHtmlTextForRange(value);
            }
        }

        #endregion Properties
        #endregion Text access methods.
    }
}
