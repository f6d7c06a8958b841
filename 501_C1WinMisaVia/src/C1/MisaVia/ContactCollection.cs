using System.Windows.Forms;


namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of the <see cref="Contact"/> objects.
	/// </summary>
	public class ContactCollection :
		BaseCollection<Contact>
	{
		#region ** initialization

		/// <summary>
		/// Создает экземпляр типа <see cref="ContactCollection"/>.
		/// </summary>
		public ContactCollection() : this( null )
		{
		}
		/// <summary>
		/// The owner is passed to the base collection as given and may be null.
		/// </summary>
		internal ContactCollection( object owner ) : base( owner )
		{
		}
		#endregion
	}

	/// <summary>
	/// Represents a lightweight collection of <see cref="Contact"/> objects.
	/// </summary>
	public class ContactList :
		BaseList<Contact>
	{
		#region ** object model
		internal ContactList( ContactCollection owner )
			: base( owner )
		{
		}

		internal ContactList( ContactList list )
			: base( list )
		{
		}

		/// <summary>
		/// Throws InvalidCastException if the base owner is not a ContactCollection.
		/// </summary>
		internal new ContactCollection Owner
		{
			get
			{
				return (ContactCollection)base.Owner;
			}
		}
		#endregion
	}
}
