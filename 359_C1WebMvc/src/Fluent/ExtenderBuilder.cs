using C1.Web.Mvc;
using System;
using System.ComponentModel;

// As 061's MVC 5 ExtenderBuilder.
namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Extender"/> type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ExtenderBuilder<TControl, TBuilder> : ComponentBuilder<TControl,TBuilder>
		where TControl : Extender
		where TBuilder : ExtenderBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		protected ExtenderBuilder(TControl obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="Extender.Id"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Id(string value)
		{
			// The direct cast throws if TBuilder does not match this object's real type, unlike
			// the "as" casts used elsewhere.
			Object.Id = value;
			return (TBuilder)this;
		}
	}

}
