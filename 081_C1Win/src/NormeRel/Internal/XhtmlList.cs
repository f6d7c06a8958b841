/*
 * Works out which list commands (make ordered or unordered list, indent, outdent, remove list or
 * list style) apply to a one-range selection in the NormeRel editor, and carries them out by
 * editing the XmlNode tree directly. The constructor builds a Pointer for each end of the
 * selection, which finds the paragraph and li around it. It then finds the ol/ul holding both
 * ends, mirrors that list as a ListInfo/ListItemInfo tree, and marks the items between the two
 * ends as Selected. The tree and the lazily cached flags describe the document as it was at
 * construction. Each editing entry point runs inside an editor transaction that commits on success
 * and rolls back on any exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class XhtmlList
    {
		/// <summary>
		/// Mirror of one ol/ul node. Its children are parsed at construction into a doubly linked
		/// chain of ListItemInfo. Parent is the item that contains this list, or null for the top
		/// list built by XhtmlList.Parse.
		/// </summary>
		class ListInfo
		{
			XmlNode _node;
			ListItemInfo _firstChild;
			ListItemInfo _lastChild;
			ListItemInfo _parent;

			public ListInfo(XmlNode node, ListItemInfo parent)
			{
				_node = node;
				_parent = parent;
				_firstChild = null;
				_lastChild = null;

				Parse();
			}

			public XmlNode Node
			{
				get { return _node; }
			}

			public ListItemInfo FirstChild
			{
				get { return _firstChild; }
			}

			public ListItemInfo LastChild
			{
				get { return _lastChild; }
			}

			public ListItemInfo Parent
			{
				get { return _parent; }
			}

			/// <summary>
			/// Searches depth first through nested lists, so a selected item at any depth below
			/// this list makes the result true.
			/// </summary>
			public bool HasSelectedChildren
			{
				get
				{
					for (ListItemInfo childInfo = _firstChild; 
						childInfo != null; 
						childInfo = childInfo.NextSibling)
					{

						if (childInfo.Selected)
							return true;

						if ((childInfo.NestedList != null)
							&& (childInfo.NestedList.HasSelectedChildren)
							)
						{
							return true;
						}
					}

					return false;
				}
			}

			/// <summary>
			/// Every child node of the list becomes a ListItemInfo, not only li elements. The
			/// ListItemInfo constructor links each new item to the previous one. For a list with no
			/// children, both ends stay null.
			/// </summary>
			void Parse()
			{
				XmlNode childNode = _node.FirstChild;
				ListItemInfo prevSibling = null;
				
				while (childNode != null)
				{
					ListItemInfo nextSibling = new ListItemInfo(childNode, prevSibling);

					if (_firstChild == null)
						_firstChild = nextSibling;

					childNode = childNode.NextSibling;
					prevSibling = nextSibling;
				}

				_lastChild = prevSibling;
			}
		}

		/// <summary>
		/// One child node of a list, with its sibling links and at most one nested list. Selected
		/// is set afterwards by XhtmlList.Parse.
		/// </summary>
		class ListItemInfo
		{
			XmlNode _node;
			bool _selected;
			ListItemInfo _nextSibling;
			ListItemInfo _prevSibling;
			ListInfo _nestedList;

			/// <summary>
			/// Setting the previous item's forward link here makes the chain doubly linked as it is
			/// built. Parse then builds the nested subtree, so the whole tree is built eagerly.
			/// </summary>
			public ListItemInfo(XmlNode node, ListItemInfo prevSibling)
			{
				_node = node;
				_prevSibling = prevSibling;
				if (_prevSibling != null)
					_prevSibling._nextSibling = this;

				Parse();
			}

			public XmlNode Node
			{
				get { return _node; }
			}

			public bool Selected
			{
				get { return _selected; }
				set { _selected = value; }
			}

			public ListItemInfo NextSibling
			{
				get { return _nextSibling; }
			}

			public ListItemInfo PrevSibling
			{
				get { return _prevSibling; }
			}

			public ListInfo NestedList
			{
				get { return _nestedList; }
			}

			/// <summary>
			/// Only the first ol/ul directly under the item becomes NestedList; any later lists in
			/// the same item are not mirrored.
			/// </summary>
			void Parse()
			{
				foreach (XmlNode childNode in _node.ChildNodes)
				{
					if (IsList(childNode))
					{
						_nestedList = new ListInfo(childNode, this);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Climbs from a node, itself included, up to the nearest li ancestor. Paragraph is
		/// overwritten at each paragraph element on the way, so it ends as the outermost paragraph
		/// below that li. For text in li &gt; p &gt; span, Paragraph is the p and ListItem is the
		/// li. With no li above, ListItem stays null and Paragraph is the outermost paragraph
		/// ancestor.
		/// </summary>
		class Pointer
		{
			XmlNode _node;
			XmlNode _paragraph;
			XmlNode _listItem;

			public Pointer(XmlNode node, NormeRel editor)
			{
				_node = node;
				while (node != null)
				{
					if (editor.IsParagraphElement(node.Name))
						_paragraph = node;

					if (IsListItem(node))
					{
						_listItem = node;
						break;
					}
					node = node.ParentNode;
				}
			}

			public XmlNode Node
			{
				get { return _node; }
			}

			public XmlNode Paragraph
			{
				get { return _paragraph; }
			}

			public XmlNode ListItem
			{
				get { return _listItem; }
			}
		}

		const string _orderedListTag = "ol";
        const string _unorderedListTag = "ul";

		NormeRel _editor;
        C1TextRange _selection;
		ListInfo _listInfo;
		Pointer _start;
		Pointer _end;

		/// <summary>
		/// Lazy caches: null means not computed yet. Once computed, a value is kept for the life of
		/// this object.
		/// </summary>
		bool? _listEnabled;
		bool? _indentEnabled;
        bool? _isOrderedListApplied;
        bool? _isUnorderedListApplied;


        /// <summary>
        /// Only a selection of exactly one range is parsed. Otherwise _start, _end and _listInfo
        /// stay null, which makes the Get*Enabled methods report true and the list-type checks
        /// report false.
        /// </summary>
        public XhtmlList(NormeRel editor, C1TextRange selection)
        {
			_editor = editor;
			_selection = selection;

			_listInfo = null;

            if (selection.Count == 1)
			{
	            Parse(selection);
			}
        }

		/// <summary>
		/// True only when Parse found one ol/ul that holds the li at each end of the selection.
		/// </summary>
		public bool IsSelectionInsideList
		{
			get { return (_listInfo != null); }
		}

        public bool ListEnabled
        {
            get
            {
                if (_listEnabled == null)
                {
                    _listEnabled = GetListEnabled();
                }

                return (bool)_listEnabled;
            }
        }

        /// <summary>
        /// Shares the _indentEnabled cache with DecreaseIndentEnabled. Inside a list, the start
        /// item must also have a previous sibling, because indenting moves items into the nested
        /// list of that previous item.
        /// </summary>
        public bool IncreaseIndentEnabled
        {
            get
            {
                if (_indentEnabled == null)
                {
                    _indentEnabled = GetIndentEnabled();
                }

				bool enabled = (bool)_indentEnabled;
				if (enabled && (_listInfo != null))
				{
					enabled &= ((_start.ListItem != null) && (_start.ListItem.PreviousSibling != null));
				}

				return enabled;
			}
        }

        /// <summary>
        /// Inside a list, the start item's list must itself sit inside an li. Items of an outermost
        /// list have no outer level to move to.
        /// </summary>
        public bool DecreaseIndentEnabled
        {
            get
            {
                if (_indentEnabled == null)
                {
                    _indentEnabled = GetIndentEnabled();
                }

				bool enabled = (bool)_indentEnabled;
                if (enabled && (_listInfo != null))
                {
					XmlNode listItem = (_start.ListItem != null) ? _start.ListItem.ParentNode : null;
					enabled &= (listItem != null) ? IsListItem(listItem.ParentNode) : false;
                }

                return enabled;
			}
        }

        public bool OrderedList
        {
            get
            {
                if (_isOrderedListApplied == null)
                {
                    _isOrderedListApplied = GetOrderedListApplied();
                }

                return (bool)_isOrderedListApplied;
            }
            // With no list around the selection, setting true goes through the tag-based command
            // on the editor's current ranges. Every other case, including false, goes to the
            // item-based overload, where false removes the list.
            set
            {
                if (ListEnabled)
                {
                    if ((_listInfo == null)
                        && (value == true)
                        )
                    {
                        CallListCommand(_orderedListTag, value);
                    }
                    else
                    {
                        CallListCommand(value, true, null);
                    }
                }
            }
        }

        public bool UnorderedList
        {
            get
            {
                if (_isUnorderedListApplied == null)
                {
                    _isUnorderedListApplied = GetUnorderedListApplied();
                }

                return (bool)_isUnorderedListApplied;
            }
            set
            {
                if (ListEnabled)
                {
                    if ((_listInfo == null)
                        && (value == true)
                        )
                    {
                        CallListCommand(_unorderedListTag, value);
                    }
                    else
                    {
                        CallListCommand(value, false, null);
                    }
                }
            }
        }

		/// <summary>
		/// Strips the class attribute from the start li through the end li. When the two li have
		/// different parents, only the start item is touched. This runs outside any transaction.
		/// </summary>
		public void RemoveListStyle()
		{
			if (ListEnabled)
			{
				XmlNode listItem = _start.ListItem;
				bool isStartInsideEndListItem = (_start.ListItem.ParentNode != _end.ListItem.ParentNode);
				while (listItem != null)
				{
					listItem.Attributes.RemoveNamedItem("class");

					if (isStartInsideEndListItem
						|| (listItem == _end.ListItem)
						)
					{
						break;
					}
					listItem = listItem.NextSibling;
				}
			}
		}

		/// <summary>
		/// Any exception thrown by the recursive pass is swallowed after the rollback, so the
		/// caller cannot tell whether anything changed.
		/// </summary>
		public void IncreaseSelectedItemsLevel()
		{
			if (!IsSelectionInsideList)
				return;

			_editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
            try
            {
				IncreaseSelectedItemsLevel(_listInfo);
				_editor.CommitTransaction();
            }
            catch
            {
                _editor.RollbackTransaction();
            }
		}

		public void DecreaseSelectedItemsLevel()
		{
			if (!IsSelectionInsideList)
				return;

			_editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
			try
			{
				DecreaseSelectedItemsLevel(_listInfo);
				_editor.CommitTransaction();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// When the ends are in different li, the common ancestor may be one of the two items
		/// itself (the end nested in the start), so it is moved up to that item's list. After
		/// flattening in document order, Selected is true from the start item through the end item.
		/// For example, with items A, B(B1, B2), C and a selection from B to B2, only B, B1 and B2
		/// are selected.
		/// </summary>
		void Parse(C1TextRange selection)
		{
			_start = new Pointer(selection.Start.Node, _editor);
			_end = new Pointer(selection.End.Node, _editor);

			XmlNode listNode = null;
			if ((_start.ListItem != null)
				&& (_end.ListItem != null)
				)
			{
				if (_start.ListItem == _end.ListItem)
				{
					listNode = _start.ListItem.ParentNode;
				}
				else
				{
					listNode = XmlNodeHelper.GetCommonParent(_start.ListItem, _end.ListItem);
					if ((listNode == _start.ListItem)
						|| (listNode == _end.ListItem)
						)
					{
						listNode = listNode.ParentNode;
					}
				}
			}

			if (IsList(listNode))
			{
				_listInfo = new ListInfo(listNode, null);

				List<ListItemInfo> items = new List<ListItemInfo>();
				BuildListItems(_listInfo, items);

				bool isFound = false;
				foreach (ListItemInfo itemInfo in items)
				{
					isFound |= (itemInfo.Node == _start.ListItem);
					itemInfo.Selected = isFound;

					if (itemInfo.Node == _end.ListItem)
						break;
				}
			}
		}

		/// <summary>
		/// Matches ol or ul, ignoring case. A null node yields false.
		/// </summary>
		static bool IsList(XmlNode node)
		{
			return ((node != null) 
				&& ((String.Compare(node.Name, _orderedListTag, true) == 0)
					|| (String.Compare(node.Name, _unorderedListTag, true) == 0)
				)
			);
		}

		static bool IsListItem(XmlNode node)
		{
			return ((node != null)
				&& (String.Compare(node.Name, "li", true) == 0)
			);
		}

		/// <summary>
		/// Returns the nearest li at or above the node, or null.
		/// </summary>
		XmlNode GetParentListItem(XmlNode node)
		{
			XmlNode parent = node;
			while ((parent != null) && (!IsListItem(parent)))
				parent = parent.ParentNode;

			return parent;
		}

		/// <summary>
		/// Looks only at the direct items of the list, not at nested ones.
		/// </summary>
		ListItemInfo GetFirstSelected(ListInfo list)
		{
			for (ListItemInfo childInfo = list.FirstChild; 
				childInfo != null; 
				childInfo = childInfo.NextSibling)
			{
				if (childInfo.Selected)
				{
					return childInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// Pre-order walk: each item is added before the items of its nested list, which gives
		/// document order for the Selected marking in Parse.
		/// </summary>
		void BuildListItems(ListInfo list, List<ListItemInfo> items)
		{
			for (ListItemInfo itemInfo = list.FirstChild; itemInfo != null; itemInfo = itemInfo.NextSibling)
			{
				items.Add(itemInfo);
				if (itemInfo.NestedList != null)
				{
					BuildListItems(itemInfo.NestedList, items);
				}
			}
		}

		/// <summary>
		/// Reuses the item's nested list only when it is the item's last child, so that appended
		/// items follow all of the item's content. Otherwise a new list with the tag name of the
		/// top parsed list is created and appended to the item.
		/// </summary>
		XmlNode GetListForAdding(ListItemInfo item)
		{
			XmlNode list = null;
            if ((item.NestedList != null)
                && (item.Node.LastChild == item.NestedList.Node)
                )
			{
                list = item.NestedList.Node;
			}
			else
			{
				XmlDocument doc = _listInfo.Node.OwnerDocument;
				list = doc.CreateElement(_listInfo.Node.Name, doc.DocumentElement.NamespaceURI);
				item.Node.AppendChild(list);
			}

  			return list;
		}

        /// <summary>
        /// From the given list, follows the nested list of each last item down until it reaches a
        /// list whose last item is selected, or a last item with no nested list. Returns null for a
        /// null list or one with no selected item at any depth.
        /// </summary>
        ListInfo GetListEndingWithSelectedItem(ListInfo list)
        {
            ListInfo endList = null;
            if (list != null && list.HasSelectedChildren)
            {
                endList = list;
                while (endList != null)
                {
                    if (endList.LastChild.Selected)
                        break;

                    if (endList.LastChild.NestedList == null)
                        break;

                    endList = endList.LastChild.NestedList;
                }
            }

            return endList;
        }

		/// <summary>
		/// After a selected item has moved one level deeper, its unselected nested children are
		/// appended to the item's new parent list. This keeps them at their old depth, after the
		/// item. The pass repeats for the last selected child, and the item's nested list is
		/// removed once it is empty.
		/// </summary>
		void KeepNonselectedChildItemsLevelDuringIncreasing(ListItemInfo item)
		{
			XmlNode parentList = item.Node.ParentNode;
			ListItemInfo itemInfo = item.NestedList.FirstChild;
			ListItemInfo lastSelected = null;

			while (itemInfo != null)
			{
				if (itemInfo.Selected)
				{
					lastSelected = itemInfo;
				}
				if (!itemInfo.Selected)
				{
					parentList.AppendChild(itemInfo.Node);
				}

				itemInfo = itemInfo.NextSibling;
			}

			if (lastSelected != null && lastSelected.NestedList != null)
			{
				KeepNonselectedChildItemsLevelDuringIncreasing(lastSelected);
			}

			ListInfo firstList = item.NestedList;
			if (!firstList.Node.HasChildNodes)
			{
				firstList.Node.ParentNode.RemoveChild(firstList.Node);
			}
		}

		/// <summary>
		/// The selected run may start inside the trailing nested lists of the previous sibling, so
		/// those deeper items are indented first. The run of selected items beginning at
		/// firstSelected is then appended under the previous sibling. For example, with A, B, C and
		/// B and C selected, the result is A(B, C). Nothing moves when the first selected item has
		/// no previous sibling.
		/// </summary>
		void IncreaseSelectedItemsLevel(ListInfo list)
		{
			if (list == null)
				return;

			ListItemInfo firstSelected = GetFirstSelected(list);
			if ((firstSelected != null) && (firstSelected.PrevSibling != null))
			{
				ListItemInfo parentItem = firstSelected.PrevSibling;
				XmlNode traget = GetListForAdding(parentItem);

                ListInfo endList = GetListEndingWithSelectedItem(parentItem.NestedList);
                if (endList != null)
                {
                    IncreaseSelectedItemsLevel(endList);
                }

				ListItemInfo itemInfo = firstSelected;
				ListItemInfo lastSelected = null;
				while (itemInfo != null && itemInfo.Selected)
				{
					traget.AppendChild(itemInfo.Node);
					lastSelected = itemInfo;

					itemInfo = itemInfo.NextSibling;
				}

				if (lastSelected != null && lastSelected.NestedList != null)
				{
					KeepNonselectedChildItemsLevelDuringIncreasing(lastSelected);
				}
			}
		}

        /// <summary>
        /// Finds the last selected direct item. The unselected items after it are moved under it,
        /// into its trailing nested list or a new one, so they still follow it once it has been
        /// outdented. The pass then descends into that item's nested list.
        /// </summary>
        void KeepNonselectedChildItemsLevelDuringDecreasing(ListInfo list)
        {
			if (list == null)
				return;

			ListItemInfo itemInfo = list.LastChild;
			while (itemInfo != null)
			{
				if (itemInfo.Selected)
					break;

				itemInfo = itemInfo.PrevSibling;
			}
 
			if ((itemInfo != null) && (itemInfo.NextSibling != null))
			{
				XmlNode parentList = GetListForAdding(itemInfo);

				ListItemInfo childInfo = itemInfo.NextSibling;
				while (childInfo != null)
				{
					parentList.AppendChild(childInfo.Node);
					childInfo = childInfo.NextSibling;
				}
			}

			if ((itemInfo != null) && (itemInfo.NestedList != null))
			{
				KeepNonselectedChildItemsLevelDuringDecreasing(itemInfo.NestedList);
			}
        }

        /// <summary>
        /// Works only on a list nested in an li. Selected items are inserted, in order, right after
        /// that li in its own list, with refNode advancing so their order is kept. For example,
        /// P(X, Y, Z) with Y selected becomes P(X), Y(Z). An emptied list is removed.
        /// </summary>
        void DecreaseSelectedItemsLevel(ListInfo list)
		{
			if (list == null)
				return;
 
			XmlNode parentNode = list.Node.ParentNode;
			if (IsListItem(parentNode))
			{
				ListItemInfo firstSelected = GetFirstSelected(list);

				if ((firstSelected != null) && (firstSelected.PrevSibling != null))
				{
					ListInfo endList = GetListEndingWithSelectedItem(firstSelected.PrevSibling.NestedList);
					if (endList != null)
					{
						DecreaseSelectedItemsLevel(endList);
					}
				}

				XmlNode refNode = parentNode;
				ListItemInfo itemInfo = firstSelected;
				while (itemInfo != null && itemInfo.Selected)
				{
					parentNode.ParentNode.InsertAfter(itemInfo.Node, refNode);
					refNode = itemInfo.Node;

					itemInfo = itemInfo.NextSibling;
				}

				KeepNonselectedChildItemsLevelDuringDecreasing(list);

				if (!list.Node.HasChildNodes)
				{
					list.Node.ParentNode.RemoveChild(list.Node);
				}
			}
		}

		/// <summary>
		/// Outside any list, lists can always be applied. Inside a list, the selection must be
		/// either paragraphs of one item at one level, or whole items at one level.
		/// </summary>
		bool GetListEnabled()
		{
			bool isEnabled = true;
			if (_listInfo != null)
			{
				isEnabled = (AreOnlyParagraphsWithEqualLevelSelected() || AreOnlyListItemsWithEqualLevelSelected());
			}

			return isEnabled;
		}

		bool GetIndentEnabled()
		{
			bool isEnabled = true;
			if (_listInfo != null)
			{
				isEnabled = AreOnlyListItemsWithEqualLevelSelected();
			}

			return isEnabled;
		}

        /// <summary>
        /// Also requires the editor to report the tag as applied and the start item's own list to
        /// be an ol, ignoring case.
        /// </summary>
        bool GetOrderedListApplied()
        {
			bool isOrderedListApplied = (ListEnabled && (_selection != null) && _selection.IsTagApplied(_orderedListTag));
			if (isOrderedListApplied)
			{
				isOrderedListApplied = (AreOnlyListItemsWithEqualLevelSelected()
					&& (String.Compare(_start.ListItem.ParentNode.Name, _orderedListTag, true) == 0));
			}
            return isOrderedListApplied;
        }

        bool GetUnorderedListApplied()
		{
			bool isUnorderedListApplied = (ListEnabled && (_selection != null) && _selection.IsTagApplied(_unorderedListTag));
			if (isUnorderedListApplied)
			{
				isUnorderedListApplied = (AreOnlyListItemsWithEqualLevelSelected()
					&& (String.Compare(_start.ListItem.ParentNode.Name, _unorderedListTag, true) == 0));
			}
			return isUnorderedListApplied;
        }

		/// <summary>
		/// True when both ends are in the same li and their paragraphs share a parent. It stays
		/// true only if every sibling from the start paragraph up to the end paragraph, text nodes
		/// included, is a paragraph element.
		/// </summary>
		bool AreOnlyParagraphsWithEqualLevelSelected()
		{
			bool isSelectionInsideOneParagraph = ((_start.ListItem != null) 
				&& (_start.ListItem == _end.ListItem)
				&& (_start.Paragraph != null)
				&& (_end.Paragraph != null)
				&& (_start.Paragraph.ParentNode == _end.Paragraph.ParentNode)
				);
			if (isSelectionInsideOneParagraph)
			{
				XmlNode node = _start.Paragraph;
				while (node != null && node != _end.Paragraph)
				{
					if (!_editor.IsParagraphElement(node.Name))
					{
						isSelectionInsideOneParagraph = false;
						break;
					}

					node = node.NextSibling;
				}
			}

			return isSelectionInsideOneParagraph;
		}

		/// <summary>
		/// Start and end items are at one level when they share a list, or when the end item closes
		/// the start item. In the second case the climb up from the end item passes only last
		/// children until it reaches the start item, as with A(A1, A2) selected from A to A2. The
		/// selection must also begin on the first line of the start item and end either on its
		/// first line (a single item) or on the last line of the end item.
		/// </summary>
		bool AreOnlyListItemsWithEqualLevelSelected()
		{
			if ((_start == null) || (_end == null))
				return false;

			XmlNode startListItem = _start.ListItem;
			XmlNode endListItem = _end.ListItem;

			bool isSelectionInsideOneListLevel = ((startListItem != null)
				&& (endListItem != null));
			if (isSelectionInsideOneListLevel && (startListItem.ParentNode == endListItem.ParentNode))
			{
				isSelectionInsideOneListLevel = true;
			}
			else if (isSelectionInsideOneListLevel
				&& (endListItem.NextSibling == null)
				&& XmlNodeHelper.AreNodesInParentChildRelationship(startListItem, endListItem)
				)
			{
				XmlNode nodeEnd = endListItem.ParentNode;
				while ((nodeEnd != null) 
					&& (nodeEnd.NextSibling == null)
					&& XmlNodeHelper.AreNodesInParentChildRelationship(startListItem, nodeEnd)
					)
				{
					nodeEnd = nodeEnd.ParentNode;
				}

				isSelectionInsideOneListLevel = (nodeEnd == startListItem);
			}

			if (isSelectionInsideOneListLevel)
			{
				bool isFirstListItemFullySelected = FirstItemLineSelected(_start.Paragraph, _start.ListItem);
				bool isLastListItemFullySelected = ((_start.ListItem == _end.ListItem) 
					&& FirstItemLineSelected(_end.Paragraph, _end.ListItem))
					|| LastItemLineSelected(_end.Paragraph, _end.ListItem);

				isSelectionInsideOneListLevel = isFirstListItemFullySelected && isLastListItemFullySelected;
			}

			return isSelectionInsideOneListLevel;
		}

		/// <summary>
		/// Works on the editor's current selection ranges rather than the parsed _selection. When
		/// applying, it also removes the other list type, then merges the resulting list with
		/// neighbouring lists of the same tag. The tag checks use ==, so they match only the exact
		/// lowercase constants.
		/// </summary>
		internal void CallListCommand(string command, bool apply)
		{
			C1TextRange range = _editor.GetSelectionRanges();
			if (range.Count == 0)
				return;

			_editor.BeginTransaction(apply
				? StringResources.sTransactionApplyFormatting
				: StringResources.sTransactionRemoveFormatting);

			try
			{
				range.RemoveFormatting(command, new Range.RemoveStyleBehaviour(apply));

				if (apply)
				{
					if (command == _orderedListTag)
					{
						range.RemoveFormatting(_unorderedListTag, new Range.RemoveStyleBehaviour(apply));
					}
					else if (command == _unorderedListTag)
					{
						range.RemoveFormatting(_orderedListTag, new Range.RemoveStyleBehaviour(apply));
					}


					range.ApplyFormatting(command, null, new Range.ApplyListBehaviour());

					if (range.Count == 1)
					{
						XmlNode node = range.Node;
						while ((node != null) && !IsList(node))
						{
							node = node.ParentNode;
						}

						if (IsList(node))
						{
							MergeListWithNeighboursLists(node);
						}
					}
				}

				_editor.CommitTransaction();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// When whole items at one level are selected, a non-empty style on a list of the same type
		/// only sets their class. Every other case rebuilds them as a new list of the requested
		/// type. The property setters pass a null style, so they always rebuild. A selection that
		/// is not whole items gets a new list wrapped around it.
		/// </summary>
		void CallListCommand(bool apply, bool orderedList, string listStyle)
		{
			_editor.BeginTransaction(apply
				? StringResources.sTransactionApplyFormatting
				: StringResources.sTransactionRemoveFormatting);

			try
			{
				if (apply)
				{
					if (AreOnlyListItemsWithEqualLevelSelected())
					{
						if ((String.Compare(_start.ListItem.ParentNode.Name, orderedList ? _orderedListTag : _unorderedListTag, true) == 0)
							&& !String.IsNullOrEmpty(listStyle)
							)
						{
							ApplyListStyleToSelectedItems(listStyle);
						}
						else
						{
							ChangeSelectedItemsListType(orderedList, listStyle);
						}
					}
					else
					{
						ApplyList(orderedList, listStyle);
					}
				}
				else
				{
					RemoveList();
				}

				_editor.CommitTransaction();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// The new list is placed where the start paragraph stands. Each sibling from the start
		/// paragraph through the end paragraph becomes one li. A plain paragraph, with no class or
		/// style, gives up its content to the li and is removed after the walk. Any other node is
		/// wrapped whole.
		/// </summary>
		void ApplyList(bool orderedList, string listStyle)
		{
			XmlNode refParent = _start.Paragraph.PreviousSibling;
			XmlDocument doc = _start.Paragraph.OwnerDocument;
			XmlNode list = doc.CreateElement((orderedList ? _orderedListTag : _unorderedListTag), doc.DocumentElement.NamespaceURI);
			if (refParent != null)
			{
				refParent.ParentNode.InsertAfter(list, refParent);
			}
			else
			{
				_start.Paragraph.ParentNode.InsertBefore(list, _start.Paragraph);
			}

			List<XmlNode> paragraphsToRemove = new List<XmlNode>();

			XmlNode paragraph = _start.Paragraph;
			while (paragraph != null)
			{
				XmlNode nextParagraph = paragraph.NextSibling;

				XmlNode listItem = null;
				if (_editor.IsParagraphElement(paragraph.Name)
					&& (paragraph.Attributes.GetNamedItem("class") == null)
					&& (paragraph.Attributes.GetNamedItem("style") == null)
					)
				{
					listItem = XmlNodeHelper.EncloseSiblingNodesInElement(paragraph.FirstChild, paragraph.LastChild, "li");
					paragraphsToRemove.Add(paragraph);
				}
				else
				{
					listItem = XmlNodeHelper.EncloseNodeInElement(paragraph, "li");
				}

				if (!String.IsNullOrEmpty(listStyle))
				{
					XmlNodeHelper.SetAttribute(listItem, "class", listStyle);
				}

				list.AppendChild(listItem);

				if (paragraph == _end.Paragraph)
					break;

				paragraph = nextParagraph;
			}

			foreach(XmlNode paragraphToRemove in paragraphsToRemove)
			{
				paragraphToRemove.ParentNode.RemoveChild(paragraphToRemove);
			}

			MergeListWithNeighboursLists(list);
		}

		/// <summary>
		/// When items exist both before and after the selection, the items after it are first split
		/// off into a new list of the old type. The new list goes after the old list when items
		/// precede the start, otherwise in front of it. For example, ol(A, B, C, D) with B and C
		/// changed to ul becomes ol(A), ul(B, C), ol(D).
		/// </summary>
		void ChangeSelectedItemsListType(bool orderedList, string listStyle)
		{
			XmlNode item = _start.ListItem;
			XmlNode list = item.ParentNode;
			XmlNode startPrevItem = _start.ListItem.PreviousSibling;
			XmlNode endNextItem = _end.ListItem.NextSibling;
			XmlNode refParent = (startPrevItem == null) ? list.PreviousSibling : list;

			if ((startPrevItem != null)
				&& (endNextItem != null)
				)
			{
				MoveLastItemsToTheNewList(list, endNextItem);
			}

			XmlDocument doc = list.OwnerDocument;
			XmlNode newList = doc.CreateElement((orderedList ? _orderedListTag : _unorderedListTag),
				doc.DocumentElement.NamespaceURI);

			if (refParent != null)
			{
				refParent.ParentNode.InsertAfter(newList, refParent);
			}
			else
			{
				list.ParentNode.InsertBefore(newList, list);
			}

			// Different parents mean the end li is nested in the start li. Moving the start item
			// then carries the end item along, so the loop stops after one item.
			bool isStartInsideEndListItem = (_start.ListItem.ParentNode != _end.ListItem.ParentNode);
			while (item != null)
			{
				XmlNode nextItem = item;
				item = item.NextSibling;

				nextItem.Attributes.RemoveNamedItem("class");
				if (!String.IsNullOrEmpty(listStyle))
				{
					XmlNodeHelper.SetAttribute(nextItem, "class", listStyle);
				}

				newList.AppendChild(nextItem);

				if (isStartInsideEndListItem
					|| (nextItem == _end.ListItem)
					)
				{
					break;
				}
			}

			if (!list.HasChildNodes)
			{
				list.ParentNode.RemoveChild(list);
			}

			MergeListWithNeighboursLists(newList);
		}

		/// <summary>
		/// Sets the same class on each item from start through end, or on the start item alone when
		/// the two have different parents.
		/// </summary>
		void ApplyListStyleToSelectedItems(string listStyle)
		{
			XmlNode listItem = _start.ListItem;
			bool isStartInsideEndListItem = (_start.ListItem.ParentNode != _end.ListItem.ParentNode);
			while (listItem != null)
			{
				XmlNodeHelper.SetAttribute(listItem, "class", listStyle);

				if (isStartInsideEndListItem
					|| (listItem == _end.ListItem)
					)
				{
					break;
				}
				listItem = listItem.NextSibling;
			}
		}


		/// <summary>
		/// Uses the same split as ChangeSelectedItemsListType. Each selected item is then emptied
		/// into nodes placed one after another where the list was, before the item itself is
		/// removed.
		/// </summary>
		void RemoveList()
		{
			XmlNode item = _start.ListItem;
			XmlNode list = item.ParentNode;
			XmlNode startPrevItem = _start.ListItem.PreviousSibling;
			XmlNode endNextItem = _end.ListItem.NextSibling;
			XmlNode refParent = (startPrevItem == null) ? list.PreviousSibling : list;

			XmlDocument doc = list.OwnerDocument;
			bool isInsideEndListItem = (_start.ListItem.ParentNode != _end.ListItem.ParentNode);

			if ((startPrevItem != null)
                && (endNextItem != null)
                )
            {
				MoveLastItemsToTheNewList(list, endNextItem);
			}

			List<XmlNode> itemsToRemove = new List<XmlNode>();
			while (item != null)
			{
				XmlNode refP = null;
				XmlNode child = item.FirstChild;
				// A leading run of inline nodes (text, inline elements, objects) is gathered into
				// a new p. Otherwise the first child, such as a nested list, is moved out as it
				// is.
				if (IsInline(child))
				{
					refP = doc.CreateElement("p", doc.DocumentElement.NamespaceURI);
					while ((child != null)
						&& IsInline(child)
						)
					{
						XmlNode nextChild = child;
						child = child.NextSibling;
						refP.AppendChild(nextChild);
					}
				}
				else
				{
					refP = child;
				}

				if (refP != null)
				{
					if (refParent != null)
					{
						refParent.ParentNode.InsertAfter(refP, refParent);
					}
					else
					{
						list.ParentNode.InsertBefore(refP, list);
					}

					refParent = refP;
				}

				// The loop stays on the same item until it has no children. Each pass moves out
				// one inline run or one block; for example, li("text", ul) takes two passes. An
				// empty li is just marked for removal.
				if (item.HasChildNodes)
					continue;

				itemsToRemove.Add(item);

				if (isInsideEndListItem || (item == _end.ListItem))
					break;

				item = item.NextSibling;
			}

			foreach (XmlNode itemToRemove in itemsToRemove)
			{
				itemToRemove.ParentNode.RemoveChild(itemToRemove);
			}

			if (!list.HasChildNodes)
			{
				list.ParentNode.RemoveChild(list);
			}
		}
 
		/// <summary>
		/// Moves startItem and every later sibling into a new list with the same tag, inserted
		/// right after the original list.
		/// </summary>
		void MoveLastItemsToTheNewList(XmlNode list, XmlNode startItem)
		{
			XmlDocument doc = list.OwnerDocument;
			XmlNode newList = doc.CreateElement(list.Name, doc.DocumentElement.NamespaceURI);
			list.ParentNode.InsertAfter(newList, list);
            
			XmlNode item = startItem;
			while (item != null)
			{
				XmlNode nextItem = item;
				item = item.NextSibling;

				newList.AppendChild(nextItem);
			}
		}
 
		/// <summary>
		/// Pulls the children of a directly adjacent list with the same tag name, ignoring case,
		/// into one list. It first merges this list into the previous sibling, then the next
		/// sibling into the result.
		/// </summary>
		void MergeListWithNeighboursLists(XmlNode list)
		{
			XmlNode prevList = list.PreviousSibling;
			if ((prevList != null)
				&& (String.Compare(list.Name, prevList.Name, true) == 0)
				)
			{
				while (list.HasChildNodes)
				{
					prevList.AppendChild(list.FirstChild);
				}

				list.ParentNode.RemoveChild(list);
				list = prevList;
			}

			XmlNode nextList = list.NextSibling;
			if ((nextList != null)
				&& (String.Compare(list.Name, nextList.Name, true) == 0)
				)
			{
				while (nextList.HasChildNodes)
				{
					list.AppendChild(nextList.FirstChild);
				}

				nextList.ParentNode.RemoveChild(nextList);
			}
		}
 
		/// <summary>
		/// Treats text nodes, the editor's inline elements and object tags as inline; a null node
		/// is not inline.
		/// </summary>
		bool IsInline(XmlNode node)
		{
			return (node != null)
				&& (XmlNodeHelper.IsTextNode(node)
					|| _editor.IsInlineElement(node.Name)
					|| XmlNodeHelper.IsObjectTag(node.Name)
					);
		}

		/// <summary>
		/// A null paragraph counts as selected from the start. Otherwise the climb from the
		/// paragraph continues while each node is a first child, treating a preceding colgroup as
		/// absent. For example, li &gt; table(colgroup, tbody &gt; tr &gt; td &gt; p) reaches the
		/// table, the item's first child, so the result is true.
		/// </summary>
		bool FirstItemLineSelected(XmlNode paragraph, XmlNode listItem)
		{
			bool res = (paragraph == null);
			if (!res)
			{
				XmlNode node = paragraph;
				while (node != null
					&& (node.PreviousSibling == null || String.Compare(node.PreviousSibling.Name, "colgroup", true) == 0)
					&& node != listItem.FirstChild)
				{
					node = node.ParentNode;
				}

				res = node == listItem.FirstChild;
			}

			return res;
		}

		/// <summary>
		/// Mirror of FirstItemLineSelected using last children, with no colgroup exception. Without
		/// a paragraph, the result is true when the item is empty or ends with an inline node.
		/// </summary>
		bool LastItemLineSelected(XmlNode paragraph, XmlNode listItem)
		{
			XmlNode endNode = listItem.LastChild;
			if (paragraph != null)
			{
				XmlNode node = paragraph;
				while (node != null
					&& (node.NextSibling == null)
					&& node != endNode)
				{
					node = node.ParentNode;
				}

				return node == endNode;
			}
 
			return ((endNode == null) || (IsInline(endNode)));
        }
    }
}
