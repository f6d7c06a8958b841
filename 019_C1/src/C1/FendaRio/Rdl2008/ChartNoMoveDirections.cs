using System;
using System.Xml.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel.Serialization;
namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents properties of a chart data that need to be prevented from moving.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(true)]
    public class ChartNoMoveDirections : IScriptHostOwner
    {
        /// <summary>
        /// All eight directions default to false, meaning a label may move in every direction until
        /// one is set.
        /// </summary>
        static readonly RdlBool _upDefault = RdlBool.False;

        static readonly RdlBool _leftDefault = RdlBool.False;

        static readonly RdlBool _rightDefault = RdlBool.False;

        static readonly RdlBool _downDefault = RdlBool.False;

        static readonly RdlBool _upLeftDefault = RdlBool.False;

        static readonly RdlBool _upRightDefault = RdlBool.False;

        static readonly RdlBool _downLeftDefault = RdlBool.False;

        static readonly RdlBool _downRightDefault = RdlBool.False;

        // serialization support is quite involved
        [XmlElement("Up")]
        private RdlBool _up = _upDefault;

        [XmlElement("Left")]
        private RdlBool _left = _leftDefault;

        [XmlElement("Right")]
        private RdlBool _right = _rightDefault;

        [XmlElement("Down")]
        private RdlBool _down = _downDefault;

        [XmlElement("UpLeft")]
        private RdlBool _upLeft = _upLeftDefault;

        [XmlElement("UpRight")]
        private RdlBool _upRight = _upRightDefault;

        [XmlElement("DownLeft")]
        private RdlBool _downLeft = _downLeftDefault;

        [XmlElement("DownRight")]
        private RdlBool _downRight = _downRightDefault;

        private bool ShouldSerializeUp()
        {
            return _up != _upDefault;
        }

        private bool ShouldSerializeLeft()
        {
            return _left != _leftDefault;
        }

        private bool ShouldSerializeRight()
        {
            return _right != _rightDefault;
        }

        private bool ShouldSerializeDown()
        {
            return _down != _downDefault;
        }

        private bool ShouldSerializeUpLeft()
        {
            return _upLeft != _upLeftDefault;
        }

        private bool ShouldSerializeUpRight()
        {
            return _upRight != _upRightDefault;
        }

        private bool ShouldSerializeDownLeft()
        {
            return _downLeft != _downLeftDefault;
        }

        private bool ShouldSerializeDownRight()
        {
            return _downRight != _downRightDefault;
        }

        internal bool ShouldSerialize()
        {
            // The whole element is written when any one direction differs from its default.
            return ShouldSerializeUp() || ShouldSerializeLeft() || ShouldSerializeRight() || ShouldSerializeDown() || ShouldSerializeUpLeft() || ShouldSerializeUpRight() || ShouldSerializeDownLeft() || ShouldSerializeDownRight(); // this policy is different from default
        }

        internal bool GetUp(RenderContext context)
        {
            // Indices 0 to 7 follow the order Up, Left, Right, Down, UpLeft, UpRight, DownLeft,
            // DownRight, and each must stay tied to its own property. The default is used when no
            // value applies.
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _up, context, _host, 0, (bool)_upDefault);
        }

        internal bool GetLeft(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _left, context, _host, 1, (bool)_leftDefault);
        }

        internal bool GetRight(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _right, context, _host, 2, (bool)_rightDefault);
        }

        internal bool GetDown(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _down, context, _host, 3, (bool)_downDefault);
        }

        internal bool GetUpLeft(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _upLeft, context, _host, 4, (bool)_upLeftDefault);
        }

        internal bool GetUpRight(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _upRight, context, _host, 5, (bool)_upRightDefault);
        }

        internal bool GetDownLeft(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _downLeft, context, _host, 6, (bool)_downLeftDefault);
        }

        internal bool GetDownRight(RenderContext context)
        {
            return ExpressionEvaluator.InternalEvaluateRdlBool(this, _downRight, context, _host, 7, (bool)_downRightDefault);
        }

        /// <summary>
        /// Initializes this instance with data from the specified source.
        /// </summary>
        public void AssignFrom(ChartNoMoveDirections source)
        {
            // RdlBool values are assigned by reference, and _host is not copied.
            _up = source._up;
            _left = source._left;
            _right = source._right;
            _down = source._down;
            _upLeft = source._upLeft;
            _upRight = source._upRight;
            _downLeft = source._downLeft;
            _downRight = source._downRight;
        }

        /// <summary>
        /// Gets or sets the whether the data point towards upper direction where the series moving.
        /// </summary>
        public RdlBool Up
        {
            get { return _up; }
            // Assigning null restores the default, so the field is never left null.
            set { _up = value == null ? _upDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards left direction where the series moving.
        /// </summary>
        public RdlBool Left
        {
            get { return _left; }
            set { _left = value == null ? _leftDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards right direction where the series moving.
        /// </summary>
        public RdlBool Right
        {
            get { return _right; }
            set { _right = value == null ? _rightDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards down direction where the series moving.
        /// </summary>
        public RdlBool Down
        {
            get { return _down; }
            set { _down = value == null ? _downDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards upper-left direction where the series moving.
        /// </summary>
        public RdlBool UpLeft
        {
            get { return _upLeft; }
            set { _upLeft = value == null ? _upLeftDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards upper-right direction where the series moving.
        /// </summary>
        public RdlBool UpRight
        {
            get { return _upRight; }
            set { _upRight = value == null ? _upRightDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards lower-left direction where the series moving.
        /// </summary>
        public RdlBool DownLeft
        {
            get { return _downLeft; }
            set { _downLeft = value == null ? _downLeftDefault : value; }
        }

        /// <summary>
        /// Gets or sets the whether the data point towards lower-right direction where the series moving.
        /// </summary>
        public RdlBool DownRight
        {
            get { return _downRight; }
            set { _downRight = value == null ? _downRightDefault : value; }
        }

        #region IScriptHostOwner Members
        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartNoMoveDirectionsHostBase); }
        }

        ChartNoMoveDirectionsHostBase _host;

        /// <summary>
        /// Called by the script host to let the model set its _host member.
        /// </summary>
        /// <param name="host"></param>
        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (ChartNoMoveDirectionsHostBase)host;
        }

        System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // This object has no child objects, so it returns null rather than an empty list. Any
            // caller has to allow for null.
            return null;
        }


        #endregion
    }
}
