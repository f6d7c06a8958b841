/*
 * Gives the ATR, CCI and RSI builders a shared Period setter that returns the concrete builder
 * type, so a chain can go on to subclass methods such as CCIBuilder.Constant.
 */
namespace C1.Web.Mvc.Finance.Fluent
{
    /// <exclude/>
    public abstract class SingleOverlayIndicatorBaseBuilder<T, TControl, TBuilder> : C1.Web.Mvc.Fluent.ExtraSeriesBuilder<T, TControl, TBuilder>
        where TControl : SingleOverlayIndicatorBase<T>
        where TBuilder : SingleOverlayIndicatorBaseBuilder<T, TControl, TBuilder>
    {
        /// <exclude/>
        protected SingleOverlayIndicatorBaseBuilder(TControl obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="SingleOverlayIndicatorBase{T}.Period"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Period(double value)
        {
            Object.Period = value;
            // A subclass that names itself as TBuilder, as RSIBuilder does, makes this cast
            // succeed.
            return this as TBuilder;
        }
    }
}
