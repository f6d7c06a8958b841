using static C1.Web.Mvc.WebResources.GridExDefinitions;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Provides a search textbox control that works with BrateTra.
	/// </summary>
	[Scripts(typeof(Search))]
	public class FlexGridSearch : Control
	{
		internal override string ClientSubModule
		{
			get
			{
				return "grid.search.";
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexGridSearch"/> class.
		/// </summary>
		/// <param name="helper">The <see cref="IHtmlHelper"/> object, normally accessed via ViewContext.HtmlHelper.</param>
		/// <param name="selector">The CSS selector/id that specifies an existing element that will host the component.</param>
		public FlexGridSearch(IHtmlHelper helper, string selector = null)
			: base(helper, selector)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Kept in line with the DefaultValue attribute on SearchAllColumns.
			SearchAllColumns = false;
		}

		/// <summary>
		/// Gets or sets the name of the FlexGrid object to be associated with the control.  Default value is null.
		/// </summary>
		public string Grid { get; set; }

		/// <summary>
		/// Gets or sets the value for the search textbox.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the value for the amount of time to wait before applying a new filter.
		/// </summary>
		public int Delay { get; set; }

		/// <summary>
		/// Gets or sets the value for the placeholder text to display in the textbox.
		/// </summary>
		public string Placeholder { get; set; }

		/// <summary>
		/// Gets or sets the value of the CSS class name to apply when the grid is highlighting a match.
		/// </summary>
		public string CssMatch { get; set; }

		/// <summary>
		/// Gets or sets the value to inidicate whether to search values of hidden columns.
		/// </summary>
		[DefaultValue(false)]
		public bool SearchAllColumns { get; set; }
	}
}
