/*
 * Provides a modal dialog for editing a list of components: a list box of the members, a combo box
 * of item types that can be added, and a property grid for the selection. The editor's list is
 * assigned through EditValue, and UpdateItemList wraps each shown component in an EditorItem
 * paired with a cached TypeItem. Insert, delete and move actions change the visible list and the
 * underlying IList together, between Context.OnComponentChanging and OnComponentChanged. A suspend
 * counter makes programmatic selection changes refresh the buttons, grid and labels only once.
 * Window size, position and grid layout are kept in static fields, so they carry over from one
 * opening of the dialog to the next.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;
using System.Reflection;

using C1.Win.GaldaZoPanel;

namespace C1.Win.GaldaZoPanel.Design
{
    internal class InputCollectionForm : Form
    {
        /// <summary>
        /// Pairs one list-box row's component with the TypeItem that supplies its icon and type
        /// name, so drawing and labels never have to look the type up again.
        /// </summary>
        internal class EditorItem
        {
            private IComponent _component;
            private GaldaZoPanelDesigner.TypeItem _typeItem;

            internal EditorItem(IComponent component, GaldaZoPanelDesigner.TypeItem typeItem)
            {
                _component = component;
                _typeItem = typeItem;
            }

            /// <summary>
            /// Drops both references so that a row removed from the list box no longer holds the
            /// component or its type entry.
            /// </summary>
            internal void Dispose()
            {
                GC.SuppressFinalize(this);
                _component = null;
                _typeItem = null;
            }

            internal IComponent Component
            {
                get { return _component; }
            }

            internal GaldaZoPanelDesigner.TypeItem TypeItem
            {
                get { return _typeItem; }
            }
        }

        /// <summary>
        /// Supplies the context, designer host, caption and the new-item types; UpdateAppearance
        /// and all edit operations read it, so it has to be set before any of them runs.
        /// </summary>
        private InputCollectionEditor _collectionEditor;
        /// <summary>
        /// Cached SelectedItems of the list box, refreshed by OnSelectionChanged; the buttons and
        /// labels check this field rather than querying the list box.
        /// </summary>
        private System.Windows.Forms.ListBox.SelectedObjectCollection _selectedItems;
        /// <summary>
        /// The collection being edited. Every insert, remove and move is applied to it in place, so
        /// the instance returned by EditValue already holds the edits.
        /// </summary>
        private IList _componentList;
        /// <summary>
        /// Nesting counter: while it is above zero, SelectedIndexChanged events are ignored;
        /// ResumeSelection runs OnSelectionChanged once when it falls back to zero.
        /// </summary>
        private int _selectionSuspendCount;
        private bool _inheritMode; // in some cases inherited objects are not visible in the GUI.

        /// <summary>
        /// Cache of TypeItem objects, one per NewItemType, shared by the combo box entries and the
        /// list-box rows.
        /// </summary>
        private List<GaldaZoPanelDesigner.TypeItem> _typeList = new List<GaldaZoPanelDesigner.TypeItem>();

        #region Resources

        private static Image MoveUpButtonImage;
        private static Image MoveUpButtonDisabledImage;
        private static Image MoveDownButtonImage;
        private static Image MoveDownButtonDisabledImage;
        private static Image DeleteButtonImage;
        private static Image DeleteButtonDisabledImage;
        private static Image InsertBeforeButtonImage;
        private static Image InsertAfterButtonImage;

        /// <summary>
        /// Cuts the eight button images out of one resource strip, once for the whole process. Each
        /// tile index is assigned to the field named on its line, so reordering the strip means
        /// reordering these assignments.
        /// </summary>
        static InputCollectionForm()
        {
            int tileWidth = 8;
            Image img = InputUtil.GetImageFromResource("EditorButtons.png", Assembly.GetExecutingAssembly());
            InsertBeforeButtonImage = InputUtil.ExtractAndZoomImageH(img, 0, tileWidth);
            InsertAfterButtonImage = InputUtil.ExtractAndZoomImageH(img, 1, tileWidth);
            MoveUpButtonImage = InputUtil.ExtractAndZoomImageH(img, 2, tileWidth);
            MoveUpButtonDisabledImage = InputUtil.ExtractAndZoomImageH(img, 3, tileWidth);
            MoveDownButtonImage = InputUtil.ExtractAndZoomImageH(img, 4, tileWidth);
            MoveDownButtonDisabledImage = InputUtil.ExtractAndZoomImageH(img, 5, tileWidth);
            DeleteButtonImage = InputUtil.ExtractAndZoomImageH(img, 6, tileWidth);
            DeleteButtonDisabledImage = InputUtil.ExtractAndZoomImageH(img, 7, tileWidth);
        }

        #endregion

        #region User Settings

        /// <summary>
        /// These settings are static, so they are shared by every instance; _hasSavedSettings stays
        /// false until the first dialog has closed.
        /// </summary>
        private static Size _formSize;
        private static Point _formLocation;
        private static PropertySort _propertySort;
        private static bool _helpVisible;
        private static bool _hasSavedSettings;

        #endregion

        #region Constructors and dispose and form events

        /// <summary>
        /// Replaces the designer's literal texts and tooltips with localized strings, then rescales
        /// the fixed item heights with the zoom factor so that owner-drawn rows fit scaled icons.
        /// </summary>
        public InputCollectionForm()
        {
            InitializeComponent();
            btnOK.Text = C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.OK;
            label1.Text = C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.SelectItem;
            btnAdd.Text = C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.Add;
            toolTip1.SetToolTip(btnMoveUp, C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.MoveUp);
            toolTip1.SetToolTip(btnMoveDown, C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.MoveDown);
            toolTip1.SetToolTip(btnDelete, C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.Remove);
            btnCancel.Text = C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.Cancel;
            componentLabel.Text = C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.Properties;
            toolTip1.SetToolTip(btnInsertBefore, C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.InsertBefore);
            toolTip1.SetToolTip(btnInsertAfter, C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.InsertAfter);
            label2.Text = C1.Win.GaldaZoPanel.Localization.Strings.InputCollectionForm.Members;

            // zoom
            itemTypesComboBox.ItemHeight = InputUtil.Zoom(18);
            itemsListBox.ItemHeight = InputUtil.Zoom(20);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before UpdateAppearance
        /// reads the editor. Saved settings are applied only if an earlier dialog has closed;
        /// otherwise the designer's centered start position is used.
        /// </summary>
        internal InputCollectionForm(InputCollectionEditor collectionEditor)
            : this()
        {
            _collectionEditor = collectionEditor;
            UpdateAppearance();
            if (_hasSavedSettings)
            {
                LoadFormSettings();
            }
        }

        /// <summary>
        /// Setting the value rebuilds the list box from the new list; reading it returns the same
        /// IList instance that the edits changed.
        /// </summary>
        internal object EditValue
        {
            get { return _componentList; }
            set { _componentList = (IList)value; UpdateItemList(); }
        }

        /// <summary>
        /// Settings are saved on every close, whether OK or Cancel was pressed.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            SaveFormSettings();
            base.OnFormClosed(e);
        }

        #endregion

        #region Form user settings 

        /// <summary>
        /// StartPosition must become Manual before Location is assigned; otherwise the form ignores
        /// the saved location and centers itself.
        /// </summary>
        private void LoadFormSettings()
        {
            this.Size = _formSize;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = _formLocation;
            grid.PropertySort = _propertySort;
            grid.HelpVisible = _helpVisible;
        }

        private void SaveFormSettings()
        {
            _formSize = this.Size;
            _formLocation = this.Location;
            _propertySort = grid.PropertySort;
            _helpVisible = grid.HelpVisible;
            _hasSavedSettings = true;
        }

        #endregion

        #region Init form

        /// <summary>
        /// Runs once per form. It hooks the grid's change event, uses the editor's caption only
        /// when it is non-empty (otherwise the designer text stays), and fills the type combo box.
        /// </summary>
        private void UpdateAppearance()
        {
            this.Font = SystemFonts.MessageBoxFont;
            btnInsertBefore.Image = InsertBeforeButtonImage;
            btnInsertAfter.Image = InsertAfterButtonImage;

            grid.PropertyValueChanged += new PropertyValueChangedEventHandler(grid_PropertyValueChanged);
            string s = _collectionEditor.EditorFormCaption;
            if (!string.IsNullOrEmpty(s))
                this.Text = s;
            FillComboBox();
        }

        /// <summary>
        /// Adds one shared TypeItem per editor type. With more than 18 types, the drop-down is
        /// capped at 18 rows plus 2 pixels of border; at an item height of 18 that is 18 × 18 + 2 =
        /// 326 pixels.
        /// </summary>
        private void FillComboBox()
        {
            NewItemType[] theNewItemTypes = _collectionEditor.NewItemTypes;
            itemTypesComboBox.BeginUpdate();
            itemTypesComboBox.Items.Clear();
            for (int i = 0; i < theNewItemTypes.Length; i++)
            {
                itemTypesComboBox.Items.Add(GetTypeItem(theNewItemTypes[i]));
            }
            if (theNewItemTypes.Length > 18)
            {
                itemTypesComboBox.DropDownHeight = 18 * itemTypesComboBox.ItemHeight + 2; // top and bottom 1
            }

            // select the default item
            int defaultNewTypeIndex = _collectionEditor.DefaultNewTypeIndex;
            // The default index is applied only when it is inside the list, so an out-of-range
            // default leaves the combo box with no selection.
            if (theNewItemTypes.Length > defaultNewTypeIndex)
                itemTypesComboBox.SelectedIndex = defaultNewTypeIndex;
            itemTypesComboBox.EndUpdate();
        }

        #endregion

        #region List internals

        /// <summary>
        /// Rebuilds the list box from _componentList. It first clears the cached selection, gives
        /// the grid a fresh site built on the editor context, and disables every action button
        /// until a selection enables them again. Each element is cast to IComponent by the foreach
        /// loop.
        /// </summary>
        private void UpdateItemList()
        {
            _selectedItems = null;
            grid.Site = new PropertyGridSite(_collectionEditor.Context, grid);
            itemsListBox.BeginUpdate();
            itemsListBox.Items.Clear();
            btnInsertBefore.Enabled = false;
            btnInsertAfter.Enabled = false;
            SetMoveUpButtonEnabled(false);
            SetMoveDownButtonEnabled(false);
            SetDeleteButtonEnabled(false);
            // With no designer host (runtime use), every component is listed; in design mode only
            // components with a site are shown.
            bool isRuntimeMode = (_collectionEditor.DesignerHost == null);
            _inheritMode = false;

            if (_componentList != null && _componentList.Count > 0)
            {
                foreach (IComponent comp in _componentList)
                {
                    if (isRuntimeMode || comp.Site != null)
                    {
                        // Only InputComponent elements get a row, so any other element stays in
                        // the list but is hidden, which also turns on _inheritMode.
                        if (comp is InputComponent)
                            itemsListBox.Items.Add(new EditorItem(comp, GetTypeItem(((InputComponent)comp).GetItemType())));
                    }
                }
                // When even one element is hidden, visible indexes no longer match list indexes,
                // and every edit must map between them with IndexOf.
                _inheritMode = !(itemsListBox.Items.Count == _componentList.Count);

                if (!_inheritMode || itemsListBox.Items.Count > 0)
                {
                    itemsListBox.SelectedIndex = 0;
                }
            }
            itemsListBox.EndUpdate();
        }

        /// <summary>
        /// Linear search of the cache by ItemType, creating and storing a TypeItem on a miss. This
        /// keeps one instance per type, and the combo box relies on that when SelectedItem is cast
        /// back.
        /// </summary>
        private GaldaZoPanelDesigner.TypeItem GetTypeItem(NewItemType itemType)
        {
            GaldaZoPanelDesigner.TypeItem result = null;
            for (int i = 0; i < _typeList.Count; i++)
            {
                if (_typeList[i].ItemType == itemType)
                {
                    result = _typeList[i];
                    break;
                }
            }
            if (result == null)
            {
                result = new GaldaZoPanelDesigner.TypeItem(itemType);
                _typeList.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Each of these three helpers switches the image together with Enabled, because the
        /// buttons have separate image tiles for the disabled look.
        /// </summary>
        private void SetMoveUpButtonEnabled(bool enabled)
        {
            btnMoveUp.Image = enabled ? MoveUpButtonImage : MoveUpButtonDisabledImage;
            btnMoveUp.Enabled = enabled;
        }

        private void SetMoveDownButtonEnabled(bool enabled)
        {
            btnMoveDown.Image = enabled ? MoveDownButtonImage : MoveDownButtonDisabledImage;
            btnMoveDown.Enabled = enabled;
        }

        private void SetDeleteButtonEnabled(bool enabled)
        {
            btnDelete.Image = enabled ? DeleteButtonImage : DeleteButtonDisabledImage;
            btnDelete.Enabled = enabled;
        }

        /// <summary>
        /// Creates a component of the type chosen in the combo box and inserts it at a visible
        /// position from 0 to Count inclusive (Count appends). Nothing happens when no type is
        /// selected, the index is out of range, no component is produced, or the change
        /// notification throws.
        /// </summary>
        private void InsertNewItem(int index)
        {
            GaldaZoPanelDesigner.TypeItem type = (GaldaZoPanelDesigner.TypeItem)itemTypesComboBox.SelectedItem;
            if (type != null && index >= 0 && index <= itemsListBox.Items.Count)
            {
                IComponent component = null;

                // runtime mode
                if (_collectionEditor.DesignerHost == null)
                {
                    // At runtime the component comes from the public parameterless constructor; a
                    // type without one produces no component, and nothing is inserted.
                    ConstructorInfo ci = type.Type.GetConstructor(new Type[0]);
                    if (ci != null)
                    {
                        component = ci.Invoke(null) as IComponent;
                    }
                }
                else
                {
                    // In design mode the host creates and sites the component. A ControlHost item
                    // instead comes from a dialog, and cancelling that dialog leaves component
                    // null.
                    if (type.ItemType != NewItemType.ControlHost)
                        component = _collectionEditor.DesignerHost.CreateComponent(type.Type);
                    else
                    {
                        // get control
                        ControlHostForm frm = new ControlHostForm(_collectionEditor.DesignerHost);
                        if (frm.ShowDialog() == DialogResult.OK)
                            component = frm.Result;
                        frm.Dispose();
                    }
                }

                if (component != null)
                {
                    InputComponent comp = component as InputComponent;
                    if (comp != null)
                    {
                        // Reads the collection from the property the editor was opened on, so that
                        // the new item can initialise itself against it; a property value that is
                        // not an InputComponentCollection skips this step.
                        object obj = _collectionEditor.Context.Instance;
                        InputComponentCollection InputCollection = _collectionEditor.Context.PropertyDescriptor.GetValue(obj) as InputComponentCollection;
                        if (InputCollection != null)
                        {
                            comp.InitializeNewItem(InputCollection);
                        }
                    }

                    try
                    {
                        // If the change is refused (the call throws InvalidOperationException),
                        // the method returns before either list is touched.
                        _collectionEditor.Context.OnComponentChanging();
                    }
                    catch (InvalidOperationException)
                    {
                        return;
                    }

                    try
                    {
                        // index in _componentList. (if _inheritMode is false, it is equal to 'index').
                        int listIndex = index;
                        // Example in inherit mode: if the visible rows are B and D, but the list
                        // is A, B, C, D, then inserting at visible index 1 puts the item at list
                        // index 3 (before D), and inserting at 2 appends at list index 4.
                        if (_inheritMode)
                        {
                            listIndex = _componentList.Count;
                            if (index < itemsListBox.Items.Count)
                                listIndex = _componentList.IndexOf(((EditorItem)itemsListBox.Items[index]).Component);
                        }

                        _componentList.Insert(listIndex, component);
                        itemsListBox.Items.Insert(index, new EditorItem(component, type));
                    }
                    finally
                    {
                        _collectionEditor.Context.OnComponentChanged();
                    }
                    // The selection is reset under suspension, so OnSelectionChanged runs once,
                    // from ResumeSelection, with the new item selected alone.
                    SuspendSelection();
                    itemsListBox.ClearSelected();
                    itemsListBox.SelectedIndex = index;
                    ResumeSelection();
                }
            }
        }

        /// <summary>
        /// Removes one row and its component and returns the row's visible index, or -1 if the row
        /// is not in the list box. The list index is looked up before removal, while _componentList
        /// still holds the component.
        /// </summary>
        private int RemoveItem(EditorItem item)
        {
            int index = itemsListBox.Items.IndexOf(item);
            InputComponent comp = item.Component as InputComponent;
            if ((index >= 0) && (comp != null))
            {
                itemsListBox.Items.RemoveAt(index);
                item.Dispose();

                int listIndex = index; // index in _componentList
                if (_inheritMode)
                    listIndex = _componentList.IndexOf(comp);

                // clear collection
                IComponentChangeService componentChangeSvc = null;
                // In design mode, the component's own collection is cleared through the change
                // service before removal. Without a designer host this step is skipped.
                if (_collectionEditor.DesignerHost != null)
                {
                    componentChangeSvc = (IComponentChangeService)_collectionEditor.DesignerHost.GetService(typeof(IComponentChangeService));
                }
                if (componentChangeSvc != null)
                {
                    comp.ClearCollectionOnDesignSurface(componentChangeSvc);
                }

                _componentList.RemoveAt(listIndex);
                comp.Dispose();
            }
            return index;
        }

        /// <summary>
        /// Moves one row from fromIndex to the adjacent toIndex. In inherit mode both list indexes
        /// are found before any removal, so the component takes the list slot of the row it swaps
        /// with. Example: visible B, D over list A, B, C, D; moving D up gives list A, D, B, C.
        /// </summary>
        private void MoveItem(int fromIndex, int toIndex)
        {
            EditorItem movedItem = (EditorItem)itemsListBox.Items[fromIndex];

            try
            {
                _collectionEditor.Context.OnComponentChanging();
            }
            catch (InvalidOperationException)
            {
                return;
            }

            try
            {
                int listFromIndex = fromIndex;
                int listToIndex = toIndex;
                if (_inheritMode)
                {
                    listFromIndex = _componentList.IndexOf(movedItem.Component);
                    listToIndex = _componentList.IndexOf(((EditorItem)itemsListBox.Items[toIndex]).Component);
                }

                itemsListBox.Items.RemoveAt(fromIndex);
                _componentList.RemoveAt(listFromIndex);
                itemsListBox.Items.Insert(toIndex, movedItem);
                _componentList.Insert(listToIndex, movedItem.Component);
            }
            finally
            {
                _collectionEditor.Context.OnComponentChanged();
            }
            // Assigning SelectedIndex here is not suspended, so the normal selection event
            // refreshes the buttons for the new position.
            itemsListBox.SelectedIndex = toIndex;
        }

        /// <summary>
        /// Moves all selected rows so that they form one block starting just above the topmost
        /// selection. Example: selections at 2 and 4 end up at 1 and 2, and the rows that were at 1
        /// and 3 shift below them. indexes[0] is treated as the topmost selection, and the action
        /// does nothing when that is row 0.
        /// </summary>
        private void GroupMoveUp()
        {
            ListBox.SelectedIndexCollection indexes = itemsListBox.SelectedIndices;
            if (indexes.Count == 0 || indexes[0] == 0)
            {
                return;
            }

            // The indexes are copied because SelectedIndices changes as rows are removed and
            // reinserted.
            int[] indexList = new int[indexes.Count];
            indexes.CopyTo(indexList, 0);

            try
            {
                _collectionEditor.Context.OnComponentChanging();
            }
            catch (InvalidOperationException)
            {
                return;
            }

            try
            {
                int toIndex = indexList[0] - 1;
                int listToIndex = toIndex;
                if (_inheritMode)
                    listToIndex = _componentList.IndexOf(((EditorItem)itemsListBox.Items[toIndex]).Component);

                for (int i = 0; i < indexList.Length; i++)
                {
                    int fromIndex = indexList[i];
                    EditorItem movedItem = (EditorItem)itemsListBox.Items[fromIndex];

                    int listFromIndex = fromIndex;
                    if (_inheritMode)
                        listFromIndex = _componentList.IndexOf(movedItem.Component);

                    itemsListBox.Items.RemoveAt(fromIndex);
                    _componentList.RemoveAt(listFromIndex);
                    itemsListBox.Items.Insert(toIndex, movedItem);
                    _componentList.Insert(listToIndex, movedItem.Component);

                    // The new position of each row is recorded so that the whole block can be
                    // reselected afterwards.
                    indexList[i] = toIndex;
                    toIndex++;
                    listToIndex++;
                }
            }
            finally
            {
                _collectionEditor.Context.OnComponentChanged();
            }

            SuspendSelection();
            itemsListBox.ClearSelected();
            for (int i = 0; i < indexList.Length; i++)
            {
                itemsListBox.SetSelected(indexList[i], true);
            }
            ResumeSelection();
        }

        /// <summary>
        /// The mirror of GroupMoveUp, working from the bottom. Example with 5 rows: selections at 1
        /// and 3 end up at 3 and 4. It does nothing when the last row is already selected.
        /// </summary>
        private void GroupMoveDown()
        {
            ListBox.SelectedIndexCollection indexes = itemsListBox.SelectedIndices;
            if (indexes.Count == 0 || indexes[indexes.Count - 1] == itemsListBox.Items.Count - 1)
            {
                return;
            }

            int[] indexList = new int[indexes.Count];
            indexes.CopyTo(indexList, 0);

            try
            {
                _collectionEditor.Context.OnComponentChanging();
            }
            catch (InvalidOperationException)
            {
                return;
            }

            try
            {
                int toIndex = indexList[indexList.Length - 1] + 1;
                int listToIndex = toIndex;
                if (_inheritMode)
                    listToIndex = _componentList.IndexOf(((EditorItem)itemsListBox.Items[toIndex]).Component);

                // Working backwards keeps the still-unprocessed upper indexes valid, because each
                // removal only shifts the rows below the one removed.
                for (int i = indexList.Length - 1; i >= 0; i--)
                {
                    int fromIndex = indexList[i];
                    EditorItem movedItem = (EditorItem)itemsListBox.Items[fromIndex];

                    int listFromIndex = fromIndex;
                    if (_inheritMode)
                        listFromIndex = _componentList.IndexOf(movedItem.Component);

                    itemsListBox.Items.RemoveAt(fromIndex);
                    _componentList.RemoveAt(listFromIndex);
                    itemsListBox.Items.Insert(toIndex, movedItem);
                    _componentList.Insert(listToIndex, movedItem.Component);

                    indexList[i] = toIndex;
                    toIndex--;
                    listToIndex--;
                }
            }
            finally
            {
                _collectionEditor.Context.OnComponentChanged();
            }

            SuspendSelection();
            itemsListBox.ClearSelected();
            for (int i = 0; i < indexList.Length; i++)
            {
                itemsListBox.SetSelected(indexList[i], true);
            }
            ResumeSelection();
        }

        /// <summary>
        /// SuspendSelection and ResumeSelection calls must be paired; ResumeSelection will not drop
        /// the counter below zero.
        /// </summary>
        private void SuspendSelection()
        {
            _selectionSuspendCount++;
        }

        private void ResumeSelection()
        {
            if (_selectionSuspendCount > 0)
                _selectionSuspendCount--;
            if (_selectionSuspendCount == 0)
                OnSelectionChanged();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Syncs the grid, buttons and labels with the list box's current selection. Exactly one
        /// row enables insert, and enables move up or down unless it is at the top or bottom.
        /// Several rows go to the grid together, and a move is disabled if the selection includes
        /// the first or last row. An empty selection clears the grid.
        /// </summary>
        private void OnSelectionChanged()
        {
            _selectedItems = itemsListBox.SelectedItems;
            int count = _selectedItems.Count;
            if (count == 1)
            {
                int index = itemsListBox.SelectedIndex;

                grid.SelectedObject = ((EditorItem)_selectedItems[0]).Component;
                SetMoveUpButtonEnabled(index > 0);
                SetMoveDownButtonEnabled(index < (itemsListBox.Items.Count - 1));
                btnInsertBefore.Enabled = true;
                btnInsertAfter.Enabled = true;
            }
            else
            {
                if (count > 0)
                {
                    object[] objects = new object[count];
                    // The first and last rows are compared by reference with each selected row, so
                    // the bounds check needs no index lookups.
                    object firstItem = itemsListBox.Items[0];
                    object lastItem = itemsListBox.Items[itemsListBox.Items.Count - 1];
                    bool canMoveUp = true;
                    bool canMoveDown = true;
                    for (int i = 0; i < count; i++)
                    {
                        object item = _selectedItems[i];
                        objects[i] = ((EditorItem)item).Component;
                        // check if move up or down is allowed
                        if (item == firstItem)
                        {
                            canMoveUp = false;
                        }
                        if (item == lastItem)
                        {
                            canMoveDown = false;
                        }
                    }
                    grid.SelectedObjects = objects;
                    SetMoveUpButtonEnabled(canMoveUp);
                    SetMoveDownButtonEnabled(canMoveDown);
                }
                else
                {
                    grid.SelectedObject = null;
                    SetMoveUpButtonEnabled(false);
                    SetMoveDownButtonEnabled(false);
                }
                btnInsertBefore.Enabled = false;
                btnInsertAfter.Enabled = false;
            }
            SetDeleteButtonEnabled(count > 0);
            UpdateLabels();
        }

        /// <summary>
        /// For a multiple selection, the label starts with the count text and then lists each
        /// distinct type name once, in selection order. Example: types A, B, A give the names "A,
        /// B".
        /// </summary>
        private void UpdateLabels()
        {
            if (_selectedItems == null || _selectedItems.Count == 0)
            {
                typeNameLabel.Text = C1.Win.GaldaZoPanel.Localization.Strings.Misc.NothingSelected;
                componentLabel.Text = C1.Win.GaldaZoPanel.Localization.Strings.Misc.NoneLabel;
            }
            else
            {
                EditorItem selectedItem;
                if (_selectedItems.Count == 1)
                {
                    selectedItem = (EditorItem)_selectedItems[0];
                    typeNameLabel.Text = string.Format(C1.Win.GaldaZoPanel.Localization.Strings.Misc.XSelected, selectedItem.TypeItem.TypeName);
                    UpdateComponentName();
                }
                else
                {
                    StringBuilder items = new StringBuilder();
                    items.Append(string.Format(C1.Win.GaldaZoPanel.Localization.Strings.Misc.XSelectedIncluding, _selectedItems.Count));
                    items.Append(((EditorItem)_selectedItems[0]).TypeItem.TypeName);
                    for (int i = 1; i < _selectedItems.Count; i++)
                    {
                        bool found = false;
                        string typeName = ((EditorItem)_selectedItems[i]).TypeItem.TypeName;
                        for (int j = 0; j < i; j++)
                        {
                            if (((EditorItem)_selectedItems[j]).TypeItem.TypeName == typeName)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            items.Append(", ").Append(typeName);
                    }
                    typeNameLabel.Text = items.ToString();
                    componentLabel.Text = C1.Win.GaldaZoPanel.Localization.Strings.Misc.MultipleItemsLabel;
                }
            }
        }

        /// <summary>
        /// Shows the component's site name, or its runtime type name when it has no site (as in
        /// runtime mode).
        /// </summary>
        private void UpdateComponentName()
        {
            EditorItem selectedItem = (EditorItem)_selectedItems[0];
            ISite site = selectedItem.Component.Site;
            string name = (site != null) ? site.Name : selectedItem.Component.GetType().Name;
            name = string.Format(C1.Win.GaldaZoPanel.Localization.Strings.Misc.XProperties, name);
            componentLabel.Text = name;
        }

        /// <summary>
        /// Draws a combo entry as an icon column Zoom(22) wide, followed by the text area. Rows in
        /// the drop-down (not the edit box) are shifted 2 pixels right. Only the text area gets the
        /// selection highlight and focus rectangle.
        /// </summary>
        private void itemTypesComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index != -1)
            {
                GaldaZoPanelDesigner.TypeItem typeItem = (GaldaZoPanelDesigner.TypeItem)((ComboBox)sender).Items[e.Index];
                int typeImageWidth = InputUtil.Zoom(16);
                int typeImageTop_1 = InputUtil.Zoom(1);
                int typeNameStartPos = InputUtil.Zoom(2);

                Rectangle iconRect = new Rectangle(e.Bounds.X + typeNameStartPos, e.Bounds.Y + typeImageTop_1, typeImageWidth, typeImageWidth);
                Rectangle typeRect = e.Bounds;
                typeRect.Width = InputUtil.Zoom(22);

                if ((e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
                {
                    iconRect.X += 2;
                    typeRect.Width += 2;
                }
                e.Graphics.FillRectangle(SystemBrushes.Window, typeRect);
                e.Graphics.DrawImage(typeItem.TypeImage, iconRect);

                Rectangle r = e.Bounds;
                r.X = typeRect.Right;
                r.Width -= typeRect.Width;
                Rectangle textRect = new Rectangle(r.X + typeNameStartPos, r.Y, r.Width - typeNameStartPos, r.Height - 1);

                Color fore;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    fore = SystemColors.HighlightText;
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
                }
                else
                {
                    fore = SystemColors.WindowText;
                    e.Graphics.FillRectangle(SystemBrushes.Window, r);
                }

                TextFormatFlags flags = TextFormatFlags.VerticalCenter;
                TextRenderer.DrawText(e.Graphics, typeItem.TypeName, e.Font, textRect, fore, flags);
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, r, e.ForeColor, e.BackColor);
                }
            }
        }

        /// <summary>
        /// Draws a row as an icon column (Zoom(5) + Zoom(16) + Zoom(5), which is 26 pixels
        /// unzoomed) always on the window colour, followed by the name. The name is read from the
        /// site each time, so a renamed component shows its new name once the row is redrawn.
        /// </summary>
        private void itemsListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index != -1)
            {
                int iconStartPos = InputUtil.Zoom(5);
                int iconWidth = InputUtil.Zoom(16);
                int iconTop_1 = InputUtil.Zoom(2);
                int iconNameSep = InputUtil.Zoom(2);

                EditorItem item = (EditorItem)((ListBox)sender).Items[e.Index];
                Rectangle iconRect = new Rectangle(e.Bounds.X + iconStartPos, e.Bounds.Y + iconTop_1, iconWidth, iconWidth);
                Rectangle iconBackRect = e.Bounds;
                iconBackRect.Width = iconStartPos + iconWidth + iconStartPos;
                e.Graphics.FillRectangle(SystemBrushes.Window, iconBackRect);
                e.Graphics.DrawImage(item.TypeItem.TypeImage, iconRect);

                Rectangle r = e.Bounds;
                r.X = iconBackRect.Right;
                r.Width -= iconBackRect.Width;
                Rectangle textRect = new Rectangle(r.X + iconNameSep, r.Y, r.Width - iconNameSep, r.Height - 1);

                Color fore;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    fore = SystemColors.HighlightText;
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
                }
                else
                {
                    fore = SystemColors.WindowText;
                    e.Graphics.FillRectangle(SystemBrushes.Window, r);
                }

                ISite site = item.Component.Site;
                string typeName = (site != null) ? site.Name : item.Component.GetType().Name;
                TextFormatFlags flags = TextFormatFlags.VerticalCenter;
                TextRenderer.DrawText(e.Graphics, typeName, e.Font, textRect, fore, flags);
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, r, e.ForeColor, e.BackColor);
                }
            }
        }

        /// <summary>
        /// Ignored while selection is suspended; the pending refresh runs from ResumeSelection
        /// instead.
        /// </summary>
        private void itemsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_selectionSuspendCount == 0)
                OnSelectionChanged();
        }

        /// <summary>
        /// The Delete key goes through the same path as the remove button, including its selection
        /// guard.
        /// </summary>
        private void itemsListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                btnDelete_Click(sender, EventArgs.Empty);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A property edit such as a rename can change a row's text, so the whole list is repainted
        /// and the single-selection label is rebuilt.
        /// </summary>
        private void grid_PropertyValueChanged(Object s, PropertyValueChangedEventArgs e)
        {
            itemsListBox.Invalidate();
            if (_selectedItems != null && _selectedItems.Count == 1)
                UpdateComponentName();
        }

        #endregion

        #region Button events

        /// <summary>
        /// Always appends at the end, whatever is selected.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            InsertNewItem(itemsListBox.Items.Count);
            itemsListBox.Focus();
        }

        /// <summary>
        /// Insert before and insert after act only with exactly one selected row; after adds at
        /// SelectedIndex + 1, which appends when the last row is selected.
        /// </summary>
        private void btnInsertBefore_Click(object sender, EventArgs e)
        {
            if (_selectedItems != null && _selectedItems.Count == 1)
                InsertNewItem(itemsListBox.SelectedIndex);
            itemsListBox.Focus();
        }

        private void btnInsertAfter_Click(object sender, EventArgs e)
        {
            if (_selectedItems != null && _selectedItems.Count == 1)
                InsertNewItem(itemsListBox.SelectedIndex + 1);
            itemsListBox.Focus();
        }

        /// <summary>
        /// One selected row uses MoveItem; several use GroupMoveUp. Focus goes back to the list so
        /// that keyboard selection continues.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            if (_selectedItems != null && _selectedItems.Count > 0)
            {
                if (_selectedItems.Count == 1)
                {
                    int index = itemsListBox.SelectedIndex;
                    if (index > 0)
                    {
                        MoveItem(index, index - 1);
                    }
                }
                else
                {
                    GroupMoveUp();
                }
            }
            itemsListBox.Focus();
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            if (_selectedItems != null && _selectedItems.Count > 0)
            {
                if (_selectedItems.Count == 1)
                {
                    int index = itemsListBox.SelectedIndex;
                    if (index < itemsListBox.Items.Count - 1)
                    {
                        MoveItem(index, index + 1);
                    }
                }
                else
                {
                    GroupMoveDown();
                }
            }
            itemsListBox.Focus();
        }

        /// <summary>
        /// Removes every selected row within one change notification, then selects the row that
        /// took the place of the last removal. Example: 5 rows with 3 and 4 selected; both removals
        /// return index 3, 3 rows remain, and index 3 is clamped to 2.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            int lastIndex = -1; // remove item index
            if (_selectedItems != null && _selectedItems.Count > 0)
            {
                // The selection is copied first because SelectedItems changes as each row is
                // removed.
                EditorItem[] items = new EditorItem[_selectedItems.Count];
                _selectedItems.CopyTo(items, 0);

                try
                {
                    _collectionEditor.Context.OnComponentChanging();
                }
                catch (InvalidOperationException)
                {
                    return;
                }

                try
                {
                    foreach (EditorItem item in items)
                    {
                        lastIndex = RemoveItem(item);
                    }
                }
                finally
                {
                    _collectionEditor.Context.OnComponentChanged();
                }

                SuspendSelection();
                itemsListBox.ClearSelected();
                int count = itemsListBox.Items.Count;
                if (count > 0)
                {
                    if (lastIndex < 0)
                        lastIndex = 0;
                    if (lastIndex >= count)
                        lastIndex = count - 1;
                    itemsListBox.SelectedIndex = lastIndex;
                }
                ResumeSelection();
            }
            itemsListBox.Focus();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox itemTypesComboBox;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label typeNameLabel;
        private System.Windows.Forms.Label componentLabel;
        private C1.Win.GaldaZoPanel.Design.PropertyGridWithContextMenu grid;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ListBox itemsListBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnInsertBefore;
        private System.Windows.Forms.Button btnInsertAfter;

        /// <summary>
        /// Disposes the designer's container. The static button images are shared by every instance
        /// and are not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout at 96 DPI. OK and Cancel close the dialog through their DialogResult
        /// values. The item heights and texts set here are replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.itemTypesComboBox = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.typeNameLabel = new System.Windows.Forms.Label();
            this.componentLabel = new System.Windows.Forms.Label();
            this.grid = new C1.Win.GaldaZoPanel.Design.PropertyGridWithContextMenu();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnInsertBefore = new System.Windows.Forms.Button();
            this.btnInsertAfter = new System.Windows.Forms.Button();
            this.itemsListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(439, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(84, 26);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(162, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "&Select item and add to list below:";
            // 
            // itemTypesComboBox
            // 
            this.itemTypesComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.itemTypesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.itemTypesComboBox.FormattingEnabled = true;
            this.itemTypesComboBox.ItemHeight = 18;
            this.itemTypesComboBox.Location = new System.Drawing.Point(11, 32);
            this.itemTypesComboBox.Name = "itemTypesComboBox";
            this.itemTypesComboBox.Size = new System.Drawing.Size(180, 24);
            this.itemTypesComboBox.TabIndex = 13;
            this.itemTypesComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.itemTypesComboBox_DrawItem);
            // 
            // btnAdd
            // 
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(197, 31);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(79, 26);
            this.btnAdd.TabIndex = 14;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnMoveUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnMoveUp.Location = new System.Drawing.Point(282, 161);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(29, 26);
            this.btnMoveUp.TabIndex = 4;
            this.btnMoveUp.TabStop = false;
            this.toolTip1.SetToolTip(this.btnMoveUp, "Move Up");
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnMoveDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnMoveDown.Location = new System.Drawing.Point(282, 194);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(29, 26);
            this.btnMoveDown.TabIndex = 5;
            this.btnMoveDown.TabStop = false;
            this.toolTip1.SetToolTip(this.btnMoveDown, "Move Down");
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnDelete.Location = new System.Drawing.Point(282, 240);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(29, 26);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.TabStop = false;
            this.toolTip1.SetToolTip(this.btnDelete, "Remove");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(529, 357);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(84, 26);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // typeNameLabel
            // 
            this.typeNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.typeNameLabel.Location = new System.Drawing.Point(8, 354);
            this.typeNameLabel.Name = "typeNameLabel";
            this.typeNameLabel.Size = new System.Drawing.Size(426, 30);
            this.typeNameLabel.TabIndex = 7;
            this.typeNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // componentLabel
            // 
            this.componentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.componentLabel.Location = new System.Drawing.Point(316, 13);
            this.componentLabel.Name = "componentLabel";
            this.componentLabel.Size = new System.Drawing.Size(299, 16);
            this.componentLabel.TabIndex = 8;
            this.componentLabel.Text = "properties:";
            this.componentLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.CommandsVisibleIfAvailable = false;
            this.grid.Location = new System.Drawing.Point(332, 27);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(282, 319);
            this.grid.TabIndex = 9;
            // 
            // btnInsertBefore
            // 
            this.btnInsertBefore.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnInsertBefore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnInsertBefore.Location = new System.Drawing.Point(282, 82);
            this.btnInsertBefore.Name = "btnInsertBefore";
            this.btnInsertBefore.Size = new System.Drawing.Size(29, 26);
            this.btnInsertBefore.TabIndex = 2;
            this.btnInsertBefore.TabStop = false;
            this.toolTip1.SetToolTip(this.btnInsertBefore, "Insert Before");
            this.btnInsertBefore.UseVisualStyleBackColor = true;
            this.btnInsertBefore.Click += new System.EventHandler(this.btnInsertBefore_Click);
            // 
            // btnInsertAfter
            // 
            this.btnInsertAfter.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnInsertAfter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnInsertAfter.Location = new System.Drawing.Point(282, 115);
            this.btnInsertAfter.Name = "btnInsertAfter";
            this.btnInsertAfter.Size = new System.Drawing.Size(29, 26);
            this.btnInsertAfter.TabIndex = 3;
            this.btnInsertAfter.TabStop = false;
            this.toolTip1.SetToolTip(this.btnInsertAfter, "Insert After");
            this.btnInsertAfter.UseVisualStyleBackColor = true;
            this.btnInsertAfter.Click += new System.EventHandler(this.btnInsertAfter_Click);
            // 
            // itemsListBox
            // 
            this.itemsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.itemsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.itemsListBox.FormattingEnabled = true;
            this.itemsListBox.ItemHeight = 20;
            this.itemsListBox.Location = new System.Drawing.Point(12, 82);
            this.itemsListBox.Name = "itemsListBox";
            this.itemsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.itemsListBox.Size = new System.Drawing.Size(264, 264);
            this.itemsListBox.TabIndex = 1;
            this.itemsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.itemsListBox_DrawItem);
            this.itemsListBox.SelectedIndexChanged += new System.EventHandler(this.itemsListBox_SelectedIndexChanged);
            this.itemsListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.itemsListBox_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "&Members:";
            // 
            // InputCollectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(626, 394);
            this.Controls.Add(this.componentLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.itemsListBox);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.typeNameLabel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnInsertBefore);
            this.Controls.Add(this.btnInsertAfter);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.itemTypesComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(626, 410);
            this.Name = "InputCollectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "InputCollectionForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
