/*
 * Design-time support for the grid. It offers verbs for fields, the column editor and layout
 * files, a smart-tag action list, and an adorner glyph. It lets the mouse reach split scroll bars.
 * It listens for component changes to the grid: DataSource and DataView rebuild the action list,
 * and PropBag checks for expressions, which may add an ExpressionEditor reference to the project.
 * Services are fetched in Initialize and again when the designer host finishes loading, and
 * Dispose detaches the handlers and the adorner.
 */
namespace C1.Win.C1TrueDBGrid
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using C1.Util.Localization;

    using C1.Win.C1TrueDBGrid.Designer;

    // TDBGridDesigner
    internal class TDBGridDesigner : ControlDesigner
    {
        Assembly _xasm;
        private DesignerVerb m_retrieveFields;
        private DesignerVerb m_clearFields;
        private DesignerVerb m_editColumns;
        private DesignerVerb m_saveLayout;
        private DesignerVerb m_loadLayout;
        private DesignerVerb _addAbsent;
        private DesignerActionListCollection _actions;

        /// <summary>
        /// These services come from GetService and may be null; they are fetched again at
        /// LoadComplete.
        /// </summary>
        IDesignerHost _designerHost = null;
        IComponentChangeService _changeService;
        ISelectionService _selectionService;

        internal BehaviorService _behaviorSvc = null;
        internal DesignerActionUIService _designerActionUISvc = null;
        internal Adorner _adorner;
        TDBGridGlyph _glyph;

        /// <summary>
        /// Initialize the grid designer.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            _xasm = Assembly.GetAssembly(component.GetType());
            m_retrieveFields = new DesignerVerb(C1Localizer.GetString("Retrieve Fields") , new EventHandler(RetrieveFields));
            _addAbsent = new DesignerVerb(C1Localizer.GetString("Add Absent Fields"), new EventHandler(addAbsentFields));
            m_clearFields = new DesignerVerb(C1Localizer.GetString("Clear Fields"), new EventHandler(ClearFields));
            m_editColumns = new DesignerVerb(C1Localizer.GetString("Design..."), new EventHandler(EditColumns));
            m_saveLayout = new DesignerVerb(C1Localizer.GetString("Save layout..."), new EventHandler(SaveLayout));
            m_loadLayout = new DesignerVerb(C1Localizer.GetString("Load layout..."), new EventHandler(LoadLayout));

            // Verbs appear in the context menu in the order they are added.
            this.Verbs.Add (_addAbsent);
            this.Verbs.Add(m_retrieveFields);
            this.Verbs.Add(m_clearFields);
            this.Verbs.Add (m_editColumns);
            this.Verbs.Add(m_saveLayout);
            this.Verbs.Add(m_loadLayout);
            this.Verbs.Add (new DesignerVerb(C1Localizer.GetString("About C1TrueDBGrid") , new EventHandler(this.DisplayAboutBox)));

            if (Component is C1TrueDBGrid) {
                (Component as C1TrueDBGrid).ComputeViewSize();
            }

            _designerHost = GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
            // LoadComplete lets the designer fetch its services again once the host has finished
            // loading.
            _designerHost.LoadComplete += new EventHandler(_designerHost_LoadComplete);
            _changeService = GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
            if (_changeService != null)
            {
                _changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);
            }
            _selectionService = GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;

            _behaviorSvc = GetService(typeof(System.Windows.Forms.Design.Behavior.BehaviorService)) as System.Windows.Forms.Design.Behavior.BehaviorService;
            _designerActionUISvc = GetService(typeof(System.ComponentModel.Design.DesignerActionUIService)) as DesignerActionUIService;

            // Must run last, because the glyph is given the behavior, change and selection
            // services fetched just above.
            InitializeAdorners();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_designerHost != null)
                {
                    // A new delegate on the same target and method is equal to the one added, so
                    // this removal detaches the handler.
                    _designerHost.LoadComplete -= new EventHandler(_designerHost_LoadComplete);
                }
                if (_changeService != null)
                {
                    _changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
                }
                if (_adorner != null && _behaviorSvc != null)
                {
                    // Removing the adorner from the behavior service stops the glyph from drawing
                    // or taking hits after the designer is gone.
                    _behaviorSvc.Adorners.Remove(_adorner);
                    _adorner.Glyphs.Clear();
                }
            }
            base.Dispose(disposing);
        }

        private void _designerHost_LoadComplete(object sender, EventArgs e)
        {
            if (_changeService != null)
            {
                // Detaching from the old service first keeps the handler attached once, and only
                // to the current service.
                _changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
            }
            _changeService = GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
            if (_changeService != null)
            {
                _changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);
            }

            _selectionService = GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;

            _behaviorSvc = GetService(typeof(System.Windows.Forms.Design.Behavior.BehaviorService)) as System.Windows.Forms.Design.Behavior.BehaviorService;
            _designerActionUISvc = GetService(typeof(System.ComponentModel.Design.DesignerActionUIService)) as DesignerActionUIService;
        }
        /// <summary>
        /// Only changes to this designer's grid matter. DataSource and DataView hide the panel and
        /// replace the cached action list with a fresh one, so its items reflect the new data
        /// before the refresh. PropBag runs the expression check. Every other case only refreshes
        /// the panel.
        /// </summary>
        private void _changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (e.Component == Control)
            {
                if (e.Member != null)
                {
                    switch (e.Member.Name)
                    {
                        case "DataSource":
                        case "DataView":
                            _designerActionUISvc.HideUI(Control);
                            // ActionLists returns the cached _actions collection, so clearing it
                            // here empties the cache itself.
                            this.ActionLists.Clear();
                            ActionLists.Add(new C1TrueDBGridActionList(this, Control as C1TrueDBGrid));
                            _designerActionUISvc.Refresh(Control);
                            break;
                        case "PropBag":
                            CheckExpressions(e.Component as C1TrueDBGrid);
                            if(_designerActionUISvc != null)
                                _designerActionUISvc.Refresh(Control);
                            break;
                        default:
                            if (_designerActionUISvc != null)
                                _designerActionUISvc.Refresh(Control);
                            break;
                    }
                }
                else
                {
                    _designerActionUISvc.Refresh(Control);
                }
            }
        }


        /// <summary>
        /// The adorner and glyph are created only when a behavior service exists. The glyph
        /// receives the services and this designer so it can act on the grid.
        /// </summary>
        private void InitializeAdorners()
        {
            if (_behaviorSvc != null)
            {
                _adorner = new Adorner();
                _behaviorSvc.Adorners.Add(_adorner);
                _glyph = new TDBGridGlyph(_behaviorSvc, _changeService, _selectionService, this, _adorner);
                _adorner.Glyphs.Add(_glyph);
            }
        }

        protected override void OnContextMenu(int x, int y)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                m_retrieveFields.Enabled = g.m_data != null;
                m_clearFields.Enabled = g.m_layout == LayoutEnum.Normal;
            }

            // The smart-tag panel is hidden so it is not left open over the context menu.
            if(_designerActionUISvc != null)
                _designerActionUISvc.HideUI(Control);
            base.OnContextMenu (x, y);
        }

        /// <summary>
        /// Built on first request and cached until a DataSource or DataView change replaces its
        /// contents.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new C1TrueDBGridActionList(this, (C1TrueDBGrid)Control));
                }
                return _actions;
            }
        }

        private void DisplayAboutBox(object sender, System.EventArgs e)
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
        }

        private void RetrieveFields(object sender, System.EventArgs e)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                // The edit runs first, and OnChanged raises both notifications after it.
                g.deriveLayout();
                OnChanged();
            }
        }

        private void ClearFields(object sender, System.EventArgs e)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                g.clearFields();
                OnChanged();
            }
        }

        private void addAbsentFields(object sender, System.EventArgs e)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                g.addAbsentFields();
                OnChanged();
            }
        }

        /// <summary>
        /// Raises changing and changed back to back on PropBag, with null old and new values. The
        /// grid is marked modified, and this designer's own ComponentChanged handler reruns the
        /// expression check. Nothing is reported without a change service.
        /// </summary>
        internal void OnChanged()
        {
            if (_changeService != null)
            {
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1TrueDBGrid))["PropBag"];
                _changeService.OnComponentChanging(Control, propDesc);
                _changeService.OnComponentChanged(Control, propDesc, null, null);
            }
        }

        /// <summary>
        /// Lets other classes in the assembly open the column editor without going through the
        /// verb.
        /// </summary>
        internal void EditColumns()
        {
            EditColumns(this, EventArgs.Empty);
        }

        private void EditColumns(object sender, System.EventArgs e)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                GridColumnEditorForm2 frm = GridColumnEditorForm2.GetEditorForm(g);
                DialogResult result = frm.ShowDialog();
                // Set after the dialog closes, so it applies only to later showings of this form
                // object.
                frm.StartPosition = FormStartPosition.Manual;
                if (result == DialogResult.OK)
                {
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Writes the layout to the chosen file and does not call OnChanged, so the save is not
        /// reported as a change to the grid.
        /// </summary>
        private void SaveLayout(object sender, System.EventArgs e)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
                dlg.RestoreDirectory = true;
                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK) 
                {
                    g.SaveLayout(dlg.FileName, false);
                }
            }
        }

        private void LoadLayout(object sender, System.EventArgs e)
        {
            C1TrueDBGrid g = Control as C1TrueDBGrid;
            if (g != null)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
                dlg.RestoreDirectory = true;
                dlg.ValidateNames = true;
                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK) 
                {
                    g.LoadLayout(dlg.FileName);
                    // Loading replaces the layout, so the change is reported and the designer
                    // serializes the loaded state.
                    OnChanged();
                }
            }
        }

        #region Grid Regions
        /// <summary>
        /// Returns true when the cursor is over a visible horizontal scroll bar of the split under
        /// it, so the control takes the mouse at design time. The point argument is ignored in
        /// favor of the current screen mouse position. It is converted to grid client coordinates
        /// to find the split, then back to screen and into the scroll bar's client space.
        /// SplitContaining gives -1 when no split contains the point.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            Point pt = Control.MousePosition;// get the screen
            C1TrueDBGrid grid = Control as C1TrueDBGrid;
            pt = grid.PointToClient(pt);
            int n = grid.SplitContaining(pt.X, pt.Y);
            if (n > -1)
            {
                Split split = grid.Splits[n];
                if (split.m_horzSB.Visible)
                {
                    pt = grid.PointToScreen(pt);
                    pt = split.m_horzSB.Control.PointToClient(pt);
                    if (split.m_horzSB.Control.ClientRectangle.Contains(pt))
                        return true;
                }
            }
            return base.GetHitTest(point);
        }
        #endregion

        #region Adding a reference to ExpressionEditor

        /// <summary>
        /// Finds the project of the active document through the DTE service. It returns when the
        /// project already has a reference named C1.Win.ExpressionEditor.4. Otherwise it adds a
        /// reference to the file of the assembly that holds C1ExpressionEditor. The ?. chain yields
        /// null when any link is missing, and a project whose Object isn't a VSProject throws into
        /// the catch.
        /// </summary>
        private void AddExpressionEditorReference() {
            try {
                EnvDTE.Project prj = ((EnvDTE.DTE)this.GetService(typeof(EnvDTE.DTE)))?.ActiveDocument?.ProjectItem?.ContainingProject;
                if(prj == null) {
                    return;
                }
                VSLangProj.VSProject prj1 = (VSLangProj.VSProject)prj.Object;
                if(prj1 == null) {
                    return;
                }
                foreach(VSLangProj.Reference r in prj1.References) {
                    if(r.Name == "C1.Win.ExpressionEditor.4") {
                        return;
                    }
                }

                Type ctrlType = null;

                ctrlType = typeof(C1.Win.ExpressionEditor.C1ExpressionEditor);
                if(ctrlType == null) {
                    return;
                }
                var xasm = System.Reflection.Assembly.GetAssembly(ctrlType);
                if(xasm != null) {
                    // CodeBase is a file URI; LocalPath turns it into a file-system path that
                    // References.Add accepts.
                    var path = new System.Uri(xasm.CodeBase).LocalPath;
                    prj1.References.Add(path);
                }
            } catch(Exception) {
                // ignore any errors and do not add reference.
            }
        }

        /// <summary>
        /// Runs on every PropBag change. It asks for the reference at most once per call: the first
        /// column with a non-empty Expression triggers it, or else the first display column in any
        /// split that allows expression editing. A null grid does nothing.
        /// </summary>
        private void CheckExpressions(C1TrueDBGrid grid) {
            if(grid == null) return;
            foreach(C1DataColumn col in grid.Columns) {
                if(String.IsNullOrEmpty(col.Expression)) continue;
                AddExpressionEditorReference();
                return;
            }
            foreach(Split split in grid.Splits) {
                foreach(C1DisplayColumn col in split.DisplayColumns) {
                    if(!col.AllowExpressionEditing) continue;
                    AddExpressionEditorReference();
                    return;
                }
            }
        }

        #endregion
    }
}
