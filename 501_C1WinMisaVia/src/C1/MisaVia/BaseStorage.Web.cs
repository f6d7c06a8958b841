// Written from the web schedule's callers (318's storages give the storage its owner control and the ID of a data
// source control; the appointment storage writes its changes back through ASPDataView_UpdateDataSourceView; only the
// engine's web build had them): a storage bound to a data source control of a web page. At the owner's Load the
// storage finds the data source control by its ID (in the owner's naming containers, then the page), selects its view
// (named by DataMember) and binds to the rows it gives; the rows added, changed or removed through the storage are
// written back to the view (Insert, Update, Delete, as far as the view can) when asked and when the owner unloads.
namespace C1.MisaVia
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Web.UI;

    public partial class BaseStorage<T, TMappingCollection>
    {
        Control _ownerControl;
        string _dataSourceID = string.Empty;
        DataSourceView _dataSourceView;
        DataTable _dataSourceTable;

        /// <summary>The web control that holds the storage: the data source control is looked for from it.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control OwnerControl
        {
            get { return _ownerControl; }
            set
            {
                if (_ownerControl != null)
                {
                    _ownerControl.Load -= OwnerControl_Load;
                    _ownerControl.Unload -= OwnerControl_Unload;
                }
                _ownerControl = value;
                if (_ownerControl != null)
                {
                    _ownerControl.Load += OwnerControl_Load;
                    _ownerControl.Unload += OwnerControl_Unload;
                }
            }
        }

        /// <summary>The ID of the page's data source control that the storage binds to.</summary>
        [DefaultValue("")]
        public string DataSourceID
        {
            get { return _dataSourceID; }
            set { _dataSourceID = value ?? string.Empty; }
        }

        void OwnerControl_Load(object sender, EventArgs e)
        {
            BindDataSourceControl();
        }

        void OwnerControl_Unload(object sender, EventArgs e)
        {
            ASPDataView_UpdateDataSourceView();
        }

        /// <summary>Binds the storage to the rows that the data source control's view selects.</summary>
        internal void BindDataSourceControl()
        {
            if (_ownerControl == null || _dataSourceID.Length == 0)
                return;
            IDataSource source = null;
            for (Control container = _ownerControl.NamingContainer; source == null && container != null; container = container.NamingContainer)
                source = container.FindControl(_dataSourceID) as IDataSource;
            if (source == null && _ownerControl.Page != null)
                source = _ownerControl.Page.FindControl(_dataSourceID) as IDataSource;
            if (source == null)
                throw new InvalidOperationException(string.Format("No data source control has the ID \"{0}\".", _dataSourceID));
            _dataSourceView = source.GetView(DataMember);
            _dataSourceView.Select(DataSourceSelectArguments.Empty, data =>
            {
                var view = data as DataView;
                _dataSourceTable = view != null ? view.Table : null;
                DataSource = data;
            });
        }

        /// <summary>Writes the rows added, changed or removed through the storage back to the data source control's view.</summary>
        internal void ASPDataView_UpdateDataSourceView()
        {
            if (_dataSourceView == null || _dataSourceTable == null)
                return;
            foreach (DataRow row in _dataSourceTable.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted))
            {
                switch (row.RowState)
                {
                    // a change that the view cannot make (a data source without that command) stays in the rows only
                    case DataRowState.Added when _dataSourceView.CanInsert:
                        _dataSourceView.Insert(Values(row, DataRowVersion.Current, false), Done);
                        break;
                    case DataRowState.Modified when _dataSourceView.CanUpdate:
                        _dataSourceView.Update(Values(row, DataRowVersion.Original, true), Values(row, DataRowVersion.Current, false),
                            Values(row, DataRowVersion.Original, false), Done);
                        break;
                    case DataRowState.Deleted when _dataSourceView.CanDelete:
                        _dataSourceView.Delete(Values(row, DataRowVersion.Original, true), Values(row, DataRowVersion.Original, false), Done);
                        break;
                }
            }
            _dataSourceTable.AcceptChanges();
        }

        // the row's values by column name (only its primary key's when keys)
        IDictionary Values(DataRow row, DataRowVersion version, bool keys)
        {
            var values = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
            foreach (DataColumn column in keys ? _dataSourceTable.PrimaryKey : (IEnumerable)_dataSourceTable.Columns)
                values[column.ColumnName] = row[column, version];
            return values;
        }

        static bool Done(int affectedRecords, Exception error)
        {
            return false;
        }
    }
}
