using C1.Web.Mvc.Serialization;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the Chart animation builder.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="C1.Web.Mvc.Fluent.ExtenderBuilder&lt;C1.Web.Mvc.ChartAnimation&lt;T&gt;, C1.Web.Mvc.Fluent.ChartAnimationBuilder&lt;T&gt;&gt;" />
    public class ChartAnimationBuilder<T> : ExtenderBuilder<C1.Web.Mvc.ChartAnimation<T>, ChartAnimationBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAnimationBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The animation instance.</param>
        public ChartAnimationBuilder(C1.Web.Mvc.ChartAnimation<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating how the series animates.
        /// </summary>
        /// <param name="value">The animation scope.</param>
        public ChartAnimationBuilder<T> AnimationMode(C1.Web.Mvc.AnimationMode value)
        {
            // Each setter writes straight through to the wrapped extender, and a later call to the
            // same method replaces the earlier value.
            Object.AnimationMode = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axes animate during each animation.
        /// </summary>
        /// <param name="value">The axes animation.</param>
        public ChartAnimationBuilder<T> AxisAnimation(bool value)
        {
            Object.AxisAnimation = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a number representing the duration of the animation.
        /// </summary>
        /// <param name="value">The duration of animation.</param>
        public ChartAnimationBuilder<T> Duration(int value)
        {
            // The value is stored as given; no range check is made here, so a zero or negative
            // duration reaches the client unchanged.
            Object.Duration = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the animation easing effect.
        /// </summary>
        /// <param name="value">The easing effect.</param>
        /// <example>
        /// 	<para>The following example shows how to extend the <see cref="FlexChart{T}"/> to chart animation.</para>
        /// 	<para>Chart animation Razor</para>
        /// 	<code lang="CS">
        /// @(Html.C1().FlexChart&lt;SaleItem&gt;()
        /// 		.Bind(Model)
        /// 		.AddBinding("Amount", "Sale Amount")
        /// 		.BindingX("TimeIndex")
        /// 		.ChartType(ChartType.SplineSymbols)
        /// 		.ShowAnimation(ani =>
        /// 		{
        /// 			ani.AnimationMode(AnimationMode.All);
        /// 			ani.AxisAnimation(true);
        /// 			ani.Duration(500);
        /// 			ani.Easing(Easing.Swing);
        /// 		})
        /// )
        /// </code>
        /// </example>
        public ChartAnimationBuilder<T> Easing(C1.Web.Mvc.Easing value)
        {
            Object.Easing = value;
            return this;
        }
    }
}
