using System;
using System.Collections.Generic;
using System.Xml;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// This class encapsulates a list in selected text.
	/// Provides a list abstraction for C1TextRange.
	/// </summary>
	internal class XhtmlList
	{
		/// <summary>
		/// ListInfo class provides a list abstraction in selected text.
		/// </summary>
		private class ListInfo
		{
			// List node element (ol or ul)
			XmlNode _ln;

			// List items in a list
			ListItemInfo _fc;
			ListItemInfo _lc;

			// List container (item)
			ListItemInfo _parent;

			public ListInfo(XmlNode node, ListItemInfo parent)
			{
				_ln = node;
				_parent = parent;

				_fc = null; // first child
				_lc = null; // last child

				this.Init();
			}

			private void Init()
			{
				XmlNode li = _ln.FirstChild; 
				ListItemInfo psli = null;

				while (li != null)
				{
					ListItemInfo sli = new ListItemInfo(li, psli);

					if (_fc == null)
						_fc = sli;

					li = li.NextSibling;
					psli = sli;
				}

				_lc = psli;
			}

			public XmlNode Node
			{
				get
				{
					return _ln;
				}
			}

			public ListItemInfo FirstChild
			{
				get
				{
					return _fc;
				}
			}

			public ListItemInfo LastChild
			{
				get
				{
					return _lc;
				}
			}

			public ListItemInfo Parent
			{
				get
				{
					return _parent;
				}
			}

			public bool HasSelectedChildren
			{
				get
				{
					ListItemInfo li = _fc;
	
					while (li != null)
					{
						if (li.Selected == true)
							return true;
						else if (li.NestedList != null && li.NestedList.HasSelectedChildren)
							return true;

						li = li.NextSibling;
					}
					return false;
				}
			}
		}

		/// <summary>
		/// ListItemInfo class represents "list item" (li) element.
		/// </summary>
		private class ListItemInfo
		{
			// li element
			XmlNode _ln;

			// selection flag
			bool _sel;

			// siblings
			ListItemInfo _next;
			ListItemInfo _prev;

			// nested list
			ListInfo _nl;

			public ListItemInfo(XmlNode node, ListItemInfo prevSibling)
			{
				_ln = node;
				_prev = prevSibling;

				if (_prev != null)
					_prev._next = this;

				this.Init();
			}

			private void Init()
			{
				foreach (XmlNode cn in _ln.ChildNodes)
				{
					if (XhtmlList.IsListElement(cn))
					{
						_nl = new ListInfo(cn, this);
						break;
					}
				}
			}

			public XmlNode Node
			{
				get
				{
					return _ln;
				}
			}

			public bool Selected
			{
				get
				{
					return _sel;
				}
				set
				{
					_sel = value;
				}
			}

			public ListItemInfo NextSibling
			{
				get
				{
					return _next;
				}
			}

			public ListItemInfo PrevSibling
			{
				get
				{
					return _prev;
				}
			}

			public ListInfo NestedList
			{
				get
				{
					return _nl;
				}
			}
		}

		/// <summary>
		/// Pointer class provides "list abstraction" for given node.
		/// </summary>
		private class Pointer
		{
			// Given node
			XmlNode _n;

			// Paragraph node or closest parent node for this node
			XmlNode _par;

			// List item node or closest parent node for this node
			XmlNode _li;

			public Pointer(XmlNode node, NormeRel editor)
			{
				_n = node;

				for (XmlNode n = node; n != null; n = n.ParentNode)
				{
					if (editor.IsParagraphElement(n.Name))
						_par = n;

					if (XhtmlList.IsListItemElement(n))
					{
						_li = n;
						return;
					}
				}
			}

			public XmlNode Node
			{
				get
				{
					return _n;
				}
			}

			public XmlNode Paragraph
			{
				get
				{
					return _par;
				}
			}

			public XmlNode ListItem
			{
				get
				{
					return _li;
				}
			}
		}

		// Constant strings
		private const string _ol = "ol";
		private const string _ul = "ul";

		// Owner control
		NormeRel _o;

		// Selected text
		C1TextRange _r;

		// Lis information
		ListInfo _li;

		// Start and End pointers
		Pointer _sf, _se;

		bool? _listEnabled;
		bool? _indentEnabled;
		bool? _isOrdered;
		bool? _isUnordered;

		public XhtmlList(NormeRel editor, C1TextRange selection)
		{
			_o = editor;
			_r = selection;
			_li = null;
			
			if (selection.Count == 1)
				this.Init(selection);
		}

		/// <summary>
		/// Is selection inside the list.
		/// </summary>
		public bool IsSelectionInsideList
		{
			get
			{
				return (_li != null ? true : false);
			}
		}

		/// <summary>
		/// Is list operation enabled for selection.
		/// </summary>
		public bool ListEnabled
		{
			get
			{
				if (_listEnabled == null)
					_listEnabled = this.GetListEnabled();

				return (bool)_listEnabled;
			}
		}

		/// <summary>
		/// Is indent operation enabled for selection.
		/// </summary>
		public bool IncreaseIndentEnabled
		{
			get
			{
				if (_indentEnabled == null)
					_indentEnabled = this.GetIndentEnabled();

				bool incrIndentEnabled = (bool)_indentEnabled;
				
				if (incrIndentEnabled && _li != null)
				{
					// Indenting moves the start item under its previous sibling, so the first item
					// of a list can never be indented.
					incrIndentEnabled &= (_sf.ListItem != null && _sf.ListItem.PreviousSibling != null);
				}

				return incrIndentEnabled;
			}
		}

		/// <summary>
		/// Is outdent operation enabled for selection.
		/// </summary>
		public bool DecreaseIndentEnabled
		{
			get
			{
				if (_indentEnabled == null)
					_indentEnabled = this.GetIndentEnabled();

				bool decrIndentEnabled = (bool)_indentEnabled;
				
				if (decrIndentEnabled && _li != null)
				{
					XmlNode parentNode = (_sf.ListItem != null ? _sf.ListItem.ParentNode : null);
					
					// Outdenting is only offered when the start item's list is itself nested
					// inside another list item.
					decrIndentEnabled &= (parentNode != null ? IsListItemElement(parentNode.ParentNode) : false);
				}

				return decrIndentEnabled;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether selection include ordered list.
		/// </summary>
		public bool OrderedList
		{
			get
			{
				if (_isOrdered == null)
					_isOrdered = this.GetOrderedList();

				return (bool)_isOrdered;
			}
			set
			{
				if (!this.ListEnabled)
					return;

				if (_li == null && value == true)
					this.CallListCommand(_ol, value);
				else
					this.ApplyList(value, true, null);
			}
		}

		/// <summary>
		/// Gets a value that indicates whether selection include unordered list.
		/// </summary>
		public bool UnorderedList
		{
			get
			{
				if (_isUnordered == null)
					_isUnordered = this.GetUnOrderedList();

				return (bool)_isUnordered;
			}
			set
			{
				if (!this.ListEnabled)
					return;

				if (_li == null && value == true)
					this.CallListCommand(_ul, value);
				else
					this.ApplyList(value, false, null);
			}
		}

		public void RemoveListStyle()
		{
			if (!this.ListEnabled)
				return;

			XmlNode st = _sf.ListItem;
			// When start and end items sit in different lists, only the start item is touched.
			bool skip = (_sf.ListItem.ParentNode != _se.ListItem.ParentNode);

			for (; st != null; st = st.NextSibling)
			{
				if (st.Attributes != null)
					st.Attributes.RemoveNamedItem("class");

 				if (skip == true)
					break;

				if (st == _se.ListItem)
					break;
			}
		}

		/// <summary>
		/// Increase selected items' level.
		/// </summary>
		public void IncreaseSelectedItemsLevel()
		{
			if (!this.IsSelectionInsideList)
				return;

			_o.BeginTransaction(StringResources.sTransactionApplyFormatting);

			try
			{
				this.IncreaseSelectedItemsLevel(_li);
				
				_o.CommitTransaction();
			}
			catch
			{
				_o.RollbackTransaction();
			}
		}

		/// <summary>
		/// Decrease selected items' level.
		/// </summary>
		public void DecreaseSelectedItemsLevel()
		{
			if (!this.IsSelectionInsideList)
				return;

			_o.BeginTransaction(StringResources.sTransactionApplyFormatting);

			try
			{
				this.DecreaseSelectedItemsLevel1(_li);
				
				_o.CommitTransaction();
			}
			catch
			{
				_o.RollbackTransaction();
			}
		}

		private void Init(C1TextRange selection)
		{
			_sf = new Pointer(selection.Start.Node, _o); // Start pointer
			_se = new Pointer(selection.End.Node, _o); // End pointer

			XmlNode commonParent = null;
			if (_sf.ListItem != null && _se.ListItem != null)
			{
				if (_sf.ListItem == _se.ListItem)
				{
					commonParent = _sf.ListItem.ParentNode;
				}
				else
				{
					// If one item contains the other, the common parent found is that item, so
					// step up once more to reach the enclosing list.
					commonParent = XmlNodeHelper.GetCommonParent(_sf.ListItem, _se.ListItem);
					if (commonParent == _sf.ListItem || commonParent == _se.ListItem)
						commonParent = commonParent.ParentNode;
				}
			}

			if (IsListElement(commonParent))
			{
				_li = new ListInfo(commonParent, null);

				List<ListItemInfo> itemInfos = new List<ListItemInfo>();
				
				// Items are collected in document order including nested ones, so selection
				// marking follows what the reader sees.
				this.DepthFirst(_li, itemInfos);

				bool li_start = false;

				foreach (ListItemInfo lip in itemInfos)
				{
					// Marking starts at the start item and stays on until the end item; every item
					// after the start is selected up to and including the end.
					li_start |= (lip.Node == _sf.ListItem);
					lip.Selected = li_start;

					if (lip.Node == _se.ListItem)
						break;
				}
			}
		}

		private static bool IsListElement(XmlNode node)
		{
			return (node != null
				&& (string.Compare(node.Name, _ol, true) == 0 || string.Compare(node.Name, _ul, true) == 0));
		}

		private static bool IsListItemElement(XmlNode node)
		{
			return (node != null && string.Compare(node.Name, "li", true) == 0);
		}

		private XmlNode GetParentListItem(XmlNode node)
		{
			XmlNode li = node;
			while (li != null && !IsListItemElement(li))
				li = li.ParentNode;

			return li;
		}


        /// <summary>
        /// Gets selected item node.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private ListItemInfo GetSelectedItemNode(ListInfo parent)
        {
            ListItemInfo li = parent.FirstChild;
            while (li != null)
            {
                if (li.Selected == true)
                    return li;

                li = li.NextSibling;
            }
            return null;
        }

		/// <summary>
		/// Depth first search.
		/// </summary>
		private void DepthFirst(ListInfo list, List<ListItemInfo> itemInfo)
		{
			ListItemInfo li = list.FirstChild;

			while (li != null)
			{
				itemInfo.Add(li);
				if (li.NestedList != null)
					this.DepthFirst(li.NestedList, itemInfo);

				li = li.NextSibling;
				}
			}

		/// <summary>
		/// Gets nested list node on given item.
		/// </summary>
		private XmlNode GetNestedListCollection(ListItemInfo item)
		{
			// Find or create a list collection within a container

			XmlNode lc = null;
			// An existing nested list is reused only when it is the item's last child; otherwise a
			// new list is appended, so moved items land after all current content.
			if (item.NestedList != null && item.Node.LastChild == item.NestedList.Node)
			{
				lc = item.NestedList.Node;
		}
		else
		{
				XmlDocument doc = _li.Node.OwnerDocument;

				// The new list copies the root list's tag name, so nested levels keep the outer
				// list's ordered or unordered type.
				lc = doc.CreateElement(_li.Node.Name, doc.DocumentElement.NamespaceURI);
				item.Node.AppendChild(lc);
			}

			return lc;
		}

		/// <summary>
		/// Find the deepest selected list.
		/// </summary>
		private ListInfo FindCandidate(ListInfo list)
		{
			ListInfo lc = null;
			
			if (list != null && list.HasSelectedChildren)
			{
				lc = list;
				// Walk down through last children while the last child is not selected, so the
				// result is the deepest list whose tail holds the selection.
				while (lc != null && lc.LastChild.Selected == false)
				{
					if (lc.LastChild.NestedList == null)
						break;

					lc = lc.LastChild.NestedList;
				}
			}

			return lc;
		}

		/// <summary>
		/// Unnest given item
		/// </summary>
		private void UnNestItem(ListItemInfo item)
		{
			// Clean up and put nested items outside the content node
			
			XmlNode list = item.Node.ParentNode;
			ListItemInfo ni = item.NestedList.FirstChild;
			ListItemInfo psi = null;
			
			while (ni != null)
			{
				// Only the last selected nested item is remembered; unselected nested items are
				// moved up to the item's own list, after its existing siblings.
				if (ni.Selected)
					psi = ni;
				else
					list.AppendChild(ni.Node);
				
				ni = ni.NextSibling;
			}

			if (psi != null && psi.NestedList != null)
				this.UnNestItem(psi);

			ListInfo nl = item.NestedList;
			// A nested list left with no children is removed, so no empty ol or ul stays behind.
			if (!nl.Node.HasChildNodes)
				nl.Node.ParentNode.RemoveChild(nl.Node);
		}

		/// <summary>
		/// Increase level of the items in <paramref name="list"/>.
		/// </summary>
		/// <param name="list"></param>
		private void IncreaseSelectedItemsLevel(ListInfo list)
		{
			if (list == null)
				return;

			ListItemInfo xami = GetSelectedItemNode(list);
			// The first selected item needs a previous sibling to nest under; with none, nothing
			// at this level moves.
			if (xami != null && xami.PrevSibling != null)
			{
				// Indent the first "Selected" item

				ListItemInfo xai = xami;
				ListItemInfo xapi = xami.PrevSibling;

				XmlNode nlc = GetNestedListCollection(xapi);

				// Lists already nested in the target sibling are indented first, before the
				// selected items are appended to it.
				ListInfo noi = FindCandidate(xapi.NestedList);
				if (noi != null)
					this.IncreaseSelectedItemsLevel(noi);

				ListItemInfo li = xai;
                ListItemInfo pli = null;

				while (li != null && li.Selected)
				{
					// Appending moves each node out of its current list, but the ListItemInfo
					// siblings links still follow the original order, so the walk goes on
					// correctly.
					nlc.AppendChild(li.Node);
					pli = li;
					li = li.NextSibling;
				}

				// The last moved item's own nested children are pulled up to its level so they
				// stay siblings after the indent.
				if (pli != null && pli.NestedList != null)
					this.UnNestItem(pli);
			}
		}

		/// <summary>
		/// Nests the items that follow the last selected item into that item.
		/// </summary>
		/// <param name="list"></param>
		private void DecreaseSelectedItemsLevel(ListInfo list)
		{
			if (list == null)
				return;

			ListItemInfo li = list.LastChild;

			// Find the last selected item; items after it must stay below it once it moves out.
			while (li != null && !li.Selected)
				li = li.PrevSibling;

			if (li != null && li.NextSibling != null)
			{
				// Nest the ListItems after the "Selected" items

				XmlNode nl = GetNestedListCollection(li);

				// Following items are nested into the last selected item so they keep their place
				// in reading order after the outdent.
				for (ListItemInfo x = li.NextSibling; x != null; x = x.NextSibling)
					nl.AppendChild(x.Node);
			}

			if (li != null && li.NestedList != null)
				this.DecreaseSelectedItemsLevel(li.NestedList);
		}

		/// <summary>
		/// Decrease level of selected items in the list
		/// </summary>
		/// <param name="list"></param>
		private void DecreaseSelectedItemsLevel1(ListInfo list)
		{
			if (list == null)
				return;

			XmlNode nc = list.Node.ParentNode;

			// Outdent only applies when this list lives inside a list item; a top-level list is
			// left as it is.
			if (IsListItemElement(nc))
			{
				ListItemInfo li = GetSelectedItemNode(list);

				if (li != null && li.PrevSibling != null)
				{
					ListInfo noi = FindCandidate(li.PrevSibling.NestedList);
					if (noi != null)
						DecreaseSelectedItemsLevel1(noi);
				}

				// Each outdented item goes after the parent item, and tail advances so several
				// items keep their order, for example items B and C go right after parent A as A,
				// B, C.
				XmlNode tail = nc; // tail.nextNode == item to insert

				ListItemInfo xi = li;
				while (xi != null && xi.Selected == true)
				{
					nc.ParentNode.InsertAfter(xi.Node, tail);
					tail = xi.Node;
					xi = xi.NextSibling;
				}

				this.DecreaseSelectedItemsLevel(list);

				// Remove the nested list if outdenting emptied it.
				if (!list.Node.HasChildNodes)
					list.Node.ParentNode.RemoveChild(list.Node);
			}
		}

		private bool GetListEnabled()
		{
			bool ile = true;

            if (_li != null)
            {
                bool xccli = this.CanConvertSelectionIntoList();
                bool xali = this.IsSelectionInsideList1();
                ile = (xali || xccli);
            }

			return ile;
		}

		private bool GetIndentEnabled()
		{
			bool iie = true;

			if (_li != null)
			{
				iie = this.IsSelectionInsideList1();
			}

			return iie;
		}

		/// <summary>
		/// Checks if the selection is an ordered list.
		/// </summary>
		/// <returns></returns>
		private bool GetOrderedList()
		{
            // The tag check on the range alone is not enough; the start item's own list must also
            // be ol.
            bool xo = this.ListEnabled && _r != null && _r.IsTagApplied("ol");

			if (xo)
				xo = (this.IsSelectionInsideList1() && string.Compare(_sf.ListItem.ParentNode.Name, "ol", true) == 0);

			return xo;
		}

		private bool GetUnOrderedList()
		{
			bool xi = this.ListEnabled && _r != null && _r.IsTagApplied("ul");

			if (xi)
				xi = (this.IsSelectionInsideList1() && string.Compare(_sf.ListItem.ParentNode.Name, "ul", true) == 0);

			return xi;
		}

		/// <summary>
		/// Can we convert selection into unordered list.
		/// </summary>
		/// <returns></returns>
		private bool CanConvertSelectionIntoList()
		{
            bool ccr = _sf.ListItem != null 
				&& _sf.ListItem == _se.ListItem 
				&& _sf.Paragraph != null 
				&& _se.Paragraph != null 
				&& _sf.Paragraph.ParentNode == _se.Paragraph.ParentNode;

			if (ccr)
			{
				// Every sibling from the start paragraph up to the end paragraph must be a
				// paragraph element; any other node makes the selection unconvertible.
				for (XmlNode xn = _sf.Paragraph; xn != null && xn != _se.Paragraph; xn = xn.NextSibling)
				{
					if (!_o.IsParagraphElement(xn.Name))
					{
						ccr = false;
						break;
					}
				}
			}

			return ccr;
		}

        /// <summary>
        /// Is content selected within 1 list.
        /// </summary>
        /// <returns></returns>
        private bool IsSelectionInsideList1()
        {
            if (_sf == null || _se == null)
                return false;

            XmlNode startLi = _sf.ListItem; 
            XmlNode endLi = _se.ListItem;

            bool withinList = (startLi != null && endLi != null);

            // Start and end items in the same list count as one list.
            if (withinList && startLi.ParentNode == endLi.ParentNode)
				withinList = true;
            else if (withinList && endLi.NextSibling == null && XmlNodeHelper.AreNodesInParentChildRelationship(startLi, endLi))
            {
                // "edge" case where endLi is the last descendent node (not sibling-only) of startLi

                XmlNode currentNode = endLi.ParentNode;

                // Climb from the end item while each node is the last child and still under the
                // start item; reaching the start item means the end lies at the very end of its
                // content.
                for ( ; currentNode != null && (currentNode.NextSibling == null && XmlNodeHelper.AreNodesInParentChildRelationship(startLi, currentNode)); currentNode = currentNode.ParentNode) { }

                withinList = (currentNode == startLi);
            }

			if (withinList)
			{
				bool s = IsStartPointerWithinListItem(_sf.Paragraph, _sf.ListItem);
				bool e = (_sf.ListItem == _se.ListItem && IsStartPointerWithinListItem(_se.Paragraph, _se.ListItem));

				// The start must be at the beginning of its item, and the end either in the same
				// item at its start or at the end of its item's content.
				withinList = (s && (e || IsEndPointerAtTheEndOfContent(_se.Paragraph, _se.ListItem)));
			}

            return withinList;
        }

		/// <summary>
		/// Apply or remove list on selection.
		/// </summary>
		/// <param name="command">List element name.</param>
		/// <param name="apply"></param>
		internal void CallListCommand(string command, bool apply)
		{
            C1TextRange sr = _o.GetSelectionRanges();
            if (sr.Count == 0) // no selection
                return;

            _o.BeginTransaction(apply ? StringResources.sTransactionApplyFormatting : StringResources.sTransactionRemoveFormatting);

			try
			{
                // Existing formatting of this command is cleared first; when removing a list, this
                // is the whole operation.
                sr.RemoveFormatting(command, new Range.RemoveStyleBehaviour(apply));

				if (apply == true)
				{
					if (command == _ol)
	{
                        sr.RemoveFormatting(_ul, new Range.RemoveStyleBehaviour(apply));
					}
					else if (command == _ul)
					{
                        sr.RemoveFormatting(_ol, new Range.RemoveStyleBehaviour(apply));
					}

                    sr.ApplyFormatting(command, null, null);

                    if (sr.Count == 1)
                    {
                        XmlNode ln = sr.Node;

                        while (ln != null && !XhtmlList.IsListElement(ln))
                            ln = ln.ParentNode;

                        if (XhtmlList.IsListElement(ln))
                        {
                            // Merge the new list with a same-named neighbour so adjacent lists of
                            // one type join.
                            this.Normalize(ln);
                        }
                    }
                }

				_o.CommitTransaction();
			}
			catch
			{
				_o.RollbackTransaction();
			}
		}

        /// <summary>
        /// Apply list on selection.
        /// </summary>
        /// <param name="apply"></param>
        /// <param name="isOrdered"></param>
        /// <param name="csClass"></param>
        private void ApplyList(bool apply, bool isOrdered, string csClass)
        {
            _o.BeginTransaction(apply ? StringResources.sTransactionApplyFormatting : StringResources.sTransactionRemoveFormatting);
            
            try
            {
				if (apply == true)
				{
					if (this.IsSelectionInsideList1())
					{
						XmlNode cl = _sf.ListItem.ParentNode; //  current list

						// A class alone is applied in place only when the list type already
						// matches; any other case rebuilds the items into a new list.
						bool sameType = (string.Compare(cl.Name, isOrdered ? _ol : _ul, true) == 0);

						if (sameType && !string.IsNullOrEmpty(csClass))
							this.ApplyClassToSelectedListItems(csClass);
						else
							this.ConvertCurrentListItemIntoSpecificListItem(isOrdered, csClass);
					}
					else
					{
						this.ConvertRegularContentIntoSpecificList(isOrdered, csClass);
					}
				}
				else
				{
					this.RemoveCurrentListItem();
				}

                _o.CommitTransaction();
            }
            catch
            {
                _o.RollbackTransaction();
            }
        }

		private void ConvertRegularContentIntoSpecificList(bool isOrdered, string csClass)
		{
			XmlNode pn = _sf.Paragraph.PreviousSibling;				
			XmlDocument xDoc = _sf.Paragraph.OwnerDocument;

			// Create a new list collection
			XmlNode c = xDoc.CreateElement(isOrdered ? _ol : _ul, xDoc.DocumentElement.NamespaceURI);
			// The new list takes the start paragraph's place: after its previous sibling, or
			// before it when it is first.
			if (pn != null)
				pn.ParentNode.InsertAfter(c, pn);
			else
				_sf.Paragraph.ParentNode.InsertBefore(c, _sf.Paragraph);

			List<XmlNode> sn = new List<XmlNode>();

			// Set the "list" item contents

			XmlNode nx;
			for (XmlNode xn = _sf.Paragraph; xn != null; xn = nx)
			{
				nx = xn.NextSibling;

				XmlNode li = null;
				// Plain paragraphs with no class or style give up their content to a new li and
				// are removed later; any other node is wrapped whole.
				bool p = (_o.IsParagraphElement(xn.Name) && xn.Attributes.GetNamedItem("class") == null) && xn.Attributes.GetNamedItem("style") == null;
				
				if (p == true)
				{	
					li = XmlNodeHelper.EncloseSiblingNodesInElement(xn.FirstChild, xn.LastChild, "li");
					sn.Add(xn);
				}
				else
					li = XmlNodeHelper.EncloseNodeInElement(xn, "li");

				if (!string.IsNullOrEmpty(csClass))
                    XmlNodeHelper.SetAttribute(li, "class", csClass);

				c.AppendChild(li);

				// Stop after the end paragraph; the loop would otherwise run to the last sibling.
				if (xn == _se.Paragraph)
					break;
			}

			// Remove any paragraphs (element with matching type and no attrs)
			foreach (XmlNode xn in sn)
				xn.ParentNode.RemoveChild(xn);

			this.Normalize(c);
		}

		private void ApplyClassToSelectedListItems(string csClass)
		{
			XmlNode st = _sf.ListItem;
			bool skip = (_sf.ListItem.ParentNode != _se.ListItem.ParentNode);

			for (; st != null; st = st.NextSibling)
			{
				XmlNodeHelper.SetAttribute(st, "class", csClass);

				if (skip == true)
					break;

				if (st == _se.ListItem)
					break;
			}
		}

		private void ConvertCurrentListItemIntoSpecificListItem(bool isOrdered, string csClass)
		{
			// Find out list item containing selection and its coordination on current list

			XmlNode xn = _sf.ListItem;

			// Find out current list

			XmlNode cl = xn.ParentNode;

			// Find out where to store the new list items

			XmlNode ln = _sf.ListItem.PreviousSibling; // left node
			XmlNode rn = _se.ListItem.NextSibling; // right node

			// Find out if the conversion is in the middle of the list

			XmlNode li = (ln == null) ? cl.PreviousSibling : cl;

			// Split the list if the selection is in the middle

			if (ln != null && rn != null)
				this.SplitListAtListItem(cl, rn);

			// Create a new list collection

			XmlDocument doc = cl.OwnerDocument;
			XmlNode c = doc.CreateElement(isOrdered ? _ol : _ul, doc.DocumentElement.NamespaceURI);

			// Position the list

			if (li != null) // The list contains items before selection
				li.ParentNode.InsertAfter(c, li);
			else
				cl.ParentNode.InsertBefore(c, cl);

			// Set the list item contents

			bool skipOne = (_sf.ListItem.ParentNode != _se.ListItem.ParentNode);

			while (xn != null)
			{
				XmlNode st = xn;
				xn = xn.NextSibling;

				if (st.Attributes != null)
					st.Attributes.RemoveNamedItem("class");

				if (!string.IsNullOrEmpty(csClass))
                    XmlNodeHelper.SetAttribute(st, "class", csClass);

				c.AppendChild(st);

				if (skipOne == true)
					break;

				if (st == _se.ListItem)
					break;
			}

			// Remove the existing <ol> or <ul>

			if (!cl.HasChildNodes)
				cl.ParentNode.RemoveChild(cl);

			// Join with an adjacent list of the same type so, for example, converting the last
			// item of an ol to an ul merges with a following ul.
			this.Normalize(c);
		}

		private void RemoveCurrentListItem()
		{
			// Find a item containing selection

			XmlNode xn = _sf.ListItem;
			
			// Find the current list node
			XmlNode cl = xn.ParentNode;

			// Find out item container for selection

			XmlNode pn = _sf.ListItem.PreviousSibling;
			XmlNode rn = _se.ListItem.NextSibling;

			XmlNode li = (pn == null) ? cl.PreviousSibling : cl;
			bool skipOne = (_sf.ListItem.ParentNode != _se.ListItem.ParentNode);

			XmlDocument doc = cl.OwnerDocument;

			if (pn != null && rn != null)
				this.SplitListAtListItem(cl, rn);

			List<XmlNode> ril = new List<XmlNode>();

			// Set the list item contents

			while (xn != null)
			{
				while (xn.HasChildNodes)
				{
					XmlNode pn1 = null;

					// pick a new node from a list item
					XmlNode st = xn.FirstChild;

					// Runs of adjacent inline nodes are wrapped in one p so text does not end up
					// loose among blocks.
					if (IsInlineNode(st)) // We should try to wrap the inlines
					{
						pn1 = doc.CreateElement("p", doc.DocumentElement.NamespaceURI);

						while (st != null && this.IsInlineNode(st))
						{
							XmlNode xn1 = st;
							st = st.NextSibling;

							pn1.AppendChild(xn1);
						}
					}
					else
						pn1 = st;

					if (li != null)
					{
						li.ParentNode.InsertAfter(pn1, li);
					}
					else
					{
						cl.ParentNode.InsertBefore(pn1, cl);
					}

					// Each moved block becomes the anchor for the next, so item content keeps its
					// order outside the list.
					li = pn1;
				}

				// Emptied items are removed after the loop so sibling walking is not disturbed.
				ril.Add(xn);

				if (!skipOne && xn != _se.ListItem)
					xn = xn.NextSibling;
				else
					break;
			}

			// Remove tree
			foreach (XmlNode rn1 in ril)
				rn1.ParentNode.RemoveChild(rn1);

			if (!cl.HasChildNodes)
				cl.ParentNode.RemoveChild(cl);
		}

		/// <summary>
		/// Splits the list into 2 parts.
		/// A left part will contain all sibling nodes on the left of <paramref name="spn"/>.
		/// A right part will contain <paramref name="spn"/> and all sibling nodes on the right of it.
		/// </summary>
		/// <param name="cn"></param>
		/// <param name="spn"></param>
		private void SplitListAtListItem(XmlNode cn, XmlNode spn)
		{
			XmlDocument doc = cn.OwnerDocument;
			// The right part takes the same tag as the original so the list type is kept.
			XmlNode c = doc.CreateElement(cn.Name, doc.DocumentElement.NamespaceURI);

			// Left part of "split" will remain in place...
			// Insert our new split list after the LHS list.
			cn.ParentNode.InsertAfter(c, cn);

			XmlNode rn = spn;

			// Extract our "Selected list items" and place into the new list node
			while (rn != null)
			{
				XmlNode rn1 = rn;

				rn = rn.NextSibling;
				c.AppendChild(rn1);
			}
		}

		// Merge siblings
		private void Normalize(XmlNode cc)
		{
			// Move siblings
			
			XmlNode pn = cc.PreviousSibling;

			// A same-named previous sibling absorbs this list, which then stands for the merged
			// list in the next-sibling step.
			if (pn != null && string.Compare(cc.Name, pn.Name, true) == 0)
		{
				while (cc.HasChildNodes)
				pn.AppendChild(cc.FirstChild);
			
				cc.ParentNode.RemoveChild(cc);
				cc = pn;
			}

			// Move siblings
			
			XmlNode nn = cc.NextSibling;

			if (nn != null && string.Compare(cc.Name, nn.Name, true) == 0)
		{
				while (nn.HasChildNodes)
					cc.AppendChild(nn.FirstChild);
			
				nn.ParentNode.RemoveChild(nn);
			}
		}

		private bool IsInlineNode(XmlNode node)
		{
			return (node != null 
				&& (XmlNodeHelper.IsTextNode(node) || _o.IsInlineElement(node.Name) || XmlNodeHelper.IsObjectTag(node.Name)));
		}

		private bool IsStartPointerWithinListItem(XmlNode spara, XmlNode sli)
		{
			bool r = (spara == null);

			if (r == false)
			{
				XmlNode xn = spara;
				// Climb while each node is a first child, treating a preceding colgroup as absent,
				// until reaching the item's first child; arriving there means the start is at the
				// item's beginning.
				while (xn != null && (xn.PreviousSibling == null || string.Compare(xn.PreviousSibling.Name, "colgroup", true) == 0) && xn != sli.FirstChild)
					xn = xn.ParentNode;

				r = (xn == sli.FirstChild);
			}

			return r;
		}

		private bool IsEndPointerAtTheEndOfContent(XmlNode ePara, XmlNode eLi)
		{
			XmlNode last = eLi.LastChild;

			if (ePara != null) // child node is matched
			{
				XmlNode st = ePara;
				while (st != null && st.NextSibling == null && st != last)
					st = st.ParentNode;

				return (st == last);
			}
			else // child node not matched -> need to decide if it's terminator
			{
				// With no paragraph matched, an empty item or one ending in inline content counts
				// as ended.
				if (last == null)
					return true;

				if (this.IsInlineNode(last))
					return true;
			}

			return false;
		}

	}
}
