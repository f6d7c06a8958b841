using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Column"/> type.
	/// </summary>
	public class ColumnBuilder : ColumnBaseBuilder<Column, ColumnBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ColumnBuilder(Column obj) : base(obj)
		{
		}
	}
}
