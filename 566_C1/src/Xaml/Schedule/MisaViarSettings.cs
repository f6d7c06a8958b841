using System;
using Windows.UI.Xaml;
using C1.Util.Localization;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents settings for the <see cref="MisaViar"/>.
	/// </summary>
	public class MisaViarSettings : DependencyObject
	{
		#region initialization

		/// <summary>
		/// Initializes new instance.
		/// </summary>
		public MisaViarSettings()
		{
			// Every editing and multi-selection permission starts enabled, matching their
			// DefaultValue(true) attributes.
			this.AllowContactsEditing = true;
			this.AllowContactsMultiSelection = true;
			this.AllowResourcesEditing = true;
			this.AllowResourcesMultiSelection = true;
			this.AllowCategoriesEditing = true;
			this.AllowCategoriesMultiSelection = true;
			// Zero means the view starts at midnight. This property has no DefaultValue attribute,
			// so this line alone sets its start value.
			this.FirstVisibleTime = TimeSpan.FromMinutes(0);
			// Auto-scrolling starts off, matching DefaultValue(false), so FirstVisibleTime decides
			// the initial scroll position.
			this.AutoScrollToFirstAppointment = false;
			this.SetReminder = true;
			// Fifteen minutes matches the "0:15:00" DefaultValue on the property. Keep the two
			// equal when changing either.
			this.ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
			// Reminders stay on for new appointments, but the dialog starts hidden, matching
			// DefaultValue(false); the two flags are set separately.
			this.ShowReminderDialog = false;
		}

		#endregion

		#region public

		#region behavior

		/// <summary>
		/// Determines whether reminder dialog will be displayed or not.
		/// </summary>
		[C1Category("Behavior")]
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowReminderDialog
		{
			// All settings are plain auto-properties, not dependency properties, so a change
			// raises no notification and cannot be a binding target.
			get;
			set;
		}

		/// <summary>
		/// Determines whether end-user has permission to edit Contacts.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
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
		[System.ComponentModel.DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
		public bool AllowContactsMultiSelection
		{
			// Only takes effect where the control reads it; the setter itself changes no existing
			// appointment.
			get;
			set;
		}

		/// <summary>
		/// Determines whether end-user has permission to edit Resources.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
		public bool AllowResourcesEditing
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether multiple Resource objects might be assigned to the single Appointment object.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
		public bool AllowResourcesMultiSelection
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether end-user has permission to edit Categories.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
		public bool AllowCategoriesEditing
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether multiple Category objects might be assigned to the single Appointment object.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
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
			// Any TimeSpan is accepted here; no range check limits it to a single day.
			get;
			set;
		}

		/// <summary>
		/// Determines whether control scrolls itself to the first appointment in a view.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
		public bool AutoScrollToFirstAppointment
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether reminder should be set for the newly created appointments.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("MisaViar.SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
		public bool SetReminder
		{
			// When false, new appointments get no reminder, whatever ReminderTimeBeforeStart
			// holds.
			get;
			set;
		}

		/// <summary>
		/// The default value for the <see cref="Appointment.ReminderTimeBeforeStart"/> property.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MisaViar.ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
		[System.ComponentModel.DefaultValue(typeof(TimeSpan), "0:15:00")]
		public TimeSpan ReminderTimeBeforeStart
		{
			// Any TimeSpan is accepted, including zero or negative values; it only seeds new
			// appointments.
			get;
			set;
		}

		#endregion

		#endregion
	}
}
