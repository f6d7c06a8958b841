using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for the grid search box; it is linked to a grid through a string value, not an
    /// object reference.
    /// </summary>
    public class FlexGridSearchBuilder : ControlBuilder<FlexGridSearch, FlexGridSearchBuilder>
    {
        /// <summary>
        /// Creates one <see cref="FlexGridSearchBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public FlexGridSearchBuilder(FlexGridSearch component) : base(component)
        {
        }

        /// <summary>
        /// Sets the value to Grid property
        /// </summary>
        public FlexGridSearchBuilder Grid(string value)
        {
            // Stores only the string; nothing here checks that it names an existing grid.
            Object.Grid = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridSearch.Text"/> property value.
        /// </summary>
        public FlexGridSearchBuilder Text(string value)
        {
            Object.Text = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridSearch.Delay"/> property value.
        /// </summary>
        public FlexGridSearchBuilder Delay(int value)
        {
            // Delay is stored as an int with no range check, so zero or negative values pass
            // through unchanged.
            Object.Delay = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridSearch.Placeholder"/> property value.
        /// </summary>
        public FlexGridSearchBuilder Placeholder(string value)
        {
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridSearch.CssMatch"/> property value.
        /// </summary>
        public FlexGridSearchBuilder CssMatch(string value)
        {
            Object.CssMatch = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridSearch.SearchAllColumns"/> property value.
        /// </summary>
        public FlexGridSearchBuilder SearchAllColumns(bool value)
        {
            Object.SearchAllColumns = value;
            return this;
        }
    }
}
