using C1.Util.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// Stores the list of appointment objects.
	/// </summary>
    public class AppointmentStorage : BaseStorage<Appointment, AppointmentMappingCollection>, IAppointmentStorage
	{
		#region constructors

        internal AppointmentStorage(MisaViaStorage scheduleStorage, 
            ReminderCollection reminders, StatusCollection statuses, LabelCollection labels, CategoryCollection categories, 
            ResourceCollection resources, ContactCollection contacts, ContactCollection owners, CalendarInfo info, ActionCollection actions)
            :
			base (scheduleStorage)
		{
			// The collection is created with this storage first, and the mappings are given the
			// same collection, so reads and writes through mappings reach these appointments.
			Objects = new AppointmentCollection(
				this, reminders, statuses, labels, categories, resources, contacts, owners, info, actions);
			Mappings.Collection = (AppointmentCollection)Objects;
		}

        #endregion constructors

        #region public

        /// <summary>
        /// Gets the collection of objects of the <see cref="Appointment"/> type.
        /// </summary>
        [C1Description("Storage.Appointments", "The collection of appointments.")]
        public AppointmentCollection Appointments
		{
			get
			{
                return (AppointmentCollection)Objects;
			}
		}

        #endregion public

        #region protected

        /// <summary>Performs commit of changes made to passed appointment.</summary>
        /// <param name="item">Appointment to be committed.</param>
		protected override void CommitItemChanges(Appointment item)
        {
            // Wrapping SetDirty in BeginEdit/EndEdit makes the appointment publish its changes as
            // one completed edit.
            item.BeginEdit();
            item.MarkChanged();
            item.EndEdit();
        }
        #endregion protected
    }
}
