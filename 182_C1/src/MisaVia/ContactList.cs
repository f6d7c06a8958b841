/*
 * Contact is a serializable BaseObject that can be keyed by an int index or a Guid.
 * ContactCollection holds contacts under an optional owner, and ContactList is a typed list view
 * whose Owner returns that collection.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace C1.MisaVia
{
	#region Contact

	[DefaultProperty("Text")]
	[Serializable]
	public class Contact : BaseObject
	{
		#region ** constructors

		/// <summary>
		/// The int key is stored with SetIndex, after the parameterless constructor has run.
		/// </summary>
		public Contact(int key)
			: this()
		{
            SetIndex(key);
		}
		/// <summary>
		/// The Guid key is stored with SetId instead.
		/// </summary>
		public Contact(Guid key)
			: this()
		{
            SetId(key);
		}
		public Contact()
			: base() { }

		#endregion

		#region Serialization

		/// <summary>
		/// This constructor is used by the serialization formatter. The LinkDemand requires the
		/// immediate caller to hold SerializationFormatter permission.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected Contact(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion
	}
	#endregion

	#region ContactCollection

	public class ContactCollection : BaseCollection<Contact>
	{
		#region ** constructors

		public ContactCollection()
			: this(null)
		{
		}
		internal ContactCollection(object owner)
			: base(owner)
		{
		}
		#endregion
	}
	#endregion

	#region ContactList

	public class ContactList : BaseList<Contact>
	{
		#region ** constructors

		internal ContactList(ContactCollection owner)
			: base(owner)
		{
		}
		internal ContactList(ContactList list)
			: base(list)
		{
		}
		#endregion

		#region ** properties

		/// <summary>
		/// The cast throws InvalidCastException if base.Owner is not a ContactCollection.
		/// </summary>
		new internal ContactCollection Owner
		{
			get { return (ContactCollection)base.Owner; }
		}

		#endregion
	}
	#endregion
}
