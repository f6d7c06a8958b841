namespace C1.C1DataExtender.Design {
	using System;
	using System.Collections;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlClient;
	using System.Drawing.Drawing2D;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

    
	using C1.C1DataExtender;


	/// <summary>
	/// Base designer for the C1DataViewSet component.  
	/// </summary>
	public class C1ViewSetDesignerBase : ComponentDesigner {
		#region Constructor
		public C1ViewSetDesignerBase() {
		}
		#endregion

		#region Method
		/// <summary>
		/// Registers itself on the view set so other code can reach it through Designer. The nested
		/// container holds private child components. LoadComplete is hooked for derived designers.
		/// </summary>
		public override void Initialize(IComponent component) {
			base.Initialize (component);
			C1DataViewSet viewSet = component as C1DataViewSet;
			if (viewSet != null)
			{
				viewSet.Designer = this;
			}
			DesignSurface designSurface = DesignSurface;
			if (designSurface != null) {
				this.nestedContainer = designSurface.CreateNestedContainer(component);
			}
			if (Host != null) {
				Host.LoadComplete += new EventHandler(this.HostLoadCompleteEH);
			}
		}

		
		/// <summary>
		/// The disposed flag makes repeated calls unhook only once, and the finally always runs
		/// base.Dispose.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			try {
				if( !this.disposed ) {
					this.disposed = true;

					if( disposing ) {
						UnhookComponentMethods();
						if (Host != null) {
							Host.LoadComplete -= new EventHandler(this.HostLoadCompleteEH);
						}
					}
				}
			} finally {
				base.Dispose(disposing);
			}
		}
		
		
		#region Event Handling
		/// <summary>
		/// Shows the view set editor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void EditVerb(object sender, EventArgs e) {
			ShowViewSetEditor();
		}

		/// <summary>
		/// Empty hook that derived designers override to act once the host finishes loading.
		/// </summary>
		protected virtual void HostLoadCompleteEH(object sender, EventArgs e) {
		}

		///<summary>
		/// Hooks the component's property and events.
		///</summary>
		private void HookComponentMethods() {
			if (this.ViewSet == null)
				return;

			this.ViewSet.Views.CollectionChanged += new CollectionChangeEventHandler(this.CompositeComponents_CollectionChanged);
		}

		///<summary>
		/// Unhooks the component's property and events.
		///</summary>
		private void UnhookComponentMethods() {
			if (this.ViewSet == null)
				return;

			this.ViewSet.Views.CollectionChanged -= new CollectionChangeEventHandler(this.CompositeComponents_CollectionChanged);
		}

		///<summary>
		/// Handles the CollectionChanged event of the CompositeComponents property.
		///</summary>
		private void CompositeComponents_CollectionChanged(ICollection c,
			Type itemType,
			CollectionChangeEventArgs e) {
		}

		///<summary>
		/// Handles the C1DataView's CollectionChanged event.
		///</summary>
		private void CompositeComponents_CollectionChanged(object sender,
			CollectionChangeEventArgs e) {
			this.CompositeComponents_CollectionChanged((ICollection)this.ViewSet.Views, typeof(C1DataView), e);
		}

		/// <summary>
		/// Shows the about information of the component.
		/// </summary>
		private void AboutVerb(object sender, EventArgs e) {
			LicenseCheckProvider.ShowAboutForObject(Component);
		}
		#endregion

		#region Designer Serialization

		/// <summary>
		/// Begin and End nest through a counter. A flush requested while suppressed is deferred and
		/// performed once, when the outermost End runs. For example: Begin, Begin, RequestFlush,
		/// End (count 1, no flush), End (count 0, one PerformFlush).
		/// </summary>
		internal void BeginSuppressFlush() {
			this.suppressFlushSerialization++;
		}

		internal void EndSuppressFlush() {
			// An unmatched End at zero is ignored, so the counter never goes negative.
			if (this.suppressFlushSerialization > 0) {
				this.suppressFlushSerialization--;
				if (this.suppressFlushSerialization == 0 && this.flushSerialization == true) {
					this.flushSerialization = false;
					this.PerformFlush();
				}
			}		
		}
		internal bool InSuppressFlush {
			get {
				return this.suppressFlushSerialization > 0;
			}
		}
		internal void RequestFlush() {
			if (InSuppressFlush) {
				// Repeated requests while suppressed collapse into this single flag.
				flushSerialization = true;
				return;
			}
			PerformFlush();
		}
	
		/// <summary>
		/// Empty here; derived designers supply the actual flush.
		/// </summary>
		protected virtual void PerformFlush() {
		}
		#endregion
		#endregion

		#region Property
		internal bool IsRootDesign
		{
			get
			{
				// True only when the concrete derived designer implements IRootDesigner.
				return this is IRootDesigner;
			}
		}
        internal bool IsTyped
        {
            get
            {
                // C1TypedDataViewSet stays out of the build (its code DOM designer and serializer stand in
                // no part), so a typed view set is known by its type's name.
                for (Type t = this.Component == null ? null : this.Component.GetType(); t != null; t = t.BaseType)
                    if (t.FullName == "C1.C1DataExtender.C1TypedDataViewSet")
                        return true;
                return false;
            }
        }
		/// <summary>
		/// Gets the IDesignerHost.
		/// </summary>
		internal IDesignerHost Host {
			// This and the other service properties return null when the service is unavailable,
			// so callers must check.
			get {
				return (IDesignerHost)GetService(typeof(IDesignerHost));
			}
		}

		/// <summary>
		/// Gets the DesignSurface.
		/// </summary>
		internal DesignSurface DesignSurface {
			get {
				return (DesignSurface)GetService(typeof(DesignSurface));
			}
		}
		/// <summary>
		/// Gets the IComponentChangeService.
		/// </summary>
		internal IComponentChangeService ComponentChangeService {
			get {
				return (IComponentChangeService)GetService(typeof(IComponentChangeService));
			}
		}

		/// <summary>
		/// Gets the IDesignerLoaderService.
		/// </summary>
		private  IDesignerLoaderService DesignerLoaderService {
			get {
				return (IDesignerLoaderService)GetService( typeof( IDesignerLoaderService ) );
			}
		}

		/// <summary>
		/// Gets the ISelectionService.
		/// </summary>
		internal ISelectionService SelectionService {
			get {
				return (ISelectionService)GetService(typeof(ISelectionService));
			}
		}

		/// <summary>
		/// Gets the private composite components (i.e., data column and data table components).
		/// </summary>
		internal INestedContainer ItemsContainer {
			get {
				return nestedContainer;
			}
		}

		/// <summary>
		/// Gets the ITypeResolution service.
		/// </summary>
		protected ITypeResolutionService TypeResolutionService {
			get {
				return (ITypeResolutionService)GetService(typeof(ITypeResolutionService));
			}
		}

		/// <summary>
		/// Gets the IDictionaryService.
		/// </summary>
		internal IDictionaryService DictionaryService {
			get {
				return (IDictionaryService)GetService(typeof(IDictionaryService)); 
			}
		}

		/// <summary>
		/// Gets the IServiceContainer.
		/// </summary>
		internal IServiceContainer ServiceContainer {
			get {
				return (IServiceContainer)GetService(typeof(IServiceContainer)); 
			}
		}
		/// <summary>
		/// Gets the IDesignerEventService.
		/// </summary>
		internal IDesignerEventService DesignerEventService {
			get {
				return (IDesignerEventService)GetService(typeof(IDesignerEventService)); 
			}
		}

		
        /// <summary>
		/// Gets the associated C1DataViewSet component.
		/// </summary>
		protected C1DataViewSet ViewSet {
			get {
				return this.Component as C1DataViewSet;
			}
		}
		#endregion
		
		#region Assistant
		/// <summary>
		/// Returns the types from the ITypeDiscoveryService.
		/// </summary>
		/// <param name="baseType">The base type to find subclasses of.</param>
		/// <returns>An ICollection of subclass types, if the ITypeDiscoveryService is available;
		/// otherwise, null.</returns>
		internal ICollection GetTypes(Type baseType) {
			ITypeDiscoveryService discSvc =
				(ITypeDiscoveryService)GetService(typeof(ITypeDiscoveryService));
			ICollection instances = null;
			if (discSvc != null) {
				// Passing true excludes types from the global assembly cache.
				instances = discSvc.GetTypes(baseType, true);
			}
			return instances;
		}

        
		/// <summary>
		/// Gets if the specified type name is valid and exists.
		/// This method checks if the type exists in available assemblies the project
		/// is referencing.
		/// </summary>
		/// <param name="typeName">the type name to check; a name containing a dot is compared with the full type name</param>
		/// <param name="ignoreCase">if true the type name is compared case-insensitively</param>
		/// <param name="baseType">the baseType the searched type must be derived from</param>
		internal Type FindType(string typeName, bool ignoreCase, Type baseType) {
			ICollection types = this.GetTypes(baseType);
			if (types == null) {
				return null;
			}
			// typeName must not be null. A name containing a dot is compared with FullName, for
			// example "Ns.OrdersView"; otherwise it is compared with Name, for example
			// "OrdersView". baseType itself never matches, because IsSubclassOf requires a strict
			// subclass.
			typeName = typeName.Trim();
			bool fullNameSearch = typeName.Contains(".");
			foreach(Type t in types) {		
				string currentTypeName = fullNameSearch? t.FullName: t.Name;
				if (string.Compare(currentTypeName, typeName, ignoreCase, CultureInfo.InvariantCulture) == 0
				    && t.IsSubclassOf(baseType)) {
					return t;
				}				
			}
			return null;
		}

		
		/// <summary>
		/// Displays the C1DataViewSet designer form.
		/// </summary>
		internal void ShowViewSetEditor() {
			IUIService service = (IUIService) GetService(typeof(IUIService));
			if (service != null) {
				C1ViewSetDesignerForm form = new C1ViewSetDesignerForm();
				IDesignerHost host = Host;
				form.Designer = this;
				form.ViewSet = (C1DataViewSet) Component;
				// Preset to Cancel so closing the dialog without setting a result counts as
				// cancel.
				form.DialogResult = DialogResult.Cancel;
				try {
					service.ShowDialog(form);
				} finally {
					// After the dialog closes, even by exception, the data set is cleared. The
					// nested finally still raises the change notification if Clear throws, so the
					// host records the component as changed.
					try {
						if (this.ViewSet != null && this.ViewSet.DataSet != null) {
							this.ViewSet.DataSet.Clear();
						}
					} finally {
						IComponentChangeService changeSvc = ComponentChangeService;
						if (changeSvc != null) {
							changeSvc.OnComponentChanging(Component, null);
							changeSvc.OnComponentChanged(Component, null, null, null);
						}
					}
				}
			}
		}
		#endregion

		#region Field
		private INestedContainer nestedContainer;
		private bool disposed;
		private DesignerVerb verb;
		private int suppressFlushSerialization;
		private bool flushSerialization;
		#endregion

        #region IDesigner
		
        public override DesignerVerbCollection Verbs {
			get {
				DesignerVerbCollection col = base.Verbs;
				// The verb is created and inserted once, at index 0 so it heads the list. The
				// field check prevents inserting it again on later reads.
				if (this.verb == null) {
					this.verb = new DesignerVerb("About VelteNor DataExtender...", new EventHandler(this.AboutVerb));
					col.Insert(0, this.verb);
				}
				return col;
			}
		}
		#endregion


	}

	
}
