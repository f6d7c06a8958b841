#region Using directives

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the storage for contact objects and manages their events etc.
	/// </summary>
	public class ContactStorage : BaseStorage<Contact, BaseObjectMappingCollection<Contact>>
	{
		internal ContactStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			Objects = new ContactCollection(this);
		}

		/// <summary>
		/// Gets a strongly typed storage object.
		/// </summary>
		[C1Description("Storage.Contacts", "The collection of contacts.")]
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		public ContactCollection Contacts
		{
			get
			{
				return (ContactCollection)Objects;
			}
		}
	}
}
