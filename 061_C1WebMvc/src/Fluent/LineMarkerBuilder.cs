using C1.Web.Mvc.Chart;
using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="LineMarker{T}"/> for a Chart control using a fluent interface.
    /// </summary>
    /// <typeparam name="T">Type T parameter.</typeparam>
    public class LineMarkerBuilder<T> : ExtenderBuilder<LineMarker<T>, LineMarkerBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineMarkerBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The extender.</param>
        public LineMarkerBuilder(LineMarker<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="LineMarker{T}.Alignment"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>
        ///  Alignment of the label displayed by the LineMarker.
        /// </para>
        /// </param>
        /// <returns>This builder.</returns>
        public LineMarkerBuilder<T> Alignment(LineMarkerAlignment value)
        {
            // Derives from ExtenderBuilder, not a control builder; each setter writes the wrapped
            // LineMarker and returns this builder.
            Object.Alignment = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="LineMarker{T}.Lines"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>
        ///  Specifies the lines displayed by the LineMarker.
        /// </para>
        /// </param>
        /// <returns>This builder.</returns>
        public LineMarkerBuilder<T> Lines(LineMarkerLines value)
        {
            // Lines, Interaction and Alignment are independent values; setting one does not change
            // the others.
            Object.Lines = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="LineMarker{T}.Interaction"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>
        ///  Allows interaction with the LineMarker.
        /// </para>
        /// </param>
        /// <returns>This builder.</returns>
        public LineMarkerBuilder<T> Interaction(LineMarkerInteraction value)
        {
            // Stored separately from DragContent, DragLines and DragThreshold; this call leaves
            // those unchanged.
            Object.Interaction = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.IsVisible"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> IsVisible(bool value)
        {
            Object.IsVisible = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.SeriesIndex"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> SeriesIndex(int? value)
        {
            // Nullable, so null can be stored; no check is made here that the index falls inside
            // the chart's series list.
            Object.SeriesIndex = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.HorizontalPosition"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> HorizontalPosition(float? value)
        {
            // HorizontalPosition and VerticalPosition take nullable floats; null is stored as
            // given, and no range check is made.
            Object.HorizontalPosition = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.Content"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> Content(string value)
        {
            Object.Content = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.VerticalPosition"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> VerticalPosition(float? value)
        {
            Object.VerticalPosition = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.OnClientPositionChanged"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> OnClientPositionChanged(string value)
        {
            // Stores a JavaScript function name as a string; nothing here checks that the function
            // exists.
            Object.OnClientPositionChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.DragThreshold"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> DragThreshold(int value)
        {
            // Any int is stored, including zero or negative values.
            Object.DragThreshold = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.DragContent"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> DragContent(bool value)
        {
            // DragContent and DragLines are separate flags; each call writes only its own.
            Object.DragContent = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="LineMarker{T}.DragLines"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public LineMarkerBuilder<T> DragLines(bool value)
        {
            Object.DragLines = value;
            return this;
        }
    }
}
