namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="CollectionViewNavigator"/> properties.
	/// </summary>
	public class CollectionViewNavigatorBuilder : ControlBuilder<CollectionViewNavigator, CollectionViewNavigatorBuilder>
	{
		/// <summary>
		/// Create a <see cref="CollectionViewNavigatorBuilder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="CollectionViewNavigator" /> object that current object manages.</param>
		/// <returns>A <see cref="CollectionViewNavigatorBuilder" /> object.</returns>
		public CollectionViewNavigatorBuilder(CollectionViewNavigator component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="CollectionViewNavigator.ByPage" /> property.
		/// </summary>
		/// <param name="value">
		/// If true, <see cref="CollectionViewNavigator" /> buttons navigate through pages , 
		/// otherwise  they navigate through items.
		/// </param>
		/// <returns>The current object.</returns>
		public CollectionViewNavigatorBuilder ByPage(bool value)
		{
			// This switches what the navigator buttons move through, pages or items. It does not
			// set up paging on the source itself.
			Object.ByPage = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="CollectionViewNavigator.HeaderFormat" /> property.
		/// </summary>
		/// <param name="value">Value of the header format.</param>
		/// <returns>The current object.</returns>
		public CollectionViewNavigatorBuilder HeaderFormat(string value)
		{
			Object.HeaderFormat = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="CollectionViewNavigator.RepeatButtons" /> property.
		/// </summary>
		/// <param name="value">Value of repeat buttons option.</param>
		/// <returns>The current object.</returns>
		public CollectionViewNavigatorBuilder RepeatButtons(bool value)
		{
			Object.RepeatButtons = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="CollectionViewNavigator.ItemsSourceId" /> property.
		/// </summary>
		/// <param name="value">Value of the id of the source data.</param>
		/// <returns>The current object.</returns>
		public CollectionViewNavigatorBuilder ItemsSourceId(string value)
		{
			// This is an id that refers to a source defined elsewhere on the page. It is not
			// checked to exist.
			Object.ItemsSourceId = value; return this;
		}
    }
}
