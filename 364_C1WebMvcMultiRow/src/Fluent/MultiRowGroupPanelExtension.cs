using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.MultiRow.Fluent
{
    /// <summary>
    /// Builder extensions that attach a group panel to a MultiRow grid.
    /// </summary>
    public static class MultiRowGroupPanelExtension
    {
		/// <summary>
		/// Enables group panel feature.
		/// </summary>
		/// <typeparam name="T"><see cref="MultiRow{T}"/> generic type parameter.</typeparam>
		/// <param name="gridBuilder">A <see cref="MultiRowBuilder{T}"/> object.</param>
		/// <param name="gridGroupPanelBuilder">A action to configure the <see cref="FlexGridGroupPanel{T}"/> object.</param>
		/// <param name="selector">A CSS selector string that is used to locate the GroupPanel control.</param>
		/// <returns>An updated <see cref="MultiRowBuilder{T}"/>.</returns>
		public static MultiRowBuilder<T> ShowGroupPanel<T>(this MultiRowBuilder<T> gridBuilder, Action<FlexGridGroupPanelBuilder<T>> gridGroupPanelBuilder, string selector = null)
        {
            var multiRow = gridBuilder.Object;
            // A null selector is passed on as it is, leaving it to the panel to locate its
            // element.
            var fggb = new FlexGridGroupPanel<T>(multiRow, selector);
            // The panel is configured before it joins Extenders, so it is complete when the grid
            // renders.
            gridGroupPanelBuilder(new FlexGridGroupPanelBuilder<T>(fggb));
            multiRow.Extenders.Add(fggb);
            return gridBuilder;
        }

		/// <summary>
		/// Enables group panel feature.
		/// </summary>
		/// <typeparam name="T"><see cref="MultiRow{T}"/> generic type parameter.</typeparam>
		/// <param name="gridBuilder">A <see cref="MultiRowBuilder{T}"/> object.</param>
		/// <param name="selector">A CSS selector string that is used to locate the GroupPanel control.</param>
		/// <returns>An updated <see cref="MultiRowBuilder{T}"/>.</returns>
		public static MultiRowBuilder<T> ShowGroupPanel<T>(this MultiRowBuilder<T> gridBuilder, string selector = null)
        {
            var multiRow = gridBuilder.Object;
            var fggb = new FlexGridGroupPanel<T>(multiRow, selector);
            // Repeated calls add one panel each; nothing checks for an existing one.
            multiRow.Extenders.Add(fggb);
            return gridBuilder;
        }
    }
}
