/*
 * Keeps a grid's rows and columns in step with a data source reached through the grid's
 * BindingContext, and writes cell edits back to the bound items. Bind, SetBindingMember,
 * SetDataSourceMember, Rebind and the source's Disposed handler all go through ApplyBinding, which
 * resolves a CurrencyManager and its IBindingList, moves the event subscriptions to them, and
 * calls RefreshColumns when the source, the member or the force flag changes. After that, the
 * ListChanged, ItemChanged and PositionChanged handlers turn list notifications into row inserts,
 * removals, moves and full resets, and they map the manager's current position onto the grid's
 * current row. GetGridRowIndex and GetDataIndex translate between list positions and grid rows,
 * and the _mrb settings widen each item to several rows. LastItemCount and IsEditPending are
 * shared state: the first records which item count the rows already reflect, and the second marks
 * an item edit that must be ended before the position moves.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using C1.Win.BrateTra;
using C1.Win.BrateTra.RuntimeStrings;
using C1.Win.BrateTra.Util;

internal class GridDataBinder
{
    /// <summary>
    /// Grid whose rows and columns mirror the bound list. Every entry point assigns it again before
    /// binding, and the handlers use it without a null check.
    /// </summary>
    internal BrateTraBase Grid;
    /// <summary>
    /// Source passed to the last ApplyBinding, which may be null. When it is an IComponent, its
    /// Disposed event is hooked so that disposing it unbinds the grid.
    /// </summary>
    internal object DataSource;
    /// <summary>
    /// Manager that the BindingContext returns for DataSource and BindingMember. It is null when
    /// the grid is unbound, and RefreshColumns treats null as the unbound case.
    /// </summary>
    internal CurrencyManager ListManager;
    internal BindingMemberInfo BindingMember;
    /// <summary>
    /// The manager's list when that list implements IBindingList. ListChanged is subscribed only
    /// when the list supports change notification.
    /// </summary>
    internal IBindingList BindingList;
    /// <summary>
    /// Descriptors of the bound item properties, looked up by column name to read and write cells.
    /// Null means no columns were generated for the current manager, and ApplyBinding then forces a
    /// data bind.
    /// </summary>
    internal PropertyDescriptorCollection ItemProperties;
    internal DataSourceLink ActiveLink;
    /// <summary>
    /// Item count that the grid rows last reflected, or -1 before any binding. An ItemAdded event
    /// is ignored when the count still equals it, and position changes are ignored while the count
    /// differs from it.
    /// </summary>
    internal int LastItemCount = -1;
    /// <summary>
    /// Set by SetCellValue when it leaves an item in edit. EndPendingEdit and SyncPosition end that
    /// edit and clear the flag, a Reset clears it, and so does a ConstraintException handled by
    /// FilterAndHandleExceptionForEditableObject.
    /// </summary>
    internal bool IsEditPending;
    internal bool IsListNotifying;
    /// <summary>
    /// Re-entrancy guard. A nested ApplyBinding call made while one is running, for example a
    /// Rebind issued from OnListChanged, returns at once and does nothing.
    /// </summary>
    private bool _inSetDataSource = false;
    //=====================================================================================================
    #region Properties

    internal object GetDataSource()
    {
        return DataSource;
    }

    #endregion

    //=====================================================================================================
    #region ** Binding

    internal void Bind(BrateTraBase grid, object dataSource)
    {
        Grid = grid;

        // Only a null source resets the member. Any other source is bound with the BindingMember
        // that was set before.
        if (dataSource == null)
        {
            BindingMember = new BindingMemberInfo(string.Empty);
        }
        ApplyBinding(dataSource, BindingMember, false);
    }

    internal BindingMemberInfo GetBindingMember()
    {
        return BindingMember;
    }


    #endregion
    //=====================================================================================================

    internal void SetBindingMember(BrateTraBase grid, string dataMember)
    {
        this.Grid = grid;
        // Saved because ApplyBinding assigns the new member before steps that can still throw, so
        // a failure can restore the old one.
        BindingMemberInfo saveBmi = BindingMember;
        try
        {
            ApplyBinding(DataSource, new BindingMemberInfo(dataMember), false);
        }
        catch (Exception ex)
        {
            // Errors are reported through the grid's Handle with row and column -1 and are not
            // rethrown.
            Grid.Handle(-1, -1, ex, true);
            BindingMember = saveBmi;
        }
    }
    internal void SetDataSourceMember(BrateTraBase grid, object dataSource, string dataMember)
    {
        this.Grid = grid;
        // Both values are saved because ApplyBinding stores the new source and member before steps
        // such as RefreshColumns, which can throw.
        object saveDS = DataSource;
        BindingMemberInfo saveBmi = BindingMember;
        try
        {
            ApplyBinding(dataSource, new BindingMemberInfo(dataMember), false);
        }
        catch (Exception ex)
        {
            Grid.Handle(-1, -1, ex, true);
            DataSource = saveDS;
            BindingMember = saveBmi;
        }
    }

    /// <summary>
    /// Applies the current source and member again. With forceBindData false, the columns are
    /// rebuilt only when a manager exists but ItemProperties is still null.
    /// </summary>
    internal void Rebind(BrateTraBase grid, bool forceBindData)
    {
        this.Grid = grid;
        ApplyBinding(DataSource, BindingMember, forceBindData);
    }

    /// <summary>
    /// Removes every handler that ApplyBinding subscribed and drops the source, the list and the
    /// manager. ItemProperties, BindingMember and ActiveLink are kept.
    /// </summary>
    internal void Detach()
    {
        if (DataSource is IComponent)
        {
            ((IComponent)DataSource).Disposed -= OnDataSourceDisposed;
        }

        // ListChanged was subscribed only when the list supports change notification, so the same
        // test guards its removal.
        if (BindingList != null && BindingList.SupportsChangeNotification)
        {
            BindingList.ListChanged -= OnListChanged;
        }

        if (ListManager != null)
        {
            ListManager.PositionChanged -= OnPositionChanged;
            ListManager.ItemChanged -= OnItemChanged;
        }

        DataSource = null;
        BindingList = null;
        ListManager = null;
    }

    protected void ApplyBinding(object dataSource, BindingMemberInfo bindingMemberInfo, bool forceBindData)
    {
        // Both flags are computed before the guard and before the fields are overwritten, and they
        // decide below whether RefreshColumns runs.
        bool dst = dataSource != DataSource;
        bool blst = !BindingMember.Equals(bindingMemberInfo);
        if (_inSetDataSource)
            return;
        _inSetDataSource = true;
        try
        {
            if (Grid != null)
            {
                // Pending cell edits are finished and the edit tracker is reset before the binding
                // changes, so no editor stays open on a row whose item is about to change.
                Grid.FinishEditing(true);
                Grid._editTracker.Reset();
            }

            // The Disposed handler moves from the old source to the new one, so only the current
            // source can trigger OnDataSourceDisposed.
            if (DataSource is IComponent)
            {
                ((IComponent)DataSource).Disposed -= OnDataSourceDisposed;
            }
            DataSource = dataSource;
            BindingMember = bindingMemberInfo;
            if (DataSource is IComponent)
            {
                ((IComponent)DataSource).Disposed += OnDataSourceDisposed;
            }

            IBindingList bl = null;
            CurrencyManager cm = null;
            BindingContext bindingContext = Grid.BindingContext;
            if (bindingContext == null && Grid._isDesignMode)	// BindingContext is null only in design-mode if the DataSource is not set
            {
                // This context is created for this call only and is not stored, so each
                // design-time bind without a context gets a new one.
                bindingContext = new BindingContext();
            }
            // DBNull.Value is treated like null: no manager is requested, and the grid ends up
            // unbound.
            if (dataSource != null && dataSource != DBNull.Value && bindingContext != null)
            {
                try
                {
                    // The cast requires a list manager. Any exception here, including a failed
                    // cast or an unknown member, is reported, and the method returns before the
                    // manager, the list or the columns change.
                    cm = (CurrencyManager)bindingContext[dataSource, bindingMemberInfo.BindingMember];
                }
                catch (Exception ex)
                {
                    _inSetDataSource = false;
                    Grid.Handle(-1, -1, ex, true);
                    return;
                }
                // A list that is not an IBindingList leaves bl null. Its rows still bind through
                // the manager, and OnItemChanged stands in for the missing ListChanged events.
                bl = cm.List as IBindingList;
            }

            // The link is cleared on every bind. It is looked up only for IBindingList sources and
            // is given this binder and the grid's name.
            ActiveLink = null;
            if (bl != null)
            {
                ActiveLink = GridDataSource.GetDataSource(bl);
                if (ActiveLink != null)
                {
                    ActiveLink.SetBoundControl(this, Grid.Name);
                }
            }

            // Handlers move only when the manager or the list really changed, so binding to the
            // same list again does not add the same handlers twice.
            if (ListManager != cm || BindingList != bl)
            {
                if (BindingList != null && BindingList.SupportsChangeNotification)
                {
                    BindingList.ListChanged -= OnListChanged;
                }
                if (ListManager != null)
                {
                    ListManager.PositionChanged -= OnPositionChanged;
                    ListManager.ItemChanged -= OnItemChanged;
                }

                ListManager = cm;
                BindingList = bl;
                IsListNotifying = false;

                if (ListManager != null)
                {
                    ListManager.PositionChanged += OnPositionChanged;
                    ListManager.ItemChanged += OnItemChanged;
                }
                if (BindingList != null && BindingList.SupportsChangeNotification)
                {
                    BindingList.ListChanged += OnListChanged;
                    IsListNotifying = true;
                }
            }

            // A manager without generated properties means its columns were never built, so the
            // data bind is forced even when the source and member are unchanged.
            if (ListManager != null && ItemProperties == null)
            {
                forceBindData = true;
            }

            // fill grid with bound data
            if (dst || blst || forceBindData)
            {
                RefreshColumns();
            }

            // With nothing bound, the filter definition is dropped and the data binder is told
            // that the whole grid changed.
            if (ListManager == null && Grid != null)
            {
                Grid.FilterDefinition = null;
                Grid._dataBinder.BindingChanged(GridChangedTypeEnum.GridChanged);
            }
        }
        finally
        {
            _inSetDataSource = false;
        }
    }


    /// <summary>
    /// Rebuilds the rows from ListManager, and also the columns when a layout is pending. In the
    /// unbound case the content is cleared only once: setting ItemProperties to null marks that
    /// clear as done, so a second call does nothing.
    /// </summary>
    protected void RefreshColumns()
    {
        if (ListManager == null)	// unbound
        {
            if (ItemProperties != null && Grid != null)
            {
                ItemProperties = null;

                Grid.Clear(ClearFlags.Content);

                // At design time, every column that has a name loses its name, data type and
                // style, which turns it back into a plain unbound column.
                if (Grid.IsInDesignMode())
                {
                    foreach (Column col in Grid.Cols)
                    {
                        if (col.Name != null)
                        {
                            col.Name = null;
                            col.DataType = null;
                            col.Style = null;
                        }
                    }
                }

                Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
            }
            return;
        }

        try
        {
            // BeginUpdate and EndUpdate are paired in try/finally, so drawing resumes even when a
            // step throws.
            Grid.BeginUpdate();

            // Fetched first because AddColumn, PropertyAttributesChanged and the cell accessors
            // all resolve columns through this collection.
            ItemProperties = ListManager.GetItemProperties();

            // The frozen row count is saved and put back because the data rows are rebuilt in
            // between.
            int frozen = Grid.Rows.Frozen;
            Grid.Rows.Remove(Grid.Rows.Fixed, false, true);
            Grid.Rows.Remove(Grid.Rows.Fixed + GetRowsCount(), false, true);
            Grid.Rows.Frozen = frozen;

            // Recorded before the position sync below, because OnPositionChanged ignores calls
            // while the list count differs from LastItemCount.
            LastItemCount = ListManager.Count;

            int col;
            // Columns are rebuilt only when the grid has a pending layout. Otherwise the existing
            // columns are kept and only the rows are refreshed.
            if (Grid.HasPendingLayout)
            {
                // In single-row binding, the non-fixed columns are dropped and one column is added
                // for each item property. The group descriptions are detached meanwhile and put
                // back afterwards, and the frozen column count is restored.
                if (!Grid._multiRowsBinding)
                {
                    IList<GroupDescription> saveGroupDescriptions = Grid.GroupDescriptions;
                    Grid.GroupDescriptions = null;
                    frozen = Grid.Cols.Frozen;
                    Grid.Cols.Remove(Grid.Cols.Fixed, false);
                    foreach (PropertyDescriptor p in ItemProperties)
                    {
                        AddColumn(p);
                    }
                    Grid.Cols.Frozen = frozen;
                    Grid.GroupDescriptions = saveGroupDescriptions;
                }
                else
                {
                    // In multi-row binding the columns stay as they are, and only the attribute
                    // settings are applied again to columns whose name matches a property.
                    foreach (PropertyDescriptor p in ItemProperties)
                    {
                        PropertyAttributesChanged(p);
                    }
                }
            }

            // select current
            col = Grid.Col;
            // The previous current column may no longer exist after the rebuild. A column of -1
            // then selects no column.
            if (col >= Grid.Cols.Count)
            {
                col = -1;
            }
            // Row -1 clears the current row, and the position sync below moves it to the manager's
            // current item.
            Grid.Select(-1, col);

            OnPositionChanged(this, null);

            if (Grid.LeftCol > Grid.Cols.Fixed + Grid.Cols.Frozen && Grid._viewLeftCol <= 1)
            {
                Grid.LeftCol = 0;
            }

            // A sort that is already active on the list is copied into the grid's sort state.
            ApplySortToGrid();

            if (!Grid._multiRowsBinding && Grid.AutoResize)
            {
                Grid.AutoSizeCols();
            }

        }
        finally
        {
            Grid.EndUpdate();
        }
        // Raised after EndUpdate and outside the try, so listeners see the finished grid. It is
        // not raised when a step above threw.
        Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
    }
    /// <summary>
    /// Appends a column for one item property. Its name, caption, editability and type come from
    /// the descriptor, and a DataTable caption and the attribute settings may then override them.
    /// </summary>
    internal void AddColumn(PropertyDescriptor p)
    {
        Column col = Grid.Cols.Add();
        col.Name = p.Name;
        col.Caption = p.DisplayName;
        col.AllowEditing = !p.IsReadOnly;
        col.DataType = p.PropertyType;
        col.Visible = true;
        // Binary and list-typed properties get hidden, read-only columns. For example, a byte[]
        // property or a List<T> property produces an invisible column.
        if (col.DataType == typeof(byte[]) || typeof(IList).IsAssignableFrom(col.DataType))
        {
            col.Visible = col.AllowEditing = false;
        }
        // Image columns stay visible but cannot be edited.
        if (typeof(Image).IsAssignableFrom(col.DataType))
        {
            col.AllowEditing = false;
        }

        if (ListManager != null)
        {
            // For DataView sources, the DataTable column's Caption replaces the descriptor's
            // DisplayName.
            DataView view = ListManager.List as DataView;
            if (view != null && view.Table.Columns.Contains(p.Name))
            {
                DataColumn dataCol = view.Table.Columns[p.Name];
                col.Caption = dataCol.Caption;
            }
        }

        // Runs last, so the attribute settings win over both the descriptor and the DataTable
        // caption.
        PropertyAttributesChanged(p);
    }
    /// <summary>
    /// Applies the settings dictionary from GetColumnInfo to the column whose name matches the
    /// property. Each key is optional, and a missing column or a null dictionary leaves everything
    /// unchanged. Values are cast directly, so a key that holds another type throws
    /// InvalidCastException to the caller.
    /// </summary>
    private void PropertyAttributesChanged(PropertyDescriptor p)
    {
        Column col = Grid.Cols[p.Name];
        if (col != null)
        {
            System.Collections.IDictionary info = GetColumnInfo(p);
            if (info != null)
            {
                if (info.Contains("Caption"))
                {
                    col.Caption = (string)info["Caption"];
                }
                if (info.Contains("Visible"))
                {
                    col.Visible = (bool)info["Visible"];
                }
                if (info.Contains("AllowEditing"))
                {
                    col.AllowEditing = (bool)info["AllowEditing"];
                }
                if (info.Contains("Format"))
                {
                    col.Format = (string)info["Format"];
                }
                // A rule is built when any one of its keys is present, and a property without a
                // key keeps the rule's default. When EditorValidation is null, the new rule is
                // discarded.
                if (info.Contains("AllowEmptyStrings") ||
                    info.Contains("RequiredErrorMessage"))
                {
                    RequiredRule vr = new RequiredRule();
                    if (info.Contains("AllowEmptyStrings"))
                    {
                        vr.AllowEmptyStrings = (bool)info["AllowEmptyStrings"];
                    }
                    if (info.Contains("RequiredErrorMessage"))
                    {
                        vr.ErrorMessage = (string)info["RequiredErrorMessage"];
                    }
                    col.EditorValidation?.Add(vr);
                }
                if (info.Contains("MinimumLength") ||
                    info.Contains("MaximumLength") ||
                    info.Contains("StringLengthErrorMessage"))
                {
                    StringLengthRule vr = new StringLengthRule();
                    if (info.Contains("MinimumLength"))
                    {
                        vr.MinimumLength = (int)info["MinimumLength"];
                    }
                    if (info.Contains("MaximumLength"))
                    {
                        vr.MaximumLength = (int)info["MaximumLength"];
                    }
                    if (info.Contains("StringLengthErrorMessage"))
                    {
                        vr.ErrorMessage = (string)info["StringLengthErrorMessage"];
                    }
                    col.EditorValidation?.Add(vr);
                }
                // The bounds are stored as objects. When they come from a RangeAttribute,
                // GetColumnInfo has already passed them through Types.Coerce with the attribute's
                // OperandType.
                if (info.Contains("Minimum") ||
                    info.Contains("Maximum") ||
                    info.Contains("RangeErrorMessage"))
                {
                    RangeRule vr = new RangeRule();
                    if (info.Contains("Minimum"))
                    {
                        vr.Minimum = info["Minimum"];
                    }
                    if (info.Contains("Maximum"))
                    {
                        vr.Maximum = info["Maximum"];
                    }
                    if (info.Contains("RangeErrorMessage"))
                    {
                        vr.ErrorMessage = (string)info["RangeErrorMessage"];
                    }
                    col.EditorValidation?.Add(vr);
                }
                if (info.Contains("OtherProperty") ||
                    info.Contains("CompareErrorMessage"))
                {
                    CompareRule vr = new CompareRule();
                    if (info.Contains("OtherProperty"))
                    {
                        vr.OtherProperty = (string)info["OtherProperty"];
                    }
                    if (info.Contains("CompareErrorMessage"))
                    {
                        vr.ErrorMessage = (string)info["CompareErrorMessage"];
                    }
                    col.EditorValidation?.Add(vr);
                }
                if (info.Contains("EditMask"))
                {
                    col.EditMask = (string)info["EditMask"];
                }
                // The integer is mapped case by case: 0 gives GeneralCenter, 1 and 4 give
                // LeftCenter, 2 gives CenterCenter and 3 gives RightCenter. Any other value leaves
                // TextAlign unchanged.
                if (info.Contains("HorizontalAlignment"))
                {
                    switch ((int)info["HorizontalAlignment"])
                    {
                        case 0:
                            col.TextAlign = TextAlignEnum.GeneralCenter;
                            break;
                        case 1:
                        case 4:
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
                // Both keys are required. A lookup list must be an ITypedList, and it becomes a
                // MultiColumnDictionary over its Value and DisplayValue fields. Any other list is
                // read as DictionaryEntry items, and each key maps to its own string form, so a
                // key of 5 shows as "5".
                if (info.Contains("ItemList") &&
                    info.Contains("ItemListIsLookup"))
                {
                    if ((bool)info["ItemListIsLookup"])
                    {
                        ITypedList typedList = info["ItemList"] as ITypedList;
                        if (typedList != null)
                        {
                            MultiColumnDictionary multiColumnDict = new MultiColumnDictionary(typedList, "Value", new string[] { "DisplayValue" }, 0);
                            col.DataMap = multiColumnDict;
                        }
                    }
                    else
                    {
                        if ((info["ItemList"] is IList list))
                        {
                            System.Collections.Specialized.ListDictionary listDictionary = new System.Collections.Specialized.ListDictionary();
                            foreach (DictionaryEntry de in list)
                            {
                                listDictionary[de.Key] = de.Key.ToString();
                            }
                            col.DataMap = listDictionary;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds the column settings for a property. If the descriptor's type has a public
    /// parameterless method with the looked-up name, that method's result is returned, and a result
    /// that is not an IDictionary gives null. If the call throws, or no such method exists, the
    /// settings are read from the attributes. Returns null when no attribute supplies a non-null
    /// value.
    /// </summary>
    private IDictionary GetColumnInfo(PropertyDescriptor pd)
    {
        System.Reflection.MethodInfo mi = pd.GetType().GetMethod("C1DataGetColumnInfo");
        if (mi != null && mi.GetParameters().Length == 0)
        {
            try
            {
                return mi.Invoke(pd, null) as IDictionary;
            }
            catch
            {
            }
        }
        Dictionary<string, object> result = null;
        // Attributes are read in collection order, and a later value overwrites an earlier one
        // under the same key. For DisplayAttribute, a non-null ShortName replaces Name as the
        // caption.
        foreach (object attr in pd.Attributes)
        {
            if (attr is DisplayNameAttribute)
            {
                AddAttributeProperty(ref result, attr, "DisplayName", "Caption");
            }
            else if (attr is System.ComponentModel.DataAnnotations.DisplayAttribute)
            {
                AddAttributeProperty(ref result, attr, "Name", "Caption");
                AddAttributeProperty(ref result, attr, "ShortName", "Caption");
                AddAttributeProperty(ref result, attr, "AutoGenerateField", "Visible");
            }
            else if (attr is System.ComponentModel.DataAnnotations.DisplayFormatAttribute)
            {
                AddAttributeProperty(ref result, attr, "DataFormatString", "Format");
            }
            else if (attr is System.ComponentModel.DataAnnotations.EditableAttribute)
            {
                AddAttributeProperty(ref result, attr, "AllowEdit", "AllowEditing");
            }
            else if (attr is System.ComponentModel.DataAnnotations.RequiredAttribute)
            {
                AddAttributeProperty(ref result, attr, "AllowEmptyStrings", "AllowEmptyStrings");
                AddAttributeProperty(ref result, attr, "ErrorMessage", "RequiredErrorMessage");
            }
            else if (attr is System.ComponentModel.DataAnnotations.StringLengthAttribute)
            {
                AddAttributeProperty(ref result, attr, "MinimumLength", "MinimumLength");
                AddAttributeProperty(ref result, attr, "MaximumLength", "MaximumLength");
                AddAttributeProperty(ref result, attr, "ErrorMessage", "StringLengthErrorMessage");
            }
            else if (attr is System.ComponentModel.DataAnnotations.RangeAttribute)
            {
                // The dictionary is created here because these two keys are written directly and
                // not through AddAttributeProperty.
                if (result == null)
                {
                    result = new Dictionary<string, object>();
                }
                System.ComponentModel.DataAnnotations.RangeAttribute range = (System.ComponentModel.DataAnnotations.RangeAttribute)attr;
                result["Minimum"] = Types.Coerce(range.Minimum, range.OperandType, true);
                result["Maximum"] = Types.Coerce(range.Maximum, range.OperandType, true);
                AddAttributeProperty(ref result, attr, "ErrorMessage", "RangeErrorMessage");
            }
            else if (attr is System.ComponentModel.DataAnnotations.CompareAttribute)
            {
                AddAttributeProperty(ref result, attr, "OtherProperty", "OtherProperty");
                AddAttributeProperty(ref result, attr, "ErrorMessage", "CompareErrorMessage");
            }
        }
        return result;
    }
    /// <summary>
    /// Copies one public property of an attribute into result under a settings key, and creates the
    /// dictionary on first use. A missing property, a null value or a getter that throws adds
    /// nothing, so result stays null if nothing is found.
    /// </summary>
    private void AddAttributeProperty(ref Dictionary<string, object> result, object attr, string propertyName, string settingName)
    {
        PropertyInfo pi = attr.GetType().GetProperty(propertyName);
        if (pi == null)
        {
            return;
        }
        try
        {
            object pv = pi.GetValue(attr, null);
            if (pv != null)
            {
                if (result == null)
                {
                    result = new Dictionary<string, object>();
                }
                result[settingName] = pv;
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Copies a sort that is active on the bound list into the grid's sort state. The sorted-column
    /// list is reset first, so a false return leaves the grid showing no sort. The sort
    /// descriptions of an IBindingListView take precedence over SortProperty, and properties
    /// without a matching grid column are skipped.
    /// </summary>
    internal bool ApplySortToGrid()
    {
        DataBinder bc = Grid._dataBinder;
        bc._sortedColumns = new List<Column>();
        if (BindingList == null || !BindingList.SupportsSorting || !BindingList.IsSorted)
        {
            return false;
        }
        PropertyDescriptor pd = BindingList.SortProperty;
        IBindingListView blv = BindingList as IBindingListView;
        if (pd == null && blv == null)
        {
            return false;
        }
        List<int> cols = new List<int>();
        List<SortFlags> WinFormsSortDir = new List<SortFlags>();
        Column g1Col;
        if (blv != null && blv.SortDescriptions != null)
        {
            for (int i = 0; i < blv.SortDescriptions.Count; i++)
            {
                pd = blv.SortDescriptions[i].PropertyDescriptor;
                if (pd != null)
                {
                    g1Col = Grid.Cols[pd.Name];
                    if (g1Col != null)
                    {
                        cols.Add(g1Col.Index);
                        WinFormsSortDir.Add(blv.SortDescriptions[i].SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending);
                    }
                }
            }
        }
        else if (pd != null)
        {
            g1Col = Grid.Cols[pd.Name];
            if (g1Col != null)
            {
                cols.Add(g1Col.Index);
                WinFormsSortDir.Add(BindingList.SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending);
            }
        }
        // None of the sorted properties has a grid column, so nothing is passed on.
        if (cols.Count == 0)
        {
            return false;
        }

        bc.SortImplementation(WinFormsSortDir, cols);

        return true;
    }

    /// <summary>
    /// Formats a value with the type converter of the column's property and the current culture. If
    /// the conversion throws, the value's own ToString is used.
    /// </summary>
    internal string ConvertCellToString(object item, int col)
    {
        PropertyDescriptor pd = ItemProperties[Grid.Cols[col].Name];
        try
        {
            item = pd.Converter.ConvertToString(null, System.Globalization.CultureInfo.CurrentCulture, item);
        }
        catch { }
        return item.ToString();
    }
    /// <summary>
    /// Returns the list item shown in a grid row. It returns null when the row maps to no data
    /// index, when the index lies outside the list, or when there is no manager.
    /// </summary>
    internal object GetRowItem(int row)
    {
        int position = GetDataIndex(row);
        if (position < 0)
        {
            return null;
        }

        if (ListManager != null && ListManager.List != null && position < ListManager.List.Count)
        {
            return ListManager.List[position];
        }
        return null;
    }
    /// <summary>
    /// Reads a cell from its bound item. A field without an item property is unbound, and its value
    /// comes from the grid's OnGetUnboundValue. Exceptions are reported to the grid and give null.
    /// </summary>
    internal object GetCellValue(int row, int col)
    {
        try
        {
            int position = GetDataIndex(row);
            if (position < 0)
            {
                return null;
            }

            object data = this.ListManager.List[position];
            // In multi-row mode the field depends on both the row and the column, so the name
            // comes from the layout rather than from the column alone.
            string propName = GetMultiRowFieldName(row, col);
            PropertyDescriptor pi = ItemProperties[propName];
            if (pi == null)
            {
                UnboundValueEventArgs e = new UnboundValueEventArgs(row, col, null);
                Grid.OnGetUnboundValue(e);
                return e.Value;
            }

            object value = pi.GetValue(data);

            // An enum property whose stored value has another type is parsed into the enum. For
            // example, an int 2 is parsed from its text "2", and a string is parsed from the
            // member name it holds.
            if (value != null && value != DBNull.Value && pi.PropertyType.IsEnum && pi.PropertyType != value.GetType())
            {
                value = Enum.Parse(pi.PropertyType, value.ToString(), false);
            }

            return value;
        }
        catch (Exception ex)
        {
            Grid.Handle(row, col, ex, true);
        }
        return null;
    }
    /// <summary>
    /// Writes a cell value into the bound item and returns whether it was stored. Unbound fields go
    /// to the grid's OnSetUnboundValue. The value is coerced to the property type first, and the
    /// method returns true without writing when the coerced value equals the current value.
    /// </summary>
    internal bool SetCellValue(int row, int col, object newValue)
    {
        int position = GetDataIndex(row);
        if (position < 0)
            return false;

        object data = this.ListManager.List[position];
        string propName = GetMultiRowFieldName(row, col);
        PropertyDescriptor pi = ItemProperties[propName];
        if (pi == null)
        {
            bool success = false;
            try
            {
                UnboundValueEventArgs e = new UnboundValueEventArgs(row, col, newValue);
                Grid.OnSetUnboundValue(e);
                success = true;
            }
            catch { }
            return success;
        }

        object value = Types.Coerce(newValue, data, pi);

        // When coercion turned a non-null input into null, the equality test is skipped, so that
        // null still goes to the setter.
        if (value != null || newValue == null)
        {
            if (object.Equals(pi.GetValue(data), value))
                return true;
        }

        bool ok = false;

        // Editable items are put into edit before the write, so the change can later be committed
        // or cancelled as one edit.
        IEditableObject ie = data as IEditableObject;
        if (ie != null)
        {
            ie.BeginEdit();
        }

        try
        {
            pi.SetValue(data, value);
            ok = true;
        }
        catch { }

        // When the property rejects a null value, the same write is tried again with DBNull.Value.
        if (!ok && value == null)
        {
            try
            {
                pi.SetValue(data, DBNull.Value);
                ok = true;
            }
            catch { }
        }

        if (!ok)
        {
            if (value != null || newValue == null)
            {
                try
                {
                    pi.SetValue(data, value);
                    ok = true;
                }
                catch { }
            }
        }

        if (ok)
        {
            // The edit stays open for the manager's current item in a focused grid, or for the row
            // under the editor, and IsEditPending records this. Only with DelayedCommit does
            // EndEdit wait. Without it, EndEdit runs here while IsEditPending stays set.
            bool unsetFlag = (position == ListManager.Position && Grid.Focused);
            unsetFlag |= (Grid._editTracker._isEditing && Grid._editTracker._editRow == row);
            if (unsetFlag)
                IsEditPending = true;

            if ((Grid.EditOptions & EditFlags.DelayedCommit) == 0)
                unsetFlag = false;

            if (ie != null && !unsetFlag)
            {
                try
                {
                    ie.EndEdit();
                }
                catch (Exception ex)
                {
                    Grid.Handle(row, col, ex, true);
                    // A ConstraintException from EndEdit also cancels the item's edit. The method
                    // still returns true because the value itself was written.
                    FilterAndHandleExceptionForEditableObject(ie, ex);
                }
            }
        }
        return ok;
    }

    /// <summary>
    /// Commits an edit that SetCellValue left open: EndEdit on the current item, then
    /// EndCurrentEdit on the manager, then the flag is cleared. With no pending edit, only an
    /// uncommitted new row is handled. If the position is above 0 and on the last item, it steps
    /// back one, so with 5 items, position 4 becomes 3.
    /// </summary>
    internal void EndPendingEdit()
    {
        IEditableObject ie = null;
        try
        {
            if (IsEditPending && ListManager.Position > -1)
            {
                ie = ListManager.Current as IEditableObject;
                if (ie != null)
                {
                    ie.EndEdit();
                }
                ListManager.EndCurrentEdit();
                IsEditPending = false;
                return;
            }

            GridEditTracker tracker = Grid._editTracker;
            if (tracker.HasNewRow() && tracker._newRowIndex > -1 && tracker._isNewRowPending && !tracker._isEditing)
            {
                int index = ListManager.Position;
                if (index > 0 && index >= ListManager.Count - 1)
                {
                    ListManager.Position = index - 1;
                }
            }
        }
        catch (Exception ex)
        {
            // Failures are reported for the current cell, and a ConstraintException also cancels
            // the item's edit.
            Grid.Handle(Grid.Row, Grid.Col, ex, true);
            FilterAndHandleExceptionForEditableObject(ie, ex);
        }
    }
    /// <summary>
    /// Any pending edit on the current item is cancelled before the item at index is removed.
    /// Failures are reported and not thrown.
    /// </summary>
    internal void RemoveItem(int index)
    {
        try
        {
            ListManager.CancelCurrentEdit();
            ListManager.RemoveAt(index);
        }
        catch (Exception ex)
        {
            Grid.Handle(-1, -1, ex, true);
        }
    }
    /// <summary>
    /// A bound IBindingList only grows at the end. An index below GetRowsCount() throws
    /// ArgumentException, and any other index appends through the manager's AddNew.
    /// </summary>
    internal void AddNewItem(int index)
    {
        if (BindingList != null && index < GetRowsCount())
        {
            throw new ArgumentException(Errors.CannotInsertRowsIfBound);
        }

        try
        {
            ListManager.AddNew();
        }
        catch (Exception ex)
        {
            Grid.Handle(-1, -1, ex, true);
        }
    }
    /// <summary>
    /// Reorders an item in the source. Moving an item to its own place, or moving within a sorted
    /// binding list, does nothing. DataView rows are copied into a new DataTable row, which is
    /// inserted at index2 after the old row is removed. Other lists remove the item and insert it
    /// again.
    /// </summary>
    internal void MoveItem(int index1, int index2)
    {
        if (index1 == index2)
            return;

        if (BindingList != null && BindingList.SupportsSorting && BindingList.IsSorted)
        {
            return;
        }

        DataView view = ListManager.List as DataView;
        if (view != null)
        {
            DataRow row = view.Table.NewRow();
            row.ItemArray = view.Table.Rows[index1].ItemArray;
            view.Table.Rows.RemoveAt(index1);
            view.Table.Rows.InsertAt(row, index2);
            return;
        }

        object item = ListManager.List[index1];
        ListManager.List.RemoveAt(index1);
        ListManager.List.Insert(index2, item);
    }
    /// <summary>
    /// Wraps ApplySortDescriptions so that any exception is reported through the grid and gives
    /// false.
    /// </summary>
    internal bool SortGrid(SortFlags WinFormsSortDir, IEnumerable<int> cols)
    {
        try
        {
            return ApplySortDescriptions(WinFormsSortDir, cols);
        }
        catch (Exception ex)
        {
            Grid.Handle(-1, -1, ex, true);
            return false;
        }
    }

    /// <summary>
    /// Sorts by the given columns with the first approach that applies: group sort directions when
    /// the grid is grouped, RemoveSort when no column qualifies, advanced sorting on an
    /// IBindingListView, a Sort expression on a DataView for several columns, and single-property
    /// ApplySort calls otherwise.
    /// </summary>
    internal bool ApplySortDescriptions(SortFlags WinFormsSortDir, IEnumerable<int> cols)
    {
        List<ListSortDescription> sorts = GetSortDescriptors(WinFormsSortDir, cols);
        IList<GroupDescription> groups = Grid.GroupDescriptions;

        // While the grid is grouped, sorting is done through group descriptions and a group
        // refresh, and the list is left unsorted.
        if (groups != null && groups.Count > 0)
        {
            ExplicitSortImplementation(sorts);
            Grid.InvokeRefreshGroups();
            return true;
        }

        // With no sortable column, for example when cols is empty or no column has a direction,
        // the list's sort is removed.
        if (sorts.Count == 0)
        {
            BindingList.RemoveSort();
            Grid.Invalidate();
            return true;
        }

        IBindingListView blv = BindingList as IBindingListView;
        if (blv != null && blv.SupportsAdvancedSorting)
        {
            blv.ApplySort(new ListSortDescriptionCollection(sorts.ToArray()));
            return true;
        }

        // A DataView gets a Sort expression, and names that contain a space are bracketed. Sorting
        // by "Last Name" descending and then Age gives "[Last Name] DESC, Age".
        DataView view = BindingList as DataView;
        if (view != null && sorts.Count > 1)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListSortDescription lsd in sorts)
            {
                string propName = lsd.PropertyDescriptor.Name;
                if (propName.IndexOf(" ") > -1)
                {
                    propName = "[" + propName + "]";
                }
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(propName);
                if (lsd.SortDirection == ListSortDirection.Descending)
                {
                    sb.Append(" DESC");
                }
            }
            view.Sort = sb.ToString();
            return true;
        }

        if (BindingList == null || !BindingList.SupportsSorting)
        {
            return false;
        }

        for (int i = sorts.Count - 1; i >= 0; i--)	// last sorts to be applied first 
        {
            ListSortDescription lsd = sorts[i];
            BindingList.ApplySort(lsd.PropertyDescriptor, lsd.SortDirection);
        }
        return true;
    }

    /// <summary>
    /// Turns sort descriptions into group descriptions. A property that is already grouped only
    /// gets its direction updated. Unless multi-column sorting is allowed, the first property that
    /// is not grouped first strips the trailing ExcludedGroupDescription entries, so it replaces an
    /// earlier single-column sort. Each property that is not grouped is then appended as an
    /// ExcludedGroupDescription.
    /// </summary>
    private void ExplicitSortImplementation(List<ListSortDescription> sorts)
    {
        IList<GroupDescription> groups = Grid.GroupDescriptions;

        bool multiGroupDesc = Grid.AllowSorting == AllowSortingEnum.MultiColumn;
        foreach (ListSortDescription lsd in sorts)
        {
            GroupDescription gd = GetGroupDescription(lsd.PropertyDescriptor.Name);
            if (gd != null)
            {
                gd.SortDirection = lsd.SortDirection;
            }
            else
            {
                if (!multiGroupDesc)
                {
                    multiGroupDesc = true;
                    while (groups.Count > 0)
                    {
                        if (groups[groups.Count - 1] is ExcludedGroupDescription)
                        {
                            groups.RemoveAt(groups.Count - 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                ExcludedGroupDescription pgd = new ExcludedGroupDescription(lsd.PropertyDescriptor.Name, lsd.SortDirection);
                Grid.GroupDescriptions.Add(pgd);
            }
        }
    }

    /// <summary>
    /// Linear search by property name that returns the first match, or null.
    /// </summary>
    private GroupDescription GetGroupDescription(string propName)
    {
        foreach (GroupDescription gd in Grid.GroupDescriptions)
        {
            if (gd.PropertyName == propName)
            {
                return gd;
            }
        }
        return null;
    }

    /// <summary>
    /// Converts grid column indexes into sort descriptions. It skips byte[] columns, unnamed
    /// columns, columns without an item property and columns with sorting disabled. UseColSort
    /// takes each column's own Sort flags. A column with neither Ascending nor Descending is left
    /// out, and Ascending wins when both are set.
    /// </summary>
    private List<ListSortDescription> GetSortDescriptors(SortFlags WinFormsSortDir, IEnumerable<int> cols)
    {
        List<ListSortDescription> sortDescriptions = new List<ListSortDescription>();
        if (cols == null || cols.Count() == 0)
        {
            return sortDescriptions;
        }
        foreach (int colIndex in cols)
        {
            Column col = Grid.Cols[colIndex];
            if (col.DataType == typeof(byte[]) || col.Name == null || ItemProperties[col.Name] == null || !col.AllowSorting)
            {
                continue;
            }
            SortFlags sortDir = WinFormsSortDir == SortFlags.UseColSort ? col.Sort : WinFormsSortDir;
            if ((sortDir & (SortFlags.Ascending | SortFlags.Descending)) != 0)
            {
                ListSortDirection wfSortDir = (sortDir & SortFlags.Ascending) != 0 ? ListSortDirection.Ascending : ListSortDirection.Descending;
                sortDescriptions.Add(new ListSortDescription(ItemProperties[col.Name], wfSortDir));
            }
            continue;
        }
        return sortDescriptions;
    }

    /// <summary>
    /// When the source component is disposed, the grid is unbound with a forced refresh.
    /// </summary>
    private void OnDataSourceDisposed(object sender, EventArgs e)
    {
        ApplyBinding(null, new BindingMemberInfo(string.Empty), true);
    }

    /// <summary>
    /// Applies one list notification to the grid rows. Item changes repaint a range, adds and
    /// deletes insert or remove the item's rows, moves shift them, and Reset rebuilds them to the
    /// list's count. Any case whose indexes do not line up with the grid falls through to Reset.
    /// Afterwards the item count and the grid's sort state are refreshed. A notification that
    /// leaves invalidate false, such as PropertyDescriptorChanged, causes a forced Rebind instead
    /// of a DataRefresh event.
    /// </summary>
    private void OnListChanged(object sender, ListChangedEventArgs e)
    {
        int index;
        bool invalidate = false;
        RowCollection rows = Grid.Rows;
        // The number of grid rows per item: 1 normally, or RowsCountPerItem in multi-row mode.
        int rowsCount = GetRowsPerRecord();
        switch (e.ListChangedType)
        {
            case ListChangedType.ItemChanged:
                index = GetGridRowIndex(e.NewIndex);
                if (index < 0)
                {
                    goto case ListChangedType.Reset;
                }
                int colIndex = -1;
                string bindingMember = null;
                if (e.PropertyDescriptor != null)
                {
                    bindingMember = e.PropertyDescriptor.Name;
                    // colIndex stays -1 when the event names no property, and that -1 is passed on
                    // as the column to repaint.
                    colIndex = Grid.Cols.IndexOf(bindingMember);
                }
                if (_mrb.Enabled)
                {
                    CellRange cr = _mrb.GetCellRange(index, colIndex);
                    Grid._dataBinder.BindingChanged(GridChangedTypeEnum.RepaintRange, cr);
                }
                else
                {
                    Grid._dataBinder.BindingChanged(GridChangedTypeEnum.RepaintRange, index, colIndex);
                }
                invalidate = true;
                break;

            case ListChangedType.ItemAdded:
                // The count matches what the grid already shows, so the rows for this add already
                // exist and nothing is inserted.
                if (ListManager.Count == LastItemCount)	// rows count not changed
                {
                    return;
                }

                // An index that maps to no grid row is placed after the existing rows, and before
                // the new row when the edit tracker has one.
                index = GetGridRowIndex(e.NewIndex);
                if (index < 0)
                {
                    index = rows.Count;
                    if (Grid._editTracker.HasNewRow())
                    {
                        index--;
                    }
                }

                // With three rows per item, an insert at grid row 10 adds rows 10, 11 and 12.
                rows.Insert(index, false);
                for (int i = 1; i < rowsCount; i++)
                {
                    rows.Insert(index + i, false);
                }

                // For an add with OldIndex -1 at index 0, the cursor moves to the manager's
                // position without raising a selection change.
                if ((e.OldIndex == -1 && e.NewIndex == 0))
                {
                    OnPositionChanged(false);
                }
                LastItemCount = ListManager.Count;
                // If the inserted row does not report the item's data index, the rows are out of
                // step with the list, and a Reset rebuilds them.
                if (index < rows.Count && rows[index] != null &&
                    rows[index].DataIndex != e.NewIndex)
                {
                    goto case ListChangedType.Reset;
                }

                invalidate = true;
                break;

            case ListChangedType.ItemDeleted:	// FW 2.0 indices in NewIndex
                index = GetGridRowIndex(e.NewIndex);
                if (index < 0)
                {
                    goto case ListChangedType.Reset;
                }
                int visibleRows = 0;
                // Counts the rows that carry a data index. A row that has a detail row skips the
                // next row, so the detail row is not counted.
                for (int i = rows.Fixed; i < rows.Count; i++)
                {
                    if (rows[i].DataIndex > -1)
                    {
                        ++visibleRows;
                        if ((rows[i] as C1.Win.BrateTra.RowWithDetails)?.DetailRow != null)
                            ++i;
                    }
                }
                int rowsCount2 = GetRowsCount();
                if (rowsCount2 == visibleRows)
                {
                    return;	// ignore prepaired new rows
                }
                // Only a gap of exactly one is handled row by row. With 10 counted rows and a list
                // now holding 9, the item's rows are removed, and any other gap is rebuilt through
                // Reset.
                if (rowsCount2 != visibleRows - 1)
                {
                    goto case ListChangedType.Reset;
                }

                // Removing at the same index again takes out all of the item's rows, because the
                // later rows move up each time.
                rows.Remove(index, false);
                for (int i = 1; i < rowsCount; i++)
                {
                    rows.Remove(index, false);
                }

                LastItemCount = ListManager.Count;
                OnPositionChanged(this, null);

                invalidate = true;
                break;

            case ListChangedType.ItemMoved:		// FW 2.0 indices in NewIndex and OldIndex
                int index1 = GetGridRowIndex(e.NewIndex);
                int index2 = GetGridRowIndex(e.OldIndex);
                // Indexes that do not map rebuild the grid. When the old index does not map and
                // the manager has no position either, the manager is refreshed first.
                if (index1 < 0 || index2 < 0)
                {
                    if (index2 >= 0 || ListManager.Position >= 0)
                    {
                        goto case ListChangedType.Reset;
                    }
                    ListManager.Refresh();
                    goto case ListChangedType.Reset;
                }

                // The current row is saved so that, if it is the destination row and the position
                // sync moves the cursor, the cursor can be put back there.
                int oldPos = Grid.Row;

                rows.Move(index2, index1, false);
                OnPositionChanged(this, null);

                if (oldPos == index1 && Grid.Row != oldPos)
                {
                    Grid.Row = oldPos;
                }

                invalidate = true;
                break;

            case ListChangedType.Reset:
                // Reset drops the pending-edit flag and any changed cell values before the rows
                // are rebuilt.
                IsEditPending = false;
                Grid.ClearChangedCellVals();
                try
                {
                    Grid.BeginUpdate();
                    // One extra row is counted when the edit tracker has a new row. With 1 fixed
                    // row, 20 items, 2 rows per item and a new row, newCount is 41 and 42 rows are
                    // expected. Any other total, or a PosRowHideMode above -1, rebuilds the rows.
                    int nwr = Grid._editTracker.HasNewRow() ? 1 : 0;
                    bool hadRows = rows.Count > rows.Fixed + nwr;
                    int newCount = rows.Fixed + ListManager.Count * rowsCount;
                    if (rows.Count != newCount + nwr || rows.PosRowHideMode > -1)
                    {
                        int frozen = rows.Frozen;
                        rows.Remove(rows.Fixed, false, true);
                        rows.Remove(newCount, false, true);
                        rows.SetFrozen(frozen, false);
                    }
                    // The count is updated before the position sync, which ignores calls while the
                    // counts differ.
                    LastItemCount = ListManager.Count;
                    OnPositionChanged(this, null);

                    // In ListBox selection mode, the current row is flagged as selected again
                    // after the rebuild.
                    if (Grid.Row >= 0 && Grid.SelectionMode == SelectionModeEnum.ListBox)
                    {
                        rows[Grid.Row].SetFlag(RowStateFlags.Selected, true);
                    }
                    bool hasRows = rows.Count > rows.Fixed;
                    // Columns are auto-sized only when the grid goes from no data rows to some.
                    if (!hadRows & hasRows && Grid.AutoResize)
                    {
                        Grid.AutoSizeCols();
                    }

                    // Active column filters are applied again, so the rebuilt rows follow them.
                    if (Grid.AllowFiltering)
                    {
                        bool doFiltering = false;
                        foreach (Column c in Grid.Cols)
                        {
                            IC1ColumnFilter df = c.Filter;
                            if (df != null && df.IsActive)
                            {
                                doFiltering = true;
                                break;
                            }
                        }
                        if (doFiltering)
                        {
                            Grid.ApplyFilters();
                        }
                    }
                }
                finally
                {
                    Grid.EndUpdate();
                }
                invalidate = true;
                break;

            // With AutoGenerateColumns off, no column is created, and only an existing column with
            // the new property's name is repainted. With it on, the new column is built from the
            // last descriptor of the refreshed collection.
            case ListChangedType.PropertyDescriptorAdded:	// FW 2.0 index in NewIndex
                ItemProperties = ListManager.GetItemProperties();
                if (Grid != null && !Grid.AutoGenerateColumns)
                {
                    PropertyDeleteOrAdd(e.PropertyDescriptor);
                    invalidate = true;
                }
                else
                {
                    AddColumn(ItemProperties[ItemProperties.Count - 1]);
                    invalidate = true;
                }
                break;

            case ListChangedType.PropertyDescriptorDeleted:	// FW 2.0 index in NewIndex
                PropertyDescriptorCollection newPdc = ListManager.GetItemProperties();
                if (Grid != null && !Grid.AutoGenerateColumns)
                {
                    ItemProperties = newPdc;
                    PropertyDeleteOrAdd(e.PropertyDescriptor);
                    invalidate = true;
                }
                else
                {
                    int propIndex = 0;
                    for (; propIndex < newPdc.Count; propIndex++)
                    {
                        if (!ItemProperties[propIndex].Equals(newPdc[propIndex]))
                        {
                            break;
                        }
                    }
                    if (propIndex < newPdc.Count)
                    {
                        Column removedCol = Grid.Cols[ItemProperties[propIndex].Name];
                        if (removedCol != null)
                        {
                            Grid.Cols.Remove(removedCol.Index);
                            ItemProperties = newPdc;
                            invalidate = true;
                        }
                    }
                }
                break;
        }

        // Runs after every notification, including the Reset paths reached through goto.
        LastItemCount = ListManager.Count;
        ApplySortToGrid();

        if (!invalidate)
        {
            Rebind(Grid, true);
        }
        else
        {
            Grid.OnDataRefresh(e);
        }
    }

    /// <summary>
    /// Repaints the whole column named by the descriptor, from row 0 to the last row. A null
    /// descriptor or an unknown name does nothing.
    /// </summary>
    private void PropertyDeleteOrAdd(PropertyDescriptor pd)
    {
        if (pd == null)
        {
            return;
        }
        int col = Grid.Cols.IndexOf(pd.Name);
        if (col >= 0)
        {
            Grid._dataBinder.BindingChanged(GridChangedTypeEnum.RepaintRange, 0, col, Grid.Rows.Count - 1, col);
        }
    }

    /// <summary>
    /// A negative index is treated as a possible list swap. If the manager's list differs from
    /// BindingList, ListChanged moves to the new list and a Reset runs. For other indexes this
    /// handler stands in for ListChanged only when the list gives no change notifications.
    /// </summary>
    private void OnItemChanged(object sender, ItemChangedEventArgs e)
    {
        if (e.Index < 0)
        {
            if (BindingList == ListManager.List)
            {
                return;
            }

            if (BindingList != null && BindingList.SupportsChangeNotification)
            {
                BindingList.ListChanged -= OnListChanged;
            }
            BindingList = ListManager.List as IBindingList;
            if (BindingList != null && BindingList.SupportsChangeNotification)
            {
                BindingList.ListChanged += OnListChanged;
            }

            ListChangedEventArgs e2 = new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
            OnListChanged(this, e2);
            return;
        }

        if (BindingList == null || !BindingList.SupportsChangeNotification)
        {
            ListChangedEventArgs e2 = new ListChangedEventArgs(ListChangedType.ItemChanged, e.Index, e.Index);

            OnListChanged(this, e2);
        }
    }

    /// <summary>
    /// Ignores the change while the grid has a position change pending, or while the list count
    /// differs from LastItemCount, that is, before the rows have been adjusted for an add or
    /// delete.
    /// </summary>
    private void OnPositionChanged(object sender, EventArgs e)
    {
        if (Grid._gridLayoutNotifications._pendingOnPositionChanged)
            return;

        if (ListManager.Count != LastItemCount)
            return;

        OnPositionChanged(true);
    }

    /// <summary>
    /// Moves the grid cursor to the row of the manager's current item, or to row -1 when there is
    /// no current item. When that row is already current but RowSel differs, the selection is
    /// collapsed onto it without raising a selection change.
    /// </summary>
    private void OnPositionChanged(bool selectionChanged = true)
    {
        int position = ListManager.Position;
        if (position < 0)
        {
            Grid.Row = -1;
            return;
        }

        int index = GetGridRowIndex(position);
        if (index >= 0)
        {
            if (Grid.Row != index)
            {
                Grid.Select(index, Grid.Col, selectionChanged);
            }
            else if (Grid.RowSel != index)	// inverse selection rows after Ctrl+A
            {
                Grid.Select(index, Grid.Col, false);
            }
        }
    }

    // will force committing of all pending editings in bound environment.
    // important when binding to a multiview multi source
    internal void SyncPosition()
    {
        // Pushes the grid's current row to the manager. A pending item edit is committed first,
        // and then the position is set if the row maps to an item.
        int bidi = GetDataIndex(Grid.Row);
        if (ListManager.Position != bidi)
        {
            IEditableObject ie = null;
            try
            {
                if (IsEditPending && ListManager.Position > -1)
                {
                    ie = ListManager.Current as IEditableObject;
                    if (ie != null)
                    {
                        ie.EndEdit();
                    }
                    ListManager.EndCurrentEdit();
                    IsEditPending = false;
                }

                if (bidi >= 0)
                {
                    ListManager.Position = bidi;
                }
            }
            catch (Exception ex)
            {
                // On failure the grid cursor returns to the manager's position and the changed
                // cell values are cleared before the error is reported.
                OnPositionChanged(this, null);
                Grid.ClearChangedCellVals();
                Grid.Handle(Grid.Row, Grid.Col, ex, true);
                FilterAndHandleExceptionForEditableObject(ie, ex);
            }
        }
    }

    /// <summary>
    /// Only a ConstraintException on a non-null item cancels the edit and clears IsEditPending. Any
    /// other exception leaves the edit as it is.
    /// </summary>
    private void FilterAndHandleExceptionForEditableObject(IEditableObject ie, Exception ex)
    {
        if (ex is System.Data.ConstraintException && ie != null)
        {
            ie.CancelEdit();
            IsEditPending = false;
        }
    }

    /// <summary>
    /// Finds the grid row bound to a list position by scanning down from the lowest row that item
    /// could occupy. With 2 fixed rows, position 5 and 3 rows per item in multi-row mode, the scan
    /// starts at row 17. Returns -1 for a negative position or when no row matches.
    /// </summary>
    internal int GetGridRowIndex(int position)
    {
        if (position < 0)
        {
            return -1;
        }
        RowCollection rows = Grid.Rows;
        rows.Update();
        int row = IntegralScalingIndexStart(position);
        row += rows.Fixed;
        for (; row < rows.Count; row++)
        {
            if (rows[row]._dataIndex == position)
            {
                return row;
            }
        }
        return -1;
    }

    /// <summary>
    /// Maps a grid row to its list index through the row's DataIndex. A negative row, a missing
    /// row, or an index at or beyond the manager's count gives -1.
    /// </summary>
    internal int GetDataIndex(int row)
    {
        if (row < 0)
            return -1;
        int res = -1;
        if (Grid != null && Grid.Rows != null)
        {
            Row r = Grid.Rows[row];
            if (r != null)
                res = r.DataIndex;
        }
        if (ListManager != null && res >= ListManager.Count)
            return -1;
        return res;
    }

    /// <summary>
    /// Index of a named property in ItemProperties, or -1 for a null or unknown name.
    /// </summary>
    internal int GetPropertyIndex(string vName)
    {
        if (vName == null)
            return -1;
        PropertyDescriptor pd = ItemProperties[vName];
        if (pd == null)
            return -1;
        return ItemProperties.IndexOf(pd);
    }

    internal void ThrowIfActionNotSupported()
    {
        // Throws unconditionally.
        throw new NotSupportedException(Errors.ActionNotSupportedIfBound);
    }
    #region ** Scrolling support

    /// <summary>
    /// The scrolling helpers work in list indexes. This one returns the item shown in the top
    /// visible row, or -1 when that row maps to no item.
    /// </summary>
    public int GetFirstVisibleRow()
    {
        return GetDataIndex(Grid.TopRow);
    }

    /// <summary>
    /// Difference between the data indexes of the bottom and top visible rows, so top item 10 and
    /// bottom item 19 give 9.
    /// </summary>
    public int GetVisibleRowCount()
    {
        return GetDataIndex(Grid.BottomRow) - GetDataIndex(Grid.TopRow);
    }

    /// <summary>
    /// Scrolls so that the item at firstVisibleRow, scaled from rowCount to the list size, becomes
    /// the top row, and then makes that item current.
    /// </summary>
    public void ScrollToRow(int firstVisibleRow, int rowCount)
    {
        int dSrcRowCount = ListManager.List.Count;
        if (rowCount != dSrcRowCount)
        {
            // Maps a position on a scale of rowCount onto the list. Example: 100 items, rowCount
            // 30, position 10 maps to 33. rowCount 0 throws.
            firstVisibleRow = (int)((long)firstVisibleRow * dSrcRowCount / rowCount);
        }
        if (firstVisibleRow >= dSrcRowCount)
        {
            // Clamps to the last item.
            firstVisibleRow = dSrcRowCount - 1;
        }
        Grid.TopRow = GetGridRowIndex(firstVisibleRow);
        int topDataIndex = GetDataIndex(Grid.TopRow);
        // Keeps the manager's current item in step with the item scrolled to the top.
        if (topDataIndex != ListManager.Position)
        {
            ListManager.Position = topDataIndex;
        }
    }

    #endregion

    #region Multi-row handling
    /// <summary>
    /// Multi-row settings are read from the grid's CoreGrid on each access.
    /// </summary>
    private BindingSettings _mrb { get { return Grid.CoreGrid; } }
    /// <summary>
    /// Offset of an item's first row, before the fixed rows are added. In multi-row mode, item 4
    /// with 3 rows per item starts at 12.
    /// </summary>
    private int IntegralScalingIndexStart(int value)
    {
        if (_mrb.Enabled)
        {
            return value * _mrb.RowsCountPerItem;
        }
        return value;
    }
    private int GetRowsPerRecord()
    {
        if (!_mrb.Enabled)
            return 1;
        else
            return _mrb.RowsCountPerItem;
    }
    /// <summary>
    /// Number of data rows in the grid: one per item, or RowsCountPerItem per item when
    /// ScrollableRows is set. For example, 10 items at 2 rows per item give 20.
    /// </summary>
    private int GetRowsCount()
    {
        if (!_mrb.ScrollableRows)
            return ListManager.Count;
        else
            return ListManager.Count * _mrb.RowsCountPerItem;
    }
    /// <summary>
    /// Field bound at a cell. Multi-row mode asks the layout using both row and column, and
    /// otherwise the name of the data binder's column at that index is used.
    /// </summary>
    private string GetMultiRowFieldName(int row, int col)
    {
        if (_mrb.Enabled)
        {
            return _mrb.GetFieldNameByPos(row, col);
        }
        return Grid._dataBinder._columns[col].Name;
    }
    #endregion
}
