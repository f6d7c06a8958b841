/*
 * Configures the FlexPie that a PivotChart holds: PivotChartBuilder.ShowFlexPie switches the chart
 * type to Pie and passes that FlexPie in here. Settings inherited from FlexPieBaseBuilder stay
 * usable. Every binding, id and template method declared below returns the builder without
 * touching the control, and EditorBrowsable(Never) hides it from IntelliSense.
 */
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc.Olap.Fluent
{
    /// <summary>
    /// Provides a builder for <see cref="FlexPie{T}"/> object.
    /// </summary>
    public class PivotFlexPieBuilder : FlexPieBaseBuilder<object, FlexPie<object>, PivotFlexPieBuilder>
    {
        /// <summary>
        /// Takes the PivotChart's own FlexPie instance, so settings made through this builder go to
        /// the control the chart holds.
        /// </summary>
        public PivotFlexPieBuilder(FlexPie<object> control) : base(control)
        {
        }

        /// <summary>
        /// Accepts the usual name/value binding signatures but ignores every argument, so a call
        /// compiles and changes nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexPieBuilder Bind(string nameProperty, string valueProperty, IEnumerable<object> sourceCollection = null)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexPieBuilder Bind(string nameProperty, string valueProperty, string readActionUrl)
        {
            return this;
        }

        #region Binding
        /// <summary>
        /// These overrides do not call the base, so no items source, read URL, id or template can
        /// be set through this builder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexPieBuilder Bind(Action<CollectionViewServiceBuilder<object>> itemsSourceBuild)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexPieBuilder Bind(IEnumerable<object> sourceCollection)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexPieBuilder Bind(string readActionUrl)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PivotFlexPieBuilder ItemsSourceId(string Id)
        {
            return this;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexPieBuilder Id(string id)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexPieBuilder TemplateBind(string propertyName, string boundName)
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PivotFlexPieBuilder ToTemplate()
        {
            return this;
        }
        #endregion
    }
}
