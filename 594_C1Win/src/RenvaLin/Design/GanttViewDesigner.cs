/*
 * Supplies design-time behavior for the RenvaLin control. When a new instance is dropped, it seeds
 * working hours, 60 blank tasks, a fixed set of columns and timescale formats that depend on the
 * culture. It also offers smart-tag commands for editing collections, loading and saving XML,
 * docking and the about box. The nested action list forwards each command to the designer's
 * private method of the same name. Those methods run a CollectionEditor with the designer itself
 * as service provider and type descriptor context, so the editor's dialogs and change
 * notifications come back through the interface members here. Initialize must run first, because
 * it caches the control and the host services that later members read.
 */
using System;
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;

using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;

namespace C1.Win.RenvaLin.Design
{
	[DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class GanttViewDesigner : ControlDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
        /// <summary>
        /// The designed control, assigned in Initialize. Hit testing, the action lists, the UI
        /// commands and the context members all act on it.
        /// </summary>
        RenvaLin _gv;

        /// <summary>
        /// Descriptor of the collection property whose editor is open. Each Edit method sets it
        /// before calling EditValue, so the ITypeDescriptorContext members report and notify the
        /// right property.
        /// </summary>
        PropertyDescriptor _pd;
		/// <summary>
		/// Host services cached by Initialize. They stay null when the component is inherited
		/// read-only or has no site or host.
		/// </summary>
		ISelectionService _ss;
        IComponentChangeService _ccs;
        IDesignerHost _dh;
        /// <summary>
        /// Set by ITypeDescriptorContext.OnComponentChanging when the change notification succeeds.
        /// EditTasks reads and clears it after the task editor closes.
        /// </summary>
        bool _componentChanged;

        public override void Initialize(IComponent component)
        {
            // The cast throws if the designer is attached to any component that is not a
            // RenvaLin.
            _gv = (RenvaLin)component;
            base.Initialize(component);

            // Services are looked up only for a component that is not inherited read-only.
            // Otherwise the fields remain null, and GetHitTest falls through to the base behavior.
            if (this.InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
            {
                ISite site = _gv.Site;
                if (site != null)
                {
                    _dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                    if (_dh != null)
                    {
                        _ccs = (IComponentChangeService)_dh.GetService(typeof(IComponentChangeService));
                        _ss = (ISelectionService)_dh.GetService(typeof(ISelectionService));
                    }
                }
            }
        }


		public override void InitializeNewComponent(IDictionary defaultValues)
		{// set initial values for new instance being dropped onto the form/container
            // The control is hidden while defaults are applied and shown again at the end. Tasks
            // are added between BeginInit and EndInit, and columns and scales are set between
            // BeginUpdate and EndUpdate.
            _gv.Visible = false;
            ((ISupportInitialize)_gv).BeginInit();
			base.InitializeNewComponent(defaultValues);

			// WorkingTimes
			TimeInterval ti1 = _gv.DefaultWorkingTimes.Interval_1;
			ti1.From = new DateTime(1, 1, 1, 9, 0, 0);
			ti1.To = new DateTime(1, 1, 1, 13, 0, 0);
			ti1.Empty = false;
			TimeInterval ti2 = _gv.DefaultWorkingTimes.Interval_2;
			ti2.From = new DateTime(1, 1, 1, 14, 0, 0);
			ti2.To = new DateTime(1, 1, 1, 18, 0, 0);
			ti2.Empty = false;

			// Tasks
            for (int i = 0; i < 60; i++)
			{
                // The new control starts with 60 blank tasks.
                _gv.Tasks.Add(new Task());
			}
            ((ISupportInitialize)_gv).EndInit();
            _gv.BeginUpdate();

			// Columns
			TaskPropertyColumn c;
			// The order of the Add calls is the order of columns in the collection: Name,
			// Duration, then twelve more. Each column is added to the collection before its
			// Property is set, and all but the first two are created hidden.
			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.Name;

			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.Duration;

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
			c.Property = TaskProperty.Predecessors;
			c.Visible = false;

			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.Successors;
			c.Visible = false;

			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.EarlyStart;
			c.Visible = false;

			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.LateStart;
			c.Visible = false;

			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.LateFinish;
			c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.EarlyFinish;
            c.Visible = false;

			c = new TaskPropertyColumn();
			_gv.Columns.Add(c);
			c.Property = TaskProperty.Complete;
			c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.ActualStart;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.TotalFloat;
            c.Visible = false;

            c = new TaskPropertyColumn();
            _gv.Columns.Add(c);
            c.Property = TaskProperty.ActualDuration;
            c.Visible = false;
			// Scales
			ScaleTier middleTier = _gv.Timescale.MiddleTier;
			// The middle tier counts weeks and the bottom tier centers its labels; both tiers are
			// made visible before their formats are chosen below.
			middleTier.Units = TimescaleUnits.Weeks;
			middleTier.Visible = true;
			ScaleTier bottomTier = _gv.Timescale.BottomTier;
			bottomTier.Align = ScaleLabelAlignment.Center;
			bottomTier.Visible = true;
			// Formats are chosen by the prefix of the control's culture name. For example, "ko-KR"
			// starts with "ko" and gets the Korean suffix, while "en-US" falls to the last branch
			// with "nnnn d" and "w". Chinese and Japanese get identical formats.
			string cn = _gv.CultureInfo.Name;
			if (cn.StartsWith("ko"))
			{// Korean
				middleTier.Format = "nnnn d'일'";
				bottomTier.Format = "ww";
			}
			else if (cn.StartsWith("zh"))
			{// Chinese
				middleTier.Format = "nnnn d'日'";
				bottomTier.Format = "ww";
			}
			else if (cn.StartsWith("ja"))
			{// Japanese
				middleTier.Format = "nnnn d'日'";
				bottomTier.Format = "ww";
			}
			else
			{// Others
				middleTier.Format = "nnnn d";
				bottomTier.Format = "w";
			}
			_gv.EndUpdate();
            _gv.Visible = true;
		}

		/// <summary>
		/// Receives a screen point, which is converted to client coordinates. It returns true, so
		/// the control itself handles the mouse, only when the point is on the splitter and the
		/// control is already selected. Otherwise the default behavior applies, so a first click
		/// still selects the control.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
            if (_gv != null && _ss != null)
            {
                Point p = _gv.PointToClient(point);
                if (_gv.GetSplitterBounds().Contains(p))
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

		public override DesignerActionListCollection ActionLists
		{
			get
			{
                // Built anew on each read: the control's own list and the localization list come
                // first, followed by any lists from the base designer.
                DesignerActionListCollection acts = new DesignerActionListCollection(new DesignerActionList[] { new GanttViewActionList(this), new C1.Win.Localization.Design.LocalizeActionList(_gv, this) });
				acts.AddRange(base.ActionLists);
				return acts;
			}
		}

        #region UI methods

        /// <summary>
        /// Each Edit method follows one pattern. It finds the property descriptor by name, closes
        /// the smart-tag panel, then runs the property's editor modally with this designer as both
        /// context and provider. Nothing happens if the property is not found.
        /// </summary>
        void EditColumns()
        {
            // _pd is set before EditValue, because the editor's change notifications read it
            // through ITypeDescriptorContext.PropertyDescriptor.
            _pd = TypeDescriptor.GetProperties(_gv).Find("Columns", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor).EditValue(this, this, _gv.Columns);
            }
        }

        void EditCalendars()
        {
            _pd = TypeDescriptor.GetProperties(_gv).Find("CustomCalendars", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor).EditValue(this, this, _gv.CustomCalendars);
            }
        }

        void EditTasks()
        {
            _pd = TypeDescriptor.GetProperties(_gv).Find("Tasks", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor).EditValue(this, this, _gv.Tasks);
                // This is true only if the editor raised OnComponentChanging through this context
                // and the notification succeeded. In that case the control's nonpublic
                // ApplyCurrentFilter runs by reflection, and the call is skipped silently if no
                // such method exists. The flag is then reset so the next edit starts clear.
                if (_componentChanged)
                {
                    MethodInfo method = _gv.GetType().GetMethod("ApplyCurrentFilter", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (method != null)
                        method.Invoke(_gv, null);
                    _componentChanged = false;
                }

            }
        }

        void EditBarStyles()
        {
            _pd = TypeDescriptor.GetProperties(_gv).Find("BarStyles", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor).EditValue(this, this, _gv.BarStyles);
            }
        }

