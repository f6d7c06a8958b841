using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Data.Common;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;

using C1.Data;
using C1.Util.Licensing;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Resources;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
	// This class handle the connection to the data source
	internal class GridDataSource
	{
		//------------------------------------------
		// Private members

		// data of the grid
		internal BrateTraBase _view;
		internal object							_dataSource;
		internal CurrencyManager				_currencyManager;
		internal BindingMemberInfo			    _bindingMember;
		internal IBindingList					_bindingList;
		internal PropertyDescriptorCollection   _props;
		internal IC1DataSource					_c1DataSource;
		internal bool							_editing;
		internal bool							_supportsChangeNotification;
		private bool							_settingDataSource;

		//------------------------------------------

		//------------------------------------------
		// DataSource / DataMember to descriptors

		// get data source
		internal object GetDataSource() 
		{
			return _dataSource;
		}

		// set data source
		internal void SetDataSource(BrateTraBase view, Object newValue) 
		{
			_view = view;
			if (newValue == null)
			{
				_bindingMember = new BindingMemberInfo(string.Empty);
			}

			SetDataSource(newValue, _bindingMember, false);
		}

		// get data member
		internal BindingMemberInfo GetDataMember() 
		{
			return _bindingMember;
		}

		// set data member
		internal void SetDataMember(BrateTraBase view, string newValue) 
		{
			_view = view;
			BindingMemberInfo prev = _bindingMember;
			try
			{
				SetDataSource(_dataSource, new BindingMemberInfo(newValue), false);
			}
			catch (Exception e)
			{
				// On failure the error is reported rather than thrown, and the previous member is
				// restored so that the grid's state matches what it had before.
				_view.OnGridError(-1, -1, e, true);
				_bindingMember = prev;
			}
		}

		// set both at once
		internal void SetDataBinding(BrateTraBase view, Object dataSource, string dataMember) 
		{
			_view = view;
			object prevDS = _dataSource;
			BindingMemberInfo prevBM = _bindingMember;
			try
			{
				SetDataSource(dataSource, new BindingMemberInfo(dataMember), false);
			}
			catch (Exception e)
			{
				_view.OnGridError(-1, -1, e, true);
				_dataSource = prevDS;
				_bindingMember = prevBM;
			}
		}

		/// <summary>
		/// Re-creates grid bindings and property descriptors.
		/// </summary>
		/// <param name="force">Force recreation of bindings even if they haven't changed.</param>
		internal void RefreshData(BrateTraBase view, bool force) 
		{
			_view = view;
			SetDataSource(_dataSource, _bindingMember, force);
		}

		// release binding
		internal void Dispose() 
		{
			// Every handler added in SetDataSource is removed here, so a disposed grid is not kept
			// alive by a longer-lived data source.
			if (_dataSource is IComponent)
			{
				((IComponent)_dataSource).Disposed -=
					new EventHandler(DataSourceDisposed);
			}
			if (_bindingList != null && _bindingList.SupportsChangeNotification)
			{
				_bindingList.ListChanged -=
					new ListChangedEventHandler(BindingListChanged);
			}
			if (_currencyManager != null)
			{
				_currencyManager.PositionChanged -= 
					new EventHandler(PositionChanged);
				_currencyManager.ItemChanged -= 
					new ItemChangedEventHandler(CurrencyItemChanged);
			}

			_dataSource = null;
			_bindingList = null;
			_currencyManager = null;
		}

		// new (un)bound data source (report exception instead of throwing)
		protected void SetDataSource(Object ds, BindingMemberInfo bm, bool force) 
		{
			// Both comparisons are taken before any field changes, because the fields are
			// overwritten below and BindGrid runs only if something differs or force is set.
			bool newDS = (ds != _dataSource);
			bool newBM = !_bindingMember.Equals(bm);
			// Re-entry guard: grid or data source events raised while binding can call back into
			// this method, and the nested call would rebind against a half-updated state.
			if (_settingDataSource) 
				return;
			_settingDataSource = true;

			try
			{
				if (_view != null)
				{
					// end editing current cell (tag 14443)
					_view.FinishEditing(true);
				}

				// unlink from previous DS
				if (_dataSource is IComponent)
					((IComponent)_dataSource).Disposed -=
						new EventHandler(DataSourceDisposed);
				_dataSource = ds;
				_bindingMember = bm;

				// link to new DS
				if (_dataSource is IComponent)
					((IComponent)_dataSource).Disposed +=
						new EventHandler(DataSourceDisposed);


				// get currency manager and binding list
				IBindingList newBindingList = null;
				CurrencyManager newCurrencyManager = null;
				if (ds != null && ds != Convert.DBNull && _view.BindingContext != null)
				{
					try
					{
						newCurrencyManager =
							(CurrencyManager)_view.BindingContext[ds, bm.BindingMember];
					}
					catch (Exception e)
					{
						// The guard is cleared here as well as in the finally block so that the
						// error handler can set a new data source again.
						_settingDataSource = false;
						_view.OnGridError(-1, -1, e, true);
						return;
					}
					newBindingList = newCurrencyManager.List as IBindingList;
				}

				// check for IC1DataSource interface
				_c1DataSource = null;
				if (newBindingList != null)
				{
					_c1DataSource = LateBindingIC1DataSource.GetDataSource(newBindingList);
					if (_c1DataSource != null)
					{
						_c1DataSource.SetBoundControl(this, this._view.Name);
					}
				}

				// avoid refreshing binding list when not necessary (tag: 20944: infinite loop)
				if (_currencyManager != newCurrencyManager || _bindingList != newBindingList)
				{
					// link binding list to grid (get notified about changes)
					if (_bindingList != null &&
						_bindingList.SupportsChangeNotification)
						_bindingList.ListChanged -=
							new ListChangedEventHandler(BindingListChanged);
					if (_currencyManager != null)
					{
						_currencyManager.PositionChanged -=
							new EventHandler(PositionChanged);
						_currencyManager.ItemChanged -=
							new ItemChangedEventHandler(CurrencyItemChanged);
					}

					// set new binding list and currency
					_currencyManager = newCurrencyManager;
					_bindingList = newBindingList;
					// Stays false unless the new list raises ListChanged; CurrencyItemChanged
					// relies on this to forward item changes itself.
					_supportsChangeNotification = false;

					// link to binding list to grid (be notified about changes)
					if (_currencyManager != null)
					{
						// get updates on position & current item changes
						_currencyManager.PositionChanged +=
							new EventHandler(PositionChanged);

						// get updates on item value changes during _currencyManager.EndCurrentEdit()
						_currencyManager.ItemChanged +=
							new ItemChangedEventHandler(CurrencyItemChanged);
					}
					if (_bindingList != null && _bindingList.SupportsChangeNotification)
					{
						// get updates on list content changes
						_bindingList.ListChanged +=
							new ListChangedEventHandler(BindingListChanged);
						_supportsChangeNotification = true;
					}
				}

				// A fresh currency manager with no descriptors yet has to be bound even when the
				// source and member are unchanged.
				if (_currencyManager != null && _props == null)
				{
					force = true;
				}

				// update bindings (avoid doing it unless needed: performance)
				if (newDS || newBM || force) 
				{
					// allocate rows and cols,
					// bind col names, captions and data types
					BindGrid();
				}

				// at design time or when no binding is specified, ensure we have a
				// chance to create our own content when we're not data bound
				if (_currencyManager == null && _view != null)
				{
					_view._grid.NotifyViews(GridChangedTypeEnum.GridChanged);
				}
			}
			finally
			{
				_settingDataSource = false;
			}
		}

		// allocate rows and cols, bind col names, captions and data types
		protected void BindGrid() 
		{
			if (_currencyManager == null) 
			{
				if (_props != null && _view != null) 
				{
					// dataSource was deleted : kill descriptors
					_props = null;

					// don't overwrite col descr if dataSource was not
					// deleted (just not IList-compatible).
					_view.Clear(ClearFlags.Content);

					// delete col descriptors if usr did not specify property
					if (_view.GetDesignMode())
					{
						foreach (Column col in _view.Cols)
						{
							if (col.Name != null)
							{
								col.Name = null;
								col.DataType= null;
								col.Style = null;
							}
						}
					}

					// notify
					_view.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
				}
				return;
			}

			bool redrawSaved = _view.Redraw;
			_view.Redraw = false;
			try 
			{
				// get list of properties
				_props = _currencyManager.GetItemProperties();

				// set row count
                int rfix = _view.Rows.Frozen;
			    // Shrinking to the fixed rows first drops every existing data row, so the second
			    // call rebuilds all of them from scratch instead of reusing rows that may hold
			    // stale data indexes or node levels.
			    _view.Rows.SetCount(_view.Rows.Fixed, false); // first clear RowCollection, then expand it
                _view.Rows.SetCount(_view.Rows.Fixed + _currencyManager.Count, false);
                // Setting the count resets the frozen rows, so the saved frozen count is put back
                // afterwards.
                _view.Rows.Frozen = rfix;
                // PositionChanged ignores calls while the currency count differs from _lastCount,
                // so this must be set before the position sync further down.
                _lastCount = _currencyManager.Count;

				// autoGenerateColumns
				if (_view._autoGenColumns)
				{
					if (!_view._initializing)
					{
						// set col count
                        int cfix = _view.Cols.Frozen;
						_view.Cols.SetCount(_view.Cols.Fixed, false);
						// create columns from AutoGeneratedColumn attributes
						foreach (PropertyDescriptor pd in _props)
						{
							AddColumn(pd);
						}
                        _view.Cols.Frozen = cfix;
					}
					else
					{
						foreach (PropertyDescriptor pd in _props)
						{
							AddColumnInformation(pd);
						}
					}
				}

				// workaround for tag 13773
				int col = _view.Col;
				if (col >= _view.Cols.Count)
				{
					col = -1;
				}
				_view.Select(-1, col);

				// sync row with data
				PositionChanged(this, null);

				// Once a new column set has made the selection scroll away, the view is scrolled
				// back to the first column.
				if (redrawSaved && _view.LeftCol > _view.Cols.Fixed + _view.Cols.Frozen)
					// workaround for tag 12681: scroll to 0 if virtual col adding lost selection
					_view.LeftCol = 0;

				// set the sort glyph to the sorted column (if any)
				UpdateSortGlyph();

				// Initialized at design time is done in different order (first
				// OnInitialized, then datasource).
				if (!_view._initializing && _view.AutoResize)
				{
					_view.AutoSizeCols();
				}
			}
			finally 
			{
				_view.Redraw = redrawSaved;
			}

			// notify
			_view.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
		}

		// add column with AutoGeneratedColumn attributes
		internal void AddColumn(PropertyDescriptor pd)
		{
			// prevent adding identical columns twice
			// (happens if user changes AllowAddNew property)
			// added param: 121995
			Column col = _view.Cols[pd.Name];
			// Looking up by name first means rebinding reuses an existing column instead of adding
			// a duplicate.
			if (col == null)
				col = _view.Cols.Add();

			// build new column
			col.Name = pd.Name;
			col.Caption = pd.DisplayName;
			col.AllowEditing = !pd.IsReadOnly;
			col.DataType = pd.PropertyType;

			// hide columns of byte[] or IList
			if (col.DataType == typeof(byte[]) ||
				typeof(IList).IsAssignableFrom(col.DataType))
				col.Visible = col.AllowEditing = false;

			// Image columns not editable
			if (typeof(Image).IsAssignableFrom(col.DataType))
				col.AllowEditing = false;

			// check to see if the DataView & Table have a caption set
			// if so, assign the caption to the grid
			// tag: 15775
			if (_currencyManager != null) 
			{
				DataView dv = _currencyManager.List as DataView;
				// A DataTable column caption replaces the property display name when the view
				// wraps a table.
				if (dv != null && dv.Table.Columns.Contains(pd.Name)) 
				{
					DataColumn dc = dv.Table.Columns[pd.Name];
					col.Caption = dc.Caption;
				}
			}

			// automatic items catalog
			AddColumnInformation(pd);
		}

		// add column or alter behavior of already existing column with AutoGeneratedColumn attributes
		private void AddColumnInformation(PropertyDescriptor pd)
		{
			Column col = _view.Cols[pd.Name];
			if (col == null)
				return;

			// try to fetch style information
			IDictionary info = GetStyleInfo(pd);
			if (info == null)
				return;

			if (info.Contains("Caption"))
				col.Caption = (string)info["Caption"];
			if (info.Contains("Visible"))
				col.Visible = (bool)info["Visible"];
			if (info.Contains("Format"))
				col.Format = (string)info["Format"];
			if (info.Contains("EditMask"))
				col.EditMask = (string)info["EditMask"];
			if (info.Contains("HorizontalAlignment"))
			{
				int align = (int)info["HorizontalAlignment"];
				// Codes 1 and 4 both map to left alignment; any code outside 0 to 4 leaves the
				// alignment as it was.
				switch (align)
				{
					case 0: col.TextAlign = TextAlignEnum.GeneralCenter; break;
					case 1:
					case 4: col.TextAlign = TextAlignEnum.LeftCenter; break;
					case 2: col.TextAlign = TextAlignEnum.CenterCenter; break;
					case 3: col.TextAlign = TextAlignEnum.RightCenter; break;
				}
			}

			// support for ItemList/DataMap
			if (info.Contains("ItemList") && info.Contains("ItemListIsLookup"))
			{
				// check if the item list is actually a lookup
				if ((bool)info["ItemListIsLookup"])
				{
					ITypedList lookup = info["ItemList"] as ITypedList;
					if (lookup != null)
					{
						// create the data map using the listsource
						IDictionary dm = new MultiColumnDictionary(lookup,
							"Value",
							new string[] { "DisplayValue" },
							0);
						col.DataMap = dm;
					}
				}
				else
				{
					// create a listdictionary based on the enum values
					IList enumValues = info["ItemList"] as IList;
					if (enumValues != null)
					{
						// build the dictionary
						ListDictionary dict = new ListDictionary();
						// Each entry is assumed to be a DictionaryEntry; keys map to their own
						// text, so the cell shows the key's string form.
						foreach (DictionaryEntry item in enumValues)
						{
							dict[item.Key] = item.Key.ToString();
						}

						// set it as the datamap for the field.
						col.DataMap = dict;
					}
				}
			}
		}

		// find an extended information collection on the property descriptor
		// IDictionary must contain:
		// - string Caption
		// - bool Visible
		// - string Format
		// - string EditMask
		// - int HorizontalAlignment (mapped to BrateTra HorizontalAlignment)
		// User can specify a ItemList by adding a "DataViewGroupedList" or "ListDictionary" object as an item:
		// - object ItemList
		// - bool ItemListIsLookup (set to true if the ItemList is a "DataViewGroupedList")
		private IDictionary GetStyleInfo(PropertyDescriptor propDesc)
		{
			// is there a method that provides style information
			Type t = propDesc.GetType();
			System.Reflection.MethodInfo gciMethod = t.GetMethod("C1DataGetColumnInfo");
			// This method is located by name through reflection and used only when it takes no
			// parameters; any failure while calling it means no style info.
			if (gciMethod != null && gciMethod.GetParameters().Length == 0)
			{
				try
				{
					// return method value
					return gciMethod.Invoke(propDesc, null) as IDictionary;
				}
				catch
				{
					// keep looking
				}
			}

			// couldn't find the style info
			return null;
		}

		// check if we're bound to a valid data source
		internal bool IsDataBound()
		{
			return _currencyManager != null;
		}

		// update sort indicator (sort order) from current sort property (if any)
		internal bool UpdateSortGlyph() 
		{
			GridModel gm = _view._grid;
			gm._mouseSortCol = null;
			if (_bindingList == null || 
				!_bindingList.SupportsSorting ||
                !_bindingList.IsSorted) return false;
			PropertyDescriptor pd = _bindingList.SortProperty;
			if (pd == null) return false;
			Column col = _view.Cols[pd.Name];
            if (col == null) return false;
			SortFlags order = _bindingList.SortDirection == ListSortDirection.Ascending? 
                SortFlags.Ascending : SortFlags.Descending;
			gm.ShowSortAt(order, col.Index);
			return true;
		}

		// convert data to text (for AutoSearch)
		internal string ConvertToString(object data, int col)
		{
			// get type converter
			PropertyDescriptor pd = _props[_view.Cols[col].Name];

			// use it if possible
			try
			{
				// If the converter fails, the raw value's ToString is used instead.
				data = pd.Converter.ConvertToString(null, CultureInfo.CurrentCulture, data);
			}
			catch { }

			// convert to string using current culture 
			return data.ToString();
		}

		// get data object in a specific row, -1 if invalid
		internal object GetDataObject(int row)
		{
			// special rows return null, as they are added automatically by the grid (AddNew-row and NewItemPlaceholder)
			int i = RecordIndex(row);
			if (i < 0)
				return null;

			// get row
			return _currencyManager.List[i];
		}

		// get data from data source (row/col relative to Grid)
		internal object GetData(int row, int col)
		{
			try
			{
				// map grid to record coordinates
				int i = RecordIndex(row);
				if (i < 0)
					return null;

				// get object
				object obj = _currencyManager.List[i];

				// get field descriptor
				PropertyDescriptor pd = _props[_view.Cols[col].Name];
				if (pd == null)
				{
					// support for unbound columns (appear as source of property values)
					// the user must add values using SetUnboundValue.
					UnboundValueEventArgs nva = new UnboundValueEventArgs(row, col, null);
					_view.OnGetUnboundValue(nva);
					return nva.Value;
				}

				// get property value
				object v = pd.GetValue(obj);

				// When data are in a dataview, and sorted by an enum field, v could
				// be an int and not the enum type
				if (v != null && v != DBNull.Value 
					&& pd.PropertyType.IsEnum 
					&& pd.PropertyType != v.GetType())
				{
					v = Enum.Parse(pd.PropertyType, v.ToString(), false);
				}
				return v;
			}
			catch (Exception e)
			{
				_view.OnGridError(row, col, e, true);
			}
			return null;
		}

		// set value on data source (row/col relative to Grid)
		// this handles EditData
		internal bool SetData(int row, int col, object value)
		{
			// get row
			int i = RecordIndex(row);
			if (i < 0)
				return false;
			object obj = _currencyManager.List[i];

			// get field descriptor
			PropertyDescriptor pd = _props[_view.Cols[col].Name];

			// no property for this field? (could be an unbound column)
			bool result = false;
			if (pd == null)
			{
				// support for unbound columns (appear as source of property values)
				// the user must add values using SetUnboundValue.
				try
				{
					UnboundValueEventArgs nva = new UnboundValueEventArgs(row, col, value);
					_view.OnSetUnboundValue(nva);
					result = true;
				}
				catch { }
				return result;
			}

			// convert value to property type
			object val = Types.Coerce(value, pd);
			// When coercion fails (null result from a non-null value), the no-change check is
			// skipped and the assignment attempts below run with null.
			if (val != null || value == null)
			{
				// no changes?
				object old = pd.GetValue(obj);
				// Assigning the same value would still open an edit and may raise change events,
				// so it returns early and reports success.
				if (object.Equals(old, val))
					return true;
			}

			// begin editing
			IEditableObject iedit = obj as IEditableObject;
			if (iedit != null)
				iedit.BeginEdit();

			// 1) try a direct assignment
			try
			{
				pd.SetValue(obj, val);
				result = true;
			}
			catch { }

			// 2) if val is null, try assigning DbNull.Value
			// as for others passing null yields to a ADO .NET DataTables "assigned value has wrong type" exception
			if (!result && val == null)
			{
				try
				{
					pd.SetValue(obj, DBNull.Value);
					result = true;
				}
				catch { }
			}

			// 3) retry the assignment (tag #3780)
			if (!result)
			{
				if (val != null || value == null)
				{
					try
					{
						pd.SetValue(obj, val);
						result = true;
					}
					catch { }
				}
			}

			// if all worked out, update currency manager just in case
			if (result)
			{
				// no need to update if this item is not in edit mode
				bool keep = (i == _currencyManager.Position && _view.Focused);
				if (keep)
					_editing = true;

				// unless flag indicates we must keep it for commit later
				if ((_view.EditOptions & EditFlags.DelayedCommit) == 0)
					keep = false;

				if (!keep)
				{
					if (iedit != null)
					{
						try
						{
							 iedit.EndEdit();
						}
						catch (Exception exp)
						{
							 _view.OnGridError(row, col, exp, true);
						}
					}
				}
			}
			return result;
		}

		// synchronize after leaving Grid
		internal void OnLostFocus()
		{
			try
			{
				// only if has pending edit or new item position not fixed
				if (_editing && _currencyManager.Position > -1)
				{
					// not necessarily done by CurrencyManager:
					IEditableObject iedit = _currencyManager.Current as IEditableObject;
					if (iedit != null)
						iedit.EndEdit();
					_currencyManager.EndCurrentEdit();
					_editing = false;
				}
				else
				{
					// if we have pending AddNew, get rid of it (tag #2615)
					GridAddNewHandler nh = _view.AddNewHandler;
					if (nh.GetAllowAddNew() &&
						nh._newIndex > -1 &&
						nh._pending &&
						!nh._editing)
					{
						// the risky thing is _currencyManager.Position suddenly being negative
						// if we remove unfinished added new row at end of currency manager
						// in which case changing Position should solve the problem. (tag #3221)
						int newpos = _currencyManager.Position;
						// Removing an unfinished AddNew item at the end can leave the position
						// negative, so the position is moved to the row before it first.
						if (newpos > 0 &&
							newpos >= _currencyManager.Count - 1)
						{
							_currencyManager.Position = (newpos - 1);
						}
					}
				}
			}
			catch (Exception e)
			{
				_view.OnGridError(_view.Row, _view.Col, e, true);
			}
		}

		// remove data source item at given index (called from Grid)
		internal void RemoveAt(int index) 
		{
			try
			{
				_currencyManager.RemoveAt(index);
			}
			catch (Exception e)
			{
				_view.OnGridError(-1, -1, e, true);
			}
		}

		// insert data source item at given index (called from Grid)
		internal void InsertAt(int indexNew) 
		{
			// only appending is supported when bound
			if (_bindingList != null &&
				indexNew < _currencyManager.Count)
			{
				throw new ArgumentException(C1Localizer.GetString("Cannot insert rows when bound (only appending is supported)."));
			}

			try
			{
				_currencyManager.AddNew(); 
			}
			catch (Exception e)
			{
				_view.OnGridError(-1, -1, e, true);
			}
		}

		// move data source item from old to new index (called from Grid)
		internal void Move(int indexOld, int indexNew) 
		{
			// nothing to do?
			if (indexOld == indexNew) return;

			// items can't be moved in a sorted list
			if (_bindingList != null && 
				_bindingList.SupportsSorting && 
				_bindingList.IsSorted) return;
			object tmp = _currencyManager.List[indexOld];
			_currencyManager.List.RemoveAt(indexOld);
			_currencyManager.List.Insert(indexNew, tmp);
		}

		/// <summary>
		/// Sorts the rows in the grid, according to the specified cols and order.
		/// </summary>
		/// <param name="order">The sort order to apply, or UseColSort to use each column's own sort setting.</param>
		/// <param name="c1">The column index of the first column in the sort expression.</param>
		/// <param name="c2">The column index of the last column in the sort expression.</param>
		internal bool Sort(SortFlags order, int c1, int c2)
		{
			try
			{
				// try to sort the data
				return SortInternal(order, c1, c2);
			}
			catch (Exception e)
			{
				_view.OnGridError(-1, -1, e, true);
				return false;
			}
		}
		internal bool SortInternal(SortFlags order, int c1, int c2)
		{
			// build sort list
			ArrayList list = BuildSortList(order, c1, c2);
			// remove previous sort
			if (list.Count == 0)
			{
				_bindingList.RemoveSort();
				return true;
			}

			// somewhat simpler: if IBindingListView exists (as for DataView), use it.
			// supports multi-column sorting and simplifies things.
			IBindingListView bdv = _bindingList as IBindingListView;
			if (bdv != null && bdv.SupportsAdvancedSorting)
			{
				bdv.ApplySort(new ListSortDescriptionCollection(
					(ListSortDescription[])list.ToArray(typeof(ListSortDescription))));
				return true;
			}

			// try build in sort if this is a list sortable dataview
			DataView dataView = _bindingList as DataView;
			// The sort string is built only for multi-column sorts; a single column goes through
			// ApplySort below.
			if (dataView != null && list.Count > 1)
			{
				// build sort string
				StringBuilder sb = new StringBuilder();
				string fieldName;
				// tag #19758: don't forget to use brackets with spaces
				// tag #23793: don't forget that brackets must be used only if needed
				foreach (ListSortDescription item in list)
				{
					fieldName = item.PropertyDescriptor.Name;
					// Names with spaces need brackets in a DataView sort expression; other names
					// are left plain.
					if (fieldName.IndexOf(" ") > -1)
						fieldName = "[" + fieldName + "]";
					// add separator if appropriate
					if (sb.Length > 0) sb.Append(", ");

					// add field name and sort direction
					sb.Append(fieldName);
					if (item.SortDirection == ListSortDirection.Descending) sb.Append(" DESC");
				}

				// assign the sort string
				dataView.Sort = sb.ToString();
				return true;
			}

			if (_bindingList == null ||
				!_bindingList.SupportsSorting) return false;

			// apply sort order to all columns
			for (int i = list.Count - 1; i >= 0; i--)
			{
				ListSortDescription item = (ListSortDescription)list[i];
				_bindingList.ApplySort(item.PropertyDescriptor, item.SortDirection);
			}
			return true;
		}

		private ArrayList BuildSortList(SortFlags order, int c1, int c2)
		{
			ArrayList list = new ArrayList();
			for (int i = c1; i <= c2; i++)
			{
				// get flags for this column
				Column col = _view.Cols[i];
				// Byte-array columns and columns with no matching property cannot be sorted by the
				// list, so they are skipped.
				if (col.DataType != typeof(byte[]) && 
					col.Name != null && 
					_props[col.Name] != null)
				{
					// add the property to the list as per the current sort order
					SortFlags colsort = order == SortFlags.UseColSort ? col.Sort : order;
					if ((colsort & (SortFlags.Ascending | SortFlags.Descending)) != 0)
					{
						ListSortDirection sd = (colsort & SortFlags.Ascending) != 0 ? ListSortDirection.Ascending : ListSortDirection.Descending;
						list.Add(new ListSortDescription(_props[col.Name], sd));
					}
				}
			}
			return list;
		}

		//------------------------------------------
		// Events called by grid to sync data

		// raised when the data source is not accessible
		private void DataSourceDisposed(Object sender, EventArgs e) 
		{
			// Rebinding to nothing with force set clears the descriptors and rows of a data source
			// that has been disposed.
			SetDataSource(null, new BindingMemberInfo(string.Empty), true);
				// disposing or deleting data source
		}

		// Main entry point for DataSource -> Grid updating
		private void BindingListChanged(Object sender, ListChangedEventArgs e) 
		{
			RowCollection rows;
			int index, oldIndex, col;
			bool ok = false;

			// apply vertical changes
			switch (e.ListChangedType) 
			{
				case ListChangedType.ItemChanged:
					// update item value
					index = GridRowIndex(e.NewIndex);
					if (index < 0) goto case ListChangedType.Reset;

					// try to get column
					col = -1;
					if (e.PropertyDescriptor != null)
						col = _view.Cols.IndexOf(e.PropertyDescriptor.Name);

					// row must be updated
					_view._grid.NotifyViews(GridChangedTypeEnum.RepaintCell, index, col);
					ok = true;
					break;

				case ListChangedType.ItemAdded:
					// get out fast if necessary (tag #2615)
					// below would raise assertion because
					// external index does not change. This situation
					// could arise because of code handling
					// ListChangedType.Reset (from EndEdit or RemoveSort)
					// before the corresponding ListChanged event is actually raised.
					if (_currencyManager.Count == _lastCount) return;

					rows = _view.Rows;
					index = GridRowIndex(e.NewIndex);
					if (index < 0)
					{
						// table may allow EITHER adding NEW items at the end of the list
						// (in which case we must add at the end - 1 display-wise),
						// OR adding EXISTING items (in which case we must add at the end
						// - display-wise - ) (tag 12697)
						index = rows.Count;
						if (_view.AddNewHandler.GetAllowAddNew())
							index--;
					}

					// perform AddNew but do not force data->grid sync (tags #2615 + #2699)
					rows.InsertInternal(index, false);

					// keep track of count or item deleted won't work!
					_lastCount = _currencyManager.Count;

					// this is required because of flexgrid sorting changes (tag #12670)
					if (rows[index].DataIndex != e.NewIndex) 
					{
						goto case ListChangedType.Reset;
					}

					ok = true;
					break;

				case ListChangedType.ItemDeleted:
					index = GridRowIndex(e.NewIndex);
					if (index < 0) goto case ListChangedType.Reset;

					// perform delete but don't force data->grid sync (tag #2615)
					_view.Rows.RemoveInternal(index, false);

					// keep track of current grid pos
					_lastCount = _currencyManager.Count;

					// sync position
					PositionChanged(this, null);
					ok = true;
					break;

				case ListChangedType.ItemMoved:
					index = GridRowIndex(e.NewIndex);
					oldIndex = GridRowIndex(e.OldIndex);

					// rows not found in the grid
					if (index < 0 || oldIndex < 0)
					{
						// refresh if row added or deleted at top-level
						if (oldIndex >= 0 ||
							_currencyManager.Position >= 0) goto case ListChangedType.Reset;
						_currencyManager.Refresh();
						goto case ListChangedType.Reset;
					}

					// remember the selected row
					int rowSel = _view.Row;

					// perform move but don't force data->grid sync (tag #2615)
					rows = _view.Rows;
					rows.MoveInternal(oldIndex, index, false);

					// check indexes/positions
					PositionChanged(this, null);

					// restore the selected row if it was lost
					if (rowSel == index && _view.Row != rowSel) 
					{
						_view.Row = rowSel;
					}

					ok = true;
			        break;

				case ListChangedType.Reset:

					// (set this flag here: for sorting effect sorting to be ignored on PositionChanged:#10688)
					_editing = false;

					// reset mouse handler so next mouse down wont trigger mouse tracker. (tag : 17463)
					_view._mouseHandler.ResetMouse(); 

					// force drawings off while we update
					int rowsBefore, rowsAfter;
					bool prevRedraw = _view.Redraw;
					_view.Redraw = false;
					try
					{
						// On external IBindingList Clear, flexgrid AddNew items make extra 
						// row protrude from the end.
						rows = _view.Rows;
						// The AddNew row is an extra grid row with no record, so the expected row
						// count is the fixed rows plus the records plus this offset.
						int ofs = _view.AddNewHandler.GetAllowAddNew() ? 1 : 0;
						rowsBefore = rows.Count;
						rowsAfter = rows.Fixed + _currencyManager.Count;

						// change row count
						if (rows.Count != rowsAfter + ofs || rows.MaxNodeLevel > -1)
						{
							int rfix = rows.Frozen;
							rows.SetCount(rows.Fixed, false);
							rows.SetCount(rowsAfter, false);
							rows.SetFrozen(rfix, false);
						}
                        
 						// keep track of count if resent:
						_lastCount = _currencyManager.Count;

						// sync position after full content change
						PositionChanged(this, null);

						if (_view.Row >= 0 && _view.SelectionMode == SelectionModeEnum.ListBox)
							_view.Rows[_view.Row].SetFlags(RowColFlags.Selected, true);

						bool hasRows = rows.Count > rows.Fixed;

						// autosize?
						if (!(rowsBefore > rows.Fixed + ofs) && hasRows && _view.AutoResize)
						{
							_view.AutoSizeCols();
						}	
					}
					finally
					{
						_view.Redraw = prevRedraw;
					}
					ok = true;
					break;

				case ListChangedType.PropertyDescriptorAdded:
					// get updated list of property descriptors
					_props = _currencyManager.GetItemProperties();

					// create column from last attributes
					AddColumn(_props[_props.Count - 1]);

					// must allocate and bind new column
					ok = true;
					break;

				case ListChangedType.PropertyDescriptorDeleted:
					// must find the missing property
					PropertyDescriptorCollection props = _currencyManager.GetItemProperties();
					int j = 0;
					// The first position where the old and new collections differ marks the
					// deleted property; if the deleted one was last, nothing differs, j reaches
					// the end and the fallback refresh runs.
					for (; j < props.Count; j++)
					{
						if (!_props[j].Equals(props[j]))
						{
							break;
						}
					}
					if (j < props.Count)
					{
						// find column
						Column colDel = _view.Cols[_props[j].Name];
						if (colDel != null)
						{
							// delete column
							_view.Cols.Remove(colDel.Index);

                            // assign new descriptors
							_props = props;

							ok = true;
						}
					}
					break;
			}

			// keep track of count or item deleted won't work!
			_lastCount = _currencyManager.Count;

			// update sort (when inherited from otherwise sorted parent: tag 14050)
			UpdateSortGlyph();

			// fall back if sync operation was not successful
			if (!ok)
			{
				// messy... let's just try to update contents
				RefreshData(_view, true);
				return;
			}

			// notify
			_view.OnDataRefresh(e);
		}

		// current item may be edited..
		private void CurrencyItemChanged(Object sender, ItemChangedEventArgs e) 
		{
			// update contents
			if (e.Index < 0)
			{
				// the list behind the currency manager may have changed
				if (_bindingList == _currencyManager.List) return;

				if (_bindingList != null && 
					_bindingList.SupportsChangeNotification)
					_bindingList.ListChanged -=
						new ListChangedEventHandler(BindingListChanged);
				_bindingList = _currencyManager.List as IBindingList;
				if (_bindingList != null && 
					_bindingList.SupportsChangeNotification)
					_bindingList.ListChanged +=
						new ListChangedEventHandler(BindingListChanged);

				// inherited Reset
				ListChangedEventArgs eVirtual =
					new ListChangedEventArgs(
					ListChangedType.Reset, -1, -1);
				BindingListChanged(this, eVirtual);
			}
			else if (_bindingList == null || !_bindingList.SupportsChangeNotification)
			{
				// pass external change event
				ListChangedEventArgs eLocal =
					new ListChangedEventArgs(
					ListChangedType.ItemChanged,
					e.Index, e.Index);
				BindingListChanged(this, eLocal);
			}
		}

		// position changed (called on active cell focus change too) ->
		// set FlexGrid.Row
		private void PositionChanged(Object sender, EventArgs e) 
		{
			// ignore changes while the item count is out of sync
			if (_currencyManager.Count != _lastCount) return;

			int p = _currencyManager.Position;
			// bound list may be empty...
			if (p < 0)
			{
				_view.Row = -1;
				return;
			}

			int rowOld = _view.Row;
			int row = GridRowIndex(p);
			if (row >= 0 && rowOld != row)
			{
				_view.Select(row, _view.Col);
			}
		}

		//------------------------------------------
		// Helper functions

		// attempt to sync data from outside world to grid
		internal void UpdateCursor()
		{
			// commit pending operations on active row ------------
			int indexOld = _currencyManager.Position;

			// update current pos on data source
			// eg for DataView controlled by Flexgrid tab strip (tag #4483)
			int indexNew = RecordIndex(_view.Row);

			// update grid currency
			if (indexOld != indexNew)
			{
				try
				{
					// The pending edit on the old record is committed before the position moves,
					// so it is not carried over to the new row.
					if (_currencyManager.Position > -1 && _editing)
					{
						IEditableObject iedit = _currencyManager.Current as IEditableObject;
						if (iedit != null)
							iedit.EndEdit();
						_currencyManager.EndCurrentEdit();
					}
					if (indexNew >= 0)
					{
						_currencyManager.Position = indexNew;
					}
				}
				catch (Exception exp)
				{
					// After a failed move, the grid selection is put back in line with the
					// currency manager's actual position.
					PositionChanged(this, null);

					// in case the mouse is used to select a bogus table
					// cell. Prevent leftover mouse events to select cells.
					_view._mouseHandler.ResetMouse();

					_view.OnGridError(_view.Row, _view.Col, exp, true);

				}
				
			}
		}

		// convert data source index to grid coordinates
		internal int GridRowIndex(int dataIndex) 
		{
			if (dataIndex < 0) return -1;
			RowCollection rows = _view.Rows;
			rows.Update(); // essential to keep in-sync with addnew [rg+]
			// A record cannot sit above grid row dataIndex plus the fixed rows, because each
			// record has at most one row, so the search starts there. For example, record 3 with
			// one fixed row is searched from row 4 upward.
			for (int i = dataIndex + rows.Fixed; i < rows.Count; i++) 
			{
				if (rows[i]._dataIndex == dataIndex) return i;
			}
			return -1;
		}

		// convert grid row index to data source index
		internal int RecordIndex(int rowIndex) 
		{
			// check row index
			if (rowIndex < 0) return -1;

			// gotta be valid on existing Row unless flag
			int dataIndex = _view.Rows[rowIndex].DataIndex;
			// The AddNew row and placeholder rows carry a data index at or beyond the record
			// count, and this maps them to -1.
			if (dataIndex >= _currencyManager.Count)
			{
				return -1;
			}
			return dataIndex;
		}

		// convert column name into index (-1 if not found)
		internal int ColumnIndex(string name) 
		{
			if (name == null) return -1;
			PropertyDescriptor pd = _props[name];
			if (pd == null) return -1;
			return _props.IndexOf(pd);
		}

		internal void ThrowInvalidAction()
		{
			throw new NotSupportedException(C1Localizer.GetString("Action not supported in bound mode."));
		}

		//------------------------------------------
		// IC1DataSource
		public int GetFirstVisibleRow() 
		{
			return RecordIndex(_view.TopRow);
		}
		public int GetVisibleRowCount() 
		{
			// This is a difference of record indexes, so it is -1 or off when the top or bottom
			// row is not a data row.
			return RecordIndex(_view.BottomRow) - RecordIndex(_view.TopRow);
		}
		public void ScrollToRow(int firstVisibleRow, int rowCount) 
		{
			int n = _currencyManager.List.Count;
			if (rowCount != n) 
			{
				// Scales the position from the caller's row count to this list. For example, row
				// 50 of 100 in a list of 40 gives 50 * 40 / 100 = 20.
				firstVisibleRow = firstVisibleRow * n / rowCount;
			}
			if (firstVisibleRow >= n) 
			{
				firstVisibleRow = n;
			}
			_view.TopRow = GridRowIndex(firstVisibleRow);
			int value = RecordIndex(_view.TopRow);
			if (value != _currencyManager.Position) 
			{
				_currencyManager.Position = value;
			}
		}
		//------------------------------------------

		// update count upon currency item change
		internal /* tag 12263 */ int _lastCount = -1;
	}
}
