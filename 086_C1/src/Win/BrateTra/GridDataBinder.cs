/*
 * Connects a grid to a bound list through the CurrencyManager that the grid's BindingContext
 * returns for a data source and member path, and keeps both sides in step. ApplyBinding swaps
 * event subscriptions and calls RefreshGrid, which sizes the rows to the list and builds columns
 * from the item properties, with settings read from a C1DataGetColumnInfo method or from
 * data-annotation attributes. Cell reads and writes map grid rows to list indices with
 * DataIndexFromRow and go through PropertyDescriptors, and writes can leave the current item in
 * edit until CommitPendingEdit or SyncPosition ends it. ListChanged, ItemChanged and
 * PositionChanged events update rows, repaint cells or move the selection, falling back to a full
 * Reset or a forced Rebind when a change can't be applied on its own. LastRowCount is shared
 * state: position updates are ignored until it matches the list's count.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using C1.Win.BrateTra.Util;
using System.Drawing.Design;
using C1.Win.BrateTra.Design;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Globalization;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Holds the binding state of one grid. Most members read Grid and PositionManager without a
    /// null check, so they may only be called after a Bind or Rebind call has set Grid and produced
    /// a manager.
    /// </summary>
    internal class GridDataBinder
    {
        /// <summary>
        /// Set by every Bind and Rebind entry point before ApplyBinding runs, because ApplyBinding
        /// reads the grid's BindingContext, edit state and columns.
        /// </summary>
        internal BrateTraBase Grid;

        /// <summary>
        /// The object passed by the caller. When it is an IComponent, its Disposed event is hooked
        /// so that disposing it unbinds the grid.
        /// </summary>
        internal object DataSource;
        /// <summary>
        /// Comes from Grid.BindingContext[DataSource, member]. It is null while nothing is bound or
        /// the source is DBNull, and RefreshGrid then takes its unbound path.
        /// </summary>
        internal CurrencyManager PositionManager;
        internal BindingMemberInfo BindingMember;
        /// <summary>
        /// The manager's list cast to IBindingList. It is null for plain IList sources, which then
        /// can't sort, and whose item changes arrive only through OnItemChanged.
        /// </summary>
        internal IBindingList BindingList;
        /// <summary>
        /// Cached result of GetItemProperties and looked up by column name. A column whose name has
        /// no property here is an unbound column. A null value makes the next ApplyBinding refresh
        /// even when source and member are unchanged.
        /// </summary>
        internal PropertyDescriptorCollection ItemProperties;
        internal C1.Data.BindingListTracker ListTracker;
        /// <summary>
        /// Number of list items the grid rows currently stand for, or -1 before the first refresh.
        /// OnPositionChanged does nothing while this differs from the manager's Count, and an
        /// ItemAdded event is skipped when the count already equals it.
        /// </summary>
        internal int LastRowCount = -1;
        /// <summary>
        /// Set by SetCellValue when the written item is the current or suppressed new item, and
        /// cleared by CommitPendingEdit or a Reset.
        /// </summary>
        internal bool PendingEdit = false;
        /// <summary>
        /// True only while OnListChanged is subscribed to BindingList's ListChanged event.
        /// </summary>
        internal bool ListChangeNotifying = false;



        #region Binding members

        /// <summary>
        /// Returns the stored source as is, which may be null or DBNull.
        /// </summary>
        internal object GetDataSource()
        {
            return DataSource;
        }

        /// <summary>
        /// A null source also resets the member path to empty. A non-null source keeps the current
        /// member path, so changing sources keeps the same DataMember. With force false,
        /// ApplyBinding refreshes only when source or member differ or nothing has been refreshed
        /// yet.
        /// </summary>
        internal void BindDataSource(BrateTraBase grid, object dataSource)
        {
            Grid = grid;
            if (dataSource == null)
            {
                BindingMember = new BindingMemberInfo(string.Empty);
            }
            this.ApplyBinding(dataSource, BindingMember, false);
        }

        internal BindingMemberInfo GetBindingMember()
        {
            return BindingMember;
        }

        /// <summary>
        /// A failing BindingContext lookup is reported inside ApplyBinding, which then returns.
        /// This catch covers exceptions from later steps such as RefreshGrid, reports them and puts
        /// back the previous member.
        /// </summary>
        internal void BindMemberPath(BrateTraBase grid, string dataMember)
        {
            Grid = grid;
            BindingMemberInfo oldMember = BindingMember;
            try
            {
                this.ApplyBinding(DataSource, new BindingMemberInfo(dataMember), false);
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(-1, -1, ex, true);
                BindingMember = oldMember;
            }
        }

        /// <summary>
        /// Sets source and member in a single ApplyBinding pass. If that pass throws, both fields
        /// are restored to their previous values after the error is reported.
        /// </summary>
        internal void BindDataSourceMember(BrateTraBase grid, object dataSource, string dataMember)
        {
            Grid = grid;
            object oldSource = DataSource;
            BindingMemberInfo oldMember = BindingMember;
            try
            {
                this.ApplyBinding(dataSource, new BindingMemberInfo(dataMember), false);
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(-1, -1, ex, true);
                DataSource = oldSource;
                BindingMember = oldMember;
            }
        }

        /// <summary>
        /// With force true, the grid is rebuilt even though source and member are unchanged.
        /// OnListChanged relies on this for change types it can't apply one at a time.
        /// </summary>
        internal void Rebind(BrateTraBase grid, bool force)
        {
            Grid = grid;
            this.ApplyBinding(DataSource, BindingMember, force);
        }

        /// <summary>
        /// Removes the three subscriptions that ApplyBinding adds and drops the references.
        /// ItemProperties, ListTracker and the grid's rows and columns are left untouched.
        /// </summary>
        internal void Detach()
        {
            if (DataSource is IComponent)
            {
                ((IComponent)DataSource).Disposed -= new EventHandler(this.OnDataSourceDisposed);
            }
            if (BindingList != null && BindingList.SupportsChangeNotification)
            {
                BindingList.ListChanged -= new ListChangedEventHandler(this.OnListChanged);
            }
            if (PositionManager != null)
            {
                PositionManager.PositionChanged -= new EventHandler(this.OnPositionChanged);
                PositionManager.ItemChanged -= new ItemChangedEventHandler(this.OnItemChanged);
            }
            DataSource = null;
            BindingList = null;
            PositionManager = null;
        }


        /// <summary>
        /// Reentrancy guard. FinishEditing, RefreshGrid and the events they raise can lead back
        /// into ApplyBinding, and such nested calls return at once without doing any work.
        /// </summary>
        bool isApplying;
        /// <summary>
        /// Order matters here. Edits are finished first, then the source, member and Disposed hook
        /// are swapped, then the manager and list are resolved and their events rewired, and only
        /// then is the grid refreshed. The refresh runs only when the source, the member or force
        /// asks for it.
        /// </summary>
        protected void ApplyBinding(object dataSource, BindingMemberInfo member, bool force)
        {
            // Both flags compare the request with the old fields, so they must be computed before
            // those fields are overwritten.
            bool sourceChanged = !(dataSource == DataSource);
            bool memberChanged = !BindingMember.Equals(member);
            // A nested request is dropped, not queued, and the outer call's arguments win.
            if (isApplying)
            {
                return;
            }
            isApplying = true;
            try
            {
                // Any edit in progress is finished and the new-row handler is reset before the
                // list underneath them is replaced.
                if (Grid != null)
                {
                    Grid.FinishEditing(true);
                    Grid.AddNewHandler.Reset();
                }
                // The Disposed handler moves from the old source to the new one, so each source
                // has at most this one hook from the binder.
                if (DataSource is IComponent)
                {
                    ((IComponent)DataSource).Disposed -= new EventHandler(this.OnDataSourceDisposed);
                }
                DataSource = dataSource;
                BindingMember = member;
                if (DataSource is IComponent)
                {
                    ((IComponent)DataSource).Disposed += new EventHandler(this.OnDataSourceDisposed);
                }
                IBindingList list = null;
                CurrencyManager manager = null;
                // A DBNull source is treated like null. If the lookup or the cast to
                // CurrencyManager throws, the error is reported and the method returns with
                // DataSource and BindingMember already holding the new values while
                // PositionManager and BindingList keep the old ones.
                if (dataSource != null && dataSource != Convert.DBNull && Grid.BindingContext != null)
                {
                    try
                    {
                        manager = (CurrencyManager)Grid.BindingContext[dataSource, member.BindingMember];
                    }
                    catch (Exception ex)
                    {
                        // The guard is cleared here as well as in the finally block, before
                        // HandleGridError runs.
                        isApplying = false;
                        Grid.HandleGridError(-1, -1, ex, true);
                        return;
                    }
                    // A list that is not an IBindingList leaves list null, which turns off sorting
                    // and ListChanged handling for this binding.
                    list = manager.List as IBindingList;
                }
                // The tracker is rebuilt on every call. BindingListTracker.For may return null,
                // and then nothing is attached.
                ListTracker = null;
                if (list != null)
                {
                    ListTracker = C1.Data.BindingListTracker.For(list);
                    if (ListTracker != null)
                    {
                        ListTracker.Attach(this, Grid.Name);
                    }
                }
                // Events are rewired only when the manager or list object actually changes, so
                // rebinding to the same source never subscribes twice.
                if (this.PositionManager != manager || this.BindingList != list)
                {
                    if (BindingList != null && BindingList.SupportsChangeNotification)
                    {
                        BindingList.ListChanged -= new ListChangedEventHandler(this.OnListChanged);
                    }
                    if (PositionManager != null)
                    {
                        PositionManager.PositionChanged -= new EventHandler(this.OnPositionChanged);
                        PositionManager.ItemChanged -= new ItemChangedEventHandler(this.OnItemChanged);
                    }
                    PositionManager = manager;
                    BindingList = list;
                    // Starts as false and becomes true only once ListChanged has really been
                    // subscribed.
                    ListChangeNotifying = false;
                    if (PositionManager != null)
                    {
                        PositionManager.PositionChanged += new EventHandler(this.OnPositionChanged);
                        PositionManager.ItemChanged += new ItemChangedEventHandler(this.OnItemChanged);
                    }
                    if (BindingList != null && BindingList.SupportsChangeNotification)
                    {
                        BindingList.ListChanged += new ListChangedEventHandler(this.OnListChanged);
                        ListChangeNotifying = true;
                    }
                }
                // On the first binding, ItemProperties is still null, so the refresh is forced
                // even if source and member compare equal.
                if (PositionManager != null)
                {
                    if (ItemProperties == null)
                    {
                        force = true;
                    }
                }
                if (sourceChanged || memberChanged || force)
                {
                    this.RefreshGrid();
                }
                // Without a manager the grid has no data, so any filter definition is cleared and
                // the grid is told its layout changed.
                if (PositionManager == null && Grid != null)
                {
                    this.Grid.FilterDefinition = null;
                    Grid.Core.NotifyChangedType(GridChangedTypeEnum.GridChanged);
                }
            }
            finally
            {
                isApplying = false;
            }
        }

        /// <summary>
        /// When unbound, this clears content only if the grid was bound before (ItemProperties is
        /// non-null). It also strips the name, type and style from named columns under
        /// auto-generation so they become plain unbound columns. When bound, it rebuilds rows and
        /// columns inside BeginUpdate and EndUpdate and then restores selection, scroll and sort.
        /// </summary>
        protected void RefreshGrid()
        {
            if (PositionManager == null)
            {
                if (ItemProperties != null && Grid != null)
                {
                    ItemProperties = null;
                    Grid.Clear(ClearFlags.Content);
                    if (Grid.AutoGenerateColumnsEnabled)
                    {
                        foreach (Column column in Grid.Cols)
                        {
                            // Only named columns were produced by binding, so unnamed ones keep
                            // their settings.
                            if (column.Name != null)
                            {
                                column.Name = null;
                                column.DataType = null;
                                column.Style = null;
                            }
                        }
                    }
                    // The Reset notification tells listeners that all data is gone.
                    Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
                }
                return;
            }
            try
            {
                Grid.BeginUpdate();
                ItemProperties = PositionManager.GetItemProperties();
                int frozen = Grid.Rows.Frozen;
                // Shrinking to the fixed rows first drops every old data row. Growing then creates
                // one row per item. For example, 1 fixed row and 50 items give 51 rows. The frozen
                // count is saved and put back around the resize.
                Grid.Rows.ResizeTo(Grid.Rows.Fixed, false);
                Grid.Rows.ResizeTo(Grid.Rows.Fixed + this.PositionManager.Count, false);
                Grid.Rows.Frozen = frozen;
                // Set before OnPositionChanged is called further down, because that handler
                // ignores the manager while the counts differ.
                this.LastRowCount = PositionManager.Count;
                if (Grid.AutoGenerateColumnsEnabled)
                {
                    // Outside initialization, all non-fixed columns are removed and one column per
                    // property is added. AddColumn reuses a fixed column whose name matches.
                    // During initialization, columns already defined are kept, and only the
                    // attribute settings are applied to those whose names match a property.
                    if (!Grid.InitializingFlag)
                    {
                        frozen = Grid.Cols.Frozen;
                        Grid.Cols.ResizeColumns(Grid.Cols.Fixed, false);
                        foreach (PropertyDescriptor property in ItemProperties)
                        {
                            this.AddColumn(property);
                        }
                        Grid.Cols.Frozen = frozen;
                    }
                    else
                    {
                        foreach (PropertyDescriptor property in ItemProperties)
                        {
                            this.ApplyColumnInfo(property);
                        }
                    }
                }
                // The current column is kept if it still exists. Select(-1, col) drops the row,
                // and OnPositionChanged then selects the row of the manager's current item.
                int col = Grid.Col;
                if (col >= Grid.Cols.Count)
                {
                    col = -1;
                }
                Grid.Select(-1, col);
                this.OnPositionChanged(this, null);
                // Horizontal scroll goes back to the start only when the grid was scrolled past
                // the fixed and frozen columns and UpdateCount is at most 1.
                if (Grid.LeftCol > Grid.Cols.Fixed + Grid.Cols.Frozen && Grid.UpdateCount <= 1)
                {
                    Grid.LeftCol = 0;
                }
                // Sort glyphs are taken from the list's own sort state, since the list may arrive
                // already sorted.
                this.SyncSortToGrid();
                if (!Grid.InitializingFlag && Grid.AutoResize)
                {
                    Grid.AutoSizeCols();
                }
            }
            finally
            {
                Grid.EndUpdate();
            }
            // Raised after EndUpdate, outside the finally block, so an exception during the
            // rebuild skips it.
            Grid.OnDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
        }

        /// <summary>
        /// Reuses a column with the property's name if one exists, otherwise appends one. The
        /// caption is settled in layers: DisplayName, then a DataTable column's Caption when the
        /// list is a DataView, then any Caption from ApplyColumnInfo, each overriding the one
        /// before.
        /// </summary>
        internal void AddColumn(PropertyDescriptor property)
        {
            Column column = Grid.Cols[property.Name];
            if (column == null)
            {
                column = Grid.Cols.Add();
            }
            column.Name = property.Name;
            column.Caption = property.DisplayName;
            column.AllowEditing = !property.IsReadOnly;
            column.DataType = property.PropertyType;
            column.Visible = true;
            // Binary arrays and nested lists are hidden and made read-only. An image column stays
            // visible but read-only.
            if (column.DataType == typeof(byte[]) || typeof(IList).IsAssignableFrom(column.DataType))
            {
                column.Visible = column.AllowEditing = false;
            }
            if (typeof(Image).IsAssignableFrom(column.DataType))
            {
                column.AllowEditing = false;
            }
            if (PositionManager != null)
            {
                DataView view = PositionManager.List as DataView;
                if (view != null)
                {
                    if (view.Table.Columns.Contains(property.Name))
                    {
                        DataColumn dataColumn = view.Table.Columns[property.Name];
                        column.Caption = dataColumn.Caption;
                    }
                }
            }
            this.ApplyColumnInfo(property);
        }

        /// <summary>
        /// Does nothing when no column has the property's name or no info dictionary exists. Each
        /// key is optional and is applied only when present. Values are cast directly, so for
        /// example a Visible entry that is not a bool throws.
        /// </summary>
        private void ApplyColumnInfo(PropertyDescriptor property)
        {
            Column column = Grid.Cols[property.Name];
            if (column != null)
            {
                IDictionary info = this.GetColumnInfo(property);
                if (info != null)
                {
                    if (info.Contains("Caption"))
                    {
                        column.Caption = (string)info["Caption"];
                    }
                    if (info.Contains("Visible"))
                    {
                        column.Visible = (bool)info["Visible"];
                    }
                    if (info.Contains("AllowEditing"))
                    {
                        column.AllowEditing = (bool)info["AllowEditing"];
                    }
                    if (info.Contains("Format"))
                    {
                        column.Format = (string)info["Format"];
                    }
                    // The validation attributes are turned into rule objects added to the column's
                    // EditorValidation. A rule is created when any one of its keys is present,
                    // with its other settings left at their defaults.
                    if (info.Contains("AllowEmptyStrings") || info.Contains("RequiredErrorMessage"))
                    {
                        RequiredRule rule = new RequiredRule();
                        if (info.Contains("AllowEmptyStrings"))
                            rule.AllowEmptyStrings = (bool)info["AllowEmptyStrings"];
                        if (info.Contains("RequiredErrorMessage"))
                            rule.ErrorMessage = (string)info["RequiredErrorMessage"];
                        column.EditorValidation.Add(rule);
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
                        column.EditorValidation.Add(rule);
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
                        column.EditorValidation.Add(rule);
                    }
                    if (info.Contains("OtherProperty") || info.Contains("CompareErrorMessage"))
                    {
                        CompareRule rule = new CompareRule();
                        if (info.Contains("OtherProperty"))
                            rule.OtherProperty = (string)info["OtherProperty"];
                        if (info.Contains("CompareErrorMessage"))
                            rule.ErrorMessage = (string)info["CompareErrorMessage"];
                        column.EditorValidation.Add(rule);
                    }
                    // The attribute path in GetColumnInfo never produces EditMask,
                    // HorizontalAlignment or ItemList, so these keys can come only from a
                    // C1DataGetColumnInfo dictionary.
                    if (info.Contains("EditMask"))
                    {
                        column.EditMask = (string)info["EditMask"];
                    }
                    if (info.Contains("HorizontalAlignment"))
                    {
                        // The integer is mapped to an alignment: 0 general, 1 and 4 left, 2
                        // center, 3 right, all vertically centered. Any other number leaves
                        // TextAlign unchanged.
                        int alignment = (int)info["HorizontalAlignment"];
                        switch (alignment)
                        {
                            case 0:
                                column.TextAlign = TextAlignEnum.GeneralCenter;
                                break;
                            case 1:
                                column.TextAlign = TextAlignEnum.LeftCenter;
                                break;
                            case 2:
                                column.TextAlign = TextAlignEnum.CenterCenter;
                                break;
                            case 3:
                                column.TextAlign = TextAlignEnum.RightCenter;
                                break;
                            case 4:
                                column.TextAlign = TextAlignEnum.LeftCenter;
                                break;
                        }
                    }
                    // Both keys must be present. A lookup list must be an ITypedList whose Value
                    // field maps to its DisplayValue field. Any other value leaves DataMap
                    // unchanged.
                    if (info.Contains("ItemList") && info.Contains("ItemListIsLookup"))
                    {
                        if ((bool)info["ItemListIsLookup"])
                        {
                            ITypedList typedList = info["ItemList"] as ITypedList;
                            if (typedList != null)
                            {
                                MultiColumnDictionary dataMap = new MultiColumnDictionary(typedList, "Value", new string[] { "DisplayValue" }, 0);
                                column.DataMap = dataMap;
                            }
                        }
                        else
                        {
                            // Each item must be a DictionaryEntry, or the foreach cast throws.
                            // Only the keys are used, each mapped to its own text, so a duplicate
                            // key just overwrites the same entry.
                            IList items = info["ItemList"] as IList;
                            if (items != null)
                            {
                                System.Collections.Specialized.ListDictionary dataMap = new System.Collections.Specialized.ListDictionary();
                                foreach (DictionaryEntry entry in items)
                                {
                                    dataMap[entry.Key] = entry.Key.ToString();
                                }
                                column.DataMap = dataMap;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A public parameterless C1DataGetColumnInfo method on the descriptor's runtime type takes
        /// priority. Its result is returned even when it is null or not an IDictionary, and only an
        /// exception from it falls back to the attribute scan. Otherwise a dictionary is built from
        /// recognized attributes, or null is returned when none gives a non-null value.
        /// </summary>
        private IDictionary GetColumnInfo(PropertyDescriptor property)
        {
            System.Reflection.MethodInfo method = property.GetType().GetMethod("C1DataGetColumnInfo");
            if (method != null && method.GetParameters().Length == 0)
            {
                try
                {
                    return method.Invoke(property, null) as IDictionary;
                }
                catch
                {
                }
            }

            Dictionary<string, object> info = null;

            // Attributes are matched by type name instead of type, so data annotations are
            // recognized without a compile-time reference to their assembly. The suffix match
            // accepts any namespace prefix.
            foreach (object attribute in property.Attributes)
            {
                string typeName = attribute.GetType().ToString();
                if (typeName == "System.ComponentModel.DisplayNameAttribute")
                {
                    this.CopyAttributeValue(ref info, attribute, "DisplayName", "Caption");
                }
                else if (typeName.EndsWith("DataAnnotations.DisplayAttribute"))
                {
                    // Name and ShortName both write Caption, so a non-null ShortName wins. A later
                    // attribute that writes the same key also overwrites an earlier one.
                    this.CopyAttributeValue(ref info, attribute, "Name", "Caption");
                    this.CopyAttributeValue(ref info, attribute, "ShortName", "Caption");
                    this.CopyAttributeValue(ref info, attribute, "AutoGenerateField", "Visible");
                }
                else if (typeName.EndsWith("DataAnnotations.DisplayFormatAttribute"))
                {
                    this.CopyAttributeValue(ref info, attribute, "DataFormatString", "Format");
                }
                else if (typeName.EndsWith("DataAnnotations.EditableAttribute"))
                {
                    this.CopyAttributeValue(ref info, attribute, "AllowEdit", "AllowEditing");
                }
                // the validation attributes become the column's editor validation rules
                else if (typeName.EndsWith("DataAnnotations.RequiredAttribute"))
                {
                    this.CopyAttributeValue(ref info, attribute, "AllowEmptyStrings", "AllowEmptyStrings");
                    this.CopyAttributeValue(ref info, attribute, "ErrorMessage", "RequiredErrorMessage");
                }
                else if (typeName.EndsWith("DataAnnotations.StringLengthAttribute"))
                {
                    this.CopyAttributeValue(ref info, attribute, "MinimumLength", "MinimumLength");
                    this.CopyAttributeValue(ref info, attribute, "MaximumLength", "MaximumLength");
                    this.CopyAttributeValue(ref info, attribute, "ErrorMessage", "StringLengthErrorMessage");
                }
                else if (typeName.EndsWith("DataAnnotations.RangeAttribute"))
                {
                    // the limits are coerced to the attribute's operand type so they compare with typed cell values
                    this.CopyAttributeValue(ref info, attribute, "OperandType", "OperandType");
                    this.CopyAttributeValue(ref info, attribute, "Minimum", "Minimum");
                    this.CopyAttributeValue(ref info, attribute, "Maximum", "Maximum");
                    // OperandType stays in the dictionary after the coercion, but ApplyColumnInfo
                    // never reads it.
                    Type operandType = info != null && info.ContainsKey("OperandType") ? info["OperandType"] as Type : null;
                    if (operandType != null)
                    {
                        if (info.ContainsKey("Minimum")) info["Minimum"] = Types.Coerce(info["Minimum"], operandType);
                        if (info.ContainsKey("Maximum")) info["Maximum"] = Types.Coerce(info["Maximum"], operandType);
                    }
                    this.CopyAttributeValue(ref info, attribute, "ErrorMessage", "RangeErrorMessage");
                }
                else if (typeName.EndsWith("DataAnnotations.CompareAttribute"))
                {
                    this.CopyAttributeValue(ref info, attribute, "OtherProperty", "OtherProperty");
                    this.CopyAttributeValue(ref info, attribute, "ErrorMessage", "CompareErrorMessage");
                }
            }
            return info;
        }

        /// <summary>
        /// Reads a public property by name through reflection. A missing property, a null value or
        /// a getter that throws all leave the key unwritten. The dictionary is created lazily
        /// through the ref parameter, which is how GetColumnInfo can return null.
        /// </summary>
        private void CopyAttributeValue(ref Dictionary<string, object> info, object attribute, string propertyName, string key)
        {
            System.Reflection.PropertyInfo propertyInfo = attribute.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                try
                {
                    object value = propertyInfo.GetValue(attribute, null);
                    if (value != null)
                    {
                        if (info == null)
                        {
                            info = new Dictionary<string, object>();
                        }
                        info[key] = value;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clears the grid's sorted column first, so the grid shows no sort unless the list reports
        /// one. Only the list's single SortProperty is mirrored, on the column with the same name.
        /// Returns false when the list can't sort, isn't sorted, or no column matches.
        /// </summary>
        internal bool SyncSortToGrid()
        {
            GridCore core = Grid.Core;
            core.SortedColumn = null;
            if (BindingList == null || !BindingList.SupportsSorting || !BindingList.IsSorted)
            {
                return false;
            }
            PropertyDescriptor sortProperty = BindingList.SortProperty;
            if (sortProperty == null)
            {
                return false;
            }
            Column column = Grid.Cols[sortProperty.Name];
            if (column == null)
            {
                return false;
            }
            SortFlags flags = BindingList.SortDirection == ListSortDirection.Ascending ? SortFlags.Ascending : SortFlags.Descending;
            core.SetColumnSort(flags, column.Index);
            return true;
        }

        /// <summary>
        /// Formats through the property's TypeConverter in the current culture. If the column has
        /// no property, the null descriptor throws inside the try, and the raw value's ToString is
        /// used instead.
        /// </summary>
        internal string FormatCell(object value, int col)
        {
            PropertyDescriptor property;
            property = ItemProperties[Grid.Cols[col].Name];
            try
            {
                value = property.Converter.ConvertToString(null, CultureInfo.CurrentCulture, value);
            }
            catch { }
            return value.ToString();
        }

        /// <summary>
        /// Returns null for rows that carry no list item, such as fixed rows or rows whose data
        /// index is past the list's end.
        /// </summary>
        internal object GetRowItem(int row)
        {
            int dataIndex = this.DataIndexFromRow(row);
            if (dataIndex < 0)
            {
                return null;
            }
            return PositionManager.List[dataIndex];
        }

        /// <summary>
        /// Columns without a matching property are served by the grid's unbound-value event. Errors
        /// are reported with the cell's coordinates, and null is returned.
        /// </summary>
        internal object GetCellValue(int row, int col)
        {
            try
            {
                int dataIndex = this.DataIndexFromRow(row);
                if (dataIndex < 0)
                {
                    return null;
                }
                object item = PositionManager.List[dataIndex];
                PropertyDescriptor property = ItemProperties[Grid.Cols[col].Name];
                if (property == null)
                {
                    UnboundValueEventArgs e = new UnboundValueEventArgs(row, col, null);
                    Grid.OnGetUnboundValue(e);
                    return e.Value;
                }
                object value = property.GetValue(item);
                // An enum property whose stored value has another type, such as an int from a
                // DataTable, is parsed through its text with case-sensitive matching. For example,
                // a stored 2 becomes "2" and then the enum member with value 2.
                if (value != null && value != DBNull.Value && property.PropertyType.IsEnum && property.PropertyType != value.GetType())
                {
                    value = Enum.Parse(property.PropertyType, value.ToString(), false);
                }
                return value;
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(row, col, ex, true);
            }
            return null;
        }

        /// <summary>
        /// Unbound columns go to the grid's set event, and any exception there yields false. For
        /// bound columns, the value is converted to the property type, and an unchanged value
        /// returns true before BeginEdit, so no edit or change event happens. The write is then
        /// tried up to three ways before the item's edit is ended or kept pending.
        /// </summary>
        internal bool SetCellValue(int row, int col, object value)
        {
            int dataIndex = this.DataIndexFromRow(row);
            if (dataIndex < 0)
            {
                return false;
            }
            object item = PositionManager.List[dataIndex];
            PropertyDescriptor property = ItemProperties[Grid.Cols[col].Name];
            bool success = false;
            if (property == null)
            {
                try
                {
                    UnboundValueEventArgs e = new UnboundValueEventArgs(row, col, value);
                    Grid.OnSetUnboundValue(e);
                    success = true;
                }
                catch
                {
                }
                return success;
            }
            object converted = Util.GridValues.ConvertToPropertyType(value, property);
            // The equality test runs only when conversion produced a value or the input itself was
            // null. For example, typing "5" into an int column that already holds 5 returns true
            // without touching the item.
            if (converted != null || value == null)
            {
                object current = property.GetValue(item);
                if ((current == converted) || current != null && current.Equals(converted))
                {
                    return true;
                }
            }
            IEditableObject editable = item as IEditableObject;
            if (editable != null)
            {
                editable.BeginEdit();
            }
            try
            {
                property.SetValue(item, converted);
                success = true;
            }
            catch
            {
            }
            // When a null write fails, DBNull is tried, since a DataRowView column stores missing
            // values that way. If that also fails, the assignment from the first attempt is tried
            // once more under the same condition that guards the equality test.
            if (!success)
            {
                if (converted == null)
                {
                    try
                    {
                        property.SetValue(item, DBNull.Value);
                        success = true;
                    }
                    catch
                    {
                    }
                }
                if (!success)
                {
                    if (converted != null || value == null)
                    {
                        try
                        {
                            property.SetValue(item, converted);
                            success = true;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            if (success)
            {
                // The edit is kept open when the written item is the manager's current item and
                // the grid has focus, or when the row is the suppressed new row. PendingEdit is
                // set in either case.
                bool keepEditing = dataIndex == PositionManager.Position && Grid.Focused;
                keepEditing |= this.Grid.AddNewHandler.Suppressed && Grid.AddNewHandler.CurrentRow == row;
                if (keepEditing)
                {
                    this.PendingEdit = true;
                }
                // Without DelayedCommit, the item's edit is ended right away, even when
                // PendingEdit was just set.
                if ((Grid.EditOptions & EditFlags.DelayedCommit) == 0)
                {
                    keepEditing = false;
                }
                if (editable != null && !keepEditing)
                {
                    try
                    {
                        editable.EndEdit();
                    }
                    catch (Exception ex)
                    {
                        Grid.HandleGridError(row, col, ex, true);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// A pending edit on the current item is ended on the item and then on the manager, after
        /// which the method returns. Otherwise, if a new row is pending and not suppressed while
        /// the position is on the last item, the position moves back one. For example, Count 10 and
        /// position 9 become position 8, while position 0 is never moved.
        /// </summary>
        internal void CommitPendingEdit()
        {
            try
            {
                if (this.PendingEdit)
                {
                    if (PositionManager.Position > -1)
                    {
                        IEditableObject editable = PositionManager.Current as IEditableObject;
                        if (editable != null)
                        {
                            editable.EndEdit();
                        }
                        PositionManager.EndCurrentEdit();
                        this.PendingEdit = false;
                        return;
                    }
                }
                NewRowManager newRows = Grid.AddNewHandler;
                if (newRows.CanAddRow() && newRows.NewRowIndex > -1 && newRows.AddPending && !newRows.Suppressed)
                {
                    int position = PositionManager.Position;
                    if (position > 0 && position >= PositionManager.Count - 1)
                    {
                        PositionManager.Position = position - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(Grid.Row, Grid.Col, ex, true);
            }
        }


        /// <summary>
        /// The index is a list index, not a grid row. The grid row goes away later, when the list
        /// raises ItemDeleted.
        /// </summary>
        internal void RemoveRow(int index)
        {
            try
            {
                PositionManager.RemoveAt(index);
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(-1, -1, ex, true);
            }
        }

        /// <summary>
        /// When bound to an IBindingList, only appending is allowed, and an index inside the list
        /// throws ArgumentException outside the try. AddNew always appends, so the index decides
        /// nothing else.
        /// </summary>
        internal void AddRow(int index)
        {
            if (BindingList != null && index < PositionManager.Count)
            {
                throw new ArgumentException(RuntimeStrings.Errors.CannotInsertRowsIfBound);
            }
            try
            {
                PositionManager.AddNew();
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(-1, -1, ex, true);
            }
        }

        /// <summary>
        /// Indices are list positions. A sorted list keeps its order, so the request is ignored
        /// then. The item is inserted after removal, so moving 0 to 3 in A,B,C,D,E gives B,C,D,A,E.
        /// List exceptions are not caught here.
        /// </summary>
        internal void MoveRow(int fromIndex, int toIndex)
        {
            if (fromIndex == toIndex)
            {
                return;
            }
            if (BindingList != null && BindingList.SupportsSorting && BindingList.IsSorted)
            {
                return;
            }
            object item = PositionManager.List[fromIndex];
            PositionManager.List.RemoveAt(fromIndex);
            PositionManager.List.Insert(toIndex, item);
        }

        #endregion

        #region Sorting && Filtering

        /// <summary>
        /// Reports any sorting error through the grid and returns false, so callers get only the
        /// success flag.
        /// </summary>
        internal bool TrySort(SortFlags flags, int col1, int col2)
        {
            try
            {
                return this.ApplySort(flags, col1, col2);
            }
            catch (Exception ex)
            {
                Grid.HandleGridError(-1, -1, ex, true);
                return false;
            }
        }

        /// <summary>
        /// Tries strategies in order. An empty set removes the sort. An IBindingListView with
        /// advanced sorting takes all columns at once. A DataView with several columns gets a Sort
        /// expression. Any list that supports simple sorting gets one ApplySort per description.
        /// </summary>
        internal bool ApplySort(SortFlags flags, int col1, int col2)
        {
            ArrayList descriptions = this.GetSortDescriptions(flags, col1, col2);

            if (descriptions.Count == 0)
            {
                BindingList.RemoveSort();
                Grid.Invalidate();
                return true;
            }
            IBindingListView listView = BindingList as IBindingListView;
            if (listView != null && listView.SupportsAdvancedSorting)
            {
                listView.ApplySort(new ListSortDescriptionCollection((ListSortDescription[])descriptions.ToArray(typeof(ListSortDescription))));
                return true;
            }
            DataView view = BindingList as DataView;
            if (view != null && descriptions.Count > 1)
            {
                // Names containing a space are bracketed and descending terms get DESC. For
                // example, Last Name descending and City ascending give "[Last Name] DESC, City".
                System.Text.StringBuilder sort = new System.Text.StringBuilder();
                foreach (ListSortDescription description in descriptions)
                {
                    string name = description.PropertyDescriptor.Name;
                    if (name.IndexOf(" ") > -1)
                    {
                        name = "[" + name + "]";
                    }
                    if (sort.Length > 0)
                    {
                        sort.Append(", ");
                    }
                    sort.Append(name);
                    if (description.SortDirection == ListSortDirection.Descending)
                    {
                        sort.Append(" DESC");
                    }
                }
                view.Sort = sort.ToString();
                return true;
            }
            if (BindingList == null || !BindingList.SupportsSorting)
            {
                return false;
            }
            // Applied from last to first, so the last call uses the first description, the first
            // column in the range.
            for (int i = descriptions.Count - 1; i >= 0; i--)
            {
                ListSortDescription description = (ListSortDescription)descriptions[i];
                BindingList.ApplySort(description.PropertyDescriptor, description.SortDirection);
            }
            return true;
        }

        /// <summary>
        /// Walks columns col1 through col2 inclusive and skips byte-array columns, unnamed columns
        /// and columns with no matching property. With UseColSort, each column's own Sort flags are
        /// used. A column with neither direction is left out, and one with both counts as
        /// ascending.
        /// </summary>
        private ArrayList GetSortDescriptions(SortFlags flags, int col1, int col2)
        {
            ArrayList descriptions = new ArrayList();
            for (int i = col1; i <= col2; i++)
            {
                Column column = Grid.Cols[i];
                if (column.DataType == typeof(byte[]))
                {
                    continue;
                }
                if (column.Name == null)
                {
                    continue;
                }
                if (ItemProperties[column.Name] == null)
                {
                    continue;
                }
                SortFlags columnFlags = flags == SortFlags.UseColSort ? column.Sort : flags;
                if ((columnFlags & (SortFlags.Ascending | SortFlags.Descending)) != 0)
                {
                    ListSortDirection direction = (columnFlags & SortFlags.Ascending) != 0 ? ListSortDirection.Ascending : ListSortDirection.Descending;
                    descriptions.Add(new ListSortDescription(ItemProperties[column.Name], direction));
                }
            }
            return descriptions;
        }

        #endregion

        #region Binding events

        /// <summary>
        /// Rebinding to null with force runs the unbound path of RefreshGrid, which clears the
        /// grid's content once the source is gone.
        /// </summary>
        private void OnDataSourceDisposed(object sender, EventArgs e)
        {
            this.ApplyBinding(null, new BindingMemberInfo(string.Empty), true);
        }

        /// <summary>
        /// Applies each list change to the grid rows one at a time where it can. Cases that can't
        /// be mapped jump to Reset, which resizes all rows. Afterwards LastRowCount and the sort
        /// glyphs are refreshed. Handled changes are forwarded to the grid, and unhandled ones
        /// force a full Rebind.
        /// </summary>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            int row, oldRow, col;
            bool handled = false;
            RowCollection rows = Grid.Rows;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                    row = this.RowFromDataIndex(e.NewIndex);
                    if (row < 0)
                    {
                        // An item with no grid row, for example one filtered or grouped out, can't
                        // be repainted alone, so the whole list is resynchronized.
                        goto case ListChangedType.Reset;
                    }
                    col = -1;
                    // Without a property descriptor, col stays -1 and the repaint covers the whole
                    // row.
                    if (e.PropertyDescriptor != null)
                    {
                        col = Grid.Cols.IndexOf(e.PropertyDescriptor.Name);
                    }
                    Grid.Core.NotifyChangedCell(GridChangedTypeEnum.RepaintRange, row, col);
                    handled = true;
                    break;
                case ListChangedType.ItemAdded:
                    // Rows already match the list count, so the add has already been reflected.
                    // This early return also skips the sort sync and the data-refresh notification
                    // below.
                    if (PositionManager.Count == LastRowCount)
                    {
                        return;
                    }
                    row = this.RowFromDataIndex(e.NewIndex);
                    // A new item usually has no row yet. It is then placed at the end, but before
                    // the add-new placeholder row when that row exists. For example, 11 rows with
                    // a placeholder insert at row 10.
                    if (row < 0)
                    {
                        row = rows.Count;
                        if (this.Grid.AddNewHandler.CanAddRow())
                        {
                            row--;
                        }
                    }
                    rows.InsertRowAt(row, false);
                    this.LastRowCount = PositionManager.Count;
                    // If the inserted row doesn't map back to the added index, the rows and list
                    // are out of step, and a Reset rebuilds them.
                    if (!(rows[row].DataIndex == e.NewIndex))
                    {
                        goto case ListChangedType.Reset;
                    }
                    handled = true;
                    break;
                case ListChangedType.ItemDeleted:
                    row = this.RowFromDataIndex(e.NewIndex);
                    if (row < 0)
                    {
                        goto case ListChangedType.Reset;
                    }
                    // Counts only rows that carry a data index, so fixed, node and placeholder
                    // rows don't affect the comparison.
                    int boundRows = 0;
                    for (int i = this.Grid.Rows.Fixed; i < this.Grid.Rows.Count; i++)
                    {
                        if (this.Grid.Rows[i].DataIndex > -1)
                        {
                            boundRows++;
                        }
                    }
                    // Equal counts mean the row is already gone. Exactly one extra bound row is
                    // removed directly. For example, 10 bound rows with 9 items removes one row,
                    // while 8 items forces a Reset.
                    if (PositionManager.Count == boundRows)
                    {
                        return;
                    }
                    if (PositionManager.Count != boundRows - 1)
                    {
                        goto case ListChangedType.Reset;
                    }
                    Grid.Rows.RemoveRowAt(row, false);
                    this.LastRowCount = PositionManager.Count;
                    this.OnPositionChanged(this, null);
                    handled = true;
                    break;
                case ListChangedType.ItemMoved:
                    row = this.RowFromDataIndex(e.NewIndex);
                    oldRow = this.RowFromDataIndex(e.OldIndex);
                    // When either end of the move has no row, a Reset rebuilds everything. If only
                    // the destination is missing and the manager has no position, the manager is
                    // refreshed first.
                    if (row < 0 || oldRow < 0)
                    {
                        if (oldRow >= 0 || PositionManager.Position >= 0)
                        {
                            goto case ListChangedType.Reset;
                        }
                        PositionManager.Refresh();
                        goto case ListChangedType.Reset;
                    }
                    int currentRow = Grid.Row;
                    rows.MoveRowInternal(oldRow, row, false);
                    this.OnPositionChanged(this, null);
                    // If the current row number sits at the destination but the grid selection
                    // moved with the shifted row, the original row number is selected again.
                    if (currentRow == row && Grid.Row != currentRow)
                    {
                        Grid.Row = currentRow;
                    }
                    handled = true;
                    break;
                case ListChangedType.Reset:
                    // Any pending edit is dropped and any mouse operation is cancelled, because
                    // the items they referred to may be gone.
                    this.PendingEdit = false;
                    Grid.HitTester.ResetOperation();
                    try
                    {
                        Grid.BeginUpdate();
                        // Rows are rebuilt when the count differs from the fixed rows plus items
                        // plus the optional add-new row, or when node rows exist. For example, 1
                        // fixed row, 20 items and a placeholder expect 22 rows.
                        int newRowCount = Grid.AddNewHandler.CanAddRow() ? 1 : 0;
                        // Checked before the resize so the columns can be auto-sized when the list
                        // goes from empty to non-empty.
                        bool hadRows = rows.Count > rows.Fixed + newRowCount;
                        int rowCount = rows.Fixed + PositionManager.Count;
                        if (rows.Count != rowCount + newRowCount || rows.MaxNodeLevel > -1)
                        {
                            int frozen = rows.Frozen;
                            rows.ResizeTo(rows.Fixed, false);
                            rows.ResizeTo(rowCount, false);
                            rows.SetFrozen(frozen, false);
                        }
                        this.LastRowCount = PositionManager.Count;
                        this.OnPositionChanged(this, null);
                        if (Grid.Row >= 0 && Grid.SelectionMode == SelectionModeEnum.ListBox)
                        {
                            rows[Grid.Row].SetFlag(RowFlags.Selected, true);
                        }
                        bool hasRows = rows.Count > rows.Fixed;
                        if (!hadRows && hasRows)
                        {
                            if (Grid.AutoResize)
                            {
                                Grid.AutoSizeCols();
                            }
                        }
                        if (Grid.AllowFiltering)
                        {
                            Grid.ApplyFilters();
                        }
                    }
                    finally
                    {
                        Grid.EndUpdate();
                    }
                    handled = true;
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                    if (Grid != null && !Grid.AutoGenerateColumns)
                    {
                        handled = true;
                        break;
                    }
                    ItemProperties = PositionManager.GetItemProperties();
                    // Assumes the added property is the last one in the refreshed collection.
                    this.AddColumn(ItemProperties[ItemProperties.Count - 1]);
                    handled = true;
                    break;
                case ListChangedType.PropertyDescriptorDeleted:
                    if (Grid != null && !Grid.AutoGenerateColumns)
                    {
                        handled = true;
                        break;
                    }
                    // Finds the first position where the cached and new property collections
                    // differ and removes the column of the cached property there. If the deleted
                    // property was last, or its column isn't found, handled stays false and the
                    // grid is rebound.
                    PropertyDescriptorCollection properties = PositionManager.GetItemProperties();
                    int index = 0;
                    for (; index < properties.Count; index++)
                    {
                        if (!ItemProperties[index].Equals(properties[index]))
                        {
                            break;
                        }
                    }
                    if (index < properties.Count)
                    {
                        Column column = this.Grid.Cols[ItemProperties[index].Name];
                        if (column != null)
                        {
                            this.Grid.Cols.Remove(column.Index);
                            ItemProperties = properties;
                            handled = true;
                        }
                    }
                    break;
            }
            this.LastRowCount = PositionManager.Count;
            this.SyncSortToGrid();
            if (!handled)
            {
                this.Rebind(Grid, true);
            }
            else
            {
                this.Grid.OnDataRefresh(e);
            }
        }

        /// <summary>
        /// A negative index means the manager's list as a whole changed. If it is still the same
        /// IBindingList, nothing is done. Otherwise the ListChanged subscription moves to the new
        /// list and a Reset runs. For a single item, a list that sends its own ListChanged events
        /// is already handled, so only lists without notification are turned into an ItemChanged.
        /// </summary>
        private void OnItemChanged(object sender, ItemChangedEventArgs e)
        {
            if (e.Index < 0)
            {
                if (BindingList == PositionManager.List)
                {
                    return;
                }
                if (BindingList != null && BindingList.SupportsChangeNotification)
                {
                    BindingList.ListChanged -= new ListChangedEventHandler(this.OnListChanged);
                }
                BindingList = PositionManager.List as IBindingList;
                if (BindingList != null && BindingList.SupportsChangeNotification)
                {
                    BindingList.ListChanged += new ListChangedEventHandler(this.OnListChanged);
                }
                ListChangedEventArgs resetArgs = new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
                this.OnListChanged(this, resetArgs);
                return;
            }
            if (BindingList != null && BindingList.SupportsChangeNotification)
            {
                return;
            }
            ListChangedEventArgs changedArgs = new ListChangedEventArgs(ListChangedType.ItemChanged, e.Index, e.Index);
            this.OnListChanged(this, changedArgs);
        }

        /// <summary>
        /// Also called directly with null arguments after row changes. It is skipped during
        /// internal selection and while the rows don't yet match the list count, because row
        /// mapping would be wrong. A position of -1 clears the grid row. Otherwise the item's row
        /// is selected in the current column when the grid isn't already on it.
        /// </summary>
        private void OnPositionChanged(object sender, EventArgs e)
        {
            if (Grid.SelHandler.SelectingInternally)
            {
                return;
            }
            if (PositionManager.Count != this.LastRowCount)
            {
                return;
            }
            int position = PositionManager.Position;
            if (position < 0)
            {
                Grid.Row = -1;
                return;
            }
            int currentRow = Grid.Row;
            int row = this.RowFromDataIndex(position);
            if (row >= 0)
            {
                if (currentRow != row || Grid.RowSel != row)
                {
                    Grid.Select(row, Grid.Col);
                }
            }
        }

        #endregion

        #region Grid events

        /// <summary>
        /// Pushes the grid's current row to the manager. If the row's item differs from the
        /// manager's position, a pending edit on the old item is ended first. Rows without data
        /// leave the position alone. On failure, such as a validation error from EndCurrentEdit,
        /// the grid selection goes back to the manager's position and the error is reported.
        /// </summary>
        internal void SyncPosition()
        {
            int position = PositionManager.Position;
            int dataIndex = this.DataIndexFromRow(Grid.Row);
            if (position != dataIndex)
            {
                try
                {
                    if (PositionManager.Position > -1)
                    {
                        if (PendingEdit)
                        {
                            IEditableObject editable = PositionManager.Current as IEditableObject;
                            if (editable != null)
                            {
                                editable.EndEdit();
                            }
                            PositionManager.EndCurrentEdit();
                        }
                    }
                    if (dataIndex >= 0)
                    {
                        PositionManager.Position = dataIndex;
                    }
                }
                catch (Exception ex)
                {
                    this.OnPositionChanged(this, null);
                    Grid.HitTester.ResetOperation();
                    Grid.HandleGridError(Grid.Row, Grid.Col, ex, true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Updates row data first so each DataIndex is current. The scan starts at dataIndex plus
        /// the fixed rows, because the row for an item is never above that. For example, with 1
        /// fixed row, data index 4 is searched from row 5 downward. Returns -1 when no row holds
        /// the index.
        /// </summary>
        internal int RowFromDataIndex(int dataIndex)
        {
            if (dataIndex < 0)
            {
                return -1;
            }
            RowCollection rows = Grid.Rows;
            rows.Update();
            for (int i = dataIndex + rows.Fixed; i < rows.Count; i++)
            {
                if (rows[i].dataIndex == dataIndex)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Indices at or past the list's count return -1. For example, with 3 items a row whose
        /// DataIndex is 3 gets -1. A negative DataIndex passes through unchanged.
        /// </summary>
        internal int DataIndexFromRow(int row)
        {
            if (row < 0)
            {
                return -1;
            }
            int dataIndex = Grid.Rows[row].DataIndex;
            if (dataIndex >= PositionManager.Count)
            {
                return -1;
            }
            return dataIndex;
        }

        /// <summary>
        /// Returns the property's position in ItemProperties, or -1 for a null or unknown name.
        /// </summary>
        internal int GetPropertyIndex(string name)
        {
            if (name == null)
            {
                return -1;
            }
            PropertyDescriptor property = ItemProperties[name];
            if (property == null)
            {
                return -1;
            }
            return ItemProperties.IndexOf(property);
        }

        internal void ThrowUnsupportedAction()
        {
            throw new NotSupportedException(RuntimeStrings.Errors.ActionNotSupportedIfBound);
        }

        /// <summary>
        /// Data index of the top visible row, or -1 when that row has no item.
        /// </summary>
        public int GetTopRowIndex()
        {
            return this.DataIndexFromRow(Grid.TopRow);
        }

        /// <summary>
        /// A difference of data indices. For example, top item 10 and bottom item 29 return 19.
        /// </summary>
        public int GetVisibleRowCount()
        {
            return this.DataIndexFromRow(Grid.BottomRow) - this.DataIndexFromRow(Grid.TopRow);
        }

        /// <summary>
        /// Maps a position on a scale of range onto the list count, then scrolls there and makes
        /// that item current.
        /// </summary>
        public void ScrollToRow(int position, int range)
        {
            int count = PositionManager.List.Count;
            if (range != count)
            {
                // The long product keeps large values from overflowing int. For example, range
                // 1000, count 250 and position 400 give 400 * 250 / 1000 = 100.
                position = (int)((long)position * count / range);
            }
            if (position >= count)
            {
                // The position is clamped to the last item.
                position = count - 1;
            }
            // The grid may not scroll exactly to the requested row, so the position is read back
            // from the actual top row before the manager is moved.
            Grid.TopRow = this.RowFromDataIndex(position);
            int dataIndex = this.DataIndexFromRow(Grid.TopRow);
            if (dataIndex != PositionManager.Position)
            {
                PositionManager.Position = dataIndex;
            }
        }
    }
}
