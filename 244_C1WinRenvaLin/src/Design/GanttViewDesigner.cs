/*
 * Design-time support for the RenvaLin control. A newly dropped control is seeded with default
 * working hours, 60 blank tasks, a column set and timescale formats. A smart-tag list then offers
 * collection editors, XML load and save, the visual style and a fill-dock toggle. Initialize must
 * run first, because it caches the host, change and selection services that hit testing and the
 * XML load path use. The designer also acts as the service provider, type descriptor context and
 * editor service handed to each collection editor, so _pd and _componentChanged carry state from
 * an Edit method into those interface members and back.
 */
namespace C1.Win.RenvaLin.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Collections;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using C1.Win.Localization.Design;
    using System.Drawing;

    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class GanttViewDesigner : ControlDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private RenvaLin _gv;
		/// <summary>
		/// Descriptor of the collection property being edited. Each Edit method sets it before
		/// opening the editor, and the type descriptor context members report it.
		/// </summary>
		private PropertyDescriptor _pd;
		/// <summary>
		/// These three service references stay null when the component is inherited read-only or
		/// has no site.
		/// </summary>
		private ISelectionService _ss;
		private IComponentChangeService _ccs;
		private IDesignerHost _dh;
        /// <summary>
        /// Set by ITypeDescriptorContext.OnComponentChanging when a change notification succeeds;
        /// EditTasks reads it and clears it after its editor closes.
        /// </summary>
        private bool _componentChanged = false;

		public override void Initialize(IComponent component)
		{
			_gv = component as RenvaLin;
			base.Initialize(component);

            // Services are fetched only for a component that is not inherited read-only and is
            // sited, through the designer host taken from the site.
            if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				ISite site = _gv.Site;
				if (site != null)
				{
					_dh = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (_dh != null)
					{
						_ccs = _dh.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
						_ss = _dh.GetService(typeof(ISelectionService)) as ISelectionService;
					}
				}
			}
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// The control stays hidden while its defaults are set. Tasks are added inside
			// BeginInit/EndInit, columns and the timescale inside BeginUpdate/EndUpdate, and the
			// control is shown only at the end.
			_gv.Visible = false;
			((ISupportInitialize)_gv).BeginInit();
			base.InitializeNewComponent(defaultValues);

			DefaultWorkingTimes dwt = _gv.DefaultWorkingTimes;
			TimeInterval ti1 = dwt.Interval_1;
			// The date part is fixed at January 1 of year 1; the two intervals give working hours
			// of 9:00 to 13:00 and 14:00 to 18:00.
			ti1.From = new DateTime(1, 1, 1, 9, 0, 0);
			ti1.To = new DateTime(1, 1, 1, 13, 0, 0);
			ti1.Empty = false;

			TimeInterval ti2 = dwt.Interval_2;
			ti2.From = new DateTime(1, 1, 1, 14, 0, 0);
			ti2.To = new DateTime(1, 1, 1, 18, 0, 0);
			ti2.Empty = false;

			// Seeds the new control with 60 blank Task objects.
			for (int i = 0; i < 60; i++)
			{
				_gv.Tasks.Add(new Task());
			}

			((ISupportInitialize)_gv).EndInit();

			_gv.BeginUpdate();
			TaskPropertyColumn col;
			// Each column is added to the collection before its Property is set. Mode and Name
			// keep their default Visible value, and the twelve columns after them are hidden.
			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Mode;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Name;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Duration;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.DurationUnits;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Start;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Finish;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.PercentComplete;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.ConstraintType;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.ConstraintDate;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Predecessors;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Deadline;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Calendar;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.ResourceNames;
			col.Visible = false;

			col = new TaskPropertyColumn(); _gv.Columns.Add(col);
			col.Property = TaskProperty.Notes;
			col.Visible = false;

			// The middle tier counts in weeks, the bottom tier is centered, and both are made
			// visible.
			ScaleTier mt = _gv.Timescale.MiddleTier;
			mt.Units = TimescaleUnits.Weeks;
			mt.Visible = true;

			ScaleTier bt = _gv.Timescale.BottomTier;
			bt.Align = ScaleLabelAlignment.Center;
			bt.Visible = true;

			// Formats are chosen by the prefix of the culture name, so "ja-JP" takes the third
			// branch. The "zh" and "ja" branches set identical formats, and any culture not
			// starting with "ko", "zh" or "ja" gets "nnnn d" and "w".
			string cvt = _gv.CultureInfo.Name;
			if (cvt.StartsWith("ko"))
			{
				mt.Format = "nnnn d'일'";
				bt.Format = "ww";
			}
			else if (cvt.StartsWith("zh"))
			{
				mt.Format = "nnnn d'日'";
				bt.Format = "ww";
			}
			else if (cvt.StartsWith("ja"))
			{
				mt.Format = "nnnn d'日'";
				bt.Format = "ww";
			}
			else
			{
				mt.Format = "nnnn d";
				bt.Format = "w";
			}
			_gv.EndUpdate();
			_gv.Visible = true;
		}

		protected override bool GetHitTest(Point point)
		{
			// Returns true, sending the mouse to the control itself, only when the point lies
			// inside the splitter bounds and the control is among the selected components. Any
			// other point, or a missing selection service, falls back to the base behavior. The
			// point is converted to client coordinates before the bounds test.
			if (_gv != null && _ss != null)
			{
				Point clientPt = _gv.PointToClient(point);
				if (_gv.GetSplitterBounds().Contains(clientPt))
				{
					foreach (object sel in _ss.GetSelectedComponents())
					{
						if (sel as IComponent == _gv)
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
				// A new collection is built on each read: this designer's list first, then the
				// localization list, then whatever the base designer supplies.
				DesignerActionListCollection _al = new DesignerActionListCollection();
				_al.Add(new GanttViewActionList(this));
				_al.Add(new LocalizeActionList(_gv, this));
				_al.AddRange(base.ActionLists);
				return _al;
			}
		}

		/// <summary>
		/// Stores the Columns descriptor in _pd for the context members and closes the smart-tag
		/// panel. It then runs the property's collection editor, passing this designer as both the
		/// context and the service provider.
		/// </summary>
		private void EditColumns()
		{
			// Get the Columns 
			_pd = TypeDescriptor.GetProperties(_gv).Find("Columns", false);
			// Retrieve an editor for the collection 
			if (_pd != null)
			{
				HideUI();
				CollectionEditor cte = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				cte.EditValue(this, this, _gv.Columns);
			}
		}

		/// <summary>
		/// Same sequence as EditColumns, applied to CustomCalendars.
		/// </summary>
		private void EditCalendars()
		{
			// Get the CustomCalendars 
			_pd = TypeDescriptor.GetProperties(_gv).Find("CustomCalendars", false);
			// Retrieve an editor for the collection 
			if (_pd != null)
			{
				HideUI();
				CollectionEditor cte = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				cte.EditValue(this, this, _gv.CustomCalendars);
			}
		}

		/// <summary>
		/// Same sequence as EditColumns, applied to Tasks, plus a refresh step afterward when the
		/// editor raised a change.
		/// </summary>
		private void EditTasks()
		{
			_pd = TypeDescriptor.GetProperties(_gv).Find("Tasks", false);
			// Retrieve an editor for the collection 
			if (_pd != null)
			{
				HideUI();
				CollectionEditor cte = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				cte.EditValue(this, this, _gv.Tasks);

			    // If OnComponentChanging succeeded during the edit, the control's non-public
			    // ApplyCurrentFilter is looked up by reflection and invoked when found. The flag
			    // is then reset so the next edit starts from false.
			    if (this._componentChanged == true)
			    {
			        System.Reflection.MethodInfo applyCurrentFilter = _gv.GetType().GetMethod(
			            "ApplyCurrentFilter", System.Reflection.BindingFlags.NonPublic 
			            | System.Reflection.BindingFlags.Instance);

                    if (applyCurrentFilter != null)
                        applyCurrentFilter.Invoke(_gv, null);

			        this._componentChanged = false;
			    }
			}
		}

		/// <summary>
		/// Same sequence as EditColumns, applied to BarStyles.
		/// </summary>
		private void EditBarStyles()
		{
			_pd = TypeDescriptor.GetProperties(_gv).Find("BarStyles", false);
			// Retrieve an editor for the collection 
			if (_pd != null)
			{
				HideUI();
				CollectionEditor cte = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				cte.EditValue(this, this, _gv.BarStyles);
			}
		}

		/// <summary>
		/// Same sequence as EditColumns, applied to Resources.
		/// </summary>
		private void EditResources()
		{
			_pd = TypeDescriptor.GetProperties(_gv).Find("Resources", false);
			// Retrieve an editor for the collection 
			if (_pd != null)
			{
				HideUI();
				CollectionEditor cte = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				cte.EditValue(this, this, _gv.Resources);
			}
		}

		private void LoadXml()
		{
			HideUI();

			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = C1.Win.RenvaLin.Localization.Strings.GanttView.FileNameFilter;
				dlg.Title = C1.Win.RenvaLin.Localization.DesignStrings.LoadFromXml;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The change notification is raised before loading. If the change service
					// throws InvalidOperationException, Changing has already shown the error and
					// the load is skipped.
					if (Changing(_gv, null) == false)
						return;
					try
					{
						_gv.LoadXml(dlg.FileName);
					}
					catch
					{
						// A load failure shows the BadXml message instead of propagating. Changed
						// is still raised afterward, so the designer treats the control as
						// modified either way.
						MessageBox.Show(C1.Win.RenvaLin.Localization.Strings.GanttView.BadXml,
							dlg.Title);
					}
					Changed(_gv, null);
				}
			}
		}

		/// <summary>
		/// Writes the control to the chosen file, suggesting the name ganttview with an .xml
		/// extension; no change notifications are raised.
		/// </summary>
		private void SaveXml()
		{
			HideUI();

			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.FileName = "ganttview";
				dlg.Filter = C1.Win.RenvaLin.Localization.Strings.GanttView.FileNameFilter;
				dlg.Title = C1.Win.RenvaLin.Localization.DesignStrings.SaveAsXml;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_gv.SaveXml(dlg.FileName);
				}
			}
		}

		private void ShowAboutBox()
		{
			HideUI();
			_gv.ShowAboutBox();
		}

		/// <summary>
		/// Closes the smart-tag panel for the control when the site provides a
		/// DesignerActionUIService, before a dialog or editor is opened.
		/// </summary>
		private void HideUI()
		{
			ISite site = _gv.Site;
			if (site != null)
			{
				DesignerActionUIService duis =
					(DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
				if (duis != null)
				{
					duis.HideUI(_gv);
				}
			}
		}

		/// <summary>
		/// Returns false after showing the error when the change service rejects the change with
		/// InvalidOperationException; other exceptions propagate to the caller.
		/// </summary>
		private bool Changing(System.ComponentModel.Component component, PropertyDescriptor pd)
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

		private void Changed(System.ComponentModel.Component component, PropertyDescriptor pd)
		{
			// Null old and new values report that the component changed without giving member
			// values.
			_ccs.OnComponentChanged(component, pd, null, null);
		}

		#region IServiceProvider Members
		/// <summary>
		/// Requests for IWindowsFormsEditorService are answered with this designer, which is how
		/// the collection editors reach ShowDialog below. Every other service comes from the
		/// control's site, or is null when the control is unsited.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			else
			{
				ISite site = _gv.Site;
				if (site != null)
				{
					return site.GetService(serviceType);
				}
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

		/// <summary>
		/// Records in _componentChanged whether the notification succeeded, and EditTasks checks it
		/// after its editor closes. A missing service or an InvalidOperationException leaves both
		/// the result and the flag false.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService cxs =
				(IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool res = false;
			if (cxs != null)
			{
				try
				{
					cxs.OnComponentChanging(_gv, _pd);
					res = true;
				}
				catch (InvalidOperationException ex)
				{
					DisplayError(ex);
				}
			}
            _componentChanged = res;
			return res;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService cxs =
				(IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (cxs != null)
			{
				cxs.OnComponentChanged(_gv, _pd, null, null);
			}
		}
		#endregion

		#region IWindowsFormsEditorService Members
		/// <summary>
		/// Drop-down requests do nothing here; editors opened through this designer can show UI
		/// only as modal dialogs through ShowDialog.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}
		#endregion

		[SmartAssembly.Attributes.DoNotObfuscateType]
        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		private class GanttViewActionList : DesignerActionList
		{
			GanttViewDesigner _designer;
			RenvaLin _gv;
			internal GanttViewActionList(GanttViewDesigner designer)
				: base(designer._gv)
			{
				_designer = designer;
				_gv = designer._gv;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection _actionItems = new DesignerActionItemCollection();

				_actionItems.Add(new DesignerActionPropertyItem("VisualStyle", 
					C1.Win.RenvaLin.Localization.DesignStrings.VisualStyle, "Appearance"));

				_actionItems.Add(new DesignerActionMethodItem(this, "EditBarStyles",
					C1.Win.RenvaLin.Localization.DesignStrings.EditBarStyles, "Project", true));
				_actionItems.Add(new DesignerActionMethodItem(this, "EditCalendars",
					C1.Win.RenvaLin.Localization.DesignStrings.EditCalendars, "Project", true));
				_actionItems.Add(new DesignerActionMethodItem(this, "EditColumns",
					C1.Win.RenvaLin.Localization.DesignStrings.EditColumns, "Project", true));
				_actionItems.Add(new DesignerActionMethodItem(this, "EditResources",
					C1.Win.RenvaLin.Localization.DesignStrings.EditResources, "Project", true));
				_actionItems.Add(new DesignerActionMethodItem(this, "EditTasks",
					C1.Win.RenvaLin.Localization.DesignStrings.EditTasks, "Project", true));

				_actionItems.Add(new DesignerActionMethodItem(this, "LoadXml",
					C1.Win.RenvaLin.Localization.DesignStrings.LoadFromXml, "XML", true));
				_actionItems.Add(new DesignerActionMethodItem(this, "SaveXml",
					C1.Win.RenvaLin.Localization.DesignStrings.SaveAsXml, "XML", true));

				// Only one dock action appears, chosen from the current Dock value, and none at
				// all for other dock styles such as Top.
				if (_gv.Dock == DockStyle.None)
				{
					_actionItems.Add(new DesignerActionMethodItem(this, "DockInParent",
						C1.Win.RenvaLin.Localization.DesignStrings.DockInParentContainer, "Info", false));
				}
				else if (_gv.Dock == DockStyle.Fill)
				{
					_actionItems.Add(new DesignerActionMethodItem(this, "UndockInParent",
						C1.Win.RenvaLin.Localization.DesignStrings.UndockInParentContainer, "Info", false));
				}

				_actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox",
					C1.Win.RenvaLin.Localization.DesignStrings.AboutRenvaLin, "Info", true));

				return _actionItems;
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
				get { return _gv.VisualStyle; }
				set
				{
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
