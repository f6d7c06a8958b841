using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using System.Data;
using System.Globalization;
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.ComponentModel.DataAnnotations;
using GroupDescription = C1.Win.BrateTra.GroupDescription;

/// <summary>
/// Class that supports the DataSource property of the grid.
/// </summary>
internal class FlexGridBinder
{
	/// <summary>
	/// Grid for which this binder was created.
	/// </summary>
	internal BrateTraBase Grid;

	/// <summary>
	/// Contains DataSource property of the grid.
	/// </summary>
	internal object DataSource;

	/// <summary>
	/// This object stores information about various aspects of bindings, including:
	/// - data source object(s)
	/// - policies governing whether or not bound item can be edited, deleted or added
	/// - container object for the bound items
	/// </summary>
	internal System.Windows.Forms.CurrencyManager ListManager;

	/// <summary>
	/// DataMember part of DataSource property of the grid.
	/// </summary>
	internal System.Windows.Forms.BindingMemberInfo BindingMember;

	/// <summary>
	/// List, retrieved from CurrencyManager, of objects that the grid is bound to.
	/// </summary>
	internal IBindingList DataList;
	internal PropertyDescriptorCollection ItemProperties;
	internal DataSourceLink BoundSource;
	internal bool PendingEdit;
	internal bool ListNotifies;
	bool _setDataSourceInProgress;

	internal int ItemCount = -1;

	#region Properties
	/// <summary>
	/// Returns object that grids DataSource is bound to.
	/// </summary>
	/// <returns>Object that grids DataSource is bound to.</returns>
	internal object GetDataSource()
	{
		return DataSource;
	}
	#endregion
	#region Setting DataSource and DataMember
	/// <summary>
	/// Sets grids DataSource property to the provided value.
	/// </summary>
	/// <param name="grid">Grid which property is set</param>
	/// <param name="value">New value for DataSource</param>
	internal void Bind(BrateTraBase grid, object value)
	{
		this.Grid = grid;
		if (value == null)
			BindingMember = new BindingMemberInfo(string.Empty);
		ApplyBinding(value, BindingMember, false);
	}
	/// <summary>
	/// Returns DataMember part of grids DataSource property.
	/// </summary>
	/// <returns>DataMember part of the DataSource property.</returns>
	internal BindingMemberInfo GetBindingMember()
	{
		return BindingMember;
	}
	/// <summary>
	/// Sets DataMember part of grids DataSource property to specified value.
	/// </summary>
	/// <param name="grid">Grid which property is being set.</param>
	/// <param name="newDataMember">New value for DataMember part of DataSource property</param>
	internal void BindMember(BrateTraBase grid, string newDataMember)
	{
		Grid = grid;
		BindingMemberInfo originalDataMember = BindingMember;
		try
		{
			ApplyBinding(this.DataSource, new BindingMemberInfo(newDataMember), false);
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(-1, -1, ex, true);
			BindingMember = originalDataMember;
		}
	}
	internal void BindSourceMember(BrateTraBase grid, object newDataSource, string newDataMember)
	{
		Grid = grid;
		object originalDataSource = DataSource;
		BindingMemberInfo originalDataMember = BindingMember;
		try
		{
			ApplyBinding(newDataSource, new BindingMemberInfo(newDataMember), false);
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(-1, -1, ex, true);
			DataSource = originalDataSource;
			BindingMember = originalDataMember;
		}
	}
	/// <summary>
	/// Binds the grid again to the current DataSource.
	/// </summary>
	/// <param name="grid">Grid which DataSource property is being set.</param>
	/// <param name="forceBinding">True if binding should be forced for DataSource, False otherwise</param>
	internal void Rebind(BrateTraBase grid, bool forceBinding)
	{
		Grid = grid;
		ApplyBinding(DataSource, BindingMember, forceBinding);
	}
	/// <summary>
	/// Resets binding. This method is typically called by Dispose method,
	/// to release references it maintains to avoid memory leaks.
	/// </summary>
	internal void Unbind()
	{
		if (DataSource is IComponent)
			((IComponent)DataSource).Disposed -= new EventHandler(HandleDataSourceDisposed);
		if (DataList != null && DataList.SupportsChangeNotification)
			DataList.ListChanged -= new ListChangedEventHandler(BindingList_ListChanged);
		if (ListManager != null)
		{
			ListManager.PositionChanged -= new EventHandler(HandleBoundPositionChanged);
			ListManager.ItemChanged -= new ItemChangedEventHandler(HandleCMItemChanged);
		}
		DataSource = null;
		DataList = null;
		ListManager = null;
	}
	protected void ApplyBinding(object _newDataSource, BindingMemberInfo _newDataMember, bool forceBinding)
	{
		// Both change flags are computed before the fields are overwritten, because they decide
		// further down whether columns are rebuilt.
		bool dataSourceChanged = (_newDataSource != DataSource);
		bool dataMemberChanged = !BindingMember.Equals(_newDataMember);

		// Guards against re-entry: finishing edits or repainting can raise events that call back
		// into ApplyBinding while a binding is in progress.
		if (_setDataSourceInProgress)
			return;

		_setDataSourceInProgress = true;
		try
		{
			if (Grid != null)
			{
				// Open edits are committed against the old source before the binding switches to
				// the new one.
				Grid.FinishEditing(true);
				Grid._editState.SendPaintMessages();
			}
			if (DataSource is IComponent)
				((IComponent)DataSource).Disposed -= new EventHandler(HandleDataSourceDisposed);

			DataSource = _newDataSource;
			BindingMember = _newDataMember;

			if (DataSource is IComponent)
				((IComponent)DataSource).Disposed += new EventHandler(HandleDataSourceDisposed);

			IBindingList newBindingList = null;
			CurrencyManager newCurrencyManager = null;
			BindingContext bindingContext = Grid.BindingContext;

			// While the grid is loading and has no binding context yet, a temporary context is
			// used so a currency manager can still be resolved.
			if (bindingContext == null && Grid._loading)
			{
				bindingContext = new BindingContext();
			}

			if (_newDataSource != null &&
				_newDataSource != System.DBNull.Value &&
				bindingContext != null)
			{
				try
				{
					// The context throws for a data member that does not exist; the error is
					// reported and the method returns, leaving the new source and member already
					// assigned.
					newCurrencyManager = (CurrencyManager)bindingContext[_newDataSource, _newDataMember.BindingMember];
				}
				catch (Exception ex)
				{
					_setDataSourceInProgress = false;
					Grid.ReportRuntimeException(-1, -1, ex, true);
					return;
				}
				newBindingList = newCurrencyManager.List as IBindingList;
			}
			BoundSource = null;
			if (newBindingList != null)
			{
				BoundSource = DataSourceLinks.GetDataSource(newBindingList);
				if (BoundSource != null)
					BoundSource.SetBoundControl(this, Grid.Name);
			}

			// Event handlers move only when the manager or the list actually changes, so the same
			// list is never subscribed twice.
			if (ListManager != newCurrencyManager ||
				DataList != newBindingList)
			{
				if (DataList != null && DataList.SupportsChangeNotification)
					DataList.ListChanged -= new ListChangedEventHandler(BindingList_ListChanged);
				if (ListManager != null)
				{
					ListManager.PositionChanged -= new EventHandler(HandleBoundPositionChanged);
					ListManager.ItemChanged -= new ItemChangedEventHandler(HandleCMItemChanged);
				}
				ListManager = newCurrencyManager;
				DataList = newBindingList;

				ListNotifies = false;

				if (ListManager != null)
				{
					ListManager.PositionChanged += new EventHandler(HandleBoundPositionChanged);
					ListManager.ItemChanged += new ItemChangedEventHandler(HandleCMItemChanged);
				}

				if (DataList != null && DataList.SupportsChangeNotification)
				{
					DataList.ListChanged += new ListChangedEventHandler(BindingList_ListChanged);
					ListNotifies = true;
				}

			}

			// A bound manager whose columns were never built forces a rebuild even when the source
			// and member are unchanged.
			if (ListManager != null && ItemProperties == null) // force binding if columns were never created
				forceBinding = true;

			if (dataSourceChanged || dataMemberChanged || forceBinding)
			{
				// make sure columns are updated irrespective of the source
				RebuildGrid();
			}

			// Once unbound, the filter definition is cleared and the whole grid is repainted.
			if (ListManager == null && Grid != null)
			{
				Grid.FilterDefinition = null;
				Grid._rndBinding.Invalidate(GridChangedTypeEnum.GridChanged);
			}
		}
		finally
		{
			_setDataSourceInProgress = false;
		}
	}

