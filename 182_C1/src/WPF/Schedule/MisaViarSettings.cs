using System;
using System.Windows;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.WPF.Schedule
{
    /// <summary>
    /// This class contains all the settings which affect the behavior of the MisaViar control.
    /// </summary>
    public class MisaViarSettings : DependencyObject
    {
        #region constructor/destructor

        /// <summary>
        /// Initializes a new instance of the MisaViarSettings class.
        /// </summary>
        public MisaViarSettings()
        {
            // These assignments must stay in step with the [DefaultValue] attributes on the
            // properties: the designer and serializer treat a value equal to the attribute as
            // default and omit it, so a mismatch here would make a freshly created instance look
            // changed, or drop a real setting on save.
            AllowContactsEditing = true;
            AllowContactsMultiSelection = true;
            AllowResourcesEditing = true;
            AllowResourcesMultiSelection = true;
            AllowCategoriesEditing = true;
            AllowCategoriesMultiSelection = true;

            // FirstVisibleTime has no [DefaultValue], so with its Visible serialization it is
            // always written out; zero minutes means the view starts at midnight, the beginning of
            // the day.
            FirstVisibleTime = TimeSpan.FromMinutes(0);

            // AutoScrollToFirstAppointment defaults to false, so the view stays at
            // FirstVisibleTime rather than jumping to the first appointment.
            AutoScrollToFirstAppointment = false;
            // SetReminder and ReminderTimeBeforeStart work as a pair for newly created
            // appointments; the 15 minutes here matches the "0:15:00" string in the attribute,
            // which TimeSpan parses as hours:minutes:seconds.
            SetReminder = true;
            ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);

            // The dialog size of 540 x 420 is not smaller than the minimum of 512 x 400 in either
            // dimension; keep that relation when changing either value, and keep both equal to the
            // "540, 420" and "512, 400" attribute strings.
            AppointmentDialogSize = new Size(540, 420);
            AppointmentDialogMinSize = new Size(512, 400);

            // Mouse-wheel group navigation applies to the TimeLine view and is off by default, so
            // the wheel keeps its normal behaviour unless this is enabled.
            UseMouseWheelForGroupNavigation = false;
        }

        #endregion

        #region public interface

        /// <summary>
        /// Gets or sets whether end-user has permission to edit Contacts.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowContactsEditing", "Determines whether end-user has permission to edit Contacts.")]
        [DefaultValue(true)]
        public bool AllowContactsEditing { get; set; }
        /// <summary>
        /// Gets or sets whether multiple Contact objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowContactsMultiSelection { get; set; }

        /// <summary>
        /// Gets or sets whether end-user has permission to edit Resources.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
        [DefaultValue(true)]
        public bool AllowResourcesEditing { get; set; }
        /// <summary>
        /// Gets or sets whether multiple Resource objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowResourcesMultiSelection { get; set; }

        /// <summary>
        /// Gets or sets whether end-user has permission to edit Categories.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
        [DefaultValue(true)]
        public bool AllowCategoriesEditing { get; set; }
        /// <summary>
        /// Gets or sets whether multiple Category objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowCategoriesMultiSelection { get; set; }

        /// <summary>
        /// Gets or sets the size of the Appointment dialog.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(typeof(Size), "540, 420")]
        [C1Description("MisaViar.AppointmentDialogSize", "Gets or sets the size of the Appointment dialog.")]
        public Size AppointmentDialogSize { get; set; }
        /// <summary>
        /// Gets or sets the minimum size of the Appointment dialog.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(typeof(Size), "512, 400")]
        [C1Description("MisaViar.AppointmentDialogMinSize", "Gets or sets the minimum size of the Appointment dialog.")]
        public Size AppointmentDialogMinSize { get; set; }

        /// <summary>
        /// Gets or sets the first visible time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Category("Behavior")]
        [C1Description("MisaViar.FirstVisibleTime", "The first visible time.")]
        public TimeSpan FirstVisibleTime { get; set; }

        /// <summary>
        /// Gets or sets whether control scrolls itself to the first appointment in a view.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("MisaViar.AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
        [DefaultValue(false)]
        public bool AutoScrollToFirstAppointment { get; set; }

        /// <summary>
        /// Gets or sets whether reminder should be set for the newly created appointments.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("MisaViar.SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
        public bool SetReminder { get; set; }
        /// <summary>
        /// Gets or sets the default value for the Appointment.ReminderTimeBeforeStart property.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(typeof(TimeSpan), "0:15:00")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("MisaViar.ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
        public TimeSpan ReminderTimeBeforeStart { get; set; }

        /// <summary>
        /// Gets or sets whether mouse wheel in the TimeLine view should be used for group navigation.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.UseMouseWheelForGroupNavigation", "Determines whether mouse wheel in the TimeLine view should be used for group navigation.")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseMouseWheelForGroupNavigation { get; set; }
        #endregion
    }
}
