using C1.Web.Mvc.Olap.Fluent;

namespace C1.Web.Mvc.Olap.Fluent
{
    /// <summary>
    /// Extends <see cref="C1.Web.Mvc.Fluent.ControlBuilderFactory"/> to provide methods for creating <see cref="C1.Web.Mvc.Fluent.ControlBuilder"/> for <see cref="PivotGrid"/>, <see cref="PivotPanel"/>, <see cref="PivotEngine"/> and <see cref="PivotChart"/>.
    /// </summary>
    public static class ControlBuilderFactoryExtension
    {
        /// <summary>
        /// Creates a <see cref="PivotEngine"/> and <see cref="PivotEngineBuilder"/> that allow you to apply settings for the <see cref="PivotEngine"/>.
        /// </summary>
        /// <param name="controlBuilderFactory">The <see cref="C1.Web.Mvc.Fluent.ControlBuilderFactory"/> object.</param>
        public static PivotEngineBuilder PivotEngine(this C1.Web.Mvc.Fluent.ControlBuilderFactory controlBuilderFactory)
        {
            // The engine takes the factory's helper and has no selector, unlike the other
            // controls.
            return new PivotEngineBuilder(new PivotEngine(controlBuilderFactory._helper));
        }

        /// <summary>
        /// Creates the <see cref="PivotPanel"/> with an optional <paramref name="selector"/> and returns the <see cref="PivotPanelBuilder"/> object.
        /// </summary>
        /// <param name="controlBuilderFactory">The <see cref="C1.Web.Mvc.Fluent.ControlBuilderFactory"/> object.</param>
        /// <param name="selector">A selector that identifies the tag associated with the control's host element.</param>
        public static PivotPanelBuilder PivotPanel(this C1.Web.Mvc.Fluent.ControlBuilderFactory controlBuilderFactory, string selector = null)
        {
            // A null selector is passed through unchanged to the PivotPanel constructor.
            return new PivotPanelBuilder(new PivotPanel(controlBuilderFactory._helper, selector));
        }

        /// <summary>
        /// Creates the <see cref="PivotGrid"/> with an optional <paramref name="selector"/> and returns the <see cref="PivotGridBuilder"/> object.
        /// </summary>
        /// <param name="controlBuilderFactory">The <see cref="C1.Web.Mvc.Fluent.ControlBuilderFactory"/> object.</param>
        /// <param name="selector">A selector that identifies the tag associated with the control's host element.</param>
        public static PivotGridBuilder PivotGrid(this C1.Web.Mvc.Fluent.ControlBuilderFactory controlBuilderFactory, string selector = null)
        {
            // A null selector is passed through unchanged to the PivotGrid constructor.
            return new PivotGridBuilder(new PivotGrid(controlBuilderFactory._helper, selector));
        }

        /// <summary>
        /// Creates the <see cref="PivotChart"/> with an optional <paramref name="selector"/> and returns the <see cref="PivotChartBuilder"/> object.
        /// </summary>
        /// <param name="controlBuilderFactory">The <see cref="C1.Web.Mvc.Fluent.ControlBuilderFactory"/> object.</param>
        /// <param name="selector">A selector that identifies the tag associated with the control's host element.</param>
        public static PivotChartBuilder PivotChart(this C1.Web.Mvc.Fluent.ControlBuilderFactory controlBuilderFactory, string selector = null)
        {
            // A null selector is passed through unchanged to the PivotChart constructor.
            return new PivotChartBuilder(new PivotChart(controlBuilderFactory._helper, selector));
        }

        /// <summary>
        /// Creates the <see cref="Slicer"/> with an optional <paramref name="selector"/> and returns the <see cref="SlicerBuilder"/> object.
        /// </summary>
        /// <param name="controlBuilderFactory">The <see cref="C1.Web.Mvc.Fluent.ControlBuilderFactory"/> object.</param>
        /// <param name="selector">A selector that identifies the tag associated with the control's host element.</param>
        public static SlicerBuilder Slicer(this C1.Web.Mvc.Fluent.ControlBuilderFactory controlBuilderFactory, string selector = null)
        {
            // A null selector is passed through unchanged to the Slicer constructor.
            return new SlicerBuilder(new Slicer(controlBuilderFactory._helper, selector));
        }
    }
}
