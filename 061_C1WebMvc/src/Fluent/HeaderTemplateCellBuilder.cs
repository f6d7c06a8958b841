using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="HeaderTemplateCell"/> type.
	/// </summary>
	public class HeaderTemplateCellBuilder : BaseBuilder<HeaderTemplateCell, HeaderTemplateCellBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public HeaderTemplateCellBuilder(HeaderTemplateCell obj) : base(obj)
		{
		}
	}
}
