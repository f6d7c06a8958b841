/*
 * Binds appointments to a data source. The constructor builds an AppointmentCollection from the
 * supporting reminder, status, label, category, resource, contact and action collections, and
 * points the mappings at it. When a data-source change really alters an appointment, the
 * appointment is marked dirty inside its own edit scope.
 */
using C1.Util.Localization;

namespace C1.C1Schedule
{
  public class AppointmentStorage : BaseStorage<Appointment, AppointmentMappingCollection>
  {
    internal AppointmentStorage(C1ScheduleStorage scheduleStorage, ReminderCollection reminders, StatusCollection statuses, LabelCollection labels, 
                                CategoryCollection categories, ResourceCollection resources, ContactCollection contacts, ContactCollection owners,
                                CalendarInfo info, ActionCollection actions)
                               : base(scheduleStorage)
    {
      // Setting Objects subscribes the storage to the collection's add, change and remove events,
      // so edits made to appointments are pushed back to the bound source.
      this.Objects = new AppointmentCollection(this, reminders, statuses, labels, categories, resources, contacts, owners, info, actions);
      // This must follow the Objects assignment, because Appointments only casts whatever Objects
      // currently holds.
      this.Mappings.Collection = this.Appointments;
    }

    #region public

    //--------------------------------------------------------------------------------------------------

    /// <summary>
    /// Gets the object containing information about the appointment collection.
    /// </summary>
    [C1Description("Storage.Appointments", "The collection of appointments.")]
    public AppointmentCollection Appointments
    {
      get { return (AppointmentCollection)this.Objects; }
    }
    
    #endregion public

    #region non-public

    //--------------------------------------------------------------------------------------------------
    protected override void CommitItemChanges(Appointment item)
    {
      // The base storage calls this only after ReadObject reports that a source row changed this
      // appointment.
      item.BeginEdit();
      item.SetDirty();
      item.EndEdit();
    }

    #endregion non-public

  }
}
