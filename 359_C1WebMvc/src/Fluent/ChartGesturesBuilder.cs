using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the Chart gestures builder.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="C1.Web.Mvc.Fluent.ExtenderBuilder&lt;C1.Web.Mvc.ChartGestures&lt;T&gt;, C1.Web.Mvc.Fluent.ChartGesturesBuilder&lt;T&gt;&gt;" />
    public class ChartGesturesBuilder<T> : ExtenderBuilder<C1.Web.Mvc.ChartGestures<T>, ChartGesturesBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartGesturesBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The gestures instance.</param>
        public ChartGesturesBuilder(C1.Web.Mvc.ChartGestures<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// Gets or sets a Boolean value that indicates whether touch gesture is enabled or not.
        /// </summary>
        /// <param name="value">The is touch enabled.</param>
        public ChartGesturesBuilder<T> Enable(bool value)
        {
            Object.Enable = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the interactive axes of the chart.
        /// </summary>
        /// <param name="value">The interactive axes.</param>
        public ChartGesturesBuilder<T> InteractiveAxes(C1.Web.Mvc.InteractiveAxes value)
        {
            Object.InteractiveAxes = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the mouse action to be used to pan or zoom the plot area.
        /// </summary>
        /// <param name="value">The mouse action type.</param>
        public ChartGesturesBuilder<T> MouseAction(C1.Web.Mvc.MouseAction value)
        {
            Object.MouseAction = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the stationary horizontal starting position of plot area (when zoomed) in relation to the whole plot area.
        /// </summary>
        /// <param name="value">The horizontal start position.</param>
        public ChartGesturesBuilder<T> PosX(float value)
        {
            // No range check is made; the value is passed to the client as given.
            Object.PosX = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the stationary vertical starting position of plot area (when zoomed) in relation to the whole plot area.
        /// </summary>
        /// <param name="value">The vertical start position.</param>
        public ChartGesturesBuilder<T> PosY(float value)
        {
            Object.PosY = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the horizontal scale factor of the plot area.
        /// </summary>
        /// <param name="value">The horizontal scale factor.</param>
        public ChartGesturesBuilder<T> ScaleX(float value)
        {
            Object.ScaleX = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value that determines the vertical  scale factor of the plot area.
        /// </summary>
        /// <param name="value">The vertical scale factor.</param>
        public ChartGesturesBuilder<T> ScaleY(float value)
        {
            Object.ScaleY = value;
            return this;
        }
    }
}
