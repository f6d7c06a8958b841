namespace C1.MisaVia
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Security.Permissions;
	using System.Runtime.Serialization;
	using C1.Win.MisaVia.Localization;

	/// <summary>
	/// Determines information about the category an <see cref="Appointment"/> belongs to.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The Category objects can be accessed either from the AppointmentStorage 
	/// or from the CategoryStorage. You may either bind business objects to the storage 
	/// in the runtime environment (by setting up the corresponded DataSource property and mappings) 
	/// or use Categories collection stored in the AppointmentStorage.
	/// </para>
	/// <para>Here&#39;s the sample code snippet illustrating the process of accessing categories:</para>
	/// <code lang="CS">
	/// Category c = new Category(Color.Red,"Important");
	/// misaViarStorage.CategoryStorage.Categories.Add(c);
	/// appointment.Category = c;
	/// appointment.Update();
	/// </code>
	/// <code lang="VB">
	/// Dim c As Category = New Category(Color.Red, "Important")
	/// misaViarStorage.CategoryStorage.Categories.Add(c)
	/// appointment.Category = c
	/// appointment.Update()
	/// </code>
	/// </remarks>
	[Serializable]
	public class Category : BaseObject
	{
		/// <summary>
		/// Creates and initializes a new instance of <see cref="Category"/> class with specified key.
		/// </summary>
		/// <param name="key">The category key.</param>
		public Category(int key)
			:
			this()
		{
			// The parameterless constructor runs first, so the key is applied to a fully built
			// object. The Guid overload follows the same order.
			this.b(key);
		}

		/// <summary>
		/// Creates and initializes a new instance of <see cref="Category"/> class with specified key.
		/// </summary>
		/// <param name="key">The category key.</param>
		public Category(Guid key)
			:
			this()
		{

			this.c(key);
		}

		/// <summary>
		/// Creates and initializes a new instance of <see cref="Category"/> class.
		/// </summary>
		public Category()
		{
		}

		/// <summary>
		/// Creates and initializes a new instance of <see cref="Category"/> class with specified text.
		/// </summary>
		/// <param name="text">The category text.</param>
		public Category(string text)
			: base(text)
		{
		}

		/// <summary>
		/// Used inside the assembly when both keys are known. The text goes through the base
		/// constructor, then the Guid key is applied before the int key, using the same calls as
		/// the single-key constructors.
		/// </summary>
		internal Category(Guid extKey, int key, string text)
			: base(text)
		{
			this.c(extKey);
			this.b(key);
		}

		#region ISerializable Members

		/// <summary>
		/// Initializes a new instance of the <see cref="Category"></see> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data.</param>
		/// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"></see> that contains the source and destination of the serialized stream associated.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected Category(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}
		#endregion
	}
}
