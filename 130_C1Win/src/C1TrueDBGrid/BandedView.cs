using System;
#if DESIGN
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Collections;
using Metafile = System.Drawing.Imaging.Metafile;
#else
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Metafile = System.Drawing.Imaging.Metafile;
#endif

namespace C1.Win.C1TrueDBGrid
{
	internal class BandedView : Split
	{
		internal const int BandLimit = 8;
		private bool _mouseHandled = false;
		
		internal BandedView() : base()
		{
		}

		internal BandedView(C1TrueDBGrid grid) : base(grid)
		{
		}

		internal BandedView(C1.Win.C1TrueDBGrid.BaseGrid.View other) : base(other)
		{
		}

		public override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CollapseBand(0);
			}
			base.Dispose(disposing);
		}
		
		internal override void RebuildColumns(C1DataColumnCollection cols)
		{
			_loadingColumns = true;
			foreach (C1DisplayColumn dc in _columns)
			{
				dc.Dispose();
			}
			_columns.Clear();
			if (cols != null)
			{
				for (int i = 0; i < cols.Count; i++)
				{
					C1DataColumn col = cols[i];
					C1DisplayColumn dc = CreateDisplayColumn(col);
					dc.Visible = true;
					_columns.Add(dc);
				}
			}
			_lastColIndex = 0;
			_colCache_FirstRI = _colCache_LastRI = -1;
			_rowCol_ColIndex = 0;
			_loadingColumns = false;
		}

		/// <summary>
		/// Adds a display column for every child level column.
		/// </summary>
		internal override void AddLevelColumns()
		{
			_verifyDisp = true;
			for (int index = 0; index < DataView.C1Columns.Count; index++)
			{
				C1DataColumn col = DataView.C1Columns[index];
				if (col.Level == 0)
					continue;
				C1DisplayColumn dc = null;
				// Retrieve the column from the currentLayout
				if (DataView.currentLayout != null)
				{
					string colName = col.DataField + col.Level.ToString();
					dc = DataView.currentLayout[colName] as C1DisplayColumn;
				}
				if (dc == null)
				{
					// Since the column doesn't exist in the display item
					// we create a new one using the current column.
					dc = CreateDisplayColumn(col);
				}
				_columns.Add(dc);
				dc.Visible = true;
			}

			_verifyDisp = false;
			UpdateRelationFlags();
		}

		/// <summary>
		/// Initialize the ViewRowList. 
		/// </summary>
		internal override void SetRowCount(int rowCount)
		{
			if (_rowList != null)
				_rowList.Clear();

			if (rowCount > 0)
			{
				_rowList = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);
				for (int l = 0; l < rowCount; l++)
				{
					// Add a new Row.
					BandedRow row = new BandedRow(l);
					_rowList.AddViewRow(row);
				}
			}
			_rowCol_LeftCol = 0;
			_firstVisibleRow = _lastVisibleRow = -1;
			_rowCol_RowIndex = 0;

			UpdateRelationFlags();
		}

		internal override bool AllowAddNew
		{
			get
			{
				return false;
			}
		}
		
		protected internal override void AddRow(int newrow)
		{
			BandedRow newVrow = new BandedRow(newrow);
			_rowList.InsertViewRow(newrow, newVrow);			
			RecalcRows();
			UpdateCount();
		}

		internal virtual void HandleBandEdit(int r, BandedRow row, int colArrayIndex)
		{
			ToggleBandRow(r, row);
		}

		internal virtual void HandleBandEditRange(int r, BandedRow row, int lvl, int count)
		{
			ToggleBandRow(r, row);
		}
		
		internal virtual void HandleBandSpan(int r, BandedRow row, int relCol)
		{
			int index = FindRowIndex(r, row);
			if (index >= 0)
			{
				ScrollRowIntoView(index + relCol);
			}
		}

		internal virtual void HandleBandRemove(int r, BandedRow row, int colIndexInBands)
		{
			ToggleBandRow(r, row);
		}

		internal virtual void ToggleBandRow(int r, BandedRow row)
		{
			int index = FindRowIndex(r, row);
			if (index >= 0)
			{
				int col = FindColumnForLevel(r);
				handleChildren(index, col, true);
				RefreshBands();
			}
		}
		
		private int FindRowIndex(int r, BandedRow row)
		{
			for (int index = row.GetRowOffset(r); index < MaxRows; index++)
			{
				if (row == _rowList[index])
				{
					return index;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Marks the first visible column of each band level as its relation column.
		/// </summary>
		protected virtual void UpdateRelationFlags()
		{	
			BitArray bandstate = new BitArray(BandLimit, false);
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn dc = _columns[i];
				int level = dc._column.Level;
				dc._column.Relation = false;
				if (dc.Visible == true && dc.Width != 0 && level < BandLimit && bandstate[level] == false)
				{
					dc._column.Relation = true;
					bandstate[level] = true;
				}
			}
		}

		internal override bool IsBandingEnabled()
		{
			return false;
		}

		internal void RefreshBands()
		{
			verifyRowCols();
			
			if (_scrollOffset < _clipRect.Height)
				ScrollToColumn(0);
			else
				ScrollToColumn(_rowCol_LeftCol);
			
			UpdateColumnLayout();
			_lastVisibleRow = _firstVisibleRow = -1;
			UpdateCount();
		}

		internal virtual void ToggleBandAt(int row, int col)
		{
			handleChildren(row, col, false);
			UpdateRowLayout();
			UpdateScrollBars();
		}
		
		/// <summary>
		/// Takes care of expanding and collapsing of columns and rows
		/// </summary>
		private void handleChildren(int row, int col, bool calledFromAPI)
		{
			C1DisplayColumn dc = _columns[col];
			BandedRow rlRow = (BandedRow)_rowList[row];
			int level = dc._column.Level;
			bool isExpanded = rlRow.GetBandFlag(level);
			BandEventArgs expandEvt;

			if (calledFromAPI == false)
			{
				expandEvt = new BandEventArgs(GetBandLevel(col));
				if (isExpanded)
				{
					DataView.OnCollapse(expandEvt);					
				}
				else
				{
					DataView.OnExpand(expandEvt);
				}
				if (expandEvt.Cancel == true)
				{
					return;
				}
			}
			//refresh our display
			if (calledFromAPI == false)
			{
				rlRow.SetBandFlags(level, !isExpanded, false);
			}
			// Get the row count for the selected row
			int[] parentrowVal = rlRow.LevelIndexes;
			int rowcount = DataView.GetChildRowCount(parentrowVal, level + 1);
			if (rowcount <= 0)
			{	//if it does not have any children, we should do nothing.
				if (calledFromAPI == true)
				{ //If expanded state is false then we need to always collapse. So, we should collapse even if
					//it does not have any children.
					rlRow.SetBandFlags(level, false, _writingLayout);
				}
				else
				{
					return;
				}				
			}
			if (calledFromAPI == true && isExpanded == false)
			{
				return;
			}
			if (isExpanded)
			{   //delete all the rows that have the same parent as this row...
				if (calledFromAPI == false)
				{
					DataView.NotifyBandRowExpand(level, rlRow, false);
				}
				for (int i = row + 1; i < this.MaxRows; i--, i++)
				{
					rlRow = (BandedRow)_rowList[i];
					if (rlRow.LevelIndexes[level] != parentrowVal[level]
						|| rlRow.DeepestSetLevel == 0)
					{ // stop at the next top-level row
						break;
					}
					for (int j = rlRow.DeepestSetLevel; j > level; j--)
					{
						if (rlRow.GetBandFlag(j))
						{
							DataView.NotifyBandRowExpand(j, rlRow, false);
						}
					}
					base.removeRow(i);
				} // for i
				if (calledFromAPI == false)
				{
					return;
				}
			}

			if (calledFromAPI == false)
			{
				// Notify that the row is expanded.
				DataView.NotifyBandRowExpand(level, rlRow, true);
				if (!isExpanded)
				{
					string valStr = RelativeColumnValue(level + 1);
					if (valStr.Length > 0)
					{
						DataView.ApplyChildFilter(parentrowVal, level + 1, valStr);
						return;
					}
				}
			}
			
			//Insert the child rows.
			for (int i = 1; i < rowcount; i++)
			{
				BandedRow displayRow = new BandedRow();
				for (int j = 0; j <= level; j++)
				{
					displayRow.LevelIndexes[j] = parentrowVal[j];
				}
				displayRow.LevelIndexes[level + 1] = i;
				_rowList.InsertViewRow(row + i, displayRow);
			}
		}

		internal virtual bool CanExpandBand(int row, int col)
		{
			return false;
		}

		internal virtual bool IsTopLevelRow(int row)
		{
			BandedRow vr = (BandedRow)_rowList[row];
			return vr.DeepestSetLevel == 0;
		}

		internal virtual bool IsBandVisible(int row, int col)
		{
			C1DisplayColumn dc = _columns[col];
			BandedRow vr = (BandedRow)_rowList[row];
			int level = dc._column.Level;
			if (level > vr.DeepestSetLevel && !vr.GetBandFlag(level - 1))
			{
				return true;
			}
			return level >= vr.DeepestSetLevel;
		}

		/// <summary>
		/// Finds the row where the cell's band starts and the number of rows it spans below it.
		/// </summary>
		internal virtual bool GetBandSpan(int row, int col, out int span, out int startRow)
		{
			span = 0;
			startRow = row;
			bool isStart = true;
			C1DisplayColumn dc = _columns[col];
			if (row >= _rowList.Count)
			{
				return isStart;
			}
			BandedRow vr = (BandedRow)_rowList[row];
			int level = dc._column.Level;
			if (level > vr.DeepestSetLevel && !vr.GetBandFlag(level - 1))
			{
				return true;
			}
			if (level < vr.DeepestSetLevel)
			{
				do
				{
					startRow = startRow - 1;
					vr = (BandedRow)_rowList[startRow];
				}
				while (level < vr.DeepestSetLevel);
				isStart = false;
			}
			bool collapsed = !vr.GetBandFlag(level);
			do
			{
				row = row + 1;
				if (row >= MaxRows)
				{
					break;
				}
				vr = (BandedRow)_rowList[row];
			}
			while (level < vr.DeepestSetLevel);
			span = row - startRow - 1;
			if (span < 0 || collapsed)
			{
				span = 0;
			}
			return isStart;
		}

		internal bool IsRootRow(int row)
		{
			BandedRow vr = (BandedRow)_rowList[row];
			return vr.DeepestSetLevel == 0;
		}

		internal int GetRootIndex(int row)
		{
			BandedRow vr = (BandedRow)_rowList[row];
			return vr.LevelIndexes[0];
		}

		internal int FindRootRow(int idx)
		{
			for (int r = idx; r < MaxRows; r++)
			{
				BandedRow vr = (BandedRow)_rowList[r];
				if (vr.LevelIndexes[0] == idx)
				{
					return r;
				}
			}
			return idx;
		}

		/// <summary>
		/// Same as GetBandSpan, limited to the rows that are currently visible.
		/// </summary>
		internal bool GetVisibleBandSpan(int row, int col, out int span, out int startRow)
		{
			int last = GetLastVisibleIndex();
			bool isStart = GetBandSpan(row, col, out span, out startRow);
			if (!isStart && row == GetFirstVisibleIndex())
			{
				isStart = true;
				span = span - (row - startRow);
				startRow = row;
			}
			if (row + span > last)
			{
				span = last - row + 1;
			}
			if (last > row + span)
			{
				last = row + span;
			}
			for (int i = row + 1; i <= last; i++)
			{
				if (!_rowList[i].IsVisible)
				{
					span = span - 1;
				}
			}
			return isStart;
		}

		internal virtual bool IsRelationColumn(int col)
		{
			C1DisplayColumn dc = _columns[col];
			return dc._column.Relation;
		}

		internal virtual bool CanExpandColumn(int row, int col)
		{
			bool collapsed;
			return CanExpandCell(row, col, out collapsed);
		}

		internal virtual bool CanExpandCell(int row, int col, out bool collapsed)
		{
			collapsed = true;
			C1DisplayColumn dc = _columns[col];
			if (IsRelationColumn(col))
			{
				int count, startRow;
				GetBandSpan(row, col, out count, out startRow);
				BandedRow vr = (BandedRow)_rowList[startRow];
				int level = dc._column.Level;
				if (level < DataView.GetMaxLevel())
				{
					try
					{
						count = DataView.GetChildRowCount(vr.LevelIndexes, level + 1);
					}
					catch
					{
						count = 0;
					}
					if (count > 0)
					{
						collapsed = !vr.GetBandFlag(level);
						return true;
					}
				}
			}
			return false;
		}

		internal virtual bool IsContinuation(int row, int col)
		{
			C1DisplayColumn dc = _columns[col];
			BandedRow vr = (BandedRow)_rowList[row];
			int level = dc._column.Level;
			if (level > vr.DeepestSetLevel && !vr.GetBandFlag(level - 1))
			{
				return true;
			}
			return false;
		}

		protected internal override void DeleteRows()
		{
			if (DataView.C1SelectedRows.Count != 1)
				return;

			BandedRow row = (BandedRow)_rowList[DataView.C1SelectedRows[0]];
			int rowDepth = row.DeepestSetLevel;

			int len = DataView.C1Bookmarks.Count;
			if(len > 0)
			{
				rowDepth = DataView.C1Bookmarks[0].Level;
				if(rowDepth != DataView.C1Bookmarks[len - 1].Level)
					return;
			}
			int rowIndex = DataView.C1SelectedRows[0];
			
			DataView.DeleteLevelRows((((BandedRow)_rowList[rowIndex])).LevelIndexes, rowDepth);
		}

		protected internal override bool shouldMerge(string str, int row, int col, int delta)
		{
			if (IsContinuation(row + delta, col))
			{
				return false;
			}
			int depth = _columns[col]._column.Level;
			if (depth > 0)
			{
				depth--;
				int rowValue = ((BandedRow)_rowList[row]).LevelIndexes[depth];
				if (rowValue != ((BandedRow)_rowList[row + delta]).LevelIndexes[depth])
					return false;
			}

			return base.shouldMerge(str, row, col, delta);
		}

		/// <summary>
		/// This determines the Rectangle for the given cell.  It should take
		/// into account colspans and rowspans.
		/// </summary>
		internal override Rectangle GetCellRectangle(int visRow, int visCol)
		{
			int numRows,childIndex;
			GetVisibleBandSpan(visRow, visCol, out numRows, out childIndex);
			Rectangle res = base.GetCellRectangle(childIndex, visCol);
			if (CanExpandBand(visRow, visCol))
			{
				numRows = 0;
			}

			//Add the appropriate widths and heights...
			for (int i = 1; i <= numRows; i++)
			{
				if (visRow + i < MaxRows)
				{
					int h = _rowList[visRow + i].Height;
					if (h == -1) h = _rowMinHeight;
					res.Height += h + gridDescriptor.CellSpacing;
				}
			}
			return res;
		}

		internal override Rectangle GetStyleRectangle(Style c)
		{
			Rectangle res = base.GetStyleRectangle(c);
			if(_writingLayout)
				return res;
			if (CanExpandColumn(_rowCol_RowIndex, _rowCol_ColIndex))
			{
				int numBandCellWidth = _bandCellImage.Width;
				res = new Rectangle(res.Left + numBandCellWidth, res.Top, res.Width - numBandCellWidth, res.Height);
			}
			return res;
		}

		internal override void ScrollToRootRow(int idx)
		{
			int r;
			for (r = idx; r < MaxRows; r++)
			{
				BandedRow vr = (BandedRow)_rowList[r];
				if (vr.LevelIndexes[0] == idx)
				{
					base.EnsureRowVisible(r);
					break;
				}
			}
		}
		
		internal override void SetCurrentCell(int visRow, int visColIdx)
		{
			if (_writingLayout)
			{
				base.SetCurrentCell(visRow, visColIdx);
				return;
			}
			int span, adjRow;
			
			if(!GetVisibleBandSpan(visRow, visColIdx, out span, out adjRow))
				visRow = adjRow;

			int prevRow = _rowCol_RowIndex;
			int prevColIndex = _rowCol_ColIndex;

			if (!exitEdit()) 
			{
				return;
			}

			bool somethingChanged = false;

			if (_rowCol_ColIndex != visColIdx && IsDataCol(visColIdx))
			{
				somethingChanged = true;

				int oldCol = _rowCol_ColIndex;
				_rowCol_ColIndex = visColIdx;
				InvalidateColumn(visColIdx);
				InvalidateColumn(oldCol);
			}

			if (visRow != _rowCol_RowIndex && IsDataCol(visColIdx))
			{
				somethingChanged = true;
				bool atTop = IsAddNewRow(visRow);
				int level = GetColumnLevel(visColIdx);
				BandedRow vr = (BandedRow)_rowList[visRow];
				if (!DataView.hasDataValue(vr.LevelIndexes, level))
				{
					_rowCol_RowIndex = prevRow;
					return;
				}
				_rowCol_RowIndex = visRow;
				if (atTop)
				{
					_rowCol_RowIndex = MaxRows - 1;
				}
			}
			if (somethingChanged)
			{
				DataView._tb = null; //collapse the box now...
				DetermineRowColChanges(prevRow, _rowCol_RowIndex, prevColIndex, _rowCol_ColIndex);
				RowColChangeEventArgs rce = new RowColChangeEventArgs(prevRow, prevColIndex);
				DataView.OnRowColChange(rce);
			}
		}

		internal override bool CanNavigateCell()
		{
			if (IsContinuation(_rowCol_RowIndex, _rowCol_ColIndex))
			{
				return false;
			}
			return base.CanNavigateCell();
		}
		
		internal override object GetCellValue(int row, C1DisplayColumn c)
		{
			BandedRow vr = (BandedRow)_rowList[row];
			return base.GetCellValueAt(vr.LevelIndexes, c);
		}

		internal object GetCellValueByColumn(int row, C1DataColumn c)
		{
			BandedRow vr = (BandedRow)_rowList[row];
			return base.GetCellValueAt(vr.LevelIndexes, _columns[c]);
		}

		internal override bool SetCellValue(int row, C1DisplayColumn c, object val)
		{
			BandedRow vr = (BandedRow)_rowList[row];
			bool rv = base.SetCellValueAt(vr.LevelIndexes, c, val);
			if (rv && c._column.RelationState == RelationState.Parent)
			{
				ToggleBandRow(c._column.Level, vr);
			}
			return rv;
		}

		internal override int MaxCols
		{
			get
			{
				if (_columns == null)
					return 0;
				else
					return _columns.Count;
			}
		}
		
		internal override int MaxRows
		{
			get
			{
				return _rowList.Count;
			}
		}

		internal override void ScrollRowIntoView(int index)
		{
			base.ScrollRowIntoView(index);
		}
		
		internal override void BeginCellEdit()
		{
			if (!_writingLayout
				&& _inFilterBar
				&& _rowList.Count > _rowCol_RowIndex)
			{
				BandedRow vr = (BandedRow)_rowList[_rowCol_RowIndex];
				C1DataColumn c = _columns[_editCell.X]._column;
				DataView.PrepareFilterEdit(vr.LevelIndexes, c);
				string titleStr = _filterBar.Text;
				
				string promptStr = _filterBar.GetNullText().ToString();
				if (promptStr.Length < 1)
					promptStr = titleStr;				

				DataView._tb = new FilterEditBox(c, titleStr, promptStr);
				assignText(_rowCol_RowIndex);
			}
			else 
			{
				base.BeginCellEdit();
			}
		}

		internal override void OnMouseDown(MouseEventArgs e)
		{
			int i, j;
			Point pt = new Point(e.X, e.Y);
			if (HitTestColumn(pt, out i) && base.HitTestRow(pt, out j) && CanExpandColumn(j, i))
			{
				Rectangle rc = GetCellRectangle(j, i);
				rc.Width = _bandCellImage.Width;
				rc.Height = _bandCellImage.Height + gridDescriptor.CellSpacing;
				if (rc.Contains(pt))
				{
					int span, startRow;
					if (j == GetFirstVisibleIndex() && !GetBandSpan(j, i, out span, out startRow))
					{
						j = startRow;
						ScrollToTopRow(j);
					}
					ToggleBandAt(j, i);
					if (_writingLayout)
						EndLayout();
					SetCurrentCell(j, i);
					RefreshBands();
					_mouseHandled = true;
					return;
				}
			}
			base.OnMouseDown(e);
		}

		internal override bool ShouldSkipHitTest(Point pt)
		{
			if (_mouseHandled)
			{
				_mouseHandled = false;
				return false;
			}
			return base.ShouldSkipHitTest(pt);
		}

		internal override void PaintCell(PaintEventArgs e, int visRow, int colIndex)
		{
			C1DisplayColumn dc = _columns[colIndex];

			if (dc != null && dc.Visible)
			{
				Rectangle rc = GetCellRectangle(visRow, colIndex);
				if (!e.ClipRectangle.IntersectsWith(rc))
					return;
				rc = GetCellBounds(visRow, colIndex);

				if (IsContinuation(visRow, colIndex))
				{
					using (SolidBrush b = new SolidBrush(DataView.BackColor))
					{
						e.Graphics.FillRectangle(b, rc);
					}
				}
				else
				{
					Rectangle cellrc = rc;		
					bool hasErr = hasColError(visRow, dc.DataColumn);
					string strVal = GetCellValue(visRow, dc).ToString();
					
					Rectangle innerrc = GetCellContentRectangle(visRow, colIndex);

					Style dcs = getSellaRex(visRow, colIndex, strVal);
				
					if(!_skipCellBackground)
					{
						// paint the cell background.
						using (SolidBrush b = new SolidBrush(dcs.BackColor))
						{
							e.Graphics.FillRectangle(b, rc);
						}
					}
					// paint the + or - if we are on the right column
					bool collapsed;
					if (CanExpandCell(visRow, colIndex, out collapsed))
					{
						// The rectangle is where we should put the img
						cellrc.Y += gridDescriptor.CellSpacing;
						cellrc.Width = _bandCellImage.Width;
						cellrc.Height = _bandCellImage.Height;

						DrawExpandButton(e.Graphics, dcs, cellrc, !collapsed);
						// Adjust innerrc.
						innerrc.X += _bandCellImage.Width;
						innerrc.Width -= _bandCellImage.Width;

					}
					if (dc.OwnerDraw)
					{
						int idx = DataView.Splits.IndexOf(this);

						OwnerDrawCellEventArgs srcDraw = new OwnerDrawCellEventArgs(e.Graphics, 
							innerrc, idx, visRow, colIndex, strVal, 
							dcs, dc);
						DataView.OnOwnerDrawCell(srcDraw);
						if (srcDraw.Handled)
						{
							DrawCellBorder(e, rc, dc);
							return;
						}
					}
					DrawCellContent(e.Graphics, dcs, innerrc, visRow, colIndex, strVal, hasErr);
				}
				DrawCellBorder(e, rc, dc);
				if (!_inFilterBar && visRow == _rowCol_RowIndex)
				{
					if (_marqueeStyle == MarqueeEnum.DottedRowBorder
						|| colIndex == _rowCol_ColIndex)
						_verifyMarq = true;
				}
			}
		}
		
		internal override void PaintRows(PaintEventArgs e)
		{
			int fcol = GetFirstVisibleColumn();
			if (fcol < 0 || _rowList.Count == 0) return;
			// set our clipRect...
			clipDataRect(e);

			for (int r = GetFirstVisibleIndex(); r <= GetLastVisibleIndex(); r++)
			{
				if (_rowList[r].IsVisible == true)
				{
					if (FrozenIndex > -1)
					{
						e.Graphics.SetClip(_cachedFCRect);
						for (int j = 0; j <= FrozenIndex; j++)
						{						
							if (r <= GetFirstVisibleIndex() || IsBandVisible(r, j))
							{
								if (_columns[j]._skipPaint == false)
								{
									try
									{
										PaintCell(e, r, j);
									}
									catch
									{
									}
								}
							}
						}
					}
				
					e.Graphics.SetClip(_clipRect);
					for (int j = fcol; j <= GetLastVisibleColumn(); j++)
					{				
						if (r <= GetFirstVisibleIndex() || IsBandVisible(r, j))
						{
							if (_columns[j]._skipPaint == false)
							{
								try
								{
									PaintCell(e, r, j);
								}
								catch
								{
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the first visible row
		/// </summary>
		internal override int GetFirstVisibleIndex()
		{
			if (_firstVisibleRow != -1)
				return _firstVisibleRow;

			_firstVisibleRow = 0;
			for (int j = 0; j < MaxRows; j++)
			{
				if (_rowList[j].IsVisible == false) continue;

				int top = GetRowTop(j);

				if (_clipRect.Top >= top && _clipRect.Top < top + GetRowHeight(j))
				{
					_firstVisibleRow = j;
					break;
				}
			}
			return _firstVisibleRow;
		}

		/// <summary>
		/// Finds the last visible row
		/// </summary>
		internal override int GetLastVisibleIndex()
		{
			if (_lastVisibleRow != -1) return _lastVisibleRow;

			_lastVisibleRow = GetFirstVisibleIndex();
			for (int j = _lastVisibleRow; j < MaxRows; j++)
			{
				if (_rowList[j].IsVisible == false) continue;
				_lastVisibleRow = j;

				int top = GetRowTop(j);

				if (top <= _clipRect.Bottom && top + GetRowHeight(j) >= _clipRect.Bottom)
				{
					_lastVisibleRow = j;
					break;
				}
			}
			return _lastVisibleRow;
		}

		internal override void MoveUp()
		{
			if (OnNavigationKey(Keys.Up))
				return;
			int row = _rowCol_RowIndex;
			if (row > 0)
			{
				do
				{
					row--;
				}
				while (row > 0 && !_rowList[row].IsVisible);
				if (row >= 0 && _rowList[row].IsVisible)
				{
					MoveToCell(row, _rowCol_ColIndex);
					EnsureRowVisible(row);
				}
			}
		}

		internal override void MoveDown()
		{
			if (OnNavigationKey(Keys.Down))
				return;
			if (_rowCol_RowIndex >= MaxRows - 1)
				return;
			int row = _rowCol_RowIndex;
			int span, startRow;
			if (GetBandSpan(row, _rowCol_ColIndex, out span, out startRow))
				row += span;
			else
				row = startRow + span;
			do
			{
				row++;
			}
			while (row < MaxRows && !_rowList[row].IsVisible);
			if (row < MaxRows && _rowList[row].IsVisible)
			{
				MoveToCell(row, _rowCol_ColIndex);
				EnsureRowVisible(row);
			}
		}
		
		internal override void AdvanceRow()
		{
			int rci = _rowCol_RowIndex;
			base.AdvanceRow();

			// if base didn't change the row, move down past the
			// child rows of the band
			if (rci == _rowCol_RowIndex)
			{
				MoveDown();
			}
		}

		internal override void ReloadLayout()
		{
			base.ReloadLayout();
			UpdateRelationFlags();
		}

		internal override void RefreshLayout()
		{
			base.RefreshLayout();
			UpdateRelationFlags();
		}

		internal override void OnBandMouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnBandMouseEvent(sender, e);
			UpdateRelationFlags();
			RefreshBands();
		}

		private int maxBandDepth
		{
			get
			{
				int access = 0;
				for (int i = 0; i < MaxCols; i++)
				{
					C1DisplayColumn dc = _columns[i];
					if (access < dc._column.Level)
						access = dc._column.Level;
				}
				return access;
			}
		}

		/// <summary>
		/// We need to redo all of the rows and calculate the band columns again...
		/// </summary>
		internal override void RebuildBandLevels()
		{
			base.RebuildBandLevels();
			int max = maxBandDepth;
			for (int i = 1; i <= max; i++)
			{
				string valStr = RelativeColumnValue(i);
				for (int j = 0; j < MaxRows; j++)
				{
					BandedRow rlRow = (BandedRow)_rowList[j];
					if (rlRow.GetBandFlag(i - 1) == false 
						&& rlRow.GetBandDirty(i - 1) == true)
						handleChildren(j, FindColumnForLevel(i - 1), false);
					DataView.ApplyChildFilter(rlRow.LevelIndexes, i, valStr);
					if (rlRow.GetBandFlag(i - 1))
					{
						handleChildren(j, FindColumnForLevel(i - 1), true);
					}
				}
			}
			RefreshBands();
		}

		internal override void CollapseColumnBands(int colIndex)
		{
			C1DataColumn col = _columns[colIndex]._column;
			CollapseBand(col.Level);
			base.CollapseColumnBands(colIndex);
		}

		internal override void ExpandColumnBands(int colIndex)
		{
			C1DataColumn col = _columns[colIndex]._column;
			if (col.Level == 0)
			{
				base.ExpandColumnBands(colIndex);
			}
			else 
			{
				if (DataView.CanChangeBands())
				{
					CollapseColumnBands(colIndex);
					DataView.RemoveBandColumn(col);

					for(int i = 0; i < MaxRows; i++)
					{
						BandedRow vr = (BandedRow)_rowList[i];
						if (vr.GetBandFlag(col.Level - 1))
						{
							DataView.UpdateChildRows(vr.LevelIndexes, col);
						}
					}
				}
			}
		}

		internal override void OnSuspendUpdate(bool suspend)
		{
		}

		/// <summary>
		/// Function needed to find the level from the col idx
		/// </summary>
		private int GetColumnLevel(int idx)
		{
			C1DisplayColumn dc = _columns[idx];
			return dc._column.Level;
		}

		internal int GetBandLevel(int col)
		{
			C1DisplayColumn dc = _columns[col];
			if (dc.Visible && IsRelationColumn(col))
			{
				return dc._column.Level;
			}
			return -1;
		}

		internal int FindColumnForLevel(int lvl)
		{
			for (int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = _columns[i];
				if (IsRelationColumn(i) && lvl == dc._column.Level)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Determines if the band at the given level is expanded on the current row
		/// </summary>
		internal bool CanCollapseCurrent(int lvl)
		{
			bool res;
			int row = _rowCol_RowIndex;
			int col = FindColumnForLevel(lvl);
			return (col >= 0 && CanExpandCell(row, col, out res) && !res);
		}

		private bool collapseBandsAt(int lvl, int row)
		{
			int col = FindColumnForLevel(lvl);
			if (col < 0 || MaxRows == 0)
			{
				return false;
			}
			for (; row < MaxRows; row++)
			{
				BandedRow viewrow = (BandedRow)_rowList[row];
				if (viewrow.GetBandFlag(lvl))
				{
					ToggleBandAt(row, col);
				}
			}
			return true;
		}

		/// <summary>
		/// Collapses the bands of the given level on all rows.
		/// </summary>
		internal bool CollapseBand(int lvl)
		{
			bool res = collapseBandsAt(lvl, 0);
			RefreshBands();
			return res;
		}

		private bool expandBandsAt(int lvl, int row)
		{
			bool collapsed;
			int col = FindColumnForLevel(lvl);
			if (col < 0 || MaxRows == 0)
			{
				return false;
			}
			for (; row < MaxRows; row++)
			{
				if (CanExpandCell(row, col, out collapsed))
				{
					if (collapsed)
					{
						ToggleBandAt(row, col);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Expands the bands of the given level on all rows.
		/// </summary>
		internal bool ExpandBand(int lvl)
		{
			bool res = expandBandsAt(lvl, 0);
			RefreshBands();
			return res;
		}

		internal override bool CanEditCell(int row, int col)
		{
			C1DisplayColumn dc = _columns[col];
			BandedRow vr = (BandedRow)_rowList[row];
			int childIdx = dc._column.Level;
			if (childIdx < DataView.GetMaxLevel() && vr.LevelIndexes[childIdx + 1] != 0)
			{
				return false;
			}
			if (IsContinuation(row, col))
			{
				return false;
			}
			return true;
		}

		protected internal override bool hasRowError(int row)
		{
			BandedRow viewrow = (BandedRow)_rowList[row];
			if (viewrow.DeepestSetLevel == 0)
			{
				return base.hasRowError(row);
			}
			return DataView.HasChildRowError(viewrow.LevelIndexes, viewrow.DeepestSetLevel);
		}
		
		protected internal override bool hasColError(int row, C1DataColumn dc)
		{
			BandedRow viewrow = (BandedRow)_rowList[row];
			if (viewrow.DeepestSetLevel == 0 && dc.Level == 0)
			{
				return base.hasColError(row, dc);
			}
			return DataView.HasChildColError(viewrow.LevelIndexes, dc);
		}

		internal class BandedRow : C1.Win.C1TrueDBGrid.BaseGrid.ViewRow
		{
			private int[] _rowIdx = new int[BandedView.BandLimit];
			
			// Flags telling which band levels are expanded.
			private BitArray _childIdx = new BitArray(BandedView.BandLimit, false);

			// Flags telling which band levels are pending.
			private BitArray _dirtyBits = new BitArray(BandedView.BandLimit, false);

			internal BandedRow()
			{
			}

			internal BandedRow(int row)
			{
				_rowIdx[0] = row;
			}

			internal BandedRow(BandedRow other)
				: base(other)
			{
				_childIdx = other._childIdx;
				_rowIdx = other._rowIdx;
			}

			internal override C1.Win.C1TrueDBGrid.BaseGrid.ViewRow CloneRow()
			{
				return new BandedRow(this);
			}

			internal bool GetBandFlag(int i)
			{
				return _childIdx[i];
			}
		
			internal void SetBandFlag(int i, bool val)
			{
				if (val)
				{
					_childIdx[i] = true;
				}
				else
				{
					for (int j = i; j < BandedView.BandLimit; j++)
					{
						_childIdx[j] = false;
					}
				}
			}

			internal void SetBandFlags(int i, bool val, bool bPending)
			{
				SetBandFlag(i, val);
				_dirtyBits[i] = bPending;
			}

			internal bool GetBandDirty(int i)
			{
				return _dirtyBits[i];
			}
			
			/// <summary>
			/// Sums the row indexes up to the given level.
			/// </summary>
			internal int GetRowOffset(int rowIndex)
			{
				int res = 0;
				for (int i = 0; i <= rowIndex; i++)
				{
					res += _rowIdx[i];
				}
				return res;
			}

			internal string BuildRowKey(int level)
			{
				string retVal = level.ToString() + '|';
				for (int i = 0; i <= level; i++)
					retVal += _rowIdx[i].ToString() + ',';

				return retVal.Substring(0, retVal.Length - 1);
			}

			internal int DeepestSetLevel
			{
				get
				{
					for (int i = BandedView.BandLimit - 1; i > 0; i--)
					{
						if (_rowIdx[i] != 0)
						{
							return i;
						}
					}
					return 0;
				}
			}

			internal int[] LevelIndexes
			{
				get
				{
					return _rowIdx;
				}
				set
				{
					_rowIdx = value;
				}
			}
		}
	}
}
