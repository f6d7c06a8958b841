/*
 * Represents a caret-like position inside an XHTML XmlDocument. A position is a scope node plus
 * either a character offset into a text node or the left and right neighbour nodes around it.
 * TryMoveUnit walks the DOM through XhtmlDomHelpers to step by characters or word boundaries. When
 * the pointer belongs to a C1TextRange, its moves also drop range segments it passes. Order
 * comparisons build tree addresses, which are lists of sibling positions from the top of the tree
 * down. FromMarkupPointer and ToMarkupPointer translate to and from the HTML editor's
 * IMarkupPointer by matching id attributes and counting text runs, and
 * NormalizeLeft/NormalizeRight shift a position onto one the editor's XMLValidator accepts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal;
using System.Diagnostics;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// C1TextPointer.
	/// </summary>
	public sealed class C1TextPointer : IEquatable<C1TextPointer>
	{
		/// <summary>
		/// COM result codes compared against IMarkupPointer results, plus the unit code passed to
		/// MoveUnit to step one character.
		/// </summary>
		private const int S_OK = 0;
		private const int S_FALSE = 1;
		private const int MOVEUNIT_NEXTCHAR = 1;

		private readonly NormeRel _editor;
		/// <summary>
		/// Scope of the position. When it is a text node, _offset indexes into its Value (0..Length
		/// inclusive) and the neighbours are null. When it is an element, a neighbour equal to
		/// _node marks the start (left) or end (right) of the scope.
		/// </summary>
		private XmlNode _node;
		private XmlNode _leftNode;
		private XmlNode _rightNode;
		private int _offset;
		/// <summary>
		/// False for pointers built with the range constructor until they are first copied into,
		/// and after ClearPosition.
		/// </summary>
		private bool _isPositioned;
		/// <summary>
		/// Range whose Start or end this pointer is. Null for free pointers; when set, MoveTo and
		/// Move route through _moveTo and _move so the range's segments follow.
		/// </summary>
		private C1TextRange _owner;

		#region ** Accessors

		public int Offset
		{
			get { return this._offset; }
		}

		public XmlNode LeftNode
		{
			get { return this._leftNode; }
		}

		public XmlNode RightNode
		{
			get { return this._rightNode; }
		}

		public XmlNode Node
		{
			get { return this._node; }
		}

		internal bool IsPositioned
		{
			get { return this._isPositioned; }
		}

		internal NormeRel Editor
		{
			get { return this._editor; }
		}

		#endregion	

		#region ** Initialize

		/// <summary>
		/// Creates a free, positioned pointer; rejects a null scope or a negative offset but
		/// accepts null neighbours.
		/// </summary>
		internal C1TextPointer(NormeRel editor, XmlNode currentScope, int offset, XmlNode leftNode, XmlNode rightNode)
		{
			if (currentScope == null)
				throw new ArgumentNullException("currentScope");

			if (offset < 0)
				throw new ArgumentOutOfRangeException("offset");

			this._editor = editor;
			this._node = currentScope;
			this._rightNode = rightNode;
			this._leftNode = leftNode;
			this._offset = offset;
			this._isPositioned = true;
			this._owner = null;
		}

		/// <summary>
		/// Creates a free copy of another pointer, which must already be positioned; the copy has
		/// no owner even if the source has one.
		/// </summary>
		internal C1TextPointer(NormeRel editor, C1TextPointer markupPointer)
		{
			if (markupPointer == null)
				throw new ArgumentNullException("markupPointer");

			if (!markupPointer.IsPositioned)
				throw new ArgumentException();

			this._copy(markupPointer);

			this._editor = editor;
			this._node = markupPointer.Node;
			this._rightNode = markupPointer.RightNode;
			this._leftNode = markupPointer.LeftNode;
			this._offset = markupPointer.Offset;
			this._isPositioned = true;
			this._owner = null;
		}

		/// <summary>
		/// Creates a pointer bound to a range; it stays unpositioned (null node) until MoveTo or a
		/// move copies a position into it.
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

		#endregion	

		#region ** Move

		/// <summary>
		/// Acts only when the owner has segments. Moving the start drops leading segments that end
		/// before the target, and moving the end drops trailing segments that begin after it,
		/// always keeping at least one. Example: with segments A, B, C and a target past the ends
		/// of A and B, the start removes A and B. The target is then copied into C's min pointer
		/// and into this pointer.
		/// </summary>
		private void _moveTo(C1TextPointer where)
		{
			if (this._owner != null && this._owner.Count > 0)
			{
				bool isStart = (object)this == (object)this._owner.Start;

				if (this._owner.Count > 1 && isStart)
				{
					while (this._owner.Count > 1 && (where > this._owner[0].MaxMarkupPointer()))
						this._owner.RemoveSegment(0, false);
				}
				else if (this._owner.Count > 1 && !isStart)
				{
					while (this._owner.Count > 1 && (where < this._owner[this._owner.Count - 1].MinMarkupPointer()))
						this._owner.RemoveSegment(this._owner.Count - 1, false);
				}

				C1TextPointer tp = isStart ? this._owner[0].MinMarkupPointer() : this._owner[this._owner.Count - 1].MaxMarkupPointer() ;
				tp._copy(where);

				this._copy(where);
			}
		}

		/// <summary>
		/// Moving the start backward or the end forward (the empty flag) only enlarges the range,
		/// so no segment can be crossed and the boundary segment pointer moves directly. Otherwise
		/// the pointer steps one unit at a time. Whenever it reaches or passes the far edge of its
		/// boundary segment, that segment is removed and stepping continues from the next segment's
		/// edge.
		/// </summary>
		private void _move(MoveUnit moveUnitAction, int count)
		{
			if (this._owner != null && this._owner.Count > 0)
			{
				bool isStart = (object)this == (object)this._owner.Start;
				bool empty = (isStart && count <= 0) || (!isStart && count >= 0);

				C1TextPointer tp = isStart ? this._owner[0].MinMarkupPointer(): this._owner[this._owner.Count - 1].MaxMarkupPointer();
				if (this._owner.Count == 1 || empty)
				{
					tp.Move(moveUnitAction, count);

					this._copy(tp);
				}
				else
				{
					if (isStart)
					{
						int num = count;
						for (int i = 0; i < num; i++)
						{
							if ( !tp.TryMoveUnit(moveUnitAction, true))
								break;

							if (this._owner.Count > 1 && tp >= this._owner[0].MaxMarkupPointer() )
							{
								this._owner.RemoveSegment(0, false);
								tp = this._owner[0].MinMarkupPointer();
							}
						}
					}
					else if (!isStart)
					{
						// The end pointer shrinks with a negative count, so the step count is its
						// absolute value.
						int num = -count;
						for (int i = 0; i < num; i++)
						{
							if (!tp.TryMoveUnit(moveUnitAction, false))
								break;

							if (this._owner.Count > 1 && tp <= this._owner[this._owner.Count - 1].MinMarkupPointer() )
							{
								this._owner.RemoveSegment(this._owner.Count - 1, false);
								tp = this._owner[this._owner.Count - 1].MaxMarkupPointer();
							}
						}
					}

					this._copy(tp);
				}
			}
		}

		/// <summary>
		/// Resets to the unpositioned state; Move then throws until a position is copied in again.
		/// </summary>
		internal void ClearPosition()
		{
			this._isPositioned = false;

			this._node = null;
			this._rightNode = null;
			this._leftNode = null;
			this._offset = 0;
		}

		public void MoveTo(C1TextPointer markupPointer)
		{
			if (this._owner == null)
				this._copy(markupPointer);
			else
				this._moveTo(markupPointer);
		}

		/// <summary>
		/// The sign of count chooses the direction and its magnitude the number of unit steps.
		/// Stepping stops at the first unit that cannot move, so fewer moves than requested may
		/// happen; a count of 0 does nothing.
		/// </summary>
		public void Move(MoveUnit moveUnitAction, int count)
		{
			if (!IsPositioned)
				throw new ArgumentException();

			if (this._owner == null)
			{
				int num = (count >= 0) ? count : -count;
				for( int i=0; i<num; i++)
				{
					if (!TryMoveUnit( moveUnitAction, count > 0))
						break;
				}
			}
			else
				this._move(moveUnitAction, count);				
		}

		/// <summary>
		/// Returns false, leaving the pointer unchanged, when no further position exists.
		/// StartOfWord and EndOfWord delegate to the word helpers and always report true; any other
		/// unit except Char returns false.
		/// </summary>
		internal bool TryMoveUnit(MoveUnit moveUnitAction, bool forward)
		{
			#region ** prepare
			XmlDocument document = this._node.OwnerDocument;
			XmlElement root = document.DocumentElement;
			XmlElement body = XhtmlDomHelpers.GetBody(document);

			XmlNode leftParent = this._leftNode;
			XmlNode rightParent = this._rightNode;

			// word actions and unrecognized actions
			if (moveUnitAction != MoveUnit.Char)
			{
				if (moveUnitAction == MoveUnit.StartOfWord)
				{
					this._moveToStartOfWord(forward);
					return true;
				}
				if (moveUnitAction == MoveUnit.EndOfWord)
				{
					this._moveToEndOfWord(forward);
					return true;
				}
				return false;
			}

			// Inside a text node a character step only shifts the offset. Only at either end does
			// it search neighbouring nodes.
			if (XhtmlDomHelpers.IsTextNode(this._node))
			{
				if (forward && this._offset < this._node.Value.Length)
				{
					this._offset++;
					return true;
				}
				if (!forward && this._offset > 0)
				{
					this._offset--;
					return true;
				}

				// move
				if (forward)
				{
					leftParent = this._node;
					rightParent = XhtmlDomHelpers.GetNextNode(this._node, body, false);
				}
				else
				{
					leftParent = XhtmlDomHelpers.GetPreviousNode(this._node, body, false);
					rightParent = this._node;
				}
			}
			else if (XhtmlDomHelpers.IsInlineObjectOrBreak(forward ? this._leftNode : this._rightNode))
			{
				leftParent = (forward) ? this._leftNode : XhtmlDomHelpers.GetPreviousNode(this._rightNode, body, false);
				rightParent = (forward) ? XhtmlDomHelpers.GetNextNode(this._leftNode, body, false) : this._rightNode;
			}
			#endregion

			#region ** step

			// Step stays 1 while the walk meets only adjacent nodes, so landing in the found text
			// consumes one character. Once the walk passes a block, inline, text-type element or
			// inline object, step becomes 0 and crossing that boundary counts as the move.
			// Example: from the end of "ab" straight into a following "cd", forward lands at
			// offset 1. If a <b> boundary lies between them, it lands at offset 0.
			int step = 1;
			XmlNode start = (forward) ? rightParent : leftParent;
			// The search stops at the document or body element, so a pointer never moves outside
			// the body.
			while (start != null && (start != root && start != body) )
			{
				if (XhtmlDomHelpers.IsInlineObjectOrBreak(start) || (XhtmlDomHelpers.IsTextNode(start) && !string.IsNullOrEmpty(start.Value)))
					break;

				string name = start.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture);
				if (step > 0)
				{
					if (PathResolver.BlockElementNames.Contains(name) || ComHelper.Inlines.Contains(name) || ComHelper.Texts.Contains(name) || XhtmlDomHelpers.IsInlineObjectOrBreak(start))
						step = 0;
				}

				start = (forward) ? XhtmlDomHelpers.GetNextNode(start, root, true) : XhtmlDomHelpers.GetPreviousNode(start, root, true);
			}

			#endregion

			if (start != null && (XhtmlDomHelpers.IsInlineObjectOrBreak(start) || (XhtmlDomHelpers.IsTextNode(start) && !string.IsNullOrEmpty(start.Value))))
			{
				// found node that can accept markup pointer
				if (XhtmlDomHelpers.IsInlineObjectOrBreak(start))
				{
					// Chooses which side of the object to land on. Forward with a boundary crossed
					// lands before the object; forward without one lands after it. Backward is the
					// reverse.
					bool isLeft = (forward == (step == 0));

					this._node = start.ParentNode;
					// A missing sibling is replaced by the parent, which marks the start or end of
					// the parent scope.
					this._leftNode = isLeft ? (null == start.PreviousSibling ? start.ParentNode : start.PreviousSibling) : start;
					this._rightNode = isLeft ? start : (null == start.NextSibling ? start.ParentNode : start.NextSibling);
				}
				else
				{
					this._node = start;
					this._leftNode = null;
					this._rightNode = null;
					// Backward moves count from the end of the text, e.g. length 5 with step 1
					// gives offset 4.
					this._offset = (forward) ? step : this._node.Value.Length - step;
				}

				return true;
			}

			return false;
		}

		#endregion

		#region ** Other methods

		/// <summary>
		/// Both equality operators route through Object.Equals, so null operands compare without
		/// throwing before the typed Equals runs.
		/// </summary>
		public static bool operator !=(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return !Object.Equals(markupPointer1, markupPointer2);
		}

		public static bool operator ==(C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return Object.Equals(markupPointer1, markupPointer2);
		}

		/// <summary>
		/// Compares the stored representation: offset and the three nodes. Two pointers at the same
		/// visual spot but described through different nodes are unequal here; IsSameLocation
		/// handles that case.
		/// </summary>
		public bool Equals(C1TextPointer markupPointer)
		{
			if (null == markupPointer) return false;

			return	(markupPointer._offset == this._offset) &&
					Object.Equals(this._node, markupPointer._node) &&
					Object.Equals(this._leftNode, markupPointer._leftNode) &&
					Object.Equals(this._rightNode, markupPointer._rightNode);
		}

		public override bool Equals(object obj)
		{
			return ((object)this == obj) || Equals(obj as C1TextPointer);
		}

		/// <summary>
		/// Combines the node, the neighbours (0 when null) and the offset with a multiplier of 29,
		/// matching the fields Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = this._node.GetHashCode();
			hashCode = 29 * hashCode + ((null == this._leftNode) ? 0 : this._leftNode.GetHashCode());
			hashCode = 29 * hashCode + ((null == this._rightNode) ? 0 : this._rightNode.GetHashCode());
			hashCode = 29 * hashCode + this._offset;
			return hashCode;
		}

		/// <summary>
		/// The ordering operators compare tree addresses. The left operand must be non-null and
		/// both operands need a node for their addresses to be built.
		/// </summary>
		public static bool operator < (C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsBefore(markupPointer2);
		}

		public static bool operator <= (C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsBeforeOrSame(markupPointer2);
		}

		public static bool operator > (C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsAfter(markupPointer2);
		}

		public static bool operator >= (C1TextPointer markupPointer1, C1TextPointer markupPointer2)
		{
			return markupPointer1.IsAfterOrSame(markupPointer2);
		}

		/// <summary>
		/// Falls back to comparing normalized clones, so differently described but equivalent
		/// positions count as the same.
		/// </summary>
		internal bool IsSameLocation(C1TextPointer markupPointer)
		{
			if (this.Equals(markupPointer)) return true;

			return Object.Equals(this.MarkupPointerClone(), markupPointer.MarkupPointerClone());
		}

		internal bool IsBefore(C1TextPointer markupPointer)
		{
			return PointerPath.IsLess(this._treeAddress(), markupPointer._treeAddress());
		}

		internal bool IsAfter(C1TextPointer markupPointer)
		{
			return PointerPath.IsGreater(this._treeAddress(), markupPointer._treeAddress());
		}

		internal bool IsBeforeOrSame(C1TextPointer markupPointer)
		{
			return PointerPath.IsLessOrEqual(this._treeAddress(), markupPointer._treeAddress());
		}

		internal bool IsAfterOrSame(C1TextPointer markupPointer)
		{
			return PointerPath.IsGreaterOrEqual(this._treeAddress(), markupPointer._treeAddress());
		}

		/// <summary>
		/// Moves the pointer leftward onto a position the validator accepts. Body start, a
		/// non-ignored text node past offset 0, or the html scope are left as they are.
		/// </summary>
		internal void NormalizeLeft(bool forward)
		{
			if (this._node == null || this._node.Name == "html" ) return;

			if (this._node.Name == "body" && this._node == this._leftNode)
				return;

			if (XhtmlDomHelpers.IsTextNode(this._node) && this._offset > 0 && !this._editor.XMLValidator.ignore(this._node))
				return;

			XmlNode target = this._node;
			XmlNode walk = this._node;
			XmlNode startMarkup = null;
			// Applies when the position is in text, at scope start, or next to a right neighbour
			// the validator rejects; a null result from valid means rejected. The code then climbs
			// to the nearest accepted ancestor or blockquote.
			if ( XhtmlDomHelpers.IsTextNode(this._node) || (this._node == this._leftNode) 
					|| (null != this._rightNode && this._node != this._rightNode && null == this._editor.XMLValidator.valid(this._rightNode, false, false)))
			{
				while (target != null && !ComHelper.isBlockquote(target) && null == this._editor.XMLValidator.valid(target, false, false))
					target = target.ParentNode;

				if (target != null)
				{
					// Inside a blockquote the pointer goes to its start, with the first child the
					// validator does not ignore as right neighbour.
					if (ComHelper.isBlockquote(target))
					{
						this._offset = 0;
						this._node = target;
						this._rightNode = target.FirstChild;
						while (this._rightNode != null && this._editor.XMLValidator.ignore(this._rightNode))
							this._rightNode = this._rightNode.NextSibling;

						this._leftNode = target;
						return;
					}
					else
					{
						// Backward normalization stops just before the accepted ancestor, inside
						// that ancestor's parent.
						if (!forward)
						{
							this._offset = 0;
							this._node = target.ParentNode;
							this._rightNode = target;
							this._leftNode = (null == target.PreviousSibling) ? this._node : target.PreviousSibling;
						}
						else
						{
							startMarkup = (null != target) ? target.PreviousSibling : null;
							walk = target.ParentNode;
						}
					}
				}
			}
			else if (this._node == this._rightNode)
				startMarkup = this._rightNode;
			else
				startMarkup = this._leftNode;

			if (!forward)
				return;

			// find valid ChipMarkupPointer
			XmlNode block = startMarkup;
			// Forward normalization descends from the starting node through last children,
			// skipping blank text, to the deepest last node. It then lands after it, at the text
			// end for a text node or after the element otherwise.
			ignoreRangeBrowser(ref block, true);

			while (block != null && block.LastChild != null && !XhtmlDomHelpers.IsInlineObjectName(block.Name))
			{
				block = block.LastChild;
				ignoreRangeBrowser(ref block, true);
			}

			bool lastIsText = (null != block) && XhtmlDomHelpers.IsTextNode(block);
			this._offset = (lastIsText && !string.IsNullOrEmpty(block.Value)) ? block.Value.Length : 0;
			if (null != block)
			{
				this._node = lastIsText ? block : block.ParentNode;
				this._leftNode = lastIsText ? null : block;
				this._rightNode = (lastIsText) ? null : ((null != block.NextSibling) ? block.NextSibling : block.ParentNode);
			}
			else if (null != walk)
			{
				this._node = walk.ParentNode;
				this._leftNode = this._node;
				this._rightNode = (null != walk.NextSibling) ? walk.NextSibling : walk;
			}
		}

		/// <summary>
		/// Mirror of NormalizeLeft toward the right. A text position is kept while its offset is
		/// before the end, and forward descent follows first children, so the resulting offset is
		/// always 0.
		/// </summary>
		internal void NormalizeRight(bool forward)
		{
			if (this._node == null || this._node.Name == "html" )
				return;

			if (this._node.Name == "body" && this._node == this._rightNode)
				return;

			if (XhtmlDomHelpers.IsTextNode(this._node) && !this._editor.XMLValidator.ignore(this._node))
			{
				int textLen = this._node.Value.Length;
				if (this._offset < textLen) return;
			}

			XmlNode target, walk;
			target = this._node;
			walk = this._node;
			XmlNode startMarkup = null;

			if (XhtmlDomHelpers.IsTextNode(this._node) || (this._node == this._rightNode)
					|| (null != this._leftNode && this._node != this._leftNode && null == this._editor.XMLValidator.valid(this._leftNode, true, false)))
			{
				while (target != null && !ComHelper.isBlockquote(target) && null == this._editor.XMLValidator.valid(target, true, false))
					target = target.ParentNode;

				if (target != null)
				{
					if (ComHelper.isBlockquote(target))
					{
						this._offset = 0;
						this._node = target;
						this._leftNode = target.LastChild;
						while (this._leftNode != null && this._editor.XMLValidator.ignore(this._leftNode))
							this._leftNode = this._leftNode.PreviousSibling;

						this._rightNode = target;
						return;
					}
					else
					{
						if (!forward)
						{
							this._offset = 0;
							this._node = target.ParentNode;
							this._leftNode = target;
							this._rightNode = (null == target.NextSibling) ? this._node : target.NextSibling;
						}
						else
						{
							startMarkup = (null != target) ? target.NextSibling : null;
							walk = target.ParentNode;
						}
					}
				}
			}
			else if (this._node == this._leftNode)
				startMarkup = this._leftNode;
			else
				startMarkup = this._rightNode;

			if (!forward)
				return;

			// find valid ChipMarkupPointer
			XmlNode block = startMarkup;
			ignoreRangeBrowser(ref block, false);

			while (block != null && block.FirstChild != null && !XhtmlDomHelpers.IsInlineObjectName(block.Name))
			{
				// A colgroup is stepped over to its next sibling instead of being entered; if it
				// has none the descent stops there.
				if (string.Compare(block.Name, "colgroup", true) == 0)
				{
					block = block.NextSibling;
					if (block == null)
						break;
				}
				walk = block;
				block = block.FirstChild;
				ignoreRangeBrowser(ref block, false);
			}

			bool lastIsText = (null != block) && XhtmlDomHelpers.IsTextNode(block);
			this._offset = 0;
			if (null != block)
			{
				this._node = lastIsText ? block : block.ParentNode;
				this._rightNode = lastIsText ? null : block;
				this._leftNode = (lastIsText) ? null : ((null != block.PreviousSibling) ? block.PreviousSibling : block.ParentNode);
			}
			else if (null != walk)
			{
				this._node = walk.ParentNode;
				this._rightNode = this._node;
				this._leftNode = (null != walk.PreviousSibling) ? walk.PreviousSibling : walk;
			}
		}

		/// <summary>
		/// Builds a pointer from an IMarkupPointer by mapping its scope and neighbours to XML nodes
		/// through getDomNode. Returns null when the scope or the final mapping cannot be resolved,
		/// and throws when neither side offers an element, text or None context.
		/// </summary>
		internal static C1TextPointer FromMarkupPointer(NormeRel editor, IMarkupPointer tp, XmlDocument dom)
		{
			IHTMLElement currentScope;
			XmlElement xmlCurrentScope;
			XmlNode leftNode = null, rightNode = null;
			string tempText;
			string rightText;

			int tempPos = -1;
			int rightPos = -1;
			int offset = 0;
			int direction = 0;
			bool success;

			tp.CurrentScope(out currentScope);
			success = ComHelper.getDomNode(dom, out xmlCurrentScope, currentScope);
			if (!success)
				return null;

			XmlNode currentScopeNode = xmlCurrentScope;
			MARKUP_CONTEXT_TYPE leftContext, rightContext;
			IHTMLElement left, right;
			direction = 0;
			tp.Left(false, out leftContext, out left, ref tempPos, out tempText);
			tp.Right(false, out rightContext, out right, ref rightPos, out rightText);
			// Both neighbours are elements. Text contexts report no element, so they fall to the
			// next branch.
			if (left != null && right != null)
			{
				success = ComHelper.getDomNode(dom, out xmlCurrentScope, left);
				if (success)
				{
					leftNode = xmlCurrentScope;
					success = ComHelper.getDomNode(dom, out xmlCurrentScope, right);
					rightNode = xmlCurrentScope;
				}

				// when left and right point between ignored html blocks
				if (leftNode == rightNode && leftNode == currentScopeNode)
				{
					XmlNode tmp = currentScopeNode;
					for (; tmp.ChildNodes.Count == 1; tmp = tmp.FirstChild);
					if (tmp != currentScopeNode)
					{
						currentScopeNode = tmp;
						if (XhtmlDomHelpers.IsTextNode(tmp))
							leftNode = rightNode = null;
						else
							leftNode = rightNode = currentScopeNode.ParentNode;
					}
				}
			}
			else if ((leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || rightContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text))
			{
				// Offset is the character count the first Left peek reported. Before counts text
				// runs to the left of the scope start, starting at 1 when the text lies only to
				// the right.
				offset = tempPos;
				int before = (leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ? 0 : 1);
				direction = 0;

				// The walk moves the caller's pointer leftward until the scope element is reached,
				// counting text runs. It is capped at 10000 steps, after which it re-reads the
				// pointer state, breaks into an attached debugger and stops.
				int anti = 10000;
				while (left != currentScope)
				{
					tempPos = -1;
					tp.Left(direction == 0, out leftContext, out left, ref tempPos, out tempText);
					if (leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
						before++;

					if ((--anti) < 0)
					{
						IHTMLElement xx;
						tp.CurrentScope(out xx);

						bool u;
						tp.IsPositioned(out u);

						tempPos = -1;
						tp.Left(false, out leftContext, out left, ref tempPos, out tempText);
						rightPos = -1;
						tp.Right(false, out rightContext, out right, ref rightPos, out rightText);

						if (Debugger.IsAttached)
							Debugger.Break();
						break;
					}
				}

				// Finds the before-th text node under the scope in the XML DOM. Whitespace nodes
				// count only if they contain more than CR/LF characters, mirroring how the HTML
				// side exposes text runs.
				XmlNode walk = currentScopeNode.FirstChild;
				for (int i = 0; i < before && (walk != currentScopeNode && walk != null); walk = XhtmlDomHelpers.GetNextNode(walk, currentScopeNode, true))
				{
					if ( walk is XmlText || ((walk is XmlSignificantWhitespace || walk is XmlWhitespace) && ( walk.Value.Trim('\r', '\n').Length > 0 )) )
					{
						i++;
						if (i >= before)
							break;
					}
				}

				currentScopeNode = walk;
			}
			else if (leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None)
			{
				success = ComHelper.getDomNode(dom, out xmlCurrentScope, right);
				rightNode = xmlCurrentScope;
				currentScopeNode = xmlCurrentScope;
			}
			else if (rightContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None)
			{
				success = ComHelper.getDomNode(dom, out xmlCurrentScope, left);
				leftNode = xmlCurrentScope;
				currentScopeNode = xmlCurrentScope;
			}
			else
			{
				throw new InvalidOperationException();
			}

			C1TextPointer ret = null;
			if (success)
				ret = new C1TextPointer(editor, currentScopeNode, offset, leftNode, rightNode);

			return ret;
		}

		/// <summary>
		/// Produces a new IMarkupPointer in the HTML document. It returns early, possibly unplaced,
		/// when the scope element cannot be found or positioning fails.
		/// </summary>
		internal static IMarkupPointer ToMarkupPointer(C1TextPointer markupPointer, IHTMLDocument3 htmlDocument)
		{
			if (htmlDocument == null)
				throw new ArgumentNullException("htmlDocument");

			if (markupPointer == null)
				throw new ArgumentNullException("xmlMarkupPointer");

			if (!markupPointer.IsPositioned)
				throw new ArgumentException();

			IMarkupPointer mp;
			int hr = ((IMarkupServices)htmlDocument).CreateMarkupPointer(out mp);

			// 1. Position based on this.CurrentScope
			XmlElement xmlScopeElement;
			// Chooses an element and a boundary to anchor on. Text anchors after the parent's
			// begin; a between-position anchors after the scope's begin; a left element anchors
			// after its end (or after begin when it is the scope); a right element anchors before
			// its begin (or before end when it is the scope).
			bool isText = XhtmlDomHelpers.IsTextNode(markupPointer.Node);
			bool positionBetween = !isText && markupPointer.Node == markupPointer.LeftNode && markupPointer.LeftNode == markupPointer.RightNode;
			ElementBoundary gravity;

			if (isText)
			{
				gravity = ElementBoundary.AfterBegin;
				xmlScopeElement = markupPointer.Node.ParentNode as XmlElement;
			}
			else if (positionBetween)
			{
				gravity = ElementBoundary.AfterBegin;
				xmlScopeElement = markupPointer.Node as XmlElement;
			}
			else if (null != markupPointer.LeftNode && XmlNodeType.Element == markupPointer.LeftNode.NodeType)
			{
				gravity = (markupPointer.LeftNode != markupPointer.Node) ? ElementBoundary.AfterEnd : ElementBoundary.AfterBegin;
				xmlScopeElement = (XmlElement)markupPointer.LeftNode;
			}
			else if (null != markupPointer.RightNode && XmlNodeType.Element == markupPointer.RightNode.NodeType)
			{
				gravity = (markupPointer.RightNode != markupPointer.Node) ? ElementBoundary.BeforeBegin : ElementBoundary.BeforeEnd;
				xmlScopeElement = (XmlElement)markupPointer.RightNode;
			}
			else if (XhtmlDomHelpers.IsTextNode(markupPointer.LeftNode) && XhtmlDomHelpers.IsTextNode(markupPointer.RightNode))
			{
				gravity = ElementBoundary.AfterBegin;
				xmlScopeElement = (XmlElement)markupPointer.Node;
			}
			else
			{
				throw new InvalidOperationException();
			}

			string id = xmlScopeElement.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
			IHTMLDocument2 document = htmlDocument as IHTMLDocument2;
			// Elements are matched by their id attribute; the html element maps to the HTML body.
			IHTMLElement scopeElement = (xmlScopeElement.Name == "html" ? document.body : htmlDocument.getElementById(id));
			hr = (null != scopeElement) ? mp.MoveAdjacentToElement(scopeElement, (int)gravity) : S_FALSE;
			// On this particular failure code an inside boundary (after begin or before end) is
			// retried as the matching outside boundary.
			if (null != scopeElement && hr == -2147024809)
			{
				if (gravity == ElementBoundary.AfterBegin || gravity == ElementBoundary.BeforeEnd)
					hr = mp.MoveAdjacentToElement(scopeElement, (int)(gravity == ElementBoundary.AfterBegin ? ElementBoundary.BeforeBegin : ElementBoundary.AfterEnd));
			}

			if (hr != S_OK)
				return mp;

			// 2. Move to requested position
			if (isText)
			{
				// Counts text and whitespace nodes in document order from the scope element up to
				// and including the target text node. Example: for <p>a<b>c</b>d</p> with target
				// "d" the count is 3.
				int findCount = 0;
				XmlNode walk = markupPointer.Node;
				XmlNode xmlParent = xmlScopeElement;
				while (xmlParent != walk)
				{
					xmlParent = XhtmlDomHelpers.GetNextNode(xmlParent, walk, true);
					if (xmlParent is XmlText || xmlParent is XmlWhitespace || xmlParent is XmlSignificantWhitespace)
						findCount++;
				}

				int lookSoFar = 0;
				// Peeks right and moves past content until that many text runs have been seen,
				// stopping before the last one. It also stops if the scope's exit is reached
				// first; ids are compared case-insensitively.
				while (lookSoFar < findCount)
				{
					IHTMLElement tmpRight;
					MARKUP_CONTEXT_TYPE ctx;
					int tmpPos = -1;
					string txt;

					hr = mp.Right(false, out ctx, out tmpRight, ref tmpPos, out txt);
					if (tmpRight != null)
					{
						if (string.Compare(tmpRight.id, scopeElement.id, true) == 0 && ctx == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope)
							break;

						ComHelper.release(tmpRight);
						tmpRight = null;
					}

					if (ctx == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
						lookSoFar++;

					if (lookSoFar < findCount)
					{
						tmpPos = -1;
						hr = mp.Right(true, out ctx, out tmpRight, ref tmpPos, out txt);
						if (tmpRight != null)
						{
							ComHelper.release(tmpRight);
							tmpRight = null;
						}
					}
				}

				int offset = markupPointer.Offset;
				if (offset > 0)
				{
					IHTMLElement left;
					hr = mp.CurrentScope(out left);

					IHTMLElement right;
					// Steps one character per offset unit. If that leaves the starting scope for
					// one that is not inline within it, the pointer is pulled back to just before
					// the starting scope's end.
					for (int i = 0; i < offset; i++)
						hr = mp.MoveUnit(MOVEUNIT_NEXTCHAR);

					hr = mp.CurrentScope(out right);
					if (null != left && left != right)
					{
						if (right == null || !ComHelper.isInline(right, left))
							mp.MoveAdjacentToElement(left, (int)ElementBoundary.BeforeEnd);
					}

					if (null != left)
						ComHelper.release(left);

					if (null != right)
						ComHelper.release(right);
				}
			}

			// Releases the COM element reference obtained for the scope; the returned pointer is
			// the caller's to release.
			ComHelper.release(scopeElement);
			scopeElement = null;

			return mp;
		}

		/// <summary>
		/// Works only inside text nodes. Forward skips to the end of the current word; backward
		/// skips back over the current word (first pass only) and then over separators, landing at
		/// the end of the previous word. Example: "ab cd" at offset 4 backward gives 2. Hitting the
		/// text edge continues in the adjacent text node until none is found.
		/// </summary>
		private void _moveToEndOfWord(bool forward)
		{
			if (!XhtmlDomHelpers.IsTextNode(this._node)) return;
			bool moved = false;
			bool foundWord = false;
			while ( !moved )
			{
				string text = "";
				if ( this._node.Value != null )
					text = this._node.Value;
				int length = forward ? text.Length : 0;
				if (forward)
				{
					while ((this._offset < length) && char.IsLetterOrDigit(text, this._offset))
						this._offset++;
				}
				else
				{
					if (!foundWord)
					{
						while ((this._offset > 0) && char.IsLetterOrDigit(text, this._offset - 1))
							this._offset--;
					}

					while ((this._offset > 0) && !char.IsLetterOrDigit(text, this._offset - 1) )
					{
						foundWord = true;
						this._offset--;
					}
				}

				if (this._offset == length)
				{
					if (!_moveToWordBreak(forward))
						moved = true;
				}
				else
					moved = true;
			}
		}

		/// <summary>
		/// Forward skips the rest of the current word (first pass only) and the following
		/// separators, landing at the next word's start, e.g. "ab cd" from offset 1 gives 3.
		/// Backward goes to the start of the current word. Hitting the text edge continues in the
		/// adjacent text node.
		/// </summary>
		private void _moveToStartOfWord(bool forward)
		{
			if (!XhtmlDomHelpers.IsTextNode(this._node)) return;
			bool moved = false;
			bool foundWord = false;
			while ( !moved )
			{
				string text = "";
				if ( this._node.Value != null)
					text = this._node.Value;
				int length = forward ? text.Length : 0;
				if (forward)
				{
					if (!foundWord)
					{
						while ((this._offset < length) && char.IsLetterOrDigit(text, this._offset))
							this._offset++;
					}

					while ((this._offset < length) && !char.IsLetterOrDigit(text, this._offset))
					{
						this._offset++;
						foundWord = true;
					}
				}
				else
				{
					while ((this._offset > 0) && char.IsLetterOrDigit(text, this._offset - 1))
						this._offset--;
				}

				if (this._offset == length)
				{
					if (!_moveToWordBreak(forward))
						moved = true;
				}
				else
					moved = true;
			}
		}

		/// <summary>
		/// Looks for the next or previous node within the body, descending through inline elements.
		/// Succeeds only if it ends on a text node, placing the offset at that node's start
		/// (forward) or end (backward).
		/// </summary>
		private bool _moveToWordBreak(bool forward)
		{
			XmlNode body = XhtmlDomHelpers.GetBody(this._node.OwnerDocument);
			XmlNode next = (forward) ? XhtmlDomHelpers.GetNextNode(this._node, body, true): XhtmlDomHelpers.GetPreviousNode(this._node, body, true);
			while (next != null && this._editor.IsInlineElement(next.Name))
				next = (forward) ? next.LastChild : next.FirstChild;

			if ( ( next != null ) && XhtmlDomHelpers.IsTextNode(next))
			{
				this._node = next;
				this._offset = (forward) ? 0 : next.Value.Length;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Copies only the position and marks it positioned; the editor and owner stay unchanged.
		/// </summary>
		private void _copy(C1TextPointer markupPointer)
		{
			this._node = markupPointer.Node;
			this._rightNode = markupPointer.RightNode;
			this._leftNode = markupPointer.LeftNode;
			this._offset = markupPointer.Offset;
			this._isPositioned = true;
		}

		/// <summary>
		/// Unowned copy normalized leftward so equivalent positions converge.
		/// </summary>
		private C1TextPointer MarkupPointerClone()
		{
			C1TextPointer tp = new C1TextPointer(this._editor, this);

			tp.NormalizeLeft(true);

			return tp;
		}

		/// <summary>
		/// Builds the address from the top of the tree down: the sibling position of each ancestor
		/// including the node itself. A final entry follows, which is the offset in text, 0 at
		/// scope start, or one past the left neighbour's position. Example: offset 3 in a text node
		/// ends the address with the node's position and then 3.
		/// </summary>
		private PointerPath _treeAddress()
		{
			PointerPath address = new PointerPath();
			if ( XhtmlDomHelpers.IsTextNode(this._node) )
				address.positions.Add(this._offset);
			else if ( this._node == this._leftNode )
				address.positions.Add(0);
			else
				address.positions.Add(XhtmlDomHelpers.GetSiblingPosition(this._leftNode) + 1);
			XmlNode parent = this._node;
			while (parent != null)
			{
				address.positions.Add(XhtmlDomHelpers.GetSiblingPosition(parent));
				parent = parent.ParentNode;
			}
			address.positions.Reverse();
			return address;
		}

		/// <summary>
		/// Replaces a blank text node with the first non-blank node found while scanning the whole
		/// document in the given direction, but only if that node is a non-inline element. Null,
		/// non-text or non-blank input is left as it is, as is input when the scan finds nothing.
		/// </summary>
		private void ignoreRangeBrowser(ref XmlNode node, bool backward)
		{
			if (node == null || (!XhtmlDomHelpers.IsTextNode(node) || PathResolver.IsNonBlank(node.Value ?? string.Empty) ) )
				return;

			XmlNode tmp = node;
			do
			{
				tmp = (backward) ? XhtmlDomHelpers.GetPreviousNode(tmp, null, true) : XhtmlDomHelpers.GetNextNode(tmp, null, true);
				if (tmp == null)
					return;
			}
			while ((XhtmlDomHelpers.IsTextNode(tmp) && !PathResolver.IsNonBlank(tmp.Value)));
			if ((tmp.NodeType == XmlNodeType.Element) && !this._editor.IsInlineElement(tmp.Name))
				node = tmp;
		}

		#endregion

		/// <summary>
		/// List of positions compared lexicographically.
		/// </summary>
		private class PointerPath
		{
			public List<long> positions = new List<long>();

			public bool IsSamePath(PointerPath address)
			{
				int leftCount = this.positions.Count;
				if (leftCount != address.positions.Count)
					return false;
				for (int i = 0; i < leftCount; i++)
				{
					if (this.positions[i] != address.positions[i])
						return false;
				}
				return true;
			}

			public override bool Equals(object obj)
			{
				return ((object)this == obj) || this.IsSamePath(obj as PointerPath);
			}

			public override int GetHashCode()
			{
				return this.positions.GetHashCode();
			}

			public static bool NotEqualTo(PointerPath leftAddress, PointerPath rightAddress)
			{
				return !leftAddress.IsSamePath(rightAddress);
			}

			public static bool EqualTo(PointerPath leftAddress, PointerPath rightAddress)
			{
				return leftAddress.IsSamePath(rightAddress);
			}

			/// <summary>
			/// The first differing entry decides. A longer address whose shorter counterpart is its
			/// prefix is greater, and equal addresses are not greater. Example: [0,1,2] is greater
			/// than [0,1], and [0,1,3] is less than [0,2].
			/// </summary>
			public static bool IsGreater(PointerPath leftAddress, PointerPath rightAddress)
			{
				int leftCount = leftAddress.positions.Count;
				int rightCount = rightAddress.positions.Count;
				for (int i = 0; i < leftCount; i++)
				{
					if (i >= rightCount)
						return true;

					if (leftAddress.positions[i] != rightAddress.positions[i])
					{
						return (leftAddress.positions[i] > rightAddress.positions[i]);
					}
				}
				return false;
			}

			public static bool IsLess(PointerPath leftAddress, PointerPath rightAddress)
			{
				return IsGreater(rightAddress, leftAddress);
			}

			public static bool IsGreaterOrEqual(PointerPath leftAddress, PointerPath rightAddress)
			{
				return EqualTo(leftAddress, rightAddress) || IsGreater(leftAddress, rightAddress);
			}

			public static bool IsLessOrEqual(PointerPath leftAddress, PointerPath rightAddress)
			{
				return EqualTo(leftAddress, rightAddress) || IsLess(leftAddress, rightAddress);
			}
		}
	}
}
