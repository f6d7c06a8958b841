using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a builder class for creating <see cref="TrendLineBase{T}"/> instances.
    /// </summary>
    public abstract class TrendLineBaseBuilder<T, TControl, TBuilder> : ExtraSeriesBuilder<T, TControl, TBuilder>
            where TControl : TrendLineBase<T>
            where TBuilder : TrendLineBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Creates one of <see cref="TrendLineBaseBuilder" /> instance.
        /// </summary>
        /// <param name="obj"></param>
        protected TrendLineBaseBuilder(TControl obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the sampling number on which to produce the regression equation for the trend line.
        /// </summary>
        /// <param name="value">The sampling number.</param>
        /// <returns>Current builder.</returns>
        public TBuilder SampleCount(int value)
        {
            // Stored as given, with no check on zero or negative counts; it sets how many points
            // the regression equation is produced from.
            Object.SampleCount = value;
            return this as TBuilder;
        }

    }
}
