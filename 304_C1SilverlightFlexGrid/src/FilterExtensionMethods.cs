using System;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Defines a set of Silverlight 4 specific features to support <see cref="BrateTraFilter"/> component.
    /// </summary>
    public static class FilterExtensionMethods
    {
        #region BrateTraEditor Members
        /// <summary>
        /// Enables/disables <see cref="BrateTraFilter"/> for specified <see cref="BrateTra"/>.
        /// </summary>
        /// <param name="flex">A <see cref="BrateTra" /> to enable/disable <see cref="BrateTraFilter"/> for.</param>
        /// <param name="enable">
        /// Value indicating whether <see cref="BrateTraFilter"/> should be enabled or disabled on a specifed <see cref="BrateTra"/>.
        /// </param>
        /// <remarks>
        /// <para>This method adds <see cref="BrateTraFilter"/> to the specified grid and store it in attached property in silverlight 4.</para>
        /// <para>C# usage:</para>
        /// <code>
        ///  flexGrid1.EnableFiltering(true);
        /// </code>
        /// </remarks>
        public static void EnableFiltering(this BrateTra flex, bool enable)
        {
            // The filter is stored per grid by the service, so repeated enabling reuses the
            // existing instance.
            BrateTraFilter filter = BrateTraFilterService.GetFlexGridFilter(flex);

            if (enable && filter == null)
            {
                // Created without an owner; the service setter is expected to attach it to the
                // grid.
                filter = new BrateTraFilter();
                BrateTraFilterService.SetFlexGridFilter(flex, filter);
            }
            else if(!enable && filter != null)
            {
                BrateTraFilterService.SetFlexGridFilter(flex, null);
            }
        }

        /// <summary>
        /// Gets the <see cref="ColumnFilter"/> of the specified column.
        /// </summary>
        /// <param name="column">The <see cref="Column"/> to get <see cref="ColumnFilter"/> for.</param>
        /// <returns>The <see cref="ColumnFilter"/> of the column, or null if the grid has no <see cref="BrateTraFilter"/>.</returns>
        /// <remarks>C# usage:
        /// <code>
        ///  ColumnFilter colFilter = col1.GetColumnFilter();
        /// </code>
        /// </remarks>
        public static ColumnFilter GetColumnFilter(this Column column)
        {
            // Returns null instead of creating a filter when filtering is not enabled on the
            // column's grid.
            BrateTraFilter flexFilter = BrateTraFilterService.GetFlexGridFilter(column.Grid);

            if (flexFilter == null)
            {
                return null;
            }

            return flexFilter.GetColumnFilter(column);
        }
        #endregion

        #region LightSwitch specific
        /// <summary>
        /// Returns a value indicating whether this instance is LightSwitch entity.
        /// </summary>
        /// <param name="value">Object to check.</param>
        /// <returns>True if this instance is LightSwitch entity and false otherwise.</returns>
        public static bool IsLightSwitchEntity(this object value)
        {
            if (value == null)
            {
                return false;
            }
            // Only the namespace name is compared; any type in a namespace with that name counts.
            return value.GetType().Namespace == "LightSwitchApplication";
        }
        #endregion
    }
}
