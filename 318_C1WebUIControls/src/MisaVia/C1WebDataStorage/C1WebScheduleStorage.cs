/*
 * Groups six per-kind schedule storages (appointments, categories, contacts, labels, resources and
 * statuses) behind one object that the owning schedule control exposes as DataStorage. The owner
 * saves and restores this object's view state through IStateManager. Each storage is created
 * lazily by its property getter and receives the owner that is current at that moment. If this
 * object is already tracking view state, a new storage starts tracking at once. SaveViewState,
 * TrackViewState, SaveLocalDataIfNeed and IsNeedSaveDataToFile work only on storages that already
 * exist, while LoadViewState and Clear go through the getters and so create any storage they
 * reach.
 */
using System;
using System.ComponentModel;
using C1.Util.Data;
using System.Web.UI;
using C1.MisaVia;
using System.Security.Permissions;
using C1.Web.UI.Controls.MisaVia.Common.Internal;
using C1.Web.UI.Controls.C1TreeView;
using C1.Util.Licensing;

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
	#region C1WebScheduleStorage

	/// <summary>
	/// The C1WebScheduleStorage class is the collections of several storages
	/// such as appointment, contact, category, resource, label and status storage.
	/// </summary>
	[
	Description("The C1WebScheduleStorage class is the collections of several storages such as appointment, contact, category, resource, label and status storage."),
	RefreshProperties(RefreshProperties.All),
	ToolboxItem(false),
	LicenseProvider()
	]
	[C1.Util.Licensing.EulaRegisteredAttribute(
		"MisaVia"
		)]
	public class C1WebScheduleStorage : IStateManager
	{
		#region fields

		/// <summary>
		/// Backing fields for the six storages. Each stays null until its property getter first
		/// runs, and the state and file methods below treat null as nothing to save, track or
		/// write.
		/// </summary>
		private C1WebAppointmentStorage _C1WebAppointmentStorage = null;
		private C1WebContactStorage _C1WebContactStorage = null;
		private C1WebCategoryStorage _C1WebCategoryStorage = null;
		private C1WebLabelStorage _C1WebLabelStorage = null;
		private C1WebResourceStorage _C1WebResourceStorage = null;
		private C1WebStatusStorage _C1WebStatusStorage = null;
		/// <summary>
		/// Set by TrackViewState and read through IsTrackingViewState by the lazy getters, so
		/// storages created after tracking began start tracking too.
		/// </summary>
		bool _isTrackingViewState = false;
		
		#endregion fields

		#region .ctor

		/// <summary>
		/// Constructor. Initialize an instance of C1WebScheduleStorage object.
		/// </summary>
		public C1WebScheduleStorage()
		{
		}

		/// <summary>
		/// Constructor. Initialize an instance of C1WebScheduleStorage object by specified C1WebSchedule object.
		/// </summary>
		public C1WebScheduleStorage(C1WebSchedule owner)
		{
			// Storing the owner here lets storages created later by the getters receive it. The
			// parameterless constructor leaves it null until SetOwner is called.
			this._owner = owner;
		}

		#endregion .ctor

		/// <summary>
		/// The Owner of the C1WebScheduleStorage object.
		/// </summary>
		[
		Browsable(false)
		]
		public C1WebSchedule Owner
		{
			get
			{
				return this._owner;
			}
		}

		#region IStateManager interface

		/// <summary>
		/// Saves the changes.
		/// </summary>
		/// <returns>System.Object.</returns>
		public virtual object SaveViewState()
		{
			// Returns null when no storage was ever created, so an untouched storage adds nothing
			// to view state. The owner's LoadViewState then skips its slot because it is null.
			if (_C1WebAppointmentStorage == null &&
				_C1WebCategoryStorage == null &&
				_C1WebContactStorage == null &&
				_C1WebLabelStorage == null &&
				_C1WebResourceStorage == null &&
				_C1WebStatusStorage == null)
				return null;

			// Slot layout shared with LoadViewState: 0 is left null, 1 appointment, 2 category, 3
			// contact, 4 label, 5 resource, 6 status. Changing the order on one side only would
			// load state into the wrong storage.
			object[] state = new object[7];
			state[0] = null;
			if (_C1WebAppointmentStorage != null)
				state[1] = ((IStateManager)_C1WebAppointmentStorage).SaveViewState();
			if (_C1WebCategoryStorage != null)
				state[2] = ((IStateManager)_C1WebCategoryStorage).SaveViewState();
			if (_C1WebContactStorage != null)
				state[3] = ((IStateManager)_C1WebContactStorage).SaveViewState();
			if (_C1WebLabelStorage != null)
				state[4] = ((IStateManager)_C1WebLabelStorage).SaveViewState();
			if (_C1WebResourceStorage != null)
				state[5] = ((IStateManager)_C1WebResourceStorage).SaveViewState();
			if (_C1WebStatusStorage != null)
				state[6] = ((IStateManager)_C1WebStatusStorage).SaveViewState();
			return state;
		}

		/// <summary>
		/// Initiates tracking of view state changes.
		/// </summary>
		public virtual void TrackViewState()
		{
			// Only existing storages are told to track here. Ones created later pick up tracking
			// inside their getter because the flag below is set.
			if (_C1WebAppointmentStorage != null)
				((IStateManager)_C1WebAppointmentStorage).TrackViewState();
			if (_C1WebCategoryStorage != null)
				((IStateManager)_C1WebCategoryStorage).TrackViewState();
			if (_C1WebContactStorage != null)
				((IStateManager)_C1WebContactStorage).TrackViewState();
			if (_C1WebLabelStorage != null)
				((IStateManager)_C1WebLabelStorage).TrackViewState();
			if (_C1WebResourceStorage != null)
				((IStateManager)_C1WebResourceStorage).TrackViewState();
			if (_C1WebStatusStorage != null)
			   ((IStateManager)_C1WebStatusStorage).TrackViewState();
			_isTrackingViewState = true;
		}

		/// <summary>
		/// Loads the previously saved view state.
		/// </summary>
		/// <param name="savedState">The saved state.</param>
		public virtual void LoadViewState(object savedState)
		{
			// Null input, or input that is not an object array, is ignored without error.
			if (savedState == null)
				return;
			object[] state = savedState as object[];
			// Each slot is checked against the array length, so a shorter saved array still
			// restores what it holds; for example, length 3 restores only the appointment and
			// category storages. Reading through the properties creates a storage that does not
			// exist yet, so its saved state has somewhere to go.
			if (state != null && state.Length > 0)
			{
				if (state.Length > 1 && state[1] != null)
					((IStateManager)AppointmentStorage).LoadViewState(state[1]);
				if (state.Length > 2 && state[2] != null)
					((IStateManager)CategoryStorage).LoadViewState(state[2]);
				if (state.Length > 3 && state[3] != null)
					((IStateManager)ContactStorage).LoadViewState(state[3]);
				if (state.Length > 4 && state[4] != null)
					((IStateManager)LabelStorage).LoadViewState(state[4]);
				if (state.Length > 5 && state[5] != null)
					((IStateManager)ResourceStorage).LoadViewState(state[5]);
				if (state.Length > 6 && state[6] != null)
				((IStateManager)StatusStorage).LoadViewState(state[6]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether a server control is tracking its view state changes.
		/// </summary>
		/// <value></value>
		/// <returns>true if a server control is tracking its view state; otherwise, false.</returns>
		[Browsable(false)]
		public bool IsTrackingViewState 
		{  
			get 
			{
				return _isTrackingViewState;
			}
		}
		#endregion IStateManager interface

		#region IComponent interface

		/// <summary>
		/// Event handler for the DataSourceChanged event.
		/// </summary>
		[
		Description("Listeners who wants to receive notification notification when data source is changed should add their methods to this event."),
		Category("Data")
		]
		public virtual event EventHandler DataStorageChanged
		{
			add
			{
				_dataStorageChangedEventHandler += value;
			}
			remove
			{
				_dataStorageChangedEventHandler -= value;
			}
		}

		/// <summary>
		/// Fires the <see cref="DataStorageChanged"/> event.
		/// </summary>
		protected virtual void OnDataStorageChanged(object sender, EventArgs e)
		{
			// The page is rebound only when at least one listener is attached; with no subscribers
			// nothing happens, not even DataBind. _owner and its Page are dereferenced without
			// checks here.
			if (_dataStorageChangedEventHandler != null)
			{
				_dataStorageChangedEventHandler(sender, e);
				_owner.Page.DataBind();
			}
		}

		#endregion IComponent interface

		#region public methods

		/// <summary>
		/// Clears all storages.
		/// </summary>
		public void Clear()
		{
            // Goes through the properties, so storages never created are created empty and then
            // cleared. After this call all six storages exist.
            this.AppointmentStorage.Clear();
            this.CategoryStorage.Clear();
            this.ContactStorage.Clear();
            this.LabelStorage.Clear();
            this.ResourceStorage.Clear();
            this.StatusStorage.Clear();
		}

		#endregion ublic methods

		#region implementation

		/// <summary>
		/// Event handler for the DataSourceChanged event.
		/// </summary>
		private event EventHandler _dataStorageChangedEventHandler;

		// set owner control
		internal void SetOwner(C1WebSchedule owner)
		{
			// Attaches the owner after construction. Storages created before this call keep
			// whatever owner was passed to their constructor then, because the getters read Owner
			// only at creation time.
			_owner = owner;
		}

		/// <summary>
		/// The Owner of the C1WebScheduleStorage object.
		/// </summary>
		private C1WebSchedule _owner = null;

		// save all data to local xml file if needed
		internal void SaveLocalDataIfNeed()
		{
			// Asks each existing storage to write its data when it needs to; storages that were
			// never created are skipped.
			if (_C1WebAppointmentStorage != null)
				_C1WebAppointmentStorage.SaveLocalDataIfNeed();
			if (_C1WebCategoryStorage != null)
				_C1WebCategoryStorage.SaveLocalDataIfNeed();
			if (_C1WebContactStorage != null)
				_C1WebContactStorage.SaveLocalDataIfNeed();
			if (_C1WebLabelStorage != null)
				_C1WebLabelStorage.SaveLocalDataIfNeed();
			if (_C1WebResourceStorage != null)
				_C1WebResourceStorage.SaveLocalDataIfNeed();
			if (_C1WebStatusStorage != null)
				this._C1WebStatusStorage.SaveLocalDataIfNeed();
		}

		// Returns true if any single storage need save data to xml file
		internal bool IsNeedSaveDataToFile()
		{
			// Checks in the order appointment, category, contact, label, resource, status and
			// stops at the first storage reporting true. The result is false when no existing
			// storage needs saving, including when none exists. The owner's Render uses this
			// result to choose between saving the file and loading it.
			if(_C1WebAppointmentStorage != null)
				if (_C1WebAppointmentStorage.IsNeedSaveDataToFile()) {return true;}
			if (_C1WebCategoryStorage != null)
				if (_C1WebCategoryStorage.IsNeedSaveDataToFile()) {return true;}
			if (_C1WebContactStorage != null)
				if (_C1WebContactStorage.IsNeedSaveDataToFile()) {return true;}
			if (_C1WebLabelStorage != null)
				if (_C1WebLabelStorage.IsNeedSaveDataToFile()) {return true;}
			if (_C1WebResourceStorage != null)
				if (_C1WebResourceStorage.IsNeedSaveDataToFile()) {return true;}
			if (_C1WebStatusStorage != null)
				if (_C1WebStatusStorage.IsNeedSaveDataToFile()) {return true;}
			return false;
		}

		#endregion implementation

		/// <summary>
		/// Get the <see cref="C1WebAppointmentStorage"/> object associated to the C1WebScheduleStorage instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public C1WebAppointmentStorage AppointmentStorage
		{
			get
			{
				// Created on first access with the owner current at that moment. If view state is
				// already being tracked, tracking starts immediately so that changes made after
				// creation are kept in view state.
				if (this._C1WebAppointmentStorage == null)
				{
					this._C1WebAppointmentStorage = new C1WebAppointmentStorage(this.Owner);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebAppointmentStorage).TrackViewState();
				}
				return this._C1WebAppointmentStorage;
			}
		}

		/// <summary>
		/// Get the <see cref="C1WebCategoryStorage"/> object associated to the C1WebScheduleStorage instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public C1WebCategoryStorage CategoryStorage
		{
			get
			{
				if (this._C1WebCategoryStorage == null)
				{
					// Same lazy pattern as AppointmentStorage. LoadViewState and Clear rely on
					// these getters to create the storage on demand.
					this._C1WebCategoryStorage = new C1WebCategoryStorage(this.Owner);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebCategoryStorage).TrackViewState();
				}
				return this._C1WebCategoryStorage;
			}
		}

		/// <summary>
		/// Get the <see cref="C1WebContactStorage"/> object associated to the C1WebScheduleStorage instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public C1WebContactStorage ContactStorage
		{
			get
			{
				if (this._C1WebContactStorage == null)
				{
					// Same lazy creation and tracking as the other storage getters.
					this._C1WebContactStorage = new C1WebContactStorage(this.Owner);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebContactStorage).TrackViewState();
				}
				return this._C1WebContactStorage;
			}
		}

		/// <summary>
		/// Get the <see cref="C1WebLabelStorage"/> object associated to the C1WebScheduleStorage instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public C1WebLabelStorage LabelStorage
		{
			get
			{
				if (this._C1WebLabelStorage == null)
				{
					// Same lazy creation and tracking as the other storage getters.
					this._C1WebLabelStorage = new C1WebLabelStorage(this.Owner);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebLabelStorage).TrackViewState();
				}
				return this._C1WebLabelStorage;
			}
		}

		/// <summary>
		/// Get the <see cref="C1WebResourceStorage"/> object associated to the C1WebScheduleStorage instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public C1WebResourceStorage ResourceStorage
		{
			get
			{
				if (this._C1WebResourceStorage == null)
				{
					// Same lazy creation and tracking as the other storage getters.
					this._C1WebResourceStorage = new C1WebResourceStorage(this.Owner);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebResourceStorage).TrackViewState();
				}
				return this._C1WebResourceStorage;
			}
		}

		/// <summary>
		/// Get the <see cref="C1WebStatusStorage"/> object associated to the C1WebScheduleStorage instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public C1WebStatusStorage StatusStorage
		{
			get
			{
				if (this._C1WebStatusStorage == null)
				{
					// Same lazy creation and tracking; the status storage is the last slot, 6, in
					// the view state array.
					this._C1WebStatusStorage = new C1WebStatusStorage(this.Owner);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebStatusStorage).TrackViewState();
				}
				return this._C1WebStatusStorage;
			}
		}
	}
	#endregion C1WebScheduleStorage
}
