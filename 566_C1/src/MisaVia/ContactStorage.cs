using C1.Util.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// The <see cref="ContactStorage"/> allows to maintain 
	/// a logical collection of <see cref="Contact"/> objects.
	/// </summary>
	public class ContactStorage : BaseStorage<Contact, BaseObjectMappingCollection<Contact>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ContactStorage"/> class.
		/// </summary>
		/// <param name="scheduleStorage">The <see cref="C1.MisaVia.MisaViaStorage"/> containing this storage object.</param>
		internal ContactStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			// The collection is set here so the cast in Contacts always succeeds; contacts and
			// owners use two separate instances of this class.
			Objects = new ContactCollection(this);
		}

		/// <summary>
		/// Gets the collection of contacts that stores data in this <see cref="ContactStorage"/>.
		/// </summary>
		[C1Description("Storage.Contacts", "The collection of contacts.")]
		public ContactCollection Contacts
		{
			get { return (ContactCollection)Objects; }
		}
	}
}
