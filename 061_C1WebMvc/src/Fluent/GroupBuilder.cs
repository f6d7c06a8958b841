using C1.Web.Mvc;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Group"/> type.
	/// </summary>
	public abstract class GroupBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
		where TControl : Group
		where TBuilder : GroupBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		protected GroupBuilder(TControl obj) : base(obj)
		{
		}
	}

}
