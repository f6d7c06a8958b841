/*
 * Turns DataGridView columns whose bound property has lookup information into combo box columns
 * that list the lookup items, and keeps those lists refreshed while the handler stays attached.
 * ApplyToLookupColumns first rejects live views over non-entity types, then the base pass calls
 * ApplyToLookupColumn for each column, which swaps in a column built by ConvertToComboBoxColumn.
 * Each conversion stores a binding on the lookup source in _handles, and the disposable returned
 * by AttachToControl releases them all.
 */
using C1.Data;
using C1.Data.DataSource;
using C1.Data.Entity;
using C1.Data.Util;
using C1.LiveLinq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using Misc = C1.Data.Util.Misc;
using CollectionViewSource = C1.Data.DataSource.BaseControlHandler.CollectionViewSource;

namespace C1.Win.Data
{
    internal class DataGridViewHandler : ControlHandler
    {
        internal static string ControlTypeFullName
        {
            get { return typeof(System.Windows.Forms.DataGridView).FullName; }
        }

        internal override void ApplyToLookupColumns(object columns)
        {
            var view = Source as CollectionViewSource;
            if (view != null)
            {
                Type forType = view.GetItemType();
                // When the source is a CollectionViewSource, its item type must be an entity type
                // known to the client cache database; otherwise the call throws before any column
                // is changed.
                if (view.Source.Scope.ClientCache.Database.GetEntityType(forType) == null)
                {
                    throw new InvalidOperationException(
                        StringExtensions.InvariantFormat(
                            ExceptionMessages.DataGridView_AutoLookups_LiveViews, forType.FullName));
                }
            }
            base.ApplyToLookupColumns((System.Windows.Forms.DataGridViewColumnCollection) columns);
        }

        internal override bool ApplyToLookupColumn(object columns, int index)
        {
            if (this.Source == null)
            {
                return false;
            }
            var col = ((dynamic) columns)[index] as System.Windows.Forms.DataGridViewColumn;
            // Combo box columns are skipped, so a column that was already converted is not
            // converted again.
            if ((col == null) || (col is System.Windows.Forms.DataGridViewComboBoxColumn))
            {
                return false;
            }
			LookupInfo lookupInfo = this.GetLookupInfo(col.DataPropertyName);
            // Conversion needs both the foreign key and the id property; without either, the
            // column stays as it is.
            if ((lookupInfo == null) || (lookupInfo.ForeignKeyProperty == null) || (lookupInfo.IdProperty == null))
            {
                return false;
            }
            // The new column takes the old one's index, so column order is unchanged.
            var colNew = this.ConvertToComboBoxColumn(col, lookupInfo);
            ((dynamic) columns).RemoveAt(index);
            ((dynamic) columns).Insert(index, colNew);
            return true;
        }

        /// <inheritdoc/>
        internal override IDisposable AttachToControl()
        {
            IDisposable attachment = base.AttachToControl();
            return BaseControlHandler.AsDisposable(() =>
                {
                    // Disposing the returned object ends every lookup binding made by conversions,
                    // clears the list so a later attachment starts empty, and then releases the
                    // base attachment.
                    foreach (var disposable in this._handles)
                    {
                        disposable.Dispose();
                    }
                    this._handles.Clear();
                    attachment.Dispose();
                });
        }

        private System.Windows.Forms.DataGridViewColumn ConvertToComboBoxColumn(
            System.Windows.Forms.DataGridViewColumn col,
            LookupInfo lookupInfo)
        {
            var comboCol = new System.Windows.Forms.DataGridViewComboBoxColumn();
            // All DataGridViewColumn properties are copied except CellTemplate and HeaderCell,
            // which stay those of the new combo box column.
            Misc.CopyProperties(col, comboCol, typeof (System.Windows.Forms.DataGridViewColumn), "CellTemplate",
                                "HeaderCell");
            // Rebuilds the combo list from the current lookup items. Each item becomes a key whose
            // text is its DisplayProperty value, or the item itself, converted to a string, so a
            // null value gives an empty string. Adding the same item twice makes the dictionary
            // throw.
            Action<SourceChangeEventArgs<object>> fillComboBox = (e) =>
                {
                    var src = new ComboBoxColumnSource();
                    foreach (object item in lookupInfo.ItemsSourceView)
                    {
                        object displayItem = item;
                        if (lookupInfo.DisplayProperty != null)
                        {
                            displayItem = lookupInfo.DisplayProperty.GetValue(displayItem);
                        }
                        src.Add(item, Convert.ToString(displayItem));
                    }
                    comboCol.DataSource = src;
                };
            // The list is filled once now, and again whenever the binding registered below invokes
            // the same delegate.
            fillComboBox(null);
            // Key and Value match the KeyValuePair entries returned by
            // ComboBoxColumnSource.GetList.
            comboCol.ValueMember = "Key";
            comboCol.DisplayMember = "Value";
            this._handles.Add(lookupInfo.ItemsSource.Bind(fillComboBox));
            return comboCol;
        }

        #region Nested DataGridViewHandler.ComboBoxColumnSource class

        /// <summary>
        /// Exposes the item-to-text dictionary to the column as a list of KeyValuePair entries,
        /// built anew on each GetList call.
        /// </summary>
        private class ComboBoxColumnSource : Dictionary<object, string>, IListSource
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

        #endregion

        private System.Collections.Generic.List<IDisposable> _handles = new System.Collections.Generic.List<IDisposable>();

        #region Virtual Mode implementation

        public override bool SupportsVirtualMode
        {
            get { return true; }
        }

        #endregion

        internal override bool GetVisibleRows(out int first, out int count)
        {
            System.Windows.Forms.DataGridView grid = this.Control as System.Windows.Forms.DataGridView;
            // FirstDisplayedScrollingRowIndex is -1 when no row is displayed, which makes the
            // result false.
            first = grid.FirstDisplayedScrollingRowIndex;
            count = grid.Rows.GetRowCount(System.Windows.Forms.DataGridViewElementStates.Displayed);
            return ((first >= 0) && (count > 0));
        }
    }
}