	protected void RebuildGrid()
	{
		if (ListManager == null)
		{
			if (ItemProperties != null && Grid != null)
			{
				ItemProperties = null;
				Grid.Clear(ClearFlags.Content);
				if (Grid.IsDesignMode())
				{
					foreach (Column c in Grid.Cols)
					{
						if (c.Name != null)
						{
							c.Name = null;
							c.DataType = null;
							c.Style = null;
						}
					}
				}
				Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
			}
			return; // no currency manager
		}

		try
		{
			Grid.BeginUpdate();

			ItemProperties = ListManager.GetItemProperties();

			int fixedRows = Grid.Rows.Frozen;
			// Resizing down to the fixed rows and back up recreates every data row, with one per
			// record or several in a multi-row layout.
			Grid.Rows.ResizeRows(Grid.Rows.Fixed, false, true);
			Grid.Rows.ResizeRows(Grid.Rows.Fixed + GetRowCountTotal(), false, true);
			Grid.Rows.Frozen = fixedRows;

			ItemCount = ListManager.Count;

			if (Grid.AutoGenerateColumns)
			{
				if (!Grid._initializing)
				{
					// temporarily clear group descriptions to not to pollute state
					IList<GroupDescription> groupDescriptions = Grid.GroupDescriptions;
					Grid.GroupDescriptions = null;

					fixedRows = Grid.Cols.Frozen;
					// Only the fixed columns are kept; all data columns are rebuilt from the item
					// properties, and the frozen column count is saved and restored.
					Grid.Cols.SetCount(Grid.Cols.Fixed, false);
					foreach (PropertyDescriptor propDesc in ItemProperties)
					{
						AddColumn(propDesc);
					}
					Grid.Cols.Frozen = fixedRows;

					Grid.GroupDescriptions = groupDescriptions;
				}
				else
				{
					// PropertyDescriptorAdded comes before Reset in designer; 
					// we do not want to clear everything we've done
					foreach (PropertyDescriptor propDesc in ItemProperties)
					{
						SetupColumnAttributes(propDesc);
					}
				}
			}
			int idx = Grid.Col;
			// Keeps the current column only if it still exists after the rebuild; otherwise
			// nothing is selected.
			if (idx >= Grid.Cols.Count)
				idx = -1;
			Grid.Select(-1, idx);

			HandleBoundPositionChanged(this, null);

			// When the view has scrolled so far that at most one column is visible, it scrolls
			// back to the start.
			if (Grid.LeftCol > Grid.Cols.Fixed + Grid.Cols.Frozen && ((C1.Win.BrateTra.Util.BaseControls.ScrollableControl)Grid)._visibleColumnCount <= 1)
				Grid.LeftCol = 0;

			SyncSort();

			if (!Grid._initializing && Grid.AutoResize)
				Grid.AutoSizeCols();
		}
		finally
		{
			Grid.EndUpdate();
		}
		Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
	}

