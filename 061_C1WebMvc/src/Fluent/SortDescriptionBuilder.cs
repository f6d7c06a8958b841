using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="SortDescription"/> type.
	/// </summary>
	public class SortDescriptionBuilder : BaseBuilder<SortDescription, SortDescriptionBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public SortDescriptionBuilder(SortDescription obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="SortDescription.Ascending"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public SortDescriptionBuilder Ascending(bool value)
		{
			// The direction is set independently of the property name.
			Object.Ascending = value;
			return this;
		}

		/// <summary>
		/// Sets the <see cref="SortDescription.Property"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public SortDescriptionBuilder Property(string value)
		{
			// The name is a string, so an unknown property is not caught here.
			Object.Property = value;
			return this;
		}
	}
}
