namespace Presentation.Win.Xhtml {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using System.Linq;
    using System.Globalization;
    using System.Text.RegularExpressions;

    internal static class XhtmlDomHelpers {
        /// <summary>
        /// Determines if the Node represented by the first paramater is an ancestor of the node
        /// possibly represented by the second paramater
        /// </summary>
        /// <param name="first">
        /// Potential parent of the node in <paramref name="subsequent"/>
        /// </param>
        /// <param name="subsequent">
        /// Potential child of the node <paramref name="first"/>
        /// </param>
        /// <returns>
        /// true if the node in <paramref name="first"/> is a parent of the node contained in
        /// <paramref name="subsequent"/>
        /// </returns>
        public static bool IsAncestor(XmlNode first, XmlNode subsequent) {
            bool isAncestor = false;
            if (first != null && subsequent != null) {
                if (first.OwnerDocument == subsequent.OwnerDocument) {
                    XmlNode currNode = subsequent.ParentNode;
                    while (currNode != null) {
                        if (currNode == first) {
                            isAncestor = true;
                            break;
                        }
                        currNode = currNode.ParentNode;
                    }
                }
            }
            return isAncestor;
        }

        /// <summary>
        /// Determine if the subsequent node can be reached from the first node
        /// by walking forward through the document.
        /// </summary>
        /// <param name="firstNode">The first known node</param>
        /// <param name="subsequentNode">The subsequent node</param>
        /// <returns>
        /// true if the subsequent node is ahead of the first node
        /// </returns>
        public static bool IsBeforeInDocument(XmlNode firstNode, XmlNode subsequentNode) {
            // Walks forward from firstNode over descendants and following nodes, and stops when it
            // reaches subsequentNode. An equal pair counts as before. A walk that reaches the end
            // without meeting subsequentNode returns false.
            if (firstNode == null)
                throw new ArgumentNullException("firstNode");
            if (subsequentNode == null)
                throw new ArgumentNullException("subsequentNode");

            XmlNode current = firstNode;

            while (current != subsequentNode && current != null)
                current = GetNextNode(current, subsequentNode, true);

            return current != null;
        }

        /// <summary>
        /// Determine if the subsequent node is ahead of the first node at the same level.
        /// </summary>
        /// <param name="firstNode">The first known node</param>
        /// <param name="subsequentNode">The subsequent node</param>
        /// <returns>
        /// true if both nodes share a parent and the subsequent node is the first node
        /// or one of its following siblings.
        /// </returns>
        public static bool IsSiblingBefore(XmlNode firstNode, XmlNode subsequentNode) {
            if (firstNode == null)
                throw new ArgumentNullException("firstNode");
            if (subsequentNode == null)
                throw new ArgumentNullException("subsequentNode");

            // Nodes with different parents can never be siblings, so the walk starts at null and
            // the result is false. When the two nodes are the same node the result is true.
            XmlNode current = (firstNode.ParentNode != subsequentNode.ParentNode) ? null : firstNode;

            while (current != subsequentNode && current != null)
                current = current.NextSibling;

            return current != null;
        }

        // Put the given node inside a new container element.
        public static XmlElement WrapInElement(XmlNode node, string elementName) {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            // The wrapper takes the namespace of the root element, not of the node being wrapped.
            string url = node.OwnerDocument.DocumentElement.NamespaceURI;
            XmlElement parentNode = node.OwnerDocument.CreateElement(elementName, url);
            node.ParentNode.InsertBefore(parentNode, node);
            parentNode.AppendChild(node);
            return parentNode;
        }

        /// <summary>
        /// Wraps the node in a new element and sets the given attributes on it.
        /// </summary>
        /// <param name="node">
        /// The <see cref="XmlNode"/> to wrap.
        /// </param>
        /// <param name="elementName">
        /// The name for the new element.
        /// </param>
        /// <param name="elementAttributes">
        /// The attributes to add to the new element.
        /// </param>
        /// <returns>
        /// The new wrapping element.
        /// </returns>
        public static XmlElement WrapInElementWithAttributes(
                XmlNode node,
                string elementName,
                IDictionary<string, string> elementAttributes) {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            XmlElement xmlNode = WrapInElement(node, elementName);
            if (elementAttributes != null) {
                foreach (KeyValuePair<string, string> attribute in elementAttributes)
                    xmlNode.SetAttribute(attribute.Key, attribute.Value);
            }

            return xmlNode;
        }

        // Combine a range of sibling nodes by putting them
        // inside the given container element.
        public static XmlElement WrapSiblingRange(
                XmlNode firstSiblingNode,
                XmlNode lastSiblingNode,
                string elementName) {
            if (elementName == null)
                throw new ArgumentNullException("elementName");
            if (firstSiblingNode == null)
                throw new ArgumentNullException("firstSiblingNode");
            if (lastSiblingNode == null)
                throw new ArgumentNullException("lastSiblingNode");
            if (!IsSiblingBefore(firstSiblingNode, lastSiblingNode))
                throw new InvalidOperationException();

            XmlNode current = firstSiblingNode;
            // Get our namespace
            XmlElement newNode = current.OwnerDocument.CreateElement(elementName, current.NamespaceURI);
            // Inserting after the last sibling first gives the container its final position before
            // any sibling is moved. The siblings between first and last keep their order inside
            // it.
            current.ParentNode.InsertAfter(newNode, lastSiblingNode);
            current = firstSiblingNode;
            XmlNode tempNode;

            // newNode sits right after lastSiblingNode, so moving siblings out one by one from
            // firstSiblingNode always reaches newNode next and stops there. The IsSiblingBefore
            // check above guarantees the walk cannot run past it.
            while (current != newNode) {
                // It's important that we fetch the next node first,
                // because moving the current node changes its relationship
                // to its siblings.
                tempNode = current.NextSibling;
                newNode.AppendChild(current);
                current = tempNode;
            }

            return newNode;
        }

