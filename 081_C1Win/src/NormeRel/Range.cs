using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel
{
    internal sealed partial class Range
    {
        private readonly NormeRel _editor;
        private readonly XmlDocument _document;
        private C1TextPointer _startPosition;
        private C1TextPointer _endPosition;

        /// <summary>
        /// A range built this way has no positions until a Move call.
        /// </summary>
        internal Range(NormeRel editor)
        {
            if (editor == null)
                throw new ArgumentNullException("editor");

            _editor = editor;
            _document = _editor.Document;
        }

        /// <summary>
        /// The positions are copied, so the range never shares pointer objects with the caller.
        /// </summary>
        internal Range(NormeRel editor, C1TextPointer startPosition, C1TextPointer endPosition)
            : this(editor)
        {
            if (startPosition == null)
                throw new ArgumentNullException("startPosition");
            if (endPosition == null)
                throw new ArgumentNullException("endPosition");

            if (startPosition.IsPositioned && endPosition.IsPositioned)
            {
                XmlDocument startDocument = startPosition.Node.NodeType == XmlNodeType.Document ? startPosition.Node as XmlDocument : startPosition.Node.OwnerDocument;
                XmlDocument endDocument = endPosition.Node.NodeType == XmlNodeType.Document ? endPosition.Node as XmlDocument : endPosition.Node.OwnerDocument;

                if (startDocument != endDocument)
                    throw new ArgumentException();

                _document = startDocument;
            }

            _startPosition = new C1TextPointer(editor, startPosition);
            _endPosition = new C1TextPointer(editor, endPosition);
        }

        /// <summary>
        /// The range surrounds node from outside: from just before it to just after it in its
        /// parent. For body, it spans all of body's children. The node must be inside body and in
        /// this document.
        /// </summary>
        public void MoveToNode(XmlNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();

            // node belongs to another document
            if ((node is XmlDocument ? (node as XmlDocument) : node.OwnerDocument) != _document)
                throw new ArgumentException();

            if (XmlNodeHelper.GetParentWithName(node, new List<string>(new string[] { "body" })) == null)
                throw new ArgumentOutOfRangeException();

            Invalidate();

            if (string.Equals(node.Name, "body", StringComparison.OrdinalIgnoreCase))
            {
                _startPosition = new C1TextPointer(_editor, node, 0, node, node.FirstChild);
                _endPosition = new C1TextPointer(_editor, node, 0, node.LastChild, node);
            }
            else
            {
                _startPosition = new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
                _endPosition = new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
            }
        }

        /// <summary>
        /// The range covers the content of the innermost node reached through single-child
        /// wrappers. It uses text offsets when the first or last child is text.
        /// </summary>
        public void MoveToNodeText(XmlNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.ParentNode == null)
                throw new ArgumentException();

            if ((node is XmlDocument ? (node as XmlDocument) : node.OwnerDocument) != _document)
                throw new ArgumentException();

            Invalidate();

            while (node.ChildNodes.Count == 1 && !XmlNodeHelper.IsTextNode(node.FirstChild))
                node = node.FirstChild;

            XmlNode firstNode = node.FirstChild;
            bool isFirstNodeTextNode = firstNode != null && XmlNodeHelper.IsTextNode(firstNode);

            XmlNode lastNode = node.LastChild;
            bool isLastNodeTextNode = lastNode != null && XmlNodeHelper.IsTextNode(lastNode);

            _startPosition = new C1TextPointer(_editor, isFirstNodeTextNode ? firstNode : node, 0, isFirstNodeTextNode ? null : node, isFirstNodeTextNode ? null : firstNode != null ? firstNode : node);
            _endPosition = new C1TextPointer(_editor, isLastNodeTextNode ? lastNode : node, isLastNodeTextNode ? lastNode.Value.Length : 0, isLastNodeTextNode ? null : lastNode != null ? lastNode : node, isLastNodeTextNode ? null : node);
        }

        public void MoveStart(MoveUnit moveUnitAction, int count)
        {
            if (_startPosition.IsPositioned)
            {
                // When both fields hold the same object, the start is copied first, so that moving
                // it does not drag the end along.
                if ((object)_startPosition == (object)_endPosition)
                    _startPosition = new C1TextPointer(_editor, _endPosition);
                _startPosition.Move(moveUnitAction, count);
            }
        }

        public void MoveEnd(MoveUnit moveUnitAction, int count)
        {
            if (_endPosition.IsPositioned)
            {
                if ((object)_startPosition == (object)_endPosition)
                    _endPosition = new C1TextPointer(_editor, _startPosition);
                _endPosition.Move(moveUnitAction, count);
            }
        }

        public void Collapse(bool toStartPosition)
        {
            if (IsPositioned)
            {
                if (toStartPosition)
                    _endPosition.MoveTo(_startPosition);
                else
                    _startPosition.MoveTo(_endPosition);
            }
        }

        /// <summary>
        /// Expands to the nearest element ancestor, or the nearest block element when
        /// toBlockElementOnly is set, stopping at body.
        /// </summary>
        internal void ExtendToEnclosingElement(bool toBlockElementOnly)
        {
            if (!IsPositioned)
                throw new InvalidOperationException();

            XmlNode node = CurrentScope;
            for (XmlNode body = XmlNodeHelper.GetBodyElement(_document); node != body;
                 node = node.ParentNode)
            {
                if (node.NodeType != XmlNodeType.Element || (toBlockElementOnly && !_editor.BlockXHTMLElements.Contains(node.Name)))
                    continue;
                break;
            }
            MoveToNode(node);
        }

        public void Normalize()
        { 
            // Pulls each end inward toward the content. If the ends cross, the range collapses at
            // the start.
            if (_startPosition != _endPosition)
            {
                _startPosition.NormalizeToRight(true);
                _endPosition.NormalizeToLeft(true);
                if (_startPosition.IsRightTo(_endPosition))
                    _endPosition.MoveTo(_startPosition);
            }
            else
            {
                // A caret is moved into a child node on the right, or else on the left, when that
                // node is under the current node.
                C1TextPointer rightPointer = new C1TextPointer(_editor, _startPosition);
                rightPointer.NormalizeToRight(true);

                bool result = false;
                if (XmlNodeHelper.AreNodesInParentChildRelationship(_startPosition.Node, rightPointer.Node))
                        result = true;
                else
                {
                    rightPointer.MoveTo(_startPosition);
                    rightPointer.NormalizeToLeft(true);
                    if (XmlNodeHelper.AreNodesInParentChildRelationship(_startPosition.Node, rightPointer.Node))
                        result = true;
                }

                if (result)
                {
                    _startPosition.MoveTo(rightPointer);
                    _endPosition.MoveTo(_startPosition);
                }
            }
       }

        public Range Duplicate()
        {
            return new Range(_editor, StartPosition, EndPosition);
        }

        public void Select()
        {
            if (IsPositioned)
                _editor.SelectRange(this);
        }

        /// <summary>
        /// The element must belong to this document. It replaces the current range content.
        /// </summary>
        public void InsertXmlElement(XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            if (!IsPositioned)
                throw new System.InvalidOperationException();
            if (element.OwnerDocument != _document)
                throw new System.InvalidOperationException();

            ReplaceRangeContentByXmlNode(element);
        }
    }
}
