using Microsoft.AspNetCore.Mvc.Rendering;

using C1.Web.Mvc.Chart;

using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// The C1Sunburst class represents a generic control that wraps a flexible Sunburst Chart control to view and analyze data.
	/// </summary>
	/// <typeparam name="T">
	/// Specifies type of mapping object.
	/// </typeparam>
	public class Sunburst<T> : FlexPieBase<T>
	{
		/// <summary>
		/// Sunburst uses the hierarchical client namespace rather than the plain chart one.
		/// </summary>
		internal override string ClientSubModule
		{
			get { return "chart.hierarchical."; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Sunburst{T}"/> class, which wraps the MVC extension method.
		/// </summary>
		/// <param name="helper">The <see cref="IHtmlHelper"/> object.</param>
		/// <param name="selector">The jQuery selector string.</param>
		public Sunburst(IHtmlHelper helper, string selector = null)
			: base(helper, selector)
		{
			Initialize();
		}

		/// <summary>
		/// Has no body; BindingName and ChildItemsPath stay null here.
		/// </summary>
		private void Initialize()
		{
		}

		#region Properties

		/// <summary>
		/// Gets or sets the name of the property that contains text for the data points.
		/// </summary>
		/// <remarks>
		/// The property is set to "value" by default.
		/// </remarks>
		public override string BindingName
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the name of the property that contains the child items for each data item.
		/// </summary>
		/// <remarks>
		/// The property is set to "items" by default.
		/// </remarks>
		public string ChildItemsPath
		{
			get; set;
		}

		#endregion
	}
}