        public static XmlElement WrapSiblingRangeWithAttributes(
                XmlNode firstSiblingNode,
                XmlNode lastSiblingNode,
                string elementName,
                IDictionary<string, string> newAttributes) {
            if (elementName == null)
                throw new ArgumentNullException("elementName");
            if (firstSiblingNode == null)
                throw new ArgumentNullException("firstSiblingNode");
            if (lastSiblingNode == null)
                throw new ArgumentNullException("lastSiblingNode");
            if (!IsSiblingBefore(firstSiblingNode, lastSiblingNode))
                throw new InvalidOperationException();

            XmlElement xmlNode = WrapSiblingRange(firstSiblingNode, lastSiblingNode, elementName);
            if (xmlNode != null && newAttributes != null) {
                foreach (KeyValuePair<string, string> attribute in newAttributes)
                    xmlNode.SetAttribute(attribute.Key, attribute.Value);
            }

            return xmlNode;
        }

        // Add a number of containing parent elements around a node.
        // This method returns the outermost new parent.
        public static XmlElement WrapInElementChain(XmlNode node, string[] elementNames) {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();
            if (elementNames == null)
                throw new ArgumentNullException("elementNames");

            XmlElement parentNode = null;
            string nameSpace = node.OwnerDocument.DocumentElement.NamespaceURI;

            // Names are applied innermost first, so elementNames[0] becomes the outermost wrapper.
            // For { "ul", "li" } the result is ul > li > node, and the ul is returned.
            for (int t = elementNames.Length - 1; t >= 0; t--) {
                parentNode = node.OwnerDocument.CreateElement(elementNames[t], nameSpace);

                // The new element takes the node's place before the node is moved into it, so the
                // node's position among its siblings is kept.
                node.ParentNode.InsertBefore(parentNode, node);
                parentNode.AppendChild(node);

                // A plain p that has just been wrapped in an li or dd is unwrapped, leaving its
                // children directly in the list item. node is then reassigned to the new parent,
                // so the removed p is never used again.
                if (NeedsParagraphSplit(node, parentNode))
                    RemoveNodeShallow(node, false);

                node = parentNode;
            }

            return parentNode;
        }

