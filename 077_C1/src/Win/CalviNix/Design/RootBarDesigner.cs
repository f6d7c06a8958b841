/*
 * Design-time support for command bar controls: an abstract parent-control designer connects a bar
 * to the Windows Forms designer services, keeps popup link glyphs in step with the bar's command
 * links, and handles dragging controls onto, within and between bars. Initialize gets the host,
 * change, selection and toolbox services, subscribes to their events and builds the glyph manager
 * and main floatie; Dispose undoes this. Drag state lives in static fields, so a drag that starts
 * over one bar can end over another. OnDragEnter records the source link and OnDragOver tracks the
 * hovered link. OnDragDrop or OnDragLeave then adds, moves or removes links inside designer
 * transactions. A small action list adds a Wrap property for main menus.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Util.Design.Floaties;
using C1.Util.Localization;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Implements the bar-designer, floatie-host and DesignHost contracts, so link glyphs and the
	/// main floatie can reach selection, services and the control through this designer; subclasses
	/// must supply the main floatie.
	/// </summary>
	internal abstract class RootBarDesigner : System.Windows.Forms.Design.ParentControlDesigner, IRootBarDesigner, DesignHost
	{
		protected RootBarDesigner()
		{
		}

		/// <summary>
		/// Called from InitializeFloatieSupport after the glyph manager exists; every use of
		/// _mainFloatie in this class checks for null, so a subclass may return null.
		/// </summary>
		protected abstract C1.Util.Design.Floaties.MainFloatie CreateMainFloatie();

		protected override void PostFilterProperties(IDictionary properties)
		{
			// The CommandLinks descriptor is captured before the base filter runs, so any
			// replacement the base pass makes can be undone and the original descriptor stays in
			// the property grid.
			object links = properties["CommandLinks"];
			base.PostFilterProperties (properties);

			// revert CommandLinks if it shouldn't be replaced by sub-property-set collection designer
			if(properties["CommandLinks"] != links)
				properties["CommandLinks"] = links;
		}

		/// <summary>
		/// Looks up the designer through the bar's site; returns null when the bar is unsited, no
		/// IDesignerHost is offered, or the designer is not a RootBarDesigner.
		/// </summary>
		internal static RootBarDesigner GetBarDesigner(ICommandBarHost bar)
		{
			if(bar == null || bar.Site == null)
				return null;

			IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null)
				return null;

			return host.GetDesigner(bar as IComponent) as RootBarDesigner;

		}
		#region ** Components Overrides

		public override void Initialize(IComponent component)
		{
			// Base initialization runs first so that GetService and Control are usable for the
			// lookups below.
			base.Initialize (component);
			// The drop cursor is loaded from a resource embedded in the assembly containing
			// CalviNix.
			Assembly assembly = Assembly.GetAssembly (typeof(CalviNix)); 
			_canDropBtn = new Cursor(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn1.cur"));

			if(component != null)
			{
				_bar = component as ICommandBarHost;
				// The bar switches into designer mode before any service, event or glyph is set
				// up.
				_bar.IsDesignerMode(true);
			}

			// Any of these services may come back null; the event subscriptions below are guarded
			// for that.
			_designerHost = GetService (typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
			_toolboxService = GetService(typeof(IToolboxService)) as IToolboxService;

			// register events
			if(_componentChangeService != null)
			{
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}
			// The glyph list is built here and rebuilt once more in DesignerHostLoadComplete when
			// loading ends.
			InitializeFloatieSupport();
			if(_selectionService != null)
				_selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			if(_designerHost != null)
				_designerHost.LoadComplete += new EventHandler(DesignerHostLoadComplete);
		}

		protected override void Dispose(bool disposing)
		{
			// The floaties and the glyph manager are disposed only on explicit disposal, while the
			// service handlers are detached on both paths.
			if(disposing)
			{
				if(_mainFloatie != null)
				{
					_mainFloatie.Dispose();
					_mainFloatie = null;
				}

				if (_manager != null)
				{
					// Handlers are removed before Dispose so the manager keeps no delegate
					// pointing back at this designer.
					_manager.BeforeShowForm -= new EventHandler(_manager_BeforeShowForm);
					_manager.AfterHideForm -= new EventHandler(_manager_AfterHideForm);
					_manager.Dispose();
					_manager = null;
				}
			}

			// unregister events
			if(_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService = null;
			}
			if(_selectionService != null)
			{
				_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
				_selectionService = null;
			}
			base.Dispose (disposing);
		}

		#endregion

		#region ** IBarDesigner interface and c'tor

		bool IBarDesigner.CanShowContextMenu
		{
			get { return true; }
		}

		void IBarDesigner.ShowContextMenu(int x, int y)
		{
			// OnContextMenu only defers to the base designer.
			OnContextMenu(x, y);
		}

		bool IBarDesigner.BarHasPrimarySelection
		{
			get { return BarDesignHelper.HasPrimarySelection(_bar); }
		}

		void IBarDesigner.Select()
		{
			BarDesignHelper.Select((object)_bar);
		}

		void IBarDesigner.Select(object o)
		{
			BarDesignHelper.Select(_bar, o);
		}

		/// <summary>
		/// When true, OnComponentChanged skips removing links whose control has moved away; the
		/// glyph manager still refreshes.
		/// </summary>
		bool IBarDesigner.SuppressRefresh
		{
			get { return _suppressRefresh; }
			set {_suppressRefresh = value;}
		}

		Control IBarDesigner.LinksContainer
		{
			get
			{
				return _bar.LinksContainer;
			}
		}

		void IBarDesigner.LinkCollectionChanged()
		{
			// Rebuilding the list gives every non-service link its own glyph after the collection
			// changes.
			RefreshGlyphList();
		}

		IComponentChangeService IBarDesigner.ComponentChangeService
		{
			get {return _componentChangeService;}
		}

		InheritanceAttribute IInheritanceInfo.InheritanceAttribute
		{
			get {return InheritanceAttribute;}
		}

		#endregion

		#region ** floaties and glyphs

		/// <summary>
		/// Provides access to the MainFloatie, if there is any.
		/// </summary>
		internal MainFloatie MainFloatie
		{
			get {return _mainFloatie;}
		}

		/// <summary>
		/// The manager that handles popup floaties.
		/// </summary>
		internal GlyphContext GlyphManager
		{
			get { return _manager; }
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService (serviceType);
		}

		Control IFloatieHost.Control 
		{
			get {return Control;}
		}

		bool IFloatieHost.CanShow()
		{
			// A floatie may open only when OpenGlyph allows it: UI enabled, component not
			// inherited read-only, and the bar holding the primary selection.
			return ((DesignHost)this).OpenGlyph(null);
		}
		
		Form IFloatieHost.GetForm()
		{
			return Control.FindForm();
		}

		IDesignerEventService IFloatieHost.GetDesignerEventService()
		{
			return GetService (typeof(IDesignerEventService)) as IDesignerEventService;
		}

		bool IFloatieHost.OverControl()
		{
			// The screen mouse position is converted to client coordinates before it is tested
			// against the client rectangle.
			return Control.ClientRectangle.Contains(Control.PointToClient(Control.MousePosition));
		}

		Point IFloatieHost.GetLocation()
		{
			// Floaties are placed at the fixed s_menuOffset from the control's client origin,
			// converted to screen coordinates.
			return Control.PointToScreen(s_menuOffset);
		}

		/// <summary>
		/// Floaties hosted here are fully opaque; the Show and Hide members below do nothing.
		/// </summary>
		double IFloatieHost.Opacity {
			get { return 1.0; }
		}

		void IFloatieHost.Show()
		{}

		void IFloatieHost.Hide()
		{}

		ComponentDesigner DesignHost.GetComponentDesigner()
		{
			return this;
		}

		IServiceProvider DesignHost.GetServiceProvider()
		{
			return this;
		}

		ISelectionService DesignHost.GetSelectionService()
		{
			return _selectionService;
		}

		BehaviorService DesignHost.GetBehaviorService()
		{
			return this.BehaviorService;
		}

		bool DesignHost.EnableUI
		{
			get { return _enableUI; }
		}

		bool DesignHost.OpenGlyph(AdornerGlyph glyph)
		{
			// no action if UI is suppressed
			if(!_enableUI || this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
				return false;

			// open if we're associated with the bar
			return BarDesignHelper.HasPrimarySelection(_bar);
		}

		#endregion

		#region ** support methods

		/// <summary>
		/// Keeps the glyph manager's primary selection in step with the designer. When one of this
		/// bar's links is selected, its glyph becomes primary unless it already is, and then
		/// BarDesignHelper makes the bar designer primary again. When the bar loses the selection,
		/// any glyph selection is cleared.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if (BarDesignHelper.HasPrimarySelection(_bar))
			{
				if (_bar.Site != null)
				{
					ICommandBarHost associatedBar; CalviNixLink cl;
					cl = BarDesignHelper.GetPrimarySelectionAsCalviNixLink (_bar.Site, out associatedBar);
					if (cl != null)
					{
						CommandLinkFloatie clg = _manager.GetPrimarySelection() as CommandLinkFloatie;
						// Comparing the current glyph's link avoids setting the same selection
						// again.
						if (clg == null || clg.GetCommandLink() != cl)
							_manager.SetPrimarySelection (_manager.LookupCommandLinkGlyph(cl));
					}
					BarDesignHelper.MakeBarDesignerPrimarySelection(_bar.Site);
				}
			}
			else
			{
				if (_manager.GetPrimarySelection() != null)
					_manager.SetPrimarySelection(null);
			}
		}

		/// <summary>
		/// Runs once: the handler removes itself after the first load has finished.
		/// </summary>
		private void DesignerHostLoadComplete(object sender, EventArgs e)
		{
			RefreshGlyphList();
			_designerHost.LoadComplete -= new EventHandler(DesignerHostLoadComplete);
		}

		/// <summary>
		/// Rebuilds glyphs from scratch: the list is cleared, then one CommandLinkFloatie is added
		/// for each link that is not a service link. The lookup keeps a link listed twice in
		/// CommandLinks from getting a second glyph.
		/// </summary>
		private void RefreshGlyphList()
		{
			// Don't refresh if we're not initialized yet.
			if (_manager == null)
				return;

			// clear the list.
			_manager.Glyphs.Clear();

			// load each CommandLink
			foreach (CalviNixLink cl in _bar.CommandLinks)
			{
				if (!cl.IsServiceLink && _manager.LookupCommandLinkGlyph (cl) == null)
					_manager.Glyphs.Add (new CommandLinkFloatie(cl, this, _manager));
			}
			_manager.Refresh();
		}
		/// <summary>
		/// The manager must exist before RefreshGlyphList runs, since that method returns early
		/// while _manager is null.
		/// </summary>
		internal virtual void InitializeFloatieSupport()
		{
			_manager = new GlyphContext (this);
			_manager.BeforeShowForm += new EventHandler(_manager_BeforeShowForm);
			_manager.AfterHideForm += new EventHandler(_manager_AfterHideForm);
			RefreshGlyphList();

			_mainFloatie = CreateMainFloatie();
		}

		/// <summary>
		/// Help in the main floatie is turned off while a popup form is shown and back on once it
		/// hides.
		/// </summary>
		private void _manager_BeforeShowForm(object sender, EventArgs e)
		{
			if(_mainFloatie != null)
				_mainFloatie.ShowHelp = false;
		}

		private void _manager_AfterHideForm(object sender, EventArgs e)
		{
			if(_mainFloatie != null)
				_mainFloatie.ShowHelp = true;

			// fix for #16615: make sure selected link is rendered correctly
			// after exiting mode.
			_manager.Refresh();
		}

		/// <summary>
		/// Hide any visible popup floatie.
		/// </summary>
		internal void HidePopupFloatie()
		{
			// Delegates to the glyph manager's EndMode.
			_manager.EndMode();
		}
		#endregion

		#region ** Designer columns props

		/// <summary>
		/// The grid properties are removed, and a design-only ShowInvisibleItems property is added.
		/// It is created on this designer's type, so the grid reads and writes the
		/// ShowInvisibleItems property declared below.
		/// </summary>
		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties (props);

			// remove the props that don't make sense in the context of bars.
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");

			props.Add("ShowInvisibleItems",
				TypeDescriptor.CreateProperty(GetType(), "ShowInvisibleItems",
				typeof(bool),
				BrowsableAttribute.Yes,
				DesignOnlyAttribute.Yes,
				CategoryAttribute.Design,
				new DescriptionAttribute(CommandStrings.Strings.DsgnShowInvisibleItems)));
		}

		/// <summary>
		/// After the base sets up a newly dropped bar, commands are attached, the bar is unlocked
		/// for changes and its preferred horizontal size is computed. The component must implement
		/// IStyledControl or the cast throws.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);
			BarDesignHelper.SetCommands (Component, _componentChangeService);
			BarDesignHelper.UnlockForChanges(Component as ICommandBarHost);
			((IStyledControl)Component).GetHorizontalPreferredSize();
		}

		#endregion

		#region ** inherited property/method overrides

		public override ICollection AssociatedComponents
		{
			get {
				// return child(ren) of this component that reference this component.
				return BarDesignHelper.GetNestedComponents((object)Component);
			}
		}

		public override void DoDefaultAction() {base.DoDefaultAction();}

		#endregion

		#region ** cross-designer drag and drop

		protected override bool EnableDragRect
		{
			get {return true;}
		}

		/// <summary>
		/// When there is no toolbox service, or no outside tool is selected, every point counts as
		/// a hit, so the bar itself gets design-time mouse messages.
		/// </summary>
		protected override bool GetHitTest(Point p)
		{
			if ( _toolboxService != null)
			{
				ToolboxItem selectedTool = _toolboxService.GetSelectedToolboxItem();
				// The pointer tool and CalviNix toolbox items are excluded; any other selected
				// tool only highlights the link under the pointer and returns false so the base
				// designer does not treat the point as inside the control.
				if(selectedTool != null && 
					selectedTool.DisplayName != "Pointer" && 
					selectedTool.TypeName.IndexOf("CalviNix") < 0)
				{
					// Hit testing for a drag operation. Show the drop cursor over links
					// only. Don't return true, since pt not really over control.
					Point tp = Control.PointToClient(p);
					CalviNixLink cl = _bar.BarAddIn.LinkAt(tp);
					// Repaints happen only when the hovered link changes: RemoveSelection
					// invalidates the old highlight and the new link's bounds are invalidated so
					// its highlight is drawn.
					if (cl != s_overLink)
					{
						RemoveSelection();
						s_overLink = cl;
						if (s_overLink != null)
							_bar.Invalidate(s_overLink.Bounds);
					}
					return false;
				}
			}
			return true;
		}

		protected override bool DrawGrid
		{
			get {return false;}
			set {}
		}

		#endregion

		#region ** bar-specific behaviors

		protected override void OnContextMenu(int x, int y)
		{
			base.OnContextMenu (x, y);
		}

		protected override void OnMouseLeave()
		{
			// During a link drag the hover highlight is kept when the mouse leaves.
			if(!s_dragging)
				RemoveSelection();
			base.OnMouseLeave();
		}

		/// <summary>
		/// A drag counts as a link drag only when a single non-bar control is selected.
		/// s_sourceLink becomes that control's link, or null when it has none, which tells
		/// OnDragDrop whether to add or move.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs de)
		{
			if(!s_dragging)
			{
				Control c = _getDraggedControl();
				if (c != null)
				{
					s_sourceLink = FindLinkWithSelectedControl (c);
					s_dragging = true;
				}
			}
			base.OnDragEnter (de);
		}

		protected override void OnDragDrop(DragEventArgs de)
		{
			// Order matters: s_dragLeaveLink is cleared first. Then the control gets a new link,
			// or its existing link moves to the hovered position. Finally the shared drag state is
			// reset for the next drag.
			if (s_dragging)
			{
				// note: have to clear this before managed code removes child control from dragged link
				// otherwise it'll suppress the operation in _controlSetParent handler.
				s_dragLeaveLink = null;

				if (s_sourceLink == null)
					AddControl (_getDraggedControl());
				else
					MoveControlWithLink();
				s_dragging = false;
				s_sourceLink = null;
				s_overLink = null;
			}
			else
			{	// cross designer control drop - add new CommandLink at destination.
				// Only drops of outside toolbox items reach the base handler; drops of the pointer
				// and CalviNix items are ignored here.
				ToolboxItem selectedTool = _toolboxService.GetSelectedToolboxItem();
				if(selectedTool != null && 
					selectedTool.DisplayName != "Pointer" && 
					selectedTool.TypeName.IndexOf("CalviNix") < 0)
				{
					base.OnDragDrop (de);
				}
			}
		}

		protected override void OnDragOver(DragEventArgs de)
		{
			if(s_dragging)
			{
				// The hovered link is recomputed only after the pointer moves more than 5 pixels
				// on an axis from the last sample. Example: from (100,40), a move to (104,44) is
				// ignored, while (106,40) updates s_x, s_y and the hit test.
				if(Math.Abs (s_x-de.X) > 5 || Math.Abs(s_y - de.Y) > 5)
				{
					// throttle updates
					s_x = de.X;
					s_y = de.Y;
					Point p = Control.PointToClient(new Point(de.X, de.Y));
					CalviNixLink cl = _bar.BarAddIn.LinkAt(p);
					if (cl != s_overLink)
					{
						RemoveSelection();
						s_overLink = cl;
						if (s_overLink != null)
							_bar.Invalidate(s_overLink.Bounds);
					}
				}
			}
			else
				base.OnDragOver (de);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			// Leaving during a link drag clears the highlight and the drag state. s_dragLeaveLink
			// is armed only when no link is already watched and the source command wraps a
			// control.
			if(s_dragging)
			{
				RemoveSelection();

				// if source link has control, watch for it to change parents (i.e. user
				// pops control out of list box with drag.
				if (s_sourceLink != null)
				{
					CalviNixControl cc = s_sourceLink.Command as CalviNixControl;
					if(cc != null && cc.Control != null && s_dragLeaveLink == null)
					{
						s_dragLeaveLink = s_sourceLink;
						cc.Control.ParentChanged += new EventHandler(_controlSetParent);
					}

					s_sourceLink = null;
					s_overLink = null;
				}
				s_dragging = false;
			}
			else
				base.OnDragLeave (e);
		}
		#endregion

		#region ** add component at design time - id 16422
		/// <summary>
		/// Creating the tool and wrapping it in a link share one transaction, so a single undo step
		/// covers both. When exactly one Control is created, a new CalviNixLink is stored in
		/// s_sourceLink, and AddControl then uses that link instead of creating its own.
		/// </summary>
		protected override IComponent[] CreateToolCore(ToolboxItem tool,
			int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			IComponent[] comps = null;
			using (DesignerTransaction dt = _designerHost.CreateTransaction(CommandStrings.Strings.DsgnAddCtrlTrans))
			{
				comps = base.CreateToolCore (tool, x, y, width, height, hasLocation, hasSize);
				if (comps != null && comps.Length == 1 && comps.GetValue(0) is Control)
				{
					s_sourceLink = _designerHost.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;
					AddControl((Control)comps.GetValue(0));
				}
				dt.Commit();
			}
			return comps;
		}

		#endregion

		#region ** props

		public override DesignerVerbCollection Verbs
		{
			get 
			{
				// No verbs are offered while a glyph popup is open; otherwise the bar's verbs come
				// from BarDesignHelper.
				if(GlyphManager != null && GlyphManager.IsOpen())
					return null;
				return BarDesignHelper.GetVerbs (Component);
			}
		}

		// show/hide invisible items.
		Int32 _showInvisibleItems = 0;	// 0: Default, 1: False, 2: True
		/// <summary>
		/// The setter stores an explicit value only when it differs from the default. With a holder
		/// default of true, setting false stores 1; setting true stores 0, so
		/// ShouldSerializeShowInvisibleItems returns false and the value keeps following the
		/// holder.
		/// </summary>
		[C1Description("C1Bar.ShowInvisibleItems", "Gets or sets whether invisible bar links are visible at designtime.")]
		[C1Category("Layout")]
		public bool ShowInvisibleItems
		{
			get
			{
				if (_showInvisibleItems == 0)
					return DefaultShowInvisibleItems();
				return _showInvisibleItems == 2;
			}
			set
			{
				if (value != DefaultShowInvisibleItems())
					_showInvisibleItems = value ? 2 : 1;
				else if (_showInvisibleItems != 0)
					_showInvisibleItems = 0;
				// The bar is refreshed after every set so it repaints with the new setting.
				_bar.Refresh();
			}
		}

		/// <summary>
		/// ShouldSerialize and Reset follow the designer naming convention the property grid uses
		/// to mark non-default values and offer Reset.
		/// </summary>
		protected bool ShouldSerializeShowInvisibleItems()
		{
			return _showInvisibleItems != 0;
		}

		protected void ResetShowInvisibleItems()
		{
			_showInvisibleItems = 0;
			_bar.Refresh();
		}

		/// <summary>
		/// With no command holder for the bar the default is true; otherwise the holder's
		/// ShowInvisibleItems is used.
		/// </summary>
		private bool DefaultShowInvisibleItems()
		{
			CalviNixHolder h = CalviNixHolder.GetCommandHolder(_bar);
			return h == null || h.ShowInvisibleItems;
		}
		#endregion

		#region ** member fields

		/// <summary>
		/// Clearing this makes OpenGlyph return false, so no floatie opens for this bar.
		/// </summary>
		internal bool				_enableUI = true;

		private ICommandBarHost _bar;

		protected IDesignerHost _designerHost;
		private Cursor _canDropBtn;
		protected IComponentChangeService _componentChangeService;
		private ISelectionService	_selectionService;
		private IToolboxService _toolboxService;
		private bool _suppressRefresh = false;
		private GlyphContext _manager;
		private MainFloatie _mainFloatie = null;

		/// <summary>
		/// Offset in client coordinates at which GetLocation places floaties.
		/// </summary>
		private static readonly Point s_menuOffset = new Point(26,-7);
		/// <summary>
		/// The drag fields are static, so a drag that starts over one bar designer and ends over
		/// another sees the same state. This one holds the link whose control is watched for a
		/// parent change after the drag left a bar.
		/// </summary>
		private static CalviNixLink s_dragLeaveLink = null;
		private static bool s_dragging = false;
		/// <summary>
		/// Link of the dragged control, or null when the control has no link and a new link must be
		/// made on drop.
		/// </summary>
		private static CalviNixLink s_sourceLink = null;
		/// <summary>
		/// Link under the pointer during a drag; IsOverLink reports it for highlighting, and drops
		/// insert before it.
		/// </summary>
		private static CalviNixLink s_overLink = null;
		/// <summary>
		/// Last screen position at which the hovered link was recomputed.
		/// </summary>
		private static int s_x = -1, s_y = -1;
		#endregion

		#region ** event handlers for C1Bar to implement cross-designer drag/drop

		private CommandBarBase BarAddIn
		{
			get { return _bar.BarAddIn; }
		}

		/// <summary>
		/// Handles three removals. For the bar itself, submenus close, themes may be reapplied and
		/// BarDesignHelper tidies up. For a child control of the bar, its link is removed. For a
		/// link of this bar, its glyph is removed.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component == Component)
			{
				if(_bar != null)
				{
					BarAddIn.CloseSubmenus();
					if(ComponentRegistry.GetInstance().IsDefaultTheme(Component))
						_bar.ApplyThemesFromBar (false);
				}
				BarDesignHelper.OnRemovingComponent (GetService (typeof(IDesignerHost)) as IDesignerHost, 
					(object)Component);
			}
			else if (e.Component is Control && ((Control)e.Component).Parent == Control)
			{
				// If control is removed from the C1Bar at design time, make sure that 
				// the CommandLink is removed as well - TFS 12/29/05
				Control ctrl = (Control)e.Component;
				CalviNixLink cl  = BarAddIn.LinkForControl(ctrl);
				if (cl != null)
				{
					RemoveControl(cl, false);
				}
			}
			else if (e.Component is CalviNixLink)
			{
				// if the source is cut or deleted, remove the glyph.
				CalviNixLink cl = e.Component as CalviNixLink;
				// Only links of this bar have glyphs in this manager.
				if(cl != null && cl.Bar == _bar)
				{
					CommandLinkFloatie clg = _manager.LookupCommandLinkGlyph(cl);
					_manager.Glyphs.Remove(clg);
				}
			}
		}

		/// <summary>
		/// Outside loading and refresh suppression, a member change can remove a link. This happens
		/// when the single selection is a non-bar control whose link is on this bar but whose
		/// parent is no longer this bar's control; that also ends a link drag. The glyph manager
		/// refreshes in every case.
		/// </summary>
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Check to see if a CalviNixLinkControl has been removed. If so, remove
			// the reference to the control in the corresponding CalviNixLink - TFS 12/29/05
			if(_bar != null)
			{
				if(!this._suppressRefresh && !_designerHost.Loading)
				{
					if(e.Member != null)
					{
						if(_selectionService != null)
						{
							if(_selectionService.SelectionCount == 1)
							{
								if (_selectionService.PrimarySelection is Control)
								{
									if(!(_selectionService.PrimarySelection is ICommandBarHost))
									{
										Control ctrl = (Control)_selectionService.PrimarySelection;
										CalviNixLink cl  = BarAddIn.LinkForControl(ctrl);
										if(cl != null)
										{
											if(ctrl.Parent != this.Control)
											{	
												// The parent of the Control associated with a CalviNixLink has been changed.
												RemoveControl(cl, false);
												s_dragging = false;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if(_manager != null)
			{
				_manager.Refresh ();
			}
		}

		/// <summary>
		/// Returns the single selected control when it is not a bar; a drag is taken to carry this
		/// control.
		/// </summary>
		private Control _getDraggedControl()
		{
			if(_selectionService != null
				&& _selectionService.SelectionCount == 1 
				&& _selectionService.PrimarySelection is Control 
				&& !(_selectionService.PrimarySelection is ICommandBarHost))
			{
				return (Control)_selectionService.PrimarySelection;
			}
			return null;
		}

		/// <summary>
		/// One-shot handler: it detaches itself first. It removes the watched link and drops its
		/// control only when the new parent is neither a C1MainMenu nor a C1ToolBar. It then
		/// forgets the watched link in every case.
		/// </summary>
		private void _controlSetParent (object source, EventArgs e)
		{
			Control c = source as Control;
			if (c == null)
				return;
			c.ParentChanged -= new EventHandler(_controlSetParent);

			// if we're dragging away from a List/callback, drop the dragged control and s_dragLeaveLink
			if (s_dragLeaveLink != null
				&& !(c.Parent is C1MainMenu)
				&& !(c.Parent is C1ToolBar))
				RemoveControl (s_dragLeaveLink, true);
			s_dragLeaveLink = null;
		}

		bool IRootBarDesigner.IsOverLink(CalviNixLink cl)
		{
			return IsOverLink(cl);
		}

		internal bool IsOverLink(CalviNixLink cl)
		{
			// True only for the link currently hovered during a drag.
			return cl == s_overLink;
		}

		#endregion

		#region ** control drag/drop helpers

		// Is there an existing link referencing a selected control?
		private CalviNixLink FindLinkWithSelectedControl (Control c)
		{
			// Only the first command wrapping the control is checked. It yields its link only when
			// exactly one link uses it; otherwise null, so the drop creates a new link.
			CalviNixHolder h = BarDesignHelper.GetCommands ((object)_bar, false);
			if (h == null)
				return null;
			foreach (CalviNix cc in h.Commands)
			{
				if (cc is CalviNixControl && ((CalviNixControl)cc).Control == c)
				{
					if (cc.LinkedCommandLinks.Count == 1)
						return (CalviNixLink)cc.LinkedCommandLinks.Top;
					return null;
				}
			}
			return null;
		}

		// Bar has dragged control, add CommandLink for it.
		private void AddControl (Control c)
		{
			// All edits share one transaction. The control is reparented to the bar through its
			// property descriptor so the change is recorded. A link, preset in s_sourceLink or
			// newly created, gets a new CalviNixControl command and goes into the bar's links. On
			// an exception the message is shown and the uncommitted transaction is disposed, which
			// cancels it.
			using (DesignerTransaction dt = _designerHost.CreateTransaction(CommandStrings.Strings.DsgnAddCtrlTrans))
			{
				CalviNixControl cc = null;
				CalviNixLink cl = null;
				try
				{
					_componentChangeService.OnComponentChanging(Component, null);
					TypeDescriptor.GetProperties(c)
						["Parent"].SetValue(c, Component);

					if (s_sourceLink != null)
						cl = s_sourceLink;
					else
						cl = _designerHost.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;

					cc = _designerHost.CreateComponent(typeof(CalviNixControl)) as CalviNixControl;
					TypeDescriptor.GetProperties (cl)
						["Command"].SetValue (cl, cc);
					// A negative index appends the link at the end instead of inserting it before
					// the hovered one.
					int index = _bar.CommandLinks.IndexOf (s_overLink);
					if (index >= 0)
						_bar.CommandLinks.Insert (index, cl);
					else
						_bar.CommandLinks.Add (cl);

					TypeDescriptor.GetProperties (cc)
						["Control"].SetValue (cc, c);

					BarDesignHelper.InvalidateCommandTypes (_bar.CommandLinks);
					_componentChangeService.OnComponentChanged(Component, null, null, null);
					dt.Commit();
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}

		// Child control has been dragged away from us.
		// Remove CommandLink for it
		private void RemoveControl (CalviNixLink cl, bool drop)
		{
			// Reverses AddControl in one transaction. The control leaves the bar's Controls. With
			// drop false it is just unhooked from its command; with drop true RemoveCommand hands
			// it off with a change notification. The link's command is cleared, the link leaves
			// the bar and both components are destroyed.
			using (DesignerTransaction dt = _designerHost.CreateTransaction(CommandStrings.Strings.DsgnRemoveCtrlTrans))
			{
				// The cast assumes the link holds a CalviNixControl; any other command type
				// throws here before the try block.
				CalviNixControl cc = (CalviNixControl)cl.Command;

				try
				{
					_componentChangeService.OnComponentChanging(Component, null);
					if(cc.Control != null)
					{
						// Touch the Component here so designer will serialize changes.
						_componentChangeService.OnComponentChanging(Component, null);
						((Control)Component).Controls.Remove(cc.Control);
						_componentChangeService.OnComponentChanged(Component, null, null, null);
					}

					if (!drop)
						TypeDescriptor.GetProperties(cc)
							["Control"].SetValue(cc, null);
					else
					{
						// call RemoveCommand on cc
						PropertyDescriptor pd = TypeDescriptor.GetProperties (cc)["Command"];
						// notify that we will modify
						_componentChangeService.OnComponentChanging (cc, pd);

						// replace cc by CalviNix
						object ctrl = cc.Control;
						cc.RemoveCommand();
						_componentChangeService.OnComponentChanged (cc, pd, ctrl, null);
					}
					TypeDescriptor.GetProperties (cl)
						["Command"].SetValue (cl, null);

					// Remove the CommandLink from the bar.
					_bar.CommandLinks.Remove (cl);
					_designerHost.DestroyComponent (cc);
					_designerHost.DestroyComponent (cl);
					
					_componentChangeService.OnComponentChanged(Component, null, null, null);
					dt.Commit();
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}

		// Move a child control from one bar to another.
		// The one bar has a child control and link, the other group
		// only has a dangling link.
		private void MoveControlWithLink()
		{
			// Changing notifications for this bar, the source bar and the link come before the
			// move, and matching changed notifications follow, so the designer records all three.
			// Within the same bar the link changes index; otherwise it is inserted before the
			// hovered link or appended.
			using (DesignerTransaction dt = _designerHost.CreateTransaction(CommandStrings.Strings.DsgnMoveCtrlTrans))
			{
				try
				{
					_componentChangeService.OnComponentChanging(Component, null);
					Control sourceBarControl = (Control)s_sourceLink.Bar.LinksContainer;
					_componentChangeService.OnComponentChanging(sourceBarControl, null);
					_componentChangeService.OnComponentChanging(s_sourceLink, null);

					// The index is read before RemoveSelection clears s_overLink.
					int index = _bar.CommandLinks.IndexOf (s_overLink);
					RemoveSelection();
					if (s_sourceLink.Bar == _bar)
						_bar.CommandLinks.ChangeIndex(s_sourceLink, index);
					else if (index >= 0)
						_bar.CommandLinks.Insert (index, s_sourceLink);
					else
						_bar.CommandLinks.Add (s_sourceLink);

					_componentChangeService.OnComponentChanged(s_sourceLink, null, null, null);
					_componentChangeService.OnComponentChanged(sourceBarControl, null, null, null);
					_componentChangeService.OnComponentChanged(Component, null, null, null);

					dt.Commit();
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}

		#endregion

		#region ** last hot d+d link painting

		// Remove any previously drawn rubber band
		private void RemoveSelection()
		{
			// s_overLink is cleared before the old bounds are invalidated, so the repaint draws no
			// highlight. The invalidated bar is the link's own bar, which may belong to another
			// designer.
			if (s_overLink != null)
			{
				Rectangle RC = s_overLink.Bounds;
				ICommandBarHost bar = s_overLink.Bar;
				s_overLink = null;
				bar.Invalidate(RC);
			}
		}
		#endregion

		#region mouse handling code that overrides dot net hit tests

		/// <summary>
		/// Public hooks that forward bar mouse events to BarDesignHelper or to the mouse-leave
		/// logic.
		/// </summary>
		public void OnBarMouseDown(MouseEventArgs e)
		{
			BarDesignHelper.BarMouseDown (_bar, e);
		}

		public void OnBarMouseLeave()
		{
			OnMouseLeave();
		}

		#endregion

		// handle context menu key directly to avoid changing framework code.
		protected override void WndProc(ref Message m)
		{
			// WM_CONTEXTMENU is handled here instead of by the base designer. An lParam of (-1,-1)
			// means the menu came from the keyboard, so the cursor position is used instead.
			const int WM_CONTEXTMENU = 0x7B;
			
			if (m.Msg == WM_CONTEXTMENU)
			{
				Point p = CommandMessageFilter.LParamToPoint(m.LParam);
				int xPos = p.X;
				int yPos = p.Y;
				if (xPos == -1 && yPos == -1)
				{
					p = Cursor.Position;
					xPos = p.X;
					yPos = p.Y;
				}
				OnContextMenu(xPos, yPos);
			}
			// else pass it to the base class
			else
			{
				base.WndProc (ref m);
			}
		}
	}

	#region ** ActionListClasses

	/// <summary>
	/// Smart-tag action list for a main menu; it adds a Wrap property to the items from
	/// RootBarActionList.
	/// </summary>
	internal class C1MainMenuActionList : RootBarActionList
	{
		private C1MainMenuDesigner _designer;
		private C1MainMenu _bar;

		public C1MainMenuActionList(C1MainMenuDesigner designer) : base(designer)
		{
			_bar = (C1MainMenu)designer.Component;
			_designer = (C1MainMenuDesigner)designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return base.GetSortedActionItems();
		}

		#region properties
		public bool Wrap
		{
			get { return (bool)GetProperty("Wrap"); }
			// SetProperty is called only when the value actually changes.
			set { if (value != Wrap) SetProperty("Wrap", value); }
		}
		#endregion
	}
	#endregion
}
