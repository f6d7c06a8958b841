#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A DataHandler which is used to handler the node list.
	/// </summary>
	internal class GroupNodeListDataHandler : DataHandler
	{
		// The list of group nodes.
		private GroupNodeList _groupNodes;

		// Data handler which provides the base data.
		private DataHandler _baseDataHandler;

		// Number of records.
		private int _recordCount;

		// Number of levels.
		private int _levelCount;

		// Indices of the elements in _lists, used by all methods.
		private int[] _indices;

		// A list of current node lists.
		private IGroupNodeList[] _lists;

		/// <summary>
		/// Creates a new instance of the GroupNodeListDataHandler class.
		/// </summary>
		/// <param name="groupNodes">A list of group nodes.</param>
		/// <param name="baseDataHandler">DataHandler to use for the actual data.</param>
		public GroupNodeListDataHandler(GroupNodeList groupNodes, DataHandler baseDataHandler)
		{
			this._groupNodes = groupNodes;
			this._baseDataHandler = baseDataHandler;
			this._recordCount = this._groupNodes.GetRecordCount();
			this._levelCount = this._groupNodes.GetLevelCount();

			// One slot per group level plus one for the bookmark list of the innermost group; for
			// two levels, slots 0 and 1 hold group lists and slot 2 the bookmarks.
			this._indices = new int[this._levelCount + 1];
			this._lists = new IGroupNodeList[this._levelCount + 1];

			// Fields come from the base handler, which is positioned on each record through
			// BaseDataHandlerSetBookmark.
			m_Fields = baseDataHandler.Fields;
		}

		/// <summary>
		/// Sets the bookmark of the child dataHandler according to the current indices and lists.
		/// </summary>
		private void BaseDataHandlerSetBookmark()
		{
			// The innermost list holds bookmarks of the base handler; the index into it chooses
			// the record.
			this._baseDataHandler.SetBookmark(((BookmarkList)this._lists[this._levelCount])[this._indices[this._levelCount]]);
		}

		/// <summary>
		/// Sets all elements in _indices and _lists according the first record(s).
		/// </summary>
		private void InternalMoveFirst()
		{
			IGroupNodeList groupNodeList = this._groupNodes;

			for (int i = 0; i < this._levelCount; i++)
			{
				this._indices[i] = 0;
				this._lists[i] = groupNodeList;
				// Descends through the first node of each level; an empty group list at any level
				// makes GetNode(0) fail.
				groupNodeList = groupNodeList.GetNode(0).List;
			}
			this._indices[this._levelCount] = 0;
			this._lists[this._levelCount] = groupNodeList;
		}

		/// <summary>
		/// Sets all elements in _indices and _lists according the next record(s).
		/// </summary>
		/// <returns>True if the next record could be found; otherwise false.</returns>
		private bool InternalMoveNext()
		{
			if (EOF())
			{
				return false;
			}

			// Stays within the current innermost list when it has a further record.
			if (this._indices[this._levelCount] < this._lists[this._levelCount].Count - 1)
			{
				this._indices[this._levelCount]++;
				return true;
			}

			// The last list doesn't contain any more records.
			int index;
			// Otherwise carries upward like an odometer: the deepest level that still has a next
			// node is advanced.
			for (index = this._levelCount - 1; index >= 0; index--)
			{
				this._indices[index]++;

				if (this._indices[index] < this._lists[index].Count)
				{
					break;
				}
			}

			if (index >= 0)
			{
				GroupNode groupNode = ((GroupNodeList)this._lists[index])[this._indices[index]];
				index++;
				// Levels below the advanced one restart at their first node, down to the bookmark
				// list.
				for (; index < this._levelCount; index++)
				{
					this._indices[index] = 0;
					this._lists[index] = groupNode.List;
					groupNode = ((GroupNodeList)groupNode.List)[0];
				}
				this._indices[this._levelCount] = 0;
				this._lists[this._levelCount] = groupNode.List;

				return true;
			}

			// EOF.
			this._baseDataHandler.MoveLast();
			this._baseDataHandler.MoveNext();

			return false;
		}

		/// <summary>
		/// Returns whether the current position is on the first record.
		/// </summary>
		/// <returns>true, if this is the first record; otherwise false</returns>
		public override bool BOF()
		{
			// True only when every level, including the bookmark list, is at index 0.
			for (int i = 0; i <= this._levelCount; i++)
			{
				if (this._indices[i] > 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns whether the current position is after the last record (or passed the end).
		/// </summary>
		/// <returns>true, if this is the last record; otherwise false</returns>
		public override bool EOF()
		{
			// Only the top level decides EOF; InternalMoveNext pushes index 0 past the end when
			// everything is used up.
			return (this._indices[0] >= this._groupNodes.Count);
		}

		/// <summary>
		/// Moves to the first record.
		/// </summary>
		public override void MoveFirst()
		{
			InternalMoveFirst();
			BaseDataHandlerSetBookmark();
		}

		/// <summary>
		/// Moves to the last record.
		/// </summary>
		public override void MoveLast()
		{
			IGroupNodeList groupNodeList = this._groupNodes;
			for (int i = 0; i < this._levelCount; i++)
			{
				// Mirrors InternalMoveFirst but takes the last node at every level.
				this._indices[i] = groupNodeList.Count - 1;
				this._lists[i] = groupNodeList;
				groupNodeList = groupNodeList.GetNode(groupNodeList.Count - 1).List;
			}
			this._indices[this._levelCount] = groupNodeList.Count - 1;
			this._lists[this._levelCount] = groupNodeList;
			BaseDataHandlerSetBookmark();
		}

		/// <summary>
		/// Moves to the next record.
		/// </summary>
		public override void MoveNext()
		{
			if (InternalMoveNext())
			{
				BaseDataHandlerSetBookmark();
			}
		}

		/// <summary>
		/// Moves to the previous record.
		/// </summary>
		public override void MovePrevious()
		{
			if (BOF())
			{
				return;
			}

			if (this._indices[this._levelCount] > 0)
			{
				this._indices[this._levelCount]--;
				this._baseDataHandler.SetBookmark(((BookmarkList)this._lists[this._levelCount])[this._indices[this._levelCount]]);
			}
			else
			{
				int i;
				// Borrows upward: the deepest level that can step back is moved, and the levels
				// below it jump to their last entries.
				for (i = this._levelCount - 1; i >= 0; i--)
				{
					this._indices[i]--;
					if (this._indices[i] >= 0)
					{
						break;
					}
				}

				if (i >= 0)
				{
					GroupNode groupNode = ((GroupNodeList)this._lists[i])[this._indices[i]];
					i++;
					for (; i < this._levelCount; i++)
					{
						this._indices[i] = groupNode.List.Count - 1;
						this._lists[i] = groupNode.List;
						groupNode = ((GroupNodeList)groupNode.List)[groupNode.List.Count - 1];
					}
					this._indices[this._levelCount] = groupNode.List.Count - 1;
					this._lists[this._levelCount] = groupNode.List;

					BaseDataHandlerSetBookmark();
				}
				else
				{
					// EOF.
					this._baseDataHandler.MoveLast();
					this._baseDataHandler.MoveNext();
				}
			}
		}

		/// <summary>
		/// Gets the position of the current record.
		/// </summary>
		/// <returns>The bookmark for the current record.</returns>
		public override int GetBookmark()
		{
			int bookmark = 0;
			for (int i = 0; i < this._levelCount; i++)
			{
				GroupNodeList gnl = (GroupNodeList)this._lists[i];

				// Adds the record count of every earlier sibling at each level; e.g. two earlier
				// groups holding 3 and 4 records, with innermost index 2, gives bookmark 9.
				for (int j = this._indices[i]; j-- > 0; )
				{
					bookmark += gnl[j].List.GetRecordCount();
				}
			}

			return bookmark + this._indices[this._levelCount];
		}

		/// <summary>
		/// Moves the position to the record specified by a bookmark.
		/// </summary>
		/// <param name="bookmark">A bookmark for a record.</param>
		public override void SetBookmark(int bookmark)
		{
			// Linear search: walks from the first record until the computed bookmark matches, so
			// cost grows with the position; on no match the handler is left at the last state
			// reached.
			InternalMoveFirst();

			do
			{
				if (GetBookmark() == bookmark)
				{
					BaseDataHandlerSetBookmark();
					return;
				}
			}
			while (InternalMoveNext() && !EOF());
		}

		/// <summary>
		/// Returns the number of records.
		/// </summary>
		public override int Count
		{
			get
			{
				return this._recordCount;
			}
		}

		/// <summary>
		/// Gets the group node list.
		/// </summary>
		public GroupNodeList GroupNodes
		{
			get
			{
				return this._groupNodes;
			}
		}

		/// <summary>
		/// Gets the base data handler.
		/// </summary>
		public DataHandler BaseDataHandler
		{
			get
			{
				return this._baseDataHandler;
			}
		}
	}
}
