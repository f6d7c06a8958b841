using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Olap.Fluent
{
    /// <summary>
    /// Provides a builder for <see cref="FlexChart{T}"/> object.
    /// </summary>
    public class PivotFlexChartBuilder : FlexChartCoreBuilder<object, FlexChart<object>, PivotFlexChartBuilder>
    {
        public PivotFlexChartBuilder(FlexChart<object> control) : base(control)
        {
        }

        /// <summary>
        /// Sets the <see cref="C1.Web.Mvc.Chart.FlexChartCore{T}.Options"/>.<see cref="ChartOptions.GroupWidth"/> property and returns the current <see cref="PivotFlexChartBuilder"/> object.
        /// </summary>
        /// <param name="value">A value in pixels indicating the width of a series group.</param>
        public PivotFlexChartBuilder GroupWidth(string value)
        {
            // The value is a string, so it is passed through as given without being parsed.
            Object.Options.GroupWidth = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="C1.Web.Mvc.Chart.FlexChartCore{T}.Stacking"/> property and returns the current <see cref="PivotFlexChartBuilder"/> object.
        /// </summary>
        /// <param name="value">A value that indicating how series objects are stacked.</param>
        public PivotFlexChartBuilder Stacking(C1.Web.Mvc.Chart.Stacking value)
        {
            Object.Stacking = value;
            return this;
        }

        /// <summary>
        /// Do not use this because the axis X of FlexChart in PivotChart cannot be configured.
        /// </summary>
        /// <param name="build">The settings builder.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder AxisX(Action<ChartAxisBuilder<object>> build)
        {
            // The build action is never called, so any axis settings in it are ignored. The
            // PivotChart controls the axes.
            return this;
        }

        /// <summary>
        /// Do not use this because the axis Y of FlexChart in PivotChart cannot be configured.
        /// </summary>
        /// <param name="build">The settings builder.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder AxisY(Action<ChartAxisBuilder<object>> build)
        {
            // The build action is never called, so any settings in it are ignored.
            return this;
        }

        /// <summary>
        /// This is a no-op because the PivotChart sets the X binding itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder BindingX(string value)
        {
            return this;
        }

        /// <summary>
        /// These members do nothing but return the builder, so existing fluent chains still compile
        /// while their settings have no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder SymbolSize(float value)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder SelectionIndex(int? value)
        {
            return this;
        }

        /// <summary>
        /// Every Bind overload is a no-op because the data always comes from the pivot engine.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder Bind(string xDataFieldName, string readActionUrl)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder Bind(string xDataFieldName, string valueProperty, string readActionUrl)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder Bind(string xDataFieldName, IEnumerable<Object> sourceCollection)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder Bind(string xDataFieldName, string valueProperty, IEnumerable<Object> sourceCollection)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder AxisX(Position position)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder AxisY(Position position)
        {
            return this;
        }

		#region Binding
        /// <summary>
        /// These overrides replace the base binding with a no-op, so no items source is ever
        /// attached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexChartBuilder Bind(Action<CollectionViewServiceBuilder<Object>> itemsSourceBuild)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexChartBuilder Bind(IEnumerable<Object> sourceCollection)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexChartBuilder Bind(string readActionUrl)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexChartBuilder ItemsSourceId(string Id)
        {
            return this;
        }
        /// <summary>
        /// This is a no-op. The chart's id is not set through this builder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder Id(string id)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder TemplateBind(string propertyName, string boundName)
        {
            return this;
        }

        /// <summary>
        /// This is a no-op, so the chart cannot be turned into a template here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexChartBuilder ToTemplate()
        {
            return this;
        }
		#endregion
	}
}
