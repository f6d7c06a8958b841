using C1.Web.Mvc.Serialization;
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// <see cref="ChartAxisBuilder{T}"/> provides the options for configuring the <see cref="ChartAxis{T}"/>.
    /// </summary>
    public class ChartAxisBuilder<T> : BaseBuilder<C1.Web.Mvc.ChartAxis<T>, ChartAxisBuilder<T>>
    {
        /// <summary>
        /// Gets or sets a value that determines whether axis labels are positioned to the Axis.
        /// </summary>
        /// <param name="value">An Position that determines whether axis labels are positioned to the Axis.</param>
        public ChartAxisBuilder<T> Position(C1.Web.Mvc.Chart.Position value)
        {
            Object.Position = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the location of the axis major tick marks.
        /// </summary>
        /// <param name="value">An AxisTickMark that determines the location of the major tick marks.</param>
        public ChartAxisBuilder<T> MajorTickMarks(C1.Web.Mvc.Chart.AxisTickMark value)
        {
            Object.MajorTickMarks = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the location of the axis minor tick marks.
        /// </summary>
        /// <param name="value">An AxisTickMark that determines the location of the minor tick marks.</param>
        public ChartAxisBuilder<T> MinorTickMarks(C1.Web.Mvc.Chart.AxisTickMark value)
        {
            Object.MinorTickMarks = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines how axis labels are handled when they overlap.
        /// </summary>
        /// <param name="value">An AxisOverlappingLabels that determines how axis labels are handled when they overlap.</param>
        public ChartAxisBuilder<T> OverlappingLabels(C1.Web.Mvc.Chart.AxisOverlappingLabels value)
        {
            Object.OverlappingLabels = value;
            return this;
        }

        /// <summary>
        /// Bind FlexChart to the data source by using the Read action method based URL.
        /// </summary>
        /// <param name="readActionUrl">The action method object that retrieves the data.</param>
        /// <exception cref="C1.Web.Mvc.Fluent.ArgumentInvalidException">The ArgumentInvalidException class captures the out of action methods arguments errors.</exception>
        public ChartAxisBuilder<T> Bind(string readActionUrl)
        {
            // GetDataSource is typed, so the axis uses a CollectionViewService; switching to an
            // OData bind later changes the source type.
            Object.GetDataSource<C1.Web.Mvc.CollectionViewService<T>>().ReadActionUrl = readActionUrl;
            return this;
        }

        /// <summary>
        /// Bind FlexChart to the data source by using the Read action method based URL.
        /// </summary>
        /// <param name="bindingFields">The bound binding fields, separated by comma string.</param>
        /// <param name="readActionUrl">The action method object that retrieves the data.</param>
        /// <exception cref="C1.Web.Mvc.Fluent.ArgumentInvalidException">The ArgumentInvalidException class capture the out of action methods arguments error.</exception>
        public ChartAxisBuilder<T> Bind(string bindingFields, string readActionUrl)
        {
            // Binding is set before the source, and each call overwrites any earlier binding.
            Binding(bindingFields);
            Bind(readActionUrl);
            return this;
        }

        /// <summary>
        /// Bind FlexChart to supplied data.
        /// </summary>
        /// <param name="sourceCollection">The client-side collection object that is data source, set it to null if provide read method in server side.</param>
        /// <exception cref="C1.Web.Mvc.Fluent.ArgumentInvalidException">The ArgumentInvalidException class captures the out of action methods arguments errors.</exception>
        public ChartAxisBuilder<T> Bind(IEnumerable<T> sourceCollection)
        {
            // A null collection is allowed and leaves the data to be loaded through a read action.
            Object.GetDataSource<C1.Web.Mvc.CollectionViewService<T>>().SourceCollection = sourceCollection;
            return this;
        }

        /// <summary>
        /// Bind FlexChart to supplied data.
        /// </summary>
        /// <param name="bindingFields">The bound binding fields, separated by comma string.</param>
        /// <param name="sourceCollection">The client-side collection object that is data source, set it to null if provide read method in server side.</param>
        /// <exception cref="C1.Web.Mvc.Fluent.ArgumentInvalidException">The ArgumentInvalidException class captures the out of action methods arguments errors.</exception>
        public ChartAxisBuilder<T> Bind(string bindingFields, IEnumerable<T> sourceCollection)
        {
            Binding(bindingFields);
            Bind(sourceCollection);
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the minimal value of the axis.
        /// </summary>
        /// <param name="value">A double value that determines the minimal value of the axis.</param>
        public ChartAxisBuilder<T> Min(double? value)
        {
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the minimal value of the axis.
        /// </summary>
        /// <param name="value">A DateTime value that determines the minimal value of the axis.</param>
        public ChartAxisBuilder<T> Min(DateTime value)
        {
            // Min can hold a double or a DateTime, and whichever overload runs last wins.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the maximal value of the axis.
        /// </summary>
        /// <param name="value">A double value that determines the maximal value of the axis.</param>
        public ChartAxisBuilder<T> Max(double? value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the maximal value of the axis.
        /// </summary>
        /// <param name="value">A DateTime value that determines the maximal value of the axis.</param>
        public ChartAxisBuilder<T> Max(DateTime value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Binds to a remote service.
        /// </summary>
        /// <param name="build">Create remote data. You could add extra query parameters via ODataCollectionViewServiceBuilder.</param>
        /// <example>
        /// <para>Bind server side OData model data to ChartAxis.</para>
        /// <para>ChartAxis Razor</para>
        /// <code lang="CS">
        /// @(Html.C1().FlexChart()
        ///     .ChartType(ChartType.LineSymbols)
        ///     .Bind(null)
        ///     .BindingX("Month")
        ///     .AddSeries("Visitors", null, "Orders", ChartType.Line)
        ///     .AxisX(ax => ax.BindODataSource(ds => ds.Create().Query("Months?select=Visitors,Orders,Month")
        ///         .OnRead("onODataRead")))
        /// )
        /// </code>
        /// </example>
        public ChartAxisBuilder<T> BindODataSource(Action<ODataCollectionViewServiceBuilder<T>> build)
        {
            // This requests an OData service from the axis, which replaces any plain collection
            // source bound earlier.
            build(new ODataCollectionViewServiceBuilder<T>(Object.GetDataSource<C1.Web.Mvc.ODataCollectionViewService<T>>()));
            return this;
        }

        /// <summary>
        /// Binds to a remote service.
        /// </summary>
        /// <param name="build">Create remote data. You could add extra query parameters via ODataCollectionViewServiceBuilder.</param>
        /// <example>
        /// <para>Bind server side OData model data to ChartAxis.</para>
        /// <para>ChartAxis Razor</para>
        /// <code lang="CS">
        /// @(Html.C1().FlexChart()
        ///     .ChartType(ChartType.LineSymbols)
        ///     .Bind(null)
        ///     .BindingX("Month")
        ///     .AddSeries("Visitors", null, "Orders", ChartType.Line)
        ///     .AxisX(ax => ax.BindODataVirtualSource(ds => ds.Create().Query("Months?select=Visitors,Orders,Month,$count=true")
        ///         .OnRead("onODataVirtualRead")))
        /// )
        /// </code>
        /// </example>
        public ChartAxisBuilder<T> BindODataVirtualSource(Action<ODataVirtualCollectionViewServiceBuilder<T>> build)
        {
            // The virtual OData source is a further service type; only the last Bind variant
            // called remains in effect.
            build(new ODataVirtualCollectionViewServiceBuilder<T>(Object.GetDataSource<C1.Web.Mvc.ODataVirtualCollectionViewService<T>>()));
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAxisBuilder{T}"/> class.
        /// </summary>
        /// <param name="obj">The instance to configure.</param>
        public ChartAxisBuilder(C1.Web.Mvc.ChartAxis<T> obj) : base(obj)
        {
        }

        /// <summary>
        /// Gets or sets a value that determines whether the axis is reversed.
        /// </summary>
        /// <param name="value">A bool value that determines whether it is a reversed axis.</param>
        public ChartAxisBuilder<T> Reversed(bool value)
        {
            Object.Reversed = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the gap between the axis major tick marks.
        /// </summary>
        /// <param name="value">A double value that determines the gap between the axis tick marks.</param>
        public ChartAxisBuilder<T> MajorUnit(double value)
        {
            Object.MajorUnit = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the gap between the axis minor tick marks.
        /// </summary>
        /// <param name="value">A double value that determines the gap between the axis tick marks.</param>
        public ChartAxisBuilder<T> MinorUnit(double value)
        {
            Object.MinorUnit = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the name of this axis instance.
        /// </summary>
        /// <param name="value">A string value that determines the name of this axis instance.</param>
        public ChartAxisBuilder<T> Name(string value)
        {
            Object.Name = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the title shown next to the axis.
        /// </summary>
        /// <param name="value">A string value that determines the title shown next to the axis.</param>
        public ChartAxisBuilder<T> Title(string value)
        {
            Object.Title = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the format string used to display axis labels.
        /// </summary>
        /// <param name="value">A string value that determines the format string.</param>
        public ChartAxisBuilder<T> Format(string value)
        {
            Object.Format = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the axis draws major gridlines.
        /// </summary>
        /// <param name="value">A bool value that determines whether the axis draws major gridlines.</param>
        public ChartAxisBuilder<T> MajorGrid(bool value)
        {
            Object.MajorGrid = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the axis draws minor gridlines.
        /// </summary>
        /// <param name="value">A bool value that determines whether the axis draws minor gridlines.</param>
        public ChartAxisBuilder<T> MinorGrid(bool value)
        {
            Object.MinorGrid = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show the axis line.
        /// </summary>
        /// <param name="value">A bool value that indicates whether to show the axis line.</param>
        public ChartAxisBuilder<T> AxisLine(bool value)
        {
            Object.AxisLine = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show the axis label.
        /// </summary>
        /// <param name="value">A bool value that indicates whether to show the axis label.</param>
        public ChartAxisBuilder<T> Labels(bool value)
        {
            Object.Labels = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the rotation angle of the axis labels.
        /// </summary>
        /// <param name="value">An integer value that determines the rotation angle of the axis labels.</param>
        public ChartAxisBuilder<T> LabelAngle(int? value)
        {
            // Null clears the angle, as opposed to leaving the previous value in place.
            Object.LabelAngle = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the originating point for the axis tick marks.
        /// </summary>
        /// <param name="value">An double value that determines the originating point for the axis tick marks.</param>
        public ChartAxisBuilder<T> Origin(double? value)
        {
            Object.Origin = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a JavaScript function that customizes the appearance of the axis tick
        /// labels.This function is called for each axis tick label and allows you to customize the formatting.
        /// </summary>
        /// <param name="value">A JavaScript function.</param>
        /// <remarks>
        /// This option is an alternative to
        /// <see cref="C1.Web.Mvc.ChartAxis{T}.Labels"/>. Using this option is like adding the contents of 'div'
        /// tag to each label using the 'innerhtml' property and then you can style the label using css.All the attributes of
        /// a 'div' are supported, except the 'style' attribute. The label contents are rendered as follows:
        /// &lt;div class='{this.css}'&gt;
        ///  &lt;!--label contents --&gt;
        /// &lt;/div&gt;
        /// Note that the text in the div is created with a baseline of 'top'. It is important not to override this baseline when modifying the style of this div.
        /// </remarks>
        public ChartAxisBuilder<T> ItemFormatter(string value)
        {
            Object.ItemFormatter = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the JavaScript function that will be executed after the axis range changed.
        /// </summary>
        /// <param name="value">A JavaScript function to execute.</param>
        public ChartAxisBuilder<T> OnClientRangeChanged(string value)
        {
            Object.OnClientRangeChanged = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the name of the Axis binding fields separated by comma.
        /// </summary>
        /// <param name="value">A string value that determines the name of the Axis binding fields.</param>
        public ChartAxisBuilder<T> Binding(string value)
        {
            // A comma-separated list is stored as one string; it is not split or validated here.
            Object.Binding = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the base of logarithmic axis.
        /// </summary>
        /// <param name="value">A double value that determines the base of logarithmic axis.</param>
        public ChartAxisBuilder<T> LogBase(double? value)
        {
            Object.LogBase = value;
            return this;
        }

        /// <summary>
        /// Gets or sets labels alignment.
        /// </summary>
        /// <param name="value">A string value that determines the labels alignment.</param>
        public ChartAxisBuilder<T> LabelAlign(string value)
        {
            Object.LabelAlign = value;
            return this;
        }

        /// <summary>
        /// Gets or sets should only applicable if the axis is in multi plot area mode else this property has no use. 
        /// </summary>
        /// <param name="value">An int? value that determines the plot area index.</param>
        public ChartAxisBuilder<T> PlotAreaIndex(int? value)
        {
            Object.PlotAreaIndex = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the distance (in points) between the axis and tick marks.
        /// </summary>
        /// <param name="value">An int value that determines the distance (in points) between the axis and tick marks</param>
        public ChartAxisBuilder<T> LabelPadding(int value)
        {
            Object.LabelPadding = value;
            return this;
        }
    }
}
