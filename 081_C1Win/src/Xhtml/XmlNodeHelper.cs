using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

namespace C1.Win.Xhtml
{
	/// <summary>
	/// Static helper class
	/// </summary>
	internal static class XmlNodeHelper
	{
		public static readonly string SpaceSymbolString = " ";

		#region Methods (XmlNode and XmlElement)

		#region Parents

		/// <summary>
		/// Returns true if childNode is a child of parentNode
		/// </summary>
		/// <param name="parentNode">a parent node</param>
		/// <param name="childNode">a child node</param>
		/// <returns></returns>
		public static bool AreNodesInParentChildRelationship(XmlNode parentNode, XmlNode childNode)
		{
			bool AreNodesInParentChildRelationship = false;
            if (parentNode != null && childNode != null && 
                parentNode.OwnerDocument == childNode.OwnerDocument)
			{
				for (XmlNode ParentNode = childNode.ParentNode; ParentNode != null;  ParentNode = ParentNode.ParentNode)
				{
					if(ParentNode == parentNode)
					{
						AreNodesInParentChildRelationship = true;
						break;
					}
				}
			}
			return  AreNodesInParentChildRelationship;
		}

		/// <summary>
		/// Checks whether subsequentNode is reached from firstNode by iterating through the document in forward direction.
		/// </summary>
		/// <param name="firstNode">a first node</param>
		/// <param name="subsequentNode">a node that should follow the first node</param>
		/// <returns>true if the nodes are in the right order</returns>
		public static bool AreNodesInRightOrder(XmlNode firstNode, XmlNode subsequentNode)
		{
			if( firstNode == null ) 
				throw new ArgumentNullException("firstNode");

			if( subsequentNode == null ) 
				throw new ArgumentNullException("subsequentNode");

			XmlNode iNode = firstNode;
			// Each step may descend into children, so the forward walk visits the whole subtree;
			// it ends at subsequentNode or at the end of the document.
			while( iNode != subsequentNode && iNode != null )
				iNode = GetNextXmlNode(iNode, subsequentNode, true);

			return iNode != null;
		}

		/// <summary>
		/// Checks whether two nodes are siblings and subsequentNode follows firstNode.
		/// </summary>
		/// <param name="firstNode">a first sibling</param>
		/// <param name="subsequentNode">a sibling that should follow the first one</param>
		/// <returns>true if the nodes are siblings in the right order</returns>
		public static bool AreSiblingNodesInRightOrder(XmlNode firstNode, XmlNode subsequentNode)
		{
			if( firstNode == null ) 
				throw new ArgumentNullException("firstNode");

			if( subsequentNode == null ) 
				throw new ArgumentNullException("subsequentNode");

			// Nodes under different parents are treated as not being in order at once, without
			// walking any siblings.
			XmlNode iNode = firstNode.ParentNode != subsequentNode.ParentNode ? null : firstNode;
			while( iNode != subsequentNode && iNode != null )
				iNode = iNode.NextSibling;

			return iNode != null;
		}

		/// <summary>
		/// Encloses a specified node in an element with a given name specified in a specified document.
		/// </summary>
		/// <param name="node">a node to be enclosed in the new element</param>
		/// <param name="elementName">the name of the element to be created. The element will be added in the same parent
		/// as the node</param>
		/// <returns>the new element</returns>
		public static XmlElement EncloseNodeInElement(XmlNode node, string elementName)
		{
			if( node == null ) 
				throw new ArgumentNullException("node");

			if( node.ParentNode == null )
				throw new ArgumentException();

			if( elementName == null ) 
				throw new ArgumentNullException("elementName");

			string namespaceURI = node.OwnerDocument.DocumentElement.NamespaceURI;

			XmlElement el = node.OwnerDocument.CreateElement(elementName, namespaceURI);
			
			node.ParentNode.InsertBefore(el, node);
			el.AppendChild(node);

			return el;
		}

		/// <summary>
		/// Encloses a specified node in an element with a given name specified in a specified document.
		/// </summary>
		/// <param name="node">a node to be enclosed in the new element</param>
		/// <param name="elementName">the name of the element to be created. The element will be added in the same parent
		/// as the node</param>
		/// <param name="elementAttributes">an IDictionary to add</param>
		/// <returns>the new element</returns>
		public static XmlElement EncloseNodeInElement(XmlNode node, string elementName, IDictionary<string, string> elementAttributes)
		{
			if( node == null ) 
				throw new ArgumentNullException("node");

			if( node.ParentNode == null )
				throw new ArgumentException();

			if( elementName == null ) 
				throw new ArgumentNullException("elementName");


			XmlElement el = EncloseNodeInElement(node, elementName);
			if( elementAttributes != null )
				foreach( KeyValuePair<string, string> pair in elementAttributes )
					el.SetAttribute(pair.Key, pair.Value);

			return el;
		}

		/// <summary>
		/// Encloses some siblings in an element with a given name specified in the parent document of the source nodes.
		/// </summary>
		/// <param name="firstSiblingNode">a first node of the sequence of siblings</param>
		/// <param name="lastSiblingNode">a last node of the sequence of siblings</param>
		/// <param name="elementName">the name of the element to be created. The element will be added in the same parent
		/// as the node</param>
		/// <returns></returns>
		/// <remarks>
		/// The method won't enclose nodes in the element if they are not siblings. The method checks the parents of the firstNode and
		/// the lastNode nodes and the position of the nodes between themselves to make sure that the nodes are really siblings and can
		/// be enclosed in one element
		/// </remarks>
		public static XmlElement EncloseSiblingNodesInElement(XmlNode firstSiblingNode, XmlNode lastSiblingNode, string elementName)
		{
			if( elementName == null ) 
				throw new ArgumentNullException("elementName");

			if( firstSiblingNode == null ) 
				throw new ArgumentNullException("firstSiblingNode");

			if( lastSiblingNode == null ) 
				throw new ArgumentNullException("lastSiblingNode");

			if( !AreSiblingNodesInRightOrder(firstSiblingNode, lastSiblingNode) )
				throw new InvalidOperationException();


			string namespaceURI = firstSiblingNode.OwnerDocument.DocumentElement.NamespaceURI;

			XmlNode iNode = firstSiblingNode;

			XmlElement el = iNode.OwnerDocument.CreateElement(elementName, namespaceURI);
			// The new element is put after lastSiblingNode first so it can act as the stop marker:
			// once every node up to lastSiblingNode has moved inside, the next sibling reached is
			// the element itself.
			iNode.ParentNode.InsertAfter(el, lastSiblingNode);
			XmlNode nextSibling;
			for( iNode = firstSiblingNode; iNode != el; iNode = nextSibling ) 
			{
				nextSibling = iNode.NextSibling;	// We need get NextSibling here to keep it from
				// possible changes as the result of set_ParentNode

				el.AppendChild(iNode);
			}

			return el;
		}

