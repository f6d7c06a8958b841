using System;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.MisaVia.Localization;
using C1.MisaVia;

namespace C1.Win.MisaVia
{
    /// <summary>
    /// Contains settings associated with MisaVia control.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class MisaViaSettings : Component
    {
        /// <summary>
        /// Constructs a new settings object for the MisaVia.
        /// </summary>
        public MisaViaSettings()
        {
            // Each value set here must equal the DefaultValue attribute on its property. The
            // designer and the property grid compare against that attribute to decide whether to
            // serialize a value and how Reset behaves. If the two disagree, the designer writes
            // redundant code or drops changes.
            AllowContactsEditing = true;
            AllowContactsMultiSelection = true;
            AllowResourcesEditing = true;
            AllowResourcesMultiSelection = true;
            AllowCategoriesEditing = true;
            AllowCategoriesMultiSelection = true;
            // Zero minutes matches the "0:00:00" DefaultValue string on FirstVisibleTime.
            FirstVisibleTime = TimeSpan.FromMinutes(0);
            AutoScrollToFirstAppointment = false;
            // Fifteen minutes matches the "0:15:00" DefaultValue string, which the TimeSpan
            // converter parses as hours:minutes:seconds.
            ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
            SetReminder = true;
            // XML matches the "XML" name in the DefaultValue attribute on DefaultFileFormat;
            // renaming the enum member breaks that match.
            DefaultFileFormat = FileFormatEnum.XML;
        }
        #region ** properties
        #region ** behavior
        /// <summary>
        /// Determines whether end-user has permission to edit Contacts.
        /// </summary>
        [
        C1Description("AllowContactsEditing", "Determines whether end-user has permission to edit Contacts."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool AllowContactsEditing
        {
            // These setters store any value as given and raise no change notification, so a change
            // made while the control is running is seen only where the value is read again.
            get { return _allowContactsEditing; }
            set { _allowContactsEditing = value; }
        }
        bool _allowContactsEditing;

        /// <summary>
        /// Determines whether multiple Contact objects might be assigned to the single Appointment object.
        /// </summary>
        [
        C1Description("AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool AllowContactsMultiSelection
        {
            get { return _allowContactsMultiSelection; }
            set { _allowContactsMultiSelection = value; }
        }
        bool _allowContactsMultiSelection;

        /// <summary>
        /// Determines whether end-user has permission to edit Resources.
        /// </summary>
        [
        C1Description("AllowResourcesEditing", "Determines whether end-user has permission to edit Resources."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool AllowResourcesEditing
        {
            get { return _allowResourcesEditing; }
            set { _allowResourcesEditing = value; }
        }
        bool _allowResourcesEditing;

        /// <summary>
        /// Determines whether multiple Resource objects might be assigned to the single Appointment object.
        /// </summary>
        [
        C1Description("AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool AllowResourcesMultiSelection
        {
            get { return _allowResourcesMultiSelection; }
            set { _allowResourcesMultiSelection = value; }
        }
        bool _allowResourcesMultiSelection;

        /// <summary>
        /// Determines whether end-user has permission to edit Categories.
        /// </summary>
        [
        C1Description("AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool AllowCategoriesEditing
        {
            get { return _allowCategoriesEditing; }
            set { _allowCategoriesEditing = value; }
        }
        bool _allowCategoriesEditing;

        /// <summary>
        /// Determines whether multiple Category objects might be assigned to the single Appointment object.
        /// </summary>
        [
        C1Description("AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool AllowCategoriesMultiSelection
        {
            get { return _allowCategoriesMultiSelection; }
            set { _allowCategoriesMultiSelection = value; }
        }
        bool _allowCategoriesMultiSelection;

        /// <summary>
        /// The first visible time.
        /// </summary>
        [
        C1Description("FirstVisibleTime", "The first visible time."),
        C1Category("Behavior"),
        DefaultValue(typeof(TimeSpan), "0:00:00"),
        ]
        public TimeSpan FirstVisibleTime
        {
            // The setter stores any TimeSpan as given, including negative values or values of a
            // day or more; no range is enforced here.
            get { return this._firstVisibleTime; }
            set { this._firstVisibleTime = value; }
        }
        TimeSpan _firstVisibleTime;

        /// <summary>
        /// Determines whether control scrolls itself to the first appointment in a view.
        /// </summary>
        [
        C1Description("AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view."),
        C1Category("Behavior"),
        DefaultValue(false),
        ]
        public bool AutoScrollToFirstAppointment
        {
            get { return this._autoScrollToFirstAppointment; }
            set { this._autoScrollToFirstAppointment = value; }
        }
        bool _autoScrollToFirstAppointment;

        /// <summary>
        /// Determines whether reminder should be set for the newly created appointments.
        /// </summary>
        [
        C1Description("SetReminder", "Determines whether reminder should be set for the newly created appointments."),
        C1Category("Behavior"),
        DefaultValue(true),
        ]
        public bool SetReminder
        {
            // This flag and ReminderTimeBeforeStart are stored independently; changing one never
            // changes the other.
            get { return _setReminder; }
            set { _setReminder = value; }
        }
        bool _setReminder;

        /// <summary>
        /// The default value for the Appointment.ReminderTimeBeforeStart property.
        /// </summary>
        [
        C1Description("ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property."),
        C1Category("Behavior"),
        DefaultValue(typeof(TimeSpan), "0:15:00"),
        ]
        public TimeSpan ReminderTimeBeforeStart
        {
            // The setter accepts any TimeSpan unchanged; zero and negative values are stored as
            // given.
            get { return _reminderTimeBeforeStart; }
            set { _reminderTimeBeforeStart = value; }
        }
        TimeSpan _reminderTimeBeforeStart;

        /// <summary>
        /// The default file format for import and export operations.
        /// </summary>
        [
        C1Description("DefaultFileFormat", "The default file format for import and export operations."),
        C1Category("Behavior"),
        DefaultValue(typeof(FileFormatEnum), "XML"),
        ]
        public FileFormatEnum DefaultFileFormat
        {
            get { return _defaultFileFormat; }
            set { _defaultFileFormat = value; }
        }
        FileFormatEnum _defaultFileFormat;
        #endregion
        #endregion
    }
}
