/*
 * Builds one pane of a split grid by copying rows and cells from the owner's master table into a
 * new table. Each pane holds either the fixed rows or the scrolling rows, and either the leaf
 * columns up to the split position or those after it. The constructor checks the owner, works out
 * the column range, then runs fillTable before processMerging, because merging reads the rows
 * fillTable added. CopyCell moves each original cell's style and attributes onto its copy. At
 * render time a colgroup is written from the widths of the visible leaves.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	[ToolboxItem(false)]
	internal class C1SubTable : XhtmlTable
	{
		private const string BBS = "border-bottom-style";
		private const string BLS = "border-left-style";
		private const string BRS = "border-right-style";
		private const string BTS = "border-top-style";
		private const string BBW = "border-bottom-width";
		private const string BLW = "border-left-width";
		private const string BRW = "border-right-width";
		private const string BTW = "border-top-width";

		private C1GridView _owner;
		private C1Table _origTable;


		private bool _fixedRowArea;
		private bool _fixedColArea;

		private int _colStart;
		private int _colEnd;

		private bool _hasRows = true;

		private int _fixedColIndex = -1;

		private bool _isGroupingMode;

		/// <summary>
		/// Throws ArgumentException when the owner is null, has no child controls, or its master
		/// table is not a C1Table. vSplitPos is the last leaf index of the fixed-column side: with
		/// 6 leaves and vSplitPos 1, the fixed pane covers leaves 0..1 and the scrolling pane
		/// covers 2..5.
		/// </summary>
		internal C1SubTable(C1GridView owner, string id, bool fixedrows, bool fixedcols, int fixedColIndex, int vSplitPos, bool isGroupingMode)
		{
			EnableViewState = false;

			if (owner == null || owner.Controls.Count <= 0)
			{
				throw new ArgumentException();
			}
			_origTable = owner.getMasterTable() as C1Table;

			if (_origTable == null)
			{
				throw new ArgumentException();
			}

			_owner = owner;

			_fixedRowArea = fixedrows;
			_fixedColArea = fixedcols;

			ID = id;

			_colStart = _fixedColArea ? 0 : vSplitPos + 1;
			_colEnd = _fixedColArea ? vSplitPos : _owner._leaves.Count - 1;

			_fixedColIndex = fixedColIndex;

			_isGroupingMode = isGroupingMode;

			fillTable();
			processMerging();
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Set at render time, so it replaces any CSS class that fillTable copied from the
			// original table.
			CssClass = "C1DataTable" + " " + "C1SubTable";
			base.AddAttributesToRender(writer);
		}


		internal void fillTable()
		{			
			CopyBaseAttributes(_origTable);
			ApplyStyle(_origTable.ControlStyle);

			// A CellSpacing of -1 on a web Table means "not set", so a copied 0 becomes no
			// cellspacing attribute at all.
			if (CellSpacing == 0)
			{
				CellSpacing = -1;
			}

			Style.Add(HtmlTextWriterStyle.Left, "0px");
			Style.Add(HtmlTextWriterStyle.Top, "0px");

			Style.Add("table-layout", "fixed");
			Style.Add(HtmlTextWriterStyle.Height, "100%");
			Style.Add(HtmlTextWriterStyle.Width, "100%");

			// Gives each pane its own stacking level: fixed rows with fixed columns get 3, fixed
			// rows with scrolling columns 2, scrolling rows with fixed columns 1, and scrolling
			// rows with scrolling columns 0. The owner's numeric z-index is then added.
			int zIndex = 3 - ((_fixedRowArea ? 0 : 1) * 2 + (_fixedColArea ? 0 : 1));
			if (_owner.Style[HtmlTextWriterStyle.ZIndex] != null)
			{
				// An owner z-index style that is not a plain integer, such as "auto", adds nothing.
				int ownerZIndex;
				if (int.TryParse(_owner.Style[HtmlTextWriterStyle.ZIndex], out ownerZIndex))
				{
					zIndex += ownerZIndex;
				}
			}
			Style.Add(HtmlTextWriterStyle.ZIndex, zIndex.ToString());

			// Cleared after ApplyStyle so that the only size comes from the 100% style entries
			// above.
			Width = Unit.Empty;
			Height = Unit.Empty;

			// The pane stays empty in three cases: a fixed-row pane when the owner has no fixed
			// rows, a fixed-column pane with no fixed column, or a scrolling pane when the fixed
			// column is the last leaf. processMerging still runs afterwards, but it finds no rows.
			if (((_fixedRowArea && !_owner.HasFixedRows()) || (_fixedColArea && _fixedColIndex < 0) || (!_fixedColArea && _fixedColIndex + 1 == _owner._leaves.Count)))
			{
				_hasRows = false;
				return;
			}

			for (int i = _origTable.Rows.Count, ii = 0; ii < i; ii++)
			{
				C1GridViewRow origRow = (C1GridViewRow)_origTable.Rows[ii];
				C1GridViewRow row = new C1GridViewRow(origRow);
				row.TableSection = origRow.TableSection;
				row.setOwner(_owner);
				row.CopyBaseAttributes(origRow);
				row.ApplyStyle(origRow.ControlStyle);
				row.Visible = origRow.Visible;

				// Prefixing with this table's ID keeps the copied row's ID distinct from the
				// original row's ID.
				if (!String.IsNullOrEmpty(origRow.ID))
				{
					row.ID = ID + "_" + origRow.ID;
				}

				if (_fixedRowArea)
				{
					if (origRow.Fixed)
					{
						fillSingleRow(row, origRow, _colStart, _colEnd, _fixedColArea);
					}
				}
				else
				{
					if (!origRow.Fixed)
					{
						// In grouping mode every visible cell is copied, whatever the pane's
						// column range.
						if (_isGroupingMode)
						{
							for (int cellIndex = 0; cellIndex < origRow.Cells.Count; cellIndex++)
							{
								if (origRow.Cells[cellIndex].Visible)
								{
									row.Cells.Add(CopyCell(origRow.RowType, origRow.Cells[cellIndex]));
								}
							}
						}
						else
						{
							fillSingleRow(row, origRow, _colStart, _colEnd, _fixedColArea);
						}
					}
				}

				// Rows belonging to the other row area end up with no cells, so they are left out.
				if (row.Cells.Count > 0)
				{
					Rows.Add(row);
				}
			}
		}

		
		private void fillSingleRow(C1GridViewRow row, C1GridViewRow origRow, int start, int end, bool fixedColArea)
		{
			// A pager row becomes a single cell spanning the pane's visible columns. Only the
			// fixed pane, or a pane starting at column 0, gets the pager content; other panes get
			// an empty cell. For example, a range of 2..5 with one hidden leaf gives a span of 3.
			if (origRow.RowType == C1GridViewRowType.Pager)
			{
				TableCell cell = null;
				if (fixedColArea || (!fixedColArea && start == 0))
				{
					cell = CopyCell(origRow.RowType, origRow.Cells[0]);
				}
				else
				{
					cell = new TableCell();
				}

				int origSpan = end - start + 1;
				for (int i = start; i <= end; i++)
				{
					if (!_owner._leaves[i].ParentVisibility)
					{
						origSpan--;
					}
				}


				cell.ColumnSpan = origSpan;
				row.Cells.Add(cell);
				return;
			}
			// Cell positions match leaf indexes and are capped at the row's cell count. The copy's
			// text is replaced with the merge string, which getCellRange later compares.
			for (int cellIndex = start; cellIndex <= end && cellIndex < origRow.Cells.Count; cellIndex++)
			{
				if (origRow.Cells[cellIndex].Visible)
				{
					string mergeString = MergeRows.getMergeString(_owner._leaves[cellIndex], origRow.Cells[cellIndex]);
					TableCell cell = CopyCell(origRow.RowType, origRow.Cells[cellIndex]);
					cell.Text = mergeString;
					row.Cells.Add(cell);
				}
			}
		}

		/// <summary>
		/// Header rows get a TemporaryCell or a header cell, and all other rows get a plain
		/// C1TableCell. Each property is copied only when it differs from the new cell's value.
		/// </summary>
		private TableCell CopyCell(C1GridViewRowType rowType, TableCell cell)
		{
			C1TableCell copy;
			if (rowType == C1GridViewRowType.Header)
			{
				if (cell is TemporaryCell)
				{
					copy = new TemporaryCell();
				}
				else
				{
					copy = new C1TableHeaderCell(null);
				}
			}
			else
			{
				copy = new C1TableCell(null);
			}
			C1TableCell tableCell = cell as C1TableCell;
			copy.InSplitMode = true;
			copy.InSubTable = true;
			copy.CopyBaseAttributes(cell);
			copy.ApplyStyle(cell.ControlStyle);
			copy.Text = cell.Text;

			if (cell.ColumnSpan != copy.ColumnSpan)
			{
				copy.ColumnSpan = cell.ColumnSpan;
			}
			if (cell.EnableTheming != copy.EnableTheming)
			{
				copy.EnableTheming = cell.EnableTheming;
			}
			if (cell.HorizontalAlign != copy.HorizontalAlign)
			{
				copy.HorizontalAlign = cell.HorizontalAlign;
			}
			if (cell.RowSpan != copy.RowSpan)
			{
				copy.RowSpan = cell.RowSpan;
			}
			if (cell.SkinID != copy.SkinID)
			{
				copy.SkinID = cell.SkinID;
			}
			if (cell.VerticalAlign != copy.VerticalAlign)
			{
				copy.VerticalAlign = cell.VerticalAlign;
			}
			if (cell.Visible != copy.Visible)
			{
				copy.Visible = cell.Visible;
			}
			if (cell.Wrap != copy.Wrap)
			{
				copy.Wrap = cell.Wrap;
			}

			// The scope moves to the copy and is reset on the original.
			if (tableCell != null && tableCell.Scope != copy.Scope)
			{
				copy.Scope = tableCell.Scope;
				tableCell.Scope = TableHeaderScope.NotSet;
			}

			// Strips the original cell, so from here on only the copy carries the style and
			// attributes.
			cell.Style.Clear();
			cell.ControlStyle.Reset();
			cell.Attributes.Clear();

			return copy;
		}

		internal void processMerging()
		{
			// col counts only visible leaves, because hidden leaves add no cell. col is therefore
			// the cell index within this table's rows.
			int col = 0;

			for (int i = _colStart; i <= _colEnd; i++)
			{
				if (_owner._leaves[i].ParentVisibility)
				{
					C1Field field = _owner._leaves[i] as C1Field;
					if (field != null && field.RowMerge != RowMerge.None)
					{
						mergeRows(col, field);
					}
					col++;
				}
			}
		}

		/// <summary>
		/// For example, if rows 3..5 share a merge string, row 3 gets RowSpan 3, rows 4 and 5 are
		/// hidden, and scanning resumes at row 6.
		/// </summary>
		internal void mergeRows(int col, C1Field column)
		{
			TableRowCollection trc = Rows;
			for (int i = 0; i < trc.Count; i++)
			{
				CellRange range = getCellRange(i, col, column);
				if (range.r2 != range.r1)
				{
					int span = range.r2 - range.r1 + 1;
					trc[range.r1].Cells[col].RowSpan = span;
					for (int j = range.r1 + 1; j <= range.r2; j++)
					{
						trc[j].Cells[col].Visible = false;
					}
					i = range.r2;
				}
			}
		}

		/// <summary>
		/// Non-data rows get the range exactly as constructed. Otherwise the end row moves down
		/// while the next row is a data row with the same merge string.
		/// </summary>
		private CellRange getCellRange(int row, int col, C1Field column)
		{
			TableRowCollection trc = Rows;

			CellRange range = new CellRange(row, col);

			// valid only for data-rows
			C1GridViewRow gridRowValue = ((C1GridViewRow)trc[row]);
			if (gridRowValue.RowType != C1GridViewRowType.DataRow)
			{
				return range;
			}

			string checkValue = MergeRows.getMergeString(column, trc[row].Cells[col]);

			range.r2 = row;
			while (range.r2 < trc.Count - 1)
			{
				gridRowValue = ((C1GridViewRow)trc[range.r2 + 1]);
				if (gridRowValue.RowType != C1GridViewRowType.DataRow || MergeRows.getMergeString(column, trc[range.r2 + 1].Cells[col]) != checkValue)
				{
					break;
				}
				range.r2++;
			}

			// For a Restricted merge, the range is clipped to the range of the nearest visible
			// C1Field on the left, found recursively. The merge therefore never crosses a row
			// boundary of the columns to its left.
			if (col > 0 && column.RowMerge == RowMerge.Restricted)
			{
				int columnIndex = _owner._leaves.IndexOf(column);
				if (columnIndex > 0)
				{
					C1Field field = null;
					while (columnIndex > 0)
					{
						columnIndex--;
						field = _owner._leaves[columnIndex] as C1Field;
						if (field != null && field.ParentVisibility)
						{
							break;
						}
						field = null;
					}
					if (field != null)
					{
						CellRange leftRange = getCellRange(row, col - 1, field);
						range.r2 = Math.Min(range.r2, leftRange.r2);
						range.r1 = Math.Max(range.r1, leftRange.r1);
					}
				}
			}

			return range;
		}

		protected override void RenderContents (HtmlTextWriter writer)
		{
			// Writes one col per visible leaf in the pane's range, carrying that leaf's width.
			if (_hasRows && _colStart <= _colEnd)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);

				for (int i = _colStart; i <= _colEnd; i++)
				{
					if (_owner._leaves[i].ParentVisibility)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Style, "background-image:none");
						writer.AddAttribute("width", _owner._leaves[i].Width.ToString());
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag();
						writer.WriteLine();
					}
				}

				writer.RenderEndTag();
				writer.WriteLine();
			}

			// Blanks every cell's text before the base renders the rows.
			for (int i = 0; i < Rows.Count; i++)
			{
				for (int j = 0; j < Rows[i].Cells.Count; j++)
				{
					Rows[i].Cells[j].Text = String.Empty;
				}
			}

			base.RenderContents(writer);
		}
	}

	/// <summary>
	/// Render only passes through to the base Control.
	/// </summary>
	internal class TemplateContainer : Control
	{
		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
		}
	}
}
