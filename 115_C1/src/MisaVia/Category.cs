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
	/// Represents the categories in a calendar.
	/// </summary>
	[Serializable]
	public class Category : BaseObject
	{
		// Constructor(s)
		/// <summary>
		/// Initializes a new instance of the Category class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the category.</param>
		public Category(int key)
			: this()
		{
			SetIndex(key);
		}
		/// <summary>
		/// Initializes a new instance of the Category class, using the key specified.
		/// </summary>
		/// <param name="key">The key for the category.</param>
		public Category(Guid key)
			: this()
		{
			SetId(key);
		}
		/// <summary>
		/// Initializes a new instance of the Category class.
		/// </summary>
		public Category()
			: base() { }
		/// <summary>
		/// Initializes a new instance of the Category class, using the category text specified.
		/// </summary>
		/// <param name="text">The text of the category.</param>
		public Category(string text)
			: base(text) { }

		internal Category(Guid id, int index, string text)
			: base(text)
		{
			SetId(id);
			SetIndex(index);
		}

		#region ** ISerializable interface implementation
		/// <summary>
		/// Desrializes an instance of the Category class.
		/// </summary>
		/// <param name="info">The place where the properties are stored.</param>
		/// <param name="context">The source and destination of serialization.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Category(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
		#endregion
	}
}
