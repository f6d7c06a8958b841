/*
 * Provides list commands and the list type of the editor's selection by working on the XHTML DOM
 * of the editor document. CanExecute gates Execute. Level changes go to a ListFormatter that is
 * built lazily. Continue and restart numbering edit nodes directly through PreviousList,
 * MergeWithPreviousList and SplitListAtItem. Both DOM edits run inside an editor transaction that
 * is committed on success and rolled back on any exception. The ListFormatter is created from the
 * selection current at first use and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml;
namespace C1.Win.NormeRel
{
	/// <summary>
	/// Available lists execution commands.
	/// </summary>
	public sealed class List
	{
		private NormeRel _editor;
		/// <summary>
		/// Cached by ListTypeControl and null until the first access.
		/// </summary>
		private ListFormatter _listControl;
		/// <summary>
		/// Execute a command.
		/// </summary>
		/// <param name="action">The command to execude.</param>
		public void Execute(Action action)
		{
			// Returns silently when the command is unavailable, so an unavailable action is a
			// no-op rather than an error.
			if (!CanExecute(action))
			{
				return;
			}
			if (action == Action.IncreaseLevel)
			{
				ListTypeControl.Indent();
			}
			else if (action == Action.DecreaseLevel)
			{
				ListTypeControl.Outdent();
			}
			else if (action == Action.ContinueNumbering)
			{
				MergeWithPreviousList();
			}
			else if (action == Action.RestartNumbering)
			{
				SplitListAtItem();
			}
		}

		/// <summary>
		/// Determine if the command can be executed.
		/// </summary>
		/// <param name="action">The command.</param>
		/// <returns>True if command can be executed, false otherwise.</returns>
		public bool CanExecute(Action action)
		{
			if (action == Action.IncreaseLevel)
			{
				return (ListTypeControl.InList && ListTypeControl.CanOutdent);
			}
			else if (action == Action.DecreaseLevel)
			{
				return (ListTypeControl.InList && ListTypeControl.CanOutdentToParent);
			}
			else if (action == Action.ContinueNumbering)
			{
				// Continue is offered whenever PreviousList finds an earlier ordered list for the
				// caret.
				return PreviousList(_editor.Selection) != null;
			}
			else if (action == Action.RestartNumbering)
			{
				return RestartAvailable(_editor.Selection);
			}
			return false;
		}

		/// <summary>
		/// List type of the current selection.
		/// </summary>
		public ListType Type
		{
			get
			{
				// Ordered wins when the formatter reports both kinds, and the type is None outside
				// a list.
				if (ListTypeControl.InList && ListTypeControl.IsOrderedList)
					return ListType.Numbered;
				if (ListTypeControl.InList && ListTypeControl.IsUnorderedList)
					return ListType.Bulleted;
				return ListType.None;
			}
			set
			{
				// Only one branch runs per assignment, and choosing the type already in force does
				// nothing. None first clears an ordered list before trying an unordered one.
				if (!ListTypeControl.CanCreateList)
					return;
				if ((value == ListType.Numbered) && (!ListTypeControl.IsOrderedList))
				{
					ListTypeControl.IsOrderedList = true;
				}
				else if ((value == ListType.Bulleted) && (!ListTypeControl.IsUnorderedList))
				{
					ListTypeControl.IsUnorderedList = true;
				}
				else if ((value == ListType.None) && (ListTypeControl.IsOrderedList))
				{
					ListTypeControl.IsOrderedList = false;
				}
				else if ((value == ListType.None) && (ListTypeControl.IsUnorderedList))
				{
					ListTypeControl.IsUnorderedList = false;
				}
			}
		}
		internal List(NormeRel editor)
		{
			_editor = editor;
		}
		internal bool IsAvailable
		{
			get { return ListTypeControl.InList; }
		}
		private ListFormatter ListTypeControl
		{
			get
			{
				// Built once from the selection at the time of first access, then reused for this
				// object's lifetime.
				if (_listControl == null)
					_listControl = new ListFormatter(_editor, _editor.Selection);
				return _listControl;
			}
		}
		private bool RestartAvailable(C1TextRange range)
		{
			bool ret = false;
			// Multi-segment selections never allow a restart.
			if (range.SegmentCount == 1)
			{
				XmlNode start = range.Start.Node;
				XmlNode end = range.End.Node;
				XmlNode li = DomHelper.FindParent(start, new List<string> { "li" });
				// Restarting needs an li that has an earlier sibling inside an ol, so the first
				// item or an item in a ul yields false. The tag comparison ignores case.
				ret = ((li != null) && (li.PreviousSibling != null) && (string.Compare(li.ParentNode.Name, "ol", true) == 0));
			}
			return ret;
		}
		private bool IsContinueAvailable(C1TextRange range)
		{
			XmlNode node = PreviousList(range);
			return node != null;
		}
		private XmlNode PreviousList(C1TextRange range)
		{
			XmlNode ret = null;
			if (range.SegmentCount == 1)
			{
				XmlNode start = range.Start.Node;
				XmlNode block = start;
				while ((block != null) && (!_editor.IsBlockElement(block.Name)))
					block = block.ParentNode;
				XmlNode li = start;
				while ((li != null) && (string.Compare(li.Name, "li", true) != 0))
					li = li.ParentNode;
				// If the caret sits in an li whose parent is not an ol, neither branch below runs
				// and null is returned.
				XmlNode parent = (li != null) ? li.ParentNode : null;
				if ((parent != null) && (string.Compare(parent.Name, "ol", true) == 0))
				{
					// Walks backward over the list's siblings and stops at the nearest preceding
					// ol.
					for (XmlNode prev = parent.PreviousSibling; prev != null && ret == null; prev = prev.PreviousSibling)
					{
						if (string.Compare(prev.Name, "ol", true) == 0)
							ret = prev;
					}
				}
				else if (parent == null && block != null)
				{
					XmlDocument doc = _editor.Document;
					XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(doc.NameTable);
					// XPath matches unprefixed names only in no namespace, so the root element's
					// namespace is bound to a prefix to find the ol elements.
					xmlnsManager.AddNamespace("xhtml", doc.DocumentElement.NamespaceURI);
					XmlNodeList allLists = doc.DocumentElement.SelectNodes("//xhtml:ol", xmlnsManager);
					// Lists arrive in document order, and the scan stops at the first one for
					// which IsAfter(list, block) is false. The last earlier list sharing the
					// block's parent is kept, so the nearest one wins.
					for (int i = 0; i < allLists.Count; i++)
					{
						XmlNode list = allLists[i];
						if (!DomHelper.IsAfter(list, block))
							break;
						if (list.ParentNode == block.ParentNode)
						{
							ret = list;
						}
					}
				}
			}
			return ret;
		}
		internal void SplitListAtItem()
		{
			_editor.BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
			try
			{
				XmlNode li = DomHelper.FindParent(_editor.Selection.Start.Node, new List<string> { "li" });
				XmlNode list = li.ParentNode;
				XmlDocument doc = list.OwnerDocument;
				XmlNode newList = doc.CreateElement(list.Name, doc.DocumentElement.NamespaceURI);
				// Moving children from the end with PrependChild keeps their order. For example,
				// with items A, B, C, D and the caret in C, the original keeps A, B and the new
				// list gets C, D.
				while (list.LastChild != li)
				{
					newList.PrependChild(list.LastChild);
				}
				newList.PrependChild(li);
				list.ParentNode.InsertAfter(newList, list);
				_editor.CommitTransaction();
			}
			catch
			{
				// Any exception undoes the partial edit, including the one raised when no li
				// encloses the caret and li.ParentNode is read on null.
				_editor.RollbackTransaction();
			}
		}
		internal void MergeWithPreviousList()
		{
			C1TextRange range = _editor.Selection;
			XmlNode list = PreviousList(range);
			if (list == null) return;
			_editor.BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
			try
			{
				XmlNode block = range.Start.Node;
				XmlNode next = list.NextSibling;
				XmlNode last = list.LastChild;
				// Nodes between the previous list and the caret node are moved into that list's
				// last item.
				while (!DomHelper.IsSame(next, block))
				{
					XmlNode node = next;
					next = next.NextSibling;
					last.AppendChild(node);
				}
				// An ol at the caret has its items appended to the previous list and is then
				// removed. Any other node is wrapped in a new li created in the root's namespace.
				if (string.Compare(next.Name, "ol", true) == 0)
				{
					while (next.FirstChild != null)
					{
						list.AppendChild(next.FirstChild);
					}
					next.ParentNode.RemoveChild(next);
				}
				else
				{
					XmlNode li = _editor.Document.CreateElement("li", _editor.Document.DocumentElement.NamespaceURI);
					li.AppendChild(next);
					list.AppendChild(li);
				}
				_editor.CommitTransaction();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
		}
		/// <summary>
		/// Available lists execution commands.
		/// </summary>
		public enum Action
		{
			/// <summary>
			/// Commands list should deepens one level.
			/// </summary>
			IncreaseLevel,

			/// <summary>
			/// Commands list should be cleared.
			/// </summary>
			DecreaseLevel,

			/// <summary>
			/// Command list should continue numbering at the next level.
			/// </summary>
			ContinueNumbering,

			/// <summary>
			/// Command list should restart numbering at the next level.
			/// </summary>
			RestartNumbering
		};

		/// <summary>
		/// List types.
		/// </summary>
		public enum ListType
		{
			/// <summary>
			/// Not a list.
			/// </summary>
			None,
			/// <summary>
			/// Ordered list.
			/// </summary>
			Numbered,

			/// <summary>
			/// Unordered list.
			/// </summary>
			Bulleted
		};
	}
}
