/*
 * Builds one part of a grid with fixed rows or columns by moving rows and cells out of the grid's
 * main ColumnHeaderTable into this table. It then merges runs of equal cell values down columns,
 * and at render time writes a colgroup of column widths ahead of the rows. The constructor first
 * sets an inclusive column range from LastFixedColumnIndex, then calls BuildFixedRows and
 * ApplyRowMerges in that order, because merging works only on rows this table already holds. Cells
 * are always taken from the front of each source row, so the columns that land here depend on
 * which cells earlier parts already moved out.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using C1.Win;

namespace C1.Web.C1WebGrid
{
	// Table that holds the fixed rows or the fixed columns part of a grid.
	// Its rows are moved over from the grid's main table, which also supplies
	// the base attributes and the style.
	internal class FixedPartTable : Table
	{

		C1WebGrid _owner = null;
		private bool _fixedRows = false;
		private bool _fixedCols = false;

		/// <summary>
		/// Main table that rows and cells are moved out of; it also supplies the base attributes
		/// and the style.
		/// </summary>
		ColumnHeaderTable _state = null;
		/// <summary>
		/// Inclusive range of indexes into the owner's allColumns; the range is empty when start is
		/// greater than end.
		/// </summary>
		int _iStartCol = 0;
		int _iEndCol = 0;

		/// <summary>
		/// Throws ArgumentException if the owner is null, has no child controls, or its main table
		/// is not a ColumnHeaderTable.
		/// </summary>
		internal FixedPartTable(C1WebGrid owner, bool fixedrows, bool fixedcols)
		{
			if(owner == null || owner.Controls.Count <= 0)
				throw new ArgumentException();
			
			_state = owner.GetMainTable() as ColumnHeaderTable;
			if(_state == null)
				throw new ArgumentException();
		
			_owner = owner;
			_fixedRows = fixedrows;
			_fixedCols = fixedcols;
			
			//Add Base information to this control
			Attributes["C1id"] = _owner.ClientID;
			Attributes["uniqueID"] = _owner.UniqueID;	

			// Example: with LastFixedColumnIndex 1 and five columns, the fixed-columns part covers
			// 0..1 and the other part 2..4; with -1 the fixed part is 0..-1, which is empty.
			int nVisibleColumn = _owner.LastFixedColumnIndex;
			_iStartCol = (_fixedCols ? 0 : nVisibleColumn + 1);
			_iEndCol =  (_fixedCols ? nVisibleColumn : _owner.allColumns.Count - 1);
			
			//Copy table and rows
			BuildFixedRows();
			
			//Merge cells of the columns
			ApplyRowMerges();
		}




		/// <summary>
		/// Only these four row types count as data rows, so merging never spans headers, footers,
		/// pagers or group rows.
		/// </summary>
		bool IsDataItemType(C1ListItemType itemType)
		{
			switch(itemType)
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

		/// <summary>
		/// Walks back from index to the nearest row that is a Header, has LastRenderedIndex 1, or
		/// is a Pager with ItemIndex -3, and takes it as ibegin.
		/// </summary>
		private void GetBounds(int index, out int ibegin, out int iend)
		{
			TableRowCollection rows = _state.Rows;

			//find begin
			ibegin = index;
			while(ibegin >= 0)
			{
				C1GridItem gi = rows[ibegin] as C1GridItem;
				if(gi.ItemType == C1ListItemType.Header || 
					gi.LastRenderedIndex == 1 ||
					(gi.ItemType == C1ListItemType.Pager && gi.ItemIndex == -3))
				{
					break;
				}
				ibegin--;
			}
			bool isdataitem = true;
			//find end
			iend = index + 1;
			// If the row after index is an Item or AlternatingItem, the scan stops at once and the
			// range ends at index; otherwise it runs until the next Header, Footer or row with
			// LastRenderedIndex 1.
			while(iend < rows.Count)
			{
				C1GridItem gi = rows[iend] as C1GridItem;
				if(isdataitem && gi.ItemType != C1ListItemType.Item && gi.ItemType != C1ListItemType.AlternatingItem)
				{
					isdataitem = false;
				}
				if(isdataitem || gi.ItemType == C1ListItemType.Header ||
					gi.ItemType == C1ListItemType.Footer || 
					gi.LastRenderedIndex == 1)
				{
					break;
				}
				iend++;
			}
			// Steps back so the row that stopped the scan is not part of the range.
			iend = iend - 1;
		}

		internal void BuildFixedRows()
		{
			CopyBaseAttributes(_state);
			ApplyStyle(_state.ControlStyle);
			Style["POSITION"] = "relative";
			Style["LEFT"] = "0px";
			Style["TOP"] = "0px";
			Style["TABLE-LAYOUT"] = "fixed";
			// Size is cleared after copying the main table's style, so this part sizes itself from
			// its own rows.
			Width = Unit.Empty;
			Height = Unit.Empty;
			
			// The fixed-rows part gets a bottom border only when horizontal grid lines are on;
			// without fixed rows it stays empty, and its column borders are skipped too.
			if(_fixedRows)
			{
				if(_owner.GridLines == GridLines.Both || _owner.GridLines == GridLines.Horizontal)
				{
					Style["border-bottom-style"] = "solid";
					Style["border-bottom-width"] = "1px";
				}
				else
				{
					Style["border-bottom-style"] = "none";
				}

				if(!_owner.HasFixedRows())
					return;
			}
			else if(_owner.HasFixedRows())
			{
				// The scrolling part gets a top border when the grid has fixed rows.
				if(_owner.GridLines == GridLines.Both || _owner.GridLines == GridLines.Horizontal)
				{
					Style["border-top-style"] = "solid";
					Style["border-top-width"] = "1px";
				}
				else
				{
					Style["border-top-style"] = "none";
				}
			}

			if(_fixedCols)
			{
				if(_owner.GridLines == GridLines.Both || _owner.GridLines == GridLines.Vertical)
				{
					Style["border-right-style"] = "solid";
					Style["border-right-width"] = "1px";
				}
				else
				{
					Style["border-right-style"] = "none";
				}

				// A fixed-columns part with no fixed visible column keeps its style but gets no
				// rows.
				if(_owner.LastFixedVisibleIndex < 0)
					return;
			}
			else if(_owner.LastFixedVisibleIndex >= 0)
			{
				if(_owner.GridLines == GridLines.Both || _owner.GridLines == GridLines.Vertical)
				{
					Style["border-left-style"] = "solid";
					Style["border-left-width"] = "1px";
				}
				else
				{
					Style["border-left-style"] = "none";
				}
			}

			// move the rows of the main table that belong to this part
			int i = 0;
			// The fixed-rows part takes only rows marked Fixed, and the other part takes only rows
			// that are not.
			for(i = 0; i < _state.Rows.Count; i++)
			{
				C1GridItem src = (C1GridItem)_state.Rows[i];
				if(_fixedRows)
				{
					if(src.Fixed)
					{
						// With group levels, whole rows are moved, with every cell and no column
						// range, for the span found by GetBounds.
						if(_owner.HasGroupLevels())
						{
							int ibegin = 0;
							int iend = 0;
							GetBounds(i, out ibegin, out iend);			
							
							for(int rowindex = ibegin; rowindex <= iend; rowindex++)
							{
								src = (C1GridItem)_state.Rows[rowindex];
								C1GridItem col = new C1GridItem(src.ItemIndex, src.ItemType, src.CustomStyle);
								col.SetGrid(_owner);

								col.CopyBaseAttributes(src);
								col.ApplyStyle(src.ControlStyle);
								col.Visible = src.Visible;
								col.ID = src.ID;

								// Adding a cell to the new row removes it from the source row, and
								// that removal is what lets this loop end.
								while (src.Cells.Count > 0)
								{
									col.Cells.Add(src.Cells[0]);
								}
								Rows.Add(col);
							}
							// Skips the rows just moved; the loop's i++ supplies the last step.
							i = i + (iend - ibegin);
						}
						else
						{
							C1GridItem col = new C1GridItem(src.ItemIndex, src.ItemType, src.CustomStyle);
							col.SetGrid(_owner);

							col.CopyBaseAttributes(src);
							col.ApplyStyle(src.ControlStyle);
							col.Visible = src.Visible;
							col.ID = src.ID;

							ProcessBoundsCells(col, src, _iStartCol, _iEndCol, _fixedCols);
							
							Rows.Add(col);
						}
					}
				}
				else if(!src.Fixed)
				{
					C1GridItem col = new C1GridItem(src.ItemIndex, src.ItemType, src.CustomStyle);
					col.SetGrid(_owner);

					col.CopyBaseAttributes(src);
					col.ApplyStyle(src.ControlStyle);
					col.Visible = src.Visible;
					col.ID = src.ID;
					
					// With group levels, the non-fixed part also takes every cell and ignores the
					// column range.
					if(_owner.HasGroupLevels())
					{
						while (src.Cells.Count > 0)
						{
							col.Cells.Add(src.Cells[0]);
						}
					}
					else
					{
						ProcessBoundsCells(col, src, _iStartCol, _iEndCol, _fixedCols);
					}
					// Rows left with no cells are dropped.
					if(col.Cells.Count > 0)
					{
						Rows.Add(col);
						
						Console.WriteLine("Stop Here");
					}
				}
			}
		}
		
		/// <summary>
		/// Moves the cells for columns iStartCol..iEndCol from src into col, always taking src's
		/// first remaining cell.
		/// </summary>
		static void ProcessBoundsCells(C1GridItem col, C1GridItem src, int iStartCol, int iEndCol, bool _fixedCols)
		{
			if(src.ItemType == C1ListItemType.Pager)
			{
				// The pager's single cell goes to the fixed-columns part or to a part starting at
				// column 0; any other part gets a blank cell. Example: range 2..4 gives ColumnSpan
				// 3.
				if(_fixedCols || (!_fixedCols && iStartCol == 0))
				{
					col.Cells.Add(src.Cells[0]);
					col.Cells[0].ColumnSpan = iEndCol - iStartCol + 1;
				}
				else
				{
					TableCell cell = new TableCell();
					cell.ColumnSpan = iEndCol - iStartCol + 1;
					col.Cells.Add(cell);
				}
			}
			else
			{
				// Moves one cell per column in the range, or fewer if the source row runs out of
				// cells.
				for (int j = iStartCol; j <= iEndCol && src.Cells.Count > 0; j++)
				{
					col.Cells.Add(src.Cells[0]);
				}
			}
		}

		/// <summary>
		/// Hidden columns have no cell here, so visbleIndex counts only visible columns and gives
		/// the cell position. Example: range 0..3 with column 1 hidden maps column 2 to cell 1.
		/// </summary>
		internal void ApplyRowMerges()
		{
			int visbleIndex = 0;
			for (int colIndex = _iStartCol; colIndex <= _iEndCol; colIndex++)
			{
				C1Column col = _owner.allColumns[colIndex];
				if (!col.Visible) continue;
				
				if (col.RowMerge != RowMergeEnum.None)
				{
					MergeColumnRows(visbleIndex, col);
				}
				
				visbleIndex++;
			}
		}
		
		/// <summary>
		/// For each row, finds the run of equal values in this cell column. The first cell of a
		/// multi-row run gets the RowSpan, and the cells below it are hidden.
		/// </summary>
		internal void MergeColumnRows(int colIndex, C1Column col)
		{
			TableRowCollection rows = this.Rows;
			for (int currentIndex = 0; currentIndex < rows.Count; currentIndex++)
			{
				RowSpanRange rect = GetRectBounds(currentIndex, colIndex, col);
				//if bounds is not one row (IE rect.Bottom > rect.Top) then merge cells
				if (rect.Bottom != rect.Top)
				{
					// Example: a run over rows 2..4 gives RowSpan 3, hides the cells in rows 3 and
					// 4, and the next check starts at row 5.
					int rowSpan = rect.Bottom - rect.Top + 1;
					//setup first row span
					rows[rect.Top].Cells[colIndex].RowSpan = rowSpan;
					//hide other row span
					for(int i = rect.Top + 1; i <= rect.Bottom; i++)
						rows[i].Cells[colIndex].Visible = false;
					
					currentIndex = rect.Bottom;
				}
			}
		}
		/// <summary>
		/// Returns the rows below rowIndex whose cell in colIndex holds the same value as rowIndex.
		/// </summary>
		RowSpanRange GetRectBounds(int rowIndex, int colIndex, C1Column col)
		{
			TableRowCollection rows = this.Rows;
			RowSpanRange rect = new RowSpanRange(rowIndex, colIndex);
			C1GridItem item = rows[rowIndex] as C1GridItem;
			// Non-data rows return the range as constructed, untouched.
			if (!IsDataItemType(item.ItemType))
				return rect;
			
			string val = CellValueHelper.GetCellValue(col, rows[rowIndex].Cells[colIndex]);
			rect.Bottom = rowIndex;
			while (rect.Bottom < rows.Count - 1)
			{
				item = rows[rect.Bottom + 1] as C1GridItem;
				if (!IsDataItemType(item.ItemType))
					break;
				// C# string != compares by value, so equal texts continue the run.
				if(CellValueHelper.GetCellValue(col, rows[rect.Bottom + 1].Cells[colIndex]) != val)
					break;
				rect.Bottom++;
			}
			
			// Restricted merging clamps the run to where the previous visible column's equal-value
			// run ends, whether or not that column merges itself. Example: a left run over rows
			// 2..3 and an own run over rows 2..5 merge rows 2..3 only.
			if (colIndex > 0 && col.RowMerge == RowMergeEnum.Restricted)
			{
				int i = _owner.allColumns.IndexOf(col);
				if (i > 0)
				{
					i--;
					C1Column nextCol = null;
					while (i >= 0)
					{
						nextCol = _owner.allColumns[i];
						if (nextCol.Visible)
							break;
						nextCol = null;
						i--;
					}
					if (nextCol != null)
					{
						// colIndex - 1 is the cell position of that previous visible column. If
						// that column is also Restricted, the recursion clamps it in turn against
						// its own left neighbour.
						RowSpanRange nextRect = GetRectBounds(rowIndex, colIndex - 1, nextCol);
						rect.Bottom = Math.Min(rect.Bottom, nextRect.Bottom);
						rect.Top = Math.Max(rect.Top, nextRect.Top);
					}
				}
			}
			return rect;
		}
	
		protected override void RenderContents(HtmlTextWriter writer)
		{
			//set temporary empty 
			string str = string.Empty;

			// An empty column range writes no colgroup.
			if(_iStartCol <= _iEndCol)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);

				for (int i = _iStartCol; i <= _iEndCol; i++)
				{
					if (_owner.allColumns[i].Visible)
					{
						// Marks the column with fix="1" when the grid auto-sizes and has fixed
						// columns but this column does not allow auto-size.
						if (_owner.AllowAutoSize && _owner.HasFixedColumns() && !_owner.allColumns[i].AllowAutoSize)
						{
							writer.AddAttribute("fix", "1");
						}

						writer.AddAttribute("WIDTH", _owner.allColumns[i].RenderedWidth.ToString());
						// Writes an empty style attribute on each col.
						writer.AddAttribute(HtmlTextWriterAttribute.Style, str);
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag(); // Col
						writer.WriteLine();
					}
				}
				
				writer.RenderEndTag(); // Colgroup
				writer.WriteLine();	
			}
		
			// The base class renders the rows after the colgroup, so the column widths come first.
			base.RenderContents(writer);
		}
	}
}
