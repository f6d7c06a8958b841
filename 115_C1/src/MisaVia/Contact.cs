#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the contacts in a calendar.
	/// </summary>
	[Serializable]
	[DefaultProperty("Text")]
	public class Contact : BaseObject
	{
		// Constructor(s)
		/// <summary>
		/// Initializes a new instance of the Contact class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the contact.</param>
		public Contact(int key)
			: this()
		{
			SetIndex(key);
		}
		/// <summary>
		/// Initializes a new instance of the Contact class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the contact.</param>
		public Contact(Guid key)
			: this()
		{
			SetId(key);
		}
		/// <summary>
		/// Initializes a new instance of the Contact class.
		/// </summary>
		public Contact()
			: base() { }

		#region ** ISerializable interface implementation
		/// <summary>
		/// Desrializes an instance of the Contact class.
		/// </summary>
		/// <param name="info">The place where the properties are stored.</param>
		/// <param name="context">The source and destination of serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Contact(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
		#endregion
	}
}
