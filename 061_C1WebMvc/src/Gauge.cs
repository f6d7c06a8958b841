using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
namespace C1.Web.Mvc
{
    using Definitions = WebResources.Definitions;
    /// <summary>
    /// Defines a Gauge control.
    /// </summary>
    [Scripts(typeof(Definitions.Gauge))]
    public abstract class Gauge : Control
    {
        /// <summary>
        /// Face and Pointer are created lazily on first read, so Min, Max and Value never see a
        /// null range.
        /// </summary>
        private Range _face;
        private Range _pointer;
        private IList<Range> _ranges;
        /// <summary>
        /// Initializes a new instance of the <see cref="Gauge"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        protected Gauge(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }
        private void Initialize()
        {
            // These defaults must match the DefaultValue attributes below, since properties equal
            // to their declared default can be left out of serialization.
            this.ShowText = ShowText.None;
            ShowRanges = true;
            HasShadow = true;
            IsAnimated = true;
            // Gauges start read-only, so a caller must clear IsReadOnly before the pointer can be
            // dragged.
            IsReadOnly = true;
        }
        ///<summary>
        /// Get the Face range from <see cref="Gauge"/>.
        ///</summary>
        public Range Face
        {
            get { return _GetFace(); }
        }

        ///<summary>
        /// Get the Pointer from <see cref="Gauge"/>.
        ///</summary>
        public Range Pointer
        {
            get { return _GetPointer(); }
        }

        /// <summary>
        /// Gets or sets a value indicating how the text in the center of the gauge is displayed.
        /// </summary>
        [DefaultValue(ShowText.None)]
        public virtual ShowText ShowText { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the gauge should display the ranges collection 
        /// as part of the gauge body.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowRanges { get; set; }
        /// <summary>
        /// Determines whether the Pointer shows shadow.
        /// </summary>
        [DefaultValue(true)]
        public bool HasShadow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the pointer points at the current value with an animated rotation.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }
        /// <summary>
        /// Gets or sets the granularity of the values displayed as you drag the gauge’s pointer.
        /// </summary>
        public double Step { get; set; }
        /// <summary>
        /// Get or sets the thickness of Face arc.
        /// </summary>
        public double Thickness { get; set; }
        /// <summary>
        /// Gets or sets the value to show on the gauge.
        /// </summary>
        [C1Ignore]
        public double Value
        {
            // Value has no field of its own: it is Pointer.Max, and [C1Ignore] keeps it from being
            // written twice, once here and once inside Pointer.
            get { return _GetValue(); }
            set { _SetValue(value); }
        }
        /// <summary>
        /// Gets or sets the name of the event handler to be called when the value property changes.
        /// </summary>
        public string OnClientValueChanged { get; set; }
        /// <summary>
        /// A string specify a format to show in the center of the gauge.
        /// </summary>
        /// <remarks>
        /// <para>Format string takes a form like {hint0:format0:scale0|hintN:formatN:scaleN}. Here hint for given value definition. Possible values: <b>min</b>, <b>max</b>, <b>value</b>, <b>origin</b>.</para>
        /// <para>Example: value value={value:n2}.</para>
        /// </remarks>
        public string Format { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the gauge is read-only.
        /// </summary>
        [DefaultValue(true)]
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Get or sets the minimum value the gauge can show, equivalent to Face.Min.
        /// </summary>
        [C1Ignore]
        public double Min
        {
            // Min and Max are Face.Min and Face.Max; setting Min = 0 and Max = 100 is the same as
            // setting those on Face. No check keeps Min below Max.
            get { return _GetMin(); }
            set { _SetMin(value); }
        }
        /// <summary>
        /// Get or sets the maximum value the gauge can show, equivalent to Face.Max.
        /// </summary>
        [C1Ignore]
        public double Max
        {
            get { return _GetMax(); }
            set { _SetMax(value); }
        }
        /// <summary>
        /// Gets the collection to display the ranges on the gauge.
        /// </summary>
        public IList<Range> Ranges
        {
            get { return _GetRanges(); }
        }
        /// <summary>
        /// Gets or sets the origin of the gauge, equivalent to Face.Origin.
        /// </summary>
        public double? Origin { get; set; }
        /// <summary>
        /// Gets or sets the size of the injected thumb for input gauges.
        /// </summary>
        public double ThumbSize { get; set; }
        /// <summary>
        /// Determines whether show ticks on the face.
        /// </summary>
        public bool ShowTicks { get; set; }
        /// <summary>
        /// The attribute sits above the doc comment but still applies to GetText. The string is
        /// emitted as a client function, not as a quoted text.
        /// </summary>
        [JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        /// <summary>
        /// Gets or sets a function that receive the gauge value and range values and 
        /// returns the text to display in the middle of the gauge.
        /// </summary>
        public string GetText { get; set; }
        /// <summary>
        /// Get or sets the spacing between ticks.
        /// </summary>
        public double? TickSpacing { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether to stack the pointer and the ranges within the 
        /// same arc (true) or render them adjacent to each other (false).
        /// </summary>
        public bool StackRanges { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether show the tickText.
        /// </summary>
        public bool ShowTickText { get; set; }
#region ** property implementations
        private Range _GetFace()
        {
            // The same instance is returned on every read, so changes made through Face persist
            // and are what gets serialized.
            return _face ?? (_face = new Range());
        }
        private Range _GetPointer()
        {
            return _pointer ?? (_pointer = new Range());
        }
        private double _GetMin()
        {
            return Face.Min;
        }
        private void _SetMin(double value)
        {
            Face.Min = value;
        }
        private double _GetMax()
        {
            return Face.Max;
        }
        private void _SetMax(double value)
        {
            Face.Max = value;
        }
        private double _GetValue()
        {
            // Reading Value forces the Pointer range into existence.
            return Pointer.Max;
        }
        private void _SetValue(double value)
        {
            Pointer.Max = value;
        }
        private IList<Range> _GetRanges()
        {
            // Ranges is get-only; callers add to this list instead of replacing it.
            return _ranges ?? (_ranges = new List<Range>());
        }
#endregion     

        /// <summary>
        /// Selects the "gauge." client module, shared by every gauge subclass.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "gauge."; }
        }
    }
}
