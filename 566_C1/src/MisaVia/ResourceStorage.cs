using C1.Util.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// The <see cref="ResourceStorage"/> allows to maintain a logical
	/// collection of <see cref="Resource"/> objects.
	/// </summary>
	public class ResourceStorage : BaseStorage<Resource, BaseObjectMappingCollection<Resource>>
	{
		#region ** ctor

		internal ResourceStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			// The collection is set in the constructor, so the cast in Resources always succeeds.
			Objects = new ResourceCollection(this);
		}
		#endregion

		/// <summary>
		/// Gets the collection of resources that stores data in this <see cref="ResourceStorage"/>.
		/// </summary>
		[C1Description("Storage.Resources", "The collection of resources.")]
		public ResourceCollection Resources
		{
			get { return (ResourceCollection)Objects; }
		}
	}
}
