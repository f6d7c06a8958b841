using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.Localization;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Contains members that specify the outline tree style.
	/// </summary>
	/// <seealso cref="BrateTra.Outline"/>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridTree
	{
		//-----------------------------------------------------------------------
		#region ** fields

		internal GridCore	Grid;

        internal bool       IsSuspended;
        internal int		IndentWidth;
		internal int		ColumnIndex;
		internal Size		SymbolSize;
		internal Brush		LineBrush;
		internal DashStyle	LineDashStyle;
		internal Color		LineColorValue;
		internal TreeStyleFlags	StyleFlags;

		#endregion

		//-----------------------------------------------------------------------
		#region ** ctor

		internal GridTree(GridCore grid)
		{
			Grid = grid;
			IndentWidth = 13;
			ColumnIndex = -1;
			LineDashStyle = DashStyle.Dot;
			LineColorValue = Color.DarkGray;
			SymbolSize = new Size(0, 0);
			StyleFlags = TreeStyleFlags.Simple;
			// Passing false computes the symbol size and brush without asking the grid to repaint.
			RefreshLayout(false);
		}

		#endregion

		//-----------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Removes all tree nodes and their child nodes.
		/// </summary>
		public void Clear()
		{
			// Clears the node and collapse flags on every row, so rows hidden under a collapsed
			// node show again. Line colour, style, column and indent are kept.
			RowCollection rows = Grid.Rows;
			for (int r = 0; r < rows.Count; r++)
				rows[r].SetFlag(RowFlags.Node | RowFlags.Collapsed | RowFlags.ParentCollapsed, false);
			rows.MarkDirty();
			Grid.NotifyChangedType(GridChangedTypeEnum.GridChanged);
		}

		/// <summary>
		/// Gets or sets the color of the lines in the outline tree.
		/// </summary>
		[DefaultValue(typeof(Color),"DarkGray" )]
		[C1Description(typeof(RuntimeStrings), "T.LineColor", "Gets or sets the color of the lines in the outline tree.")]
		public Color LineColor
		{
			get { return LineColorValue; }
			set 
			{
				if (LineColorValue == value)
					return;
				LineColorValue = value;
				RefreshLayout(true);
			} 
		}
		/// <summary>
		/// Gets or sets the line style used to draw the outline tree.
		/// </summary>
		[DefaultValue( DashStyle.Dot )]
		[C1Description(typeof(RuntimeStrings), "T.LineStyle", "Gets or sets the line style used to draw the outline tree.")]
		public DashStyle LineStyle
		{
			get { return LineDashStyle; }
			set 
			{
				if (LineDashStyle == value)
					return;
				LineDashStyle = value;
				RefreshLayout(true);
			} 
		}
		/// <summary>
		/// Gets or sets the style of the outline tree.
		/// </summary>
		[DefaultValue( TreeStyleFlags.Simple)]
		[C1Description(typeof(RuntimeStrings), "T.Style", "Gets or sets the style of the outline tree.")]
		public TreeStyleFlags Style
		{
			get { return StyleFlags; }
			set 
			{
				if (StyleFlags == value)
					return;
				StyleFlags = value;
				RefreshLayout(true);
			}
		}
		/// <summary>
		/// Gets or sets the index of the column where the outline tree is displayed.
		/// </summary>
		/// <remarks>
		/// This property lets you switch the outline tree from one column to another. Use the <see cref="Node"/>
		/// class to build gridlines using outline nodes.
		/// </remarks>
		[DefaultValue(-1)]
		[C1Description(typeof(RuntimeStrings), "T.Column", "Gets or sets the index of the column where the outline tree is displayed.")]
		public int Column
		{
			get { return ColumnIndex; }
			set 
			{ 
				if (ColumnIndex == value) 
					return; 
				ColumnIndex = value;
				RefreshLayout(true);
			}
		}
		/// <summary>
		/// Gets or sets the indentation, in pixels, of each tree level.
		/// </summary>
		[DefaultValue(13)]
		[C1Description(typeof(RuntimeStrings), "T.Indent", "Gets or sets the indentation, in pixels, of each tree level.")]
		public int Indent
		{
			get { return IndentWidth; }
			set
			{
				// There is no equality check here. RefreshLayout may raise the stored value to the
				// symbol width, so Indent can read back larger than it was set.
				IndentWidth = value;
				RefreshLayout(true);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed next to collapsed nodes.
		/// </summary>
		[DefaultValue(null)]
		[C1Description(typeof(RuntimeStrings), "T.NodeImageCollapsed", "Gets or sets the image displayed next to collapsed nodes.")]
		public Image NodeImageCollapsed
		{
			get { return Grid.Glyphs.GetGlyph(GlyphEnum.Collapsed); }
			set 
			{
				Grid.Glyphs.SetGlyph(GlyphEnum.Collapsed, value);
				RefreshLayout(true);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed next to expanded nodes.
		/// </summary>
		[DefaultValue(null)]
		[C1Description(typeof(RuntimeStrings), "T.NodeImageExpanded", "Gets or sets the image displayed next to expanded nodes.")]
		public Image NodeImageExpanded
		{
			get { return Grid.Glyphs.GetGlyph(GlyphEnum.Expanded); }
			set 
			{
				Grid.Glyphs.SetGlyph(GlyphEnum.Expanded, value);
				RefreshLayout(true);
			}
		}
		/// <summary>
		/// Collapses or expands all nodes to a given level.
		/// </summary>
		/// <param name="level">
		/// Outline level to be displayed.
		/// Level 0 represents the top-most level in the outline,
		/// so <c>OutlineTree.Show(0)</c> collapses all top-level nodes,
		/// while <c>OutlineTree.Show(1)</c> expands the top-level nodes
		/// and collapses all second-level nodes.
		/// When <paramref name="level"/> is negative, all nodes in the
		/// tree are displayed.  This is equivalent to <c>Show(int.MaxValue)</c>.
		/// </param>
		public void Show(int level)
		{
			if (level < 0)
			{
				// No node level reaches int.MaxValue, so every node gets expanded.
				level = int.MaxValue;
			}

			//
			// Fire BeforeCollapse event
			//
			Grid.NotifyChangedCell(GridChangedTypeEnum.BeforeCollapse, -1, -1);
            // This is checked after BeforeCollapse is raised, so setting IsSuspended from that
            // notification stops the operation, and AfterCollapse is then not raised.
            if (Grid.Tree.IsSuspended)
                return;
			//
			// Important: Any exceptions thrown in here would 
			//			  leave the grid's update depth raised
			//			  permanently, so we need to protect
			//			  this code with try/finally.
            try
            {
                Grid.SetUpdateDepth(Grid.GetUpdateDepth() + 1); // do not update tree while expanding/collapsing
                RowCollection rows = Grid.Rows;
                rows.Update();

                for (int r = rows.Fixed; r < rows.Count; r++)
                {
                    if (rows[r].IsNode)
                    {
                        int lvl = rows[r].level;
                        if (lvl >= 0 && lvl <= level)
                        {
                            rows.needsUpdate = false;

                            // collapse or expand the node
                            Node nd = rows[r].Node;
                            // Nodes above the target level are expanded, nodes at it are
                            // collapsed, and deeper nodes keep their state. Show(1) expands level
                            // 0 and collapses level 1.
                            nd.Collapsed = lvl == level;
                            rows.needsUpdate = true;
                        }
                    }
                }
            }
            finally
            {
                Grid.SetUpdateDepth(Grid.GetUpdateDepth() - 1);
            }
			//
			// Fire AfterCollapse event
			//
			Grid.NotifyChangedCell(GridChangedTypeEnum.AfterCollapse, -1, -1);
		}
		/// <summary>
		/// Gets the maximum level of the outline tree.
		/// </summary>
		[Browsable(false)]
		public int MaximumLevel
		{
			get { return Grid.Rows.MaxNodeLevel; }
		}
		#endregion

		//-----------------------------------------------------------------------
		#region ** Sort
		/// <summary>
		/// Sorts rows in given level of the outline using certain sort order.
		/// </summary>
		/// <param name="level">
		/// Outline level to sort, where 0 represents the top-most outline level.
		/// </param>
		/// <param name="order">
		/// Sort order.  Use <see cref="SortFlags.NoCase"/> to make the sort not case-sensitive.
		/// </param>
		/// <param name="col1">
		/// First index by which to sort.
		/// </param>
		/// <param name="col2">
		/// Second index by which to sort.
		/// </param>
		public void Sort(int level, SortFlags order, int col1, int col2)
		{
			_Sort(level, null, order, col1, col2);
		}
		/// <summary>
		/// Sorts rows in given level of the outline tree using custom comparer.
		/// </summary>
		/// <param name="level">
		/// Outline level to sort, where 0 represents the top-most outline level.
		/// </param>
		/// <param name="comparer">
		/// <see cref="IComparer"/> object used to sort the grid rows.
		/// </param>
		public void Sort(int level, IComparer comparer)
		{
			// A null comparer makes this call do nothing.
			if (comparer != null)
				_Sort(level, comparer, SortFlags.None, -1, -1);
		}
		private void _Sort(int level, IComparer comparer, SortFlags flags, int col1, int col2)
		{
			// wrap this in a try/finally block to ensure the update depth is restored in case of an exception
			try
			{
				Grid.SetUpdateDepth(Grid.GetUpdateDepth() + 1);
				RowCollection rows = Grid.Rows;
				for (int r = rows.Fixed; r < rows.Count; r++)
				{
					if (rows[r].IsNode && rows[r].level == level)
					{
						Node nd = rows[r].Node;
						if (comparer != null)
						{
							Node.SortSiblings(nd, comparer);
						}
						else
						{
							Node.SortSiblings(nd, flags, col1, col2);
						}
						nd = nd.GetNode(NodeTypeEnum.LastSibling);
						CellRange cr = nd.GetCellRange();
						// Jumps to the last row of the last sibling's range, so each sibling group
						// is sorted only once. r1 and r2 may come in either order.
						r = Math.Max(cr.r1, cr.r2);
					}
				}
			}
			// make sure we always restore the update depth
			finally
			{
				Grid.SetUpdateDepth(Grid.GetUpdateDepth() - 1);
			}
		}
		#endregion

		//-----------------------------------------------------------------------
		#region ** internal stuff

		internal bool HasStyle( TreeStyleFlags t )
		{
			// True when any of the flags in t is set, not necessarily all of them.
			return (StyleFlags & t) != 0;
		}

		internal void RefreshLayout(bool refresh)
		{
			// get graphic size
			Image img = Grid.Glyphs[GlyphEnum.Collapsed];
			// The symbol size is the larger of both glyphs in each dimension. Indent is raised to
			// at least the symbol width, so Indent 8 with 16-pixel glyphs becomes 16.
			Image exp = Grid.Glyphs[GlyphEnum.Expanded];
			SymbolSize.Width = Math.Max(img.Width, exp.Width);
			SymbolSize.Height = Math.Max(img.Height, exp.Height);

			// adjust indent
			if (IndentWidth < SymbolSize.Width)
				IndentWidth = SymbolSize.Width;

			// create line brush
			if (LineBrush != null)
				LineBrush.Dispose();
			// Every tree line is filled with this one brush. Lines are filled rectangles, so dash
			// styles map to hatch patterns, and Solid and Custom fall back to a plain brush.
			switch (this.LineDashStyle)
			{
				case DashStyle.Dash:
					LineBrush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, LineColorValue, Color.Transparent);
					break;
				case DashStyle.DashDot:
					LineBrush = new HatchBrush(HatchStyle.DiagonalCross, LineColorValue, Color.Transparent);
					break;
				case DashStyle.DashDotDot:
					LineBrush = new HatchBrush(HatchStyle.DashedUpwardDiagonal, LineColorValue, Color.Transparent);
					break;
				case DashStyle.Dot:
					LineBrush = new HatchBrush(HatchStyle.Percent50, LineColorValue, Color.Transparent);
					break;
				default:
					LineBrush = new SolidBrush(LineColorValue);
					break;
			}

			// invalidate
			if (refresh)
				Grid.NotifyChangedType(GridChangedTypeEnum.RepaintGrid);
		}
		internal void SetRowNode(Row row, bool value)
		{
			if (row.IsNode != value)
			{
				row.SetFlag(RowFlags.Node, value);

				// when a row becomes a node, make sure it is visible...
				if (value && !row.Visible)
				{ // #80106
					// A new node under a collapsed parent stays hidden. A node with no parent, or
					// under an expanded one, is shown.
					Node pnd = row.Node.GetNode(NodeTypeEnum.Parent);
					if (pnd == null || pnd.Expanded) row.Visible = true;
				}

				// invalidate to redraw collapsed/expanded signs
				if (Grid.GetUpdateDepth() <= 0)
				{
					row.parentCollection.MarkDirty(); // defer until next row enumeration
					Grid.NotifyChangedType(GridChangedTypeEnum.RepaintGrid);
				}
			}
		}
		internal Node GetNodeFor(Row row)
		{
			if (row.IsNode)
			{
				return new Node(row);
			}
			RowCollection rows = Grid.Rows;
			// A data row belongs to the nearest node above it when subtotals are above the data,
			// otherwise to the nearest node below. The result is null when no such node exists.
			if (Grid.GetSubtotalPosition() == SubtotalPositionEnum.AboveData)
			{
				for (int r = row.Index; r >= 0; r--)
				{
					if (rows[r].IsNode)
						return new Node(rows[r]);
				}
			}
			else
			{
				for (int r = row.Index; r < rows.Count; r++)
				{
					if (rows[r].IsNode)
						return new Node(rows[r]);
				}
			}
			return null;
		}
		// whether a cell shows an outline button: the +/- symbol that DrawTreeLines draws for a node row in the
		// tree column (the tree button's accessible object asks, joined from the newer version)
		internal bool HasCellTreeButton(int row, int col)
		{
			if (GetColumnIndent(col) == 0 || !HasStyle(TreeStyleFlags.Symbols))
				return false;
			if (row < Grid.Rows.Fixed || row >= Grid.Rows.Count)
				return false;
			return Grid.Rows[row].IsNode && GetSymbolImage(row) != null;
		}
		// the outline button's rectangle in the grid's client area (empty when the cell has none)
		internal Rectangle GetButtonRect(int row, int col)
		{
			if (!HasCellTreeButton(row, col))
				return Rectangle.Empty;
			BrateTraBase g = Grid.Owner;
			return GetSymbolRect(g.GetCellRectDisplay(row, col), Grid.Rows[row].Node.Level, g.Rtl);
		}
		internal Image GetSymbolImage( int r )
		{
			// nodes only
			Row row = Grid.Rows[r];
			if (!row.IsNode) return null;
			Row rowS = null;
			// The adjacent row on the data side decides whether the node has children. A node
			// followed by a node at the same or a shallower level gets no symbol.
			bool above = Grid.SubtotalPosition == SubtotalPositionEnum.AboveData;
			if (above && r < Grid.Rows.Count -1)
				rowS = Grid.Rows[r + 1];
			if (!above && r > Grid.Rows.Fixed)
				rowS = Grid.Rows[r - 1];
			if (rowS == null)
				return null;

			// nodes with child nodes only
			if (rowS.IsNode && rowS.level <= row.level) // #113135
				return null;

			// get symbol
			bool collapsed = (Grid.Rows[r].flags & RowFlags.Collapsed) != 0;
			return Grid.Glyphs[collapsed ? GlyphEnum.Collapsed : GlyphEnum.Expanded];
		}
		internal Rectangle GetLevelRect(Rectangle rc, int level, bool rtl)
		{
			if (level < 0)
				return Rectangle.Empty;
			// In right-to-left mode, levels count from the right edge. Indent 13 at level 2 gives
			// X = Right - 39.
			if (rtl)
				rc.X = rc.Right - IndentWidth * (level + 1);
			else
				rc.X += level * IndentWidth;
			rc.Width = IndentWidth;
			return rc;
		}
		/// <summary>
		/// Gets the rectangle to draw the symbols of the outline tree.
		/// </summary>
		/// <param name="rc">Cell range.</param>
		/// <param name="level">Outline level.</param>
		/// <param name="rtl">true, if the grid is in the right-to-left mode.</param>
		public Rectangle GetSymbolRect(Rectangle rc, int level, bool rtl)
		{
			if (level < 0)
				return Rectangle.Empty;
			// Centres the symbol in its level's indent slot. With rc.X 0, level 1, indent 13 and
			// symbol width 9, tx is 19 and the symbol starts at x 15.
			int tx = rtl ? (rc.Right - level * IndentWidth - IndentWidth / 2) : rc.X + level * IndentWidth + IndentWidth / 2;
			Rectangle rcSym = new Rectangle(tx - SymbolSize.Width / 2,
				rc.Y + (rc.Height - SymbolSize.Height) / 2,
				SymbolSize.Width,
				SymbolSize.Height);
			// The result is clipped to the cell, so it can be smaller than SymbolSize or empty.
			rcSym.Intersect(rc);
			return rcSym;
		}
		// get the width of outline area
		internal int GetColumnIndent(int c)
		{
			if (ColumnIndex != c)
				return 0;
			if (StyleFlags == TreeStyleFlags.None)
				return 0;

			int level = MaximumLevel;
			if (level < 0)
				return 0;

			// Leaves room for every level including the deepest. A maximum level of 2 with indent
			// 13 needs 39 pixels.
			return this.Indent * (level + 1);
		}
		// get the width of the current outline level
		internal int GetRowIndent(int r, int c)
		{
			if (ColumnIndex != c || r < Grid.Rows.Fixed)
				return 0;
			if (StyleFlags == TreeStyleFlags.None)
				return 0;

			Node nd = Grid.Rows[r].Node;
			if (nd == null || nd.Level < 0)
				return 0;

			return (nd.Level + 1) * Indent;
		}
		// Draw an element of the tree structure.
		internal void DrawTreeLines( BrateTraBase g, Graphics gr, Rectangle rc, Node nd, int r )
		{
			if (rc.Height == 0 || rc.Width == 0) return;	// rows/cols/tree

			// get data
			int nLevel = nd != null ? nd.Level : -1;
			Rectangle rcSym = GetSymbolRect( rc, nLevel, g.Rtl );

			// draw lines
			if (HasStyle( TreeStyleFlags.Lines ))
			{
				RowCollection rows = Grid.Rows;
				bool nodeRow = rows[r].IsNode;
				bool collapsed = nodeRow && rows[r].Node.Collapsed;
				bool rootLevel = nLevel <= 0;
				bool leaves = HasStyle( TreeStyleFlags.Leaf );
				bool above = Grid.GetSubtotalPosition() == SubtotalPositionEnum.AboveData;
				if (r < g.Rows.Fixed)
					leaves = false;	// never draw leaves for headers (fat rows, #43602)
				int nodes = g.CheckNodeChildren( r, Column, nLevel );
				// draw_hlines only decides whether the vertical line below runs on from the symbol
				// centre to the cell edge toward the children. A collapsed node never extends it.
				bool draw_hlines = ((nodes & 2) != 0) || (leaves && ((nodes & 1) != 0));

				Point start = new Point( rcSym.X + rcSym.Width / 2, rcSym.Y + rcSym.Height / 2 );
				int deltaX = (g.Rtl ? -1 : 1) * IndentWidth;
				Point end = start;
				end.X += deltaX / 2;

				// draw horizontal lines from leaves and children
				if (nodeRow && !rootLevel)
				{
					// The width here evaluates to deltaX, which is negative in right-to-left mode.
					// _DrawLine turns that into a line from the parent's connector to the symbol
					// centre.
					_DrawLine( gr, rc, start.X - deltaX, start.Y, start.X - (start.X - deltaX), 1 );
                    // This half-line joins the parent's connector. It runs from the cell top when
                    // subtotals are above the data, otherwise down to the cell bottom.
                    if (above)
					{
						_DrawLine( gr, rc, start.X - deltaX, rc.Y, 1, start.Y - rc.Y );
					}
					else
					{
						_DrawLine( gr, rc, start.X - deltaX, start.Y, 1, rc.Bottom - start.Y );
					}
				}
				else if (!nodeRow)
				{
					if (leaves)
					{
						_DrawLine( gr, rc, start.X, start.Y, end.X - start.X, 1 );
					}
				}

				// draw vertical lines from leaves and children
				// arrange lines so they don't appear outside the selection
				if (nodeRow || leaves)
				{
					start = end = rcSym.Location + new Size(rcSym.Width/2, rcSym.Height/2);
					if (above)
					{
                        if (!nodeRow)
						    start.Y = rc.Y;
                        if (!collapsed)
                        {
                            if (draw_hlines)
                                end.Y = rc.Bottom;
                        }
                    }
					else
					{
						if (!nodeRow)
							end.Y = rc.Bottom;
						if (!collapsed)
						{
							if (draw_hlines)
								start.Y = rc.Y;
						}
					}
					_DrawLine( gr, rc, start.X, start.Y, 1, end.Y - start.Y );	// always 1 dot
				}

				// draw vertical lines from siblings
				int above_lvl = 10000;
				if (above)
				{
					for (int p = r + 1; p < rows.Count; p++)
					{
						if (rows[p].IsNode)
						{
							int this_lvl = rows[p].level;
							// keep majors small
							if (this_lvl <= 0)
								break;
							if (this_lvl < above_lvl && this_lvl <= nLevel + 1)
							{
								if (!nodeRow || this_lvl <= nLevel) // #83704
								{
									// Compensates for odd indents, where IndentWidth -
									// IndentWidth/2 is one more than IndentWidth/2. With indent 13
									// and level 2, X - 1 + 26 - 6 = X + 19, which is the centre of
									// the level-1 symbol slot.
									int mrg = (IndentWidth % 2 == 0 ? 0 : 1);
									int vline_x = (g.Rtl ? rc.Right + mrg : rc.X - mrg) + this_lvl * deltaX - deltaX / 2;
									if (vline_x < rc.X || vline_x > rc.Right) break; // #83704
									_DrawLine(gr, rc, vline_x, rc.Y, 1, rc.Height);
									above_lvl = this_lvl;
								}
							}
						}
					}
				}
				else
				{
					for (int p = r - 1; p >= rows.Fixed; p--)
					{
						if (rows[p].IsNode)
						{
							int this_lvl = rows[p].level;
							// keep majors small
							if (this_lvl <= 0)
								break;
							if (this_lvl < above_lvl && this_lvl <= nLevel + 1)
							{
								if (!nodeRow || this_lvl <= nLevel) // #83704
								{
									int mrg = (IndentWidth % 2 == 0 ? 0 : 1);
									int vline_x = (g.Rtl ? rc.Right + mrg : rc.X - mrg) + this_lvl * deltaX - deltaX / 2;
									if (vline_x < rc.X || vline_x > rc.Right) break; // #83704
									_DrawLine(gr, rc, vline_x, rc.Y, 1, rc.Height);
									above_lvl = this_lvl;
								}
							}
						}
					}
				}
			}

			// draw symbol
			if (HasStyle( TreeStyleFlags.Symbols ))
			{
				Image img = GetSymbolImage( r );
				if (img != null)
					GridCore.ButtonStyle.Draw( gr, rcSym, img );
			}
		}
		private void _DrawLine(Graphics gr, Rectangle rcClip, int x, int y, int w, int h)
		{
			if (w < 0)
			{ // RTL: need to move x by negative length, see #77594
				w = -w;
				x -= w;
			}
			// clip to the cell rectangle (#56014)
			Rectangle rc = new Rectangle(x, y, w, h);
			rc.Intersect(rcClip);
			gr.FillRectangle(LineBrush, rc);
		}
		internal int MoveCursorByTree( int c, MoveCursorEnum sDirection )
		{
			if (Grid.IsColumnOutOfRange(this.Column) || !HasStyle(TreeStyleFlags.Symbols)) return c;
			if (!Grid.Rows[c].IsNode)
				return c;
			Node nd = Grid.Rows[c].Node;
			if (nd.Level < 0)
				return c;
			if (sDirection == MoveCursorEnum.CellLeft)
			{
				if (!nd.Collapsed)
				{
					nd.Collapsed = true;
					// The cursor stays put only when the collapse took effect. Otherwise it moves
					// to the parent if that row is visible.
					if (nd.Collapsed) return c;
				}
				nd = nd.GetNode(NodeTypeEnum.Parent);
				if (nd != null && nd.Row.IsVisible)
				{
					c = nd.Row.Index;
				}
				return c;
			}
			if (sDirection == MoveCursorEnum.CellRight)
			{
				if (nd.Collapsed)
				{
					nd.Collapsed = false;
					// An already expanded node, or one still collapsed after the assignment, sends
					// the cursor to its first visible child.
					if (!nd.Collapsed) return c;
				}
				nd = nd.GetNode(NodeTypeEnum.FirstChild);
				if (nd != null && nd.Row.IsVisible)
				{
					c = nd.Row.Index;
				}
				return c;
			}
			return c;
		}
		#endregion
	}
}
