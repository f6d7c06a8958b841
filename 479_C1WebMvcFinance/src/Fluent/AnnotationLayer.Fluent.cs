using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// Provides an extension method to add annotation layer to <see cref="FinancialChart{T}"/>.
    /// </summary>
    public static class FinanceAnnotationExtension
    {
        /// <summary>
        /// Adds an annotation layer to <see cref="FinancialChart{T}"/>
        /// using a <see cref="AnnotationLayerBuilder{T}"/>.
        /// </summary>
        /// <param name="financialChartBuilder">The <see cref="FinancialChartBuilder{T}"/>.</param>
        /// <param name="annotationLayerBuilder">
        /// A <see cref="Action{AnnotationLayerBuilder}"/> that is responsible for
        /// building up settings for annotations for a <see cref="FinancialChart{T}"/>.
        /// </param>
        /// <returns>The <see cref="FinancialChartBuilder{T}"/> to chain more actions.</returns>
        public static FinancialChartBuilder<T> AddAnnotationLayer<T>(this FinancialChartBuilder<T> financialChartBuilder,
            Action<AnnotationLayerBuilder<T>> annotationLayerBuilder)
        {
            // The builder's underlying chart is the owner of the new layer; the layer is built
            // against it before any annotation is configured.
            FinancialChart<T> financialChart = financialChartBuilder.Object;
            AnnotationLayer<T> annotationLayer = new AnnotationLayer<T>(financialChart);
            // The caller's action runs before the layer is attached, so everything it configures
            // is already in place when the layer joins the chart's extenders.
            annotationLayerBuilder(new AnnotationLayerBuilder<T>(annotationLayer));
            // Each call appends a further layer; calling this twice leaves two separate annotation
            // layers on the chart rather than merging them.
            financialChart.Extenders.Add(annotationLayer);
            return financialChartBuilder;
        }
    }
}
