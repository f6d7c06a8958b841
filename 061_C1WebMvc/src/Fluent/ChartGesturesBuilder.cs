namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines fluent interface for <see cref="ChartGestures{T}" />.
    /// </summary>
	public class ChartGesturesBuilder<T> : ExtenderBuilder<ChartGestures<T>, ChartGesturesBuilder<T>>
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGesturesBuilder{T}" /> class.
		/// </summary>
		/// <param name="extender">The extender.</param>
		public ChartGesturesBuilder(ChartGestures<T> extender) : base(extender) { }

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.Enable" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.Enable" />.</param>
        public ChartGesturesBuilder<T> Enable(bool value)
		{
			// Setting Enable does not change the other gesture settings.
			Object.Enable = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.InteractiveAxes" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.InteractiveAxes" />.</param>
        public ChartGesturesBuilder<T> InteractiveAxes(InteractiveAxes value)
		{
			Object.InteractiveAxes = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.MouseAction" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.MouseAction" />.</param>
        public ChartGesturesBuilder<T> MouseAction(MouseAction value)
		{
			Object.MouseAction = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.PosX" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.PosX" />.</param>
        public ChartGesturesBuilder<T> PosX(float value)
		{
			// Position and scale are floats stored as given, with no range check.
			Object.PosX = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.PosY" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.PosY" />.</param>
        public ChartGesturesBuilder<T> PosY(float value)
		{
			Object.PosY = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.ScaleX" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.ScaleX" />.</param>
        public ChartGesturesBuilder<T> ScaleX(float value)
		{
			// A zero or negative scale is not rejected here.
			Object.ScaleX = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartGestures{T}.ScaleY" />.
        /// </summary>
        /// <param name="value"><see cref="ChartGestures{T}.ScaleY" />.</param>
        public ChartGesturesBuilder<T> ScaleY(float value)
        {          
            Object.ScaleY = value;
            return this;
        }
    }
}
