using System;
using System.Linq;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Olap.Fluent
{
    /// <summary>
    /// Extends the <see cref="PivotFieldBaseBuilder{TControl, TBuilder}"/> class with fluent methods.
    /// </summary>
    /// <typeparam name="TControl">The <see cref="Olap.PivotField"/> or <see cref="Olap.PivotMeasure"/> type</typeparam>
    /// <typeparam name="TBuilder">The builder type of field</typeparam>
    public abstract class PivotFieldBaseBuilder<TControl, TBuilder> 
        : BaseBuilder<TControl, TBuilder> 
        where TControl: PivotFieldBase
        where TBuilder: PivotFieldBaseBuilder<TControl, TBuilder>
    {
        /// <summary> Create a new instance of PivotFieldBuilder. </summary>
        /// <param name="obj">The instance of <see cref="Olap.PivotField"/> type</param>
        protected PivotFieldBaseBuilder(TControl obj) : base(obj) { }

        /// <summary>
        /// The field name or caption from which to obtain the field value.
        /// </summary>
        public TBuilder Binding(string value)
        {
            // Only the value is stored here; whether the name matches a field or caption is
            // resolved later when the component renders.
            Object.Binding = value;
            // The cast relies on the constraint that TBuilder derives from this class, so it
            // always yields the concrete builder and chained calls keep the subclass's own methods
            // available.
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the field caption, to display as a row or column header.
        /// </summary>
        public TBuilder Header(string value)
        {
            Object.Header = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The <see cref="Olap.PivotFilter"/> settings.
        /// </summary>
        public TBuilder Filter(Action<PivotFilterBuilder> build)
        {
            // The callback edits the filter already held by the field rather than a new one, so
            // settings from earlier Filter calls stay unless overwritten; a null callback throws
            // before anything is changed.
            build(new PivotFilterBuilder(Object.Filter));
            return this as TBuilder;
        }

        /// <summary>
        /// Value aggregation function for the field.
        /// </summary>
        public TBuilder Aggregate(Aggregate value)
        {
            Object.Aggregate = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Calculation to apply to the pivot engine aggregates.
        /// (see the <see cref="Olap.ShowAs"/> enumeration).
        /// </summary>
        public TBuilder ShowAs(ShowAs value)
        {
            Object.ShowAs = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Name of the field that contains the weighting factor
        /// for the <see cref="Olap.ShowAs.PctGrand"/>
        /// and <see cref="Olap.ShowAs.PctRow" />,
        /// <see cref="Olap.ShowAs.PctCol" /> values calculations.
        /// (see the <see cref="Olap.PivotFieldBase.ShowAs"/> property).
        /// </summary>
        public TBuilder WeightField(string value)
        {
            // The weighting field only takes effect when ShowAs is PctGrand, PctRow or PctCol;
            // with other calculations the stored name is kept but has no bearing on the result.
            Object.WeightField = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The field data type.
        /// </summary>
        public TBuilder DataType(DataType? value)
        {
            // Passing null clears the data type, so the field no longer carries an explicit type.
            Object.DataType = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Value format string to use for changing the values display.
        /// </summary>
        public TBuilder Format(string value)
        {
            Object.Format = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Column width in pixels to display the field data.
        /// </summary>
        public TBuilder Width(int value)
        {
            // The width is stored as given, so zero or negative values are not rejected here.
            Object.Width = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Indicates whether to wrap or prevent wrapping field values inside columns.
        /// </summary>
        public TBuilder WordWrap(bool value)
        {
            Object.WordWrap = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to sort the field values
        /// in a descending order.
        /// </summary>
        public TBuilder Descending(bool value)
        {
            Object.Descending = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Value
        /// properties should be used as text or html.
        /// </summary>
        public TBuilder IsContentHtml(bool value)
        {
            Object.IsContentHtml = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the name of a function to execute when
        /// a property value changes on this field.
        /// This overrides the <see cref="Olap.PivotGridBase.OnClientPropertyChanged"/>
        /// property on the <see cref="Olap.PivotField"/> control.
        /// </summary>
        public TBuilder OnClientPropertyChanged(string value)
        {
            // The value is the name of a client-side function, not code; it takes precedence over
            // the grid-level handler for this field only.
            Object.OnClientPropertyChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Internal so that only this assembly can assign the key, and virtual so that a derived
        /// field builder can change how the key is applied.
        /// </summary>
        internal virtual TBuilder Key(string value)
        {
            Object.Key = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The function that performs the sorting on flat field values.
        /// this overrides the <see cref="Olap.PivotGridBase.SortComparer"/> property.
        /// </summary>
        /// <remarks>
        /// The function takes two values as arguments and returns a negative value if
        /// the first is less than the second, a positive value if the first one is greater than the second,
        /// or 0 if they are equal.
        /// </remarks>
        public TBuilder SortComparer(string value)
        {
            // The string names a client comparer returning negative, zero or positive; it replaces
            // the grid-level comparer for this field only.
            Object.SortComparer = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The function that performs the retrieving of the field values.
        /// this overrides the <see cref="Olap.PivotGridBase.GetValue"/> property.
        /// </summary>
        /// <remarks>
        /// The function takes "PivotViewField", "row.pivotFieldKeys", "PivotGridBase" as arguments and returns a value of field.
        /// </remarks>
        public TBuilder GetValue(string value)
        {
            // The string names a client function; it replaces the grid-level value getter for this
            // field only.
            Object.GetValue = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this field is shown in the grid.
        /// </summary>
        public TBuilder Visible(bool value)
        {
            Object.Visible = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The function that performs the retrieval of the aggregate values.
        /// this overrides the <see cref="Olap.PivotGridBase.GetAggregateValue"/> property.
        /// </summary>
        /// <remarks>
        /// The function takes "PivotFieldKeys or key, PivotField, PivotGridBase" as arguments and returns a value of aggregate.
        /// </remarks>
        public TBuilder GetAggregateValue(string value)
        {
            // The string names a client function; it replaces the grid-level aggregate getter for
            // this field only.
            Object.GetAggregateValue = value;
            return this as TBuilder;
        }
    }

    /// <summary>
    /// Represents a builder of the <see cref="PivotFilter" /> type.
    /// </summary>
    public class PivotFilterBuilder : BaseBuilder<PivotFilter, PivotFilterBuilder>
    {

        /// <summary>Create a new instance of PivotFilterBuilder. </summary>
        /// <param name="obj">The instance of <see cref="PivotFilter"/> type</param>
        public PivotFilterBuilder(PivotFilter obj) : base(obj) { }

        /// <summary>
        /// Sets a type of pivot filter
        /// </summary>
        public PivotFilterBuilder FilterType(FilterType? value)
        {
            Object.FilterType = value;
            return this;
        }

        /// <summary>
        /// The <see cref="ValueFilter" /> settings.
        /// </summary>
        public PivotFilterBuilder ValueFilter(Action<ValueFilterBuilder> build)
        {
            // As with Filter, the callback works on the value filter already held by the pivot
            // filter, so earlier settings persist between calls.
            build(new ValueFilterBuilder(Object.ValueFilter));
            return this;
        }
    }

}
