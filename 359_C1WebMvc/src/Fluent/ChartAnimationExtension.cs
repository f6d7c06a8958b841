using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides one method to extend FlexChart to animation mode.
    /// </summary>
    public static class ChartAnimationExtension
    {
        /// <summary>
        /// Extends <see cref="FlexChart{T}"/> to animation mode.
        /// </summary>
        /// <typeparam name="T">The type of data source item object.</typeparam>
        /// <typeparam name="TChartBuilder">The mvc helper type.</typeparam>
        /// <param name="chartBuilder">The chart builder object.</param>
        /// <param name="animationBuilder">The animation builder object.</param>
        /// <example>
        /// <para>The following example shows how to extend the <see cref="FlexChart{T}"/> to chart animation.</para>
        /// <para>Chart animation Razor</para>
        /// <code lang="CS">
        /// @(Html.C1().FlexChart&lt;SaleItem&gt;()
        ///     .Bind(Model)
        ///     .AddBinding("Amount", "Sale Amount")
        ///     .BindingX("TimeIndex")
        ///     .ChartType(ChartType.SplineSymbols)
        ///     .ShowAnimation(ani =>
        ///     {
        ///         ani.AnimationMode(AnimationMode.All);
        ///         ani.AxisAnimation(true);
        ///         ani.Duration(500);
        ///         ani.Easing(Easing.Swing);
        ///     })
        /// )
        /// </code>
        /// </example>
        public static TChartBuilder ShowAnimation<T, TControl, TChartBuilder>(this FlexChartBaseBuilder<T, TControl, TChartBuilder> chartBuilder,  Action<ChartAnimationBuilder<T>> animationBuilder = null)
            where TControl : FlexChartBase<T>, IAnimatable
            where TChartBuilder : FlexChartBaseBuilder<T, TControl, TChartBuilder>
        {
            // The animation is bound to this chart instance, so it must be created from the
            // builder's own Object.
            TControl chart = chartBuilder.Object;
            C1.Web.Mvc.ChartAnimation<T> aniamtion = new C1.Web.Mvc.ChartAnimation<T>(chart);
            // A null delegate is allowed and leaves every animation option at its default.
            if (animationBuilder != null)
            {
                animationBuilder(new ChartAnimationBuilder<T>(aniamtion));
            }
            // The extender is added only after configuration, so the chart never holds a
            // half-configured animation; each call adds another animation.
            chart.Extenders.Add(aniamtion);
            // The cast is safe because the generic constraint ties TChartBuilder to this builder
            // type.
            return chartBuilder as TChartBuilder;
        }
    }
}