	internal void AddColumn(PropertyDescriptor propDesc)
	{
		Column col = Grid.Cols.Add();

		col.Name = propDesc.Name;
		col.Caption = propDesc.DisplayName;
		col.AllowEditing = !propDesc.IsReadOnly;
		col.DataType = propDesc.PropertyType;
		col.Visible = true;
		// default visibility of collection columns to false
		if (col.DataType == typeof(byte[]) ||
			typeof(IList).IsAssignableFrom(col.DataType))
		{
			col.Visible = col.AllowEditing = false;
		}
		if (typeof(System.Drawing.Image).IsAssignableFrom(col.DataType))
			col.AllowEditing = false;

		// DataView columns show the DataColumn caption instead of the property display name.
		if (ListManager != null && ListManager.List is DataView)
		{
			DataView dv = (DataView)ListManager.List;
			if (dv.Table.Columns.Contains(propDesc.Name))
			{
				DataColumn dc = dv.Table.Columns[propDesc.Name];
				col.Caption = dc.Caption;
			}
		}
		SetupColumnAttributes(propDesc);
	}
	void SetupColumnAttributes(PropertyDescriptor propDesc)
	{
		// Looked up by property name; a property without a matching column is skipped.
		Column col = Grid.Cols[propDesc.Name];
		if (col == null)
			return;

		IDictionary info = GetColumnAttributes(propDesc);
		if (info == null)
			return;

		if (info.Contains("Caption"))
			col.Caption = (string)info["Caption"];
		if (info.Contains("Visible"))
			col.Visible = (bool)info["Visible"];
		if (info.Contains("AllowEditing"))
			col.AllowEditing = (bool)info["AllowEditing"];
		if (info.Contains("Format"))
			col.Format = (string)info["Format"];

		// validation rules for Required, StringLength, Range and Compare attributes
		if (info.Contains("AllowEmptyStrings") || info.Contains("RequiredErrorMessage"))
		{
			RequiredRule rule = new RequiredRule();
			if (info.Contains("AllowEmptyStrings"))
				rule.AllowEmptyStrings = (bool)info["AllowEmptyStrings"];
			if (info.Contains("RequiredErrorMessage"))
				rule.ErrorMessage = (string)info["RequiredErrorMessage"];
			if (col.EditorValidation != null)
				col.EditorValidation.Add(rule);
		}
		if (info.Contains("MinimumLength") || info.Contains("MaximumLength") || info.Contains("StringLengthErrorMessage"))
		{
			StringLengthRule rule = new StringLengthRule();
			if (info.Contains("MinimumLength"))
				rule.MinimumLength = (int)info["MinimumLength"];
			if (info.Contains("MaximumLength"))
				rule.MaximumLength = (int)info["MaximumLength"];
			if (info.Contains("StringLengthErrorMessage"))
				rule.ErrorMessage = (string)info["StringLengthErrorMessage"];
			if (col.EditorValidation != null)
				col.EditorValidation.Add(rule);
		}
		if (info.Contains("Minimum") || info.Contains("Maximum") || info.Contains("RangeErrorMessage"))
		{
			RangeRule rule = new RangeRule();
			if (info.Contains("Minimum"))
				rule.Minimum = info["Minimum"];
			if (info.Contains("Maximum"))
				rule.Maximum = info["Maximum"];
			if (info.Contains("RangeErrorMessage"))
				rule.ErrorMessage = (string)info["RangeErrorMessage"];
			if (col.EditorValidation != null)
				col.EditorValidation.Add(rule);
		}
		if (info.Contains("OtherProperty") || info.Contains("CompareErrorMessage"))
		{
			CompareRule rule = new CompareRule();
			if (info.Contains("OtherProperty"))
				rule.OtherProperty = (string)info["OtherProperty"];
			if (info.Contains("CompareErrorMessage"))
				rule.ErrorMessage = (string)info["CompareErrorMessage"];
			if (col.EditorValidation != null)
				col.EditorValidation.Add(rule);
		}

		if (info.Contains("EditMask"))
			col.EditMask = (string)info["EditMask"];
		if (info.Contains("HorizontalAlignment"))
		{
			// map HorizontalAlignment to TextAlignEnum
			switch ((int)info["HorizontalAlignment"])
			{
				case 0:
					col.TextAlign = TextAlignEnum.GeneralCenter;
					break;
				case 4:
				case 1:
					col.TextAlign = TextAlignEnum.LeftCenter;
					break;
				case 2:
					col.TextAlign = TextAlignEnum.CenterCenter;
					break;
				case 3:
					col.TextAlign = TextAlignEnum.RightCenter;
					break;
			}
		}

		if (info.Contains("ItemList") && info.Contains("ItemListIsLookup"))
		{
			// A lookup list is an ITypedList read through its Value and DisplayValue columns;
			// otherwise the list must hold DictionaryEntry items and each key is shown as its own
			// ToString text.
			if ((bool)info["ItemListIsLookup"])
			{
				ITypedList list = info["ItemList"] as ITypedList;
				if (list != null)
				{
					MultiColumnDictionary map = new MultiColumnDictionary(list, 
						"Value", new string[] { "DisplayValue" }, 0);
					col.DataMap = map;
				}
			}
			else
			{
				IList list = info["ItemList"] as IList;
				if (list != null)
				{
					System.Collections.Specialized.ListDictionary map = new System.Collections.Specialized.ListDictionary();
					foreach (DictionaryEntry de in list)
					{
						map[de.Key] = de.Key.ToString();
					}
					col.DataMap = map;
				}
			}
		}
	}

