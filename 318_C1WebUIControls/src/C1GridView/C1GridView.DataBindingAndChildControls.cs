using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Specialized;
using System.IO;

namespace C1.Web.UI.Controls.C1GridView
{
	#region C1GridView

	public partial class C1GridView
    : C1.Web.UI.Controls.C1ThemeableCompositeDataBoundControl,
    IPostBackDataHandler,
    IPostBackEventHandler,
    ICallbackEventHandler,
	IPostBackContainer,
	IOwnerable,
	ICallbackContainer,
	C1.Web.UI.Controls.IJsonRestore
	{
		#region ** internal properties

		/// <summary>
		/// Gets the position of a virtual spliter (in not fixed release, it is not 
		/// connected to data scroll) (internally Position of last fixed column) 
		/// </summary>
		internal int VSplitPos
		{
			// Returns the index in _leaves of the last visible fixed leaf, or -1 when nothing is
			// fixed, in grouping mode, or before _leaves is built.
			get
			{
				int res = -1;
				C1BaseField vsplitCol = null;
				bool vsplitCol_savedFixed = false;

				if (!IsGroupingMode && _leaves != null)
				{
					// handle virtual scroll
					bool done = false;

					// A visible fixed band that is not a leaf marks its last visible leaf as fixed
					// for the duration of this getter, so the scan below can stop on it. Only the
					// rightmost such band is handled, because both loops break on the first hit.
					foreach (C1BaseField col in this.Columns.TraverseReverse())
					{
						C1Band band = col as C1Band;
						if (band != null && band.Fixed && !band.IsLeaf && band.ParentVisibility)
						{
							foreach (C1BaseField b_col in band.Columns.TraverseReverse())
							{
								if (b_col.IsLeaf && b_col.ParentVisibility)
								{
									// The leaf's own Fixed value is kept here and put back at the
									// end, so reading this property leaves the columns as it found
									// them.
									vsplitCol_savedFixed = b_col.Fixed;
									vsplitCol = b_col;
									b_col.SetFixed(true);
									done = true;
								}
								if (done) break;
							}
						}
						if (done) break;
					}

					// set fixed for all fixed columns + find split position
					for (int fl = _leaves.Count - 1; fl >= 0 && res == -1; fl--)
					{
						if (_leaves[fl].ParentVisibility && _leaves[fl].Fixed)
						{
							res = fl;
						}
					}
				}

				// get pos of split in the Columns
				if (res != -1 && _leaves[res].Owner != Columns)
				{
					IOwnerable owner = _leaves[res].Owner;
					object lastOwner = null;

					// Walks up the owner chain until the next owner is Columns itself. lastOwner
					// then holds the child collection of that top-level band. If the leaf's owner
					// is already directly under Columns, lastOwner stays null and res is kept.
					while (owner.Owner != Columns)
					{
						lastOwner = owner;
						owner = owner.Owner;
					}

					if (lastOwner != null)
					{
						var fcol = (C1BaseFieldCollection)lastOwner;
						C1BaseField last = null;
						
						foreach (C1BaseField c in fcol.TraverseReverse())
						{
							if (c.ParentVisibility && c.IsLeaf)
							{
								last = c;
								break;
							}
						}

						if (last != null)
							res = _leaves.IndexOf(last);
					}
				}

				// Restores the Fixed flag that was changed above. Every path reaches this line,
				// because the getter has no early return.
				if (vsplitCol != null)
					vsplitCol.SetFixed(vsplitCol_savedFixed);
				return res;
			}
		}

		#endregion

		#region Generated stuff

		private IOrderedDictionary EditItemValues
		{
			get
			{
				// Built lazily and reused, sized to the column count at first use.
				if (_editItemValues == null)
				{
					_editItemValues = new OrderedDictionary(Columns.Count);
				}
				return _editItemValues;
			}
		}


		#endregion

		#region other Internal behavior


		private bool IsAllInvisible
		{
			get
			{
				// Returns true when _userColumns is empty.
				foreach (C1BaseField f in _userColumns)
				{
					if (f.ParentVisibility)
						return false;
				}
				return true;
			}
		}


		#endregion

		#region ** Methods

		/// <summary>
		/// Binds a data source to the invoked server control and all its child controls.
		/// </summary>
		public override void DataBind()
		{
			// A grid bound through DataSourceID keeps its group expand state. A grid bound to a
			// DataSource object collapses all groups.
			this.DataBind(IsBoundUsingDataSourceID);
		}

		/// <summary>
		/// Binds a data source to the invoked server control and all its child controls.
		/// </summary>
		/// <param name="keepGroups">keepExpandState "true" or "false"</param>
		public void DataBind(bool keepGroups)
		{
			System.Diagnostics.Trace.WriteLine(ClientID + ":DataBind", ClientID);

			// Clearing ExpandInfo before the rebind makes every group row render collapsed.
			if (!keepGroups && _userColumns != null)
			{
				// Collapsing all group rows
				foreach (C1BaseField field in _userColumns)
				{
					C1Field f = field as C1Field;
					if (f != null)
					{
						if (f._groupInfo != null)
							f._groupInfo.ExpandInfo.Clear();
					}
				}
			}
			base.DataBind();
		}

		/// <summary>
		/// Deletes the row at the specified index position in the data control.
		/// </summary>
		/// <param name="rowIndex">
		/// The zero-based index of the row to delete in data control.
		/// </param>
		public virtual void DeleteRow(int rowIndex)
		{
			// Goes through the same path as a posted "Delete" command. Rows[rowIndex] throws when
			// the index is outside the current Rows.
			this.HandleDelete(new C1GridViewCommandEventArgs(Rows[rowIndex], this,
							new CommandEventArgs("Delete", rowIndex.ToString())));
		}

		/// <summary>
		/// Loads data-bound control layout from a file.
		/// </summary>
		/// <param name="filename">
		/// path to a file to load the control layout from.
		/// </param>
		public void LoadLayout(string filename)
		{
			this.LoadLayout(filename, LayoutType.All);
		}

		/// <summary>
		/// Loads data-bound control layout from a stream.
		/// </summary>
		/// <param name="stream">
		/// stream to load the control layout from.
		/// </param>
		public void LoadLayout(Stream stream)
		{
			this.LoadLayout(stream, LayoutType.All);
		}

		/// <summary>
		/// Loads data-bound control layout from a file.
		/// </summary>
		/// <param name="filename">
		/// path to a file to load the control layout from.
		/// </param>
		/// <param name="layoutTypes">
		/// layout parts to deserialize
		/// </param>
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			var serializer = new C1GridViewSerializer(this);
			serializer.LoadLayout(filename, layoutTypes);
			// The column set is rebuilt after deserializing, so the leaves and bands reflect the
			// loaded layout.
			CreateColumnSet();
		}

