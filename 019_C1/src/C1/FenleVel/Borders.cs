using C1.FenleVel.Localization;
using System;

namespace C1.FenleVel
{
    /// <summary>
    /// <para>Holds information about all borders of <see cref="C1.FenleVel.RenderObject"/> or <see cref="C1.FenleVel.RenderShape"/>.</para>
    /// </summary>
    /// <remarks>
    /// <para>Some <see cref="C1.FenleVel.RenderObject"/> can have rounded corners (<see cref="C1.FenleVel.RenderRect"/> and <see cref="C1.FenleVel.RenderShape"/>).
    /// <see cref="RadiusX"/> and <see cref="RadiusY"/> properties specify X and Y radius of these corners respectively.
    /// Zero value of both <see cref="RadiusX"/> and <see cref="RadiusY"/> specifies ordinal corners,
    /// nonzero value of both properties specifies circular arc corners,
    /// and nonzero but different values specify elliptical arc corners.</para>
    /// <para>See also:<br />
    /// LineDef<br />
    /// RenderObject.Style</para>
    /// </remarks>
    public struct Borders : IBorders
    {
        /// <summary>
        /// Both radius setters route through this check, so a relative or otherwise non-absolute
        /// Unit is rejected with an exception before it is stored. The message is formatted from
        /// the rejected value.
        /// </summary>
        void ExpectAbsRadius(Unit radius)
        {
            // Only the IsAbs flag is consulted here. An empty absolute length passes, so zero-like
            // radii remain assignable.
            if (!radius.IsAbs)
                throw new Exception(String.Format(Strings.Style.Errors.RadiusNotAbs, radius));
        }

        // Field
        LineDef _left;
        /// <summary>
        /// <para>Gets or sets the left border.</para>
        /// </summary>
        public LineDef Left { get { return _left; } set { _left = value; } }

        // Field
        LineDef _top;
        /// <summary>
        /// <para>Gets or sets the top border.</para>
        /// </summary>
        public LineDef Top { get { return _top; } set { _top = value; } }

        // Field
        LineDef _right;
        /// <summary>
        /// <para>Gets or sets the right border.</para>
        /// </summary>
        public LineDef Right { get { return _right; } set { _right = value; } }

        // Field
        LineDef _bottom;
        /// <summary>
        /// <para>Gets or sets the bottom border.</para>
        /// </summary>
        public LineDef Bottom { get { return _bottom; } set { _bottom = value; } }

        /// <summary>
        /// <para>Sets all borders to the same value.</para>
        /// </summary>
        public LineDef All { set { _left = _top = _right = _bottom = value; } }

        /// <summary>
        /// A default-constructed Borders never runs the RadiusX setter, so this field can hold
        /// whatever default Unit is without having passed the absolute-length check.
        /// </summary>
        Unit _radiusX;
        /// <summary>
        /// <para>Gets or sets radius X of rounded borders.</para>
        /// </summary>
        public Unit RadiusX
        {
            get { return _radiusX; }
            set
            {
                // Validation comes before the assignment, so a rejected value leaves the previous
                // radius in place.
                ExpectAbsRadius(value);
                _radiusX = value;
            }
        }

        /// <summary>
        /// Like the X radius, this field skips validation when the struct is created by default or
        /// copied wholesale.
        /// </summary>
        Unit _radiusY;
        /// <summary>
        /// <para>Gets or sets radius Y of rounded borders.</para>
        /// </summary>
        public Unit RadiusY
        {
            get { return _radiusY; }
            set
            {
                // The check runs first, so a failing assignment leaves RadiusY unchanged.
                ExpectAbsRadius(value);
                _radiusY = value;
            }
        }

        /// <summary>
        /// <para>Returns <b>true</b> if both <see cref="RadiusX"/> and <see cref="RadiusY"/> are set to a non-empty absolute length; otherwise returns <b>false</b>.</para>
        /// <para>Rounded border has non-zero RX and RY properties; rectangular border has both RX and RY zero.</para>
        /// </summary>
        public bool IsRound
        {
            // This is evaluated on every read. Nothing is cached, so it always reflects the
            // current radius fields.
            get
            {
                // The "as" cast yields null when the stored unit is not a LengthAbs. That case is
                // treated the same as an empty length below.
                LengthAbs rx = _radiusX.AsUnit as LengthAbs;
                LengthAbs ry = _radiusY.AsUnit as LengthAbs;

                // The result is true only when each radius is a non-empty LengthAbs. For example,
                // RadiusX empty and RadiusY set to a non-empty absolute length gives false.
                return
                    (rx != null && !rx.IsEmpty) &&
                    (ry != null && !ry.IsEmpty);
            }
        }

        //-----------------------------------------------------------------------
        #region -=[ ICSS members ]=-

        // Field
        string _leftExpr;
        /// <summary>
        /// <para>Gets or sets expression of left border.</para>
        /// </summary>
        public string LeftExpr { get { return _leftExpr; } set { _leftExpr = value; } }

        // Field
        string _topExpr;
        /// <summary>
        /// <para>Gets or sets expression of top border.</para>
        /// </summary>
        public string TopExpr { get { return _topExpr; } set { _topExpr = value; } }

        // Field
        string _rightExpr;
        /// <summary>
        /// <para>Gets or sets expression of right border.</para>
        /// </summary>
        public string RightExpr { get { return _rightExpr; } set { _rightExpr = value; } }

        // Field
        string _bottomExpr;
        /// <summary>
        /// <para>Gets or sets expression of bottom border.</para>
        /// </summary>
        public string BottomExpr { get { return _bottomExpr; } set { _bottomExpr = value; } }

        // Field
        string _radiusXExpr;
        /// <summary>
        /// <para>Gets or sets expression of radius X.</para>
        /// </summary>
        public string RadiusXExpr { get { return _radiusXExpr; } set { _radiusXExpr = value; } }

        // Field
        string _radiusYExpr;
        /// <summary>
        /// <para>Gets or sets expression of radius Y.</para>
        /// </summary>
        public string RadiusYExpr { get { return _radiusYExpr; } set { _radiusYExpr = value; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetAll() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetLeft() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IBorders.HasLeft { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetTop() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IBorders.HasTop { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetRight() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IBorders.HasRight { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetBottom() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IBorders.HasBottom { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetRadiusX() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IBorders.HasRadiusX { get { return true; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        void IBorders.ResetRadiusY() { }

        /// <summary>
        /// For internal use only.
        /// </summary>
        bool IBorders.HasRadiusY { get { return true; } }
        #endregion
    }
}
