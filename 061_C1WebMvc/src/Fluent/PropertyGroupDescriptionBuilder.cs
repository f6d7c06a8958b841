using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="PropertyGroupDescription"/> type.
	/// </summary>
	public class PropertyGroupDescriptionBuilder : GroupDescriptionBuilder<PropertyGroupDescription,PropertyGroupDescriptionBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public PropertyGroupDescriptionBuilder(PropertyGroupDescription obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="PropertyGroupDescription.PropertyName"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PropertyGroupDescriptionBuilder PropertyName(string value)
		{
			// The property name is a plain string, so a wrong name is not caught here.
			Object.PropertyName = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="PropertyGroupDescription.ClientConverter"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PropertyGroupDescriptionBuilder ClientConverter(string value)
		{
			// The converter is stored as a string and not checked.
			Object.ClientConverter = value;
			return this;
		}
	}
}
