namespace C1.MisaVia
{
	/// <summary>
	/// Represents resource collection in storage.
	/// </summary>
	public class ResourceCollection : BaseCollection<Resource>
	{
		/// <summary>
		/// Constructs an instance of the ResourceCollection class.
		/// </summary>
		public ResourceCollection()
			: this(null)
		{
		}

		/// <summary>
		/// Owner is passed to the base collection; the public constructor passes null.
		/// </summary>
		internal ResourceCollection(object owner)
			: base(owner)
		{
		}
	}
}
