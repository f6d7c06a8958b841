#define TRACE

using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
#if NET3
using System.Linq;
#endif
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Data;
using System.Text;
using C1.Web.UI.Controls.C1GridView.Data;
using C1.Web.UI.Localization;
using System.Security.Cryptography;
using System.Diagnostics;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Provides a grid with an advanced feature set that allows you to edit, filter, hide, freeze, print, nest, sort, and page grid data with rich clean client and server API. 
	/// Enabled by all-new accessibility features and Smart Styling it complies with accessibility policies.
	/// </summary>
	// the class attributes stand once, in C1GridView.cs
    public partial class C1GridView : C1ThemeableCompositeDataBoundControl, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler, IPostBackContainer, IOwnerable, ICallbackContainer, IJsonRestore
	{
		#region pager things

		private TableRow CreateNumericPagerRow(PagedDataSource dataSource, bool addFirstLast)
		{
			TableRow row = new TableRow();
			bool callback = CallbackPaging;

			int currentIndex = dataSource.CurrentPageIndex + 1;
			int first = 1;
			int last = DesignMode ? 2 : Math.Min(PageCount, PagerSettings.PageButtonCount);

			if (currentIndex > last)
			{
				first = dataSource.CurrentPageIndex / PagerSettings.PageButtonCount *
						PagerSettings.PageButtonCount + 1;
				last = first + PagerSettings.PageButtonCount - 1;

				if (last > PageCount)
					last = PageCount;
				if (last - first + 1 < PagerSettings.PageButtonCount)
					first = Math.Max(1, last - PagerSettings.PageButtonCount + 1);
			}

			TableCell cell;
			if (first != 1)
			{
				if (addFirstLast)
				{
					cell = new TableCell();
					cell.Controls.Add(GetPagerControl("First", PagerSettings.FirstPageText,
						PagerSettings.FirstPageImageUrl, callback));
					row.Cells.Add(cell);
				}
				cell = new TableCell();
				cell.Controls.Add(GetPagerControl((first - 1).ToString(
					NumberFormatInfo.InvariantInfo), "...", String.Empty, callback));
				row.Cells.Add(cell);
			}

			for (int i = first; i <= last; i++)
			{
				if (i == currentIndex)
				{
					TableCell tc = new TableCell();
					Label label = new Label();
					label.Text = i.ToString(NumberFormatInfo.InvariantInfo);
					tc.Controls.Add(label);
					row.Cells.Add(tc);
				}
				else
				{
					TableCell tc = new TableCell();
					string pageText = i.ToString(NumberFormatInfo.InvariantInfo);
					tc.Controls.Add(GetPagerControl(pageText, pageText, String.Empty, callback));
					row.Cells.Add(tc);
				}
			}

			TableCell tcl;
			if (PageCount > last)
			{
				tcl = new TableCell();
				tcl.Controls.Add(GetPagerControl((last + 1).ToString(NumberFormatInfo.InvariantInfo),
					"...", string.Empty, callback));
				row.Cells.Add(tcl);

				if (addFirstLast)
				{
					tcl = new TableCell();
					tcl.Controls.Add(GetPagerControl("Last", PagerSettings.LastPageText,
						PagerSettings.LastPageImageUrl, callback));
					row.Cells.Add(tcl);
				}
			}

			return row;
		}

		#endregion
		#region Overrides

		/// <summary>
		/// Initializes the emptyData row cell in the passed Row.
		/// </summary>
		/// <param name="row">The row that will contain only the emptyDataTemplate.</param>
		/// <param name="columnSpan">The total field count in the C1GridView control.</param>
		protected virtual void InitializeEmptyDataRow(C1GridViewRow row, int columnSpan)
		{
			TableCell cell = new TableCell();
			cell.ColumnSpan = columnSpan;
			if (_emptyDataTemplate == null)
			{
				// use default
				cell.Text = EmptyDataText;
			}
			else
			{
				_emptyDataTemplate.InstantiateIn(cell);
			}
			row.Cells.Add(cell);
		}

		/// <summary>
		/// Initializes the pager row cell to display a Pager with the specified PagedDataSource.
		/// </summary>
		/// <param name="row">The row that will contain only the pager.</param>
		/// <param name="columnSpan">The total field count in the C1GridView control.</param>
		/// <param name="pagedDataSource">The paged data to base the pager on.
		/// This is used for calculating the index of the first and the last pages to display in the pager.
		/// </param>
		protected virtual void InitializePager(C1GridViewRow row, int columnSpan, PagedDataSource pagedDataSource)
		{
			if (row.RowIndex == -2)
				row.TableSection = TableRowSection.TableHeader;
			else
				row.TableSection = TableRowSection.TableFooter;

			TableCell cell = new TableCell();
			cell.ColumnSpan = columnSpan;
			if (_pagerTemplate != null)
			{
				_pagerTemplate.InstantiateIn(cell);
			}
			else
			{
				Table pagerTable = new Table();
        TableRow pagerRow = null;

				switch(PagerSettings.Mode)
				{
					case PagerButtons.NextPrevious:
						pagerRow = CreateNextPrevPagerRow(pagedDataSource, false);
						break;
					case PagerButtons.NextPreviousFirstLast:
						pagerRow = CreateNextPrevPagerRow(pagedDataSource, true);
						break;
					case PagerButtons.Numeric:
						pagerRow = CreateNumericPagerRow(pagedDataSource, false);
						break;
					case PagerButtons.NumericFirstLast:
						pagerRow = CreateNumericPagerRow(pagedDataSource, true);
						break;
				}

				pagerTable.Rows.Add(pagerRow);
				cell.Controls.Add(pagerTable);
			}
			row.Cells.Add(cell);
		}

		/// <summary>
		/// Raises bubbled events sent by child controls.
		/// </summary>
		/// <param name="source">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		/// <returns>true if the event was heard.</returns>
		protected override bool OnBubbleEvent(object source, EventArgs e)
		{
			Trace.WriteLine(ClientID + ":OnBubbleEvent", ClientID);
			bool eventSent = false;

			C1GridViewCommandEventArgs ce = e as C1GridViewCommandEventArgs;
			if (ce != null)
			{
				// pass the event to user handlers.
				OnRowCommand(ce);
				eventSent = true;

				// handle events
				if (String.Compare(ce.CommandName, "Select", true) == 0)
				{
					HandleSelection(ce);
				}
				else if (String.Compare(ce.CommandName,
					"Page", true) == 0)
				{
					HandlePage(source, e);
				}
				else if (String.Compare(ce.CommandName, 0,
					"Sort", 0, 4, true) == 0)
				{
					HandleSort(source, e);
				}
				else if (String.Compare(ce.CommandName,
					"Edit", true) == 0)
				{
					HandleEdit(ce);
				}
				else if (String.Compare(ce.CommandName,
					"Update", true) == 0)
				{
					HandleUpdate(ce);
				}
				else if (String.Compare(ce.CommandName,
					"Cancel", true) == 0)
				{
					HandleCancel(ce);
				}
				else if (String.Compare(ce.CommandName,
					"Delete", true) == 0)
				{
					HandleDelete(ce);
				}
				else if (String.Compare(ce.CommandName,
					"Filter", true) == 0)
				{
					HandleFilter(ce);
				}
			}
			return eventSent;
		}

		/// <summary>
		/// Raises the DataSourceViewChanged event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnDataSourceViewChanged(object sender, EventArgs e)
        {
            ClearDataKeys();
            base.OnDataSourceViewChanged(sender, e);
        }

		/// <summary>
        /// Raises the Init event to initialize the Web server control and create its child controls.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			Trace.WriteLine("OnInit", ClientID);
			base.OnInit(e);
			if (Page != null)
			{
				Page.RegisterRequiresPostBack(this);
				Page.RegisterRequiresControlState(this);
				Page.ClientScript.GetPostBackEventReference(this, string.Empty);
				Page.InitComplete += new EventHandler(RestoreControlState);
			}
		}

		/// <summary>
        /// Occurs before page_load event handler. Requests databinding on postback when it is required.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnPagePreLoad(object sender, EventArgs e)
        {
        	// rebind only after ControlState restored
			if (Page != null && Page.IsPostBack && !Page.IsCallback && _requiresDataBindingOnPostBack)
			{
				_requiresDataBindingOnPostBack = false;
				RequiresDataBinding = true;
			}
        	base.OnPagePreLoad(sender, e);
		}

		/// <summary>
		/// Raises the PreRender event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, Page, this);
			
			Trace.WriteLine(ClientID + ":OnPreRender", ClientID);

			base.OnPreRender(e);

			if (!DesignMode)
			{
				ThemeHelper.RegisterRunTimeVisualStyle();
				CurrentScriptManager.RegisterScriptControl(this);

				C1.Web.UI.Controls.C1GridView.C1Table t = getMasterTable() as C1.Web.UI.Controls.C1GridView.C1Table;
				ProcessGrouping(t, true);
			}

			CacheModes();

			if (IsCallbacksEnabled)
			{
			  _ajaxHelper.RegisterToCallbacks();
			}
		}

		/// <summary>
		/// Performs databinding to DataSource.
		/// </summary>
		/// <param name="data">The data to bind.</param>
		protected override void PerformDataBinding(IEnumerable data)
		{
			DataView dataView = data as DataView;

			// sorting
			if ((!DesignMode && !IsBoundUsingDataSourceID) && AllowAutoSort
		  	  && AllowSorting && !AutoGenerateColumns)
			{
				if (dataView != null)
				{
					string sortCond = BuildSortCondition();
					if (sortCond.Length > 0)
					{
						dataView.Sort = sortCond;
					}
				}
			}

            // filtering
			if ((FilterMode == FilterMode.PostBack) && (dataView != null))
			{
				C1DataSource datasource = new C1DataSource();
				datasource.InitializeFromDataSourceNMember(data, DataMember);
				ColumnInfoCollection columns = datasource.ColumnsInfo;

				ColumnTypes.Clear();
				foreach (ColumnInfo columnInfo in columns)
				{
					if ((columnInfo != null) && (columnInfo.ColumnType != null))
					{
						ColumnTypes.Add(columnInfo.ColumnName, columnInfo.ColumnType);
					}
				}

				string rowFilter;
				rowFilter = BuildRowFilter();
				if (rowFilter.Length > 0)
				{
					dataView.RowFilter = rowFilter;
					OnFiltered(EventArgs.Empty);
				}
			}

			base.PerformDataBinding(data);

			if (IsBoundUsingDataSourceID && EditIndex >= 0 && EditIndex < Rows.Count && IsViewStateEnabled)
			{
				EditItemValues.Clear();
				ExtractRowValues(Rows[EditIndex], EditItemValues, true, false);
			}
		}

		/// <summary>
		/// Prepares control hierarchy.
		/// </summary>
		/// <param name="writer">The output writer.</param>
		protected void PrepareControlHierarchy(HtmlTextWriter writer)
		{
			Trace.WriteLine(ClientID + ":PrepareControlHierarchy", ClientID);

			if (!HasControls())
				return;

			if (!DesignMode)
			{
				C1.Web.UI.Controls.C1GridView.C1Table t = getMasterTable() as C1.Web.UI.Controls.C1GridView.C1Table;
				ProcessGrouping(t);
			}

			// apply styles
			Table table = (Table)Controls[0];
			table.CopyBaseAttributes(this);
			if (ControlStyleCreated)
			{
				table.ApplyStyle(ControlStyle);
				if (table.CellSpacing == 0)
					table.CellSpacing = -1;	// to prevent render cellspacing=0
			}
			else
			{
				// set table attributes
				table.CellPadding = CellPadding;
				table.GridLines = GridLines;
			}
			table.CssClass = "C1OuterTable";

			bool groupedOrFrozen = IsGroupByMode;
			bool fixedCol = _c1dataSource.PagedDataSource.IsPagingEnabled && FixedColIndex >= 0;
			if (groupedOrFrozen || fixedCol)
			{
				table.CellPadding = -1;
				table.CellSpacing = -1;
				table.GridLines = GridLines.None;
				table.BorderWidth = Unit.Empty;
				table.BorderStyle = BorderStyle.NotSet;

				if (IsGroupByMode)
				{
					TableCell groupBox = GetGroupBox();
					if (_groupStyle != null)
						groupBox.ApplyStyle(_groupStyle);

					if (GroupedColumns.Count > 0)
					{
						Table t = (Table)groupBox.Controls[0];
					}

					ApplyGroupHeaderStyle(_headerStyle);
				}

				table = getMasterTable();
				table.CopyBaseAttributes(this);
				if (ControlStyleCreated)
				{
					table.ApplyStyle(ControlStyle);
					if (table.CellSpacing == 0)
						table.CellSpacing = -1; // to prevent render cellspacing=0
				}

				if (IsGroupByMode)
				{
					table.CssClass = table.CssClass + " C1DataTable";
					table.Width = Unit.Percentage(100);
					table.Height = Unit.Percentage(100);
				}

				table.Style.Remove("POSITION");
				table.Style.Remove("TOP");
				if (DesignMode)
				{
					table.Width = Unit.Percentage(100);
					table.Height = Unit.Percentage(100);
				}
			}

			CacheModes();

			if (IsSpliting)
				TabIndices.SetControl(ID);

			int count = table.Rows.Count;
			for (int i = 0; i < count; i++)
			{
				C1GridViewRow gridRow = (C1GridViewRow)table.Rows[i];

				TableItemStyle csr = new TableItemStyle();
				switch (gridRow.RowType)
				{
					case C1GridViewRowType.EmptyDataRow:
						csr.CopyFrom(_emptyDataRowStyle);
						break;
					case C1GridViewRowType.GroupHeader:
						csr.CopyFrom(gridRow.CustomStyle);
						csr.MergeWith(_headerStyle);
						break;
					case C1GridViewRowType.Header:
						if (!ShowHeader)
						{
							gridRow.Visible = false;
							continue;
						}
						csr.CopyFrom(_headerStyle);
						if (DesignMode && csr.HorizontalAlign == HorizontalAlign.NotSet)
							csr.HorizontalAlign = HorizontalAlign.Center;
						break;
					case C1GridViewRowType.GroupFooter:
						csr.CopyFrom(gridRow.CustomStyle);
						csr.MergeWith(_footerStyle);
						break;
					case C1GridViewRowType.Filter:
						csr.CopyFrom(_filterStyle);
						break;
					case C1GridViewRowType.Footer:
						if (!ShowFooter)
						{
							gridRow.Visible = false;
							continue;
						}
						csr.CopyFrom(_footerStyle);
						break;
					case C1GridViewRowType.Pager:
						if (i == 0 && HasFixedRows())
							gridRow.Fixed = true;
						if (_isContainsNoData)
							gridRow.Visible = false;
						csr.CopyFrom(_pagerStyle);
						break;
					case C1GridViewRowType.DataRow:
						csr.MergeWith(_rowStyle);
						if ((gridRow.RowState & C1GridViewRowState.Alternate) != 0)
						{
							csr.MergeWith(_alternatingRowStyle);
						}
						if ((gridRow.RowState & C1GridViewRowState.Selected) != 0)
						{
							csr.MergeWith(_selectedRowStyle);
						}
						if ((gridRow.RowState & C1GridViewRowState.Edit) != 0)
						{
							csr.MergeWith(_editRowStyle);
						}
						break;
				}
				gridRow.MergeStyle(csr);

				if (gridRow.RowType != C1GridViewRowType.Pager)
				{
					int colIndex = 0;
					foreach (TableCell inCell in gridRow.Cells)
					{
          					if ((colIndex < 0 || colIndex > _leaves.Count - 1))
          						if(gridRow.RowType == C1GridViewRowType.Filter)
          							break;
          						else
							break;
						
						C1BaseField field = _leaves[colIndex];

						int colspan = gridRow.RowType == C1GridViewRowType.Filter
							? 0
							: inCell.ColumnSpan;

						if ((gridRow.RowType == C1GridViewRowType.GroupHeader
							|| gridRow.RowType == C1GridViewRowType.GroupFooter)
							&& ((!RowHeader.Visible && colIndex == 0)
								|| (RowHeader.Visible && colIndex == 1)))
						{
							int rowHeaderLength = colIndex;
							int j;
							for (j = colIndex; j < _leaves.Count; j++)
							{
								if ((_leaves[j] as C1Field) != null && (_leaves[j] as C1Field).Aggregate != AggregateEnum.None)
									break;
							}
							colspan = j - rowHeaderLength;
						}

						int originalColIndex = colIndex;
						colIndex += colspan > 0 ? colspan : 1;

						if (!field.ParentVisibility)
						{
							if (gridRow.RowType != C1GridViewRowType.GroupHeader && gridRow.RowType != C1GridViewRowType.GroupFooter)
								inCell.Visible = false;
						}
						else
						{
							C1GridViewRowType newRowType = gridRow.RowType;
							if (newRowType == C1GridViewRowType.GroupHeader || newRowType == C1GridViewRowType.GroupFooter)
							{
								C1Field fld = field as C1Field;
								if (fld != null && fld.Aggregate != AggregateEnum.None)
									newRowType = C1GridViewRowType.DataRow;
							}
							field.PrepareCell(inCell, originalColIndex, gridRow, newRowType, gridRow.RowState);
						}
					}
				}
			}
		}

		private void PrepareControlHierarchyEnd()
		{
			if (HasControls())
			{
				if (!DesignMode)
				{
					Table table = getMasterTable();
					bool callback = Page.IsCallback;
					bool grouping = IsGroupingMode;
					_totalRowsCount = 0;
					_rowsCount = 0;
					_fixedRowsCount = 0;
					for (int i = 0; i < table.Rows.Count; i++)
					{
						C1GridViewRow gridRow = (C1GridViewRow)table.Rows[i];
						if (!gridRow.Visible)
							continue;
						_totalRowsCount++;
						if (IsSpliting)
						{
							if (grouping && gridRow.Tag != 1 && gridRow.Fixed && gridRow.RowType == C1GridViewRowType.DataRow)
							{
								int rowCount = SetGroupedRowsFixed(table, i);
								if (rowCount != 0)
								{
									i = i - rowCount - 1;
									continue;
								}
							}
						}
						_rowsCount++;
						if (IsSpliting && gridRow.Fixed)
						{
							if (i != _fixedRowsCount)
							{
								table.Rows.RemoveAt(i);
								table.Rows.AddAt(_fixedRowsCount, gridRow);
							}
							_fixedRowsCount++;
						}
					}

					if (_scrollCachedEnd >= _totalRowsCount - _fixedRowsCount)
						_scrollCachedEnd = _totalRowsCount - 1 - _fixedRowsCount;

					if (IsSpliting)
					{
						if (!Page.IsPostBack || (Page.IsPostBack && !(Page.IsCallback) ||
							(Page.IsCallback && !ActionAllowsPartial)))
						{
							C1SplitTable splitTable = new C1SplitTable(this);
							Controls.Add(splitTable);
							table.Style.Add("table-layout", "fixed");
							table.Style.Add(HtmlTextWriterStyle.Display, "none");
							return;
						}
					}

					C1Table t = (C1Table)getMasterTable();
					XhtmlTable.RemoveTemporaryCellsFromHeader(t);
					ProcessMerging(t);
				}
				else
				{
					if (DesignMode && HasControls())
					{
						C1Table t = (C1Table)getMasterTable();
						XhtmlTable.RemoveTemporaryCellsFromHeader(t);
					}
				}
			}
		}

		private int SetGroupedRowsFixed(Table t, int index)
		{
			int iFixedRows = 0;
			((C1GridViewRow)t.Rows[index]).Tag = 1; //Set flag, that row checked.

			if (index > 0)
				for (int i = index - 1; i >= 0; i--)
				{
					C1GridViewRow gridRow = (C1GridViewRow)t.Rows[i];
					if (gridRow.Fixed || gridRow.RowType == C1GridViewRowType.Header ||
						(gridRow.RowType == C1GridViewRowType.Pager && gridRow.RowIndex == -2))
						break;
					gridRow.Fixed = true;
					gridRow.Tag = 1;
					iFixedRows++;
					if (gridRow._nodeLevel == 1)
						break; //When reach 1st level groups - exit.
				}
			return iFixedRows;
		}

        /// <summary>
        /// Overrides <see cref="System.Web.UI.Control.Render"/> method.
		/// </summary>
		/// <param name="writer">An <see cref="System.Web.UI.HtmlTextWriter"></see> that represents the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			Trace.WriteLine(ClientID + ":Render", ClientID);

			C1.Web.UI.Controls.Licensing.LicCheck.RenderLicenseWebComment(writer, IsDesignMode);

			if (DesignMode)
				ThemeHelper.RenderDesignTimeVisualStyle(writer);

			PrepareControlHierarchy(writer);
			PrepareControlHierarchyEnd();

			base.Render(writer);

			if (!DesignMode && (Page != null && !Page.IsCallback))
			{
			  _jsonHelper.RenderJsonDataField(writer);
				CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}
		#endregion

		#region overridden methods
		internal void CreateColumnSet()
		{
			if (_autoGeneratedColumns != null)
				for (int i = 0; i < _autoGeneratedColumns.Count; i++)
                    _autoGeneratedColumns[i].ColumnState = ColumnState.Autogenerated;

			// create column collection in the order: row header, buttonColumn, other columns

			C1BaseFieldCollection cols = new C1BaseFieldCollection(this);
			// row header
			if ((_rowHeader != null) && _rowHeader.Visible)
			{
				cols.Add(_rowHeader);
			}

			// auto-generated row command buttons
			if (AutoGenerateDeleteButton || AutoGenerateEditButton || AutoGenerateSelectButton || AutoGenerateFilterButton)
			{
				CalviNixField bfc = new CalviNixField();

				bfc.ColumnState = ColumnState.Autogenerated;
				if (AutoGenerateDeleteButton) bfc.ShowDeleteButton = true;
				if (AutoGenerateEditButton) bfc.ShowEditButton = true;
				if (AutoGenerateFilterButton) bfc.ShowFilterButton = true;
				if (AutoGenerateSelectButton) bfc.ShowSelectButton = true;
                // add autogenerated field
				cols.Add(bfc);
			}

			// user defined columns
			if (_userColumns != null)
			{
				for (int i = 0; i < _userColumns.Count; i++)
				   cols.Add(_userColumns[i]);
			}


			// auto-generated columns
			if (_autoGeneratedColumns != null)
			{
				for (int i = 0; i < _autoGeneratedColumns.Count; i++)
					cols.Add(_autoGeneratedColumns[i]);
			}

			// build hierarchy for columns in collection
			_leaves = new List<C1BaseField>();
			_headerTable = new BandProcessor().GenerateTable(cols, _leaves, true);

			// reown RowHeader if it defined in the collection
			if (_rowHeaderColumnCollection != null)
				_rowHeaderColumnCollection.Reown();

			if (_userColumns != null)
				_userColumns.Reown();

			if (_autoGeneratedColumns != null)
				_autoGeneratedColumns.Reown();
		}

		internal string GetUrl(string name)
		{
			return Page.ClientScript.GetWebResourceUrl(typeof(C1GridView), GetClientResourceName(name));
		}

		internal Table getMasterTable()
		{
			if (Controls.Count > 0)
			{
				if (IsGroupByMode || (_c1dataSource.PagedDataSource.IsPagingEnabled && FixedColIndex >= 0))
				{
					Table table = (Table)Controls[0];
					if (IsGroupByMode)
					{
						if (_c1dataSource.PagedDataSource.IsPagingEnabled && FixedColIndex >= 0 && PagerSettings.IsPagerOnTop)
							return table.Rows[2].Cells[0].Controls[0] as Table;
						else
							return table.Rows[1].Cells[0].Controls[0] as Table;
					}
					else
					{
						if (PagerSettings.IsPagerOnTop)
							return table.Rows[1].Cells[0].Controls[0] as Table;
						else
							return table.Rows[0].Cells[0].Controls[0] as Table;
					}
				}
				return (Table)Controls[0];
			}
			return null;
		}

		internal bool HasFixedRows()
		{
			Table t = getMasterTable();

			if (t != null)
			{
				foreach (C1GridViewRow r in t.Rows) { if (r.Fixed) { return true; } }	

			}

			return false;
		}

		#endregion

		#region public
		internal virtual void OnPagerChanged()
		{
			Trace.WriteLine(ClientID + ":OnPagerChanged", ClientID);
		}
		#endregion

		#region private
		private void OnColumnsChanged(object sender, EventArgs e)
		{
			Trace.WriteLine(ClientID + ":OnColumnsChanged", ClientID);
			if (Initialized)
			{
				RequiresDataBinding = true;
			}
		}

		private void ApplyGroupHeaderStyle(TableItemStyle headerStyle)
		{
			int groupdByCount = GroupedColumns.Count;
			if (groupdByCount > 0)
			{
				TableCell gbox = GetGroupBox();
				if (gbox != null)
				{
					Table t = (Table)gbox.Controls[0];
					for (int i = 0; i < groupdByCount; i++)
					{
						TableItemStyle groupHeaderlightsellaRex = new TableItemStyle();
						groupHeaderlightsellaRex.CopyFrom(headerStyle);
						groupHeaderlightsellaRex.MergeWith(
							GroupedColumns[i].GetCompoundStyle(C1BaseField.CompoundStyle.Header));
						groupHeaderlightsellaRex.CssClass = "C1Heading C1GroupedHeader " +
							groupHeaderlightsellaRex.CssClass;

						t.Rows[i].Cells[i].MergeStyle(groupHeaderlightsellaRex);
					}
				}
			}
		}

		private string BuildRowFilter()
		{
			string filter = string.Empty;
			if (!IsDesignMode)
			{
				StringBuilder filterBuilder = new StringBuilder();
				foreach (C1BaseField f in Columns.Traverse())
				{
					C1BoundField field = f as C1BoundField;
					if (field != null)
					{
						string fieldFilter = field.GetFilterValue();
						if (fieldFilter.Length > 0)
						{
							filterBuilder.AppendFormat("({0}) AND ", fieldFilter);
						}
					}
				}
				if (filterBuilder.Length > 0)
				{
					filter = filterBuilder.ToString().Substring(0, filterBuilder.Length - 5);
				}
			}
			return filter;
		}

		private string BuildSortCondition()
		{
			StringBuilder groupSort = new StringBuilder(); // sort-conditions from GroupedColumns
			StringBuilder simpleSort = new StringBuilder(); // sort-conditions from other columns

			foreach (C1BaseField f in Columns.Traverse())
			{
				// check c1Field sorting condition first
				C1Field field = f as C1Field;
				if ((field != null) && (field.SortDirection != C1SortDirection.None))
				{
					string sortExpression = field.SortExpression;

					// c1Field SortExpression is not specified
					// then check c1BoundField.DataField
					if (sortExpression.Length == 0)
					{
						C1BoundField boundField = field as C1BoundField;
						if (boundField != null)
						{
							sortExpression = boundField.DataField;
						}
					}

					if (sortExpression.Length > 0)
					{
						StringBuilder builder = field.Grouped ? groupSort : simpleSort;

						builder.Append(sortExpression);
						if (field.SortDirection == C1SortDirection.Descending)
							builder.Append(" Desc");
						builder.Append(",");
					}
				}
			}

			// check auto-gen cols sorting
			if (!string.IsNullOrEmpty(_autoGenColsSortExpression))
			{
				simpleSort.Append(_autoGenColsSortExpression);
				if (_autoGenColsSortDirection == C1SortDirection.Descending)
					simpleSort.Append(" Desc");
				simpleSort.Append(",");

			}

            string sortCond = groupSort.ToString() + simpleSort.ToString();
			return (sortCond.Length > 0) ? sortCond.Remove(sortCond.Length - 1, 1) : string.Empty;
		}

		private void CacheModes()
		{
			_groupingMode = CheckGroupingMode();

			_splitMode = HasFixedRows() || FixedColIndex >= 0;

			_scrolling = !_splitMode && ScrollSettings.ScrollMode != C1GridViewScrollMode.None;
		}

		private bool CheckGroupingMode()
		{
			if (IsGroupByMode && GroupedColumns.Count > 0)
				return true;

			if( _leaves != null )
			for (int i = 0; i < _leaves.Count; i++)
			{
				C1Field field = _leaves[i] as C1Field;
				if (field != null &&
					field.ColumnState == ColumnState.Autogenerated)
				{
					GroupInfo gi = field._groupInfo;
					if (gi != null &&
						gi.Position != GroupPosition.None &&
						gi.OutlineMode != OutlineMode.None)
						return true;
                
				}
			}
			return false;
		}

		private void CreateHeader(Table table)
		{
			bool accessibleHeader = UseAccessibleHeader;
			int rowSize = _headerTable.GetLength(0);
			int colSize = _headerTable.GetLength(1);
			int index = -7;
			int offset = table.Rows.Count;
			_headerRows = new C1GridViewRow[rowSize];
            int linearHeaderIndex = -1;
			for (int r = 0; r < rowSize; r++)
			{
				C1GridViewRow row = CreateRow(index--, -1, C1GridViewRowType.Header, C1GridViewRowState.Normal);
				row.TableSection = TableRowSection.TableHeader;
				row.setOwner(this);
				C1GridViewRowEventArgs rowArgs = new C1GridViewRowEventArgs(row);
				for (int c = 0; c < colSize; c++)
				{
					BandProcessor.RowColSpan cell = _headerTable[r, c];
					if (cell.Column != null)
					{
						cell.Column.LinearIndex = ++linearHeaderIndex;
						cell.Column.ColTagIdx = C1Band.Helper.GetVisibleIndex(_leaves, cell.Column);
						C1TableCell headerCell = new C1TableHeaderCell(cell.Column);
						if (accessibleHeader)
						{
							headerCell.Scope = TableHeaderScope.Column;
							((C1TableHeaderCell)headerCell).AbbreviatedText = cell.Column.AccessibleHeaderText;
						}
						cell.Column.InitializeCell(headerCell, 
							c, 
							C1GridViewRowType.Header, C1GridViewRowState.Normal);
						if (cell.ColSpan > 1)
							headerCell.ColumnSpan = cell.ColSpan;
						if (cell.RowSpan > 1)
							headerCell.RowSpan = cell.RowSpan;
						row.Cells.Add(headerCell);
					}
					else
					{
						// root's empty cell
						row.Cells.Add(new TemporaryCell());
					}
				}
				if (ScrollSettings.ScrollMode != C1GridViewScrollMode.None)
				{
					row.Fixed = true;
				}
				OnRowCreated(rowArgs);
				table.Rows.Add(row);
				row.DataBind();
				_headerRows[r] = row;
			}
		}
		#endregion
	}
}
