using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Provides Information about a tab.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	public partial class Tab
	{
		#region Construction
        /// <summary>
        /// Creates an instance of Tab.
        /// </summary>
		public Tab()
		{
			// Tabs start visible; Initialize must agree with DefaultValue(true).
			Initialize();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Tab"/> class.
		/// </summary>
		private void Initialize()
		{
		    IsVisible = true;
		}
		#endregion
		#region Object Model
		/// <summary>
		/// Gets or sets a value indicating whether this tab is disabled.
		/// </summary>
		public bool IsDisabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this tab is visible.
		/// </summary>
		[DefaultValue(true)]
		public bool IsVisible { get; set; }

		/// <summary>
		/// Gets or sets the header.
		/// </summary>
		public string Header { get; set; }

		/// <summary>
		/// Gets or sets the tabpane.
		/// </summary>
		public string Pane { get; set; }
		#endregion
	}
}
