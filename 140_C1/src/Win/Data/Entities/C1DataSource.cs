using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Reflection;

using C1.Data;
using C1.Data.Entities;
using C1.Data.DataSource;
using C1.Data.Util;

using C1.Util.Licensing;

namespace C1.Win.Data.Entities
{
	/// <summary>
	/// Represents an Entity Framework DbContext or ObjectContext.
	/// </summary>
	[ToolboxBitmap(typeof(C1DataSource), "C1DataSource.png")]
	[Designer("C1.Data.Design.C1WinDataSourceDesigner, C1.Win.Data.Entity.4.Design.4.0")]
	[LicenseProvider(typeof(LicenseProvider))]
	[ProvideProperty("ControlHandler", typeof(System.Windows.Forms.Control))]
	public class C1DataSource : Component, IC1DataSource, ISupportInitialize, IListSource, IExtenderProvider, INotifyPropertyChanged
	{
		/// <summary>
		/// Most members delegate to this scope, which holds the context, cache, init depth and
		/// refresh state.
		/// </summary>
		C1DataSourceScope _dsScope;

		/// <summary>
		/// Gets a collection of <see cref="C1.Data.Entities.EntityViewSource"/> objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EntityViewSourceCollection ViewSources { get; private set; }

		/// <summary>
		/// Gets a collection of view definitions based on queries.
		/// </summary>
		[Category("Common")]
		[Description("Gets a collection of view definitions based on queries.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableCollection<EntityViewSourceProperties> ViewSourceCollection { get; private set; }

		/// <summary>
		/// The empty delegate lets the event be raised without a null check.
		/// </summary>
		private event PropertyChangedEventHandler PropertyChanged = delegate { };
		readonly Dictionary<System.Windows.Forms.Control, ControlHandler> _controlHandlers = new Dictionary<System.Windows.Forms.Control, ControlHandler>();

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataSource"/> class.
		/// </summary>
		public C1DataSource()
		{
			// The license is validated before any state is set up.
			LicenseDisplay.Validate(typeof(C1DataSource), this);

			_dsScope = new C1EntityDataSourceScope(this);
			ViewSources = new EntityViewSourceCollection();
			ViewSourceCollection = new ObservableCollection<EntityViewSourceProperties>();
			ViewSources.CollectionChanged += ViewSources_CollectionChanged;
			ViewSourceCollection.CollectionChanged += ViewSourceCollection_CollectionChanged;
		}

		void ViewSources_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// Every item, not only the added ones, is pointed back to this data source on any
			// change.
			foreach (var EVS in ViewSources)
				EVS.DataSourceOwner = this;

			// A null property name tells binding listeners that all properties may have changed.
			PropertyChanged(this, new PropertyChangedEventArgs(null));
		}

		void ViewSourceCollection_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// Unlike changes to ViewSources, this raises no PropertyChanged.
			foreach (var EVSP in ViewSourceCollection)
				EVSP.DataSourceOwner = this;
		}

	    #region IDataSource Members

		C1DataSourceScope IC1DataSource.DataSourceScope
			{ get { return _dsScope; } }

		int IC1DataSource.BeginInitDepth
			{ get { return ((IC1DataSource)_dsScope).BeginInitDepth; } }

		IEnumerable IC1DataSource.ViewSources
			{ get { return ViewSources; } }

		IEnumerable IC1DataSource.ViewSourceCollection
			{ get { return ViewSourceCollection; } }

		Type IC1DataSource.ContextType
			{ get { return _dsScope.ObjectContextType; } }

		ClientScope IC1DataSource.ClientScope
			{ get { return _dsScope.ClientScope; } }

		void IC1DataSource.InitFromPropertyBag()
			{ InitFromPropertyBag(); }

		/// <summary>
		/// This data source always reports false here.
		/// </summary>
		bool IC1DataSource.SingleElementDesignData
			{ get { return false; } }

		#endregion

		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			// Handlers are told only when the scope's BeginInit returns true, not on every call.
			if (_dsScope.BeginInit())
				foreach (var controlHandler in _controlHandlers.Values)
					((ISupportInitialize)controlHandler).BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			// Handlers are told only when the scope's EndInit returns true. Handlers added or
			// removed in between are balanced in SetControlHandler.
			if (_dsScope.EndInit())
				foreach (var controlHandler in _controlHandlers.Values)
					((ISupportInitialize)controlHandler).EndInit();
		}

