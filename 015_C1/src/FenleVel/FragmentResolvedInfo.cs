/*
 * Stores the layout values resolved for one fragment: where its left-top and right-bottom corners
 * fall on page areas, its position relative to a container, width and height, per-side spacing,
 * border and padding, corner radii, and auto-sized width and height. Each value is paired with a
 * bit in one long _flags word that records whether it has been set. SetDim, SetLeftTop and
 * SetRightBottom write a value and turn its bit on, HasDim tests the bits, and GetDim refuses to
 * return any dimension whose bit is off, so values must be set before they are read. ResetDim
 * clears bits without touching the stored numbers. Two resolving bits switch Width and Height
 * between the regular and the auto-sized slots, and the public properties are thin wrappers over
 * GetDim, SetDim, GetFlag and SetFlag.
 */
using System;
using System.ComponentModel;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Holds one fragment's resolved geometry and the bit word that says which parts of it are
    /// valid; the EditorBrowsable attribute hides it from editor member lists.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FragmentResolvedInfo
    {
        #region Serialization
        #region Declarations
        /// <summary>
        /// Each flag is the previous one shifted left by one, giving a run of single bits from bit
        /// 0 upward: c_flgLeft is 0x1, c_flgTop 0x2, c_flgRight 0x4 and c_flgBottom 0x8. The order
        /// of declarations fixes every bit position, so inserting a constant in the middle moves
        /// all later bits, and HasDim compares these bits against RefDim values.
        /// </summary>
        internal const long c_flgLeft = 0x1;
        internal const long c_flgTop = c_flgLeft << 1;
        internal const long c_flgRight = c_flgTop << 1;
        internal const long c_flgBottom = c_flgRight << 1;

        internal const long c_flgRelLeft = c_flgBottom << 1;
        internal const long c_flgRelTop = c_flgRelLeft << 1;

        internal const long c_flgWidth = c_flgRelTop << 1;
        internal const long c_flgHeight = c_flgWidth << 1;

        internal const long c_flgSpacingLeft = c_flgHeight << 1;
        internal const long c_flgSpacingTop = c_flgSpacingLeft << 1;
        internal const long c_flgSpacingRight = c_flgSpacingTop << 1;
        internal const long c_flgSpacingBottom = c_flgSpacingRight << 1;

        internal const long c_flgBorderLeft = c_flgSpacingBottom << 1;
        internal const long c_flgBorderTop = c_flgBorderLeft << 1;
        internal const long c_flgBorderRight = c_flgBorderTop << 1;
        internal const long c_flgBorderBottom = c_flgBorderRight << 1;

        internal const long c_flgPaddingLeft = c_flgBorderBottom << 1;
        internal const long c_flgPaddingTop = c_flgPaddingLeft << 1;
        internal const long c_flgPaddingRight = c_flgPaddingTop << 1;
        internal const long c_flgPaddingBottom = c_flgPaddingRight << 1;

        internal const long c_flgAutoWidth = c_flgPaddingBottom << 1;
        internal const long c_flgAutoHeight = c_flgAutoWidth << 1;

        internal const long c_flgRadiusX = c_flgAutoHeight << 1;
        internal const long c_flgRadiusY = c_flgRadiusX << 1;

        internal const long c_flgIsAutoLeft = c_flgRadiusY << 1;
        internal const long c_flgIsAutoTop = c_flgIsAutoLeft << 1;

        /// <summary>
        /// These four bits are state switches read and written through GetFlag and SetFlag, not
        /// markers of a stored dimension; c_flgNeedFullReresolving lands on bit 26 and
        /// c_flgIsAutoHeightResolving on bit 29.
        /// </summary>
        internal const long c_flgNeedFullReresolving = c_flgIsAutoTop << 1;
        internal const long c_flgPageActionsBeforeProcessed = c_flgNeedFullReresolving << 1;
        internal const long c_flgIsAutoWidthResolving = c_flgPageActionsBeforeProcessed << 1;
        internal const long c_flgIsAutoHeightResolving = c_flgIsAutoWidthResolving << 1;
        /// <summary>
        /// c_flgMax is the first unused bit, 1 &lt;&lt; 30, so every defined bit still fits below
        /// the sign bit of a 32-bit int; this matters because HasDim and ResetDim convert RefDim
        /// values to int before masking.
        /// </summary>
        internal const long c_flgMax = c_flgIsAutoHeightResolving << 1;

        /// <summary>
        /// Per-side masks join the spacing, border and padding bits of one side; c_flgOffsetLeft,
        /// for instance, is bits 8, 12 and 16 together, the same three values LeftOffset adds up.
        /// </summary>
        internal const long c_flgOffsetLeft = c_flgPaddingLeft | c_flgSpacingLeft | c_flgBorderLeft;
        internal const long c_flgOffsetTop = c_flgPaddingTop | c_flgSpacingTop | c_flgBorderTop;
        internal const long c_flgOffsetRight = c_flgPaddingRight | c_flgSpacingRight | c_flgBorderRight;
        internal const long c_flgOffsetBottom = c_flgPaddingBottom | c_flgSpacingBottom | c_flgBorderBottom;

        /// <summary>
        /// Both sides of one axis in a single mask; c_flgOffsetLeftRight covers the six bits whose
        /// values ChildRight subtracts from the width.
        /// </summary>
        internal const long c_flgOffsetLeftRight = c_flgOffsetLeft | c_flgOffsetRight;
        internal const long c_flgOffsetTopBottom = c_flgOffsetTop | c_flgOffsetBottom;

        /// <summary>
        /// The four border bits plus both radius bits, grouping border widths with corner radii in
        /// one mask.
        /// </summary>
        internal const long c_flgBordersAndRadiuses = c_flgBorderLeft | c_flgBorderTop | c_flgBorderRight
            | c_flgBorderBottom | c_flgRadiusX | c_flgRadiusY;

        #endregion Declarations
        #region General

        #region Public Properties
        /// <summary>
        /// Page area on which Left and Top were resolved. The guard throws only when both the Left
        /// and the Top bits are off, so once either is set this returns whatever area was last
        /// stored for Left or Top or by SetLeftTop.
        /// </summary>
        public PageAreaBase LeftTopPageArea
        {
            get
            {
                if ((_flags & (c_flgLeft | c_flgTop)) == 0)
                    throw new Exception(Strings.ResolvedInfo.Errors.LeftTopPageAreaNotResolved);
                return _leftTopPageArea;
            }
        }
        /// <summary>
        /// Page area holding the right-bottom corner; like LeftTopPageArea it throws only when
        /// neither the Right nor the Bottom bit is set.
        /// </summary>
        public PageAreaBase RightBottomPageArea
        {
            get
            {
                if ((_flags & (c_flgBottom | c_flgRight)) == 0)
                    throw new Exception(Strings.ResolvedInfo.Errors.RightBottomPageAreaNotResolved);
                return _rightBottomPageArea;
            }
        }

        /// <summary>
        /// Left and Top are read-only here; write them through the three-argument SetDim or
        /// SetLeftTop, because the single-argument SetDim stores a null page area alongside the
        /// value.
        /// </summary>
        public double Left
        {
            get
            {
                return GetDim(RefDim.Left);
            }
        }
        public double Top
        {
            get
            {
                return GetDim(RefDim.Top);
            }
        }
        /// <summary>
        /// Position relative to the container; setting it records the RelLeft bit, and GetDim adds
        /// the regular width to it to produce RelRight.
        /// </summary>
        public double RelLeft
        {
            get
            {
                return GetDim(RefDim.RelLeft);
            }
            set
            {
                SetDim(RefDim.RelLeft, value);
            }
        }
        public double RelTop
        {
            get
            {
                return GetDim(RefDim.RelTop);
            }
            set
            {
                SetDim(RefDim.RelTop, value);
            }
        }
        /// <summary>
        /// Derived, not stored: RelLeft plus the regular width, so RelLeft 10 and width 50 give 60.
        /// There is no RelRight flag constant and no setter.
        /// </summary>
        public double RelRight
        {
            get
            {
                return GetDim(RefDim.RelRight);
            }
        }
        public double RelBottom
        {
            get
            {
                return GetDim(RefDim.RelBottom);
            }
        }
        /// <summary>
        /// Reads and writes are redirected: while IsAutoWidthResolving is on, the getter returns
        /// and the setter fills the auto-width slot, and the regular width stays untouched until
        /// the flag is cleared.
        /// </summary>
        public double Width
        {
            get
            {
                return GetDim(RefDim.Width);
            }
            set
            {
                SetDim(RefDim.Width, value);
            }
        }
        public double Height
        {
            get
            {
                return GetDim(RefDim.Height);
            }
            set
            {
                SetDim(RefDim.Height, value);
            }
        }
        /// <summary>
        /// Inner width left for child content: the width in use minus spacing, border and padding
        /// on both sides. For example, width 100 with spacing 2, border 1 and padding 3 per side
        /// gives 100 - 6 - 6 = 88.
        /// </summary>
        public double ChildWidth
        {
            get
            {
                return GetDim(RefDim.ChildRight);
            }
        }
        public double ChildHeight
        {
            get
            {
                return GetDim(RefDim.ChildBottom);
            }
        }
        /// <summary>
        /// Sum of the three left-side components. Each GetDim call checks its own bit, so this
        /// throws unless spacing, padding and border on the left have all been set, even if one of
        /// them is zero.
        /// </summary>
        public double LeftOffset
        {
            get
            {
                return GetDim(RefDim.SpacingLeft) + GetDim(RefDim.PaddingLeft) + GetDim(RefDim.BorderLeft);
            }
        }
        public double RightOffset
        {
            get
            {
                return GetDim(RefDim.SpacingRight) + GetDim(RefDim.PaddingRight) + GetDim(RefDim.BorderRight);
            }
        }
        public double TopOffset
        {
            get
            {
                return GetDim(RefDim.SpacingTop) + GetDim(RefDim.PaddingTop) + GetDim(RefDim.BorderTop);
            }
        }
        public double BottomOffset
        {
            get
            {
                return GetDim(RefDim.SpacingBottom) + GetDim(RefDim.PaddingBottom) + GetDim(RefDim.BorderBottom);
            }
        }
        /// <summary>
        /// IsAutoLeft and IsAutoTop are plain flag bits with no stored number behind them;
        /// IsAutoPos is true only when both are set.
        /// </summary>
        public bool IsAutoLeft
        {
            get
            {
                return GetFlag(c_flgIsAutoLeft);
            }
            set
            {
                SetFlag(c_flgIsAutoLeft, value);
            }
        }
        public bool IsAutoTop
        {
            get
            {
                return GetFlag(c_flgIsAutoTop);
            }
            set
            {
                SetFlag(c_flgIsAutoTop, value);
            }
        }
        public bool IsAutoPos
        {
            get
            {
                return IsAutoLeft && IsAutoTop;
            }
        }
        /// <summary>
        /// Horizontal room from Left to the right edge of the left-top page area's bounds; for
        /// example, a bounds right of 500 and a Left of 120 give 380. It throws if the left-top
        /// area or Left is unresolved, and the result is negative when Left lies past that edge.
        /// </summary>
        public double AvailWidth
        {
            get
            {
                return LeftTopPageArea.Bounds.Right - Left;
            }
        }
        /// <summary>
        /// Vertical counterpart of AvailWidth, measured from Top to the bottom of the same page
        /// area's bounds.
        /// </summary>
        public double AvailHeight
        {
            get
            {
                return LeftTopPageArea.Bounds.Bottom - Top;
            }
        }

        /// <summary>
        /// NeedFullReresolving and PageActionsBeforeProcessed only keep a bit in _flags; nothing in
        /// this class acts on them.
        /// </summary>
        public bool NeedFullReresolving
        {
            get
            {
                return GetFlag(c_flgNeedFullReresolving);
            }
            set
            {
                SetFlag(c_flgNeedFullReresolving, value);
            }
        }
        public bool PageActionsBeforeProcessed
        {
            get
            {
                return GetFlag(c_flgPageActionsBeforeProcessed);
            }
            set
            {
                SetFlag(c_flgPageActionsBeforeProcessed, value);
            }
        }
        /// <summary>
        /// While this is true, Width reads and writes, ChildRight, and HasDim for Width all switch
        /// to the auto-width slot and its c_flgAutoWidth bit. Turning it off brings the regular
        /// width back into view, and neither value is lost.
        /// </summary>
        public bool IsAutoWidthResolving
        {
            get
            {
                return GetFlag(c_flgIsAutoWidthResolving);
            }
            set
            {
                SetFlag(c_flgIsAutoWidthResolving, value);
            }
        }

        /// <summary>
        /// Same redirection as IsAutoWidthResolving, applied to Height, ChildBottom and the
        /// c_flgAutoHeight bit.
        /// </summary>
        public bool IsAutoHeightResolving
        {
            get
            {
                return GetFlag(c_flgIsAutoHeightResolving);
            }
            set
            {
                SetFlag(c_flgIsAutoHeightResolving, value);
            }
        }

        #endregion Public Properties

        #region Fields
        internal PointD CurPoint = PointD.Empty;

        /// <summary>
        /// Shared by Left and Top: setting either through SetDim replaces this area, so both report
        /// the area of whichever was written last.
        /// </summary>
        PageAreaBase _leftTopPageArea;
        double _left;
        double _top;

        /// <summary>
        /// Shared by Right and Bottom in the same way as the left-top area is shared.
        /// </summary>
        PageAreaBase _rightBottomPageArea;
        double _right;
        double _bottom;

        double _width;
        double _height;

        double _relLeft;
        double _relTop;

        double _spacingLeft;
        double _spacingTop;
        double _spacingRight;
        double _spacingBottom;

        double _borderLeft;
        double _borderTop;
        double _borderRight;
        double _borderBottom;

        double _paddingLeft;
        double _paddingTop;
        double _paddingRight;
        double _paddingBottom;

        double _radiusX;
        double _radiusY;

        /// <summary>
        /// One bit per stored value plus the status bits; a value counts as resolved only while its
        /// bit is set, whatever its backing field holds.
        /// </summary>
        long _flags;

        /// <summary>
        /// Auto-size slots, separate from _width and _height; Width, Height and HasDim use them
        /// only while the matching resolving flag is on, and AutoWidth and AutoHeight reach them
        /// directly.
        /// </summary>
        double _autoWidth;
        double _autoHeight;

        internal double MaxHeight;

        internal PageActions PageActionsBefore;
        internal PageActions PageActionsAfter;
        #endregion Fields

        #region Internal Properties
        /// <summary>
        /// Raw copy of the bit word, so callers can test several bits at once with the c_flg masks.
        /// </summary>
        internal long Flags
        {
            get
            {
                return _flags;
            }
        }
        #endregion Internal Properties
        #endregion General

        #region Copying
        internal SplitCollection VertSplits, HorzSplits;
        #endregion Copying

        #region Methods

        #region Helper Methods
        /// <summary>
        /// True when any bit of flagMask is set, so a multi-bit mask such as c_flgOffsetLeft
        /// reports true even if only one of its parts is present; HasDim is the all-bits test.
        /// </summary>
        protected internal bool GetFlag(long flagMask)
        {
            return (_flags & flagMask) != 0;
        }
        /// <summary>
        /// Sets or clears every bit in flagMask together; clearing removes only the bits and leaves
        /// the stored values as they are.
        /// </summary>
        protected internal void SetFlag(long flagMask, bool value)
        {
            if (value)
                _flags |= flagMask;
            else
                _flags &= ~flagMask;
        }
        #endregion Helper Methods

        /// <summary>
        /// Returns the right-bottom area and both coordinates in one call; it throws only when
        /// neither the Right nor the Bottom bit is set.
        /// </summary>
        public void GetRightBottom(out PageAreaBase rightBottomPageArea
            , out double right, out double bottom)
        {
            if ((_flags & c_flgBottom) == 0 && (_flags & c_flgRight) == 0)
                throw new Exception(Strings.ResolvedInfo.Errors.RightBottomPageAreaNotResolved);
            rightBottomPageArea = _rightBottomPageArea;
            right = _right;
            bottom = _bottom;
        }

        /// <summary>
        /// Returns the left-top area with Left and Top together; only the Top bit is checked before
        /// the three values are read.
        /// </summary>
        public void GetLeftTop(out PageAreaBase leftTopPageArea
            , out double left, out double top)
        {
            if ((_flags & c_flgTop) == 0)
                throw new Exception(Strings.ResolvedInfo.Errors.LeftTopPageAreaNotResolved);
            leftTopPageArea = _leftTopPageArea;
            left = _left;
            top = _top;
        }

        /// <summary>
        /// Overload that drops the page area and returns just the number; it throws the same way as
        /// the full GetDim when the dimension is unresolved.
        /// </summary>
        public double GetDim(RefDim dim)
        {
            PageAreaBase pageArea;
            double value;
            GetDim(dim, out pageArea, out value);
            return value;
        }
        /// <summary>
        /// Stores a value with a null page area. For Left, Top, Right or Bottom that null replaces
        /// the shared area field, so use the three-argument overload or SetLeftTop and
        /// SetRightBottom for corners.
        /// </summary>
        public void SetDim(RefDim dim, double value)
        {
            SetDim(dim, (PageAreaBase)null, value);
        }
        /// <summary>
        /// Looks up one dimension after HasDim has confirmed it. The corner coordinates also return
        /// their page area, every other case returns a null area, and an unknown dim throws an
        /// unsupported-dimension error from the default branch.
        /// </summary>
        public void GetDim(RefDim dim, out PageAreaBase pageArea, out double value)
        {
            // The resolved check comes first, so an unresolved dimension always throws the
            // not-resolved error even when the switch below could compute a value.
            if (!HasDim(dim))
                throw new Exception(string.Format(Strings.ResolvedInfo.Errors.DimensionNotResolved
                    , dim));
            pageArea = null;
            switch (dim)
            {
                case RefDim.Left:
                    pageArea = _leftTopPageArea;
                    value = _left;
                    break;
                case RefDim.Top:
                    pageArea = _leftTopPageArea;
                    value = _top;
                    break;
                case RefDim.Right:
                    pageArea = _rightBottomPageArea;
                    value = _right;
                    break;
                case RefDim.Bottom:
                    pageArea = _rightBottomPageArea;
                    value = _bottom;
                    break;
                case RefDim.RelLeft:
                    value = _relLeft;
                    break;
                case RefDim.RelTop:
                    value = _relTop;
                    break;
                // Relative right and bottom edges are the relative start plus the regular width or
                // height; for example, RelTop 5 and height 20 give RelBottom 25.
                case RefDim.RelRight:
                    value = _relLeft + _width;
                    break;
                case RefDim.RelBottom:
                    value = _relTop + _height;
                    break;
                case RefDim.None:
                    value = 0.0;
                    break;
                // Content-box width: the width in use (the auto slot while auto-width resolving,
                // otherwise the regular one) minus the left and right offsets, so offsets larger
                // than the width give a negative result.
                case RefDim.ChildRight:
                    double width = IsAutoWidthResolving ? _autoWidth : _width;
                    value = width - (_spacingLeft + _borderLeft + _paddingLeft)
                        - (_spacingRight + _borderRight + _paddingRight);
                    break;
                case RefDim.ChildBottom:
                    double height = IsAutoHeightResolving ? _autoHeight : _height;
                    value = height - (_spacingTop + _borderTop + _paddingTop)
                        - (_spacingBottom + _borderBottom + _paddingBottom);
                    break;
                // Width and Height pick the auto slot while their resolving flag is on; AutoWidth
                // and AutoHeight below always read the auto slot, whatever the flag says.
                case RefDim.Width:
                    pageArea = null;
                    value = IsAutoWidthResolving ? _autoWidth : _width;
                    break;
                case RefDim.Height:
                    pageArea = null;
                    value = IsAutoHeightResolving ? _autoHeight : _height;
                    break;
                case RefDim.AutoWidth:
                    pageArea = null;
                    value = _autoWidth;
                    break;
                case RefDim.AutoHeight:
                    pageArea = null;
                    value = _autoHeight;
                    break;
                case RefDim.SpacingLeft:
                    value = _spacingLeft;
                    break;
                case RefDim.SpacingRight:
                    value = _spacingRight;
                    break;
                case RefDim.SpacingTop:
                    value = _spacingTop;
                    break;
                case RefDim.SpacingBottom:
                    value = _spacingBottom;
                    break;
                case RefDim.BorderLeft:
                    value = _borderLeft;
                    break;
                case RefDim.BorderRight:
                    value = _borderRight;
                    break;
                case RefDim.BorderTop:
                    value = _borderTop;
                    break;
                case RefDim.BorderBottom:
                    value = _borderBottom;
                    break;
                case RefDim.PaddingLeft:
                    value = _paddingLeft;
                    break;
                case RefDim.PaddingRight:
                    value = _paddingRight;
                    break;
                case RefDim.PaddingTop:
                    value = _paddingTop;
                    break;
                case RefDim.PaddingBottom:
                    value = _paddingBottom;
                    break;
                case RefDim.RadiusY:
                    value = _radiusY;
                    break;
                case RefDim.RadiusX:
                    value = _radiusX;
                    break;
                default:
                    throw new Exception(string.Format(Strings.ResolvedInfo.Errors.UnsupportedDimension
                        , dim));
            }
        }

        /// <summary>
        /// Writes one dimension and marks it resolved by setting its bit, overwriting any earlier
        /// value of that dimension. The pageArea argument is stored only for Left, Top, Right and
        /// Bottom and is ignored otherwise.
        /// </summary>
        public void SetDim(RefDim dim, PageAreaBase pageArea, double value)
        {
            switch (dim)
            {
                // Left and Top write the same area field, and Right and Bottom below do the same
                // with theirs.
                case RefDim.Left:
                    this._leftTopPageArea = pageArea;
                    this._left = value;
                    this._flags |= c_flgLeft;
                    break;
                case RefDim.Top:
                    this._leftTopPageArea = pageArea;
                    this._top = value;
                    this._flags |= c_flgTop;
                    break;
                case RefDim.Right:
                    this._rightBottomPageArea = pageArea;
                    this._right = value;
                    this._flags |= c_flgRight;
                    break;
                case RefDim.Bottom:
                    this._rightBottomPageArea = pageArea;
                    this._bottom = value;
                    this._flags |= c_flgBottom;
                    break;
                case RefDim.RelLeft:
                    this._relLeft = value;
                    this._flags |= c_flgRelLeft;
                    break;
                case RefDim.RelTop:
                    this._relTop = value;
                    this._flags |= c_flgRelTop;
                    break;
                // While auto-width resolving, the value lands in _autoWidth with c_flgAutoWidth
                // set, and _width and c_flgWidth stay untouched; this mirrors what GetDim and
                // HasDim read during that phase.
                case RefDim.Width:
                    if (IsAutoWidthResolving)
                    {
                        _autoWidth = value;
                        _flags |= c_flgAutoWidth;
                    }
                    else
                    {
                        _width = value;
                        _flags |= c_flgWidth;
                    }
                    break;
                case RefDim.Height:
                    if (IsAutoHeightResolving)
                    {
                        _autoHeight = value;
                        _flags |= c_flgAutoHeight;
                    }
                    else
                    {
                        _height = value;
                        _flags |= c_flgHeight;
                    }
                    break;
                // Setting AutoWidth or AutoHeight stores the value into the separate _autoWidth or
                // _autoHeight field while marking the auto bit. Reading AutoWidth or AutoHeight returns the
                // separate auto field.
                case RefDim.AutoWidth:
                    _autoWidth = value;
                    _flags |= c_flgAutoWidth;
                    break;
                case RefDim.AutoHeight:
                    _autoHeight = value;
                    _flags |= c_flgAutoHeight;
                    break;
                case RefDim.SpacingLeft:
                    _spacingLeft = value;
                    _flags |= c_flgSpacingLeft;
                    break;
                case RefDim.SpacingTop:
                    _spacingTop = value;
                    _flags |= c_flgSpacingTop;
                    break;
                case RefDim.SpacingRight:
                    _spacingRight = value;
                    _flags |= c_flgSpacingRight;
                    break;
                case RefDim.SpacingBottom:
                    _spacingBottom = value;
                    _flags |= c_flgSpacingBottom;
                    break;
                case RefDim.BorderLeft:
                    _borderLeft = value;
                    _flags |= c_flgBorderLeft;
                    break;
                case RefDim.BorderTop:
                    _borderTop = value;
                    _flags |= c_flgBorderTop;
                    break;
                case RefDim.BorderRight:
                    _borderRight = value;
                    _flags |= c_flgBorderRight;
                    break;
                case RefDim.BorderBottom:
                    _borderBottom = value;
                    _flags |= c_flgBorderBottom;
                    break;
                case RefDim.PaddingLeft:
                    _paddingLeft = value;
                    _flags |= c_flgPaddingLeft;
                    break;
                case RefDim.PaddingTop:
                    _paddingTop = value;
                    _flags |= c_flgPaddingTop;
                    break;
                case RefDim.PaddingRight:
                    _paddingRight = value;
                    _flags |= c_flgPaddingRight;
                    break;
                case RefDim.PaddingBottom:
                    _paddingBottom = value;
                    _flags |= c_flgPaddingBottom;
                    break;
                case RefDim.RadiusX:
                    _radiusX = value;
                    _flags |= c_flgRadiusX;
                    break;
                case RefDim.RadiusY:
                    _radiusY = value;
                    _flags |= c_flgRadiusY;
                    break;
                default:
                    throw new Exception(string.Format(Strings.ResolvedInfo.Errors.UnsupportedDimension
                        , dim));
            }
        }


        /// <summary>
        /// Checks that every bit of dim is set in _flags, so dim may combine several RefDim members
        /// and the answer is true only if all are resolved. RefDim values are used directly as
        /// masks, which matches what SetDim records only when each member uses the same bit as its
        /// c_flg constant.
        /// </summary>
        public bool HasDim(RefDim dim)
        {
            // While auto-sizing, a request for Width or Height is rewritten to AutoWidth or
            // AutoHeight, so the check looks at the slot GetDim would actually read.
            if ((dim & RefDim.Width) != 0 && IsAutoWidthResolving)
            {
                dim &= ~RefDim.Width;
                dim |= RefDim.AutoWidth;
            }
            else if ((dim & RefDim.Height) != 0 && IsAutoHeightResolving)
            {
                dim &= ~RefDim.Height;
                dim |= RefDim.AutoHeight;
            }
            // All-bits test: for a dim made of bits 0 and 1, _flags must contain both, and a dim
            // value of zero always passes.
            return ((int)dim & _flags) == (int)dim;
        }


        /// <summary>
        /// Sets the left-top area and both coordinates in one step and marks both bits; with the
        /// single-dimension SetDim this would take two calls.
        /// </summary>
        public void SetLeftTop(PageAreaBase pageArea, double left, double top)
        {
            _leftTopPageArea = pageArea;
            _left = left;
            _top = top;
            _flags |= c_flgLeft | c_flgTop;
        }

        /// <summary>
        /// Right-bottom counterpart of SetLeftTop: one area shared by both coordinates, and both
        /// bits set together.
        /// </summary>
        public void SetRightBottom(PageAreaBase pageArea, double right, double bottom)
        {
            _rightBottomPageArea = pageArea;
            _right = right;
            _bottom = bottom;
            _flags |= c_flgRight | c_flgBottom;
        }

        /// <summary>
        /// Clears the bits named by dimensions so those values read as unresolved again; the
        /// numbers stay in their fields and the page areas are kept. Width and Height are cleared
        /// as given, with none of the auto-bit rewriting HasDim does.
        /// </summary>
        public void ResetDim(RefDim dimensions)
        {
            this._flags &= ~(int)dimensions;
        }
        #endregion Methods
        #endregion Serialization
    }
}
