namespace C1.MisaVia
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Security;
	using System.Security.Permissions;
	using C1.Win.MisaVia.Localization;

	/// <summary>
	/// Represents a collection of <see cref="BasePersistableObject"/> objects in the appointment schedule.
	/// </summary>
	[DesignerCategory("Data")]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class MisaViaStorage : StorageComponent
	{
		/// <summary>
		/// Guards timeChanged against running again while it is still running.
		/// </summary>
		private bool isInTimeChanging;
		private IContainer components;
		private AppointmentStorage appointmentStorage;
		private ResourceStorage resourceStorage;
		private StatusStorage statusStorage;
		private LabelStorage labelStorage;
		private CategoryStorage categoryStorage;
		private ContactStorage contactStorage;
		private ContactStorage ownerStorage;
		private ActionCollection actions;
		private ReminderCollection reminders;
		private CalendarInfo calInfo;
		private DayCollection days;

		internal event EventHandler AppointmentsLoaded;

		internal void RaiseAppointmentsLoaded()
		{
			if (AppointmentsLoaded != null)
			{
				AppointmentsLoaded(this, null);
			}
		}
#region SystemTimeChanged

		internal event EventHandler SystemTimeChanged;

		internal void RaiseSystemTimeChanged()
		{
			if (SystemTimeChanged != null)
			{
				SystemTimeChanged(this, null);
			}
		}

#endregion

		internal MisaViaStorage()
		{
			this.InitializeComponent();
			// All child storages are sited on this component, so their DesignMode and Container
			// come from its ISite members.
			this.appointmentStorage.Site = resourceStorage.Site = statusStorage.Site = this.labelStorage.Site = this.categoryStorage.Site = this.contactStorage.Site = this.ownerStorage.Site = this;
			// The system clock handler is attached only at runtime. Dispose detaches it under the
			// same condition, because SystemEvents would otherwise keep this storage reachable.
			if (!this.DesignMode)
			{
				this.HookupSystemEvents();
			}
		}

		#region Storages
		/// <summary>
		/// Gets the <see cref="ContactStorage"/> object that allows programmatic control over implementation.
		/// </summary>
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Storage.ContactStorage", "The ContactStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContactStorage ContactStorage
		{
			get
			{
				return this.contactStorage;
			}
		}

		/// <summary>
		/// Gets the <see cref="ContactStorage"/> object responsible for storing appointment owners.
		/// </summary>
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Storage.OwnerStorage", "The ContactStorage object to keep appointment owners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContactStorage OwnerStorage
		{
			get
			{
				return this.ownerStorage;
			}
		}

		/// <summary>
		/// Gets the <see cref="AppointmentStorage"/> object that allows programmatic control over implementation.
		/// </summary>
		[C1Description("Storage.AppointmentStorage", "The AppointmentStorage object.")]
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AppointmentStorage AppointmentStorage
		{
			get
			{
				return appointmentStorage;
			}
		}

		/// <summary>
		/// Gets the <see cref="LabelStorage"/> object that allows programmatic control over implementation.
		/// </summary>
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Storage.LabelStorage", "The LabelStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LabelStorage LabelStorage
		{
			get
			{
				return this.labelStorage;
			}
		}

		/// <summary>
		/// Gets the <see cref="ResourceStorage"/> object that allows programmatic control over implementation.
		/// </summary>
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Storage.ResourceStorage", "The ResourceStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ResourceStorage ResourceStorage
		{
			get
			{
				return resourceStorage;
			}
		}

		/// <summary>
		/// Gets the <see cref="StatusStorage"/> object that allows programmatic control over implementation.
		/// </summary>
		[C1Description("Storage.StatusStorage", "The StatusStorage object.")]
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StatusStorage StatusStorage
		{
			get
			{
				return this.statusStorage;
			}
		}

		/// <summary>
		/// Gets the <see cref="CategoryStorage"/> object that allows programmatic control over implementation.
		/// </summary>
		[EditorAttribute(typeof(C1.Win.MisaVia.Design.StorageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Storage.CategoryStorage", "The CategoryStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CategoryStorage CategoryStorage
		{
			get
			{
				return this.categoryStorage;
			}
		}
		#endregion

		/// <summary>
		/// Gets the <see cref="ReminderCollection"/> object that stores appointment reminders.
		/// </summary>
		[Browsable(false)]
		public ReminderCollection Reminders
		{
			get
			{
				return reminders;
			}
		}

		/// <summary>
		/// Gets the <see cref="ActionCollection"/> object that stores appointment actions.
		/// </summary>
		[Browsable(false)]
		public ActionCollection Actions
		{
			get
			{
				return actions;
			}
		}

		internal CalendarInfo Info
		{
			get
			{
				return calInfo;
			}
		}

		internal DayCollection Days
		{
			get
			{
				return days;
			}
		}

		#region MisaViaStorage implementation
		/// <summary>
		/// Runs on SystemEvents.TimeChanged. Culture caches are cleared first so anything
		/// recomputed afterwards sees the new settings. With UTC dates, appointment bindings are
		/// reset so the values are read again.
		/// </summary>
		private void timeChanged(object sender, EventArgs e)
		{
			if (this.isInTimeChanging)
			{
				return;
			}
			this.isInTimeChanging = true;
			CalendarInfo.Culture.ClearCachedData();
			Info.CultureInfo.ClearCachedData();

			if (this.calInfo.DateTimeKind == DateTimeKind.Utc)
			{
				this.appointmentStorage.ResetBindings(false);
			}

			this.appointmentStorage.Appointments.a(false);
			this.reminders.a();
			this.actions.a();
			this.RaiseSystemTimeChanged();

			this.isInTimeChanging = false;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Clears the storage.
		/// </summary>
		public void Clear()
		{
			// Days are cleared first. Bound storages are left alone because their contents come
			// from the source. Categories, labels and statuses return to their defaults rather
			// than to empty.
			this.days.ClearAppointments();
			if (!appointmentStorage.BoundMode)
			{
				appointmentStorage.Appointments.Clear();
			}
			if (!categoryStorage.BoundMode)
			{
				categoryStorage.Categories.LoadDefaults();
			}
			if (!contactStorage.BoundMode)
			{
				contactStorage.Contacts.Clear();
			}
			if (!ownerStorage.BoundMode)
			{
				ownerStorage.Contacts.Clear();
			}
			if (!labelStorage.BoundMode)
			{
				labelStorage.Labels.LoadDefaults();
			}
			if (!resourceStorage.BoundMode)
			{
				resourceStorage.Resources.Clear();
			}
			if (!statusStorage.BoundMode)
			{
				statusStorage.Statuses.LoadDefaults();
			}
		}

		#region Export
		/// <summary>
		/// Saves appointments to the string in specified format.
		/// </summary>
		/// <param name="path">Path to the output file.</param>
		/// <param name="format">The format of file.</param>
		public void Export(string path, FileFormatEnum format)
		{
			GetFileFormat(format).SaveToFile(path);
		}

		/// <summary>
		/// Saves appointments to the stream in specified format.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		/// <param name="format">The format of file.</param>
		public void Export(Stream stream, FileFormatEnum format)
		{
			GetFileFormat(format).ExportToStream(stream);
		}

		/// <summary>
		/// Saves appointments to the string in specified format.
		/// </summary>
		/// <param name="path">Path to the output file.</param>
		/// <param name="appointments">The list of appointments to save.</param>
		/// <param name="format">The format of file.</param>
		public void Export(string path, IList<Appointment> appointments, FileFormatEnum format)
		{
			GetFileFormat(format).ExportAppointmentsToFile(path, appointments);
		}

		/// <summary>
		/// Saves appointments to the stream in specified format.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		/// <param name="appointments">The list of appointments to save.</param>
		/// <param name="format">The format of file.</param>
		public void Export(Stream stream, IList<Appointment> appointments, FileFormatEnum format)
		{
			GetFileFormat(format).ExportAppointmentsToStream(stream, appointments);
		}
		#endregion

		#region Import
		/// <summary>
		/// Loads appointments from the string in specified format.
		/// </summary>
		/// <param name="path">Path to the input file.</param>
		/// <param name="format">The format of file.</param>
		public void Import(string path, FileFormatEnum format)
		{
			try
			{
				// Day notifications stay suspended for the whole import and resume in finally,
				// even when the import throws.
				this.days.SuspendNotifications();
				GetFileFormat(format).ImportFromFile(path);
			}
			finally
			{
				this.days.ResumeNotifications();
			}
		}

		/// <summary>
		/// Loads appointments from the stream in specified format.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <param name="format">The format of file.</param>
		public void Import(Stream stream, FileFormatEnum format)
		{
			try
			{
				this.days.SuspendNotifications();
				GetFileFormat(format).ImportFromStream(stream);
			}
			finally
			{
				this.days.ResumeNotifications();
			}
		}
		#endregion

        /// <summary>
        /// A new serializer is created on every call. An unknown format throws ArgumentException
        /// with a message in the calendar culture and the format's name as the parameter name.
        /// </summary>
        private StorageSerializerBase GetFileFormat(FileFormatEnum format)
        {
            StorageSerializerBase fileFormat = null;
            switch (format)
            {
                case FileFormatEnum.iCal:
                    {
						fileFormat = new ICalFormatHandler(this);
                    }
                    break;
                case FileFormatEnum.XML:
                    {
						fileFormat = new XmlStorageFormat(this);
                    }
                    break;
                case FileFormatEnum.Binary:
                    {
						fileFormat = new BinaryStorageSerializer(this);
                    }
                    break;
                default:
                    {
						throw new ArgumentException(Strings.MisaVia.Exceptions.Item("FormatNotSupported", calInfo.CultureInfo), format.ToString());
                    }
            }
            return fileFormat;
        }

		/// <summary>
		/// Any exception from Demand, not just a security one, yields false.
		/// </summary>
		internal static bool CanDemand(CodeAccessPermission p)
		{
			try
			{
				p.Demand();
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="MisaViaStorage"/>
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				// Children are disposed only at runtime. The clock handler is detached first so it
				// cannot run on disposed collections, and the appointment storage goes last
				// because it was built from the others' collections.
				if (!this.DesignMode)
				{
					this.UnHookSystemEvents();
					this.actions.Dispose();
					this.reminders.Dispose();
					this.resourceStorage.Dispose();
					this.statusStorage.Dispose();
					this.contactStorage.Dispose();
					this.ownerStorage.Dispose();
					this.labelStorage.Dispose();
					this.categoryStorage.Dispose();
					this.appointmentStorage.Dispose();

					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void HookupSystemEvents()
		{
			Microsoft.Win32.SystemEvents.TimeChanged += this.timeChanged;
		}

		private void UnHookSystemEvents()
		{
			Microsoft.Win32.SystemEvents.TimeChanged -= this.timeChanged;
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Order matters: calInfo precedes days, every other storage precedes appointmentStorage,
		/// whose constructor takes their collections, and days gets the appointments last.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.reminders = new ReminderCollection();
			this.actions = new ActionCollection();
			this.calInfo = new CalendarInfo();
			this.days = new DayCollection(this.calInfo);
			resourceStorage = new ResourceStorage(this);
			statusStorage = new StatusStorage(this);
			contactStorage = new ContactStorage(this);
			ownerStorage = new ContactStorage(this);
			labelStorage = new LabelStorage(this);
			categoryStorage = new CategoryStorage(this);
			appointmentStorage = new AppointmentStorage(this, reminders, statusStorage.Statuses, labelStorage.Labels, categoryStorage.Categories, resourceStorage.Resources, contactStorage.Contacts, ownerStorage.Contacts, calInfo, actions);
			this.days.appointments = appointmentStorage.Appointments;
		}
		#endregion
		
	}
}
