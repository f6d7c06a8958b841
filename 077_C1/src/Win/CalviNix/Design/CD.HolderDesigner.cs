/*
 * Designs the holder component, of which only one may exist per container. Initialize installs the
 * designer as the type descriptor filter service, keeping the previous filter to delegate to and
 * restoring it in Dispose. It also ensures a KeyboardService exists and activates
 * CommandMessageFilter. A binding edit is tracked across two events: OnComponentChanging remembers
 * the settings object, and the following OnComponentChanged reads its bindings to update
 * LayoutKeyName. Selection changes close open command bars unless a command, link or bar is
 * selected.
 */
namespace C1.Win.CalviNix.Design {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Collections;
	using System.Reflection;
	using C1.Win.CalviNix;

	internal class CalviNixHolderDesigner : ComponentDesigner, ITypeDescriptorFilterService {

		private DesignerActionListCollection _actionLists = null; // this is for the Smart tag UI
		private IDesignerHost _designerHost = null;
		private IComponentChangeService _componentChangeService = null;
        private ISelectionService _selectionService = null;
		/// <summary>
		/// Object whose Bindings collection is read after a binding edit. It comes from a
		/// ComponentSettings property, or else from the changing component.
		/// </summary>
		private object _compSettings = null;
		/// <summary>
		/// Set when a binding-related change starts and cleared once OnComponentChanged has read
		/// the bindings.
		/// </summary>
		private bool _bindingChanged = false; 
		/// <summary>
		/// Filter service that was registered before this designer replaced it; every filter call
		/// delegates to it.
		/// </summary>
		private ITypeDescriptorFilterService _oldFilter = null;



		#region Overrides

        /// <summary>
        /// Keeps the Commands descriptor as it was before base filtering: if the base call replaced
        /// the entry, the saved one is put back.
        /// </summary>
        protected override void PostFilterProperties(IDictionary properties)
        {
            object o = properties["Commands"];
            base.PostFilterProperties(properties);
            if (properties["Commands"] != o)
            {
                properties["Commands"] = o;
            }
        }

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		public override void Initialize (IComponent component)
		{
			// Only one holder may live in a container, so any other holder found makes Initialize
			// throw before the base designer is initialized. The component must already be sited.
			IContainer container = component.Site.Container;
			if (container!=null) foreach (Object obj in container.Components)
				if (obj!=component && obj is CalviNixHolder) 
					throw new CalviNixException(CommandStrings.Strings.OnlyOneHolderOnForm);

			base.Initialize (component);

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = GetService(typeof(ISelectionService)) as ISelectionService;

			if( _componentChangeService != null )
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

			// get old filter and replace our filter
			_oldFilter = GetService(typeof(ITypeDescriptorFilterService)) as ITypeDescriptorFilterService;
			// The swap happens only when both a host and a previous filter exist, which keeps
			// _oldFilter non-null for the delegating methods below.
			if (_designerHost != null && _oldFilter != null) 
			{
				_designerHost.RemoveService(typeof(ITypeDescriptorFilterService));
				_designerHost.AddService(typeof(ITypeDescriptorFilterService), this);
			}
			// A KeyboardService is created only if none is registered yet.
			if (GetService(typeof(KeyboardService)) == null) 
			{
				new KeyboardService(Component.Site);
			}
			CommandMessageFilter.SetActive(true);
		}


