/*
 * Holds the four side lines of a border, two corner radii and a string expression beside each of
 * those six values, as a mutable struct behind IBorders. The radius setters pass each value
 * through CheckWidth, which throws for a non-absolute unit. The write-only All setter copies one
 * LineDef reference to all four sides. A side counts as set while its LineDef is non-null, and a
 * radius while it is not empty. Each Reset method clears a value together with its expression.
 * Because this is a struct, assigning it copies the fields, but the copies still share the same
 * LineDef objects.
 */
using System;

namespace C1.FenleVelClient
{
    using SmartAssembly.Attributes;
    using System.Reflection;
    using C1.FenleVelClient.Serialization;

    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal struct Borders : IBorders
    {
        // IBorders
        public LineDef Left
        {
            get { return _left; }
            set { _left = value; }
        }
        public LineDef Top
        {
            get { return _top; }
            set { _top = value; }
        }
        public LineDef Right
        {
            get { return _right; }
            set { _right = value; }
        }
        public LineDef Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
        /// <summary>
        /// Write-only; it assigns the same LineDef reference to each side and leaves the four side
        /// expressions as they were.
        /// </summary>
        public LineDef All
        {
            set
            {
                _left = value;
                _top = value;
                _right = value;
                _bottom = value;
            }
        }
        public Unit RadiusX
        {
            get { return _radiusX; }
            // CheckWidth runs before the assignment, so a rejected value throws and the old radius
            // stays in place.
            set { CheckWidth(value); _radiusX = value; }
        }
        public Unit RadiusY
        {
            get { return _radiusY; }
            set { CheckWidth(value); _radiusY = value; }
        }

        /// <summary>
        /// Yields true when each radius is a non-empty LengthAbs.
        /// </summary>
        public bool IsRound
        {
            get
            {
                // 'as' yields null when AsUnit is not a LengthAbs, so both radii must pass; for
                // example, one set radius with the other empty gives false.
                LengthAbs x = _radiusX.AsUnit as LengthAbs;
                LengthAbs y = _radiusY.AsUnit as LengthAbs;
                return (x != null && !x.IsEmpty) && (y != null && !y.IsEmpty);
            }
        }
        public string LeftExpr
        {
            get { return _leftExpr; }
            set { _leftExpr = value; }
        }
        public string TopExpr
        {
            get { return _topExpr; }
            set { _topExpr = value; }
        }
        public string RightExpr
        {
            get { return _rightExpr; }
            set { _rightExpr = value; }
        }
        public string BottomExpr
        {
            get { return _bottomExpr; }
            set { _bottomExpr = value; }
        }
        public string RadiusXExpr
        {
            get { return _radiusXExpr; }
            set { _radiusXExpr = value; }
        }
        public string RadiusYExpr
        {
            get { return _radiusYExpr; }
            set { _radiusYExpr = value; }
        }

        #region Private section

        /// <summary>
        /// Shared by both radius setters; it throws a plain Exception whose message embeds the
        /// rejected unit's text.
        /// </summary>
        private void CheckWidth(Unit width)
        {
            if (!width.IsAbs)
                throw new Exception(String.Format("RadiusX or RadiusY defined as [{0}] but it must be specified in absolute units.", width));
        }

        #endregion	

        #region Private data
        private LineDef _left;
        private LineDef _top;
        private LineDef _right;
        private LineDef _bottom;
        private Unit _radiusX;
        private Unit _radiusY;
		// Expressions data.
        private string _leftExpr;
        private string _topExpr;
        private string _rightExpr;
        private string _bottomExpr;
        private string _radiusXExpr;
        private string _radiusYExpr;
        #endregion
    
        // Has and Reset (IBorders/IGridLines/IOffsets/IImageAlign): a side is set when it holds a value;
        // reset clears the value and its expression

        public bool HasLeft
        {
            // A null LineDef marks the side as unset; LineDef.Empty is still a non-null object, so
            // it counts as set.
            get { return _left != null; }
        }

        public void ResetLeft()
        {
            _left = null; _leftExpr = null;
        }

        public bool HasTop
        {
            get { return _top != null; }
        }

        public void ResetTop()
        {
            _top = null; _topExpr = null;
        }

        public bool HasRight
        {
            get { return _right != null; }
        }

        public void ResetRight()
        {
            _right = null; _rightExpr = null;
        }

        public bool HasBottom
        {
            get { return _bottom != null; }
        }

        public void ResetBottom()
        {
            _bottom = null; _bottomExpr = null;
        }

        /// <summary>
        /// Unlike the All setter, this also clears both radii and every expression.
        /// </summary>
        public void ResetAll()
        {
            ResetLeft();
            ResetTop();
            ResetRight();
            ResetBottom();
            ResetAllRadii();
        }

        public bool HasRadiusX
        {
            get { return !_radiusX.IsEmpty; }
        }

        public void ResetRadiusX()
        {
            // Unit.Empty is written straight to the field, not through the RadiusX setter, so
            // CheckWidth does not run here.
            _radiusX = Unit.Empty; _radiusXExpr = null;
        }

        public bool HasRadiusY
        {
            get { return !_radiusY.IsEmpty; }
        }

        public void ResetRadiusY()
        {
            _radiusY = Unit.Empty; _radiusYExpr = null;
        }

        /// <summary>
        /// Private helper used only by ResetAll.
        /// </summary>
        private void ResetAllRadii()
        {
            ResetRadiusX();
            ResetRadiusY();
        }
    }
}
