using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the C1Gauge base control, that forms the basis for <see cref="LinearGauge"/> and <see cref="RadialGauge"/>.
    /// </summary>
    public abstract class Gauge:Control
    {
        private Range _face;
        private Range _pointer;
        private System.Collections.Generic.IList<Range> _ranges;
        /// <summary>
        /// Initializes a new instance of the <see cref="Gauge"/> class.
        /// </summary>
        protected Gauge()
            : base()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes on each property. Note that
            // IsReadOnly defaults to true.
            this.ShowText = ShowText.None;
            ShowRanges = true;
            HasShadow = true;
            IsAnimated = true;
            IsReadOnly = true;
        }

        /// <summary>
        /// Gets a base <see cref="Range"/>.
        /// </summary>
        [C1Ignore]
        public Range Face
        {
            get
            {
                return _GetFace();
            }
        }

        /// <summary>
        /// Gets the current <see cref="Range"/>.
        /// </summary>
        [C1Ignore]
        public Range Pointer
        {
            get
            {
                return _GetPointer();
            }
        }
    
        /// <summary>
        /// Gets or sets a value determining the elements shown in the center of the gauge.
        /// </summary>
        [C1Ignore]
        [DefaultValue(ShowText.None)]
        public virtual ShowText ShowText { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether the ranges are highlighted.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ShowRanges { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the gauge has a shadow.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool HasShadow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the gauge animates value changes.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating a Step value of a C1Gauge.
        /// </summary>
        [C1Ignore]
        public double Step { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the thickness of a C1Gauge ranges.
        /// </summary>
        [C1Ignore]
        public double Thickness { get; set; }

        /// <summary>
        /// Gets or sets the current gauge value.
        /// </summary>
        [C1Ignore]
        public double Value
        {
            get 
            { 
                return _GetValue(); 
            }
            set 
            { 
                _SetValue(value); 
            }
        }

        /// <summary>
        /// Gets or sets a javascript function name that is called when the value of gauge is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the format string to be applied to the gauge's text.
        /// </summary>
        [C1Ignore]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is read-only.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the minimum value of the gauge base face.
        /// </summary>
        [C1Ignore]
        public double Min 
        {
            get
            {
                return _GetMin();
            }
            set 
            {
                _SetMin(value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the gauge base face.
        /// </summary>
        [C1Ignore]
        public double Max 
        {
            get
            {
                return _GetMax();
            }
            set 
            {
                _SetMax(value);
            }
        }

        /// <summary>
        /// Gets a collection of ranges that show different values with different colors.
        /// </summary>
        [C1Ignore]
        public System.Collections.Generic.IList<Range> Ranges
        {
            get
            {
                return _GetRanges();
            }
        }

        /// <summary>
        /// Gets or sets the origin for the gauge ranges. If an origin value is provided, 
        /// the ranges are filled from that value to the current value.
        /// </summary>
        [C1Ignore]
        public double? Origin { get; set; }

        /// <summary>
        /// Gets or sets the size of the thumb.
        /// </summary>
        [C1Ignore]
        public double ThumbSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the gauge shows tick marks.
        /// </summary>
        [C1Ignore]
        public bool ShowTicks { get; set; }

        /// <summary>
        /// Gets or sets a javascript function name evaluated when the gauge text is rendered. 
        /// If set, this function overrides the Format property.
        /// </summary>
        /// <remarks>
        /// The callback takes the gauge's value as a parameter and 
        /// returns the text to be displayed for that value.
        /// </remarks>
        [C1Ignore]
        public string GetText { get; set; }

        /// <summary>
        /// Gets or sets the tick spacing for auto-generated ticks.
        /// </summary>
        [C1Ignore]
        public double? TickSpacing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ranges should be created stacked (one on top of others) 
        /// or side-by-side (more bars showing the same value).
        /// </summary>
        [C1Ignore]
        public bool StackRanges { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tick text should be shown.
        /// </summary>
        public bool ShowTickText { get; set; }

        #region private function
        private Range _GetFace()
        {
            return _face ?? (_face = new Range());
        }

        private Range _GetPointer()
        {
            return _pointer ?? (_pointer = new Range());
        }

        private double _GetMin()
        {
            // Min and Max have no storage of their own and are kept on the Face range. Reading
            // either one creates Face if it does not exist yet.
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
            // The gauge value is stored as the Max of the Pointer range. For example, setting
            // Value to 40 sets Pointer.Max to 40.
            return Pointer.Max;
        }

        private void _SetValue(double value)
        {
            Pointer.Max = value;
        }

        private System.Collections.Generic.IList<Range> _GetRanges()
        {
            // The ranges list is created on first access, and the same instance is returned on
            // every later call.
            return _ranges ?? (_ranges = new System.Collections.Generic.List<Range>());
        }
        #endregion
    }
}
