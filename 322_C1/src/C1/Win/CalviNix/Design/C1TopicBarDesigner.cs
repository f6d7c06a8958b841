/*
 * Provides design-time behavior for the topic bar, a control holding pages that each hold links.
 * Initialize gathers host, selection and change services and, for a C1TopicBar, creates a
 * GlyphController filled with page, link and text glyphs plus a four-button main floatie. The
 * glyph list is rebuilt once loading completes and repositioned after each component change. Verb
 * handlers add or remove pages and links inside designer transactions bracketed by
 * changing/changed notifications, then refresh the smart tag. The class is also its own floatie
 * host, bar designer host and service provider for the glyphs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;

namespace C1.Win.CalviNix.Design
{
	internal class C1TopicBarDesigner : ParentControlDesigner, IEnableUIProvider, IBarDesignerHost, IFloatieHost, IServiceProvider, IInheritanceInfo
	{
		/// <summary>
		/// Gates interactive glyph UI: when false, AllowHitTest and therefore ControlSelected
		/// report false.
		/// </summary>
		internal bool _enableUI = true;
		// this is the offset of the designer glyph
        private static readonly Point s_dtOffset = new Point(26, -7);
		/// <summary>
		/// Static, so it is shared by every topic bar designer in the process; any instance's
		/// Dispose resets it to null.
		/// </summary>
		internal static object s_selectedObj = null;
		
		private DesignerActionListCollection _actionLists;
		private DesignerVerbCollection _verbs;

		private IDesignerHost _designerHost;
		private ISelectionService _selectionService;
		private IComponentChangeService _componentChangeService;

		private C1TopicBar _topicbar;
		/// <summary>
		/// Holds the transaction opened by StartTrans until EndTrans commits it; null when none is
		/// pending.
		/// </summary>
		private DesignerTransaction _trans = null;

		private GlyphController _manager;
		private MainFloatie _mainFloatie;

		#region IEnableUIProvider Implementation
		bool IEnableUIProvider.GetEnableUI()
		{
			return _enableUI;
		}
		#endregion

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Get Services
			this._designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			// These subscriptions are removed again in Dispose; the changed handler keeps glyph
			// positions current after each edit.
			this._componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (this._componentChangeService != null)
			{
				this._componentChangeService.ComponentChanged += new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
                this._componentChangeService.ComponentAdded += new ComponentEventHandler(_componentChangeService_ComponentAdded);
			}
			this._selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;

			// For any other component type _topicbar stays null and no glyph controller or floatie
			// is created, while the verb handlers and InitializeNewComponent rely on both.
			if (component != null)
				_topicbar = component as C1TopicBar;

			// Disable Drag-Drop on TopicBar and it's Children
			this.EnableDragDrop(false);

			// initialize floatie behavior support
			if (_topicbar != null)
				InitializeFloatieSupport();

			if (_designerHost != null)
			{
				// The glyph list is built again once the host finishes loading, so it covers every
				// page and link loaded by then; the handler then detaches itself.
				_designerHost.LoadComplete += new EventHandler(DesignerHostLoadComplete);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (this._componentChangeService != null)
			{
				this._componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
				this._componentChangeService.ComponentAdded -= new ComponentEventHandler(_componentChangeService_ComponentAdded);
				this._componentChangeService = null;
			}
			
			// Change-service subscriptions are dropped on every call, while the floatie and glyph
			// controller are disposed only when disposing is true.
			if (disposing)
			{
                if (_mainFloatie != null)
                {
                    _mainFloatie.Dispose();
                    _mainFloatie = null;
                }
				if (_manager != null)
                {
					// manager event handlers
					_manager.ToolWindowShowing -= new EventHandler(this._manager_BeforeShowForm);
					_manager.ToolWindowClosed -= new EventHandler(this._manager_AfterHideForm);

					_manager.Dispose();
					_manager = null;
				}
			}
            s_selectedObj = null;
			base.Dispose(disposing);
		}

		void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (_manager != null)
				_manager.RefreshGlyphs();
		}

        void _componentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
            // update visual style tag based on parent's specified visual style
            if (e.Component is CalviNixHolder)
                ((IC1StyledControl)this.Component).AmbientVisualStyleMonitorUpdateRoot();
        }

		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService(serviceType);
		}

		#region IFloatieHost implementation
		Control IFloatieHost.Control
		{
			get { return _topicbar; }
		}
		// is this control selected
		bool IFloatieHost.ControlSelected
		{
			get 
			{ 
				// Reuses the hit-test rule: the bar counts as selected only when UI is enabled,
				// the component is not inherited read-only, and the bar or one of its children is
				// selected.
				return ((IBarDesignerHost)this).AllowHitTest(null);
			}
		}
		Form IFloatieHost.OwnerForm
		{
			get { return _topicbar.FindForm(); }
		}
		IDesignerEventService IFloatieHost.DesignerEventService
		{
			get 
			{	
				return this.GetService(typeof(IDesignerEventService)) as IDesignerEventService; 
			}
		}
		// is mouse inside owner bounds
		bool IFloatieHost.InsideOwner
		{
			get
			{
				// The mouse position is converted from screen to client coordinates before testing
				// it against the client rectangle.
				return _topicbar.ClientRectangle.Contains(_topicbar.PointToClient(Control.MousePosition));
			}
		}
		// get floatie position
		Point IFloatieHost.Position
		{
			get
			{
				// The offset is relative to the control's client origin; with that origin at
				// screen (100, 200) the floatie is placed at (126, 193), just right of and above
				// the top-left corner.
				return Control.PointToScreen(s_dtOffset);
			}
		}
		#region floatie opacity
		double IFloatieHost.Opacity
		{
			get { return 1.0; }
		}
		#endregion
		void IFloatieHost.OnFloatieShowing()
		{
		}

		void IFloatieHost.OnFloatieHidden()
		{
		}
		#endregion
		#region IBarDesignerHost Implementation
		ComponentDesigner IBarDesignerHost.Designer
		{
			get { return this; }
		}

		IServiceProvider IBarDesignerHost.Provider
		{
			get { return this; }
		}

		System.Windows.Forms.Design.Behavior.BehaviorService IBarDesignerHost.BehaviorService
		{
			get 
			{
				return this.BehaviorService;
			}
		}
		ISelectionService IBarDesignerHost.SelectionService
		{
			get 
			{
				return this._selectionService;
			}
		}

		bool IBarDesignerHost.EnableUI
		{
			get 
			{
				return _enableUI;
			}
		}

		bool IBarDesignerHost.AllowHitTest(GlyphBase glyph)
		{
			if (!this._enableUI || InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
				return false;

			return DesignHelper.IsControlOrChildSelected( _topicbar );
		}
		

		InheritanceAttribute IInheritanceInfo.InheritanceAttribute 
		{
			get { return InheritanceAttribute; }
		}

		#endregion

		#region Manager

		private void DesignerHostLoadComplete(object sender, EventArgs e)
		{
			RefreshGlyphList();
			_designerHost.LoadComplete -= new EventHandler(this.DesignerHostLoadComplete);
		}

		public void RefreshGlyphList()
		{
			// Does nothing until floatie support has created the controller.
			if (_manager == null)
				return;

			// Glyphs are rebuilt from scratch: two pages of three links each give 2 page glyphs, 6
			// link glyphs and one text glyph, 9 in all, each page followed by its own links.
			_manager.Glyphs.Clear();
			foreach (C1TopicPage page in _topicbar.Pages)
			{
				// add page header
				_manager.Glyphs.Add(new TopicPageFloatie(this, _manager, page));
				
				// add page links
				foreach (C1TopicLink link in page.Links)
				{
					_manager.Glyphs.Add(new TopicLinkFloatie(this, _manager, link));
				}
			}

			// add Global glyphs
			_manager.Glyphs.Add(new TextGlyph(this, _manager));
			
			_manager.RefreshGlyphs();
		}

		public void UpdateGlyphsPositions()
		{
			// Keeps the existing glyph set and only recomputes positions; the controller must
			// already exist.
			_manager.RefreshGlyphs();
		}

		#endregion

		#region Floaties

		private void InitializeFloatieSupport()
		{
			// The controller must be assigned before RefreshGlyphList runs, since that method
			// returns early while _manager is null.
			_manager = new GlyphController(this);
			this._manager.ToolWindowShowing += new EventHandler(this._manager_BeforeShowForm);
			this._manager.ToolWindowClosed += new EventHandler(this._manager_AfterHideForm);

			// load glyphs
			RefreshGlyphList();

			// create main floatie
			CreateMainFloatie();
		}
		#endregion

		#region Event Handlers
		private void _manager_BeforeShowForm(object sender, EventArgs e)
		{
			// Help is hidden while a tool window is shown and restored once it closes, after which
			// glyphs are repositioned.
			if (_mainFloatie != null)
				_mainFloatie.ShowHelp = false;
		}

		private void _manager_AfterHideForm(object sender, EventArgs e)
		{
			if (_mainFloatie != null)
				_mainFloatie.ShowHelp = true;
			_manager.RefreshGlyphs();
		}

		private void CreateMainFloatie()
		{
			// Four buttons in order: append page, edit the Pages collection, appearance/layout
			// drop-down, misc drop-down.
			_mainFloatie = new MainFloatie(this);
			ToolStripButton tsb = new ToolStripButton();
			tsb.Image = ImageStore.NewPage;
			tsb.Click += new EventHandler(OnAppendPageItemClick);
            tsb.ToolTipText = Localization.DesignStrings.AddTopicPageTip;
			_mainFloatie.Items.Add(tsb);
			
			ToolStripButton tsb1 = new ToolStripButton();
			tsb1.Image = ImageStore.EditPages;
			tsb1.Click += new EventHandler(OnEditPagesClick);
            tsb1.ToolTipText = Localization.DesignStrings.EditTopicPagesTip;
            _mainFloatie.Items.Add(tsb1);
			
			ToolStripButton tsb2 = new ToolStripButton();
			tsb2.Image = ImageStore.AppearanceProp;
			tsb2.Click += new EventHandler(OnEditPropsClick);
            tsb2.ToolTipText = Localization.DesignStrings.EditTopicBarAppearanceLayoutTip;
			_mainFloatie.Items.Add(tsb2);

			ToolStripButton tsb3 = new ToolStripButton();
			tsb3.Image = ImageStore.Props;
			tsb3.Click += new EventHandler(OnEditMiscClick);
			tsb3.ToolTipText = Localization.DesignStrings.EditTopicBarMiscTip;
			_mainFloatie.Items.Add(tsb3);
		}

		private void OnAppendPageItemClick(object sender, EventArgs e)
		{
			// Routes through the verb handler so the new page is added inside a designer
			// transaction.
			OnVerbAddPage(this, EventArgs.Empty);
		}

		private void OnEditPagesClick(object sender, EventArgs e)
		{
			DesignHelper.EditPropertyValue(this, Component, "Pages");
		}

		private void OnEditPropsClick(object sender, EventArgs e)
		{
			this.Select();
			// The bar is selected first; the drop-down form is anchored to the clicked button of
			// the main floatie.
			_manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new TopicBarPropsForm( _topicbar ));
		}

		private void OnEditMiscClick(object sender, EventArgs e)
		{
			this.Select();
			_manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new TopicBarMiscForm( _topicbar ));
		}

        public override bool CanParent(Control control)
		{
			// No controls can be dropped into the topic bar even though its designer derives from
			// ParentControlDesigner.
			return false;
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// A freshly dropped topic bar gets one page through the same transacted path as the
			// verb, which needs the glyph controller created in Initialize.
			base.InitializeNewComponent (defaultValues);
			// add new page
			this.OnVerbAddPage(null, EventArgs.Empty);
			// initialize visual style
			_topicbar.ResetVisualStyle();
		}

		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);
			// Grid properties are hidden from the property grid, and DrawGrid is pinned to false
			// with an ignored setter, so no grid is drawn on the bar.
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");
		}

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

		#endregion

		#region HITTEST

		protected override bool GetHitTest(Point point)
		{
			// Every point counts as a hit, so mouse messages anywhere on the bar go to the control
			// instead of to the designer's own drag and selection handling.
			return true;
		}

		#endregion
		
		public void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			Select();
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// The context-menu message carries screen coordinates in lParam; (-1, -1) means it
				// came from the keyboard, so the current cursor position is used instead.
				case 0x007B:	// WM_CONTEXTMENU
					{
						Select();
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
						break;
					}
				default:
					base.WndProc(ref m);
					break;
			}
		}

		private void Select()
		{
			if (this._selectionService != null)
				this._selectionService.SetSelectedComponents(new Object[]{this._topicbar}, SelectionTypes.Replace);
		}

		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				// Returns null while a tool window is open; otherwise the list is built once with
				// visual style, topic bar, base and command lists in that order and then reused.
				if (_manager != null && _manager.IsToolWindowOpen)
					return null;

				if (this._actionLists == null)
				{
                    this._actionLists = new DesignerActionListCollection();

					this._actionLists.Add(new VisualStyleActionList(this.Component));
					this._actionLists.Add(new C1TopicBarActionList(this));
					this._actionLists.AddRange(base.ActionLists);
                    this._actionLists.Add(new CommandDesignerActionList(this.Component));
				}
				return this._actionLists;
			}
		}
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Suppressed the same way as ActionLists; the cached collection holds the add-page
				// verb and the about verb.
				if (_manager != null && _manager.IsToolWindowOpen)
					return null;
				// add pages added by us
				if (this._verbs == null)
				{
					this._verbs = new DesignerVerbCollection();
					this._verbs.Add(new DesignerVerb(Localization.DesignStrings.DsgnVerbAddPage, new EventHandler(OnVerbAddPage)));
					this._verbs.Add(new CommandAboutVerb(this.Component));
				}
				return this._verbs;
			}
		}

		internal void OnVerbAddPage(object sender, EventArgs e)
		{
			_manager.CloseToolWindows();
			// The page is added between OnComponentChanging and OnComponentChanged inside one
			// transaction, so the edit is a single undo unit; if anything throws, the message is
			// shown and Commit is skipped, so disposing the transaction cancels it.
			using (DesignerTransaction d = _designerHost.CreateTransaction(Localization.DesignStrings.AddPage))
			{
				try
				{
					_componentChangeService.OnComponentChanging(Component, null);

					// add page
					C1TopicPage p = new C1TopicPage();
					_topicbar.Pages.Add(p);

					// select page
					_topicbar.MouseDownTarget = p;

					_componentChangeService.OnComponentChanged(Component, null, null, null);
					d.Commit();
				}
				catch( Exception ex )
				{
					MessageBox.Show( ex.Message );
				}
			}
			// Runs whether or not the add succeeded, so the smart-tag panel reflects the current
			// pages.
			RefreshSmartTag();
		}

		internal void OnVerbRemovePage(object sender, EventArgs e)
		{
			_manager.CloseToolWindows();
			// The target is the page last clicked, falling back to the page under the mouse; with
			// neither, the method returns before opening any transaction.
			C1TopicPage p = _topicbar.MouseDownTarget as C1TopicPage;
			if ( p == null )
			{
				p = _topicbar.HotPage;
				if ( p == null )
					return;
			}
			
			using (DesignerTransaction d = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnRemovePageTrans))
			{
				try
				{
					_componentChangeService.OnComponentChanging(Component, null);

					// remove page
					_topicbar.Pages.Remove(p);
					
					_componentChangeService.OnComponentChanged(Component, null, null, null);
					d.Commit();
				}
				catch( Exception ex )
				{
					MessageBox.Show( ex.Message );
				}
			}
			// Recomputes the hover state from point (0, 0) so a removed page is not left as the
			// hot target.
			_topicbar.UpdateHoverTarget( 0, 0 );
		}

		internal void OnVerbAddLink(object sender, EventArgs e)
		{
			_manager.CloseToolWindows();
			C1TopicPage p = _topicbar.MouseDownTarget as C1TopicPage;
			if ( p == null )
			{
				p = _topicbar.HotPage;
				if ( p == null )
					return;
			}
			using (DesignerTransaction d = _designerHost.CreateTransaction(Localization.DesignStrings.AddTopicLink))
			{
				try
				{
					_componentChangeService.OnComponentChanging(Component, null);

					// add link
					C1TopicLink l = new C1TopicLink();
					p.Links.Add(l);

					// select link
					_topicbar.MouseDownTarget = l;

					_componentChangeService.OnComponentChanged(Component, null, null, null);
					d.Commit();
				}
				catch( Exception ex )
				{
					MessageBox.Show( ex.Message );
				}
			}
			RefreshSmartTag();
		}

		internal void OnVerbRemoveLink(object sender, EventArgs e)
		{
			_manager.CloseToolWindows();
			C1TopicLink l = _topicbar.MouseDownTarget as C1TopicLink;
			if ( l == null )
			{
				l = _topicbar.HotLink;
				// A hot link without an owning page is skipped, since removal goes through that
				// page's Links collection.
				if ( l == null || l.TopicPage == null )
					return;
			}

			using (DesignerTransaction d = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnRemovePageTrans))
			{
				try
				{
					_componentChangeService.OnComponentChanging(Component, null);

					// remove link
					l.TopicPage.Links.Remove(l);
					
					_componentChangeService.OnComponentChanged(Component, null, null, null);
					d.Commit();
				}
				catch( Exception ex )
				{
					MessageBox.Show( ex.Message );
				}
			}
			RefreshSmartTag();
			_topicbar.UpdateHoverTarget( 0, 0 );
		}

		/// <summary>
		/// Opens a transaction for edits made elsewhere; callers pair it with EndTrans, which
		/// raises the changed notification and commits. Returns false when the changing
		/// notification throws.
		/// </summary>
		internal bool StartTrans()
		{
			_trans = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnTopicTrans);
			try
			{
				_componentChangeService.OnComponentChanging(Component, null);
			}
			catch( Exception ex )
			{
				MessageBox.Show( ex.Message );
				return false;
			}
			return true;
		}

		internal void EndTrans()
		{
			// With no pending transaction this only clears the field.
			if (_trans != null)
			{
				_componentChangeService.OnComponentChanged(Component, null, null, null);
				_trans.Commit();
			}
			_trans = null;
		}

		internal void RefreshSmartTag()
		{
			// When the action UI service is unavailable, nothing is refreshed.
			DesignerActionUIService actionUISvc = (DesignerActionUIService)GetService(typeof(DesignerActionUIService));
			if (actionUISvc != null)
			{
				actionUISvc.Refresh(Component);
			}
		}
	}
}