		private void InitFromPropertyBag()
		{
			// In design-time we should re-initialize ViewSources from ViewSourceCollection
			// because DataSource can read its own properties later (after ViewSources are
			// created without source ViewSourceCollection properties)
			if (ViewSources.Count() > 0 && !DesignTime.IsInDesignMode)
				return;

			// Any view sources built earlier are discarded, so rebuilding at design time does not
			// leave duplicates.
			ViewSources.Clear();
			foreach (var viewSourceProperties in ViewSourceCollection)
			{
				var viewSource = new EntityViewSource();
				// Each new view source gets BeginInit as many times as the scope is currently
				// nested, so it starts at the same initialization depth as the data source it
				// joins.
				for (int i = 0; i < _dsScope.BeginInitDepth; i++)
					((ISupportInitialize)viewSource).BeginInit();

				viewSourceProperties.InitProperties(viewSource);
				ViewSources.Add(viewSource);
				viewSource.DataSourceOwner = this;
			}
		}

		#endregion

		#region Indexers

		/// <summary>
		/// Retrieves the <see cref="C1.Data.DataSource.ClientCollectionView"/> object in the <see cref="C1DataSource.ViewSources"/> collection with the specified name.
		/// </summary>
		public ClientCollectionView this[string name]
		{
			get { return ViewSources[name].DataView; }
		}

		/// <summary>
		/// Retrieves the <see cref="C1.Data.DataSource.ClientCollectionView"/> object in the <see cref="C1DataSource.ViewSources"/> collection with the specified index.
		/// </summary>
		public ClientCollectionView this[int index]
		{
			get { return ViewSources[index].DataView; }
		}

		#endregion

		#region ClientCache and ObjectContext

		/// <summary>
		/// Gets the client scope used by the data source.
		/// </summary>
		[Browsable(false)]
		public EntityClientScope ClientScope
			{ get { return _dsScope.ClientScope as EntityClientScope; } }

		/// <summary>
		/// Gets or sets the override for C1DataSource automatically created default client cache based on the ContextType. Does not support design-time data.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EntityClientCache ClientCache
		{
			// The cast yields null when the scope's cache is not an EntityClientCache.
			get { return _dsScope.ClientCache as EntityClientCache; }
			set { _dsScope.ClientCache = value; }
		}

		/// <summary>
		/// Gets or sets the type of a context used to obtain the default client cache.
		/// </summary>
		[Category("Common")]
		[Description("Gets or sets the type of a context used to obtain the default client cache.")]
		[TypeConverter("C1.Data.Design.EntityContextTypeConverter, C1.Win.Data.Entity.4.Design.4.0")]
		[DefaultValue(null)]
		public Type ContextType
		{
			get { return _dsScope.ObjectContextType; }
			set { _dsScope.ObjectContextType = value; }
		}

		/// <summary>
		/// Gets the <see cref="System.Data.Entity.Core.Objects.ObjectContext"/> used in EntityClientCache and EntityClientScope.
		/// Returns null if EntityClientCache or EntityClientScope are not specified.
		/// You must configure your changes before calling SaveChanges
		/// because C1DataSource is not aware of changes made directly on the ObjectContext.
		/// </summary>
		[Browsable(false)]
		public System.Data.Entity.Core.Objects.ObjectContext ObjectContext
			{ get { return C1EntityDataSourceScope.GetObjectContext(_dsScope.ObjectContext); } }

		/// <summary>
		/// Gets the <see cref="System.Data.Entity.DbContext"/> used in EntityClientCache and EntityClientScope.
		/// Returns null if EntityClientCache or EntityClientScope are not specified or if ContextType specifies ObjectContext type.
		/// You must configure your changes before calling SaveChanges
		/// because C1DataSource is not aware of changes made directly on the DbContext.
		/// </summary>
		[Browsable(false)]
		public System.Data.Entity.DbContext DbContext
			{ get { return _dsScope.ObjectContext as System.Data.Entity.DbContext; } }

		#endregion

		#region Operations

		/// <summary>
		/// Saves all recorded changes in all the DataSource views to the data store.
		/// Unlike EDM operations, do not respond to exceptions returned by SaveChanges by repeated calls to SaveChanges.
		/// Instead, call <see cref="C1DataSource.RejectChanges"/> to cancel record changes, resolve the cause of the
		/// exception and repeat the changes which have been rejected or cancelled.
		/// </summary>
		public void SaveChanges()
			{ _dsScope.SaveChanges(); }

		/// <summary>
		/// Occurs before changes are saved in the underlying data-access layer.
		/// </summary>
		[Description("Occurs before changes are saved.")]
		public event EventHandler<System.ComponentModel.CancelEventArgs> SavingChanges
		{
			add { _dsScope.SavingChanges += value; }
			remove { _dsScope.SavingChanges -= value; }
		}

		/// <summary>
		/// Occurs after a save operation is completed.
		/// </summary>
		[Description("Occurs after a save operation is completed.")]
		public event EventHandler<SavedChangesEventArgs> SavedChanges
		{
			add { _dsScope.SavedChanges += value; }
			remove { _dsScope.SavedChanges -= value; }
		}

