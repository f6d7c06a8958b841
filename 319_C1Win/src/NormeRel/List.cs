/*
 * Provides list commands for the editor's current selection: raising or lowering the nesting
 * level, continuing or restarting ordered-list numbering, and switching between numbered, bulleted
 * and no list. Level and type changes go through an XhtmlList that is created on first use from
 * the editor and its selection at that moment. The numbering commands rewrite the XHTML tree
 * directly inside an editor transaction, and any exception rolls that transaction back. Execute
 * checks CanExecute first, so a numbering command runs only when its search around the selection
 * start finds a target.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal;
using System.Xml;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel
{
	public sealed class List
	{
		public enum Action
		{
			IncreaseLevel = 0,
			DecreaseLevel,
			ContinueNumbering,
			RestartNumbering
		}

		public enum ListType
		{
			None = 0,
			Numbered,
			Bulleted
		}
 
		NormeRel _editor = null;
		/// <summary>
		/// Created lazily by ListHelper and then reused, so it keeps the selection object that
		/// existed when it was first needed.
		/// </summary>
		XhtmlList _listHelper = null;

		internal List(NormeRel editor)
		{
			_editor = editor;
		}

		public void Execute(Action action)
		{
			if (!CanExecute(action))
				return;
			if (action == Action.IncreaseLevel)
			{
				ListHelper.IncreaseSelectedItemsLevel();
			}
			else
				if (action == Action.DecreaseLevel)
				{
					ListHelper.DecreaseSelectedItemsLevel();
				}
				else
					if (action == Action.ContinueNumbering)
						ContinueNumbering();
					else
						if (action == Action.RestartNumbering)
							RestartNumbering();
		}

		/// <summary>
		/// Level changes need the selection inside a list and the helper's matching indent flag.
		/// The numbering commands are decided from the XML around the selection start. Any other
		/// value returns false.
		/// </summary>
		public bool CanExecute(Action action)
		{
			if (action == Action.IncreaseLevel)
			{
				return ListHelper.IsSelectionInsideList && ListHelper.IncreaseIndentEnabled;
			}
			if (action == Action.DecreaseLevel)
			{
				return ListHelper.IsSelectionInsideList && ListHelper.DecreaseIndentEnabled;
			}
			if (action == Action.ContinueNumbering)
				return CanContinueNumbering(_editor.Selection);
			if (action == Action.RestartNumbering)
				return CanRestartNumbering(_editor.Selection);
			return false;
		}

		public ListType Type
		{
			get
			{
				// When both flags are set, Numbered wins because the ordered check comes first.
				if (ListHelper.IsSelectionInsideList && ListHelper.OrderedList)
					return ListType.Numbered;
				else if (ListHelper.IsSelectionInsideList && ListHelper.UnorderedList)
					return ListType.Bulleted;
				else
					return ListType.None;
			}
			set
			{
				// At most one flag changes per assignment, and nothing changes unless the helper
				// reports lists as enabled. For None, the ordered flag is cleared if it is set;
				// otherwise the unordered flag is cleared. Assigning the current type does
				// nothing.
				if (ListHelper.ListEnabled)
				{
					if (value == ListType.Numbered && !ListHelper.OrderedList)
						ListHelper.OrderedList = true;
					else if (value == ListType.Bulleted && !ListHelper.UnorderedList)
						ListHelper.UnorderedList = true;
					else if (value == ListType.None && ListHelper.OrderedList)
						ListHelper.OrderedList = false;
					else if (value == ListType.None && ListHelper.UnorderedList)
						ListHelper.UnorderedList = false;
				}

			}
		}

		internal bool SelectionInsideList
		{
			get
			{
				return ListHelper.IsSelectionInsideList;
			}
		}

		XhtmlList ListHelper
		{
			get
			{
				if (_listHelper == null)
					_listHelper = new XhtmlList(_editor, _editor.Selection);
				return _listHelper;
			}
		}

		/// <summary>
		/// Restart is allowed only for a single range whose start is inside an li that has a
		/// previous sibling and whose parent is an ol, compared case-insensitively. The first item
		/// of a list can never restart, because nothing precedes it.
		/// </summary>
		bool CanRestartNumbering(C1TextRange selection)
		{
			bool result = false;
			if (selection.Count == 1)
			{
				XmlNode start = selection.Start.Node;
                XmlNode parentListItem = XmlNodeHelper.GetParentWithName(start, new List<string>(new string[] {"li"}));
				result = parentListItem != null && parentListItem.PreviousSibling != null && string.Compare(parentListItem.ParentNode.Name, "ol", true) == 0;
			}
			return result;
		}

		bool CanContinueNumbering(C1TextRange selection)
		{
			return GetListToContinueNumbering(selection) != null;
		}

		/// <summary>
		/// Returns the ol whose numbering the selection would extend, or null for multi-range
		/// selections. If the start is in an li of an ol, the nearest earlier ol sibling of that
		/// list is used. If the start is in no li but inside a paragraph element, the result is the
		/// last ol that comes before the paragraph and shares its parent. For example, in body: ol
		/// A, p, ol B, p(selected), the result is B. An li inside a ul gives null.
		/// </summary>
		XmlNode GetListToContinueNumbering(C1TextRange selection)
		{
			XmlNode result = null;
			if (selection.Count == 1)
			{
				XmlNode start = selection.Start.Node;
				XmlNode paragraph = start;
				while (paragraph != null && !_editor.IsParagraphElement(paragraph.Name))
					paragraph = paragraph.ParentNode;

				XmlNode listItem = start;
				while (listItem != null && string.Compare(listItem.Name, "li", true) != 0)
					listItem = listItem.ParentNode;

				XmlNode list = (listItem != null) ? listItem.ParentNode : null;
				if (list != null && string.Compare(list.Name, "ol", true) == 0)
				{
					XmlNode listToContinueNumbering = list.PreviousSibling;
					while (listToContinueNumbering != null && result == null)
					{
						if (string.Compare(listToContinueNumbering.Name, "ol", true) == 0)
							result = listToContinueNumbering;
						listToContinueNumbering = listToContinueNumbering.PreviousSibling;
					}
				}
				else if (list == null && paragraph != null)
				{
					XmlDocument xhtmlDoc = _editor.Document;
					XmlNamespaceManager nsmgr = new XmlNamespaceManager(xhtmlDoc.NameTable);
					// XPath 1.0 matches unprefixed names only to elements with no namespace, so a
					// prefix is mapped to the root element's namespace.
					nsmgr.AddNamespace("xhtml", xhtmlDoc.DocumentElement.NamespaceURI);
					XmlNodeList lists = xhtmlDoc.DocumentElement.SelectNodes("//xhtml:ol", nsmgr);
					for (int i = 0; i < lists.Count; i++)
					{
						XmlNode nextList = lists[i];
						// SelectNodes returns the ol elements in document order, and the scan
						// stops at the first one for which this check fails.
						if (!XmlNodeHelper.AreNodesInRightOrder(nextList, paragraph))
							break;
						if (nextList.ParentNode == paragraph.ParentNode)
							result = nextList;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Splits the ol at the item that contains the selection start. That item and every item
		/// after it move, in order, into a new element with the same name, inserted right after the
		/// original. For items 1 to 5 with the selection in item 3, the original keeps 1 and 2 and
		/// the new list holds 3, 4 and 5. Any exception rolls the transaction back.
		/// </summary>
		internal void RestartNumbering()
		{
			_editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
			try
			{
                XmlNode lastParentListItem = XmlNodeHelper.GetParentWithName(_editor.Selection.Start.Node, new List<string>(new string[] { "li" }));
				XmlNode parentList = lastParentListItem.ParentNode;
				XmlDocument doc = parentList.OwnerDocument;
				// The new list is created in the root element's namespace, so it belongs to the
				// same XHTML namespace as the rest of the document.
				XmlNode newParentList = doc.CreateElement(parentList.Name, doc.DocumentElement.NamespaceURI);
				// Items are taken from the end and prepended, which keeps their original order in
				// the new list.
				while (parentList.LastChild != lastParentListItem)
					newParentList.PrependChild(parentList.LastChild);
				newParentList.PrependChild(lastParentListItem);
				parentList.ParentNode.InsertAfter(newParentList, parentList);
				_editor.CommitTransaction();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Joins the selection's block to the list found by GetListToContinueNumbering. Siblings
		/// between that list and the block containing the selection start are appended into the
		/// list's last item. If the containing block is an ol, its items move into the found list
		/// and the emptied ol is removed. Otherwise the block is wrapped in a new li and appended.
		/// For ol A, p X, ol B(selected), X goes into A's last item and B's items join A.
		/// </summary>
		internal void ContinueNumbering()
		{
			C1TextRange selection = _editor.Selection;
			XmlNode parentList = GetListToContinueNumbering(selection);
			if (parentList == null)
				return;
			_editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
			try
			{
				XmlNode start = selection.Start.Node;
				XmlNode nodeToMove = parentList.NextSibling;
				XmlNode lastItem = parentList.LastChild;
				while (!XmlNodeHelper.AreNodesInParentChildRelationship(nodeToMove, start))
				{
					// The next sibling is read before AppendChild moves the node, because the
					// moved node no longer sits among these siblings.
					XmlNode nextNodeToMove = nodeToMove;
					nodeToMove = nodeToMove.NextSibling;
					lastItem.AppendChild(nextNodeToMove);
				}
				
				if (string.Compare(nodeToMove.Name, "ol", true) == 0)
				{
					while (nodeToMove.FirstChild != null)
						parentList.AppendChild(nodeToMove.FirstChild);
					nodeToMove.ParentNode.RemoveChild(nodeToMove);
				}
				else
				{
					XmlNode listItem = _editor.Document.CreateElement("li", _editor.Document.DocumentElement.NamespaceURI);
					listItem.AppendChild(nodeToMove);
					parentList.AppendChild(listItem);
				}
				_editor.CommitTransaction();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
		}
	}
}