		/// <summary>
		/// Rolls back the initialization of the designer.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{
			// Teardown runs only for explicit disposal. The previous filter is put back first,
			// then every hooked event is detached.
			if (disposing) {
				if (_oldFilter != null) {
					_designerHost.RemoveService(typeof(ITypeDescriptorFilterService));
					_designerHost.AddService(typeof(ITypeDescriptorFilterService), _oldFilter);
					_oldFilter = null;
				}
				if( _designerHost!=null ) {
					_designerHost.LoadComplete -= new EventHandler(OnDesignerHostLoadComplete);
					_designerHost = null;
				}
				if (_selectionService != null)
				{
					_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
					_selectionService = null;
				}
                
				if( _componentChangeService != null ) {
					_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
					_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
					_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
					_componentChangeService = null;
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region ITypeDescriptorFilterService
		// Replacing the default filtering mechanism to make some properties readonly/hide related with wrapper popup layouts
		bool ITypeDescriptorFilterService.FilterProperties(System.ComponentModel.IComponent component, System.Collections.IDictionary properties) {
			// The previous filter runs first, then links get their own property filtering.
			// Returning false tells TypeDescriptor not to cache the result, so link properties are
			// filtered afresh on every query.
			bool b = _oldFilter.FilterProperties(component, properties);
			CalviNixLink cl = component as CalviNixLink;
			if (cl != null) 
			{
				CalviNixLinkDesigner.FilterProperties(cl, properties);
				return false;
			}
			return b;
		}
		bool ITypeDescriptorFilterService.FilterAttributes(System.ComponentModel.IComponent component, System.Collections.IDictionary attributes) {
			return _oldFilter.FilterAttributes(component, attributes);
		}
		bool ITypeDescriptorFilterService.FilterEvents(System.ComponentModel.IComponent component, System.Collections.IDictionary events) {
			return _oldFilter.FilterEvents(component, events);
		}
		#endregion
		#region Designer Control Actions

		/// <summary>
		/// Build the smart tag UI
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if(_actionLists == null)
				{
					// Built once, with the holder's own list followed by the shared command list.
					_actionLists = new DesignerActionListCollection();

					_actionLists.Add(new CalviNixHolderActionList(this));
					_actionLists.Add(new CommandDesignerActionList(this.Component, true));
				}
				return _actionLists;
			}
		}
    
		public override ICollection AssociatedComponents
		{
			get
			{
				return BarDesignHelper.GetAssociatedComponents(Component);
			}
		}
		#endregion

		/// <summary>
		/// Updates the component being designed when the designer is initialized.
		/// </summary>
		public override void InitializeNewComponent (IDictionary defaultValues) {
			// Only new holders get an Owner here; loaded ones get it in
			// OnDesignerHostLoadComplete.
			base.InitializeNewComponent (defaultValues);
			SetOwner(Component as CalviNixHolder);
		}

		/// <summary>
		/// Runs on each LoadComplete of the host, since the handler stays attached until Dispose.
		/// Owner is filled in only when still empty. Then commands are registered, commands are
		/// instantiated and links are registered, in that order.
		/// </summary>
		private void OnDesignerHostLoadComplete(object sender, EventArgs e) 
		{
			if (((CalviNixHolder)Component).Owner == null) 
			{
				SetOwner(Component as CalviNixHolder);
			}
			((CalviNixHolder)Component).RegisterCommands();
			((CalviNixHolder)Component).InstantiateCommands();
			((CalviNixHolder)Component).RegisterLinks();
		}

		// Utility function to set the Owner property of the CommandHolder.
		internal static void SetOwner(CalviNixHolder ch) 
		{
			// Does nothing for a null, unsited or container-less holder. Owner is set through its
			// descriptor, so the change goes through the designer like a grid edit.
			if (ch == null || ch.Site == null)
				return;
			IContainer c = ch.Site.Container;
			if (c == null)
				return;
			foreach (Object obj in c.Components) 
			{
				if (obj is Form) 
				{
					// A Form ends the search at once, even if other controls were assigned before
					// it.
					TypeDescriptor.GetProperties(ch)["Owner"].SetValue(ch, obj);
					return;
				}
				if (obj is Control) 
				{
					// A control replaces the current owner only if none is set or the control
					// contains it. With a panel P holding a button B, meeting B then P ends at P,
					// and meeting P then B keeps P.
					if (ch.Owner == null || ((Control) obj).Contains(ch.Owner))
						TypeDescriptor.GetProperties(ch)["Owner"].SetValue(ch, obj);
				}
			}
		}
        
		#region Event Handler

		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if(e.Component == Component) 
			{
				BarDesignHelper.SuppressImage(_designerHost, Component);
			}
		}

