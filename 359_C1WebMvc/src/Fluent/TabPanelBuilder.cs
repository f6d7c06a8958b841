using System;
using System.Linq.Expressions;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to set <see cref="TabPanel"/> properties.
    /// </summary>
    public class TabPanelBuilder : ControlBuilder<TabPanel, TabPanelBuilder>
    {
        /// <summary>
        /// Add <see cref="Tab"/> object to Tabs property of <see cref="TabPanel" /> control.
        /// </summary>
        /// <param name="build">Set <see cref="Tab" /> properties</param>
        /// <returns></returns>
        public virtual TabPanelBuilder Tabs(Action<ListItemFactory<Tab,TabBuilder>> build)
        {
            // The factory receives Object.Tabs plus two delegates: one makes a new Tab and one
            // wraps a Tab in a TabBuilder. Tabs added in the callback therefore land directly in
            // the panel's collection.
            build(new ListItemFactory<Tab,TabBuilder>(Object.Tabs, () => new Tab(), t=>new TabBuilder(t)));
            return this;
        }

		/// <summary>
		/// Create a <see cref="TabPanelBuilder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="TabPanel" /> object that current object manages.</param>
		/// <returns>A <see cref="TabPanelBuilder" /> object.</returns>
		public TabPanelBuilder(TabPanel component) : base(component)
        {
        }

        /// <summary>
		/// Sets the <see cref="TabPanel.AutoSwitch" /> property.
		/// </summary>
		/// <param name="value">Indicates whether the active tab switches as the pointer hovers over the different tabs.</param>
		/// <returns>The current object.</returns>
		public TabPanelBuilder AutoSwitch(bool value)
		{
			// A plain flag assignment with no checks. It only records the choice, and the
			// behaviour is left to the rendered control.
			Object.AutoSwitch = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="TabPanel.IsAnimated" /> property.
		/// </summary>
		/// <param name="value">Indicates whether the active tab changes animatedly.</param>
		/// <returns>The current object.</returns>
		public TabPanelBuilder IsAnimated(bool value)
		{
			Object.IsAnimated = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="TabPanel.SelectedIndex" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the index of the selected tab.</param>
		/// <returns>The current object.</returns>
		public TabPanelBuilder SelectedIndex(int value)
		{
			// The index is stored without range checking against Tabs. It can be set before or
			// after Tabs is called, and a value outside the tab count is passed on unchanged.
			Object.SelectedIndex = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="TabPanel.OnClientSelectedIndexChanged" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function name called when the selected tab is changed.</param>
		/// <returns>The current object.</returns>
		public TabPanelBuilder OnClientSelectedIndexChanged(string value)
		{
			// This holds the name of a client-side function, not script code. The string is stored
			// as given.
			Object.OnClientSelectedIndexChanged = value; return this;
		}
    }
}
