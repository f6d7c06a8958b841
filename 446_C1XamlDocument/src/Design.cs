/*
 * Value types for box styling. Offsets holds four Unit sides and converts them to a XAML Thickness
 * in a chosen unit. Borders holds four LineDef edges plus corner radii, and each radius must be an
 * absolute unit. Both expose an Empty instance and a write-only All setter that assigns one value
 * to every side.
 */
using System;
using System.Text;
namespace C1.Xaml.Document
{
    public struct Offsets : IOffsets
    {
        public Offsets(Unit left, Unit top, Unit right, Unit bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }
        public Offsets(Unit all)
        {
            _left = all;
            _top = all;
            _right = all;
            _bottom = all;
        }
        /// <summary>
        /// Each side is converted on its own to the target unit. Argument order left, top, right,
        /// bottom matches the Thickness constructor, so the sides keep their places.
        /// </summary>
        public Windows.UI.Xaml.Thickness Convert(UnitTypeEnum to)
        {
            return new Windows.UI.Xaml.Thickness(
                _left.Convert(to),
                _top.Convert(to),
                _right.Convert(to),
                _bottom.Convert(to)
            );
        }
        public static readonly Offsets Empty = new Offsets(Unit.Zero, Unit.Zero, Unit.Zero, Unit.Zero);
        private Unit _left, _top, _right, _bottom;
        public Unit Left
        {
            get { return _left; }
            set { _left = value; }
        }
        public Unit Top
        {
            get { return _top; }
            set { _top = value; }
        }
        public Unit Right
        {
            get { return _right; }
            set { _right = value; }
        }
        public Unit Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
        /// <summary>
        /// Write-only: there is no single value to report when sides differ.
        /// </summary>
        public Unit All
        {
            set { _left = value; _top = value; _right = value; _bottom = value; }
        }
    }
    public struct Borders : IBorders
    {
        /// <summary>
        /// Used by both radius setters. Any Unit that is not absolute makes the setter throw before
        /// the field changes, with the value placed in the RadiusNotAbs message.
        /// </summary>
        private void CheckWidth(Unit width)
        {
            if (!width.IsAbs)
                throw new Exception(
                    string.Format(Strings.Style.Errors.RadiusNotAbs, width));
        }
        /// <summary>
        /// Built with an object initializer, so the RadiusX and RadiusY setters run CheckWidth on
        /// Unit.Zero. Unit.Zero must therefore count as absolute, or initializing the type throws.
        /// </summary>
        public static readonly Borders Empty = new Borders()
        {
            Left = LineDef.Empty, 
            Top = LineDef.Empty, 
            Right = LineDef.Empty, 
            Bottom = LineDef.Empty,
            RadiusX = Unit.Zero,
            RadiusY = Unit.Zero
        };
        private LineDef _left, _top, _right, _bottom;
        private Unit _radiusX, _radiusY;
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
        public LineDef All
        {
            set { _left = value; _top = value; _right = value; _bottom = value; }
        }
        public Unit RadiusX
        {
            get { return _radiusX; }
            set { CheckWidth(value); _radiusX = value; }
        }
        public Unit RadiusY
        {
            get { return _radiusY; }
            set { CheckWidth(value); _radiusY = value; }
        }
        /// <summary>
        /// Both radii must be nonzero; a border with only one nonzero radius is not treated as
        /// round.
        /// </summary>
        public bool IsRound
        {
            get
            {
                return !_radiusX.IsZero && !_radiusY.IsZero;
            }
        }
    }
}
