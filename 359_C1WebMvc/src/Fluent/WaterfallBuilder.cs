using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a declarative syntax for populating a <see cref="Waterfall{T}" /> component.
    /// </summary>
    /// <typeparam name="T">
    /// The type of data bound to the control from an <see cref="ItemsControlBuilder{T,TControl,TBuilder}.Bind(IEnumerable{T})" /> call.
    /// </typeparam>
    public class WaterfallBuilder<T> : ExtraSeriesBuilder<T, Waterfall<T>, WaterfallBuilder<T>>
    {
        /// <summary>
        /// Gets or sets array of positions of intermediate total labels.
        /// </summary>
        /// <param name="positions">Positions of intermediate total labels</param>
        /// <returns></returns>
        public WaterfallBuilder<T> IntermediateTotalPositions(params int[] positions)
        {
            // The array is stored by reference rather than copied, so changing it after this call
            // changes the positions on the series; no positions given stores an empty array, not
            // null.
            this.Object.IntermediateTotalPositions = positions;
            return this;
        }

        /// <summary>
        /// Gets or sets array of labels of intermediate total labels.
        /// </summary>
        /// <param name="labels">Labels of intermediate total labels</param>
        /// <returns></returns>
        public WaterfallBuilder<T> IntermediateTotalLabels(params string[] labels)
        {
            // Stored by reference like the positions; the labels are presumably matched to
            // IntermediateTotalPositions by index, but nothing here checks that the two arrays
            // have equal length.
            this.Object.IntermediateTotalLabels = labels;
            return this;
        }

        /// <summary>
        /// Creates one instance for Waterfall control.
        /// </summary>
        /// <param name="obj">The Waterfall control to be created.</param>
        public WaterfallBuilder(Waterfall<T> obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets a value indicating whether to draw connecting lines betwen columns.
        /// </summary>
        /// <param name="value">Indicating whether to draw connecting lines betwen columns.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> ConnectorLines(bool value)
        {
            // Each setter overwrites the previous value, so when an option is set twice in a chain
            // the last call wins.
            this.Object.ConnectorLines = value;
            return this;
        }

        /// <summary>
        /// Sets a value indicating whether the data points are relative or absolute.
        /// </summary>
        /// <param name="value">Indicating whether the data points are relative or absolute.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> RelativeData(bool value)
        {
            this.Object.RelativeData = value;
            return this;
        }
            
        /// <summary>
        /// Sets a value indicating whether to show the intermediate totals.
        /// </summary>
        /// <param name="value">Indicating whether to show the intermediate totals.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> ShowIntermediateTotal(bool value)
        {
            this.Object.ShowIntermediateTotal = value;
            return this;
        }

        /// <summary>
        /// Sets a value indicating whether to show the total.
        /// </summary>
        /// <param name="value">Indicating whether to show the total.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> ShowTotal(bool value)
        {
            this.Object.ShowTotal = value;
            return this;
        }

        /// <summary>
        /// Sets the start position of total column.
        /// </summary>
        /// <param name="value">Start position of total column.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> Start(int? value)
        {
            // Null is accepted and passed through, leaving the start column to whatever the series
            // does when it has no start value.
            this.Object.Start = value;
            return this;
        }

        /// <summary>
        /// Sets the label of start column.
        /// </summary>
        /// <param name="value">Label of start column.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> StartLabel(string value)
        {
            this.Object.StartLabel = value;
            return this;
        }

        /// <summary>
        /// Gets or sets value to the custom styles.
        /// </summary>
        /// <param name="build">Custom styles</param>
        /// <returns></returns>
        public WaterfallBuilder<T> Styles(Action<WaterfallStylesBuilder> build)
        {
            // The delegate edits the series' existing Styles object in place instead of replacing
            // it, so styles set by earlier calls are kept unless the delegate overwrites them.
            build(new WaterfallStylesBuilder(this.Object.Styles));
            return this;
        }

        /// <summary>
        /// Sets the label of total column
        /// </summary>
        /// <param name="value">Label of total column.</param>
        /// <returns></returns>
        public WaterfallBuilder<T> TotalLabel(string value)
        {
            this.Object.TotalLabel = value;
            return this;
        }
    }
}
