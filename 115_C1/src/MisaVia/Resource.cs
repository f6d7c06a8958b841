#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the resources in a calendar.
	/// </summary>
	[Serializable]
	public class Resource : BaseObject
	{
		// Constructor(s)
		/// <summary>
		/// Initializes a new instance of the Resource class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the resource.</param>
		public Resource(int key)
			: this()
		{
			SetIndex(key);
		}
		/// <summary>
		/// Initializes a new instance of the Resource class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the resource.</param>
		public Resource(Guid key)
			: this()
		{
			SetId(key);
		}
		/// <summary>
		/// Initializes a new instance of the Resource class.
		/// </summary>
		public Resource()
			: base() { }

		#region ** ISerializable interface implementation
		/// <summary>
		/// Desrializes an instance of the Resource class.
		/// </summary>
		/// <param name="info">The place where the properties are stored.</param>
		/// <param name="context">The source and destination of serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Resource(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
		#endregion
	}
}
