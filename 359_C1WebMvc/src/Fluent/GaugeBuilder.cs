using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util.Licensing;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a base builder class for <see cref="Gauge"/>.
    /// </summary>
    /// <typeparam name="TControl">The type of the builded object.</typeparam>
    /// <typeparam name="TBuilder">The type of the builder.</typeparam>
    /// <remarks>
    /// The <see cref="GaugeBuilder{TControl, TBuilder}"/> supplies a series of methods for building a <see cref="Gauge"/>.
    /// </remarks>
    /// <seealso cref="C1.Web.Mvc.Fluent.GaugeBuilder{C1.Web.Mvc.Gauges.RadialGauge}" />
    /// <seealso cref="C1.Web.Mvc.Fluent.GaugeBuilder{C1.Web.Mvc.Gauges.LinearGauge}" />
    public abstract class GaugeBuilder<TControl, TBuilder> : ControlBuilder<TControl, TBuilder>
      where TControl : Gauge
      where TBuilder : GaugeBuilder<TControl, TBuilder>
    {
  
        /// <summary>
        /// Configures the <see cref="Gauge.Ranges"/> property ">
        /// that gets the collection of sub-ranges if there is.
        /// </summary>
        /// <param name="build">The build action.</param>
        /// <returns>The current builder.</returns>
        public GaugeBuilder<TControl, TBuilder> Ranges(Action<ListItemFactory<Range, RangeBuilder>> build)
        {
            // Ranges are built into a local list and copied only after the build action returns,
            // so an action that throws adds none of them. Each call appends to the gauge's
            // existing ranges and never replaces them.
            var items = new List<Range>();
            build(new ListItemFactory<Range, RangeBuilder>(items, s => new RangeBuilder(s)));
            // Ranges are copied in the order the build action created them. An action that creates
            // no items leaves Object.Ranges unchanged.
            foreach (var item in items)
            {
                this.Object.Ranges.Add(item);
            }
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Min"/> property ">
        /// that gets or sets the minimum value allowed.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Min(double value)
        {
            // Min is stored on the Face range, not on the gauge itself. A Face(...) action that
            // sets Min writes the same field, so whichever call runs last wins.
            this.Object.Face.Min = value;
            // The as cast gives null if the concrete builder is not itself a TBuilder. A derived
            // builder must therefore pass its own type as TBuilder for chaining to work.
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Max"/> property ">
        /// that gets or sets the maximum value allowed.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Max(double value)
        {
            // Max also lands on Face, and the last of Max(...) and Face(...) wins. Nothing here
            // checks that Max stays above Min.
            this.Object.Face.Max = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Value"/> property ">
        /// that gets or sets the value of the gauge.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Value(double value)
        {
            this.Object.Pointer.Max = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaugeBuilder&lt;TControl, TBuilder&gt;"/> class.
        /// </summary>
        /// <param name="component">The component to be configured.</param>
        protected GaugeBuilder(TControl component) : 
            base(component)
        {
 
        }

        /// <summary>
        /// Configures the <see cref="Gauge.Face"/> property ">
        /// that gets the style for the gauge's face and range.
        /// </summary>
        /// <param name="build">The build action.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Face(Action<RangeBuilder> build)
        {
            // The action edits the gauge's existing Face range in place and creates no new range.
            // Min or Max set earlier stay unless the action changes them.
            build(new RangeBuilder(this.Object.Face));
            return this as TBuilder;
        }

        /// <summary>
        /// Configures the <see cref="Gauge.Pointer"/> property ">
        /// that gets the style for the gauge's pointer and range.
        /// </summary>
        /// <param name="build">The build action.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Pointer(Action<RangeBuilder> build)
        {
            // The Pointer range is edited in place in the same way as Face.
            build(new RangeBuilder(this.Object.Pointer));
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.ShowText"/> property ">
        /// that gets or sets a value indicating whether the gauge displays text.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public virtual TBuilder ShowText(ShowText value)
        {
            // Virtual so a builder for a specific gauge type can replace how ShowText is applied.
            this.Object.ShowText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.ShowRanges"/> property ">
        /// that gets or sets a value indicating whether the gauge shows the band and range indicators.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder ShowRanges(bool value)
        {
            this.Object.ShowRanges = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.HasShadow"/> property ">
        /// that gets or sets a value indicating whether the gauge pointer range has a shadow effect.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder HasShadow(bool value)
        {
            this.Object.HasShadow = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.IsAnimated"/> property ">
        /// that gets or sets a value indicating whether the pointer is animated when the gauge value changes.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder IsAnimated(bool value)
        {
            this.Object.IsAnimated = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Step"/> property ">
        /// that gets or sets the amount that the value of the gauge should increment as the user presses the
        /// arrow keys.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Step(double value)
        {
            // Step is stored as given; this method does no range or sign check.
            this.Object.Step = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Thickness"/> property ">
        /// that gets or sets the thickness of the pointer.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Thickness(double value)
        {
            this.Object.Thickness = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.OnClientValueChanged"/> property ">
        /// that gets or sets the name of the JavaScript function called when the value of the gauge has
        /// been changed.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder OnClientValueChanged(string value)
        {
            // Only the function name is stored. Nothing here checks that a function with that name
            // exists on the page.
            this.Object.OnClientValueChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Format"/> property ">
        /// that gets or sets a format string to conditionally apply styles to the text.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Format(string value)
        {
            this.Object.Format = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.IsReadOnly"/> property ">
        /// that gets or sets a value indicating whether input from the user must be ignored.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder IsReadOnly(bool value)
        {
            this.Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.Origin"/> property ">
        /// that gets or sets the value used as the zero position for rendering the pointer range bar.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder Origin(double? value)
        {
            // Null is accepted and replaces any origin set by an earlier call.
            this.Object.Origin = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.ThumbSize"/> property ">
        /// that gets or sets the thumb size for interaction, in pixels, when used on a touch device.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder ThumbSize(double value)
        {
            // Stored as given; no check for zero or negative sizes.
            this.Object.ThumbSize = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.ShowTicks"/> property ">
        /// that gets or sets a value indicating whether to show ticks around the face of the gauge.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder ShowTicks(bool value)
        {
            this.Object.ShowTicks = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.GetText"/> property ">
        /// that gets or sets a script to be executed when retrieving text representing
        /// the value of the gauge for display.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder GetText(string value)
        {
            // The script string is stored as given and is not parsed here.
            this.Object.GetText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.TickSpacing"/> property ">
        /// that gets or sets the angle in degrees between ticks on the gauge.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder TickSpacing(double? value)
        {
            // Null is accepted and replaces any spacing set by an earlier call.
            this.Object.TickSpacing = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.StackRanges"/> property ">
        /// that gets or sets a value indicating whether to stack the range bars to display high and low values.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder StackRanges(bool value)
        {
            this.Object.StackRanges = value;
            return this as TBuilder;
        }
 
        /// <summary>
        /// Sets the <see cref="Gauge.ShowTickText"/> property ">
        /// that gets or sets a value indicating whether to show text with ticks around the face of the gauge.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder ShowTickText(bool value)
        {
            this.Object.ShowTickText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gauge.HandleWheel"/> property ">
        /// that gets whether to handle the mouse wheel on this control.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public TBuilder HandleWheel(bool value)
        {
            this.Object.HandleWheel = value;
            return this as TBuilder;
        }
    }
}
