namespace C1.MisaVia
{
	/// <summary>
	/// Represents resource list attached to appointment.
	/// </summary>
	public class ResourceList : BaseList<Resource>
	{
		/// <summary>
		/// Both constructors return a list whose Owner is a ResourceCollection.
		/// </summary>
		internal ResourceList(ResourceCollection owner)
			: base(owner)
		{
		}
		internal ResourceList(ResourceList list)
			: base(list)
		{
		}

		internal new ResourceCollection Owner
		{
			// The cast holds because the constructors only accept a ResourceCollection owner or a
			// copied ResourceList.
			get { return (ResourceCollection)base.Owner; }
		}
	}
}
