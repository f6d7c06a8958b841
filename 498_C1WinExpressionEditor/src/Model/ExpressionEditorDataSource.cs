/*
 * Binds the owning editor's model to a user data source and an optional data member. A source is
 * resolved through the owner's BindingContext, or a new one, to a CurrencyManager whose List goes
 * to owner.Model.DataSource. When that lookup gives no CurrencyManager or throws, the raw object
 * is used instead, but only when no member is named. BindEngine sets the _settingDataSource guard
 * and leaves it set on success, so each caller clears it afterwards. Component sources are watched
 * for Disposed so the binding is dropped when they go away.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win;

namespace C1.Win.ExpressionEditor.Model
{
    internal class ExpressionEditorDataSource : IDisposable
    {
        #region fields
        /// <summary>
        /// Object as given to DataSource; it can differ from _dataSource, the one actually bound,
        /// after a refused bind or after the source is disposed.
        /// </summary>
        private object _originalSource;
        private object _dataSource;
        private C1ExpressionEditor _owner;
        private BindingMemberInfo _bindingMember;
        private IBindingList _bindingList;
        private bool _settingDataSource;
        #endregion

        #region ctor
        public ExpressionEditorDataSource(C1ExpressionEditor owner)
        {
            _owner = owner;
            _bindingMember = new BindingMemberInfo(string.Empty);
        }
        #endregion

        #region Public Interface

        public object DataSource
        {
            get
            {
                return _originalSource;
            }
            set
            {
                // Reference comparison: assigning the same object again does nothing, so
                // RefreshData is the way to rebind it.
                if (value != _originalSource)
                {
                    _originalSource = value;
                    if (value == null)
                    {
                        _bindingMember = new BindingMemberInfo(string.Empty);
                    }
                    SetDataSource(value, _bindingMember, false);
                }
            }
        }

        public IBindingList BindingList
        {
            get
            {
                return _bindingList;
            }
        }

        public string DataMember
        {
            get
            {
                return _bindingMember.BindingMember;
            }
            set
            {
                if (value != _bindingMember.BindingMember)
                {
                    // Rebinds the currently bound source with the new member, and the member is
                    // stored only if the bind succeeds. Example: setting a member before any
                    // source binds null, which succeeds and keeps the member for the next
                    // DataSource.
                    SetDataSource(_dataSource, new BindingMemberInfo(value), false);
                }
            }
        }

        /// <summary>
        /// Passes refresh so the model receives the list again even when it is the same object; the
        /// guard is cleared whatever BindEngine returned.
        /// </summary>
        public void RefreshData()
        {
            BindEngine(_dataSource, _bindingMember, true);
            _settingDataSource = false;
        }
        #endregion

        #region Data Binding
        private void SetDataSource(object ds, BindingMemberInfo bm, bool force)
        {
            if (BindEngine(ds, bm))
            {
                _bindingMember = bm;
                SetDataSourceInternal(ds);
                _settingDataSource = false;
            }
        }

        private bool BindEngine(object ds, BindingMemberInfo bm, bool refresh = false)
        {
            if (_settingDataSource)
            {
                return false;
            }

            _settingDataSource = true;
            object newList = null;
            // Null and DBNull both end up binding a null list.
            if ((ds != null) && (ds != System.Convert.DBNull))
            {
                CurrencyManager cm = null;
                BindingContext bc = _owner.BindingContext;
                if (bc == null)
                {
                    bc = new BindingContext();
                }
                if ((ds != null) && (bc != null) && (ds != System.Convert.DBNull))
                {
                    try
                    {
                        // Throws when the member does not exist on the source; a manager that is
                        // not a CurrencyManager, such as a PropertyManager for a single object, is
                        // handled as a raw object.
                        cm = bc[ds, bm.BindingMember] as CurrencyManager;
                        if (cm == null)
                        {
                            return SetModelDataSource(ds, bm);
                        }
                    }
                    catch
                    {
                        // A raw object is accepted only with an empty member; otherwise the lookup
                        // failure is reported as a missing member.
                        if (SetModelDataSource(ds, bm))
                        {
                            return true;

                        }
                        throw new DataBindingException(Localization.Strings.Errors.DataMemberNotExist);
                    }

                    newList = cm.List;
                }
            }

            SetModelDataSource(newList, refresh);
            _bindingList = newList as IBindingList;
            return true;
        }

        private bool SetModelDataSource(object ds, BindingMemberInfo bm)
        {
            // With no member the object itself goes to the model. With a member nothing is bound:
            // the guard is cleared here, and false tells the caller to keep its old member and
            // source.
            if (string.IsNullOrEmpty(bm.BindingMember))
            {
                _bindingList = null;
                SetModelDataSource(ds, false);
                return true;
            }
            _settingDataSource = false;
            return false;
        }

        private void SetModelDataSource(object ds, bool refresh = false)
        {
            try
            {
                if (refresh)
                {
                    // Nulling the model's source first makes the next assignment a change from
                    // null rather than a reassignment of the same reference.
                    if(_owner.Model.DataSource == ds)
                    {
                        _owner.Model.DataSource = null;
                    }
                }
                _owner.Model.DataSource = ds;                
            }
            catch (Exception)
            {
                // The guard must be cleared before throwing, or every later bind would be refused.
                _settingDataSource = false;
                throw new DataBindingException(Localization.Strings.Errors.CantSetDataSource);
            }
        }

        private void SetDataSourceInternal(object ds)
        {
            if (ds != _dataSource)
            {
                DetachFromDataSource();
                _dataSource = ds;
                AttachToDataSource();
            }
        }
        private void DetachFromDataSource()
        {
            if (_dataSource is System.ComponentModel.IComponent)
            {
                ((System.ComponentModel.IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);
            }
        }

        private void AttachToDataSource()
        {
            if (_dataSource is System.ComponentModel.IComponent)
            {
                ((System.ComponentModel.IComponent)_dataSource).Disposed += new EventHandler(DataSourceDisposed);
            }
        }

        private void DataSourceDisposed(object sender, EventArgs e)
        {
            // Unbinds the model and clears the member; _originalSource still holds the disposed
            // object.
            SetDataSource(null, new BindingMemberInfo(string.Empty), true);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed resources
                if (_dataSource is System.ComponentModel.IComponent)
                {
                    ((System.ComponentModel.IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);
                }
                _dataSource = null;
                _originalSource = null;
                _bindingList = null;
            }
        }
        #endregion

    }
}
