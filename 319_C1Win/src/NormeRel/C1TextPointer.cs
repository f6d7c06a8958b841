using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Encapsulate a position within the markup of a XML-styled HMTL document. This class cannot be inherited.
	/// </summary>
	public sealed class C1TextPointer: IEquatable<C1TextPointer>
	{
		#region Fields

		private readonly NormeRel _editor;
		private XmlNode _currentScope;
		private XmlNode _leftNode;
		private XmlNode _rightNode;
		private int _offset;
		private bool _isPositioned;
		private C1TextRange _owner;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the number of characters between a Text insertion position and the start of a TextElement. There is no effect for non-Text positions.
		/// </summary>
		public int Offset
		{
			get { return _offset; }
		}

		/// <summary>
		/// Gets the node for the Markup Context: Entering a scope for the element.
		/// </summary>
		public XmlNode LeftNode
		{
			get { return _leftNode; }
		}

		/// <summary>
		/// Gets the node for the Left Element of a pair of elements.
		/// </summary>
		public XmlNode RightNode
		{
			get { return _rightNode; }
		}

		/// <summary>
		/// Gets the node for the current scope in the source markup. Exiting the scope for the element within which the position falls
		/// </summary>
		public XmlNode Node
		{
			get { return _currentScope; }
		}

		internal bool IsPositioned
		{
			get { return _isPositioned; }
		}

		internal NormeRel Editor
		{
			get { return _editor; }
		}

		#endregion Properties

		#region Main

		internal C1TextPointer(NormeRel editor, XmlNode currentScope, int offset, XmlNode leftNode, XmlNode rightNode)
		{
			if (currentScope == null)
				throw new ArgumentNullException("currentScope");
			if (offset < 0)
				throw new ArgumentOutOfRangeException("offset");
			
			this._editor = editor;
			this._currentScope = currentScope;
			this._rightNode = rightNode;
			this._leftNode = leftNode;
			this._offset = offset;
			_isPositioned = true;
			_owner = null;
		}

		internal C1TextPointer(NormeRel editor, C1TextPointer markupPointer)
		{
			if (markupPointer == null)
				throw new ArgumentNullException("markupPointer");

			if (!markupPointer.IsPositioned)
				throw new ArgumentException();

			// The position is copied twice, once by SetPosition and once by the assignments below,
			// and the two copies give the same result.
			SetPosition(markupPointer);

			this._editor = editor;
			this._currentScope = markupPointer.Node;
			this._rightNode = markupPointer.RightNode;
			this._leftNode = markupPointer.LeftNode;
			this._offset = markupPointer.Offset;
			this._isPositioned = true;
			this._owner = null;
		}

		/// <summary>
		/// A range-owned pointer starts unpositioned. It gets a position through MoveTo before it
		/// can be moved or compared.
		/// </summary>
		internal C1TextPointer(NormeRel editor, C1TextRange owner)
		{
			if (editor == null)
				throw new ArgumentNullException("editor");

			if (owner == null)
				throw new ArgumentNullException("owner");

			this._editor = editor;
			this._owner = owner;
		}

		#endregion Main

		#region Private methods

		/// <summary>
		/// A range pointer keeps the owning sub-range's matching end in step. A start that moves
		/// past a sub-range end drops the leading sub-ranges, and an end that moves before a
		/// sub-range start drops the trailing ones, but the last sub-range is always kept.
		/// </summary>
		private void MoveToCore(C1TextPointer markupPointer)
		{
			if (!((_owner != null) && _owner.Count > 0))
			{
				return;
			}

			// The pointer is the range start only if it is the same instance, not merely an equal
			// position.
			bool isStart = object.ReferenceEquals(this, _owner.Start);
			//it is not a degenerated text range
			if (_owner.Count > 1 && isStart)
			{
				//some parts of text range can be became empty so remove them
				while (_owner.Count > 1 && markupPointer > _owner[0].EndPosition)
				{
					_owner.RemoveAt(0, false);
				}
			}
			else if (_owner.Count > 1 && !isStart)
			{
				//some parts of text range can be became empty so remove them
				while (_owner.Count > 1 && markupPointer < _owner[_owner.Count - 1].StartPosition)
				{
					_owner.RemoveAt(_owner.Count - 1, false);
				}
			}

			((isStart) ? _owner[0].StartPosition : _owner[_owner.Count - 1].EndPosition).SetPosition(markupPointer);
			SetPosition(markupPointer);
		}

		private void MoveCore(MoveUnit moveUnitAction, int count)
		{
			if (!((_owner != null) && _owner.Count > 0))
			{
				return;
			}

			bool isStart = object.ReferenceEquals(this, _owner.Start);
			// Moving the start backward or the end forward stays on the outermost sub-range, so no
			// sub-ranges can be crossed or dropped.
			bool moveOnSameRange = isStart && count <= 0 || !isStart && count >= 0;
			C1TextPointer owningPointer = (isStart) ? _owner[0].StartPosition : _owner[_owner.Count - 1].EndPosition;
			if (_owner.Count == 1 || moveOnSameRange)
			{
				owningPointer.Move(moveUnitAction, count);
				SetPosition(owningPointer);
				return;
			}
						
			//move forward on the different ranges
			if (isStart)
			{
				for (int i = count, j = 0; j < i; j++)
				{
					if (!owningPointer.Move(moveUnitAction, true))
						break;
					//jump to another range
					if (_owner.Count > 1 && owningPointer >= _owner[0].EndPosition)
					{
						_owner.RemoveAt(0, false);
						owningPointer = _owner[0].StartPosition;
					}
				}
				SetPosition(owningPointer);
				return;
			}

			//move backward on the different ranges
			if (!isStart)
			{
				for (int i = -count, j = 0; j < i; j++)
				{
					if (!owningPointer.Move(moveUnitAction, false))
						break;
					//jump to another range
					if (_owner.Count > 1 && owningPointer <= _owner[_owner.Count - 1].StartPosition)
					{
						_owner.RemoveAt(_owner.Count - 1, false);
						owningPointer = _owner[_owner.Count - 1].EndPosition;
					}
				}
				SetPosition(owningPointer);
			}
		}

		/// <summary>
		/// Clearing the scope makes further Move calls throw and makes hashing fail until the
		/// pointer is positioned again.
		/// </summary>
		internal void Invalidate()
		{
			_isPositioned = false;
			_currentScope = null;
			_rightNode = null;
			_leftNode = null;
			_offset = 0;
		}

		#endregion Private methods

		#region Public methods

		/// <summary>
		/// Moves this position object to a specified position.
		/// </summary>
		/// <param name="markupPointer">C1TextPointer to use for positioning.</param>
		public void MoveTo(C1TextPointer markupPointer)
		{
			if (_owner == null)
			{
				SetPosition(markupPointer);
				return;
			}

			MoveToCore(markupPointer);
		}

		/// <summary>
		/// Moves the position by a specified value in a specified direction.
		/// </summary>
		/// <param name="moveUnitAction"><see cref="MoveUnit"/> for move to preceding or following entry.</param>
		/// <param name="count">Number of MoveUnit positions.</param>
		public void Move(MoveUnit moveUnitAction, int count)
		{            
            if (!IsPositioned)
				throw new ArgumentException();

			if (_owner == null)
			{
				// This moves one unit at a time and stops early at the document end. A count of 0
				// does nothing.
				int countAbs = count >= 0 ? count : -count;
				for (int i = 0; i < countAbs; i++)
				{
					if (!Move(moveUnitAction, count > 0))
						break;
				}
				return;
			}

			MoveCore(moveUnitAction, count);
        }

		// Return false if no more moving is possible
		internal bool Move(MoveUnit moveUnitAction, bool forward)
		{
			// Text moves step one character inside a text node, then search outward for the next
			// non-empty text or special visible element. The walk stays inside html and body.
			XmlElement html = _currentScope.OwnerDocument.DocumentElement;
			XmlElement body = XmlNodeHelper.GetBodyElement(_currentScope.OwnerDocument);

			XmlNode leftNode = _leftNode;
			XmlNode rightNode = _rightNode;

			if (moveUnitAction == MoveUnit.EntryEnd)
			{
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
						leftNode = _currentScope;
						rightNode = XmlNodeHelper.GetNextXmlNode(_currentScope, (XmlNode)body, false);
					}
					else
					{
						leftNode = XmlNodeHelper.GetPreviousXmlNode(_currentScope, body, false);
						rightNode = _currentScope;
					}
				}
				else if (XmlNodeHelper.IsSpecialVisibleElement(forward ? _leftNode : _rightNode))
				{
					leftNode = forward ? _leftNode : XmlNodeHelper.GetPreviousXmlNode(_rightNode, body, false);
					rightNode = forward ? XmlNodeHelper.GetNextXmlNode(_leftNode, (XmlNode)body, false) : _rightNode;
				}

				// Offset starts at 1 and drops to 0 once a block, table, list item or special
				// element is crossed. Entering the next text then lands at character 1 inside the
				// same block, or at 0 after a block boundary.
				int offset = 1;
				XmlNode next = forward ? rightNode : leftNode;
				while (next != null && !(next == html || next == body))  // nodes out of requested pair
				{
					if (XmlNodeHelper.IsSpecialVisibleElement(next) || (XmlNodeHelper.IsTextNode(next) && !string.IsNullOrEmpty(next.Value)))
						break;

					string name = next.Name.ToLowerInvariant();
					if (offset > 0)
					{
						if (Common.StandardBlockXHTMLElements.Contains(name)
							|| Internal.Common.TableContentXHTMLElements.Contains(name)
							|| Internal.Common.ListItemXHTMLElements.Contains(name)
							|| XmlNodeHelper.IsSpecialVisibleElement(next))
						{
							offset = 0; // go outside of Block Element
						}
					}

					if (forward)
					{
						next = XmlNodeHelper.GetNextXmlNode(next, html, true);
					}
					else
					{
						next = XmlNodeHelper.GetPreviousXmlNode(next, html, true);
					}
				}
				if (XmlNodeHelper.IsSpecialVisibleElement(next) || (XmlNodeHelper.IsTextNode(next) && !string.IsNullOrEmpty(next.Value)))
				{
					// we've found non-empty text node or "special visible" 
					if (XmlNodeHelper.IsSpecialVisibleElement(next))
					{
						// Whether the position lands before or after a special element depends on
						// both the direction and whether a block boundary was crossed.
						bool isTagFoldAlias = (forward == (offset == 0));

						_currentScope = next.ParentNode;
						_leftNode = isTagFoldAlias ? (next.PreviousSibling != null ? next.PreviousSibling : next.ParentNode) : next;
						_rightNode = isTagFoldAlias ? next : (next.NextSibling != null ? next.NextSibling : next.ParentNode);
					}
					else
					{
						_currentScope = next;
						_leftNode = null;
						_rightNode = null;
						// Moving backward counts from the end, so with offset 1 in a 5-character
						// node the position becomes 4.
						_offset = forward ? offset : _currentScope.Value.Length - offset;
					}
					return true;
				}
				// we've reached document end
			}
			else if (moveUnitAction == MoveUnit.StartOfWord)
			{
				// move to word start
				PositionToWordStart(forward);
				// Word moves always report success, even when the pointer cannot move.
				return true;
			}
			else if (moveUnitAction == MoveUnit.EndOfWord)
			{
				// move to word end
				PositionToWordEnd(forward);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Indicates whether two C1TextPointers don't have same position and have different text positions.
		/// </summary>
		/// <param name="markupPointer1">C1TextPointer for comparison to markupPointer2.</param>
		/// <param name="markupPointer2">C1TextPointer for comparison to markupPointer1.</param>
		/// <returns>true - pointers don't have same position and have different text positions.</returns>
		public static bool operator != (C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return !(object.Equals(markupPointer1, markupPointer2));
		}

		/// <summary>
		/// Indicates whether two C1TextPointers have same position and have same text positions.
		/// </summary>
		/// <param name="markupPointer1">C1TextPointer for comparison to markupPointer2.</param>
		/// <param name="markupPointer2">C1TextPointer for comparison to markupPointer1.</param>
		/// <returns>true - pointers have same position and have same text positions.</returns>
		public static bool operator == (C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return object.Equals(markupPointer1, markupPointer2);
		}

		/// <summary>
		/// Indicates whether two C1TextPointers have same position.
		/// </summary>
		/// <param name="markupPointer">C1TextPointer for comparison to this instance.</param>
		/// <returns>true - pointers have same position.</returns>
		public bool Equals(C1TextPointer markupPointer)
		{
			if (markupPointer == null)
			{
				return false;
			}

			return 
				markupPointer._offset == _offset &&
				object.Equals(_currentScope, markupPointer._currentScope) &&
				object.Equals(_leftNode, markupPointer._leftNode) &&
				object.Equals(_rightNode, markupPointer._rightNode);
		}

		/// <summary>
		/// Indicates whether this instance and specified object are equal. 
		/// </summary>
		/// <param name="obj">An <see cref="object"/>.</param>
		/// <returns>true - if obj is a <see cref="C1TextPointer"/> and equals this instance.</returns>
		public override bool Equals(object obj)
		{
			// Equality compares scope, neighbours and offset, not document order. Two places that
			// look the same on screen can be unequal, and that case is handled by
			// EqualsByTextPosition.
			return ReferenceEquals(this, obj) || Equals(obj as C1TextPointer);
		}

		/// <summary>
		/// Gets this instance hash code. 
		/// </summary>
		/// <returns>This instance hash code.</returns>
		public override int GetHashCode()
		{
			// This throws when the pointer is not positioned, because the scope is null then.
			int hashCode = _currentScope.GetHashCode();

			// 29 is a prime number that minimizes hash collision for object sizes < 1000
			// http://stackoverflow.com/questions/400155/what-is-a-good-hashing-function-for-points-on-a-2d-grid
			hashCode = 29 * hashCode + (_leftNode != null ? _leftNode.GetHashCode() : 0);   
			hashCode = 29 * hashCode + (_rightNode != null ? _rightNode.GetHashCode() : 0);
			hashCode = 29 * hashCode + _offset;

			return hashCode;
		}

		/// <summary>
		/// Indicates whether one C1TextPointer is less than another C1TextPointer.
		/// </summary>
		/// <param name="markupPointer1">First C1TextPointer for comparison</param>
		/// <param name="markupPointer2">Second C1TextPointer for comparison</param>
		/// <returns>true - if the first C1TextPointer is to the left of the second .</returns>
		public static bool operator <(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			// Ordering compares index paths from the document root, and it throws if either
			// operand is null.
			return markupPointer1.IsLeftTo(markupPointer2);
		}

		/// <summary>
		/// Indicates whether one C1TextPointer is less than or equals to another C1TextPointer.
		/// </summary>
		/// <param name="markupPointer1">First C1TextPointer for comparison</param>
		/// <param name="markupPointer2">Second C1TextPointer for comparison</param>
		/// <returns>true - if there has the same text position or the first C1TextPointer is to the left of the second .</returns>
		public static bool operator <=(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsEqualOrLeftTo(markupPointer2);
		}

		/// <summary>
		/// Indicates whether one C1TextPointer greater than another C1TextPointer.
		/// </summary>
		/// <param name="markupPointer1">First C1TextPointer for comparison</param>
		/// <param name="markupPointer2">Second C1TextPointer for comparison</param>
		/// <returns>true - if the first C1TextPointer is to the right of the second.</returns>
		public static bool operator >(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsRightTo(markupPointer2);
		}

		/// <summary>
		/// Indicates whether one C1TextPointer greater than or equals to another C1TextPointer.
		/// </summary>
		/// <param name="markupPointer1">First C1TextPointer for comparison</param>
		/// <param name="markupPointer2">Second C1TextPointer for comparison</param>
		/// <returns>true - if there has the same text position or the first C1TextPointer is to the right of the second .</returns>
		public static bool operator >=(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsEqualOrRightTo(markupPointer2);
		}

		#endregion Public methods

		#region Internal methods

		internal bool EqualsByTextPosition(C1TextPointer markupPointer)
		{
			if (Equals(markupPointer))
				return true;

			// Both pointers are normalized to the left across block parents before comparison, so
			// different markup spots at the same text spot compare equal.
			return object.Equals(ToTextPosition(), markupPointer.ToTextPosition());
		}
	
		// Checks if left position for the current pointer locates to the left from the left position of markupPointer.
		internal bool IsLeftTo(C1TextPointer markupPointer)
		{
			return (ToMarkupPointerPlace() < markupPointer.ToMarkupPointerPlace());
		}

		// Checks if left position for the current pointer locates to the right from the right position of markupPointer.
		internal bool IsRightTo(C1TextPointer markupPointer)
		{
			return (ToMarkupPointerPlace() > markupPointer.ToMarkupPointerPlace());
		}

		// Checks if left position of the current pointer is equals to markupPointer or is to the left from the left position of markupPointer.
		internal bool IsEqualOrLeftTo(C1TextPointer markupPointer)
		{
			return (ToMarkupPointerPlace() <= markupPointer.ToMarkupPointerPlace());
		}

		// Checks if left position of the current pointer is equals to markupPointer or locates to the right from the right position of markupPointer.
		internal bool IsEqualOrRightTo(C1TextPointer markupPointer)
		{
			return (ToMarkupPointerPlace() >= markupPointer.ToMarkupPointerPlace());
		}

		/// <summary>
		/// Normalize the XmlMarkupPointer to up-left position.
		/// Normalization to the left side means that the result position will be:
		/// 1) preceding text position
		/// 2) preceding inline element start position
		/// 3) preceding maximal block parent end position
		/// </summary>
		/// <param name="moveThroughMaxParent">If True, maximal Parent Block element will be crossed forcedly</param>
		internal void NormalizeToLeft(bool moveThroughMaxParent)
		{
			if (_currentScope == null || _currentScope.Name == "html")
				return; // HTML element has no boundaries to move through

			if (_currentScope.Name == "body" && _currentScope == _leftNode)
				return; // BODY has no normalization for leftMost position

			if (XmlNodeHelper.IsTextNode(_currentScope) && _offset > 0 && !Editor.XMLValidator.IsUnsignificantNode(_currentScope))
				return; // there's a meaningfull text node offset. no normalization in that case.

			XmlNode maximalParent = _currentScope;	// maximal bound block element (or body)
			XmlNode noMorePossibleScope = _currentScope;
			XmlNode normalizedRightNode = null;		
			// Normalization climbs only when the position sits in text, is right after the scope's
			// start tag, or its right neighbour has no real preceding sibling. Otherwise the
			// position already sits next to a sibling, and the only remaining step is to take that
			// sibling as the start of the crossing walk.
			if (XmlNodeHelper.IsTextNode(_currentScope) || _currentScope == _leftNode || !(_rightNode == null || _currentScope == _rightNode || Editor.XMLValidator.GetRealSibling(_rightNode, false, false) != null))
			{
				// look-up through document hierarchy untill reach the maximal bound parent
				while (maximalParent != null && !(Internal.Common.IsBoundXHTMLElement(maximalParent) || Editor.XMLValidator.GetRealSibling(maximalParent, false, false) != null))
				{
					maximalParent = maximalParent.ParentNode;
				}

				if (maximalParent != null)
				{
					// we've found the maximal bound block element or the maximal bound block parent
					if (Internal.Common.IsBoundXHTMLElement(maximalParent))
					{
						// Inside a bound element, the position is set just after its start tag,
						// and the right node is the first significant child.
						_offset = 0;
						_currentScope = maximalParent;
						_rightNode = maximalParent.FirstChild;
						while (_rightNode != null && Editor.XMLValidator.IsUnsignificantNode(_rightNode))
						{
							_rightNode = _rightNode.NextSibling;
						}
						_leftNode = maximalParent;
						return;
					}
					if (moveThroughMaxParent)
					{
						// The walk starts from the sibling before the ancestor and descends into
						// its last descendants. It stops at object tags, which are not entered.
						normalizedRightNode = maximalParent != null ? maximalParent.PreviousSibling : null;
						noMorePossibleScope = maximalParent.ParentNode;
					}
					else
					{
						_offset = 0;
						_currentScope = maximalParent.ParentNode;
						_rightNode = maximalParent;
						_leftNode = maximalParent.PreviousSibling == null ? _currentScope : maximalParent.PreviousSibling;
					}
				}
			}
			else
			{
				if (_currentScope == _rightNode)
					normalizedRightNode = _rightNode;
				else
					normalizedRightNode = _leftNode;
			}

			if (moveThroughMaxParent)
			{
				XmlNode next = normalizedRightNode;
				StepNextUntillFail(ref next, true);
				while (next != null && next.LastChild != null && !XmlNodeHelper.IsObjectTag(next.Name))
				{
					next = next.LastChild;
					StepNextUntillFail(ref next, true);
				}
				bool isText = (next != null && XmlNodeHelper.IsTextNode(next));
				// A text target puts the position after its last character, and any other target
				// puts it right after that node.
				_offset = isText && !string.IsNullOrEmpty(next.Value) ? next.Value.Length : 0;
				if (next != null)
				{
					_currentScope = isText ? next : next.ParentNode;
					_leftNode = isText ? null : next;
					_rightNode = isText ? null : (next.NextSibling != null) ? next.NextSibling : next.ParentNode;
				}
				else if (noMorePossibleScope != null)
				{
					// When nothing precedes, the position falls back to the start of the parent of
					// the last scope.
					_currentScope = noMorePossibleScope.ParentNode;
					_leftNode = _currentScope;
					_rightNode = noMorePossibleScope.NextSibling != null ? noMorePossibleScope.NextSibling : noMorePossibleScope;
				}
			}
		}

		/// <summary>
		/// Normalize the XmlMarkupPointer to down-right position.
		/// Normalization to the right side means that the result position will be:
		/// 1) following text position
		/// 2) following inline element end position
		/// 3) following maximal block parent start position
		/// </summary>
		/// <param name="moveThroughMaxParent">If True, maximal Parent Block element will be crossed forcedly</param>
		internal void NormalizeToRight(bool moveThroughMaxParent)
		{
			if (_currentScope == null || _currentScope.Name == "html")
				return; // HTML element has no boundaries to move through

			if (_currentScope.Name == "body" && _currentScope == _rightNode)
				return; // BODY has no normalization for leftMost position

			if (XmlNodeHelper.IsTextNode(_currentScope) && !Editor.XMLValidator.IsUnsignificantNode(_currentScope))
			{
				int realOffset = _currentScope.Value.Length;
				if (_offset < realOffset)
					return; // there's a meaningfull text node offset. no normalization in that case.
			}

			XmlNode maximalParent = _currentScope;	// maximal bound block element (or body)
			XmlNode noMorePossibleScope = _currentScope;
			XmlNode normalizedLeftNode = null;			
			// This mirrors NormalizeToLeft: it climbs while the position is at the right edge,
			// then either stops at a bound element's inner end or crosses forward.
			if (XmlNodeHelper.IsTextNode(_currentScope) || _currentScope == _rightNode || !(_leftNode == null || _currentScope == _leftNode || Editor.XMLValidator.GetRealSibling(_leftNode, true, false) != null))
			{
				// look-up through document hierarchy untill reach the maximal bound parent
				while (maximalParent != null && !(Internal.Common.IsBoundXHTMLElement(maximalParent) || Editor.XMLValidator.GetRealSibling(maximalParent, true, false) != null))
				{
					maximalParent = maximalParent.ParentNode;
				}

				if (maximalParent != null)
				{
					// we've found the maximal bound block element or the maximal bound block parent
					if (Internal.Common.IsBoundXHTMLElement(maximalParent))
					{
						_offset = 0;
						_currentScope = maximalParent;
						_leftNode = maximalParent.LastChild;
						while (_leftNode != null && Editor.XMLValidator.IsUnsignificantNode(_leftNode))
						{
							_leftNode = _leftNode.PreviousSibling;
						}
						_rightNode = maximalParent;
						return;
					}
					if (moveThroughMaxParent)
					{
						normalizedLeftNode = maximalParent != null ? maximalParent.NextSibling : null;
						noMorePossibleScope = maximalParent.ParentNode;
					}
					else
					{
						_offset = 0;
						_currentScope = maximalParent.ParentNode;
						_leftNode = maximalParent;
						_rightNode = maximalParent.NextSibling == null ? _currentScope : maximalParent.NextSibling;
					}
				}
			}
			else
			{
				if (_currentScope == _leftNode)
					normalizedLeftNode = _leftNode;
				else
					normalizedLeftNode = _rightNode;
			}

			if (moveThroughMaxParent)
			{
				XmlNode next = normalizedLeftNode;
				StepNextUntillFail(ref next, false);
				while (next != null && next.FirstChild != null && !XmlNodeHelper.IsObjectTag(next.Name))
				{
					// A colgroup is skipped by stepping to its next sibling, so the descent lands
					// in the table content.
					if (string.Compare(next.Name, "colgroup", true) == 0)
                    {
						next = next.NextSibling;
                    }
					noMorePossibleScope = next;
					next = next.FirstChild;
					StepNextUntillFail(ref next, false);
				}
				bool isText = (next != null && XmlNodeHelper.IsTextNode(next));
				_offset = 0;
				if (next != null)
				{
					_currentScope = isText ? next : next.ParentNode;
					_rightNode = isText ? null : next;
					_leftNode = isText ? null : (next.PreviousSibling != null) ? next.PreviousSibling : next.ParentNode;
				}
				else if (noMorePossibleScope != null)
				{
					_currentScope = noMorePossibleScope.ParentNode;
					_rightNode = _currentScope;
					_leftNode = noMorePossibleScope.PreviousSibling != null ? noMorePossibleScope.PreviousSibling : noMorePossibleScope;
				}
			}
		}

		internal static C1TextPointer GetXmlMarkupPointer(NormeRel editor, IMarkupPointer mshtmlMarkupPointer, XmlDocument xmlDocument)
		{
			IHTMLElement currentScope;
			IHTMLElement leftNode;
			IHTMLElement rightNode;
			XmlElement temp;
			XmlNode mshtmlPointerLeftNode = null;
			XmlNode mshtmlPointerRightNode = null;
			string pointerText1, pointerText2;
			int elementOffset1 = -1, elementOffset2 = -1, moveByOffset = 0;

			mshtmlMarkupPointer.CurrentScope(out currentScope);
			bool isFound = Internal.Common.TryGetXmlElement(xmlDocument, out temp, currentScope);
			if (!isFound)
				return null;
			XmlNode scrNode = temp;

			MARKUP_CONTEXT_TYPE type1, type2;
			const bool forward = false;
			mshtmlMarkupPointer.Left(forward, out type1, out leftNode, ref elementOffset1, out pointerText1);
			mshtmlMarkupPointer.Right(forward, out type2, out rightNode, ref elementOffset2, out pointerText2);

			if (leftNode != null && rightNode != null)
			{
				isFound = Internal.Common.TryGetXmlElement(xmlDocument, out temp, leftNode);
				if (isFound)
				{
					mshtmlPointerLeftNode = temp;

					isFound = Internal.Common.TryGetXmlElement(xmlDocument, out temp, rightNode);
					mshtmlPointerRightNode = temp;
				}
				
				// Both neighbours and the scope resolve to the same node. The pointer is then
				// moved down through single-child chains to the innermost node, and both
				// neighbours become its parent unless it is text.
				if (mshtmlPointerLeftNode == mshtmlPointerRightNode && mshtmlPointerLeftNode == scrNode)
				{
					XmlNode first = scrNode;
					while (first.ChildNodes.Count == 1)
						first = first.FirstChild;

					if (first != scrNode)
					{
						scrNode = first;

						if (XmlNodeHelper.IsTextNode(scrNode))
						{
							mshtmlPointerLeftNode = null;
							mshtmlPointerRightNode = null;
						}
						else
						{
							mshtmlPointerLeftNode = scrNode.ParentNode;
							mshtmlPointerRightNode = scrNode.ParentNode;
						}
					}
				}
			}
			else
			{
				// The pointer touches text, so the scope's text contexts are counted by walking
				// left until the scope is reached. The XML child holding the matching text node is
				// then located by the same count.
				if (type1 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || type2 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
				{
					// need special process because MSHTML sometimes miss calculating smth
					moveByOffset = elementOffset1;

					int totalTextBlocks;

					if (type1 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
						totalTextBlocks = 0;
					else
						totalTextBlocks = 1;
					
					// This caps the left-walk at 10000 steps, so a pointer that never reaches its
					// scope cannot loop forever.
					int maxTries = 10000;						// Prevent Hanging
					const bool leftForward = true;
					while (leftNode != currentScope)
					{
						elementOffset1 = -1;
						mshtmlMarkupPointer.Left(leftForward, out type1, out leftNode, ref elementOffset1, out pointerText1); 
						
						if (type1 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
							totalTextBlocks++;
						
						if (--maxTries < 0)
						{
							IHTMLElement cs;
							mshtmlMarkupPointer.CurrentScope(out cs);
							bool positioned;
							mshtmlMarkupPointer.IsPositioned(out positioned);

							elementOffset1 = -1;
							mshtmlMarkupPointer.Left(false, out type1, out leftNode, ref elementOffset1, out pointerText1);
							elementOffset2 = -1;
							mshtmlMarkupPointer.Right(false, out type2, out rightNode, ref elementOffset2, out pointerText2);

							if (Debugger.IsAttached)
								Debugger.Break();

							break;
						}
					}

					XmlNode n = scrNode.FirstChild;
					int nTotal = 0;
					// Only text nodes, and whitespace nodes that hold more than line breaks, are
					// counted, which matches what MSHTML reports as text.
					while (nTotal < totalTextBlocks && n != scrNode && n != null)
					{
						if (n.NodeType == XmlNodeType.Text || ((n.NodeType == XmlNodeType.Whitespace || n.NodeType == XmlNodeType.SignificantWhitespace) && n.Value.Trim(new char[] { '\r', '\n' }).Length > 0))
						{
							nTotal++;
							if (nTotal >= totalTextBlocks)
								break;
						}

						n = XmlNodeHelper.GetNextXmlNode(n, scrNode, true);
					}
					// When fewer text nodes exist than were counted, n can end as null, and the
					// result is then built with a null scope.
					scrNode = n;
				}
				else if (type1 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None)
				{
					isFound = Internal.Common.TryGetXmlElement(xmlDocument, out temp, rightNode);
					mshtmlPointerRightNode = temp;
					scrNode = temp;
				}
				else if (type2 == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None)
				{
					isFound = Internal.Common.TryGetXmlElement(xmlDocument, out temp, leftNode);
					mshtmlPointerLeftNode = temp;
					scrNode = temp;
				}
				else
					throw new InvalidOperationException();
			}

			C1TextPointer resMarkupPointer = null;
			if (isFound)
				resMarkupPointer = new C1TextPointer(editor, scrNode, moveByOffset, mshtmlPointerLeftNode, mshtmlPointerRightNode);

			return resMarkupPointer;
		}

		internal static IMarkupPointer GetHtmlMarkupPointer(C1TextPointer xmlMarkupPointer, IHTMLDocument3 htmlDocument)
		{
			if (htmlDocument == null)
				throw new ArgumentNullException("htmlDocument");

			if (xmlMarkupPointer == null)
				throw new ArgumentNullException("xmlMarkupPointer");

			if (!xmlMarkupPointer.IsPositioned)
				throw new ArgumentException();

			IMarkupPointer mshtmlMarkupPointer;
			int code = ((IMarkupServices)htmlDocument).CreateMarkupPointer(out mshtmlMarkupPointer);
			XmlElement el;
			ELEMENT_ADJACENCY adjacency;

			bool isText = XmlNodeHelper.IsTextNode(xmlMarkupPointer.Node);
			// This is an empty element: the scope, the left node and the right node are all the
			// same node, so the pointer goes just inside its start tag.
			bool isEmpty = !isText && xmlMarkupPointer.Node == xmlMarkupPointer.LeftNode && xmlMarkupPointer.LeftNode == xmlMarkupPointer.RightNode;

			// we can move to the result position by 1) tag and 2) shift if destination point is "text"
			// 1) try to find position by the most close to text visible element
			if (isText)
			{
				// in that case we can move by tag offset
				adjacency = ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
				el = xmlMarkupPointer.Node.ParentNode as XmlElement;
			}
			else if (isEmpty)
			{
				adjacency = ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
				el = xmlMarkupPointer.Node as XmlElement;
			}
			else if (xmlMarkupPointer.LeftNode != null && xmlMarkupPointer.LeftNode.NodeType == XmlNodeType.Element)
			{
				// A left element that is the scope itself means the position is just after its
				// start tag. A different left element is a preceding sibling, so the position is
				// after its end.
				adjacency = (xmlMarkupPointer.LeftNode != xmlMarkupPointer.Node) ? ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd : ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
				el = xmlMarkupPointer.LeftNode as XmlElement;
			}
			else if (xmlMarkupPointer.RightNode != null && xmlMarkupPointer.RightNode.NodeType == XmlNodeType.Element)
			{
				// A right element that is the scope itself means the position is just before its
				// end tag. A different right element is a following sibling, so the position is
				// before its start.
				adjacency = (xmlMarkupPointer.RightNode != xmlMarkupPointer.Node) ? ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin : ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd;
				el = xmlMarkupPointer.RightNode as XmlElement;
			}
			else if (XmlNodeHelper.IsTextNode(xmlMarkupPointer.LeftNode) && XmlNodeHelper.IsTextNode(xmlMarkupPointer.RightNode))
			{
				adjacency = ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin;
				el = xmlMarkupPointer.Node as XmlElement;
			}
			else
			{
				throw new InvalidOperationException();
			}

			string xmlMarkupPointerId = el.GetAttribute(Xhtml.Const.IDs.ID);
			var htmlDoc2 = htmlDocument as IHTMLDocument2;
			// The html element is mapped to the MSHTML body. Every other element is found through
			// its ID attribute.
			var htmlDocEl = el.Name == "html" ? htmlDoc2.body : htmlDocument.getElementById(xmlMarkupPointerId);
			code = htmlDocEl != null ? mshtmlMarkupPointer.MoveAdjacentToElement(htmlDocEl, (int)adjacency) : 1;

			// If placing the pointer next to the element is rejected, the code retries. An
			// inside-start placement becomes before-begin and an inside-end placement becomes
			// after-end. Other adjacencies are not retried.
			if (htmlDocEl != null && code == -2147024809)
			{
				if (adjacency == ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin || adjacency == ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd)
					code = mshtmlMarkupPointer.MoveAdjacentToElement(htmlDocEl, (int)(adjacency == ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin ? ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin : ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd));
			}
			// A nonzero code means positioning failed, and the pointer is returned as it stands
			// without the text-block and offset steps.
			if (code != 0)
				return mshtmlMarkupPointer;

			// 2) Try to help mshtml by moving when source and destination is different text blocks
			if (isText)
			{
				// count text blocks from the parent element up to the destination text node
				int textBlocks = 0;
				XmlNode destNode = xmlMarkupPointer.Node;
				XmlNode node = el;
				while (node != destNode)
				{
					node = XmlNodeHelper.GetNextXmlNode(node, destNode, true);
					if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace)
						textBlocks++;
				}

				// pass the same number of text blocks in mshtml
				int passedTextBlocks = 0;
				while (passedTextBlocks < textBlocks)
				{
					string text;
					IHTMLElement element;
					MARKUP_CONTEXT_TYPE contextType;
					int charCount = -1;
					code = mshtmlMarkupPointer.Right(false, out contextType, out element, ref charCount, out text);
					if (element != null)
					{
						// If the pointer reaches the exit of the anchor element itself, the scan
						// stops early so it does not leave the element.
						if (string.Compare(element.id, htmlDocEl.id, true) == 0 && contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope)
							break;

						Internal.Common.ReleaseComObject(element);
						element = null;
					}

					if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
						passedTextBlocks++;

					// Right(false) only peeks at the next context. The pointer advances with
					// Right(true) only while more text blocks remain, so it stops in front of the
					// target block.
					if (passedTextBlocks < textBlocks)
					{
						charCount = -1;
						code = mshtmlMarkupPointer.Right(true, out contextType, out element, ref charCount, out text);
						if (element != null)
						{
							Internal.Common.ReleaseComObject(element);
							element = null;
						}
					}
				}

				int destOffset = xmlMarkupPointer.Offset;
				if (destOffset > 0)
				{
					IHTMLElement actualParent;
					code = mshtmlMarkupPointer.CurrentScope(out actualParent);
					// Ok, it's time to move
					for (int i = 0; i < destOffset; i++)
						code = mshtmlMarkupPointer.MoveUnit((int)MOVEUNIT_ACTION.MOVEUNIT_NEXTCHAR);
					IHTMLElement destParent;
					code = mshtmlMarkupPointer.CurrentScope(out destParent);

					// If the character moves carried the pointer out of the scope it started in,
					// it is pulled back to the inside end of that scope. Moving deeper into a
					// child element is allowed.
					if (actualParent != null && actualParent != destParent)
					{
						if (destParent == null || !Internal.Common.IsHTMLElementWithinElement(destParent, actualParent))
						{
							mshtmlMarkupPointer.MoveAdjacentToElement(actualParent, (int)ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
						}
					}

					if (actualParent != null) Internal.Common.ReleaseComObject(actualParent);
					if (destParent != null) Internal.Common.ReleaseComObject(destParent);
				}
			}

			Internal.Common.ReleaseComObject(htmlDocEl);
			htmlDocEl = null;

			return mshtmlMarkupPointer;
		}

		#region Some move patterns

		/// <summary>
		/// Move the text pointer to the word start/end no matter current position (it can be inside text or inside inline tag).
		/// </summary>
		/// <param name="forward">If true, search forward (to the word end); else - search backward (to the word start)</param>
		private void PositionToWordStart(bool forward)
		{
			if (!XmlNodeHelper.IsTextNode(_currentScope))
				return;

			bool canGoFurther = false;
			bool foundWordFragmentBoundary = false;

			while (!canGoFurther)
			{
				string nodeText = "";
				if (_currentScope.Value != null)
					nodeText = this._currentScope.Value;

				int stopIndex = forward ? nodeText.Length : 0;
				if (forward)
				{
					// if we're moving forward, skip the rest of the current word
					if (!foundWordFragmentBoundary)
					{
						// Moving forward first leaves the current word, then skips separators. The
						// flag keeps a later text node from skipping a word after separators were
						// already passed.
						while (_offset < stopIndex && Char.IsLetterOrDigit(nodeText, _offset))
						{
							_offset++;
						}
					}

					// then skip the separators up to the next word start
					while (_offset < stopIndex && !Char.IsLetterOrDigit(nodeText, _offset))
					{
						_offset++;
						foundWordFragmentBoundary = true;
					}
				}
				else
				{
					// if we're moving backward, just go to the start of the current word
					while (_offset > 0 && Char.IsLetterOrDigit(nodeText, _offset - 1))
					{
						_offset--;
					}
				}

				// analyze what has happened after all moving
				if (_offset == stopIndex)
				{
					// At the node boundary the search continues in the adjacent text, and it stops
					// when no text follows.
					canGoFurther = !TryToGoOutsideTextBlock(forward);
				}
				else
				{
					canGoFurther = true;
				}
			}
		}

		/// <summary>
		/// Move the text pointer to the word start/end no matter current position (it can be inside text or inside inline tag).
		/// </summary>
		/// <param name="forward">If true, search forward (to the word end); else - search backward (to the word start)</param>
		private void PositionToWordEnd(bool forward)
		{
			if (!XmlNodeHelper.IsTextNode(_currentScope))
				return;

			bool canGoFurther = false;
			bool foundWordFragmentBoundary = false;

			while (!canGoFurther)
			{
				string nodeText = "";
				if (this._currentScope.Value != null)
					nodeText = this._currentScope.Value;

				int stopIndex = forward ? nodeText.Length : 0;
				// if we're moving forward, just check for stopIndex
				// reaching and threre's a text between _offset and the end of the word
				if (forward)
				{
					while (_offset < stopIndex && Char.IsLetterOrDigit(nodeText, _offset))
					{
						_offset++;
					}
				}
				else
				{
					// if we're moving backward, skip the rest of the current word
					if (!foundWordFragmentBoundary)
					{
						while (_offset > 0 && Char.IsLetterOrDigit(nodeText, _offset - 1))
						{
							_offset--;
						}
					}

					// then skip the separators up to the preceding word end
					while (_offset > 0 && !Char.IsLetterOrDigit(nodeText, _offset - 1))
					{
						foundWordFragmentBoundary = true;
						_offset--;
					}
				}

				// analyze what has happened after all moving
				if (_offset == stopIndex)
				{
					canGoFurther = !TryToGoOutsideTextBlock(forward);
				}
				else
				{
					canGoFurther = true;
				}
			}
		}

		/// <summary>
		/// The most common method. Perform a try to go to other block of text (jump to another text block).
		/// </summary>
		/// <returns>True if can perform successfully. False - if there's no further text is available.</returns>
		private bool TryToGoOutsideTextBlock(bool forward)
		{
			XmlNode body = XmlNodeHelper.GetBodyElement(_currentScope.OwnerDocument);
			XmlNode adjacentToCurrent = forward ? XmlNodeHelper.GetNextXmlNode(_currentScope, (XmlNode)body, true) : XmlNodeHelper.GetPreviousXmlNode(_currentScope, (XmlNode)body, true);
			// This descends through inline wrappers to their innermost edge child in the direction
			// of travel, so the word search continues in the text they contain.
			while (adjacentToCurrent != null && Editor.IsInlineElement(adjacentToCurrent.Name))
			{
				adjacentToCurrent = forward ? adjacentToCurrent.FirstChild : adjacentToCurrent.LastChild;
			}
			if (adjacentToCurrent != null && XmlNodeHelper.IsTextNode(adjacentToCurrent))
			{
				// we've found maximal text
				_currentScope = adjacentToCurrent;
				_offset = forward ? 0 : adjacentToCurrent.Value.Length;
				return true;
			}

			return false;
		}

		#endregion Some move patterns

		private void SetPosition(C1TextPointer markupPointer)
		{
			_currentScope = markupPointer.Node;
			_rightNode = markupPointer.RightNode;
			_leftNode = markupPointer.LeftNode;
			_offset = markupPointer.Offset;
			_isPositioned = true;
		}

		// Returns the pointer to the text position.
		private C1TextPointer ToTextPosition()
		{
			// This works on a copy so normalizing does not move this pointer.
			C1TextPointer markupPointer = new C1TextPointer(this.Editor, this);
			markupPointer.NormalizeToLeft(true);

			return markupPointer;
		}

		// Returns the place instance for the pointer.
		private MarkupPointerPlace ToMarkupPointerPlace()
		{
			// The place is a path of indexes from the document root down to this position, and
			// ordering places compares these paths element by element. For example, text offset 3
			// inside the second child of body, where body is child 1 of html, gives roughly [0, 1,
			// 1, 3].
			MarkupPointerPlace place = new MarkupPointerPlace();

			// Add left index
			if (XmlNodeHelper.IsTextNode(_currentScope))
			{
				// Inside a text node the last index is the character offset, so two positions in
				// the same text node are ordered by offset alone.
				place.Indexes.Add(_offset);
			}
			else
			{
				// When the left node equals the scope, the position is just after the opening tag,
				// which is slot 0. Otherwise it is the slot right after the left sibling, which is
				// why 1 is added to that sibling's index.
				if (_currentScope == _leftNode)
				{
					place.Indexes.Add(0);
				}
				else
				{
					place.Indexes.Add(XmlNodeHelper.GetNodeIndex(_leftNode) + 1);
				}
			}

			// Add parents indexes
			for (XmlNode parent = _currentScope; parent != null; parent = parent.ParentNode)
			{
				place.Indexes.Add(XmlNodeHelper.GetNodeIndex(parent));
			}
			// The indexes were collected from the leaf upward, so they are reversed to read from
			// the root down.
			place.Indexes.Reverse();

			return place;
		}

		private void StepNextUntillFail(ref XmlNode node, bool forward)
		{
			// Only text nodes without real text are skipped. A null node or meaningful text is
			// left unchanged.
			if (node == null || !XmlNodeHelper.IsTextNode(node) || Common.HasRealText(node.Value ?? string.Empty))
				return;

			XmlNode nextTextNode = node;
			do
			{
				// The direction is inverted here: forward walks to previous nodes. The node is
				// replaced only if the first non-blank node found is a block element, so it lands
				// on a block boundary rather than an inline one.
				nextTextNode = forward ? XmlNodeHelper.GetPreviousXmlNode(nextTextNode, null, true) : XmlNodeHelper.GetNextXmlNode(nextTextNode, null, true);
				if (nextTextNode == null)
					return;
			} while (XmlNodeHelper.IsTextNode(nextTextNode) && !Common.HasRealText(nextTextNode.Value));

			if (nextTextNode.NodeType == XmlNodeType.Element && !Editor.IsInlineElement(nextTextNode.Name))
				node = nextTextNode;
		}
		#endregion Internal methods

		#region Internal classes

		// It's a hashable object, representing a pointer place.
		private class MarkupPointerPlace
		{
			public List<long> Indexes = new List<long>();

			// Implements strong members equality. Gets a value indicating whether two pointer places are equal.
			public bool Equals(MarkupPointerPlace pointerPlace)
			{
				int count = Indexes.Count;

				if (count != pointerPlace.Indexes.Count)
					return false;

				for (int i = 0; i < count; i++)
				{
					if (Indexes[i] != pointerPlace.Indexes[i])
						return false;
				}

				return true;
			}

			/// <summary>
			/// Indicates whether this instance and specified object are equal. 
			/// </summary>
			/// <param name="obj">An <see cref="object"/>.</param>
			/// <returns>true - if obj is a <see cref="MarkupPointerPlace"/> and equals this instance.</returns>
			public override bool Equals(object obj)
			{
				return ReferenceEquals(this, obj) || Equals(obj as MarkupPointerPlace);
			}

			/// <summary>
			/// Gets this instance hash code. 
			/// </summary>
			/// <returns>This instance hash code.</returns>
			public override int GetHashCode()
			{
				// This hash comes from the list reference, not from its contents, so two equal
				// places can still have different hashes.
				return this.Indexes.GetHashCode();
			}

			public static bool operator == (MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
			{
				// This calls Equals on the left operand, so a null left operand throws instead of
				// comparing.
				return pointer1.Equals(pointer2);
			}

			public static bool operator != (MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
			{
				return !(pointer1.Equals(pointer2));
			}

			public static bool operator > (MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
			{
				// This compares the paths element by element, and the first index that differs
				// decides the result. If all shared indexes match, a longer path counts as
				// greater, so a position nested deeper inside a node sorts after a shorter path
				// that is its prefix.
				int p1Count = pointer1.Indexes.Count;
				int p2Count = pointer2.Indexes.Count;

				for (int i = 0; i < p1Count; i++)
				{
					if (i >= p2Count)
						return true;

					if (pointer1.Indexes[i] != pointer2.Indexes[i])
						return pointer1.Indexes[i] > pointer2.Indexes[i];
				}

				return false;
			}

			public static bool operator <(MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
			{
				return pointer2 > pointer1;
			}

			public static bool operator >= (MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
			{
				return pointer1 == pointer2 || pointer1 > pointer2;
			}

			public static bool operator <= (MarkupPointerPlace pointer1, MarkupPointerPlace pointer2)
			{
				return pointer1 == pointer2 || pointer1 < pointer2;
			}
		}
		#endregion Internal classes
	}
}
