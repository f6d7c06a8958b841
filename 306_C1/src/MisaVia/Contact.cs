/*
 * Contact is a BaseObject identified by an int index or a Guid id, and it is serialized through
 * BaseObject. ContactCollection and ContactList are typed wrappers over the shared base collection
 * and list.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace C1.MisaVia
{
	[Serializable]
	[DefaultProperty("Text")]
	public class Contact : BaseObject
	{
		/// <summary>
		/// Both keyed constructors chain to the parameterless one first, then set the key.
		/// </summary>
		public Contact(int key) : this()
		{
			SetIndex(key);
		}

		public Contact(System.Guid key) : this()
		{
			SetId(key);
		}

		public Contact()
		{
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Contact(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	public class ContactCollection : BaseCollection<Contact>
	{
		public ContactCollection()
			: this(null)
		{
		}

		internal ContactCollection(object owner)
			: base(owner)
		{
		}
	}

	public class ContactList:BaseList<Contact>
	{
		internal ContactList(ContactCollection owner)
			: base(owner)
		{
		}

		internal ContactList(ContactList list)
			: base(list)
		{
		}

		internal ContactCollection Owner
		{
			get { return (ContactCollection)base.Owner; }
		}

		
	}
}
