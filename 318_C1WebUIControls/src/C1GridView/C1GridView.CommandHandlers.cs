/*
 * Builds grid rows and runs the server side of the grid's commands: paging, sorting, selection,
 * editing, updating, deleting, filtering, column moves and group-area moves. Each Handle method
 * fills an event-args object and raises the matching "-ing" event, which handlers may cancel or
 * alter. If it is not cancelled, the method changes EditIndex, _pageIndex, sort or filter values
 * or the column trees, then sets RequiresDataBinding so the grid rebinds. Update and delete store
 * their keys and values in _tmpKeys, _tmpVals1 and _tmpVals2 before calling the DataSourceView;
 * the view's callbacks raise the "-ed" event from those fields and then clear them. Several
 * raisers throw an HttpException when no handler is attached and the grid is not bound through
 * DataSourceID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Util;
using C1.Util.Licensing;
using C1.Web.UI;
using C1.Web.UI.Controls.C1GridView.Data;
using C1.Web.UI.Localization;
using C1.Web.UI.Utils.Json;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// The <see cref="C1GridView"/> control displays its bound-data in a
	/// multi-dimensional grid that supports paging, sorting, in-line
	/// editing, and many more.
	/// </summary>
	// the class attributes stand once, in C1GridView.cs
	public partial class C1GridView : 
		C1.Web.UI.Controls.C1ThemeableCompositeDataBoundControl,
		IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
		, IPostBackContainer, IOwnerable, ICallbackContainer, IJsonRestore
	{
		#region Methods
		#region Private methods
		/// <summary>
		/// Creates a row through the four-argument CreateRow and sets its table section and cells.
		/// It raises RowCreated and adds the row to the table unless its type is None. When
		/// dataBind is true it then binds the row and raises RowDataBound.
		/// </summary>
		private C1GridViewRow CreateRow(Table table, int rowIndex, int dataSourceIndex, C1GridViewRowType rowType,
			C1GridViewRowState rowState, bool dataBind, object dataItem, List<C1BaseField> columns, PagedDataSource dataSource)
		{
			C1GridViewRow row = CreateRow(rowIndex, dataSourceIndex, rowType, rowState);
			row.setOwner(this);
			// Header rows go to the thead section and footer rows to tfoot; every other type,
			// pager included, goes to tbody.
			switch (row.RowType)
			{
				case C1GridViewRowType.Header:
					row.TableSection = TableRowSection.TableHeader;
					break;
				case C1GridViewRowType.Footer:
					row.TableSection = TableRowSection.TableFooter;
					break;
				default:
					row.TableSection = TableRowSection.TableBody;
					break;
			}

			// Pager and empty-data rows use one spanning cell sized by colCount. Each entry in
			// columns whose ParentVisibility is false takes one off the leaf count. With 6 leaves
			// and 2 such columns, the span is 4.
			if (rowType == C1GridViewRowType.Pager || rowType == C1GridViewRowType.EmptyDataRow)
			{
                // columns hidden by their parent column are not counted
				int colCount = _leaves.Count;
                for (int ifor = 0; ifor < columns.Count; ifor++)
                {
                    if (!columns[ifor].ParentVisibility) colCount--;
                }
				if (rowType == C1GridViewRowType.Pager)
				{
					InitializePager(row, colCount, dataSource);

				}
				else
				{
					InitializeEmptyDataRow(row, colCount);
				}
			}
			else
			{
				// Ordinary rows get one cell per column from InitializeRow.
				InitializeRow(row, columns);
			}

			// DataItem is set before RowCreated is raised, so creation handlers can already read
			// the bound item.
			if (dataBind)
				row.DataItem = dataItem;

			C1GridViewRowEventArgs e = new C1GridViewRowEventArgs(row);
			OnRowCreated(new C1GridViewRowEventArgs(row));
            // Rows of type None are built and announced but are not added to the table's Rows.
            if (rowType != C1GridViewRowType.None)
                table.Rows.Add(row);
			if (dataBind)
			{
				// Binding runs after the row is in the table, so data-binding expressions resolve
				// inside the control tree.
				row.DataBind();
				OnRowDataBound(e);
				// DataItem is cleared once RowDataBound has run, so the row does not keep a
				// reference to the data item after binding.
				row.DataItem = null;
			}

			return row;
		}

		/// <summary>
		/// Completion callback for the Delete call made in HandleDelete. It raises RowDeleted with
		/// the keys and values stored before the call. Returning false for an exception that no
		/// handler marked as handled tells the DataSourceView to rethrow it.
		/// </summary>
		private bool DataViewDeleteCallback(int affectedRows, Exception ex)
		{
			C1GridViewDeletedEventArgs e = new C1GridViewDeletedEventArgs(affectedRows, ex, _tmpKeys, _tmpVals1);
			OnRowDeleted(e);

			//clear temporary data
			_tmpVals1 = null;
			_tmpKeys = null;

			if ((ex != null) && (!e.ExceptionHandled))
			{
				return false;
			}

			// A successful delete always leaves edit mode, even when no rows were affected.
			EditIndex = -1;
			if (affectedRows > 0)
			{
				// itemCount counts rows on the current page, plus PageSize for every earlier page.
				// With PageSize 10, PageCount 3 and one row on page 2, itemCount is 21. Deleting
				// that row gives lastIndex 19, which is page 1, so _pageIndex moves back from 2 to
				// 1.
				int itemCount = (int)ViewState["_!ItemCount"];
				if (AllowPaging)
					itemCount += PageSize * (PageCount - 1);
				int lastIndex					= itemCount - affectedRows - 1;
				if (AllowPaging)
				{
					// Deleting every row gives a negative lastIndex, so it is held at 0 to keep
					// the page computation on page 0.
					if (lastIndex < 0)
						lastIndex				= 0;
					int idxPage					= lastIndex / PageSize;
					if (idxPage < PageIndex)
						_pageIndex				= idxPage;
				}
				// A selection past the new last row is moved onto the last remaining row.
				if (SelectedIndex > lastIndex)
					_selectedIndex				= lastIndex;
			}
			_deletedItemIndex					= -1;
			// Rebinding reloads the rows after the delete; _deletedItemIndex is reset first so
			// that index no longer applies.
			RequiresDataBinding					= true;
			return true;
		}

		/// <summary>
		/// Completion callback for the Update call made in HandleUpdate. It raises RowUpdated with
		/// the stored keys, new values and old values, then clears them. It returns false only for
		/// an unhandled exception.
		/// </summary>
		private bool DataViewUpdateCallback(int affectedRows, Exception ex)
		{
			C1GridViewUpdatedEventArgs e = new C1GridViewUpdatedEventArgs(affectedRows, ex, _tmpKeys, _tmpVals1, _tmpVals2);
			OnRowUpdated(e);

			//clear temporary data
			_tmpKeys = null;
			_tmpVals1 = null;
			_tmpVals2 = null;

			if ((ex != null) && (!e.ExceptionHandled))
			{
				return false;
			}

			// A RowUpdated handler can set KeepInEditMode; the edited row then stays open and no
			// rebind is requested.
			if (!e.KeepInEditMode)
			{
				EditIndex = -1;
				RequiresDataBinding = true;
			}

			return true;
		}

		private void CreateGroupArea()
		{
			if (this.AllowGrouping && !AutoGenerateColumns)
			{
				//1. Add a td, in which add a table to hold group columns
				TableRow containerRow = ((Table)(this.Controls[0])).Rows[0];
				TableCell cell = new TableCell();
				cell.CssClass = "C1GroupArea";
				containerRow.Cells.Add(cell);

				//2. Check if there are grouped columns.
				int groupedCount = GroupedColumns.Count;
				if (groupedCount == 0)
				{
					cell.Text = GroupByCaption;
					cell.CssClass += " C1GroupAreaEmpty";
					return;
				}

				//3. If there are grouped columns display them in one row, there is a Close-icon on every of them.
				//   Attention: Group columns in grouped area will not be display.

				bool isSplited = (this.IsAllInvisible && (this.IsScrolling || this.IsSpliting));
				// isSplited turns off the per-column width copying further down.
				Table groupHeaderTable = new Table();
				cell.Controls.Add(groupHeaderTable);
				for (int i = 0; i < groupedCount; i++)
				{
					C1GridViewRow row = new C1GridViewRow(i, -1, C1GridViewRowType.GroupColumn,
							C1GridViewRowState.Normal);
					row.TableSection = TableRowSection.TableHeader;
					row.setOwner(this);
					groupHeaderTable.Rows.Add(row);

					// Each row gets one header cell per grouped column, but only cell i of row i
					// is filled, giving a diagonal layout. With 3 grouped columns that is a 3x3
					// grid whose filled cells are [0,0], [1,1] and [2,2].
					for (int j = 0; j < groupedCount; j++)
					{
						row.Cells.Add(new TableHeaderCell());
					}

					TableCell groupBox = groupHeaderTable.Rows[i].Cells[i];

					//4. Let C1Fields to initilize different parts of the TableCell headerCell to display.
					GroupedColumns[i].InitializeCell(groupBox, i, C1GridViewRowType.GroupColumn,
							C1GridViewRowState.Normal);
					// After preparation the cell gets an id of the form ClientID_GCOL_i, for
					// example "Grid1_GCOL_2" for the third grouped column.
					GroupedColumns[i].PrepareCell(groupBox, i, row, C1GridViewRowType.GroupColumn,
							C1GridViewRowState.Normal);
					//4.1 Add id for drag and drop.
					groupBox.Attributes.Add("id", string.Format("{0}_GCOL_{1}", ClientID, i.ToString()));
					//4.2 set group column width in group columns area
					for (int vi = 0; vi < this._leaves.Count && !isSplited; vi++)
					{
						// The grouped column is matched to its leaf by reference, and the first
						// match ends the search.
						if (this._leaves[vi] == GroupedColumns[i])
						{
							// A leaf with zero width falls back to DefaultColumnWidth, so the
							// group box never gets a zero width.
							Unit width = (this._leaves[vi].Width.Value == 0) ? DefaultColumnWidth : _leaves[vi].Width;
							groupBox.Style.Add("width", width.ToString());
							break;
						}
					}
					
				}
			}
		}

		/// <summary>
		/// Copies editor values from a row's cells into values, reading cell i through leaf i, so
		/// row.Cells must line up with _leaves. Visible leaves are read, and so are grouped
		/// C1Fields even when hidden. Keys listed in DataKeyNamesInternal are left out unless
		/// includePrimary is true. A key produced by a later leaf overwrites an earlier one. When
		/// values is null, nothing happens.
		/// </summary>
		private void ExtractRowValues(C1GridViewRow row, IOrderedDictionary values, bool includeReadonly, bool includePrimary)
		{
			if (null != values)
			{
				int n = _leaves.Count;
				for (int i = 0; i < n; i++)
				{
					C1BaseField f = _leaves[i];
					C1Field field = f as C1Field;
					if (f.ParentVisibility || (field != null && field.Grouped))
					{
						IOrderedDictionary dict = new OrderedDictionary();
						// Each field writes into its own dictionary, and the entries are then
						// filtered before they are merged into values.
						f.ExtractValuesFromCell(row.Cells[i], dict, row.RowType, row.RowState, includeReadonly);
						foreach (DictionaryEntry entry in dict)
						{
							// Array.IndexOf compares key names exactly, so a key name differing
							// only in case is not treated as a data key.
							if (includePrimary || Array.IndexOf(DataKeyNamesInternal, entry.Key) < 0)
							{
								values[entry.Key] = entry.Value;
								// A grouped field that yields null or DBNull takes the value
								// EditItemValues holds for that key, which HandleUpdate also sends
								// as the old value.
								if (entry.Value == DBNull.Value || entry.Value == null)
								{
									if (field != null && field.Grouped)
									{
										values[entry.Key] = EditItemValues[entry.Key];
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Depth-first search that checks a control before its children and returns the first
		/// control whose UniqueID equals name exactly. It returns null when ctl is null or nothing
		/// matches.
		/// </summary>
		private Control FindControlByName(Control ctl, string name)
		{
			Control target = null;
			if (ctl != null)
			{
				if (ctl.UniqueID == name)
				{
					return ctl;
				}
				// The loop condition stops scanning siblings as soon as a subtree has returned a
				// match.
				for (int i = 0; i < ctl.Controls.Count && target == null; i++)
				{
					Control child = ctl.Controls[i];
					target = FindControlByName(child, name);
				}
			}
			return target;
		}

		/// <summary>
		/// Returns the first cell of the outer table's first row, under the same AllowGrouping and
		/// AutoGenerateColumns conditions as CreateGroupArea, and null otherwise.
		/// </summary>
		private TableCell GetGroupBox()
		{
			if (this.AllowGrouping && !AutoGenerateColumns)
			{
				return ((Table)(this.Controls[0])).Rows[0].Cells[0];
			}
			return null;
		}

		private string GetVisualStyleCssClassName()
		{
			// Returns CONTROL_NAME alone when VisualStyle is null or empty, otherwise
			// CONTROL_NAME, an underscore and the style name.
			return string.IsNullOrEmpty(VisualStyle) ? CONTROL_NAME : String.Format("{0}_{1}", CONTROL_NAME, VisualStyle);
		}

		/// <summary>
		/// Gets the index in _leaves with particular grouped index.
		/// </summary>
		/// <param name="idx">Grouped index.</param>
		/// <returns>Leave index.</returns>
		private int GroupedIndex(int idx)
		{
			// Counts only fields whose group position is neither None nor Footer. The scan stops
			// at the first leaf whose state is not Cached, which then gives -1. If among leaves A,
			// B, C, D only B and D qualify, idx 0 returns 1 and idx 1 returns 3.
			int current = 0;
			for (int i = 0; i < _leaves.Count; i++)
			{
				C1BaseField col = _leaves[i];
				if (col.ColumnState != ColumnState.Cached)
				{
					break;
				}

				C1Field field = col as C1Field;
				GroupInfo groupInfo = (null != field) ? field._groupInfo : null;
				
				if (null != groupInfo && groupInfo.Position != GroupPosition.None && groupInfo.Position != GroupPosition.Footer)
				{
					if (current == idx)
					{
						return i;
					}
					current++;
				}
			}
			return -1;
		}

		/// <summary>
		/// Raises RowCancelingEdit. Unless it is cancelled, the grid rebinds; EditIndex is reset
		/// only when bound through DataSourceID.
		/// </summary>
		private void HandleCancel(C1GridViewCommandEventArgs e)
		{
			C1GridViewCancelEditEventArgs ce = new C1GridViewCancelEditEventArgs(e.Row.RowIndex);
			OnRowCancelingEdit(ce);
			if (!ce.Cancel)
			{
				if (IsBoundUsingDataSourceID)
					EditIndex = -1;
				RequiresDataBinding = true;
			}
		}

		/// <summary>
		/// args holds the source and destination traverse indexes, a flag for whether the drop
		/// landed on the destination itself, and an optional fourth entry for dropping into a band.
		/// It returns true only when the move was carried out.
		/// </summary>
		private bool HandleColMove(string[] args)
		{
			bool result = false;
			int sourceColDisplayIndex = int.Parse(args[0]);
			int destColDisplayIndex = int.Parse(args[1]);
			// bool.Parse accepts only "True" or "False" in any casing; any other text throws a
			// FormatException.
			bool destInTree = bool.Parse(args[2]);

			//cancel move if the column was dragged out of the columns area
			if (sourceColDisplayIndex == -1 || destColDisplayIndex == -1)
				return result;
			//get column
			C1BaseField sourceCol = this.Columns.ColumnByTraverseIndex(sourceColDisplayIndex);
			C1BaseField destCol = this.Columns.ColumnByTraverseIndex(destColDisplayIndex);
			//get insert position
			int destIndexInCols = destCol.Owner.IndexOf(destCol);
			// When the drop was not onto the destination itself, the source goes after the
			// destination.
			if (!destInTree)
			{
				destIndexInCols++;
			}
			//when both columns are in the same collection and the source is before the destination,
			//the source is removed first, so the destination index shifts by one
			if (sourceCol.Owner == destCol.Owner && sourceColDisplayIndex < destColDisplayIndex)
			{
				// For the columns A, B, C, D, E, moving B (1) past D (3): the index starts at 3,
				// becomes 4 for "after", then 3 again. After B is removed, inserting at 3 gives A,
				// C, D, B, E.
				destIndexInCols--;
			}
			// The event args carry the index within the owner collection, not the traverse index
			// that came from the client.
			destColDisplayIndex = destIndexInCols;

			//create event args and raise the event
			C1GridViewColumnMoveEventArgs cancelE = new C1GridViewColumnMoveEventArgs(sourceCol, destColDisplayIndex);
			// ColumnMoving runs before anything changes, so cancelling leaves the column tree
			// untouched.
			OnColumnMoving(cancelE);
			if (!cancelE.Cancel)
			{
				C1Field c1Source = sourceCol as C1Field;
				C1Field c1Dest = destCol as C1Field;
				if (null != c1Source && null != c1Dest)
				{
					// When both columns are C1Fields, their expand states are swapped along with
					// the move.
					c1Source.GroupInfo.ExchangeExpandInfo(c1Dest.GroupInfo);
				}
				//remove source from tree
				sourceCol.Owner.Remove(sourceCol);
				//insert source in the tree
				if (args.Length == 4)
				{
					((C1Band)destCol).Columns.Add(sourceCol);
				}
				else
				{
					// Without a fourth argument the source is inserted into the destination's
					// owner collection at the adjusted index. With one, it is appended to the
					// destination's own Columns, and that cast requires the destination to be a
					// C1Band.
					destCol.Owner.Insert(destIndexInCols, sourceCol);
				}
				//fire column moved event
				OnColumnMoved(new C1GridViewColumnMovedEventArgs(sourceCol, destColDisplayIndex));
				// The moved event follows the tree change, and a rebind redraws the grid with the
				// new order.
				RequiresDataBinding = true;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Builds the delete request for a row and sends it to the DataSourceView. Row values
		/// include read-only cells but leave out key columns, and the keys come from DataKeys.
		/// Without DataSourceID or a view, only RowDeleting is raised, with just the row index.
		/// </summary>
		private void HandleDelete(C1GridViewCommandEventArgs e)
		{
			C1GridViewDeleteEventArgs de = new C1GridViewDeleteEventArgs(e.Row.RowIndex);
			DataSourceView view = GetData();
			if (IsBoundUsingDataSourceID && view != null)
			{
				ExtractRowValues(e.Row, de.Values, true, false);
				// Rows beyond DataKeys.Count get no keys. Any key name still present among the
				// values is removed, so each field appears only once.
				if (de.RowIndex < DataKeys.Count)
				{
					foreach (DictionaryEntry entry in DataKeys[e.Row.RowIndex].Values)
					{
						de.Keys.Add(entry.Key, entry.Value);
						if (de.Values.Contains(entry.Key))
						{
							de.Values.Remove(entry.Key);
						}
					}
				}
			}
			OnRowDeleting(de);
			if (!de.Cancel && IsBoundUsingDataSourceID)
			{
				// Keys and values are stored before Delete is called, because
				// DataViewDeleteCallback reads them when the view reports back.
				_tmpKeys         = de.Keys;
				_tmpVals1        = de.Values;
				_deletedItemIndex= de.RowIndex;
				view.Delete(de.Keys, de.Values, DataViewDeleteCallback);
			}
		}

		/// <summary>
		/// A RowEditing handler may change NewEditIndex, and that index is the one that becomes
		/// EditIndex.
		/// </summary>
		private void HandleEdit(C1GridViewCommandEventArgs e)
		{
			C1GridViewEditEventArgs ee = new C1GridViewEditEventArgs(e.Row.RowIndex);
			OnRowEditing(ee);
			if ((!ee.Cancel)&&(IsBoundUsingDataSourceID)&&(null != e.Row)&&(null!=GetData()))
			{
				if (IsBoundUsingDataSourceID)
					EditIndex = ee.NewEditIndex;
				RequiresDataBinding = true;
			}
		}

		/// <summary>
		/// Reads the filter row, including read-only and key columns, and raises Filtering. Unless
		/// it is cancelled, each value is written as FilterValue to every C1BoundField in the
		/// column tree whose DataField matches the key, ignoring case. The values are cast to
		/// string, so each must be a string or null.
		/// </summary>
		private void HandleFilter(C1GridViewCommandEventArgs e)
		{
			C1GridViewFilterEventArgs fe = new C1GridViewFilterEventArgs();
			ExtractRowValues(e.Row, fe.Values, true, true);
			OnFiltering(fe);
			if (!fe.Cancel)
			{
				foreach (DictionaryEntry entry in fe.Values)
				{
					string fieldName = (string)entry.Key;
					string colVal = (string)entry.Value;
					foreach (C1BaseField cf in Columns.Traverse())
					{
						C1BoundField f = cf as C1BoundField;
						if (null != f && string.Equals(f.DataField, fieldName, StringComparison.CurrentCultureIgnoreCase))
						{
							f.FilterValue = colVal;
						}
					}
				}
				// With a data source, filtering returns to page 0, leaves edit mode and clears the
				// stored data keys before rebinding.
				if (IsBoundUsingDataSourceID && null != GetData())
				{
					EditIndex = -1;
					_pageIndex = 0;
					ClearDataKeys();
				}
				RequiresDataBinding = true;
			}
		}

		/// <summary>
		/// args[0] "C" means the drag started in the column area (ToGroup). Otherwise it started in
		/// the group area: args[2] "G" means it stays there (InGroup), anything else means it
		/// leaves (FromGroup). args[1] and args[3] are the source and destination ids, args[4] the
		/// "dropped on it" flag, and a sixth entry marks a drop into a band.
		/// </summary>
		private bool HandleGroupColMove(string[] args)
		{
			GroupMove groupMove = GroupMove.ToGroup;
			int sourceId = Convert.ToInt32(args[1]);
			int destId = Convert.ToInt32(args[3]);
			C1Field col = null;

			if (args[0] == "C")
			{
				// The cast requires the dragged column to be a C1Field.
				col = (C1Field) Columns.ColumnByTraverseIndex(sourceId);
			}
			else if (args[2] == "G")
			{
				groupMove = GroupMove.InGroup;
				col = GroupedColumns[sourceId];
				// A destination equal to GroupedColumns.Count, past the last slot, is moved back
				// onto the last grouped column.
				if (GroupedColumns.Count == destId)
				{
					destId--;
				}
			}
			else
			{
				groupMove = GroupMove.FromGroup;
				col = GroupedColumns[sourceId];
			}
			
			C1GridViewGroupColumnMoveEventArgs e = new C1GridViewGroupColumnMoveEventArgs(col, destId, groupMove);
			OnGroupColumnMoving(e);
			if (!e.Cancel)
			{
                // The branch follows GroupMove as read from the event args, while col and destId
                // stay as computed above.
                switch (e.GroupMove)
                {
                    case GroupMove.FromGroup:	//Move column from groupby area to outer area.
						// The column leaves its owner and GroupedColumns. It then goes back into
						// _userColumns when IsAllInvisible is set, into a band's Columns when
						// there are six arguments, and otherwise before or after the destination
						// as in HandleColMove.
						C1BaseField destCol = Columns.ColumnByTraverseIndex(destId);
                        col.Owner.Remove(col);
                        if (IsAllInvisible)
                        {
                            _userColumns.Add(col);
                        }
                        else if (args.Length == 6)
                        {
                            ((C1Band)(destCol)).Columns.Add(col);
                        }
                        else
                        {
                            bool destInTree = bool.Parse(args[4]);
                            int destIndexInCols = destCol.Owner.IndexOf(destCol);
                            if (!destInTree)
                            {
                                destIndexInCols++;
                            }
                            destCol.Owner.Insert(destIndexInCols, col);
                        }
                        GroupedColumns.Remove(col);
                        break;
                    case GroupMove.InGroup:		//Move column in groupby area.
                        if (GroupedColumns.Count == destId)
                        {
                            destId--;
                        }
                        // Within the group area, the two grouped columns swap places.
                        GroupedColumns.exchange(sourceId, destId);
                        break;
                    case GroupMove.ToGroup:		//Move column from outer area to groupby area.
                        // Grouping a column inserts it at destId in GroupedColumns without
                        // removing it from the column tree.
                        GroupedColumns.Insert(destId, col);
                        break;
                }
				OnGroupColumnMoved(new C1GridViewGroupColumnMovedEventArgs(col, destId, groupMove));
				RequiresDataBinding = true;
			}

			// Returns true when the move was carried out.
			return !e.Cancel;
		}

		/// <summary>
		/// CommandArgument is "first", "prev", "next" or "last" in any casing, or else a 1-based
		/// page number: "3" selects index 2. The computed index goes to PageIndexChanging as it is,
		/// so "prev" on page 0 gives -1.
		/// </summary>
		private void HandlePage(object source, EventArgs e)
		{
			if (AllowPaging)
			{
				C1GridViewCommandEventArgs ce = e as C1GridViewCommandEventArgs;
				if (null != ce)
				{
					int newIndex = PageIndex;
					switch (((string)ce.CommandArgument).ToLower())
					{
						case "first":
							newIndex = 0;
							break;
						case "prev":
							newIndex--;
							break;
						case "next":
							newIndex++;
							break;
						case "last":
							newIndex = PageCount - 1;
							break;
						default:
							newIndex = int.Parse((string)ce.CommandArgument) - 1;
							break;
					}

					C1GridViewPageEventArgs pe = new C1GridViewPageEventArgs(newIndex);
					OnPageIndexChanging(pe);
					if (!pe.Cancel)
					{
						// _pageIndex changes only with a data source; otherwise the
						// PageIndexChanging handler must apply NewPageIndex.
						if (IsBoundUsingDataSourceID && null != GetData())
						{
							ClearDataKeys();
							EditIndex = -1;
							_pageIndex = pe.NewPageIndex;
						}

						// The virtual-scroll window returns to the first VirtualScrollSize rows;
						// with a size of 50 that is rows 0 to 49.
						_scrollCachedStart = _scrollStartIdx = 0;
						_scrollCachedEnd = _scrollEndIdx = VirtualScrollSize - 1;
						OnPageIndexChanged(EventArgs.Empty);
						RequiresDataBinding = true;
					}
				}
			}
		}

		/// <summary>
		/// Uses the clicked row's index, or -1 when there is no row. The handler may replace
		/// NewSelectedIndex before it is applied.
		/// </summary>
		private void HandleSelection(C1GridViewCommandEventArgs e)
		{
			int newIndex = (e.Row != null) ? e.Row.RowIndex : -1;
			C1GridViewSelectEventArgs se = new C1GridViewSelectEventArgs(newIndex);
			se.NewSelectedIndex = newIndex;
			OnSelectedIndexChanging(se);
			if (!se.Cancel)
			{
				SelectedIndex = se.NewSelectedIndex;
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		private bool HandleSort(object source, EventArgs e)
		{
			if (AllowSorting)
			{
				C1GridViewCommandEventArgs ce = (C1GridViewCommandEventArgs)e;
				string exp = ((string)ce.CommandArgument).Split(':')[1];
				C1SortDirection direction = C1SortDirection.Ascending;
				C1Field col = null;
				int colIndex = int.Parse(((string)ce.CommandArgument).Split(':')[0]);
				if (colIndex != -1)
				{
					col = (C1Field)Columns.ColumnByTraverseIndex(colIndex);
					direction = ToggleSortDir(col.SortDirection);
					this._autoGenColsSortDirection = C1SortDirection.Ascending;
					this._autoGenColsSortExpression = "";
				}
				else
				{
					if (_autoGenColsSortExpression.ToLower() == exp.ToLower())
						direction = _autoGenColsSortDirection = ToggleSortDir(_autoGenColsSortDirection);
					else
					{
						direction = _autoGenColsSortDirection = C1SortDirection.Ascending;
						_autoGenColsSortExpression = exp;
					}
				}
				
				C1GridViewSortEventArgs e2 = new C1GridViewSortEventArgs(exp, direction);
				OnSorting(e2);
				if (!e2.Cancel)
				{
					if (col != null)
					{
						col.SortExpression = e2.SortExpression;
						col.SortDirection = e2.SortDirection;
					}
					else
					{
						this._autoGenColsSortDirection = e2.SortDirection;
						this._autoGenColsSortExpression = e2.SortExpression;
					}

					if ((col == null) || (!col.Grouped))
					{
						for (int i = 0; i < this._leaves.Count; i++)
						{
							C1Field f = this._leaves[i] as C1Field;
							if ((f != null) && (f != col) && (!f.Grouped))
							{
								f.SortDirection = C1SortDirection.NotSet;
							}
						}
					}
					// With a data source, sorting returns to page 0, leaves edit mode and clears
					// the stored data keys.
					if (IsBoundUsingDataSourceID && (null != GetData()))
					{
						ClearDataKeys();
						EditIndex = -1;
						_pageIndex = 0;
					}

					OnSorted(EventArgs.Empty);
					RequiresDataBinding = true;
				}
				return e2.Cancel;
			}
			return false;
		}


		/// <summary>
		/// Old values come from EditItemValues and keys from DataKeys. New values are read from the
		/// row without read-only cells but with key columns. Without DataSourceID or a view, only
		/// RowUpdating is raised.
		/// </summary>
		private void HandleUpdate(C1GridViewCommandEventArgs e)
		{
			DataSourceView view = GetData();
			C1GridViewUpdateEventArgs ue = new C1GridViewUpdateEventArgs(e.Row.RowIndex);
			if (IsBoundUsingDataSourceID && view != null)
			{
				foreach (DictionaryEntry entry in EditItemValues)
				{
					ue.OldValues.Add(entry.Key, entry.Value);
				}
				if (ue.RowIndex < DataKeys.Count)
				{
					foreach (DictionaryEntry entry in DataKeys[ue.RowIndex].Values)
					{
						ue.Keys.Add(entry.Key, entry.Value);
					}
				}
				ExtractRowValues(e.Row, ue.NewValues, false, true);
			}

			OnRowUpdating(ue);
			if (!ue.Cancel && IsBoundUsingDataSourceID && view != null)
			{
				// These fields are stored before Update is called, because DataViewUpdateCallback
				// reads them to build RowUpdated.
				_tmpKeys = ue.Keys;
				_tmpVals1 = ue.NewValues;
				_tmpVals2 = ue.OldValues;
				view.Update(ue.Keys, ue.NewValues, ue.OldValues, DataViewUpdateCallback);
			}
		}

		/// <summary>
		/// Creates a new C1DataSource, replacing any earlier one, and copies the grid's current
		/// paging settings into it.
		/// </summary>
		private void InitializeDataSource()
		{
			this._c1dataSource = new C1DataSource();
			this._c1dataSource.CurrentPageIndex = PageIndex;
			this._c1dataSource.AllowPaging = AllowPaging;
			this._c1dataSource.AllowCustomPaging = AllowCustomPaging;
			this._c1dataSource.PageSize = PageSize;
			this._c1dataSource.VirtualCount = VirtualItemCount;
		}

		/// <summary>
		/// Runs once on InitComplete; it removes itself first so it never runs again for this page.
		/// On postback it reads the JSON state from the field named DataFieldClientId, or from the
		/// same name with "_ffcache" appended, and restores it through IJsonRestore.
		/// </summary>
		private void RestoreControlState(object sender, EventArgs e)
		{
			this.Page.InitComplete -= RestoreControlState;
			if (this.Page.Request != null && this.Page.IsPostBack)
			{
				string state = this.Page.Request[_jsonHelper.DataFieldClientId];
				if (state == null)
				{
					state = this.Page.Request[_jsonHelper.DataFieldClientId + "_ffcache"];
				}
				if (state != null)
				{
                    Hashtable stateMap = JsonHelper.StringToObject(state);
					((IJsonRestore)this).RestoreStateFromJson(stateMap);
				}
			}
			// The previous select and edit indexes are reset on every request except a callback
			// postback.
			if (!this.Page.IsPostBack || (this.Page.IsPostBack && !this.Page.IsCallback))
			{
				_partialPrevSelectIndex = -1;
				_partialPrevEditIndex = -1;
			}
		}

		private void ProcessGrouping(C1Table table)
		{
			ProcessGrouping(table, false);
		}

		/// <summary>
		/// A null table is ignored; otherwise a GroupRows instance is built for this grid and
		/// table, with saveState passed along, and processes the grouping.
		/// </summary>
		private void ProcessGrouping(C1Table table, bool saveState)
		{
			if (table != null)
			{
				GroupRows gr = new GroupRows(this, table, saveState);
				gr.processGrouping();
			}
		}


		/// <summary>
		/// Cell merge for two groups collapsed, if possible.
		/// </summary>
		/// <param name="table">The table whose cells are merged.</param>
		private void ProcessMerging(C1Table table)
		{
			// Merging is delegated to a MergeRows instance built for this grid and table.
			MergeRows mr = new MergeRows(this, table);
			mr.processMerging();
		}

		/// <summary>
		/// NotSet and Descending become Ascending. Ascending, and any other value, becomes
		/// Descending.
		/// </summary>
		private C1SortDirection ToggleSortDir(C1SortDirection sd)
		{
			switch (sd)
			{
				case C1SortDirection.NotSet:
				case C1SortDirection.Descending:
					return C1SortDirection.Ascending;
				default:
				case C1SortDirection.Ascending:
					return C1SortDirection.Descending;	
			}

		}

		/// <summary>
		/// s is "n:..._key", where n is a 1-based group number and key is the text after the last
		/// underscore. For example, "2:Grid1_gh_15" gives index 1 and key "15". An existing key has
		/// its IsExpanded flipped. A new key is added with range (-1,-1) and is expanded unless
		/// OutlineMode is StartExpanded.
		/// </summary>
		private void UpdateExpandInfo(string s)
		{
			string[] arr = s.Split(':');
			int idx = Convert.ToInt32(arr[0]) - 1;   // The first one should be grouped
			GroupInfo groupInfo = null;

			// In group-by mode the field comes from GroupedColumns and must also be among _leaves;
			// otherwise GroupedIndex maps the number onto a grouped leaf.
			if (IsGroupByMode && GroupedColumns.Count > idx)
			{
				C1Field f = (C1Field)GroupedColumns[idx];
				int col = _leaves.IndexOf(f);
				groupInfo = ((C1Field)_leaves[col])._groupInfo;
			}
			else
			{
				idx = GroupedIndex(idx);
				if (idx >= 0 && _leaves.Count > idx)
				{
					groupInfo = ((C1Field)_leaves[idx])._groupInfo;
				}
			}
			
			string expandItem = arr[1].Substring(arr[1].LastIndexOf("_") + 1);
			if (null != groupInfo)
			{
				// When the chosen group does not know the key, cached leaves are searched in order
				// for a GroupInfo that does, and the first one found is used.
				if (!groupInfo.ExpandInfo.ContainsKey(expandItem))
				{
					for (int i = 0; i < _leaves.Count; i++)
					{
						if (_leaves[i].ColumnState != ColumnState.Cached) break;
						C1Field field = _leaves[i] as C1Field;
						if (field != null)
						{
							GroupInfo tmp = field.GroupInfo;
							if (tmp != null && tmp.ExpandInfo.ContainsKey(expandItem))
							{
								groupInfo = tmp;
								break;
							}
						}
					}
				}

				if(groupInfo.ExpandInfo.ContainsKey(expandItem))
				{
					groupInfo.ExpandInfo[expandItem].IsExpanded = !((bool)groupInfo.ExpandInfo[expandItem].IsExpanded);
				}
				else
				{
					Trace.WriteLine("LoadPostData: AddRange");
					GroupRangeHelper.AddRange(groupInfo, expandItem, new CellRange(-1, -1), groupInfo.Position);
					groupInfo.ExpandInfo[expandItem].IsExpanded = groupInfo.OutlineMode != OutlineMode.StartExpanded;
				}
			}
		}
		#endregion
		#region Protected methods (Event Triggers)

		/// <summary>
		/// Raises the <see cref="RowCancelingEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewCancelEditEventArgs"/> that contains event data.</param>
		protected virtual void OnRowCancelingEdit(C1GridViewCancelEditEventArgs e)
		{
			// Each raiser looks up its delegate in Events by key and invokes it; when none is
			// attached, most of them do nothing.
			C1GridViewCancelEditEventHandler handler = (C1GridViewCancelEditEventHandler)Events[EventRowCancelingEdit];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ColumnMoved"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewColumnMovedEventArgs"/> that contains event data.</param>
		protected virtual void OnColumnMoved(C1GridViewColumnMovedEventArgs e)
		{
			C1GridViewColumnMovedEventHandler handler = (C1GridViewColumnMovedEventHandler)Events[EventColumnMoved];
			if (null != handler)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID)
			{
				// Without DataSourceID, an unhandled ColumnMoved throws, naming the control by ID.
				throw new HttpException(ID + ": the ColumnMoved event was not handled.");
			}
		}

		/// <summary>
		/// Raises the <see cref="ColumnMoving"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewColumnMoveEventArgs"/> that contains event data.</param>
		protected virtual void OnColumnMoving(C1GridViewColumnMoveEventArgs e)
		{
			C1GridViewColumnMoveEventHandler handler = (C1GridViewColumnMoveEventHandler)Events[EventColumnMoving];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="DataChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
		protected virtual void OnDataChanged(EventArgs e)
		{
			// Writes a trace line tagged with ClientID before the handler runs.
			Trace.WriteLine(ClientID + ":OnDataChanged", ClientID);
			EventHandler handler = (EventHandler)Events[EventDataChanged];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="RowDeleted"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewDeletedEventArgs"/> that contains event data.</param>
		protected virtual void OnRowDeleted(C1GridViewDeletedEventArgs e)
		{
			C1GridViewDeletedEventHandler handler = (C1GridViewDeletedEventHandler)Events[EventRowDeleted];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="RowDeleting"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewDeleteEventArgs"/> that contains event data.</param>
		protected virtual void OnRowDeleting(C1GridViewDeleteEventArgs e)
		{
			C1GridViewDeleteEventHandler handler = (C1GridViewDeleteEventHandler)Events[EventRowDeleting];
			if (null != handler)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID)
			{
				// Without DataSourceID, the delete is carried out only by this handler, so a
				// missing handler throws.
				throw new HttpException(ID + ": the RowDeleting event was not handled.");
			}
		}

		/// <summary>
		/// Raises the <see cref="Filtered"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
		protected virtual void OnFiltered(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventFiltered];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Filtering"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewFilterEventArgs" /> that contains event data.</param>
		protected virtual void OnFiltering(C1GridViewFilterEventArgs e)
		{
			C1GridViewFilterEventHandler handler = (C1GridViewFilterEventHandler)Events[EventFiltering];
			if (null != handler)
			{
				handler(this, e);
			}
			else
			{
				// Without DataSourceID, an unhandled Filtering throws.
				if (!IsBoundUsingDataSourceID)
					throw new HttpException(ID + " the Filtering event was not handled");
			}
		}

		/// <summary>
		/// Raises the <see cref="RowEditing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewEditEventArgs"/> that contains event data.</param>
		protected virtual void OnRowEditing(C1GridViewEditEventArgs e)
		{
			C1GridViewEditEventHandler handler = (C1GridViewEditEventHandler)Events[EventRowEditing];
			if (null != handler)
			{
				handler(this, e);
			}
			else
			{
				// Without DataSourceID, an unhandled RowEditing throws.
				if (!IsBoundUsingDataSourceID)
					throw new HttpException(ID + " the RowEditing event was not handled");
			}
		}

		/// <summary>
		/// Raises the <see cref="GroupAggregate"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GroupTextEventArgs"/> that contains event data.</param>
		protected internal virtual void OnGroupAggregate(C1GroupTextEventArgs e)
		{
			C1GroupAggregateEventHandler handler = (C1GroupAggregateEventHandler)Events[EventGroupAggregate];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="GroupColumnMoved"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewGroupColumnMovedEventArgs"/> that contains event data.</param>
		protected virtual void OnGroupColumnMoved(C1GridViewGroupColumnMovedEventArgs e)
		{
			C1GridViewGroupColumnMovedEventHandler handler = (C1GridViewGroupColumnMovedEventHandler)Events[EventGroupColumnMoved];
			if (null != handler)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID)
			{
				// Without DataSourceID, an unhandled GroupColumnMoved throws.
				throw new HttpException(ID + ": the GroupColumnMoved event was not handled.");
			}
		}

		/// <summary>
		/// Raises the <see cref="GroupColumnMoving"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewGroupColumnMoveEventArgs"/> that contains event data.</param>
		protected virtual void OnGroupColumnMoving(C1GridViewGroupColumnMoveEventArgs e)
		{
			C1GridViewGroupColumnMoveEventHandler handler = (C1GridViewGroupColumnMoveEventHandler)Events[EventGroupColumnMoving];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="GroupText"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GroupTextEventArgs"/> that contains event data.</param>
		protected internal virtual void OnGroupText(C1GroupTextEventArgs e)
		{
			C1GroupTextEventHandler handler = (C1GroupTextEventHandler)Events[EventGroupText];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="RowCommand"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewCommandEventArgs"/> that contains event data.</param>
		protected virtual void OnRowCommand(C1GridViewCommandEventArgs e)
		{
			C1GridViewCommandEventHandler handler = (C1GridViewCommandEventHandler)Events[EventRowCommand];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="RowCreated"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewRowEventArgs" /> that contains event data.</param>
		protected internal virtual void OnRowCreated(C1GridViewRowEventArgs e)
		{
			C1GridViewRowEventHandler handler = (C1GridViewRowEventHandler)Events[EventRowCreated];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="RowDataBound"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewRowEventArgs"/> that contains event data.</param>
		protected virtual void OnRowDataBound(C1GridViewRowEventArgs e)
		{
			C1GridViewRowEventHandler handler = (C1GridViewRowEventHandler)Events[EventRowDataBound];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="PageIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
		protected virtual void OnPageIndexChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventPageIndexChanged];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="PageIndexChanging"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewPageEventArgs"/> that contains event data.</param>
		protected virtual void OnPageIndexChanging(C1GridViewPageEventArgs e)
		{
			C1GridViewPageEventHandler handler = (C1GridViewPageEventHandler)Events[EventPageIndexChanging];
			if (null != handler)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID)
			{
				// Without DataSourceID, HandlePage never sets _pageIndex itself, so this event
				// must be handled.
				throw new HttpException(ID + ": the PageIndexChanging event was not handled.");
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventSelectedIndexChanged];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanging"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewSelectEventArgs"/> that contains event data.</param>
		protected virtual void OnSelectedIndexChanging(C1GridViewSelectEventArgs e)
		{
			C1GridViewSelectEventHandler handler = (C1GridViewSelectEventHandler)Events[EventSelectedIndexChanging];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Sorted"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
		protected virtual void OnSorted(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventSorted];
			if (null != handler)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Sorting"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewSortEventArgs" /> that contains event data.</param>
		protected virtual void OnSorting(C1GridViewSortEventArgs e)
		{
			C1GridViewSortEventHandler handler = (C1GridViewSortEventHandler)Events[EventSorting];
			if (null != handler)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID)
			{
				// Without DataSourceID, an unhandled Sorting throws.
				throw new HttpException(ID + ": the Sorting event was not handled.");
			}
		}

		/// <summary>
		/// Raises the <see cref="RowUpdating"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewUpdateEventArgs"/> that contains event data.</param>
		protected virtual void OnRowUpdating(C1GridViewUpdateEventArgs e)
		{
			C1GridViewUpdateEventHandler handler = (C1GridViewUpdateEventHandler)Events[EventRowUpdating];
			if (null != handler)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID)
			{
				// Without DataSourceID, HandleUpdate does not call the view, so a missing
				// RowUpdating handler throws.
				throw new HttpException(ID + ": the RowUpdating event was not handled.");
			}
		}

		/// <summary>
		/// Raises the <see cref="RowUpdated"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1GridViewUpdatedEventArgs"/> that contains event data.</param>
		protected virtual void OnRowUpdated(C1GridViewUpdatedEventArgs e)
		{
			C1GridViewUpdatedEventHandler handler = (C1GridViewUpdatedEventHandler)Events[EventRowUpdated];
			if (null != handler)
			{
				handler(this, e);
			}
		}
		#endregion
		#endregion
	}
}
