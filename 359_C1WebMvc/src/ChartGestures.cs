using C1.Web.Mvc.WebResources;
using System;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Zoom and pan interaction for a FlexChartCore target; the position and scale values are
    /// fractions of the plot area.
    /// </summary>
    public class ChartGestures<T> : Extender
    {
        private float _posX;
        private float _posY;
        /// <summary>
        /// The scales start at 1 (full plot area) and the positions at 0, all within the clamp
        /// range.
        /// </summary>
        private float _scaleX = 1;
        private float _scaleY = 1;
        
        internal override string ClientSubModule
        {
            get
            {
                return "chart.interaction.";
            }
        }

        internal override bool UseClientInitialize
        {
            get
            {
                return false;
            }
        }

        internal override string ClientConstructorArgs
        {
            get
            {
                return GetTargetInstance() + "," + SerializeOptions();
            }
        }

        private float _GetPosX()
        {
            return _posX;
        }

        private void _SetPosX(float value)
        {
            // A value equal to the current one skips the clamp; any other value is clamped before
            // it is stored.
            if (value != _posX)
            {
                _posX = GetValidValue(value);
            }
        }

        private float _GetPosY()
        {
            return _posY;
        }

        private void _SetPosY(float value)
        {
            if (value != _posY)
            {
                _posY = GetValidValue(value);
            }
        }

        private float _GetScaleX()
        {
            return _scaleX;
        }

        private void _SetScaleX(float value)
        {
            if (value != _scaleX)
            {
                _scaleX = GetValidValue(value);
            }
        }

        private float _GetScaleY()
        {
            return _scaleY;
        }

        private void _SetScaleY(float value)
        {
            if (value != _scaleY)
            {
                _scaleY = GetValidValue(value);
            }
        }

        private float GetValidValue(float value)
        {
            // Clamps into [0,1], e.g. 1.5 becomes 1 and -0.2 becomes 0. A NaN input passes through
            // Math.Min and Math.Max unchanged.
            return Math.Max(0, Math.Min(1, value));
        }
        
        /// <summary>
        /// Creates a new instance of ChartGestures.
        /// </summary>
        /// <param name="target">The FlexChart to which the ChartGestures will be added.</param>
        public ChartGestures(FlexChartCore<T> target) : base(target)
        {
            Initialize();
        }

        private void Initialize()
        {
            Enable = true;
            InteractiveAxes = InteractiveAxes.X;
            MouseAction = MouseAction.Zoom;
            // Set through the property setter, so the values are clamped just like user input.
            ScaleX = 1;
            ScaleY = 1;
        }

        /// <summary>
        /// Gets or sets a Boolean value that determines whether interaction (scrolling and zooming) is enabled.
        /// </summary>
        [DefaultValue(true)]
        public bool Enable
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether interaction is provided in X direction, Y direction or both.
        /// </summary>
        [DefaultValue(InteractiveAxes.X)]
        public InteractiveAxes InteractiveAxes
        {
            get; set;
        }

        /// <summary>
        /// Determines mouse behavior on a chart, can be Pan, Zoom or None.
        /// </summary>
        [DefaultValue(MouseAction.Zoom)]
        public MouseAction MouseAction
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value in the range between 0 and 1. This value define left position of plot area in percentage to 
        /// original width of plot area.
        /// </summary>
        public float PosX
        {
            get { return _GetPosX(); }
            set { _SetPosX(value); }
        }

        /// <summary>
        /// Gets or sets a value in the range between 0 and 1. This value define top position of plot area in percentage to 
        /// original height of plot area.
        /// </summary>
        public float PosY
        {
            get { return _GetPosY(); }
            set { _SetPosY(value); }
        }

        /// <summary>
        /// Gets or sets a value in the range between 0 and 1. This value define width of plot area in percentage
        /// of original width of plot area.
        /// </summary>
        [DefaultValue(1)]
        public float ScaleX
        {
            get { return _GetScaleX(); }
            set { _SetScaleX(value); }
        }

        /// <summary>
        /// Gets or sets a value in the range between 0 and 1. This value define height of plot area in percentage
        /// of original height of plot area.
        /// </summary>
        [DefaultValue(1)]
        public float ScaleY
        {
            get { return _GetScaleY(); }
            set { _SetScaleY(value); }
        }
    }
}