		/// <summary>
		/// Encloses some siblings in an element with a given name specified in the parent document of the source nodes.
		/// </summary>
		/// <param name="firstSiblingNode">a first node of the sequence of siblings</param>
		/// <param name="lastSiblingNode">a last node of the sequence of siblings</param>
		/// <param name="elementName">the name of the element to be created. The element will be added in the same parent
		/// as the node</param>
		/// <param name="elementAttributes">an IDictionary to add</param>
		/// <returns></returns>
		/// <remarks>
		/// The method won't enclose nodes in the element if they are not siblings. The method checks the parents of the firstNode and
		/// the lastNode nodes and the position of the nodes between themselves to make sure that the nodes are really siblings and can
		/// be enclosed in one element
		/// </remarks>
		public static XmlElement EncloseSiblingNodesInElement(XmlNode firstSiblingNode, XmlNode lastSiblingNode, string elementName
			, IDictionary<string, string> elementAttributes)
		{
			if( elementName == null ) 
				throw new ArgumentNullException("elementName");

			if( firstSiblingNode == null ) 
				throw new ArgumentNullException("firstSiblingNode");

			if( lastSiblingNode == null ) 
				throw new ArgumentNullException("lastSiblingNode");

			if( !AreSiblingNodesInRightOrder(firstSiblingNode, lastSiblingNode) )
				throw new InvalidOperationException();


			XmlElement el = EncloseSiblingNodesInElement(firstSiblingNode, lastSiblingNode, elementName);
			if( el != null && elementAttributes != null )
				foreach( KeyValuePair<string, string> pair in elementAttributes )
					el.SetAttribute(pair.Key, pair.Value);

			return el;
		}

        /// <summary>
        /// The method encloseses specified nodes into several elements defined as element-name-for-provided-node
        /// </summary>
        /// <param name="node">node to be encolsed</param>
        /// <param name="elementNames">Array of enclosing element names ordered from parent to child, the first eidex points to the
        /// located at the toppper position element</param>
        /// <returns>top-located element</returns>
        /// <remarks>
        /// The method is implemented by calls of EncloseNodeInElement in sequence don't consider whether enclosure will take to the document config conflict or not.
        /// So set of enclosing element names must match document config and structure anyway.
        /// </remarks>
        public static XmlElement EncloseNodeInElements(XmlNode node, string[] elementNames)
        {
			if( node == null ) 
				throw new ArgumentNullException("node");

			if( node.ParentNode == null )
				throw new ArgumentException();

            if (elementNames == null)
                throw new ArgumentNullException("elementNames");

            XmlElement newLastEl = null;
            string namespaceURI = node.OwnerDocument.DocumentElement.NamespaceURI;
            // Names are applied from last to first; each new element wraps the previous one, so
            // elementNames[0] ends up outermost and is returned. With an empty array null is
            // returned and the node is unchanged.
            for (int i = elementNames.Length - 1; i >= 0; i--)
            {
				XmlElement newEl = node.OwnerDocument.CreateElement(elementNames[i], namespaceURI);
				node.ParentNode.InsertBefore(newEl, node);
				newEl.AppendChild(node);

                // A plain p directly inside li or dd is unwrapped, so its content sits straight in
                // the list item.
                if (EnclosedElementCanBeRemoved(node, newEl))
                {
                    RemoveNode(node, false);
                }

                // After an unwrap node is still the detached p, so it is replaced by newEl before
                // the next wrap.
                node = newEl;
                newLastEl = newEl;
            }
            return newLastEl;
        }

        public static bool EnclosedElementCanBeRemoved(XmlNode node, XmlNode parentNode)
        {
            if (node.Name == "p" && (parentNode.Name == "li" || parentNode.Name == "dd") && !NodeHasAttributes(node))
                return true;
            else return false; 
        }

        public static bool NodeHasAttributes(XmlNode node)
        {
            foreach (XmlAttribute attr in node.Attributes)
            {
                // A missing, empty or temporary id, and xmlns, do not count as attributes; any
                // other attribute, even an empty one, does.
                if (attr.Name == "id")
                {
                    string value = attr.Value;
                    if (string.IsNullOrEmpty(value) || value.StartsWith(Const.IDs.PrefixTempID))
                        continue;
                }
                else if (attr.Name == "xmlns")
                    continue; // usually xmlns dosn't have to be copied between nodes
                return true;
            }
            return false;
        }

        /// <summary>
		/// Copies attributes from one node to another node
		/// </summary>
		/// <param name="nodeFrom"></param>
		/// <param name="nodeTo"></param>
        public static void CopyAttributes(XmlNode nodeFrom, XmlNode nodeTo)
        {
			foreach (XmlAttribute attr in nodeFrom.Attributes)
            {
                // Attributes are recreated by name only, so any namespace or prefix on the source
                // attribute is not carried over.
                XmlAttribute newAttr = nodeFrom.OwnerDocument.CreateAttribute(attr.Name);
                newAttr.Value = attr.Value;
                nodeTo.Attributes.Append(newAttr);
			}
		}

		/// <summary>
		/// Checks whether a given node is in element with a given name.
		/// </summary>
		/// <param name="node">a node to check if it encolsed in the element</param>
		/// <param name="elementName">the name of the element </param>
		/// <returns>true if the node is enclosed in the element false otherwise</returns>
		public static bool IsNodeEnclosedInElement(XmlNode node, string elementName)
		{
			XmlElement el;
			return IsNodeEnclosedInElement(node, elementName, out el);
		}

		/// <summary>
		/// Checks whether a given node is in element with a given name. 
		/// </summary>
		/// <param name="node">a node to check if it encolsed in the element</param>
		/// <param name="elementName">the name of the element </param>
		/// <param name="element">outputs the parent element with a given name</param>
		/// <returns>true if the node is enclosed in the element false otherwise</returns>
		public static bool IsNodeEnclosedInElement(XmlNode node, string elementName, out XmlElement element)
		{
			if( node == null ) 
				throw new ArgumentNullException("node");

			if( elementName == null ) 
				throw new ArgumentNullException("elementName");

			element = null;

			bool encl = false;
			for( XmlNode iNode = node.ParentNode; iNode != null; iNode = iNode.ParentNode)
			{
				if( iNode.NodeType == XmlNodeType.Element && string.Equals(iNode.Name, elementName) )
				{
					element = iNode as XmlElement;
					encl = true;
					break;
				}
			}

			return encl;
		}

		/// <summary>
		/// Checks whether a given node is a text node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public static bool IsTextNode(this XmlNode node)
		{
			return node != null
				&& (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.Whitespace 
				|| node.NodeType == XmlNodeType.SignificantWhitespace);
		}

		/// <summary>
		/// Checks whether a given node is tag that exist independently with substance or that only caret could be put in like 'br'.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public static bool IsSpecialVisibleElement(this XmlNode node)
		{
			return node != null && (IsObjectTag(node.Name) || node.Name == "br");
		}

		/// <summary>
		/// Checks whether a given node is an element node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public static bool IsElementNode(XmlNode node)
		{
			return node != null && node.NodeType == XmlNodeType.Element;
		}

		public static XmlCharacterData SplitTextNode(XmlCharacterData node, int offset)
		{
			if( node == null ) 
				throw new ArgumentNullException("node");

			// offset may equal Length, which yields an empty trailing text node. A negative offset
			// is not checked here and fails in Substring.
			if( offset > node.Length ) 
				throw new ArgumentOutOfRangeException("offset");

			if( node.ParentNode == null )
				throw new InvalidOperationException();

			// Example: "Hello" split at 2 leaves "He" in node and inserts "llo" right after it.
			int count = node.Length - offset;
			// The returned node is always plain XmlText even when the source is CDATA or
			// whitespace.
			string restStr = node.Substring(offset, count);
			node.DeleteData(offset, count);

			XmlText textNode = node.OwnerDocument.CreateTextNode(restStr);
			node.ParentNode.InsertAfter(textNode, node);
			return textNode;
		}


