/*
 * Connects a MisaVia scheduling control's server-side data store with its browser client. A lazily
 * created MisaViaStorage holds appointments, categories, contacts, labels, resources and statuses.
 * Six web wrapper storages share it, and change events from its collections feed setChanged, which
 * raises a save flag only for unbound storages. Load, Save, Import and Export pass through to that
 * store, and the IStateManager members save and restore the wrappers' view state. The convert
 * methods build JSON text for the client by hand, while HandleCreateOrUpdateAppointment and
 * HandleDeleteAppointment apply client edits, raise the control's cancelable Before events and
 * reply with JSON fragments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using C1.MisaVia;
using System.Text;
using C1.Web.UI.Controls.MisaVia.Common;
using C1.Web.UI.Controls.MisaVia.Render;
using C1.Util.Localization;
using C1.Web.UI.Utils;
using System.IO;

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
	/// <summary>
	/// The C1WebScheduleStorage class represents the Misavia data storages on the ASP.NET client-side.
	/// To provide serialization of C1WebScheduleStorage storages in JSON format we implement special 
	/// methods to serialize appointments which would not serialize their parent recurrence and would
	/// not be limited in circular reference like common JSON serializer.
	/// </summary>
	[PersistenceModeAttribute(System.Web.UI.PersistenceMode.InnerProperty)]
	[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class C1WebScheduleStorage : System.Web.UI.IStateManager
	{
		/// <summary>
		/// The MisaViaStorage behind every web storage. It stays null until WinStorage is first
		/// read, and that read also wires up its change events, so other code should go through
		/// WinStorage rather than this field.
		/// </summary>
		internal C1.MisaVia.MisaViaStorage _winStorage;
		/// <summary>
		/// The owning control. It is passed to each web storage, raises the BeforeAppointment
		/// events and supplies the visible date range when occurrences are sent back.
		/// </summary>
		private MisaVia parentControl;
		/// <summary>
		/// Save flag. setChanged sets it when an unbound storage changes; a successful Load or any
		/// Save clears it; IsNeedSaveDataToFile reports it.
		/// </summary>
		internal bool __needSaveDataTofileValue;

		/// <summary>
		/// Gets the inner MisaViaStorage object.
		/// </summary>
		internal C1.MisaVia.MisaViaStorage WinStorage
		{
			get
			{
				// Creating the store and subscribing to its events happen in the same branch, so
				// each store instance gets subscribed exactly once.
				if (_winStorage == null)
				{
					// create new storage
					_winStorage = new C1.MisaVia.MisaViaStorage();

					// attach to events - for detect change flag
					_winStorage.AppointmentStorage.Appointments.AppointmentAdded += new EventHandler<AppointmentEventArgs>(this.Appointments_AppointmentAddedChangedRemoved);
					// Added, changed, removed and recurrence-state-changed appointment events all
					// go to one handler, so turning an appointment into a series or back also
					// counts as an appointment change.
					_winStorage.AppointmentStorage.Appointments.AppointmentChanged += new EventHandler<AppointmentEventArgs>(this.Appointments_AppointmentAddedChangedRemoved);
					_winStorage.AppointmentStorage.Appointments.AppointmentRemoved += new EventHandler<AppointmentEventArgs>(this.Appointments_AppointmentAddedChangedRemoved);
					_winStorage.AppointmentStorage.Appointments.AppointmentRecurrenceStateChanged += new EventHandler<AppointmentEventArgs>(this.Appointments_AppointmentAddedChangedRemoved);

					// Each remaining collection gets its own handler so that setChanged receives
					// the right storage id and checks that storage's BoundMode.
					_winStorage.CategoryStorage.Categories.ItemAdded += new EventHandler<BaseCollectionEventArgs<Category>>(this.Categories_ItemAddedChangedRemoved);
					_winStorage.CategoryStorage.Categories.ItemChanged += new EventHandler<BaseCollectionEventArgs<Category>>(this.Categories_ItemAddedChangedRemoved);
					_winStorage.CategoryStorage.Categories.ItemRemoved += new EventHandler<BaseCollectionEventArgs<Category>>(this.Categories_ItemAddedChangedRemoved);

					_winStorage.ContactStorage.Contacts.ItemAdded += new EventHandler<BaseCollectionEventArgs<Contact>>(this.Contacts_ItemAddedChangedRemoved);
					_winStorage.ContactStorage.Contacts.ItemChanged += new EventHandler<BaseCollectionEventArgs<Contact>>(this.Contacts_ItemAddedChangedRemoved);
					_winStorage.ContactStorage.Contacts.ItemRemoved += new EventHandler<BaseCollectionEventArgs<Contact>>(this.Contacts_ItemAddedChangedRemoved);
									
					_winStorage.LabelStorage.Labels.ItemAdded += new EventHandler<BaseCollectionEventArgs<Label>>(this.Labels_ItemAddedChangedRemoved);
					_winStorage.LabelStorage.Labels.ItemChanged += new EventHandler<BaseCollectionEventArgs<Label>>(this.Labels_ItemAddedChangedRemoved);
					_winStorage.LabelStorage.Labels.ItemRemoved += new EventHandler<BaseCollectionEventArgs<Label>>(this.Labels_ItemAddedChangedRemoved);

					_winStorage.ResourceStorage.Resources.ItemAdded += new EventHandler<BaseCollectionEventArgs<Resource>>(this.Resources_ItemAddedChangedRemoved);
					_winStorage.ResourceStorage.Resources.ItemChanged += new EventHandler<BaseCollectionEventArgs<Resource>>(this.Resources_ItemAddedChangedRemoved);
					_winStorage.ResourceStorage.Resources.ItemRemoved += new EventHandler<BaseCollectionEventArgs<Resource>>(this.Resources_ItemAddedChangedRemoved);

					_winStorage.StatusStorage.Statuses.ItemAdded += new EventHandler<BaseCollectionEventArgs<Status>>(this.Statuses_ItemAddedChangedRemoved);
					_winStorage.StatusStorage.Statuses.ItemChanged += new EventHandler<BaseCollectionEventArgs<Status>>(this.Statuses_ItemAddedChangedRemoved);
					_winStorage.StatusStorage.Statuses.ItemRemoved += new EventHandler<BaseCollectionEventArgs<Status>>(this.Statuses_ItemAddedChangedRemoved);
				}
				return _winStorage;
			}
		}

		/// <summary>
		/// Only stores the owner; the MisaViaStorage and the web storages are created on first
		/// access.
		/// </summary>
		internal C1WebScheduleStorage(MisaVia parentControl)
		{
			this.parentControl = parentControl;
		}

		/// <summary>
		/// These handlers ignore the sender and the event data; they only name which storage
		/// changed and leave to setChanged whether that calls for a file save.
		/// </summary>
		private void Statuses_ItemAddedChangedRemoved(object sender, BaseCollectionEventArgs<Status> e)
		{
			setChanged(StorageChangedId.StatusStorage);
		}

		private void Resources_ItemAddedChangedRemoved(object sender, BaseCollectionEventArgs<Resource> e)
		{
			setChanged(StorageChangedId.ResourceStorage);
		}

		private void Labels_ItemAddedChangedRemoved(object sender, BaseCollectionEventArgs<Label> e)
		{
			setChanged(StorageChangedId.LabelStorage);
		}

		private void Contacts_ItemAddedChangedRemoved(object sender, BaseCollectionEventArgs<Contact> e)
		{
			setChanged(StorageChangedId.ContactStorage);
		}

		private void Categories_ItemAddedChangedRemoved(object sender, BaseCollectionEventArgs<Category> e)
		{
			setChanged(StorageChangedId.CategoryStorage);
		}

		private void Appointments_AppointmentAddedChangedRemoved(object sender, AppointmentEventArgs e)
		{
			setChanged(StorageChangedId.AppointmentStorage);
		}

		#region Public storage members

		private WebAppointmentStorage _WebAppointmentStorage;
		/// <summary>
		/// Gets a <see cref="WebAppointmentStorage"/> object that contains
		/// information about appointments.
		/// </summary>
		[C1Category("Storages")]
		[Bindable(false)]
		[C1Description("C1WebScheduleStorage.AppointmentStorage", "The WebAppointmentStorage object.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.Browsable(true)]
		public WebAppointmentStorage AppointmentStorage
		{
			get
			{
				// Created on first read around the shared WinStorage. If view state tracking has
				// already started, the new wrapper starts tracking at once, so its later changes
				// are saved; the other five getters follow the same pattern.
				if (_WebAppointmentStorage == null)
				{
					// Reading WinStorage here may itself create the inner store and subscribe its
					// events.
					_WebAppointmentStorage = new WebAppointmentStorage(parentControl, this.WinStorage);

					if (IsTrackingViewState)
						((System.Web.UI.IStateManager)_WebAppointmentStorage).TrackViewState();
				}

				return _WebAppointmentStorage;
			}
		}

		private WebCategoryStorage _WebCategoryStorage;
		/// <summary>
		/// Gets a <see cref="WebCategoryStorage"/> object that contains
		/// information about categories.
		/// </summary>
		[C1Description("C1WebScheduleStorage.CategoryStorage", "The WebCategoryStorage object.")]
		[Bindable(false)]
		[C1Category("Storages")]
		[NotifyParentProperty(true)]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.Browsable(true)]
		public WebCategoryStorage CategoryStorage
		{
			get
			{
				if (_WebCategoryStorage == null)
				{
					_WebCategoryStorage = new WebCategoryStorage(parentControl, this.WinStorage);

					if (IsTrackingViewState)
						((System.Web.UI.IStateManager)_WebCategoryStorage).TrackViewState();
				}

				return _WebCategoryStorage;
			}
		}

		private WebContactStorage _WebContactStorage;
		/// <summary>
		/// Gets a <see cref="WebContactStorage"/> object that provides access to the
		/// collection of contacts.
		/// </summary>
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[Bindable(false)]
		[System.ComponentModel.Browsable(true)]
		[C1Category("Storages")]
		[C1Description("C1WebScheduleStorage.ContactStorage", "The WebContactStorage object.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
		public WebContactStorage ContactStorage
		{
			get
			{
				if (_WebContactStorage == null)
				{
					_WebContactStorage = new WebContactStorage(parentControl, this.WinStorage);

					if (IsTrackingViewState)
						((System.Web.UI.IStateManager)_WebContactStorage).TrackViewState();
				}
				return _WebContactStorage;
			}
		}

		private WebLabelStorage _WebLabelStorage;
		/// <summary>
		/// Gets a <see cref="WebLabelStorage"/> object that contains
		/// information about labels.
		/// </summary>
		[C1Category("Storages")]
		[Bindable(false)]
		[C1Description("C1WebScheduleStorage.LabelStorage", "The WebLabelStorage object.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.Browsable(true)]
		public WebLabelStorage LabelStorage
		{
			get
			{
				if (_WebLabelStorage == null)
				{
					_WebLabelStorage = new WebLabelStorage(parentControl, this.WinStorage);
					if (IsTrackingViewState)
						((System.Web.UI.IStateManager)_WebLabelStorage).TrackViewState();
				}
				return _WebLabelStorage;
			}
		}

		private WebResourceStorage _WebResourceStorage;
		/// <summary>
		/// Gets a <see cref="WebResourceStorage"/> object that contains
		/// information about resource calendars.
		/// </summary>
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[Bindable(false)]
		[System.ComponentModel.Browsable(true)]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
		[C1Category("Storages")]
		[C1Description("C1WebScheduleStorage.ResourceStorage", "The WebResourceStorage object.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		public WebResourceStorage ResourceStorage
		{
			get
			{
				if (_WebResourceStorage == null)
				{
					_WebResourceStorage = new WebResourceStorage(parentControl, this.WinStorage);
					if (IsTrackingViewState)
						((System.Web.UI.IStateManager)_WebResourceStorage).TrackViewState();
				}
				return _WebResourceStorage;
			}
		}

		private WebStatusStorage _WebStatusStorage;
		/// <summary>
		/// Gets a <see cref="WebStatusStorage"/> object that contains
		/// information about free/busy statuses.
		/// </summary>
		[C1Category("Storages")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.Browsable(true)]
		[Bindable(false)]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[C1Description("C1WebScheduleStorage.StatusStorage", "The WebStatusStorage object.")]
		public WebStatusStorage StatusStorage
		{
			get
			{
				if (_WebStatusStorage == null)
				{
					_WebStatusStorage = new WebStatusStorage(parentControl, this.WinStorage);
					if (IsTrackingViewState)
						((System.Web.UI.IStateManager)_WebStatusStorage).TrackViewState();
				}
				return _WebStatusStorage;
			}
		}
		#endregion

		#region Load & Save Methods
		/// <summary>
		/// Reloads from an XML file. Unbound resource, category, contact and label collections are
		/// first emptied one RemoveAt(0) at a time until Count is zero, while bound ones keep their
		/// items. Returns true when the import ran and false when the file is missing, after
		/// seeding default labels and categories.
		/// </summary>
		internal bool Load(string fileName)
		{
			// cleanup not bound storages
			if (!WinStorage.ResourceStorage.BoundMode)
				while (WinStorage.ResourceStorage.Resources.Count > 0)
					WinStorage.ResourceStorage.Resources.RemoveAt(0);
			if (!WinStorage.CategoryStorage.BoundMode)
				while (WinStorage.CategoryStorage.Categories.Count > 0)
					WinStorage.CategoryStorage.Categories.RemoveAt(0);
			if (!WinStorage.ContactStorage.BoundMode)
				while (WinStorage.ContactStorage.Contacts.Count > 0)
					WinStorage.ContactStorage.Contacts.RemoveAt(0);
			if (!WinStorage.LabelStorage.BoundMode)
				while (WinStorage.LabelStorage.Labels.Count > 0)
					WinStorage.LabelStorage.Labels.RemoveAt(0);

			// Only FileNotFoundException is caught here, so any other import failure reaches the
			// caller.
			try
			{
				WinStorage.Import(fileName, FileFormatEnum.XML);
			}
			catch (System.IO.FileNotFoundException)
			{
				// first start, and file not exists - generate defaults
				if (!WinStorage.LabelStorage.BoundMode)
					WinStorage.LabelStorage.Labels.LoadDefaults();
				if (!WinStorage.CategoryStorage.BoundMode)
					WinStorage.CategoryStorage.Categories.LoadDefaults();
				// The save flag is not reset on this path, so if the removals or defaults raised
				// change events, IsNeedSaveDataToFile still reports true afterwards.
				return false;
			}

			// this is fix needed when we load data - it put "set change" flag to true, but we need false
			__needSaveDataTofileValue = false;

			return true;
		}

		/// <summary>
		/// Writes all data as XML and clears the save flag; any later change that reaches
		/// setChanged sets it again.
		/// </summary>
		internal void Save(string fileName)
		{
			WinStorage.Export(fileName, FileFormatEnum.XML);
			// if there any changes (date, appointmnets, etc) it will not try to save data to file again
			__needSaveDataTofileValue = false;
		}

		#region External file manipulation methods.

		/// <summary>
		/// Exports data to the specified file.
		/// </summary>
		/// <param name="path">A string that represents the path to export data to.</param>
		/// <param name="format">The format of the exported file.</param>
		public void Export(string path, FileFormatEnum format)
		{
			// The public Export and Import overloads hand straight through to the inner store.
			// They neither set nor clear the save flag themselves; only collection change events,
			// if raised, reach setChanged.
			WinStorage.Export(path, format);
		}

		/// <summary>
		/// Exports data to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to export data to.</param>
		/// <param name="format">The format of the exported file.</param>
		public void Export(Stream stream, FileFormatEnum format)
		{
			WinStorage.Export(stream, format);
		}

		/// <summary>
		/// Exports a list of specific appointments and all related data to the specified file.
		/// </summary>
		/// <param name="path">A string that represents the path to export appointments to.</param>
		/// <param name="appointments">A list of appointments to export.</param>
		/// <param name="format">The format of the exported file.</param>
		public void Export(string path, IList<Appointment> appointments, FileFormatEnum format)
		{
			WinStorage.Export(path, appointments, format);
		}

		/// <summary>
		/// Exports a list of specific appointments and all related data to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to export appointments to.</param>
		/// <param name="appointments">A list of appointments to export.</param>
		/// <param name="format">The format of the exported file.</param>
		public void Export(Stream stream, IList<Appointment> appointments, FileFormatEnum format)
		{
			WinStorage.Export(stream, appointments, format);
		}

		/// <summary>
		/// Imports data from the specified file.
		/// </summary>
		/// <param name="path">A string that represents the path to load data from.</param>
		/// <param name="format">The format of the imported file.</param>
		public void Import(string path, FileFormatEnum format)
		{
			// Unlike Load, this empties no collection first, lets a missing file throw and leaves
			// the save flag alone.
			WinStorage.Import(path, format);
		}

		/// <summary>
		/// Imports data from the specified stream.
		/// </summary>
		/// <param name="stream">A stream that contains data to import.</param>
		/// <param name="format">The format of the imported file.</param>
		public void Import(Stream stream, FileFormatEnum format)
		{
			WinStorage.Import(stream, format);
		}

		#endregion
		#endregion

		#region IStateManager Members
		/// <summary>
		/// Gets the state bag that contains settings for the C1WebScheduleStorage.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		internal System.Web.UI.StateBag ViewState
		{
			get
			{
				// Created lazily. A bag made after TrackViewState has been called starts tracking
				// immediately, so values set afterwards are saved.
				if (viewState == null)
				{
					// The false argument makes key lookups case-sensitive.
					viewState = new System.Web.UI.StateBag(false);
					if (isTrackingViewState)
						((System.Web.UI.IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}

		private System.Web.UI.StateBag viewState;
		private bool isTrackingViewState;

		/// <summary>
		/// Private mirror of the explicit interface property, used by the storage getters.
		/// </summary>
		private bool IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		/// <summary>
		/// Sets the flag first so wrappers created later through the getters start tracking on
		/// their own, then passes tracking on to the bag and to every wrapper that already exists.
		/// </summary>
		void System.Web.UI.IStateManager.TrackViewState()
		{
			isTrackingViewState = true;
			if (viewState != null)
				((System.Web.UI.IStateManager)viewState).TrackViewState();

			if (_WebAppointmentStorage != null)
				((System.Web.UI.IStateManager)_WebAppointmentStorage).TrackViewState();
			if (_WebCategoryStorage != null)
				((System.Web.UI.IStateManager)_WebCategoryStorage).TrackViewState();
			if (_WebContactStorage != null)
				((System.Web.UI.IStateManager)_WebContactStorage).TrackViewState();
			if (_WebLabelStorage != null)
				((System.Web.UI.IStateManager)_WebLabelStorage).TrackViewState();
			if (_WebResourceStorage != null)
				((System.Web.UI.IStateManager)_WebResourceStorage).TrackViewState();
			if (_WebStatusStorage != null)
				((System.Web.UI.IStateManager)_WebStatusStorage).TrackViewState();
		}

		/// <summary>
		/// Packs state into a fixed seven-slot array: slot 0 is the bag, then 1 appointments, 2
		/// categories, 3 contacts, 4 labels, 5 resources and 6 statuses. Slots for wrappers never
		/// created stay null. LoadViewState reads the same positions, so the two methods must keep
		/// this order.
		/// </summary>
		object System.Web.UI.IStateManager.SaveViewState()
		{
			try
			{
				object[] obj = new object[7];
				if (viewState != null)
					obj[0] = ((System.Web.UI.IStateManager)viewState).SaveViewState();

				if (_WebAppointmentStorage != null)
					obj[1] = ((System.Web.UI.IStateManager)_WebAppointmentStorage).SaveViewState();
				if (_WebCategoryStorage != null)
					obj[2] = ((System.Web.UI.IStateManager)_WebCategoryStorage).SaveViewState();
				if (_WebContactStorage != null)
					obj[3] = ((System.Web.UI.IStateManager)_WebContactStorage).SaveViewState();
				if (_WebLabelStorage != null)
					obj[4] = ((System.Web.UI.IStateManager)_WebLabelStorage).SaveViewState();
				if (_WebResourceStorage != null)
					obj[5] = ((System.Web.UI.IStateManager)_WebResourceStorage).SaveViewState();
				if (_WebStatusStorage != null)
					obj[6] = ((System.Web.UI.IStateManager)_WebStatusStorage).SaveViewState();

				return obj;
			}
			catch (Exception)
			{
				// Any exception while saving yields an all-null seven-slot array, which
				// LoadViewState treats as having no state.
				return new object[7];
			}
		}

		/// <summary>
		/// Loads through the properties, not the fields, so a wrapper or bag that has saved state
		/// but was not yet created in this request gets created before loading. The length checks
		/// let a shorter array load its leading slots, and null slots are skipped without creating
		/// anything.
		/// </summary>
		void System.Web.UI.IStateManager.LoadViewState(object state)
		{
			if (state != null)
			{
				// The cast expects the object[] written by SaveViewState; any other type throws
				// InvalidCastException.
				Object[] obj = (Object[])state;
				int len = obj.Length;
				if (len > 0 && obj[0] != null)
					((System.Web.UI.IStateManager)this.ViewState).LoadViewState(obj[0]);
				if (len > 1 && obj[1] != null)
					((System.Web.UI.IStateManager)this.AppointmentStorage).LoadViewState(obj[1]);
				if (len > 2 && obj[2] != null)
					((System.Web.UI.IStateManager)this.CategoryStorage).LoadViewState(obj[2]);
				if (len > 3 && obj[3] != null)
					((System.Web.UI.IStateManager)this.ContactStorage).LoadViewState(obj[3]);
				if (len > 4 && obj[4] != null)
					((System.Web.UI.IStateManager)this.LabelStorage).LoadViewState(obj[4]);
				if (len > 5 && obj[5] != null)
					((System.Web.UI.IStateManager)this.ResourceStorage).LoadViewState(obj[5]);
				if (len > 6 && obj[6] != null)
					((System.Web.UI.IStateManager)this.StatusStorage).LoadViewState(obj[6]);
			}
		}
		#endregion

		/// <summary>
		/// Returns a string that represents the C1WebScheduleStorage.
		/// </summary>
		public override string ToString()
		{
			// Returns an empty string whatever the storage holds.
			return "";
		}

		#region convertAppointmentsForWeb

		/// <summary>
		/// Returns id for appointment - or index, depending of IdMapping and IndexMapping for AppointmentStorage
		/// </summary>
		private object GetIdOrIndexForAppointment(Appointment ap)
		{
			return GetIdOrIndexForAppointment(ap, false);
		}
		/// <summary>
		/// Builds the key sent to the client. Example: an occurrence with base key 7 whose Start
		/// renders as S gives "7_!_S_RECUR"; with aSkipOccurenceIdentification true, or for a
		/// master or non-recurring appointment, the result is just 7. GetAppointmentByIdOrIndex
		/// takes this format apart again.
		/// </summary>
		private object GetIdOrIndexForAppointment(Appointment ap, bool aSkipOccurenceIdentification)
		{
			object id = ap.Id;

			// identification string for occurences of master appointment
			string prefixForOccurences = "";
			if (ap.RecurrenceState == RecurrenceStateEnum.Occurrence
				|| ap.RecurrenceState == RecurrenceStateEnum.Exception)
			{
				// Adding the start to the key gives two occurrences with the same base key
				// distinct strings.
				prefixForOccurences = "_!_" + MisaViaDataToWebHelper.GetDateTimeForWeb(ap.Start) + "_RECUR";
			}

			// Bound storage uses Id when it is mapped and falls back to Index, and with neither
			// mapped an HttpException stops serialization. Unbound storage always uses Id.
			if (this.WinStorage.AppointmentStorage.BoundMode == true)
			{
				if (this.WinStorage.AppointmentStorage.Mappings.IdMapping.IsMapped == true)
					id = ap.Id;
				else if (this.WinStorage.AppointmentStorage.Mappings.IndexMapping.IsMapped == true)
					id = ap.Index;
				else 
					throw new System.Web.HttpException("Please map Id or Index to the AppointmentStorage.");
			}
			else
			{
				id = ap.Id;
			}
			if (!aSkipOccurenceIdentification)
			{
				return id + prefixForOccurences ;
			}
			else
			{
				return id;
			}
		}

		internal Appointment GetAppointmentByIdOrIndex(object aObjId)
		{
			return GetAppointmentByIdOrIndex(aObjId, false);
		}
		/// <summary>
		/// Inverse of GetIdOrIndexForAppointment. A key ending in _RECUR is split on _!_ into the
		/// base key and the start text. If a start text is present and aGetMasterAppt is false, the
		/// result is the occurrence that the master's pattern generates at that start; otherwise it
		/// is the stored appointment itself.
		/// </summary>
		internal Appointment GetAppointmentByIdOrIndex(object aObjId, bool aGetMasterAppt)
		{
			string id = aObjId.ToString();

			string datetimePrefix = "";
			if (id.EndsWith("_RECUR"))
			{
				string[] arr = id.Split(new string[] { "_!_" }, StringSplitOptions.None);
				id = arr[0];
				datetimePrefix = arr[1].Replace("_RECUR", "");
			}

			Appointment ap = null;

			if (this.WinStorage.AppointmentStorage.BoundMode == true)
			{
				// Id keys must parse as a Guid and Index keys as an int; a malformed key throws a
				// FormatException, which HandleDeleteAppointment turns into an error reply.
				if (this.WinStorage.AppointmentStorage.Mappings.IdMapping.IsMapped == true)
					ap = this.WinStorage.AppointmentStorage.Appointments[new Guid(id.ToString())];
				else if (this.WinStorage.AppointmentStorage.Mappings.IndexMapping.IsMapped == true)
					ap = this.WinStorage.AppointmentStorage.Appointments.FindByIndex(int.Parse(id.ToString()));
				else 
					throw new System.Web.HttpException("Please map Id or Index to the AppointmentStorage.");
			}
			else
			{
				ap = this.WinStorage.AppointmentStorage.Appointments[new Guid(id.ToString())];
			}

			// The master is ParentRecurrence, or the appointment itself if it has none. Its
			// pattern regenerates the dated occurrence; the result is null when GetOccurrence
			// returns something that is not an Appointment.
			if (!aGetMasterAppt && ap != null &&
				(ap.RecurrenceState != RecurrenceStateEnum.NotRecurring && datetimePrefix != null && datetimePrefix != ""))
			{
				Appointment ap_master = ap.ParentRecurrence;
				if (ap_master == null)
					ap_master = ap;

				RecurrencePattern true_pattern = ap_master.GetRecurrencePattern();
				DateTime d = MisaViaDataToWebHelper.GetDateTimeFromWeb(datetimePrefix);
				Appointment d_apoint = true_pattern.GetOccurrence(d, this.WinStorage.Info) as Appointment;
				
				return d_apoint;
			}

			return ap;
		}

		/// <summary>
		/// Returns id for contact - or index, depending of IdMapping and IndexMapping for ContactStorage
		/// </summary>
		private object GetIdOrIndexForContact(Contact aContact)
		{
			// Uses the same Id/Index rule as appointments but adds no suffix. Both appointment
			// links and the contact list sent to the client use it, so the two sets of keys match.
			object id = aContact.Id;

			if (this.WinStorage.ContactStorage.BoundMode == true)
			{
				if (this.WinStorage.ContactStorage.Mappings.IdMapping.IsMapped == true)
					id = aContact.Id;
				else if (this.WinStorage.ContactStorage.Mappings.IndexMapping.IsMapped == true)
					id = aContact.Index;
				else 
					throw new System.Web.HttpException("Please map Id or Index to the ContactStorage.");
			}
			else
			{
				id = aContact.Id;
			}

			return id;
		}

		/// <summary>
		/// Inverse of GetIdOrIndexForContact: a Guid lookup for Id keys, FindByIndex on the parsed
		/// int for Index keys. HandleCreateOrUpdateAppointment swallows a KeyNotFoundException from
		/// here, which drops unknown links.
		/// </summary>
		internal Contact GetContactByIdOrIndex(object aId)
		{
			Contact contact = null;

			if (this.WinStorage.ContactStorage.BoundMode == true)
			{
				if (this.WinStorage.ContactStorage.Mappings.IdMapping.IsMapped == true)
					contact = this.WinStorage.ContactStorage.Contacts[new Guid(aId.ToString())];
				else if (this.WinStorage.ContactStorage.Mappings.IndexMapping.IsMapped == true)
					contact = this.WinStorage.ContactStorage.Contacts.FindByIndex(int.Parse(aId.ToString()));
				else 
					throw new System.Web.HttpException("Please map Id or Index to the ContactStorage.");
			}
			else
			{
				contact = this.WinStorage.ContactStorage.Contacts[new Guid(aId.ToString())];
			}
			return contact;
		}

		/// <summary>
		/// Key for a category under the same Id/Index rule; appointments and the category list both
		/// use it.
		/// </summary>
		internal object GetIdOrIndexForCategory(Category aCategory)
		{
			object id = aCategory.Id;

			if (this.WinStorage.CategoryStorage.BoundMode == true)
			{
				if (this.WinStorage.CategoryStorage.Mappings.IdMapping.IsMapped == true)
					id = aCategory.Id;
				else if (this.WinStorage.CategoryStorage.Mappings.IndexMapping.IsMapped == true)
					id = aCategory.Index;
				else 
					throw new System.Web.HttpException("Please map Id or Index to the CategoryStorage.");
			}
			else
			{
				id = aCategory.Id;
			}

			return id;
		}

		/// <summary>
		/// Returns whatever the collection gives for the key; a null result makes
		/// HandleCreateOrUpdateAppointment reject the whole edit.
		/// </summary>
		internal Category GetCategoryByIdOrIndex(object aId)
		{
			Category category = null;

			if (this.WinStorage.CategoryStorage.BoundMode == true)
			{
				if (this.WinStorage.CategoryStorage.Mappings.IdMapping.IsMapped == true)
					category = this.WinStorage.CategoryStorage.Categories[new Guid(aId.ToString())];
				else if (this.WinStorage.CategoryStorage.Mappings.IndexMapping.IsMapped == true)
					category = this.WinStorage.CategoryStorage.Categories.FindByIndex(int.Parse(aId.ToString()));
				else 
					throw new System.Web.HttpException("Please map Id or Index to the CategoryStorage.");
			}
			else
			{
				category = this.WinStorage.CategoryStorage.Categories[new Guid(aId.ToString())];
			}
			return category;
		}

		/// <summary>
		/// Key for a resource under the same Id/Index rule; appointments and the resource list both
		/// use it.
		/// </summary>
		internal object GetIdOrIndexForResource(Resource aResource)
		{
			object id = aResource.Id;

			if (this.WinStorage.ResourceStorage.BoundMode == true)
			{
				if (this.WinStorage.ResourceStorage.Mappings.IdMapping.IsMapped == true)
					id = aResource.Id;
				else if (this.WinStorage.ResourceStorage.Mappings.IndexMapping.IsMapped == true)
					id = aResource.Index;
				else 
					throw new System.Web.HttpException("Please map Id or Index to the ResourceStorage.");
			}
			else
			{
				id = aResource.Id;
			}

			return id;
		}

		/// <summary>
		/// Resolves a resource key like GetCategoryByIdOrIndex does, and a null result also rejects
		/// the edit.
		/// </summary>
		internal Resource GetResourceByIdOrIndex(object aId)
		{
			Resource resource = null;

			if (this.WinStorage.ResourceStorage.BoundMode == true)
			{
				if (this.WinStorage.ResourceStorage.Mappings.IdMapping.IsMapped == true)
					resource = this.WinStorage.ResourceStorage.Resources[new Guid(aId.ToString())];
				else if (this.WinStorage.ResourceStorage.Mappings.IndexMapping.IsMapped == true)
					resource = this.WinStorage.ResourceStorage.Resources.FindByIndex(int.Parse(aId.ToString()));
				else 
					throw new System.Web.HttpException("Please map Id or Index to the ResourceStorage.");
			}
			else
			{
				resource = this.WinStorage.ResourceStorage.Resources[new Guid(aId.ToString())];
			}
			return resource;
		}

		/// <summary>
		/// Emits a JSON array with one object per appointment, separated by commas; an empty list
		/// gives "[]". The map is passed on so that each recurring appointment registers its series
		/// for convertRecurrencePatternsForWeb.
		/// </summary>
		internal string convertAppointmentsForWeb(AppointmentList aAppointmentList, ref Hashtable pUsedRecurrencePatterns)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			for (int i = 0; i < aAppointmentList.Count; i++)
			{
				Appointment ap = aAppointmentList[i];
				if (i > 0)
					sb.Append(",");

				sb.Append(convertAppointmentForWeb(ap, ref pUsedRecurrencePatterns));
			}
			sb.Append("]");

			return sb.ToString();
		}

		/// <summary>
		/// A null map means no series is registered.
		/// </summary>
		internal string convertAppointmentForWeb(Appointment ap)
		{
			Hashtable recurrencePatterns = null;
			return convertAppointmentForWeb(ap, (string)null, ref recurrencePatterns);
		}

		internal string convertAppointmentForWeb(Appointment ap, ref Hashtable pRecurrencePatterns)
		{
			return convertAppointmentForWeb(ap, (string)null, ref pRecurrencePatterns);
		}

		/// <summary>
		/// Builds one appointment object by joining strings. Free-text fields are escaped with
		/// UTFSupport.c__escape and then quoted, booleans are written lower-case without quotes,
		/// and dates and durations go through MisaViaDataToWebHelper. Categories, contacts and
		/// resources appear only as their keys.
		/// </summary>
		internal string convertAppointmentForWeb(Appointment ap, string aPrevId, ref Hashtable pRecurrencePatterns)
		{
			string resultStr = "";

			resultStr += "{" ;

			resultStr += "\"type_name\":\"Appointment\"";
			string id = GetIdOrIndexForAppointment(ap).ToString();
			resultStr += ",\"Id\":\"" + id + "\"";

			// PreviousId tells the client which key it sent for this appointment. A new
			// appointment, shown by a null or empty key or the Generate placeholder, is reported
			// as "none".
			if (aPrevId != null && aPrevId != "" && aPrevId != "Generate")
			{
				resultStr += ",\"PreviousId\":" + prepareAndQuoteValueForJson(aPrevId);
			}
			else
			{
				resultStr += ",\"PreviousId\":\"none\"";
			}

			// Registers the master under the appointment's key without the suffix: an occurrence
			// or exception maps to its ParentRecurrence, and a master maps to itself. A repeat
			// overwrites the same entry, so each key is serialized only once.
			if ((ap.RecurrenceState != RecurrenceStateEnum.NotRecurring) &&
				(pRecurrencePatterns != null))
			{
				Appointment master_ap = ap.ParentRecurrence;
				if (master_ap != null)
					pRecurrencePatterns[GetIdOrIndexForAppointment(ap, true).ToString()] = master_ap;
				else
					pRecurrencePatterns[GetIdOrIndexForAppointment(ap, true).ToString()] = ap;
			}
			resultStr += ",\"AllDayEvent\":" + ap.AllDayEvent.ToString().ToLower();
			resultStr += ",\"Body\":" + prepareAndQuoteValueForJson(UTFSupport.c__escape(ap.Body));
			resultStr += ",\"Categories\":" + convertCategoriesForWeb(ap.Categories, true);
			resultStr += ",\"Duration\":\"" + MisaViaDataToWebHelper.GetDurationForWeb(ap.Duration) + "\"";
			resultStr += ",\"End\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(ap.End) + "\"";
			resultStr += ",\"Importance\":\"" + ap.Importance.ToString() + "\"";
			resultStr += ",\"IsOneDay\":" + ap.IsOneDay.ToString().ToLower();
			resultStr += ",\"IsRecurring\":" + ap.IsRecurring.ToString().ToLower();
			// Label and BusyStatus are sent as raw Guid Ids, or empty when unset, which matches
			// the Guid parsing applied when the client sends them back.
			resultStr += ",\"Label\":\"" + (ap.Label == null ? "" : ap.Label.Id.ToString()) + "\"";
			resultStr += ",\"BusyStatus\":\"" + (ap.BusyStatus == null ? "" : ap.BusyStatus.Id.ToString()) + "\"";
			resultStr += ",\"Links\":" + convertContactLinksForWeb(ap.Links);
			resultStr += ",\"Location\":" + prepareAndQuoteValueForJson(UTFSupport.c__escape(ap.Location));
			// RecurrenceState is sent as its numeric enum value inside quotes.
			resultStr += ",\"RecurrenceState\":\"" + (int)ap.RecurrenceState + "\"";
			resultStr += ",\"ReminderPlaySound\":" + ap.ReminderPlaySound.ToString().ToLower();
			resultStr += ",\"ReminderSet\":" + ap.ReminderSet.ToString().ToLower();
			resultStr += ",\"Private\":" + ap.Private.ToString().ToLower();
			resultStr += ",\"ReminderTimeBeforeStart\":\"" + MisaViaDataToWebHelper.GetDurationForWeb(ap.ReminderTimeBeforeStart) + "\"";
			resultStr += ",\"ReminderSoundFile\":" + prepareAndQuoteValueForJson(ap.ReminderSoundFile ?? "");
			resultStr += ",\"ReminderOverrideDefault\":" + ap.ReminderOverrideDefault.ToString().ToLower();
			// A missing reminder is written as the JSON literal null.
			resultStr += ",\"Reminder\":" + (ap.Reminder != null ? convertReminderForWeb(ap.Reminder) : "null");
			resultStr += ",\"Resources\":" + convertResourcesForWeb(ap.Resources, true);
			resultStr += ",\"Sensitivity\":\"" + ap.Sensitivity.ToString() + "\"";
			resultStr += ",\"Start\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(ap.Start) + "\"";
			resultStr += ",\"Subject\":" + prepareAndQuoteValueForJson(UTFSupport.c__escape(ap.Subject));
			// The server always writes false here.
			resultStr += ",\"IsChangedOnClient\":false";

			resultStr += "}";
			return resultStr;
		}

		/// <summary>
		/// For each registered series, emits two items in a row: the master appointment, then its
		/// pattern. Two masters give [A1,P1,A2,P2]. With aSkipArrayChars true the brackets are left
		/// out, so the items can be spliced into another list.
		/// </summary>
		internal string convertRecurrencePatternsForWeb(Hashtable pUsedRecurrencePatterns, bool aSkipArrayChars)
		{
			StringBuilder sb = new StringBuilder();
			if (!aSkipArrayChars)
				sb.Append("[");
			foreach (DictionaryEntry de in pUsedRecurrencePatterns)
			{
				// A comma goes before every entry except the first. With brackets, the builder
				// holds only "[" (length 1) before the first entry; without them it is empty.
				if (sb.Length > 1)
					sb.Append(",");
				Appointment master_ap = (Appointment)de.Value;

				// Uses the overload without a map, so serializing a master cannot add to the
				// Hashtable being enumerated, which would break the foreach.
				sb.Append(this.convertAppointmentForWeb(master_ap));

				sb.Append(",");
				RecurrencePattern pattern = master_ap.GetRecurrencePattern();
				sb.Append(convertRecurrencePatternForWeb(pattern));
			}
			if (!aSkipArrayChars)
				sb.Append("]");
			return sb.ToString();
		}
		
		/// <summary>
		/// ParentAppointment is the master's key without the occurrence suffix, matching the map
		/// keys. RecurrenceType, DayOfWeekMask and Instance are sent as quoted numbers; DayOfMonth,
		/// Interval, MonthOfYear and Occurrences are sent without quotes.
		/// </summary>
		private string convertRecurrencePatternForWeb(RecurrencePattern rp)
		{
			StringBuilder aSB = new StringBuilder();

			aSB.Append("{" );

			aSB.Append( "\"type_name\":\"RecurrencePattern\"");
			aSB.Append(",\"ParentAppointment\":\"" + GetIdOrIndexForAppointment(rp.ParentAppointment, true) + "\"");
			aSB.Append(",\"PatternStartDate\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(rp.PatternStartDate) + "\"");
			aSB.Append(",\"PatternEndDate\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(rp.PatternEndDate) + "\"");
			aSB.Append(",\"StartTime\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(rp.StartTime) + "\"");
			aSB.Append(",\"EndTime\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(rp.EndTime) + "\"");
			aSB.Append(",\"Duration\":\"" + MisaViaDataToWebHelper.GetDurationForWeb(rp.Duration) + "\"");
			aSB.Append(",\"NoEndDate\":" + rp.NoEndDate.ToString().ToLower());
			aSB.Append(",\"RecurrenceType\":\"" + (int)rp.RecurrenceType + "\"");
			aSB.Append(",\"DayOfMonth\":" + rp.DayOfMonth.ToString().ToLower());
			aSB.Append(",\"DayOfWeekMask\":\"" + (int)rp.DayOfWeekMask + "\"");
			aSB.Append(",\"Interval\":" + rp.Interval.ToString().ToLower());
			aSB.Append(",\"MonthOfYear\":" + rp.MonthOfYear.ToString().ToLower());
			aSB.Append(",\"Occurrences\":" + rp.Occurrences.ToString().ToLower());
			aSB.Append(",\"Description\":\"" + rp.Description + "\"");
			aSB.Append(",\"Instance\":\"" + (int)rp.Instance + "\"");

			aSB.Append("}");
			return aSB.ToString();
		}

		/// <summary>
		/// Caption is quoted through prepareAndQuoteValueForJson, and IsActive, a bool, becomes
		/// bare true or false. ParentAppointment uses the plain Id, not the Id/Index mapping, and
		/// is empty when there is none.
		/// </summary>
		private string convertReminderForWeb(Reminder r)
		{
			StringBuilder aSB = new StringBuilder();

			aSB.Append("{");

			aSB.Append( "\"type_name\":\"Reminder\"");
			aSB.Append(",\"Caption\":" + prepareAndQuoteValueForJson(r.Caption));
			aSB.Append(",\"IsActive\":" + prepareAndQuoteValueForJson(r.IsActive));
			aSB.Append(",\"NextReminderDate\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(r.NextReminderDate) + "\"");
			aSB.Append(",\"OriginalReminderDate\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(r.OriginalReminderDate) + "\"");
			aSB.Append(",\"ParentAppointment\":\"" + (r.ParentAppointment != null ? r.ParentAppointment.Id.ToString() : "") + "\"");

			aSB.Append("}");

            return aSB.ToString();
		}

		
		/// <summary>
		/// Convert one object to json format string
		/// </summary>
		internal string prepareAndQuoteValueForJson(object val)
		{
			// Null becomes the literal null, and ints and bools are written bare in lower case
			// (True becomes true). Strings and all other types are escaped and quoted; other types
			// are converted with ToString first.
			if (val == null)
				return "null";

			if (val is int)
				return val.ToString().ToLower();

			if (val is bool)
				return val.ToString().ToLower();

			if (val is string)
			{
				string w = (string)val;
				return "\"" +	QuoteJScriptString(w)  + "\"" ;
			}

			return "\"" +	QuoteJScriptString(val.ToString())  + "\"" ;
		}

		/// <summary>
		/// Escapes a string for use inside double quotes and returns it without the surrounding
		/// quotes. Runs of plain ASCII are copied in blocks, and the builder is created only when a
		/// special character appears. A string with no special character comes back unchanged, and
		/// null or empty yields an empty string.
		/// </summary>
		private static string QuoteJScriptString(string s)
		{
			if (string.IsNullOrEmpty(s))
				return string.Empty;

			StringBuilder sb = null;

			int startIndex = 0;
			int count = 0;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];

				// Append the unhandled characters (that do not require special treament)
				// to the string builder when special characters are detected.
				if (c == '\r' || c == '\t' || c == '"' || c == '\'' || c == '\\' || c == '\r' || c < 32 || c > 127)
				{
					// Every character the switch below writes out also passes this test, since
					// control characters are below 32, so sb always exists before the switch
					// appends to it. The pending plain run is flushed, and a new run starts after
					// this character.
					if (sb == null)
						sb = new StringBuilder(s.Length + 6);

					if (count > 0)
						sb.Append(s, startIndex, count);

					startIndex = i + 1;
					count = 0;
				}

				// Trace for a"b: 'a' raises count to 1; '"' creates the builder, flushes "a" and
				// appends \"; 'b' raises count to 1; the final flush adds "b", giving a\"b.
				switch (c)
				{
					// A single quote ends the pending run like a special character but is written
					// back unchanged.
					case '\'':
						sb.Append("'");
						break;

					case '\\':
						sb.Append("\\\\");
						break;

					case '\t':
						sb.Append("\\t");
						break;
					case '\n':
						sb.Append("\\n");
						break;
					case '\r':
						sb.Append("\\r");
						break;
					case '"':
						sb.Append("\\\"");
						break;
					default:
						if (c < ' ' || c > 127)
						{
							sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
						}
						else
						{
							// The character does not require special treatment and 
							// therefore is added to the penting StringBuilder.
							count++;
						}
						break;
				}
			}

			// Without any special character sb stays null and the original string is returned.
			string outString = s;

			if (sb != null)
			{
				if (count > 0)
					sb.Append(s, startIndex, count);

				outString = sb.ToString();
			}

			return outString;
		}


		/// <summary>
		/// Writes resource keys only, and only when putOnlyId is true; a null list gives "[]".
		/// </summary>
		private string convertResourcesForWeb(ResourceList resourceList, bool putOnlyId)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			if (resourceList != null)
				for (int i = 0; i < resourceList.Count; i++)
				{
					if (i > 0)
						sb.Append(",");
					if (putOnlyId == true)
						sb.Append("\"" + GetIdOrIndexForResource(resourceList[i]).ToString() + "\"");
				}
			sb.Append("]");

			return sb.ToString();
		}

		/// <summary>
		/// Contact links are always written as mapped keys; a null list gives "[]".
		/// </summary>
		private string convertContactLinksForWeb(ContactList contactList)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			if (contactList != null)
				for (int i = 0; i < contactList.Count; i++)
				{
					if (i > 0)
						sb.Append(",");
					sb.Append("\"" + GetIdOrIndexForContact(contactList[i]).ToString() + "\"");
				}
			sb.Append("]");

			return sb.ToString();
		}

		/// <summary>
		/// Writes category keys in the same way as convertResourcesForWeb writes resources.
		/// </summary>
		internal string convertCategoriesForWeb(CategoryList categoryList, bool putOnlyId){
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			if (categoryList != null)
				for (int i = 0; i < categoryList.Count; i++)
				{
					if (i > 0)
						sb.Append(",");
					if (putOnlyId == true)
						sb.Append("\"" + GetIdOrIndexForCategory(categoryList[i]).ToString() + "\"");
				}
			sb.Append("]");

			return sb.ToString();
		}

		#endregion

		#region convertLabelsToJSONString

		/// <summary>
		/// One object per label, with the raw Guid Id, Index without quotes, trimmed caption and
		/// text, and hex colors. The Id does not follow the Id/Index mapping, and the text is not
		/// passed through UTFSupport.c__escape as it is for contacts, categories and resources.
		/// </summary>
		internal string convertLabelsToJSONString(LabelCollection c)
		{
			StringBuilder aSB = new StringBuilder();
			aSB.Append("[");
			int cnt = c.Count;
			for (int i = 0; i < cnt; i++)
			{
				if (i > 0)
					aSB.Append(",");
				Label l = c[i];
				aSB.Append("{");

				aSB.Append( "\"type_name\":\"Label\"");
				aSB.Append(",\"Id\":\"" + l.Id + "\"");
				aSB.Append(",\"Index\":" + l.Index);
				aSB.Append(",\"MenuCaption\":\"" + l.MenuCaption.Trim() + "\"");
				aSB.Append(",\"Text\":\"" + l.Text.Trim() + "\"");
				aSB.Append(",\"Color\":\"" + C1WebColorConverter.ToStringHexColor(l.Color) + "\"");
				aSB.Append(",\"Brush\":{");
				aSB.Append("\"BackColor\":\"" + C1WebColorConverter.ToStringHexColor(l.Brush.BackColor) + "\"");
				aSB.Append(",\"ForeColor\":\"" + C1WebColorConverter.ToStringHexColor(l.Brush.ForeColor) + "\"");
				aSB.Append(",\"Style\":\"" + l.Brush.Style + "\"");
				aSB.Append("}");
				aSB.Append("}");
			}
			aSB.Append("]");
			return aSB.ToString();
		}

		#endregion

		#region convertStatusesToJSONString

		/// <summary>
		/// Same layout as labels, plus StatusType written through ToString inside quotes; the Id is
		/// the raw Guid that the BusyStatus lookup parses.
		/// </summary>
		internal string convertStatusesToJSONString(StatusCollection c)
		{
			StringBuilder aSB = new StringBuilder();
			aSB.Append("[");
			int cnt = c.Count;
			for (int i = 0; i < cnt; i++)
			{
				if (i > 0)
					aSB.Append(",");
				Status s = c[i];
				aSB.Append("{");

				aSB.Append( "\"type_name\":\"Status\"");
				aSB.Append(",\"Id\":\"" + s.Id + "\"");
				aSB.Append(",\"Index\":" + s.Index);
				aSB.Append(",\"MenuCaption\":\"" + s.MenuCaption.Trim() + "\"");
				aSB.Append(",\"StatusType\":\"" + s.StatusType + "\"");
				aSB.Append(",\"Text\":\"" + s.Text.Trim() + "\"");
				aSB.Append(",\"Color\":\"" + C1WebColorConverter.ToStringHexColor(s.Color) + "\"");
				aSB.Append(",\"Brush\":{");
				aSB.Append("\"BackColor\":\"" + C1WebColorConverter.ToStringHexColor(s.Brush.BackColor) + "\"");
				aSB.Append(",\"ForeColor\":\"" + C1WebColorConverter.ToStringHexColor(s.Brush.ForeColor) + "\"");
				aSB.Append(",\"Style\":\"" + s.Brush.Style + "\"");
				aSB.Append("}");
				aSB.Append("}");
			}
			aSB.Append("]");
			return aSB.ToString();
		}

		#endregion

		#region convertContactsToJSONString

		/// <summary>
		/// The Id follows the same mapping as appointment links, so the client can match each link
		/// to an entry here; caption and text are trimmed and escaped.
		/// </summary>
		internal string convertContactsToJSONString(ContactCollection c)
		{
			StringBuilder aSB = new StringBuilder();
			aSB.Append("[");
			int cnt = c.Count;
			for (int i = 0; i < cnt; i++)
			{
				if (i > 0)
					aSB.Append(",");
				Contact contact = c[i];
				aSB.Append("{");

				aSB.Append( "\"type_name\":\"Contact\"");
				aSB.Append(",\"Id\":\"" + GetIdOrIndexForContact(contact)  + "\"");
				aSB.Append(",\"Index\":" + contact.Index);
				aSB.Append(",\"MenuCaption\":\"" + UTFSupport.c__escape(contact.MenuCaption.Trim()) + "\"");
				aSB.Append(",\"Text\":\"" + UTFSupport.c__escape(contact.Text.Trim()) + "\"");
				aSB.Append(",\"Color\":\"" + C1WebColorConverter.ToStringHexColor(contact.Color) + "\"");
				aSB.Append(",\"Brush\":{");
				aSB.Append("\"BackColor\":\"" + C1WebColorConverter.ToStringHexColor(contact.Brush.BackColor) + "\"");
				aSB.Append(",\"ForeColor\":\"" + C1WebColorConverter.ToStringHexColor(contact.Brush.ForeColor) + "\"");
				aSB.Append(",\"Style\":\"" + contact.Brush.Style + "\"");
				aSB.Append("}");
				aSB.Append("}");
			}
			aSB.Append("]");
			return aSB.ToString();
		}

		#endregion

		#region convertCategoriesToJSONString

		/// <summary>
		/// Category entries use mapped keys, matching the Categories arrays inside appointments.
		/// </summary>
		internal string convertCategoriesToJSONString(CategoryCollection c)
		{
			StringBuilder aSB = new StringBuilder();
			aSB.Append("[");
			int cnt = c.Count;
			for (int i = 0; i < cnt; i++)
			{
				if (i > 0)
					aSB.Append(",");
				Category category = c[i];
				aSB.Append("{");

				aSB.Append( "\"type_name\":\"Category\"");
				aSB.Append(",\"Id\":\"" + GetIdOrIndexForCategory(category)  + "\"");
				aSB.Append(",\"Index\":" + category.Index);
				aSB.Append(",\"MenuCaption\":\"" + UTFSupport.c__escape(category.MenuCaption.Trim()) + "\"");
				aSB.Append(",\"Text\":\"" + UTFSupport.c__escape(category.Text.Trim()) + "\"");
				aSB.Append(",\"Color\":\"" + C1WebColorConverter.ToStringHexColor(category.Color) + "\"");
				aSB.Append(",\"Brush\":{");
				aSB.Append("\"BackColor\":\"" + C1WebColorConverter.ToStringHexColor(category.Brush.BackColor) + "\"");
				aSB.Append(",\"ForeColor\":\"" + C1WebColorConverter.ToStringHexColor(category.Brush.ForeColor) + "\"");
				aSB.Append(",\"Style\":\"" + category.Brush.Style + "\"");
				aSB.Append("}");
				aSB.Append("}");
			}
			aSB.Append("]");
			return aSB.ToString();
		}

		#endregion

		#region convertResourcesToJSONString

		/// <summary>
		/// Resource entries use mapped keys, matching the Resources arrays inside appointments.
		/// </summary>
		internal string convertResourcesToJSONString(ResourceCollection c)
		{
			StringBuilder aSB = new StringBuilder();
			aSB.Append("[");
			int cnt = c.Count;
			for (int i = 0; i < cnt; i++)
			{
				if (i > 0)
					aSB.Append(",");
				Resource recource = c[i];
				aSB.Append("{");

				aSB.Append( "\"type_name\":\"Resource\"");
				aSB.Append(",\"Id\":\"" + GetIdOrIndexForResource(recource)  + "\"");
				aSB.Append(",\"Index\":" + recource.Index);
				aSB.Append(",\"MenuCaption\":\"" + UTFSupport.c__escape(recource.MenuCaption.Trim()) + "\"");
				aSB.Append(",\"Text\":\"" + UTFSupport.c__escape(recource.Text.Trim()) + "\"");
				aSB.Append(",\"Color\":\"" + C1WebColorConverter.ToStringHexColor(recource.Color) + "\"");
				aSB.Append(",\"Brush\":{");
				aSB.Append("\"BackColor\":\"" + C1WebColorConverter.ToStringHexColor(recource.Brush.BackColor) + "\"");
				aSB.Append(",\"ForeColor\":\"" + C1WebColorConverter.ToStringHexColor(recource.Brush.ForeColor) + "\"");
				aSB.Append(",\"Style\":\"" + recource.Brush.Style + "\"");
				aSB.Append("}");
				aSB.Append("}");
			}
			aSB.Append("]");
			return aSB.ToString();
		}

		#endregion

		#region create/update/delete (exported in JSON format) Appointments 

		/// <summary>
		/// Handle update or create new appointment
		/// </summary>
		/// <param name="aHash">Hashtable with id and fields to update</param>
		/// <param name="aUsedRecurrencePatterns">collects the recurrence patterns of the returned appointments</param>
		/// <returns>
		/// Array of refreshed appointments (for case when it was series update)
		/// and RecurrencePatterns (for case when it was series update), and warning message optionally
		/// </returns>
        internal string HandleCreateOrUpdateAppointment(Hashtable aHash, ref Hashtable aUsedRecurrencePatterns)
		{
			// An _editHow of "series", in any case, targets the stored series rather than the
			// dated occurrence. The lookup below then skips resolving the occurrence, and the
			// recurrence pattern may be edited.
			bool seriesToUpdate = false;
			if (aHash["_editHow"] != null && aHash["_editHow"].ToString().ToLower() == "series")
				seriesToUpdate = true;

			StringBuilder aStringBuilder = new StringBuilder();
			string typeName = (string)aHash["type_name"];
			string id = (string)aHash["Id"];

			// A bad type or a missing key gets an error object in reply rather than an exception.
			if (typeName == null || typeName != "Appointment")
			{
                return "{\"type_name\":\"error\",\"message\":\"wrong type_name\"}";
			}

			if (id == null)
			{
                return "{\"type_name\":\"error\",\"message\":\"null id\"}";
			}

			// A true _marked_for_delete skips the edit and returns an empty reply. A value that
			// cannot be parsed is ignored, and the edit goes ahead.
			object o = aHash["_marked_for_delete"];
			if (o != null)
			{
				try
				{
					bool isDelete = (bool)bool.Parse(o.ToString());
					if (isDelete)
					{
						return "";
					}
				}
				catch (Exception)
				{}
			}

			Appointment appointment = null;
			// Generate is the key the client sends for a new appointment. The new object gets the
			// appointments collection as its parent, but it is added only further down, once
			// OnBeforeAppointmentCreate allows it.
			if (id == "Generate")
			{
				// create new appointment
				appointment = new Appointment();
				appointment.ParentCollection = this.WinStorage.AppointmentStorage.Appointments;
			}
			else
			{
				appointment = GetAppointmentByIdOrIndex(id, seriesToUpdate);
			}
			// A null lookup result skips to the final error reply, which names the key.
			if (appointment != null)
			{
				if (id != "Generate")
				{
                    // An existing appointment is offered to OnBeforeAppointmentUpdate before any
                    // field changes. If the event is cancelled, the unchanged appointment is sent
                    // back under its old key, followed by a localized warning object.
                    CancelableAppointmentEventArgs d0_1 = new CancelableAppointmentEventArgs(appointment);
					parentControl.OnBeforeAppointmentUpdate(d0_1);


					if (d0_1.CancelEvent)
					{
                        aStringBuilder.Append(this.convertAppointmentForWeb(appointment, id != "Generate" ? id.ToString() : null, ref aUsedRecurrencePatterns));
                        aStringBuilder.Append( ",{\"type_name\":\"warning\",\"message\":\"" + C1Localizer.GetString("Updating appointment has been cancelled by server.") + "\"}");
						return aStringBuilder.ToString();
					}

					// BeginEdit is matched by EndEdit once all fields are applied, or by
					// CancelEdit on the Category and Resource error paths.
					appointment.BeginEdit();
				}
				bool recurrenceWasClered = false;
				// CMD_RemoveRecurrence must be a boxed bool. The series master, either
				// ParentRecurrence or the appointment itself, loses its pattern, becomes the
				// appointment edited from here on and is added to the collection; the pattern
				// update further down is then skipped.
				if (aHash["CMD_RemoveRecurrence"] != null && (bool)aHash["CMD_RemoveRecurrence"])
				{
					recurrenceWasClered = true;
					Appointment master_appt = appointment;
					if (appointment.ParentRecurrence != null)
						master_appt = appointment.ParentRecurrence;
					master_appt.ClearRecurrencePattern();
					appointment = master_appt;
					this.WinStorage.AppointmentStorage.Appointments.Add(appointment);

				}
				// Each field is applied only when its key is present, so the client may send only
				// the fields it changed. Text fields are unescaped with UTFSupport.c__unescape,
				// the counterpart of the escaping applied when sending.
				object obj = aHash["Subject"];
				if (obj != null)
					appointment.Subject = UTFSupport.c__unescape(obj.ToString());

				obj = aHash["Start"];
				if (obj != null)
                    appointment.Start = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDateTimeFromWeb(obj.ToString());

				obj = aHash["End"];
				if (obj != null)
                    appointment.End = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDateTimeFromWeb(obj.ToString());

				obj = aHash["Body"];
				if (obj != null)
				{
					string bodyobj = obj.ToString();
					// An empty Body is replaced with a single space before it is assigned.
					if (bodyobj.Length <= 0)
						bodyobj = " "; // work around exception
					appointment.Body = UTFSupport.c__unescape(bodyobj);
				}
				obj = aHash["AllDayEvent"];
				if (obj != null)
                    appointment.AllDayEvent = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.StrToBool(obj.ToString());

				obj = aHash["Location"];
				if (obj != null)
					appointment.Location = UTFSupport.c__unescape(obj.ToString());

				obj = aHash["Label"];
				// Label must be a Guid string longer than one character after trimming. An empty
				// value leaves the label unchanged, and a Guid the indexer maps to null is
				// ignored.
				if (obj != null && obj.ToString().Trim().Length > 1)
				{
					Label lablel = this.WinStorage.LabelStorage.Labels[new Guid(obj.ToString())];
					if (lablel != null)
						appointment.Label = lablel;
				}

				// Links, Categories and Resources arrive as ArrayLists of keys. Each list is
				// cleared and rebuilt, skipping null and duplicate keys, so an empty list removes
				// every entry while a missing key leaves the list as it was.
				obj = aHash["Links"];
				if (obj != null)
				{

					ArrayList xnl = (ArrayList)obj;
					appointment.Links.Clear();
					for (int inodeIndex = 0; inodeIndex < xnl.Count; inodeIndex++)
					{
						object node = xnl[inodeIndex];
						if (node != null )
						{
							Contact contr = null;
							try
							{
								// Contact keys that raise KeyNotFoundException are dropped without
								// notice.
								contr = GetContactByIdOrIndex(node);
							}
							catch (KeyNotFoundException)
							{}
							if (contr != null)
							{
								if (appointment.Links.Contains(contr) == false)
									appointment.Links.Add(contr);
							}
						}
					}
				}

				obj = aHash["Categories"];
				if (obj != null)
				{

					ArrayList xnl = (ArrayList)obj;
					appointment.Categories.Clear();
					for (int inodeIndex = 0; inodeIndex < xnl.Count; inodeIndex++)
					{
						object node = xnl[inodeIndex];
						if (node != null )
						{
							// Unlike contacts, a category key that resolves to null ends the whole
							// request with an error object.
							Category contr = GetCategoryByIdOrIndex(node);
							if (contr != null)
							{
								if (appointment.Categories.Contains(contr) == false)
									appointment.Categories.Add(contr);
							}
							else
							{
								// This returns before EndEdit or the create step runs. The edit
								// of an existing appointment is cancelled first.
								if (id != "Generate")
									appointment.CancelEdit();
								return "{\"type_name\":\"error\",\"message\":\"can't update or create new appointment, Category not found " + QuoteJScriptString(node.ToString()) + "\"}";
							}
						}
					}
				}

				obj = aHash["Resources"];
				if (obj != null)
				{

					ArrayList xnl = (ArrayList)obj;
					appointment.Resources.Clear();
					for (int inodeIndex = 0; inodeIndex < xnl.Count; inodeIndex++)
					{
						object node = xnl[inodeIndex];
						if (node != null )
						{
							Resource contr = GetResourceByIdOrIndex(node);
							if (contr != null)
							{
								if (appointment.Resources.Contains(contr) == false)
									appointment.Resources.Add(contr);
							}
							else
							{
								if (id != "Generate")
									appointment.CancelEdit();
								return "{\"type_name\":\"error\",\"message\":\"can't update or create new appointment, Resource not found " + QuoteJScriptString(node.ToString()) + "\"}";
							}
						}
					}
				}

				// Uses the same rule as Label: a Guid string of more than one character, looked up
				// in StatusStorage.
				obj = aHash["BusyStatus"];
				if (obj != null && obj.ToString().Trim().Length > 1)
				{
					Status status = this.WinStorage.StatusStorage.Statuses[new Guid(obj.ToString())];
					if (status != null)
						appointment.BusyStatus = status;
				}

				obj = aHash["Private"];
				if (obj != null)
                    appointment.Private = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.StrToBool(obj.ToString());

				// The reminder details are read only when ReminderSet is sent and is true, so
				// switching the reminder off leaves them as they were.
				obj = aHash["ReminderSet"];
				if (obj != null)
				{
                    appointment.ReminderSet = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.StrToBool(obj.ToString());

					if (appointment.ReminderSet)
					{

						obj = aHash["ReminderOverrideDefault"];
						if (obj != null)
                            appointment.ReminderOverrideDefault = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.StrToBool(obj.ToString());
						obj = aHash["ReminderPlaySound"];
						if (obj != null)
                            appointment.ReminderPlaySound = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.StrToBool(obj.ToString());

						obj = aHash["ReminderTimeBeforeStart"];
						if (obj != null)
                            appointment.ReminderTimeBeforeStart = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDurationFromWeb(obj.ToString());

						obj = aHash["ReminderSoundFile"];
						if (obj != null)
							appointment.ReminderSoundFile = obj.ToString();
					}
				}

				// series flag
				if (seriesToUpdate && recurrenceWasClered == false)
				{

					// The pattern is rewritten only in series mode, only when no recurrence was
					// removed, and only when NewOrUpdatedRecurrencePattern_Changed parses as true.
					// The pattern itself arrives as a nested Hashtable.
					obj = aHash["NewOrUpdatedRecurrencePattern_Changed"];
					if (obj != null && bool.Parse(obj.ToString()))
					{
						obj = aHash["NewOrUpdatedRecurrencePattern"];
						if (obj != null)
						{
							Hashtable ht = (Hashtable)obj;

							// updateOrCreateRecurrencePattern returns an empty string, so this
							// adds no data to the reply.
							if (aStringBuilder.Length > 0)
								aStringBuilder.Append(",");
							aStringBuilder.Append(this.updateOrCreateRecurrencePattern(ht, appointment));
						}

					}
				}
				// An existing appointment commits with EndEdit. A new one must first pass
				// OnBeforeAppointmentCreate and is added only if not cancelled; if cancelled, a
				// warning is returned and nothing is stored.
				if (id != "Generate")
				{
					appointment.EndEdit();
				}
				else
				{
                    CancelableAppointmentEventArgs d0_1 = new CancelableAppointmentEventArgs(appointment);
					parentControl.OnBeforeAppointmentCreate(d0_1);

					if (d0_1.CancelEvent)
					{
                        return "{\"type_name\":\"warning\",\"message\":\"" + C1Localizer.GetString("Creating new appointment has been cancelled by server.") + "\"}";
					}

					this.WinStorage.AppointmentStorage.Appointments.Add(appointment);
				}

				// save changes:
				setChanged(StorageChangedId.AppointmentStorage);
				// The change is marked before the reply is built; for unbound appointments this
				// sets the save flag.
				if (aStringBuilder.Length > 0)
					aStringBuilder.Append(",");
                // For a series master, the reply lists every occurrence in the control's current
                // view range instead of the master itself. The data view is refreshed first so
                // that GetOccurrences sees the edit. Any other result is sent alone, with the
                // client's key as PreviousId.
                if (appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Master)
                {
                    DateTime dStart = parentControl.calculateViewStartDate(); DateTime dEnd = parentControl.calculateViewEndDate();
                    this.WinStorage.AppointmentStorage.ASPDataView_UpdateDataSourceView();
                    AppointmentList apl = parentControl.DataStorage.AppointmentStorage.Appointments.GetOccurrences(appointment, dStart, dEnd);

                    for (int ioccurences = 0; ioccurences < apl.Count; ioccurences ++)
                    {
                        if (ioccurences > 0)
                            aStringBuilder.Append(",");

                        aStringBuilder.Append(convertAppointmentForWeb(apl[ioccurences], ref aUsedRecurrencePatterns));
                    }
                }
                else
                    aStringBuilder.Append(this.convertAppointmentForWeb(appointment, id != "Generate" ? id.ToString() : null, ref aUsedRecurrencePatterns));

                return aStringBuilder.ToString();
			}
            // Reached when no appointment matched the key; the key is escaped before it is
            // embedded.
            return "{\"type_name\":\"error\",\"message\":\"can't update or create new appointment, id=" + QuoteJScriptString(id) + "\"}";
		}

		/// <summary>
		/// Edits the pattern of the series: for an occurrence, its master's pattern; otherwise the
		/// appointment's own pattern, marked dirty. Exceptions are cleared, then each property is
		/// set only when its key is present. Numbers go through int.Parse, booleans through
		/// bool.Parse, enums through the MisaVia converters, and dates and durations through
		/// MisaViaDataToWebHelper, so a malformed value throws.
		/// </summary>
		private string updateOrCreateRecurrencePattern(Hashtable aHashtable, Appointment ap)
		{
			RecurrencePattern rp = null;
			if (ap.ParentRecurrence != null)
			{
				rp = ap.ParentRecurrence.GetRecurrencePattern();
			}
			else
			{
				rp = ap.GetRecurrencePattern();
                rp.SetDirty(true);
			}
			if (rp == null)
				return "";

			rp.Exceptions.Clear();

			if (aHashtable["RecurrenceType"] != null)
			{
				rp.RecurrenceType = (RecurrenceTypeEnum)new C1.Web.UI.Controls.MisaVia.Common.Convertors.RecurrenceTypeEnumConverter().ConvertFrom(aHashtable["RecurrenceType"]);
			}
			if (aHashtable["Interval"] != null)
			{
				int intervalInt = int.Parse(aHashtable["Interval"].ToString());
				rp.Interval = intervalInt;
			}
			if (aHashtable["DayOfMonth"] != null)
			{
				int dayOfMonthInt = int.Parse(aHashtable["DayOfMonth"].ToString());
				rp.DayOfMonth = dayOfMonthInt;
			}
			if (aHashtable["MonthOfYear"] != null)
			{
				int monthOfYearInt = int.Parse(aHashtable["MonthOfYear"].ToString());
				rp.MonthOfYear = monthOfYearInt;
			}
			if (aHashtable["NoEndDate"] != null)
			{
				bool noEndDateBool = bool.Parse(aHashtable["NoEndDate"].ToString());
				rp.NoEndDate = noEndDateBool;
			}
			if (aHashtable["Instance"] != null)
			{
                rp.Instance = (WeekOfMonthEnum)new C1.Web.UI.Controls.MisaVia.Common.Convertors.WeekOfMonthEnumConverter().ConvertFrom(aHashtable["Instance"]);
			}
			if (aHashtable["PatternStartDate"]!=null)
			{
				string s = aHashtable["PatternStartDate"].ToString();
                rp.PatternStartDate = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDateTimeFromWeb(s);
			}
			if (aHashtable["PatternEndDate"] != null)
			{
				string s = aHashtable["PatternEndDate"].ToString();
                rp.PatternEndDate = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDateTimeFromWeb(s);
			}
			if (aHashtable["Occurrences"] != null)
			{
				int occ = int.Parse(aHashtable["Occurrences"].ToString());
				rp.Occurrences = occ;
			}
			if (aHashtable["StartTime"] != null)
			{
				string s = aHashtable["StartTime"].ToString();
                rp.StartTime = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDateTimeFromWeb(s);
			}
			if (aHashtable["Duration"] != null)
			{
				string dur = aHashtable["Duration"].ToString();
                rp.Duration = C1.Web.UI.Controls.MisaVia.Render.MisaViaDataToWebHelper.GetDurationFromWeb(dur);
			}
			if (aHashtable["DayOfWeekMask"] != null)
			{
				string dow = aHashtable["DayOfWeekMask"].ToString();
				rp.DayOfWeekMask = (WeekDaysEnum) new C1.Web.UI.Controls.MisaVia.Common.Convertors.WeekDaysEnumConverter().ConvertFrom(dow);
			}
			// Returns an empty string on every path.
			return "";
		}

		/// <summary>
		/// Handle delete appointment
		/// </summary>
		/// <param name="aId">Id of appointment to delete</param>
		/// <param name="aHash">Hashtable with id and fields to delete</param>
		/// <returns>
		/// Array of refreshed appointments and RecurrencePatterns (for case when it was series update), and warning message optionally
		/// </returns>
		internal string HandleDeleteAppointment(string aId, Hashtable aHash)
		{
			// Any failure during lookup, the event or the deletion is caught. KeyNotFoundException
			// counts as already deleted; any other exception becomes an error object carrying its
			// message.
			try
			{
				Appointment appt;
				// A delete_how of "series", matched with exact case unlike _editHow, resolves to
				// the stored series appointment rather than the dated occurrence.
				if (aHash != null && aHash["delete_how"]!=null && aHash["delete_how"].ToString() == "series")
				{
					appt = this.GetAppointmentByIdOrIndex(aId, true);
				}
				else
				{
					appt = this.GetAppointmentByIdOrIndex(aId);
				}

				if (appt != null)
				{
                    CancelableAppointmentEventArgs d0_1 = new CancelableAppointmentEventArgs(appt);
					// OnBeforeAppointmentDelete may cancel. In that case the appointment is sent
					// back so the client can restore it: for a master, its occurrences in the view
					// range; otherwise the single appointment under its old key. A warning
					// follows. A null map is passed, so no series are registered.
					parentControl.OnBeforeAppointmentDelete(d0_1);

					if (d0_1.CancelEvent)
					{
						Hashtable pUsedRecurrencePatterns = null;
						string resultString = "";
						if (appt.RecurrenceState == RecurrenceStateEnum.Master)
						{
							DateTime dStart = parentControl.calculateViewStartDate(); DateTime dEnd = parentControl.calculateViewEndDate();
							AppointmentList apl = parentControl.DataStorage.AppointmentStorage.Appointments.GetOccurrences(appt, dStart, dEnd);

							for (int ioccurences  = 0; ioccurences  < apl.Count; ioccurences ++)
							{
								if (ioccurences  > 0)
									resultString += ",";

								resultString += convertAppointmentForWeb(apl[ioccurences], ref pUsedRecurrencePatterns);
							}
						}
						else
						{
							resultString += convertAppointmentForWeb(appt, aId != "Generate" ? aId.ToString() : null, ref pUsedRecurrencePatterns);
						}

						resultString += ",{\"type_name\":\"warning\",\"message\":\"" + C1Localizer.GetString("Deleting appointment has been cancelled by server.") + "\"}";
						return resultString;
					}
					// After deletion, setChanged marks appointments as changed, and the reply is
					// the success object at the end of the method.
					appt.Delete();

					// save changes:
					setChanged(StorageChangedId.AppointmentStorage);
				}
				else
				{
					// A key that finds nothing is answered like a KeyNotFoundException, with a
					// success message saying the appointment was already deleted.
					return "{\"type_name\":\"success\",\"message\":\"(" + QuoteJScriptString(aId) + ") " + C1Localizer.GetString("already deleted") +"\"}";
				}
			}
            catch (KeyNotFoundException)
            {
                return "{\"type_name\":\"success\",\"message\":\"(" + QuoteJScriptString(aId) + ") " + C1Localizer.GetString("already deleted") +"\"}";
            }
			catch (Exception  e)
			{
				return "{\"type_name\":\"error\",\"message\":\"" + QuoteJScriptString(e.Message) + "\"}";
			}
			return "{\"type_name\":\"success\",\"message\":\"" + C1Localizer.GetString("Appointment deleted") + "\"}";
		}

		#endregion


		/// <summary>
		/// Helper method to save the information what storage has been changed and need to be updated.
		/// </summary>
		internal void setChanged(StorageChangedId aStorageId)
		{
			// Each storage id sets the save flag only when that storage is unbound, then returns,
			// and a change to a bound storage leaves the flag as it was. For example, a category
			// edit while CategoryStorage.BoundMode is true does nothing here.
			if (aStorageId == StorageChangedId.AppointmentStorage && 
				this.WinStorage.AppointmentStorage.BoundMode == false)
			{ __needSaveDataTofileValue = true; return; }

			if (aStorageId == StorageChangedId.CategoryStorage && 
				this.WinStorage.CategoryStorage.BoundMode == false)
			{ __needSaveDataTofileValue = true; return; }

			if (aStorageId == StorageChangedId.ResourceStorage && 
				this.WinStorage.ResourceStorage.BoundMode == false)
			{ __needSaveDataTofileValue = true; return; }

			if (aStorageId == StorageChangedId.ContactStorage && 
				this.WinStorage.ContactStorage.BoundMode == false)
			{ __needSaveDataTofileValue = true; return; }


			if (aStorageId == StorageChangedId.LabelStorage && 
				this.WinStorage.LabelStorage.BoundMode == false)
			{ __needSaveDataTofileValue = true; return; }

			if (aStorageId == StorageChangedId.StatusStorage && 
				this.WinStorage.StatusStorage.BoundMode == false)
			{ __needSaveDataTofileValue = true; return; }

		}


		/// <summary>
		/// Method to determine if we need to save data to control's ajax file.
		/// </summary>
		public bool IsNeedSaveDataToFile()
		{
			// True once an unbound storage has changed since the last Save or successful Load.
			return this.__needSaveDataTofileValue;
		}
	}
}
