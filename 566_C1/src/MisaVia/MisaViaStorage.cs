using MisaVia;
using System.Threading.Tasks;
using C1.Silverlight.Data;
using C1.Util.Localization;
using System;
using System.IO;
using System.Collections.Generic;
using C1.MisaVia;

namespace C1.MisaVia
{
	/// <summary>
	/// The <see cref="MisaViaStorage"/> class provides functionality for the <see cref="C1.Xaml.Schedule.MisaViar"/> control.
	/// </summary>
	public class MisaViaStorage : StorageComponent
	{
		/// <summary>
		/// Occurs when the storage finishes loading appointments.
		/// </summary>
		internal event EventHandler AppointmentsLoaded;
		/// <summary>
		/// Raises the <see cref="AppointmentsLoaded"/> event.
		/// </summary>
		internal void OnAppointmentsLoaded()
		{
			// Handlers receive null event args, so subscribers must not read them.
			if (AppointmentsLoaded != null)
				AppointmentsLoaded(this, null);
		}

		/// <summary>
		/// Occurs when the underlying system time changed (for example, by the user).
		/// </summary>
		internal event EventHandler SystemTimeChanged;
		/// <summary>
		/// Raises the <see cref="SystemTimeChanged"/> event.
		/// </summary>
		internal void OnSystemTimeChanged()
		{
			if (SystemTimeChanged != null)
				SystemTimeChanged(this, null);
		}


		#region internal and private members