		/// <summary>
		/// Splits a node into two nodes under common parent up to maxSplitNode node or the level of a body element.
		/// </summary>
		/// <param name="node">a node to split</param>
		/// <param name="maxSplitNode">the highest-level node to split the source node. The split goes to the level of a body 
		/// element if null is specified</param>
		/// <returns>the node under the same parent or null if the node is a body tag</returns>
		internal static XmlNode SplitNode(XmlNode node, XmlNode maxSplitNode, bool includeNode, XmlValidator validator)
		{
			// The split climbs recursively from node up to maxSplitNode; if node is not a
			// descendant of maxSplitNode (or maxSplitNode is null) nothing is split and null is
			// returned.
			if( !AreNodesInParentChildRelationship(maxSplitNode, node) )
			{
				return null;
			}

			XmlNode parentNode = node.ParentNode;
			if( parentNode == null )
				return null;
			// otherwise
			XmlNode cloneOfParentNode = parentNode.CloneNode(false);

			XmlNode fcNode = parentNode.FirstChild;
			XmlNode sndNode;
			{
				// With includeNode the node itself goes into the leading clone; otherwise the
				// split falls just before it and the node stays in the original parent.
				sndNode = includeNode ? node.NextSibling : node;

				for( XmlNode iter = fcNode, nextNode; iter != sndNode; iter = nextNode)
				{
					// NextSibling is read before AppendChild because moving iter into the clone
					// detaches it from parentNode and its sibling link would then point into the
					// clone.
					nextNode = iter.NextSibling;
					cloneOfParentNode.AppendChild(iter);
				}
			}

			XmlNode tmpNode = parentNode;
			// includeNode is reset so that at the next level the split falls before the original
			// parent unless a non-empty clone was inserted in front of it.
			includeNode = false;

			if (NodeHasRealChildren(cloneOfParentNode, validator))
			{
				// The clone is inserted only when it holds real content, so splitting at the first
				// child does not leave an empty copy of the parent behind.
				parentNode.ParentNode.InsertBefore(cloneOfParentNode, parentNode);
				tmpNode = cloneOfParentNode;
				includeNode = true;
			}

			// An original parent left with only insignificant whitespace is removed, so splitting
			// at the end does not leave an empty trailing element.
			if (!NodeHasRealChildren(parentNode, validator))
			{
				RemoveNode(parentNode);
			}

			// Recursion stops once maxSplitNode itself has been split; the returned node is the
			// leading clone, which may be detached if it was empty.
			if (parentNode != maxSplitNode)
				return SplitNode(tmpNode, maxSplitNode, includeNode, validator);
			else
				return cloneOfParentNode;
		}

		/// <summary>
		/// Moves a source node to upper level
		/// </summary>
		/// <param name="node">a node to split</param>
		/// <remarks>
		/// Implemented for the following call by TextCursor.Outdent
		/// </remarks>
		internal static void MoveNodeToUpperLevel(XmlNode node, XmlValidator validator)
		{
			XmlNode parentNode = node.ParentNode;
			if (parentNode == null) return;

			XmlNode parentNodeOfParent = parentNode.ParentNode;
			if (parentNodeOfParent == null) return;
			// otherwise

			XmlNode cloneOfParentNode = parentNode.CloneNode(false);

			List<XmlNode> toMove = new List<XmlNode>();

			// The flag turns true on the node and stays true, so only the siblings after the node
			// are collected; the node itself is not in the list.
			bool afterNeeded = false;
			foreach (XmlNode childnode in parentNode.ChildNodes)
			{
				if (afterNeeded)
				{
					toMove.Add(childnode);
					continue;
				}

				afterNeeded = childnode == node;
			}

			// The siblings are moved in a separate pass because moving them during the foreach
			// over ChildNodes would change the live list being walked.
			foreach (XmlNode childnode in toMove)
			{
				cloneOfParentNode.AppendChild(childnode);
			}

			// The clone with the trailing siblings is inserted after parentNode before the node
			// itself, so the final order is parentNode, node, clone.
			if (NodeHasRealChildren(cloneOfParentNode, validator))
				parentNodeOfParent.InsertAfter(cloneOfParentNode, parentNode);

			parentNodeOfParent.InsertAfter(node, parentNode);

			// parentNode is removed only after node has left it, so a parent whose only real child
			// was node disappears.
			if (!NodeHasRealChildren(parentNode, validator))
			{
				parentNodeOfParent.RemoveChild(parentNode as XmlNode);
			}
		}

		/// <summary>
		/// Needed to substitute whitespaces by visible markers.
		/// </summary>
		/// <returns></returns>
		public static String GetDisplayableCharacterData(string text)
		{
			return rxSpaceSymbols.Replace(text, XmlNodeHelper.SpaceSymbolString);
		}


		public static XmlNode GetNextXmlNode(this XmlNode currentNode, XmlNode lastNode, bool iterateThroughChildNodes)
		{
			return GetNextXmlNode(currentNode, lastNode, iterateThroughChildNodes, /*stepOnElementsOnly*/ false);
		}

        /// <param name="currentNode"></param>
        /// <param name="lastNode"></param>
        /// <param name="iterateThroughChildNodes"></param>
        /// <param name="elementsOnly"></param>
        /// <returns></returns>
        /// <remarks>
        /// The iterateThroughChildNodes doesn't mean that all child node will be processed. This parameter just allow 'jumpping' 
        /// over child nodes.
        /// </remarks>
		public static XmlNode GetNextXmlNode(this XmlNode currentNode, XmlNode lastNode, bool iterateThroughChildNodes, bool elementsOnly)
		{
			XmlNode nextNode = null;
			bool found = false;

			while( !found )
			{
				// Reaching lastNode or null stops the walk; nextNode then keeps its last value,
				// which is null on the first pass.
				if (currentNode != lastNode && currentNode != null)
				{
					// iterateThroughChildNodes makes this a pre-order step: the first child first,
					// otherwise the next sibling.
					nextNode = iterateThroughChildNodes && currentNode.HasChildNodes ? currentNode.FirstChild : currentNode.NextSibling;
					if (nextNode == null)
					{
						XmlNode tmp = currentNode.ParentNode;

						// Climb until an ancestor has a following sibling; stopping at lastNode
						// keeps the walk from leaving the subtree bounded by lastNode and returns
						// lastNode itself.
						while (tmp != null && tmp.NextSibling == null && tmp != lastNode)
							tmp = tmp.ParentNode;

						if (tmp != null)
							nextNode = tmp != lastNode ? tmp.NextSibling : lastNode;
					}
				}

				// With elementsOnly, non-element nodes are skipped by looping with currentNode
				// moved to them; null always ends the loop.
				found = nextNode == null || !elementsOnly || nextNode.NodeType == XmlNodeType.Element;
				if (!found)
					currentNode = nextNode;
			}

			return nextNode;
		}

