using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for date-range inputs; overrides MonthCount and SelectionMode so they return
    /// InputDateRangeBuilder directly.
    /// </summary>
    public class InputDateRangeBuilder : InputDateBaseBuilder<InputDateRange, InputDateRangeBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputDateRangeBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public InputDateRangeBuilder(InputDateRange component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="InputDateRange.MonthCount"/> property value.
        /// </summary>
        public override InputDateRangeBuilder MonthCount(int value)
        {
            // Object is InputDateRange here, so this writes InputDateRange.MonthCount; if that
            // property hides the base one, the two are different properties.
            Object.MonthCount = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputDateRange.SelectionMode"/> property value.
        /// </summary>
        public override InputDateRangeBuilder SelectionMode(DateSelectionMode value)
        {
            Object.SelectionMode = value;
            return this;
        }
    }
}
