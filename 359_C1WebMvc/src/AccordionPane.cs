using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Provides information about single Pane in an Accordion.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	public partial class AccordionPane
	{
		#region construction
        /// <summary>
        /// Creates an instance of AccordionPane.
        /// </summary>
		public AccordionPane()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AccordionPane"/> class.
		/// </summary>
		private void Initialize()
		{
		    // Panes start visible and collapsed; keep these in step with the DefaultValue(true)
		    // attributes.
		    IsVisible = true;
		    IsCollapsed = true;
		}
        #endregion

		#region Object Model
		/// <summary>
		/// Gets or sets the header data.
		/// </summary>
		public string Header { get; set; }

		/// <summary>
		/// Gets or sets the content data.
		/// </summary>
		public string Content { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this pane is disabled.
		/// </summary>
		public bool IsDisabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this pane is visible.
		/// </summary>
		[DefaultValue(true)]
		public bool IsVisible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this pane is collapsed.
		/// </summary>
		[DefaultValue(true)]
		public bool IsCollapsed { get; set; }
		#endregion
	}
}
