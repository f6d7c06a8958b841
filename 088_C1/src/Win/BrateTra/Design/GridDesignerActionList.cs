/*
 * Supplies the two smart-tag panels for the grid: GridDesignerActionList for grid-level options
 * and ColumnActionList for a single column. Property edits go through SetProperty, which asks
 * GridDesigner.OnChanging for permission, writes the value through a TypeDescriptor property
 * descriptor, then calls OnChanged so the host records the change. ColumnTasks and GridTasks
 * switch panels: they hide the UI, replace the contents of the owner's ActionLists with a new list
 * of the other kind, and show the UI again. Method entries are bound by name through
 * DesignerActionMethodItem, so each name string must match a method on the same list class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using C1.Util.Localization;


namespace C1.Win.BrateTra.Design
{
    #region GridDesignerActionList
    /// <summary>
    /// Shortcut tool to display upper right arrow.
    /// </summary>
    internal class GridDesignerActionList : DesignerActionList
    {
        /// <summary>
        /// Used for the change gate, the dialogs and the DesignerActionUIService shared by both
        /// panels.
        /// </summary>
        internal GridDesigner _owner;
        private BrateTraBase _flex;
        private ISelectionService _selectionService;
        /// <summary>
        /// Item list built on the first call and then reused for the lifetime of this instance.
        /// </summary>
        private DesignerActionItemCollection _actions;

        public GridDesignerActionList(GridDesigner owner, ISelectionService selectionService)
            : base((IComponent)owner.Control)
        {
            _owner = owner;
            _flex = Component as BrateTraBase;
            _selectionService = selectionService;
		}
        /// <summary>
        /// Used by GridTasks when returning from the column panel; no selection service is stored.
        /// </summary>
        public GridDesignerActionList(GridDesigner owner)
            : base((IComponent)owner.Control)
        {
            _owner = owner;
            _flex = Component as BrateTraBase;
        }

        #region Visible action properties
        public bool AllowAddNew
        {
            get
            {
                // Every grid-level getter here reports false, or a neutral value, when the
                // component is not a BrateTraBase.
                return _flex != null && _flex.AllowAddNew;
            }
            set
            {
                SetProperty("AllowAddNew", value);
            }
        }
        public bool AllowDelete
        {
			get
			{
                return _flex != null && _flex.AllowDelete;
			}
			set
			{
                SetProperty("AllowDelete", value);
			}
        }
		public bool AllowEditing
		{
            get
			{
                return _flex != null && _flex.AllowEditing;
			}
			set
			{
                SetProperty("AllowEditing", value);
			}
		}
        public bool AllowDragging
        {
            get
            {
                if( _flex != null )
                {
                    switch (_flex.AllowDragging)
                    {
                        case AllowDraggingEnum.Columns:
                        case AllowDraggingEnum.Both:
                            return true;
                    }
                }
                return false;
            }
            // Changes only the column part of AllowDragging and keeps row dragging as it was.
            // Example: Rows with true gives Both, and Both with false gives Rows.
            set
            {
                if (_flex != null)
                {
                    AllowDraggingEnum ad = _flex.AllowDragging;
                    switch (_flex.AllowDragging)
                    {
                        case AllowDraggingEnum.None:
                        case AllowDraggingEnum.Columns:
                            ad = value ? AllowDraggingEnum.Columns : AllowDraggingEnum.None;
                            break;

                        case AllowDraggingEnum.Rows:
                        case AllowDraggingEnum.Both:
                            ad = value ? AllowDraggingEnum.Both : AllowDraggingEnum.Rows;
                            break;
                    }
                    SetProperty("AllowDragging", ad);
                }
            }
        }
        public bool AllowFiltering
        {
			get
			{
                return _flex != null && _flex.AllowFiltering;
			}
			set
			{
                SetProperty("AllowFiltering", value);
			}
		}
        public VisualStyle VisualStyle
        {
			get
			{
                if( _flex == null )
                    return VisualStyle.Custom;
                return _flex.VisualStyle;
			}
			set
			{
                SetProperty("VisualStyle", value);
			}
		}
		public bool ShowHiddenColumns
		{
			get
			{
                return _flex != null && _flex.ShowHiddenColumns;
			}
			set
			{
                // Assigns the grid property directly rather than through SetProperty, so the gate
                // and OnChanged are not involved.
                _flex.ShowHiddenColumns = value;
			}
		}
		#endregion

        #region Invisible task options
        /// <summary>
        /// Switches the smart tag panel to the tasks of the current column.
        /// </summary>
        public void ColumnTasks()
        {
            // Proceeds only when the grid is sited and has a change service, as reported by
            // OnChanging.
            if (_flex != null && _owner.OnChanging())
            {
                _owner._designerActionUISvc.HideUI(_flex);

                int index = _flex.Col;
                // Col is negative when there is no current column; in that case the first column
                // is used, so -1 becomes 0.
                if (index < 0)
                    index = 0;
                Column col = _flex.Cols[index];

                // Replacing the owner's list contents, rather than creating a new collection, is
                // what makes the shown panel switch to the column tasks.
                _owner.ActionLists.Clear();
                _owner.ActionLists.Add(new ColumnActionList(this._owner, col));

                 _owner._designerActionUISvc.ShowUI(_flex);
            }
        }
        #endregion

		#region Visible methods

        /// <summary>
        /// Data source.
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return _flex == null ? null : _flex.DataSource;
            }
            set
            {
                if (_flex != null)
                {
                    // Writes through the property descriptor so the designer sees the assignment;
                    // OnChanged is not called here.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties((object)_flex)["DataSource"];
                    pd.SetValue(_flex, value);
                }
            }
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Items are grouped by their category strings. The Column Tasks entry is added only if
            // the grid had columns when the list was first built.
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                _actions.Add(new DesignerActionPropertyItem("DataSource", C1Localizer.GetString("Choose Data Source"), "Data"));
                // Behaviors
                _actions.Add(new DesignerActionPropertyItem("AllowAddNew", C1Localizer.GetString("Enable Adding Rows"), "Behavior"));
                _actions.Add(new DesignerActionPropertyItem("AllowDelete", C1Localizer.GetString("Enable Deleting Rows"), "Behavior"));
                _actions.Add(new DesignerActionPropertyItem("AllowEditing", C1Localizer.GetString("Enable Editing"), "Behavior"));
                _actions.Add(new DesignerActionPropertyItem("AllowDragging", C1Localizer.GetString("Enable Column Reordering"), "Behavior"));
                _actions.Add(new DesignerActionPropertyItem("AllowFiltering", C1Localizer.GetString("Enable Column Filtering"), "Behavior"));
                // Appearance/Layout
                _actions.Add(new DesignerActionPropertyItem("VisualStyle", C1Localizer.GetString("VisualStyle"), "Design"));
                // Method items name the methods below as strings and invoke them by that name, so
                // renaming a method removes the working link.
                _actions.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("Designer..."), "Design"));
                _actions.Add(new DesignerActionMethodItem(this, "EditStyles", C1Localizer.GetString("Styles..."), "Design"));
                _actions.Add(new DesignerActionPropertyItem("ShowHiddenColumns", C1Localizer.GetString("Display Hidden Columns"), "Design"));
                // Get all columns tasks
                if (_flex != null && _flex.Cols != null && _flex.Cols.Count > 0)
                    _actions.Add(new DesignerActionMethodItem(this, "ColumnTasks", C1Localizer.GetString("Column Tasks"), "DesignTask"));
                // About please
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1Localizer.GetString("About BrateTra..."), "Information"));
            }
            return _actions;
        }

        private void EditColumns()
        {
            // Delegates to the designer so the panel and the context-menu verb share the same
            // change-notification sequence.
            _owner.EditColumns(this, EventArgs.Empty);
        }

        private void EditStyles()
        {
            _owner.EditStyles(this, EventArgs.Empty);
        }

        private void ShowAboutBox()
        {
            _flex.ShowAboutBox();
        }
		#endregion

        /// <summary>
        /// Gate, then write through the descriptor, then OnChanged. An unknown property name gives
        /// a null descriptor and nothing happens. An exception from the setter is discarded, and
        /// OnChanged is then not called.
        /// </summary>
        private void SetProperty(string propertyName, object value)
        {
            if (_flex != null && _owner.OnChanging())
            {
                try
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties((object)_flex)[propertyName];
                    if (pd != null && _flex != null)
                    {
                        pd.SetValue(_flex, value);
                        _owner.OnChanged();
                    }
                }
                catch
                {
                }
            }
        }
    }

    #endregion
    #region ColumnActionList
    /// <summary>
    /// Manages current column.
    /// </summary>
    internal class ColumnActionList : DesignerActionList
    {
        internal GridDesigner _owner;
        private BrateTraBase _flex;
        private Column _col;

        public ColumnActionList(GridDesigner owner, Column col)
            : base((IComponent)owner.Control)
        {
            _owner = owner;
            _flex = Component as BrateTraBase;
            _col = col;
            // AutoShow makes the panel open by itself when this list is added, which is what
            // ColumnTasks relies on after its swap.
            this.AutoShow = true;
        }
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Rebuilt on every call, unlike the grid list, so the header always shows the current
            // column Index.
            DesignerActionItemCollection actions = new DesignerActionItemCollection();
            if (_col != null)
            {
                actions.Add(new DesignerActionHeaderItem(string.Format("Column {0}:", _col.Index)));
            }
            // Appearance/Layout
            actions.Add(new DesignerActionPropertyItem("Caption", C1Localizer.GetString("Column Caption"), "Caption"));
            // Behaviors
            actions.Add(new DesignerActionPropertyItem("DataField", C1Localizer.GetString("Data Field"), "Data"));
            actions.Add(new DesignerActionPropertyItem("DataType", C1Localizer.GetString("Data Type"), "Data"));
            actions.Add(new DesignerActionPropertyItem("EditMask", C1Localizer.GetString("Edit Mask"), "Input"));
            actions.Add(new DesignerActionPropertyItem("Format", C1Localizer.GetString("Format String"), "Input"));
            actions.Add(new DesignerActionPropertyItem("ComboList", C1Localizer.GetString("Combo List"), "Input"));
            actions.Add(new DesignerActionPropertyItem("AllowSorting", C1Localizer.GetString("Allow Sorting"), "Behavior"));
            actions.Add(new DesignerActionPropertyItem("AllowEditing", C1Localizer.GetString("Allow Editing"), "Behavior"));
            actions.Add(new DesignerActionPropertyItem("AllowResizing", C1Localizer.GetString("Allow Resizing"), "Behavior"));
            actions.Add(new DesignerActionPropertyItem("AllowDragging", C1Localizer.GetString("Allow Dragging"), "Behavior"));
            actions.Add(new DesignerActionPropertyItem("AllowMerging", C1Localizer.GetString("Allow Merging"), "Behavior"));
            actions.Add(new DesignerActionPropertyItem("AllowFiltering", C1Localizer.GetString("Allow Filtering"), "Behavior"));
            // Appearance/layout
            actions.Add(new DesignerActionPropertyItem("Visible", C1Localizer.GetString("Visible"), "Visible"));
            actions.Add(new DesignerActionMethodItem(this, "HeaderStyle", C1Localizer.GetString("Caption Style..."), "Style"));
            actions.Add(new DesignerActionMethodItem(this, "ColumnStyle", C1Localizer.GetString("Column Style..."), "Style"));
            actions.Add(new DesignerActionMethodItem(this, "GridTasks", C1Localizer.GetString("BrateTra Tasks"), "DesignTask"));
            return actions;
        }

        internal virtual void SetProperty(string propertyName, object value)
        {
            // Single-argument form targets the grid; the two-argument form below targets any
            // object, such as the column.
            SetProperty(_flex, propertyName, value);
        }
        internal void SetProperty(object obj, string propertyName, object value)
        {
            // Same gate, write and notify sequence as the grid list's SetProperty; exceptions are
            // discarded and then OnChanged is skipped.
            if (obj != null && _owner.OnChanging())
            {
                try
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)[propertyName];
                    if (pd != null)
                    {
                        pd.SetValue(obj, value);
                        _owner.OnChanged();
                    }
                }
                catch
                {
                }
            }
        }
        #region Visible ActionList properties
        /// <summary>
        /// Allows user to enter the string that will appear as the column caption.
        /// </summary>
        public string Caption
		{
            get
			{
                return _col == null ? string.Empty : _col.Caption;
			}
			set
			{
                SetProperty(_col, "Caption", value);
			}
        }
        /// <summary>
        /// Data source of the grid.
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return _flex == null ? null : _flex.DataSource;
            }
            set
            {
                SetProperty("DataSource", value);
            }
        }
		/// <summary>
		/// Allows user to specify the data source field that the column will be bound to.
		/// </summary>
        [System.ComponentModel.Editor(
            "System.Windows.Forms.Design.DataMemberFieldEditor,System.Design",
            typeof(System.Drawing.Design.UITypeEditor))]
        public string DataField
		{
            get
			{
                return _col.Name;
			}
			set
			{
                // The DataField entry is stored as the column's Name, so binding a field renames
                // the column.
                SetProperty(_col, "Name", value);
			}
        }
        public void HeaderStyle()
        {
            // Style edits go through a dialog rather than SetProperty, so this method runs the
            // gate and OnChanged itself.
            if (_col != null && _owner.OnChanging())
            {
                StyleEditorForm dlg = new StyleEditorForm(_col.StyleFixedNew);
                dlg.Text = C1Localizer.GetString("Caption Style");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's style is merged into the column's fixed-cell style and not
                    // assigned over it. Invalidate then repaints the grid with the new look.
                    _col.StyleFixedNew.MergeWith(dlg.Style);
                    _owner.OnChanged();
                    _flex.Invalidate();
                }
            }
        }
        public void ColumnStyle()
        {
            if (_col != null && _owner.OnChanging())
            {
                StyleEditorForm dlg = new StyleEditorForm(_col.StyleNew);
                dlg.Text = C1Localizer.GetString("Column Style");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Same flow as HeaderStyle, but it edits the style used for the column's
                    // regular cells.
                    _col.StyleNew.MergeWith(dlg.Style);
                    _owner.OnChanged();
                    _flex.Invalidate();
                }
            }
        }

		[TypeConverter(typeof(GridDataTypeConverter))]
		[DefaultValue(null)]
        public Type DataType
		{
            get
			{
                // Returns typeof(object) when no column is set; GridDataTypeConverter supplies the
                // choices shown in the panel.
                return _col == null ? typeof(object) : _col.DataType;
			}
			set
			{
                SetProperty(_col, "DataType", value);
			}
		}
        
        [Editor("C1.Win.BrateTra.Design.InputMaskEditor, C1.Win.BrateTra.4.Design", 
        typeof(System.Drawing.Design.UITypeEditor))]
        public string EditMask
		{
            get
			{
                return _col == null ? string.Empty : _col.EditMask;
			}
			set
			{
                SetProperty(_col, "EditMask", value);
			}
		}
        [Editor(typeof(C1.Design.C1FormatStringUITypeEditor), 
          typeof(System.Drawing.Design.UITypeEditor))]
        public string Format
		{
			get
			{
                return _col == null ? string.Empty : _col.Format;
			}
			set
			{
                SetProperty(_col, "Format", value);
			}
		}

        [Editor(typeof(ComboListUITypeEditor),
          typeof(System.Drawing.Design.UITypeEditor))]
        public string ComboList
        {
            get
            {
                return _col == null ? string.Empty : _col.ComboList;
            }
            set
            {
                SetProperty(_col, "ComboList", value);
            }
        }
		public bool Visible
		{
            get
			{
                return _col != null && _col.Visible;
			}
			set
			{
                SetProperty(_col, "Visible", value);
			}
		}
		public bool AllowSorting
		{
            get
			{
                return _col != null && _col.AllowSorting;
			}
			set
			{
                SetProperty(_col, "AllowSorting", value);
			}
		}
		/// <summary>
		/// Controls whether the end-user can edit individual cells within the column.
		/// </summary>
		public bool AllowEditing
		{
            get
			{
                return _col != null && _col.AllowEditing;
			}
			set
			{
				SetProperty(_col, ("AllowEditing"), value);
			}
		}
        public bool AllowResizing
		{
            get
			{
                return _col != null && _col.AllowResizing;
			}
			set
			{
                SetProperty(_col, "AllowResizing", value);
			}
		}
        public bool AllowDragging
		{
            get
			{
                return _col != null && _col.AllowDragging;
			}
			set
			{
                SetProperty(_col, "AllowDragging", value);
			}
		}
        public bool AllowMerging
		{
            get
			{
                return _col != null && _col.AllowMerging;
			}
			set
			{
                SetProperty(_col, "AllowMerging", value);
			}
		}
		public AllowFiltering AllowFiltering
		{
			get
			{
				// Returns AllowFiltering.Default when no column is set, consistent with the other
				// getters that fall back to a neutral value.
				return _col == null ? AllowFiltering.Default : _col.AllowFiltering;
			}
			set
			{
				SetProperty(_col, "AllowFiltering", value);
			}
		}
#endregion 

        #region Invisible task options
        /// <summary>
        /// Switches the smart tag panel back to the tasks of the grid.
        /// </summary>
        public void GridTasks()
        {
            // Reverses ColumnTasks by swapping a fresh grid-level list into the owner's
            // ActionLists between HideUI and ShowUI. Because the list is new, its items are
            // rebuilt from the grid's current state.
            if (_flex != null)
            {
                _owner._designerActionUISvc.HideUI(_flex);

                _owner.ActionLists.Clear();
                _owner.ActionLists.Add(new GridDesignerActionList(_owner));
                _owner._designerActionUISvc.ShowUI(_flex);
            }
        }
        #endregion
    }
    #endregion
}