		/// <summary>
		/// Descriptor kinds are recognised by a substring of their type's full name. A descriptor
		/// whose type name contains AdvancedPropertyDescriptor supplies its ComponentSettings
		/// object. One containing BindingPropertyDescriptor falls back to the changing component
		/// when nothing is stored yet.
		/// </summary>
		private void OnComponentChanging(object sender, ComponentChangingEventArgs e) {
			if (e.Member != null) {
				Type t = e.Member.GetType();
				if (t.FullName.IndexOf("AdvancedPropertyDescriptor") > 0) 
				{
					PropertyInfo pi = t.GetProperty("ComponentSettings");
					if (pi != null)	
					{
						_compSettings = pi.GetValue(e.Member, null);  
						_bindingChanged = true;
					}
				}

				if (t.FullName.IndexOf("BindingPropertyDescriptor") > 0) 
				{
					if (_compSettings == null) 
					{
						_compSettings = e.Component;
					}
                    _bindingChanged = true;
				}
			}
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e) {
			if (e.Component == Component) {
				// A null Member closes a binding edit. Each binding entry is read by reflection
				// for Key, Bound and Property. An entry for the Layout property sets LayoutKeyName
				// to its key when bound, or to an empty string when not.
				if (e.Member == null) {
					if (_compSettings != null && _bindingChanged)
					{
						PropertyInfo property = _compSettings.GetType().GetProperty("Bindings");
						if (property != null) 
						{
							object o = property.GetValue(_compSettings, null);  
							// Slightly hackish to get the Bindings with Keys.
							// There might be a better way to get these.                        
							IEnumerator enm = o.GetType().GetMethod("GetEnumerator", new Type[0]).Invoke(o, null) as IEnumerator;
							while(enm.MoveNext()) 
							{
								object ev = enm.Current;
								string key = ev.GetType().GetProperty("Key").GetValue(ev, null) as string;
								object bound = ev.GetType().GetProperty("Bound").GetValue(ev, null);
								PropertyDescriptor pd = ev.GetType().GetProperty("Property").GetValue(ev, null) as PropertyDescriptor;
								if (pd.Name == "Layout") // LayoutKeyName changed
								{
									if ((bool)bound)
										((CalviNixHolder)Component).LayoutKeyName = key;
									else
										((CalviNixHolder)Component).LayoutKeyName = String.Empty;
								}
							}
						}
						// Clearing the flag keeps later unrelated changes from reading the
						// bindings again.
						_bindingChanged = false;
						return;
					}
				} else if (e.Member.Name == "VisualStyle" && ((VisualStyle)Enum.Parse(typeof(VisualStyle), e.NewValue.ToString())) == VisualStyle.WindowsXP) 
				{
					// NewValue is parsed from its string form, so it must name a VisualStyle
					// member. Choosing WindowsXP shows this warning unless ShowAgain declines.
					using (ReadOnlyDialog dlg = new ReadOnlyDialog())
					{
						dlg.SetKey("Software\\VelteNor\\CalviNix\\WinXPLookAlert");
						dlg.SetMessage(CommandStrings.Strings.DsgnWinXpLookWarning);
						if (dlg.ShowAgain())		
							dlg.ShowDialog();
					}
				}
			}
		}
		/// <summary>
		/// Open command bars stay open only while exactly one command, link or bar host is
		/// selected. Any other selection, including none or several items, closes them all and lets
		/// BarDesignHelper adjust the menu commands.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (_selectionService != null)
            {
                if (_selectionService.SelectionCount == 1)
                {
                    object o = _selectionService.PrimarySelection;
                    if (o is CalviNix || o is CalviNixLink || o is ICommandBarHost)
                    {
                        return;
                    }
                }
                CommandBarBase.CloseAll(false);
				BarDesignHelper.HandleMenuCommands(GetService(typeof(IMenuCommandService)) as IMenuCommandService);
            }
        }
        #endregion
    }
}
