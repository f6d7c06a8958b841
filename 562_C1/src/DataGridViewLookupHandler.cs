/*
 * Turns DataGridView columns bound to foreign-key properties into combo-box columns whose lists
 * come from a lookup source. ApplyToLookupColumns first checks that a collection-view source's
 * item type belongs to the entity scope, then defers to the base implementation.
 * ApplyToLookupColumn swaps a qualifying column for a combo column at the same index.
 * ConvertToLookupColumn subscribes the combo list to changes in the lookup source and stores each
 * subscription in a shared list. That list is disposed and emptied when the handle from
 * AttachToControl is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using C1;
using C1.Data.DataSource;
using C1.Data.Util;
using C1.LiveLinq;
using C1.Win.Data;

internal class DataGridViewLookupHandler : ControlHandler
{
    internal static string DataGridViewTypeName
    {
        get { return typeof(DataGridView).FullName; }
    }

    public override void ApplyToLookupColumns(object columns)
    {
        // Only a CollectionViewSource gets the entity-scope check; any other source goes straight
        // to the base call.
        var cvSource = Source as CollectionViewSource;
        if (cvSource != null)
        {
            // check if the collection's item type is in the entity scope
            var itemType = cvSource.GetItemType();
            var entityType = Source.Scope.ClientCache.Database.GetEntityType(itemType);
            if (entityType == null)
            {
                throw new InvalidOperationException(
                    ExceptionMessages.DataGridView_AutoLookups_LiveViews.InvariantFormat(itemType.FullName));
            }
        }

        base.ApplyToLookupColumns(((DataGridViewColumnCollection)columns));
    }

    public override bool ApplyToLookupColumn(object columns, int i)
    {
        if (Source == null)
            return false;

        var col = ((dynamic)columns)[i] as DataGridViewColumn;
        // Combo-box columns are left alone, and that includes the columns this handler has already
        // produced.
        if (col == null || col is DataGridViewComboBoxColumn)
            return false;

        var lookupInfo = GetLookupInfo(col.DataPropertyName);
        // All three parts of the lookup info must be present, or the column stays as it is.
        if (lookupInfo == null || lookupInfo.ForeignKeyProperty == null || lookupInfo.IdProperty == null)
            return false;

        var colTable = ConvertToLookupColumn(col, lookupInfo);
        ((dynamic)columns).RemoveAt(i);
        ((dynamic)columns).Insert(i, colTable);
        return true;
    }

    private List<IDisposable> bindings = new List<IDisposable>();

    public override IDisposable AttachToControl()
    {
        var attachment = base.AttachToControl();

        // Bindings are disposed before the base attachment, and the list is cleared so a later
        // attach starts empty.
        return AsDisposable(() =>
        {
            foreach (var b in bindings)
                b.Dispose();
            bindings.Clear();
            attachment.Dispose();
        });
    }

    private DataGridViewColumn ConvertToLookupColumn(DataGridViewColumn c, LookupInfo info)
    {
        var l = info;

        var comboCol = new DataGridViewComboBoxColumn();
        // Shared column settings are copied, but CellTemplate and HeaderCell are excluded so the
        // combo column keeps its own cells.
        Misc.CopyProperties(c, comboCol, typeof(DataGridViewColumn), new[] { "CellTemplate", "HeaderCell" });
        // Each call rebuilds the whole list. The key is the lookup item and the value is its
        // display text; without a DisplayProperty the item itself is converted to text. For
        // example, an item whose display property reads "Tea" becomes the pair (item, "Tea").
        var action = new Action<SourceChangeEventArgs<object>>(_ =>
        {
            var items = new LookupDictionary();
            foreach (var item in l.ItemsSourceView)
            {
                var value = item;
                if (l.DisplayProperty != null)
                    value = l.DisplayProperty.GetValue(value);
                items.Add(item, Convert.ToString(value));
            }
            comboCol.DataSource = items;
        });
        // The list is filled once at creation, before any change notification arrives.
        action(null);

        // "Key" and "Value" name the properties of the KeyValuePair entries returned by
        // LookupDictionary.GetList.
        comboCol.ValueMember = "Key";
        comboCol.DisplayMember = "Value";
        bindings.Add(l.ItemsSource.Bind(action));
        return comboCol;
    }

    public override bool SupportsVirtualMode
    {
        get
        {
            return true;
        }
    }

    public override bool GetVisibleRows(out int firstRow, out int count)
    {
        var grid = Control as DataGridView;
        // When no row is displayed the index is negative, so the method returns false.
        firstRow = grid.FirstDisplayedScrollingRowIndex;
        count = grid.Rows.GetRowCount(DataGridViewElementStates.Displayed);
        return firstRow >= 0 && count > 0;
    }

    /// <summary>
    /// Implementing IListSource lets the combo column's DataSource accept the dictionary. GetList
    /// hands it a list of the key/value pairs.
    /// </summary>
    private class LookupDictionary : Dictionary<object, string>, IListSource
    {
        public bool ContainsListCollection
        {
            get { return false; }
        }

        public IList GetList()
        {
            return this.ToList();
        }
    }
}
