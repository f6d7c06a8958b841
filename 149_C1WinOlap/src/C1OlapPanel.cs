/*
 * Lets the user build a pivot table by moving fields from a source list, or a cube tree, into
 * filter, column, row and value lists, each bound to one field collection of a single C1OlapEngine
 * created in the constructor. DataSource and DataMember go through SetDataBinding, which resolves
 * the list via this control's BindingContext and gives it to the engine, but waits while
 * ISupportInitialize initialization is open. The engine's Updating, Updated and LoadedFields
 * events are relayed as the panel's own events, and ViewDefinitionChanged is raised only when the
 * definition string differs from the last one seen. Drag-and-drop, the Delete key and a context
 * menu edit the engine's field lists, mostly inside BeginUpdate/EndUpdate pairs, so the engine
 * updates once per edit. During drags a cursor showing the field name is drawn into a bitmap and
 * turned into a native cursor through user32/gdi32 calls, and the previous cursor is destroyed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Design;

using C1.Util.Licensing;
using C1.Olap;
using C1.Win.Olap.Localization;

namespace C1.Win.Olap
{
    /// <summary>
    /// Provides a user interface for interactively transforming regular data tables into
    /// Olap pivot tables.
    /// </summary>
    /// <remarks>
    /// The <see cref="C1OlapPanel"/> implements a graphical user interface that allows
    /// the user to quickly create Olap pivot tables based on a regular data table. The control
    /// displays the available fields in the data source, and allows the user to choose which
    /// fields should be used as columns, rows, values, and filters, and whether subtotals
    /// and aggregates should be calculated and displayed.
    /// </remarks>
    [LicenseProvider]
    [Designer("C1.Win.Olap.Design.C1OlapPanelDesigner, C1.Win.Olap.4.Design, Version=4.0.20211.495")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1OlapPanel), "C1OlapPanel.png")]
    [C1Description("C1OlapPanel", "Provides a user interface for interactively transforming regular data tables into Olap pivot tables.")]
    [DefaultProperty("DataSource")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class C1OlapPanel : C1BasePanel, ISupportInitialize
    {
        /// <summary>
        /// Runs once, before the type is first used, and registers with TypeDescriptor a provider
        /// built from the panel type and the current provider for object, adding it for type
        /// object.
        /// </summary>
        static C1OlapPanel()
        {
            TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(typeof(C1OlapPanel), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        /// <summary>
        /// Displays a window with product information.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            // Hands this panel to the licensing helper, which shows the window.
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        //---------------------------------------------------------------------
        #region ** fields

        C1OlapEngine _olap;
        /// <summary>
        /// Stores the DataSource value exactly as the caller assigned it; the engine receives the
        /// list resolved from it, not this object.
        /// </summary>
        object _dataSource;
        /// <summary>
        /// Set to an empty string in the constructor; SetDataBinding compares it with the new
        /// member to detect a change.
        /// </summary>
        string _dataMember;
        /// <summary>
        /// Nesting depth of BeginInit calls; while it is above zero, SetDataBinding only stores
        /// values and gives the engine no data.
        /// </summary>
        int _initializing;
        /// <summary>
        /// The list box or tree a drag started from, set only while DoDragDrop runs; _dragEnter
        /// uses it to choose between copy and move.
        /// </summary>
        Control _dragSource;
        /// <summary>
        /// Starts null, so the first OnViewDefinitionChanged call with a non-null definition counts
        /// as a change.
        /// </summary>
        string _lastViewDefinition;
        /// <summary>
        /// Last drag cursor made by _dragEnter; its handle is destroyed once a newer one replaces it.
        /// </summary>
        Cursor _dragCursor;
        #endregion

        // construction
        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapPanel"/> class.
        /// </summary>
        public C1OlapPanel()
        {
            // Runs the licensing check for this type and instance before any child control exists.
            ProviderInfo.Validate(typeof(C1OlapPanel), this);
            // Creates the child panels that every following line uses, so it must come before any
            // access to _fields, _rows and the others.
            InitializeComponent();

            // initialize fields
            _dataMember = string.Empty;

            // OLAP engine
            _olap = new C1OlapEngine();
            // These three subscriptions relay engine events to the panel's own events through the
            // handlers in the event handlers region.
            _olap.Updating += new EventHandler(_olap_Updating);
            _olap.Updated += new EventHandler(_olap_Updated);
            _olap.LoadedFields += new EventHandler(_olap_LoadedFields);
            // Each panel shows one of the engine's collections; the drop and key handlers read a
            // list box's DataSource back as a C1OlapFieldList and edit it, which changes the pivot
            // layout.
            _fields.DataSource = _olap.Fields;
            _rows.DataSource = _olap.RowFields;
            _columns.DataSource = _olap.ColumnFields;
            _values.DataSource = _olap.ValueFields;
            _filter.DataSource = _olap.FilterFields;

            // bind mouse/key events
            foreach (C1OlapFieldListPanel fl in new C1OlapFieldListPanel[] { _fields, _filter, _rows, _columns, _values })
            {
                // All five list boxes, including the source list, share the same handlers; each
                // handler tells them apart by comparing the sender with _fields.ListBox and the
                // other lists.
                C1OlapFieldListBox list = fl.ListBox;
                list.DragItem += new MouseEventHandler(_dragItem);
                list.DragEnter += new DragEventHandler(_dragEnter);
                list.DragDrop += new DragEventHandler(_dragDrop);
                list.DragLeave += new EventHandler(_dragLeave);
                list.KeyDown += new KeyEventHandler(_listKeyDown);
            }

            // bind mouse/key events for tree field
            _cubeFields.TreeView.ItemDrag += new ItemDragEventHandler(_itemDrag);
            // The cube tree starts drags with ItemDrag instead of DragItem but shares the same
            // enter, drop, leave and key handlers.
            _cubeFields.TreeView.DragEnter += new DragEventHandler(_dragEnter);
            _cubeFields.TreeView.DragDrop += new DragEventHandler(_dragDrop);
            _cubeFields.TreeView.DragLeave += new EventHandler(_dragLeave);
            _cubeFields.TreeView.KeyDown += new KeyEventHandler(_listKeyDown);

            // avoid not allow cursor while dragging
            GiveFeedback += new GiveFeedbackEventHandler(_giveFeedback);

            // The whole panel is disabled while the engine reports progress and enabled again on
            // Updated, so fields cannot be edited in the middle of an update.
            _olap.UpdateProgressChanged += (sender, e) =>
                {
                    Enabled = false;
                };
            _olap.Updated += (sender, e) =>
                {
                    Enabled = true;
                };
        }

        //---------------------------------------------------------------------
        #region ** ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            // Each BeginInit must be paired with an EndInit; engine updates are suspended for the
            // same span.
            _initializing++;
            OlapEngine.BeginUpdate();
        }
        void ISupportInitialize.EndInit()
        {
            // Binding is applied only when the outermost EndInit runs, using the values stored
            // during init; EndUpdate comes after it so the engine recomputes once with the new
            // source.
            _initializing--;
            if (_initializing <= 0)
            {
                SetDataBinding(this.DataSource, this.DataMember);
            }
            OlapEngine.EndUpdate();
        }
        #endregion

        //---------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the object that contains the data to be analyzed.
        /// </summary>
        [C1Description("C1OlapPanel.DataSource", "Gets or sets the object that contains the data to be analyzed.")]
        [DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
        [AttributeProvider(typeof(IListSource)), TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        public object DataSource
        {
            get { return _dataSource; }
            // Setting the source to null also clears DataMember, since a member name only has
            // meaning for a source; a non-null source keeps the current member.
            set { SetDataBinding(value, (value == null) ? string.Empty : _dataMember); }
        }

        /// <summary>
        /// Gets or sets the specific list in a DataSource object to be analyzed.
        /// </summary>
        [C1Description("C1OlapPanel.DataMember", "Gets or sets the specific list in a DataSource object to be analyzed.")]
        [DefaultValue(""), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return _dataMember; }
            // Goes through SetDataBinding so the engine is rebound with the current source and the
            // new member.
            set { SetDataBinding(_dataSource, value); }
        }

        /// <summary>
        /// Stores the source and member, then resolves the list through this control's
        /// BindingContext and gives it to the engine; while initializing or when the source is null
        /// the engine gets null instead. DataSourceChanged is raised only when either value differs
        /// from the one stored before.
        /// </summary>
        void SetDataBinding(object dataSource, string dataMember)
        {
            // check we're actually changing something
            bool changed = _dataSource != dataSource || _dataMember != dataMember;
            _dataSource = dataSource;
            _dataMember = dataMember;

            // delay binding until component inits
            if (dataSource != null && _initializing <= 0)
            {
                // BindingMemberInfo parses a dotted member path; BindingMember is the whole path,
                // for example "Customers.Orders" for a related list, or "" for the source's own
                // list.
                BindingMemberInfo bmi = new BindingMemberInfo(dataMember);
                CurrencyManager cm = BindingContext[dataSource, bmi.BindingMember] as CurrencyManager;
                _olap.DataSource = cm.List;
            }
            else
            {
                // Also reached during initialization with a non-null source, so the engine holds
                // no data until EndInit binds again.
                _olap.DataSource = null;
            }

            // notify clients
            if (changed)
            {
                // Raised even during initialization, because only the stored values are compared,
                // not what the engine was given.
                OnDataSourceChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the view definition (see the <see cref="C1OlapEngine.ViewDefinition"/> property).
        /// </summary>
        /// <remarks>
        /// This property packs a set of bits in the pivot table definition as a user-readable
        /// string, so we could persist them, store them in settings, or show them to the user.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ViewDefinition
        {
            // A pass-through to the engine; the panel keeps no copy except _lastViewDefinition,
            // which is used for change detection.
            get { return _olap.ViewDefinition; }
            set { _olap.ViewDefinition = value; }
        } 
        /// <summary>
        /// Gets or sets the type of total rows to include in the output table.
        /// </summary>
        [C1Description("C1OlapPanel.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsRows
        {
            // Like the other option properties here, the value lives only in the engine; the panel
            // neither stores nor validates it.
            get { return _olap.ShowTotalsRows; }
            set { _olap.ShowTotalsRows = value; }
        }
        /// <summary>
        /// Gets or sets the type of total columns to include in the output table.
        /// </summary>
        [C1Description("C1OlapPanel.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
        [DefaultValue(ShowTotals.GrandTotals)]
        public ShowTotals ShowTotalsColumns
        {
            get { return _olap.ShowTotalsColumns; }
            set { _olap.ShowTotalsColumns = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to include a totals row on the output table.
        /// </summary>
        [Obsolete("Please use ShowTotalsRows instead")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowTotalsRow
        {
            // Forwards to the engine's boolean form; the Obsolete attribute points callers to
            // ShowTotalsRows, which holds the richer setting.
            get { return _olap.ShowTotalsRow; }
            set { _olap.ShowTotalsRow = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to include a totals column on the the output table.
        /// </summary>
        [Obsolete("Please use ShowTotalsColumns instead")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowTotalsColumn
        {
            get { return _olap.ShowTotalsColumn; }
            set { _olap.ShowTotalsColumn = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to display zero values or leave cells blank.
        /// </summary>
        /// <remarks>
        /// In most cases, pivot tables are sparse, and this property makes it easier for users
        /// to focus on the non-zero values.
        /// </remarks>
        [C1Description("C1OlapPanel.ShowZeros", "Whether to display zero values or leave the cells empty.")]
        [DefaultValue(true)]
        public bool ShowZeros
        {
            get { return _olap.ShowZeros; }
            set { _olap.ShowZeros = value; }
        }

        /// <summary>
        /// Gets a <see cref="DataTable"/> containing the Olap pivot table.
        /// </summary>
        [Browsable(false)]
        public DataTable OlapTable
        {
            // Read from the engine on each call, so it reflects the latest completed update.
            get { return _olap.OlapTable; }
        }

        /// <summary>
        /// Gets a <see cref="IBindingList"/> containing a data view for the Olap pivot table.
        /// </summary>
        [Browsable(false)]
        public System.ComponentModel.IBindingList OlapDefaultView
        {
            get { return _olap.OlapDefaultView; }
        }

        /// <summary>
        /// Gets the underlying <see cref="C1OlapEngine"/>.
        /// </summary>
        [Browsable(false)]
        public C1OlapEngine OlapEngine
        {
            get { return _olap; }
        }
        #endregion

        //---------------------------------------------------------------------
        #region ** events
        /// <summary>
        /// Occurs before the output table is updated
        /// </summary>
        [C1Description("C1OlapPanel.Updating", "Occurs before the output table is updated")]
        public event EventHandler Updating;
        /// <summary>
        /// Repaints and checks for a view definition change before anything else, so
        /// ViewDefinitionChanged can fire even when the update is cancelled; Updating itself is
        /// skipped when e is AsyncCompletedEventArgs with Cancelled set.
        /// </summary>
        protected virtual void OnUpdating(EventArgs e)
        {
            this.Invalidate();
            OnViewDefinitionChanged(e);
            if ((e as AsyncCompletedEventArgs) != null && (e as AsyncCompletedEventArgs).Cancelled)
            {
                return;
            }
            if (Updating != null)
            {
                Updating(this, e);
            }
        }

        /// <summary>
        /// Occurs after the output table has been updated
        /// </summary>
        [C1Description("C1OlapPanel.Updated", "Occurs after the output table has been updated")]
        public event EventHandler Updated;
        protected virtual void OnUpdated(EventArgs e)
        {
            // A cancelled asynchronous update produces no Updated event for clients.
            if ((e as AsyncCompletedEventArgs) != null && (e as AsyncCompletedEventArgs).Cancelled)
            {
                return;
            }
            if (Updated != null)
            {
                Updated(this, e);
            }
        }

        /// <summary>
        /// Occurs after the fields have been loaded.
        /// </summary>
        [C1Description("C1OlapPanel.OnLoadedFields", "Occurs after the fields have been loaded")]
        public event EventHandler LoadedFields;
        protected virtual void OnLoadedFields(EventArgs e)
        {
            if (LoadedFields != null)
            {
                LoadedFields(this, e);
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="ViewDefinition"/> changes.
        /// </summary>
        [C1Description("C1OlapPanel.ViewDefinitionChanged", "Occurs when the value of the ViewDefinition property changes.")]
        public event EventHandler ViewDefinitionChanged;
        /// <summary>
        /// The cache is updated before the event is raised, so a handler that triggers another call
        /// with an unchanged definition does not raise the event again.
        /// </summary>
        protected virtual void OnViewDefinitionChanged(EventArgs e)
        {
            string viewDefinition = ViewDefinition;
            if (viewDefinition != _lastViewDefinition)
            {
                _lastViewDefinition = viewDefinition;
                if (ViewDefinitionChanged != null)
                {
                    ViewDefinitionChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Fires when the data source changes.
        /// </summary>
        public event EventHandler DataSourceChanged;
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, e);
            }
        }
        #endregion
        
        //---------------------------------------------------------------------
        #region ** event handlers

        private void _split_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Hands keyboard focus to the source field list when the splitter holds it after a
            // move.
            if (_split.Focused)
            {
                _fields.Focus();
            }
        }

        // remove field when user presses the DEL key
        void _listKeyDown(object sender, KeyEventArgs e)
        {
            // Only Delete is handled; other keys pass through untouched.
            if (e.KeyCode == Keys.Delete)
            {
                // A cube tree sender fails this cast, so fld stays null and nothing is removed
                // from it.
                C1OlapFieldListBox list = sender as C1OlapFieldListBox;
                C1OlapField fld = list != null ? list.SelectedItem as C1OlapField : null;
                if (fld != null)
                {
                    (list.DataSource as C1OlapFieldList).Remove(fld);
                }
            }
        }

        // drag a field from the list
        void _dragItem(object sender, MouseEventArgs e)
        {
            // get dragged field
            C1OlapFieldListBox list = sender as C1OlapFieldListBox;
            // The dragged item is the current selection of the list the drag began in.
            C1OlapField field = list.SelectedItem as C1OlapField;

            // start drag operation
            _dragSource = list;
            // DoDragDrop blocks until the drop finishes or is cancelled, so _dragSource is valid
            // for every DragEnter and DragDrop of this drag and is cleared afterward.
            DragDropEffects ddfx = DoDragDrop(field, DragDropEffects.All);
            _dragSource = null;

            // update
            if (ddfx != DragDropEffects.None && list == _fields.ListBox)
            {
                // Only the source list is repainted, and only when the drop was not refused.
                list.Invalidate();
            }
        }

        void _itemDrag(object sender, ItemDragEventArgs e)
        {
            // Nodes with children are group nodes, not fields, and cannot be dragged.
            if((e.Item as TreeNode).Nodes.Count > 0)
            {
                return;
            }

            // get dragged field
            C1OlapFieldTreeView trvLst = sender as C1OlapFieldTreeView;
            // A leaf node carries its field in Tag.
            C1OlapField field = (e.Item as TreeNode).Tag as C1OlapField;

            // start drag operation
            _dragSource = trvLst;
            DragDropEffects ddfx = DoDragDrop(field, DragDropEffects.All);
            _dragSource = null;

            // update
            if (ddfx != DragDropEffects.None && trvLst == _cubeFields.TreeView)
            {
                trvLst.Invalidate();
            }

        }
        // show hand cursor when dragging inside
        void _dragEnter(object sender, DragEventArgs e)
        {
            // get dragged and target fields
            C1OlapFieldListBox lst = sender as C1OlapFieldListBox;
            // Data passed to DoDragDrop is stored under its runtime type name, so a C1CubeField is
            // not found under the C1OlapField format and needs the second lookup, done only when a
            // cube is connected.
            C1OlapField field = e.Data.GetData(typeof(C1OlapField)) as C1OlapField;
            if (field == null && _olap.isCubeConnected)
            {
                field = e.Data.GetData(typeof(C1CubeField)) as C1CubeField;
            }

            // The default is to refuse; the effect is raised only for a field over a list box.
            // Over the cube tree lst is null, so the effect stays None.
            e.Effect = DragDropEffects.None;
            if (field != null)
            {
                // valid drag operation?
                if (lst != null)
                {
                    // A drag from the source list or cube tree copies, and only when the target
                    // does not already hold the field, so a field appears at most once per list; a
                    // drag from any design list, including the same list, moves.
                    if (_dragSource == _fields.ListBox || _dragSource == _cubeFields.TreeView)
                    {
                        // copy fields from main list
                        if (!lst.Items.Contains(field))
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else
                    {
                        // move fields between lists
                        e.Effect = DragDropEffects.Move;
                    }

                    // check that we're following the contents rules for cube fields
                    if (_olap.isCubeConnected && !IsFieldValid(field, lst))
                    {
                        // Only the cursor signals an invalid cube placement here; _dragDrop checks
                        // the same rule again and ignores the drop.
                        Cursor.Current = Cursors.No;
                        return;
                    }
                }

                // use "hand" cursor
                Cursor prev = _dragCursor;
                // A new cursor is built on every enter; the previous one is destroyed only after
                // the new one is current, and Cursors.No is a shared system cursor that is never
                // destroyed.
                _dragCursor = CreateCursor(lst, field, e.Effect);
                Cursor.Current = _dragCursor;
                if (prev != null && prev != Cursors.No)
                {
                    DestroyCursor(prev.Handle);
                }
            }
        }

        // move field into another list
        void _dragDrop(object sender, DragEventArgs e)
        {
            // get dropped field (nothing to do if null)
            C1OlapField field = e.Data.GetData(typeof(C1OlapField)) as C1OlapField;
            // Same two-step lookup as in _dragEnter; the cube placement rule is then checked again
            // before any list is changed.
            if (field == null && _olap.isCubeConnected)
            {
                field = e.Data.GetData(typeof(C1CubeField)) as C1CubeField;
            }

            // check that we're following the contents rules for cube fields
            if (_olap.isCubeConnected && !IsFieldValid(field, sender as C1OlapFieldListBox))
                return;
            if (field != null)
            {
                // update
                C1OlapFieldListBox list = sender as C1OlapFieldListBox;
                // Insertion position the target list box reports for the pointer.
                int index = list.GetDropIndex();

                // set updating
                _olap.BeginUpdate();

                // move if original list is not the main list
                C1OlapFieldList currentList = list.DataSource as C1OlapFieldList;
                // Changes made between BeginUpdate and EndUpdate reach the engine as one update. A
                // drop on the source list does not insert anything; it only clears the field's
                // IsActive.
                if (list == _fields.ListBox)
                {
                    field.IsActive = false;
                }
                else
                {
                    int oldIndex = currentList.IndexOf(field);
                    if (oldIndex > -1)
                    {
                        // move field to new position
                        if (oldIndex != index)
                        {
                            // Removing the old entry first shifts later items down by one, so the
                            // target index drops by one. Example: [A,B,C] with A (index 0) dropped
                            // at index 2, before C: index becomes 1, removal gives [B,C], insert
                            // at 1 gives [B,A,C].
                            if (oldIndex < index)
                            {
                                index--;
                            }
                            currentList.RemoveAt(oldIndex);
                            currentList.Insert(index, field);
                        }
                    }
                    else
                    {
                        // add field
                        currentList.Insert(index, field);
                    }
                }

                // select dragged field
                if (list.Items.Contains(field))
                {
                    // The dropped field is selected so that Delete and the context menu act on it
                    // next.
                    list.SelectedItem = field;
                }

                // perform update
                _olap.EndUpdate();
            }
        }

        // show context menu for fields
        void _contextMenu_Opening(object sender, CancelEventArgs e)
        {
            // find control, and figure out which field it wants us to work with
            Control control = _contextMenu.SourceControl;
            // The menu opens only for an item under the mouse in a list box or a leaf node in the
            // cube tree; every other path cancels it at the end.
            if (control != null)
            {
                bool canMove = false;
                C1OlapFieldList parentList = null;
                int index = -1;
                if (control is C1OlapFieldListBox)
                {
                    C1OlapFieldListBox listbox = control as C1OlapFieldListBox;
                    // The item under the mouse becomes the selection, because
                    // _contextMenu_ItemClicked acts on the selection.
                    index = listbox.GetMouseIndex();
                    if (index > -1)
                    {
                        listbox.SelectedIndex = index;
                        C1OlapField field = listbox.SelectedItem as C1OlapField;
                        parentList = field.ParentList;
                        // Reorder items show only in design lists with at least two fields, each
                        // only when the field is not already at that end. Example: 3 fields,
                        // right-click on index 0: Move Up and Move To Beginning are hidden, Move
                        // Down and Move To End shown.
                        canMove = (listbox != _fields.ListBox) && parentList.Count > 1;
                        _cmdMoveUp.Visible = (canMove && index > 0);
                        _cmdMoveDown.Visible = (canMove && index < parentList.Count - 1);
                        _cmdMoveToBeginning.Visible = (canMove && index > 0);
                        _cmdMoveToEnd.Visible = (canMove && index < parentList.Count - 1);
                        _cmdTopSeparator.Visible = canMove;
                        // Each Move To item is hidden for the list the field is already in;
                        // Enabled comes from the cube placement rules.
                        _cmdMoveToRow.Visible = (parentList == null || parentList != _olap.RowFields);
                        _cmtMoveToColumn.Visible = (parentList == null || parentList != _olap.ColumnFields);
                        _cmdMoveToValue.Visible = (parentList == null || parentList != _olap.ValueFields);
                        _cmdMoveToFilter.Visible = (parentList == null || parentList != _olap.FilterFields);
                        _cmdRemoveField.Visible = (parentList != null);
                        _cmdMoveToRow.Enabled = IsFieldValid(field, _rows);
                        _cmtMoveToColumn.Enabled = IsFieldValid(field, _columns);
                        _cmdMoveToValue.Enabled = IsFieldValid(field, _values);
                        _cmdMoveToFilter.Enabled = IsFieldValid(field, _filter);
                        return;
                    }
                }
                else if (control is C1OlapFieldTreeView)
                {
                    C1OlapFieldTreeView trvLst = control as C1OlapFieldTreeView;
                    // Only leaf nodes are fields; a selected group node falls through to the
                    // cancel at the end.
                    if (trvLst.SelectedNode.Nodes.Count == 0)
                    {
                        C1OlapField field = trvLst.SelectedNode.Tag as C1OlapField;
                        // The node's position among its sibling nodes.
                        index = trvLst.SelectedNode.Index;
                        parentList = field.ParentList;
                        canMove = (trvLst != _cubeFields.TreeView && parentList.Count > 1);
                        _cmdMoveUp.Visible = (canMove && index > 0);
                        _cmdMoveDown.Visible = (canMove && index < parentList.Count - 1);
                        _cmdMoveToBeginning.Visible = (canMove && index > 0);
                        _cmdMoveToEnd.Visible = (canMove && index < parentList.Count - 1);
                        _cmdTopSeparator.Visible = canMove;
                        _cmdMoveToRow.Visible = (parentList == null || parentList != _olap.RowFields);
                        _cmtMoveToColumn.Visible = (parentList == null || parentList != _olap.ColumnFields);
                        _cmdMoveToValue.Visible = (parentList == null || parentList != _olap.ValueFields);
                        _cmdMoveToFilter.Visible = (parentList == null || parentList != _olap.FilterFields);
                        _cmdRemoveField.Visible = (parentList != null);
                        _cmdMoveToRow.Enabled = IsFieldValid(field, _rows);
                        _cmtMoveToColumn.Enabled = IsFieldValid(field, _columns);
                        _cmdMoveToValue.Enabled = IsFieldValid(field, _values);
                        _cmdMoveToFilter.Enabled = IsFieldValid(field, _filter);
                        return;
                    }
                }
            }
            // No source control, no item under the mouse or a group node: the menu stays closed.
            e.Cancel = true;
        }

        // execute context menu commands
        void _contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Acts on the selection, which _contextMenu_Opening set to the item that was
            // right-clicked.
            Control control = _contextMenu.SourceControl;
            if (control != null)
            {
                C1OlapField field = null;
                // The command, including the settings dialog, runs inside one
                // BeginUpdate/EndUpdate pair, so the engine updates once after it finishes.
                _olap.BeginUpdate();
                if(control is C1OlapFieldListBox){
                    field = (control as C1OlapFieldListBox).SelectedItem as C1OlapField;
                }
                else{
                    field = (control as C1OlapFieldTreeView).SelectedNode.Tag as C1OlapField;
                }
                
                // Reorder commands work on the field's own list; Move To commands add it to
                // another engine list.
                C1OlapFieldList list = field.ParentList;
                if (e.ClickedItem == _cmdMoveUp)
                {
                    // The index is read before removal, so inserting at index - 1 places the field
                    // one slot higher. Example: [A,B,C], move up B (index 1): removal gives [A,C],
                    // insert at 0 gives [B,A,C].
                    int index = list.IndexOf(field);
                    list.Remove(field);
                    list.Insert(index - 1, field);
                }
                if (e.ClickedItem == _cmdMoveDown)
                {
                    // Example: [A,B,C], move down B (index 1): removal gives [A,C], insert at 2
                    // gives [A,C,B].
                    int index = list.IndexOf(field);
                    list.Remove(field);
                    list.Insert(index + 1, field);
                }
                if (e.ClickedItem == _cmdMoveToBeginning)
                {
                    int index = list.IndexOf(field);
                    list.Remove(field);
                    list.Insert(0, field);
                }
                if (e.ClickedItem == _cmdMoveToEnd)
                {
                    list.IndexOf(field);
                    list.Remove(field);
                    // After removal Count is one past the last index, so the field is appended.
                    list.Insert(list.Count, field);
                }
                // The Move To, remove and settings commands form one else-if chain; each calls Add
                // or Remove on the engine's lists.
                if (e.ClickedItem == _cmdMoveToRow)
                {
                    _olap.RowFields.Add(field);
                }
                else if (e.ClickedItem == _cmtMoveToColumn)
                {
                    _olap.ColumnFields.Add(field);
                }
                else if (e.ClickedItem == _cmdMoveToValue)
                {
                    _olap.ValueFields.Add(field);
                }
                else if (e.ClickedItem == _cmdMoveToFilter)
                {
                    _olap.FilterFields.Add(field);
                }
                else if (e.ClickedItem == _cmdRemoveField)
                {
                    field.ParentList.Remove(field);
                }
                else if (e.ClickedItem == _cmdFieldSettings )
                {
                    // The modal dialog edits the field while the engine is still inside
                    // BeginUpdate, so its changes take effect at EndUpdate below.
                    C1OlapFieldDialog frm = new C1OlapFieldDialog(field);
                    frm.Font = Font;
                    frm.ShowDialog();
                }
                _olap.EndUpdate();
                // The source control is repainted, and a list box reselects the field if it still
                // holds it.
                control.Invalidate();

                if (control is C1OlapFieldListBox && (control as C1OlapFieldListBox).Items.Contains(field))
                {
                    (control as C1OlapFieldListBox).SelectedItem = field;
                }
            }
        }

        // if designing and pivot cube is not empty, determine if the dragged/target field is valid in the new position
        // validate / rules with the cubefield list properties
        private bool IsFieldValid(C1OlapField field, Control listbox)
        {
            // cube on the fly
            if (listbox is C1OlapFieldListBox && _olap.isCubeConnected)
            {
                // A design list box is redirected to its parent panel, so the Name checks below
                // see the designer names such as "_rows"; any other control, such as the source
                // list, falls through unchanged.
                if (listbox == _rows.ListBox)
                    return IsFieldValid(field, _rows);
                if (listbox == _columns.ListBox)
                    return IsFieldValid(field, _columns);
                if (listbox == _values.ListBox)
                    return IsFieldValid(field, _values);
                if (listbox == _filter.ListBox)
                    return IsFieldValid(field, _filter);
            }

            // database cube (field is cubeField but oledb connection one)
            if (field is C1CubeField)
            {
                //              only to rows OR columns OR filter OR values
                // Hierarchies           X
                // Measures   X                 X                        X
                // Levels        X        X     X
                // Precalc       X        X     X                        X
                // KPI                    X
                if ((listbox.Name == "_filter" || listbox.Name == "_rows" || listbox.Name == "_columns") &&
                        ((field as C1CubeField).DimensionType == DimensionType.Measure || (field as C1CubeField).DimensionType == DimensionType.Kpi))
                {
                    // A Measure or KPI cannot go to the filter, row or column list.
                    return false;
                }
                // A Dimension or Hierarchy cannot go to the value list.
                if (listbox.Name == "_values" && ((field as C1CubeField).DimensionType == DimensionType.Dimension || (field as C1CubeField).DimensionType == DimensionType.Hierarchy))
                        return false;                                                               
            }
            
            // Non-cube fields are valid anywhere, as is any cube field type not excluded above.
            return true;
        }

        /// <summary>
        /// Repaints every list, and the cube tree when a cube is connected, then relays the
        /// engine's Updating through OnUpdating.
        /// </summary>
        void _olap_Updating(object sender, EventArgs e)
        {
            foreach (C1OlapFieldListPanel fl in new C1OlapFieldListPanel[] { _fields, _filter, _rows, _columns, _values })
            {
                fl.ListBox.Invalidate();
            }
            if (_olap.isCubeConnected)
            {
                _cubeFields.TreeView.Invalidate();
            }
            OnUpdating(e);
        }
        /// <summary>
        /// A direct relay; the filter for cancelled updates is in OnUpdated.
        /// </summary>
        void _olap_Updated(object sender, EventArgs e)
        {
            OnUpdated(e);
        }
        void _olap_LoadedFields(object sender, EventArgs e)
        {
            OnLoadedFields(e);
        }
        #endregion

        //---------------------------------------------------------------------
        #region ** cube support
        /// <summary>
        /// Connects the underlying engine to a cube and updates the <see cref="C1OlapPanel"/> control
        /// to display the cube fields and enable drag-and-drop between the field list and the current design list.
        /// </summary>
        /// <param name="cubeName">Specifies the cube name and defines its units of analysis, its dimensions, and its measures.</param>
        /// <param name="connectionString">Connection to the actual map that is stored as an OLE DB connection string and credentials string.</param>
        public void ConnectCube(string cubeName, string connectionString)
        {
            // show new panel and bind
            _fields.Visible = false;
            // The flat source list is hidden and unbound before the engine connects, then the cube
            // tree is bound to the engine's Fields, which now come from the cube.
            _fields.DataSource = null;
            OlapEngine.ConnectCube(cubeName, connectionString);
            // Reset to null and then assigned again, so the assignment runs even if the engine
            // returns the same collection object.
            _cubeFields.DataSource = null;
            _cubeFields.DataSource = _olap.Fields;
            _cubeFields.Visible = true;
            // Raised every time, although DataSource and DataMember are unchanged.
            OnDataSourceChanged(EventArgs.Empty);
        }
        #endregion

        //---------------------------------------------------------------------
        #region ** hand cursors

        // set dragging cursor to "no" when mouse leaves the control
        void _dragLeave(object sender, EventArgs e)
        {
            // Shows the No cursor after the pointer leaves a list; _dragEnter builds a new cursor
            // when it enters another.
            Cursor.Current = Cursors.No;
        }

        // avoid "no" cursor while dragging
        void _giveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // GiveFeedback fires on the drag source, which is this panel because it calls
            // DoDragDrop; turning off default cursors keeps the one set in _dragEnter or
            // _dragLeave.
            e.UseDefaultCursors = false;
        }

        // create cursors that display an "action" icon and the
        // field's name while dragging
        Cursor CreateCursor(C1OlapFieldListBox listBox, C1OlapField f, DragDropEffects effect)
        {
            // create handy cursors dynamically
            if (effect == DragDropEffects.None)
            {
                // None returns the shared system cursor, which _dragEnter never destroys.
                return Cursors.No;
            }

            // get image, add action icon if necessary
            Size sz = Size.Empty;
            using (Graphics g = this.CreateGraphics())
            {
                // The text size is rounded up to whole pixels, because it sets the bitmap size.
                sz = Size.Ceiling(g.MeasureString(f.Name, Font));
            }
            Cursor cur = Cursors.Arrow;
            Size szCursor = cur.Size;
            // lst is null only over the cube tree, where the effect is None and the method has
            // already returned; the icon comes from the list box's parent panel.
            Image img = (listBox.Parent as C1OlapFieldListPanel).Image;

            if (img == null)
            {
                // The source list panel has Image set to null, so it gets the fallback resource
                // image.
                img = Properties.Resources.delete;
            }
            // Text, icon and arrow sizes are summed in each direction so all three fit; the unused
            // area stays transparent. Example: text 60x15, icon 16x16, arrow 32x32 give a 108x63
            // bitmap.
            int cx = sz.Width + img.Size.Width + szCursor.Width;
            int cy = sz.Height + img.Size.Height + szCursor.Height;
            using (Bitmap bmp = new Bitmap(cx, cy))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.DrawString(f.Name, Font, Brushes.Black, 0, 0);
                    // The arrow is drawn so its hotspot lands at the bottom center of the text,
                    // the icon goes right of and below that point, and the same point becomes the
                    // new cursor's hotspot.
                    Point ptCursor = new Point(sz.Width / 2, sz.Height);
                    Rectangle rc = new Rectangle(ptCursor.X - cur.HotSpot.X, ptCursor.Y - cur.HotSpot.Y, szCursor.Width, szCursor.Height);
                    cur.Draw(g, rc);
                    if (img != null)
                    {
                        g.DrawImage(img, ptCursor.X + szCursor.Width / 2, ptCursor.Y + 5);
                    }
                    // GetHicon copies the pixels into a native icon, so the bitmap can be disposed
                    // as soon as this returns.
                    return CreateCursor(bmp, ptCursor);
                }
            }
        }

        // create cursor from bitmap
        [StructLayout(LayoutKind.Sequential)]
        private struct IconInfo
        {
            /// <summary>
            /// Fields follow the Win32 ICONINFO order, and sequential layout lets the struct be
            /// passed by ref to GetIconInfo and CreateIconIndirect.
            /// </summary>
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }
        [DllImport("user32.dll")]
        static extern IntPtr CreateIconIndirect(ref IconInfo icon);
        [DllImport("user32.dll")]
        static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);
        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);
        [DllImport("user32.dll")]
        static extern bool DestroyCursor(IntPtr hCursor);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// GetHicon makes a temporary icon, GetIconInfo copies out its mask and color bitmaps, and
        /// the icon is then destroyed. The hotspot is set, fIcon false marks a cursor, and
        /// CreateIconIndirect builds it from copies of the bitmaps. GetIconInfo's bitmap handles
        /// belong to the caller, so both are deleted, and the returned Cursor wraps the handle that
        /// _dragEnter later destroys.
        /// </summary>
        static Cursor CreateCursor(Bitmap bmp, Point hotSpot)
        {
            IconInfo tmp = new IconInfo();
            IntPtr hIcon = bmp.GetHicon();
            GetIconInfo(hIcon, ref tmp);
            DestroyIcon(hIcon);
            tmp.xHotspot = hotSpot.X;
            tmp.yHotspot = hotSpot.Y;
            tmp.fIcon = false;
            IntPtr hCursor = CreateIconIndirect(ref tmp);
            DeleteObject(tmp.hbmMask);
            DeleteObject(tmp.hbmColor);
            return new Cursor(hCursor);
        }
        #endregion
        //---------------------------------------------------------------------

        private void _chkDeferUpdates_CheckedChanged(object sender, EventArgs e)
        {
            // While checked, the box holds one engine BeginUpdate open; unchecking calls EndUpdate
            // so changes made meanwhile are applied together.
            if (_chkDeferUpdates.Checked)
            {
                _olap.BeginUpdate();
            }
            else
            {
                _olap.EndUpdate();
            }
        }

        //---------------------------------------------------------------------
        #region ** designer

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Child controls created by InitializeComponent; the handlers above compare senders with
        /// these instances.
        /// </summary>
        private System.Windows.Forms.SplitContainer _split;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label _lblDragFields;
        private C1OlapFieldListPanel _filter;
        private C1OlapFieldListPanel _columns;
        private C1OlapFieldListPanel _rows;
        private C1OlapFieldListPanel _values;
        private C1OlapFieldListPanel _fields;
        private C1OlapFieldTreePanel _cubeFields;
        private System.Windows.Forms.ContextMenuStrip _contextMenu;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveToFilter;
        private System.Windows.Forms.ToolStripMenuItem _cmtMoveToColumn;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveToRow;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveToValue;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem _cmdRemoveField;
        private System.Windows.Forms.ToolStripMenuItem _cmdFieldSettings;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveUp;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveDown;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveToBeginning;
        private System.Windows.Forms.ToolStripMenuItem _cmdMoveToEnd;
        private System.Windows.Forms.ToolStripSeparator _cmdTopSeparator;
        private System.Windows.Forms.CheckBox _chkDeferUpdates;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container owns the context menu, which was created with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Panel1 of _split holds the source list and the hidden cube tree. Panel2 holds a table
        /// with filter and columns on top, rows and values below, and the defer checkbox spanning
        /// the last row. Texts, sizes and images come from resources, _cubeFields reusing the
        /// "_fields" key, and all five lists share _contextMenu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPanel));
            this._split = new System.Windows.Forms.SplitContainer();
            this._fields = new C1OlapFieldListPanel();
            this._cubeFields = new C1OlapFieldTreePanel();
            this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._cmdMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdMoveToBeginning = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdMoveToEnd = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdTopSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._cmdMoveToFilter = new System.Windows.Forms.ToolStripMenuItem();
            this._cmtMoveToColumn = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdMoveToRow = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdMoveToValue = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this._cmdRemoveField = new System.Windows.Forms.ToolStripMenuItem();
            this._cmdFieldSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._chkDeferUpdates = new System.Windows.Forms.CheckBox();
            this._filter = new C1OlapFieldListPanel();
            this._columns = new C1OlapFieldListPanel();
            this._rows = new C1OlapFieldListPanel();
            this._values = new C1OlapFieldListPanel();
            this._lblDragFields = new System.Windows.Forms.Label();
            this._split.Panel1.SuspendLayout();
            this._split.Panel2.SuspendLayout();
            this._split.SuspendLayout();
            this._contextMenu.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _split
            // 
            resources.ApplyResources(this._split, "_split");
            this._split.Name = "_split";
            // 
            // _split.Panel1
            // 
            this._split.Panel1.Controls.Add(this._fields);
            this._split.Panel1.Controls.Add(this._cubeFields);
            // 
            // _split.Panel2
            // 
            this._split.Panel2.Controls.Add(this.tableLayoutPanel1);
            this._split.Panel2.Controls.Add(this._lblDragFields);
            this._split.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._split_SplitterMoved);
            // 
            // _fields
            // 
            this._fields.AllowDrag = true;
            this._fields.AllowDrop = true;
            this._fields.ContextMenuStrip = this._contextMenu;
            this._fields.DataSource = null;
            resources.ApplyResources(this._fields, "_fields");
            this._fields.Image = null;
            this._fields.Name = "_fields";
            this._fields.ShowCheckBoxes = true;
            // 
            // _cubeFields
            // 
            this._cubeFields.AllowDrop = true;
            this._cubeFields.ContextMenuStrip = this._contextMenu;
            resources.ApplyResources(this._cubeFields, "_fields");
            this._cubeFields.Image = null;
            this._cubeFields.Name = "_cubeFields";
            this._cubeFields.Visible = false;
            // 
            // _contextMenu
            // 
            this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cmdMoveUp,
            this._cmdMoveDown,
            this._cmdMoveToBeginning,
            this._cmdMoveToEnd,
            this._cmdTopSeparator,
            this._cmdMoveToFilter,
            this._cmtMoveToColumn,
            this._cmdMoveToRow,
            this._cmdMoveToValue,
            this.toolStripMenuItem1,
            this._cmdRemoveField,
            this._cmdFieldSettings});
            this._contextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this._contextMenu, "_contextMenu");
            this._contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this._contextMenu_Opening);
            this._contextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._contextMenu_ItemClicked);
            // 
            // _cmdMoveUp
            // 
            this._cmdMoveUp.Name = "_cmdMoveUp";
            resources.ApplyResources(this._cmdMoveUp, "_cmdMoveUp");
            // 
            // _cmdMoveDown
            // 
            this._cmdMoveDown.Name = "_cmdMoveDown";
            resources.ApplyResources(this._cmdMoveDown, "_cmdMoveDown");
            // 
            // _cmdMoveToBeginning
            // 
            this._cmdMoveToBeginning.Name = "_cmdMoveToBeginning";
            resources.ApplyResources(this._cmdMoveToBeginning, "_cmdMoveToBeginning");
            // 
            // _cmdMoveToEnd
            // 
            this._cmdMoveToEnd.Name = "_cmdMoveToEnd";
            resources.ApplyResources(this._cmdMoveToEnd, "_cmdMoveToEnd");
            // 
            // _cmdTopSeparator
            // 
            this._cmdTopSeparator.Name = "_cmdTopSeparator";
            resources.ApplyResources(this._cmdTopSeparator, "_cmdTopSeparator");
            // 
            // _cmdMoveToFilter
            // 
            resources.ApplyResources(this._cmdMoveToFilter, "_cmdMoveToFilter");
            this._cmdMoveToFilter.Name = "_cmdMoveToFilter";
            // 
            // _cmtMoveToColumn
            // 
            resources.ApplyResources(this._cmtMoveToColumn, "_cmtMoveToColumn");
            this._cmtMoveToColumn.Name = "_cmtMoveToColumn";
            // 
            // _cmdMoveToRow
            // 
            resources.ApplyResources(this._cmdMoveToRow, "_cmdMoveToRow");
            this._cmdMoveToRow.Name = "_cmdMoveToRow";
            // 
            // _cmdMoveToValue
            // 
            resources.ApplyResources(this._cmdMoveToValue, "_cmdMoveToValue");
            this._cmdMoveToValue.Name = "_cmdMoveToValue";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // _cmdRemoveField
            // 
            resources.ApplyResources(this._cmdRemoveField, "_cmdRemoveField");
            this._cmdRemoveField.Name = "_cmdRemoveField";
            // 
            // _cmdFieldSettings
            // 
            resources.ApplyResources(this._cmdFieldSettings, "_cmdFieldSettings");
            this._cmdFieldSettings.Name = "_cmdFieldSettings";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._chkDeferUpdates, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._filter, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._columns, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._rows, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._values, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _chkDeferUpdates
            // 
            resources.ApplyResources(this._chkDeferUpdates, "_chkDeferUpdates");
            this.tableLayoutPanel1.SetColumnSpan(this._chkDeferUpdates, 2);
            this._chkDeferUpdates.Name = "_chkDeferUpdates";
            this._chkDeferUpdates.UseVisualStyleBackColor = true;
            this._chkDeferUpdates.CheckedChanged += new System.EventHandler(this._chkDeferUpdates_CheckedChanged);
            // 
            // _filter
            // 
            this._filter.AllowDrag = true;
            this._filter.AllowDrop = true;
            this._filter.ContextMenuStrip = this._contextMenu;
            this._filter.DataSource = null;
            resources.ApplyResources(this._filter, "_filter");
            this._filter.Image = ((System.Drawing.Image)(resources.GetObject("_filter.Image")));
            this._filter.Name = "_filter";
            // 
            // _columns
            // 
            this._columns.AllowDrag = true;
            this._columns.AllowDrop = true;
            this._columns.ContextMenuStrip = this._contextMenu;
            this._columns.DataSource = null;
            resources.ApplyResources(this._columns, "_columns");
            this._columns.Image = ((System.Drawing.Image)(resources.GetObject("_columns.Image")));
            this._columns.Name = "_columns";
            // 
            // _rows
            // 
            this._rows.AllowDrag = true;
            this._rows.AllowDrop = true;
            this._rows.ContextMenuStrip = this._contextMenu;
            this._rows.DataSource = null;
            resources.ApplyResources(this._rows, "_rows");
            this._rows.Image = ((System.Drawing.Image)(resources.GetObject("_rows.Image")));
            this._rows.Name = "_rows";
            // 
            // _values
            // 
            this._values.AllowDrag = true;
            this._values.AllowDrop = true;
            this._values.ContextMenuStrip = this._contextMenu;
            this._values.DataSource = null;
            resources.ApplyResources(this._values, "_values");
            this._values.Image = ((System.Drawing.Image)(resources.GetObject("_values.Image")));
            this._values.Name = "_values";
            this._values.ShowSubtotals = true;
            // 
            // _lblDragFields
            // 
            resources.ApplyResources(this._lblDragFields, "_lblDragFields");
            this._lblDragFields.Name = "_lblDragFields";
            // 
            // C1OlapPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._split);
            this.Name = "C1OlapPanel";
            this._split.Panel1.ResumeLayout(false);
            this._split.Panel2.ResumeLayout(false);
            this._split.Panel2.PerformLayout();
            this._split.ResumeLayout(false);
            this._contextMenu.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
