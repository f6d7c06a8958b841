using System.Collections.Generic;
using System.Xml;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal class ListFormatter
	{
		private NormeRel _editor;
		private C1TextRange _textRange;
		private ListContainer _root;
		private ParagraphLocator _start;
		private ParagraphLocator _end;
		private bool? _canApplyList;
		private bool? _canIndent;
		private bool? _isOrdered;
		private bool? _isUnordered;

		private const string NUMBERING_LIST_NAME = "ol";
		private const string BULLETING_LIST_NAME = "ul";

		public ListFormatter(NormeRel editor, C1TextRange textRange)
		{
			this._editor = editor;
			this._textRange = textRange;

			this._root = null;

			// List state is built only for a single-range selection; with several ranges, _root
			// stays null and the list operations treat the selection as plain paragraphs.
			if (textRange.Count == 1)
			{
				InitLists(textRange);
			}
		}

		#region Node utilities
		private static bool IsList(XmlNode node)
		{
			return (node != null
				&& (string.Compare(node.Name, NUMBERING_LIST_NAME, true) == 0
					|| string.Compare(node.Name, BULLETING_LIST_NAME, true) == 0));
		}

		private static bool IsItem(XmlNode node)
		{
			return node != null && string.Compare(node.Name, "li", true) == 0;
		}

		/// <summary>
		/// Searches from the node until the first item node.
		/// </summary>
		/// <param name="n">The starting node.</param>
		/// <returns>The first Item node found or null.</returns>
		private XmlNode GetItemEx(XmlNode n)
		{
			XmlNode nFirst = n;
			for (; nFirst != null && !IsItem(nFirst); nFirst = nFirst.ParentNode)
				;

			return nFirst;
		}

		/// <summary>
		/// Returns the first selected item of the list.
		/// </summary>
		private ListItem FindFirstSelected(ListContainer list)
		{
			for (ListItem it = list.FirstItem; it != null; it = it.NextItem)
			{
				if (it.IsSelected)
				{
					return it;
				}
			}

			return null;
		}

		/// <summary>
		/// Inits the list and fills a list that contains items from all the lists.
		/// </summary>
		/// <param name="cRoot">The list container.</param>
		/// <param name="l">The generic list to be filled with items.</param>
		private void InitLists(ListContainer cRoot, List<ListItem> l)
		{
			for (ListItem it = cRoot.FirstItem; it != null; it = it.NextItem)
			{
				l.Add(it);

				if (it.NestedList != null)
				{
					this.InitLists(it.NestedList, l);
				}
			}
		}

		/// <summary>
		/// Ensures if there is a list to work with and the return the node in which
		/// the item should be inserted.
		/// </summary>
		/// <param name="item">The item to which, if it does not end with a list, one will be added.</param>
		/// <returns>The node in which the items should be inserted.</returns>
		private XmlNode AddInList(ListItem item)
		{
			XmlNode insertIn = null;
			// The existing nested list is reused only when it is the item's last child; otherwise
			// a new list of the root's tag is appended, so moved items never land ahead of
			// trailing content.
			if (item.NestedList != null && item.Node.LastChild == item.NestedList.Node)
			{
				insertIn = item.NestedList.Node;
			}
			else
			{
				XmlDocument oDoc = this._root.Node.OwnerDocument;
				insertIn = oDoc.CreateElement(this._root.Node.Name, oDoc.DocumentElement.NamespaceURI);
				item.Node.AppendChild(insertIn);
			}

			return insertIn;
		}

		/// <summary>
		/// Follows the last items of the nested lists until a list whose last item is selected.
		/// </summary>
		/// <param name="list">The starting list.</param>
		/// <returns>The list found, or null if the list has no selected items.</returns>
		private ListContainer FindLastSelectedList(ListContainer list)
		{
			ListContainer pNext = null;

			if (list != null && list.ContainsListItem)
			{
				pNext = list;
				// Stops at the first list whose last item is selected, or at the deepest last item
				// that has no nested list.
				while (pNext != null && !pNext.LastItem.IsSelected)
				{
					if (pNext.LastItem.NestedList == null)
						break;
				
					pNext = pNext.LastItem.NestedList;
				}
			}

			return pNext;
		}
		#endregion Node utilities

		#region Public state and operations
		/// <summary>
		/// Gets if there is a list selected.
		/// </summary>
		public bool HasRootList
		{
			get
			{
				return this._root != null;
			}
		}

		/// <summary>
		/// Determines if a list can be applied.
		/// </summary>
		public bool CanApplyList
		{
			get
			{
				if (!this._canApplyList.HasValue)
				{
					this._canApplyList = this.InternalCanApplyList();
				}

				return this._canApplyList.Value;
			}
		}

		/// <summary>
		/// Determines if indent directive can be applied.
		/// </summary>
		public bool CanIndent
		{
			get
			{
				if (!this._canIndent.HasValue)
				{
					this._canIndent = this.InternalCanIndent();
				}

				bool oReturn = this._canIndent.Value;

				// Indenting also needs an item before the first selected one, because that item
				// will take the nested list.
				if (oReturn && this._root != null)
				{
					oReturn &= this._start.ListItemNode != null && this._start.ListItemNode.PreviousSibling != null;
				}

				return oReturn;
			}
		}

		/// <summary>
		/// Determines if outdent directive can be applied.
		/// </summary>
		public bool CanOutdent
		{
			get
			{
				if (!this._canIndent.HasValue)
				{
					this._canIndent = this.InternalCanIndent();
				}

				bool oReturn = this._canIndent.Value;

				if (oReturn && this._root != null)
				{
					// the list of the first selected item must be inside another item
					XmlNode pStart = this._start.ListItemNode != null ? this._start.ListItemNode.ParentNode : null;
					// Outdenting needs the first item's list to sit inside another li, since the
					// items move up into that li's list.
					oReturn &= pStart != null ? IsItem(pStart.ParentNode) : false;
				}

				return oReturn;
			}
		}

		/// <summary>
		/// Determines if the selected items are in a numbered list.
		/// </summary>
		public bool IsOrderedList
		{
			get
			{
				if (!this._isOrdered.HasValue)
				{
					this._isOrdered = this.InternalIsOrderedList();
				}

				return this._isOrdered.Value;
			}
		}

		/// <summary>
		/// Determines if the selected items are in a bulleted list.
		/// </summary>
		public bool IsUnorderedList
		{
			get
			{
				if (!this._isUnordered.HasValue)
				{
					this._isUnordered = this.InternalIsUnorderedList();
				}

				return this._isUnordered.Value;
			}
		}

		/// <summary>
		/// Apply/Remove list style: ordered (ol).
		/// </summary>
		/// <param name="isApply">Indicate weather Apply or Remove the style</param>
		public void SetOrderedList(bool isApply)
		{
			if (this.CanApplyList)
			{
				// The single & still evaluates both operands, but the result matches &&. A new
				// list is created by tag toggling only when the selection is not in a list yet.
				if (this._root == null & isApply)
				{
					this.ApplyListTag(NUMBERING_LIST_NAME, isApply);
					return;
				}

				this.ExecuteListDirective(isApply, true, null);
			}
		}

		/// <summary>
		/// Apply/Remove list style: unordered (ul).
		/// </summary>
		/// <param name="isApply">Indicate weather Apply or Remove the style</param>
		public void SetUnorderedList(bool isApply)
		{
			if (this.CanApplyList)
			{
				if (this._root == null & isApply)
				{
					this.ApplyListTag(BULLETING_LIST_NAME, isApply);
					return;
				}

				this.ExecuteListDirective(isApply, false, null);
			}
		}

		public void ClearListClasses()
		{
			if (this.CanApplyList)
			{
				XmlNode node = this._start.ListItemNode;
				// When start and end lie in different lists, only the start item is changed,
				// because the loop stops after its first pass.
				bool bNotSameParent = this._start.ListItemNode.ParentNode != this._end.ListItemNode.ParentNode;

				for (; node != null; node = node.NextSibling)
				{
					node.Attributes.RemoveNamedItem("class");

					if (bNotSameParent || node == this._end.ListItemNode)
						break;
				}
			}
		}

		public void IndentList()
		{
			if (!this.HasRootList)
			{
				return;
			}

			// Indent and outdent are recorded under the ordered-list undo text. Any exception
			// rolls back the whole change, so a failed indent never leaves a half-moved tree.
			this._editor.BeginTransaction(StringResources.UndoApplyOrderedList);

			try
			{
				this.IndentItems(this._root);

				this._editor.CommitTransaction();
			}
			catch
			{
				this._editor.RollbackTransaction();
			}
		}

		public void OutdentList()
		{
			if (!this.HasRootList)
			{
				return;
			}

			this._editor.BeginTransaction(StringResources.UndoApplyOrderedList);

			try
			{
				this.OutdentItems(this._root);

				this._editor.CommitTransaction();
			}
			catch
			{
				this._editor.RollbackTransaction();
			}
		}
		#endregion Public state and operations

		#region Structure initialization
		/// <summary>
		/// Loads the root element list.
		/// </summary>
		/// <param name="textRange">The text range.</param>
		private void InitLists(C1TextRange textRange)
		{
			this._start = new ParagraphLocator(textRange.Start.Node, this._editor);
			this._end = new ParagraphLocator(textRange.End.Node, this._editor);

			XmlNode root = null;
			if (this._start.ListItemNode != null && this._end.ListItemNode != null)
			{
				if (this._start.ListItemNode == this._end.ListItemNode)
				{
					root = this._start.ListItemNode.ParentNode;
				}
				else
				{
					root = XhtmlDomHelpers.GetCommonAncestor(this._start.ListItemNode, this._end.ListItemNode);
					// When one item contains the other, the common ancestor is that li, so its
					// parent list becomes the root instead.
					if (root == this._start.ListItemNode || root == this._end.ListItemNode)
					{
						root = root.ParentNode;
					}
				}
			}

			// When the two items share no list as their ancestor, _root stays null and the
			// selection counts as not inside a list.
			if (IsList(root))
			{
				this._root = new ListContainer(root, null);
				List<ListItem> list = new List<ListItem>();
				this.InitLists(this._root, list);

				bool insideRange = false;
				// Items are flattened in document order, nested lists included; selection turns on
				// at the start item and stays on through the end item.
				foreach (ListItem item in list)
				{
					insideRange |= item.Node == this._start.ListItemNode;
					item.IsSelected = insideRange;
					if (item.Node == this._end.ListItemNode)
					{
						break;
					}
				}
			}
		}
		#endregion Structure initialization

		#region Indent/outdent
		/// <summary>
		/// Moves the unselected items of the nested list of the item to the list that contains the item.
		/// </summary>
		/// <param name="item">The item whose nested list is processed.</param>
		private void EnsureRightComposition(ListItem item)
		{
			XmlNode nInsertIn = item.Node.ParentNode;
			ListItem lBulleted = null;
			// Unselected items move out to the item's own list in order, so only the selected run
			// stays nested.
			for (ListItem lCurr = item.NestedList.FirstItem; lCurr != null; lCurr = lCurr.NextItem)
			{
				if (lCurr.IsSelected)
				{
					lBulleted = lCurr;
				}

				if (!lCurr.IsSelected)
				{
					nInsertIn.AppendChild(lCurr.Node);
				}
			}

			// Only the last selected item is recursed into, because only its nested list can still
			// hold unselected tail items.
			if (lBulleted != null && lBulleted.NestedList != null)
			{
				this.EnsureRightComposition(lBulleted);
			}

			ListContainer nested = item.NestedList;
			// A nested list left empty after the moves is removed, so no empty ol or ul remains.
			if (!nested.Node.HasChildNodes)
			{
				nested.Node.ParentNode.RemoveChild(nested.Node);
			}
		}

		/// <summary>
		/// Moves the selected items of the list one level down, into the list of the previous item.
		/// </summary>
		/// <param name="list">The list to process.</param>
		private void IndentItems(ListContainer list)
		{
			if (list == null)
				return;

			ListItem first = this.FindFirstSelected(list);

			if (first != null && first.PreviousItem != null)
			{
				ListItem previous = first.PreviousItem;
				XmlNode nInsertIn = this.AddInList(previous);

				// Selected items nested under the previous item are handled first, before the
				// top-level items join that previous item's list.
				ListContainer nested = this.FindLastSelectedList(previous.NestedList);
				if (nested != null)
				{
					this.IndentItems(nested);
				}

				ListItem last = null;
				// Only the contiguous selected run from the first selected item moves; it stops at
				// the first unselected item.
				for (ListItem it = first; it != null && it.IsSelected; it = it.NextItem)
				{
					nInsertIn.AppendChild(it.Node);
					last = it;
				}

				if (last != null && last.NestedList != null)
				{
					this.EnsureRightComposition(last);
				}
			}
		}

		/// <summary>
		/// Moves the items following the last selected item into the nested list of that item.
		/// </summary>
		/// <param name="list">The list to process.</param>
		private void MoveFollowingItems(ListContainer list)
		{
			if (list == null)
				return;

			ListItem last = list.LastItem;
			for (; last != null && !last.IsSelected; last = last.PreviousItem)
				;

			if (last != null && last.NextItem != null)
			{
				XmlNode nInsertIn = this.AddInList(last);
				// Items after the last selected one become its children, so that they stay below
				// it after it moves up a level.
				for (ListItem it = last.NextItem; it != null; it = it.NextItem)
				{
					nInsertIn.AppendChild(it.Node);
				}
			}

			if (last != null && last.NestedList != null)
			{
				this.MoveFollowingItems(last.NestedList);
			}
		}

		/// <summary>
		/// Moves the selected items of the list one level up, after the item that contains the list.
		/// </summary>
		/// <param name="list">The list to process.</param>
		private void OutdentItems(ListContainer list)
		{
			if (list == null)
				return;

			XmlNode nParentItem = list.Node.ParentNode;
			if (IsItem(nParentItem))
			{
				ListItem first = this.FindFirstSelected(list);

				if (first != null && first.PreviousItem != null)
				{
					ListContainer nested = this.FindLastSelectedList(first.PreviousItem.NestedList);
					if (nested != null)
					{
						this.OutdentItems(nested);
					}
				}

				XmlNode nInsertAfter = nParentItem;
				// Selected items are inserted after the parent li in their original order; each
				// insertion becomes the anchor for the next one.
				for (ListItem it = first; it != null && it.IsSelected; it = it.NextItem)
				{
					nParentItem.ParentNode.InsertAfter(it.Node, nInsertAfter);
					nInsertAfter = it.Node;
				}

				// This runs after the selected items have moved out, so LastItem and the
				// IsSelected flags still describe the old order.
				this.MoveFollowingItems(list);

				// The list is dropped when it was emptied, which happens only if every item was
				// selected.
				if (!list.Node.HasChildNodes)
				{
					list.Node.ParentNode.RemoveChild(list.Node);
				}
			}
		}
		#endregion Indent/outdent

		#region Internal functions to determine UI state
		private bool InternalCanApplyList()
		{
			bool oReturn = true;

			if (this._root != null)
			{
				// Inside a list, a list can be applied to either a run of paragraphs within one
				// item or whole items of a single list.
				oReturn = this.HasParagraphRange() || this.HasOnePlainList();
			}

			return oReturn;
		}

		private bool InternalCanIndent()
		{
			bool oReturn = true;

			if (this._root != null)
			{
				oReturn = this.HasOnePlainList();
			}

			return oReturn;
		}

		/// <summary>
		/// Determines if numbering is activated for all selected nodes.
		/// </summary>
		/// <returns>True in case of all selected nodes are actually numbering; false otherwise.</returns>
		private bool InternalIsOrderedList()
		{
			bool oReturn = this.CanApplyList && this._textRange != null && this._textRange.IsTagApplied(NUMBERING_LIST_NAME);

			if (oReturn)
			{
				oReturn = this.HasOnePlainList() && string.Compare(this._start.ListItemNode.ParentNode.Name, NUMBERING_LIST_NAME, true) == 0;
			}

			return oReturn;
		}

		/// <summary>
		/// Determines if bulleting is activated for all selected nodes.
		/// </summary>
		/// <returns>True in case of all selected nodes are actually bulleting; false otherwise.</returns>
		private bool InternalIsUnorderedList()
		{
			bool oReturn = this.CanApplyList && this._textRange != null && this._textRange.IsTagApplied(BULLETING_LIST_NAME);

			if (oReturn)
			{
				oReturn = this.HasOnePlainList() && string.Compare(this._start.ListItemNode.ParentNode.Name, BULLETING_LIST_NAME, true) == 0;
			}

			return oReturn;
		}

		/// <summary>
		/// Checks if the selection is a run of sibling paragraphs inside a single list item.
		/// </summary>
		private bool HasParagraphRange()
		{
			bool oReturn = this._start.ListItemNode != null
				&& this._start.ListItemNode == this._end.ListItemNode
				&& this._start.ParagraphNode != null
				&& this._end.ParagraphNode != null
				&& this._start.ParagraphNode.ParentNode == this._end.ParagraphNode.ParentNode;

			if (oReturn)
			{
				for (XmlNode nCurrent = this._start.ParagraphNode; nCurrent != null && nCurrent != this._end.ParagraphNode; nCurrent = nCurrent.NextSibling)
				{
					if (!this._editor.IsParagraphElement(nCurrent.Name))
					{
						oReturn = false;
						break;
					}
				}
			}

			return oReturn;
		}

		/// <summary>
		/// Checks if the selection covers whole list items.
		/// </summary>
		/// <returns>True in case the selected items can be handled as list items; false otherwise.</returns>
		private bool HasOnePlainList()
		{
			if (this._start == null || this._end == null)
			{
				return false;
			}

			XmlNode nStart = this._start.ListItemNode;
			XmlNode nEnd = this._end.ListItemNode;

			bool oReturn = nStart != null && nEnd != null;

			if (oReturn && nStart.ParentNode == nEnd.ParentNode)
			{
				oReturn = true;
			}
			else if (oReturn && nEnd.NextSibling == null && XhtmlDomHelpers.IsAncestor(nStart, nEnd))
			{
				XmlNode nCurrent = nEnd.ParentNode;
				for (; nCurrent != null && (nCurrent.NextSibling == null && XhtmlDomHelpers.IsAncestor(nStart, nCurrent)); nCurrent = nCurrent.ParentNode)
					;

				oReturn = nCurrent == nStart;
			}

			if (oReturn)
			{
				bool startsItem = this.InSameBlock(this._start.ParagraphNode, this._start.ListItemNode);
				bool sameItem = this._start.ListItemNode == this._end.ListItemNode && this.InSameBlock(this._end.ParagraphNode, this._end.ListItemNode);

				// The selection must begin at the first content of the start item and end at the
				// last content of the end item.
				oReturn = startsItem && (sameItem || this.IsInlineToBlockTo(this._end.ParagraphNode, this._end.ListItemNode));
			}

			return oReturn;
		}
		#endregion Internal functions to determine UI state

		#region 'Set' functions
		internal void ApplyListTag(string listName, bool isApply)
		{
			C1TextRange range = this._editor.GetSelectionRanges();
			if (range.Count == 0)
			{
				return;
			}

			this._editor.BeginTransaction(isApply ? StringResources.UndoApplyOrderedList : StringResources.UndoRemoveOrderedList);

			try
			{
				// The list tag is removed before the selection is wrapped again; on apply, the ol
				// and ul removals give a fresh wrap and not a nested one.
				range.Remove(listName, new TextRangeStyler.ListToggleBehaviour(isApply));

				if (isApply)
				{
					if (listName == NUMBERING_LIST_NAME)
					{
						range.Remove(BULLETING_LIST_NAME, new TextRangeStyler.ListToggleBehaviour(isApply));
					}
					else if (listName == BULLETING_LIST_NAME)
					{
						range.Remove(NUMBERING_LIST_NAME, new TextRangeStyler.ListToggleBehaviour(isApply));
					}

					range.Apply(listName, null, (IApplyStyleBehaviour)null);

					// Merging with neighbouring lists is done only for a single range, whose node
					// leads to the new list.
					if (range.Count == 1)
					{
						XmlNode nCurr = range.Node;
						for (; nCurr != null && !IsList(nCurr); nCurr = nCurr.ParentNode)
							;

						if (IsList(nCurr))
						{
							this.MergeSiblingList(nCurr);
						}
					}
				}

				this._editor.CommitTransaction();
			}
			catch
			{
				this._editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Applies a list numbering/bulleting to a node.
		/// </summary>
		/// <param name="isApply">Indicate if it is sematically apply or remove.</param>
		/// <param name="isOrdered">Indicate if it is numbering (or bulleting).</param>
		/// <param name="className">The special class sign to be applied; null otherwise.</param>
		private void ExecuteListDirective(bool isApply, bool isOrdered, string className)
		{
			this._editor.BeginTransaction(isApply ? StringResources.UndoApplyOrderedList : StringResources.UndoRemoveOrderedList);

			try
			{
				if (isApply)
				{
					if (this.HasOnePlainList())
					{
						// A class is set in place only when the list already has the wanted type
						// and a class is given; every other case rebuilds the items in a new list.
						if (string.Compare(this._start.ListItemNode.ParentNode.Name, isOrdered ? NUMBERING_LIST_NAME : BULLETING_LIST_NAME, true) == 0
								&& !string.IsNullOrEmpty(className))
						{
							this.ApplyItemClass(className);
						}
						else
						{
							this.ConvertList(isOrdered, className);
						}
					}
					else
					{
						this.CreateListFromParagraphs(isOrdered, className);
					}
				}
				else
				{
					this.RemoveFromList();
				}

				this._editor.CommitTransaction();
			}
			catch
			{
				this._editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Creates a new list from the selected paragraphs.
		/// </summary>
		/// <param name="ordered">Indicate if a list should be numbered(or bulleted).</param>
		/// <param name="className">The special class sign to be applied; null otherwise.</param>
		private void CreateListFromParagraphs(bool ordered, string className)
		{
			XmlNode insertAfter = this._start.ParagraphNode.PreviousSibling;
			XmlDocument doc = this._start.ParagraphNode.OwnerDocument;
			XmlNode nList = doc.CreateElement(ordered ? NUMBERING_LIST_NAME : BULLETING_LIST_NAME, doc.DocumentElement.NamespaceURI);

			this._start.ParagraphNode.ParentNode.InsertAfter(nList, insertAfter);

			List<XmlNode> listToRemove = new List<XmlNode>();
			XmlNode current = this._start.ParagraphNode;
			XmlNode next;
			for (; current != null; current = next)
			{
				next = current.NextSibling;

				XmlNode newItem = null;
				// Plain paragraphs are unwrapped into the li; paragraphs with class or style, and
				// other blocks, stay whole inside a new li, so that formatting is kept.
				if (this._editor.IsParagraphElement(current.Name) && current.Attributes.GetNamedItem("class") == null && current.Attributes.GetNamedItem("style") == null)
				{
					// Assumes the paragraph has child content.
					newItem = XhtmlDomHelpers.WrapSiblingRange(current.FirstChild, current.LastChild, "li");
					// The emptied paragraphs are removed after the loop, because removing them
					// inside it would not change next but would leave nodes behind.
					listToRemove.Add(current);
				}
				else
				{
					newItem = XhtmlDomHelpers.WrapInElement(current, "li");
				}

				// set the class name for special bullets/numbers...
				if (!string.IsNullOrEmpty(className))
				{
					XhtmlDomHelpers.SetAttributeValue(newItem, "class", className);
				}

				nList.AppendChild(newItem);

				if (current == this._end.ParagraphNode)
					break;
			}

			foreach (XmlNode n in listToRemove)
			{
				n.ParentNode.RemoveChild(n);
			}

			this.MergeSiblingList(nList);
		}

		/// <summary>
		/// Moves the selected items to a new list of the given kind.
		/// </summary>
		/// <param name="isOrdered">Indicate if the new list should be an ordered or an unordered list.</param>
		/// <param name="className">The special class sign to be applied; null otherwise.</param>
		private void ConvertList(bool isOrdered, string className)
		{
			XmlNode current = this._start.ListItemNode;
			XmlNode nTopParent = current.ParentNode;

			XmlNode nFirstBefore = this._start.ListItemNode.PreviousSibling;
			XmlNode nLastAfter = this._end.ListItemNode.NextSibling;

			// With no item before the selection, the new list goes ahead of the old one; otherwise
			// it goes after, once the tail has been split off into its own list.
			XmlNode nInsertAfter = nFirstBefore == null ? nTopParent.PreviousSibling : nTopParent;
			if (nFirstBefore != null && nLastAfter != null)
			{
				// A split is needed only when the selection sits in the middle; at either end the
				// old list just loses items.
				this.SplitListInTwoLists(nTopParent, nLastAfter);
			}

			XmlDocument oDoc = nTopParent.OwnerDocument;
			XmlNode newParent = oDoc.CreateElement(isOrdered ? NUMBERING_LIST_NAME : BULLETING_LIST_NAME, oDoc.DocumentElement.NamespaceURI);

			if (nInsertAfter != null)
			{
				nInsertAfter.ParentNode.InsertAfter(newParent, nInsertAfter);
			}
			else
			{
				nTopParent.ParentNode.InsertBefore(newParent, nTopParent);
			}

			// When the selection spans different lists, only the start item is moved.
			bool liContent = this._start.ListItemNode.ParentNode != this._end.ListItemNode.ParentNode;
			while (current != null)
			{
				XmlNode previous = current;
				current = current.NextSibling;

				previous.Attributes.RemoveNamedItem("class");

				if (!string.IsNullOrEmpty(className))
				{
					XhtmlDomHelpers.SetAttributeValue(previous, "class", className);
				}

				newParent.AppendChild(previous);

				if (liContent || previous == this._end.ListItemNode)
					break;
			}

			if (!nTopParent.HasChildNodes)
			{
				nTopParent.ParentNode.RemoveChild(nTopParent);
			}

			this.MergeSiblingList(newParent);
		}

		/// <summary>
		/// Sets the class of the selected items.
		/// </summary>
		/// <param name="className">The special class sign to be applied.</param>
		private void ApplyItemClass(string className)
		{
			XmlNode node = this._start.ListItemNode;
			bool bNotSameParent = this._start.ListItemNode.ParentNode != this._end.ListItemNode.ParentNode;

			for (; node != null; node = node.NextSibling)
			{
				XhtmlDomHelpers.SetAttributeValue(node, "class", className);

				if (bNotSameParent || node == this._end.ListItemNode)
					break;
			}
		}

		/// <summary>
		/// Moves the content of the selected items out of the list.
		/// </summary>
		private void RemoveFromList()
		{
			XmlNode nCurrLI = this._start.ListItemNode;
			XmlNode nTopParent = nCurrLI.ParentNode;

			XmlNode nFirstBefore = this._start.ListItemNode.PreviousSibling;
			XmlNode nLastAfter = this._end.ListItemNode.NextSibling;

			XmlNode nInsertAfter = nFirstBefore == null ? nTopParent.PreviousSibling : nTopParent;
			XmlDocument oDoc = nTopParent.OwnerDocument;

			bool liContent = this._start.ListItemNode.ParentNode != this._end.ListItemNode.ParentNode;

			if (nFirstBefore != null && nLastAfter != null)
			{
				this.SplitListInTwoLists(nTopParent, nLastAfter);
			}

			// Ensure erase the li xml node from a list.
			List<XmlNode> xList = new List<XmlNode>();
			while (nCurrLI != null)
			{
				// Runs of inline content become a new p, and block children move as they are, each
				// after the one before, so document order is kept.
				while (nCurrLI.HasChildNodes)
				{
					XmlNode nMoveNode = null;
					XmlNode nPartition = nCurrLI.FirstChild;

					if (this.IsTextBlockChildElement(nPartition))
					{
						nMoveNode = oDoc.CreateElement("p", oDoc.DocumentElement.NamespaceURI);
						while (nPartition != null && this.IsTextBlockChildElement(nPartition))
						{
							XmlNode nNext = nPartition;
							nPartition = nPartition.NextSibling;

							nMoveNode.AppendChild(nNext);
						}
					}
					else
					{
						nMoveNode = nPartition;
					}

					if (nInsertAfter != null)
					{
						nInsertAfter.ParentNode.InsertAfter(nMoveNode, nInsertAfter);
					}
					else
					{
						// With no anchor node, content goes just before the old list; the anchor
						// then becomes the node just inserted.
						nTopParent.ParentNode.InsertBefore(nMoveNode, nTopParent);
					}

					nInsertAfter = nMoveNode;
				}

				xList.Add(nCurrLI);

				if (liContent || nCurrLI == this._end.ListItemNode)
				{
					break;
				}

				nCurrLI = nCurrLI.NextSibling;
			}

			// The emptied li nodes are removed after the walk, so that NextSibling stays valid
			// while walking.
			foreach (XmlNode ni in xList)
			{
				ni.ParentNode.RemoveChild(ni);
			}
			
			if (!nTopParent.HasChildNodes)
			{
				nTopParent.ParentNode.RemoveChild(nTopParent);
			}
		}

		/// <summary>
		/// Splits a numbered/bulleted list node in two nodes (a,b)
		/// and moves the given node and all its following siblings to list b.
		/// </summary>
		/// <param name="nOriginal">The list to split.</param>
		/// <param name="nLastAfter">The first node moved to the new list.</param>
		/// <remarks>
		/// The "a" list is nOriginal node.
		/// </remarks>
		private void SplitListInTwoLists(XmlNode nOriginal, XmlNode nLastAfter)
		{
			XmlDocument doc = nOriginal.OwnerDocument;
			// The new list has the same tag and is placed directly after the original, so
			// numbering restarts for the tail.
			XmlNode nNewList = doc.CreateElement(nOriginal.Name, doc.DocumentElement.NamespaceURI);
			nOriginal.ParentNode.InsertAfter(nNewList, nOriginal);

			XmlNode nPrevious = nLastAfter;
			while (nPrevious != null)
			{
				XmlNode nCurrent = nPrevious;
				nPrevious = nPrevious.NextSibling;

				nNewList.AppendChild(nCurrent);
			}
		}

		/// <summary>
		/// Merges the list with its previous and next siblings of the same kind.
		/// </summary>
		/// <param name="nStartList">The list to merge.</param>
		private void MergeSiblingList(XmlNode nStartList)
		{
			XmlNode nMergedList = nStartList;
			XmlNode nPreviousList = nMergedList.PreviousSibling;
			// Tag names are compared without regard to case; a ul next to an ol is never merged.
			if (nPreviousList != null && string.Compare(nMergedList.Name, nPreviousList.Name, true) == 0)
			{
				for (; nMergedList.HasChildNodes; )
				{
					nPreviousList.AppendChild(nMergedList.FirstChild);
				}

				nMergedList.ParentNode.RemoveChild(nMergedList);
				// After a merge with the previous list, the next sibling is checked against the
				// merged list.
				nMergedList = nPreviousList;
			}

			XmlNode nNextList = nMergedList.NextSibling;
			if (nNextList != null && string.Compare(nMergedList.Name, nNextList.Name, true) == 0)
			{
				for (; nNextList.HasChildNodes; )
				{
					nMergedList.AppendChild(nNextList.FirstChild);
				}

				nNextList.ParentNode.RemoveChild(nNextList);
			}
		}

		private bool IsTextBlockChildElement(XmlNode node)
		{
			return node != null && (XhtmlDomHelpers.IsTextNode(node) || this._editor.IsInlineElement(node.Name) || XhtmlDomHelpers.IsInlineObjectName(node.Name));
		}

		private bool InSameBlock(XmlNode currentNode, XmlNode oTest)
		{
			bool bReturn = currentNode == null;

			if (!bReturn)
			{
				XmlNode nCurrent = currentNode;
				// Climbs while each node is the first child of its parent, and a leading colgroup
				// does not count; the node is at the start if this reaches the item's first child.
				// A null node counts as the start.
				for (; nCurrent != null && ((nCurrent.PreviousSibling == null || string.Compare(nCurrent.PreviousSibling.Name, "colgroup", true) == 0) && nCurrent != oTest.FirstChild); nCurrent = nCurrent.ParentNode)
					;

				bReturn = nCurrent == oTest.FirstChild;
			}

			return bReturn;
		}

		private bool IsInlineToBlockTo(XmlNode currentNode, XmlNode oTest)
		{
			XmlNode nCurrentNode = oTest.LastChild;

			if (currentNode != null)
			{
				XmlNode nCurrent = currentNode;
				// A mirror of InSameBlock for the end: the climb needs a last child at every step.
				// With no paragraph, the item's last child must be missing or inline.
				for (; nCurrent != null && (nCurrent.NextSibling == null && nCurrent != nCurrentNode); nCurrent = nCurrent.ParentNode)
					;

				return nCurrent == nCurrentNode;
			}
			else
			{
				return nCurrentNode == null || IsTextBlockChildElement(nCurrentNode);
			}
		}
		#endregion 'Set' functions

		#region List structure
		/// <summary>
		/// A list element and its items.
		/// </summary>
		private class ListContainer
		{
			private XmlNode cNode;
			private ListItem faHead;
			private ListItem faTail;
			private ListItem father;

			public ListContainer(XmlNode thisNode, ListItem father)
			{
				this.cNode = thisNode;
				this.father = father;

				this.faHead = null;
				this.faTail = null;

				this.Load();
			}

			public XmlNode Node
			{
				get 
				{
					return this.cNode;
				}
			}

			public ListItem FirstItem
			{
				get
				{
					return this.faHead;
				}
			}

			public ListItem LastItem
			{
				get
				{
					return this.faTail;
				}
			}

			public ListItem ParentItem
			{
				get
				{
					return this.father;
				}
			}

			/// <summary>
			/// Tests if this list or one of its nested lists has selected items.
			/// </summary>
			public bool ContainsListItem
			{
				get
				{
					for (ListItem it = this.faHead; it != null; it = it.NextItem)
					{
						if (it.IsSelected)
						{
							return true;
						}

						if (it.NestedList != null && it.NestedList.ContainsListItem)
						{
							return true;
						}
					}

					return false;
				}
			}

			/// <summary>
			/// Every child node becomes an item, including text and whitespace nodes, and the items
			/// are linked in order through the ListItem constructor.
			/// </summary>
			private void Load()
			{
				XmlNode n = this.cNode.FirstChild;
				ListItem v = null;
				while (n != null)
				{
					ListItem f = new ListItem(n, v);
					if (this.faHead == null)
					{
						this.faHead = f;
					}

					n = n.NextSibling;
					v = f;
				}
				this.faTail = v;
			}
		}

		/// <summary>
		/// An item of a list.
		/// </summary>
		private class ListItem
		{
			private XmlNode cNode;
			private bool bIsSelected;
			private ListItem nNext;
			private ListItem nPrevious;
			private ListContainer lList;

			public ListItem(XmlNode thisNode, ListItem previous)
			{
				this.cNode = thisNode;
				this.nPrevious = previous;
				if (this.nPrevious != null)
				{
					this.nPrevious.nNext = this;
				}

				Load();
			}

			public XmlNode Node
			{
				get 
				{
					return this.cNode;
				}
			}

			public bool IsSelected
			{
				get
				{
					return this.bIsSelected;
				}
				set
				{
					this.bIsSelected = value;
				}
			}

			public ListItem NextItem
			{
				get
				{
					return this.nNext;
				}
			}

			public ListItem PreviousItem
			{
				get
				{
					return this.nPrevious;
				}
			}

			public ListContainer NestedList
			{
				get
				{
					return this.lList;
				}
			}

			/// <summary>
			/// Only the first child list counts as the nested list; any later ones are ignored.
			/// </summary>
			private void Load()
			{
				foreach (XmlNode nTest in cNode.ChildNodes)
				{
					if (IsList(nTest))
					{
						this.lList = new ListContainer(nTest, this);

						return;
					}
				}
			}
		}

		/// <summary>
		/// Locates the paragraph and the list item that contain a node.
		/// </summary>
		private class ParagraphLocator
		{
			private XmlNode cNode;												// the node itself
			private XmlNode paParent;											// the outermost paragraph below the list item
			private XmlNode liItem;												// the list item (li)
			
			public ParagraphLocator(XmlNode thisNode, NormeRel editor)
			{
				this.cNode = thisNode;
				// Keeps the outermost paragraph below the nearest li, since the last one assigned
				// is the highest; the walk stops at the first li found.
				for (; thisNode != null; thisNode = thisNode.ParentNode)
				{
					if (editor.IsParagraphElement(thisNode.Name))
						paParent = thisNode;

					if (IsItem(thisNode))
					{
						this.liItem = thisNode;
						return;
					}
				}
			}

			public XmlNode TargetNode
			{
				get 
				{
					return this.cNode;
				}
			}

			/// <summary>
			/// Gets the paragraph node that contains the node.
			/// </summary>
			public XmlNode ParagraphNode
			{
				get
				{
					return this.paParent;
				}
			}

			/// <summary>
			/// Gets the first list item (li) that contains the node.
			/// </summary>
			public XmlNode ListItemNode
			{
				get
				{
					return this.liItem;
				}
			}
		}
		#endregion List structure
	}
}
