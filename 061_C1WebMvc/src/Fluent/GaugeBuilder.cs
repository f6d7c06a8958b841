using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gauge"/> and allows you to set its members.
    /// </summary>
    /// <typeparam name="TControl">Type of <see cref="Gauge"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class GaugeBuilder<TControl, TBuilder> : ControlBuilder<TControl, TBuilder>
        where TControl : Gauge
        where TBuilder : GaugeBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GaugeBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        protected GaugeBuilder(TControl component) : base(component)
        {
        }
        /// <summary>
        /// <para>Defines a child range by using fluent API.</para>
        /// </summary>
        /// <param name="build">
        /// <para>Builder for a child element <see cref="Range"/>.</para>
        /// </param>
        /// <returns>Current builder.</returns>
        public TBuilder Face(Action<RangeBuilder> build) {
            // The builder wraps the gauge's existing Face range, not a new one, and build runs at
            // once; a null build throws NullReferenceException.
            build(new RangeBuilder(Object.Face));
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Defines a child range by using fluent API.</para>
        /// </summary>
        /// <param name="build">
        /// <para>Builder for a child element <see cref="Range"/>.</para>
        /// </param>
        /// <returns>Current builder.</returns>
        public TBuilder Pointer(Action<RangeBuilder> build) {
            // Same pattern over Object.Pointer. Value below also writes Pointer.Max, so if both
            // calls touch it, the order of the two calls matters.
            build(new RangeBuilder(Object.Pointer));
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.ShowText"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public virtual TBuilder ShowText(ShowText value) {
            // ShowText is virtual, so a derived gauge builder may replace this assignment; the
            // other setters here cannot be overridden.
            Object.ShowText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.ShowRanges"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder ShowRanges(bool value) {
            Object.ShowRanges = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.HasShadow"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder HasShadow(bool value) {
            Object.HasShadow = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.IsAnimated"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder IsAnimated(bool value) {
            Object.IsAnimated = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Step"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Step(double value) {
            // Step and Thickness are stored unvalidated; zero or negative values pass through.
            Object.Step = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Thickness"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Thickness(double value) {
            Object.Thickness = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.OnClientValueChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder OnClientValueChanged(string value) {
            Object.OnClientValueChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Format"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies a format string used to format the value of this control.</para>
        /// </param>
        public TBuilder Format(string value) {
            Object.Format = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.IsReadOnly"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder IsReadOnly(bool value) {
            Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Origin"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Origin(double? value) {
            // Origin and TickSpacing take nullable doubles; null is stored as given.
            Object.Origin = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.ThumbSize"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder ThumbSize(double value) {
            Object.ThumbSize = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.ShowTicks"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder ShowTicks(bool value) {
            Object.ShowTicks = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.GetText"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder GetText(string value) {
            Object.GetText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.TickSpacing"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder TickSpacing(double? value) {
            Object.TickSpacing = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.StackRanges"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder StackRanges(bool value) {
            Object.StackRanges = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.ShowTickText"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder ShowTickText(bool value) {
            Object.ShowTickText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Ranges"/> property.</para>
        /// </summary>
        /// <param name="build">
        /// <para>Builder for a child element <see cref="Range"/>.</para>
        /// </param>
        /// <returns>Current builder.</returns>
        public GaugeBuilder<TControl, TBuilder> Ranges(Action<ListItemFactory<Range, RangeBuilder>> build) {
            // Items are collected into a local list first and appended only after build returns,
            // so an exception inside build leaves Object.Ranges untouched.
            var list = new List<Range>();
            build(new ListItemFactory<Range, RangeBuilder>(list, s => new RangeBuilder(s)));
            // Appends without clearing: calling Ranges twice keeps both sets, so 2 ranges and then
            // 3 ranges add 5 to the gauge.
            foreach (var item in list)
            {
                Object.Ranges.Add(item);
            }
            // Returns the GaugeBuilder type, not TBuilder, so calls chained after Ranges see only
            // members declared on GaugeBuilder and its bases.
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Min"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Min(double value) {
            // Min is stored as Object.Face.Min. Anything else that writes Face.Min overwrites this
            // call, or is overwritten by it, depending on order.
            Object.Face.Min = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Max"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Max(double value) {
            // Also stored on Face; no check that Max exceeds Min happens here.
            Object.Face.Max = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gauge.Value"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Value(double value) {
            // The gauge value is kept as the Pointer range's Max. For example, Min(0), Max(100),
            // Value(40) leaves Face at 0 to 100 and Pointer.Max at 40.
            Object.Pointer.Max = value;
            return this as TBuilder;
        }

    }
}
