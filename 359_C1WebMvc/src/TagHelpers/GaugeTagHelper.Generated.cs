using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gauge"/> TagHelper.
    /// </summary>
    public abstract partial class GaugeTagHelper<TControl> : ControlTagHelper<TControl>
        where TControl : Gauge
    {
        /// <summary>
        /// <para>Gets or sets a value that indicates whether and where text should be displayed.</para>
        /// </summary>
        public virtual ShowText ShowText
        {
            // The tag helper holds no state of its own: every property reads and writes the
            // wrapped Gauge in TObject, so an attribute set in markup lands directly on the
            // control that is rendered.
            get { return TObject.ShowText; }
            set { TObject.ShowText = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether ranges should be displayed.</para>
        /// </summary>
        public bool ShowRanges
        {
            get { return TObject.ShowRanges; }
            set { TObject.ShowRanges = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to draw shadow for the control.</para>
        /// </summary>
        public bool HasShadow
        {
            get { return TObject.HasShadow; }
            set { TObject.HasShadow = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the control should be animated
        /// when value is changed.</para>
        /// </summary>
        public bool IsAnimated
        {
            get { return TObject.IsAnimated; }
            set { TObject.IsAnimated = value; }
        }

        /// <summary>
        /// <para>Gets or sets the amount to change <see cref="Value"/> when using the arrow keys.</para>
        /// </summary>
        public double Step
        {
            // Step is in the same value units as Min, Max and Value, so a gauge from 0 to 100 with
            // a step of 5 moves 20 times from end to end.
            get { return TObject.Step; }
            set { TObject.Step = value; }
        }

        /// <summary>
        /// <para>Gets or sets the width of the gauge's needle, thumb and ranges.</para>
        /// </summary>
        public double Thickness
        {
            get { return TObject.Thickness; }
            set { TObject.Thickness = value; }
        }

        /// <summary>
        /// <para>Gets or sets the gauge's current value.</para>
        /// </summary>
        public double Value
        {
            // A value bound here goes to the control as written; any limit from Min and Max is
            // applied by the Gauge, not by this tag helper.
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when <see cref="Value"/> changes.</para>
        /// </summary>
        public string ValueChanged
        {
            // The attribute is named ValueChanged in markup but is stored as OnClientValueChanged:
            // it names a client-side handler, not a server event.
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <summary>
        /// <para>Gets or sets the format for displaying the value.</para>
        /// </summary>
        public string Format
        {
            get { return TObject.Format; }
            set { TObject.Format = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether this control is read-only.</para>
        /// </summary>
        public bool IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }

        /// <summary>
        /// <para>Gets or sets the gauge minimum value.</para>
        /// </summary>
        public double Min
        {
            // Min and Max are passed through one at a time, so an attribute that sets Min above
            // Max is not rejected by this tag helper.
            get { return TObject.Min; }
            set { TObject.Min = value; }
        }

        /// <summary>
        /// <para>Gets or sets the gauge maximum value.</para>
        /// </summary>
        public double Max
        {
            get { return TObject.Max; }
            set { TObject.Max = value; }
        }

        /// <summary>
        /// <para>Gets or sets the value from which circular gauge scale begins.</para>
        /// </summary>
        public double? Origin
        {
            // Origin is nullable; leaving it null keeps the gauge's own default start point
            // instead of forcing zero.
            get { return TObject.Origin; }
            set { TObject.Origin = value; }
        }

        /// <summary>
        /// <para>Gets or sets the size of the gauge thumb shape. The value is in the range
        /// where the circular gauge radius is 1.</para>
        /// </summary>
        public double ThumbSize
        {
            // The size is relative to a radius of 1, so 0.5 gives a thumb half as large as the
            // gauge radius.
            get { return TObject.ThumbSize; }
            set { TObject.ThumbSize = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether ticks should be displayed.</para>
        /// </summary>
        public bool ShowTicks
        {
            get { return TObject.ShowTicks; }
            set { TObject.ShowTicks = value; }
        }

        /// <summary>
        /// <para>Gets or sets the function that returns text displayed on the control when Text != null.</para>
        /// <para>It is called whenever the value changes, when the control is initially rendered or resized.
        /// It is called with the following parameters <c>(value, gauge)</c>:</para>
        /// <para><c>value</c> - The value the gauge displays as text.</para>
        /// <para><c>gauge</c> - A reference to the <see cref="Gauge" /> object that raised the
        /// event, the same as <see cref="TObject"/>.</para>
        /// </summary>
        public string GetText
        {
            // GetText holds the name of a client-side function as a string; it is emitted for the
            // page to call and is never run on the server.
            get { return TObject.GetText; }
            set { TObject.GetText = value; }
        }

        /// <summary>
        /// <para>Gets or sets the amount of space between ticks, in value units.</para>
        /// </summary>
        public double? TickSpacing
        {
            // A null spacing leaves tick placement to the control; a number sets the gap in value
            // units, so 10 on a 0 to 100 gauge gives 11 ticks.
            get { return TObject.TickSpacing; }
            set { TObject.TickSpacing = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether ranges should be stacked on top of each other.</para>
        /// </summary>
        public bool StackRanges
        {
            get { return TObject.StackRanges; }
            set { TObject.StackRanges = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to display the value of ticks.</para>
        /// </summary>
        public bool ShowTickText
        {
            get { return TObject.ShowTickText; }
            set { TObject.ShowTickText = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to enable the control to respond to the mouse wheel.</para>
        /// </summary>
        public bool HandleWheel
        {
            get { return TObject.HandleWheel; }
            set { TObject.HandleWheel = value; }
        }
    }
}
