/*
 * Provides design-time support for a BrateTraBase grid. Initialize attaches handlers to the grid's
 * column resize and drag events and to the host's component-change events, and it adds an adorner
 * that holds a GridGlyph. Dispose detaches them again. Designer verbs and two nested smart-tag
 * lists open the style and column editors and save or load the layout as XML. The smart tag
 * switches between a grid-wide list and a single-column list by refilling the same ActionLists
 * collection and redisplaying the panel. Property edits are wrapped in OnChanging and OnChanged,
 * so the host sees each change as a component change on the grid.
 */
using C1.Win.BrateTra;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using SmartAssembly.Attributes;
using EnvDTE;
using VSLangPROJ = VSLangProj;
using ComponentModel = System.ComponentModel;


namespace C1.Win.BrateTra.Design
{
    public class GridDesigner : ControlDesigner
    {
        /// <summary>
        /// Kept in a field so Dispose can detach exactly the two handlers that InitializeServices
        /// attached.
        /// </summary>
        private IComponentChangeService _changeService;
        private ISelectionService _selectionService;
        /// <summary>
        /// Stays null when the host offers no behavior service; in that case _adorner and _glyph
        /// are never created.
        /// </summary>
        private BehaviorService _behaviorSvc;
        private Adorner _adorner;
        private GridGlyph _glyph;
        /// <summary>
        /// Built on the first read of Verbs and reused after that.
        /// </summary>
        private DesignerVerbCollection _verbs;
        /// <summary>
        /// Created on the first read of ActionLists. GridTasks and ColumnTasks later clear and
        /// refill this same instance.
        /// </summary>
        private DesignerActionListCollection _actions;
        #region Initialization

        public override void Initialize(IComponent component)
        {
            // The base call associates the component with the designer, so Control can be used on
            // the following lines.
            base.Initialize(component);

            // Only BrateTraBase grids get the resize and drag handlers. For any other control
            // these events are skipped, and services and adorners are still set up.
            var flex = Control as BrateTraBase;
            if (flex != null)
            {
                flex.AfterResizeColumn += FlexGrid_AfterResizeColumn;
                flex.AfterDragColumn += FlexGrid_AfterDragColumn;
            }

            // Services must be fetched first because InitializeAdorners passes the service fields
            // into the GridGlyph constructor.
            InitializeServices();
            InitializeAdorners();

        }

        private void InitializeServices()
        {
            _changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            _behaviorSvc = GetService(typeof(BehaviorService)) as BehaviorService;
            ActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

            // These events fire for every component in the design host, not only this grid. The
            // handlers filter by component type themselves.
            _changeService.ComponentAdded += new ComponentEventHandler(ChangeService_ComponentAdded);
            _changeService.ComponentChanged += new ComponentChangedEventHandler(ChangeService_ComponentChanged);
        }

        private void InitializeAdorners()
        {
            if (_behaviorSvc != null)
            {
                // The adorner is registered with the behavior service before the glyph is added to
                // it. Both take part only while this designer is alive.
                _adorner = new Adorner();
                _behaviorSvc.Adorners.Add(_adorner);
                _glyph = new GridGlyph(_behaviorSvc, _changeService, _selectionService, this, _adorner);
                _adorner.Glyphs.Add(_glyph);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Control is still valid here because base.Dispose runs last. This lets the same grid
            // instance be unhooked.
            var flex = Control as BrateTraBase;
            if (flex != null)
            {
                flex.AfterResizeColumn -= FlexGrid_AfterResizeColumn;
                flex.AfterDragColumn -= FlexGrid_AfterDragColumn;
            }

            // The null-conditional calls cover the case where no behavior service existed and
            // InitializeAdorners created nothing.
            _behaviorSvc?.Adorners?.Remove(_adorner);

            if (_changeService != null)
            {
                _changeService.ComponentAdded -= ChangeService_ComponentAdded;
                _changeService.ComponentChanged -= ChangeService_ComponentChanged;
            }
            base.Dispose(disposing);
        }

        #endregion

        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (_verbs == null)
                {
                    // The grid-specific verbs are listed first, so they appear ahead of whatever
                    // verbs the base designer supplies.
                    _verbs = new DesignerVerbCollection()
                    {
                        new DesignerVerb(DesignStrings.StylesEllipsis, EditStyles),
                        new DesignerVerb(DesignStrings.DesignerEllipsis, EditColumns),
                        new DesignerVerb(DesignStrings.LoadLayout, LoadLayout),
                        new DesignerVerb(DesignStrings.SaveLayout, SaveLayout),
                        new DesignerVerb(DesignStrings.AboutFlexGrid, ShowAboutBox)
                    };
                    // Base verbs are copied into the cached collection only once, when it is first
                    // built.
                    _verbs.AddRange(base.Verbs);
                }
                return _verbs;
            }
        }

