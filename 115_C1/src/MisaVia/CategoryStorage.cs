#region Using directives

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the storage for category objects and manages their events etc.
	/// </summary>
	public class CategoryStorage : BaseStorage<Category, BaseObjectMappingCollection<Category>>
	{
		internal CategoryStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			Objects = new CategoryCollection(this);
		}

		/// <summary>
		/// Gets a strongly typed storage object.
		/// </summary>
		[C1Description("Storage.Categories", "The collection of categories.")]
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		public CategoryCollection Categories
		{
			get
			{
				return (CategoryCollection)Objects;
			}
		}
	}
}
