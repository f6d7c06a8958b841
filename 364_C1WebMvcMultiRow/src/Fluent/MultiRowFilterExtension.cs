using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.MultiRow.Fluent
{
    /// <summary>
    /// Builder extensions that attach a FlexGrid filter to a MultiRow grid.
    /// </summary>
    public static class MultiRowFilterExtension
    {
		/// <summary>
		/// Enables filtering feature.
		/// </summary>
		/// <typeparam name="T"><see cref="MultiRow{T}"/> generic type parameter.</typeparam>
		/// <param name="multiRowBuilder">A <see cref="MultiRowBuilder{T}"/> object.</param>
		/// <param name="gridFilterBuilder">A action to configure the <see cref="FlexGridFilter{T}"/> object.</param>
		/// <returns>An updated <see cref="MultiRowBuilder{T}"/>.</returns>
		public static MultiRowBuilder<T> Filterable<T>(this MultiRowBuilder<T> multiRowBuilder, Action<FlexGridFilterBuilder<T>> gridFilterBuilder)
        {
            var multiRow = multiRowBuilder.Object;
            // The filter is bound to this grid instance.
            var fgf = new FlexGridFilter<T>(multiRow);
            // The caller configures the filter before it is registered, so settings are in place
            // when the grid renders its extenders.
            gridFilterBuilder(new FlexGridFilterBuilder<T>(fgf));
            multiRow.Extenders.Add(fgf);
            return multiRowBuilder;
        }

		/// <summary>
		/// Enables filtering feature.
		/// </summary>
		/// <typeparam name="T"><see cref="MultiRow{T}"/> generic type parameter.</typeparam>
		/// <param name="multiRowBuilder">A <see cref="MultiRowBuilder{T}"/> object.</param>
		/// <returns>An updated <see cref="MultiRowBuilder{T}"/>.</returns>
		public static MultiRowBuilder<T> Filterable<T>(this MultiRowBuilder<T> multiRowBuilder)
        {
            var multiRow = multiRowBuilder.Object;
            var fgf = new FlexGridFilter<T>(multiRow);
            // Each call adds another filter, so calling this twice registers two filters.
            multiRow.Extenders.Add(fgf);
            return multiRowBuilder;
        }
    }

}
