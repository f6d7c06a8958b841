using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="ChartAxis`1"/> class.
    /// </summary>
    /// <typeparam name="T">The Type of data.</typeparam>
    public class ChartAxisBuilder<T> : BaseBuilder<ChartAxis<T>, ChartAxisBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAxisBuilder`1"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="ChartAxis`1"/> object to be extended.</param>
        public ChartAxisBuilder(ChartAxis<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Reversed"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the axis will be reversed.(80,70, for instance, instead of 70,80).</param>
        public ChartAxisBuilder<T> Reversed(bool value)
        {
            Object.Reversed = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.MajorUnit"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the interval at which tick marks and gridlines
        /// are drawn.</param>
        public ChartAxisBuilder<T> MajorUnit(double value)
        {
            Object.MajorUnit = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.MinorUnit"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the interval at which tick marks and gridlines are drawn.
        /// Applicable when axis is set to logarithmic.</param>
        public ChartAxisBuilder<T> MinorUnit(double value)
        {
            Object.MinorUnit = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Name"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that can be used to obtain the axis object from the Axes collection of the chart.</param>
        public ChartAxisBuilder<T> Name(string value)
        {
            Object.Name = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Title"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the title of the axis.</param>
        public ChartAxisBuilder<T> Title(string value)
        {
            Object.Title = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Format"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate how labels display values.</param>
        public ChartAxisBuilder<T> Format(string value)
        {
            Object.Format = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.MajorGrid"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the major gridlines is visible.</param>
        public ChartAxisBuilder<T> MajorGrid(bool value)
        {
            Object.MajorGrid = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.MinorGrid"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the minor gridlines is visible.</param>
        public ChartAxisBuilder<T> MinorGrid(bool value)
        {
            Object.MinorGrid = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.AxisLine"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the axis will be create.</param>
        public ChartAxisBuilder<T> AxisLine(bool value)
        {
            Object.AxisLine = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Labels"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the axis labels will be visible.</param>
        public ChartAxisBuilder<T> Labels(bool value)
        {
            Object.Labels = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.LabelAngle"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the angle in degree at which labels will be displayed on the axis.</param>
        public ChartAxisBuilder<T> LabelAngle(int? value)
        {
            // Null is accepted and is stored as null rather than as an angle.
            Object.LabelAngle = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Origin"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the axis will intersect another axis.</param>
        public ChartAxisBuilder<T> Origin(double? value)
        {
            // Null is allowed here, so a previously set origin can be cleared.
            Object.Origin = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.ItemFormatter"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the callback function that enables you to format each point for the axis independently of the other data points via JavaScript.</param>
        public ChartAxisBuilder<T> ItemFormatter(string value)
        {
            // The string is stored as given; it is meant to name or hold client-side JavaScript.
            Object.ItemFormatter = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.OnClientRangeChanged"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate a callback function that gets evaluated when an axis range is changed.</param>
        public ChartAxisBuilder<T> OnClientRangeChanged(string value)
        {
            Object.OnClientRangeChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Binding"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the names of the properties containing the values for axis.
        /// The value of this property is a string that contains one or more comma-separated names.</param>
        public ChartAxisBuilder<T> Binding(string value)
        {
            // Comma-separated field names are kept as one string; they are not split or checked
            // here.
            Object.Binding = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.LogBase"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the logarithmic base to use if the axis is logarithmic.</param>
        public ChartAxisBuilder<T> LogBase(double? value)
        {
            Object.LogBase = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.LabelAlign"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the axis label alignment.</param>
        public ChartAxisBuilder<T> LabelAlign(string value)
        {
            Object.LabelAlign = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.PlotAreaIndex"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the index of plot area to which to attach this axis.</param>
        public ChartAxisBuilder<T> PlotAreaIndex(int? value)
        {
            Object.PlotAreaIndex = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.LabelPadding"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the distance between labels and axis.</param>
        public ChartAxisBuilder<T> LabelPadding(int value)
        {
            Object.LabelPadding = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Position"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the axis position.</param>
        public ChartAxisBuilder<T> Position(Position value)
        {
            Object.Position = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.MajorTickMarks"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the major tick marks.</param>
        public ChartAxisBuilder<T> MajorTickMarks(AxisTickMark value)
        {
            Object.MajorTickMarks = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.MinorTickMarks"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the minor tick marks.</param>
        public ChartAxisBuilder<T> MinorTickMarks(AxisTickMark value)
        {
            Object.MinorTickMarks = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.OverlappingLabels"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the overlapping labels setting.</param>
        public ChartAxisBuilder<T> OverlappingLabels(AxisOverlappingLabels value)
        {
            Object.OverlappingLabels = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Bind(String)"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="readActionUrl">The URL to the controller action method that serves the external data.</param>
        public ChartAxisBuilder<T> Bind(string readActionUrl)
        {
            // GetDataSource with CollectionViewService<T> selects the data source the URL is
            // written to, so this overload and the collection overload both target a
            // CollectionViewService.
            Object.GetDataSource<CollectionViewService<T>>().ReadActionUrl = readActionUrl;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Bind(String)"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="bindingFields">The value being used for the <paramref name="Binding"/> property.</param>
        /// <param name="readActionUrl">The URL to the controller action method that serves the external data.</param>
        public ChartAxisBuilder<T> Bind(string bindingFields, string readActionUrl)
        {
            // Binding is set first, then the URL, and both are written to the same axis.
            Binding(bindingFields);
            Bind(readActionUrl);
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Bind(IEnumerable{T})"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="sourceCollection">The collection to be used for binding.</param>
        public ChartAxisBuilder<T> Bind(System.Collections.Generic.IEnumerable<T> sourceCollection)
        {
            // The collection is stored by reference, so later changes to it before rendering are
            // seen.
            Object.GetDataSource<CollectionViewService<T>>().SourceCollection = sourceCollection;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Bind(IEnumerable{T})"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="bindingFields">The value being used for the <paramref name="Binding"/> property.</param>
        /// <param name="sourceCollection">The collection to be used for binding.</param>
        public ChartAxisBuilder<T> Bind(string bindingFields, System.Collections.Generic.IEnumerable<T> sourceCollection)
        {
            Binding(bindingFields);
            Bind(sourceCollection);
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Min"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the minimum value of the axis.</param>
        public ChartAxisBuilder<T> Min(double? value)
        {
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Min"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the minimum value of the axis.</param>
        public ChartAxisBuilder<T> Min(DateTime value)
        {
            // The same Min property holds either a double or a DateTime, depending on which
            // overload was called last.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Max"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the maximum value of the axis.</param>
        public ChartAxisBuilder<T> Max(double? value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder`1.Max"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the maximum value of the axis.</param>
        public ChartAxisBuilder<T> Max(DateTime value)
        {
            // The DateTime overload writes to the same Max property as the double overload, so the
            // last call wins.
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder` 1.BindODataSource"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="ODataCollectionViewService`1"/>.</param>
        public ChartAxisBuilder<T> BindODataSource(Action<ODataCollectionViewServiceBuilder<T>> build)
        {
            // The action configures an ODataCollectionViewService taken from GetDataSource, which
            // is a different service type from the one the Bind overloads use.
            build(new ODataCollectionViewServiceBuilder<T>(Object.GetDataSource<ODataCollectionViewService<T>>()));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="ChartAxisBuilder` 1.BindODataVirtualSource"/> property for the <see cref="ChartAxis`1"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="ODataCollectionViewService`1"/>.</param>
        public ChartAxisBuilder<T> BindODataVirtualSource(Action<ODataVirtualCollectionViewServiceBuilder<T>> build)
        {
            // This works like BindODataSource, but the service is requested as
            // ODataVirtualCollectionViewService.
            build(new ODataVirtualCollectionViewServiceBuilder<T>(Object.GetDataSource<ODataVirtualCollectionViewService<T>>()));
            return this;
        }
    }
}
