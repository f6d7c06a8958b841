namespace C1.Win.CalviNix.Design  
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using App.Util.Localization;

	internal abstract class RootBarDesigner : ParentControlDesigner, IBarDesigner, IInheritanceInfo
	{
		//------------------------------------------------------------------------
		#region ** fields
		static CalviNixLink s_dragLeaveLink = null;
		/// <summary>
		/// The drag state is static so that it is shared by every bar designer. That lets a drag
		/// begun over one bar be finished or cancelled by another.
		/// </summary>
		static bool s_dragging = false;
		static CalviNixLink s_sourceLink = null;
		static CalviNixLink s_overLink = null;
		/// <summary>
		/// The last drag position, used to limit how often OnDragOver re-hit-tests. The value -1
		/// makes the first move always count.
		/// </summary>
		static int s_x = -1;
		static int s_y = -1;
		private IBarHost _bar = null;
		protected IDesignerHost _designerHost = null;
		Cursor _canDropBtn = null;
		protected IComponentChangeService _componentChangeService = null;
		ISelectionService _selectionService = null;
		IToolboxService _toolboxService = null;
		private bool _suppressRefresh = false;
		/// <summary>
		/// The getter and setter below treat 0 as following the holder's default, 1 as hiding
		/// invisible items and 2 as showing them.
		/// </summary>
		private int _showInvisibleItems = 0; // HideInDesignMode==0, Yes==1, No==2
		#endregion

		//------------------------------------------------------------------------
		#region ** static
		internal static RootBarDesigner GetBarDesigner(IBarHost bar)
		{
			// Returns null whenever the bar is unsited or the site offers no designer host, so
			// callers must handle a missing designer.
			if (bar == null || bar.Site == null) return null;
			IDesignerHost host = bar.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;
			if (host == null) return null;
			return host.GetDesigner(bar as IComponent) as RootBarDesigner;
		}
		#endregion

		#region ** overrides
		public override void Initialize(IComponent component)
		{
			// basic initialization
			base.Initialize(component);

			// make sure the curosrs are loaded (VB can't find them for some reason)
			Assembly a = Assembly.GetAssembly(typeof(CalviNix));
			// The cursor is loaded from a manifest resource of the CalviNix assembly. If the
			// resource name is wrong, the stream is null.
			_canDropBtn = new Cursor(a.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn1.cur"));

			// save an instance reference             
			if(component != null) 
			{
				_bar = component as IBarHost;

				// display bar containers in designer
				_bar.CustomizeMode = true;
			}

			// get services
			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;
			_toolboxService = this.GetService(typeof(IToolboxService)) as IToolboxService;		
			
			// hook up events
			if(_componentChangeService != null)
			{
				// These handlers are removed in Dispose. Without that, the service would keep the
				// designer alive and keep calling it.
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService = null;
			}
			if(_selectionService != null)
			{
				_selectionService = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region ** interface impl

		// IBarDesigner implementation

		bool IBarDesigner.CanShowContextMenu { get { return true; } }
		void IBarDesigner.ShowContextMenu(int x, int y)
		{
			this.OnContextMenu(x, y);
		}
		bool IBarDesigner.BarHasPrimarySelection { get { return BarDesignerUtil.IsAnyLinkSelected(_bar); } }
		void IBarDesigner.Select() { BarDesignerUtil.SelectComponent(_bar); }
		void IBarDesigner.Select(object o) { BarDesignerUtil.SelectItem(_bar, o); }
		bool IBarDesigner.SuppressRefresh
		{
			get { return _suppressRefresh; }
			set { _suppressRefresh = value; }
		}
		Control IBarDesigner.LinksContainer
		{
			get { return _bar.Control; }
		}
		void IBarDesigner.LinkCollectionChanged()
		{
		}
		IComponentChangeService IBarDesigner.ComponentChangeService { get { return _componentChangeService; } }

		// IInheritanceInfo implementation

		InheritanceAttribute IInheritanceInfo.InheritanceAttribute
		{
			get { return InheritanceAttribute; }
		}

		#endregion

		#region ** properties
		// property filtering
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);

			// grid properties cause trouble
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");

			// add a property for invisible items
			Attribute[] attr = new Attribute[]
			{
				BrowsableAttribute.Yes, 
				DesignOnlyAttribute.Yes, 
				CategoryAttribute.Design, 
				new DescriptionAttribute(UiStrings.ShowInvisibleItemsNote)
			};
			// The property is added on the designer type, so its value lives in the designer and
			// is not a member of the component.
			props.Add("ShowInvisibleItems", TypeDescriptor.CreateProperty(this.GetType(), "ShowInvisibleItems", typeof(bool), attr));
		}
		public override void OnSetComponentDefaults()
		{
			// make sure a command holder exists and start with a new link
			base.OnSetComponentDefaults();
			// The holder must exist before the first link is added, because links and commands are
			// registered through it.
			BarDesignerUtil.EnsureCommandHolder(this.Component, _componentChangeService);
			BarDesignerUtil.AddNewLink(this.Component as IBarHost);
		}

		public override ICollection AssociatedComponents
		{
			get
			{
				return BarDesignerUtil.GetSitedChildren(this.Component);
			}
		}
		public override void DoDefaultAction()
		{
			base.DoDefaultAction ();
		}
		protected override bool EnableDragRect
		{
			get { return true; }
		}

		// property used to determine if the mouse is over a link
		protected override bool GetHitTest(Point p)
		{
			if(_toolboxService != null)
			{
				ToolboxItem ti = _toolboxService.GetSelectedToolboxItem();
				// Only non-pointer toolbox items whose type name does not contain "CalviNix" get
				// the drop indicator. Command items go through the normal selection path.
				if(ti != null && ti.DisplayName != "Pointer" && ti.TypeName.IndexOf("CalviNix") < 0)
				{
					// hittest the links to find where the control would be dropped
					Point cp = this.Control.PointToClient(p);
					CalviNixLink newLink = _bar.BarAddIn.GetLinkAtPoint(cp);
					if(newLink != s_overLink)
					{
						RemoveSelection();
						s_overLink = newLink;
						if(s_overLink != null)
						{
							// Calling Layout with the link's bounds repaints just that area so the
							// drop indicator appears.
							_bar.Layout(s_overLink.Bounds);
						}
					}

					// don't be a hittest, so we don't get selected (but do the design-time fun anyway)
					return false;
				}
			}
			// Returning true hands mouse handling to this designer instead of the base surface.
			return true;
		}
		protected override bool DrawGrid
		{
			get { return false; }
			set { }
		}
		protected override void OnContextMenu(int x, int y)
		{
			base.OnContextMenu (x, y);
		}

		// mouse/drag handling
		protected override void OnMouseLeave ()
		{
			if(!s_dragging)
			{
				// During a drag, the indicator must survive the mouse leaving, so it is cleared
				// only when no drag is active.
				RemoveSelection();
			}
			base.OnMouseLeave ();
		}
		protected override void OnDragEnter(DragEventArgs de)
		{
			if(!s_dragging)
			{
				// attempting drag from outside, see if the object being dragged has a link
				Control drag = _getDraggedControl();
				if(drag != null)
				{
					// link with selected control (if it exists)
					s_sourceLink = FindLinkWithSelectedControl(drag);

					// ok, we're dragging
					s_dragging = true;
				}
			}
			base.OnDragEnter (de);
		}
		protected override void OnDragDrop( DragEventArgs de )
		{
			if(s_dragging)
			{
				s_dragLeaveLink = null;
				// A null source link means the control came from outside any link, so a fresh link
				// and command are created for it.
				if(s_sourceLink == null)
					AddControl(_getDraggedControl());
				else
					MoveControlWithLink();

				// All three statics are reset so the next drag over any bar starts clean.
				s_dragging = false;
				s_sourceLink = null;
				s_overLink = null;
			}
			else
			{
				ToolboxItem ti = _toolboxService.GetSelectedToolboxItem();
				if(ti != null && ti.DisplayName != "Pointer" && ti.TypeName.IndexOf("CalviNix") < 0)
				{
					base.OnDragDrop (de);
				}
			}
		}
		protected override void OnDragOver(DragEventArgs de)
		{
			if(s_dragging)
			{  
				// The link hit test is repeated only after the pointer moves more than 5 pixels on
				// either axis. For example, moving from (100,40) to (104,44) does nothing, while
				// moving to (106,40) updates.
				if(Math.Abs(s_x - de.X) > 5 || Math.Abs(s_y - de.Y) > 5)
				{
					// update our mouse tracking as an indicator of frequency that we update stuffs
					s_x = de.X;
					s_y = de.Y;

					// hittest the links to find where the control would be dropped
					Point cp = this.Control.PointToClient(new Point(de.X, de.Y));
					CalviNixLink newLink = _bar.BarAddIn.GetLinkAtPoint(cp);
					if(newLink != s_overLink)
					{
						RemoveSelection();
						s_overLink = newLink;
						if(s_overLink != null)
						{
							_bar.Layout(s_overLink.Bounds);
						}
					}
				}
			}
			else
			{
				base.OnDragOver (de);
			}
		}
		protected override void OnDragLeave(EventArgs e)
		{
			if(s_dragging)
			{				
				// The indicator is cleared first, while s_overLink still names the link whose area
				// must be repainted.
				RemoveSelection();

				// remove source link on drag leave
				if(s_sourceLink != null)
				{
					CalviNixControl cc = s_sourceLink.Command as CalviNixControl;

					// YetAnother Magic Hack: UI objects handled by VS remove themselves from their 
					// previously anchored parent when we set the parent (-null). We end up in an 
					// outrageously ugly bit of host designer code (ExternalData trying to update 
					// the actual designed component with an invalid value.) Ugh. We are instead 
					// going to listen for the property to be set to a valid value and trigger on
					// that before unhooking the event.
					if(cc != null && cc.Control != null && s_dragLeaveLink == null)
					{
						// don't let our client code know about this
						// we can do that manually for better results (ie, not causing data exceptions)
						s_dragLeaveLink = s_sourceLink;
						cc.Control.ParentChanged += new EventHandler(_controlSetParent);
					}

					// null the source link so further drags begin fresh
					s_sourceLink = null;

					// null the over link so we don't show the drop indicator when dragging outside the grid
					s_overLink = null;
				}

				// reset stuffs
				s_dragging = false;
			}
			else
			{
				base.OnDragLeave (e);
			}
		}

		// for design-time tool creation, such as from a toolbox
		protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			IComponent[] comps = null;

			// in a design transaction
			using(DesignerTransaction tran = _designerHost.CreateTransaction(UiStrings.AddControlLabel))
			{
				// create the object itself
				comps = base.CreateToolCore(tool, x, y, width, height, hasLocation, hasSize);

				// if the only created component is a control, create and add a link
				if(comps != null && comps.Length == 1 && comps.GetValue(0) is Control)
				{
					// A fresh link is created inside the same transaction, so undoing the tool
					// creation also undoes it.
					s_sourceLink = null;
					AddControl((Control)comps.GetValue(0));
				}

				// commit
				tran.Commit();
			}

			// return
			return comps;
		}
		public override DesignerVerbCollection Verbs
		{
			get { return BarDesignerUtil.GetDesignerVerbs(this.Component); }
		}
		#endregion

		#region ** properties

		[
		LocCategory("Layout"),
		LocDescription("C1Bar.ShowInvisibleItems", "Gets or sets whether invisible bar links are visible at designtime."),
		]
		public bool ShowInvisibleItems
		{
			get
			{
				// A value of 0 means no explicit choice was made, so the holder's setting applies.
				if(_showInvisibleItems == 0)
					return DefaultShowInvisibleItems();
				return (_showInvisibleItems == 2);
			}
			set
			{
				// Setting the value equal to the default stores 0, so nothing is serialized.
				// Setting it to differ stores 2 for true and 1 for false.
				if(value != DefaultShowInvisibleItems())
				{
					_showInvisibleItems = (value ? 2 : 1);
				}
				else if(_showInvisibleItems != 0)
				{
					_showInvisibleItems = 0;
				}
				_bar.Refresh();
			}
		}
		internal bool IsOverLink(CalviNixLink cl)
		{
			return (cl == s_overLink);
		}
		protected bool ShouldSerializeShowInvisibleItems() { return (_showInvisibleItems != 0); }
		protected void ResetShowInvisibleItems()
		{
			_showInvisibleItems = 0;
			_bar.Refresh();
		}
		private bool DefaultShowInvisibleItems()
		{
			// we can't get to the holder normally, so do it the hard way
			CalviNixHolder holder = CalviNixHolder.GetHolderFor(_bar);
			// Without a holder, invisible items are shown by default.
			return (holder == null || holder.ShowInvisibleItems);
		}
		#endregion
	//------------------------------------------------------------------------
	#region ** public methods
		public void OnBarMouseDown(MouseEventArgs e)
		{
			BarDesignerUtil.HandleMouseDown(_bar, e);
		}
		public void OnBarMouseLeave()
		{
			OnMouseLeave();
		}
		#endregion

		#region ** message processing
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case 0x7B: // WM_CONTEXTMENU:
					{
						Point pt = ShortcutMessageFilter.PointFromLParam(m.LParam);
						int x = pt.X;
						int y = pt.Y;
						// WM_CONTEXTMENU sends (-1,-1) when the menu is opened from the keyboard.
						// The cursor position is used instead.
						if(x == -1 && y == -1)
						{
							pt = Cursor.Position;
							x = pt.X; y = pt.Y;
						}
						OnContextMenu(x, y); 
						break;
					}
				default:
					{
						base.WndProc(ref m);
						break;
					}
			}
		}
		#endregion
		//------------------------------------------------------------------------
		#region ** implementation

		private CommandBarController BarAddIn
		{
			get
			{
				return _bar.BarAddIn;
			}
		}

		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if(e.Component == this.Component) // bar is being removed
			{
				// close child popups
				if(_bar != null) 
				{
					// Open child popups are closed before the children are destroyed, so no popup
					// keeps a reference to a removed link.
					_bar.BarAddIn.CloseOwnChildren();
					if(PopupStack.Instance.Contains2(this.Component))
						_bar.SetActive(false);
				}

				// remove associated components
				IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
				BarDesignerUtil.DestroyChildren(host, this.Component);
			}
			else if(e.Component is Control && ((Control)e.Component).Parent == this.Control)
			{
				// control contained in bar is being removed
				Control c = (Control)e.Component;
				CalviNixLink link = BarAddIn.FindLinkForControl(c);
				// The false argument clears the command's Control through its property descriptor,
				// so the host records the change.
				if(link != null) RemoveControl(link, false);
			}
		}
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// The handler does nothing while the host is loading or refresh is suppressed. This
			// stops deserialization from tearing out links.
			if(_bar != null && !_suppressRefresh && !_designerHost.Loading)
			{
				if(e.Member != null)
				{
					if(_selectionService != null && _selectionService.SelectionCount == 1 && _selectionService.PrimarySelection is Control && !(_selectionService.PrimarySelection is IBarHost))
					{
						// if a link has been re-parented, make sure that it's reflected in the bar
						Control c = (Control)_selectionService.PrimarySelection;
						CalviNixLink link = BarAddIn.FindLinkForControl(c);
						// The link is dropped only if the selected control now has another parent.
						if(link != null && c.Parent != this.Control)
						{
							RemoveControl(link, false);
							s_dragging = false;
						}
					}
				}
			}
		}
		private Control _getDraggedControl()
		{
			// is the primary selection a Control? 
			if(_selectionService != null && _selectionService.SelectionCount == 1 && _selectionService.PrimarySelection is Control && !(_selectionService.PrimarySelection is IBarHost))
				return (Control)_selectionService.PrimarySelection;
			return null;
		}
		private void _controlSetParent(object source, EventArgs e)
		{
			Control c = source as Control; // from -hooked event
			if(c == null) return; // absurd
			// This is a one-shot handler: it unhooks itself on the first parent change.
			c.ParentChanged -= new EventHandler(_controlSetParent);

			// The link is removed only when the control has landed outside any main menu or
			// toolbar. A move between bars keeps its link, because MoveControlWithLink handles it.
			if(s_dragLeaveLink != null && !(c.Parent is C1MainMenu) && !(c.Parent is C1ToolBar))
			{
				// we're good, blow the link away without any host updating
				RemoveControl(s_dragLeaveLink, true);
			}
			s_dragLeaveLink = null;
		}

		// link/tool/control impl
		private CalviNixLink FindLinkWithSelectedControl(Control c)
		{
			// make sure we're in a grid
			CalviNixHolder holder = BarDesignerUtil.GetOwnerHolder(_bar, false);
			if(holder == null)
				return null;

			// find it: a link containing just the selected control
			foreach(CalviNix comm in holder.Commands)
				if(comm is CalviNixControl && ((CalviNixControl)comm).Control == c)
					return (comm.LinkStack.Count == 1 ? (CalviNixLink)comm.LinkStack.Top : null);
			
			return null;
		}
		private void AddControl(Control c)
		{
			// in a design transaction
			using(DesignerTransaction tran = _designerHost.CreateTransaction(UiStrings.AddControlLabel))
			{
				CalviNixControl newc = null;
				CalviNixLink linkc = null;

				try
				{
					// all changes are below this point, so changing-- now
					_componentChangeService.OnComponentChanging(this.Component, null);

					// set c's parent to the grid holder to remove from a possible existing
					// parent (this also triggers the host)
					TypeDescriptor.GetProperties(c)["Parent"].SetValue(c, this.Component);

					// create a link and associated commmand
					linkc = _designerHost.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;
					newc = _designerHost.CreateComponent(typeof(CalviNixControl)) as CalviNixControl;

					// add the command/link
					TypeDescriptor.GetProperties(linkc)["Command"].SetValue(linkc, newc);
					// If there is a hovered link, the new link goes before it. Otherwise IndexOf
					// returns -1 and the link is appended.
					int index = _bar.CommandLinks.IndexOf(s_overLink);
					if(index >= 0)
						_bar.CommandLinks.Insert(index, linkc);
					else
						_bar.CommandLinks.Add(linkc);

					// set control after everything else is in place (this triggers the designer)
					TypeDescriptor.GetProperties(newc)["Control"].SetValue(newc, c);

					// update the link sort orders
					BarDesignerUtil.UpdateSortOrders(_bar.CommandLinks);

					// changing-- now
					_componentChangeService.OnComponentChanged(this.Component, null, null, null);
					tran.Commit();
				}
				catch(Exception ex) { MessageBox.Show(ex.Message);	}
			}
		}
		private void RemoveControl(CalviNixLink cl, bool drop)
		{
			// in a design transaction
			using(DesignerTransaction tran = _designerHost.CreateTransaction(UiStrings.RemoveControlLabel))
			{
				// link and command to remove
				CalviNixControl cc = (CalviNixControl)cl.Command;

				try
				{
					// all changes are below this point, so changing-- now
					_componentChangeService.OnComponentChanging(this.Component, null);

					// remove the control, if it exists (it might be created async after link creation)
					if(cc.Control != null)
					{
						_componentChangeService.OnComponentChanging(this.Component, null);
						((Control)this.Component).Controls.Remove(cc.Control);
						_componentChangeService.OnComponentChanged(this.Component, null, null, null);
					}

					// update drag on and drag off cases
					if(!drop)
					{
						// remove the control as it's not being dropped out of the grid
						TypeDescriptor.GetProperties(cc)["Control"].SetValue(cc, null);
					}
					else
					{
						// dragging on/off of the grid, so some extra fancy footwork
						PropertyDescriptor command = TypeDescriptor.GetProperties(cc)["Command"];
						_componentChangeService.OnComponentChanging(cc, command);
						Control ccctrl = cc.Control;
						cc.InternalDeleteControl();
						_componentChangeService.OnComponentChanged(cc, command, ccctrl, null);
					}

					// remove the link
					TypeDescriptor.GetProperties(cl)["Command"].SetValue(cl, null);
					_bar.CommandLinks.Remove(cl);

					// remove the command/link
					_designerHost.DestroyComponent(cc);
					_designerHost.DestroyComponent(cl);

					// changing-- now
					_componentChangeService.OnComponentChanged(this.Component, null, null, null);
					tran.Commit();
				}
				catch(Exception ex) { MessageBox.Show(ex.Message);	}
			}
		}
		private void MoveControlWithLink()
		{
			// in a design transaction
			using(DesignerTransaction tran = _designerHost.CreateTransaction(UiStrings.MoveControlLabel))
			{
				try
				{
					// all changes are below this point, so changing-- now
					_componentChangeService.OnComponentChanging(this.Component, null);
					Control sourceBarControl = s_sourceLink.OwnerBar.Control;
					_componentChangeService.OnComponentChanging(sourceBarControl, null);
					_componentChangeService.OnComponentChanging(s_sourceLink, null);

					// remember where to drop (ie, wherever s_overLink is)
					int i = _bar.CommandLinks.IndexOf(s_overLink);
					RemoveSelection();

					// event just does an unchecked-remove from the new collection
					if(s_sourceLink.OwnerBar == _bar)
						_bar.CommandLinks.RemoveRaw(s_sourceLink, i);
					else
					{
						// we've already set the selection indicator to null, so if we try and move a control
						// into the grid's space where the selection indicator used to be, we'd end up moving
						// it to the end of the collection as (i = -1).
						if(i >= 0)
							_bar.CommandLinks.Insert(i, s_sourceLink);
						else
							_bar.CommandLinks.Add(s_sourceLink);
					}

					// changing-- now
					_componentChangeService.OnComponentChanged(s_sourceLink, null, null, null);
					_componentChangeService.OnComponentChanged(sourceBarControl, null, null, null);
					_componentChangeService.OnComponentChanged(this.Component, null, null, null);
					tran.Commit();
				}
				catch(Exception ex) { MessageBox.Show(ex.Message);	}
			}
		}

		private void RemoveSelection()
		{
			// The bounds and owner are copied before s_overLink is cleared, so Layout repaints the
			// old area without the indicator.
			if(s_overLink != null)
			{
				Rectangle r = s_overLink.Bounds;
				IBarHost bar = s_overLink.OwnerBar;
				s_overLink = null;
				bar.Layout(r);
			}
		}
		#endregion
	}

	//------------------------------------------------------------------------
	//------------------------------------------------------------------------

	internal class C1MainMenuDesigner : RootBarDesigner
	{
		public override void Initialize(IComponent component)
		{
			// there can be only one
			System.ComponentModel.IContainer cont = component.Site.Container;
			// A second C1MainMenu in the same container throws before base initialization, so that
			// designer never attaches.
			if(cont != null)
			{
				foreach(object o in cont.Components)
					if(o != component && o is C1MainMenu)
						throw new CalviNixException(UiStrings.SingleMainMenuError);
			}

			// propegate up the inheritance chain
			base.Initialize (component);

			// save any changes we make with internal mangling utils
			this.Wrap = ((C1MainMenu)component).Wrap;

			// keep the component itself wrapped at design time
			((C1MainMenu)component).Wrap = true;
		}

		#region ** Special Case Handling
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				// The main menu is locked: it can be selected but not moved or resized.
				return SelectionRules.Visible | SelectionRules.Locked;
			}
		}
		#endregion

		#region ** property handling
		// "special-case" properties: wrap is locked for designer's sake, turn it back into something 
		// usable. The trick is to get the desginer to see the "real" value that we want to expose, 
		// since the component itself has to be the locked variant
		public bool Wrap
		{
			get
			{
				// When nothing has been shadowed yet, Wrap reads as true.
				return !this.ShadowProperties.Contains("Wrap") || (bool)this.ShadowProperties["Wrap"];
			}
			set
			{
				this.ShadowProperties["Wrap"] = value;
			}
		}

		// property filtering
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);

			// update some designer properties
			props["Wrap"] = TypeDescriptor.CreateProperty(this.GetType(), (PropertyDescriptor)props["Wrap"]);
		}
		#endregion
	}


	//------------------------------------------------------------------------
	//------------------------------------------------------------------------

	internal class C1OutBarDesigner : ParentControlDesigner
	{
		#region ** fields
		private IDesignerHost _designerHost = null;
		private ISelectionService _selectionService = null;
		private IComponentChangeService _componentChangeService = null;
		private DesignerVerbCollection _verbs = null;

		private C1OutBar _outbar = null;
		#endregion

		//------------------------------------------------------------------------
		#region ** overrides
		public override void Initialize(IComponent component)
		{
			// basic initialization
			base.Initialize(component);

			// save an instance reference
			if(component != null) _outbar = component as C1OutBar;

			// get services
			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			// hook up events
			_selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
			// The selection service is used without a null check, so this designer needs a host
			// that provides one.
			_selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

			// Drag-drop is turned off, so the outbar accepts no dropped controls. Pages are added
			// only through the verbs.
			EnableDragDrop(false);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// unhook events
				if(_selectionService != null)
				{
					_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
					_selectionService = null;
				}
				if(_componentChangeService != null)
				{
					_componentChangeService = null;
				}
			}
			base.Dispose(disposing);
		}
		public override void OnSetComponentDefaults()
		{
			// start with a page holding a toolbar
			base.OnSetComponentDefaults();
			// A new outbar starts with one page that holds a toolbar.
			OnVerbAddToolBar(this, new EventArgs());
		}
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);

			// grid properties cause trouble
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");
		}
		protected override bool DrawGrid
		{
			get { return false; }
			set { }
		}
		#endregion

		#region ** handlers
		// page selection
		private void OnSelectionChanged(object sender, EventArgs args)
		{
			if(_selectionService != null && _selectionService.SelectionCount == 1)
			{
				object p = _selectionService.PrimarySelection;
				if(p is C1OutPage && ((C1OutPage)p).Parent == _outbar)
				{
					// account for delegated selections, which may not set the SelectedIndex
					try { TypeDescriptor.GetProperties(_outbar)["SelectedIndex"].SetValue(_outbar, _outbar.Pages.IndexOf(p)); }
					catch {}
				}
			}
		}

		internal static void SetToolBarProps(C1ToolBar bar, C1OutPage page)
		{
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(bar);
			// The toolbar is parented to the page first. An empty toolbar text then takes the page
			// text, and finally the page text is set to match the toolbar.
			pdc["Parent"].SetValue(bar, page);
			if(bar.Text == null || bar.Text.Length == 0)
				pdc["Text"].SetValue(bar, page.Text);
			pdc["Horizontal"].SetValue(bar, false);
			pdc["ButtonLookVert"].SetValue(bar, ButtonLookFlags.TextAndImage);
			pdc["AutoSize"].SetValue(bar, false);
			pdc["Dock"].SetValue(bar, DockStyle.Fill);
			BarDesignerUtil.EnsureCommandHolder(bar, null);
			TypeDescriptor.GetProperties(page)["Text"].SetValue(page, bar.Text);
		}
		#endregion

		#region ** message processing
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case 0x7B: // WM_CONTEXTMENU:
					{
						// Unless a page is already selected, the outbar itself is selected, so the
						// context menu shows the outbar's verbs.
						if(!(_selectionService.PrimarySelection is C1OutPage))
							_selectionService.SetSelectedComponents(new object[] { _outbar }, SelectionTypes.Replace);

						Point pt = ShortcutMessageFilter.PointFromLParam(m.LParam);
						int x = pt.X;
						int y = pt.Y;
						if(x == -1 && y == -1)
						{
							pt = Cursor.Position;
							x = pt.X; y = pt.Y;
						}
						OnContextMenu(x, y); 
						break;
					}
				default:
					{
						base.WndProc(ref m);
						break;
					}
			}
		}
		#endregion

		#region ** public methods
		public void OnBarMouseUpLeft(C1OutPage page)
		{
			// for mouseup with no designer handling
			if(page != null)
			{
				try 
				{ 
					TypeDescriptor.GetProperties(_outbar)["SelectedIndex"].SetValue(_outbar, _outbar.Pages.IndexOf(page)); 
				}
				catch {}
				_selectionService.SetSelectedComponents(new object[] { page }, SelectionTypes.Replace);
			}
			else
			{
				_selectionService.SetSelectedComponents(new object[] { _outbar }, SelectionTypes.Replace);				
			}
		}
		protected override bool GetHitTest(Point p)
		{
			return true;
		}
		#endregion

		#region ** interface impl

		// Verbs support
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The verbs are built once and cached for the life of the designer.
				if(_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					_verbs.Add(new DesignerVerb(UiStrings.AddPageWithToolbarText, new EventHandler(this.OnVerbAddToolBar)));
					_verbs.Add(new DesignerVerb(UiStrings.AddEmptyPageText, new EventHandler(this.OnVerbAddPage)));
					_verbs.Add(new DesignerVerb(UiStrings.AboutText, new EventHandler(this.OnVerbAbout)));
				}
				return _verbs;
			}
		}
		#endregion

		#region ** commands
		internal void OnVerbAddPage(object sender, EventArgs e)
		{
			// in a design transaction
			using(DesignerTransaction tran = _designerHost.CreateTransaction(UiStrings.AddEmptyPageLabel))
			{
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this.Component);
				PropertyDescriptor controls = pdc["Controls"];
				try { RaiseComponentChanging(controls); }
				catch(Exception ex) { MessageBox.Show(ex.Message); return; }

				C1OutPage page = _designerHost.CreateComponent(typeof(C1OutPage)) as C1OutPage;
				// The command holder is set up before the page joins the collection.
				page.InitCommandHolder();
				int newIndex = _outbar.Pages.Add(page);

				RaiseComponentChanged(controls, null, null);

				pdc["SelectedIndex"].SetValue(this.Component, newIndex);
				// This assumes page indexes line up with the outbar's Controls indexes.
				_selectionService.SetSelectedComponents(new object[] { _outbar.Controls[newIndex] }, SelectionTypes.Replace);

				tran.Commit();
			}
		}
		internal void OnVerbAddToolBar(object sender, EventArgs e)
		{
			// in a design transaction
			using(DesignerTransaction tran = _designerHost.CreateTransaction(UiStrings.AddToolbarLabel))
			{
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this.Component);
				PropertyDescriptor controls = pdc["Controls"];
				try { RaiseComponentChanging(controls); }
				catch(Exception ex) { MessageBox.Show(ex.Message); return; }

				C1OutPage page = _designerHost.CreateComponent(typeof(C1OutPage)) as C1OutPage;
				page.InitCommandHolder();
				int newIndex = _outbar.Pages.Add(page);

				C1ToolBar bar = _designerHost.CreateComponent(typeof(C1ToolBar)) as C1ToolBar;
				SetToolBarProps(bar, page);

				RaiseComponentChanged(controls, null, null);

				pdc["SelectedIndex"].SetValue(this.Component, newIndex);
				_selectionService.SetSelectedComponents(new object[] { _outbar.Controls[newIndex] }, SelectionTypes.Replace);

				tran.Commit();
			}
		}
		private void OnVerbAbout(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this.Component);
		}
		#endregion

		//------------------------------------------------------------------------
		#region ** static

		// for control designers
		public static C1OutBarDesigner GetOutBarDesigner(C1OutBar bar)
		{
			if(bar == null || bar.Site == null) return null;
			IDesignerHost host = bar.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;
			if(host == null) return null;
			return host.GetDesigner(bar) as C1OutBarDesigner;
		}

		#endregion

		public override bool CanParent(Control control)
		{
			// Only pages can be parented directly by the outbar.
			return (control is C1OutPage);
		}
	}
}
