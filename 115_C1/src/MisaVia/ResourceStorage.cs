#region Using directives

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the storage for resource objects and manages their events etc.
	/// </summary>
	public class ResourceStorage : BaseStorage<Resource, BaseObjectMappingCollection<Resource>>
	{
		internal ResourceStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			Objects = new ResourceCollection(this);
		}
		/// <summary>
		/// Gets a strongly typed storage object.
		/// </summary>
		[C1Description("Storage.Resources", "The collection of resources.")]
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		public ResourceCollection Resources
		{
			get
			{
				return (ResourceCollection)Objects;
			}
		}
	}
}
