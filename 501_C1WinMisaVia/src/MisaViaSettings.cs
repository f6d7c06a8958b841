using System;
using System.ComponentModel;

using C1.MisaVia;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// Specified settings used by the MisaVia.
	/// </summary>
	/// <remarks>
	/// Determine how Appointments etc get treated, displayed, behave etc in the control.
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class MisaViaSettings : Component
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MisaViaSettings"/> class.
		/// </summary>
		public MisaViaSettings()
		{

			// Each value set here must match the property's DefaultValue attribute, or the
			// designer treats the default as changed and serializes it.
			this.AllowContactsEditing = true;
			this.AllowContactsMultiSelection = true;
			this.AllowResourcesEditing = true;
			this.AllowResourcesMultiSelection = true;
			this.AllowCategoriesEditing = true;
			this.AllowCategoriesMultiSelection = true;
			// Zero minutes makes the day view start at midnight; this must stay in step with the
			// "0:00:00" DefaultValue string.
			this.FirstVisibleTime = TimeSpan.FromMinutes(0);
			// Off by default, so the view stays at FirstVisibleTime instead of jumping to the
			// first appointment.
			this.AutoScrollToFirstAppointment = false;
			// Fifteen minutes matches the "0:15:00" DefaultValue; it is used as the reminder lead
			// time for new appointments when SetReminder is true.
			this.ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
			// Only affects newly created appointments; existing ones keep their own reminder
			// state.
			this.SetReminder = true;
			// XML is used for import and export unless a caller picks another format; keep it
			// equal to the "XML" DefaultValue.
			this.DefaultFileFormat = FileFormatEnum.XML;
		}

		/// <summary>
		/// Determines whether end-user has permission to edit Contacts.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AllowContactsEditing", "Determines whether end-user has permission to edit Contacts.")]
		[DefaultValue(true)]
		public bool AllowContactsEditing { get; set; }

		/// <summary>
		/// Determines whether multiple <see cref="Contact"/> objects might be assigned to the single <see cref="Appointment"/> object.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
		[DefaultValue(true)]
		public bool AllowContactsMultiSelection { get; set; }

		/// <summary>
		/// Determines whether end-user has permission to edit Resources.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
		[DefaultValue(true)]
		public bool AllowResourcesEditing { get; set; }

		/// <summary>
		/// Determines whether multiple <see cref="Resource"/> objects might be assigned to the single <see cref="Appointment"/> object.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
		[DefaultValue(true)]
		public bool AllowResourcesMultiSelection { get; set; }

		/// <summary>
		/// Determines whether end-user has permission to edit Categories.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
		[DefaultValue(true)]
		public bool AllowCategoriesEditing { get; set; }

		/// <summary>
		/// Determines whether multiple <see cref="Category"/> objects might be assigned to the single <see cref="Appointment"/> object.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
		[DefaultValue(true)]
		public bool AllowCategoriesMultiSelection { get; set; }

		/// <summary>
		/// The first visible time.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("FirstVisibleTime", "The first visible time.")]
		[DefaultValue(typeof(TimeSpan), "0:00:00")]
		public TimeSpan FirstVisibleTime { get; set; }

		/// <summary>
		/// Determines whether control scrolls itself to the first appointment in a view.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
		[DefaultValue(false)]
		public bool AutoScrollToFirstAppointment { get; set; }

		/// <summary>
		/// Determines whether reminder should be set for the newly created appointments.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
		[DefaultValue(true)]
		public bool SetReminder { get; set; }

		/// <summary>
		/// The default value for the <see cref="Appointment.ReminderTimeBeforeStart"/> property.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
		[DefaultValue(typeof(TimeSpan), "0:15:00")]
		public TimeSpan ReminderTimeBeforeStart { get; set; }

		/// <summary>
		/// The default file format for import and export operations.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("DefaultFileFormat", "The default file format for import and export operations.")]
		[DefaultValue(typeof(FileFormatEnum), "XML")]
		public FileFormatEnum DefaultFileFormat { get; set; }
	}
}
