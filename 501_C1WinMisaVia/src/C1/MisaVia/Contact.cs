using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace C1.MisaVia
{
	/// <summary>
	/// Represents a lightweight contact object.
	/// </summary>
	[Serializable]
	[DefaultProperty("Text")]
	public class Contact : BaseObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Contact"/> class.
		/// </summary>
		/// <param name="key">Item index key.</param>
		public Contact(int key)
			: 
			this()
		{
			// The default constructor runs first, then the key is applied as the item index.
			SetIndex(key);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Contact"/> class.
		/// </summary>
		/// <param name="key">Item id key.</param>
		public Contact(Guid key)
			: 
			this()
		{
			// The default constructor runs first, then the Guid is applied as the item id.
			SetId(key);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Contact"/> class.
		/// </summary>
		public Contact()
		{
		}

		#region ** Serialization
		/// <summary>
		/// Initializes a new instance of the <see cref="Contact"/> class from serialization.
		/// </summary>
		/// <param name="info">Serialized <see cref="SerializationInfo"/>.</param>
		/// <param name="context">Destination <see cref="StreamingContext"/>.</param>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected Contact(SerializationInfo info, StreamingContext context) :
			base( info, context )
		{
		}
		#endregion
	}
}
