using System;
using System.IO;
using System.Security;
using Microsoft.Win32;
using System.ComponentModel;
using C1.Win.MisaVia.Localization;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing.Design;

namespace C1.MisaVia
{
	/// <summary>
	/// Provides a host for underlying data storage and gives to developer a 
	/// single way to manage appointments, categories, contacts, labels, resources, and statuses.
	/// </summary>
	/// <remarks>
	/// <para>You should use this component to work with scheduling data.</para>
	/// <para>MisaVia has a collection of categories, contacts, labels, resources, 
	/// and statuses.</para>
	/// </remarks>
	[DesignerCategory("Data")]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class MisaViaStorage : StorageComponent
	{
		private IContainer components = null;
		private AppointmentStorage _appointmentStorage;
		private ResourceStorage _resourceStorage;
		private StatusStorage _statusStorage;
		private LabelStorage _labelStorage;
		private CategoryStorage _categoryStorage;
		private ContactStorage _contactStorage;
		private ContactStorage _ownerStorage;
		private ActionCollection _actions;
		private ReminderCollection _reminders;
		private CalendarInfo _info;
		private DayCollection _days;

		private EventHandler ItemsLoaded;
		internal event EventHandler AppointmentsLoaded
		{
			add
			{
				// This is a lock-free add that retries until no other thread has replaced the
				// delegate between the read and the CompareExchange.
				EventHandler handler = ItemsLoaded;
				EventHandler onceRef;
				do
				{
					onceRef = handler;
					EventHandler newItem = (EventHandler)Delegate.Combine(onceRef, value);
					handler = System.Threading.Interlocked.CompareExchange(ref ItemsLoaded, newItem, onceRef);
				}
				while (handler != onceRef);
			}
			remove
			{
				EventHandler handler = ItemsLoaded;
				EventHandler onceRef;
				do
				{
					onceRef = handler;
					EventHandler newItem = (EventHandler)Delegate.Remove(onceRef, value);
					handler = System.Threading.Interlocked.CompareExchange(ref ItemsLoaded, newItem, onceRef);
				}
				while (handler != onceRef);
			}
		}

		internal void OnAppointmentsLoaded()
		{
			// Handlers receive null event arguments, not EventArgs.Empty.
			if (ItemsLoaded != null)
				ItemsLoaded(this, null);
		}

		private EventHandler ScheduleSystemTimeChanged;
		internal event EventHandler SystemTimeChanged
		{
			add
			{
				EventHandler handler = ScheduleSystemTimeChanged;
				EventHandler onceRef;
				do
				{
					onceRef = handler;
					EventHandler newItem =(EventHandler) Delegate.Combine(onceRef, value);
					handler = System.Threading.Interlocked.CompareExchange(ref ScheduleSystemTimeChanged, newItem, onceRef);
				}
				while (handler != onceRef);
			}
			remove
			{
				EventHandler handler = ScheduleSystemTimeChanged;
				EventHandler onceRef;
				do
				{
					onceRef = handler;
					EventHandler newItem = (EventHandler)Delegate.Remove(onceRef, value);
					handler = System.Threading.Interlocked.CompareExchange(ref ScheduleSystemTimeChanged, newItem, onceRef);
				}
				while (handler != onceRef);
			}
		}

		internal void OnSystemTimeChanged()
		{
			// Handlers receive null event arguments, not EventArgs.Empty.
			if (ScheduleSystemTimeChanged != null)
				ScheduleSystemTimeChanged(this, null);
		}

		internal MisaViaStorage()
		{
			// InitializeComponent must run first, because it creates every child storage that is
			// sited below.
			InitializeComponent();

			_ownerStorage.Site = this;
			_contactStorage.Site = this;
			_categoryStorage.Site = this;
			_labelStorage.Site = this;
			_statusStorage.Site = this;
			_resourceStorage.Site = this;
			_appointmentStorage.Site = this;
			
			// The time-change subscription is skipped at design time. Dispose unsubscribes under
			// the same DesignMode condition, so the two stay paired.
			if (!DesignMode)
				SubscribeEvents();
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.ContactStorage"/> object for underlying <see cref="MisaViaStorage"/>.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.ContactStorage", "The ContactStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContactStorage ContactStorage
		{
			get
			{
				return _contactStorage;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.ContactStorage"/> object to store appointment owners.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.OwnerStorage", "The ContactStorage object to keep appointment owners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContactStorage OwnerStorage
		{
			get
			{
				return _ownerStorage;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.AppointmentStorage"/> object for underlying <see cref="MisaViaStorage"/>.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.AppointmentStorage", "The AppointmentStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AppointmentStorage AppointmentStorage
		{
			get
			{
				return _appointmentStorage;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.LabelStorage"/> object for underlying <see cref="MisaViaStorage"/>.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.LabelStorage", "The LabelStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LabelStorage LabelStorage
		{
			get
			{
				return _labelStorage;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.ResourceStorage"/> object for underlying <see cref="MisaViaStorage"/>.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.ResourceStorage", "The ResourceStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ResourceStorage ResourceStorage
		{
			get
			{
				return _resourceStorage;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.StatusStorage"/> object for underlying <see cref="MisaViaStorage"/>.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.StatusStorage", "The StatusStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StatusStorage StatusStorage
		{
			get
			{
				return _statusStorage;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1.MisaVia.CategoryStorage"/> object for underlying <see cref="MisaViaStorage"/>.
		/// </summary>
		[Editor("C1.Win.MisaVia.Design.StorageEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[C1Description("Storage.CategoryStorage", "The CategoryStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CategoryStorage CategoryStorage
		{
			get
			{
				return _categoryStorage;
			}
		}

		/// <summary>
		/// Returns the ReminderCollection object with reminders added to storage.
		/// </summary>
		[Browsable(false)]
		public ReminderCollection Reminders
		{
			get
			{
				return _reminders;
			}
		}

		/// <summary>
		/// Returns the ActionCollection object with actions added to storage.
		/// </summary>
		[Browsable(false)]
		public ActionCollection Actions
		{
			get
			{
				return _actions;
			}
		}

		internal CalendarInfo Info
		{
			get
			{
				return _info;
			}
		}

		internal DayCollection Days
		{
			get
			{
				return _days;
			}
		}

		private bool timeChangedInProcess;
		void SystemEvents_TimeChanged(object sender, EventArgs e)
		{
			// The flag stops a nested run while a previous time change is still being processed.
			if (timeChangedInProcess)
				return;
			timeChangedInProcess = true;

			// Clears cached culture and local time zone data so later date conversions use the new
			// system settings.
			CalendarInfo.Culture.ClearCachedData();
			Info.CultureInfo.ClearCachedData();

			if (_info.DateTimeKind == DateTimeKind.Utc)
				// this will force resetting appointments start, end and subject values (during ResetBindings below)
				_appointmentStorage.ResetBindings(false);

			// in datasource collection sorted by start time, this will reset appointments sorting order
			_appointmentStorage.Appointments.RefreshData(false);
			// Reminders and actions are recomputed against the new clock before listeners are
			// notified.
			_reminders.UpdateAll();
			_actions.UpdateAll();

			// Listeners run last, after appointments, reminders and actions are refreshed.
			OnSystemTimeChanged();
			timeChangedInProcess = false;
		}

		/// <summary>
		/// Clears the contents of the storage collections.
		/// </summary>
		public void Clear()
		{
			// Day data is always cleared. Bound storages are left to their data sources.
			// Categories, labels and statuses are reset to defaults instead of emptied.
			_days.ClearAppointments();
			if (!_appointmentStorage.BoundMode)
				_appointmentStorage.Appointments.Clear();

			if (!_categoryStorage.BoundMode)
				_categoryStorage.Categories.LoadDefaults();

			if (!_contactStorage.BoundMode)
				_contactStorage.Contacts.Clear();

			if (!_ownerStorage.BoundMode)
				_ownerStorage.Contacts.Clear();

			if (!_labelStorage.BoundMode)
				_labelStorage.Labels.LoadDefaults();

			if (!_resourceStorage.BoundMode)
				_resourceStorage.Resources.Clear();

			if (!_statusStorage.BoundMode)
				_statusStorage.Statuses.LoadDefaults();
		}

		/// <summary>
		/// Exports schedule data to a specified path in a format specified.
		/// </summary>
		/// <param name="path">The file specification to which to export schedule.</param>
		/// <param name="format">The <see cref="C1.MisaVia.FileFormatEnum"/> value specified file format used to export.</param>
		public void Export(string path, FileFormatEnum format)
		{
			GetExchanger(format).Export(path);
		}

		/// <summary>
		/// Exports schedule data to a specified stream in a format specified.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to which to export schedule.</param>
		/// <param name="format">The <see cref="C1.MisaVia.FileFormatEnum"/> value specified file format used to export.</param>
		public void Export(Stream stream, FileFormatEnum format)
		{
			GetExchanger(format).Export(stream);
		}

		/// <summary>
		/// Exports specified <see cref="C1.MisaVia.Appointment"/> objects to a specified path in a format specified.
		/// </summary>
		/// <param name="path">The file specification to which to export schedule.</param>
		/// <param name="appointments">The collection of <see cref="C1.MisaVia.Appointment"/> objects to export.</param>
		/// <param name="format">The <see cref="C1.MisaVia.FileFormatEnum"/> value specified file format used to export.</param>
		public void Export(string path, IList<Appointment> appointments, FileFormatEnum format)
		{
			GetExchanger(format).Export(path, appointments);
		}

		/// <summary>
		/// Exports specified <see cref="C1.MisaVia.Appointment"/> objects to a specified stream in a format specified.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to which to export schedule.</param>
		/// <param name="appointments">The collection of <see cref="C1.MisaVia.Appointment"/> objects to export.</param>
		/// <param name="format">The <see cref="C1.MisaVia.FileFormatEnum"/> value specified file format used to export.</param>
		public void Export(Stream stream, IList<Appointment> appointments, FileFormatEnum format)
		{
			GetExchanger(format).Export(stream, appointments);
		}

		/// <summary>
		/// Imports storage's data from a specified path in a format specified.
		/// </summary>
		/// <param name="path">The file specification from which to import storage.</param>
		/// <param name="format"><see cref="FileFormatEnum"/> value specified file format used to import.</param>
		public void Import(string path, FileFormatEnum format)
		{
			try
			{
				// Day updates are batched for the whole import. EndUpdate runs in the finally
				// block even if the import throws.
				_days.BeginUpdate();
				GetExchanger(format).Import(path);
			}
			finally
			{
				_days.EndUpdate();
			}
		}

		/// <summary>
		/// Imports storage's data from a specified stream in a format specified.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> from which to import storage.</param>
		/// <param name="format"><see cref="FileFormatEnum"/> value specified file format used to import.</param>
		public void Import(Stream stream, FileFormatEnum format)
		{
			try
			{
				// Day updates are batched for the whole import. EndUpdate runs in the finally
				// block even if the import throws.
				_days.BeginUpdate();
				GetExchanger(format).Import(stream);
			}
			finally
			{
				_days.EndUpdate();
			}
		}

		/// <summary>
		/// A new exchanger is created for every call; none is cached.
		/// </summary>
		// registers the reminders and actions of the appointments (after an import)
		internal void SetReminders()
		{
			_appointmentStorage.Appointments.RefreshData(true);
		}

		private MisaViaExchanger GetExchanger(FileFormatEnum format)
		{
			MisaViaExchanger exchanger = null;
			switch (format)
			{
				case FileFormatEnum.iCal:
					exchanger = new ICalExchanger(this);
					break;
				case FileFormatEnum.XML:
					exchanger = new XmlExchanger(this);
					break;
				case FileFormatEnum.Binary:
					exchanger = new BinaryExchanger(this);
					break;
				default:
					// An unsupported value throws ArgumentException with a localized message, and
					// the format name is passed as the parameter name.
					throw new ArgumentException(C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.Item("FormatNotSupported", _info.CultureInfo), format.ToString());
			}
			return exchanger;
		}

		internal static bool IsPermissionGranted(CodeAccessPermission requestedPermission)
		{
			try
			{
				// Any exception from Demand, not only SecurityException, is reported as false.
				requestedPermission.Demand();
				return true;
			}
			catch 
			{
				return false;
			}
		}

		/// <summary>
		/// Releases the resources used by the storage component.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// SystemEvents is static and keeps a reference to the TimeChanged handler.
			// Unsubscribing first keeps a disposed storage from staying reachable and handling
			// time changes.
			if (disposing && components != null && !DesignMode)
			{
				UnsubscribeEvents();
				_actions.Dispose();
				_reminders.Dispose();
				_resourceStorage.Dispose();
				_statusStorage.Dispose();
				_contactStorage.Dispose();
				_ownerStorage.Dispose();
				_labelStorage.Dispose();
				_categoryStorage.Dispose();
				_appointmentStorage.Dispose();
				components.Dispose();
				
			}
			// The base class is always disposed, even when the child cleanup is skipped.
			base.Dispose( disposing );
		}

		#region Init / Dispose

		void SubscribeEvents()
		{
			SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);						
		}

		void UnsubscribeEvents()
		{
			SystemEvents.TimeChanged -= new EventHandler(SystemEvents_TimeChanged);
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this._reminders = new ReminderCollection();
			this._actions = new ActionCollection();
			this._info = new CalendarInfo();
			this._days = new DayCollection(this._info);
			this._resourceStorage = new ResourceStorage(this);
			this._statusStorage = new StatusStorage(this);
			this._contactStorage = new ContactStorage(this);
			this._ownerStorage = new ContactStorage(this);
			this._labelStorage = new LabelStorage(this);
			this._categoryStorage = new CategoryStorage(this);
			this._appointmentStorage = new AppointmentStorage(this, this._reminders, this._statusStorage.Statuses, this._labelStorage.Labels, this._categoryStorage.Categories, this._resourceStorage.Resources, this._contactStorage.Contacts, this._ownerStorage.Contacts, this._info, this._actions);
			this._days._parentCollection = this._appointmentStorage.Appointments;
		}

		#endregion
	}
}