		/// <summary>
		/// Cancels all pending changes in the DataSource Views to their previously committed state.
		/// Use only changes that cannot be saved, because all pending changes are cancelled
		/// without the ability to recover repeated changes.
		/// </summary>
		/// <remarks>
		/// The pending changes are rejected in the C1DataSource back to the last "committed" state,
		/// which is equal to the current state of the database (if perform all the changes locally).
		/// All collection views are re-initialized. If there were no exceptions returned by SaveChanges,
		/// then this is just reverting of changes, otherwise this is an interface for correction
		/// of data as if there were no failed save attempts.
		/// </remarks>
		public void RejectChanges()
			{ _dsScope.RejectChanges(); }

		/// <summary>
		/// Enumerates all queries defined in the C1DataSource and executes them 
		/// in their deferred order.
		/// </summary>
		/// <remarks>Does not refresh the collection if termination is not defined</remarks>
		public void Load()
			{ _dsScope.Load(); }

		/// <summary>
		/// Causes queries to be re-executed. Does not refresh the collection if Termination is not defined.
		/// </summary>
		/// <remarks>
		/// It makes sense to set Termination for EntityViewSource.
		/// Does not refresh the collection if termination is not defined.
		/// </remarks>
		public void Refresh()
			{ _dsScope.Refresh(true); }

		/// <summary>
		/// Gets or sets the interval between automatic Refresh operations.
		/// </summary>
		[Category("Common")]
		[Description("Gets or sets the interval between automatic Refresh operations.")]
		[DefaultValue(typeof(TimeSpan), "00:00:00")]
		public TimeSpan RefreshInterval
		{
			get { return _dsScope.RefreshInterval; }
			set { _dsScope.RefreshInterval = value; }
		}

		#endregion

		#region Component/IListSource implementation

		/// <summary>
		/// Gets or sets site associated with the <see cref="C1DataSource"/> object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.ComponentModel.ISite Site
		{
			get { return base.Site; }
			set
			{
				base.Site = value;
				if (value != null)
				{
					// A null site leaves the design-mode flag as it was.
					DesignTime.IsInDesignMode = value.DesignMode;
				}
			}
		}

		/// <summary>
		/// True tells binding that the list holds named lists, the views, rather than rows.
		/// </summary>
		bool IListSource.ContainsListCollection
			{ get { return true; } }

		IList IListSource.GetList()
			{ return new DataSourceList(new DataSourceTypeDescriptor(this)); }

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { this.PropertyChanged += value; }
			remove { this.PropertyChanged -= value; }
		}

		bool IExtenderProvider.CanExtend(object extendee)
		{
			if (!(extendee is System.Windows.Forms.Control))
				return false;

			// The walk goes from the control's own type up through its base types. A
			// NotC1DataSourceAttribute met before a grid type ends the walk and the control is not
			// extended.
			for (Type extendeeType = extendee.GetType(); extendeeType != null; extendeeType = extendeeType.BaseType)
			{
				if (extendeeType.GetCustomAttributes().FirstOrDefault(p => p.GetType().Name == "NotC1DataSourceAttribute") != null)
					break;
 
				// Types are compared by full name, so the grid assemblies need not be referenced.
				if (extendeeType.FullName.StartsWith("C1.Win.BrateTra.BrateTra") || extendeeType.FullName.StartsWith(DataGridViewLookupHandler.DataGridViewTypeName))
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// Together with GetControlHandler, this is the "ControlHandler" extender property named in
		/// ProvideProperty. Passing null removes and detaches the current handler without adding
		/// one.
		/// </summary>
		public void SetControlHandler(System.Windows.Forms.Control control, ControlHandler controlHandler)
		{
			Argument.NotNull(control, "control");

			ControlHandler controlHandler1;

			// remove old control handler if any
			if (_controlHandlers.TryGetValue(control, out controlHandler1))
			{
				// The old handler is detached from both its control and its source before it is
				// dropped from the map.
				controlHandler1.Control = null;
				controlHandler1.TakeSourceFrom(null);
				_controlHandlers.Remove(control);
				// The handler is being removed during initialization. It got a BeginInit when it
				// was added or when BeginInit was passed on, and it will no longer get the
				// matching EndInit from this component, so it is closed here.
				if (_dsScope.BeginInitDepth > 0)
					((ISupportInitialize)controlHandler1).EndInit();
			}

			if (controlHandler != null)
			{
				// A handler added during initialization is opened here so that the later EndInit
				// passed on to all handlers stays balanced for it.
				if (_dsScope.BeginInitDepth > 0)
					((ISupportInitialize)controlHandler).BeginInit();

				_controlHandlers.Add(control, controlHandler);
				controlHandler.AssignedSourceComponent = this;
				controlHandler.Control = control;
			}
		}

		public ControlHandler GetControlHandler(System.Windows.Forms.Control control)
		{
			Argument.NotNull(control, "control");

			ControlHandler result;
			if (!_controlHandlers.TryGetValue(control, out result))
				_controlHandlers[control] = result = new ControlHandler();
			return result;
		}

		#endregion
	}
}
