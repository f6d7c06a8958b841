using System;
using System.ComponentModel;
using C1.MisaVia;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// The scheduler's settings.
	/// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
	public class MisaViaSettings : Component
	{
	    #region fields

        /// <summary>
        /// Plain fields with no change notification; a new value is picked up only when other code
        /// next reads the property.
        /// </summary>
        private bool _allowContactsEditing;
        private bool _allowContactsMultiSelection;
        private bool _allowResourcesEditing;
        private bool _allowResourcesMultiSelection;
        private bool _allowCategoriesEditing;
        private bool _allowCategoriesMultiSelection;
        private TimeSpan _firstVisibleTime;
        private bool _autoScrollToFirstAppointment;
        private bool _setReminder;
        private TimeSpan _reminderTimeBeforeStart;
        private FileFormatEnum _defaultFileFormat;

	    #endregion fields

		/// <summary>
		/// Initialize a new instance of MisaViaSettings class.
		/// </summary>
		public MisaViaSettings()
		{
            // Each default here matches the DefaultValue attribute on its property; change both
            // together, or the designer will treat the new default as a changed value and
            // serialize it.
            AllowContactsEditing = true;
            AllowContactsMultiSelection = true;
            AllowResourcesEditing = true;
            AllowResourcesMultiSelection = true;
            AllowCategoriesEditing = true;
            AllowCategoriesMultiSelection = true;
            // TimeSpan.Zero; the attribute below records it as "0:00:00", so the view starts at
            // midnight unless changed.
            FirstVisibleTime = TimeSpan.FromMinutes(0);
            AutoScrollToFirstAppointment = false;
            // 15 minutes, matching "0:15:00" on the property; it applies only while SetReminder is
            // true.
            ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
            // Set after ReminderTimeBeforeStart, but the setters only store values, so the order
            // of these assignments has no effect.
            SetReminder = true;
            // The DefaultValue attribute names this member by the string "XML"; renaming the enum
            // member breaks that attribute.
            DefaultFileFormat = FileFormatEnum.XML;
		}

        /// <summary>
        /// Determines whether end-user has permission to edit Contacts.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("AllowContactsEditing", "Determines whether end-user has permission to edit Contacts.")]
        [C1Category("Behavior")]
        public bool AllowContactsEditing
        {
            get { return _allowContactsEditing; }
            set { _allowContactsEditing = value; }
        }

        /// <summary>
        /// Determines whether multiple Contact objects might be assigned to the single Appointment object.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
        [C1Category("Behavior")]
        public bool AllowContactsMultiSelection
        {
            get { return _allowContactsMultiSelection; }
            set { _allowContactsMultiSelection = value; }
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Resources.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
        [C1Category("Behavior")]
        public bool AllowResourcesEditing
        {
            get { return _allowResourcesEditing; }
            set { _allowResourcesEditing = value; }
        }

        /// <summary>
        /// Determines whether multiple Resource objects might be assigned to the single Appointment object.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
        [C1Category("Behavior")]
        public bool AllowResourcesMultiSelection
        {
            get { return _allowResourcesMultiSelection; }
            set { _allowResourcesMultiSelection = value; }
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Categories.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
        [C1Category("Behavior")]
        public bool AllowCategoriesEditing
        {
            get { return _allowCategoriesEditing; }
            set { _allowCategoriesEditing = value; }
        }

        /// <summary>
        /// Determines whether multiple Category objects might be assigned to the single Appointment object.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
        [C1Category("Behavior")]
        public bool AllowCategoriesMultiSelection
        {
            get { return _allowCategoriesMultiSelection; }
            set { _allowCategoriesMultiSelection = value; }
        }

        /// <summary>
        /// The first visible time.
        /// </summary>
        [DefaultValue(typeof(TimeSpan), "0:00:00")]
        [C1Description("FirstVisibleTime", "The first visible time.")]
        [C1Category("Behavior")]
        public TimeSpan FirstVisibleTime
        {
            // Stored without validation, so values of a day or more, or negative values, pass
            // through to whatever code reads this.
            get { return _firstVisibleTime; }
            set { _firstVisibleTime = value; }
        }

        /// <summary>
        /// Determines whether control scrolls itself to the first appointment in a view. 
        /// </summary>
        [DefaultValue(false)]
        [C1Description("AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
        [C1Category("Behavior")]
        public bool AutoScrollToFirstAppointment
        {
            // Defaults to false, so unless this is set the view opens at FirstVisibleTime rather
            // than at an appointment.
            get { return _autoScrollToFirstAppointment; }
            set { _autoScrollToFirstAppointment = value; }
        }

        /// <summary>
        /// Determines whether reminder should be set for the newly created appointments.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
        [C1Category("Behavior")]
        public bool SetReminder
        {
            get { return _setReminder; }
            set { _setReminder = value; }
        }
        
        /// <summary>
        /// The default value for the Appointment.ReminderTimeBeforeStart property.
        /// </summary>
        [DefaultValue(typeof(TimeSpan), "0:15:00")]
        [C1Description("ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
        [C1Category("Behavior")]
        public TimeSpan ReminderTimeBeforeStart
        {
            // No range check: zero or negative spans are stored as given.
            get { return _reminderTimeBeforeStart; }
            set { _reminderTimeBeforeStart = value; }
        }

        /// <summary>
        /// The default file format for import and export operations.
        /// </summary>
        [C1Description("DefaultFileFormat", "The default file format for import and export operations.")]
        [DefaultValue(typeof(FileFormatEnum), "XML")]
        [C1Category("Behavior")]
        public FileFormatEnum DefaultFileFormat
        {
            // Read as the format to use when an import or export operation is given none.
            get { return _defaultFileFormat; }
            set { _defaultFileFormat = value; }
        }

	}
}
