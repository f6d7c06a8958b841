using System.ComponentModel;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// Implements the <see cref="Category"/> objects data hub.
	/// </summary>
	/// <remarks>
	/// Since storage is a descendant of the <see cref="C1BindingSource"/> component, 
	/// you can bind components to it just as you would bind an application's forms to 
	/// a regular <b>BindingSource</b>. That is, you can bind controls on 
	/// a form to the appointment calendar info and control available categories 
	/// and allow their editing or user picking.
	/// <para>
	/// To perform data binding you need to setup the <see cref="BaseStorage{T,TMappingCollection}.DataSource"/> accordingly, 
	/// eventually some other properties (such as <see cref="BaseStorage{T,TMappingCollection}.DataMember"/>, <see cref="BaseStorage{T,TMappingCollection}.DataSource"/>) 
	/// might be required, depending on client requirements).</para>
	/// <para>
	/// If data source is not specified, the component operates in unbound mode, that is,
	/// user manages custom collection objects via code and there's no way user controls are supposed to bind to component.</para>
	/// </remarks>
	public class CategoryStorage : BaseStorage<Category, BaseObjectMappingCollection<Category>>
	{
		internal CategoryStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			// Set in the constructor so collection handlers are attached from the start.
			// Categories casts Objects, so Objects must stay a CategoryCollection.
			this.Objects = new CategoryCollection(this);
		}

		/// <summary>
		/// Gets collection that contains all the <see cref="Category">Category</see> objects.
		/// </summary>
		[C1Description("Storage.Categories", "The collection of categories.")]
		[Browsable(false)]
		[ParenthesizePropertyName(true)]
		public CategoryCollection Categories
		{
			get
			{
				// Throws InvalidCastException if Objects holds another collection type, and
				// returns null if Objects was set to null.
				return (CategoryCollection)this.Objects;
			}
		}
	}
}
