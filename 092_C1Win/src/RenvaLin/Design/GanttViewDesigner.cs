/*
 * Adds design-time behaviour to the RenvaLin control: a freshly dropped control is filled with
 * working hours, sample tasks, task columns and timescale tiers, and a smart-tag panel offers
 * collection editors, XML load/save, dock toggling and the about box. Initialize must run first,
 * since it captures the host, change and selection services that later members use. The designer
 * also acts as its own ITypeDescriptorContext and IWindowsFormsEditorService, so each collection
 * editor it opens reports its edits back through this class. The shared _pd field says which
 * property an editor is working on, and _componentChanged tells EditTasks whether the task editor
 * changed anything.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.RenvaLin.Design
{
    #region GanttViewDesigner

    // GanttView designer
    internal class GanttViewDesigner : ControlDesigner, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        /// <summary>
        /// The designed control, set in Initialize and used by every other member, including the
        /// nested action list.
        /// </summary>
        private RenvaLin _gv;
        /// <summary>
        /// Descriptor of the collection property currently open in an editor; each Edit method sets
        /// it just before EditValue so PropertyDescriptor and the change notifications name the
        /// right property. It keeps its last value after the editor closes.
        /// </summary>
        private PropertyDescriptor _pd;
        /// <summary>
        /// Stays null when the component is inherited read-only or has no site or host; GetHitTest
        /// checks for this.
        /// </summary>
        private ISelectionService _ss;
        private IComponentChangeService _ccs;
        private IDesignerHost _dh;
        /// <summary>
        /// Set by ITypeDescriptorContext.OnComponentChanging when a change is accepted; EditTasks
        /// reads it after the task editor closes and then clears it.
        /// </summary>
        private bool _componentChanged;

        // initialize the designer
        public override void Initialize(IComponent component)
        {
            // The cast throws InvalidCastException if the designer is attached to anything other
            // than a RenvaLin.
            _gv = (RenvaLin)component;
            base.Initialize(component);

            // if we are inheriting - do not touch
            // (read from the component's attributes, where the designer puts it: Mono does not implement
            // ControlDesigner.InheritanceAttribute)
            if (TypeDescriptor.GetAttributes(component)[typeof(InheritanceAttribute)] != InheritanceAttribute.InheritedReadOnly)
            {
                // save designer host and component change service
                ISite site = _gv.Site;
                if (site != null)
                {
                    // The change and selection services are fetched from the host, so without a
                    // host both stay null.
                    _dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                    if (_dh != null)
                    {
                        _ccs = (IComponentChangeService)_dh.GetService(typeof(IComponentChangeService));
                        _ss = (ISelectionService)_dh.GetService(typeof(ISelectionService));
                    }
                }
            }
        }

        // initialize a newly created component
        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            // The control stays hidden through all of the setup below and is shown again only at
            // the end of this method.
            _gv.Visible = false;
            ((ISupportInitialize)_gv).BeginInit();
            // The base defaults are applied inside the BeginInit/EndInit block, together with the
            // working times and sample tasks.
            base.InitializeNewComponent(defaultValues);

            // set default working times
            TimeInterval intrvl1 = _gv.DefaultWorkingTimes.Interval_1;
            // Only the time of day is given, on day 1/1/0001; the two intervals are 9:00–13:00 and
            // 14:00–18:00, leaving a one-hour gap between them.
            intrvl1.From = new DateTime(1, 1, 1, 9, 0, 0);
            intrvl1.To = new DateTime(1, 1, 1, 13, 0, 0);
            intrvl1.Empty = false;
            TimeInterval intrvl2 = _gv.DefaultWorkingTimes.Interval_2;
            intrvl2.From = new DateTime(1, 1, 1, 14, 0, 0);
            intrvl2.To = new DateTime(1, 1, 1, 18, 0, 0);
            intrvl2.Empty = false;

            // add a few samples
            for (int i = 0; i < 60; i++)
            {
                // Sixty tasks with default values are added while the control is still in
                // initialization.
                _gv.Tasks.Add(new Task());
            }
            ((ISupportInitialize)_gv).EndInit();

            // BeginUpdate here and EndUpdate at the end bracket all of the column and timescale
            // changes.
            _gv.BeginUpdate();
            TaskPropertyColumn c;

            // add default columns
            c = new TaskPropertyColumn();
            // Each column is added to the collection before its Property is set, and the order of
            // the adds sets the column order. Of the fourteen columns, Mode and Name keep their
            // default visibility and the other twelve are hidden.
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Mode;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Name;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Duration;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.DurationUnits;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Start;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Finish;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.PercentComplete;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.ConstraintType;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.ConstraintDate;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Predecessors;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Deadline;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Calendar;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.ResourceNames;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.Notes;
            c.Visible = false;

            // add tiers
            ScaleTier middle = _gv.Timescale.MiddleTier;
            // The middle tier is switched to weeks and both tiers are made visible.
            middle.Units = TimescaleUnits.Weeks;
            middle.Visible = true;

            ScaleTier bottom = _gv.Timescale.BottomTier;
            bottom.Align = ScaleLabelAlignment.Center;
            bottom.Visible = true;

            // The prefix of the culture name picks the tier formats; for example "ko-KR" matches
            // "ko". The invariant culture has an empty name, so it matches no prefix and takes the
            // last branch.
            string name = _gv.CultureInfo.Name;

            // changing the middle scale to match the date format
            if (name.StartsWith("ko"))
            {
                // The ko, zh and ja branches all set the bottom tier to "ww" and differ only in
                // the literal suffix of the middle format; the zh and ja branches are identical.
                middle.Format = "nnnn d'일'";
                bottom.Format = "ww";
            }
            else if (name.StartsWith("zh"))
            {
                middle.Format = "nnnn d'日'";
                bottom.Format = "ww";
            }
            else if (name.StartsWith("ja"))
            {
                middle.Format = "nnnn d'日'";
                bottom.Format = "ww";
            }
            else
            {
                // Every other culture gets a middle format with no literal suffix and a
                // single-letter bottom format.
                middle.Format = "nnnn d";
                bottom.Format = "w";
            }

            _gv.EndUpdate();
            _gv.Visible = true;
        }

        // check if a given point (screen coordinates) is on the splitter of the selected control
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            // Without the selection service, control always passes to the base hit test.
            if (_gv != null && _ss != null)
            {
                // The point arrives in screen coordinates and must be made client-relative before
                // the splitter bounds can be compared.
                System.Drawing.Point pt = _gv.PointToClient(point);
                // A point on the splitter counts as a hit only while the control is among the
                // selected components. Returning true passes the mouse input at that point to the
                // control itself instead of the designer.
                if (_gv.GetSplitterBounds().Contains(pt))
                {
                    foreach (object obj in _ss.GetSelectedComponents())
                    {
                        if ((IComponent)obj == _gv)
                        {
                            return true;
                        }
                    }
                }
            }

            return base.GetHitTest(point);
        }

        // provide designer shortcut menus
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // add our actions
                DesignerActionListCollection actions = new DesignerActionListCollection
                {
                    new GanttViewActionList(this),
                    new C1.Win.Localization.Design.LocalizeActionList(_gv, this)
                };

                actions.AddRange(base.ActionLists);
                return actions;
            }
        }

        // edit columns
        private void EditColumns()
        {
            // If the control has no "Columns" property (exact-case lookup), nothing happens.
            // Passing the designer as both context and provider routes the editor's change
            // notifications and dialog display through the interface members below.
            _pd = TypeDescriptor.GetProperties(_gv).Find("Columns", false);
            if (_pd != null)
            {
                // The smart-tag panel is closed before the modal collection editor opens.
                HideUI();
                (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor)
                    .EditValue(this, this, _gv.Columns);
            }
        }

        // edit custom calendars
        private void EditCalendars()
        {
            // Follows the same pattern as EditColumns, applied to the CustomCalendars collection.
            _pd = TypeDescriptor.GetProperties(_gv).Find("CustomCalendars", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor)
                    .EditValue(this, this, _gv.CustomCalendars);
            }
        }

        // edit tasks
        private void EditTasks()
        {
            // Follows the same pattern as EditColumns. Afterwards, the task list is refiltered if
            // the editor made a change.
            _pd = TypeDescriptor.GetProperties(_gv).Find("Tasks", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor)
                    .EditValue(this, this, _gv.Tasks);

                // if modified
                if (_componentChanged)
                {
                    // A non-public instance method is looked up by name through reflection; if it
                    // does not exist, the refilter step is skipped without error.
                    MethodInfo mi = _gv.GetType().GetMethod("ApplyCurrentFilter", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (mi != null)
                    {
                        mi.Invoke(_gv, null);
                    }

                    // The flag is cleared so that a later edit with no changes does not trigger
                    // another refilter.
                    _componentChanged = false;
                }
            }
        }

        // edit bar styles
        private void EditBarStyles()
        {
            _pd = TypeDescriptor.GetProperties(_gv).Find("BarStyles", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor)
                    .EditValue(this, this, _gv.BarStyles);
            }
        }

        // edit resources
        private void EditResources()
        {
            _pd = TypeDescriptor.GetProperties(_gv).Find("Resources", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor)
                    .EditValue(this, this, _gv.Resources);
            }
        }

        // load from xml file
        private void LoadXml()
        {
            // The change service is notified before loading. If it refuses, the method returns and
            // the control is left untouched. Changed is sent even when loading fails and the error
            // message is shown.
            HideUI();
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.Filter = C1.Win.RenvaLin.Localization.Strings.GanttView.FileNameFilter;
                dlg.Title = C1.Win.RenvaLin.Localization.Strings.Design.LoadFromXml;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (!Changing(_gv, null))
                    {
                        return;
                    }

                    try
                    {
                        _gv.LoadXml(dlg.FileName);
                    }
                    catch
                    {
                        // Any exception from LoadXml is caught and reported with a message box
                        // titled like the dialog; it does not propagate.
                        MessageBox.Show(C1.Win.RenvaLin.Localization.Strings.GanttView.BadXml, dlg.Title);
                    }

                    Changed(_gv, null);
                }
            }
        }

        // save to xml file
        private void SaveXml()
        {
            // Saving does not modify the control, so no change notifications are sent. The dialog
            // suggests "ganttview" with the .xml extension.
            HideUI();
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.FileName = "ganttview";
                dlg.Filter = C1.Win.RenvaLin.Localization.Strings.GanttView.FileNameFilter;
                dlg.Title = C1.Win.RenvaLin.Localization.Strings.Design.SaveAsXml;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _gv.SaveXml(dlg.FileName);
                }
            }
        }

        // show "about box"
        private void ShowAboutBox()
        {
            HideUI();
            _gv.ShowAboutBox();
        }

        // this method hides the entire smart tag UI
        private void HideUI()
        {
            // Without a site or a DesignerActionUIService there is nothing to hide, and the call
            // does nothing.
            ISite site = _gv.Site;
            if (site != null)
            {
                DesignerActionUIService designerActionUISvc = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
                if (designerActionUISvc != null)
                {
                    designerActionUISvc.HideUI(_gv);
                }
            }
        }

        #region Private methods

        // generate OnComponentChanging event
        private bool Changing(System.ComponentModel.Component component, System.ComponentModel.PropertyDescriptor pd)
        {
            // Returns false when the change service rejects the change with
            // InvalidOperationException, after the error has been shown. Callers must then abandon
            // the change.
            try
            {
                _ccs.OnComponentChanging(component, pd);
            }
            catch (System.InvalidOperationException e)
            {
                DisplayError(e);
                return false;
            }

            return true;
        }

        // generate OnComponentChanged event
        private void Changed(System.ComponentModel.Component component, System.ComponentModel.PropertyDescriptor pd)
        {
            // Old and new values are passed as null, so listeners know only which component and
            // property changed.
            _ccs.OnComponentChanged(component, pd, null, null);
        }

        #endregion

        #region ITypeDescriptorContext implementation

        /// <summary>
        /// When an editor asks for IWindowsFormsEditorService, it gets this designer, so its
        /// dialogs open through ShowDialog below. Other services come from the control's site, and
        /// without a site the result is null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            // if the service type is IWindowsFormsEditorService - return itself
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }

            ISite site = _gv.Site;
            if (site != null)
            {
                return site.GetService(serviceType);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the control is not sited.
        /// </summary>
        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                ISite site = _gv.Site;
                if (site == null)
                {
                    return null;
                }

                return site.Container;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return _gv; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Sends the change notification for the property in _pd and records the outcome in
        /// _componentChanged. The result is false when no service is found or the change is
        /// refused.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            bool result = false;
            if (ccs != null)
            {
                try
                {
                    ccs.OnComponentChanging(_gv, _pd);
                    result = true;
                }
                catch (InvalidOperationException ex)
                {
                    DisplayError(ex);
                }
            }

            _componentChanged = result;
            return result;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (ccs != null)
            {
                ccs.OnComponentChanged(_gv, _pd, null, null);
            }
        }

        #endregion

        #region IWindowsFormsEditorService implementation

        /// <summary>
        /// These two members are empty: drop-down editors get no UI through this designer, and only
        /// ShowDialog does any work.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        /// <summary>
        /// The dialog is shown modally without an owner window, and its result is passed back to
        /// the calling editor.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        #endregion

        #region GanttViewActionList

        /// <summary>
        /// Builds the smart-tag items and forwards each method item to the designer's private
        /// method of the same name, or sets properties on the control directly.
        /// </summary>
        private class GanttViewActionList : DesignerActionList
        {
            private GanttViewDesigner _designer;
            private RenvaLin _gv;

            // action list constructor
            internal GanttViewActionList(GanttViewDesigner designer)
                : base(designer._gv)
            {
                _designer = designer;
                _gv = designer._gv;
            }

            // add actions to action list
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection actions = new DesignerActionItemCollection();
                // Items are bound to this class's members by name through reflection, so each
                // string must match a public member below exactly. All but the two dock items are
                // also published as designer verbs (last argument true).
                actions.Add(new DesignerActionPropertyItem("VisualStyle", C1.Win.RenvaLin.Localization.Strings.Design.VisualStyle, "Appearance"));
                actions.Add(new DesignerActionMethodItem(this, "EditBarStyles", C1.Win.RenvaLin.Localization.Strings.Design.EditBarStyles, "Project", true));
                actions.Add(new DesignerActionMethodItem(this, "EditCalendars", C1.Win.RenvaLin.Localization.Strings.Design.EditCalendars, "Project", true));
                actions.Add(new DesignerActionMethodItem(this, "EditColumns", C1.Win.RenvaLin.Localization.Strings.Design.EditColumns, "Project", true));
                actions.Add(new DesignerActionMethodItem(this, "EditResources", C1.Win.RenvaLin.Localization.Strings.Design.EditResources, "Project", true));
                actions.Add(new DesignerActionMethodItem(this, "EditTasks", C1.Win.RenvaLin.Localization.Strings.Design.EditTasks, "Project", true));
                actions.Add(new DesignerActionMethodItem(this, "LoadXml", C1.Win.RenvaLin.Localization.Strings.Design.LoadFromXml, "XML", true));
                actions.Add(new DesignerActionMethodItem(this, "SaveXml", C1.Win.RenvaLin.Localization.Strings.Design.SaveAsXml, "XML", true));
                // Only None and Fill produce a dock item; any other Dock value, such as Top, shows
                // neither Dock nor Undock.
                if (_gv.Dock == DockStyle.None)
                {
                    actions.Add(new DesignerActionMethodItem(this, "DockInParent", C1.Win.RenvaLin.Localization.Strings.Design.DockInParentContainer, "Info", false));
                }
                else if (_gv.Dock == DockStyle.Fill)
                {
                    actions.Add(new DesignerActionMethodItem(this, "UndockInParent", C1.Win.RenvaLin.Localization.Strings.Design.UndockInParentContainer, "Info", false));
                }
                actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1.Win.RenvaLin.Localization.Strings.Design.AboutRenvaLin, "Info", true));
                return actions;
            }

            // edit columns
            public void EditColumns()
            {
                _designer.EditColumns();
            }

            // edit calendars
            public void EditCalendars()
            {
                _designer.EditCalendars();
            }

            // edit tasks
            public void EditTasks()
            {
                _designer.EditTasks();
            }

            // edit bar styles
            public void EditBarStyles()
            {
                _designer.EditBarStyles();
            }

            // edit resources
            public void EditResources()
            {
                _designer.EditResources();
            }

            // style of the entire control
            public VisualStyle VisualStyle
            {
                get
                {
                    return _gv.VisualStyle;
                }
                set
                {
                    // Setting the value through the property descriptor lets the designer record
                    // the change, instead of assigning _gv.VisualStyle directly. If the property
                    // is not found, the value is ignored.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_gv).Find("VisualStyle", false);
                    if (pd != null)
                    {
                        pd.SetValue(_gv, value);
                    }
                }
            }

            // load gantt view from xml file
            public void LoadXml()
            {
                _designer.LoadXml();
            }

            // save gantt view to xml file
            public void SaveXml()
            {
                _designer.SaveXml();
            }

            // show "about box"
            public void ShowAboutBox()
            {
                _designer.ShowAboutBox();
            }

            // dock gantt view
            public void DockInParent()
            {
                // Sets Fill through the descriptor so the change is recorded. After the panel is
                // rebuilt, the item shown switches from Dock to Undock.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_gv).Find("Dock", false);
                if (pd != null)
                {
                    pd.SetValue(_gv, DockStyle.Fill);
                }
            }

            // undock gantt view
            public void UndockInParent()
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_gv).Find("Dock", false);
                if (pd != null)
                {
                    pd.SetValue(_gv, DockStyle.None);
                }
            }
        }

        #endregion
    }

    #endregion
}
