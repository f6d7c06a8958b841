using static C1.Web.Mvc.WebResources.GridExDefinitions;
using System;
using System.ComponentModel;
using System.IO;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents group panel that enables users to group the data by dragging column headers into it.
	/// </summary>
	/// <typeparam name="T">type of item in FlexGrid</typeparam>
	[Scripts(typeof(GroupPanel))]
	public class FlexGridGroupPanel<T> : Extender
	{
		private FlexGridBase<T> grid;
		private FlexGridFilter<T> filter;

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexGridGroupPanel{T}"/> class.
		/// </summary>
		/// <param name="grid">The <see cref="FlexGrid{T}"/> to work with.</param>
		/// <param name="selector">The CSS selector/id that specifies an existing element that will host the component.</param>
		public FlexGridGroupPanel(FlexGridBase<T> grid, string selector = null)
			: base(grid)
		{
			Initialize();
			Selector = selector;
			this.grid = grid;
		}

		internal override string ClientSubModule
		{
			get
			{
				return "grid.grouppanel.";
			}
		}

		internal override string ClientClass
		{
			get
			{
				return "GroupPanel";
			}
		}

		/// <summary>
		/// Registers script to the writer.
		/// </summary>
		/// <param name="writer"></param>
#if MVC5
		protected override void RegisterStartupScript(System.Web.UI.HtmlTextWriter writer)
#else
		protected override void RegisterStartupScript(TextWriter writer)
#endif
		{
			// With no selector, the script creates a host div and inserts it just before the
			// grid's host element, so the panel renders above the grid.
			if (String.IsNullOrEmpty(Selector))
			{
				writer.Write("var {0} = document.createElement('div'); {1}.hostElement.parentNode.insertBefore({0}, {1}.hostElement);", ClientElement, GetTargetInstance());
			}
			else
			{
				// The selector is written into a single-quoted script string, so it must not
				// contain a quote.
				writer.Write("var {0} = '{1}';", ClientElement, Selector);
			}
			// The element variable must be declared before the base script, which uses
			// ClientConstructorArgs to reference it.
			base.RegisterStartupScript(writer);
		}

		internal override string ClientConstructorArgs
		{
			get
			{
				// The client constructor gets the host element (or selector) first, then the grid
				// instance.
				return ClientElement + "," + GetTargetInstance();
			}
		}

		private string ClientElement
		{
			get
			{
				// Prefixing with UniqueId keeps the variable name distinct when a page has several
				// group panels.
				return UniqueId + "_GroupPanel";
			}
		}

		private void Initialize()
		{
			// These match the DefaultValue attributes, so a default left unchanged is not
			// serialized.
			MaxGroups = 6;
			HideGroupedColumns = true;
			ShowDragGlyphs = true;
		}

		/// <summary>
		/// Gets or sets the maximum number of groups the user can create.
		/// </summary>
		[DefaultValue(6)]
		public int MaxGroups { get; set; }

		/// <summary>
		/// Gets or sets the CSS selector/id that specifies an existing element that will host the component.
		/// </summary>
		[C1Ignore]
		public string Selector { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether grouped columns should be hidden.
		/// </summary>
		[DefaultValue(true)]
		public bool HideGroupedColumns { get; set; }

		/// <summary>
		/// Gets or sets the message to display in the panel when it is empty.
		/// </summary>
		public string Placeholder { get; set; }

		/// <summary>
		/// Gets or sets the flag that indicates whether or not group panel is disabled.
		/// </summary>
		public bool IsDisabled { get; set; }

		/// <summary>
		/// Gets a value associated with <see cref="FlexGridFilter{T}" /> object.
		/// </summary>
		public FlexGridFilter<T> Filter
		{
			get { return _GetFilter(); }
		}

		/// <summary>
		/// This method is only used by the framework and not intended to use directly from your code.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFilter()
		{
			return _ShouldSerializeFilter();
		}

		/// <summary>
		/// Gets or sets the name of the client function that creates group descriptions.
		/// </summary>
		[JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
		public virtual string GroupDescriptionCreator { get; set; }

		/// <summary>
		/// Gets or sets value to indicate whether show drag glyphs or not when hover mouse on the column header cell.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowDragGlyphs { get; set; }

		#region internal members

		/// <summary>
		/// The filter is created on first access, so reading Filter alone makes it serializable.
		/// </summary>
		private FlexGridFilter<T> _GetFilter()
		{
			if (filter == null)
			{
				filter = new FlexGridFilter<T>(grid);
			}
			return filter;
		}

		private bool _ShouldSerializeFilter()
		{
			// Checks the field, not the property, so checking does not create a filter.
			return filter != null;
		}

		#endregion internal members

	}
}
