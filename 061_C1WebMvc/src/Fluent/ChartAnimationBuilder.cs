namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines fluent interface for <see cref="ChartAnimation{T}" /> extender.
    /// </summary>
	public class ChartAnimationBuilder<T> : ExtenderBuilder<ChartAnimation<T>, ChartAnimationBuilder<T>>
	{
        /// <summary>
        /// Sets the <see cref="ChartAnimation{T}.AnimationMode" />.
        /// </summary>
        /// <param name="value"><see cref="ChartAnimation{T}.AnimationMode" />.</param>
        public ChartAnimationBuilder<T> AnimationMode(AnimationMode value)
        {         
            // The animation settings are stored independently, and none of them depend on another.
            Object.AnimationMode = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ChartAnimation{T}.AxisAnimation" />.
        /// </summary>
        /// <param name="value"><see cref="ChartAnimation{T}.AxisAnimation" />.</param>
        public ChartAnimationBuilder<T> AxisAnimation(bool value)
		{
			Object.AxisAnimation = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ChartAnimation{T}.Duration" />.
        /// </summary>
        /// <param name="value"><see cref="ChartAnimation{T}.Duration" />.</param>
        public ChartAnimationBuilder<T> Duration(int value)
		{
			// Duration is an int, and negative values are not rejected here.
			Object.Duration = value;
			return this;
		}
		
        /// <summary>
        /// Sets the <see cref="ChartAnimation{T}.Easing" />.
        /// </summary>
        /// <param name="value"><see cref="ChartAnimation{T}.Easing" />.</param>
		public ChartAnimationBuilder<T> Easing(Easing value)
		{
			// Only values of the Easing enum can be set.
			Object.Easing = value;
			return this;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartAnimationBuilder{T}" /> class.
		/// </summary>
		/// <param name="extender">The extender.</param>
		public ChartAnimationBuilder(ChartAnimation<T> extender) : base(extender) { }
	}
}