	IDictionary GetColumnAttributes(PropertyDescriptor property)
	{

		// use custom method, if available
		MethodInfo getColumnInfo = property.GetType().GetMethod("C1DataGetColumnInfo");
		if (getColumnInfo != null && getColumnInfo.GetParameters().Length == 0)
		{
			try
			{
				return getColumnInfo.Invoke(property, null) as IDictionary;
			}
			catch { }
		}
		// use attributes
		Dictionary<string, object> info = null;
		foreach (object attribute in property.Attributes)
		{
			if (attribute is DisplayNameAttribute)
				Pull(ref info, attribute, "DisplayName", "Caption");
			else
				if (attribute is DisplayAttribute)
				{
					Pull(ref info, attribute, "Name", "Caption");
					Pull(ref info, attribute, "ShortName", "Caption");
					Pull(ref info, attribute, "AutoGenerateField", "Visible");
				}
				else
					if (attribute is DisplayFormatAttribute)
						Pull(ref info, attribute, "DataFormatString", "Format");
					else
						if (attribute is EditableAttribute)
							Pull(ref info, attribute, "AllowEdit", "AllowEditing");
						else
							if (attribute is RequiredAttribute)
							{
								Pull(ref info, attribute, "AllowEmptyStrings", "AllowEmptyStrings");
								Pull(ref info, attribute, "ErrorMessage", "RequiredErrorMessage");
							}
							else
								if (attribute is StringLengthAttribute)
								{
									Pull(ref info, attribute, "MinimumLength", "MinimumLength");
									Pull(ref info, attribute, "MaximumLength", "MaximumLength");
									Pull(ref info, attribute, "ErrorMessage", "StringLengthErrorMessage");
								}
								else
									if (attribute is RangeAttribute)
									{
										if (info == null)
											info = new Dictionary<string, object>();
										RangeAttribute ra = (RangeAttribute)attribute;
										// Range bounds are coerced to the attribute's operand type
										// so they can be compared with typed cell values.
										info["Minimum"] = Types.Coerce(ra.Minimum, ra.OperandType, true);
										info["Maximum"] = Types.Coerce(ra.Maximum, ra.OperandType, true);
										Pull(ref info, attribute, "ErrorMessage", "RangeErrorMessage");
									}
									else
										if (attribute is CompareAttribute)
										{
											Pull(ref info, attribute, "OtherProperty", "OtherProperty");
											Pull(ref info, attribute, "ErrorMessage", "CompareErrorMessage");
										}
		}
		return info;
	}
	/// <summary>
	/// Copies a named property of the attribute into info under the column key; missing properties,
	/// null values and getters that throw are skipped, and info is created only when there is
	/// something to store.
	/// </summary>
	void Pull(ref Dictionary<string, object> info, object attr, string name, string cname)
	{
		PropertyInfo pi = attr.GetType().GetProperty(name);
		if (pi != null)
		{
			try
			{
				object v = pi.GetValue(attr, null);
				if (v != null)
				{
					if (info == null)
						info = new Dictionary<string, object>();
					info[cname] = v;
				}
			}
			catch { }
		}
	}
	#endregion
	#region Sorting and filtering
	/// <summary>
	/// Returns sorting information from the list.
	/// </summary>
	/// <returns>True if at least one sort column is found, False otherwise</returns>
	internal bool SyncSort()
	{
		Grid2 rows = this.Grid._rndBinding;
		// Grouping columns are cleared every time; after that, sort indicators are set only when
		// the list reports an active sort.
		rows._groupDesc = new List<Column>();

		if (DataList == null || !DataList.SupportsSorting || !DataList.IsSorted)
			return false;
		PropertyDescriptor property = DataList.SortProperty;
		IBindingListView listView = DataList as IBindingListView;
		if (property == null && listView == null)
			return false;

		List<int> sortCols = new List<int>();
		List<SortFlags> sortFlags = new List<SortFlags>();
		// Multi-column sort descriptions are preferred; the single SortProperty is used only when
		// the list is not an IBindingListView or has no descriptions.
		if (listView != null && listView.SortDescriptions != null)
		{
			for (int i = 0; i < listView.SortDescriptions.Count; i++)
			{
				property = listView.SortDescriptions[i].PropertyDescriptor;
				if (property != null)
				{
					Column col = Grid.Cols[property.Name];
					if (col != null)
					{
						sortCols.Add(col.Index);
						sortFlags.Add((listView.SortDescriptions[i].SortDirection == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
					}
				}
			}
		}
		else
		if (property != null)
		{
			Column col = Grid.Cols[property.Name];
			if (col != null)
			{
				sortCols.Add(col.Index);
				sortFlags.Add((DataList.SortDirection == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
			}
		}
		if (sortCols.Count == 0)
			return false;

		rows.Sort(sortFlags, sortCols);
		return true;
	}
	/// <summary>
	/// Returns string based representation of the value in a cell.
	/// </summary>
	/// <param name="val">Value, typically read from the list, that should be represented as string</param>
	/// <param name="col">Index of column whose value we are representing as string</param>
	/// <returns>String based representation of the value</returns>
	internal string FormatValue(object val, int col)
	{
		PropertyDescriptor desc = ItemProperties[Grid.Cols[col].Name];
		try
		{
			// Uses the property's converter with the current culture; if conversion fails the raw
			// value's ToString is returned.
			val = desc.Converter.ConvertToString(null, System.Globalization.CultureInfo.CurrentCulture, val);
		}
		catch { }
		return val.ToString();
	}
	#endregion
	#region Raw data access API
	/// <summary>
	/// gets object bound to a row, returns null in case of error
	/// </summary>
	internal object GetRowItem(int row)
	{
		int ptr = RowToItemIndex(row);
		if (ptr < 0)
			return null;
		if (ListManager != null && ListManager.List != null && ptr < ListManager.List.Count)
			return ListManager.List[ptr];
		return null;
	}
	/// <summary>
	/// gets data associated with row/col, returns null in case of error
	/// </summary>
	internal object GetCellValue(int r, int c)
	{
		try
		{
			int ptr = RowToItemIndex(r);
			if (ptr < 0)
				return null;

			object o = ListManager.List[ptr];
			string fieldName = GetFieldNameByPos(r, c);
			PropertyDescriptor desc = ItemProperties[fieldName];
			object val;

			if (desc == null)
			{
				UnboundValueEventArgs e = new UnboundValueEventArgs(r, c, null);
				Grid.OnGetUnboundValue(e);
				return e.Value;
			}

			val = desc.GetValue(o);
			// autoconvert values to enum values
			if (val != null && val != System.DBNull.Value && desc.PropertyType.IsEnum && desc.PropertyType != val.GetType())
				val = Enum.Parse(desc.PropertyType, val.ToString(), false);
			return val;
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(r, c, ex, true);
		}
		return null;
	}
	/// <summary>
	/// sets data associated with row/col, returns false in case of error
	/// </summary>
	internal bool SetCellValue(int r, int c, object val)
	{
		int row = RowToItemIndex(r);
		if (row < 0)
			return false;
		object o = ListManager.List[row];
		string fieldName = GetFieldNameByPos(r, c);
		PropertyDescriptor desc = ItemProperties[fieldName];
		bool success = false;

		if (desc == null)
		{
			try
			{
				// raise SetUnboundValue - no PropertyDescriptor found
				UnboundValueEventArgs e = new UnboundValueEventArgs(r, c, val);
				Grid.OnSetUnboundValue(e);
				success = true;
			}
			catch { }
			return success;
		}
		// When coercion yields the value already stored, nothing is written, so no edit starts and
		// no change notification is raised.
		object value = Types.Coerce(val, o, desc);

		if ((value != null || val == null) && object.Equals(desc.GetValue(o), value))
			return true;

		IEditableObject editable = o as IEditableObject;
		if (editable != null)
			editable.BeginEdit();

		try
		{
			desc.SetValue(o, value);
			success = true;
		}
		catch { }
		// A null the property rejects is retried as DBNull, which DataRow-backed items take for
		// empty values.
		if (!success && value == null)
		{ // non-nullable column, record's removed while we were editing it, or null value passed through untyped interface
			try
			{
				desc.SetValue(o, System.DBNull.Value);
				success = true;
			}
			catch { }
		}
		if (!success)
			if (value != null || val == null)
			{
				try
				{
					desc.SetValue(o, value);
					success = true;
				}
				catch { }
			}

		if (success)
		{
			// The edit stays open, and PendingEdit is set, when the item is the current record in
			// a focused grid or is the new item being added; with DelayedCommit it is committed
			// later in EndCurrentEdit or MoveToGridRow.
			bool close = row == ListManager.Position && Grid.Focused;
			close |= Grid._editState._addingNewItem && Grid._editState._editingCurrentItemIndex == r;
			if (close)
			{
				this.PendingEdit = true;
			}
			if ((Grid.EditOptions & EditFlags.DelayedCommit) == 0)
				close = false;
			// Without DelayedCommit each cell write ends the item edit at once; an error is
			// reported and a constraint failure cancels the edit.
			if (editable != null && !close)
			{
				try
				{
					editable.EndEdit();
				}
				catch (Exception ex)
				{
					Grid.ReportRuntimeException(r, c, ex, true);
					HandleEditableError(editable, ex);
				}
			}
		}
		return success;
	}
	#endregion
	/// <summary>
	/// Ends edit operation in the bound list. Typically called
	/// from EndEditingHandler on grid.
	/// </summary>
	internal void EndCurrentEdit()
	{
		IEditableObject editable = null;
		try
		{
			if (PendingEdit && ListManager.Position > -1)
			{
				editable = ListManager.Current as IEditableObject;
				if (editable != null)
					editable.EndEdit();
				ListManager.EndCurrentEdit();
				PendingEdit = false;
			}
			else
			{
				GridEditState r = Grid._editState;
				if (r.IsAddNewPossible() && r._addNewIndex > -1 && r._hasAddNew && !r._addingNewItem)
				{
					//after AddNewItem if CancelEdit called need to move backwards remove newly added item. 
					int i = ListManager.Position;
					if (i > 0 && i >= ListManager.Count - 1)
					{
						ListManager.Position = i - 1;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(Grid.Row, Grid.Col, ex, true);
			HandleEditableError(editable, ex);
		}
	}
	/// <summary>
	/// Removes item with the given index from the bound list/DataView.
	/// </summary>
	/// <param name="row">Index of the item that should be removed.</param>
	/// <param name="cancelEdit">Calls CancelCurrentEdit if True</param>
	internal void RemoveItem(int row, bool cancelEdit = false)
	{
		try
		{
			if (cancelEdit)
				ListManager.CancelCurrentEdit();
			else
				ListManager.RemoveAt(row);
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(-1, -1, ex, true);
		}
	}
	/// <summary>
	/// Adds new blank item that corresponds to row at position specified by
	/// the parameter.
	/// </summary>
	/// <param name="row">Position of the row we are adding.</param>
	internal void AddItem(int row)
	{
		// While bound, new items can only be appended at the end; inserting above existing rows is
		// rejected.
		if (DataList != null && row < GetRowCountTotal())
			throw new ArgumentException(RuntimeStrings.Errors.CannotInsertRowsIfBound);

		try
		{
			ListManager.AddNew();
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(-1, -1, ex, true);
		}
	}
	/// <summary>
	/// Moves a bound item from one position to another.
	/// </summary>
	/// <param name="sourceIndex">Source position</param>
	/// <param name="destinationIndex">Destination position</param>
	internal void MoveItem(int sourceIndex, int destinationIndex)
	{
		if (sourceIndex == destinationIndex)
			return;
		// Moving items in a sorted list would be undone by the sort, so the move is skipped.
		if (DataList != null &&
			DataList.SupportsSorting &&
			DataList.IsSorted)
			return;
		DataView view = ListManager.List as DataView;
		if (view != null)
		{
			// A DataRow cannot be inserted once it is part of the table, so its values are copied
			// into a new row that replaces it at the destination.
			DataRow destination = view.Table.NewRow();
			destination.ItemArray = view.Table.Rows[sourceIndex].ItemArray;
			view.Table.Rows.RemoveAt(sourceIndex);
			view.Table.Rows.InsertAt(destination, destinationIndex);
			return;
		}
		object val = ListManager.List[sourceIndex];
		ListManager.List.RemoveAt(sourceIndex);
		ListManager.List.Insert(destinationIndex, val);
	}

	/// <summary>
	/// Sorts the specified list.
	/// </summary>
	/// <param name="flags">Sorting flags.</param>
	/// <param name="sortColumns">The list of sort columns.</param>
	/// <returns>True if sort is applied, false otherwise.</returns>
	internal bool TrySort(SortFlags flags, IEnumerable<int> sortColumns)
	{
		try
		{
			return Sort(flags, sortColumns);
		}
		catch (Exception ex)
		{
			Grid.ReportRuntimeException(-1, -1, ex, true);
			return false;
		}
	}

	internal bool Sort(SortFlags flags, IEnumerable<int> sortColumns)
	{
		var sortList = this.GetSortDescriptions(flags, sortColumns);
		IList<GroupDescription> groupDesc = this.Grid.GroupDescriptions;
		// With grouping active, sorting is applied through group descriptions instead of the list.
		if (groupDesc != null && groupDesc.Count > 0)
		{
			this.UpdateGroupDescriptions(sortList);
			this.Grid.RefreshElements();
			return true;
		}

		if (sortList.Count == 0)
		{
			DataList.RemoveSort();
			this.Grid.Invalidate();
			return true;
		}
		IBindingListView listView = DataList as IBindingListView;
		if (listView != null && listView.SupportsAdvancedSorting)
		{
			listView.ApplySort(new ListSortDescriptionCollection(sortList.ToArray()));
			return true;
		}
		DataView bound = DataList as DataView;
		// A plain DataView takes a multi-column sort as a Sort expression; for example Name
		// ascending and Unit Price descending give "Name, [Unit Price] DESC".
		if (bound != null && sortList.Count > 1)
		{
			StringBuilder builder = new StringBuilder();
			foreach (ListSortDescription desc in sortList)
			{
				string sortColumn = desc.PropertyDescriptor.Name;
				if (sortColumn.IndexOf(" ") > -1)
					sortColumn = "[" + sortColumn + "]";
				if (builder.Length > 0)
					builder.Append(", ");
				builder.Append(sortColumn);
				if (desc.SortDirection == ListSortDirection.Descending)
					builder.Append(" DESC");
			}
			bound.Sort = builder.ToString();
			return true;
		}
		if (DataList == null || !DataList.SupportsSorting)
			return false;
		// Single-column sorts are applied from the last key to the first so the first key is
		// applied last.
		for (int i = sortList.Count - 1; i >= 0; i--)
		{
			var desc = sortList[i];
			DataList.ApplySort(desc.PropertyDescriptor, desc.SortDirection);
		}
		return true;
	}

	private void UpdateGroupDescriptions(List<ListSortDescription> sortList)
	{
		IList<GroupDescription> groupDesc = this.Grid.GroupDescriptions;
		// Unless multi-column sorting is allowed, the first new sort key removes the trailing
		// property groups before the new groups are added.
		bool hadManualGroup = this.Grid.AllowSorting == AllowSortingEnum.MultiColumn;
		foreach (var desc in sortList)
		{
			var gd = this.FindGroupDescription(desc.PropertyDescriptor.Name);
			if (gd != null)
			{
				gd.SortDirection = desc.SortDirection;
			}
			else
			{
				if (!hadManualGroup)
				{
					hadManualGroup = true;
					while (groupDesc.Count > 0 && groupDesc[groupDesc.Count - 1] is PropertyGroupDescription)
					{
						groupDesc.RemoveAt(groupDesc.Count - 1);
					}
				}
				PropertyGroupDescription rg = new PropertyGroupDescription(desc.PropertyDescriptor.Name, desc.SortDirection);
				this.Grid.GroupDescriptions.Add(rg);
			}
		}
	}

	private GroupDescription FindGroupDescription(string propertyName)
	{
		foreach (GroupDescription description in this.Grid.GroupDescriptions)
		{
			if (description.PropertyName == propertyName)
				return description;
		}

		return null;
	}

	private List<ListSortDescription> GetSortDescriptions(SortFlags flags, IEnumerable<int> sortColumns)
	{
		List<ListSortDescription> sortList = new List<ListSortDescription>();

		if (sortColumns == null || sortColumns.Count() == 0)
			return sortList;

		foreach (int c in sortColumns)
		{
			Column column = Grid.Cols[c];
			if (column.DataType == typeof(byte[])) // long text columns aren't supported
				continue;
			if (column.Name == null || (ItemProperties[column.Name] == null))
				continue; // no property linked to this column
			if (!column.AllowSorting)
				continue;
			// UseColSort takes each column's own Sort flags; columns with neither Ascending nor
			// Descending set are left out.
			SortFlags f = (flags == SortFlags.UseColSort) ? column.Sort : flags;
			if ((f & (SortFlags.Ascending | SortFlags.Descending)) == 0)
				continue;
			ListSortDirection direction = (f & SortFlags.Ascending) != 0 ? ListSortDirection.Ascending : ListSortDirection.Descending;
			sortList.Add(new ListSortDescription(ItemProperties[column.Name], direction));
		}
		return sortList;
	}
	#region Events
	void HandleDataSourceDisposed(object sender, EventArgs e)
	{
		// A disposed source is unbound at once, forcing a rebuild so no columns or rows refer to
		// it.
		ApplyBinding(null, new BindingMemberInfo(string.Empty), true);
	}
	void BindingList_ListChanged(object sender, ListChangedEventArgs e)
	{
		int r, indexOfFirstChangedRec;
		bool raiseEvent = false;
		RowCollection rows = Grid.Rows;
		int inds = GetRowCountPerRecord();
		switch (e.ListChangedType)
		{
			case ListChangedType.ItemChanged:
				r = ItemIndexToRow(e.NewIndex);
				if (r < 0)
					goto case ListChangedType.Reset;
				int col = -1;
				string propName = null;
				if (e.PropertyDescriptor != null)
				{
					propName = e.PropertyDescriptor.Name;
					col = Grid.Cols.IndexOf(propName);
				}
				if (_delayBinding._multirec)
				{
					CellRange cr = _delayBinding.GetGridRange(r, col);
					Grid._rndBinding.Invalidate(GridChangedTypeEnum.RepaintRange, cr);
				}
				else
					Grid._rndBinding.Invalidate(GridChangedTypeEnum.RepaintRange, r, col);

				raiseEvent = true;
				break;
			case ListChangedType.ItemAdded:
				// The grid may already have inserted this row itself, for example through AddItem,
				// so an unchanged count means there is nothing left to insert.
				if (ListManager.Count == ItemCount)
					return;
				r = ItemIndexToRow(e.NewIndex);
				if (r < 0)
				{
					// A record with no row yet is appended at the end, but above the add-new row
					// when that row is present.
					r = rows.Count;
					if (Grid._editState.IsAddNewPossible())
						--r;
				}
				rows.InsertRowAt(r, false);
				// In a multi-row record layout each record owns several consecutive grid rows, so
				// the extra rows are inserted right after the first one.
				for (int i = 1; i < inds; i++)
					rows.InsertRowAt(r + i, false);

				// An item added at index 0 into a list that had no position moves the cursor
				// without changing the selection.
				if (e.OldIndex == -1 && e.NewIndex == 0)
					RepositionRow(false); // don't change selection
				ItemCount = ListManager.Count;
				// check that r-th row corresponds to the new record
				if (r < rows.Count && rows[r] != null && rows[r].DataIndex != e.NewIndex)
					goto case ListChangedType.Reset;

				raiseEvent = true;
				break;
			case ListChangedType.ItemDeleted:
				r = ItemIndexToRow(e.NewIndex);
				if (r < 0)
					goto case ListChangedType.Reset;
				// Counts the rows that still map to a record; a row that has a detail row counts
				// once and its detail row is skipped.
				int rc = 0;
				for (int i = rows.Fixed; i < rows.Count; i++)
				{
					if (rows[i].DataIndex > -1)
					{
						rc++;
						if ((rows[i] as RowWithDetails)?.DetailRow != null)
							i++;
					}
				}

				int count = GetRowCountTotal();
				// Equal counts mean the deletion has already been reflected in the grid.
				if (count == rc)
					return; // no change
				// Only a difference of exactly one record can be handled by removing rows in
				// place; any other difference falls back to a full Reset.
				if (count != rc - 1)
					goto case ListChangedType.Reset;
				rows.RemoveRowAt(r, false, false);
				// Each removal shifts the following rows up, so removing at the same index r
				// repeatedly drops the whole block of a multi-row record.
				for (int i = 1; i < inds; i++)
					rows.RemoveRowAt(r, false, false);

				ItemCount = ListManager.Count;
				HandleBoundPositionChanged(this, null);
				raiseEvent = true;
				break;

			case ListChangedType.ItemMoved:
				r = ItemIndexToRow(e.NewIndex);
				int oldRow = ItemIndexToRow(e.OldIndex);
				if (r < 0 || oldRow < 0)
				{
					// A move that cannot be mapped is handled by a Reset; when neither the old row
					// nor a current position exists, the currency manager is refreshed first so
					// its position is valid again.
					if (oldRow >= 0 || ListManager.Position >= 0)
						goto case ListChangedType.Reset;
					ListManager.Refresh();
					goto case ListChangedType.Reset;
				}
				int previousRow = Grid.Row;
				rows.MoveRowInternal(oldRow, r, false);
				HandleBoundPositionChanged(this, null);
				// Moving rows can shift the cursor; if the cursor was already on the destination
				// row it is put back there.
				if (previousRow == r && Grid.Row != previousRow)
					Grid.Row = previousRow;

				raiseEvent = true;
				break;
			case ListChangedType.Reset:
				PendingEdit = false;
				// A Reset first discards any pending edit and closes the row editor, because
				// resizing the row collection below would otherwise leave the editor pointing at a
				// row that may no longer exist.
				Grid.EndRowEdit(); 
				try
				{
					Grid.BeginUpdate();
					bool isAddNewPossible = Grid._editState.IsAddNewPossible();
					bool hasRows = rows.Count > rows.Fixed + (isAddNewPossible ? 1 : 0);

					// Expected row count is fixed rows plus one block of rows per record; for
					// example 1 fixed row, 10 records and 2 rows per record gives 21, plus one
					// more when the add-new row is shown.
					int nrows = rows.Fixed + ListManager.Count * inds;
					// Rows are rebuilt when the count differs or when any row has an outline
					// level, since grouped or outlined rows cannot be mapped back to records by
					// position.
					if (rows.Count != nrows + (isAddNewPossible ? 1 : 0) || rows.MaxRowLevelCurrent > -1)
					{
						int fixedRows = rows.Frozen;
						// Shrinking to the fixed rows first and then growing recreates every data
						// row, so no stale data index survives from the previous layout; frozen
						// rows are saved and restored around it.
						rows.ResizeRows(rows.Fixed, false, true);
						rows.ResizeRows(nrows, false, true);
						rows.SetFrozen(fixedRows, false);
					}
					ItemCount = ListManager.Count;
					HandleBoundPositionChanged(this, null);

					if (Grid.Row >= 0 && Grid.SelectionMode == SelectionModeEnum.ListBox)
						rows[Grid.Row].SetFlag(RowFlag.Selected, true);

					bool hasCols = rows.Count > rows.Fixed;
					if (!hasRows & hasCols && Grid.AutoResize)
						Grid.AutoSizeCols();

					if (Grid.AllowFiltering)
					{
						bool applyFilters = false;
						foreach (Column cc in Grid.Cols)
						{
							IC1ColumnFilter cf = cc.Filter;
							if (cf != null && cf.IsActive)
							{
								applyFilters = true;
								break;
							}
						}
						if (applyFilters)
							Grid.ApplyFilters();
					}
				}
				finally
				{
					Grid.EndUpdate();
				}
				raiseEvent = true;
				break;

			case ListChangedType.PropertyDescriptorAdded:
				ItemProperties = ListManager.GetItemProperties();
				if (Grid != null && !Grid.AutoGenerateColumns)
				{
					CreateColumn(e.PropertyDescriptor);
					raiseEvent = true;
				}
				else
				{
					AddColumn(ItemProperties[ItemProperties.Count - 1]);
					raiseEvent = true;
				}
				break;

			case ListChangedType.PropertyDescriptorDeleted:
				PropertyDescriptorCollection newColl = ListManager.GetItemProperties();
				if (Grid != null && !Grid.AutoGenerateColumns)
				{
					ItemProperties = newColl; // to synchronize caches
					CreateColumn(e.PropertyDescriptor);
					raiseEvent = true;
				}
				else
				{
					for (indexOfFirstChangedRec = 0; indexOfFirstChangedRec < newColl.Count; indexOfFirstChangedRec++)
					{
						// Finds the first position where the old and new descriptor collections
						// differ; the old descriptor at that position is the one that was removed.
						if (!ItemProperties[indexOfFirstChangedRec].Equals(newColl[indexOfFirstChangedRec]))
							break;
					}
					if (indexOfFirstChangedRec < newColl.Count)
					{
						// ASSUMPTION: property is disappered from the collection
						// thus we never have a situation where propertyCollection is larger than columns
						Column column = Grid.Cols[ItemProperties[indexOfFirstChangedRec].Name];
						if (column != null)
						{
							Grid.Cols.Remove(column.Index);
							ItemProperties = newColl; // to synchronize caches
							raiseEvent = true;
						}
					}
				}
				break;
		}
		// Every change ends by refreshing the item count and the sort indicators; when no case
		// handled the change, the grid is fully rebound instead of raising DataRefresh.
		ItemCount = ListManager.Count;
		SyncSort();
		if (!raiseEvent)
			Rebind(Grid, true);
		else
			Grid.OnDataRefresh(e);
	}

	private void CreateColumn(PropertyDescriptor property)
	{
		if (property == null)
			return;

		int idx = Grid.Cols.IndexOf(property.Name);
		if (idx >= 0)
		{
			Grid._rndBinding.Invalidate(GridChangedTypeEnum.RepaintRange, 0, idx, Grid.Rows.Count - 1, idx);
		}
	}

	void HandleCMItemChanged(object sender, ItemChangedEventArgs e)
	{
		// A negative index means the currency manager swapped or refreshed its list, so the
		// ListChanged subscription moves to the new list and a Reset is replayed.
		if (e.Index < 0)
		{// refreshed bound list/DataView
			if (DataList == ListManager.List)
				return;
			if (DataList != null && DataList.SupportsChangeNotification)
				DataList.ListChanged -= new ListChangedEventHandler(BindingList_ListChanged);
			DataList = ListManager.List as IBindingList;
			if (DataList != null && DataList.SupportsChangeNotification)
				DataList.ListChanged += new ListChangedEventHandler(BindingList_ListChanged);
			ListChangedEventArgs ea = new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
			BindingList_ListChanged(this, ea);
			return;
		}
		// For lists that raise no ListChanged of their own, item changes reported by the currency
		// manager are turned into ItemChanged notifications.
		if (DataList == null || !DataList.SupportsChangeNotification)
		{
			ListChangedEventArgs ea = new ListChangedEventArgs(ListChangedType.ItemChanged, e.Index, e.Index);
			BindingList_ListChanged(this, ea);
		}
	}
	void HandleBoundPositionChanged(object sender, EventArgs ea)
	{
		if (Grid._selection._bindRows)
			return; // don't touch Row if caller wants to handle it

		// While the row count is still out of step with the list, moving the cursor would end the
		// current edit, so repositioning waits until the counts agree.
		if (ListManager.Count != ItemCount)
			return; // don't change selection if we're still updating the row count -- selection change would cause EndEdit

		RepositionRow();
	}
	/// <summary>
	/// Moves the grid cursor to the CurrencyManager.Position.
	/// </summary>
	private void RepositionRow(bool setSel = true)
	{
		int curRow = ListManager.Position;
		if (curRow < 0)
		{
			Grid.Row = -1;
			return;
		}
		int curFixed = ItemIndexToRow(curRow);
		if (curFixed >= 0)
		{
			if (Grid.Row != curFixed)
			{
				// Moving to a different row may change the selection; when the row is already
				// current, only a stale RowSel is corrected, and the selection is never extended.
				Grid.Select(curFixed, Grid.Col, setSel);
			}
			else if (Grid.RowSel != curFixed)
			{
				Grid.Select(curFixed, Grid.Col, false);
			}
		}
	}
	#endregion
	#region Moving grid cursor to CurrencyManger Position / CurrencyManager Position to grid Cursor
	/// <summary>
	/// Moves the current position of the associated CurrencyManger object to Row.
	/// 
	/// When setting the CurrencyManger's Position property, it tries to call
	/// EndCurrentEdit, which can throw an exception; the exception is reported
	/// and the edit is cancelled if needed.
	/// </summary>
	internal void MoveToGridRow()
	{
		// The position may have changed since the last sync; the grid row wins, and any pending
		// edit is ended before the position moves.
		int newPositionCM = ListManager.Position; // user can modify this
		int newPositionG = RowToItemIndex(Grid.Row);

		if (newPositionCM != newPositionG)
		{
			IEditableObject editable = null;
			try
			{
				if (PendingEdit && ListManager.Position > -1)
				{
					editable = ListManager.Current as IEditableObject;
					if (editable != null)
						editable.EndEdit();
					ListManager.EndCurrentEdit();
					PendingEdit = false;
				}
				if (newPositionG >= 0)
					ListManager.Position = newPositionG;
			}
			catch (Exception ex)
			{
				// If ending the edit or moving the position throws, the grid cursor goes back to
				// the manager's position and the row edit is closed before the error is reported.
				HandleBoundPositionChanged(this, null);
				Grid.EndRowEdit();
				Grid.ReportRuntimeException(Grid.Row, Grid.Col, ex, true);
				HandleEditableError(editable, ex);
			}
		}
	}
	// cancel the edit on constraint errors
	private void HandleEditableError(IEditableObject editable, Exception ex)
	{
		if (ex is ConstraintException)
		{
			if (editable != null)
			{
				editable.CancelEdit();
				PendingEdit = false;
			}
		}
	}
	#endregion
	#region Translation between row numbers and record numbers
	/// <summary>
	/// returns the grid row that displays a record
	/// </summary>
	internal int ItemIndexToRow(int rec)
	{
		if (rec < 0)
			return -1;
		RowCollection rows = Grid.Rows;
		rows.Update();
		// Scanning starts at the row where the record would sit if no rows were hidden or
		// inserted, and walks forward until it finds the one holding that record.
		int fixedRow = rows.Fixed + GetRecordOffset(rec);
		for (; fixedRow < rows.Count; fixedRow++)
		{
			if (rows[fixedRow]._dataIndex == rec)
				return fixedRow;
		}
		return -1;
	}
	/// <summary>
	/// gets the record (item in the bound collection) associated with a given row
	/// </summary>
	internal int RowToItemIndex(int r)
	{
		if (r < 0)
			return -1;
		int rec = -1;
		if (Grid != null && Grid.Rows != null)
		{
			Row row = Grid.Rows[r];
			if (row != null)
			{
				rec = row.DataIndex;
			}
		}
		// A data index beyond the list count, which can happen while rows and list are out of
		// step, counts as no record.
		if (ListManager != null)
			if (rec >= ListManager.Count)
				return -1;
		return rec;
	}
	#endregion
	#region Translation from property name to property index
	/// <summary>
	/// returns index of the property with a given name (case sensitive)
	/// </summary>
	internal int GetPropertyIndex(string propName)
	{
		if (propName == null)
			return -1;
		PropertyDescriptor pd = ItemProperties[propName];
		if (pd == null)
			return -1;
		return ItemProperties.IndexOf(pd);
	}
	#endregion
	#region Unsupported operations

	internal void ThrowActionNotSupported()
	{
		throw new NotSupportedException(RuntimeStrings.Errors.ActionNotSupportedIfBound);
	}

	#endregion
	#region IScrollableDataSource Members
	/// <summary>
	/// Returns index of the first visible row, according to the current scroll
	/// position, expressed in absolute terms: that is relative to a scroll position = 0,
	/// ignoring what the current position is.
	/// </summary>
	/// <returns>Index of the first visible row</returns>
	public int GetFirstVisibleRow()
	{
		return RowToItemIndex(Grid.TopRow);
	}
	/// <summary>
	/// Returns the volume of the visible scroll range, in absolute terms, ignoring
	/// the current scroll position.
	/// </summary>
	/// <returns>Size of visible scroll range</returns>
	public int GetVisibleRowCount()
	{
		return RowToItemIndex(Grid.BottomRow) - RowToItemIndex(Grid.TopRow);
	}
	/// <summary>
	/// Scrolls the view window in the scrollable range to specified position.
	/// </summary>
	/// <param name="firstVisibleRow">New position</param>
	/// <param name="rowCount">The new size of scroll range</param>
	public void ScrollToRow(int firstVisibleRow, int rowCount)
	{
		int rcount = ListManager.List.Count;
		// adjust for inequality of row counts
		if (rowCount != rcount)
			firstVisibleRow = (int)((long)firstVisibleRow * rcount / rowCount);
		if (firstVisibleRow >= rcount)
			firstVisibleRow = rcount - 1;
		Grid.TopRow = ItemIndexToRow(firstVisibleRow);
		if (RowToItemIndex(Grid.TopRow) != ListManager.Position)
			ListManager.Position = RowToItemIndex(Grid.TopRow);
	}
	#endregion
	#region Multi-row record layout
	VirtualLayout _delayBinding
	{
		get { return Grid._delayBinding; }
	}

	int GetRowCountPerRecord()
	{
		if (_delayBinding._multirec)
			return _delayBinding._ccountrec;
		return 1;
	}
	int GetRecordOffset(int recNo)
	{
		if (_delayBinding._multirec)
			return recNo * _delayBinding._ccountrec;
		else
			return recNo;
	}
	int GetRowCountTotal()
	{
		// The total row count uses the computed multi-row flag, while per-record offsets use the
		// active one.
		if (!_delayBinding._multirecCalc)
			return ListManager.Count;
		else
			return ListManager.Count * _delayBinding._ccountrec;
	}
	string GetFieldNameByPos(int r, int c)
	{
		if (_delayBinding._multirec)
			return _delayBinding.GetFieldNameByPos(r, c);
		else
			return Grid._rndBinding._uvcols[c].Name;
	}
	#endregion
}
