namespace C1.FenleVelClient
{
	// Custom interface for elements of owned collection
	internal interface IOwnedCollectionItem
	{
		/// <summary>
		/// The property is settable, so the owning collection can attach or detach the item.
		/// </summary>
		object Owner
		{
			get;
			set;
		}
	}
}