		/// <summary>
		/// Loads data-bound control layout from a stream.
		/// </summary>
		/// <param name="stream">
		/// stream to load the control layout from.
		/// </param>
		/// <param name="layoutTypes">
		/// layout parts to deserialize
		/// </param>
		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			var serializer = new C1GridViewSerializer(this);
			serializer.LoadLayout(stream, layoutTypes);

			CreateColumnSet();
		}

		/// <summary> 
		/// Processes postback data for an ASP.NET server control.
		/// </summary>
		/// <param name="postDataKey">A key that identifies values in a collection.</param>
		/// <param name="values">The values collection associated with postDataKey.</param>
		/// <returns>
		/// true if ASP.NET raises the C1GridView.RaisePostDataChangedEvent; otherwise false.
		/// </returns>
		public virtual bool LoadPostData(string postDataKey, NameValueCollection values)
		{
			System.Diagnostics.Trace.WriteLine(ClientID + ":LoadPostData", ClientID);
			// On postback, _leaves may not exist yet. It is rebuilt from Columns so that later
			// postback handling can index leaf columns.
			if (_leaves == null)
			{
				_leaves = new List<C1BaseField>();
				var bandProcessor = new BandProcessor();
				bandProcessor.GenerateTable(Columns, _leaves, true);
			}

			// Always returns false, so RaisePostDataChangedEvent is never requested from here.
			bool requiresDataBind = false;

			return requiresDataBind;
		}

		/// <summary>
		/// Raises post back event of C1GridView.
		/// </summary>
		/// <param name="eventargs">A <see cref="System.String"/> that represents
		/// the event argument.</param>
		public virtual void RaisePostBackEvent(string eventargs)
		{
			System.Diagnostics.Trace.WriteLine(
				String.Format("{0}, RaisePostBackEvent args: {1}",
				ClientID, eventargs), ClientID);
			// Splits only at the first ':', so the argument part can still hold ':' separators, as
			// "ColMove:a:b" and row commands do.
			string[] cmdArg = eventargs.Split(new char[] { ':' }, 2);

			// columns move events
			if (cmdArg[0] == "ColMove")
			{
				string[] data = cmdArg[1].Split(':');
				HandleColMove(data);
				return;
			}

			if (cmdArg[0] == "GroupColMove")
			{
				string[] data = cmdArg[1].Split(':');
				HandleGroupColMove(data);
				return;
			}

			// postback
			CommandEventArgs commandEventArgs = new CommandEventArgs(cmdArg[0], cmdArg[1]);
			C1GridViewCommandEventArgs gridViewCommandArgs = null;
			switch (cmdArg[0])
			{
        case "Filter":
          {
            if (_filterRow != null)
            {
              gridViewCommandArgs =
                new C1GridViewCommandEventArgs(_filterRow, this, commandEventArgs);
            }
          }
          break;

				case "Page":
				case "Sort":
					gridViewCommandArgs =
								new C1GridViewCommandEventArgs((C1GridViewRow)null, this, commandEventArgs);
					break;

				default:
					// Test if the command is a row command by seeing if it maps to a row index
					string[] rowIndexes = cmdArg[1].Split(':');
					int rowIndex = -1;
					bool valid = false;
					// Try to get the row index from the command argument, and set valid
					// if conversion succeeds (this only happens if it is the row command)
					if ((rowIndexes.Length > 0) && (rowIndexes[0].Length > 0))
						valid = int.TryParse(rowIndexes[0], out rowIndex);
					// If it is a valid index, we can create a C1GridViewCommandEventArgs with
					// the C1GridView
					if (valid && rowIndex >= 0 && rowIndex < Rows.Count)
					{
						gridViewCommandArgs =
							new C1GridViewCommandEventArgs(Rows[rowIndex], this, commandEventArgs);
					}

					break;
			}
			// Else the command was a normal command, so create a
			// C1GridViewCommandEventArgs with null row
			if (gridViewCommandArgs == null)
			{
				gridViewCommandArgs =
					new C1GridViewCommandEventArgs((C1GridViewRow)null, this, commandEventArgs);
			}

			// Raised through the bubble path, so postbacks and the public DeleteRow/UpdateRow
			// share the same command handling.
			OnBubbleEvent(this, gridViewCommandArgs);
		}

		/// <summary>
		/// Signals the control to raise change events, in response to the posted data changing between postbacks.
		/// </summary>
		/// <seealso cref="IPostBackDataHandler">IPostBackDataHandler.RaisePostDataChangedEvent</seealso>
		public virtual void RaisePostDataChangedEvent()
		{
			System.Diagnostics.Trace.WriteLine(ClientID + ":RaisePostDataChangedEvent", ClientID);
			OnDataChanged(EventArgs.Empty);
		}

		#region ** Callback's implementation


    /// <summary>
    /// Resets GroupIndent value to empty
    /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupIndent()
		{
			_groupIndent = new Unit("");
		}
		#endregion

	  protected override void OnDataBinding(EventArgs e)
	  {
      base.OnDataBinding(e);
	  }

    /// <summary>
    /// Saves data-bound control layout to a file.
    /// </summary>
    public void SaveLayout(string filename)
    {
      var serializer = new C1GridViewSerializer(this);
      serializer.SaveLayout(filename);
    }

    /// <summary>
    /// Saves data-bound control layout to a stream.
    /// </summary>
    public void SaveLayout(Stream stream)
    {
      var serializer = new C1GridViewSerializer(this);
      serializer.SaveLayout(stream);
    }

    /// <summary>
    /// Updates a row in the data source with the supplied key and value.
    /// </summary>
    /// <param name="rowIndex">
    /// The zero-based index of the row to update for the data control.
    /// </param>
    public virtual void UpdateRow(int rowIndex)
    {
      this.HandleUpdate(new C1GridViewCommandEventArgs(Rows[rowIndex], this,
              new CommandEventArgs("Update", rowIndex.ToString())));
    }

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// For example, visual style class "grid" with CssClass "" gives "grid" after Trim.
			string cssClass = (GetVisualStyleCssClassName() + " " + CssClass).Trim();
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

			Unit _width = Unit.Empty;
			Unit _height = Unit.Empty;

			// Only Width and Height go to the base render. The rest of the control style is
			// stashed, cleared, and put back after the attributes are written, so it is not
			// emitted on the outer element.
			TableStyle _csCopy = new TableStyle();

			if (ControlStyleCreated)
			{
				_height = ControlStyle.Height;
				_width = ControlStyle.Width;
				_csCopy.CopyFrom(ControlStyle);
				ControlStyle.Reset();
			}

			ControlStyle.Height = _height;
			ControlStyle.Width = _width;
			base.AddAttributesToRender(writer);
			if (ControlStyleCreated)
			{
				ControlStyle.CopyFrom(_csCopy);
			}
		}

    protected override Style CreateControlStyle()
		{
			// Backed by ViewState, so style changes persist across postbacks. A value of -1 leaves
			// cell spacing and padding unset.
			TableStyle style = new TableStyle(ViewState);
      style.CellSpacing = -1;
      style.GridLines = GridLines.None;
      style.HorizontalAlign = HorizontalAlign.NotSet;
      style.CellPadding = -1;
			return style;
		}

		protected virtual C1GridViewRow CreateRow(int rowIndex, int dataSourceIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
		{
			return new C1GridViewRow(rowIndex, dataSourceIndex, rowType, rowState);
		}


		#region Creating child controls

		/// <summary>
		/// Creates the control hierarchy that will be used to render the C1GridView.
		/// </summary>
		/// <param name="_dataSource"></param>
		/// <param name="useDataSource"></param>
		/// <returns>the number of rows in the data source</returns>
		protected override int CreateChildControls(System.Collections.IEnumerable _dataSource, bool useDataSource)
		{
			System.Diagnostics.Trace.WriteLine("CreateChildControls", ClientID);

			// On the first request the visible window starts at the cached start. For example,
			// start 0 with VirtualScrollSize 20 gives rows 0..19.
			if (Page == null || (!Page.IsCallback && !Page.IsPostBack))
			{
				_scrollStartIdx = _scrollCachedStart;
				_scrollEndIdx = _scrollCachedEnd = _scrollCachedStart + this.VirtualScrollSize - 1;
			}

			if (_scrollStartIdx == -1)
			{
				// A cached window of 0..0 counts as no cache and is reset to the first
				// VirtualScrollSize rows.
				if (_scrollCachedStart == 0 && _scrollCachedEnd == 0)
				{
					_scrollStartIdx = 0;
					_scrollEndIdx = _scrollCachedEnd = this.VirtualScrollSize - 1;
				} 
				else
				{
					_scrollStartIdx = _scrollCachedStart;
					_scrollEndIdx = _scrollCachedEnd;
				}
			}
      

			IEnumerator enumerator = null;
			InitializeDataSource();

			

			// Recreation from view state without rebinding enumerates the given source directly,
			// paged when paging is enabled.
			if (useDataSource == false)
			{
				if (_dataSource != null)
				{
					_c1dataSource.InitializeFromDataSourceNMember(_dataSource, null);
					if (_c1dataSource.PagedDataSource != null && _c1dataSource.PagedDataSource.IsPagingEnabled)
					{
						enumerator = _c1dataSource.PagedDataSource.GetEnumerator();
					}
					else
					{
						enumerator = _c1dataSource.DataSource.GetEnumerator();
					}
				}
			}
			else
			{
				DataKeysArrayList.Clear();
				Rows.Clear();
				DataSourceView view = GetData();
				// Server-side paging is used only when the view can page and report the total.
				// VirtualCount then comes from the TotalRowCount filled by the select.
				if (view != null && !AllowCustomPaging && view.CanRetrieveTotalRowCount && AllowPaging && view.CanPage)
				{
					_c1dataSource.AllowServerPaging = true;
					_c1dataSource.VirtualCount = this.SelectArguments.TotalRowCount;
				}				

				if (_dataSource != null)
				{
					_c1dataSource.InitializeFromDataSourceNMember(_dataSource, this.DataMember);
				}

        _autoGeneratedColumns = new C1BaseFieldCollection(this);

				if (_c1dataSource.PagedDataSource != null && _c1dataSource.PagedDataSource.DataSource != null)
				{
					if (AllowPaging)
					{
						int count = _c1dataSource.PagedDataSource.CurrentPageIndex;
						// A stale page index beyond PageCount throws instead of clamping.
						if (count < 0 || count >= _c1dataSource.PagedDataSource.PageCount)
						{
							throw new Exception("Invalid CurrentPageIndex value. It must be >= 0 and < the PageCount.");
						}
						_pageCount = _c1dataSource.PageCount;
					}

          if (AutoGenerateColumns || ((DesignMode) && !AutoGenerateColumns
            && (_userColumns == null || _userColumns.Count == 0)))
          {
						_c1dataSource.CreateAutoGeneratedColumns(_autoGeneratedColumns);

            if (_autoGenColsSortExpression.Length > 0)
            {
              for (int i = 0; i < _autoGeneratedColumns.Count; i++)
              {
                C1BoundField col = (C1BoundField)_autoGeneratedColumns[i];
                if (col.DataField == this._autoGenColsSortExpression)
                {
                  col.SortDirection = _autoGenColsSortDirection;
                }
              }            
            }
          }
					enumerator = _c1dataSource.PagedDataSource.GetEnumerator();
				}
			}

			CreateColumnSet();
      
			//fix bug#12518 
			//This bug is appeared because of the _values are still available.
			if (useDataSource && !DesignMode)
			{
				// Clears cached field values only up to the first leaf whose ColumnState is not
				// None, because the loop condition stops there.
				for (int i = 0; i < _leaves.Count && _leaves[i].ColumnState == ColumnState.None; i++)
				{
					C1Field field = _leaves[i] as C1Field;
					if (field != null)
						field._values.Clear();
				}
			}

			Table mainTable = null;
			C1Table _c1Table = null;
		
			// Grouping, or paging with a fixed column, wraps the data table in an outer
			// C1GroupTable. The data rows then go into a nested C1Table inside its separator row.
			if (IsGroupByMode || this._c1dataSource.PagedDataSource.IsPagingEnabled && FixedColIndex >= 0)
			{
				mainTable = new C1GroupTable(this);
				C1GridViewRow _groupRow = null;
				TableCell cellPagers = null;
				this.Controls.Add(mainTable);
				if (IsGroupByMode)
				{
					_groupRow = new C1GridViewRow(0, -1, C1GridViewRowType.GroupArea, C1GridViewRowState.Normal);
					_groupRow.setOwner(this);
					cellPagers = new TableCell();
					mainTable.Rows.Add(_groupRow);
				}
				_groupRow = new C1GridViewRow(1, -1, C1GridViewRowType.Separator, C1GridViewRowState.Normal);
				_groupRow.setOwner(this);
				_c1Table = new C1Table(this);
				_c1Table.Style.Add("POSITION", "relative");
				_c1Table.Style.Add("LEFT", "0px");
				_c1Table.Style.Add("TOP", "0px");
				_c1Table.CellPadding = this.CellPadding;
				// A spacing of 0 is written as an explicit attribute, because TableStyle would not
				// render 0 on its own.
				if (this.CellSpacing == 0)
					_c1Table.Attributes.Add("cellSpacing", "0");
				else
					_c1Table.CellSpacing = this.CellSpacing;
				cellPagers = new TableCell();
				cellPagers.Style.Add(HtmlTextWriterStyle.Height, "100%");
				cellPagers.Controls.Add(_c1Table);
				_groupRow.Cells.Add(cellPagers);
				_groupRow.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");
				mainTable.Rows.Add(_groupRow);
			}
			else
			{
				mainTable = new C1Table(this);
				_c1Table = (C1Table)mainTable;
				this.Controls.Add(mainTable);
			}
			
			if (!string.IsNullOrEmpty(this.Caption))
			{
				mainTable.Caption = this.Caption;
				mainTable.CaptionAlign = this.CaptionAlign;
			}

			if (_c1dataSource.PagedDataSource.IsPagingEnabled && this.PagerSettings.Visible && this.PagerSettings.IsPagerOnTop)
			{
				// With a fixed column, the top pager goes into its own table row in the outer
				// table, after the group area row when that row exists.
				if (FixedColIndex >= 0)
				{
					mainTable = (Table)this.Controls[0];

					TableRow _pagerRow = new TableRow();
					_pagerRow.Cells.Add(new TableCell());
					Table _pagerTable = new C1PagerTable(this);
					_pagerRow.Cells[0].Controls.Add(_pagerTable);
					this._topPagerRow = CreateRow(_pagerTable, -2, -1, C1GridViewRowType.Pager, C1GridViewRowState.Normal, useDataSource,
					  null, this._leaves, _c1dataSource.PagedDataSource);
					_topPagerRow.MergeStyle(this.PagerStyle);
					_pagerTable.ID = "toppgr";
					if (IsGroupByMode)
						mainTable.Rows.AddAt(1, _pagerRow);
					else
						mainTable.Rows.AddAt(0, _pagerRow);
				}
				else
				{
					this._topPagerRow = CreateRow(_c1Table, -2, -1, C1GridViewRowType.Pager, C1GridViewRowState.Normal, useDataSource,
							  null, this._leaves, _c1dataSource.PagedDataSource);
				}
			}

			if (this.ShowHeader)
			{
				this.CreateHeader(_c1Table);
			}

			if (this.ShowFilter)
			{
				this._filterRow = CreateRow(_c1Table, -6, -1, C1GridViewRowType.Filter, C1GridViewRowState.Normal, false,
					null, this._leaves, null);

        // The pop-up calendar is created only when some bound leaf maps to a DateTime or TimeSpan
        // column in _columnTypes.
        bool containsDateOrTimeFilter = false;

        // create calendar
        foreach (var field in _leaves)
        {
          if (field is C1BoundField)
          {
            var c1BoundField = field as C1BoundField;
            if (!c1BoundField.DataField.Equals(String.Empty))
            {
              Type dataColumnType = null;
              if (_columnTypes.TryGetValue(c1BoundField.DataField, out dataColumnType) && dataColumnType != null)
              {
                if (dataColumnType.Equals(typeof(DateTime)) || dataColumnType.Equals(typeof(TimeSpan)))
                {
                  containsDateOrTimeFilter = true;
                }
              }
            }
          }
        }

        if (containsDateOrTimeFilter)
        {
          _calendar = new C1.Web.UI.Controls.C1Calendar.C1Calendar();
          _calendar.PopupMode = true;
          _calendar.ID = CONST_ID_CALENDAR;
          _calendar.Width = 230;
          _calendar.Height = 180;

          _calendar.UseEmbeddedVisualStyles = UseEmbeddedVisualStyles;
          _calendar.VisualStyle = VisualStyle;
          _calendar.VisualStylePath = VisualStylePath;

          if (DesignMode)
            _calendar.Visible = false;

          Controls.Add(_calendar);
        }
			}

			int _count = 0;
			this._dataKeysArray = null;

			if (enumerator != null)
			{
				// Data keys are collected only when key names exist, outside design mode. Null
				// items add no key, so DataKeys can be shorter than Rows.
				bool createDataKeyArr = (DataKeyNamesInternal.Length > 0 && !DesignMode);
				while (enumerator.MoveNext())
				{
					object obj = enumerator.Current;
					
					if (createDataKeyArr)
					{
						// bug #0009954 also properties can be used as DataKyeName
						if (obj != null)
						{
							OrderedDictionary data = new OrderedDictionary(DataKeyNamesInternal.Length);
							foreach (string currentKey in DataKeyNamesInternal)
							{
								object propertyValue = DataBinder.GetPropertyValue(obj, currentKey);
								data.Add(currentKey, propertyValue);
							}
							DataKeysArrayList.Add(new DataKey(data, DataKeyNamesInternal));

						}
					}

					C1GridViewRowState _rs = C1GridViewRowState.Normal;
					// Edit and Selected match the row's position in the current enumeration, not
					// its index in the whole source. Odd positions are also marked Alternate.
					if (_count == EditIndex)
						_rs |= C1GridViewRowState.Edit;
					if (_count == SelectedIndex)
						_rs |= C1GridViewRowState.Selected;

					if (_count % 2 != 0)
						_rs |= C1GridViewRowState.Alternate;

					C1GridViewRow _row = CreateRow(_c1Table, _count, _count, C1GridViewRowType.DataRow, _rs, useDataSource,
						obj, this._leaves, null);

					Rows.Add(_row);

					// In a callback without a rebind, the edit row is kept out of view state so
					// that it is not recreated after the callback is applied.
					if (useDataSource == false && this.Page.IsCallback && ((_rs & C1GridViewRowState.Edit) != 0))
					{
						//Table remove EnableViewState
						//to prevent of recreation row after applying callback
						TableRow tablerow = _c1Table.Rows[_c1Table.Rows.Count - 1];
						tablerow.EnableViewState = false;
					}
					_count += 1;
				}
			}

			// add an empty data row when there is no data
			_isContainsNoData = (_dataSource == null || _count == 0);
			if (_isContainsNoData)
			{
				CreateRow(_c1Table, -1, -1, C1GridViewRowType.EmptyDataRow, C1GridViewRowState.Normal, useDataSource,
					null, this._leaves, null);
			}

			if (this.ShowFooter)
			{
				this._footerRow = CreateRow(_c1Table, -1, -1, C1GridViewRowType.Footer, C1GridViewRowState.Normal, false,
					null, this._leaves, null);
				_footerRow.ID = "footer";
			}

			if (_c1dataSource.PagedDataSource.IsPagingEnabled && this.PagerSettings.Visible && this.PagerSettings.IsPagerOnBottom)
			{
				if (FixedColIndex >= 0)
				{
					mainTable = (Table)this.Controls[0];

					TableRow _pagerRow = new TableRow();
					_pagerRow.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");
					_pagerRow.Cells.Add(new TableCell());
					Table _pagerTable = new C1PagerTable(this);
					_pagerRow.Cells[0].Controls.Add(_pagerTable);
					_pagerTable.ID = "btmpgr";
					C1GridViewRow _pagerRowC2 = CreateRow(_pagerTable, -3, -1, C1GridViewRowType.Pager, C1GridViewRowState.Normal, useDataSource,
						null, this._leaves, _c1dataSource.PagedDataSource);
					_pagerRowC2.MergeStyle(this.PagerStyle);
					mainTable.Rows.Add(_pagerRow);
				}
				else
				{
					this._bottomPagerRow = CreateRow(_c1Table, -3, -1, C1GridViewRowType.Pager, C1GridViewRowState.Normal, useDataSource,
								null, this._leaves, _c1dataSource.PagedDataSource);
				}
			}

			CreateGroupArea();
      // Returns -1 when nothing was bound. With standard paging it returns the total source count,
      // and otherwise the number of rows created.
      return (useDataSource && enumerator != null) ?
        ((_c1dataSource.PagedDataSource != null && _c1dataSource.PagedDataSource.IsPagingEnabled) ?
        ((_c1dataSource.PagedDataSource.IsCustomPagingEnabled) ? _count : _c1dataSource.PagedDataSource.DataSourceCount)
        : _count) : -1;
		}

		#endregion

		internal Dictionary<string, Type> ColumnTypes
		{
			get
			{
				return _columnTypes;
			}
		}

		/// <summary>
		/// Returns string when there is no data source. Otherwise it uses the live column info,
		/// caches it in ViewState, and falls back to that cache when no data source column matches
		/// the field. It returns null when neither source has a type.
		/// </summary>
		internal Type GetColumnType(int columnIndex)
		{
			// NULL values case
			if (_c1dataSource == null)
			{
				return typeof(string);
			}

			var columnsInfo = _c1dataSource.ColumnsInfo;
			foreach (Data.ColumnInfo info in columnsInfo)
			{
				C1BaseField f = _leaves[columnIndex];
				if (f is C1BoundField && (f as C1BoundField).DataField.Equals(info.ColumnName))
				{
					ViewState["ColumnType" + columnIndex] = info.ColumnType;
					return info.ColumnType;
				}
			}

			// NULL values case
			if (ViewState["ColumnType" + columnIndex] != null)
			{
				return (Type)ViewState["ColumnType" + columnIndex];
			}

			return null;
		}

		#region datasource functions
		/// <summary>
		/// Create instance of the DataSourceSelectArguments
		/// </summary>
		/// <returns>Instnace of DataSourceSelectArguments.</returns>
		protected override DataSourceSelectArguments CreateDataSourceSelectArguments()
		{
			DataSourceSelectArguments args = new DataSourceSelectArguments();
			DataSourceView view = GetData();

			if (!DesignMode)
			{
				// sorting
				if (AllowAutoSort && IsBoundUsingDataSourceID && view.CanSort)
				{
					args.SortExpression = BuildSortCondition();
				}
			}

			// paging
			bool allowPaging = this.AllowPaging && view.CanPage;
			if (allowPaging)
			{
				// For example, PageSize 10 and PageIndex 2 give StartRowIndex 20 with MaximumRows
				// 10.
				args.StartRowIndex = this.PageSize * this.PageIndex;
				args.MaximumRows = this.PageSize;
				if (view.CanRetrieveTotalRowCount)
					args.RetrieveTotalRowCount = true;
			}
		

			return args;
		}
		#endregion
		
		/// <summary>
		/// Gets information about the client script components that should be created as part of 
		/// an ASP.NET server control that renders a client script component.
		/// </summary>
		/// <returns></returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> _list = base.GetScriptDescriptors();
			ScriptControlDescriptor _s = new ScriptControlDescriptor("C1.Web.UI.Controls.C1GridView.C1GridView", ClientID);
			_list.Add(_s);
			return _list;
		}

		/// <summary>
		/// Returns a collection of custom client script libraries that the
		/// C1GridView control requires.
		/// </summary>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> _list = base.GetScriptReferences();
			ScriptReference _sr = new ScriptReference("C1.Web.UI.Controls.C1GridView.Resources.C1GridViewClient.js", "C1.Web.UI.Controls.3");
			_sr.NotifyScriptLoaded = true;
			_list.Add(_sr);
			return _list;
		}


		#region Dynamic columns (jqGrid emulation)

		#region Private Methods

		/// <summary>
		/// Initializes a GridViewRow based on its data item.
		/// </summary>
		/// <param name="row">The GridViewRow to initialize.</param>
		/// <param name="columns">A array of DataControlField that describe the controls</param>
		protected virtual void InitializeRow(C1GridViewRow row, List<C1BaseField> columns)
		{
			bool addAccessibleHeader = false;
			// Matching against RowHeaderColumn ignores case. Cells of a matching bound field
			// render as row header cells.
			string rowHeaderColumn = RowHeaderColumn.ToLower();

			if (row.RowType == C1GridViewRowType.Header)
			{
				addAccessibleHeader = UseAccessibleHeader;
				// Header rows are fixed whenever scrolling is enabled, so they stay visible.
				if (ScrollSettings.ScrollMode != C1GridViewScrollMode.None)
				{	
					row.Fixed = true;
				}
			}

			TableCellCollection cells = row.Cells;
			for (int i = 0; i < columns.Count; i++)
			{
				C1TableCell c;
				if (row.RowType == C1GridViewRowType.Header)
				{
					c = new C1TableHeaderCell(columns[i]);
					if (addAccessibleHeader)
					{
						c.Scope = TableHeaderScope.Column;
						((C1TableHeaderCell) c).AbbreviatedText = columns[i].AccessibleHeaderText;
					}
				}
				else
				{
					C1BoundField boundField = columns[i] as C1BoundField;
					if (boundField != null
						&& rowHeaderColumn.Length != 0
						&& boundField.DataField.ToLower() == rowHeaderColumn)
					{
						c = new C1TableHeaderCell(columns[i]);
						c.Scope = TableHeaderScope.Row;
					}
					else
					{
						c = new C1TableCell(columns[i]);
					}
				}

				columns[i].InitializeCell(c, i, row.RowType, row.RowState);
				cells.Add(c);
			}
		}
		#endregion


		#region Pager utils

		private Control GetPagerControl(string commandArgument, string text, string imageUrl, bool useCallback)
		{
			IButtonControl buttonControl;
			if (!string.IsNullOrEmpty(imageUrl))
			{
        // Text is HTML-decoded for the alternate text or tooltip, because pager texts may hold
        // entities such as "&lt;".
        buttonControl = 
          new C1.Web.UI.Controls.C1GridView.Controls.C1ImageButton(this, this, useCallback) 
              {
                ImageUrl = imageUrl, 
                AlternateText = HttpUtility.HtmlDecode(text)
            };
			}
			else
			{
				buttonControl = 
          new C1.Web.UI.Controls.C1GridView.Controls.C1LinkButton(this, this, useCallback) 
                {
                  Text = text, 
                  ToolTip = HttpUtility.HtmlDecode(text)
              };
			}
			buttonControl.CausesValidation = false;
			buttonControl.CommandArgument = commandArgument;
			buttonControl.CommandName = "Page";
			return buttonControl as Control;
		}

		private TableRow CreateNextPrevPagerRow(PagedDataSource dataSource, bool addFirstLast)
		{
			TableRow row = new TableRow();

			if (addFirstLast && !dataSource.IsFirstPage)
			{
				TableCell cell = new TableCell();
				cell.Controls.Add(GetPagerControl("First", this.PagerSettings.FirstPageText, this.PagerSettings.FirstPageImageUrl, this.CallbackPaging));
				row.Cells.Add(cell);
			}

			if (!dataSource.IsFirstPage)
			{
				TableCell cell = new TableCell();
				cell.Controls.Add(GetPagerControl("Prev", this.PagerSettings.PreviousPageText, this.PagerSettings.PreviousPageImageUrl, this.CallbackPaging));
				row.Cells.Add(cell);
			}

			// In design mode, Next and Last are always shown so the pager can be previewed.
			if (!dataSource.IsLastPage || DesignMode)
			{
				TableCell cell = new TableCell();
				cell.Controls.Add(GetPagerControl("Next", this.PagerSettings.NextPageText, this.PagerSettings.NextPageImageUrl, this.CallbackPaging));
				row.Cells.Add(cell);
			}

			if (addFirstLast)
			{
				if (!dataSource.IsLastPage || DesignMode)
				{
					TableCell cell = new TableCell();
					cell.Controls.Add(GetPagerControl("Last", this.PagerSettings.LastPageText, this.PagerSettings.LastPageImageUrl, this.CallbackPaging));
					row.Cells.Add(cell);
				}
			}

			return row;
		}


		#endregion Pager utils

		#endregion

		#endregion

	}
	#endregion
}