        #region Designer Actions

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    // The initial smart tag always shows the grid-level list. The column list
                    // replaces it only through ColumnTasks.
                    _actions.Add(new GridDesignerActionList(this));
                }
                return _actions;
            }
        }

        /// <summary>
        /// Filled in InitializeServices. The nested action lists use it to hide and reshow the
        /// smart-tag panel around swapping its list.
        /// </summary>
        public DesignerActionUIService ActionUIService { get; private set; }

        #endregion

        #region Verbs

        private void ShowAboutBox(object sender, EventArgs e)
        {
            ((Control as BrateTraBase))?.ShowAboutBox();
        }

        /// <summary>
        /// Each verb handler adapts the EventHandler signature to a parameterless internal method,
        /// which the smart-tag lists also call.
        /// </summary>
        private void EditStyles(object sender, EventArgs e)
        {
            EditStyles();
        }

        private void EditColumns(object sender, EventArgs e)
        {
            EditColumns();
        }

        private void LoadLayout(object sender, EventArgs e)
        {
            LoadLayout();
        }

        private void SaveLayout(object sender, EventArgs e)
        {
            SaveLayout();
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs for every added component; components that are not controls are ignored. Example:
        /// adding a control named "txtEdit" binds it to every column whose EditorName is "txtEdit"
        /// and whose Editor is still empty.
        /// </summary>
        private void ChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
            var control = e.Component as Control;
            if (control != null)
            {
                CheckIfNewComponentIsColumnEditor(control);
            }
        }

        private void ChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // The as-cast yields null for anything that is not a BrateTra, and
            // CheckExpressionEditor returns at once for null.
            CheckExpressionEditor(e.Component as BrateTra);
        }

        /// <summary>
        /// A column resized or dragged with the mouse on the design surface changes the grid
        /// outside any property grid. Raising the change notifications lets the host record the new
        /// widths and order.
        /// </summary>
        private void FlexGrid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            OnChanged();
        }

        private void FlexGrid_AfterDragColumn(object sender, DragRowColEventArgs e)
        {
            OnChanged();
        }

        private void CheckIfNewComponentIsColumnEditor(Control control)
        {
            // When the designed control is not a grid there are no columns to bind, so the new
            // control is left alone.
            var flex = Control as BrateTraBase;
            if (flex == null)
                return;

            foreach (Column col in flex.Cols)
            {
                // Only empty editor slots are filled, so a column that already has an editor keeps
                // it. Several columns naming the same control all receive that one control.
                if (col.EditorName != null
                    && col.Editor == null
                    && col.EditorName == control.Name)
                {
                    col.Editor = control;
                }
            }
        }

        /// <summary>
        /// The point is in screen coordinates and is converted to the grid's client coordinates
        /// before HitTest. A non-grid control always reports None.
        /// </summary>
        private HitTestTypeEnum HitTestGrid(Point pt)
        {
            var flex = (Control as BrateTraBase);

            if (flex != null)
            {
                pt = flex.PointToClient(pt);

                var ht = flex.HitTest(pt);
                return ht.Type;
            }
            return HitTestTypeEnum.None;
        }

        /// <summary>
        /// Only the strip below ScrollableRectangle, and not to its right, counts as scroll-bar
        /// area. Example: with Bottom 200 and Right 300, client point (150, 210) gives Horizontal,
        /// (150, 190) gives None, and (310, 210) gives None.
        /// </summary>
        private ScrollBars HitTestScrollBars(Point pt)
        {
            var flex = (Control as BrateTraBase);
            if (flex == null)
                return ScrollBars.None;

            if (flex.ScrollBars == ScrollBars.None)
                return ScrollBars.None;

            var rect = flex.ScrollableRectangle;
            pt = flex.PointToClient(pt);

            if (pt.Y <= rect.Bottom || pt.X > rect.Right)
                return ScrollBars.None;

            return ScrollBars.Horizontal;
        }

        /// <summary>
        /// Returning true lets the grid itself receive the mouse input at design time instead of
        /// the designer. This happens only while the grid is the selected component; otherwise the
        /// base decision applies.
        /// </summary>
        protected override bool GetHitTest(Point pt)
        {
            if (_selectionService == null)
            {
                return base.GetHitTest(pt);
            }

            if (!_selectionService.GetComponentSelected(Control))
            {
                return base.GetHitTest(pt);
            }

            var ht = HitTestGrid(pt);
            // A grid hit of any other type goes straight to the base result. The scroll-bar check
            // runs only when the grid reports None.
            if (ht != HitTestTypeEnum.None)
            {
                switch (ht)
                {
                    case HitTestTypeEnum.OutsideRows:
                    case HitTestTypeEnum.BeforeColumnMove:
                    case HitTestTypeEnum.AfterColumnMove:
                        return true;
                }
            }
            else
            {
                var sb = HitTestScrollBars(pt);
                if (sb != ScrollBars.None)
                {
                    return true;
                }
            }

            return base.GetHitTest(pt);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Raises OnComponentChanging before the dialog opens and OnComponentChanged only when it
        /// returns OK. The change service comes from the grid's own site, so an unsited grid opens
        /// no editor.
        /// </summary>
        internal void EditStyles()
        {

            var grid = Control as BrateTraBase;
            if (grid == null) return;

            var site = grid.Site;
            if (site == null) return;

            var changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null)
            {
                changeService.OnComponentChanging(grid, null);
            }

            // The editor receives the grid's Styles collection itself, and the using block
            // disposes the form on both OK and Cancel.
            using (GridStyleEditorForm editor = new GridStyleEditorForm(grid.Styles))
            {
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(grid, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same changing, dialog, and changed-on-OK sequence as EditStyles, but the
        /// column editor is given the whole grid.
        /// </summary>
        internal void EditColumns()
        {
            var grid = Control as BrateTraBase;
            if (grid == null)
                return;

            var site = grid.Site;
            if (site == null)
                return;

            var changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null)
            {
                changeService.OnComponentChanging(grid, null);
            }

            using (var frm = new GridColumnEditorForm(grid))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(grid, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Writing a file does not alter the grid, so no change notifications are raised. An
        /// unsited grid still returns without a dialog.
        /// </summary>
        internal void SaveLayout()
        {
            var grid = Control as BrateTraBase;
            if (grid == null)
                return;

            var site = grid.Site;
            if (site == null)
                return;

            // The form is built with true here and with false in LoadLayout. The file path and
            // options it returns go straight to WriteXml.
            using (var frm = new SaveLoadContentForm(true))
            {
                DialogResult dr = frm.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    string filePath = frm.FilePath;
                    var saveOptions = frm.Options;
                    grid.WriteXml(filePath, saveOptions);
                }
            };
        }

        /// <summary>
        /// ReadXml reads the file and options picked in the dialog into the grid.
        /// OnComponentChanged follows only after a successful OK and read.
        /// </summary>
        internal void LoadLayout()
        {
            var grid = Control as BrateTraBase;
            if (grid == null)
                return;

            var site = grid.Site;
            if (site == null)
                return;

            var changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null)
            {
                changeService.OnComponentChanging(grid, null);
            }

            using (var frm = new SaveLoadContentForm(false))
            {
                DialogResult dr = frm.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    string filePath = frm.FilePath;
                    var loadOptions = frm.Options;
                    grid.ReadXml(filePath, loadOptions);
                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(grid, null, null, null);
                    }
                }
            };
        }

        /// <summary>
        /// Raises no event; it only reports whether the grid is sited and its site supplies a
        /// change service. Callers use it as a gate, and when it is false property setters and
        /// style dialogs do nothing.
        /// </summary>
        internal bool OnChanging()
        {
            var grid = Control as BrateTraBase;
            if (grid == null)
                return false;

            var site = grid.Site;
            if (site == null)
                return false;

            var changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            return changeService != null;
        }

        /// <summary>
        /// Raises Changing and then Changed back to back with no member, so the host treats the
        /// whole grid as changed after the fact. Without a site or change service the call does
        /// nothing.
        /// </summary>
        internal void OnChanged()
        {
            var grid = Control as BrateTraBase;
            if (grid == null)
                return;

            var site = grid.Site;
            if (site == null)
                return;

            var changeService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService == null)
                return;

            try
            {
                changeService.OnComponentChanging(grid, null);
                changeService.OnComponentChanged(grid, null, null, null);
            }
            catch (Exception ex)
            {
                // An exception from the change service is shown to the user instead of escaping
                // into the grid event handler that called OnChanged.
                MessageBox.Show(ex.Message, "Microsoft Visual Studio");
            }
        }

        /// <summary>
        /// Uses the IDE automation object to find the project of the active document. If a
        /// reference with the fixed name is missing, it loads the editor type, locates its assembly
        /// and adds that file as a project reference. Any exception ends the attempt without a
        /// message.
        /// </summary>
        private void AddExpressionEditorReference()
        {
            try
            {
                var dTE = (EnvDTE.DTE)GetService(typeof(EnvDTE.DTE)); ;
                Project proj = dTE?.ActiveDocument?.ProjectItem?.ContainingProject;
                if (proj == null)
                {
                    return;
                }

                // A direct cast, so a project object of another kind throws here and is absorbed
                // by the catch below.
                VSLangPROJ.VSProject vsProject = (VSLangPROJ.VSProject)proj.Object;
                if (vsProject == null)
                {
                    return;
                }

                string reference = "C1.Win.ExpressionEditor.4.5.2";

                // The name is compared exactly. Once a reference with that name exists, no further
                // loading or adding happens on later calls.
                foreach (VSLangPROJ.Reference item in vsProject.References)
                {
                    if (item.Name == reference)
                    {
                        return;
                    }
                }

                Type type = null;
                var loader = new C1.Reflection.AssemblyLoader(reference);

                if (loader != null)
                {
                    // When the loader cannot load the named type, the method returns and the
                    // project is left unchanged.
                    if (loader.LoadType("C1.Win.ExpressionEditor.C1ExpressionEditor"))
                    {
                        type = loader.Types["C1.Win.ExpressionEditor.C1ExpressionEditor"];
                    }
                    else
                    {
                        return;
                    }
                }

                if (type == null)
                {
                    return;
                }

                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(type);
                if (assembly == null)
                {
                    return;
                }

                // CodeBase is a URI, and LocalPath turns it into the file-system path that
                // References.Add takes.
                string path = new Uri(assembly.CodeBase).LocalPath;
                vsProject.References.Add(path);
            }
            catch (Exception)
            {
                // silently ignore
            }
        }

        /// <summary>
        /// Runs after every change to a BrateTra. It stops at the first column that allows
        /// expression editing or has a non-empty Expression, so the reference step runs at most
        /// once per change.
        /// </summary>
        private void CheckExpressionEditor(BrateTra flex)
        {
            if (flex == null)
            {
                return;
            }

            foreach (Column item in flex.Cols)
            {
                if (item.AllowExpressionEditing || !string.IsNullOrEmpty(item.Expression))
                {
                    AddExpressionEditorReference();
                    return;
                }
            }
        }

        #endregion

        #region Designer Action Lists

        [DoNotObfuscateType()]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal class ColumnActionList : DesignerActionList
        {
            private GridDesigner _designer;
            private BrateTraBase _flex;
            private DesignerActionItemCollection _actions;
            private Column _col;

            /// <summary>
            /// Shows the smart-tag panel for one column. The list is bound to the grid control
            /// rather than to the column, so it stays attached to the grid while its properties
            /// read from _col and write through SetProperty.
            /// </summary>
            public ColumnActionList(GridDesigner owner, Column col) : base((IComponent)owner.Control)
            {
                _designer = owner;
                _flex = Component as BrateTraBase;
                _col = col;
                AutoShow = true;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_actions == null)
                {
                    // Property items name public properties of this class, method items name its
                    // public methods, and the last string groups them into categories. Renaming a
                    // member without updating its string breaks the item.
                    _actions = new DesignerActionItemCollection()
                    {
                        new DesignerActionPropertyItem("Caption", DesignStrings.ColumnCaption, "Caption"),
                        
                        new DesignerActionPropertyItem("DataField", DesignStrings.DataField, "Data"),
                        new DesignerActionPropertyItem("DataType", DesignStrings.DataType, "Data"),

                        new DesignerActionPropertyItem("EditMask", DesignStrings.EditMask, "Input"),
                        new DesignerActionPropertyItem("Format", DesignStrings.FormatString, "Input"),
                        new DesignerActionPropertyItem("ComboList", DesignStrings.ComboList, "Input"),

                        new DesignerActionPropertyItem("AllowSorting", DesignStrings.AllowSorting, "Behavior"),
                        new DesignerActionPropertyItem("AllowEditing", DesignStrings.AllowEditing, "Behavior"),
                        new DesignerActionPropertyItem("AllowResizing", DesignStrings.AllowResizing, "Behavior"),
                        new DesignerActionPropertyItem("AllowDragging", DesignStrings.AllowDragging, "Behavior"),
                        new DesignerActionPropertyItem("AllowMerging", DesignStrings.AllowMerging, "Behavior"),
                        new DesignerActionPropertyItem("AllowFiltering", DesignStrings.AllowFiltering, "Behavior"),
                        new DesignerActionPropertyItem("Visible", DesignStrings.Visible, "Visible"),

                        new DesignerActionMethodItem(this, "HeaderStyle",  DesignStrings.CaptionStyleEllipsis, "Style"),
                        new DesignerActionMethodItem(this, "ColumnStyle",  DesignStrings.ColumnStyleEllipsis, "Style"),

                        new DesignerActionMethodItem(this, "GridTasks", DesignStrings.FlexGridTasks, "DesignTask"),
                };

                    if (_col != null)
                    {
                        // The header shows the column index at build time. Example: Index 3 gives
                        // "Column 3:". ColumnTasks builds a new list for each column, so the
                        // cached header never goes stale.
                        _actions.Insert(0, new DesignerActionHeaderItem(string.Format("Column {0}:", _col.Index)));
                    }
                }

                return _actions;
            }

            /// <summary>
            /// Gets or sets the caption of the current column. 
            /// </summary>
            public string Caption
            {
                get
                {
                    if (_col == null)
                    {
                        return string.Empty;
                    }
                    return _col.Caption;
                }
                set
                {
                    // CallerMemberName supplies "Caption", so SetProperty writes the column's
                    // Caption through its property descriptor.
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets the data source for the control.
            /// </summary>
            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get
                {
                    if (_flex == null)
                    {
                        return null;
                    }
                    return _flex.DataSource;
                }
                set
                {
                    this.SetProperty(_flex, value);
                }
            }

            /// <summary>
            /// Gets or sets the name of the property or column to bind to the data source.
            /// </summary>
            [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
            public string DataField
            {
                // DataField is backed by the column's Name, not by a separate data-field property.
                get
                {
                    return _col.Name;
                }
                set
                {
                    // The name is passed explicitly because the member name DataField differs from
                    // the column property Name.
                    this.SetProperty(_col, value, "Name");
                }
            }

            /// <summary>
            /// Shows an editor for the style applied to the column header.
            /// </summary>
            public void HeaderStyle()
            {
                // Does nothing unless a change service is reachable. On OK the dialog's style is
                // merged into the column's fixed-cell style rather than replacing it, and then the
                // host is notified and the grid repainted.
                if (_col == null)
                {
                    return;
                }

                if (!_designer.OnChanging())
                {
                    return;
                }

                using (StyleEditorForm frm = new StyleEditorForm(_col.StyleFixedNew))
                {
                    frm.Text = DesignStrings.CaptionStyle;
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        _col.StyleFixedNew.MergeWith(frm.Style);
                        _designer.OnChanged();
                        _flex.Invalidate();
                    }
                }
            }

            /// <summary>
            /// Shows an editor for the style applied to the main cells of the column.
            /// </summary>
            public void ColumnStyle()
            {
                if (_col == null)
                {
                    return;
                }

                if (!_designer.OnChanging())
                {
                    return;
                }

                // The same flow as HeaderStyle, but it edits the column's StyleNew for the main
                // cells instead of StyleFixedNew.
                var frm = new StyleEditorForm(_col.StyleNew);
                frm.Text = DesignStrings.ColumnStyle;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _col.StyleNew.MergeWith(frm.Style);
                    _designer.OnChanged();
                    _flex.Invalidate();
                }
            }

            /// <summary>
            /// Gets or sets the data type of the column. 
            /// </summary>
            [TypeConverter(typeof(GridDataTypeConverter))]
            [DefaultValue(null)]
            public Type DataType
            {
                get
                {
                    if (_col == null)
                    {
                        // With no column, object is reported as the data type, and the strings
                        // below report empty.
                        return typeof(object);
                    }
                    return _col.DataType;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets the input mask that the user must follow while editing a cell in the current column.
            /// </summary>
            [Editor(typeof(InputMaskEditor), typeof(UITypeEditor))]
            public string EditMask
            {
                get
                {
                    if (_col == null)
                    {
                        return string.Empty;
                    }
                    return _col.EditMask;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a format string that determines how to display the final text of the column. 
            /// </summary>
            [Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor))]
            public string Format
            {
                get
                {
                    if (_col == null)
                    {
                        return string.Empty;
                    }
                    return _col.Format;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets the list of values that is shown in the drop down of the cells in the column in ComboBox mode.
            /// </summary>
            [Editor(typeof(ComboListUITypeEditor), typeof(UITypeEditor))]
            public string ComboList
            {
                get
                {
                    if (_col == null)
                    {
                        return string.Empty;
                    }
                    return _col.ComboList;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether the column is visible.
            /// </summary>
            public bool Visible
            {
                get
                {
                    return _col == null ? false : _col.Visible;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether the user can sort the column by clicking its header.
            /// </summary>
            public bool AllowSorting
            {
                get
                {
                    return _col == null ? false : _col.AllowSorting;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether the user can edit the column contents.
            /// </summary>
            public bool AllowEditing
            {
                get
                {
                    return _col == null ? false : _col.AllowEditing;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether the user can resize the column header.
            /// </summary>
            public bool AllowResizing
            {
                get
                {
                    return _col == null ? false : _col.AllowResizing;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether the user can drag the column to a new position.
            /// </summary>
            public bool AllowDragging
            {
                get
                {
                    return _col == null ? false : _col.AllowDragging;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether the column can display merged cells.
            /// </summary>
            public bool AllowMerging
            {
                get
                {
                    return _col == null ? false : _col.AllowMerging;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Gets or sets a bitmap value that indicates the ways in which the user can filter column data.
            /// </summary>
            public AllowFiltering AllowFiltering
            {
                get
                {
                    return _col == null ? AllowFiltering.None : _col.AllowFiltering;
                }
                set
                {
                    this.SetProperty(_col, value);
                }
            }

            /// <summary>
            /// Swaps the panel back to the grid-level list. Hiding the panel before refilling
            /// ActionLists and showing it afterwards makes the panel rebuild from the new list.
            /// </summary>
            public void GridTasks()
            {
                if (_flex == null)
                    return;

                _designer.ActionUIService.HideUI(_flex);
                _designer.ActionLists.Clear();
                _designer.ActionLists.Add(new GridDesignerActionList(_designer));
                _designer.ActionUIService.ShowUI(_flex);
            }

            /// <summary>
            /// Looks up the named property on the target's type descriptor and sets it there; an
            /// unknown name returns without effect. The target may be a column or the grid, but
            /// OnChanged always reports the change on the grid. Exceptions from the setter are
            /// absorbed, so a rejected value leaves the property as it was.
            /// </summary>
            protected void SetProperty(object instance, object value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                if (!_designer.OnChanging())
                {
                    return;
                }

                try
                {
                    var pp = TypeDescriptor.GetProperties(instance)[propertyName];
                    if (pp == null)
                    {
                        return;
                    }
                    pp.SetValue(instance, value);
                    _designer.OnChanged();
                }
                catch
                {
                }
            }
        }

        [DoNotObfuscateType()]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal class GridDesignerActionList : DesignerActionList
        {
            private readonly GridDesigner _designer;
            private readonly BrateTraBase _flex;
            private DesignerActionItemCollection _actions;

            /// <summary>
            /// Shows the grid-wide smart tag. Its properties read the grid, and their setters route
            /// through SetProperty against the grid.
            /// </summary>
            public GridDesignerActionList(GridDesigner owner) : base((IComponent)owner.Control)
            {
                _designer = owner;
                _flex = Component as BrateTraBase;
            }

            /// <summary>
            /// Exposes the owning designer to code that holds only this list.
            /// </summary>
            internal GridDesigner Designer
            {
                get
                {
                    return _designer;
                }
            }
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionItemCollection()
                    {
                        new DesignerActionPropertyItem("DataSource", DesignStrings.ChooseDataSource, "Data" ),
                        
                        new DesignerActionPropertyItem("AllowAddNew", DesignStrings.EnableAddingRows, "Behavior"),
                        new DesignerActionPropertyItem("AllowDelete", DesignStrings.EnableDeletingRows, "Behavior"),
                        new DesignerActionPropertyItem("AllowEditing", DesignStrings.EnableEditing, "Behavior"),
                        new DesignerActionPropertyItem("AllowDragging", DesignStrings.EnableColumnReordering, "Behavior"),
                        new DesignerActionPropertyItem("AllowFiltering", DesignStrings.EnableColumnFiltering, "Behavior"),

                        new DesignerActionPropertyItem("VisualStyle", DesignStrings.VisualStyle, "Design"),
                        new DesignerActionMethodItem(this, "EditColumns", DesignStrings.DesignerEllipsis, "Design"),
                        new DesignerActionMethodItem(this, "EditStyles", DesignStrings.StylesEllipsis, "Design"),
                        new DesignerActionPropertyItem("ShowHiddenColumns", DesignStrings.DisplayHiddenColumns, "Design"),
                    };

                    // The Column Tasks entry appears only if the grid had at least one column when
                    // the list was first built, because the collection is cached after that.
                    if (_flex?.Cols != null)
                    {
                        if (_flex.Cols.Count > 0)
                            _actions.Add(new DesignerActionMethodItem(this, "ColumnTasks", DesignStrings.ColumnTasks, "DesignTask"));
                    }

                    _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.AboutFlexGrid, "Information"));
                }
                return _actions;
            }

            /// <summary>
            /// Gets or sets a value indicating whether users can add a row to the grid by entering data in the row immediately following the last row.
            /// </summary>
            public bool AllowAddNew
            {
                get
                {
                    return _flex != null && _flex.AllowAddNew;
                }
                set
                {
                    this.SetProperty(value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the user can delete selected rows by pressing the DELETE key.
            /// </summary>
            public bool AllowDelete
            {
                get
                {
                    return _flex != null && _flex.AllowDelete;
                }
                set
                {
                    this.SetProperty(value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the user can edit cells in the grid.
            /// </summary>
            public bool AllowEditing
            {
                get
                {
                    return _flex != null && _flex.AllowEditing;
                }
                set
                {
                    this.SetProperty(value);
                }
            }

            /// <summary>
            /// Gets or sets whether the user is allowed to drag columns with the mouse.
            /// </summary>
            public bool AllowDragging
            {
                // Reports true when column dragging is enabled, whether alone or together with row
                // dragging.
                get
                {
                    if (_flex == null)
                    {
                        return false;
                    }

                    switch(_flex.AllowDragging)
                    {
                        case AllowDraggingEnum.Columns:
                        case AllowDraggingEnum.Both:
                            return true;
                    }

                    return false;
                }
                // The checkbox toggles only the column flag and keeps row dragging as it was.
                // Examples: Rows with true gives Both, Both with false gives Rows, and None with
                // true gives Columns.
                set
                {
                    if (_flex == null)
                    {
                        return;
                    }

                    // The current value is the starting point, so a value outside the four cases
                    // is written back unchanged.
                    AllowDraggingEnum dragging = _flex.AllowDragging;
                    switch (_flex.AllowDragging)
                    {
                        case AllowDraggingEnum.None:
                        case AllowDraggingEnum.Columns:
                            dragging = value ? AllowDraggingEnum.Columns : AllowDraggingEnum.None;
                            break;

                        case AllowDraggingEnum.Rows:
                        case AllowDraggingEnum.Both:
                            dragging = value ? AllowDraggingEnum.Both : AllowDraggingEnum.Rows;
                            break;
                    }

                    // CallerMemberName gives "AllowDragging", so the enum value goes to the grid's
                    // AllowDragging property of the same name.
                    this.SetProperty(dragging);
                }
            }

            /// <summary>
            /// Gets or sets whether the user can filter columns by clicking their headers with the right mouse button.
            /// </summary>
            public bool AllowFiltering
            {
                get
                {
                    return _flex != null && _flex.AllowFiltering;
                }
                set
                {
                    this.SetProperty(value);
                }
            }
            
            /// <summary>
            /// Gets or sets a value that indicates the specific visual style to use when displaying
            /// the grid control.
            /// </summary>
            public VisualStyle VisualStyle
            {
                get
                {
                    return _flex == null ? VisualStyle.Custom : _flex.VisualStyle;
                }
                set
                {
                    this.SetProperty(value);
                }
            }

            /// <summary>
            /// The setter writes the grid's ShowHiddenColumns of the same name through SetProperty.
            /// </summary>
            public bool ShowHiddenColumns 
            { 
                get { return _flex != null && _flex.ShowHiddenColumns; } 
                set { SetProperty(value); } 
            }

            /// <summary>
            /// Replaces the grid list with a column list for the grid's current column. A negative
            /// Col, such as when there is no current column, is clamped to column 0.
            /// </summary>
            public void ColumnTasks()
            {
                if (!_designer.OnChanging())
                {
                    return;
                }

                _designer.ActionUIService.HideUI(_flex);
                int index = System.Math.Max(_flex.Col, 0);
                var col = _flex.Cols[index];
                // Clearing and refilling the designer's cached ActionLists means later reads of
                // ActionLists return the column list until GridTasks switches it back.
                _designer.ActionLists.Clear();
                _designer.ActionLists.Add(new ColumnActionList(_designer, col));
                _designer.ActionUIService.ShowUI(_flex);
            }

            /// <summary>
            /// A helper property to set the DataSource at design time.
            /// </summary>
            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get
                {
                    return _flex?.DataSource;
                }
                set
                {
                    // Sets DataSource through the grid's property descriptor directly, without the
                    // OnChanging gate or the OnChanged call that SetProperty adds.
                    if (_flex == null)
                    {
                        return;
                    }
                    TypeDescriptor.GetProperties(_flex)["DataSource"].SetValue(_flex, value);
                }
            }

            public void EditColumns()
            {
                // Forwards to the designer, so the smart-tag item and the designer verb share one
                // edit path.
                _designer.EditColumns();
            }

            public void EditStyles()
            {
                _designer.EditStyles();
            }

            public void ShowAboutBox()
            {
                _flex.ShowAboutBox();
            }

            /// <summary>
            /// CallerMemberName maps each setter to the grid property of the same name. For
            /// example, the AllowEditing setter writes the grid's AllowEditing. A name the grid
            /// does not expose is ignored.
            /// </summary>
            protected void SetProperty(object value, [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "")
            {
                if (!_designer.OnChanging())
                {
                    return;
                }

                try
                {
                    var pp = TypeDescriptor.GetProperties(_flex)[propertyName];
                    if (pp == null)
                    {
                        return;
                    }
                    pp.SetValue(_flex, value);
                    _designer.OnChanged();
                }
                catch
                {
                }
            }
        }

        #endregion

    }
}
