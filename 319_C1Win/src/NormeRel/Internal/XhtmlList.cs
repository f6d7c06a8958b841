/*
 * Works out which list commands (numbering, bullets, indent) apply to the current selection in an
 * XHTML editor document, and carries them out by rearranging XmlNode trees. The constructor
 * resolves the start and end of a single-range selection to their paragraph and li ancestors. If
 * both lie under one ul or ol, it mirrors that list as a tree of ListInfo and ListItemInfo objects
 * and marks items Selected in document order. Getters compute enabled and checked states once and
 * cache them in nullable fields. Setters and public methods wrap DOM edits in an editor
 * transaction that is committed, or rolled back on any exception.
 */
namespace C1.Win.NormeRel.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using System.Windows.Forms;

	using C1.Win.Xhtml;

	internal class XhtmlList
	{
		#region ** fields
		/// <summary>
		/// Tag names are compared case-insensitively by IsListElement and are also used as element
		/// names when new lists are created.
		/// </summary>
		const string sOrderedList = "ol";
		const string sUnorderedList = "ul";

		/// <summary>
		/// The editor supplies transactions, the current selection ranges and the test of whether
		/// an element name is a paragraph or inline element.
		/// </summary>
		NormeRel m_editor;

		// The selected text range
		C1TextRange m_selection;

		// structures containing n-m nodes and their nested lists
		ListInfo m_detectedListInfo;
		/// <summary>
		/// These are assigned only when the selection holds exactly one range and stay null
		/// otherwise; TestListItemSelected checks for null, while other members read them directly.
		/// </summary>
		Pointer m_selectionStart;
		Pointer m_selectionEnd;

		/// <summary>
		/// Null means not computed yet; each flag is filled on first read and then kept for the
		/// life of the instance, and m_bIndentEnabled is shared by both indent properties.
		/// </summary>
		bool? m_bListEnabled;
		bool? m_bIndentEnabled;
		bool? m_bOrderedList;
		bool? m_bUnorderedList;
		#endregion //fields

		#region ** initialization

		// constructor
		public XhtmlList(NormeRel editor, C1TextRange selection)
		{
			m_editor = editor;
			m_selection = selection;
			m_detectedListInfo = null;

			// With zero or several ranges no analysis runs, so m_detectedListInfo stays null,
			// IsSelectionInsideList is false and the Calc methods fall back to their defaults.
			if (selection.Count == 1)
				InitListAnalysis(selection);
		}
		#endregion //initialization

		#region ** properties

		// Gets a value indicating whether selection is in list tag
		public bool IsSelectionInsideList
		{
			get
			{
				// Non-null only when InitListAnalysis found a ul or ol enclosing both the start
				// and the end list item.
				return m_detectedListInfo != null;
			}
		}

		// gets the value indicates enability of list command
		public bool ListEnabled
		{
			get
			{
				if (!m_bListEnabled.HasValue)
					m_bListEnabled = CalcListEnabled();
				return (bool)m_bListEnabled;
			}
		}

		// get the value indicates possibility to increase indent
		public bool IncreaseIndentEnabled
		{
			get
			{
				if (!m_bIndentEnabled.HasValue)
					m_bIndentEnabled = CalcIndentEnabled();
				bool bResult = (bool)m_bIndentEnabled;
				// Beyond the cached check, indenting needs a preceding sibling to receive the item
				// in its nested list, so the first li of a list can never be indented.
				if (bResult && m_detectedListInfo != null)
					bResult = m_selectionStart.ListItem != null
						&& m_selectionStart.ListItem.PreviousSibling != null;
				return bResult;
			}
		}

		// get the value indicates possibility to decrease indent
		public bool DecreaseIndentEnabled
		{
			get
			{
				if (!m_bIndentEnabled.HasValue)
					m_bIndentEnabled = CalcIndentEnabled();
				bool bResult = (bool)m_bIndentEnabled;
				if (bResult && m_detectedListInfo != null)
				{
					// Despite its name, li holds the list that contains the start item; decreasing
					// is possible only when that list itself sits inside an li, that is, when
					// there is an outer level to move to.
					XmlNode li = (m_selectionStart.ListItem == null) ?
						null : m_selectionStart.ListItem.ParentNode;
					bResult = (li == null) ? false : IsListItemElement(li.ParentNode);
				}
				return bResult;
			}
		}

		// gets the value indicates checking "List Numbered" checkbox
		public bool OrderedList
		{
			get
			{
				if (!m_bOrderedList.HasValue)
					m_bOrderedList = CalcOrderedList();

				return (bool)m_bOrderedList;
			}
			set
			{
				if (ListEnabled)
				{
					// With no detected list, switching on builds a new list through the range
					// formatting commands; otherwise ApplyOrderedList converts the existing list
					// or, for false, unpacks it.
					if (m_detectedListInfo == null && value)
						CallListCommand(sOrderedList, value);
					else
						ApplyOrderedList(value, true, null);
				}
			}
		}

		// gets the value indicates checking "List Bulleted" checkbox
		public bool UnorderedList
		{
			get
			{
				if (!m_bUnorderedList.HasValue)
					m_bUnorderedList = this.CalcUnorderedList();

				return (bool)m_bUnorderedList;
			}
			set
			{
				if (ListEnabled)
				{
					// Same routing as OrderedList, but with bullets requested instead of
					// numbering.
					if (m_detectedListInfo == null && value)
						CallListCommand(sUnorderedList, value);
					else
						ApplyOrderedList(
							value,
							false,
							null);
				}
			}
		}

		/// <summary>
		/// Strips the class attribute from list items; when start and end share one list it walks
		/// siblings from the start item to the end item, otherwise only the start item is changed.
		/// </summary>
		public void RemoveListStyle()
		{
			if (ListEnabled)
			{
				XmlNode li = m_selectionStart.ListItem;
				bool bOneListSelected = m_selectionStart.ListItem.ParentNode == m_selectionEnd.ListItem.ParentNode;
				while (li != null)
				{
					li.Attributes.RemoveNamedItem("class");
					if (!bOneListSelected || li == m_selectionEnd.ListItem)
						break;

					li = li.NextSibling;
				}
			}
		}

		#endregion

		#region ** public methods

		// Increases level of selected items
		public void IncreaseSelectedItemsLevel()
		{
			// Any exception inside the transaction rolls back every change and is swallowed, so
			// the caller sees no error and the document is unchanged.
			if (!IsSelectionInsideList)
				return;

			m_editor.BeginTransaction(
				StringResources.sTransactionApplyFormatting);
			try
			{
				IncreaseIndentInternal(m_detectedListInfo);
				m_editor.CommitTransaction();
			}
			catch
			{
				m_editor.RollbackTransaction();
			}
		}

		// decreases level of selcted items
		public void DecreaseSelectedItemsLevel()
		{
			if (!IsSelectionInsideList)
				return;

			m_editor.BeginTransaction(
				StringResources.sTransactionApplyFormatting);
			try
			{
				// Selected items are moved out of their nested list into the enclosing list one
				// level up; see DecreaseSelectedSubLists.
				DecreaseSelectedSubLists(m_detectedListInfo);
				m_editor.CommitTransaction();
			}
			catch
			{
				m_editor.RollbackTransaction();
			}
		}
		#endregion

		#region ** core internal logic

		// Initializes structures in order to define context for list operations
		void InitListAnalysis(C1TextRange selection)
		{
			m_selectionStart =
				new Pointer(selection.Start.Node, m_editor);

			m_selectionEnd =
				new Pointer(selection.End.Node, m_editor);

			XmlNode commonParent = null;
			// For a single li the common parent is its list. When one li contains the other, the
			// common ancestor is that li itself, so the code steps up to its list; for example,
			// start in item A and end in item B nested under A gives A, then A's ul.
			if (m_selectionStart.ListItem != null
				&& m_selectionEnd.ListItem != null)
			{
				if (m_selectionStart.ListItem == m_selectionEnd.ListItem)
					commonParent = m_selectionStart.ListItem.ParentNode;
				else
				{
					commonParent = XmlNodeHelper.GetCommonParent(
						m_selectionStart.ListItem, m_selectionEnd.ListItem);
					if (commonParent == m_selectionStart.ListItem ||
						commonParent == m_selectionEnd.ListItem)
						commonParent = commonParent.ParentNode;
				}
			}

			// Items in two separate lists under the same div give the div as common parent, so no
			// list info is built and the selection counts as outside a list.
			if (IsListElement(commonParent))
			{
				m_detectedListInfo = new ListInfo(commonParent, null);
				List<ListItemInfo> liList = new List<ListItemInfo>();
				// The flattened order puts each item before its nested items, so marking from the
				// start item through the end item selects a contiguous document-order run; items
				// outside that run keep Selected false.
				FillListItemInfo(m_detectedListInfo, liList);
				bool foundStart = false;
				foreach (ListItemInfo item in liList)
				{
					foundStart = foundStart || item.Node == m_selectionStart.ListItem;
					item.Selected = foundStart;
					if (item.Node == m_selectionEnd.ListItem)
						break;
				}
			}
		}

		#region ** helpers
		// Determines whether node corresponds to list
		static bool IsListElement(XmlNode node)
		{
			return node != null && (String.Compare(node.Name, sOrderedList, true) == 0 ||
				String.Compare(node.Name, sUnorderedList, true) == 0);
		}

		// Determines whether node corresponds to list item
		static bool IsListItemElement(XmlNode node)
		{
			return node != null && (string.Compare(node.Name, "li", true) == 0);
		}

		/// <summary>
		/// Walks up from the node itself to the nearest li and returns null when there is none.
		/// </summary>
		XmlNode GetListItemParent(XmlNode node)
		{
			XmlNode res = node;
			while (res != null && !IsListItemElement(res))
				res = res.ParentNode;
			return res;
		}

		// gets the first selected item
		ListItemInfo GetFirstSelectedItem(ListInfo listInfo)
		{
			// Looks only at direct items of listInfo, not at items in nested lists.
			for (ListItemInfo li = listInfo.FirstChild; li != null; li = li.NextSibling)
				if (li.Selected)
					return li;
			return null;
		}

		// generates list of items contained in the list and its nested lists
		void FillListItemInfo(ListInfo listInfo, List<ListItemInfo> listItemCollection)
		{
			// Pre-order recursion: each item is added before the items of its nested list,
			// matching document order.
			for (ListItemInfo li = listInfo.FirstChild; li != null; li = li.NextSibling)
			{
				listItemCollection.Add(li);
				if (li.NestedList != null)
					FillListItemInfo(li.NestedList, listItemCollection);
			}
		}

		XmlNode GetNestedListContainer(ListItemInfo listItemInfo)
		{
			XmlNode nestedList = null;
			// An existing nested list is reused only when it is the item's last child, so moved
			// items always land after the item's other content; a new list takes the tag name of
			// the detected top list.
			if (listItemInfo.NestedList != null
				&& listItemInfo.Node.LastChild == listItemInfo.NestedList.Node)
				// Reuse existing nested list
				nestedList = listItemInfo.NestedList.Node;
			else
			{
				// Create new nested list
				XmlDocument doc = m_detectedListInfo.Node.OwnerDocument;
				// in namespaced doc tagname should contain namespace prefix
				nestedList = doc.CreateElement(m_detectedListInfo.Node.Name, doc.DocumentElement.NamespaceURI);
				listItemInfo.Node.AppendChild(nestedList);
			}
			return nestedList;
		}

		// Get last nested sublist that is selected partially or completely.
		ListInfo GetLastSelectedSubList(ListInfo listInfo)
		{
			// Descends through last children while the last item is not selected, stopping at the
			// first list whose last item is selected or has no nested list; returns null when
			// nothing in the subtree is selected.
			ListInfo resList = null;
			if (listInfo != null && listInfo.HasSelectedChildren)
			{
				resList = listInfo;
				while (resList != null && !resList.LastChild.Selected)
				{
					if (resList.LastChild.NestedList == null)
						break;
					resList = resList.LastChild.NestedList;
				}
			}
			return resList;
		}

		// lifts all selected sublist items one level up
		void LiftSelectedSubListItems(ListItemInfo listItemInfo)
		{
			// Runs right after listItemInfo was moved one level deeper. Its unselected nested
			// items are appended to its own new list so they keep their previous depth. The loop
			// follows the cached ListItemInfo links, so moving DOM nodes does not disturb it.
			XmlNode parentNode = listItemInfo.Node.ParentNode;
			ListItemInfo nestedItem = listItemInfo.NestedList.FirstChild;
			ListItemInfo lastSelectedItem = null;
			while (nestedItem != null)
			{
				if (nestedItem.Selected)
					lastSelectedItem = nestedItem;
				if (!nestedItem.Selected)
					parentNode.AppendChild(nestedItem.Node);
				nestedItem = nestedItem.NextSibling;
			}

			if (lastSelectedItem != null
				&& lastSelectedItem.NestedList != null)
				LiftSelectedSubListItems(lastSelectedItem);

			ListInfo listInfo = listItemInfo.NestedList;
			// A nested list emptied by the lift is removed so no empty ul or ol remains.
			if (!listInfo.Node.HasChildNodes)
				listInfo.Node.ParentNode.RemoveChild(listInfo.Node);
		}

		// increase the indent level of nodes containing in the listInfo preserving formatting
		void IncreaseIndentInternal(ListInfo listInfo)
		{
			if (listInfo == null)
				return;

			// Only direct items are examined; if none is selected here, or the first selected item
			// has no previous sibling, nothing changes at this level.
			ListItemInfo item = GetFirstSelectedItem(listInfo);

			if (item != null && item.PrevSibling != null)
			{
				ListItemInfo prevItem = item.PrevSibling;

				// The previous item is unselected, but its nested list can still hold selected
				// items when the selection starts deep inside it; those are indented first by
				// recursion.
				XmlNode nestedList = GetNestedListContainer(prevItem);
				ListInfo lastselectedNested = GetLastSelectedSubList(prevItem.NestedList);
				if (lastselectedNested != null)
					IncreaseIndentInternal(lastselectedNested);

				ListItemInfo currentItem = item;
				ListItemInfo lastItem = null;
				// Moves the contiguous selected run into the previous item's nested list; for
				// example, list A, B, C with B and C selected becomes A containing a sublist B, C.
				while (currentItem != null && currentItem.Selected)
				{
					nestedList.AppendChild(currentItem.Node);
					lastItem = currentItem;
					currentItem = currentItem.NextSibling;
				}
				if (lastItem != null && lastItem.NestedList != null)
					LiftSelectedSubListItems(lastItem);
			}
		}

		// moves the items following the last selected item into its nested list
		void DecreaseIndentInternal(ListInfo listInfo)
		{
			if (listInfo == null)
				return;

			// Finds the last selected direct item and moves every item after it into that item's
			// nested list, so those followers stay below it once the selected run has been lifted
			// out.
			ListItemInfo lastItem = listInfo.LastChild;
			while (lastItem != null && !lastItem.Selected)
				lastItem = lastItem.PrevSibling;

			if (lastItem != null && lastItem.NextSibling != null)
			{
				XmlNode nestedList = GetNestedListContainer(lastItem);
				ListItemInfo currentItem = lastItem.NextSibling;
				while (currentItem != null)
				{
					nestedList.AppendChild(currentItem.Node);
					currentItem = currentItem.NextSibling;
				}
			}
			if (lastItem != null && lastItem.NestedList != null)
				DecreaseIndentInternal(lastItem.NestedList);
		}

		void DecreaseSelectedSubLists(ListInfo listInfo)
		{
			if (listInfo == null)
				return;
			// Acts only when this list is nested inside an li; a top-level list cannot be
			// decreased.
			XmlNode grandParentNode = listInfo.Node.ParentNode;
			if (IsListItemElement(grandParentNode))
			{
				ListItemInfo firstSelectedItem = GetFirstSelectedItem(listInfo);
				if (firstSelectedItem != null && firstSelectedItem.PrevSibling != null)
				{
					ListInfo nestedSelected =
						GetLastSelectedSubList(firstSelectedItem.PrevSibling.NestedList);
					if (nestedSelected != null)
						DecreaseSelectedSubLists(nestedSelected);
				}

				XmlNode prevNode = grandParentNode;
				ListItemInfo currentItem = firstSelectedItem;
				while (currentItem != null && currentItem.Selected)
				{
					// Each selected item is inserted after the previous one, starting right after
					// the enclosing li, so order is kept. For example, A containing B, C, D with C
					// selected gives A containing B, then C containing D.
					grandParentNode.ParentNode.InsertAfter(currentItem.Node, prevNode);
					prevNode = currentItem.Node;
					currentItem = currentItem.NextSibling;
				}
				DecreaseIndentInternal(listInfo);

				// A nested list emptied by the move is removed.
				if (!(listInfo.Node.HasChildNodes))
					listInfo.Node.ParentNode.RemoveChild(listInfo.Node);
			}
		}

		bool CalcListEnabled()
		{
			// Enabled by default outside a list; inside one, the selection must be a run of
			// paragraphs within one item or cover whole items.
			bool res = true;
			if (m_detectedListInfo != null)
				res = TestListItemStructure() || TestListItemSelected();
			return res;
		}

		bool CalcIndentEnabled()
		{
			bool res = true;
			if (m_detectedListInfo != null)
				res = TestListItemSelected();
			return res;
		}

		bool CalcOrderedList()
		{
			// Reading ListEnabled here may compute and cache m_bListEnabled; TestListItemSelected
			// runs before the ListItem dereference, so that only happens when both list items
			// exist.
			bool bResult = (this.ListEnabled
				&& m_selection != null
				&& m_selection.IsTagApplied(sOrderedList));
			if (bResult)
				bResult = TestListItemSelected()
					&& String.Compare(m_selectionStart.ListItem.ParentNode.Name,
					sOrderedList, true) == 0;
			return bResult;
		}

		bool CalcUnorderedList()
		{
			bool bResult = (this.ListEnabled
				&& m_selection != null
				&& m_selection.IsTagApplied(sUnorderedList));
			if (bResult)
				bResult = TestListItemSelected()
					&& String.Compare(m_selectionStart.ListItem.ParentNode.Name,
					sUnorderedList, true) == 0;
			return bResult;
		}

		bool TestListItemStructure()
		{
			// Passes when start and end are in the same li, in paragraphs with the same parent,
			// and every sibling from the start paragraph up to the end paragraph is a paragraph
			// element.
			bool bRes = m_selectionStart.ListItem != null
				&& m_selectionStart.ListItem == m_selectionEnd.ListItem
				&& m_selectionStart.Paragraph != null
				&& m_selectionEnd.Paragraph != null
				&& m_selectionStart.Paragraph.ParentNode == m_selectionEnd.Paragraph.ParentNode;
			if (bRes)
			{
				XmlNode node = m_selectionStart.Paragraph;
				while (node != null && node != m_selectionEnd.Paragraph)
				{
					if (!m_editor.IsParagraphElement(node.Name))
					{
						bRes = false;
						break;
					}
					node = node.NextSibling;
				}
			}
			return bRes;
		}

		bool TestListItemSelected()
		{
			if (m_selectionStart == null || m_selectionEnd == null)
				return false;

			XmlNode startListItem = m_selectionStart.ListItem;
			XmlNode endListItem = m_selectionEnd.ListItem;

			bool bRes = startListItem != null && endListItem != null;

			// Items in the same list pass. Otherwise the end item must be the last child and lie
			// under the start item, and the climb must pass through last-child ancestors only and
			// stop exactly at the start item; that is, the selection runs to the end of the start
			// item's subtree.
			if (bRes && startListItem.ParentNode == endListItem.ParentNode)
				bRes = true;
			else if (bRes && endListItem.NextSibling == null &&
				XmlNodeHelper.AreNodesInParentChildRelationship(startListItem, endListItem))
			{
				XmlNode parent = endListItem.ParentNode;
				while (parent != null &&
					parent.NextSibling == null && XmlNodeHelper.AreNodesInParentChildRelationship(startListItem, parent))
					parent = parent.ParentNode;
				bRes = parent == startListItem;
			}

			if (bRes)
			{
				// The start must be at the very beginning of its item. The end must either begin
				// the same single item or sit at the end of its own item.
				bool bStartRes = TestListItemFirstChild(
					m_selectionStart.Paragraph, m_selectionStart.ListItem);
				bool bEndRes = startListItem == endListItem
					&& TestListItemFirstChild(m_selectionEnd.Paragraph, m_selectionEnd.ListItem);
				bRes = bStartRes && (bEndRes || TestListItemLastChild(
					m_selectionEnd.Paragraph, m_selectionEnd.ListItem));
			}
			return bRes;
		}
		#endregion

		#region ** actions on lists

		internal void CallListCommand(string command, bool apply)
		{
			// Fetches the ranges fresh from the editor instead of using m_selection.
			C1TextRange selection = m_editor.GetSelectionRanges();
			if (selection.Count == 0)
				return;
			m_editor.BeginTransaction(
				apply ? StringResources.sTransactionApplyFormatting
				: StringResources.sTransactionRemoveFormatting);
			try
			{
				selection.RemoveFormatting(command,
					new Range.RemoveStyleBehaviour(apply));
				if (apply)
				{
					// The first call keeps the remove behaviour for this tag; the second clears
					// the other list tag before applying a new list.
					if (command == sOrderedList)
						selection.RemoveFormatting(sUnorderedList,
							new Range.RemoveStyleBehaviour(apply));
					else if (command == sUnorderedList)
						selection.RemoveFormatting(sOrderedList,
							new Range.RemoveStyleBehaviour(apply));
					selection.ApplyFormatting(command, null, null);
					// join the new list with adjacent lists of the same kind
					if (selection.Count == 1)
					{
						// Walks up from the range node to the nearest enclosing list so it can be
						// merged with same-named neighbours.
						XmlNode node = selection.Node;
						while (node != null && !IsListElement(node))
							node = node.ParentNode;
						if (IsListElement(node))
							JoinSiblingElements(node);
					}
				}
				m_editor.CommitTransaction();
			}
			catch
			{
				m_editor.RollbackTransaction();
			}
		}

		void ApplyOrderedList(bool apply,
			bool ordered, string styleName)
		{
			m_editor.BeginTransaction(apply ?
				StringResources.sTransactionApplyFormatting
				: StringResources.sTransactionRemoveFormatting);
			try
			{
				if (apply)
				{
					// Both property setters pass a null styleName, so for them an existing list
					// always goes through ConvertListType, while an existing style can only be
					// restyled in place when a style name is given.
					if (TestListItemSelected())
					{
						if(string.Compare(m_selectionStart.ListItem.ParentNode.Name,ordered?sOrderedList:sUnorderedList, true)== 0
							&& !String.IsNullOrEmpty(styleName))
							// only set class attribute
							ApplyListStyle(styleName);
						else
							// replace list tags and add class attribute
							ConvertListType(ordered, styleName);
					}
					else
					{
						// there is no list, create it from paragraphs
						PackParagraphsIntoList(ordered, styleName);
					}
				}
				else
					UnpackTextRange();

				m_editor.CommitTransaction();
			}
			catch
			{
				m_editor.RollbackTransaction();
			}
		}

		// <summary>Packs all paragraphs of selection into list.</summary>
		// <param name="ordered">Determines type of list OrderedList/UnorderedList.</param>
		// <param name="styleName">Determines style name to be assigned to list</param>
		void PackParagraphsIntoList(bool ordered, string styleName)
		{
			// The new list goes right after the node before the start paragraph, taking that
			// paragraph's place.
			XmlNode insertionAnchor = m_selectionStart.Paragraph.PreviousSibling;

			XmlDocument doc = m_selectionStart.Paragraph.OwnerDocument;
			XmlNode list = doc.CreateElement(
				ordered ? sOrderedList : sUnorderedList,
				doc.DocumentElement.NamespaceURI);
			insertionAnchor.ParentNode.InsertAfter(list, insertionAnchor);

			List<XmlNode> pars = new List<XmlNode>();
			XmlNode current = m_selectionStart.Paragraph;
			while (current != null)
			{
				// The next sibling is captured before wrapping, because wrapping can move current
				// out of its parent.
				XmlNode next = current.NextSibling;

				XmlNode item;
				// A plain paragraph with no class or style hands its children to the new li and is
				// queued for removal; any other node is handed whole to EncloseNodeInElement.
				if (m_editor.IsParagraphElement(current.Name)
					&& current.Attributes.GetNamedItem("class") == null
					&& current.Attributes.GetNamedItem("style") == null)
				{
					item = XmlNodeHelper.EncloseSiblingNodesInElement(
						current.FirstChild, current.LastChild, "li");
					pars.Add(current);
				}
				else
					item = XmlNodeHelper.EncloseNodeInElement(current, "li");

				if (!String.IsNullOrEmpty(styleName))
					XmlNodeHelper.SetAttribute(item,
						"class", styleName);
				list.AppendChild(item);

				if (current == m_selectionEnd.Paragraph)
					break;
				current = next;
			}
			foreach (XmlNode par in pars)
				par.ParentNode.RemoveChild(par);
			// Merges the new list with an adjacent list of the same name.
			JoinSiblingElements(list);

		}

		void ApplyListStyle(string styleName)
		{
			// Uses the same walk as RemoveListStyle: start item to end item within one list,
			// otherwise the start item only.
			XmlNode current = m_selectionStart.ListItem;
			bool bOneListSelected = m_selectionStart.ListItem.ParentNode == m_selectionEnd.ListItem.ParentNode;
			while (current != null)
			{
				XmlNodeHelper.SetAttribute(current, "class", styleName);
				if (!bOneListSelected || current == m_selectionEnd.ListItem)
					break;

				current = current.NextSibling;
			}
		}

		// unpacks the selected list items into separate p elements
		void UnpackTextRange()
		{
			XmlNode startListItem = m_selectionStart.ListItem;
			XmlNode list = startListItem.ParentNode;

			// When the selection starts at the first item, unpacked content goes after the node
			// preceding the list; otherwise it goes after the list itself.
			XmlNode firstItem = m_selectionStart.ListItem.PreviousSibling;
			XmlNode lastItem = m_selectionEnd.ListItem.NextSibling;

			XmlNode insertionAnchor = (firstItem == null) ?
				list.PreviousSibling : list;

			XmlDocument doc = list.OwnerDocument;
			bool bOneListSelected = m_selectionStart.ListItem.ParentNode == m_selectionEnd.ListItem.ParentNode;
			// When items remain on both sides, the trailing items are split into a second list so
			// the content lands between them; for example, ul A, B, C with B selected becomes ul
			// A, then B's paragraphs, then ul C.
			if (firstItem != null && lastItem != null)
				MoveAndWrapSiblingElements(list, lastItem, list.Name);

			List<XmlNode> items = new List<XmlNode>();
			while (startListItem != null)
			{
				// Each pass moves at least the first child out of the li, so the loop drains it.
				// Runs of inline nodes are gathered into one new p, and block children are moved
				// as they are.
				while (startListItem.HasChildNodes)
				{
					XmlNode newParent = null;
					XmlNode child = startListItem.FirstChild;
					if (IsInlineNode(child))
					{
						// This code assures that the inline containers always will be wrapped in p tag
						newParent = doc.CreateElement("p", doc.DocumentElement.NamespaceURI);
						while (child != null && IsInlineNode(child))
						{
							XmlNode nextInlineChild = child;
							child = child.NextSibling;
							newParent.AppendChild(nextInlineChild);
						}
					}
					else
						newParent = child;

					if (insertionAnchor != null)
						insertionAnchor.ParentNode.InsertAfter(newParent, insertionAnchor);
					else
						list.ParentNode.InsertBefore(newParent, list);
					insertionAnchor = newParent;
				}
				items.Add(startListItem);

				if (!bOneListSelected || startListItem == m_selectionEnd.ListItem)
					break;
				startListItem = startListItem.NextSibling;
			}

			// The li elements are removed only after the walk, so the NextSibling steps above
			// still find them.
			foreach (XmlNode item in items)
				item.ParentNode.RemoveChild(item);

			// clean-up
			if (!list.HasChildNodes)
				list.ParentNode.RemoveChild(list);
		}

		void MoveAndWrapSiblingElements(XmlNode listOne, XmlNode endOfTextRange, String listName)
		{
			XmlDocument doc = listOne.OwnerDocument;
			// The new list takes listOne's name and is placed right after it; endOfTextRange and
			// every following sibling move into it.
			XmlNode listTwo = doc.CreateElement(listName,
				doc.DocumentElement.NamespaceURI);
			listOne.ParentNode.InsertAfter(listTwo, listOne);

			XmlNode next = endOfTextRange;
			while (next != null)
			{
				XmlNode node = next;
				next = next.NextSibling;
				listTwo.AppendChild(node);
			}
		}

		// converts the list of one type into list of another type
		void ConvertListType(bool bOrdered, string styleName)
		{
			// convert type
			XmlNode current = m_selectionStart.ListItem;
			XmlNode list = current.ParentNode;
			XmlNode firstItem = m_selectionStart.ListItem.PreviousSibling;
			XmlNode lastItem = m_selectionEnd.ListItem.NextSibling;
			XmlNode insertionAnchor = firstItem == null ? list.PreviousSibling : list;

			// Splits off trailing items exactly as in UnpackTextRange, so the converted run sits
			// between the two parts; for example, ol 1, 2, 3 with 2 selected becomes ol 1, ul 2,
			// ol 3.
			if (firstItem != null && lastItem != null)
				MoveAndWrapSiblingElements(list, lastItem, list.Name);

			XmlDocument doc = list.OwnerDocument;
			XmlNode listOne = doc.CreateElement(bOrdered ? sOrderedList : sUnorderedList,
				doc.DocumentElement.NamespaceURI);

			if (insertionAnchor != null)
				insertionAnchor.ParentNode.InsertAfter(listOne, insertionAnchor);
			else
				list.ParentNode.InsertBefore(listOne, list);

			bool bOneListSelected = m_selectionStart.ListItem.ParentNode ==
				m_selectionEnd.ListItem.ParentNode;

			while (current != null)
			{
				XmlNode next = current;
				current = current.NextSibling;
				// remove formatting class
				next.Attributes.RemoveNamedItem("class");
				// set class if required
				if (!String.IsNullOrEmpty(styleName))
					XmlNodeHelper.SetAttribute(next, "class", styleName);
				listOne.AppendChild(next);

				if (!bOneListSelected || next == m_selectionEnd.ListItem)
					break;
			}

			// clean-up
			if (!list.HasChildNodes)
				list.ParentNode.RemoveChild(list);
			// Different names such as ol and ul do not merge, so a converted middle run stays
			// separate.
			JoinSiblingElements(listOne);
		}

		// joins sibling nodes having some name
		void JoinSiblingElements(XmlNode node)
		{
			// Merges only the immediate siblings, comparing names case-insensitively. A whitespace
			// text node between two lists has the name #text and so blocks the merge; for example,
			// ul, new ul, ul collapse into the first ul.
			XmlNode prev = node.PreviousSibling;
			if (prev != null && String.Compare(node.Name, prev.Name, true) == 0)
			{
				while (node.HasChildNodes)
					prev.AppendChild(node.FirstChild);
				node.ParentNode.RemoveChild(node);
				node = prev;
			}

			XmlNode next = node.NextSibling;
			if (next != null && String.Compare(node.Name, next.Name, true) == 0)
			{
				while (next.HasChildNodes)
					node.AppendChild(next.FirstChild);
				next.ParentNode.RemoveChild(next);
			}
		}

		bool IsInlineNode(XmlNode node)
		{
			// Text nodes, editor inline elements and object tags count as inline.
			return node != null &&
				(XmlNodeHelper.IsTextNode(node) ||
				m_editor.IsInlineElement(node.Name) ||
				XmlNodeHelper.IsObjectTag(node.Name));
		}

		bool TestListItemFirstChild(XmlNode node, XmlNode baseNode)
		{
			// A null node passes. Otherwise the code climbs while each node has no previous
			// sibling or only a colgroup before it, and passes only if it reaches the item's first
			// child.
			bool bRes = node == null;
			if (!bRes)
			{
				XmlNode parent = node;
				while (parent != null &&
					// skip colgroup
					(parent.PreviousSibling == null || String.Compare(parent.PreviousSibling.Name, "colgroup", true) == 0)
					&& parent != baseNode.FirstChild)
					parent = parent.ParentNode;
				bRes = parent == baseNode.FirstChild;
			}
			return bRes;
		}

		bool TestListItemLastChild(XmlNode node, XmlNode baseNode)
		{
			// Mirrors TestListItemFirstChild for the end, using next siblings. With a null node it
			// passes only when the item is empty or ends with an inline node.
			XmlNode last = baseNode.LastChild;
			if (node != null)
			{
				XmlNode parent = node;
				while (parent != null &&
					parent.NextSibling == null && parent != last)
					parent = parent.ParentNode;
				return parent == last;
			}

			if (last == null || IsInlineNode(last))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		#endregion // core internal logic

		#region ** Private types
		// <summary>Represents node in XML-document structure.</summary>
		class ListInfo
		{
			XmlNode m_node;
			ListItemInfo m_firstChild;
			ListItemInfo m_lastChild;
			ListItemInfo m_parent;

			/// <summary>
			/// Snapshot of one ul or ol: every child node, text and whitespace included, becomes a
			/// ListItemInfo in a doubly linked chain, and nested lists are built recursively; later
			/// DOM edits do not update it.
			/// </summary>
			public ListInfo(XmlNode node, ListItemInfo parent)
			{
				m_node = node;
				m_parent = parent;
				m_firstChild = null;
				m_lastChild = null;
				Initialize();
			}

			void Initialize()
			{
				XmlNode childNode = m_node.FirstChild;
				ListItemInfo prev = null;
				while (childNode != null)
				{
					ListItemInfo childInfo = new ListItemInfo(childNode, prev);
					if (m_firstChild == null)
						m_firstChild = childInfo;
					childNode = childNode.NextSibling;
					prev = childInfo;
				}

				m_lastChild = prev;
			}

			public XmlNode Node
			{
				get
				{
					return m_node;
				}
			}

			public ListItemInfo FirstChild
			{
				get
				{
					return m_firstChild;
				}
			}

			public ListItemInfo LastChild
			{
				get
				{
					return m_lastChild;
				}
			}

			public ListItemInfo Parent
			{
				get
				{
					return m_parent;
				}
			}

			public bool HasSelectedChildren
			{
				get
				{
					// Recursive: true if any item at any depth below this list is selected.
					for (ListItemInfo inf = m_firstChild; inf != null; inf = inf.NextSibling)
					{
						if (inf.Selected)
							return true;
						if (inf.NestedList != null && inf.NestedList.HasSelectedChildren)
							return true;
					}
					return false;
				}
			}
		}

		/// <summary>
		/// Wraps one child node of a list; the constructor links itself as its predecessor's next
		/// sibling, so creating items in order builds the chain.
		/// </summary>
		class ListItemInfo
		{
			XmlNode m_node;
			bool m_bSelected;
			ListItemInfo m_nextSibling;
			ListItemInfo m_prevSibling;
			ListInfo m_nestedList;

			public ListItemInfo(XmlNode node, ListItemInfo prevSibling)
			{
				m_node = node;
				m_prevSibling = prevSibling;
				if (m_prevSibling != null)
					m_prevSibling.m_nextSibling = this;
				this.Initialize();
			}

			void Initialize()
			{
				// lookup for list containers
				foreach (XmlNode node in m_node.ChildNodes)
					if (XhtmlList.IsListElement(node))
					{
						m_nestedList = new ListInfo(node, this);
						break;
					}

			}

			public XmlNode Node
			{
				get
				{
					return m_node;
				}
			}

			public bool Selected
			{
				get
				{
					return m_bSelected;
				}
				set
				{
					m_bSelected = value;
				}
			}

			public ListItemInfo NextSibling
			{
				get
				{
					return m_nextSibling;
				}
			}

			public ListItemInfo PrevSibling
			{
				get
				{
					return m_prevSibling;
				}
			}

			public ListInfo NestedList
			{
				get
				{
					return m_nestedList;
				}
			}
		}

		/// <summary>
		/// Climbs from a node to its nearest li, the node itself included. Paragraph keeps the last
		/// paragraph element seen on the way, which is the outermost one below that li, or the
		/// outermost in the document when there is no li.
		/// </summary>
		class Pointer
		{
			XmlNode m_node;
			XmlNode m_paraNode;
			XmlNode m_listItemNode;

			public Pointer(XmlNode node, NormeRel editor)
			{
				m_node = node;
				while (node != null)
				{
					if (editor.IsParagraphElement(node.Name))
						m_paraNode = node;
					if (XhtmlList.IsListItemElement(node))
					{
						m_listItemNode = node;
						break;
					}
					node = node.ParentNode;
				}
			}

			public XmlNode Node
			{
				get
				{
					return m_node;
				}
			}

			public XmlNode Paragraph
			{
				get
				{
					return m_paraNode;
				}
			}

			public XmlNode ListItem
			{
				get
				{
					return m_listItemNode;
				}
			}
		}
		#endregion
	}
}
