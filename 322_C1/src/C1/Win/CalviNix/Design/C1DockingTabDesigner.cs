/*
 * Gives the docking tab control its design-time behaviour. The designer keeps AutoHiding and
 * SelectedIndex as shadow properties: the design surface shows the control with auto-hide off and
 * a valid page selected, while the stored values are what gets serialized. It builds a glyph
 * controller and a main floatie toolbar whose buttons add pages or open property drop-downs. It
 * listens to the component change service to rebuild glyphs, to forward TabPages changes as
 * Controls changes and to apply dock defaults when the control moves into a CalviNixDock. The
 * action list edits control properties through TypeDescriptor, and the collection editor batches
 * page replacement between BeginUpdate and EndUpdate.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Win.CalviNix.Localization;
using dd = C1.Util.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Represents the designer for the C1DockingTab control.
	/// </summary>
	internal class C1DockingTabDesigner : System.Windows.Forms.Design.ParentControlDesigner, BarDesignerBridge, IBarDesignerHost, IFloatieHost, IServiceProvider, IInheritanceInfo
	{
		/// <summary>
		/// When false, AllowHitTest returns false, so glyphs and the floatie stop responding; only
		/// the action list's EnableUI item changes it.
		/// </summary>
		internal bool _enableUI = true;

		/// <summary>
		/// Handled in WndProc so right-clicks select the right component before the designer's
		/// context menu opens.
		/// </summary>
		private const int WM_CONTEXTMENU = 0x007B;

		// fields
		private DesignerActionListCollection _actionLists;
		private IDesignerHost _designerHost;
		private IComponentChangeService _componentChangeService;
		private DesignerVerbCollection _verbs;
		private ISelectionService _selectionService;
		private C1DockingTab _dockingTab;
		/// <summary>
		/// Set only by InitializeNewComponent; OnParentChangedCore reads it to show the dock alert
		/// once for a freshly dropped control, then clears it.
		/// </summary>
		private bool _new;
		/// <summary>
		/// Carries state from ComponentChanging to ComponentChanged on a CalviNixDock's Controls:
		/// true when the tab was not inside a CalviNixDock before the change.
		/// </summary>
		private bool _parentChanging;
		/// <summary>
		/// Owns the glyph list and drop-down tool windows; created in InitializeFloatieSupport,
		/// released in Dispose, and null before and after that span.
		/// </summary>
		private GlyphController _manager;
		private dd.Floaties.MainFloatie _mainFloatie;

		// constructor
		public C1DockingTabDesigner()
		{
		}

		#region Designer overrides

		/// <summary>
		/// The services are fetched once here and cached, since every later handler relies on them.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			_designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			_componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			_selectionService = (ISelectionService)GetService(typeof(ISelectionService));

			if (component != null)
				_dockingTab = component as C1DockingTab;

			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
				_componentChangeService.ComponentAdded += new ComponentEventHandler(_componentChangeService_ComponentAdded);
			}

			EnableDragDrop(false);
			
			// The real AutoHiding value moves into the shadow property and the control itself is
			// switched off, so it stays fully visible on the design surface while the designer
			// property still reports and serializes the stored value.
			this.AutoHiding = ((C1DockingTab)component).AutoHiding;
			((C1DockingTab)component).AutoHiding = false;
			
			// A negative index, for example -1 on a control without pages, is clamped to 0; the
			// SelectedIndex setter then writes both the control and the shadow.
			int l = ((C1DockingTab)component).SelectedIndex;
			if (l < 0) l = 0;

			this.SelectedIndex = l;

			// Glyph support must exist before LoadComplete fires, because DesignerHostLoadComplete
			// rebuilds glyphs through _manager.
			InitializeFloatieSupport();
			
			if (_designerHost != null)
				_designerHost.LoadComplete += new EventHandler(DesignerHostLoadComplete);
		}

		/// <summary>
		/// Handlers are detached before the objects that raise them are dropped, so no event
		/// reaches a disposed designer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_mainFloatie != null)
				{
					_mainFloatie.Dispose();
					_mainFloatie = null;
				}

				if (_manager != null)
				{
					_manager.ToolWindowShowing -= new EventHandler(_manager_BeforeShowForm);
					_manager.ToolWindowClosed -= new EventHandler(_manager_AfterHideForm);
					_manager.Dispose();
					// Refreshing is attached in DesignerHostLoadComplete or InitializeNewComponent
					// and detached here together with the manager it feeds.
					_dockingTab.Refreshing -= new EventHandler(_dockingTab_Refreshed);
					_manager = null;
				}

				if (_componentChangeService != null)
				{
					_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
					_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
					_componentChangeService.ComponentAdded -= new ComponentEventHandler(_componentChangeService_ComponentAdded);
					_componentChangeService = null;
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Adding a CalviNixHolder to the design surface makes the control call
		/// AmbientVisualStyleMonitorUpdateRoot through IC1StyledControl.
		/// </summary>
		private void _componentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
		{
			if (e.Component is CalviNixHolder)
			{
				((IC1StyledControl)this.Component).AmbientVisualStyleMonitorUpdateRoot();
			}
		}

		#region IServiceProvider Members

		/// <summary>
		/// Routes the explicit interface to ComponentDesigner.GetService, which asks the
		/// component's site.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService(serviceType);
		}

		#endregion

		#region IInheritanceInfo

		InheritanceAttribute IInheritanceInfo.InheritanceAttribute
		{
			get
			{
				return InheritanceAttribute;
			}
		}

		#endregion

		#region IFloatieHost Members

		Control IFloatieHost.Control
		{
			get { return _dockingTab; }
		}

		/// <summary>
		/// Same test as hit-testing: the UI is enabled, the control is not inherited read-only, and
		/// it is currently selected.
		/// </summary>
		bool IFloatieHost.ControlSelected
		{
			get
			{
				return ((IBarDesignerHost)this).AllowHitTest(null);
			}
		}

		Form IFloatieHost.OwnerForm
		{
			get
			{
				return this._dockingTab.FindForm();
			}
		}

		IDesignerEventService IFloatieHost.DesignerEventService
		{
			get
			{
				return GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			}
		}

		bool IFloatieHost.InsideOwner
		{
			get
			{
				// Mouse position is turned into client coordinates, so the check is against the
				// control's own client area.
				return this._dockingTab.ClientRectangle.Contains(this._dockingTab.PointToClient(Control.MousePosition));
			}
		}

        // offset from top-left corner of the control to main floatie window
        static readonly Point s_dtOffset = new Point(26,-7);        

		/// <summary>
		/// The offset is in client coordinates: if the client origin lies at screen point
		/// (100,200), the floatie is placed at (126,193), slightly above the control's top edge.
		/// </summary>
		Point IFloatieHost.Position
		{
			get { return Control.PointToScreen(s_dtOffset); }
		}

		double IFloatieHost.Opacity
		{
			get { return 1; }
		}

		void IFloatieHost.OnFloatieShowing()
		{
		}

		void IFloatieHost.OnFloatieHidden()
		{
		}

		#endregion

		#region IBarDesignerHost

		ComponentDesigner IBarDesignerHost.Designer
		{
			get { return this; }
		}

		IServiceProvider IBarDesignerHost.Provider
		{
			get { return this; }
		}

		ISelectionService IBarDesignerHost.SelectionService
		{
			get { return _selectionService; }
		}

		bool IBarDesignerHost.EnableUI
		{
			get { return _enableUI; }
		}

		/// <summary>
		/// The glyph argument is not consulted; every glyph gets the same answer.
		/// </summary>
		bool IBarDesignerHost.AllowHitTest(GlyphBase glyph)
		{
			if (!_enableUI || this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
				return false;

			return DesignHelper.IsControlSelected(_dockingTab);
		}

		BehaviorService IBarDesignerHost.BehaviorService
		{
			get { return this.BehaviorService; }
		}

		#endregion

		internal GlyphController Manager
		{
			get { return _manager; }
		}

		/// <summary>
		/// The handler detaches itself, so the glyph rebuild and the Refreshing hook happen once
		/// per load.
		/// </summary>
		private void DesignerHostLoadComplete(object sender, EventArgs e)
		{
			this.RefreshGlyphList();
			_dockingTab.Refreshing += new EventHandler(_dockingTab_Refreshed);
			_designerHost.LoadComplete -= new EventHandler(DesignerHostLoadComplete);
		}

		/// <summary>
		/// Rebuilds the glyph list from scratch. With ShowTabs on and three pages it holds four
		/// glyphs (three page floaties plus the TextGlyph); with ShowTabs off it holds only the
		/// TextGlyph. It does nothing while _manager is null.
		/// </summary>
		private void RefreshGlyphList()
		{
			if (_manager == null)
				return;

			_manager.Glyphs.Clear();

			if (_dockingTab.ShowTabs)
			{
				foreach (C1DockingTabPage page in _dockingTab.TabPages)
				{
					_manager.Glyphs.Add(new DockingTabPageFloatie(this, _manager, page, "Text"));
				}
			}

			_manager.Glyphs.Add(new TextGlyph(this, _manager));

			_manager.RefreshGlyphs();
		}

		#region Floatie support

		/// <summary>
		/// The manager is created first, because RefreshGlyphList returns early without it and
		/// CreateMainFloatie passes this designer as host.
		/// </summary>
		private void InitializeFloatieSupport()
		{
			_manager = new GlyphController(this);
			_manager.ToolWindowShowing += new EventHandler(_manager_BeforeShowForm);
			_manager.ToolWindowClosed += new EventHandler(_manager_AfterHideForm);

			RefreshGlyphList();
			CreateMainFloatie();
		}		

		/// <summary>
		/// While a drop-down tool window is open, the main floatie's help is turned off.
		/// </summary>
		private void _manager_BeforeShowForm(object sender, EventArgs e)
		{
			if (_mainFloatie != null)
				_mainFloatie.ShowHelp = false;
		}

		/// <summary>
		/// After the tool window closes, help comes back and the glyphs are redrawn against the
		/// control's current state.
		/// </summary>
		private void _manager_AfterHideForm(object sender, EventArgs e)
		{
			if (_mainFloatie != null)
				_mainFloatie.ShowHelp = true;

			_manager.RefreshGlyphs();
		}

		/// <summary>
		/// Builds the toolbar in a fixed order: new page, edit pages, tab area, appearance and
		/// behavior. Each button's Click is wired to one of the handlers below.
		/// </summary>
		private void CreateMainFloatie()
		{
			_mainFloatie = new dd.Floaties.MainFloatie(this);

			// New page
			ToolStripButton btnNewPage = new ToolStripButton();
			btnNewPage.Image = ImageStore.NewPage;
			btnNewPage.Click += new EventHandler(OnBtnNewPageClick);
			btnNewPage.ToolTipText = DesignStrings.AddTabPageTip;
			_mainFloatie.Items.Add(btnNewPage);

			// Edit pages
			ToolStripButton btnEditPages = new ToolStripButton();
			btnEditPages.Image = ImageStore.EditPages;
			btnEditPages.Click += new EventHandler(OnBtnEditPagesClick);
			btnEditPages.ToolTipText = DesignStrings.EditTabPagesTip;
			_mainFloatie.Items.Add(btnEditPages);

			//tab area properties
			ToolStripButton btnTabAreaProps = new ToolStripButton();
			btnTabAreaProps.Image = ImageStore.TabArea;
			btnTabAreaProps.Click += new EventHandler(OnBtnTabAreaPropsClick);
			btnTabAreaProps.ToolTipText = DesignStrings.EditTabAreaTip;
			_mainFloatie.Items.Add(btnTabAreaProps);

			//appearance
			ToolStripButton btnAppearance = new ToolStripButton();
			btnAppearance.Image = ImageStore.AppearanceProp;
			btnAppearance.Click += new EventHandler(OnBtnAppearanceClick);
			btnAppearance.ToolTipText = DesignStrings.EditTabAppearanceTip;
			_mainFloatie.Items.Add(btnAppearance);

			// behavior
			ToolStripButton btnBehavior = new ToolStripButton();
			btnBehavior.Image = ImageStore.BehaviorProp;
			btnBehavior.Click += new EventHandler(OnBtnBehaviorClick);
			btnBehavior.ToolTipText = DesignStrings.EditTabBehaviorTip;
			_mainFloatie.Items.Add(btnBehavior);
		}

		private void OnBtnNewPageClick(object sender, EventArgs e)
		{
			// Goes through the same transactional path as the Add Page verb and the action list
			// item.
			OnVerbAddPage(this, EventArgs.Empty);
		}

		private void OnBtnEditPagesClick(object sender, EventArgs e)
		{
			// Same editing path as the action list's EditTabs item.
			DesignHelper.EditPropertyValue(this, this.Component, "TabPages");
		}

		private void OnBtnTabAreaPropsClick(object sender, EventArgs e)
		{
			GlyphBase htb = null;
			// No glyph is passed; the drop-down form is anchored to the clicked toolbar button and
			// edits _dockingTab directly.
			_manager.ShowFloatieDropDown(htb, _mainFloatie, sender as ToolStripItem, new DockingTabTabAreaForm(_dockingTab));
		}

		private void OnBtnBehaviorClick(object sender, EventArgs e)
		{
			GlyphBase htb = null;
			_manager.ShowFloatieDropDown(htb, _mainFloatie, sender as ToolStripItem, new DockingTabBehaviorForm(_dockingTab));
		}

		private void OnBtnAppearanceClick(object sender, EventArgs e)
		{
			GlyphBase htb = null;
			_manager.ShowFloatieDropDown(htb, _mainFloatie, sender as ToolStripItem, new DockingTabAppearanceForm(_dockingTab));
		}

		#endregion

		#region ActionLists

		/// <summary>
		/// Returns null while a floatie tool window is open or an in-place text form is active,
		/// which suppresses the smart tag panel. Otherwise it returns one cached collection of
		/// three lists, built on first request.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_manager != null && _manager.IsToolWindowOpen)
					return null;
				if (Form.ActiveForm is InplaceTextForm)
                    return null;
				
                if (_actionLists == null)
				{
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new VisualStyleActionList(Component));
					_actionLists.Add(new C1DockingTabActionList(this));
					_actionLists.Add(new CommandDesignerActionList(Component));
				}

				return _actionLists;
			}
		}

		#endregion

		#region Properties and methods that are serialized

		/// <summary>
		/// Shadow of the control's AutoHiding; reads false until Initialize stores the control's
		/// value.
		/// </summary>
		public bool AutoHiding
		{
			get
			{
				return ShadowProperties.Contains("AutoHiding") && (bool)ShadowProperties["AutoHiding"];
			}
			set
			{
				ShadowProperties["AutoHiding"] = value;
			}
		}

		/// <summary>
		/// Getter falls back to 0 when no shadow exists; setter updates the live control first,
		/// then the shadow that is serialized.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				if (ShadowProperties.Contains("SelectedIndex"))
					return (int)ShadowProperties["SelectedIndex"];
				return 0;
			}
			set
			{
				((C1DockingTab)Component).SelectedIndex = value;
				ShadowProperties["SelectedIndex"] = value;
			}
		}

		public void ResetSelectedIndex()
		{
			SelectedIndex = 0;
		}

		/// <summary>
		/// Index 0 is the default, so only later pages are written out; ResetSelectedIndex restores
		/// that default.
		/// </summary>
		public bool ShouldSerializeSelectedIndex()
		{
			return SelectedIndex > 0;
		}

		#endregion

		#region IComponent overrides

		/// <summary>
		/// Runs only for a newly created control, not for one loaded from code. It hooks
		/// Refreshing, marks the control as new for the dock alert and adds one starting page.
		/// </summary>
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			_dockingTab.Refreshing += new EventHandler(_dockingTab_Refreshed);

			_new = true;

			// add a page
			OnVerbAddPage(null, EventArgs.Empty);

			// Without themes, the visual style is reset to its default.
			if (!_dockingTab.UseThemes)
				((C1DockingTab)this.Component).ResetVisualStyle();
		}

		#endregion

		#region Parent control

		/// <summary>
		/// Only tab pages may be dropped into the control; any other control is refused.
		/// </summary>
		public override bool CanParent(Control control)
		{
			return control is C1DockingTabPage;
		}

		public override bool CanParent(ControlDesigner controlDesigner)
		{
			return controlDesigner is C1DockingTabPageDesigner;
		}

		#endregion

		#region DesignerVerbs

		/// <summary>
		/// Gets the design-time verbs supported by the component associated with the designer.
		/// </summary>
		/// <returns>
		/// A <see cref="DesignerVerbCollection"/>.
		/// </returns>
		public override DesignerVerbCollection Verbs
		{
			// Hidden while a tool window is open; otherwise one cached collection holding Add Page
			// and the about verb.
			get
			{
				if (_manager != null && _manager.IsToolWindowOpen)
					return null;

				if (_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					_verbs.Add(new DesignerVerb(DesignStrings.DsgnVerbAddPage, new EventHandler(OnVerbAddPage)));
                    _verbs.Add(new CommandAboutVerb(Component));
				}

				return _verbs;
			}
		}

		#endregion

		#region Designer Glyphs

		/// <summary>
		/// Grid options are removed because the tab draws no grid. AutoHiding and SelectedIndex are
		/// rebuilt as descriptors on the designer type, so the property grid and the serializer
		/// read and write the shadow properties above instead of the live control.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");

			// make sure we serialize all properties
			props["AutoHiding"] = TypeDescriptor.CreateProperty(this.GetType(),(PropertyDescriptor)props["AutoHiding"]);
			props["SelectedIndex"] = TypeDescriptor.CreateProperty(this.GetType(), (PropertyDescriptor)props["SelectedIndex"]);
		}

		#endregion

		/// <summary>
		/// Always false; the setter discards assignments.
		/// </summary>
		protected override bool DrawGrid
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		private void _dockingTab_Refreshed(object sender, EventArgs e)
		{
			RefreshGlyphList();
		}

		// this listens for controls being added (to the dock),
		private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			// Only user edits count, not loading: when a CalviNixDock's Controls are about to
			// change, record whether this tab is currently outside any CalviNixDock.
			if (!_designerHost.Loading && e.Component is CalviNixDock &&
				e.Member != null && e.Member.Name == "Controls")
			{
				_parentChanging = _dockingTab != null && ! (_dockingTab.Parent is CalviNixDock);
			}

			// A TabPages change is re-announced as a Controls change on this component, so
			// listeners tracking child controls are notified too.
			if (e.Component == this.Component && e.Member != null && e.Member.Name == "TabPages")
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(C1DockingTab))["Controls"];
				this.RaiseComponentChanging(pd);
			}
		}

		// and reset the defaults if needed
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Example: a tab sitting on a form is dragged into a dock. Changing records true, and
			// here Parent equals that dock, so defaults are applied. The flag is reset after every
			// dock Controls change either way.
			if (!_designerHost.Loading && e.Component is CalviNixDock &&
				e.Member != null && e.Member.Name == "Controls")
			{
				if (_parentChanging && _dockingTab != null && _dockingTab.Parent == e.Component)
				{
					SetDockDefaults();
				}

				_parentChanging = false;
			}

			if (e.Component == this.Component && e.Member != null && e.Member.Name == "TabPages")
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(C1DockingTab))["Controls"];
				this.RaiseComponentChanged(pd, null, null);
			}

			// Moving the control rebuilds the glyphs so they follow its new position.
			if (e.Component == this.Component && e.Member != null && e.Member.Name == "Location")
			{
				RefreshGlyphList();
			}
		}

		/// <summary>
		/// Values are set through property descriptors rather than directly, so each change passes
		/// through the designer's change notifications.
		/// </summary>
		private void SetDockDefaults()
		{
			TypeDescriptor.GetProperties(_dockingTab)[ "ShowCaption"].SetValue(_dockingTab, true);
			TypeDescriptor.GetProperties(_dockingTab)["CanCloseTabs"].SetValue(_dockingTab, true);
			TypeDescriptor.GetProperties(_dockingTab)["CanMoveTabs"].SetValue(_dockingTab, true);
			TypeDescriptor.GetProperties(_dockingTab)["CanAutoHide"].SetValue(_dockingTab, true);
			TypeDescriptor.GetProperties(_dockingTab)["Alignment"].SetValue(_dockingTab, TabAlignment.Bottom);
			TypeDescriptor.GetProperties(_dockingTab)["TabSizeMode"].SetValue(_dockingTab, TabSizeModeEnum.Fit);
			TypeDescriptor.GetProperties(_dockingTab)["MultiLine"].SetValue(_dockingTab, false);
			TypeDescriptor.GetProperties(_dockingTab)["BorderStyle"].SetValue(_dockingTab, BorderStyle.None);
		}

		/// <summary>
		/// A context-menu message makes the docking tab the selection unless a page is already
		/// primary. Coordinates of (-1,-1) mean the menu came from the keyboard, so the cursor
		/// position is used instead. The message is not passed to the base class.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_CONTEXTMENU)
			{
				if (!(_selectionService.PrimarySelection is C1DockingTabPage))
					_selectionService.SetSelectedComponents(new object[] { _dockingTab }, SelectionTypes.Replace);

				Point p = MessageHandler.LoadPointFromLParam(m.LParam);
				int x = p.X;
				int y = p.Y;
				if (x == -1 && y == -1)
				{
					p = Cursor.Position;
					x = p.X;
					y = p.Y;
				}
				this.OnContextMenu(x, y);
				return;
			}
			
			base.WndProc (ref m);
		}

		#region BarDesignerBridge Members

		void BarDesignerBridge.OnBarMouseDownLeft(int idx)
		{
			this.OnBarMouseDownLeft(idx);
		}

		void BarDesignerBridge.OnParentChangedCore()
		{
			this.OnParentChangedCore();
		}

		#endregion

		/// <summary>
		/// A valid index selects that page inside a changing/changed pair and then makes the page
		/// the current selection. Any other index, such as -1, selects the docking tab itself.
		/// </summary>
		internal void OnBarMouseDownLeft(int idx)
		{
			if (idx >= 0 && idx < _dockingTab.TabPages.Count)
			{
				try
				{
					_componentChangeService.OnComponentChanging(_dockingTab, null);
					_dockingTab.SelectedIndex = idx;
					_componentChangeService.OnComponentChanged(_dockingTab, null, null, null);

					_selectionService.SetSelectedComponents(new object[] { _dockingTab.SelectedTab },SelectionTypes.Replace);
				}
				catch {}

			}
			else
				_selectionService.SetSelectedComponents(new object[] { _dockingTab }, SelectionTypes.Replace);
		}

		/// <summary>
		/// Always true, so mouse input reaches the control at design time and tab clicks can switch
		/// pages.
		/// </summary>
		protected override bool GetHitTest(Point p)
		{
			return true;
		}

		/// <summary>
		/// All steps share one transaction, so adding a page forms a single unit; returning without
		/// Commit lets the using block cancel it. Example: with two pages, Add returns 2, the
		/// SelectedIndex descriptor sets 2 on both shadow and control, and Controls[2] becomes the
		/// selection.
		/// </summary>
		internal void OnVerbAddPage(object sender, EventArgs e)
		{
			using (DesignerTransaction transaction = _designerHost.CreateTransaction(DesignStrings.AddPage))
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.Component);
				PropertyDescriptor pd = props["Controls"];

				try
				{
					this.RaiseComponentChanging(pd);
				}
				catch (Exception ex)
				{
					// If the Controls change is refused, the message is shown and nothing is
					// created.
					MessageBox.Show(ex.Message);
					return;
				}

				// Created through the host, so the new page is sited and named like any other
				// designer component.
				C1DockingTabPage newPage = _designerHost.CreateComponent(typeof(C1DockingTabPage)) as C1DockingTabPage;
				newPage.SetDefaultText();
				int newSel = _dockingTab.TabPages.Add(newPage);
					
				this.RaiseComponentChanged(pd, null, null);
				
				// set selected page
				props["SelectedIndex"].SetValue(this.Component, newSel);
				
				_selectionService.SetSelectedComponents(new object[] { _dockingTab.Controls[newSel] },SelectionTypes.Replace);

				transaction.Commit();
			}
		}

		/// <summary>
		/// Returns null for an unsited control, a missing host, or while the host is loading.
		/// </summary>
		internal static C1DockingTabDesigner GetDockingTabDesigner(C1DockingTab dockingTab)
		{
			if (dockingTab == null || dockingTab.Site == null)
				return null;
			
			IDesignerHost host = (IDesignerHost)dockingTab.Site.GetService(typeof(IDesignerHost));

			if (host == null || host.Loading)
				return null;

			return host.GetDesigner(dockingTab) as C1DockingTabDesigner;
		}

		internal void OnParentChangedCore()
		{
			C1DockingTab dt = this.Component as C1DockingTab;

			// The alert appears only outside loading, for a control marked new, whose parent is
			// not a CalviNixDock. _new is cleared inside this branch, so it appears at most once;
			// the dialog's IsAlertEnabled lets the user turn it off for good.
			if (!_designerHost.Loading && !(dt.Parent is CalviNixDock) && _new)
			{
				using (DockAlertDialog d = new DockAlertDialog())
				{
					d.RegistryKeyPath = @"Software\VelteNor\CalviNix\C1DockingTabDockAlert";
					d.AlertMessage = DesignStrings.DsgnDockingTabWarning; 

					// only show the dialog if the user did not turn it off
					if (d.IsAlertEnabled())
					{
						d.ShowDialog();
					}

					_new = false;
				}
			}
		}
	}

	#region action list

	/// <summary>
	/// Smart tag list; reads and writes go through the control's property descriptors, except
	/// EnableUI, which uses a designer field.
	/// </summary>
	internal class C1DockingTabActionList : System.ComponentModel.Design.DesignerActionList
	{
		// fields
		C1DockingTab _dockingtab;
		C1DockingTabDesigner _designer;

		// ctor
		public C1DockingTabActionList(C1DockingTabDesigner designer)
			: base(designer.Component)
		{
			_dockingtab = (C1DockingTab)designer.Component;
			_designer = designer;
		}

		// override this to create custom action list
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Shows only three items: the AddPage and EditTabs methods under "Verbs" and the
			// EnableUI toggle under "Appearance"; the item names must match the public members
			// below.
			DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

			actionItems.Add(new DesignerActionMethodItem(this, "AddPage", DesignStrings.AddPage, "Verbs", DesignStrings.AddTabPageTip));
			actionItems.Add(new DesignerActionMethodItem(this, "EditTabs", DesignStrings.EditPages, "Verbs", DesignStrings.EditTabPagesTip));
			actionItems.Add(new DesignerActionPropertyItem("EnableUI", DesignStrings.EnableSmartDesigner, "Appearance", string.Empty));

			return actionItems;

		}

		// helper method to get PropertyDescriptors
		private object GetProperty(string propertyName)
		{
			// Returns null when the control has no property of that name.
			PropertyDescriptor pdesc;

			// get the collection of properties
			pdesc = TypeDescriptor.GetProperties(_dockingtab)[propertyName];
			if (pdesc != null)
				return pdesc.GetValue(_dockingtab);

			return null;
		}

		// helper method to set properties
		private void SetProperty(string propertyName, object value)
		{
			// Writing through the descriptor lets the designer see the change; an unknown name is
			// ignored.
			PropertyDescriptor pdesc;

			// get the collection of properties
			pdesc = TypeDescriptor.GetProperties(_dockingtab)[propertyName];
			if (pdesc != null)
				pdesc.SetValue(_dockingtab, value);
			return;
		}

		#region action items

		// method that adds a page to the tab page collection 
		//	(there will be a Verbs item that calls this method)
		public void AddPage()
		{
			_designer.OnVerbAddPage(this, EventArgs.Empty);
		}

		// edits the TabPages property - editor for this property
		// will be invoked
		public void EditTabs()
		{
			DesignHelper.EditPropertyValue(_designer, Component, "TabPages");
		}

		public bool EnableUI
		{
			get
			{
				// Writes the designer field directly, so this toggle is not a control property and
				// is not serialized.
				return _designer._enableUI;
			}
			set
			{
				if (value != this.EnableUI)
					_designer._enableUI = value;
			}
		}

		public ImageList ImageList
		{
			get
			{
				return (ImageList)GetProperty("ImageList");
			}
			set
			{
				// Each setter compares with the current value first, so SetProperty and its change
				// notification run only when the value really differs.
				if (value != this.ImageList)
					SetProperty("ImageList", value);
			}
		}

		public TabAlignment Alignment
		{
			get
			{
				return (TabAlignment)GetProperty("Alignment");
			}
			set
			{
				if (value != (TabAlignment)GetProperty("Alignment"))
					SetProperty("Alignment", value);
			}
		}

		public ButtonLookFlags TabLook
		{
			get
			{
				return (ButtonLookFlags)GetProperty("TabLook");
			}
			set
			{
				if (value != (ButtonLookFlags)GetProperty("TabLook"))
					SetProperty("TabLook", value);
			}
		}

		public ButtonLayoutEnum TabLayout
		{
			get
			{
				return (ButtonLayoutEnum)GetProperty("TabLayout");
			}
			set
			{
				if (value != (ButtonLayoutEnum)GetProperty("TabLayout"))
					SetProperty("TabLayout", value);
			}
		}

		public TabSizeModeEnum TabSizeMode
		{
			get
			{
				return (TabSizeModeEnum)GetProperty("TabSizeMode");
			}
			set
			{
				if (value != (TabSizeModeEnum)GetProperty("TabSizeMode"))
					SetProperty("TabSizeMode", value);
			}
		}

		public TabStyleEnum TabStyle
		{
			get
			{
				return (TabStyleEnum)GetProperty("TabStyle");
			}
			set
			{
				if (value != (TabStyleEnum)GetProperty("TabStyle"))
					SetProperty("TabStyle", value);
			}
		}

		public bool MultiLine
		{
			get
			{
				return (bool)GetProperty("MultiLine");
			}
			set
			{
				if (value != (bool)GetProperty("MultiLine"))
					SetProperty("MultiLine", value);
			}
		}

		public int Indent
		{
			get
			{
				return (int)GetProperty("Indent");
			}
			set
			{
				if (value != (int)GetProperty("Indent"))
					SetProperty("Indent", value);
			}
		}

		public Point Padding
		{
			get
			{
				return (Point)GetProperty("Padding");
			}
			set
			{
				if (value != (Point)GetProperty("Padding"))
					SetProperty("Padding", value);
			}
		}

		public bool ShowCaption
		{
			get
			{
				return (bool)GetProperty("ShowCaption");
			}
			set
			{
				if (value != (bool)GetProperty("ShowCaption"))
					SetProperty("ShowCaption", value);
			}
		}

		public bool CanAutoHide
		{
			get
			{
				return (bool)GetProperty("CanAutoHide");
			}
			set
			{
				if (value != (bool)GetProperty("CanAutoHide"))
					SetProperty("CanAutoHide", value);
			}
		}

		public bool CanCloseTabs
		{
			get
			{
				return (bool)GetProperty("CanCloseTabs");
			}
			set
			{
				if (value != (bool)GetProperty("CanCloseTabs"))
					SetProperty("CanCloseTabs", value);
			}
		}

		public bool CanMoveTabs
		{
			get
			{
				return (bool)GetProperty("CanMoveTabs");
			}
			set
			{
				if (value != (bool)GetProperty("CanMoveTabs"))
					SetProperty("CanMoveTabs", value);
			}
		}

		public bool Animate
		{
			get
			{
				return (bool)GetProperty("Animate");
			}
			set
			{
				if (value != (bool)GetProperty("Animate"))
					SetProperty("Animate", value);
			}
		}

		public Color TabAreaBackColor
		{
			get
			{
				return (Color)GetProperty("TabAreaBackColor");
			}
			set
			{
				if (value != (Color)GetProperty("TabAreaBackColor"))
					SetProperty("TabAreaBackColor", value);
			}
		}

		public bool ShowTabList
		{
			get
			{
				return (bool)GetProperty("ShowTabList");
			}
			set
			{
				if (value != (bool)GetProperty("ShowTabList"))
					SetProperty("ShowTabList", value);
			}
		}

		#endregion

	}

	#endregion

	#region C1DockingTabPagesCollectionEditor

	/// <summary>
	/// Used to edit TabPages; page replacement for a C1DockingTabPages collection runs inside one
	/// BeginUpdate/EndUpdate pair.
	/// </summary>
	internal class C1DockingTabPagesCollectionEditor : CollectionEditor
	{
		public C1DockingTabPagesCollectionEditor(Type type) : base(type)
		{
		}

		protected override object SetItems(object editValue, object[] value)
		{
			// Any other collection type is passed through to the base editor unchanged and
			// returned as is.
			if (editValue is C1DockingTabPages)
			{
				((C1DockingTabPages)editValue).BeginUpdate();
				editValue = base.SetItems(editValue, value);
				((C1DockingTabPages)editValue).EndUpdate();
			}

			return editValue;
		}
	}

	#endregion
}
