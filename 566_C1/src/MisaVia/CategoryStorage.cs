using C1.Util.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// The <see cref="CategoryStorage"/> allows to maintain a logical
	/// collection of <see cref="Category"/> objects.
	/// </summary>
	public class CategoryStorage : BaseStorage<Category, BaseObjectMappingCollection<Category>>
	{
		#region ** ctor

		internal CategoryStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			// The collection is set in the constructor, so the cast in Categories always succeeds.
			Objects = new CategoryCollection(this);
		}
		#endregion

		/// <summary>
		/// Gets the collection of categories that stores data in this <see cref="CategoryStorage"/>.
		/// </summary>
		[C1Description("Storage.Categories", "The collection of categories.")]
		public CategoryCollection Categories
		{
			get { return (CategoryCollection)Objects; }
		}
	}
}