        void EditResources()
        {
            _pd = TypeDescriptor.GetProperties(_gv).Find("Resources", false);
            if (_pd != null)
            {
                HideUI();
                (_pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor).EditValue(this, this, _gv.Resources);
            }
        }

        void LoadXml()
        {
            // Asks for a file, then wraps the load in changing and changed notifications so the
            // host sees it as one change to the control. A refused changing notification abandons
            // the load. If loading throws, the error message is shown, but Changed is still
            // raised.
            HideUI();
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.Filter = C1.Win.RenvaLin.Localization.Strings.GanttView.FileNameFilter;
                dlg.Title = Localization.Strings.Design.LoadFromXml;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (!Changing(_gv, null))
                        return;

                    try
                    {
                        _gv.LoadXml(dlg.FileName);
                    }
                    catch
                    {
                        MessageBox.Show(Localization.Strings.GanttView.BadXml, dlg.Title);
                    }
                    Changed(_gv, null);
                }
            }
        }

        void SaveXml()
        {
            // Saving does not modify the control, so no change notifications are raised.
            // "ganttview" is only the suggested file name, and exceptions from SaveXml are not
            // caught here.
            HideUI();
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.FileName = "ganttview";
                dlg.Filter = Localization.Strings.GanttView.FileNameFilter;
                dlg.Title = Localization.Strings.Design.SaveAsXml;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _gv.SaveXml(dlg.FileName);
                }
            }
        }

        void ShowAboutBox()
        {
            HideUI();
            _gv.ShowAboutBox();
        }

        void HideUI()
        {
            // Closes the smart-tag panel before a modal dialog opens. It does nothing when the
            // control has no site or the service is unavailable.
            ISite site = _gv.Site;
            if (site != null)
            {
                DesignerActionUIService svc = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
                if (svc != null)
                {
                    svc.HideUI(_gv);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// When the change service refuses the change by throwing InvalidOperationException, this
        /// shows the error and returns false. Callers must then skip the change and not call
        /// Changed.
        /// </summary>
        bool Changing(Component component, PropertyDescriptor pd)
        {
            try
            {
                _ccs.OnComponentChanging(component, pd);
            }
            catch (InvalidOperationException ex)
            {
                DisplayError(ex);
                return false;
            }
            return true;
        }

        void Changed(Component component, PropertyDescriptor pd)
        {
            // this notifies that the command *finished* executing
            // in fact this is when all property values have been updated according to the command
            _ccs.OnComponentChanged(component, pd, null, null);
        }
        #endregion

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            // Editors opened with this designer as provider get the designer itself as their
            // editor service. Every other request goes to the control's site, or yields null when
            // there is no site.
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

        #endregion

        #region ITypeDescriptorContext Members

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

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            
            // The change service comes through the inherited designer GetService rather than the
            // cached _ccs. The result is also stored in _componentChanged so EditTasks can tell
            // whether the task editor made a change.
            IComponentChangeService svc = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            bool ok = false;
            if (svc != null)
            {
                try
                {
                    svc.OnComponentChanging(_gv, _pd);                    
                    ok = true;
                }
                catch (InvalidOperationException ex)
                {
                    DisplayError(ex);
                }
            }
            _componentChanged = ok;
            return ok;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            IComponentChangeService svc = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            if (svc != null)
            {
                // Pairs with OnComponentChanging for the property in _pd, with old and new values
                // passed as null.
                svc.OnComponentChanged(_gv, _pd, null, null);
            }
        }

        #endregion

        #region IWindowsFormsEditorService Members

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // Collection editors show their forms through this method, modally.
            return dialog.ShowDialog();
        }


        #endregion

		/// <summary>
		/// The method items name this list's public methods by string, so each string must match a
		/// method name here. Each method forwards to the designer's private method of the same
		/// name.
		/// </summary>
		[DoNotObfuscateType, Obfuscation(Exclude=true, ApplyToMembers=true)]
		class GanttViewActionList : DesignerActionList
		{
			private GanttViewDesigner _designer;
			private RenvaLin _gv;

            internal GanttViewActionList(GanttViewDesigner designer)
                : base(designer._gv)
			{
				this._designer = designer;
                this._gv = designer._gv;
			}

			/// <summary>
			/// Rebuilt on each call; a true fourth argument also exposes the item as a designer
			/// verb. The dock item depends on the current Dock: None offers DockInParent, Fill
			/// offers UndockInParent, and any other value shows neither.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
                DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
                actionItems.Add(new DesignerActionPropertyItem("VisualStyle", Localization.Strings.Design.VisualStyle, "Appearance"));
                actionItems.Add(new DesignerActionMethodItem(this, "EditBarStyles", Localization.Strings.Design.EditBarStyles, "Project", true));
                actionItems.Add(new DesignerActionMethodItem(this, "EditCalendars", Localization.Strings.Design.EditCalendars, "Project", true));
                actionItems.Add(new DesignerActionMethodItem(this, "EditColumns", Localization.Strings.Design.EditColumns, "Project", true));
                actionItems.Add(new DesignerActionMethodItem(this, "EditResources", Localization.Strings.Design.EditResources, "Project", true));
                actionItems.Add(new DesignerActionMethodItem(this, "EditTasks", Localization.Strings.Design.EditTasks, "Project", true));
                actionItems.Add(new DesignerActionMethodItem(this, "LoadXml", Localization.Strings.Design.LoadFromXml, "XML", true));
                actionItems.Add(new DesignerActionMethodItem(this, "SaveXml", Localization.Strings.Design.SaveAsXml, "XML", true));
                if (_gv.Dock == DockStyle.None)
                {
                    actionItems.Add(new DesignerActionMethodItem(this, "DockInParent", Localization.Strings.Design.DockInParentContainer, "Info", false));
                }
                else if (_gv.Dock == DockStyle.Fill)
                {
                    actionItems.Add(new DesignerActionMethodItem(this, "UndockInParent", Localization.Strings.Design.UndockInParentContainer, "Info", false));
                }
                actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox", Localization.Strings.Design.AboutRenvaLin, "Info", true));
                return actionItems;
			}

            public void EditColumns()
            {
                _designer.EditColumns();
            }

            public void EditCalendars()
            {
                _designer.EditCalendars();
            }

            public void EditTasks()
            {
                _designer.EditTasks();
            }

            public void EditBarStyles()
            {
                _designer.EditBarStyles();
            }

            public void EditResources()
            {
                _designer.EditResources();
            }

            public VisualStyle VisualStyle
            {
                get
                {
                    return _gv.VisualStyle;
                }
                set
                {
                    // The value is set through its property descriptor rather than directly, so
                    // the host's change notifications see the new value.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_gv).Find("VisualStyle", false);
                    if (pd != null)
                    {
                        pd.SetValue(_gv, value);
                    }
                }
            }


            public void LoadXml()
            {
                _designer.LoadXml();
            }

            public void SaveXml()
            {
                _designer.SaveXml();
            }

            public void ShowAboutBox()
            {
                _designer.ShowAboutBox();
            }

            public void DockInParent()
            {
                // Like VisualStyle, Dock is set through its descriptor. The next time the items
                // are built, the panel offers UndockInParent instead.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_gv).Find("Dock", false);
                if (pd != null)
                {
                    pd.SetValue(_gv, DockStyle.Fill);
                }
            }

            public void UndockInParent()
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_gv).Find("Dock", false);
                if (pd != null)
                {
                    pd.SetValue(_gv, DockStyle.None);
                }
            }
        }        
    }
}