        // A plain P directly inside an LI or DD is unwrapped.
        public static bool NeedsParagraphSplit(XmlNode item, XmlNode parent) {
            if (item.Name == "p") {
                if (parent.Name == "li" || parent.Name == "dd") {
                    return !HasSignificantAttributes(item);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only when every attribute is an xmlns declaration or an id that is empty
        /// or starts with the editor's own IdPrefix. Any other attribute marks the element as one
        /// that must not be unwrapped.
        /// </summary>
        public static bool HasSignificantAttributes(XmlNode element) {
            foreach (XmlAttribute attr in element.Attributes) {
                // We only allow our own IDs get removed - not something else
                if (attr.Name == "id") {
                    string id = attr.Value;
                    // Ids generated by the editor can be discarded, while any other id is user
                    // content.
                    if (string.IsNullOrEmpty(id) ||
                        id.StartsWith(XhtmlConstants.MarkupNames.IdPrefix)) {
                        continue;
                    }
                    return true;
                }

                if (attr.Name != "xmlns")
                    return true;
            }

            return false;
        }

        // Copy all attributes from one node to another.
        // This method does not clone child nodes.
        public static void CopyAttributes(XmlNode sourceNode, XmlNode destNode) {
            foreach (XmlAttribute originalAttribute in sourceNode.Attributes) {
                XmlAttribute destAttribute = sourceNode.OwnerDocument.CreateAttribute(originalAttribute.Name);
                // The copies are created by name only, so a prefixed attribute is not bound to a
                // namespace URI on the destination.
                destAttribute.Value = originalAttribute.Value;
                destNode.Attributes.Append(destAttribute);
            }
        }

        // Determines if a node has an ancestor element with the given name.
        public static bool HasAncestorNamed(XmlNode parentNode, string elementName) {
            XmlElement childElement;
            return TryFindAncestor(parentNode, elementName, out childElement);
        }

        public static bool TryFindAncestor(XmlNode node, string elementName, out XmlElement element) {
            if (node == null)
                throw new ArgumentNullException("node");
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            element = null;
            bool isChild = false;
            XmlNode current = node.ParentNode;

            while (current != null) {
                if (current.NodeType == XmlNodeType.Element &&
                        String.Equals(current.Name, elementName)) {
                    element = current as XmlElement;
                    isChild = true;
                    break;
                }

                current = current.ParentNode;
            }

            return isChild;
        }

        public static bool IsTextNode(XmlNode node) {
            return node != null &&
                (node.NodeType == XmlNodeType.Text ||
                 node.NodeType == XmlNodeType.Whitespace ||
                 node.NodeType == XmlNodeType.SignificantWhitespace);
        }

        public static bool IsInlineObjectOrBreak(XmlNode node) {
            return node != null && (IsInlineObjectName(node.Name) || node.Name == "br");
        }

        public static bool IsElement(XmlNode node) {
            return node != null && node.NodeType == XmlNodeType.Element;
        }

        /// <summary>
        /// When passed a node that represents text in the document, this method
        /// will split the node at the specified offset, making a total of two
        /// nodes - the node passed plus the new node that is returned from this
        /// method.
        /// After calling this method, the original node will contain the text
        /// from 0 to offset before this method was called, and the returned node
        /// will contain the text from offset to the original length of the
        /// original node.
        /// </summary>
        /// <param name="node">
        /// The node that contains text we are going to break.
        /// </param>
        /// <param name="offset">
        /// The offset within the text to break.
        /// </param>
        /// <returns>
        /// The new text node inserted after <paramref name="node"/>.
        /// </returns>
        public static XmlCharacterData SplitTextAt(XmlCharacterData node, int offset) {
            // The new node receives text from offset to the end. An offset equal to Length makes
            // the new node empty and leaves the original node unchanged.
            if (node == null)
                throw new ArgumentNullException("node");
            if (offset > node.Length)
                throw new ArgumentOutOfRangeException("offset");
            if (node.ParentNode == null)
                throw new InvalidOperationException();

            int length = node.Length - offset;

            // Get the chunk of text from the text node....
            string textChunk = node.Substring(offset, length);

            // ... remove the text from the current node.
            node.DeleteData(offset, length);

            // Now create a new node to hold what we plucked, and we're done!
            XmlText newNode = node.OwnerDocument.CreateTextNode(textChunk);
            node.ParentNode.InsertAfter(newNode, node);

            return newNode;
        }

        /// <summary>
        /// Splits every element from node's parent up to and including ancestorNode into a left
        /// part (the children before the split point) and the remaining right part. Each level
        /// recurses with the left piece, or with the parent when nothing significant went left, as
        /// the new split point. Returns null when ancestorNode is not an ancestor of node,
        /// otherwise the clone made at ancestorNode's level.
        /// </summary>
        internal static XmlNode SplitAncestors(XmlNode node, XmlNode ancestorNode, bool inclusive, XhtmlProcessor processor) {
            if (!IsAncestor(ancestorNode, node))
                return null;

            XmlNode parent;
            XmlNode clone;
            XmlNode firstNode;
            XmlNode leftNode;
            bool leftAdded;
            XmlNode next;

            parent = node.ParentNode;

            if (parent == null)
                return null;

            clone = parent.CloneNode(false);
            firstNode = parent.FirstChild;
            // With inclusive, node itself also goes to the left clone. Otherwise node starts the
            // part that stays in the original parent.
            leftNode = inclusive ? node.NextSibling : node;
            next = firstNode;

            // The next sibling is read before the append, because appending detaches next from
            // parent and its NextSibling no longer points into the original list.
            while (next != leftNode) {
                firstNode = next.NextSibling;
                clone.AppendChild(next);
                next = firstNode;
            }

            leftNode = parent;
            leftAdded = false;

            // A left half that holds only text the processor treats as insignificant is not
            // inserted, so the split creates no empty elements.
            if (HasSignificantChildren(clone, processor)) {
                parent.ParentNode.InsertBefore(clone, parent);
                leftNode = clone;
                leftAdded = true;
            }

            // An original parent left with nothing significant is removed, and its children are
            // dropped with it.
            if (!HasSignificantChildren(parent, processor)) {
                RemoveNodeAndNormalize(parent);
            }

            // leftAdded tells the next level whether the clone itself must move to the left side
            // (inclusive), or whether the split falls just before the parent.
            if (parent != ancestorNode)
                return SplitAncestors(leftNode, ancestorNode, leftAdded, processor);

            return clone;
        }

        /// <summary>
        /// Moves node up one level, to just after its parent. The siblings that followed it go into
        /// a shallow copy of the parent, placed after node. For p(a, X, b) lifting X gives p(a), X,
        /// p(b).
        /// </summary>
        internal static void LiftNodeOutOfParent(XmlNode node, XhtmlProcessor processor) {
            XmlNode parent = node.ParentNode;
            if (parent == null)
                return;
            XmlNode grandParent = parent.ParentNode;
            if (grandParent == null)
                return;

            XmlNode clone = parent.CloneNode(false);
            bool foundMark = false;
            List<XmlNode> children = new List<XmlNode>();

            // Only the children after node are collected. They are gathered into a list first
            // because moving them while enumerating the live ChildNodes would skip entries.
            foreach (XmlNode child in parent.ChildNodes) {
                if (foundMark) {
                    children.Add(child);
                }
                else {
                    foundMark = (child == node);
                }
            }

            foreach (XmlNode child in children) {
                clone.AppendChild(child);
            }

            // The right-hand copy is inserted before node, and node is then inserted after parent,
            // which leaves the order parent, node, copy.
            if (HasSignificantChildren(clone, processor)) {
                grandParent.InsertAfter(clone, parent);
            }

            grandParent.InsertAfter(node, parent);

            // A parent emptied of significant content is dropped. Text the processor counts as
            // insignificant still leaves it empty.
            if (!HasSignificantChildren(parent, processor)) {
                grandParent.RemoveChild(parent);
            }
        }

        public static string CollapseWhitespace(string text) {
            return WhitespaceRegex.Replace(text, Space);
        }

        // Get the next node, without stopping only at elements.
        public static XmlNode GetNextNode(XmlNode current, XmlNode lastNode, bool bChild) {
            return FindNextNode(current, lastNode, bChild, false);
        }

        // Get the next node or its following sibling in the same tree
        public static XmlNode FindNextNode(XmlNode curNode, XmlNode lastNode, bool bChild, bool bStopAtElement) {
            XmlNode nextNode = null;

            bool bStopFound = false;

            while (!bStopFound) {
                if (curNode != lastNode && curNode != null) {
                    // Any node equal to lastNode, or a null curNode, leaves nextNode unchanged, so
                    // the walk ends with the value from the previous step.
                    nextNode = (bChild && curNode.HasChildNodes) ? curNode.FirstChild : curNode.NextSibling;
                    // If currentNode doesn't have any children or next sibling look for the child or sibling of the parent
                    if (nextNode == null) {
                        XmlNode next = curNode.ParentNode;

                        while (next != null && (next.NextSibling == null) && (next != lastNode))
                            next = next.ParentNode;

                        if (next != null)
                            nextNode = (next != lastNode) ? next.NextSibling : lastNode;
                    }
                }

                // Without bStopAtElement the loop always runs exactly once.
                bStopFound = nextNode == null || !bStopAtElement || nextNode.NodeType == XmlNodeType.Element;
                if (!bStopFound)
                    curNode = nextNode;
            }

            return nextNode;
        }

        // Get the previous node and possibly its children in the same tree
        public static XmlNode GetPreviousNode(XmlNode curNode, XmlNode lastNode, bool bChild) {
            XmlNode prevNode = null;

            if ((curNode != lastNode) && (curNode != null)) {
                prevNode = (bChild && curNode.HasChildNodes) ? curNode.LastChild : curNode.PreviousSibling;

                // If currentNode doesn't have any children or previous sibling look for the child or sibling of the parent
                if (prevNode == null) {
                    XmlNode next = curNode.ParentNode;
                    while ((next != null) && (next.PreviousSibling == null) && (next != lastNode))
                        next = next.ParentNode;

                    if (next != null)
                        prevNode = (next != lastNode) ? next.PreviousSibling : lastNode;
                }
            }

            return prevNode;
        }

        // Get the node's position in its parent's child list.
        public static long GetSiblingPosition(XmlNode node) {
            long position = 0;
            XmlNode prev = node;
            while (prev.PreviousSibling != null) {
                prev = prev.PreviousSibling;
                position++;
            }

            return position;
        }

        // Return a chain of the node's parents in order starting from it's root
        // element including the passed node in the array the nodes.
        public static XmlNode[] GetAncestorChain(XmlNode node) {
            return BuildAncestorChain(node, true);
        }

        /// <summary>
        /// The result runs from the outermost node down. It includes the XmlDocument itself only
        /// when the chain reaches it, so a detached subtree yields a chain without the document.
        /// </summary>
        public static XmlNode[] BuildAncestorChain(XmlNode node, bool includeNode) {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.OwnerDocument == null)
                throw new ArgumentException();

            List<XmlNode> results = new List<XmlNode>();

            try {
                XmlDocument doc = node.OwnerDocument;
                XmlNode parent = includeNode ? node : node.ParentNode;

                while (parent != doc && parent != null) {
                    results.Add(parent);
                    parent = parent.ParentNode;
                }

                if (parent == doc)
                    results.Add(parent);

                results.Reverse();
            }
            catch {
            }

            return results.ToArray();
        }

        /// <summary>
        /// Returns the deepest node shared by both ancestor chains. When either argument is null
        /// the other is returned, and nodes in unrelated trees give null.
        /// </summary>
        public static XmlNode GetCommonAncestor(XmlNode node1, XmlNode node2) {
            if (node1 == null)
                return node2;

            if (node2 == null)
                return node1;

            XmlNode ancestor = null;

            if (node1 != node2) {
                XmlNode[] node1Ancestors = GetAncestorChain(node1);
                XmlNode[] node2Ancestors = GetAncestorChain(node2);
                int count = Math.Min(node1Ancestors.Length, node2Ancestors.Length);
                // The chains are root first, so the first mismatch marks the end of the shared
                // prefix.
                for (int t = 0; t < count; t++) {
                    if (node1Ancestors[t] != node2Ancestors[t])
                        break;
                    ancestor = node1Ancestors[t];
                }
            }
            else {
                ancestor = node1;
            }

            return ancestor;
        }

        // Get the node's one-based index to be used in an XPath expression.
        public static int GetChildOrdinal(XmlNode node, XmlNode parentNode) {
            if (node == null)
                throw new ArgumentNullException("node");
            if (parentNode == null)
                throw new ArgumentNullException("parentNode");
            // The walk below relies on node lying inside parentNode, because GetNextNode is
            // bounded by node.
            if (!IsAncestor(parentNode, node))
                throw new ArgumentException();

            int nIndex = 1;
            XmlNode siblingNode = GetNextNode(parentNode.FirstChild, node, true);
            while (siblingNode != node && siblingNode != null) {
                nIndex++;
                siblingNode = GetNextNode(siblingNode, node, true);
            }

            if (siblingNode == node)
                nIndex++;

            return nIndex;
        }

        /// <summary>
        /// Index 0 returns parentNode itself. Index n returns the n-th node in a forward walk of
        /// its descendants starting at the first child, so n = 1 is the first child.
        /// </summary>
        public static XmlNode GetChildAt(int nodeIndex, XmlNode parentNode) {
            if (parentNode == null)
                throw new ArgumentNullException("parentNode");
            if (nodeIndex < 0)
                throw new ArgumentOutOfRangeException("index");

            XmlNode node = parentNode;

            if (nodeIndex > 0) {
                node = node.FirstChild;
                // Throws if the walk runs out of nodes before reaching the index.
                for (int i = 1; i < nodeIndex; i++) {
                    if (node != null) {
                        node = GetNextNode(node, parentNode, true);
                    }
                    else {
                        throw new InvalidOperationException();
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// Returns an array containing the child nodes of the specified node, in
        /// document order.  This array is not "live", it is a collection of all
        /// child nodes at one point in time.
        /// </summary>
        /// <param name="node">
        /// The node from which to search child nodes from.
        /// </param>
        /// <returns>
        /// An array of all child nodes for the specified node.  If there are no
        /// children, an empty array is returned.
        /// </returns>
        /// <remarks>
        /// This method can be used to copy the 'live' <see cref="XmlNodeList"/>
        /// containing all child nodes of the specified node into an array.
        /// </remarks>
        public static XmlNode[] GetChildNodesArray(XmlNode node) {
            List<XmlNode> returnNodes = new List<XmlNode>();

            foreach (XmlNode childNode in node.ChildNodes)
                returnNodes.Add(childNode);

            return returnNodes.ToArray();
        }

        /// <summary>
        /// Builds selectors from the element up to, but not including, the document root. For each
        /// level the order is tag.class entries, then .class entries, then the tag alone. For
        /// example, div class "a b" inside body gives div.a, div.b, .a, .b, div, body.
        /// </summary>
        public static string[] BuildSelectorPaths(XmlElement search) {
            List<string> selectors = new List<string>();
            XmlElement root = search != null && search.OwnerDocument != null ? search.OwnerDocument.DocumentElement : null;

            while (search != null && search != root) {
                string[] classes = GetElementClasses(search);
                string s = search.Name;

                if (classes.Length > 0) {
                    foreach (string ss in classes)
                        selectors.Add(String.Format(CultureInfo.InvariantCulture, "{0}.{1}", s, ss));

                    foreach (string ss in classes)
                        selectors.Add(String.Format(CultureInfo.InvariantCulture, ".{0}", ss));
                }
                selectors.Add(s);

                XmlNode parent = search;
                // Skips any non-element parents, so the walk continues with the nearest element
                // above and ends at the document or a detached tree.
                while (parent != null && parent.ParentNode != null && parent.ParentNode.NodeType != XmlNodeType.Element)
                    parent = parent.ParentNode;

                search = parent != null ? parent.ParentNode as XmlElement : null;
            }

            string[] selector = selectors.ToArray();
            selectors.Clear();
            selectors = null;

            return selector;
        }

        public static void FlattenToText(XmlNode node) {
            string text = node.InnerText;
            XmlNode replacementNode = node.OwnerDocument.CreateTextNode(text);
            ReplaceNode(node, replacementNode, false);
        }

        // Create a duplicate of the node with a different name
        public static XmlNode CreateNodeLike(XmlNode node, string qualifiedName, bool cloneChildren) {
            return CreateNodeLikeWithOptions(node, qualifiedName, cloneChildren, true);
        }

        public static XmlNode CreateNodeLikeWithOptions(XmlNode node, string qualifiedName, bool cloneChildren, bool cloneAttributs) {
            XmlNode newNode = node.OwnerDocument.CreateNode(node.NodeType, qualifiedName, node.NamespaceURI);
            if (cloneAttributs) CopyAttributes(node, newNode);
            // Passing cloneChildren moves the children into the new node; it does not copy them.
            // Without it, the children leave the tree together with the old node.
            ReplaceNode(node, newNode, cloneChildren);
            return newNode;
        }

        public static void ReplaceNode(XmlNode nodeFrom, XmlNode nodeTo, bool copyChildren) {
            if (nodeFrom == null)
                throw new ArgumentNullException("nodeFrom");
            if (nodeTo == null)
                throw new ArgumentNullException("nodeTo");

            XmlNode domNode = nodeFrom.ParentNode;

            // A detached nodeFrom leaves both nodes untouched.
            if (domNode != null) {
                if (copyChildren) {
                    domNode.InsertBefore(nodeTo, nodeFrom);

                    while (nodeFrom.FirstChild != null)
                        nodeTo.AppendChild(nodeFrom.FirstChild);

                    domNode.RemoveChild(nodeFrom);
                }
                else {
                    domNode.ReplaceChild(nodeTo, nodeFrom);
                }
            }
        }

        /// <summary>
        /// Destroys the node together with its children, then merges the text that was on either
        /// side.
        /// </summary>
        public static void RemoveNodeAndNormalize(XmlNode node) {
            RemoveNodeShallow(node, true);
        }

        /// <summary>
        /// The flag here is destroyAllChildren. False keeps the children in the parent and leaves
        /// adjacent text unmerged.
        /// </summary>
        public static void RemoveNodeShallow(XmlNode node, bool destroyAllChildren) {
            RemoveNodeWithOptions(node, destroyAllChildren, false);
        }

        /// <summary>
        /// Removes the specified node from the document tree, optionally destroying the child nodes,
        /// or moving child nodes into the parent node to the position of the current node.
        /// </summary>
        /// <param name="node">
        /// The <see cref="XmlNode"/> to remove from the document tree.
        /// </param>
        /// <param name="destroyAllChildren">
        /// A <see cref="Boolean"/> where <c>true</c> will destroy all child nodes,
        /// and <c>false</c> will move all child nodes to the position of the current node.
        /// </param>
        /// <param name="combineTextNodes">
        /// A <see cref="Boolean"/> where <c>true</c> will combine the text nodes
        /// that become adjacent at the edges of the removed node.
        /// </param>
        public static void RemoveNodeWithOptions(XmlNode node, bool destroyAllChildren, bool combineTextNodes) {
            XmlNode parent = node.ParentNode;

            if (parent != null) {
                XmlNode firstNode = null;
                XmlNode lastNode = null;

                // If they don't want all the children to go bye-bye, move
                // them up into the parent element of the one we're removing.
                if (!destroyAllChildren) {
                    if (combineTextNodes) {
                        firstNode = node.FirstChild;
                        lastNode = node.LastChild;
                    }

                    XmlNodeList childNodes = node.ChildNodes;
                    // Inserting after node in reverse order keeps the children in their original
                    // order, because each one goes directly after node, ahead of those already
                    // moved. Indexing from the end also stays valid while the live ChildNodes list
                    // shrinks.
                    for (int t = childNodes.Count - 1; t >= 0; t--)
                        parent.InsertAfter(childNodes[t], node);
                }
                else if (combineTextNodes) {
                    firstNode = node.PreviousSibling;
                    lastNode = node.NextSibling;
                }

                // Finally, remove our node.
                parent.RemoveChild(node);

                if (combineTextNodes) {
                    MergeAdjacentText(firstNode, true);
                    MergeAdjacentText(lastNode, false);
                }
            }
        }

        // Combine a text node with its adjacent previous or next text sibling
        public static int MergeAdjacentText(XmlNode currentNode, bool bPrev) {
            bool dummy = false;
            return MergeWithSibling(currentNode, bPrev, out dummy);
        }

        /// <summary>
        /// Returns the length of the text absorbed from the sibling, or 0 when nothing was merged.
        /// For the previous sibling, a caller's offset inside currentNode must move right by that
        /// amount. For example, merging "ab" into "cd" returns 2, and offset 1 in "cd" becomes 3 in
        /// "abcd". Only a Text node absorbs a sibling, and that sibling may be whitespace.
        /// </summary>
        public static int MergeWithSibling(XmlNode currentNode, bool bPrev, out bool actuallyCombined) {
            int nAdjustOffset = 0;
            actuallyCombined = false;

            if (bPrev) {
                if (currentNode != null &&
                    currentNode.PreviousSibling != null &&
                    currentNode.PreviousSibling.ParentNode != null &&
                    currentNode.NodeType == XmlNodeType.Text &&
                    (currentNode.PreviousSibling.NodeType == XmlNodeType.Text ||
                     currentNode.PreviousSibling.NodeType == XmlNodeType.Whitespace ||
                     currentNode.PreviousSibling.NodeType == XmlNodeType.SignificantWhitespace)) {
                    nAdjustOffset = currentNode.PreviousSibling.Value.Length;
                    // The previous text is put in front so that currentNode stays the surviving
                    // node. Callers can keep their reference to it.
                    currentNode.Value = currentNode.Value.Insert(0, currentNode.PreviousSibling.Value);
                    currentNode.PreviousSibling.ParentNode.RemoveChild(currentNode.PreviousSibling);
                    actuallyCombined = true;
                }
            }
            else if (currentNode != null &&
                     currentNode.NextSibling != null &&
                     currentNode.NextSibling.ParentNode != null &&
                     currentNode.NodeType == XmlNodeType.Text) {
                if (currentNode.NextSibling.NodeType == XmlNodeType.Text ||
                    currentNode.NextSibling.NodeType == XmlNodeType.Whitespace ||
                    currentNode.NextSibling.NodeType == XmlNodeType.SignificantWhitespace) {
                    nAdjustOffset = currentNode.NextSibling.Value.Length;
                    currentNode.Value += currentNode.NextSibling.Value;
                    currentNode.NextSibling.ParentNode.RemoveChild(currentNode.NextSibling);
                    actuallyCombined = true;
                }
            }

            return nAdjustOffset;
        }

        /// <summary>
        /// A null siblingNode puts the new element first among node's children. Anything other than
        /// an element gives null and creates nothing.
        /// </summary>
        public static XmlNode InsertElementAfter(XmlNode node, string nodeName, XmlNode siblingNode) {
            if (node != null && node.NodeType == XmlNodeType.Element) {
                XmlNode newNode = node.OwnerDocument.CreateElement(nodeName, node.OwnerDocument.DocumentElement.NamespaceURI);
                if (siblingNode == null)
                    node.PrependChild(newNode);
                else
                    node.InsertAfter(newNode, siblingNode);

                return newNode;
            }

            return null;
        }

        /// <summary>
        /// Determines whether the node lies below the document's root element.
        /// </summary>
        /// <param name="node">The Node to test.</param>
        /// <returns>true if one of the node's ancestors is a child of the root element's parent chain ending at the root.</returns>
        public static bool IsUnderRootElement(XmlNode node) {
            if (node == null) {
                return false;
            }

            XmlNode parent = node.ParentNode;

            if (parent == null) {
                return false;
            }

            if (node.ParentNode == node.OwnerDocument.DocumentElement) {
                return true;
            }

            return IsUnderRootElement(parent);
        }

        public static List<XmlNode> FilterByNames(List<XmlNode> nodes, List<string> tags) {
            List<XmlNode> resultNodes = new List<XmlNode>();
            for (int pos = 0; pos < nodes.Count; pos++) {
                CollectNodesByName(nodes[pos], tags, resultNodes);
            }

            return resultNodes;
        }

        /// <summary>
        /// Given an node find a node with given name
        /// If the initial node itself is the same name then return initial node
        /// </summary>
        /// <param name="node">a node to start lookup </param>
        /// <param name="tagNames">the names searched for </param>
        /// <returns>The node found, or null on no result</returns>
        public static XmlNode FindSelfOrAncestorByNames(XmlNode node, List<string> tagNames) {
            while (node != null) {
                // Names are lower-cased before the lookup, so tagNames must hold lower-case
                // entries.
                if (tagNames.Contains(node.Name.ToLower(CultureInfo.InvariantCulture))) {
                    return node;
                }
                node = node.ParentNode;
            }

            return null;
        }

        /// <summary>
        /// Collects the leaf nodes of all the given nodes
        /// </summary>
        /// <param name="nodes">list of node</param>
        /// <returns>The leaf nodes</returns>
        public static List<XmlNode> FlattenLeafNodes(List<XmlNode> nodes) {
            List<XmlNode> resultNodes = new List<XmlNode>();
            for (int pos = 0; pos < nodes.Count; pos++) {
                CollectLeafNodes(nodes[pos], resultNodes);
            }

            return resultNodes;
        }

        /// <summary>
        /// Determines whether a node holds text, a break, a rule or an embedded object,
        /// itself or in any of its descendants.
        /// </summary>
        /// <param name="node">a node to examine</param>
        /// <returns>true if it has content or false otherwise</returns>
        public static bool HasNonEmptyContent(XmlNode node) {
            if (node.NodeType == XmlNodeType.Text ||
                node.NodeType == System.Xml.XmlNodeType.Whitespace ||
                node.NodeType == System.Xml.XmlNodeType.SignificantWhitespace)
                return node.Value.Length > 0;

            string name = node.Name;
            // If its an image or a breaking element like br we want to keep it
            if (name == "br" || name == "hr" || IsInlineObjectName(name))
                return true;

            if (node.ChildNodes.Count == 0)
                return false;

            // Recursively check child nodes for content.
            foreach (object child in node.ChildNodes)
                if (HasNonEmptyContent((XmlNode)child))
                    return true;

            // No content found.
            return false;
        }

        // ====
        // XmlDocument helpers

        /// <summary>
        /// Gets the HTML body element as an XmlElement.
        /// </summary>
        /// <param name="document">XmlDocument to search</param>
        /// <returns>The body element.</returns>
        public static XmlElement GetBody(XmlDocument document) {
            return GetSingleElementByName(document, "body");
        }

        public static XmlElement GetHead(XmlDocument document) {
            return GetSingleElementByName(document, "head");
        }

        /// <summary>
        /// Gets the HTML child element as an XmlElement.
        /// </summary>
        /// <param name="document">XmlDocument to search</param>
        /// <param name="childNodeName">The child node to return</param>
        /// <returns>The child element.</returns>
        public static XmlElement GetSingleElementByName(XmlDocument document, string childNodeName) {
            XmlElement xmlNode = null;

            if (document != null && document.DocumentElement != null &&
                    document.DocumentElement.Name.Trim().ToLower(CultureInfo.InvariantCulture) == "html") {
                XmlNodeList nodes = document.DocumentElement.GetElementsByTagName(childNodeName);

                if (nodes != null && nodes.Count == 1)
                    xmlNode = nodes[0] as XmlElement;
            }

            return xmlNode;
        }

        // === XmlEvenArgs helpers

        /// <summary>
        /// Gets the element associated with the <see cref="XmlElement"/>
        /// event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="XmlNodeChangedEventArgs"/> from which to gather the element.
        /// </param>
        /// <returns>
        /// An <see cref="XmlElement"/> that relates to the event from the
        /// node, element, or parental value of a node.
        /// </returns>
        public static XmlElement GetChangedElement(XmlNodeChangedEventArgs e) {
            if (e.Node != null && e.Node is XmlElement)
                return e.Node as XmlElement;

            if (e.OldParent != null)
                return GetOwnerElement(e.OldParent);

            if (e.NewParent != null)
                return GetOwnerElement(e.NewParent);

            return null;
        }

        /// <summary>
        /// Attributes have no ParentNode, so their OwnerElement is used. Other nodes climb until an
        /// element is found.
        /// </summary>
        public static XmlElement GetOwnerElement(XmlNode node) {
            if (node == null)
                return null;
            if (node is XmlAttribute)
                return (node as XmlAttribute).OwnerElement;
            if (node is XmlElement)
                return node as XmlElement;
            return GetOwnerElement(node.ParentNode);
        }

        public static XmlAttribute GetChangedAttribute(XmlNodeChangedEventArgs e) {
            if (e.Node != null && e.Node is XmlAttribute)
                return e.Node as XmlAttribute;

            if (e.OldParent != null && e.OldParent is XmlAttribute)
                return e.OldParent as XmlAttribute;

            if (e.NewParent != null && e.NewParent is XmlAttribute)
                return e.NewParent as XmlAttribute;

            return null;
        }

        public static string GetAttributeValue(XmlNode node, string name) {
            XmlElement element = node as XmlElement;
            return element == null ? null : element.GetAttribute(name);
        }

        /// <summary>
        /// For each listed node, merges it into a same-named, same-type neighbour that is not in
        /// the list. Members of the list are never used as merge partners for each other. With
        /// compareAttributes, attributes must match, id excepted and values compared
        /// case-insensitively.
        /// </summary>
        public static void MergeAdjacentSiblings(List<XmlNode> nodes, bool compareAttributes) {
            foreach (XmlNode node in nodes) {
                bool mergePrevious = false;
                bool mergeNext = false;

                XmlNode previous = node.PreviousSibling;
                if (previous != null && !nodes.Contains(previous) && previous.NodeType == node.NodeType && previous.Name == node.Name) {
                    if (!compareAttributes || HaveSameAttributes(previous as XmlElement, node as XmlElement))
                        mergePrevious = true;
                }

                XmlNode next = node.NextSibling;
                if (next != null && !nodes.Contains(next) && next.NodeType == node.NodeType && next.Name == node.Name) {
                    if (!compareAttributes || HaveSameAttributes(next as XmlElement, node as XmlElement))
                        mergeNext = !mergePrevious || HaveSameAttributes(previous as XmlElement, next as XmlElement);
                }

                // Moving node's children into previous also removes node, so all later steps work
                // on previous or next.
                if (mergePrevious)
                    MoveChildrenBetween(previous, node, true);

                if (mergeNext)
                    MoveChildrenBetween(mergePrevious ? previous : node, next, false);

                // Normalize joins the text nodes that end up touching at the seam of the merge.
                if (mergePrevious && !mergeNext)
                    previous.Normalize();

                if (mergeNext)
                    next.Normalize();
            }
        }

        /// <summary>
        /// With after, source's children are appended to target and source is removed. Otherwise
        /// target's children are prepended to source and target is removed. Either way one element
        /// survives and receives all the children.
        /// </summary>
        public static void MoveChildrenBetween(XmlNode target, XmlNode source, bool after) {
            XmlNode container = after ? target : source;
            bool isListContainer = (container.Name == "ol") || (container.Name == "ul") || (container.Name == "dl");
            XmlNode containerSample = after ? target.LastChild : source.FirstChild;
            // In ol, ul and dl the class of the list item at the seam is copied onto every moved
            // item with the same name, so the merged list keeps one style. An empty class means no
            // attributes are touched.
            string style = isListContainer && (containerSample != null) && (containerSample as XmlElement != null) ? (containerSample as XmlElement).GetAttribute("class") : null;
            string elementName = !String.IsNullOrEmpty(style) ? containerSample.Name : null;

            XmlNode listItem = after ? source.FirstChild : target.LastChild;

            while (listItem != null) {
                if ((listItem as XmlElement != null) && !String.IsNullOrEmpty(style) && (listItem.Name == elementName)) {
                    (listItem as XmlElement).SetAttribute("class", style);
                }

                if (after) {
                    target.AppendChild(listItem);
                }
                else {
                    source.PrependChild(listItem);
                }
                // The next item is always re-read from the end being drained, because each append
                // or prepend has just removed the previous one.
                listItem = after ? source.FirstChild : target.LastChild;
            }

            if (after) {
                RemoveNodeShallow(source, true);
            }
            else {
                RemoveNodeShallow(target, true);
            }
        }

        /// <summary>
        /// The comparison runs in both directions so that an attribute present on only one element
        /// is detected. GetAttribute returns an empty string for a missing attribute, so a missing
        /// attribute equals an empty value.
        /// </summary>
        public static bool HaveSameAttributes(XmlElement nodeA, XmlElement nodeB) {
            if (nodeA == null)
                return false;
            if (nodeB == null)
                return false;
            foreach (XmlAttribute item in nodeA.Attributes) {
                if (item.Name == "id")
                    continue;
                if (string.Compare(nodeB.GetAttribute(item.Name), item.Value, true) != 0)
                    return false;
            }
            foreach (XmlAttribute item in nodeB.Attributes) {
                if (item.Name == "id")
                    continue;
                if (string.Compare(nodeA.GetAttribute(item.Name), item.Value, true) != 0)
                    return false;
            }

            return true;
        }

        public static XmlNode GetEnclosingCell(XmlNode node) {
            if (node == null)
                return null;

            if (IsTableCellName(node.Name))
                return node;

            return GetEnclosingCell(node.ParentNode);
        }

        public static bool IsTableCell(XmlNode node) {
            return (node != null) && IsTableCellName(node.Name);
        }

        public static bool IsTableCellName(string tagName) {
            return tagName.ToLower(CultureInfo.InvariantCulture) == "td" ||
                    tagName.ToLower(CultureInfo.InvariantCulture) == "th";
        }

        public static bool IsInlineObjectName(string tagName) {
            return IsInlineObjectNameStrict(tagName, false);
        }

        /// <summary>
        /// With isOfficeDocument, textarea and button are not treated as inline objects.
        /// </summary>
        public static bool IsInlineObjectNameStrict(string tagName, bool isOfficeDocument) {
            switch (tagName.ToLower(CultureInfo.InvariantCulture)) {
                case "img":
                case "object":
                case "input":
                case "select":
                case "iframe":
                    return true;

                case "textarea":
                case "button":
                    return !isOfficeDocument;
            }

            return false;
        }

        public static bool IsParamOrOptionName(string tagName) {
            switch (tagName.ToLowerInvariant()) {
                case "param":
                case "optgroup":
                case "option":
                    return true;
            }

            return false;
        }

        public static string GetAttributeOrDefault(XmlAttributeCollection attributes, string attribute, string defaultValue) {
            XmlAttribute attr = attributes[attribute];
            return (attr == null) ? defaultValue : attr.Value;
        }

        /// <summary>
        /// Values that cannot be parsed or overflow Int32 fall back to defaultValue.
        /// </summary>
        public static int GetIntAttribute(XmlAttributeCollection attributes, string attribute, int defaultValue) {
            XmlAttribute attr = attributes[attribute];
            int val = defaultValue;

            if (attr != null && !string.IsNullOrEmpty(attr.Value)) {
                try { val = Convert.ToInt32(attr.Value); }
                catch { /* ok we'll use the default */}
            }

            return val;
        }

        /// <summary>
        /// A null or empty value removes the attribute rather than writing an empty one.
        /// SetNamedItem replaces an existing attribute of the same name.
        /// </summary>
        public static void SetAttributeValue(XmlNode node, string attribute, string newValue) {
            if (String.IsNullOrEmpty(newValue)) {
                XmlAttribute oldAtt = node.Attributes[attribute];

                if (oldAtt != null)
                    node.Attributes.Remove(oldAtt);

                return;
            }

            XmlAttribute att = node.OwnerDocument.CreateAttribute(attribute);
            att.Value = newValue;
            node.Attributes.SetNamedItem(att);
        }

        /// <summary>
        /// Collects the element ancestors of a node below the html element, outermost first
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodeCollection"></param>
        public static void CollectAncestorElements(XmlNode node, List<XmlNode> nodeCollection) {
            // The collection is cleared first and filled root first. The html element and
            // everything above it are left out, and so is any non-element start node.
            nodeCollection.Clear();
            while (node != null && node.Name.ToLower(CultureInfo.InvariantCulture) != "html") {
                if (node.NodeType == XmlNodeType.Element)
                    nodeCollection.Insert(0, node);

                node = node.ParentNode;
            }
        }

        /// <summary>
        /// Splits class on single spaces and drops empty entries, so repeated spaces do not produce
        /// empty class names. Tabs and other whitespace are not separators here.
        /// </summary>
        private static string[] GetElementClasses(XmlElement element) {
            if (element == null)
                throw new ArgumentNullException("element");

            List<string> attributeArray = new List<string>();
            string classAttribute = element.GetAttribute("class");

            if (!String.IsNullOrEmpty(classAttribute)) {
                string[] attributes = classAttribute.Split(new char[] { ' ' });

                foreach (string attribute in attributes) {
                    string buildAttribute = attribute.Trim();

                    if (buildAttribute != String.Empty)
                        attributeArray.Add(buildAttribute);
                }

                Array.Clear(attributes, 0, attributes.Length);
                attributes = null;
            }

            string[] attributeArrayCopy = attributeArray.ToArray();
            attributeArray.Clear();
            attributeArray = null;

            return attributeArrayCopy;
        }

        /// <summary>
        /// Collects the node, or else its nested children, whose names are in the given list.
        /// </summary>
        /// <param name="node">the node to search</param>
        /// <param name="tagNames">the tag names to match</param>
        /// <param name="resultNodes">the nodes which match the given tag names</param>
        private static void CollectNodesByName(XmlNode node, List<string> tagNames, List<XmlNode> resultNodes) {
            // Descends only into nodes that do not match, so matches nested inside a match are not
            // collected. The name comparison is case-sensitive.
            if (tagNames.Contains(node.Name)) {
                resultNodes.Add(node);
            }
            else {
                for (int nodePos = 0; nodePos < node.ChildNodes.Count; nodePos++) {
                    CollectNodesByName(node.ChildNodes[nodePos], tagNames, resultNodes);
                }
            }
        }

        /// <summary>
        /// Collects the leaf nodes below the given node, or the node itself if it has no children.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="resultNodes"></param>
        private static void CollectLeafNodes(XmlNode node, List<XmlNode> resultNodes) {
            if (!node.HasChildNodes) {
                resultNodes.Add(node);
            }
            else {
                for (int nodePos = 0; nodePos < node.ChildNodes.Count; nodePos++) {
                    CollectLeafNodes(node.ChildNodes[nodePos], resultNodes);
                }
            }
        }

        /// <summary>
        /// Any node the processor does not treat as insignificant text counts, including every
        /// element.
        /// </summary>
        private static bool HasSignificantChildren(XmlNode targetNode, XhtmlProcessor processor) {
            foreach (XmlNode node in targetNode) {
                if (!processor.IsInsignificantText(node))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The target's existing children are removed first. With useContainer, a deep copy of
        /// source itself is added; otherwise deep copies of its children are added. The source is
        /// never modified.
        /// </summary>
        public static void ReplaceChildrenFrom(XmlNode source, XmlNode target, bool useContainer) {
            while (target.FirstChild != null)
                target.RemoveChild(target.FirstChild);

            if (useContainer) {
                target.AppendChild(source.CloneNode(true));
                return;
            }

            foreach (XmlNode child in source.ChildNodes)
                target.AppendChild(child.CloneNode(true));
        }

        public static readonly string Space = " ";
        private static readonly Regex WhitespaceRegex = new Regex(@"\s+", RegexOptions.Compiled);
    }
}