		/// <summary>
		/// Initializes a new instance of the <see cref="MisaViaStorage"/> class.
		/// </summary>
		internal MisaViaStorage()
		{
			// Without a scheduler the storage is still fully built, and Scheduler then returns
			// null.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MisaViaStorage"/> class that is
		/// bound to the specified <see cref="C1.Xaml.Schedule.MisaViar"/>.
		/// </summary>
		/// <param name="scheduler">The <see cref="C1.Xaml.Schedule.MisaViar"/> instance.</param>
		internal MisaViaStorage(C1.Xaml.Schedule.MisaViar scheduler)
		{
			// The scheduler is assigned before InitializeComponent so the child storages created
			// there can reach it through this instance.
			_scheduler = scheduler;
			InitializeComponent();
		}

		#endregion


		#region ** properties

		/// <summary>
		/// Gets the <see cref="C1.Xaml.Schedule.MisaViar"/> instance that this storage instance attached to.
		/// </summary>
		public C1.Xaml.Schedule.MisaViar Scheduler
		{
			get { return _scheduler; }
		}

		/// <summary>
		/// Gets the <see cref="ContactStorage"/> object that provides resources storage operations for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.ContactStorage", "The ContactStorage object.")]
		public ContactStorage ContactStorage
		{
			get { return _contactStorage; }
		}

		/// <summary>
		/// Gets the <see cref="ContactStorage"/> object that provides owners storage operations for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.OwnerStorage", "The ContactStorage object to keep appointment owners.")]
		public ContactStorage OwnerStorage
		{
			get { return _ownerStorage; }
		}

		/// <summary>
		/// Gets the <see cref="AppointmentStorage"/> object that provides appointments storage operations
		/// for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.AppointmentStorage", "The AppointmentStorage object.")]
		public AppointmentStorage AppointmentStorage
		{
			get { return _appointmentStorage; }
		}

		/// <summary>
		/// Gets the <see cref="LabelStorage"/> object that provides labels storage operations
		/// for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.LabelStorage", "The LabelStorage object.")]
		public LabelStorage LabelStorage
		{
			get { return _labelStorage; }
		}

		/// <summary>
		/// Gets the <see cref="ResourceStorage"/> object that provides resources storage operations
		/// for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.ResourceStorage", "The ResourceStorage object.")]
		public ResourceStorage ResourceStorage
		{
			get { return _resourceStorage; }
		}

		/// <summary>
		/// Gets the <see cref="StatusStorage"/> object that provides statuses storage operations
		/// for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.StatusStorage", "The StatusStorage object.")]
		public StatusStorage StatusStorage
		{
			get { return _statusStorage; }
		}

		/// <summary>
		/// Gets the <see cref="CategoryStorage"/> object that provides categories storage operations
		/// for the <see cref="MisaViar"/> control. 
		/// </summary>
		[C1Description("Storage.CategoryStorage", "The CategoryStorage object.")]
		public CategoryStorage CategoryStorage
		{
			get { return _categoryStorage; }
		}


		/// <summary>
		/// Gets the <see cref="ReminderCollection"/> instance that represents colllection of reminders.
		/// </summary>
		public ReminderCollection Reminders
		{
			get { return _reminders; }
		}

		/// <summary>
		/// Gets the <see cref="ActionCollection"/> instance that represents a colllection of actions.
		/// </summary>
		public ActionCollection Actions
		{
			get { return _actions; }
		}
		#endregion

		#region internal properties

		/// <summary>
		/// Gets the calendar info.
		/// </summary>
		internal CalendarInfo Info
		{
			get { return _info; }
		}

		/// <summary>
		/// Gets cached information about days. 
		/// </summary>
		internal DayCollection Days
		{
			get { return _days; }
		}

		#endregion

		#region ** fields

		/// <summary>
		/// Readonly: a storage stays bound to one scheduler for its whole life.
		/// </summary>
		private readonly C1.Xaml.Schedule.MisaViar _scheduler;

		// storages
		private AppointmentStorage _appointmentStorage;
		private ResourceStorage _resourceStorage;
		private StatusStorage _statusStorage;
		private LabelStorage _labelStorage;
		private CategoryStorage _categoryStorage;
		private ContactStorage _contactStorage;
		private ContactStorage _ownerStorage;

		// other components
		private ActionCollection _actions;
		private ReminderCollection _reminders;

		private CalendarInfo _info;
		private DayCollection _days;

		#endregion

		/// <summary>
		/// Clears storage data.
		/// </summary>
		public void Clear()
		{
			// Cached day data is dropped first so no day keeps referring to appointments that are
			// about to be removed.
			_days.ClearAppointments();
			// Storages in bound mode take their data from an outside source and are left
			// untouched.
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

		#region ** import / export
		/// <summary>
		/// Exports data from the control to the specified stream asynchronously.
		/// </summary>
		/// <param name="stream">The stream to export data to.</param>
		/// <param name="format">The file format.</param>
		public async Task ExportAsync(Stream stream, FileFormatEnum format)
		{
			// Export runs on a thread-pool thread, so the stream must be writable from a thread
			// other than the caller's.
			await Task.Run(() => CreateExchanger(format).Export(stream));
		}

		/// <summary>
		/// Exports specified appointments from the control to the specified stream asynchronously.
		/// </summary>
		/// <param name="stream">The stream to export data to.</param>
		/// <param name="appointments">Appointments to export.</param>
		/// <param name="format">The file format.</param>
		public async Task ExportAsync(Stream stream, IList<Appointment> appointments, FileFormatEnum format)
		{
			// Only the given appointments are written; the rest of the storage is not read for
			// appointment data.
			await Task.Run(() => CreateExchanger(format).Export(stream, appointments));
		}


		/// <summary>
		/// Imports data from the specified stream asynchronously.
		/// </summary>
		/// <param name="stream">The stream to import data from.</param>
		/// <param name="format">The file format.</param>
		public async Task ImportAsync(Stream stream, FileFormatEnum format)
		{
			try
			{
				// Day updates are suspended for the whole import so the cache is rebuilt once
				// instead of per appointment.
				Days.BeginUpdate();
			  	// Unlike export, the exchanger's own async import runs on the caller's context.
			  	await CreateExchanger(format).ImportAsync(stream);
			}
			finally
			{
				// EndUpdate sits in finally so a failed import never leaves day updates suspended.
				Days.EndUpdate();
			}		  		
		}

		/// <summary>
		/// Creates the conversion utility to export data from the control or import data to it.
		/// </summary>
		/// <param name="format">The file format to convert data to.</param>
		/// <returns>The conversion utility.</returns>
		private MisaViaExchanger CreateExchanger(FileFormatEnum format)
		{
			MisaViaExchanger result = null;
			switch (format)
			{
				case FileFormatEnum.iCal:
					result = new ICalExchanger(this);
					break;
				case FileFormatEnum.XML:
					result = new XmlExchanger(this);
					break;
				default:
					// Only iCal and XML have exchangers; any other value throws before the stream
					// is touched.
					throw new ArgumentException(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.FormatNotSupported, format.ToString());
			}
			return result;
		}
		#endregion

		internal void Dispose()
		{
			// In design mode the child components are left as they are.
			if (!DesignMode)
			{
				_actions.Dispose();
				_reminders.Dispose();
				_resourceStorage.Dispose();
				_statusStorage.Dispose();
				_contactStorage.Dispose();
				_ownerStorage.Dispose();
				_labelStorage.Dispose();
				_categoryStorage.Dispose();
				_appointmentStorage.Dispose();
			}
		}

		/// <summary>
		/// Every collection the appointment storage depends on is created first, because its
		/// constructor takes them directly; the day cache is linked to the appointments last, once
		/// they exist.
		/// </summary>
		private void InitializeComponent()
		{
			// create all internal components
			_reminders = new ReminderCollection();
			_actions = new ActionCollection();

			_info = new CalendarInfo();
			_days = new DayCollection(_info);
		  
			_resourceStorage = new ResourceStorage(this);
			_statusStorage = new StatusStorage(this);
			_contactStorage = new ContactStorage(this);
			_ownerStorage = new ContactStorage(this);
			_labelStorage = new LabelStorage(this);
			_categoryStorage = new CategoryStorage(this);
		  
			_appointmentStorage = new AppointmentStorage(this, _reminders, _statusStorage.Statuses, _labelStorage.Labels,
				_categoryStorage.Categories, _resourceStorage.Resources, _contactStorage.Contacts, _ownerStorage.Contacts,
				_info, _actions);

			_days._parentCollection = _appointmentStorage.Appointments;
		}
	}
}
