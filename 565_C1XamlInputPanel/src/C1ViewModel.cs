/*
 * Keeps add and edit state for one item at a time over a C1CollectionView, as a form-style editor
 * needs. AddNew creates and appends an item and marks it pending; EditItem takes snapshots of the
 * current item by copying its public settable properties into new instances. With AutoCommit set,
 * edits go into the live item and a snapshot is the rollback source; without it, edits go into a
 * copy and CommitEdit copies them back. Reading CurrentItem commits a pending add and starts a
 * fresh edit every time, so even a read changes state.
 */
using C1.Xaml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.Xaml.InputPanel
{
    internal class C1ViewModel
    {
        /// <summary>
        /// Item created by AddNew and not yet committed or cancelled; while it is set, further adds
        /// and removes are refused.
        /// </summary>
        private object _currentAddItem;
        /// <summary>
        /// Object the editor binds to: the live item under AutoCommit, otherwise the copy held in
        /// _cloneItem.
        /// </summary>
        private object _currentEditItem;
        /// <summary>
        /// Second copy used for per-property undo by UpdatePreviousProperty and
        /// RollbackPreviousProperty.
        /// </summary>
        private object _previousEditItem;
        /// <summary>
        /// Copy made by EditItem; it is the rollback source under AutoCommit and the edit target
        /// otherwise.
        /// </summary>
        private object _cloneItem;
        private C1CollectionView _internalView;

        internal C1CollectionView View
        {
            get
            {
                return _internalView;
            }
        }

        public object CurrentItem
        {
            get
            {
                if (_internalView == null || _internalView.CurrentItem == null)
                {
                    return null;
                }
                if (IsAddingNew)
                {
                    CommitNew();
                }
                // A new snapshot is taken on each read, so an uncommitted copy from an earlier
                // read is replaced.
                EditItem();
                if (AutoCommit)
                {
                    return _internalView.CurrentItem;
                }
                return _currentEditItem;
            }
        }

        /// <summary>
        /// Gets or sets a flag to indicate automatically editing item
        /// </summary>
        public bool AutoCommit { get; set; }
        /// <summary>
        /// Gets or sets a flag to indicate based on single data 
        /// </summary>
        public bool IsSingle { get; set; }

        internal void SetSource(IEnumerable source)
        {
            // Disposing the old view unhooks its event handlers; the add and edit state points at
            // the old source's items, so it is cleared.
            if (_internalView != null)
            {
                _internalView.Dispose();
                _currentAddItem = null;
                _currentEditItem = null;
                _previousEditItem = null;
                _cloneItem = null;
            }
            // An existing C1CollectionView is used as is; any other non-null source gets a new
            // wrapper, and null leaves no view.
            _internalView = source as C1CollectionView;
            if (_internalView == null && source != null)
            {
                _internalView = new C1CollectionView(source);
            }
        }

        /// <summary>
        /// Returns false when the item lacks IEditableObject, which tells callers to fall back to
        /// copying by reflection.
        /// </summary>
        private bool DoIfEditableObject(object item, Action<IEditableObject> action)
        {
            IEditableObject editableObject = item as IEditableObject;
            if (editableObject != null)
            {
                action(editableObject);
                return true;
            }
            return false;
        }

        public bool CanAddNew
        {
            get
            {
                // Adding needs no pending add, a known item type, a list that can grow and is
                // writable, and an item the view can create.
                if (CurrentAddItem !=null ||_internalView==null || _internalView.CurrentItemType == null || IsFixedSize || IsReadOnly || !_internalView.CanCreateItem())
                {
                    return false;
                }
                return true;
            }
        }

        public bool CanRemove
        {
            get
            {
                // Removing needs no pending add and a current item in a non-empty, growable,
                // writable list.
                if (CurrentAddItem != null || _internalView == null || _internalView.CurrentItem == null || _internalView.Count == 0 || IsFixedSize ||IsReadOnly)
                {
                    return false;
                }
                return true;
            }
        }
        public object CurrentAddItem
        {
            get
            {
                return _currentAddItem;
            }
        }

        public object CurrentEditItem
        {
            get
            {
                return _currentEditItem;
            }
        }

        public bool IsAddingNew
        {
            get
            {
                return _currentAddItem != null;
            }
        }

        public bool IsEditingItem
        {
            get
            {
                // While an add is pending, the edit belongs to the add, so this reads false.
                return _currentEditItem != null && _currentAddItem == null;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                // No view or no list counts as fixed-size, which makes CanAddNew and CanRemove
                // false.
                if (_internalView == null)
                {
                    return true;
                }
                IList list = _internalView.SourceList;
                if (list == null)
                {
                    return true;
                }
                return list.IsFixedSize;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                if (_internalView == null)
                {
                    return true;
                }
                IList list = _internalView.SourceList;
                if (list == null)
                {
                    return true;
                }
                return list.IsReadOnly;
            }
        }

        public object AddNew()
        {
            if (!CanAddNew)
            {
                return null;
            }
            // State is cleared first so a failed add leaves nothing pending and returns null.
            _currentAddItem = null;
            _currentEditItem = null;
            object newItem = _internalView.CreateItem();
            if (_internalView.AddItem(newItem) >= 0)
            {
                // The new item is made current so the editor shows it and a later EditItem takes
                // its snapshot.
                _internalView.MoveCurrentTo(newItem);
                _currentAddItem = newItem;
            }
            return _currentAddItem;
        }

        public void CancelNew()
        {
            if (_currentAddItem == null || _internalView == null)
            {
                return;
            }
            // Ends the edit first, then removes the added item and moves to the last remaining
            // one.
            CancelEdit();
            _internalView.DeleteItem(_currentAddItem);
            _internalView.MoveCurrentToLast();
            _currentAddItem = null;
        }

        public void CommitNew()
        {
            if (_currentAddItem==null)
            {
                return;
            }
            // Passes the added item as target, so in non-AutoCommit mode the copy's values are
            // written into it.
            CommitEdit(_currentAddItem);
            _currentAddItem = null;
        }

        public void EditItem()
        {
            if (_internalView == null)
            {
                return;
            }
            object currentItem = _internalView.CurrentItem;
            // Clone returns null when the item is not exactly of CurrentItemType or is the
            // placeholder; in non-AutoCommit mode the edit item is then null and later commits
            // return early.
            _cloneItem = Clone(currentItem);
            _previousEditItem = Clone(currentItem);
            if (AutoCommit)
            {
                _currentEditItem = currentItem;
            }
            else
            {
                _currentEditItem = _cloneItem;
            }
            DoIfEditableObject(_currentEditItem, o => o.BeginEdit());
        }

        public void CancelEdit()
        {
            if (_currentEditItem == null || _internalView == null)
            {
                return;
            }
            // An IEditableObject restores itself; otherwise values are copied by reflection, the
            // snapshot overwriting the live item under AutoCommit and the live item overwriting
            // the copy otherwise.
            if (!DoIfEditableObject(_currentEditItem, o => o.CancelEdit()))
            {
                if (AutoCommit)
                {
                    RollbackItem(_cloneItem, _currentEditItem);
                }
                else
                {
                    RollbackItem(_internalView.CurrentItem, _currentEditItem);
                }
            }
            _currentEditItem = null;
        }

        public void CommitEdit()
        {
            if (_internalView ==null)
            {
                return;
            }
            // Targets the current item, which is where a non-AutoCommit copy is written back.
            CommitEdit(_internalView.CurrentItem);
        }

        public void CommitEdit(object editItem)
        {
            if (_currentEditItem == null || _internalView == null)
            {
                return;
            }
            // EndEdit runs before copying so an IEditableObject copy is finished; under AutoCommit
            // the live item already holds the edits.
            DoIfEditableObject(_currentEditItem, o => o.EndEdit());
            if (!AutoCommit)
            {
                RollbackItem(_currentEditItem, editItem);
            }
            _currentEditItem = null;
        }

        public void Remove()
        {
            if (!CanRemove)
            {
                return;
            }
            object currentItem = _internalView.CurrentItem;
            _currentEditItem = null;
            _currentAddItem = null;
            _cloneItem = null;
            _previousEditItem = null;
            // The position is taken before deleting so the cursor can stay in place. Example: with
            // 5 items, removing position 2 keeps position 2, now the next item; removing position
            // 4 leaves 4 items, so 4 >= Count and the cursor moves to the last item.
            int index = _internalView.CurrentPosition;
            _internalView.DeleteItem(currentItem);
            if (index <= 0)
            {
                _internalView.MoveCurrentToFirst();
            }
            else
            {
                if (index >= _internalView.Count)
                {
                    _internalView.MoveCurrentToLast();
                }
                else
                {
                    _internalView.MoveCurrentToPosition(index);
                }
            }
        }

        private object Clone(object source)
        {
            // Only an instance of exactly CurrentItemType is copied; subclasses, null and the
            // placeholder give null.
            if (source == null || source.GetType() != _internalView.CurrentItemType || source.ToString() == "{NewItemPlaceholder}")
            {
                return null;
            }
            object target = CreateNewInstance();
            if (target == null)
            {
                return null;
            }
            PropertyInfo[] propertyInfos = source.GetType().GetProperties();
            foreach (PropertyInfo p in propertyInfos)
            {
                // Only properties with a public setter are copied, and reference-type values are
                // shared, so nested objects are the same instances as in the source.
                if (p.GetSetMethod() != null)
                {
                    object value = p.GetValue(source, null);
                    p.SetValue(target, value, null);
                }
            }
            return target;
        }

        private object CreateNewInstance()
        {
            object target = null;
            // try default instance
            ConstructorInfo[] constructors = _internalView.CurrentItemType.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
            if (constructors.Length == 0)
            {
                target = Activator.CreateInstance(_internalView.CurrentItemType);
            }
            else
            {
                foreach (ConstructorInfo constructor in constructors)
                {
                    try
                    {
                        object[] parameters = new object[constructor.GetParameters().Length];
                        target = Activator.CreateInstance(_internalView.CurrentItemType, parameters);
                    }
                    catch
                    {
                        continue;
                    }
                    break;
                }
            }
            return target;
        }

        private void RollbackItem(object source, object target)
        {
            List <PropertyInfo> propertyInfos = new List<PropertyInfo>(source.GetType().GetProperties());
            List <PropertyInfo> targetPropertyInfos = new List<PropertyInfo>(target.GetType().GetProperties());
            // Properties are paired by position in the two GetProperties lists, so source and
            // target are expected to be of the same type.
            for (int i = 0; i < targetPropertyInfos.Count; i++)
            {
                if (propertyInfos[i].GetSetMethod() != null)
                {
                    object value = propertyInfos[i].GetValue(source, null);
                    targetPropertyInfos[i].SetValue(target, value, null);
                }
            }
        }

        internal bool DataComparer()
        {
            if (_internalView==null)
            {
                return false;
            }
            // Under AutoCommit the live item is checked against its snapshot; otherwise the edit
            // copy is checked against the live item.
            if (AutoCommit)
            {
                return Compare(_internalView.CurrentItem, _cloneItem);
            }
            return Compare(CurrentEditItem, _internalView.CurrentItem);
        }

        private bool Compare(object currentObject, object cloneObject)
        {
            return true;
        }

        internal bool UpdatePreviousProperty(string propertyName)
        {
            // Records the edited value of one property in the undo copy; RollbackPreviousProperty
            // copies it back.
            return SetPropertyValue(_currentEditItem, _previousEditItem, propertyName);
        }

        internal bool RollbackPreviousProperty(string propertyName)
        {
            return SetPropertyValue(_previousEditItem, _currentEditItem, propertyName);
        }

        private bool SetPropertyValue(object source, object target, string propertyName)
        {
            if (source == null || target == null)
            {
                return false;
            }
            PropertyInfo sourceP = source.GetType().GetProperty(propertyName);
            PropertyInfo targetP = target.GetType().GetProperty(propertyName);
            if (sourceP == null || targetP == null)
            {
                return false;
            }
            // Returns true only when both objects have the property and the source's property has
            // a public setter; the setter is checked on the source, not the target.
            if (sourceP.GetSetMethod() != null)
            {
                object value = sourceP.GetValue(source, null);
                targetP.SetValue(target, value, null);
                return true;
            }
            return false;
        }
    }
}
