using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
	#region ** class GridGroupBuilder

	/// <summary>
	/// Builds the group header and footer rows of a grid and keeps track
	/// of the expanded/collapsed state of each group.
	/// </summary>
	internal class GridGroupBuilder
	{
		private C1WebGrid	_grid;
		private ColumnHeaderTable		_table;
		private C1ColumnCollection _columns;
		private double		_lastPercent;
		private int			_headerCount = 0;
		private int			_footerCount = 0;
		private bool		_saveState = false;
		private ArrayList	_groupStates = new ArrayList();
		private AggregateSpanMap	_spanMap = new AggregateSpanMap();

		/// <summary>
		/// The table rows are changed in place: group rows are inserted into _table.Rows, so all
		/// row indexes shift as building goes on.
		/// </summary>
		internal GridGroupBuilder(C1WebGrid grid, ColumnHeaderTable table)
		{
			_grid = grid;
			_table = table;
			_columns = grid.Columns;
		}

		/// <summary>
		/// With savestate true, a pass only records group spans and expand states into each
		/// GroupInfo's ExpandInfo and inserts no rows.
		/// </summary>
		internal GridGroupBuilder(C1WebGrid grid, ColumnHeaderTable table, bool savestate)
		{
			_grid = grid;
			_table = table;
			_columns = grid.Columns;
			_saveState = savestate;
		}

		#region Group Rows

		/// <summary>
		/// Nesting levels start at 1 and rise by one per grouped column, so the first grouped
		/// column is the outermost group. A column in GroupedColumns is not skipped in the second
		/// loop unless its MU is set or its Position is None.
		/// </summary>
		internal void BuildGroups()
		{
			int i = 1; // index for the indent level

			// Group first by the grouped columns in the order they
			// appear for grouping, then by the order of the Columns
			// collection.
			for (int idx=0; idx<_grid.GroupedColumns.Count; idx++)
			{
				GroupInfo gi = _grid.GroupedColumns[idx].GroupInfo;
				// keep track of the columns to save them to view state
				GroupState g = new GroupState(gi);
				_groupStates.Add(g);
				// GroupColumn runs once per column over the whole table, so inner groups see
				// header rows already inserted by outer groups and stop at them.
				GroupColumn(_columns.IndexOf(_grid.GroupedColumns[idx]), i++);
			}

			for (int idx=0; idx<_columns.Count; idx++)
			{
				GroupInfo gi = _columns[idx].GroupInfo;
				// skip columns that are not grouped
				if ((gi != null) && !_columns[idx].MU && (gi.Position != GroupPositionEnum.None))
				{
					// keep track of the columns to save them to view state
					GroupState g = new GroupState(gi);
					_groupStates.Add(g);
					GroupColumn(idx, i++);
				}
			}
		}

		private void ApplyIndent(TableCell cell, int level)
		{
			// group indentation
			if (level > 0 && _grid.GroupIndent != Unit.Empty)
			{
				// Indent grows linearly with level: a GroupIndent of 10px at level 3 gives 30px
				// padding, on the right side for right-to-left grids.
				double groupIndent = _grid.GroupIndent.Value * level;
				Unit indent = new Unit(groupIndent, _grid.GroupIndent.Type);
				// add the style
				cell.Style.Add((_grid.IsRightToLeft ? "padding-right" : "padding-left"), indent.ToString());
			}
		}

		/// <summary>
		/// Gets the index of the first non-grouped column
		/// </summary>
		/// <returns></returns>
		private int GetFirstContentColumn()
		{
			// Falls back to column 0 when no column qualifies, including an empty column
			// collection.
			int count = _columns.Count;
			// if there are grouped columns, find the first non-grouped column
			if (_grid.GroupedColumns.Count > 0)
			{
				for (int idx=0; idx<count; idx++)
				{
					C1Column col = _columns[idx];
					// Check if the column should be shown or its total aggregate
					if (col.Visible && (_grid.GroupedColumns.IndexOf(col) < 0))
					{
						return idx;
					}
				}
			}
			// else find the first visible columns (most likely it's a selector column)
			else
			{
				for (int idx=0; idx<count; idx++)
				{
					C1Column col = _columns[idx];
					// Check if the column should be shown or its total aggregate
					if (col.Visible)
					{
						return idx;
					}
				}
			}
			// return the default
			return 0;
		}

		private void HideRow(TableRow row)
		{
			if (_grid.SupportsClientGrouping())
			{
				// behave as the original implementation
				row.Visible = false;
			}
			else
			{
				// ClientHide property uses "style.display = none"
				row.Style.Add("display", "none");
			}
		}

		/// <summary>
		/// Walks the table top to bottom; r is moved past each group (and past inserted rows) so
		/// that every data row is visited by at most one group of this level.
		/// </summary>
		private void GroupColumn (int colIndex, int level)
		{

			GroupInfo gi = _columns[colIndex].GroupInfo;
			if (gi == null || gi.Position == GroupPositionEnum.None)
				return;
			TableRowCollection rows = _table.Rows;
			for (int r = 0; r < _table.Rows.Count; r++)
			{
				C1GridItem row = (C1GridItem) rows[r];
				if (! IsDataItem(row.ItemType))
					continue;
				RowSpanRange cell = GetGroupRange(r, colIndex, level);
				bool shown = true;
				bool startCollapsed = gi.OutlineMode == OutlineModeEnum.StartCollapsed;
				// check state
				if (_saveState)
				{
					// The key is built from the running header counter, so it only matches saved
					// state if groups are met in the same order as when the state was saved.
					string k = C1GridItem.BuildItemId(_headerCount, C1ListItemType.GroupHeader);
					if (gi.ExpandInfo.Contains(k))
						startCollapsed = !(bool) gi.ExpandInfo[k];
				}

				// hide if starts collapsed or outer group collapsed
				if (startCollapsed || IsParentCollapsed(cell, level))
				{
					// skip groupSingleRow
					if (!gi.GroupSingleRow && cell.IJ == cell.IL)
					{
						// In a save pass a collapsed single row group records no state and gets no
						// header counter increment.
						if (_saveState)
							continue;
						rows[cell.IJ].Attributes.Add("nodeLevel", level.ToString());
						((C1GridItem)rows[cell.IJ]).LastRenderedIndex = level;
						continue;
					} else
						shown = false;
				}

				// apply outline shifting to each row for the columns in the group
				if (! _saveState && level > 0 && _grid.GroupIndent != Unit.Empty)
				{
					// Indent goes to the first visible non-grouped column so the content, not the
					// group value, shifts right.
					int firstCol = GetFirstContentColumn();
					for (int i=cell.IJ; i<=cell.IL; i++)
					{
						TableCell c2 = rows[i].Cells[firstCol];
						ApplyIndent(c2, level);
					}
				}


				// a single row group only gets the nodeLevel attribute
				if (! gi.GroupSingleRow && cell.IJ == cell.IL) {
					if (! _saveState) {
						rows[cell.IJ].Attributes.Add("nodeLevel", level.ToString());
						((C1GridItem)rows[cell.IJ]).LastRenderedIndex = level;
					}
					continue;
				}

				switch (gi.Position)
				{
					case GroupPositionEnum.Header:
						if (_saveState)
						{
							// save the states
							SaveGroupState(gi, cell, level, shown);
							// The loop's r++ then lands on the first row after the group.
							r = cell.IL;
						}
						else
						{
							#region Header
							string k = C1GridItem.BuildItemId(_headerCount, C1ListItemType.GroupHeader);
							System.Diagnostics.Trace.WriteLine("Created state key: " + k);
							if (gi.ExpandInfo.Contains(k))
							{
								System.Diagnostics.Trace.WriteLine("Saving key");
								shown = (bool) gi.ExpandInfo[k];
							}
							bool isHidden = IsParentCollapsed(cell, level);
							C1GridItem c1 = CreateGroupRow(gi, cell, true, level, shown, isHidden);
							if (! shown)
							{
								for (int i=cell.IJ; i<=cell.IL; i++)
								{
									HideRow(rows[i]);
								}
							}
							// The header is inserted above the group, pushing the group's rows
							// down by one; r is set to the last data row's new index so r++ steps
							// past it.
							rows.AddAt(cell.IJ, c1);
							if (isHidden)
							{
								HideRow(c1);
							}
							r = cell.IL + 1;
							// Spans recorded at or below the inserted row move down one so later
							// percent lookups still cover the same data rows.
							_spanMap.ShiftSpans(cell.IJ);
							#endregion
						}
						break;
					case GroupPositionEnum.Footer:
						if (! _saveState)
						{
							#region Footer
							C1GridItem c2 = CreateGroupRow(gi, cell, false, level, false, false);
							// Inserted after the last data row; r then points at the footer and
							// r++ moves on.
							rows.AddAt(cell.IL + 1, c2);
							r = cell.IL + 1;
							_spanMap.ShiftSpans(cell.IL);
							// if the parent is hidden, also hide this collapsible group
							bool hidden = false;
							// Checks every enclosing level, not just the direct parent, because
							// any collapsed ancestor hides the footer.
							for (int i=level; i>0 && !hidden; i--)
								hidden = IsParentCollapsed(cell, i);
							if (! hidden)
								continue;
							// hide footer
							HideRow(c2);
							#endregion
						}
						else
						{
							r = cell.IL;
						}
						break;
					case GroupPositionEnum.HeaderAndFooter:
						if (_saveState)
						{
							// save the states
							SaveGroupState(gi, cell, level, shown);
							r = cell.IL;
						}
						else
						{
							#region HeaderAndFooter
							string k = C1GridItem.BuildItemId(_headerCount, C1ListItemType.GroupHeader);
							if (gi.ExpandInfo.Contains(k))
							{
								shown = (bool) gi.ExpandInfo[k];
							}
							bool isHidden = IsParentCollapsed(cell, level);
							C1GridItem c1 = CreateGroupRow(gi, cell, true, level, shown, isHidden);
							C1GridItem c2 = CreateGroupRow(gi, cell, false, level, false, false);
							if (! shown)
							{
								for (int i=cell.IJ; i<=cell.IL; i++)
								{
									HideRow(rows[i]);
								}
							}
							// The footer goes in first, below the group, so cell.IJ is still valid
							// when the header is inserted above.
							rows.AddAt(cell.IL + 1, c2);
							if (isHidden || !shown)
							{
								HideRow(c2);
							}
							rows.AddAt(cell.IJ, c1);
							if (isHidden)
							{
								HideRow(c1);
							}
							// Header and footer both added: the footer now sits at IL + 2.
							r = cell.IL + 2;
							// Shifts are applied in row order from the bottom insertion up,
							// matching the two insert positions.
							_spanMap.ShiftSpans(cell.IL + 1);
							_spanMap.ShiftSpans(cell.IJ);
							#endregion
						}
						break;
				}
			}
		}

		/// <summary>
		/// Level here is the nesting level of the group being tested; its parent's state lives at
		/// index level - 2 of _groupStates. Level 1 has no parent and is never collapsed.
		/// </summary>
		private bool IsParentCollapsed(RowSpanRange range, int level)
		{
			// ignore grid level rows
			if (_saveState)
			{
				level -= 2;
				if (level < 0)
					return false;

				GroupState state = (GroupState) _groupStates[level];

				foreach (DictionaryEntry e in state.Spans)
				{
					RowSpanRange v = (RowSpanRange) e.Value;
					// check inclusion
					if (range.IJ >= v.IJ && range.IJ <= v.IL)
					{
						string k = (string) e.Key;
						// if outer state is found, check state of that group
						if (state.Info.ExpandInfo.Contains(k))
						{
							bool shown = (bool) state.Info.ExpandInfo[k];
							if (shown)
							{
								// The parent is expanded, so the check recurses upward one more
								// level through the same range.
								return IsParentCollapsed(range, level + 1);
							}
							else
							{
								return true;
							}
						}
					}
				}
			}
			// ignore grid level rows
			else if (level > 1)
			{
				// find the last group row based on nodeLevel
				for (int r = range.IJ; r >= 0; r --)
				{
					// Scans upward from the group start for the nearest group row with a lower
					// nodeLevel; a row without nodeLevel converts to 0.
					C1GridItem row = (C1GridItem)_table.Rows[r];
					// skip data rows
					if (IsDataItem(row.ItemType))
						continue;
					// find closest row with nodeLevel < level
					int curLevel = Convert.ToInt32(row.Attributes["nodeLevel"]);
					// found the header, check for state
					if (curLevel < level)
					{
						string id = row.ID;
						bool visible = true;
						GroupState state = (GroupState) _groupStates[level - 2];
						if (state.Info.ExpandInfo.Contains(id))
						{
							visible = (bool) state.Info.ExpandInfo[id];
						}
						return !visible;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Must be called in the same order as headers are created in a render pass, since both
		/// number headers by _headerCount.
		/// </summary>
		private void SaveGroupState(GroupInfo info, RowSpanRange range, int level, bool shown)
		{
			level--;

			// this key should be same as the first cell of the header rendered
			// group headers are not rendered in callbacks so identifying each
			// with a number is ok
			// the order of group headers is important during a callback since
			// they need to be saved within the same group
			string k = C1GridItem.BuildItemId(_headerCount++, C1ListItemType.GroupHeader);

			// save the show/hide state
			if (! info.ExpandInfo.Contains(k))
			{
				info.ExpandInfo.Add(k, shown);
			}
			else
			{
				info.ExpandInfo[k] = shown;
			}

			// save the last group state
			GroupState r = (GroupState)_groupStates[level];
			// Spans.Add throws if the same key is recorded twice in one builder, so each builder
			// pass must be used only once.
			r.Spans.Add(k, range);
		}

		/// <summary>
		/// Finds the range of the parent group that contains the given row
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		private RowSpanRange FindParentRange(int rowIndex, int level)
		{
			// Parent spans exist only in save passes; in render passes a group is bounded only by
			// header rows and value changes.
			level -= 2;
			if (! _saveState || level < 0)
				return null;
			GroupState gi = (GroupState) _groupStates[level];
			foreach (DictionaryEntry e in gi.Spans)
			{
				RowSpanRange cell = (RowSpanRange) e.Value;
				// check inclusion
				if (rowIndex >= cell.IJ && rowIndex <= cell.IL)
				{
					return cell;
				}
			}
			return null;
		}

		private RowSpanRange GetGroupRange (int rowIndex, int colIndex, int level)
		{
			RowSpanRange p = FindParentRange(rowIndex, level);  // p - parent

			TableRowCollection rows = _table.Rows;
			RowSpanRange cellBounds = new RowSpanRange(rowIndex,colIndex);
			C1GridItem row = (C1GridItem) rows[rowIndex];
			if (! IsDataItem(row.ItemType))
				return cellBounds; // not a data row

			// Cell values are compared as rendered text, so two values that display alike form one
			// group.
			string val = CellValueHelper.ka(_columns[colIndex],rows[rowIndex].Cells[colIndex]);
			cellBounds.IL = rowIndex;
			while (cellBounds.IL < rows.Count - 1)
			{
				row = (C1GridItem)rows[cellBounds.IL + 1];
				// if subsequent header
				if (! IsDataItem(row.ItemType))
					break;
				// if index out-of-bounds of the parent range
				if (p != null && cellBounds.IL + 1 > p.IL)
					break;
				if (CellValueHelper.ka(_columns[colIndex], rows[cellBounds.IL + 1].Cells[colIndex])!=val)
					break;
				cellBounds.IL ++;
			}
			return cellBounds;
		}

		/// <summary>Returns the Agregate based on a column and the given row type as string.</summary>
		/// <param name="col">Column to calculate the group statistics on.</param>
		/// <param name="colIndex">Column number in the grid.</param>
		/// <param name="itemType">The item type (header, footer).</param>
		/// <param name="groupValue">The value of the group.</param>
		/// <param name="range">The rows of the group.</param>
		/// <param name="rows">The rows of the table.</param>
		/// <returns>The formatted string.</returns>
		private string GetAggregateText(C1Column col, int colIndex, C1ListItemType itemType, string groupValue, RowSpanRange range, TableRowCollection rows)
		{
			string text = string.Empty;

			// Custom aggregates are delegated to the grid's OnGroupAggregate handler with "&nbsp;"
			// as the default text.
			if (col.Aggregate == AggregateEnum.Custom)
			{
				C1GridItem start = rows[range.IJ] as C1GridItem;
				C1GridItem end = rows[range.IL] as C1GridItem;
				C1GroupTextEventArgs e = new C1GroupTextEventArgs(col, itemType, groupValue, "&nbsp;", start.ItemIndex, end.ItemIndex);
				_grid.OnGroupAggregate(e);
				text = e.Text;
			}
			else
			{
				text = GetGroupStatistics(range, colIndex, itemType);
			}
			return text;
		}

		/// <summary>Creates a group header or footer row.</summary>
		/// <param name="info">The group settings.</param>
		/// <param name="range">The rows of the group.</param>
		/// <param name="isHeader">True for a header row, false for a footer row.</param>
		/// <param name="depth">The nesting level of the grouping.</param>
		/// <param name="shown">Whether the group is expanded.</param>
		/// <param name="hidden">Whether an outer group is collapsed.</param>
		/// <returns>A group item row.</returns>
		private C1GridItem CreateGroupRow(GroupInfo info, RowSpanRange range, bool isHeader, int depth, bool shown, bool hidden)
		{
			C1Column col;
			TableRowCollection rows = _table.Rows;
			bool first = true;
			// IK is the grouped column index; -1 yields an empty group value.
			string groupValue = (range.IK > -1) ? CellValueHelper.ka(_columns[range.IK], rows[range.IJ].Cells[range.IK]) : "";
			string text = isHeader ? info.HeaderText : info.FooterText;
			C1ListItemType rowType = isHeader ? C1ListItemType.GroupHeader : C1ListItemType.GroupFooter;
			#region Custom Text for header
			// The literal text "Custom" asks the grid's OnGroupText handler for the text instead
			// of a format string.
			if (text == "Custom")
			{
				C1GridItem start = rows[range.IJ] as C1GridItem;
				C1GridItem end = rows[range.IL] as C1GridItem;
				col = _grid.Columns[range.IK];
				C1GroupTextEventArgs e = new C1GroupTextEventArgs(col, rowType, groupValue, "&nbsp;", start.ItemIndex, end.ItemIndex);
				_grid.OnGroupText(e);
				text = e.Text;
			} else if (text != null && text.IndexOf("{0}") > -1)
			{
				// In the format, {0} is the group value and {1} the grouped column's header text.
				text = string.Format(text, groupValue, _columns[range.IK].HeaderText);
			}
			#endregion
			TableItemStyle style = isHeader ? info.HeaderStyle : info.FooterStyle;
			// create row
			C1GridItem row = new C1GridItem(isHeader ? _headerCount++ : _footerCount++, rowType, style);

			// node level of the group row
			int level = (depth > 0) ? depth : range.IK;
			if (! isHeader)
				 level ++; // shift one right for footer--always render at a higher level
			row.Attributes.Add("nodeLevel", level.ToString());
			((C1GridItem)row).LastRenderedIndex = level;


			// the first cell holds the outline image and the group text
			int i = 0;
			TableCell cell = new TableCell();
			row.Cells.Add(cell);
			i++;

			// align the first cell if the grouped column is not visible
			if (!_columns[range.IK].Visible)
			{
				cell.HorizontalAlign = _grid.IsRightToLeft ? HorizontalAlign.Right : HorizontalAlign.Left;
			}

			// show collapsible image
			if (isHeader && (info.OutlineMode != OutlineModeEnum.None))
			{
				Image img = new Image();
				// Shows the collapsed image when the group itself is collapsed or an outer group
				// is.
				img.ImageUrl = !shown || hidden ? info.ImageCollapsed : info.ImageExpanded;
				// store expand/collapsed image so they can be refreshed to the appropriate download path later
				string clapsed = info.ImageCollapsed;
				clapsed = clapsed.Replace("\\", "/");
				string expanded = info.ImageExpanded;
				expanded = expanded.Replace("\\", "/");
				// build the onclick client method
				string showhide = String.Format("c1g_showHide(event, '{0}')", first.ToString().ToLower());
				row.Attributes.Add("clpsimg", clapsed);
				row.Attributes.Add("expndimg", expanded);
				img.Attributes.Add("onclick", showhide);
				img.Style.Add("cursor", "hand");
				cell.Controls.Add(img);
			}

			Label label = new Label();
			int start2 = 0;
			col = (range.IK > - 1) ? _columns[range.IK] : null;
			if (col != null && col.Aggregate != AggregateEnum.None)
			{
				string grpVal = GetAggregateText(col, range.IK, rowType, groupValue, range, rows);
				// When the grouped column has an aggregate, its value goes into the first cell's
				// text, so that column is taken into the first cell's span.
				start2 = 1;
				if (text != null && text.IndexOf("{2}") > -1)
					text = string.Format(text, "", "", grpVal);
				else
					text = text + " " + grpVal;
			}
			label.Text = text;
			cell.Controls.Add(label);
			ApplyIndent(cell, depth - 1);

			// first cell
			if (first)
			{
				// account for the grouping column and column with statistics
				int span = start2;
				i = 0;
				// The first cell spans every visible column left of the grouped column, plus the
				// following columns with no aggregate, stopping at the first column that has one.
				for (; i < range.IK; i++)
				{
					if (_columns[i].Visible) { span ++; }
				}
				// Counting continues from the column after the grouped one when its aggregate is
				// shown in this cell.
				for (i = range.IK + start2;
					i < _columns.Count && _columns[i].Aggregate == AggregateEnum.None;
					i++)
				{
					if (_columns[i].Visible) { span ++; }
				}
				cell.ColumnSpan = span;
			}
			else
			{
				int span = 1;
				for (;
					i < _columns.Count && _columns[i].Aggregate == AggregateEnum.None;
					i++)
				{
					span ++;
				}
				cell.ColumnSpan = span;
			}


			// subsequent cells
			for (;i < _columns.Count; i++)
			{
				col = _columns[i];
				cell = new TableCell();
				if (col.Visible)
					cell.Text = GetAggregateText(col, i, rowType, groupValue, range, rows);
				else
					cell.Visible = false;

				row.Cells.Add(cell);
			}

			// attach the row to the grid
			row.SetGrid(_grid);
			// let owner know a new row was created
			C1ItemEventArgs args = new C1ItemEventArgs(row);
			_grid.OnItemCreated(args);
			return row;
		}

		private string GetFormatString (C1Column col)
		{
			string format = string.Empty;
			if (col is C1BoundColumn)
			{
				C1BoundColumn bcol = col as C1BoundColumn;
				format = bcol.DataFormatString;
			}
			else if (col is C1ButtonColumn)
			{
				C1ButtonColumn bcol = col as C1ButtonColumn;
				format = bcol.DataTextFormatString;
			}
			else if (col is C1HyperLinkColumn)
			{
				C1HyperLinkColumn bcol = col as C1HyperLinkColumn;
				format = bcol.DataTextFormatString;
			}
			return format;
		}

		private string GetStatisticText (C1Column col)
		{
			return "";
		} 

		private string GetGroupStatistics(RowSpanRange range, int colIndex, C1ListItemType itemType)
		{
			C1Column col = _columns[colIndex];
			// invalid header or statistics not requested
			if (! col.Visible || col.Aggregate == AggregateEnum.None)
				return "&nbsp;";

			AggregateAccumulator calc = new AggregateAccumulator();

			calc.FormatString = GetFormatString(col);

			C1BoundColumn bcol = col as C1BoundColumn;
			TableRowCollection rows = _table.Rows;
			for (int i=range.IJ; i <= range.IL; i++)
			{
				C1GridItem r = rows[i] as C1GridItem;
				// Bound columns with a DataField read the value from KA by item index instead of
				// the rendered cell text.
				if (r == null || bcol == null || bcol.DataField.Length == 0)
				{
					calc.Add(CellValueHelper.ka(col,rows[i].Cells[colIndex]));
				}
				else
				{
					calc.Add((string) bcol.KA[r.ItemIndex]);
				}
			}

			if (col.Aggregate == AggregateEnum.Percent)
				return GetPercentText(calc, range, colIndex, col, itemType);

			return calc.FormatResult(col.Aggregate);
		}

		/// <summary>
		/// Only these item types hold data; group, header, footer and pager rows end a group range.
		/// </summary>
		private bool IsDataItem(C1ListItemType itemType)
		{
			switch (itemType)
			{
				case C1ListItemType.AlternatingItem:
				case C1ListItemType.EditItem:
				case C1ListItemType.Item:
				case C1ListItemType.SelectedItem:
					return true;
				default:
					return false;
			}
		}

		private string GetPercentText(AggregateAccumulator calc, RowSpanRange range, int colIndex, C1Column col, C1ListItemType itemType)
		{
			string text = string.Empty;
			if (calc.HasNumericValues)
			{
				double sum = calc.Calculate(AggregateEnum.Sum);
				
				// fix difference between sum in percent of row above in header
				double groupSum;
				double percent = 1.0;
				// A HeaderAndFooter footer repeats the percent of the header just computed for the
				// same group.
				if (col.GroupInfo.Position == GroupPositionEnum.HeaderAndFooter && itemType == C1ListItemType.GroupFooter)
				{
					percent = _lastPercent;
				} else if (_spanMap.TryGetSpanSum(colIndex, range.IJ, range.IL, out groupSum) && groupSum != 0)
				{
					// For example a group summing 25 inside a parent summing 100 gives 0.25, shown
					// as 25%.
					percent = sum / groupSum;
				}
				string v = calc.FormatString;
				if (v == null || v.Length == 0)
					v = "{0}={1:P}";
				text = string.Format(System.Globalization.CultureInfo.CurrentCulture.NumberFormat,
					v, sum, percent);
				// Recorded so that inner groups inside this range can use this sum as their parent
				// total.
				_spanMap.AddSpan(colIndex, range.IJ, range.IL, sum);
				_lastPercent = percent;
			}

			return text;
		}

		#endregion

		#region struct GroupState
		struct GroupState {
			internal GroupInfo Info;
			internal Hashtable Spans;
			internal GroupState(GroupInfo gi)
			{
				Spans = new Hashtable();
				Info = gi;
			}
		}
		#endregion

	}
	#endregion

	/// <summary>
	/// Utility struct to hold a tuple of numbers (startIdx, endIdx, sum).
	/// </summary>
	internal struct AggregateSpan
	{
		public int StartIndex;
		public int EndIndex;
		public double Sum;

		public AggregateSpan(int startIdx, int endIdx, double sum)
		{
			StartIndex = startIdx;
			EndIndex = endIdx;
			Sum = sum;
		}
	}

	/// <summary>
	/// Gets/sets the sum for a group. It will return a value only if the sum
	/// has been calculated before (e.g. in group footers that are after the owned rows).
	/// Remembers s[column][startIdx] = (endIdx, sum).
	/// </summary>
	internal class AggregateSpanMap
	{
		private Hashtable	_spans = new Hashtable();

		public AggregateSpanMap()
		{
		}

		[System.Runtime.CompilerServices.IndexerName("SpanList")]
		public ArrayList this[int column]

		{
			get
			{
				if (_spans.ContainsKey(column))
					return _spans[column] as ArrayList;
				return null;
			}
		}

		public void AddSpan(int column, int startIdx, int endIdx, double sum)
		{
			AggregateSpan g = new AggregateSpan(startIdx, endIdx, sum);
			if (_spans.ContainsKey(column))
			{
				ArrayList coll = _spans[column] as ArrayList;
				bool	hit = false;
				for (int i=0; i<coll.Count && !hit; i++)
				{
					AggregateSpan value = (AggregateSpan)coll[i];
					hit = (value.StartIndex == startIdx && value.EndIndex == endIdx);
				}
				if (! hit)
					coll.Add(g);
			}
			else
			{
				ArrayList coll = new ArrayList();
				coll.Add(g);
				_spans.Add(column, coll);
			}
		}

		/// <summary>Moves entries starting with row 'idx'.</summary>
		public void ShiftSpans(int idx)
		{
			System.Collections.IEnumerator eNum = _spans.Keys.GetEnumerator();
			while (eNum.MoveNext())
			{
				ArrayList coll = _spans[eNum.Current] as ArrayList;
				for (int i=0; i<coll.Count; i++)
				{
					AggregateSpan value = (AggregateSpan) coll[i];
					if (value.StartIndex >= idx || value.EndIndex >= idx)
					{
						if (value.StartIndex >= idx)
							value.StartIndex ++;
						if (value.EndIndex >= idx)
							value.EndIndex ++;
						coll[i] = value;
					}
				}
			}
		}

		public bool TryGetSpanSum(int column, int startIdx, int endIdx, out double sum)
		{
			sum = double.NaN;
			ArrayList dc = this[column];
			if (dc != null)
			{
				// Picks the narrowest stored span that contains the range; a range equal to a
				// stored span matches it too.
				int myGrouping = Int32.MaxValue;
				for (int i=0; i<dc.Count; i++)
				{
					AggregateSpan value = (AggregateSpan) dc[i];

					if (startIdx >= value.StartIndex && endIdx <= value.EndIndex && myGrouping > (value.EndIndex - value.StartIndex))
					{
						myGrouping = value.EndIndex - value.StartIndex;
						sum = value.Sum;
					}
				}
			}

			return ! double.IsNaN(sum);
		}
	}

	/// <summary>
	/// Gathers number, date and text statistics at once; the value type that formats depends on
	/// which kinds were seen.
	/// </summary>
	internal struct AggregateAccumulator
	{
		private double	_sum;
		private double	_sumOfSquares;
		private double	_numericCount;
		private double	_count;
		private double	_dateCount;
		private double	_max;
		private double	_min;
		private string	_minText;
		private string	_maxText;
		private DateTime _minDate;
		private DateTime _maxDate;
		public string	FormatString;

		public bool HasNumericValues
		{
			get
			{
				return _numericCount > 0;
			}
		}

		public void Add(string text)
		{
			if (text == null || text.Length == 0)
				return;
			// check if statistical values are dates
			DateTime value;
			// Dates are tried only while every value so far was a date; one failure resets the
			// date count and dates are not tried again.
			if (_dateCount == _count)
			{
				try
				{
					value = DateTime.Parse(text);
					if (_count == 0 || value < _minDate)
						_minDate = value;
					if (_count == 0 || value > _maxDate)
						_maxDate = value;
					_dateCount++;
				} catch {
					_dateCount = 0;
				}
			}
			_count ++;
			// Text min and max use culture-sensitive string comparison.
			if (_minText == null || string.Compare(text, _minText) < 0)
				_minText = text;
			if (_maxText == null || string.Compare(text, _maxText) > 0)
				_maxText = text;

			double v = ParseNumber(text);
			if (double.IsNaN(v))
				return;
			if (_numericCount == 0)
				_max = _min = v;
			_numericCount ++;
			_sum += v;
			// The sum of squares allows variance in one pass: VarPop = sumSq/n - avg².
			_sumOfSquares += v * v;
			if (v < _min)
				_min = v;
			if (v > _max)
				_max = v;
		}

		public static double ParseNumber(string text)
		{
			bool isPercent = text.EndsWith("%");
			if (isPercent)
				text = text.Substring(0,text.Length-1);
			double value;
			// A null format provider uses the current culture, so thousands separators and
			// currency symbols follow it.
			if (! Double.TryParse(text, System.Globalization.NumberStyles.Float|System.Globalization.NumberStyles.AllowThousands|System.Globalization.NumberStyles.Currency, null, out value))
				return double.NaN;
			if (isPercent)
				value /= 100;
			return value;
		}

		public double Calculate(AggregateEnum aggregate)
		{
			switch (aggregate)
			{
				case AggregateEnum.Sum:
					return _sum;
				case AggregateEnum.Count:
					return _count;
				case AggregateEnum.Average:
					if (_numericCount != 0)
						return _sum / _numericCount;
					else
						return 0;
				case AggregateEnum.Max:
					// Max and Min are 0 when no numeric value was added.
					return (double) _max;
				case AggregateEnum.Min:
					return (double) _min;
				case AggregateEnum.VarPop:
					if (_numericCount <= 1)
						return 0;
					double avg = _sum / _numericCount;
					double result = _sumOfSquares / _numericCount - avg * avg;
					return result;
				case AggregateEnum.StdPop:
					if (_numericCount <= 1)
						return 0;
					return Math.Sqrt(Calculate(AggregateEnum.VarPop));
				case AggregateEnum.Var:
					if (_numericCount <= 1)
						return 0;
					// Sample variance is the population variance times n/(n-1); for values 2 and
					// 4, VarPop is 1 and Var is 2.
					return Calculate(AggregateEnum.VarPop) * ((double) _numericCount) / (((double) _numericCount) - 1);
				case AggregateEnum.Std:
					if (_numericCount <= 1)
						return 0;
					return Math.Sqrt(Calculate(AggregateEnum.Var));
				default:
					return 0;
			}
		}

		public string FormatResult(AggregateEnum aggregate)
		{
			string text;
			if (_numericCount > 0)
			{
				text = FormatString;
				if (text == null || text.Length == 0)
					text = "{0:#,##0.00}";
				// Count ignores the column's format and prints the count of all non-empty values,
				// not only numeric ones.
				if (aggregate == AggregateEnum.Count)
					text = "{0}";
				return string.Format(text, Calculate(aggregate));
			}
			else if (_dateCount > 0)
			{
				text = FormatString;
				if (text == null || text.Length == 0)
					text = "{0:d}";
				switch (aggregate)
				{
					case AggregateEnum.Max:
						return string.Format(text, _maxDate);
					case AggregateEnum.Min:
						return string.Format(text, _minDate);
					case AggregateEnum.Count:
						return _dateCount.ToString();
				}
			}
			else if (_count > 0)
			{
				switch (aggregate)
				{
					case AggregateEnum.Max:
						return _maxText;
					case AggregateEnum.Min:
						return _minText;
					case AggregateEnum.Count:
						return _count.ToString();
				}
			}
			return string.Empty;
		}
	}

}
