/*
 * Supplies design-time behaviour for commands, command docks and the command holder.
 * GeneralDesigner adds an About verb. CalviNixDesigner keeps the command's Visible value as a
 * designer shadow property while the component itself stays visible. It refreshes bars that link
 * to the command when the command changes, and detaches links, child menus and the holder entry
 * when the command is removed. CalviNixDockDesigner gives a new dock an id and a dock style chosen
 * from where it was dropped. CalviNixHolderDesigner allows one holder per container, sets its
 * owner, and replaces the host's type-descriptor filter with itself until it is disposed.
 */
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using System;

using C1.Win.CalviNix.Localization;
using C1.Util.Licensing;

namespace C1.Win.CalviNix.Design
{
	#region GeneralDesigner
	internal class GeneralDesigner : ComponentDesigner
	{
		/// <summary>
		/// Built on the first read of Verbs and reused afterwards, so the About verb is created
		/// once per designer.
		/// </summary>
		private DesignerVerbCollection _verbs;

		/// <summary>
		/// Gets the designer verbs shown in the property browser.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					_verbs.AddRange(base.Verbs);    // to support inherited menu-bars
					// The verb caption is formatted with the runtime type name, so a derived
					// component shows its own class name.
					_verbs.Add(new DesignerVerb(string.Format(DesignStrings.DsgnVerbAbout, Component.GetType().Name), new EventHandler(OnVerbAbout)));
				}
				return _verbs;
			}
		}

		private void OnVerbAbout(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(Component);
		}
	}
	#endregion

	#region CalviNixDesigner
	/// <summary>
	/// Designer for a command; it also exposes the protected InheritanceAttribute through
	/// IInheritanceInfo for code that only holds the interface.
	/// </summary>
	internal class CalviNixDesigner : ComponentDesigner, IInheritanceInfo
	{
		/// <summary>
		/// Cached once in Initialize; every bar-specific branch below tests this instead of
		/// re-checking the type.
		/// </summary>
		private bool _componentIsBar;

		protected IDesignerHost _designerHost;
		private IComponentChangeService _componentChangeService;
		/// <summary>
		/// When true, OnComponentChanged skips all bar refreshes; nothing in this class sets it.
		/// </summary>
		protected bool _suppressRefresh;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			_componentIsBar = Component is IBarInternal;

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			// Either service can be missing, in which case the matching handlers and holder
			// registration are simply skipped.
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			if (_designerHost != null)
			{
				// While the host is still loading, adding the command to the holder waits for
				// LoadComplete; a command created on an already loaded surface is added at once.
				if (_designerHost.Loading)
				{
					_designerHost.LoadComplete += new EventHandler(OnDesignerHostLoadComplete);
				}
				else
				{
					DesignHelper.AddCommandToHolder(Component as CalviNix, _componentChangeService);
				}
			}
			// The real Visible value moves into the shadow property and the component is forced
			// visible, so a hidden command stays editable on the surface while the grid edits the
			// shadow value.
			Visible = ((CalviNix)component).Visible;
			((CalviNix)component).Visible = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService = null;
			}

			_designerHost = null;
			base.Dispose(disposing);
		}

		System.ComponentModel.InheritanceAttribute IInheritanceInfo.InheritanceAttribute
		{
			get { return InheritanceAttribute; }
		}

		/// <summary>
		/// Initializes a newly created component.
		/// </summary>
		/// <param name="defaultValues"></param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

			// A default link is added only to a bar that has none yet, so existing links are left
			// alone.
			if (_componentIsBar && ((IBarInternal)Component).CommandLinks.Count == 0)
			{
				DesignHelper.AddCommandLink(Component as IBarInternal);    // support for IBarInternal

			}
		}

		private void OnDesignerHostLoadComplete(object sender, EventArgs e)
		{
			// Dispose clears the host, so a late LoadComplete after disposal does nothing.
			if (_designerHost == null) return;

			DesignHelper.AddCommandToHolder(Component as CalviNix, _componentChangeService);

			// Unhooking after the first run makes the holder registration happen only once.
			_designerHost.LoadComplete -= new EventHandler(OnDesignerHostLoadComplete);
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// A Checked edit on a radial menu item is copied to its Command through the property
			// descriptor, so the command's own change notifications fire as well.
			if (e.Component is RadialMenuCommandItem && e.Member != null && e.Member.DisplayName == "Checked" && e.NewValue != e.OldValue)
			{
				CalviNix cmd = (e.Component as RadialMenuCommandItem).Command;
				TypeDescriptor.GetProperties(cmd)["Checked"].SetValue(cmd, e.NewValue);
			}

			if (e.Component == Component)
			{
				// Replacing the Control property reparents the previous control, which would
				// otherwise stay inside the bar.
				if (e.Member != null && e.Member.Name == "Control" && e.NewValue != e.OldValue)
				{
					_findNewControlParent(e.OldValue as Control);
				}

				// Refreshes every bar that shows a link to this command, skipping bars whose
				// designer suppresses refresh, then the command itself when it is a bar.
				if (!_suppressRefresh)
				{
					C1Stack links = ((CalviNix)Component).LinkedCommandLinks;
					for (int i = 0; i < links.Count; ++i)
					{
						CalviNixLink clink = (links[i] as CalviNixLink);
						if (clink.Bar != null && clink.Bar.BarDesigner != null && !clink.Bar.BarDesigner.SuppressRefresh)
						{
							clink.Bar.Refresh();
						}
					}

					if (_componentIsBar && !((IBarInternal)Component).BarDesigner.SuppressRefresh)
					{
						((IBarInternal)Component).Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Runs before the command leaves the container. It detaches the hosted control, closes and
		/// destroys the bar's child menus, drops the command from the holder, and then clears the
		/// Command of every link.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component == Component)
			{
				if (Component is CalviNixControl)
				{
					((CalviNixControl)Component).Control = null;
				}

				if (_componentIsBar)
				{
					// DesignerAction get fixed after pop down
					((IBarInternal)Component).BarAddIn.PopDownAllChildren();
					// PopDown is needed only when the bar is on the current popup stack.
					if (CalviNixStack.CurrentStack.Contains(Component))
					{
						((IBarInternal)Component).PopDown(false);
					}

					// remove all custom menus
					DesignHelper.DestroyChildren(_designerHost, Component);
				}

				// With false passed, the holder may come back null, and then there is no Commands
				// list to clean.
				CalviNixHolder ch = DesignHelper.GetOrCreateCommandHolder(Component, false);
				if (ch != null)
				{
					ch.Commands.Remove(Component);
				}

				// sync links
				CalviNix cmd = (CalviNix)Component;
				// Walks from the end, so the loop stays valid if clearing a link's Command takes
				// that link out of LinkedCommandLinks.
				for (int num = cmd.LinkedCommandLinks.Count - 1; num >= 0; --num)
				{
					CalviNixLink clink = (cmd.LinkedCommandLinks[num] as CalviNixLink);
					if (clink != null)
					{
						// Set through the descriptor so the change is reported to the change
						// service rather than made silently.
						TypeDescriptor.GetProperties(clink)["Command"].SetValue(clink, null);
					}
				}
			}
		}

		/// <summary>
		/// Linked children are returned here so that designer operations on the command, such as
		/// copy, also include them.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get { return DesignHelper.GetLinkedChildren(Component); }
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				return DesignHelper.GetDesignerVerbs(Component);
			}
		}

		/// <summary>
		/// With no shadow value stored yet the command counts as visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return !ShadowProperties.Contains("Visible") || (bool)ShadowProperties["Visible"];
			}
			set
			{
				ShadowProperties["Visible"] = value;

				// visible change affect LinkDesigner.CanDelete
				foreach (CalviNixLink link in ((CalviNix)Component).LinkedCommandLinks)
				{
					if (link.Bar != null && link.Bar.BarDesigner != null && !link.Bar.BarDesigner.SuppressRefresh)
					{
						link.Bar.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// The component's Visible descriptor is replaced by one that targets this designer, so the
		/// grid reads and writes the shadow Visible above and never hides the live component.
		/// </summary>
		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);

			// "Visible" property shell object
			props["Visible"] = TypeDescriptor.CreateProperty(this.GetType(), (PropertyDescriptor)props["Visible"]);
		}

		// so that child controls get a sensible Parent
		private void _findNewControlParent(Control c)
		{
			// Reparenting happens only for a live control, inside an open designer transaction,
			// and only when its current parent is a bar.
			if (c == null || c.IsDisposed) return;
			if (_designerHost == null || !_designerHost.InTransaction) return;

			if (!(c.Parent is IBarInternal)) return;  // not found

			// The control is moved to the holder's Owner at (0,0) through descriptors, so the move
			// is recorded like a user edit; with no holder it stays where it is.
			CalviNixHolder ch = DesignHelper.GetOrCreateCommandHolder(Component, false);
			if (ch != null)
			{
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(c);
				pdc["Parent"].SetValue(c, ch.Owner);
				pdc["Location"].SetValue(c, Point.Empty);
			}
		}
		
		#region Helpers
		/// <summary>
		/// Returns null when the command, its site or the host is missing, or when the host's
		/// designer is of another type.
		/// </summary>
		internal static CalviNixDesigner GetCalviNixDesigner(CalviNix cmd)
		{
			if (cmd == null || cmd.Site == null) return null;
			IDesignerHost host = cmd.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null) return null;

			return host.GetDesigner(cmd) as CalviNixDesigner;
		}
		/// <summary>
		/// A command's designer Visible wins only when invisible items are hidden. For example,
		/// with ShowInvisibleItems false and Visible false the link is hidden; with
		/// ShowInvisibleItems true the link's own Visible decides. The root bar designer's setting
		/// is used when one exists, otherwise the holder's.
		/// </summary>
		internal static bool GetVisibility(CalviNixLink cl)
		{
			CalviNixDesigner cd = CalviNixDesigner.GetCalviNixDesigner(cl.Command);
			if (cd != null)
			{
				RootBarDesigner rbd = RootBarDesigner.GetBarDesigner(cl.Bar.TopBar);
				if (rbd != null)
				{
					if (!rbd.ShowInvisibleItems) return cd.Visible;
				}
				else
				{
					CalviNixHolder ch = CalviNixHolder.GetHolder(cl.Bar);
					if (ch != null && !ch.ShowInvisibleItems)
						return cd.Visible;
				}
			}

			return cl.Visible;  // let command link to decide to show or hide itself
		}
		#endregion
	}
	#endregion

	#region CalviNixDockDesigner
	/// <summary>
	/// Designer for a dock container; it picks a dock style and id for new docks and warns about
	/// child layout settings.
	/// </summary>
	internal class CalviNixDockDesigner : ParentControlDesigner
	{
		private DesignerActionListCollection _actionLists;

		private IComponentChangeService _componentChangeService;
		private IDesignerHost _designerHost;

		/// <summary>
		/// Set by InitializeNewComponent and cleared once a dock style is chosen, so automatic
		/// docking happens at most once per new dock.
		/// </summary>
		private bool _new;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			// remove DesignerActionList for CalviNixDock, also for those that inherited from CalviNixDock
			DesignerActionService das = this.GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (das != null)
			{
				das.Remove(this.Component);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the designer action lists.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new CommandDesignerActionList(this.Component, true));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Removing these entries hides the auto-scroll settings from the property grid.
		/// </summary>
		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);

			// should not be designable
			props.Remove("AutoScroll");
			props.Remove("AutoScrollMargin");
			props.Remove("AutoScrollMinSize");
		}

		/// <summary>
		/// Initializes a newly created component.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			_new = true;
			CalviNixDock cd = this.Component as CalviNixDock;

			// A new dock starts as a 32x32 square with no docking; InitializeDockProperty treats a
			// square as a fresh drop and docks by mouse position.
			cd.Width = cd.Height = 32;
			cd.Dock = DockStyle.None;

			base.InitializeNewComponent(defaultValues);
			base.DrawGrid = false;

			// smart Id
			int maxId = 0;
			if (this.Component.Site != null)
			{
				foreach (object o in this.Component.Site.Container.Components)
				{
					if (o is CalviNixDock)
					{
						maxId = Math.Max(maxId, ((CalviNixDock)o).Id);
					}
				}
			}
			CalviNixDock._IdSeed += 1;
			cd.Id = CalviNixDock._IdSeed + maxId;

			// Called after _new is set; it docks only if the dock already has a parent.
			this.InitializeDockProperty();
		}

		/// <summary>
		/// Before the dock changes, each child is announced as changing. A one-shot Layout handler
		/// then announces the matching Changed events once the dock has laid them out.
		/// </summary>
		private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Component == this.Component)
			{
				Control c = this.Component as Control;
				foreach (Control childc in c.Controls)
				{
					_componentChangeService.OnComponentChanging(childc, null);
				}
				c.Layout += new LayoutEventHandler(OnCommandDockLayout);	
			}
		}
		/// <summary>
		/// Only direct children whose Dock or Anchor was edited are checked; any Dock other than
		/// None, or any Anchor other than Top|Left, triggers the alert.
		/// </summary>
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			Control c = e.Component as Control;
			if (c != null && c.Parent == this.Component && e.Member != null)
			{
				if (e.Member.Name == "Dock" || e.Member.Name == "Anchor")
				{
					// check anchor property of the child control			
					if ((c.Dock != DockStyle.None) || (c.Anchor != (AnchorStyles.Top | AnchorStyles.Left)))
					{
						using (DockAlertDialog dlg = new DockAlertDialog())
						{
							dlg.RegistryKeyPath = "Software\\VelteNor\\CalviNix\\CommandDockChildDockAnchor";	// #67265
							dlg.AlertMessage = DesignStrings.InvalidChildDockAnchor;
							// The dialog keeps its own enabled state under the registry path set
							// above, so a user can turn the alert off.
							if (dlg.IsAlertEnabled())
							{
								dlg.ShowDialog();
							}
						}
					}
				}
			}
		}

		private void OnCommandDockLayout(object sender, LayoutEventArgs e)
		{
			Control c = sender as Control;
			// Unhooks itself, so one Changing pass pairs with one Changed pass.
			c.Layout -= new LayoutEventHandler(OnCommandDockLayout);
			CalviNixDock cd = this.Component as CalviNixDock;
			if (cd != null)
			{
				foreach (Control ctrl in cd.Controls)
				{
					_componentChangeService.OnComponentChanged(ctrl, null, null, null);
				}
			}
		}

		/// <summary>
		/// Chooses a dock style for a newly dropped dock, defaulting to Top; it does nothing while
		/// loading or after the first call. The threshold is a quarter of the parent's smaller
		/// side: for an 800x600 parent it is 150. A square dock uses the mouse: x&lt;150 and
		/// y&gt;150 gives Left, x&gt;650 and y&gt;150 gives Right, otherwise y&gt;450 gives Bottom.
		/// A non-square dock uses its edges and whether it is taller or wider.
		/// </summary>
		internal void InitializeDockProperty()
		{
			CalviNixDock cd = this.Component as CalviNixDock;
			if (!_designerHost.Loading)
			{
				if (cd.Parent != null && _new)
				{
					_new = false;

					// smart dock style when dragging onto parent surface
					Rectangle bounds = cd.Bounds;
					DockStyle ds = DockStyle.Top;

					// based solely on location
					Rectangle parentRect = cd.Parent.ClientRectangle;
					int threshold = Math.Min(cd.Parent.Width, cd.Parent.Height) / 4;

					if (bounds.Height == bounds.Width)
					{
						Point mousePos = Control.MousePosition;
						Point p = cd.Parent.PointToClient(mousePos);

						if (p.X < threshold && p.Y > threshold)
						{
							ds = DockStyle.Left;
						}
						else if (p.X > parentRect.Width - threshold && p.Y > threshold)
						{
							ds = DockStyle.Right;
						}
						else if (p.Y > parentRect.Height - threshold)
						{
							ds = DockStyle.Bottom;
						}
					}
					else if (bounds.Left < threshold && bounds.Height > bounds.Width)
					{
						ds = DockStyle.Left;	
					}
					else if (bounds.Right > parentRect.Right - threshold && bounds.Height > bounds.Width)
					{
						ds = DockStyle.Right;	
					}
					else if (bounds.Bottom > parentRect.Bottom - threshold  && bounds.Height < bounds.Width)
					{
					    ds = DockStyle.Bottom;     
					}
					
					cd.Dock = ds;
					// The bounds captured before docking are assigned again, since setting Dock
					// can resize the control.
					cd.Bounds = bounds;
				}
			}
		}
		#region Helpers
		/// <summary>
		/// Returns null while the host is loading, as well as when the site or host is missing.
		/// </summary>
		public static CalviNixDockDesigner GetCommandDockDesigner(CalviNixDock dock)
		{
			if (dock.Site == null) return null;
			
			IDesignerHost host = dock.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null || host.Loading) return null;

			return host.GetDesigner(dock) as CalviNixDockDesigner;
		}

		#endregion
	}
	#endregion

	#region CalviNixHolderDesigner
	/// <summary>
	/// Designer for the holder; it also acts as the host's type-descriptor filter, passing work to
	/// the filter it replaced.
	/// </summary>
	internal class CalviNixHolderDesigner : ComponentDesigner, ITypeDescriptorFilterService
	{
		private DesignerActionListCollection _actionLists;
		private IDesignerHost _designerHost;
		private IComponentChangeService _componentChangeService;
		private ISelectionService _selectionService;

		/// <summary>
		/// Captured in OnComponentChanging when a binding-related descriptor edits the holder, and
		/// read in the next OnComponentChanged.
		/// </summary>
		private object _compSettings;
		private bool _bindingChanged;

		private ITypeDescriptorFilterService _oldFilter;
		
		/// <summary>
		/// The base filter may swap descriptors, for example on inherited components; putting the
		/// earlier Commands descriptor back keeps that property as it was prefiltered.
		/// </summary>
		protected override void PostFilterProperties(IDictionary properties)
		{
			object obj = properties["Commands"];
			base.PostFilterProperties(properties);
			if (properties["Commands"] != obj)
			{
				properties["Commands"] = obj;
			}
		}

		public override void Initialize(IComponent component)
		{
			// only allow one CalviNixHolder on a form / user-control
			IContainer container = component.Site.Container;
			if (container != null)
			{
				foreach (object o in container.Components)
				{
					if (o != component && o is CalviNixHolder)
					{
						throw new CalviNixException(DesignStrings.OnlyOneHolderOnForm);
					}
				}
			}

			base.Initialize(component);

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = GetService(typeof(ISelectionService)) as ISelectionService;

			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			if (_selectionService != null)
			{
				_selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			}

			if (_designerHost != null)
			{
				_designerHost.LoadComplete += new EventHandler(OnDesignerHostLoadComplete);
			}

			// The previous filter is kept so every filter call can be passed to it and it can be
			// put back in Dispose.
			_oldFilter = GetService(typeof(ITypeDescriptorFilterService)) as ITypeDescriptorFilterService;

			if (_designerHost != null && _oldFilter != null)
			{
				_designerHost.RemoveService(typeof(ITypeDescriptorFilterService));
				_designerHost.AddService(typeof(ITypeDescriptorFilterService), this);
			}

			// A keyboard service is created only if none is registered yet.
			if (GetService(typeof(KeyboardService)) == null)
			{
				new KeyboardService(Component.Site);
			}

			// Fix of VS2005 inherited-menu-bar behavior
			MessageHandler.NoMenuNavigation = true;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_oldFilter != null)
				{
					_designerHost.RemoveService(typeof(ITypeDescriptorFilterService));
					_designerHost.AddService(typeof(ITypeDescriptorFilterService), _oldFilter);
					_oldFilter = null;
				}

				if (_designerHost != null)
				{
					_designerHost.LoadComplete -= new EventHandler(OnDesignerHostLoadComplete);
					_designerHost = null;
				}

				if (_selectionService != null)
				{
					_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
					_selectionService = null;
				}

				if (_componentChangeService != null)
				{
					_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
					_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
					_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
					_componentChangeService = null;
				}
			}

			base.Dispose(disposing);
		}

		bool ITypeDescriptorFilterService.FilterProperties(IComponent component, IDictionary properties)
		{
			// The old filter always runs first. For a link the link designer then edits the result
			// and false is returned, which tells the type descriptor not to cache it, so link
			// properties are filtered again on each query.
			bool run = _oldFilter.FilterProperties(component, properties);

			CalviNixLink link = component as CalviNixLink;
			if (link != null)
			{
				CalviNixLinkDesigner.FilterProperties(link, properties);
				return false;
			}

			return run;
		}

		/// <summary>
		/// Get the list of designer actions.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new CalviNixHolderActionList(this));
					_actionLists.Add(new CommandDesignerActionList(Component, true));
				}
				return _actionLists;
			}
		}

		bool ITypeDescriptorFilterService.FilterAttributes(IComponent component, IDictionary attributes)
		{
			return _oldFilter.FilterAttributes(component, attributes);
		}

		bool ITypeDescriptorFilterService.FilterEvents(IComponent component, IDictionary events)
		{
			return _oldFilter.FilterEvents(component, events);
		}

		public override ICollection AssociatedComponents
		{
			get { return DesignHelper.GetLinkedChildren(Component); }
		}
		
		/// <summary>
		/// A new holder gets its owner at once; a loaded holder gets it in
		/// OnDesignerHostLoadComplete if still unset.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

			SetOwner(Component as CalviNixHolder);
		}
		private void OnDesignerHostLoadComplete(object sender, EventArgs e)
		{
			// After load the owner is filled in if needed, then sorting, look and feel and bar
			// refresh are applied in that order.
			if (((CalviNixHolder)Component).Owner == null)
			{
				SetOwner(Component as CalviNixHolder);
			}
			((CalviNixHolder)Component).ApplySorting();
			((CalviNixHolder)Component).ApplyLookAndFeel();
			((CalviNixHolder)Component).RefreshAllBars();
		}

		/// <summary>
		/// The first Form found becomes owner and ends the search. Otherwise a control replaces the
		/// owner when none is set or it contains the current one, so the owner climbs to an outer
		/// control. For example, a panel inside a user control gives the user control either way.
		/// </summary>
		internal static void SetOwner(CalviNixHolder ch)
		{
			if (ch == null || ch.Site == null) return;
			
			IContainer container = ch.Site.Container;
			if (container == null) return;

			foreach (object o in container.Components)
			{
				if (o is Form)
				{
					TypeDescriptor.GetProperties(ch)["Owner"].SetValue(ch, o);
					break;		// avoid buggy designer behavior when form and control are in the same Container 
				}
				else if (o is Control)
				{
					if (ch.Owner == null || ((Control)o).Contains(ch.Owner))
					{
						TypeDescriptor.GetProperties(ch)["Owner"].SetValue(ch, o);
					}
				}
			}
		}

		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component == Component)
			{
				// remove all default menus
				DesignHelper.DestroyChildren(_designerHost, Component);
			}
		}

		/// <summary>
		/// Descriptor types are matched by their full-name text, since they are not referenced
		/// directly. An advanced descriptor supplies the settings object through reflection; a
		/// binding descriptor falls back to the edited component.
		/// </summary>
		private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Member != null)
			{
				Type memberType = e.Member.GetType();
				if (memberType.FullName.IndexOf("AdvancedPropertyDescriptor") > 0)
				{
					PropertyInfo pi = memberType.GetProperty("ComponentSettings");
					if (pi != null)
					{
						_compSettings = pi.GetValue(e.Member, null);
						_bindingChanged = true;
					}
				}
				if (memberType.FullName.IndexOf("BindingPropertyDescriptor") > 0)
				{
					if (_compSettings == null)
						_compSettings = e.Component;

					_bindingChanged = true;
				}
			}
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Only a whole-component change of the holder, with no member, applies a pending
			// binding edit.
			if (e.Component == Component && e.Member == null)
			{
				if (_compSettings != null && _bindingChanged)
				{
					PropertyInfo pi = _compSettings.GetType().GetProperty("Bindings");
					if (pi != null)
					{
						object o = pi.GetValue(_compSettings, null);
						// Bindings are read through reflection on Key, Bound and Property. A bound
						// Layout property stores its key in LayoutKeyName, and an unbound one
						// clears it.
						IEnumerator b = o.GetType().GetMethod("GetEnumerator", new Type[0]).Invoke(o, null) as IEnumerator;
						while (b.MoveNext())
						{
							object item = b.Current;
							string sKey = item.GetType().GetProperty("Key").GetValue(item, null) as string;
							object bound = item.GetType().GetProperty("Bound").GetValue(item, null);
							PropertyDescriptor pd = item.GetType().GetProperty("Property").GetValue(item, null) as PropertyDescriptor;
							// disable design-time binding layout if a layout has never been stored
							if (pd.Name == "Layout")
							{
								if ((bool)bound)
								{
									((CalviNixHolder)Component).LayoutKeyName = sKey;
								}
								else
								{
									((CalviNixHolder)Component).LayoutKeyName = string.Empty;
								}
							}
						}
					}
					// Reset even when no Bindings property exists, so one edit is applied at most
					// once.
					_bindingChanged = false;
				}
			}
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if (_selectionService != null)
			{
				// Selecting exactly one command, link or bar keeps open menus up; any other
				// selection closes every popped-down menu and re-enables the clipboard commands.
				if (_selectionService.SelectionCount == 1)
				{
					object obj = _selectionService.PrimarySelection;
					if (obj is CalviNix || obj is CalviNixLink || obj is IBarInternal)
						return;
				}

				BarAddIn.PopDownAll(false);
				DesignHelper.EnableClipboardCommands(GetService(typeof(IMenuCommandService)) as IMenuCommandService);
			}
		}
	}
	
	#region CalviNixHolderActionList
	/// <summary>
	/// Smart-tag list for the holder; its properties go through type descriptors, so edits behave
	/// like property-grid changes.
	/// </summary>
	internal class CalviNixHolderActionList : DesignerActionList
	{
		private CalviNixHolder _holder;
		private CalviNixHolderDesigner _designer;

		// constructor
		public CalviNixHolderActionList(CalviNixHolderDesigner designer)
			: base(designer.Component)
		{
			_holder = (CalviNixHolder)designer.Component;
			_designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem(
				"VisualStyle",
				DesignStrings.DsgnHolderVisualStyleName, "Appearance",
				DesignStrings.DsgnHolderVisualStyleDesc));
			items.Add(new DesignerActionPropertyItem(
				"ImageList",
				DesignStrings.DsgnHolderImageListName, "Appearance",
				DesignStrings.DsgnHolderImageListDesc));
			items.Add(new DesignerActionPropertyItem(
				"ImageTransparentColor",
				DesignStrings.DsgnHolderTransparentColorName, "Appearance",
				DesignStrings.DsgnHolderTransparentColorDesc));

			items.Add(new DesignerActionMethodItem(
				this,
				"EditCommands",
				DesignStrings.DsgnHolderEditCommandsDisp, "Verbs",
				DesignStrings.DsgnHolderEditCommandsDesc));

			return items;
		}

		// helpers : properties
		private object GetProperty(string propertyName)
		{
			// Returns null when the holder has no property with that name.
			PropertyDescriptor pd;
			pd = TypeDescriptor.GetProperties(_holder)[propertyName];
			return pd != null ? pd.GetValue(_holder) : null;
		}

		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_holder)[propertyName];
			if (pd != null)
			{
				pd.SetValue(_holder, value);
			}
		}

		public void EditCommands()
		{
			// Opens the value editor of the holder's Commands property.
			DesignHelper.EditPropertyValue(_designer, Component, "Commands");
		}

		public System.Windows.Forms.ImageList ImageList
		{
			get { return (System.Windows.Forms.ImageList)GetProperty("ImageList"); }
			// Each setter writes only when the value differs, so choosing the current value raises
			// no change.
			set { if (value != ImageList) SetProperty("ImageList", value); }
		}

		public VisualStyle VisualStyle
		{
			get { return (VisualStyle)GetProperty("VisualStyle"); }
			set { if (value != VisualStyle) SetProperty("VisualStyle", value); }
		}

		public Color ImageTransparentColor
		{
			get { return (Color)GetProperty("ImageTransparentColor"); }
			set { if (value != ImageTransparentColor) SetProperty("ImageTransparentColor", value); }
		}
	}
	#endregion
	#endregion
}