		/// <summary>
		/// Gets the previous element or text, cdata or comment node.
		/// </summary>
		/// <param name="currentNode"></param>
		/// <param name="lastNode"></param>
		/// <param name="iterateThroughChildNodes"></param>
		/// <remarks>
		/// The iterateThroughChildNodes doesn't mean that all child node will be processed. This parameter just allow 'jumpping' over child nodes.
		/// </remarks>
		public static XmlNode GetPreviousXmlNode(this XmlNode currentNode, XmlNode lastNode, bool iterateThroughChildNodes)
		{
			XmlNode previousNode = null;

			if (currentNode != lastNode && currentNode != null)
			{
				// This mirrors the forward step: the last child first, otherwise the previous
				// sibling, so a parent comes after its children in the backward walk.
				previousNode = iterateThroughChildNodes && currentNode.HasChildNodes ? currentNode.LastChild : currentNode.PreviousSibling;
				if (previousNode == null)
				{
					XmlNode tmp = currentNode.ParentNode;

					while (tmp != null && tmp.PreviousSibling == null && tmp != lastNode)
						tmp = tmp.ParentNode;

					if (tmp != null)
						previousNode = tmp != lastNode ? tmp.PreviousSibling : lastNode;
				}
			}

			return previousNode;
		}

		/// <summary>
		/// Gets the index of a specified node by counting all nodes from the parent node at the same level up to the specific node
		/// </summary>
		/// <param name="node">the node to check</param>
		/// <returns></returns>
		/// <remarks>
		/// It's necessary to call this method only for text, cdata and element nodes.
		/// The indexing always starts from zero
		/// </remarks>
		public static long GetNodeIndex(this XmlNode node)
		{
			long result = 0;
			XmlNode currentNode = node;
			// The count includes every node kind before this one, such as comments or whitespace,
			// so it matches an index into ParentNode.ChildNodes.
			while (currentNode.PreviousSibling != null)
			{
				currentNode = currentNode.PreviousSibling;
				result++;
			}
			return result;
		}

		/// <summary>
		/// Gets the parent list of a node which consists of all parent nodes from the top level document node to a specified node.
		/// </summary>
		/// <param name="node">a node to check</param>
		/// <returns>the list of parents</returns>
		/// <remarks>
		/// It's recommented to call this method only for a text, cdata or element nodes
		/// </remarks>
		public static XmlNode[] GetParents(XmlNode node)
		{
			return GetParents(node, /*includingSelf*/true);
		}

		/// <summary>
		/// Gets the parent list of a node which consists of all parent nodes from the top level document node to a specified node.
		/// </summary>
		/// <param name="node">a node to check</param>
		/// <param name="includingSelf">a flag indicationg to include a specified node to the list of parents</param>
		/// <returns>the list of parents</returns>
		/// <remarks>
		/// It's recommented to call this method only for a text, cdata or element nodes
		/// </remarks>
		public static XmlNode[] GetParents(XmlNode node, bool includingSelf)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			if (node.OwnerDocument == null)
				throw new ArgumentException();

			List<XmlNode> result = new List<XmlNode>();
			try
			{
				XmlDocument doc = node.OwnerDocument;
				// The list runs from the document down to the node. A detached node gives only its
				// ancestors, without the document, because the walk ends on null.
				XmlNode currentNode = includingSelf ? node : node.ParentNode;
                while (currentNode != doc && currentNode != null)
                {
                    result.Add(currentNode);
                    currentNode = currentNode.ParentNode;
                }
                if (currentNode == doc)
				    result.Add(currentNode);
				result.Reverse();
			}
			// better to swcallow the exception
			catch {}

			return result.ToArray();
		}

		/// <summary>
		/// Gets the common parent node of two node return null for different document nodes. It returns the first specified node if it's the same with the 
		/// second one.
		/// </summary>
		/// <param name="node1"></param>
		/// <param name="node2"></param>
		/// <returns>null in case no common parent is found</returns>
		public static XmlNode GetCommonParent(XmlNode node1, XmlNode node2)
		{
			if (node1 == null)
				return node2;

			if (node2 == null)
				return node1;

			XmlNode res = null;

			if (node1 != node2)
			{
				XmlNode[] nodes1 = GetParents(node1);
				XmlNode[] nodes2 = GetParents(node2);
				int minLength = Math.Min(nodes1.Length, nodes2.Length);

				for (int i = 0; i < minLength; i++)
				{
					// Both chains start at the document, so the last equal entry is the deepest
					// common ancestor; detached nodes without a shared root give null.
					if (nodes1[i] != nodes2[i])
						break;

					res = nodes1[i];
				}
			}
			else
			{
				res = node1;
			}

			return res;
		}


		/// <summary>
		/// Gets the index of a specified any node(text, cdata or element at level 1) by counting all nodes at the same level down to the node
		/// which is previous than the specified within a given parent
		/// </summary>
		/// <param name="node"></param>
		/// <param name="parentNode"></param>
		/// <returns></returns>
		/// <remarks>
		/// It's necessary to call this method only for text, cdata and element nodes.
		/// </remarks>
		public static int GetIndexByNode(XmlNode node, XmlNode parentNode)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			if (parentNode == null)
				throw new ArgumentNullException("parentNode");

			if (!AreNodesInParentChildRelationship(parentNode, node))
				throw new ArgumentException();

			// The count starts at 1 for parentNode.FirstChild and ends one past the node, so it is
			// two more than the node's depth-first offset from the first child. Example: node =
			// FirstChild gives 2.
			int index = 1;
			// Walking stops at node, so nodes after it and outside the parent are never counted.
			XmlNode iNode = GetNextXmlNode(parentNode.FirstChild, node, true);
			while (iNode != node && iNode != null)
			{
				index++;

				iNode = GetNextXmlNode(iNode, node, true);
			}

			if (iNode == node)
				index++;

