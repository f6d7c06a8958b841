using System;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#else
using System.Web.Mvc;
#endif

using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Sheet.Fluent
{
    /// <summary>
    /// Represents the sheet filter for which filtering should be applied to FlexSheet.
    /// </summary>
    public class FlexSheetFilterBuilder : BaseBuilder<FlexSheetFilter, FlexSheetFilterBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexSheetFilterBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="FlexSheetFilter"/> object.</param>
        public FlexSheetFilterBuilder(FlexSheetFilter obj) : base(obj)
        {
        }

        /// <summary>
        /// Sets the default filter type.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public FlexSheetFilterBuilder DefaultFilterType(FilterType value)
        {
            Object.DefaultFilterType = value;
            return this;
        }

        /// <summary>
        /// Sets the event to be fired after the filter is changed.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public FlexSheetFilterBuilder OnClientFilterApplied(string value)
        {
            Object.OnClientFilterApplied = value;
            return this;
        }

        /// <summary>
        /// Sets the event to be fired after filtering is finished.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public FlexSheetFilterBuilder OnClientFilterChanged(string value)
        {
            Object.OnClientFilterChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the event to be fired before the filter is changed.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public FlexSheetFilterBuilder OnClientFilterChanging(string value)
        {
            Object.OnClientFilterChanging = value;
            return this;
        }

        /// <summary>
        /// Sets whether to show filtering icons on the FlexSheet.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public FlexSheetFilterBuilder ShowFilterIcons(bool value)
        {
            Object.ShowFilterIcons = value;
            return this;
        }

        /// <summary>
        /// Sets the value that determines whether to show sort buttons.
        /// </summary>
		/// <param name="value">The passed in value</param>
        public FlexSheetFilterBuilder ShowSortButtons(bool value)
        {
            Object.ShowSortButtons = value;
            return this;
        }

    }
}
