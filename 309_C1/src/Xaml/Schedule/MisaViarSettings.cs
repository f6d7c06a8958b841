using System;
using Windows.UI.Xaml;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Options that define some of the behavior of the MisaViar control.
    /// </summary>
    public class MisaViarSettings : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the MisaViarSettings class.
        /// </summary>
        public MisaViarSettings()
        {
            // These initial values match the DefaultValue attributes below, except
            // FirstVisibleTime, which has none and starts at midnight.
            this.AllowContactsEditing = true;
            this.AllowContactsMultiSelection = true;
            this.AllowResourcesEditing = true;
            this.AllowResourcesMultiSelection = true;
            this.AllowCategoriesEditing = true;
            this.AllowCategoriesMultiSelection = true;
            this.FirstVisibleTime = TimeSpan.FromMinutes(0);
            this.AutoScrollToFirstAppointment = false;
            this.SetReminder = true;
            // Fifteen minutes matches the "0:15:00" DefaultValue declared on the property.
            this.ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
            this.ShowReminderDialog = false;
        }

        /// <summary>
        /// Determines whether reminder message dialog is displayed.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool ShowReminderDialog
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Contacts.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowContactsEditing", "Determines whether end-user has permission to edit Contacts.")]
        public bool AllowContactsEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether multiple Contact objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowContactsMultiSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Resources.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
        [DefaultValue(true)]
        public bool AllowResourcesEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether multiple Resource objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowResourcesMultiSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Categories.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
        [DefaultValue(true)]
        public bool AllowCategoriesEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether multiple Category objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowCategoriesMultiSelection
        {
            get;
            set;
        }

        /// <summary>
        /// The first visible time.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.FirstVisibleTime", "The first visible time.")]
        public TimeSpan FirstVisibleTime
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether control scrolls itself to the first appointment in a view.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
        [DefaultValue(false)]
        public bool AutoScrollToFirstAppointment
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether reminder should be set for the newly created appointments.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
        [DefaultValue(true)]
        public bool SetReminder
        {
            get;
            set;
        }

        /// <summary>
        /// The default value for the Appointment.ReminderTimeBeforeStart property.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
        [DefaultValue(typeof(TimeSpan), "0:15:00")]
        public TimeSpan ReminderTimeBeforeStart
        {
            get;
            set;
        }
    }
}
