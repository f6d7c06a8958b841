using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Res = C1.Win.BrateTra.RuntimeStrings;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using C1.Data;
using C1.Win.BrateTra.Util;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace C1.Win.BrateTra
{
#pragma warning disable 1591
    #region class GridDataSource
    internal class GridDataSource
    {
        // fields
        internal BrateTraBase _view;
        internal object _dataSource;
        internal CurrencyManager _currencyManager;
        internal BindingMemberInfo _bindingMember;
        internal IBindingList _bindingList;
        internal PropertyDescriptorCollection _props;
        internal IC1DataSource _c1DataSource;
        internal bool _editing;
        internal bool _supportsChangeNotification;
        private bool _settingDataSource;
        internal int _lastCount = -1;

        /// <summary>
        /// The returned list should not be modified.
        /// </summary>
        /// <returns></returns>
        internal object GetDataSource()
        {
            return _dataSource;
        }

        internal void SetDataSource(BrateTraBase view, object newValue)
        {
            _view = view;
            if (newValue == null)
                _bindingMember = new BindingMemberInfo(string.Empty);
            SetDataSource(newValue, _bindingMember, false);
        }
        internal BindingMemberInfo GetDataMember()
        {
            return _bindingMember;
        }
        internal void SetDataMember(BrateTraBase view, string newValue)
        {
            _view = view;

            BindingMemberInfo oldValue = _bindingMember;
            try
            {
                SetDataSource(_dataSource, new BindingMemberInfo(newValue), false);
            }
            catch (Exception ex)
            {
                _view.OnGridError(-1, -1, ex, true);
                _bindingMember = oldValue;
                return;
            }
        }

        internal void SetDataBinding(BrateTraBase view, object dataSource, string dataMember)
        {
            _view = view;

            object oldDs = _dataSource;
            BindingMemberInfo oldBM = _bindingMember;

            try
            {
                SetDataSource(dataSource, new BindingMemberInfo(dataMember), false);
            }
            catch (Exception ex)
            {
                _view.OnGridError(-1, -1, ex, true);
                _dataSource = oldDs;
                _bindingMember = oldBM;
            }
        }

        internal void RefreshData(BrateTraBase view, bool force)
        {
            _view = view;
            SetDataSource(_dataSource, _bindingMember, force);
        }

        internal void Dispose()
        {
            if (_dataSource is IComponent)
                ((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);

            if (_bindingList != null && _bindingList.SupportsChangeNotification)
                _bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);

            if (_currencyManager != null)
            {
                _currencyManager.PositionChanged -= new EventHandler(PositionChanged);
                _currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyItemChanged);
            }

            _dataSource = null;
            _bindingList = null;
            _currencyManager = null;
        }

        // methods ..............................................................

        #region ** methods

#pragma warning disable 1591

        // SETS THE CURRENT DATA CONTEXT.
        // ds            - Arbitrary object that contains the data source.
        // bm            - The member within the data source to use as data.
        // force         - Indicates that the data binding should be rebuild, even 
        //                  if the parameters didn't change.
        protected void SetDataSource(object ds, BindingMemberInfo bm, bool force)
        {
            bool dataSourceChanged = !object.ReferenceEquals(ds, _dataSource);
            bool bindingMemberChanged = !_bindingMember.Equals(bm);

            // bug fix #26196R55: can be re entered from call to OnGridError!
            if (_settingDataSource)
                return;
            _settingDataSource = true;
            try
            {
                // Finish editing before resolving existing binding, otherwise the final 
                // update of the row can fail. 
                // For example, ADO.NET does not allow updating rows added by the CurrencyManager 
                // after the list source for a BindingSource is changed.
                // Also, on DataSet.Grid sample test changes to other datasource if there is a new added row.
                if (_view != null)
                {
                    _view.FinishEditing(true);

                    _view.AddNewHandler.Reset();
                }

                if (_dataSource is IComponent)
                    ((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);

                _dataSource = ds;
                _bindingMember = bm;

                if (_dataSource is IComponent)
                    ((IComponent)_dataSource).Disposed += new EventHandler(DataSourceDisposed);

                IBindingList newBindingList = null;
                CurrencyManager newCurrencyManager = null;

                // 120336 We can't bind to a null data source and when grid is 
                // designmode CurrencyManager() can't be obtained.
                BindingContext bc = _view.BindingContext;
                // Without a binding context, one is created only once the grid is initialized; in
                // design mode no CurrencyManager can be obtained, so binding is skipped.
                if (bc == null && _view.Initialized)
                    bc = new BindingContext();

                if (ds != null && ds != Convert.DBNull && bc != null)
                {
                    try
                    {
                        newCurrencyManager = (CurrencyManager)bc[ds, bm.BindingMember];
                    }
                    catch (Exception ex)
                    {
                        // Cleared before OnGridError because that handler may set a new data
                        // source, which would otherwise be ignored by the re-entry guard.
                        _settingDataSource = false; // bug fix #26196R55: can be re entered from call to OnGridError!
                        _view.OnGridError(-1, -1, ex, true);
                        return;
                    }
                    newBindingList = newCurrencyManager.List as IBindingList;
                }

                _c1DataSource = null;
                if (newBindingList != null)
                {
                    _c1DataSource = LateBindingIC1DataSource.GetDataSource(newBindingList);
                    if (_c1DataSource != null)
                        _c1DataSource.SetBoundControl(this, _view.Name);
                }

                // Event handlers are moved only when the manager or list object actually changed,
                // so rebinding to the same source does not subscribe twice.
                if ((!object.ReferenceEquals(_currencyManager, newCurrencyManager)) || (!object.ReferenceEquals(_bindingList, newBindingList)))
                {
                    if (_bindingList != null && _bindingList.SupportsChangeNotification)
                        _bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);

                    if (_currencyManager != null)
                    {
                        _currencyManager.PositionChanged -= new EventHandler(PositionChanged);
                        _currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyItemChanged);
                    }

                    _currencyManager = newCurrencyManager;
                    _bindingList = newBindingList;
                    _supportsChangeNotification = false;

                    if (_currencyManager != null)
                    {
                        _currencyManager.PositionChanged += new EventHandler(PositionChanged);
                        _currencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyItemChanged);
                    }

                    if (_bindingList != null && _bindingList.SupportsChangeNotification)
                    {
                        _bindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);
                        _supportsChangeNotification = true;
                    }
                }

                // issue 75508: rebind if CM not null and props = null:
                if (_currencyManager != null && _props == null)
                    force = true;

                if (dataSourceChanged || bindingMemberChanged || force)
                    BindGrid();

                if (_currencyManager == null)
                {
                    if (_view != null)
                    {
                        // NOTE: FilterDefinition = null does not only clear 
                        // the filter, but also notfies Columns and Rows 
                        // that a filter change has happened:
                        _view.FilterDefinition = null;
                        _view.GridModel.NotifyViews(GridChangedTypeEnum.GridChanged);
                    }
                }
            }
            finally
            {
                _settingDataSource = false;
            }
        }
        protected void BindGrid()
        {
            if (_currencyManager == null)
            {
                if (_props != null && _view != null)
                {
                    _props = null;
                    _view.Clear(ClearFlags.Content);
                    // design time behavior:
                    if (_view.GetDesignMode())
                    {
                        foreach (Column c in _view.Cols)
                        {
                            // doing it only if the column is bound:
                            if (c.Name != null) 
                            {                                
                                c.Name = null;
                                c.DataType = null;
                                c.Style = null;
                            }
                        }                        
                    }
                    _view.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
                return;
            }

            try
            {
                _view.BeginUpdate();

                _props = _currencyManager.GetItemProperties();

                // issue 75508: do not touch Frozen on rows!:
                int frozen0 = _view.Rows.Frozen;
                // Cutting rows down to the fixed rows first discards every old data row before the
                // new count is set; the saved Frozen count is put back because SetCount can change
                // it.
                _view.Rows.SetCount(_view.Rows.Fixed, false);
                _view.Rows.SetCount(_view.Rows.Fixed + GetDataRowCount(), false);
                _view.Rows.Frozen = frozen0;
                
                // Recording the count before PositionChanged runs lets that handler select the
                // current row instead of treating the count as still changing.
                _lastCount = _currencyManager.Count;

                if (_view._autoGenColumns)
                {
                    if (!_view.Initializing)
                    {
                        // do not touch Frozen on cols, V2:54852
                        int frozen1 = _view.Cols.Frozen;

                        _view.Cols.SetCount(_view.Cols.Fixed, false);

                        foreach (PropertyDescriptor pd in _props)
                            AddColumn(pd);

                        _view.Cols.Frozen = frozen1;
                    }
                    else
                    {
                        foreach (PropertyDescriptor pd in _props)
                            ApplyDataAttributes(pd);
                    }
                }

                int i = _view.Col;
                // The previous column index may be beyond the new column count; -1 then clears the
                // column selection.
                if (i >= _view.Cols.Count)
                    i = -1;
                _view.Select(-1, i);
                // Called directly so the grid row follows the manager's current record after a
                // rebind.
                PositionChanged(this, null);

                // If not selected we reset the left column to fixed. Otherwise
                // data binding and autosize does not work correctly. Also change
                // of data source should always start at fixed left.
                // Do not do it during Initializing, since column.Visible is not set yet, 
                // 
                // issue 51101: Changed the check to UpdateCount to check if the view is somwhere 
                // between BeginUpdate and UpdateEnd. This should fix the topleftcol reset scenario 
                // and should not cause any other problems.
                if (_view.LeftCol > _view.Cols.Fixed + _view.Cols.Frozen && _view.UpdateCount <= 1)
                    _view.LeftCol = 0;

                // update sort glyph:
                UpdateSortGlyph();

                if (!_view.Initializing && _view.AutoResize)
                    _view.AutoSizeCols();
            }
            finally
            {
                _view.EndUpdate();
            }
            _view.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        internal void AddColumn(PropertyDescriptor pd)
        {
            Column col = _view.Cols.Add();
            col.Name = pd.Name;
            col.Caption = pd.DisplayName;
            col.AllowEditing = !pd.IsReadOnly;
            col.DataType = pd.PropertyType;
            col.Visible = true;

            // Binary and list-valued properties cannot be shown as cell text, so their columns are
            // hidden and read-only.
            if (col.DataType == typeof(byte[]) ||
                typeof(IList).IsAssignableFrom(col.DataType))
            {
                col.Visible = col.AllowEditing = false;
            }

            if (typeof(Image).IsAssignableFrom(col.DataType))
            {
                col.AllowEditing = false;
            }

            if (_currencyManager != null)
            {
                // For a DataView the DataColumn caption replaces the descriptor's display name;
                // attribute captions applied afterwards still take precedence.
                System.Data.DataView dv = _currencyManager.List as System.Data.DataView;
                if (dv != null && dv.Table.Columns.Contains(pd.Name))
                {
                    DataColumn dc = dv.Table.Columns[pd.Name];
                    col.Caption = dc.Caption;
                }
            }

            ApplyDataAttributes(pd);
        }

        // applies data attributes to the given column (DataAnnotations, C1Data Column, item-list)
        private void ApplyDataAttributes(PropertyDescriptor pd)
        {
            Column c = _view.Cols[pd.Name];
            if (c != null)
            {
                IDictionary dct = GetColumnStyleInfo(pd);

                if (dct != null)
                {
                    if (dct.Contains("Caption"))
                    {
                        c.Caption = ((string)dct["Caption"]);
                    }

                    if (dct.Contains("Visible"))
                    {
                        c.Visible = ((bool)dct["Visible"]);
                    }

                    if (dct.Contains("AllowEditing"))
                    {
                        c.AllowEditing = ((bool)dct["AllowEditing"]);
                    }

                    if (dct.Contains("Format"))
                    {
                        c.Format = ((string)dct["Format"]);
                    }

                    // Each validation rule is created only when at least one of its keys is
                    // present, so columns without annotations get no rules.
                    if (dct.Contains("AllowEmptyStrings") || dct.Contains("RequiredErrorMessage"))
                    {
                        RequiredRule rule = new RequiredRule();

                        if (dct.Contains("AllowEmptyStrings"))
                        {
                            rule.AllowEmptyStrings = ((bool)dct["AllowEmptyStrings"]);
                        }

                        if (dct.Contains("RequiredErrorMessage"))
                        {
                            rule.ErrorMessage = ((string)dct["RequiredErrorMessage"]);
                        }

                        c.EditorValidation?.Add(rule);
                    }

                    if (dct.Contains("MinimumLength") || dct.Contains("MaximumLength") || dct.Contains("StringLengthErrorMessage"))
                    {
                        StringLengthRule rule = new StringLengthRule();

                        if (dct.Contains("MinimumLength"))
                        {
                            rule.MinimumLength = ((int)dct["MinimumLength"]);
                        }

                        if (dct.Contains("MaximumLength"))
                        {
                            rule.MaximumLength = ((int)dct["MaximumLength"]);
                        }

                        if (dct.Contains("StringLengthErrorMessage"))
                        {
                            rule.ErrorMessage = ((string)dct["StringLengthErrorMessage"]);
                        }

                        c.EditorValidation?.Add(rule);
                    }

                    if (dct.Contains("Minimum") || dct.Contains("Maximum") || dct.Contains("RangeErrorMessage"))
                    {
                        RangeRule rule = new RangeRule();

                        if (dct.Contains("Minimum"))
                        {
                            rule.Minimum = dct["Minimum"];
                        }

                        if (dct.Contains("Maximum"))
                        {
                            rule.Maximum = dct["Maximum"];
                        }

                        if (dct.Contains("RangeErrorMessage"))
                        {
                            rule.ErrorMessage = ((string)dct["RangeErrorMessage"]);
                        }

                        c.EditorValidation?.Add(rule);
                    }

                    if (dct.Contains("OtherProperty") || dct.Contains("CompareErrorMessage"))
                    {
                        CompareRule rule = new CompareRule();

                        if (dct.Contains("OtherProperty"))
                        {
                            rule.OtherProperty = ((string)dct["OtherProperty"]);
                        }

                        if (dct.Contains("CompareErrorMessage"))
                        {
                            rule.ErrorMessage = ((string)dct["CompareErrorMessage"]);
                        }

                        c.EditorValidation?.Add(rule);
                    }

                    if (dct.Contains("EditMask"))
                    {
                        c.EditMask = ((string)dct["EditMask"]);
                    }

                    if (dct.Contains("HorizontalAlignment"))
                    {
                        // Alignment codes map 0 to general, 1 and 4 to left, 2 to center and 3 to
                        // right; any other code leaves TextAlign as it was.
                        switch ((int)dct["HorizontalAlignment"])
                        {
                            case 0:
                                c.TextAlign = TextAlignEnum.GeneralCenter;
                                break;
                            case 1:
                            case 4:
                                c.TextAlign = TextAlignEnum.LeftCenter;
                                break;
                            case 2:
                                c.TextAlign = TextAlignEnum.CenterCenter;
                                break;
                            case 3:
                                c.TextAlign = TextAlignEnum.RightCenter;
                                break;
                        }
                    }

                    if (dct.Contains("ItemList") && dct.Contains("ItemListIsLookup"))
                    {
                        // A lookup list maps the "Value" column to "DisplayValue"; a plain list
                        // maps each entry key to its own text.
                        if ((bool)dct["ItemListIsLookup"])
                        {
                            ITypedList itemDT = dct["ItemList"] as ITypedList;
                            if (itemDT != null)
                            {
                                // do we need to dispose this?
                                MultiColumnDictionary lookupMap = new MultiColumnDictionary(itemDT, "Value", new string[] { "DisplayValue" }, 0);
                                c.DataMap = lookupMap;
                            }
                        }
                        else
                        {
                            IList itemList = dct["ItemList"] as IList;
                            if (itemList != null)
                            {
                                System.Collections.Specialized.ListDictionary lookupMap = new ListDictionary();
                                foreach (DictionaryEntry entry in itemList)
                                    lookupMap[entry.Key] = entry.Key.ToString();
                                c.DataMap = lookupMap;
                            }
                        }
                    }
                }
            }
        }

        private IDictionary GetColumnStyleInfo(PropertyDescriptor pd)
        {
            // check if C1Data provider has info:
            MethodInfo mi = pd.GetType().GetMethod("C1DataGetColumnInfo");
            if (mi != null && mi.GetParameters().Length == 0)
            {
                try
                {
                    return mi.Invoke(pd, null) as IDictionary;
                }
                catch { }
            }
            
            // check attributes:
            Dictionary<string, object> dct = null;
            // Later attributes overwrite earlier keys, so with a DisplayAttribute having both
            // values ShortName wins over Name for the caption.
            foreach (Attribute att in pd.Attributes)
            {
                if (att is DisplayNameAttribute)
                {
                    AddAttribute(ref dct, att, "DisplayName", "Caption");
                    continue;
                }
                if (att is DisplayAttribute)
                {
                    AddAttribute(ref dct, att, "Name", "Caption");
                    AddAttribute(ref dct, att, "ShortName", "Caption");
                    AddAttribute(ref dct, att, "AutoGenerateField", "Visible");
                    continue;
                }
                if (att is DisplayFormatAttribute)
                {
                    AddAttribute(ref dct, att, "DataFormatString", "Format");
                    continue;
                }
                if (att is EditableAttribute)
                {
                    AddAttribute(ref dct, att, "AllowEdit", "AllowEditing");
                    continue;
                }
                if (att is RequiredAttribute)
                {
                    AddAttribute(ref dct, att, "AllowEmptyStrings", "AllowEmptyStrings");
                    AddAttribute(ref dct, att, "ErrorMessage", "RequiredErrorMessage");
                    continue;
                }
                if (att is StringLengthAttribute)
                {
                    AddAttribute(ref dct, att, "MinimumLength", "MinimumLength");
                    AddAttribute(ref dct, att, "MaximumLength", "MaximumLength");
                    AddAttribute(ref dct, att, "ErrorMessage", "StringLengthErrorMessage");
                    continue;
                }
                if (att is RangeAttribute)
                {
                    if (dct == null)
                        dct = new Dictionary<string, object>();
                    RangeAttribute ra = (RangeAttribute)att;
                    // Range limits are coerced to the attribute's operand type so they compare
                    // with typed cell values.
                    dct["Minimum"] = Types.Coerce(ra.Minimum, ra.OperandType, true);
                    dct["Maximum"] = Types.Coerce(ra.Maximum, ra.OperandType, true);
                    AddAttribute(ref dct, att, "ErrorMessage", "RangeErrorMessage");
                    continue;
                }
                if (att is CompareAttribute)
                {
                    AddAttribute(ref dct, att, "OtherProperty", "OtherProperty");
                    AddAttribute(ref dct, att, "ErrorMessage", "CompareErrorMessage");
                    continue;
                }
            }
            return dct;          
        }

        /// <summary>
        /// Null values and properties that fail to read are skipped; the dictionary is created only
        /// when a first value is stored, so a property with no usable attributes returns null.
        /// </summary>
        private void AddAttribute(ref Dictionary<string, object> dct, object att, string attProp, string colProp)
        {
            PropertyInfo pi = att.GetType().GetProperty(attProp);
            if (pi != null)
            {
                try
                {
                    object val = pi.GetValue(att, null);
                    if (val != null)
                    {
                        if (dct == null)
                            dct = new Dictionary<string, object>();
                        dct[colProp] = val;
                    }
                }
                catch { }
            }
        }

        internal bool UpdateSortGlyph()
        {
            GridModel model = _view.GridModel;
            // Sort markers are cleared first, so a grid bound to an unsorted list shows none.
            model.LastSortedColumns = new List<Column>();
            if (_bindingList == null || !_bindingList.SupportsSorting || !_bindingList.IsSorted)
                return false;

            PropertyDescriptor pd = _bindingList.SortProperty;
            IBindingListView blv = _bindingList as IBindingListView;
            if (pd == null && blv == null)
                return false;

            var sortIndexes = new List<int>();
            var sortOrders = new List<SortFlags>();
            // An IBindingListView can sort on several columns; only sort columns that exist in the
            // grid are marked.
            if (blv != null && blv.SortDescriptions != null)
            {
                // an IBindingListView can be sorted by several columns, so collect all of them
                for (var i = 0; i < blv.SortDescriptions.Count; i++)
                {
                    pd = blv.SortDescriptions[i].PropertyDescriptor;
                    if (pd != null)
                    {
                        var column = _view.Cols[pd.Name];
                        if (column != null)
                        {
                            sortIndexes.Add(column.Index);
                            sortOrders.Add(blv.SortDescriptions[i].SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending);
                        }
                    }
                }
            }
            else if (pd != null)
            {
                var column = _view.Cols[pd.Name];
                if (column != null)
                {
                    sortIndexes.Add(column.Index);
                    sortOrders.Add(_bindingList.SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending);
                }
            }
            if (sortIndexes.Count == 0)
                return false;
            model.ShowSortAt(sortOrders, sortIndexes);

            return true;
        }

        // converts data to string
        // returns: the converted string, or the value's own string if conversion fails
        internal string ConvertToString(object data, int col)
        {
            PropertyDescriptor prop = _props[_view.Cols[col].Name];
            try
            {
                data = prop.Converter.ConvertToString(null, CultureInfo.CurrentCulture, data);
            }
            catch
            {
                // probably not implemented
            }
            // Throws when the data is null; if conversion fails, the value's own ToString is used.
            return data.ToString();
        }

        // gets the DataObject at the given row
        // returns: Object, or null if row is not data
        internal object GetDataObject(int row)
        {
            int index = RecordIndex(row);
            if (index < 0)
                return null;

            if ((_currencyManager != null) && (_currencyManager.List != null)
                && (index < _currencyManager.List.Count))
            {
                return _currencyManager.List[index];
            }

            return null;
        }

        // gets the data at the given position
        internal object GetData(int row, int col)
        {
            try
            {
                int index = RecordIndex(row);
                if (index < 0)
                    return null;

                object dataObject = _currencyManager.List[index];
                string fieldName = GetFieldNameByPos(row, col);
                PropertyDescriptor prop = _props[fieldName];
                if (prop == null)
                {
                    var ea = new UnboundValueEventArgs(row, col, null);
                    _view.OnGetUnboundValue(ea);
                    return ea.Value;
                }

                object data = prop.GetValue(dataObject);

                // bug fix #77190: check for missed enum value (like when client-server-client deserializing):
                if (data != null && data != DBNull.Value && 
                    prop.PropertyType.IsEnum && prop.PropertyType != data.GetType())
                {
                    data = Enum.Parse(prop.PropertyType, data.ToString(), false);
                }

                return data;
            }
            catch (Exception e)
            {
                _view.OnGridError(row, col, e, true);
            }
            return null;
        }

        // sets the data at the given position
        // returns: true if ok, else data is not set
        internal bool SetData(int row, int col, object value)
        {
            int index = RecordIndex(row);
            if (index < 0)
                return false;

            object dataObject = _currencyManager.List[index];
            string fieldName = GetFieldNameByPos(row, col);
            PropertyDescriptor prop = _props[fieldName];
            bool wasSet = false;
            if (prop == null)
            {
                try
                {
                    var ea = new UnboundValueEventArgs(row, col, value);
                    _view.OnSetUnboundValue(ea);
                    wasSet = true;
                }
                catch { }
                return wasSet;
            }
            object data = Types.Coerce(value, dataObject, prop);

            // #98570 No-op behavior
            if (data != null || value == null)
            {
                if (object.Equals(prop.GetValue(dataObject), data))
                    return true;
            }

            IEditableObject eo = dataObject as IEditableObject;
            if (eo != null)
                eo.BeginEdit();
            try
            {
                prop.SetValue(dataObject, data);
                wasSet = true;
            }
            catch
            {
            }

            // Issue V2:56035 (track: 59381).
            if (!wasSet && data == null)
            {
                try
                {
                    prop.SetValue(dataObject, DBNull.Value);
                    wasSet = true;
                }
                catch { }
            }

            // Issue track:57749 (V2:53057).
            if (!wasSet)
            {
                if (data != null || value == null)
                {
                    try
                    {
                        prop.SetValue(dataObject, data);
                        wasSet = true;
                    }
                    catch
                    { }
                }
            }
            if (wasSet)
            {
                // the current row (or the new row being edited) stays in edit mode
                bool delayCommit = index == _currencyManager.Position && _view.Focused;
                delayCommit |= _view.AddNewHandler._editing && _view.AddNewHandler._editingRow == row;
                if (delayCommit)
                    _editing = true;

                // V2:54285: always commit when not DelayedCommit
                if ((_view.EditOptions & EditFlags.DelayedCommit) == 0)
                    delayCommit = false;

                if (eo != null && !delayCommit)
                {
                    try
                    {
                        eo.EndEdit();
                    }
                    catch (Exception e)
                    {
                        _view.OnGridError(row, col, e, true);
                        CancelEditOnConstraintException(eo, e);
                    }
                }
            }
            return wasSet;
        }

        // called after editing has ended
        internal void OnLostFocus()
        {
            IEditableObject eo = null;
            try
            {
                if (_editing && 0 <= _currencyManager.Position)
                {
                    eo = _currencyManager.Current as IEditableObject;
                    if (eo != null)
                    {
                        eo.EndEdit();
                    }
                    _currencyManager.EndCurrentEdit();
                    _editing = false;
                }
                else
                {
                    GridAddNewHandler h = _view.AddNewHandler;
                    // An untouched add-new row left at the end is not kept current: the position
                    // moves back one record when focus leaves.
                    if (h.GetAllowAddNew() && h._newIndex > -1 && h._newRowIsEmpty && !h._editing && (_currencyManager.Position > 0 && _currencyManager.Position >= _currencyManager.Count - 1))
                        _currencyManager.Position--;
                }
            }
            catch (Exception ex)
            {
                _view.OnGridError(_view.Row, _view.Col, ex, true);
                CancelEditOnConstraintException(eo, ex);
            }                
        }
        
        internal void RemoveAt(int index, bool isNew = false)
        {
            try
            {              
                if (isNew)
                {
                    _currencyManager.CancelCurrentEdit();
                }
                else
                {
                    _currencyManager.RemoveAt(index);
                }
            }
            catch (Exception ex)
            {
                _view.OnGridError(-1, -1, ex, true);
            }
        }

        internal void InsertAt(int indexNew)
        {
            // Issue track:41300, etc. Cannot call AddNew() on a FormView.
            if (_bindingList != null)
            {
                // NOTE: If the list is sorted, the position passed to 
                // AddNew is ignored (Arrr). Also using Insert() is not possible either, 
                // since the list SupportsSorting implies that the IList.Insert() method
                // is not implemented (throws an exception).
                if (indexNew < this.GetDataRowCount())
                    throw new ArgumentException(Res.Errors.CannotInsertRowsIfBound);
            }
            try
            {
                _currencyManager.AddNew();
            }
            catch (Exception ex)
            {
                _view.OnGridError(-1, -1, ex, true);
            }
        }

        internal void Move(int indexOld, int indexNew)
        {
            if (indexOld == indexNew)
                return;

            // Issue track:41300
            // Cannot call Insert() or RemoveAt() if bound (throws an exception).

            // NOTE: If the list is sorted, the position passed to AddNew is ignored (Arrr). 
            // Also using Insert() is not possible either, since the list SupportsSorting 
            // implies that the IList.Insert() method is not implemented (throws an exception).
            // I.e. we cannot support the Move() method in this scenario, return, to prevent 
            // exception from headless datasource when items are moved.
            if (_bindingList != null && _bindingList.SupportsSorting && _bindingList.IsSorted)
                return;

            DataView dv = _currencyManager.List as DataView;
            if (dv != null)
            {
                // A DataRow cannot be reinserted once removed, so its values are copied into a new
                // row before the old one is deleted; the new row is then Added rather than
                // Modified.
                DataRow rOld = dv.Table.NewRow();
                rOld.ItemArray = dv.Table.Rows[indexOld].ItemArray;
                dv.Table.Rows.RemoveAt(indexOld);
                dv.Table.Rows.InsertAt(rOld, indexNew);
            }
            else
            {
                object item = _currencyManager.List[indexOld];
                _currencyManager.List.RemoveAt(indexOld);
                _currencyManager.List.Insert(indexNew, item);
            }
        }

        // sorts the list
        // sortColumnIndexes : Column indexes to sort on
        internal bool Sort(SortFlags order, IEnumerable<int> sortColumnIndexes)
        {
            // note: must not use BindList which will hide the view wrapper
            try
            {
                return SortInternal(order, sortColumnIndexes);
            }
            catch (Exception e)
            {
                _view.OnGridError(-1, -1, e, true);
                return false;
            }
        }

        internal bool SortInternal(SortFlags order, IEnumerable<int> sortColumnIndexes)
        {
            List<ListSortDescription> sorts = BuildSortList(order, sortColumnIndexes);

            // If there are any groups, then we don't automatically delegate to the datasource
            // Instead, we update the group criteria, which will cause that criteria to be imposed (whether via datasource or via our in-build sorting logic)
            // This is consistent with the LayoutView
            IList<GroupDescription> groupDescs = _view.GroupDescriptions;
            // With groups present, sorting updates the group descriptions so that grouping applies
            // the order.
            if (groupDescs != null && groupDescs.Count > 0)
            {
                UpdateGroupDescriptions(sorts);
                
                // Rebuild grid structure, taking grouping into account
                _view.UpdateGroups();
                
                return true;
            }
            else
            {
                if (sorts.Count == 0)
                {
                    // DataView return false so force us to remove the sort
                    _bindingList.RemoveSort();
                    _view.Invalidate();
                }
                else
                {
                    // IBindingListView
                    IBindingListView blv = _bindingList as IBindingListView;
                    if (blv != null && blv.SupportsAdvancedSorting)
                    {
                        blv.ApplySort(new ListSortDescriptionCollection(sorts.ToArray()));
                        return true;
                    }

                    // DataView
                    DataView dv = _bindingList as DataView;
                    // DataView takes a multi-column sort as one sort string, e.g. "Name, [Unit
                    // Price] DESC".
                    if (dv != null && sorts.Count > 1)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (ListSortDescription sd in sorts)
                        {
                            string name = sd.PropertyDescriptor.Name;
                            // names with whitespace should be enclosed in square brackets
                            if (name.IndexOf(" ") > -1)
                                name = "[" + name + "]";
                            if (sb.Length > 0)
                                sb.Append(", ");
                            sb.Append(name);
                            if (sd.SortDirection == ListSortDirection.Descending)
                                sb.Append(" DESC");
                        }
                        dv.Sort = sb.ToString();
                        return true;
                    }

                    if (_bindingList == null || !_bindingList.SupportsSorting)
                        return false;

                    // fall back to IBindingList
                    for (int i = sorts.Count - 1; i >= 0; i--)
                    {
                        ListSortDescription sd = sorts[i];
                        _bindingList.ApplySort(sd.PropertyDescriptor, sd.SortDirection);
                    }
                }
                return true;
            }            
        }

        private void UpdateGroupDescriptions(List<ListSortDescription> sorts)
        {
            IList<GroupDescription> gds = _view.GroupDescriptions;

            // Should we remove mouse-triggered sort group descriptions?
            bool removeMouseDescriptions = _view.AllowSorting == AllowSortingEnum.MultiColumn;

            foreach (ListSortDescription sort in sorts)
            {
                GroupDescription gd = FindGroupDescription(sort.PropertyDescriptor.Name);
                if (gd != null)
                {
                    // Specify the sort direction for this group
                    gd.SortDirection = sort.SortDirection;
                }
                else
                {
                    // Remove existing mouse-triggered sort group descriptions
                    if (!removeMouseDescriptions)
                    {
                        removeMouseDescriptions = true;

                        // Only mouse sort descriptions at the end of the list are removed;
                        // user-defined groups before them stay.
                        while (gds.Count > 0 && gds[gds.Count - 1] is MouseSortGroupDescription)
                            gds.RemoveAt(gds.Count - 1);
                    }

                    MouseSortGroupDescription msgd = new MouseSortGroupDescription(sort.PropertyDescriptor.Name, sort.SortDirection);
                    _view.GroupDescriptions.Add(msgd);
                }
            }
        }

        private GroupDescription FindGroupDescription(string name)
        {
            foreach (GroupDescription gd in _view.GroupDescriptions)
            {
                if (gd.PropertyName == name)
                    return gd;
            }

            return null;
        }

        // build a list of SortDescriptions that correspond to the specified column indexes
        private List<ListSortDescription> BuildSortList(SortFlags order, IEnumerable<int> sortColumnIndexes)
        {
            List<ListSortDescription> sorts = new List<ListSortDescription>();
            if (sortColumnIndexes == null || sortColumnIndexes.Count() == 0)
                return sorts;

            foreach (int index in sortColumnIndexes)
            {
                Column c = _view.Cols[index];
                // Binary, unbound, unknown or non-sortable columns are skipped, as are columns
                // without a sort direction.
                if (c.DataType == typeof(byte[]) || c.Name == null || _props[c.Name] == null || !c.AllowSorting)
                    continue;

                SortFlags sort = order == SortFlags.UseColSort ? c.Sort : order;
                if ((sort & (SortFlags.Ascending | SortFlags.Descending)) == SortFlags.None)
                    continue;

                ListSortDirection direction = (sort & SortFlags.Ascending) != 0
                    ? ListSortDirection.Ascending : ListSortDirection.Descending;

                sorts.Add(new ListSortDescription(_props[c.Name], direction));
            }

            return sorts;
        }

        #endregion //----------------------------------------------------------

        // handlers .........................................................

        #region ** handlers

        // obj has been disposed
        private void DataSourceDisposed(object sender, EventArgs e)
        {
            // A disposed source is replaced by no source and the grid is forced to clear.
            SetDataSource(null, new BindingMemberInfo(string.Empty), true);
        }

        void BindingListChanged(object sender, ListChangedEventArgs e)
        {
            bool notified = false;
            RowCollection rows = _view.Rows;
            int multiSpan = GetRowSpan();

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                    int ri = GridRowIndex(e.NewIndex);
                    // ItemChanged for a record with no grid row is handled as a full reset.
                    if (ri < 0)
                        goto case ListChangedType.Reset;

                    // get column index:
                    int ci = -1;
                    string name = null;
                    if (e.PropertyDescriptor != null)
                    {
                        name = e.PropertyDescriptor.Name;
                        ci = _view.Cols.IndexOf(name);
                    }

                    if (this.MultiRow.MultiRowEnabled)
                    {
                        var range = this.MultiRow.GetFieldCellRange(ri, ci);
                        _view.GridModel.NotifyViews(GridChangedTypeEnum.RepaintRange, range);
                    }
                    else
                    {
                        _view.GridModel.NotifyViews(GridChangedTypeEnum.RepaintRange, ri, ci);
                    }

                    notified = true;
                    break;

                case ListChangedType.ItemAdded:
                    // An ItemAdded event whose count equals the last count seen was already
                    // handled elsewhere, so inserting a row here would duplicate it.
                    if (_currencyManager.Count == _lastCount)
                        return; // item added is added programatically to another row prior 

                    ri = GridRowIndex(e.NewIndex);
                    if (ri < 0)
                    {
                        // item added outside grid is inserted before AddNew row.
                        ri = rows.Count;
                        if (_view.AddNewHandler.GetAllowAddNew())
                            ri--;
                    }
                    rows.InsertInternal(ri, false);

                    // insert related rows
                    for (int i = 1; i < multiSpan; i++)
                        rows.InsertInternal(ri + i, false);

                    // update current to point to new item:
                    if (e.OldIndex == -1 && e.NewIndex == 0)
                    {
                        // when using paging newindex could be different but data is never aded to currencymanager.
                        
                        SelectCellFromDataSource(false);
                    }

                    _lastCount = _currencyManager.Count;
                    // If the inserted row does not map back to the reported data index, the offset
                    // between list and grid is unknown and a full reset is the only consistent
                    // recovery.
                    if (ri < rows.Count && rows[ri] != null && rows[ri].DataIndex != e.NewIndex)
                        goto case ListChangedType.Reset; // can't determine correct index, diff might be > 1.

                    notified = true;
                    break;

                case ListChangedType.ItemDeleted:
                    // get the index of our list corresponding to the supplied one (accounts for 
                    // the "New row")
                    ri = GridRowIndex(e.NewIndex);
                    if (ri < 0)
                        goto case ListChangedType.Reset;

                    // count the data rows (detail rows are skipped)
                    int ni = 0;
                    // Detail rows of a RowWithDetails are skipped by advancing i an extra step, so
                    // only master data rows are counted.
                    for (int i = rows.Fixed; i < rows.Count; i++)
                    {
                        if (rows[i].DataIndex <= -1)
                            continue;

                        ni++;
                        RowWithDetails rd = rows[i] as RowWithDetails;
                        if (rd?.DetailRow != null)
                            i++;
                    }

                    // issue 65326: call GetDataRowCount instead, taking MultiRow into consideration
                    int listRows = GetDataRowCount();
                    
                    // Equal counts mean the row was already removed from the grid, so nothing more
                    // is done.
                    if (listRows == ni)
                        return; // added programatically to DataObject
                    // Only a difference of exactly one record can be patched in place; any other
                    // difference falls through to a full reset.
                    if (listRows != ni - 1)
                        goto case ListChangedType.Reset;

                    // OK:
                    rows.RemoveInternal(ri, false, false);
                    // remove related rows
                    for (int i = 1; i < multiSpan; i++)
                        rows.RemoveInternal(ri, false, false);

                    _lastCount = _currencyManager.Count;
                    PositionChanged(this, null);
					notified = true;
                    break;

                case ListChangedType.ItemMoved:
                    int newIndex = GridRowIndex(e.NewIndex);
                    int oldIndex = GridRowIndex(e.OldIndex);
                    if (newIndex < 0 || oldIndex < 0)
                    {
                        // Issue V2:65392:
                        // Fix: c1gvMaster.DataMember = "";
                        if (oldIndex < 0 && _currencyManager.Position < 0)
                            _currencyManager.Refresh();                        

                        goto case ListChangedType.Reset;
                    }
                    int i1 = _view.Row;
                    rows.MoveInternal(oldIndex, newIndex, false);
                    PositionChanged(this, null);
                    // The selection is put back on the moved row if PositionChanged moved it.
                    if (i1 == newIndex && _view.Row != i1)
                        _view.Row = i1;
                    notified = true;
                    break;

                case ListChangedType.Reset:
                    _editing = false;
                    _view.ResetMouseOperation();
                    try
                    {
                        _view.BeginUpdate();

                        // add empty range if data is empty:
                        bool addnew = _view.AddNewHandler.GetAllowAddNew();
                        bool wasEmpty = rows.Count <= rows.Fixed + (addnew ? 1 : 0);

                        // Expected row count is fixed rows plus one block of multiSpan rows per
                        // record, e.g. 1 fixed row, 10 records, span 3 gives 31; one more row is
                        // allowed when the add-new row is shown.
                        int irc = rows.Fixed + (_currencyManager.Count * multiSpan);
                        // Rows are rebuilt only when the count differs from the expected value or
                        // when grouping nodes are present (MaxNodeLevel > -1), so an unchanged
                        // flat layout keeps its rows.
                        if (rows.Count != irc + (addnew ? 1 : 0) || rows.MaxNodeLevel > -1)
                        {
                            // issue 75508: do not touch Frozen on rows!:
                            int frozen0 = rows.Frozen;

                            // Truncating to the fixed rows first drops every old data row, so the
                            // following SetCount creates fresh rows instead of reusing rows that
                            // carry stale data indexes.
                            rows.SetCount(rows.Fixed, false);

                            rows.SetCount(irc, false);

                            rows.SetFrozen(frozen0, false);
                        }

                        _lastCount = _currencyManager.Count;
                        PositionChanged(this, null);

                        // bugfix#34024: it seems like the grid user interface does
                        // not get updated until the scrollbar is moved (the allow add
                        // option is probably involved).
                        if (_view.Row >= 0 && _view.SelectionMode == SelectionModeEnum.ListBox)
                            rows[_view.Row].SetFlags(RowColFlags.Selected, true);

                        // issue 59647
                        bool wasInit = rows.Count <= rows.Fixed;
                        // Columns are resized only when the grid goes from empty to holding data.
                        if (wasEmpty && !wasInit && _view.AutoResize)
                            _view.AutoSizeCols();

                        // Issue V2:65140:
                        if (_view.AllowFiltering)
                        {
                            bool filtersActive = false;
                            foreach (Column col in _view.Cols)
                            {
                                IC1ColumnFilter filter = col.Filter;
                                if (filter != null && filter.IsActive)
                                {
                                    filtersActive = true;
                                    break;
                                }
                            }

                            // Active column filters are applied again to the rebuilt rows.
                            if (filtersActive)
                                _view.ApplyFilters();
                        }
                    }                    
                    finally
                    {
                        _view.EndUpdate();
                    }

                    notified = true;
                    break;

                case ListChangedType.PropertyDescriptorAdded:
                    _props = _currencyManager.GetItemProperties();
                    // When autogeneration is disabled user can control properties added:
                    if (_view != null && !_view.AutoGenerateColumns)
                    {
                        CheckItemProperty(e.PropertyDescriptor);

                        notified = true;
                    }
                    else
                    {
                        AddColumn(_props[_props.Count - 1]);
                        notified = true;
                    }
                    break;

                case ListChangedType.PropertyDescriptorDeleted:
                    PropertyDescriptorCollection newprops = _currencyManager.GetItemProperties();
                    if (_view != null && !_view.AutoGenerateColumns)
                    {
                        _props = newprops;
                        this.CheckItemProperty(e.PropertyDescriptor);
                        notified = true;
                    }
                    else
                    {
                        int j = 0;
                        // The first index where the old and new property lists differ is the
                        // deleted property; if none differ within the new length, the deleted
                        // property was the last one and no column is removed.
                        for (; j < newprops.Count; j++)
                            if (!_props[j].Equals(newprops[j]))
                                break;

                        if (j < newprops.Count)
                        {
                            Column c2 = _view.Cols[_props[j].Name];
                            if (c2 != null)
                            {
                                _view.Cols.Remove(c2.Index);
                                _props = newprops;
                                notified = true;
                            }
                        }
                    }
                    break;
            }

            // Keep the recorded count in step with the list after every change so the next
            // ItemAdded and PositionChanged comparisons stay valid.
            _lastCount = _currencyManager.Count;
            UpdateSortGlyph();

            // Changes that no case handled fall back to a forced rebind of the whole grid.
            if (!notified)
                RefreshData(_view, true);
            else
                _view.OnDataRefresh(e);
        }

        // check item property for changes
        private void CheckItemProperty(System.ComponentModel.PropertyDescriptor pd)
        {
            if (pd == null)
                return;
            int index = _view.Cols.IndexOf(pd.Name);
            if (index >= 0)
                _view.GridModel.NotifyViews(GridChangedTypeEnum.RepaintRange, 0, index, _view.Rows.Count - 1, index);
        }

        private void CurrencyItemChanged(object sender, System.Windows.Forms.ItemChangedEventArgs e)
        {
            if (e.Index < 0)
            {
                // A negative index means the whole list may have been replaced; only when the
                // manager now holds a different list are the handlers moved to it and a reset
                // raised.
                if (_bindingList == _currencyManager.List)
                    return;

                // #143536:
                if (_bindingList != null && _bindingList.SupportsChangeNotification)
                    _bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);                

                _bindingList = _currencyManager.List as IBindingList;

                if (_bindingList != null && _bindingList.SupportsChangeNotification)
                    _bindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);

                ListChangedEventArgs ea =new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
                BindingListChanged(this, ea);
            }
            else
            {
                // Bug fix #26196R24: irregularities in row index and data object 
                // Control must be updated at same data index even if list
                // contents are changed in external code.
                if (_bindingList == null || !_bindingList.SupportsChangeNotification)
                {
                    ListChangedEventArgs ea = new ListChangedEventArgs(ListChangedType.ItemChanged, e.Index, e.Index);
                    BindingListChanged(this, ea);
                }
            }
        }

        // a HeadlessBindingSource is not the only data source to not implement ListBindingManager interface correctly.
        // SelectedIndex for DataSet is not updated when using parameterized adapter query!
        // Problem is that datasource controlled paging doesn't report a correct source index
        // When side-effect is a DataRelation with ForeignKeyConstraint, the child must be 
        // updated before ListChangedEvent "ItemAdded" occurs (or is rejected silently - which is a bug). 
        private void PositionChanged(object sender, EventArgs e)
        {             
            // A selection made by the grid itself moves the currency position, and reacting here
            // would fight that selection.
            if (_view.SelHandler._isSelecting)
                return;

            // Bug track: 40169 Background: When SelectCellFromDataSource() was introduced making the Position() = PositionChanged() fire
            // a second time. On hold due to other pending bugs. Described in 40169
            if (_currencyManager.Count != this._lastCount)
                return;

            this.SelectCellFromDataSource();
        }

        private void SelectCellFromDataSource(bool showCell = true)
        {
            // Issue V2:65337 and iteration in ListChanged(this, Reset event) they work togheter.

            int position = _currencyManager.Position;
            if (position < 0)
            {
                _view.Row = -1;
                return;
            }

            // get the index of our list corresponding to the supplied one (accounts for 
            // the "New row")
            int ri = GridRowIndex(position);

            if (ri >= 0)
            {
                if (_view.Row != ri)
                    _view.Select(ri, _view.Col, showCell); // Track: 40643 -> Don't show cell when false. This is introduced since it would call a second PositionChanged() in the scenario described in the ticket above.
                else if (_view.RowSel != ri)
                {
                    // Bug fix #26196R29, R33: fix selection when multiselect one row
                    _view.Select(ri, _view.Col, false);
                }
            }
        }

        internal void UpdateCursor()
        {
            // Do this instead of updating CurrencyManager's position from view.RowChanging!
            // since view.Row does not reflect current cell during sorting (etc.):
            // fix leak validation issue V2:54887 V2:55487 
            int i = this._currencyManager.Position;
            // The grid row drives the currency position here, so sorting that changes row order
            // does not move the current record.
            int j = RecordIndex(_view.Row);

            if (i != j)
            {
                IEditableObject eo = null;
                try
                {
                    if (_editing && 0 <= _currencyManager.Position)
                    {
                        eo = _currencyManager.Current as IEditableObject;
                        if (eo != null)
                        {
                            eo.EndEdit();
                        }
                        _currencyManager.EndCurrentEdit();
                        _editing = false;
                    }
                    if (j >= 0)
                        _currencyManager.Position = j;
                }
                catch (Exception ex)
                {
                    // Bug fix #26196R48: Remove row pointer when row is deleted, view.Row is a placeholder.
                    // In effect PositionChanged will not change the _lastCount value.
                    this.PositionChanged(this, null);

                    _view.ResetMouseOperation();
                    _view.OnGridError(_view.Row, _view.Col, ex, true);                    

                    CancelEditOnConstraintException(eo, ex);
                }
            }
        }

        private void CancelEditOnConstraintException(IEditableObject edt, Exception ex)
        {
            // Only a ConstraintException, such as a unique violation, cancels the pending edit;
            // other errors leave it open.
            if (ex is ConstraintException && edt != null)
            {
                // Bug fix #26196R79: Unique constraint cancels edit.
                edt.CancelEdit();
                _editing = false;
                return;
            }
        }

        #endregion //ALL HANDLERS--------------------------------------------

        // misc. helpers ....................................................

        #region ** utils

        // get RowCol corresponding to the IBindingList Index
        internal int GridRowIndex(int dataIndex)
        {
            // Bug Fix: only test Fixed rows, since there might be some AddNew rows for instance.
            if (dataIndex < 0)
                return -1;

            RowCollection rows = _view.Rows;
            // Update is called once before the loop and _dataIndex read directly, so the row
            // collection is not refreshed per row.
            rows.Update();           
            int row = GetRowIndex(dataIndex);
            row += rows.Fixed;
            // The search starts at the expected position and scans forward, since grouping or
            // detail rows can only push a record's row further down.
            for (; row < rows.Count; row++)
                if (rows[row]._dataIndex == dataIndex) // access _dataIndex directly to avoid multiple Update() calls.
                    return row;
            return -1;
        }

        // get index into IBindingList corresponding to the RowCol
        internal int RecordIndex(int rowIndex)
        {
            if (rowIndex < 0)
                return -1;

            // bug fix: Index out of bounds when _view null
            // NOTE: Mostly due to _view.Rows is null.
            int index = -1;
            if ((_view != null) && (_view.Rows != null))
            {
                Row row = _view.Rows[rowIndex];
                if (row != null)
                    index = row.DataIndex;
            }
            // Bug fix #26196R62: This should never happen, after V2 final!
            if (_currencyManager != null && index >= _currencyManager.Count)
                return -1; 
            return index;
        }

        // get column index from column name
        internal int ColumnIndex(string name)
        {
            if (name == null)
                return -1;
            PropertyDescriptor prop = _props[name];
            if (prop == null)
                return -1;
            return _props.IndexOf(prop);
        }

        internal void ThrowInvalidAction()
        {
            throw new NotSupportedException(Res.Errors.ActionNotSupportedIfBound);
        }
        #endregion

        #region ** helper methods called by C1DataSource

        // the first visible row
        // Returns: index, or -1 if empty
        public int GetFirstVisibleRow()
        {
            return RecordIndex(_view.TopRow);
        }

        // get the number of visible rows
        public int GetVisibleRowCount()
        {
            // Counts records between the top and bottom visible rows; it is -1 plus the other
            // index when either end is not a data row.
            return RecordIndex(_view.BottomRow) - RecordIndex(_view.TopRow);
        }

        // set the first visible row and
        // row count (e.g. page size) if datasource
        // is not cursor based
        public void ScrollToRow(int firstVisibleRow, int rowCount)
        {
            int totalCount = _currencyManager.List.Count;
            if (rowCount != totalCount)
            {
                // transform range to total range
                firstVisibleRow *= totalCount / rowCount;
            }
            if (firstVisibleRow >= totalCount)
                firstVisibleRow = totalCount;

            _view.TopRow = GridRowIndex(firstVisibleRow);

            if (RecordIndex(_view.TopRow) != _currencyManager.Position)
            {
                // This assigns the record index of the top grid row to the currency position.
                _currencyManager.Position = RecordIndex(_view.TopRow);
            }
        }        
        #endregion //INTERFACE TO C1DataSource--------------------------------------------

        #region ** multi row helpers

        private C1.Win.BrateTra.MultiRow.IMultiRowHelper MultiRow
        {
            get { return _view.MultiRow; }
        }

        private int GetRowIndex(int dataIndex)
        {
            if (this.MultiRow.MultiRowEnabled)
            {
                // With multi-row layout each record spans RecordRowSpan rows, e.g. record 4 with
                // span 3 starts at row 12 after the fixed rows.
                return dataIndex * this.MultiRow.RecordRowSpan;
            }
            else
            {
                return dataIndex;
            }
        }

        private int GetRowSpan()
        {
            if (!this.MultiRow.MultiRowEnabled)
            {
                return 1;
            }
            else
            {
                return this.MultiRow.RecordRowSpan;
            }
        }

        private int GetDataRowCount()
        {
            // This checks MultiRow.Enabled, while the other helpers check MultiRowEnabled.
            if (!this.MultiRow.Enabled)
            {
                return _currencyManager.Count;
            }
            else
            {
                return _currencyManager.Count * this.MultiRow.RecordRowSpan;
            }
        }

        private string GetFieldNameByPos(int row, int col)
        {
            if (this.MultiRow.MultiRowEnabled)
            {
                return this.MultiRow.GetFieldNameByPos(row, col);
            }
            else
            {
                return _view.GridModel._cols[col].Name;
            }
        }


        #endregion
    }
    #endregion
#pragma warning restore 1591
}
