/*
 * Builds an appointment collection from the shared reminder, status, label, category, resource,
 * contact and action collections, binds the mappings to it, and exposes it as a typed property.
 */
using C1.Win.MisaVia.Localization;
using System.ComponentModel;

namespace C1.MisaVia
{
	/// <summary>
	/// Implements storage mechanism for appointments.
	/// </summary>
	public class AppointmentStorage : BaseStorage<Appointment, AppointmentMappingCollection>
	{
		internal AppointmentStorage(MisaViaStorage storage, ReminderCollection reminders, 
			StatusCollection statuses, LabelCollection labels, CategoryCollection categories,
			ResourceCollection resources, ContactCollection contacts, ContactCollection recurrenceExceptionContacts, 
			CalendarInfo info, ActionCollection actions) : base(storage)
		{
			Objects = new AppointmentCollection(this, reminders, statuses, labels, categories, resources, contacts, recurrenceExceptionContacts, info, actions);
			// Runs after Objects is assigned, because it casts Objects to attach the mappings to
			// that same collection.
			Mappings.Collection = (AppointmentCollection)Objects;
		}

		/// <summary>
		/// Gets the collection of appointments.
		/// </summary>
		[C1Description("Storage.Appointments", "The collection of appointments.")]
		[Browsable(false), ParenthesizePropertyName(true)]
		public AppointmentCollection Appointments
		{
			// The cast matches the collection created in the constructor.
			get { return (AppointmentCollection)Objects; }
		}

		/// <summary>
		/// See <see cref="BaseStorage{T, U}.CommitItemChanges"/>.
		/// </summary>
		protected override void CommitItemChanges(Appointment item)
		{
			item.BeginEdit();
			// The change mark is set inside one BeginEdit/EndEdit pair.
			item.MarkChanged();
			item.EndEdit();
		}
	}
}
