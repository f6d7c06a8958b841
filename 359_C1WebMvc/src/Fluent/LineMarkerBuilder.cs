using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents LineMarker builder.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="C1.Web.Mvc.Fluent.ExtenderBuilder&lt;C1.Web.Mvc.LineMarker&lt;T&gt;, C1.Web.Mvc.Fluent.LineMarkerBuilder&lt;T&gt;&gt;" />
    public class LineMarkerBuilder<T> : ExtenderBuilder<C1.Web.Mvc.LineMarker<T>, LineMarkerBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineMarkerBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The LineMarker instance.</param>
        public LineMarkerBuilder(C1.Web.Mvc.LineMarker<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating which lines intersect at the point where users add a marker(drop the pin). 
        /// </summary>
        /// <param name="value">The alignment value.</param>
        public LineMarkerBuilder<T> Alignment(C1.Web.Mvc.Chart.LineMarkerAlignment value)
        {
            Object.Alignment = value;
            return this;
        }

        /// <summary>
        /// Gets or sets which lines to display on the chart when the marker is in the chart.
        /// </summary>
        /// <param name="value">The lines value.</param>
        public LineMarkerBuilder<T> Lines(C1.Web.Mvc.Chart.LineMarkerLines value)
        {
            Object.Lines = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines how the user can interact with the line marker.
        /// </summary>
        /// <param name="value">The interaction value.</param>
        public LineMarkerBuilder<T> Interaction(C1.Web.Mvc.Chart.LineMarkerInteraction value)
        {
            Object.Interaction = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the marker is visible.
        /// </summary>
        /// <param name="value">The visible value.</param>
        public LineMarkerBuilder<T> IsVisible(bool value)
        {
            Object.IsVisible = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the index of the series used to indicate nearest point horizontal position where the marker is added first time.
        /// </summary>
        /// <param name="value">The mapping index.</param>
        public LineMarkerBuilder<T> SeriesIndex(int? value)
        {
            // Null clears the series index, as opposed to leaving the previous value in place.
            Object.SeriesIndex = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the horizontal position(0 to 1) of the marker used to locate data point where the marker is added first time.
        /// </summary>
        /// <param name="value">The horizontal position.</param>
        public LineMarkerBuilder<T> HorizontalPosition(float? value)
        {
            // Null clears the value; no 0 to 1 range check is made here.
            Object.HorizontalPosition = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the content to show with the marker.
        /// </summary>
        /// <param name="value">The content.</param>
        public LineMarkerBuilder<T> Content(string value)
        {
            Object.Content = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the vertical position(0 to 1) of the marker used to locate data point where the marker is added first time.
        /// </summary>
        /// <param name="value">The vertical position.</param>
        public LineMarkerBuilder<T> VerticalPosition(float? value)
        {
            Object.VerticalPosition = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the function to execute after the user modifies the position of the marker.
        /// </summary>
        /// <param name="value">The function to execute.</param>
        public LineMarkerBuilder<T> OnClientPositionChanged(string value)
        {
            Object.OnClientPositionChanged = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the threshold in screen pixels(considered in both x and y sides for the interested data point) when the marker is dragged.
        /// </summary>
        /// <param name="value">The drag threshold.</param>
        public LineMarkerBuilder<T> DragThreshold(int value)
        {
            // The threshold is stored unchecked; zero or negative values pass through unchanged.
            Object.DragThreshold = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the the marker can be dragged.
        /// </summary>
        /// <param name="value">The movability of the marker.</param>
        public LineMarkerBuilder<T> DragContent(bool value)
        {
            Object.DragContent = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the the marker lines can be dragged.
        /// </summary>
        /// <param name="value">The movability of the marker lines.</param>
        public LineMarkerBuilder<T> DragLines(bool value)
        {
            Object.DragLines = value;
            return this;
        }
    }
}