			return index;
		}

		/// <summary>
		/// Returns a child node at a specified parent node by int index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="parentNode"></param>
		/// <returns></returns>
		/// <remarks>
		/// Counting from the parentNode.FirstChild
		/// The index of value zero returns the parent node itself.
		/// </remarks>
		public static XmlNode GetNodeByIndex(int index, XmlNode parentNode)
		{
			if (parentNode == null)
				throw new ArgumentNullException("parentNode");

			if (index < 0)
				throw new ArgumentOutOfRangeException("index");

			XmlNode iNode = parentNode;

			// Index 1 is FirstChild and each further step is one pre-order move within parentNode;
			// running past the end throws instead of returning null.
			if (index > 0)
			{
				iNode = iNode.FirstChild;
				for (int i = 1; i < index; i++)
				{
					if (iNode != null)
						iNode = GetNextXmlNode(iNode, parentNode, true);
					else
						throw new InvalidOperationException();
				}
			}

			return iNode;
		}

		/// <summary>
		/// Gets a children array of a given xml node
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public static XmlNode[] GetChildrenArray(XmlNode node)
		{
			List<XmlNode> res = new List<XmlNode>();
			foreach (XmlNode childNode in node.ChildNodes)
				res.Add(childNode);

			return res.ToArray();
		}

		/// <summary>
		/// Gets the qualified style names sequence of a given element.
		/// </summary>
		/// <param name="element">a given element</param>
		/// <returns>an array of its styles</returns>
		/// <remarks>
		/// The qualified style names order is following: 
		/// {element name}.{class name}
		/// .{class name}
		/// {element name}
		/// </remarks>
		public static string[] GetQualifiedStyleNameCollection(XmlElement element)
		{
			List<string> res = new List<string>();
			XmlElement rootEl = (element != null && element.OwnerDocument != null) ? element.OwnerDocument.DocumentElement : null;

			while (element != null && element != rootEl)
			{
				string[] allStyleNames = GetXmlElementStyleNames(element);
				string elName = element.Name;

				if (allStyleNames.Length > 0)
				{
					// The order is every element.class name, then every .class name, then the bare
					// element name, repeated for each ancestor from the element outward.
					foreach (string styleName in allStyleNames)
						res.Add(string.Format("{0}.{1}", elName, styleName));

					foreach (string styleName in allStyleNames)
						res.Add(string.Format(".{0}", styleName));
				}

				res.Add(elName);

				// этот цикл нужен для того, чтобы если выбрать картинку в ul но не в li, то обрашение происходит правильное
				XmlNode parent = element;
				// Steps over non-element parents such as the document, so the walk keeps going to
				// the next element ancestor and ends below the root element.
				while (parent != null && parent.ParentNode != null && parent.ParentNode.NodeType != XmlNodeType.Element)
					parent = parent.ParentNode;

				element = parent != null ? parent.ParentNode as XmlElement : null;
			}

			string[] resArr = res.ToArray();
			res.Clear();
			res = null;

			return resArr;
		}

		/// <summary>
		/// Replaces the given node by a text node with the inner text
		/// </summary>
		/// <param name="node"></param>
		public static void ConvertNodeToText(XmlNode node)
		{
			string text = node.InnerText;
			XmlNode textNode = node.OwnerDocument.CreateTextNode(text);
			ReplaceNode(node, textNode, /*replaceContent*/false);
		}

		/// <summary>
		/// Replaces the given node by a new one created with specified name
		/// </summary>
		/// <param name="nodeFrom"></param>
		/// <param name="replaceContent"></param>
		/// <param name="nodeTo"></param>
		/// <returns></returns>
		public static XmlNode ReplaceNode(XmlNode nodeFrom, string nodeTo,
			bool replaceContent)
		{
			return ReplaceNode(nodeFrom, nodeTo, replaceContent, /*copyAttributes*/true);
		}

		/// <summary>
		/// Replaces the given node by a new one created with specified name
		/// </summary>
		/// <param name="nodeFrom"></param>
		/// <param name="nodeTo"></param>
		/// <param name="replaceContent"></param>
		/// <param name="copyAttributes"></param>
		/// <returns></returns>
		public static XmlNode ReplaceNode(XmlNode nodeFrom, string nodeTo,
										  bool replaceContent, bool copyAttributes)
		{
			// CreateNode uses the source node type, so nodeFrom is expected to be an element; the
			// new node keeps nodeFrom's namespace.
			XmlNode newNode = nodeFrom.OwnerDocument.CreateNode(nodeFrom.NodeType, nodeTo, nodeFrom.NamespaceURI);
			if (copyAttributes)
				CopyAttributes(nodeFrom, newNode);

			ReplaceNode(nodeFrom, newNode, replaceContent);
			return newNode;
		}

        /// <summary>
        /// Replaces the node
        /// </summary>
        /// <param name="nodeFrom">node that will be removed and replaced by new node</param>
        /// <param name="nodeTo">new node</param>
        /// <param name="replaceContent">whether to replace content</param>
        public static void ReplaceNode(XmlNode nodeFrom, XmlNode nodeTo,
										  bool replaceContent)
		{
			if (nodeFrom == null)
				throw new ArgumentNullException("nodeFrom");

			if (nodeTo == null)
				throw new ArgumentNullException("nodeTo");

			XmlNode parentNode = nodeFrom.ParentNode;

			// A detached nodeFrom is left unchanged and nodeTo is not inserted.
			if (parentNode != null)
			{
				if (replaceContent)
				{
					// The new node is inserted before the children move, so every child is moved
					// into a node that is already in the tree.
					parentNode.InsertBefore(nodeTo, nodeFrom);
					while (nodeFrom.FirstChild != null)
					{
						nodeTo.AppendChild(nodeFrom.FirstChild);
					}
					parentNode.RemoveChild(nodeFrom);
				}
				else
				{
					parentNode.ReplaceChild(nodeTo, nodeFrom);
				}
			}
		}

		/// <summary>
		/// Removes node together with its subtree
		/// </summary>
		/// <param name="node"></param>
		/// <remarks>
		/// Applied to be used with the parameter deep = true
		/// </remarks>
		public static void RemoveNode(XmlNode node)
		{
			RemoveNode(node, /*deep*/true);
		}

		/// <summary>
		/// Removes node with its subtree or removes the node only
		/// </summary>
		/// <param name="node"></param>
		/// <param name="deep">If true the method will remove a node together with its child nodes, </param>
		/// otherwise it will try to insert child nodes in place of the removed node
		public static void RemoveNode(XmlNode node, bool deep)
		{
			RemoveNode(node, deep, false);
		}

		/// <summary>
		/// Removes node with its subtree or removes the node only
		/// </summary>
		/// <param name="node"></param>
		/// <param name="deep">If true the method will remove a node together with its child nodes, 
		/// otherwise it will try to insert child nodes in place of the removed node</param>
		/// <param name="mergeTextNeighbours">if true after the node is removed it merges the node neighbours which are text nodes</param>
		public static void RemoveNode(XmlNode node, bool deep, bool mergeTextNeighbours)
		{
			XmlNode parentNode = node.ParentNode;
			if (parentNode != null)
			{
				XmlNode backwardNeighbour = null;
				XmlNode forwardNeighbour = null;

				if (!deep)
				{
					if (mergeTextNeighbours)
					{
						// For a shallow remove the outer children become the merge points, since
						// after unwrapping they sit next to the former siblings.
						backwardNeighbour = node.FirstChild;
						forwardNeighbour = node.LastChild;
					}

					// Kind of 'undeep' is executed if needed
					XmlNodeList childNodes = node.ChildNodes;
					// Inserting from last to first, each time right after node, keeps the children
					// in their order; going backwards also suits the live list, which shrinks as
					// they move.
					for (int i = childNodes.Count - 1; i >= 0; i--)
					{
						parentNode.InsertAfter(childNodes[i], node);
					}
				}
				else if (mergeTextNeighbours)
				{
					backwardNeighbour = node.PreviousSibling;
					forwardNeighbour = node.NextSibling;
				}

				parentNode.RemoveChild(node);

				if (mergeTextNeighbours)
				{
					// Merging runs after removal so the neighbours are adjacent; a null or
					// non-text neighbour is ignored.
					XmlNodeHelper.MergeWithTextNeighbour(backwardNeighbour, /*backward*/true);
					XmlNodeHelper.MergeWithTextNeighbour(forwardNeighbour, /*backward*/false);
				}
			}
		}

		/// <summary>
		/// Merges a given text node with the previous or the next text neighbour by insertion its content to him if it exists.
		/// </summary>
		/// <param name="node">a given text node</param>
		/// <param name="backward">true for merging with the previous neighbour, false to merge with the next neighbour</param>
		/// <returns>the length of the string to insert</returns>
		public static int MergeWithTextNeighbour(XmlNode node, bool backward)
		{
			bool merged = false;
			return MergeWithTextNeighbour(node, backward, out merged);
		}

		/// <summary>
		/// Merges a given text node with the previous or the next text neighbour by insertion its content to him if it exists.
		/// </summary>
		/// <param name="node">a given text node</param>
		/// <param name="backward">true for merging with a previous neighbour, false to merge with the next neighbour</param>
		/// <returns>the length of the string to insert</returns>
		public static int MergeWithTextNeighbour(XmlNode node, bool backward, out bool merged)
		{
			int insertedTextLength = 0;
			merged = false;

			if (backward)
			{
				// Only an XmlText node takes in its neighbour, but the neighbour may be text or
				// whitespace; the neighbour is removed after its text is copied.
				if (node != null && node.PreviousSibling != null && node.PreviousSibling.ParentNode != null && node.NodeType == XmlNodeType.Text)
				{
					if (node.PreviousSibling.NodeType == XmlNodeType.Text || node.PreviousSibling.NodeType == XmlNodeType.Whitespace || node.PreviousSibling.NodeType == XmlNodeType.SignificantWhitespace)
					{
						// The result is the length of the absorbed text. Example: "ab" followed by
						// "cd" merged forward gives "abcd" and returns 2.
						insertedTextLength = node.PreviousSibling.Value.Length;
						node.Value = node.Value.Insert(0, node.PreviousSibling.Value);
						node.PreviousSibling.ParentNode.RemoveChild(node.PreviousSibling);
                        merged = true;
					}
				}
			}
			else if (node != null && node.NextSibling != null && node.NextSibling.ParentNode != null && node.NodeType == XmlNodeType.Text)
			{
				if (node.NextSibling.NodeType == XmlNodeType.Text || node.NextSibling.NodeType == XmlNodeType.Whitespace || node.NextSibling.NodeType == XmlNodeType.SignificantWhitespace)
				{
					insertedTextLength = node.NextSibling.Value.Length;
					node.Value += node.NextSibling.Value;
					node.NextSibling.ParentNode.RemoveChild(node.NextSibling);
                    merged = true;
				}
			}

			return insertedTextLength;
		}

		#endregion

		#region Children

		public static XmlNode AddChildNode(XmlNode node, string elementName, XmlNode refNode)
		{
			if (node != null && node.NodeType == XmlNodeType.Element)
			{
				XmlNode childNode = node.OwnerDocument.CreateElement(elementName, node.OwnerDocument.DocumentElement.NamespaceURI);
				// With no refNode the new element goes first; otherwise it goes right after
				// refNode, which must be a child of node.
				if (refNode == null)
					node.PrependChild(childNode);
				else
					node.InsertAfter(childNode, refNode);

				return childNode;
			}
			else
				return null;
		}

		#endregion

		#endregion

		#region Methods (XmlNode)

		public static bool IsNodeInDocument(XmlNode node)
		{
			if (node == null)
				return false;

			XmlNode parentNode = node.ParentNode;

			if (parentNode == null)
				return false;

			// Returns true only once an ancestor is directly under the root element; the root
			// element itself and detached subtrees return false.
			if (node.ParentNode == node.OwnerDocument.DocumentElement)
				return true;

			return IsNodeInDocument(parentNode);
		}

		/// <summary>
		/// Collects child nodes for each node specified in the source collection of nodes using given collection of possible names
		/// </summary>
		/// <param name="nodes">xml node collection to find children</param>
		/// <param name="names">the names of all possible children</param>
		/// <returns></returns>
		/// <remarks>
		/// Subtrees of found children are not examined.
		/// </remarks>
		public static List<XmlNode> GetChildrenWithNames(List<XmlNode> nodes, List<string> names)
		{
			List<XmlNode> leaves = new List<XmlNode>();
			for (int i = 0; i < nodes.Count; i++)
			{
				GetChildrenWithNames(nodes[i], names, leaves);
			}

			return leaves;
		}

		/// <summary>
		/// Gets parent node with given name
		/// </summary>
		/// <param name="names"></param>
		/// <returns></returns>
		public static XmlNode GetParentWithName(XmlNode node, List<string> names)
		{
			while (node != null)
			{
				// Node names are lowered before lookup, so names must be given in lower case.
				if (names.Contains(node.Name.ToLowerInvariant()))
					return node;

				node = node.ParentNode;
			}
			// otherwise
			return null;
		}

		/// <summary>
		/// Selects the most deep child node for each node of the specified collection
		/// </summary>
		/// <param name="nodes">collection of top level XmlNodes</param>
		/// <returns>most deep child</returns>
		public static List<XmlNode> GetLeaves(List<XmlNode> nodes)
		{
			List<XmlNode> leaves = new List<XmlNode>();
			for (int i = 0; i < nodes.Count; i++)
			{
				GetLeaves(nodes[i], leaves);
			}

			return leaves;
		}

		/// <summary>
		/// Checks is there any real content in a node
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public static bool NodeHasContent(XmlNode node)
		{
            // Text counts as content when it is non-empty, so whitespace alone counts too; br, hr
            // and object tags count even when they have no children.
            if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.Whitespace
                || node.NodeType == XmlNodeType.SignificantWhitespace)
				return node.Value.Length > 0;

			string name = node.Name;
			if (name == "br" || name == "hr" || IsObjectTag(name))
				return true;

			if (node.ChildNodes.Count == 0)
				return false;

			foreach (object child in node.ChildNodes)
				if (NodeHasContent(child as XmlNode))
					return true;

			// otherwise
			return false;
		}

		/// <summary>
		/// Returns the body element of the document
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public static XmlElement GetBodyElement(this XmlDocument document)
		{
			return GetElementByName(document, "body");
		}

		/// <summary>
		/// Returns the head element of the document
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public static XmlElement GetHeadElement(XmlDocument document)
		{
			return GetElementByName(document, "head");
		}

		/// <summary>
		/// Returns a html element specified by a name in a window.document
		/// </summary>
		/// <param name="document"></param>
		/// <param name="name">an input has to be validated to lower case</param>
		/// <returns>null if html tag not found or tag command is invalid</returns>
		public static XmlElement GetElementByName(XmlDocument document, string name)
		{
			XmlElement res = null;

			if (document != null && document.DocumentElement != null && document.DocumentElement.Name.Trim().ToLowerInvariant() == "html")
			{
				XmlNodeList nodes = document.DocumentElement.GetElementsByTagName(name);
				// Only a single match is used; a missing tag or more than one of the same name
				// gives null.
				if (nodes != null && nodes.Count == 1)
					res = nodes[0] as XmlElement;
			}

			return res;
		}

		/// <summary>
		/// Gets the element where a node of XmlNodeChangedEventArgs is located. If the node is an element then the element itseft is returned.
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public static XmlElement GetElement(XmlNodeChangedEventArgs e)
		{
			// For a removal the node is gone, so its element is looked up from the old parent
			// before the new one.
			if (e.Node != null && e.Node is XmlElement)
				return e.Node as XmlElement;
			else if (e.OldParent != null)
				return GetElement(e.OldParent);
			else if (e.NewParent != null)
				return GetElement(e.NewParent);

			return null;
		}

		/// <summary>
		/// Gets the element where a specified node is located. If the node is an element then the element itseft is returned.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public static XmlElement GetElement(XmlNode node)
		{
			if (node == null)
				return null;

			// An attribute has no ParentNode, so its owner element is returned instead.
			if (node is XmlAttribute)
				return (node as XmlAttribute).OwnerElement;

			if (node is XmlElement)
				return node as XmlElement;

			return GetElement(node.ParentNode);
		}

		/// <summary>
		/// Gets the attribute where a node of XmlNodeChangedEventArgs is located. If the node is an attribute then the element itseft is returned.
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public static XmlAttribute GetAttribute(XmlNodeChangedEventArgs e)
		{
			if (e.Node != null && e.Node is XmlAttribute)
				return e.Node as XmlAttribute;
			else if (e.OldParent != null && e.OldParent is XmlAttribute)
				return e.OldParent as XmlAttribute;
			else if (e.NewParent != null && e.NewParent is XmlAttribute)
				return e.NewParent as XmlAttribute;

			return null;
		}

		/// <summary>
		/// Gets an attribute from a given xml node or returns null
		/// </summary>
		/// <param name="node"></param>
		/// <param name="attrName"></param>
		/// <returns></returns>
		public static string GetXmlAttribute(XmlNode node, string attrName)
		{
			XmlElement el = node as XmlElement;
			if (el == null)
				return null;

			return el.GetAttribute(attrName);
		}


		/// <summary>
		/// Restructures the lists by merging the neighbours, e.g. &lt;OL&gt;&lt;UL&gt;..
		/// </summary>
		/// <param name="nodes"></param>
		/// <remarks>
		/// Например могут быть неверно спозиционированные ul и ol.
		/// </remarks>
		public static void MergeNeighbourNodesWithSameName(List<XmlNode> nodes, bool mergeNodesWithSameAttributes)
		{
			foreach (XmlNode currentNode in nodes)
			{
				bool mergeWithPrevious = false;
				bool mergeWithNext = false;

				// to prevent an attempt to merge nodes that are already in a merging process as a result of removeNode call along with childNodes split
				XmlNode prevNode = currentNode.PreviousSibling;
				// Neighbours that are also in the list are skipped, so two listed nodes are never
				// merged into each other while the loop is still running over them.
				if (prevNode != null && !nodes.Contains(prevNode) && prevNode.NodeType == currentNode.NodeType && prevNode.Name == currentNode.Name)
					if (!mergeNodesWithSameAttributes || ElementsHasSameAttributes(prevNode as XmlElement, currentNode as XmlElement))
						mergeWithPrevious = true;

				XmlNode nextNode = currentNode.NextSibling;
				if (nextNode != null && !nodes.Contains(nextNode) && nextNode.NodeType == currentNode.NodeType && nextNode.Name == currentNode.Name)
					if (!mergeNodesWithSameAttributes || ElementsHasSameAttributes(nextNode as XmlElement, currentNode as XmlElement))
						mergeWithNext = mergeWithPrevious ? ElementsHasSameAttributes(prevNode as XmlElement, nextNode as XmlElement) : true;

				if (mergeWithPrevious)
					MergeNodes(prevNode, currentNode, /*useFirstNodeAsMain*/true);

				if (mergeWithNext)
					MergeNodes(mergeWithPrevious ? prevNode : currentNode, nextNode, /*useFirstNodeAsMain*/false);

				// Normalize joins text nodes that became adjacent, on whichever node survived the
				// merge.
				if (mergeWithPrevious && !mergeWithNext)
					prevNode.Normalize();
				
				if (mergeWithNext)
					nextNode.Normalize();
			}

		}

		/// <summary>
		/// Merges the second node to the first or vice versa.
		/// </summary>
		/// <param name="node1"></param>
		/// <param name="node2"></param>
		/// <param name="useFirstNodeAsMain"></param>
		public static void MergeNodes(XmlNode node1, XmlNode node2, bool useFirstNodeAsMain)
		{
			XmlNode resultNode = useFirstNodeAsMain ? node1 : node2;
			bool isList = resultNode.Name == "ol" || resultNode.Name == "ul" || resultNode.Name == "dl";

			XmlNode middleNode = useFirstNodeAsMain ? node1.LastChild : node2.FirstChild;

			// In a list, the class of the child at the seam is copied onto the moved children with
			// the same tag name, so the joined items keep one style.
			string listStyle = isList && middleNode != null && middleNode is XmlElement ? (middleNode as XmlElement).GetAttribute("class") : null;
			string backwardStyleName = !string.IsNullOrEmpty(listStyle) ? middleNode.Name : null;

			for (XmlNode nodeToBeAppended = useFirstNodeAsMain ? node2.FirstChild : node1.LastChild, nextNode;
				nodeToBeAppended != null;
				nodeToBeAppended = nextNode)
			{
				if (nodeToBeAppended is XmlElement && !string.IsNullOrEmpty(listStyle))
					if (nodeToBeAppended.Name == backwardStyleName)
						(nodeToBeAppended as XmlElement).SetAttribute("class", listStyle);

				if (useFirstNodeAsMain)
					node1.AppendChild(nodeToBeAppended);
				else
					node2.PrependChild(nodeToBeAppended);

				// The next node is read again from the source after each move, since that node has
				// just been moved out of it.
				nextNode = useFirstNodeAsMain ? node2.FirstChild : node1.LastChild;
			}

			if (useFirstNodeAsMain)
				RemoveNode(node2);
			else
				RemoveNode(node1);
		}

		/// <summary>
		/// Checks whether a given element have the same attributes to another.
		/// </summary>
		/// <param name="element1"></param>
		/// <param name="element2"></param>
		/// <returns></returns>
		public static bool ElementsHasSameAttributes(XmlElement element1, XmlElement element2)
		{
			if (element1 == null)
				return false;

			if (element2 == null)
				return false;

			foreach (XmlAttribute attr in element1.Attributes)
				if (attr.Name != "id" && string.Compare(element2.GetAttribute(attr.Name), attr.Value, true) != 0)
					return false;

			foreach (XmlAttribute attr in element2.Attributes)
				if (attr.Name != "id" && string.Compare(element1.GetAttribute(attr.Name), attr.Value, true) != 0)
					return false;

			return true;
		}

		/// <summary>
		/// Gets the table cell containing a given node.
		/// </summary>
		/// <param name="cell">a node to be checked</param>
		/// <returns>the table cell or null if it isn't found</returns>
		public static XmlNode GetTableCell(XmlNode cell)
		{
			if (cell == null)
				return null;

			if (IsTableCellTagName(cell.Name))
				return cell;

			return GetTableCell(cell.ParentNode);
		}

		public static bool IsTableCellTag(XmlNode node)
		{
			return node != null && IsTableCellTagName(node.Name);
		}

		/// <summary>
		///  Checks whether a given XmNode is a cell tag
		/// </summary>
		/// <param name="name">an name of node to be checked</param>
		/// <returns></returns>
		public static bool IsTableCellTagName(string name)
		{
			// The name is matched case-insensitively; a null name throws.
			return name.ToLowerInvariant() == "td" || name.ToLowerInvariant() == "th";
		}

		public static bool IsObjectTag(string name)
		{
			return IsObjectTag(name, /*withEmptyTextOnly*/false);
		}

		/// <summary>
		/// Checks whether a given xml node is a control
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static bool IsObjectTag(string name, bool withEmptyTextOnly)
		{
			name = name.ToLowerInvariant();
			// withEmptyTextOnly leaves out textarea and button.
			return name == "img" || name == "object" || name == "input" || name == "select" || name == "iframe" 
				|| (!withEmptyTextOnly && (name == "textarea" || name == "button"));
		}

		/// <summary>
		/// Checks whether a given xml node is a control child tag
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static bool IsObjectChildTag(string name)
		{
			name = name.ToLowerInvariant();
			return name == "param" || name == "optgroup" || name == "option";
		}

		#region ReadAttribute

		/// <summary>
		/// Reads a String value of a given attribute from a collection of attributes
		/// </summary>
		/// <param name="attrs">a collection of attributes</param>
		/// <param name="attrName">an atribute name </param>
		/// <param name="defaultValue">a value to return if a given attribute wasn't found</param>
		/// <returns>a value of attribute or a default value</returns>
		public static string ReadStringAttribute(XmlAttributeCollection attrs, string attrName, string defaultValue)
		{
			XmlAttribute attr = attrs[attrName];
			if (attr == null)
				return defaultValue;
			// otherwise
			return attr.Value;
		}

		/// <summary>
		/// Reads an int32 value of a given attribute from a collection of attributes
		/// </summary>
		/// <param name="attrs"></param>
		/// <param name="attrName"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static int ReadIntAttribute(XmlAttributeCollection attrs, string attrName, int defaultValue)
		{
			XmlAttribute attr = attrs[attrName];
			int value = defaultValue;

			if (attr != null && !string.IsNullOrEmpty(attr.Value))
				try
				{
					// Values that do not parse or overflow Int32 are ignored and the default is
					// kept.
					value = Convert.ToInt32(attr.Value);
				}
				catch
				{
					// convertaion exception should be ignored for XHTML that wasn't validated before
				}

			return value;
		}

		#endregion

		#region SetAttribute
		/// <summary>
		/// Sets an attribute value for an xml node. If attribute value is empty or null then it removes an existing attribute.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="attrName"></param>
		/// <param name="attrValue"></param>
		public static void SetAttribute(XmlNode node, string attrName, string attrValue)
		{
			if (string.IsNullOrEmpty(attrValue))
			{
				XmlAttribute attr = node.Attributes[attrName];
				if (attr != null)
					node.Attributes.Remove(attr);
			}
			else
			{
				// SetNamedItem replaces an attribute of the same name, so repeated calls do not
				// add duplicates.
				XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
				attr.Value = attrValue;
				node.Attributes.SetNamedItem(attr);
			}
		}

		#endregion

		/// <summary>
		/// Builds a specified collection of scope nodes
		/// </summary>
		/// <param name="node">a specific node </param>
		/// <param name="scope">a collection that will contain all scope nodes</param>
		public static void BuildScope(XmlNode node, List<XmlNode> scope)
		{
			scope.Clear();

			// so long as nodes is not root
			// and not <html> which isn't important
			while (node != null && node.Name.ToLowerInvariant() != "html")
			{
				if (node.NodeType == XmlNodeType.Element)
					// insert at the front of the scope array
					scope.Insert(0, node);

				node = node.ParentNode;
			}
		}


		#endregion

		#region Private methods

		/// <summary>
		/// Get names of all styles that can be applied for a given XmlElement.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		private static string[] GetXmlElementStyleNames(XmlElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			List<string> res = new List<string>();

			string classNames = element.GetAttribute("class");

			if (!string.IsNullOrEmpty(classNames))
			{
				// Splitting on single spaces leaves empty pieces for runs of spaces; these are
				// trimmed and dropped. Tabs and line breaks are not split on.
				string[] allStyles = classNames.Split(new char[] { ' ' });
				foreach (string styleName in allStyles)
				{
					string styleNameTrimmed = styleName.Trim();
					if (styleNameTrimmed != string.Empty)
						res.Add(styleNameTrimmed);
				}

				Array.Clear(allStyles, 0, allStyles.Length);
				allStyles = null;
			}

			string[] resArr = res.ToArray();
			res.Clear();
			res = null;

			return resArr;
		}

		/// <summary>
		/// Collects child nodes for each node specified in the source collection of nodes
		/// </summary>
		/// <param name="node">xml node to find children</param>
		/// <param name="names">a list of all possible children names one of which could be found in the collection of nodes
		/// and passed to the result collection</param>
		/// <param name="children">the result collection of found nodes</param>
		private static void GetChildrenWithNames(XmlNode node, List<string> names, List<XmlNode> children)
		{
			// Once a node matches, its subtree is not searched further; the name match is
			// case-sensitive.
			if (names.Contains(node.Name))
			{
				children.Add(node);
			}
			else
			{
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					GetChildrenWithNames(node.ChildNodes[i], names, children);
				}
			}
		}

		/// <summary>
		/// Collects leaf nodes for each node specified in the source collection of nodes
		/// </summary>
		/// <param name="node">xml node to find leaves</param>
		/// <param name="leaves">the result collection of leaf nodes</param>
		private static void GetLeaves(XmlNode node, List<XmlNode> leaves)
		{
			if (!node.HasChildNodes)
			{
				leaves.Add(node);
			}
			else
			{
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					GetLeaves(node.ChildNodes[i], leaves);
				}
			}
		}

		/// <summary>
		/// Checks if a node has children those are not unsignificant whitespace
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private static bool NodeHasRealChildren(XmlNode node, XmlValidator validator)
		{
			// Only insignificant whitespace, as judged by the validator, is ignored; any other
			// child, including an empty text node or a comment, counts as real content and keeps
			// the node.
			foreach (XmlNode child in node)
			{
				if (!validator.IsUnsignificantWhiteSpace(child))
					return true;
			}

			return false;
		}

		public static void SetNodeContent(XmlNode nodeFrom, XmlNode nodeTo, bool useOuterXml)
		{
			// Existing children are removed first so the content is replaced, not added to; the
			// source is always cloned and never moved.
			while (nodeTo.FirstChild != null)
				nodeTo.RemoveChild(nodeTo.FirstChild);

			if (useOuterXml)
			{
				nodeTo.AppendChild(nodeFrom.CloneNode(/*deep*/true));
				return;
			}
			
			// copy children of the source node
			foreach (XmlNode node in nodeFrom.ChildNodes)
				nodeTo.AppendChild(node.CloneNode(/*deep*/true));
		}

		/// <summary>
		/// Each run of whitespace, such as a line break followed by tabs, becomes a single
		/// SpaceSymbolString.
		/// </summary>
		private static readonly Regex rxSpaceSymbols = new Regex(@"\s+", RegexOptions.Compiled);
		#endregion


	}

}
