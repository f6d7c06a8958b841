/*
 * Represents a caret-like position in the editor's XML document as a scope node, the nodes to its
 * left and right, and a character offset that counts only when the scope is a text node. Inside a
 * text node both neighbours are null; in an element scope, a neighbour equal to the scope marks
 * the scope's start (left) or end (right). Pointers step by characters or word edges and can be
 * normalized to the left or right into a canonical form. They are ordered by a root-first path of
 * node indexes that GetPlace builds. A pointer owned by a C1TextRange moves the range's first or
 * last entry with it and drops any entries it passes. Static helpers convert positions to and from
 * the HTML document's COM markup pointer by matching elements by id and counting text runs.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal;
using System.Xml;
using IInternalHTMLDocument2 = C1.Win.NormeRel.Internal.HTML.IHTMLDocument2;
using IInternalHTMLDocument3 = C1.Win.NormeRel.Internal.HTML.IHTMLDocument3;
using IInternalHTMLElement = C1.Win.NormeRel.Internal.HTML.IHTMLElement;
using ILegacyMarkupPointer = C1.Win.NormeRel.Internal.HTML.IMarkupPointer;
using Common = C1.Win.NormeRel.Internal.Common;
using XhtmlCommon = C1.Win.Xhtml.Common;
using C1.Win.Xhtml;
using static C1.Win.Xhtml.Const;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Identifies a specific position in a <see cref="NormeRel"/> Object Model content. 
    /// A C1TextPointer object can point to an individual node, an element, 
    /// or to the beginning or end of any piece of content.
    /// </summary>
    public sealed class C1TextPointer : IEquatable<C1TextPointer>
    {
        /// <summary>
        /// NormeRel instance which <b>C1TextPointer</b> is associated with.
        /// </summary>
        private readonly NormeRel _editor;
        /// <summary>
        /// <para>Defines a reference to the element that contains the current <b>C1TextPointer</b> object</para>
        /// </summary>
        private XmlNode _currentScope;
        /// <summary>
        /// <para>Defines a reference to the current node before <b>C1TextPointer</b> object position</para>
        /// </summary>
        private XmlNode _leftNode;
        /// <summary>
        /// <para>Defines a reference to the current node after <b>C1TextPointer</b> object position</para>
        /// </summary>
        private XmlNode _rightNode;
        /// <summary>
        /// Defines position of pointer. Content is a Unicode character.
        /// </summary>
        private int _offset;
        /// <summary>
        /// Defines is position initiated.
        /// </summary>
        private bool _isPositioned;
        /// <summary>
        /// Defines C1TextRange which owns this instance of C1TextPointer.
        /// </summary>
        private C1TextRange _owner;
        /// <summary>
        /// <para>Gets the character index value of the nested node that contains the 
        /// <see cref="C1TextPointer"/> object.</para>
        /// </summary>
        /// <remarks>
        /// You use the Offset property with the Node property to uniquely locate a character in a node.
        /// </remarks>
        public int Offset
        {
            get
            {
                return _offset;
            }
        }
        /// <summary>
        /// <para>Gets the node before the current position of the <b>C1TextPointer</b> object. </para>
        /// </summary>
        public XmlNode LeftNode
        {
            get
            {
                return _leftNode;
            }
        }
        /// <summary>
        /// Gets the node after the current position of the <see cref="C1TextPointer"/> object. 
        /// </summary>
        public XmlNode RightNode
        {
            get
            {
                return _rightNode;
            }
        }
        /// <summary>
        /// Gets the element that contains the current <see cref="C1TextPointer"/> object.
        /// </summary>
        public XmlNode Node
        {
            get
            {
                return _currentScope;
            }
        }
        /// <summary>
        /// Represents if C1TextPointer points to something.
        /// </summary>
        internal bool IsPositioned
        {
            get
            {
                return _isPositioned;
            }
        }
        /// <summary>
        /// Gets reference to <see cref="NormeRel"/> instance which <see cref="C1TextPointer"/> is associated with.
        /// </summary>
        internal NormeRel Editor
        {
            get
            {
                return _editor;
            }
        }

        /// <summary>
        /// Builds a positioned, unowned pointer from explicit parts. The scope must be non-null and
        /// the offset non-negative. The editor and both neighbours are stored as given, so the
        /// convention of null neighbours for a text scope and the scope itself as a start or end
        /// neighbour must already hold in the arguments.
        /// </summary>
        internal C1TextPointer(NormeRel editor, XmlNode currentScope, int offset, XmlNode leftNode, XmlNode rightNode)
        {
            if (currentScope == null)
                throw new ArgumentNullException("currentScope");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");

            _editor = editor;
            _currentScope = currentScope;
            _rightNode = rightNode;
            _leftNode = leftNode;
            _offset = offset;
            _isPositioned = true;
            _owner = null;
        }

        /// <summary>
        /// Copies the position of another positioned pointer. The copy has no owner, so moving or
        /// normalizing it never touches a range, and GetNormalizedMarker depends on this. An
        /// unpositioned source is rejected with ArgumentException before any of its fields are
        /// read.
        /// </summary>
        internal C1TextPointer(NormeRel editor, C1TextPointer markupPointer)
        {
            if (markupPointer == null)
                throw new ArgumentNullException("markupPointer");
            if (!markupPointer.IsPositioned)
                throw new ArgumentException();

            InitByMarkupPointer(markupPointer);

            _editor = editor;
            _currentScope = markupPointer.Node;
            _rightNode = markupPointer.RightNode;
            _leftNode = markupPointer.LeftNode;
            _offset = markupPointer.Offset;
            _isPositioned = true;
            _owner = null;
        }

        /// <summary>
        /// Creates a pointer owned by a range. It starts unpositioned, with null scope and
        /// neighbours, so Move throws until MoveTo gives it a position. Later moves go through the
        /// owner's entries.
        /// </summary>
        internal C1TextPointer(NormeRel editor, C1TextRange owner)
        {
            if (editor == null)
                throw new ArgumentNullException("editor");
            if (owner == null)
                throw new ArgumentNullException("owner");

            _editor = editor;
            _owner = owner;
        }

        /// <summary>
        /// Moves an owned boundary to the target and drops entries so the target stays inside the
        /// remaining first or last entry. As the start, it removes leading entries whose end lies
        /// left of the target. As the end, it removes trailing entries whose start lies right of
        /// it. At least one entry always remains. For example, with three entries and the start
        /// moved beyond the ends of the first two, those two are removed and the third entry's
        /// start takes the new position.
        /// </summary>
        private void MoveOwnedPointerTo(C1TextPointer markupPointer)
        {
            if (_owner == null || _owner.Count <= 0)
                return;

            // The == here is the overloaded value comparison, so when Start and End sit at the
            // same position this pointer is handled as the start.
            bool isStart = this == _owner.Start;
            if (_owner.Count > 1 && isStart)
            {
                while (_owner.Count > 1 && markupPointer > _owner[0].EndPosition)
                    _owner.RemoveAt(0, false);
            }
            else if (_owner.Count > 1 && !isStart)
            {
                while (_owner.Count > 1 && markupPointer < _owner[_owner.Count - 1].StartPosition)
                    _owner.RemoveAt(_owner.Count - 1, false);
            }

            (isStart ? _owner[0].StartPosition : _owner[_owner.Count - 1].EndPosition).InitByMarkupPointer(markupPointer);

            InitByMarkupPointer(markupPointer);
        }
        /// <summary>
        /// Moves an owned boundary by count units. moveStart is true when the boundary moves away
        /// from the other entries, as when the start goes backward or the end goes forward. In that
        /// case, and when there is only one entry, the entry's boundary moves in one call and its
        /// position is copied here. Otherwise the boundary steps one unit at a time. Each time it
        /// reaches or passes the far edge of its entry, that entry is removed and stepping
        /// continues from the next entry's boundary. A zero count makes moveStart true and takes
        /// the first path.
        /// </summary>
        private void MoveOwnedPointer(MoveUnit moveUnitAction, int count)
        {
            if (_owner == null || _owner.Count <= 0)
                return;

            bool isStart = this == _owner.Start;

            bool moveStart = isStart && count <= 0 ||
                !isStart && count >= 0;

            C1TextPointer markupPointer = isStart ? _owner[0].StartPosition : _owner[_owner.Count - 1].EndPosition;

            if (_owner.Count == 1 || moveStart)
            {
                markupPointer.Move(moveUnitAction, count);
                InitByMarkupPointer(markupPointer);
                return;
            }
            // The start is moving forward here, so count is positive. Example: with two entries,
            // where the first ends two characters ahead, a forward move of 5 by Character reaches
            // that end after two steps. The first entry is then removed, and the last three steps
            // run from the second entry's start.
            if (isStart)
            {
                int iterations = (count);
                for (int i = 0; i < iterations; i++)
                {
                    if (!markupPointer.Move(moveUnitAction, true))
                        break;
                    if (_owner.Count > 1 && markupPointer >= _owner[0].EndPosition)
                    {
                        _owner.RemoveAt(0, false);
                        markupPointer = _owner[0].StartPosition;
                    }
                }
                InitByMarkupPointer(markupPointer);
                return;
            }
            // The end is moving backward here, so count is negative and iterations is its
            // magnitude. An entry is removed once the end reaches or passes that entry's start.
            if (!isStart)
            {
                int iterations = -(count);
                for (int i = 0; i < iterations; i++)
                {
                    if (!markupPointer.Move(moveUnitAction, false))
                        break;
                    if (_owner.Count > 1 && markupPointer <= _owner[_owner.Count - 1].StartPosition)
                    {
                        _owner.RemoveAt(_owner.Count - 1, false);
                        markupPointer = _owner[_owner.Count - 1].EndPosition;
                    }
                }
                InitByMarkupPointer(markupPointer);
                return;
            }
        }


        /// <summary>
        /// Clears the position so IsPositioned is false. Move and the copy constructor reject the
        /// pointer until MoveTo sets a position again. The fields are cleared whether or not the
        /// pointer has an owner.
        /// </summary>
        internal void Invalidate()
        {
            _isPositioned = false;
            _currentScope = null;
            _rightNode = null;
            _leftNode = null;
            _offset = 0;
        }

        /// <summary>
        /// Moves the position of the <see cref="C1TextPointer"/> object to the beginning or end of the content of the specified <see cref="C1TextPointer"/> object.
        /// </summary>
        /// <param name="markupPointer">A <see cref="C1TextPointer"/> that points to another position in the document. </param>
        public void MoveTo(C1TextPointer markupPointer)
        {
            // An unowned pointer only copies the target's fields. An owned one also trims and
            // updates the owner's entries. The target's own owner plays no part.
            if (_owner == null)
            {
                InitByMarkupPointer(markupPointer);
                return;
            }
            MoveOwnedPointerTo(markupPointer);
        }

        /// <summary>
        /// Moves the position of the <see cref="C1TextPointer"/> object a specified number of context positions within the document.
        /// Negative values move backwards.
        /// </summary>
        /// <param name="moveUnitAction">A <see cref="MoveUnit"/> value that specifies a unit for a movement.</param>
        /// <param name="count">The number of logical boundaries to move.</param>
        public void Move(MoveUnit moveUnitAction, int count)
        {
            // Requires a position. For an unowned pointer, the sign of count picks the direction
            // and its magnitude the number of single steps, and the loop ends early at the first
            // step that cannot move. For example, count -3 makes up to three backward steps, and
            // zero makes none.
            if (!IsPositioned)
                throw new ArgumentException();

            if (_owner == null)
            {
                int iterations = count >= 0 ? count : -count;
                for (int i = 0; i < iterations; i++)
                    if (!Move(moveUnitAction, count > 0))
                        break;
                return;
            }
            MoveOwnedPointer(moveUnitAction, count);
        }

        /// <summary>
        /// Makes one step in the given unit and returns whether the pointer moved. For Character,
        /// output and input start as the neighbours. They are replaced when the scope is text at
        /// its edge, or when a special visible element lies on the moving side. The scan then
        /// starts from input going forward, or from output going backward. Word units always report
        /// success, so a counted Move keeps stepping even where the word helpers leave the pointer
        /// in place.
        /// </summary>
        internal bool Move(MoveUnit moveUnitAction, bool forward)
        {
            XmlElement root = _currentScope.OwnerDocument.DocumentElement;
            XmlElement body = _currentScope.OwnerDocument.GetBodyElement();

            // Special jump to next/previous block element
            XmlNode output = _leftNode;
            XmlNode input = _rightNode;

            switch (moveUnitAction)
            {
                case MoveUnit.Character:
                    // Within a text node the offset ranges from 0 to the text length, and a step
                    // that stays in that range only changes the offset. At an edge, the text node
                    // itself becomes the node behind, and the adjacent node within body becomes
                    // the node ahead.
                    if (XmlNodeHelper.IsTextNode(_currentScope))
                    {
                        if (forward && _offset < _currentScope.Value.Length)
                        {
                            _offset++;
                            return true;
                        }
                        if (!forward && _offset > 0)
                        {
                            _offset--;
                            return true;
                        }

                        if (forward)
                        {
                            output = _currentScope;
                            input = _currentScope.GetNextXmlNode((XmlNode)body, false);
                        }
                        else
                        {
                            output = _currentScope.GetPreviousXmlNode(body, false);
                            input = _currentScope;
                        }
                    }

                    else if (XmlNodeHelper.IsSpecialVisibleElement(forward ? _leftNode : _rightNode))
                    {
                        // The scan starts past this element: forward from the node after the left
                        // neighbour, backward from the node before the right neighbour.
                        output = forward ? _leftNode : _rightNode.GetPreviousXmlNode(body, false);
                        input = forward ? _leftNode.GetNextXmlNode((XmlNode)body, false) : _rightNode;
                    }

                    // found stays 1 until the scan passes a block, table content or list item
                    // element, and then becomes 0. It decides how much of the target is consumed:
                    // crossing such a boundary counts as the step itself.
                    int found = 1;
                    XmlNode node = forward ? input : output;
                    // The scan follows document order within root. It stops at the first special
                    // visible element or non-empty text node, and reaching body or root ends it
                    // without a target.
                    while (node != null && node != root && node != body)
                    {
                        if (node.IsSpecialVisibleElement() ||
                            XmlNodeHelper.IsTextNode(node) && !string.IsNullOrEmpty(node.Value))
                            break;

                        // Element names are compared in lower case against the block, table
                        // content and list item sets.
                        string name = node.Name.ToLowerInvariant();
                        if (found != 0)
                            if (XhtmlCommon.StandardBlockXHTMLElements.Contains(name) || // block element
                                Common.TableContentXHTMLElements.Contains(name) || // table content element
                                Common.ListItemXHTMLElements.Contains(name) || // li
                                node.IsSpecialVisibleElement())
                                found = 0;

                        if (forward)
                            node = node.GetNextXmlNode((XmlNode)root, true);
                        else
                            node = node.GetPreviousXmlNode(root, true);
                    }

                    // Without a target, Character breaks out and returns false with every field
                    // unchanged, which ends the loop in Move.
                    if (node.IsSpecialVisibleElement() || XmlNodeHelper.IsTextNode(node) && !string.IsNullOrEmpty(node.Value))
                    {
                        if (node.IsSpecialVisibleElement())
                        {
                            // invert places the pointer before the element. Forward after a
                            // boundary, it lands before the element. Forward without a boundary,
                            // it lands after the element, stepping over it as one character.
                            // Backward it is the reverse: without a boundary it lands before the
                            // element, and after a boundary it lands behind it. A missing sibling
                            // is replaced by the parent, which marks the start or end of the
                            // parent scope.
                            bool invert = forward == (found == 0);
                            _currentScope = node.ParentNode;
                            _rightNode = (invert) ? node : node.NextSibling != null ? node.NextSibling : node.ParentNode;
                            _leftNode = (invert) ? (node.PreviousSibling != null ? node.PreviousSibling : node.ParentNode) : node;
                        }
                        else
                        {
                            _currentScope = node;
                            _leftNode = null;
                            _rightNode = null;
                            // The text node becomes the scope with null neighbours. Example:
                            // moving forward from the end of "ab" into "cd" with no block between
                            // gives offset 1, past the "c". If "cd" starts a new paragraph, found
                            // is 0 and the offset is 0. Moving backward into "cd" gives 1 or 2 in
                            // the same two cases.
                            _offset = forward ? found : _currentScope.Value.Length - found;
                        }
                        return true;
                    }
                    break;

                // The word helpers act only inside text scopes and return at once in any other
                // scope, yet true is still reported.
                case MoveUnit.StartOfWord:
                    MoveTo_StartOfWord(forward);
                    return true;

                case MoveUnit.EndOfWord:
                    MoveTo_EndOfWord(forward);
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Determines whether two <see cref="C1TextPointer"/> objects are not equivalent.
        /// </summary>
        /// <param name="markupPointer1">First <see cref="C1TextPointer"/>.</param>
        /// <param name="markupPointer2">Second <see cref="C1TextPointer"/>.</param>
        /// <returns>true, if objects are not equivalent, otherwise false.</returns>
        public static bool operator !=(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
        {
            // Object.Equals treats two nulls as equal and a null against a pointer as unequal.
            // Otherwise it defers to Equals(object).
            return !Object.Equals(markupPointer1, markupPointer2);
        }
        /// <summary>
        /// Determines whether two <see cref="C1TextPointer"/> objects are equivalent.
        /// </summary>
        /// <param name="markupPointer1">First <see cref="C1TextPointer"/>.</param>
        /// <param name="markupPointer2">Second <see cref="C1TextPointer"/>.</param>
        /// <returns>true, if objects are equivalent, otherwise false.</returns>
        public static bool operator ==(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
        {
            return Object.Equals(markupPointer1, markupPointer2);
        }

        /// <summary>
        /// Determines whether the specified <see cref="C1TextPointer"/> object have the same value
        /// as the current <see cref="C1TextPointer"/> object.
        /// </summary>
        /// <param name="markupPointer">A <see cref="C1TextPointer"/> object to compare to the current object.</param>
        /// <returns>true if the objects are equivalent, otherwise false.</returns>
        public bool Equals(C1TextPointer markupPointer)
        {
            // Equality is field by field: the offset, the scope and both neighbours must match,
            // while the owner and editor are ignored. Two pointers that describe the same spot in
            // different ways, such as just after an element and at the end of its last text, are
            // not equal here; EqualsByTextPosition handles that case.
            return
                markupPointer != null &&
                markupPointer._offset == _offset &&
                Object.Equals(_currentScope, markupPointer._currentScope) &&
                Object.Equals(_leftNode, markupPointer._leftNode) &&
                Object.Equals(_rightNode, markupPointer._rightNode);
        }
        /// <summary>
        /// Determines whether the specified object have the same value as the current <see cref="C1TextPointer"/> object.
        /// </summary>
        /// <param name="obj"><see cref="Object"/> to compare to the current object.</param>
        /// <returns>true if the objects are equivalent, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // obj is typed as object, so this == uses reference comparison rather than the
            // overloaded operator. Anything that is not a C1TextPointer becomes null and compares
            // unequal.
            return
                this == obj ||
                this.Equals(obj as C1.Win.NormeRel.C1TextPointer);
        }
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares, so equal pointers hash alike. The scope
            // is read without a null check, so the pointer must be positioned.
            int hash = _currentScope.GetHashCode();
            hash = 29 * hash + (_leftNode != null ? _leftNode.GetHashCode() : 0);
            hash = 29 * hash + (_rightNode != null ? _rightNode.GetHashCode() : 0);
            hash = 29 * hash + _offset;
            return hash;
        }

        /// <summary>
        /// Determines whether <paramref name="markupPointer1"/> is markup context position is left to <paramref name="markupPointer2"/>.
        /// </summary>
        /// <param name="markupPointer1">First <see cref="C1TextPointer"/> object.</param>
        /// <param name="markupPointer2">Second <see cref="C1TextPointer"/> object.</param>
        /// <returns>true, if markupPointer1 is left to markupPointer2, otherwise false.</returns>
        public static bool operator <(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
        {
            // Order comes from GetPlace paths, so both operands must be positioned, non-null
            // pointers. Unlike ==, these operators do not accept null.
            return markupPointer1.IsLeftTo(markupPointer2);
        }
        /// <summary>
        /// Determines whether <paramref name="markupPointer1"/> is markup context position is left or equal to <paramref name="markupPointer2"/>.
        /// </summary>
        /// <param name="markupPointer1">First <see cref="C1TextPointer"/> object.</param>
        /// <param name="markupPointer2">Second <see cref="C1TextPointer"/> object.</param>
        /// <returns>true, if markupPointer1 is left or equal to markupPointer2, otherwise false.</returns>
        public static bool operator <=(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
        {
            return markupPointer1.IsEqualOrLeftTo(markupPointer2);
        }

        /// <summary>
        /// Determines whether <paramref name="markupPointer1"/> is markup context position is right to <paramref name="markupPointer2"/>.
        /// </summary>
        /// <param name="markupPointer1">First <see cref="C1TextPointer"/> object.</param>
        /// <param name="markupPointer2">Second <see cref="C1TextPointer"/> object.</param>
        /// <returns>true, if markupPointer1 is right to markupPointer2, otherwise false.</returns>
        public static bool operator >(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
        {
            return markupPointer1.IsRightTo(markupPointer2);
        }
        /// <summary>
        /// Determines whether <paramref name="markupPointer1"/> is markup context position is right or equal to <paramref name="markupPointer2"/>.
        /// </summary>
        /// <param name="markupPointer1">First <see cref="C1TextPointer"/> object.</param>
        /// <param name="markupPointer2">Second <see cref="C1TextPointer"/> object.</param>
        /// <returns>true, if markupPointer1 is right or qual to markupPointer2, otherwise false.</returns>
        public static bool operator >=(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
        {
            return markupPointer1.IsEqualOrRightTo(markupPointer2);
        }

        /// <summary>
        /// Field equality is tried first. Otherwise both pointers are copied and normalized to the
        /// left before comparing. Example: a pointer in a paragraph just after
        /// &lt;b&gt;ab&lt;/b&gt; normalizes into the text "ab" at offset 2. That matches a pointer
        /// already at the end of that text, so the two compare equal.
        /// </summary>
        internal bool EqualsByTextPosition(C1TextPointer markupPointer)
        {
            if (Equals(markupPointer))
                return true;

            return Object.Equals(GetNormalizedMarker(), markupPointer.GetNormalizedMarker());
        }
        /// <summary>
        /// Compares the root-first index paths lexicographically, as defined by MarkupPointerPlace.
        /// </summary>
        internal bool IsLeftTo(C1TextPointer markupPointer)
        {
            return GetPlace() < markupPointer.GetPlace();
        }
        internal bool IsRightTo(C1TextPointer markupPointer)
        {
            return GetPlace() > markupPointer.GetPlace();
        }
        internal bool IsEqualOrLeftTo(C1TextPointer markupPointer)
        {
            return GetPlace() <= markupPointer.GetPlace();
        }
        internal bool IsEqualOrRightTo(C1TextPointer markupPointer)
        {
            return GetPlace() >= markupPointer.GetPlace();
        }

        /// <summary>
        /// Rewrites the pointer to its leftmost equivalent form. It leaves alone a pointer in the
        /// html scope, one at the start of body, and one in text past offset 0. Otherwise, when the
        /// pointer sits at the start of its scope, it climbs while no real sibling lies to the left
        /// and no bound element is reached. With moveThroughMaxParent it then descends into the
        /// preceding content, so the pointer ends after the last text or element there.
        /// </summary>
        internal void NormalizeToLeft(bool moveThroughMaxParent)
        {
            if (_currentScope == null ||
                _currentScope.Name == "html" ||
                _currentScope.Name == "body" && _currentScope == _leftNode)
                return;

            if (XmlNodeHelper.IsTextNode(_currentScope) &&
                _offset > 0 &&
                !_editor.XMLValidator.IsUnsignificantNode(_currentScope))
                return;

            XmlNode realElement = _currentScope;
            XmlNode visitedElement = _currentScope;
            XmlNode checkingElement = null;

            // The pointer counts as at the start of its scope in three cases. The scope is text
            // (offset 0 or insignificant text, given the check above). The scope equals its left
            // neighbour. Or, according to the validator, the right neighbour has no real sibling
            // to its left. Any other pointer checks its left neighbour directly, or the scope
            // itself when the right neighbour is the scope.
            if (XmlNodeHelper.IsTextNode(_currentScope) ||
                _currentScope == _leftNode ||
                _rightNode != null && _currentScope != _rightNode && _editor.XMLValidator.GetRealSibling(_rightNode, false, false) == null)
            {
                // Move to the left up to the greatest possible scope
                while (realElement != null && !realElement.IsBoundXHTMLElement() && _editor.XMLValidator.GetRealSibling(realElement, false, false) == null)
                    realElement = realElement.ParentNode;

                if (realElement != null)
                {
                    // A bound element stops the climb. The pointer goes to that element's start,
                    // before its first significant child, and no further normalization happens.
                    if (realElement.IsBoundXHTMLElement())
                    {
                        _offset = 0;
                        _currentScope = realElement;
                        _rightNode = realElement.FirstChild;
                        while (_rightNode != null && _editor.XMLValidator.IsUnsignificantNode(_rightNode))
                            _rightNode = _rightNode.NextSibling;
                        _leftNode = realElement;
                        return;
                    }
                    else
                        if (!moveThroughMaxParent)
                    {
                        // Without moveThroughMaxParent, the pointer is placed in the parent just
                        // before the highest element reached. The parent serves as left neighbour
                        // when nothing precedes that element.
                        _offset = 0;
                        _currentScope = realElement.ParentNode;
                        _rightNode = realElement;
                        _leftNode = realElement.PreviousSibling == null ? _currentScope : realElement.PreviousSibling;
                    }
                    else
                    {
                        // With moveThroughMaxParent, the content just before that element is
                        // examined next.
                        checkingElement = realElement != null ? realElement.PreviousSibling : null;
                        visitedElement = realElement.ParentNode;
                    }
                }
            }
            else
                checkingElement = _currentScope == _rightNode ? _rightNode : _leftNode;

            if (!moveThroughMaxParent)
                return;

            XmlNode actualNode = checkingElement;
            // Whitespace-only text is stepped over when a non-inline element lies beyond it. The
            // loop then goes down through last children, never entering object tags, to the
            // deepest last node. Example: for a preceding <p><i>xy</i></p>, the descent stops at
            // "xy" and the offset becomes 2.
            MoveThroughExtraWhiteSpaces(ref actualNode, true);
            while (actualNode != null && actualNode.LastChild != null && !XmlNodeHelper.IsObjectTag(actualNode.Name))
            {
                actualNode = actualNode.LastChild;
                MoveThroughExtraWhiteSpaces(ref actualNode, true);
            }

            bool isTextNode = actualNode != null && XmlNodeHelper.IsTextNode(actualNode);
            // A text landing point puts the offset at the end of that text. An element landing
            // point puts the pointer just after that element, inside its parent.
            _offset = isTextNode && !string.IsNullOrEmpty(actualNode.Value) ? actualNode.Value.Length : 0;

            if (actualNode != null)
            {
                _currentScope = isTextNode ? actualNode : actualNode.ParentNode;
                _leftNode = isTextNode ? null : actualNode;
                _rightNode = isTextNode ? null :
                    actualNode.NextSibling != null ? actualNode.NextSibling : actualNode.ParentNode;
                return;
            }

            // With nothing to descend into, the pointer falls back to the parent of
            // visitedElement. That parent becomes the left neighbour, and the right neighbour is
            // visitedElement's next sibling, or visitedElement itself.
            if (visitedElement != null)
            {
                _currentScope = visitedElement.ParentNode;
                _leftNode = _currentScope;
                _rightNode = visitedElement.NextSibling != null ? visitedElement.NextSibling : visitedElement;
            }
        }
        /// <summary>
        /// Mirrors NormalizeToLeft toward the right. It keeps text positions before the text end
        /// and leaves the html scope and the end of body alone. It climbs from scope ends while no
        /// real sibling lies to the right. With moveThroughMaxParent it then descends through first
        /// children of the following content, so the pointer lands at offset 0 of the first text or
        /// just before the first element.
        /// </summary>
        internal void NormalizeToRight(bool moveThroughMaxParent)
        {
            if (_currentScope == null || _currentScope.Name == "html" ||
                _currentScope.Name == "body" && _currentScope == _rightNode)
                return;

            // A significant text scope only needs normalizing once the offset has reached its
            // length.
            if (XmlNodeHelper.IsTextNode(_currentScope) && !_editor.XMLValidator.IsUnsignificantNode(_currentScope))
            {
                int currentScopeContentLength = _currentScope.Value.Length;
                if (_offset < currentScopeContentLength)
                    return;
            }

            XmlNode realElement = _currentScope;
            XmlNode visitedElement = _currentScope;
            XmlNode checkingElement = null;

            if (XmlNodeHelper.IsTextNode(_currentScope) ||
                _currentScope == _rightNode ||
                _leftNode != null && _currentScope != _leftNode && _editor.XMLValidator.GetRealSibling(_leftNode, true, false) == null)
            {
                // Move to the right up to the greatest possible scope
                while (realElement != null && !realElement.IsBoundXHTMLElement() && _editor.XMLValidator.GetRealSibling(realElement, true, false) == null)
                    realElement = realElement.ParentNode;

                if (realElement != null)
                {
                    if (realElement.IsBoundXHTMLElement())
                    {
                        _offset = 0;
                        _currentScope = realElement;
                        _leftNode = realElement.LastChild;
                        while (_leftNode != null && _editor.XMLValidator.IsUnsignificantNode(_leftNode))
                            _leftNode = _leftNode.PreviousSibling;
                        _rightNode = realElement;
                        return;
                    }
                    else if (!moveThroughMaxParent)
                    {
                        _offset = 0;
                        _currentScope = realElement.ParentNode;
                        _leftNode = realElement;
                        _rightNode = realElement.NextSibling == null ? _currentScope : realElement.NextSibling;
                    }
                    else
                    {
                        checkingElement = realElement != null ? realElement.NextSibling : null;
                        visitedElement = realElement.ParentNode;
                    }
                }
            }
            else
                checkingElement = _currentScope == _leftNode ? _leftNode : _rightNode;

            if (!moveThroughMaxParent)
                return;

            XmlNode enteredParentNode = checkingElement;
            MoveThroughExtraWhiteSpaces(ref enteredParentNode, false);
            while (enteredParentNode != null && enteredParentNode.FirstChild != null &&
                !XmlNodeHelper.IsObjectTag(enteredParentNode.Name))
            {
                // A colgroup element is replaced by its next sibling while descending, and the
                // descent stops if none follows. The name is compared case-insensitively.
                if (enteredParentNode != null && string.Compare(enteredParentNode.Name, "colgroup", true) == 0)
                {
                    enteredParentNode = enteredParentNode.NextSibling;
                    if (enteredParentNode == null)
                        break;
                }

                // visitedElement records the last element entered, for the fallback below.
                visitedElement = enteredParentNode;
                enteredParentNode = enteredParentNode.FirstChild;
                MoveThroughExtraWhiteSpaces(ref enteredParentNode, false);
            }
            bool isTextNode = enteredParentNode != null && enteredParentNode.IsTextNode();
            // The offset is always 0 here, since a right-normalized text position sits at the
            // start of its text.
            _offset = 0;

            if (enteredParentNode != null)
            {
                _currentScope = isTextNode ? enteredParentNode : enteredParentNode.ParentNode;
                _rightNode = isTextNode ? null : enteredParentNode;
                _leftNode = isTextNode ? null :
                    enteredParentNode.PreviousSibling != null ? enteredParentNode.PreviousSibling : enteredParentNode.ParentNode;
                return;
            }

            // When no node was found, the pointer falls back to the end of the parent of
            // visitedElement, with that parent as right neighbour.
            if (visitedElement != null)
            {
                _currentScope = visitedElement.ParentNode;
                _rightNode = _currentScope;
                _leftNode = visitedElement.PreviousSibling != null ? visitedElement.PreviousSibling : visitedElement;
            }
        }


        /// <summary>
        /// Builds a C1TextPointer from a COM markup pointer by mapping its scope and neighbours to
        /// XML nodes with TryGetXmlElement. It returns null when the scope or a needed element
        /// cannot be mapped. Left and Right are each called once with skipAllWhiteSPaces false and
        /// an offset of -1 to read the contexts on both sides.
        /// </summary>
        internal static C1TextPointer GetXmlMarkupPointer(NormeRel editor, ILegacyMarkupPointer mshtmlMarkupPointer, XmlDocument xmlDocument)
        {
            IInternalHTMLElement scopeElement, leftElement, rightElement;
            mshtmlMarkupPointer.CurrentScope(out scopeElement);

            XmlElement currentParentElement;
            string unused2;

            bool success = Common.TryGetXmlElement(xmlDocument, out currentParentElement, scopeElement);
            if (!success)
                return null;
         
            XmlNode currentScope = currentParentElement;
            XmlNode leftNode = null;
            XmlNode rightNode = null;
            int offset = -1;
            int offset2 = -1;
            int newOffset = 0;

            MARKUP_CONTEXT_TYPE contextType;
            MARKUP_CONTEXT_TYPE contextType2;
            bool skipAllWhiteSPaces = false;
            mshtmlMarkupPointer.Left(skipAllWhiteSPaces, out contextType, out leftElement, ref offset, out unused2);
            mshtmlMarkupPointer.Right(skipAllWhiteSPaces, out contextType2, out rightElement, ref offset2, out unused2);


            if (leftElement != null && rightElement != null)
            {
                success = Common.TryGetXmlElement(xmlDocument, out currentParentElement, leftElement);
                if (success)
                {
                    leftNode = currentParentElement;
                    success = Common.TryGetXmlElement(xmlDocument, out currentParentElement, rightElement);
                    rightNode = currentParentElement;
                }

                // When both neighbours map to the scope itself, the scope moves down while it has
                // exactly one child. Ending on text gives a text scope at offset 0 with null
                // neighbours. Ending on an element makes that element the scope, with its parent
                // as both neighbours.
                if (leftNode == rightNode && leftNode == currentScope)
                {
                    XmlNode realScope = currentScope;
                    while (realScope.ChildNodes.Count == 1)
                        realScope = realScope.FirstChild;

                    if (realScope != currentScope)
                    {
                        currentScope = realScope;
                        if (XmlNodeHelper.IsTextNode(currentScope))
                        {
                            leftNode = null;
                            rightNode = null;
                        }
                        else
                        {
                            leftNode = currentScope.ParentNode;
                            rightNode = currentScope.ParentNode;
                        }
                    }
                }
            }
            else
            {
                // Text on either side makes the pointer a text scope. newOffset takes the count
                // that the first Left call returned through offset. whiteSPaceAdvance starts at 0
                // when the left side is text and at 1 otherwise. It then gains one for each text
                // context reported by further Left calls, until the scope element itself is
                // reported.
                if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ||
                    contextType2 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
                {
                    newOffset = offset;

                    int whiteSPaceAdvance = contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ? 0 : 1;
                    skipAllWhiteSPaces = true;
                    int maxIterCount = 10000;

                    while (leftElement != scopeElement)
                    {
                        offset = -1;
                        mshtmlMarkupPointer.Left(skipAllWhiteSPaces, out contextType, out leftElement, ref offset, out unused2);

                        if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
                            whiteSPaceAdvance++;

                        // The loop is capped at about 10000 calls. Past that it reads the
                        // pointer's state again, breaks into an attached debugger and stops,
                        // keeping the count reached so far.
                        if ((maxIterCount--) < 0)
                        {
                            IInternalHTMLElement currentScope2;
                            mshtmlMarkupPointer.CurrentScope(out currentScope2);
                            bool isPositioned;
                            mshtmlMarkupPointer.IsPositioned(out isPositioned);

                            offset = -1;
                            mshtmlMarkupPointer.Left(false, out contextType, out leftElement, ref offset, out unused2);
                            offset2 = -1;
                            mshtmlMarkupPointer.Right(false, out contextType2, out rightElement, ref offset2, out unused2);
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Diagnostics.Debugger.Break();
                            break;
                        }
                    }

                    // The count selects an XML node. The loop walks the scope in document order,
                    // counting text nodes and whitespace nodes that hold more than CR and LF, and
                    // stops on the node that brings i to whiteSPaceAdvance. Example: with
                    // whiteSPaceAdvance 2 and children "a", <br/>, "c", it stops on "c". With 0,
                    // the scope's first child is used.
                    XmlNode textNode = currentScope.FirstChild;
                    for (int i = 0; i < whiteSPaceAdvance && textNode != currentScope && textNode != null; textNode = XmlNodeHelper.GetNextXmlNode(textNode, currentScope, true))
                    {
                        if (textNode.NodeType == XmlNodeType.Text ||
                            (textNode.NodeType == XmlNodeType.Whitespace || textNode.NodeType == XmlNodeType.SignificantWhitespace) &&
                            textNode.Value.Trim(new char[] { '\r', '\n' }).Length > 0)
                        {
                            i++;
                            if (i >= whiteSPaceAdvance)
                                break;
                        }
                    }

                    currentScope = textNode;
                }
                else if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None)
                {
                    // No context on the left: the right element becomes both the scope and the
                    // right neighbour.
                    success = Common.TryGetXmlElement(xmlDocument, out currentParentElement, rightElement);
                    rightNode = currentParentElement;
                    currentScope = currentParentElement;
                }
                else if (contextType2 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None)
                {
                    // No context on the right: the left element becomes both the scope and the
                    // left neighbour.
                    success = Common.TryGetXmlElement(xmlDocument, out currentParentElement, leftElement);
                    leftNode = currentParentElement;
                    currentScope = currentParentElement;
                }
                else
                    throw new InvalidOperationException();
            }

            C1TextPointer markupPointer = null;
            // success holds the result of the last mapping attempted, so a failed lookup yields
            // null rather than a pointer.
            if (success)
                markupPointer = new C1TextPointer(editor, currentScope, newOffset, leftNode, rightNode);

            return markupPointer;
        }
        /// <summary>
        /// Converts a positioned C1TextPointer into a new COM markup pointer. An XML element near
        /// the position is chosen as anchor, together with an adjacency. Its HTML counterpart is
        /// found by the id attribute, or the body is used for html, and the pointer is moved next
        /// to it. For text scopes the pointer is then stepped over text runs and characters to
        /// reach the offset. If placing fails, the pointer is returned without that stepping.
        /// </summary>
        internal static ILegacyMarkupPointer GetHtmlMarkupPointer(C1TextPointer xmlMarkupPointer, IInternalHTMLDocument3 htmlDocument)
        {
            if (htmlDocument == null)
                throw new ArgumentNullException("htmlDocument");
            if (xmlMarkupPointer == null)
                throw new ArgumentNullException("xmlMarkupPointer");
            if (!xmlMarkupPointer.IsPositioned)
                throw new System.ArgumentException();

            ILegacyMarkupPointer mshtmlMarkupPointer;
            int hResult = (htmlDocument as C1.Win.NormeRel.Internal.HTML.IMarkupServices).CreateMarkupPointer(out mshtmlMarkupPointer);

            XmlElement element;
            ELEMENT_ADJACENCY elementAdjacency;
            bool isTextNode = XmlNodeHelper.IsTextNode(xmlMarkupPointer.Node);
            bool isEmptyNode = !isTextNode && xmlMarkupPointer.Node == xmlMarkupPointer.LeftNode && xmlMarkupPointer.LeftNode == xmlMarkupPointer.RightNode;

            // If the left neighbour is a sibling element, the pointer goes just after that
            // element's end; if the left neighbour is the scope, it goes just after the scope's
            // start tag. A right neighbour that is a sibling gives a position before its start,
            // and a right neighbour equal to the scope gives a position before the scope's end.
            // Text scopes anchor just inside their parent's start.
            if (isTextNode)
            {
                elementAdjacency = ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                element = xmlMarkupPointer.Node.ParentNode as XmlElement;
            }
            else if (isEmptyNode)
            {
                elementAdjacency = ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                element = xmlMarkupPointer.Node as XmlElement;
            }
            else if (xmlMarkupPointer.LeftNode != null && xmlMarkupPointer.LeftNode.NodeType == XmlNodeType.Element)
            {
                elementAdjacency = xmlMarkupPointer.LeftNode != xmlMarkupPointer.Node ? ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd : ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                element = xmlMarkupPointer.LeftNode as XmlElement;
            }
            else if (xmlMarkupPointer.RightNode != null && xmlMarkupPointer.RightNode.NodeType == XmlNodeType.Element)
            {
                elementAdjacency = xmlMarkupPointer.RightNode != xmlMarkupPointer.Node ? ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin : ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd;
                element = xmlMarkupPointer.RightNode as XmlElement;
            }
            else if (XmlNodeHelper.IsTextNode(xmlMarkupPointer.LeftNode) && XmlNodeHelper.IsTextNode(xmlMarkupPointer.RightNode))
            {
                elementAdjacency = ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
                element = xmlMarkupPointer.Node as XmlElement;
            }
            else
                throw new InvalidOperationException();

            // The HTML element is found only when the XML element carries an id attribute whose
            // value matches an HTML element id, except for html, which maps to the body.
            string elementId = element.GetAttribute(IDs.ID);
            IInternalHTMLDocument2 htmlDocument2 = htmlDocument as IInternalHTMLDocument2;
            IInternalHTMLElement htmlElement = element.Name == "html" ? htmlDocument2.body : htmlDocument.getElementById(elementId);

            if (htmlElement != null)
                hResult = mshtmlMarkupPointer.MoveAdjacentToElement(htmlElement, (int)elementAdjacency);
            else
                hResult = 1; // S_FALSE

            // Invalid pointer position should be restored
            if (htmlElement != null && hResult == -2147024809) // E_INVALIDARG
            {
                // Only inside positions are retried, each moving outside the same element: after
                // the start becomes before the start, and before the end becomes after the end.
                switch (elementAdjacency)
                {
                    case ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin:
                    case ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd:
                        hResult = mshtmlMarkupPointer.MoveAdjacentToElement(htmlElement, (elementAdjacency == ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin) ? (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin : (int)ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
                        break;
                }
            }

            // Any nonzero result, including S_FALSE when no HTML element was found, returns the
            // pointer as placed so far, without text stepping.
            if (hResult != 0)
                return mshtmlMarkupPointer;

            if (isTextNode)
            {
                // Counts text and whitespace nodes from the element down to the target text node
                // in document order. MSHTML is then stepped over the same number of text runs.
                // Whitespace nodes made only of CR and LF are not counted as runs.
                int whiteSPaceAdvance = 0;
                // The target text node is counted as well, since the check runs after each step,
                // including the step that reaches it.
                XmlNode currentNode = xmlMarkupPointer.Node;
                XmlNode node = element;
                while (node != currentNode)
                {
                    node = node.GetNextXmlNode(currentNode, true);
                    if (node.NodeType == XmlNodeType.Text ||
                        (node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace) &&
                        node.Value.Trim(new char[] { '\r', '\n' }).Length > 0)
                        whiteSPaceAdvance++;
                }

                // Each pass reads the context to the right with a false flag and counts it when it
                // is text. It stops early if the context reports leaving the anchor element,
                // matched by id ignoring case. While runs remain, a second Right call with a true
                // flag follows, and returned elements are released with ReleaseComObject.
                int moved = 0;
                while (moved < whiteSPaceAdvance)
                {
                    string unused;
                    IInternalHTMLElement movedElement;
                    MARKUP_CONTEXT_TYPE contextType;
                    int unusedOffset = -1;

                    hResult = mshtmlMarkupPointer.Right(false, out contextType, out movedElement, ref unusedOffset, out unused);
                    if (movedElement != null)
                    {
                        if (string.Compare(movedElement.id, htmlElement.id, true) == 0 &&
                            contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope)
                            break;
                        else
                        {
                            Common.ReleaseComObject(movedElement);
                            movedElement = null;
                        }
                    }

                    if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
                        moved++;

                    if (moved < whiteSPaceAdvance)
                    {
                        unusedOffset = -1;
                        hResult = mshtmlMarkupPointer.Right(true, out contextType, out movedElement, ref unusedOffset, out unused);
                        if (movedElement != null)
                        {
                            Common.ReleaseComObject(movedElement);
                            movedElement = null;
                        }
                    }
                }

                // correct offset position
                int offset = xmlMarkupPointer.Offset;
                // The pointer advances one character unit per offset step. If that leaves the
                // scope it started in for one not inside it, it is moved back to just before that
                // scope's end. Example: offset 3 makes three next-character moves. Both scope
                // elements are released afterwards.
                if (offset > 0)
                {
                    IInternalHTMLElement el1;
                    hResult = mshtmlMarkupPointer.CurrentScope(out el1);

                    for (int i = 0; i < offset; i++)
                        hResult = mshtmlMarkupPointer.MoveUnit((int)C1.Win.NormeRel.Internal.HTML.MARKUP_MOVEUNIT.MOVEUNIT_NEXTCHAR);

                    IInternalHTMLElement el2;
                    hResult = mshtmlMarkupPointer.CurrentScope(out el2);

                    if (el1 != null && el1 != el2)
                    {
                        if (el2 == null || !Common.IsHTMLElementWithinElement(el2, el1))
                            mshtmlMarkupPointer.MoveAdjacentToElement(el1, (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
                    }

                    if (el1 != null)
                        Common.ReleaseComObject(el1);
                    if (el2 != null)
                        Common.ReleaseComObject(el2);
                }
            }

            // Release MSHTML COM objects
            Common.ReleaseComObject(htmlElement);
            htmlElement = null;
            // On every path after the argument checks, the caller receives the newly created COM
            // markup pointer.
            return mshtmlMarkupPointer;
        }

        /// <summary>
        /// Forward, it skips the rest of the current word and then the separators, to reach the
        /// start of the next word. Backward, it skips the separators before the caret and then the
        /// word characters, to reach the start of the current or previous word. For example,
        /// forward in "ab cd" from offset 1 gives 3, and backward from offset 3 gives 0. Non-text
        /// scopes are left unchanged.
        /// </summary>
        private void MoveTo_StartOfWord(bool forward)
        {
            if (!XmlNodeHelper.IsTextNode(_currentScope))
                return;

            // isStarted ends the loop once the offset stops inside a node or no adjacent text node
            // exists. moveToBeginningOfWord keeps the first skipping phase from running again in
            // later nodes.
            bool isStarted = false;
            bool moveToBeginningOfWord = false;
            while (!isStarted)
            {
                string nodeValue = String.Empty;
                if (_currentScope.Value != null)
                    nodeValue = _currentScope.Value;
                // This is the edge the scan runs toward: the text length going forward, 0 going
                // backward.
                int maximumPointerPosition = forward ? nodeValue.Length : 0;

                if (forward)
                {
                    // Skip the rest of the current word
                    if (!moveToBeginningOfWord)
                        while (_offset < maximumPointerPosition && Char.IsLetterOrDigit(nodeValue, _offset))
                            _offset++;

                    // Skip the separators up to the beginning of the next word
                    while (_offset < maximumPointerPosition && !Char.IsLetterOrDigit(nodeValue, _offset))
                    {
                        _offset++;
                        // After a separator, the next node's leading letters belong to the target
                        // word. Example: forward from 0 over "ab " followed by "cd" ends at offset
                        // 0 of "cd". Over "ab" followed by "cd" with no separator, both nodes
                        // count as one word, and the pointer ends at the end of "cd" when no text
                        // follows.
                        moveToBeginningOfWord = true;
                    }
                }
                else
                {
                    // Skip the separators before the caret, so a caret at a word's start moves to
                    // the previous word
                    if (!moveToBeginningOfWord)
                        while (_offset > 0 && !Char.IsLetterOrDigit(nodeValue, _offset - 1))
                            _offset--;

                    while (_offset > 0 && Char.IsLetterOrDigit(nodeValue, _offset - 1))
                    {
                        _offset--;
                        // Once letters have been passed, a previous node is entered mid-word, so
                        // its trailing separators belong before the word and must not be skipped.
                        moveToBeginningOfWord = true;
                    }
                }

                // Reaching the edge continues in the adjacent text node found by
                // MoveToNextTextNode; otherwise the pointer stays at the edge.
                if (_offset == maximumPointerPosition)
                {
                    // Move to the next text node if found it
                    if (!MoveToNextTextNode(forward))
                        isStarted = true;
                }
                else
                    isStarted = true;
            }
        }
        /// <summary>
        /// Forward, moves to the end of the current word and stays put on a separator. Backward,
        /// skips the current word and then the separators to reach the end of the previous word.
        /// Example in "ab cd": forward from 0 gives 2, forward from 2 stays at 2, and backward from
        /// 4 gives 2. Only text scopes move.
        /// </summary>
        private void MoveTo_EndOfWord(bool forward)
        {
            if (!XmlNodeHelper.IsTextNode(_currentScope))
                return;

            bool isStarted = false;
            bool moveByWords = false;

            while (!isStarted)
            {
                string nodeValue = String.Empty;
                if (_currentScope.Value != null)
                    nodeValue = _currentScope.Value;
                int maximumPointerPosition = forward ? nodeValue.Length : 0;

                // Move to the end of next or previous word
                if (forward)
                    while (_offset < maximumPointerPosition && Char.IsLetterOrDigit(nodeValue, _offset))
                        _offset++;
                else
                {
                    // moveByWords is set once separators are crossed. In a previous node reached
                    // afterwards, its trailing letters end the previous word and are not skipped.
                    if (!moveByWords)
                        while (_offset > 0 && Char.IsLetterOrDigit(nodeValue, _offset - 1))
                            _offset--;

                    while (_offset > 0 && !Char.IsLetterOrDigit(nodeValue, _offset - 1))
                    {
                        moveByWords = true;
                        _offset--;
                    }
                }

                // As in MoveTo_StartOfWord, reaching an edge continues into the adjacent text node
                // if one exists. Going forward, text split across nodes is therefore treated as
                // one word.
                if (_offset == maximumPointerPosition)
                {
                    // Move to the next text node if found it
                    if (!MoveToNextTextNode(forward))
                        isStarted = true;
                }
                else
                    isStarted = true;
            }
        }
        /// <summary>
        /// Enters inline elements until a text node is found: the first child going forward, the
        /// last child going backward. Returns false, leaving the pointer unchanged, if the node
        /// found is not text.
        /// </summary>
        private bool MoveToNextTextNode(bool forward)
        {
            XmlNode bodyElement = _currentScope.OwnerDocument.GetBodyElement();

            // The search stays within body. Inline elements are entered through their first or
            // last child. An empty inline element, or any non-inline element, ends the search with
            // false, which stops word movement there.
            XmlNode nextTextNode = forward ? _currentScope.GetNextXmlNode(bodyElement, true) : _currentScope.GetPreviousXmlNode(bodyElement, true);
            while (nextTextNode != null && _editor.IsInlineElement(nextTextNode.Name))
            {
                XmlNode element = forward ? nextTextNode.FirstChild : nextTextNode.LastChild;
                nextTextNode = element;
            }

            if (nextTextNode != null && XmlNodeHelper.IsTextNode(nextTextNode))
            {
                _currentScope = nextTextNode;
                // The neighbours are left as they were. Only the scope and the offset are set, the
                // offset to the near edge of the new text.
                _offset = forward ? 0 : nextTextNode.Value.Length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the four position fields and marks the pointer positioned. The owner is kept, and
        /// the source's IsPositioned is not consulted.
        /// </summary>
        private void InitByMarkupPointer(C1TextPointer markupPointer)
        {
            _currentScope = markupPointer.Node;
            _rightNode = markupPointer.RightNode;
            _leftNode = markupPointer.LeftNode;
            _offset = markupPointer.Offset;
            _isPositioned = true;
        }
        /// <summary>
        /// The unowned copy is normalized, so this pointer and any range it belongs to stay
        /// unchanged.
        /// </summary>
        private C1TextPointer GetNormalizedMarker()
        {
            C1TextPointer markerCopy = new C1TextPointer(_editor, this);
            markerCopy.NormalizeToLeft(true);
            return markerCopy;
        }

        /// <summary>
        /// The path lists, root first, the GetNodeIndex value of each node from the top of the tree
        /// down to the scope. It ends with the position inside the scope: the offset in text, 0 at
        /// an element's start, or one past the left neighbour's index. Example: if the chain
        /// reports 0, 1 and 2 from the top and the pointer is at offset 5 in text, the place is [0,
        /// 1, 2, 5].
        /// </summary>
        private MarkupPointerPlace GetPlace()
        {
            MarkupPointerPlace place = new MarkupPointerPlace();

            if (XmlNodeHelper.IsTextNode(_currentScope))
                place.Indexes.Add(_offset);
            else if (_currentScope == _leftNode)
                place.Indexes.Add(0);
            else
                place.Indexes.Add(_leftNode.GetNodeIndex() + 1);

            XmlNode node = _currentScope;
            while (node != null)
            {
                place.Indexes.Add(node.GetNodeIndex());
                node = node.ParentNode;
            }

            place.Indexes.Reverse();
            return place;
        }

        /// <summary>
        /// Compares positions as index lists. Equality needs the same length and the same items.
        /// Ordering is lexicographic, with a list that extends another counting as greater.
        /// </summary>
        private class MarkupPointerPlace
        {
            public List<long> Indexes = new List<long>();

            public bool Equals(MarkupPointerPlace pointerPlace)
            {
                int count = Indexes.Count;
                if (count != pointerPlace.Indexes.Count)
                    return false;

                for (int i = 0; i < count; i++)
                    if (Indexes[i] != pointerPlace.Indexes[i])
                        return false;
                return true;
            }
            public override bool Equals(object obj)
            {
                return
                    this == obj ||
                    this.Equals(obj as MarkupPointerPlace);
            }

            public override int GetHashCode()
            {
                return Indexes.GetHashCode();
            }

            /// <summary>
            /// Both equality operators call Equals on the left operand, which must be non-null.
            /// </summary>
            public static bool operator ==(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
            {
                return pointer1.Equals(pointer2);
            }

            public static bool operator !=(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
            {
                return !pointer1.Equals(pointer2);
            }
            /// <summary>
            /// Example: [0,1,3] &gt; [0,1,2] because of the third item, and [0,1,2,0] &gt; [0,1,2]
            /// because it is longer, while [0,1] &gt; [0,1,2] is false.
            /// </summary>
            public static bool operator >(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
            {
                int count1 = pointer1.Indexes.Count;
                int count2 = pointer2.Indexes.Count;

                for (int i = 0; i < count1; i++)
                {
                    if (i >= count2)
                        return true;

                    if (pointer1.Indexes[i] != pointer2.Indexes[i])
                        return pointer1.Indexes[i] > pointer2.Indexes[i];
                }
                return false;
            }
            /// <summary>
            /// Defined by swapping the operands of &gt;, so &lt; and &gt; always agree.
            /// </summary>
            public static bool operator <(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
            {
                return pointer2 > pointer1;
            }
            /// <summary>
            /// Equal or greater, where equality uses the item-by-item check.
            /// </summary>
            public static bool operator >=(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
            {
                return pointer1 == pointer2 || pointer1 > pointer2;
            }
            public static bool operator <=(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
            {
                return pointer1 == pointer2 || pointer1 < pointer2;
            }
        }

        /// <summary>
        /// Acts only on a text node without real text according to HasRealText. It walks the whole
        /// document in the given direction past further such text nodes. node is replaced only when
        /// the first node beyond them is a non-inline element; otherwise, or when the document
        /// ends, node is unchanged. Example: whitespace followed by a paragraph element yields that
        /// element.
        /// </summary>
        private void MoveThroughExtraWhiteSpaces(ref XmlNode node, bool backward)
        {
            if (node == null || !XmlNodeHelper.IsTextNode(node)
                || XhtmlCommon.HasRealText(node.Value ?? String.Empty))
                return;

            var actualNode = node;

            do
            {
                actualNode = backward ? actualNode.GetPreviousXmlNode(null, true) : actualNode.GetNextXmlNode((XmlNode)null, true);
                if (actualNode == null)
                    return;
            }
            while (XmlNodeHelper.IsTextNode(actualNode) && !XhtmlCommon.HasRealText(actualNode.Value));

            if (actualNode.NodeType == XmlNodeType.Element && !_editor.IsInlineElement(actualNode.Name))
                node = actualNode;
        }
    }
}
