namespace C1.Win.BrateTra
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.ComponentModel;
	using C1.Util.Localization;

	/// <summary>
	/// Represents a node in the hierarchical tree view in the <see cref="BrateTra"/> control.
	/// </summary>
    /// <remarks>Nodes and the data stored in them are exposed in the <see cref="BrateTraBase.Data"/> property of the grid.
    /// To add a node, you use the <see cref="Node.AddNode"/> method. To retrieve a node already present in the grid, you use the
    /// see <see cref="RowCollection.GetNode"/> method of the <see cref="RowCollection"/> collection of the grid.</remarks>
	public class Node
	{
		private Row _row;

		/// <summary>
		/// Creates a new object of the <b>Node</b> type.
		/// </summary>
		internal Node(Row row)
		{
			if (!row.IsNode)
				throw new ArgumentException(Localizer.Format("Source Row is not a node."));
			_row = row;
		}
        
        /// <summary>
        /// Gets or sets an integer indicating the indentation 
        /// level of the node.
        /// </summary>
        /// <remarks>The level can be negative.</remarks>
		[DefaultValue(0)]
		public int Level
		{
			get { return _row.level; }
			set 
			{ 
				// The comparison is made on the truncated short, so a value that truncates to the
				// stored level is treated as unchanged.
				if (_row.level == (short)value)
					return;
				_row.level = (short)value;
				GridCore grid = _row.OwnerGrid;
				// While a batch update is active, the bounds recalculation and repaint are left to
				// whoever ends the batch.
				if (grid.GetUpdateDepth()<=0)
				{
					_row.MarkLayoutDirty();
					_row.NotifyChanged(GridChangedTypeEnum.RepaintGrid);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the node is collapsed.
		/// </summary>        
		[DefaultValue(false)]
		public bool Collapsed
		{
			get
			{ 
				return (_row.flags & RowFlags.Collapsed) != 0;
			}
			set
			{
				if (Collapsed == value) return;

				int topRow = _row.SafeIndex;
				GridCore grid = _row.OwnerGrid;

				// fire a BeforeCollapse event and check for validity
                grid.NotifyChangedCell(GridChangedTypeEnum.BeforeCollapse, topRow, -1);
				// A BeforeCollapse handler can cancel the change through the tree's cancel flag,
				// and then nothing is modified.
				if (grid.Tree.IsSuspended) return;

				// get the range to set
				Point r = GetSubtreeRange();
				// A node with no children cannot stay collapsed. The flag is only cleared here,
				// never set.
				if (r.X < 0) // empty range
				{
					if (Collapsed)
					{
						_row.SetFlag(RowFlags.Collapsed, false);
						grid.NotifyChangedType(GridChangedTypeEnum.RepaintGrid);
					}
					return;
				}
				
				// set collapsed flag of node row
				_row.SetFlag(RowFlags.Collapsed, value);
				RowCollection rows = _row.OwnerGrid.Rows;

				// set visible flags of the nodes cells
				if ((int)grid.GetSubtotalPosition() == 0)
				{
					// On expand, the subtrees of nested collapsed nodes are skipped, so their rows
					// stay hidden. For example, with node A at row 2 and a collapsed child B at
					// row 3 whose children are rows 4-5, expanding A sets row 3 visible and jumps
					// i to 5.
					for (int i=r.X; i<=r.Y; i++)
					{
						Row rw = rows[i];
						rw.SetFlag(RowFlags.ParentCollapsed, value);

						// if we are expanding, and the row found is a node that is collapsed, skip its children.
						if (!value && rw.IsNode && (rw.flags & RowFlags.Collapsed) != 0)
						{
							Point rg = rw.Node.GetSubtreeRange();
							if (rg.Y >= 0) // avoid i++
								i = rg.Y;
						}
					}
				}
				else
				{
					// When indentation runs upward, children sit above their node, so the range is
					// walked from bottom to top and a collapsed subtree is skipped by jumping to
					// its top row.
					for (int i=r.Y; i>=r.X; i--)
					{
						Row rw = rows[i];
						rw.SetFlag(RowFlags.ParentCollapsed, value);
						if (!value && rw.IsNode && (rw.flags & RowFlags.Collapsed) != 0)
						{
							Point rg = rw.Node.GetSubtreeRange();
							if (rg.X >= 0) // avoid i--
								i = rg.X;
						}
					}
				}

				// recalc grid if needed:
				if (grid.GetUpdateDepth() <= 0)
					rows.MarkDirty();

				// fire an AfterCollapse event
				grid.NotifyChangedCell(GridChangedTypeEnum.AfterCollapse, topRow, -1);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the node is expanded.
		/// </summary>
		public bool Expanded 
		{ 
			get { return !Collapsed; }
			set { Collapsed = !value; }
		}
		
		/// <summary>
		/// Gets the number of child nodes. Note that it only counts direct 
		/// children (nodes that are on the next level).
		/// </summary>
		public int Children
		{
			get 
			{ 
				// Only rows inside the subtree are scanned, and only nodes exactly one level
				// deeper are counted. Nodes more deeply nested are ignored.
				Point r = GetOrderedSubtreeRange(true);
				if (r.X < 0 || r.Y < 0) return 0;
				int count = 0;
				int level = _row.level+1;
				RowCollection rows = _row.OwnerGrid.Rows;

				for (int i = r.X; i <= r.Y; i++)
				{
					if (rows[i].IsNode && rows[i].level == level)
						count++;
				}
				return count;
			}
		}


		/// <summary>
		/// Gets or sets the image that appears in the first cell of the node.
		/// </summary>
		public Image Image
		{
			get
			{ 
				GridCore grid = _row.OwnerGrid;
				int r = _row.SafeIndex;
				int c = GetColumnIndex();
				CellRange rg = new CellRange(grid, r, c);
				return rg.Image;
			}
			set
			{ 
                GridCore grid = _row.OwnerGrid;
				int r = _row.SafeIndex;
				int c = GetColumnIndex();
				CellRange rg = new CellRange(grid, r, c);
				rg.Image = value;
			}
		}
		

		/// <summary>
		/// Gets or sets the key associated with this node. 
		/// </summary>
		public Object Key
		{
			get { return _row.UserData; }
			set { _row.UserData = value; }
		}

		/// <summary>
		/// Gets or sets the data associated with this node. 
		/// </summary>
		public Object Data
		{
			get
			{ 
				GridCore grid = _row.OwnerGrid;
				int r = _row.SafeIndex;
				int c = GetColumnIndex();
				return grid.GetCellValue(r, c);
			}
			set
			{ 
				GridCore grid = _row.OwnerGrid;
				int r = _row.SafeIndex;
				int c = GetColumnIndex();
				grid.SetCellValue(r, c, value);
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="CheckEnum"/> value indicating whether the node 
		/// check box is checked, unchecked or undetermined.
		/// </summary>
		public CheckEnum Checked
		{
			get
			{ 
                GridCore grid = _row.OwnerGrid;
				int r = _row.SafeIndex;
				int c = GetColumnIndex();
				return grid.GetCheckState(r, c);
			}
			set
			{ 
				GridCore grid = _row.OwnerGrid;
				int r = _row.SafeIndex;
				int c = GetColumnIndex();
				grid.SetCheckState(r, c, value);
			}
		}

		/// <summary>
		/// Gets the <see cref="Row"/> object associated with this node.
		/// </summary>
		public Row Row 
		{ 
			get { return _row; }
		}

		/// <summary>
		/// Gets a <see cref="CellRange"/> object that spans from the start 
		/// of the node to the last cell of the last child. 
		/// </summary>
		public CellRange GetCellRange()
		{
			GridCore grid = _row.OwnerGrid;
			Point rg = GetSubtreeRange();
			int r = _row.SafeIndex;
			
			// adjust single-row nodes:
			if (rg.X < 0 || rg.X > r) rg.X = r;
			if (rg.Y < 0 || rg.Y < r) rg.Y = r;
			
			CellRange cr = new CellRange(grid, rg.X,0, rg.Y,grid.Columns.Count-1);
			return cr;
		}
		
		/// <summary>
		/// Gets the specified <see cref="Node"/> object that is related to the current node.
		/// </summary>
        public Node GetNode(NodeTypeEnum position)
        {
            GridCore grid = _row.OwnerGrid;
            int pos = FindNodeIndex(position);
            if (pos < 0) return null;
            return new Node(grid.Rows[pos]);
        }

		/// <summary>
		/// Gets the parent or root node, or null if the node at the top level.
		/// </summary>
		public Node Parent
		{
			get { return GetNode(NodeTypeEnum.Parent); }
		}

		/// <summary>
		/// Gets the previous node. If this node is the first child, then returns null.
		/// </summary>
		public Node PrevNode
		{
			get { return GetNode(NodeTypeEnum.PreviousSibling); }
		}

		/// <summary>
		/// Gets the next node. If this is the last child or root node, then returns null.
		/// </summary>
		public Node NextNode
		{
			get { return GetNode(NodeTypeEnum.NextSibling); }
		}

		/// <summary>
		/// Gets an array with the node's direct children, or an empty array.
		/// </summary>
		public Node[] Nodes
		{
			get
			{
				ArrayList aa = new ArrayList();
				Node n = GetNode(NodeTypeEnum.FirstChild);
				if (n != null)
				{
					aa.Add(n);
					n = n.GetNode(NodeTypeEnum.NextSibling);
					while (n != null)
					{
						aa.Add(n);
						n = n.GetNode(NodeTypeEnum.NextSibling);
					}
				}
				return (Node[])aa.ToArray(typeof(Node));
			}
		}

        /// <summary>
        /// Adds a node to the grid.
        /// </summary>
        public Node AddNode(NodeTypeEnum position, object data, object key, System.Drawing.Image img)
        {
            // Parent and Root describe existing ancestors and do not name an insert position, so
            // they are rejected.
            if (position == NodeTypeEnum.Root || position == NodeTypeEnum.Parent)
                throw new ArgumentException(Localizer.Format("Cannot add Parent/Root nodes."));
			
            GridCore grid = _row.OwnerGrid;
			int level = _row.level;
			if (position == NodeTypeEnum.LastChild || position == NodeTypeEnum.FirstChild)
				level++;
			bool nextPos = false;
			int pos = FindNodeIndex(position);
			while (true)
			{
				switch (position)
				{
					// nextPos means "insert after the whole subtree of the row at pos". If
					// FirstChild finds no child, the new row goes just after this node, which is
					// its empty subtree.
					case NodeTypeEnum.FirstChild: if (pos < 0) nextPos = true; break;
					case NodeTypeEnum.LastChild: nextPos = true; break;
					case NodeTypeEnum.LastSibling: nextPos = true; break;
					case NodeTypeEnum.PreviousSibling: if (pos >= 0) nextPos = true; break;
					case NodeTypeEnum.NextSibling: if (pos < 0) nextPos = true; break;
				}
				// Falls back to this node's own row when no relative node exists, for example a
				// NextSibling request on the last sibling.
				if (pos < 0) pos = _row.SafeIndex;
				if (pos < 0) throw new ArgumentException(Localizer.Format("Cannot find location for new node."));
				if (nextPos)
				{
                    Point p = grid.Rows[pos].Node.GetSubtreeRange();
					// Skips past the target's descendants so the new node never splits an existing
					// subtree. For example, with the subtree at rows 5-8 the new node goes at row
					// 9.
					pos = (p.Y > -1)? p.Y + 1: pos + 1;
				}
				break;
			}
			// now, insert a node row at the found position:
			Row r = grid.Rows.InsertRowInternal(pos, false, RowFlags.Node, level);
			Node n = r.Node;
			n.Data = data;
			if (img != null) n.Image = img;
			if (key != null) n.Key = key;

			// if inserting into a collapsed node, or below one, hide the new node as its siblings are:
			Node parent = n.GetNode(NodeTypeEnum.Parent);
			if (parent != null && (parent.Collapsed || (parent.Row.flags & RowFlags.ParentCollapsed) != 0))
				r.SetFlag(RowFlags.ParentCollapsed, true);
			return n;
        }

        /// <summary>
        /// Adds a node to the grid.
        /// </summary>
        /// <remarks>See an example under the <see cref="Row"/> object.</remarks>
        public Node AddNode(NodeTypeEnum position, object data)
        {
            return AddNode(position, data, null, null);
        }

        /// <summary> 
		/// Removes the node and all its children from the tree.
		/// </summary>
		public void RemoveNode()
		{
			CellRange rg = GetCellRange();
			int r = rg.TopRow;
			// The number of rows to remove, including the node's own row. Removing at the same
			// index repeatedly works because later rows shift up after each removal.
			int hrnew = rg.BottomRow - rg.TopRow + 1;
			GridCore grid = _row.OwnerGrid;

			try
			{
				// suspend updates
				grid.SetUpdateDepth(grid.GetUpdateDepth() + 1);
				for (int i = 0; i < hrnew; i++)
					grid.Rows.RemoveRowAt(r, false);
			}
			finally
			{
				// resume updates
				grid.SetUpdateDepth(grid.GetUpdateDepth() - 1);
			}
		}

		/// <summary>
		/// Moves one step up, down, in, or out a node in the grid's tree.
		/// </summary>
		/// <param name="moveTo">Movement specifier.</param>
		/// <returns>True if the node moved, false if it couldn't move.</returns>
		public bool Move(NodeMoveEnum moveTo)
		{
			return Move(moveTo, null);
		}

		/// <summary>
		/// Moves a node in the grid's tree.
		/// </summary>
		/// <param name="moveTo">Movement specifier.</param>
		/// <param name="targetNode">Target node (only used with NodeMoveEnum.ChildOf).</param>
		/// <returns>True if the node moved, false if it couldn't move.</returns>
		public bool Move(NodeMoveEnum moveTo, Node targetNode)
		{
			Point r;
			RowCollection rows = _row.OwnerGrid.Rows;
			int i, pos, n;

			switch (moveTo)
			{
                case NodeMoveEnum.In:
					// find our node
					pos = FindNodeIndex(NodeTypeEnum.PreviousSibling);
					// A node can only be indented when a previous sibling exists to become its new
					// parent.
					if (pos < 0) return false;
					// adjust all children
					r = GetOrderedSubtreeRange(true);
					// Descendants are shifted by the same amount before the node itself, so
					// relative nesting is kept. Only the final Level change triggers the
					// recalculation and repaint.
					for (i = r.X; i <= r.Y && r.Y > -1; i++)
					{
						if (rows[i].IsNode)
							rows[i].level++;
					}
					// update this node
					Level++;
					break;

				case NodeMoveEnum.Out:
					// find our node
					pos = FindNodeIndex(NodeTypeEnum.Parent);
					if (pos < 0) return false;
					// adjust all children
					r = GetOrderedSubtreeRange(true);
					for (i = r.X; i <= r.Y && r.Y > -1; i++)
					{
						if (rows[i].IsNode)
							rows[i].level--;
					}
					// update this node
					Level--;
					break;

                case NodeMoveEnum.Up:
                case NodeMoveEnum.First:

					// find the position to move to
					pos = (moveTo == NodeMoveEnum.Up)
						? FindNodeIndex(NodeTypeEnum.PreviousSibling) 
						: FindNodeIndex(NodeTypeEnum.FirstSibling); 
					if (pos < 0) return false;
			
					// find the range to move
					r = GetOrderedSubtreeRange(true);
					// The moved block always starts at this node's row. The ordered range only
					// supplies the subtree's end, or the node's own row when there are no
					// children.
					r.X = _row.SafeIndex;
					if (r.Y < 0) r.Y = r.X;
			
					// move the range
					n = r.Y - r.X + 1;
					rows.MoveRange(r.X, n, pos);
					break;

                case NodeMoveEnum.Down:
                case NodeMoveEnum.Last:
					// find the position to move to
					pos = (moveTo == NodeMoveEnum.Down)
						? FindNodeIndex(NodeTypeEnum.NextSibling)
						: FindNodeIndex(NodeTypeEnum.LastSibling);
					if (pos < 0) return false;
					r = rows[pos].Node.GetSubtreeRange();
					// The target is the row after the sibling's whole subtree, so this node is
					// placed beyond it rather than inside it.
					pos = (r.Y < 0)? pos + 1: r.Y + 1;

					// find the range to move
					r = GetOrderedSubtreeRange(true);
					r.X = _row.SafeIndex;
					if (r.Y < 0) r.Y = r.X;

					// move the range
					n = r.Y - r.X + 1;
					// The destination is reduced by the block size because removing the block
					// first shifts later rows up. For example, a 3-row block at 2 with target 10
					// moves to 7.
					pos -= n;
					rows.MoveRange(r.X, n, pos);
					break;

                case NodeMoveEnum.ChildOf:
					// check input
					if (targetNode == null) throw new ArgumentException(Localizer.Format("Need target node argument for this type of move."));
					// Moving onto itself, onto its current parent, or onto one of its own
					// descendants is refused and returns false.
					if ((object)targetNode._row == (object)_row) return false;
					if ((object)targetNode == (object)GetNode(NodeTypeEnum.Parent))
						return false;
					CellRange crange = GetCellRange();
					if (crange.ContainsRow(targetNode.Row.Index)) return false;

					// find the range to move
					r = GetOrderedSubtreeRange(true);
					r.X = _row.SafeIndex;
					if (r.Y < 0) r.Y = r.X;

					// find the position to move to
					pos = targetNode._row.SafeIndex + 1; // position _after_ the given node
					if (pos > r.X && pos <= r.Y) return false; // can't move child under parent
					
					// modify nodes levels
					short lvladd = (short)(targetNode.Level + 1 - Level);
					// Rows moved under a collapsed or hidden target are hidden, so the tree stays
					// consistent with the target's state.
					bool collapse = targetNode.Collapsed || !targetNode.Row.Visible;
					for (n = r.X; n<=r.Y; n++)
					{
						if (rows[n].IsNode)
							rows[n].level += lvladd;
						if (collapse)
							rows[n].Visible = false;
					}

					// fix target position so we can move the nodes but keep our target
					n = r.Y - r.X + 1;
					// The target index is computed before the block is removed. When the block
					// lies above the target, the target shifts up by the block size.
					if (r.X < pos) pos -= n;

					// finally, move the nodes
					rows.MoveRange(r.X, n, pos);
					break;
			}
			return true;
		}
		
		/// <summary>
		/// Scrolls the node into view.
		/// </summary>
        public void EnsureVisible()
        {
            _row.Visible = true;

			// make sure all parents are expanded
			for (Node p = GetNode(NodeTypeEnum.Parent); p != null; p = p.GetNode(NodeTypeEnum.Parent))
			{
				if (p.Collapsed)
					p.Collapsed = false;
			}

			// raise notification event for derivatives to act on
			GridCore grid = _row.OwnerGrid;
			int r = _row.SafeIndex;
			int c = grid.Tree.Column;
			grid.NotifyChangedCell(GridChangedTypeEnum.EnsureVisible, r, c);
        }

		/// <summary>
		/// Ensures that the node is visible, and makes it the current node.
		/// </summary>
		public void Select()
		{
			EnsureVisible();

			// raise notification event for derivatives to act on
			GridCore grid = _row.OwnerGrid;
			int r = _row.SafeIndex;
			int c = grid.Tree.Column;
			grid.NotifyChangedCell(GridChangedTypeEnum.Select, r, c);
		}

		/// <summary>
		/// Sorts the node's children using the specified sort order and column range.
		/// </summary>
        public void Sort(SortFlags order, int col1, int col2)
        {
            Node n = GetNode(NodeTypeEnum.FirstChild);
            if (n == null)
                return;
            SortSiblings(n, order, col1, col2);
        }

		/// <summary>
		/// Sorts the node's children using the specified sort order.
		/// </summary>
		public void Sort(SortFlags order)
		{
			GridCore grid = _row.OwnerGrid;
			int c = grid.Tree.Column;
			Sort(order, c, c);
		}

		/// <summary>
		/// Sorts the node's children using the specified comparer.
		/// </summary>
		public void Sort(IComparer comparer)
		{
            Node n = GetNode(NodeTypeEnum.FirstChild);
            if (n == null)
                return;
            SortSiblings(n, comparer);
		}

		#region non-public

		internal int GetColumnIndex() // "Column" version of SafeIndex
		{
			GridCore grid = _row.OwnerGrid;
            int c = grid.Tree.Column;
            // Data, Image and Checked all address the tree column. An out-of-range Tree.Column
            // fails here with a clear message rather than deeper inside the grid.
            if (c < 0 || c >= grid.Columns.Count)
            {
                throw new ArgumentException(Localizer.Format("Tree.Column property is not set to a valid column index."));
            }
            return c;
		}

        internal Point GetSubtreeRange() // get a node's range, including children
        {
            return ComputeSubtreeRange(_row.OwnerGrid, _row.SafeIndex);
        }

        internal Point GetOrderedSubtreeRange(bool primary)
        {
            Point range = GetSubtreeRange();
			// swap range so that X is always < Y:
			if (range.X > range.Y && range.Y > -1)
			{
				int t = range.X; range.X = range.Y; range.Y = t;
			}
			return range;
		}

        /// <summary>
        /// Returns the rows holding descendants only, excluding the node's own row, as (-1,-1) when
        /// there are none. Non-node rows are counted as children until the first node at the same
        /// or a shallower level.
        /// </summary>
        static internal Point ComputeSubtreeRange(GridCore grid, int t) // get a node's range, including children
        {
            Point CR = new Point(-1, -1); // meaning no children
            RowCollection rows = grid.Rows;

            if (!rows[t].IsNode) 
                return CR;

            if ((int)grid.GetSubtotalPosition() == 0)
            {
                if (t >= rows.Count - 1) // row is last in grid, can't have children
                    return CR;

                int lvl = rows[t].level;
                if (rows[t + 1].IsNode && rows[t + 1].level <= lvl)
                    return CR; // current row has no children

                CR.X = CR.Y = t + 1;
                for (int n = CR.X; n < rows.Count; n++)
                {
                    if (rows[n].IsNode && rows[n].level <= lvl)
                        return CR; // found 1st row that is not a child, return range
                    CR.Y = n;
                }
            }
            else
            {
                // Fixed rows are headers and never hold children, so the upward scan stops at
                // rows.Fixed.
                if (t <= rows.Fixed) // row is first row, can't have children
                    return CR;

                int lvl = rows[t].level;
                if (rows[t - 1].IsNode && rows[t - 1].level <= lvl)
                    return CR; // current row has no children

                CR.X = CR.Y = t - 1;
                for (int n = CR.X; n >= rows.Fixed; n--)
                {
                    if (rows[n].IsNode && rows[n].level <= lvl)
                        return CR; // found 1st row that is not a child, return range
                    CR.X = n;
                }
            }
            return CR;
        }
		
		#region node navigation

		internal int FindAncestorIndex(bool first) // get root/parent of node from safeindex
		{
			GridCore grid = _row.OwnerGrid;
            RowCollection rows = grid.Rows;
            int level = _row.level;
            
			if ((int)grid.GetSubtotalPosition() == 0)
            {
                for (int n = _row.SafeIndex - 1; n >= 0; n--)
                {
                    if (rows[n].IsNode)
                    {
                        int lvl = rows[n].level;
                        if (lvl < level)
                        {
                            if (!first)
                                return n;
                            // For the root, the scan keeps going past shallower ancestors until it
                            // reaches a node at the lowest level present in the grid.
                            if (lvl == rows.minNodeLevel)
                                return n;
                        }
                    }
                }
            }
            else
            {
				for (int n = _row.SafeIndex + 1; n < rows.Count; n++)
				{
					if (rows[n].IsNode)
					{
						int lvl = rows[n].level;
						if (lvl < level)
						{
							if (!first)
								return n;
							if (lvl == rows.minNodeLevel)
								return n;
						}
					}
				}
			}
			return -1;
		}

        internal int FindChildIndex(int index) // get the n-th child of the current node
		{
			RowCollection rows = _row.OwnerGrid.Rows;
			int level = _row.level+1;
			Point r = GetSubtreeRange();
			if (r.X < 0) return -1;
			for (int i = r.X; i <= r.Y; i++)
			{
				if (rows[i].IsNode)
				{
					int lvl = (rows[i].level);
					// Any node at this level or shallower inside the subtree is counted as a child
					// index. Deeper grandchildren are skipped.
					if (lvl <= level)
					{
						if (index == 0) return i;
						index--;
					}
				}
			}
			return -1;
		}

		internal int FindSiblingIndex(NodeTypeEnum wantedType) // get a sibling node from safeindex
		{
			RowCollection rows = _row.OwnerGrid.Rows;
			int level = _row.level;
			int pos = _row.SafeIndex;
			int first = -1;
			int lvl;

			switch (wantedType)
			{
				case NodeTypeEnum.NextSibling:
					pos++;
					for (; pos < rows.Count; pos++)
                    {
						if (rows[pos].IsNode) 
						{
							lvl = rows[pos].level;
							if (lvl <= level)
							{
								// Meeting a shallower node first means the parent's block has
								// ended, so there is no sibling in that direction.
								if (lvl < level) return -1; // no siblings
								return pos;
							}
						}
					}
					break;
				case NodeTypeEnum.PreviousSibling:
					pos--;
					for (; pos >= 0; pos--)
					{
						if (rows[pos].IsNode)
						{
							lvl = rows[pos].level;
							if (lvl <= level)
							{
								if (lvl < level) return -1; // no siblings
								return pos;
							}
						}
					}
					break;					
				case NodeTypeEnum.FirstSibling:
					pos--;
					for (; pos >= 0; pos--)
					{
                        if (rows[pos].IsNode)
						{
							lvl = rows[pos].level;
							if (lvl <= level)
							{
								if (lvl < level) break; // no more siblings
								first = pos;
							}
						}
					}
					return first;
				case NodeTypeEnum.LastSibling:
					// The scan starts at this node's own row, so with no later siblings the result
					// is the node itself. FirstSibling returns -1 instead when no earlier sibling
					// exists.
					while (pos < rows.Count)
					{
						if (rows[pos].IsNode)
						{
							lvl = rows[pos].level;
							if (lvl <= level)
							{
								if (lvl < level) break; // no more siblings
								first = pos;
							}
						}
						pos++;
					}
					return first;
			}
			return -1;
		}
		
        internal int FindNodeIndex(NodeTypeEnum wantedType) // get a node from safeindex
        {
            switch (wantedType)
            {
                case NodeTypeEnum.Root:				return FindAncestorIndex(true);				
				case NodeTypeEnum.Parent:			return FindAncestorIndex(false);
				case NodeTypeEnum.FirstChild:		return FindChildIndex(0);
				// Children counts direct children, so the last one has index Children - 1. With no
				// children this asks for index -1, which returns -1.
				case NodeTypeEnum.LastChild:		return FindChildIndex(Children - 1);	
				case NodeTypeEnum.FirstSibling:	return FindSiblingIndex(wantedType);
				case NodeTypeEnum.LastSibling:	return FindSiblingIndex(wantedType);
				case NodeTypeEnum.NextSibling:		return FindSiblingIndex(wantedType);
				case NodeTypeEnum.PreviousSibling:	return FindSiblingIndex(wantedType);
			}
			return -1;
		}

		#endregion

		#region node sorting

		static internal void SortSiblings(Node n, IComparer comparer)
		{
			GridCore grid = n.Row.OwnerGrid;

            // cancel editing before sorting
            grid.Owner.FinishEditing();

			CellRange range = n.GetCellRange();

			// create list of nodes to sort
			ArrayList nodes = new ArrayList();
			while (n != null)
			{
				nodes.Add(n.Row);
				n = n.GetNode(NodeTypeEnum.NextSibling);
			}

			// sort list
			nodes.Sort(comparer);
			
			// lay new rows out in new order
			ArrayList rnew = new ArrayList();
			// Rows before the first sibling are copied unchanged. Then each sorted sibling is
			// added with its whole subtree, and the remaining rows are appended after them.
			for (int i = 0; i < range.TopRow; i++)
			{
				Row r = grid.Rows[i];
				rnew.Add(r);
			}
			for (int i = 0; i < nodes.Count; i++)
			{
				n = ((Row)nodes[i]).Node;
				CellRange rx = n.GetCellRange();
				for (int r=rx.TopRow; r<=rx.BottomRow; r++)
					rnew.Add(grid.Rows[r]);
			}
			// Rows after the siblings' block start at the count already placed, which assumes the
			// siblings occupy one contiguous block of rows.
			for (int i = rnew.Count; i < grid.Rows.Count; i++)
			{
				Row r = grid.Rows[i];
				rnew.Add(r);
			}
			
			// move rows
			grid.Rows.items = rnew;
			grid.Rows.MarkDirty();
			
			// notify observers
			grid.NotifyChangedType(GridChangedTypeEnum.RowMoved);
		}
	
		static internal void SortSiblings(Node n, SortFlags order, int col1, int col2)
		{
			GridCore CT = n.Row.OwnerGrid;
            CT.Owner.FinishEditing();

			RowComparer nc = new RowComparer(CT.Owner, order, col1, col2);
			SortSiblings(n, nc);
		}

		#endregion

		#endregion
	}
}
